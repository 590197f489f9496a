using System;
using System.IO;
using System.ServiceProcess;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;
using System.Threading;

using Microsoft.Win32; 


namespace Norvedex.Pms.UpdateHelper
{
	/// <summary>
	/// logic for updating mellerix.
	/// </summary>
	class UpdateHelper
	{
		#region Delegates (1) 

		/// <summary>call an operation in a fail-safe loop</summary>
		public delegate void Operation();

		#endregion Delegates 

		#region Methods (11) 

		/// <summary>location of file that configures logging</summary>
		public static string LoggingConfigPath
		{
			// Tries the configured folder first, then a temp subfolder, and falls back to the
			// application base if reading the config throws.
			get
			{
				string @base = null;
				try
				{
					@base = ConfigurationManager.AppSettings.Get("MellerixLogFilesFolder");
					if (string.IsNullOrEmpty(@base))
					{
						@base = Path.Combine(Path.GetTempPath(), "MelleRixGT");
					}
				}
				catch (Exception)
				{
					@base = AppDomain.CurrentDomain.BaseDirectory;
				}
				return Path.Combine(@base, "logging.config");
			}
		}

		/// <summary>call a method repeatedly until the method finishes without an exception</summary>
		/// <param name="timeout">how long to wait for success (in milliseconds), before giving up</param>
		public static void TryUntilSuccessful(long timeout, Operation action)
		{
			// Back-off example: waits of 1, 2, 4 ms and so on, capped at 10000 ms and trimmed so
			// the total never passes the timeout.
			DateTime start = DateTime.Now;
			int timeToWait = 1;

			while (true)
			{
				Thread.Sleep(timeToWait);

				try
				{
					// DynamicInvoke wraps failures in TargetInvocationException, so the inner
					// exception is the one rethrown.
					action.DynamicInvoke();
					break;
				}
				catch (Exception ex)
				{
					timeToWait *= 2; // keep doubling the wait time
					if (timeToWait > 10 * 1000)
					{
						timeToWait = 10 * 1000; // but wait no more than 10 seconds
					}

					// if the next wait would take us past the timeout time, then just wait the difference
					DateTime now = DateTime.Now;
					if (now.AddMilliseconds(timeToWait) > start.AddMilliseconds(timeout))
					{
						timeToWait = (int)(timeout - now.Subtract(start).TotalMilliseconds < 0 ? 0 : timeout - (now - start).TotalMilliseconds);
					}

					// if we're already past the timeout time, then quit
					if ((now - start).TotalMilliseconds > timeout)
					{
						throw ex.InnerException ?? ex;
					}
				}
			}
		}

		/// <summary>Write message to the event log</summary>
		public static void EventLogDefaultWriteFormat(string message, params object[] args)
		{
			EventLogDefaultWrite(string.Format(message, args));
		}

		/// <summary>Write message to the event log.</summary>
		public static void EventLogDefaultWrite(string message)
		{
			try
			{
				if (!EventLog.SourceExists("Norvedex"))
				{
					EventLog.CreateEventSource("Norvedex", "Application");
				}
				// Messages are truncated to 32000 characters to stay within the event log entry
				// limit.
				EventLog.WriteEntry("Norvedex", message.Substring(0, Math.Min(32000, message.Length)));
			}
			catch
			{
				//ignored
			}
		}

		/// <summary>read text from a file</summary>
		private static string ReadTextFile(string path)
		{
			FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			StreamReader streamReader = new StreamReader(fs);
			string content = streamReader.ReadToEnd();
			fs.Close();
			return content;
		}

		/// <summary>write a text file</summary>
		private static void WriteTextFile(string path, string text)
		{
			var fs = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.Read);
			var streamWriter = new StreamWriter(fs);
			streamWriter.Write(text);
			streamWriter.Close();
		}

		private static UpdatePms _window;
		private static bool _isDone;
		/// <summary>
		/// The main thread keeps the form painted by polling while the update runs on a worker
		/// thread; no message loop runs.
		/// </summary>
		private static void Main(string[] args)
		{
			_isDone = false;
			_window = new UpdatePms();
			_window.Show();


			var t = new Thread(RunUpdate);
			t.Start();

			while (!_isDone)
			{
				// allow _window to paint itself
				_window.Refresh();

				// wait a little bit before continuing
				Thread.Sleep(1000);
			}

			_window.Close();
		}

		private static void RunUpdate()
		{
			try
			{
				try
				{
					// Force process close
					Process[] processes = Process.GetProcesses();
					foreach (Process process in processes)
					{
						// Desktop clients are killed before the update so that their files can be
						// overwritten.
						if (process.ProcessName.ToUpper().IndexOf("MELLERIXGT") > -1)
						{
							process.Kill();
						}
                    }
                    processes = Process.GetProcesses();
                    foreach (Process process in processes)
                    {
                        if (process.ProcessName.ToUpper().IndexOf("MELLERIXADMIN") > -1)
                        {
                            process.Kill();
                        }
                    }
                    string path = SaneUpdater.RunUpdate();

                    #region Wait For Service
                    ServiceController sc = new ServiceController("Mellerix Property Manager");
                    if (sc != null)
                    {
                        DateTime start = DateTime.Now;
                        // Busy-waits for up to 5.5 seconds for Running, then continues whether or
                        // not the service has started.
                        while (true)
	                    {
                            if (sc.Status == ServiceControllerStatus.Running)
                            {
                                break;
                            }
                            if ((DateTime.Now - start).TotalMilliseconds > 5500)
                            {
                                break;
                            }
	                    }
                    }
                    #endregion

                    Thread.Sleep(28000);
                    try
                    {
						// The client is started from the folder that RunUpdate returned, with the
						// server address as its argument.
						Process.Start(path + @"\MellerixGT.exe", @"localhost:7412");
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("The system is unable to start the Mellerix application.  This may not be an issue on systems where the MelleRix application has been installed in a non-standard location.  Please attempt to start MelleRix manually.", "Unable to start MelleRixGT.exe", MessageBoxButtons.OK);
                    }
                }
				catch (System.ComponentModel.Win32Exception)
				{
					// this will happen if the user does not have admin privileges
					// for the installation of files
					MessageBox.Show("You do not have access to install the update. Please log in to Windows as an Administrator account to complete the installation.");
				}
				catch (Exception exc)
				{
					MessageBox.Show("There was an issue with this update:\n\n" +
						exc.Message + "\n\n" + exc.StackTrace.ToString(), "Mellerix GT Updater Error!", MessageBoxButtons.OK);
				}
			}
			finally
			{
				// Set in finally so the window closes on every outcome.
				_isDone = true;
			}
		}

		#endregion Methods 
	}
}
