/*
 * Supplies the fixed choice lists and label dictionaries used for prefixes, extra availability,
 * child ages, days before check-in, cancellation thresholds and deposit bases. Each one is built
 * on first read, cached in a static field and returned as that same instance afterwards, so a
 * caller that modifies a returned collection changes it for every later caller. Alongside these
 * sit conversions between Status and the availability strings, and between System.DayOfWeek and
 * the DaysInWeek flags.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	/// <summary />
	public static class EnumHelper
	{
		/// <summary>
		/// Stays null until Prefixes is first read.
		/// </summary>
		private static List<string> _prefixes;
		/// <summary />
		public static List<string> Prefixes
		{
			get
			{
				// The ?? assignment builds the eight-entry list only once; every later read
				// returns the cached list in this exact order.
				return _prefixes ?? (_prefixes = new List<string> {
					"",
					"Mr.",
					"Mrs.",
					"Ms.",
					"Dr.",
					"Rev.",
					"Mr. & Mrs.",
					"Dr. & Mrs." });
			}
		}

		private static List<string> _extraAvail;
		/// <summary />
		public static List<string> ExtraAvailability
		{
			get
			{
				// This list is built on first read and returned as the same cached list on every
				// later read.
				if (_extraAvail == null)
				{
					// These two strings must match character for character the ones used by
					// ConvertStatusToExtraAvailability and ConvertExtraAvailabilityToStatus, or
					// the round trip between them fails.
					List<string> v = new List<string> { 
						"Available",
						"Out of Stock"
					};
					_extraAvail = v;
					return v;
				}
				else
					return _extraAvail;
			}
		}

		/// <summary />
		public static string ConvertStatusToExtraAvailability(Status status)
		{
			// Only Active and Inactive have an availability label, so any other Status value
			// throws.
			switch (status)
			{
				case Status.Active:
					return "Available";
				case Status.Inactive:
					return "Out of Stock";
				default:
					throw new NotImplementedException("Unrecognized Extra status provided.");
			}
		}

		/// <summary />
		public static Status ConvertExtraAvailabilityToStatus(string extraAvailability)
		{
			// The comparison is exact and case-sensitive, so "available" or null reaches the throw
			// below.
			if (extraAvailability == "Available")
				return Status.Active;
			if (extraAvailability == "Out of Stock")
				return Status.Inactive;

			throw new NotImplementedException("Unrecognized Extra Availability specified");
		}

		/// <summary>
		/// Extension method that maps each day by name rather than by cast, since DaysInWeek is
		/// used as bit flags in this file. A value outside Sunday to Saturday, such as
		/// (DayOfWeek)7, throws.
		/// </summary>
		public static DaysInWeek ConvertDayOfWeek(this DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Sunday:
					return DaysInWeek.Sunday;
				case DayOfWeek.Monday:
					return DaysInWeek.Monday;
				case DayOfWeek.Tuesday:
					return DaysInWeek.Tuesday;
				case DayOfWeek.Wednesday:
					return DaysInWeek.Wednesday;
				case DayOfWeek.Thursday:
					return DaysInWeek.Thursday;
				case DayOfWeek.Friday:
					return DaysInWeek.Friday;
				case DayOfWeek.Saturday:
					return DaysInWeek.Saturday;
				default:
					throw new ArgumentOutOfRangeException("day");
			}
		}

		public static bool IsDayOfWeekInDaysInWeek(this DayOfWeek dayOfWeek, DaysInWeek daysInWeek)
		{
			// Tests whether the day's flag is set in the mask. Example: Monday against
			// Monday|Friday gives (mask & Monday) = Monday, which is not None, so the result is
			// true; Sunday against the same mask gives None, so it is false. An undefined day
			// returns false here instead of throwing as ConvertDayOfWeek does.
			switch (dayOfWeek)
			{
				case DayOfWeek.Sunday:
					return ((daysInWeek & DaysInWeek.Sunday) != DaysInWeek.None);
				case DayOfWeek.Monday:
					return ((daysInWeek & DaysInWeek.Monday) != DaysInWeek.None);
				case DayOfWeek.Tuesday:
					return ((daysInWeek & DaysInWeek.Tuesday) != DaysInWeek.None);
				case DayOfWeek.Wednesday:
					return ((daysInWeek & DaysInWeek.Wednesday) != DaysInWeek.None);
				case DayOfWeek.Thursday:
					return ((daysInWeek & DaysInWeek.Thursday) != DaysInWeek.None);
				case DayOfWeek.Friday:
					return ((daysInWeek & DaysInWeek.Friday) != DaysInWeek.None);
				case DayOfWeek.Saturday:
					return ((daysInWeek & DaysInWeek.Saturday) != DaysInWeek.None);
				default:
					return false;
			}
		}


        #region Child Ages
        /// <summary>
        /// Cached map from age in years to its display label.
        /// </summary>
        private static Dictionary<int, string> _childAge;
        /// <summary/>
        public static Dictionary<int, string> ChildAge
        {
            get
            {
                if (_childAge == null)
                {
                    _childAge = new Dictionary<int, string>();
                    // Keys run from 1 to 18: 1 gives "1 year old" and 5 gives "5 years old", since
                    // the plural "s" is added only when i > 1.
                    for (int i = 1; i <= 18; i++)
                    {
                        _childAge.Add(i, i + " year" + (i > 1 ? "s" : "") + " old");
                    }

                }
                return _childAge;
            }
        }
        #endregion

        #region Days before checkin

        private static Dictionary<int, string> _daysBeforeCheckin;

        /// <summary />
        public static Dictionary<int, string> DaysBeforeCheckin
        {
            get
            {
                if (_daysBeforeCheckin == null)
                {
                    _daysBeforeCheckin = new Dictionary<int, string>();
                    // Keys run from 1 to 14, giving labels from "1 day" to "14 days".
                    for (int i = 1; i <= 14;i++ )
                    {
                        _daysBeforeCheckin.Add(i, i + " day" + (i > 1 ? "s" : ""));
                    }
                }
                return _daysBeforeCheckin;
            }
        }

        #endregion

        #region Cancellation threshold tables

        private static Dictionary<int, string> _cancelThreshold1;

        /// <summary />
        public static Dictionary<int, string> CancelThresholdPartialRefund
        {
            get
            {
                if (_cancelThreshold1 == null)
                {
                    _cancelThreshold1 = new Dictionary<int, string>();
                    // Keys 1 to 30 hold day counts, so the table has 31 entries once the -1 entry
                    // is added.
                    for (int i = 1; i <= 30; i++)
                    {
                        _cancelThreshold1.Add(i, i + " day" + (i > 1 ? "s" : ""));
                    }
                    // Key -1 lies outside the 1 to 30 range, so the disable choice can never
                    // collide with a day count.
                    _cancelThreshold1.Add(-1, "Disable this fee");
                }
                return _cancelThreshold1;
            }
        }

        private static Dictionary<int, string> _cancelThreshold2;

        /// <summary />
        public static Dictionary<int, string> CancelThresholdNoRefund
        {
            get
            {
                if (_cancelThreshold2 == null)
                {
                    _cancelThreshold2 = new Dictionary<int, string>();
                    // Key 0 stands for the check-in day itself, keys 1 to 14 for "N days before
                    // check-in", and -1 disables the fee, for 16 entries in all.
                    _cancelThreshold2.Add(0, "On the same day as check-in");
                    for (int i = 1; i <= 14; i++)
                    {
                        _cancelThreshold2.Add(i, i + " day" + (i > 1 ? "s" : "") + " before check-in");
                    }
                    _cancelThreshold2.Add(-1, "Disable this fee");
                }
                return _cancelThreshold2;
            }
        }          

        #endregion
        
        #region DepositOn table
        
        private static Dictionary<string, string> _baseDepositOn;

        /// <summary />
        public static Dictionary<string, string> BaseDepositOnDataSource {
            get {
                if (_baseDepositOn == null) {
                    _baseDepositOn = new Dictionary<string, string>();
                    // Keys are DepositBasedOnOption member names such as "FirstNight", so renaming
                    // an enum member changes the key callers receive.
                    _baseDepositOn.Add(DepositBasedOnOption.Total.ToString(), "of total");
                    _baseDepositOn.Add(DepositBasedOnOption.FirstNight.ToString(), "of first night");
                    _baseDepositOn.Add(DepositBasedOnOption.AverageNight.ToString(), "of average night");
                    _baseDepositOn.Add(DepositBasedOnOption.MostExpensiveNight.ToString(), "of most expensive night");

                }
                return _baseDepositOn;
            }
        }

        #endregion
    }
}
