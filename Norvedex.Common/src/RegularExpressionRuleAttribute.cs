using System;
using System.Text.RegularExpressions;

namespace Norvedex.Common
{
  /// <summary>
  /// Specifies that the value of a text
  /// property must match a specific
  /// regular expression.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class RegularExpressionRuleAttribute : RuleAttributeBase
  {
    private string _expression;

    /// <summary>
    /// Gets the validation expression to be checked
    /// against the property value.
    /// </summary>
    /// <remarks>
    /// Classes inheriting from this class can
    /// override this property to provide the
    /// needed validation expression.
    /// </remarks>
    public virtual string ValidationExpression
    {
      // Virtual so subclasses can supply their own expression.
      get { return ValidationExpressionValue; }
    }

    /// <summary>
    /// Gets or sets the validation expression to be checked
    /// against the property value.
    /// </summary>
    protected string ValidationExpressionValue
    {
      get { return _expression; }
      set
      {
        try
        {
          // Matching against an empty string forces the pattern to be parsed; an invalid pattern
          // throws here and is rethrown as ArgumentException.
          Regex.IsMatch("", value);
        }
        catch (Exception ex)
        {
          throw new ArgumentException(
            string.Format("The regular expression specified, '{0}', is invalid.", value),
            ex);
        }
        _expression = value;
      }
    }

    #region Constructor

    /// <summary>
    /// Creates an instance of this type.
    /// </summary>
    /// <param name="errorMessage">Message to display when rule is broken.</param>
    /// <param name="validationExpression">Expression to evaluate against property value.</param>
    public RegularExpressionRuleAttribute(string errorMessage, string validationExpression)
      : base(errorMessage)
    {
      // Stored directly, without the parse check the ValidationExpressionValue setter performs.
      _expression = validationExpression;
    }

    /// <summary>
    /// Creates an instance of this type.
    /// </summary>
	/// <param name="baseName">The name of the resource file.</param>
	/// <param name="assemblyName">The assembly name of the assembly containing the resources</param>
    /// <param name="messageKey">Message resource key value</param>
    /// <param name="validationExpression">Expression to evaluate against property value.</param>
    public RegularExpressionRuleAttribute(string baseName, string assemblyName, string messageKey, string validationExpression)
      : base(baseName, assemblyName, messageKey)
    {
      _expression = validationExpression;
    }

    #endregion

    public override bool Validate(object sender, BrokenRules.RuleArgs e)
    {
      // get value
      string value = GetObjectValue(sender, e.PropertyName) as string;
      // Null, empty and whitespace-only values pass, and so does any non-string value, since it
      // reads as null here.
      if (value == null || value.Trim().Length == 0) return true;

      // validate
      try
      {
        // Any exception from matching, including one caused by an invalid pattern, makes the value
        // count as valid.
        Match matcher = Regex.Match(value, @"\A(?:" + _expression + @")\z");
        // The match must cover the whole value. For example, \d+ against "12a" cannot match the
        // whole of "12a", so it fails. "a|ab" against "ab" passes, because the "ab" branch covers it.
        bool isValid = matcher.Success && matcher.Index == 0 && matcher.Length == value.Length;
        if (isValid)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      catch
      {
        // ignore errors
        return true;
      }
    }

    /// <summary>
    /// No automatic correction is offered.
    /// </summary>
    public override BrokenRules.AutoCorrectResults AutoCorrect(object sender, BrokenRules.RuleArgs e)
    {
      return null;
    }

  }
}
