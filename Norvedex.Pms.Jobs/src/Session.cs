/*
 * Holds the process-wide job session. Initialize stores the server and port, points the secondary
 * data portal at the remoting endpoint, hooks a handler that holds portal calls while the index
 * rebuild runs, and builds the shared State. GetPortalApi then reads the portal URL and timeout
 * from that State, so Initialize must run first or _state is still null. All members are static
 * and shared by every job.
 */
using System;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Jobs.NorvedexPortalApi;

namespace Norvedex.Pms.Jobs
{
  public class Session
  {
    #region Private Members

    private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

    private static State _state;

    #region connection holders

	static int _portNumber;
	static string _serverName;

    #endregion

    #endregion

    public static State State { get { return _state; } }

    #region Properties

    private static double _lastHistoryIDImportedByPortal = 0;

    /// <summary>
    /// Each read and write is logged with its value, which traces how the imported history ID
    /// moves.
    /// </summary>
    public static double LastHistoryIDImportedByPortal
    {
      get
      {
        Log.Debug("Returning LastHistoryIDImportedByPortal = " + _lastHistoryIDImportedByPortal);
        return _lastHistoryIDImportedByPortal;
      }
      set
      {
        Log.Debug("Changing LastHistoryIDImportedByPortal from " + _lastHistoryIDImportedByPortal + " to " + value);
        _lastHistoryIDImportedByPortal = value;
      }
    }

    #endregion

    #region GetPortalApi

    public static PmsApi GetPortalApi()
    {
      // Create portal proxy
      PmsApi portalApi = new CustomPortalApi();

      // Set the URL and the timeout for all connections.
      portalApi.Url     = _state.Server.PortalUrl;
      portalApi.Timeout = _state.Server.NorvedexPortalTimeout;

      Log.Debug("Session has configured NorvedexPortalApi.PmsApi with Url='" + portalApi.Url + "', Timeout=" + portalApi.Timeout);

      return portalApi;
    }

    #endregion

    #region CustomPortalApi

    /// <summary>
    /// Turns off HTTP keep-alive so every portal call opens a fresh connection instead of reusing a
    /// pooled one.
    /// </summary>
    private class CustomPortalApi : PmsApi
    {
      protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
      {
        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
		  request.KeepAlive = false;
        return request;
      }
    }

    #endregion

    #region Initialize

    public static string Initialize(string serverName, int portNumber)
    {
	    string missingFields = "";

      // Locking on the type serializes concurrent Initialize calls, so the stored endpoint, the
      // handler hookup and _state are set together.
      lock (typeof (Session))
      {

		  // store connection info
		_serverName = serverName;
		_portNumber = portNumber;

        DataPortalSettings.PortalServer = "";
		DataPortalSettings.SecondaryPortalServerInfo = "tcp://" + serverName + ":" + portNumber.ToString() + "/" + typeof (ServerDataPortal).Name + ".rem";
		Log.Debug("For Jobs: Remoting URL: " + DataPortalSettings.SecondaryPortalServerInfo);

        // Get DataPortal communication stuff working.
        ClientBusinessProcess.Initialize(serverName, portNumber);

        // Wire up delegates.
        ClientDataPortal.OnDataPortalInvoke += new ClientDataPortal.DataPortalInvokeDelegate(ClientDataPortal_OnDataPortalInvoke);

        // Fill the state object.
        _state = new State();
        // Common and Db settings are loaded only when the database has reached at least
        // InitButNoImport. Below that they remain as the new State left them, and the caller sees
        // the missing fields in the return value.
        if( ClientBusinessProcess.Server.GetDatabaseState( out missingFields ) >= DatabaseState.InitButNoImport )
        {
          DbSettings.Initialize( new MetaProvider( MetaCategory.DbSettings ) );
          CommonSettings.Initialize( new MetaProvider( MetaCategory.CommonSettings ) );

          _state.Common = CommonSettings.Current;
          _state.Db = DbSettings.Current;
        }
      }

      return missingFields;
    }

    #endregion

    /// <summary>
    /// This is put in to hold onto the calls  from the client while the index rebuild job is
    /// taking place
    /// </summary>
    static int callersInHold = 0;
    /// <summary>
    /// Runs on each portal invoke and blocks the calling thread, checking every two seconds, until
    /// the rebuild job clears PortalIsBusy. The counter rises on entry and falls on release, so the
    /// log shows how many calls are waiting.
    /// </summary>
    private static void ClientDataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
    {
      if (ServerDataPortal.PortalIsBusy)
      {
        Norvedex.Common.Log.Info( string.Format( "{0} calls from PMS.Jobs are in hold  due to the RebuildIndexes Job", ++callersInHold ) );
        while (ServerDataPortal.PortalIsBusy)
        { System.Threading.Thread.Sleep(2000);
          if (!ServerDataPortal.PortalIsBusy)
          {
            Norvedex.Common.Log.Info( string.Format( "{0} calls from PMS.Jobs are in hold  due to the RebuildIndexes Job", --callersInHold ) );
            return;
          }
        }
      }
    }
  }
}
