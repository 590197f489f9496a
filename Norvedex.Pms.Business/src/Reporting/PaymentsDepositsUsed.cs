/*
 * Builds a report of deposits used: committed, successful invoice transactions charged to payment
 * accounts that belong to users, within the date range. The constructor records the grouping
 * choice and declares the detail fields, the computed fields and the amount totals. GetData runs
 * one SQL query, with each output column aliased to a report field's DbColumn, then drops
 * group-account rows. Detail then fills the computed PaymentMethod and Description on each row,
 * and FormatField renders the group header, the amount and the date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business.Reporting
{
	public class PaymentsDepositsUsed : PmsReportBase
	{
		/// <summary>
		/// Set once in the constructor; it drives the date-bucketing column in the SQL, the header
		/// formatting and the logged parameter.
		/// </summary>
		readonly GroupBy _groupBy;

		public PaymentsDepositsUsed(State state, DatePair[] dates, GroupBy groupBy) : base(state, dates)
		{
			_groupBy = groupBy;
			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue( TemplateType.Report_Payments_DepositsUsed));
			DefineFrameworkField(Field.Template.GroupBy, _groupBy.ToString());

			// Each detail field is selected under the DbColumn alias that GetData gives it in the
			// query. The two computed fields have no column and are set in Detail.
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineFields(FieldType.Details, PopulationType.Selected,
                Field.Date, 
				Field.GuestName,
				Field.Payments.Note,
				Field.Payments.AccountName,
                Field.Payments.AccountType, 
                Field.Payments.AccountSubType,
				Field.Payments.PaymentType,
                Field.Payments.DepositUsedDetail);
		    DefineFields(FieldType.Details, PopulationType.Computed, Field.Payments.Description, Field.Payments.PaymentMethod);

		    // Sums DepositUsedDetail, the transaction amount, into a per-group subtotal and a
		    // whole-report total.
		    GroupDecimalAggregate( Field.Payments.DepositUsedSubTotal, Field.Payments.DepositUsedDetail);
		    ReportDecimalAggregate(Field.Payments.DepositUsedTotal, Field.Payments.DepositUsedDetail);
		}

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            Parameters["GroupBy"] = _groupBy.ToString();
        }

        public override DataTable[] GetData( object parameter )
		{
		    // Placeholder {0} turns T.InsertDate into the group-by bucket, which becomes the group
		    // header. The COALESCE calls make text columns empty rather than NULL, so
		    // RemoveBadRows can cast AccountType to string. A user with no name gives an empty
		    // guest name after trimming.
		    string query = String.Format( @"
SELECT {0} AS {1}, 
LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {2},
COALESCE( A.Name, '' ) AS {3}, 
COALESCE( A.Type, '' ) AS {4},
COALESCE( T.Notes, '' ) AS {5}, 
T.Type AS {6}, 
T.Amount AS {7},
COALESCE( A.SubType, '' ) AS {8},
T.InsertDate AS {9}
FROM Transactions T 
JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID AND A.ReferenceTable = 'Users'
LEFT OUTER JOIN Users U on U.ID = A.ReferenceID
WHERE T.PAID=@PAID AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate and @ToDate
            ",
			// 0            1                            2                      3                  4                5                 6                  7                     8                    9
            CastDateGroupByColumn("T.InsertDate", _groupBy), Field.GroupHeaderTitle.DbColumn, Field.GuestName.DbColumn, Field.Payments.AccountName.DbColumn, Field.Payments.AccountType.DbColumn,
			Field.Payments.Note.DbColumn, Field.Payments.PaymentType.DbColumn, Field.Payments.DepositUsedDetail.DbColumn, Field.Payments.AccountSubType, Field.Date.DbColumn );

			// BETWEEN is inclusive. The lower bound is StartDate.Date and the upper is
			// GetEndOfDay(EndDate), so the last day's transactions are meant to be included.
			DataTable payments = ClientBusinessProcess.FreeQuery( query, Timeout,
                DbParam.DateTimeIn("@FromDate", StartDate.Date), DbParam.DateTimeIn("@ToDate", PmsReportBase.GetEndOfDay(EndDate)), DbParam.IntegerIn("@PAID", Property.PortalAccountID));
		    RemoveBadRows(payments);
		    return new[] { payments };
		}

        /// <summary>
        /// Walks the rows from last to first so that RemoveAt never shifts a row that has not been
        /// checked yet. A forward loop would skip the row after each one removed.
        /// </summary>
        protected static void RemoveBadRows(DataTable table)
        {
            for (int i = table.Rows.Count - 1; i >= 0; --i)
            {
                DataRow row = table.Rows[i];
                // The direct string cast depends on GetData coalescing AccountType to empty.
                var type = (string)row[Field.Payments.AccountType.DbColumn];
                if (type == PaymentAccountBase.PaymentAccountType.GroupAccount.ToString())
                    table.Rows.RemoveAt(i);
            }
        }

		public override string FormatField( ReportFieldDescriptor field, object value )
		{
			if( field == Field.GroupHeaderTitle )
			{
				// Turns the bucketed date value into header text for the chosen grouping.
				value = FormatDateGroupByColumn( value, _groupBy );
			}
			else if( field == Field.Payments.PaymentAmount )
			{
				value = Str.FormatMoney( (decimal)value );
			}
            else if (field == Field.Date)
                value = ((DateTime) value).ToString("MM/dd/yyyy");
		    return base.FormatField(field, value);
		}

		/// <summary>
		/// Copies AccountType into PaymentMethod, except for credit-card accounts, which show their
		/// AccountSubType instead. Description mirrors AccountName. These values must be set before
		/// base.Detail runs.
		/// </summary>
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
		    detail[Field.Payments.PaymentMethod] = detail[Field.Payments.AccountType];
            if (detail[Field.Payments.AccountType].Equals(PaymentAccountBase.PaymentAccountType.CreditCard.ToString()))
                detail[Field.Payments.PaymentMethod] = detail[Field.Payments.AccountSubType];

            detail[Field.Payments.Description] = detail[Field.Payments.AccountName];
			base.Detail( report, group, detail );
		}
    }
}
