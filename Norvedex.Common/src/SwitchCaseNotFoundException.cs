/*
 * An ApplicationException naming the value a switch had no case for.
 */
using System;

namespace Norvedex.Common
{
	public class SwitchCaseNotFoundException: System.ApplicationException
	{
		/// <summary>
		/// missingCaseOption must not be null, since ToString is called on it.
		/// </summary>
		public SwitchCaseNotFoundException(object missingCaseOption):
			base(string.Format("This SWITCH does not have a CASE statement for value '{0}'.", missingCaseOption.ToString())) 
		{}
	}
}
