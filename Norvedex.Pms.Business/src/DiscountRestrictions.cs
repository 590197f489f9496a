/*
 * Holds the optional rules a discount must meet and checks a booking against them. Each rule is a
 * nullable value paired with a nullable Is...Limited flag that reads null as false. Setting a flag
 * to false clears its value, and the checks read only the values, so a null value switches that
 * rule off. The PassesRestrictions overloads reduce containers or an invoice to a check-in date, a
 * night count and an amount. CheckBaseRestrictions then applies the rules in a fixed order and
 * rejects at the first failure, and ToString builds a comma-separated summary from each property's
 * Description template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norvedex.Common;
using System.Xml.Serialization;
using System.Collections;
namespace Norvedex.Pms.Business
{
    [Serializable]
	public class DiscountRestrictions : InstanceSerializer<DiscountRestrictions>, INotifyPropertyChanged
	{
		#region fields 
		private int? _limitUses;
		private bool? _isUsesLimited;
		/// <summary>
		/// Assigning a public backing field directly skips its setter. No PropertyChanged is
		/// raised, and the flag-clears-value and min/max rules are bypassed.
		/// </summary>
		public decimal? _limitPurchases;
		public bool? _isPurchasesLimited;
        public decimal? _maxDiscount;
        public bool? _isMaxDiscountLimited;
		public int? _guestStays;
		public bool? _isGuestStaysLimited;
		public DateTime? _bookBefore;
		public bool? _isBookBeforeLimited;
        /// <summary>
        /// CheckBaseRestrictions uses this only when it holds exactly two entries, start then end.
        /// ToString reads indices 0 and 1 whenever it is not null.
        /// </summary>
        public DateTime[] _betweenDates;
        public bool? _isBetweenDatesLimited;
        public int? _daysWithin;
        public bool? _isDaysWithinLimited;
        /// <summary>
        /// Text that is parsed into DaysInWeek by Str.ToEnum during each check.
        /// </summary>
        public string _daysinWeek;
        public bool? _isDaysinWeekLimited;
        private int? _minNights;
        private bool? _isMinNightsLimited;
        private int? _maxNights;
        private bool? _isMaxNightsLimited;
        
		#endregion

        #region properties
        [Description("{0} uses.")]
		public int? LimitUses
		{
			get { return _limitUses; }
			set
			{
				_limitUses = value;
				RaisePropertyChanged("LimitUses");
			}
		}
		public bool IsUsesLimited
		{
			get { return _isUsesLimited == null ? false : _isUsesLimited.Value; }
			set
			{
				// Turning the flag off nulls LimitUses through its setter first, so listeners get
				// LimitUses before IsUsesLimited. Turning it on leaves the value as it was.
				if (value == false)
				{
					LimitUses = null;
				}
				_isUsesLimited = value;
				RaisePropertyChanged("IsUsesLimited");
			}
		}
		[Description("{0} Min purchase")]
		public decimal? LimitPurchases
		{
			get { return _limitPurchases; }
			set
			{
				_limitPurchases = value;
				RaisePropertyChanged("LimitPurchases");
			}
		}
		public bool IsPurchasesLimited
		{
			get { return _isPurchasesLimited == null ? false : _isPurchasesLimited.Value; }
			set
			{
				if (value == false)
				{
					LimitPurchases = null;
				}
				_isPurchasesLimited = value;
				RaisePropertyChanged("IsPurchasesLimited");
			}
		}
        [Description("{0} Max. discount")]
        public decimal? MaxDiscount
        {
            get { return _maxDiscount; }
            set
            {
                _maxDiscount = value;
                RaisePropertyChanged("MaxDiscount");
            }
        }
        public bool IsMaxDiscountLimited
        {
            get { return _isMaxDiscountLimited == null ? false : _isMaxDiscountLimited.Value; }
            set
            {
                if (value == false)
                {
                    MaxDiscount = null;
                }
                _isMaxDiscountLimited = value;
                RaisePropertyChanged("IsMaxDiscountLimited");
            }
        }
		[Description("{0} previous stays")]
		public int? GuestStays
		{
			get { return _guestStays; }
			set
			{
				_guestStays = value;
				RaisePropertyChanged("GuestStays");
			}
		}
		public bool IsGuestStaysLimited
		{
			get { return _isGuestStaysLimited == null ? false : _isGuestStaysLimited.Value; }
			set
			{
				if (value == false)
				{
					GuestStays = null;
				}
				_isGuestStaysLimited = value;
				RaisePropertyChanged("IsGuestStaysLimited");
			}
		}
        [Description("before {0}")]
        public DateTime? BookBefore
		{
			get { return _bookBefore; }
			set
			{
				_bookBefore = value;
				RaisePropertyChanged("BookBefore");
			}
		}
		public bool IsBookBeforeLimited
		{
			get { return _isBookBeforeLimited == null ? false : _isBookBeforeLimited.Value; }
			set
			{
				if (value == false)
				{
					BookBefore = null;
				}
				_isBookBeforeLimited = value;
				RaisePropertyChanged("IsBookBeforeLimited");
			}
		}
        public DateTime[] BetweenDates
        {
            get { return _betweenDates; }
            set
            {
                _betweenDates = value;
                RaisePropertyChanged("BetweenDates");
            }
        }
		public bool IsBetweenDatesLimited
		{
            get { return _isBetweenDatesLimited == null ? false : _isBetweenDatesLimited.Value; }
			set
			{
				if (value == false)
				{
					BetweenDates = null;
				}
				_isBetweenDatesLimited = value;
				RaisePropertyChanged("IsBetweenDatesLimited");
			}
		}
        [Description("{0} days within arrival")]
        public int? DaysWithin
        {
            get { return _daysWithin; }
            set
            {
                _daysWithin = value;
                RaisePropertyChanged("DaysWithin");
            }
        }
        public bool IsDaysWithinLimited
        {
            get { return _isDaysWithinLimited == null ? false : _isDaysWithinLimited.Value; }
            set
            {
                if (value == false)
                {
                    DaysWithin = null;
                }
                _isDaysWithinLimited = value;
                RaisePropertyChanged("IsDaysWithinLimited");
            }
        }
        [Description("Arrive on {0}")]
        public string DaysinWeek
        {
            get { return _daysinWeek; }
            set
            {
                _daysinWeek = value;
                RaisePropertyChanged("DaysinWeek");                
            }
        }
        public bool IsDaysinWeekLimited
        {
            get { return _isDaysinWeekLimited == null ? false : _isDaysinWeekLimited.Value; }
            set
            {
                if (value == false)
                {
                    DaysinWeek = null;
                }
                _isDaysinWeekLimited = value;
                RaisePropertyChanged("IsDaysinWeekLimited");
            }
        }
        [Description("Min {0} night(s)")]
        public int? MinNights
        {
            get { return _minNights; }
            set
            {
                _minNights = value;
                // After storing, a min at or above a non-null max pushes the max to min + 1
                // through the MaxNights setter; for example, min 5 with max 4 gives max 6. A null
                // min leaves the max alone because a lifted comparison with null is false.
                if (MaxNights != null && MinNights >= MaxNights)
                    MaxNights = value + 1;
                RaisePropertyChanged("MinNights");
            }
        }
        public bool IsMinNightsLimited
        {
            get { return _isMinNightsLimited == null ? false : _isMinNightsLimited.Value; }
            set
            {
                if (value == false)
                {
                    MinNights = null;
                }
                _isMinNightsLimited = value;
                RaisePropertyChanged("IsMinNightsLimited");
            }
        }
        [Description("Max {0} night(s)")]
        public int? MaxNights
        {
            get { return _maxNights; }
            // Setting null always stores null, because MinNights >= null is false.
            set
            {
                // A max at or below the current min is stored as min + 1. Min 3 with max 3
                // requested stores 4, so min and max can never be equal.
                if (MinNights != null && MinNights >= value)
                    _maxNights = MinNights + 1;
                else
                    _maxNights = value;
                RaisePropertyChanged("MaxNights");
            }
        }
        public bool IsMaxNightsLimited
        {
            get { return _isMaxNightsLimited == null ? false : _isMaxNightsLimited.Value; }
            set
            {
                if (value == false)
                {
                    MaxNights = null;
                }
                _isMaxNightsLimited = value;
                RaisePropertyChanged("IsMaxNightsLimited");
            }
        }
		#endregion

        #region methods 
        public override string ToString()
        {            
            // Walks the public properties by reflection and formats each non-null one that carries
            // a Description, showing decimals as C2 currency and dates as short dates. The Is...
            // flags and BetweenDates have no Description and are skipped. Example: LimitUses 3 and
            // MinNights 2 give "3 uses." and "Min 2 night(s)". The order follows GetProperties,
            // which .NET doesn't guarantee.
            var rStrings = new List<string>();
            var t = this.GetType();
            var properties = t.GetProperties();
            foreach (var info in properties)
            {
                var value = info.GetValue(this, null);
                if (value == null) continue;
                var attribs = info.GetCustomAttributes(true);
                foreach (var attrib in attribs)
                {
                    var descAttrib = attrib as DescriptionAttribute;
                    if (descAttrib == null) continue;
                    if (value is decimal)
                        value = ((decimal)value).ToString("C2");
                    if (value is DateTime)
                        value = ((DateTime)value).ToShortDateString();

                    rStrings.Add(string.Format(descAttrib.Description, value));
                }
            }
            // BetweenDates has no Description, so it is added here, and a non-null array must hold
            // at least two dates.
            if (BetweenDates != null)
                rStrings.Add(string.Format("Valid {0}-{1}", BetweenDates[0].ToShortDateString(), BetweenDates[1].ToShortDateString()));

            // A null result from Str.CommaSeparatedList becomes an empty string.
            return Str.CommaSeparatedList(rStrings) ?? "";
        }
        internal bool PassesRestrictions(IList<Business.ContainerLite> containerLites, DateTime bookedDate, int? usage, double? UserID)
        {
            // A null or empty list never passes, whatever the rules are.
            if (containerLites == null || containerLites.Count == 0) return false;
            var newCheckInDate = DateTime.MaxValue;
            var newCheckOutDate = DateTime.MinValue;
            var total_nights = 0;
            var total_amount = 0m;
            // Dates come only from lodging containers and lodging packages, but every container
            // adds to the amount. Check-out is the day after the last lodging date, so lodging
            // from the 1st through the 3rd gives a check-out on the 4th and 3 nights. With no
            // lodging at all, the span stays MaxValue to MinValue and the night count comes out
            // negative.
            foreach (var c in containerLites)
            {
                if (c.Type == Container.ContainerType.Lodging || c.IsLodgingPackage)
                {
                    if (c.GetFirstLodgingDate < newCheckInDate) newCheckInDate = c.GetFirstLodgingDate;
                    if (c.GetLastLodgingDate >= newCheckOutDate) newCheckOutDate = c.GetLastLodgingDate.AddDays(1);
                }
                total_amount += c.Amount;
            }
            total_nights = (newCheckOutDate - newCheckInDate).Days;
            return CheckBaseRestrictions(newCheckInDate, total_amount, usage, UserID, bookedDate, total_nights);
        }        
        internal bool PassesRestrictions(IList<Container> containerLites, DateTime bookedDate, int? usage, double? UserID)
        {
            if (containerLites == null || containerLites.Count == 0) return false;
            var newCheckInDate = DateTime.MaxValue;
            var newCheckOutDate = DateTime.MinValue;
            var total_nights = 0;
            var total_amount = 0m;
            // The same reduction as above, except that null lodging dates are skipped and the
            // amount is TotalAmountBeforeTaxAndMarkup.
            foreach (Container c in containerLites)
            {
                if (c.Type == Container.ContainerType.Lodging || c.IsLodgingPackage)
                {
                    var chk = c.GetFirstLodgingDate();
                    if (chk != null && chk < newCheckInDate) newCheckInDate = (DateTime)c.GetFirstLodgingDate();
                    var chk1 = c.GetLastLodgingDate();
                    if (chk1 != null && chk1 >= newCheckOutDate) newCheckOutDate = c.GetLastLodgingDate().Value.AddDays(1);
                }
                total_amount += c.TotalAmountBeforeTaxAndMarkup;
            }
            total_nights = (newCheckOutDate - newCheckInDate).Days;
            return CheckBaseRestrictions(newCheckInDate, total_amount, usage, UserID, bookedDate, total_nights);
        }
        internal bool PassesRestrictions(Invoice inv, DateTime bookedDate, int? usage)
        {                        
            // The invoice supplies its own dates, night count and amount, and its PrimaryContactID
            // is passed as the user. A null CheckInDate or CheckOutDate makes .Value throw
            // InvalidOperationException.
            var newCheckInDate = inv.CheckInDate.Value;
            var newCheckOutDate = inv.CheckOutDate.Value;
            var total_nights = inv.TotalNightsStay;
            var total_amount = inv.TotalAmountBeforeTaxAndMarkup;
            return CheckBaseRestrictions(newCheckInDate, total_amount, usage, inv.PrimaryContactID, bookedDate, total_nights);            
        }
        private bool CheckBaseRestrictions(DateTime newCheckInDate, decimal total_amount, int? usage, double? UserID, DateTime bookedDate, int total_nights)
        {
            // A usage equal to or above the limit is rejected, so LimitUses 3 passes usage 2 and
            // fails usage 3. A null usage skips this check.
            if (usage != null && LimitUses != null)
            {
                if (usage.Value >= LimitUses.Value)
                {
                    return false;
                }
            }

            // The amount must reach the minimum, and an equal amount passes.
            if (LimitPurchases != null)
            {
                if (LimitPurchases.Value > total_amount)
                {
                    return false;
                }
            }

            // This compares GuestStays against the user's UsersSalesInfo.TotalSales. It is skipped
            // when there is no UserID or when User.Get finds no user.
            if (UserID != null && GuestStays != null)
            {
                var user = User.Get(UserID.Value);
                if (user != null)
                {
                    if (user.UsersSalesInfo.TotalSales < GuestStays.Value)
                    {
                        return false;
                    }
                }
            }

            // Booking on or before BookBefore passes. The comparison includes the time of day, so
            // if BookBefore holds midnight, a booking later that same day is after it and fails.
            if (BookBefore != null)
            {
                if (bookedDate > BookBefore.Value)
                {
                    return false;
                }
            }

            // Only a two-entry array is checked. Check-in must fall between the start and end
            // dates inclusive, with the time of day dropped from both bounds.
            if (BetweenDates != null && BetweenDates.Length == 2)
            {
                if (newCheckInDate < BetweenDates[0].Date || newCheckInDate > BetweenDates[1].Date)
                {
                    return false;
                }
            }

            if (DaysWithin != null)
            {
                // days_within counts the booking day: booking on the 1st for a check-in on the 5th
                // gives 4 + 1 = 5, which passes DaysWithin 5 and fails DaysWithin 4. A check-in
                // before the booking fails, but TimeSpan.Days truncates toward zero, so a gap
                // counts as negative only when check-in is a full day or more earlier.
                var days_within = (newCheckInDate - bookedDate).Days + 1;
                if (days_within > DaysWithin.Value || (newCheckInDate - bookedDate).Days < 0)
                {
                    return false;
                }
            }

            // Min and max nights are both inclusive: MinNights 2 with MaxNights 5 accepts stays of
            // 2 through 5 nights.
            if (MinNights != null)
            {
                if (total_nights < MinNights.Value)
                {
                    return false;
                }
            }

            if (MaxNights != null)
            {
                if (total_nights > MaxNights.Value)
                {
                    return false;
                }
            }
            if (DaysinWeek != null)
            {
                // DaysinWeek is parsed into the DaysInWeek enum on every check, and the check-in
                // date's weekday must be among the parsed days.
                var weekdays = Str.ToEnum<DaysInWeek>(DaysinWeek);
                if (!newCheckInDate.DayOfWeek.IsDayOfWeekInDaysInWeek(weekdays))
                {
                    return false;
                }
            }

            // Reaching here means every non-null rule passed; with all rules null, any booking
            // passes.
            return true;
        }
		#endregion

		#region notify
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(string property)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property));
		}

		#endregion
    }
}
