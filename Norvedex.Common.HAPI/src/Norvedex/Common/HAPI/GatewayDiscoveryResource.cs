/*
 * Lists payment gateways for one account by calling the HAPI "gateways" endpoint through a
 * HapiConsumer built from the stored mode, account and password. Each of the two query methods
 * first clears Error and Response through Initialize, so both fields describe only the latest
 * call. When the consumer returns null, SetResponseAndError copies the consumer's raw response
 * text and turns recognised HTTP failures into a short Error message. The Test helpers check one
 * input each, and on the first rule that fails they write a message into Error and return false.
 */
using System.Collections.Generic;
using System.Xml;

namespace Norvedex.Common.HAPI
{
    [System.Serializable]
    public class GatewayDiscoveryResource 
    {
        /// <summary>
        /// The constructor fixes the credentials and mode, so every call made through this instance
        /// uses the same account.
        /// </summary>
        private readonly string _account;
        private readonly string _password;
        private readonly HapiConsumer.Mode _baseMode;
        /// <summary>
        /// _response and _error hold the outcome of the most recent query and are reset to null at
        /// the start of the next one.
        /// </summary>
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

        public string Response
        {
            get { return _response; }
        }

        public string Error
        {
            get { return _error; }
        }

        public GatewayDiscoveryResource(HapiConsumer.Mode mode, string user, string password)
        {
            _account = user;
            _password = password;
            _baseMode = mode;
            _error = null;
            _response = null;
        }

        /// <summary>
        /// Returns null when the request fails, and an empty list when the reply has no matching
        /// keys, so callers can tell the two apart.
        /// </summary>
        public List<string> ListGateways()
        {
            Initialize();

            var consumer = new HapiConsumer(_baseMode, _account, null, null, _password, null);
            var gateways = new List<string>();

            // The first argument is empty and the path is "gateways" with no item, so this
            // requests the whole gateway list.
            var response = consumer.DoGet("", "gateways", "", "List Gateways");
            if (response == null)
            {
                SetResponseAndError(consumer, "gateways", "", true);
                return null;
            }

            var doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // reply.
            doc.XmlResolver = null;
            doc.LoadXml(response);
            // Enumerating the document visits its top-level nodes, such as an XML declaration and
            // the root element, so the name test picks out the "gateways" root.
            foreach (XmlNode item in doc)
            {
                if (item.Name == "gateways")
                {
                    foreach (XmlNode subitem in item.ChildNodes)
                    {
                        // Only keys nested as gateways/gatewayAdaptorSelectors/entry/key are
                        // collected. For example, two entry elements with keys A and B give ["A",
                        // "B"].
                        if (subitem.Name == "gatewayAdaptorSelectors")
                        {
                            foreach (XmlNode node in subitem.ChildNodes)
                            {
                                if (node.Name == "entry")
                                {
                                    foreach (XmlNode t in node.ChildNodes)
                                    {
                                        if (t.Name == "key")
                                        {
                                            gateways.Add(t.InnerText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return gateways;
        }

        public object GatewayDetail(string gateWay)
        {
            Initialize();

            var consumer = new HapiConsumer(_baseMode, _account, null, null, _password, null);
            var gateways = new List<string>();

            // The gateway name is passed as the item after the "gateways" path.
            var response = consumer.DoGet("", "gateways", gateWay, "List Gateways");
            if (response == null)
            {
                SetResponseAndError(consumer, "gateways", "", true);
                return null;
            }

            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            return gateways;
        }

        /// <summary>
        /// Clearing both fields keeps an Error from an earlier call from being read as the result
        /// of this one.
        /// </summary>
        private void Initialize()
        {
            _error = null;
            _response = null;
        }

        /// <summary>
        /// The length checks come before the pattern so that a short or long name gets a specific
        /// message. For example, "a" fails as too short, and "ab-c" passes the length checks but
        /// fails the pattern, which allows only letters, digits and underscore.
        /// </summary>
        private bool TestName(string nameType, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _error = nameType + " is empty.";
                return false;
            }

            if (name.Length < 2)
            {
                _error = nameType + " '" + name + "' must be more than one character.";
                return false;
            }

            if (name.Length > 127)
            {
                _error = nameType + " '" + name + "' must be less than 128 characters.";
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(name, "^[A-Za-z0-9_]{2,127}$"))
            {
                _error = nameType + " '" + name + "' has illegal characters.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passwords must be 7 to 127 characters long and contain at least one digit. For example,
        /// "abcdefg" passes both length checks and fails on the digit rule.
        /// </summary>
        private bool TestPassword(string nameType, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _error = nameType + " is empty.";
                return false;
            }

            if (name.Length < 7)
            {
                _error = nameType + " must be more than six characters.";
                return false;
            }

            if (name.Length > 127)
            {
                _error = nameType + " must be less than 128 characters.";
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(name, ".*[0-9].*"))
            {
                _error = nameType + " must contain at least one digit.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the characters 0-9 pass the pattern, so spaces, dashes or a leading plus sign are
        /// rejected. An empty or null number is caught first.
        /// </summary>
        private bool TestSmsNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                _error = "SMS Number is empty.";
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(number, "^[0-9]*$"))
            {
                _error = "SMS Number must be more than between 10 and 40 digits (no spaces or dashes with country code).";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The pattern requires 8-4-4-4-12 hex digits in either case, with no braces. For example,
        /// "{…}"-wrapped or 32-digit forms without dashes fail.
        /// </summary>
        public bool TestGuid(string type, string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                _error = type + " is empty.";
                return false;
            }

            if (! System.Text.RegularExpressions.Regex.IsMatch(guid, "^[0-9a-fA-F]{8}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{12}$"))
            {
                _error = type + " must be in guid form (99999999-9999-9999-9999-999999999999).";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The checks run in order and the first status text found sets Error and returns. Because
        /// the tests look for text in the exception message, a response that does not begin with
        /// the WebException prefix skips all of them.
        /// </summary>
        private void SetResponseAndError(HapiConsumer consumer, string type, string value, bool sureAnErrorOccured)
        {
            _response = consumer.Response;
            if (_response.StartsWith("System.Net.WebException:"))
            {
                if (_response.Contains("(401) Unauthorized."))
                {
                    _error = "Account/password or user/password is not authorized.";
                    return;
                }
                if (_response.Contains("(404) Not Found."))
                {
                    // The 404 message names the value passed in; ListGateways passes "", so it
                    // reads "gateways '' not found."
                    _error = type + " '" + value + "' not found.";
                    return;
                }
                if (_response.Contains("(409) Conflict."))
                {
                    _error = type + " '" + value + "' already exists.";
                    return;
                }
            }
            
            // When no known status matches and the caller is not sure an error occurred, Error
            // stays as it was.
            if (sureAnErrorOccured)
            {
                _error = "Unknown error encountered";
            }
        }
    }
}
