/*
 * Reports revenue grouped by reason. It passes the base class the column "Reason", the label "All
 * Reasons", the by-reason template and the set of Reason fields. The parameterless constructor
 * passes only the template and the fields.
 */
using System.Collections.Generic;
using Norvedex.Common;
using Model = Norvedex.Pms.Business.Model;

namespace Norvedex.Pms.Business
{
	public class RevenueByReasonReport : RevenueByColumnReport
	{
		public RevenueByReasonReport()
			: base(TemplateType.Report_Revenue_ByReason.GetValue(), Fields)
		{ }

		public RevenueByReasonReport(State state, List<string> filter, DatePair[] dates, GroupBy groupBy)
			: base(
				state, 
				filter, 
				dates, 
				groupBy, 
				"Reason", 
				"All Reasons", 
				TemplateType.Report_Revenue_ByReason.GetValue(), 
				Fields) {}

		static readonly RevenueByColumnReport.FieldDefinition Fields = 
			new RevenueByColumnReport.FieldDefinition(
				Field.ReasonName, 
				Field.ReasonNumSales, 
				Field.ReasonNumSalesSubTotal, 
				Field.ReasonNumSalesTotal, 
				Field.ReasonPercentSales, 
				Field.ReasonPercentSalesSubTotal, 
				Field.ReasonPercentSalesTotal);

		protected override bool CountRetailSales
		{
			// Always returns false, so this report does not count retail sales.
			get { return false; }
		}
	}
}
