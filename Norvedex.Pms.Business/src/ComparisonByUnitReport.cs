/*
 * Builds a per-room occupancy and revenue report with one data set for each date range in Dates,
 * and each data set can carry its own booked-by cutoff date. GetData runs one query per range and
 * records each range's room count in _counts. Detail and EndGroup then derive occupancy
 * percentages and average rates from the queried nights, revenue and out-of-service counts, using
 * CurrentDataSet to pick the matching range, cutoff and room count. The group header is filled
 * from the range and the cutoff date.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    public class ComparisonByUnitReport : PmsReportBase
    {
        /// <summary>
        /// _byDates and _counts each hold one slot per data set and are indexed by CurrentDataSet.
        /// </summary>
        readonly DateTime?[] _byDates;
        readonly bool _useOutOfService;

        readonly int[] _counts;

        public ComparisonByUnitReport()
        {
            DefineFields();
        }

        public ComparisonByUnitReport(Business.State state, DateTime? book1Date, DateTime? book2Date, DatePair[] dates)
            : base(state, dates)
        {
            _useOutOfService = state.Server.RepSettingUseOutOfService;
            _byDates = new DateTime?[2];
            _byDates[0] = book1Date;
            _byDates[1] = book2Date;
            _counts = new int[2];

            DefineFields();
        }

        private void DefineFields()
        {
            // The group fields are computed in EndGroup, the selected detail fields come from the
            // query column aliases, and the aggregate calls sum detail values into group subtotals
            // and report totals.
            DefineFrameworkField(Field.Template.Description, TemplateType.Report_Comparison_ByUnit.GetValue());

            DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
            DefineField(FieldType.Group, PopulationType.Computed, Field.Template.DateRange);
            DefineField(FieldType.Group, PopulationType.Computed, Field.Template.BookFront);
            DefineField(FieldType.Group, PopulationType.Computed, Field.Template.BookByDate);
            DefineField(FieldType.Group, PopulationType.Computed, Field.Template.BookBack);
            DefineField(FieldType.Group, PopulationType.Computed, Field.Template.RangeEnd);


            DefineFields(FieldType.Details, PopulationType.Selected, Field.Room.Name, Field.NumNightsBooked, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail, Field.RoomNightsOutofService);
            DefineFields(FieldType.Details, PopulationType.Computed, Field.OccPercentDetail, Field.AverageRateDetail);
            DefineFields(FieldType.Group, PopulationType.Computed, Field.NumNightsBookedSubTotal, Field.RevenueSubTotal, Field.TaxCollectedSubTotal, Field.RevenueSubTotal, Field.RoomNightsOutofServiceSubTotal, Field.OccPercentSubTotal, Field.AverageRateSubTotal);
            DefineFields(FieldType.Report, PopulationType.Computed, Field.NumNightsBookedTotal, Field.RevenueTotal, Field.TaxCollectedTotal, Field.CostSubTotal, Field.RoomNightsOutofServiceTotal, Field.OccPercentTotal, Field.AverageRateTotal);


            GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);
            GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
            GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
            GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);
            GroupIntAggregate(Field.RoomNightsOutofServiceSubTotal, Field.RoomNightsOutofService);
            ReportIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBooked);
            ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
            ReportDecimalAggregate(Field.TaxCollectedTotal, Field.TaxCollectedDetail);
            ReportDecimalAggregate(Field.CostTotal, Field.CostDetail);
            ReportIntAggregate(Field.RoomNightsOutofServiceTotal, Field.RoomNightsOutofService);
        }

        public override void SetReportLoggingInformation()
        {
            base.SetReportLoggingInformation();
            // A null by-date converts to an empty string here, because Nullable ToString returns
            // "" when there is no value.
            Parameters["ByDates0"] = _byDates[0].ToString();
            Parameters["ByDates1"] = _byDates[1].ToString();
            Parameters["UseOutOfService"] = _useOutOfService.ToString();
        }

        public override DataTable[] GetData(object parameter)
        {
            var results = new List<DataTable>();

            for (CurrentDataSet = 0; CurrentDataSet < Dates.Length; CurrentDataSet++)
            {
                DateTime? byDate = _byDates[CurrentDataSet];
                // Starts from the active room products and left-joins their summed room line items
                // for the range, leaving out deleted and cancelled items. COALESCE gives rooms
                // with no bookings zeros instead of dropping them. When a cutoff is set, only line
                // items whose invoice's earliest EntityHistory entry is at or before @ByDate are
                // counted.
                string sql = string.Format
                    (@"SELECT
    1 AS {0}, P.Name AS {1}, COALESCE (L.Amount, 0) AS {2}, COALESCE (L.Tax, 0) AS {3}, COALESCE (L.Total, 0) AS {4}, COALESCE (L.NightsBooked, 0) AS {5},
    (
    SELECT
        COUNT(*)
      FROM
        LineItems
      WHERE
        PAID=@PAID AND
          Type = @OutOfService
        AND Date BETWEEN @FromDate AND @ToDate
        AND ProductID = P.ID
        AND Status NOT IN (@Deleted, @Cancelled)
    ) AS {6}
  FROM
    (
    SELECT
        PR.ID,
        PR.Name
      FROM
        Products PR
      WHERE
        PR.PAID = @PAID AND
          PR.Status = @Active
        AND PR.Type = @Room
    ) P
  LEFT JOIN
    (
    SELECT
        LI.ProductID,
        COUNT (*) AS NightsBooked,
        SUM (LI.Amount) AS Amount,
        SUM (LI.Tax) AS Tax,
        SUM (LI.Amount + LI.Tax) AS Total
      FROM
          LineItems LI
      WHERE LI.PAID=@PAID AND  
        LI.Date BETWEEN @FromDate AND @ToDate
          AND LI.Status NOT IN (@Deleted ,@Cancelled)
          AND LI.Type = @Room
{7}
      GROUP BY LI.ProductID
    ) L
    ON P.ID = L.ProductId
  ORDER BY P.Name",
                    Field.GroupHeaderTitle, Field.Room.Name, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail, Field.NumNightsBooked, Field.RoomNightsOutofService,
                    byDate == null ? "" : "AND (Select MIn(LocalTime) from EntityHistory E where E.RecordID=LI.InvoiceID and E.TableName='Invoices') <= @ByDate");

                // @ToDate is the end of EndDate's day, so BETWEEN covers the whole last day.
                // @ByDate is always bound, but DateTime.Now is only a filler because the cutoff
                // clause is left out when byDate is null.
                var sqlString = ClientBusinessProcess.FreeQuery(sql, Timeout, Norvedex.Common.Data.DbParam.StringIn("@Active", LineItem.LineItemStatus.Active), DbParam.StringIn("@Deleted", LineItem.LineItemStatus.Deleted), DbParam.StringIn("@Cancelled", LineItem.LineItemStatus.Cancelled), DbParam.StringIn("@Room", LineItem.LineItemType.Room), DbParam.StringIn("@OutOfService", LineItem.LineItemType.OutOfService), DbParam.DateTimeIn("@FromDate", StartDate.Date), DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)), DbParam.IntegerIn("@PAID", Property.PortalAccountID), DbParam.DateTimeIn("@ByDate", byDate == null ? DateTime.Now : GetEndOfDay(byDate.Value)));

                results.Add(sqlString);

                // The row count equals the number of active rooms, because each room appears once.
                // EndGroup uses it to turn the range length into total room-nights.
                _counts[CurrentDataSet] = sqlString.Rows.Count;
            }
            // Resets the index once every range is loaded, so CurrentDataSet no longer points at a
            // data set after this method returns.
            CurrentDataSet = -1;
            return results.ToArray();
        }

        public override void Detail(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail)
        {
            base.Detail(report, group, detail);

            // The range is inclusive: StartDate Jan 1 and EndDate Jan 10 give 9 + 1 = 10 nights.
            int days = (EndDate - StartDate).Days + 1;
            // When _useOutOfService is false, out-of-service nights are removed from the available
            // nights. For example, with 10 nights, 2 out of service and 6 booked, the room shows 6
            // / 8 = 75.0 %.
            if(!_useOutOfService)
                days = days - (int)detail[Field.RoomNightsOutofService];
            detail[Field.OccPercentDetail] = string.Format("{0:F1} %", days == 0 ? 0 : (100d * (int)detail[Field.NumNightsBooked] / days));
            // Average rate is revenue per booked night, so 600 over 6 nights gives 100. A room
            // with zero booked nights gets 0 instead of dividing by zero.
            detail[Field.AverageRateDetail] = (int)detail[Field.NumNightsBooked] == 0 ? 0m : ((decimal)detail[Field.RevenueDetail] / (int)detail[Field.NumNightsBooked]);
        }

        public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
        {
            base.EndGroup(report, group);

            // Capacity is nights times rooms in this data set: 10 nights with 5 rooms gives 50. If
            // 4 out-of-service nights are subtracted and 23 nights are booked, occupancy is 23 /
            // 46 = 50.0 %.
            int days = ((EndDate - StartDate).Days + 1) * _counts[CurrentDataSet];
            if(!_useOutOfService)
                days = days - (int)group[Field.RoomNightsOutofServiceSubTotal];
            group[Field.OccPercentSubTotal] = string.Format("{0:F1} %", days == 0 ? 0 : (100d * (int)group[Field.NumNightsBookedSubTotal] / days));
            group[Field.AverageRateSubTotal] = (int)group[Field.NumNightsBookedSubTotal] == 0 ? 0m : ((decimal)group[Field.RevenueSubTotal] / (int)group[Field.NumNightsBookedSubTotal]);

            group[Field.Template.DateRange] = Dates[CurrentDataSet].ToString();
            // Without a cutoff date for this data set, the "Booked By <date> for" header parts are
            // blanked. Otherwise they read, for example, "Booked By 3/1/2020 for" ahead of the
            // date range.
            if (_byDates == null || _byDates.Length <= CurrentDataSet || _byDates[CurrentDataSet] == null)
            {
                group[Field.Template.BookFront] = "";
                group[Field.Template.BookByDate] = "";
                group[Field.Template.BookBack] = "";
            }
            else
            {
                group[Field.Template.BookFront] = "Booked By";
                group[Field.Template.BookByDate] = _byDates[CurrentDataSet].Value.ToShortDateString();
                group[Field.Template.BookBack] = "for";
            }
        }
    }
}
