using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Common;

namespace Norvedex.Pms.Business.Reporting {
	public class RevenueByProduct : RevenueReportBase {
		private readonly IList<string> _filter;
	    private readonly RevenueRecognizeOption _recognize;

		/// <summary>
		/// A null or empty filter is shown as "All Products".
		/// </summary>
		public RevenueByProduct(State state, IList<string> filter, DatePair[] dates, GroupBy groupBy) : base(state, dates, groupBy, BuildFilterString(filter, "All Products")) {
			_filter = filter;
		    _recognize = state.Accounting.RevenueRecognized;
			DefineFrameworkField(Field.Template.Description, "All Items");
			DefineFields(FieldType.Details, PopulationType.Selected, Field.ProductName, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail);
			GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
			GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
			GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);
			ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
			ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
			ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
		}

        public override void SetReportLoggingInformation() {
            base.SetReportLoggingInformation();

            Parameters["Recognize"] = _recognize.ToString();
        }

	    #region ************* Data Access
		protected override string GenerateSql(List<DbParam> dbParams) {
			string sql = string.Format(@"
SELECT 
  {0} AS {1},
  LI.Type AS {2},
  SUM(LI.Amount) AS {3}, SUM(LI.Tax) AS {4}, SUM(LI.Amount + LI.Tax) AS {5}
 FROM LineItems LI
  INNER JOIN Invoices I 
   ON LI.Status = 'Active' AND I.ID = LI.InvoiceID 
  INNER JOIN Users U
   ON I.PrimaryContactID = U.ID
 WHERE
   {6} BETWEEN @FromDate AND @ToDate
   {7}
 GROUP BY {8}
 ORDER BY 1,2",
				GetGroupHeaderClause(), Field.GroupHeaderTitle, Field.ProductName, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail, GetRevenueDateColumn(_recognize), GetItemFilter(), GetGroupBy());
		    return sql;
		}

		private string GetItemFilter() {
			// With no filter, prepaid accounts and gift certificates are left out of revenue.
			if(_filter == null || _filter.Count == 0) return "AND LI.Type NOT IN ('PrePaidAccount', 'GiftCertificate')";

			StringBuilder sb = new StringBuilder();
			sb.Append("AND LI.Type in (");
			bool firstProcessed = true;
			foreach(string item in _filter) {
				// The last character is removed to turn the plural checkbox label into the
				// singular readable name. Example: "Rooms" becomes "Room".
				string readableType = item.Substring(0, item.Length - 1);
				if(!firstProcessed) {
					sb.Append(", ");
				}
				firstProcessed = false;
				// this bit of convoluted code is because the checkboxes in the UI are sometimes singular, sometimes plural. should be fixed in UI.
				sb.Append("'");
				// A label that matches none of the types adds '' to the list, which matches no
				// rows.
				if(readableType == ProductBase.GetReadableName(ProductBaseType.Room)) {
					sb.Append(ProductBaseType.Room);
				} else if(readableType == ProductBase.GetReadableName(ProductBaseType.Package)) {
					sb.Append(ProductBaseType.Package);
				} else if(readableType == ProductBase.GetReadableName(ProductBaseType.Extra)) {
					sb.Append(ProductBaseType.Extra);
				}
				sb.Append("'");
			}
			sb.Append(")");
			return sb.ToString();
		}

		private string GetGroupBy() {
			string groupby = GetGroupHeaderClause();
			// When grouping by date, the product type becomes a second level in the grouping.
			if(GroupBy != GroupBy.None) {
				groupby += ", LI.Type";
			}
			return groupby;
		}

		private string GetGroupHeaderClause() {
			string groupHeader;
			switch(GroupBy) {
			case GroupBy.None:
				groupHeader = "LI.Type";
				break;
			// we need a distinct string, so use style 112(YYYYMMDD) to build it
			case GroupBy.Day:
				groupHeader = string.Format("CONVERT(CHAR(8), {0}, 112)", DateColumn);
				break;
			// for grouping, we set the date to the start of the week
			case GroupBy.Week:
				// Subtracts the weekday number less one, so the date it lands on depends on the server's
				// DATEFIRST setting.
				groupHeader = string.Format("DATEADD(DAY, 1 - DATEPART(dw, {0}), {0})", DateColumn);
				break;
			// now set groupHeader for month/year using string concatenation
			case GroupBy.Month:
				// Example: March 2024 gives "3/1/2024", which is parsed as a date later on.
				groupHeader = string.Format("CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
				break;
			case GroupBy.Year:
				groupHeader = string.Format("'1/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
				break;
			default:
				throw new Exception("Unrecognized group by for this report '" + GroupBy + "'.");
			}
			return groupHeader;
		}
		#endregion

		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail) {
			// change product name (e.g. Room) to product readable name (e.g. Rooms), or else group summaries won't output.
			detail[Field.ProductName] = ProductBase.GetReadableName(detail[Field.ProductName].ToString());
			base.Detail(report, group, detail);
		}
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group) {
			if(this.GroupBy == GroupBy.Day) {
				// expects input in the OUTPUT DATE FORMAT: yyyymmdd
				string yyyymmdd = group[Field.GroupHeaderTitle].ToString();
				// split up the input into month, day and year
				int mm = Convert.ToInt32(yyyymmdd.Substring(4, 2));
				// Example: "20240315" becomes "3/15/2024".
				int dd = Convert.ToInt32(yyyymmdd.Substring(6, 2));
				int yyyy = Convert.ToInt32(yyyymmdd.Substring(0, 4));
				// re-assemble the input as month/day/year
				group[Field.GroupHeaderTitle] = string.Format("{0}/{1}/{2}", mm, dd, yyyy);
			}
			if(GroupBy != GroupBy.None) {
				// Month/day/year text is parsed with the invariant culture, which reads it as
				// M/d/yyyy.
				group[Field.GroupHeaderTitle] = Convert.ToDateTime(group[Field.GroupHeaderTitle], CultureInfo.InvariantCulture);
			}
			base.EndGroup(report, group);
		}
	}
}
