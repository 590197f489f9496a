/*
 * Produces a revenue report of active line items for one account within a date range, excluding
 * group-account items. Each row lists the item name, type, date, primary guest, confirmation
 * number, amount, tax, and amount plus tax, with group and report sums of the three money columns.
 * GenerateSql assembles one query from three parts: GetGroupBy supplies the group key and, for
 * account grouping, extra joins; GetItemFilter supplies the item restriction; GetOrderBy supplies
 * the sort. After the query runs, RemoveBadRows drops rows, Detail reformats each row, and
 * EndGroup turns date group keys into DateTime values.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
namespace Norvedex.Pms.Business.Reporting
{
    public class RevenueByItem : RevenueReportBase
    {
        readonly IList<string> _filter;
        private readonly RevenueRecognizeOption _recognize;
        string _addAccountInfo = "";

        /// <summary>
        /// The parameterless constructor sets up fields for account grouping. It leaves _filter
        /// null, so GetItemFilter applies the default exclusion.
        /// </summary>
        public RevenueByItem() : base() 
        {
            DefineFieldTypes(GroupBy.Account);
        }
        public RevenueByItem(State state, IList<string> filter,DatePair[] dates, GroupBy groupBy) : base(state,dates,groupBy,BuildFilterString(filter,"All Items"))
        {
            this._filter = filter;
            // The recognition option chooses, through GetRevenueDateColumn, which date column is
            // used for both the date range test and the item date.
            this._recognize = state.Accounting.RevenueRecognized;
            DefineFieldTypes(groupBy);
        }
        private void DefineFieldTypes(GroupBy groupBy) 
        {
            DefineFrameworkField(Field.Template.Description, "All Items");
		    DefineFields(FieldType.Details,PopulationType.Selected,
		        Field.ItemName,
		        Field.ProductName,
		        Field.ItemDate,
		        Field.Sales.PrimaryGuestName,
		        Field.Sales.ConfirmationNum,
		        Field.RevenueDetail,
		        Field.TaxCollectedDetail,
		        Field.CostDetail
		        );
            GroupDecimalAggregate(Field.RevenueSubTotal,Field.RevenueDetail);
            GroupDecimalAggregate(Field.TaxCollectedSubTotal,Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);

            ReportDecimalAggregate(Field.RevenueTotal,Field.RevenueDetail);
            ReportDecimalAggregate(Field.TotalTaxCollected,Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);

            // When there is no grouping, the group label reads "Item"; otherwise it is the enum
            // name, such as "Month".
            DefineFrameworkField(Field.Template.GroupBy,groupBy == GroupBy.None ? "Item" : groupBy.ToString());

		}
        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            this.Parameters["Recognize"] = this._recognize.ToString();
        }
		protected override string GenerateSql(List<DbParam> dbParams)
		{
			// Arguments are evaluated left to right, so GetGroupBy runs before _addAccountInfo is
			// read for {13}. This order makes the account joins appear when grouping by account.
			// Note that the column named {10} (CostDetail) holds amount plus tax.
			string sql = string.Format(
@"
SELECT 
  {0} AS {1},
  LI.Name AS {2},
  LI.Type AS {3},
  {4} AS {5}, 
  U.FirstName + ' ' + U.LastName AS {6},
  I.ConfirmationNumber AS {7},
  LI.Amount AS {8},
  LI.Tax AS {9},
  LI.Amount + LI.Tax AS {10}
 FROM LineItems LI
  INNER JOIN Invoices I 
   ON LI.Status = 'Active' AND I.ID = LI.InvoiceID 
  INNER JOIN Users U ON I.PrimaryContactID = U.ID
  {13}
 WHERE LI.PAID = @PAID AND 
   {4} BETWEEN @FromDate AND @ToDate AND LI.Type <>'GroupAccount'
   {11}
   {12}"
, GetGroupBy(),Field.GroupHeaderTitle, Field.ItemName, Field.ProductName, PmsReportBase.GetRevenueDateColumn(this._recognize), Field.ItemDate, Field.Sales.PrimaryGuestName, Field.Sales.ConfirmationNum, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail, GetItemFilter(dbParams),GetOrderBy(),_addAccountInfo);
			
			return sql;
		}
        private string GetItemFilter(List<DbParam> dbParams)
        {
            // With no filter, every item name is allowed except prepaid accounts and gift
            // certificates. A non-empty filter does not apply that exclusion.
            if (this._filter == null || this._filter.Count == 0)
            {
                return "AND LI.Type NOT IN ('PrePaidAccount', 'GiftCertificate')";
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("AND (LI.Name in (");

            int i = 0;
            foreach (string filter in this._filter)
            {
                if (i != 0)
                {
                    sb.Append(", ");
                }

                // Each entry is cut after the first colon and the following character, so "Rooms:
                // Deluxe" matches the name "Deluxe". An entry with no colon gives pos -1, which
                // drops its first character. Two entries produce "AND (LI.Name in (@Filter0,
                // @Filter1))".
                int pos = filter.IndexOf(':');
                string name = "@Filter" + i;
                sb.Append(name);

                DbParam param = DbParam.StringIn(name, filter.Substring(pos + 2));
                dbParams.Add(param);

                i++;
            }
            
            sb.Append("))");
            return sb.ToString();
        }
		private string GetGroupBy()
		{
			string temp;
			switch(this.GroupBy)
			{
				// The ungrouped key is the item name, except that gift certificates and prepaid
				// accounts get readable labels. The format call has no placeholder, so DateColumn
				// is not used here.
				case GroupBy.None:
					temp = string.Format(
@"    CASE
                        WHEN LI.Type = 'GiftCertificate' THEN 'Gift Certificate'
                        WHEN LI.Type = 'PrePaidAccount' THEN 'PrePaid Account'
                        ELSE LI.Name END",
					DateColumn);
					break;
				case GroupBy.Day:
					// Style 112 yields an eight-digit yyyymmdd string, which sorts in date order.
					// EndGroup later rewrites it as month/day/year.
					temp = string.Format("CONVERT(CHAR(8), {0}, 112)",DateColumn);
					break;
				case GroupBy.Week:
					// This steps back by the weekday number less one, so every date in a week maps
					// to the week's first day; that day depends on the server's DATEFIRST setting.
					temp = string.Format("DATEADD(DAY, 1 - DATEPART(dw, {0}), {0})",DateColumn);
					break;
				case GroupBy.Month:
					// Month keys become "M/1/YYYY" and year keys become "1/1/YYYY". EndGroup
					// parses both back into dates.
					temp = string.Format("CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({0}) AS VARCHAR)",DateColumn);
					break;
				case GroupBy.Year:
					temp = string.Format("'1/1/' + CAST(YEAR({0}) AS VARCHAR)",DateColumn);
					break;
                // Items are traced from their product, through that product's ExtendedRateID
                // product, to its revenue account. Items with no match are labelled "No account
                // assigned".
                case GroupBy.Account:
                    temp = "ISNULL(RA.Name, 'No account assigned')";
                    this._addAccountInfo = @"   LEFT JOIN Products PR on LI.ProductID = PR.ID
     LEFT JOIN Products PROD on PR.ExtendedRateID = PROD.ID
     LEFT JOIN RevenueAccounts RA on RA.ID = PROD.RevenueAccountID";
                    break;
				default:
					throw new Exception("Unrecognized group by for this report '" + this.GroupBy + "'.");
			}
			return temp;
		}
		/// <summary>
		/// Ordinal positions refer to the select list. Without grouping, rows sort by item type
		/// (column 3) and then by name; otherwise they sort by the group key, which keeps equal
		/// keys together.
		/// </summary>
		private string GetOrderBy()
		{
            if (this.GroupBy == GroupBy.None)
            {
                return "ORDER BY 3,1";
            }
            return "ORDER BY 1";
		}
        /// <summary>
        /// Rows are walked from the end, so RemoveAt does not shift rows that have not yet been
        /// visited.
        /// </summary>
        public override DataTable RemoveBadRows(DataTable table)
        {
            // because we are using LineItems table
            // rather than super high performance SQL
            // there will be some items that were purchased that do not
            // have products associated with them (mostly taxes).
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = table.Rows[i];
                string productName = (string) row[Field.ProductName.ToString()];
                if (!Enum.IsDefined(typeof(ProductBaseType), productName)
                    && productName != LineItem.LineItemType.Discount.ToString())
                {
                    // not a product or discount (no value)
                    // ignore
                    table.Rows.RemoveAt(i);
                }
            }
            return table;
        }
        /// <summary>
        /// The date is turned into a short date string, and the raw type into a readable name,
        /// before the base class handles the row.
        /// </summary>
        public override void Detail(Dictionary<ReportFieldDescriptor,object> report, Dictionary<ReportFieldDescriptor,object> group,Dictionary<ReportFieldDescriptor, object> detail)
        {
            DateTime dt = (DateTime)detail[Field.ItemDate];
            detail[Field.ItemDate] = dt.ToShortDateString();
            detail[Field.ProductName] = ProductBase.GetReadableName(detail[Field.ProductName].ToString());
            base.Detail(report, group, detail);
        }
        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
        {
            if (this.GroupBy == GroupBy.Day)
            {
                string day = group[Field.GroupHeaderTitle].ToString();
                // The eight-digit key is split into month, day and year and converted to integers,
                // which drops leading zeros.
                group[Field.GroupHeaderTitle] = string.Format("{0}/{1}/{2}", Convert.ToInt32(day.Substring(4, 2)),
                    Convert.ToInt32(day.Substring(6, 2)), Convert.ToInt32(day.Substring(0,4)));
            }
            // For every date grouping, including the Day key just rewritten, the header string is
            // parsed with Convert.ToDateTime. The item and account groupings keep their text
            // labels.
            if (this.GroupBy != Norvedex.Pms.Business.GroupBy.None 
                && this.GroupBy != Norvedex.Pms.Business.GroupBy.Account) 
            {
                group[Field.GroupHeaderTitle] = Convert.ToDateTime(group[Field.GroupHeaderTitle]);
            }
	        base.EndGroup (report, group);
        }

    }
}
