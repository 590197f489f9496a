/*
 * Adds a nullable bit column IsCardPresent to the Transactions table as one numbered schema update
 * step. ApplyUpdate does nothing when the token's PortalAccountId is 0. Otherwise RunUpdate opens
 * its own SqlConnection from the configured connection string and runs the ALTER TABLE there, so
 * the statement is not enlisted in the transaction passed in.
 */
using System;
using Norvedex.Common.Data;
using System.Data.SqlClient;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV040 : DbUpdateBase
    {
        public DbUpdateV040(int schemaVersion)
            : base(schemaVersion)
        {

        }

        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
        {
            if (stateToken.PortalAccountId == 0)
            {
                return;
            }

            RunUpdate(trans);
        }

        private void RunUpdate(System.Data.IDbTransaction trans)
        {
            SqlConnection conn = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
            try
            {
                conn.Open();
                String strSQL = "alter table Transactions add IsCardPresent bit null";
                SqlCommand cmd = new SqlCommand(strSQL, conn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(ex, "Failed to Add IntuitSessionTicket Column to Transaction Table");
                // Rethrows after logging, so the caller's update sequence sees the failure with
                // its original stack trace.
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is always
                // released.
                conn.Close();
                conn.Dispose();
            }
        }
    }
}
