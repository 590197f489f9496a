/*
 * A serializable UserReadableException subtype that adds no state of its own. Every constructor
 * forwards its arguments unchanged to the matching base constructor, with messageArgs passed
 * alongside the message text and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidGiftCertificateTypeException : UserReadableException
    {
        #region Constructor

        public InvalidGiftCertificateTypeException()
        { }

        public InvalidGiftCertificateTypeException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        { }

        public InvalidGiftCertificateTypeException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        { }

        /// <summary>
        /// This constructor is the one used when an instance is deserialized, so it must stay for
        /// the Serializable attribute to work.
        /// </summary>
        public InvalidGiftCertificateTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
