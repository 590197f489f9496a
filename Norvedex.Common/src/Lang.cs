/*
 * Keeps a process-wide list of supported languages, each paired with its specific CultureInfo, and
 * hands out localized strings from ResourceManagers in one registered assembly. Initialize must be
 * called first to set that assembly and add languages; an en-US entry is created the first time
 * the list is read, so it always comes first. GetResourceManager caches one manager per resource
 * base name. LocalizeControls, GetString and LocalizeString all build on that cache, and lookups
 * match the current thread's culture name against the list.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data.SqlClient;
using System.Data;

namespace Norvedex.Common {
    public class Lang {

        public Language Language {
            get {
                return _language;
            }
        }
        public System.Globalization.CultureInfo Culture {
            get {
                return _culture;
            }
        }

        /// <summary>
        /// CreateSpecificCulture turns the code into a full culture, for example "fr-FR", which
        /// also carries the number and date formats.
        /// </summary>
        private Lang(Language language) {
            _language = language;
            _culture = System.Globalization.CultureInfo.CreateSpecificCulture(language.Code);
        }

        /// <summary>
        /// Each enum member name must be one of the names in Language.Languages, such as
        /// "EnglishUS", or the Language constructor throws ArgumentOutOfRangeException.
        /// </summary>
        public static void Initialize(Assembly resourceAssembly, System.Type languages)  // uses Enum
        {
            _resourceAssembly = resourceAssembly;
            // Entries are appended to whatever list already exists, so the default en-US entry
            // stays first and a second Initialize call adds the languages again.
            foreach (string language in Enum.GetNames(languages)) {
                Enum l = (Enum)Enum.Parse(languages, language);
                SupportedLanguages.Add(new Lang(new Language(l)));
            }
        }

        public static void Initialize(Assembly resourceAssembly, Language[] languages)  // explicitly passed
        {
            _resourceAssembly = resourceAssembly;
            foreach (Language language in languages)
                SupportedLanguages.Add(new Lang(language));
        }

        private static ArrayList SupportedLanguages {
            get {
                // Created on first read with en-US only, which is also all there is when
                // Initialize is never called.
                if (_supportedLanguages == null) {
                    _supportedLanguages = new ArrayList();
                    _supportedLanguages.Add(new Lang(new Language("en-US")));
                }
                return _supportedLanguages;
            }
        }

        /// <summary>
        /// Needs an exact name match with the thread culture, so "fr-CA" on the thread throws
        /// ArgumentException even when "fr-FR" is registered.
        /// </summary>
        public static Lang CurrentCulture {
            get {
                foreach (Lang language in SupportedLanguages) {
                    if (language.Language.Code == Thread.CurrentThread.CurrentCulture.Name) {
                        return language;
                    }
                }
                throw new ArgumentException("Cannot find descriptor for culture '" + Thread.CurrentThread.CurrentCulture.Name + "'.");
            }
        }

        /// <summary>
        /// Compares codes only, so any Language with a registered code finds its culture; the first
        /// match wins when a code was added twice.
        /// </summary>
        public static CultureInfo LookupCulture(Language language) {
            foreach (Lang lang in SupportedLanguages) {
                if (lang.Language.Code == language.Code) {
                    return lang.Culture;
                }
            }

            throw new ArgumentException("Language '" + language.ToString() + "' is not found in _supportedLanguages");
        }

        public static Language LookupLanguageByCode(string cultureCode) {
            // Does not check the list of supported languages; it only needs the code to be in
            // Language's own table.
            return new Language(cultureCode);
        }

        public static void SetLanguageDataSource(ListControl control, Language selectedItem) {
            Language[] languages = new Language[SupportedLanguages.Count];
            for (int i = 0; i < SupportedLanguages.Count; i++)
                languages[i] = ((Lang)SupportedLanguages[i]).Language;
            control.DataSource = languages;
            control.DataTextField = "Name";
            control.DataValueField = "Code";
            control.DataBind();
            // Index 0 is set first so that a selection stays in place if the value below finds no
            // matching item.
            control.SelectedIndex = 0;
            // Goes from the language's name back to its code, for example "Russian" to "ru-RU",
            // because list items are bound with Code as their value.
            control.SelectedValue = Language.LookupCode(selectedItem.Name);
        }

        /// <summary>
        /// The name is first expanded to the assembly's resource path, for example "Checkout" in an
        /// assembly named "Shop.Web" becomes "Shop.Web.Resources.Checkout", and one manager per
        /// expanded name is kept for the process lifetime.
        /// </summary>
        public static ResourceManager GetResourceManager(string baseName) {
            baseName = MakeResourceFileBaseName(baseName);
            // Check-then-add on a shared static Hashtable, done under a lock so two requests
            // racing on a new name cannot both reach Add.
            lock (_resourceManagers) {
                if (!_resourceManagers.Contains(baseName)) {
                    _resourceManagers.Add(
                        baseName,
                        new ResourceManager(
                            baseName,
                            _resourceAssembly
                        )
                    );
                    Log.DebugFormat("Creating resource manager {0}", baseName);
                }

                return (ResourceManager)_resourceManagers[baseName];
            }
        }

        public static void LocalizeControls(params WebControl[] controls) {
            // Uses the resource file named after the running page, so it needs an active
            // HttpContext.
            LocalizeControls(GetCurrentPageResourceFile(), controls);
        }

        /// <summary>
        /// Looks each control up by ClientID and writes any non-empty string into its Text
        /// property, or ErrorMessage for validators; a missing or empty resource leaves the control
        /// as it was.
        /// </summary>
        public static void LocalizeControls(string resourceFileName, params WebControl[] controls) {
            ResourceManager resourceManager = GetResourceManager(resourceFileName);

            foreach (WebControl control in controls) {
                string localizedText = null;
                bool parsed = false;
                // For user-control files the ClientID prefix is dropped, so "ctl1_btnSave" is
                // looked up as "btnSave"; if the underscore is first, last or missing, the whole
                // ClientID is used.
                if (!String.IsNullOrEmpty(resourceFileName) && resourceFileName.StartsWith("UC_")) {
                    //this is a user control. Strip the id of the first part
                    //before reading the localized resources
                    int firstUnderscorePosition = control.ClientID.IndexOf('_');
                    if (firstUnderscorePosition > 0 && firstUnderscorePosition < control.ClientID.Length - 1) {
                        localizedText = resourceManager.GetString(control.ClientID.Substring(control.ClientID.IndexOf('_') + 1));
                        parsed = true;
                    }
                }
                if (!parsed)
                    localizedText = resourceManager.GetString(control.ClientID);
                if (!String.IsNullOrEmpty(localizedText)) {
                    // The property is set through reflection by name, so the value goes to the
                    // property GetDefaultPropertyName picks for that control type.
                    control.GetType().InvokeMember(GetDefaultPropertyName(control), BindingFlags.SetProperty, null, control, new object[] { localizedText });
                }
            }
        }

        private static string GetDefaultPropertyName(WebControl control) {
            if(control is BaseValidator)
                return "ErrorMessage";
            else
                return "Text";
        }

        public static string GetString(string resourceName, string key) {
            return GetResourceManager(resourceName).GetString(key);
        }

        /// <summary>
        /// The enum's type name selects the resource file and the member name is the key, so a
        /// member Welcome of an enum Messages reads key "Welcome" from "Messages".
        /// </summary>
        public static string GetString(Enum key) {
            return Lang.GetString(key.GetType().Name, key.ToString());
        }
        public static string GetStringFormat(Enum key, params object[] parameters) {
            // The resource text is the format string, so its placeholders must match the
            // parameters given or string.Format throws.
            return string.Format(Lang.GetString(key), parameters);
        }
        public static string GetStringIf(bool condition, Enum key, string alternativeMessage) {
            if (condition)
                return GetString(key);
            else
                return alternativeMessage;
        }

        /// <summary>
        /// The caller's string is replaced only when a non-en-US culture has a non-empty resource,
        /// so the original text serves as the fallback.
        /// </summary>
        public static void LocalizeString(string resourceName, string key, ref string stringToLocalize) {
            // Do not attempt to localize on US English ( retain the original langauge)
            if (!Thread.CurrentThread.CurrentCulture.Name.Equals("en-US")) {
                string localizedText = GetString(resourceName, key);
                if (!String.IsNullOrEmpty(localizedText))
                    stringToLocalize = localizedText;
            }
        }

        private static ArrayList _supportedLanguages = null;
        private static Hashtable _resourceManagers = new Hashtable();

        private static string GetCurrentPageResourceFile() {
            // Slashes are removed and not replaced, so "/account/login.aspx" becomes
            // "accountlogin.aspx" and then "accountlogin" below.
            string resourceFileName = HttpContext.Current.Request.CurrentExecutionFilePath.Replace("/", "");
            int firstDotPosition = resourceFileName.IndexOf(".");
            if (firstDotPosition > 0) {
                resourceFileName = resourceFileName.Substring(0, firstDotPosition);
            }
            return resourceFileName;
        }

        private static string MakeResourceFileBaseName(string resourceFileName) {
            if (_resourceAssembly == null)
                throw new NullReferenceException("Lang has not been initialized with a valid assembly.");
            // Only the simple assembly name before the first comma is kept, dropping version,
            // culture and key from the full name.
            string resourceBaseNamespace = _resourceAssembly.FullName;
            int commaPos = resourceBaseNamespace.IndexOf(",");
            if (commaPos > 0)
                resourceBaseNamespace = resourceBaseNamespace.Substring(0, commaPos);
            return resourceBaseNamespace + ".Resources." + resourceFileName;
        }

        private static Assembly _resourceAssembly;
        private Language _language;
        private System.Globalization.CultureInfo _culture;
    }

    /// <summary>
    /// Mock object, intended to be replaced per project.
    /// </summary>
    public class Language {
        /// <summary>
        /// List supported languages in english
        /// </summary>
        public static System.Collections.ArrayList Languages =
            new ArrayList(new string[] {
                "EnglishUS",
                "Russian",
                "Italian",
                "French",
                "Spanish",
                "German"
            });
        /// <summary>
        /// List supported languages in RFC1766 standard
        /// </summary>
        private static ArrayList RFC1766CultureCodes =
            new ArrayList(new string[] {
                "en-US",
                "ru-RU",
                "it-IT",
                "fr-FR",
                "es-ES",
                "de-DE"
            });

        public string Name {
            get {
                return _name;
            }
        }
        public string Code {
            get {
                return _code;
            }
        }
        /// <summary>
        /// The code must be one of the codes in RFC1766CultureCodes; any other code, including
        /// null, ends with ArgumentOutOfRangeException.
        /// </summary>
        public Language(string cultureCode) {
            _code = cultureCode;
            // catch a null culture exception
            try {
                _name = LookupName(cultureCode);
            }
            catch {
                throw new System.ArgumentOutOfRangeException(
                    "The culture code specified is not a supported language."
                );
            }
        }
        /// <summary>
        /// Uses the enum member's name as the language name, so it must match an entry in Languages
        /// exactly, for example "French".
        /// </summary>
        public Language(System.Enum languageEnum) {
            _name = languageEnum.ToString();
            // catch a null code
            try {
                _code = LookupCode(_name);
            }
            catch {
                throw new System.ArgumentOutOfRangeException(
                    "The language name specified is not a supported language."
                );
            }
        }
        /// <summary>
        /// The two lists are matched by index, so the name at position 3 maps to the code at
        /// position 3; an unknown name gives index -1 and the ArrayList indexer throws.
        /// </summary>
        public static string LookupCode(string languageName) {
            return (string)RFC1766CultureCodes[Languages.IndexOf(languageName)];
        }
        public static string LookupName(string cultureCode) {
            return (string)Languages[RFC1766CultureCodes.IndexOf(cultureCode)];
        }
        private string _name;
        private string _code;
    }
}
