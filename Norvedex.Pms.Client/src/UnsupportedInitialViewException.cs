using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Exception thrown whenever a non-allowed view is used for initialization of the main form
	/// </summary>
	[Serializable]
	public class UnsupportedInitialViewException : System.ApplicationException
	{

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UnsupportedInitialViewException"></see> class
		/// </summary>
		public UnsupportedInitialViewException()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="UnsupportedInitialViewException"></see> class with 
		/// a formatted message explaining the exception reason
		/// </summary>
		/// <param name="message"><see cref="System.String"></see>. The message that describes the error.</param>
		/// <param name="messageArgs">A <see cref="System.Object[]"></see> with arguments for formatting the message</param>
		public UnsupportedInitialViewException(string message, params object[] messageArgs)
			: base(String.Format(message, messageArgs))
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UnsupportedInitialViewException"></see> class 
		/// with a specified error message, a formatted message explaining the exception reason, 
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message"><see cref="System.String"></see>. The message that describes the error.</param>
		/// <param name="inner">The <see cref="System.Exception"></see> that is the cause of the current exception. 
		/// If the innerException parameter is not null, the current exception is raised in a catch block 
		/// that handles the inner exception.</param>
		/// <param name="messageArgs">A <see cref="System.Object[]"></see> with arguments for formatting the message</param>
		public UnsupportedInitialViewException(string message, Exception inner, params object[] messageArgs)
			: base(String.Format(message, messageArgs), inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UnsupportedInitialViewException"></see> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="System.Runtime.Serialization"> object that holds the serialized object data about the exception being thrown.</see></param>
		/// <param name="context">The <see cref="System.Runtime.Serialization"> object that contains contextual information aboyt the source or destination.</see></param>
		public UnsupportedInitialViewException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion
		
	}
}
