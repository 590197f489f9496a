using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Abstract implementation of <see cref="IFilterTemplate"/> that represents a 
    /// searching choice of include or exclude within a list of items.
    /// </summary>
    /// <seealso cref="Conditional.PickListIncludes"/>
    /// <seealso cref="Conditional.PickListExcludes"/>
    /// <seealso cref="PickListOperandInfo"/>
    [Serializable]
    public class PickListFilterTemplate : FilterTemplateBase, IFilterTemplate
    {
        /// <summary>
        /// When true, FieldName is a format string for a subquery and the parameter list fills its
        /// {0} slot.
        /// </summary>
        protected bool _multi = false;
        Norvedex.Common.Func<MetaAttributeCollection> _callback;
        /// <summary>
        /// A list of two conditionals: <see cref="Conditional.PickListIncludes"/> and <see cref="Conditional.PickListExcludes"/>.
        /// </summary>
        /// <seealso cref="Conditional.PickListIncludes"/>
        /// <seealso cref="Conditional.PickListExcludes"/>
        /// <value>A list of picklist conditionals.</value>
        public override System.Collections.Generic.IList<Conditional> Conditionals
        {
            get
            {
                // A new list is built on each read, so callers may change it without touching the
                // template.
                return new List<Conditional>(new Conditional[] {Conditional.PickListIncludes,Conditional.PickListExcludes});
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fieldText">The field that displays in the user interface and represents this field.</param>
        /// <param name="fieldName">The internal name that is used to generate SQL.</param>
        /// <param name="callback">
        /// The callback is used to get the value list for the pick-list.  The callback
        /// should return a <see cref="MetaAttributeCollection"/>.  Each element should
        /// have a value filled in for the key.  The pick-list will display the value of
        /// the key, as a string. The key can be an arbitrary value.  If a key was
        /// a character such as '*', then the different choices would have two 
        /// choices of '*' that are indistingishable to the end user.  However,
        /// the program reference the '*' value internally, and the semantics would
        /// be the same.
        /// </param>
        public PickListFilterTemplate(string fieldText, string fieldName, Norvedex.Common.Func<MetaAttributeCollection> callback) : base(fieldText,new string[] {fieldName})
        {
            _callback = callback;
        }
        private Dictionary<string,string> ExecuteCallback() 
        {
            Dictionary<string,string> dict = new Dictionary<string, string>();
            // Keys and display text are both the attribute's string value, so duplicates collapse
            // into one entry.
            foreach(MetaAttribute attr in _callback.Invoke())
            {
                dict[attr.StringValue] = attr.StringValue;
            }
            return dict;
        }
        /// <summary>
        /// Generates the filter user interface for this field and the conditional view.
        /// </summary>
        /// <param name="conditional">The conditional pertaining to what this vield is supposed to display.</param>
        /// <returns>The filter operand information user interface object.</returns>
        public override IFilterOperandInfo GetOperand(Conditional conditional)
        {
            return new PickListOperandInfo(ExecuteCallback());
        }
        /// <summary>
        /// Generates SQL where clause conditions for the PickListFilterTemplate.
        /// </summary>
        /// <param name="dbparams">The database parameters.  This is an 'out' parameter.  New parameters
        /// will be appended to the collection.</param>
        /// <param name="arguments">The value coming from the end user.</param>
        /// <returns>The SQL where clause condition.</returns>
        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            StringBuilder sb;
            if (arguments.Conditional == Conditional.PickListIncludes)
            {
                System.Collections.Generic.IList<string> list = (System.Collections.Generic.IList<string>) arguments.OperandValues[0];
                // An empty include list matches no row, and building "in ()" would be invalid SQL.
                if (list.Count == 0)
                {
                    // An always-false condition keeps the surrounding WHERE clause well formed.
                    return "1=0";
                }
                 
                if (_multi)
                {
                    sb = new StringBuilder();
                }
                else
                {
                    sb = new StringBuilder(FieldName + " in ");
                }
            }
            else if (arguments.Conditional == Conditional.PickListExcludes)
            {
                System.Collections.Generic.IList<string> list = (System.Collections.Generic.IList<string>) arguments.OperandValues[0];
                // An empty exclude list excludes nothing, so every row matches.
                if (list.Count == 0)
                {
                    return "1=1";
                }
                if (_multi)
                {
                    sb = new StringBuilder();
                }
                else
                {
                    sb = new StringBuilder(FieldName + " not in ");
                }
            }
            else
            {
                // Only the two picklist conditionals are handled; anything else is rejected.
                throw new UnexpectedConditionalException(arguments.Conditional);
            }
            
            sb.Append('(');
            // Each picked value becomes its own string parameter, so user text never enters the
            // SQL.
            foreach(string value in (System.Collections.Generic.IList<string>) arguments.OperandValues[0])
            {
                DbParam param = dbparams.CreateStringParameter(value);
                sb.Append(param.Name);
                sb.Append(',');
            }
            // The trailing comma is overwritten to close the list; the list is known to be
            // non-empty here.
            sb[sb.Length-1] = ')';
            if(_multi)
            {
                if(arguments.Conditional == Conditional.PickListIncludes) 
                {
                    // With the list "(@p1,@p2)" and a FieldName such as "select 1 from X where Y
                    // in {0}", this gives "exists ( select 1 from X where Y in (@p1,@p2) )".
                    return "exists ( " + string.Format(FieldName,sb.ToString()) + " )";
                }
                return "not exists ( " + string.Format(FieldName,sb.ToString()) + " )";
            }
            else
            {
                // SQL "not in" never matches NULL, so excluded rows with no value are added back
                // explicitly.
                if(arguments.Conditional == Conditional.PickListExcludes) 
                {
                    // There are no parentheses around the result, so callers must group this
                    // condition before joining it with AND.
                    sb.AppendFormat(" or {0} is null",this.FieldName);
                }
                return sb.ToString();
            }
        }
        
    }
    /// <summary>
    /// This is the same picklist filter, but the field name is a subquery format string tested with
    /// exists or not exists.
    /// </summary>
    [Serializable]
    public class PickListMultiFilterTemplate : PickListFilterTemplate
    {
        public PickListMultiFilterTemplate(string fieldText,string subSelect,Norvedex.Common.Func<MetaAttributeCollection> callback) : base(fieldText,subSelect,callback)
        {
            this._multi = true;
        }
    }
    [Serializable]
    public class NoPaymentFilterTemplate : BoolFilterTemplate
    {
        public NoPaymentFilterTemplate(string fieldText, string fieldName)
            : base(fieldText, fieldName)
		{}
        /// <summary>
        /// A null or zero payment counts as "no payment"; only a positive value counts as paid.
        /// </summary>
        public override string GetQueryCondition(DbParamCollection dbparams, Filter arguments)
        {
            if (arguments.Conditional == Conditional.IsTrue)
            {
                // This is an OR with no parentheses, so it relies on the caller grouping the
                // condition.
                return FieldName + " = 0 OR " + FieldName + " IS NULL";
            }
            else if (arguments.Conditional == Conditional.IsFalse)
            {
                return FieldName + " > 0";
            }
            else
            {
                throw new UnexpectedConditionalException(arguments.Conditional);
            }
        }
    }
}
