/*
 * Wraps an exception raised during conversation work, keeping the conversation and database
 * transaction that were current so a catch block can reach them.
 */
namespace Norvedex.Common.Data.ServiceBroker
{
    using System;
    using System.Data;

    public class ServiceException : Exception
    {
        private IDbTransaction _transaction;
        private Conversation _currentConversation;

        public IDbTransaction Transaction
        {
            get { return this._transaction; }
        }

        public Conversation CurrentConversation
        {
            get { return this._currentConversation; }
        }

        /// <summary>
        /// Reuses the wrapped exception's message and keeps it as InnerException; a null exception
        /// throws when its Message is read.
        /// </summary>
        public ServiceException(Conversation currentConversation, IDbTransaction transaction, Exception exception)
            : base (exception.Message, exception)
        {
            this._currentConversation = currentConversation;
            this._transaction = transaction;
        }
    }
}
