/*
 * Builds an occupancy report per room, grouped by month or by year, for each requested date pair.
 * GetData runs one SQL query per pair. The query joins booked nights and revenue with
 * out-of-service nights for each room and period. AddRowsForMissingRooms then adds zero rows for
 * selected rooms with no activity in a period and re-sorts the table. Detail adds each row's
 * in-service days to two counters, which EndGroup and EndReport turn into subtotal and total
 * figures and then reset, so those callbacks must follow the rows they summarize. Occupancy is
 * booked nights over in-service days, and average rate is revenue over booked nights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business.Reporting
{
	public class OccupancyReport : PmsReportBase
	{
		#region Private/Static Members
		private readonly GroupBy _groupBy;
		/// <summary>
		/// Selected room IDs as doubles, matching the FLOAT ID column the query returns. They are
		/// used in the SQL IN list, to find rooms with no rows in a period, and for the Filter
		/// text.
		/// </summary>
		private readonly IList<double> _roomIds;
		private readonly ManagementType _roomType;
		private readonly ManagementType _rateType;
		private readonly StateToken _stateToken;
		/// <summary>
		/// Loaded in AddRowsForMissingRooms, and loaded in EndReport if it is still null there.
		/// </summary>
		private RoomCollection _allRooms;
		private readonly bool _useOutOfService;
		/// <summary>
		/// In-service days summed over a group's rows by Detail; EndGroup turns them into subtotals
		/// and resets the value to 0.
		/// </summary>
		private int _groupDaysInService;
		/// <summary>
		/// The same sum over the whole report; EndReport raises it to a floor, uses it, and resets
		/// it to 0.
		/// </summary>
		private int _reportDaysInService;
		#endregion

		#region Constructors
		/// <summary>
		/// Only defines fields, so every readonly setting keeps its default value.
		/// </summary>
		public OccupancyReport()
		{
			DefineFields();
		}
		public OccupancyReport( State state, IList<double> roomIds, DatePair[] dates, GroupBy groupBy )
			: base( state, dates )
		{
			_stateToken = state.Token;
			_groupBy = groupBy;
			_roomIds = roomIds;
			// The room and rate management types pick the room sort column in
			// AddRowsForMissingRooms.
			_roomType = state.Server.RoomManagementType;
			_rateType = state.Server.RateManagementType;
			_useOutOfService = state.Server.RepSettingUseOutOfService;
			DefineFields();
		}
		#endregion

		#region Public/internal Methods
		/// <summary>
		/// Registers report, group and detail fields. Selected detail fields match the columns
		/// GetData returns, while Computed ones are filled in by Detail, EndGroup, BeginReport and
		/// EndReport. The aggregates sum detail fields into group subtotals and report totals.
		/// </summary>
		private void DefineFields()
		{
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Occupancy_Occupancy.GetName() );
			DefineFrameworkField( Field.Template.GroupBy, _groupBy.ToString() );

			DefineField( FieldType.Report, PopulationType.Computed, Field.Template.Filter );
			DefineField( FieldType.Report, PopulationType.Computed, Field.OccPercentTotal );
			DefineField( FieldType.Report, PopulationType.Computed, Field.NumNightsAverageTotal );
			DefineField( FieldType.Report, PopulationType.Computed, Field.AverageRateTotal );

			DefineField( FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle );
			DefineField( FieldType.Group, PopulationType.Computed, Field.AverageRateSubTotal );
			DefineField( FieldType.Group, PopulationType.Computed, Field.OccPercentSubTotal );
			DefineField( FieldType.Group, PopulationType.Computed, Field.NumNightsAverageSubTotal );

			DefineFields( FieldType.Details, PopulationType.Selected, Field.Room.Name, Field.Room.Abbreviation, Field.Room.RoomType, Field.RevenueDetail, Field.NumNightsBooked, Field.RoomNightsOutofService );
			DefineFields( FieldType.Details, PopulationType.Computed, Field.AverageRateDetail, Field.OccPercentDetail, Field.NumNightsAverage, Field.DaysInMonth );

			DefineField( FieldType.Report, PopulationType.Computed, Field.DaysInMonthTotal );
			GroupIntAggregate( Field.DaysInMonthSubTotal, Field.DaysInMonth );
			GroupIntAggregate( Field.RoomNightsOutofServiceSubTotal, Field.RoomNightsOutofService );
			ReportIntAggregate( Field.RoomNightsOutofServiceTotal, Field.RoomNightsOutofService );

			GroupDecimalAggregate( Field.RevenueSubTotal, Field.RevenueDetail );
			// The report-wide revenue total is kept under CostDetail; EndReport divides it by
			// NumNightsBookedTotal to get the average rate.
			ReportDecimalAggregate( Field.CostDetail, Field.RevenueDetail );

			GroupIntAggregate( Field.NumNightsBookedSubTotal, Field.NumNightsBooked );
			ReportIntAggregate( Field.NumNightsBookedTotal, Field.NumNightsBooked );

			DefineField( FieldType.Report, PopulationType.Computed, Field.Template.DateRange );
			// Records in the template whether out-of-service nights are included, taken from the
			// server setting.
			DefineFrameworkField( Field.Template.OutOfServiceSetting, _useOutOfService ? "include" : "not include" );
		}
		/// <summary>
		/// Adds this report's filter settings to the base logging parameters, with the room IDs as
		/// a comma-separated list.
		/// </summary>
		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters["GroupBy"] = _groupBy.ToString();
			Parameters["RoomIds"] = Str.CommaSeparatedList( _roomIds );
			Parameters["RoomType"] = _roomType.ToString();
			Parameters["RateType"] = _rateType.ToString();
			Parameters["UseOutOfService"] = _useOutOfService.ToString();
		}

		/// <summary>
		/// Returns one DataTable per entry in Dates, advancing CurrentDataSet through them and
		/// leaving it at -1 afterward.
		/// </summary>
		public override DataTable[] GetData( Object parameter )
		{
			List<DataTable> dataTables = new List<DataTable>();

			CurrentDataSet = 0;
			while( CurrentDataSet < Dates.Length )
			{
				// S1 sums revenue and counts active line items per room and period on invoices in
				// the listed statuses, taking the earliest date as MainSort. S2 counts active
				// out-of-service line items per room and period. The full outer join on ID and
				// period keeps rooms that appear on only one side. ISNULL takes the key columns
				// from whichever side matched and zero-fills the counts, and a row with no
				// bookings gets @FromDate as MainSort. ID is cast to FLOAT so it reads back as a
				// double.
				string query = @"
SELECT 
    CAST(ISNULL(S1.{1}, S2.{1}) AS DATETIME) AS {1}, 
    ISNULL(S1.{2}, S2.{2}) AS {2}, 
    ISNULL(S1.{3}, S2.{3}) AS {3}, 
    ISNULL(S1.ID, S2.ID) AS ID, 
    ISNULL(S1.{4}, S2.{4}) AS {4}, 
    ISNULL({5}, 0) AS {5}, 
    ISNULL({6}, 0) AS {6}, 
    ISNULL(MainSort, @FromDate) AS MainSort, 
    ISNULL({7}, 0) AS {7}
  FROM
    (
    SELECT 
        {0} AS {1},
        P.Name AS {2},
        P.Code AS {3},
        CAST(P.ID AS FLOAT) AS ID,
        PT.Name AS {4},
        SUM( LI.Amount ) AS {5},
        COUNT(*) AS {6},
        MIN( LI.Date ) AS MainSort
      FROM
          LineItems LI
        JOIN
          Products P 
            ON P.ID = LI.ProductID
              AND P.Type = @Room
              AND P.Status = @Active
              AND P.ID in( " + _roomIds.CommaSeparatedList() + @" )
        JOIN
          Products PT
            ON P.ExtendedRateID = PT.ID
        JOIN
          Containers C
            ON LI.ContainerID = C.ID
        JOIN
          Invoices I
            ON C.InvoiceID = I.ID
              AND I.Status IN ( 'CheckedIn', 'Confirmed', 'Pending', 'CheckedOut' )                 
        WHERE 
            LI.Date BETWEEN @FromDate AND @ToDate
          AND
            LI.Status = 'Active'
        GROUP BY 
          {0}, CAST(P.ID AS FLOAT), P.Name, P.Code, PT.Name
     ) S1
  FULL OUTER JOIN
    (
    SELECT
      COUNT(*) AS {7},
      P.Name AS {2},
      P.Code AS {3},
      PT.Name AS {4},
      CAST(P.ID AS FLOAT) AS ID,
      {0} As {1}
    FROM
        LineItems LI
      JOIN
          Products P
            ON P.ID = LI.ProductID
              AND P.Type = @Room
              AND P.Status =  @Active
              AND P.ID in( " + _roomIds.CommaSeparatedList() + @" )
      JOIN
        Products PT
          ON P.ExtendedRateID = PT.ID
      WHERE LI.Date BETWEEN @FromDate AND @ToDate AND LI.Status = 'Active' and LI.Type = 'OutOfService'
      GROUP BY
        P.Name, P.Code, CAST(P.ID AS FLOAT), PT.Name, {0}
    ) S2
    ON S1.ID = S2.ID and S1.{1} = S2.{1}
    ORDER BY 1, {2}";

				// {0} is the period key: for Month it is '3/1/' plus the year for any March date,
				// and for Year it is '1/1/' plus the year. The outer query casts it to DATETIME
				// under the group header column, then orders by it and by room name. {1} to {7}
				// are the report's column names.
				string finalQuery = string.Format( query,
				                                   _groupBy == GroupBy.Month
				                                   	? "CAST(MONTH(LI.Date) AS VARCHAR) + '/1/' + CAST(YEAR(LI.Date) AS VARCHAR)"
				                                   	: "'1/1/' + CAST(YEAR(LI.Date) AS VARCHAR)",
				                                   Field.GroupHeaderTitle.DbColumn, //values for strings that will be replaced 
				                                   Field.Room.Name.DbColumn,
				                                   Field.Room.Abbreviation.DbColumn,
				                                   Field.Room.RoomType.DbColumn,
				                                   Field.RevenueDetail.DbColumn,
				                                   Field.NumNightsBooked.DbColumn,
				                                   Field.RoomNightsOutofService.DbColumn,
				                                   ( _roomType == ManagementType.ByRoom &&
				                                     _rateType == ManagementType.ByRoomType
				                                   	? "2"
				                                   	: "3" ) );

				// ToDate is pushed to the end of EndDate's day so BETWEEN takes in line items on
				// the last day, and FromDate is cut to midnight.
				DataTable dataTable = ClientBusinessProcess.FreeQuery( finalQuery, Timeout,
				                                                         DbParam.StringIn( "@Active", LineItem.LineItemStatus.Active ),
				                                                         DbParam.StringIn( "@Room", LineItem.LineItemType.Room ),
				                                                         DbParam.DateTimeIn( "@FromDate", StartDate.Date ),
				                                                         DbParam.DateTimeIn( "@ToDate", GetEndOfDay( EndDate ) ) );
				Log.Debug( "Found :" + dataTable.Rows.Count + " records." );
				dataTable = AddRowsForMissingRooms( dataTable );
				dataTables.Add( dataTable );

				CurrentDataSet++;
			}

			CurrentDataSet = -1;

			return dataTables.ToArray();
		}

		/// <summary>
		/// Within each period group found in the table, adds a zero-valued row for every selected
		/// room that has no row there, sets MainSort to the period's start, and returns a new table
		/// sorted by period and room. An empty table is returned unchanged, so a date pair with no
		/// activity gets no zero rows, and a period with no rows at all gets no group.
		/// </summary>
		private DataTable AddRowsForMissingRooms( DataTable table )
		{
			if( table.Rows.Count == 0 )
				return table;

			// Lets the loop below overwrite MainSort.
			table.Columns[ "MainSort" ].ReadOnly = false;
			_allRooms = RoomCollection.Get( _stateToken );

			//analyze grouping
			List<int> groupingIndexes = ReportEngine.AnalyzeDataTable( table, this );

			//split table in groups
			List<List<object>> groups = CollectionHelper.SplitListByIndexes( table.Rows, groupingIndexes );

			//add any missing ids that have 0 sales to the datatable
			foreach( List<object> group in groups )
			{
				// A fresh copy of the selected IDs for each group; IDs seen in the group are
				// removed, and any left over get zero rows.
				List<double> ids = new List<double>();

				foreach( double id in _roomIds )
					ids.Add( id );

				foreach( DataRow row in group )
				{
					// Every row in a group takes the period start derived from the first row's
					// period key, so rows sort and group together.
					DateTime dateTime = Str.ParseDateTimeInvariant( ( ( DataRow ) group[ 0 ] )[ Field.GroupHeaderTitle.DbColumn ].ToString() );
					row[ "MainSort" ] = _groupBy == GroupBy.Month
					                    	? Lib.GetThisMonthStart( dateTime )
					                    	: Lib.GetThisYearStart( dateTime );
					// The FLOAT ID unboxes as a double, so it compares with the entries of
					// _roomIds.
					double currentId = ( double ) ( row[ "ID" ] );
					if( ids.Contains( currentId ) == true )
					{
						ids.Remove( currentId );
					}
				}

				string monthString = ( ( DataRow ) group[ 0 ] )[ Field.GroupHeaderTitle.DbColumn ].ToString();
				DateTime monthDate = Convert.ToDateTime( monthString ).Date;
				Lib.GetEndOfDay( _groupBy == GroupBy.Month ? Lib.GetThisMonthEnd( monthDate ) : Lib.GetThisYearEnd( monthDate ) );

				foreach( double id in ids )
				{
					// Builds a row for a room missing from this period. It copies the period key
					// from the group's first row, names the room from _allRooms and its product
					// type, and sets revenue, nights booked and out-of-service nights to zero.
					DataRow row = table.NewRow();

					string currentMonthString = ( ( DataRow ) group[ 0 ] )[ Field.GroupHeaderTitle.DbColumn ].ToString();
					Room room = _allRooms.GetByID( id );
					row[ Field.GroupHeaderTitle.DbColumn ] = currentMonthString;
					row[ Field.Room.Name.DbColumn ] = room.Name;
					row[ Field.Room.Abbreviation.DbColumn ] = room.Code;
					row[ Field.Room.RoomType.DbColumn ] = ProductType.Get( room.ProductTypeID ).Name;
					row[ Field.RevenueDetail.DbColumn ] = new decimal( 0 );
					row[ Field.NumNightsBooked.DbColumn ] = 0;
					row[ Field.RoomNightsOutofService.DbColumn ] = 0;

					// The group's first row already had MainSort set to the period start above, so
					// the new row gets that same start.
					DateTime dateTime = ( DateTime ) ( ( DataRow ) group[ 0 ] )[ "MainSort" ];
					row[ "MainSort" ] = _groupBy == GroupBy.Month
					                    	? Lib.GetThisMonthStart( dateTime )
					                    	: Lib.GetThisYearStart( dateTime );

					table.Rows.Add( row );
				}
			}

			//resort the datatable
			string sorting = Field.GroupHeaderTitle.DbColumn + " ASC, " + ( ( _roomType == ManagementType.ByRoom &&
			                                                                  _rateType == ManagementType.ByRoomType )
			                                                                	? Field.Room.Name.DbColumn
			                                                                	: Field.Room.Abbreviation.DbColumn ) +
			                 " ASC";
			// Appended rows sit at the end of the table, so rows are re-sorted by period and then
			// by room. Room name is used when rooms are managed by room and rates by room type,
			// otherwise abbreviation. The sorted rows are copied in order into a clone with the
			// same schema.
			DataRow[] sortedRows = table.Select( "", sorting );

			DataTable newTable = table.Clone();
			foreach( DataRow row in sortedRows )
				newTable.ImportRow( row );

			return newTable;
		}

		/// <summary>
		/// Derives per-row figures from the row's period: the days counted for it, in-service days,
		/// occupancy and average rate. Example with the setting off: 31 days and 3 out-of-service
		/// nights give 28 in-service days. Then 14 booked nights give 0.5 occupancy, and revenue of
		/// 1400 gives an average rate of 100.
		/// </summary>
		public override void Detail( Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail )
		{
			DateTime month = Str.ParseDateTimeInvariant( group[ Field.GroupHeaderTitle ].ToString() );

			detail[ Field.DaysInMonth ] = _groupBy == GroupBy.Year
			                              	? Lib.DaysInYear( month, StartDate, EndDate )
			                              	: Lib.DaysInMonth( month, StartDate, EndDate );

			int daysInService;
			if( _useOutOfService )
			{
				// With the setting on, every counted day of the period is in service.
				daysInService = ( int ) detail[ Field.DaysInMonth ];
			}
			else
			{
				// Otherwise out-of-service nights are subtracted. Once its number has been read,
				// the field is replaced by the text N/A for display.
				daysInService = ( ( int ) detail[ Field.DaysInMonth ] ) - ( ( int ) detail[ Field.RoomNightsOutofService ] );
				detail[ Field.RoomNightsOutofService ] = "N/A";
			}
			_groupDaysInService += daysInService;
			_reportDaysInService += daysInService;

			detail[ Field.NumNightsAverage ] = daysInService;
			// Zero in-service days give 0 instead of dividing by zero; the result is a float,
			// which FormatField casts back.
			detail[ Field.OccPercentDetail ] = daysInService == 0 ? 0f : ( float ) ( ( int ) detail[ Field.NumNightsBooked ] ) /
			                                                             daysInService;
			// The average rate is 0 when no nights are booked.
			detail[ Field.AverageRateDetail ] = ( int ) detail[ Field.NumNightsBooked ] == 0
			                                    	? new decimal( 0 )
			                                    	: ( ( decimal ) detail[ Field.RevenueDetail ] ) /
			                                    	  ( ( int ) detail[ Field.NumNightsBooked ] );

			base.Detail( report, group, detail );
		}

		/// <summary>
		/// Occupancy figures print as percentages with two decimals, so 0.5 prints as 50.00 with
		/// the culture's percent sign. The group header prints as the full month name and year, or
		/// just the year when grouped by year.
		/// </summary>
		public override string FormatField( ReportFieldDescriptor field, object value )
		{
			if( field.In( Field.OccPercentDetail, Field.OccPercentSubTotal, Field.OccPercentTotal ) )
			{
				value = ( ( float ) value ).ToString( "P2" );
			}

			if( field == Field.GroupHeaderTitle )
			{
				string time;
				if( _groupBy != GroupBy.Year )
				{
					DateTime date = Str.ParseDateTimeInvariant( value.ToString() );
					time = date.ToString( "MMMM yyyy" );
				}
				else
				{
					time = Str.ParseDateTimeInvariant( value.ToString() ).ToString( "yyyy" );
				}
				value = time;
			}

			return base.FormatField( field, value );
		}

		/// <summary>
		/// Runs the base first, then fills the derived subtotals from the aggregated
		/// NumNightsBookedSubTotal and RevenueSubTotal and from the days Detail counted for this
		/// group. Finally it resets that counter for the next group.
		/// </summary>
		public override void EndGroup( Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group )
		{
			base.EndGroup( report, group );

			if( !_useOutOfService )
				group[ Field.RoomNightsOutofServiceSubTotal ] = "N/A";

			group[ Field.NumNightsAverageSubTotal ] = _groupDaysInService;
			group[ Field.OccPercentSubTotal ] = _groupDaysInService == 0
			                                    	? 0f
			                                    	: ( ( float ) ( ( int ) group[ Field.NumNightsBookedSubTotal ] ) ) / _groupDaysInService;
			group[ Field.AverageRateSubTotal ] = ( int ) group[ Field.NumNightsBookedSubTotal ] == 0
			                                     	? new decimal( 0 )
			                                     	: ( ( decimal ) group[ Field.RevenueSubTotal ] ) /
			                                     	  ( ( int ) group[ Field.NumNightsBookedSubTotal ] );
			_groupDaysInService = 0;
		}

		public override void BeginReport( Dictionary<ReportFieldDescriptor, object> report )
		{
			base.BeginReport( report );
			// An inclusive day count of the range: a difference of 30 days gives 31.
			report[ Field.DaysInMonthTotal ] = ( int ) Lib.DateDiff( Lib.DateInterval.Day, StartDate, EndDate ) + 1;
		}

		/// <summary>
		/// Computes report totals the same way EndGroup does. The in-service day total is raised to
		/// at least the whole-day span between StartDate and EndDate times the number of selected
		/// rooms, so a 30-day span with 4 rooms gives at least 120.
		/// </summary>
		public override void EndReport( Dictionary<ReportFieldDescriptor, object> report )
		{
			base.EndReport( report );
			int daysInService = ( ( TimeSpan ) ( EndDate - StartDate ) ).Days * _roomIds.Count;
			if( _reportDaysInService < daysInService )
				_reportDaysInService = daysInService;
			// Null when every query result was empty, since AddRowsForMissingRooms returned before
			// loading rooms.
			if( _allRooms == null )
				_allRooms = RoomCollection.Get( _stateToken );
			if( !_useOutOfService )
				report[ Field.RoomNightsOutofServiceTotal ] = "N/A";
			report[ Field.OccPercentTotal ] = _reportDaysInService == 0
			                                  	? 0f
			                                  	: ( ( float ) ( ( int ) report[ Field.NumNightsBookedTotal ] ) ) / _reportDaysInService;
			report[ Field.AverageRateTotal ] = ( int ) report[ Field.NumNightsBookedTotal ] == 0
			                                   	? new decimal( 0 )
			                                   	: ( ( decimal ) report[ Field.CostDetail ] ) /
			                                   	  ( ( int ) report[ Field.NumNightsBookedTotal ] );
			report[ Field.NumNightsAverageTotal ] = _reportDaysInService;
			// Shows All Rooms when as many rooms are selected as exist, otherwise the selected
			// count, such as 3 selected rooms.
			report[ Field.Template.Filter ] = _allRooms.Count == _roomIds.Count
			                                  	? "All Rooms"
			                                  	: _roomIds.Count + " selected rooms";
			// Blank for a single date pair, otherwise the text of the pair at CurrentDataSet.
			report[ Field.Template.DateRange ] = ( Dates.Length == 1 ) ? "" : Dates[ CurrentDataSet ].ToString();
			_reportDaysInService = 0;
		}
		#endregion
	}
}
