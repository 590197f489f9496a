using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Thrown when a transaction is created without a connection.
    /// </summary>
    [Serializable]
    public class TransactionWithoutConnectionException : UserReadableException
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public TransactionWithoutConnectionException()
            : base("A transaction was created without a connection")
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageArgs"></param>
        public TransactionWithoutConnectionException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        /// <param name="messageArgs"></param>
        public TransactionWithoutConnectionException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public TransactionWithoutConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
