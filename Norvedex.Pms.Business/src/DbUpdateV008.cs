/*
 * Schema update that makes the EntityHistory.Entity column a nullable ntext column and adds an
 * EntityXml column, running both statements in the caller's transaction.
 */
using System.Data;

using Norvedex.Pms.Business.Settings;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  public class DbUpdateV008 : DbUpdateBase
  {
    public DbUpdateV008(int schemaVersion) : base (schemaVersion)
    {
    }

    #region DbUpdateBase

    public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) 
    {
      // The column must become nullable before rows can be written without an Entity value.
      Db.Run(trans, "alter table EntityHistory alter column Entity ntext null");
      Db.Run(trans, "alter table EntityHistory add EntityXml nvarchar(4000)");
    }

    #endregion    
  }
}
