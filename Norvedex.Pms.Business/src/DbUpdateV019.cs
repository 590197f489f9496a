/*
 * Schema update that adds a nullable DatePaid column to LineItems when it is absent, then returns
 * early or calls Run with a new progress report.
 */
using System.Data;
using System.Data.SqlClient;

using Norvedex.Pms.Business.Settings;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  public class DbUpdateV019 : DbUpdateBase
  {
    public DbUpdateV019(int schemaVersion) : base (schemaVersion)
    {
    }

    public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) 
    {
      // The existence check lets the update run again on a database that already has the column,
      // since adding it twice would raise an error.
      if (!Db.CheckIfColumnExists("LineItems", "DatePaid"))
      {
        Db.Run("ALTER TABLE LineItems ADD DatePaid DATETIME NULL");
      }

      // A portal account id of zero ends the update after the schema change.
      if (stateToken.PortalAccountId == 0)
      {
        return;
      }
      
      Run(new ProgressReport());
    }

    public void Run(ProgressReport progress)
    {
    }
  }
}
