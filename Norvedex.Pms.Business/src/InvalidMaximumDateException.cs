/*
 * A user-readable exception for a date later than the accepted maximum found in stored data. The
 * date constructor fills the {0} placeholder in the message, and the serialization constructor
 * lets the exception cross serialization boundaries.
 */
using System;
using System.Security;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable()]
    public class InvalidMaximumDateException : UserReadableException
    {
        public InvalidMaximumDateException() { }  // public constructor
        public InvalidMaximumDateException(DateTime date)
            : base("A date {0} was discovered in the data.  This is later than the acceptable maximum and is almost certainly the result of corrupted data.  Please contact support for assistance in repairing your database",
                date) { }

        /// <summary>
        /// Needed so that a [Serializable] exception can be rebuilt when it is deserialized.
        /// </summary>
        public InvalidMaximumDateException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
