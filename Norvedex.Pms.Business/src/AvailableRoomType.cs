/*
 * Holds one room type offered for a stay: its fixed capacities, a date-keyed set of DailyRate
 * entries in Rates, and a set of blacked-out dates. It also derives stay figures from those rates.
 * AvailableRates picks the available nights in the stay, and the total, markup, tax and same-rate
 * properties all sum or compare over that set, recomputing on every read. The constructor creates
 * Rates empty, and every rate property reads it without a null check, so it must stay non-null.
 * The static helpers work on lists of room types in which null entries stand for rooms not yet
 * assigned.
 */
namespace Norvedex.Pms.Business
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Norvedex.Common;


	[Serializable]
	public class AvailableRoomType
	{
		#region Property: ID
		private double _ID;
		public double ID
		{
			get { return _ID; }
		}
		#endregion

		#region Property: RateID
		public double RateID { get; set; }
		#endregion

		#region Property: Name
		private string _name = null;
		public string Name
		{
			get { return _name; }
		}
		#endregion

		#region Property: Description
		private string _description = null;
		public string Description
		{
			get { return _description; }
		}
		#endregion

		#region Property: Code
		private string _code = null;
		public string Code
		{
			get { return _code; }
		}
		#endregion

		#region Property: MaximumCapacity
		private int _maxCapacity;
		public int MaximumCapacity
		{
			get { return _maxCapacity; }
		}
		#endregion

		#region Property: BaseCapacity
		private int _baseCapacity;
		public int BaseCapacity
		{
			get { return _baseCapacity; }
		}
		#endregion

		#region Property: RoomIds
		private List<double> _roomIds = new List<double>();
		public List<double> RoomIds
		{
			get { return _roomIds; }
		}
		#endregion

		#region Property: NumberOfRooms
		private int _numberOfRooms = 1;
		public int NumberOfRooms
		{
			get { return _numberOfRooms; }
			set { _numberOfRooms = value; }
		}
		#endregion

		#region Property: NumberOfExtraGuests
		private int _numberOfExtraGuests = 0;
		public int NumberOfExtraGuests
		{
			get { return _numberOfExtraGuests; }
			set { _numberOfExtraGuests = value; }
		}
		#endregion

		#region Property: UnusedCapacity
		private int unusedCapacity = 0;
		public int UnusedCapacity
		{
			get { return unusedCapacity; }
			set { unusedCapacity = value; }
		}
		#endregion

		#region Property: CheckInDate
		private DateTime _checkInDate;
		public DateTime CheckInDate
		{
			get { return _checkInDate; }
			set { _checkInDate = value; }
		}
		#endregion

		#region Property: CheckOutDate
		private DateTime _checkOutDate;
		public DateTime CheckOutDate
		{
			get { return _checkOutDate; }
			set { _checkOutDate = value; }
		}
		#endregion

		#region Property: RatesBlackOut
		/// <summary>
		/// The setter can swap in another dictionary; BlackOut and IsBlackedOut always act on
		/// whichever dictionary is current.
		/// </summary>
		private Dictionary<DateTime, bool> _ratesBlackOut = new Dictionary<DateTime, bool>();
		public Dictionary<DateTime, bool> RatesBlackOut
		{
			get { return _ratesBlackOut; }
			set { _ratesBlackOut = value; }
		}
		#endregion

		#region Property: AvailableRates
		/// <summary>
		/// The night range is half-open and ignores time of day: check-in 1 Mar and check-out 4 Mar
		/// keep rates dated 1, 2 and 3 Mar, and only those marked available; order follows the
		/// dictionary's enumeration.
		/// </summary>
		public DailyRate[] AvailableRates
		{
			get
			{
				List<DailyRate> rates = new List<DailyRate>();
				foreach (DailyRate rate in Rates.Values)
				{
					if (rate.Date >= _checkInDate.Date && rate.Date < _checkOutDate.Date && rate.IsAvailable)
					{
						rates.Add(rate);
					}
				}
				return rates.ToArray();
			}
		}
		#endregion

		#region Property: ExtraAdultFee
		/// <summary>
		/// Returns the fee of whichever rate the dictionary enumerates first, whatever its date or
		/// availability; returns 0 when Rates is empty.
		/// </summary>
		public decimal ExtraAdultFee
		{
			get
			{
				foreach (DailyRate rate in Rates.Values)
				{
					return rate.ExtraAdultFee;
				}
				return 0;
			}
		}
		#endregion

		#region Field: PhotoThumbnailFileName
		public string PhotoThumbnailFileName;
		#endregion

		#region Field: PhotoSmallThumbnailFileName
		public string PhotoSmallThumbnailFileName;
		#endregion

		#region Property: AverageRate
		/// <summary>
		/// Averages RateAndMarkup over the same nights AvailableRates selects, e.g. 100 and 120
		/// give 110; returns 0 both for an empty Rates and when no night qualifies, so it never
		/// divides by zero.
		/// </summary>
		public decimal AverageRate
		{
			get
			{
				if (Rates.Count == 0)
				{
					return 0;
				}
				decimal totalRate = 0;
				int count = 0;
				foreach (DailyRate rate in Rates.Values)
				{
					if (rate.Date >= _checkInDate.Date && rate.Date < _checkOutDate.Date)
					{
						if (rate.IsAvailable)
						{
							count++;
							totalRate += rate.RateAndMarkup;
						}
					}
				}
				if (count == 0)
				{
					return 0;
				}
				else
				{
					return totalRate / count;
				}
			}
		}
		#endregion

		#region Property: TotalRate
		/// <summary>
		/// Adds Rate and Markup per night; the early return gives the same 0 an empty loop would.
		/// </summary>
		public decimal TotalRate
		{
			get
			{
				if (Rates.Count == 0)
				{
					return 0;
				}
				decimal totalRate = 0;
				foreach (DailyRate rate in AvailableRates)
				{
					totalRate += rate.Rate + rate.Markup;
				}
				return totalRate;
			}
		}
		#endregion

		#region DiscardMarkup
		/// <summary>
		/// Zeroes Markup on every stored rate, including nights outside the stay, by changing the
		/// DailyRate objects themselves; afterwards TotalMarkup reads 0 and TotalRate equals
		/// TotalRateBeforeMarkup.
		/// </summary>
		public void DiscardMarkup()
		{
			foreach (DailyRate rate in Rates.Values)
			{
				rate.Markup = 0;
			}
		}
		#endregion

		#region Property: TotalRateBeforeMarkup
		public decimal TotalRateBeforeMarkup
		{
			get
			{
				if (Rates.Count == 0)
				{
					return 0;
				}
				decimal totalRate = 0;
				foreach (DailyRate rate in AvailableRates)
				{
					totalRate += rate.Rate;
				}
				return totalRate;
			}
		}
		#endregion

		#region Property: TotalMarkup
		public decimal TotalMarkup
		{
			get
			{
				if (Rates.Count == 0)
				{
					return 0;
				}
				decimal totalMarkup = 0;
				foreach (DailyRate rate in AvailableRates)
				{
					totalMarkup += rate.Markup;
				}
				return totalMarkup;
			}
		}
		#endregion

		#region Property: TotalTax
		/// <summary>
		/// Sums Tax over the nights AvailableRates returns.
		/// </summary>
		public decimal TotalTax
		{
			get
			{
				if (Rates.Count == 0)
				{
					return 0;
				}
				decimal totalTax = 0;
				foreach (DailyRate rate in AvailableRates)
				{
					totalTax += rate.Tax;
				}
				return totalTax;
			}
		}
		#endregion

		#region Property: Rates
		/// <summary>
		/// Keyed by date; filled by callers after construction.
		/// </summary>
		public Dictionary<DateTime, DailyRate> Rates;
		#endregion

		#region Property: AvailableForRate
		public int AvailableForRate { get; set; }
		#endregion

		#region Property: AreNightlyRatesTheSame
		/// <summary>
		/// True when one rate or none is stored. Otherwise each available night's
		/// TotalAfterTaxAndMarkup is compared with the previous night's, and the comparison only
		/// runs once the previous total is above 0, so totals 0 then 90 still give true.
		/// </summary>
		public bool AreNightlyRatesTheSame
		{
			get
			{
				if (Rates.Count <= 1)
				{
					return true;
				}
				decimal lastRate = 0;
				foreach (DailyRate rate in AvailableRates)
				{
					if (lastRate > 0 && rate.TotalAfterTaxAndMarkup != lastRate)
					{
						return false;
					}
					lastRate = rate.TotalAfterTaxAndMarkup;
				}
				return true;
			}
		}
		#endregion

		#region Field: LinkedPackages
		private List<PackageProductLinkBase> linkedPackages = new List<PackageProductLinkBase>();
		public List<PackageProductLinkBase> LinkedPackages
		{
			get { return linkedPackages; }
			set { linkedPackages = value; }
		}
		#endregion

		#region ctor
		/// <summary>
		/// Identity, name, code and capacities have no setters, so the values passed here stay
		/// fixed for the object's life.
		/// </summary>
		internal AvailableRoomType(double ID, string name, string description, string code, int baseCapacity, int maxCapacity, 
			DateTime checkInDate, DateTime checkOutDate)
		{
			_ID = ID;
			_name = name;
			_description = description;
			_code = code;
			_maxCapacity = maxCapacity;
			_baseCapacity = baseCapacity;
			_checkInDate = checkInDate;
			_checkOutDate = checkOutDate;
			Rates = new Dictionary<DateTime, DailyRate>();
		}
		#endregion

		#region Clone
		internal AvailableRoomType Clone()
		{
			return Lib.Clone<AvailableRoomType>(this);
		}
		#endregion

		#region ToString
		/// <summary>
		/// Shows AverageRate and ExtraAdultFee to two decimals; the extra-guest and unused-capacity
		/// notes appear only when their counts are above 0.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"Room ID {0} \"{1}\" (base {2}; max {3}; ${4:F2}; extra adult=${5:F2}{6}{7})",
				ID, 
				Name,
				BaseCapacity,
				MaximumCapacity,
				AverageRate,
				ExtraAdultFee,
				NumberOfExtraGuests > 0 ? string.Format(" {0} extra guests assigned", NumberOfExtraGuests) : string.Empty,
				unusedCapacity > 0 ? string.Format(" {0} unused capacity", unusedCapacity) : string.Empty);
		}

		/// <summary>
		/// Numbers lines from 1 and prints null entries as "not assigned", so each line keeps its
		/// list position.
		/// </summary>
		public static string AvailableRoomTypeListToString(List<AvailableRoomType> rooms)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < rooms.Count; i++)
			{
				if (rooms[i] == null)
					sb.AppendLine((i + 1) + ". not assigned");
				else
					sb.AppendLine((i + 1) + ". " + rooms[i].ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Skips nulls and returns the first room whose ID equals the given value exactly, or null
		/// when none matches.
		/// </summary>
		public static AvailableRoomType FindRoomInListByID(List<AvailableRoomType> rooms, double ID)
		{
			foreach (AvailableRoomType room in rooms)
			{
				if(room != null && room.ID == ID)
				{
					return room;
				}
			}
			return null;
		}

		/// <summary>
		/// Sums BaseCapacity, skipping nulls; an empty list gives 0.
		/// </summary>
		public static int CalculateTotalBaseCapacity(List<AvailableRoomType> rooms)
		{
			int capacity = 0;
			foreach (AvailableRoomType room in rooms)
			{
				if (room != null)
				{
					capacity += room.BaseCapacity;
				}
			}
			return capacity;
		}

		/// <summary>
		/// Same as above but sums MaximumCapacity.
		/// </summary>
		public static int CalculateMaxGuestCapacity(List<AvailableRoomType> rooms)
		{
			int capacity = 0;
			foreach (AvailableRoomType room in rooms)
			{
				if (room != null)
				{
					capacity += room.MaximumCapacity;
				}
			}
			return capacity;
		}
		#endregion

		#region BlackOut
		/// <summary>
		/// Stores the date without its time, so any time on that day marks the same entry.
		/// </summary>
		public void BlackOut(double pRoomId, DateTime pDate)
		{
			_ratesBlackOut[pDate.Date] = true;
		}
		
		/// <summary>
		/// True only when the calendar date is present and set to true; dates never blacked out
		/// read false.
		/// </summary>
		public bool IsBlackedOut(DateTime pDate)
		{
			return _ratesBlackOut.ContainsKey(pDate.Date) && _ratesBlackOut[pDate.Date];
		}
		#endregion
	}
}
