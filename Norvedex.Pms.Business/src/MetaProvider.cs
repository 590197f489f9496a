using System;
using System.Collections;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A meta provider intended to be used by pms settings providers
    /// providing a basic caching mechanism (valid 300 seconds)
    /// </summary>
    public class MetaProvider : FileSettingsProvider
    {
        /// <summary>
        /// Milliseconds (300000 = 5 minutes). It is static, so suspending or resuming affects every
        /// provider instance.
        /// </summary>
        private static double RefreshInterval = DefaultRefreshInterval;
        private const double DefaultRefreshInterval = 300000;
        /// <summary>
        /// Gets or sets a value indicating whether [fallback to number value].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [fallback to number value]; otherwise, <c>false</c>.
        /// </value>
        public bool FallbackToNumberValue = true;

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public override bool IsInitialized
        {
            // A provider with an empty cache reports itself as not initialized even when the base
            // is ready.
            get { return base.IsInitialized && _cache != null && _cache.Count > 0; }
        }

        protected Hashtable _cache = new Hashtable();
        /// <summary>
        /// Starting at the minimum date makes the first load fetch every setting.
        /// </summary>
        private DateTime _lastCheck = Db.GetMinimumDate();
        protected StateToken _token;

        /// <summary>
        /// Suspends the updating meta settings.
        /// </summary>
        public static void SuspendUpdatingMetaSettings()
        {
            RefreshInterval = double.MaxValue;
        }

        /// <summary>
        /// Resumes the updating meta settings.
        /// </summary>
        public static void ResumeUpdatingMetaSettings()
        {
            RefreshInterval = DefaultRefreshInterval;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProvider"/> class.
        /// </summary>
        /// <param name="settingsCategory">The settings category.</param>
        public MetaProvider(Enum settingsCategory)
            : this(settingsCategory, StateToken.Static)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaProvider"/> class.
        /// </summary>
        /// <param name="settingsCategory">The settings category.</param>
        /// <param name="token">The token.</param>
        public MetaProvider(Enum settingsCategory, StateToken token)
        {
            using (Log.PushContext(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name))
            {
                // PAID is the token's PortalAccountId.
                Log.DebugFormat(@"MetaProvider for category '{0}' is constructed with PAID='{1}'", settingsCategory.ToString(), token.PortalAccountId);
                _category = settingsCategory;
                _token = token;
            }
        }

        /// <summary>
        /// Loads the specified value.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="parameterName">The value.</param>
        /// <returns></returns>
        protected override string DoLoad(Enum category, string parameterName)
        {
            lock (this)
            {
                UpdateCacheValues();
                // A cached value wins; otherwise the base file provider supplies the value.
                if (_cache.Contains(parameterName))
                {
                    if (_cache[parameterName] != null)
                    {
                        return (string) _cache[parameterName];
                    }
                }
                // The base is called with a null category.
                return (base.DoLoad(null, parameterName));
            }
        }

        /// <summary>
        /// Updates the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="parameterName">The value.</param>
        /// <param name="value">The value.</param>
        protected override void DoUpdate(Enum category, string parameterName, string value)
        {
            // The database is written first, then the cache, so a failed write leaves the cache
            // unchanged.
            MetaAttribute.SetOrCreate(_token, (MetaCategory)category, parameterName, value);
            SetDbCacheValue(parameterName, value);
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            // Forces the next load to do a full refetch, because the minimum date counts as
            // infinitely stale.
            _lastCheck = Db.GetMinimumDate();
        }

        /// <summary>
        /// Updates the cache values.
        /// </summary>
        protected void UpdateCacheValues()
        {
            lock(this)
            {
                using (Log.PushContext(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name))
                {
                    // TotalMilliseconds never exceeds double.MaxValue, so while refresh is
                    // suspended this test is never true.
                    if ((DateTime.Now - _lastCheck).TotalMilliseconds > RefreshInterval)
                    {
                        bool resume = false;
                        if (RefreshInterval != double.MaxValue)
                        {
                            SuspendUpdatingMetaSettings();
                            resume = true;
                        }

                        Log.DebugFormat(@"MetaProvider for category '{0}' and PAID='{1}' is refreshing data from Db because last check was on {2}", _category.ToString(), _token.PortalAccountId, _lastCheck);

                        if(resume)
                        {
                            ResumeUpdatingMetaSettings();
                        }

                        // Only settings changed since the previous check are fetched, so the cache
                        // is refreshed incrementally.
                        DateTime lastUpdate = _lastCheck;
                        _lastCheck = DateTime.Now;

                        MetaAttributeCollection meta = MetaAttributeCollection.GetSettings(_category.ToString(), lastUpdate, _token);
                        foreach (MetaAttribute metaAttribute in meta)
                        {
                            string stringValue = metaAttribute.StringValue;

                            // An empty string value falls back to the number value, then the date
                            // value, each formatted with the current culture.
                            if (Str.IsEmpty(stringValue) && FallbackToNumberValue)
                            {
                                if (metaAttribute.NumberValue.HasValue)
                                {
                                    stringValue = metaAttribute.NumberValue.Value.ToString();
                                }
                                else if (metaAttribute.DateTimeValue.HasValue)
                                {
                                    stringValue = metaAttribute.DateTimeValue.Value.ToString();
                                }
                            }

                            SetDbCacheValue(metaAttribute.Name, stringValue);
                        }
                        _lastCheck = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the DB cache value.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="keyValue">The key value.</param>
        protected void SetDbCacheValue(string keyName, string keyValue)
        {
            using (Log.PushContext(System.Reflection.MethodBase.GetCurrentMethod().Name))
            {
                // Null is stored as "", so a key that exists in the cache always has a non-null
                // value.
                if (keyValue == null)
                    keyValue = "";
                Log.DebugFormat(@"Loaded setting: {0} = '{1}'", keyName, keyValue);
                if (!(_cache).ContainsKey(keyName))
                {
                    (_cache).Add(keyName, keyValue);
                }
                else
                {
                    _cache[keyName] = keyValue;
                }
            }
        }
	}
}
