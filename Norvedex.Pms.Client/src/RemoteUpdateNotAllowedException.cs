using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Raised when an update is attempted anywhere but the server.
    /// </summary>
    [Serializable]
    public class RemoteUpdateNotAllowedException : ApplicationException
    {
        public RemoteUpdateNotAllowedException() : base("Updates are only allowed from the server.") { }

        /// <summary>
        /// The message is a composite format string, and messageArgs fill its placeholders.
        /// </summary>
        public RemoteUpdateNotAllowedException(string message, params object[] messageArgs) : base(String.Format(message, messageArgs)) { }

        public RemoteUpdateNotAllowedException(string message, Exception inner, params object[] messageArgs)
            : base(String.Format(message, messageArgs), inner) { }

        /// <summary>
        /// Needed so the exception can be deserialized.
        /// </summary>
        public RemoteUpdateNotAllowedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
