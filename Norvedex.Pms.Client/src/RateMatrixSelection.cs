/*
 * Holds a room type, rate type, base rate and date span that are set only by the constructor and
 * exposed through read-only properties. DateRangeLabel turns the span into display text, and Clone
 * builds a new instance from the same values.
 */
#region

using System;
using Norvedex.Pms.Business;

#endregion

namespace Norvedex.Pms.Client
{
    public class RateMatrixSelection
    {
        private ProductType _roomType;
        private BaseRate _baseRate;
        private RateType _rateType;

        private DateTime _startDate;
        private DateTime _endDate;

        public ProductType RoomType
        {
            get { return this._roomType; }
        }

        public string RoomTypeName
        {
            get { return this._roomType.Name; }
        }

        public RateType RateType
        {
            get { return this._rateType; }
        }

        public BaseRate BaseRate
        {
            get { return this._baseRate; }
        }

        public DateTime StartDate
        {
            // The field keeps any time of day, but callers only see midnight of that date.
            get { return this._startDate.Date; }
        }

        public DateTime EndDate
        {
            get { return this._endDate.Date; }
        }

        public string DateRangeLabel
        {
            get
            {
                // Uses the raw fields, so times of day can change the count; plus one makes the
                // span inclusive, e.g. the 1st to the 3rd gives 3.
                int numDays = (this._endDate - this._startDate).Days + 1;

                // A one-day span shows just that date rather than a count and a range.
                if (numDays == 1)
                {
                    return this._endDate.ToShortDateString();
                }
                return numDays + " " + string.Format(Messages.DatesBetween, this._startDate.ToShortDateString(), this._endDate.ToShortDateString());;
            }
        }

        public RateMatrixSelection(ProductType roomType, RateType rateType, BaseRate baseRate, DateTime startDate, DateTime endDate)
        {
            this._roomType = roomType;
            this._rateType = rateType;
            this._baseRate = baseRate;
            this._startDate = startDate;
            this._endDate = endDate;
        }

        public RateMatrixSelection Clone()
        {
            // Passes the current field values to the constructor, giving a separate selection with
            // equal contents.
            return new RateMatrixSelection(this._roomType, this._rateType, this._baseRate, this._startDate, this._endDate);
        }

    }
}
