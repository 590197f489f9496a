/*
 * Converts raw string settings from a derived store into typed values, with _category sent along
 * on every call. Every read goes through PrivateLoad, which calls the abstract DoLoad, turns any
 * failure into null and marks the provider initialized after the first successful read. The Load*
 * methods parse strictly and throw on missing or malformed text. The TryLoad* methods fall back to
 * the given default, logging a warning unless told not to. Writes go to DoUpdate, and LoadInitial*
 * seeds a value through DoInitialize before reading it back; booleans are "Y"/"N" both ways.
 */
using System;

namespace Norvedex.Common
{
    public abstract class SettingsProviderBase : ISettingsProvider
    {
        private bool _isInitialized;

        /// <summary>
        /// Virtual, so a derived provider can report readiness by its own rule; the base value only
        /// says whether some DoLoad call has succeeded.
        /// </summary>
        public virtual bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
        }

        /// <summary>
        /// The base class never assigns this; every DoLoad, DoUpdate and DoInitialize call receives
        /// it, and the warning messages print it.
        /// </summary>
        protected Enum _category;
                
        /// <summary>
        /// The two-argument form always asks for a warning. For T = string it binds here rather
        /// than to the string overload below, so the value passes through Lib.CastTo.
        /// </summary>
        public T TryLoad<T>(string parameterName, T defaultValue)
        {
            return TryLoad(parameterName, defaultValue, true);
        }

        // Like TryLoad<T>: a missing value is logged.
        public bool TryLoadBool(string parameterName, bool defaultValue) { return TryLoadBool(parameterName, defaultValue, true); }
        /// <summary>
        /// Like TryLoadBool, these two pass true for warnOnDefaultValue.
        /// </summary>
        public int TryLoadInt(string parameterName, int defaultValue) { return TryLoadInt(parameterName, defaultValue, true); }
        public decimal TryLoadDecimal(string parameterName, decimal defaultValue) { return TryLoadDecimal(parameterName, defaultValue, true); }

        /// <summary>
        /// Empty or missing values, including load failures, give defaultValue; DateTime values try
        /// DateTime.Parse first and then the invariant parser before giving up.
        /// </summary>
        public T TryLoad<T>(string parameterName, T defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            
            try
            {
                value = PrivateLoad(_category, parameterName);
            }
            catch (Exception){
            }

            // Only null or "" is caught here; a value of spaces goes on to conversion and relies
            // on the converter's handling.
            if (string.IsNullOrEmpty(value))
            {
                if (warnOnDefaultValue)
                {
                    Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.", 
                        parameterName,
                        _category,
                        defaultValue);
                }
                return defaultValue;
            }

