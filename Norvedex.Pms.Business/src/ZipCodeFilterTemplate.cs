/*
 * Builds a filter on one or more ZIP code columns, comparing only the part before any '-' against
 * a typed value cut the same way. The constructor limits the offered conditionals to five
 * comparisons, and GetOperand gives the same text editor for all of them. GetQueryCondition emits
 * one comparison per column, joined by OR inside parentheses.
 */
using System.Text;

using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  /// <summary>
  /// This FilterTemplateBase derivative is used to construct filter criteria dialog.
  /// </summary>
  [System.Serializable]
  public class ZipCodeFilterTemplate : FilterTemplateBase, IFilterTemplate
  {
    public ZipCodeFilterTemplate ( string fieldText, params string[] fieldNames )
      : base ( fieldText, fieldNames )
    {
      // GetQueryCondition accepts only these five; any other conditional throws there.
      _conditionals = new Conditional[]
      {
        Conditional.EqualToInteger,
        Conditional.GreaterThanInteger,
        Conditional.GreaterThanOrEqualToInteger,
        Conditional.LessThanInteger,
        Conditional.LessThanOrEqualToInteger
      };
    }

    // ---------------------------------------------------------------------
    // Template Getters
    // ---------------------------------------------------------------------
    public override IFilterOperandInfo GetOperand ( Conditional conditional )
    {
      // The conditional is ignored; every comparison takes the same text operand.
      return new TextFilterOperandInfo ( 10 );
    }

    // ---------------------------------------------------------------------
    // SQL Integration
    // ---------------------------------------------------------------------
    public override string GetQueryCondition ( DbParamCollection dbparams, Filter arguments )
    {
      var result = new StringBuilder ( );

      // The outer parentheses keep the OR between columns from mixing with any AND the caller
      // places around this condition.
      result.Append ( "(" );

      // Only the first operand is read. The comparison is on strings, not numbers, despite the
      // Integer conditional names.
      // The operand is cut at its first '-' in the same way as the columns below.
      var operand = (string)arguments.OperandValues [ 0 ];
      int dash = operand == null ? -1 : operand.IndexOf ( '-' );
      // A null operand gives dash -1 and a parameter holding null; '12345-6789' becomes '12345'.
      var zip = dbparams.CreateParameter ( dash >= 0 ? operand.Substring ( 0, dash ) : operand );

      for ( int i = 0; i < _fieldNames.Length; ++i )
      {
        switch ( arguments.Conditional )
        {
          case Conditional.EqualToInteger:
            // SUBSTRING from 0 with length CHARINDEX keeps the characters before the dash: for
            // '12345-6789' CHARINDEX is 6 and the result is '12345'. NULL columns are excluded
            // before comparing.
            result.AppendFormat ( "(NOT ({0} IS NULL) AND (CASE WHEN CHARINDEX('-', {0}) > 0 THEN SUBSTRING({0}, 0, CHARINDEX('-', {0})) ELSE {0} END) = {1})", _fieldNames [ i ], zip.Name );
            break;
          case Conditional.GreaterThanInteger:
            // As strings, '9' > '10000' is true, so results follow text order rather than numeric
            // order.
            result.AppendFormat ( "(NOT ({0} IS NULL) AND (CASE WHEN CHARINDEX('-', {0}) > 0 THEN SUBSTRING({0}, 0, CHARINDEX('-', {0})) ELSE {0} END) > {1})", _fieldNames [ i ], zip.Name );
            break;
          case Conditional.GreaterThanOrEqualToInteger:
            result.AppendFormat ( "(NOT ({0} IS NULL) AND (CASE WHEN CHARINDEX('-', {0}) > 0 THEN SUBSTRING({0}, 0, CHARINDEX('-', {0})) ELSE {0} END) >= {1})", _fieldNames [ i ], zip.Name );
            break;
          case Conditional.LessThanInteger:
            result.AppendFormat ( "(NOT ({0} IS NULL) AND (CASE WHEN CHARINDEX('-', {0}) > 0 THEN SUBSTRING({0}, 0, CHARINDEX('-', {0})) ELSE {0} END) < {1})", _fieldNames [ i ], zip.Name );
            break;
          case Conditional.LessThanOrEqualToInteger:
            result.AppendFormat ( "(NOT ({0} IS NULL) AND (CASE WHEN CHARINDEX('-', {0}) > 0 THEN SUBSTRING({0}, 0, CHARINDEX('-', {0})) ELSE {0} END) <= {1})", _fieldNames [ i ], zip.Name );
            break;
          default:
            throw new UnexpectedConditionalException ( arguments.Conditional );
        }

        // ' or ' goes only between clauses, never after the last one.
        if ( i != ( _fieldNames.Length - 1 ) )
          result.Append ( " or " );
      }

      result.Append ( ")" );

      return result.ToString ( );
    }
  }
}
