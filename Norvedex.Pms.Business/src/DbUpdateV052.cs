/*
 * A schema update step whose only work is a timezone check through DbHelper with the caller's
 * state token.
 */
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV052 : DbUpdateBase
    {
        public DbUpdateV052(int schemaVersion)
            : base(schemaVersion)
        {
        }

        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // The transaction argument is not used, so this check runs outside it and changes no
            // schema.
            DbHelper.CheckTimezone(stateToken);
        }
    }
}
