namespace Norvedex.Pms.Business
{
    using System;
    using Norvedex.Common;

    /// <summary>
    /// Represents a room available for a set period in the form of a readable data structure.
    /// </summary>
    [Serializable]
    public class AvailableRoom
    {
        /// <summary>
        /// Blackouts are keyed by calendar date only. A date with no entry is open.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.DateTime, bool> _ratesBlackOut = new System.Collections.Generic.Dictionary<System.DateTime, bool>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paid">property id</param>
        /// <param name="roomID"></param>
        /// <param name="roomTypeID"></param>
        /// <param name="roomTypeName"></param>
        /// <param name="code">room code</param>
        /// <param name="extraAdultFee">the amount charges for each extra adult</param>
        /// <param name="extraChildFee">the amount charges for each extra child</param>
        internal AvailableRoom(int paid, double roomID, double roomTypeID, string roomTypeName, string roomTypeDescription, int stdAdults, int stdChildren,
            int maxCapacity, int maxAdults, int maxChildren, string code, decimal extraAdultFee, decimal extraChildFee)
        {
            _PAID = paid;
            _ID = roomID;
            _roomTypeID = roomTypeID;
            _roomTypeName = roomTypeName;
            _roomTypeDescription = roomTypeDescription;
            _stdAdults = stdAdults;
            _stdChildren = stdChildren;
            _maxCapacity = maxCapacity;
            _maxAdults = maxAdults;
            _maxChildren = maxChildren;
            _code = code;
            _extraAdult = extraAdultFee;
            _extraChild = extraChildFee;
            _rates = new System.Collections.Generic.Dictionary<DateTime, DailyRate>();
           
        }


        #region Black Outs

        public void BlackOut(double pRoomId, DateTime pDate)
        {

            // The time of day is dropped, so any time on the same day marks that day. Blacking out
            // a date twice just writes true again.
            this._ratesBlackOut[pDate.Date] = true;
       }
        public bool IsBlackedOut(DateTime pDate)
        {
            // Both a missing date and an entry stored as false count as open. The setter can
            // supply a dictionary that holds false values.
            if(this._ratesBlackOut.ContainsKey(pDate.Date) && this._ratesBlackOut[pDate.Date])
            {
                return true;

            }
            return false;

        }


        #endregion
        /// <summary>
        /// The Room ID
        /// </summary>
        private double _ID;/// <summary>
        /// The Property ID
        /// </summary>
        private int _PAID;
        /// <summary>
        /// Is the PMS ID for this room type
        /// </summary>
        private double _roomTypeID;
        /// <summary>
        /// How the room is described
        /// </summary>
        private string _roomTypeName;
        /// <summary>
        /// A description of the room and its amenities
        /// </summary>
        private string _roomTypeDescription;
        /// <summary>
        /// The number of Adults the room can accommodate at the base rates
        /// </summary>
        private int _stdAdults;
        /// <summary>
        /// The number of children the room can accommodate at the base rates
        /// </summary>
        private int _stdChildren;
        /// <summary>
        /// The maximum number of people the room will hold
        /// </summary>
        private int _maxCapacity;
        /// <summary>
        /// The maximum number of Adults the room will hold
        /// </summary>
        private int _maxAdults;
        /// <summary>
        /// The maximum number of children the room will hold
        /// </summary>
        private int _maxChildren;
        /// <summary>
        /// Internal code for the room
        /// </summary>
        private string _code;
        /// <summary>
        /// Per Adult above the StandardCapacity charges apply
        /// </summary>
        private decimal _extraAdult;
        /// <summary>
        /// Per Child above the StandardChildren charges apply
        /// </summary>
        private decimal _extraChild;
        /// <summary>
        /// The rates for each date in the check in period (more granular rate info)
        /// </summary>
        private System.Collections.Generic.Dictionary<DateTime, DailyRate> _rates;
        /// <summary>
        /// If specified these are the dates covered by _rates
        /// </summary>
        private Nullable<DateTime> _checkInDate;
        /// <summary>
        /// If specified these are the dates covered by _rates
        /// </summary>
        private Nullable<DateTime> _checkoutDate;

