/*
 * Schema update that adds a DisplayAccountNumber nvarchar(200) column to PaymentAccounts, run
 * inside the caller's transaction.
 */
using System.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV006 : DbUpdateBase
    {
        public DbUpdateV006(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Norvedex.Common.Data.Db.Run(trans, "alter table PaymentAccounts add DisplayAccountNumber nvarchar(200)");
        }
    }
}
