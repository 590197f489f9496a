namespace log4net.Core
{
	/// <summary>
	/// Interface for objects that define a trigger condition for logging events
	/// </summary>
	/// <remarks>
	/// <para>
	/// This interface should be implemented by classes that want to
	/// define custom logging triggers.
	/// </para>
	/// <para>
	/// For example, an appender might send an email only when a particular logging
	/// event occurs.
	/// </para>
	/// </remarks>
	/// <example>
	/// <code>
	/// using System;
	/// using System.Net.Mail;
	/// 
	/// using log4net;
	/// using log4net.Core;
	/// using log4net.Appender;
	/// 
	/// public OnExceptionEvaluator : ITriggeringEventEvaluator
	/// {
	///	 public bool IsTriggeringEvent(LoggingEvent loggingEvent)
	///	 {
	///		return loggingEvent.ExceptionObject != null;
	///	 }
	/// }
	/// </code>
	/// </example>
	public interface ITriggeringEventEvaluator
	{
		/// <summary>
		/// Test if a logging event matches this evaluators trigger condition
		/// </summary>
		/// <param name="loggingEvent">The logging event to check</param>
		/// <returns><c>true</c> if this event triggers, <c>false</c> otherwise</returns>
		/// <remarks>
		/// <para>
		/// Return <c>true</c> if the logging event matches the defined trigger condition,
		/// e.g. is an ERROR level event or the event contains a certain exception.
		/// </para>
		/// </remarks>
		bool IsTriggeringEvent(LoggingEvent loggingEvent);
	}
}
