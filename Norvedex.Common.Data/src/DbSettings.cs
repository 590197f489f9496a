using System;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Settings of the data layer (meta category DbSettings), read through a settings provider in the same way
    /// as CommonSettings. Until a provider is set, SQL logging is off and the log file paths are empty.
    /// </summary>
    [Serializable]
    public class DbSettings
    {
        private static DbSettings _staticSettings;
        private SettingsProviderBase _provider;

        /// <summary>
        /// Sets a provider without reading a setting through it first.
        /// </summary>
        public static void SetProviderSkipInitialization(SettingsProviderBase provider)
        {
            _staticSettings = new DbSettings(provider);
        }

        public static DbSettings Current
        {
            get { return _staticSettings; }
        }

        public static void Initialize(SettingsProviderBase provider)
        {
            _staticSettings = new DbSettings(provider);
            _staticSettings._provider.Load("LogAllSql");
        }

        public DbSettings(SettingsProviderBase provider)
        {
            _provider = provider;
        }

        /// <summary>
        /// The named value from the static provider, or null when there is none.
        /// </summary>
        private static string Load(string parameterName)
        {
            DbSettings settings = _staticSettings;
            return settings == null ? null : settings._provider.Load(parameterName);
        }

        /// <summary>
        /// "Y" (any case) traces every SQL statement through DbUtils.Trace.
        /// </summary>
        public static bool LogAllSql
        {
            get { return "Y".Equals(Load("LogAllSql"), StringComparison.OrdinalIgnoreCase); }
        }

        public static bool LogDbSessionID
        {
            get { return "Y".Equals(Load("LogDbSessionID"), StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Folder of the SQL log file, ending with a directory separator.
        /// </summary>
        public static string LogPath
        {
            get { return Load("LogPath") ?? ""; }
        }

        /// <summary>
        /// Folder of the debug copy of the SQL log; empty turns the debug copy off.
        /// </summary>
        public static string LogDebugPath
        {
            get { return Load("LogDebugPath") ?? ""; }
        }

        public static string LogFileName
        {
            get { return Load("LogFileName") ?? ""; }
        }
    }
}
