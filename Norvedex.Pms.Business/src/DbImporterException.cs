/*
 * An exception derived from UserReadableException. Its constructors pass a message format and
 * arguments, an inner exception, or serialization data straight to the base class without adding
 * any state of their own.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class DbImporterException : UserReadableException
    {
        public DbImporterException() { }
        public DbImporterException(string message, params object[] messageArgs) : base(message, messageArgs) { }
        public DbImporterException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }
        public DbImporterException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
