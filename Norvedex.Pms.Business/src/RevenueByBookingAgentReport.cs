/*
 * Produces a revenue report grouped by date bucket and by booking label. The label is the
 * invoice's TakenBy attribute, or a mapped BookedOn channel when TakenBy is empty, or 'Unassigned'
 * when both are empty. GenerateSql fills a numbered format list whose order fixes what each {n}
 * placeholder means. GetWhereForFilter turns the chosen labels into a HAVING clause with added
 * parameters, and GetFilterValues lists the labels to choose from. The three label CASE
 * expressions must stay identical for filtering to match.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
  public class RevenueByBookingAgentReport : RevenueByColumnReport
  {
    /// <summary>
    /// Shared by every instance and passed to the base constructor; GenerateSql reads the
    /// AttributeName, NumberOfSales and PercentSales column names from it.
    /// </summary>
    static readonly FieldDefinition Fields = new FieldDefinition (
      Field.TakenBy,
      Field.SourceNumSales,
      Field.SourceNumSalesSubTotal,
      Field.SourceNumSalesTotal,
      Field.SourcePercentSales,
      Field.SourcePercentSalesSubTotal,
      Field.SourcePercentSalesTotal);

    /// <summary>
    /// Both constructors call DefineFields, so the nights field and its aggregates exist however
    /// the report is created.
    /// </summary>
    public RevenueByBookingAgentReport ( ) : base ( TemplateType.Report_Revenue_ByBookingAgent.GetValue ()!, Fields )
    {
      DefineFields ();
    }


    public RevenueByBookingAgentReport ( State state, List<string> filter, DatePair[] dates, GroupBy groupBy ) : base ( state, filter, dates, groupBy, "BookedOn", "All Sources", TemplateType.Report_Revenue_ByBookingAgent.GetValue ()!, Fields )
    {
      DefineFields ();
    }


    /// <summary>
    /// Adds NumNightsBooked as a selected detail field, then a per-group and a whole-report integer
    /// sum, both naming that detail field as their source.
    /// </summary>
    void DefineFields ()
    {
      DefineFields ( FieldType.Details, PopulationType.Selected, Field.NumNightsBooked );
      GroupIntAggregate ( Field.NumNightsBookedSubTotal, Field.NumNightsBooked );
      ReportIntAggregate ( Field.NumNightsBookedTotal, Field.NumNightsBooked );
    }


    protected override string GenerateSql ( List<DbParam> dbParams )
    {
      var items = new List<string> ();

      // Item order sets the placeholder numbers: 0 date bucket expression, 1 header title column,
      // 2 label column, 3 sales count, 4 percent column, 5 revenue, 6 recognition condition, 7
      // filter HAVING, 8 nights column. Inserting an item shifts every later placeholder.
      string dateGroupBySql = CreateDateGroupBy ( GroupBy );
      items.Add ( dateGroupBySql );
      items.AddRange ( new string [] { Field.GroupHeaderTitle.DbColumn, Fields.AttributeName.DbColumn, Fields.NumberOfSales.DbColumn, Fields.PercentSales.DbColumn, Field.RevenueDetail.DbColumn } );

      // The LI. prefix must match the LineItems alias used in both subqueries, where this
      // condition is placed as {6}.
      items.Add ( GetWhereForRecognitionOption ( "LI." ) );
      // May be empty; it also appends @FilterN parameters to dbParams, which must be sent along
      // with this SQL.
      items.Add ( GetWhereForFilter ( dbParams ) );

      items.Add ( Field.NumNightsBooked.DbColumn );

      // The innermost query yields one row per invoice per date bucket and label, holding its
      // line-item revenue and a count of active Room or Discount lines. The middle query counts
      // those rows as sales and sums nights and revenue per bucket and label. Totals sums revenue
      // over all labels for each bucket under the {4} name, and the inner join on the bucket
      // attaches that total to every label row.
      string sql = string.Format ( @"SELECT
    MainData.*,
    Totals.{4}
  FROM
    (
    SELECT
        {1}, {2}, COUNT(*) AS {3}, SUM({8}) AS {8}, SUM({5}) AS {5}
      FROM
        (
        SELECT
            CAST({0} AS DATETIME) as {1},
            (
            CASE
              WHEN (ISNULL(MAT.StringValue, '') = '' AND ISNULL(MAB.StringValue, '') = '') THEN 'Unassigned'
              WHEN (ISNULL(MAT.StringValue, '') = '') THEN
                  (
                  CASE ISNULL (MAB.StringValue, '')
                     WHEN 'EvdaRiaNetRate'       THEN 'Bed&Breakfast.com'
                     WHEN 'BookingEngine'      THEN 'Booking Engine'
                     WHEN 'AvailabilityOnline' THEN 'Availability Online'
                     WHEN 'BedandBreakfast'    THEN 'Bed&Breakfast.com'
                     ELSE                            ISNULL ( MAB.StringValue, '')
                 END
                 )
              ELSE ISNULL ( MAT.StringValue, '')
              END
            ) as {2},
            COUNT(LI2.ID) as {8}, I.ID as invoiceID, SUM(LI.Amount) as {5}
          FROM Invoices as I
            LEFT JOIN MetaAttributes as MAT
              ON I.ID = MAT.RecordID AND MAT.Category = 'Invoices' AND MAT.Name = 'TakenBy'
            LEFT JOIN MetaAttributes as MAB
              ON I.ID = MAB.RecordID AND MAB.Category = 'Invoices' AND MAB.Name = 'BookedOn'
            INNER JOIN LineItems as LI
              ON I.ID = LI.InvoiceID
             RIGHT OUTER JOIN LineItems as LI2
              ON LI2.Type IN ('Room','Discount') AND LI2.Status = 'Active' AND LI.ID = LI2.ID
          WHERE I.PAID = @PAID AND I.Status <> 'Deleted' AND LI.Status = 'Active' AND LI.Type <> 'OutOfService' AND {6}
          GROUP BY {0}, ISNULL (MAT.StringValue, ''), ISNULL (MAB.StringValue, ''), I.ID {7}
         ) MainQuery
      GROUP BY {1}, {2}
    ) as MainData
  INNER JOIN
    (
    SELECT
        {0} AS {1},
        SUM (LI.Amount) AS {4}
      FROM Invoices AS I
        INNER JOIN LineItems AS LI
          ON I.ID = LI.InvoiceID
      WHERE I.PAID=@PAID AND I.Status <> 'Deleted' AND LI.Status = 'Active' AND I.Type <> 'OutOfService' AND {6}
      GROUP BY {0}
    ) AS Totals
    ON MainData.{1} = Totals.{1}
  ORDER BY MainData.{1}, {2}", items.ToArray ( ) );
      return sql;
    }


    /// <summary>
    /// The CASE here must produce the same labels as the one in GenerateSql and GetFilterValues, or
    /// filter values will not match any group. It maps 'BedandBreakfast' to the same label that
    /// GenerateSql shows.
    /// </summary>
    private string GetWhereForFilter ( List<DbParam> dbParams )
    {
      var filters = Filter;
      var s = new StringBuilder ( );
      // With no filter an empty string is returned, so {7} adds nothing and every label is kept.
      if ( filters != null && filters.Count > 0 )
      {
        s.Append (
@"
                    HAVING (CASE
                      WHEN (ISNULL(MAT.StringValue, '') = '' AND ISNULL(MAB.StringValue, '') = '') THEN 'Unassigned'
                      WHEN (ISNULL(MAT.StringValue, '') = '') THEN 
                        (CASE ISNULL(MAB.StringValue, '')
                        WHEN 'EvdaRiaNetRate' THEN 'Bed&Breakfast.com'
                        WHEN 'BookingEngine' THEN 'Booking Engine'
                        WHEN 'AvailabilityOnline' THEN 'Availability Online'
                        WHEN 'BedandBreakfast' THEN 'Bed&Breakfast.com'
                        ELSE ISNULL(MAB.StringValue, '') END)
                      ELSE ISNULL(MAT.StringValue, '') END) IN (" );

        // Each label gets its own parameter: for ['Booking Engine', 'Unassigned'] the clause ends
        // IN (@Filter0, @Filter1) and two parameters are added.
        for ( int i = 0; i < filters.Count; i++ )
        {
          if ( i != 0 )
            s.Append ( ", " );
          // Names depend only on the index, so a second call with the same dbParams would add the
          // same names again.
          var paramName = "@Filter" + i.ToString ();
          s.Append ( paramName );
          var p = DbParam.StringIn ( paramName, filters [ i ] );
          dbParams.Add ( p );
        }
        s.Append ( ")" );
      }

      return s.ToString ( );
    }


    /// <summary>
    /// Lists every distinct agent or channel label in the data, for choosing filter values. It maps
    /// 'BedandBreakfast' to 'Bed&amp;Breakfast.com' as GenerateSql and GetWhereForFilter do.
    /// </summary>
    public static List<string> GetFilterValues ()
    {
      // Reads every invoice with no paid, status or date condition, so the list can include labels
      // the report itself shows no rows for; DISTINCT removes repeats.
      DataTable dt = ClientBusinessProcess.FreeQuery ( @"
                SELECT DISTINCT (CASE
                  WHEN (ISNULL(MAT.StringValue, '') = '' AND ISNULL(MAB.StringValue, '') = '') THEN 'Unassigned'
                  WHEN (ISNULL(MAT.StringValue, '') = '') THEN 
                    (CASE ISNULL(MAB.StringValue, '')
                    WHEN 'EvdaRiaNetRate' THEN 'Bed&Breakfast.com'
                    WHEN 'BookingEngine' THEN 'Booking Engine'
                    WHEN 'AvailabilityOnline' THEN 'Availability Online'
                    WHEN 'BedandBreakfast' THEN 'Bed&Breakfast.com'
                    ELSE ISNULL(MAB.StringValue, '') END)
                  ELSE ISNULL(MAT.StringValue, '') END) as TakenBy
                FROM ((Invoices as I LEFT JOIN MetaAttributes as MAT ON I.ID = MAT.RecordID AND MAT.Category = 'Invoices' AND MAT.Name = 'TakenBy')
                  LEFT JOIN MetaAttributes as MAB ON I.ID = MAB.RecordID AND MAB.Category = 'Invoices' AND MAB.Name = 'BookedOn')" );

      var items = new List<string> ();

      // Column 0 is the single label column produced by the CASE.
      foreach ( DataRow row in dt.Rows )
        items.Add ( row [ 0 ].ToString () );

      return items;
    }


    /// <summary>
    /// Fixed at false for this report; the base class decides what that setting affects.
    /// </summary>
    protected override bool CountRetailSales => false;
  }
}
