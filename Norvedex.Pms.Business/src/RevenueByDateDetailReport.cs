/*
 * Builds a revenue-by-date report that splits each selected period into finer rows. A Year
 * grouping gives one row per month, and a Month grouping gives one row per day. The constructor
 * maps the selected grouping to that finer grouping. It passes the selected one and an account
 * filter label to the base class. The base class calls GenerateSql once per date range, and
 * GenerateSql fills a SQL template with date-bucket expressions, column names and recognition-date
 * clauses, plus an optional revenue account filter. Detail then turns each row's bucket date into
 * display text before the base class handles the row.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Provides the Revenue by Date Report.
	/// </summary>
	public class RevenueByDateDetailReport : RevenueReportBase
	{
		/// <summary>
		/// Revenue account IDs to restrict the query to. A null or empty list adds no account
		/// condition to the SQL.
		/// </summary>
		readonly IList<double> _filteredOn;
		/// <summary>
		/// One level finer than the grouping passed in. It drives the detail buckets and row
		/// labels, while the base GroupBy still drives the group headers. For example, Year gives
		/// Month.
		/// </summary>
		readonly GroupBy _realGroupBy;

		/// <summary>
		/// Defines fields only. _filteredOn stays null and _realGroupBy keeps its default value.
		/// </summary>
		public RevenueByDateDetailReport()
		{
			DefineFields();
		}

		/// <summary>
		/// The base receives the names of the matching accounts as the filter label, or "All
		/// Accounts" when none match.
		/// </summary>
		public RevenueByDateDetailReport(State state, RevenueAccountCollection accounts, IList<double> filteredOn, DatePair[] dates, GroupBy groupBy)
			: base(state, dates, groupBy, BuildFilterString(accounts, filteredOn, "All Accounts"))
		{
            _filteredOn = filteredOn;
			DefineFields();

			// Only Year and Month can be split further. Any other grouping throws, so this report
			// cannot be built for Day, Week or None.
			switch (groupBy)
			{
				case (Business.GroupBy.Year):
					_realGroupBy = Business.GroupBy.Month;
					break;
				case (Business.GroupBy.Month):
					_realGroupBy = Business.GroupBy.Day;
					break;
				default:
					throw new NotImplementedException("Alternative groupings are not supported.");
			}
		}

		/// <summary>
		/// Each detail value gets a per-group subtotal and a report-wide total through the
		/// aggregate calls.
		/// </summary>
		private void DefineFields()
		{
            DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Revenue_ByDate));

			DefineFields(FieldType.Details, PopulationType.Selected, Field.RevenueDate, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail);
			GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
			GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
			GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);
			ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
			ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
			ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
		}

		/// <summary>
		/// Logs the finer grouping alongside the base entries, so both the selected and the
		/// effective grouping are recorded.
		/// </summary>
		public override void SetReportLoggingInformation()
		{
            base.SetReportLoggingInformation();
            Parameters["RealGroupBy"]=_realGroupBy.ToString();
		}

		/// <summary>
		/// Generates the Sql for the RevenueByDateReport
		/// </summary>
		/// <returns>A string of Sql</returns>
		protected override string GenerateSql(List<DbParam> dbParams)
		{
			// Build format parameters.
			var revenueParams = new List<string>();
			// The order of revenueParams fixes the format indexes. Index 0 is the header, 1 the
			// bucket, 2–6 the column aliases, 7 the join and 8 the where clause. For Year the
			// bucket is the "month/1/year" text and the header is 1 January of that year. For
			// Month the bucket is yyyymmdd text and the header is the first of that month.
			revenueParams.Add(CreateDateHeader(_realGroupBy));
			var dateGroup = CreateDateGroupBy(_realGroupBy);
			revenueParams.Add(dateGroup);
			revenueParams.AddRange(new[]
			{
				Field.GroupHeaderTitle.DbColumn,
				Field.RevenueDate.DbColumn,
				Field.RevenueDetail.DbColumn,
				Field.TaxCollectedDetail.DbColumn,
				Field.CostDetail.DbColumn,
				GetJoinForRecognitionOption(),
				GetWhereForRecognitionOption("LI."),
				DateColumn
			});
			// Build revenue string query.
			var revenueSql = string.Format(@"
				SELECT    
					{0} AS {2},
					CAST({1} AS DateTime) AS {3},    
					SUM(LI.Amount) AS {4}, SUM(LI.Tax) AS {5}, SUM(LI.Amount + LI.Tax) AS {6}
				FROM LineItems LI
					INNER JOIN Products P ON LI.ProductID = P.ID
					INNER JOIN Products PT ON P.ExtendedRateID = PT.ID
					INNER JOIN RevenueAccounts RA ON PT.RevenueAccountID = RA.ID
                    {7}
				WHERE
					LI.Status = @Active AND LI.Type IN (@Room, @Extra,@Discount)
					AND {8}", revenueParams.ToArray());

			// Account IDs are joined by Str.CommaSeparatedList into an IN list.
			if (_filteredOn != null && _filteredOn.Count > 0)
				revenueSql += " AND RA.ID IN (" + Str.CommaSeparatedList(_filteredOn) + ") ";

			// Grouping and ordering use the same bucket expression. Ordering casts it to DATETIME,
			// so "10/1/…" sorts after "2/1/…" by date rather than as text.
			revenueSql += "GROUP BY " + dateGroup;
			revenueSql += "ORDER BY CAST(" + dateGroup + " AS DATETIME)";
			return revenueSql;
		}

		/// <summary>
		/// Wraps the bucket expression from CreateDateGroupBy in YEAR/MONTH, giving the date of the
		/// enclosing group. Week and any other value throw.
		/// </summary>
		private string CreateDateHeader(GroupBy groupBy)
		{
			string sql;
			switch (groupBy)
			{
				case GroupBy.Month:
					sql = "CAST('1/1/' + CAST(YEAR({0}) AS VARCHAR) AS DATETIME)";
					break;
				case GroupBy.Day:
					sql = "CAST(CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({0}) AS VARCHAR) AS DATETIME)";
					break;
				case GroupBy.Week:
				default:
					throw new InvalidOperationException("Invalid grouping specified.");
			}
			return string.Format(sql, CreateDateGroupBy(groupBy));
		}

		#region Reporting Events
		/// <summary>
		/// This event is executed for each row of data.  It provides custom fields. 
		/// </summary>
		/// <param name="report">Anonymous report object.</param>
		/// <param name="group">Anonymous group object.</param>
		/// <param name="detail">Anonymous detail row object.</param>
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
			// Month rows become the month name, such as "March", and Day rows become short dates.
			// The change is made in the dictionary before base.Detail receives it.
			if (_realGroupBy == Business.GroupBy.Month)
				detail[Field.RevenueDate] = ((DateTime)detail[Field.RevenueDate]).ToString("MMMM");
			else if (_realGroupBy == Business.GroupBy.Day)
				detail[Field.RevenueDate] = ((DateTime)detail[Field.RevenueDate]).ToShortDateString();
			base.Detail(report, group, detail);
		}
		#endregion

	}
}
