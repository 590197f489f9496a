using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    ///<summary>An <see cref="IFilterOperandInfo"/> that produces a numeric <see cref="ClientControls.IFilterOperandControl"/></summary>
    [Serializable]
    public class DoubleFieldOperandInfo : IFilterOperandInfo
    {
        /// <summary>
        /// Parameterless constructor kept for serialization of this operand description.
        /// </summary>
        public DoubleFieldOperandInfo() { }
    }
}
