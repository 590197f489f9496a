#region Using directives

using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using log4net;
using log4net.Core;
using log4net.Layout;
using log4net.Util;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Config;
using Norvedex.Common.Logging;
using log4net.Filter;
using System.Configuration;

#endregion

namespace Norvedex.Common
{
    /// <summary>
    /// Provides methods for logging diagnostic information and error messages to
    /// one or more logging "appender," such as a text file or Windows EventLog.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="Norvedex.Common.Log"/> wraps the Apache-Logging.log4net logging utility.
    /// All of the original log4net configuration machinery is maintained, so any appenders
    /// defined in the .config file or defaults will still work.
    /// </para>
    /// </remarks>
    /// <example>
    /// This sample shows how to log a few messages
    /// <code>
    /// 
    /// static void Main(string[] args)
    /// {
    ///     // configure the application for logging
    ///     Log.Configure(ApplicationCategory.WindowsApp);
    ///     
    ///     // log some errors
    ///     Log.Error("This is a test");
    ///     Log.ErrorFormat("Here is a formatted {0} {1} error.", "second", "test");
    /// }
    /// </code>
    /// </example>
    public static class Log 
    {
        #region Constants

        /// <summary>
        /// Logging configuration file name
        /// </summary>
        public const string LoggingConfigFileName = "logging.config";

        /// <summary>
        /// Name of in-memory recent message appender
        /// </summary>
        private const string RecentMessagesAppenderName = "RecentLogMessagesAppender";

        #endregion

        #region Variables

        /// <summary>
        /// Logging-related thread lock object
        /// </summary>
        private static Object _lock = new Object();

        /// <summary>
        /// Actual logging configuration file path
        /// </summary>
        private static string _configFilePath = null;

        /// <summary>
        /// Class-based log (useful for diagnostics)
        /// </summary>
        private static ILog _classLog = null;

        /// <summary>
        /// NullLogger instance used when attempts are made to log before any logging instance is available
        /// </summary>
        private static ILog _nullLog = new NullLog();

        /// <summary>
        /// Actual logger being used
        /// </summary>
        private static ILog _log = null;

        /// <summary>
        /// Determines whether a log queue of recent messages is maintained in memory
        /// </summary>
        private static bool _maintainsRecentMessageQueue = false;
        
        /// <summary>
        /// Application category
        /// </summary>
        private static ApplicationCategory _appCategory = ApplicationCategory.WebApp;

        /// <summary>
        /// Initialized state
        /// </summary>
        private static bool _initialized = false;

        /// <summary>
        /// Indicates whether this appears to be a web application or not
        /// </summary>
        private static bool _isWebApplication = false;

        #endregion

        #region Properties

        #region Public properties

        /// <summary>
        /// Return path of logging configuration file
        /// </summary>
        public static string ConfigFilePath
        {
            get
            {
                // Before EnsureConfigFile records a path, this falls back to the application base
                // directory. EnsureConfigFile's own default uses the folder of the application's
                // configuration file instead, and the two can differ.
                return _configFilePath ?? Path.Combine(SystemInfo.ApplicationBaseDirectory, LoggingConfigFileName);
            }
        }

        /// <summary>
        /// Determines whether log maintains a queue of recent messages in an in-memory format.
        /// </summary>
        public static bool MaintainsRecentMessageQueue
        {
            // Set by the last Initialize call; Configure leaves it alone.
            get { return _maintainsRecentMessageQueue; }
        }

        /// <summary>
        /// Type of client application that was used to initialized the logging system.
        /// </summary>
        public static ApplicationCategory AppCategory
        {
            get { return _appCategory; }
            // Only Configure changes the category.
            private set { _appCategory = value; }
        }
        

