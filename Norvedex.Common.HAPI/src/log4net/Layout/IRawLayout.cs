using log4net.Core;

namespace log4net.Layout
{
	/// <summary>
	/// Interface for raw layout objects
	/// </summary>
	/// <remarks>
	/// <para>
	/// Interface used to format a <see cref="LoggingEvent"/>
	/// to an object.
	/// </para>
	/// <para>
	/// This interface should not be confused with the
	/// <see cref="ILayout"/> interface. This interface is used
	/// only in the <see cref="RawLayoutAttribute"/> class
	/// as the result of the <see cref="RawLayoutAttribute.CreateLayout"/> method.
	/// </para>
	/// </remarks>
	[Util.TypeConverters.TypeConverter(typeof(RawLayoutConverter))]
	public interface IRawLayout
	{
		/// <summary>
		/// Implement this method to create your own layout format.
		/// </summary>
		/// <param name="loggingEvent">The event to format</param>
		/// <returns>returns the formatted event</returns>
		/// <remarks>
		/// <para>
		/// This method is called by an appender to format
		/// the <paramref name="loggingEvent"/> into an object.
		/// </para>
		/// </remarks>
		object Format(LoggingEvent loggingEvent);
	}
}
