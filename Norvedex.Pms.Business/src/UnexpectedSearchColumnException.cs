/*
 * User-readable exception for a search column number outside the expected range, with the usual
 * empty, formatted-message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class UnexpectedSearchColumnException : UserReadableException
    {
        public UnexpectedSearchColumnException() : base() { }
        /// <summary>
        /// The index fills the {0} placeholder of the fixed message.
        /// </summary>
        public UnexpectedSearchColumnException(int index)
            : base("{0} was not in the range of expected column numbers.", index)
        { }
        public UnexpectedSearchColumnException(string message, params object[] messageArgs)
            : base(message, messageArgs) { }
        public UnexpectedSearchColumnException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs) { }
        public UnexpectedSearchColumnException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
