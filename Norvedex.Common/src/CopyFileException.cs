/*
 * A serializable ApplicationException whose message constructors build their text with
 * string.Format from a pattern and arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
	[Serializable]
	public class CopyFileException : System.ApplicationException
	{
		public CopyFileException()
		{
		}
		/// <summary>
		/// The message is a composite format string, so literal braces must be doubled and
		/// placeholders need matching arguments.
		/// </summary>
		public CopyFileException(string message, params object[] messageArgs)
			: base(string.Format(message, messageArgs))
		{
		}
		public CopyFileException(string message, System.Exception inner, params object[] messageArgs)
			: base(string.Format(message, messageArgs), inner)
		{
		}

		public CopyFileException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
