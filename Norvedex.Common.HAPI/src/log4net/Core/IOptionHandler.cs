namespace log4net.Core
{
	/// <summary>
	/// Lifecycle interface for components that require explicit
	/// activation and prepearation before they can be used.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Lifecycle interface for components that require explicit
	/// activation and prepearation before they can be used.
	/// </para>
	/// </remarks>
	public interface IOptionHandler
	{
		/// <summary>
		/// Activate the options on the object.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Activate the options that where previously set with calls to properties.
		/// </para>
		/// <para>
		/// This allows an object to defer activation of it's options until all
		/// options have been set. This is required for components which have
		/// related options that remain ambiguous until all are set.
		/// </para>
		/// <para>
		/// If a component implements this interface then this method must be called
		/// after its properties have been set before the component can be used.
		/// </para>
		/// </remarks>
		void ActivateOptions();
	}
}
