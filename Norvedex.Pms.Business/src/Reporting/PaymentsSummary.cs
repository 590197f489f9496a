/*
 * Produces a payments summary over one or more date ranges, bucketed into periods by transaction
 * insert date. GetData runs one grouped SQL query per date pair, and each returned row carries
 * per-method payment and refund sums for one period. Detail turns each row into per-method net
 * amounts and overall payment, refund and net figures before the base class processes the row. The
 * aggregates declared in DefineFields roll those row values up into report-level fields.
 * FormatField labels group headers with the period and shows refund columns as absolute amounts in
 * parentheses, and BeginReport stores the value of GetRange under the date range field.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
    /// <summary>
    /// Payment summary report: one query per date range, grouped by period, with payments and
    /// refunds split by payment method.
    /// </summary>
    public class PaymentsSummary : PmsReportBase
    {
        /// <summary>
        /// The grouping chosen at construction feeds three places: the GROUP BY expression in
        /// GetData, the header text in FormatField, and the logged parameters. All three read this
        /// field, not the value passed to DefineFields.
        /// </summary>
        private readonly GroupBy _groupBy;
        /// <summary>
        /// The report field that BeginReport fills with the date range text. Without a level it is
        /// the shared template descriptor itself.
        /// </summary>
        private readonly ReportFieldDescriptor _dateRangeDescriptor;

        /// <summary>
        /// Parameterless form defines fields with Year grouping; _groupBy and the date range
        /// descriptor stay at their defaults.
        /// </summary>
        public PaymentsSummary()
        {
            // Year is passed only to label the GroupBy framework field. The query and header
            // formatting read _groupBy, which this constructor never assigns.
            DefineFields(GroupBy.Year);
        }

        #region Constructors

        /// <summary>
        /// state and dates go to the base class, groupBy sets the period bucket used in SQL and in
        /// headers, and level only changes the date range field's column name.
        /// </summary>
        public PaymentsSummary(State state, DatePair[] dates, GroupBy groupBy, int? level)
            : base(state, dates)
        {
            _groupBy = groupBy;
            // With a level the date range column name gets the level number appended, e.g. level 2
            // gives the DateRange column name followed by 2, so nested reports keep separate range
            // fields.
            _dateRangeDescriptor = level.HasValue ? new ReportFieldDescriptor(Field.Template.DateRange.DbColumn + level) : Field.Template.DateRange;

            DefineFields(groupBy);
        }

        #endregion

        /// <summary>
        /// Registers the framework, report, group and detail fields, then declares which detail
        /// field each report field aggregates. Selected detail fields are filled from query columns
        /// of the same DbColumn name. Computed detail fields are filled in Detail, and computed
        /// report fields come from the aggregates. The report fields CashPaymentSubTotal and
        /// CashSubTotal are different things: the first aggregates a query column, the second is a
        /// per-row net.
        /// </summary>
        private void DefineFields(GroupBy groupBy)
        {
            // The description text is the name attribute value of the payments summary template
            // type, not a literal string.
            DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Payments_Summary));
            // Stores the grouping's enum name as text, e.g. "Year" when built through the
            // parameterless constructor.
            DefineFrameworkField(Field.Template.GroupBy, groupBy.ToString());

            // ReportData Fields
            DefineFields(FieldType.Report, PopulationType.Computed,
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
                Field.Payments.ThirdPartyGCPaymentSubTotal,
                Field.Payments.ThirdPartyGCRefundSubTotal,
                Field.Payments.DDPaymentSubTotal,
                Field.Payments.OtherPaymentSubTotal,
                Field.Payments.OtherRefundSubTotal,
                Field.Payments.CashTotal,
                Field.Payments.CheckTotal,
                Field.Payments.VisaTotal,
                Field.Payments.MCTotal,
                Field.Payments.AmexTotal,
                Field.Payments.DiscoverTotal,
                Field.Payments.GCTotal,
                Field.Payments.ThirdPartyGCTotal,
                Field.Payments.DDTotal,
                Field.Payments.OtherTotal,
                Field.Payments.PaymentTotal,
                Field.Payments.RefundTotal,
                Field.Payments.Total);

            // Defined after the fixed fields because it depends on _dateRangeDescriptor, which the
            // constructor sets before calling DefineFields.
            DefineField(FieldType.Report, PopulationType.Computed, _dateRangeDescriptor);

            // GroupHeader Fields
            DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);

            // Detail Fields
            DefineFields(FieldType.Details, PopulationType.Selected,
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
                Field.Payments.ThirdPartyGCPaymentDetail,
                Field.Payments.ThirdPartyGCRefundDetail,
                Field.Payments.DDPaymentDetail,
                Field.Payments.OtherPaymentDetail,
                Field.Payments.OtherRefundDetail);


            // None of these fields has a query column, and Detail assigns every one of them for
            // each row. A field added here with no matching assignment there would stay unset.
            DefineFields(FieldType.Details, PopulationType.Computed,
                Field.Payments.CashSubTotal,
                Field.Payments.CheckSubTotal,
                Field.Payments.VisaSubTotal,
                Field.Payments.MCSubTotal,
                Field.Payments.AmexSubTotal,
                Field.Payments.DiscoverSubTotal,
                Field.Payments.GCSubTotal,
                Field.Payments.ThirdPartyGCSubTotal,
                Field.Payments.DDSubTotal,
                Field.Payments.OtherSubTotal,
                Field.Payments.PaymentSubTotal,
                Field.Payments.RefundSubTotal,
                Field.Payments.SubTotal);


            // Aggregate Definitions
            ReportDecimalAggregate(Field.Payments.CashPaymentSubTotal, Field.Payments.CashPaymentDetail);
            // Report totals aggregate the detail columns: per-method payment and refund subtotals
            // sum the query columns, and the grand totals below sum the detail subtotals computed
            // in Detail.
            ReportDecimalAggregate(Field.Payments.CashRefundSubTotal, Field.Payments.CashRefundDetail);
            ReportDecimalAggregate(Field.Payments.CheckPaymentSubTotal, Field.Payments.CheckPaymentDetail);
            ReportDecimalAggregate(Field.Payments.CheckRefundSubTotal, Field.Payments.CheckRefundDetail);
            ReportDecimalAggregate(Field.Payments.VisaPaymentSubTotal, Field.Payments.VisaPaymentDetail);
            ReportDecimalAggregate(Field.Payments.VisaRefundSubTotal, Field.Payments.VisaRefundDetail);
            ReportDecimalAggregate(Field.Payments.MCPaymentSubTotal, Field.Payments.MCPaymentDetail);
            ReportDecimalAggregate(Field.Payments.MCRefundSubTotal, Field.Payments.MCRefundDetail);
            ReportDecimalAggregate(Field.Payments.AmexPaymentSubTotal, Field.Payments.AmexPaymentDetail);
            ReportDecimalAggregate(Field.Payments.AmexRefundSubTotal, Field.Payments.AmexRefundDetail);
            ReportDecimalAggregate(Field.Payments.DiscoverPaymentSubTotal, Field.Payments.DiscoverPaymentDetail);
            ReportDecimalAggregate(Field.Payments.DiscoverRefundSubTotal, Field.Payments.DiscoverRefundDetail);
            ReportDecimalAggregate(Field.Payments.GCPaymentSubTotal, Field.Payments.GCPaymentDetail);
            ReportDecimalAggregate(Field.Payments.GCRefundSubTotal, Field.Payments.GCRefundDetail);
            ReportDecimalAggregate(Field.Payments.ThirdPartyGCPaymentSubTotal, Field.Payments.ThirdPartyGCPaymentDetail);
            ReportDecimalAggregate(Field.Payments.ThirdPartyGCRefundSubTotal, Field.Payments.ThirdPartyGCRefundDetail);
            ReportDecimalAggregate(Field.Payments.DDPaymentSubTotal, Field.Payments.DDPaymentDetail);
            ReportDecimalAggregate(Field.Payments.OtherPaymentSubTotal, Field.Payments.OtherPaymentDetail);
            ReportDecimalAggregate(Field.Payments.OtherRefundSubTotal, Field.Payments.OtherRefundDetail);
            ReportDecimalAggregate(Field.Payments.CashTotal, Field.Payments.CashSubTotal);
            ReportDecimalAggregate(Field.Payments.CheckTotal, Field.Payments.CheckSubTotal);
            ReportDecimalAggregate(Field.Payments.VisaTotal, Field.Payments.VisaSubTotal);
            ReportDecimalAggregate(Field.Payments.MCTotal, Field.Payments.MCSubTotal);
            ReportDecimalAggregate(Field.Payments.AmexTotal, Field.Payments.AmexSubTotal);
            ReportDecimalAggregate(Field.Payments.DiscoverTotal, Field.Payments.DiscoverSubTotal);
            ReportDecimalAggregate(Field.Payments.GCTotal, Field.Payments.GCSubTotal);
            ReportDecimalAggregate(Field.Payments.ThirdPartyGCTotal, Field.Payments.ThirdPartyGCSubTotal);
            // Direct deposit has no refund column, so its total comes from payments alone.
            ReportDecimalAggregate(Field.Payments.DDTotal, Field.Payments.DDSubTotal);
            ReportDecimalAggregate(Field.Payments.OtherTotal, Field.Payments.OtherSubTotal);
            // Adding a payment method means extending, together, the query columns and their
            // format arguments, both detail field lists, the report field list, the assignments in
            // Detail, these aggregates and, for refunds, the list in FormatField.
            ReportDecimalAggregate(Field.Payments.PaymentTotal, Field.Payments.PaymentSubTotal);
            ReportDecimalAggregate(Field.Payments.RefundTotal, Field.Payments.RefundSubTotal);
            // Total aggregates each row's net SubTotal, which Detail computes from PaymentSubTotal
            // and RefundSubTotal. It is not built from the PaymentTotal and RefundTotal report
            // fields.
            ReportDecimalAggregate(Field.Payments.Total, Field.Payments.SubTotal);
        }

        /// <summary>
        /// Keeps the base logging parameters and adds the grouping name, so a logged run records
        /// how periods were bucketed.
        /// </summary>
        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();

            Parameters["GroupBy"] = _groupBy.ToString();
        }

        /// <summary>
        /// Returns one DataTable per entry in Dates. When Dates is empty the loop body never runs
        /// and an empty array comes back without any query. Each table has the group title column
        /// plus nineteen amount columns. Their aliases are the DbColumn names of the detail fields,
        /// so the result lines up with the Selected fields defined in DefineFields.
        /// </summary>
        public override DataTable[] GetData(object parameter)
        {
            List<DataTable> tables = new List<DataTable>();

            // CurrentDataSet selects which date pair StartDate and EndDate read from, so it must
            // advance once per query.
            CurrentDataSet = 0;

            // With three date pairs the query runs for CurrentDataSet 0, 1 and 2. Each run reads
            // FromDate from StartDate.Date, the midnight of that start day, and ToDate from
            // GetEndOfDay(EndDate), so the BETWEEN filter on InsertDate uses those two bounds. The
            // portal account of Property restricts the rows through @PAID.
            while (CurrentDataSet < Dates.Length)
            {
                #region Data Select Statement
                // Refunds are stored as negative amounts, so each method is split by sign into a
                // payment column and a refund column. Credit card authorizations are excluded, so
                // only settled charges count. Other, PrePaid and credit cards of subtype Other all
                // go into the Other columns. Only successful committed transactions on non-deleted
                // invoices of this portal count.
                string selectStatement = string.Format(@"
SELECT {19} AS {20},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='Cash' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {0},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='Cash' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {1},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='Check' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {2},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='Check' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {3},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Visa' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {4},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Visa' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {5},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='MasterCard' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {6},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='MasterCard' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {7},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='AmericanExpress' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {8},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='AmericanExpress' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {9},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Discover' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {10},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='CreditCard' AND T.Type<>'Authorization' AND A.SubType='Discover' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {11},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='GiftCertificate' AND A.SubType = 'House' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {12},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='GiftCertificate' AND A.SubType = 'House' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {13},
	SUM(CASE WHEN T.Amount > 0 AND A.Type='GiftCertificate' AND A.SubType = 'ThirdParty' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {14},
	SUM(CASE WHEN T.Amount < 0 AND A.Type='GiftCertificate' AND A.SubType = 'ThirdParty' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {15},
    SUM(CASE WHEN T.Amount > 0 AND A.Type='DirectDeposit' THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {16},
	SUM(CASE WHEN T.Amount > 0 AND (A.Type IN ('Other', 'PrePaid') OR (A.Type = 'CreditCard' AND T.Type<>'Authorization' and A.SubType='Other')) THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {17},
	SUM(CASE WHEN T.Amount < 0 AND (A.Type IN ('Other', 'PrePaid') OR (A.Type = 'CreditCard' AND T.Type<>'Authorization' and A.SubType='Other')) THEN COALESCE(T.Amount, 0) ELSE 0 END) AS {18}
  FROM Transactions T 
	JOIN Invoices I 
	  ON T.PAID=@PAID 
	    AND T.InsertDate BETWEEN @FromDate AND @ToDate 
	    AND I.ID = T.ReferenceID 
	    AND I.Status <> 'Deleted' 
	    AND T.Event='Commit' 
	    AND T.Status = 'Success' 
	    AND T.ReferenceTable = 'Invoices'
    JOIN PaymentAccounts A 
	  ON A.ID = T.PaymentAccountID
  GROUP BY {19}
  ORDER BY {19}",
Field.Payments.CashPaymentDetail.DbColumn, //0
Field.Payments.CashRefundDetail.DbColumn,  //1
Field.Payments.CheckPaymentDetail.DbColumn,//2
Field.Payments.CheckRefundDetail.DbColumn,//3
Field.Payments.VisaPaymentDetail.DbColumn,//4
Field.Payments.VisaRefundDetail.DbColumn,//5
Field.Payments.MCPaymentDetail.DbColumn,//6
Field.Payments.MCRefundDetail.DbColumn,//7
Field.Payments.AmexPaymentDetail.DbColumn,//8
Field.Payments.AmexRefundDetail.DbColumn,//9
Field.Payments.DiscoverPaymentDetail.DbColumn,//10
Field.Payments.DiscoverRefundDetail.DbColumn,//11
Field.Payments.GCPaymentDetail.DbColumn,//12
Field.Payments.GCRefundDetail.DbColumn,//13
Field.Payments.ThirdPartyGCPaymentDetail.DbColumn,//14
Field.Payments.ThirdPartyGCRefundDetail.DbColumn,//15
Field.Payments.DDPaymentDetail.DbColumn, //16
Field.Payments.OtherPaymentDetail.DbColumn,//17
Field.Payments.OtherRefundDetail.DbColumn,//18
CastDateGroupByColumn("T.InsertDate", _groupBy),//19
Field.GroupHeaderTitle.DbColumn//20
                    );
                #endregion

                // One result table per date range, in the same order as Dates.
                tables.Add(ClientBusinessProcess.FreeQuery(
                    selectStatement,
                    Timeout,
                    DbParam.DateTimeIn("@FromDate", StartDate.Date), //parameter FromDate
                    DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)), //parameter ToDate
                    DbParam.IntegerIn("@PAID", Property.PortalAccountID) //parameter PortalID
                    )
                );

                CurrentDataSet++;
            }

            // Reset to -1 after the loop so later code sees that no date range is current.
            CurrentDataSet = -1;

            return tables.ToArray();
        }

        /// <summary>
        /// GroupHeaderTitle values pass through FormatDateGroupByColumn with the same _groupBy that
        /// built the SQL bucket, so the header text follows the query's grouping. Refund fields are
        /// turned into absolute amounts in parentheses, so a zero refund shows as "($0.00)". Direct
        /// deposit has no refund field and so never appears in the list.
        /// </summary>
        public override string FormatField(ReportFieldDescriptor field, object value)
        {
            if (field == Field.GroupHeaderTitle)
            {
                value = FormatDateGroupByColumn(value, _groupBy);
            }

            else if (
                field.In(
                    Field.Payments.CashRefundDetail,
                    Field.Payments.CheckRefundDetail,
                    Field.Payments.VisaRefundDetail,
                    Field.Payments.MCRefundDetail,
                    Field.Payments.AmexRefundDetail,
                    Field.Payments.DiscoverRefundDetail,
                    Field.Payments.GCRefundDetail,
                    Field.Payments.ThirdPartyGCRefundDetail,
                    Field.Payments.OtherRefundDetail,
                    Field.Payments.CashRefundSubTotal,
                    Field.Payments.CheckRefundSubTotal,
                    Field.Payments.VisaRefundSubTotal,
                    Field.Payments.MCRefundSubTotal,
                    Field.Payments.AmexRefundSubTotal,
                    Field.Payments.DiscoverRefundSubTotal,
                    Field.Payments.GCRefundSubTotal,
                    Field.Payments.ThirdPartyGCRefundSubTotal,
                    Field.Payments.OtherRefundSubTotal,
                    Field.Payments.RefundSubTotal,
                    Field.Payments.RefundTotal
                )
            )
            {
                // Refund values are negative; they are shown as absolute values in parentheses,
                // e.g. -12.5 becomes "($12.50)". This assumes the value is a boxed decimal.
                value = String.Format("(${0:F2})", Math.Abs((decimal) value));
            }
            // Both rewritten values reach the base formatter as strings. Every field not matched
            // above keeps its raw value.
            return base.FormatField(field, value);
        }

        /// <summary>
        /// Runs once per query row, with the Selected amount columns already in detail. Each query
        /// column is a SUM over a CASE with ELSE 0, so any period that has a row gets a non-null
        /// amount for every method. The order of assignments matters: SubTotal reads
        /// PaymentSubTotal and RefundSubTotal back from detail, so both must be set first. For
        /// example, cash 100, Visa 50 and cash refund -20 give PaymentSubTotal 150, RefundSubTotal
        /// -20 and SubTotal 130.
        /// </summary>
        public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
        {
            // Each method subtotal adds the negative refund to the payment, e.g. cash 100 and
            // refund -20 give 80.
            detail[Field.Payments.CashSubTotal] = (decimal)detail[Field.Payments.CashPaymentDetail] + (decimal)detail[Field.Payments.CashRefundDetail];
            detail[Field.Payments.CheckSubTotal] = (decimal)detail[Field.Payments.CheckPaymentDetail] + (decimal)detail[Field.Payments.CheckRefundDetail];
            detail[Field.Payments.VisaSubTotal] = (decimal)detail[Field.Payments.VisaPaymentDetail] + (decimal)detail[Field.Payments.VisaRefundDetail];
            detail[Field.Payments.MCSubTotal] = (decimal)detail[Field.Payments.MCPaymentDetail] + (decimal)detail[Field.Payments.MCRefundDetail];
            detail[Field.Payments.AmexSubTotal] = (decimal)detail[Field.Payments.AmexPaymentDetail] + (decimal)detail[Field.Payments.AmexRefundDetail];
            detail[Field.Payments.DiscoverSubTotal] = (decimal)detail[Field.Payments.DiscoverPaymentDetail] + (decimal)detail[Field.Payments.DiscoverRefundDetail];
            detail[Field.Payments.GCSubTotal] = (decimal)detail[Field.Payments.GCPaymentDetail] + (decimal)detail[Field.Payments.GCRefundDetail];
            // Third-party gift certificates are netted apart from house gift certificates,
            // following the SubType split in the query.
            detail[Field.Payments.ThirdPartyGCSubTotal] = (decimal)detail[Field.Payments.ThirdPartyGCPaymentDetail] + (decimal)detail[Field.Payments.ThirdPartyGCRefundDetail];
            // No direct deposit refund column exists, so the subtotal is the payment amount.
            detail[Field.Payments.DDSubTotal] = (decimal)detail[Field.Payments.DDPaymentDetail];
            // The Other net covers every account the query routes into the Other columns,
            // including PrePaid and credit cards of subtype Other.
            detail[Field.Payments.OtherSubTotal] = (decimal)detail[Field.Payments.OtherPaymentDetail] + (decimal)detail[Field.Payments.OtherRefundDetail];
            // Sums ten payment columns, including direct deposit.
            detail[Field.Payments.PaymentSubTotal] = (decimal)detail[Field.Payments.CashPaymentDetail] + (decimal)detail[Field.Payments.CheckPaymentDetail] + (decimal)detail[Field.Payments.VisaPaymentDetail] + (decimal)detail[Field.Payments.MCPaymentDetail] + (decimal)detail[Field.Payments.AmexPaymentDetail] + (decimal)detail[Field.Payments.DiscoverPaymentDetail] + (decimal)detail[Field.Payments.GCPaymentDetail] + (decimal)detail[Field.Payments.ThirdPartyGCPaymentDetail] + (decimal)detail[Field.Payments.DDPaymentDetail] + (decimal)detail[Field.Payments.OtherPaymentDetail];
            // Sums nine refund columns, one fewer than payments because direct deposit has no
            // refund column.
            detail[Field.Payments.RefundSubTotal] = (decimal)detail[Field.Payments.CashRefundDetail] + (decimal)detail[Field.Payments.CheckRefundDetail] + (decimal)detail[Field.Payments.VisaRefundDetail] + (decimal)detail[Field.Payments.MCRefundDetail] + (decimal)detail[Field.Payments.AmexRefundDetail] + (decimal)detail[Field.Payments.DiscoverRefundDetail] + (decimal)detail[Field.Payments.GCRefundDetail] + (decimal)detail[Field.Payments.ThirdPartyGCRefundDetail] + (decimal)detail[Field.Payments.OtherRefundDetail];
            // Net for the period: payments plus the negative refunds.
            detail[Field.Payments.SubTotal] = (decimal)detail[Field.Payments.PaymentSubTotal] + (decimal)detail[Field.Payments.RefundSubTotal];

            // Calculated fields are filled in before the base call so the base handling already
            // sees them.
            base.Detail(report, group, detail);
        }

        /// <summary>
        /// Runs at the start of the report with the report-level dictionary. It writes the range
        /// text under _dateRangeDescriptor, so a nested report with a level keeps its own range
        /// field apart from the template one.
        /// </summary>
        public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.BeginReport(report);

            // Set after base.BeginReport so the base call does not overwrite the range text.
            report[_dateRangeDescriptor] = GetRange();
        }
    }
}
