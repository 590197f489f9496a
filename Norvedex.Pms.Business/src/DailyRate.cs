/*
 * Holds one date's room price: a base rate, a markup derived as a fraction of that rate, tax
 * computed on demand from a TaxBreakdown, a minimum stay, an availability flag and an extra-adult
 * fee. The combined totals add these parts, and AddExtraAdultCharges folds extra adults into the
 * base rate and then recomputes the markup.
 */
namespace Norvedex.Pms.Business
{
    using System;
    using Norvedex.Common;


    [Serializable]
    public class DailyRate
    {
        #region Constructors

        internal DailyRate(bool isAvailable, DateTime date, decimal rate, decimal markupRate, int minStay, decimal extraAdult, double? rateTypeId)
        {
            _available = isAvailable;
            _date = date;
            _rate = rate;
            _markupRate = markupRate;
            // Markup is the fraction applied to the base rate, e.g. rate 100 with markupRate 0.15
            // gives 15.
            _markup = rate * markupRate;
            _minStay = minStay;
            // The increment changes only the local parameter after _markupRate was stored, so the
            // fee includes markup: 20 at 0.15 becomes 23.
            _extraAdult = extraAdult * (++markupRate);
            _rateTypeID = rateTypeId;
        }

        #endregion

        #region Public Properties (Readonly)

        public DateTime Date
        {
            get
            {
                return _date;
            }
        }
        public decimal Rate
        {
            get
            {
                return _rate;
            }
        }

        public decimal Tax
        {
            get
            {
                // Recomputed on every read from the breakdown and the base rate alone; markup is
                // not passed in.
                return PriceCalculator.CalculateTotalTax( _taxBreakdown, _rate );
            }
        }

        public decimal Markup
        {
            get
            {
                return _markup;
            }
            // Setting Markup or MarkupRate does not update the other; only the constructor and
            // AddExtraAdultCharges derive one from the other.
            set
            {
                _markup = value;
            }
        }

        public decimal MarkupRate
        {
            get
            {
                return _markupRate;
            }
            set
            {
                _markupRate = value;
            }
        }

        public decimal TotalAfterTaxAndMarkup
        {
            get
            {
                return _rate + Tax + _markup;
            }
        }

        public decimal RateAndMarkup
        {
            get
            {
                return _rate + _markup;
            }
        }

        public decimal RateAndTax
        {
            get
            {
                return _rate + Tax;
            }
        }

        public decimal RateAndMarkupAndTax
        {
            get
            {
                return _rate + _markup + Tax;
            }
        }

        /// <summary>
        /// AvailableRoom averages count only dates where this is true, and MakeUnavailable clears
        /// it on every date.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return _available;
            }
            set
            {
                _available = value;
            }
        }

        public int MinimumStay
        {
            get
            {
                return _minStay;
            }
        }

        public decimal ExtraAdultFee
        {
            get
            {
                return _extraAdult;
            }
        }

        public double? RateTypeID
        {
            get
            {
                return _rateTypeID;
            }
        }

		/// <summary>
		/// Tax breakdown for the amount in Rate.
		/// </summary>
		public TaxBreakdown TaxBreakdown
		{
			get
			{
				return _taxBreakdown;
			}
			set
			{
				_taxBreakdown = value;
			}
		}


        #endregion

        #region Public Methods

        public void AddExtraAdultCharges(int numberOfExtraAdults)
        {
            // Strips the markup back out of the stored fee (23 / 1.15 = 20), adds that per extra
            // adult, then reprices the markup: rate 100 with 2 extra adults becomes 140 with
            // markup 21.
            decimal exrateAdultNoMarkup = _extraAdult / (MarkupRate + 1);
            _rate += exrateAdultNoMarkup * numberOfExtraAdults;
            _markup = _rate * _markupRate;
        }

        #endregion

		#region Private Member Variables

        private DateTime _date;
        private decimal _rate;
		private TaxBreakdown _taxBreakdown;
        private decimal _markup;
        private decimal _markupRate;
        private bool _available;
        private int _minStay;
        private decimal _extraAdult;
        private double? _rateTypeID;

		#endregion
	}
}
