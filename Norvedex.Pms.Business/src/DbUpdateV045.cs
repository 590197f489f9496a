/*
 * Schema update that widens Invoices.Notes and GuestNotes to NVARCHAR(4000), with no
 * portal-account check.
 */
using Norvedex.Common.Data;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
    public class DbUpdateV045 : DbUpdateBase
    {
        public DbUpdateV045(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
        {
            // Both ALTERs share one try, so a failure skips the second; the error is logged, not
            // rethrown.
            try
            {
                Db.Run( trans, @"ALTER Table Invoices ALTER COLUMN Notes NVARCHAR(4000)" );
                Db.Run( trans, @"ALTER Table Invoices ALTER COLUMN GuestNotes NVARCHAR(4000)" );
            }
            catch ( System.Exception ex )
            {
                Log.ErrorFormat( ex, "Failed to increase size on Notes and GuestNotes" );
            }
        }
    }
}
