/*
 * Serves as the base class for HAPI resource clients. It holds the account, password, mode and
 * base URL, with the URL taken from the mode or given directly, along with the Response and Error
 * of the last call. A subclass call runs Initialize, validates its inputs with the Test helpers,
 * and calls a HapiConsumer. It then passes the outcome to SetResponseAndError, which records the
 * raw response, turns a WebException text into a short message, writes failures to the event log
 * and returns whether the call succeeded. PullItemsFromSimpleXmlList reads one page of a feed list
 * along with its total count so that callers can page.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml;

namespace Norvedex.Common.HAPI
{
    [System.Serializable]
    public abstract class HapiResourceObject
    {
        public enum Gateway
        {
            INTUIT,
            INTUIT_TEST,
            TRIDENT,
            TRIDENT_TEST,
            PAYFLOWPRO,
            PAYFLOWPRO_TEST,
            CYBERSOURCE,
            CYBERSOURCE_TEST,
            YAPSTONE,
            YAPSTONE_TEST
        }

        /// <summary>
        /// The ${cardType} and ${pan} placeholders stay as literal text, since nothing in this
        /// class substitutes them.
        /// </summary>
        public  readonly static string SmsIntroMessage = "Your credit card (${cardType}) number is: ${pan}XXXX";
        private readonly string  _account;
        private readonly string _password;
        /// <summary>
        /// Mode can be changed after construction, but _baseUrl keeps the value fixed by the
        /// constructor.
        /// </summary>
        private HapiConsumer.Mode _baseMode;
        private readonly  string _baseUrl;
        private string _response;
        private string _error;

        public string Account
        {
            get { return _account; }
        }

        public string Password
        {
            get { return _password; }
        }

        public string Url
        {
            get { return _baseUrl; }
        }

        public HapiConsumer.Mode Mode
        {
            get { return _baseMode; }
            set { _baseMode = value; }
        }

        public string Response
        {
            get { return _response; }
            protected set { _response = value; }
        }

        public string Error
        {
            get { return _error; }
            protected set { _error = value; }
        }

        /// <summary>
        /// Any mode other than Production, including Unset, selects the _TEST gateway; the other
        /// four gateway properties follow the same rule.
        /// </summary>
        public Gateway IntuitGateWay
        {
            get { return _baseMode != HapiConsumer.Mode.Production ? Gateway.INTUIT_TEST : Gateway.INTUIT; }
        }

        public Gateway TridentGateWay
        {
            get { return _baseMode != HapiConsumer.Mode.Production ? Gateway.TRIDENT_TEST : Gateway.TRIDENT; }
        }

        public Gateway PayFlowProGateWay
        {
            get { return _baseMode != HapiConsumer.Mode.Production ? Gateway.PAYFLOWPRO_TEST : Gateway.PAYFLOWPRO; }
        }

        public Gateway CyberSourceGateWay
        {
            get { return _baseMode != HapiConsumer.Mode.Production ? Gateway.CYBERSOURCE_TEST : Gateway.CYBERSOURCE; }
        }

        public Gateway YapstoneGateWay
        {
            get { return _baseMode != HapiConsumer.Mode.Production ? Gateway.YAPSTONE_TEST : Gateway.YAPSTONE; }
        }

        protected HapiResourceObject(HapiConsumer.Mode mode, string account, string password)
        {
            _account = account;
            _password = password;
            _baseMode = mode;
            // The base URL comes from the mode once, when the object is constructed.
            _baseUrl = HapiConsumer.BaseUrl(mode);
            _error = null;
            _response = null;
        }

        protected HapiResourceObject(string url, string account, string password)
        {
            _account = account;
            _password = password;
            // With Unset, the gateway properties return the test variants unless Mode is later set
            // to Production.
            _baseMode = HapiConsumer.Mode.Unset;
            _baseUrl = url;
            _error = null;
            _response = null;
        }

        /// <summary>
        /// Subclass calls run this first so that an Error left by an earlier call is not mistaken
        /// for the result of this one.
        /// </summary>
        protected void Initialize()
        {
            Error = null;
            Response = null;
        }

        /// <summary>
        /// Names must be 2 to 127 characters of letters, digits or underscore; the separate length
        /// checks give a more specific message than the pattern. For example, "a" fails as too
        /// short and "ab-c" fails as having illegal characters.
        /// </summary>
        protected bool TestName(string nameType, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Error = nameType + " is empty.";
                return false;
            }
            if (name.Length < 2)
            {
                Error = nameType + " '" + name + "' must be more than one character.";
                return false;
            }
            if (name.Length > 127)
            {
                Error = nameType + " '" + name + "' must be less than 128 characters.";
                return false;
            }
            if (!Regex.IsMatch(name, "^[A-Za-z0-9_]{2,127}$"))
            {
                Error = nameType + " '" + name + "' has illegal characters.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// A password needs 7 to 127 characters and at least one digit. For example, "abcdefg"
        /// fails on the digit rule.
        /// </summary>
        protected bool TestPassword(string nameType, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Error = nameType + " is empty.";
                return false;
            }
            if (name.Length < 7)
            {
                Error = nameType + " must be more than six characters.";
                return false;
            }
            if (name.Length > 127)
            {
                Error = nameType + " must be less than 128 characters.";
                return false;
            }
            if (!Regex.IsMatch(name, ".*[0-9].*"))
            {
                Error = nameType + " must contain at least one digit.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// For the "smtp" carrier the only check is for an '@', so "x@y" passes. For any other
        /// carrier the number may contain only 0-9, so "5551234" passes and "+1 555" fails.
        /// </summary>
        protected bool TestSmsNumber(string number, string carrier)
        {
            if (string.IsNullOrEmpty(number))
            {
                Error = "SMS Number is empty.";
                return false;
            }
            if (carrier == "smtp")
            {
                if (!number.Contains("@"))
                {
                    Error = "An Email (smtp) address must contain an at sign.";
                    return false;
                }
                return true;
            }

            if (!Regex.IsMatch(number,"^[0-9]*$"))
            {
                Error = "SMS Number must be more than between 10 and 40 digits (no spaces or dashes with country code).";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The pattern requires 8-4-4-4-12 hex digits in either case, with no braces.
        /// </summary>
        public bool TestGuid(string type, string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                Error = type + " is empty.";
                return false;
            }
            if (
                !Regex.IsMatch(guid,
                              "^[0-9a-fA-F]{8}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{12}$"))
            {
                Error = type + " must be in guid form (99999999-9999-9999-9999-999999999999).";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The caller states whether it already knows the call failed; no extra detail is passed.
        /// </summary>
        protected bool SetResponseAndError(HapiConsumer consumer, string type, string value, bool sureAnErrorOccured)
        {
            return SetResponseAndError(consumer, type, value, sureAnErrorOccured, null);
        }

        /// <summary>
        /// A null response counts as a failure. Otherwise the call fails when Success is false, and
        /// the detail comes from HapiErrors or, if that is null, from PaymentStatus.
        /// </summary>
        protected bool SetResponseAndError(HapiConsumer consumer, string type, string value, HapiResponse response)
        {
            if (response == null) return SetResponseAndError(consumer, type, value, true);
            return SetResponseAndError(consumer, type, value, !response.Success,
                                       response.HapiErrors ?? response.PaymentStatus);
        }

        /// <summary>
        /// A WebException text is checked first and always returns false, even when the caller
        /// passed no known error. The flag and detail are used only when no such text is present.
        /// </summary>
        private bool SetResponseAndError(HapiConsumer consumer, string type, string value, bool sureAnErrorOccured, string sureError)
        {
            Response = consumer.Response;
            if (Response.StartsWith("System.Net.WebException:"))
            {
                if (Response.Contains("(401) Unauthorized."))
                {
                    Error = "Account/password or user/password is not authorized.";
                }
                else if (Response.Contains("(403) Forbidden."))
                {
                    Error = "Access or action forbidden.";
                }
                else if (Response.Contains("(404) Not Found."))
                {
                    Error = type + " '" + value + "' not found.";
                }
                else if (Response.Contains("(409) Conflict."))
                {
                    Error = type + " '" + value + "' already exists.";
                }
                else
                {
                    // The message is taken from after the 24-character prefix up to the first
                    // '\r'. For "System.Net.WebException: The operation has timed out\r\n…", the
                    // '\r' is at index 52, so crlf is 28 and Error is " The operation has timed
                    // out", with its leading space. When there is no '\r', IndexOf gives -1, crlf
                    // is negative and the whole rest of the text is used.
                    var tag = "System.Net.WebException:".Length;
                    var crlf = Response.IndexOf('\r')-tag;
                    Error = crlf > 0 ?Response.Substring(tag, crlf) : Response.Substring(tag);
                }
                EventLogWriteError(Error);
                return false;
            }
            
            if (sureAnErrorOccured)
            {
                // For type "Css", value "site" and no detail, this gives "Css 'site': Unknown
                // error encountered".
                Error = type + " '" + value + "': " + (sureError ?? "Unknown error encountered");
                EventLogWriteError(Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Entries go to the "Application" log under the source "NorvedexPmsPortal".
        /// </summary>
        public static void EventLogWriteError(string message)
        {
            EventLogWriteError(message, "Application", "NorvedexPmsPortal");
        }

        public static void EventLogWriteError(string message, string logName, string source)
        {
            // The message is trimmed and then cut to at most 32000 characters before it is
            // written.
            message = message.Trim();
            if (message.Length > 32000)
            {
                message = message.Substring (0, 32000);
            }
            try
            {
                using (var eventLog1 = new EventLog(logName))
                {
                    eventLog1.Source = source;
                    eventLog1.WriteEntry(message, EventLogEntryType.Error);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Reads the first top-level "feed" element, sets count from the "term" attribute of a
        /// "category" child while count is still -1, and adds the text of the first "title" of each
        /// "entry" to items. It returns the count, so a caller can pass it back on later pages and
        /// keep the first total. For example, with term "230" and 100 items per page,
        /// GetCssResources stops after page 2, because 3 * 100 &gt; 230.
        /// </summary>
        protected static int PullItemsFromSimpleXmlList(string xml, int count, List<string> items)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (XmlNode item in doc)
            {
                if (item.Name == "feed")
                {
                    foreach (XmlNode entry in item.ChildNodes)
                    {
                        // Once count is set, a later category element no longer matches here; it
                        // fails the "entry" test as well and is skipped.
                        if (entry.Name == "category" && count == -1)
                        {
                            foreach (XmlAttribute a in entry.Attributes)
                            {
                                if (a.Name == "term")
                                {
                                    count = System.Convert.ToInt32(a.Value);
                                    break;
                                }
                            }
                        }
                        else if (entry.Name == "entry")
                        {
                            foreach (XmlNode t in entry.ChildNodes)
                            {
                                if (t.Name == "title")
                                {
                                    items.Add(t.FirstChild.Value);
                                    break;
                                }
                            }
                        }
                    }
                    // Only the first feed element is read.
                    break;
                }
            }
            return count;
        }

    }
}
