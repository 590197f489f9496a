/*
 * Runs a background thread that prepares server state once and then checks authorization every ten
 * seconds. The one-time setup records the assembly version, loads built-in templates from the
 * callbacks' archive and checks the time zone, and any failure there is only logged. The loop
 * caches the Company from State. When its activation mode is Authorized, ClientManager
 * deauthorizes clients if the server status is Unauthorized or its authorization timestamp is more
 * than 30 days old, and authorizes them otherwise.
 */
using System;
using System.IO;
using System.Management;
using System.Threading;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
	public class ServerDaemon
	{
        private IServerCallbacks _serverCallbacks;
        private State _state;
        private ClientManager _clientManager;
        private Thread _thread;

        public ServerDaemon( IServerCallbacks serverCallbacks, State state, ClientManager clientManager )
        {
            _serverCallbacks = serverCallbacks;
            _state = state;
            _clientManager = clientManager;
            // The thread is created once, so Start can only succeed once, since a second
            // Thread.Start throws ThreadStateException.
            _thread = new Thread( new ThreadStart( Run ) );
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Stop()
        {
            // Abort raises ThreadAbortException inside Run, which ends the loop wherever it is,
            // including during the sleep.
            _thread.Abort();
        }

        private void Initialize()
        {
            try
            {
                _state.Server.ClientVersion = this.GetType().Assembly.GetName().Version.ToString();

                // Each setup step has its own try, so a template failure does not skip the time
                // zone check. The outer try covers the version lookup.
                try
                {
                    //Added for initial core template load
                    using ( Stream synchTemplates = _serverCallbacks.OpenTemplatesArchive() )
                    {
                        DbHelper.SynchBuiltinTemplates( _state.Token, synchTemplates );
                    }
                }
                catch ( Exception ex )
                {
                    Log.ErrorFormat("Failure in serverdaemon templates initialization\r\n{0}", ex.ToString());
                }

                try{
                    DbHelper.CheckTimezone(_state.Token);
                }catch(Exception ex){
                    Log.ErrorFormat("Failure to reset Timezone\r\n{0}", ex.ToString());
                }

            }
            catch ( Exception ex )
            {
                Log.ErrorFormat("Failure in serverdaemon.Initialize(): \r\n{0}", ex.ToString());
            }
        }

        private void Run()
        {
            Initialize();
            Company company = null;
            while ( true )
            {
                // The Company is fetched only while none is cached, and a failed fetch is tried
                // again on the next pass.
                if ( company == null )
                {
                    try
                    {
                        company = _state.Company;
                    }
                    catch
                    {
                        company = null;
                    }
                }

                bool authorized = false;
                if ( company != null )
                {
                    try
                    {
                        authorized = company.ActivationInfo.mode == ActivationMode.Authorized;
                    }
                    catch
                    {
                        // Clearing the cache makes the next pass fetch the Company again instead
                        // of keeping one whose activation info could not be read.
                        company = null;
                    }
                }

                // A pass does nothing when the company is missing or not Authorized. Errors from
                // the checks below are swallowed so the loop keeps running.
                if ( authorized )
                {
                    try
                    {
                        if ( _state.Server.AuthorizationStatus == AuthorizationStatus.Unauthorized )
                        {
                            _clientManager.Deauthorize( _serverCallbacks.GetDeauthorizeMessage() );
                        }
                        else if ( Lib.DateDiff( Lib.DateInterval.Day, _state.Server.AuthorizationTimestamp, DateTime.Now ) > 30 )
                        {
                            _clientManager.Deauthorize( _serverCallbacks.GetDeauthorizeMessage() );
                        }
                        else
                        {
                            _clientManager.Authorize();
                        }
                    }
                    catch {}
                }

                // Ten-second pause between passes, so a status change takes effect within about
                // ten seconds plus the time one pass takes.
                Thread.Sleep( 10 * 1000 );
            }
        }
	}

}
