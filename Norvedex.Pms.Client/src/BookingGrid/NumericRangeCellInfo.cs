namespace Norvedex.Pms.Client.BookingGrid
{
    /// <summary>
    /// It's child cell object that represents a cell inside the GuestCountView of the Booking Grid.
    /// It represents a number between 0 and int.MaxValue - to display the number of kids and adults for one room
    /// as a a guest number or how many adult and kids are allowed to stay in one room
    /// as a MAX occupancy.
    /// </summary>
    public class NumericRangeCellInfo : CellInfo
    {
        /// <summary>
        /// Required as delegate for Guest number changed event.
        /// </summary>
        public delegate void GuestNumberChanged(NumericRangeCellInfo cell, bool changeprice);
        /// <summary>
        /// Event to notify the controller that the guest count has changed.
        /// </summary>
        public event GuestNumberChanged GuestCountChanged = delegate { };

        /// <summary>
        /// Default parameter constructor.
        /// </summary>
        public NumericRangeCellInfo()
        {
            // Only Maximum is set here, to int.MaxValue; Standard and the number stay 0 and no
            // GuestCountChanged is raised.
            Maximum = Maximum = int.MaxValue;
            Minimum = 0;
        }

        /// <summary>
        /// Three parameter constructor.
        /// The max and the second value to represents the actual Occupants of the room.
        /// </summary>
        /// <param name="value"> Actual value of the object, interpretation depens on usage</param>
        /// <param name="max">represents the highest possible value</param>
        /// <param name="standard">represents the standard value</param>
        public NumericRangeCellInfo(decimal value, decimal max, decimal standard)
        {

            // The bounds and Standard must be assigned before Number, because the Number setter
            // raises GuestCountChanged and compares against Standard.
            Maximum = max;
            Minimum = 0;
            Standard = standard;
            Number = value;
        }
        /// <summary>
        /// Overrides the abstract text property to set the number as a text.
        /// </summary>
        public override string Text
        {
            get
            {
                return Number.ToString();
            }
            set
            {
                decimal parsed;
                // Text that does not parse is ignored, and a parsed value goes to the field
                // directly, so no GuestCountChanged is raised and Minimum and Maximum are not
                // applied.
                if (decimal.TryParse(value, out parsed))
                    _number = parsed;
            }
        }

        /// <summary>
        /// The highest allowed value.
        /// </summary>
        public decimal Maximum;

        /// <summary>
        /// The smallest allowed value. This is usually 0 but can be set.
        /// </summary>
        public decimal Minimum;

        /// <summary>
        /// The standard value that is represented by this cell. This will determine if an additional charge is applied to
        /// the user.
        /// </summary>
        public decimal Standard;

        /// <summary>
        /// Actual number that represents this cell.
        /// </summary>
        decimal _number;

        /// <summary>
        /// Gets or sets the number property. This number represents for instance the amount of occupants.
        /// We use a delegate to notify the controller that the Guestcount has changed to set
        /// the new amount for the adults and kids in this room for the rest of the period.
        /// </summary>
        public decimal Number
        {
            get
            {
                return _number;
            }
            set
            {
                // The event is raised on every assignment, even when the value does not change;
                // the handler list starts with an empty delegate, so it is never null.
                var previous = _number;
                _number = value;
                // Price flag, with Standard 2: from 2 to 3 it is true; from 0 to 3 it is false
                // because previous is 0; from 3 back to 2 it is true; from 1 to 2 it is false.
                GuestCountChanged(this, (_number > Standard && previous != 0) || (_number == Standard && previous > _number));
            }
        }

    }
}
