namespace log4net.Plugin
{
	/// <summary>
	/// Interface used to create plugins.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Interface used to create a plugin.
	/// </para>
	/// </remarks>
	public interface IPluginFactory
	{
		/// <summary>
		/// Creates the plugin object.
		/// </summary>
		/// <returns>the new plugin instance</returns>
		/// <remarks>
		/// <para>
		/// Creates the plugin object.
		/// </para>
		/// </remarks>
		IPlugin CreatePlugin();
	}
}
