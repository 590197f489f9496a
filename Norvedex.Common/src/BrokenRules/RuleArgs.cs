using System;

namespace BrokenRules
{
	/// <summary>
	/// Names the property whose rules a <see cref="Norvedex.Common.RuleAttributeBase"/> checks or corrects.
	/// </summary>
	[Serializable]
	public class RuleArgs
	{
		private readonly string _propertyName;

		public RuleArgs(string propertyName)
		{
			_propertyName = propertyName;
		}

		public string PropertyName
		{
			get { return _propertyName; }
		}
	}
}
