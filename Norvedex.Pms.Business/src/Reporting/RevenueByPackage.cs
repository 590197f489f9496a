/*
 * Builds a revenue report for packaged products, grouped either by package or by a date period.
 * The constructor caches each package's type by ID and sets up the detail fields, subtotals and
 * totals. GenerateSql returns one row per active container, holding its summed line item amount
 * and tax. Detail then adds the package type to each product name and turns the dates into text.
 * EndGroup turns the raw group key into a date or a "type: name" label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	public class RevenueByPackage : RevenueReportBase
	{
		/// <summary>
		/// Package ID to package type text, filled by the parameterised constructor and read by
		/// Detail; the keys are doubles to match the PackageID column value.
		/// </summary>
		private readonly Dictionary<double, string> _packageTypes = new Dictionary<double, string >();
		private readonly IList<string> _filter;
		private readonly RevenueRecognizeOption _recognize;

		#region Constructors

		/// <summary>
		/// Only defines fields, grouped by Account; no packages are cached, and the filter and
		/// recognition option keep their defaults.
		/// </summary>
		public RevenueByPackage()
		{
			DefineFields(GroupBy.Account);
		}

		public RevenueByPackage(IList<string> filter, State state, DatePair[] dates, GroupBy groupBy) : base(state, dates, groupBy, BuildFilterString(filter, "All Packages"))
		{
			_filter = filter;
			_recognize = state.Accounting.RevenueRecognized;
			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Revenue_ByPackage));
			PackageCollection _collection = PackageCollection.Get(state.Token);
			foreach (Package npackage in _collection)
			{
				// Dictionary.Add throws if two packages share an ID.
				_packageTypes.Add(npackage.ID, npackage.PackageType.ToString());
			}
			DefineFields(groupBy);
		}

		#endregion

		#region Report Fields

		private void DefineFields(GroupBy groupBy)
		{
			DefineFields(FieldType.Details, PopulationType.Selected, new[]
			{
				Field.ProductName,
				Field.RevenueDate,
				Field.Sales.SaleRecordDate,
                Field.Sales.PackageID,
				Field.RevenueDetail,
				Field.TaxCollectedDetail,
				Field.CostDetail
			});

			// Each detail column feeds a per-group subtotal and a report-wide total.
			GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
			GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
			GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);
			ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
			ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
			ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);

			DefineFrameworkField(Field.Template.GroupBy, groupBy == GroupBy.None ? "Package" : groupBy.ToString());
		}
		#endregion

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			// Runs after the base parameters are set, so the recognition option is added to them.
			Parameters["Recognize"] = _recognize.ToString();
		}

		protected override string GenerateSql(List<Norvedex.Common.Data.DbParam> dbParams)
		{
            // Placeholder {6} is the revenue date column chosen by the recognition option and is
            // reused in the select list, the date range and the grouping. A Discount line item
            // with no container joins only to the invoice's active container with the lowest ID,
            // so it is counted once per invoice. The cost column holds amount plus tax.
            // GetItemFilter runs while the arguments are evaluated, so its parameters are already
            // in dbParams when the SQL is returned.
            string sql = string.Format(@"
SELECT
    {0} AS {1},
    P.Name AS {2},
    SUM(LI.Amount) AS {3},
    SUM(LI.Tax) AS {4},
    SUM(LI.Amount) + SUM(LI.Tax) AS {5},
    {6} AS {7},
    MIN(LI.Date) AS {8},
    P.Id as {10}
  FROM
      Products P
    JOIN Containers C 
      ON C.PackageID = P.ID AND C.Status = 'Active' AND P.Status = 'Active'
    JOIN LineItems LI
      ON (LI.ContainerID = C.ID OR (LI.InvoiceID= C.InvoiceID AND LI.Type='Discount' AND C.ID = (SELECT MIN(C2.ID) FROM Containers C2 JOIN Products P2 ON C2.PackageID = P2.ID AND C2.Status = 'Active' AND P2.Status = 'Active' WHERE C2.InvoiceID = C.InvoiceID))) AND LI.Status = 'Active'
    JOIN Invoices I
      ON LI.InvoiceId = I.ID
  WHERE
        P.PAID = @PAID AND 
     {6} BETWEEN @FromDate AND @ToDate
     {9}
  GROUP BY C.ID, P.Name, {6}, P.ID
  ORDER BY 1,2", GetGroupHeaderClause(),
                Field.GroupHeaderTitle,
                Field.ProductName,
                Field.RevenueDetail,
                Field.TaxCollectedDetail,
                Field.CostDetail,
                PmsReportBase.GetRevenueDateColumn(_recognize),
                Field.RevenueDate,
                Field.Sales.SaleRecordDate,
                GetItemFilter(dbParams),
                Field.Sales.PackageID);

			return sql;
		}
		private string GetItemFilter(List<DbParam> dbParams)
		{
			// With no filter the clause is empty and every package in the date range is reported.
			if (_filter == null || _filter.Count == 0)
				return "";

			var filter = new StringBuilder();
			filter.Append(@"AND P.NAME in (");
			int position = 0;
			foreach (string value in _filter)
			{
				if (position != 0)
					filter.Append(", ");

				// Entries are read as "prefix: name". For "Gift: Basket" the colon is at index 4,
				// so Substring(6) passes "Basket".
				int separator_position = value.IndexOf(':');
				// Parameters are numbered by position: @Filter0, @Filter1 and so on.
				string param = "@Filter" + position;
				filter.Append(param);

				DbParam p = DbParam.StringIn(param, value.Substring(separator_position + 2));
				dbParams.Add(p);

				position++;
			}
			filter.Append(")");

			return filter.ToString();
		}

		private string GetGroupHeaderClause()
		{
			string grouping = "";
			switch (GroupBy)
			{
				case GroupBy.None:
					// With no date grouping the key is the package ID, which EndGroup later turns
					// into a label.
					grouping = string.Format("P.ID");
					break;
				case GroupBy.Day:
					// Style 112 yields yyyymmdd text, which EndGroup splits back into month, day
					// and year.
					grouping = string.Format("CONVERT(CHAR(8), {0}, 112)", DateColumn);
					break;
				case GroupBy.Week:
					// Subtracts the weekday number less one from the date, so every date in a week
					// maps to the week's first day.
					grouping = string.Format("DATEADD(DAY, 1 - DATEPART(dw, {0}), {0})", DateColumn);
					break;
				case GroupBy.Month:
					// Builds month/1/year text, so all dates in a month share one key.
					grouping = string.Format("CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
					break;
				case GroupBy.Year:
					grouping = string.Format("'1/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
					break;
			}

			return grouping;
		}

		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
			// The cast only works if the driver returns the ID as a double; an ID not in the cache
			// throws here.
			double packageID = (double)detail[Field.Sales.PackageID];
			string packageName = (string)detail[Field.ProductName]; 
			detail[Field.ProductName] = _packageTypes[packageID] + ": " + packageName;

			DateTime dt = (DateTime)detail[Field.RevenueDate]; 
            // The dates become short date strings in the current culture, so later code must not
            // cast them back to DateTime.
            detail[Field.RevenueDate] = dt.ToShortDateString();
			dt = (DateTime) detail[Field.Sales.SaleRecordDate];
			detail[Field.Sales.SaleRecordDate] = dt.ToShortDateString();
			if (GroupBy == GroupBy.None)
			{
				//Set display only field to same display value
				detail[Field.GroupHeaderTitle] = detail[Field.ProductName];
			}
			base.Detail(report, group, detail);
		}

		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			// Reformat date field to be usable as a date at the report level.
			if (GroupBy == GroupBy.Day)
			{
				// Reads characters 4–5 as month, 6–7 as day and 0–3 as year; Convert.ToInt32 drops
				// leading zeros.
				string date = group[Field.GroupHeaderTitle].ToString();
				group[Field.GroupHeaderTitle] = String.Format("{0}/{1}/{2}", Convert.ToInt32(date.Substring(4, 2)), Convert.ToInt32(date.Substring(6, 2)), Convert.ToInt32(date.Substring(0, 4)));
			}

			if (GroupBy != GroupBy.None)
			{
				// The Day, Month and Year keys are all month-first text, then parsed into a
				// DateTime for the report.
				group[Field.GroupHeaderTitle] = Convert.ToDateTime(group[Field.GroupHeaderTitle]);
			}
			else
			{
				// The group key here is P.ID. Each package is fetched again with Package.Get
				// rather than read from the cache.
				double pid = (double) group[Field.GroupHeaderTitle];
				Package pkg = Package.Get(pid);
				group[Field.GroupHeaderTitle] = pkg.PackageType + ": " + pkg.Name;
			}

			base.EndGroup(report, group);
		}
	}
}
