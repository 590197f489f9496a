/*
 * Exception for a report field descriptor that is used but was never registered. In this document,
 * ReportInterfaceBase.Detail throws it when an aggregate's item field is missing from a detail
 * row, and then wraps it in an aggregation exception.
 */
using System.Runtime.Serialization;
using System;

namespace Norvedex.Common.Reporting
{
	[Serializable()]
	public class NorvedexReportFieldNotRegisteredException : NorvedexReportException
	{
		public NorvedexReportFieldNotRegisteredException() : base()
		{
		}

		/// <summary>
		/// 	<para> Creates the exception for a field that is not registered</para>
		/// </summary>
		/// <param name="fieldDescriptor"> The ReportFieldDescriptor that caused the exception</param>
		public NorvedexReportFieldNotRegisteredException(ReportFieldDescriptor fieldDescriptor)
			: base(NorvedexReportException.MakeExceptionMessage("Report field {0} ({1}) is not registered correctly.", new object[] { fieldDescriptor.Field, fieldDescriptor.DbColumn }))
		{
		}

		/// <summary>
		/// The message and its arguments go unchanged to the NorvedexReportException base
		/// constructor, which does the formatting.
		/// </summary>
		public NorvedexReportFieldNotRegisteredException(string message, params object[] messageArgs) : base(message, messageArgs)
		{
		}

		public NorvedexReportFieldNotRegisteredException(string message, System.Exception inner, params object[] messageArgs) : base(message, inner, messageArgs)
		{
		}

		public NorvedexReportFieldNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
