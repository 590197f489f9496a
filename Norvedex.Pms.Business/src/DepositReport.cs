/*
 * Builds a deposits report from successful committed invoice transactions for the portal account
 * within the report's date range. The constructor declares which fields come from the query, which
 * are computed and which are summed. GetData runs the query. Detail fills the computed payment
 * method and description on each row. FormatField renders group headers, amounts and dates. Rows
 * are grouped by the transaction insert date, cast according to the chosen GroupBy, and the
 * deposit amounts are summed per group and for the whole report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {
	public class DepositReport : PmsReportBase {

		readonly GroupBy _groupBy;

		public DepositReport(State state, DatePair[] dates, GroupBy groupBy)
			: base(state, dates) {

			_groupBy = groupBy;

			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Deposits_Deposits));
			DefineFrameworkField(Field.Template.GroupBy, groupBy.ToString());
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineFields(FieldType.Details, PopulationType.Selected, Field.Date, Field.GuestName, Field.Payments.Note, Field.Payments.AccountName, Field.Payments.AccountType,
				Field.Payments.AccountSubType, Field.Payments.PaymentType, Field.Payments.DepositUsedDetail);

			// Description and PaymentMethod are not read from the query; Detail fills them for
			// each row.
			DefineFields(FieldType.Details, PopulationType.Computed, Field.Payments.Description, Field.Payments.PaymentMethod);
			// Sums DepositUsedDetail into a subtotal for each group here, and into a total for the
			// whole report on the next line.
			GroupDecimalAggregate(Field.Payments.DepositUsedSubTotal, Field.Payments.DepositUsedDetail);
			ReportDecimalAggregate(Field.Payments.DepositUsedTotal, Field.Payments.DepositUsedDetail);

		}

		public override void SetReportLoggingInformation() {
			base.SetReportLoggingInformation();
			Parameters["GroupBy"] = _groupBy.ToString();
		}

		public override DataTable[] GetData(object parameter) {

			// Each column is aliased to its field's DbColumn so rows map onto the declared fields.
			// Name parts default to empty before trimming, so a user with no names gives an empty
			// string. The left join keeps accounts that have no matching user.
			string query = string.Format(
					@"
SELECT {0} AS {1}, 
LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {2},
COALESCE( A.Name, '' ) AS {3}, 
COALESCE( A.Type, '' ) AS {4},
COALESCE( T.Notes, '' ) AS {5}, 
T.Amount AS {6},
COALESCE( A.SubType, '' ) AS {7},
T.InsertDate AS {8}
FROM Transactions T 
JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID AND A.ReferenceTable = 'Users'
LEFT OUTER JOIN Users U on U.ID = A.ReferenceID
WHERE T.PAID=@PAID AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate and @ToDate
            ",
					CastDateGroupByColumn("T.InsertDate",_groupBy),
					Field.GroupHeaderTitle.DbColumn,
					Field.GuestName.DbColumn, Field.Payments.AccountName.DbColumn, Field.Payments.AccountType.DbColumn, Field.Payments.Note.DbColumn,
					Field.Payments.DepositUsedDetail.DbColumn, Field.Payments.AccountSubType, Field.Date.DbColumn
					);

			// StartDate.Date drops the time of day, so transactions from the start of the first
			// day are included.
			DbParam[] parameters = new DbParam[]{
                DbParam.DateTimeIn("@FromDate", this.StartDate.Date),
                DbParam.DateTimeIn("@ToDate", GetEndOfDay(this.EndDate)),
                DbParam.IntegerIn("@PAID", Property.PortalAccountID),
            };
			return new DataTable[] { ClientBusinessProcess.FreeQuery(query, Timeout, parameters) };
		}

		public override string FormatField(ReportFieldDescriptor field, object value) {

			if (field == Field.GroupHeaderTitle) {
				value = FormatDateGroupByColumn(value, _groupBy);
			} else if (field == Field.Payments.PaymentAmount) {
				value = Str.FormatMoney((decimal)value);
			} else if (field == Field.Date) {
				value = ((DateTime)value).ToString("MM/dd/yyyy");
			}

			return base.FormatField(field, value);
		}

		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail) {

			// Payment method defaults to the account type, so a cash account shows its type. For
			// credit cards the sub type, compared as text, replaces it.
			detail[Field.Payments.PaymentMethod] = detail[Field.Payments.AccountType];
			if (detail[Field.Payments.AccountType].Equals(PaymentAccountBase.PaymentAccountType.CreditCard.ToString())) {
				detail[Field.Payments.PaymentMethod] = detail[Field.Payments.AccountSubType];
			}

			detail[Field.Payments.Description] = detail[Field.Payments.AccountName];
			base.Detail(report, group, detail);
		}
	}
}
