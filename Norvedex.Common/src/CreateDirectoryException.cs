/*
 * A serializable ApplicationException whose message constructors build their text by passing a
 * pattern and arguments through string.Format.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
	[Serializable]
	public class CreateDirectoryException: System.ApplicationException
	{
		public CreateDirectoryException()
		{
		}
		/// <summary>
		/// The message is a composite format string, so a placeholder with no matching argument
		/// makes string.Format throw.
		/// </summary>
		public CreateDirectoryException(string message, params object[] messageArgs)
			: base(string.Format(message, messageArgs))
		{
		}
		public CreateDirectoryException(string message, System.Exception inner, params object[] messageArgs)
			: base(string.Format(message, messageArgs), inner)
		{
		}

		public CreateDirectoryException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
