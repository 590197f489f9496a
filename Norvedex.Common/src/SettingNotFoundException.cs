using System;

namespace Norvedex.Common
{
	/// <summary>
	/// Exception thrown when a required setting is not found.
	/// </summary>
	public class SettingNotFoundException : System.Exception
	{
		/// <summary>
		/// Create an instance.
		/// </summary>
		public SettingNotFoundException(string message) : base(message)
		{
		}
	}
}
