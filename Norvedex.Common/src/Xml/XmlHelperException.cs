using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Xml
{
    /// <summary>
    /// Wraps a failure inside XmlHelper; the message is the wrapped exception's.
    /// </summary>
    [Serializable]
    public class XmlHelperException : Exception
    {
        public XmlHelperException(Exception innerException) : base(innerException.Message, innerException) { }

        protected XmlHelperException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
