/*
 * Renames the Report_Reservation_ prefix to Report_Rez_ in template types and in their
 * template-type property names. It then shortens templates.type to 30 characters, dropping and
 * recreating its index around the column change.
 */
using System;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;

namespace Norvedex.Pms.Business
{
  public class DbUpdateV015 : DbUpdateBase
  {
    public DbUpdateV015(int schemaVersion)
      : base(schemaVersion)
    {

    }
    public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
    {
      // The old prefix is 19 characters long, so taking the substring from position 20 keeps the
      // rest: Report_Reservation_Folio becomes Report_Rez_Folio.
      Db.Run("update templates set type = 'Report_Rez_' + substring(type,20,1000) where type like 'Report_Reservation_%'");
      Db.Run("update metaattributes set name = 'Report_Rez_' + substring(name,20,1000) where name like 'Report_Reservation_%' and category = 'TemplateTypeProperties'");

      try
      {
        // Errors from the drop, such as the index not existing, are swallowed so the update goes
        // on.
        Db.Run("drop index templates.IDX_Templates_Type_And_Paid");
      }
      catch
      { }

      Db.Run("ALTER Table templates ALTER COLUMN type VARCHAR(30)");

      Db.Run("create index IDX_Templates_Type_And_Paid on templates (Type ASC, PAID ASC)");
    }
  }
}
