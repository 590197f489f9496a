using System;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Wrapper class for the parameters used to look for available rooms.
    /// </summary>
    [Serializable]
    public class AvailabilitySearchParams
    {
        private StateToken _token;
        private double _rateTypeId;
        private double _markupRate;
        private DateTime _checkInDate;
        private DateTime _checkOutDate;
        private bool _includePartialAvailability;
        private bool _includeNotAvailableRooms;
        private double[] _ignoredLineItemIds;
        private bool _ignoreMinStay;
        private bool _ignoreMinStayForOrphanedRooms;
        private decimal _minimumRate;
        private decimal _minimumMarkup;
        private MinimumStayType _minimumStayType;
        private int _numberOfRooms;
        private int _numberOfAdults;
        /// <summary>
        /// Both "ignore" flags default to true. The room and adult counts only take effect when a
        /// caller sets these flags to false, as MultiPropertyAvailabilitySearchParams does.
        /// </summary>
        private bool _ignoreNumberOfRooms = true;
        private bool _ignoreNumberOfAdults = true;

        /// <summary>
        /// RoomTypeId to use when discovering what rooms are available.
        /// <remarks>May be null in which case it is ignored.</remarks>
        /// </summary>
        public virtual double? RoomTypeId { get; set; }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>The token.</value>
        public virtual StateToken Token { get { return _token; } set { _token = value; } }

        /// <summary>
        /// Gets or sets the rate type id.
        /// </summary>
        /// <value>The rate type id.</value>
        public virtual double RateTypeId { get { return _rateTypeId; } set { _rateTypeId = value; } }

        /// <summary>
        /// Gets or sets the markup rate.
        /// </summary>
        /// <value>The markup rate.</value>
        public double MarkupRate { get { return _markupRate; } set { _markupRate = value; } }

        /// <summary>
        /// Gets or sets the check in date.
        /// </summary>
        /// <value>The check in date.</value>
        public DateTime CheckInDate { get { return _checkInDate; } set { _checkInDate = value; } }

        /// <summary>
        /// Gets or sets the check out date.
        /// </summary>
        /// <value>The check out date.</value>
        public DateTime CheckOutDate { get { return _checkOutDate; } set { _checkOutDate = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether to [include partial availability].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include partial availability]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludePartialAvailability { get { return _includePartialAvailability; } set { _includePartialAvailability = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether to [include not available rooms].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include not available rooms]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeNotAvailableRooms { get { return _includeNotAvailableRooms; } set { _includeNotAvailableRooms = value; } }

        /// <summary>
        /// Gets or sets the ignored line item ids.
        /// </summary>
        /// <value>The ignored line item ids.</value>
        public double[] IgnoredLineItemIds { get { return _ignoredLineItemIds; } set { _ignoredLineItemIds = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore min stay].
        /// </summary>
        /// <value><c>true</c> if [ignore min stay]; otherwise, <c>false</c>.</value>
        public bool IgnoreMinStay { get { return _ignoreMinStay; }  set { _ignoreMinStay = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore min stay for orphaned rooms].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [ignore min stay for orphaned rooms]; otherwise, <c>false</c>.
        /// </value>
        public bool IgnoreMinStayForOrphanedRooms { get { return _ignoreMinStayForOrphanedRooms; } set { _ignoreMinStayForOrphanedRooms = value; } }

        /// <summary>
        /// If we're using a min nightly rate, this is it.
        /// </summary>
        /// <value>The minimum rate.</value>
        public decimal MinimumRate { get { return _minimumRate; } set { _minimumRate = value; } }

        /// <summary>
        /// If we're using a min markup amount, this is it.
        /// </summary>
        /// <value>The minimum markup.</value>
        public decimal MinimumMarkup { get { return _minimumMarkup; } set { _minimumMarkup = value; } }

        /// <summary>
        /// Sets the way we determine minimum stay restrictions should be applied evaluated
        /// </summary>
        /// <value>The Type if Minimum stay to use when evaluating availability</value>
        public MinimumStayType MinimumStayType { get { return _minimumStayType; } set { _minimumStayType = value; } }
        /// <summary>
        /// Number of rooms for booking.
        /// </summary>
        /// <value>The number of rooms.</value>
        public int NumberOfRooms { get { return _numberOfRooms; } set { _numberOfRooms = value; } }

        /// <summary>
        /// Number of adults for booking.
        /// </summary>
        /// <value>The number of adults.</value>
        public int NumberOfAdults { get { return _numberOfAdults; } set { _numberOfAdults = value; } }

        /// <summary>
        /// Ignore the number of rooms when checking availability.
        /// </summary>
        public bool IgnoreNumberOfRooms
        {
            get { return _ignoreNumberOfRooms; }
            set { _ignoreNumberOfRooms = value; }
        }

        /// <summary>
        /// Ignore the number of adults when checking availability.
        /// </summary>
        public bool IgnoreNumberOfAdults
        {
            get { return _ignoreNumberOfAdults; }
            set { _ignoreNumberOfAdults = value; }
        }

        /// <summary>
        /// If true, only package items will be provided, when available.
        /// </summary>
        public bool BookPackagesOnly { get; set; }

        /// <summary>
        /// Option to filter by room types available online.
        /// </summary>
        public bool? AvailableOnline { get; set; }

        /// <summary>
        /// Don't use e-commerce logic for determining what room types are available for availability searches.
        /// </summary>
        public bool ForceRoomTypesForAvailability { get; set; }

        /// <summary>
        /// Creates a new AvailabilitySearchParams.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="rateTypeId">The rate type id.</param>
        /// <param name="markupRate">The markup rate.</param>
        /// <param name="checkInDate">The check in date.</param>
        /// <param name="checkOutDate">The check out date.</param>
        public AvailabilitySearchParams(StateToken token, double rateTypeId, double markupRate, DateTime checkInDate, DateTime checkOutDate)
        {
            _token = token;
            _rateTypeId = rateTypeId;
            _markupRate = markupRate;
            _checkInDate = checkInDate;
            _checkOutDate = checkOutDate;
        }
        /// <summary>
        /// ctor required for Serialization.
        /// </summary>
        protected AvailabilitySearchParams()
        {
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents the current <see cref="object"/>.
        /// </returns>
        public override string ToString()
        {
            // Throws when Token is null, and always throws on the multi-property subclass, because
            // its Token getter throws.
            return String.Format("{0}[paid] {1}[rateTypeID] {2}[markup] {3}[cid] {4}[cod] {5}[partial] {6}ignoreMinStay {7}[ids]",
                                 Token.PortalAccountId,
                                 RateTypeId,
                                 MarkupRate,
                                 CheckInDate,
                                 CheckOutDate,
                                 IncludePartialAvailability,
                                 IgnoreMinStay,
                                 IgnoredLineItemIds != null ? Norvedex.Common.Str.CommaSeparatedList(IgnoredLineItemIds) : ""
                                 );
        }
    }
}
