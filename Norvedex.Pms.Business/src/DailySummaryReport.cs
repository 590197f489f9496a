/*
 * Builds a one-day summary report for one property: sales by category and channel, payments by
 * tender, room-night and occupancy figures, and deposit, receivable and liability totals. The
 * constructors declare the report's fields in two groups: those read straight from query columns
 * and those worked out later. GetData runs one parameterized SQL statement for each entry in
 * Dates, and each statement returns a single-row table whose column names are the fields' DbColumn
 * values. EndReport then fills the computed fields from those selected values and from invoices
 * and transactions loaded for the report date. EndFramework sets the end date on the framework.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Both End overrides index Dates with CurrentDataSet, so they must run while it points at a
	/// valid entry; GetData leaves it at -1, which would fail that array index.
	/// </summary>
	public class DailySummaryReport : PmsReportBase
	{
		/// <summary>
		/// Report day; the SQL window and both EndReport loops are all anchored on it.
		/// </summary>
		readonly DateTime _date;
		/// <summary>
		/// Passed to the invoice revenue and payments-due calls in EndReport, and supplies the
		/// accounting setting for the invoice query; the parameterless constructor leaves it null.
		/// </summary>
		readonly State _state;
		/// <summary>
		/// Read once at construction. When false, out-of-service room nights are taken out of the
		/// occupancy denominator.
		/// </summary>
		readonly bool _useOutOfService;

		/// <summary>
		/// Only declares the fields, so the date and state stay at their defaults.
		/// </summary>
		public DailySummaryReport() 
		{
			DefineFields();
		}

		/// <summary>
		/// The base receives the same state and date; the local copies are what GetData and
		/// EndReport actually use.
		/// </summary>
		public DailySummaryReport(State state, DateTime date) : base(state, date)
		{
			_state = state;
			_date = date;

			// Copied now, so a later change to the server setting does not affect a report that
			// has already been built.
			_useOutOfService = state.Server.RepSettingUseOutOfService;

			DefineFields();

		}

		/// <summary>
		/// Fields marked Selected match columns aliased in the GetData SQL. Fields marked Computed
		/// are the ones that EndReport assigns. Moving a field between the two lists means changing
		/// the query or EndReport to match.
		/// </summary>
		private void DefineFields()
		{
			// Template
			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Summary_Summary));

			// Filled in EndReport only when the current Dates entry has an end date.
			DefineField(FieldType.Framework, PopulationType.Computed, Field.Template.RangeEnd);

			// Each of these fields needs a matching column alias in the query; for example,
			// GroupPayIns is column {50} and VoidPayments is {51}.
			DefineFields(FieldType.Framework, PopulationType.Selected,
				// Sales Costs
				Field.TotalSales,
				Field.ValueRoomSales,
				Field.ValueLodgingPackages,
				Field.ValueAddOnPackages,
				Field.ValueExtras,
				Field.Sales.GiftCertificatesSales,
				Field.Sales.PmsSales,
				Field.Sales.MelleRixBookingEngineSales,
				Field.Sales.WebervationsSales,
				Field.Sales.IxlaLiaComSales,

				// Payments
				Field.Payments.CashPaymentSubTotal,
				Field.Payments.CheckPaymentSubTotal,
				Field.Payments.VisaPaymentSubTotal,
				Field.Payments.MCPaymentSubTotal,
				Field.Payments.AmexPaymentSubTotal,
				Field.Payments.DiscoverPaymentSubTotal,
				Field.Payments.GCPaymentSubTotal,
				Field.Payments.DDSubTotal,
				Field.Payments.OtherPaymentSubTotal,
				Field.Sales.RefundsPayed,
				Field.Payments.Total,
				Field.Payments.DiscoverTotal,

				Field.RoomNightsOccupied,
				Field.RoomNightsOutofService,
				Field.RoomNightsPossible,
				Field.AverageRateTotal,
				Field.Sales.NumberOfGuests,
				Field.Sales.TotalRoomsSold,
				Field.Sales.TotalRoomNightsSold,
				Field.AverageReservationValueTotal,
				Field.Payments.PrePaidPaymentSubTotal,
				Field.Sales.PrePaidSales,
				GroupPayIns,
				Field.Sales.VoidPayments
				);

			// None of these fields has a query column; EndReport writes a value for each of them.
			DefineFields(FieldType.Framework, PopulationType.Computed,
				// Payments
				Field.Sales.AdvanceDepositsTaken,
				Field.Sales.AdvanceDepositsUsed,
				Field.Sales.AdvanceDepositsTotal,
				Field.Sales.AccountsReceivable,
				Field.Sales.AccountsPayableTotal,
				Field.Sales.AccountsPayableReceivableTotal,

				Field.RoomNightsAvailable,
				Field.OccPercentTotal,

				Field.LiabilityGiftCertificateTotal,
				Field.LiabilityPrePaidAccountTotal,

				Field.Sales.AccountsPayableIn,
				Field.Sales.AccountsPayableOut,
				Field.Sales.AccountsReceivableIn,
				Field.Sales.AccountsReceivableOut,

				Field.PaymentRetailSale,
				Field.PaymentPastDue,
				Field.PaymentInHouse,
				Field.PaymentFuture
				);
		}

		/// <summary>
		/// The argument is ignored. Each pass of the loop sets CurrentDataSet and binds the
		/// parameters from the report date.
		/// </summary>
		public override DataTable[] GetData(object dummy)
		{
			var result = new List<DataTable>();

			// Log lines written inside this block carry the class and method name as context.
			using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name))
			{

				// Every pass formats and binds the same statement, so the number of tables
				// returned equals Dates.Length.
				for (CurrentDataSet = 0; CurrentDataSet < Dates.Length; CurrentDataSet++)
				{
					// The format arguments below supply the column aliases by position, so {n} in
					// the SQL is the nth argument after the string. Each of the five derived
					// tables is an aggregate with no GROUP BY, so it returns exactly one row even
					// when it matches no data. They are joined on the constant 'JoinField', and
					// the outer COALESCEs turn an empty-set SUM (NULL) into 0 or 0.0. The sales
					// part takes invoices whose earliest EntityHistory row falls in the day
					// window. In {7}, a NULL BookedOn makes the IN test unknown, so such invoices
					// count on the ELSE side.
					string SQL = string.Format(@"
-- not used {0} {23} {24} {25} {26} {27} {28} {29} {30} {31} {32} {33} {34} {35} {39} {40} {46} {48} {49}
SELECT
    COALESCE(SelectSales.{1}, 0.0) {1},
    COALESCE(SelectSales.{2}, 0.0) {2},
    COALESCE(SelectSales.{3}, 0.0) {3},
    COALESCE(SelectSales.{4}, 0.0) {4},
    COALESCE(SelectSales.{5}, 0.0) {5},
    COALESCE(SelectSales.{6}, 0.0) {6},
    COALESCE(SelectSales.{47}, 0.0) {47},
    COALESCE(SelectSales.{7}, 0.0) {7},
    COALESCE(SelectSales.{8}, 0.0) {8},
    COALESCE(SelectSales.{9}, 0.0) {9},
    COALESCE(SelectSales.{10}, 0.0) {10},
    COALESCE(SelectPayments.{11}, 0.0) {11},
    COALESCE(SelectPayments.{12}, 0.0) {12},
    COALESCE(SelectPayments.{13}, 0.0) {13},
    COALESCE(SelectPayments.{14}, 0.0) {14},
    COALESCE(SelectPayments.{15}, 0.0) {15},
    COALESCE(SelectPayments.{16}, 0.0) {16},
    COALESCE(SelectPayments.{17}, 0.0) {17},
    COALESCE(SelectPayments.{46}, 0.0) {46},
    COALESCE(SelectPayments.{18}, 0.0) {18},
    COALESCE(SelectPayments.{19}, 0.0) {19},
    COALESCE(SelectPayments.{20}, 0.0) {20},
    COALESCE(SelectPayments.{21}, 0.0) {21},
    COALESCE(SelectPayments.{50}, 0.0) {50},
    COALESCE(SelectPayments.{51}, 0.0) {51},
    COALESCE(SelectSales.{22}, 0.0) {22},
    COALESCE(SelectStatistics.{36}, 0) {36},
    COALESCE(SelectOutOfService.{37}, 0) {37},
    COALESCE(SelectRoomNights.{38}, 0) {38},
    COALESCE(SelectStatistics.{41}, 0.0) {41},
    COALESCE(SelectStatistics.{42}, '0 / 0') {42},
    COALESCE(SelectSales.{43}, 0) {43},
    COALESCE(SelectSales.{44}, 0) {44},
    COALESCE(SelectSales.{45}, 0.0) {45}
  FROM
    (
    SELECT
        'JoinField' AS JoinField,
        SUM(L.Amount + L.Tax) AS {1},
        SUM(CASE WHEN L.Type = @LineItemTypeRoom AND PT.StringValue IS NULL THEN L.Amount + L.Tax ELSE 0 END) AS {2},
        CASE
           WHEN SUM(CASE WHEN L.Type = 'Room' AND L.DATE = I.CheckInDate THEN 1 ELSE 0 END) = 0 THEN 0
           ELSE SUM(L.Amount + L.tax) / SUM(CASE WHEN L.Type = 'Room' AND L.DATE = I.CheckInDate THEN 1 ELSE 0 END) 
        END AS {45},
        SUM(CASE WHEN L.Type = @LineItemTypeDiscount THEN -L.Amount ELSE 0 END) AS {22},
        SUM(CASE WHEN PT.StringValue = @PackageTypeLodging THEN L.Amount + L.Tax ELSE 0 END) AS {3},
        SUM(CASE WHEN PT.StringValue = @PackageTypeAddon THEN L.Amount + L.Tax ELSE 0 END) AS {4},
        SUM(CASE WHEN L.Type = @LineItemTypeExtra AND PT.StringValue IS NULL THEN L.Amount + L.Tax ELSE 0 END) AS {5},
        SUM(CASE WHEN L.Type = @LineItemTypeGiftCertificate AND PT.StringValue IS NULL THEN L.Amount + L.Tax ELSE 0 END) AS {6},
        SUM(CASE WHEN L.Type = @LineItemTypePrePaid AND PT.StringValue IS NULL THEN L.Amount + L.Tax ELSE 0 END) AS {47},
        SUM(CASE WHEN BO.StringValue IN (@ReservationBookedOnAvailabilityOnline, 
                                         @ReservationBookedOnEvdaRiaNetRate, 
                                         @ReservationBookedOnBookingEngine, 
                                         @ReservationBookedOnWebervations, 
                                         @ReservationBookedOnGDS) THEN 0 ELSE L.Amount + L.Tax END) AS {7},
        SUM(CASE WHEN BO.StringValue = @ReservationBookedOnBookingEngine THEN L.Amount + L.Tax ELSE 0 END) AS {8},
        SUM(CASE WHEN BO.StringValue = @ReservationBookedOnWebervations THEN L.Amount + L.Tax ELSE 0 END) AS {9},
        SUM(CASE WHEN BO.StringValue = @ReservationBookedOnEvdaRiaNetRate THEN L.Amount + L.Tax ELSE 0 END) AS {10},
        SUM(CASE WHEN L.Type = @LineItemTypeRoom THEN 1 ELSE 0 END) AS {44},
        SUM(CASE WHEN L.Type = @LineItemTypeRoom AND L.DATE = I.CheckInDate THEN 1 ELSE 0 END) AS {43}
      FROM Invoices I 
      JOIN EntityHistory E 
        ON E.ID = (SELECT TOP 1 ID FROM EntityHistory WHERE RecordID = I.ID AND TableName = 'Invoices' ORDER BY LocalTime) 
          AND I.Status != @InvoiceStatusDeleted
          AND E.LocalTime BETWEEN @StartDate AND @EndDate
      JOIN LineItems L
        ON L.InvoiceID = I.ID
	    AND L.Status = @LineItemStatusActive     
      JOIN Containers C
        ON L.ContainerID = C.ID
	    AND C.Status = @LineItemStatusActive     
      LEFT JOIN Products P
        ON C.PackageID = P.ID
      LEFT JOIN MetaAttributes PT
        ON P.ID = PT.RecordID
        AND PT.Category = 'Products'
        AND PT.Name = 'PackageType'
      LEFT JOIN MetaAttributes BO
        ON I.ID = BO.RecordID
        AND BO.Category = 'Invoices'
        AND BO.Name = 'BookedOn'
      WHERE I.PAID=@PAID
    ) SelectSales
  LEFT JOIN
    (
    SELECT
        'JoinField' AS JoinField,
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCash AND T.Type = @TransactionTypePayment  THEN T.Amount ELSE 0 END),0) AS {11},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCheck AND T.Type = @TransactionTypePayment THEN T.Amount ELSE 0 END),0) AS {12},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeOther AND T.Type = @TransactionTypePayment THEN T.Amount ELSE 0 END),0) AS {19},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCreditCard AND T.Type = @TransactionTypePayment  AND P.SubType = @PaymentSubTypeVisa THEN T.Amount ELSE 0 END),0) AS {13},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCreditCard AND T.Type = @TransactionTypePayment  AND P.SubType = @PaymentSubTypeMasterCard THEN T.Amount ELSE 0 END),0) AS {14},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCreditCard AND T.Type = @TransactionTypePayment  AND P.SubType = @PaymentSubTypeAmericanExpress THEN T.Amount ELSE 0 END),0) AS {15},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeCreditCard AND T.Type = @TransactionTypePayment  AND P.SubType = @PaymentSubTypeDiscover THEN T.Amount ELSE 0 END),0) AS {16},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeGiftCertificate AND T.Type = @TransactionTypePayment THEN T.Amount ELSE 0 END),0) AS {17},
        COALESCE(SUM(CASE WHEN (P.Type = @PaymentTypePrePaid OR P.Type = @PaymentTypeGroupAccount) AND T.Type = @TransactionTypePayment THEN T.Amount ELSE 0 END),0) AS {46},
        COALESCE(SUM(CASE WHEN P.Type = @PaymentTypeDirectDeposit AND T.Type = @TransactionTypePayment THEN T.Amount ELSE 0 END),0) AS {18},
        COALESCE(SUM(CASE WHEN T.Type = @TransactionTypeRefund THEN T.Amount ELSE 0 END),0) AS {20},
        COALESCE(SUM(CASE WHEN T.Type = @TransactionTypeVoid THEN T.Amount ELSE 0 END),0) AS {51},
        COALESCE(SUM(CASE WHEN (T.Type in (@TransactionTypePayment, @TransactionTypeRefund, @TransactionTypeVoid)) AND P.Type <> @PaymentTypeGroupAccount THEN T.Amount ELSE 0 END),0) AS {21},
        COALESCE(SUM(CASE WHEN T.Type =  @TransactionTypePayment AND I.Type =  @InvoiceTypeGroup THEN T.Amount ELSE 0 END),0)  AS {50}
      FROM Transactions T 
      JOIN PaymentAccounts P
        ON P.ID = T.PaymentAccountID
        AND T.Event = @TransactionEventCommit
        AND T.Status = @TransactionStatusSuccess
        AND T.InsertDate BETWEEN @StartDate AND @EndDate
     JOIN Invoices I
       ON I.ID = T.ReferenceID
     WHERE T.PAID=@PAID
    ) SelectPayments
  ON SelectSales.JoinField = SelectPayments.JoinField
  LEFT JOIN
    (
    SELECT
        'JoinField' AS JoinField,
        SUM(CASE WHEN l1.id = l2.Id THEN 1 ELSE 0 END) as {36},
        CAST(SUM(CASE WHEN l1.id = l2.Id THEN c.AdultCount ELSE 0 END) as varchar(10)) + ' / ' +
                CAST(SUM(CASE WHEN l1.id = l2.Id THEN c.ChildCount ELSE 0 END) as varchar(10)) AS {42},
        CASE 
          WHEN SUM(CASE WHEN l1.id = l2.Id THEN 1 ELSE 0 END) = 0THEN 0
          ELSE SUM(CASE WHEN l1.id = l2.Id THEN l1.Amount + l1.tax ELSE 0 END) / SUM(CASE WHEN l1.id = l2.Id THEN 1 ELSE 0 END)
        END AS {41}
      FROM LineItems l1
      JOIN LineItems l2
        ON l1.Date = @StartDate
        AND l1.Type = @LineItemTypeRoom
        AND l1.Status = @LineItemStatusActive
        AND l2.Status = @LineItemStatusActive
        AND l1.InvoiceID = l2.InvoiceID
      JOIN Containers c 
        ON c.ID = l1.ContainerID
      WHERE l1.PAID=@PAID
    ) SelectStatistics
  ON SelectSales.JoinField = SelectStatistics.JoinField
  LEFT JOIN
    (
    SELECT
        'JoinField' AS JoinField,
        COUNT(*) AS {37}
      FROM LineItems 
      WHERE Type = @LineItemTypeOutOfService
         AND Date = @StartDate
         AND Status = @LineItemStatusActive
        AND PAID=@PAID
    ) SelectOutOfService
  ON SelectOutOfService.JoinField = SelectOutOfService.JoinField
  LEFT JOIN
    (
    SELECT
        'JoinField' AS JoinField,
        COUNT(*) AS {38}
      FROM Products p
      LEFT JOIN MetaAttributes m
        ON Category = 'products'
        AND RecordID = p.ID
        AND m.Name = 'IsDisabled'
      WHERE p.PAID = @PAID AND
        p.Type = @ProductTypeRoom
        AND p.Status = @StatusActive
        AND
          (
          m.StringValue = 'N'
          OR
          m.StringValue IS NULL
          )
    ) SelectRoomNights
  ON SelectSales.JoinField = SelectRoomNights.JoinField
",
 Field.Template.EndDate.DbColumn,
 Field.TotalSales.DbColumn,
 Field.ValueRoomSales.DbColumn,
 Field.ValueLodgingPackages.DbColumn,
 Field.ValueAddOnPackages.DbColumn,
 Field.ValueExtras.DbColumn,
 Field.Sales.GiftCertificatesSales.DbColumn,
 Field.Sales.PmsSales.DbColumn,
 Field.Sales.MelleRixBookingEngineSales.DbColumn,
 Field.Sales.WebervationsSales.DbColumn,
 Field.Sales.IxlaLiaComSales.DbColumn,
 Field.Payments.CashPaymentSubTotal.DbColumn,
 Field.Payments.CheckPaymentSubTotal.DbColumn,
 Field.Payments.VisaPaymentSubTotal.DbColumn,
 Field.Payments.MCPaymentSubTotal.DbColumn,
 Field.Payments.AmexPaymentSubTotal.DbColumn,
 Field.Payments.DiscoverPaymentSubTotal.DbColumn,
 Field.Payments.GCPaymentSubTotal.DbColumn,
 Field.Payments.DDSubTotal.DbColumn,
 Field.Payments.OtherPaymentSubTotal.DbColumn,
 Field.Sales.RefundsPayed.DbColumn,
 Field.Payments.Total.DbColumn,
 Field.Payments.DiscoverTotal.DbColumn,
 Field.Sales.AdvanceDepositsTaken.DbColumn,
 Field.Sales.AdvanceDepositsUsed.DbColumn,
 Field.Sales.AdvanceDepositsTotal.DbColumn,
 Field.Sales.AccountsReceivable.DbColumn,
 Field.Sales.AccountsPayableTotal.DbColumn,
 Field.Sales.AccountsPayableReceivableTotal.DbColumn,
 Field.RevenueAccountName.DbColumn,
 Field.RevenueDetail.DbColumn,
 Field.RevenueTotal.DbColumn,
 Field.Sales.TaxName.DbColumn,
 Field.TaxCollectedDetail.DbColumn,
 Field.TotalTaxCollected.DbColumn,
 Field.Sales.TotalRoomsOccupied.DbColumn,
 Field.RoomNightsOccupied.DbColumn,
 Field.RoomNightsOutofService.DbColumn,
 Field.RoomNightsPossible.DbColumn,
 Field.RoomNightsAvailable.DbColumn,
 Field.OccPercentTotal.DbColumn,
 Field.AverageRateTotal.DbColumn,
 Field.Sales.NumberOfGuests.DbColumn,
 Field.Sales.TotalRoomsSold.DbColumn,
 Field.Sales.TotalRoomNightsSold.DbColumn,
 Field.AverageReservationValueTotal.DbColumn,
 Field.Payments.PrePaidPaymentSubTotal.DbColumn,
 Field.Sales.PrePaidSales.DbColumn,
 Field.LiabilityGiftCertificateTotal,
 Field.LiabilityPrePaidAccountTotal,
 GroupPayIns,
 Field.Sales.VoidPayments);

					// @StartDate is midnight of the report day and @EndDate comes from
					// Lib.GetEndOfDay. Together they bound the invoice-history and transaction
					// windows; the line-item subqueries match on @StartDate alone. @PAID limits
					// every subquery to the property's portal account.
					DbParam[] parameters =
					{
						DbParam.DateTimeIn("@StartDate", _date.Date), DbParam.DateTimeIn("@EndDate", Lib.GetEndOfDay(_date)),
						DbParam.StringIn("@TransactionEventCommit", Transaction.TransactionEvent.Commit),
						DbParam.StringIn("@TransactionStatusSuccess", Transaction.TransactionStatus.Success),
						DbParam.StringIn("@TransactionTypePayment", Transaction.TransactionType.Payment),
						DbParam.StringIn("@TransactionTypeRefund", Transaction.TransactionType.Refund),
						DbParam.StringIn("@TransactionTypeVoid", Transaction.TransactionType.Void),
						DbParam.StringIn("@PaymentTypeCash", PaymentAccountBase.PaymentAccountType.Cash),
						DbParam.StringIn("@PaymentTypeCheck", PaymentAccountBase.PaymentAccountType.Check),
						DbParam.StringIn("@PaymentTypeCreditCard", PaymentAccountBase.PaymentAccountType.CreditCard),
						DbParam.StringIn("@PaymentTypeGiftCertificate", PaymentAccountBase.PaymentAccountType.GiftCertificate),
						DbParam.StringIn("@PaymentTypePrePaid", PaymentAccountBase.PaymentAccountType.PrePaid),
						DbParam.StringIn("@PaymentTypeDirectDeposit", PaymentAccountBase.PaymentAccountType.DirectDeposit),
						DbParam.StringIn("@PaymentTypeGroupAccount", PaymentAccountBase.PaymentAccountType.GroupAccount),
						DbParam.StringIn("@PaymentSubTypeVisa", CreditCardAccount.CreditCardType.Visa),
						DbParam.StringIn("@PaymentSubTypeMasterCard", CreditCardAccount.CreditCardType.MasterCard),
						DbParam.StringIn("@PaymentSubTypeAmericanExpress", CreditCardAccount.CreditCardType.AmericanExpress),
						DbParam.StringIn("@PaymentSubTypeDiscover", CreditCardAccount.CreditCardType.Discover),
						DbParam.StringIn("@PaymentTypeOther", PaymentAccountBase.PaymentAccountType.Other),

						DbParam.StringIn("@ReservationBookedOnAvailabilityOnline", ReservationBookedOn.AvailabilityOnline),
						DbParam.StringIn("@ReservationBookedOnEvdaRiaNetRate", ReservationBookedOn.EvdaRiaNetRate),
						DbParam.StringIn("@ReservationBookedOnBookingEngine", ReservationBookedOn.BookingEngine),
						DbParam.StringIn("@ReservationBookedOnWebervations", ReservationBookedOn.Webervations),
						DbParam.StringIn("@ReservationBookedOnGDS", ReservationBookedOn.GDS),

						DbParam.StringIn("@LineItemTypeRoom", LineItem.LineItemType.Room),
						DbParam.StringIn("@LineItemTypeExtra", LineItem.LineItemType.Extra),
						DbParam.StringIn("@LineItemTypeDiscount", LineItem.LineItemType.Discount),
						DbParam.StringIn("@LineItemTypeGiftCertificate", LineItem.LineItemType.GiftCertificate),
						DbParam.StringIn("@LineItemTypePrePaid", LineItem.LineItemType.PrePaidAccount),
						DbParam.StringIn("@LineItemTypeOutOfService", LineItem.LineItemType.OutOfService),

						DbParam.StringIn("@PackageTypeLodging", Package.PackageTypes.Lodging),
						DbParam.StringIn("@PackageTypeAddon", Package.PackageTypes.AddOn),
						DbParam.StringIn("@InvoiceStatusDeleted", Invoice.InvoiceStatus.Deleted),
						DbParam.StringIn("@InvoiceTypeGroup", Invoice.InvoiceType.Group),
						DbParam.StringIn("@LineItemStatusDeleted", LineItem.LineItemStatus.Deleted),
						DbParam.StringIn("@LineItemStatusActive", LineItem.LineItemStatus.Active),

						DbParam.StringIn("@ProductTypeRoom", ProductBaseType.Room),
						DbParam.StringIn("@StatusActive", Status.Active),

						DbParam.IntegerIn("@PAID", Property.PortalAccountID)
					};

					// Returns one row: the aggregates produced by the joined derived tables, with
					// the statement's column names.
					DataTable table = ClientBusinessProcess.FreeQuery(SQL, Timeout, parameters);

					// Added in loop order, so table i belongs to Dates[i].
					result.Add(table);

					// Only the provider-specific parameter objects are collected, so the logged
					// SQL can show the bound values inline.
					var debugParms = new ArrayList();
                    foreach (DbParam item in parameters) debugParms.Add(item.DbSpecificParameter);
					Log.Info("ClientBusinessProcess requested to execute free query: " + Db.EmbedParametersIntoSQL(SQL, debugParms));
				}
			}

			// Marks that no data set is current once every table has been fetched.
			CurrentDataSet = -1;

			return result.ToArray();
		}

		/// <summary>
		/// Static, so every report instance shares it. It is a Selected field (the group-invoice
		/// payment sum, column {50}) and is also folded into PrePaidSales in EndReport.
		/// </summary>
		public static ReportFieldDescriptor GroupPayIns = new ReportFieldDescriptor("GroupPayIns", "amount paid into groups");

		/// <summary>
		/// Runs base.EndReport first, then reads the selected values from the report dictionary. It
		/// computes deposits from transactions and receivables from invoices, then writes every
		/// Computed field.
		/// </summary>
		public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.EndReport(report);

			double userDisplayValue;
			// This is the count of active, non-disabled room products ({38}). The cast needs an
			// int, which the COALESCE in the query provides.
			var roomNightsPossible = (int)report[Field.RoomNightsPossible];

			// Transactions for the single report day, used both to pick invoices and to total
			// their amounts.
			var transactions = TransactionCollection.Get(new TransactionCollection.Criteria(_date, _date));

			decimal invoicesDueTotal = 0;
			// Holds the invoice IDs already handled, so each invoice is counted once however many
			// of its transactions fall on the day.
			var revenueRecognizedForInvoices = new List<double>();

			decimal retailSales = 0;
			decimal pastDue = 0;
			decimal inHouse = 0;
			decimal future = 0;

			foreach (Transaction trans in transactions)
			{
				// Kept as double so it matches the list's element type in Contains and Add.
				double invoiceId = trans.ReferenceID;

				// initial payment made for invoice
				if (trans.ReferenceTable == "Invoices" 
					&& trans.Event == Transaction.TransactionEvent.Commit
					&& trans.Status == Transaction.TransactionStatus.Success
					&& trans.Type != Transaction.TransactionType.Hold
					&& trans.Type != Transaction.TransactionType.Authorization
					&& !revenueRecognizedForInvoices.Contains(invoiceId))
				{
					// Recorded before Invoice.Get, so an invoice that is not found or has the
					// wrong status is still skipped for its later transactions.
					revenueRecognizedForInvoices.Add(invoiceId);

					Invoice invoice = Invoice.Get(invoiceId);
					if (invoice != null)
					{
						// Only default, checked-in, confirmed and checked-out invoices add to the
						// totals; any other status is skipped.
						if(invoice.Status == default(Invoice.InvoiceStatus) 
							|| invoice.Status == Invoice.InvoiceStatus.CheckedIn 
							|| invoice.Status == Invoice.InvoiceStatus.Confirmed
							|| invoice.Status == Invoice.InvoiceStatus.CheckedOut)
						{
							bool revenueGenerated = invoice.RevenueHasBeenGenerated(_state, _date);
							decimal revenueOnDate = invoice.Revenue(_state, null, _date, true);
							decimal dueTodate = invoice.PaymentsDue(_state, null, _date, true);

							// The part of the amount due so far that is not yet revenue.
							decimal dueToVend = dueTodate - revenueOnDate;

							decimal paymentsMade = invoice.PaymentsMadeByDate(null, _date);
							decimal paymentsMadeOnDate = invoice.PaymentsMadeByDate(_date, _date);
							
							// Payments above that not-yet-revenue amount, floored at 0. For
							// example, due 300 and revenue 100 give 200; paid 500 gives a deposit
							// of 300.
							decimal prePaidDeposit = paymentsMade > dueToVend ? paymentsMade - dueToVend : 0;

							// If revenue exists for the date, the result is the deposit above that
							// revenue (300 - 100 = 200 in the example), floored at 0. Otherwise it
							// is this transaction's amount, and the loop below adds the invoice's
							// other qualifying transactions.
							decimal incomeRecognizedOnDate = revenueGenerated ? prePaidDeposit > revenueOnDate ? prePaidDeposit - revenueOnDate : 0 : trans.Amount;

							// Adds something only when no revenue has been generated. For example,
							// payments of 100 and 50 on one invoice total 150, and the 50 is not
							// counted again because its invoice is already in the list.
							foreach (Transaction trans2 in transactions)
								if (trans2.ReferenceID == invoiceId
									&& trans2.ID != trans.ID
									&& trans2.ReferenceTable == "Invoices"
									&& trans2.Event == Transaction.TransactionEvent.Commit
									&& trans2.Status == Transaction.TransactionStatus.Success
									&& trans2.Type != Transaction.TransactionType.Hold
									&& trans2.Type != Transaction.TransactionType.Authorization
									&& !revenueGenerated)
									incomeRecognizedOnDate += trans2.Amount;

							invoicesDueTotal += incomeRecognizedOnDate;
							// Each invoice lands in exactly one bucket: retail sale first, then
							// check-in after the date (future), then check-out before it (past
							// due), and otherwise in-house, which includes both boundary days.
							if (invoice.Type == Invoice.InvoiceType.RetailSale)
								retailSales += paymentsMadeOnDate;								
							else if (invoice.CheckInDate > _date)
								future += paymentsMadeOnDate;
							else if (invoice.CheckOutDate < _date)
								pastDue += paymentsMadeOnDate;
							else
								inHouse += paymentsMadeOnDate;
						}
					}
				}
			}

			decimal totalInvoices = 0;
			decimal totalAccountsReceivable = 0;
			decimal totalAccountsReceivableIn = 0;
			decimal totalAccountsReceivableOut = 0;
			decimal totalAccountsPayable = 0;
			decimal totalAccountsPayableIn = 0;
			decimal totalAccountsPayableOut = 0;

			// Invoices selected by the accounting revenue-recognition setting over the previous
			// day through the report date.
			var invoices = InvoiceCollection.Get(new InvoiceCollection.Criteria(_state.Accounting.RevenueRecognized, _date.AddDays(-1), _date));
			foreach (Invoice invoice in invoices)
			{
				if (invoice.Status != Invoice.InvoiceStatus.Cancelled)
				{
					// what was due on the reporting date
					decimal dueToLastDay = invoice.PaymentsDue(_state, _date, _date, true);

					// what is due up to the reporting date
					decimal dueToday = invoice.PaymentsDue(_state, null, _date, true);

					// The difference between the two due amounts above. For example, 300 due to
					// date and 100 due on the date give 200.
					decimal thisDaysPayment = dueToday - dueToLastDay;

					// payments up to the reporting date
					decimal paymentsMadeToLastDay = invoice.PaymentsMadeByDate(null, _date);

					// payments made on the reporting date
					decimal paymentsMadeToday = invoice.PaymentsMadeByDate(_date, _date);

					// Cumulative payments minus those on the date. For example, 250 - 50 = 200.
					decimal paymentsMadeOnDate = paymentsMadeToLastDay - paymentsMadeToday;

					// Unpaid balance as of the date, never negative. With 300 due and 250 paid it
					// is 50.
					decimal accountReceivableAmount = dueToday > paymentsMadeToLastDay ? dueToday - paymentsMadeToLastDay : 0;

					decimal accountPayableAmount = thisDaysPayment > paymentsMadeOnDate ? thisDaysPayment - paymentsMadeOnDate : 0;

					// Can be negative when the payable side is larger; the sign decides whether it
					// goes to the In or the Out total below.
					decimal accountReceivableOrLiabilityAmount = accountReceivableAmount - accountPayableAmount;

					// Payments above the amount due. For example, 400 paid against 300 due gives
					// 100.
					decimal overpaymentTaken = paymentsMadeToLastDay > dueToday ? paymentsMadeToLastDay - dueToday : 0;

					decimal overpaymentUsed = paymentsMadeOnDate > thisDaysPayment ? paymentsMadeOnDate - thisDaysPayment : 0;

					// Taken minus used, floored at 0. For example, taken 100 and used 150 give 0,
					// and remaining is then the smaller of dueToLastDay and 150.
					decimal overpaymentMade = overpaymentTaken > overpaymentUsed ? overpaymentTaken - overpaymentUsed : 0;

					decimal overpaymentRemaining = dueToLastDay < overpaymentUsed ? dueToLastDay : overpaymentUsed;

					totalAccountsPayable += overpaymentMade;

					if (overpaymentMade > 0)
						totalAccountsPayableIn += overpaymentMade;
					else
						totalAccountsPayableOut += overpaymentMade;

					totalAccountsReceivable += accountReceivableOrLiabilityAmount;

					if (accountReceivableOrLiabilityAmount > 0)
						totalAccountsReceivableIn += accountReceivableOrLiabilityAmount;
					else
						totalAccountsReceivableOut += accountReceivableOrLiabilityAmount;

					totalInvoices += overpaymentRemaining;
				}
			}

			report[Field.PaymentRetailSale] = retailSales;
			report[Field.PaymentPastDue] = pastDue;
			report[Field.PaymentInHouse] = inHouse;
			report[Field.PaymentFuture] = future;

			// Deposits taken come from the transaction loop. Deposits used are the invoice-loop
			// overpayment remainder, stored as a negative, so the total is their sum.
			report[Field.Sales.AdvanceDepositsTaken] = invoicesDueTotal;
			report[Field.Sales.AdvanceDepositsUsed] = -totalInvoices;
			report[Field.Sales.AdvanceDepositsTotal] = invoicesDueTotal - totalInvoices;
            report[Field.Sales.AccountsReceivable] = totalAccountsReceivable;
            report[Field.Sales.AccountsReceivableIn] = totalAccountsReceivableIn;
            report[Field.Sales.AccountsReceivableOut] = totalAccountsReceivableOut;
			report[Field.Sales.AccountsPayableTotal] = totalAccountsPayable;
			report[Field.Sales.AccountsPayableIn] = totalAccountsPayableIn;
			report[Field.Sales.AccountsPayableOut] = totalAccountsPayableOut;
			// Net position: receivables minus overpayments held.
			report[Field.Sales.AccountsPayableReceivableTotal] = totalAccountsReceivable - totalAccountsPayable;

			if (Dates[CurrentDataSet].EndDate.HasValue)
			{
				report[Field.Template.RangeEnd] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
				report[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
			}

			// GetRange is taken from the base class.
			report[Field.Template.DateRange] = GetRange();

			// Null or DBNull is treated as 0 before the cast; the out-of-service count on the next
			// line is unboxed directly.
			int roomNightsOccupied = report[Field.RoomNightsOccupied] == null ||
			                         report[Field.RoomNightsOccupied] == DBNull.Value
				? 0
				: (int)report[Field.RoomNightsOccupied];
			var roomNightsOutOfService = (int)report[Field.RoomNightsOutofService];

			// For example, 20 possible rooms, 12 occupied and 2 out of service give 6 available.
			// The result can go negative if occupied plus out of service exceeds possible.
			report[Field.RoomNightsAvailable] = roomNightsPossible - roomNightsOccupied - roomNightsOutOfService;

			// With the setting off, the denominator drops to 20 - 2 = 18, giving 12/18 = 66.67%;
			// with it on, the result is 12/20 = 60.00%. The inner zero test covers the case where
			// every possible room is out of service.
			if (roomNightsPossible > 0)
			{
				if (!_useOutOfService)
					roomNightsPossible = roomNightsPossible - roomNightsOutOfService;

				userDisplayValue = roomNightsPossible == 0
					? 0
					: roomNightsOccupied/(double) roomNightsPossible;
			}
			else
				userDisplayValue = 0;

			// Stored as a culture-formatted percentage string with two decimals, not as a number.
			report[Field.OccPercentTotal] = userDisplayValue.ToString("P2");
			// Must come before the prepaid liability line, which reads the combined value. The
			// unboxing casts need these entries to hold decimals.
			report[Field.Sales.PrePaidSales] = (decimal)report[Field.Sales.PrePaidSales] + (decimal)report[GroupPayIns];

			// Gift certificates sold minus those redeemed as payment on the same day.
			report[Field.LiabilityGiftCertificateTotal] = (decimal)report[Field.Sales.GiftCertificatesSales] - (decimal)report[Field.Payments.GCPaymentSubTotal];
			report[Field.LiabilityPrePaidAccountTotal] = (decimal)report[Field.Sales.PrePaidSales] - (decimal)report[Field.Payments.PrePaidPaymentSubTotal];
		}

		/// <summary>
		/// Writes the end date only when the current Dates entry has one, so otherwise the
		/// framework keeps whatever the base set.
		/// </summary>
		public override void EndFramework(Dictionary<ReportFieldDescriptor, object> framework)
		{
			base.EndFramework(framework);

			if (Dates[CurrentDataSet].EndDate.HasValue)
				framework[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
		}
	}
}
