/*
 * A serializable UserReadableException subtype that adds no state. Its constructors forward the
 * message, format arguments, inner exception or serialization data unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class InvalidScalarQueryResultException : UserReadableException
	{
		#region Constructors

		public InvalidScalarQueryResultException()
		{

		}

		public InvalidScalarQueryResultException(string message, params object[] messageArgs)
			: base(message, messageArgs)
		{
		}

		public InvalidScalarQueryResultException(string message, Exception inner, params object[] messageArgs)
			: base(message, inner, messageArgs)
		{
		}

		/// <summary>
		/// This constructor is needed to deserialize instances marked Serializable.
		/// </summary>
		public InvalidScalarQueryResultException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
