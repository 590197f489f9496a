/*
 * Builds the reservation balance report on top of ReservationReportBase. The constructor records
 * the chosen statuses, paid filter and grouping. The SQL fragment overrides build query text from
 * these, using the parameters @StartToDate, @ToDate and @FromDate. ApplyFilter then removes rows
 * by balance through CheckRowForExclusion. CollapseGroups rewrites group titles and due-today
 * amounts before handing the table to the base, and EndGroup reformats month titles after the base
 * finishes a group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business {
	public class ReservationBalance : ReservationReportBase {
	    /// <summary>
	    /// Decides which rows ApplyFilter keeps by balance; All keeps every row.
	    /// </summary>
	    public enum Filter {
	        [Name("NoBalanceDue")]
	        NoBalanceDue,
	        [Name("BalanceDue")]
	        BalanceDue,
	        [Name("All")]
	        All
	    }

	    /// <summary>
	    /// None also passes false as the base constructor's grouping flag; ByMonth titles groups by
	    /// arrival month.
	    /// </summary>
	    public enum BalanceGrouping {
	        ByMonth,
	        ByStatus,
	        None
	    }

	    public enum Status {
	        [Name("Departed")]
	        Departed,
	        [Name("In House")]
	        InHouse,
	        [Name("Departing Today")]
	        DepartingToday,
	        [Name("Future")]
	        Future
	    }
	    
		/// <summary>
		/// Only the full constructor sets these; WhereClause tests membership of each Status value
		/// in _statuses.
		/// </summary>
		private readonly IList<Status> _statuses;
		private readonly Filter _paidFilter;

	    protected BalanceGrouping Grouping = BalanceGrouping.None;

	    public ReservationBalance() {
	        DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Rez_Balance));
	    }

	    /// <summary>
	    /// One date range; rows come in the base's check-out order, whose status groups
	    /// (departed, in house, departing, future) are used unless grouping is None.
	    /// </summary>
	    public ReservationBalance(State state, DateTime startDate, DateTime endDate, IList<Status> statuses, Filter paidFilter, BalanceGrouping grouping)
	        : base(state, new[] { new DatePair { StartDate = startDate, EndDate = endDate } }, SortBy.CheckOutDate, grouping != BalanceGrouping.None) {
	        _statuses = statuses;
	        _paidFilter = paidFilter;
	        Grouping = grouping;
	        DefineFrameworkField(Field.Template.Description, NameAttribute.GetValue(TemplateType.Report_Rez_Balance));
	    }

	    public override void SetReportLoggingInformation() {
	        base.SetReportLoggingInformation();
	        Parameters["Statuses"] = Str.CommaSeparatedList(_statuses);
	        Parameters["PaidFilter"] = _paidFilter.ToString(); 
	        Parameters["Grouping"] = Grouping.ToString();
	    }
			    
	    /// <summary>
	    /// Only the balance matters here. With BalanceDue, a balance of 0 or -5 is excluded. With
	    /// NoBalanceDue, a balance of 12.50 is excluded, while 0 and overpaid rows stay.
	    /// </summary>
	    protected override bool CheckRowForExclusion(string status, decimal amount, decimal paid, decimal balance, bool isCreditCardHold, DateTime arrivalDate, DateTime departureDate) {
			if (_paidFilter == Filter.BalanceDue) {
				return balance <= 0;
			} else if (_paidFilter == Filter.NoBalanceDue) {
				return balance > 0;
			}

			return false;
		}
		
		protected override void ApplyFilter(DataTable data) {
		    Log.Debug("ApplyFilter called with " + data.Rows.Count + " records.");
			// Walks backwards so RemoveAt never shifts a row that has not been visited yet.
			for (int i = data.Rows.Count - 1; i >= 0; i--) {
				DataRow row = data.Rows[i];
				
				string status = (string) row[Field.Sales.ReservationStatus.DbColumn];
				var amount = (decimal) row[Field.Sales.TotalCosts.DbColumn];
				var paid = (decimal) row[Field.Sales.AmountPaid.DbColumn];
				// For example, total costs 300 minus paid 120 gives a balance of 180.
				decimal balance = amount - paid;
				var arrivalDate = (DateTime) row[Field.Sales.CheckInDate.DbColumn];
				var departureDate = (DateTime) row[Field.Sales.CheckOutDate.DbColumn];
				// Each cast expects the column to hold exactly that type; a DBNull value throws
				// InvalidCastException.
				var isCreditCardHold = !Str.IsEmpty((string) row[Field.Sales.CreditCardHold.DbColumn]);

				if (CheckRowForExclusion(status, amount, paid, balance, isCreditCardHold, arrivalDate, departureDate)) {
					data.Rows.RemoveAt(i);
				}					
			}
		}
		
		public override string AmountDueDateLimitation() {
			// Counts only transactions inserted before @ToDate.
			return "AND T.InsertDate < @ToDate";
		}
		public override string LineItemLimitation() {
			// An always-true condition, so line items are not limited.
			return "1 = 1";
		}
		public override string NextDayLineItem() {
			return "";
		}		
		public override string WhereClause() {
			string whereClause = "";
			if (!_statuses.Contains(Status.Future)) {
				// An empty selection becomes "0 = 1", which matches no row.
				if (!_statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "0 = 1";
				if ( _statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <  @StartToDate";
				if (!_statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate =  @StartToDate";
				if ( _statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <= @StartToDate";
				if (!_statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate >  @StartToDate AND I.CheckInDate <= @ToDate";
				if ( _statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <> @StartToDate AND I.CheckInDate <= @ToDate";
				if (!_statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate >= @StartToDate AND I.CheckInDate <= @ToDate";
				if ( _statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckInDate <= @ToDate";
			} else {
				// With Future selected, check-in after @ToDate is ORed onto each past or present
				// condition instead of limiting check-in.
				if (!_statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckInDate > @ToDate";
				if ( _statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <  @StartToDate OR I.CheckInDate > @ToDate";
				if (!_statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate =  @StartToDate OR I.CheckInDate > @ToDate";
				if ( _statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) && !_statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <= @StartToDate OR I.CheckInDate > @ToDate";
				if (!_statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate >  @StartToDate";
				if ( _statuses.Contains(Status.Departed) && !_statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate <> @StartToDate";
				if (!_statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "I.CheckOutDate >= @StartToDate";
				if ( _statuses.Contains(Status.Departed) &&  _statuses.Contains(Status.DepartingToday) &&  _statuses.Contains(Status.InHouse)) whereClause = "1 = 1";
			}

			// The extra parentheses keep any OR inside the clause before the check-out lower bound
			// applies. With all statuses selected, the result is "((1 = 1) AND I.CheckOutDate >=
			// @FromDate)".
			whereClause = "((" + whereClause + ") AND I.CheckOutDate >= @FromDate)";
			return whereClause;
		}
		
		public override void CollapseGroups(DataTable data) {
			// Cleared so the loop below can overwrite the group titles.
			data.Columns[Field.GroupHeaderTitle.DbColumn].ReadOnly = false;
			
			/* Adjust due today. */
			for (int i = 0; i < data.Rows.Count; i++) {
				DataRow row = data.Rows[i];
				
				if (Grouping == BalanceGrouping.ByMonth) {
					DateTime arrivalDate = (DateTime) row[Field.Sales.CheckInDate.DbColumn];
					// Full month name and four-digit year, formatted in the current culture.
					row[Field.GroupHeaderTitle.DbColumn] = arrivalDate.ToString("MMMM yyyy");
				} else {
					// Drops the first character of the existing title, so every title must have at
					// least one character or Substring throws.
					row[Field.GroupHeaderTitle.DbColumn] = ((string) row[Field.GroupHeaderTitle.DbColumn]).Substring(1);
				}
				var lineItemDate = (DateTime) row[Field.Sales.LineItemDate.DbColumn]; 
				// Zeroes amount due today unless the line item falls on the same calendar day as
				// EndDate; a line item the day before EndDate gets 0.0.
				if (EndDate.Date != lineItemDate.Date) {
					row[Field.Sales.AmountDueToday.DbColumn] = 0.0;
				}
			}
			
			// Runs last so the base collapses rows using the rewritten titles and amounts.
			base.CollapseGroups(data);
		}
		
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group) {
			base.EndGroup(report, group);
			
			switch (Grouping) {
				case BalanceGrouping.ByMonth:
					// Expects the group title to still hold a DateTime at this point; any other
					// value makes the cast throw.
					group[Field.GroupHeaderTitle] = ((DateTime) group[Field.GroupHeaderTitle]).ToString("MMMM yyyy");
					break;
			}
		}
	}
}
