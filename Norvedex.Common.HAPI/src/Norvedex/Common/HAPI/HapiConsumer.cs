/*
 * Wraps a payment service's REST interface: it turns account, user, command and extra path or
 * query text into a request URL and sends each call through a fresh RestServiceConsumer with the
 * stored login and password. The raw response body of the latest call is kept in one field, so
 * every call on an instance overwrites what Response returns. Typed calls deserialize that body
 * into a HapiBaseObject subtype. Session, sensitive form, principal, token, sale and refund
 * helpers are thin wrappers over these calls. Text helpers pull a masked card number out of a
 * response detail element and map result codes to customer-facing messages.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// Holds per-instance request state (headers, login switch, last response), so calls that share
    /// one instance see each other's settings and overwrite each other's Response.
    /// </summary>
    [Serializable]
    public class HapiConsumer
    {
        /// <summary>
        /// Path segments passed as the command argument of BuildURL, one per resource the helpers
        /// below address.
        /// </summary>
        private const string CommandSession = "sessions";
        private const string CommandToken = "tokens";
        private const string CommandForms = "sensitiveForms";
        private const string CommandPrincipals = "principals";
        private const string CommandSale = "sales";
        private const string CommandRefund = "refunds";
        /// <summary>
        /// Form template values; CreateCreditCardForm picks the first when a CVV field is wanted
        /// and the second otherwise.
        /// </summary>
        private const string FormNumberAndCvv = "pancvn";
        private const string FormNumber = "pan";

        private readonly string _account;
        private readonly string _loginAccount;
        private readonly string _baseURL;
        private readonly string _user;
        private readonly string _password;
        /// <summary>
        /// Login name sent with every request, built by the main constructor; it is null while
        /// NoLogin is true.
        /// </summary>
        private string _login;
        /// <summary>
        /// Keeps the login while NoLogin is on so that turning it off can put it back.
        /// </summary>
        private string _loginSaved;
        private readonly string _principal;
        private bool _noLogin;
        /// <summary>
        /// When true, BuildURL leaves out the accounts and users path segments; the login sent with
        /// the request is not affected.
        /// </summary>
        private bool _noLoginOnUrl;

        /// <summary>
        /// Filled through the out parameter of SendRequest in DoBoolCall, on success and on failure
        /// alike, and read by DoCall and the Response property.
        /// </summary>
        private string _response;
        private string _userAgent;
        /// <summary>
        /// Starts as true, so BuildURL adds the api/private/v1 prefix unless the caller turns it
        /// off or the base URL already contains it.
        /// </summary>
        private bool _useApiPrivate = true;
        /// <summary>
        /// Extra headers copied into each new RestServiceConsumer by DoBoolCall; AddHeader assigns
        /// through the indexer, so adding a key again replaces its value instead of adding a second
        /// header.
        /// </summary>
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public string UserAgent { get { return _userAgent; } set { _userAgent = value; } }
        public string Response {get { return _response; }}
        public bool UseApiPrivate { get { return _useApiPrivate; } set { _useApiPrivate = value; } }

        /// <summary>
        /// Setting true moves the current login into _loginSaved and clears it, so requests go out
        /// with a null login; setting false copies the saved value back.
        /// </summary>
        public bool NoLogin
        {
            get
            {
                return _noLogin;
            }
            set
            {
                if (value)
                {
                    _loginSaved = _login;
                    _login = null;
                }
                else
                    _login = _loginSaved;
                _noLogin = value;
            }
        }
        
        public bool NoLoginOnUrl { get { return _noLoginOnUrl; } set { _noLoginOnUrl = value; } }
        public string Account { get { return _account; } }

        /// <summary>
        /// Passed to the request only when not Unset; otherwise the RestServiceConsumer keeps
        /// whatever Accept it sets itself.
        /// </summary>
        private RestServiceConsumer.ApplicationType _accept;
        public RestServiceConsumer.ApplicationType Accept {
            get { return _accept; } 
            set { _accept = value; }
        }

        /// <summary>
        /// Same rule as Accept: only a value other than Unset is copied to the request.
        /// </summary>
        private RestServiceConsumer.ApplicationType _contentType;
        public RestServiceConsumer.ApplicationType ContentType {
            get { return _contentType; }
            set { _contentType = value; }
        }

        public void AddHeader(string key, string value)
        {
            _headers[key] = value;
        }

        /// <summary>
        /// Builds the login from the login account and optional user: loginAccount "acme" with user
        /// "bob" gives "users/acme/bob", and an empty user gives "accounts/acme". A slash is
        /// appended to the base URL when missing, which BuildURL relies on, and the principal gets
        /// a leading slash so it can be passed as extra path text; a null baseURL throws at
        /// EndsWith.
        /// </summary>
        public HapiConsumer(string baseURL, string loginAccount, string account, string user, string password, string gatewayPrincipal)
        {
            _loginAccount = loginAccount;
            _account = account;
            _user = user;
            _login = string.IsNullOrEmpty(user) ? "accounts/" + _loginAccount : "users/" + _loginAccount + "/" + _user;
            _password = password;
            _baseURL = baseURL;
            if (!_baseURL.EndsWith("/"))
            {
                _baseURL += "/";
            }

            _principal = "/" + gatewayPrincipal;
        }
        /// <summary>
        /// Uses one account both for the login and for the accounts segment of every URL.
        /// </summary>
        public HapiConsumer(string baseURL, string account, string user, string password, string gatewayPrincipal)
            : this(baseURL, account, account, user, password, gatewayPrincipal) { }
        /// <summary>
        /// Same as the five-argument overload, then sets the Accept type used on every request.
        /// </summary>
        public HapiConsumer(string baseURL, string account, string user, string password, string gatewayPrincipal, RestServiceConsumer.ApplicationType accept)
            : this(baseURL, account, account, user, password, gatewayPrincipal)
        {
            Accept = accept;
        }
        
        /// <summary>
        /// Each member carries its base URL in a HapiName attribute, which BaseUrl reads.
        /// </summary>
        public enum Mode
        {
            [HapiName("https://hapi-service-test.homeaway.com")]
            Test,
            [HapiName("https://hapi-service-stage.homeaway.com")]
            Staging,
            [HapiName("https://payments.homeaway.com")]
            Production,
            [HapiName("oops")]
            Unset
        }

        /// <summary>
        /// Each member carries a URL in a HapiName attribute; most end in an /api/2 path, which
        /// ModeUrl(string) can strip.
        /// </summary>
        public enum YapstoneUrl
        {
            [HapiName("oops quoth Rick Perry")]
            Unset,
            [HapiName("https://staging.instantprocessing.net/api/2")]
            TestInstantProcessing,
            [HapiName("https://staging.rentpayment.com/api/2")]
            TestRentPayment,
            [HapiName("https://demo.rentpayment.com/api/2")]
            TestDemoRentPayment,
            [HapiName("https://demo.rentpayment.com/prince/api/2")]
            TestDemoPrinceRentPayment,
            [HapiName("http://wendy.erentpayer.com/api/2")]
            TestWendyRentPayer,
            [HapiName("https://staging.innpayment.com/api/2")]
            TestInnPayment,
            [HapiName("https://staging.homeawaypayments.com/api/2")]
            TestHomeAwayPayment,

            [HapiName("https://www.instantprocessing.net/api/2")]
            InstantProcessing,
            [HapiName("https://www.rentpayment.com/api/2")]
            RentPayment,
            [HapiName("https://www.innpayment.com/api/2")]
            InnPayment,
            [HapiName("https://www.homeawaypayments.com/api/2")]
            HomeawayPayments,

        }

        /// <summary>
        /// Returns the HapiName attribute text of the given member through
        /// HapiNameAttribute.GetValue.
        /// </summary>
        public static string BaseUrl(Mode mode)
        {
            return HapiNameAttribute.GetValue(mode);
        }

        /// <summary>
        /// Cuts the base URL at the first "/api/", so a base ending in "/api/2" loses that suffix;
        /// a URL without "/api/" is returned unchanged.
        /// </summary>
        public static string ModeUrl(Mode mode)
        {
            var url = BaseUrl(mode);
            var i = url.IndexOf("/api/");
            if (i >= 0)
                url = url.Substring(0, i);
            return url;
        }

        /// <summary>
        /// Same cut applied to any URL string; a null argument throws at IndexOf.
        /// </summary>
        public static string ModeUrl(string urlBase)
        {
            var i = urlBase.IndexOf("/api/");
            if (i >= 0)
                urlBase = urlBase.Substring(0, i);
            return urlBase;
        }

        /// <summary>
        /// The Mode overloads resolve the base URL through BaseUrl and then run the main
        /// constructor.
        /// </summary>
        public HapiConsumer(Mode mode, string account, string user, string password, string gatewayPrincipal) : this(BaseUrl(mode), account, account, user, password, gatewayPrincipal) { }
        public HapiConsumer(Mode mode, string loginAccount, string account, string user, string password, string gatewayPrincipal)  : this(BaseUrl(mode), loginAccount, account, user, password, gatewayPrincipal) { }
        public HapiConsumer(Mode mode, string account, string user, string password, string gatewayPrincipal, RestServiceConsumer.ApplicationType accept) : this(BaseUrl(mode), account, account, user, password, gatewayPrincipal) 
        {
            Accept = accept;
        }

        /// <summary>
        /// Appends optional parts in a fixed order: the api/private/v1 prefix,
        /// accounts/&lt;Account&gt;, users/&lt;user&gt;, the command, then extra text. A base of
        /// ".../" with account "A", user "u", command "sessions" and extra "?sessionUuid=S" gives
        /// ".../api/private/v1/accounts/A/users/u/sessions?sessionUuid=S". Extra text that starts
        /// with "?" or "/" is appended as is, and any other text gets a slash first.
        /// </summary>
        private string BuildURL(string user, string command, string extraCommand)
        {
            var url = new StringBuilder(_baseURL);
            var l = _baseURL.Length;
            var lastChar = _baseURL.Substring(l - 1);
            // True when the builder already ends in '/', so the next segment needs no separator;
            // it turns false after any segment is added, so each later one gets its own slash.
            var noSlash = lastChar == "/";

            // The Contains check keeps a base URL that already holds the prefix from getting it
            // twice.
            if(UseApiPrivate && ! _baseURL.Contains("/api/private/v1"))
            {
                if (!noSlash)
                    url.Append("/");
                url.Append("api/private/v1");
                noSlash = false;
            }

            // The URL uses the account given as account, not the login account; an empty account
            // drops the segment.
            if (!_noLoginOnUrl && !string.IsNullOrEmpty(Account))
            {
                if (!noSlash)
                    url.Append("/");
                url.Append("accounts/");
                url.Append(Account);
                noSlash = false;
            }

            // The user comes from the caller; each helper below passes the user given to the
            // constructor.
            if(!_noLoginOnUrl && !string.IsNullOrEmpty(user))
            {
                if(!noSlash)
                    url.Append("/");
                url.Append("users/");
                url.Append(user);
                noSlash = false;
            }

            if(!string.IsNullOrEmpty(command))
            {
                if(!noSlash)
                    url.Append("/");
                url.Append(command);
                noSlash = false;
            }

            // Extra text is the resource id, a "/id?query" fragment or a query string, depending
            // on the helper.
            if (!string.IsNullOrEmpty(extraCommand))
            {
                if (!extraCommand.StartsWith("?") && !extraCommand.StartsWith("/") && !noSlash)
                    url.Append("/");
                url.Append(extraCommand);
            }

            var urlString = url.ToString();
            // Removes one trailing slash, for example when the extra text ends in '/'; the base is
            // never empty here because the constructor ensures it ends in '/'.
            if (urlString[urlString.Length - 1] == '/')
                urlString = urlString.Substring(0, urlString.Length - 1);
            return urlString;
        }

        public string DoGet(string user, string command, string extra, string logString)
        {
            return DoGet(user, command, extra, null, logString);
        }

        /// <summary>
        /// Sends the xml argument as the body even on GET, if it is not empty.
        /// </summary>
        public string DoGet(string user, string command, string extra, string xml, string logString)
        {
            return DoCall(user, command, extra, xml, RestServiceConsumer.EmWebMethod.Get, logString);
        }

        /// <summary>
        /// Returns null when the request fails; otherwise the response body deserialized as T.
        /// </summary>
        public T DoGet<T>(string user, string command, string extra, string logString)
            where T : HapiBaseObject<T>
        {
            return DoCall<T>(user, command, extra, null, RestServiceConsumer.EmWebMethod.Get, logString);
        }

        /// <summary>
        /// PUT and DELETE return only the success flag; any body the service sent is left in
        /// Response.
        /// </summary>
        public bool DoPut(string user, string command, string extra, string xml, string logString)
        {
            return DoBoolCall(user, command, extra, xml, RestServiceConsumer.EmWebMethod.Put, logString);
        }

        public bool DoDelete(string user, string command, string extra, string logString)
        {
            return DoBoolCall(user, command, extra, null, RestServiceConsumer.EmWebMethod.Delete, logString);
        }

        public string DoPost(string user, string command, string extraInfo, string serializedInput, string logString)
        {
            return DoCall(user, command, extraInfo, serializedInput, RestServiceConsumer.EmWebMethod.Post, logString);
        }

        public T DoPost<T>(string user, string command, string extraInfo, string serializedInput, string logString)
            where T : HapiBaseObject<T>
        {
            return DoCall<T>(user, command, extraInfo, serializedInput, RestServiceConsumer.EmWebMethod.Post, logString);
        }

        /// <summary>
        /// On failure returns null, while Response still holds the body returned for the failed
        /// request.
        /// </summary>
        private string DoCall(string user, string command, string extra, string serializeInput, RestServiceConsumer.EmWebMethod restType, string logString)
        {
            var s = DoBoolCall(user, command, extra, serializeInput, restType, logString);

            return !s
                       ? null
                       : Response;
        }

        /// <summary>
        /// Deserializes only after a successful request, through
        /// HapiBaseObject&lt;T&gt;.XmlDeserializeObject applied to Response.
        /// </summary>
        private T DoCall<T>(string user, string command, string extra, string serializedInput, RestServiceConsumer.EmWebMethod restType, string logString)
            where T : HapiBaseObject<T>
        {
            var s = DoBoolCall(user, command, extra, serializedInput, restType, logString);

            return !s
                       ? null
                       : (T)HapiBaseObject<T>.XmlDeserializeObject(Response);
        }

        /// <summary>
        /// Creates a new RestServiceConsumer per call, so headers, user agent and content types set
        /// on this instance are applied afresh each time. The URL and any request body are written
        /// to the debug log before sending, and the outcome and response body after.
        /// </summary>
        private bool DoBoolCall(string user, string command, string extra, string serializeInput, RestServiceConsumer.EmWebMethod restType, string logString)
        {
            var restSvc = new RestServiceConsumer();
            foreach(var kv in _headers)
            {
                restSvc.AddHeader(kv.Key, kv.Value);
            }
            restSvc.UserAgent = _userAgent;
            if(Accept != RestServiceConsumer.ApplicationType.Unset)
                restSvc.Accept = Accept;
            if(ContentType != RestServiceConsumer.ApplicationType.Unset)
                restSvc.ContentType = ContentType;

            var url = BuildURL(user, command, extra);
            HapiLog.DebugFormat("Hapi {0} - {1} - url = '{2}'", logString, restType, url);
            if (!string.IsNullOrEmpty(serializeInput))
                HapiLog.DebugFormat("    Request = {0}", serializeInput);
            // _login is null while NoLogin is on; the response body lands directly in _response
            // through the out argument.
            var s = restSvc.SendRequest(url, serializeInput, _login, _password, restType, out _response);
            HapiLog.DebugFormat("    Call {0}\n    Response = {1}", s ? "Passed" : "Failed", Response);
            return s;
        }

        #region Session

        /// <summary>
        /// Posts an empty serialized session object to the sessions resource and returns the
        /// session the service creates, or null on failure.
        /// </summary>
        public HapiSession OpenSession()
        {
            return DoPost<HapiSession>(_user, CommandSession, null, HapiBaseObject<HapiSession>.EmptySerialization(), "Open Session");
        }

        /// <summary>
        /// The uuid is appended as a path segment, giving ".../sessions/&lt;uuid&gt;".
        /// </summary>
        public HapiSession GetSession(string sessionUuid)
        {
            return DoGet<HapiSession>(_user, CommandSession, sessionUuid, "Get Session");
        }
        
        /// <summary>
        /// PUT with no body to ".../sessions/&lt;uuid&gt;"; only the success flag is returned.
        /// </summary>
        public bool CloseSession(string sessionUuid)
        {
            return DoPut(_user, CommandSession, sessionUuid, null, "Close Session");
        }

        #endregion

        #region SensitiveForm
        
        /// <summary>
        /// Example: cvvField true and session "S" give the query
        /// "?formTemplate=pancvn&amp;sessionUuid=S" on the sensitiveForms resource; the values are
        /// inserted as given.
        /// </summary>
        public HapiSensitiveForm CreateCreditCardForm(string sessionID, bool cvvField)
        {
            return DoPost<HapiSensitiveForm>(_user, CommandForms, string.Format("?formTemplate={0}&sessionUuid={1}", cvvField ? FormNumberAndCvv : FormNumber, sessionID), HapiBaseObject<HapiSensitiveForm>.EmptySerialization(), "Create Credit Card Form");
        }

        /// <summary>
        /// Addresses ".../sensitiveForms/&lt;form&gt;?sessionUuid=&lt;session&gt;".
        /// </summary>
        public HapiSensitiveForm GetSensitiveForm(string sensitiveFormGuid, string sessionGuid, bool lockForm)
        {
            return DoGet<HapiSensitiveForm>(_user, CommandForms, string.Format("/{0}?sessionUuid={1}", sensitiveFormGuid, sessionGuid), "Get Sensitive Form");
        }

        #endregion

        #region Gateway / Principal

        /// <summary>
        /// _principal already starts with '/', so the URL ends in
        /// ".../principals/&lt;gatewayPrincipal&gt;".
        /// </summary>
        public HapiPrincipal GetGatewayPrincipal()
        {
            return DoGet<HapiPrincipal>(_user, CommandPrincipals, _principal, "Get Gateway Principal");
        }

        /// <summary>
        /// Returns the raw response text for the principals resource instead of a typed object.
        /// </summary>
        public string GetGatewayPrincipals()
        {
            return DoGet(_user, CommandPrincipals, null, "Get Gateway Principals");
        }
        #endregion

        #region Tokenization

        /// <summary>
        /// Serializes the token request to XML and posts it to the tokens resource with the session
        /// uuid as a query parameter.
        /// </summary>
        public HapiResponse CreateToken(HapiTokenize token, string sessionId)
        {
            return DoPost<HapiResponse>(_user, CommandToken, string.Format("?sessionUuid={0}", sessionId), token.XmlSerializeObject(), "Create Token");
        }

        #endregion

        #region Sales

        /// <summary>
        /// Same pattern as CreateToken, posting the serialized sale to the sales resource.
        /// </summary>
        public HapiResponse ProcessSale(HapiSale saleToProcess, string sessionId)
        {
            return DoPost<HapiResponse>(_user, CommandSale, string.Format("?sessionUuid={0}", sessionId), saleToProcess.XmlSerializeObject(), "Process Sale");
        }

        #endregion

        #region Refunds

        /// <summary>
        /// Posts the serialized refund to the refunds resource with the session uuid as a query
        /// parameter.
        /// </summary>
        public HapiResponse Refund(string sessionId, string transactionId, HapiRefund refund)
        {
            return DoPost<HapiResponse>(_user, CommandRefund, string.Format("?sessionUuid={0}", sessionId), refund.XmlSerializeObject(), "Refund");
        }

        #endregion

        #region Extraction
        /// <summary>
        /// Reads the text of the first "detail" element, splits it on commas and replaces the
        /// twelve-hash prefix of each part starting with " card_number=". Example: "a=1,
        /// card_number=############1111, b=2" yields "****1111". The match needs the leading space,
        /// so a card_number part at the very start is not found; when no part matches the result is
        /// an empty string, and when several match the last one wins.
        /// </summary>
        public string GetHapiMaskedCreditCard(string creditCardElement)
        {
            var maskedCreditCardNumber = string.Empty;
            using (var xr = XmlReader.Create(new StringReader(creditCardElement)))
            {
                xr.ReadToFollowing("detail");
                var details = xr.ReadElementContentAsString();
                var detailWords = details.Split(',');
                foreach (var word in detailWords.Where(word => word.StartsWith(" card_number=")))
                {
                    maskedCreditCardNumber = word.Replace(" card_number=############", "****");
                }
            }
            return maskedCreditCardNumber;
        }

        /// <summary>
        /// Writes the whole element to the debug log, splits the detail text on '=' and takes four
        /// characters starting at index 12 of the third piece. Example: "x=1,
        /// card_number=############1111, y=2" splits into "x", "1, card_number" and
        /// "############1111, y", giving "****1111". Fewer than three pieces, or a third piece
        /// shorter than sixteen characters, throws.
        /// </summary>
        public string GetHapiPfPMaskedCreditCard(string creditCardElement)
        {
            var xmlCreditCard = string.Empty;
            HapiLog.Debug(creditCardElement);
            using (var xr = XmlReader.Create(new StringReader(creditCardElement)))
            {
                xr.ReadToFollowing("detail");
                var details = xr.ReadElementContentAsString();
                var detailWords = details.Split('=');
                xmlCreditCard = "****" + detailWords[2].Substring(12, 4);
            }
            return xmlCreditCard;
        }
        #endregion

        #region Error Conversion

        /// <summary>
        /// Matches exact, case-sensitive code strings; any other code, including null, falls to the
        /// default message. Several codes share one message, and only C_999 names its code in the
        /// text.
        /// </summary>
        public string GetPfPFriendlyError(String hapiError)
        {
            string errorDescription;
            switch (hapiError)
            {
                case "C_100":
                    errorDescription = "Successful transaction.";
                    break;
                case "C_101":
                    errorDescription = "The payment information is missing one or more required fields. Please check and try again.";
                    break;
                case "C_102":
                    errorDescription = "One or more fields in the form contains invalid data. Please check and try again.";
                    break;
                case "C_110":
                    errorDescription = "Only a partial amount was approved.";
                    break;
                case "C_150":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_151":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_152":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_200":
                    errorDescription = "Address and/or zip code do not match. Please check and try again.";
                    break;
                case "C_201":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_202":
                    errorDescription = "Expired card. Please use a different card or call customer support.";
                    break;
                case "C_203":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_204":
                    errorDescription = "Insufficient funds in the account. Please use a different card or call customer support.";
                    break;
                case "C_205":
                    errorDescription = "This card has been reported as stolen or lost. Please call customer support.";
                    break;
                case "C_207":
                    errorDescription = "Bank's system is busy. Please wait a few minutes and try again.";
                    break;
                case "C_208":
                    errorDescription = "Inactive card or card not authorized for card-not-present transactions. Please use a different card or call customer support.";
                    break;
                case "C_209":
                    errorDescription = "American Express Card Identification Digits (CID) did not match. Please use a different card or call customer support.";
                    break;
                case "C_210":
                    errorDescription = "The card has reached the credit limit. Please use a different card or call customer support.";
                    break;
                case "C_211":
                    errorDescription = "Invalid card verification number. Please check security code and try again.";
                    break;
                case "C_220":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_221":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_222":
                    errorDescription = "This credit card is frozen. Please use a different card or call customer support.";
                    break;
                case "C_230":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_231":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_232":
                    errorDescription = "This card type is not accepted by the payment processor. Please use a different card or call customer support.";
                    break;
                case "C_233":
                    errorDescription = "The credit card has been declined. Please use a different card or call customer support.";
                    break;
                case "C_234":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_235":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_236":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_237":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_238":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_239":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_240":
                    errorDescription = "The card type is not correct. Please check card type and try again.";
                    break;
                case "C_241":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_242":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_243":
                    errorDescription = "The transaction has already been settled or reversed. Please call customer support";
                    break;
                case "C_246":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_247":
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
                case "C_250":
                    errorDescription = "An error ocurred, do not submit payment again. Please call customer support.";
                    break;
                case "C_999":
                    errorDescription = "An error ocurred. Please try again or call customer support. Error Code C_999";
                    break;
                default:
                    errorDescription = "An error ocurred. Please try again or call customer support.";
                    break;
            }

            return errorDescription;
        }

        #endregion
    }

}
