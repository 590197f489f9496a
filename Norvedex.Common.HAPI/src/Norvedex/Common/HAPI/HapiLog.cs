using System.Diagnostics;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// Logger of the HAPI calls. This assembly references no logging library, so it writes to
    /// System.Diagnostics.Trace, where the host's trace listeners pick it up.
    /// </summary>
    public static class HapiLog
    {
        private const string Category = "Norvedex.Common.HAPI";

        public static void Debug(object message)
        {
            Trace.WriteLine(message, Category);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            Trace.WriteLine(string.Format(format, args), Category);
        }

        public static void Error(object message)
        {
            Trace.TraceError("{0}: {1}", Category, message);
        }
    }
}
