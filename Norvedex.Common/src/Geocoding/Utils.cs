namespace Norvedex.Common.Geocoding {
    using System;
	using System.IO;
	using System.Text;
	using System.Net;
	using System.Web;


	/// <summary>
	/// Helper functions for the geocoding providers.
	/// </summary>
	internal class Utils
	{
		public Utils()
		{
		}

		/// <summary>
		/// Returns true if the string passed is null or empty
		/// </summary>
		public static bool IsNullOrEmpty(string string1) {
			// Same result as string.IsNullOrEmpty.
			if (string1 != null && string1.Length > 0) return false;
			else return true;
		}

		/// <summary>
		/// Function to make http webrequest and parse results
		/// </summary>
		/// <param name="URL">String representing the URL to Request</param>
		/// <returns>HTML string of the result of the request or empty string</returns>
		public static string ProcessHttpRequest(string URL) {

			// The whole body is decoded at once, so a character split across reads stays whole.
			return Encoding.GetEncoding("utf-8").GetString(Lib.HttpDownloadFile(URL, null, 0));
		}

	
	}
}
