/*
 * Per-user settings kept as meta attribute records, with a hashtable cache. Before each load the
 * cache is refreshed, at most once per interval, with settings changed since the last check. A key
 * missing from the cache gets an empty record saved and "" cached. Updates write the cache first,
 * then save the record. Refresh resets the check time so the next load fetches everything again.
 */
using System;
using System.Collections;

namespace Norvedex.Pms.Business
{
    public class UserMetaProvider : Norvedex.Common.SettingsProviderBase
    {
        /// <summary>
        /// In milliseconds: 300000 ms is five minutes.
        /// </summary>
        private const int RefreshInterval = 300000;

        StateToken _state;
        double _userID;
        private Hashtable _cache = new Hashtable();
        /// <summary>
        /// Starting at the minimum date makes the first refresh fetch every stored setting for the
        /// user.
        /// </summary>
        private DateTime _lastCheck = Norvedex.Common.Data.Db.GetMinimumDate();

        public UserMetaProvider(StateToken state, Enum settingsCategory, double userID)
        {
            _state = state;
            _userID = userID;
            _category = settingsCategory;
        }

        protected override string DoLoad(Enum category, string parameterName)
        {
            UpdateCacheValues();

            // A cached "" counts as a hit, so an empty record is created at most once per key.
            if (_cache.Contains(parameterName) && _cache[parameterName] != null)
            {
                return (string)_cache[parameterName];
            }

            MetaAttribute setting = MetaAttribute.New(_state);
            setting.RecordID = _userID;
            setting.Category = _category.ToString();
            setting.Name = parameterName;
            setting.StringValue = "";
            setting.Save();

            SetDbCacheValue(parameterName, "");
            return "";
        }

        public void Refresh()
        {
            _lastCheck = Norvedex.Common.Data.Db.GetMinimumDate();
        }

        protected override void DoUpdate(Enum category, string parameterName, string value)
        {
            SetDbCacheValue(parameterName, value);

            MetaAttribute.Criteria crit = new MetaAttribute.Criteria();
            crit.Category = category.ToString();
            crit.Name = parameterName;
            crit.RecordID = _userID;

            // Reuses the stored record for this user, category and name, or creates one if none
            // exists.
            MetaAttribute setting = MetaAttribute.Get(crit);
            if (setting == null)
            {
                setting = MetaAttribute.New(_state);
                setting.RecordID = _userID;
                setting.Category = category.ToString();
                setting.Name = parameterName;
            }

            if (value.Length > 3900)
            {
                setting.StringValue = null;
                setting.XmlValue = value;
            }
            else
            {
                setting.StringValue = null;
                setting.XmlValue = value;
            }
            setting.Save();
        }

        private void UpdateCacheValues()
        {
            lock (this)
            {
                // The lock lets one caller at a time test and move the check time. The old time is
                // kept for the query: a check at 10:00 followed by one at 10:06 fetches changes
                // since 10:00 and records 10:06.
                if ((DateTime.Now - _lastCheck).TotalMilliseconds > RefreshInterval)
                {
                    DateTime fetchDate = _lastCheck;
                    _lastCheck = DateTime.Now;

                    MetaAttributeCollection keyValues = MetaAttributeCollection.GetSettings(_category.ToString(), fetchDate, _userID, _state);

                    foreach (MetaAttribute keyValue in keyValues)
                    {
                        // StringValue is used unless null or empty, then XmlValue.
                        SetDbCacheValue(keyValue.Name, String.IsNullOrEmpty(keyValue.StringValue) ? keyValue.XmlValue : keyValue.StringValue);
                    }
                }
            }
        }

        private void SetDbCacheValue(string keyName, string keyValue)
        {
            // A null becomes "", so the cache never holds null and DoLoad treats the key as found.
            if (keyValue == null)
            {
                keyValue = "";
            }
            
            Norvedex.Common.Log.Debug("Loaded setting: " + keyName + " = '" + keyValue + "' for user " + _userID.ToString());

            // An existing cached value is always overwritten, so a null or empty value clears a
            // key already cached.
            if (!_cache.ContainsKey(keyName))
            {
                _cache.Add(keyName, keyValue);
            }
            else
            {
                _cache[keyName] = keyValue;
            }
        }
    }
}
