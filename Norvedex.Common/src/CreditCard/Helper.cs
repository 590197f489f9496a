/*
 * Checks and converts card data. It strips non-digits from card numbers, runs a Luhn checksum, and
 * checks a number's prefix and length against the requested CreditCardType flags. It also maps
 * card types and payment frequencies to and from single-letter codes, falling back to Unknown or
 * Monthly.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Norvedex.Common.CreditCard
{
	/// <summary>
	/// Contains helper methods for credit card information.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Matches every non-digit, so replacing the matches with "" turns "4111-1111" into
		/// "41111111".
		/// </summary>
		private static Regex rxCleanCreditCardNumber = new System.Text.RegularExpressions.Regex("[^0-9]", RegexOptions.Compiled);
		
		public static string CleanCreditCardNumber(string input)
		{
			return rxCleanCreditCardNumber.Replace(input, "");
		}

		/// <summary>
		/// Attempted to check if the payment card ID is valid.
		/// </summary>
		/// <param name="pCardNumber"></param>
		/// <returns></returns>
		public static bool IsCardNumberValid(string pCardNumber)
		{
			// Luhn check. Every second digit from the right, starting with the second, is doubled,
			// and a two-digit product is replaced by the sum of its digits (7*2=14 gives 5). The
			// other digits are added unchanged. For "18": 1*2=2, 2+8=10, so it is valid. Any
			// non-digit makes int.Parse throw and returns false, so clean the input first. An
			// empty string sums to 0 and returns true.
			try
			{
				ArrayList arrDoubles = new ArrayList();
				int intCardLength = pCardNumber.Length;
				for (int i = intCardLength - 2; i >= 0; i -= 2)
				{
					arrDoubles.Add(int.Parse(pCardNumber[i].ToString()) * 2);
				}

				int sum1 = 0;
				for (int i2 = 0; i2 <= (arrDoubles.Count - 1); i2++)
				{
					int innerSum = 0;
					if ((int)arrDoubles[i2] > 9)
					{
						int intLength = ((int)arrDoubles[i2]).ToString().Length;
						for (int i3 = 0; i3 < intLength; i3++)
						{
							innerSum += int.Parse(((int)arrDoubles[i2]).ToString()[i3].ToString());
						}
					}
					else
					{
						innerSum = (int)arrDoubles[i2];
					}
					sum1 += innerSum;
				}

				int sum2 = 0;
				for (int i4 = (intCardLength - 1); i4 >= 0; i4 -= 2)
				{
					sum2 += int.Parse(pCardNumber[i4].ToString());
				}

				return (((sum2 + sum1) % 10) == 0);
			}
			catch
			{
				return false;
			}
		}

		// Determines true or false if the card number presented matches with the card type presented.
		public static bool IsValidCardType(string pCardNumber, CreditCardType pCardType)
		{
			return IsValidCardType(pCardNumber, pCardType, false);
		}

		// Determines true or false if the card number presented matches with the card type presented.
		public static bool IsValidCardType(string pCardNumber, CreditCardType pCardType, bool pCleanCardFirst)
		{
			// Without cleaning, spaces or dashes break the prefix tests and change the length.
			if (pCleanCardFirst)
				pCardNumber = CleanCreditCardNumber(pCardNumber);
			// Branches are tried in order, and the first prefix whose type flag is set decides by
			// length alone. A matching prefix whose flag is not set falls through: "37..." with
			// only JCB set reaches the "^3" rule and must be 16 long. Unknown accepts any number
			// no earlier branch took.
			if (Regex.IsMatch(pCardNumber, @"^(34|37)") && (pCardType & CreditCardType.Amex) != 0)
				return (15 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(51|52|53|54|55)") && (pCardType & CreditCardType.MasterCard) != 0)
				return (16 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(4)") && (pCardType & CreditCardType.VISA) != 0)
				return (16 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(300|301|302|303|304|305|36|38)") && (pCardType & CreditCardType.DinersClub) != 0)
				return (14 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(2014|2149)") && (pCardType & CreditCardType.enRoute) != 0)
				return (15 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(6011)") && (pCardType & CreditCardType.Discover) != 0)
				return (16 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(3)") && (pCardType & CreditCardType.JCB) != 0)
				return (16 == pCardNumber.Length);
			else if (Regex.IsMatch(pCardNumber, @"^(2131|1800)") && (pCardType & CreditCardType.JCB) != 0)
				return (15 == pCardNumber.Length);

			else if ((pCardType & CreditCardType.Unknown) != 0)
				return true;

			return false;
		}

		/// <summary>
		/// Only exact enum values have letters. Any other value, including combined flags with no
		/// case of their own, returns "U".
		/// </summary>
		public static string GetCreditCardTypeChar(CreditCardType pCreditCardType)
		{
			switch (pCreditCardType)
			{
				case CreditCardType.MasterCard:
					return "M";
				case CreditCardType.VISA:
					return "V";
				case CreditCardType.Amex:
					return "A";
				case CreditCardType.DinersClub:
					return "C";
				case CreditCardType.enRoute:
					return "E";
				case CreditCardType.Discover:
					return "D";
				case CreditCardType.JCB:
					return "J";
				case CreditCardType.Unknown:
					return "U";
				case CreditCardType.All:
					return "L";

				default:
					return "U";
			}
		}

		/// <summary>
		/// Any value other than Yearly is written as "M".
		/// </summary>
		public static string GetPaymentFrequencyChar(PaymentFrequency pPaymentFrequency)
		{
			switch (pPaymentFrequency)
			{
				case PaymentFrequency.Monthly:
					return "M";
				case PaymentFrequency.Yearly:
					return "Y";

				default:
					return "M";
			}
		}

		/// <summary>
		/// The inverse of GetCreditCardTypeChar. It is case-insensitive through ToUpper, and
		/// unmatched letters give Unknown.
		/// </summary>
		public static CreditCardType GetCreditCardType(char pCreditCardTypeChar)
		{
			switch (pCreditCardTypeChar.ToString().ToUpper())
			{
				case "M":
					return CreditCardType.MasterCard;
				case "V":
					return CreditCardType.VISA;
				case "A":
					return CreditCardType.Amex;
				case "C":
					return CreditCardType.DinersClub;
				case "E":
					return CreditCardType.enRoute;
				case "D":
					return CreditCardType.Discover;
				case "J":
					return CreditCardType.JCB;
				case "U":
					return CreditCardType.Unknown;
				case "L":
					return CreditCardType.All;

				default:
					return CreditCardType.Unknown;
			}
		}
		/// <summary>
		/// Only the first character is used. Null or empty gives Unknown.
		/// </summary>
		public static CreditCardType GetCreditCardType(string pCreditCardTypeChar)
		{
			if (string.IsNullOrEmpty(pCreditCardTypeChar))
				return GetCreditCardType('U');

			return GetCreditCardType(Convert.ToChar(pCreditCardTypeChar.Substring(0, 1)));
		}

		/// <summary>
		/// Null or empty defaults to Monthly. Only the first character counts and case is ignored,
		/// so "yearly" gives Yearly.
		/// </summary>
		public static PaymentFrequency GetPaymentFrequency(string pPaymentFrequencyChar)
		{
			if (string.IsNullOrEmpty(pPaymentFrequencyChar))
				pPaymentFrequencyChar = "M";

			switch (pPaymentFrequencyChar.ToUpper().Substring(0, 1))
			{
				case "M":
					return PaymentFrequency.Monthly;
				case "Y":
					return PaymentFrequency.Yearly;

				default:
					return PaymentFrequency.Monthly;
			}
		}
	} // Close CreditCard.Helper class.
} // Close namespace.[Norvedex.Common.CreditCard]
