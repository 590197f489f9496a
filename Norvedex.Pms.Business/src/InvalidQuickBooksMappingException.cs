/*
 * Exception type derived from UserReadableException whose messages are format strings with
 * arguments, including a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business 
{
	[Serializable]
	public class InvalidQuickBooksMappingException : UserReadableException	
	{
		public InvalidQuickBooksMappingException() : base() {}
		/// <summary>
		/// The mapping type fills {0}, so the message names the unsupported value.
		/// </summary>
		public InvalidQuickBooksMappingException(QuickBooksMappingType t) : base ("Account type '{0}' is not supported", t) {}
		/// <summary>
		/// messageArgs fill the placeholders of message, the same way as above.
		/// </summary>
		public InvalidQuickBooksMappingException(string message, params object[] messageArgs) : base(message, messageArgs) {}
		public InvalidQuickBooksMappingException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) {}
		public InvalidQuickBooksMappingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
