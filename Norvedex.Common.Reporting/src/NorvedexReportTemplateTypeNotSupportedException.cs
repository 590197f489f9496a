using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Reporting
{
	/// <summary>
	/// <para>Exception thrown when a report type cannot be generated.</para>
	/// </summary>
	[Serializable()]
	public class NorvedexReportTemplateTypeNotSupportedException : NorvedexReportException
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NorvedexReportTemplateTypeNotSupportedException()
		{ }

		/// <summary>
		/// Constructs exception for give report type.
		/// </summary>
		/// <param name="reportType">Report type causing the error.</param>
        public NorvedexReportTemplateTypeNotSupportedException(Enum reportType) : base(NorvedexReportException.MakeExceptionMessage("Report type {0} is not supported.", reportType)) { }

		/// <summary>
		/// Constructs exception with message from string.Format syntax message and list of arguments.
		/// </summary>
		/// <param name="message">Message with possible parameters.</param>
		/// <param name="messageArgs">Message arguments.</param>
        public NorvedexReportTemplateTypeNotSupportedException(string message, params object[] messageArgs) : base(message, messageArgs) { }

		/// <summary>
		/// Constructs exception with given message and inner exception and list of arguments.
		/// </summary>
		/// <param name="message">Message to go with the exception.</param>
		/// <param name="messageArgs">Message arguments.</param>
		/// <param name="inner">Inner exception.</param>
        public NorvedexReportTemplateTypeNotSupportedException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }

		/// <summary>
		/// Serialization constructor.  Needed for serialization in .NET.
		/// </summary>
        public NorvedexReportTemplateTypeNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
