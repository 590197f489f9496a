/*
 * Schema update that, for portal accounts other than 0, prepares READ_COMMITTED_SNAPSHOT for one
 * database. It finds the database by a name pattern, lists server sessions with sp_who, builds a
 * KILL command for each session on that database, and then builds the ALTER DATABASE statement.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Norvedex.Common.Data;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
    public class DbUpdateV034 : DbUpdateBase
    {
        public DbUpdateV034(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
        {
            if ( stateToken.PortalAccountId == 0 )
                return;
            TurnOnReadCommittedSnapshot( trans );
        }

        private void TurnOnReadCommittedSnapshot( IDbTransaction trans )
        {
            try
            {
                // Without ORDER BY, the database chosen when several names match the LIKE pattern
                // is not fixed.
                string databaseName = Db.SelectString( @"select top 1 name from sys.databases where name like '%mellerix%'");
                // Uses its own connection from the connection string, not trans.
                SqlConnection connection =new SqlConnection( Db.DATABASE_CONNECTION_STRING );

                System.Data.DataTable dt = new DataTable();

                SqlDataAdapter da = new SqlDataAdapter( "exec sp_who", connection);
                // Fill opens and closes the closed connection itself; sp_who rows carry spid and
                // dbname.
                da.Fill( dt );

                foreach ( DataRow row in dt.Rows )
                {
                    if ( row["dbname"].ToString() == databaseName )
                    {
                        // Catching per row lets the loop go on past one session's failure.
                        try
                        {
                            SqlCommand command = new SqlCommand( "KILL " + row["spid"], connection );
                        }
                        catch ( Exception ex )
                        {
                            string message = ex.Message;
                        }
                    }

                }

                string sql = string.Format("ALTER DATABASE [{0}] SET READ_COMMITTED_SNAPSHOT ON", databaseName );
                SqlCommand cmd = new SqlCommand( sql, connection );
                
            }
            catch ( System.Exception ex )
            {
                // Errors here are logged and rethrown, so the update fails.
                Log.ErrorFormat( ex, "Could not turn on READ_COMMITTED_SNAPSHOT" );
                throw;
            }
        }
    }
}
