/*
 * Opens the tables of a source database through an MDBDecoder and feeds them to a
 * MellerixImporter. Validate checks that the file looks like a supported version, Scan lists the
 * units that appear on invoice lines, and Read opens or loads every table into the public fields
 * and then runs the import steps in a fixed order, reporting progress through a ProgressReport.
 * The fields are shared state: each import step receives this object and reads its tables from it,
 * so Read fills them before the first import call. Read catches every exception and reports a
 * failed status instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common;
using System.IO;


namespace Norvedex.Pms.Business
{
    class MellerixDatabase
  {
    /// <summary>
    /// Holds the declaring class's name, found by reflection at type initialization.
    /// </summary>
    static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
    /// <summary>
    /// Created anew on each Read from the token's portal account, then wrapped in a SubState for
    /// the importer.
    /// </summary>
    public State _state;
    /// <summary>
    /// DataTable fields hold whole tables loaded into memory by ReadTable.
    /// </summary>
    public DataTable Settings;
    public DataTable Settings2;
    public DataTable Sources;
    public DataTable Interests;
    public DataTable Occasions;
    public DataTable Reasons;
    public DataTable Holidays;
    public DataTable Employees;

    // tax data
    public DataTable TaxGroups;
    public DataTable TaxTypes;
    public DataTable TaxGroupMembers;
    public DataTable TaxTypeSeasons;

    // Unit rate data
    public DataTable UnitRateNames;
    public DataTable UnitRates;
    public DataTable UnitRateSeasons;
    /// <summary>
    /// TableReader fields hold open readers that the importer walks row by row after Read opens
    /// them.
    /// </summary>
    public TableReader OutOfService;
    public TableReader Certificates;

    public TableReader PaymentsGC;
    public TableReader WaitList;
    public TableReader Contacts;
    public TableReader Invoices;
    public TableReader InvoiceLines;
    public TableReader InvoiceLineTaxes;
    public TableReader Payments;
    public TableReader PaySplits;
    public TableReader ContactDates;
    public TableReader POSCats;
    public TableReader POSItems;
    public TableReader Units;

    public TableReader Packages;
    public TableReader Groups;
    public DataTable PackageItems;

    MDBDecoder _mdbDecoder;

    public DbHelper.InitializeDatabaseDefaultEntities _defaults = null;

    public string DatabaseFileName = "";

    /// <summary>
    /// Used as a set: keys are unit numbers found on invoice lines, values are always true; Scan
    /// replaces it.
    /// </summary>
    public Dictionary<int, bool> _uniqueUsedUnitNumbers = new Dictionary<int, bool>();
    /// <summary>
    /// Copies the decoder's file name for logging; with a null decoder a message box is shown and
    /// DatabaseFileName stays empty.
    /// </summary>
    public MellerixDatabase(MDBDecoder mdb, DbHelper.InitializeDatabaseDefaultEntities defaults)
    {
			_mdbDecoder = mdb;
			if (_mdbDecoder != null)
			{
				DatabaseFileName = _mdbDecoder.DatabaseFileName;
				Log.InfoFormat("MellerixDatabase DatabaseFileName: {0}", DatabaseFileName);
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("null db");
			}
      _defaults = defaults;
    }

    /// <summary>
    /// Run a query that will determine which _real_ units are there.
    /// </summary>
    public Dictionary<int, bool> AnalyzeInvoiceLines(MellerixDatabase db)
    {
      // A dictionary keyed by unit number, so a unit billed on many lines appears once.
      var list = new Dictionary<int, bool>();
      TableReader invoiceLinesExternal = _mdbDecoder.GetTableReader("InvLine");

      IDataReader reader = invoiceLinesExternal.Reader;
      while (reader.Read())
      {
        // Used to be that an _negative_ unit number indicated that it was invalid .. no longer true.
        var unitNumber = (int) reader["Unit"];
        // Only unit 0 is skipped; negative numbers are kept. Lines with units 5, 5, 0 and -3 give
        // the set {5, -3}.
        if (unitNumber != 0)
          list[unitNumber] = true;
      }

      return list;
    }


    public InitProcess.ScanInfo Scan(InitProcess initProcess)
    {
      // Refreshes the shared set before it is used to filter the Unit table below.
      _uniqueUsedUnitNumbers = AnalyzeInvoiceLines(this);
      var info = new InitProcess.ScanInfo();
     
      var unitTableBig = _mdbDecoder.GetTableReader("Unit");

      IDataReader reader3 = unitTableBig.Reader;
      while (reader3.Read())
      {
        var number = (int)reader3["UId"];
        // Units never billed are left out; Rooms is keyed by the unit's UId, so a repeated UId
        // keeps the last row.
        if (_uniqueUsedUnitNumbers.ContainsKey(number)) // if this unit was used on some sort of invoice.
        {
          var room = new InitProcess.ScannedRoom();
          room.ID = number;
          room.Name = reader3["LongName"] as string;
          room.Abbrev = reader3["ShortName"] as string;
          info.Rooms[number] = room;
        }
      }


      return info;
    }

    public void Read(StateToken token, ProgressReport progressReport, InitProcess initProcess)
    {
        try
        {
					progressReport.SetStatus(ProgressReport.Status.InProgress);

					_state = new State(token.PortalAccountId, true);

					{
						// These readers are only opened here; their rows are consumed later by the
						// importer.
						progressReport.AddRecord("Opening Tables");
						Contacts = _mdbDecoder.GetTableReader("Contact");
						ContactDates = _mdbDecoder.GetTableReader("ContactDate");

						Invoices = _mdbDecoder.GetTableReader("Invoice");
						InvoiceLines = _mdbDecoder.GetTableReader("InvLine");
						InvoiceLineTaxes = _mdbDecoder.GetTableReader("InvLineTax");

						PaySplits = _mdbDecoder.GetTableReader("PaySplit");
						Payments = _mdbDecoder.GetTableReader("Payments");

						POSCats = _mdbDecoder.GetTableReader("POSCat");
						POSItems = _mdbDecoder.GetTableReader("POSItem");

						Units = _mdbDecoder.GetTableReader("Unit");

						Packages = _mdbDecoder.GetTableReader("Package");
						Groups = _mdbDecoder.GetTableReader("Groups");
						

						WaitList = _mdbDecoder.GetTableReader("WaitList");
						Certificates = _mdbDecoder.GetTableReader("Certificate");
						PaymentsGC = _mdbDecoder.GetTableReader("PaymentsGC");
						OutOfService = _mdbDecoder.GetTableReader("OutOfService");


						// From here on, each table is read fully into a DataTable.
						progressReport.AddRecord("Loading Package Items");
						PackageItems = _mdbDecoder.ReadTable("PackageItem");

						progressReport.AddRecord("Loading employees");
						Employees = _mdbDecoder.ReadTable("Employee");

						progressReport.AddRecord("Loading Tax Information");
						TaxGroups = _mdbDecoder.ReadTable("TaxGroup");
						TaxTypes = _mdbDecoder.ReadTable("TaxType");
						TaxGroupMembers = _mdbDecoder.ReadTable("TaxGroupMember");
						TaxTypeSeasons = _mdbDecoder.ReadTable("TaxTypeSeason");

						progressReport.AddRecord("Loading Settings");
						Settings = _mdbDecoder.ReadTable("Settings");
						Settings2 = _mdbDecoder.ReadTable("Settings2");

						progressReport.AddRecord("Loading Sources");
						Sources = _mdbDecoder.ReadTable("Source");
						progressReport.AddRecord("Loading Interests");
						Interests = _mdbDecoder.ReadTable("Interests");
						progressReport.AddRecord("Loading Occasions");
						Occasions = _mdbDecoder.ReadTable("Occasions");
						progressReport.AddRecord("Loading Reasons");
						Reasons = _mdbDecoder.ReadTable("Reason");
						progressReport.AddRecord("Loading Holidays");
						Holidays = _mdbDecoder.ReadTable("Holidays");

						UnitRates = _mdbDecoder.ReadTable("UnitRate");
UnitRateNames = _mdbDecoder.ReadTable("UnitRateName");

					}

            var importer = new MellerixImporter(new SubState(_state), progressReport, initProcess);

						Log.DebugFormat("Starting importer...");
          try
          {
						// Opens a second PaymentsGC reader and reads one row to inspect its
						// layout; the importer's rezstreamFormat is set only when the CCEncrypt
						// column sits at ordinal 19. The empty catch means a missing column or
						// table leaves the flag at its default.
						var certificates = _mdbDecoder.GetTableReader("PaymentsGC");
						certificates.Reader.Read();
						if (certificates.Reader.GetOrdinal("CCEncrypt") == 19)
							importer.rezstreamFormat = true;
          }
          catch { }


          {

						DateTime tMin;
            {
              // Earliest invoice-line date on or after the query's lower bound; null when no row
              // qualifies.
              DateTime? dt = _mdbDecoder.SelectNullableScalar<DateTime>("select min(D) from InvLine where D >= #1/1/1990#");
              tMin = dt ?? DateTime.MinValue;
            }


            DateTime tMax;
            {
              // Latest invoice-line date on or before the query's upper bound; null when no row
              // qualifies.
              DateTime? dt = _mdbDecoder.SelectNullableScalar<DateTime>("select max(D) from InvLine where D <= #1/1/2020#");
              tMax = dt ?? DateTime.MaxValue;
            }

						bool bHasInvoices = false;
						// Both bounds must be found; if either is missing, invoices are treated as
						// absent. With both found, the matrix spans their day parts; otherwise it
						// spans from one month before today to today.
						if ((tMin != DateTime.MinValue) && (tMax != DateTime.MaxValue))
						{
							bHasInvoices = true;
							ImporterBase.SetMinMaxMatrixDate(token, tMin.Date, tMax.Date);
						}
						else
						{
							importer.Info("This database has no invoice information. Assuming 1 month historical data.");
							ImporterBase.SetMinMaxMatrixDate(token, DateTime.Now.AddMonths(-1).Date, DateTime.Now.Date);
						}

						Log.DebugFormat("HasInvoices? {0}",bHasInvoices);

						{
              // Each step reads its tables from this object; invoice lines, invoices and payment
              // info run only when invoice dates were found.
              importer.ImportSettings(this);

							importer.ImportTaxInfo(this);

						importer.ImportPOSThings(this);

						importer.ImportEnums(this);

            importer.ImportContactDates(this);
						
						importer.ImportContacts(this);

						importer.CreateRoomTypes();

						importer.ImportUnits(this);

						importer.ImportOutOfService(this);

						importer.ImportCertificates(this);

						if (bHasInvoices)
						{
							// Invoice lines are imported before the invoices themselves.
							importer.ImportInvoiceLines(this);

							importer.ImportInvoices(this);
						}

						importer.ImportPackages(this);

						importer.ImportGroups(this);

						if (bHasInvoices)
						{
							Log.DebugFormat("Starting to Import Payment Info...");

							// After payments, DbUpdateV019 prepares the accounting data and
							// reports through the same progress object.
							importer.ImportPaymentInfo(this);
							progressReport.AddRecord("Preparing accounting information");
							DbUpdateV019 v019 = new DbUpdateV019(19);
							v019.Run(progressReport);

						}
						else
						{
							Log.DebugFormat("No invoices, so certain things will not be imported (Invoices, Payment Info, etc.)");
						}
					}
          }

						// Reached only when every step above completed without throwing.
						progressReport.SetStatus(ProgressReport.Status.Succeeded);
				}
				catch (Exception exc)
				{
					// Logging is guarded so a failure while logging cannot stop the failed status
					// from being set.
					try
					{
						Log.ErrorFormat(exc, "InitProcess_Alririx crashed with {0}.", exc.GetType().Name);
					}
					catch { }
					// The full exception text, stack trace included, goes to the progress report.
					progressReport.failureMessage = exc.ToString();
					progressReport.SetStatus(ProgressReport.Status.Failed);
				}
		}

    public InitProcess.ValidationResult Validate(string pOriginalFilename)
    {
      try
      {
				// File names RD2006.MDB and RD2004.MDB, in any letter case, are accepted without
				// opening any table.
				if (Path.GetFileName(pOriginalFilename).ToUpper() == "RD2006.MDB")
					return InitProcess.ValidationResult.Success;
				if (Path.GetFileName(pOriginalFilename).ToUpper() == "RD2004.MDB")
					return InitProcess.ValidationResult.Success;
				using (var Settings = _mdbDecoder.ReadTable("Settings"))
        using (var Settings2 = _mdbDecoder.ReadTable("Settings2"))
        {
        // A file lacking any one of these four columns is treated as a different kind of database.
        if ((Settings.Columns.Contains("WebAddress") == false)
          || (Settings.Columns.Contains("Color4") == false)
          || (Settings.Columns.Contains("RezParty") == false)
          || (Settings2.Columns.Contains("HouseK8")==false)
        )
        {
          return InitProcess.ValidationResult.FailedBogus;
        }


        if (Settings2.Columns.Contains("Version") == false)
          return InitProcess.ValidationResult.FailedBogus;

        // Version comes from the first Settings2 row as a double; an empty table or a non-double
        // value throws and ends in FailedBogus via the catch.
        decimal version = (decimal)(double)(double)Settings2.Rows[0]["Version"];
          // 2005 or 2006

				decimal truncatedVersion = Decimal.Truncate(version);
				// Truncate keeps the whole part: 2006.5 gives 2006 and passes, while 2004.9 gives
				// 2004 and is reported as an old version.
				decimal result = (version - truncatedVersion) * 1000;

        if (
          ( truncatedVersion != 2005 ) &&
          (truncatedVersion != 2006)
          )
          return InitProcess.ValidationResult.FailedOldVersion;

				return InitProcess.ValidationResult.Success;
        }
      }
      catch(Exception exc)
      {
        // Any exception during validation, such as a missing table, yields FailedBogus.
        Log.Info("ALRIRIX Database validation failed:\n" + exc.ToString());

				return InitProcess.ValidationResult.FailedBogus;
      }
    }
  }
}
