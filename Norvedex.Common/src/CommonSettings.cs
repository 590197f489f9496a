using System;
using System.Diagnostics;

namespace Norvedex.Common
{
  /// <summary>
  /// provides access to configuration values through a settings provider,
  /// with fallback values when no provider has been initialized
  /// </summary>
  /// <remarks>
  /// Typically setttings are accessed using the Current property.
  /// Settings objects can also be instantiated directly.
  /// </remarks>
  [Serializable]
  public class CommonSettings
  {
    /// <summary>
    /// Null until Initialize or SetProviderSkipInitialization runs. While null, each static
    /// property either falls back or throws, depending on the property.
    /// </summary>
    private static CommonSettings _staticSettings;
    /// <summary>
    /// Static and shared by every instance. The instance getters overwrite these with the last
    /// value read from a provider, so afterwards they serve as the fallback.
    /// </summary>
    private static TraceLevels _traceLevel = TraceLevels.On;
    private static int _traceRetentionDays = 5;
    private SettingsProviderBase _provider;

    /// <summary>
    /// Sets a provider without Initializing the Static Provider (attempting to lad it from a config file).
    /// </summary>
    /// <param name="provider"></param>
    public static void SetProviderSkipInitialization(SettingsProviderBase provider)
    {
      // Unlike Initialize, no setting is read here.
      _staticSettings = new CommonSettings(provider);
    }

    public static CommonSettings Current
    {
      get { return _staticSettings; }
    }

    public static void Initialize(SettingsProviderBase provider)
    {
      _staticSettings = new CommonSettings(provider);
      // The result is not kept. A provider exception here propagates out of Initialize after
      // _staticSettings has already been replaced.
      _staticSettings._provider.Load("TraceLevel");
    }

    public CommonSettings(SettingsProviderBase provider)
    {
      _provider = provider;
    }

    #region Properties

    public bool IsProviderInitializedSetting
    {
      get
      {
        // A null provider counts as not initialized, so getters guarded by this property fall back
        // instead of throwing.
        if (_provider == null)
        {
          return false;
        }
        return _provider.IsInitialized;
      }
    }

    public static bool IsProviderInitialized
    {
      get { return _staticSettings != null && _staticSettings.IsProviderInitializedSetting; }
    }

    /// <summary>
    /// Determine whether debug messages will be shown.
    /// </summary>
    public TraceLevels TraceLevelSetting
    {
      get
      {
        if (IsProviderInitializedSetting)
        {
          // Not wrapped in try, so a missing or unknown level name makes Enum.Parse throw to the
          // caller. A parsed value is stored in the shared static field.
          _traceLevel = (TraceLevels) Enum.Parse(typeof (TraceLevels), _provider.Load("TraceLevel"));
        }
        return _traceLevel;
      }
    }

    public static TraceLevels TraceLevel
    {
      get
      {

        if (_staticSettings == null)
        {
          return _traceLevel;
        }

        return _staticSettings.TraceLevelSetting;

      }
    }

    public int TraceFileRetentionSetting
    {
      get
      {
        if (IsProviderInitializedSetting)
          try
          {
            // On any failure the previous value stays: either the default of 5 or the last one
            // loaded.
            _traceRetentionDays = _provider.LoadInt("TraceFileRetention");
          }
          catch
          {
          }
        return _traceRetentionDays;
      }
    }

    public static int TraceFileRetention
    {
      get
      {
        if (_staticSettings == null)
        {
          return _traceRetentionDays;
        }
        return _staticSettings.TraceFileRetentionSetting;
      }
    }

    public string EventLogNameSetting
    {
      get
      {
        if (IsProviderInitializedSetting)
        {
          try
          {
            return _provider.Load("EventLogName");
          }
          catch
          {
          }
        }
        // Returned when the provider is not initialized or Load throws.
        return "Application";
      }
    }

    public static string EventLogName
    {
      get
      {
        if (_staticSettings == null)
        {
          return "Application";
        }
        return _staticSettings.EventLogNameSetting;
      }
    }

    public string EventSourceSetting
    {
      get {
                if (IsProviderInitializedSetting)
                {
                    try
                    {
                        return _provider.Load("EventSource");
                    }
                    catch
                    {
                    }
                }
                return "NORVEDEX Hospitality";
            }
    }

    public static string EventSource
    {
      get {
                if (_staticSettings == null)
                {
                    return "NORVEDEX Hospitality";
                }
                return _staticSettings.EventSourceSetting;
            }
    }

    public bool CriticalEventsEnabledSetting
    {
      // Unguarded getters need a non-null provider. Static wrappers below that do not catch throw
      // NullReferenceException while Current is null.
      get { return _provider.LoadBool("CriticalEventsEnabled"); }
    }

    public static bool CriticalEventsEnabled
    {
      get
      {
        try
        {
          // Any failure, including having no settings at all, counts as enabled.
          return _staticSettings.CriticalEventsEnabledSetting;
        }
        catch
        {
          //some exceptions could not be logged because of this, there for we 
          //have to log them even when we don't know.
          return true;
        }
      }
    }

