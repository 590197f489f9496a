/*
 * Implements log4net's ILog as a logger that discards every message. Each level's enabled flag
 * reads false, and every Debug, Info, Warn, Error and Fatal overload, plain or formatted, has an
 * empty body, so arguments are never formatted, stored or written. The only field is a static
 * logger that every NullLog instance shares and returns from Logger, so the class keeps no
 * per-instance state.
 */
using System;
using log4net;
using log4net.Core;

namespace Norvedex.Common.Logging
{
    /// <summary>
    /// A log4net ILog that drops everything; Log hands it out while logging is not configured.
    /// </summary>
    public class NullLog : ILog
    {
        /// <summary>
        /// Static and created once, so every NullLog hands out the same object, and code reaching
        /// through Logger gets an object rather than null.
        /// </summary>
        private static readonly ILogger _logger = new NullLogger();

        public ILogger Logger { get { return _logger; } }

        /// <summary>
        /// Returning false lets callers that guard expensive message building with this flag skip
        /// that work entirely.
        /// </summary>
        public bool IsDebugEnabled { get { return false; } }
        public void Debug(object message) { }
        public void Debug(object message, Exception exception) { }
        public void DebugFormat(string format, params object[] args) { }
        public void DebugFormat(string format, object arg0) { }
        public void DebugFormat(string format, object arg0, object arg1) { }
        public void DebugFormat(string format, object arg0, object arg1, object arg2) { }
        /// <summary>
        /// The provider is ignored as well, since nothing is ever formatted.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args) { }

        public bool IsInfoEnabled { get { return false; } }
        public void Info(object message) { }
        public void Info(object message, Exception exception) { }
        public void InfoFormat(string format, params object[] args) { }
        public void InfoFormat(string format, object arg0) { }
        public void InfoFormat(string format, object arg0, object arg1) { }
        public void InfoFormat(string format, object arg0, object arg1, object arg2) { }
        public void InfoFormat(IFormatProvider provider, string format, params object[] args) { }

        public bool IsWarnEnabled { get { return false; } }
        public void Warn(object message) { }
        public void Warn(object message, Exception exception) { }
        public void WarnFormat(string format, params object[] args) { }
        public void WarnFormat(string format, object arg0) { }
        public void WarnFormat(string format, object arg0, object arg1) { }
        public void WarnFormat(string format, object arg0, object arg1, object arg2) { }
        public void WarnFormat(IFormatProvider provider, string format, params object[] args) { }

        public bool IsErrorEnabled { get { return false; } }
        public void Error(object message) { }
        /// <summary>
        /// Exceptions passed to the Error and Fatal overloads are dropped too, so nothing is
        /// recorded even for failures.
        /// </summary>
        public void Error(object message, Exception exception) { }
        public void ErrorFormat(string format, params object[] args) { }
        public void ErrorFormat(string format, object arg0) { }
        public void ErrorFormat(string format, object arg0, object arg1) { }
        public void ErrorFormat(string format, object arg0, object arg1, object arg2) { }
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) { }

        public bool IsFatalEnabled { get { return false; } }
        public void Fatal(object message) { }
        public void Fatal(object message, Exception exception) { }
        /// <summary>
        /// Each overload exists because a class must implement every ILog member to compile against
        /// the interface, even though all of them do nothing.
        /// </summary>
        public void FatalFormat(string format, params object[] args) { }
        public void FatalFormat(string format, object arg0) { }
        public void FatalFormat(string format, object arg0, object arg1) { }
        public void FatalFormat(string format, object arg0, object arg1, object arg2) { }
        public void FatalFormat(IFormatProvider provider, string format, params object[] args) { }
    }
}
