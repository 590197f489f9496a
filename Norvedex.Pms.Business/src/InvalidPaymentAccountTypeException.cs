/*
 * An exception derived from UserReadableException. One constructor builds its message from a
 * rejected PaymentAccountBase.PaymentAccountType value. The other constructors pass a message
 * format, arguments, an inner exception or serialization data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidPaymentAccountTypeException : UserReadableException
	{
        public InvalidPaymentAccountTypeException() { }
        /// <summary>
        /// Passes the rejected account type as the argument for the {0} placeholder in the fixed
        /// message.
        /// </summary>
        public InvalidPaymentAccountTypeException(PaymentAccountBase.PaymentAccountType t) : base("{0} is not a valid payment account type.", t) { }
        public InvalidPaymentAccountTypeException(string message, params object[] messageArgs) : base(message, messageArgs) { }
        public InvalidPaymentAccountTypeException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }
        public InvalidPaymentAccountTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
