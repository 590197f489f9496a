/*
 * Exception type derived from UserReadableException, with the usual parameterless, message,
 * message-plus-inner and serialization constructors; each message passes through the base class's
 * formatting with no arguments.
 */
using System;
using System.Runtime.Serialization;


namespace Norvedex.Pms.Business
{
	[ Serializable ]
	public class ClientManagerInvalidServerException : UserReadableException
	{
		public ClientManagerInvalidServerException()
		{
		}

		public ClientManagerInvalidServerException( string message )
			: base( message )
		{
		}

		public ClientManagerInvalidServerException( string message, Exception inner )
			: base( message, inner )
		{
		}

		public ClientManagerInvalidServerException( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
		}
	}
}
