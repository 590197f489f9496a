/*
 * Revenue reports that total line-item amount and tax per revenue account for each date group. The
 * base class stores the account collection and the optional ID filter, gets the field list from
 * its subclass through DefineRevenueFields, and builds the SQL. The detailed report adds
 * report-wide totals and a template description. The summary report keeps group-level totals only
 * and adds a computed date range field, filled at BeginReport.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public abstract class RevenueByAccountReportBase : RevenueReportBase
	{
		protected RevenueAccountCollection Accounts;
        protected IList<double> FilteredOn;

		protected abstract void DefineRevenueFields();

		protected RevenueByAccountReportBase()
		{
		}

		/// <summary>
		/// VirtualCall runs the subclass's DefineRevenueFields once Accounts and FilteredOn are
		/// set; the parameterless constructors skip this, so each subclass calls it itself.
		/// </summary>
		protected RevenueByAccountReportBase(State state, RevenueAccountCollection allAccounts, IList<double> filter, DatePair[] dates , GroupBy groupBy):
            base(state, dates, groupBy, BuildFilterString(allAccounts, filter, "All Accounts"))
		{
			Accounts = allAccounts ;
            FilteredOn = filter;

            VirtualCall();
		}

		public void VirtualCall()
		{
			DefineRevenueFields();
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();

            // Logs the IDs of every account in the collection, and logs the filter list only when
            // one was given.
            var list = new List<double>();
            foreach(RevenueAccount revenueAccount in Accounts)
            {
                list.Add(revenueAccount.ID);
            }

            if( list != null)
                Parameters["Accounts"] = Str.CommaSeparatedList(list);

		    if ( FilteredOn != null) 
                Parameters["FilteredOn"] = Str.CommaSeparatedList(FilteredOn);
		}

		/// <summary>
		/// Slot {0} takes the date grouping expression, {1} to {6} the output column names, {7} the
		/// recognition join and {8} the recognition condition on LI. Each line item reaches its
		/// revenue account through its product's ExtendedRateID product, and the third sum, amount
		/// plus tax, goes into the CostDetail column.
		/// </summary>
		protected override string GenerateSql(List<DbParam> dbParams)
		{
			List<string> findReplace = new List<string>();
			string grouping = CreateDateGroupBy( GroupBy );
			
			findReplace.Add(grouping);
			findReplace.AddRange(new string[]{Field.GroupHeaderTitle.DbColumn, Field.RevenueAccountName.DbColumn, Field.RevenueAccountNumber.DbColumn, Field.RevenueDetail.DbColumn, Field.TaxCollectedDetail.DbColumn, Field.CostDetail.DbColumn});
			findReplace.Add(GetJoinForRecognitionOption());
			findReplace.Add(GetWhereForRecognitionOption("LI."));
			findReplace.Add(DateColumn);

			string sql = string.Format( @"
					SELECT 
						CAST({0} AS DATETIME) AS {1},
						RA.Name AS {2}, RA.Number AS {3},
						SUM(LI.Amount) AS {4}, SUM(LI.Tax) AS {5}, SUM(LI.Amount + LI.Tax) AS {6}
					FROM LineItems LI
						INNER JOIN Products P ON LI.ProductID = P.ID
						INNER JOIN Products PT ON P.ExtendedRateID = PT.ID
						INNER JOIN RevenueAccounts RA ON PT.RevenueAccountID = RA.ID
                        
						{7}
					WHERE 
						LI.PAID=@PAID AND LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount)
						AND {8}", findReplace.ToArray() );

            // A non-empty filter limits results to those account IDs, written into the SQL as a
            // comma list; a null or empty filter keeps all accounts.
            if (FilteredOn != null && FilteredOn.Count > 0)
                sql += " AND RA.ID IN (" + Str.CommaSeparatedList(FilteredOn)  + ") ";
            
            // Grouping by the same date expression as the SELECT gives one row per date group and
            // account, ordered by date, then account number, then name.
            sql += "GROUP BY " + grouping + ", RA.Name, RA.Number ";
            sql += "ORDER BY CAST("+ grouping + " AS DATETIME), RA.Number, RA.Name ";
			return sql;
		}

	}

	public class RevenueByAccountReport : RevenueByAccountReportBase
	{

		/// <summary>
		/// Each of the three sums gets a per-group subtotal and a report-wide total.
		/// </summary>
		protected override void DefineRevenueFields()
		{
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Revenue_ByAccount.Name() );
			DefineFields( FieldType.Details , PopulationType.Selected , Field.RevenueAccountName , Field.RevenueAccountNumber );
			DefineFields( FieldType.Details , PopulationType.Selected , Field.RevenueDetail , Field.TaxCollectedDetail , Field.CostDetail );

			GroupDecimalAggregate( Field.RevenueSubTotal, Field.RevenueDetail );
			GroupDecimalAggregate( Field.TaxCollectedSubTotal, Field.TaxCollectedDetail );
			GroupDecimalAggregate( Field.CostSubTotal, Field.CostDetail );

			ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail );
			ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail );
			ReportDecimalAggregate(Field.TotalCost, Field.CostDetail );

		}

		public RevenueByAccountReport(State state, RevenueAccountCollection allAccounts, IList<double> filter, DatePair[] dates , GroupBy groupBy):
			base(state, allAccounts, filter, dates, groupBy)
		{
		}

		public RevenueByAccountReport():base()
		{
			DefineRevenueFields();
		}
	}

	public class RevenueByAccountSummaryReport : RevenueByAccountReportBase
	{
		private ReportFieldDescriptor _dateRangeDescriptor;

		/// <summary>
		/// Totals are aggregated per group here, not per report. The date range field's column name
		/// is the template DateRange column with "4" appended.
		/// </summary>
		protected override void DefineRevenueFields()
		{
			DefineFields( FieldType.Details , PopulationType.Selected , Field.RevenueAccountName , Field.RevenueAccountNumber );
			DefineFields( FieldType.Details , PopulationType.Selected , Field.RevenueDetail,  Field.CostDetail);

			GroupDecimalAggregate( Field.RevenueSubTotal, Field.RevenueDetail );
			GroupDecimalAggregate( Field.CostSubTotal, Field.CostDetail );
			GroupDecimalAggregate( Field.RevenueTotal, Field.RevenueDetail );
			GroupDecimalAggregate( Field.TotalCost, Field.CostDetail );

			_dateRangeDescriptor = new ReportFieldDescriptor( Field.Template.DateRange.DbColumn + "4" );
			DefineField( FieldType.Report, PopulationType.Computed, _dateRangeDescriptor  );
		}

		public RevenueByAccountSummaryReport():base()
		{
			DefineRevenueFields();
		}

		public RevenueByAccountSummaryReport(State state, RevenueAccountCollection allAccounts, IList<double> filter, DatePair[] dates, GroupBy groupBy):
			base(state, allAccounts, filter, dates , groupBy)
		{
		}

		/// <summary>
		/// Fills the computed date range field with GetRange() when the report begins.
		/// </summary>
		public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.BeginReport(report);
			report[_dateRangeDescriptor] = GetRange() ;
		}

	}
}
