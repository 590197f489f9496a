/*
 * Builds a daily reservation forecast report for one property, grouped by month. GetData runs one
 * SQL query per entry in Dates, with one row per rate-matrix date. Each row carries counts of
 * arrivals, departures, stay-overs, rooms, guests and out-of-service nights, plus revenue, cost
 * and tax. It also records the property's room count in _numberOfRooms. Detail and EndGroup use
 * that count to derive available rooms and occupancy per day and per month. FormatField turns the
 * raw values into display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using DbParam = Norvedex.Common.Data.DbParam;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Report definition whose layout comes from DefineFields and whose numbers come from GetData.
    /// Available rooms depend on _useOutOfService: when it is true the full room count is used, and
    /// when it is false the out-of-service nights are subtracted.
    /// </summary>
    public class ReservationForecast : PmsReportBase
    {
        /// <summary>
        /// With this constructor _stateToken stays null and _useOutOfService stays false, so the
        /// template shows "not include".
        /// </summary>
        public ReservationForecast() : base()
        {
            DefineFields();
        }

        public ReservationForecast(State state, DatePair[] dates)
            : base(state, dates)
        {
            // The token is kept so GetData can look up the room collection later.
            this._stateToken = state.Token;
            this._useOutOfService = state.Server.RepSettingUseOutOfService;

            // DefineFields reads _useOutOfService, so it must run after that field is assigned.
            DefineFields();
        }

        /// <summary>
        /// Selected fields are filled from same-named query columns, and computed fields are filled
        /// in Detail, EndGroup or BeginReport. Each GroupIntAggregate or GroupDecimalAggregate call
        /// pairs a group total with the detail field it is built from.
        /// </summary>
        private void DefineFields()
        {
            //Add the standard layout field
            this.DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Rez_Forecast));
            this.DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
            this.DefineField(FieldType.Group, PopulationType.Computed, Field.OccPercentTotal);
            this.DefineField(FieldType.Group, PopulationType.Computed, Field.NumNightsAverageTotal);
            this.DefineFrameworkField(Field.Template.OutOfServiceSetting, this._useOutOfService ? "include" : "not include");
            this.DefineFields(FieldType.Details, PopulationType.Selected, Field.Date, Field.NumberOfArrivalsSubTotal, Field.NumberOfDeparturesSubTotal, Field.NumberOfStayOversSubTotal,
                Field.NumberOfRoomsSubTotal, Field.SubTotalRevenue, Field.SubTotalCost, Field.TaxCollectedSubTotal, Field.DaysInMonth, Field.NumberOfAdultsSubTotal,
                Field.NumberOfChildrenSubTotal, Field.RoomNightsOutofService);
            this.DefineFields(FieldType.Details, PopulationType.Computed, Field.OccPercentSubTotal, Field.NumNightsAverageSubTotal, Field.RoomNightsOutofServiceSubTotal,
                Field.NumNightsBookedSubTotal, Field.NumberOfGuestsSubTotal, Field.NumberOfReservationsSubTotal);
            this.GroupIntAggregate(Field.NumberOfArrivalsTotal, Field.NumberOfArrivalsSubTotal);
            this.GroupIntAggregate(Field.NumberOfDeparturesTotal, Field.NumberOfDeparturesSubTotal);
            this.GroupIntAggregate(Field.NumberOfStayOversTotal, Field.NumberOfStayOversSubTotal);
            this.GroupIntAggregate(Field.NumberOfGuestsTotal, Field.NumberOfGuestsSubTotal);
            this.GroupIntAggregate(Field.NumberOfAdultsTotal, Field.NumberOfAdultsSubTotal);
            this.GroupIntAggregate(Field.NumberOfChildrenTotal, Field.NumberOfChildrenSubTotal);
            this.GroupIntAggregate(Field.NumberOfRoomsTotal, Field.NumberOfRoomsSubTotal);
            this.GroupIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBookedSubTotal);
            this.GroupIntAggregate(Field.NumberOfReservationsTotal, Field.NumberOfReservationsSubTotal);
            // DaysInMonth is 1 on every detail row, so this total counts the date rows in the
            // month. EndGroup multiplies that count by the room count.
            this.GroupIntAggregate(Field.DaysInMonthTotal, Field.DaysInMonth);
            this.GroupDecimalAggregate(Field.RevenueTotal, Field.SubTotalRevenue);
            this.GroupDecimalAggregate(Field.TotalCost, Field.SubTotalCost);
            this.GroupDecimalAggregate(Field.TaxCollectedTotal, Field.TaxCollectedSubTotal);
            this.GroupIntAggregate(Field.RoomNightsOutofServiceTotal, Field.RoomNightsOutofService);
            this.DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);
        }

        /// <summary>
        /// Adds the out-of-service setting to the base logging parameters as "True" or "False".
        /// </summary>
        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            this.Parameters["UseOutOfService"] = this._useOutOfService.ToString();
        }

        /// <summary>
        /// Resolves to the declaring class name and is used as the logging context in GetData.
        /// </summary>
        private static readonly String LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Returns one DataTable per entry in Dates, each ordered by date. If the room collection
        /// cannot be loaded, it returns null and drops any tables already built.
        /// </summary>
        public override DataTable[] GetData(Object parameter)
        {
            var reports = new List<DataTable>();
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {

                // CurrentDataSet tracks which entry in Dates the pass is on. It is reset to -1
                // after the loop.
                this.CurrentDataSet = 0;
                while (this.CurrentDataSet < Dates.Length)
                {
                    // Placeholders {0}–{12} become the DbColumn names of the selected fields, so
                    // result columns line up with the detail fields. Arrivals are room line items
                    // on the container's earliest room date, and departures are those whose latest
                    // room date is the day before the row date. Stay-overs are room items on the
                    // row date that are not the container's first. Rooms counts distinct room
                    // products. Cost sums amount plus tax, and {10} builds "M/1/YYYY", for example
                    // "3/1/YYYY" for month 3. Out-of-service counts active OutOfService items for
                    // active products whose isDisabled value is 'N' or missing.
                    var sqlCmd = String.Format(
                        @"
			                SELECT DISTINCT CONVERT(DATETIME, RM.Date, 101) as {0},
                            (select coalesce(sum(c.AdultCount), 0) from Containers c JOIN LineItems LI ON c.PAID=@PAID AND c.ID = li.ContainerID AND convert(datetime, li.Date, 101) = convert(datetime, rm.date, 101) AND li.Type ='Room' AND li.Status = 'Active' JOIN Invoices i ON c.InvoiceID = i.ID AND convert(datetime, rm.date, 101) BETWEEN i.CheckInDate AND i.CheckOutDate AND I.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut' ) LEFT JOIN (SELECT P.ID FROM Products P LEFT JOIN Metaattributes M ON P.ID = M.RecordID AND M.Category = 'Products' AND M.Name = 'PackageType' WHERE P.PAID=@PAID AND P.Type='Package' AND P.Status='Active' and (M.StringValue is null or M.StringValue <> 'AddOn')) as LP ON C.PackageID = LP.ID WHERE c.status = 'Active' AND (C.Type = 'Lodging' OR not (LP.ID is null))) as {1},
                            (select coalesce(sum(c.ChildCount), 0) from Containers c JOIN LineItems LI ON c.PAID=@PAID AND c.ID = li.ContainerID AND convert(datetime, li.Date, 101) = convert(datetime, rm.date, 101) AND li.Type ='Room' AND li.Status = 'Active' JOIN Invoices i ON c.InvoiceID = i.ID AND convert(datetime, rm.date, 101) BETWEEN i.CheckInDate AND i.CheckOutDate AND I.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut' ) LEFT JOIN (SELECT P.ID FROM Products P LEFT JOIN Metaattributes M ON P.ID = M.RecordID AND M.Category = 'Products' AND M.Name = 'PackageType' WHERE P.PAID=@PAID AND P.Type='Package' AND P.Status='Active' and (M.StringValue is null or M.StringValue <> 'AddOn')) as LP ON C.PackageID = LP.ID WHERE c.status = 'Active' AND (C.Type = 'Lodging' OR not (LP.ID is null))) as {2},
                            (SELECT count( distinct LI.ID ) FROM Invoices IArr JOIN LineItems LI ON IArr.PAID=@PAID AND LI.Type = 'Room' AND LI.Status = 'Active' JOIN Containers C ON LI.ContainerID = C.ID AND LI.Date =  (Select Top 1 LI2.Date From LineItems LI2 WHERE LI2.PAID=@PAID AND LI2.ContainerID = C.ID AND LI2.Type = 'Room' AND LI2.Status = 'Active' ORDER BY DATE)      WHERE IArr.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut') AND CONVERT(DATETIME, RM.Date, 101)                 = CONVERT(DATETIME, LI.Date, 101)) as {3},
                            (SELECT count( distinct LI.ID ) FROM Invoices IDep JOIN LineItems LI ON IDep.PAID=@PAID AND LI.Type = 'Room' AND LI.Status = 'Active' JOIN Containers C ON LI.ContainerID = C.ID AND LI.Date =  (Select Top 1 LI2.Date From LineItems LI2 WHERE LI2.PAID=@PAID AND LI2.ContainerID = C.ID AND LI2.Type = 'Room' AND LI2.Status = 'Active' ORDER BY DATE DESC) WHERE IDep.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut') AND DATEADD(DAY,-1,CONVERT(DATETIME, RM.Date, 101)) = CONVERT(DATETIME, LI.Date, 101)) as {4},
			                (SELECT count( distinct LI.ID ) FROM Invoices ISty JOIN LineItems LI ON ISty.PAID=@PAID AND LI.Type = 'Room' AND LI.Status = 'Active' JOIN Containers C ON LI.ContainerID = C.ID AND LI.Date <> (Select Top 1 LI2.Date From LineItems LI2 WHERE LI2.PAID=@PAID AND LI2.ContainerID = C.ID AND LI2.Type = 'Room' AND LI2.Status = 'Active' ORDER BY DATE)      WHERE ISty.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut') AND CONVERT(DATETIME, RM.Date, 101)                 = CONVERT(DATETIME, LI.Date, 101)) as {5},
                            (SELECT count( distinct LI.ProductID ) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Type = @Room AND LI.Status = @Active AND CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101)) as {6},
			                (SELECT COALESCE( sum(LI.Amount), 0 ) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Type in ( 'Room', 'Extra' ) AND LI.Status = @Active AND CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101)) as {7},
			                (SELECT COALESCE( sum( LI.Amount + LI.Tax ), 0 ) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Type in ( 'Room', 'Extra' ) AND LI.Status = @Active AND CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101)) as {8},
			                (SELECT COALESCE( sum( LI.Tax ), 0 ) FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Type in ( 'Room', 'Extra' ) AND LI.Status = @Active AND CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101)) as {9},
			                CAST(MONTH(RM.Date) AS VARCHAR) + '/1/' + CAST(YEAR(RM.Date) AS VARCHAR) as {10},
			                1 as {11},
                            (SELECT COUNT(*)
					    FROM LineItems LI 
					   join Products p on LI.ProductID = p.ID 
					    left Join MetaAttributes m on m.RecordID = p.ID and m.Name = 'isDisabled'
					   where LI.PAID=@PAID AND LI.Type in ( 'OutOfService' ) AND LI.Status = 'Active' AND CONVERT(DATETIME, LI.Date, 101) = CONVERT(DATETIME, RM.Date, 101)
					    and P.Status = 'Active' and (m.StringValue = 'N' or m.StringValue is null)) as {12}
			                FROM RateMatrix RM
			                WHERE RM.PAID=@PAID AND convert(datetime, RM.Date, 101) BETWEEN @FromDate AND @ToDate order by {0}",
                        Field.Date.DbColumn,
                        Field.NumberOfAdultsSubTotal.DbColumn,
                        Field.NumberOfChildrenSubTotal.DbColumn,
                        Field.NumberOfArrivalsSubTotal.DbColumn,
                        Field.NumberOfDeparturesSubTotal.DbColumn,
                        Field.NumberOfStayOversSubTotal.DbColumn,
                        Field.NumberOfRoomsSubTotal.DbColumn,
                        Field.SubTotalRevenue.DbColumn,
                        Field.SubTotalCost.DbColumn,
                        Field.TaxCollectedSubTotal.DbColumn,
                        Field.GroupHeaderTitle.DbColumn,
                        Field.DaysInMonth.DbColumn,
                        Field.RoomNightsOutofService.DbColumn);
                    // The start bound is truncated to midnight, while the end bound goes through
                    // GetEndOfDay before feeding the BETWEEN filter on RateMatrix dates.
                    DataTable rs = ClientBusinessProcess.FreeQuery(
                        sqlCmd,
                        Timeout,
                        DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
                        DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                        DbParam.DateTimeIn("@FromDate", StartDate.Date),
                        DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)),
                        DbParam.IntegerIn("@PAID", Property.PortalAccountID));
                    Log.Debug("Found :" + rs.Rows.Count + " records.");

                    // The room collection is loaded on every pass, and its Count replaces
                    // _numberOfRooms each time.
                    RoomCollection roomCol = RoomCollection.Get(this._stateToken);

                    if (roomCol == null)
                        return null;

                    // Detail and EndGroup divide by values built from this count, so they depend
                    // on GetData having set it.
                    this._numberOfRooms = roomCol.Count;

                    reports.Add(rs);
                    this.CurrentDataSet++;
                }
            }

            this.CurrentDataSet = -1;

            return reports.ToArray();
        }

        /// <summary>
        /// Converts raw column or computed values into display text, then hands them on to the base
        /// formatter.
        /// </summary>
        public override string FormatField(ReportFieldDescriptor field, Object value)
        {
            // The header value is the "M/1/YYYY" string from column {10}. It is parsed with
            // invariant culture and shown as month name and year, so "3/1/YYYY" displays as "March
            // YYYY".
            if (field == Field.GroupHeaderTitle)
            {
                //Friendly-tize the month and year on the group by
                DateTime dt = Str.ParseDateTimeInvariant(value.ToString());
                value = dt.ToString("MMMM yyyy");
            }
            else if (field == Field.Date)
            {
                //Friendly-tize the date of the detail row
                value = ((DateTime) value).ToString("MM/dd/yyyy");
            }
            else if (field == Field.SubTotalCost
                || field == Field.SubTotalRevenue
                || field == Field.TaxCollectedSubTotal)
            {
                // Money fields use the current culture's currency format.
                value = ((Decimal) value).ToString("C");
            }
            else if (field == Field.OccPercentSubTotal)
            {
                // OccPercent returns a Single, so the cast matches the stored value. For example,
                // 75 shows as "75.00".
                Single roundedOccPercent = (Single) value;
                value = roundedOccPercent.ToString("F2");
            }
            else if (field == Field.OccPercentTotal)
            {
                value = ((Single) value).ToString("F2");
            }

            return base.FormatField(field, value);
        }

        /// <summary>
        /// Fills the computed detail fields from the selected ones before calling base.Detail. For
        /// example, 3 adults and 1 child give 4 guests, and reservations are arrivals plus
        /// stay-overs.
        /// </summary>
        public override void Detail(
            Dictionary<ReportFieldDescriptor, Object> report,
            Dictionary<ReportFieldDescriptor, Object> group,
            Dictionary<ReportFieldDescriptor, Object> detail)
        {
            //Tweak the guest count to do its own subtotal
            detail[Field.NumberOfGuestsSubTotal] = (Int32) detail[Field.NumberOfAdultsSubTotal] +
                                                   (Int32) detail[Field.NumberOfChildrenSubTotal];

            //Tweak the reservation count to do its own subtotal
            detail[Field.NumberOfReservationsSubTotal] = (Int32) detail[Field.NumberOfArrivalsSubTotal] +
                                                         (Int32) detail[Field.NumberOfStayOversSubTotal];

            // For example, with 20 rooms and 2 out-of-service nights, the available count is 20
            // when _useOutOfService is true and 18 when it is false.
            int availableRooms = this._useOutOfService
                ? this._numberOfRooms
                : this._numberOfRooms - (Int32) detail[Field.RoomNightsOutofService];

            // With 15 rooms sold out of 18 available, occupancy is about 83.33.
            detail[Field.OccPercentSubTotal] = OccPercent((Int32) detail[Field.NumberOfRoomsSubTotal], availableRooms);

            //Show the number of available rooms
            detail[Field.NumNightsAverageSubTotal] = availableRooms;

            //Show num of room nights out of service
            detail[Field.RoomNightsOutofServiceSubTotal] = this._useOutOfService
                ? detail[Field.RoomNightsOutofService]
                : "N/A";

            //Show the number of rooms booked
            detail[Field.NumNightsBookedSubTotal] = detail[Field.NumberOfRoomsSubTotal];
            // The base call comes last so it sees the computed values set above.
            base.Detail(report, @group, detail);
        }

        /// <summary>
        /// Runs base.EndGroup first, so the group totals read below, such as DaysInMonthTotal, are
        /// expected to be in place.
        /// </summary>
        public override void EndGroup(Dictionary<ReportFieldDescriptor, Object> report, Dictionary<ReportFieldDescriptor, Object> group)
        {
            base.EndGroup(report, group);

            //have to pull the count for available rooms on this report its not dated
            int availableRooms = this._numberOfRooms*(Int32) group[Field.DaysInMonthTotal];

            // For example, 20 rooms times 30 date rows gives 600. When _useOutOfService is false,
            // 12 out-of-service nights reduce this to 588.
            if (!this._useOutOfService)
            {
                availableRooms = availableRooms - (Int32) group[Field.RoomNightsOutofServiceTotal];
            }

            // The numeric total must be read before this block replaces it with "N/A", so the
            // subtraction above has to come first.
            if (!this._useOutOfService)
            {
                group[Field.RoomNightsOutofServiceTotal] = "N/A";
            }

            group[Field.NumNightsAverageTotal] = availableRooms;
            // With 441 rooms sold out of 588 available, monthly occupancy is 75.
            group[Field.OccPercentTotal] = OccPercent((Int32) group[Field.NumberOfRoomsTotal], availableRooms);
        }

        /// <summary>
        /// The rooms sold as a percentage of the rooms available. When no room is available,
        /// occupancy is reported as 0 rather than dividing by zero.
        /// </summary>
        private static Single OccPercent(int roomsSold, int availableRooms)
        {
            // The division is done in double and then cast to Single. For example, 45 sold of 60
            // available gives 75.0, and 0 available gives 0.
            return (Single) (availableRooms == 0 ? 0 : roomsSold*100.00/availableRooms);
        }

        public override void BeginReport(Dictionary<ReportFieldDescriptor, Object> report)
        {
            base.BeginReport(report);
            // A single date pair leaves the range text empty. Otherwise the text comes from
            // GetRange.
            report[Field.Template.DateRange] = this.Dates.Length == 1 ? "" : this.GetRange();
        }

        /// <summary>
        /// Set only by the two-argument constructor and used to load the room collection in
        /// GetData.
        /// </summary>
        private readonly StateToken _stateToken;
        /// <summary>
        /// The room count from the last GetData pass, used as the per-day room total in Detail and
        /// EndGroup.
        /// </summary>
        private Int32 _numberOfRooms;
        /// <summary>
        /// Copied from the server's report setting at construction. It chooses whether
        /// out-of-service nights are subtracted and whether their counts are shown or replaced with
        /// "N/A".
        /// </summary>
        private readonly Boolean _useOutOfService;
    }
}
