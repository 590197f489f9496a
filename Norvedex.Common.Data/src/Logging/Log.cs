namespace Norvedex.Common.Logging
{
    /// <summary>
    /// The support logger DbUtils writes its SQL trace lines and exceptions to: the log4net logger named
    /// "Support", configured with the application's other loggers. Internal, so that it does not compete
    /// with Norvedex.Common.Log in the other parts.
    /// </summary>
    internal sealed class Log
    {
        private readonly log4net.ILog _log;

        private Log(log4net.ILog log)
        {
            _log = log;
        }

        public static Log GetSupportLogger()
        {
            return new Log(log4net.LogManager.GetLogger(typeof(Log).Assembly, "Support"));
        }

        public void Debug(object message)
        {
            _log.Debug(message);
        }

        public void Error(object message)
        {
            _log.Error(message);
        }
    }
}
