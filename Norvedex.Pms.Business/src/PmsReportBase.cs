/*
 * Provides the shared base for property-management reports: the constructors store one or more
 * date ranges, normalise them, and publish print date, date-range text and property fields to the
 * report framework. Initialize walks every range through the inherited CurrentDataSet index to
 * pick one display format for all ranges, then resets the index to zero. GetRangeTypes,
 * FormatRange, StartDate and EndDate all read the range at CurrentDataSet. RetrieveData is the
 * entry point for fetching results: it sets the logging name, times the subclass's GetData, and
 * can write an XML activity record. Static helpers build SQL fragments, credit-card lists and room
 * summaries from invoices.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;

using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Xml;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
  public abstract class PmsReportBase : ReportInterfaceBase
  {
    public struct CreditCardData
		{
			public string Type;
			public string Number;
			public DateTime? Expiration;
			public decimal Amount;
		}

		/// <summary>
		/// Lower values are more detailed. Initialize keeps the lowest value found across all
		/// ranges, so Short beats every other format.
		/// </summary>
		private enum DateTypes
		{
			Short = 1,
			MonthDayYear = 2,
			MonthYear = 3,
			Year = 4
		}

		public enum RoomReportData
		{
			Description,
			Abreviation,
			FullName,
      RoomType
		}

    public PmsReportBase()
		{
		}    

    protected Company Property;
    protected DatePair[] Dates;

    private DateTypes _rangeType;
    private string _dateSeparator;
    private string _reportType;

    public string GeneratingReportObject; // name of caller of this report. Used for logging
    public bool CreateActivityLog = true;

    public Dictionary<string, string> Parameters; // extra parameters to be included in the log file

    /// <summary>
    /// The amount of time until a report times out and is cancelled.
    /// </summary>
    public int? Timeout { get; set; }

		private string _startDateString = "";
		private string _endDateString = "";
    /// <summary>
    /// A range with no start reads as DateTime.MinValue, so callers always get a comparable value.
    /// </summary>
    public DateTime StartDate
    {
      get
      {
        if (!Dates[CurrentDataSet].StartDate.HasValue)
          return DateTime.MinValue;

        return Dates[CurrentDataSet].StartDate.Value;
      }
    }

    /// <summary>
    /// A range with no end reads as DateTime.MaxValue, which makes an open range extend
    /// indefinitely in comparisons.
    /// </summary>
    public DateTime EndDate
    {
      get
      {
        if (!Dates[CurrentDataSet].EndDate.HasValue)
          return DateTime.MaxValue;

        return Dates[CurrentDataSet].EndDate.Value;
      }
    }
    
    protected PmsReportBase(State state, DateTime date)
    {
      // Start and end are the same instant, so GetRangeTypes returns MonthDayYear and the range
      // prints as a single "MMMM d, yyyy" date with an empty end string.
      Initialize(new DatePair[] { new DatePair() { StartDate = date, EndDate = date } }, state);
    }

    // set parameter "GeneratingReportObject" = the name of your report.
    // this parameter will be seen in the xml being stored in the activity table.
    public virtual void SetReportLoggingInformation()
    {
      this.GeneratingReportObject = this.ToString();
      // keep only the class name, without the namespace.
      this.GeneratingReportObject = this.GeneratingReportObject.Substring(this.GeneratingReportObject.LastIndexOf(".") + 1);
    }
    
    protected PmsReportBase(State state, DatePair[] dates)
    {
      Initialize(dates, state);
    }
    
    private void Initialize(DatePair[] dates, State state)
    {
      Dates = dates;

      // Without a state, no property fields are published and Timeout stays null. Refresh runs
      // before the timeout is read, so the value comes from the refreshed server object.
      if (state != null)
      {
        Property = state.Company;
        state.Server.Refresh();
        Timeout = state.Server.NorvedexReportTimeout;
      }

      DefineFrameworkField(Field.Template.PrintDate, DateTime.Now.ToShortDateString());
      DefineFrameworkField(Field.Template.PrintDateLong, DateTime.Now.ToLongDateString());
      DefineFrameworkField(Field.Template.PrintTime, DateTime.Now.ToShortTimeString());
      
      _rangeType = DateTypes.Year;
      // CurrentDataSet doubles as the loop index because GetRangeTypes reads the range at that
      // position.
      for (CurrentDataSet = 0; CurrentDataSet < Dates.Length; CurrentDataSet++)
      {
        if (Dates[CurrentDataSet].StartDate.HasValue && Dates[CurrentDataSet].EndDate.HasValue)
        {
            DateTime startDate = Dates[CurrentDataSet].StartDate.Value;
            DateTime endDate = Dates[CurrentDataSet].EndDate.Value;
            // Only ranges spanning several days are widened to midnight and end of day. A same-day
            // range keeps its times so FormatRange can print them.
            if (startDate.Date != endDate.Date)
            {
                Dates[CurrentDataSet].StartDate = startDate.Date;
                Dates[CurrentDataSet].EndDate = GetEndOfDay(endDate);
            }
        }
        DateTypes rangeTypes = GetRangeTypes();
        // Example: one range covers a partial month (MonthDayYear) and another crosses two months
        // (Short). Both ranges are then printed in short numeric form, so compared ranges read
        // alike.
        if (rangeTypes < _rangeType)
          _rangeType = rangeTypes;
      }

      // Second pass: each range is formatted with the shared type, and the results are split into
      // the start and end strings.
      CurrentDataSet = 0;
      while (CurrentDataSet < Dates.Length)
      {
        string dateStr = FormatRange(_rangeType);

        if (Dates.Length == 1)
        {
          // A partial-month range formats as "March 3 - 10, yyyy", giving start "March 3" and end
          // "10, yyyy". A single date has no separator, so its end is empty.
          string[] dateParts = dateStr.Split(new string[] { " - " }, StringSplitOptions.None);
          _startDateString = dateParts[0];
          _endDateString = dateParts.Length > 1 ? dateParts[1] : "";
        }
        else
        {
          // With several ranges, the first and any middle ones are joined into the start string
          // with ", ", and the last becomes the end. Three ranges A, B, C give start "A, B" and
          // end "C".
          if (CurrentDataSet == 0)
            _startDateString = dateStr;
          else
          {
            if (CurrentDataSet == Dates.Length - 1)
              _endDateString = dateStr;
            else
              _startDateString += ", " + dateStr;
          }
        }

        CurrentDataSet++;
      }
      // The index is reset so later reads of StartDate, EndDate and GetRange see the first range.
      CurrentDataSet = 0;

      // A dash appears only when the single range has an end part. Several ranges are joined with
      // "and", and the report is labelled a comparison.
      _dateSeparator = Dates.Length == 1 ? (String.IsNullOrEmpty(_endDateString) ? "" : "-") : "and";
      _reportType = Dates.Length == 1 ? "" : "Comparison";

      DefineFrameworkField(Field.Template.ReportType, _reportType);
      DefineFrameworkField(Field.Template.StartDate, _startDateString);
      DefineFrameworkField(Field.Template.EndDate, _endDateString);
      DefineFrameworkField(Field.Template.DateSeparator, _dateSeparator);

      if (Property != null)
      {
        DefineFrameworkField(Field.Property.Name, Property.Name);
        DefineFrameworkField(Field.Property.City, Property.AddressCity);
        DefineFrameworkField(Field.Property.State, Property.AddressState);
        DefineFrameworkField(Field.Property.AddressFull, Property.AddressReadable);
        DefineFrameworkField(Field.Property.Phone1, Property.Phone1);
        DefineFrameworkField(Field.Property.Email, Property.Email);
      }

      Parameters = new Dictionary<string, string>();
    }

    public override string FormatField(ReportFieldDescriptor field, object value)
    {
       // Every decimal is shown as currency regardless of the field. Other values use the base
       // formatting, with each backslash doubled.
       if (value is decimal)
         return ((decimal)value).ToString("C2");
       else
       return base.FormatField(field, value).Replace(@"\", @"\\");
    }
    
    protected static string GetRevenueDateColumn(RevenueRecognizeOption opt)
    {
      switch (opt)
      {
        case RevenueRecognizeOption.FinalPayment:
          return "LI.DatePaid";
        case RevenueRecognizeOption.EachNight:
          return "LI.Date";
        case RevenueRecognizeOption.DepartureDate:
          return "I.CheckOutdate";
        default:
          throw new SwitchCaseNotFoundException(opt);
      }
    }
    
    /// <summary>
    /// Gets the data specifically for those reports inheriting from this abstract class.
    /// </summary>
    /// <param name="parameter">Any kind of input that the sub-reports may need to properly retrieve its data.</param>
    /// <returns></returns>
    /// <remarks>
    /// 	<para>No report is required to override this specific method, but it is mandatory for tables or charts to be returned in some place.</para>
    /// 	<para>If your sub-report must, or simply implements this abstract class without the need to return any kind of DataTable, it may simply throw a NotImplementedException, which will be caught somewhere along the way. But, it is recommended that any DataTable or charts to be returned be placed on a central location if possible. (Such as a MasterQuery).</para>
    /// </remarks>
    public virtual DataTable[] GetData(object parameter)
    {
      // RetrieveData calls this method, so a subclass that does not override it makes RetrieveData
      // throw.
      throw new NotImplementedException("This report does not override the GetData method!");
    }

    public static DateTime GetEndOfDay(DateTime date)
    {
      TimeSpan datetime = date.TimeOfDay;
      // Example: an end at 00:00 or at 23:59 is handed to Lib.GetEndOfDay, while an end at 17:30
      // is returned unchanged as an explicit cut-off time.
      if (TimeSpan.Compare(datetime, TimeSpan.Zero) <= 0 || TimeSpan.Compare(datetime, new TimeSpan(23, 58, 0)) > 0)
      {
        return Lib.GetEndOfDay(date);
      }
      else
      {
        return date;
      }
    }

    private DateTypes GetRangeTypes()
    {
      if (Dates.Length == 0)
        return DateTypes.Year;

      DateTime? dateStart = Dates[CurrentDataSet].StartDate;
      DateTime? dateEnd = Dates[CurrentDataSet].EndDate;

      // Fully open ranges default to Year, which never lowers the shared format chosen by
      // Initialize.
      if (dateStart == null && dateEnd == null)
        return DateTypes.Year;

      if (dateEnd == null)
        return DateTypes.MonthDayYear;

      if (dateStart == null || dateStart == dateEnd)
        return DateTypes.MonthDayYear;

      // Same-day ranges always end up as MonthDayYear, whether or not they carry times;
      // FormatRange decides whether to show the times.
      if (dateStart.Value.Date == dateEnd.Value.Date &&
          (dateStart.Value.TimeOfDay.CompareTo(TimeSpan.Zero) != 0 || dateEnd.Value.TimeOfDay.CompareTo(new TimeSpan(23, 58, 59)) <= 0))
        return DateTypes.MonthDayYear;

      if (dateStart.Value.Date == dateEnd.Value.Date)
        return DateTypes.MonthDayYear;

      // A range covers whole months when it starts on day 1 and the day after its end is day 1 of
      // the next month. Examples: the 1st through the 31st of January qualifies, the 1st through
      // the 30th does not.
      bool wholeMonths = dateStart.Value.Day == 1 && dateEnd.Value.AddDays(1).Day == 1;

      if (!wholeMonths && dateStart.Value.Month == dateEnd.Value.Month && dateStart.Value.Year == dateEnd.Value.Year)
        return DateTypes.MonthDayYear;

      // A partial range crossing a month boundary gets the most detailed type, numeric short
      // dates.
      if (!wholeMonths)
        return DateTypes.Short;

      if (dateStart.Value.Month == dateEnd.Value.Month && dateStart.Value.Year == dateEnd.Value.Year)
        return DateTypes.MonthYear;

      // January 1 through December 31 of one year is shown as just the year.
      if (dateStart.Value.Year == dateEnd.Value.Year && dateStart.Value.Month == 1 && dateEnd.Value.Month == 12)
        return DateTypes.Year;

      if (dateStart.Value.Year == dateEnd.Value.Year)
        return DateTypes.MonthYear;
     
      return DateTypes.MonthYear;
    }

    public string GetRange()
    {
      return FormatRange(_rangeType);
    }

    private string FormatRange(DateTypes rangetTypes)
    {
      if (Dates.Length == 0)
        return "";

      DateTime? dateStart = Dates[CurrentDataSet].StartDate;
      DateTime? dateEnd = Dates[CurrentDataSet].EndDate;

      // Only a range open at both ends prints "Forever". A missing single end is replaced by
      // MinValue or MaxValue for formatting.
      if (dateStart == null && dateEnd == null)
        return "Forever";

      DateTime start = dateStart == null ? DateTime.MinValue : dateStart.Value;
      DateTime end = dateEnd == null ? DateTime.MaxValue : dateEnd.Value;

      switch (rangetTypes)
      {
        case DateTypes.Short:
          // A missing start prints only the end. A missing end or a zero-length range prints only
          // the start. Otherwise "start - end" is printed in short date form.
          return (dateStart == null) ? end.ToShortDateString() : (dateEnd == null || start == end ? start.ToShortDateString() : start.ToShortDateString() + " - " + end.ToShortDateString());
        case DateTypes.MonthDayYear:
          if (dateEnd == null)
          {
            return start.ToString("MMMM d, yyyy");
          }
          else
          {
            if (dateStart == null)
            {
              return start.ToString("MMMM d, yyyy") + " - " + end.ToString("MMMM d, yyyy");
            }
            else
            {
              if (start == end)
                return start.ToString("MMMM d, yyyy");
              // A same-day range with times prints as the date, two spaces, the start time, then "
              // - " and the end time.
              if (start.Date == end.Date && (start.TimeOfDay.CompareTo(TimeSpan.Zero) != 0 || end.TimeOfDay.CompareTo(new TimeSpan(23, 58, 59)) <= 0))
              {
                return start.ToString("MMMM d, yyyy  h:mm tt") + " - " + end.ToString("h:mm tt");
              }
              if (start.Date == end.Date)
              {
                return start.ToString("MMMM d, yyyy");
              }
              else
              {
                // A partial range inside one month shares the month name and year, so it prints as
                // "March 3 - 10, yyyy". Whole months fall through to month/year wording.
                if (!(start.Day == 1 && end.AddDays(1).Day == 1) && (start.Month == end.Month && start.Year == end.Year))
                {
                  return start.ToString("MMMM d") + " - " + end.ToString("d, yyyy");
                }
                return FormatMonthYearRange(start, end);
              }
            }
          }
        case DateTypes.MonthYear:
          return FormatMonthYearRange(start, end);
        case DateTypes.Year:
          // Year formatting uses only the start, so a multi-year range under this type prints one
          // year.
          return start.ToString("yyyy");
        default:
          return "";
      }
    }

    private static string FormatMonthYearRange(DateTime start, DateTime end)
    {
      // Example: January through March of one year gives "January - March yyyy". Ranges crossing
      // years repeat the year on both sides.
      if (start.Month == end.Month && start.Year == end.Year)
        return start.ToString("MMMM yyyy");
      if (start.Year == end.Year && start.Month == 1 && end.Month == 12)
        return start.ToString("yyyy");
      if (start.Year == end.Year)
        return start.ToString("MMMM") + " - " + end.ToString("MMMM yyyy");
      else
        return start.ToString("MMMM yyyy") + " - " + end.ToString("MMMM yyyy");
    }
    
    /// <summary>
    /// Converts the format of a date/time column to a day, month or year, eliminating the rest of the values.
    /// For example, 10/12/2005 2:19:34 will be 10/12/2005 12:00:00 when grouping by day.
    /// </summary>
    protected virtual string CastDateGroupByColumn(string fullNameOfDateColumn, GroupBy groupBy)
    {
      switch (groupBy)
      {
        case GroupBy.Day:
          // Style 101 converts to mm/dd/yyyy text, dropping the time. Casting that text back gives
          // midnight of the same day. The column text is inserted into the SQL as given.
          return String.Format("CAST(CONVERT(varchar(10), {0}, 101) AS DateTime)", fullNameOfDateColumn);
        case GroupBy.Month:
          // Builds "month/1/year" text from the column, so every row in a month maps to the first
          // of that month.
          return String.Format("CAST(CAST(MONTH({0}) AS VARCHAR) + '/1/' + CAST(YEAR({1}) AS VARCHAR) AS DateTime)", fullNameOfDateColumn, fullNameOfDateColumn);
        case GroupBy.Year:
          return String.Format("CAST('1/1/' + CAST(YEAR({0}) AS VARCHAR) AS DateTime)", fullNameOfDateColumn);
        case GroupBy.None:
          // Taking one character from position 0 yields no characters of the year, so every row
          // gets the same value and nothing is split by date.
          return String.Format("SUBSTRING('1/1/' + CAST(YEAR({0}) AS VARCHAR), 0, 1)", fullNameOfDateColumn);
        default:
          throw new SwitchCaseNotFoundException(groupBy);
      }
    }

    /// <summary>
    /// Converts a grouped date/time to a readable line for display as a subtitle in a row group.
    /// </summary>
    /// <param name="value">The time to represent.</param>
    /// <param name="groupBy">The type of grouping used.</param>
    /// <returns>A readable representation of the time.</returns>
    protected virtual string FormatDateGroupByColumn(object value, GroupBy groupBy)
    {
      // The value is converted to text and parsed back into a DateTime, so it must have a form the
      // invariant parser accepts.
      return FormatDateGroupByColumn(Str.ParseDateTimeInvariant(value.ToString()), groupBy);
    }

    /// <summary>
    /// Converts a grouped date/time to a readable line for display as a subtitle in a row group.
    /// </summary>
    /// <param name="value">The time to represent.</param>
    /// <param name="groupBy">The type of grouping used.</param>
    /// <returns>A readable representation of the time.</returns>
    protected virtual string FormatDateGroupByColumn(DateTime value, GroupBy groupBy)
    {
      switch (groupBy)
      {
        case GroupBy.Day:
          return value.ToString("dddd, MM/dd/yyyy");
        case GroupBy.Month:
          return value.ToString("MMMM yyyy");
        case GroupBy.Year:
          return value.ToString("yyyy");
        // Unlike CastDateGroupByColumn, this method has no None case, so GroupBy.None throws here.
        default:
          throw new SwitchCaseNotFoundException(groupBy);
      }
    }

    public CreditCardData[] GetCreditCards(Invoice invoice)
    {
      // Sorted by amount so the list runs from the largest payment to the smallest; payments with
      // the same amount are all kept.
      List<CreditCardData> dataChronological = new List<CreditCardData>();
      foreach (Transaction trans in TransactionCollection.Get(invoice.ID, "Invoices"))
      {
        // Only transactions that succeeded and were committed count. Non-card payment accounts are
        // skipped by the cast below.
        if (trans.Status == Transaction.TransactionStatus.Success && trans.Event == Transaction.TransactionEvent.Commit)
        {
          CreditCardAccount creditCard = trans.PaymentAccount as CreditCardAccount;
          if (creditCard != null)
          {
            CreditCardData data;
            data.Type = creditCard.TypeFullName;
            data.Number = creditCard.DisplayAccountNumber;
            data.Expiration = creditCard.ExpirationDate;
            data.Amount = trans.Amount;
            dataChronological.Add(data);
          }
        }
      }

      // The comparer swaps its operands to sort in descending order. List.Sort is not stable, so
      // the order among payments with equal amounts is not fixed.
      dataChronological.Sort(delegate(CreditCardData a, CreditCardData b) { return b.Amount.CompareTo(a.Amount); });
      List<CreditCardData> dataList = new List<CreditCardData>();
      dataList.AddRange(dataChronological);
      return dataList.ToArray();      
    }

		protected static Dictionary<RoomReportData, string> GetRoomsDescription(Invoice invoice)
		{
			Dictionary<RoomReportData, string> data = new Dictionary<RoomReportData, string>();
			Dictionary<string, string> roomDescriptions = new Dictionary<string, string>();
			List<string> roomCodes = new List<string>();
			List<string> roomDetails = new List<string>();
			Dictionary<string, int> roomTypes = new Dictionary<string, int>();

			foreach (Container container in invoice.Containers)
			{
				if (container.Type == Container.ContainerType.Lodging || container.Type == Container.ContainerType.Package)
				{
					foreach (LineItem lineItem in container.LineItems)
					{
						// Rooms are keyed by line-item name, so a second line item with the same
						// name is ignored. Line items without a ProductID are skipped and not
						// recorded.
						if (lineItem.Type == LineItem.LineItemType.Room && roomDescriptions.ContainsKey(lineItem.Name) == false)
						{
                            if (lineItem.ProductID != null)
                            {
                                Room room = Room.Get(lineItem.ProductID.Value);
                                roomDescriptions.Add(lineItem.Name, room.Description);
                                roomCodes.Add(room.Code);
                                string roomType = null;
                                // A room type is recorded only when the room points to a different
                                // rate room. That rate room's name is the type, counted once per
                                // distinct line-item name.
                                if (room.ExtendedRateID != room.ID)
                                {
                                    roomType = Room.Get(room.ExtendedRateID).Name;
                                    if (roomTypes.ContainsKey(roomType))
                                        roomTypes[roomType]++;
                                    else
                                        roomTypes.Add(roomType, 1);
                                }
                                // roomCodes and roomDetails get one entry for each room added to
                                // roomDescriptions, so the lists below match it entry for entry.
                                roomDetails.Add(room.Code + " - " + room.Name + (string.IsNullOrEmpty(roomType) ? "" : " - " + roomType));
                            }
						}
					}
				}
			}

			StringBuilder roomDescriptionBuffer = new StringBuilder();
			foreach (KeyValuePair<string, string> roomDescription in roomDescriptions)
			{
				if (roomDescriptionBuffer.Length > 0)
					roomDescriptionBuffer.Append("; ");

				// Entries are joined as "name: description" with "; " between them, for example
				// "Room A: Ocean view; Room B: Garden".
				roomDescriptionBuffer.AppendFormat("{0}: {1}", roomDescription.Key, roomDescription.Value);
			}
			data.Add(RoomReportData.Description, roomDescriptionBuffer.ToString());

			StringBuilder roomCodeBuffer = new StringBuilder();
			foreach (string roomCode in roomCodes)
			{
				roomCodeBuffer.AppendFormat("{0}, ", roomCode);
			}
			if (roomCodeBuffer.Length > 0)
				roomCodeBuffer.Remove(roomCodeBuffer.Length - 2, 2);
			data.Add(RoomReportData.Abreviation, roomCodeBuffer.ToString());

			StringBuilder roomCodeNameBuffer = new StringBuilder();
			foreach (string roomDetail in roomDetails)
			{
				roomCodeNameBuffer.AppendFormat("{0}, ", roomDetail);
			}
			if (roomCodeNameBuffer.Length > 0)
				roomCodeNameBuffer.Remove(roomCodeNameBuffer.Length - 2, 2);
			data.Add(RoomReportData.FullName, roomCodeNameBuffer.ToString());

			StringBuilder roomCodeNameTypeBuffer = new StringBuilder();
			foreach (KeyValuePair<string, int> roomTypeCount in roomTypes)
			{
				// A type seen once prints alone; repeated types print with a count, for example
				// "Suite x 2, Double".
				if (roomTypeCount.Value > 1)
					roomCodeNameTypeBuffer.AppendFormat("{0} x {1}, ", roomTypeCount.Key, roomTypeCount.Value);
				else
					roomCodeNameTypeBuffer.AppendFormat("{0}, ", roomTypeCount.Key);
			}
			if (roomCodeNameTypeBuffer.Length > 0)
			{
				roomCodeNameTypeBuffer.Remove(roomCodeNameTypeBuffer.Length - 2, 2);
				 // Every RoomReportData key is always present, with an empty string when nothing
				 // matched, so callers can index the dictionary without checking.
				 data.Add(RoomReportData.RoomType,roomCodeNameTypeBuffer.ToString());
			}
			else
				data.Add(RoomReportData.RoomType, "");
			
			return data;
		}

		public DataTable[] RetrieveData(object parameter, State state)
		{
      // This runs first so that GeneratingReportObject and CreateActivityLog are set before
      // GetData runs and before the log is written.
      SetReportLoggingInformation();
      DateTime start = DateTime.Now;
      DataTable[] data = GetData(parameter);
      DateTime end = DateTime.Now;

      // When logging is on, state and state.Token are used below, so the state passed in must be
      // non-null.
      if (CreateActivityLog)
      {
        XmlDocument XmlLog = XmlHelper.New("report");

        XmlElement element = XmlLog.CreateElement("parameters");
        if (XmlLog.DocumentElement != null)
        {
          XmlLog.DocumentElement.AppendChild(element);

          TimeSpan elapsedTime = end - start;
          elapsedTime.ToString();

          int records = 0;
          // The records count is the total row count across all returned tables.
          foreach (DataTable table in data) records += table.Rows.Count;

          AddElement(element, "paid", state.Token.PortalAccountId.ToString());
          AddElement(element, "report", GeneratingReportObject);
          // The parts are concatenated without spaces, for example "March 3" + "-" + "10, yyyy".
          AddElement(element, "dateRange", _startDateString + _dateSeparator + _endDateString);
          AddElement(element, "time", (end - start).ToString());
          AddElement(element, "records", records.ToString());

          // Caller-supplied entries go into the same parameters element. AddElement lowercases
          // their names, so keys that differ only in case produce identically named elements.
          foreach (KeyValuePair<string, string> param in Parameters)
          {
            AddElement(element, param.Key, param.Value);
          }

          Activity.Write(GeneratingReportObject, XmlLog.OuterXml,
            Activity.ActivityEvent.Report,
            State.GetSystemUser(state.Token).ID, state.Token);
        }
      }
      return data;
		}

    private static void AddElement(XmlElement element, string key, string val)
    {
      // The key, lowercased, becomes the element name and the value becomes its content. The new
      // markup is appended to the existing inner XML, which is then parsed again as a whole.
      string elementName = key.ToLower();
      StringBuilder beginTag = new StringBuilder();
      beginTag.Append("<").Append(elementName).Append(">").Append(val).Append("</").Append(elementName).Append(">");

      element.InnerXml = element.InnerXml + beginTag.ToString();
    }
	}
}
