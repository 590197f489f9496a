using System;
using System.Configuration;
using System.Collections;
using System.Web.Caching;

namespace Norvedex.Common {
    public class FileSettingsProvider : SettingsProviderBase {
        protected Hashtable _confCache = new Hashtable();
        /// <summary>
        /// The category is prefixed here and LoadFromConfig is called with a null category, so the
        /// key is never prefixed twice. Keys take the form "Category.Name".
        /// </summary>
        protected override string DoLoad(Enum category, string parameterName) {
            // if category is set the parameter is the same for all categories
            // to distinguish parameters from different categories name should
            // be prepended with the category name
            if (category != null) {
                parameterName = category + "." + parameterName;
            }
            LoadFromConfig(null, parameterName);
            // A null result is cached as well, marking a key that is absent from the config file,
            // so later calls skip the config read.
            if (_confCache.Contains(parameterName) && _confCache[parameterName] != null) {
                return (string)_confCache[parameterName];
            }
            else {
                return null;
            }
        }
        protected override void DoUpdate(Enum category, string parameterName, string value) {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
        /// <summary>
        /// Loads the specified configuration key from the application settings
        /// and returns its value, caching the result.
        /// </summary>
        /// <param name="category">Category of the setting.</param>
        /// <param name="parameterName">Configuration Name to Retrieve </param>
        /// <returns>string value of the configuration, or null if the key is not in the config file</returns>
        /// <exception cref="ArgumentException">If reading the key from the config file fails</exception>
        protected string LoadFromConfig(Enum category, string parameterName) {
            if (category != null) {
                parameterName = category + "." + parameterName;
            }
            // The read is outside the lock, so two threads may both read the config; the locked
            // write below tolerates that.
            if (_confCache.ContainsKey(parameterName))
                return (string)_confCache[parameterName];

            AppSettingsReader configurationAppSettings = new AppSettingsReader();
            string value;
            try {
                value = (string)configurationAppSettings.GetValue(parameterName, System.Type.GetType("System.String"));
            }
            catch (InvalidOperationException) {
                // AppSettingsReader throws InvalidOperationException for a missing key. This is
                // treated as "not in file" and cached as null, not as an error.
                Log.Info("Attempt to load parameter \"" + parameterName + "\" from config file failed. Will use database value.");
                value = null; // it is not in the config file so it needs to be loaded from database
            }
            catch (Exception e) {
                Log.Error(e);
                throw new ArgumentException("Error loading settings parameter from config file: " + parameterName, e);
            }

            lock (_confCache) {
                if (!_confCache.ContainsKey(parameterName)) {
                    // Re-checked under the lock because another thread may have added the key
                    // since the unlocked check.
                    _confCache.Add(parameterName, value);
                }
                else {
                    _confCache[parameterName] = value;
                }
            }
            return value;
        }
    }
}
