/*
 * Exposes one account's server, e-mail, report, update and occupancy-map settings as typed
 * properties over a store of named metadata attributes. Each instance is bound to one StateToken
 * and reaches the store three ways: a MetaProvider for most internal values, a PureDbMetaProvider
 * for UI-editable values with fallbacks, and static MetaAttribute calls for attributes that may be
 * created on demand. Getters fall back to literals or Defaults values when an attribute is absent.
 * Several occupancy-map properties keep their first read in nullable fields for the life of the
 * instance. The nested Colors class supplies the default colours that getters turn into ARGB
 * integers or persist when first missing.
 */
using System;
using System.IO;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business.Entities;
using System.Collections.Generic;

namespace Norvedex.Pms.Business.Settings
{
    /// <summary>
    /// Everything a getter returns comes from the store on each read, except the occupancy-map
    /// switches, colours, flags and event analyser, which are held on the instance once loaded. A
    /// new instance therefore sees values changed elsewhere, while an old one keeps what it first
    /// read.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// Raised only by EmailDeliveryInfo, which wraps any failure while building delivery
        /// settings in this type so callers can catch one exception for bad e-mail configuration.
        /// </summary>
        public class ServerEmailNotConfiguredException : Exception
        {
            /// <summary>
            /// The message is fixed; the real cause stays reachable through InnerException.
            /// </summary>
            public ServerEmailNotConfiguredException(Exception inner)
                : base("Email settings are configured improperly or not at all", inner)
            { }
        }

        /// <summary>
        /// Default colours used by the occupancy-map getters when nothing is stored. The fields are
        /// writable statics, so assigning one changes the fallback for every Server instance in the
        /// process from then on.
        /// </summary>
        public static class Colors
        {
            /// <summary>
            /// The three-argument FromArgb gives alpha 255, so each default is opaque. Each
            /// background has a matching focus colour used when the item is selected or focused.
            /// </summary>
            public static Color ReservationDefaultBackground = Color.FromArgb(247, 243, 231);
            public static Color ReservationDefaultFocusBackground = Color.FromArgb(253, 239, 185);

            /// <summary>
            /// Defaults for the first flag; OccMapFlags builds its built-in "Flagged" entry from
            /// the settings that fall back to this pair.
            /// </summary>
            public static Color ReservationFlaggedBackground = Color.FromArgb(153, 153, 255);
            public static Color ReservationFlaggedFocusBackground = Color.FromArgb(51, 51, 255);

            public static Color ReservationFlagged2Background = Color.FromArgb(150, 150, 150);
            public static Color ReservationFlagged2FocusBackground = Color.FromArgb(106, 106, 106);

            public static Color ReservationFlagged3Background = Color.FromArgb(175, 238, 238);
            public static Color ReservationFlagged3FocusBackground = Color.FromArgb(0, 255, 255);

            /// <summary>
            /// Paid, partially paid, credit-card hold and unpaid pairs are the fallbacks for the
            /// reservation colour settings near the end of the class.
            /// </summary>
            public static Color ReservationPaidBackground = Color.FromArgb(153, 255, 153);
            public static Color ReservationPaidFocusBackground = Color.FromArgb(51, 204, 0);

            public static Color ReservationPartiallyPaidBackground = Color.FromArgb(255, 255, 153);
            public static Color ReservationPartiallyPaidFocusBackground = Color.FromArgb(255, 255, 0);

            public static Color ReservationCreditCardHoldBackground = Color.FromArgb(255, 179, 102);
            public static Color ReservationCreditCardHoldFocusBackground = Color.FromArgb(255, 158, 51);

            /// <summary>
            /// ReservationUnpaidBackground is also the default for the dirty-room colour, so both
            /// start out the same.
            /// </summary>
            public static Color ReservationUnpaidBackground = Color.FromArgb(255, 153, 153);
            public static Color ReservationUnpaidFocusBackground = Color.FromArgb(255, 51, 51);

            /// <summary>
            /// Fallbacks for OccMapAuthColor and OccMapAuthFocusColor.
            /// </summary>
            public static Color ReservationAuthColor = Color.FromArgb(173, 216, 230);
            public static Color ReservationAuthFocusColor = Color.FromArgb(100, 149, 237);

            /// <summary>
            /// MinStay and WaitList are the defaults that the min-stay and wait-list colour getters
            /// store when no attribute exists. WaitList has the same RGB as
            /// ReservationPaidBackground.
            /// </summary>
            public static Color MinStay = Color.FromArgb(242, 242, 0);
            public static Color WaitList = Color.FromArgb(153, 255, 153);

            /// <summary>
            /// Defaults for the two reservation-source colours, stored under their
            /// OccMapSource...Active attributes.
            /// </summary>
            public static Color ResEVDARIASource = Color.FromArgb(205, 116, 205);
            public static Color ResBEWSource = Color.FromArgb(128, 0, 0);
            public static Color Package = Color.FromArgb(178, 178, 178);
            /// <summary>
            /// The four-argument form sets alpha to 128, so the weekend colour is half transparent;
            /// ToArgb keeps that alpha in the high byte when it is persisted.
            /// </summary>
            public static Color Weekend = Color.FromArgb(128, 255, 153, 153);
        }

        /// <summary>
        /// Source for TryLoad, TryLoadEnum, Load, LoadBool, LoadDateTime and Update calls, and the
        /// only provider that Refresh touches.
        /// </summary>
        private readonly MetaProvider _provider;
        /// <summary>
        /// Source for the LoadInitial* getters and matching Update setters of the user-editable
        /// settings. Both providers are built for the ServerSettings category.
        /// </summary>
        private readonly PureDbMetaProvider _pure;
        /// <summary>
        /// Passed to MetaAttribute calls and Company.Get so they act on the same account as the
        /// providers.
        /// </summary>
        private readonly StateToken _token;
        /// <summary>
        /// Resolves by reflection to the declaring type's name, "Server", once at type
        /// initialisation.
        /// </summary>
        static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// The token is dereferenced in the log call first, so a null token throws
        /// NullReferenceException before either provider is created.
        /// </summary>
        public Server(StateToken token)
        {
            Log.InfoFormat("Initializing the Server settings with client ID={0}", token.PortalAccountId);
            _provider = new MetaProvider(MetaCategory.ServerSettings, token);
            _pure = new PureDbMetaProvider(MetaCategory.ServerSettings, token);
            _token = token;
        }

