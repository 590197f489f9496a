/*
 * Logs SQL trace lines and turns free search text into a SQL Server full-text query. Trace writes
 * only when DbSettings.LogAllSql is set, prefixing a timestamp and the web client address.
 * PrepareFullTextSearchString runs RemovePunctuation first, strips listed small words, keeps words
 * longer than three characters and joins them with NEAR; other databases throw.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO.Compression;
using System.Web;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// Holds some data access utility methods.
	/// </summary>
	public partial class DbUtils
	{
		private DbUtils()
		{
		}

		/// <summary>
		/// Traces the specified message to the default TraceListener.
		/// </summary>
		/// <param name="message">The message.</param>
		internal static void Trace(string message)
		{
			if (!DbSettings.LogAllSql)
				return;

			DateTime now = DateTime.Now;
			// Example stamp: "07/03 09:05:02:0041 ", with milliseconds padded to four digits.
			string stamp = DateTime.Now.ToString("dd/MM") + " " + now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0') + ":" + now.Second.ToString().PadLeft(2, '0') + ":" + now.Millisecond.ToString().PadLeft(4, '0') + " ";

			string addr;
			if ( HttpContext.Current != null)
				addr = HttpContext.Current.Request.UserHostAddress;
			else
				addr ="";
			// Padding to 16 characters keeps messages aligned; the address is blank outside a web
			// request.
			addr = addr.PadRight(16, ' ');

			string logMessage = stamp + addr + message;
			if( Log.IsInitialized )
				Log.Debug(logMessage);
			System.Diagnostics.Trace.WriteLine(logMessage);
		}

		/// <summary>
		/// Prepares the full text search string.
		/// </summary>
		/// <param name="queryString">The query string.</param>
		/// <returns></returns>
		public static string PrepareFullTextSearchString(string queryString)
		{
			if (Db.IsSQL)
			{
				string returnString = RemovePunctuation(queryString).Trim().ToLower();
				if (returnString.StartsWith("at "))
					returnString = returnString.Substring(2);
				// Surrounding spaces let the first and last words match the " word " patterns.
				returnString = " " + returnString + " ";
				returnString = returnString.Replace(" and ", " ").Replace(" or ", " ").Replace(" not ", " ").Replace(" within ", " ").Replace(" near ", " ").Replace(" about ", " ").Replace(" of ", " ").Replace(" on ", " ").Replace(" the ", " ").Replace(" under ", " ").Replace(" over ", " ");
				returnString = returnString.Replace(" rt ", " route ").Replace(" pt ", " point ").Replace("  ", " ").Replace("  ", " ").Trim();
				
				string longWords = "";
				foreach (string word in returnString.Split(' ')) 
				{
					if (word.Length > 3) 
					{
						longWords = longWords + " " + word;
					}
				}
				// Example: "Main St at the Old Mill" becomes "main st at old mill", then "main
				// NEAR mill".
				return longWords.Trim().Replace(" ", " NEAR ");
			}
			throw new DataException("Oracle not supported yet.");
		}

		/// <summary>
		/// Removes the punctuation.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static string RemovePunctuation(string source)
		{
			char[] chars = source.ToCharArray();
			for (int i = 0; i < chars.Length; i++) 
			{
				char c = chars[i];
				// Accented and other non-ASCII letters also become spaces.
				if (" abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".IndexOf(c) < 0) 
				{
					chars[i] = ' ';
				}
			}
			return new string(chars).Replace("  ", " ").Replace("  ", " ");
		}
	}
}
