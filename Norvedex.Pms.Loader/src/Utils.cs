/*
 * Writes exceptions to the Windows Application event log under a fixed source, creating the source
 * on first use.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;

namespace Norvedex.Pms.Loader
{
	public class Utils
	{
		public const string PRODUCT_NAME = "Mellerix GT";
		
		public static void LogException(Exception e)
		{
            LogException(e, null);
		}
        public static void LogException(Exception e, string additionalMessage)
        {
            if (!string.IsNullOrEmpty(additionalMessage))
            {
                additionalMessage += "\n";
            }

            try
            {

                if (!EventLog.SourceExists("MellerixGT"))
                {
                    EventLog.CreateEventSource("MellerixGT", "Application");
                }
                
                var message = additionalMessage + e.ToString();

                // Trimmed to the first 32000 characters to stay under the event log's entry size
                // limit. The catch below swallows any logging failure, such as lacking the rights
                // to create the source.
                if (message.Length > 32000)
                {
                    message = message.Substring(0, 32000);
                }

                EventLog.WriteEntry("MellerixGT", message);
            }
            catch { }
        }
    }
}
