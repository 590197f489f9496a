/*
 * Schema update that adds a nullable varchar(30) CreditCardTransactionId column to the
 * transactions table. It only does this when the state token's PortalAccountId is nonzero. The
 * ALTER runs on a new SqlConnection built from the shared connection string, outside the supplied
 * transaction. A failure is logged and rethrown, and the finally block closes and disposes the
 * connection either way.
 */
namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Used to make incremental changes to the database structure
	/// </summary>
	public class DbUpdateV036 : DbUpdateBase
	{
		public DbUpdateV036(int schemaVersion) : base(schemaVersion) { }
		
        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
            // With a PortalAccountId of 0 the update does nothing and returns normally.
            if (stateToken.PortalAccountId == 0)
                return;

            AddTypeToTransactionTable(trans);

        }

        void AddTypeToTransactionTable(System.Data.IDbTransaction trans)
        {
            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(
                Norvedex.Common.Data.Db.DATABASE_CONNECTION_STRING);

            try
            {
                cn.Open();
                string theSql = "alter table transactions add CreditCardTransactionId varchar(30) null";
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(theSql, cn);
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                Norvedex.Common.Log.ErrorFormat(e, "Failed to Add Type Column to Transaction Table");
                throw;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
        }
    }
}
