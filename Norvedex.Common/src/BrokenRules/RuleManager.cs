using System;
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;

namespace BrokenRules
{
	/// <summary>
	/// Keeps the rules an object breaks. The rules are the <see cref="RuleAttributeBase"/>
	/// attributes on the object's public properties; CheckRules runs them and records each one whose
	/// Validate fails, with its ErrorMessage. Until CheckRules() has run once, reading the state runs
	/// it first, so a new object is judged on all its rules.
	/// </summary>
	[Serializable]
	public class RuleManager
	{
		private static readonly Dictionary<Type, KeyValuePair<string, RuleAttributeBase>[]> _rulesByType =
			new Dictionary<Type, KeyValuePair<string, RuleAttributeBase>[]>();

		private readonly object _target;
		private readonly List<Rule> _broken = new List<Rule>();
		private bool _checked;

		public RuleManager(object target)
		{
			_target = target;
		}

		/// <summary>
		/// The rule attributes of a type by property name, read once per type.
		/// </summary>
		private static KeyValuePair<string, RuleAttributeBase>[] RulesOf(Type type)
		{
			lock (_rulesByType)
			{
				KeyValuePair<string, RuleAttributeBase>[] rules;
				if (!_rulesByType.TryGetValue(type, out rules))
				{
					List<KeyValuePair<string, RuleAttributeBase>> list = new List<KeyValuePair<string, RuleAttributeBase>>();
					foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
						foreach (RuleAttributeBase rule in Attribute.GetCustomAttributes(property, typeof(RuleAttributeBase), true))
							list.Add(new KeyValuePair<string, RuleAttributeBase>(property.Name, rule));
					_rulesByType[type] = rules = list.ToArray();
				}
				return rules;
			}
		}

		/// <summary>
		/// Checks every rule of the object.
		/// </summary>
		public void CheckRules()
		{
			_broken.Clear();
			foreach (KeyValuePair<string, RuleAttributeBase> rule in RulesOf(_target.GetType()))
				Check(rule.Key, rule.Value);
			_checked = true;
		}

		/// <summary>
		/// Checks the rules of one property again, after its value changed.
		/// </summary>
		public void CheckRules(string propertyName)
		{
			_broken.RemoveAll(delegate(Rule r) { return r.Property == propertyName; });
			foreach (KeyValuePair<string, RuleAttributeBase> rule in RulesOf(_target.GetType()))
				if (rule.Key == propertyName) Check(rule.Key, rule.Value);
		}

		private void Check(string propertyName, RuleAttributeBase rule)
		{
			if (!rule.Validate(_target, new RuleArgs(propertyName)))
				_broken.Add(new Rule(propertyName, rule.ErrorMessage));
		}

		/// <summary>
		/// Lets the rules of the named properties (all properties when null) correct their values,
		/// then checks the rules again.
		/// </summary>
		internal void AutoCorrect(ICollection<string> propertyNames)
		{
			foreach (KeyValuePair<string, RuleAttributeBase> rule in RulesOf(_target.GetType()))
				if (propertyNames == null || propertyNames.Contains(rule.Key))
					rule.Value.AutoCorrect(_target, new RuleArgs(rule.Key));
			CheckRules();
		}

		public bool IsValid
		{
			get
			{
				if (!_checked) CheckRules();
				return _broken.Count == 0;
			}
		}

		public RulesCollection GetBrokenRules()
		{
			if (!_checked) CheckRules();
			RulesCollection rules = new RulesCollection();
			foreach (Rule rule in _broken) rules.Add(rule);
			return rules;
		}

		/// <summary>
		/// The descriptions of the broken rules, one a line.
		/// </summary>
		public override string ToString()
		{
			if (!_checked) CheckRules();
			return string.Join(Environment.NewLine, _broken.ConvertAll(delegate(Rule r) { return r.Description; }).ToArray());
		}
	}
}
