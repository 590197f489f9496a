using System.Data;
using Norvedex.Common.Data;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Moves invoice information out of the transaction type and into the is advance property.
	/// </summary>
	public class DbUpdateV007 : DbUpdateBase
	{
	    /// <summary>
		/// Initializes a new instance of the <see cref="DbUpdateV007"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public DbUpdateV007( int schemaVersion ) : base( schemaVersion )
		{
		}

		/// <summary>
		/// Applies the updated.
		/// </summary>
		/// <param name="stateToken">The state token.</param>
		/// <param name="trans">The trans.</param>
		public override void ApplyUpdate( [NotNull] StateToken stateToken, [NotNull] IDbTransaction trans )
		{
			// The index is dropped first because the column it covers cannot be dropped while the
			// index still uses it.
			const string IDX_DROP_SQL = "drop index transactions.idx_transactionstype";
			const string TYPE_DROP_SQL = "alter table transactions drop column Type";
			// The new column is NOT NULL, so the default of 0 is needed to fill rows that already
			// exist.
			const string ADV_ADD_SQL = "alter table Transactions add IsAdvance bit not null default 0";

			Db.Run( trans, IDX_DROP_SQL );
			Db.Run( trans, TYPE_DROP_SQL );
			Db.Run( trans, ADV_ADD_SQL );
		}
	}
}