        /// <summary>
        /// The Room ID
        /// </summary>
        public double ID
        {
            get
            {
                return _ID;
            }
        }
        /// <summary>
        /// The Property ID
        /// </summary>
        public int PAID
        {
            get
            {
                return _PAID;
            }
        }
        /// <summary>
        /// Is the PMS ID for this room type
        /// </summary>
        public double RoomTypeID
        {
            get
            {
                return _roomTypeID;
            }
        }
        /// <summary>
        /// How the room is described
        /// </summary>
        public string RoomTypeName
        {
            get
            {
                return _roomTypeName;
            }
        }
        /// <summary>
        /// A description of the room and its amenities
        /// </summary>
        public string RoomTypeDescription
        {
            get
            {
                return _roomTypeDescription;
            }
        }
        /// <summary>
        /// The number of Adults the room can accommodate at the base rates
        /// </summary>
        public int StandardAdults
        {
            get
            {
                return _stdAdults;
            }
        }
        /// <summary>
        /// The number of children the room can accommodate at the base rates
        /// </summary>
        public int StandardChildren
        {
            get
            {
                return _stdChildren;
            }
        }
        /// <summary>
        /// The total number of people the room can accommodate at the base rates
        /// </summary>
        public int BaseCapacity
        {
            get
            {
                // Example: 2 standard adults plus 1 standard child gives a base capacity of 3.
                return StandardAdults + StandardChildren;
            }
        }
        /// <summary>
        /// The maximum number of people the room will hold
        /// </summary>
        public int MaximumCapacity
        {
            get
            {
                return _maxCapacity;
            }
        }
        /// <summary>
        /// The maximum number of Adults the room will hold
        /// </summary>
        public int MaximumAdults
        {
            get
            {
                return _maxAdults;
            }
        }
        /// <summary>
        /// The maximum number of children the room will hold
        /// </summary>
        public int MaximumChildren
        {
            get
            {
                return _maxChildren;
            }
        }
        /// <summary>
        /// Internal code for the room
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
        }
        /// <summary>
        /// Per Adult above the StandardCapacity charges apply
        /// </summary>
        public decimal ExtraAdultFee
        {
            get
            {
                return _extraAdult;
            }
        }
        /// <summary>
        /// Per Child above the StandardChildren charges apply
        /// </summary>
        public decimal ExtraChildFee
        {
            get
            {
                return _extraChild;
            }
        }
        /// <summary>
        /// The rates for each date in the check in period (more granular rate info)
        /// </summary>
        public System.Collections.Generic.Dictionary<DateTime, DailyRate> Rates
        {
            get
            {
                return _rates;
            }
        }
        /// <summary>
        /// If specified together with CheckoutDate, the averages cover
        /// from CheckInDate to the day before CheckoutDate
        /// </summary>
        public Nullable<DateTime> CheckInDate
        {
            get
            {
                return _checkInDate;
            }
            set
            {
                _checkInDate = value;
            }
        }
        /// <summary>
        /// If specified together with CheckInDate, the averages cover
        /// from CheckInDate to the day before CheckoutDate
        /// </summary>
        public Nullable<DateTime> CheckoutDate
        {
            get
            {
                return _checkoutDate;
            }
            set
            {
                _checkoutDate = value;
            }
        }
        /// <summary>
        /// The rate id from PMS
        /// </summary>
        public double RateID
        {
            get;
            set;
        }

        /// <summary>
        /// The number of rooms this rate is available for
        /// this is a hack needed for groups
        /// </summary>
        public int AvailableForRate
        {
            get;
            set;
        }


        /// <summary>
        /// Assigning a new dictionary replaces every blackout, and later BlackOut calls write into
        /// the new one.
        /// </summary>
        public System.Collections.Generic.Dictionary<DateTime, bool> RatesBlackOut
        {
            get
            {
                return _ratesBlackOut;
            }
            set
            {
                _ratesBlackOut = value;
            }
        }


        /// <summary>
        /// Calculates the average amount per night of the rooms rate
        /// </summary>
        public decimal AverageRate
        {
            get
            {
                return CalculateAverageRate(false);
            }
        }
        /// <summary>
        /// Calculates the average amount per night of the rooms rate with its markup included if applicable
        /// </summary>
        public decimal AverageRateWithMarkup
        {
            get
            {
                return CalculateAverageRate(true);
            }
        }
        /// <summary>
        /// Calculates the average amount per night of the rooms rate plus tax
        /// </summary>
        public decimal AverageRateWithTax
        {
            get
            {
                // Example: an average rate of 110 plus an average tax of 11 gives 121.
                return AverageRate + AverageTax;
            }
        }
        /// <summary>
        /// Calculates the average amount per night of the rooms rate plus tax and markup
        /// </summary>
        public decimal AverageRateWithTaxAndMarkup
        {
            get
            {
                return AverageRateWithMarkup + CalculateAverageTax(true);
            }
        }
        /// <summary>
        /// Calculates the average amount per night of the rooms tax
        /// </summary>
        public decimal AverageTax
        {
            get
            {
                return CalculateAverageTax(false);
            }
        }

