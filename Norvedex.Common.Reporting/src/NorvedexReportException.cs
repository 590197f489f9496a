using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Reporting
{
	/// <summary>
	/// <para>Exception thrown on error within the NORVEDEX Reports project.</para>
	/// </summary>
	[Serializable()]
	public class NorvedexReportException : ApplicationException
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NorvedexReportException()
		{ }

		/// <summary>
		/// Constructs exception with message from string.Format syntax message and list of arguments.
		/// </summary>
		/// <param name="message">Message with possible parameters.</param>
		/// <param name="messageArgs">Message arguments.</param>
        public NorvedexReportException(string message, params object[] messageArgs) : base(MakeExceptionMessage(message, messageArgs)) { }

		/// <summary>
		/// Constructs exception with given message and inner exception and list of arguments.
		/// </summary>
		/// <param name="message">Message to go with the exception.</param>
		/// <param name="messageArgs">Message arguments.</param>
		/// <param name="inner">Inner exception.</param>
        public NorvedexReportException(string message, Exception inner, params object[] messageArgs) : base(MakeExceptionMessage(message, messageArgs), inner) { }

		/// <summary>
		/// Serialization constructor.  Needed for serialization in .NET.
		/// </summary>
		public NorvedexReportException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#region Protected Static Methods

		/// <summary>
		/// Make the exception message in case string.Format() throws.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		protected static string MakeExceptionMessage(string message, params object[] args)
		{
			// Falls back to the unformatted message when string.Format throws, for example Rate
			// {0}% with no arguments, so building the exception never fails because of its text. A
			// null message also ends here and comes back as null.
			try
			{
				return (string.Format(message, args));
			}
			catch (Exception) { }

			return message;
		}

		#endregion

	}
}
