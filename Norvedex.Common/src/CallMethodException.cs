/*
 * Wraps a failure from a called method. It keeps the wrapped exception's stack trace as text,
 * shows that text ahead of this exception's own trace, and writes it into binary serialization so
 * it is read back on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
    [Serializable()]
    public class CallMethodException : Exception
    {
        private string _innerStackTrace;

        public override string StackTrace
        {
            get { return string.Format ("{0}\n{1}", _innerStackTrace, base.StackTrace); }
        }

        public CallMethodException(string message, Exception ex) : base(message, ex)
		{
            // Reading ex.StackTrace throws NullReferenceException when ex is null. An ex that was
            // never thrown has a null trace, which string.Format renders as empty.
            _innerStackTrace = ex.StackTrace;            
        }
        protected CallMethodException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _innerStackTrace = info.GetString("_innerStackTrace");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_innerStackTrace", _innerStackTrace);
        }
    }
}
