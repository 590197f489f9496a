/*
 * Exception for an unsupported tax amount type, carrying a formatted user-readable message. Its
 * constructors forward to UserReadableException, and one of them formats the message from an
 * AmountType value.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidTaxAmountTypeException : UserReadableException
    {
        public InvalidTaxAmountTypeException()
        {
        }

        /// <summary>
        /// The AmountType fills the {0} slot in the message.
        /// </summary>
        public InvalidTaxAmountTypeException(AmountType t)
            : base("TaxType {0} is not supported", t)
        {
        }

        public InvalidTaxAmountTypeException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public InvalidTaxAmountTypeException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        public InvalidTaxAmountTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
