using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data.SqlClient;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Adds the GDS flag to RateTypes, ensures a server setting, and widens transaction result
    /// messages.
    /// </summary>
    public class DbUpdateV044 : DbUpdateBase
    {
        public DbUpdateV044(int schemaVersion) : base(schemaVersion) { }

        private StateToken _token;

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // portal macihnes will not need to do this update
            if (stateToken.PortalAccountId == 0)
                return;

            _token = stateToken;

            RunUpdate(trans);
        }

        private void RunUpdate(IDbTransaction trans)
        {

            // use standard connection - some updates fail when we use trans 
            SqlConnection cn = new SqlConnection(Db.DATABASE_CONNECTION_STRING);

            // Add GDS flag to RateTypes
            try
            {
                cn.Open(); // note we are not actually relying on the open cn.State as indicator - we always open a new connection

                // Guarded by a column check so a repeated run does not fail on an existing column;
                // WITH VALUES fills existing rows with 0.
                string sqlQuery = @"if not Exists(select * from sys.columns where Name = 'GDS'   
                                                    and Object_ID = Object_ID('RateTypes')) 
                               ALTER TABLE RateTypes ADD GDS bit NOT NULL DEFAULT 0 WITH VALUES";

                SqlCommand cmd = new SqlCommand(sqlQuery, cn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(ex, "Failed to add GDS to the RateTypes table!!");
                throw;
            }

            // add MachineID required attribute - default to false
            MetaAttribute.Ensure(_token, MetaCategory.ServerSettings, "CheckMachineIdForPaid", false);

            // change Transaction ResultMessage to 4000 chars
            try
            {
                // Runs on the connection opened above; if the first block threw, control never
                // gets here.
                string sqlQuery = "alter table transactions alter column resultmessage varchar(4000)";

                SqlCommand cmd = new SqlCommand(sqlQuery, cn);
                cmd.ExecuteNonQuery();
            } 
            catch (Exception ex) {
                Log.ErrorFormat(ex, "Failed to alter table transactions alter column resultmessage varchar(500)!");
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
