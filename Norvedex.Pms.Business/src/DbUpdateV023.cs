/*
 * Schema update step that, for portal accounts other than 0, gives untaxed line items a tax
 * breakdown from one rate type's tax plan, reads the room and rate management settings, and
 * creates the Locks table with its composite primary key. ApplyUpdate runs these steps in that
 * order. Failures while creating the table or its key are logged as warnings and do not stop the
 * update.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Norvedex.Common.Data;
using Norvedex.Common;


namespace Norvedex.Pms.Business
{
	public class DbUpdateV023 : DbUpdateBase
	{
		public DbUpdateV023(int schemaVersion)
			: base(schemaVersion)
		{
		}

		public override void ApplyUpdate(StateToken stateToken, System.Data.IDbTransaction trans)
		{
			// An account ID of 0 skips all three steps below.
			if ( stateToken.PortalAccountId == 0 )
				return;

			FixTaxBreakdownForOldWebervations( stateToken, trans );

			FixScenario1Availability( stateToken, trans);

            AddLocksTable( trans );
		}

        private void AddLocksTable( IDbTransaction trans )
        {
            // Table and key creation sit in separate try blocks, so the key is still attempted
            // when the table already exists; each failure is logged and swallowed.
            try
            {
                Db.Run( trans, @"create table ""Locks"" ( ""ReferenceID"" float not null, ""Action"" varchar(30) not null, ""CreationDate"" datetime not null) ON 'PRIMARY'" );
            }
            catch ( Exception ex )
            {
                Log.WarnFormat( "Exception when trying to add LOCKS table. {0}", ex.Message );
			}
            try
            {
                Db.Run( trans, @"alter table ""Locks"" add constraint ""Locks_PK"" primary key clustered (""ReferenceID"", ""Action"")" );
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Exception when trying to add PK to LOCKS table. {0}", ex.Message);
            }
        }

		public void FixScenario1Availability(StateToken token, IDbTransaction trans)
		{
			ManagementType roomsManagementType = MetaAttribute.Get( token, MetaCategory.ServerSettings, "RoomManagementType" ).GetEnumValue<ManagementType>();
			ManagementType rateManagementType = MetaAttribute.Get( token, MetaCategory.ServerSettings, "RateManagementType" ).GetEnumValue<ManagementType>();
		}

		public void FixTaxBreakdownForOldWebervations(StateToken token, System.Data.IDbTransaction trans)
		{
			double rackRateId = 0;
			try
			{
				// Picks the highest-ID active Webervations rate type of this account, e.g.
				// qualifying IDs 3 and 7 give 7; if the query throws, the rack rate special entity
				// is used instead.
				rackRateId = Db.SelectDouble( "SELECT MAX(ID) FROM RateTypes WHERE PAID = @PAID AND Status = @Active AND Webervations = 1", new DbParam[] { DbParam.IntegerIn( "@PAID", token.PortalAccountId ), DbParam.StringIn( "@Active", Status.Active ) } );
			}
			catch
			{
				rackRateId = SpecialEntities.RackRate.Get( token, trans ).Value;
			}

			TaxPlan tp = RateType.Get( rackRateId ).TaxPlan;

			// Line items with no tax breakdown, OutOfService ones excluded; column 0 is read as
			// the ID and must hold a double or the cast throws.
			DataTable dt = ClientBusinessProcess.FreeQuery( "select * from lineitems where taxbreakdown is null and type != 'OutOfService'" );

			double[] ids = new double[dt.Rows.Count];

			for ( int i = 0; i < dt.Rows.Count; i++ )
				ids[i] = (double) dt.Rows[i][0];

			LineItemCollection lics = LineItemCollection.Get( token, ids );

			foreach ( LineItem li in lics )
			{
				// Every item gets a breakdown built from the same tax plan and its own date, and
				// the whole collection is saved with one Save call.
				li.TaxBreakdown = TaxBreakdown.New( tp, li.Date, false );
			}

			lics.Save();
		}

	}
}
