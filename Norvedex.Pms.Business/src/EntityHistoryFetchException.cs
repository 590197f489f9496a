/*
 * Exception derived from UserReadableException for failures while fetching entity history. Its
 * constructors pass the message, format arguments and inner exception to the base. The
 * SerializationInfo constructor allows deserialization.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class EntityHistoryFetchException : UserReadableException
    {
        public EntityHistoryFetchException()
        { }

        public EntityHistoryFetchException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        { }

        public EntityHistoryFetchException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        { }

        public EntityHistoryFetchException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
