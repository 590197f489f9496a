/*
 * Turns a boolean filter into SQL WHERE text that supports only the IsTrue and IsFalse
 * conditionals. BoolFilterTemplate compares the column with 1 or 0. BoolAsStringFilterTemplate
 * overrides only query generation, for columns that hold 'Y'/'N' strings. Neither method adds
 * entries to dbparams; the field name is written straight into the returned text.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class BoolFilterTemplate : FilterTemplateBase, IFilterTemplate
	{

        public BoolFilterTemplate(string fieldText, string fieldName)
            : base(fieldText, new string[] { fieldName })
        {
            // Only these two conditionals are offered, and both GetQueryCondition methods throw
            // for any other.
            _conditionals = new List<Conditional>(new Conditional[] { Conditional.IsTrue, Conditional.IsFalse });
        }

			#region IFilterTemplate Members

		public override IFilterOperandInfo GetOperand(Conditional conditional)
		{
            // A true/false test takes no user value, so the operand carries nothing.
            return new NullOperandInfo();
		}

		public override string GetQueryCondition(Norvedex.Common.Data.DbParamCollection dbparams, Filter arguments)
		{
            if (arguments.Conditional == Conditional.IsTrue)
                return string.Format("{0} = 1", FieldName);
            else if (arguments.Conditional == Conditional.IsFalse)
                return string.Format("{0} = 0", FieldName);

            throw new UnexpectedConditionalException(arguments.Conditional);
		}
        

		#endregion
	}

    [Serializable]
    public class BoolAsStringFilterTemplate : BoolFilterTemplate
    {
        public BoolAsStringFilterTemplate(string fieldText, string fieldName) :
            base(fieldText, fieldName)
        {
        }

        public override string GetQueryCondition(Norvedex.Common.Data.DbParamCollection dbparams, Filter arguments)
        {
            if (arguments.Conditional == Conditional.IsTrue)
                return string.Format("{0} = 'Y'", FieldName);
            else if (arguments.Conditional == Conditional.IsFalse)
                return string.Format("not (isnull({0},'N') = 'Y')", FieldName);

            throw new UnexpectedConditionalException(arguments.Conditional);
        }

	}
}