    public string CriticalEventLogNameSetting
    {
      get { return _provider.Load("CriticalEventLogName"); }
    }

    public static string CriticalEventLogName
    {
      get { return _staticSettings.CriticalEventLogNameSetting; }
    }

    public string CriticalEventSourceSetting
    {
      get { return _provider.Load("CriticalEventSource"); }
    }

    public static string CriticalEventSource
    {
      get { return _staticSettings.CriticalEventSourceSetting; }
    }

    public string PerformanceCountersCategorySetting
    {
      get { return _provider.Load("PerformanceCountersCategory"); }
    }

    public static string PerformanceCountersCategory
    {
      get { return _staticSettings.PerformanceCountersCategorySetting; }
    }

    public string RedirectAllEmailToSetting
    {
      get { return _provider.Load("RedirectAllEmailTo"); }
    }

    /// <summary>
    /// Email handler will redirect to this address
    /// </summary>
    public static string RedirectAllEmailTo
    {
      get
      {
        try
        {
          return _staticSettings.RedirectAllEmailToSetting;
        }
        catch
        {
          // Any failure, including having no settings, yields an empty string.
          return "";
        }
      }
    }

    public string CopyAllEmailToSetting
    {
      get { return _provider.Load("CopyAllEmailTo"); }
    }

    /// <summary>
    /// Default recipient email address for email logging
    /// </summary>
    public static string CopyAllEmailTo
    {
      get {
                if (IsProviderInitialized)
                    return _staticSettings.CopyAllEmailToSetting;

                return "exception-monitor@mail.example";
            }
    }

    public string SendErrorNotificationsToSetting
    {
      get { return _provider.Load("SendErrorNotificationsTo"); }
    }

    public static string SendErrorNotificationsTo
    {
      get {
                return IsProviderInitialized
                    ? _staticSettings.SendErrorNotificationsToSetting
                    : "exceptions-monitor@mail.example";
            }
    }

    public string DebugEmailSetting
    {
      get { return _provider.Load("DebugEmail"); }
    }

    /// <summary>
    /// Email address used to send debugging (trace) information to when EventLogging is "Email".
    /// </summary>
    public static string DebugEmail
    {
      get { return _staticSettings.DebugEmailSetting; }
    }

    public string SystemEmailAddressSetting
    {
      get { return _provider.Load("SystemEmailAddress"); }
    }

    /// <summary>
    /// Email address used when hardcoding a system address for email.
    /// </summary>
    public static string SystemEmailAddress
    {
      get { return IsProviderInitialized ? _staticSettings.SystemEmailAddressSetting : "system@mail.example"; }
    }

    public string SupportEmailAddressSetting
    {
      get {
                // This checks the static settings, not this instance's provider. A directly
                // created instance reads its own provider only once the static settings are
                // initialized.
                if (IsProviderInitialized)
                    return _provider.Load("SupportEmailAddress");

                return "support@mail.example";
            }
    }

    /// <summary>
    /// Email address used for support notices
    /// </summary>
    public static string SupportEmailAddress
    {
      get
      {
        if (_staticSettings == null)
        {
          return "support@mail.example";
        }
        return _staticSettings.SupportEmailAddressSetting;
      }
    }

    public string SalesEmailAddressSetting
    {
      get { return _provider.Load("SalesEmailAddress"); }
    }

    /// <summary>
    /// Email address used for sales notices
    /// </summary>
    public static string SalesEmailAddress
    {
      get { return _staticSettings.SalesEmailAddressSetting; }
    }

    public string BotIPsSetting
    {
      get { return _provider.Load("BotIPs"); }
    }


    /// <summary>
    /// List of allowed bot IP ranges separated by a comma or
    /// semi-colin in the following form.
    /// 203.0.113.0-203.0.113.127, 203.0.113.128-203.0.113.255
    /// </summary>
    public static string BotIPs
    {
      get
      {
        // Checks only that settings exist, not that the provider is initialized.
        return _staticSettings == null ? "" : _staticSettings.BotIPsSetting;
      }
    }


    /// <summary>
    /// Toggles logging on or off.
    /// </summary>
    /// <param name="on"></param>
    public void ToggleTraceLogging(bool on)
    {
      // An instance method that changes the shared static level for all instances. With an
      // initialized provider, the next TraceLevelSetting read replaces it with the provider's
      // value.
      lock (typeof (CommonSettings))
      {
        _traceLevel = on ? TraceLevels.On : TraceLevels.Off;
      }
    }


    public string Log4NetConfigFileSetting
    {
      get { return _provider.Load("LOG4NET_CONFIG_PATH"); }
    }

    /// <summary>
    /// This controls the location of the file that controls logging when called from legacy code.
    /// </summary>
    public static string Log4NetConfigFile
    {
      get { return _staticSettings.Log4NetConfigFileSetting; }
    }

    #endregion
  }
}
