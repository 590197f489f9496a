/*
 * Schema update that widens Transactions.ResultMessage to VARCHAR(4000), with no portal-account
 * check.
 */
using Norvedex.Common.Data;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
    public class DbUpdateV056 : DbUpdateBase
    {
        public DbUpdateV056(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
        {
            // A failure is logged as an error and swallowed, so ApplyUpdate still returns
            // normally.
            try
            {
                Db.Run( trans, @"ALTER Table Transactions ALTER COLUMN ResultMessage VARCHAR(4000)" );
            }
            catch ( System.Exception ex )
            {
                Log.ErrorFormat( ex, "Failed to increase size on ResultMessage at the Transactions Table" );
            }
        }
    }
}