        /// <summary>
        /// Only _provider is refreshed. Values read through _pure or MetaAttribute, and the cached
        /// nullable fields below, are not reset by this call.
        /// </summary>
        public void Refresh()
        {
            _provider.Refresh();
        }

        /// <summary>
        /// The rule depends on the LoginOptions feature. With it on, passwords force login;
        /// otherwise login is required once there are two or more innkeepers. With it off, a stored
        /// flag decides.
        /// </summary>
        public bool PmsLoginRequired
        {
            get
            {
                if(PmsFeature.IsEnabled(PmsFeatureSet.LoginOptions))
                {
                    // Example: feature on, option not EnabledWithPasswords, one innkeeper gives
                    // false; adding a second innkeeper gives true without any setting change.
                    if(LoginOption == LoginScreenOption.EnabledWithPasswords) return true;
                    // Reads the user collection on every call, so the result follows user changes
                    // immediately.
                    return UserCollection.Get(UserType.Innkeeper).Count >= 2;
                }
                else
                {
                    // Read without a fallback value, unlike the other boolean settings here.
                    return _provider.LoadBool("PmsLoginRequired");
                }
            }
        }

        /// <summary>
        /// Falls back to the configured default login option when the stored value is missing or
        /// cannot be read as the enum, and logs the result at debug level on every read.
        /// </summary>
        public LoginScreenOption LoginOption
        {
            get
            {
                LoginScreenOption value = _provider.TryLoadEnum<LoginScreenOption>("PmsLoginOption",
                    Defaults.Pms.ServerSettings.PmsLoginOption);
                Log.DebugFormat("Detected login screen option '{0}'", value);
                return value;
            }
        }

        /// <summary>
        /// Same pattern as LoginOption: stored enum or the Defaults value, logged on each read.
        /// </summary>
        public InitialViewOption InitialView
        {
            get
            {
                InitialViewOption value = _provider.TryLoadEnum<InitialViewOption>("PmsInitialViewOption",
                    Defaults.Pms.ServerSettings.PmsInitialViewOption);
                Log.DebugFormat("Detected initial view option '{0}'", value);
                return value;
            }
        }

        /// <summary>
        /// An empty or missing host selects IIS pickup-directory delivery and skips all other SMTP
        /// settings. Otherwise an SMTP LoginInfo is built with defaults of no SSL, port 25 and an
        /// empty login.
        /// </summary>
        public DeliveryInfo EmailDeliveryInfo
        {
            get
            {
                try
                {
                    string host = _provider.TryLoad<string>("SmtpHost", "");
                    // Str.IsEmpty decides which delivery mode is used; a stored empty host means
                    // pickup directory.
                    if (Str.IsEmpty(host)) return new IISPickupDirectoryInfo();

                    bool ssl = _provider.TryLoad<bool>("SmtpIsSSL", false);
                    // The same key, SmtpPort, is also read and written by the SmtpPort property
                    // through _pure with the same default of 25.
                    int port = _provider.TryLoad<int>("SmtpPort", 25);
                    string login = _provider.TryLoad<string>("SmtpLogin", "");
                    // Reading the password can write to the store, because SmtpPassword re-saves a
                    // plaintext password in encrypted form.
                    string password = SmtpPassword();
                    return new LoginInfo(ssl, host, port, login, password);
                }
                catch (Exception ex)
                {
                    // Any failure, from loading settings, the company lookup or encryption,
                    // surfaces as ServerEmailNotConfiguredException with the cause kept inside.
                    throw new ServerEmailNotConfiguredException(ex);
                }
            }
        }

        /// <summary>
        /// The stored password is either ciphertext of the password wrapped in the marker on both
        /// sides, or plaintext. If decrypting with the company key yields a marker-wrapped string,
        /// the markers are stripped and the password returned. Otherwise the stored value is
        /// treated as plaintext: it is wrapped, encrypted, written back and returned unchanged. An
        /// empty stored value returns "" without looking up the company.
        /// </summary>
        string SmtpPassword()
        {
            string value = _provider.TryLoad<string>("SmtpPassword", "");
            if (!string.IsNullOrEmpty(value))
            {
                // Both decrypting and re-encrypting use the company's key, so changing that key
                // makes old stored passwords fail to decrypt and be treated as plaintext.
                Company comp = Company.Get(_token);
                string key = comp.EncryptionKey;
                string decr;
                try
                {
                    // Failure here is expected for a plaintext value; the exception is swallowed
                    // and control falls through to the re-encryption path.
                    decr = Lib.Decrypt(value, key);
                    // Requiring the marker at both ends separates a real stored ciphertext from
                    // plaintext that happens to decrypt without error.
                    if (decr.StartsWith("<$encrypt$>") && decr.EndsWith("<$encrypt$>"))
                    {
                        // Replace removes every occurrence of the marker, including any inside the
                        // password itself.
                        return decr.Replace("<$encrypt$>", "");
                    }
                }
                catch (Exception)
                {
                    //suppress it
                }

                // After this write, the next read takes the decrypt path. Example: stored "abc" is
                // re-saved as the encryption of the marker, "abc", and the marker again, and "abc"
                // is returned now and later.
                string encr = Lib.Encrypt("<$encrypt$>" + value + "<$encrypt$>", key);
                _provider.Update("SmtpPassword", encr);
            }
            // On the first-time plaintext path this is the plaintext password as stored; for an
            // empty value it is "".
            return value;
        }

        /// <summary>
        /// The e-mail text settings below are read through _pure with "" as the fallback and
        /// written straight back through Update.
        /// </summary>
        public string EmailBcc
        {
            get
            {
                return _pure.LoadInitialString("EmailBcc", "");
            }
            set
            {
                _pure.Update("EmailBcc", value);
            }
        }

        public string EmailReplyTo
        {
            get
            {
                return _pure.LoadInitialString("EmailReplyTo", "");
            }
            set
            {
                _pure.Update("EmailReplyTo", value);
            }
        }

        public string EmailFromName
        {
            get
            {
                return _pure.LoadInitialString("EmailFromName", "");
            }
            set
            {
                _pure.Update("EmailFromName", value);
            }
        }

        public string EmailSubject
        {
            get
            {
                return _pure.LoadInitialString("EmailSubject", "");
            }
            set
            {
                _pure.Update("EmailSubject", value);
            }
        }

