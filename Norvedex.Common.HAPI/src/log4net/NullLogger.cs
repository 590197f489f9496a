/*
 * Implements ILogger as a logger that discards everything: each Debug, Info, Warn, Error and
 * FatalError overload and both Log methods have empty bodies. Every enabled check reports true.
 * Callers that guard their calls with IsDebugEnabled or IsEnabledFor still reach the logging
 * calls, which then do nothing.
 */
using System;

using log4net.Core;
using log4net.Repository;

namespace log4net
{
	/// <summary>
	/// Null pattern Log4net
	/// </summary>
	[Serializable()]
	public class NullLogger : ILogger
	{
        /// <summary>
        /// Shared instance; the class holds no state, so one object can serve every caller.
        /// </summary>
        public static readonly NullLogger Instance = new NullLogger();

		#region ILogger Area

	  public void Debug(string message)
	  {
	  }

	  public void Debug(string message, System.Exception exception)
	  {
	  }

	  public void Debug(string format, params object[] args)
	  {
	  }

	  public bool IsDebugEnabled
	  {
		get { return true; }
	  }

	  public void Info(string message)
	  {
	  }

	  public void Info(string message, System.Exception exception)
	  {
	  }

	  public void Info(string format, params object[] args)
	  {
	  }

	  public bool IsInfoEnabled
	  {
		get { return true; }
	  }

	  public void Warn(string message)
	  {
	  }

	  public void Warn(string message, System.Exception exception)
	  {
	  }

	  public void Warn(string format, params object[] args)
	  {
	  }

	  public bool IsWarnEnabled
	  {
		get { return true; }
	  }

	  public void Error(string message)
	  {
	  }

	  public void Error(string message, System.Exception exception)
	  {
	  }

	  public void Error(string format, params object[] args)
	  {
	  }

	  public bool IsErrorEnabled
	  {
		get { return true; }
	  }

	  public void FatalError(string message)
	  {
	  }

	  public void FatalError(string message, System.Exception exception)
	  {
	  }

	  public void FatalError(string format, params object[] args)
	  {
	  }

	  public bool IsFatalErrorEnabled
	  {
		get { return true; }
	  }

	  public string Name
	  {
		// The name is always an empty string.
		get { return string.Empty; }
	  }

		public void Log(System.Type callerStackBoundaryDeclaringType, Level level, object message, System.Exception exception)
		{
		}

		public void Log(LoggingEvent logEvent)
		{
		}

		public bool IsEnabledFor(Level level)
		{
			return true;
		}

		public ILoggerRepository Repository
		{
		// No repository stands behind this logger, so callers reading Repository must handle null.
		get { return null; }
		}

		public ILogger CreateChildLogger(string name)
		{
			// Child loggers are this same instance, so any tree of named loggers collapses into
			// one silent object.
			return this;
		}
		#endregion


        public NullLogger()
        {
        }

	}
}
