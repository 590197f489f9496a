namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Identifies states that a login's securites can be.
	/// </summary>
	public enum PmsPermissionState
	{
		/// <summary>
		/// Determines whether a login is authorized to do something next.
		/// </summary>
		Undefined,

		/// <summary>
		/// Principal gets the boolean value indicating that the login is granted activity.
		/// </summary>
		Granted,

		/// <summary>
		/// Prinicpal gets the boolean value indicating that the login is not authorized activity.
		/// </summary>
		Denied
	} // PmsPermissionState
} // Norvedex.Pms.Business
