/*
 * A serializable ApplicationException whose message constructors format their text with
 * string.Format from a pattern and arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
	[Serializable]
	public class InvalidEncodedDateException : System.ApplicationException
	{
		public InvalidEncodedDateException()
		{
		}
		/// <summary>
		/// The message is a composite format string, so literal braces must be doubled.
		/// </summary>
		public InvalidEncodedDateException(string message, params object[] messageArgs)
			: base(string.Format(message, messageArgs))
		{
		}
		public InvalidEncodedDateException(string message, System.Exception inner, params object[] messageArgs)
			: base(string.Format(message, messageArgs), inner)
		{
		}

		/// <summary>
		/// Needed for deserialization to rebuild the exception.
		/// </summary>
		public InvalidEncodedDateException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
