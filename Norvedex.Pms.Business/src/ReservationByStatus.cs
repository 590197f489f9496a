/*
 * Reports reservations filtered by arrival, stay-over or departure status. ApplyFilter reads each
 * row's status and payment figures and removes the rows that CheckRowForExclusion rejects. It goes
 * from the last row down so removals do not shift rows still to be visited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public class ReservationByStatus : ReservationReportBase
	{
		private readonly IList<Status> _statuses;
		public enum Status
		{
			[Name( "Arrivals" )]
			Arrival,
			[Name( "Stay Overs" )]
			StayOver,
			[Name( "Departures" )]
			Departure
		}
		public ReservationByStatus()
		{
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Rez_ByArrivalStatus.GetName() );
		}
		public ReservationByStatus( State state, DatePair[] dates, SortBy sort, IList<Status> statuses )
			: base( state, dates, sort )
		{
			_statuses = statuses;
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Rez_ByArrivalStatus.GetName() );
		}
		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters[ "Status" ] = Str.CommaSeparatedList( _statuses );
		}
		/// <summary>
		/// Removes a row only when its status equals the status string of a category that was not
		/// selected, so rows matching no category stay. Example: selecting only Arrival removes
		/// rows equal to DepartureStatus or StayOverStatus, and selecting none removes rows
		/// matching any of the three.
		/// </summary>
		protected override bool CheckRowForExclusion( string status, decimal amount, decimal paid, decimal balance, bool isCreditCardHold, DateTime arrivalDate, DateTime departureDate )
		{
			foreach( Status value in Enum.GetValues( typeof( Status ) ) )
				if( !_statuses.Contains( value ) )
					switch( value )
					{
						case Status.Arrival:
							if( status.Equals( ArrivalStatus ) )
								return true;
							break;
						case Status.Departure:
							if( status.Equals( DepartureStatus ) )
								return true;
							break;
						case Status.StayOver:
							if( status.Equals( StayOverStatus ) )
								return true;
							break;
						// Reached only for a value outside the three handled cases.
						default:
							throw new SwitchCaseNotFoundException( status );
					}
			return false;
		}
		protected override void ApplyFilter( DataTable data )
		{
			Log.Debug( "ApplyFilter called with " + data.Rows.Count + " records." );
			for( int i = data.Rows.Count - 1; i >= 0; i-- )
			{
				DataRow row = data.Rows[ i ];
				string status = ( string )row[ Field.Sales.ReservationStatus.DbColumn ];
				decimal amount = ( decimal )row[ Field.Sales.TotalCosts.DbColumn ];
				decimal paid = ( decimal )row[ Field.Sales.AmountPaid.DbColumn ];
				decimal balance = amount - paid;
				DateTime arrivalDate = ( DateTime )row[ Field.Sales.CheckInDate.DbColumn ];
				DateTime departureDate = ( DateTime )row[ Field.Sales.CheckOutDate.DbColumn ];
				bool isCreditCardHold = !( ( string )row[ Field.Sales.CreditCardHold.DbColumn ] ).IsEmpty();
				if( CheckRowForExclusion( status, amount, paid, balance, isCreditCardHold, arrivalDate, departureDate ) )
					data.Rows.RemoveAt( i );
			}
		}
	}
}
