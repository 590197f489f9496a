/*
 * Exception that users can read, raised for selection criteria that cannot be used. Its
 * constructors pass plain messages and inner exceptions on to UserReadableException without format
 * arguments.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class InvalidSelectionCriteriaException : UserReadableException
    {
        public InvalidSelectionCriteriaException()
        {
        }

        public InvalidSelectionCriteriaException(string message) : base(message)
        {
        }

        public InvalidSelectionCriteriaException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets a serialized instance be restored, as [Serializable] requires.
        /// </summary>
        public InvalidSelectionCriteriaException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
