namespace log4net.Repository.Hierarchy
{
	/// <summary>
	/// Factory for creating <see cref="Logger"/> objects.
	/// </summary>
	public interface ILoggerFactory
	{
		/// <summary>
		/// Create a new <see cref="Logger"/> object.
		/// </summary>
		/// <param name="name">the name to use for the new <see cref="Logger"/></param>
		/// <returns>the new <see cref="Logger"/> instance</returns>
		/// <remarks>
		/// <para>
		/// Create a new <see cref="Logger"/> instance.
		/// </para>
		/// <para>
		/// This method is not expected to return a log4net.<see cref="LogImpl"/> (or subtype).
		/// These instances are constructed and wrapped by the framework.
		/// </para>
		/// </remarks>
		Logger CreateLogger (string name);
	}
}
