using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// Thrown if the method being called is not supported for the provided photo type.
	/// </summary>
	[Serializable()]
	public class PhotoTypeNotSupportedException : UserReadableException {
		public PhotoTypeNotSupportedException() : base() {
		}
		/// <summary>
		/// The photo type is formatted into the message.
		/// </summary>
		public PhotoTypeNotSupportedException(PhotoType t) : base("{0} is not a supported PhotoType.", t) {
		}

		public PhotoTypeNotSupportedException(string message, params object[] messageArgs) : base(message, messageArgs) {
		}

		public PhotoTypeNotSupportedException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) {
		}

		public PhotoTypeNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
