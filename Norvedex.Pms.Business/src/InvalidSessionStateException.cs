/*
 * Exception derived from UserReadableException for an invalid session state. Its constructors pass
 * the message, format arguments and inner exception to the base. The SerializationInfo constructor
 * allows deserialization.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidSessionStateException : UserReadableException
    {
        public InvalidSessionStateException()
        { }

        public InvalidSessionStateException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        { }

        public InvalidSessionStateException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        { }

        public InvalidSessionStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
