/*
 * Shared base for revenue reports. It holds the selected grouping, the revenue recognition option
 * read from the state's accounting settings, and a filter label, and it defines the fields every
 * revenue report shares. GetData walks through each entry of Dates. On each pass it builds a
 * common set of SQL parameters, asks the subclass's GenerateSql for the query, runs it, passes the
 * result through RemoveBadRows and collects one table per date range. Helper methods turn the
 * recognition option into a date column, a join and a where clause, and turn a grouping into a SQL
 * date-bucket expression. EndGroup and BeginReport format the group headers and the date-range
 * label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Base class for subsequent revenue based reports
	/// </summary>
	public abstract class RevenueReportBase : PmsReportBase
	{
		#region Protected Members

		/// <summary>
		/// The grouping the user selected. EndGroup and the logging entries read it, and subclasses
		/// may derive finer groupings from it.
		/// </summary>
		protected GroupBy	GroupBy;
		/// <summary>
		/// Decides which date column, join and where clause the query helpers return.
		/// </summary>
		private readonly RevenueRecognizeOption _recognize;
		private readonly string _filter;

		#endregion

		#region Abstract Methods

		/// <summary>
		/// When inherited in a concrete class, generates a Sql report of revenue
		/// </summary>
		/// <returns>A Sql string.</returns>
		protected abstract string GenerateSql(List<DbParam> dbParams);


		#endregion

		public static TemplateType[] SupportedTemplates = new[]
		{	
			TemplateType.Report_Revenue_ByDate,
			TemplateType.Report_Revenue_ByAccount,
			TemplateType.Report_Revenue_ByRateType,
			TemplateType.Report_Revenue_ByRoom,
			TemplateType.Report_Revenue_BySource,
			TemplateType.Report_Revenue_ByReason,
			TemplateType.Report_Revenue_ByBookingAgent,
			TemplateType.Report_Revenue_ByPackage,
			TemplateType.Report_Revenue_ByItem,
			TemplateType.Report_Revenue_ByGroup
		};

		protected RevenueReportBase() { DefineFields(); }

		/// <summary>
		/// The fields are assigned before DefineFields so that the framework fields receive the
		/// filter and grouping values rather than defaults.
		/// </summary>
		protected RevenueReportBase(State state, DatePair[] dates, GroupBy groupBy, string filter) : base(state, dates)
		{
            GroupBy = groupBy;
			_recognize = state.Accounting.RevenueRecognized;
			_filter = filter;
			DefineFields();
		}

		/// <summary>
		/// Defines the common fields for revenue report.
		/// </summary>
		private void DefineFields()
		{
			DefineFrameworkField(Field.Template.Filter, _filter);
			DefineFrameworkField(Field.Template.GroupBy, GroupBy.ToString());
			DefineField(FieldType.Group, PopulationType.Selected, Field.GroupHeaderTitle);
			DefineField(FieldType.Report, PopulationType.Computed, Field.Template.DateRange);
		}

		public override void SetReportLoggingInformation()
		{
			base.SetReportLoggingInformation();
			Parameters["GroupBy"] =  GroupBy.ToString();
			Parameters["Recognize"] = _recognize.ToString();
            Parameters["Filter"] = _filter;
		}


		protected static string BuildFilterString(RateTypeCollection rateTypes, IList<double> filteredOn, string allLabel)
		{
			return BuildFilterStringGeneric(rateTypes, filteredOn, allLabel);	
		}

		protected static string BuildFilterString(RevenueAccountCollection accounts, IList<double> filteredOn, string allLabel)
		{
			return BuildFilterStringGeneric(accounts, filteredOn, allLabel);
		}

		protected static string BuildFilterString(RoomCollection rooms, IList<double> filteredOn, string allLabel)
		{
			return BuildFilterStringGeneric(rooms, filteredOn, allLabel);
		}

		/// <summary>
		/// Adds an item's name only when the looked-up item is a RevenueAccount or a Room. IDs
		/// resolving to anything else add nothing. For example, IDs naming "Lodging" and "Food"
		/// give "Lodging, Food". A null list or no matches returns allLabel.
		/// </summary>
		private static string BuildFilterStringGeneric<T>(PmsBusinessCollectionBase<T> accounts, IList<double> filteredOn, string allLabel) where T:PmsBusinessBase<T>
		{
			string result = "";
			if (filteredOn != null)
			{
				foreach (double id in filteredOn)
				{
					var account = accounts.GetByID(id) as RevenueAccount;
					if (account != null)
					{
						if (result.Length > 0)
							result += ", ";
						result += account.Name;
					}
					var room = accounts.GetByID(id) as Room;
					if(room != null)
					{
						if (result.Length > 0)
							result += ", ";
						result += room.Name;
					}
				}
			}
			return string.IsNullOrEmpty(result) ? allLabel : result;
		}

      /// <summary>
      /// Joins the descriptions with ", ". The separator is left out after any description whose
      /// text equals the last element, so ["A","B"] gives "A, B". A null or empty list returns
      /// allLabel.
      /// </summary>
      public static string BuildFilterString(IList<string> filteredOn, string allLabel)
		{
         string result = "";
         if (filteredOn != null)
         {
            foreach (string description in filteredOn)
            {
               result += description;
               
               if (description != filteredOn[filteredOn.Count - 1])
                  result += ", ";
            }
         }
         return string.IsNullOrEmpty(result) ? allLabel : result;
		}

		/// <summary>
		/// Generates the Sql, and executes it.  
		/// </summary>
		/// <param name="dummy">This value is ignored.</param>
		/// <returns>A DataTable of Revenue records</returns>
		public override DataTable[] GetData(object dummy)
		{
			// CurrentDataSet counts through Dates, and the parameters are rebuilt each pass from
			// StartDate and EndDate. Every table in the returned array matches the Dates entry at
			// the same position.
			var tables=new List<DataTable>();
			try
			{
				CurrentDataSet = 0;
				while (CurrentDataSet < Dates.Length)
				{
					var dbParams = new List<DbParam>
                               	   	{
                               	   		DbParam.StringIn("@Reservation", Invoice.InvoiceType.Reservation),
                               	   		DbParam.StringIn("@Active", LineItem.LineItemStatus.Active),
                               	   		DbParam.StringIn("@Room", LineItem.LineItemType.Room),
                               	   		DbParam.StringIn("@Extra", LineItem.LineItemType.Extra),
                               	   		DbParam.StringIn("@Discount", LineItem.LineItemType.Discount),
                               	   		DbParam.DateTimeIn("@FromDate", StartDate),
                               	   		DbParam.DateTimeIn("@ToDate", GetEndOfDay(EndDate)),
                               	   		DbParam.IntegerIn("@PAID", Property.PortalAccountID)
                               	   	};
					// GenerateSql receives the list before it is turned into an array, so a
					// subclass can add its own parameters.
					string sql = GenerateSql(dbParams);
					DataTable DATA=ClientBusinessProcess.FreeQuery(sql, Timeout, dbParams.ToArray());
					DATA=RemoveBadRows(DATA);
					tables.Add(DATA);
					CurrentDataSet += 1;
				}
			}
			catch (Exception ex)
			{
                Log.Error("Revenue Query failed : " + ex.Message);
				throw;
			}
			// -1 marks that no range is being processed once every range is done.
			CurrentDataSet = -1;
			return tables.ToArray();
		}

		/// <summary>
		/// Hook for subclasses to filter query results. The base returns the table unchanged.
		/// </summary>
		public virtual DataTable RemoveBadRows(DataTable data)
		{
			return data;
		}

		protected string DateColumn{get{return GetRevenueDateColumn(_recognize);} }

		/// <summary>
		/// Only DepartureDate needs Invoices, because its where clause refers to I.CheckOutDate.
		/// </summary>
		protected string GetJoinForRecognitionOption()
		{
			return _recognize == RevenueRecognizeOption.DepartureDate
				? "INNER JOIN Invoices I ON LI.InvoiceID = I.ID "
				: "";
		}

		protected string GetWhereForRecognitionOption()
		{
			return GetWhereForRecognitionOption("");
		}

		/// <summary>
		/// The alias prefixes only the EachNight and FinalPayment columns. DepartureDate always
		/// uses I., and an unknown option throws SwitchCaseNotFoundException.
		/// </summary>
		protected string GetWhereForRecognitionOption( string tableAlias )
		{
			switch (_recognize)
			{
				case RevenueRecognizeOption.DepartureDate:
					return " I.CheckOutDate Between @FromDate AND @ToDate ";
				case RevenueRecognizeOption.EachNight:
					return string.Format(" {0}Date Between @FromDate AND @ToDate ", tableAlias);
				case RevenueRecognizeOption.FinalPayment:
					return string.Format(" {0}DatePaid Between @FromDate AND @ToDate ", tableAlias);
				default:
					throw new SwitchCaseNotFoundException(_recognize);
			}
		}

		#region Protected Methods
		/// <summary>
		/// Use for creating a DateTime grouping.
		/// </summary>
		/// <returns>Sql string</returns>
		protected string CreateDateGroupBy(GroupBy groupBy)
		{
			string result;

			// Month gives "month/1/year" text and Year gives "1/1/year". Day gives yyyymmdd text
			// through CONVERT style 112. None uses SUBSTRING from position 0 with length 1, which
			// yields an empty string for every row, so all rows share one bucket. Any other value
			// throws ArgumentException.
			switch (groupBy)
			{
				case Business.GroupBy.None:
					result = string.Format("SUBSTRING('1/1/' + CAST(YEAR({0}) AS VARCHAR), 0, 1)", DateColumn);
					break;
				case Business.GroupBy.Day:
                    result = string.Format("CONVERT(CHAR(8), {0}, 112)", DateColumn);
					break;
				case Business.GroupBy.Week:
					// Steps back DATEPART(dw) - 1 days, so the result depends on the server's
					// DATEFIRST setting.
					result = string.Format("DATEADD(DAY, -1 * (DATEPART(dw, {0}) - 1), {0})", DateColumn);
					break;
				case Business.GroupBy.Month:
					result = string.Format("CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
					break;
				case Business.GroupBy.Year:
					result = string.Format("'1/1/' + CAST(YEAR({0}) AS VARCHAR)", DateColumn);
					break;
				default:
					throw new ArgumentException("Unrecognized group by for this report.", "groupBy");
			}
			return result;
		}
		#endregion

		#region Reporting Events
		/// <summary>
		/// Performs routines at the end of a group.  In this base class it sets the report title for the group.
		/// </summary>
		public override void EndGroup(Dictionary<ReportFieldDescriptor, object> report, Dictionary<ReportFieldDescriptor, object> group)
		{
			// The header arrives as a DateTime and is replaced with text. None and other values
			// leave it untouched. Week shows "Week of" plus the date, Month shows month name and
			// year, and Year shows the year alone.
			switch (GroupBy)
			{
				case Business.GroupBy.Day:
					group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToLongDateString();
					break;
				case Business.GroupBy.Week:
					group[Field.GroupHeaderTitle] = "Week of " + ((DateTime)group[Field.GroupHeaderTitle]).ToString("MMMM d, yyyy");
					break;
				case Business.GroupBy.Month:
					group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("MMMM yyyy");
					break;
				case Business.GroupBy.Year:
					group[Field.GroupHeaderTitle] = ((DateTime)group[Field.GroupHeaderTitle]).ToString("yyyy");
					break;
				

			}
			base.EndGroup(report, group);
		}

		public override void BeginReport(Dictionary<ReportFieldDescriptor, object> report)
		{
			base.BeginReport(report);
			// A single date range gets an empty label, while several ranges show GetRange.
			report[Field.Template.DateRange] = (Dates.Length == 1) ? "" : GetRange();
		}
		#endregion
	}

}
