/*
 * User-readable exception for failures while generating a feature UID; the constructors pass a
 * format message with arguments, an optional inner exception, or serialization data straight to
 * UserReadableException.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class GenerateFeatureUidException : UserReadableException
    {
        public GenerateFeatureUidException()
            : base()
        { }
        public GenerateFeatureUidException(string message, params object[] messageArgs)
            : base(message, messageArgs) { }
        public GenerateFeatureUidException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs) { }
        public GenerateFeatureUidException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
