/*
 * Adds a nullable IntuitSessionTicket varchar(50) column to the transactions table, but only when
 * the state token carries a nonzero PortalAccountId; otherwise ApplyUpdate returns without
 * changing anything. The ALTER runs over a new connection opened from the configured connection
 * string rather than through the supplied transaction. Any failure is logged and rethrown, and the
 * connection is closed either way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	public class DbUpdateV039 : DbUpdateBase
	{
		public DbUpdateV039(int schemaVersion)
			: base(schemaVersion)
		{
		}

		override public void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
			if (stateToken.PortalAccountId == 0)
				return;

			RunUpdate(trans);
		}


        private void RunUpdate(IDbTransaction trans)
        {
            SqlConnection connection = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
            try
            {
                connection.Open();


                string sql = @"alter table transactions add IntuitSessionTicket varchar(50) null";
                SqlCommand command = new SqlCommand(sql, connection);

                command.ExecuteNonQuery();

            }
            catch(Exception ex)
            {
                Log.ErrorFormat(ex, "Failed to Add IntuitSessionTicket Column to Transaction Table");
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
