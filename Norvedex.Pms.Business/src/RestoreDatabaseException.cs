/*
 * A plain Exception subclass that reports failures while restoring the database, with the standard
 * message, inner-exception and serialization constructors.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class RestoreDatabaseException : Exception
    {
        public RestoreDatabaseException() : base() { }

        public RestoreDatabaseException(string message) : base(message) { }

        public RestoreDatabaseException(string message, Exception innerExcepction)
            : base(message, innerExcepction)
        {
        }

        public RestoreDatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
