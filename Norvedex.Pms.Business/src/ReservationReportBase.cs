/*
 * Builds the reservation report for each requested date pair by running one large SQL query that
 * returns one row per reservation per stay date, then reshapes each resulting table in memory. The
 * constructors register which fields the query fills, which Detail derives, and which totals are
 * summed per group and per report. GetData chooses the sort and group expressions from the sort
 * mode, runs the query, and passes the table through CollapseGroups and ApplyFilter.
 * CollapseGroups merges the rows of one invoice within a group, fills in rate type names and
 * custom fields, and computes revenue. Detail then derives names, packages and the deposit and
 * balance figures for each row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;
using Name = Norvedex.Common.NameAttribute;

namespace Norvedex.Pms.Business
{
	public class ReservationReportBase : PmsReportBase
	{
		protected const string ArrivalStatus = "Arrival";
		protected const string DepartureStatus = "Departure";
		protected const string StayOverStatus = "Stay Over";
        
        /// <summary>
        /// Each mode sets both the ORDER BY tail and the group header expression in GetData. It
        /// also controls how FormatField renders group titles and dates, and which date WhereClause
        /// filters on.
        /// </summary>
        public enum SortBy
        {
            Guest = 0,
            Status = 1,
            Room = 2,
            BookingDate = 3,
            CheckOutDate = 4,
            MonthYear = 5
        }
		/// <summary>
		/// Defines no fields or aggregates and leaves every sort setting at its default, so the
		/// report cannot produce data until another constructor has run.
		/// </summary>
		public ReservationReportBase()
		{ }

        /// <summary>
        /// Grouping is turned on here, which only matters for SortBy.CheckOutDate; every other mode
        /// ignores the flag.
        /// </summary>
        public ReservationReportBase(State state, DatePair[] dates, SortBy sort) : this(state, dates, sort, true)
        { }

        /// <summary>
        /// Takes the room and rate management types and the room sort order from the server
        /// settings carried by state.
        /// </summary>
        public ReservationReportBase(State state, DatePair[] dates, SortBy sort, bool isGrouping) 
            : this(state, dates, sort, isGrouping, state.Server.RoomManagementType, state.Server.RateManagementType, state.Server.RepSettingSortRoomsBy)
		{ }

		public ReservationReportBase(State state, DatePair[] dates, SortBy sort, bool isGrouping, ManagementType byRoom, ManagementType byRate, RoomSortBy roomSortBy)
			: base(state, dates)
		{
			_stateToken = state.Token;
			_state = state;
			_sortBy = sort;
			// The room ordering that GetData uses for SortBy.Room comes from the server settings
			// on state.
			_roomSortBy = state.Server.RepSettingSortRoomsBy;
			_isGrouping = isGrouping;

			// The sort mode's enum name is stored as a report-level template field.
			DefineReportField(Field.Template.SortBy, _sortBy.ToString());

			// The group header title is read from query column 0 of each row, so the group value
			// is whatever GetData puts in groupClause.
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);

			// Revenue is filled in per row by CollapseGroups (total costs minus tax) and summed
			// per group here.
			GroupDecimalAggregate(Field.RevenueTotal, Field.Sales.Revenue);

			DefineSelectedInvoiceFields();

			DefineSelectedCustomerFields();

			DefineComputedFields();

			DefineTotalFields();

			// The resulting list is handed to InvoiceReportBase.GetExtrasInfo in Detail to build
			// the extras text for each invoice.
			_excludedExtras = InvoiceReportBase.GenerateExcludedExtras(state.Token);
		}

		/// <summary>
		/// Adds the sort mode, room sort order and grouping flag to the logged parameters, each as
		/// its ToString text, after the base class has added its own entries.
		/// </summary>
		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters["SortBy"] = _sortBy.ToString();
			Parameters["RoomSortBy"] = _roomSortBy.ToString();
			Parameters["IsGrouping"] = _isGrouping.ToString();
		}
		
		/// <summary>
		/// Registers, for each amount, a subtotal summed over each group and a total summed over
		/// the whole report. Most of the source amounts are only final after Detail has computed
		/// them, such as BalanceDue, DepositUsed and AmountPastDue.
		/// </summary>
		private void DefineTotalFields()
		{
			GroupDecimalAggregate(Field.Sales.BalanceDueSubTotal, Field.Sales.BalanceDue);
			GroupDecimalAggregate(Field.Sales.BalanceDueFutureSubTotal, Field.Sales.BalanceDueFuture);
			GroupDecimalAggregate(Field.Sales.RefundDueSubTotal, Field.Sales.RefundDue);
			GroupDecimalAggregate(Field.Sales.DepositUsedTodaySubTotal, Field.Sales.DepositUsedToday);
			GroupDecimalAggregate(Field.Sales.DepositUsedSubTotal, Field.Sales.DepositUsed);
			GroupDecimalAggregate(Field.Sales.AmountDueTodaySubTotal, Field.Sales.AmountDueToday);
			GroupDecimalAggregate(Field.Sales.AmountPastDueSubTotal, Field.Sales.AmountPastDue);
			GroupDecimalAggregate(Field.Sales.AmountDueSubTotal, Field.Sales.AmountDue);
			GroupDecimalAggregate(Field.Sales.DepositSubTotal, Field.Sales.Deposit);
			GroupDecimalAggregate(Field.Sales.AmountAuthorizedSubTotal, Field.Sales.AmountAuthorized);
			GroupDecimalAggregate(Field.Sales.BalanceDueResSubTotal, Field.Sales.BalanceDueRes);

			ReportDecimalAggregate(Field.Sales.BalanceDueTotal, Field.Sales.BalanceDue);
			ReportDecimalAggregate(Field.Sales.BalanceDueFutureTotal, Field.Sales.BalanceDueFuture);
			ReportDecimalAggregate(Field.Sales.RefundDueTotal, Field.Sales.RefundDue);
			ReportDecimalAggregate(Field.Sales.DepositUsedTodayTotal, Field.Sales.DepositUsedToday);
			ReportDecimalAggregate(Field.Sales.DepositUsedTotal, Field.Sales.DepositUsed);
			ReportDecimalAggregate(Field.Sales.AmountDueTodayTotal, Field.Sales.AmountDueToday);
			ReportDecimalAggregate(Field.Sales.AmountPastDueTotal, Field.Sales.AmountPastDue);
			ReportDecimalAggregate(Field.Sales.AmountDueTotal, Field.Sales.AmountDue);
			ReportDecimalAggregate(Field.Sales.DepositTotal, Field.Sales.Deposit);
			ReportDecimalAggregate(Field.Sales.AmountAuthorizedTotal, Field.Sales.AmountAuthorized);
			ReportDecimalAggregate(Field.Sales.BalanceDueResTotal, Field.Sales.BalanceDueRes);

			GroupDecimalAggregate(Field.Sales.SubTotalAccountsPayable, Field.Sales.AccountsPayable);
			GroupDecimalAggregate(Field.Sales.SubTotalCharges, Field.Sales.Charges);
			GroupDecimalAggregate(Field.Sales.SubTotalDepositTakenToday, Field.Sales.DepositTakenToday);
			GroupDecimalAggregate(Field.Sales.SubTotalDepositUnused, Field.Sales.DepositUnused);
			GroupDecimalAggregate(Field.Sales.SubTotalAmountPaid, Field.Sales.AmountPaid);

			ReportDecimalAggregate(Field.Sales.TotalAccountsPayable, Field.Sales.AccountsPayable);
			ReportDecimalAggregate(Field.Sales.TotalCharges, Field.Sales.Charges);
			ReportDecimalAggregate(Field.Sales.TotalDepositTakenToday, Field.Sales.DepositTakenToday);
			ReportDecimalAggregate(Field.Sales.TotalDepositUnused, Field.Sales.DepositUnused);
			ReportDecimalAggregate(Field.Sales.TotalAmountPaid, Field.Sales.AmountPaid);
		}

		/// <summary>
		/// These are values that Detail derives from the row and from loaded invoices; none of them
		/// is a column of the GetData query.
		/// </summary>
		private void DefineComputedFields()
		{
			DefineFields(FieldType.Details, PopulationType.Computed,
				Field.Sales.AmountDue,
				Field.Sales.BalanceDueRes,
				Field.Sales.AmountPastDue,
				Field.Sales.Deposit,
				Field.Sales.DepositDue,
				Field.Sales.DepositUsed,
				Field.Sales.DepositUsedToday,
				Field.Customer.FullName,
				Field.Customer.StateCode,
				Field.Customer.AllEmails,
				Field.Customer.AllPhones,
				Field.Customer.AllOccasions,
				Field.Sales.AverageDailyRate,
				Field.Sales.LodgingPackages,
				Field.Sales.Extra,
				Field.Sales.AddonPackages,
				Field.Sales.RoomsDescription,
				Field.Sales.BalanceDue,
				Field.Sales.RefundDue,
				Field.Sales.SaleRecordDayOfWeek,
				Field.Sales.AccountsPayable,
				Field.Sales.Charges,
				Field.Sales.DepositUnused
			);
		}

		/// <summary>
		/// The query supplies most of these. The six custom fields and six custom checks are not
		/// query columns; CollapseGroups adds them as columns and fills them from Metaattributes.
		/// </summary>
		private void DefineSelectedCustomerFields()
		{
			DefineFields(FieldType.Details, PopulationType.Selected,
				Field.Customer.Prefix,
				Field.Customer.FirstName,
				Field.Customer.LastName,
				Field.Customer.OtherNames,
				Field.Customer.Company,
				Field.Customer.Address1,
				Field.Customer.Address2,
				Field.Customer.City,
				Field.Customer.StateName,
				Field.Customer.Zip,
				Field.Customer.Country,
				Field.Customer.Email1,
				Field.Customer.Email2,
				Field.Customer.WorkPhone,
				Field.Customer.HomePhone,
				Field.Customer.MobilePhone,
				Field.Customer.CustomField1,
				Field.Customer.CustomField2,
				Field.Customer.CustomField3,
				Field.Customer.CustomField4,
				Field.Customer.CustomField5,
				Field.Customer.CustomField6,
				Field.Customer.CustomCheck1,
				Field.Customer.CustomCheck2,
				Field.Customer.CustomCheck3,
				Field.Customer.CustomCheck4,
				Field.Customer.CustomCheck5,
				Field.Customer.CustomCheck6,
				Field.Customer.ID,
				Field.Customer.Source,
				Field.Customer.Notes
			);
		}

		/// <summary>
		/// BBAmountPaid is the committed payment total from direct-deposit accounts only. Detail
		/// subtracts it from AmountPaid to get the deposit paid.
		/// </summary>
		private void DefineSelectedInvoiceFields()
		{
			DefineFields(FieldType.Details, PopulationType.Selected,
				Field.Sales.RoomsAssigned,
				Field.Sales.RoomExtensions,
				Field.Sales.CheckInDate,
				Field.Sales.CheckOutDate,
				Field.Sales.CreditCardHold,
				Field.Sales.CreditCardType,
				Field.Sales.CreditCardUsed,
				Field.Sales.PrimaryGuestName,
				Field.Sales.NumGuests,
				Field.Sales.TotalCosts,
				Field.Sales.AmountPaid,
				BBAmountPaid,
				Field.Sales.BalanceDueFuture,
				Field.Sales.AmountAuthorized,
				Field.Sales.AmountDueToday,
				Field.Sales.AmountDueToDate,
				Field.Sales.ReservationStatus,
				Field.Sales.ID,
				Field.Sales.InternalNotes,
				Field.Sales.ReservationReason,
				Field.Sales.ReservationSource,
				Field.Sales.ResTakenBy,
				Field.Sales.CustomField1,
				Field.Sales.CustomField2,
				Field.Sales.CustomField3,
				Field.Sales.CustomField4,
				Field.Sales.CustomField5,
				Field.Sales.CustomField6,
				Field.Sales.CustomCheck1,
				Field.Sales.CustomCheck2,
				Field.Sales.CustomCheck3,
				Field.Sales.CustomCheck4,
				Field.Sales.CustomCheck5,
				Field.Sales.CustomCheck6,
				Field.Sales.NumAdults,
				Field.Sales.NumChildren,
				Field.Sales.CheckInTime,
				Field.Sales.CheckOutTime,
				Field.Sales.SaleRecordDate,
				Field.Sales.NumberOfNights,
				Field.Sales.NumberOfNightsReserved,
				Field.Sales.ConfirmationNum,
				Field.Sales.GuestNotes,
				Field.Sales.Revenue,
				Field.Sales.LineItemDate,
				Field.Sales.Tax,
				Field.Sales.RateType,
				Field.Sales.TaxDetail,
				Field.Room.Abbreviation,
				Field.Sales.DepositTakenToday,
                Field.Room.RoomType
			);
		}

		/// <summary>
		/// Returns one table per entry in Dates, each built by the same query and then collapsed
		/// and filtered. CurrentDataSet numbers the pass while the loop runs and is set to -1 after
		/// the last one.
		/// </summary>
		public override DataTable[] GetData(object parameter)
		{
			List<DataTable> tables = new List<DataTable>();
			CurrentDataSet = 0;

			while (CurrentDataSet < Dates.Length)
			{
				// Calculate sort field and group field,
				string sortClause = "1, ";
                // The leading "1, " sorts by the first select column, the group header expression,
                // so rows are ordered by group first and then by the mode's own column.
                switch (_sortBy)
                {
                    case SortBy.Guest:
                        sortClause += Field.Sales.PrimaryGuestName.DbColumn;
                        break;
                    case SortBy.Room:
                        // Ordering by room type adds room abbreviation as a second key, so rooms
                        // of the same type stay in a fixed order.
                        switch (_roomSortBy)
                        {
                            case RoomSortBy.RoomName:
                                sortClause += Field.Sales.RoomsAssigned.DbColumn;
                                break;
                            case RoomSortBy.RoomAbbreviation:
                                sortClause += Field.Room.Abbreviation.DbColumn;
                                break;
                            case RoomSortBy.RoomType:
                                sortClause += Field.Room.RoomType.DbColumn + ", " + Field.Room.Abbreviation.DbColumn;
                                break;
                        }
                        break;
                    case SortBy.Status:
                        sortClause += Field.Sales.ReservationStatus.DbColumn;
                        break;
                    case SortBy.MonthYear:
                        sortClause += Field.Sales.CheckInDate.DbColumn;// month year field
                        break;
                    case SortBy.BookingDate:
                        sortClause += Field.Sales.SaleRecordDate.DbColumn;
                        break;
                    case SortBy.CheckOutDate:
                        // For this mode the ORDER BY tail is the guest name followed by the
                        // invoice ID, so within each group one invoice's rows sit together.
                        sortClause += Field.Sales.PrimaryGuestName.DbColumn + ", " + Field.Sales.ID.DbColumn;
                        break;
                    default:
                        throw new SwitchCaseNotFoundException(_sortBy);
                }

				string groupClause;
                // The group expression becomes column 0 of the query and so the group header
                // title. Rows that share its value end up in one group.
                switch (_sortBy)
                {
                    case SortBy.Guest:
                    case SortBy.Status:
                    case SortBy.Room:
                        // Grouping by the rate matrix date makes one group per night in the range,
                        // and FormatField later renders it as a weekday and date.
                        groupClause = "CONVERT(DATETIME, RM.Date, 101)";
                        break;
                    case SortBy.MonthYear:
                        groupClause = "I.CheckInDate";
                        break;
                    case SortBy.BookingDate:
                        // A constant puts every row into a single group.
                        groupClause = "'DUMMY'";
                        break;
                    case SortBy.CheckOutDate:
                        if (_isGrouping)
                        {
                            // The leading digit of each label sets the group order under the "1, "
                            // sort, so Departed comes first, then In House (2), then Departing
                            // Today (3), then Future (4). The WHEN branches are tested in a
                            // different order. Example with end date D: a check-out before D's
                            // midnight gets group 1; a check-out later on D gets group 3; a stay
                            // that began before D's end and leaves after it gets group 2; anything
                            // else gets group 4.
                            groupClause = string.Format(
                                @"CASE WHEN I.CheckOutDate < @StartToDate THEN '1 {1} (before {0})'" +
                                @"WHEN I.CheckOutDate < @ToDate      THEN '3 {2} (departing on {0})'" +
                                @"WHEN I.CheckInDate < @ToDate       THEN '2 {3} (as of {0})'" +
                                @"ELSE                                    '4 {4} (arriving after {0})' END",
                                EndDate.ToShortDateString(),
                                Name.GetValue(ReservationBalance.Status.Departed),
                                Name.GetValue(ReservationBalance.Status.DepartingToday),
                                Name.GetValue(ReservationBalance.Status.InHouse),
                                Name.GetValue(ReservationBalance.Status.Future)
                                );
                        }
                        else
                            groupClause = "'_All Reservations'";
                        break;
                    default: throw new SwitchCaseNotFoundException(_sortBy);
                }
				// The query joins each rate matrix date to the active room line items on that
				// date, or on the day before it through NextDayLineItem. That join makes one row
				// per invoice, room and stay date. Money columns come from correlated subqueries:
				// total costs are all active non-markup line items, amount due to date is only the
				// items before @ToDate, and amount due today is the joined item alone. The three
				// payment totals cover committed, successful non-authorization transactions for
				// all accounts, for direct-deposit accounts only, and with no date limit. The raw
				// rate ID goes to a column prefixed "D", and CollapseGroups turns it into a name.
				string query = string.Format(@"
                SELECT DISTINCT
                    {47} as {0},
                    P1.Name as {1},
                    RM.Date as {49},
                    COALESCE(P2.Name, '') as {56},
                    CASE WHEN MP.StringValue IS NULL THEN  '' ELSE P1.Name + ': ' + MP.StringValue END AS {58},
                    COALESCE(P1.Code, '') as {57},
                    LI.Date AS RecordDate,
                    I.CheckInDate as {2},
                    I.CheckOutDate as {3},
                    CASE
                      WHEN U.LastName  IS NULL AND  U.FirstName IS NULL THEN 'n/a'
                      WHEN U.LastName  IS NULL THEN U.FirstName
                      WHEN U.FirstName IS NULL THEN U.LastName
                      ELSE U.LastName + ', ' + U.FirstName
                    END AS {4},
                    coalesce((SELECT SUM(C.AdultCount + C.ChildCount)
                        FROM Containers C LEFT JOIN
                         (SELECT P.ID
                          FROM Products P LEFT JOIN Metaattributes M ON P.ID = M.RecordID AND M.Category = 'Products' AND M.Name = 'PackageType'
                          WHERE P.PAID=@PAID AND P.Type='Package' AND P.Status='Active' and (M.StringValue is null or M.StringValue <> 'AddOn')) as LP ON C.PAID=@PAID AND C.PackageID = LP.ID
                        WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND (C.Type = 'Lodging' OR not (LP.ID is null))), 0) as {5},
                    (SELECT COALESCE( sum(LI.Amount + LI.Tax), 0) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Status = @Active AND LI.Type != @Markup and LI.InvoiceID = I.ID {52}) as {6},
                    LI.Amount + LI.Tax as {55},
                    (SELECT COALESCE( sum(LI.Amount + LI.Tax), 0) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Status = @Active AND LI.Type != @Markup and LI.InvoiceID = I.ID AND LI.Date < @ToDate) as {65},
                    (SELECT COALESCE( sum(LI.Tax), 0) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Status = @Active AND LI.Type != @Markup and LI.InvoiceID = I.ID) as {50},
                    (SELECT COALESCE( sum(T.Amount), 0) FROM Transactions T WHERE T.PAID=@PAID AND T.Type != 'Authorization' AND T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID {51} ) as {7},
                    (SELECT COALESCE( sum(T.Amount), 0) FROM Transactions T WHERE T.PAID=@PAID AND T.Type != 'Authorization' AND T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID ) as {66},
                    (SELECT COALESCE( sum(T.Amount), 0) FROM Transactions T JOIN PaymentAccounts P on T.PAID=@PAID AND P.PAID=@PAID AND T.PaymentAccountID = P.ID and P.Type = 'DirectDeposit' AND T.Type != 'Authorization' AND T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID {51} ) as {64},
                    (SELECT COALESCE( sum(T.Amount), 0) FROM Transactions T WHERE T.PAID=@PAID AND T.Type != 'Authorization' AND T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID AND T.InsertDate > @StartToDate AND T.InsertDate < @ToDate ) as {63},
                    (SELECT COALESCE( sum(T.Amount), 0) FROM Transactions T WHERE T.PAID=@PAID AND T.Type =  'Authorization' AND T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID {51} ) as {61},
                    
		    (SELECT top 1 p.subType FROM Transactions T join PaymentAccounts p on T.PAID=@PAID AND p.PAID=@PAID AND p.id = t.PaymentAccountID and P.Type = 'CreditCard' and T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID  order by Amount desc) as {59},
		    (SELECT top 1 p.DisplayAccountNumber FROM Transactions T join PaymentAccounts p on T.PAID=@PAID AND p.PAID=@PAID AND p.id = t.PaymentAccountID and P.Type = 'CreditCard' and T.Event = 'Commit' AND T.Status = 'Success' AND T.ReferenceTable = 'Invoices' AND T.ReferenceID = I.ID  order by Amount desc) as {60},
                    CASE
                        WHEN CONVERT(DATETIME, RM.Date, 101) = CONVERT(DATETIME, I.CheckInDate, 101) THEN @Arrival
                        WHEN CONVERT(DATETIME, RM.Date, 101) > CONVERT(DATETIME, I.CheckInDate, 101) AND
                             CONVERT(DATETIME, RM.Date, 101) < CONVERT(DATETIME, I.CheckOutDate, 101) THEN @StayOver
                        WHEN CONVERT(DATETIME, RM.Date, 101) = CONVERT(DATETIME, I.CheckOutDate, 101) THEN @Departure
                        ELSE 'Data Error!'
                    END as {8},
                    COALESCE( I.ConfirmationNumber, '' ) as {9},
                    CASE WHEN L.Type='InvoiceCreditCardHold' THEN 'Yes' ELSE '' END as {10},
                    I.ID as {11},
                    coalesce(I.Notes, '') as {12},
                    coalesce(I.Source, '') as {13},
                    coalesce(I.Reason, '') as {14},
                    coalesce(TB.StringValue, BkOn.StringValue, '') as {15},
                    coalesce((SELECT SUM(C.AdultCount) FROM Containers C WHERE C.PAID=@PAID AND C.InvoiceID = I.ID AND C.Status = @Active AND C.Type = @Lodging), 0) as {16},
                    coalesce((SELECT SUM(C.ChildCount) FROM Containers C WHERE C.PAID=@PAID AND C.InvoiceID = I.ID AND C.Status = @Active AND C.Type = @Lodging), 0) as {17},
                    coalesce(I.ArrivalTime, '') as {18},
                    coalesce(I.DepartureTime, '') as {19},
                    (select min(EH.LocalTime) from EntityHistory EH where EH.PAID=@PAID AND EH.RecordID = I.ID and EH.TableName='Invoices') as {20},
                    (SELECT COUNT(*) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.InvoiceID = I.ID AND LI.Type = @Room AND LI.Status = @Active) as {62},
                    (SELECT COUNT(DISTINCT DATE) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.InvoiceID = I.ID AND LI.Type = @Room AND LI.Status = @Active) as {21},
                    coalesce(U.OtherNames, '') as {22},
                    coalesce(U.CompanyName, '') as {23},
                    coalesce(U.AddrStreet1, '') as {24},
                    coalesce(U.AddrStreet2, '') as {25},
                    coalesce(U.AddrCity, '') as {26},
                    coalesce(U.AddrState, '') as {27},
                    coalesce(U.AddrZip, '') as {28},
                    coalesce(U.AddrCountry, '') as {29},
                    coalesce(U.Email1, '') as {30},
                    coalesce(U.Email2, '') as {31},
                    coalesce(U.Phone1, '') as {32},
                    coalesce(U.Phone2, '') as {33},
                    coalesce(U.Phone3, '') as {34},
                    coalesce(U.ID, 0.0) as {35},
                    coalesce(U.FirstName, '') as {36},
                    coalesce(U.LastName, '') as {37},
                    coalesce(U.Prefix, '') as {38},
                    coalesce(U.Notes, '') as {39},
                    I.ConfirmationNumber as {40},
                    coalesce(I.GuestNotes, '') AS {41},
                    0.0 AS {42},
                    LI.DatePaid AS {43},
                    0.0 AS {44},
                    LI.RateID AS D{45},
                    '' AS {45}
               FROM RateMatrix RM
                    JOIN LineItems LI ON LI.PAID=@PAID AND LI.Type=@Room AND LI.Status = @Active AND (CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101) {54}) AND {53}
                    JOIN Invoices I ON I.PAID=@PAID AND I.ID = LI.InvoiceID AND I.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut' )
                    JOIN Products P1 ON P1.PAID=@PAID AND P1.ID = LI.ProductId
                    LEFT OUTER JOIN Products P2 ON P2.PAID=@PAID AND P2.ID = P1.ExtendedRateID
                    LEFT OUTER JOIN Linker L ON L.Type = @LinkType AND L.Table1ID=I.ID AND L.Status = @Active
                    LEFT OUTER JOIN Users U on U.PAID=@PAID AND U.ID = I.PrimaryContactID
                    LEFT Join MetaAttributes TB on TB.PAID=@PAID AND I.ID = TB.RecordID and TB.Category='Invoices' and TB.Name='TakenBy'
                    LEFT Join MetaAttributes BkOn on BkOn.PAID=@PAID AND I.ID = BkOn.RecordID and BkOn.Category='Invoices' and BkOn.Name='BookedOn'
                    LEFT Join MetaAttributes MP on MP.PAID=@PAID AND P1.ID = MP.RecordID and MP.Category='Products' and MP.Name='PhoneExtension'
                WHERE {48} 
                ORDER BY {46}",
                                Field.GroupHeaderTitle.DbColumn,                // {0}
                                Field.Sales.RoomsAssigned.DbColumn,             // {1}
                                Field.Sales.CheckInDate.DbColumn,               // {2}
                                Field.Sales.CheckOutDate.DbColumn,              // {3}
                                Field.Sales.PrimaryGuestName.DbColumn,          // {4}
                                Field.Sales.NumGuests.DbColumn,                 // {5}
                                Field.Sales.TotalCosts.DbColumn,                // {6}
                                Field.Sales.AmountPaid.DbColumn,                // {7}
                                Field.Sales.ReservationStatus.DbColumn,         // {8}
                                Field.Sales.ConfirmationNum.DbColumn,           // {9}
                                Field.Sales.CreditCardHold.DbColumn,            // {10}
                                Field.Sales.ID.DbColumn,                        // {11}
                                Field.Sales.InternalNotes.DbColumn,             // {12}
                                Field.Sales.ReservationSource.DbColumn,         // {13}
                                Field.Sales.ReservationReason.DbColumn,         // {14}
                                Field.Sales.ResTakenBy.DbColumn,                // {15}
                                Field.Sales.NumAdults.DbColumn,                 // {16}
                                Field.Sales.NumChildren.DbColumn,               // {17}
                                Field.Sales.CheckInTime.DbColumn,               // {18}
                                Field.Sales.CheckOutTime.DbColumn,              // {19}
                                Field.Sales.SaleRecordDate.DbColumn,            // {20}
                                Field.Sales.NumberOfNights.DbColumn,            // {21}
                                Field.Customer.OtherNames.DbColumn,             // {22}
                                Field.Customer.Company.DbColumn,                // {23}
                                Field.Customer.Address1.DbColumn,               // {24}
                                Field.Customer.Address2.DbColumn,               // {25}
                                Field.Customer.City.DbColumn,                   // {26}
                                Field.Customer.StateName.DbColumn,              // {27}
                                Field.Customer.Zip.DbColumn,                    // {28}
                                Field.Customer.Country.DbColumn,                // {29}
                                Field.Customer.Email1.DbColumn,                 // {30}
                                Field.Customer.Email2.DbColumn,                 // {31}
                                Field.Customer.WorkPhone.DbColumn,              // {32}
                                Field.Customer.HomePhone.DbColumn,              // {33}
                                Field.Customer.MobilePhone.DbColumn,            // {34}
                                Field.Customer.ID.DbColumn,                     // {35}
                                Field.Customer.FirstName.DbColumn,              // {36}
                                Field.Customer.LastName.DbColumn,               // {37}
                                Field.Customer.Prefix.DbColumn,                 // {38}
                                Field.Customer.Notes.DbColumn,                  // {39}
                                Field.Sales.ConfirmationNum.DbColumn,           // {40}
                                Field.Sales.GuestNotes.DbColumn,                // {41}
                                Field.Sales.Revenue.DbColumn,                   // {42}
                                Field.Sales.DatePaid.DbColumn,                  // {43}
                                Field.Sales.AverageDailyRate,                   // {44}
                                Field.Sales.RateType.DbColumn,                  // {45}
                                sortClause,                                     // {46}
                                groupClause,                                    // {47}
                                WhereClause(),                                  // {48}
                                Field.Sales.LineItemDate.DbColumn,              // {49}
                                Field.Sales.TaxDetail.DbColumn,                 // {50}
                                AmountDueDateLimitation(),                      // {51}
                                AmountPaidDateLimitation(),                     // {52}
                                LineItemLimitation(),                           // {53}
                                NextDayLineItem(),                              // {54}
                                Field.Sales.AmountDueToday,                     // {55}
                                Field.Room.RoomType,                            // {56}
                                Field.Room.Abbreviation,                        // {57}
                                Field.Sales.RoomExtensions,                     // {58}
                                Field.Sales.CreditCardType,                     // {59}
                                Field.Sales.CreditCardUsed,                     // {60}
                                Field.Sales.AmountAuthorized.DbColumn,          // {61}
                                Field.Sales.NumberOfNightsReserved.DbColumn,    // {62}
                                Field.Sales.DepositTakenToday.DbColumn,         // {63}
                                BBAmountPaid.DbColumn,                          // {64}
                                Field.Sales.AmountDueToDate.DbColumn,           //{65}
                                Field.Sales.BalanceDueFuture.DbColumn           //{66}
                                );                                              

				// @FromDate is the start of the first day and @ToDate the end of the last day.
				// @StartToDate is midnight at the start of the end date, so "taken today" and
				// "departed before" compare against that final day.
				DataTable data = ClientBusinessProcess.FreeQuery(query, Timeout,
                    DbParam.StringIn("@Arrival", ArrivalStatus),
					DbParam.StringIn("@Departure", DepartureStatus),
					DbParam.StringIn("@StayOver", StayOverStatus),
					DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
					DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                    DbParam.StringIn("@Discount", LineItem.LineItemType.Discount),
					DbParam.StringIn("@Lodging", Container.ContainerType.Lodging),
					DbParam.DateTimeIn("@FromDate", StartDate.Date),
					DbParam.DateTimeIn("@ToDate", PmsReportBase.GetEndOfDay(EndDate)),
					DbParam.DateTimeIn("@StartToDate", EndDate.Date),
					DbParam.StringIn("@LinkType", LinkerType.InvoiceCreditCardHold),
                    DbParam.StringIn("@Markup", LineItem.LineItemType.Markup),
                    DbParam.IntegerIn("@PAID", Property.PortalAccountID)
				);

				// CollapseGroups must run before ApplyFilter so that overrides filter rows that
				// are already merged and carry revenue, rate type names and custom fields.
				CollapseGroups(data);
				ApplyFilter(data);
				tables.Add(data);
				CurrentDataSet++;
			}

			// After the last pass, -1 marks that no date pair is being processed.
			CurrentDataSet = -1;
			return tables.ToArray();
		}
		//should be overrided
		public virtual string AmountDueDateLimitation()
		{
			// Any fragment returned here is placed after the invoice match in the amount-paid,
			// direct-deposit and authorized subqueries. A non-empty value must therefore begin
			// with AND. The empty default leaves those totals without a date limit.
			return "";
		}
		//should be overrided
		public virtual string AmountPaidDateLimitation()
		{
			// Any fragment returned here is appended to the total-costs subquery, so a non-empty
			// value must begin with AND. The empty default counts every active non-markup line
			// item.
			return "";
		}

		public virtual string LineItemLimitation()
		{
			// This condition sits in the line item join, so it limits rate matrix dates to the
			// report range even when WhereClause filters on a different date.
			return @"RM.Date BETWEEN @FromDate AND @ToDate";
		}

		public virtual string NextDayLineItem()
		{
			// The fragment is placed inside the parentheses of the date match, so it must begin
			// with OR. With it, the line item for the last night also matches the next day's rate
			// matrix date, which is how a departure day gets a row. Returning an empty string
			// keeps only same-day matches.
			return @"OR DATEADD( day, 1, CONVERT(DATETIME, LI.Date, 101) ) = CONVERT(DATETIME, RM.Date, 101)";
		}

		public virtual string WhereClause()
		{
			string columnName;
            // Booking-date and check-out modes filter on the earliest history entry for the
            // invoice, the same expression the query uses for the sale record date. The other
            // modes filter on the stay date.
            if (_sortBy == SortBy.BookingDate || _sortBy == SortBy.CheckOutDate)
				columnName = "(select min(EH.LocalTime) from EntityHistory EH where EH.PAID=@PAID AND EH.RecordID = I.ID and EH.TableName='Invoices')";
			else
				columnName = "RM.Date";

			return columnName + " BETWEEN @FromDate AND @ToDate";
		}

		// assumes sorted by room name field
		public virtual void CollapseGroups(DataTable data)
		{
		    Log.Debug("CollapseGroups called with " + data.Rows.Count + " records.");
			// An empty result returns here at once, before any columns are added, so an empty
			// table has no custom field columns.
			if (data.Rows.Count == 0)
				return;

			// These columns are made writable, and any length limit is lifted, because merging
			// writes joined room lists and summed amounts back into the earlier row.
			data.Columns[Field.Sales.RoomsAssigned.DbColumn].ReadOnly = false;
			data.Columns[Field.Sales.RoomsAssigned.DbColumn].MaxLength = int.MaxValue;
			data.Columns[Field.Sales.RoomExtensions.DbColumn].ReadOnly = false;
			data.Columns[Field.Sales.RoomExtensions.DbColumn].MaxLength = int.MaxValue;
			data.Columns[Field.Sales.PrimaryGuestName.DbColumn].ReadOnly = false;
			data.Columns[Field.Sales.Revenue.DbColumn].ReadOnly = false;

			List<string> roomNames = new List<string>();
			// The list is seeded with the last row's room because the walk starts from the bottom.
			// It holds the rooms already merged into the current invoice's row.
			roomNames.Add((string) data.Rows[data.Rows.Count - 1][Field.Sales.RoomsAssigned.DbColumn]);

			// Custom fields intermediate storage
			data.Columns.Add(Field.Sales.CustomField1.DbColumn);
			data.Columns.Add(Field.Sales.CustomField2.DbColumn);
			data.Columns.Add(Field.Sales.CustomField3.DbColumn);
			data.Columns.Add(Field.Sales.CustomField4.DbColumn);
			data.Columns.Add(Field.Sales.CustomField5.DbColumn);
			data.Columns.Add(Field.Sales.CustomField6.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck1.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck2.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck3.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck4.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck5.DbColumn);
			data.Columns.Add(Field.Sales.CustomCheck6.DbColumn);
			data.Columns.Add(Field.Customer.CustomField1.DbColumn);
			data.Columns.Add(Field.Customer.CustomField2.DbColumn);
			data.Columns.Add(Field.Customer.CustomField3.DbColumn);
			data.Columns.Add(Field.Customer.CustomField4.DbColumn);
			data.Columns.Add(Field.Customer.CustomField5.DbColumn);
			data.Columns.Add(Field.Customer.CustomField6.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck1.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck2.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck3.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck4.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck5.DbColumn);
			data.Columns.Add(Field.Customer.CustomCheck6.DbColumn);

			// Rate types are loaded once per call and looked up by ID for every row, instead of
			// being joined in SQL.
			RateTypeCollection rateTypeCollection = RateTypeCollection.Get(_stateToken);
			Dictionary<double, string> rateTypes = new Dictionary<double, string>();
			foreach (RateType rateType in rateTypeCollection)
				rateTypes[rateType.ID] = rateType.Name;

			// The walk runs from the last row to the first and compares each row with the one
			// above it. Removing the current row leaves every index still to be visited unchanged.
			// A merged row's values flow into the row above, which is visited next.
			for (int dataRowIndex = data.Rows.Count - 1; dataRowIndex >= 0; dataRowIndex--)
			{
				DataRow previousRow = (dataRowIndex == 0 ? null : data.Rows[dataRowIndex - 1]);
				DataRow currentRow = data.Rows[dataRowIndex];

				double invoiceId = (double)currentRow[Field.Sales.ID.DbColumn];
				double customerId = (double)currentRow[Field.Customer.ID.DbColumn];

				// A missing rate ID, or one not among the loaded rate types, shows as "Deleted".
				if (currentRow["D" + Field.Sales.RateType.DbColumn] == DBNull.Value)
					currentRow[Field.Sales.RateType.DbColumn] = "Deleted";
				else
				{
					double id = (double)currentRow["D" + Field.Sales.RateType.DbColumn];
					currentRow[Field.Sales.RateType.DbColumn] = rateTypes.ContainsKey(id) ? rateTypes[id] : "Deleted";
				}

				CustomFieldInformation customFields;
				// Custom fields are fetched once per invoice ID and kept in _invoiceCustomFields
				// for the life of this report object, so repeat rows and later date passes reuse
				// them.
				if (_invoiceCustomFields.ContainsKey(invoiceId))
				{
					customFields = _invoiceCustomFields[invoiceId];
				}
				else
				{
					customFields = new CustomFieldInformation();
					// One query returns both the invoice's and the primary contact's custom
					// attributes, and the Category column tells them apart.
					DataTable customData = ClientBusinessProcess.FreeQuery(@"SELECT Category, Name, NumberValue, StringValue FROM Metaattributes WHERE PAID=@PAID AND ((Category = 'Invoices' AND RecordId = @InvoiceID) OR (Category = 'Users' AND RecordId = @UserID)) AND Name LIKE 'Custom%'", Timeout,
						DbParam.DoubleIn("@InvoiceID", invoiceId),
						DbParam.DoubleIn("@UserID", customerId),
                        DbParam.IntegerIn("@PAID", Property.PortalAccountID)
					);
					foreach (DataRow row in customData.Rows)
					{
						// NumberValue selects the slot. Values outside 0 to 5 are skipped, so only
						// six fields and six checks per kind are kept, and slots with no row stay
						// null.
						int i = Convert.ToInt32(row["NumberValue"]);
						if (i < 0 || i > 5)
							continue;

						if ((string)row["Category"] == "Invoices" && (string)row["Name"] == "CustomFields")
							customFields.InvoiceFields[i] = (string)row["StringValue"];

						if ((string)row["Category"] == "Invoices" && (string)row["Name"] == "CustomBooleans")
							customFields.InvoiceBooleans[i] = (string)row["StringValue"];

						if ((string)row["Category"] == "Users" && (string)row["Name"] == "CustomFields")
							customFields.UserFields[i] = (string)row["StringValue"];

						if ((string)row["Category"] == "Users" && (string)row["Name"] == "CustomBooleans")
							customFields.UserBooleans[i] = (string)row["StringValue"];
					}
					_invoiceCustomFields[invoiceId] = customFields;
				}

				currentRow[Field.Sales.CustomField1.DbColumn] = customFields.InvoiceFields[0];
				currentRow[Field.Sales.CustomField2.DbColumn] = customFields.InvoiceFields[1];
				currentRow[Field.Sales.CustomField3.DbColumn] = customFields.InvoiceFields[2];
				currentRow[Field.Sales.CustomField4.DbColumn] = customFields.InvoiceFields[3];
				currentRow[Field.Sales.CustomField5.DbColumn] = customFields.InvoiceFields[4];
				currentRow[Field.Sales.CustomField6.DbColumn] = customFields.InvoiceFields[5];
				currentRow[Field.Sales.CustomCheck1.DbColumn] = customFields.InvoiceBooleans[0];
				currentRow[Field.Sales.CustomCheck2.DbColumn] = customFields.InvoiceBooleans[1];
				currentRow[Field.Sales.CustomCheck3.DbColumn] = customFields.InvoiceBooleans[2];
				currentRow[Field.Sales.CustomCheck4.DbColumn] = customFields.InvoiceBooleans[3];
				currentRow[Field.Sales.CustomCheck5.DbColumn] = customFields.InvoiceBooleans[4];
				currentRow[Field.Sales.CustomCheck6.DbColumn] = customFields.InvoiceBooleans[5];
				currentRow[Field.Customer.CustomField1.DbColumn] = customFields.UserFields[0];
				currentRow[Field.Customer.CustomField2.DbColumn] = customFields.UserFields[1];
				currentRow[Field.Customer.CustomField3.DbColumn] = customFields.UserFields[2];
				currentRow[Field.Customer.CustomField4.DbColumn] = customFields.UserFields[3];
				currentRow[Field.Customer.CustomField5.DbColumn] = customFields.UserFields[4];
				currentRow[Field.Customer.CustomField6.DbColumn] = customFields.UserFields[5];
				currentRow[Field.Customer.CustomCheck1.DbColumn] = customFields.UserBooleans[0];
				currentRow[Field.Customer.CustomCheck2.DbColumn] = customFields.UserBooleans[1];
				currentRow[Field.Customer.CustomCheck3.DbColumn] = customFields.UserBooleans[2];
				currentRow[Field.Customer.CustomCheck4.DbColumn] = customFields.UserBooleans[3];
				currentRow[Field.Customer.CustomCheck5.DbColumn] = customFields.UserBooleans[4];
				currentRow[Field.Customer.CustomCheck6.DbColumn] = customFields.UserBooleans[5];
				// Example: total costs 230 with tax detail 30 gives revenue 200. Both inputs are
				// invoice-wide subquery totals, so every row of one invoice carries the same
				// revenue.
				decimal totalCosts = (decimal)currentRow[Field.Sales.TotalCosts.DbColumn];
				decimal taxDetail = (decimal)currentRow[Field.Sales.TaxDetail.DbColumn];
				decimal revenue = totalCosts - taxDetail;
				currentRow[Field.Sales.Revenue.DbColumn] = revenue;
				// Row 0 has no row above it, so it never merges and is left as it is.
				if (dataRowIndex != 0 && previousRow != null)
				{
					object previousGroupTitle = previousRow[Field.GroupHeaderTitle.DbColumn];
					object currentGroupTitle = currentRow[Field.GroupHeaderTitle.DbColumn];

					// Rows merge only when they share both the group title and the invoice ID. A
					// different invoice within the same group just restarts the room list.
					if (previousGroupTitle.Equals(currentGroupTitle))
					{
						string previousRoomExtensions = (string)previousRow[Field.Sales.RoomExtensions.DbColumn];

						if (previousRow[Field.Sales.ID.DbColumn].Equals(currentRow[Field.Sales.ID.DbColumn]))
						{
							string roomName = (string)previousRow[Field.Sales.RoomsAssigned.DbColumn];
							string nextRoomName = (string)currentRow[Field.Sales.RoomsAssigned.DbColumn];
							Log.Debug("Merging rooms " + roomName + " and " + nextRoomName);
							string nextRoomExtensions = (string)currentRow[Field.Sales.RoomExtensions.DbColumn];

							// Example with rows A, B, C of one invoice: the list starts as {C}. At
							// index 2, B is new, so the row above becomes "B, C" and the current
							// row is removed. At index 1, A is new, so it becomes "A, B, C".
							if (!roomNames.Contains(roomName))
							{
								roomNames.Add(roomName);

								if (string.IsNullOrEmpty(previousRow[Field.Sales.RoomsAssigned.DbColumn].ToString()))
									previousRow[Field.Sales.RoomsAssigned.DbColumn] = nextRoomName;
								else
									previousRow[Field.Sales.RoomsAssigned.DbColumn] += ", " + nextRoomName;

								if (!string.IsNullOrEmpty(nextRoomExtensions))
								{
									if (!string.IsNullOrEmpty(previousRoomExtensions))
										previousRow[Field.Sales.RoomExtensions.DbColumn] += ", " + nextRoomExtensions;
									else previousRow[Field.Sales.RoomExtensions.DbColumn] = nextRoomExtensions;
								}
							}
							else
							{
								// When the room above is already listed, the row above takes over
								// the current row's room text and extensions instead of appending
								// to them. So an invoice whose rows all carry room A collapses to
								// a single "A".
								previousRow[Field.Sales.RoomsAssigned.DbColumn] = nextRoomName;
								previousRow[Field.Sales.RoomExtensions.DbColumn] = nextRoomExtensions;
							}

							// Each row's amount due today is its own line item amount plus tax.
							// The merged row therefore carries the sum over all of its rooms.
							decimal previousRowAmountDueToday = (decimal) previousRow[Field.Sales.AmountDueToday.DbColumn];
							decimal currentRowAmountDueToday = (decimal)currentRow[Field.Sales.AmountDueToday.DbColumn];
							previousRow[Field.Sales.AmountDueToday.DbColumn] = previousRowAmountDueToday + currentRowAmountDueToday;

							// The removed row's other values are dropped; only its room names,
							// extensions and amount due today survive in the row above.
							data.Rows.RemoveAt(dataRowIndex);
						}
						else
						{
							// A new invoice starts within the same group, so the room list
							// restarts from that invoice's bottom row.
							roomNames.Clear();
							roomNames.Add((string)previousRow[Field.Sales.RoomsAssigned.DbColumn]);	
						}
					}
					else
					{
						// The group changes between these rows, so the room list restarts from the
						// row above.
						roomNames.Clear();
						roomNames.Add((string) previousRow[Field.Sales.RoomsAssigned.DbColumn]);
						// Spaces and leading or trailing commas are stripped from the guest name
						// only on the row just above a group change.
						previousRow[Field.Sales.PrimaryGuestName.DbColumn] =
							((string) previousRow[Field.Sales.PrimaryGuestName.DbColumn]).Trim().TrimEnd(new char[] {','}).TrimStart(new char[] {','});						
					}
				}
			}
		}

		/// <summary>
		/// Called on each table after CollapseGroups and before the table is added to the result.
		/// The default keeps every row; overrides may change or remove rows.
		/// </summary>
		protected virtual void ApplyFilter(DataTable data)
		{
		}

		protected virtual bool CheckRowForExclusion(string status, decimal amount, decimal paid, decimal balance,
			bool isCreditCardHold, DateTime arrivalDate, DateTime departureDate)
		{
			return true;
		}

		public override string FormatField(ReportFieldDescriptor field, object value)
		{
            // Month-year titles hold the raw check-in value and go to the base formatting
            // unchanged.
            if (_sortBy == SortBy.MonthYear && field == Field.GroupHeaderTitle)
				return base.FormatField(field, value);

            // In the date-grouped modes the title is a rate matrix date, shown as the weekday
            // followed by MM/dd/yyyy.
            if (field == Field.GroupHeaderTitle && _sortBy != SortBy.BookingDate && _sortBy != SortBy.CheckOutDate)
			{
				DateTime date = Str.ParseDateTimeInvariant(value.ToString());
				value = date.ToString("dddd, MM/dd/yyyy");
			}
            else if(_sortBy != SortBy.CheckOutDate)
			{
                // Outside check-out mode these three dates are shown as MM/dd/yyyy. In check-out
                // mode they stay as Detail left them, a short date string.
                if (CollectionHelper.In(field, Field.Sales.CheckInDate, Field.Sales.CheckOutDate, Field.Sales.SaleRecordDate))
                    value = Str.ParseDateTimeInvariant(value.ToString()).ToString("MM/dd/yyyy");
			}

			return base.FormatField(field, value);

		}

		/// <summary>
		/// The sort mode, room sort order and grouping flag are set only by the full constructor
		/// and read by GetData, WhereClause and FormatField.
		/// </summary>
		ReservationReportBase.SortBy _sortBy;
		RoomSortBy _roomSortBy;
		bool _isGrouping;

		StateToken _stateToken;
		State _state;
		/// <summary>
		/// Filled in the constructor and passed to GetExtrasInfo for each invoice in Detail.
		/// </summary>
		List<double> _excludedExtras;

		/// <summary>
		/// Invoices already loaded in Detail, keyed by invoice ID, so each invoice is fetched at
		/// most once per report object.
		/// </summary>
		readonly Dictionary<double, Invoice> _invoices = new Dictionary<double, Invoice>();

		/// <summary>
		/// Holds one invoice's and its contact's custom values; array slot i is custom field or
		/// check i + 1.
		/// </summary>
		private class CustomFieldInformation
		{
			public readonly string[] InvoiceFields;
			public readonly string[] InvoiceBooleans;
			public readonly string[] UserFields;
			public readonly string[] UserBooleans;

			public CustomFieldInformation()
			{
				InvoiceFields = new string[6];
				InvoiceBooleans = new string[6];
				UserFields = new string[6];
				UserBooleans = new string[6];

				InvoiceFields[0] = InvoiceFields[1] = InvoiceFields[2] = InvoiceFields[3] = InvoiceFields[4] = InvoiceFields[5] = null;
				InvoiceBooleans[0] = InvoiceBooleans[1] = InvoiceBooleans[2] = InvoiceBooleans[3] = InvoiceBooleans[4] = InvoiceBooleans[5] = null;
				UserFields[0] = UserFields[1] = UserFields[2] = UserFields[3] = UserFields[4] = UserFields[5] = null;
				UserBooleans[0] = UserBooleans[1] = UserBooleans[2] = UserBooleans[3] = UserBooleans[4] = UserBooleans[5] = null;
			}
		}

		/// <summary>
		/// Keyed by invoice ID and never cleared, so values loaded in one GetData call are reused
		/// by later calls on the same object.
		/// </summary>
		private readonly Dictionary<double, CustomFieldInformation> _invoiceCustomFields =
			new Dictionary<double, CustomFieldInformation>();

		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
		{
			// The tax shown for a row is the invoice-wide tax total, not the tax of the row's own
			// line item.
			detail[Field.Sales.Tax] = detail[Field.Sales.TaxDetail];
			// Amount due is total costs minus all payments, floored at zero. For example, 300 in
			// costs with 350 paid gives 0, not -50.
			decimal amountDue = (decimal)detail[Field.Sales.TotalCosts] - (decimal)detail[Field.Sales.AmountPaid];
			detail[Field.Sales.AmountDue] = amountDue < decimal.Zero ? decimal.Zero : amountDue;
			// The divisor is the count of active room line items on the invoice. Every row comes
			// from a join on such an item, so the count is at least 1.
			detail[Field.Sales.AverageDailyRate] = (decimal)detail[Field.Sales.Revenue] / Convert.ToDecimal(detail[Field.Sales.NumberOfNightsReserved]);

			if (detail[Field.Sales.CheckInDate] != DBNull.Value && !(detail[Field.Sales.CheckInDate] is string))
				detail[Field.Sales.CheckInDate] = ((DateTime)detail[Field.Sales.CheckInDate]).ToShortDateString();

			if (detail[Field.Sales.CheckOutDate] != DBNull.Value && !(detail[Field.Sales.CheckOutDate] is string))
				detail[Field.Sales.CheckOutDate] = ((DateTime)detail[Field.Sales.CheckOutDate]).ToShortDateString();

			// The day of the week has to be read while the value is still a DateTime, because the
			// next line replaces it with a string.
			if (detail[Field.Sales.SaleRecordDate] != DBNull.Value && !(detail[Field.Sales.SaleRecordDate] is string))
			{
				detail[Field.Sales.SaleRecordDayOfWeek] = ((DateTime)detail[Field.Sales.SaleRecordDate]).DayOfWeek.ToString();
				detail[Field.Sales.SaleRecordDate] = ((DateTime)detail[Field.Sales.SaleRecordDate]).ToShortDateString();
			}

			// A label is blanked when its number is empty.
			string work = detail[Field.Customer.WorkPhone] as string;
			string home = detail[Field.Customer.HomePhone] as string;
			string mobile = detail[Field.Customer.MobilePhone] as string;
			detail[Field.Customer.AllPhones] = Str.SmartConcatenate(" ",
				string.IsNullOrEmpty(work) ? "" : "Work", work,
				string.IsNullOrEmpty(home) ? "" : "Home", home,
				string.IsNullOrEmpty(mobile) ? "" : "Mobile", mobile
			);

			detail[Field.Customer.AllEmails] = Str.SmartConcatenate(" ",
				detail[Field.Customer.Email1] as string,
				detail[Field.Customer.Email2] as string
			);

			// DBNull names become empty strings before they are joined as "Last, First".
			string lastName = (detail[Field.Customer.LastName] != DBNull.Value ? (string)detail[Field.Customer.LastName] : "");
			string firstName = (detail[Field.Customer.FirstName] != DBNull.Value ? (string)detail[Field.Customer.FirstName] : "");

			string fullName = Str.SmartConcatenate(", ", lastName, firstName);
			detail[Field.Customer.FullName] = fullName;

			detail[Field.Customer.StateCode] = Geopoli.FindStateAbbreviation(detail[Field.Customer.Country] as string,
				detail[Field.Customer.StateName] as string);

			// A DBNull ID gives null here, and AllOccasions then stays empty. A failing lookup
			// also leaves it empty.
			double? customerId = detail[Field.Customer.ID] as double?;
			detail[Field.Customer.AllOccasions] = string.Empty;
			if (customerId.HasValue)
			{
				try
				{
					detail[Field.Customer.AllOccasions] = OccasionCollection.Get(customerId.Value).ToString();
				}
				catch
				{ /*query above failed*/ }
			}

			double? invoiceId = detail[Field.Sales.ID] as double?;
			DateTime? lineItemDate = detail[Field.Sales.LineItemDate] as DateTime?;

			if (invoiceId.HasValue)
			{
				Invoice invoice;
				// The invoice is loaded from _invoices or fetched once and added to it. If the
				// fetch returns null, the else branch below fills in empty values.
				if (_invoices.ContainsKey(invoiceId.Value))
				{
					invoice = _invoices[invoiceId.Value];
				}
				else if ((invoice = Invoice.Get(invoiceId.Value)) != null)
				{
					_invoices[invoiceId.Value] = invoice;
				}

				if (invoice != null)
				{
					// Only the date part is kept, so the comparisons below ignore the time of day.
					if (lineItemDate.HasValue)
					{
						// so it matches for == compare below
						lineItemDate = lineItemDate.Value.Date;
					}

					// Counts lodging packages by name. When the row has a line item date, only
					// packages whose lodging dates cover that date are counted. Two containers
					// named P give "P x 2"; one gives "P".
					Dictionary<string, int> packageCount = new Dictionary<string, int>();
					foreach (Container container in invoice.Containers)
					{
						if (container.Type == Container.ContainerType.Lodging && container.IsLodgingPackage)
						{
							DateTime? first = container.GetFirstLodgingDate();
							DateTime? last = container.GetLastLodgingDate();

							if (lineItemDate.HasValue)
							{
								// A package with no first lodging date is skipped when filtering
								// by date.
								if (!first.HasValue || first.Value.Date > lineItemDate.Value) continue;
								if (last.Value.Date < lineItemDate.Value) continue;
							}

							if (container.Name != null)
							{
								if (packageCount.ContainsKey(container.Name))
									packageCount[container.Name]++;
								else
									packageCount.Add(container.Name, 1);
							}
						}
					}

					StringBuilder sb = new StringBuilder();
					foreach (KeyValuePair<string, int> pair in packageCount)
					{
						if (sb.Length > 0) sb.Append(", ");
						if (pair.Value == 1) sb.Append(pair.Key);
						else sb.AppendFormat("{0} x {1}", pair.Key, pair.Value);
					}

					detail[Field.Sales.LodgingPackages] = sb.ToString();
					// The extras text comes from the whole invoice, filtered by the excluded list
					// built in the constructor.
					detail[Field.Sales.Extra] = InvoiceReportBase.GetExtrasInfo(invoice, _excludedExtras);

					// The dictionary is reused for the second pass, which counts lodging
					// containers that are not packages and writes them as AddonPackages.
					packageCount.Clear();

// Computing some parameters for Deposit calculations 
					
					decimal amountSum = decimal.Zero;
					// Example with two room nights of 100 + 10 tax and 120 + 12 tax: sum 242,
					// without tax 220, first night 110 and 100, average 121 and 110, maximum 132
					// and 120, count 2.
					decimal amountWithoutTaxSum = decimal.Zero;
					decimal amountFirstNight = decimal.Zero;
					decimal amountFirstNightWithoutTax = decimal.Zero;
					decimal averageAmount = decimal.Zero;
					decimal averageAmountWithoutTax = decimal.Zero;
					decimal amountMax = decimal.Zero;
					decimal amountMaxWithoutTax = decimal.Zero;
					int lineItemsCount = 0;
					// amountFirstNight is the amount on the earliest night.
					DateTime minDate = DateTime.MaxValue;
					// A single pass over the containers both gathers the deposit figures from
					// every room line item and counts the named non-package lodging containers.
					foreach (Container container in invoice.Containers)
					{
						foreach(LineItem lineItem in container.LineItems)
						{
							if (lineItem.Type != LineItem.LineItemType.Room) continue;
							lineItemsCount += 1;
							amountSum += lineItem.Amount + lineItem.Tax;
							amountWithoutTaxSum += lineItem.Amount;
							// The strict comparison keeps the first item seen when two items share
							// the earliest date.
							if (minDate > lineItem.Date)
							{
								minDate = lineItem.Date;
								amountFirstNight = lineItem.Amount + lineItem.Tax;
								amountFirstNightWithoutTax = lineItem.Amount;
							}
							if (amountMax < lineItem.Amount + lineItem.Tax)
							{
								amountMax = lineItem.Amount + lineItem.Tax;
							}
							if (amountMaxWithoutTax < lineItem.Amount)
							{
								amountMaxWithoutTax = lineItem.Amount;
							}
						}
						// The averages are recomputed after each container, so they reflect all
						// containers once the loop ends. They come before the date filter below,
						// so the continue statements there do not skip any line items for the
						// deposit figures.
						averageAmount = lineItemsCount == 0 ? decimal.Zero : amountSum/lineItemsCount;
						averageAmountWithoutTax = lineItemsCount == 0 ? decimal.Zero : amountWithoutTaxSum/lineItemsCount;
						
						// END deposit parameters
						// A room booked on its own has no container name (AddRoom names only packages), as in the first pass.
						if (container.Type == Container.ContainerType.Lodging && !container.IsLodgingPackage && container.Name != null)
						{
							// These containers use their full first and last dates rather than
							// their lodging dates.
							DateTime? first = container.GetFirstDate();
							DateTime? last = container.GetLastDate();

							if (lineItemDate.HasValue)
							{
								// Continue moves on to the next container, leaving out of the
								// count any container whose dates do not cover the row's line item
								// date.
								if (!first.HasValue || first.Value.Date > lineItemDate.Value) continue;
								if (last.Value.Date < lineItemDate.Value) continue;
							}

						    if (packageCount.ContainsKey(container.Name))
								packageCount[container.Name]++;
							else
								packageCount.Add(container.Name, 1);
						}
					}
					sb = new StringBuilder();
					foreach (KeyValuePair<string, int> pair in packageCount)
					{
						if (sb.Length > 0) sb.Append(", ");
						if (pair.Value == 1) sb.Append(pair.Key);
						else sb.AppendFormat("{0} x {1}", pair.Key, pair.Value);
					}

					// The second count is formatted the same way as the lodging packages.
					detail[Field.Sales.AddonPackages] = sb.ToString();
					detail[Field.Sales.RoomsDescription] = GetRoomsDescription(invoice)[RoomReportData.Description];
					// The deposit due is computed from the room line item figures gathered above
					// together with the settings carried by _state.
					detail[Field.Sales.DepositDue] = PriceCalculator.CalculateDepositAmount(_state, amountSum, amountWithoutTaxSum, amountFirstNight, amountFirstNightWithoutTax, averageAmount, averageAmountWithoutTax, amountMax, amountMaxWithoutTax, lineItemsCount);
				}
				else
				{
					// Without an invoice, the package, room, extras and deposit due fields are set
					// to empty text and zero so that later formatting finds every computed field
					// present.
					detail[Field.Sales.LodgingPackages] = string.Empty;
					detail[Field.Sales.AddonPackages] = string.Empty;
					detail[Field.Sales.RoomsDescription] = string.Empty;
					detail[Field.Sales.Extra] = string.Empty;
					detail[Field.Sales.DepositDue] = 0.0m;
				}
			}
			else
			{
				// A row without an invoice ID gets the same empty values.
				detail[Field.Sales.LodgingPackages] = string.Empty;
				detail[Field.Sales.AddonPackages] = string.Empty;
				detail[Field.Sales.RoomsDescription] = string.Empty;
				detail[Field.Sales.Extra] = string.Empty;
				detail[Field.Sales.DepositDue] = 0.0m;
			}

			// The deposit paid is all committed payments minus those from direct-deposit accounts.
			decimal depositPaid = (decimal)detail[Field.Sales.AmountPaid] - (decimal)detail[BBAmountPaid];
			decimal amountDueToday = (decimal)detail[Field.Sales.AmountDueToday];
			decimal totalCosts = (decimal)detail[Field.Sales.TotalCosts];
			// The column arrives from the query as the all-time payment total, and is replaced
			// here by total costs minus that total.
			detail[Field.Sales.BalanceDueFuture] = totalCosts - (decimal) detail[Field.Sales.BalanceDueFuture];
		    // The amount due to date covers line items before the end of the report's last day.
		    // This row's own share, which after merging is the sum over its rooms, is taken out of
		    // it.
		    decimal amountDueToDate = (decimal)detail[Field.Sales.AmountDueToDate] - amountDueToday;
			// The deposit first covers what was due before today, up to what was paid. Example:
			// paid 150, due to date 200 and due today 80 gives 120 due before today, all of it
			// covered.
			decimal depositUsed = amountDueToDate > depositPaid ? depositPaid : amountDueToDate;
			// Whatever deposit remains after the earlier charges covers today's amount. In the
			// example, 150 is less than 120 + 80, and 150 is not equal to 120, so 30 is used
			// today.
			decimal depositUsedToday = depositPaid >= depositUsed + amountDueToday ? amountDueToday :
				depositPaid == depositUsed ? decimal.Zero : depositPaid - depositUsed;
			// In the example, 80 − 30 leaves 50 due today and 120 − 120 leaves 0 past due, so 150
			// is used in total and none is unused.
			decimal amountDueTodayUpdate = amountDueToday - depositUsedToday;
			decimal amountPastDue = amountDueToDate - depositUsed;
			decimal depositUsedTotal = depositUsed + depositUsedToday;
		    detail[Field.Sales.AmountPastDue] = amountPastDue;
			detail[Field.Sales.DepositUsed] = depositUsedTotal;
			detail[Field.Sales.Deposit] = depositPaid;
			detail[Field.Sales.DepositUsedToday] = depositUsedToday;
			detail[Field.Sales.AmountDueToday] = amountDueTodayUpdate;
			// The balance due is past due plus what is still due today, floored at zero; in the
			// example it is 50.
			detail[Field.Sales.BalanceDue] = amountPastDue + amountDueTodayUpdate < decimal.Zero ? decimal.Zero : amountPastDue + amountDueTodayUpdate;
			// With total costs of 300 and 150 paid, the refund is 0 and accounts payable is 150.
			// With 500 paid, the refund is 200 and accounts payable is 0.
			detail[Field.Sales.RefundDue] = depositPaid < totalCosts ? 0.0m : depositPaid - totalCosts;
			detail[Field.Sales.AccountsPayable] = depositPaid > totalCosts ? 0.0m : totalCosts - depositPaid;
			detail[Field.Sales.Charges] = totalCosts;
			// With 500 paid, 120 due before today and 80 due today, all 200 is used, leaving 300
			// unused.
			detail[Field.Sales.DepositUnused] = depositPaid - depositUsedTotal;
			// A reservation whose deposit exceeds what has been used shows the negative
			// difference, for example 200 − 500 = −300. Otherwise it shows the balance due.
			detail[Field.Sales.BalanceDueRes] = (depositUsedTotal - depositPaid) < decimal.Zero ?
				depositUsedTotal - depositPaid : (decimal)detail[Field.Sales.BalanceDue];

			base.Detail(report, group, detail);
		}

		public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.BeginReport(report);
			// The date range text is left empty when there is only one date pair.
			report[Field.Template.DateRange] = Dates.Length == 1 ? "" : GetRange();
		}
		
		/// <summary>
		/// This descriptor is both a selected detail field and the alias of the direct-deposit
		/// payment subquery. It is shared across all instances because it is static.
		/// </summary>
		public static ReportFieldDescriptor BBAmountPaid = new ReportFieldDescriptor("BBPaid", "Amount Paid Without BB Directdepoitis");
	}
}
