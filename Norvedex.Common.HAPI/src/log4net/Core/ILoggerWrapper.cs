namespace log4net.Core
{
	/// <summary>
	/// Base interface for all wrappers
	/// </summary>
	/// <remarks>
	/// <para>
	/// Base interface for all wrappers.
	/// </para>
	/// <para>
	/// All wrappers must implement this interface.
	/// </para>
	/// </remarks>
	public interface ILoggerWrapper
	{
		/// <summary>
		/// Get the implementation behind this wrapper object.
		/// </summary>
		/// <value>
		/// The <see cref="Core.ILogger"/> object that implements the specific
		/// functionality for this wrapper object.
		/// </value>
		/// <remarks>
		/// <para>
		/// The object returned by <c>Logger</c> should be crafted to suite 
		/// the implementation.
		/// </para>
		/// <para>
		/// The <see cref="Logger"/> may simply return the same instance every time
		/// or may return a different object for each thread.
		/// </para>
		/// <para>
		/// For example the <see cref="LogImpl"/> wrapper and the <see cref="Logger"/>
		/// implementation return the same <see cref="Core.ILogger"/> object regardless
		/// of the calling thread.
		/// </para>
		/// </remarks>
		ILogger Logger { get; }
	}
}
