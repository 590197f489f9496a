/*
 * Widens the CreditCardTransactionId column of the transactions table to a nullable varchar(50),
 * and only when the state token carries a nonzero portal account id. The statement runs on a
 * connection it opens itself from the common connection string; the passed transaction is not
 * handed to the command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV037 : DbUpdateBase
    {
        public DbUpdateV037(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // A zero PortalAccountId ends the update at once and leaves the table as it is.
            if (stateToken.PortalAccountId == 0)
            {
                return;
            }
            this.AddTypeToTransactionTable(trans);
        }
        
        private void AddTypeToTransactionTable(IDbTransaction trans)
        {
            SqlConnection cn = new SqlConnection(Norvedex.Common.Data.Db.DATABASE_CONNECTION_STRING);

            try
            {
                cn.Open();

                // Altering the column in place keeps any existing CreditCardTransactionId
                // values.
                String sqlTxt = @"alter table transactions alter column CreditCardTransactionId varchar(50) null";
                SqlCommand cmd = new SqlCommand(sqlTxt, cn);
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the update fail.
                Log.ErrorFormat(ex, "Failed to Add CreditCardTransactionId Column to Transaction Table");
                throw;
            }
            finally
            {
                // This runs on success and on failure alike, so the connection opened above is
                // always closed and disposed.
                cn.Close();
                cn.Dispose();
            }

        }
    }
}
