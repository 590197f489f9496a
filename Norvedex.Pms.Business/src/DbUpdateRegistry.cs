using System;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
   public class DbUpdateRegistry
   {
		private readonly static string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
		/// <summary>
		/// Gives the portal a lower limit on schema version for the databases it accesses.
		/// </summary>
		public static int MinimumSchemaVersionRequiredToHitPortal = 25; // to prevent portal from hitting old databases
		/// <summary>
		/// Every public static DbUpdateBase field is collected by reflection. The numbers must run
		/// 2..N with no gaps, and each updater type may appear only once.
		/// </summary>
		public static DbUpdateBase V002 = new DbUpdateV002(002);
		public static DbUpdateBase V003 = new DbUpdateV003(003);
		public static DbUpdateBase V004 = new DbUpdateV004(004);
		public static DbUpdateBase V005 = new DbUpdateV005(005);
		public static DbUpdateBase V006 = new DbUpdateV006(006);
		public static DbUpdateBase V007 = new DbUpdateV007(007);	// Combined DT and LI tables
		public static DbUpdateBase V008 = new DbUpdateV008(008);	// Dates as datetimes vs strings
		public static DbUpdateBase V009 = new DbUpdateV009(009);	// Tranferring image URLs to portals
		public static DbUpdateBase V010 = new DbUpdateV010(010);	// Adding WeekCalcType as enum pref
		public static DbUpdateBase V011 = new DbUpdateV011(011);	// fix edit window problem with names that lack last names
		public static DbUpdateBase V012 = new DbUpdateV012(012);	// Add LastUsedDate, AddedDateTime and click stream tracking table
		public static DbUpdateBase V013 = new DbUpdateV013(013);	// lat and lon
		public static DbUpdateBase V014 = new DbUpdateV014(014);	// lat and lon
		public static DbUpdateBase V015 = new DbUpdateV015(015);
		public static DbUpdateBase V016 = new DbUpdateV016(016);
		public static DbUpdateBase V017 = new DbUpdateV017(017);
		public static DbUpdateBase V018 = new DbUpdateV018(018);
		public static DbUpdateBase V019 = new DbUpdateV019(019);
		public static DbUpdateBase V020 = new DbUpdateV020(020);
		public static DbUpdateBase V021 = new DbUpdateV021(021);
		public static DbUpdateBase V022 = new DbUpdateV022(022);
		public static DbUpdateBase V023 = new DbUpdateV023(023);
		public static DbUpdateBase V024 = new DbUpdateV024(024);
		public static DbUpdateBase V025 = new DbUpdateV025(025);
		public static DbUpdateBase V026 = new DbUpdateV026(026);
		public static DbUpdateBase V027 = new DbUpdateV027(027);
		public static DbUpdateBase V028 = new DbUpdateV028(028);
		public static DbUpdateBase V029 = new DbUpdateV029(029); // SupTaxes
		public static DbUpdateBase V030 = new DbUpdateV030(030);
		public static DbUpdateBase V031 = new DbUpdateV031(031);
		public static DbUpdateBase V032 = new DbUpdateV032(032);
		public static DbUpdateBase V033 = new DbUpdateV033(033);
		public static DbUpdateBase V034 = new DbUpdateV034(034);
		public static DbUpdateBase V035 = new DbUpdateV035(035);
		public static DbUpdateBase V036 = new DbUpdateV036(036); // Rate Changes
		public static DbUpdateBase V037 = new DbUpdateV037(037);
		public static DbUpdateBase V038 = new DbUpdateV038(038);
		public static DbUpdateBase V039 = new DbUpdateV039(039); // Fixed HouseKeeping Status
		public static DbUpdateBase V040 = new DbUpdateV040(040); // Fixed ProductTypes
		public static DbUpdateBase V041 = new DbUpdateV041(041); // Fixed Payment Status Notes
		public static DbUpdateBase V042 = new DbUpdateV042(042); // Fixed Reservation.ClientSource
		public static DbUpdateBase V043 = new DbUpdateV043(043); // Added Event.ActiveNights
		public static DbUpdateBase V044 = new DbUpdateV044(044); // Added UserDictionay table 
		public static DbUpdateBase V045 = new DbUpdateV045(045); // Added rate included taxes fix for the wrong datatype being created previously
		public static DbUpdateBase V046 = new DbUpdateV046(046); // Alter MetaAttributes.StringValue column size for bigger tax names and percentages
		public static DbUpdateBase V047 = new DbUpdateV047(047); // Alter MetaAttributes.StringValue column size for bigger tax names and percentages
		public static DbUpdateBase V048 = new DbUpdateV048(048); // Alter MetaAttributes.StringValue column size for bigger tax names and percentages
		public static DbUpdateBase V049 = new DbUpdateV049(049); // Adds FirstNight date to reservations
		public static DbUpdateBase V050 = new DbUpdateV050(050); // Force update of HouseKeeping Status
		public static DbUpdateBase V051 = new DbUpdateV051(051); // Removes rows from RateTaxLinks where parent tax doesnt exist
		public static DbUpdateBase V052 = new DbUpdateV052(052); // Updates supp taxes internal tax names
		public static DbUpdateBase V053 = new DbUpdateV053(053);
		public static DbUpdateBase V054 = new DbUpdateV054(054);
		public static DbUpdateBase V055 = new DbUpdateV055(055);
		public static DbUpdateBase V056 = new DbUpdateV056(056);

		public static void ApplyUpdates(StateToken stateToken)
		{
			Log.Info("DbUpdateRegistry.ApplyUpdates invoked. In case if the database was just restored from backup, let's try to ping it...");

			DbHelper.PingDatabaseConnection(); //reservation module needs this called at app start up

			DbUpdateBase[] allUpdaters = GetAllUpdaters();
			int dbVersion = GetSchemaVersion(stateToken);

			// Updaters run in registry order, and each one is applied only if it is newer than the
			// version already recorded. The version is saved after each commit, so a failure
			// leaves the database at the last successful step and a later run resumes from there.
			foreach (DbUpdateBase updater in allUpdaters)
			{
				if (updater.VersionSerialNumber > dbVersion)
				{
					Log.Info("Updating the database from Schema Version #" + dbVersion + " to Schema Version #" + updater.VersionSerialNumber);

					using (IDbTransaction transaction = Db.BeginTransaction())
					{
						updater.ApplyUpdate(stateToken, transaction);
						Db.CommitTransaction(transaction);
					}

					// This is written outside the update's transaction, so a crash between the
					// commit and this write would run the same update again.
					MetaAttribute.Set(stateToken, MetaCategory.ServerSettings, "SchemaVersion", updater.VersionSerialNumber);

					Log.Info("Update from #" + dbVersion + " to #" + updater.VersionSerialNumber + " successfully applied.");
					dbVersion = updater.VersionSerialNumber;
				}
			}

			Log.Info("Adding new PMS settings");
			DbHelper.CreateOrUpdatePmsSettings(stateToken, false);

			Log.Info("Applying data updates");
			DataUpdates.ApplyUpdates(stateToken);

			Log.Info("DbUpdateRegistry.ApplyUpdates is all done!");
		}

		//these helper methods are going to be called by all client apps to see if they are compatible with the server
		public static bool IsDatabaseSchemaMatchingCode(StateToken stateToken, out int schemaVersion, out int codeVersion)
		{
			DbUpdateBase[] allUpdaters = GetAllUpdaters();
			schemaVersion = GetSchemaVersion(stateToken);
			codeVersion = 0;

			foreach (DbUpdateBase updater in allUpdaters)
			{
				// The code version is the highest updater number, which is the latest update the
				// client can apply.
				if (updater.VersionSerialNumber > codeVersion)
				{
					codeVersion = updater.VersionSerialNumber;
				}
			}

			return (schemaVersion == codeVersion);
		}

		// This is asked when Schema Versions don't match. This method determines if the DB is too new to be opened by this particular (older) version.
		public static bool CanDatabaseBeUpdatedToCurrentSchema(StateToken token) {
			DbUpdateBase[] allUpdaters = GetAllUpdaters();
			int schemaVersion = GetSchemaVersion(token);
			int codeVersion = 0;
			foreach (DbUpdateBase updater in allUpdaters) {
				if (updater.VersionSerialNumber > codeVersion)
					codeVersion = updater.VersionSerialNumber;
			}
			// True when the database is at or below what this client knows. A newer database means
			// the client is too old to open it.
			return schemaVersion <= codeVersion; // schema version of DB should always be lower for an older client
		}

		private static DbUpdateBase[] GetAllUpdaters()
		{
			DbUpdateBase[] allUpdaters = Lib.GetArrayOfPublicStaticFields<DbUpdateRegistry, DbUpdateBase>();

			foreach (DbUpdateBase updater in allUpdaters)
			{
				Log.Info("Checking updater: " + updater.GetType());
				if (Array.Exists<DbUpdateBase>(allUpdaters, delegate(DbUpdateBase up) { return (up != updater) && (up.GetType() == updater.GetType()); }))
					throw new Norvedex.Pms.Business.DuplicateDbUpdateException(updater.Name);
			}

			//ensure that there are no missing updaters (i wanna see 1..N with no missing ones)
			if (allUpdaters.Length != allUpdaters[allUpdaters.Length - 1].VersionSerialNumber - 1)
				throw new MissingDbUpdateException();

			return allUpdaters;
		}

		private static int GetSchemaVersion(StateToken stateToken)
		{
			int retVal;

			// try getting version from the server settings
			try
			{
				MetaAttribute attr = Business.MetaAttribute.Get(stateToken, MetaCategory.ServerSettings, "SchemaVersion");
				retVal = attr.NumberValueInt;
			}
			catch (Exception ex)
			{
				// If the ServerSettings value cannot be read, the CommonSettings location is used.
				// If that also fails, the exception is passed on.
				Log.Info(string.Format("Failed to get the schema version from server settings. Exception: {0}/n/nTrying the legacy location...", ex));

				// try getting version from the common settings
				MetaAttribute metaAttribute = Business.MetaAttribute.Get(stateToken, MetaCategory.CommonSettings, "SchemaVersion");
				retVal = metaAttribute.NumberValueInt;
			}
			
			Log.Info("Current schema version = " + retVal);
			return retVal;
		}

		public static int GetLatestVersionNumber()
		{
			DbUpdateBase[] allUpdaters = GetAllUpdaters();
			return allUpdaters[allUpdaters.Length - 1].VersionSerialNumber;
		}
   }
}
