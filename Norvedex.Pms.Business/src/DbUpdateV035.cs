/*
 * Adds a Type column to the transactions table, but only when the state token has a nonzero
 * PortalAccountId.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV035 : DbUpdateBase
    {        
        
        public DbUpdateV035(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            if (stateToken.PortalAccountId == 0)
                return;

            AddTypeToTransactionTable(trans);
        }

        private void AddTypeToTransactionTable(IDbTransaction trans)
        {
            // The command runs on its own connection opened from Db.DATABASE_CONNECTION_STRING,
            // not on trans, so its change commits independently of the caller's transaction.
            var conn = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
            try
            {
                conn.Open();
                // Because the new column is NOT NULL with a named default, existing rows receive
                // 'Payment'.
                string sql = "alter table transactions add Type varchar(30) not null constraint Type_Default default 'Payment'";
                SqlCommand add = new SqlCommand(sql, conn);
                add.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Failures are logged and rethrown, and the finally block still closes and
                // disposes the connection.
                Log.ErrorFormat(e, "Failed to Add Type Column to Transaction Table");
                throw;
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
    }
}
