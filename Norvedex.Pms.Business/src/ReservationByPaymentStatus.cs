/*
 * Reports reservations filtered by a payment status derived from each row's total cost, amount
 * paid and card hold. ApplyFilter drops rows whose derived status is not among the selected ones.
 * Detail derives the same status again and writes its display name into the reservation status
 * field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	public class ReservationByPaymentStatus : ReservationReportBase
	{
		/// <summary>
		/// The Name attributes supply the display text that Detail writes into the report.
		/// </summary>
		public enum Status
		{
			[Name( "No Payment" )]
			NotPaid,
			[Name( "Credit Card Hold" )]
			HoldCard,
			[Name( "Partial payment" )]
			Deposit,
			[Name( "Paid in Full" )]
			Paid
		}

		private readonly IList<Status> _statuses;

		public ReservationByPaymentStatus()
		{
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Rez_ByPaymentStatus.GetName() );
		}

		public ReservationByPaymentStatus( State state, DatePair[] dates, SortBy sort, IList<Status> statuses )
			: base( state, dates, sort )
		{
			_statuses = statuses;
			DefineFrameworkField( Field.Template.Description, TemplateType.Report_Rez_ByPaymentStatus.GetName() );
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters[ "Status" ] = Str.CommaSeparatedList( _statuses );
		}

		protected override void ApplyFilter( DataTable data )
		{
			Log.Debug( "ApplyFilter called with " + data.Rows.Count + " records." );
			// Iterates from the last row down so removing a row does not shift rows still to be
			// visited.
			for( int i = data.Rows.Count - 1; i >= 0; i-- )
			{
				DataRow row = data.Rows[ i ];
				string status = ( string ) row[ Field.Sales.ReservationStatus.DbColumn ];
				decimal amount = ( decimal ) row[ Field.Sales.TotalCosts.DbColumn ];
				decimal paid = ( decimal ) row[ Field.Sales.AmountPaid.DbColumn ];
				decimal balance = amount - paid;
				DateTime arrivalDate = ( DateTime ) row[ Field.Sales.CheckInDate.DbColumn ];
				DateTime departureDate = ( DateTime ) row[ Field.Sales.CheckOutDate.DbColumn ];
				bool isCreditCardHold = !( ( string ) row[ Field.Sales.CreditCardHold.DbColumn ] ).IsEmpty();
				if( CheckRowForExclusion( status, amount, paid, balance, isCreditCardHold, arrivalDate, departureDate ) )
					data.Rows.RemoveAt( i );
			}
		}

		/// <summary>
		/// Excludes a row whose payment status is not in the selected list; the reservation status
		/// and dates are not consulted.
		/// </summary>
		protected override bool CheckRowForExclusion( string status, decimal amount, decimal paid, decimal balance, bool isCreditCardHold, DateTime arrivalDate, DateTime departureDate )
		{
			Status paymentStatus = GetPaymentStatus( amount, paid, isCreditCardHold );
			return !_statuses.Contains( paymentStatus );
		}

		public override void Detail( Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group, Dictionary<ReportFieldDescriptor, object> detail )
		{
			decimal amount = ( decimal ) detail[ Field.Sales.TotalCosts ];
			decimal paid = ( decimal ) detail[ Field.Sales.AmountPaid ];
			bool isCreditCardHold = !Str.IsEmpty( ( string ) detail[ Field.Sales.CreditCardHold ] );
			Status paymentStatus = GetPaymentStatus( amount, paid, isCreditCardHold );
			detail[ Field.Sales.ReservationStatus ] = NameAttribute.GetValue( paymentStatus );
			base.Detail( report, group, detail );
		}

		/// <summary>
		/// Rules in order: a balance of zero or less is Paid, any payment with a balance left is
		/// Deposit, no payment with a card hold is HoldCard, and anything else is NotPaid. Example:
		/// a cost of 200 with 50 paid leaves 150, so Deposit; a cost of 0 with nothing paid gives
		/// Paid.
		/// </summary>
		private static Status GetPaymentStatus( decimal amount, decimal paid, bool hold )
		{
			decimal balance = amount - paid;
			Status status = Status.NotPaid;
			if( balance <= 0 )
				status = Status.Paid;
			else if( paid > 0 && balance > 0 )
				status = Status.Deposit;
			else if( paid == 0 )
				if( hold )
					status = Status.HoldCard;
			return status;
		}
	}
}
