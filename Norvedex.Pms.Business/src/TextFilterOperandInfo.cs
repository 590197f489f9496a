/*
 * Holds an optional limit for a text filter operand. The limit stays null unless the int
 * constructor is used.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class TextFilterOperandInfo: IFilterOperandInfo
    {
        public int? limit = null;

        public TextFilterOperandInfo()
        {
        }
        public TextFilterOperandInfo(int limit)
        {
            this.limit = limit;
        }
    }
}
