/*
 * Builds a report of third-party gift certificate redemptions: successful, committed transactions
 * in a date range for the property's portal account. The constructor stores the sort choice and
 * defines the detail fields. GetData then formats one SQL query whose column aliases come from
 * those fields' DbColumn names. The query's ORDER BY uses a 1-based column position chosen by
 * GetSortbyColumnOrdinal.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Field=Norvedex.Pms.Business.Field;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Provides the GC Third Party Report.
	/// </summary>
	public class GCThirdParty : PmsReportBase
	{
		/// <summary>
		/// Each value must have a case in GetSortbyColumnOrdinal, or GetData throws
		/// SwitchCaseNotFoundException.
		/// </summary>
		public enum SortBy
		{
			GCNumber,
			Issuer,
			RedeemedBy,
			RedemptionDate,
			ConfirmationNumber
		};
		private readonly SortBy _sortBy;

		/// <summary>
		/// _sortBy keeps its default here, which is GCNumber, the first enum member.
		/// </summary>
		public GCThirdParty()
		{
			DefineFields();
		}

		public GCThirdParty(State state, DatePair[] dates, SortBy sortBy)
			: base(state, dates)
		{
			_sortBy = sortBy;
			DefineFields();
		}

		private void DefineFields()
		{
			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_GC_ThirdPartyGC));

			DefineFields(FieldType.Details, PopulationType.Selected, Field.GiftCertificates.ThirdPartyIssuer, Field.GiftCertificates.ThirdPartyNumber,
											   Field.GiftCertificates.ThirdPartyOrderNumber, Field.GiftCertificates.ThirdPartyRedeemer,
											   Field.GiftCertificates.ThirdPartyRedeemedOn, Field.Sales.ConfirmationNum, Field.GiftCertificates.ThirdPartyAmount);
			GroupDecimalAggregate(Field.GiftCertificates.ThirdPartyAmountTotal, Field.GiftCertificates.ThirdPartyAmount);
		}

		public override void SetReportLoggingInformation()
		{
            base.SetReportLoggingInformation();
            Parameters["SortedBy"] = _sortBy.ToString();
		}

		/// <summary>
		/// The parameter is not used; the range and portal account come from the report's own
		/// state.
		/// </summary>
		public override System.Data.DataTable[] GetData(object parameter)
		{
			// NumberOrder casts only account numbers that are all digits and under 10 characters,
			// so they fit an int; other numbers get 0 and sort first.
			string hardCodedSqlString = string.Format(@"
				SELECT 
				P.Name AS {0},
				P.AccountNumber AS {1},
				MT.StringValue AS {2},
				LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {3},
				T.InsertDate AS {4},
				I.ConfirmationNumber AS {5},
				T.Amount AS {6},
                CASE WHEN PATINDEX( '%[^0-9]%', P.AccountNumber ) = 0 AND LEN(P.AccountNumber) < 10 THEN CAST( P.AccountNumber AS int ) ELSE 0 END AS NumberOrder
				FROM Transactions T
				INNER JOIN PaymentAccounts P ON T.PaymentAccountID = P.ID
				INNER JOIN Invoices I ON T.ReferenceID = I.ID
				INNER JOIN Users U ON P.ReferenceID = U.ID
				LEFT OUTER JOIN MetaAttributes MT ON MT.Category = 'PaymentAccounts' AND MT.Status = 'Active' AND MT.RecordID = P.ID AND MT.Name = 'OrderNumber' 
				WHERE 
				T.Status = 'Success' AND T.Event = 'Commit'
				AND P.Type = 'GiftCertificate' AND P.SubType = 'ThirdParty' AND P.ReferenceTable = 'Users'
				AND T.InsertDate >= @FromDate AND T.InsertDate < @ToDate AND T.PAID=@PAID 
				ORDER BY {7}", Field.GiftCertificates.ThirdPartyIssuer.DbColumn, Field.GiftCertificates.ThirdPartyNumber.DbColumn, 
					Field.GiftCertificates.ThirdPartyOrderNumber.DbColumn,	Field.GiftCertificates.ThirdPartyRedeemer.DbColumn, 
					Field.GiftCertificates.ThirdPartyRedeemedOn.DbColumn, Field.Sales.ConfirmationNum.DbColumn,
					Field.GiftCertificates.ThirdPartyAmount.DbColumn, GetSortbyColumnOrdinal());

			// Adding a day to EndDate and comparing with < keeps the whole end day: an EndDate of
			// 3/15 14:00 gives @ToDate 3/16 00:00.
			return new[] { ClientBusinessProcess.FreeQuery(hardCodedSqlString, Timeout, new[] { DbParam.DateTimeIn("@FromDate", StartDate.Date), 
                DbParam.DateTimeIn("@ToDate", EndDate.AddDays(1).Date), DbParam.IntegerIn("@PAID", Property.PortalAccountID) }) };
		}

		/// <summary>
		/// The result is a position in the SELECT list: Issuer gives 1, which is P.Name. Positions
		/// 2, 3 and 7 are never chosen.
		/// </summary>
		private int GetSortbyColumnOrdinal()
		{
			int order;
			switch (_sortBy)
			{
				case SortBy.GCNumber:
					// 8 is the NumberOrder column, which sorts numeric GC numbers by value instead
					// of as text.
					order = 8;
					break;
				case SortBy.Issuer:
					order = 1;
					break;
				case SortBy.RedeemedBy:
					order = 4;
					break;
				case SortBy.RedemptionDate:
					order = 5;
					break;
				case SortBy.ConfirmationNumber:
					order = 6;
					break;
				default:
					throw new SwitchCaseNotFoundException(_sortBy);
			}
			return order;
		}
	}
}
