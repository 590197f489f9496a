/*
 * Exception for a missing demo database, built on UserReadableException. Every constructor
 * forwards its message format, format arguments and optional inner exception to the base class
 * unchanged.
 */
using System;

namespace Norvedex.Pms.Business
{

    [Serializable]
    public class MissingDemoDatabaseException : UserReadableException
    {
        public MissingDemoDatabaseException()
        {
        }

        public MissingDemoDatabaseException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        public MissingDemoDatabaseException(string message, System.Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        /// <summary>
        /// Rebuilds a serialized instance; the base class restores all of its state.
        /// </summary>
        public MissingDemoDatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
	}
}
