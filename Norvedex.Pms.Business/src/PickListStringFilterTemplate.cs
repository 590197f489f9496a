/*
 * Filter template for pick-list fields that offers only include and exclude conditionals. The
 * choices come from the MetaAttribute collection the callback returns. GetQueryCondition turns the
 * selected strings into parameterized IN or NOT IN tests, one per field name, joined with OR.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  /// <summary>
  /// A IFilter object for pick list selections.
  /// </summary>
  [Serializable]
  public class PickListStringFilterTemplate : FilterTemplateBase, IFilterTemplate
  {
    public override IList<Conditional> Conditionals
    {
      get
      {
        return new List<Conditional>(new Conditional[] { Conditional.PickListIncludes, Conditional.PickListExcludes });
      }
    }

    private Norvedex.Common.Func<MetaAttributeCollection> _callback;

    public PickListStringFilterTemplate(string fieldText, Norvedex.Common.Func<MetaAttributeCollection> callback, params string[] fieldName)
      : base(fieldText, fieldName)
    {
      _callback = callback;
    }

    /// <summary>Execute the callback, returning a Dictionary of results</summary>
    private Dictionary<string, string> ExecuteCallback()
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();

      foreach (MetaAttribute ma in _callback())
      {
        // Keying by the value collapses duplicate StringValues into one choice.
        dict[ma.StringValue] = ma.StringValue;
      }

      return dict;
    }

    public override IFilterOperandInfo GetOperand(Conditional conditional)
    {
      return new PickListOperandInfo(ExecuteCallback());
    }

    public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
    {
      Log.Debug("GetQueryCondition is called with Filter=" + arguments);

      StringBuilder clause = new StringBuilder("(");
      clause.Append("(");

      for (int i = 0; i < _fieldNames.Length; i++)
      {
        string statement = _fieldNames[i];

        if (arguments.Conditional == Conditional.PickListIncludes)
        {
          IList<string> includes = (IList<string>)arguments.OperandValues[0];
          // An empty list returns a condition for the whole filter at once, whatever the number of
          // fields. The exclude branch below does the same with 1=1.
          if (includes.Count == 0) return "1=0"; // Nothing is included

          clause.Append(statement + " in ");
        }
        else if (arguments.Conditional == Conditional.PickListExcludes)
        {
          IList<string> excludes = (IList<string>)arguments.OperandValues[0];
          if (excludes.Count == 0) return "1=1"; // Nothing is excluded

          clause.Append(statement + " not in ");
        }
        else
          throw new UnexpectedConditionalException(arguments.Conditional);

        clause.Append("(");

        foreach (string val in (IList<string>)arguments.OperandValues[0])
        {
          // Each value becomes its own parameter, and only the parameter name enters the SQL. The
          // values are created again as new parameters for every field.
          DbParam dbparam = dbparams.CreateStringParameter(val);

          clause.Append(dbparam.Name);

          clause.Append(",");
        }

        // Replaces the trailing comma with the closing parenthesis of the value list.
        clause[clause.Length - 1] = ')';

        //For PickList Exclude to return data with Null value
        if (arguments.Conditional == Conditional.PickListExcludes)
        {
          // NOT IN is never true for a NULL column, so NULLs are matched explicitly.
          clause.AppendFormat(" or {0} is null", statement);
        }

        // For fields A and B with includes x and y, the result is ((A in (p,p)) or (B in (p,p))),
        // where each p is the name of a newly created parameter.
        if (i != (_fieldNames.Length - 1))
        {
          clause.Append(") or (");
        }
      }

      clause.Append(")");
      clause.Append(")");

      string result = clause.ToString();

      Log.Debug("GetQueryCondition created the following SQL:" + result);

      return result;
    }
  }
}
