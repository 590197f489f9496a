using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UpdateHelper;

namespace Norvedex.Pms.Admin
{
  /// <summary>
  /// The admin tool's session. It works on the database of Db.Instance through a local BusinessProcess, as the
  /// service does. Given a port (the /InstallUpdates run, while the service is stopped), it serves the update
  /// progress on that port in the service's place until Dispose.
  /// </summary>
  public static class Session
  {
    private static State _state;
    private static TcpChannel _channel;

    public static State State
    {
      get { return _state; }
    }

    /// <summary>
    /// Connects the session to the database of Db.Instance. Returns false when the database cannot be reached,
    /// or throws the error when throwOnFailure is set.
    /// </summary>
    public static bool Initialize(int portNumber, bool throwOnFailure)
    {
      lock (typeof(Session))
      {
        if (portNumber != 0 && _channel == null)
        {
          try
          {
            _channel = new TcpChannel(portNumber);
            ChannelServices.RegisterChannel(_channel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(UpdateProcess), "UpdateProcess.rem", WellKnownObjectMode.SingleCall);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(NewUpdateProcess), "NewUpdateProcess.rem", WellKnownObjectMode.SingleCall);
          }
          catch (Exception ex)
          {
            _channel = null;
            Log.Warn("The update progress cannot be served on port " + portNumber, ex);
          }
        }

        try
        {
          ClientBusinessProcess.Initialize(null, 0);
          DbHelper.PingDatabaseConnection();
          _state = new State();
          return true;
        }
        catch (Exception ex)
        {
          Log.Warn("The admin session could not be initialized", ex);
          if (throwOnFailure)
            throw;
          return false;
        }
      }
    }

    public static void Dispose()
    {
      if (_channel != null)
      {
        ChannelServices.UnregisterChannel(_channel);
        _channel = null;
      }
      _state = null;
    }
  }
}
