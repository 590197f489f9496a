/*
 * Finds the logging configuration file and deletes leftover log files. LoggingConfigPath uses a
 * configured folder, or else a subfolder of the temp directory, and tries to create it. If
 * anything in that lookup throws, it falls back to the application base directory. CleanupOldLogs
 * deletes the known log names from the configured log folder and from the base directory, ignoring
 * every error.
 */
using System;
using System.IO;
using System.Configuration;

using log4net.Util;

namespace Norvedex.Pms.Business {
    /// <summary>
    /// Logging Event Helpers
    /// </summary>
    public static class PmsLogHelper {
       
        /// <summary>
        /// File names that CleanupOldLogs deletes in each folder it searches.
        /// </summary>
        static readonly string[] KnownLogFiles = new string[] { "Jobs.log", "Admin.log", "Server.log", "Client.log" };

        public static string DefaultLoggingConfig {
            get { return Properties.Resources.DefaultLoggingConfig; }
        }

        public static string LoggingConfigPath {
            get {
                string logConfigFolder = null;
                try {
                    logConfigFolder = ConfigurationManager.AppSettings.Get("MellerixLoggingConfigFolder");
                    if (String.IsNullOrEmpty(logConfigFolder)) {
                        logConfigFolder = Path.Combine(Path.GetTempPath(), "MelleRixGT");
                    }
                    // A failed create is swallowed, so the returned path may point into a folder
                    // that does not exist.
                    if (!Directory.Exists(logConfigFolder)) {
                        try {
                            Directory.CreateDirectory(logConfigFolder);
                        } catch (Exception) { }
                    }
                } catch (Exception) {
                    logConfigFolder = SystemInfo.ApplicationBaseDirectory;
                }
                string logConfigFile = Path.Combine(logConfigFolder, "logging.config");
                return logConfigFile;
            }
        }

        public static void CleanupOldLogs() {
            try {
                string[] logFolders = new string[] { ConfigurationManager.AppSettings.Get("MellerixLogFilesFolder"), SystemInfo.ApplicationBaseDirectory };
                foreach (string folder in logFolders) {
                    foreach (string logFile in KnownLogFiles) {
                        // A missing folder setting gives a bare file name, which resolves against
                        // the current working directory.
                        string file = Path.Combine(folder ?? "", logFile);
                        try {
                            if (File.Exists(file)) {
                                File.Delete(file);
                            }
                        } catch (Exception) { }
                    }
                }
            } catch (Exception) { }
        }
    }
}
