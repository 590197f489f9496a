/*
 * Holds one rate record's values for a single date: status, rate type, product, price, minimum
 * stay and availability counts, all as plain get/set properties with no checks.
 */
namespace Norvedex.Pms.Business
{
	[System.Serializable]
	public struct EffectiveRateSubsetInfo
	{
		private double _id;
		private RateStatus _status;
		private double _rateTypeId;
		private double _productID;
		private System.DateTime _date;
		private decimal _rate;
		private int _minStay;
		private int _available;
		private int _maxAvailable;

		public double ID
		{
			get
			{
				return _id;
			}

			set
			{
				_id = value;
			}
		}

		public RateStatus Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
			}
		}

		public double RateTypeId
		{
			get
			{
				return _rateTypeId;
			}

			set
			{
				_rateTypeId = value;
			}
		}

		public double ProductId
		{
			get
			{
				return _productID;
			}

			set
			{
				_productID = value;
			}
		}

		public System.DateTime Date
		{
			get
			{
				return _date;
			}

			set
			{
				_date = value;
			}
		}

		public decimal Rate
		{
			get
			{
				return _rate;
			}

			set
			{
				_rate = value;
			}
		}

		public int MinimumStay
		{
			get
			{
				return _minStay;
			}

			set
			{
				_minStay = value;
			}
		}

		public int Available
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

		public int MaxAvailable
		{
			get
			{
				return _maxAvailable;
			}

			set
			{
				_maxAvailable = value;
			}
		}

	}
}
