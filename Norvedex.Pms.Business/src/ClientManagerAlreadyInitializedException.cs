/*
 * Exception type derived from UserReadableException, carrying the usual constructors, including
 * the one that rebuilds a serialized instance.
 */
using System;
using System.Runtime.Serialization;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class ClientManagerAlreadyInitializedException : UserReadableException	
	{
		/// <summary>
		/// Each constructor passes its arguments straight to the base.
		/// </summary>
		public ClientManagerAlreadyInitializedException() : base() {}
		public ClientManagerAlreadyInitializedException(string message) : base(message) {}
		public ClientManagerAlreadyInitializedException(string message, Exception inner) : base(message, inner) {}
		public ClientManagerAlreadyInitializedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
