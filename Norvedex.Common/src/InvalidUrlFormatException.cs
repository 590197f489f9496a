using System;

namespace Norvedex.Common
{
	/// <summary>
	/// Exception thrown when a URL does not match the expected pattern.
	/// </summary>
	public class InvalidUrlFormatException :
System.Exception
	{
		/// <summary>
		/// Create an instance.
		/// </summary>
		public InvalidUrlFormatException(string message)
			: base(message)
		{
		}
	}

}
