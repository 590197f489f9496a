using System;
using System.Runtime.Serialization;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// This exception is thrown when the wizard sequence is missing from the wizard config file
	/// </summary>
	[Serializable]
	public class WizardPageNotFoundException : UserReadableException
	{
		/// <summary>
		/// Creates a new <see cref="WizardPageNotFoundException"/> without any inner exception or message.
		/// </summary>
		public WizardPageNotFoundException()
		{
		}

		/// <summary>
		/// Creates a new <see cref="WizardPageNotFoundException"/> with a message, string format
		/// message args, but without an inner exception.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="messageArgs">The string format args for the message.</param>
		public WizardPageNotFoundException(string message, params object[] messageArgs) :
			base(message, messageArgs)
		{
		}

		/// <summary>
		/// Creates a new <see cref="WizardPageNotFoundException"/> with a message, an inner
		/// exception and string format message args.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="inner">
		/// The inner exception that is the reason why this outer is being thrown.
		/// </param>
		/// <param name="messageArgs">The string format args for the message.</param>
		public WizardPageNotFoundException(string message, Exception inner, params object[] messageArgs) :
			base(message, inner, messageArgs)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WizardPageNotFoundException"/> class.
		/// Serialization constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public WizardPageNotFoundException(SerializationInfo info, StreamingContext context) :
			base(info, context) {}
	}
}
