/*
 * Builds a reservation summary report bucketed by when each reservation invoice was first
 * recorded: per day within months, or per month within years. GetData runs one SQL query for each
 * date pair in Dates. CollapseGroups then splits revenue into online and offline parts, computes
 * per-row averages and percentages, and merges neighbouring rows that share a date. The reporting
 * framework passes rows through Detail, EndGroup and EndReport, where subtotal and total averages
 * and percentages are recomputed from the sums declared in DefineFields. The _groupByMonth flag
 * drives the SQL date bucket, the header text, the RevenueDate format and a logged parameter, so
 * these all change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.HAPI;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Fields are declared in the constructors and data is fetched in GetData. The framework
    /// callbacks below fill the computed fields.
    /// </summary>
    public class ReservationByBookingDateSummary : PmsReportBase
    {
        protected const string ArrivalStatus = "Arrival";
        protected const string DepartureStatus = "Departure";
        protected const string StayOverStatus = "Stay Over";

        /// <summary>
        /// Set once in the constructor. True buckets rows by day under month headers; false buckets
        /// rows by month under year headers.
        /// </summary>
        private readonly bool _groupByMonth;

        /// <summary>
        /// Declares the field set with month grouping written into the template's GroupBy value,
        /// while _groupByMonth keeps its default of false.
        /// </summary>
        public ReservationByBookingDateSummary() { DefineFields(true); }

        /// <summary>
        /// Passes state and the date pairs to the base, then stores the grouping flag so every
        /// later callback sees the same choice.
        /// </summary>
        public ReservationByBookingDateSummary(State state, DatePair[] dates, bool groupByMonth)
            : base(state, dates)
        {
            _groupByMonth = groupByMonth;
            DefineFields(groupByMonth);
        }


        /// <summary>
        /// Declares every field the report uses and how it is filled. Selected fields come from
        /// query columns and Computed fields are set in code. Group fields are subtotals and Report
        /// fields are totals. The aggregate calls at the end map each subtotal or total to the
        /// detail field it is built from.
        /// </summary>
        private void DefineFields(bool groupByMonth)
        {
            DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);

            // The template description and GroupBy value are fixed here; GroupBy follows the flag,
            // so the template groups by month or by year.
            DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Rez_ByBookingDateSum));
            DefineFrameworkField(Field.Template.GroupBy, groupByMonth ? GroupBy.Month.ToString() : GroupBy.Year.ToString());

            DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);
            DefineField(FieldType.Report, PopulationType.Computed, Field.Template.RangeEnd);

            // These detail fields are read from the query result, so each needs a matching column
            // in the GetData SQL or a value filled in CollapseGroups.
            DefineFields(FieldType.Details, PopulationType.Selected, new ReportFieldDescriptor[]{Field.AverageRateDetail,
                                                                                                Field.AverageReservationValue,
                                                                                                Field.RevenueDate,
                                                                                                Field.NumNightsBooked,
                                                                                                Field.Sales.NumberofReservationsDetail,
                                                                                                Field.AverageRateDetail,
                                                                                                Field.PercentOfflineDetail,
                                                                                                Field.PercentOnlineDetail,
                                                                                                Field.Sales.RevenueRoomDetail,
                                                                                                Field.Sales.TaxRoomDetail,
                                                                                                Field.Sales.TotalRoomDetail,
                                                                                                Field.Sales.RevenueExtraDetail,
                                                                                                Field.Sales.TaxExtraDetail,
                                                                                                Field.Sales.TotalExtraDetail,
                                                                                                Field.RevenueDetail,
                                                                                                Field.Sales.TaxDetail,
                                                                                                Field.Sales.TotalDetail,
                                                                                                Field.RevenueOffLineDetail,
                                                                                                Field.RevenueOnLineDetail,
                                                                                                Field.Sales.NumberOfGuestsDetail,
                                                                                                Field.Sales.NumberOfAdultsDetail,
                                                                                                Field.Sales.NumberOfChildrenDetail,
                                                                                                Field.Sales.RateType,
                                                                                                Field.Sales.SaleRecordDate,
                                                                                                Field.IsOnlineSale});

            // These detail fields are filled in Detail before base.Detail runs.
            DefineFields(FieldType.Details, PopulationType.Computed, new ReportFieldDescriptor[]{ Field.Sales.SaleRecordDayOfWeek,
                                                                                                 Field.RevenueDate,
                                                                                                 Field.Sales.Tax});

            // Group-level fields; the averages and percentages among them are overwritten in
            // EndGroup from summed values.
            DefineFields(FieldType.Group, PopulationType.Computed, new ReportFieldDescriptor[]{ Field.AverageRateSubTotal,
                                                                                                 Field.AverageReservationValueSubTotal,
                                                                                                 Field.Sales.RevenueRoomSubTotal,
                                                                                                 Field.Sales.TaxRoomSubTotal,
                                                                                                 Field.Sales.TotalRoomSubTotal,
                                                                                                 Field.Sales.RevenueExtraSubTotal,
                                                                                                 Field.Sales.TaxExtraSubTotal,
                                                                                                 Field.Sales.TotalExtraSubTotal,
                                                                                                 Field.RevenueSubTotal,
                                                                                                 Field.Sales.TaxSubTotal,
                                                                                                 Field.Sales.TotalSubTotal,
                                                                                                 Field.PercentOfflineSubTotal,
                                                                                                 Field.PercentOnlineSubTotal,
                                                                                                 Field.RevenueOffLineSubTotal,
                                                                                                 Field.RevenueOnLineSubTotal
                                                                                                 });

            // Report-level fields; the averages and percentages among them are recomputed in
            // EndReport the same way.
            DefineFields(FieldType.Report, PopulationType.Computed, new ReportFieldDescriptor[]{ Field.AverageRateTotal,
                                                                                                 Field.AverageReservationValueTotal,
                                                                                                 Field.Sales.TotalRoomRevenue,
                                                                                                 Field.Sales.TaxRoomTotal,
                                                                                                 Field.Sales.TotalRoomTotal,
                                                                                                 Field.Sales.TotalExtraRevenue,
                                                                                                 Field.Sales.TaxExtraTotal,
                                                                                                 Field.Sales.TotalExtraTotal,
                                                                                                 Field.RevenueTotal,
                                                                                                 Field.Sales.TaxTotal,
                                                                                                 Field.Sales.TotalTotal,
                                                                                                 Field.PercentOfflineTotal,
                                                                                                 Field.PercentOnlineTotal,
                                                                                                 Field.RevenueOffLineTotal,
                                                                                                 Field.RevenueOnLineTotal
                                                                                               
                                                                                                 });

            // EndGroup unboxes NumNightsBookedSubTotal and NumberofReservationsSubTotal as int and
            // the room, total, online and offline revenue subtotals as decimal, so these
            // registrations must keep matching types.
            GroupDecimalAggregate(Field.AverageRateSubTotal, Field.AverageRateDetail);
            GroupDecimalAggregate(Field.AverageReservationValueSubTotal, Field.AverageReservationValue);
            GroupIntAggregate(Field.Sales.NumberofReservationsSubTotal, Field.Sales.NumberofReservationsDetail);
            GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);

            GroupFloatAggregate(Field.PercentOfflineSubTotal, Field.PercentOfflineDetail);
            GroupFloatAggregate(Field.PercentOnlineSubTotal, Field.PercentOnlineDetail);

            GroupDecimalAggregate(Field.RevenueOffLineSubTotal, Field.RevenueOffLineDetail);
            GroupDecimalAggregate(Field.RevenueOnLineSubTotal, Field.RevenueOnLineDetail);
            GroupIntAggregate(Field.Sales.NumberOfGuestsSubTotal, Field.Sales.NumberOfGuestsDetail);
            GroupIntAggregate(Field.Sales.NumberOfAdultsSubTotal, Field.Sales.NumberOfAdultsDetail);
            GroupIntAggregate(Field.Sales.NumberOfChildrenSubTotal, Field.Sales.NumberOfChildrenDetail);
            

            GroupDecimalAggregate(Field.Sales.RevenueRoomSubTotal, Field.Sales.RevenueRoomDetail);
            GroupDecimalAggregate(Field.Sales.TaxRoomSubTotal, Field.Sales.TaxRoomDetail);
            GroupDecimalAggregate(Field.Sales.TotalRoomSubTotal, Field.Sales.TotalRoomDetail);
            GroupDecimalAggregate(Field.Sales.RevenueExtraSubTotal, Field.Sales.RevenueExtraDetail);
            GroupDecimalAggregate(Field.Sales.TaxExtraSubTotal, Field.Sales.TaxExtraDetail);
            GroupDecimalAggregate(Field.Sales.TotalExtraSubTotal, Field.Sales.TotalExtraDetail);
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            GroupDecimalAggregate(Field.Sales.TaxSubTotal, Field.Sales.TaxDetail);
            GroupDecimalAggregate(Field.Sales.TotalSubTotal, Field.Sales.TotalDetail);

            
            // EndReport unboxes NumNightsBookedTotal and NumberofReservationsTotal as int and
            // TotalRoomRevenue, RevenueTotal and the online and offline totals as decimal, so
            // these registrations must keep matching types.
            ReportDecimalAggregate(Field.AverageRateTotal, Field.AverageRateDetail);
            ReportDecimalAggregate(Field.AverageReservationValueTotal, Field.AverageReservationValue);
            ReportIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBooked);
            ReportIntAggregate(Field.Sales.NumberofReservationsTotal, Field.Sales.NumberofReservationsDetail);

            ReportIntAggregate(Field.Sales.NumberOfGuestsTotal, Field.Sales.NumberOfGuestsDetail);
            ReportFloatAggregate(Field.PercentOfflineTotal, Field.PercentOfflineDetail);
            ReportFloatAggregate(Field.PercentOnlineTotal, Field.PercentOnlineDetail);

            ReportDecimalAggregate(Field.RevenueOffLineTotal, Field.RevenueOffLineDetail);
            ReportDecimalAggregate(Field.RevenueOnLineTotal, Field.RevenueOnLineDetail);
            ReportIntAggregate(Field.Sales.NumberOfGuestsTotal, Field.Sales.NumberOfGuestsDetail);
            ReportIntAggregate(Field.Sales.NumberOfAdultsTotal, Field.Sales.NumberOfAdultsDetail);
            ReportIntAggregate(Field.Sales.NumberOfChildrenTotal, Field.Sales.NumberOfChildrenDetail);
            
            ReportDecimalAggregate(Field.Sales.TotalRoomRevenue, Field.Sales.RevenueRoomDetail);
            ReportDecimalAggregate(Field.Sales.TaxRoomTotal, Field.Sales.TaxRoomDetail);
            ReportDecimalAggregate(Field.Sales.TotalRoomTotal, Field.Sales.TotalRoomDetail);
            ReportDecimalAggregate(Field.Sales.TotalExtraRevenue, Field.Sales.RevenueExtraDetail);
            ReportDecimalAggregate(Field.Sales.TaxExtraTotal, Field.Sales.TaxExtraDetail);
            ReportDecimalAggregate(Field.Sales.TotalExtraTotal, Field.Sales.TotalExtraDetail);
            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            ReportDecimalAggregate(Field.Sales.TaxTotal, Field.Sales.TaxDetail);
            ReportDecimalAggregate(Field.Sales.TotalTotal, Field.Sales.TotalDetail);
        }

        /// <summary>
        /// Adds the grouping choice to the logged parameters after the base has written its own
        /// entries.
        /// </summary>
        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            Parameters["GroupByMonth"] = _groupByMonth.ToString();
        }

        /// <summary>
        /// Returns one DataTable per date pair, in the same order as Dates. CurrentDataSet serves
        /// as the loop index while the queries run.
        /// </summary>
        public override DataTable[] GetData(object parameter)
        {
            var results = new List<DataTable>();

            // An empty Dates array skips the loop and yields an empty result array.
            CurrentDataSet = 0;
            // Each pass runs a three-level query. The innermost SELECT makes one row per active
            // line item of a reservation invoice whose status is CheckedIn, Confirmed, Pending or
            // CheckedOut and whose earliest EntityHistory LocalTime falls in the range; that time
            // becomes the sale-record date. Each active room line counts as one night. Adult and
            // child counts come from lodging containers, and guests also from containers of active
            // non-AddOn packages. Amount and tax are split into room and non-room parts. The
            // online flag is 1 when the BookedOn attribute has text.
            while (CurrentDataSet < Dates.Length)
            {
                // The middle SELECT sums nights and money per booking time, people counts, online
                // flag, rate type and line type. The outer one groups again without the people
                // counts, counting middle rows and summing the rest. The date is rebuilt from
                // year, month and the last argument: the real day under month grouping, '1'
                // otherwise, so a booking on the 17th keeps day 17 or becomes the 1st. Derived
                // totals add sums, e.g. room 100 plus room tax 10 gives TotalRoomDetail 110.
                // Averages and percentages start at 0.0. Arguments fill placeholders 0 to 25 in
                // order.
                var sql = String.Format(@"
SELECT
    'Dummy' AS {0},
    CAST(CAST(DATEPART(YEAR, {1}) AS VARCHAR) + '-' + CAST(DATEPART(MONTH, {1}) AS VARCHAR)  + '-' + {25} AS DATETIME) AS {1},
    COUNT(*) AS {2},
    SUM({3}) AS {3},
    SUM({4}) AS {4},
    SUM({5}) AS {5},
    SUM({6}) AS {6},
    SUM({7}) AS {7},
    SUM({8}) AS {8},
    SUM({7}) + SUM({8}) AS {9},
    SUM({10}) AS {10},
    SUM({11}) AS {11},
    SUM({10}) + SUM({11}) AS {12},
    SUM({7}) + SUM({10}) AS {13},
    SUM({8})  + SUM({11}) AS {14},
    SUM({7}) + SUM({8}) + SUM({10}) + SUM({11}) AS {15},
    0.0 AS {16},
    0.0 AS {17},
    0.0 AS {18},
    0.0 AS {19},
    0.0 AS {20},
    0.0 AS {21},
    {22},
    {23}, 
    {24}
  FROM
    (
    SELECT 
       {1}, SUM({3}) as {3}, {4}, {5}, {6}, SUM({7}) as {7}, SUM({8}) as {8}, SUM({10}) as {10}, SUM({11}) as {11}, {22}, {23}, {24}
      FROM
        (
        SELECT DISTINCT
            LI.ID,
            (SELECT MIN(EH.LocalTime) FROM EntityHistory EH WHERE EH.PAID=@PAID AND EH.RecordID = I.ID AND EH.TableName='Invoices') AS {1},
            CASE WHEN LI.InvoiceID = I.ID AND LI.Type = @Room AND LI.Status = @Active THEN 1 ELSE 0 END AS {3},
            COALESCE((SELECT SUM(C.AdultCount) FROM Containers C WHERE C.PAID=@PAID AND C.InvoiceID = I.ID AND C.Status = @Active AND C.Type = @Lodging), 0) AS {4},
            COALESCE((SELECT SUM(C.ChildCount) FROM Containers C WHERE C.PAID=@PAID AND C.InvoiceID = I.ID AND C.Status = @Active AND C.Type = @Lodging), 0) AS {5},
            COALESCE(
                     (SELECT SUM(C.AdultCount + C.ChildCount)
                        FROM Containers C
                          LEFT JOIN
                              (
                              SELECT P.ID FROM Products P LEFT JOIN Metaattributes M ON P.PAID=@PAID AND M.PAID=@PAID AND P.ID = M.RecordID AND M.Category = 'Products' AND M.Name = 'PackageType'
                                 WHERE P.Type='Package' AND P.Status=@Active AND (M.StringValue is null or M.StringValue <> 'AddOn')
                              ) AS LP
                           ON C.PAID=@PAID AND C.PackageID = LP.ID
                        WHERE C.InvoiceID = I.ID AND C.Status = @Active AND (C.Type = @Lodging OR NOT (LP.ID IS NULL))), 0
                      ) AS {6},
            CASE WHEN LI.Type = @Room THEN LI.Amount ELSE 0.0 END AS {7},
            CASE WHEN LI.Type = @Room THEN LI.Tax ELSE 0.0 END AS {8},
            CASE WHEN LI.Type <> @Room THEN LI.Amount ELSE 0.0 END AS {10},
            CASE WHEN LI.Type <> @Room THEN LI.Tax ELSE 0.0 END AS {11},
            CASE WHEN M.Stringvalue = '' OR M.Stringvalue IS NULL THEN 0 ELSE 1 END AS {22},
            LI.Type AS {24},
            COALESCE(RT.Name, '') as {23}
          FROM Invoices I
            JOIN LineItems LI 
               ON I.PAID=@PAID AND LI.PAID=@PAID AND LI.InvoiceId = I.ID AND LI.Status = @Active AND I.Type = @Reservation
             LEFT JOIN MetaAttributes M
               ON M.PAID=@PAID AND M.Category = 'Invoices' AND M.Name = 'BookedOn' AND M.RecordID = I.ID
             LEFT JOIN RateTypes RT
               ON RT.PAID=@PAID AND LI.RateID = RT.ID
          WHERE
              (SELECT MIN(EH.LocalTime) FROM EntityHistory EH WHERE EH.PAID=@PAID AND EH.RecordID = I.ID AND EH.TableName='Invoices') BETWEEN @FromDate AND @ToDate
            AND
              I.Status IN( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut' )
        ) L
      GROUP BY {1}, {4}, {5}, {6}, {22}, {23}, {24}
    ) L
  GROUP BY {1}, {22}, {23}, {24}
  ORDER BY {1}
",
                  Field.GroupHeaderTitle, Field.Sales.SaleRecordDate, Field.Sales.NumberofReservationsDetail, Field.NumNightsBooked, Field.Sales.NumberOfAdultsDetail, Field.Sales.NumberOfChildrenDetail,
                   Field.Sales.NumberOfGuestsDetail, Field.Sales.RevenueRoomDetail, Field.Sales.TaxRoomDetail, Field.Sales.TotalRoomDetail, Field.Sales.RevenueExtraDetail, Field.Sales.TaxExtraDetail,
                  Field.Sales.TotalExtraDetail, Field.RevenueDetail, Field.Sales.TaxDetail, Field.Sales.TotalDetail, Field.AverageRateDetail, Field.AverageReservationValue, Field.PercentOfflineDetail, Field.PercentOnlineDetail, Field.RevenueOffLineDetail, 
                  Field.RevenueOnLineDetail, Field.IsOnlineSale, Field.Sales.RateType, Field.Sales.LineItemType, _groupByMonth ? String.Format("CAST(DATEPART(DAY, {0}) AS VARCHAR)",Field.Sales.SaleRecordDate) : "'1'");

                // @FromDate is midnight of the start date and @ToDate comes from GetEndOfDay, so
                // the BETWEEN covers the whole last day. @PAID is bound to
                // Property.PortalAccountID.
                var data = ClientBusinessProcess.FreeQuery(sql, Timeout,
                   DbParam.StringIn("@Arrival", ArrivalStatus),
                   DbParam.StringIn("@Departure", DepartureStatus),
                   DbParam.StringIn("@StayOver", StayOverStatus),
                   DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
                   DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                   DbParam.StringIn("@Lodging", Container.ContainerType.Lodging),
                   DbParam.DateTimeIn("@FromDate", StartDate.Date),
                   DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)),
                   DbParam.StringIn("@LinkType", LinkerType.InvoiceCreditCardHold),
                   DbParam.StringIn("@Reservation", Invoice.InvoiceType.Reservation),
                   DbParam.StringIn("@Markup", LineItem.LineItemType.Markup),
                   DbParam.IntegerIn("@PAID", Property.PortalAccountID)
                   );

                // Collapsing happens before the table is stored, so each returned table already
                // has one row per date bucket with its averages and percentages.
                CollapseGroups(data);
                results.Add(data);

                CurrentDataSet++;
            }

            // CurrentDataSet is left at -1 after the loop rather than at Dates.Length.
            CurrentDataSet = -1;
            return results.ToArray();
        }
        /// <summary>
        /// Post-processes one query result in place. The first backward pass zeroes count columns
        /// on non-room rows and splits revenue into online and offline. The second backward pass
        /// sets headers, computes averages and percentages, and folds each row into the row above
        /// when both have the same SaleRecordDate. It merges only neighbours, relying on the
        /// query's date ordering. Because it walks from the end, a row absorbs all later duplicates
        /// before its own averages are computed, and RemoveAt never shifts a row still to be
        /// visited.
        /// </summary>
        public virtual void CollapseGroups(DataTable data)
        {
            Log.Debug("CollapseGroups called with " + data.Rows.Count + " records.");

            // An empty table is returned untouched, so the column lookups below never run on it.
            if (data.Rows.Count == 0) return;
            // collapse if month is the same

            // without this we get exceptions
            data.Columns[Field.GroupHeaderTitle.DbColumn].ReadOnly = false;
            // Any column assigned later in this method must have its ReadOnly flag cleared in this
            // list before the first write.
            data.Columns[Field.Sales.SaleRecordDate.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.NumberofReservationsDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.NumNightsBooked.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.NumberOfAdultsDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.NumberOfChildrenDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.NumberOfGuestsDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.RevenueRoomDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TaxRoomDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TotalRoomDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.RevenueExtraDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TaxExtraDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TotalExtraDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.RevenueDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TaxDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.Sales.TotalDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.AverageRateDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.AverageReservationValue.DbColumn].ReadOnly = false;
            data.Columns[Field.PercentOfflineDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.PercentOnlineDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.RevenueOffLineDetail.DbColumn].ReadOnly = false;
            data.Columns[Field.RevenueOnLineDetail.DbColumn].ReadOnly = false;
            // IsOnlineSale is made writable as well because the second pass overwrites it.
            data.Columns[Field.IsOnlineSale.DbColumn].ReadOnly = false;

            //We are setting Number of reservations and Number of guests to zero to all other rows.
            // We used count(*) that counts package lines of packages. So, to avoid it we are setting the values to zero.
            for (int i = data.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = data.Rows[i];
                // The type column is cast to string and compared with the string form of the Room
                // line item type.
                var lineItemType = (string)row[Field.Sales.LineItemType.DbColumn];
                var isLineItemRoom = lineItemType == LineItem.LineItemType.Room.ToString();
                // On non-room rows the reservation and people counts are zeroed, so only room rows
                // contribute to them; money columns keep their values.
                if (!isLineItemRoom)
                {
                    row[Field.Sales.NumberofReservationsDetail.DbColumn] = 0;
                    row[Field.Sales.NumberOfGuestsDetail.DbColumn] = 0;
                    row[Field.Sales.NumberOfAdultsDetail.DbColumn] = 0;
                    row[Field.Sales.NumberOfChildrenDetail.DbColumn] = 0;
                    row[Field.Sales.NumberofReservationsDetail.DbColumn] = 0;
                }

                // The whole row revenue moves to one side according to the flag. For example,
                // revenue 250 with flag 1 gives online 250 and offline 0. Any other flag value
                // leaves both columns at the 0.0 set by the SQL.
                var isOnlineSale = (int)row[Field.IsOnlineSale.DbColumn];
                var amount = (decimal)row[Field.RevenueDetail.DbColumn];
                if (isOnlineSale == 1)
                {
                    row[Field.RevenueOnLineDetail.DbColumn] = amount;
                    row[Field.RevenueOffLineDetail.DbColumn] = 0m;
                }
                else if (isOnlineSale == 0)
                {
                    row[Field.RevenueOnLineDetail.DbColumn] = 0m;
                    row[Field.RevenueOffLineDetail.DbColumn] = amount;
                }
            }
            for (int i = data.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = data.Rows[i];
                // SaleRecordDate already holds the bucket date from the SQL, so equal values mean
                // the same day under month grouping or the same month under year grouping.
                var month = Convert.ToDateTime(row[Field.Sales.SaleRecordDate.DbColumn]);
                // "MMMM 1, yyyy" gives the month name, a literal 1 and the year. "1/1/yyyy" puts a
                // literal 1, the culture's date separator, another 1 and the separator again
                // before the year. FormatField later reformats this value through
                // FormatDateGroupByColumn.
                var groupHeaderTitle = _groupByMonth ? month.ToString("MMMM 1, yyyy") : month.ToString("1/1/yyyy");
                row[Field.GroupHeaderTitle.DbColumn] = groupHeaderTitle;

                // Averages use this row's values, which by now include any later rows merged into
                // it. Example: room revenue 300 over 2 reservations gives 150 per reservation, and
                // over 3 nights gives 100 per night. A zero count leaves the 0.0 from the SQL.
                var numberOfReservations = ((int)row[Field.Sales.NumberofReservationsDetail.DbColumn]);
                if (numberOfReservations != 0)
                {
                    row[Field.AverageReservationValue.DbColumn] = ((decimal)row[Field.Sales.RevenueRoomDetail.DbColumn]) / numberOfReservations;
                }
                var numNights = (decimal)((int)row[Field.NumNightsBooked.DbColumn]);
                if (numNights != 0)
                {
                    row[Field.AverageRateDetail.DbColumn] = ((decimal)row[Field.Sales.RevenueRoomDetail.DbColumn]) / numNights;
                }
                // percents for online and offline sales
                var revenue = (decimal)row[Field.RevenueDetail.DbColumn];
                // The flag is overwritten with 2 on every row once revenue has been split, so
                // later readers see neither 0 nor 1.
                row[Field.IsOnlineSale.DbColumn] = 2;
                var revenueOnLine = (decimal)row[Field.RevenueOnLineDetail.DbColumn];
                var revenueOffLine = (decimal)row[Field.RevenueOffLineDetail.DbColumn];
                // Percentages compare online and offline revenue with RevenueDetail; for example,
                // online 150 and offline 50 out of 200 give 75 and 25. Zero revenue gives 0 for
                // both instead of dividing by zero.
                if (revenue == 0)
                {
                    row[Field.PercentOnlineDetail.DbColumn] = 0;
                    row[Field.PercentOfflineDetail.DbColumn] = 0;
                }
                else
                {
                    row[Field.PercentOnlineDetail.DbColumn] = (double)(revenueOnLine * 100.0m / revenue);
                    row[Field.PercentOfflineDetail.DbColumn] = (double)(revenueOffLine * 100.0m / revenue);
                }
                // Row 0 has no row above it, so it is only computed, never merged.
                if (i != 0)
                {
                    var rowPrevious = data.Rows[i - 1];
                    var previousMonth = Convert.ToDateTime(rowPrevious[Field.Sales.SaleRecordDate.DbColumn]);
                    // For the same bucket, counts and money are added into the row above and this
                    // row is removed. Averages and percentages are not carried over, because the
                    // row above is computed next from the combined sums. revenueOnLine and
                    // revenueOffLine were read before the merge, so they hold this row's own
                    // values.
                    if (previousMonth == month)
                    {
                        rowPrevious[Field.Sales.NumberofReservationsDetail.DbColumn] = (int)rowPrevious[Field.Sales.NumberofReservationsDetail.DbColumn] + numberOfReservations;
                        rowPrevious[Field.NumNightsBooked.DbColumn] = (int)rowPrevious[Field.NumNightsBooked.DbColumn] + (int)row[Field.NumNightsBooked.DbColumn];
                        rowPrevious[Field.Sales.NumberOfGuestsDetail.DbColumn] = (int)rowPrevious[Field.Sales.NumberOfGuestsDetail.DbColumn] + (int)row[Field.Sales.NumberOfGuestsDetail.DbColumn];
                        rowPrevious[Field.Sales.RevenueRoomDetail.DbColumn] =  (decimal)rowPrevious[Field.Sales.RevenueRoomDetail.DbColumn] +  (decimal)row[Field.Sales.RevenueRoomDetail.DbColumn];
                        rowPrevious[Field.Sales.TaxRoomDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TaxRoomDetail.DbColumn] + (decimal)row[Field.Sales.TaxRoomDetail.DbColumn];
                        rowPrevious[Field.Sales.TotalRoomDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TotalRoomDetail.DbColumn] + (decimal)row[Field.Sales.TotalRoomDetail.DbColumn];
                        rowPrevious[Field.Sales.RevenueExtraDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.RevenueExtraDetail.DbColumn] + (decimal)row[Field.Sales.RevenueExtraDetail.DbColumn];
                        rowPrevious[Field.Sales.TaxExtraDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TaxExtraDetail.DbColumn] + (decimal)row[Field.Sales.TaxExtraDetail.DbColumn];
                        rowPrevious[Field.Sales.TotalExtraDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TotalExtraDetail.DbColumn] + (decimal)row[Field.Sales.TotalExtraDetail.DbColumn];
                        rowPrevious[Field.RevenueDetail.DbColumn] = (decimal)rowPrevious[Field.RevenueDetail.DbColumn] + (decimal)row[Field.RevenueDetail.DbColumn];
                        rowPrevious[Field.Sales.TaxDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TaxDetail.DbColumn] + (decimal)row[Field.Sales.TaxDetail.DbColumn];
                        rowPrevious[Field.Sales.TotalDetail.DbColumn] = (decimal)rowPrevious[Field.Sales.TotalDetail.DbColumn] + (decimal)row[Field.Sales.TotalDetail.DbColumn];
                       
                        rowPrevious[Field.Sales.NumberOfAdultsDetail.DbColumn] = (int)rowPrevious[Field.Sales.NumberOfAdultsDetail.DbColumn] + (int)row[Field.Sales.NumberOfAdultsDetail.DbColumn];
                        rowPrevious[Field.Sales.NumberOfChildrenDetail.DbColumn] = (int)rowPrevious[Field.Sales.NumberOfChildrenDetail.DbColumn] + (int)row[Field.Sales.NumberOfChildrenDetail.DbColumn];
                        rowPrevious[Field.RevenueOnLineDetail.DbColumn] = (decimal)rowPrevious[Field.RevenueOnLineDetail.DbColumn] + revenueOnLine;
                        rowPrevious[Field.RevenueOffLineDetail.DbColumn] = (decimal) rowPrevious[Field.RevenueOffLineDetail.DbColumn] + revenueOffLine;
                        data.Rows.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Formats fields for display, then passes the possibly replaced value on to
        /// base.FormatField.
        /// </summary>
        public override string FormatField(ReportFieldDescriptor field, object value)
        {
            if (field == Field.GroupHeaderTitle)
                value = FormatDateGroupByColumn(value, _groupByMonth ? GroupBy.Month : GroupBy.Year);
            else if (field == Field.RevenueDate)
            {
                // RevenueDate holds the SaleRecordDate copied in Detail, so it is a DateTime.
                // Month grouping shows the full day; year grouping shows month and year.
                var day = (DateTime)value;
                value = day.ToString(_groupByMonth ? "MM/dd/yyyy" : "MMMM yyyy");
            }
            else if (field == Field.PercentOfflineDetail || field == Field.PercentOnlineDetail
                     || field == Field.PercentOfflineSubTotal || field == Field.PercentOnlineSubTotal
                     || field == Field.PercentOfflineTotal || field == Field.PercentOnlineTotal)
            {
                value = Convert.ToDouble(value).ToString("F2");
            }

            return base.FormatField(field, value);
        }

        /// <summary>
        /// Fills the computed detail fields before base.Detail so the base sees them for this row.
        /// The day name is the DayOfWeek enum name, such as Monday, and Tax copies TaxDetail.
        /// </summary>
        public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
        {
            detail[Field.RevenueDate] = detail[Field.Sales.SaleRecordDate];
            detail[Field.Sales.SaleRecordDayOfWeek] = ((DateTime)detail[Field.Sales.SaleRecordDate]).DayOfWeek.ToString();
            detail[Field.Sales.Tax] = detail[Field.Sales.TaxDetail];
            base.Detail(report, group, detail);
        }

        
        /// <summary>
        /// Runs base.EndGroup first so the registered subtotals are available, then overwrites the
        /// averages and percentages with ratios of them. Example: a room revenue subtotal of 900
        /// over 6 nights and 3 reservations gives 150 per night and 300 per reservation. When a
        /// divisor is zero, the average falls back to the room revenue subtotal itself.
        /// </summary>
        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report,Dictionary<ReportFieldDescriptor, object> group)
        {
            base.EndGroup(report, group);
            // Each subtotal is unboxed as int and then widened to decimal, so it must be stored as
            // int.
            var numNightsBooked = (decimal)(int)group[Field.NumNightsBookedSubTotal];
            var numberOfReservations = (decimal)(int)group[Field.Sales.NumberofReservationsSubTotal];
            if (numNightsBooked != 0)
            {
                group[Field.AverageRateSubTotal] = (decimal)(group[Field.Sales.RevenueRoomSubTotal]) / numNightsBooked;
            }
            else
            {
                group[Field.AverageRateSubTotal] = (decimal)(group[Field.Sales.RevenueRoomSubTotal]);
            }
            if (numberOfReservations != 0)
            {
                group[Field.AverageReservationValueSubTotal] = (decimal)(group[Field.Sales.RevenueRoomSubTotal]) / numberOfReservations;
            }
            else
            {
                group[Field.AverageReservationValueSubTotal] = (decimal)(group[Field.Sales.RevenueRoomSubTotal]);
            }
            // Example: a revenue subtotal of 1000 with 400 online gives 40 online and 60 offline,
            // stored as float. A zero revenue subtotal sets both to 0.
            var revenue = (decimal)group[Field.RevenueSubTotal];
            var revenueOnLine = (decimal)group[Field.RevenueOnLineSubTotal];
            var revenueOffLine = (decimal)group[Field.RevenueOffLineSubTotal];
            if (revenue == 0)
            {
                group[Field.PercentOfflineSubTotal] = 0;
                group[Field.PercentOnlineSubTotal] = 0;
            }
            else
            {
                group[Field.PercentOnlineSubTotal] = (float)(revenueOnLine * ((decimal)100) / revenue);
                group[Field.PercentOfflineSubTotal] = (float)(revenueOffLine * ((decimal)100) / revenue);
            }
        }

        /// <summary>
        /// DateRange is empty when only one date pair is reported. RangeEnd shows the current
        /// pair's EndDate as a short date, or is empty when that pair has no end. Dates is indexed
        /// with CurrentDataSet, so that index must point at the data set being rendered when this
        /// runs.
        /// </summary>
        public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.BeginReport(report);
            report[Field.Template.DateRange] = Dates.Length == 1 ? "" : GetRange();
            report[Field.Template.RangeEnd] = Dates[CurrentDataSet].EndDate.HasValue ? Dates[CurrentDataSet].EndDate.Value.ToShortDateString(): "";
        }

        /// <summary>
        /// Repeats the EndGroup steps at report level after base.EndReport. TotalRoomRevenue is
        /// divided by the night and reservation totals, falling back to TotalRoomRevenue itself
        /// when a divisor is zero.
        /// </summary>
        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report)
        {
            base.EndReport(report);
            var numNightsBooked = (decimal)(int)report[Field.NumNightsBookedTotal];
            var numberOfReservations = (decimal)(int)report[Field.Sales.NumberofReservationsTotal];
            if (numNightsBooked != 0)
            {
                report[Field.AverageRateTotal] = (decimal)(report[Field.Sales.TotalRoomRevenue]) / numNightsBooked;
            }
            else
            {
                report[Field.AverageRateTotal] = (decimal)(report[Field.Sales.TotalRoomRevenue]);
            }
            if (numberOfReservations != 0)
            {
                report[Field.AverageReservationValueTotal] = (decimal)(report[Field.Sales.TotalRoomRevenue]) / numberOfReservations;
            }
            else
            {
                report[Field.AverageReservationValueTotal] = (decimal)(report[Field.Sales.TotalRoomRevenue]);
            }
            // Example: total revenue of 3000 with 2250 online and 750 offline gives 75 online and
            // 25 offline. Zero total revenue sets both to 0.
            var revenue = (decimal)report[Field.RevenueTotal];
            var revenueOnLine = (decimal)report[Field.RevenueOnLineTotal];
            var revenueOffLine = (decimal)report[Field.RevenueOffLineTotal];
            if (revenue == 0)
            {
                report[Field.PercentOfflineTotal] = 0;
                report[Field.PercentOnlineTotal] = 0;
            }
            else
            {
                report[Field.PercentOnlineTotal] = (float)(revenueOnLine * ((decimal)100) / revenue);
                report[Field.PercentOfflineTotal] = (float)(revenueOffLine * ((decimal)100) / revenue);
            }
        }
    }
}
