/*
 * Schema update that adds an ascending index on entityhistory.PortalTime, run inside the caller's
 * transaction.
 */
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV011 : DbUpdateBase
    {
        public DbUpdateV011(int schemaVersion) : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Db.Run(trans, "create index idx_entityhistoryportaltime ON entityhistory (PortalTime ASC)");
        }
    }
}
