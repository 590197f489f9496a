namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Translate a zip code into a city and state.
	/// </summary>
	public interface IZipLookup
	{
		/// <summary>
		/// Lookup.
		/// </summary>
		/// <param name="zip">Zip code to look up.</param>
		/// <returns>
		/// A valid ZipLookupRecord if successful.
		/// Null if not found or any error occurs.
		/// </returns>
		ZipLookupRecord Lookup(string zip);
	} // IZipLookup
} // Norvedex.Pms.Business
