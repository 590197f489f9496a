using System;
using System.Runtime.Serialization;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Thrown when we try to translate a filter <see cref="IFilterOperandInfo"/> whose actual type
    /// is not supported by the translator.
    /// </summary>
    [Serializable]
    public class UnsupportedOperandInfoException : UserReadableException
    {
        /// <summary>
        /// The message uses the operand's runtime type name, so operandInfo must not be null; a
        /// null argument fails in the base-call expression before any exception of this type
        /// exists.
        /// </summary>
        public UnsupportedOperandInfoException( IFilterOperandInfo operandInfo )
            : base( "{0} is not a supported OperandInfo type.", operandInfo.GetType().FullName )
        {
        }

        public UnsupportedOperandInfoException( string message, params object[] messageArgs )
            : base( message, messageArgs )
        {
        }

        public UnsupportedOperandInfoException( string message, Exception inner, params object[] messageArgs )
            : base( message, inner, messageArgs )
        {
        }

        /// <summary>
        /// Needed so the exception can be deserialized, for example when it crosses an AppDomain
        /// boundary.
        /// </summary>
        public UnsupportedOperandInfoException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }
    }
}
