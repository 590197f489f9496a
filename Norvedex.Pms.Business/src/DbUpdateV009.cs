/*
 * Applies one schema step inside the caller's transaction: it drops the isadvance column from
 * Transactions and adds a nullable ProductID to PaymentAccounts that references Products.
 */
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	public class DbUpdateV009 : DbUpdateBase
	{
		public DbUpdateV009(int schemaVersion) : base(schemaVersion) {}

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
			// SQL Server refuses to drop a column while its default constraint exists, so that
			// constraint's name is looked up first.
			string cdefault = Db.SelectString(trans, "SELECT QUOTENAME(OBJECT_NAME(cdefault)) FROM SYSCOLUMNS WHERE id = OBJECT_ID('dbo.Transactions') AND name = 'isadvance'");
			Db.Run(trans, "alter table transactions drop constraint " + cdefault);
			Db.Run(trans, "alter table transactions drop column isadvance");

			Db.Run(trans, "alter table PaymentAccounts add ProductID float null");
			Db.Run(trans, "alter table PaymentAccounts	add constraint Products_PaymentAccounts_FK1 foreign key (ProductID) references Products (ID) on update no action on delete no action");
		}
	}
}
