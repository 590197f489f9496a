/*
 * Serializable user-readable exception raised when a job ID is not found in the database. It
 * offers the standard constructor set plus one that formats the ID into the message.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class JobNotFoundException : UserReadableException
    {
        public JobNotFoundException()
        {
        }

        /// <summary>
        /// The ID is a double and is formatted into the {0} placeholder of the message.
        /// </summary>
        public JobNotFoundException(double id)
            : base("Job {0} was not found in the database.", id)
        {
        }

        public JobNotFoundException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public JobNotFoundException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        public JobNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
