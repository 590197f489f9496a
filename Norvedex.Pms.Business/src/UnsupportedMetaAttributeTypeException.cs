/*
 * User-readable exception raised when a CLR type cannot be stored as a MetaAttribute value, with
 * constructors for a type, a message, an inner exception or serialization data.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class UnsupportedMetaAttributeTypeException : UserReadableException
    {
        public UnsupportedMetaAttributeTypeException() : base() { }
        /// <summary>
        /// The text is built from t.FullName, so passing null throws NullReferenceException
        /// instead.
        /// </summary>
        public UnsupportedMetaAttributeTypeException(Type t) : base(t.FullName + " is not a supported data type for MetaAttributes.") { }
        public UnsupportedMetaAttributeTypeException(string message) : base(message) { }
        public UnsupportedMetaAttributeTypeException(string message, Exception inner) : base(message, inner) { }
        public UnsupportedMetaAttributeTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
