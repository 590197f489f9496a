using System;
using System.Runtime.Serialization;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Constructs an importer exception that includes a message to report to the user.
	/// </summary>
    [Serializable]
	public class InvalidImportedUserException : UserReadableException
	{
		/// <summary>
		/// Standard exception constructors; messageArgs are passed to the base for formatting the
		/// user-facing message.
		/// </summary>
		public InvalidImportedUserException()
		{
		}

		public InvalidImportedUserException(string message, params object[] messageArgs)
			: base(message, messageArgs)
		{
		}

		public InvalidImportedUserException(string message, Exception inner, params object[] messageArgs)
			: base(message, inner, messageArgs)
		{
		}

		/// <summary>
		/// Needed for deserialization of a [Serializable] exception, e.g. across remoting
		/// boundaries.
		/// </summary>
		public InvalidImportedUserException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
