using System;
using System.Reflection;

using log4net.Repository;


namespace log4net.Core
{
	
	/// <summary>
	/// Delegate used to handle creation of new wrappers.
	/// </summary>
	/// <param name="logger">The logger to wrap in a wrapper.</param>
	/// <returns>The wrapper around the logger <paramref name="logger"/></returns>
	/// <remarks>
	/// <para>
	/// This delegate is called to create a new wrapper instance for the specified logger.
	/// </para>
	/// </remarks>
	public delegate ILoggerWrapper WrapperCreationHandler(ILogger logger);

	/// <summary>
	/// Event handler for the <see cref="IRepositorySelector.LoggerRepositoryCreatedEvent"/>
	/// event. 
	/// </summary>
	/// <remarks>
	/// <para>
	/// Event handler for the <see cref="IRepositorySelector.LoggerRepositoryCreatedEvent"/>
	/// event.
	/// </para>
	/// </remarks>
	public delegate void LoggerRepositoryCreationEventHandler(object sender, LoggerRepositoryCreationEventArgs e);

	/// <summary>
	/// Interface implemented by logger repository plugins.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Interface implemented by logger repository plugins.
	/// </para>
	/// <para>
	/// Plugins define a new mechanism for managing the
	/// set of <see cref="ILoggerRepository"/> that are
	/// known to the system.
	/// </para>
	/// </remarks>
	/// <seealso cref="IPluginFactory"/>
	public interface IRepositorySelector
	{
		/// <summary>
		/// Gets the <see cref="ILoggerRepository"/> for the assembly.
		/// </summary>
		/// <param name="assembly">The assembly to use to lookup the repository.</param>
		/// <returns>
		/// The <see cref="ILoggerRepository"/> for the specified assembly.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Get the <see cref="ILoggerRepository"/> for the assembly specified.
		/// </para>
		/// </remarks>
		ILoggerRepository GetRepository(Assembly assembly);

		/// <summary>
		/// Gets the <see cref="ILoggerRepository"/> for the repository.
		/// </summary>
		/// <param name="repositoryName">The repository to use to lookup the repository.</param>
		/// <returns>
		/// The <see cref="ILoggerRepository"/> for the specified repository.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Get the <see cref="ILoggerRepository"/> for the repository specified.
		/// </para>
		/// </remarks>
		ILoggerRepository GetRepository(string repositoryName);

		/// <summary>
		/// Creates a new repository for the assembly specified.
		/// </summary>
		/// <param name="assembly">The assembly to use to create the repository to associate with the <see cref="ILoggerRepository"/>.</param>
		/// <param name="repositoryType">The type of repository to create, must implement <see cref="ILoggerRepository"/>.</param>
		/// <returns>The new repository.</returns>
		/// <remarks>
		/// <para>
		/// Create a new repository for the assembly specified
		/// </para>
		/// </remarks>
		ILoggerRepository CreateRepository(Assembly assembly, Type repositoryType);

		/// <summary>
		/// Creates a new repository for the repository specified.
		/// </summary>
		/// <param name="repositoryName">The repository to use to create the repository.</param>
		/// <param name="repositoryType">The type of repository to create, must implement <see cref="ILoggerRepository"/>.</param>
		/// <returns>The new repository.</returns>
		/// <remarks>
		/// <para>
		/// Create a new repository for the repository specified
		/// </para>
		/// </remarks>
		ILoggerRepository CreateRepository(string repositoryName, Type repositoryType);

		/// <summary>
		/// Test if a logger repository exists for the repository.
		/// </summary>
		/// <param name="repositoryName">The repository to test.</param>
		/// <returns><c>true</c> if the repository exists.</returns>
		/// <remarks>
		/// <para>
		/// Test if a logger repository exists for the repository specified.
		/// </para>
		/// </remarks>
		bool ExistsRepository(string repositoryName);

		/// <summary>
		/// Gets the all the <see cref="ILoggerRepository"/> instances that exist.
		/// </summary>
		/// <returns>All the <see cref="ILoggerRepository"/> instances that exist.</returns>
		/// <remarks>
		/// <para>
		/// Gets the all the <see cref="ILoggerRepository"/> instances that exist.
		/// </para>
		/// </remarks>
		ILoggerRepository[] GetAllRepositories();

		/// <summary>
		/// Event to notify that a logger repository has been created.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Event to notify that a logger repository has been created.
		/// </para>
		/// </remarks>
		event LoggerRepositoryCreationEventHandler LoggerRepositoryCreatedEvent;
	}
}
