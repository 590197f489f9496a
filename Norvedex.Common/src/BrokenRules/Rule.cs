using System;

namespace BrokenRules
{
	/// <summary>
	/// One broken rule: the property it belongs to and the message to show. The default value
	/// (no property, no description) stands for "nothing broken".
	/// </summary>
	[Serializable]
	public struct Rule
	{
		private readonly string _property;
		private readonly string _description;

		public Rule(string property, string description)
		{
			_property = property;
			_description = description;
		}

		public string Property
		{
			get { return _property; }
		}

		public string Description
		{
			get { return _description; }
		}
	}
}
