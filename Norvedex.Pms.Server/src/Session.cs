/*
 * Holds process-wide server state in static fields and sets it up at startup. Initialize stores
 * the port, wires the client business layer and hooks an interception that holds data-portal
 * callers while the server portal is busy. It then builds State, initializes the immediate-jobs
 * session from State's portal settings and refreshes the cached entities. If the database is
 * ready, it also reloads the database and common settings into State. It returns the database stop
 * message, which is empty when there is none.
 */
using System.Reflection;
using System.Threading;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Server.Resources;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Server
{
    /// <summary>
    /// For simplicity, this class will provided all the functionalities
    /// needed by the workspace's components and for the sake of simplicity
    /// properties and methods are being exposed
    /// </summary>
    public static class Session
    {
        #region private static readonly string LogContext
        private static readonly string LogContext = MethodBase.GetCurrentMethod( ).DeclaringType.Name;
        #endregion

        #region private static State _state
        private static State _state;
        #endregion

        #region public static State State
        public static State State
        {
            get { return _state; }
        }
        #endregion

        #region private static int _portNumber
        private static int _portNumber;
        #endregion

        #region public static int ServerPortNumber
        public static int ServerPortNumber
        {
            get { return _portNumber; }
        }
        #endregion

        #region public static string Initialize( int portNumber )
        public static string Initialize( int portNumber )
        {
            string dbStopMessage = "";

            // Locking on the type keeps concurrent Initialize calls from interleaving their writes
            // to the static fields.
            lock ( typeof( Session ) )
            {
                _portNumber = portNumber;

                // connect the ClientBusinessProcess to the PmsBusiness implementation, server remoting url, port
                ClientBusinessProcess.Initialize( null, 0 );

                ClientDataPortal.OnDataPortalInvoke += new ClientDataPortal.DataPortalInvokeDelegate( ClientDataPortal_OnDataPortalInvoke );

                PmsIDGenerator.Initialize( true );

                // State must exist before the next call, which reads its Server portal URL and
                // timeout.
                _state = new State( );


                //Initialize norvedex.portal service 
                Norvedex.Pms.ImmediateJobs.Session.Initialize( _state.Server.PortalUrl, _state.Server.NorvedexPortalTimeout );

                // populate cache
                SpecialEntities.RefreshCache( );


                DatabaseState dbState = ClientBusinessProcess.Server.GetDatabaseState( out dbStopMessage );
                // Settings are loaded only for Ready or any later value in the enum ordering.
                // Otherwise Common and Db are not assigned here.
                if ( dbState >= DatabaseState.Ready )
                {
                    // A non-empty stop message at a ready state returns early and skips the
                    // settings reload.
                    if ( !string.IsNullOrEmpty( dbStopMessage ) )
                        return dbStopMessage;

                    // after upgrade need to refresh properties for these two instances and this is the best place to call it
                    DbSettings.Initialize( new MetaProvider( MetaCategory.DbSettings ) );
                    CommonSettings.Initialize( new MetaProvider( MetaCategory.CommonSettings ) );
                    _state.Common = CommonSettings.Current;
                    _state.Db = DbSettings.Current;
                }
                else
                {
                    Log.Info( PmsServiceExceptionMessages.DatabaseNotInitialized );
                }
            }

            return dbStopMessage;
        }

        private static int callersInHold = 0;
        /// <summary>
        /// Runs before each client data-portal call. It blocks the calling thread, polling every
        /// two seconds, until PortalIsBusy clears, and callersInHold counts the held callers for
        /// the log.
        /// </summary>
        private static void ClientDataPortal_OnDataPortalInvoke( DataPortalEventArgs e )
        {
            if ( ServerDataPortal.PortalIsBusy )
            {
                Log.Info( string.Format( "{0} calls from PMS.Jobs are in hold  due to the RebuildIndexes Job", ++callersInHold ) );
                while ( ServerDataPortal.PortalIsBusy )
                {
                    Thread.Sleep( 2000 );
                    if ( !ServerDataPortal.PortalIsBusy )
                    {
                        Log.Info( string.Format( "{0} calls from PMS.Jobs are in hold  due to the RebuildIndexes Job", --callersInHold ) );
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
