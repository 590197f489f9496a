using log4net.Core;

namespace log4net.Filter
{
	/// <summary>
	/// Decision result from a filter
	/// </summary>
	public enum FilterDecision
	{
		/// <summary>
		/// The log event must be dropped immediately without
		/// consulting with the remaining filters, if any, in the chain.
		/// </summary>
		Deny = -1,

		/// <summary>
		/// This filter is neutral with respect to the log event. 
		/// The remaining filters, if any, should be consulted for a final decision.
		/// </summary>
		Neutral = 0,

		/// <summary>
		/// Accept this log event. 
		/// The event should be logged without consulting with other filters in the chain.
		/// </summary>
		Accept = 1
	}

	/// <summary>
	/// Interface that filters should implement
	/// </summary>
	/// <remarks>
	/// <para>
	/// Interface that filters should implement to be chained together
	/// into a decision chain.
	/// </para>
	/// <para>
	/// The filter is responsible for returning a <see cref="FilterDecision"/>
	/// in response to the <see cref="Decide"/> method. The <see cref="Decide"/>
	/// method parameter contains the <see cref="LoggingEvent"/> that should
	/// be checked.
	/// </para>
	/// </remarks>
	public interface IFilter : IOptionHandler
	{
		/// <summary>
		/// Decide if the <see cref="Core.LoggingEvent"/> should be logged through
		/// an <see cref="Appender.IAppender"/>.
		/// </summary>
		/// <param name="loggingEvent">The <see cref="Core.LoggingEvent"/> to decide upon</param>
		/// <returns>The decision of the filter</returns>
		/// <remarks>
		/// <para>
		/// If the decision is <see cref="FilterDecision.Deny"/>, then the event will be
		/// dropped. If the decision is <see cref="FilterDecision.Neutral"/>, then the next
		/// filter, if any, will be invoked. If the decision is <see cref="FilterDecision.Accept"/> then
		/// the event will be logged without consulting with other filters in
		/// the chain.
		/// </para>
		/// </remarks>
		FilterDecision Decide(LoggingEvent loggingEvent);

		/// <summary>
		/// Property to get and set the next filter
		/// </summary>
		/// <value>
		/// The next filter in the chain
		/// </value>
		/// <remarks>
		/// <para>
		/// Filters are typically composed into chains. This property allows the next filter in
		/// the chain to be accessed.
		/// </para>
		/// </remarks>
		IFilter Next { get; set; }
	}
}
