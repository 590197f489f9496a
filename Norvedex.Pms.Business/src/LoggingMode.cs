/*
 * Wraps a Server's logging mode. Reads fall back to INFO if the server cannot supply the mode, and
 * writes rewrite the logging config files before storing the new mode on the server.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Business
{
    public class LoggingMode
    {
        private readonly Server _server;
        readonly ManageLogginMode _loggingMode;
        public LoggingMode(Server server)
        {
            _server = server;
            _loggingMode = new ManageLogginMode();
        }

        public LoggingModes UsedLoggingMode
        {
            get
            {
                // Any exception while reading the server's mode yields INFO instead of
                // propagating.
                try
                {
                    return _server.LoggingMode;
                }
                catch (Exception)
                {
                    return LoggingModes.INFO;
                }
            }
            set
            {                
                // The config files are changed first. If that throws, the server's stored mode is
                // left as it was.
                _loggingMode.SetModeStatus(value); 
                _server.LoggingMode = value;                
            }
        }

    }
}
