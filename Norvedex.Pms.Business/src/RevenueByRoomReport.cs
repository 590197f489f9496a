/*
 * Reports revenue, tax, cost, nights booked and occupancy per room per day, month or year.
 * GenerateSql builds one query that sums room line items per room and period and full-outer-joins
 * them with out-of-service counts for the same room and period. BeginGroup must run before a
 * period's Detail calls, since it sets the period's day count they read and adds it to a running
 * total. Detail computes each room's occupancy, while EndGroup and EndReport recompute period and
 * overall occupancy from booked nights, room count and day count. A server setting decides whether
 * out-of-service nights are removed from available nights.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using Norvedex.Common.HAPI;
using Norvedex.Pms.ImmediateJobs;
using System.Linq;

namespace Norvedex.Pms.Business
{
  public class RevenueByRoomReport : RevenueReportBase
  {
    /// <summary>
    /// All rooms; besides building the filter label, only its count is used, as the room count when
    /// there is no filter.
    /// </summary>
    private readonly RoomCollection _rooms;

    /// <summary>
    /// Room IDs the report is limited to; null or empty means every room.
    /// </summary>
    private readonly IList<double> _filteredOn;

    private readonly Int32 _roomCount;
    /// <summary>
    /// When true, out-of-service nights stay in the available nights instead of being subtracted.
    /// </summary>
    private readonly Boolean _useOutOfService;

    /// <summary>
    /// Day count of the current period, set in BeginGroup and read by Detail.
    /// </summary>
    private Int32 _daysInMonth;
    /// <summary>
    /// Sum of period day counts across groups, written to the report total.
    /// </summary>
    private Int32 _daysInMonthTotal;

    /// <summary>
    /// Defines the fields only; the data members keep their defaults.
    /// </summary>
    public RevenueByRoomReport()
    {
      DefineFields();
    }

    public RevenueByRoomReport(State state, RoomCollection allRooms, IList<Double> filter, DatePair[] dates, GroupBy groupBy)
      : base(state, dates, groupBy, BuildFilterString(allRooms, filter, "All Rooms"))
    {
      _rooms = allRooms;
      _useOutOfService = state.Server.RepSettingUseOutOfService;
      _filteredOn = filter;

      // Occupancy divides by this count, so it must match the rooms the query is limited to: every
      // room when the filter is null or empty, else one per filter entry.
      _roomCount = (_filteredOn == null || _filteredOn.Count == 0) ? _rooms.Count : _filteredOn.Count;

      DefineFields();
    }

    private void DefineFields()
    {
      DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Revenue_ByRoom));
      DefineFields(FieldType.Details, PopulationType.Selected, Field.RevenueDetail, Field.TaxCollectedDetail, Field.CostDetail, Field.RoomNightsOutofService);
      GroupDecimalAggregate(Field.RevenueSubTotal, Field.RevenueDetail);
      GroupDecimalAggregate(Field.TaxCollectedSubTotal, Field.TaxCollectedDetail);
      GroupDecimalAggregate(Field.CostSubTotal, Field.CostDetail);
      DefineFields(FieldType.Details, PopulationType.Selected, Field.Room.Name, Field.NumNightsBooked);

      // Occupancy and day count are computed in Detail rather than read from the query.
      DefineFields(FieldType.Details, PopulationType.Computed, Field.OccPercentDetail, Field.DaysInMonth);
      GroupFloatAggregate(Field.OccPercentSubTotal, Field.OccPercentDetail);
      GroupIntAggregate(Field.NumNightsBookedSubTotal, Field.NumNightsBooked);

      DefineField(FieldType.Group, PopulationType.Computed, Field.DaysInMonthSubTotal);

      //report footers
      ReportDecimalAggregate(Field.RevenueTotal, Field.RevenueDetail);
      ReportDecimalAggregate(Field.TotalTaxCollected, Field.TaxCollectedDetail);
      ReportDecimalAggregate(Field.TotalCost, Field.CostDetail);
      GroupIntAggregate(Field.RoomNightsOutofServiceSubTotal, Field.RoomNightsOutofService);
      ReportIntAggregate(Field.RoomNightsOutofServiceTotal, Field.RoomNightsOutofService);

      ReportFloatAggregate(Field.OccPercentTotal, Field.OccPercentDetail);
      ReportIntAggregate(Field.NumNightsBookedTotal, Field.NumNightsBooked);

      DefineField(FieldType.Report, PopulationType.Computed, Field.DaysInMonthTotal);
    }

    public override void SetReportLoggingInformation()
    {
      base.SetReportLoggingInformation();
      // Records the setting as True or False among the logged parameters.
      Parameters["UseOutOfService"] = _useOutOfService.ToString();
    }

    protected override String GenerateSql(List<DbParam> dbParams)
    {
      // Each entry's position is its index in the String.Format below, {0} through {17}, so
      // inserting or reordering entries requires renumbering the query.
      List<String> groupByOptions = new List<string>();
      var dateGrouping = CreateDateGroupBy(GroupBy);
      groupByOptions.Add(dateGrouping);

      groupByOptions.AddRange(new[]
      {
        Field.GroupHeaderTitle.DbColumn,
        Field.Room.Name.DbColumn,
        Field.NumNightsBooked.DbColumn,
        Field.RevenueDetail.DbColumn,
        Field.TaxCollectedDetail.DbColumn,
        Field.CostDetail.DbColumn
      });

      groupByOptions.Add(GetJoinForRecognitionOption());

      groupByOptions.Add(GetWhereForRecognitionOption("LI."));

      groupByOptions.Add(DateColumn);

      // Entry 10 limits rooms to the filter IDs in both subqueries; with no filter it is empty and
      // all rooms are included.
      groupByOptions.Add((_filteredOn != null && _filteredOn.Count > 0) ? " AND P.ID IN (" + _filteredOn.CommaSeparatedList() + ") " : "");
      // Entries 11 and 12 group and order the revenue subquery by period and room.
      groupByOptions.Add("GROUP BY " + dateGrouping + ", P.ID, P.Name ");

      groupByOptions.Add("ORDER BY CAST(" + dateGrouping + " AS DATETIME), P.Name ");

      // Entry 13 names the out-of-service count column.
      groupByOptions.Add(Field.RoomNightsOutofService.DbColumn);
      groupByOptions.Add(dateGrouping);
      // Entry 15 is the period expression of the out-of-service subquery; the join matches a row
      // only when it yields the same datetime as the revenue subquery's cast period.
      groupByOptions.Add(OccupancyGroupBy());
      // Entries 16 and 17 limit the nights booked count to the period of each S1 row; the subquery
      // reads the row's date through MIN, as it may use only the outer query's grouped values.
      groupByOptions.Add(OccupancyGroupBy().Replace("LI.Date", "LI2.Date"));
      groupByOptions.Add(OccupancyGroupBy().Replace("LI.Date", "MIN(LI.Date)"));

      // S1 sums amount, tax, and amount plus tax per room and period, with nights booked counted
      // by the correlated subquery, and S2 counts out-of-service line items per room and period.
      // The full outer join keeps periods found on only one side, taking date and room name from
      // whichever side exists and zero for missing counts and sums, so the Int32 casts in Detail
      // never meet a null.
      String query = String.Format(@"
SELECT
    ISNULL({3}, 0) AS {3},
    ISNULL(S1.{1}, S2.{1}) AS {1},
    ISNULL(S1.{2}, S2.{2}) AS {2},
    ISNULL({4}, 0) AS {4},
    ISNULL({5}, 0) AS {5},
    ISNULL({6}, 0) AS {6},
    ISNULL({13}, 0) AS {13}
  FROM
    (
    SELECT
      (
        SELECT
            COUNT(*)
          FROM
            LineItems LI2
          WHERE
              LI2.PAID = @PAID 
            AND
              LI2.ProductId = P.Id
            AND
              LI2.Status = @Active
            AND
              LI2.Type IN ( @Room )
            AND
              LI2.Date BETWEEN @FromDate AND @ToDate
            AND
              {17} = {16}
        ) AS {3},
        CAST ( {0} AS DATETIME ) AS {1},
        P.Name AS {2},
        P.ID AS RID,
        SUM(LI.Amount) AS {4}, SUM(LI.Tax) AS {5}, SUM(LI.Amount + LI.Tax) AS {6}
      FROM
          LineItems LI
        INNER JOIN
            Products P
          ON
            LI.ProductID = P.ID
        INNER JOIN
            Products PT
          ON
            P.ExtendedRateID = PT.ID {7}
      WHERE
          LI.PAID = @PAID
        AND
          LI.Status = @Active
        AND
          LI.Type = @Room
        AND
          {8}
          {10}
          {11}
    ) S1
  FULL OUTER JOIN
    (
    SELECT
      COUNT(*) AS {13},
      P.Name AS {2},
      P.ID AS RID,
      {15} as {1}
    FROM
        LineItems LI
      JOIN
          Products P
            ON P.ID = LI.ProductID
              AND P.Type = @Room
              AND P.Status =  @Active
      WHERE LI.PAID=@PAID AND LI.Date BETWEEN @FromDate AND @ToDate AND LI.Status = @Active and LI.Type = 'OutOfService' {10}
      GROUP BY
        P.Name, P.ID, {15}
    ) S2
  ON S1.RID = S2.RID AND S1.{1} = S2.{1}
  order by {1}, {2}
", groupByOptions.ToArray());

      return query;
    }

    /// <summary>
    /// Turns a line item date into its period: a yyyymmdd string for Day, the first day of its
    /// month for Month, and the first of January for Year. Any other grouping throws while the SQL
    /// is built.
    /// </summary>
    private String OccupancyGroupBy()
    {
      switch (GroupBy)
      {
        case GroupBy.Day:
          return "CONVERT(CHAR(8), LI.Date, 112)";
        case GroupBy.Month:
          return "CAST(CAST(MONTH(LI.Date) AS VARCHAR) + '/1/' + CAST(YEAR(LI.Date) AS VARCHAR) AS DATETIME)";
        case GroupBy.Year:
          return "CAST('1/1/' + CAST(YEAR(LI.Date) AS VARCHAR) AS DATETIME)";
        default:
          throw new NotImplementedException("The group by specified is not supported.");
      }
    }

    private Int32 CalculateDaysInMonth(DateTime currentDate)
    {
      // Year grouping counts the days of the year, other groupings the days of the month, with the
      // report's start and end dates passed along.
      return GroupBy == GroupBy.Year ? Lib.DaysInYear(currentDate, StartDate, EndDate) : Lib.DaysInMonth(currentDate, StartDate, EndDate);
    }

    public override void BeginGroup(Dictionary<ReportFieldDescriptor, Object> report, Dictionary<ReportFieldDescriptor, Object> group)
    {
      base.BeginGroup(report, group);

      // The group header holds the period date as text and is parsed invariantly.
      DateTime currentDate = group[Field.GroupHeaderTitle].ToString().ParseDateTimeInvariant();

      _daysInMonth = CalculateDaysInMonth(currentDate);
      // Accumulates over every group, giving the day total that EndReport divides by.
      _daysInMonthTotal += _daysInMonth;

      group[Field.DaysInMonthSubTotal] = _daysInMonth;
    }

    public override void Detail(Dictionary<ReportFieldDescriptor, Object> report, Dictionary<ReportFieldDescriptor, Object> group,
      Dictionary<ReportFieldDescriptor, Object> detail)
    {
      // Occupancy is nights booked over available nights for this room. For example, 18 booked in
      // a 30-day month with 3 out-of-service nights gives 18/27, about 66.67%, when those nights
      // are subtracted, and 60% when they are not; zero available nights gives 0.
      detail[Field.DaysInMonth] = _daysInMonth;
      Int32 checkDays;
      if (_useOutOfService)
        checkDays = _daysInMonth;
      else
        checkDays = _daysInMonth - (Int32)detail[Field.RoomNightsOutofService];
      detail[Field.OccPercentDetail] = checkDays == 0 ? 0F : (Int32)detail[Field.NumNightsBooked] / (Single)checkDays;
      // The base call comes after the computed values are set, so it receives them.
      base.Detail(report, group, detail);
    }

    public override String FormatField(ReportFieldDescriptor field, Object value)
    {
      // Occupancy values are Single fractions, and P2 shows them as percentages with two decimals.
      if (CollectionHelper.In(field, Field.OccPercentDetail, Field.OccPercentSubTotal, Field.OccPercentTotal))
        value = ((Single)value).ToString("P2");

      return base.FormatField(field, value);
    }

    public override void EndGroup(Dictionary<ReportFieldDescriptor, Object> report, Dictionary<ReportFieldDescriptor, Object> group)
    {
      base.EndGroup(report, group);

      // Period occupancy replaces whatever base.EndGroup left with booked nights over rooms times
      // days. For example, 10 rooms over 30 days with 210 booked gives 0.7, or 210/280 = 0.75 when
      // 20 out-of-service nights are subtracted.
      Int32 totalDays = (Int32)group[Field.DaysInMonthSubTotal];
      if (_useOutOfService)
      {
        group[Field.OccPercentSubTotal] = (Int32)group[Field.NumNightsBookedSubTotal] / (Single)(_roomCount * totalDays);
        return;
      }
      
      group[Field.OccPercentSubTotal] = (Int32)group[Field.NumNightsBookedSubTotal] / (Single)(_roomCount * totalDays - (Int32)group[Field.RoomNightsOutofServiceSubTotal]);
    }

    public override void EndReport(Dictionary<ReportFieldDescriptor, Object> report)
    {
      base.EndReport(report);

      // The running day total is stored first, then read back as the divisor.
      report[Field.DaysInMonthTotal] = _daysInMonthTotal;

      Int32 totalDays = (Int32)report[Field.DaysInMonthTotal];
      if (_useOutOfService)
      {
        
        // Same formula over the whole report; zero total days gives 0.
        report[Field.OccPercentTotal] = totalDays == 0 ? 0F : (Int32)report[Field.NumNightsBookedTotal] / (Single)(_roomCount * totalDays);
        return;
      }

      report[Field.OccPercentTotal] = totalDays == 0 ? 0F : (Int32)report[Field.NumNightsBookedTotal] / (Single)(_roomCount * totalDays  - (Int32)report[Field.RoomNightsOutofServiceTotal]);
    }
  }
}
