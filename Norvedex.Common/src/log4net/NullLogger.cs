using System;
using log4net;
using log4net.Core;
using log4net.Repository;

namespace log4net
{
	// Summary:
	//     Something to which in-the-field log4net functionality may be delegated.
	public class NullLogger : ILogger
	{
		/// <summary>
		/// Holds no state, so the shared Instance can be used everywhere.
		/// </summary>
		public NullLogger() { }

		#region ILogger implementation

		// Summary:
		//     This generic form is intended to be used by wrappers.
		//
		// Parameters:
		//   callerStackBoundaryDeclaringType:
		//     The declaring type of this event, normally MethodBase.GetCurrentMethod().DeclaringType
		//     but may be set to a different type for delegating loggers, this should be
		//     the first type in the wrappers stack.
		//
		//   level:
		//     The level of the message to be logged
		//
		//   message:
		//     The message object to log
		//
		//   exception:
		//     the exception to log, including its stack trace
		public void Log(Type callerStackBoundaryDeclaringType, Level level, object message, Exception exception) { }

		// Summary:
		//     This is the most generic printing method that is intended to be used by wrappers.
		//
		// Parameters:
		//   logEvent:
		//     The event being logged
		//
		// Remarks:
		//     Logs the event
		public void Log(LoggingEvent logEvent) { }

		// Summary:
		//     Checks if this logger is enabled for a given log4net.Core.Level passed as parameter.
		//
		// Parameters:
		//   level:
		//     The level to check.
		//
		// Returns:
		//     true if this logger is enabled for level, otherwise
		//     false.
		public bool IsEnabledFor(Level level)
		{
			// Reports every level as enabled although nothing is written. Callers that check first
			// will still build their messages, which are then discarded.
			return true;
		}

		// Summary:
		//     The log4net.Repository.ILoggerRepository where this Logger instance is attached
		//     to.
		//
		// Value:
		//     The log4net.Repository.ILoggerRepository that this logger belongs to.
		public ILoggerRepository Repository { get; private set; }
		#endregion

		#region ILog implementation
		// Summary:
		//     Logs a message object with the log4net.Core.Level.Debug level.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		public void Debug(string message) { }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Debug level including the
		//     stack trace of the System.Exception passed as a parameter.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		//
		//   exception:
		//     The exception to log, including its stack trace.
		public void Debug(string message, Exception exception) { }

		// Summary:
		//     Logs a formatted message string with the log4net.Core.Level.Debug level.
		//
		// Parameters:
		//   format:
		//     A String containing zero or more format items
		//
		//   args:
		//     An Object array containing zero or more objects to format
		public void Debug(string format, params object[] args) { }




		/// <summary>
		/// Returns true for the same reason as IsEnabledFor: guarded debug calls still run and
		/// produce no output.
		/// </summary>
		public bool IsDebugEnabled { get { return true; } }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Info level.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		public void Info(string message) { }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Info level including the
		//     stack trace of the System.Exception passed as a parameter.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		//
		//   exception:
		//     The exception to log, including its stack trace.
		public void Info(string message, Exception exception) { }

		// Summary:
		//     Logs a formatted message string with the log4net.Core.Level.Info level.
		//
		// Parameters:
		//   format:
		//     A String containing zero or more format items
		//
		//   args:
		//     An Object array containing zero or more objects to format
		public void Info(string format, params object[] args) { }

		/// <summary>
		/// Always true; info output is discarded.
		/// </summary>
		public bool IsInfoEnabled { get { return true; } }
		// Summary:
		//     Logs a message object with the log4net.Core.Level.Warn level.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		public void Warn(string message) { }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Warn level including the
		//     stack trace of the System.Exception passed as a parameter.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		//
		//   exception:
		//     The exception to log, including its stack trace.
		public void Warn(string message, Exception exception) { }

		// Summary:
		//     Logs a formatted message string with the log4net.Core.Level.Warn level.
		//
		// Parameters:
		//   format:
		//     A String containing zero or more format items
		//
		//   args:
		//     An Object array containing zero or more objects to format
		public void Warn(string format, params object[] args) { }

		/// <summary>
		/// Always true; warn output is discarded.
		/// </summary>
		public bool IsWarnEnabled { get { return true; } }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Error level.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		public void Error(string message) { }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Error level including the
		//     stack trace of the System.Exception passed as a parameter.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		//
		//   exception:
		//     The exception to log, including its stack trace.
		public void Error(string message, Exception exception) { }

		// Summary:
		//     Logs a formatted message string with the log4net.Core.Level.Error level.
		//
		// Parameters:
		//   format:
		//     A String containing zero or more format items
		//
		//   args:
		//     An Object array containing zero or more objects to format
		public void Error(string format, params object[] args) { }

		/// <summary>
		/// Always true; error output is discarded.
		/// </summary>
		public bool IsErrorEnabled { get { return true; } }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Fatal level.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		public void FatalError(string message) { }

		// Summary:
		//     Logs a message object with the log4net.Core.Level.Fatal level including the
		//     stack trace of the System.Exception passed as a parameter.
		//
		// Parameters:
		//   message:
		//     The message object to log.
		//
		//   exception:
		//     The exception to log, including its stack trace.
		public void FatalError(string message, Exception exception) { }

		// Summary:
		//     Logs a formatted message string with the log4net.Core.Level.Fatal level.
		//
		// Parameters:
		//   format:
		//     A String containing zero or more format items
		//
		//   args:
		//     An Object array containing zero or more objects to format
		public void FatalError(string format, params object[] args) { }
		/// <summary>
		/// Always true; fatal output is discarded.
		/// </summary>
		public bool IsFatalErrorEnabled { get { return true; } }

		// Summary:
		//     Gets the name of the logger.
		//
		// Value:
		//     The name of the logger.
		public string Name { get { return string.Empty; } }
		#endregion

		#region static
		/// <summary>
		/// singleton
		/// </summary>
		public static readonly NullLogger Instance = new NullLogger();
		#endregion

		#region ILogger implementation
		/// <summary>
		/// The name is ignored and the same instance is returned, so children share this no-op
		/// behaviour.
		/// </summary>
		public ILogger CreateChildLogger(string name) { return this; }
		#endregion

	}
}
