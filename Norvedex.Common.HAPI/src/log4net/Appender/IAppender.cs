using log4net.Core;

namespace log4net.Appender
{
	/// <summary>
	/// <para>
	/// Implement this interface for your own strategies for outputting log 
	/// statements.
	/// </para>
	/// </summary>
	public interface IAppender
	{
		/// <summary>
		/// Log the logging event in Appender specific way.
		/// </summary>
		/// <param name="loggingEvent">the event to log</param>
		/// <remarks>
		/// <para>
		/// This method is called to log a message into this appender.
		/// </para>
		/// </remarks>
		void DoAppend(LoggingEvent loggingEvent);

		/// <summary>
		/// Closes the appender and releases resources.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Releases any resources allocated within the appender such as file handles,
		/// network connections, etc.
		/// </para>
		/// <para>
		/// It is a programming error to append to a closed appender.
		/// </para>
		/// </remarks>
		void Close();

		/// <summary>
		/// Gets or sets the name of this appender.
		/// </summary>
		/// <value>The name of the appender.</value>
		/// <remarks>
		/// <para>
		/// The name uniquely identifies the appender.
		/// </para>
		/// </remarks>
		string Name { get; set; }
	}

	/// <summary>
	/// An Appender that can take an array of LoggingEvents as a single batch
	/// </summary>
	public interface IBulkAppender : IAppender
	{
		/// <summary>
		/// Log the logging events in Appender specific way.
		/// </summary>
		/// <param name="loggingEvents">the events to log</param>
		/// <remarks>
		/// <para>
		/// This method is called to log an array of events into this appender.
		/// </para>
		/// </remarks>
		void DoAppend(LoggingEvent[] loggingEvents);
	}
}
