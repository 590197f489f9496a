/*
 * Exception for a report template document that cannot be handled. Its message constructors pass
 * the message and its arguments through string.Format, so a literal brace in a message must be
 * doubled or the constructor throws FormatException.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Reporting
{
	[Serializable()]
	public class UnsupportedReportTemplateDocumentException : ApplicationException
	{
		public UnsupportedReportTemplateDocumentException() : base()
		{
		}

		public UnsupportedReportTemplateDocumentException(string message, params object[] messageArgs) : base(string.Format(message, messageArgs))
		{
		}

		public UnsupportedReportTemplateDocumentException(string message, System.Exception inner, params object[] messageArgs) : base(string.Format(message, messageArgs), inner)
		{
		}

		/// <summary>
		/// Deserialization constructor, needed because the type is marked Serializable.
		/// </summary>
		public UnsupportedReportTemplateDocumentException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
