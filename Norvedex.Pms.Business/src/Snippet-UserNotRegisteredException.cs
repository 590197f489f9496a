/*
 * Defines two serializable exception types derived from UserReadableException. Each has the
 * constructor taking SerializationInfo and StreamingContext that .NET serialization calls when
 * rebuilding an exception.
 */
using System;
using System.Data.SqlTypes;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class UserNotRegisteredException : UserReadableException
    {
        public UserNotRegisteredException() { }
        /// <summary>
        /// Passes the message format and the user ID to MakeExceptionMessage to build the text.
        /// </summary>
        public UserNotRegisteredException(double userId) : base(MakeExceptionMessage("The user {0} is not registered with the system.", userId)) { }
        public UserNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class SaveDuringActiveEditException : UserReadableException
    {
        public SaveDuringActiveEditException() { }
        public SaveDuringActiveEditException(string message) : base(message) { }
        public SaveDuringActiveEditException(string message, Exception inner) : base(message, inner) { }        
        public SaveDuringActiveEditException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
