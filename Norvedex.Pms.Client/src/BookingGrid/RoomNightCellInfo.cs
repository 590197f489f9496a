namespace Norvedex.Pms.Client.BookingGrid
{
    /// <summary>
    /// It's child cell object that represents the Grid Cells in the RoomNightView of the Booking Grid.
    /// It represents the amount per occupied room at one day in the period including flags like Reserved or Booked
    /// </summary>
    public class RoomNightCellInfo : CellInfo
    {
        /// <summary>
        /// Required as delegate for Amount Changed event.
        /// </summary>
        public delegate void AmountChanged(RoomNightCellInfo info);
        /// <summary>
        /// Required as delegate for Booked Changed event.
        /// </summary>
        public delegate void BookedChanged(RoomNightCellInfo info, bool previous);

        /// <summary>
        /// Event to notify the controller that the amount has been changed.
        /// </summary>
        public event AmountChanged ChangedAmount;
        /// <summary>
        /// Event to notify the controller that the booked status has been changed.
        /// </summary>
        public event BookedChanged ChangedBookedStatus;

        /// <summary>
        /// Overrides the abstract Text property.
        /// </summary>
        public override string Text
        {
            get
            {
                // The currency format follows the current culture, so the shown text differs by
                // machine.
                return Amount.ToString("C2");

            }
            set
            {
                // Parsing uses the current culture with currency style, so it accepts the text
                // from the getter; invalid text throws, and on success the setter may raise
                // ChangedAmount.
                Amount = decimal.Parse(value,System.Globalization.NumberStyles.Currency);

            }
        }

        /// <summary>
        /// The actual dollard amount of this cell per day and per room occupied.
        /// </summary>
        decimal _amount = 0.0m;
        /// <summary>
        /// The actual dollard amount of this cell per day and per room occupied.
        /// </summary>
        public decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                // ChangedAmount is raised only when a subscriber exists and the value actually
                // changes; assigning the same amount stays silent.
                decimal oldamount = _amount;
                _amount = value;
                if (ChangedAmount != null && oldamount != _amount)
                {
                    ChangedAmount(this);
                }
            }

        }

        ///<summary>
        /// Method to set the amount directly without calling the change event.
        /// </summary>
        public void SetAmount(decimal amount)
        {
            // Lets the caller load or recalculate an amount without raising ChangedAmount.
            _amount = amount;
        }

        /// <summary>
        /// Returns the rate the room should cost without any offers or taxes.
        /// </summary>
        public decimal BaseRate { get; set; }

        /// <summary>
        /// The actual availability for each room type at each day.
        /// </summary>
        public bool Available { get; set; }

        /// <summary>
        /// Field that holds whether the cell has been booked or not (for GroupSelected Cells).
        /// </summary>
        private bool _booked;

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public RoomNightCellInfo(decimal amount)
        {
            // Sets the field rather than the property, so building a cell never raises
            // ChangedAmount.
            _amount = amount;
            Available = true;
            // Since _booked starts false, this always leaves it false.
            _booked = _booked && Available;
        }

        ///<summary>
        /// Booked property (and notification for the parent box about the changes).
        /// </summary>
        public bool Booked
        {
            get { return _booked; }
            set
            {
                bool previous = _booked;
                // A cell that is not available can never become booked; setting true on it keeps
                // it false.
                _booked = value && Available;
                // Because of the Available check above, setting true on an unavailable cell that
                // is already unbooked raises no event.
                if (ChangedBookedStatus != null && previous != _booked)
                {
                    ChangedBookedStatus(this, previous);
                }
            }
        }
    }
}
