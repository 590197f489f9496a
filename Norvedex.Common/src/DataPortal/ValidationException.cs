using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
	/// <summary>
	/// Thrown when an object is saved while it is invalid or still being edited.
	/// </summary>
	[Serializable]
	public class ValidationException : Exception
	{
		public ValidationException() { }
		public ValidationException(string message) : base(message) { }
		public ValidationException(string message, Exception inner) : base(message, inner) { }
		protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
