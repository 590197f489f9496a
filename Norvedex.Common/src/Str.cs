using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Norvedex.Common
{
    /// <summary>
    /// String helpers: tests, lenient conversions, lists, SQL fragments and formatting. IsEmpty,
    /// ToInt, Chunk and ToStringInvariant are also called as extension methods.
    /// Numbers in lists and SQL fragments are written with the invariant culture.
    /// </summary>
    public static class Str
    {
        #region Tests

        /// <summary>
        /// True for null, "" and text that is only white space.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return value == null || value.Trim().Length == 0;
        }

        public static bool IsInt(this string value)
        {
            int result;
            return int.TryParse(value, out result);
        }

        public static bool IsDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result);
        }

        public static bool IsDouble(string value)
        {
            double result;
            return double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// True when the text has letters and none of them is lower case.
        /// </summary>
        public static bool IsUpper(string value)
        {
            bool hasLetter = false;
            foreach (char c in value)
            {
                if (char.IsLower(c))
                    return false;
                hasLetter |= char.IsLetter(c);
            }
            return hasLetter;
        }

        /// <summary>
        /// True when every character is 7-bit ASCII.
        /// </summary>
        public static bool IsAscii(string value)
        {
            foreach (char c in value)
                if (c > 127)
                    return false;
            return true;
        }

        public static bool IsValidEmail(string email)
        {
            return Lib.ValidateEmail(email);
        }

        #endregion

        #region Conversions

        /// <summary>
        /// 0 when the text is empty or not a whole number.
        /// </summary>
        public static int ToInt(this string value)
        {
            return ToInt(value, 0, 0);
        }

        public static int ToInt(string value, int valueIfEmpty, int valueIfInvalid)
        {
            if (IsEmpty(value))
                return valueIfEmpty;
            int result;
            return int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : valueIfInvalid;
        }

        public static decimal ToDecimal(string value)
        {
            return ToDecimal(value, 0m);
        }

        /// <summary>
        /// Accepts currency symbols and group separators; defaultValue when empty or invalid.
        /// </summary>
        public static decimal ToDecimal(string value, decimal defaultValue)
        {
            decimal result;
            return !IsEmpty(value) && decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : defaultValue;
        }

        public static double ToDouble(string value)
        {
            return ToDouble(value, 0d);
        }

        public static double ToDouble(string value, double defaultValue)
        {
            double result;
            return !IsEmpty(value) && double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// "true", "yes", "y", "on", "t" and "1" (any case) are true; everything else is false.
        /// </summary>
        public static bool ToBool(string value)
        {
            return ToBool(value, false);
        }

        /// <summary>
        /// valueIfEmpty for an empty text, otherwise as ToBool(value).
        /// </summary>
        public static bool ToBool(string value, bool valueIfEmpty)
        {
            if (IsEmpty(value))
                return valueIfEmpty;
            switch (value.Trim().ToLowerInvariant())
            {
                case "true": case "yes": case "y": case "on": case "t": case "1":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Parses an enum name (any case) or number; throws ArgumentException for other text.
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value.Trim(), true);
        }

        /// <summary>
        /// defaultValue when the text is empty or names no member.
        /// </summary>
        public static T ToEnum<T>(string value, T defaultValue)
        {
            if (IsEmpty(value))
                return defaultValue;
            try
            {
                return ToEnum<T>(value);
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads dates written in the invariant culture (M/d/yyyy, yyyy-MM-dd ...).
        /// </summary>
        public static DateTime ParseDateTimeInvariant(this string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// MM/dd/yyyy HH:mm:ss, which ParseDateTimeInvariant reads back.
        /// </summary>
        public static string ToStringInvariant(this DateTime value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Two hexadecimal digits per byte, upper case.
        /// </summary>
        public static string BytesToHexString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }

        public static byte[] HexStringToBytes(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            return bytes;
        }

        /// <summary>
        /// Packs strings into one text as "length:text" items, so any character may occur in them.
        /// A null item comes back as "".
        /// </summary>
        public static string SerializeStrings(object[] values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object value in values)
            {
                string text = value == null ? "" : value.ToString();
                sb.Append(text.Length).Append(':').Append(text);
            }
            return sb.ToString();
        }

        public static string[] DeserializeStrings(string serialized)
        {
            List<string> values = new List<string>();
            int pos = 0;
            while (pos < serialized.Length)
            {
                int colon = serialized.IndexOf(':', pos);
                int length = int.Parse(serialized.Substring(pos, colon - pos), CultureInfo.InvariantCulture);
                values.Add(serialized.Substring(colon + 1, length));
                pos = colon + 1 + length;
            }
            return values.ToArray();
        }

        #endregion

        #region Cutting and cleaning

        /// <summary>
        /// The first length characters (all of a shorter text; null stays null).
        /// </summary>
        public static string Left(string value, int length)
        {
            return value == null || value.Length <= length ? value : value.Substring(0, length);
        }

        /// <summary>
        /// The text from the zero-based position start to its end ("" past the end).
        /// </summary>
        public static string Mid(this string value, int start)
        {
            return start >= value.Length ? "" : value.Substring(start);
        }

        /// <summary>
        /// Cuts the text to at most maxLength characters.
        /// </summary>
        public static string TrimAt(string value, int maxLength)
        {
            return Left(value, maxLength);
        }

        /// <summary>
        /// Cuts a text longer than maxLength so that, with ellipsis added, it is maxLength long.
        /// </summary>
        public static string Truncate(string value, int maxLength, string ellipsis)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return value.Substring(0, Math.Max(0, maxLength - ellipsis.Length)) + ellipsis;
        }

        public static string[] Split(string value, string separator)
        {
            return value.Split(new[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// Puts separator after every size characters: ("ABCDEFG", '-', 3) gives "ABC-DEF-G".
        /// </summary>
        public static string Chunk(this string value, char separator, int size)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i += size)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(value, i, Math.Min(size, value.Length - i));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Breaks the text at spaces into lines of at most width characters (a longer word gets a
        /// line of its own).
        /// </summary>
        public static string WordWrap(int width, string text)
        {
            StringBuilder result = new StringBuilder();
            int lineLength = 0;
            foreach (string word in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (lineLength > 0 && lineLength + 1 + word.Length > width)
                {
                    result.Append(Environment.NewLine);
                    lineLength = 0;
                }
                else if (lineLength > 0)
                {
                    result.Append(' ');
                    lineLength++;
                }
                result.Append(word);
                lineLength += word.Length;
            }
            return result.ToString();
        }

        public static string RemoveNonNumericCharacters(string value)
        {
            return Keep(value, c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// Keeps the printable ASCII characters (space to '~').
        /// </summary>
        public static string RemoveNonEnglishCharacters(string value)
        {
            return Keep(value, c => c >= ' ' && c <= '~');
        }

        /// <summary>
        /// Keeps letters, digits and spaces.
        /// </summary>
        public static string RemovePunctuationAndNonLetters(string value)
        {
            return Keep(value, c => char.IsLetterOrDigit(c) || c == ' ');
        }

        /// <summary>
        /// Drops whatever comes before the first '&lt;' of a markup reply (byte-order marks and other junk).
        /// </summary>
        public static string RemoveGarbage(string value)
        {
            int start = value.IndexOf('<');
            return start > 0 ? value.Substring(start) : value;
        }

        private static string Keep(string value, Predicate<char> keep)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
                if (keep(c))
                    sb.Append(c);
            return sb.ToString();
        }

        #endregion

        #region Lists and concatenation

        /// <summary>
        /// Joins the parts that are not empty with separator; "" when none is left.
        /// </summary>
        public static string SmartConcatenate(string separator, params string[] parts)
        {
            List<string> used = new List<string>();
            foreach (string part in parts)
                if (!IsEmpty(part))
                    used.Add(part);
            return string.Join(separator, used.ToArray());
        }

        /// <summary>
        /// "street1, street2, city, state zip", leaving out the empty parts.
        /// </summary>
        public static string LinearAddressConcatenate(string street1, string street2, string city, string state, string zip)
        {
            return SmartConcatenate(", ", street1, street2, city, SmartConcatenate(" ", state, zip));
        }

        public static string SeparatedList(IEnumerable items, string separator)
        {
            return List(items, separator, "");
        }

        /// <summary>
        /// "a,b,c" for SQL IN lists and log lines; a null list gives "".
        /// </summary>
        public static string CommaSeparatedList(this IEnumerable items)
        {
            return List(items, ",", "");
        }

        /// <summary>
        /// Each item between quote marks, e.g. "'a','b'".
        /// </summary>
        public static string CommaSeparatedList(IEnumerable items, string quote)
        {
            return List(items, ",", quote);
        }

        /// <summary>
        /// With spaceAfterComma, "a, b, c" for display.
        /// </summary>
        public static string CommaSeparatedList(IEnumerable items, bool spaceAfterComma)
        {
            return List(items, spaceAfterComma ? ", " : ",", "");
        }

        public static string CommaSeparatedList(IEnumerable items, string quote, bool spaceAfterComma)
        {
            return List(items, spaceAfterComma ? ", " : ",", quote);
        }

        public static string CommaSeparatedList(string quote, params object[] items)
        {
            return List(items, ",", quote);
        }

        private static string List(IEnumerable items, string separator, string quote)
        {
            if (items == null)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (object item in items)
            {
                if (sb.Length > 0)
                    sb.Append(separator);
                sb.Append(quote).Append(Convert.ToString(item, CultureInfo.InvariantCulture)).Append(quote);
            }
            return sb.ToString();
        }

        #endregion

        #region SQL

        /// <summary>
        /// Puts quote around the text, doubling any quote inside it.
        /// </summary>
        public static string Quote(string value, char quote)
        {
            string q = quote.ToString();
            return q + value.Replace(q, q + q) + q;
        }

        /// <summary>
        /// Escapes the LIKE wildcards [, % and _ so that they match themselves.
        /// </summary>
        public static string EscapeLikeQueryString(string value)
        {
            return value.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
        }

        /// <summary>
        /// A SQL expression for the smaller of two SQL expressions (or numbers).
        /// </summary>
        public static string SqlScalarMin(object a, object b)
        {
            return SqlScalar(a, b, "<");
        }

        public static string SqlScalarMax(object a, object b)
        {
            return SqlScalar(a, b, ">");
        }

        private static string SqlScalar(object a, object b, string op)
        {
            string x = Convert.ToString(a, CultureInfo.InvariantCulture), y = Convert.ToString(b, CultureInfo.InvariantCulture);
            return string.Format("(CASE WHEN ({0}) {2} ({1}) THEN ({0}) ELSE ({1}) END)", x, y, op);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Left-pads the value with zeros to length characters: (7, 2) gives "07".
        /// </summary>
        public static string ZeroPad(object value, int length)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture).PadLeft(length, '0');
        }

        /// <summary>
        /// "" for one, "s" otherwise.
        /// </summary>
        public static string Pluralize(this int count)
        {
            return Pluralize(count, "", "s");
        }

        public static string Pluralize(int count, string singular, string plural)
        {
            return count == 1 ? singular : plural;
        }

        /// <summary>
        /// Currency with cents in the current culture, e.g. "$1,234.50".
        /// </summary>
        public static string FormatMoney(this decimal value)
        {
            return value.ToString("C2");
        }

        /// <summary>
        /// As FormatMoney, without the cents when the amount is whole: "$120", "$120.50".
        /// </summary>
        public static string FormatMoneyNoPenniesIfRound(decimal value)
        {
            return value == decimal.Truncate(value) ? value.ToString("C0") : FormatMoney(value);
        }

        #endregion
    }
}
