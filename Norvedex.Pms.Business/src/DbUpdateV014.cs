using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Add an index on the MetaAttributes category.
    /// </summary>
    public class DbUpdateV014 : DbUpdateBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DbUpdateV014(int schemaVersion)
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
            // index MetaAttributesCategory
            Db.Run("create index IDX_MetaAttributesCategory ON MetaAttributes (Category ASC)");
        }
    }
}