        /// <summary>
        /// Calculates the average amount per night of the rooms rate
        /// </summary>
        private decimal CalculateAverageRate(bool includeMarkup)
        {
            // With no daily rates at all, every average is 0.
            if (_rates.Count == 0)
            {
                return 0;
            }

            decimal totalRate = 0;
            int datesCounted = 0;

            // The range is used only when both dates are set. It runs from check-in through the
            // night before checkout. Example: check-in on the 1st and checkout on the 4th counts
            // the 1st, 2nd and 3rd. Keys must match exactly, including the time part.
            if (this._checkInDate.HasValue && this._checkoutDate.HasValue)
            {
                for (DateTime currentDate = _checkInDate.Value; currentDate <= this._checkoutDate.Value.AddDays(-1); currentDate = currentDate.AddDays(1D))
                {
                    DailyRate dailyRate;
                    // Dates with no rate or an unavailable rate are skipped. They add nothing to
                    // the total and do not count toward the divisor.
                    if (_rates.TryGetValue(currentDate, out dailyRate) && dailyRate.IsAvailable)
                    {
                        decimal rate = includeMarkup ? dailyRate.RateAndMarkup : dailyRate.Rate;
                        totalRate += dailyRate.IsAvailable ? rate : 0;
                        datesCounted++;
                    }
                }
            }
            else
            {
                // Without both dates, every available daily rate is averaged, whatever its date.
                foreach (DailyRate dailyRate in _rates.Values)
                {
                    if (dailyRate.IsAvailable)
                    {
                        decimal rate = includeMarkup ? dailyRate.RateAndMarkup : dailyRate.Rate;
                        totalRate += dailyRate.IsAvailable ? rate : 0;
                        datesCounted++;
                    }
                }
            }
            // Example: rates of 100 and 120 plus one unavailable day give 220 / 2 = 110. If every
            // day is unavailable, the result is 0 rather than a division by zero.
            if (datesCounted != 0)
            {
                return totalRate / datesCounted;
            }
            return 0;
        }

        /// <summary>
        /// Calculates the average amount per night of the rooms tax
        /// </summary>
        private decimal CalculateAverageTax(bool includeMarkup)
        {
            if (_rates.Count == 0)
            {
                return 0;
            }

            decimal totalTax = 0;
            int datesCounted = 0;

            // This uses the same date range and skipping rules as CalculateAverageRate, so the
            // rate average and the tax average cover the same nights.
            if (this._checkInDate.HasValue && this._checkoutDate.HasValue)
            {
                for (DateTime date = _checkInDate.Value; date <= this._checkoutDate.Value.AddDays(-1); date = date.AddDays(1D))
                {
                    DailyRate dailyRate;
                    if (_rates.TryGetValue(date, out dailyRate) && dailyRate.IsAvailable)
                    {
                        // Tax is found as a difference: the taxed total minus the untaxed amount.
                        decimal tax = includeMarkup ? dailyRate.RateAndMarkupAndTax - dailyRate.RateAndMarkup : dailyRate.RateAndTax - dailyRate.Rate;
                        totalTax += dailyRate.IsAvailable ? tax : 0;
                        datesCounted++;
                    }
                }
            }
            else
            {
                foreach (DailyRate dailyRate in _rates.Values)
                {
                    if (dailyRate.IsAvailable)
                    {
                        decimal tax = includeMarkup ? dailyRate.RateAndMarkupAndTax - dailyRate.RateAndMarkup : dailyRate.RateAndTax - dailyRate.Rate;
                        totalTax += dailyRate.IsAvailable ? tax : 0;
                        datesCounted++;
                    }
                }
            }
            // Example: taxes of 10 and 12 over two counted nights average to 11. If no night is
            // counted, the result is 0.
            if (datesCounted != 0)
            {
                return totalTax / datesCounted;
            }
            return 0;
        }


        /// <summary>
        /// Unlike the averages, this includes the end date itself. It returns 0 when none of the
        /// dates has a rate. Example: minimum stays of 2, 3 and 1 give 3.
        /// </summary>
        public int GetGreatestMinimumStay(DateTime start, DateTime end)
        {
            int minStay = 0;
			// Dates are stepped a day at a time, so rate keys are matched only when their time
			// part equals that of start.
			for( DateTime date = start; date <= end; date = date.AddDays( 1 ) )
			{
                if (_rates.ContainsKey(date) && minStay < _rates[date].MinimumStay)
                {
					minStay = _rates[date].MinimumStay;
                }
            }
            return minStay;
        }

		/// <summary>
		/// Returns the minimum stay for Date d. If date d is not present the
		/// default value 1 is returned.
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public int GetMinimumStay( System.DateTime d )
		{
            // This is an exact key match. A missing date gives 1 here, while
            // GetGreatestMinimumStay treats a missing date as 0.
            if (_rates.ContainsKey(d))
            {
                return _rates[d].MinimumStay;
            }
            return 1;
        }

        public void MakeUnavailable()
        {
            // This flips the DailyRate objects held in Rates, so anyone holding those same objects
            // sees them as unavailable. Blackouts are left as they are.
            foreach (System.Collections.Generic.KeyValuePair<DateTime, DailyRate> kvp in this._rates)
            {
                kvp.Value.IsAvailable = false;
            }

        }

    }
}
