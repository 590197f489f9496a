namespace log4net.Core
{
	/// <summary>
	/// Interface that can be implemented by logging events to support delayed formatting
	/// </summary>
	/// <remarks>
	/// <para>
	/// This interface can be implemented by logging events to support delayed formatting
	/// of the event message.
	/// </para>
	/// <para>
	/// <see cref="GetFixedObject"/> is called to get an object can 
	/// be safely used outside of the lifetime of the logging event.
	/// </para>
	/// </remarks>
	public interface IFixingRequired
	{
		/// <summary>
		/// Get a object can be safely used outside of the lifetime of the 
		/// logging event.
		/// </summary>
		/// <returns>A replacement collection of properties.</returns>
		/// <remarks>
		/// <para>
		/// Get a object can be safely used outside of the lifetime of the 
		/// logging event. This is called when the logging event needs to be buffered.
		/// </para>
		/// </remarks>
		object GetFixedObject();
	}
}
