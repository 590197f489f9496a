/*
 * Schema update that rewrites EntityHistory rows whose PortalTime is 1 January 1800 to the value
 * from Db.GetDateTimeMinValue(), inside the transaction it is given.
 */
using System;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV021 : DbUpdateBase
    {
        public DbUpdateV021(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Db.Run(trans, "UPDATE EntityHistory SET PortalTime = @MinDate WHERE PortalTime = @ClampDate",
                DbParam.DateTimeIn("@MinDate", Db.GetDateTimeMinValue()),
                DbParam.DateTimeIn("@ClampDate", new DateTime(1800, 1, 1)));
        }
    }
}
