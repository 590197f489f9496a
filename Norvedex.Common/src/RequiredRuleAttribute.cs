using System;
using BrokenRules;

namespace Norvedex.Common
{
  /// <summary>
  /// Rule that requires a value in the property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class RequiredRuleAttribute : RuleAttributeBase
  {
    /// <summary>
    /// Create an instance of the rule.
    /// </summary>
    /// <param name="errorMessage">Error message text.</param>
    public RequiredRuleAttribute(string errorMessage) : base(errorMessage) { }

    /// <summary>
    /// Create an instance of the rule.
    /// </summary>
    /// <param name="baseName">Base name of the resources.</param>
    /// <param name="assemblyName">Name of the assembly containing the resources.</param>
    /// <param name="messageKey">Name of the message resource entry.</param>
    public RequiredRuleAttribute(string baseName, string assemblyName, string messageKey) :
      base(baseName, assemblyName, messageKey)
    { }

    /// <summary>
    /// Check rule.
    /// </summary>
    /// <param name="sender">Object being validated.</param>
    /// <param name="e">RuleArgs parameter</param>
    /// <returns>True if the rule is valid.</returns>
    public override bool Validate(object sender, RuleArgs e)
    {
      object val = GetObjectValue(sender, e.PropertyName);
      if (val == null) return false;
      // A boxed double? is either a boxed double or null, so both tests match the same values.
      // Zero fails, while NaN passes because it never equals 0.0.
      if (val is double || val is double?)
      {
        var d = val as double?;
        if (!d.HasValue || d == 0.0) return false;
      }
      // Only null or empty text fails, and whitespace passes. Other types, such as an int 0,
      // always pass.
      if (val is String)
      {
        var s = val.ToString();
        if (string.IsNullOrEmpty(s)) return false;
      }
      return true;
    }

    /// <summary>
    /// Replaces null or empty text with "n/a" and reports the old and new value. Returns null when
    /// nothing changed.
    /// </summary>
    public override AutoCorrectResults AutoCorrect(object sender, RuleArgs e)
    {
      string value = GetObjectValue(sender, e.PropertyName) as string;
      if (string.IsNullOrEmpty(value) || value.Length <= 0)
      {
        string newText = "n/a";

        SetObjectValue(sender, e.PropertyName, newText);
        return new AutoCorrectResults(value, newText);
      }
      else
        return null;
    }
  }
}
