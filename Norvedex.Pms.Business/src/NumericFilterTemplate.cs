/*
 * Turns a filter on a numeric field into a SQL condition. One or more columns are each compared
 * with the same operand, and the comparisons are joined with " or " inside parentheses. A static
 * table maps each supported Conditional to its SQL operator. The constructor picks which
 * conditionals are offered, GetOperand says what kind of operand input a conditional needs, and
 * GetQueryCondition renders the text. T must be int, decimal or double; any other type is rejected
 * when an operand is needed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class NumericFilterTemplate<T> : FilterTemplateBase, IFilterTemplate
        where T : IComparable
    {
        /// <summary>
        /// Static, so each closed type such as NumericFilterTemplate&lt;int&gt; has one table
        /// shared by all its instances. It doubles as the list of conditionals GetQueryCondition
        /// accepts.
        /// </summary>
        private static readonly Dictionary<Conditional, String> _operators;

        static NumericFilterTemplate()
        {
            _operators = new Dictionary<Conditional, String>();
            _operators[Conditional.EqualToInteger] = "=";
            _operators[Conditional.NotEqualToInteger] = "!=";
            // IsZero and IsNonZero reuse "=" and "!=", and GetQueryCondition supplies a literal 0
            // as their right side.
            _operators[Conditional.IsZero] = "=";
            _operators[Conditional.IsNonZero] = "!=";
            _operators[Conditional.GreaterThanInteger] = ">";
            _operators[Conditional.GreaterThanOrEqualToInteger] = ">=";
            _operators[Conditional.LessThanInteger] = "<";
            _operators[Conditional.LessThanOrEqualToInteger] = "<=";
            // "IS" and "IS NOT" are paired with a literal NULL in GetQueryCondition.
            _operators[Conditional.IsNull] = "IS";
            _operators[Conditional.IsNotNull] = "IS NOT";
        }

        public NumericFilterTemplate(string fieldName)
            : this("", new string[] { fieldName })
        {
        }

        public NumericFilterTemplate(String fieldText, params String[] fieldNames)
            : base(fieldText, fieldNames)
        {
            // The offered conditionals are the table's keys minus the two null tests.
            // GetQueryCondition still renders IsNull and IsNotNull if a filter carries them.
            _conditionals = new List<Conditional>(_operators.Keys);
            _conditionals.Remove(Conditional.IsNull);
            _conditionals.Remove(Conditional.IsNotNull);
        }

        public override IFilterOperandInfo GetOperand(Conditional conditional)
        {
            // These four compare against a fixed NULL or 0, so no user input is needed and an
            // empty operand description is returned.
            if (conditional == Conditional.IsNull
                || conditional == Conditional.IsNotNull
                || conditional == Conditional.IsZero
                || conditional == Conditional.IsNonZero)
            {
                return new NullOperandInfo();
            }

            if (typeof(T) == typeof(int)) return new IntegerFieldOperandInfo();
            if (typeof(T) == typeof(decimal)) return new DecimalFieldOperandInfo();
            if (typeof(T) == typeof(double)) return new DoubleFieldOperandInfo();
            throw new UnsupportedNumericFilterTypeException(typeof(T));
        }

        public override String GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            StringBuilder conditions = new StringBuilder("(");
            for (int i = 0; i < _fieldNames.Length; ++i)
            {
                string fieldName = _fieldNames[i];
                // An unknown conditional throws on the first field. With no field names at all,
                // the loop never runs and the result is "()".
                if (!_operators.ContainsKey(arguments.Conditional))
                {
                    throw new UnexpectedConditionalException(arguments.Conditional);
                }

                object value;
                switch (arguments.Conditional)
                {
                    case Conditional.IsNull:
                    case Conditional.IsNotNull:
                        value = "NULL";
                        break;
                    case Conditional.IsZero:
                    case Conditional.IsNonZero:
                        value = "0";
                        break;
                    default:
                        // The operand is cast to T's type and passed through CreateParameter, and
                        // that parameter's Value is written into the text. Example: EqualToInteger
                        // on fields Qty and Count with operand 5 gives "(Qty = 5 or Count = 5)".
                        try
                        {
                            if (typeof(T) == typeof(int))
                            {
                                value = dbparams.CreateParameter((int)arguments.OperandValues[0]).Value;
                            }
                            else if (typeof(T) == typeof(decimal))
                            {
                                value = dbparams.CreateParameter((decimal)arguments.OperandValues[0]).Value;
                            }
                            else if (typeof(T) == typeof(double))
                            {
                                value = dbparams.CreateParameter((double)arguments.OperandValues[0]).Value;
                            }
                            else
                            {
                                throw new UnsupportedNumericFilterTypeException(typeof(T));
                            }
                        }
                        catch
                        {
                            // Any failure in the block above, including a bad cast or the
                            // unsupported-type throw, makes the operand 0.
                            value = 0;
                        }
                        break;
                }

                // InvariantCulture keeps the decimal separator a dot, so 1.5 is written as "1.5"
                // whatever the current culture.
                conditions.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2}", fieldName, _operators[arguments.Conditional], value);
                if (i != _fieldNames.Length - 1)
                {
                    conditions.Append(" or ");
                }
            }
            conditions.Append(")");
            return conditions.ToString();
        }
    }
}
