/*
 * Builds a housekeeping report with one row per active, enabled room per night, labelled with the
 * work that room needs. GetData runs one SQL query in which every booked night is a stay over,
 * out-of-service nights carry that status and unbooked nights are empty. FilterResults then
 * compares each row with its neighbours of the same room to derive arrival, departure,
 * back-in-service and change-sheets rows. It drops statuses the FilterBy flags exclude and dates
 * outside the range, sorts the table and sums per-invoice totals into fields. The Detail, EndGroup
 * and EndReport overrides later fill computed text from per-invoice caches, turn group headers
 * into long dates and publish those totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting {
	/// <summary>
	/// Report over room nights. The fields at the end of the class hold the constructor's options,
	/// caches filled lazily by Detail, and totals that FilterResults writes and EndReport reads.
	/// </summary>
	public class HousekeepingReport : PmsReportBase {
		#region REFERENCES
		/// <summary>
		/// Resolves by reflection to the declaring type's name and is pushed as the logging context
		/// for GetData.
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		private static readonly string  RoomType = LineItem.LineItemType.Room.ToString();
		private static readonly string  OutOfserviceType = LineItem.LineItemType.OutOfService.ToString();
		/// <summary>
		/// Database column aliases. They are both written into the SQL through _dbColumnNames and
		/// used as DataRow column keys in FilterResults and the sort, so each pair must stay the
		/// same string.
		/// </summary>
		private static readonly string RoomNameField = Field.Room.Name.DbColumn;
		private static readonly string ReservationStatusField = Field.Sales.ReservationStatus.DbColumn;
		private static readonly string HousekeeperField = Field.Room.Housekeeper.DbColumn;
		private static readonly string ReservationDateField = Field.Date.DbColumn;
		private static readonly string GroupHeader = Field.GroupHeaderTitle.DbColumn;
		/// <summary>
		/// Status labels taken from the FilterBy Name attributes. The SQL writes three of them into
		/// the status column and FilterResults writes the rest, so every status check is an exact
		/// string match against these values, digit prefix included.
		/// </summary>
		private static readonly string ArrivalString = NameAttribute.GetValue(FilterBy.Arrivals);
		private static readonly string DepartureString = NameAttribute.GetValue(FilterBy.Departures);
		private static readonly string StayOverString = NameAttribute.GetValue(FilterBy.StayOvers);
		private static readonly string EmptyString = NameAttribute.GetValue(FilterBy.EmptyRooms);
		private static readonly string OutOfServiceString = NameAttribute.GetValue(FilterBy.OutOfService);
		private static readonly string BackInServiceString = NameAttribute.GetValue(FilterBy.BackInService);
		private static readonly string ChangeSheetsString = NameAttribute.GetValue(FilterBy.ChangeSheets);
		private static readonly string ContainerIdString = Field.Sales.ContainerID.DbColumn;

		/// <summary>
		/// Alias of the invoice ID column, placeholder 64 in the query. It is coalesced to 0, so
		/// empty rooms carry invoice 0.
		/// </summary>
		private const string InvoiceIdString = "InvoiceID";
		#endregion

		/// <summary>
		/// Bit flags, so one report can show any mix of statuses. Each Name starts with a digit and
		/// a space. That digit makes the statuses sort in the order Departure, Back In Service,
		/// Arrival, Stay Over, Change Sheets, Out Of Service, Empty when a sort key includes the
		/// status. Detail and EndGroup cut those two characters off for display.
		/// </summary>
		[Flags]
		public enum FilterBy {
			[Name("1  ")]
			None = 0,
			[Name("4 Arrival")]
			Arrivals = 1,
			[Name("2 Departure")]
			Departures = 2,
			[Name("5 Stay Over")]
			StayOvers = 4,
			[Name("8 Empty")]
			EmptyRooms = 8,
			[Name("7 Out Of Service")]
			OutOfService = 16,
			[Name("3 Back In Service")]
			BackInService = 32,
			[Name("6 Change Sheets")]
			ChangeSheets = 64
		}

		/// <summary>
		/// Creates the report with no state or dates. The filter stays None, so the filter label is
		/// empty, and the change-sheets interval keeps its field default.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to be refactored.")]
		public HousekeepingReport() {
			DefineFields();
		}

		/// <summary>
		/// Takes the filter, grouping and sort from the caller. Room sort order, management types
		/// and the change-sheets interval come from the server's report settings.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will need to refactored")]
		public HousekeepingReport(State state, DatePair[] dates, FilterBy filter, GroupBy groupBy, SortBy sortBy) : base(state, dates) {
			this._filter = filter;
			this._sortBy = sortBy;
			this._groupBy = groupBy;
			this._roomSortBy = (RoomSortBy) state.Server.RepSettingSortRoomsBy;
			this._roomType = state.Server.RoomManagementType;
			this._rateType = state.Server.RateManagementType;
			this._changeSheets = state.Server.RepSettingChangeSheets;

			// Slot 72 of the column list becomes the SQL group-header expression: the date in SQL
			// Server style 101 (mm/dd/yyyy), plus status or housekeeper for those groupings.
			// FilterResults overwrites the header of every row with a locally formatted date, so
			// this value only reaches the query's output column.
			this._dbColumnNames[72] = "CONVERT(varchar(10), " + HousekeepingReport.ReservationDateField +", 101) ";
			if (groupBy == GroupBy.Month) {
				this._dbColumnNames[72] += " + '-' +" + HousekeepingReport.ReservationStatusField;
			}
			if (groupBy == GroupBy.Housekeeper) {
				this._dbColumnNames[72] += " + '-' +" + HousekeepingReport.HousekeeperField;
			}

			// Runs last so that GetFilterName sees the filter just assigned.
			this.DefineFields();
		}

		/// <summary>
		/// Registers the report fields. These are the filter label, the template description, the
		/// group header, the database-selected invoice and customer fields, and the fields Detail
		/// computes.
		/// </summary>
		private void DefineFields() {
			this.DefineReportField(Field.Template.Filter, this.GetFilterName());
			this.DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Housekeeping_HK));
			this.DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineSelectedInvoiceFields();
			DefineSelectedCustomerFields();
			DefineComputedFields();
		}

		/// <summary>
		/// Adds the constructor's options to the logging parameters after the base entries, so a
		/// logged run records how it was filtered, grouped and sorted.
		/// </summary>
		public override void SetReportLoggingInformation() {
			base.SetReportLoggingInformation();
			Parameters["Filter"] = this._filter.ToString();
			Parameters["SortBy"] = this._sortBy.ToString();
			Parameters["GroupBy"] = this._groupBy.ToString();
			Parameters["RoomSortBy"] = this._roomSortBy.ToString();
			Parameters["RoomType"] = this._roomType.ToString();
			Parameters["RateType"] = this._rateType.ToString();
			Parameters["ChangeSheets"] = this._changeSheets.ToString();
		}

		/// <summary>
		/// Computed fields are not columns of the query; Detail fills them for each row. The
		/// aggregate pairs link each report total to the per-row field it sums, and EndReport
		/// writes the totals from the counters that FilterResults sets.
		/// </summary>
		private void DefineComputedFields() {
			DefineFields(FieldType.Details, PopulationType.Computed,
						 Field.Room.GenericRoom,
						 Field.Sales.PrimaryGuestName,
						 Field.Customer.AllPhones,
						 Field.Customer.AllEmails,
						 Field.Customer.FullName,
						 Field.Customer.StateCode,
						 Field.Customer.AllOccasions,
						 Field.Sales.LodgingPackages,
						 Field.Sales.AddonPackages,
						 Field.Sales.ReservationStatus,
						 Field.Sales.NumGuests,
						 Field.Sales.NumAdults,
						 Field.Sales.NumChildren,
						 Field.Sales.NumGuestsInRoom,
						 Field.Sales.NumAdultsInRoom,
						 Field.Sales.NumChildrenInRoom,
						 Field.Sales.GuestsInRoom,
						 Field.Sales.Extra,
						 Field.Sales.RoomsDescription,
						 Field.Sales.CreditCardType,
						 Field.Sales.CreditCardUsed);

			ReportIntAggregate(Field.NumberOfRoomsTotal, Field.NumberOfRooms);
			ReportIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBooked);
			ReportIntAggregate(Field.Sales.NumNightsInRoomTotal, Field.Sales.NumNightsInRoomDtl);
			ReportIntAggregate(Field.Sales.NumberOfGuestsTotal, Field.Sales.NumberOfGuestsDetail);
			ReportIntAggregate(Field.Sales.NumberOfAdultsTotal, Field.Sales.NumberOfAdultsDetail);
			ReportIntAggregate(Field.Sales.NumberOfChildrenTotal, Field.Sales.NumberOfChildrenDetail);
			ReportIntAggregate(Field.Sales.NumGuestsInRoomTot, Field.Sales.NumGuestsInRoom);
			ReportIntAggregate(Field.Sales.NumAdultsInRoomTot, Field.Sales.NumAdultsInRoom);
			ReportIntAggregate(Field.Sales.NumChildrenInRoomTot, Field.Sales.NumChildrenInRoom);
		}

		/// <summary>
		/// These names must match the aliases the query selects through _dbColumnNames, since
		/// selected fields are read from the result table.
		/// </summary>
		private void DefineSelectedCustomerFields() {
			this.DefineFields(FieldType.Details, PopulationType.Selected,
				Field.Customer.FirstName,
				Field.Customer.LastName,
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
				Field.Customer.OtherNames,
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
				Field.Customer.Prefix,
				Field.Customer.Source,
				Field.Customer.Notes,
				Field.Customer.ID,
				Field.NumberOfRooms,
				Field.Sales.RoomExtensions,
				Field.NumNightsBooked,
				Field.Sales.NumberOfGuestsDetail,
				Field.Sales.NumberOfAdultsDetail,
				Field.Sales.NumberOfChildrenDetail,
				Field.Sales.NumNightsInRoomDtl,
				Field.Room.Housekeeper,
				Field.Date,
				Field.DirtyRooms);
		}

		private void DefineSelectedInvoiceFields() {
			this.DefineFields(FieldType.Details, PopulationType.Selected,
				Field.Sales.ReservationStatus,
				Field.Room.Name,
				Field.Room.Abbreviation,
				Field.Room.RoomType,
				Field.Sales.GuestNotes,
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
				Field.Sales.InternalNotes,
				Field.Sales.ReservationSource,
				Field.Sales.ReservationReason,
				Field.Sales.ResTakenBy,
				Field.Sales.GroupName,
				Field.Sales.CheckInDate,
				Field.Sales.CheckOutDate,
				Field.Sales.CheckInDateRoom,
				Field.Sales.CheckOutDateRoom,
				Field.Sales.CheckInTime,
				Field.Sales.CheckOutTime,
				Field.Sales.NumberOfNights,
				Field.Sales.ConfirmationNum,
				Field.Sales.ID,
				Field.Sales.ContainerID,
				Field.Sales.LineItemDate);
		}

		/// <summary>
		/// Joins the names of the set flags with ", ", in ascending flag value because
		/// Enum.GetValues returns values sorted. For example Departures | Arrivals gives "4
		/// Arrival, 2 Departure". None is skipped, and a filter of None gives an empty string.
		/// </summary>
		private string GetFilterName() {
			string filterName = "";
			FilterBy[] values = (FilterBy[]) Enum.GetValues(typeof(FilterBy));

			foreach (FilterBy value in values) {
				// Testing equality with the flag, not just non-zero, matters only for composite
				// values. Every declared member here is a single bit or None.
				if (value != FilterBy.None && (_filter & value) == value) {
					if (filterName.Length > 0) {
						filterName += ", ";
					}
					filterName += NameAttribute.GetValue(value);
				}
			}

			return filterName;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will be refactored when making PmsReportBase.GenerateReport() more abstract.")]
		public override DataTable[] GetData(object dummy) {
			// The context is disposed in the finally block, so it is popped on success and on
			// failure alike.
			IDisposable logger = Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name);
			try {
				List<DbParam> parameterList = new List<DbParam>();

				parameterList.Add(DbParam.StringIn("@Active", LineItem.LineItemStatus.Active));
				parameterList.Add(DbParam.StringIn("@Room", HousekeepingReport.RoomType));
				parameterList.Add(DbParam.StringIn("@OutOfService", OutOfserviceType));
				// The window starts one night before the report's start date. That gives
				// FilterResults the preceding night of each room, so it can tell whether the first
				// night in range is an arrival or follows an out-of-service night. Rows before the
				// start date are removed again after labelling.
				parameterList.Add(DbParam.DateTimeIn("@FromDate", StartDate.Date.AddDays(-1.0)));
				parameterList.Add(DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate.Date)));
				parameterList.Add(DbParam.StringIn("@Arrival", ArrivalString));
				parameterList.Add(DbParam.StringIn("@Departure", DepartureString));
				parameterList.Add(DbParam.StringIn("@StayOver", StayOverString));
				parameterList.Add(DbParam.StringIn("@Empty", EmptyString));
				parameterList.Add(DbParam.StringIn("@OutOfServiceName", OutOfServiceString));
				parameterList.Add(DbParam.StringIn("@Lodging", Container.ContainerType.Lodging));

				// Every subquery on the main tables is limited to this portal account.
				parameterList.Add(DbParam.IntegerIn("@PAID", Property.PortalAccountID));

				// Cross joining each distinct rate-matrix date with every active room product
				// yields one row per room per night, and left joins add that night's active line
				// item, its invoice, the guest and metadata. The CASE gives out-of-service lines
				// their status, room lines Stay Over and nights without a line Empty. Sorting by
				// room name, abbreviation, then date keeps each room's nights contiguous and in
				// order, and FilterResults' neighbour comparisons depend on that. Products flagged
				// isDisabled = 'Y' are left out.
				string sql = @"
			    SELECT {72} AS {73}, * FROM (
				    SELECT
				    DISTINCT coalesce(I.ID, 0) AS {64}, RM.Date AS {0}, coalesce(P.Name, '') {1}, coalesce(P.Code, '') AS {2}, coalesce(PT.Name, '') AS {3}, 
				    CASE
						WHEN LI.Type = @OutOfService THEN @OutOfServiceName
                      WHEN LI.Type = @Room THEN @StayOver
                      ELSE @Empty
				    END AS {4},
				    coalesce(U.FirstName, '') AS {5},
				    coalesce(U.LastName, '') AS {6},
				    coalesce(I.GuestNotes, '') AS {7},
                    coalesce(I.Notes, '') as {8},
                    coalesce(I.Source, '') as {9},
                    coalesce(I.Reason, '') as {10},
                    coalesce(I.GroupName, '') as {69},
                    coalesce(TB.StringValue, BkOn.StringValue, '') as {11},
				    coalesce(cf1.StringValue, '') AS {12},
				    coalesce(cf2.StringValue, '') AS {13},
				    coalesce(cf3.StringValue, '') AS {14},
				    coalesce(cf4.StringValue, '') AS {15},
				    coalesce(cf5.StringValue, '') AS {16},
				    coalesce(cf6.StringValue, '') AS {17},
				    coalesce(cb1.StringValue, 'N') AS {18},
				    coalesce(cb2.StringValue, 'N') AS {19},
				    coalesce(cb3.StringValue, 'N') AS {20},
				    coalesce(cb4.StringValue, 'N') AS {21},
				    coalesce(cb5.StringValue, 'N') AS {22},
				    coalesce(cb6.StringValue, 'N') AS {23},
                    I.CheckInDate as {27},
                    I.CheckOutDate as {28},
		    (SELECT MIN(LI2.Date) FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.ProductID = LI.ProductID AND LI2.Status = @Active) AS {80},
		    (SELECT MAX(LI2.Date) FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.ProductID = LI.ProductID AND LI2.Status = @Active) AS {81},
                    I.ArrivalTime as {29},
                    I.DepartureTime as {30},
                    (SELECT COUNT(*) FROM LineItems LI WHERE LI.InvoiceID = I.ID AND LI.Type = @Room AND LI.Status = @Active) as {31},
                    coalesce(U.CompanyName, '') as {32},
                    coalesce(U.AddrStreet1, '') as {33},
                    coalesce(U.AddrStreet2, '') as {34},
                    coalesce(U.AddrCity, '') as {35},
                    coalesce(U.AddrState, '') as {36},
                    coalesce(U.AddrZip, '') as {37},
                    coalesce(U.AddrCountry, '') as {38},
                    coalesce(U.Email1, '') as {39},
                    coalesce(U.Email2, '') as {40},
                    coalesce(U.Phone1, '') as {41},
                    coalesce(U.Phone2, '') as {42},
                    coalesce(U.Phone3, '') as {43},
                    coalesce(U.OtherNames, '') as {44},
				    coalesce(ucf1.StringValue, '') AS {45},
				    coalesce(ucf2.StringValue, '') AS {46},
				    coalesce(ucf3.StringValue, '') AS {47},
				    coalesce(ucf4.StringValue, '') AS {48},
				    coalesce(ucf5.StringValue, '') AS {49},
				    coalesce(ucf6.StringValue, '') AS {50},
				    coalesce(ucb1.StringValue, 'N') AS {51},
				    coalesce(ucb2.StringValue, 'N') AS {52},
				    coalesce(ucb3.StringValue, 'N') AS {53},
				    coalesce(ucb4.StringValue, 'N') AS {54},
				    coalesce(ucb5.StringValue, 'N') AS {55},
				    coalesce(ucb6.StringValue, 'N') AS {56},
                    U.Prefix as {57},
                    U.Source as {58},
                    U.Notes as {59},
                    U.ID as {60},
                    I.ConfirmationNumber as {61},
                    I.ID as {62},
                    RM.Date as {63},
		    (SELECT COUNT(*) FROM (SELECT DISTINCT productid FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.Type = @Room AND LI2.Status = @Active)X) as {74},
		    (SELECT COUNT(*) FROM (SELECT LI2.ID FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.ProductID = LI.ProductID AND LI2.Status = @Active)X) as {79},
		    1 as {75},
		    COALESCE((SELECT SUM(C.AdultCount + C.ChildCount) FROM Containers C WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND C.Type = 'Lodging'), 0) as {76},
		    COALESCE((SELECT SUM(C.AdultCount) FROM Containers C WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND C.Type = 'Lodging'), 0) as {77},
		    COALESCE((SELECT SUM(C.ChildCount) FROM Containers C WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND C.Type = 'Lodging'), 0)  as {78},
		    COALESCE((SELECT SUM(C.AdultCount + C.ChildCount) FROM Containers C WHERE C.ID = LI.ContainerID), 0) as {66},
		    COALESCE((SELECT C.AdultCount FROM Containers C WHERE C.ID = LI.ContainerID), 0) as {67},
		    COALESCE((SELECT C.ChildCount FROM Containers C WHERE C.ID = LI.ContainerID), 0)  as {68},
                    COALESCE(LI.ContainerID, 0.0) as {71},
                    COALESCE(MP.StringValue, '') as {82},
                    COALESCE(HK.StringValue, 'Not Defined') as {83},
                    CASE WHEN MADT.DateValue IS NOT NULL THEN 'Y' ELSE '' END as {86}
				    FROM
					    (select distinct Date from RateMatrix where PAID=@PAID and Date BETWEEN @FromDate AND DATEADD(second, -30,  @ToDate )) as RM 
                        CROSS JOIN (select * from Products where paid=@PAID) P INNER JOIN (select * from Products where paid=@PAID) PT ON P.ExtendedRateID = PT.ID
					    LEFT JOIN (select * from LineItems where paid=@PAID) LI ON LI.Date = RM.Date AND LI.ProductID = P.ID AND LI.Status = @Active
                        LEFT JOIN (select * from MetaAttributes where paid=@PAID) MADT ON P.ID = MADT.RecordID AND MADT.Name = 'IsRoomDirty' AND MADT.DateValue<getdate() and RM.Date = Convert(datetime, Convert(int, MADT.DateValue))
					    LEFT JOIN (select * from Invoices where paid=@PAID) I ON LI.InvoiceID = I.ID 
					    LEFT JOIN (select * from Users where paid=@PAID) U ON I.PrimaryContactID = U.ID
                        LEFT Join MetaAttributes TB on I.ID = TB.RecordID and TB.Category='Invoices' and TB.Name='TakenBy'
                        LEFT Join MetaAttributes BkOn on I.ID = BkOn.RecordID and BkOn.Category='Invoices' and BkOn.Name='BookedOn'
					    LEFT JOIN MetaAttributes CF1 ON cf1.RecordID = i.id AND cf1.Category='Invoices' AND cf1.Name='CustomFields' AND cf1.NumberValue = 0
					    LEFT JOIN MetaAttributes CF2 ON CF2.RecordID = i.id AND CF2.Category='Invoices' AND CF2.Name='CustomFields' AND CF2.NumberValue = 1
					    LEFT JOIN MetaAttributes CF3 ON CF3.RecordID = i.id AND CF3.Category='Invoices' AND CF3.Name='CustomFields' AND CF3.NumberValue = 2
					    LEFT JOIN MetaAttributes CF4 ON CF4.RecordID = i.id AND CF4.Category='Invoices' AND CF4.Name='CustomFields' AND CF4.NumberValue = 3
					    LEFT JOIN MetaAttributes CF5 ON CF5.RecordID = i.id AND CF5.Category='Invoices' AND CF5.Name='CustomFields' AND CF5.NumberValue = 4
					    LEFT JOIN MetaAttributes CF6 ON CF6.RecordID = i.id AND CF6.Category='Invoices' AND CF6.Name='CustomFields' AND CF6.NumberValue = 5
					    LEFT JOIN MetaAttributes CB1 ON CB1.RecordID = i.id AND CB1.Category='Invoices' AND CB1.Name='CustomBooleans' AND CB1.NumberValue = 0
					    LEFT JOIN MetaAttributes CB2 ON CB2.RecordID = i.id AND CB2.Category='Invoices' AND CB2.Name='CustomBooleans' AND CB2.NumberValue = 1
					    LEFT JOIN MetaAttributes CB3 ON CB3.RecordID = i.id AND CB3.Category='Invoices' AND CB3.Name='CustomBooleans' AND CB3.NumberValue = 2
					    LEFT JOIN MetaAttributes CB4 ON CB4.RecordID = i.id AND CB4.Category='Invoices' AND CB4.Name='CustomBooleans' AND CB4.NumberValue = 3
					    LEFT JOIN MetaAttributes CB5 ON CB5.RecordID = i.id AND CB5.Category='Invoices' AND CB5.Name='CustomBooleans' AND CB5.NumberValue = 4
					    LEFT JOIN MetaAttributes CB6 ON CB6.RecordID = i.id AND CB6.Category='Invoices' AND CB6.Name='CustomBooleans' AND CB6.NumberValue = 5
					    LEFT JOIN MetaAttributes ucf1 ON ucf1.RecordID = U.id AND ucf1.Category='Users' AND ucf1.Name='CustomFields' AND ucf1.NumberValue = 0
					    LEFT JOIN MetaAttributes ucf2 ON ucf2.RecordID = U.id AND ucf2.Category='Users' AND ucf2.Name='CustomFields' AND ucf2.NumberValue = 1
					    LEFT JOIN MetaAttributes ucf3 ON ucf3.RecordID = U.id AND ucf3.Category='Users' AND ucf3.Name='CustomFields' AND ucf3.NumberValue = 2
					    LEFT JOIN MetaAttributes ucf4 ON ucf4.RecordID = U.id AND ucf4.Category='Users' AND ucf4.Name='CustomFields' AND ucf4.NumberValue = 3
					    LEFT JOIN MetaAttributes ucf5 ON ucf5.RecordID = U.id AND ucf5.Category='Users' AND ucf5.Name='CustomFields' AND ucf5.NumberValue = 4
					    LEFT JOIN MetaAttributes ucf6 ON ucf6.RecordID = U.id AND ucf6.Category='Users' AND ucf6.Name='CustomFields' AND ucf6.NumberValue = 5
					    LEFT JOIN MetaAttributes ucb1 ON ucb1.RecordID = U.id AND ucb1.Category='Users' AND ucb1.Name='CustomBooleans' AND ucb1.NumberValue = 0
					    LEFT JOIN MetaAttributes ucb2 ON ucb2.RecordID = U.id AND ucb2.Category='Users' AND ucb2.Name='CustomBooleans' AND ucb2.NumberValue = 1
					    LEFT JOIN MetaAttributes ucb3 ON ucb3.RecordID = U.id AND ucb3.Category='Users' AND ucb3.Name='CustomBooleans' AND ucb3.NumberValue = 2
					    LEFT JOIN MetaAttributes ucb4 ON ucb4.RecordID = U.id AND ucb4.Category='Users' AND ucb4.Name='CustomBooleans' AND ucb4.NumberValue = 3
					    LEFT JOIN MetaAttributes ucb5 ON ucb5.RecordID = U.id AND ucb5.Category='Users' AND ucb5.Name='CustomBooleans' AND ucb5.NumberValue = 4
					    LEFT JOIN MetaAttributes ucb6 ON ucb6.RecordID = U.id AND ucb6.Category='Users' AND ucb6.Name='CustomBooleans' AND ucb6.NumberValue = 5
					    LEFT JOIN MetaAttributes MP ON MP.RecordID = P.id AND MP.Category='Products' AND mp.Name = 'PhoneExtension'
					    LEFT JOIN MetaAttributes HK ON HK.RecordID = P.id AND HK.Category='Products' AND HK.Name = 'Housekeeper'
                        LEFT JOIN MetaAttributes INACT on INACT.RecordID=P.ID and INACT.Category='Products' and INACT.Name = 'isDisabled'
				    WHERE
					    P.Type = @Room AND P.Status = @Active AND (LI.Type = @Room OR LI.Type = @OutOfService OR LI.Type IS NULL) and (INACT.StringValue <>'Y' or INACT.StringValue is NULL)
			    ) X ORDER BY {1}, {2}, {0}";
				// Each {n} is replaced by _dbColumnNames[n], so a placeholder and its array slot
				// must stay in step; moving an entry in the array renames a different SQL column.
				// A literal brace added to this SQL would have to be doubled for string.Format.
				sql = string.Format(sql, _dbColumnNames);

				DataTable table = ClientBusinessProcess.FreeQuery(sql, base.Timeout, parameterList.ToArray());
				// Labels, filters, sorts and totals the rows in place before the table is
				// returned.
				this.FilterResults(table);

				return new[] {table};
			}
			catch (Exception ex) {
				// Logs the exception type with the report name, then rethrows the original
				// exception unchanged.
				Log.Warn(string.Format("{0} when selecting data for Housekeeping report", ex.GetType().Name), ex);

				throw;
			}
			finally {
				if (logger != null) {
					logger.Dispose();
				}
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will be refactored")]
		private void FilterResults(DataTable dataTable) {
			// The count is taken before the loop, so rows that GetNewRow appends during it are not
			// visited themselves. They are still filtered, sorted and totalled by the later
			// passes.
			int numberOfRows = dataTable.Rows.Count;

			for (int i = 0; i < numberOfRows; i++) {
				DataRow row = dataTable.Rows[i];

				// Curly braces in guest notes are turned into spaces in the row itself, so the
				// report receives the notes without them.
				string guestNotes = row[Field.Sales.GuestNotes.DbColumn].ToString().Replace('{', ' ');
				guestNotes = guestNotes.Replace('}', ' ');
				row[Field.Sales.GuestNotes.DbColumn] = guestNotes;

				// These casts need non-null values. The query always sets the status through CASE
				// and coalesces the invoice ID to 0 and the room name to ''.
				string status = ((string) row[ReservationStatusField]);
				double invoiceId = (double) row[InvoiceIdString];
				string roomName = ((string) row[RoomNameField]);
				// Rebuilds the header in the local short-date form, with "-" and the status or
				// housekeeper as the suffix. EndGroup later splits on '-' and parses the first
				// part, so the header must keep this shape.
				row[HousekeepingReport.GroupHeader] = (((DateTime) row[ReservationDateField]).ToShortDateString());
				if (_groupBy == GroupBy.Month) {
					row[HousekeepingReport.GroupHeader] += "-" + row[ReservationStatusField];
				}
				if (_groupBy == GroupBy.Housekeeper) {
					row[HousekeepingReport.GroupHeader] += "-" + row[HousekeepingReport.HousekeeperField];
				}

				// At this point only the query's labels exist, so this clears stay data for empty
				// and out-of-service rows. Rows relabelled Arrival below keep their dates because
				// the test uses the original status.
				if (status != StayOverString) {
					row[Field.Sales.CheckInDate.DbColumn] = DBNull.Value;
					row[Field.Sales.CheckOutDate.DbColumn] = DBNull.Value;
					row[Field.Sales.CheckInDateRoom.DbColumn] = DBNull.Value;
					row[Field.Sales.CheckOutDateRoom.DbColumn] = DBNull.Value;
					row[Field.Sales.CheckInTime.DbColumn] = DBNull.Value;
					row[Field.Sales.CheckOutTime.DbColumn] = DBNull.Value;
					row[Field.Sales.NumberOfNights.DbColumn] = DBNull.Value;
				}

				if (i > 0) {
					DataRow previousRow = dataTable.Rows[i - 1];
					string lastStatus = (string) previousRow[ReservationStatusField];
					double lastInvoiceId = (double) previousRow[InvoiceIdString];
					string lastRoomName = (string) previousRow[RoomNameField];

					// When the night before was out of service and this one is not, a copy of the
					// earlier row is appended with the next day's date and the back-in-service
					// status. For example, out of service on day 5 and empty on day 6 add a Back
					// In Service row dated day 6.
					if (lastStatus == OutOfServiceString && status != OutOfServiceString && (_filter & FilterBy.BackInService) != 0) {
						DataRow newRow = GetNewRow(dataTable, previousRow);
						newRow[ReservationStatusField] = BackInServiceString;
						newRow[ReservationDateField] = ((DateTime) newRow[ReservationDateField]).AddDays(1.0);
						newRow[HousekeepingReport.GroupHeader] = (((DateTime) newRow[ReservationDateField]).ToShortDateString());
						if (_groupBy == GroupBy.Month) {
							newRow[HousekeepingReport.GroupHeader] += "-" + newRow[ReservationStatusField];
						}

						if (_groupBy == GroupBy.Housekeeper) {
							newRow[HousekeepingReport.GroupHeader] += "-" + newRow[HousekeepingReport.HousekeeperField];
						}
					}

					// A stay-over night whose previous row is the same room under a different
					// invoice, an empty room having invoice 0, is the first night of a stay and
					// becomes an arrival. The first night in the window has no previous row, which
					// is one reason the query starts a day early.
					if (status == StayOverString && lastInvoiceId != invoiceId && lastRoomName == roomName) {
						row[ReservationStatusField] = ArrivalString;
						row[HousekeepingReport.GroupHeader] = (((DateTime) row[ReservationDateField]).ToShortDateString());
						if (_groupBy == GroupBy.Month) {
							row[HousekeepingReport.GroupHeader] += "-" + row[ReservationStatusField];
						}

						if (_groupBy == GroupBy.Housekeeper) {
							row[HousekeepingReport.GroupHeader] += "-" + row[HousekeepingReport.HousekeeperField];
						}
					}
				}

				// Runs after the arrival relabel, so DoChangeTheSheets sees the final status. The
				// group header starts again from the date, as the arrival relabel's does.
				if (DoChangeTheSheets(dataTable, row, i, invoiceId, roomName, status)) {
					row[ReservationStatusField] = ChangeSheetsString;
					row[HousekeepingReport.GroupHeader] = (((DateTime) row[ReservationDateField]).ToShortDateString());
					if (_groupBy == GroupBy.Month) {
						row[HousekeepingReport.GroupHeader] += "-" + row[ReservationStatusField];
					}

					if (_groupBy == GroupBy.Housekeeper) {
						row[HousekeepingReport.GroupHeader] += "-" + row[HousekeepingReport.HousekeeperField];
					}
				}

				// A departure row is only built when departures are requested. The test uses the
				// original status in the local variable, so a one-night stay relabelled Arrival
				// still yields a departure.
				if (i < numberOfRows - 1 && (_filter & FilterBy.Departures) != 0) {
					DataRow nextRow = dataTable.Rows[i + 1];
					double nextInvoiceId = (double) nextRow[InvoiceIdString];
					string nextRoomName = (string) nextRow[RoomNameField];

					// When the next row is the same room under another invoice, this is the stay's
					// last night. A copy dated the next day becomes the departure, so invoice A on
					// days 5 and 6 followed by an empty day 7 gives a Departure row dated day 7.
					// The last row of the table never gets one.
					if (status == StayOverString && nextInvoiceId != invoiceId && roomName == nextRoomName) {
						DataRow newRow = GetNewRow(dataTable, row);
						newRow[ReservationStatusField] = DepartureString;
						newRow[ReservationDateField] = ((DateTime) newRow[ReservationDateField]).AddDays(1.0);
						newRow[HousekeepingReport.GroupHeader] = (((DateTime) newRow[ReservationDateField]).ToShortDateString());
						if (_groupBy == GroupBy.Month) {
							newRow[HousekeepingReport.GroupHeader] += "-" + newRow[ReservationStatusField];
						}

						if (_groupBy == GroupBy.Housekeeper) {
							newRow[HousekeepingReport.GroupHeader] += "-" + newRow[HousekeepingReport.HousekeeperField];
						}
					}
				}
			}

			// Walks backwards so that RemoveAt does not shift rows still to be checked. A row goes
			// if its status flag is not in the filter or its date lies outside the start date and
			// EndDate, which also drops the extra night before the range.
			for (int i = dataTable.Rows.Count - 1; i >= 0; i--) {
				string status = (string) dataTable.Rows[i][ReservationStatusField];
				DateTime reservationDate = (DateTime) dataTable.Rows[i][ReservationDateField];

				if (status == ArrivalString && (_filter & FilterBy.Arrivals) == 0 ||
					status == DepartureString && (_filter & FilterBy.Departures) == 0 ||
					(status == StayOverString) && (_filter & FilterBy.StayOvers) == 0 ||
					(status == EmptyString) && (_filter & FilterBy.EmptyRooms) == 0 ||
					(status == OutOfServiceString) && (_filter & FilterBy.OutOfService) == 0 ||
					(status == BackInServiceString) && (_filter & FilterBy.BackInService) == 0 ||
					(status == ChangeSheetsString) && (_filter & FilterBy.ChangeSheets) == 0 ||
					((reservationDate < StartDate.Date) || (reservationDate > EndDate))) {
					dataTable.Rows.RemoveAt(i);
				}
			}

			// Exchange sort that puts the smaller row into slot i. SwapRows replaces both rows
			// with fresh copies, so the rows are fetched again on each inner pass.
			for (int i = 0; i < dataTable.Rows.Count - 1; i++) {
				for (int j = i + 1; j < dataTable.Rows.Count; j++) {
					DataRow row1 = dataTable.Rows[i];
					DataRow row2 = dataTable.Rows[j];

					if (FirstRowGreaterThanSecondRow(row1, row2)) {
						SwapRows(dataTable, i, j);
					}
				}
			}
			// The counters are reset on each run, so a repeated GetData does not add to the totals
			// of an earlier run.
			_numberOfAdults = 0;
			_numberOfChildren = 0;
			_numberOfAdultsInRoom =0;
			_numberOfChildrenInRoom = 0;
			_numberofRoom = 0;
			_numberofRoomNights = 0;
			_numberofNightsInRoom = 0;
			List<double> list = new List<double>();
			// Counts each invoice once, taking the values of its first row in sorted order; later
			// rows of the same invoice are skipped. The empty-room invoice 0 also counts once.
			// Null cells are skipped.
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				DataRow row = dataTable.Rows[i];
				double invoiceId = (double)row["InvoiceId"];
				if (!list.Contains(invoiceId)) {
					list.Add(invoiceId);

					if(row[Field.Sales.NumberOfAdultsDetail.DbColumn] != DBNull.Value)
						_numberOfAdults += (int)row[Field.Sales.NumberOfAdultsDetail.DbColumn];
					
					if(row[Field.Sales.NumberOfChildrenDetail.DbColumn] != DBNull.Value)
						_numberOfChildren += (int)row[Field.Sales.NumberOfChildrenDetail.DbColumn];
					
					if(row[Field.Sales.NumberOfAdultsDetail.DbColumn] != DBNull.Value)
						_numberOfAdultsInRoom += (int)row[Field.Sales.NumAdultsInRoom.DbColumn];
					if(row[Field.Sales.NumberOfChildrenDetail.DbColumn] != DBNull.Value)
						_numberOfChildrenInRoom += (int)row[Field.Sales.NumChildrenInRoom.DbColumn];

					if(row[Field.NumberOfRooms.DbColumn] != DBNull.Value)
						_numberofRoom += (int)row[Field.NumberOfRooms.DbColumn];

					if(row[Field.Sales.NumberOfNights.DbColumn] != DBNull.Value)
						_numberofRoomNights += (int)row[Field.Sales.NumberOfNights.DbColumn];

					if(row[Field.Sales.NumberOfNights.DbColumn] != DBNull.Value)
						_numberofNightsInRoom += (int)row[Field.Sales.NumNightsInRoomDtl.DbColumn];
					}
			}
		}

		private bool DoChangeTheSheets(DataTable dataTable, DataRow thisRow, int rowNumber, double invoiceID, string roomName, string status) {
			// An interval of 0 or 1 never changes sheets, and empty rooms (invoice 0),
			// out-of-service and empty nights never do either.
			if (_changeSheets <= 1 || (_filter & FilterBy.ChangeSheets) == 0 || invoiceID == 0.0 ||
				(status != StayOverString && status != ArrivalString)) {
        return false;
      }

			bool foundPrevious = false;
			DateTime reservationDate = ((DateTime) thisRow[ReservationDateField]).Date;
			DateTime firstReservationDate = reservationDate;

			// Walks back through the earlier rows of the same room. The first row with another
			// invoice, including an empty night, marks the night before the stay, so the stay
			// starts the day after it. Reaching another room or the top of the table means the
			// stay began before the loaded window.
			for (int i = rowNumber - 1; i >= 0; i--) {
				DataRow row = dataTable.Rows[i];

				if ((string)row[RoomNameField] != roomName) {
					break;
				}

				if ((double)row[InvoiceIdString] != invoiceID) {
					foundPrevious = true;
					firstReservationDate = ((DateTime)row[ReservationDateField]).Date.AddDays(1.0);
					break;
				}
			}

			if (!foundPrevious) {
				// Loads every active line-item date of this invoice for a product with this room's
				// name, in date order, to find where the stay began outside the window.
				string sql = string.Format("SELECT LI.Date FROM LineItems LI JOIN Products P " +
											"ON P.ID = LI.ProductID AND  LI.InvoiceID = {0} AND LI.Status = 'Active' " +
											"AND P.Name = @RoomName ORDER BY DATE", invoiceID);

				DataTable inDateTable = ClientBusinessProcess.FreeQuery(sql, base.Timeout, new[] {DbParam.StringIn("@RoomName", roomName)});

				firstReservationDate = ((DateTime) inDateTable.Rows[0][0]).Date;
				DateTime lastDate = firstReservationDate;

				// Finds the start of the unbroken run of nights that contains this night, since a
				// gap starts a new run. For example, dates 1, 2, 3, 7, 8 and this night 8: the gap
				// before 7 sets the start to 7, and the loop stops at 8.
				for (int i = 1; i < inDateTable.Rows.Count; i++) {
					DateTime singleDate = (DateTime) inDateTable.Rows[i][0];

					if (lastDate.AddDays(1.0) != singleDate) {
						firstReservationDate = singleDate;
					}

					if (singleDate == reservationDate) {
						break;
					}

					lastDate = singleDate;
				}
			}

			// The first night itself never qualifies. With an interval of 3 and a first night of
			// day 10, days 13 and 16 are sheet-change nights and days 11 and 12 are not.
			return (reservationDate.Date != firstReservationDate.Date && ((reservationDate.Date - firstReservationDate.Date).Days % _changeSheets) == 0);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will be refactored")]
		private bool FirstRowGreaterThanSecondRow(DataRow row1, DataRow row2) {
			DateTime reservationDate1 = ((DateTime) row1[ReservationDateField]);
			DateTime reservationDate2 = ((DateTime) row2[ReservationDateField]);
			if (reservationDate1 != reservationDate2) {
				return reservationDate1 > reservationDate2;
			}
			string name1 = (string) row1[Field.Customer.LastName.DbColumn] + " " + (string) row1[Field.Customer.FirstName.DbColumn];
			string name2 = (string) row2[Field.Customer.LastName.DbColumn] + " " + (string) row2[Field.Customer.FirstName.DbColumn];
			string status1 = (string) row1[ReservationStatusField];
			string status2 = (string) row2[ReservationStatusField];
			string hk1 = (string) row1[HousekeeperField];
			string hk2 = (string) row2[HousekeeperField];
			string gh1 = "";
			string gh2 = "";

			if (_groupBy == GroupBy.Month) {
				gh1 = status1 ?? "";
				gh2 = status2 ?? "";
			}

			if (_groupBy == GroupBy.Housekeeper) {
				gh1 = hk1 ?? "";
				gh2 = hk2 ?? "";
			}
			string roomName1 = "";
			string roomName2 = "";

			// Rooms are named by room name only when rooms are managed by room and rates by room
			// or by room type. Otherwise the key uses abbreviation plus room type.
			if (_roomType == ManagementType.ByRoom && (_rateType == ManagementType.ByRoom || _rateType == ManagementType.ByRoomType)) {
				roomName1 = (string) row1[RoomNameField];
				roomName2 = (string) row2[RoomNameField];
			} else {
				roomName1 = (string) row1[Field.Room.Abbreviation.DbColumn] + " " + (string) row1[Field.Room.RoomType.DbColumn];
				roomName2 = (string) row2[Field.Room.Abbreviation.DbColumn] + " " + (string) row2[Field.Room.RoomType.DbColumn];
			}

			// The reservation-name and status sorts take precedence. Otherwise the server's room
			// sort setting picks room name, room type or abbreviation as the leading part. Status
			// always appears in the key, so its digit prefix breaks ties.
			if (_sortBy == SortBy.ReservationName) {
				gh1 += name1 + " " + roomName1 + " " + status1;
				gh2 += name2 + " " + roomName2 + " " + status2;
			} else if (_sortBy == SortBy.Status) {
				gh1 += status1 + " " + roomName1;
				gh2 += status2 + " " + roomName2;
			} else if (_roomSortBy == RoomSortBy.RoomName) {
				gh1 += roomName1 + " " + status1;
				gh2 += roomName2 + " " + status2;
			} else if (_roomSortBy == RoomSortBy.RoomType) {
				gh1 += ((string) row1[Field.Room.RoomType.DbColumn] + " " + status1 + " " + (string) row1[Field.Room.Abbreviation.DbColumn]);
				gh2 += ((string) row2[Field.Room.RoomType.DbColumn] + " " + status2 + " " + (string) row2[Field.Room.Abbreviation.DbColumn]);
			} else {
				gh1 += ((string) row1[Field.Room.Abbreviation.DbColumn] + " " + status1 + " " + (string) row1[Field.Room.RoomType.DbColumn]);
				gh2 += ((string) row2[Field.Room.Abbreviation.DbColumn] + " " + status2 + " " + (string) row2[Field.Room.RoomType.DbColumn]);
			}

			// string.CompareTo compares with the current culture's rules, so the order can differ
			// between cultures.
			return (gh1.CompareTo(gh2) > 0);
		}

		/// <summary>
		/// Swaps two rows by deleting each one and inserting a new row with the other's values at
		/// its index. With i before j, re-inserting at i restores the indices, so index j still
		/// points at the other row when it is replaced.
		/// </summary>
		private static void SwapRows(DataTable dataTable, int i, int j) {
			object[] row1 = dataTable.Rows[i].ItemArray;
			object[] row2 = dataTable.Rows[j].ItemArray;

			dataTable.Rows.RemoveAt(i);
			DataRow newRow1 = dataTable.NewRow();
			newRow1.ItemArray = row2;
			dataTable.Rows.InsertAt(newRow1, i);

			DataRow newRow2 = dataTable.NewRow();
			newRow2.ItemArray = row1;
			dataTable.Rows.RemoveAt(j);
			dataTable.Rows.InsertAt(newRow2, j);
		}

		/// <summary>
		/// Copies every column of the original into a new row and appends it at the end of the
		/// table. The caller then overwrites status, date and header.
		/// </summary>
		private static DataRow GetNewRow(DataTable dataTable, DataRow originalRow) {
			DataRow newRow = dataTable.NewRow();

			foreach (DataColumn column in dataTable.Columns) {
				newRow[column] = originalRow[column];
			}

			dataTable.Rows.Add(newRow);

			return newRow;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Should be refactored.")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should be refactored.")]
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail) {
			_count++;
			string genericRoomName = (string) detail[Field.Room.Name];

			// Removes the digit and space that the Name attributes put in front of the status, so
			// "4 Arrival" is shown as "Arrival".
			detail[Field.Sales.ReservationStatus] = ((string) detail[Field.Sales.ReservationStatus]).Substring(2);
			// When both rooms and rates are managed by room type, the room is labelled
			// "abbreviation - room type" in place of the room name.
			if (_roomType == ManagementType.ByRoomType && _rateType == ManagementType.ByRoomType) {
				string abbrText = (string) detail[Field.Room.Abbreviation];
				string roomType = (string) detail[Field.Room.RoomType];
				genericRoomName = Str.SmartConcatenate(" - ", abbrText, roomType);
			}
			detail[Field.Room.GenericRoom] = genericRoomName;

			string workPhone = detail[Field.Customer.WorkPhone] as string;
			string homePhone = detail[Field.Customer.HomePhone] as string;
			string mobilePhone = detail[Field.Customer.MobilePhone] as string;
			// A label is passed only when its number is non-empty, so no label is added for a
			// missing phone.
			detail[Field.Customer.AllPhones] = Str.SmartConcatenate(" ",
												   string.IsNullOrEmpty(workPhone) ? "" : "Work", workPhone,
												   string.IsNullOrEmpty(homePhone) ? "" : "Home", homePhone,
												   string.IsNullOrEmpty(mobilePhone) ? "" : "Mobile", mobilePhone);

			detail[Field.Customer.AllEmails] = Str.SmartConcatenate(" ", (string) detail[Field.Customer.Email1], (string) detail[Field.Customer.Email2]);

			string lastName = (string) detail[Field.Customer.LastName];
			string firstName = (string) detail[Field.Customer.FirstName];
			// Last name, then first name, joined with ", ", is used both as the primary guest name
			// and as the customer's full name.
			string fullName = Str.SmartConcatenate(", ", lastName, firstName);
			detail[Field.Sales.PrimaryGuestName] = fullName;
			detail[Field.Customer.FullName] = fullName;

			if (string.IsNullOrEmpty((string)detail[Field.Sales.ReservationStatus])){
				detail[Field.Sales.NumberOfNights] = string.Empty;
			}
			
			// Looks up the state abbreviation from the country and state name fields.
			detail[Field.Customer.StateCode] = Geopoli.FindStateAbbreviation(detail[Field.Customer.Country] as string, detail[Field.Customer.StateName] as string);

			if (detail[Field.Sales.CheckInDate] != DBNull.Value) {
				detail[Field.Sales.CheckInDate] = ((DateTime) detail[Field.Sales.CheckInDate]).ToShortDateString();
			}
			if (detail[Field.Sales.CheckOutDate] != DBNull.Value) {
				detail[Field.Sales.CheckOutDate] = ((DateTime) detail[Field.Sales.CheckOutDate]).ToShortDateString();
			}
			if (detail[Field.Sales.CheckInDateRoom] != DBNull.Value) {
				detail[Field.Sales.CheckInDateRoom] = ((DateTime) detail[Field.Sales.CheckInDateRoom]).ToShortDateString();
			}
			if (detail[Field.Sales.CheckOutDateRoom] != DBNull.Value) {
				// The query gives the room's last booked night, so one day is added to show the
				// morning the guest leaves.
				detail[Field.Sales.CheckOutDateRoom] = ((DateTime) detail[Field.Sales.CheckOutDateRoom]).AddDays(1.0).ToShortDateString();
			}

			// Occasions are only looked up for rows with a customer ID. Any exception while
			// loading them is ignored and leaves the field empty.
			double? customerId = detail[Field.Customer.ID] as double?;
			detail[Field.Customer.AllOccasions] = string.Empty;
			if (customerId != null) {
				try {
					OccasionCollection occasions = OccasionCollection.Get((double) customerId);
					detail[Field.Customer.AllOccasions] = occasions.ToString();
				}
				catch (Exception) {
				}
			}

			double? invoiceId = detail[Field.Sales.ID] as double?;
			DateTime? reportLineDateNull = detail[Field.Sales.LineItemDate] as DateTime?;

			// Empty-room rows (invoice 0) and rows without an invoice or line-item date get blank
			// invoice fields and no cache lookup.
			if (invoiceId == null || reportLineDateNull == null || invoiceId.Value == 0) {
				NullInvoiceFieldsOnEmptyOrUnfoundInvoice(detail);
			} else {
				double invoiceIdValue = (double) invoiceId;
				DateTime reportLineDate = (DateTime) reportLineDateNull;
				double containerID = (double)detail[Field.Sales.ContainerID];

				// Invoices are loaded once. Packages are chosen for the date of the first row that
				// reaches this invoice, and later rows of the same invoice reuse that result.
				if (!_invoiceData.ContainsKey(invoiceIdValue)) {
					this.GetInformationForInvoice(invoiceIdValue, reportLineDate, containerID);
				}
				InvoiceInformation information = _invoiceData[invoiceIdValue];
				// GetInformationForInvoice stores an entry under the requesting row's container
				// ID, so this lookup finds one after the first load of the invoice.
				ContainerInformation containerInformation = _containerData[containerID];

				detail[Field.Sales.NumGuests] = information.TotalAdults + information.TotalChildren;
				detail[Field.Sales.NumAdults] = information.TotalAdults;
				detail[Field.Sales.NumChildren] = information.TotalChildren;
				detail[Field.Sales.NumGuestsInRoom] = containerInformation.TotalAdults + containerInformation.TotalChildren;
				detail[Field.Sales.NumAdultsInRoom] = containerInformation.TotalAdults;
				detail[Field.Sales.NumChildrenInRoom] = containerInformation.TotalChildren;
				detail[Field.Sales.GuestsInRoom] = containerInformation.Names;
				detail[Field.Sales.Extra] = information.Extras;
				detail[Field.Sales.LodgingPackages] = information.LodgingPackages;
				detail[Field.Sales.AddonPackages] = information.AddonPackages;
				detail[Field.Sales.RoomsDescription] = information.RoomDescription;
				detail[Field.Sales.CreditCardType] = information.CreditCardType;
				detail[Field.Sales.CreditCardUsed] = information.CreditCardUsed;
			}

			base.Detail(report, group, detail);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Should be refactored.")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should be refactored.")]
		private void GetInformationForInvoice(double invoiceId, DateTime reportLineDate, double containerID) {
			Invoice invoice = Invoice.Get(invoiceId);
			InvoiceInformation information = new InvoiceInformation();
			ContainerInformation containerInformation = new ContainerInformation();
			// Stores a zero entry under the requested container first. Detail's container lookup
			// then succeeds even when the invoice is missing or that ID is not among its
			// containers, since the real containers overwrite their own IDs in the loop.
			containerInformation.TotalAdults = 0;
			containerInformation.TotalChildren = 0;
			containerInformation.Names = "";
			_containerData[containerID] = containerInformation;

			if (invoice != null) {
				reportLineDate = reportLineDate.Date;
				Dictionary<string, int> lodgingPackages = new Dictionary<string, int>();
				Dictionary<string, int> lodgingAddons = new Dictionary<string, int>();
				Dictionary<string, int> extras = new Dictionary<string, int>();
				int adultS = 0;
				int childS = 0;

				foreach (Container container in invoice.Containers) {
					containerInformation = new ContainerInformation();
					containerInformation.TotalAdults = container.AdultCount;
					containerInformation.TotalChildren = container.ChildCount;
					containerInformation.Names = GetAllNamesForContainer(container);
					_containerData[container.ID] = containerInformation;

					// Guest totals include every container, whatever its type and dates, because
					// they are added before the lodging date check can skip the container.
					childS = childS + container.ChildCount;
					adultS = adultS + container.AdultCount;
					if (container.Type == Container.ContainerType.Lodging) {
						DateTime? firstDate = container.IsLodgingPackage ? container.GetFirstLodgingDate() : container.GetFirstDate();
						DateTime? lastDate = container.IsLodgingPackage ? container.GetLastLodgingDate() : container.GetLastDate();

						// Only lodging that is in use on the report date counts. A container with
						// no first or last date is skipped.
						if (firstDate == null || ((DateTime) firstDate).Date > reportLineDate || lastDate == null ||
							((DateTime) lastDate).Date < reportLineDate) {
							continue;
						}
						AddItemToDictionary(container.IsLodgingPackage ? lodgingPackages : lodgingAddons, container.Name);
					} else if (container.Type == Container.ContainerType.Extra) {
						foreach (LineItem lineItem in container.LineItems) {
							if (lineItem.ProductID != null) {
								double productId = (double) lineItem.ProductID;

								// Products are cached across invoices in _productData, so each
								// product is loaded once for the report.
								if (!_productData.ContainsKey(productId)) {
									_productData[productId] = lineItem.Product;
								}

								var extraProduct = _productData[productId];

								AddItemToDictionary(extras, extraProduct.Name);
							}
						}
					}
				}

				information.LodgingPackages = GetStringForDictionary(lodgingPackages);
				information.AddonPackages = GetStringForDictionary(lodgingAddons);
				information.RoomDescription = GetRoomsDescription(invoice)[RoomReportData.Description];

        var creditCards = GetCreditCards(invoice);
        // The first card GetCreditCards returns is shown. An invoice with no card shows "N/A" for
        // both number and type.
        if (creditCards.Length > 0) {
          information.CreditCardUsed = creditCards[0].Number;
          information.CreditCardType = creditCards[0].Type;
        } else {
          information.CreditCardUsed = "N/A";
          information.CreditCardType = "N/A";
        }

				information.Extras = GetStringForDictionary(extras);
				information.TotalAdults = adultS;
				information.TotalChildren = childS;
			}
			// Stored even when the invoice was not found, in which case the counts are zero and
			// the text fields null.
			_invoiceData[invoiceId] = information;
		}

		/// <summary>
		/// Return the guests in the room in a format like:
    /// Last, First, Last, First, etc.
		/// </summary>
		/// <param name="container"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will eventually be called by this report")]
		private static string GetAllNamesForContainer(Container container) {
			var names = new List<string>();
			// Guests whose user record is not found are skipped, and a full name already in the
			// list is not added again.
			foreach (double guestID in container.GetAllAssignedGuestIds()) {
				var user = User.Get(guestID);
				if (user != null && !names.Contains(user.FullName)) {
					names.Add(user.FullName);
				}
			}
			return string.Join(", ", names.ToArray());
		}

		/// <summary>
		/// Helper function for counting the number of times an item is seen in a group of containers
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="itemName"></param>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Don't need to worry about localizing.")]
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "Don't need to worry about culture.")]
		private static void AddItemToDictionary(Dictionary<string, int> dictionary, string itemName) {
			// A null item name is counted under the empty string, so the dictionary never gets a
			// null key.
			if (itemName == null) {
				itemName = "";
			}
			if (dictionary.ContainsKey(itemName)) {
				dictionary[itemName] = dictionary[itemName] + 1;
			} else {
				dictionary.Add(itemName, 1);
			}
		}

		/// <summary>
		/// Helper function to return a nice description of all items in a dictionary
		/// </summary>
		/// <param name="dictionary"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Don't need to worry about localizing.")]
		private static string GetStringForDictionary(Dictionary<string, int> dictionary) {
			// Lists each item once, adding " x count" when it was seen more than once. For
			// example, Breakfast once and Parking three times give "Breakfast, Parking x 3".
			var stringValue = new StringBuilder();
			foreach (KeyValuePair<string, int> kvp in dictionary) {
				if (stringValue.Length > 0) {
					stringValue.Append(", ");
				}
				if (kvp.Value == 1) {
					stringValue.Append(kvp.Key);
				}
				else {
					stringValue.AppendFormat("{0} x {1}", kvp.Key, kvp.Value);
				}
			}
			return stringValue.ToString();
		}

		/// <summary>
		/// Helper function that will clear the invoice fields
		/// </summary>
		/// <param name="detail"></param>
		private static void NullInvoiceFieldsOnEmptyOrUnfoundInvoice(IDictionary<ReportFieldDescriptor, object> detail) {
			// Counts and guest names become DBNull, while the text fields become empty strings.
			detail[Field.Sales.NumGuests] = DBNull.Value;
			detail[Field.Sales.NumAdults] = DBNull.Value;
			detail[Field.Sales.NumChildren] = DBNull.Value;
			detail[Field.Sales.NumGuestsInRoom] = DBNull.Value;
			detail[Field.Sales.NumAdultsInRoom] = DBNull.Value;
			detail[Field.Sales.NumChildrenInRoom] = DBNull.Value;
			detail[Field.Sales.GuestsInRoom] = DBNull.Value;
			detail[Field.Sales.Extra] = String.Empty;
			detail[Field.Sales.LodgingPackages] = String.Empty;
			detail[Field.Sales.AddonPackages] = String.Empty;
			detail[Field.Sales.RoomsDescription] = String.Empty;
			detail[Field.Sales.CreditCardType] = String.Empty;
			detail[Field.Sales.CreditCardUsed] = String.Empty;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will be refactored")]
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group) {
			if (_groupBy == GroupBy.Day) {
				object date = group[Field.GroupHeaderTitle];
				group[Field.GroupHeaderTitle] = DateTime.Parse((string) date).ToLongDateString();
			} else if (_groupBy == GroupBy.Month) {
				string[] split = ((string) group[Field.GroupHeaderTitle]).Split('-');
				group[Field.GroupHeaderTitle] = DateTime.Parse(split[0]).ToLongDateString() +
				                                ((split.Length == 1) ? "" : " - " + split[1].Substring(2));
			} else if (_groupBy == GroupBy.Housekeeper) {
				string[] split = ((string)group[Field.GroupHeaderTitle]).Split('-');
				group[Field.GroupHeaderTitle] = DateTime.Parse(split[0]).ToLongDateString() +
												((split.Length == 1) ? "" : " - " + split[1]);
			}

			base.EndGroup(report, group);
		}
		
		/// <summary>
		/// The totals are assigned after the base call, so these counters from FilterResults
		/// replace any value already stored for the same fields. Guest totals are adults plus
		/// children.
		/// </summary>
		public override void EndReport(Dictionary<ReportFieldDescriptor, object> report) {
			base.EndReport(report);
			report[Field.Sales.NumberOfAdultsTotal] = _numberOfAdults;
			report[Field.Sales.NumberOfChildrenTotal] = _numberOfChildren;
			report[Field.Sales.NumAdultsInRoomTot] = _numberOfAdultsInRoom;
			report[Field.Sales.NumChildrenInRoomTot] = _numberOfChildrenInRoom;
			report[Field.Sales.NumGuestsInRoomTot] = _numberOfAdultsInRoom + _numberOfChildrenInRoom;
			report[Field.Sales.NumberOfGuestsTotal] = _numberOfAdults + _numberOfChildren;
			report[Field.NumberOfRoomsTotal] = _numberofRoom;
			report[Field.NumNightsBookedTotal] = _numberofRoomNights;
			report[Field.Sales.NumNightsInRoomTotal] = _numberofNightsInRoom;
		}

		/// <summary>
		/// Index n of this array fills placeholder {n} in the query. Slot 72 holds the placeholder
		/// text "72" until the parameterised constructor replaces it with the group-header
		/// expression, and slot 73 is the alias for that expression.
		/// </summary>
		private readonly string[] _dbColumnNames = {HousekeepingReport.ReservationDateField, HousekeepingReport.RoomNameField,
                                  Field.Room.Abbreviation.DbColumn, Field.Room.RoomType.DbColumn,
                                  HousekeepingReport.ReservationStatusField, Field.Customer.FirstName.DbColumn,
                                  Field.Customer.LastName.DbColumn, Field.Sales.GuestNotes.DbColumn,
                                  Field.Sales.InternalNotes.DbColumn, Field.Sales.ReservationSource.DbColumn,
                                  Field.Sales.ReservationReason.DbColumn, Field.Sales.ResTakenBy.DbColumn,
                                  Field.Sales.CustomField1.DbColumn, Field.Sales.CustomField2.DbColumn,
                                  Field.Sales.CustomField3.DbColumn, Field.Sales.CustomField4.DbColumn,
                                  Field.Sales.CustomField5.DbColumn, Field.Sales.CustomField6.DbColumn,
                                  Field.Sales.CustomCheck1.DbColumn, Field.Sales.CustomCheck2.DbColumn,
                                  Field.Sales.CustomCheck3.DbColumn, Field.Sales.CustomCheck4.DbColumn,
                                  Field.Sales.CustomCheck5.DbColumn, Field.Sales.CustomCheck6.DbColumn,
                                  Field.Sales.NumGuests.DbColumn, Field.Sales.NumAdults.DbColumn,
                                  Field.Sales.NumChildren.DbColumn, Field.Sales.CheckInDate.DbColumn,
                                  Field.Sales.CheckOutDate.DbColumn, Field.Sales.CheckInTime.DbColumn,
                                  Field.Sales.CheckOutTime.DbColumn, Field.Sales.NumberOfNights.DbColumn,
                                  Field.Customer.Company.DbColumn, Field.Customer.Address1.DbColumn,
                                  Field.Customer.Address2.DbColumn, Field.Customer.City.DbColumn,
                                  Field.Customer.StateName.DbColumn, Field.Customer.Zip.DbColumn,
                                  Field.Customer.Country.DbColumn, Field.Customer.Email1.DbColumn,
                                  Field.Customer.Email2.DbColumn, Field.Customer.WorkPhone.DbColumn,
                                  Field.Customer.HomePhone.DbColumn, Field.Customer.MobilePhone.DbColumn,
                                  Field.Customer.OtherNames.DbColumn, Field.Customer.CustomField1.DbColumn,
                                  Field.Customer.CustomField2.DbColumn, Field.Customer.CustomField3.DbColumn,
                                  Field.Customer.CustomField4.DbColumn, Field.Customer.CustomField5.DbColumn,
                                  Field.Customer.CustomField6.DbColumn, Field.Customer.CustomCheck1.DbColumn,
                                  Field.Customer.CustomCheck2.DbColumn, Field.Customer.CustomCheck3.DbColumn,
                                  Field.Customer.CustomCheck4.DbColumn, Field.Customer.CustomCheck5.DbColumn,
                                  Field.Customer.CustomCheck6.DbColumn, Field.Customer.Prefix.DbColumn,
                                  Field.Customer.Source.DbColumn, Field.Customer.Notes.DbColumn,
                                  Field.Customer.ID.DbColumn, Field.Sales.ConfirmationNum.DbColumn,
                                  Field.Sales.ID.DbColumn, Field.Sales.LineItemDate.DbColumn,
                                  HousekeepingReport.InvoiceIdString, Field.Sales.Extra.DbColumn,
                                  Field.Sales.NumGuestsInRoom.DbColumn, Field.Sales.NumAdultsInRoom.DbColumn,
                                  Field.Sales.NumChildrenInRoom.DbColumn, Field.Sales.GroupName.DbColumn,
                                  Field.Sales.GuestsInRoom.DbColumn, HousekeepingReport.ContainerIdString,
                                  "72", HousekeepingReport.GroupHeader, Field.NumberOfRooms.DbColumn,
                                  Field.NumNightsBooked.DbColumn, Field.Sales.NumberOfGuestsDetail.DbColumn,
                                  Field.Sales.NumberOfAdultsDetail.DbColumn, Field.Sales.NumberOfChildrenDetail.DbColumn,
                                  Field.Sales.NumNightsInRoomDtl.DbColumn, Field.Sales.CheckInDateRoom.DbColumn,
                                  Field.Sales.CheckOutDateRoom.DbColumn, Field.Sales.RoomExtensions.DbColumn,
                                  Field.Room.Housekeeper.DbColumn, Field.Sales.CreditCardType.DbColumn,
                                  Field.Sales.CreditCardUsed.DbColumn, Field.DirtyRooms.DbColumn};

		/// <summary>
		/// Invoice summary cached by Detail per invoice ID.
		/// </summary>
		private class InvoiceInformation {
			public int TotalAdults;
			public int TotalChildren;
			public string Extras;
			public string LodgingPackages;
			public string AddonPackages;
			public string RoomDescription;
      public string CreditCardType;
      public string CreditCardUsed;
		}

		/// <summary>
		/// Per-container guest counts and names, cached by container ID.
		/// </summary>
		private class ContainerInformation {
			public int TotalAdults;
			public int TotalChildren;			
			public string Names;
		}

		#region Members/Properties
		/// <summary>
		/// The caches live as long as the report object, so each invoice, container and product is
		/// loaded at most once per report.
		/// </summary>
		private readonly Dictionary<double, InvoiceInformation> _invoiceData = new Dictionary<double, InvoiceInformation>();
		private readonly Dictionary<double, ContainerInformation> _containerData = new Dictionary<double, ContainerInformation>();
		private readonly Dictionary<double, ProductBase> _productData = new Dictionary<double, ProductBase>();
		/// <summary>
		/// Totals that FilterResults computes with each invoice counted once and EndReport writes
		/// to the report.
		/// </summary>
		private int _numberOfAdults = 0;
		private int _numberOfChildren = 0;
		private int _numberOfAdultsInRoom = 0;
		private int _numberOfChildrenInRoom = 0;
		private int _numberofRoomNights =0;
		private int _numberofNightsInRoom = 0;
		private int _numberofRoom = 0;
		/// <summary>
		/// Options fixed at construction, used by FilterResults, the sort comparer, Detail and
		/// EndGroup.
		/// </summary>
		private readonly SortBy _sortBy;
		private readonly GroupBy _groupBy;
		private readonly RoomSortBy _roomSortBy;
		private readonly FilterBy _filter;
		private readonly ManagementType _roomType;
		private readonly ManagementType _rateType;
		private int _count;
		/// <summary>
		/// Sheet-change interval in nights. The parameterised constructor replaces this default
		/// with the server setting, and values of 1 or less turn the sheet-change label off.
		/// </summary>
		private readonly int _changeSheets = 2;
		#endregion
	}
}