            if (typeof(T) == typeof(DateTime))
            {
                if (string.IsNullOrEmpty(value))
                { return defaultValue; }
                try
                {
                    // DateTime.Parse follows the current culture, so "03/04/2020" can read as
                    // March or April depending on the machine; the invariant parser below is the
                    // fallback.
                    return (T)Convert.ChangeType(DateTime.Parse(value), typeof(T));
                }
                catch (Exception)
				{
                    try{
                        return (T)Convert.ChangeType(Str.ParseDateTimeInvariant(value), typeof(T));
                    }
                    catch(Exception){
                        return defaultValue;
                    }
                }
            }
            else
                return Lib.CastTo<T>(value, defaultValue);
        }

        /// <summary>
        /// Returns null for a missing or blank value; anything after the first '.' or ',' is
        /// dropped, so "12.7" gives 12, not 13.
        /// </summary>
        public int? LoadNullableInt(string parameterName)
		{ 
			// The ?? "" makes a failed load, which PrivateLoad reports as null, behave like an
			// empty value rather than throwing at Trim.
			string val = (PrivateLoad(_category, parameterName) ?? "").Trim();
			if (string.IsNullOrEmpty(val))
				return null; 
			// A separator at position 0 is not cut, so ".5" reaches int.Parse and throws.
			if (val.IndexOf(".") > 0)
				val = val.Substring(0,val.IndexOf("."));
			else if (val.IndexOf (",") > 0)
				val = val.Substring (0, val.IndexOf (","));

            // The cut runs before parsing, so "1,234.5" becomes "1,234", which int.Parse with its
            // default integer style rejects with a FormatException.
            return int.Parse (val);
		}

        public K LoadEnum<K>(string parameterName)
        {
            // There is no default here; a failed load passes null to Str.ToEnum, and what comes
            // back is up to that method.
            return Str.ToEnum<K>(PrivateLoad(_category, parameterName));
        }

        public K TryLoadEnum<K>(string parameterName, K defaultValue)
        {
            return TryLoadEnum(parameterName, defaultValue, true);
        }

        public K TryLoadEnum<K>(string parameterName, K defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            } 
            catch (Exception){}
            
            // With warnings off, an empty value still falls through to Str.ToEnum with the
            // default.
            if (warnOnDefaultValue && string.IsNullOrEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }
            return Str.ToEnum<K>(value, defaultValue);
        }

        public string Load(string parameterName) { return PrivateLoad(_category, parameterName); }
        
        /// <summary>
        /// Three-argument string calls resolve to this non-generic overload. An empty value gives
        /// defaultValue either way, and only the warning depends on the flag.
        /// </summary>
        public string TryLoad(string parameterName, string defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            } catch (Exception){}

            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }
            if (!Str.IsEmpty(value))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        public bool LoadBool(string parameterName)
        {
            // A failed load gives null here, so a missing setting reads as false instead of
            // throwing.
            string value = PrivateLoad(_category, parameterName);
            // Only "Y", in any case, is true; "true" or "1" read as false.
            return !Str.IsEmpty(value) && value.ToUpper().Equals("Y");
        }

        public bool TryLoadBool(string parameterName, bool defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            } catch (Exception){}

            // When warnOnDefaultValue is false, an empty value is not caught and goes to the Str
            // converter together with the default.
            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }

            // Parsing is left to Str.ToBool, so the accepted spellings are that method's and need
            // not match LoadBool's "Y" rule.
            return Str.ToBool(value, defaultValue);
        }

        public int LoadInt(string parameterName)
		{ 
			// Throws if the value is missing, because PrivateLoad returns null on failure.
			string val = PrivateLoad(_category, parameterName).Trim();
			// Same truncation as LoadNullableInt: "3,9" gives 3, and ",5" stays whole and fails in
			// int.Parse.
			if (val.IndexOf(".") > 0)
				val = val.Substring(0,val.IndexOf("."));
			else if (val.IndexOf(",") > 0)
				val = val.Substring(0, val.IndexOf(","));
            return int.Parse(val); 
        }

        public int TryLoadInt(string parameterName, int defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            }catch (Exception){}

            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }
            return Str.ToInt(value, defaultValue, defaultValue);
        }

        public double LoadDouble(string parameterName)
		{ 
			// No truncation here, unlike LoadInt; a missing value throws at Trim, and double.Parse
			// reads separators by the current culture.
			string val = PrivateLoad(_category, parameterName).Trim();
			return double.Parse(val); 
		}

        public double TryLoadDouble(string parameterName, double defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            } catch (Exception){}

            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }
            return Str.ToDouble(value, defaultValue);
        }

        public decimal LoadDecimal(string parameterName)
        {
            string val = PrivateLoad(_category, parameterName).Trim();
            // decimal.Parse also uses the current culture, so "1.5" can fail or mean fifteen where
            // ',' is the decimal mark.
            return decimal.Parse(val);
        }

        public decimal TryLoadDecimal(string parameterName, decimal defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            }
            catch (Exception) { }

            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }
            return Str.ToDecimal(value, defaultValue);
        }
        
        public DateTime LoadDateTime(string parameterName)
        {
            string val = PrivateLoad(_category, parameterName).Trim();
            // Only the invariant parser is tried, unlike TryLoad<DateTime>, which tries
            // DateTime.Parse first.
            return Str.ParseDateTimeInvariant(val);
        }

        public DateTime TryLoadDateTime(string parameterName, DateTime defaultValue, bool warnOnDefaultValue)
        {
            string value = null;
            try
            {
                value = PrivateLoad(_category, parameterName);
            } 
            catch (Exception){}

            if (warnOnDefaultValue && Str.IsEmpty(value))
            {
                Log.WarnFormat(
                        "Unable to load configured value for setting '{0}' in category {1}.  Defaulting to '{2}' instead.",
                        parameterName,
                        _category,
                        defaultValue);
                return defaultValue;
            }

            // Reached when warnings are off; an empty value returns the default without a message.
            if (Str.IsEmpty(value))
            { return defaultValue; }
            
            try
            {
                // A parse failure falls back to the default silently; only empty values get a
                // warning.
                return Str.ParseDateTimeInvariant(value);
            }
            catch (Exception){
                return defaultValue;
            }            
        }
        
        /// <summary>
        /// Initialize writes the default first so a later load finds a value; what the base does
        /// with it depends on DoInitialize.
        /// </summary>
        public bool LoadInitialBool(string parameterName, bool defaultValue)
        {
            Initialize(parameterName, defaultValue ? "Y" : "N");
            return LoadBool(parameterName);
        }

        public int LoadInitialInt(string parameterName, int defaultValue)
        {
            // With the base no-op DoInitialize, this is a plain LoadInt; a store that has nothing
            // for the key makes LoadInt throw.
            Initialize(parameterName, defaultValue.ToString());
            return LoadInt(parameterName);
        }

        public string LoadInitialString(string parameterName, string defaultValue)
        {
            Initialize(parameterName, defaultValue);
            return Load(parameterName);
        }

        public decimal LoadInitialDecimal(string parameterName, decimal defaultValue)
        {
            // ToString and decimal.Parse both use the current culture, so the seeded text reads
            // back as long as the culture does not change in between.
            Initialize(parameterName, defaultValue.ToString());
            return LoadDecimal(parameterName);
        }

        public void Update(string parameterName, string value)
        {
            // Only string updates are logged; Update(int) goes through here and is logged too, but
            // Update(bool) calls DoUpdate directly and is not.
            Log.Debug("Setting updated: " + parameterName + " to " + value);
            // Exceptions from DoUpdate are not caught, unlike loads, so a failed write reaches the
            // caller.
            DoUpdate(_category, parameterName, value);
        }

        /// <summary>
        /// Booleans are stored as "Y"/"N", the form LoadBool reads back.
        /// </summary>
        public void Update(string parameterName, bool value)
        {
            DoUpdate(_category, parameterName, value ? "Y" : "N");
        }

        public void Update(string parameterName, int value) { Update(parameterName, value.ToString()); }

        public void Initialize(string parameterName, string value)
        {
            // DoInitialize's exceptions also reach the caller, so a LoadInitial* call can fail
            // before its read.
            DoInitialize(_category, parameterName, value);
        }

        /// <summary>
        /// Any DoLoad failure is logged and turned into null, so callers only see null, never the
        /// exception.
        /// </summary>
        private string PrivateLoad(Enum category, string parameterName){
            try
            {
                string val = DoLoad(category, parameterName);
                // The message is logged only on the first successful read, while the flag is still
                // false.
                if (!_isInitialized)
                {
                    Log.Info("Settings provider is initialized now.");
                }

                // Set on the first successful load; nothing ever sets it back to false.
                _isInitialized = true;
                return val;
            }
            catch (Exception ex)
            {
                // The category and parameter name are joined with '.' only in this message; DoLoad
                // receives them as separate arguments.
                Log.Warn(String.Format ("Unable to load setting '{0}.{1}'",category,parameterName), ex);
                return null;
            }
        }

        /// <summary>
        /// No-op by default; providers that can seed values override it.
        /// </summary>
        protected virtual void DoInitialize(Enum category, string parameterName, string value)
        {
        }

        /// <summary>
        /// Derived stores look up the raw text for the key here. A throw is fine, because
        /// PrivateLoad logs it and returns null. A null return is also read as a missing value.
        /// </summary>
        protected abstract string DoLoad(Enum category, string parameterName);
        
        /// <summary>
        /// Receives values already turned into text, such as "Y"/"N" for booleans and ToString
        /// output for numbers.
        /// </summary>
        protected abstract void DoUpdate(Enum category, string parameterName, string value);
    }
}
