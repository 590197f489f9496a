/*
 * Holds the serializable pieces of a query filter: a template, a conditional, and the operand
 * values. NullOperandInfo is an operand-info type that carries no data.
 */
using Norvedex.Common.Data;
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class NullOperandInfo : IFilterOperandInfo
    {
        public NullOperandInfo()
        {
        }
    }
    
    [Serializable]
    public class Filter
    {
        public IFilterTemplate Template;
        public object[] PreConditionalOperandValues;
        public Conditional Conditional;
        public object[] OperandValues;

        /// <summary>
        /// With params, omitting the operands gives an empty array; PreConditionalOperandValues is
        /// not set here and stays null until assigned.
        /// </summary>
        public Filter(IFilterTemplate template, Conditional conditional, params object[] operandValues)
        {
            Template = template;
            Conditional = conditional;
            OperandValues = operandValues;
        }
    }
}
