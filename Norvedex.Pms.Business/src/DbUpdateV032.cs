/*
 * Update step built on DbUpdateBase. ApplyUpdate only reads the portal account ID from the state
 * token and runs no statements. A private helper can turn on snapshot isolation for one database
 * found by name.
 */
using System;
using Norvedex.Common;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV032 : DbUpdateBase
    {
        public DbUpdateV032(int schemaVersion) : base(schemaVersion) { }

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            int paid = stateToken.PortalAccountId;
        }

		#region Unused

		private void AllowSnapshotIsolationMode(IDbTransaction trans)
        {
            try
            {
                string dbName = Db.SelectString(trans, "select top 1 name from sys.databases where name like '%mellerix%'"); ;
                
                // Doubling each closing bracket keeps the name inside the bracketed identifier, so
                // a name a]b becomes [a]]b]. A null name from the lookup becomes an empty one.
                string runStatement = string.Format("ALTER DATABASE [{0}] SET ALLOW_SNAPSHOT_ISOLATION ON", (dbName ?? string.Empty).Replace("]", "]]"));
                Log.DebugFormat("running sql: {0}", runStatement);

                Db.Run(trans, runStatement);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(ex, "Could not turn on snapshot isolation mode");
                throw;
            }
        }

		#endregion Unused
    }
}
