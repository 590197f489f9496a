using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data.SqlClient;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// Creates the Gratuity extra from the Cancellation Fee extra's revenue account and tax plan;
	/// running again does nothing once it exists.
	/// </summary>
	public class DbUpdateV055 : DbUpdateBase {
		public DbUpdateV055(int schemaVersion) : base(schemaVersion) { }

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans) {
			try {
				// Gratuity extra will take "Cancellation Fee" extra as template (we need its RevenueAccount and TaxPlanID)
				double id = SpecialEntities.CancellationFeeExtra.Get(stateToken).Value;
				var extra = Extra.Get(id);
				if (SpecialEntities.GratuityExtra == null)
					SpecialEntities.GratuityExtra = new SpecialEntities.SpecialEntity("GratuityExtra");

				// if already exists - then exit - this method can be called multiple times innocuously
				if (SpecialEntities.GratuityExtra.Get(stateToken) != null)
					return;

				Extra gratuity = Extra.New(stateToken); // Extra of $18
				gratuity.Name = "Gratuity";
				gratuity.Description = "Gratuity";
				gratuity.RevenueAccount = extra.RevenueAccount;
				gratuity.TaxPlan = extra.TaxPlan;
				// Created inactive at a price of 18.
				gratuity.Status = Status.Inactive;
				gratuity.Price = 18; //default gratuity value
				gratuity.Description = "System defined extra used for Gratuity calculation. Cannot be modified or deleted.";
				// save it in the db

				gratuity = (Extra)gratuity.Save();
				SpecialEntities.GratuityExtra.Set(gratuity.ID, stateToken);
			} catch (Exception ex) {
				Log.ErrorFormat(ex, "Failed to create DisableEnableNonClusteredIndexes sp");
			}
		}
	}
}
