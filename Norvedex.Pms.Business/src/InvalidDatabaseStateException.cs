/*
 * Exception that users can read, raised when the database is in a state the code cannot work with.
 * Each constructor passes its message, format arguments or inner exception straight on to
 * UserReadableException.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidDatabaseStateException : UserReadableException
    {
        public InvalidDatabaseStateException()
        {
        }

        /// <summary>
        /// Builds the message "Invalid database state : {0}" with the given state as its only
        /// format argument.
        /// </summary>
        public InvalidDatabaseStateException(DatabaseState state) : base("Invalid database state : {0}", state)
        {
        }

        public InvalidDatabaseStateException(string message, params object[] messageArgs) : base(message, messageArgs)
        {
        }

        public InvalidDatabaseStateException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs)
        {
        }

        /// <summary>
        /// Needed for the [Serializable] contract, so the exception can be rebuilt from serialized
        /// data.
        /// </summary>
        public InvalidDatabaseStateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
