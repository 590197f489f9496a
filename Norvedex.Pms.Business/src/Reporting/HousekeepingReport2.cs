/*
 * Builds a daily housekeeping report that gives every active room a status for each day in the
 * requested range. GetData runs one SQL query that returns one row per room per rate-matrix date,
 * with the active line item for that day if there is one. FilterResults then relabels those rows,
 * adds rows, drops rows the filter does not select, sorts them, and fills the guest, room and
 * night tallies held in instance fields. Detail fills computed columns for each row from
 * per-invoice, per-container, per-product and per-attribute caches, JustInTimeDetail answers
 * fields on demand, EndGroup formats each group heading, and EndReport copies the tallies into the
 * report totals.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;
using Norvedex.Pms;
using Norvedex.Pms.Business.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	/// <summary>
	/// Caches and tallies live in instance fields. FilterResults resets the tallies on each run,
	/// but nothing in this class clears the four lookup caches, so entries stay for the life of the
	/// instance.
	/// </summary>
	public class HousekeepingReport2 : PmsReportBase
	{
		/// <summary>
		/// The declaring type's name, pushed as log context by GetData so its warnings carry this
		/// class's name.
		/// </summary>
		private static readonly string		LogContext          = MethodInfo.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Report-wide tallies that FilterResults fills and EndReport writes into the report
		/// totals; each invoice is counted once.
		/// </summary>
		private int							_numberOfAdults;
		private int							_numberOfChildren;
		private int							_numberOfAdultsInRoom;
		private int							_numberOfChildrenInRoom;
		private int							_numberofRoomNights;
		private int							_numberofNightsInRoom;
		private int							_numberofRoom;
		/// <summary>
		/// Sort, grouping and filter choices, plus the server's room and rate management modes;
		/// together these decide group keys, sort keys and room labels.
		/// </summary>
		private readonly SortBy				_sortBy;
		private readonly GroupBy			_groupBy;
		private readonly RoomSortBy			_roomSortBy;
		private readonly HousekeepingReport.FilterBy	_filter;
		private readonly ManagementType		_roomType;
		private readonly ManagementType		_rateType;
		/// <summary>
		/// Counts calls to Detail.
		/// </summary>
		private int							_count;
		/// <summary>
		/// The default of 2 is replaced in the constructor by the server's sheet-change interval,
		/// in days.
		/// </summary>
		private readonly int				_changeSheets = 2;

		/// <summary>
		/// The position of each entry is the placeholder number in the GetData query, so {0} is the
		/// date column, {64} the invoice ID and {86} the customer ID. Inserting or reordering
		/// entries shifts every placeholder after that point. Entry 72 only holds a place and is
		/// replaced in the constructor with an SQL expression.
		/// </summary>
		private readonly string[] 			_dbColumnNames = new string[] {
							 ReservationDateField,
							 RoomNameField,
							 Field.Room.Abbreviation.DbColumn,
							 Field.Room.RoomType.DbColumn,
							 ReservationStatusField,
							 Field.Customer.FirstName.DbColumn,
							 Field.Customer.LastName.DbColumn,
							 Field.Sales.GuestNotes.DbColumn,
							 Field.Sales.InternalNotes.DbColumn,
							 Field.Sales.ReservationSource.DbColumn,
							 Field.Sales.ReservationReason.DbColumn,
							 Field.Sales.ResTakenBy.DbColumn,
							 Field.Sales.CustomField1.DbColumn,
							 Field.Sales.CustomField2.DbColumn,
							 Field.Sales.CustomField3.DbColumn,
							 Field.Sales.CustomField4.DbColumn,
							 Field.Sales.CustomField5.DbColumn,
							 Field.Sales.CustomField6.DbColumn,
							 Field.Sales.CustomCheck1.DbColumn,
							 Field.Sales.CustomCheck2.DbColumn,
							 Field.Sales.CustomCheck3.DbColumn,
							 Field.Sales.CustomCheck4.DbColumn,
							 Field.Sales.CustomCheck5.DbColumn,
							 Field.Sales.CustomCheck6.DbColumn,
							 Field.Sales.NumGuests.DbColumn,
							 Field.Sales.NumAdults.DbColumn,
							 Field.Sales.NumChildren.DbColumn,
							 Field.Sales.CheckInDate.DbColumn,
							 Field.Sales.CheckOutDate.DbColumn,
							 Field.Sales.CheckInTime.DbColumn,
							 Field.Sales.CheckOutTime.DbColumn,
							 Field.Sales.NumberOfNights.DbColumn,
							 Field.Customer.Company.DbColumn,
							 Field.Customer.Address1.DbColumn,
							 Field.Customer.Address2.DbColumn,
							 Field.Customer.City.DbColumn,
							 Field.Customer.StateName.DbColumn,
							 Field.Customer.Zip.DbColumn,
							 Field.Customer.Country.DbColumn,
							 Field.Customer.Email1.DbColumn,
							 Field.Customer.Email2.DbColumn,
							 Field.Customer.WorkPhone.DbColumn,
							 Field.Customer.HomePhone.DbColumn,
							 Field.Customer.MobilePhone.DbColumn,
							 Field.Customer.OtherNames.DbColumn,
							 Field.Customer.CustomField1.DbColumn,
							 Field.Customer.CustomField2.DbColumn,
							 Field.Customer.CustomField3.DbColumn,
							 Field.Customer.CustomField4.DbColumn,
							 Field.Customer.CustomField5.DbColumn,
							 Field.Customer.CustomField6.DbColumn,
							 Field.Customer.CustomCheck1.DbColumn,
							 Field.Customer.CustomCheck2.DbColumn,
							 Field.Customer.CustomCheck3.DbColumn,
							 Field.Customer.CustomCheck4.DbColumn,
							 Field.Customer.CustomCheck5.DbColumn,
							 Field.Customer.CustomCheck6.DbColumn,
							 Field.Customer.Prefix.DbColumn,
							 Field.Customer.Source.DbColumn,
							 Field.Customer.Notes.DbColumn,
							 Field.Customer.ID.DbColumn,
							 Field.Sales.ConfirmationNum.DbColumn,
							 Field.Sales.ID.DbColumn,
							 Field.Sales.LineItemDate.DbColumn,
							 InvoiceIdString,
							 Field.Sales.Extra.DbColumn,
							 Field.Sales.NumGuestsInRoom.DbColumn,
							 Field.Sales.NumAdultsInRoom.DbColumn,
							 Field.Sales.NumChildrenInRoom.DbColumn,
							 Field.Sales.GroupName.DbColumn,
							 Field.Sales.GuestsInRoom.DbColumn,
							 ContainerIdString,
							 "72",
							 GroupHeader,
							 Field.NumberOfRooms.DbColumn,
							 Field.NumNightsBooked.DbColumn,
							 Field.Sales.NumberOfGuestsDetail.DbColumn,
							 Field.Sales.NumberOfAdultsDetail.DbColumn,
							 Field.Sales.NumberOfChildrenDetail.DbColumn,
							 Field.Sales.NumNightsInRoomDtl.DbColumn,
							 Field.Sales.CheckInDateRoom.DbColumn,
							 Field.Sales.CheckOutDateRoom.DbColumn,
							 Field.Sales.RoomExtensions.DbColumn,
							 Field.Room.Housekeeper.DbColumn,
							 Field.Sales.CreditCardType.DbColumn,
							 Field.Sales.CreditCardUsed.DbColumn,
							 Field.Sales.CustomerID.DbColumn };

		/// <summary>
		/// Line-item type names passed as query parameters to tell room nights from out-of-service
		/// nights.
		/// </summary>
		private static readonly string 		RoomType				= LineItem.LineItemType.Room.ToString();
		private static readonly string 		OutOfserviceType		= LineItem.LineItemType.OutOfService.ToString();

		/// <summary>
		/// Column names used to read and write DataTable cells in FilterResults, SetGroupHeader and
		/// the sort comparison.
		/// </summary>
		private static readonly string		RoomNameField			= Field.Room.Name.DbColumn;
		private static readonly string		ReservationStatusField	= Field.Sales.ReservationStatus.DbColumn;
		private static readonly string		HousekeeperField		= Field.Room.Housekeeper.DbColumn;
		private static readonly string		ReservationDateField	= Field.Date.DbColumn;
		private static readonly string		GroupHeader				= Field.GroupHeaderTitle.DbColumn;
		/// <summary>
		/// Display names of the filter flags, reused as the status text stored in each row, so the
		/// removal step in FilterResults can map a row's status back to its filter flag.
		/// </summary>
		private static readonly string		ArrivalString			= NameAttribute.GetValue(HousekeepingReport.FilterBy.Arrivals);
		private static readonly string		DepartureString			= NameAttribute.GetValue(HousekeepingReport.FilterBy.Departures);
		private static readonly string		StayOverString			= NameAttribute.GetValue(HousekeepingReport.FilterBy.StayOvers);
		private static readonly string		EmptyString				= NameAttribute.GetValue(HousekeepingReport.FilterBy.EmptyRooms);
		private static readonly string		OutOfServiceString		= NameAttribute.GetValue(HousekeepingReport.FilterBy.OutOfService);
		private static readonly string		BackInServiceString		= NameAttribute.GetValue(HousekeepingReport.FilterBy.BackInService);
		private static readonly string		ChangeSheetsString		= NameAttribute.GetValue(HousekeepingReport.FilterBy.ChangeSheets);
		private static readonly string		InvoiceIdString			= Field.Sales.ID.DbColumn;
		private static readonly string		ContainerIdString		= Field.Sales.ContainerID.DbColumn;

		/// <summary>
		/// Caches keyed by database ID as a double; entries are added on first use and later reads
		/// skip the database.
		/// </summary>
		private readonly Dictionary<double, InvoiceInformation> 					_invoiceData			= new Dictionary<double, InvoiceInformation>();
		private readonly Dictionary<double, ProductBase>							_productData			= new Dictionary<double, ProductBase>();
		private readonly Dictionary<double, Container>								_containerDictionary	= new Dictionary<double, Container>();
		/// <summary>
		/// Custom attribute values by object type, then kind, then field number, then record ID;
		/// GetCustomData fills the inner levels on demand.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, Dictionary<int, Dictionary<double, object>>>>	_customDataDictionary	= new Dictionary<string, Dictionary<string, Dictionary<int, Dictionary<double, object>>>>();

		/// <summary>
		/// Reads the sheet-change interval and the room sort and management modes from the server
		/// state, so they stay fixed for the life of this report.
		/// </summary>
		public HousekeepingReport2(Business.State state, DatePair[] dates, HousekeepingReport.FilterBy filter, GroupBy groupBy, SortBy sortBy) : base(state, dates)
		{
			_filter		= filter;
			_sortBy		= sortBy;
			_groupBy	= groupBy;
			_roomSortBy	= state.Server.RepSettingSortRoomsBy;
			_roomType	= state.Server.RoomManagementType;
			_rateType	= state.Server.RateManagementType;
			_changeSheets=state.Server.RepSettingChangeSheets;

			// Builds the outer SELECT's group-key expression: the date in SQL Server style 101
			// (mm/dd/yyyy), followed by the status when grouped by month or by the housekeeper
			// when grouped by year. FilterResults rewrites this column for every row through
			// SetGroupHeader.
			_dbColumnNames[72] = "CONVERT(varchar(10), " + ReservationDateField + ", 101) ";
			if ( groupBy == GroupBy.Month )
				_dbColumnNames[72] += " + '-' +" + ReservationStatusField;
			if ( groupBy == GroupBy.Year )
				_dbColumnNames[72] += " + '-' +" + HousekeeperField;

			// The filter description, the template description and the group heading are declared
			// before the detail fields.
			DefineReportField(Field.Template.Filter, GetFilterName());
			DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Housekeeping_HK));
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);

			DefineSelectedInvoiceFields();
			DefineSelectedCustomerFields();
			DefineComputedFields();
		}

		/// <summary>
		/// Adds this report's settings to the logged parameters after the base class fills its own.
		/// </summary>
		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters["Filter"] = _filter.ToString();;
			Parameters["SortBy"] = _sortBy.ToString();;
			Parameters["GroupBy"] = _groupBy.ToString();;
			Parameters["RoomSortBy"] = _roomSortBy.ToString();
			Parameters["RoomType"] = _roomType.ToString();
			Parameters["RateType"] = _rateType.ToString();
			Parameters["ChangeSheets"] = _changeSheets.ToString();
		}

		/// <summary>
		/// Declares the fields that Detail or JustInTimeDetail fill, rather than fields read
		/// straight from the query.
		/// </summary>
		void DefineComputedFields()
		{
			DefineFields(FieldType.Details, PopulationType.Computed, Field.Room.GenericRoom,
				Field.Sales.PrimaryGuestName, Field.Customer.AllPhones, Field.Customer.AllEmails,
				Field.Customer.FullName, Field.Customer.StateCode, Field.Customer.AllOccasions,
				Field.Sales.LodgingPackages, Field.Sales.AddonPackages,
				Field.Sales.ReservationStatus, 
				Field.Sales.NumGuests, Field.Sales.NumAdults, Field.Sales.NumChildren,
				Field.Sales.NumGuestsInRoom, Field.Sales.NumAdultsInRoom, Field.Sales.NumChildrenInRoom,
				Field.Sales.GuestsInRoom, Field.Sales.Extra, Field.Sales.RoomsDescription,
				Field.Sales.CreditCardType, Field.Sales.CreditCardUsed);
			// Report totals that EndReport fills from the tallies.
			DefineReportFields(Field.Sales.NumberOfAdultsTotal, Field.Sales.NumberOfChildrenTotal, Field.Sales.NumAdultsInRoomTot,
				Field.Sales.NumChildrenInRoomTot, Field.Sales.NumGuestsInRoomTot, Field.Sales.NumberOfGuestsTotal,
				Field.NumberOfRoomsTotal, Field.NumNightsBookedTotal, Field.Sales.NumNightsInRoomTotal);
		}

		/// <summary>
		/// Customer and per-room detail fields read straight from the query result.
		/// </summary>
		void DefineSelectedCustomerFields()
		{
			DefineFields(FieldType.Details, PopulationType.Selected, Field.Customer.FirstName, Field.Customer.LastName, Field.Customer.Company, Field.Customer.Address1, Field.Customer.Address2, Field.Customer.City, Field.Customer.StateName, Field.Customer.Zip, Field.Customer.Country, Field.Customer.Email1, Field.Customer.Email2, Field.Customer.WorkPhone, Field.Customer.HomePhone, Field.Customer.MobilePhone, Field.Customer.OtherNames, Field.Customer.CustomField1, Field.Customer.CustomField2, Field.Customer.CustomField3, Field.Customer.CustomField4, Field.Customer.CustomField5, Field.Customer.CustomField6, Field.Customer.CustomCheck1, Field.Customer.CustomCheck2, Field.Customer.CustomCheck3, Field.Customer.CustomCheck4, Field.Customer.CustomCheck5, Field.Customer.CustomCheck6, Field.Customer.Prefix, Field.Customer.Source, Field.Customer.Notes, Field.Customer.ID, Field.NumberOfRooms, Field.Sales.RoomExtensions, Field.NumNightsBooked, Field.Sales.NumberOfGuestsDetail, Field.Sales.NumberOfAdultsDetail, Field.Sales.NumberOfChildrenDetail, Field.Sales.NumNightsInRoomDtl, Field.Room.Housekeeper, Field.Date);
		}

		/// <summary>
		/// Invoice and room detail fields read straight from the query result.
		/// </summary>
		void DefineSelectedInvoiceFields()
		{
			DefineFields(FieldType.Details, PopulationType.Selected, Field.Sales.ReservationStatus, Field.Room.Name, Field.Room.Abbreviation, Field.Room.RoomType, Field.Sales.GuestNotes, Field.Sales.InternalNotes, Field.Sales.CustomerID, Field.Sales.ReservationSource, Field.Sales.ReservationReason, Field.Sales.ResTakenBy, Field.Sales.GroupName, Field.Sales.CheckInDate, Field.Sales.CheckOutDate, Field.Sales.CheckInDateRoom, Field.Sales.CheckOutDateRoom, Field.Sales.CheckInTime, Field.Sales.CheckOutTime, Field.Sales.NumberOfNights, Field.Sales.ConfirmationNum, Field.Sales.ID, Field.Sales.ContainerID, Field.Sales.LineItemDate);
		}

		/// <summary>
		/// Joins the display names of the selected filter flags. A ", " follows each name except
		/// the one for the enum's last declared value, and the zero value is skipped.
		/// </summary>
		string GetFilterName()
		{
			string			filter = "";
			HousekeepingReport.FilterBy[]	values = (HousekeepingReport.FilterBy[])Enum.GetValues(typeof(HousekeepingReport.FilterBy));
			foreach (HousekeepingReport.FilterBy f in values)
				if (f != 0 && (_filter & f) == f)
				{
					filter += NameAttribute.GetValue(f);
					if (f != values[values.Length -1])
						filter += ", ";
				}

			return filter;
		}

		/// <summary>
		/// Returns a single table. Any exception is logged as a warning and rethrown unchanged, so
		/// the caller still sees the failure.
		/// </summary>
		public override DataTable[] GetData(object dummy)
		{
			using (Log.PushContext(new string[] { LogContext, MethodBase.GetCurrentMethod().Name }))
			{
				try
				{
					var lstParams = new List<DbParam>();

					lstParams.Add(DbParam.StringIn("@Active", LineItem.LineItemStatus.Active));
					lstParams.Add(DbParam.StringIn("@Room", RoomType));
					lstParams.Add(DbParam.StringIn("@OutOfService", OutOfserviceType));
					// Starts one day early so that the first requested day has a row for the
					// previous day in the same room. FilterResults needs that row to detect an
					// arrival or a return to service on the start day, then drops it in its date
					// check.
					lstParams.Add(DbParam.DateTimeIn("@FromDate", StartDate.Date.AddDays(-1)));
					// The query's BETWEEN uses this end-of-day value minus 30 seconds as its upper
					// bound.
					lstParams.Add(DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate.Date)));
					lstParams.Add(DbParam.StringIn("@Arrival", ArrivalString));
					lstParams.Add(DbParam.StringIn("@Departure", DepartureString));
					lstParams.Add(DbParam.StringIn("@StayOver", StayOverString));
					lstParams.Add(DbParam.StringIn("@Empty", EmptyString));
					lstParams.Add(DbParam.StringIn("@OutOfServiceName", OutOfServiceString));
					lstParams.Add(DbParam.StringIn("@Lodging", Container.ContainerType.Lodging));

					// Cross-joining rate-matrix dates with active room products gives a row for
					// each room and date, and the LEFT JOINs keep days with no active line item.
					// Those rows get invoice 0, empty strings and the Empty status. Every room
					// night starts as StayOver, and FilterResults relabels it later. The inner
					// join to PT drops rooms with no matching ExtendedRateID product, and rooms
					// flagged isDisabled = 'Y' are excluded. NumberOfNights counts the invoice's
					// active room line items, NumberOfRooms counts its distinct room products,
					// NumNightsInRoomDtl counts this room's line items, and NumNightsBooked is
					// always 1.
					string		query = string.Format(@"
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
		    coalesce(U.ID, 0) as {86},
                    U.Prefix as {57},
                    U.Source as {58},
                    U.Notes as {59},
                    U.ID as {60},
                    I.ConfirmationNumber as {61},
                    RM.Date as {63},
		    (SELECT COUNT(*) FROM (SELECT DISTINCT productid FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.Type = @Room AND LI2.Status = @Active)X) as {74},
		    (SELECT COUNT(*) FROM (SELECT LI2.ID FROM LineItems LI2 WHERE LI2.InvoiceID= I.ID AND LI2.ProductID = LI.ProductID AND LI2.Status = @Active)X) as {79},
		    1 as {75},
		    COALESCE((SELECT SUM(C.AdultCount) FROM Containers C WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND C.Type = 'Lodging'), 0) as {77},
		    COALESCE((SELECT SUM(C.ChildCount) FROM Containers C WHERE C.InvoiceID = I.ID AND C.Status = 'Active' AND C.Type = 'Lodging'), 0)  as {78},
		    COALESCE((SELECT C.AdultCount FROM Containers C WHERE C.ID = LI.ContainerID), 0) as {67},
		    COALESCE((SELECT C.ChildCount FROM Containers C WHERE C.ID = LI.ContainerID), 0)  as {68},
                    COALESCE(LI.ContainerID, 0.0) as {71},
                    COALESCE(MP.StringValue, '') as {82},
                    COALESCE(HK.StringValue, '') as {83}
				    FROM
					    (select distinct Date from RateMatrix where Date BETWEEN @FromDate AND DATEADD(second, -30,  @ToDate )) as RM 
                        CROSS JOIN Products P INNER JOIN Products PT ON P.ExtendedRateID = PT.ID
					    LEFT JOIN LineItems LI ON LI.Date = RM.Date AND LI.ProductID = P.ID AND LI.Status = @Active
					    LEFT JOIN Invoices I ON LI.InvoiceID = I.ID 
					    LEFT JOIN Users U ON I.PrimaryContactID = U.ID
                        LEFT Join MetaAttributes TB on I.ID = TB.RecordID and TB.Category='Invoices' and TB.Name='TakenBy'
                        LEFT Join MetaAttributes BkOn on I.ID = BkOn.RecordID and BkOn.Category='Invoices' and BkOn.Name='BookedOn'
					    LEFT JOIN MetaAttributes MP ON MP.RecordID = P.id AND MP.Category='Products' AND mp.Name = 'PhoneExtension'
					    LEFT JOIN MetaAttributes HK ON HK.RecordID = P.id AND HK.Category='Products' AND HK.Name = 'Housekeeper'
                        LEFT JOIN MetaAttributes INACT on INACT.RecordID=P.ID and INACT.Category='Products' and INACT.Name = 'isDisabled'
				    WHERE
					    P.Type = @Room AND P.Status = @Active AND (LI.Type = @Room OR LI.Type = @OutOfService OR LI.Type IS NULL) and (INACT.StringValue <>'Y' or INACT.StringValue is NULL)
			    ) X ORDER BY {1}, {2}, {0}", (object[])_dbColumnNames);

					// The rows arrive ordered by room name, room code and date, which the
					// neighbour comparisons in FilterResults rely on.
					DataTable dataTable = ClientBusinessProcess.FreeQuery(query, Timeout, lstParams.ToArray());

					FilterResults(dataTable);

					return new DataTable[] { dataTable };
				}
				catch (Exception ex)
				{
					Log.Warn(string.Format("{0} when selecting data for {1}",
						ex.GetType().Name,
						"Housekeeping report"), ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Rewrites the raw per-room-per-day rows into housekeeping statuses, drops rows that are
		/// outside the filter or date range, sorts them, and counts the totals. It depends on the
		/// SQL order of room name, room code and date. Neighbouring rows are compared as the same
		/// room on consecutive days, so a reordered query would break arrival, departure and
		/// back-in-service detection.
		/// </summary>
		private void FilterResults(DataTable dataTable)
		{
			// The row count is taken before the loop. Rows that GetNewRow adds are appended past
			// this count, so the loop never visits them, and rows i-1 and i+1 are still the
			// original query rows.
			int numRows = dataTable.Rows.Count;
			for (int i = 0; i < numRows; i++)
			{
				DataRow thisRow = dataTable.Rows[i];

				// Curly braces in guest notes are replaced with spaces, so no brace is carried
				// into later output.
				string guestNotes = thisRow[Field.Sales.GuestNotes.DbColumn].ToString();
				guestNotes = guestNotes.Replace('{', ' ');
				guestNotes = guestNotes.Replace('}', ' ');
				thisRow[Field.Sales.GuestNotes.DbColumn] = guestNotes;

				string status = (string)thisRow[ReservationStatusField];
				double invoiceID = (double)thisRow[InvoiceIdString];
				string roomName = (string)thisRow[RoomNameField];
				SetGroupHeader(thisRow);

				// Dates and night counts are cleared only for rows that are not stay-overs at this
				// point. Rows that later become Arrival or Change Sheets were still stay-overs
				// here, so they keep their values, and Departure rows keep them because they copy
				// a stay-over row.
				if (status != StayOverString)
				{
					thisRow[Field.Sales.CheckInDate.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.CheckOutDate.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.CheckInDateRoom.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.CheckOutDateRoom.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.CheckInTime.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.CheckOutTime.DbColumn] = DBNull.Value;
					thisRow[Field.Sales.NumberOfNights.DbColumn] = DBNull.Value;
				}	

				if (i > 0) // these check the previous row
				{
					DataRow previousRow = dataTable.Rows[i - 1];
					string previousStatus = (string)previousRow[ReservationStatusField];
					double previousInvoiceID = (double)previousRow[InvoiceIdString];
					string previousRoomName = (string)previousRow[RoomNameField];

					// Adds a row for the day after the last out-of-service night. For example, if
					// the previous row is out of service on the 4th and this row is not, a copy of
					// the 4th's row is added with the Back In Service status and the date of the
					// 5th. This test does not compare room names.
					if (previousStatus == OutOfServiceString && status != OutOfServiceString && (_filter & HousekeepingReport.FilterBy.BackInService) != 0)
					{
						DataRow newRow = GetNewRow(dataTable, previousRow);

						newRow[ReservationStatusField] = BackInServiceString;
						newRow[ReservationDateField] = ((DateTime)newRow[ReservationDateField]).AddDays(1);
						SetGroupHeader(newRow);
					}

					// A stay-over is the first night of its stay when the row before it is the
					// same room under a different invoice, including an empty day with invoice 0.
					// The first row of each room never matches, because the row before it belongs
					// to another room.
					if (status == StayOverString && previousInvoiceID != invoiceID && previousRoomName == roomName)
					{
						thisRow[ReservationStatusField] = ArrivalString;
						SetGroupHeader(thisRow);
					}
				}
				// This uses the status as read, so both stay-overs and new arrivals are tested. An
				// arrival never qualifies, because its computed start date equals its own date.
				if (DoChangeTheSheets(dataTable, thisRow, i, invoiceID, roomName, status))
				{
					thisRow[ReservationStatusField] = ChangeSheetsString;
					SetGroupHeader(thisRow);
				}
				// Adds a departure dated the morning after a stay's last night in the room. For
				// example, if invoice 7 holds the 5th and 6th and the 7th belongs to another
				// invoice, a copy of the 6th's row is added with the Departure status and the date
				// of the 7th. The last row in the table is skipped, because there is no following
				// row to compare.
				if (i < numRows - 1 && (_filter & HousekeepingReport.FilterBy.Departures) != 0)
				{
					DataRow nextRow = dataTable.Rows[i + 1];
					double nextInvoiceID = (double)nextRow[InvoiceIdString];
					string nextRoomName = (string)nextRow[RoomNameField];

					if (status == StayOverString && nextInvoiceID != invoiceID && roomName == nextRoomName)
					{
						DataRow newRow = GetNewRow(dataTable, thisRow);

						newRow[ReservationStatusField] = DepartureString;
						newRow[ReservationDateField] = ((DateTime)newRow[ReservationDateField]).AddDays(1);
						SetGroupHeader(newRow);
					}
				}
			}

			// Remove unwanted rows
			for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
			{
				DataRow thisRow = dataTable.Rows[i];
				string status = (string)thisRow[ReservationStatusField];
				DateTime date = (DateTime)thisRow[ReservationDateField];

				// A row is dropped when its status's filter flag is not set, or when its date lies
				// outside StartDate.Date to EndDate. The date test removes the extra leading day,
				// and also any added row that was pushed past the end.
				if ((status == ArrivalString && (_filter & HousekeepingReport.FilterBy.Arrivals) == 0) ||
					(status == DepartureString && (_filter & HousekeepingReport.FilterBy.Departures) == 0) ||
					(status == StayOverString && (_filter & HousekeepingReport.FilterBy.StayOvers) == 0) ||
					(status == EmptyString && (_filter & HousekeepingReport.FilterBy.EmptyRooms) == 0) ||
					(status == OutOfServiceString && (_filter & HousekeepingReport.FilterBy.OutOfService) == 0) ||
					(status == BackInServiceString && (_filter & HousekeepingReport.FilterBy.BackInService) == 0) ||
					(status == ChangeSheetsString && (_filter & HousekeepingReport.FilterBy.ChangeSheets) == 0) ||
					!(StartDate.Date <= date && date <= EndDate))
				{
					dataTable.Rows.RemoveAt(i);
				}
			}

			// Sort the rows (yep, it's a bubble sorter in C#, more fun that way)
			for (int i = 0; i < dataTable.Rows.Count - 1; i++)
			{
				// Compares every pair i < j and swaps them when row i should come after row j, so
				// after each outer pass position i holds the smallest remaining row. n rows take
				// n(n-1)/2 comparisons, and each swap rebuilds both rows.
				for (int j = i + 1; j < dataTable.Rows.Count; j++)
				{
					if (FirstRowGreaterThanSecondRow(dataTable.Rows[i], dataTable.Rows[j]))
						SwapRows(dataTable, i, j);
				}
			}

			// The totals are reset to zero for each run and count each invoice once, taken from its
			// first row in sorted order. Empty rooms (invoice 0) add nothing.
			_numberOfAdults = 0;
			_numberOfChildren = 0;
			_numberOfAdultsInRoom = 0;
			_numberOfChildrenInRoom = 0;
			_numberofRoom = 0;
			_numberofRoomNights = 0;
			_numberofNightsInRoom = 0;
			// Invoice IDs already counted; a linear search on each row keeps the first-seen row
			// per invoice.
			List<double> list = new List<double>();
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				DataRow row = dataTable.Rows[i];
				double invoiceId = (double)row[InvoiceIdString];
				if (!list.Contains(invoiceId))
				{
					list.Add(invoiceId);

					if (row[Field.Sales.NumberOfAdultsDetail.DbColumn] != DBNull.Value)
						_numberOfAdults += (int)row[Field.Sales.NumberOfAdultsDetail.DbColumn];
					if (row[Field.Sales.NumberOfChildrenDetail.DbColumn] != DBNull.Value)
						_numberOfChildren += (int)row[Field.Sales.NumberOfChildrenDetail.DbColumn];
					// The in-room tallies add the container counts from each invoice's first row
					// only, so other rooms on the same invoice add nothing to them.
					if (row[Field.Sales.NumberOfAdultsDetail.DbColumn] != DBNull.Value)
						_numberOfAdultsInRoom += (int)row[Field.Sales.NumAdultsInRoom.DbColumn];
					if (row[Field.Sales.NumberOfChildrenDetail.DbColumn] != DBNull.Value)
						_numberOfChildrenInRoom += (int)row[Field.Sales.NumChildrenInRoom.DbColumn];
					if (row[Field.NumberOfRooms.DbColumn] != DBNull.Value)
						_numberofRoom += (int)row[Field.NumberOfRooms.DbColumn];
					// NumberOfNights was cleared to DBNull for rows that were not stay-overs when
					// read, so those rows add no room nights and no nights in room.
					if (row[Field.Sales.NumberOfNights.DbColumn] != DBNull.Value)
						_numberofRoomNights += (int)row[Field.Sales.NumberOfNights.DbColumn];
					if (row[Field.Sales.NumberOfNights.DbColumn] != DBNull.Value)
						_numberofNightsInRoom += (int)row[Field.Sales.NumNightsInRoomDtl.DbColumn];
				}
			}
		}

		/// <summary>
		/// The row's group key: its date, followed by its status when grouped by month or by its
		/// housekeeper when grouped by year.
		/// </summary>
		private void SetGroupHeader(DataRow row)
		{
			// The date is written in the current culture's short format. EndGroup parses it back
			// with DateTime.Parse and splits the key on '-', so the date must come first.
			row[GroupHeader] = ((DateTime)row[ReservationDateField]).ToShortDateString();
			if ( _groupBy == GroupBy.Month )
				row[GroupHeader] = row[GroupHeader] + "-" + row[ReservationStatusField];
			if ( _groupBy == GroupBy.Year )
				row[GroupHeader] = row[GroupHeader] + "-" + row[HousekeeperField];
		}

		private bool DoChangeTheSheets(DataTable dataTable, DataRow thisRow, int rowNumber, double invoiceID, string roomName, string status)
		{
			// Returns false for a sheet-change interval of 1 or less, when the Change Sheets
			// filter is off, for empty rooms, and for statuses other than stay-over or arrival.
			if (_changeSheets <= 1 || (_filter & HousekeepingReport.FilterBy.ChangeSheets) == 0 || invoiceID == 0 ||
				(status != StayOverString && status != ArrivalString))
				return false;

			// Walks up through the rows of the same room. The first row under a different invoice
			// is the night before this stay began, so the start date is that row's date plus one
			// day.
			bool	foundPreviousFirstRowOfReservation = false;
			DateTime currentDate = ((DateTime)thisRow[ReservationDateField]).Date;
			DateTime firstDateOfCurrentReservation = currentDate;

			for (int previousRowNumber = rowNumber - 1; previousRowNumber >= 0; previousRowNumber--)
			{
				DataRow previous = dataTable.Rows[previousRowNumber];
				string previousRoomName = (string)previous[RoomNameField];
				if (previousRoomName != roomName)
					break;

				double previousInvoiceID = (double)previous[InvoiceIdString];
				if (previousInvoiceID != invoiceID)
				{
					foundPreviousFirstRowOfReservation = true;
					DateTime date = ((DateTime)previous[ReservationDateField]).Date;
					firstDateOfCurrentReservation = date.AddDays(1);
					break;
				}
			}

			// The stay began before the fetched window, or the first row is this room, so the
			// start date is taken from the room's line items instead. The code assumes that query
			// returns at least one row; roomNights.Rows[0] fails on an empty result.
			if (!foundPreviousFirstRowOfReservation)
			{
				string query = string.Format(@"SELECT LI.Date FROM LineItems LI JOIN Products P ON P.ID = LI.ProductID AND " +
					@" LI.InvoiceID = {0} AND LI.Status = 'Active' AND P.Name = @RoomName ORDER BY DATE", invoiceID);

				DataTable roomNights = ClientBusinessProcess.FreeQuery(query, Timeout, new DbParam[] { DbParam.StringIn("@RoomName", roomName) });
				DateTime previousRowDate;
				firstDateOfCurrentReservation = ((DateTime)roomNights.Rows[0][0]).Date;
				previousRowDate = firstDateOfCurrentReservation;
				// Steps through the invoice's nights in this room, moving the start date to the
				// first night after any gap, and stops once the row's own date is reached. For
				// example, nights on the 1st, 2nd, 5th and 6th give a start date of the 5th when
				// the row is for the 6th.
				for (int i = 1; i < roomNights.Rows.Count; i++)
				{
					DateTime date = (DateTime)roomNights.Rows[i][0];
					if (previousRowDate.AddDays(1) != date)			// non-contiguous dates indicate a second non-contiguous booking of the same room.
						firstDateOfCurrentReservation = date;		// if so, change the date range from whence the sheets should be changed.

					if (date == currentDate)						// don't use date range beyond what we are currently displaying.
						break;

					previousRowDate = date;
				}
			}

			// Sheets are changed every _changeSheets days after the first night, never on the
			// first night itself. With an interval of 3 and a start on the 10th, the 13th and 16th
			// return true, while the 11th and 12th return false.
			if (currentDate.Date != firstDateOfCurrentReservation.Date)
				return ((currentDate.Date - firstDateOfCurrentReservation.Date).Days % _changeSheets == 0);

			return false;
		}

		/// <summary>
		/// Orders rows by date first. Within a date, rows are ordered by a string key whose parts
		/// depend on the grouping, the sort setting and the room sort setting, compared with
		/// culture-sensitive CompareTo.
		/// </summary>
		private bool FirstRowGreaterThanSecondRow(DataRow row1, DataRow row2)
		{
			DateTime date1 = (DateTime)row1[ReservationDateField];
			DateTime date2 = (DateTime)row2[ReservationDateField];
			if (date1 > date2)
				return true;
			if (date1 < date2)
				return false;

			string name1 = (string)row1[Field.Customer.LastName.DbColumn] + " " + (string)row1[Field.Customer.FirstName.DbColumn];
			string name2 = (string)row2[Field.Customer.LastName.DbColumn] + " " + (string)row2[Field.Customer.FirstName.DbColumn];

			string status1 = (string)row1[ReservationStatusField];
			string status2 = (string)row2[ReservationStatusField];
			string housekeeper1 = (string)row1[HousekeeperField];
			string housekeeper2 = (string)row2[HousekeeperField];

			string sortKey1 = "";
			string sortKey2 = "";
			// Grouping by month puts the status first in the key, and grouping by year puts the
			// housekeeper first, so rows fall in line with the group keys SetGroupHeader builds.
			if (_groupBy == GroupBy.Month)
			{
				sortKey1 = (status1 ?? "");
				sortKey2 = (status2 ?? "");
			}

			if (_groupBy == GroupBy.Year)
			{
				sortKey1 = (housekeeper1 ?? "");
				sortKey2 = (housekeeper2 ?? "");
			}

			string room1, room2;
			// Rooms are labelled by name only when rooms are managed by room and rates by room or
			// room type; in every other case the label is the abbreviation followed by the room
			// type.
			if (_roomType == ManagementType.ByRoom && (_rateType == ManagementType.ByRoom || _rateType == ManagementType.ByRoomType))
			{
				room1 = (string)row1[RoomNameField];
				room2 = (string)row2[RoomNameField];
			}
			else
			{
				room1 = (string)row1[Field.Room.Abbreviation.DbColumn] + " " + (string)row1[Field.Room.RoomType.DbColumn];
				room2 = (string)row2[Field.Room.Abbreviation.DbColumn] + " " + (string)row2[Field.Room.RoomType.DbColumn];
			}

			if (_sortBy == SortBy.ReservationName)
			{
				sortKey1 += name1 + " " + room1 + " " + status1;
				sortKey2 += name2 + " " + room2 + " " + status2;
			}
			else if (_sortBy == SortBy.Status)
			{
				// Sorting by status replaces the key, dropping the group-based prefix.
				sortKey1 = status1 + " " + room1;
				sortKey2 = status2 + " " + room2;
			}
			else	// SortBy.RoomName
			{
				if (_roomSortBy == RoomSortBy.RoomName)     // name then status
				{
					sortKey1 += room1 + " " + status1;
					sortKey2 += room2 + " " + status2;
				}
				else if (_roomSortBy == RoomSortBy.RoomType)
				{
					sortKey1 += (string)row1[Field.Room.RoomType.DbColumn] + " " + status1 + " " + (string)row1[Field.Room.Abbreviation.DbColumn];
					sortKey2 += (string)row2[Field.Room.RoomType.DbColumn] + " " + status2 + " " + (string)row2[Field.Room.Abbreviation.DbColumn];
				}
				else
				{
					sortKey1 += (string)row1[Field.Room.Abbreviation.DbColumn] + " " + status1 + " " + (string)row1[Field.Room.RoomType.DbColumn];
					sortKey2 += (string)row2[Field.Room.Abbreviation.DbColumn] + " " + status2 + " " + (string)row2[Field.Room.RoomType.DbColumn];
				}
			}

			if (sortKey1.CompareTo(sortKey2) > 0)
				return true;

			return false;
		}

		private static void SwapRows(DataTable dataTable, int i, int j)
		{
			// Use a new ItemArray to clone the row, otherwise an exception is
			// thrown when a DataRow is removed and re-added
			object[] row1 = dataTable.Rows[i].ItemArray;
			object[] row2 = dataTable.Rows[j].ItemArray;
			// Row i is replaced before row j. Because i < j, removing and reinserting at i leaves
			// index j pointing at the same row.
			dataTable.Rows.RemoveAt(i);
			DataRow dr2 = dataTable.NewRow();
			dr2.ItemArray = row2;
			dataTable.Rows.InsertAt(dr2, i);
			DataRow dr1 = dataTable.NewRow();
			dr1.ItemArray = row1;
			dataTable.Rows.RemoveAt(j);
			dataTable.Rows.InsertAt(dr1, j);
		}

		/// <summary>
		/// The copy is appended at the end of the table, which keeps the indexes of existing rows
		/// unchanged while FilterResults walks them.
		/// </summary>
		private static DataRow GetNewRow(DataTable dataTable, DataRow originalRow)
		{
			DataRow newRow = dataTable.NewRow();
			foreach (DataColumn dataColumn in dataTable.Columns)
				newRow[dataColumn] = originalRow[dataColumn];
			dataTable.Rows.Add(newRow);
			return newRow;
		}

		/// <summary>
		/// Fills computed display fields for one detail row, then hands the row to the base class.
		/// </summary>
		public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object>	group,
									Dictionary<ReportFieldDescriptor, object> detail)
		{
			_count++;
			string genericRoom = (string)detail[Field.Room.Name];
			// Drops the first two characters of the stored status text; EndGroup does the same for
			// status group headings.
			detail[Field.Sales.ReservationStatus] = ((string)detail[Field.Sales.ReservationStatus]).Substring(2);
			// When both rooms and rates are managed by room type, the room shown is "abbreviation
			// - type" instead of the room name.
			if (_roomType == ManagementType.ByRoomType && _rateType == ManagementType.ByRoomType)
			{
				string abbreviation = (string)detail[Field.Room.Abbreviation];
				string roomType = (string)detail[Field.Room.RoomType];
				genericRoom = Str.SmartConcatenate(" - ", abbreviation, roomType);
			}
			detail[Field.Room.GenericRoom] = genericRoom;

			string work = detail[Field.Customer.WorkPhone] as string;
			string home = detail[Field.Customer.HomePhone] as string;
			string mobile = detail[Field.Customer.MobilePhone] as string;
			// Each non-empty number is preceded by its label, for example "Work 555-0100 Mobile
			// 555-0199" when the home phone is empty.
			detail[Field.Customer.AllPhones] = Str.SmartConcatenate(" ",
				string.IsNullOrEmpty(work) ? "" : "Work", work,
				string.IsNullOrEmpty(home) ? "" : "Home", home,
				string.IsNullOrEmpty(mobile) ? "" : "Mobile", mobile);

			detail[Field.Customer.AllEmails] = Str.SmartConcatenate(" ", (string)detail[Field.Customer.Email1], (string)detail[Field.Customer.Email2]);

			string last = (string)detail[Field.Customer.LastName];
			string first = (string)detail[Field.Customer.FirstName];
			// Produces "Last, First"; the same value fills both the guest-name field and the
			// full-name field.
			string fullName =  Str.SmartConcatenate(", ", last, first);
			detail[Field.Sales.PrimaryGuestName] = fullName;
			detail[Field.Customer.FullName] = fullName;
			
			// The status is empty when the stored text was exactly two characters long.
			if (string.IsNullOrEmpty(detail[Field.Sales.ReservationStatus] as string))
				detail[Field.Sales.NumberOfNights] = string.Empty;

			detail[Field.Customer.StateCode] = Geopoli.FindStateAbbreviation(detail[Field.Customer.Country] as string, detail[Field.Customer.StateName] as string);

			if (detail[Field.Sales.CheckInDate] != DBNull.Value)
				detail[Field.Sales.CheckInDate] = ((DateTime)detail[Field.Sales.CheckInDate]).ToShortDateString();

			if (detail[Field.Sales.CheckOutDate] != DBNull.Value)
				detail[Field.Sales.CheckOutDate] = ((DateTime)detail[Field.Sales.CheckOutDate]).ToShortDateString();

			if (detail[Field.Sales.CheckInDateRoom] != DBNull.Value)
				detail[Field.Sales.CheckInDateRoom] = ((DateTime)detail[Field.Sales.CheckInDateRoom]).ToShortDateString();

			// The room check-out field holds the date of the last night, so one day is added to
			// show the day of departure.
			if (detail[Field.Sales.CheckOutDateRoom] != DBNull.Value)
				detail[Field.Sales.CheckOutDateRoom] = ((DateTime)detail[Field.Sales.CheckOutDateRoom]).AddDays(1).ToShortDateString();

			// Occasions default to empty, and any exception while loading them leaves the field
			// empty.
			double? customerID = detail[Field.Customer.ID] as double?;
			detail[Field.Customer.AllOccasions] = string.Empty;
			if (customerID != null)
			{
				try
				{
					detail[Field.Customer.AllOccasions] = OccasionCollection.Get(customerID.Value).ToString();
				}
				catch (Exception)
				{
					// unable to load customer, not a big deal.
				}
			}

			double? invoiceID = detail[Field.Sales.ID] as double?;
			DateTime? reportLineDate = detail[Field.Sales.LineItemDate] as DateTime?;
			// Empty-room rows have invoice 0, so they get blank invoice fields instead of an
			// invoice lookup.
			if (invoiceID == null || reportLineDate == null || invoiceID.Value == 0)
			{
				NullInvoiceFieldsOnEmptyOrUnfoundInvoice(detail);
			}
			else
			{
				double		invoiceIDValue = invoiceID.Value;
				DateTime	reportLineDateValue = reportLineDate.Value;

				// Invoice data is loaded once per invoice, using the line date of the first row
				// seen. The package lists therefore reflect that date on every later row of the
				// same invoice.
				if (!_invoiceData.ContainsKey(invoiceIDValue))
				{
					GetInformationForInvoice(invoiceIDValue, reportLineDateValue);
				}
				InvoiceInformation information = _invoiceData[invoiceIDValue];

				detail[Field.Sales.NumGuests] = information.TotalAdults + information.TotalChildren;
				detail[Field.Sales.NumAdults] = information.TotalAdults;
				detail[Field.Sales.NumChildren] = information.TotalChildren;
				detail[Field.Sales.Extra] = information.Extras;
				detail[Field.Sales.LodgingPackages] = information.LodgingPackages;
				detail[Field.Sales.AddonPackages] = information.AddonPackages;
				detail[Field.Sales.RoomsDescription] = information.RoomDescription;

				detail[Field.Sales.CreditCardType] = information.CreditCardType;
				detail[Field.Sales.CreditCardUsed] = information.CreditCardUsed;
			}

			base.Detail(report, group, detail);
		}

		/// <summary>
		/// Container fields are read through the container cache. Every other field reaches the
		/// invoice ID cast below, so Sales.ID must hold a double; the customer ID cast follows for
		/// customer fields.
		/// </summary>
		public override object JustInTimeDetail(ReportFieldDescriptor field, Dictionary<ReportFieldDescriptor, object> detail)
		{
			if (field == Field.Sales.NumGuestsInRoom) 
				return GetContainer(((double)detail[Field.Sales.ContainerID])).AdultCount + GetContainer(((double)detail[Field.Sales.ContainerID])).ChildCount;
			
			if (field == Field.Sales.NumAdultsInRoom) 
				return GetContainer(((double)detail[Field.Sales.ContainerID])).AdultCount;
			
			if (field == Field.Sales.NumChildrenInRoom) 
				return GetContainer(((double)detail[Field.Sales.ContainerID])).ChildCount;
			
			if (field == Field.Sales.GuestsInRoom) 
				return GetContainer(((double)detail[Field.Sales.ContainerID])).GetRoomNames();

			// Invoice custom fields 1 to 6 map to attribute numbers 0 to 5.
			double invoiceID = (double)detail[Field.Sales.ID];
			if (field == Field.Sales.CustomField1) 
				return GetCustomData("Invoices", "Field", 0, invoiceID);
			if (field == Field.Sales.CustomField2) 
				return GetCustomData("Invoices", "Field", 1, invoiceID);
			if (field == Field.Sales.CustomField3) 
				return GetCustomData("Invoices", "Field", 2, invoiceID);
			if (field == Field.Sales.CustomField4) 
				return GetCustomData("Invoices", "Field", 3, invoiceID);
			if (field == Field.Sales.CustomField5) 
				return GetCustomData("Invoices", "Field", 4, invoiceID);
			if (field == Field.Sales.CustomField6) 
				return GetCustomData("Invoices", "Field", 5, invoiceID);

			if (field == Field.Sales.CustomCheck1) 
				return GetCustomData("Invoices", "Boolean", 0, invoiceID);
			if (field == Field.Sales.CustomCheck2) 
				return GetCustomData("Invoices", "Boolean", 1, invoiceID);
			if (field == Field.Sales.CustomCheck3) 
				return GetCustomData("Invoices", "Boolean", 2, invoiceID);
			if (field == Field.Sales.CustomCheck4) 
				return GetCustomData("Invoices", "Boolean", 3, invoiceID);
			if (field == Field.Sales.CustomCheck5) 
				return GetCustomData("Invoices", "Boolean", 4, invoiceID);
			if (field == Field.Sales.CustomCheck6) 
				return GetCustomData("Invoices", "Boolean", 5, invoiceID);

			double customerID = (double)detail[Field.Sales.CustomerID];
			if (field == Field.Customer.CustomField1) 
				return GetCustomData("Users", "Field", 0, customerID);
			if (field == Field.Customer.CustomField2) 
				return GetCustomData("Users", "Field", 1, customerID);
			if (field == Field.Customer.CustomField3) 
				return GetCustomData("Users", "Field", 2, customerID);
			if (field == Field.Customer.CustomField4) 
				return GetCustomData("Users", "Field", 3, customerID);
			if (field == Field.Customer.CustomField5) 
				return GetCustomData("Users", "Field", 4, customerID);
			if (field == Field.Customer.CustomField6) 
				return GetCustomData("Users", "Field", 5, customerID);

			if (field == Field.Customer.CustomCheck1) 
				return GetCustomData("Users", "Boolean", 0, customerID);
			if (field == Field.Customer.CustomCheck2) 
				return GetCustomData("Users", "Boolean", 1, customerID);
			if (field == Field.Customer.CustomCheck3) 
				return GetCustomData("Users", "Boolean", 2, customerID);
			if (field == Field.Customer.CustomCheck4) 
				return GetCustomData("Users", "Boolean", 3, customerID);
			if (field == Field.Customer.CustomCheck5) 
				return GetCustomData("Users", "Boolean", 4, customerID);
			if (field == Field.Customer.CustomCheck6) 
				return GetCustomData("Users", "Boolean", 5, customerID);

			return base.JustInTimeDetail(field, detail);
		}

		/// <summary>
		/// Retrieves custom data from an invoice and handles checkbox data conversions.
		/// </summary>
		/// <param name="objectType">Currently, Invoices and Users (Households) are supported.</param>
		/// <param name="type">The kind of custom data, Field or Boolean.</param>
		/// <param name="number">The custom field number for the specified type.</param>
		/// <param name="id">The invoice/household ID used to look up the custom field data.</param>
		/// <returns>The requested custom data for the specified invoice or household.</returns>
		private object GetCustomData(string objectType, string type, int number, double id)
		{
			// Creates any missing cache level before the lookup, so the value is fetched from the
			// database at most once per object type, kind, number and ID.
			if (!_customDataDictionary.ContainsKey(objectType))
				_customDataDictionary[objectType] = new Dictionary<string, Dictionary<int, Dictionary<double, object>>>();

			if (!_customDataDictionary[objectType].ContainsKey(type))
				_customDataDictionary[objectType][type] = new Dictionary<int, Dictionary<double, object>>();

			if (!_customDataDictionary[objectType][type].ContainsKey(number))
				_customDataDictionary[objectType][type][number] = new Dictionary<double, object>();

			if (!_customDataDictionary[objectType][type][number].ContainsKey(id))
			{
				string	query;

				query = "Select StringValue from MetaAttributes where RecordID = " + id + " and Category = '" + objectType + "' and Name = 'Custom" + type + "'"
						+ " and numbervalue = " + number;
				object  result = ClientBusinessProcess.FreeScalarQuery(query);
				// Boolean attributes become true only for the text "Y". A null or any other value
				// becomes false.
				if (type == "Boolean")
					result = (string)result == "Y";
				// The result is cached and returned in one step; a null result is cached too.
				return _customDataDictionary[objectType][type][number][id] = result;
			}
			else
				return _customDataDictionary[objectType][type][number][id];
		}

		/// <summary>
		/// Loads a container by ID on first request and returns the cached instance afterwards.
		/// </summary>
		private Container GetContainer(double id)
		{
			if (!_containerDictionary.ContainsKey(id))
			{
				_containerDictionary[id] = Container.Get(id);
			}
			return _containerDictionary[id];
		}

		/// <summary>
		/// Summarises one invoice for Detail and stores the summary under its ID. When the invoice
		/// is not found, an empty summary is stored, so it is not looked up again.
		/// </summary>
		private void GetInformationForInvoice(double invoiceId, DateTime reportLineDate)
		{
			Invoice invoice = Invoice.Get(invoiceId);
			InvoiceInformation information = new InvoiceInformation();
			if (invoice != null)
			{
				reportLineDate = reportLineDate.Date;
				Dictionary<string, int> lodgingPackages = new Dictionary<string, int>();
				Dictionary<string, int> addonPackages = new Dictionary<string, int>();
				Dictionary<string, int> extras = new Dictionary<string, int>();
				int totalAdults = 0;
				int totalChildren = 0;
				// Guest totals add the adults and children of every container on the invoice,
				// whatever its type.
				foreach (Container container in invoice.Containers)
				{
					totalChildren += container.ChildCount;
					totalAdults += container.AdultCount;
					if (container.Type == Container.ContainerType.Lodging)
					{
						DateTime? firstLodgingDate = container.GetFirstLodgingDate();
						DateTime? lastLodgingDate = container.GetLastLodgingDate();
						if (firstLodgingDate != null && lastLodgingDate != null)
						{
							// A lodging container is listed only when the report date lies within
							// its first and last lodging dates, as a lodging package or an add-on
							// package depending on IsLodgingPackage.
							if (firstLodgingDate.Value.Date <= reportLineDate && reportLineDate <= lastLodgingDate.Value.Date)
							{
								AddItemToDictionary(container.IsLodgingPackage ? lodgingPackages : addonPackages, container.Name);
							}
						}
					}
					else if (container.Type == Container.ContainerType.Extra)
					{
						foreach (LineItem extraLineItem in container.LineItems)
						{
							double? productId = extraLineItem.ProductID;
							if (productId != null)
							{
								double productIdValue = (double)(extraLineItem.ProductID);
								// Products are cached across invoices by product ID, and each
								// extra line item adds one to its product name's count.
								if (!_productData.ContainsKey(productIdValue))
								{
									_productData[productIdValue] = extraLineItem.Product;
								}
								ProductBase product = _productData[productIdValue];
								AddItemToDictionary(extras, product.Name);
							}

						}
					}
				}

				information.LodgingPackages = GetStringForDictionary(lodgingPackages);
				information.AddonPackages = GetStringForDictionary(addonPackages);
				information.RoomDescription = GetRoomsDescription(invoice)[RoomReportData.Description];

				// Only the first credit card is shown; when there is none, both fields read "N/A".
				CreditCardData[] cardDatas = GetCreditCards(invoice);
				if (cardDatas.Length > 0)
				{
					information.CreditCardUsed = cardDatas[0].Number;
					information.CreditCardType = cardDatas[0].Type;
				}
				else
				{
					information.CreditCardUsed = "N/A";
					information.CreditCardType = "N/A";
				}

				information.Extras = GetStringForDictionary(extras);
				information.TotalAdults = totalAdults;
				information.TotalChildren = totalChildren;
			}
			_invoiceData[invoiceId] = information;
		}

		/// <summary>
		/// Counts occurrences by name, and a null name is counted under the empty string.
		/// </summary>
		private static void AddItemToDictionary(Dictionary<string, int> dictionary, string itemName)
		{
			if (itemName == null)
				itemName = "";
			if (dictionary.ContainsKey(itemName))
			{
				dictionary[itemName] = dictionary[itemName] + 1;
			}
			else
			{
				dictionary.Add(itemName, 1);
			}
		}

		/// <summary>
		/// Joins the counts in dictionary enumeration order. For example, Breakfast counted twice
		/// and Parking once give "Breakfast x 2, Parking".
		/// </summary>
		private static string GetStringForDictionary(Dictionary<string, int> dictionary)
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, int> item in dictionary)
			{
				if (builder.Length > 0)
					builder.Append(", ");
				if (item.Value == 1)
				{
					builder.Append(item.Key);
				}
				else
				{
					builder.AppendFormat("{0} x {1}", item.Key, item.Value);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Counts are cleared to DBNull and text fields to empty strings.
		/// </summary>
		private static void NullInvoiceFieldsOnEmptyOrUnfoundInvoice(IDictionary<ReportFieldDescriptor,object> detail)
		{
			detail[Field.Sales.NumGuests] = DBNull.Value;
			detail[Field.Sales.NumAdults] = DBNull.Value;
			detail[Field.Sales.NumChildren] = DBNull.Value;
			detail[Field.Sales.NumGuestsInRoom] = DBNull.Value;
			detail[Field.Sales.NumAdultsInRoom] = DBNull.Value;
			detail[Field.Sales.NumChildrenInRoom] = DBNull.Value;
			detail[Field.Sales.GuestsInRoom] = DBNull.Value;
			detail[Field.Sales.Extra] = string.Empty;
			detail[Field.Sales.LodgingPackages] = string.Empty;
			detail[Field.Sales.AddonPackages] = string.Empty;
			detail[Field.Sales.RoomsDescription] = string.Empty;
			detail[Field.Sales.CreditCardType] = string.Empty;
			detail[Field.Sales.CreditCardUsed] = string.Empty;
		}

		/// <summary>
		/// Turns the group key built by SetGroupHeader into a heading: the long date alone when
		/// grouped by day, plus the status or the housekeeper otherwise.
		/// </summary>
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			if (_groupBy == GroupBy.Day)
			{
				group[Field.GroupHeaderTitle] = DateTime.Parse((string)group[Field.GroupHeaderTitle]).ToLongDateString();
			}
			if (_groupBy == GroupBy.Month)
			{
				string[]	sGroups = ((string)group[Field.GroupHeaderTitle]).Split(new char[] {'-'});
				// Splitting on '-' keeps only the text before any further '-' in the second part;
				// the status loses its first two characters, as in Detail.
				group[Field.GroupHeaderTitle] = DateTime.Parse(sGroups[0]).ToLongDateString() + (sGroups.Length == 1 ? "" : " - " + sGroups[1].Substring(2));
			}
			if ( _groupBy == GroupBy.Year )
			{
				string[]	sGroups = ((string)group[Field.GroupHeaderTitle]).Split(new char[] {'-'});
				group[Field.GroupHeaderTitle] = DateTime.Parse(sGroups[0]).ToLongDateString() +
												(sGroups.Length == 1 ? "" : " - " + sGroups[1]);
			}

			base.EndGroup(report, group);
		}

		/// <summary>
		/// The totals are written after the base class finishes, from tallies that FilterResults
		/// computed during GetData.
		/// </summary>
		public override void EndReport (Dictionary<ReportFieldDescriptor, object> report)
		{
			base.EndReport(report);

			report[Field.Sales.NumberOfAdultsTotal]    = _numberOfAdults;
			report[Field.Sales.NumberOfChildrenTotal]  = _numberOfChildren;
			report[Field.Sales.NumAdultsInRoomTot]     = _numberOfAdultsInRoom;
			report[Field.Sales.NumChildrenInRoomTot]   = _numberOfChildrenInRoom;
			report[Field.Sales.NumGuestsInRoomTot]     = _numberOfAdultsInRoom  + _numberOfChildrenInRoom;
			report[Field.Sales.NumberOfGuestsTotal]    = _numberOfAdults        + _numberOfChildren;
			report[Field.NumberOfRoomsTotal]           = _numberofRoom;
			report[Field.NumNightsBookedTotal]         = _numberofRoomNights;
			report[Field.Sales.NumNightsInRoomTotal]   = _numberofNightsInRoom;
		}

		/// <summary>
		/// Per-invoice summary cached in _invoiceData and copied into each detail row of that
		/// invoice.
		/// </summary>
		private class InvoiceInformation
		{
			public int		TotalAdults;
			public int		TotalChildren;
			public string	Extras;
			public string	LodgingPackages;
			public string	AddonPackages;
			public string	RoomDescription;
			public string	CreditCardType;
			public string	CreditCardUsed;
		}
	}
}
