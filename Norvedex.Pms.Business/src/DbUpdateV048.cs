/*
 * Widens Transactions.ResultMessage to VARCHAR(400), running the statement through the caller's
 * transaction.
 */
using System;
using System.Data;

using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    // allow more room for response messages
    public class DbUpdateV048 : DbUpdateBase
    {
        public DbUpdateV048(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
                try
                {
                    Norvedex.Common.Data.Db.Run(trans,"ALTER Table Transactions ALTER COLUMN ResultMessage VARCHAR(400)");
                }
                catch (Exception ex)
                {
                    // The error is logged but not rethrown, so ApplyUpdate returns normally even
                    // when the column could not be altered.
                    Log.ErrorFormat(ex, "Failed to increase size on ResultMessage at the Transactions Table");

                }
        }
    }
}
