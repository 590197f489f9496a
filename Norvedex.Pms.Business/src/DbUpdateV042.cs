/*
 * Adds three nullable columns to the transactions table, but only when the state token carries a
 * nonzero PortalAccountId. The ALTER statements run in order on a newly opened connection built
 * from the shared connection string, not on the passed transaction.
 */
using System;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data.SqlClient;

namespace Norvedex.Pms.Business {
   	public class DbUpdateV042 : DbUpdateBase {
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public DbUpdateV042(int schemaVersion) : base(schemaVersion) {
		}

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) {
			if (stateToken.PortalAccountId == 0) {
				return;
			}
			RunUpdate(trans);
		}

		private void RunUpdate(IDbTransaction trans) {
			// The table changes run one after another on a separate connection.
			SqlConnection conn = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
			// Each ALTER commits on its own, so a failure midway leaves the earlier columns in
			// place.
			try{
				conn.Open();
				string command = "alter table transactions add ResultCode int null";
				SqlCommand cmd = new SqlCommand(command, conn);
				cmd.ExecuteNonQuery();

				command = "alter table transactions add ResultMessage varchar(100) null";
				cmd = new SqlCommand(command, conn);
				cmd.ExecuteNonQuery();

				command = "alter table transactions add TxnAuthorizationTime DateTime null";
				cmd = new SqlCommand(command, conn);
				cmd.ExecuteNonQuery();
						
			}catch(Exception e) {
				Log.ErrorFormat(e, "Failed to change db to accept snapshot isolation.");
				// The error is logged and then rethrown, so the caller still sees the failure.
				throw;
			}finally{
				conn.Close();
				conn.Dispose();
			}
		}

	}
}
