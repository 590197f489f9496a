/*
 * Two concrete tax reports built on TaxReportBase. TaxReport defines the tax fields with the
 * Report_Taxes_Tax template description. TaxSummaryReport defines them without a template and adds
 * a computed report-level date-range field, which BeginReport fills from GetRange. Both call
 * DefineTaxFields in their constructors, after the base class has stored the taxes, filter, dates
 * and grouping.
 */
using System.Collections.Generic;

using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    public class TaxReport : TaxReportBase
	{
        private void DefineTaxFields()
        {
            DefineTaxFields(TemplateType.Report_Taxes_Tax);
        }

        public TaxReport()
		{
            DefineTaxFields();
        }

        public TaxReport(State state, TaxCollection allTaxes, IList<double> filteredTaxes, DatePair[] dates, GroupBy groupBy)
            : base(state, allTaxes, filteredTaxes, dates, groupBy)
        {
            DefineTaxFields();
        }

    }

    public class TaxSummaryReport : TaxReportBase
    {
        /// <summary>
        /// Kept in a field so that BeginReport writes its value under the same descriptor that
        /// DefineTaxFields registered.
        /// </summary>
        private ReportFieldDescriptor _dateRangeDescriptor;


        private void DefineTaxFields()
        {
            DefineTaxFields(null);
            
            _dateRangeDescriptor = new ReportFieldDescriptor(Field.Template.DateRange.DbColumn + 5);


            DefineField(FieldType.Report, PopulationType.Computed, _dateRangeDescriptor);
            
        }
        public TaxSummaryReport(State state, TaxCollection allTaxes, IList<double> filteredTaxes, DatePair[] dates, GroupBy groupBy)
            : base(state, allTaxes, filteredTaxes, dates, groupBy)
        {
            DefineTaxFields();
        } 

        public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.BeginReport(report);
            // Runs after the base BeginReport, so this range value is the one left in the report.
            report[_dateRangeDescriptor] = GetRange();
        }



    }
}
