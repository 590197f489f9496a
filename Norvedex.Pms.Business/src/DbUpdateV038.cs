using System.Data;
using System.Data.SqlClient;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// This class is designed to update the database instance tied to a client
	/// upon Dll version update and server restart.
	/// 
	/// Follow the style below to add to the update process:
	///		create a 'override void AddToThis(StateToken token)' method
	///		then call that method within the override ApplyUpdate below
	/// </summary>
	public class DbUpdateV038 : DbUpdateBase
	{
		public DbUpdateV038(int schemaVersion)
			: base(schemaVersion)
		{}

		/// <summary>
		/// Makes update here only when the current schema version for this object is
		/// stale.  For example, if the latest schema version is 53 and this number
		/// is 48, then update occurs.  Updates should only step up by one (53 => 54)
		/// unless multiple versions are absolutely necessary.
		///
		/// If multiple version steps must occur, a timeout will have to be relinated up
		/// at the server's startup and each instance process will take longer than
		/// usual to start up for that particular server.
		/// 
		/// Multistep updates are not expected.
		/// </summary>
		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
			// Check to see if we are in the Portal's database
			if (stateToken.PortalAccountId == 0) return;

			AddTypeToTransactionTable(trans);
		}

		/// <summary>
		/// Adds the AuthorizationCode column to the Transactions table.
		/// </summary>
		private void AddTypeToTransactionTable(IDbTransaction trans)
		{
			// Uses its own connection, so the ALTER is not part of trans and is not rolled back
			// with it.
			SqlConnection connection = new SqlConnection(Db.DATABASE_CONNECTION_STRING);
			try
			{
				connection.Open();
				// Not idempotent; running it twice fails because the column already exists, and
				// the error is rethrown.
				string queryString = "alter table transactions add AuthorizationCode varchar(12) null";
				SqlCommand command = new SqlCommand(queryString, connection);
				command.ExecuteNonQuery();
			} 
			catch (System.Exception e)
			{
				Log.ErrorFormat(e, "Failed to Add AuthorizationCode Column to Transaction Table");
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
