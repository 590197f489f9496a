using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Text;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Static settings facade: every value is read from the config file first, then from a database
	/// copy of the Settings table refreshed at most every REFRESH_INTERVAL. Subclasses add their
	/// own typed properties on top of Load.
	/// </summary>
	public abstract class BaseSettings
	{
		/// <summary>
		/// Guarded by lock(_dbCache) only while refreshing; reads in Load take no lock and rely on
		/// Hashtable allowing one writer with many readers.
		/// </summary>
		private static Hashtable _dbCache = new Hashtable();
		/// <summary>
		/// Holds null for names absent from the config file, so a miss is cached too and the config
		/// file is read once per name.
		/// </summary>
		private static Hashtable _confCache = new Hashtable();
		/// <summary>
		/// Starting at the minimum date makes the first Load that misses the config file always
		/// trigger a database refresh.
		/// </summary>
		private static DateTime _lastCheck = Db.GetMinimumDate();
		/// <summary>
		/// 1000 * 60 * 5 = 300000 ms, compared against TotalMilliseconds in UpdateCacheValues.
		/// </summary>
		private const int REFRESH_INTERVAL = 1000 * 60 * 5; // 5 minutes
		private static bool _traceDisabled = false;
		private static ChangedSettingsHandler _dbCacheChanged;

		protected BaseSettings()
		{
		}

        public delegate void ChangedSettingsHandler();
        /// <summary>
        /// Raised after each database refresh so holders of values derived from settings can reload
        /// them. Handlers run inside lock(_dbCache), so a handler that calls Load on another thread
        /// would block until the refresh ends.
        /// </summary>
        public static event ChangedSettingsHandler DBCacheChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _dbCacheChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _dbCacheChanged -= value;
            }
        }

        public static bool PRELOAD_ALIAS_MAP_CACHE
        {
            // Missing settings come back as an empty string, so an unset flag reads as false; only
            // "Y" in any case is true.
            get { return Load("PRELOAD_ALIAS_MAP_CACHE").ToUpper().Equals("Y"); }
        }

        public static string EVENT_LOG_NAME
		{
			get { return Load("EVENT_LOG_NAME"); }
		}

		public static string EVENT_SOURCE
		{
			get { return Load("EVENT_SOURCE"); }
		}

		public static bool CRITICAL_EVENTS_ENABLED
		{
			get { return Load("CRITICAL_EVENTS_ENABLED").ToUpper().Equals("Y"); }
		}

		public static string CRITICAL_EVENT_LOG_NAME
		{
			get { return Load("CRITICAL_EVENT_LOG_NAME"); }
		}

		public static string CRITICAL_EVENT_SOURCE
		{
			get { return Load("CRITICAL_EVENT_SOURCE"); }
		}

		public static string PERFORMANCE_COUNTERS_CATEGORY
		{
			get { return Load("PERFORMANCE_COUNTERS_CATEGORY"); }
		}

		public static string REDIRECT_ALL_EMAIL_TO
		{
			get { return Load("REDIRECT_ALL_EMAIL_TO"); }
		}
		
		public static string COPY_ALL_EMAIL_TO
		{
			get { return Load("COPY_ALL_EMAIL_TO"); }
		}

		public static string SEND_ERROR_NOTIFICATIONS_TO
		{
			get { return Load("SEND_ERROR_NOTIFICATIONS_TO"); }
		}

		public static string DEBUG_EMAIL
		{
			get { return Load("DEBUG_EMAIL"); }
		}

		public static string SYSTEM_EMAIL_ADDRESS
		{
			get { return Load("SYSTEM_EMAIL_ADDRESS"); }
		}

		public static string SUPPORT_EMAIL_ADDRESS
		{
			get { return Load("SUPPORT_EMAIL_ADDRESS"); }
		}

		public static string IOTM_SUPPORT_EMAIL_ADDRESS
		{
			get { return Load("IOTM_SUPPORT_EMAIL_ADDRESS"); }
		}

		public static string SALES_EMAIL_ADDRESS
		{
			get { return Load("SALES_EMAIL_ADDRESS"); }
		}

		public static string BOT_IPS
		{
			get { return Load("BOT_IPS"); }
		}

        internal static bool DISABLE_TRACE_LOGGING
        {
            get { return _traceDisabled; }
            set
            {
                // The compare outside the lock skips taking the type lock when the value is
                // unchanged.
                if (_traceDisabled != value)
                {
                    lock (typeof(BaseSettings))
                    {
                        _traceDisabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the given parameter or an empty string if the parameter does
        /// not exist. First checks the config file settings, then the cached settings
        /// loaded in from the database. If neither one returns a non-null value,
        /// returns an empty string.
        /// </summary>
        /// <param name="parameterName"></param>
        protected static string Load(string parameterName)
        {
            // first, try config file settings (try each time, cache internally)
            if (LoadFromConfig(parameterName) == null)
            {
                // no setting in config file, so try to load the DB cache
                // if we have to hit it, will refresh all the DB cached values
                UpdateCacheValues();
            }

            // now, try the config cache ..
            if (_confCache.Contains(parameterName) && _confCache[parameterName] != null)
            {
                // A config file value wins over a database value of the same name, even after a
                // database refresh.
                return (string)_confCache[parameterName];
            }

            // now, try the DB cache ..
            if (_dbCache.Contains(parameterName) && _dbCache[parameterName] != null)
            {
                // Stored database values are never null, because a null column is cached as "", so
                // an explicitly empty database value also returns String.Empty.
                return (string)_dbCache[parameterName];
            }


            // not configured, return an empty string
            return String.Empty;
        }

        /// <summary>
        /// Calls TryLoad(parameterName, defaultValue, true)
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string TryLoad(string parameterName, string defaultValue)
        {
            return TryLoad(parameterName, defaultValue, true);
        }

        /// <summary>
        /// Calls Load(parameterName) and, if an empty string is returned (meaning the value was
        /// not loaded), returns the defaultValue instead
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string TryLoad(string parameterName, string defaultValue, bool logOnDefaultValue)
        {
            string val = null;
            try
            {
                // Any failure, including an unreadable config file, is swallowed here and treated
                // as an unset value.
                val = Load(parameterName);
            }
            catch (System.Exception) { }

            // An empty value is replaced by the default; logOnDefaultValue only controls whether
            // that is logged.
            if (Str.IsEmpty(val))
            {
                // ok, we couldn't load it, so log a message saying so
                if (logOnDefaultValue)
                Log.InfoFormat("Unable to load configured value for setting '{0}'.  Defaulting to '{1}' instead.",
                    parameterName, defaultValue);

                return defaultValue;
            }

            // check return value, convert to string to handle nulls
            try
            {
                // Convert.ChangeType on a null string returns null rather than throwing.
                return (string)Convert.ChangeType(val, typeof(String));
            }
            catch (System.Exception)
            {
                // conversion failed, return default
                return defaultValue;
            }
        }

        public static decimal TryLoadDecimal(string parameterName, decimal fallBackToValue)
        {
            // The null default means an empty result is logged and returned as null, which the
            // IsEmpty check below then treats as unset.
            string stringValue = TryLoad(parameterName, null);
            if (!Str.IsEmpty(stringValue))
            {
                // Only missing values fall back; a present but malformed value throws
                // FormatException from Parse.
                return decimal.Parse(stringValue);
            }
            return fallBackToValue;
        }

        public static int TryLoadInt(string parameterName, int fallBackToValue)
        {
            string stringValue = TryLoad(parameterName,null);
            if (!Str.IsEmpty(stringValue))
            {
                return int.Parse(stringValue);
            }
            return fallBackToValue;
        }

        /// <summary>
        /// Tries to load the requested setting from the database as "Y"es or "N"o.  Otherwise,
        /// a fallback bool value is provided to be used as the default if necessary.  The fallback value
        /// will be applied if the requested setting value is not Y, regardless if it was found
        /// in the database (i.e. if "A" gets loaded, false is returned)
        /// </summary>
        /// <param name="parameterName">parameter in the database to load.  Should be of a two-"char"
        /// type which can equal "Y"es or "N"o; however, loading "A" will not return an error or cause problems</param>
        /// <param name="fallBackToValue">value to return if the requested setting is not "Y"</param>
        /// <returns></returns>
        public static bool TryLoadBool(string parameterName, bool fallBackToValue)
        {
            // The fallback is passed as "Y" or "N" so the same comparison below covers both the
            // loaded and the defaulted case.
            string stringValue = TryLoad(parameterName, fallBackToValue?"Y":"N");
            return stringValue.ToUpper().Equals("Y");
        }


        private static void UpdateCacheValues()
        {
            // hold a lock since we may be modifying cache in order to ensure thread safety
            lock (_dbCache)
            {
                // refresh the cache once the refresh interval has elapsed
                if ((DateTime.Now - _lastCheck).TotalMilliseconds > REFRESH_INTERVAL)
                {
                    SettingsModel.SettingDataTable db_table = new SettingsModel.SettingDataTable();
                    // set the  timestamp high so any other threads that come into here
                    // will not attempt to update before this thread has completed refreshing
                    _lastCheck = DateTime.Now;

                    // Only on the very first load; these two names get a value even if the
                    // Settings table lacks them, and the table's rows below override them.
                    if (_dbCache.Count == 0)
                    {
                        // create some of these cached on fresh instantiation, so RIA won't throw
                        // errors once per app bounce
                        SetDbCacheValue("LOG_ALL_SQL", "N");
                        SetDbCacheValue("LOG_DB_SESSION_ID", "N");
                    }

                    // refresh table with settings from db
                    Lib.TraceFormat("Refreshing all settings.", new object[0]);
                    Db.Select(db_table, "SELECT DISTINCT ID, Name, Value, Description FROM Settings S");

                    // Rows are upserted, not cleared first, so a setting deleted from the table
                    // keeps its last cached value until the process restarts.
                    foreach (SettingsModel.SettingRow row in db_table.Rows)
                    {
                        // A null Value is cached as "" so it still counts as present in the
                        // database cache.
                        string value = row.IsValueNull() ? "" : row.Value;
                        SetDbCacheValue(row.Name, value);
                    }

                    // Stamped again after the query so the next interval is counted from when the
                    // refresh finished.
                    _lastCheck = DateTime.Now;
                    Lib.Trace(ToString());

                    //update any loaded singletons
                    if (_dbCacheChanged != null)
                    {
                        _dbCacheChanged();
                    }

                }
            }
        }

        private static void SetDbCacheValue(string keyName, string keyValue)
        {
            Lib.TraceFormat("Setting {0} = {1}.", keyName, keyValue);
            if (!_dbCache.ContainsKey(keyName))
            {
                _dbCache.Add(keyName, keyValue);
            }
            else
            {
                _dbCache[keyName] = keyValue;
            }
        }

        /// <summary>
        /// Returns the config value or null. Only a missing key (InvalidOperationException) is
        /// treated as absent; any other read error becomes an ArgumentException for the caller.
        /// </summary>
        private static string LoadFromConfig(string parameterName)
        {
            // return value from memory cache if loaded
            if (_confCache.ContainsKey(parameterName))
            {
                return (string)_confCache[parameterName];
            }

            // create a config reader
            AppSettingsReader rdr = new AppSettingsReader();
            string pval;
            // attempt to load from the config file
            try
            {
                pval = (string)rdr.GetValue(parameterName, typeof(string));
            }
            catch (InvalidOperationException) // value is not in config file
            {
                // just log it and return null
                Lib.Trace("Attempt to load parameter \"" + parameterName + "\" from config file failed. Will try loading database value.");
                pval = null;
            }
            catch (Exception e) // other exceptions - eco type, config file is really screwed up
            {
                throw new ArgumentException("Error loading settings parameter from config file: " + parameterName, e);
            }

            // add the retrieved parameter to the cache so we don't have to hit again
            lock (_confCache)
            {
                if (!_confCache.ContainsKey(parameterName))
                {
                    _confCache.Add(parameterName, pval);
                }
                else
                {
                    _confCache[parameterName] = pval;
                }
            }

            return pval;
        }

        /// <summary>
        /// Exposes snapshot of config values loaded at any given time.
        /// </summary>
        private static string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Current config file configuration settings:\n");

            foreach (string key in _confCache.Keys)
            {
                sb.AppendFormat("\t{0} : {1}", key, _confCache[key] != null ? _confCache[key] : "(none)");
            }

            sb.Append("Current database configuration settings:\n");

            foreach (string key in _dbCache.Keys)
            {
                sb.AppendFormat("\t{0} : {1}", key, _dbCache[key] != null ? _dbCache[key] : "(none)");
            }

            return sb.ToString();
        }
	}
}
