/*
 * Changes the Amount columns of the Taxes and TaxMatrix tables to non-null decimal(9,5), running
 * both statements inside the caller's transaction.
 */
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {
	public class DbUpdateV022 : DbUpdateBase {
		public DbUpdateV022(int schemaVersion) : base(schemaVersion) { }

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) {
			Db.Run(trans, "alter table Taxes alter column Amount decimal(9,5) not null");
			Db.Run(trans, "alter table TaxMatrix alter column Amount decimal(9,5) not null");
		}
	}
}
