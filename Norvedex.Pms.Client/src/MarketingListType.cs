/*
 * Enum of two list types: Mailing is 0, Email is 1.
 */
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public enum MarketingListType
    {
        Mailing     = 0,
        
        Email       = 1
    }
}
