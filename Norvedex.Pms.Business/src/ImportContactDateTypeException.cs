/*
 * Serializable exception deriving from UserReadableException. Its constructors pass the message,
 * format arguments and inner exception unchanged to the base class, and the SerializationInfo
 * constructor restores an instance from serialized data.
 */
using System;
using Norvedex.Common;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ImportContactDateTypeException : UserReadableException
    {
        public ImportContactDateTypeException()
        {
        }

        public ImportContactDateTypeException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public ImportContactDateTypeException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        public ImportContactDateTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
