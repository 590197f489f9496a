/*
 * A database version step for the given serial number whose ApplyUpdate does no work inside the
 * transaction it receives.
 */
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV028 : DbUpdateBase
    {
        public DbUpdateV028(int versionSerialNumber)
            : base(versionSerialNumber)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
        }
    }
}
