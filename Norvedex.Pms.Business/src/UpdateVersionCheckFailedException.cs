/*
 * A serializable UserReadableException subtype with no extra state. Each constructor forwards its
 * message, format arguments, inner exception or serialization data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class UpdateVersionCheckFailedException : UserReadableException
	{
		#region Constructors

		public UpdateVersionCheckFailedException()
		{

		}

		public UpdateVersionCheckFailedException(string message, params object[] messageArgs)
			: base(message, messageArgs)
		{
		}

		public UpdateVersionCheckFailedException(string message, Exception inner, params object[] messageArgs)
			: base(message, inner, messageArgs)
		{
		}

		/// <summary>
		/// Needed so that instances of this Serializable exception can be deserialized.
		/// </summary>
		public UpdateVersionCheckFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
