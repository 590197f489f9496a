namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Groups security featuers into feature sets.
	/// </summary>
	public enum PmsFeatureSet
	{
		/// <summary>
		/// All settings on SettingsLogin.
		/// </summary>
		LoginOptions,

		/// <summary>
		/// All authorization settings on a UserEdit widow.
		/// </summary>
		UserEdit,

		/// <summary>
		/// Viewing Occupancy Maps and Item lists.
		/// </summary>
		ListsAndOccupancyMap
	} // FeatureSet
} // Norvedex.Pms.Business
