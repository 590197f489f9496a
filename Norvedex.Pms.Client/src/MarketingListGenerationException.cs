using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Raised when a marketing list (postal or e-mail) can not be generated.
    /// </summary>
    [Serializable]
    public class MarketingListGenerationException : ApplicationException
    {
        public MarketingListGenerationException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Needed so the exception can be deserialized.
        /// </summary>
        public MarketingListGenerationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
