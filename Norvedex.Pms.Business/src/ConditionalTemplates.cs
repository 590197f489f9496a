/*
 * Builds SQL WHERE fragments for filters on a single column. DateFilterTemplate offers a fixed set
 * of date conditionals and reports, through GetOperand, which operand editor each one needs. Its
 * GetQueryCondition turns the chosen conditional and its operand values into parameterized text,
 * registering each value in the caller's DbParamCollection. Day-based conditions use half-open
 * ranges ending at dateadd(day,1,...), so times later in the day still match. CustomFilterTemplate
 * instead returns a condition string fixed at construction and adds its stored parameters to the
 * caller's collection.
 */
using System;
using Norvedex.Common.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    /// <summary>For "date" filters such as "Arrival", "Departure", etc.</summary>
    [Serializable]
    public class DateFilterTemplate : FilterTemplateBase, IFilterTemplate
    {
        /// <summary>
        /// Passes an empty string as the field text, so only the column name is set.
        /// </summary>
        public DateFilterTemplate(string fieldName) : this("", fieldName) { }

        public DateFilterTemplate(string fieldText, string fieldName)
            : base(fieldText, new string[] { fieldName })
        {
            // These are the conditionals offered for selection; GetQueryCondition also accepts
            // several that are not listed here.
            _conditionals = new Conditional[] {
                Conditional.IsBetweenDates
                ,Conditional.IsToday
                ,Conditional.IsDate
                ,Conditional.IsAfterDay
                ,Conditional.IsBeforeDay
            };
        }

        /// <summary>
        /// Maps a conditional to the operand it takes: two dates for a range, none for today, and
        /// one date otherwise. Any other conditional throws UnexpectedConditionalException.
        /// </summary>
        public override IFilterOperandInfo GetOperand(Conditional conditional)
        {
            if (conditional == Conditional.IsBetweenDates) return new DateRangeOperandInfo();
            if (conditional == Conditional.IsToday) return new NullOperandInfo();
            if (conditional == Conditional.IsDate) return new DateOperandInfo();
            if (conditional == Conditional.IsBeforeDay) return new DateOperandInfo();
            if (conditional == Conditional.IsAfterDay) return new DateOperandInfo();
            throw new UnexpectedConditionalException(conditional);
        }
        
        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            // Each branch adds its values to dbparams and inserts only their generated names into
            // the text, so operand values never appear in the SQL string itself.
            if (arguments.Conditional == Conditional.IsToday)
            {
                // Today's date at midnight; for day D this yields D 00:00 <= field < D+1 00:00, so
                // a value at D 18:30 matches.
                DbParam param = dbparams.CreateParameter(DateTime.Now.Date);
                return String.Format("{0} >= {1} and {0} < dateadd(day,1,{1})", FieldName, param.Name);
            }
            else if (arguments.Conditional == Conditional.IsDate)
            {
                // Operands are cast straight to DateTime, so OperandValues must hold DateTime
                // values in the order that GetOperand implies.
                DbParam param = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                return String.Format("{0} >= {1} and {0} < dateadd(day,1,{1})", FieldName, param.Name);
            }
            else if (arguments.Conditional == Conditional.IsBetweenDates)
            {
                DbParam paramStart = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                DbParam paramEnd = dbparams.CreateParameter((DateTime)arguments.OperandValues[1]);
                // The end parameter is pushed one day forward so the whole end day is included:
                // start D1 and end D3 match values up to, but not including, D4 00:00.
                return String.Format("{0} >= {1} and {0} < dateadd(day,1,{2})", FieldName, paramStart.Name, paramEnd.Name);
            }
            else if (arguments.Conditional == Conditional.IsAfterDay)
            {
                // Compares with the next midnight, so a value later on the operand day itself does
                // not count as after it.
                DbParam param = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                return String.Format("{0} >= dateadd(day,1,{1})", FieldName, param.Name);
            }
            else if (arguments.Conditional == Conditional.IsBeforeDay)
            {
                DbParam param = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                // Strictly before the operand value, so a value on the operand day at or after its
                // midnight is excluded.
                return String.Format("{0} < {1}", FieldName, param.Name);
            }
            else if (arguments.Conditional == Conditional.IsOnOrBeforeDay)
            {
                DbParam param = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                // Includes the whole operand day by comparing with the following midnight.
                return String.Format("{0} < dateadd(day,1,{1})", FieldName, param.Name);
            }
            else if (arguments.Conditional == Conditional.IsOnOrAfterDay)
            {
                DbParam param = dbparams.CreateParameter((DateTime)arguments.OperandValues[0]);
                return String.Format("{0} >= {1}", FieldName, param.Name);
            }            
            else if (arguments.Conditional == Conditional.IsNull)
            {
                // Null checks need no operand and create no parameter.
                return String.Format("{0} IS NULL", FieldName);
            }
            else if (arguments.Conditional == Conditional.IsNotNull)
            {
                return String.Format("{0} IS NOT NULL", FieldName);
            }
            else
                throw new UnexpectedConditionalException(arguments.Conditional);
        }        
    }   

    [Serializable]
    public class CustomFilterTemplate : FilterTemplateBase
    {
        /// <summary>
        /// The fixed SQL condition and the parameters it refers to, both supplied by the
        /// constructor.
        /// </summary>
        string condition; DbParam[] _dbparams;
        public CustomFilterTemplate(string fieldName, string condition, params DbParam[] dbparams)
            : base(null, new string[] { fieldName })
        {
            this.condition = condition;
            _dbparams = dbparams;
        }
        /// <summary>
        /// Ignores arguments. Each call appends the stored parameters to dbparams and then returns
        /// the same condition text; a null parameter array adds nothing.
        /// </summary>
        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            if (_dbparams != null)
            {
                foreach (DbParam dbparam in _dbparams)
                    dbparams.Add(dbparam);
            }
            return condition;
        }

        /// <summary>
        /// Takes no operand for any conditional.
        /// </summary>
        public override IFilterOperandInfo GetOperand(Conditional c) { return new NullOperandInfo(); }
    }           
}
