/*
 * An operand info that carries no data of its own and can be serialized.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class NameFilterOperandInfo : IFilterOperandInfo
    {
        public NameFilterOperandInfo() { }
    }
}
