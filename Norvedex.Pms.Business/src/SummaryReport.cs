/*
 * Builds summary reports over one or more date ranges: an abstract base plus a rooms report and a
 * sales report. For each range in Dates, GetData runs an occupancy query and a money query, each
 * returning one row with ID 1, and merges them into a single row. EndReport in each subclass then
 * computes occupancy percent or total sales from that row and writes the range's end date. The
 * property's revenue recognition setting decides which date column the money query filters on.
 * EndReport reads Dates[CurrentDataSet], so it depends on CurrentDataSet pointing at the range
 * being rendered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
    #region Summary Report Structure

    /// <summary>
    /// Base class for the Summary Reports
    /// </summary>
    public abstract class SummaryReport : PmsReportBase
    {
        #region Properties

        /// <summary>
        /// Left at its default in the parameterless definition constructor, as are
        /// DateRangeDescriptor and State.
        /// </summary>
        public readonly RevenueRecognizeOption Recognize;
        public readonly ReportFieldDescriptor DateRangeDescriptor;
        public readonly State State;
        public static TemplateType[] SupportedTemplates = { TemplateType.Report_Summary_Summary, TemplateType.Report_Summary_DailySummary };
        #endregion

        /// <summary>
        /// Constructor used for definition only
        /// </summary>
        public SummaryReport() {
            DefineFields();
        }
        /// <summary>
        /// Only constructor used for running reports
        /// </summary>
        /// <param name="state">Property information</param>
        /// <param name="dates">Array of dates that are requested for the report (null impossible)</param>
        /// <param name="dataRange">Which 'group' of data is this report generating</param>
        protected SummaryReport(State state, DatePair[] dates, int dataRange)
            : base(state, dates) {

            Recognize = state.Accounting.RevenueRecognized;
            // The column name is the template date-range column with the data-range number
            // appended, 1 for rooms and 3 for sales, so each subclass gets its own range field.
            DateRangeDescriptor = new ReportFieldDescriptor(Field.Template.DateRange.DbColumn + dataRange);
            State = state;
            DefineFields();
        }

        /// <summary>
        /// Defines fields available to the report designer
        /// </summary>
        private void DefineFields() {
            DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Summary_Summary));
            DefineField(FieldType.Report, PopulationType.Computed, Field.Template.RangeEnd);
            DefineField(FieldType.Report, PopulationType.Computed, DateRangeDescriptor);
        }

        public override void SetReportLoggingInformation() {
            base.SetReportLoggingInformation();
            // Adds the revenue recognition option to the logged report parameters.
            Parameters[nameof(Recognize)] = Recognize.ToString();
        }

        /// <summary>
        /// Core dataset comes from here.
        /// 
        /// This function returns the core dataset for this report, in this particular
        /// case the data come neatly packed and ready to query, joining the entities we need for processing here
        /// </summary>
        /// <param name="dummy">Dummy variable, prevents re-writing base class abstraction</param>
        /// <returns>The requested data, packed into a DataTable</returns>
        public override DataTable[] GetData(object dummy) {

            List<DataTable> list = new List<DataTable>();

            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name)) {
                // One DataTable is produced per entry of Dates, in the same order.
                for (CurrentDataSet = 0; CurrentDataSet < Dates.Length; CurrentDataSet++) {
                    string recognize = "";
                    // FinalPayment filters by the line item's paid date, EachNight by the night's
                    // date, and DepartureDate by the invoice check-out date. Any other value
                    // leaves the column text empty.
                    switch (Recognize) {
                        case RevenueRecognizeOption.FinalPayment:
                            recognize = "LI.DatePaid";
                            break;
                        case RevenueRecognizeOption.EachNight:
                            recognize = "LI.Date";
                            break;
                        case RevenueRecognizeOption.DepartureDate:
                            recognize = "I.CheckOutDate";
                            break;
                    }

                    // These are positional format arguments {0} to {9}, so their order must match
                    // the queries below; index 0 is not referenced by either query.
                    string[] fields = new[] { Field.OccPercentTotal.DbColumn,
                        Field.AverageRateTotal.DbColumn, 
                        Field.RoomNightsPossible.DbColumn, 
                        Field.RoomNightsOccupied.DbColumn, 
                        Field.RoomNightsOutofService.DbColumn, 
                        Field.ValueRoomSales.DbColumn,  
                        Field.ValueLodgingPackages.DbColumn, 
                        Field.ValueAddOnPackages.DbColumn, 
                        Field.ValueExtras.DbColumn, 
                        recognize };

                    // Each subquery aggregates without GROUP BY, so it always returns exactly one
                    // row with ID 1, and the inner joins keep that single row. Possible room
                    // nights are active room products times inclusive days. Example: 20 rooms from
                    // the 1st to the 7th gives 20 × (6 + 1) = 140. Datediff counts day boundaries,
                    // so the end-of-day time on @EndDate does not change it.
                    string query = string.Format(@"
				SELECT RN.ID, {2}, {4}, {3}, {1} FROM
				(SELECT 1 AS ID, COUNT(*) * (datediff(day, @StartDate, @EndDate) + 1) AS rRmNtTot 
				    FROM Products P WHERE P.PAID=@PAID AND P.Type = @Room AND P.Status = @Active) RN
				INNER JOIN
				(SELECT 1 AS ID, COUNT(*) AS {4}
					FROM LineItems LI WHERE LI.PAID=@PAID AND LI.Type = @OutOfService AND LI.Status = @Active
					AND LI.Date BETWEEN @StartDate AND @EndDate) OOS
				ON RN.ID = OOS.ID

				INNER JOIN
				(SELECT 1 AS ID, COUNT(ID) AS {3}, AVG(Amount) AS {1} FROM LineItems LI
				WHERE LI.PAID=@PAID AND LI.Status = @Active AND LI.Type = @Room AND 
				LI.DATE BETWEEN @StartDate AND @EndDate) RNS
				ON RN.ID = RNS.ID", fields);
                    DataTable recordSet = ClientBusinessProcess.FreeQuery(query, Timeout, DbParam.DateTimeIn("@StartDate", StartDate),
                            DbParam.DateTimeIn("@EndDate", GetEndOfDay(EndDate)),
                            DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                            DbParam.StringIn("@Active", Status.Active),
                            DbParam.StringIn("@OutOfService", LineItem.LineItemType.OutOfService),
                            DbParam.IntegerIn("@PAID", Property.PortalAccountID));

                    // Making column 0 the primary key lets Merge match the money row by ID 1 and
                    // add its columns to the same row instead of appending a second row.
                    recordSet.Constraints.Add(new UniqueConstraint("PrimaryKey", recordSet.Columns[0], true));

                    // Sums amount plus tax for four groups: room items in lodging containers, room
                    // items in packages, extra items in packages, and extra items in extra
                    // containers. ISNULL turns a SUM over no rows into 0.0.
                    query = string.Format(@"
				SELECT R.ID, ISNULL({5}, 0.0) AS {5}, ISNULL({6}, 0.0) AS {6}, ISNULL({7}, 0.0) AS {7}, ISNULL({8}, 0.0) AS {8} FROM 
				(SELECT 1 AS ID, SUM(Amount) + SUM(Tax) AS {5}
					FROM LineItems LI INNER JOIN Containers C ON LI.ContainerID = C.ID INNER JOIN Invoices I on LI.InvoiceID = I.Id
					WHERE LI.PAID=@PAID AND LI.Status = @Active AND {9} Between @StartDate AND @EndDate
					AND LI.Type = @Room AND C.Type = @Lodging) R
				INNER JOIN
				(SELECT 1 AS ID, SUM(Amount) + SUM(Tax) AS {6}
					FROM LineItems LI INNER JOIN Containers C ON LI.ContainerID = C.ID INNER JOIN Invoices I on LI.InvoiceID = I.Id
					WHERE LI.PAID=@PAID AND LI.Status = @Active AND {9} Between @StartDate AND @EndDate 
					AND LI.Type = @Room AND C.Type = @Package) LP 
				ON LP.ID = R.ID
				INNER JOIN
				(SELECT 1 AS ID, SUM(Amount) + SUM(Tax) AS {7}
					FROM LineItems LI INNER JOIN Containers C ON LI.ContainerID = C.ID INNER JOIN Invoices I on LI.InvoiceID = I.Id
					WHERE LI.PAID=@PAID AND LI.Status = @Active AND {9} Between @StartDate AND @EndDate 
					AND LI.Type = @Extra AND C.Type = @Package) AP 
				ON AP.ID = R.ID
				INNER JOIN
				(SELECT 1 AS ID, SUM(Amount) + SUM(Tax) AS {8}
					FROM LineItems LI INNER JOIN Containers C ON LI.ContainerID = C.ID INNER JOIN Invoices I on LI.InvoiceID = I.Id
					WHERE LI.PAID=@PAID AND LI.Status = @Active AND {9} Between @StartDate AND @EndDate 
					AND LI.Type = @Extra AND C.Type = @CExtra) Ex 
				ON AP.ID = R.ID", fields);
                    DataTable moneyAfter = ClientBusinessProcess.FreeQuery(query, Timeout, DbParam.DateTimeIn("@StartDate", StartDate),
                            DbParam.DateTimeIn("@EndDate", GetEndOfDay(EndDate)),
                            DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                            DbParam.StringIn("@Extra", LineItem.LineItemType.Extra),
                            DbParam.StringIn("@Lodging", Container.ContainerType.Lodging),
                            DbParam.StringIn("@Package", Container.ContainerType.Package),
                            DbParam.StringIn("@CExtra", Container.ContainerType.Extra),
                            DbParam.StringIn("@Active", Status.Active),
                            DbParam.IntegerIn("@PAID", Property.PortalAccountID));
                    moneyAfter.Constraints.Add(new UniqueConstraint("PrimaryKey", moneyAfter.Columns[0], true));
                    // MissingSchemaAction.Add brings the four money columns into recordSet.
                    recordSet.Merge(moneyAfter, false, MissingSchemaAction.Add);
                    list.Add(recordSet);
                }
            }

            // Reset once all ranges are loaded.
            CurrentDataSet = -1;
            return list.ToArray();
        }

        /// <summary>
        /// Actually runs the report, keep in mind this is not a query, these are computed
        /// types of fields, query just has base data
        /// </summary>
        /// <param name="report">Report field pool, put new computed fields into here</param>
        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report) {
            base.EndReport(report);

            // Only a range with an end date writes both RangeEnd and EndDate, formatted as short
            // date strings in the current culture.
            if (Dates[CurrentDataSet].EndDate.HasValue) {
                report[Field.Template.RangeEnd] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
                report[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
            }

            // Stores GetRange()'s result under this report's own numbered date-range field.
            report[DateRangeDescriptor] = GetRange();
        }
    }

    /// <summary>
    /// SummaryReport Rooms
    /// </summary>
    public class SummaryReportRooms : SummaryReport
    {
        #region Properties

        /// <summary>
        /// Read from the server setting in the running constructor and left false in the definition
        /// constructor.
        /// </summary>
        private readonly bool _useOutOfService;

        #endregion

        #region Construction

        public SummaryReportRooms() {
            DefineFields();
        }

        public SummaryReportRooms(State state, DatePair[] dates)
            : base(state, dates, 1) {
            _useOutOfService = state.Server.RepSettingUseOutOfService;
            DefineFields();
        }
        #endregion

        /// <summary>
        /// Defines fields available to the report designer
        /// </summary>
        private void DefineFields() {
            DefineFields(FieldType.Report, PopulationType.Selected, Field.RoomNightsPossible, Field.RoomNightsOccupied, Field.AverageRateTotal, Field.RoomNightsOutofService);
            DefineReportField(Field.OccPercentTotal, "");
        }

        public override void SetReportLoggingInformation() {
            base.SetReportLoggingInformation();
            Parameters["UseOutOfService"] = _useOutOfService.ToString();
        }

        /// <summary>
        /// Actually creates the report.
        /// </summary>
        /// <param name="report">Report field pool to fill in.</param>
        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report) {
            base.EndReport(report);

            decimal occPercent;
            // The query counts are unboxed as int, so they must arrive as int. Example: 140
            // possible, 10 out of service and 91 occupied. With the setting off, the denominator
            // is 130 and 91/130 gives 70.00% under P2. With it on, the denominator stays 140 and
            // the result is 65.00%. Only a zero denominator is guarded; subtraction that leaves
            // exactly 0 gives 0%.
            decimal rmNights = Convert.ToDecimal((int)report[Field.RoomNightsPossible]);
            if (rmNights > 0) {
                if (!_useOutOfService) {
                    rmNights -= ((int)report[Field.RoomNightsOutofService]);
                }
                occPercent = rmNights == 0 ? 0 : Convert.ToDecimal((int)report[Field.RoomNightsOccupied]) / rmNights;
            } else {
                occPercent = 0;
            }
            report[Field.OccPercentTotal] = occPercent.ToString("P2");

            // Writes the same end-date values the base EndReport already set for this range.
            if (Dates[CurrentDataSet].EndDate.HasValue) {
                report[Field.Template.RangeEnd] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
                report[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
            }
        }
    }

    /// <summary>
    /// SummaryReport Sales
    /// </summary>
    public class SummaryReportSales : SummaryReport
    {
        #region Construction
        /// <summary>
        /// Uses data range 3 and, unlike the rooms report, has no parameterless definition
        /// constructor.
        /// </summary>
        public SummaryReportSales(State state, DatePair[] dates)
            : base(state, dates, 3) {
            DefineFields(FieldType.Report, PopulationType.Selected, Field.ValueRoomSales, Field.ValueLodgingPackages, Field.ValueAddOnPackages, Field.ValueExtras);
            DefineReportField(Field.TotalSales, "");
        }

        #endregion

        public override void EndReport(Dictionary<ReportFieldDescriptor, object> report) {
            base.EndReport(report);
            decimal sales = 0;
            // Each value is unboxed as decimal; the ISNULL wrapping in the money query means none
            // of them is DBNull. Example: 1000 + 200 + 50 + 75 gives a TotalSales of 1325.
            sales += (decimal)report[Field.ValueRoomSales];
            sales += (decimal)report[Field.ValueLodgingPackages];
            sales += (decimal)report[Field.ValueAddOnPackages];
            sales += (decimal)report[Field.ValueExtras];
            report[Field.TotalSales] = sales;

            if (Dates[CurrentDataSet].EndDate.HasValue) {
                // Only EndDate is rewritten here; RangeEnd keeps the value the base class set.
                report[Field.Template.EndDate] = Dates[CurrentDataSet].EndDate.Value.ToShortDateString();
            }
        }
    }
    #endregion
}
