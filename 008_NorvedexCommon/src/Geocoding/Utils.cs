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

			WebRequest wrqst = WebRequest.Create(URL);
			using (WebResponse resp = wrqst.GetResponse())
			using (Stream strm = resp.GetResponseStream()) {
			string strpg = "";

			byte[] byBuff = new byte[50001];
			Encoding enc = Encoding.GetEncoding("utf-8");
			Decoder dec = enc.GetDecoder();
			char[] chBuff = new char[enc.GetMaxCharCount(50001)];

			// The first read takes up to 50000 bytes and later reads at most 512. The loop ends
			// when Read returns 0. The buffer's 50001st byte is never filled.
			int cnt = strm.Read(byBuff, 0, 50000);
			while (cnt > 0) { //Not end of Stream
				strpg += new string(chBuff, 0, dec.GetChars(byBuff, 0, cnt, chBuff, 0));
				cnt = strm.Read(byBuff, 0, 512);
			}
			strpg += new string(chBuff, 0, dec.GetChars(byBuff, 0, 0, chBuff, 0, true));
			
			return strpg;
			}
		}

	
	}
}
