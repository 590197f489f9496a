/*
 * An application exception whose message constructors pass the message through string.Format, and
 * which can be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.UpdateHelper
{
    [Serializable]
    public class UnexpectedUpdateListenerException : ApplicationException
    {
        public UnexpectedUpdateListenerException()
            : base()
        {  }

        /// <summary>
        /// The message is a format string, so literal braces must be doubled. A missing argument
        /// throws FormatException.
        /// </summary>
        public UnexpectedUpdateListenerException(string message, params object[] messageArgs)
            : base(string.Format(message, messageArgs))
        {  }

        public UnexpectedUpdateListenerException(string message, Exception inner, params object[] messageArgs)
            : base(string.Format(message, messageArgs), inner)
        {  }

        public UnexpectedUpdateListenerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {  }
    }
}
