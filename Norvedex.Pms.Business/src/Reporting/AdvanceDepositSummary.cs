/*
 * Builds an advance deposit summary that totals invoice payments and refunds by payment type for
 * each date period in the requested range. The constructor registers the report, group and detail
 * fields and ties each report total to the detail field it aggregates. GetData runs one SQL query
 * that returns a row per period, with a payment and a refund amount for each type. Detail derives
 * per-type and overall subtotals for each row, and FormatField shows refunds as positive amounts
 * in parentheses and labels each period by the group-by. The chosen GroupBy is shared by the
 * query, the period labels and the logged parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	public class AdvanceDepositSummary : PmsReportBase
	{
		/// <summary>
		/// Sets the size of the date periods. The same value drives the SQL date casts, the group
		/// header formatting and the logged GroupBy parameter, so all three stay consistent.
		/// </summary>
		private readonly GroupBy _groupBy;

		public AdvanceDepositSummary( State state, DatePair[] dates, GroupBy groupBy )
			: base( state, dates )
		{
			_groupBy = groupBy;

			// The template description and the group-by choice are recorded as framework fields of
			// the report definition.
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Payments_ADSummary.GetValue() );
			DefineFrameworkField( Field.Template.GroupBy, groupBy.ToString() );

			// Report-level totals, filled by the aggregates registered at the end of the
			// constructor rather than by the query.
			DefineFields( FieldType.Report, PopulationType.Computed,
				Field.Payments.CashPaymentSubTotal,
				Field.Payments.CashRefundSubTotal,
				Field.Payments.CheckPaymentSubTotal,
				Field.Payments.CheckRefundSubTotal,
				Field.Payments.VisaPaymentSubTotal,
				Field.Payments.VisaRefundSubTotal,
				Field.Payments.MCPaymentSubTotal,
				Field.Payments.MCRefundSubTotal,
				Field.Payments.AmexPaymentSubTotal,
				Field.Payments.AmexRefundSubTotal,
				Field.Payments.DiscoverPaymentSubTotal,
				Field.Payments.DiscoverRefundSubTotal,
				Field.Payments.GCPaymentSubTotal,
				Field.Payments.GCRefundSubTotal,
				Field.Payments.OtherPaymentSubTotal,
				Field.Payments.OtherRefundSubTotal,
				Field.Payments.CashTotal,
				Field.Payments.CheckTotal,
				Field.Payments.VisaTotal,
				Field.Payments.MCTotal,
				Field.Payments.AmexTotal,
				Field.Payments.DiscoverTotal,
				Field.Payments.GCTotal,
				Field.Payments.OtherTotal,
				Field.Payments.PaymentTotal,
				Field.Payments.RefundTotal,
				Field.Payments.Total );

			// Period label for each row, selected from the query's first column.
			DefineField( FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle );

			// Sixteen amounts read straight from the query, a payment and a refund for each of
			// eight types. Refund fields hold negative sums, because their subqueries keep only
			// T.Amount < 0.
			DefineFields( FieldType.Details, PopulationType.Selected,
				Field.Payments.CashPaymentDetail,
				Field.Payments.CashRefundDetail,
				Field.Payments.CheckPaymentDetail,
				Field.Payments.CheckRefundDetail,
				Field.Payments.VisaPaymentDetail,
				Field.Payments.VisaRefundDetail,
				Field.Payments.MCPaymentDetail,
				Field.Payments.MCRefundDetail,
				Field.Payments.AmexPaymentDetail,
				Field.Payments.AmexRefundDetail,
				Field.Payments.DiscoverPaymentDetail,
				Field.Payments.DiscoverRefundDetail,
				Field.Payments.GCPaymentDetail,
				Field.Payments.GCRefundDetail,
				Field.Payments.OtherPaymentDetail,
				Field.Payments.OtherRefundDetail );

			// Per-row values computed in Detail from the selected amounts, so Detail must assign
			// every one of these for each row.
			DefineFields( FieldType.Details, PopulationType.Computed,
				Field.Payments.CashSubTotal,
				Field.Payments.CheckSubTotal,
				Field.Payments.VisaSubTotal,
				Field.Payments.MCSubTotal,
				Field.Payments.AmexSubTotal,
				Field.Payments.DiscoverSubTotal,
				Field.Payments.GCSubTotal,
				Field.Payments.OtherSubTotal,
				Field.Payments.PaymentSubTotal,
				Field.Payments.RefundSubTotal,
				Field.Payments.SubTotal );

			// Each call pairs a report-level field with the detail field it is aggregated from,
			// one payment and one refund per type.
			ReportDecimalAggregate( Field.Payments.CashPaymentSubTotal, Field.Payments.CashPaymentDetail );
			ReportDecimalAggregate( Field.Payments.CashRefundSubTotal, Field.Payments.CashRefundDetail );
			ReportDecimalAggregate( Field.Payments.CheckPaymentSubTotal, Field.Payments.CheckPaymentDetail );
			ReportDecimalAggregate( Field.Payments.CheckRefundSubTotal, Field.Payments.CheckRefundDetail );
			ReportDecimalAggregate( Field.Payments.VisaPaymentSubTotal, Field.Payments.VisaPaymentDetail );
			ReportDecimalAggregate( Field.Payments.VisaRefundSubTotal, Field.Payments.VisaRefundDetail );
			ReportDecimalAggregate( Field.Payments.MCPaymentSubTotal, Field.Payments.MCPaymentDetail );
			ReportDecimalAggregate( Field.Payments.MCRefundSubTotal, Field.Payments.MCRefundDetail );
			ReportDecimalAggregate( Field.Payments.AmexPaymentSubTotal, Field.Payments.AmexPaymentDetail );
			ReportDecimalAggregate( Field.Payments.AmexRefundSubTotal, Field.Payments.AmexRefundDetail );
			ReportDecimalAggregate( Field.Payments.DiscoverPaymentSubTotal, Field.Payments.DiscoverPaymentDetail );
			ReportDecimalAggregate( Field.Payments.DiscoverRefundSubTotal, Field.Payments.DiscoverRefundDetail );
			ReportDecimalAggregate( Field.Payments.GCPaymentSubTotal, Field.Payments.GCPaymentDetail );
			ReportDecimalAggregate( Field.Payments.GCRefundSubTotal, Field.Payments.GCRefundDetail );
			ReportDecimalAggregate( Field.Payments.OtherPaymentSubTotal, Field.Payments.OtherPaymentDetail );
			ReportDecimalAggregate( Field.Payments.OtherRefundSubTotal, Field.Payments.OtherRefundDetail );

			// Type totals and grand totals aggregate the per-row subtotals computed in Detail, not
			// the raw payment and refund columns.
			ReportDecimalAggregate( Field.Payments.CashTotal, Field.Payments.CashSubTotal );
			ReportDecimalAggregate( Field.Payments.CheckTotal, Field.Payments.CheckSubTotal );
			ReportDecimalAggregate( Field.Payments.VisaTotal, Field.Payments.VisaSubTotal );
			ReportDecimalAggregate( Field.Payments.MCTotal, Field.Payments.MCSubTotal );
			ReportDecimalAggregate( Field.Payments.AmexTotal, Field.Payments.AmexSubTotal );
			ReportDecimalAggregate( Field.Payments.DiscoverTotal, Field.Payments.DiscoverSubTotal );
			ReportDecimalAggregate( Field.Payments.GCTotal, Field.Payments.GCSubTotal );
			ReportDecimalAggregate( Field.Payments.OtherTotal, Field.Payments.OtherSubTotal );
			ReportDecimalAggregate( Field.Payments.PaymentTotal, Field.Payments.PaymentSubTotal );
			ReportDecimalAggregate( Field.Payments.RefundTotal, Field.Payments.RefundSubTotal );
			ReportDecimalAggregate( Field.Payments.Total, Field.Payments.SubTotal );
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			// Adds the group-by choice to the logged parameters after the base has set its own.
			Parameters[ "GroupBy" ] = _groupBy.ToString();
		}

		/// <summary>
		/// Returns a single table with one row per period, ordered by period.
		/// </summary>
		public override DataTable[] GetData( object parameter )
		{
			// Both date expressions are cast to the same period size. A transaction matches a
			// period row when its cast InsertDate equals the cast RateMatrix date.
			string transInsertDateColumn = CastDateGroupByColumn( "T.InsertDate", _groupBy );
			// Periods come from the distinct cast dates of RateMatrix rows in range. A period with
			// no RateMatrix date produces no row, so its transactions fall in no row, and ORDER BY
			// 1 sorts rows by period.
			string rateMatrixDateColumn = CastDateGroupByColumn( "Date", _groupBy );
			// Column name of the group header. The query's first column is aliased to it, so the
			// selected GroupHeaderTitle field receives the period value.
			string selectCol = Field.GroupHeaderTitle.DbColumn;

			// Placeholders 0 to 16 name the subquery output columns, 17 the period column, 18 the
			// transaction date expression and 19 the RateMatrix date expression. Each subquery
			// sums committed, successful invoice transactions in range on non-deleted invoices,
			// split by sign into payments (> 0) and refunds (< 0). Credit card subqueries skip
			// T.Type 'Authorization'. The Other pair takes Other and PrePaid accounts plus credit
			// cards of SubType Other. Direct deposit has only a payment subquery, at index 14.
			// COALESCE turns an empty sum into 0, so the decimal casts in Detail never meet
			// DBNull.
			string sql = string.Format( @"
SELECT G.CurrentDate AS {17},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='Cash'  ) AS {0},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='Cash'  ) AS {1},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='Check' ) AS {2},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='Check' ) AS {3},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Visa' ) AS {4},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Visa' ) AS {5},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='MasterCard' ) AS {6},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='MasterCard' ) AS {7},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='AmericanExpress' ) AS {8},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='AmericanExpress' ) AS {9},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Discover' ) AS {10},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Discover' ) AS {11},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='GiftCertificate' ) AS {12},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='GiftCertificate' ) AS {13},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND A.Type='DirectDeposit'   ) AS {14},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount > 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND ((A.Type IN ('Other', 'PrePaid')) OR (A.Type = 'CreditCard' AND T.Type<>'Authorization' and A.SubType='Other')) ) AS {15},
( SELECT COALESCE( sum( T.Amount ), 0 ) FROM Transactions T JOIN Invoices I ON I.ID = T.ReferenceID JOIN PaymentAccounts A ON A.ID = T.PaymentAccountID WHERE I.Status <> 'Deleted' AND T.Amount < 0 AND T.Event='Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.InsertDate BETWEEN @FromDate AND @ToDate AND {18} = G.CurrentDate AND ((A.Type IN ('Other', 'PrePaid')) OR (A.Type = 'CreditCard' AND T.Type<>'Authorization' and A.SubType='Other')) ) AS {16}
FROM 
(SELECT DISTINCT {19} AS CurrentDate FROM RateMatrix RM WHERE RM.Date BETWEEN @FromDate AND @ToDate) G
ORDER BY 1
",
	Field.Payments.CashPaymentDetail.DbColumn,
	Field.Payments.CashRefundDetail.DbColumn,
	Field.Payments.CheckPaymentDetail.DbColumn,
	Field.Payments.CheckRefundDetail.DbColumn,
	Field.Payments.VisaPaymentDetail.DbColumn,
	Field.Payments.VisaRefundDetail.DbColumn,
	Field.Payments.MCPaymentDetail.DbColumn,
	Field.Payments.MCRefundDetail.DbColumn,
	Field.Payments.AmexPaymentDetail.DbColumn,
	Field.Payments.AmexRefundDetail.DbColumn,
	Field.Payments.DiscoverPaymentDetail.DbColumn,
	Field.Payments.DiscoverRefundDetail.DbColumn,
	Field.Payments.GCPaymentDetail.DbColumn,
	Field.Payments.GCRefundDetail.DbColumn,
	Field.Payments.DDPaymentDetail.DbColumn,
	Field.Payments.OtherPaymentDetail.DbColumn,
	Field.Payments.OtherRefundDetail.DbColumn,
	selectCol,
	transInsertDateColumn,
	rateMatrixDateColumn );

			// @FromDate uses only the date part of StartDate, and @ToDate uses
			// GetEndOfDay(EndDate). The same pair bounds both the transaction dates and the
			// RateMatrix dates that form the periods.
			return new DataTable[] { ClientBusinessProcess.FreeQuery( sql, Timeout,
				DbParam.DateTimeIn( "@FromDate", StartDate.Date ),
				DbParam.DateTimeIn( "@ToDate", GetEndOfDay( EndDate ) ) ) };
		}

		/// <summary>
		/// Adjusts the value for the group header and for every refund field (detail, subtotal and
		/// total) before the base formats it.
		/// </summary>
		public override string FormatField( ReportFieldDescriptor field, object value )
		{
			if( field == Field.GroupHeaderTitle )
			{
				// The raw period value becomes its label through the same group-by used to build
				// it in the query.
				value = FormatDateGroupByColumn( value, _groupBy );
			}
			else if( field.In(
				Field.Payments.CashRefundDetail,
				Field.Payments.CheckRefundDetail,
				Field.Payments.VisaRefundDetail,
				Field.Payments.MCRefundDetail,
				Field.Payments.AmexRefundDetail,
				Field.Payments.DiscoverRefundDetail,
				Field.Payments.GCRefundDetail,
				Field.Payments.OtherRefundDetail,
				Field.Payments.CashRefundSubTotal,
				Field.Payments.CheckRefundSubTotal,
				Field.Payments.VisaRefundSubTotal,
				Field.Payments.MCRefundSubTotal,
				Field.Payments.AmexRefundSubTotal,
				Field.Payments.DiscoverRefundSubTotal,
				Field.Payments.GCRefundSubTotal,
				Field.Payments.OtherRefundSubTotal,
				Field.Payments.RefundSubTotal,
				Field.Payments.RefundTotal ) )
			{
				// Refund amounts arrive negative and are shown as the absolute value in
				// parentheses with two decimals. For example, -12.5 becomes ($12.50). The cast
				// requires the value to be a decimal.
				value = string.Format( "(${0:F2})", Math.Abs( ( decimal )value ) );
			}
			// For these fields the base receives the already formatted string, and for all other
			// fields the original value.
			return base.FormatField( field, value );
		}

		/// <summary>
		/// Fills the computed detail fields for one row from its selected amounts, then hands the
		/// row to the base.
		/// </summary>
		public override void Detail( Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail )
		{
			// Refunds are negative, so adding the pair gives the net for each type. For example,
			// Visa payments of 100 and refunds of -20 give a VisaSubTotal of 80.
			detail[ Field.Payments.CashSubTotal ] = ( decimal )detail[ Field.Payments.CashPaymentDetail ] + ( decimal )detail[ Field.Payments.CashRefundDetail ];
			detail[ Field.Payments.CheckSubTotal ] = ( decimal )detail[ Field.Payments.CheckPaymentDetail ] + ( decimal )detail[ Field.Payments.CheckRefundDetail ];
			detail[ Field.Payments.VisaSubTotal ] = ( decimal )detail[ Field.Payments.VisaPaymentDetail ] + ( decimal )detail[ Field.Payments.VisaRefundDetail ];
			detail[ Field.Payments.MCSubTotal ] = ( decimal )detail[ Field.Payments.MCPaymentDetail ] + ( decimal )detail[ Field.Payments.MCRefundDetail ];
			detail[ Field.Payments.AmexSubTotal ] = ( decimal )detail[ Field.Payments.AmexPaymentDetail ] + ( decimal )detail[ Field.Payments.AmexRefundDetail ];
			detail[ Field.Payments.DiscoverSubTotal ] = ( decimal )detail[ Field.Payments.DiscoverPaymentDetail ] + ( decimal )detail[ Field.Payments.DiscoverRefundDetail ];
			detail[ Field.Payments.GCSubTotal ] = ( decimal )detail[ Field.Payments.GCPaymentDetail ] + ( decimal )detail[ Field.Payments.GCRefundDetail ];
			detail[ Field.Payments.OtherSubTotal ] = ( decimal )detail[ Field.Payments.OtherPaymentDetail ] + ( decimal )detail[ Field.Payments.OtherRefundDetail ];
			// Sums the eight selected payment columns, one per type listed above.
			detail[ Field.Payments.PaymentSubTotal ] =
				( decimal )detail[ Field.Payments.CashPaymentDetail ] +
				( decimal )detail[ Field.Payments.CheckPaymentDetail ] +
				( decimal )detail[ Field.Payments.VisaPaymentDetail ] +
				( decimal )detail[ Field.Payments.MCPaymentDetail ] +
				( decimal )detail[ Field.Payments.AmexPaymentDetail ] +
				( decimal )detail[ Field.Payments.DiscoverPaymentDetail ] +
				( decimal )detail[ Field.Payments.GCPaymentDetail ] +
				( decimal )detail[ Field.Payments.OtherPaymentDetail ];
			// Sums the eight refund columns, so the result is zero or negative.
			detail[ Field.Payments.RefundSubTotal ] =
				( decimal )detail[ Field.Payments.CashRefundDetail ] +
				( decimal )detail[ Field.Payments.CheckRefundDetail ] +
				( decimal )detail[ Field.Payments.VisaRefundDetail ] +
				( decimal )detail[ Field.Payments.MCRefundDetail ] +
				( decimal )detail[ Field.Payments.AmexRefundDetail ] +
				( decimal )detail[ Field.Payments.DiscoverRefundDetail ] +
				( decimal )detail[ Field.Payments.GCRefundDetail ] +
				( decimal )detail[ Field.Payments.OtherRefundDetail ];
			// Net for the row: PaymentSubTotal plus the negative RefundSubTotal, for example 500 +
			// (-75) = 425. This equals the sum of the eight per-type subtotals set above.
			detail[ Field.Payments.SubTotal ] = ( decimal )detail[ Field.Payments.PaymentSubTotal ] + ( decimal )detail[ Field.Payments.RefundSubTotal ];
			// Called last, so the base sees the row with every computed field already set.
			base.Detail( report, group, detail );
		}
	}
}
