/*
 * A serializable UserReadableException subtype whose main constructor builds its message from a
 * fixed format string, with the PortalApiReturnCodes value as the only format argument.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidPortalApiReturnCodeException : UserReadableException
    {
        #region Constructor

        public InvalidPortalApiReturnCodeException()
        { }

        /// <summary>
        /// The code fills the {0} placeholder, so the message names the exact value that was
        /// rejected.
        /// </summary>
        public InvalidPortalApiReturnCodeException(PortalApiReturnCodes code)
            :base ("PortalApiReturnCode '{0}' is not supported.", code)
        { }

        public InvalidPortalApiReturnCodeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
