using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Web;

namespace Norvedex.Common
{
	public static class Date
	{
		/// <summary>
		/// This is likely to have bugs, but should work mostly for simple stuff.
		/// </summary>
		/// <param name="pDateString"></param>
		/// <returns></returns>
		public static DateTime ParseDate(string pDateString)
		{
			return ParseDate(pDateString, DateTime.Today);
		}

		/// <summary>
		/// This is likely to have bugs, but should work mostly for simple stuff.
		/// </summary>
		/// <param name="pDateNumber"></param>
		/// <returns></returns>
		public static DateTime ParseDate(int pDateNumber)
		{
			return ParseDate(pDateNumber.ToString(), DateTime.Today);
		}

		/// <summary>
		/// This is likely to have bugs, but should work mostly for simple stuff.
		/// </summary>
		/// <param name="pDateString"></param>
		/// <returns></returns>
		public static DateTime ParseDate(string pDateString, DateTime pMinDate)
		{
			DateTime result;

			result = DateTime.Now;

			pDateString = Str.RemoveNonNumericCharacters(pDateString);

			int iNumber;
			if (!Int32.TryParse(pDateString, out iNumber))
			{
				// Non numeric string.
				return result;
			}

			// At most eight digits, so MMDDYYYY is the longest form; 12312099 is the largest value
			// accepted.
			if (string.IsNullOrEmpty(pDateString) || pDateString.Length > 8) // 08/04/1982 = 8 characters
			{
				return result;
			}
			else if (iNumber < 1)
			{
				return result;
			}
			else if (iNumber > 12312099)
			{
				return result;
			}
			else
			{
				try
				{
					// Day count for the current month, with leap years judged by year % 4 only; it
					// decides whether a two-digit value is a day or a month and day.
					int daysInMonth = 28;

					if ((DateTime.Today.Year % 4) == 0)
						daysInMonth = 29;
					if (DateTime.Today.Month != 2)
						daysInMonth = 30;
					if (DateTime.Today.Month == 1 || DateTime.Today.Month == 3 ||
						DateTime.Today.Month == 5 || DateTime.Today.Month == 7 ||
						DateTime.Today.Month == 8 || DateTime.Today.Month == 10 ||
						DateTime.Today.Month == 12)
						daysInMonth = 31;

					int year = DateTime.Today.Year;

					switch (pDateString.Length)
					{
						// A lone digit is a day: today or later stays in this month, earlier moves
						// to the next month, and December wraps to January of next year.
						case 1:
							if (iNumber < DateTime.Today.Day)
							{
								// We'll have to next month.
								// Check to see if this month is december.
								if (DateTime.Today.Month == 12)
								{
									// Can't add 1 month... it'll be easier to add 12 months and keep the date the same then
									// subtract 11 months.
									DateTime.TryParse(string.Format("{0}/{1}/{2}", "1", pDateString, year + 1), out result);
								}
								else
								{
									DateTime.TryParse(string.Format("{0}/{1}/{2}", DateTime.Today.Month + 1, pDateString, year), out result);
								}
							}
							else
							{
								// Can stay this month.
								DateTime.TryParse(string.Format("{0}/{1}/{2}", DateTime.Today.Month, pDateString, year), out result);
							}
							break;
						case 2:
							// "15" is a day when this month has at least 15 days; "35" has no such
							// day and is read as March 5.
							if (iNumber <= daysInMonth)
							{
								if (iNumber < DateTime.Today.Day)
								{
									// We'll have to next month.
									// Check to see if this month is december.
									if (DateTime.Today.Month == 12)
									{
										// Can't add 1 month... it'll be easier to add 12 months and keep the date the same then
										// subtract 11 months.
										DateTime.TryParse(string.Format("{0}/{1}/{2}", "1", pDateString, year + 1), out result);
									}
									else
									{
										DateTime.TryParse(string.Format("{0}/{1}/{2}", DateTime.Today.Month + 1, pDateString, year), out result);
									}
								}
								else
								{
									// Can stay this month.
									DateTime.TryParse(string.Format("{0}/{1}/{2}", DateTime.Today.Month, pDateString, year), out result);
								}
							}
							else
							{
								// Treat as month/day
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 1), year), out result);
							}
							// A date before pMinDate moves a year ahead, and the final clamp below
							// still applies.
							if (result < pMinDate)
							{
								// Date is set to fall in the past, change to next year.
								result = result.AddYears(1);
							}
							break;
						case 3:
							// Tries M/DD first, then MM/D, so "112" is read as Jan 12 rather than
							// Nov 2.
							if (!DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 2), year), out result))
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 1), year), out result);
							if (result < pMinDate)
							{
								// Date is set to fall in the past, change to next year.
								result = result.AddYears(1);
							}
							break;
						case 4:
							// Tries MM/DD in this year first, then M/D/YY, so "1225" is Dec 25 and
							// "9925" becomes Sep 9, 2025.
							if (!DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 2), year), out result))
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 1), "20" + pDateString.Substring(2, 2)), out result);
							if (result < pMinDate)
							{
								// Date is set to fall in the past, change to next year.
								result = result.AddYears(1);
							}
							break;
						case 5:
							// EXAMPLE: M/DDYY or MMD/YY
							if (pDateString.Substring(0, 1) != "0" && pDateString.Substring(0, 1) != "1")
							{
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 2), "20" + pDateString.Substring(3, 2)), out result);
							}
							else if (!DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 1), "20" + pDateString.Substring(3, 2)), out result))
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 2), "20" + pDateString.Substring(3, 2)), out result);
							break;
						case 6:
							// MM/DD/YY or M/D/YYYY
							if (!DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 2), "20" + pDateString.Substring(4, 2)), out result))
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 1), pDateString.Substring(2, 4)), out result);
							break;
						case 7:
							// Same month-width rule as the five-digit case, with a four-digit
							// year.
							if (pDateString.Substring(0, 1) != "0" && pDateString.Substring(0, 1) != "1")
							{
								//MDDYYYY
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 2), pDateString.Substring(3, 4)), out result);
							}
							else if (!DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 1), pDateString.Substring(3, 4)), out result))
								DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 1), pDateString.Substring(1, 2), pDateString.Substring(3, 4)), out result);
							break;
						case 8:
							DateTime.TryParse(string.Format("{0}/{1}/{2}", pDateString.Substring(0, 2), pDateString.Substring(2, 2), pDateString.Substring(4, 4)), out result);
							// MM/DD/YYYY
							break;
					}
				}
				catch (Exception ex)
				{
					Log.Debug("Problem during Common.Date.Helper.ParseDate(). I returned the default value (today).", ex);
				}
				// The result never falls before pMinDate; earlier results are raised to pMinDate.
				if (result < pMinDate)
				{
					result = pMinDate;
				}

				return result;
			}
		}

		/// <summary>
		/// Attempts to parse the passed in date string, like ParseDate, however 
		/// results are limited to a month/year grouping. The result is whether or not 
		/// the parse was successful. This method handles 1, 2, 3, and 4 character combinatins.
		/// </summary>
		/// <param name="pDateString"></param>
		/// <param name="oMMYY"></param>
		/// <returns>Boolean, true if the conversion was successful.</returns>
		public static bool ParseCreditCardExpiration(string pDateString, out string oMMYY)
		{
			string sResult = "";
			oMMYY = sResult;
			bool bResult = false;

			int iNumber;
			// TryParse allows signs and surrounding spaces, so "+12" passes this check as long as
			// it is within the length limit.
			if (!Int32.TryParse(pDateString, out iNumber))
			{
				// Non numeric string.
				return false;
			}

			if (string.IsNullOrEmpty(pDateString) || pDateString.Length > 4)
			{
				return false;
			}
			else if (iNumber < 1)
			{
				return false;
			}
			else if (iNumber > 12312099)
			{
				return false;
			}
			else
			{
				try
				{
					#region try

					// Get the two digit year.
					string s2Year = DateTime.Today.Year.ToString().Substring(2, 2);

					switch (pDateString.Length)
					{
						#region case 1
						// A single digit is a month; a month already past this year rolls to next
						// year, e.g. "3" in May gives "0326" when the year is 2025.
						case 1:
							// EXAMPLE: 7=July
							// Assumed month. If less than current month, it is a year away.
							if (iNumber < DateTime.Today.Month)
							{
								sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), (DateTime.Today.Year + 1).ToString().Substring(2, 2));
								bResult = true;
							}
							else
							{
								sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), s2Year);
								bResult = true;
							}
							break;
						#endregion
						#region case 2
						case 2:
							// EXAMPLE: 01, 02, 03, 04, ... , 09=September, 10=October, 11=November, 12=December
							if (iNumber <= 9)
							{
								// Wording: "3 or 03 ... 9 or 09 ... September"
								// All two number months 1-9 are done via the month. If less than current month, it is a year away.
								if (iNumber < DateTime.Today.Month)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), (DateTime.Today.Year + 1).ToString().Substring(2, 2));
								}
								else
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), s2Year);
								}
								bResult = true;
							}
							else if (iNumber <= 12)
							{
								// Wording: "10 or October ... 12 or December"
								// All two number months 10-12 are done via the month.
								// Assumed month. If less than current month, it is a year away.
								if (iNumber < DateTime.Today.Month)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), (DateTime.Today.Year + 1).ToString().Substring(2, 2));
								}
								else
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iNumber, 2), s2Year);
								}
								bResult = true;
							}
							else
							{
								// Values 13-99 are month and last year digit, with the decade
								// taken from today's year: "93" in 2025 is Sep 2023, which is
								// rejected as past.
								int iYear = Convert.ToInt32("20" + DateTime.Today.Year.ToString().Substring(2, 1) + iNumber.ToString().Substring(1, 1));
								int iMonth = Convert.ToInt32(iNumber.ToString().Substring(0, 1));
								// EXAMPLE: 93 = 9/3
								if (iYear == DateTime.Today.Year)
								{
									if (iMonth >= DateTime.Today.Month)
									{
										sResult = String.Format("{0}{1}", Str.ZeroPad(iMonth, 2), iYear.ToString().Substring(2, 2));
										bResult = true;
									}
									else
									{
										iYear += 1;
										sResult = String.Format("{0}{1}", Str.ZeroPad(iMonth, 2), iYear.ToString().Substring(2, 2));
										bResult = true;
									}
								}
								else if (iYear > DateTime.Today.Year)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iMonth, 2), iYear.ToString().Substring(2, 2));
									bResult = true;
								}
								else
								{
									// Past year... fail!
									bResult = false;
								}
							}
							break;
						#endregion
						#region case 3
						case 3:
							// EXAMPLE: 330=Mar 2030
							int iJ83 = Convert.ToInt32("20" + pDateString.Substring(1, 2));
							int iJ329 = Convert.ToInt32("20" + DateTime.Today.Year.ToString().Substring(2, 1) + pDateString.Substring(2, 1));
							int iJ3 = Convert.ToInt32(pDateString.Substring(0, 1));
							int iJ32 = Convert.ToInt32(pDateString.Substring(0, 2));
							if (iJ3 > 0)
							{
								if (iJ83 == DateTime.Today.Year)
								{
									// Month is J
									if (iJ3 >= DateTime.Today.Month)
									{
										sResult = String.Format("{0}{1}", Str.ZeroPad(iJ3, 2), iJ83.ToString().Substring(2, 2));
										bResult = true;
									}
								}
								else if (iJ83 > DateTime.Today.Year)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iJ3, 2), iJ83.ToString().Substring(2, 2));
									bResult = true;
								}
							}

							// No results? Go on to the next parse methodology.
							if (!bResult)
							{
								if (iJ329 == DateTime.Today.Year)
								{
									// Month is JJ
									if (iJ32 >= DateTime.Today.Month)
									{
										sResult = String.Format("{0}{1}", Str.ZeroPad(iJ32, 2), iJ329.ToString().Substring(2, 2));
										bResult = true;
									}
								}
								else if (iJ329 > DateTime.Today.Year)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iJ32, 2), iJ329.ToString().Substring(2, 2));
									bResult = true;
								}
								else
								{
									// Past year... fail!
									bResult = false;
								}
							}

							break;
						#endregion
						#region case 4
						case 4:
							// EXAMPLE: 0497=April 2097, 1295=December 2095
							int iJJ92 = Convert.ToInt32(pDateString.Substring(0, 2));
							int iJJJJ9294 = Convert.ToInt32(pDateString.Substring(2, 2));
							int iJJ94 = Convert.ToInt32("20" + pDateString.Substring(2, 2));
							// The month is checked only for future years; the current-year branch
							// relies on the final check below to reject 13 and above.
							if (iJJ94 < DateTime.Today.Year)
							{
								bResult = false;
							}
							else if (iJJ94 == DateTime.Today.Year)
							{
								// Current year, the month has to be this month or later.
								if (iJJ92 >= DateTime.Today.Month)
								{
									sResult = String.Format("{0}{1}", Str.ZeroPad(iJJ92, 2), Str.ZeroPad(iJJJJ9294, 2));
									bResult = true;
								}
							}
							else if (iJJ92 <= 12)
							{
								// Greater than current year, month verification is all that is needed.
								sResult = String.Format("{0}{1}", Str.ZeroPad(iJJ92, 2), Str.ZeroPad(iJJJJ9294, 2));
								bResult = true;
							}

							break;
						#endregion
					}

					#endregion
				}
				catch (Exception ex)
				{
					Log.Debug("Problem during Common.Date.Helper.ParseCreditCardExpiration(). ", ex);
					bResult = false;
				}

				if (bResult)
				{
					// Final in-house cleansing method... the Parse result should just fall out of this.. but this is safer.
					bResult = false;
					// Checks every branch's result again: the month must be 1-12 and the date not
					// before this month.
					if (sResult.Length == 4)
					{
						int iJJ952 = Convert.ToInt32(sResult.Substring(0, 2));
						int iJJJJ95252 = Convert.ToInt32("20" + sResult.Substring(2, 2));

						if (iJJJJ95252 >= DateTime.Today.Year) // From the current year, or the future.
						{
							if (iJJ952 <= 12 && iJJ952 > 0) // Months 1-12
							{
								if (iJJJJ95252 == DateTime.Today.Year)
								{
									// Has to be >= to the current month to be valid.
									if (iJJ952 >= DateTime.Today.Month)
									{
										// Valid.
										bResult = true;
									}
									else
									{
										// Not valid.
										bResult = false;
									}
								}
								else if (iJJJJ95252 > DateTime.Today.Year)
								{
									// Year is greater than also valid.
									bResult = true;
								}
							}
						}
					}
					else
					{
						bResult = false;
					}
				}

				if (bResult)
				{
					// Well, we made it! Configure the return value.
					oMMYY = sResult;
				}
				else
				{
					// Didn't make it, set the return value.
					oMMYY = "";
				}

				return bResult;
			} // Close else of trying to validate our input.
		} // Close ParseCreditCardExpiration.
	}
}
