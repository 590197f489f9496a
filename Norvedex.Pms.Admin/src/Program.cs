using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Admin
{
  /// <summary>
  /// MelleRixAdmin.exe shows the admin tool's window. Started as /InstallUpdates "server:port" (as
  /// BusinessProcess.LaunchAdminUpdateProcess starts it from the AdminBase folder) it installs the update instead.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      if (args.Length == 2 && string.Equals(args[0], "/InstallUpdates", StringComparison.OrdinalIgnoreCase))
      {
        string[] serverAndPort = args[1].Split(':');
        Updater.UpdateMelleRixPropertyManagerService(serverAndPort[0], int.Parse(serverAndPort[1]));
        return;
      }

      Application.EnableVisualStyles();
      Application.Run(new Updater());
    }

    /// <summary>
    /// Configures logging from the PMS logging configuration shared by the service and the client.
    /// </summary>
    public static void ConfigureLogging()
    {
      Log.Configure(PmsLogHelper.LoggingConfigPath, ApplicationCategory.Tools, PmsLogHelper.DefaultLoggingConfig);
      Log.Initialize(typeof(Program));
    }
  }
}
