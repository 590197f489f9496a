using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// The Exception that is thrown when portal settings are used without a portal state.
	/// </summary>
	[Serializable()]
	public class InvalidPortalStateException : UserReadableException {
		/// <summary>
		/// This message is used when the exception is raised with no arguments.
		/// </summary>
		public InvalidPortalStateException() : base("Portal Settings must be called with Portal State!") {
		}

		public InvalidPortalStateException(string message, params object[] messageArgs) : base(message, messageArgs) {
		}

		public InvalidPortalStateException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) {
		}

		public InvalidPortalStateException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
