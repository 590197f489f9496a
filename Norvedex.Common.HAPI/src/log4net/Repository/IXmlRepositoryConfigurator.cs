using System.Xml;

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
	/// <see cref="IXmlRepositoryConfigurator"/> instance.
	/// </para>
	/// <para>
	/// The configurator should not reset the repository before configuring
	/// unless explicitly configured to do so, see <see cref="LoggerRepositorySkeleton.Configured"/>
	/// for more information.
	/// </para>
	/// </remarks>
	public interface IXmlRepositoryConfigurator
	{
		/// <summary>
		/// Initialize the repository using the specified config.
		/// </summary>
		/// <param name="element">the element containing the root of the config.</param>
		/// <remarks>
		/// <para>
		/// The schema for the XML configuration data is described by 
		/// <c>log4net.dtd</c>
		/// </para>
		/// </remarks>
		void Configure(XmlElement element);
	}
}
