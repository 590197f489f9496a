using System;
using System.Collections.ObjectModel;

namespace BrokenRules
{
	/// <summary>
	/// The rules an object currently breaks.
	/// </summary>
	[Serializable]
	public class RulesCollection : Collection<Rule>
	{
		/// <summary>
		/// The first broken rule of the property, or an empty <see cref="Rule"/> when the property
		/// breaks none, so the result's Description can be read without a check.
		/// </summary>
		public Rule RuleForProperty(string property)
		{
			foreach (Rule rule in this)
			{
				if (rule.Property == property) return rule;
			}
			return new Rule();
		}
	}
}
