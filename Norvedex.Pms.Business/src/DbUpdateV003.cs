using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// upd 3.
    /// </summary>
    public class DbUpdateV003 : DbUpdateBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DbUpdateV003(int schemaVersion)
            : base(schemaVersion)
        {
        }

        /// <summary>
        /// Apply this update.
        /// </summary>
        /// <param name="stateToken">The state token.</param>
        /// <param name="trans">The trans.</param>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // The column is nullable, and the self-referencing foreign key lets a transaction
            // point back to an earlier transaction. The column must exist before the constraint
            // can be added.
            Db.Run(trans, "alter table Transactions add BeginTransactionID float");
            Db.Run(trans, "alter table Transactions add constraint Transactions_Transactions_FK1 foreign key (BeginTransactionID) references Transactions ( ID ) on update no action on delete no action");
        }
    }
}
