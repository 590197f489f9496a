/*
 * Builds an accounts-receivable or accounts-payable report from per-invoice revenue and payment
 * totals. The constructor stores the options and registers the report's template, group and detail
 * fields along with their group and report aggregates. GetData turns the same options into one SQL
 * query. It sums line items per invoice as revenue and committed, successful transactions per
 * invoice as payments, then joins the two sides. It labels each row with a status, filters rows by
 * balance and status, and orders them for grouping. FormatField, BeginFramework and EndFramework
 * adjust how dates appear on the rendered report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business.Properties;

namespace Norvedex.Pms.Business {
    public class AccountsReceivable: PmsReportBase {
        /// <summary>
        /// Statuses to keep; an empty list adds no status filter in GetData.
        /// </summary>
        private readonly IList<Status> _statuses;
        private readonly AccountsReceivableGrouping _grouping;
        private readonly RevenueRecognizeOption _recognize;
        /// <summary>
        /// True selects the receivable side, where revenue exceeds payments; false selects the
        /// payable side, where payments exceed revenue.
        /// </summary>
        private readonly bool _isReceivable;
        /// <summary>
        /// True limits revenue and payments to the FromDate to ToDate window and compares period
        /// amounts; false takes everything up to ToDate and compares running totals.
        /// </summary>
        private readonly bool _thisDateOnly;

        /// <summary>
        /// Registers fields for a receivable, day-grouped, through-date layout without setting any
        /// of the readonly options.
        /// </summary>
        public AccountsReceivable() {
            DefineFields(AccountsReceivableGrouping.Day, true, false);
        }

        public AccountsReceivable(State state, DatePair[] dates, AccountsReceivableGrouping grouping, IList<Status> statuses, bool isReceivable, bool thisDateOnly)
        : base(state, dates) {
            _grouping = grouping;
            _statuses = statuses;
            _isReceivable = isReceivable;
            _thisDateOnly = thisDateOnly;
            // Comes from the accounting settings rather than a parameter; GetData uses it to pick
            // which line-item date decides when revenue counts.
            _recognize = state.Accounting.RevenueRecognized;
            DefineFields(grouping, isReceivable, thisDateOnly);
        }
        public enum Status {
            /// <summary>
            /// Check out date is on or before T-Date
            /// </summary>
            [Name("Departed")]
            Departed,
            /// <summary>
            /// Check in date is today or past
            /// Check out date (after set to T-date 11:59:59 p.m.) is later than T-Date
            /// </summary>
            [Name("In House")]
            InHouse,
            /// <summary>
            /// Check in date is in the future
            /// </summary>
            [Name("Future")]
            Future,
            /// <summary>
            /// Invoice type equals RetailSale 
            /// </summary>
            [Name("Retail")]
            Retail,
        }
        /// <summary>
        /// Template fields are defined first, then the detail columns, then aggregates that refer
        /// back to those detail columns.
        /// </summary>
        private void DefineFields(AccountsReceivableGrouping grouping, bool isReceivable, bool thisDateOnly) {
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            DefineFrameworkField(Field.Template.Description, isReceivable ? TemplateType.Report_AccReceivable_AR.GetValue() : TemplateType.Report_AccReceivable_AP.GetValue());
            DefineFrameworkField(Field.Template.GroupBy, grouping.ToString());
            // Empty for a single-period report and "Through" otherwise; BeginFramework may
            // overwrite this when the first date pair is complete.
            DefineFrameworkField(Field.Template.DateSeparator, thisDateOnly? "" : "Through");
            DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);
            DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
            DefineFields(FieldType.Details, PopulationType.Selected, Field.Sales.ConfirmationNum, Field.Sales.PrimaryGuestName, Field.RevenueDetail, Field.TaxCollectedDetail, Field.Sales.Charges, Field.Sales.CheckInDate, Field.Sales.CheckOutDate, Field.Sales.AmountPaid, Field.Sales.BalanceDue, Field.Sales.AcctRec, Field.Sales.AcctPay);
            // Each call ties a group-level field to the detail column it aggregates, one call per
            // amount column.
            GroupDecimalAggregate(Field.Sales.BalanceDueSubTotal, Field.Sales.BalanceDue);
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            GroupDecimalAggregate(Field.Sales.SubTotalCharges, Field.Sales.Charges);
            GroupDecimalAggregate(Field.Sales.SubTotalAmountPaid, Field.Sales.AmountPaid);
            GroupDecimalAggregate(Field.Sales.AcctRecSubTotal, Field.Sales.AcctRec);
            GroupDecimalAggregate(Field.Sales.AcctPaySubTotal, Field.Sales.AcctPay);

            // The same detail columns are registered again, this time for report-level totals.
            ReportDecimalAggregate(Field.Sales.BalanceDueTotal, Field.Sales.BalanceDue);
            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.Sales.TotalCharges, Field.Sales.Charges);
            ReportDecimalAggregate(Field.Sales.TotalAmountPaid, Field.Sales.AmountPaid);
            ReportDecimalAggregate(Field.Sales.AcctRecTotal, Field.Sales.AcctRec);
            ReportDecimalAggregate(Field.Sales.AcctPayTotal, Field.Sales.AcctPay);
            // ReSharper restore DoNotCallOverridableMethodsInConstructor
        }

        /// <summary>
        /// Records each option as text for report logging, with statuses joined into a
        /// comma-separated list.
        /// </summary>
        public override void SetReportLoggingInformation() { 
            base.SetReportLoggingInformation();
            Parameters["Grouping"] = _grouping.ToString();
            Parameters["Statuses"] = _statuses.CommaSeparatedList();
            Parameters["IsReceivable"] = _isReceivable.ToString();
            Parameters["ThisDateOnly"] = _thisDateOnly.ToString();
            Parameters["Recognize"] = _recognize.ToString();
        }
        public override DataTable[] GetData(object parameter) { 
            // Status grouping and any unlisted grouping fall back to this column or alias; the
            // ORDER BY key is chosen after the switch.
            var groupByProperty = Field.Sales.CheckInDate.DbColumn;   
            switch (_grouping) {
                case AccountsReceivableGrouping.Day:
                    // CONVERT style 107 yields "Mar 05, 2014", and its last nine characters " 05,
                    // 2014" follow the full month name, giving "March 05, 2014".
                    groupByProperty = string.Format("DATENAME(MM, {0}) + RIGHT(CONVERT(VARCHAR(12), {0}, 107), 9)", Field.Sales.CheckInDate.DbColumn);
                    break;
                case AccountsReceivableGrouping.Month:
                    // Gives "March 2014"; rows are ordered by the check-in date, so months come
                    // out in calendar order.
                    groupByProperty = string.Format("DATENAME(MM, {0}) + ' ' + CAST(YEAR({0}) AS VARCHAR(4))", 
                        Field.Sales.CheckInDate.DbColumn);
                    break;
                case AccountsReceivableGrouping.Year:
                    // Groups by the four-digit year as text, for example "2014".
                    groupByProperty = string.Format("CAST(YEAR({0}) AS VARCHAR(4))", Field.Sales.CheckInDate.DbColumn);
                    break;
                case AccountsReceivableGrouping.Status:
                    // Refers to the Status alias computed in the inner query, so the outer SELECT
                    // can use it directly.
                    groupByProperty = "Status";
                    break;
            }
            // Date groupings are ordered by the check-in date itself so groups come out in
            // calendar order; status grouping orders by its label.
            var orderByProperty = _grouping == AccountsReceivableGrouping.Status ? groupByProperty : Field.Sales.CheckInDate.DbColumn;

            // Value of the receivable column. With thisDateOnly it is the period difference on
            // both report types; otherwise receivable reports show RevenueTotal - PaymentTotal and
            // payable reports show 0. Example: revenue 500 and payments 200 on a receivable report
            // give 300.
            var sqlAccount = _thisDateOnly ? "RevenuePeriod - PaymentPeriod" : _isReceivable? "RevenueTotal - PaymentTotal" : "0";
            // Mirrors the receivable column: payable reports without thisDateOnly show
            // PaymentTotal - RevenueTotal, so payments 200 and revenue 150 give 50, while
            // receivable reports show 0.
            var sqlAll = _thisDateOnly ? "PaymentPeriod - RevenuePeriod" : !_isReceivable? "PaymentTotal - RevenueTotal" : "0";

            // Applied both to the revenue date column and to transaction insert dates, so both
            // sides use the same window.
            var sqlDateOperator = _thisDateOnly ? "BETWEEN @FromDate AND @ToDate" : "<= @ToDate";

            var revenueDateColumn = GetRevenueDateColumn(_recognize);
            // LEFT keeps every invoice with revenue even when it has no payments; RIGHT keeps
            // every invoice with payments even when it has no revenue. This is why the inner
            // SELECT uses ISNULL to fall back from one side to the other.
            var direction = _isReceivable ? "LEFT" : "RIGHT";
            // Keeps only invoices with an outstanding balance in the chosen direction; with
            // thisDateOnly, any invoice with revenue or payments in the period is kept.
            var whereSql = _thisDateOnly ? "RevenuePeriod > 0 OR PaymentPeriod > 0" : _isReceivable ? "RevenueTotal > PaymentTotal" : "RevenueTotal < PaymentTotal";
            // The balance condition is wrapped in parentheses before the AND, so its OR in the
            // thisDateOnly case does not bind with the status test.
            if (_statuses.Count > 0) {
                whereSql = "(" + whereSql + ") AND Status IN (";
                var first = true;
                foreach (var status in _statuses) {
                    if (first) {
                        first = false;
                    }
                    else {
                        whereSql += ", ";
                    }
                    // Labels must match the CASE in the SQL: InHouse becomes 'In House' with a
                    // space, and the other statuses use the enum name as is.
                    whereSql += "'" + (status == Status.InHouse ? "In House" : status.ToString()) + "'";
                }
                whereSql += ")";
            }

            // Order inside the status CASE matters. Retail invoices match first; then a check-out
            // on or before ToDate means Departed; then a later check-in, or no revenue row at all,
            // means Future; anything left is In House. BalanceDue is always the total difference,
            // while AcctRec and AcctPay come from the expressions chosen above. Placeholder 17 is
            // the revenue date column and 15 is the date operator.
            var sql = string.Format(@"
SELECT
    {0} AS {1},
    {2},
    {3},
    {4},
    {5},
    {6},
    {7},
    {8},
    {9},
    {10},
    {11} AS {12},
    {13} AS {14},
    RevenueTotal, RevenuePeriod, PaymentTotal, PaymentPeriod
  FROM
    (
     SELECT
        CASE
          WHEN Revenue.Type = 'RetailSale' THEN 'Retail'
          WHEN ISNULL(Revenue.CheckOutDate, Payment.CheckOutDate) <= @ToDate THEN 'Departed' 
          WHEN ISNULL(Revenue.CheckInDate,Payment.CheckInDate) > @ToDate OR Revenue.CheckinDate IS NULL THEN 'Future'
          ELSE 'In House'
        END AS Status,
        ISNULL(Revenue.ConfirmationNumber, Payment.ConfirmationNumber) AS {2},
        ISNULL(Revenue.GuestName, Payment.GuestName) AS {3},
        ISNULL(RevenueAmount, 0) AS {4},
        ISNULL(RevenueTax, 0) AS {5},
        ISNULL(RevenueTotal, 0) AS {6},
        ISNULL(Revenue.CheckInDate, Payment.CheckInDate) AS {7},
        ISNULL(Revenue.CheckOutDate, Payment.CheckOutDate) AS {8},
        ISNULL(PaymentTotal, 0) AS {9},
        ISNULL(RevenuePeriod, 0) AS RevenuePeriod,
        ISNULL(RevenueTotal, 0) AS RevenueTotal,
        ISNULL(PaymentPeriod, 0) AS PaymentPeriod,
        ISNULL(PaymentTotal, 0) AS PaymentTotal,
        ISNULL(RevenueTotal, 0) - ISNULL(PaymentTotal, 0) AS {10}
      FROM
          (
          SELECT
              I.ID,
              I.ConfirmationNumber,
              I.CheckInDate,
              I.CheckOutDate,
              I.Type AS Type,
              U.LastName + ', ' + U.FirstName AS GuestName,
              SUM(Amount) AS RevenueAmount,
              SUM(Tax) AS RevenueTax,
              SUM(Amount + Tax) AS RevenueTotal,
              SUM
                 (
                 CASE 
                   WHEN {17} {15} THEN LI.Amount + LI.Tax
                   ELSE 0
                 END
                 ) AS RevenuePeriod
            FROM
                LineItems LI
            JOIN
                Invoices I
              ON
                LI.PAID = @PAID
                AND I.ID = LI.InvoiceId
                AND LI.Type <> 'Markup'
                AND LI.Status = 'Active'
                AND {17} {15}
            JOIN
                Users U
              ON
                I.PrimaryContactID = U.ID
            GROUP BY
              I.ID,
              I.ConfirmationNumber,
              I.Type,
              I.CheckInDate,
              I.CheckOutDate,
              U.LastName, 
              U.FirstName
          ) Revenue
      {16} JOIN
          (
          SELECT
              SUM(T.Amount) PaymentTotal,
              SUM(CASE WHEN T.InsertDate {15} THEN Amount ELSE 0 END) PaymentPeriod,
              I2.ID AS ReferenceID,
              I2.CheckInDate,
              I2.CheckOutDate,
              I2.ConfirmationNumber,
              U2.LastName + ', ' + U2.FirstName AS GuestName
            FROM
                Transactions T
              JOIN
                  PaymentAccounts PA
                ON
                  T.PAID = @PAID
                  AND T.PaymentAccountID = PA.ID
                  AND T.Event = 'Commit'
                  AND T.Status = 'Success'
                  AND PA.Role <> 'BeCommissions'
                  AND T.Type <> 'Authorization'
                  AND T.InsertDate {15}
              JOIN
                  Invoices I2
                ON
                  I2.ID = t.ReferenceID
              JOIN
                  Users U2
                ON
                  U2.ID = I2.PrimaryContactID
            GROUP BY
              I2.ID,
              I2.CheckInDate,
              I2.CheckOutDate,
              I2.ConfirmationNumber,
              U2.LastName,
              U2.FirstName
          ) Payment
        ON
          Payment.ReferenceID = Revenue.ID 
    ) X
    WHERE {18}
    ORDER BY {19}
", 
                groupByProperty,
                Field.GroupHeaderTitle.DbColumn,
                Field.Sales.ConfirmationNum.DbColumn,
                Field.Sales.PrimaryGuestName.DbColumn,
                Field.RevenueDetail.DbColumn,
                Field.TaxCollectedDetail.DbColumn,
                Field.Sales.Charges.DbColumn,
                Field.Sales.CheckInDate.DbColumn,
                Field.Sales.CheckOutDate.DbColumn,
                Field.Sales.AmountPaid.DbColumn,
                Field.Sales.BalanceDue.DbColumn,
                sqlAccount,
                Field.Sales.AcctRec.DbColumn,
                sqlAll,  
                Field.Sales.AcctPay.DbColumn,
                sqlDateOperator,
                direction,
                revenueDateColumn,
                whereSql,
                orderByProperty);

            var parameters = new DbParamCollection();
            parameters.CreateStringParameter("@Deleted", Invoice.InvoiceStatus.Deleted);
            parameters.CreateStringParameter("@Cancelled", Invoice.InvoiceStatus.Cancelled);
            parameters.CreateStringParameter("@Group", Invoice.InvoiceStatus.Group);
            parameters.CreateStringParameter("@Active", LineItem.LineItemStatus.Active);
            parameters.CreateStringParameter("@Markup", LineItem.LineItemType.Markup);
            parameters.CreateStringParameter("@Invoices", EntityTypeMap.GetTableNameByEntityType(typeof (Invoice)));
            parameters.CreateDateTimeParameter("@FromDate", StartDate.Date);
            // The value from GetEndOfDay serves as the upper date bound and also as the cut-off in
            // the status CASE.
            parameters.CreateDateTimeParameter("@ToDate", GetEndOfDay(EndDate));
            // Both the line-item side and the transaction side filter on this portal account id.
            parameters.CreateIntegerParameter("@PAID", Property.PortalAccountID);
            // The whole result is returned as a single table.
            var data = ClientBusinessProcess.FreeQuery(sql, Timeout, parameters.ToArray());
            return new[] { data };

        }
        public override string FormatField(ReportFieldDescriptor field, object value) { 
            if (field.In(Field.Sales.CheckInDate, Field.Sales.CheckOutDate)) {
                // The value is turned into text, parsed back into a date and reformatted, so a
                // check-in on 5 March 2014 shows as 03/05/2014.
                value = value.ToString().ParseDateTimeInvariant().ToString("MM/dd/yyyy");
            }
            return base.FormatField(field, value);
        }
        public override void BeginFramework(System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> report) {
            base.BeginFramework(report);
            if (Dates[0].StartDate.HasValue && Dates[0].EndDate.HasValue) {
                // A single-day range gets no separator, and any longer range gets " - ".
                report[Field.Template.DateSeparator] = Dates[0].StartDate.Value.Date == Dates[0].EndDate.Value.Date ? "" : " - ";
            }
        }
        public override void EndFramework(System.Collections.Generic.Dictionary<ReportFieldDescriptor, object> report) {
            base.EndFramework(report);
            // ToShortDateString uses the current culture's short date pattern.
            report[Field.Template.EndDate] = EndDate.ToShortDateString();
        }

    }
}