        /// <summary>
        /// Gets the Initialized state of the logging system
        /// </summary>
        public static bool IsInitialized
        {
            // Configure sets this from the repository's configured state, while Initialize sets it
            // to true without that check.
            get { return _initialized; }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Base logger, used internally by Log class exclusively, users should
        /// COMPLETELY ignore this.
        /// </summary>
        internal static ILog Logger
        {
            get
            {
                try
                {
                    // do not proceed unless logging has been initialized
                    if (!_initialized)
                    {
                        // Until Configure or Initialize sets _initialized, every call is routed to
                        // _nullLog instead of log4net, and nothing is buffered for later.
                        return _nullLog;
                    }

                    // return cached log implementation (if one was previously acquired)
                    if (_log == null)
                    {
                        // use fully-qualified thread-safe static reference from log4net logging interface
                        _log = LogManager.GetLogger(AppDomain.CurrentDomain.FriendlyName);
                    }
                }
                catch (Exception ex)
                {
                    // The failure is reported only through log4net's internal log, and the getter
                    // still returns whatever _log holds.
                    LogLog.Error(typeof(Log), "Problem accessing logger implementation", ex);                        
                }

                // Once set, _log is reused for the life of the process. Configure does not clear
                // it, so a logger chosen by Initialize stays in use after reconfiguration.
                return _log;
            }
        }

        #endregion

        #endregion

        #region Initialization methods

        /// <summary>
        /// Initializes a logger to intercept all logging messages regardless of the context.
        /// <remarks>
        /// <para>This is used when the user has not explicitly initialized the logging singleton instance
        /// for a particular type, but later calls a log message from that type. Normally, users are encouraged
        /// to log only after initializing this logging singleton by calling on of the "Initialize" members
        /// from within the constructor or static initializer.</para>
        /// </remarks>
        /// </summary>
        public static void Initialize()
        {
            Initialize(AppDomain.CurrentDomain.FriendlyName);
        }

        /// <summary>
        /// Initializes a logger based on the specified logger name.
        /// </summary>
        /// <param name="loggerName">Name of the logger</param>        
        public static void Initialize(string loggerName)
        {
            // determine whether application type is one which maintains
            // a recent message queue or not
            bool keepRecentMessages = false;
            // AppCategory stays WebApp until Configure runs, so calling this before Configure
            // never keeps recent messages. Only the console, Windows, unit test and plugin
            // categories keep them; service, web and installer programs do not.
            switch (AppCategory)
            {
                case ApplicationCategory.ConsoleApp:
                case ApplicationCategory.WindowsApp:
                case ApplicationCategory.UnitTest:
                case ApplicationCategory.Plugin:
                    keepRecentMessages = true;
                    break;
                default:
                    keepRecentMessages = false;
                    break;
            }

            Initialize(loggerName, keepRecentMessages);
        }

        /// <summary>
        /// Initialize a logger
        /// </summary>
        /// <param name="loggerName">Desired name of logger</param>
        /// <param name="maintainRecentMessageQueue">Whether or not to maintain a recent message queue</param>
        public static void Initialize(string loggerName, bool maintainRecentMessageQueue)
        {
            try
            {
                // lock against thread access
                lock (_lock)
                {
                    // default name to current appdomain friendly name
                    if (string.IsNullOrEmpty(loggerName))
                    {
                        // An empty name falls back to the app domain's friendly name, the same
                        // name the Logger property uses when it has to create a logger itself.
                        loggerName = AppDomain.CurrentDomain.FriendlyName;
                    }

                    // set recent message switch
                    _maintainsRecentMessageQueue = maintainRecentMessageQueue;

                    // initialize logger
                    _log = LogManager.GetLogger(loggerName);

                    // attach appender to maintain a recent message queue in memory if flag is set
                    if (MaintainsRecentMessageQueue)
                    {
                        // Only a log4net hierarchy Logger can take an appender. For any other
                        // implementation the flag stays set but no queue is attached here.
                        var logger = _log.Logger as Logger;
                        if (logger != null && logger.GetAppender(RecentMessagesAppenderName) == null)
                        {
                            var recentMessagesAppender = new RecentMessageAppender(RecentMessagesAppenderName);
                            // An appender is added only when this logger does not already hold
                            // one by that name, and GetRecentMessageAppender reads
                            // whichever one the repository lists first.
                            logger.AddAppender(recentMessagesAppender);
                        }
                    }

                    // mark log as initialized
                    _initialized = true;
                }
            }
            catch (Exception ex)
            {
                // Errors go to log4net's internal log and are never rethrown; _initialized keeps
                // its previous value.
                LogLog.Error(typeof(Log), "Problem initializing logging", ex);
            }
        }

        /// <summary>
        /// Initializes a logger based on the specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        public static void Initialize(Type type)
        {
            // Without a queue argument no queue is kept, unlike Initialize(), which decides by
            // AppCategory. The logger is named after the type's namespace, so all types in one
            // namespace share a logger, and a type in the global namespace gets the app domain's
            // friendly name.
            Initialize(type, false);
        }

        /// <summary>
        /// Initializes a logger based on the specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="maintainRecentMessageQueue">Whether or not to maintain a recent message queue</param>        
        public static void Initialize(Type type, bool maintainRecentMessageQueue)
        {
            // if type is not defined, initialize using app default            
            if (type == null)
            {
                // A null type ignores maintainRecentMessageQueue; the queue then depends on
                // AppCategory.
                Initialize();
                return;
            }
            
            // otherwise intialize for specific type
            Initialize(type.Namespace, maintainRecentMessageQueue);
        }

        #endregion

        #region Configuration methods

        /// <summary>
        /// Will ensure that a config file exists
        /// </summary>
        /// <param name="configPath">Path for configuration file</param>
        /// <param name="defaultConfigStream">Stream representing default config</param>
        public static void EnsureConfigFile(string configPath, Stream defaultConfigStream)
        {
            // no stream => no default config => nothing to write
            if (defaultConfigStream == null)
            {
                // Returning here leaves ConfigFilePath unchanged.
                return;
            }

            try
            {
                // retrieve default config
                using (StreamReader reader = new StreamReader(defaultConfigStream))
                {
                    // Disposing the reader also closes the caller's stream.
                    EnsureConfigFile(configPath, reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                // no problem can configure using in-memory config
                LogLog.Warn(typeof(Log), "Problem retrieving logging configuration from stream", ex);
            }
        }


        /// <summary>
        /// Will ensure that a config file exists
        /// </summary>
        /// <param name="configPath">Path for configuration file</param>
        /// <param name="defaultConfig">Default configuration to use</param>
        public static void EnsureConfigFile(string configPath, string defaultConfig)
        {
            EnsureConfigFile(configPath, defaultConfig, false);
        }


        /// <summary>
        /// Will ensure that a config file exists
        /// </summary>
        /// <param name="configPath">Path for configuration file</param>
        /// <param name="defaultConfig">Default configuration to use</param>
        /// <param name="forceNewConfig">Forces a new config file to be writtenh</param>
        public static void EnsureConfigFile(string configPath, string defaultConfig, bool forceNewConfig)
        {
            // An existing file is replaced only when forceNewConfig is true, so edits made on disk
            // survive restarts. Every failure, including an unwritable folder, ends as a warning,
            // and the caller can still configure from the in-memory XML.
            try
            {   
                // no default config to force => nothing to write
                if (string.IsNullOrEmpty(defaultConfig))
                {
                    // Returning here leaves ConfigFilePath as it was, and an empty default never
                    // produces an empty file.
                    return;
                }

                // default to app base directory path
                if (string.IsNullOrEmpty(configPath))
                {
                    // NOTE: use the directory of the application's configuration file, which
                    // is the app's own directory and should be writable
                    configPath = Path.Combine(Path.GetDirectoryName(SystemInfo.ConfigurationFileLocation), LoggingConfigFileName);
                }

                // set variable in case anything cares to know
                _configFilePath = configPath;

                // write default config file to specified config if one does not already exist
                if (!File.Exists(configPath) || forceNewConfig)
                {
                    // create folder structure if it doesn't exist
                    DirectoryInfo folder = Directory.GetParent(configPath);
                    if (!(folder.Exists))
                    {
                        // CreateDirectory also creates every missing parent folder.
                        Directory.CreateDirectory(folder.FullName);
                    }
                  
                    // write logging file
                    File.WriteAllText(configPath, defaultConfig);
                }
            }
            catch (Exception ex)
            {
                // no problem can configure using in-memory config
                LogLog.Warn(typeof(Log), "Problem writing config file", ex);
            }            
        }


        /// <summary>
        /// Configure using default configuration and specified path for web application
        /// </summary>
        public static void Configure(string configPath, string defaultConfig)
        {
            Configure(configPath, ApplicationCategory.WebApp, defaultConfig, false);
        }

        /// <summary>
        /// Configure using default configuration and specified path
        /// </summary>
        public static void Configure(string configPath, ApplicationCategory appCategory, string defaultConfig)
        {
            Configure(configPath, appCategory, defaultConfig, false);
        }

        /// <summary>
        /// Configure logging system for a predefined application type and an optional
        /// configuration file path
        /// </summary>
        /// <param name="configPath">Config file path (optional)</param>
        /// <param name="appCategory">Application category</param>
        /// <param name="defaultConfig">Default configuration (uses appCategory default if unspecified)</param>
        /// <param name="forceNewConfig">Force a new config file to be written</param>
        public static void Configure(string configPath, ApplicationCategory appCategory, string defaultConfig, bool forceNewConfig)
        {
            // The whole reset and reconfigure runs under _lock, which is shared with Initialize
            // and the recent message methods, so those cannot run in the middle of it. Logging
            // calls themselves do not take the lock.
            lock (_lock)
            {
                try
                {
                    // used for diagnostic purposes later below
                    bool isFileBasedConfiguration = false;

                    // mark uninitialized (until we're sure we've been successful in configuring)
                    _initialized = false;
                    // set app type from category (value may be used somewhere down the chain)
                    AppCategory = appCategory;

                    // use default logging config if one was not specified
                    if (string.IsNullOrEmpty(defaultConfig))
                    {
                        // Substituting the category default first means the file written below
                        // never comes out empty, and the in-memory branch always has XML to load.
                        defaultConfig = GetDefaultLoggingConfiguration(appCategory);
                    }

                    // Resetting first shuts down and removes every existing appender, including a
                    // RecentMessageAppender added by Initialize. Initialize therefore has to run
                    // after Configure for the recent message queue to exist.
                    ResetConfiguration();
                    EnsureConfigFile(configPath, defaultConfig, forceNewConfig);
                    if (string.IsNullOrEmpty(configPath)) { configPath = _configFilePath; }

                    // When the caller passes no path, the path EnsureConfigFile chose is checked,
                    // so a default file written next to the application's configuration file is
                    // loaded and watched.
                    if (File.Exists(configPath ?? "")) 
                    {
                        // configure from config file
                        isFileBasedConfiguration = true;
                        FileInfo configFile = new FileInfo(configPath);
                        // ConfigureAndWatch re-reads the file when it changes, so later edits to
                        // levels or appenders apply without a restart.
                        XmlConfigurator.ConfigureAndWatch(configFile);
                    }
                    else 
                    {
                        isFileBasedConfiguration = false;
                        // configure using in-memory configuration
                        XmlDocument config = new XmlDocument();
                        // Malformed XML throws here. The catch below then leaves _initialized
                        // false, and the class stays on the null logger.
                        config.LoadXml(defaultConfig);
                        XmlConfigurator.Configure(config.DocumentElement);
                    }

                    // This logger exists whether or not configuration succeeded, which is why the
                    // flag is taken from the repository state instead.
                    _classLog = LogManager.GetLogger(typeof(Log));

                    // detect whether repository is configured or not
                    // (if we don't check, we'd appear to be initialized merely because we've
                    // acquired a class type logger - which exists regardless)
                    _initialized = IsRepositoryConfigured;

                    // log this once initialized flag is set appropriately
                    if (_initialized)
                    {
                        // NOTE: we want to make sure this gets logged
                        _classLog.InfoFormat("Logging system configured for {0} via {1}.",
                            appCategory, isFileBasedConfiguration ? configPath : "in-memory configuration");
                    }
                    else
                    {
                        // Reported only through log4net's internal log, since no configured
                        // appender can be relied on at this point.
                        LogLog.Error(typeof(Log), "Failure to configure logging system.");
                    }

                }
                catch (Exception ex)
                {
                    // Any exception leaves logging routed to the null logger until the next
                    // successful Configure.
                    _initialized = false;
                    LogLog.Error(typeof(Log), "Problem configuring app", ex);
                }
            }
        }

        /// <summary>
        /// Gets whether log4net repository has been configured or not
        /// </summary>
        static bool IsRepositoryConfigured 
        {
            get 
            {
                // default to not configured (initialized) when we cannot find underlying hierarchy type of
                // repository (log4net context)
                var hierarchy = GetRepository();
                // A repository that is not a log4net Hierarchy counts as unconfigured, so Log
                // keeps routing to the null logger.
                if (hierarchy == null)
                    return false;

                return hierarchy.Configured;
            }
        }


        /// <summary>
        /// Gets the log4net hierarchy repository, or null when the repository is not a hierarchy.
        /// </summary>
        /// <returns></returns>
        private static Hierarchy GetRepository() {    
            
            return LogManager.GetRepository() as Hierarchy;
        }

        /// <summary>
        /// Configure using default configuration and specified path
        /// </summary>
        public static void Configure(string configPath, ApplicationCategory appCategory)
        {
            Configure(configPath, appCategory, null, false);
        }

        /// <summary>
        /// Configure using default configuration and specified path
        /// </summary>
        public static void Configure(string configPath, ApplicationCategory appCategory, bool forceNewConfig)
        {
            Configure(configPath, appCategory, null, forceNewConfig);
        }

        /// <summary>
        /// Configure logging system for a predefined application type and an optional
        /// configuration file path
        /// </summary>        
        /// <param name="appCategory">Application category</param>
        public static void Configure(ApplicationCategory appCategory) 
        {
            Configure(null, appCategory, null, false);
        }

        /// <summary>
        /// Configure logging system for a predefined application type and an optional
        /// configuration file path
        /// </summary>        
        /// <param name="appCategory">Application category</param>
        /// <param name="forceNewConfig">Forces new config file to be written</param>
        public static void Configure(ApplicationCategory appCategory, bool forceNewConfig)
        {
            Configure(null, appCategory, null, forceNewConfig);
        }

        #endregion 
       
        #region Configuration methods

        /// <summary>
        /// Reset logging configuration
        /// </summary>
        private static void ResetConfiguration()
        {
            try
            {
                // reset configuration
                LogManager.ResetConfiguration();
                // Shutdown closes the old appenders, so file appenders flush and release their
                // files before a new configuration opens them again.
                LogManager.GetRepository().Shutdown();

                // allow repository to accept re-configuration (required for impending .ConfigureAndWatch)
                ((Hierarchy)LogManager.GetRepository()).Clear();
            }
            catch (Exception ex)
            {
                // A failed reset is logged and Configure carries on, applying the new
                // configuration over whatever state remains.
                LogLog.Error(typeof(Log), "Error during logging system configuration reset", ex);
            }
        }

        #endregion        

        #region Logging methods

        /// <summary>
        /// Gets a value indicating whether logging is enabled
        /// </summary>
        public static bool IsDebugEnabled
        {
            get { return Logger.IsDebugEnabled; }
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Debug level.
        /// <para>
        /// This method first checks if this logger is <c>DEBUG</c>
        /// enabled by comparing the level of this logger with the 
        /// log4net.Core.Level.Debug level. If this logger is
        /// <c>DEBUG</c> enabled, then it converts the message object
        /// (passed as parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// <para>
        /// <b>WARNING</b> Note that passing an <see cref="Exception"/> 
        /// to this method will print the name of the <see cref="Exception"/>
        /// but no stack trace. To print a stack trace use the 
        /// <see cref="Debug(object,Exception)"/> form instead.
        /// </para>
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>DEBUG</c>
        /// enabled by comparing the level of this logger with the 
        /// log4net.Core.Level.Debug level. If this logger is
        /// <c>DEBUG</c> enabled, then it converts the message object
        /// (passed as parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// <para>
        /// <b>WARNING</b> Note that passing an <see cref="Exception"/> 
        /// to this method will print the name of the <see cref="Exception"/>
        /// but no stack trace. To print a stack trace use the 
        /// <see cref="Debug(object,Exception)"/> form instead.
        /// </para>
        /// </remarks>
        public static void Debug(object message)
        {
            // Logger is re-evaluated on every call, so messages start flowing as soon as
            // configuration sets _initialized, without callers holding a reference.
            Logger.Debug(message);
        }

        /// <summary>
        /// Log a message and accompanying exception.
        /// <para>
        /// This method behaves in the same manner as the <see cref="Debug(object)"/> method.
        /// This method will also print the name of the <paramref name="exception"/> and
        /// the stack trace of the <paramref name="exception"/>.
        /// </para>
        /// </summary>
        /// <param name="message">message to debug</param>
        /// <param name="exception">exception thrown</param>
        /// <remarks>
        /// <para>
        /// This method behaves in the same manner as the <see cref="Debug(object)"/>
        /// method. This method will also print the name of the <paramref name="exception"/>
        /// and the stack trace of the <paramref name="exception"/>.
        /// </para>
        /// </remarks>
        public static void Debug(object message, Exception exception)
        {
            Logger.Debug(message, exception);
        }

        /// <summary>
        /// Logs a formatted message string with the log4net.Core.Level.Debug level.
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Debug(object,Exception)" /> 
        /// methods instead.
        /// </para>
        /// </summary>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// </remarks>
        public static void DebugFormat(string format, params object[] args)
        {
            // Only the Format methods pass through GetUserMessage. The plain Debug, Info, Warn,
            // Error and Fatal(object) calls log without the client address prefix. The prefix is
            // added to the format string itself, before the arguments are substituted.
            Logger.DebugFormat(GetUserMessage(format), args);            
        }

        /// <summary>
        /// Logs a formatted string with the log4net.Core.Level.Debug level.
        /// </summary>
        /// <param name="provider">An IFormatProvider that supplies culture-specific formatting information.</param>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Debug(object,Exception)" /> 
        /// methods instead.
        /// </para>
        /// </remarks>
        public static void DebugFormat(System.IFormatProvider provider, string format, params object[] args)
        {
            Logger.DebugFormat(provider, GetUserMessage(format), args);            
        }

        /// <summary>
        /// Gets a value indicating whether logging is enabled
        /// </summary>
        public static bool IsInfoEnabled
        {
            get { return Logger.IsInfoEnabled; }
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Info level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public static void Info(object message)
        {
            Logger.Info(message);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Info level including
        /// the stack trace of the Exception passed
        /// as a parameter.
        /// <para>
        /// See the <see cref="Info(object)"/> form for more detailed information.
        /// </para>
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public static void Info(object message, Exception exception)
        {
            Logger.Info(message, exception);
        }

        /// <summary>
        /// Logs a formatted message string with the log4net.Core.Level.Info level.
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Info(object,Exception)" /> 
        /// methods instead.
        /// </para>
        /// </summary>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// </remarks>
        public static void InfoFormat(string format, params object[] args)
        {
            Logger.InfoFormat(GetUserMessage(format), args);            
        }

        /// <summary>
        /// Logs a formatted string with the log4net.Core.Level.Info level.
        /// </summary>
        /// <param name="provider">An IFormatProvider that supplies culture-specific formatting information.</param>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Info(object,System.Exception)" /> 
        /// methods instead.
        /// </para>
        /// </remarks>
        public static void InfoFormat(System.IFormatProvider provider, string format, params object[] args)
        {
            Logger.InfoFormat(provider, GetUserMessage(format), args);            
        }

        /// <summary>
        /// Gets a value indicating whether logging is enabled
        /// </summary>
        public static bool IsWarnEnabled
        {
            get { return Logger.IsWarnEnabled; }
        }

        /// <summary>
        /// Warn exception
        /// </summary>
        /// <param name="ex">exception instance</param>
        public static void Warn(Exception ex) 
        {
            // ex must not be null. Its Message becomes the log message, and the exception supplies
            // the stack trace.
            Logger.Warn(ex.Message, ex);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Warn level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public static void Warn(object message)
        {
            Logger.Warn(message);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Warn level including
        /// the stack trace of the Exception passed
        /// as a parameter.
        /// <para>
        /// See the <see cref="Warn(object)"/> form for more detailed information.
        /// </para>
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public static void Warn(object message, Exception exception)
        {
            Logger.Warn(message, exception);
        }

        /// <summary>
        /// Logs a formatted message string with the log4net.Core.Level.Warn level.
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Warn(object,System.Exception)" /> 
        /// methods instead.
        /// </para>
        /// </summary>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// </remarks>
        public static void WarnFormat(string format, params object[] args)
        {
            Logger.WarnFormat(GetUserMessage(format), args);            
        }

        /// <summary>
        /// Logs a formatted string with the log4net.Core.Level.Warn level.
        /// </summary>
        /// <param name="provider">An IFormatProvider that supplies culture-specific formatting information.</param>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Warn(object,System.Exception)" /> 
        /// methods instead.
        /// </para>
        /// </remarks>
        public static void WarnFormat(System.IFormatProvider provider, string format, params object[] args)
        {
            Logger.WarnFormat(provider, GetUserMessage(format), args);            
        }

        /// <summary>
        /// Gets a value indicating whether logging is enabled
        /// </summary>
        public static bool IsErrorEnabled
        {
            get { return Logger.IsErrorEnabled; }
        }

        /// <summary>
        /// Handle exception and write out details
        /// </summary>
        /// <param name="ex">Exception instance</param>
        public static void Error(Exception ex) 
        {
            // The same rule as Warn(Exception) applies: ex must not be null.
            Logger.Error(ex.Message, ex);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Error level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>ERROR</c>
        /// enabled by comparing the level of this logger with the 
        /// log4net.Core.Level.Error level. If this logger is
        /// <c>ERROR</c> enabled, then it converts the message object
        /// (passed as parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of 
        /// the additivity flag.
        /// </para>
        /// <para>
        /// <b>WARNING</b> Note that passing an Exception to this
        /// method will print the name of the Exception but no stack 
        /// trace. To print a stack trace use the 
        /// <see cref="Error(object,Exception)"/> form instead.
        /// </para>
        /// </remarks>
        public static void Error(object message)
        {
            Logger.Error(message);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Error level including
        /// the stack trace of the Exception passed
        /// as a parameter.
        /// <para>
        /// See the <see cref="Error(object)"/> form for more detailed information.
        /// </para>
        /// </summary>
        /// <param name="message">message to log</param>
        /// <param name="exception">exception</param>
        public static void Error(object message, Exception exception)
        {
            Logger.Error(message, exception);
        }

        /// <summary>
        /// Logs a formatted message string with the log4net.Core.Level.Error level.
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Error(object,Exception)" /> 
        /// methods instead.
        /// </para>
        /// </summary>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// </remarks>
        public static void ErrorFormat(string format, params object[] args)
        {
            // ErrorFormat(Exception, ...) differs from this method. It formats with string.Format
            // in the current culture and logs through Error, so its message carries no client
            // address prefix.
            Logger.ErrorFormat(GetUserMessage(format), args);            
        }

        /// <summary>
        /// Human friendly, formatted version of the above method - extends existing
        /// behavior with exception handling.
        /// </summary>
        /// <param name="exception">exception</param>
        /// <param name="format">.NET format string</param>
        /// <param name="args">format string substitutions</param>        
        public static void ErrorFormat(System.Exception exception, string format, params object[] args)
        {
            // build message from provided args
            string message = string.Format(format, args);
            // output as part of error
            Error(message, exception);
        }

        /// <summary>
        /// Logs a formatted string with the log4net.Core.Level.Error level.
        /// </summary>
        /// <param name="provider">An IFormatProvider that supplies culture-specific formatting information.</param>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        public static void ErrorFormat(System.IFormatProvider provider, string format, params object[] args)
        {
            Logger.ErrorFormat(provider, GetUserMessage(format), args);            
        }

        /// <summary>
        /// Gets a value indicating whether logging is enabled
        /// </summary>
        public static bool IsFatalEnabled
        {
            get { return Logger.IsFatalEnabled; }
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Fatal level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>FATAL</c> enabled
        /// by comparing the level of this logger with the 
        /// log4net.Core.Level.Fatal level. If this logger is
        /// <c>FATAL</c> enabled, then it converts the message object
        /// (passed as parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then
        /// proceeds to call all the registered appenders in this logger
        /// and also higher in the hierarchy depending on the value of the
        /// additivity flag.
        /// </para>
        /// <para>
        /// <b>WARNING</b> Note that passing an Exception to this
        /// method will print the name of the Exception but no stack 
        /// trace. To print a stack trace use the <see cref="Fatal(object,Exception)"/> 
        /// form instead.
        /// </para>
        /// </remarks>
        public static void Fatal(object message)
        {
            Logger.Fatal(message);
        }

        /// <summary>
        /// Logs a message object with the log4net.Core.Level.Fatal level including
        /// the stack trace of the Exception passed
        /// as a parameter.
        /// <para>
        /// See the <see cref="Fatal(object)"/> form for more detailed information.
        /// </para>
        /// </summary>
        /// <param name="message">the message to log</param>
        /// <param name="exception">exception</param>
        public static void Fatal(object message, Exception exception)
        {
            Logger.Fatal(message, exception);
        }

        /// <summary>
        /// Logs a formatted message string with the log4net.Core.Level.Fatal level.
        /// <para>
        /// This method does not take an Exception object to include in the
        /// log event. To pass an Exception, use one of the <see cref="Fatal(object,Exception)" /> 
        /// methods instead.
        /// </para>
        /// </summary>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the String.Format 
        /// method.
        /// </para>
        /// </remarks>
        public static void FatalFormat(string format, params object[] args)
        {
            // FatalFormat(Exception, ...) likewise formats with string.Format and skips the client
            // address prefix.
            Logger.FatalFormat(GetUserMessage(format), args);            
        }

        /// <summary>
        /// Human friendly, formatted version of the above method - extends existing
        /// behavior with exception handling.
        /// </summary>
        /// <param name="exception">exception</param>
        /// <param name="format">.NET format string</param>
        /// <param name="args">format string substitutions</param>        
        public static void FatalFormat(System.Exception exception, string format, params object[] args)
        {
            // build message from provided args
            string message = string.Format(format, args);
            // output as part of error
            Fatal(message, exception);
        }

        /// <summary>
        /// Logs a formatted string with the log4net.Core.Level.Fatal level.
        /// </summary>
        /// <param name="provider">An IFormatProvider that supplies culture-specific formatting information.</param>
        /// <param name="format">Format string of the message to log.</param>
        /// <param name="args">An Object array containing zero or more objects to format.</param>
        public static void FatalFormat(System.IFormatProvider provider, string format, params object[] args)
        {
            Logger.FatalFormat(provider, GetUserMessage(format), args); 
        }

        #endregion

        #region Message Context Methods

        /// <summary>
        /// Allows contexts to be pushed on the queue - returns a disposable
        /// that can be used locally
        /// <remarks>
        /// Used to decorate log messages with the class and method name
        /// Syntax: using(Log.PushContext("MethodName"))
        /// </remarks>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static IDisposable PushContext(params string[] context)
        {
            // concatenate with class + method name
            string ndc = Str.SmartConcatenate(".", context);
            // add to log4net NDC stack
            return log4net.ThreadContext.Stacks["NDC"].Push(ndc);
        }

        /// <summary>
        /// Allows contexts to be pushed on the queue - returns a disposable
        /// that can be used locally
        /// <remarks>
        /// Used to decorate log messages with the class and method name
        /// Syntax: using(Log.PushContext(MethodInfo.GetCurrentMethod()))
        /// </remarks>
        /// </summary>
        /// <param name="methodBase"></param>
        /// <returns></returns>
        public static IDisposable PushContext(System.Reflection.MethodBase methodBase)
        {
            // Pushes the declaring type's short name and the method name as two parts. Disposing
            // the returned object pops the entry from this thread's NDC stack.
            return PushContext(new string[] { methodBase.DeclaringType.Name, methodBase.Name });
        }

        #endregion

        #region Utility logging methods

        /// <summary>
        /// Retrieve default logging configurations for various application types
        /// </summary>
        /// <param name="configType">Type of application</param>
        /// <returns></returns>
        public static string GetDefaultLoggingConfiguration(ApplicationCategory configType)
        {
            switch (configType)
            {
                case ApplicationCategory.WebApp:
                    return Properties.Resources.DefaultWebAppLoggingConfig;

                case ApplicationCategory.WindowsService:
                    return Properties.Resources.DefaultWinServiceLoggingConfig;

                case ApplicationCategory.ConsoleApp:
                    return Properties.Resources.DefaultConsoleAppLoggingConfig;

                case ApplicationCategory.WindowsApp:
                    return Properties.Resources.DefaultWinAppLoggingConfig;

                case ApplicationCategory.UnitTest:
                    return Properties.Resources.DefaultUnitTestLoggingConfig;

                case ApplicationCategory.Installer:
                    return Properties.Resources.DefaultInstallerLoggingConfig;

                default:
                    // Categories without a dedicated resource, such as Plugin, get the generic
                    // default configuration.
                    return Properties.Resources.DefaultLoggingConfig;
            }
        }
        
        /// <summary>
        /// Determines where the logging configuration file is stored: the folder named in the
        /// "NorvedexLoggingConfigFolder" app setting, else a folder below the temp path; if the settings
        /// cannot be read, the application base directory is used.
        /// </summary>
        /// <returns></returns>
        public static string GetLoggingConfigFile()
        {
            // determine logging config file path
            string folderPath = null;
            try
            {
                // The app setting wins when present. It names only a folder; the file name is
                // always logging.config.
                folderPath = ConfigurationManager.AppSettings.Get("NorvedexLoggingConfigFolder");

                if (string.IsNullOrEmpty(folderPath))
                {
                    // Example: with a temp path of T, the file becomes
                    // T\NorvedexLogs\logging.config. The folder is not created here;
                    // EnsureConfigFile creates it when it writes.
                    folderPath = Path.Combine(Path.GetTempPath(), "NorvedexLogs");
                }
            }
            catch (Exception)
            {
                // Reached only when reading the app settings throws, for example because the
                // application's configuration file is malformed.
                folderPath = SystemInfo.ApplicationBaseDirectory;
            }
            string configPath = Path.Combine(folderPath, LoggingConfigFileName);
            return configPath;
        }

        #endregion

        #region Logging utility methods

        /// <summary>
        /// Returns all of the current loggers
        /// </summary>
        /// <returns></returns>
        public static ILogger[] GetAllLoggers()
        {
            // log4net's current loggers do not include the root logger; SetLoggingLevel changes
            // the root level.
            return LogManager.GetRepository().GetCurrentLoggers();
        }

        /// <summary>
        /// Set the logging threshold for loggers with a specified name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="level"></param>
        public static void SetLoggerLevel(string name, log4net.Core.Level level)
        {
            if (string.IsNullOrEmpty(name)) { name = "root"; }
            foreach (ILogger log in GetAllLoggers())
            {
                Logger l = (Logger)(log);
                // Matching is by exact, case-sensitive name, and every logger with that name is
                // changed. No match changes nothing.
                if (l.Name == name) { l.Level = level; }
            }
        }

        /// <summary>
        /// Disables a particular by name
        /// </summary>
        /// <param name="name"></param>
        public static void DisableLogger(string name) 
        {
            // Off on a logger also silences its descendants that have no level of their own, since
            // log4net loggers inherit the nearest level that is set.
            SetLoggerLevel(name, Level.Off);
        }

        /// <summary>
        /// Sets the root logging level to the supplied level
        /// </summary>
        public static void SetLoggingLevel(log4net.Core.Level level)
        {
            // Root logger
            Hierarchy hierarchy = LogManager.GetRepository() as Hierarchy;
            // Set root level
            if (hierarchy != null) { hierarchy.Root.Level = level; }
        }

        /// <summary>
        /// Turn on debug logging
        /// </summary>
        public static void SetDebugLogging() 
        {
            // Only the root level changes; loggers with an explicit level of their own keep it.
            SetLoggingLevel(Level.Debug);
        }

        /// <summary>
        /// Turn on info logging
        /// </summary>
        public static void SetInfoLogging() 
        {
            SetLoggingLevel(Level.Info);
        }

        /// <summary>
        /// Turn on warn logging
        /// </summary>
        public static void SetWarnLogging() 
        {
            SetLoggingLevel(Level.Warn);
        }

        /// <summary>
        /// Turn on error logging
        /// </summary>
        public static void SetErrorLogging() 
        {
            SetLoggingLevel(Level.Error);
        }

        /// <summary>
        /// Turn on fatal logging
        /// </summary>
        public static void SetFatalLogging() 
        {
            SetLoggingLevel(Level.Fatal);
        }

        /// <summary>
        /// Set the logging root logger level to off => logs nothing
        /// </summary>
        public static void DisableAllLogging()
        {
            // Root logger
            Hierarchy hierarchy = LogManager.GetRepository() as Hierarchy;
            // Log nothing
            if (hierarchy != null) { hierarchy.Root.Level = Level.Off; }
        }

        /// <summary>
        /// Returns all appenders defined on root and internal levels
        /// </summary>
        /// <returns></returns>
        public static IAppender[] GetAllAppenders() 
        {
            // create listing of appenders defined on the root and internal levels
            var appenders = new ArrayList();
            // A repository that is not a Hierarchy yields an empty array.
            var hierarchy = LogManager.GetRepository() as Hierarchy;
            if (hierarchy != null)
            {
                // get appenders defined on root
                appenders.AddRange(hierarchy.Root.Appenders);
                // get appenders defined on regular loggers (which should include file-based appenders for .config-based systems)
                foreach (Logger logger in hierarchy.GetCurrentLoggers()) 
                {
                    // An appender attached to several loggers appears once per logger, so the same
                    // instance can be listed more than once.
                    appenders.AddRange(logger.Appenders);
                }
            }
            // return as IAppender array
            return appenders.ToArray(typeof(IAppender)) as IAppender[];
        }

        /// <summary>
        /// Renders a list of appenders to the console
        /// </summary>
        public static void DumpAppenders()
        {
            // Example line: "Appender: Type=[ConsoleAppender] Name=[Console] Threshold=[DEBUG]",
            // with "No Threshold Set" inside the brackets when no threshold is set.
            foreach (AppenderSkeleton appender in GetAllAppenders()) 
            {
                // format and write appender details to console
                string info = string.Format("Appender: Type=[{0}] Name=[{1}] Threshold=[", appender.GetType().Name, appender.Name);
                if (appender.Threshold == null)
                {
                    info += "No Threshold Set";
                }
                else 
                {
                    info += appender.Threshold.Name;
                }
                info += "]";

                // output appender info
                Console.WriteLine(info);
            }
        }

        /// <summary>
        /// Sets the threshold (log level) for an appender with a given name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="level"></param>
        public static void SetAppenderThreshold(string name, Level level)
        {
            // Matching is by exact, case-sensitive name, and every matching appender changes. A
            // duplicate listing just sets the same value twice, and an unknown name changes
            // nothing.
            foreach (AppenderSkeleton appender in GetAllAppenders()) 
            {
                // check if appender has a matching name
                if (appender.Name == name) 
                { 
                    // set appender threshold
                    appender.Threshold = level; 
                }   
            }
        }

        /// <summary>
        /// Disables the appender with the supplied name
        /// </summary>
        /// <param name="name"></param>
        public static void DisableAppender(string name) 
        {
            // A threshold of Off leaves the appender attached, so a later SetAppenderTo call turns
            // it back on.
            SetAppenderThreshold(name, Level.Off);
        }

        /// <summary>
        /// Sets the appender with the supplied name to the debug level
        /// </summary>
        /// <param name="name"></param>
        public static void SetAppenderToDebug(string name)
        {
            SetAppenderThreshold(name, Level.Debug);
        }

        /// <summary>
        /// Sets the appender with the supplied name to the info level
        /// </summary>
        /// <param name="name"></param>
        public static void SetAppenderToInfo(string name)
        {
            SetAppenderThreshold(name, Level.Info);
        }
        
        /// <summary>
        /// Sets the appender with the supplied name to the warn level
        /// </summary>
        /// <param name="name"></param>
        public static void SetAppenderToWarn(string name)
        {
            SetAppenderThreshold(name, Level.Warn);
        }

        /// <summary>
        /// Sets the appender with the supplied name to the error level
        /// </summary>
        /// <param name="name"></param>
        public static void SetAppenderToError(string name)
        {
            SetAppenderThreshold(name, Level.Error);
        }

        /// <summary>
        /// Sets the appender with the supplied name to the fatal level
        /// </summary>
        /// <param name="name"></param>
        public static void SetAppenderToFatal(string name)
        {
            SetAppenderThreshold(name, Level.Fatal);
        }

        /// <summary>
        /// For internal use only.  Retrieves the first appender in the repository that is a RecentMessageAppender
        /// or carries the recent message appender name.  If none found, returns null.
        /// </summary>
        /// <returns>Null when instance not found</returns>
        private static RecentMessageAppender GetRecentMessageAppender()
        {
            // look up the appender registered by the application upon initialization each time,
            // in case the logger has been reconfigured
            foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
            {
                // return on the first match
                if (appender is RecentMessageAppender || appender.Name == RecentMessagesAppenderName)
                {
                    // The first appender that matches by type or by name ends the search. A
                    // same-named appender of another type makes this return null, even if a
                    // RecentMessageAppender is listed later.
                    return appender as RecentMessageAppender;
                }
            }
            // not found, must be configured
            return null;
        }
        
        /// <summary>
        /// Gets a string of the most recently logged messages.
        /// </summary>        
        public static string GetRecentLogMessages()
        {
            // lock against thread interference
            lock (_lock)
            {
                try
                {                    
                    // check whether this instance is maintaining a recent messages queue at all                    
                    if (MaintainsRecentMessageQueue)
                    {
                        // MaintainsRecentMessageQueue reflects the last Initialize call, not
                        // whether an appender is still attached, so a null lookup is still
                        // possible here.
                        RecentMessageAppender rma = GetRecentMessageAppender();                        
                        if (rma != null)
                        {
                            return rma.ToString();
                        }
                    }
                }
                catch (Exception) 
                {
                    // error retrieving message queue
                    return "Unable to retrieve recent log messages.";
                }

                // no queue maintained or no RecentMessageAppender found => return that fact
                return "No recent log messages";
            }
        }
        
        /// <summary>
        /// Clears the recent log message queue (for appropriate application types only).
        /// </summary>
        public static void ClearRecentLogMessages()
        {
            // lock against thread interference
            lock (_lock)
            {
                try
                {
                    // check whether this instance is maintaining a recent messages queue at all
                    if (MaintainsRecentMessageQueue)
                    {
                        // clear queued messages
                        RecentMessageAppender rma = GetRecentMessageAppender();
                        if (rma != null)
                        {
                            // Clearing happens under _lock, but appends made by logging calls do
                            // not take that lock.
                            rma.Clear();
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    // best effort only here; warn
                    LogLog.Warn(typeof(Log), "Problem clearing recent log message queue", ex);
                }
            }
        }

        /// <summary>
        /// Web clients get user-friendly messages indicating which session the
        /// message is associated with via the IP.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private static string GetUserMessage(object message)
        {
            // Any failure while reading the request, for example when ASP.NET has no request
            // available in the current context, falls back to the bare message text without a
            // prefix.
            try
            {
                string ip = string.Empty;
                // HttpContext and Request.UserHostAddress are valid
                if (HttpContext.Current != null)
                {                    
                    // Seeing one request context sets _isWebApplication for the rest of the
                    // process. From then on, messages logged outside a request, such as from
                    // background threads, still get a blank padded prefix so that columns stay
                    // aligned.
                    ip = HttpContext.Current.Request.UserHostAddress;
                    _isWebApplication = true;
                }
                else if (_isWebApplication)
                {
                    // HttpContext.Current is null, but application is a web-based one => use empty string for prefix
                    ip = "";
                }

                if (_isWebApplication)
                { 
                    // Pads the address to 16 characters so messages start in one column. For
                    // example, an 11-character address gets 5 trailing spaces. Longer addresses,
                    // such as full IPv6 forms of up to 39 characters, are kept whole and push the
                    // message right.
                    ip = ip.PadRight(16, ' '); // add separation
                }

                // A null message adds nothing to the concatenation, so the result is the prefix
                // alone: 16 spaces in a web application, otherwise an empty string.
                return ip + message  ?? string.Empty;
            }
            catch (Exception)
            {
                // always return a valid message
                return message == null ? string.Empty : message.ToString();
            }
        }        

        /// <summary>
        /// Retrieves a particular appender by name
        /// </summary>
        /// <param name="name">Name of appender</param>
        /// <returns></returns>
        public static IAppender GetAppender(string name)
        {
            IAppender result = null;

            try
            {
                // The first exact-name match wins. The result is null when nothing matches or the
                // lookup fails.
                foreach (AppenderSkeleton appender in GetAllAppenders())
                {
                    // return matching appender
                    if (appender.Name == name)
                    {
                        result = appender;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogLog.Error(typeof(Log), String.Format("Problem retrieving appender {0}", name), ex);
            }
            return result;
        }

        #endregion
    }
}
