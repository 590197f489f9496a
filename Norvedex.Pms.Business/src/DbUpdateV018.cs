using System.Data;
using Norvedex.Common.Data;
using JetBrains.Annotations;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Forces updates on invoice templates to unseat existing invalidate templates.
	/// </summary>
	public class DbUpdateV018 : DbUpdateBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DbUpdateV018"/> class.
		/// </summary>
		/// <param name="schemaVersion">The schema version.</param>
		public DbUpdateV018( int schemaVersion )
			: base( schemaVersion )
		{
		}

		/// <summary>
		/// Applies the updated.
		/// </summary>
		/// <param name="stateToken">The state token.</param>
		/// <param name="trans">The trans.</param>
		public override void ApplyUpdate( [NotNull] StateToken stateToken, [NotNull] IDbTransaction trans )
		{
			// Clearing the stored hash on every built-in template makes each one count as changed,
			// so it is written again later.
			Db.Run( trans, "update templates set hash='' where isbuiltin=1" );
		}
	}
}
