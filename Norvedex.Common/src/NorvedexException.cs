/*
 * Handle records an exception and wraps it. It traces the exception when Log is not initialized,
 * and it always writes to the event log. It then builds a message from the caller's text and
 * recent log lines, taken from Log or else from each RolloverTraceListener. The original exception
 * becomes the InnerException of a new NorvedexException, which is thrown or returned.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Norvedex.Common
{
    [Serializable]
    public class NorvedexException : Exception
    {
        /// <summary>
        /// The constructors are private, so Handle is the only public way to create one.
        /// </summary>
        private NorvedexException() : this(null, null)
        {
        }

        private NorvedexException(Exception ex) : this(null, ex)
        {
        }

        private NorvedexException(string message, Exception ex) : base(message, ex)
        {
        }

        protected NorvedexException(SerializationInfo info, StreamingContext context)
        {
        }

        public static NorvedexException Handle(Exception ex, bool rethrow)
        {
            return Handle(null, ex, rethrow);
        }

        public static NorvedexException Handle(string message, Exception ex, bool rethrow)
        {
            // Traces directly only when Log is not initialized. Here a null message concatenates
            // as empty text.
            if (!Log.IsInitialized)
                Lib.TraceAndFlush(message + Environment.NewLine + ex.ToString());

            Lib.EventLogDefaultWrite(ex.ToString());

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(message))
            {
                sb.AppendLine("Message: " + message);
            }

            // Recent lines come from Log when it is initialized. Otherwise each
            // RolloverTraceListener in Trace.Listeners adds its file name and stack, and other
            // listeners are skipped.
            if (Log.IsInitialized)
            {
                sb.AppendLine("Last traced messages from log:");
                sb.AppendLine(Log.GetRecentLogMessages());
                sb.AppendLine("---");
            }
            else
            {
                foreach (TraceListener listener in Trace.Listeners)
                {
                    RolloverTraceListener rtl = listener as RolloverTraceListener;
                    if (rtl != null)
                    {
                        sb.AppendFormat("Last traced messages from file {0}:" + Environment.NewLine, rtl.FileName);
                        sb.Append(rtl.GetLogStack());
                        sb.AppendLine("---");
                    }
                }
            }

            NorvedexException newEx = new NorvedexException(sb.ToString(), ex);

            // With rethrow true the new exception is thrown, so the return is reached only when
            // rethrow is false.
            if (rethrow)
            {
                throw newEx;
            }

            return newEx;
        }
    }
}
