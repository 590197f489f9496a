/*
 * A serializable exception that carries only an optional message, with the constructor needed to
 * rebuild it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ZipUnzipException : Exception
    {
        public ZipUnzipException()
        {
        }

        public ZipUnzipException(string message) : base(message)
        {
        }

        public ZipUnzipException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
