using System;
using System.Runtime.Serialization;

namespace Norvedex.Common.Reporting
{
	/// <summary>
	/// <para>Exception thrown when a condition internal to an AggregateRecord cannot be handled.</para>
	/// </summary>
	[Serializable()]
	public class NorvedexReportAggregationException : NorvedexReportException
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NorvedexReportAggregationException()
		{ }

		/// <summary>
		/// Constructs exception with message about aggregation within report.
		/// </summary>
        internal NorvedexReportAggregationException(ReportInterfaceBase.AggregateRecord aggregate, ReportFieldDescriptor fieldDescriptor) : base(NorvedexReportException.MakeExceptionMessage("Report field {0} ({1}) caused AggregateRecord {2} to fail.", fieldDescriptor.Field, fieldDescriptor.DbColumn, aggregate.SumField)) { }

		/// <summary>
		/// Constructs exception with message from string.Format syntax message and list of arguments.
		/// </summary>
		/// <param name="message">Message with possible parameters.</param>
		/// <param name="messageArgs">Message arguments.</param>
        public NorvedexReportAggregationException(string message, params object[] messageArgs) : base(message, messageArgs) { }

		/// <summary>
		/// Constructs exception with given message and inner exception and list of arguments.
		/// </summary>
		/// <param name="message">Message to go with the exception.</param>
		/// <param name="messageArgs">Message arguments.</param>
		/// <param name="inner">Inner exception.</param>
        public NorvedexReportAggregationException(string message, Exception inner, params object[] messageArgs) : base(message, inner, messageArgs) { }

		/// <summary>
		/// Serialization constructor.  Needed for serialization in .NET.
		/// </summary>
        public NorvedexReportAggregationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
