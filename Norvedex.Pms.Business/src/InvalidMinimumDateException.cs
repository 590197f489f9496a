using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// Thrown if a DateTime less than MinimumDateTime is found in the database.
	/// </summary>
	[Serializable()]
	public class InvalidMinimumDateException : UserReadableException {
		public InvalidMinimumDateException() : base() {
		}
		/// <summary>
		/// The offending date is included in the message the user sees.
		/// </summary>
		public InvalidMinimumDateException(DateTime date) : base("A date {0} was discovered in the data. "+
			" This is earlier than the acceptable minimum and is almost certainly the result of corrupted data. "+
			" Please contact support for assistance in repairing your database", date) {
		}

		public InvalidMinimumDateException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
