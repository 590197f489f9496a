/*
 * Revenue report broken down by the Invoices Source column, labelled "All Sources" when
 * unfiltered, using the source-specific field descriptors and counting only reservation invoices.
 */
using System.Collections.Generic;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	public class RevenueBySourceReport : RevenueByColumnReport
	{
		public RevenueBySourceReport()
			: base(
				 NameAttribute.GetValue(TemplateType.Report_Revenue_BySource), Fields)
		{ }

		public RevenueBySourceReport(State state, List<string> filter, DatePair[] dates, GroupBy groupBy)
			: base(
				 state, filter, dates, groupBy, "Source", "All Sources",
				 NameAttribute.GetValue(TemplateType.Report_Revenue_BySource), Fields)
		{ }

		private static readonly FieldDefinition Fields = new FieldDefinition(
			 Field.SourceName, Field.SourceNumSales, Field.SourceNumSalesSubTotal, Field.SourceNumSalesTotal, Field.SourcePercentSales, Field.SourcePercentSalesSubTotal, Field.SourcePercentSalesTotal);


		/// <summary>
		/// Returning false makes the base add the reservation-only invoice type filter to the
		/// query.
		/// </summary>
		protected override bool CountRetailSales
		{
			get
			{
				return false;
			}
		}
	}
}
