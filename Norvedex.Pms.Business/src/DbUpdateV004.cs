/*
 * Adds new columns to the Containers, Users and Invoices tables as one schema step. Every
 * statement runs on the transaction the caller passes in, and the constructor hands its schema
 * version straight to the base class.
 */
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	public class DbUpdateV004 : DbUpdateBase
	{
		public DbUpdateV004(int schemaVersion)
			: base(schemaVersion)
		{
		}

		/// <summary>
		/// Runs eighteen alter statements in order. The stateToken argument is not read here, so
		/// the change applies to the whole database and not to one portal account.
		/// </summary>
		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
			Db.Run(trans, "alter table Containers add GuestAssignment varchar(30)");
			Db.Run(trans, "alter table Containers add ReducedRateMatrixIds varchar(3900)");
			Db.Run(trans, "alter table Containers add OldRates varchar(3900)");
			Db.Run(trans, "alter table Containers add OverrideRates varchar(3900)");
			Db.Run(trans, "alter table Containers add RateAdjustmentType varchar(30)");
			Db.Run(trans, "alter table Containers add RateAdjustmentValue decimal(30,8)");
			Db.Run(trans, "alter table Containers add RateTypeID float");
			// These not null columns carry a default of 0 so that rows already in the table
			// receive a value when the column is added.
			Db.Run(trans, "alter table Containers add AdultCount int not null default 0");
			Db.Run(trans, "alter table Containers add ChildCount int not null default 0");

			Db.Run(trans, "alter table Users add MarketingPermission bit not null default 0");
			Db.Run(trans, "alter table Users add CompanyName nvarchar(100)");
			Db.Run(trans, "alter table Users add OtherNames nvarchar(100)");
			Db.Run(trans, "alter table Users add Source nvarchar(100)");

			Db.Run(trans, "alter table Invoices add ArrivalTime nvarchar(100)");
			Db.Run(trans, "alter table Invoices add DepartureTime nvarchar(100)");
			Db.Run(trans, "alter table Invoices add Source nvarchar(100)");
			Db.Run(trans, "alter table Invoices add Reason nvarchar(100)");
			Db.Run(trans, "alter table Invoices add GuestNotes nvarchar(1000)");
		}
	}
}
