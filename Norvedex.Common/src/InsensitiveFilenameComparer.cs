/*
 * Orders file paths ignoring letter case and treating backslash and forward slash as equal, so
 * "Img\A.gif" and "img/a.GIF" compare as 0.
 */
#region Usings

using System;
using System.Collections;

#endregion

namespace Norvedex.Common
{
	/// <summary>
	/// Performs case-insensitive comparison and forward/back slash comparison of strings.
	/// </summary>
	public class InsensitiveFilenameComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			string lhs;
			string rhs;
			
			lhs = x as string;
			rhs = y as string;
			
			// A null or non-string argument throws ArgumentException; it is not ordered first.
			if (lhs == null) throw new ArgumentException("InsensitiveFilenameComparer received a non-string or null");
			if (rhs == null) throw new ArgumentException("InsensitiveFilenameComparer received a non-string or null");
			
			CaseInsensitiveComparer compare = 
				new CaseInsensitiveComparer();

			return compare.Compare(lhs.Replace('\\','/'),rhs.Replace('\\','/'));
		}
	}
}
