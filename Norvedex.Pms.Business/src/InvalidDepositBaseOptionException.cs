/*
 * Serializable user-readable exception for a DepositBasedOnOption value that is not supported. It
 * provides the usual constructor set, including the serialization constructor needed to rebuild it
 * from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidDepositBaseOptionException : UserReadableException
    {
        public InvalidDepositBaseOptionException()
        {
        }

        /// <summary>
        /// The option's value fills the {0} placeholder, giving a message such as "Deposit base
        /// option X is not supported".
        /// </summary>
        public InvalidDepositBaseOptionException(DepositBasedOnOption t)
            : base("Deposit base option {0} is not supported", t)
        {
        }

        public InvalidDepositBaseOptionException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public InvalidDepositBaseOptionException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        public InvalidDepositBaseOptionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
