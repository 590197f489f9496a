/*
 * Static helpers for a web and desktop code base: natural-order string comparison, loose type
 * conversion, HTTP and FTP transfers, file and stream I/O, symmetric encryption, DEFLATE
 * compression with binary serialization, date arithmetic, e-mail and event-log notification,
 * random numbers and Windows service control. Paired members must be used together.
 * Encrypt/Decrypt use ASCII, EncryptLocalized/DecryptLocalized use UTF-8, and the Insecure byte
 * scheme can only be read back by its own decrypt. ZipSerialize output feeds ZipDeserialize.
 * ComputeHash output feeds VerifyHash. Shared static state includes one Random seeded once in the
 * static constructor, the public default key fields, the public Holidays array and a flag that
 * tracing sets once it sees a web request. Configuration such as addresses, trace level and bot
 * IPs comes from CommonSettings on each call. Most members marked obsolete only forward to
 * CollectionHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Data.SqlClient;

using System.Collections.ObjectModel;
using System.Reflection;

using System.Net;
using System.IO;
using System.IO.Compression;
using System.Reflection.Emit;
using System.Web;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.Design;

using Microsoft.Win32;
using System.ServiceProcess;

namespace Norvedex.Common
{
    /// <summary>
    /// All members are static. The state that changes at run time is the shared Random, the
    /// reassignable DefaultEncryptionKey, the public Holidays array and the _isWebApplication flag.
    /// </summary>
    public static class Lib
    {
        /// <summary>
        /// Whole-hour offset used only by ToLocalDate and FromLocalDate. It has no daylight-saving
        /// adjustment.
        /// </summary>
        public const int LOCAL_TIMEZONE = -6;
        /// <summary>
        /// DateDiff and RoundDateTime switch on these values. Weekday has no case in RoundDateTime,
        /// so it returns its input unchanged there. DateDiff counts Weekday as whole weeks.
        /// </summary>
        public enum DateInterval { Year, Month, Weekday, Day, Hour, Minute, Second }

        /// <summary>
        /// Key used by every Encrypt, Decrypt and *BinaryInsecure overload that takes no key
        /// argument. It is a public writable field, so reassigning it changes what all of those
        /// produce and what they can read back.
        /// </summary>
        public static string DefaultEncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        public static string BBC_KEY = "BBC_KEY_PLACEHOLDER";

        #region Collection Sorting

        /// <summary>
        /// Natural-order comparer with a comparer-style result. The sign is what matters, and the
        /// value can be any character difference, not just -1, 0 or 1. Null or empty strings sort
        /// first. Strings starting with a symbol sort before those starting with a letter or digit.
        /// Runs of digits compare by numeric value, letters compare without case, and at a mixed
        /// position a digit precedes a non-digit and a symbol precedes a letter. Example: "file2"
        /// &lt; "file10", because the digit runs 2 and 10 are compared as numbers.
        /// </summary>
        public static int MagicSortCompare(string s1, string s2)
        {
            // Null and empty are treated alike, so Compare(null, "") is 0 and either sorts before
            // any non-empty string.
            if (string.IsNullOrEmpty(s1))
                return string.IsNullOrEmpty(s2) ? 0 : -1;
            if (string.IsNullOrEmpty(s2))
                return 1;

            int len1 = s1.Length;
            int len2 = s2.Length;

            // Only the first character decides this grouping. For example, "#x" sorts before "a"
            // whatever follows.
            bool isWord1 = Char.IsLetterOrDigit(s1[0]);
            bool isWord2 = Char.IsLetterOrDigit(s2[0]);

            if (isWord1 && !isWord2)
                return 1;
            if (!isWord1 && isWord2)
                return -1;

            // Two separate cursors are needed because a digit run is consumed as a whole, and runs
            // of different length, such as "007" and "7", leave i and j at different positions.
            int i = 0;
            int j = 0;
            char char1;
            char char2;
            int result = 0;
            do
            {
                char1 = s1[i];
                char2 = s2[j];

                bool isDigit1 = Char.IsDigit(char1);
                bool isDigit2 = Char.IsDigit(char2);

                // Neither character is a digit. Equal characters fall through to the cursor
                // advance, including letters of the same case.
                if (!isDigit1 && !isDigit2)
                {
                    //if chars are identical to begin with then move on
                    if (char1 != char2)
                    {
                        bool isLetter1 = Char.IsLetter(char1);
                        bool isLetter2 = Char.IsLetter(char2);

                        if (isLetter1 && isLetter2)
                        {
                            // Upper-casing makes the compare case-insensitive: 'a' vs 'B' becomes
                            // 'A' - 'B' = -1.
                            char1 = Char.ToUpper(char1);
                            char2 = Char.ToUpper(char2);

                            result = char1 - char2;
                            if (result != 0)
                                return result;

                        }
                        else if (!isLetter1 && !isLetter2)
                        {
                            // Two non-letter, non-digit characters (punctuation, spaces) compare
                            // by their UTF-16 code values.
                            result = char1 - char2;
                            if (result != 0)
                                return result;
                        }
                        else
                        {
                            // A letter against a symbol: the letter sorts after.
                            if (isLetter1)
                                return 1;
                            else if (isLetter2)
                                return -1;
                        }
                    } //(char1 != char2)
                }
                else if (isDigit1 && isDigit2)
                {
                    // Both characters start digit runs. CompareNumbers leaves i and j on the last
                    // digit of each run, so the increments below resume just past the numbers.
                    result = CompareNumbers(s1, len1, ref i, s2, len2, ref j);
                    if (result != 0)
                        return result;
                }
                else
                {
                    // A digit against a non-digit: the digit sorts first. For example, "a1" <
                    // "ab".
                    if (isDigit1)
                        return -1;
                    else if (isDigit2)
                        return 1;
                }

                i++;
                j++;

                // s1 has run out. The strings are equal only if s2 ran out too. Otherwise s1 is a
                // prefix and sorts first: "abc" vs "abcd" gives -1.
                if (i >= len1)
                    return j >= len2 ? 0 : -1;

            } while (j < len2);

            // The loop ends only when s2 runs out while s1 still has characters, so the longer s1
            // sorts after.
            return 1;
        } //MagicSortCompare

        /// <summary>
        /// Compares the digit runs that start at i1 and i2 by value. Leading zeros are ignored for
        /// the value and used only to break ties. Both cursors are moved by ref to the last digit
        /// of their run. Precondition: s1[i1] and s2[i2] are digits.
        /// </summary>
        private static int CompareNumbers(string s1, int s1Length, ref int i1, string s2, int s2Length, ref int i2)
        {
            int nzStart1 = i1;
            int nzStart2 = i2;
            int end1 = i1;
            int end2 = i2;
            // ScanNumber sets each nzStart to the first non-zero digit and each end to one past
            // the run's last digit.
            ScanNumber(s1, s1Length, i1, ref nzStart1, ref end1);
            ScanNumber(s2, s2Length, i2, ref nzStart2, ref end2);
            // The run starts are kept because the tie-break below needs the full run length, zeros
            // included.
            int i1Before = i1;
            i1 = end1 - 1;
            int i2Before = i2;
            i2 = end2 - 1;
            // Count of significant digits. More significant digits means a bigger number, so these
            // counts are compared first.
            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;
            if (nzLength1 == nzLength2)
            {
                int result;
                int i = nzStart1;
                int j = nzStart2;
                // Same number of significant digits, so compare digit by digit from the most
                // significant. For example, "0123" vs "124" gives '3' - '4' = -1.
                while (i <= i1)
                {
                    result = s1[i] - s2[j];
                    if (result != 0)
                        return result;
                    i++;
                    j++;
                }

                //so the bigger number is the one with the smaller number of leading zeros
                nzLength1 = end1 - i1Before; // = numLength1 - numHead1
                // Values are equal, so compare the whole run lengths, leading zeros included.
                nzLength2 = end2 - i2Before; // = numLength2 - numHead2
                if (nzLength1 == nzLength2)
                    return 0;
                // The run with more leading zeros sorts first: "007" vs "7" gives -1. All-zero
                // runs have zero significant digits and land here too, so "00" sorts before "0".
                return nzLength1 > nzLength2 ? -1 : 1;
            }
            //the longer number has more digits so it is the bigger number
            return nzLength1 > nzLength2 ? 1 : -1;
        } //CompareNumbers

        /// <summary>
        /// Walks the digit run that starts at start (which must be a digit). On return, nzStart is
        /// the index of the first non-zero digit and end is one past the last digit. Example:
        /// "a0045b" with start 1 gives nzStart 3 and end 5. For an all-zero run nzStart equals end.
        /// </summary>
        private static void ScanNumber(string s, int length, int start, ref int nzStart, ref int end)
        {
            nzStart = start;
            end = start;
            bool countZeros = true;
            char c = s[end];
            do
            {
                // Zeros are counted only until the first non-zero digit. Later zeros, as in "105",
                // are significant.
                if (countZeros)
                {
                    if (c == '0')
                        nzStart++;
                    else
                        countZeros = false;
                }
                end++;
                // The run reaches the end of the string, so end equals length and no index past it
                // is read.
                if (end >= length)
                    return;
                c = s[end];
            } while (Char.IsDigit(c));
        } //ScanNumber

        #endregion //Colection Sorting

        /// <summary>
        /// Prevents exceptions like OutOfMemoryException from being caught and swallowed.
        /// 
        /// Use this at the very beginning of a catch block whenever you can, i.e.
        /// catch(Exception ex)
        /// {
        ///     if(Lib.IsSystemCriticalException(ex)) throw;    //rethrow!
        /// }
        /// </summary>
        public static bool IsSystemCriticalException(Exception ex)
        {
            if (ex == null)
                return false; //NULL is not critical

            // The is tests also match subclasses of these types.
            if (ex is OutOfMemoryException)
                return true;
            if (ex is AppDomainUnloadedException)
                return true;
            if (ex is BadImageFormatException)
                return true;
            if (ex is CannotUnloadAppDomainException)
                return true;
            if (ex is ExecutionEngineException)
                return true;
            if (ex is InvalidProgramException)
                return true;

            return false;
        } // IsSystemCriticalException

        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public delegate decimal SumForEachDelegate<T>(T item);
        /// <summary>
        /// Unlike its obsolete neighbours this one still does the work itself. An empty sequence
        /// gives 0, and each item adds whatever the delegate returns.
        /// </summary>
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static decimal SumForEach<T>(IEnumerable<T> list, SumForEachDelegate<T> del)
        {
            decimal total = 0;
            foreach (T item in list)
            {
                total += del(item);
            }
            return total;
        } //SumForEach

        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static bool In(object value, params object[] list)
        {
            // These obsolete overloads only forward to CollectionHelper. Their behaviour,
            // including null handling, is defined there.
            return CollectionHelper.In(value, list);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static bool In<T>(T value, params T[] list)
        {
            return CollectionHelper.In(value, list);
        }
        /// <summary>
        /// Sorts a collection on a public property value in ascending order.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="publicPropertyName"></param>
        /// <returns></returns>
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static ArrayList SortByPublicProperty(ICollection source, string publicPropertyName)
        {
            return CollectionHelper.SortByPublicProperty(source, publicPropertyName, false);
        } //SortByPublicProperty
        /// <summary>
        /// Sorts a collection on a public property value.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="publicPropertyName"></param>
        /// <param name="descending"></param>
        /// <returns></returns>
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static ArrayList SortByPublicProperty(ICollection source, string publicPropertyName, bool descending)
        {
            return CollectionHelper.SortByPublicProperty(source, publicPropertyName, descending);
        } //SortByPublicProperty

        /// <summary>
        /// Sorts generic collection of objects on a public property value.
        /// </summary>
        /// <param name="source">Source collection, i.e. Devices, SpecialCase, Stats</param>
        /// <param name="publicPropertyName">ID, Name</param>
        /// <param name="sortOrder">Sort direction</param>
        /// <returns></returns>
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static List<T> SortByPublicProperty<T>(ICollection source, string publicPropertyName, SortDirection sortOrder) where T : class
        {
            return CollectionHelper.SortByPublicProperty<T>(source, publicPropertyName, sortOrder);
        } //SortByPublicProperty

        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static bool IsEmpty(ICollection array)
        {
            return CollectionHelper.IsEmpty(array);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static bool IsEmpty(Array array)
        {
            return CollectionHelper.IsEmpty(array);
        }

        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static DateTime Min(params DateTime[] args)
        {
            return CollectionHelper.Min(args);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static DateTime Max(params DateTime[] args)
        {
            return CollectionHelper.Max(args);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static List<List<object>> SplitListByIndexes(ICollection sourceList, List<int> indexes)
        {
            return CollectionHelper.SplitListByIndexes(sourceList, indexes);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static void ShuffleArrayListRange(ref ArrayList source, int beginIndex, int count)
        {
            CollectionHelper.ShuffleArrayListRange(ref source, beginIndex, count);
        }

        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static IList<T> CombineEnumerableSets<T>(T lonely, params IEnumerable<T>[] args)
        {
            return CollectionHelper.CombineEnumerableSets<T>(lonely, args);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static IList<T> CombineEnumerableSets<T>(params IEnumerable<T>[] args)
        {
            return CollectionHelper.CombineEnumerableSets<T>(args);
        }
        [Obsolete("Moved to CollectionHelper in an effort to clean up this massive class.")]
        public static IEnumerable<TO> CastIEnumerablesAs<TO>(IEnumerable from) where TO : class
        {
            return CollectionHelper.CastIEnumerablesAs<TO>(from);
        } //CastAs

        /// <summary>
        /// Casts T to a given type. If the cast fails, returns the defaultValue()
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// 
        public static T CastTo<T>(object value, T defaultValue)
        {
            // Tried in order: a string to Guid, a string to bool by word list, a string to int or
            // decimal by TryParse, then a general Convert.ChangeType. Any failure returns
            // defaultValue instead of throwing, except in the bool case, which never uses it.
            T result;

            // A null value always yields defaultValue, whatever T is.
            if (value == null)
                return defaultValue;

            // Text that is not a valid Guid makes the Guid constructor throw, and the catch turns
            // that into defaultValue.
            if (typeof(T) == typeof(Guid) && value.GetType() == typeof(string))
                try
                {
                    result = (T)Convert.ChangeType(new Guid(value.ToString()), typeof(T));
                }
                catch (Exception)
                {
                    result = defaultValue;
                }
            else if (typeof(T) == typeof(bool) && value.GetType() == typeof(string))
            {
                // Lower-cased with the invariant culture, so "YES" and "Yes" both match. Any text
                // not listed, including "no", "2" or garbage, gives false rather than
                // defaultValue.
                switch (value.ToString().ToLowerInvariant())
                {
                    case "yes":
                    case "y":
                    case "true":
                    case "t":
                    case "1":
                    case "affirm":
                    case "affirmative":
                    case "aye":
                    case "yeah":
                    case "yea":
                    case "yep":
                    case "yuh":
                    case "ayuh":
                    case "yesh":
                        result = (T)Convert.ChangeType(true, typeof(T));
                        break;
                    default:
                        result = (T)Convert.ChangeType(false, typeof(T));
                        break;
                }
            }
            else
            {
                if (value is string)
                {
                    string str = (string)value;
                    int intValue;
                    // Plain integer text goes straight through int.TryParse.
                    if (typeof(T) == typeof(int) && int.TryParse(str, out intValue))
                        return (T)Convert.ChangeType(intValue, typeof(T));
                    else
                        if (typeof(T) == typeof(int) || typeof(T) == typeof(decimal))
                        {
                            decimal decValue;
                            // Text int.TryParse rejects is tried as decimal. For T = int the cast
                            // truncates toward zero: "12.7" gives 12 and "-12.7" gives -12. Text
                            // too large for decimal falls through to the general conversion.
                            if (Decimal.TryParse(str, out decValue))
                            {
                                if (typeof(T) == typeof(int))
                                    return (T)Convert.ChangeType((int)decValue, typeof(T));
                                else
                                    return (T)Convert.ChangeType(decValue, typeof(T));
                            }
                        }
                }
                // General fallback, for example "3.5" to double or 5 to long. An exception here
                // means the conversion is unsupported or the text is malformed, and the result is
                // defaultValue.
                try { return (T)Convert.ChangeType(value, typeof(T)); }
                catch (Exception) { }

                result = defaultValue;
            }
            return result;
        } //CastTo

        /// <summary>
        /// Simple instructions. Nullable types if null otherwise default(T)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        /// 
        public static T CastTo<T>(object value)
        {
            // default(T) is 0 for numbers, false for bool and null for reference types.
            return CastTo<T>(value, default(T));
        } //CastTo

        //Returns all enumerations of given type as possible values
        public static IList<Enum> GetAllEnumValues(Type enumType)
        {
            // Enum.GetValues throws ArgumentException when enumType is not an enum type. Values
            // come back boxed as Enum.
            List<Enum> result = new List<Enum>();
            foreach (Enum value in Enum.GetValues(enumType))
                result.Add(value);
            return result;
        } //GetAllEnumValues

        /// <summary>
        /// "leftBoundary <= value && value <= rightBoundary"
        /// </summary>
        public static bool Between(double value, double leftBoundary, double rightBoundary)
        {
            // Inclusive at both ends: Between(5, 5, 10) is true.
            return value >= leftBoundary && value <= rightBoundary;
        } //Between

        /// <summary>
        /// Retrieves the key at the specified index from an indexed dictionary object
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static K DictIndex<K, V>(Dictionary<K, V> dict, int index)
        {
            // The position follows the dictionary's own key enumeration order, and reaching it
            // costs a walk of index keys.
            foreach (K key in dict.Keys)
            {
                // The index counts down to zero at the wanted key. A negative index never reaches
                // zero, so it ends in the exception below, as does an index at or beyond Count.
                if (index-- == 0)
                    return key;
            }
            throw new ApplicationException("Not enough keys in the dictionary to return the specified index");
        } //Library.DictIndex()

        /// <summary>
        /// Utility function for doing HTTP GET and reading the result as text (complete with formatting)
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="userAgent"></param>
        /// <returns></returns>
        public static string GetHttpResponse(string URL) { return GetHttpResponse(URL, null, 0); } //GetHttpResponse

        /// <summary>
        /// Utility function for doing HTTP GET and reading the result as text (complete with formatting)
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="userAgent"></param>
        /// <returns></returns>
        public static string GetHttpResponse(string URL, string userAgent)
        {
            // Passing 0 as the timeout keeps the request's default.
            return GetHttpResponse(URL, userAgent, 0);
        } //GetHttpResponse

        /// <summary>
        /// Utility function for doing HTTP GET and reading the result as text (complete with formatting)
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="userAgent"></param>
        /// <returns></returns>
        public static string GetHttpResponse(string URL, string userAgent, int requestTimeoutSeconds)
        {
            // The request type depends on the URL scheme. A non-null userAgent needs an http or
            // https URL, because of the cast to HttpWebRequest.
            WebRequest request = System.Net.WebRequest.Create(URL);

            if (userAgent != null)
                ((HttpWebRequest)request).UserAgent = userAgent;

            // Seconds are converted to the milliseconds Timeout expects. Zero or negative keeps
            // the default.
            if (requestTimeoutSeconds > 0)
                request.Timeout = requestTimeoutSeconds * 1000;

            // GetResponse throws WebException for failing statuses, so error pages are not
            // returned as text. The response and stream are disposed even when reading fails.
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                // The whole body is decoded at once, so a character split across reads stays whole.
                return System.Text.Encoding.GetEncoding("utf-8").GetString(ReadFullStream(stream));
            }
        } //GetHttpResponse

        /// <summary>
        /// Used to set responses to documents that should NEVER EVER get cached. Use for online booking mostly.
        /// </summary>
        /// <param name="response"></param>
        public static void DisableClientSidePageCaching(HttpResponse response)
        {
            response.ExpiresAbsolute = DateTime.Now.AddYears(-9);
            response.Expires = 0;
            response.AddHeader("pragma", "no-cache");
            response.AddHeader("cache-control", "no-cache");
            response.CacheControl = "no-cache";
            // Buffering keeps the body from being sent before these headers are applied.
            response.Buffer = true;
        } //DisableClientSidePageCaching

        /// <summary>
        /// Returns true if client is on the internal network
        /// </summary>
        /// <returns></returns>
        static readonly string[] internalIPPrefixes = { "10.", "203.0.113.", "192.168.1" };

        /// <summary>
        /// Returns true when the client address starts with one of internalIPPrefixes, unless the
        /// reset condition below applies.
        /// </summary>
        public static bool CheckIfClientIsEvdaRiaEmployee(HttpRequest request)
        {
            // Reads HttpContext.Current, so this only works during a web request.
            HttpServerUtility server = HttpContext.Current.Server;

            bool isInternal = false;
            // Stops at the first prefix that matches. If none matches, isInternal stays false.
            foreach (string IPPrefix in internalIPPrefixes)
            {
                isInternal = request.UserHostAddress.StartsWith(IPPrefix);
                if (isInternal)
                    break;
            }
            // Because && binds tighter than ||, the reset fires when (isInternal and the lowered
            // host name equals MachineName), or when the upper-cased address equals MachineName,
            // or when the request's URL host contains the machine name.
            if (isInternal && request.UserHostName.ToLower().Equals(server.MachineName) ||
                request.UserHostAddress.ToUpper().Equals(server.MachineName) ||
                request.Url.Host.ToLower().IndexOf(server.MachineName.ToLower()) >= 0)
                isInternal = false;
            return isInternal;
        } //CheckIfClientIsEvdaRiaEmployee

        /// <summary>
        /// Matched with case-sensitive IndexOf against the user agent. They are only consulted for
        /// agents that claim to be a browser.
        /// </summary>
        static readonly string[] spiderSignatures = { "Yahoo! Slurp", "Googlebot", "Ask Jeeves/Teoma", "ScanAlert", "BrowserMob" };

        /// <summary>
        /// Attempts to determine whether the client is a bot, crawler or an actual human. Obviously, there is no
        /// way to know this for sure. The client address is checked against the configured list of known bot IPs
        /// and the HTTP_USER_AGENT is compared against a list of known spider signatures.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool CheckIfClientIsSpider(HttpRequest request)
        {
            // Order of checks: an empty agent gives false, a listed bot IP gives true, a
            // browser-like agent gives true only with a known signature, and any other agent gives
            // true.
            string UA = request.UserAgent;
            if (string.IsNullOrEmpty(UA))
                return false; //no user agent == probably not a bot

            // BotIPs is split on commas without trimming, so an entry written after ", " keeps its
            // leading space and never equals the address.
            if (!string.IsNullOrEmpty(CommonSettings.BotIPs))
            {
                ArrayList bots = new ArrayList(CommonSettings.BotIPs.Split(','));
                if (bots.Contains(request.UserHostAddress))
                    return true;
            }

            //--- browsers identify themselves with any of these ---
            if (UA.IndexOf("Mozilla") >= 0 || UA.IndexOf("Opera") >= 0 || 
                UA.ToLower().IndexOf("microsoft url control") >= 0)
            {
                //--- see if the agent matches any of the known bot signatures ---
                foreach (string spider in spiderSignatures)
                {
                    // A browser-like agent that carries a crawler signature counts as a spider.
                    if (UA.IndexOf(spider) >= 0)
                        return true;
                }
                return false;
            }
            else
                return true; //unknown user agent
        } //CheckIfClientIsSpider

        /// <summary>
        /// Same rules as the HttpRequest overload, for callers that hold the raw agent string and
        /// address.
        /// </summary>
        public static bool CheckIfClientIsSpider(string userAgent, string userHostAddress)
        {
            string UA = userAgent;
            if (string.IsNullOrEmpty(UA))
                return false; //no user agent == probably not a bot

            if (!string.IsNullOrEmpty(CommonSettings.BotIPs))
            {
                ArrayList bots = new ArrayList(CommonSettings.BotIPs.Split(','));
                if (bots.Contains(userHostAddress))
                    return true;
            }

            //--- browsers identify themselves with any of these ---
            if (UA.IndexOf("Mozilla") >= 0 || UA.IndexOf("Opera") >= 0 ||
                UA.ToLower().IndexOf("microsoft url control") >= 0)
            {
                //--- see if the agent matches any of the known bot signatures ---
                foreach (string spider in spiderSignatures)
                {
                    if (UA.IndexOf(spider) >= 0)
                        return true;
                }
                return false;
            }
            else
                return true; //unknown user agent
        } //CheckIfClientIsSpider

        public static void EventLogWriteInfo(string message)
        {
            // The log name and source come from CommonSettings on each call.
            EventLogWriteInfo(message, CommonSettings.EventLogName, CommonSettings.EventSource);
        }
        /// <summary>
        /// The message is passed through Str.TrimAt with 32000 before writing. A failure to write,
        /// such as a missing source or no permission, is sent to Log instead of being thrown.
        /// </summary>
        internal static void EventLogWriteInfo(string message, string logName, string source)
        {
            try
            {
                using (EventLog myEventLog = new EventLog(logName))
                {
                    // The source must match one registered for this log, or WriteEntry fails and
                    // the catch below logs it.
                    myEventLog.Source = source;
                    myEventLog.WriteEntry(Str.TrimAt(message, 32000), EventLogEntryType.Information);
                } //using (myEventLog)
            }
            catch (Exception ex)
            {
                // The exception is formatted into the message so the failure is recorded without
                // reaching the caller.
                Log.ErrorFormat("Problem writing to event log {0}, source {1}, \nException:{2}",
                    logName, source, ex);
            }
        } //EventLogWriteInfo

        public static void EventLogWriteError(string message)
        {
            // Same routing as EventLogWriteInfo, at Error level.
            EventLogWriteError(message, CommonSettings.EventLogName, CommonSettings.EventSource);
        }
        public static void EventLogWriteError(string message, string logName, string source)
        {
            try
            {
                using (EventLog myEventLog = new EventLog(logName))
                {
                    myEventLog.Source = source;
                    myEventLog.WriteEntry(Str.TrimAt(message, 32000), EventLogEntryType.Error);
                } //using (myEventLog)
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Problem writing to event log {0}, source {1}, \nException:{2}",
                    logName, source, ex);
            }
         } //EventLogWriteError

        public static void EventLogDefaultWriteFormat(string message, params object[] args)
        {
            // The message is used as a composite format string, so literal braces in it must be
            // doubled.
            EventLogDefaultWrite(string.Format(message, args));
        }
        public static void EventLogDefaultWrite(string message)
        {
            try
            {
                // Registering a new event source needs administrative rights. Any failure here, or
                // in the write, is swallowed by the empty catch, so nothing is logged at all.
                if (!EventLog.SourceExists("Norvedex"))
                    EventLog.CreateEventSource("Norvedex", "Application");
                EventLog.WriteEntry("Norvedex", Str.TrimAt(message, 32000));
            }
            catch { }
        } //EventLogDefaultWrite

        /// <summary>
        /// INTERNAL use only, to access the clipboard, for example when copying records to the clipboard
        /// This method is not threadsafe! 
        /// </summary>
        /// <param name="textToCopyToClipboard"></param>
        public static void ClipboardSetText(string textToCopyToClipboard)
        {
            // The Clipboard API needs a single-threaded apartment, so the copy runs on a fresh STA
            // thread while the calling thread polls every millisecond until the worker's finally
            // sets isDone.
            bool isDone = false;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    try
                    {
                        Clipboard.SetText(textToCopyToClipboard, TextDataFormat.Text);
                    }
                    catch
                    {
                        System.Threading.Thread.CurrentThread.Abort();
                        System.Threading.Thread.CurrentThread.Join();
                    }
                }
                finally
                {
                    isDone = true;
                }
            });
            // The apartment state must be set before Start. Setting it afterwards throws.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // Blocks the caller until the worker finishes, whether the copy succeeded or failed.
            while (!isDone)
            {
                Thread.Sleep(1);
            }
        }


        public static string Decrypt(string strData)
        {
            // Reverses Encrypt(strData) only while DefaultEncryptionKey still holds the value it
            // had at encryption time.
            return Decrypt(strData, DefaultEncryptionKey);
        } //Decrypt

        /// <summary>
        /// This function assumes that the data was encrypted using the regular Encrypt function.
        /// This say that the encryptoed data is supposed to be base 64 and the unencrypted is NOT
        /// supposed to be unicode.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string Decrypt(string strData, string encryptionKey)
        {
            // Empty or null input is returned as is, with no decryption. Encrypt("") does not give
            // "": it gives the Base64 of one padded 8-byte block, which this method turns back
            // into "".
            if (string.IsNullOrEmpty(strData) || string.IsNullOrEmpty(encryptionKey))
                return strData;
            else
                return Encoding.ASCII.GetString(DecryptBinary(Convert.FromBase64String(strData), encryptionKey));
        } //Decrypt

        public static string DecryptLocalized(string strData)
        {
            return DecryptLocalized(strData, DefaultEncryptionKey);
        } //Decrypt

        /// <summary>
        /// The UTF-8 counterpart of Decrypt. It must be paired with EncryptLocalized, since reading
        /// UTF-8 bytes as ASCII turns every non-ASCII character into '?'.
        /// </summary>
        public static string DecryptLocalized(string strData, string encryptionKey)
        {
            if (string.IsNullOrEmpty(strData) || string.IsNullOrEmpty(encryptionKey))
                return strData;
            else
                return Encoding.UTF8.GetString(DecryptBinary(Convert.FromBase64String(strData), encryptionKey));
        }

        /// <summary>
        /// Given a byte buffer, decrypts it by applying the key it was encrypted with by EncryptBinary.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="encryptionKey"></param>
        /// <returns></returns>
        public static byte[] DecryptBinary(byte[] data, string encryptionKey)
        {
            // Must mirror EncryptBinary exactly: the same key derivation, mode and default
            // padding, or decryption fails.
            TripleDESCryptoServiceProvider tdesCsp = new TripleDESCryptoServiceProvider( );
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider( );
            // The MD5 hash of the ASCII key is 16 bytes, which Triple-DES uses as a two-key key.
            // Non-ASCII key characters all become '?' before hashing, so different keys can derive
            // the same cipher key.
            tdesCsp.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(encryptionKey));

            // set mode to ECB - electronic code book encryption
            // we don't have an IV so CBC wont work
            tdesCsp.Mode = CipherMode.ECB;

            // TripleDESCryptoServiceProvider is a symmetric encryption algorithm.
            // So encrypt and decrypt are performed with the same key.
            // Thus we create a decryption transform and use it to decrypt the data.

            ICryptoTransform objTransform = tdesCsp.CreateDecryptor( );

            // TransformFinalBlock strips the padding. A wrong key or damaged data usually fails
            // the padding check and throws CryptographicException.
            return objTransform.TransformFinalBlock(data, 0, data.Length);
        } //DecryptBinary

        public static byte[] EncryptBinaryInsecure(byte[] data)
        {
            // Pairs with DecryptBinaryInsecure(data) under the same DefaultEncryptionKey.
            return EncryptBinaryInsecure(data, DefaultEncryptionKey);
        }
        /// <summary>
        /// Byte-chained scheme of its own. Each output byte depends on every earlier input byte,
        /// and the last output byte is then folded into all the others. The output is as long as
        /// the input, and an empty array yields an empty array. Only DecryptBinaryInsecure with the
        /// same key reverses it.
        /// </summary>
        public static byte[] EncryptBinaryInsecure(byte[] data, string strKey)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider( );
            // The 16 hash bytes are reused cyclically as key stream: byte i uses keys[i % 16].
            byte[] keys = md5.ComputeHash(Encoding.ASCII.GetBytes(strKey));

            byte[] encryptedData = new byte[data.Length];

            // Starting chaining value. DecryptBinaryInsecure starts from the same 37, and both
            // must change together.
            byte enc = 37;
            for (int i = 0; i < data.Length; i++)
            {
                // before we encrypt the byte we figure out how
                // much to rotate the byte to the right - with this we
                // insure a "deeper" encryption
                int ror = enc & 0x7;
                // The rotation amount comes from the previous, unrotated state. The new state is
                // the input byte XOR the old state XOR the key byte, and its rotated form is what
                // gets stored.
                enc = (byte)(data[i] ^ enc ^ keys[i % keys.Length]);
                encryptedData[i] = rorByte(enc, ror);
            }

            // Second pass: every byte but the last is XORed with the last output byte. The last
            // byte stays as it is, so the decryptor can undo this first.
            for (int i = 0; i < data.Length - 1; i++)
                encryptedData[i] ^= encryptedData[data.Length - 1];

            return encryptedData;
        }

        static byte rorByte(byte val, int amount)
        {
            // Rotates right within 8 bits. Amount 0 returns val unchanged, since the left shift by
            // 8 is dropped by the byte cast. Example: rorByte(0b00000011, 1) gives 0b10000001.
            return (byte)((val >> amount) | (val << (8 - amount)));
        }
        static byte rolByte(byte val, int amount)
        {
            // Exact inverse of rorByte for the same amount, 0 to 7.
            return (byte)((val << amount) | (val >> (8 - amount)));
        }
        public static byte[] DecryptBinaryInsecure(byte[] data)
        {
            return DecryptBinaryInsecure(data, DefaultEncryptionKey);
        }
        /// <summary>
        /// Reverses EncryptBinaryInsecure in the opposite order. First it strips the last-byte
        /// mask, then it unrotates and un-XORs each byte while rebuilding the same chain. Needs at
        /// least one byte: an empty array makes the data.Length - 1 index throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static byte[] DecryptBinaryInsecure(byte[] data, string strKey)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider( );
            byte[] keys = md5.ComputeHash(Encoding.ASCII.GetBytes(strKey));

            byte[] unEncryptedData = new byte[data.Length];

            int i = 0;
            // The last byte was never masked, so it can be used to unmask the others before the
            // chain is walked.
            for (i = 0; i < data.Length - 1; i++)
                unEncryptedData[i] = (byte)(data[i] ^ data[data.Length - 1]);
            unEncryptedData[data.Length - 1] = data[data.Length - 1];

            byte enc = 37;
            for (i = 0; i < data.Length; i++)
            {
                int ror = enc & 0x7;
                // Rotating left by the amount the encryptor used recovers the unrotated state.
                // That state is also the next chaining value, so enc must be set from org and not
                // from the plain byte.
                byte org = rolByte(unEncryptedData[i], ror);
                unEncryptedData[i] = (byte)(org ^ keys[i % keys.Length] ^ enc);
                enc = org;
            }

            return unEncryptedData;
        }


        public static string Encrypt(string strData)
        {
            return Encrypt(strData, DefaultEncryptionKey);
        } //Encrypt
        /// <summary>
        /// Encrypts an ASCII string with the given key and returns the result base 64 encoded.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string Encrypt(string strData, string key)
        {
            // ASCII encoding turns each non-ASCII character into '?', so text with such characters
            // should go through EncryptLocalized instead.
            return Convert.ToBase64String(EncryptBinary(Encoding.ASCII.GetBytes(strData), key));
        } //Encrypt
        /// <summary>
        /// Given a byte buffer, encrypts it with Triple-DES in ECB mode under the MD5 hash of the key. This is weak: equal
        /// blocks of plain text give equal blocks of cipher text. It is kept because the values already stored with it (card
        /// numbers among them) must still decrypt with DecryptBinary.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="encryptionKey"></param>
        /// <returns></returns>
        public static byte[] EncryptBinary(byte[] data, string encryptionKey)
        {
            // Default PKCS7 padding rounds the output up to the next whole 8-byte block, always
            // adding at least one byte. For example, 5 bytes give 8 and 8 bytes give 16.
            TripleDESCryptoServiceProvider tdesCsp = new TripleDESCryptoServiceProvider( );
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider( );
            tdesCsp.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(encryptionKey));

            // set mode to ECB - electronic code book encryption
            // we don't have an IV so CBC wont work
            tdesCsp.Mode = CipherMode.ECB;

            // Mirrors DecryptBinary: the same key hash and ECB mode.
            ICryptoTransform objTransform = tdesCsp.CreateEncryptor( );

            return objTransform.TransformFinalBlock(data, 0, data.Length);
        }


        public static string EncryptLocalized(string strData)
        {
            return EncryptLocalized(strData, DefaultEncryptionKey);
        } //Encrypt

        public static string EncryptLocalized(string strData, string key)
        {
            // UTF-8 keeps every character. Only DecryptLocalized reads it back correctly.
            return Convert.ToBase64String(EncryptBinary(Encoding.UTF8.GetBytes(strData), key));
        } //Encrypt

        public static string UrlEncode(string strData)
        {
            return HttpUtility.UrlEncode(strData);
        } //UrlEncode

        public static string UrlDecode(string strData)
        {
            return HttpUtility.UrlDecode(strData);
        } //UrlDecode

        /// <summary>
        /// Set to true by GetUserMessage the first time an HttpContext is seen, and never reset.
        /// From then on, trace lines are padded to a client-address column even on threads with no
        /// request.
        /// </summary>
        static bool _isWebApplication = false;

        public static void TraceStack()
        {
            // The trace includes this frame. Like Trace, it is dropped when
            // CommonSettings.TraceLevel is Off.
            Trace(new System.Diagnostics.StackTrace().ToString());
        }

        /// <summary>
        /// These obsolete overloads route through the private Trace(message, verbose), so they obey
        /// CommonSettings.TraceLevel. The exception is Trace(message, Exception), which goes
        /// straight to Log.Warn.
        /// </summary>
        [Obsolete("Use Log.Debug, Log.Info, Log.Warn, Log.Error or Log.Fatal instead")]
        public static void TraceFormatAndFlush(string format, params object[] args)
        {
            Trace(string.Format(format, args));
            // The flush pushes buffered System.Diagnostics listeners out. It has no effect on the
            // Log path.
            System.Diagnostics.Trace.Flush();
        }

        [Obsolete("Use Log.DebugFormat, Log.InfoFormat, Log.WarnFormat, Log.ErrorFormat or Log.FatalFormat instead")]
        public static void TraceFormat(string format, params object[] args)
        {
            Trace(string.Format(format, args));
        }
        [Obsolete("Use Log.Debug, Log.Info, Log.Warn, Log.Error or Log.Fatal instead")]
        public static void TraceAndFlush(string message)
        {
            Trace(message, false);
            System.Diagnostics.Trace.Flush();
        }
        [Obsolete("Use Log.Debug, Log.Info, Log.Warn, Log.Error or Log.Fatal instead")]
        public static void Trace(string message)
        {
            Trace(message, false);
        }
        [Obsolete("Use Log.Debug, Log.Info, Log.Warn, Log.Error or Log.Fatal instead")]
        public static void Trace(string message, Exception e)
        {
            Log.Warn(message, e);
        }
        [Obsolete("Use Log.Debug instead")]
        public static void TraceVerbose(string message)
        {
            // Verbose messages are written only when TraceLevel is Verbose.
            Trace(message, true);
        }

        [Obsolete("Use Log.Debug, Log.Info, Log.Warn, Log.Error or Log.Fatal instead")]
        private static void Trace(string message, bool verbose)
        {
            // The timestamp is used only on the System.Diagnostics fallback path.
            string currentTime = DateTimeToString(DateTime.Now);

            string user = "";
            // Nothing is written when tracing is Off, or when a verbose message arrives below the
            // Verbose level.
            if (CommonSettings.TraceLevel == TraceLevels.Off ||
                (verbose && CommonSettings.TraceLevel != TraceLevels.Verbose))
            {
                return;
            }

            string userMsg = GetUserMessage(message, user);

            // Once Log is initialised, verbose messages go to Debug and others to Info. Before
            // that, they go to System.Diagnostics.Trace with the timestamp in front.
            if (Log.IsInitialized)
            {
                if (verbose)
                    Log.Debug(userMsg);
                else
                    Log.Info(userMsg);
            }
            else
                System.Diagnostics.Trace.WriteLine(currentTime + " " + userMsg);
        }

        /// <summary>
        /// Puts the client address in front of the message during a web request. On later
        /// non-request threads of a web app it puts an empty column, and in other processes
        /// nothing.
        /// </summary>
        private static string GetUserMessage(string message, string user)
        {
            try
            {
                // Reading Request can throw HttpException when no request is available. The catch
                // below lets that one case pass.
                if (HttpContext.Current != null)
                {
                    user = HttpContext.Current.Request.UserHostAddress;
                    _isWebApplication = true;
                }
                else if (_isWebApplication)
                {
                    user = "";
                }
            }
            catch (HttpException he)
            {
                // Only the error code shown is tolerated. Any other HttpException is rethrown to
                // the tracing caller.
                if (he.ErrorCode != unchecked((int)0x80004005))
                    throw;
            }

            if (_isWebApplication)
            {
                // Pads to 16 characters. An 8-character address gets 8 trailing spaces, which
                // lines up the messages after it.
                user = user.PadRight(16, ' ');
            }

            return user + message;
        }

        public static void NotifyDevelopers(string plainTextMessage)
        {
            // Uses the default subject.
            NotifyDevelopers(plainTextMessage, "Error Notification");
        }
        public static void NotifyDevelopers(string plainTextMessage, string subject)
        {
            // With a configured address, the mail is sent from CommonSettings.SystemEmailAddress.
            // Without one, the message is logged at Error level, or traced if Log is not
            // initialised, so it is not lost silently.
            if (!String.IsNullOrEmpty(CommonSettings.SendErrorNotificationsTo))
            {
                SendEmail(CommonSettings.SendErrorNotificationsTo, CommonSettings.SystemEmailAddress, subject, plainTextMessage, "", "", null, false);
            }
            else
            {
                if (Log.IsInitialized)
                {
                    Log.Error("SendErrorNotificationsTo has no value");
                    Log.Error(plainTextMessage);
                }
                else
                {
                    Trace("SendErrorNotificationsTo has no value");
                    Trace(plainTextMessage);
                }
            }
        } //NotifyDevelopers

        public static void NotifySupport(string subject, string plainTextMessage)
        {
            // Same routing as NotifyDevelopers, to the support address.
            if (!String.IsNullOrEmpty(CommonSettings.SupportEmailAddress))
                SendEmail(CommonSettings.SupportEmailAddress, CommonSettings.SystemEmailAddress, subject, plainTextMessage, "", "", null, false);
            else
            {
                if (Log.IsInitialized)
                {
                    Log.Error("SupportEmailAddress has no value");
                    Log.Error(plainTextMessage);
                }
                else
                {
                    Trace("SupportEmailAddress has no value");
                    Trace(plainTextMessage);
                }
            }
        } //NotifySupport

        public static void NotifySales(string subject, string plainTextMessage)
        {
            // Same routing as NotifyDevelopers, to the sales address.
            if (!String.IsNullOrEmpty(CommonSettings.SalesEmailAddress))
                SendEmail(CommonSettings.SalesEmailAddress, CommonSettings.SystemEmailAddress, subject, plainTextMessage, "", "", null, false);
            else
            {
                if (Log.IsInitialized)
                {
                    Log.Error("SalesEmailAddress has no value");
                    Log.Error(plainTextMessage);
                }
                else
                {
                    Trace("SalesEmailAddress has no value");
                    Trace(plainTextMessage);
                }
            }
        } //NotifySales

        public static void Notify(string address, string subject, string plainTextMessage)
        {
            // Sends with no check on the address. The e-mail layer decides what an empty or
            // malformed address does.
            SendEmail(address, CommonSettings.SystemEmailAddress, subject, plainTextMessage, "", "", null, false);
        }
        public static void SendEmail(string to, string from, string subject, string messageBody)
        {
            // Plain text, no cc, bcc or reply-to.
            SendEmail(to, from, subject, messageBody, "", "", null, false);
        }
        public static void SendEmail(string to, string from, string subject, string messageBody, string cc, string bcc, bool IsHtml)
        {
            SendEmail(to, from, subject, messageBody, cc, bcc, null, IsHtml);
        }
        public static void SendEmail(string to, string from, string subject, string messageBody, string cc, string bcc, string replyTo, bool IsHtml)
        {
            // When CommonSettings.CopyAllEmailTo is set, it is joined onto bcc with a comma
            // through Str.SmartConcatenate, so every message is also copied there.
            if (!Str.IsEmpty(CommonSettings.CopyAllEmailTo))
                bcc = Str.SmartConcatenate(",", bcc, CommonSettings.CopyAllEmailTo);

            // Format, body, recipients and reply-to are handed to Email.Send, which does the
            // actual delivery.
            Norvedex.Common.Email.Email.Send(IsHtml ? Norvedex.Common.Email.Email.Format.Html : Norvedex.Common.Email.Email.Format.Text, messageBody, to, from, subject, cc, bcc, replyTo);
        }

        /// <summary>
        /// Swaps two pieces of data
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void Swap<T>(ref T a, ref T b)
        {
            T c = a;
            a = b;
            b = c;
        }

        /// <summary>
        /// One shared generator, created by the static constructor, serves every Random* method, so
        /// all of them draw from the same sequence.
        /// </summary>
        static Random RandomGenerator;
        static Lib( )
        {
            DateTime now = DateTime.Now;
            // Ticks are cast to int, so only the low 32 bits of the clock feed the seed.
            RandomGenerator = new Random((int)now.Ticks);
        }

        public static int RandomInt( )
        {
            // Non-negative, from 0 up to int.MaxValue - 1.
            return RandomGenerator.Next( );
        } //RandomInt

        public static int RandomInt(int pMax)
        {
            // The upper bound is exclusive: RandomInt(10) returns 0 to 9. A negative pMax throws
            // ArgumentOutOfRangeException.
            return RandomGenerator.Next(pMax);
        } //RandomInt

        public static int RandomInt(int pMin, int pMax)
        {
            // The upper bound is exclusive: RandomInt(1, 6) returns 1 to 5. pMin greater than pMax
            // throws ArgumentOutOfRangeException.
            return RandomGenerator.Next(pMin, pMax);
        } //RandomInt

        public static int RandomNumber(int pMin, int pMax)
        {
            // The upper bound is inclusive: RandomNumber(1, 6) returns 1 to 6. pMax = int.MaxValue
            // would overflow the + 1.
            return RandomGenerator.Next(pMin, pMax + 1);
        }



        public static double RandomDouble( )
        {
            return RandomGenerator.NextDouble( );
        } //RandomDouble
        public static double RandomDouble(int pMin, int pMax)
        {
            // Scales [0, 1) into [pMin, pMax). For example, 0.5 with 10 and 20 gives 15.
            return RandomGenerator.NextDouble( ) * (pMax - pMin) + pMin;
        }
        public static double RandomDouble(double pMax)
        {
            return RandomGenerator.NextDouble( ) * (pMax);
        }

        public static decimal RandomDecimal( )
        {
            // Between 0 inclusive and 1 exclusive.
            return (decimal)RandomGenerator.NextDouble( );
        } //RandomDecimal

        public static decimal RandomDecimal(decimal pMin, decimal pMax)
        {
            // Goes through double, so the result carries only double precision before conversion
            // back to decimal.
            return (decimal)(RandomGenerator.NextDouble( ) * (double)(pMax - pMin)) + pMin;
        }

        public static decimal RandomDecimal(decimal pMax)
        {
            return (decimal)(RandomGenerator.NextDouble( ) * (double)pMax);
        }

        public static bool RandomBool( )
        {
            // RandomNumber(0, 1) returns 0 or 1, giving even odds.
            if (RandomNumber(0, 1) != 0)
                return true;
            else
                return false;
        }



        /// <summary>
        /// Returns a string representing the time elapsed since start,
        /// in milliseconds below 2 seconds and in seconds otherwise
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public static string TimeSince(DateTime start)
        {
            // Rounds the elapsed milliseconds to an int. Below 2000 it reports them as "NNN ms",
            // for example "1500 ms".
            int timeSinceMilliseconds;
            DateTime now = DateTime.Now;
            TimeSpan subtracted = now.Subtract(start);
            timeSinceMilliseconds = Convert.ToInt32(subtracted.TotalMilliseconds);
            if (timeSinceMilliseconds < 2000)
                return timeSinceMilliseconds + " ms";
            // Reads the clock again and prints the raw double, for example "2.5341 sec", without
            // rounding.
            return DateTime.Now.Subtract(start).TotalSeconds + " sec";
        } //TimeSince

        /// <summary>
        /// Uses the Days, Hours, Minutes and Seconds components, not the totals, and ignores
        /// milliseconds. With approximate set, only the largest non-zero unit is returned. Example:
        /// 1 day 3 hours 5 seconds gives "1 day" when approximate, and "1 day, 3 hours, 5 seconds"
        /// in full.
        /// </summary>
        public static string TimeSpanToReadableString(TimeSpan timeSince, bool approximate)
        {
            StringBuilder result = new StringBuilder( );
            if (timeSince.Days > 0)
            {
                // The day count is not capped, so 400 days gives "400 days".
                result.AppendFormat("{0} {1}", timeSince.Days, timeSince.Days > 1 ? "days" : "day");
                if (approximate)
                    return result.ToString( );
            }
            if (timeSince.Hours > 0)
            {
                // The separator is added only when an earlier unit was written, so zero units in
                // between leave no empty slots.
                result.AppendFormat("{0}{1} {2}",
                    result.Length > 0 ? ", " : string.Empty,
                    timeSince.Hours, timeSince.Hours > 1 ? "hours" : "hour");
                if (approximate)
                    return result.ToString( );
            }
            if (timeSince.Minutes > 0)
            {
                result.AppendFormat("{0}{1} {2}",
                    result.Length > 0 ? ", " : string.Empty,
                    timeSince.Minutes, timeSince.Minutes > 1 ? "minutes" : "minute");
                if (approximate)
                    return result.ToString( );
            }
            if (timeSince.Seconds > 0)
            {
                result.AppendFormat("{0}{1} {2}",
                    result.Length > 0 ? ", " : string.Empty,
                    timeSince.Seconds, timeSince.Seconds > 1 ? "seconds" : "second");
                if (approximate)
                    return result.ToString( );
            }
            // Anything under one second, including negative spans, reports "right now".
            if (result.Length == 0)
                return "right now";
            return result.ToString( );
        } //TimeSpanToReadableString

        public static string TimeFromTicks(long ticks)
        {
            TimeSpan time = new TimeSpan(ticks);
            // The threshold is strictly above 2 seconds. Exactly 2 s gives "2000 ms", and 2.5 s
            // gives "2.50 sec".
            if (time.TotalSeconds > 2)
            {
                double timesec = time.TotalSeconds;
                return timesec.ToString("F2") + " sec";
            }
            else
                return time.TotalMilliseconds.ToString("F0") + " ms";
        } //TimeFromTicks

        public static int DaysInMonth(DateTime date)
        {
            return DateTime.DaysInMonth(date.Year, date.Month);
        } //DaysInMonth
        /// <summary>
        /// Returns the number of days of the given year that fall between the two dates.
        /// </summary>
        /// <param name="date">Year for which we are counting days</param>
        /// <param name="leftBoundary">left date, i.e. start of the reservation</param>
        /// <param name="rightBoundary">right date, i.e. end of the reservation</param>
        /// <returns></returns>
        public static int DaysInYear(DateTime date, DateTime leftBoundary, DateTime rightBoundary)
        {
            // Starts from the full year length and removes the days before leftBoundary and the
            // days after rightBoundary, each only when that bound falls in date's year. The bounds
            // count inclusively. Example in a leap year: left at day-of-year 60 and right at day
            // 100 give 366 - 59 - 266 = 41.
            int daysInYear = 365 + (DateTime.IsLeapYear(date.Year) ? 1 : 0);
            int result = daysInYear;
            if (date.Year == leftBoundary.Year)
                result -= (leftBoundary.DayOfYear - 1);
            if (date.Year == rightBoundary.Year)
                result -= (daysInYear - (rightBoundary.DayOfYear));
            // Every call is logged at Debug with its inputs and result.
            Log.DebugFormat("DaysInYear called with date={0}, left={1}, right={2}. Returning: {3} days.", date, leftBoundary, rightBoundary, result);
            return result;
        } //DaysInYear

        public static int DaysInMonth(DateTime date, DateTime leftBoundary, DateTime rightBoundary)
        {
            // Same method as DaysInYear at month scale, with inclusive bounds. Example in a 30-day
            // month: left on day 10 and right on day 20 give 30 - 9 - 10 = 11.
            int result = DateTime.DaysInMonth(date.Year, date.Month);
            if (AreDatesInTheSameMonth(date, leftBoundary))
                result -= (leftBoundary.Day - 1);
            if (AreDatesInTheSameMonth(date, rightBoundary))
                result -= (DateTime.DaysInMonth(date.Year, date.Month) - rightBoundary.Day);

            Log.DebugFormat("DaysInMonth called with date={0}, left={1}, right={2}. Returning: {3} days.", date, leftBoundary, rightBoundary, result);
            return result;
        } //DaysInMonth

        public static bool AreDatesInTheSameMonth(DateTime date1, DateTime date2)
        {
            // Both year and month must match. The same month in different years is not a match.
            return date1.Year == date2.Year && date1.Month == date2.Month;
        } //AreDatesInTheSameMonth

        /// <summary>
        /// Returns a string representing the given DATE AND time
        /// in the MM/dd HH:mm:ss:ffff format
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string DateTimeToString(DateTime time)
        {
            // Example output: "03/07 09:05:02:0042". Milliseconds are padded to four digits, so 7
            // ms shows as "0007". The "/" in "MM/dd" is the culture's date separator.
            return string.Format("{0} {1}:{2}:{3}:{4}",
                time.ToString("MM/dd"),
                time.Hour.ToString( ).PadLeft(2, '0'),
                time.Minute.ToString( ).PadLeft(2, '0'),
                time.Second.ToString( ).PadLeft(2, '0'),
                time.Millisecond.ToString( ).PadLeft(4, '0')
                );

        } //DateTimeToString

        /// <summary>
        /// Encodes a date as the number of days since a fixed base date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string EncodeDate(DateTime date)
        {
            // Whole days since the fixed base date, floored. Time of day is dropped, so 1.5 days
            // after the base gives "1", and earlier dates give negative numbers.
            return (int)Math.Floor(date.Subtract(new DateTime(1974, 11, 12)).TotalDays) + "";
        } //EncodeDate

        public static DateTime DecodeDate(string encodedDate)
        {
            // Text that Str.IsInt does not accept is refused with InvalidEncodedDateException
            // rather than parsed.
            if (!Str.IsInt(encodedDate))
                throw new InvalidEncodedDateException("Invalid encoded date value: '{0}'. The value must be produced by Lib.EncodeDate function.", encodedDate);
            int decoded = Str.ToInt(encodedDate);
            DateTime start = new DateTime(1974, 11, 12);
            // Always midnight, because EncodeDate kept whole days only.
            DateTime result = start.AddDays(decoded);
            return result;
        } //DecodeDate


        public static bool ValidateEmail(string email)
        {
            Regex reg = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            return reg.IsMatch(email);
        }

        public static bool TryValidateEmail(ref string email)
        {
            // Characters removed from an address that fails validation.
            string filterthis = "|[]()#/\\'\"%$!^&; ";

            // Null or empty counts as valid and is left untouched.
            if (String.IsNullOrEmpty(email))
                return true;

            StringBuilder result = new StringBuilder();

            // A valid address is returned unchanged. Only a failing one is cleaned and written
            // back through ref.
            if (!ValidateEmail(email))
            {
                for (int i = 0; i < email.Length; i++)
                {
                    if (!filterthis.Contains(email[i].ToString()))
                        result.Append(email[i]);
                }

                result = result.Replace(",", ".");
                result = result.Replace("..", ".");
                result = result.Replace(".@", "@");
                result = result.Replace("-@", "@");
                result = result.Replace("@@", "@");
                result = result.Replace("_@", "@");

                // The cleaned text replaces the caller's value even when it still fails the check
                // below.
                email = result.ToString();

                if (!ValidateEmail(email))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a plain text ph number to the configured human-friendly format
        /// such as this: (555) 555-0100
        /// </summary>
        /// <param name="phonenumber"></param>
        /// <returns></returns>
        public static string MaskPhoneNumber(string phonenumber)
        {
            // Removes dashes, dots, commas, parentheses and spaces, then builds the mask from the
            // right. Ten digits give "(123) 456-7890", seven give "456-7890", and eleven give
            // "1234-567-8901". Other characters, such as '+', are kept and counted.
            if (String.IsNullOrEmpty(phonenumber))
                return phonenumber;

            string stripped = phonenumber;

            // Each separator is removed everywhere it appears. The Contains checks only skip a
            // Replace that would have nothing to do.
            stripped = stripped.Contains("-") ? stripped.Replace("-", "") : stripped;
            stripped = stripped.Contains(".") ? stripped.Replace(".", "") : stripped;
            stripped = stripped.Contains(",") ? stripped.Replace(",", "") : stripped;
            stripped = stripped.Contains(")") ? stripped.Replace(")", "") : stripped;
            stripped = stripped.Contains("(") ? stripped.Replace("(", "") : stripped;
            stripped = stripped.Contains(" ") ? stripped.Replace(" ", "") : stripped;



            StringBuilder masked = new StringBuilder();
            // Working from the right puts the dashes at fixed distances from the last digit,
            // whatever the total length.
            for (int i = stripped.Length - 1; i >= 0; i--)
            {
                // The dash sits before the last four digits.
                if (i == stripped.Length - 5)
                    masked.Insert(0, '-');
                // Before the last seven digits: a ten-digit number gets ") " to close the area
                // code, and other lengths get a plain dash.
                if (i == stripped.Length - 8)
                {
                    if (stripped.Length == 10)
                        masked.Insert(0, ") ");
                    else
                        masked.Insert(0, '-');
                }
                masked.Insert(0, stripped[i]);
                // The opening parenthesis is added only for exactly ten characters, matching the
                // ") " added above.
                if (i == 0 && stripped.Length == 10)
                    masked.Insert(0, '(');
            }

            return masked.ToString( );
        }

        /// <summary>
        /// Performs a recursive physical copying of the folder with all of the files and all of the sub-folders
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="destPath"></param>
        public static void CopyDirectory(string sourcePath, string destPath, bool overwrite)
        {
            // Copies files first and then recurses into each subfolder. With overwrite false,
            // files already at the destination are skipped. A missing source throws
            // DirectoryNotFoundException. Failures creating a folder or copying a file are wrapped
            // in CreateDirectoryException or CopyFileException.
            if (String.IsNullOrEmpty(sourcePath))
                throw new ArgumentNullException("sourcePath");

            if (String.IsNullOrEmpty(destPath))
                throw new ArgumentNullException("destPath");

            DirectoryInfo source = new DirectoryInfo(sourcePath);
            DirectoryInfo dest = new DirectoryInfo(destPath);

            if (source.Exists)
            {
                if (!dest.Exists)
                {
                    try
                    {
                        // Create also makes any missing parent folders of the destination.
                        dest.Create();
                    }
                    catch (Exception e)
                    {
                        throw new CreateDirectoryException("Error creating directory: {0}", e, destPath);
                    }
                }
                string destFilePath;
                foreach (FileInfo file in source.GetFiles())
                {
                    destFilePath = Path.Combine(dest.FullName, file.Name);
                    if (overwrite)
                    {
                        if (file.Exists)
                        {
                            try
                            {
                                // The source file's attributes are reset to Normal before copying,
                                // so a read-only source loses that flag.
                                file.Attributes = FileAttributes.Normal;
                                file.CopyTo(destFilePath, true);
                            }
                            catch (Exception e)
                            {
                                throw new CopyFileException("Error copying file '{0}' to '{1}'", e, file.FullName, destFilePath);
                            }
                        }
                    }
                    else
                    {
                        // Skips files that already exist at the destination, which avoids the
                        // exception CopyTo(..., false) would throw for them.
                        if (!File.Exists(destFilePath) && file.Exists)
                        {
                            try
                            {
                                file.Attributes = FileAttributes.Normal;
                                file.CopyTo(destFilePath, false);
                            }
                            catch (Exception e)
                            {
                                throw new CopyFileException("Error copying file '{0}' to '{1}'", e, file.FullName, destFilePath);
                            }
                        }
                    }
                }
                foreach (DirectoryInfo dir in source.GetDirectories())
                {
                    // Recursion repeats the same rules for each subfolder, creating its
                    // destination as needed.
                    CopyDirectory(dir.FullName, Path.Combine(dest.FullName, dir.Name), overwrite);
                }
            }
            else
                throw new DirectoryNotFoundException(string.Format("Source directory in copy operation not found: '{0}'", sourcePath));
        } //CopyDirectory

        /// <summary>
        /// Performs a recursive physical copying of the folder with all of the files and all of the sub-folders
        /// If the destination directory doesn't exist, performs a regular (i.e. non-differential) copy.
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="destPath"></param>
        public static void DifferentialCopyDirectory(string sourcePath, string destPath)
        {
            // Makes the destination mirror the source. It copies new files and files whose
            // write-time comparison differs, deletes destination files and folders the source
            // lacks, then recurses into each source subfolder. A destination that does not exist
            // yet is filled by a full CopyDirectory.
            if (String.IsNullOrEmpty(sourcePath))
                throw new ArgumentNullException("sourcePath");

            if (String.IsNullOrEmpty(destPath))
                throw new ArgumentNullException("destPath");

            DirectoryInfo source = new DirectoryInfo(sourcePath);
            DirectoryInfo dest = new DirectoryInfo(destPath);

            if (source.Exists)
            {
                // Nothing to compare against, so everything is copied with overwrite.
                if (!dest.Exists)
                    CopyDirectory(sourcePath, destPath, true);
                else
                {
                    //Step:1 Updated existing files
                    FileInfo[] sourceFiles = source.GetFiles();
                    FileInfo[] destFiles = dest.GetFiles();

                    FileInfoComparer fileComparer = new FileInfoComparer(FileInfoCompareByOptions.FileName);
                    // Both arrays are sorted with the comparer used by BinarySearch, because
                    // BinarySearch needs input sorted by that same comparer.
                    Array.Sort(destFiles, fileComparer);
                    Array.Sort(sourceFiles, fileComparer);
                    int fileFoundIndex;
                    FileInfoComparer writeTimeComparer;
                    string destFilePath;
                    foreach (FileInfo file in sourceFiles)
                    {
                        // A non-negative index means a destination file with a matching name
                        // exists.
                        fileFoundIndex = Array.BinarySearch(destFiles, file, fileComparer);
                        // file found
                        if (fileFoundIndex >= 0)
                        {
                            writeTimeComparer = new FileInfoComparer(FileInfoCompareByOptions.LastWriteTime);
                            // the files are different
                            if (writeTimeComparer.Compare(file, destFiles[fileFoundIndex]) != 0)
                            {
                                // Copied whenever the comparer reports any difference, so a
                                // destination newer than its source is also overwritten.
                                destFilePath = Path.Combine(dest.FullName, destFiles[fileFoundIndex].Name);
                                if (file.Exists)
                                    file.CopyTo(destFilePath, true);
                            }
                        }
                        // file not found
                        else
                        {
                            destFilePath = Path.Combine(dest.FullName, file.Name);
                            if (file.Exists)
                                file.CopyTo(destFilePath, true);
                        }
                    } //foreach

                    //Step:2 Remove deleted files
                    fileComparer = new FileInfoComparer(FileInfoCompareByOptions.FileName);
                    // Destination files with no matching name in the sorted source list are
                    // deleted.
                    foreach (FileInfo file in destFiles)
                    {
                        if (Array.BinarySearch(sourceFiles, file, fileComparer) < 0)
                        {
                            if (file.Exists)
                                file.Delete();
                        }
                    }

                    //Step:3 Update existing directories
                    DirectoryInfo[] sourceDirs = source.GetDirectories();
                    // destDirs is not sorted because only sourceDirs is searched below.
                    DirectoryInfo[] destDirs = dest.GetDirectories();

                    DirectoryInfoComparer dirComparer = new DirectoryInfoComparer(DirectoryInfoCompareByOptions.DirectoryName);
                    Array.Sort(sourceDirs, dirComparer);
                    foreach (DirectoryInfo dir in destDirs)
                    {
                        // Folders missing from the source are deleted with all their contents.
                        if (Array.BinarySearch(sourceDirs, dir, dirComparer) < 0)
                        {
                            if (dir.Exists)
                                dir.Delete(true);
                        }
                    }

                    //Step:4 Create or update directories and files
                    foreach (DirectoryInfo dir in sourceDirs)
                    {
                        // Recursion brings each source subfolder in line, creating missing ones
                        // through the full-copy branch.
                        DifferentialCopyDirectory(dir.FullName, Path.Combine(dest.FullName, dir.Name));
                    }
                }
            }
            else
                throw new DirectoryNotFoundException(string.Format("Source directory in backup operation not found: '{0}'", sourcePath));
        } //DifferentialCopyDirectory

        /// <summary>
        /// Converts a number to integer without rounding.
        /// Number may be double, as well
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static long Fix(double number)
        {
            // Truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
            if (number >= 0)
                return (long)Math.Floor(number);
            else
                return (long)Math.Ceiling(number);
        } //Fix

        /// <summary>
        /// Returns the difference in specified date intervals between the two dates
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public static long DateDiff(DateInterval interval, DateTime date1, DateTime date2)
        {
            // diff is positive when date2 is later. Every case keeps that sign.
            TimeSpan diff = date2 - date1;

            switch (interval)
            {
                case DateInterval.Month:
                    // Calendar months, ignoring days: the last day of one month to the first of
                    // the next gives 1.
                    return (date2.Month - date1.Month) + (12 * (date2.Year - date1.Year));

                case DateInterval.Year:
                    // Only the years are compared: the last day of one year to the first of the
                    // next gives 1.
                    return date2.Year - date1.Year;

                case DateInterval.Day:
                    return Fix(diff.TotalDays);

                case DateInterval.Weekday:
                    // Whole weeks: 20 days gives 2, and -20 days gives -2.
                    return Fix(diff.TotalDays) / 7;

                case DateInterval.Hour:
                    return Fix(diff.TotalHours);

                case DateInterval.Minute:
                    return Fix(diff.TotalMinutes);

                default:
                    // Second, and any value not handled above, gives whole seconds.
                    return Fix(diff.TotalSeconds);
            }
        } //DateDiff

        public static DateTime GetPreviousMonthStart( )
        {
            return GetPreviousMonthStart(DateTime.Now);
        }
        public static DateTime GetPreviousMonthStart(DateTime baseDate)
        {
            // AddMonths clamps the day, so day 31 moves back to the last day of the shorter month
            // before day 1 is taken.
            DateTime previousMonth = baseDate.AddMonths(-1);
            DateTime previousMonthStart = new DateTime(previousMonth.Year, previousMonth.Month, 1);
            return previousMonthStart;
        }

        public static DateTime GetPreviousMonthEnd( )
        {
            return GetPreviousMonthEnd(DateTime.Now);
        }
        public static DateTime GetPreviousMonthEnd(DateTime baseDate)
        {
            DateTime thisMonth = new DateTime(baseDate.Year, baseDate.Month, 1);
            // Midnight at the start of the last day, not its final moment.
            DateTime previousMonthEnd = thisMonth.AddDays(-1);
            return previousMonthEnd;
        }

        /// <summary>
        /// An extension method, so it can also be called as date.GetThisYearStart().
        /// </summary>
        public static DateTime GetThisYearStart(this DateTime now)
        {
            return new DateTime(now.Year, 1, 1);
        }
        public static DateTime GetThisYearEnd(DateTime now)
        {
            DateTime thisYear = GetThisYearStart(now);
            // The last millisecond of the year, unlike GetThisMonthEnd, which stops at the last
            // second.
            return thisYear.AddYears(1).AddMilliseconds(-1);
        }

        public static DateTime GetThisMonthStart(DateTime now)
        {
            DateTime thisMonthStart = new DateTime(now.Year, now.Month, 1);
            return thisMonthStart;
        }

        public static DateTime GetThisMonthEnd(DateTime now)
        {
            DateTime nextMonth = now.AddMonths(1);
            DateTime thisMonthEnd = new DateTime(nextMonth.Year, nextMonth.Month, 1);
            // 23:59:59 on the last day: the last whole second, with no milliseconds.
            thisMonthEnd = thisMonthEnd.AddSeconds(-1);
            return thisMonthEnd;
        }

        public static DateTime GetNextMonthStart(DateTime now)
        {
            // AddMonths clamps the day, so a day-31 input still lands in the following month.
            DateTime nextMonth = now.AddMonths(1);
            return GetThisMonthStart(nextMonth);
        }

        public static DateTime GetNextMonthEnd(DateTime now)
        {
            DateTime nextMonth = now.AddMonths(1);
            // GetThisMonthEnd moves one more month itself, so this is the end of the month after
            // baseDate's month, at 23:59:59.
            return GetThisMonthEnd(nextMonth);
        }

        public static DateTime GetEndOfDay(this DateTime day)
        {
            DateTime result = day.Date;
            // The last millisecond of the day. An extension method, like GetThisYearStart.
            return result.AddDays(1).AddMilliseconds(-1);
        } //GetEndOfDay

        /// <summary>
        /// Indexed by month - 1.
        /// </summary>
        static string[] _monthNames = new string[]{
                "January",
                "February",
                "March",
                "April",
                "May",
                "June",
                "July",
                "August",
                "September",
                "October",
                "November",
                "December"};
        /// <summary>
        /// Indexed by the DayOfWeek value, which starts at Sunday = 0.
        /// </summary>
        static string[] _dayofWeekAbbreviations = new string[]{
                "Sun",      //0
                "Mon",      //1
                "Tue",      //2
                "Wed",      //3
                "Thu",      //4
                "Fri",      //5
                "Sat"};     //6
        static string[] _monthAbbreviations = new string[]{
                "Jan",
                "Feb",
                "Mar",
                "Apr",
                "May",
                "Jun",
                "Jul",
                "Aug",
                "Sep",
                "Oct",
                "Nov",
                "Dec"};
        public static string GetMonthName(int month)
        {
            // Month numbers are 1-based here. Anything outside 1 to 12 is refused before indexing.
            if (month < 1 || month > 12)
                throw new ArgumentOutOfRangeException(string.Format("GetMonthName() expected a month index in 1..12; received {0}", month));
            return _monthNames[month - 1];
        } //GetMonthName

        public static string GetDayOfWeekAbbreviation(DayOfWeek dayOfWeek)
        {
            // No range check: a DayOfWeek cast from a value outside 0 to 6 throws
            // IndexOutOfRangeException.
            return _dayofWeekAbbreviations[(int)dayOfWeek];
        } //GetDayOfWeekAbbreviation

        public static string GetMonthAbbreviation(int month)
        {
            // Same 1-based check as GetMonthName.
            if (month < 1 || month > 12)
                throw new ArgumentOutOfRangeException(string.Format("GetMonthAbbreviation() expected a month index in 1..12; received {0}", month));
            return _monthAbbreviations[month - 1];
        } //GetMonthAbbreviation

        public static DateTime RoundDateTime(DateTime now, DateInterval interval)
        {
            // Truncates rather than rounds: 10:59 with Hour gives 10:00. The new DateTime has
            // Unspecified Kind whatever the input's was.
            switch (interval)
            {
                case DateInterval.Year:
                    return new DateTime(now.Year, 1, 1);
                case DateInterval.Month:
                    return new DateTime(now.Year, now.Month, 1);
                case DateInterval.Day:
                    return new DateTime(now.Year, now.Month, now.Day);
                case DateInterval.Hour:
                    return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, 0);
                case DateInterval.Minute:
                    return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, 0);
                case DateInterval.Second:
                    return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, 0);
                default:
                    // Weekday has no case and returns the input unchanged.
                    return now;
            }
        } //RoundDateTime

        public static decimal Round(this decimal value)
        {
            // Two decimal places with banker's rounding, the Decimal.Round default: 2.345 gives
            // 2.34 and 2.355 gives 2.36.
            return Decimal.Round(value, 2);
        } //Round

        /// <summary>
        /// Mixes two colors according to the specified ratio
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="ratio">Ration in the range [0..1]</param>
        /// <returns></returns>
        public static Color MixColors(Color a, Color b, float ratio)
        {
            // Moves each channel by ratio of the way from a to b, truncating toward zero. For
            // example, R of 0 and 200 at 0.5 gives 100. A ratio outside 0 to 1 can push a channel
            // outside 0 to 255, and Color.FromArgb throws ArgumentException for that.
            int red = a.R + (int)((b.R - a.R) * ratio);
            int green = a.G + (int)((b.G - a.G) * ratio);
            int blue = a.B + (int)((b.B - a.B) * ratio);
            int alpha = a.A + (int)((b.A - a.A) * ratio);

            Color result = Color.FromArgb(alpha, red, green, blue);
            return result;
        } //MixColors

        public static void StartService(string serviceName, int maxWaitSeconds, string[] parameters)
        {
            // Both the attempt and the success are written through EventLogDefaultWrite, which
            // never throws.
            EventLogDefaultWrite("Attempting to start service '" + serviceName + "'... Max wait=" + maxWaitSeconds + " seconds.");
            ServiceController sc = new ServiceController(serviceName);
            // An already running service is left alone and nothing more is logged.
            if (sc.Status != ServiceControllerStatus.Running)
            {
                // Start needs an array, so null becomes an empty one.
                if (parameters == null)
                    parameters = new string[0];

                // A start already in progress is not requested again. The call only waits for it.
                if (sc.Status != ServiceControllerStatus.StartPending)
                    sc.Start(parameters);
                // A service that is not Running in time makes WaitForStatus throw
                // System.ServiceProcess.TimeoutException, so the success line is skipped.
                sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, maxWaitSeconds));
                EventLogDefaultWrite("Service '" + serviceName + "' has been successfully started.");
            }
        } //StartService

        public static void StopService(string serviceName, int maxWaitSeconds)
        {
            EventLogDefaultWrite("Attempting to stop service '" + serviceName + "'... Max wait=" + maxWaitSeconds + " seconds.");
            ServiceController sc = new ServiceController(serviceName);
            // Mirrors StartService: no action when already stopped, and no second Stop while a
            // stop is pending.
            if (sc.Status != ServiceControllerStatus.Stopped)
            {
                if (sc.Status != ServiceControllerStatus.StopPending)
                    sc.Stop();
                // Throws System.ServiceProcess.TimeoutException when the service is not Stopped in
                // time.
                sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, maxWaitSeconds));
                EventLogDefaultWrite("Service '" + serviceName + "' has been successfully stopped.");
            }
        } //StopService

        #region Binary Serialization/Deserialization
        public static byte[] BinarySerialize(object obj)
        {
            // Every object in the graph must be serializable, or Serialize throws
            // SerializationException.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        } //BinarySerialize

        public static object BinaryDeserialize(byte[] obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The bytes are copied into the stream and it is rewound, so Deserialize reads
                // from the start.
                ms.Write(obj, 0, obj.Length);
                ms.Position = 0;
                BinaryFormatter bf = new BinaryFormatter();
                return bf.Deserialize(ms);
            }
        } //BinaryDeserialize

        /// <summary>
        /// Reads the bytes as BinaryDeserialize does, but builds only the given types (and, for an array type, its
        /// elements); any other type in the bytes is refused with a SerializationException before it is built.
        /// </summary>
        public static object BinaryDeserialize(byte[] obj, params Type[] allowedTypes)
        {
            // The stream wraps the array directly, with no copy.
            using (MemoryStream ms = new MemoryStream(obj))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // With the binder set, each type name in the data must pass AllowedTypesBinder
                // before it is built.
                bf.Binder = new AllowedTypesBinder(allowedTypes);
                return bf.Deserialize(ms);
            }
        } //BinaryDeserialize

        /// <summary>
        /// Maps each type name in the stream to a type on the allow-list, or throws.
        /// </summary>
        private class AllowedTypesBinder : System.Runtime.Serialization.SerializationBinder
        {
            private readonly Type[] _allowedTypes;

            public AllowedTypesBinder(Type[] allowedTypes)
            {
                _allowedTypes = allowedTypes;
            }

            /// <summary>
            /// Only FullName is compared. assemblyName is ignored, so a type of the same name from
            /// another assembly resolves to the listed type.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in _allowedTypes)
                {
                    if (type.FullName == typeName)
                        return type;
                    // Listing an array type also admits its element type. For example,
                    // typeof(int[]) admits "System.Int32" as well as "System.Int32[]".
                    if (type.IsArray && type.GetElementType().FullName == typeName)
                        return type.GetElementType();
                }
                // Throwing here stops deserialization before an instance of the refused type is
                // created.
                throw new System.Runtime.Serialization.SerializationException("The type " + typeName + " may not be read here.");
            }
        }

        public static K Clone<K>(object objectToClone)
        {
            // A deep copy by serialization round trip. The graph must be serializable, and a K
            // that does not fit the copy throws InvalidCastException.
            return (K)BinaryDeserialize(BinarySerialize(objectToClone));
        }
        #endregion Binary Serialization/Deserialization

        /// <summary>
        /// Compresses a set of bytes in memory using the DEFLATE algorithm
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Zip(byte[] data)
        {
            // Null is refused with ApplicationException. An empty array is allowed and yields a
            // small valid DEFLATE stream.
            if (data == null)
                throw new ApplicationException("Lib.Zip expects a non-empty data buffer");
            MemoryStream s = new MemoryStream();
            DeflateStream zipStream = new DeflateStream(s, CompressionMode.Compress);

            zipStream.Write(data, 0, data.Length);
            zipStream.Flush();
            // Closing writes the final compressed block. It has to come before ToArray, which
            // still works on the closed MemoryStream.
            zipStream.Close();

            return s.ToArray();
        } //Zip

        public static void Zip(Stream sourceData, Stream compressedResults)
        {
            if (sourceData == null)
                throw new ApplicationException("Lib.Zip expects a non-empty source stream");
            if (compressedResults == null)
                throw new ApplicationException("Lib.Zip expects a non-empty results stream");

            // leaveOpen is true, so compressedResults stays open for the caller after the deflate
            // stream is closed.
            DeflateStream zipStream = new DeflateStream(compressedResults, CompressionMode.Compress, true);
            try
            {
                byte[] buffer = new byte[32500];
                int bytesRead = 0;
                do
                {
                    // Reads until Read returns 0, so sourceData is consumed from its current
                    // position to its end.
                    bytesRead = sourceData.Read(buffer, 0, buffer.Length);
                    if (bytesRead > 0)
                        zipStream.Write(buffer, 0, bytesRead);
                }
                while (bytesRead > 0);
            }
            finally
            {
                // Closing in finally finishes the compressed data even when a read or write fails
                // part way.
                zipStream.Flush();
                zipStream.Close();
                zipStream.Dispose();
            }
        }
        /// <summary>
        /// Decompresses a set of bytes in memory using the DEFLATE algorithm
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Unzip(byte[] data)
        {
            // Null in gives null out, unlike Zip, which throws.
            if (data == null)
                return null;
            MemoryStream s = new MemoryStream(data);
            s.Seek(0, SeekOrigin.Begin);
            DeflateStream zipStream = new DeflateStream(s, CompressionMode.Decompress, true);

            // The whole decompressed output is collected in memory.
            byte[] result = ReadFullStream(zipStream);
            zipStream.Dispose();
            s.Dispose();

            return result;
        } //Unzip

        public static void Unzip(Stream compressedSource, Stream decompressedResults)
        {
            if (compressedSource == null)
                throw new ApplicationException("Lib.Unzip expects a non-empty source stream");
            if (decompressedResults == null)
                throw new ApplicationException("Lib.Unzip expects a non-empty results stream");

            // leaveOpen is true, so compressedSource stays open. decompressedResults is written
            // but not flushed or closed here.
            DeflateStream zipStream = new DeflateStream(compressedSource, CompressionMode.Decompress, true);
            byte[] buffer = new byte[32500];
            int bytesRead = 0;
            do
            {
                bytesRead = zipStream.Read(buffer, 0, buffer.Length);
                if (bytesRead > 0)
                    decompressedResults.Write(buffer, 0, bytesRead);
            }
            while (bytesRead > 0);

            zipStream.Dispose();
        }

        /// <summary>
        /// Serializes an object graph into a set of bytes and the compresses the bytes into a buffer
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] ZipSerialize(object obj)
        {
            // Null is returned as null instead of being serialized.
            if (obj == null)
                return null;
            return Zip(BinarySerialize(obj));
        }
        /// <summary>
        /// Opposite of ZipSerialize
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object ZipDeserialize(byte[] obj)
        {
            if (obj == null)
                return null;
            // Uses the BinaryDeserialize overload without a type list, so every type named in the
            // data is built.
            return BinaryDeserialize(Unzip(obj));
        }

        #region File, network and stream functions
        public static string WriteTextFileToTemp(string text)
        {
            // get path to temp file
            string tempFilePath = Path.GetTempFileName();
            // GetTempFileName creates an empty file, which WriteTextFile then truncates and fills.
            // The caller owns the file and must delete it.
            WriteTextFile(tempFilePath, text);
            return tempFilePath;
        } //WriteTextFileToTemp

        public static void WriteTextFile(string path, string text)
        {
            // FileMode.Create truncates an existing file. FileShare.Read lets other readers open
            // it during the write.
            FileStream file = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            // StreamWriter writes UTF-8 without a byte-order mark. Closing it also closes the
            // underlying file.
            StreamWriter sw = new StreamWriter(file);
            sw.Write(text);
            sw.Close( );
        } //WriteTextFile

        public static void WriteMemoryStream(string path, MemoryStream ms)
        {
            using (FileStream file = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.Read))
                ms.WriteTo(file);
        }

        public static void EnsurePathToFile(string path)
        {
            // Creates every missing folder on the way to the file's directory. If the directory
            // exists, it does nothing.
            Directory.CreateDirectory( new FileInfo(path).DirectoryName );
        }

        public static void WriteBinaryFile(string path, byte[] bytes)
        {
            // Same truncate-and-share rules as WriteTextFile, for raw bytes.
            FileStream file = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            file.Write(bytes, 0, bytes.Length);
            file.Close( );
        } //WriteBinaryFile

        public static string WriteBinaryFileToTemp(byte[] bytes)
        {
            // get path to temp file
            string tempFilePath = Path.GetTempFileName();
            WriteBinaryFile(tempFilePath, bytes);
            return tempFilePath;
        } //WriteBinaryFileToTemp


        public static string WriteBinaryFileToTempWithExtension(byte[] bytes, string ext)
        {
            // get path to temp file
            string tempFilePath = Path.GetTempFileName() + "." + ext;
            WriteBinaryFile(tempFilePath, bytes);
            return tempFilePath;
        } //WriteBinaryFileToTemp

        public static string WriteBinaryUpdateFileToTemp(byte[] bytes)
        {
            // get path to temp file
            string tempFilePath = Path.GetTempPath() + "\\MellerixUpdate.exe";
            WriteBinaryFile(tempFilePath, bytes);
            return tempFilePath;
        } //WriteBinaryUpdateFileToTemp

        public static string WriteStreamToTemp(Stream stream)
        {
            // get path to temp file
            string tempFilePath = Path.GetTempFileName();
            using (FileStream targetFile = File.Open(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                // CopyStream needs a seekable source and copies from its current position to its
                // end.
                CopyStream(stream, targetFile);
            }
            return tempFilePath;
        }

        public static string ReadTextFile(string path)
        {
            string ret;
            using (
                FileStream file = File.Open(
                    path,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read
                    )
            )
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    // StreamReader picks the encoding from a byte-order mark and otherwise reads
                    // UTF-8.
                    ret = sr.ReadToEnd();
                    file.Close();
                    // Strings over 1,000,000 characters trigger a full garbage collection.
                    if (ret.Length > 1000000)
                    {
                        // 1 MB and bigger string - lets do a bit of garbage collection
                        GC.Collect();
                    }
                }
            }
            return ret;
        } //ReadTextFile

        public static string ReadASCIITextFile(string path)
        {
            string result;
            using (FileStream file = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] tempBuffer = ReadFullStream(file);
                // Each byte above 127 becomes '?'.
                result = Encoding.ASCII.GetString(tempBuffer);
                // Clearing the buffer reference before GC.Collect lets the collector reclaim the
                // byte array as well as older garbage.
                if (result.Length > 1000000)
                {
                    // 1 MB and bigger string - lets do a bit of garbage collection
                    tempBuffer = null;
                    GC.Collect();
                }
            }
            return result;
        }


        public static byte[] ReadBinaryFile( string path )
        {
            byte[] ret;
            using (FileStream file = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The buffer is sized from the file length at open time, and one Read call fills
                // it.
                ret = new byte[file.Length];
                file.Read(ret, 0, (int)file.Length);
            }
            return ret;
        } //ReadBinaryFile

        /// <summary>
        /// Sends data to the given URL using HTTP POST. Returns any response.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postVars"></param>
        /// <returns></returns>
        public static string SendPostRequest(string url, SortedDictionary<string, string> postVars)
        {
            // -1 keeps the request's default timeout.
            return SendPostRequest(url, postVars, -1);
        }
        public static string SendPostRequest(string url, SortedDictionary<string, string> postVars, int timeoutInSeconds)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            // Any value from 0 up is applied as seconds, so 0 makes the request time out at once.
            if (timeoutInSeconds > -1)
                req.Timeout = timeoutInSeconds*1000;

            StringBuilder postData = new StringBuilder();
            // SortedDictionary yields keys in sorted order, and only values are URL-encoded.
            // Example: {b: "x y", a: "1"} gives "a=1&b=x+y".
            foreach (string var in postVars.Keys)
            {
                postData.Append(var).Append("=").Append(HttpUtility.UrlEncode(postVars[var])).Append("&");
            }
            // Drops the trailing '&' left by the loop.
            if (postVars.Count > 0)
                postData.Remove(postData.Length - 1, 1);

            Log.DebugFormat("Lib.SendPostRequest is sending post request to: {0} containing data: {1}", url, postData.ToString());

            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // The body is encoded with code page 1252, and the response below is read with the
            // same code page. ContentLength must equal the encoded byte count.
            byte[] postBytes = Encoding.GetEncoding(1252).GetBytes(postData.ToString());
            req.ContentLength = postBytes.Length;

            using( Stream writeStream = req.GetRequestStream())
            {
                // send the data by stream writer
                writeStream.Write( postBytes, 0, postBytes.Length );
                // we have the web response now
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                string result;
                using(StreamReader strmReader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252)))
                    result = strmReader.ReadToEnd();
                response.Close();
                Log.DebugFormat("Lib.SendPostRequest received response: {0}", result);
                return result;
            }
        } //SendPostRequest

        /// <summary>
        /// Performs an upload to a folder on FTP server.
        /// </summary>
        public static void FtpUploadFile(string host, int port, string path, string userName, string password, string fileName, byte[] file, bool useBinary)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (!path.StartsWith("/"))
                    path = path.Insert(0, "/");
                if (!path.EndsWith("/"))
                    path += "/";
            }
            string uri = "ftp://" + host + ":" + port + path;
            FtpUploadFile(uri, userName, password, fileName, file, useBinary);
        }

        /// <summary>
        /// Performs an upload to a folder on FTP server.
        /// </summary>
        public static void FtpUploadFile(string uri, string userName, string password, string fileName, byte[] file, bool useBinary)
        {
            // The trailing slash keeps fileName from being glued onto the last folder name.
            if (!uri.EndsWith("/"))
                uri += "/";
            // Get the object used to communicate with the server.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri + fileName);
            request.Method = WebRequestMethods.Ftp.UploadFile;

            request.Credentials = new NetworkCredential(userName, password);

            // True sends binary mode, false sends ASCII mode, in which the server may change line
            // endings.
            request.UseBinary = useBinary;

            // Copy the contents of the file to the request stream.
            using (Stream strm = request.GetRequestStream())
            {
                // The whole payload is written, and the request stream is closed before the
                // response is requested.
                strm.Write(file, 0, file.Length);
            }

            // The upload completes only when GetResponse returns. A failing FTP status throws
            // WebException.
            request.GetResponse().Close();
        }

        public static string FtpDownloadTextFile(string host, int port, string path, string userName, string password, string fileName)
        {

            // Downloaded in ASCII mode and decoded as ASCII, so bytes above 127 become '?'.
            byte[] bytes = FtpDownloadFile(host, port, path, userName, password, fileName, false);
            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// Downloads a file from the specified FTP server, from the specified folder
        /// </summary>
        /// <param name="host">The name or IP address of the FTP server</param>
        /// <param name="port">The port for the FTP service, usually 21</param>
        /// <param name="path">The folder on the server to download from</param>
        /// <param name="userName">The user name required to log on to the server. Use "anonymous" for anonymous FTP.</param>
        /// <param name="password">The password required to log on to the server. For anonymous FTP, use your email address</param>
        /// <param name="fileName">The name of the file on the server to download</param>
        /// <param name="useBinary">Set to True for downloading a binary file. False for content or any other textual file</param>
        /// <returns>The contents of the file as a byte array</returns>
        public static byte[] FtpDownloadFile(string host, int port, string path, string userName, string password, string fileName, bool useBinary)
        {
            // Same path normalisation as FtpUploadFile.
            if (!string.IsNullOrEmpty(path))
            {
                if (!path.StartsWith("/"))
                    path = path.Insert(0, "/");
                if (!path.EndsWith("/"))
                    path += "/";
            }

            string uri = "ftp://" + host + ":" + port + path;
            return FtpDownloadFile(uri, userName, password, fileName, useBinary);
        }
        public static byte[] FtpDownloadFile(string uri, string userName, string password, string fileName, bool useBinary)
        {
            if (!uri.EndsWith("/"))
                uri += "/";
            FtpWebRequest request;

            MemoryStream strm = new MemoryStream();
            request = (FtpWebRequest)WebRequest.Create(uri + fileName);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.UseBinary = useBinary;
            request.Credentials = new NetworkCredential(userName, password);

            // A missing file or a login failure throws WebException here, before any bytes are
            // read.
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            int bufferSize = 2048;
            int readCount;
            byte[] buffer = new byte[bufferSize];
            // Reads in 2048-byte chunks until Read returns 0.
            readCount = stream.Read(buffer, 0, bufferSize);

            while (readCount > 0)
            {
                strm.Write(buffer, 0, readCount);
                readCount = stream.Read(buffer, 0, bufferSize);
            }

            stream.Close();
            strm.Close();
            response.Close();
            // ToArray still works after Close, so the collected bytes are returned.
            return strm.ToArray();
        }

        public static byte[] HttpDownloadFile(string URL, string userAgent, int requestTimeoutSeconds)
        {
            WebRequest request = System.Net.WebRequest.Create(URL);

            // Skips the header for whatever Str.IsEmpty treats as empty, where GetHttpResponse
            // only skips null. As there, the cast needs an http or https URL.
            if (!Str.IsEmpty(userAgent))
                ((HttpWebRequest)request).UserAgent = userAgent;

            if (requestTimeoutSeconds > 0)
                request.Timeout = requestTimeoutSeconds * 1000;

            using (WebResponse response = request.GetResponse())
            {
                Stream stream = response.GetResponseStream();
                // The response is disposed after the body has been read completely.
                return ReadFullStream(stream);
            }
        }

        public static byte[] ReadFullStream(Stream stream)
        {
            // Reads 32 KB at a time until Read returns 0. The stream is read from its current
            // position and is not closed here.
            byte[] buffer = new byte[32768];
            using( MemoryStream strm = new MemoryStream( ) )
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if( read <= 0)
                        return strm.ToArray( );
                    strm.Write(buffer, 0, read);
                }
            }
        } //ReadFullStream

        /// <summary>
        /// The application's base folder taken from the current AppDomain's setup information.
        /// </summary>
        public static string ApplicationBase { get { return AppDomain.CurrentDomain.SetupInformation.ApplicationBase; } }

        public static string SaveToTempFile(HttpPostedFile image)
        {
            // Every ".tmp" in the temp path is replaced by "_tmp_" and the upload's extension is
            // appended. For example, "...\tmp1F.tmp" becomes "...\tmp1F_tmp_.jpg". The empty file
            // GetTempFileName created stays under its original name.
            string result = Path.GetTempFileName().Replace(".tmp", "_tmp_") + Path.GetExtension(image.FileName);
            image.SaveAs(result);
            return result;
        } //SaveToTempFile

        public static Image ConvertToImage(byte[] bytes)
        {
            Image result = null;
            // Null bytes give a null image instead of an exception.
            if (bytes != null)
            {
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    result = Image.FromStream(ms);
                }
            }
            return result;
        } //ConvertToImage

        #endregion

        public static FieldType[] GetArrayOfPublicStaticFields<ClassWithFields, FieldType>()
        {
            List<FieldType> result = new List<FieldType>();
            // Public static fields include consts. Reflection does not guarantee field order.
            FieldInfo[] fields = typeof(ClassWithFields).GetFields(BindingFlags.Public | BindingFlags.Static);
            FieldType value;
            foreach (FieldInfo field in fields)
            {
                // Only exact type matches are collected, so a field declared as a subclass of
                // FieldType is left out.
                if (field.FieldType.Equals(typeof(FieldType)))
                {
                    value = (FieldType)field.GetValue(null);
                    result.Add( value );
                }
            }
            return result.ToArray();
        } //GetArrayOfPublicStaticFields

        public static A GetAttribute<T, A>(string propname) where A : Attribute
        {
            // Returns null when the property has no attribute of type A. A misspelled propname
            // makes GetProperty return null, and GetCustomAttribute then throws
            // ArgumentNullException.
            return (A)Attribute.GetCustomAttribute(typeof(T).GetProperty(propname), typeof(A));
        }

        /// <summary>
        /// Checks whether the mouse cursor has exceeded the system drag size limits. Used to verify if
        /// the user is attempting to initiate drag-n-drop operation. Scale is how much bigger of a box to use.
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        /// <param name="mx"></param>
        /// <param name="my"></param>
        /// <returns></returns>
        public static bool CheckDragSize(int scale, int cx, int cy, int mx, int my)
        {
            // Multiplies the system drag rectangle by scale, so 2 doubles each side.
            Size dragSize = SystemInformation.DragSize;
            dragSize.Width *= scale;
            dragSize.Height *= scale;
            return _CheckDragSize(dragSize, cx, cy, mx, my);
        }
        public static bool CheckDragSize(int cx, int cy, int mx, int my)
        {
            // Uses the system drag rectangle unscaled.
            return _CheckDragSize(SystemInformation.DragSize, cx, cy, mx, my);
        }

        static bool _CheckDragSize(Size size, int cx, int cy, int mx, int my)
        {
            int halfw, halfh;
            // The rectangle is centred on (cx, cy), so half its size goes each way, and integer
            // division drops odd pixels.
            halfw = size.Width / 2;
            halfh = size.Height / 2;
            // True once the mouse is strictly outside the rectangle. With a width of 8 (half 4),
            // mx = cx + 4 is still inside and cx + 5 is outside.
            return (mx < cx - halfw || mx > cx + halfw || my < cy - halfh || my > cy + halfh);
        } //CheckDragSize

        /// <summary>
        /// Performs XOR operation on a bunch of same-length byte arrays. Library.Xor(() { 1, 0 }, { 0, 1}, { 1, 1 });
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static byte[] Xor(params byte[][] args)
        {
            // The result has the first array's length. Every other array must be at least that
            // long, and any extra bytes are ignored. Example: {1,0}, {0,1}, {1,1} give {0,0}. The
            // first array is cloned, so no input is changed.
            byte[] result = (byte[])args[0].Clone();
            int baselen = result.Length;

            for (int i = 1; i < args.Length; i++)
                for (int j = 0; j < baselen; j++)
                    result[j] ^= args[i][j];

            return result;
        }

        /// <summary>
        /// Used to compare buffers with keys during secure decryption.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareByteArrays(byte[] a, byte[] b)
        {
            // Compares byte by byte up to the shorter length. If all of those bytes match, the
            // shorter array sorts first. For example, {1,2} vs {1,2,0} gives -1.
            int minLen = Math.Min(a.Length, b.Length);
            for (int i = 0; i < minLen; i++)
            {
                if (a[i] < b[i])
                    return -1;
                else if (a[i] > b[i])
                    return 1;
            }

            if (a.Length == b.Length)
                return 0;
            else if (a.Length < b.Length)
                return -1;
            else
                return 1;
        }

        public static void CopyStream(Stream from, Stream to)
        {
            byte[] buffer = new byte[64000];
            // Stops when Position reaches Length, so from must be seekable, and copying starts at
            // its current position.
            while (from.Position != from.Length)
            {
                int read = from.Read(buffer, 0, buffer.Length);
                to.Write(buffer, 0, read);
            }
        } //CopyStream

        /// <summary>
        /// Extracts file version from the given buffer which is assumes to be a PE file of any sort (SYS, EXE, DLL)
        /// </summary>
        /// <returns></returns>
        public static Version GetFileVersion(byte[] file)
        {
            string tempFilePath = null;
            try
            {
                // FileVersionInfo works only on a file path, so the bytes are written to a
                // temporary file first.
                tempFilePath = Lib.WriteBinaryFileToTemp(file);
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(tempFilePath);
                // A file with no version string leaves FileVersion null, and the Version
                // constructor then throws.
                return new Version(info.FileVersion);
            }
            finally
            {
                // delete the temp file
                try { if (tempFilePath != null) File.Delete(tempFilePath); }
                catch { Log.WarnFormat("Could not delete tempfile: {0}.", tempFilePath); }
            }
        } //GetFileVersion

        /// <summary>
        /// Keeps invoking the given delegate by blocking the thread until it is successful or the given number
        /// of milliseconds elapse.
        /// </summary>
        /// <param name="timeoutMs"></param>
        /// <param name="action"></param>
        public static void TryUntilSuccessful(long timeoutMs, Proc action)
        {
            // Retries the delegate until it succeeds, with doubling waits, until timeoutMs has
            // passed. It then rethrows the last failure, unwrapped. Every failure is written to
            // the event log.
            DateTime start = DateTime.Now;
            int sleepTime = 1;
            while (true)
            {
                // Sleeps before every attempt, including the first, which waits 1 ms.
                Thread.Sleep(sleepTime);
                try
                {
                    // DynamicInvoke wraps exceptions from the delegate in
                    // TargetInvocationException. That is why the rethrow below prefers
                    // InnerException.
                    action.DynamicInvoke();
                    break;
                }
                catch (Exception e)
                {
                    EventLogDefaultWriteFormat("TryUntilSuccessful caught exception: {0}", e);
                    // Waits double after each failure (1, 2, 4 ... ms), capped at 1000 ms.
                    sleepTime *= 2;
                    if (sleepTime > 1000)
                        sleepTime = 1000;

                    DateTime now = DateTime.Now;
                    // Shortens the next wait so it ends no later than the deadline, and never
                    // below 0.
                    if (now.AddMilliseconds(sleepTime) > start.AddMilliseconds(timeoutMs))
                        sleepTime = (timeoutMs - now.Subtract(start).TotalMilliseconds) < 0 ? 0 : (int)(timeoutMs - now.Subtract(start).TotalMilliseconds);
                    // Checked after the wait is adjusted. Past the deadline, the delegate's own
                    // exception is rethrown rather than the wrapper.
                    if (now.Subtract(start).TotalMilliseconds > timeoutMs)
                        throw (e.InnerException != null) ? e.InnerException : e;
                }
            } // while(true)
        } //TryUnitilSuccessful

        public static bool IsLocalhost(string nameOrAddress)
        {
            // Null or empty is never local.
            if (string.IsNullOrEmpty(nameOrAddress))
                return false;

            try
            {
                // Lower-cased matches against fixed local names, this host's DNS name and the
                // machine name avoid a DNS lookup. The In used here is the obsolete forwarder to
                // CollectionHelper.
                if (In(nameOrAddress.ToLowerInvariant(), "localhost", "127.0.0.1", Dns.GetHostName().ToLowerInvariant(), Environment.MachineName.ToLowerInvariant()))
                    return true;
                else
                {
                    // Otherwise the name or address is resolved and its entry is checked by name
                    // and address.
                    IPHostEntry host = Dns.GetHostEntry(nameOrAddress);
                    return IsLocalhost(host);
                }
            }
            catch (Exception)
            {
                // A failed DNS lookup, such as an unknown name, counts as not local.
                return false;
            }
        } //IsLocalhost

        public static bool IsLocalhost(IPHostEntry host)
        {
            if (host == null)
                return false;

            bool result = false;
            try
            {
                // Compares against this machine's own DNS entry, which is looked up on every call.
                IPHostEntry thisHost = Dns.GetHostEntry(Dns.GetHostName());

                // Check the IP host name.
                if (host.HostName == thisHost.HostName)
                    return true;

                // Check the addresses.
                foreach (IPAddress address in host.AddressList)
                {
                    // One of the entry's addresses matching a local address is enough.
                    if (IsLocalhost(address))
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Lookup failures count as not local.
                result = false;
            }

            return result;
        } //IsLocalhost

        public static bool IsLocalhost(IPAddress address)
        {
            try
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                List<IPAddress> addresses = new List<IPAddress>(host.AddressList);
                // True when the address equals one of this machine's resolved addresses, using
                // IPAddress.Equals.
                return addresses.Find(delegate(IPAddress check) {return check.Equals(address);} ) != null;
            }
            catch (Exception)
            {
                return false;
            }
        } //IsLocalhost


        public static string GetWebAppName()
        {
            string result;
            if (HttpContext.Current != null)
            {
                // In a web request, the physical folder name of the application root.
                result = new DirectoryInfo(HttpContext.Current.Server.MapPath("~/")).Name;
            }
            else
            {
                // Outside a request, the lower-cased base directory is cut to begin at the last
                // occurrence of the literal prefix, when it appears after position 0, and a
                // trailing backslash is dropped.
                result = AppDomain.CurrentDomain.BaseDirectory.ToLower();
                if (result.IndexOf("norvedex.") > 0)
                    result = result.Substring(result.LastIndexOf("norvedex."));
                if (result.EndsWith("\\"))
                    result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        public static IDisposable Using(params IDisposable [] items)
        {
            // The returned object disposes every item passed in, so several resources can share
            // one using block.
            return new UsingClass(items);
        }

        private class UsingClass : IDisposable
        {
            IDisposable[] _items;

            public UsingClass(IDisposable[] items)
            {
                _items = items;
            }

            /// <summary>
            /// Disposes in argument order. A null item or a throwing Dispose stops the loop, and
            /// the remaining items are not disposed.
            /// </summary>
            public void Dispose()
            {
                foreach (var item in _items)
                    item.Dispose();
            }
        }

        /// <summary>
        /// Ranges that only touch do not intersect: one ending at 10:00 and another starting at
        /// 10:00 give false.
        /// </summary>
        public static bool Intersects(DateTime r1start, DateTime r1end, DateTime r2start, DateTime r2end)
        {
            // Intersection: [r1start..r1end] ^ [r2start..r2end] = not (r2end <= r1start || r1end <= r2start)
            return !(r2end <= r1start || r1end <= r2start);
        }
        public static Exception SetServiceDependencies(string targetService, params string[] dependencies)
        {
            try
            {
                // open local registry
                string key = @"SYSTEM\CurrentControlSet\Services\" + targetService;
                // Opening for write under HKLM needs administrative rights. A missing service key
                // returns the error below rather than throwing.
                RegistryKey service = Registry.LocalMachine.OpenSubKey(key, true);
                if (service == null)
                    return new ApplicationException("Could not open requested key: " + key);

                // set attribute
                service.SetValue("DependsOn", dependencies, RegistryValueKind.MultiString);
                service.Close();
            }
            catch (Exception E) { return E; }
            // Errors come back as the return value, never thrown. Null means the DependsOn value
            // was written.
            return null;
        } //SetServiceDependencies
        
        /// <summary>
        /// Covert IP Address string to integer, used for auto-health check tool to do binary search on IPs
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public static int ConvertIPToInteger(string ipAddress)
        {
            string[] tokens = ipAddress.Split('.');
            return Str.ToInt(tokens[0]) + (Str.ToInt(tokens[1]) * 256) + (Str.ToInt(tokens[2]) * 256 * 256) + (Str.ToInt(tokens[3]) * 256 * 256 * 256);
        }

        /// <summary>
        /// Validates a string against a list of string number like 1,2.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool ValidateCommaSeparatedNumbers(string list,Type type)
        {
            // type must have a public static TryParse(string, out type) and be creatable by
            // Activator.CreateInstance, as int or decimal are. If GetMethod finds no such
            // TryParse, it returns null and the Invoke call fails.
            string[] arrlist = list.Split(',');
            
            // Any ';', '|' or '!' anywhere rejects the whole list.
            if(list.Contains(";") || list.Contains("|") || list.Contains("!"))
                return false;
            else
            {
                foreach (string number in arrlist)
                {
                    // An empty element, as in "1,,2" or a trailing comma, rejects the list. Spaces
                    // around elements are trimmed, so "1, 2" passes.
                    if (String.IsNullOrEmpty(number))
                        return false;

                    // A default instance fills the out slot of the reflected TryParse call. Its
                    // parsed value is not used.
                    object p = Activator.CreateInstance(type);
                    string numbertrimmed = number.Trim();

                    object[] ParametersArray = new object[] { numbertrimmed, p};
                    MethodInfo method = type.GetMethod("TryParse", new Type[] { typeof(string), type.MakeByRefType() });

                    bool isNumber = (bool)method.Invoke(null, ParametersArray);
                    
                    if (!isNumber)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Generates an unused unique filename in the temp folder from the given file name,
        /// removing illegal characters.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetUniqueFilename(string fileName)
        {
            // Removes invalid file-name characters, and uses a random name when nothing is left.
            // It then appends " 1", " 2" ... before the extension until the path is unused:
            // "report.pdf" becomes "report 1.pdf" when the first is taken. No file is created, so
            // another process can take the name before the caller does.
            string path = "";
            string uniqueName;

            StringBuilder validChars = new StringBuilder();

            foreach (char c in fileName)
            {
                bool isInvalidChar = false;
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    if (invalidChar == c)
                        isInvalidChar = true;
                }
                if (!isInvalidChar)
                    validChars.Append(c);
            }

            fileName = validChars.ToString();
            if (fileName.Length == 0)
                fileName = Path.GetRandomFileName();

            // The folder comes from the TEMP environment variable, not Path.GetTempPath.
            string tempFolder = Environment.GetEnvironmentVariable("TEMP") + '\\';
            FileInfo file = new FileInfo(tempFolder + fileName);

            string ext = file.Extension;
            // With no extension the whole name is the stem. Otherwise the stem ends at the last
            // dot and the extension keeps its leading dot.
            if (ext.Length == 0)
            {
                path = tempFolder + file.Name;
                ext = "";
            }
            else
                path = tempFolder + file.Name.Substring(0, file.Name.LastIndexOf('.'));

            uniqueName = path + ext;
            int i = 0;
            // Counts up from 1 until File.Exists reports the name free.
            while (File.Exists(uniqueName))
            {
                i++;
                uniqueName = path + " " + i.ToString() + ext;
            }
            return uniqueName;
        } //GetUniqueFilename

        /// <summary>
        /// Takes an array where each element is in turn an Array and rotates it to be such that each element
        /// of the array contains the array of values that match a particular position in the Array.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static ArrayList RotateArray(ICollection source)
        {
            // Transposes a collection of collections: element k of each inner collection goes into
            // result row k. Ragged input still works: {{1,2},{3}} gives {{1,3},{2}}. Each outer
            // element must be an ICollection.
            if (source == null)
                return null;
            ArrayList result = new ArrayList();
            IEnumerator enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int i = 0;
                IEnumerator e2 = ((ICollection)enumerator.Current).GetEnumerator();
                while (e2.MoveNext())
                {
                    // A new row is opened the first time any inner collection reaches this
                    // position.
                    if (i == result.Count)
                        result.Add(new ArrayList());
                    ((ArrayList)result[i]).Add(e2.Current);
                    i++;
                }
            }
            return result;
        } //RotateArray

        public static DateTime ToLocalDate(DateTime date, int timezone)
        {
         // Shifts by LOCAL_TIMEZONE minus the given offset. For example, timezone -5 gives -6 -
         // (-5) = -1 hour. FromLocalDate applies the opposite shift, so the two round-trip.
         return date.AddHours(LOCAL_TIMEZONE - timezone);
        }
        public static DateTime FromLocalDate(DateTime date, int timezone)
        {
            return date.AddHours(-(LOCAL_TIMEZONE - timezone));
        }

        public static string RandomString(int length)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // RandomNumber's upper bound is inclusive, so each position is one of the
                // literal's first 21 characters.
                int j = RandomNumber(0, 20);
                s.Append("abcdefgihgklmnoprstuvwxyz".Substring(j, 1));
            }
            return s.ToString();
        }


        public static string DateTimeToStringNoSeconds(DateTime time)
        {
            // Example "03/07/24 09:05". The '/' is the culture's date separator and seconds are
            // left out.
            return time.ToString("MM/dd/yy") + " " + time.Hour.ToString().PadLeft(2, '0') + ":" + time.Minute.ToString().PadLeft(2, '0');
        }


        /// <summary>
        /// Writes one line per non-null element: each public property value converted by
        /// Convert.ToString, comma-separated, ending with "\n". Null elements are skipped entirely,
        /// and a null property value writes an empty field.
        /// </summary>
        public static void PrintCollection(ICollection source, StreamWriter swOut)
        {
            if (source == null)
                return;

            IEnumerator en = source.GetEnumerator();
            while (en.MoveNext())
            {
                Object obj = en.Current;
                if (obj != null)
                {
                    Boolean notFirst = false;
                    foreach (PropertyInfo p in obj.GetType().GetProperties())
                    {
                        swOut.Write(string.Format("{0}{1}", notFirst ? "," : "", Convert.ToString(p.GetValue(obj, null))));
                        notFirst = true;
                    }
                    swOut.Write("\n");
                }
            }

        }

        public static string DateTimeToSortableFileName(DateTime time, bool includeYear, bool includeTime)
        {
                // The pattern is [yyyy]_MM_dd[_HH_mm]. Without the year the name starts with "_".
                return (includeYear ? time.Year.ToString() : "") +
                        "_" +  time.ToString("MM_dd") + (includeTime ? "_" + time.Hour.ToString().PadLeft(2, '0') + "_" + time.Minute.ToString().PadLeft(2, '0') : "");
        }

        public static string ArrayToString(System.Array arr, string sep)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            Boolean notFirst = false;
            // Each element is cast to string by the foreach, so a non-string element throws
            // InvalidCastException. A null element is appended as nothing.
            foreach (string s in arr)
            {
                sb.Append((notFirst ? sep : "") + s);
                notFirst = true;
            }

            return sb.ToString();
        }

        public static string ArrayToString(ArrayList arr, string sep)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            Boolean notFirst = false;
            foreach (string s in arr)
            {
                // Same joining and casting rules as the Array overload.
                sb.Append((notFirst ? sep : "") + s);
                notFirst = true;
            }

            return sb.ToString();
        }

        public static DateTime GetNextBusinessDay(DateTime baseDate)
        {
            // Starts from baseDate's date, so a business day returns itself at midnight. Otherwise
            // days are added until one is neither a weekend day nor in Holidays.
            DateTime date = baseDate.Date;
            // A copy of Holidays is taken on each call, so changes to the public array apply from
            // the next call. Contains uses DateTime equality, which works because the entries and
            // date are both at midnight.
            ArrayList list = new ArrayList(Holidays);
            while (true)
            {
                Boolean businessday = true;
                if (In(date.DayOfWeek, DayOfWeek.Saturday, DayOfWeek.Sunday)) // Saturday or Sunday
                    businessday = false;
                else if (list.Contains(date))
                    businessday = false;

                if (businessday)
                    return date;

                date = date.AddDays(1);
            }
        }


        /// <summary>
        /// A public mutable array read by GetNextBusinessDay. Each entry must be at midnight to
        /// match, and dates outside the list are treated as ordinary days.
        /// </summary>
        public static DateTime[] Holidays = new DateTime[] {
                                       new DateTime(2006,5,29), // memorial day
                                       new DateTime(2006,7,4), // independence day
                                       new DateTime(2006,9,4), //labor day
                                       new DateTime(2006,11,23), // thanksgiving
                                       new DateTime(2006,12,24), // christmas eve
                                       new DateTime(2006,12,25), // christmas!              
                                       new DateTime(2007,1,1), // new years
                                       new DateTime(2008,11,27), // thanksgiving
                                       new DateTime(2008,12,25), // christmas               
                                       new DateTime(2009,1,1), // new years
                                       new DateTime(2009,5,25), // Memorial day!
                                       new DateTime(2009,7,3), // independence day (observed)
                                       new DateTime(2009,7,4), // independence day
                                       new DateTime(2009,9,7), // Labor day
                                       new DateTime(2009,11,26), // thanksgiving
                                       new DateTime(2009,11,27), // day after thanksgiving
                                       new DateTime(2009,12,25), // christmas!                
                                       new DateTime(2010,1,1) // New year!
                                   };

        /// <summary>
        /// PasswordHash instances for SHA512 Hashes with minimal random salt.
        /// Use for new system-wide password hashes.
        /// </summary>
        /// <param name="password">Clear-text password</param>
        /// <returns>Salted password hash string</returns>
        public static string ComputeHash(string password)
        {
            // Builds a salted SHA512 hash string with PasswordHash. VerifyHash uses the same
            // settings, and both blocks must stay identical for stored hashes to keep verifying.
            PasswordHash ph = new PasswordHash { 
                HashAlgorithm = PasswordHash.HashAlgorithmType.SHA512, 
                LeadingSalt = true, 
                MinSaltSize = 8,
                MaxSaltSize = 16};

            return ph.ComputeHash(password, null);
        }

        /// <summary>
        /// Seeks to verify whether the supplied hash was computed using ComputeHash method.
        /// </summary>
        /// <param name="password">Clear-text password to test</param>
        /// <param name="hash">Hash string to test (generated by ComputeHash.)</param>
        /// <returns>True / False</returns>
        public static bool VerifyHash(string password, string hash)
        {
            // Must use exactly the settings of ComputeHash. If they differ, hashes made by
            // ComputeHash no longer verify.
            PasswordHash ph = new PasswordHash { 
                HashAlgorithm = PasswordHash.HashAlgorithmType.SHA512, 
                LeadingSalt = true, 
                MinSaltSize = 8, 
                MaxSaltSize = 16 };

            return ph.VerifyHash(password, hash);
        }
    } // Lib
}
