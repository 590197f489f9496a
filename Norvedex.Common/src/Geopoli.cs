/*
 * Builds in-memory reference tables from literal values: countries with their regions, and display
 * names mapped to UTC offsets in hours. It also offers lookups over these tables that ignore case.
 * The Countries getter builds the country table once. It creates each Country through
 * Country.Load, which stores it under its exact name. It then attaches regions through State.Load,
 * which finds the country by that same name and calls Country.LoadState to enter the region into
 * the country's name index and abbreviation index. The Find methods first resolve a country,
 * falling back to USA for null or unmatched names, and then search that country's regions by name
 * or by abbreviation. The two string-returning wrappers turn misses and exceptions into empty
 * strings. All tables live in static fields shared process-wide, and the getters hand out the live
 * dictionaries, so any change to them is seen by every later lookup.
 */
namespace Norvedex.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static, so all data lives in the lazily filled static fields below and there is no instance
    /// to create. Each getter fills its table on first read and returns the same object afterwards.
    /// </summary>
    public static class Geopoli
    {
        /// <summary>
        /// Postal-code style chosen by Country.ZipCodeType.
        /// </summary>
        public enum ZipCodeFormat
        {
            /// <summary>
            /// Returned only for a country whose stored name is exactly "USA". Every Find method
            /// falls back to that country for a null or unmatched name, so a caller that then reads
            /// ZipCodeType gets this value.
            /// </summary>
            USA,
            Canada,
            Other
        }

        /// <summary>
        /// A region or state within a Country. Instances are created only inside this class,
        /// through Load, LoadEmpty and Custom.
        /// </summary>
        public class State
        {
            /// <summary>
            /// Set once by the constructor and never changed. Values are taken as passed and may be
            /// negative, e.g. -1 for Custom and -90000 for Nunavut.
            /// </summary>
            private int _id;
            /// <summary>
            /// May be the empty string. Country.LoadState indexes the state under this value even
            /// when it is "", so empty abbreviations compete for a single key.
            /// </summary>
            private string _abbreviation;
            /// <summary>
            /// Also the key under which Country.LoadState stores the state in States, so it must be
            /// unique within one country. Only SetCustomName changes it after construction, and it
            /// changes only the Custom instance, which is in no dictionary, so no key goes stale.
            /// </summary>
            private string _name;
            /// <summary>
            /// Back-reference to the owning country, fixed at construction. Load passes the same
            /// Country object whose indexes then receive this state.
            /// </summary>
            private Country _country;
            /// <summary>
            /// Backing field for Custom. It stays null until Custom is first read and then holds
            /// the one shared instance for the life of the process.
            /// </summary>
            private static State _customState;

            public int ID
            {
                get
                {
                    return this._id;
                }
            }

            public string Abbreviation
            {
                get
                {
                    return this._abbreviation;
                }
            }

            public string Name
            {
                get
                {
                    return this._name;
                }
            }

            /// <summary>
            /// For Custom this is the USA country, yet that country's indexes do not contain
            /// Custom, so Country.States.ContainsValue(Custom) is false even though Custom.Country
            /// is USA.
            /// </summary>
            public Country Country
            {
                get
                {
                    return this._country;
                }
            }

            /// <summary>
            /// Created on first access and shared by every caller. It belongs to the USA country
            /// but is never added to that country's States or StatesByAbbreviation, so no lookup
            /// will return it.
            /// </summary>
            public static State Custom
            {
                get
                {
                    // Lazy creation with a null check. Reading Geopoli.Countries on the next line
                    // builds the whole country table if nothing has read it yet, so the first
                    // Custom access also pays for that build. The indexer throws
                    // KeyNotFoundException if no "USA" key exists.
                    if (_customState == null)
                    {
                        // Arguments follow the constructor order: id, then name, then
                        // abbreviation, then country. So Name is "Custom" and Abbreviation is
                        // "XX".
                        _customState = new State(-1, "Custom", "XX", Geopoli.Countries["USA"]);
                    }
                    return _customState;
                }
            }

            /// <summary>
            /// Private, and it does no checks. A null name passes through here but makes
            /// Country.LoadState throw, because SortedDictionary rejects a null key. A null
            /// abbreviation is likewise rejected by the abbreviation index.
            /// </summary>
            private State(int id, string name, string abbreviation, Country country)
            {
                this._id = id;
                this._name = name;
                this._abbreviation = abbreviation;
                this._country = country;
            }

            /// <summary>
            /// Adds a state to an existing country. If countryName is not already in Countries,
            /// nothing is created and no error is raised, so the name must match a loaded country
            /// exactly, case included.
            /// </summary>
            internal static void Load(int id, string name, string abbreviation, string countryName)
            {
                // Countries is keyed with the default string comparer, which is case-sensitive, so
                // this check fails for "usa" even though FindCountryByName("usa") would find the
                // USA entry. State.Load callers must pass the country name exactly as it was
                // loaded.
                if (Geopoli.Countries.ContainsKey(countryName))
                {
                    var country = Geopoli.Countries[countryName];
                    // The state object is built before it is indexed. If LoadState throws on a
                    // duplicate name, the new object is discarded, the country keeps its earlier
                    // state, and the exception propagates to the caller, here the Countries
                    // builder.
                    var state = new State(id, name, abbreviation, country);
                    country.LoadState(state);
                }
            }

            /// <summary>
            /// Any KeyNotFoundException raised while looking up the country is logged with the name
            /// and not rethrown.
            /// </summary>
            internal static void LoadEmpty(string countryName)
            {
                Country country = null;
                try {
                    if (Geopoli.Countries.ContainsKey(countryName))
                    {
                        country = Geopoli.Countries[countryName];
                        // Placeholder with ID 0 and empty name and abbreviation, so a second
                        // placeholder for the same country would collide on the "" name key.
                        var state = new State(0, "", "", country);
                        // LoadState uses Add for the name index, so this placeholder takes the ""
                        // name key. In the abbreviation index it takes the "" key only until a
                        // later state with an empty abbreviation is loaded for the same country.
                        country.LoadState(state);
                    }
                } catch(KeyNotFoundException) {
                    Log.WarnFormat("'{0}' not found in country list.", countryName);
                }
            }

            /// <summary>
            /// Renames the single shared Custom instance, so the new name is seen everywhere Custom
            /// is used. Its ID and abbreviation stay -1 and "XX".
            /// </summary>
            public static void SetCustomName(string name)
            {
                // Goes through the Custom property, so calling this first also creates Custom and
                // builds the country table. A null argument is accepted and leaves Name null, and
                // ID and abbreviation are not touched.
                Custom._name = name;
            }
        }

        /// <summary>
        /// A country with two indexes of its states: one by name in sorted order, and one by
        /// abbreviation.
        /// </summary>
        public class Country
        {
            /// <summary>
            /// Stored from Country.Load and exposed only through ID. The table is keyed by name, so
            /// IDs are not checked for uniqueness and may be negative without affecting any lookup
            /// here.
            /// </summary>
            private int _id;
            /// <summary>
            /// Also the key in Geopoli.Countries and the value ZipCodeType switches on. It must
            /// match, character for character, what State.Load callers pass as countryName.
            /// </summary>
            private string _name;
            /// <summary>
            /// Enumeration order follows the key comparer, not the order states were loaded. That
            /// is why Sonora, listed before San Luis Potosi for Mexico, still comes after it.
            /// </summary>
            public SortedDictionary<string, State> States;
            /// <summary>
            /// Holds at most one state per abbreviation, so its Count can be far below
            /// States.Count. England, for instance, has 52 entries in States but only one here,
            /// under "". Both fields are public and writable, and only LoadState keeps them in
            /// step.
            /// </summary>
            public Dictionary<string, State> StatesByAbbreviation;

            public int ID
            {
                get
                {
                    return this._id;
                }
            }

            public string Name
            {
                get
                {
                    return this._name;
                }
            }

            /// <summary>
            /// True only when at least one state was loaded for this country.
            /// </summary>
            public bool HasStates
            {
                get
                {
                    // Counts only the name index. For example, Australia gives true after its
                    // eight State.Load calls.
                    return this.States.Count > 0;
                }
            }

            /// <summary>
            /// Compares the country name exactly and case-sensitively. "USA" and "Canada" get their
            /// own formats; every other name, including "", gets Other.
            /// </summary>
            public ZipCodeFormat ZipCodeType
            {
                get
                {
                    // A string switch compares with ordinal equality. Because Country names come
                    // only from Country.Load, a Country obtained through FindCountryByName("usa")
                    // still has the stored name "USA" and returns the USA format.
                    switch (this._name)
                    {
                        case "USA":
                            return Geopoli.ZipCodeFormat.USA;

                        case "Canada":
                            return Geopoli.ZipCodeFormat.Canada;
                    }
                    return Geopoli.ZipCodeFormat.Other;
                }
            }

            private Country(int id, string name)
            {
                this._id = id;
                this._name = name;
                // The default comparer for string keys is culture-aware and case-sensitive, and it
                // sets both the order and the matching of this index. FindStateByName scans and
                // lowers names itself, so it does not depend on this comparer.
                this.States = new SortedDictionary<string, State>();
                // OrdinalIgnoreCase makes the abbreviation index match regardless of letter case,
                // so "Tas", "TAS" and "tas" are one key.
                this.StatesByAbbreviation = new Dictionary<string, State>(StringComparer.OrdinalIgnoreCase);
            }

            /// <summary>
            /// States are keyed by name, and Add throws on a duplicate name within one country. The
            /// abbreviation index uses the indexer instead, so when abbreviations repeat the last
            /// state loaded wins. For example, every England entry has abbreviation "", so the ""
            /// key ends up holding Worcestershire, the last England entry.
            /// </summary>
            internal void LoadState(State state)
            {
                // Add runs before the abbreviation write. A duplicate name therefore throws before
                // StatesByAbbreviation is touched, and one failed call cannot leave the two
                // indexes disagreeing.
                this.States.Add(state.Name, state);
                this.StatesByAbbreviation[state.Abbreviation] = state;
            }

            /// <summary>
            /// Keys the new country by its exact name. A second call with the same name makes
            /// SortedDictionary.Add throw.
            /// </summary>
            internal static void Load(int id, string name)
            {
                var country = new Country(id, name);
                State.LoadEmpty(name);
                // Uses the field rather than the Countries property. This runs while that property
                // is still building, and the field has already been set by then.
                Geopoli._countries.Add(name, country);
            }
        }

        /// <summary>
        /// Null until TimeZones is first read, then the single dictionary returned by every later
        /// read.
        /// </summary>
        private static SortedDictionary<string, double> _timeZones;
        /// <summary>
        /// Null until Countries is first read. It becomes non-null at the very start of the build,
        /// so while countries and states are loading it holds a partly filled table.
        /// </summary>
        private static SortedDictionary<string, Country> _countries;

        /// <summary>
        /// Maps display names to offsets from UTC in hours, built once on first access. Fractions
        /// are minutes over 60: -3.5 is 3 h 30 min behind and 5.75 is 5 h 45 min ahead. The values
        /// are fixed, so the daylight-saving wording in some names does not change any offset.
        /// Several names share an offset, e.g. "Eastern (US &amp; Canada)" and "UTC-05" are both
        /// -5.0. Enumeration is by name, not by offset.
        /// </summary>
        public static SortedDictionary<string, double> TimeZones
        {
            get
            {
                // Single null check. Once the field is set, later reads skip the whole block and
                // return the same dictionary, including any edits callers made to it.
                if (_timeZones == null)
                {
                    // Names must stay unique, because Add throws on a duplicate key.
                    _timeZones = new SortedDictionary<string, double>();
                    // Values are signed decimal hours. UTC+12:45 is 12 + 45/60 = 12.75, and
                    // UTC-04:30 is -(4 + 30/60) = -4.5. Multiplying by 60 gives minutes, e.g. -3.5
                    // * 60 = -210.
                    _timeZones.Add("Newfoundland", -3.5);
                    _timeZones.Add("Atlantic (Canada)", -4.0);
                    _timeZones.Add("Eastern (US & Canada)", -5.0);
                    _timeZones.Add("Central (US & Canada)", -6.0);
                    _timeZones.Add("Central (US & Canada) no daylight saving", -6.0);
                    _timeZones.Add("Mountain (US & Canada)", -7.0);
                    _timeZones.Add("Mountain (US & Canada) no daylight saving", -7.0);
                    _timeZones.Add("Pacific (US & Canada)", -8.0);
                    _timeZones.Add("Alaska", -9.0);
                    _timeZones.Add("Hawaii", -10.0);
                    _timeZones.Add("Hawaii - no daylight saving", -10.0);
                    // Each UTC-prefixed name spells out its own offset in the UTC±hh or UTC±hh:mm
                    // form. A name and its value must be changed together, or the display text and
                    // the number will disagree.
                    _timeZones.Add("UTC-12", -12.0);
                    _timeZones.Add("UTC-11", -11.0);
                    _timeZones.Add("UTC-10", -10.0);
                    _timeZones.Add("UTC-09:30", -9.5);
                    _timeZones.Add("UTC-09", -9.0);
                    _timeZones.Add("UTC-08", -8.0);
                    _timeZones.Add("UTC-07", -7.0);
                    _timeZones.Add("UTC-06", -6.0);
                    _timeZones.Add("UTC-05", -5.0);
                    _timeZones.Add("UTC-04:30", -4.5);
                    _timeZones.Add("UTC-04", -4.0);
                    _timeZones.Add("UTC-03:30", -3.5);
                    _timeZones.Add("UTC-03", -3.0);
                    _timeZones.Add("UTC-02", -2.0);
                    _timeZones.Add("UTC-01", -1.0);
                    // Zero offset. Across the table the values run from -12.0 up to 14.0, and no
                    // entry lies outside that range.
                    _timeZones.Add("UTC", 0.0);
                    _timeZones.Add("UTC+01", 1.0);
                    _timeZones.Add("UTC+02", 2.0);
                    _timeZones.Add("UTC+03", 3.0);
                    _timeZones.Add("UTC+03:30", 3.5);
                    _timeZones.Add("UTC+04", 4.0);
                    _timeZones.Add("UTC+04:30", 4.5);
                    _timeZones.Add("UTC+05", 5.0);
                    _timeZones.Add("UTC+05:30", 5.5);
                    _timeZones.Add("UTC+05:45", 5.75);
                    _timeZones.Add("UTC+06", 6.0);
                    _timeZones.Add("UTC+06:30", 6.5);
                    _timeZones.Add("UTC+07", 7.0);
                    _timeZones.Add("UTC+08", 8.0);
                    _timeZones.Add("UTC+09", 9.0);
                    _timeZones.Add("UTC+09:30", 9.5);
                    _timeZones.Add("UTC+10", 10.0);
                    _timeZones.Add("UTC+10:30", 10.5);
                    _timeZones.Add("UTC+11", 11.0);
                    _timeZones.Add("UTC+11:30", 11.5);
                    _timeZones.Add("UTC+12", 12.0);
                    _timeZones.Add("UTC+12:45", 12.75);
                    _timeZones.Add("UTC+13", 13.0);
                    _timeZones.Add("UTC+14", 14.0);
                }
                // The live dictionary is returned, not a copy, so adding or removing an entry
                // changes what every later caller sees.
                return _timeZones;
            }
        }

        /// <summary>
        /// Builds the country table on first use, then returns the same instance. _countries is
        /// assigned before any Load call because Country.Load and State.Load read Geopoli.Countries
        /// themselves; they get this half-filled dictionary back instead of starting the build
        /// again.
        /// </summary>
        public static SortedDictionary<string, Country> Countries
        {
            get
            {
                if (_countries == null)
                {
                    _countries = new SortedDictionary<string, Country>();
                    // Every country must be loaded before any State.Load call. State.Load skips a
                    // country name it cannot find, without any error, so a state listed before its
                    // country would be dropped. Listing order inside each block doesn't matter,
                    // because the SortedDictionary orders keys by name. Names must be unique,
                    // since Add throws on a duplicate key.
                    Country.Load(0, "");
                    // Country IDs are written in a mix of hexadecimal and decimal literals, some
                    // negative. They are stored as given, and no code here compares or sorts by
                    // them.
                    Country.Load(-2, "Afghanistan");
                    Country.Load(-3, "Albania");
                    Country.Load(-4, "Algeria");
                    Country.Load(0x9b, "Andorra");
                    Country.Load(-5, "Angola");
                    Country.Load(200658, "Anguilla");
                    Country.Load(0x83, "Antigua and Barbuda");
                    Country.Load(0x339, "Argentina");
                    Country.Load(200925, "Aruba");
                    Country.Load(0x71, "Australia");
                    Country.Load(0x9c, "Austria");
                    Country.Load(-6, "Azerbaijan");
                    Country.Load(0x84, "Bahamas");
                    Country.Load(-7, "Bangladesh");
                    Country.Load(0x86, "Barbados");
                    Country.Load(0x9d, "Belgium");
                    Country.Load(-8, "Belarus");
                    Country.Load(0x33a, "Belize");
                    Country.Load(0x2a2, "Bermuda");
                    Country.Load(0x33b, "Bolivia");
                    Country.Load(-9, "Bosnia and Herzegovina");
                    Country.Load(3, "Botswana");
                    Country.Load(0x33c, "Brazil");
                    Country.Load(0x87, "British Virgin Islands");
                    Country.Load(0x9e, "Bulgaria");
                    Country.Load(-10, "Cameroon");
                    Country.Load(0x2a3, "Canada");
                    Country.Load(4, "Canary Islands");
                    Country.Load(0x88, "Cayman Islands");
                    Country.Load(0x33d, "Chile");
                    Country.Load(0x18c69, "China");
                    Country.Load(0x33e, "Colombia");
                    Country.Load(0x33f, "Costa Rica");
                    Country.Load(200720, "Croatia");
                    Country.Load(-11, "Cuba");
                    Country.Load(0x9f, "Cyprus");
                    Country.Load(160, "Czech Republic");
                    Country.Load(0xa1, "Denmark");
                    Country.Load(0x8a, "Dominica");
                    Country.Load(0x8b, "Dominican Republic");
                    Country.Load(0x340, "Easter Island");
                    Country.Load(0x341, "Ecuador");
                    Country.Load(5, "Egypt");
                    Country.Load(0x342, "El Salvador");
                    Country.Load(0xad, "England");
                    Country.Load(0xef, "Estonia");
                    Country.Load(-12, "Ethiopia");
                    Country.Load(0x343, "Falkland Islands");
                    Country.Load(0x1d, "Fiji");
                    Country.Load(240, "Finland");
                    Country.Load(0xf1, "France");
                    Country.Load(0x344, "French Guiana");
                    Country.Load(0x121, "Germany");
                    Country.Load(-13, "Georgia");
                    Country.Load(6, "Ghana");
                    Country.Load(0x132, "Greece");
                    Country.Load(41694, "Greenland");
                    Country.Load(0x8d, "Grenada");
                    Country.Load(0x8e, "Guadeloupe");
                    Country.Load(0x345, "Guatemala");
                    Country.Load(-14, "Guyana");
                    Country.Load(0x8f, "Haiti");
                    Country.Load(0x346, "Honduras");
                    Country.Load(-15, "Hong Kong");
                    Country.Load(0x13e, "Hungary");
                    Country.Load(101289, "Iceland");
                    Country.Load(30, "India");
                    Country.Load(0x4d, "Indonesia");
                    Country.Load(0x4c, "Iran");
                    Country.Load(-31, "Iraq");
                    Country.Load(0x13f, "Ireland");
                    Country.Load(101488, "Isle Margarita");
                    Country.Load(0x29d, "Israel");
                    Country.Load(350, "Italy");
                    Country.Load(7, "Ivory Coast");
                    Country.Load(144, "Jamaica");
                    Country.Load(201286, "Japan");
                    Country.Load(-16, "Jordan");
                    Country.Load(-17, "Kazakhstan");
                    Country.Load(8, "Kenya");
                    Country.Load(0x4e, "Korea");
                    Country.Load(-18, "Kuwait");
                    Country.Load(-19, "Kyrgyzstan");
                    Country.Load(0x1da, "Latvia");
                    Country.Load(0x29e, "Lebanon");
                    Country.Load(145, "Leeward Islands");
                    Country.Load(-20, "Liechtenstein");
                    Country.Load(-21, "Lithuania");
                    Country.Load(0x1db, "Luxembourg");
                    Country.Load(-22, "Macao");
                    Country.Load(-23, "Macedonia");
                    Country.Load(0x4f, "Malaysia");
                    Country.Load(0x1dc, "Malta");
                    Country.Load(146, "Martinique");
                    Country.Load(9, "Mauritius");
                    Country.Load(688, "Mexico");
                    Country.Load(200933, "Micronesia");
                    Country.Load(10, "Morocco");
                    Country.Load(11, "Mozambique");
                    Country.Load(12, "Namibia");
                    Country.Load(0x93, "Netherland Antilles");
                    Country.Load(0x1dd, "Netherlands");
                    Country.Load(80, "New Zealand");
                    Country.Load(0x347, "Nicaragua");
                    Country.Load(200885, "Nigeria");
                    Country.Load(0x1f6, "Northern Ireland");
                    Country.Load(0x1f7, "Norway");
                    Country.Load(0x2a0, "Palestinian Authority");
                    Country.Load(-24, "Pakistan");
                    Country.Load(0x348, "Panama");
                    Country.Load(0x349, "Paraguay");
                    Country.Load(0x34a, "Peru");
                    Country.Load(0x6d, "Philippines");
                    Country.Load(0x1f8, "Poland");
                    Country.Load(0x1f9, "Portugal");
                    Country.Load(100591, "Puerto Rico");
                    Country.Load(-25, "Qatar");
                    Country.Load(200567, "Romania");
                    Country.Load(0x204, "Russia");
                    Country.Load(0x2f0, "Saint Kitts and Nevis");
                    Country.Load(148, "Saint Lucia");
                    Country.Load(0x96, "Saint Vincent and Grenadines");
                    Country.Load(110, "Samoa Islands");
                    Country.Load(201287, "Saudi Arabia");
                    Country.Load(0x205, "Scotland");
                    Country.Load(-26, "Senegal");
                    Country.Load(-27, "Serbia");
                    Country.Load(13, "Seychelles");
                    Country.Load(200923, "Singapore");
                    Country.Load(0x95, "Saint Martin");
                    Country.Load(-28, "Slovakia");
                    Country.Load(-29, "Slovenia");
                    Country.Load(14, "South Africa");
                    Country.Load(0x267, "Spain");
                    Country.Load(101409, "Sri Lanka");
                    Country.Load(0x34b, "Suriname");
                    Country.Load(648, "Sweden");
                    Country.Load(649, "Switzerland");
                    Country.Load(-30, "Taiwan");
                    Country.Load(0x51, "Tanzania");
                    Country.Load(0x6f, "Thailand");
                    Country.Load(0x97, "Trinidad and Tobago");
                    Country.Load(0x18, "Tunisia");
                    Country.Load(650, "Turkey");
                    Country.Load(0x98, "Turks and Caicos");
                    Country.Load(0x2f1, "USA");
                    Country.Load(0x19, "Uganda");
                    Country.Load(200897, "Ukraine");
                    Country.Load(200895, "United Arab Emirates");
                    Country.Load(-1, "United Kingdom");
                    Country.Load(0x34c, "Uruguay");
                    Country.Load(0x34d, "Venezuela");
                    Country.Load(-32, "Vietnam");
                    Country.Load(0x99, "Virgin Islands");
                    Country.Load(0x28b, "Wales");
                    Country.Load(140, "West Indies");
                    Country.Load(0x1a, "Zambia");
                    Country.Load(0x1b, "Zimbabwe");
                    // From here on, regions are attached to countries loaded above. Abbreviations
                    // may repeat across countries, because each Country has its own abbreviation
                    // index. For example, "NT" is Northern Territory here and Northwest Territory
                    // under Canada.
                    State.Load(95406, "Australian Capital Territory", "ACT", "Australia");
                    State.Load(95407, "New South Wales", "NSW", "Australia");
                    State.Load(95470, "Northern Territory", "NT", "Australia");
                    State.Load(95477, "Queensland", "QLD", "Australia");
                    State.Load(95519, "South Australia", "SA", "Australia");
                    // Stored in mixed case as "Tas". FindStateByAbbreviation uppercases the input
                    // to "TAS", and the case-insensitive index still matches it.
                    State.Load(95537, "Tasmania", "Tas", "Australia");
                    State.Load(95563, "Victoria", "VIC", "Australia");
                    State.Load(95620, "Western Australia", "WA", "Australia");
                    // Mexico also uses "BC", for Baja California.
                    // FindStateByAbbreviation("Canada", "BC") and ("Mexico", "BC") return
                    // different states because the country is resolved first.
                    State.Load(97924, "Alberta", "AB", "Canada");
                    State.Load(97997, "British Columbia", "BC", "Canada");
                    State.Load(98203, "Manitoba", "MB", "Canada");
                    State.Load(98228, "New Brunswick", "NB", "Canada");
                    State.Load(98285, "Newfoundland and Labrador", "NL", "Canada");
                    State.Load(98311, "Northwest Territory", "NT", "Canada");
                    State.Load(98316, "Nova Scotia", "NS", "Canada");
                    // Nunavut carries a negative ID, unlike its neighbours. IDs are only stored,
                    // never used for lookup.
                    State.Load(-90000, "Nunavut", "NU", "Canada");
                    State.Load(98372, "Ontario", "ON", "Canada");
                    State.Load(98780, "Prince Edward Island", "PE", "Canada");
                    State.Load(98816, "Quebec", "QC", "Canada");
                    State.Load(98950, "Saskatchewan", "SK", "Canada");
                    State.Load(98986, "Yukon Territory", "YT", "Canada");
                    // Every region in this block has an empty abbreviation, so
                    // FindStateAbbreviation returns "" for each of them. That is the same value it
                    // returns on a miss, and callers cannot tell the two apart from the result
                    // alone.
                    State.Load(95885, "Bath and Northeast Somerset", "", "England");
                    State.Load(95888, "Bedfordshire", "", "England");
                    State.Load(95895, "Berkshire", "", "England");
                    State.Load(95914, "Bristol", "", "England");
                    State.Load(95919, "Buckinghamshire", "", "England");
                    State.Load(95924, "Cambridgeshire", "", "England");
                    State.Load(95929, "Cheshire", "", "England");
                    State.Load(95943, "Cornwall", "", "England");
                    State.Load(95966, "Cumbria", "", "England");
                    State.Load(95988, "Derbyshire", "", "England");
                    State.Load(96012, "Devon", "", "England");
                    State.Load(96056, "Dorset", "", "England");
                    State.Load(96072, "Durham", "", "England");
                    State.Load(96078, "East Riding of Yorkshire", "", "England");
                    State.Load(96081, "East Sussex", "", "England");
                    State.Load(96096, "Essex", "", "England");
                    State.Load(96104, "Gloucestershire", "", "England");
                    State.Load(96129, "Greater London", "", "England");
                    State.Load(96139, "Greater Manchester", "", "England");
                    State.Load(96142, "Guernsey", "", "England");
                    State.Load(96148, "Hampshire", "", "England");
                    State.Load(96165, "Herefordshire", "", "England");
                    State.Load(96175, "Hertfordshire", "", "England");
                    State.Load(96182, "Isle of Man", "", "England");
                    State.Load(96184, "Isle of Wight", "", "England");
                    State.Load(96189, "Isles of Scilly", "", "England");
                    State.Load(96190, "Jersey", "", "England");
                    State.Load(96195, "Kent", "", "England");
                    State.Load(96221, "Lancashire", "", "England");
                    State.Load(96232, "Leicestershire", "", "England");
                    State.Load(96241, "Lincolnshire", "", "England");
                    State.Load(96250, "Merseyside", "", "England");
                    State.Load(96252, "Norfolk", "", "England");
                    State.Load(96271, "North Yorkshire", "", "England");
                    State.Load(96300, "Northamptonshire", "", "England");
                    State.Load(96306, "Northumberland", "", "England");
                    State.Load(96313, "Nottinghamshire", "", "England");
                    State.Load(96317, "Oxfordshire", "", "England");
                    State.Load(96342, "Rutland", "", "England");
                    State.Load(96345, "Shropshire", "", "England");
                    State.Load(96357, "Somerset", "", "England");
                    State.Load(96390, "South Yorkshire", "", "England");
                    State.Load(96395, "Staffordshire", "", "England");
                    State.Load(96403, "Suffolk", "", "England");
                    State.Load(96416, "Surrey", "", "England");
                    State.Load(96432, "Tyne and Wear", "", "England");
                    State.Load(96434, "Warwickshire", "", "England");
                    State.Load(96449, "West Midlands", "", "England");
                    State.Load(96452, "West Sussex", "", "England");
                    State.Load(96476, "West Yorkshire", "", "England");
                    State.Load(96485, "Wiltshire", "", "England");
                    State.Load(96503, "Worcestershire", "", "England");
                    // Like England, these regions are reachable by name. By abbreviation only
                    // Rhone-Alpes, the last one loaded, is reachable, under the "" key.
                    State.Load(96518, "Alsace", "", "France");
                    State.Load(96535, "Aquitaine", "", "France");
                    State.Load(96583, "Auvergne", "", "France");
                    State.Load(96614, "Basse-Normandie", "", "France");
                    State.Load(96645, "Bourgogne", "", "France");
                    State.Load(96663, "Bretagne", "", "France");
                    State.Load(96696, "Centre", "", "France");
                    State.Load(96738, "Champagne-Ardenne", "", "France");
                    State.Load(96743, "Corse", "", "France");
                    State.Load(96759, "Franche-Comte", "", "France");
                    State.Load(96770, "Haute-Normandie", "", "France");
                    State.Load(96783, "Ile-de-France", "", "France");
                    State.Load(96806, "Languedoc-Roussillon", "", "France");
                    State.Load(96839, "Limousin", "", "France");
                    State.Load(96852, "Lorraine", "", "France");
                    State.Load(96865, "Midi-Pyrenees", "", "France");
                    State.Load(96906, "Nord-Pas-de-Calais", "", "France");
                    State.Load(96913, "Pays de la Loire", "", "France");
                    State.Load(96943, "Picardie", "", "France");
                    State.Load(96951, "Poitou-Charentes", "", "France");
                    State.Load(96973, "Provence-Alpes-Cote d'Azur", "", "France");
                    State.Load(97044, "Rhone-Alpes", "", "France");
                    // Names are matched exactly as spelled apart from case, so a lookup must use
                    // "BadenWurttemberg" with no separator to find this entry.
                    State.Load(97091, "BadenWurttemberg", "", "Germany");
                    State.Load(97104, "Bavaria", "", "Germany");
                    State.Load(97113, "Berlin", "", "Germany");
                    State.Load(97117, "Brandenburg", "", "Germany");
                    State.Load(97121, "Hamburg", "", "Germany");
                    State.Load(97122, "Hesse", "", "Germany");
                    State.Load(97127, "Lower-Saxony", "", "Germany");
                    State.Load(97134, "Mecklenburg-Western-Pomerania", "", "Germany");
                    State.Load(97137, "North-Rhine-Westphalia", "", "Germany");
                    State.Load(97148, "Rhineland-Palatinate", "", "Germany");
                    State.Load(97153, "Saarland", "", "Germany");
                    State.Load(97156, "Saxony", "", "Germany");
                    State.Load(97161, "Saxony-Anhalt", "", "Germany");
                    State.Load(97163, "Schleswig-Holstein", "", "Germany");
                    State.Load(97165, "Thuringia", "", "Germany");
                    // Twenty-six regions, all with "" abbreviations. A lookup by "" or by a null
                    // abbreviation in India returns West Bengal, the last one loaded.
                    State.Load(95309, "Andhra Pradesh", "", "India");
                    State.Load(95310, "Arunachal Pradesh", "", "India");
                    State.Load(95311, "Assam", "", "India");
                    State.Load(95312, "Bihar", "", "India");
                    State.Load(95313, "Delhi", "", "India");
                    State.Load(95315, "Goa", "", "India");
                    State.Load(95318, "Gujarat", "", "India");
                    State.Load(95319, "Haryana", "", "India");
                    State.Load(95320, "Himachal Pradesh", "", "India");
                    State.Load(95321, "Jammu & Kashmir", "", "India");
                    State.Load(95322, "Karnataka", "", "India");
                    State.Load(95323, "Kerala", "", "India");
                    State.Load(95326, "Madhya Pradesh", "", "India");
                    State.Load(95327, "Maharashtra", "", "India");
                    State.Load(95329, "Manipur", "", "India");
                    State.Load(95330, "Meghalaya", "", "India");
                    State.Load(95331, "Mizoram", "", "India");
                    State.Load(95332, "Nagaland", "", "India");
                    State.Load(95333, "Orissa", "", "India");
                    State.Load(95334, "Punjab", "", "India");
                    State.Load(95335, "Rajasthan", "", "India");
                    State.Load(95338, "Sikkim", "", "India");
                    State.Load(95339, "Tamil Nadu", "", "India");
                    State.Load(95340, "Tripura", "", "India");
                    State.Load(95341, "Uttar Pradesh", "", "India");
                    State.Load(95344, "West Bengal", "", "India");
                    // Belfast and Fermanagh County are loaded under Ireland, and the country named
                    // Northern Ireland receives no regions. Lookups see only what is loaded under
                    // each exact country name.
                    State.Load(97169, "Belfast", "", "Ireland");
                    State.Load(97171, "Carlow County", "", "Ireland");
                    State.Load(97174, "Cavan County", "", "Ireland");
                    State.Load(97175, "Clare County", "", "Ireland");
                    State.Load(97183, "Connemara County", "", "Ireland");
                    State.Load(97186, "Cork County", "", "Ireland");
                    State.Load(97212, "Donegal County", "", "Ireland");
                    State.Load(97218, "Dublin County", "", "Ireland");
                    State.Load(97226, "Fermanagh County", "", "Ireland");
                    State.Load(97227, "Galway County", "", "Ireland");
                    State.Load(97236, "Kerry County", "", "Ireland");
                    State.Load(97246, "Kildare County", "", "Ireland");
                    State.Load(97249, "Kilkenny County", "", "Ireland");
                    State.Load(97250, "Laois County", "", "Ireland");
                    State.Load(97251, "Leitrim County", "", "Ireland");
                    State.Load(97252, "Limerick County", "", "Ireland");
                    State.Load(97256, "Longford County", "", "Ireland");
                    State.Load(97257, "Louth County", "", "Ireland");
                    State.Load(97259, "Mayo County", "", "Ireland");
                    State.Load(97267, "Meath County", "", "Ireland");
                    State.Load(97269, "Monaghan County", "", "Ireland");
                    State.Load(97272, "Offaly County", "", "Ireland");
                    State.Load(97276, "Roscommon County", "", "Ireland");
                    State.Load(97280, "Sligo County", "", "Ireland");
                    State.Load(97284, "Tipperary County", "", "Ireland");
                    State.Load(97288, "Waterford County", "", "Ireland");
                    State.Load(97294, "Westmeath County", "", "Ireland");
                    State.Load(97297, "Wexford County", "", "Ireland");
                    State.Load(97304, "Wicklow County", "", "Ireland");
                    // Listed alphabetically, but the IDs are not in that order, e.g. Apulia 101273
                    // comes before Basilicata 101272. The name index sorts by name, so neither
                    // load order nor ID affects enumeration.
                    State.Load(101269, "Abruzzi", "", "Italy");
                    State.Load(101273, "Apulia", "", "Italy");
                    State.Load(101272, "Basilicata", "", "Italy");
                    State.Load(101264, "Calabria", "", "Italy");
                    State.Load(101270, "Campania", "", "Italy");
                    State.Load(101262, "Emilia-Romagna", "", "Italy");
                    State.Load(101280, "Friuli-Venezia-Giulia", "", "Italy");
                    State.Load(101265, "Lazio", "", "Italy");
                    State.Load(101260, "Liguria", "", "Italy");
                    State.Load(101277, "Lombardy", "", "Italy");
                    State.Load(101267, "Marche", "", "Italy");
                    State.Load(101271, "Molise", "", "Italy");
                    State.Load(101275, "Piedmont", "", "Italy");
                    State.Load(101259, "Sardegna", "", "Italy");
                    State.Load(101263, "Sicily", "", "Italy");
                    State.Load(101278, "Trentino-Alto Adige", "", "Italy");
                    State.Load(101261, "Tuscany", "", "Italy");
                    State.Load(101266, "Umbria", "", "Italy");
                    State.Load(97471, "Valle d'Aosta", "", "Italy");
                    State.Load(101279, "Veneto", "", "Italy");
                    State.Load(98992, "Aguascalientes", "AG", "Mexico");
                    State.Load(98993, "Baja California", "BC", "Mexico");
                    State.Load(98995, "Baja California Sur", "BS", "Mexico");
                    State.Load(99000, "Campeche", "CM", "Mexico");
                    State.Load(99001, "Chiapas", "CP", "Mexico");
                    State.Load(99003, "Chihuahua", "CH", "Mexico");
                    State.Load(99004, "Coahuila", "CZ", "Mexico");
                    State.Load(99005, "Colima", "CO", "Mexico");
                    State.Load(99008, "Distrito Federal", "DF", "Mexico");
                    State.Load(99009, "Durango", "DU", "Mexico");
                    // Abbreviations are not limited to two letters. Lookups compare the whole
                    // string, so "GT" would not find Guanajuato.
                    State.Load(99010, "Guanajuato", "GTO", "Mexico");
                    State.Load(99013, "Guerrero", "GR", "Mexico");
                    State.Load(99017, "Hidalgo", "HI", "Mexico");
                    State.Load(99018, "Jalisco", "JA", "Mexico");
                    // This state shares its country's name. FindStateByName("Mexico", "mexico")
                    // returns this state, while FindCountryByName("mexico") returns the country,
                    // because the two live in separate dictionaries.
                    State.Load(99065, "Mexico", "EM", "Mexico");
                    State.Load(99026, "Michoacan de Ocampo", "MO", "Mexico");
                    State.Load(99029, "Morelos", "MR", "Mexico");
                    State.Load(99031, "Nayarit", "NY", "Mexico");
                    State.Load(99033, "Nuevo Leon", "NL", "Mexico");
                    State.Load(99034, "Oaxaca", "OX", "Mexico");
                    State.Load(99040, "Puebla", "PU", "Mexico");
                    State.Load(99042, "Queretaro", "QU", "Mexico");
                    State.Load(99043, "Quintana Roo", "QR", "Mexico");
                    State.Load(99053, "Sonora", "SO", "Mexico");
                    State.Load(99050, "San Luis Potosi", "SL", "Mexico");
                    State.Load(99051, "Sinaloa", "SN", "Mexico");
                    State.Load(99054, "Tabasco", "TB", "Mexico");
                    State.Load(99055, "Tamaulipas", "TM", "Mexico");
                    // USA also uses "TX", for Texas. FindStateName("Mexico", "tx") gives
                    // "Tlaxcala", and FindStateName("USA", "tx") gives "Texas".
                    State.Load(99056, "Tlaxcala", "TX", "Mexico");
                    State.Load(99057, "Veracruz", "VL", "Mexico");
                    State.Load(99059, "Yucatan", "YU", "Mexico");
                    State.Load(99064, "Zacatecas", "ZA", "Mexico");
                    // Abbreviated spellings such as "Nrd-Brabant" are the only keys stored for
                    // these regions. FindStateByName matches only these spellings, ignoring case.
                    State.Load(97489, "Drenthe", "", "Netherlands");
                    State.Load(97490, "Flevoland", "", "Netherlands");
                    State.Load(97491, "Friesland", "", "Netherlands");
                    State.Load(97493, "Gelderland", "", "Netherlands");
                    State.Load(97497, "Groningen", "", "Netherlands");
                    State.Load(97498, "Limburg", "", "Netherlands");
                    State.Load(97499, "Nrd-Brabant", "", "Netherlands");
                    State.Load(97504, "Nrd-Holland", "", "Netherlands");
                    State.Load(97508, "Overijssel", "", "Netherlands");
                    State.Load(97509, "Utrecht", "", "Netherlands");
                    State.Load(97511, "Zeeland", "", "Netherlands");
                    State.Load(97512, "Zuid-Holland", "", "Netherlands");
                    // Overlapping regions such as Argyll and Argyll & Bute, or Perthshire and
                    // Perth & Kinross, are separate entries. Their names differ, so Add accepts
                    // both. At 58 entries this is the largest block, and so the longest
                    // FindStateByName scan.
                    State.Load(97548, "Aberdeen City", "", "Scotland");
                    State.Load(97550, "Aberdeenshire", "", "Scotland");
                    State.Load(97559, "Angus", "", "Scotland");
                    State.Load(97565, "Argyll", "", "Scotland");
                    State.Load(97578, "Argyll & Bute", "", "Scotland");
                    State.Load(97580, "Ayrshire", "", "Scotland");
                    State.Load(97590, "Banffshire", "", "Scotland");
                    State.Load(97592, "Berwickshire", "", "Scotland");
                    State.Load(97593, "Borders", "", "Scotland");
                    State.Load(97597, "Caithness", "", "Scotland");
                    State.Load(97600, "City of Edinburgh", "", "Scotland");
                    State.Load(97606, "City of Glasgow", "", "Scotland");
                    State.Load(97608, "Clackmannanshire", "", "Scotland");
                    State.Load(97610, "Dumfries & Galloway", "", "Scotland");
                    State.Load(97620, "Dumfriesshire", "", "Scotland");
                    State.Load(97624, "Dunbartonshire", "", "Scotland");
                    State.Load(97626, "Dundee City", "", "Scotland");
                    State.Load(97627, "East Ayrshire", "", "Scotland");
                    State.Load(97628, "East Dunbartonshire", "", "Scotland");
                    State.Load(97630, "East Lothian", "", "Scotland");
                    State.Load(97636, "East Renfrewshire", "", "Scotland");
                    State.Load(97637, "Falkirk", "", "Scotland");
                    State.Load(97639, "Fife", "", "Scotland");
                    State.Load(97647, "Highland", "", "Scotland");
                    State.Load(97656, "Inverclyde", "", "Scotland");
                    State.Load(97658, "Inverness-shire", "", "Scotland");
                    State.Load(97672, "Isle of Arran", "", "Scotland");
                    State.Load(97673, "Isle of Bute", "", "Scotland");
                    State.Load(97674, "Isle of Islay", "", "Scotland");
                    State.Load(97675, "Isle of Mull", "", "Scotland");
                    State.Load(97676, "Isle of Skye", "", "Scotland");
                    State.Load(97684, "Kincardineshire", "", "Scotland");
                    State.Load(97685, "Kinross-shire", "", "Scotland");
                    State.Load(97686, "Kirkcudbrightshire", "", "Scotland");
                    State.Load(97687, "Lanarkshire", "", "Scotland");
                    State.Load(97689, "Lothian", "", "Scotland");
                    State.Load(97691, "Midlothian", "", "Scotland");
                    State.Load(97693, "Moray", "", "Scotland");
                    State.Load(97698, "Morayshire", "", "Scotland");
                    State.Load(97699, "Nairnshire", "", "Scotland");
                    State.Load(97700, "North Lanarkshire", "", "Scotland");
                    State.Load(97702, "Orkney Islands", "", "Scotland");
                    State.Load(97704, "Peeblesshire", "", "Scotland");
                    State.Load(97706, "Perth & Kinross", "", "Scotland");
                    State.Load(97707, "Perthshire", "", "Scotland");
                    State.Load(97725, "Renfrewshire", "", "Scotland");
                    State.Load(97728, "Ross-shire", "", "Scotland");
                    State.Load(97734, "Roxburghshire", "", "Scotland");
                    State.Load(97737, "Selkirkshire", "", "Scotland");
                    State.Load(97738, "Shetland Islands", "", "Scotland");
                    State.Load(97740, "South Ayrshire", "", "Scotland");
                    State.Load(97742, "South Lanarkshire", "", "Scotland");
                    State.Load(97743, "Stirling", "", "Scotland");
                    State.Load(97745, "Stirlingshire", "", "Scotland");
                    State.Load(97747, "Sutherland", "", "Scotland");
                    State.Load(97752, "West Dunbartonshire", "", "Scotland");
                    State.Load(97755, "West Lothian", "", "Scotland");
                    State.Load(97757, "Western Isles", "", "Scotland");
                    State.Load(97761, "Andalucia", "", "Spain");
                    State.Load(97768, "Aragon", "", "Spain");
                    State.Load(97769, "Asturias", "", "Spain");
                    State.Load(97771, "Balearic Islands", "", "Spain");
                    // "Canary Islands" is also a country name. As a state here it lives only under
                    // Spain, so it does not clash with the country key.
                    State.Load(97774, "Canary Islands", "", "Spain");
                    State.Load(97777, "Cantabria", "", "Spain");
                    State.Load(97778, "Castilla-LaMancha", "", "Spain");
                    State.Load(97779, "Castillay Leon", "", "Spain");
                    State.Load(97781, "Catalunya", "", "Spain");
                    State.Load(97785, "Extremadura", "", "Spain");
                    State.Load(97786, "Galicia", "", "Spain");
                    State.Load(97787, "LaRioja", "", "Spain");
                    State.Load(200884, "Madrid", "", "Spain");
                    State.Load(97789, "Murcia", "", "Spain");
                    State.Load(97790, "Navarra", "", "Spain");
                    State.Load(97791, "Valencia", "", "Spain");
                    // USA is the fallback for every Find method, so these 51 entries, District Of
                    // Columbia included, are what gets searched when a country name is null or
                    // unknown. No entry uses ID 811, and nothing here expects consecutive IDs.
                    State.Load(772, "Alabama", "AL", "USA");
                    State.Load(773, "Alaska", "AK", "USA");
                    State.Load(774, "Arizona", "AZ", "USA");
                    State.Load(775, "Arkansas", "AR", "USA");
                    State.Load(776, "California", "CA", "USA");
                    State.Load(777, "Colorado", "CO", "USA");
                    State.Load(778, "Connecticut", "CT", "USA");
                    State.Load(779, "Delaware", "DE", "USA");
                    State.Load(780, "District Of Columbia", "DC", "USA");
                    State.Load(781, "Florida", "FL", "USA");
                    State.Load(782, "Georgia", "GA", "USA");
                    State.Load(783, "Hawaii", "HI", "USA");
                    State.Load(784, "Idaho", "ID", "USA");
                    State.Load(785, "Illinois", "IL", "USA");
                    State.Load(786, "Indiana", "IN", "USA");
                    State.Load(787, "Iowa", "IA", "USA");
                    State.Load(788, "Kansas", "KS", "USA");
                    State.Load(789, "Kentucky", "KY", "USA");
                    State.Load(790, "Louisiana", "LA", "USA");
                    State.Load(791, "Maine", "ME", "USA");
                    State.Load(792, "Maryland", "MD", "USA");
                    State.Load(793, "Massachusetts", "MA", "USA");
                    State.Load(794, "Michigan", "MI", "USA");
                    State.Load(795, "Minnesota", "MN", "USA");
                    State.Load(796, "Mississippi", "MS", "USA");
                    State.Load(797, "Missouri", "MO", "USA");
                    State.Load(798, "Montana", "MT", "USA");
                    State.Load(799, "Nebraska", "NE", "USA");
                    State.Load(800, "Nevada", "NV", "USA");
                    State.Load(801, "New Hampshire", "NH", "USA");
                    State.Load(802, "New Jersey", "NJ", "USA");
                    State.Load(803, "New Mexico", "NM", "USA");
                    State.Load(804, "New York", "NY", "USA");
                    State.Load(805, "North Carolina", "NC", "USA");
                    State.Load(806, "North Dakota", "ND", "USA");
                    State.Load(807, "Ohio", "OH", "USA");
                    State.Load(808, "Oklahoma", "OK", "USA");
                    State.Load(809, "Oregon", "OR", "USA");
                    State.Load(810, "Pennsylvania", "PA", "USA");
                    State.Load(812, "Rhode Island", "RI", "USA");
                    State.Load(813, "South Carolina", "SC", "USA");
                    State.Load(814, "South Dakota", "SD", "USA");
                    State.Load(815, "Tennessee", "TN", "USA");
                    State.Load(816, "Texas", "TX", "USA");
                    State.Load(817, "Utah", "UT", "USA");
                    State.Load(818, "Vermont", "VT", "USA");
                    State.Load(819, "Virginia", "VA", "USA");
                    State.Load(820, "Washington", "WA", "USA");
                    State.Load(821, "West Virginia", "WV", "USA");
                    State.Load(822, "Wisconsin", "WI", "USA");
                    State.Load(823, "Wyoming", "WY", "USA");
                    // Herefordshire is also loaded under England. Each country keys its own
                    // States, so both loads succeed, and FindStateByName returns the entry for
                    // whichever country is named.
                    State.Load(97835, "Carmarthenshire", "", "Wales");
                    State.Load(97838, "Ceredigion", "", "Wales");
                    State.Load(97842, "Clwyd", "", "Wales");
                    State.Load(97844, "Conwy", "", "Wales");
                    State.Load(97847, "Denbighshire", "", "Wales");
                    State.Load(97851, "Dyfed", "", "Wales");
                    State.Load(97852, "Gwynedd", "", "Wales");
                    State.Load(97871, "Herefordshire", "", "Wales");
                    State.Load(97874, "MidGlamorgan", "", "Wales");
                    State.Load(97878, "Monmouthshire", "", "Wales");
                    State.Load(97883, "Montgomeryshire", "", "Wales");
                    State.Load(97885, "Pembrokeshire", "", "Wales");
                    State.Load(97894, "Powys", "", "Wales");
                    State.Load(97903, "ValeofGlamorgan", "", "Wales");
                    State.Load(97905, "WestGlamorgan", "", "Wales");
                    State.Load(97907, "YnysYuon", "", "Wales");
                }
                // Callers receive the live dictionary, not a copy, so adding or removing entries
                // changes what every later lookup sees.
                return _countries;
            }
        }

        /// <summary>
        /// Never returns null. A null name, or a name that matches no country, gives the USA entry.
        /// Matching ignores case by lowering both sides, e.g. "usa" or "Usa" both find "USA". An
        /// empty string matches the country loaded with the name "". This is a linear scan over all
        /// countries.
        /// </summary>
        public static Country FindCountryByName(string name)
        {
            // Checked before the loop so that name.ToLower() is never called on null.
            if (name == null)
            {
                return Geopoli.Countries["USA"];
            }
            // Scans the values in key order and returns the first whose lowered name equals the
            // lowered input. For example, "CANADA" lowers to "canada", which matches "Canada".
            // ToLower uses the current culture, so for letters with culture-specific casing the
            // match can depend on the thread's culture.
            foreach (Country country in Geopoli.Countries.Values)
            {
                if (country.Name.ToLower() == name.ToLower())
                {
                    return country;
                }
            }
            // An unmatched name such as "Narnia" ends here with the USA entry. A caller can tell
            // this from a real USA match only by comparing the returned Name.
            return Geopoli.Countries["USA"];
        }

        /// <summary>
        /// Returns null when no state in the resolved country has the given name. A null state name
        /// is treated as "". The country falls back to USA the same way FindCountryByName does, so
        /// an unknown country name searches the USA states. For example, ("Narnia", "texas")
        /// returns Texas.
        /// </summary>
        public static State FindStateByName(string countryName, string stateName)
        {
            // Turning null into "" lets the loop call ToLower on it without a null check. A null
            // or empty name then matches only a state whose own name is empty.
            stateName = stateName ?? "";
            if (countryName == null)
            {
                countryName = "USA";
            }
            // FindCountryByName always falls back to USA, so the state search below always runs
            // against some country.
            Country country = Geopoli.FindCountryByName(countryName);
            if (country == null)
            {
                country = Geopoli.Countries["USA"];
            }
            State state = null;
            // Walks States in the comparer's name order, and the first case-insensitive match
            // wins. The cost grows with the number of regions in the country.
            foreach (State state2 in country.States.Values)
            {
                // Case-insensitive comparison, done by lowering both names.
                if (state2.Name.ToLower() == stateName.ToLower())
                {
                    return state2;
                }
            }
            // Still null at this point, so a miss returns null rather than throwing.
            return state;
        }

        /// <summary>
        /// Uppercases the input abbreviation before the lookup, but the stored keys keep the case
        /// they were loaded with. Returns null when the key is absent. A null abbreviation becomes
        /// "", which matches whichever state was last loaded with an empty abbreviation in that
        /// country.
        /// </summary>
        public static State FindStateByAbbreviation(string countryName, string stateAbbr)
        {
            // Done before ToUpper below, so a null abbreviation cannot cause a
            // NullReferenceException there.
            stateAbbr = stateAbbr ?? "";
            if (countryName == null)
            {
                countryName = "USA";
            }
            // Same USA fallback as FindStateByName. An unknown country name therefore searches USA
            // abbreviations, e.g. ("Narnia", "ny") finds New York.
            Country country = Geopoli.FindCountryByName(countryName);
            if (country == null)
            {
                country = Geopoli.Countries["USA"];
            }
            State state = null;
            // For letters A-Z the uppercasing does not change the outcome, because the index
            // already ignores case. It runs once for the check and once for the read. Example:
            // ("Australia", "tas") becomes "TAS", which finds Tasmania.
            if (country.StatesByAbbreviation.ContainsKey(stateAbbr.ToUpper()))
            {
                state = country.StatesByAbbreviation[stateAbbr.ToUpper()];
            }
            // Null when the key was absent. FindStateName turns that null into an empty string.
            return state;
        }

        /// <summary>
        /// Returns an empty string when no state matches, and also when any exception is thrown. It
        /// returns the stored abbreviation as is, which is "" for the many regions loaded without
        /// one, e.g. ("Germany", "Bavaria") gives "".
        /// </summary>
        public static string FindStateAbbreviation(string countryName, string stateName)
        {
            try
            {
                // Starts empty, so a miss yields "". That is the same result as a state stored
                // with no abbreviation.
                var abbr = string.Empty;
                // FindStateByName applies the USA fallback for the country, so ("Narnia", "Ohio")
                // gives "OH" rather than "".
                var state = FindStateByName(countryName, stateName);
                if (state != null) abbr = state.Abbreviation;
                return abbr;
            }
            catch (Exception)
            {
                // Catches every exception type, including one raised while the country table is
                // first being built. The caller then sees only "", the same as a miss.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty string when nothing matches or any exception is thrown. Otherwise it
        /// returns the name of the state found by FindStateByAbbreviation, with the same USA
        /// fallback for an unknown country.
        /// </summary>
        public static string FindStateName(string countryName, string stateAbbr)
        {
            try
            {
                var name = string.Empty;
                // Example: ("USA", "ny") becomes "NY" inside FindStateByAbbreviation, finds New
                // York, and returns "New York".
                var state = FindStateByAbbreviation(countryName, stateAbbr);
                if (state != null) name = state.Name;
                return name;
            }
            catch (Exception)
            {
                // Same catch-all as FindStateAbbreviation: any exception from the lookup or from
                // the first table build becomes "", indistinguishable from a miss.
                return string.Empty;
            }
        }
    }
}
