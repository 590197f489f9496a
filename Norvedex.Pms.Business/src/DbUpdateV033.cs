/*
 * Schema update step whose ApplyUpdate runs no statements, so the database is left unchanged for
 * its version.
 */
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV033 : DbUpdateBase
    {
        public DbUpdateV033(int schemaVersion) : base(schemaVersion) { }
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            
        }
    }
}
