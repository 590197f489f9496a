/*
 * Schema update whose ApplyUpdate does nothing; only the schema version passed to the base class
 * matters.
 */
using System.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV017 : DbUpdateBase
    {
        public DbUpdateV017(int schemaVersion)
            : base(schemaVersion)
        {
        }
#pragma warning disable 1591
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            return;
        }
#pragma warning restore 1591
    }
}