        /// <summary>
        /// When true, GenerateEmailSubject uses EmailSubject alone and drops the caller's subject.
        /// </summary>
        public bool EmailSubjectReplace
        {
            get
            {
                return _pure.LoadInitialBool("EmailSubjectReplace", false);
            }
            set
            {
                _pure.Update("EmailSubjectReplace", value);
            }
        }

        /// <summary>
        /// Example: EmailSubject "Inn" and subject "Booking" gives "Inn Booking"; with
        /// EmailSubjectReplace true it gives "Inn"; with an empty EmailSubject it gives "Booking".
        /// Each call reads the settings from the store again.
        /// </summary>
        public string GenerateEmailSubject(string subject)
        {
            if (EmailSubjectReplace) return EmailSubject;
            else return (!string.IsNullOrEmpty(EmailSubject) ? EmailSubject + " " : "") + subject;
        }

        /// <summary>
        /// The getter reads through MetaAttribute and creates the attribute with a fixed address
        /// when absent, so the first read writes to the store. The setter writes through _pure
        /// under the same ServerSettings name.
        /// </summary>
        public string SupportEmail
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "SupportEmail");
                // Ensure is only reached when Get returned null, so an existing attribute, even
                // one with an empty value, is returned as stored.
                return attr == null ? MetaAttribute.Ensure(_token, MetaCategory.ServerSettings, "SupportEmail", "support@helpdesk.example").StringValue : attr.StringValue;
            }
            set
            {
                _pure.Update("SupportEmail", value);
            }
        }

        /// <summary>
        /// Kept in the ReportSettings category rather than ServerSettings; false when the attribute
        /// is absent. The setter creates it if needed.
        /// </summary>
        public bool EnableOpenOffice
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ReportSettings, "EnableOpenOffice");
                return attr != null && attr.BoolValue;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ReportSettings, "EnableOpenOffice", value);
            }
        }

        /// <summary>
        /// Stored as the enum member's name. A missing attribute or a value that Enum.Parse rejects
        /// falls back to the maximised state.
        /// </summary>
        public ReportUtils.WdWindowState ReportWindowState
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ReportSettings, "ReportWindowState");
                if (attr != null)
                {
                    try
                    {
                        // Enum.Parse also accepts numeric strings, so a stored number is mapped to
                        // the matching member value.
                        return (ReportUtils.WdWindowState)Enum.Parse(typeof(ReportUtils.WdWindowState), attr.StringValue);
                    }
                    catch
                    {
                    }
                }
                return ReportUtils.WdWindowState.wdWindowStateMaximize;
            }
            set
            {
                // ToString stores the name, which is what the getter parses back.
                MetaAttribute.SetOrCreate(_token, MetaCategory.ReportSettings, "ReportWindowState", value.ToString());
            }
        }

        /// <summary>
        /// Another ReportSettings flag; false when absent, created on first set.
        /// </summary>
        public bool EvdaRiaPaymentOnCheckOut
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ReportSettings, "EvdaRiaPaymentOnCheckOut");
                return attr != null && attr.BoolValue;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ReportSettings, "EvdaRiaPaymentOnCheckOut", value);
            }
        }

        /// <summary>
        /// Read without a fallback; the setter stores the member name so the enum can be loaded
        /// back by name.
        /// </summary>
        public LoggingModes LoggingMode
        {
            get
            {
                return _pure.LoadEnum<LoggingModes>("LoggingMode");
            }
            set
            {
                _pure.Update("LoggingMode", value.ToString());
            }
        }

        /// <summary>
        /// Same key as the port used by EmailDeliveryInfo, so editing it here changes SMTP
        /// delivery.
        /// </summary>
        public int SmtpPort
        {
            get
            {
                return _pure.LoadInitialInt("SmtpPort", 25);
            }
            set
            {
                _pure.Update("SmtpPort", value);
            }
        }


        #region Internal settings, not accessible in UI

        /// <summary>
        /// Returned exactly as stored or defaulted; any %...% token in the path is left for the
        /// caller to expand.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                return _provider.TryLoad<string>("LogFilePath", @"%temp%\MelleRixGT");
            }
        }

        /// <summary>
        /// The NorvedexPortalUrl app setting in the application config takes precedence. Only a
        /// missing or empty app setting falls back to the stored value and then to the built-in
        /// address. Errors reading the config are ignored so the fallback still applies.
        /// </summary>
        public string PortalUrl
        {
            get
            {
                string url = string.Empty;
                try
                {
                    url = ConfigurationManager.AppSettings["NorvedexPortalUrl"];
                }
                catch (Exception)
                {
                }
                if (string.IsNullOrEmpty(url))
                {
                    // Reached when the app setting is absent, empty or unreadable; the stored
                    // setting shares the app setting's name.
                    url = _provider.TryLoad<string>("NorvedexPortalUrl", "https://secure.portal.example/Api/PmsApi.asmx");
                }
                return url;
            }
        }

        /// <summary>
        /// Falls back to 120000 when absent; writes go through _provider.Update.
        /// </summary>
        public int NorvedexPortalTimeout
        {
            get
            {
                return _provider.TryLoad<int>("NorvedexPortalTimeout", 120000);
            }
            set
            {
                _provider.Update("NorvedexPortalTimeout", value);
            }
        }

        /// <summary>
        /// Read through MetaAttribute rather than a provider; falls back to 180 when absent, and
        /// the setter creates the attribute if needed.
        /// </summary>
        public int NorvedexReportTimeout
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "NorvedexReportTimeout");
                return attr != null ? attr.NumberValueInt : 180;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "NorvedexReportTimeout", value);
            }
        }
        
        /// <summary>
        /// Loaded without a fallback value; it is written only through SetAuthorizationTimestamp.
        /// </summary>
        public DateTime AuthorizationTimestamp
        {
            get
            {
                return _provider.LoadDateTime("AuthorizationTimestamp");
            }
        }

        /// <summary>
        /// Unauthorized when the value is missing or unreadable.
        /// </summary>
        public AuthorizationStatus AuthorizationStatus
        {
            get
            {
                return _provider.TryLoadEnum<AuthorizationStatus>("AuthorizationStatus", AuthorizationStatus.Unauthorized);
            }
        }

        /// <summary>
        /// Writes with the token passed in rather than the instance's token, so the caller chooses
        /// whose settings are changed.
        /// </summary>
        public void SetAuthorizationTimestamp(StateToken token, DateTime dt)
        {
            MetaAttribute.SetOrCreate(token, MetaCategory.ServerSettings, "AuthorizationTimestamp", dt);
        }

        /// <summary>
        /// Same as SetAuthorizationTimestamp: the given token, not _token, selects the account.
        /// </summary>
        public void SetAuthorizationStatus(StateToken token, AuthorizationStatus status)
        {
            MetaAttribute.SetOrCreate(token, MetaCategory.ServerSettings, "AuthorizationStatus", status);
        }

        /// <summary>
        /// False unless stored; there is no setter here.
        /// </summary>
        public bool DiagnosticMode
        {
            get
            {
                return _provider.TryLoad<bool>("DiagnosticMode", false);
            }
        }

        /// <summary>
        /// Both management types default to ByRoom; UsesRoomTypes and Scenario are derived from
        /// them.
        /// </summary>
        public ManagementType RoomManagementType
        {
            get
            {
                return _provider.TryLoadEnum<ManagementType>("RoomManagementType", ManagementType.ByRoom);
            }
        }

        public ManagementType RateManagementType
        {
            get
            {
                return _provider.TryLoadEnum<ManagementType>("RateManagementType", ManagementType.ByRoom);
            }
        }

        /// <summary>
        /// The matrix date range and population interval fall back to Defaults values when not
        /// stored.
        /// </summary>
        public DateTime MaxDateInMatrixes
        {
            get
            {
                return _provider.TryLoad<DateTime>("MaxDateInMatrixes", Defaults.Pms.ServerSettings.MaxDateInMatrixes);
            }
        }

        public DateTime MinDateInMatrixes
        {
            get
            {
                return _provider.TryLoad<DateTime>("MinDateInMatrixes", Defaults.Pms.ServerSettings.MinDateInMatrixes);
            }
        }

        public int MatrixPopulationInterval
        {
            get
            {
                return _provider.TryLoad<int>("MatrixPopulationInterval", Defaults.Pms.ServerSettings.MatrixPopluationIntervalDays);
            }
        }

        /// <summary>
        /// Stored under "SchemaVersion", not the property name.
        /// </summary>
        public int DbSchemaVersion
        {
            get
            {
                return _provider.TryLoad<int>("SchemaVersion", Defaults.Pms.ServerSettings.SchemaVersion);
            }
        }

        /// <summary>
        /// Read-only here; false when absent.
        /// </summary>
        public bool AutoCheckForUpdates
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "AutoCheckForUpdates");
                return attr != null && attr.BoolValue;
            }
        }

        /// <summary>
        /// The ForceUpdate group is read and written through MetaAttribute; setters create
        /// attributes that do not yet exist.
        /// </summary>
        public bool ForceUpdate
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "ForceUpdate");
                return attr != null && attr.BoolValue;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "ForceUpdate", value);
            }
        }

        /// <summary>
        /// "" when absent, never null from the fallback.
        /// </summary>
        public string ForceUpdateUrl
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "ForceUpdateUrl");
                return attr == null ? "" : attr.StringValue;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "ForceUpdateUrl", value);
            }
        }

        public string ForceUpdateVersion
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "ForceUpdateVersion");
                return attr == null ? "0.0.0.0" : attr.StringValue;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "ForceUpdateVersion", value);
            }
        }

        /// <summary>
        /// With no attribute or no date stored, returns the current local time minus one day,
        /// computed on each call, so two reads can differ.
        /// </summary>
        public DateTime ForceUpdateLastShown
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "ForceUpdateLastShown");
                if (attr == null || attr.DateTimeValue == null)
                {
                    return DateTime.Now.AddDays(-1);
                }
                else
                {
                    return attr.DateTimeValue.Value;
                }
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "ForceUpdateLastShown", value);
            }
        }

        /// <summary>
        /// Falls back to 128 when absent.
        /// </summary>
        public int ForceUpdateCount
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(_token, MetaCategory.ServerSettings, "ForceUpdateCount");
                return attr == null ? 128 : attr.NumberValueInt;
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "ForceUpdateCount", value);
            }
        }

        /// <summary>
        /// The following internal values are read-only here and fall back to Defaults values when
        /// not stored.
        /// </summary>
        public bool CheckMachineIdForPaid
        {
            get
            {
                return _provider.TryLoad<bool>("CheckMachineIdForPaid", Defaults.Pms.ServerSettings.CheckMachineIdForPaid);
            }
        }

        public bool PaidEnabled
        {
            get
            {
                return _provider.TryLoad<bool>("PaidEnabled", Defaults.Pms.ServerSettings.PaidEnabled);
            }
        }

        public string CurrentMovementTicket
        {
            get
            {
                return _provider.TryLoad<string>("CurrentMovementTicket", Defaults.Pms.ServerSettings.CurrentMovementTicket);
            }
        }

        public Decimal LastUpdateId
        {
            get
            {
                return _provider.TryLoad<decimal>("LastUpdateId", Defaults.Pms.ServerSettings.LastUpdateId);
            }
        }

        public int ProcessTimeoutMS
        {
            get
            {
                return _provider.TryLoad<int>("ProcessTimeoutMS", Defaults.Pms.ServerSettings.ProcessTimeoutMS);
            }        
        }

        /// <summary>
        /// A constant; nothing is read from the store.
        /// </summary>
        public string UpdateFolderName
        {
            get
            {
                return "AlriRixUpdates";
            }        
        }
        /// <summary>
        /// True when either rates or rooms are managed by room type; each read queries both
        /// settings.
        /// </summary>
        public bool UsesRoomTypes
        {
            get
            {
                return this.RateManagementType == ManagementType.ByRoomType ||
                        this.RoomManagementType == ManagementType.ByRoomType;
            }
        }

        /// <summary>
        /// Combines the same two management types through DbHelper on every read.
        /// </summary>
        public int Scenario
        {
            get
            {
                return DbHelper.DetermineScenario(this.RoomManagementType, this.RateManagementType);
            }
        }

        /// <summary>
        /// False unless stored; read-only here.
        /// </summary>
        public bool DataImported
        {
            get
            {
                return _provider.TryLoad<bool>("DataImported", false);
            }
        }

        /// <summary>
        /// Read through _pure with the text "not set" as the fallback, which callers see as a
        /// normal value.
        /// </summary>
        public string ClientVersion
        {
            get
            {
                return _pure.TryLoad<string>("ClientVersion", "not set");
            }
            set
            {
                _pure.Update("ClientVersion", value);
            }
        }

        #endregion //internal settings

        #region Occupancy Map settings and colors

        /// <summary>
        /// Null or empty stored text both return "". The getter uses the MetaAttribute lookup that
        /// takes no token, while the setter passes _token.
        /// </summary>
        public string OccMapShowRatesColor
        {
            get
            {
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.ServerSettings, "OccMapShowRatesColor");
                if (attr != null && !string.IsNullOrEmpty(attr.StringValue))
                {
                    return attr.StringValue;
                }
                return ""; //no value
            }
            set
            {
                MetaAttribute.SetOrCreate(_token, MetaCategory.ServerSettings, "OccMapShowRatesColor", value);
            }
        }

        /// <summary>
        /// The occupancy-map switches below use _pure with per-key fallbacks. The fallback is true
        /// for colour band, checked-in and payment status, people, amounts and phones, and false
        /// for sorting, codes, other name, company, address and e-mail.
        /// </summary>
        public bool OccMapSortRoomsByType
        {
            get
            {
                return _pure.LoadInitialBool("OccMapSortRoomsByType", false);
            }
            set
            {
                _pure.Update("OccMapSortRoomsByType", value);
            }
        }

        public bool OccMapShowColorBand
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowColorBand", true);
            }
            set
            {
                _pure.Update("OccMapShowColorBand", value);
            }
        }

        public bool OccMapSortRoomsByCode
        {
            get
            {
                return _pure.LoadInitialBool("OccMapSortRoomsByCode", false);
            }
            set
            {
                _pure.Update("OccMapSortRoomsByCode", value);
            }
        }

        public bool ShowRoomsCodeAndName
        {
            get
            {
                return _pure.LoadInitialBool("ShowRoomsCodeAndName", false);
            }
            set
            {
                _pure.Update("ShowRoomsCodeAndName", value);
            }
        }


        public bool OccMapShowRoomsByCode
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowRoomsByCode", false);
            }
            set
            {
                _pure.Update("OccMapShowRoomsByCode", value);
            }
        }

        public bool OccMapShowCheckedInStatus
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowCheckedInStatus", true);
            }
            set
            {
                _pure.Update("OccMapShowCheckedInStatus", value);
            }
        }

        public bool OccMapShowPaymentStatus
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowPaymentStatus", true);
            }
            set
            {
                _pure.Update("OccMapShowPaymentStatus", value);
            }
        }

        public bool OccMapShowNumPeople
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowNumPeople", true);
            }
            set
            {
                _pure.Update("OccMapShowNumPeople", value);
            }
        }

        public bool OccMapShowAmountPaid
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowAmountPaid", true);
            }
            set
            {
                _pure.Update("OccMapShowAmountPaid", value);
            }
        }

        public bool OccMapShowAmountDue
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowAmountDue", true);
            }
            set
            {
                _pure.Update("OccMapShowAmountDue", value);
            }
        }

        public bool OccMapShowOtherName
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowOtherName", false);
            }
            set
            {
                _pure.Update("OccMapShowOtherName", value);
            }
        }

        public bool OccMapShowCompany
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowCompany", false);
            }
            set
            {
                _pure.Update("OccMapShowCompany", value);
            }
        }

        public bool OccMapShowAddress
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowAddress", false);
            }
            set
            {
                _pure.Update("OccMapShowAddress", value);
            }
        }

        public bool OccMapShowWorkPhone
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowWorkPhone", true);
            }
            set
            {
                _pure.Update("OccMapShowWorkPhone", value);
            }
        }

        public bool OccMapShowHomePhone
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowHomePhone", true);
            }
            set
            {
                _pure.Update("OccMapShowHomePhone", value);
            }
        }

        public bool OccMapShowCellPhone
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowCellPhone", true);
            }
            set
            {
                _pure.Update("OccMapShowCellPhone", value);
            }
        }

        public bool OccMapShowEmail
        {
            get
            {
                return _pure.LoadInitialBool("OccMapShowEmail", false);
            }
            set
            {
                _pure.Update("OccMapShowEmail", value);
            }
        }

        /// <summary>
        /// Stored under "OccRefreshRate"; 0 when not stored.
        /// </summary>
        public int ListRefreshRate
        {
            get
            {
                return _pure.LoadInitialInt("OccRefreshRate", 0);
            }
            set
            {
                _pure.Update("OccRefreshRate", value);
            }
        }

        public bool MaskPhoneNumbers
        {
            get
            {
                return _pure.LoadInitialBool("MaskPhoneNumbers", false);
            }
            set
            {
                _pure.Update("MaskPhoneNumbers", value);
            }
        }

        public bool RepSettingUseOutOfService
        {
            get
            {
                return _pure.LoadInitialBool("RepSettingUseOutOfService", true);
            }
            set
            {
                _pure.Update("RepSettingUseOutOfService", value);
            }
        }

        /// <summary>
        /// Falls back to 1 when not stored.
        /// </summary>
        public int RepSettingChangeSheets
        {
            get
            {
                return _pure.LoadInitialInt("RepSettingChangeSheets", 1);
            }
            set
            {
                _pure.Update("RepSettingChangeSheets", value);
            }
        }

        /// <summary>
        /// Column width falls back to 52 and row height to -1 when not stored.
        /// </summary>
        public int OccMapColumnWidth
        {
            get
            {
                return _pure.LoadInitialInt("OccMapColumnWidth", 52);
            }
            set
            {
                _pure.Update("OccMapColumnWidth", value);
            }
        }

        public int OccMapRowHeight
        {
            get
            {
                return _pure.LoadInitialInt("OccMapRowHeight", -1);
            }
            set
            {
                _pure.Update("OccMapRowHeight", value);
            }
        }

        /// <summary>
        /// Stored as a member name. Enum.IsDefined with a string matches names exactly, so a value
        /// with different casing or a number falls back to RoomName, as does null.
        /// </summary>
        public RoomSortBy RepSettingSortRoomsBy
        {
            get
            {
                string value = _pure.LoadInitialString("RepSettingSortRoomsBy", RoomSortBy.RoomName.ToString());
                if (value != null && Enum.IsDefined(typeof(RoomSortBy), value))
                    return (RoomSortBy)Enum.Parse(typeof(RoomSortBy), value);
                else
                    return RoomSortBy.RoomName;
            }
            set
            {
                _pure.Update("RepSettingSortRoomsBy", value.ToString());
            }
        }

        /// <summary>
        /// Colours here are packed ARGB integers. Example: the default (247, 243, 231) with alpha
        /// 255 gives a negative int, because alpha 255 sets the top bit.
        /// </summary>
        public int OccMapDefaultColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapDefaultColor", Colors.ReservationDefaultBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapDefaultColor", value);
            }
        }

        public int OccMapDefaultFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapDefaultFocusColor", Colors.ReservationDefaultFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapDefaultFocusColor", value);
            }
        }

        /// <summary>
        /// This pair is what the built-in "Flagged" entry of OccMapFlags uses when no flag list is
        /// stored.
        /// </summary>
        public int OccMapFlaggedColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapFlaggedColor", Colors.ReservationFlaggedBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapFlaggedColor", value);
            }
        }

        public int OccMapFlaggedFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapFlaggedFocusColor", Colors.ReservationFlaggedFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapFlaggedFocusColor", value);
            }
        }

        /// <summary>
        /// Creates and saves a new PropertySettings attribute holding the colour's ARGB in
        /// NumberValueInt with its switch off. It does not check for an existing one; the colour
        /// getters call it only after Get returned null.
        /// </summary>
        private void GenerateColorMA(string name, Color color)
        {
            MetaAttribute ma = MetaAttribute.New(_token);
            ma.Name = name;
            ma.Category = MetaCategory.PropertySettings.ToString();
            ma.BoolValue = false;
            ma.NumberValueInt = color.ToArgb();
            ma.Save();
        }

        /// <summary>
        /// Each switch/colour pair below shares one PropertySettings attribute: BoolValue is the
        /// switch and NumberValueInt the colour. The result is cached on first read. This switch
        /// alone also requires non-empty StringValue to count as on.
        /// </summary>
        public bool OccMapWeekendColorActive
        {
            get
            {
                if (_occMapWeekendColorActive.HasValue)
                    return _occMapWeekendColorActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWeekendColor");
                _occMapWeekendColorActive = attr != null && !string.IsNullOrEmpty(attr.StringValue) && attr.BoolValue;
                return _occMapWeekendColorActive.Value;
            }
            set
            {
                if (value)
                {
                    // Creates the attribute if needed and updates the cache; the cached colour is
                    // left as it was.
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapWeekendColor", true);
                    _occMapWeekendColorActive = true;
                }
                else
                {
                    // Turning off only clears the bool on an existing attribute; nothing is
                    // created when none exists.
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWeekendColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapWeekendColorActive = false;
                }
            }
        }

        /// <summary>
        /// Cached after the first successful read. With no attribute, a default one is created with
        /// the switch off and the default returned without caching, so the next read loads the new
        /// attribute.
        /// </summary>
        public Color OccMapWeekendColor
        {
            get
            {
                if (_weekendColor.HasValue)
                    return _weekendColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWeekendColor");
                if (attr == null)
                {
                    GenerateColorMA("OccMapWeekendColor", Colors.Weekend);
                    return Colors.Weekend;
                }
                // The one-int FromArgb takes alpha from the high byte, so a stored ToArgb value
                // round-trips, including the weekend colour's alpha 128.
                _weekendColor = Color.FromArgb(attr.NumberValueInt);
                return _weekendColor.Value;
            }
            set
            {
                // A colour is only saved while the switch is on. With it off, the call clears the
                // switch again and neither the store nor the cached colour gets the new value.
                if (OccMapWeekendColorActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapWeekendColor", value.ToArgb());
                    _weekendColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWeekendColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Same shared-attribute pattern as the weekend pair, without the StringValue check; on
        /// only when the attribute exists with BoolValue true.
        /// </summary>
        public bool OccMapPackageActive
        {
            get
            {
                if (_occMapPackageActive.HasValue)
                    return _occMapPackageActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapPackageColor");
                _occMapPackageActive = attr != null && attr.BoolValue;
                return _occMapPackageActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapPackageColor", true);
                    _occMapPackageActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapPackageColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapPackageActive = false;
                }
            }
        }

        /// <summary>
        /// Creates the attribute with the package default and the switch off when absent; otherwise
        /// reads and caches the stored colour.
        /// </summary>
        public Color OccMapPackageColor
        {
            get
            {
                if (_packageColor.HasValue)
                    return _packageColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapPackageColor");
                if (attr == null)
                {
                    GenerateColorMA("OccMapPackageColor", Colors.Package);
                    return Colors.Package;
                }
                _packageColor = Color.FromArgb(attr.NumberValueInt);
                return _packageColor.Value;
            }
            set
            {
                // As with the weekend colour, a new colour is dropped unless the switch is on.
                if (OccMapPackageActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapPackageColor", value.ToArgb());
                    _packageColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapPackageColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Both the BEW source switch and its colour use the OccMapSourceBEWActive attribute. The
        /// same holds for the EVDARIA pair below.
        /// </summary>
        public bool OccMapSourceBEWActive
        {
            get
            {
                // Cached after the first read; false when the attribute is missing or its bool is
                // false.
                if (_occMapSourceBEWActive.HasValue)
                    return _occMapSourceBEWActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceBEWActive");
                _occMapSourceBEWActive = attr != null && attr.BoolValue;
                return _occMapSourceBEWActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapSourceBEWActive", true);
                    _occMapSourceBEWActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceBEWActive");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapSourceBEWActive = false;
                }
            }
        }

        public Color OccMapSourceBEWColor
        {
            get
            {
                if (_occMapSourceBEWColor.HasValue)
                    return _occMapSourceBEWColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceBEWActive");
                if (attr == null)
                {
                    // The default colour is saved under the switch's attribute name with its bool
                    // false, so the switch then reads as off.
                    GenerateColorMA("OccMapSourceBEWActive", Colors.ResBEWSource);
                    return Colors.ResBEWSource;
                }
                _occMapSourceBEWColor = Color.FromArgb(attr.NumberValueInt);
                return _occMapSourceBEWColor.Value;
            }
            set
            {
                // The colour write targets the same attribute as the switch, and is skipped unless
                // the switch is on.
                if (OccMapSourceBEWActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapSourceBEWActive", value.ToArgb());
                    _occMapSourceBEWColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceBEWActive");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        public bool OccMapSourceEVDARIAActive
        {
            get
            {
                // Same pattern as the BEW switch, on the OccMapSourceEVDARIAActive attribute.
                if (_occMapSourceEVDARIAActive.HasValue)
                    return _occMapSourceEVDARIAActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive");
                _occMapSourceEVDARIAActive = attr != null && attr.BoolValue;
                return _occMapSourceEVDARIAActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive", true);
                    _occMapSourceEVDARIAActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapSourceEVDARIAActive = false;
                }
            }
        }

        public Color OccMapSourceEVDARIAColor
        {
            get
            {
                if (_occMapSourceEVDARIAColor.HasValue)
                    return _occMapSourceEVDARIAColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive");
                if (attr == null)
                {
                    // Creating the default here leaves the EVDARIA switch off for later reads.
                    GenerateColorMA("OccMapSourceEVDARIAActive", Colors.ResEVDARIASource);
                    return Colors.ResEVDARIASource;
                }
                _occMapSourceEVDARIAColor = Color.FromArgb(attr.NumberValueInt);
                return _occMapSourceEVDARIAColor.Value;
            }
            set
            {
                if (OccMapSourceEVDARIAActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive", value.ToArgb());
                    _occMapSourceEVDARIAColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapSourceEVDARIAActive");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        public bool OccMapWaitListActive
        {
            get
            {
                // Wait-list switch and colour share the OccMapWaitListColor attribute.
                if (_occMapWaitListActive.HasValue)
                    return _occMapWaitListActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWaitListColor");
                _occMapWaitListActive = attr != null && attr.BoolValue;
                return _occMapWaitListActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapWaitListColor", true);
                    _occMapWaitListActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWaitListColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapWaitListActive = false;
                }
            }
        }

        public Color OccMapWaitListColor
        {
            get
            {
                if (_waitListColor.HasValue)
                    return _waitListColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWaitListColor");
                if (attr == null)
                {
                    // The wait-list default is the same RGB as the paid background.
                    GenerateColorMA("OccMapWaitListColor", Colors.WaitList);
                    return Colors.WaitList;
                }
                _waitListColor = Color.FromArgb(attr.NumberValueInt);
                return _waitListColor.Value;
            }
            set
            {
                if (OccMapWaitListActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapWaitListColor", value.ToArgb());
                    _waitListColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapWaitListColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        public bool OccMapDirtyRoomActive
        {
            get
            {
                // Dirty-room switch and colour share the OccMapDirtyRoomColor attribute.
                if (_occMapDirtyRoomActive.HasValue)
                    return _occMapDirtyRoomActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapDirtyRoomColor");
                _occMapDirtyRoomActive = attr != null && attr.BoolValue;
                return _occMapDirtyRoomActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapDirtyRoomColor", true);
                    _occMapDirtyRoomActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapDirtyRoomColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapDirtyRoomActive = false;
                }
            }
        }

        public Color OccMapDirtyRoomColor
        {
            get
            {
                if (_dirtyRoomColor.HasValue)
                    return _dirtyRoomColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapDirtyRoomColor");
                if (attr == null)
                {
                    // Defaults to the unpaid background colour.
                    GenerateColorMA("OccMapDirtyRoomColor", Colors.ReservationUnpaidBackground);
                    return Colors.ReservationUnpaidBackground;
                }
                _dirtyRoomColor = Color.FromArgb(attr.NumberValueInt);
                return _dirtyRoomColor.Value;
            }
            set
            {
                if (OccMapDirtyRoomActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapDirtyRoomColor", value.ToArgb());
                    _dirtyRoomColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapDirtyRoomColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        public bool OccMapMinStayActive
        {
            get
            {
                // Min-stay switch and colour share the OccMapMinStayColor attribute; the day count
                // has its own attribute.
                if (_occMapMinStayActive.HasValue)
                    return _occMapMinStayActive.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayColor");
                _occMapMinStayActive = attr != null && attr.BoolValue;
                return _occMapMinStayActive.Value;
            }
            set
            {
                if (value)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapMinStayColor", true);
                    _occMapMinStayActive = true;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                    _occMapMinStayActive = false;
                }
            }
        }

        public Color OccMapMinStayColor
        {
            get
            {
                if (_minStayColor.HasValue)
                    return _minStayColor.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayColor");
                if (attr == null)
                {
                    GenerateColorMA("OccMapMinStayColor", Colors.MinStay);
                    return Colors.MinStay;
                }
                _minStayColor = Color.FromArgb(attr.NumberValueInt);
                return _minStayColor.Value;
            }
            set
            {
                if (OccMapMinStayActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapMinStayColor", value.ToArgb());
                    _minStayColor = value;
                }
                else
                {
                    MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayColor");
                    if (attr != null)
                    {
                        attr.BoolValue = false;
                        attr.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to 3 when absent, without caching or creating anything, so later reads query
        /// again.
        /// </summary>
        public int OccMapMinStayDays
        {
            get
            {
                if (_minStayDays.HasValue)
                    return _minStayDays.Value;
                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapMinStayDays");
                if (attr == null)
                {
                    return 3; //default
                }
                _minStayDays = attr.NumberValueInt;
                return _minStayDays.Value;
            }
            set
            {
                // The day count is saved only while the min-stay switch is on; otherwise the value
                // is ignored and the cache keeps its old value.
                if (OccMapMinStayActive)
                {
                    MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapMinStayDays", value);
                    _minStayDays = value;
                }
            }
        }

        /// <summary>
        /// Per-instance caches for the switch/colour properties above: null means not read yet.
        /// Setters update them, but Refresh never clears them.
        /// </summary>
        private bool? _occMapWeekendColorActive;
        private Color? _weekendColor;
        private bool? _occMapPackageActive;
        private Color? _packageColor;
        private bool? _occMapSourceBEWActive;
        private Color? _occMapSourceBEWColor;
        private bool? _occMapSourceEVDARIAActive;
        private Color? _occMapSourceEVDARIAColor;
        private bool? _occMapWaitListActive;
        private Color? _waitListColor;
        private bool? _occMapDirtyRoomActive;
        private Color? _dirtyRoomColor;
        private bool? _occMapMinStayActive;
        private Color? _minStayColor;
        private int? _minStayDays;

        /// <summary>
        /// Cached flag map; null until OccMapFlags is first read or set.
        /// </summary>
        private Dictionary<string, OccMapFlagInfo> _occMapFlags = null;
        /// <summary>
        /// Flags are stored as one XML-serialised List of OccMapFlagInfo in the OccMapFlags
        /// attribute and exposed as a dictionary keyed by FlaggedID.
        /// </summary>
        public Dictionary<string, OccMapFlagInfo> OccMapFlags
        {
            get
            {
                // Returns the same dictionary instance every time, so edits a caller makes to it
                // are visible here but are not stored until the setter is called.
                if (_occMapFlags != null)
                    return _occMapFlags;

                MetaAttribute attr = MetaAttribute.Get(MetaCategory.PropertySettings, "OccMapFlags");
                List<OccMapFlagInfo> list;
                // With nothing stored, one default entry keyed "Flagged" is built from the flagged
                // colour pair. It is cached but not written to the store.
                if (attr == null)
                {
                    list = new List<OccMapFlagInfo>();
                    list.Add(new OccMapFlagInfo
                    {
                        ArgbColor = this.OccMapFlaggedColor,
                        ArgbColorFocused = this.OccMapFlaggedFocusColor,
                        FlaggedID = "Flagged",
                        FlagName = "Default Flag"
                    });
                }
                else
                {
                    // XmlSerializer.Deserialize reports malformed XML as
                    // InvalidOperationException, which propagates and leaves the cache null.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<OccMapFlagInfo>));
                    //Load the object from the string value
                    using (StringReader reader = new StringReader(attr.StringValue))
                    {
                        list = (List<OccMapFlagInfo>)xmlSerializer.Deserialize(reader);
                    }
                }
                
                _occMapFlags = new Dictionary<string, OccMapFlagInfo>();
                foreach (OccMapFlagInfo item in list)
                {
                    // Dictionary.Add throws ArgumentException on a repeated FlaggedID and
                    // ArgumentNullException on a null one; the cache then holds the entries added
                    // so far.
                    _occMapFlags.Add(item.FlaggedID, item);
                }
                return _occMapFlags;
            }
            set
            {
                // Only the values are saved; the keys are rebuilt from each item's FlaggedID on
                // the next load, so a key that differs from its item's ID is not kept.
                List<OccMapFlagInfo> list = new List<OccMapFlagInfo>();
                foreach (OccMapFlagInfo item in value.Values)
                {
                    list.Add(item);
                }

                //store the dictionary to backing store
                using (StringWriter writer = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<OccMapFlagInfo>));
                    // Writes compact XML with no declaration, which is what the getter
                    // deserialises.
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = false;
                    settings.NewLineOnAttributes = false;
                    settings.CloseOutput = true;
                    settings.OmitXmlDeclaration = true;
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
                    {
                        if (xmlWriter != null)
                        {
                            serializer.Serialize(xmlWriter, list);
                        }
                        // The serialised list is saved before the cache is updated; the cache
                        // keeps the caller's dictionary itself, not a copy.
                        MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "OccMapFlags", writer.ToString());
                        _occMapFlags = value;
                    }
                }
            }
        }
        #endregion

        #region Special Events

        /// <summary>
        /// Created on first use by AnalizeEvents.
        /// </summary>
        private SpecialEventAnalizer _events;

        /// <summary>
        /// The analyser is built for this instance's token on first read. Setting null makes the
        /// next read build a new one.
        /// </summary>
        public SpecialEventAnalizer AnalizeEvents
        {
            get
            {
                if (_events == null)
                    _events = new SpecialEventAnalizer(_token);
                return _events;
            }
            set
            {
                _events = value;
            }
        }

        /// <summary>
        /// Auth colours are packed ARGB through _pure, with the Colors auth pair as fallback.
        /// </summary>
        public int OccMapAuthColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapAuthColor", Colors.ReservationAuthColor.ToArgb());
            }
            set
            {
                _pure.Update("OccMapAuthColor", value);
            }
        }

        public int OccMapAuthFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapAuthFocusColor", Colors.ReservationAuthFocusColor.ToArgb());
            }
            set
            {
                _pure.Update("OccMapAuthFocusColor", value);
            }
        }


        #endregion //special events

        #region Reservation color settings (see Colors static class above for default values)

        /// <summary>
        /// The reservation colour settings below follow the same _pure pattern with Colors
        /// fallbacks. Some keys differ from the property names and must be kept as they are so
        /// stored values still load.
        /// </summary>
        public int OccMapPaidColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapPaidColor", Colors.ReservationPaidBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapPaidColor", value);
            }
        }

        public int OccMapPaidFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapPaidFocusColor", Colors.ReservationPaidFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapPaidFocusColor", value);
            }
        }

        public int OccMapPartiallyPaidColor
        {
            get
            {
                // Partially paid colours are stored under OccMapPartialColor and
                // OccMapPartialFocusColor.
                return _pure.LoadInitialInt("OccMapPartialColor", Colors.ReservationPartiallyPaidBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapPartialColor", value);
            }
        }

        public int OccMapPartiallyPaidFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapPartialFocusColor", Colors.ReservationPartiallyPaidFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapPartialFocusColor", value);
            }
        }

        public int OccMapCreditCardHoldColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapCreditCardHoldColor", Colors.ReservationCreditCardHoldBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapCreditCardHoldColor", value);
            }
        }

        public int OccMapCreditCardHoldFocusColor
        {
            get
            {
                // The credit-card hold focus colour is stored under the
                // OccMapPaidCreditCardHoldColor key.
                return _pure.LoadInitialInt("OccMapPaidCreditCardHoldColor", Colors.ReservationCreditCardHoldFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapPaidCreditCardHoldColor", value);
            }
        }

        public int OccMapUnpaidColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapUnpaidColor", Colors.ReservationUnpaidBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapUnpaidColor", value);
            }
        }

        public int OccMapUnpaidFocusColor
        {
            get
            {
                return _pure.LoadInitialInt("OccMapUnpaidFocusColor", Colors.ReservationUnpaidFocusBackground.ToArgb());
            }
            set
            {
                _pure.Update("OccMapUnpaidFocusColor", value);
            }
        }

        #endregion //color settings

        #region External integrations

        /// <summary>
        /// Load throws SettingNotFoundException when the value is absent, which is turned into "";
        /// any other exception propagates.
        /// </summary>
        public string InstanceID
        {
            get
            {
                try
                {
                    return _provider.Load("InstanceID");
                }
                catch (SettingNotFoundException)
                {
                    return "";
                }
            }
        }

        #endregion
    }
}
