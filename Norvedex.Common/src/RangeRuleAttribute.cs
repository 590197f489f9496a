using System;

namespace Norvedex.Common
{
  /// <summary>
  /// Specifies that a numeric property value
  /// must fall within a specific range.
  /// </summary>
  public class RangeRuleAttribute : RuleAttributeBase
  {
    private decimal _minValue;
    private decimal _maxValue;

    #region Constructor

    /// <summary>
    /// Creates a new instance of the rule.
    /// </summary>
    /// <param name="errorMessage">Error message to display if broken.</param>
    /// <param name="minValue">Minimum value for the property.</param>
    /// <param name="maxValue">Maximum value for the property.</param>
    public RangeRuleAttribute(string errorMessage, decimal minValue, decimal maxValue)
      : base(errorMessage)
    {
      _minValue = minValue;
      _maxValue = maxValue;
    }

    /// <summary>
    /// Creates a new instance of the rule.
    /// </summary>
	/// <param name="baseName">The name of the resource file.</param>
	/// <param name="assemblyName">The assembly name of the assembly containing the resources</param>
    /// <param name="messageKey">Key value of resource string to display if broken.</param>
    /// <param name="minValue">Minimum value for the property.</param>
    /// <param name="maxValue">Maximum value for the property.</param>
    public RangeRuleAttribute(string baseName, string assemblyName, string messageKey, int minValue, int maxValue)
      : base(baseName, assemblyName, messageKey)
    {
      // Integer bounds are widened to decimal, so both constructors compare the same way.
      _minValue = minValue;
      _maxValue = maxValue;
    }

    #endregion

    /// <summary>
    /// Returns true when the value lies within the inclusive range; for example, 5 with bounds 1
    /// and 10 gives true. Null, and types other than int, double and decimal (such as long or
    /// float), also return true.
    /// </summary>
    public override bool Validate(object sender, BrokenRules.RuleArgs e)
    {
      object value = GetObjectValue(sender, e.PropertyName);
      bool isBroken;

      if (value is int ||
          value is Nullable<int> ||
          value is double ||
          value is Nullable<double> ||
          value is Decimal ||
          value is Nullable<Decimal>)
      {
        // A boxed nullable arrives as its underlying type. A double beyond decimal's range (about
        // 7.9e28), such as 1e30, makes Convert.ToDecimal throw OverflowException.
        Nullable<decimal> numericValue = Convert.ToDecimal(value);
        isBroken = (numericValue >= _minValue) && (numericValue <= _maxValue);
      }
      else
      {
        isBroken = true;	// only validate numeric values
      }
      return isBroken;
    }

    public override string ErrorMessage
    {
      get
      {
        // {0} receives the minimum and {1} the maximum, formatted with the current culture; for
        // example, "Between {0} and {1}" becomes "Between 1 and 10".
        return string.Format(ErrorMessageValue, _minValue.ToString(), _maxValue.ToString());
      }
    }

    public override BrokenRules.AutoCorrectResults AutoCorrect(object sender, BrokenRules.RuleArgs e)
    {
      return null;
    }

  }
}
