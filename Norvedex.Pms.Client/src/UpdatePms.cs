using System;
using System.Diagnostics;
using System.Security;
using System.Threading;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// This class is used to run the Update process.
	/// </summary>
	internal static class UpdatePms
	{
		public static string UpdateException { 
			get; 
			set; 
		}
		/// <summary>
		/// Runs this instance.
		/// </summary>
		public static void Run()
		{
			// first, make sure this is not a remote call.
			if (!Lib.IsLocalhost(Session.ServerName))
				throw new RemoteUpdateNotAllowedException();
			// unzip the update folder on the server and then call the server to 
			// run the sql scripts there.
			string exceptionMessage = ClientBusinessProcess.Server.UnpackAdminUpdateProcess(Session.State.Server.UpdateFolderName);

			// A non-empty message from the server stops the update before anything is launched.
			// Callers read it from UpdateException.
			if (!string.IsNullOrEmpty(exceptionMessage)) {
				UpdateException = exceptionMessage;
				return;
			}
			// next, get the update process from the server and decompress it locally.
			byte[] fileBytes = ClientBusinessProcess.Server.GetFileFromLatestUpdates("MelleRixUpdateHelper.exe");
			string localFilePath = Lib.WriteBinaryUpdateFileToTemp(fileBytes);

			// create a file with the locations of the update task file
			string tempFilePath = Lib.WriteTextFileToTemp("");
			// write the contents as if we are doing the server update.
			string commandText = string.Format("0{0}{1}{0}{2}{0}{3}", Environment.NewLine,
				System.Windows.Forms.Application.ExecutablePath, Session.ServerName, Session.ServerPortNumber);
			Lib.WriteTextFile(tempFilePath, commandText);
			// launch the update process and wait for the ready signal.

			MetaAttribute impersonate = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "UpdatePMSAccountCredentials");
			// The setting is a list of [0] a bool, [1] an encrypted user and [2] an encrypted
			// password. Any failure reading it or starting with those credentials falls back to
			// starting the helper as the current user.
			if (impersonate != null) {
				try {
					var impersonateInfo = impersonate.StringValue;
					var list = new SerializableList(impersonateInfo);
					var useCredentials = (bool)list[0];
					if (useCredentials) {
						var user = Lib.Decrypt((string)list[1]);
						var password = Lib.Decrypt((string)list[2]);
						var s = new SecureString();
						foreach (char c in password) { s.AppendChar(c); }
						System.Diagnostics.Process.Start(localFilePath, "\"" + tempFilePath + "\"", user, s , "");
					} else {
						System.Diagnostics.Process.Start(localFilePath, "\"" + tempFilePath + "\"");
					}
				} catch (Exception) {
					System.Diagnostics.Process.Start(localFilePath, "\"" + tempFilePath + "\"");
				}
			} else {
				System.Diagnostics.Process.Start(localFilePath, "\"" + tempFilePath + "\"");
			}

			// Polls up to 1000 times at 100 ms intervals, about 100 seconds, for the helper to
			// replace the file contents with "ready". Read errors are ignored, and after a timeout
			// the update proceeds anyway.
			for (int i = 0; i < 1000; i++) {
				try {
					string contents = Lib.ReadTextFile(tempFilePath);
					if (contents == "ready") break;
				} catch { }
				Thread.Sleep(100);
			}
			// launch the server update process.
			ClientBusinessProcess.Server.LaunchAdminUpdateProcess(Session.ServerName, Session.ServerPortNumber);
			// schedule ourselves to exit.
			var myself = new Thread(new ThreadStart(Suicide));
			// As a background thread it does not keep the process alive on its own. It force-kills
			// the process if Exit has not ended it within 10 seconds.
			myself.IsBackground = true;
			myself.Start();
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Clients must be able to kick off the server update process.
		/// After that's done we need no more client and will do ourselves in!
		/// </summary>
		private static void Suicide()
		{
			System.Threading.Thread.Sleep(10000);
			Process proc = Process.GetCurrentProcess();
			proc.Kill();
		}
	}
}
