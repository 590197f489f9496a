/*
 * A UserReadableException raised when a photo cannot be found, with constructors that format a
 * message from arguments, wrap an inner exception, or rebuild the exception from serialized data.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class PhotoNotFoundException : UserReadableException
    {
        public PhotoNotFoundException() : base() { }
        public PhotoNotFoundException(double id) : base("Photo '{0}' was not found.", id) { }
        public PhotoNotFoundException(string message, params object[] messageArgs) : base(message, messageArgs) { }
        public PhotoNotFoundException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }

        /// <summary>
        /// Serialization constructor, required for the exception to be rebuilt after crossing a
        /// serialization boundary.
        /// </summary>
        public PhotoNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
