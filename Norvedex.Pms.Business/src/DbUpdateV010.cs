/*
 * Schema update that drops the idx_entityhistorysource index on EntityHistory and recreates it
 * over TableName, RecordID and LocalTime, all within the caller's transaction.
 */
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV010 : DbUpdateBase
    {
        public DbUpdateV010(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Db.Run(trans, "drop index idx_entityhistorysource ON entityhistory");
            Db.Run(trans, "create index idx_entityhistorysource ON entityhistory (TableName ASC, RecordID ASC, LocalTime ASC)");
        }
    }
}
