/*
 * Exception derived from UserReadableException for a room that was not found. It accepts a
 * message, optionally with an inner exception, and supports deserialization.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class RoomNotFoundException : UserReadableException
    {
        public RoomNotFoundException()
        { }

        public RoomNotFoundException(string message)
            : base(message)
        { }

        public RoomNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }

        public RoomNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
