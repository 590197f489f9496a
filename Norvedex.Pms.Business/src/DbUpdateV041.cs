/*
 * Database update step that widens the Amount column of Taxes and TaxMatrix to decimal(9,6),
 * nullable. It runs only when the state token carries a nonzero portal account ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV041 : DbUpdateBase
    {
        public DbUpdateV041(int schemaVersion) : base(schemaVersion) { }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            if (stateToken.PortalAccountId != 0)
            {
                RunUpdate(trans);
            }
        }

        private void RunUpdate(IDbTransaction trans)
        {
            // The statements run on a new connection opened from the configured connection string,
            // not on the transaction passed in.
            var connection = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
            try
            {
                connection.Open();
                var insertSql = @"alter table Taxes alter column Amount decimal(9,6) null";
                var insertcmd = new SqlCommand(insertSql, connection);
                insertcmd.ExecuteNonQuery();

                insertSql = @"alter table TaxMatrix alter column Amount decimal(9,6) null";
                insertcmd = new SqlCommand(insertSql, connection);
                insertcmd.ExecuteNonQuery();
            }
            catch (Exception dex)
            {
                Log.ErrorFormat(dex, "Failed to Add IntuitSessionTicket Column to Transaction Table");
                throw;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
        }
    }
}
