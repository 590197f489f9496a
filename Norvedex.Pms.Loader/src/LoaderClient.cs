/*
 * Starts the loader's splash screen and, from it, brings the local client files in line with those
 * on the server. SynchronizeFiles connects over .NET remoting TCP, gets the server's file list
 * with hashes, and downloads any file whose local hash differs. It also stores the server proxy in
 * a static field that GetServerHealth reads later, so it must be called first. Failures come back
 * as a user-facing message rather than an exception, and an empty string means success.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Configuration;

namespace Norvedex.Pms.Loader
{
    public class LoaderClient
    {
        /// <summary>
        /// Remote proxy shared by SynchronizeFiles and GetServerHealth; it is null until
        /// SynchronizeFiles has created it.
        /// </summary>
        static LoaderService loaderService;

        public void Run(string serverName, int portNumber)
        {
            var form = new Splash(serverName, portNumber);

            // When a message loop is already running, showing the form is enough. Otherwise
            // Application.Run with no form keeps a loop alive until the splash's worker thread
            // calls Application.Exit.
            if (Application.MessageLoop)
            {
                // WinForms app
                form.Show();
            }
            else
            {
                // Console app
                form.Show();
                Application.DoEvents();
                Application.Run();
            }

        }

        public static LoaderService.ServerHealth GetServerHealth()
        {
            return loaderService.CurrentServerHealth;
        }

        public static string SynchronizeFiles(string serverName, int portNumber)
        {
            string logMessage = "Connecting to Server='" + serverName + "', Port='" + portNumber + "'";


            try
            {
                TcpChannel clientChannel = new TcpChannel();
                ChannelServices.RegisterChannel(clientChannel, false);

                // The proxy is stored before the RefreshClientFiles check, so even when
                // synchronization is skipped, the later health check still has a server to ask.
                loaderService = (LoaderService)Activator.GetObject(typeof(LoaderService),
                    @"tcp://" + serverName + ":" + portNumber + "/LoaderService.rem");

                if (!string.IsNullOrEmpty(ConfigurationSettings.AppSettings["RefreshClientFiles"])
                    && ConfigurationSettings.AppSettings["RefreshClientFiles"].Equals("N"))
                {
                    return "";
                }

                FileDescriptor[] remoteFiles;
                string errorMessage;

                try
                {
                    remoteFiles = loaderService.GetClientFileList();

                    foreach (FileDescriptor remoteFile in remoteFiles)
                    {
                        FileDescriptor localFile;

                        // An empty remote hash means the server could not read its own copy, so
                        // there is nothing to compare or fetch, and loading stops.
                        if (string.IsNullOrEmpty(remoteFile.Hash))
                        {
                            return "Failed to verify integrity of required file '" + remoteFile.FileName + "'.";
                        }

                        // Hashing the local copy. A missing local file gives a null hash, which
                        // never equals a non-empty remote hash and so forces a download.
                        localFile = new FileDescriptor(remoteFile.FileName);

                        if (localFile.Hash != remoteFile.Hash)
                        {
                            try
                            {
                                // Delete the file if it exists ((will not exist if there is no hash))
                                if (!string.IsNullOrEmpty(localFile.Hash))
                                {
                                    File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, localFile.FileName));
                                }

                                var data = loaderService.GetFile(remoteFile, out errorMessage);

                                var fs = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, remoteFile.FileName),
                                                     FileMode.Create,
                                                     FileAccess.Write,
                                                     FileShare.None,
                                                     8192);

                                fs.Write(data, 0, data.Length);
                                fs.Flush();
                                fs.Close();
                            }
                            catch (Exception ex)
                            {
                                Utils.LogException(ex, logMessage);
                                return "Failed to update required file " + remoteFile.FileName + ".";
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    Utils.LogException(ex, logMessage);
                    return "Sorry, the connection to " + serverName + ":" + portNumber + " has failed.";
                }
            }
            catch (Exception ex)
            {
                Utils.LogException(ex, logMessage);
                return "Mellerix GT has failed to load due to protocol or security issues.";
            }

            return "";
        }
    }
}
