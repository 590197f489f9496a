/*
 * Imports a GuestTracker Access database through an MDBDecoder into a new State. Read opens a
 * TableReader for each source table and loads the small lookup tables fully. It then works out the
 * date range the imported data covers and runs GuestTrackerImporter through a fixed sequence of
 * steps, passing this object to each one. Scan lists only the rooms in the Units table, and
 * Validate checks the single Preferences row for release 3.5. Progress and failure are reported
 * through ProgressReport rather than thrown to the caller.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Holds the open readers and tables for one database; Read fills them, and the importer reads
	/// them back through the instance it is passed.
	/// </summary>
	internal class GuestTrackerDatabase
	{
		/// <summary>
		/// Replaced with a new State on each Read call.
		/// </summary>
		public State _state = null;
		/// <summary>
		/// These readers stay null until Read opens them, so importer steps only see them during or
		/// after Read.
		/// </summary>
		public TableReader People = null;
		public TableReader Users = null;
		public TableReader PersonInterests = null;
		public TableReader Accounts = null;
		public TableReader ChargeItems = null;
		public TableReader Assignments = null;
		public TableReader Reservations = null;
		public TableReader ResList = null;
		public TableReader Charges = null;
		public TableReader Correspondence = null;
		public TableReader Certificates = null;
		public TableReader Units = null;
		public TableReader Packages = null;
		public TableReader PackageUnits = null;
		/// <summary>
		/// Unlike the readers above, these four are loaded fully into memory by ReadTable.
		/// </summary>
		public DataTable Components = null;
		public DataTable Interests = null;
		public DataTable Sources = null;
		public DataTable Preferences = null;
		MDBDecoder _mdbDecoder = null;
		public string DatabaseFileName = "";
		public DbHelper.InitializeDatabaseDefaultEntities _defaults;

		/// <summary>
		/// With a null decoder this only shows a message box and leaves DatabaseFileName empty;
		/// Scan, Read and Validate all still use _mdbDecoder.
		/// </summary>
		public GuestTrackerDatabase(MDBDecoder mdb, DbHelper.InitializeDatabaseDefaultEntities defaults)
		{
			_mdbDecoder = mdb;
			if (_mdbDecoder != null)
			{
				DatabaseFileName = _mdbDecoder.DatabaseFileName;
				Log.InfoFormat("GuestTrackerDatabase DatabaseFileName: {0}", DatabaseFileName);
			}
			else
				MessageBox.Show("null db");
			_defaults = defaults;
		}

		/// <summary>
		/// Keyed by unit Id, so a repeated Id keeps the last row read.
		/// </summary>
		public InitProcess.ScanInfo Scan(InitProcess initProcess)
		{
			InitProcess.ScanInfo scanInfo = new InitProcess.ScanInfo();
			TableReader roomReader = _mdbDecoder.GetTableReader("Units");
			IDataReader reader = roomReader.Reader;
			while (reader.Read())
			{
				InitProcess.ScannedRoom room = new InitProcess.ScannedRoom();
				// The unboxing cast needs an Int32 column and throws on DBNull; the string columns
				// below become null on DBNull instead.
				int id = (int)reader["Id"];
				room.ID = id;
				room.Name = reader["Name"] as string;
				room.Abbrev = reader["Abbr"] as string;
				scanInfo.Rooms[id] = room;
			}
			return scanInfo;
		}

		/// <summary>
		/// The class name is computed once by reflection and used in error messages.
		/// </summary>
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Exceptions are caught here and recorded in progressReport as Failed rather than
		/// rethrown, so callers must check the report status.
		/// </summary>
		public void Read(StateToken token, ProgressReport progressReport, InitProcess initProcess)
		{
			using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					progressReport.SetStatus(ProgressReport.Status.InProgress);
					_state = new State(token.PortalAccountId, true);

					progressReport.AddRecord("Opening Tables");
					Correspondence = _mdbDecoder.GetTableReader("correspondence");
					Certificates = _mdbDecoder.GetTableReader("Certificates");
					People = _mdbDecoder.GetTableReader("people");
					Users = _mdbDecoder.GetTableReader("users");
					Reservations = _mdbDecoder.GetTableReader("reservations");
					ResList = _mdbDecoder.GetTableReader("ResList");
					PersonInterests = _mdbDecoder.GetTableReader("PersonInterests");
					Accounts = _mdbDecoder.GetTableReader("Accounts");
					ChargeItems = _mdbDecoder.GetTableReader("ChargeItems");
					Charges = _mdbDecoder.GetTableReader("Charges");
					Units = _mdbDecoder.GetTableReader("Units");
					Packages = _mdbDecoder.GetTableReader("Packages");
					PackageUnits = _mdbDecoder.GetTableReader("PackageUnits");
					Assignments = _mdbDecoder.GetTableReader("Assignments");

					progressReport.AddRecord("Loading Interests");
					Interests = _mdbDecoder.ReadTable("Interests");

					progressReport.AddRecord("Loading Sources");
					Sources = _mdbDecoder.ReadTable("Sources");

					progressReport.AddRecord("Loading Preferences");
					Preferences = _mdbDecoder.ReadTable("Preferences");

					progressReport.AddRecord("Loading Package Components");
					Components = _mdbDecoder.ReadTable("Components");

					GuestTrackerImporter importer;
					Log.InfoFormat("Creating new GuestTrackerImporter");
					// One importer and its SubState over _state are shared by every import step
					// below.
					importer = new GuestTrackerImporter(new SubState(_state), progressReport, initProcess);

					#region Set min and max matrix date
					Log.InfoFormat("Determining the min and max matrix dates");
					// Dates are limited to 1990–2020. A missing minimum falls back to MaxValue so
					// it never wins the Min below, and a missing maximum falls back to MinValue.
					// Example: assignments 3/5/1995, no arrivals, charges 1/2/1994 gives a minimum
					// of 1/2/1994.
					DateTime minAssignmentDate = _mdbDecoder.SelectNullableScalar<DateTime>("select min(date) from assignments where reservationid > 0 and date >= #1/1/1990#") ?? DateTime.MaxValue;
					DateTime minArrivalDate = _mdbDecoder.SelectNullableScalar<DateTime>("select min(arrivaldate) from reservations where arrivaldate >= #1/1/1990#") ?? DateTime.MaxValue;
					// Charges for the 'Made Reservation' item are left out of both the minimum and
					// the maximum.
					DateTime minChargeDate = _mdbDecoder.SelectNullableScalar<DateTime>("select min(chargedate) from charges where item <> 'Made Reservation' and chargedate >= #1/1/1990#") ?? DateTime.MaxValue;

					DateTime maxAssignmentDate = _mdbDecoder.SelectNullableScalar<DateTime>("select max(date) from assignments where reservationid > 0 and date <= #1/1/2020#") ?? DateTime.MinValue;
					DateTime maxDepartureDate = _mdbDecoder.SelectNullableScalar<DateTime>("select max(departuredate) from reservations where departuredate <= #1/1/2020#") ?? DateTime.MinValue;
					DateTime maxChargeDate = _mdbDecoder.SelectNullableScalar<DateTime>("select max(chargedate) from charges where item <> 'Made Reservation' and chargedate <= #1/1/2020#") ?? DateTime.MinValue;

					// .Date drops the time of day. If all three queries return null, MaxValue.Date
					// and MinValue.Date are passed on as they are.
					DateTime minMatrixDate = CollectionHelper.Min(minAssignmentDate, minArrivalDate, minChargeDate).Date;
					DateTime maxMatrixDate = CollectionHelper.Max(maxAssignmentDate, maxDepartureDate, maxChargeDate).Date;
					ImporterBase.SetMinMaxMatrixDate(token, minMatrixDate, maxMatrixDate);
					#endregion

					Log.InfoFormat("Importing Preferences");
					importer.ImportPreferences(this);

					Log.InfoFormat("Importing Enums");
					importer.ImportEnums(this);

					Log.InfoFormat("Importing Units");
					// Room types are created before units are imported.
					importer.CreateRoomTypes();
					importer.ImportUnits(this);

					Log.InfoFormat("Importing Accounts");
					importer.ImportAccounts(this);

					Log.InfoFormat("Importing ChargeItems");
					importer.ImportChargeItems(this);

					Log.InfoFormat("Importing Packages");
					importer.ImportPackages(this);

					Log.InfoFormat("Importing PersonInterests");
					importer.ImportPersonInterests(this);

					Log.InfoFormat("Importing People");
					importer.ImportPeople(this);

					Log.InfoFormat("Importing Reservations");
					importer.ImportReservations(this);

					Log.InfoFormat("Importing Correspondence");
					importer.ImportCorrespondence(this);

					Log.InfoFormat("Updating Statistics");
					// Runs only after every import step has finished.
					DbHelper.ForceUpdateStatistics();

					progressReport.SetStatus(ProgressReport.Status.Succeeded);
				}
				catch (Exception ex)
				{
					// Logging has its own try, so a failure while logging cannot stop the Failed
					// status from being set.
					try { Log.ErrorFormat(ex, "{0} caused {1}.{2} to crash", ex.GetType().Name, LogContext, MethodBase.GetCurrentMethod().Name); }
					catch { }
					progressReport.failureMessage = ex.ToString();
					progressReport.SetStatus(ProgressReport.Status.Failed);
				}
			}
		}

		/// <summary>
		/// Checks that this file looks like a GT database
		/// </summary>
		/// <returns>The result of the validation</returns>
		public InitProcess.ValidationResult Validate()
		{
			// Any exception, such as a missing table or a cast failure, is logged and reported as
			// FailedBogus.
			try
			{
				using (DataTable cache = _mdbDecoder.ReadTable("Preferences"))
				{
					// A valid file has exactly one Preferences row.
					if (cache.Rows.Count != 1)
						return InitProcess.ValidationResult.FailedBogus;
					if (!cache.Columns.Contains("release"))
						return InitProcess.ValidationResult.FailedBogus;
					// The unboxing needs a single-precision column, or the cast throws and the
					// result is FailedBogus. Any other release value, higher or lower, gives
					// FailedOldVersion.
					if ((float)cache.Rows[0]["release"] != (float)3.5)
						return InitProcess.ValidationResult.FailedOldVersion;
					return InitProcess.ValidationResult.Success;
				}
			}
			catch (Exception ex)
			{
				Norvedex.Common.Log.Error(string.Format("{0} caused GT database validation to fail in {1}.{2}", ex.GetType().Name, LogContext, MethodBase.GetCurrentMethod().Name), ex);
				return InitProcess.ValidationResult.FailedBogus;
			}
		}
	}
}
