/*
 * Exception for malformed HTML tables. Its message constructors pass the message and its arguments
 * through string.Format, so a literal brace in a message must be doubled or the constructor throws
 * FormatException.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Reporting
{
	[Serializable()]
	public class MalformedHtmlTableException : ApplicationException
	{
		public MalformedHtmlTableException() : base()
		{
		}

		public MalformedHtmlTableException(string message, params object[] messageArgs) : base(string.Format(message, messageArgs))
		{
		}

		public MalformedHtmlTableException(string message, System.Exception inner, params object[] messageArgs) : base(string.Format(message, messageArgs), inner)
		{
		}

		/// <summary>
		/// Deserialization constructor, needed because the type is marked Serializable.
		/// </summary>
		public MalformedHtmlTableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
