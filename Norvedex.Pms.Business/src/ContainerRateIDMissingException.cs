/*
 * User-readable exception raised when the rate type for a container cannot be determined; each
 * constructor forwards to UserReadableException, and the serialization constructor lets a thrown
 * instance be restored after crossing a serialization boundary.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ContainerRateIDMissingException : UserReadableException
    {
        public ContainerRateIDMissingException()
            : base()
        { }
        /// <summary>
        /// The container id is passed as the single message argument, filling the {0} placeholder
        /// of the fixed text.
        /// </summary>
        public ContainerRateIDMissingException(double id)
            : base("RateTypeID for Container {0} could not be determined.", id) { }
        public ContainerRateIDMissingException(string message, params object[] messageArgs)
            : base(message, messageArgs) { }        
        public ContainerRateIDMissingException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs) { }
        public ContainerRateIDMissingException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
