using log4net.Appender;

namespace log4net.Repository
{
	/// <summary>
	/// Interface used to configure a logger repository.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Interface used by the <see cref="LoggerManager"/> to
	/// configure the default hierarchy.
	/// </para>
	/// <para>
	/// The <see cref="LoggerManager"/> delegates
	/// the configuring of the repository to a
	/// <see cref="IBasicRepositoryConfigurator"/> instance.
	/// </para>
	/// <para>
	/// The simplest form of configurator will always configure the
	/// same way, whereas a more complex configurator may examine
	/// the application's configuration settings.
	/// </para>
	/// </remarks>
	public interface IBasicRepositoryConfigurator
	{
		/// <summary>
		/// Initialize the repository using the specified appender.
		/// </summary>
		/// <param name="appender">the appender to use to log all logging events</param>
		/// <remarks>
		/// <para>
		/// Configure the repository to route all logging events to the
		/// specified appender.
		/// </para>
		/// </remarks>
		void Configure(IAppender appender);
	}
}
