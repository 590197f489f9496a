/*
 * Builds the advance deposit detail report for one property as of EndDate. GetData runs one
 * generated SQL query, then RemoveBadRows drops group account rows and matched refund or void
 * pairs from the result in memory. GenerateSql assembles that query from the grouping, the revenue
 * recognition option, an optional reservation status filter and the just-today switch. For each
 * payment the query works out how much of it is unused deposit against the revenue already due.
 * The overrides FormatField, Detail, EndGroup and EndReport fill the computed description and
 * advance deposit fields that DefineFields registers, and shape how values print.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	public class AdvanceDepositDetail : PmsReportBase
	{
		#region GroupBy Enum
		/// <summary>
		/// Selects the group header expression built in GenerateSql, and the Name attribute holds
		/// the label, so Invoice is shown as "Reservation". Transaction is the first member, so it
		/// is the value an unset _groupBy holds.
		/// </summary>
		public enum GroupBy
		{
			[Name("Transaction Type")]			Transaction,
			[Name("Reservation")]				Invoice,
			[Name("None")]						None
		}
		#endregion

		#region Constructors, Private Fields and Properties
		//********************************************************************

		private readonly RevenueRecognizeOption _recognize;
		private readonly GroupBy _groupBy;
		/// <summary>
		/// When true, only transactions inserted on EndDate itself count; otherwise every
		/// transaction up to the end of EndDate counts.
		/// </summary>
		private readonly bool _isJustToday;

		//********************************************************************
		public AdvanceDepositDetail()
		{
			// The parameterless form sets no state, so _groupBy stays GroupBy.Transaction and
			// _isJustToday stays false.
			DefineFields();
		}
		//********************************************************************
		public AdvanceDepositDetail(State state, DatePair[] dates, GroupBy groupBy, bool isJustToday)
			: base(state, dates)
		{
			// The recognition option is read from the accounting settings in state rather than
			// passed in, and GetData(object) reuses it.
			_recognize = state.Accounting.RevenueRecognized;
			_groupBy = groupBy;
			_isJustToday = isJustToday;
			DefineFields();
		}
		#endregion

		#region DefineFields
		//********************************************************************
		private void DefineFields()
		{
			DefineFrameworkField(Field.Template.Description, TemplateType.Report_Payments_ADDetail.GetValue());
			DefineFrameworkField(Field.Template.Filter, "All");
			// Selected fields are read from the query's result columns; Computed ones are filled
			// by the overrides further down.
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineFields(FieldType.Details, PopulationType.Selected, Field.Date, Field.Customer.FullName, Field.Payments.Note, Field.Payments.AccountName,
						 Field.Payments.AccountDisplayNumber, Field.Payments.AccountType, Field.Payments.PaymentAmount, Field.Sales.CheckOutDate,
						 Field.Sales.CreditCardTransactionId, Field.Sales.CreditCardAuthorizationCode, Field.Sales.CreditCardBatchId, Field.Payments.TransactionType,
						 Field.Sales.ConfirmationNum, Field.Sales.CheckInDate, Field.Sales.AmountDue, Field.Sales.DepositPrevious, Field.Sales.TransactionId, Field.Sales.ID,
						 Field.Sales.Deposit, Field.Payments.UnUsedDepositOnPayment, Field.Payments.UsedDepositOnPayment, Field.Sales.DepositUsed, Field.Sales.DepositUnused);
			// Description and AdvancedDeposit are set per row in Detail, the subtotal in EndGroup
			// and the total in EndReport.
			DefineFields(FieldType.Details, PopulationType.Computed, Field.Payments.Description);
			DefineFields(FieldType.Details, PopulationType.Computed, Field.Payments.AdvancedDeposit);
			DefineFields(FieldType.Group, PopulationType.Computed, Field.Payments.AdvancedDepositSubTotal);

			DefineFields(FieldType.Report, PopulationType.Computed, Field.Payments.AdvancedDepositTotal);

			// Each pair sums a detail column into a group subtotal and a report total; the
			// unused-deposit sums are what EndGroup and EndReport copy into the advance deposit
			// subtotal and total.
			GroupDecimalAggregate(Field.Payments.SubTotal, Field.Payments.PaymentAmount);
			ReportDecimalAggregate(Field.Payments.Total, Field.Payments.PaymentAmount);

			GroupDecimalAggregate(Field.Payments.UnUsedDepositOnPaymentSubTotal, Field.Payments.UnUsedDepositOnPayment);
			ReportDecimalAggregate(Field.Payments.UnUsedDepositOnPaymentTotal, Field.Payments.UnUsedDepositOnPayment);
			GroupDecimalAggregate(Field.Payments.UsedDepositOnPaymentSubTotal, Field.Payments.UsedDepositOnPayment);
			ReportDecimalAggregate(Field.Payments.UsedDepositOnPaymentTotal, Field.Payments.UsedDepositOnPayment);
		}
		#endregion

		#region SetReportLoggingInformation, GetData Overloads and Support Methods
		//********************************************************************
		public override void SetReportLoggingInformation()
		{
			// Base entries come first, then the three settings that shape the query, stored as
			// strings.
			base.SetReportLoggingInformation();
			Parameters["Recognize"] = _recognize.ToString();
			Parameters["GroupBy"] = _groupBy.ToString();
			Parameters["IsJustToday"] = _isJustToday.ToString();
		}
		//********************************************************************
		public override DataTable[] GetData(object parameter)
		{
			// The framework entry ignores its argument: it uses the stored recognition option,
			// applies no reservation status filter and keeps the ORDER BY.
			return GetData(_recognize, null, false);
		}
		//********************************************************************
		public DataTable[] GetData(RevenueRecognizeOption recognize, ReservationBalance.Status? type, bool internalSql)
		{
			// @ToDate takes GetEndOfDay(EndDate) and @StartToDate is EndDate with its time
			// removed, so a just-today run spans that one day; @PAID limits the query to the
			// property's portal account.
			var sql = GenerateSql(recognize, type, internalSql);
			var table = ClientBusinessProcess.FreeQuery(sql, Timeout,
														DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)),
														DbParam.DateTimeIn("@StartToDate", EndDate.Date),
														DbParam.IntegerIn("@PAID", Property.PortalAccountID));

			// RemoveBadRows runs a query of its own with the same @ToDate and @PAID values and
			// edits table in place.
			RemoveBadRows(table);

			return (new[] { table });
		}
		/// <summary>
		/// Takes the table and removes rows based on the following criteria:
		/// 1) Group Advance Deposits Account
		/// 2) Removal of pairs of PaymentNegation and Refund transactions
		/// </summary>
		/// <param name="table"></param>
		protected void RemoveBadRows(DataTable table)
		{
			var transactionIDs = new List<double>();
			foreach (DataRow row in table.Rows)
			{
				var transactionID = (double)row[Field.Sales.TransactionId.Field];
				transactionIDs.Add(transactionID);
			}

			// Finds each successful committed Refund or Void inserted by @ToDate whose
			// ReferencingTransactionID meta attribute names a transaction P, also inserted by
			// @ToDate, of exactly the opposite amount; e.g. a Refund of -50 referencing a payment
			// of 50 yields the pair (refund ID, payment ID). The meta value is a string, hence the
			// cast to FLOAT to match P.ID.
			var junkRows = ClientBusinessProcess.FreeQuery( @"
SELECT
    R.ID AS ID1, 
    P.ID AS ID2
  FROM 
    Transactions r 
    JOIN MetaAttributes M
      ON R.ID = M.RecordID 
      AND M.Category = 'Transactions'
      AND M.Name = 'ReferencingTransactionID'
      AND (R.Type = 'Refund' OR R.Type = 'Void')
      AND R.Status = 'Success'
      AND R.Event = 'Commit'
      AND R.InsertDate <= @ToDate
    JOIN Transactions P
      ON CAST(M.StringValue AS FLOAT) = P.ID
      AND P.InsertDate <= @ToDate
      AND P.Amount = -R.Amount
    WHERE r.PAID=@PAID 
    ORDER BY R.ID ",
				Timeout, 
				DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)), 
				DbParam.IntegerIn("@PAID", Property.PortalAccountID) );

			// Both IDs of every pair go into one list, so the payment and its reversal both leave
			// the report.
			var pairsToCheck = new List<double>();

			foreach (DataRow row in junkRows.Rows)
			{
				pairsToCheck.Add((double)row["ID1"]);
				pairsToCheck.Add((double)row["ID2"]);
			}

			// Walks backwards so RemoveAt only shifts rows already visited; a forward loop would
			// skip the row after each removal.
			for (var x = table.Rows.Count - 1; x >= 0; x--)
			{
				var row = table.Rows[x];

				// Transaction IDs come back from SQL as FLOAT, hence the double cast; AccountType
				// holds the PaymentAccounts Type text, which is compared with the enum name.
				var accountType = (string)row[Field.Payments.AccountType.DbColumn];
				var transactionID = (double)row[Field.Sales.TransactionId.Field];

				// Group account payments are dropped whether or not they belong to a pair.
				if (accountType == PaymentAccountBase.PaymentAccountType.GroupAccount.ToString() ||
					pairsToCheck.Contains(transactionID))
				{
					table.Rows.RemoveAt(x);
				}
			}
		}
		//********************************************************************
		public string GenerateSql(RevenueRecognizeOption recognize, ReservationBalance.Status? type, bool internalSql)
		{
			#region GroupBySql Setup
			string groupBySql;

			// The chosen expression becomes the first column, the group key, and with ORDER BY 1
			// it keeps each group's rows together.
			switch (_groupBy)
			{
				case GroupBy.None:
					// A quoted SQL literal, so every row falls into one group.
					groupBySql = "'All Advance Deposits'";
					break;
				case GroupBy.Invoice:
					// Groups by the confirmation number column from the LIIT subquery.
					groupBySql = string.Format("LIIT.{0}", Field.Sales.ConfirmationNum);
					break;
				default:
					// Account SubType plus Type, with '_NotCreditCard' in place of a null SubType;
					// e.g. a null SubType with Type 'Check' gives '_NotCreditCardCheck', which
					// FormatField prints as 'Check'.
					groupBySql = string.Format("COALESCE(A.SubType, '_NotCreditCard') + A.Type");
					break;
			}
			#endregion

			#region RevSql
			// With EachNight, AmountDue per invoice is the sum of Amount plus Tax over its
			// non-deleted line items dated before @ToDate. Any other option joins a single
			// constant row of 0 on the 'join' JoinField that LIIT emits for every row, so
			// AmountDue is 0 and, unless earlier transactions net negative, each payment counts in
			// full as unused deposit.
			var revSql = string.Format(recognize == RevenueRecognizeOption.EachNight
									   ? "(SELECT SUM(Amount + Tax) AS {0}, InvoiceID FROM LineItems WHERE PAID=@PAID AND Status != 'DELETED' AND Date < @ToDate GROUP BY InvoiceID) AS RevLI ON RevLI.InvoiceID = LIIT.{1}"
									   : "(SELECT 0 AS {0}, 'join' AS Joinfield FROM DUAL) AS RevLI ON RevLI.Joinfield = LIIT.JoinField", Field.Sales.AmountDue, Field.Sales.ID);
			#endregion

			#region ReservationSql
			// Reservation Status Filter
			var whichReservationSql = "";
			// A null type, as GetData(object) passes, leaves reservations unfiltered; the WHERE
			// lands after RevLI's join in the innermost query.
			if (type == ReservationBalance.Status.Departed)
			{
				whichReservationSql = string.Format("WHERE LIIT.{0} < @ToDate", Field.Sales.CheckOutDate);
			}
			else if (type == ReservationBalance.Status.InHouse)
			{
				// In house means @ToDate falls between check-in and check-out, with both ends
				// included.
				whichReservationSql = string.Format("WHERE LIIT.{0} <= @ToDate AND LIIT.{1} >= @ToDate", Field.Sales.CheckInDate, Field.Sales.CheckOutDate);
			}
			else if (type == ReservationBalance.Status.Future)
			{
				whichReservationSql = string.Format("WHERE LIIT.{0} > @ToDate", Field.Sales.CheckInDate);
			}
			#endregion

			#region OrderBySql
			// Sorts by group header, transaction date and customer name; internalSql drops the
			// clause.
			var orderbySql = internalSql ? "" : "ORDER BY 1, 2, 3";
			#endregion

			#region DayEndSql
			// Applied through placeholder {28} to T1, the payment rows, and to T3, the deposit
			// total.
			var dayEndSql = _isJustToday ? " BETWEEN @StartToDate AND @ToDate" : " <= @ToDate";
			#endregion

			#region Sql
			// Placeholders 0 to 22 are field column names, 23 to 26 the fragments above, 27 the
			// batch ID column and 28 the date condition. The innermost query gives each committed
			// payment T1 on a Reservation or Group invoice that has an active Room line item dated
			// on or after @StartToDate, left-joined to every earlier transaction T2 on that
			// invoice. The middle query sums T2 into DepositPrevious, computes
			// UnUsedDepositOnPayment and Deposit (the invoice's transaction total), and keeps only
			// rows where the payment exceeds what is still due. The outer query derives
			// UsedDepositOnPayment, DepositUsed and DepositUnused.
			var sql = string.Format(@"
SELECT 
    {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {27}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, {7} - {19} AS {20},
    CASE
      WHEN
          {18} < {14}
        THEN
          {18}
        ELSE
          {14}
      End AS {21},
    CASE
      WHEN
          {18} >= {14}
        THEN
          {18} - {14}
        ELSE
          0
      End AS {22}
  FROM
  (
  SELECT
      {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {27}, {11}, {12}, {13}, {14}, SUM({15}) AS {15}, {16}, {17},
      CASE
        WHEN
            SUM({15}) > {14}
          THEN
            {7}
          ELSE
            {7} - ({14} - SUM({15}))
        END AS {19},
        (
          SELECT SUM(Amount)
            FROM
              Transactions T3
            WHERE
              T3.PAID = @PAID
              AND T3.ReferenceID = {17}
              AND T3.Status = 'Success'
              AND T3.Event = 'Commit'
              AND T3.ReferenceTable = 'Invoices'
              AND T3.Type <> 'Hold' AND T3.Type <> 'Authorization'
              AND T3.InsertDate {28}
        ) AS {18}
    FROM
      (
      SELECT
          {23} AS {0},
          CAST(CONVERT(varchar(10), T1.InsertDate, 101) AS DateTime) AS {1},
          LTRIM(RTRIM(COALESCE(U.FirstName, '') + ' ' + COALESCE(U.LastName, ''))) AS {2},
          COALESCE(A.Name, '') AS {3},
          COALESCE(A.DisplayAccountNumber, '') AS {4},
          COALESCE(A.Type, '') AS {5},
          COALESCE(T1.Notes, MA.StringValue, '') AS {6},
          COALESCE(T1.Amount, 0) AS {7},
          CAST(CONVERT(varchar(10), LIIT.{8}, 101) AS DateTime) AS {8},
          CAST(CONVERT(varchar(10), LIIT.{9} , 101) AS DateTime) AS {9},
          COALESCE(T1.CreditCardTransactionId, '') AS {10},
          COALESCE(MA2.StringValue, '') AS {27},
          COALESCE(T1.AuthorizationCode, '') AS {11},
          COALESCE(T1.Type, '') AS {12},
          COALESCE(LIIT.{13}, '') AS {13},
          COALESCE(RevLI.{14}, 0) AS {14},
          COALESCE(T2.Amount, 0) AS {15},
          T1.ID AS {16},
          LIIT.{17} AS {17}
        FROM
          (
          SELECT
              'join' AS JoinField,
              I.ID AS {17},
              I.CheckInDate AS {8},
              I.CheckOutDate AS {9},
              I.ConfirmationNumber AS {13}
            FROM
              LineItems LI
            JOIN
              Invoices I
                ON LI.InvoiceID = I.ID
                AND I.Status in ('Pending', 'CheckedIn', 'Confirmed', 'CheckedOut', 'Group')
                AND I.Type in ('Reservation', 'Group')
                AND LI.Status = 'Active'
                AND LI.Type = 'Room'
                AND LI.Date >= @StartToDate
                AND LI.PAID = @PAID
            GROUP BY
              I.ID,
              I.CheckInDate,
              I.CheckOutDate,
              I.ConfirmationNumber
          ) AS LIIT
        INNER JOIN
          Transactions T1
            ON LIIT.{17} = T1.ReferenceID
            AND T1.PAID = @PAID
            AND T1.Status = 'Success'
            AND T1.Event = 'Commit'
            AND T1.ReferenceTable = 'Invoices'
            AND T1.Type <> 'Hold' AND T1.Type <> 'Authorization'
            AND T1.InsertDate {28}
        INNER JOIN
          PaymentAccounts A
            ON T1.PaymentAccountID = A.ID
            AND A.TYPE != 'DirectDeposit'
            AND A.ReferenceTable in ('Users', 'Companies')
        LEFT JOIN
          MetaAttributes MA
            ON T1.ID = MA.RecordID
            AND MA.Name = 'UserNotes'
        LEFT JOIN
          MetaAttributes MA2
            ON T1.ID = MA2.RecordID
            AND MA2.Name = 'IntuitBatchId'
        LEFT JOIN
          Users U 
            ON U.ID = A.ReferenceID
        LEFT JOIN
          Transactions T2
            ON T2.ReferenceID = T1.ReferenceID
            AND T2.Status = 'Success'
            AND T2.Event = 'Commit'
            AND T2.ReferenceTable = 'Invoices'
            AND T2.Type <> 'Hold'  AND T2.Type <> 'Authorization'
            AND T2.InsertDate < T1.InsertDate
        LEFT JOIN
          {24}
        {25}
      ) AS InnerSql
    GROUP BY
      {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {16}, {17}, {27}
    HAVING
      ({7} - ({14} - SUM({15}))) > 0
    ) OuterSql
  {26}",
								// List of Fields
								Field.GroupHeaderTitle.DbColumn, Field.Date.DbColumn, Field.Customer.FullName.DbColumn, Field.Payments.AccountName.DbColumn,
								Field.Payments.AccountDisplayNumber.DbColumn, Field.Payments.AccountType.DbColumn, Field.Payments.Note.DbColumn, Field.Payments.PaymentAmount.DbColumn,
								Field.Sales.CheckInDate.DbColumn, Field.Sales.CheckOutDate.DbColumn, Field.Sales.CreditCardTransactionId.DbColumn,
								Field.Sales.CreditCardAuthorizationCode.DbColumn, Field.Payments.TransactionType.DbColumn, Field.Sales.ConfirmationNum.DbColumn,
								Field.Sales.AmountDue.DbColumn, Field.Sales.DepositPrevious, Field.Sales.TransactionId, Field.Sales.ID, Field.Sales.Deposit,
								Field.Payments.UnUsedDepositOnPayment, Field.Payments.UsedDepositOnPayment, Field.Sales.DepositUsed.DbColumn, Field.Sales.DepositUnused.DbColumn,
								// Generated SQL
								groupBySql, revSql, whichReservationSql, orderbySql, Field.Sales.CreditCardBatchId, dayEndSql);
			#endregion

			// Worked through: with AmountDue 300, earlier transactions of 200 and a payment of
			// 150, 200 is not over 300, so UnUsedDepositOnPayment = 150 - (300 - 200) = 50 and
			// UsedDepositOnPayment = 100, and HAVING 50 > 0 keeps the row. With earlier
			// transactions of 100 the same payment gives -50 and is dropped; with 400 all 150 is
			// unused. DepositUsed is the smaller of Deposit and AmountDue, and DepositUnused is
			// any excess.
			return sql;
		}
		#endregion

		#region Overloaded Events
		//********************************************************************
		public override string FormatField(ReportFieldDescriptor field, object value)
		{
			// Descriptors are compared by reference. The group key loses the '_NotCreditCard' and
			// 'CreditCard' markers added by GenerateSql, e.g. '_NotCreditCardCash' prints as
			// 'Cash'.
			if ((object)field == Field.GroupHeaderTitle)
			{
				value = value.ToString().Replace("_NotCreditCard", "").Replace("CreditCard", "");
			}
			else if ((object)field == Field.Payments.PaymentAmount)
			{
				// A value printing as "0", such as the int 0 that Detail stores for
				// authorizations, shows blank; this test comes first because unboxing a boxed int
				// as decimal would throw.
				value = value.ToString() == "0" ? "" : ((decimal)value).FormatMoney();
			}
			else if ((object)field == Field.Date || (object)field == Field.Sales.CheckInDate || (object)field == Field.Sales.CheckOutDate)
			{
				// Dates arrive with the time already stripped by the query and print as
				// month/day/year.
				value = ((DateTime)value).ToString("MM/dd/yyyy");
			}
			return base.FormatField(field, value);
		}
		//********************************************************************
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group,
			Dictionary<ReportFieldDescriptor, object> detail)
		{
			// Negative amounts are labelled Refund, and AdvancedDeposit shows this payment's
			// unused deposit.
			detail[Field.Payments.PaymentType] = (decimal)detail[Field.Payments.PaymentAmount] < 0 ? "Refund" : "Payment";
			detail[Field.Payments.AdvancedDeposit] = detail[Field.Payments.UnUsedDepositOnPayment];
			// Authorization amounts are zeroed before base.Detail runs, so the base receives 0 in
			// place of the amount.
			if (detail[Field.Payments.TransactionType].ToString() == "Authorization")
			{
				detail[Field.Payments.PaymentAmount] = 0;
			}

			string name = (string)detail[Field.Payments.AccountName];
			string number = (string)detail[Field.Payments.AccountDisplayNumber];

			// Description depends on the type parsed from the AccountType string: the card name,
			// blank for cash, 'GC #' plus a numeric name, 'Check #' plus a numeric display number,
			// and otherwise the account name; e.g. check number '1042' gives 'Check #1042', while
			// a non-numeric number keeps the name.
			switch ((((string)detail[Field.Payments.AccountType]).ToEnum<PaymentAccountBase.PaymentAccountType>()))
			{
				case PaymentAccountBase.PaymentAccountType.CreditCard:
					detail[Field.Payments.Description] = name;
					break;
				case PaymentAccountBase.PaymentAccountType.Cash:
					detail[Field.Payments.Description] = "";
					break;
				case PaymentAccountBase.PaymentAccountType.GiftCertificate:
					if (name.IsInt())
					{
						name = "GC #" + name;
					}
					detail[Field.Payments.Description] = name;
					break;
				case PaymentAccountBase.PaymentAccountType.Check:
					if (number.IsInt())
					{
						name = "Check #" + number;
					}
					detail[Field.Payments.Description] = name;
					break;
				default:
					detail[Field.Payments.Description] = detail[Field.Payments.AccountName];
					break;
			}

			// Called last so the base receives the computed fields set above.
			base.Detail(report, group, detail);
		}
		//********************************************************************
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			base.EndGroup(report, group);
			// Copied after base.EndGroup so the unused-deposit subtotal is read as the base leaves
			// it; the advance deposit subtotal is that same sum.
			group[Field.Payments.AdvancedDepositSubTotal] = group[Field.Payments.UnUsedDepositOnPaymentSubTotal];
		}
		//********************************************************************
		public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.EndReport(report);
			// Same as in EndGroup, for the report-wide total.
			report[Field.Payments.AdvancedDepositTotal] = report[Field.Payments.UnUsedDepositOnPaymentTotal];
		}
		//********************************************************************
		public override void EndFramework(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.EndFramework(report);

			// The template end date is overwritten with the start date, so both show the same
			// value.
			report[Field.Template.EndDate] = report[Field.Template.StartDate];
		}
		#endregion
	}
}
