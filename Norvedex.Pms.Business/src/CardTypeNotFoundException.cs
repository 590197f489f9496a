/*
 * An exception derived from UserReadableException whose constructors pass a message format with
 * its arguments, an inner exception, or serialization data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class CardTypeNotFoundException : UserReadableException
	{
        public CardTypeNotFoundException() { }
        public CardTypeNotFoundException(string message, params object[] messageArgs) : base(message, messageArgs) { }
        public CardTypeNotFoundException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }
        public CardTypeNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
