/*
 * Converts a source property database, read through the tables and readers of
 * GuestTrackerDatabase, into this system's business objects: company details, enumerations,
 * revenue accounts with taxes and tax plans, rooms and product types, extras, packages, people,
 * gift certificates, reservations with their charges, payments and room assignments,
 * out-of-service blocks and correspondence. Each public Import method walks its source rows,
 * creates and saves new objects, and records maps from source integer IDs to the new double IDs in
 * shared fields. Later methods look those maps up, so preferences, enumerations and accounts come
 * before charge items and packages, units before packages and reservations, person interests
 * before people, people before reservations, and reservations before correspondence. Progress is
 * reported by declaring a record with an expected count and ticking as rows are handled.
 */
#pragma warning disable 1591 // Disable Warning CS1591: Compiling with XML field-level comments "xml comments on fields with no documentation"

using System;
using System.Collections.Generic;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;
using CreditCard = Norvedex.Common.CreditCard;


namespace Norvedex.Pms.Business
{
  internal class GuestTrackerImporter : ImporterBase
  {
    /// <summary>
    /// The declaring type's name, read by reflection when the type initializes, so it is
    /// "GuestTrackerImporter".
    /// </summary>
    private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

    /// <summary>
    /// Tax plan chosen by ImportAccounts for lodging charges; it is put on the rack rate type and
    /// on every room line item that ImportReservations creates.
    /// </summary>
    TaxPlan _lodgingTaxPlan;
    /// <summary>
    /// Either the existing plan named "Tax-Free" or a newly created one. CreateExtra falls back to
    /// it when a source account has no tax plan, so ImportAccounts has to run before any extra is
    /// created.
    /// </summary>
    TaxPlan _taxFreeTaxPlan;

    /// <summary>
    /// Holds the two tax label texts read from the first Preferences row.
    /// </summary>
    string[] _taxLabels = new string[2];
    /// <summary>
    /// Source unit ID to the ID of the room created for it; filled by ImportUnits and read by
    /// package room links, room line items and out-of-service marks.
    /// </summary>
    private readonly Dictionary<int, double> _unitsIntToDouble = new Dictionary<int, double>();
    /// <summary>
    /// Source unit ID to the room name, which becomes the name of each room line item.
    /// </summary>
    private readonly Dictionary<int, string> _unitsIntToString = new Dictionary<int, string>();
    /// <summary>
    /// Source package ID to the source unit IDs it applies to, loaded from the PackageUnits table
    /// before any package is built.
    /// </summary>
    private readonly Bag<int, int> _gtPackageUnits = new Bag<int, int>();
    /// <summary>
    /// Source account ID to revenue account ID; key 0 holds the "Unallocated Revenue" account that
    /// CreateExtra uses for account IDs it cannot find.
    /// </summary>
    private readonly Dictionary<int, double> _revenueAccountIntToDouble = new Dictionary<int, double>();
    /// <summary>
    /// Source account ID to the tax plan built from that account's two tax rates.
    /// </summary>
    Dictionary<int, TaxPlan> _taxPlans = new Dictionary<int, TaxPlan>();
    /// <summary>
    /// Two-slot array per tax plan: slot 0 holds the tax made from the Tax1Rate column and slot 1
    /// the one from Tax2Rate, null where the rate was zero, so a charge's TotalTax1 and TotalTax2
    /// can be attached to the matching tax.
    /// </summary>
    Dictionary<TaxPlan, Tax[]> _taxesForTaxPlans = new Dictionary<TaxPlan, Tax[]>();
    /// <summary>
    /// Check-in date of each imported reservation, used by ImportCorrespondence as the activity
    /// date when a correspondence row has none.
    /// </summary>
    Dictionary<int, DateTime> _invoiceIntToCheckInDate = new Dictionary<int, DateTime>();

    /// <summary>
    /// Values of the correspondence Kind column; ImportCorrespondence drops rows with None or with
    /// a value outside this list.
    /// </summary>
    enum CorrespondenceKind : int {
      None = 0,
      Phone,
      Letter,
      Fax,
      Email,
      Other
    }
    /// <summary>
    /// Values of the package Plan column; they decide the package type, minimum length, daily rate
    /// conversion and on which dates component charges apply.
    /// </summary>
    enum GTPackagePlan : int {
      Nightly = 0,
      Weekly,
      PerPerson
    }

    /// <summary>
    /// Item name, then source account ID, to the ID of the extra created for that pair, so one name
    /// used under two accounts gives two extras while a repeated pair reuses the registered one.
    /// </summary>
    private readonly WorkingDictionary<string, Dictionary<int, double>> _chargeItemNameAndRevenueAccountToDouble
      = new WorkingDictionary<string, Dictionary<int, double>>();

    /// <summary>
    /// User ID, then cleaned card number, to credit card account ID, so repeated payments by one
    /// user with one card share a single account.
    /// </summary>
    private WorkingDictionary<double, Dictionary<string, double>> _cardsForUser
      = new WorkingDictionary<double, Dictionary<string, double>>();

    /// <summary>
    /// Source person ID to source interest IDs, loaded by ImportPersonInterests and read by
    /// ImportPeople.
    /// </summary>
    private Bag<int, int> _userInterests = new Bag<int, int>();

    public GuestTrackerImporter(SubState state, ProgressReport progressReport, InitProcess initProcess) :
      base(state, progressReport, initProcess) { }

    /// <summary>
    /// Reads only the first Preferences row, so that table must have one. The company name defaults
    /// to "none", and the company field is replaced by the object Save returns, so later imports
    /// link to the saved instance.
    /// </summary>
    public void ImportPreferences(GuestTrackerDatabase db)
    {
      _progressReport.AddRecord("Importing Preferences", 3);
      DataRow prefsRow = db.Preferences.Rows[0];

      _taxLabels[0] = prefsRow["Tax1Label"] as string;
      _progressReport.Tick();
      _taxLabels[1] = prefsRow["Tax2Label"] as string;
      _progressReport.Tick();

      _propertyCompany.Name = (prefsRow["BusinessName"] as string) ?? "none";
      _progressReport.Tick();
      _propertyCompany = (Company)_propertyCompany.Save();
    }

    /// <summary>
    /// Interests and sources come from their own tables keyed by the ID column with Name as text;
    /// the custom field names come from numbered columns of the first Preferences row, such as
    /// PeopleUserField1 to PeopleUserField6 for the six user text fields ImportPeople fills from
    /// UserField1 to UserField6.
    /// </summary>
    public void ImportEnums(GuestTrackerDatabase db)
    {
      _progressReport.AddRecord("Importing Interests", db.Interests.Rows.Count);
      ImportEnum(Interests, _interestAssignments, db.Interests, EnumeratorType.InterestType, "ID", "Name", null);

      _progressReport.AddRecord("Importing Sources", db.Sources.Rows.Count);
      ImportEnum(Sources, _sourceAssignments, db.Sources, EnumeratorType.SourceType, "ID", "Name", null);

      _progressReport.AddRecord("Importing Custom Field Definitions", 22);

      // These field definitions are extracted from the Preferences table.
      ImportFlatPremadeEnums(CustomUserFields, _customUserFieldAssignments, null, db.Preferences.Rows[0],
        EnumeratorType.CustomUserFieldType, "PeopleUserField{0}", 1, 6);
      // ResUserCheck1 and ResUserCheck2 name the reservation booleans that ImportReservations
      // fills from UserCheck1 and UserCheck2.
      ImportFlatPremadeEnums(CustomInvoiceBooleans, _customInvoiceBooleanAssignments, null, db.Preferences.Rows[0],
        EnumeratorType.CustomInvoiceBooleanType, "ResUserCheck{0}", 1, 2);
      // ResUserField1 to ResUserField6 name the six reservation text fields filled from UserField1
      // to UserField6.
      ImportFlatPremadeEnums(CustomInvoiceFields, _customInvoiceFieldAssignments, null, db.Preferences.Rows[0],
        EnumeratorType.CustomInvoiceFieldType, "ResUserField{0}", 1, 6);
      // Relation4 to Relation6 name three user booleans; ImportPeople sets them from the
      // Relationship column being 4, 5 or 6 respectively.
      ImportFlatPremadeEnums(CustomUserBooleans, _customUserBooleanAssignments, null, db.Preferences.Rows[0],
        EnumeratorType.CustomUserBooleanType, "Relation{0}", 4, 6);
    }

    /// <summary>
    /// Creates one room per Units row. Outside scenario 1 each room is attached to the product type
    /// the scan info assigned to its source unit, with the room and rate management settings passed
    /// along; in scenario 1 each room gets a product type of its own, named after it and sized by
    /// the unit's capacity.
    /// </summary>
    public void ImportUnits(GuestTrackerDatabase db)
    {
      // Supplies the per-unit room type assignment used when the scenario is not 1.
      var scanInfo = _initProcess.GetScanInfo();

      IDataReader rows = db.Units.Reader;

      _progressReport.AddRecord("Importing Units", db.Units.RowCount);

      ResetCounterUpdateStatistics(1);
      while (rows.Read()) {
        Room newRoom = Room.New(_token);

        int unitId = (int)rows["Id"];

        Log.InfoFormat("Importing Unit/Room ID {0} of {1}", unitId, db.Units.RowCount);

        // The new room's ID is recorded before the room is saved; packages, reservations and
        // out-of-service marks find the room through this entry.
        _unitsIntToDouble[unitId] = newRoom.ID;

        newRoom.Code = rows["Abbr"] as string;

        newRoom.Name = _unitsIntToString[unitId] = rows["Name"] as string;

        newRoom.PhoneExtension = rows["Extension"] as string;

        if (rows["Extension2"] is string)
          newRoom.PhoneExtension = newRoom.PhoneExtension ?? "/" + rows["Extension2"];

        newRoom.Description = rows["Description"] as string;
        // The URL is cut to at most 100 characters.
        newRoom.Url = Str.Left(rows["URL"] as string, 100);
        newRoom.Company = _propertyCompany;

        ProductType pt;
        if (_initProcess.Scenario != 1) {
          // The room type assigned to this unit in the scan info is turned into a product type
          // through _ptLookup.
          pt = _ptLookup[scanInfo.Rooms[unitId].AssignedToRoomType];
          newRoom.AssignProductType(pt, _initProcess.RoomManagementType == ManagementType.ByRoomType,
              _initProcess.RateManagementType == ManagementType.ByRoomType);
          newRoom.Save();
        }
        else {
          // Every unit is paired with its own product type.
          newRoom.Save();

          // The product type is fetched with the saved room's own ID; Capacity is read as a short.
          pt = ProductType.Get(newRoom.ID);

          SetupProductType(pt, newRoom.Name, (short)rows["Capacity"]);
          pt.Description = newRoom.Description;
          // Invalid product types are logged with their broken rules and then auto-corrected and
          // saved rather than skipped.
          if (!pt.IsValid)
            Info("Unit '{0}' was invalid.  Unit was autocorrected and imported.  Diagnostics: {1}",
              newRoom.Name, pt.BrokenRulesString);

          pt.AutoCorrectRules();

          Log.InfoFormat("Saving Product Type {0}", pt.Name);
          pt.Save();
        }

        CounterUpdateStatistics();
        _progressReport.Tick();
      }
    }

    /// <summary>
    /// Creates and saves an extra for a charge item name under a source account. An unknown account
    /// ID falls back to the default revenue account at key 0, and an account with no tax plan gets
    /// the tax-free plan. The new extra is registered under its name and account ID, so the same
    /// name with accounts 7 and 9 yields two extras, and creating a pair again replaces the
    /// registered ID with the newer one.
    /// </summary>
    private Extra CreateExtra(string name, int raIntId, Status status, decimal price)
    {
      double raId;
      if (!_revenueAccountIntToDouble.TryGetValue(raIntId, out raId))
        raId = _revenueAccountIntToDouble[0]; // Default Revenue Account.

      Extra extra = Extra.New(_token);
      extra.Company = _propertyCompany;
      extra.Name = extra.Description = name;
      extra.RevenueAccountID = raId;
      if (_taxPlans.ContainsKey(raIntId))
        extra.TaxPlanID = _taxPlans[raIntId].ID;
      else
        extra.TaxPlanID = _taxFreeTaxPlan.ID;
      extra.Status = status;
      extra.Price = price;
      extra.Save();
      _chargeItemNameAndRevenueAccountToDouble[name][raIntId] = extra.ID;
      return extra;
    }

    /// <summary>
    /// Builds packages in two passes: PackageUnits rows are first gathered per package, then each
    /// Packages row becomes a package whose rate is split across its charge components as extra
    /// links, with the part of the rate left over put on the linked rooms.
    /// </summary>
    public void ImportPackages(GuestTrackerDatabase db)
    {
      IDataReader packageUnitsRows = db.PackageUnits.Reader;
      _progressReport.AddRecord("Analyzing Packages", db.PackageUnits.RowCount);
      while (packageUnitsRows.Read()) {
        _gtPackageUnits.Add((int)packageUnitsRows["PackageID"], (int)packageUnitsRows["UnitID"]);
        _progressReport.Tick();
      }

      IDataReader packagesRows = db.Packages.Reader;
      _progressReport.AddRecord("Importing Packages", db.Packages.RowCount);
      while (packagesRows.Read()) {
        _progressReport.Tick();

        int packageIntId = (int)packagesRows["Id"];

        // Plan is stored as a short and cast through the enum.
        GTPackagePlan plan = (GTPackagePlan)(short)packagesRows["Plan"];

        string name = packagesRows["Name"] as string;

        Package package = Package.New(_token);

        if (plan == GTPackagePlan.Nightly || plan == GTPackagePlan.Weekly)
          package.PackageType = Package.PackageTypes.Lodging;
        else
          package.PackageType = Package.PackageTypes.AddOn;

        // Weekly packages need at least seven nights.
        if (plan == GTPackagePlan.Weekly)
          package.MinimumReservationLength = 7;

        // A per-person package with a Nights value becomes a lodging package of exactly that
        // length; Nights 3.0 gives minimum and maximum length 3, and a fractional value is
        // truncated.
        if (plan == GTPackagePlan.PerPerson && (packagesRows["Nights"] != DBNull.Value)) {
          package.MinimumReservationLength = package.MaximumReservationLength = (int)(float)packagesRows["Nights"];
          package.PackageType = Package.PackageTypes.Lodging;
        }

        package.Name = name;
        package.Description = packagesRows["Description"] as string;

        // Rate1 is the package price and RateOption1 tells whether it is a gross rate, which picks
        // after-tax or before-tax fixed adjustments for the extra links.
        decimal rate = (decimal)packagesRows["Rate1"];
        bool grossRateOption = (bool)packagesRows["RateOption1"];

        // The sum of the components' pretax prices is the weight base for splitting the rate.
        decimal totalPretaxCost = 0m;
        List<DataRow> componentsForPackage = new List<DataRow>();
        foreach (DataRow row in db.Components.Rows)
          if ((short)row["RateKind"] == 1 && (int)row["PackageID"] == packageIntId) {
            // Assume rate kind 1 == 'charge'.
            componentsForPackage.Add(row);
            totalPretaxCost += (decimal)row["PreTaxPrice"];
          }

        decimal totalRateBeingAccountedFor = rate;
        {
          // For a weekly package a rate of 700.00 spreads 100.00 across the components.
          decimal rateOnChargeItems = rate;
          if (plan == GTPackagePlan.Weekly) // We need to convert weekly package price to daily price.
            rateOnChargeItems = Math.Round(rateOnChargeItems / 7m, 2);

          for (int i = 0; i < componentsForPackage.Count; i++) {
            DataRow row = componentsForPackage[i];
            decimal chargeItemPreTaxPrice = (decimal)row["PreTaxPrice"];

            // Each component's share is its pretax price over the total; when the total is zero
            // every share is zero.
            decimal ratio = 0m;
            if (totalPretaxCost > 0m)
              ratio = chargeItemPreTaxPrice / totalPretaxCost;

            // With a rate of 100 and components priced 30 and 70, the shares 0.3 and 0.7 take 30
            // and 70, leaving 0.
            decimal rateToTakeFromPackage = ratio * rateOnChargeItems;
            totalRateBeingAccountedFor -= rateToTakeFromPackage;

            // Because the last component takes whatever is left, the room links below get a zero
            // adjustment whenever the package has at least one component.
            if (i == componentsForPackage.Count - 1) { // Last charge item gets the rounding error.
              rateToTakeFromPackage += totalRateBeingAccountedFor;
              totalRateBeingAccountedFor = 0m;
            }

            int acctId = (int)row["AccountID"];

            string itemName = row["Item"] as string;

            double extraId;

            // A component whose name and account have no extra yet gets a new extra in Deleted
            // status, priced at the component's pretax price.
            if (!_chargeItemNameAndRevenueAccountToDouble[itemName].TryGetValue(acctId, out extraId))
              extraId = CreateExtra(itemName, acctId, Status.Deleted, (decimal)row["PreTaxPrice"]).ID;

            PackageExtraLink pel = package.LinkedExtras.AddNew(_token, package.ID);

            pel.ProductId = extraId;

            pel.AdjustmentType = (grossRateOption ? AmountType.FixedAfterTax : AmountType.FixedBeforeTax);
            pel.Adjustment = rateToTakeFromPackage;

            // Weekly and per-person components are charged on the arrival date only; nightly ones
            // on the main days of the stay.
            if (plan == GTPackagePlan.Weekly)
              pel.ChargeForDates = WhenToCharge.ArrivalDate;
            else if (plan == GTPackagePlan.PerPerson)
              pel.ChargeForDates = WhenToCharge.ArrivalDate;
            else if (plan == GTPackagePlan.Nightly)
              pel.ChargeForDates = WhenToCharge.MainDays;
          }

          // Only lodging packages get rooms, and only for units that ImportUnits mapped; each room
          // link carries the rate not taken by the components, which is the full rate when there
          // are none.
          if (package.PackageType == Package.PackageTypes.Lodging)
            foreach (int gtUnitId in _gtPackageUnits[packageIntId])
              if (_unitsIntToDouble.ContainsKey(gtUnitId)) {
                PackageProductLinkBase ppl = package.LinkedRooms.AddNew(_token, package.ID);

                ppl.ProductId = _unitsIntToDouble[gtUnitId];
                ppl.AdjustmentType = AmountType.FixedBeforeTax;
                ppl.Adjustment = totalRateBeingAccountedFor;
              }

          package.Save();
        }
      }
    }

    /// <summary>
    /// Creates the default revenue account first, then for each source account a revenue account,
    /// up to two percentage taxes and a tax plan holding them. Afterwards it picks the lodging tax
    /// plan, puts it on the rack rate type, and finds or creates the tax-free plan.
    /// </summary>
    public void ImportAccounts(GuestTrackerDatabase db)
    {
      RevenueAccount defaultRevenueAccount = RevenueAccount.New(_token);
      defaultRevenueAccount.Name = "Unallocated Revenue";
      defaultRevenueAccount.Save();
      // Key 0 is reserved for this account, which CreateExtra uses when an account ID is not
      // mapped.
      _revenueAccountIntToDouble[0] = defaultRevenueAccount.ID;

      TaxPlan taxplanHotel = null;
      TaxPlan taxplanUnit = null;

      IDataReader accountRows = db.Accounts.Reader;
      _progressReport.AddRecord("Importing Accounts And Taxes", db.Accounts.RowCount * 3 + 2);
      while (accountRows.Read()) {
        RevenueAccount ra = RevenueAccount.New(_token);
        int gtId = (int)accountRows["Id"];
        // Mapped before the save, by the ID the new account already has.
        _revenueAccountIntToDouble[gtId] = ra.ID;

        // Missing names become "(unnamed)"; invalid accounts are logged, auto-corrected and saved
        // anyway.
        ra.Name = (accountRows["Name"] as string) ?? "(unnamed)";
        ra.Number = accountRows["Number"] as string;

        if (!ra.IsValid)
          Info("Account '{0}' was invalid.  Account was autocorrected and imported.  Diagnostics: {1}",
            ra.Name, ra.BrokenRulesString);

        ra.AutoCorrectRules();

        ra.Save();
        _progressReport.Tick();

        Tax tax1 = null;
        // Rates are stored as percentage floats, so 7.5 becomes 0.075.
        decimal tax1rate = ((decimal)(float)accountRows["Tax1Rate"]) / 100.0m;
        decimal tax2rate = ((decimal)(float)accountRows["Tax2Rate"]) / 100.0m;

        string tax1TaxName;
        string tax2TaxName;
        // Tax names get a " 1" or " 2" suffix only when both rates are nonzero: an account named
        // Lodging with rates 5 and 3 gives "Lodging Tax Rate 1" and "Lodging Tax Rate 2", while
        // with only one rate set the single tax is "Lodging Tax Rate".
        if (tax1rate == 0m || tax2rate == 0m) {
          tax1TaxName = "";
          tax2TaxName = "";
        }
        else {
          tax1TaxName = " 1";
          tax2TaxName = " 2";
        }


        // The slots stay positional even when a rate is zero, since ImportReservations reads slot
        // 0 for TotalTax1 and slot 1 for TotalTax2.
        Tax[] taxes = new Tax[2];

        if (tax1rate != 0m) {
          tax1 = Tax.New(_token, ra.Name + " Tax Rate" + tax1TaxName, tax1rate, AmountType.PercentageAdjust);
          taxes[0] = tax1;
          tax1.Save();
        }
        else
          taxes[0] = null;

        Tax tax2 = null;
        if (tax2rate != 0m) {
          tax2 = Tax.New(_token, ra.Name + " Tax Rate" + tax2TaxName, tax2rate, AmountType.PercentageAdjust);
          taxes[1] = tax2;
          tax2.Save();
        }
        else
          taxes[1] = null;

        _progressReport.Tick();

        // The plan takes the account's name and holds only the taxes actually created, so an
        // account with both rates zero gets an empty plan.
        TaxPlan tp = TaxPlan.New(_token);
        tp.Name = ra.Name;
        if (tax1 != null)
          tp.TaxIds.Add(tax1.ID);
        if (tax2 != null)
          tp.TaxIds.Add(tax2.ID);
        tp.Save();
        _taxesForTaxPlans[tp] = taxes;

        _taxPlans[gtId] = tp;
        _progressReport.Tick();

        // The first account whose upper-cased name contains "LODG" and the first containing "ROOM"
        // are kept as fallbacks for the lodging tax plan.
        if (ra.Name.ToUpper().Contains("LODG") && taxplanHotel == null)
          taxplanHotel = tp;
        if (ra.Name.ToUpper().Contains("ROOM") && taxplanUnit == null)
          taxplanUnit = tp;
      }

      // With exactly one account, its plan is used. Otherwise charges are scanned for the first
      // lodging-type row with an account: a mapped account gives its plan and an unmapped one
      // gives the database's default tax-free plan. If none is found, the "ROOM" plan, then the
      // "LODG" plan, then the first entry of TaxPlans is used.
      if (_lodgingTaxPlan == null) {
        // This scanforward block is intended to select a tax plan to use for any recognizable lodging charges.
        if (_taxPlans.Count == 1) {
          foreach (TaxPlan taxPlan in _taxPlans.Values) {
            if (taxPlan != null) {
              _lodgingTaxPlan = taxPlan;
              break;
            }
          }
        }
        else {
          IDataReader chargeRows = db.Charges.Reader;

          while (chargeRows.Read()) {
            int kind = (short)chargeRows["Kind"];
            int? subkind = chargeRows["SubKind"] as short?;
            // The same kind and subkind test marks swiped credit card rows in ImportReservations.
            bool isLodgingCharge = (subkind.HasValue &&
                (subkind.Value == 11
                || subkind.Value == 21))
                || (kind == 0
                && subkind.HasValue
                && subkind.Value == 0);

            if (isLodgingCharge && chargeRows["AccountId"] != DBNull.Value) {
              int accountId = (int)chargeRows["AccountId"];
              if (!_taxPlans.ContainsKey(accountId)) {
                _lodgingTaxPlan = db._defaults.TaxFreePlan;
                break;
              }
              else {
                _lodgingTaxPlan = _taxPlans[accountId];
                break;
              }
            }
          }
        }

        if (_lodgingTaxPlan == null) {
          if (taxplanUnit != null)
            _lodgingTaxPlan = taxplanUnit;
          else if (taxplanHotel != null)
            _lodgingTaxPlan = taxplanHotel;
          else
            _lodgingTaxPlan = TaxPlans[0];
        }
      }
      _progressReport.Tick();

      // The rack rate type is loaded and given the lodging tax plan.
      if (_lodgingTaxPlan != null) {
        RateType rType = RateType.Get(SpecialEntities.RackRate.Get(_token).Value);

        rType.TaxPlan = _lodgingTaxPlan;
        rType.Save();

      }
      _progressReport.Tick();

      // An existing plan named exactly "Tax-Free" is reused; otherwise one named "Tax Free Tax
      // Plan" is created and saved.
      TaxPlanCollection tpc = TaxPlanCollection.Get(_token);
      foreach (TaxPlan tp in tpc)
        if (tp.Name == "Tax-Free") {
          _taxFreeTaxPlan = tp;
          break;
        }

      if (_taxFreeTaxPlan == null) {
        _taxFreeTaxPlan = TaxPlan.New(_token);
        _taxFreeTaxPlan.Name = "Tax Free Tax Plan";
        _taxFreeTaxPlan.Save();
      }

      _progressReport.Tick();
    }

    /// <summary>
    /// Each ChargeItems row becomes an active extra through CreateExtra; a later row with the same
    /// name and account replaces the registered extra ID with its own.
    /// </summary>
    public void ImportChargeItems(GuestTrackerDatabase db)
    {
      IDataReader chargeItemRows = db.ChargeItems.Reader;

      _progressReport.AddRecord("Importing Charge Items", db.ChargeItems.RowCount);
      while (chargeItemRows.Read()) {
        CreateExtra(chargeItemRows["Name"] as string, (int)chargeItemRows["AccountId"], Status.Active,
            (decimal)chargeItemRows["PreTaxPrice"]);
        _progressReport.Tick();
      }
    }

    /// <summary>
    /// Returns the payment account for one payment. With cc set, the cleaned card number is looked
    /// up in _cardsForUser for this user, and a new card account is created, saved and cached only
    /// on a miss. With cash set, the user's cash account is returned. Any other call, whatever
    /// check is, creates and saves a new check account numbered from ccnumber.
    /// </summary>
    private PaymentAccountBase HandlePayment(bool cc, bool check, bool cash, User user, string ccnumber,
        string ccname, DateTime? ccexp)
    {
      double userId = user.ID;

      if (cc) {
        string number = ccnumber ?? "";

        // The cleaned number is the cache key and the stored account number.
        number = CreditCard.Helper.CleanCreditCardNumber(number);

        CreditCardAccount ca;
        if (_cardsForUser[userId].ContainsKey(number))
          ca = CreditCardAccount.Get(_cardsForUser[userId][number]);
        else {
          CreditCardAccount.CreditCardType type = CreditCardAccount.ClassifyCardType(number);

          ca = CreditCardAccount.New(_token, userId, type);
          ca.EncryptionKey = _propertyCompany.CreditCardEncryptionKey;

          // A number that classifies as Other is stored as a Visa-typed account with fixed number
          // and expiry values, the display text "Not Available", the name "Unknown Credit Card"
          // and the user's full name as holder.
          if (type == CreditCardAccount.CreditCardType.Other) {
            ca.CardType = CreditCardAccount.CreditCardType.Visa;
            ca.ExpirationMonth = new DateTime(1980, 1, 1);
            ca.AccountNumber = "0000000000000000";
            ca.OverrideDisplayAccountNumber("Not Available");
            ca.Name = "Unknown Credit Card";
            ca.NameOnAccount = user.FullNameFirstFirst;
          }
          else {
            ca.CardType = type;
            ca.ExpirationMonth = ccexp;
            ca.AccountNumber = number;
            // The account's display form of the number serves as its name.
            ca.Name = ca.DisplayAccountNumber;
            ca.NameOnAccount = ccname;
          }
          // Validation is switched off before saving and again on the returned account, which also
          // covers accounts fetched through the cache.
          ca.IsValidating = false;
          ca.Save();
          _cardsForUser[userId][number] = ca.ID;
        }

        ca.IsValidating = false;
        return ca;
      }
      else if (cash) {
        return user.CashAccount;
      }
      else {
        // Assume check.
        CheckAccount ca = CheckAccount.New(_token, userId);
        ca.CheckNumber = ccnumber;
        ca.Name = "Check";
        // A check numbered 1234 is named "Check #1234"; without a number the name stays "Check".
        if (!String.IsNullOrEmpty(ccnumber))
          ca.Name += " #" + ccnumber;
        ca.Save();
        return ca;
      }
    }

    /// <summary>
    /// One room-night from the Assignments table: its date and source unit ID.
    /// </summary>
    struct AssignmentRecord
    {
      public DateTime dt;
      public int unit;

      public AssignmentRecord(DateTime dt, int unit)
      {
        this.dt = dt;
        this.unit = unit;
      }
    }

    /// <summary>
    /// A payment held back until its invoice is saved and its status applied.
    /// </summary>
    struct PaymentRecord
    {
      public PaymentAccountBase pab;
      public decimal amount;
      public DateTime dt;

      public PaymentRecord(PaymentAccountBase pab, decimal amount, DateTime dt)
      {
        // Dates earlier than the database minimum are clamped to it.
        if (dt < Db.GetDateTimeMinValue())
          dt = Db.GetDateTimeMinValue();
        this.pab = pab;
        this.amount = amount;
        this.dt = dt;
      }
    }

    /// <summary>
    /// A buffered Charges row; money, tax and quantity columns default to zero when null, and unit,
    /// account and package IDs default to 0.
    /// </summary>
    struct ChargeRecord
    {
      public int id;
      public byte kind;
      public byte? subkind;
      public string item;
      public string ccnumber;
      public DateTime? ccexp;
      public string ccname;
      public int personIntId;
      public int unitIntId;
      public DateTime dt;
      public DateTime? postingDate;
      public float quantity;
      public decimal totalAmount;
      public decimal totalTax1;
      public decimal totalTax2;
      public int accountIntId;
      public int packageIntId;
      public bool includesTax;
      public float discount;
    }

    /// <summary>
    /// Works in stages. Assignments are grouped by reservation and unit; certificates become gift
    /// certificate accounts, each with a retail sale invoice and an optional payment; charges are
    /// buffered per reservation. Then each reservation becomes an invoice with extras, lodging
    /// containers and deferred payments, and finally assignments under negative reservation IDs
    /// become out-of-service marks.
    /// </summary>
    public void ImportReservations(GuestTrackerDatabase db)
    {
      // This rack rate ID is the rate type of every lodging container and room line item created
      // below.
      double rackRateRateTypeId = (double)SpecialEntities.RackRate.Get(_token);

      // One gateway instance is passed to every payment transaction created in this method.
      NonChargingCardGateway nccgtw = new NonChargingCardGateway();

      WorkingDictionary<int, Bag<int, AssignmentRecord>> assignmentsByInvoiceId
          = new WorkingDictionary<int, Bag<int, AssignmentRecord>>();

      IDataReader assignmentRecords = db.Assignments.Reader;
      _progressReport.AddRecord("Loading Assignments", db.Assignments.RowCount);

      // Rows carrying exactly this date are ignored without a progress tick; other rows outside
      // minDate to maxDate are logged and dropped.
      DateTime garbageDate = new DateTime(2099, 1, 1);
      while (assignmentRecords.Read()) {
        DateTime dt = (DateTime)assignmentRecords["Date"];

        if (dt != garbageDate) {
          int gtUnitId = (int)assignmentRecords["UnitID"];
          int gtInvoiceId = (int)assignmentRecords["ReservationID"];

          if (dt < minDate || dt > maxDate)
            Info("Assignment on date {0} is outside of the acceptable range.  Assignment was dropped.", dt);
          else
            assignmentsByInvoiceId[gtInvoiceId].Add(gtUnitId, new AssignmentRecord(dt, gtUnitId));

          _progressReport.Tick();
        }
      }

      Dictionary<int, GiftCertificateAccount> intidGcaMapping = new Dictionary<int, GiftCertificateAccount>();

      IDataReader certificateRecords = db.Certificates.Reader;
      _progressReport.AddRecord("Importing Certificates", db.Certificates.RowCount);
      while (certificateRecords.Read()) {
        _progressReport.Tick();

        if (certificateRecords["amount"] is DBNull)
          // Should never happen.
          continue;

        int gtid = (int)certificateRecords["ID"];
        string conditions = certificateRecords["name"] as string;
        decimal amount = (decimal)certificateRecords["amount"];
        decimal value = (decimal)certificateRecords["value"];
        int? fromId = certificateRecords["fromId"] as int?;
        int? toId = certificateRecords["toId"] as int?;
        DateTime? expires = certificateRecords["expires"] as DateTime?;
        // A missing sale date becomes the current time.
        DateTime sold = certificateRecords["DateSold"] as DateTime? ?? DateTime.Now;
        int? method = certificateRecords["SubKind"] as short?;
        string ccnumber = certificateRecords["CCNumber"] as string;
        DateTime? ccexp = certificateRecords["CCExpDate"] as DateTime?;
        string ccname = certificateRecords["CCNameOnCard"] as string;
        string comments = certificateRecords["notes"] as string;

        User user;
        // The buyer falls back to the system user when the fromId person was not imported; the
        // recipient is optional.
        if (fromId.HasValue && _userIntToDouble.ContainsKey(fromId.Value))
          user = User.Get(_userIntToDouble[fromId.Value]);
        else
          user = _systemUser;
        double userId = user.ID;

        User toUser = null;
        if (toId.HasValue && _userIntToDouble.ContainsKey(toId.Value))
          toUser = User.Get(_userIntToDouble[toId.Value]);

        // Stored by source ID so that kind-5 reservation charges whose account ID matches a
        // certificate can pay from it.
        GiftCertificateAccount gca = GiftCertificateAccount.New(_token, userId, value);
        intidGcaMapping[gtid] = gca;

        gca.GiftCertificateType = GiftCertificateAccount.GcType.House;
        gca.AccountNumber = gtid.ToString();
        gca.Notes = "";
        if (!Str.IsEmpty(conditions))
          gca.Notes = "Conditions: " + conditions + Environment.NewLine;
        // Comments longer than 951 characters are cut to their first 950 and marked as truncated.
        if (comments != null && comments.Length > 951)
          comments = comments.Substring(0, 950) + "... [Truncated]";
        gca.Notes += comments ?? "";

        gca.From = user.FullNameFirstFirst;
        gca.ExpirationDate = expires;
        if (toUser != null) {
          gca.ReferenceID = toUser.ID;
          gca.To = toUser.FullNameFirstFirst;
        }
        gca.Save();

        // The certificate sale is mimicked with a retail sale invoice holding a gift certificate line item and,
        // when it was paid for, a payment transaction against that invoice.
        Invoice giftCertReservation = Invoice.New(_token);
        giftCertReservation.Type = Invoice.InvoiceType.RetailSale;
        giftCertReservation.CheckInDate = sold;

        giftCertReservation.PrimaryContactID = userId;

        LineItem li;
        li = giftCertReservation.AddNewExtra();
        li.Type = LineItem.LineItemType.GiftCertificate;
        li.Date = sold;
        li.Name = gca.Name;
        li.ProductID = gca.GiftCertificateID;
        // The line item uses the database's default tax-free plan, with quantity 1 at the
        // certificate's sale amount.
        li.TaxBreakdown = TaxBreakdown.New(db._defaults.TaxFreePlan, sold, false);
        li.Quantity = 1m;
        li.UnitPrice = amount;

        giftCertReservation.Save(sold);

        // Since the line item sold to someone, we also record the payment.
        if (amount != 0m && method.HasValue) {
          bool cc = method == 1, check = method == 2, cash = method == 3;
          PaymentAccountBase pab = HandlePayment(cc, check, cash, user, ccnumber, ccname, ccexp);

          TransactionManager tm = TransactionManager.Get(giftCertReservation.ID, typeof(Invoice));

          tm.TransactionTimestamp = sold;
          // The new transaction ID and the commit message are not read.
          tm.CreateTransaction(pab, Transaction.TransactionType.Payment, amount, nccgtw, out string newTransactionId);

          tm.CommitTransactions(out string outMessage);
        }

        // After the commit the invoice is loaded again, its status is refreshed against a new
        // transaction manager, and it is saved.
        giftCertReservation = Invoice.Get(giftCertReservation.ID);

        // Refresh the pending/confirmed status of the invoice now that any payment is in.
        giftCertReservation.RefreshPendingConfirmedStatus(db._state.Property,
          TransactionManager.Get(giftCertReservation.ID, typeof(Invoice)));

        giftCertReservation.Save();
      }

      Bag<int, ChargeRecord> invoiceToCharge = new Bag<int, ChargeRecord>();

      IDataReader chargeRecords = db.Charges.Reader;

      _progressReport.AddRecord("Loading Charges", db.Charges.RowCount);
      while (chargeRecords.Read()) {
        if (chargeRecords["Item"] is string && (string)chargeRecords["Item"] == "Made Reservation") {
          // "Made Reservation" charges are not imported.
          continue;
        }

        // Starting from default keeps subkind and the nullable dates null when their columns are.
        ChargeRecord cr = default(ChargeRecord);
        cr.id = (int)chargeRecords["ID"];
        cr.kind = (byte)(short)chargeRecords["Kind"];
        if (!(chargeRecords["SubKind"] is DBNull))
          cr.subkind = (byte)(short)chargeRecords["SubKind"];
        // A missing item becomes "(unnamed item)" before cleaning.
        cr.item = CleanString((chargeRecords["Item"] as string) ?? "(unnamed item)");
        cr.ccnumber = chargeRecords["CCNumber"] as string;
        if (!(chargeRecords["CCExpDate"] is DBNull))
          cr.ccexp = chargeRecords["CCExpDate"] as DateTime?;
        // Card expiry dates earlier than the database minimum are clamped to it.
        if (cr.ccexp.HasValue && cr.ccexp.Value < Db.GetDateTimeMinValue())
          cr.ccexp = Db.GetDateTimeMinValue();
        cr.ccname = chargeRecords["CCNameOnCard"] as string;
        cr.personIntId = (int)chargeRecords["PersonID"];
        int gtIntInvId = (int)chargeRecords["ReservationId"];
        // A missing unit becomes 0, which later turns a swiped credit card row back into a rate.
        cr.unitIntId = (chargeRecords["UnitID"] as int?) ?? 0;
        cr.dt = (DateTime)chargeRecords["ChargeDate"];
        cr.postingDate = chargeRecords["PostingDate"] as DateTime?;
        cr.quantity = (chargeRecords["Quantity"] as float?) ?? 0f;
        cr.totalAmount = (chargeRecords["TotalAmount"] as decimal?) ?? 0m;
        cr.totalTax1 = (chargeRecords["TotalTax1"] as decimal?) ?? 0m;
        cr.totalTax2 = (chargeRecords["TotalTax2"] as decimal?) ?? 0m;
        cr.accountIntId = (chargeRecords["AccountID"] as int?) ?? 0;
        cr.packageIntId = (chargeRecords["PackageID"] as int?) ?? 0;
        cr.includesTax = (bool)chargeRecords["IncludesTax"];
        cr.discount = (chargeRecords["Discount"] as float?) ?? 0f;

        // Only dates within range get the time of day from ChargeTime; clamped dates keep the
        // limit value exactly.
        if (cr.dt < minDate) {
          Info("Charge with date {0} is earlier than the acceptable minimum.  Date set to {1}.", cr.dt, minDate);
          cr.dt = minDate;
        }
        else if (cr.dt > maxDate) {
          Info("Charge with date {0} is later than the acceptable maximum.  Date set to {1}.", cr.dt, maxDate);
          cr.dt = maxDate;
        }
        else if (!(chargeRecords["ChargeTime"] is DBNull))
          cr.dt += ((DateTime)chargeRecords["ChargeTime"]).TimeOfDay;
        // Failure to provide a time on dates within minDate and maxDate will result in dates of 00:00, however.

        invoiceToCharge.Add(gtIntInvId, cr);
        _progressReport.Tick();
      }

      IDataReader reservationRecords = db.Reservations.Reader;

      _progressReport.AddRecord("Importing Reservations", db.Reservations.RowCount);
      ResetCounterUpdateStatistics(512);
      while (reservationRecords.Read()) {
        _progressReport.Tick();
        // Reservations without a primary contact, party size or status are skipped.
        if (reservationRecords["PrimaryContactID"] is DBNull || reservationRecords["NumberOfPeople1"] is DBNull ||
            reservationRecords["Status"] is DBNull) {
          continue;
        }

        Invoice invoice = Invoice.New(_token);

        int gtInvoiceIntId = (int)reservationRecords["ID"];

        // The invoice ID is mapped before saving; reservations skipped above get no entry, so
        // correspondence for them falls back to the person or is dropped.
        _invoiceIntToDouble[gtInvoiceIntId] = invoice.ID;

        int status = (short)reservationRecords["Status"];
        DateTime? dateMade = reservationRecords["DateMade"] as DateTime?;
        // Arrival and departure may be null here; they are filled in after the range checks.
        invoice.CheckInDate = reservationRecords["ArrivalDate"] as DateTime?;
        invoice.CheckOutDate = reservationRecords["DepartureDate"] as DateTime?;

        if (!(reservationRecords["ArrivalTime"] is DBNull))
          invoice.ArrivalTime = ((DateTime)reservationRecords["ArrivalTime"]).ToShortTimeString();
        if (!(reservationRecords["DepartureTime"] is DBNull))
          invoice.DepartureTime = ((DateTime)reservationRecords["DepartureTime"]).ToShortTimeString();

        // NumberOfPeople1 is a float and is truncated, so 2.0 gives 2 adults.
        int numadults = (int)(float)reservationRecords["NumberOfPeople1"];

        int gtUserId = (int)reservationRecords["PrimaryContactID"];

        invoice.ConfirmationNumber = reservationRecords["ConfirmationNumber"] as string;

        invoice.Notes = CleanString(reservationRecords["Notes"] as string);
        if (!(reservationRecords["Requests"] is DBNull))
          invoice.GuestNotes = (string)reservationRecords["Requests"];

        // Group notes are appended on a new line after the cleaned notes.
        if (!(reservationRecords["GroupNotes"] is DBNull))
          invoice.Notes += "\r\nGroup Notes: " + reservationRecords["GroupNotes"];

        invoice.GroupName = CleanString(reservationRecords["Name"] as string);

        for (int i = 0; i < 6; i++)
          invoice.CustomFields.Add((reservationRecords[string.Format("UserField{0}", i + 1)] as string) ?? "");

        for (int i = 0; i < 2; i++)
          invoice.CustomBooleans.Add((bool)reservationRecords[string.Format("UserCheck{0}", i + 1)]);

        // An arrival before minDate with a departure three days after minDate becomes an arrival
        // two days after minDate; a departure before minDate also gives minDate.
        if (invoice.CheckInDate != null && invoice.CheckInDate < minDate) {
          if (invoice.CheckOutDate != null && invoice.CheckOutDate > maxDate) {
            Info("Invoice with arrival date {0} and departure date {1} is very confusing.  " +
              "Setting arrival and departure dates to {2}",
                invoice.CheckInDate.Value, invoice.CheckOutDate.Value, minDate);
            invoice.CheckInDate = invoice.CheckOutDate = minDate;
          }
          else {
            Info("Invoice with arrival date {0} is earlier than the acceptable minimum.  " +
              "Arrival date will be adjusted to match departure date.", invoice.CheckInDate.Value, minDate);
            // Without a departure, arrival is set to the minimum.
            invoice.CheckInDate = invoice.CheckOutDate.HasValue
              ? CollectionHelper.Max(minDate, invoice.CheckOutDate.Value.AddDays(-1)) : minDate;
          }
        }
        else if (invoice.CheckOutDate != null && invoice.CheckOutDate > maxDate) {
          // An arrival present keeps the stay to one night: departure becomes the earlier of
          // maxDate and the day after arrival.
          Info("Invoice with departure date {0} is later than the acceptable maximum.  " +
            "Reservation length will be set to 1 day.", invoice.CheckOutDate.Value, maxDate);
          // Without an arrival, departure is set to the maximum.
          invoice.CheckOutDate = invoice.CheckInDate.HasValue
            ? CollectionHelper.Min(maxDate, invoice.CheckInDate.Value.AddDays(1)) : maxDate;
        }

        // The date made defaults to now and fills both dates when both are missing; one missing
        // date copies the other, so every invoice ends with both set.
        if (!dateMade.HasValue)
          dateMade = DateTime.Now;

        if (invoice.CheckOutDate == null)
          if (invoice.CheckInDate == null)
            invoice.CheckOutDate = invoice.CheckInDate = dateMade;
          else
            invoice.CheckOutDate = invoice.CheckInDate;
        else if (invoice.CheckInDate == null)
          invoice.CheckInDate = invoice.CheckOutDate;

        List<string> customfields = new List<string>();
        for (int i = 1; i <= 6; i++)
          customfields.Add(reservationRecords["UserField" + i] as string);
        invoice.CustomFields = customfields;

        List<bool> custombools = new List<bool>();
        for (int i = 1; i <= 2; i++)
          custombools.Add((bool)reservationRecords["UserCheck" + i]);
        invoice.CustomBooleans = custombools;

        Container extrasContainer = null;
        List<PaymentRecord> deferredPayments = new List<PaymentRecord>();
        // The extras container is fetched only for reservations that have charges, the only ones
        // for which the loop below touches it.
        if (invoiceToCharge[gtInvoiceIntId].Count > 0)
          extrasContainer = invoice.ExtrasContainer;

        foreach (ChargeRecord cr in invoiceToCharge[gtInvoiceIntId]) {
          // Kind 0 marks rates, 1 credits, 2 charges and 3 to 5 payments, with kind 5 able to draw
          // on a gift certificate.
          bool swipedCreditCard = cr.subkind == 11 || cr.subkind == 21 ||
              (cr.kind == 0 && cr.subkind == 0);

          bool appliedCredit = cr.kind == 1;
          bool appliedCharge = cr.kind == 2;
          bool appliedRate = cr.kind == 0;
          bool appliedPayment = cr.kind == 4 || cr.kind == 3 || cr.kind == 5;

          bool gcapurchase = cr.kind == 5;

          bool method_swipedcreditcard = cr.subkind == 1;
          bool method_entercreditcard = cr.subkind == 2;
          bool method_cash = cr.subkind == 3;
          bool method_gca = cr.subkind == 5;

          if (swipedCreditCard) {
            if (cr.unitIntId == 0) {
              // Without a backing unit, a swiped charge is converted back to a regular rate.
              swipedCreditCard = false;
              appliedRate = true;
            }
          }

          int acctIntId = cr.accountIntId;
          // Rates, charges and swiped rows become extra line items, except kind 1 rows, which a
          // swiped subkind alone does not let through.
          if (swipedCreditCard || appliedRate || appliedCharge) {
            if (!appliedCredit) {
              LineItem li = LineItem.New(_token);

              // A zero quantity counts as one; a total of 90 with quantity 3 gives a unit price
              // and adjustment of 30.
              li.Quantity = ((decimal)cr.quantity == 0m) ? 1m : ((decimal)cr.quantity);
              li.UnitPrice = cr.totalAmount / li.Quantity;
              li.AdjustmentType = AmountType.FixedBeforeTax;
              li.AdjustmentValue = cr.totalAmount / li.Quantity;
              li.Name = cr.item;
              li.Date = cr.dt;
              li.DatePaid = cr.postingDate;

              // With a tax plan for the account, the charge's recorded tax totals are attached as
              // fixed amounts to the plan's taxes by slot; a zero-rate slot has no tax, so its
              // total is not attached.
              if (_taxPlans.ContainsKey(acctIntId)) {
                TaxPlan tp = _taxPlans[acctIntId];
                TaxBreakdown tBreakdown = TaxBreakdown.New(tp.ID, tp.Name, cr.dt.Date, false);

                Tax[] taxes = _taxesForTaxPlans[tp];

                if (taxes[0] != null) {
                  TaxSummary ts = new TaxSummary(taxes[0].ID, cr.totalTax1, AmountType.FixedAdjust,
                      TaxCalculation.PerRoomPerNight);

                  ts.AmountCharged = ts.Amount;

                  tBreakdown.Taxes.Add(ts);
                }

                if (taxes[1] != null) {
                  TaxSummary ts = new TaxSummary(taxes[1].ID, cr.totalTax2, AmountType.FixedAdjust,
                      TaxCalculation.PerRoomPerNight);

                  ts.AmountCharged = ts.Amount;

                  tBreakdown.Taxes.Add(ts);
                }
                li.TaxBreakdown = tBreakdown;
              }

              li.Type = LineItem.LineItemType.Extra;
              double productId;
              // A name and account pair with no extra yet gets a new Deleted extra priced at 0.
              if (!_chargeItemNameAndRevenueAccountToDouble[cr.item].TryGetValue(acctIntId, out productId))
                productId = CreateExtra(cr.item, acctIntId, Status.Deleted, 0m).ID;
              li.ProductID = productId;

              extrasContainer.LineItems.Add(li);
            }
          }
          else if (appliedPayment) {
            PaymentAccountBase pab = null;

            // The payer falls back to the system user when the person was not imported.
            User user;
            if (_userIntToDouble.ContainsKey(cr.personIntId))
              user = User.Get(_userIntToDouble[cr.personIntId]);
            else
              user = _systemUser;
            double userId = user.ID;

            // Kind 5 with an account ID matching an imported certificate pays from that
            // certificate account. Otherwise SubKind 1 is handled as a card, 3 as cash, 2 goes to
            // HandlePayment's check branch, and the rest get a new ledger account named after the
            // item, with " (GC)" added for SubKind 5.
            if (gcapurchase && intidGcaMapping.ContainsKey(acctIntId))
              pab = intidGcaMapping[acctIntId];
            else if (method_swipedcreditcard)
              pab = HandlePayment(true, false, false, user, cr.ccnumber, cr.ccname, cr.ccexp);
            else if (method_cash)
              pab = HandlePayment(false, false, true, user, cr.ccnumber, cr.ccname, cr.ccexp);
            else if (method_entercreditcard)
              pab = HandlePayment(false, true, false, user, cr.ccnumber, cr.ccname, cr.ccexp);
            else {
              // Fall back to ledger accounts.
              string comments = cr.item;
              if (method_gca)
                comments += " (GC)";
              OtherAccount oa = OtherAccount.New(_token, userId, comments);
              oa.Save();
              pab = oa;
            }

            if (pab != null)
              deferredPayments.Add(new PaymentRecord(pab, -cr.totalAmount, cr.dt));
          }
        }

        // One lodging container is created per unit; a repeated date starts a new one.  Only the first container
        // gets the adult count.
        bool isFirstLodgingContainer = true;

        Dictionary<DateTime, bool> invoicehasHadRoomChargesForDateChecker;
        Container lc;

        foreach (int gtUnitId in assignmentsByInvoiceId[gtInvoiceIntId].Keys) {
          invoicehasHadRoomChargesForDateChecker = new Dictionary<DateTime, bool>();
          lc = null;
          foreach (AssignmentRecord ar in assignmentsByInvoiceId[gtInvoiceIntId][gtUnitId]) {
            // For one unit assigned on dates D, D+1 and D again, the first two share a container
            // and the repeated D starts a second one; the date set is not cleared, so any date
            // already seen for that unit starts another container.
            if (invoicehasHadRoomChargesForDateChecker.ContainsKey(ar.dt.Date)) {
              lc = null;
            }
            invoicehasHadRoomChargesForDateChecker[ar.dt.Date] = true;

            if (lc == null) {
              lc = invoice.AddNewLodging();
              lc.RateTypeID = rackRateRateTypeId;
              if (isFirstLodgingContainer)
                lc.AdultCount = numadults;
              isFirstLodgingContainer = false;
            }

            LineItem li = lc.LineItems.AddNew(_token);
            li.Type = LineItem.LineItemType.Room;
            li.Date = ar.dt;
            li.Name = _unitsIntToString[ar.unit];
            li.RateID = rackRateRateTypeId;
            li.ProductID = _unitsIntToDouble[ar.unit];
            li.Quantity = 1m;
            li.UnitPrice = 0m;
            // Room line items carry a zero price, quantity 1, the rack rate and the lodging tax
            // plan dated to the night.
            li.TaxBreakdown = TaxBreakdown.New(_lodgingTaxPlan.ID, _lodgingTaxPlan.Name, li.Date, false);
          }
        }

        // Contact and source are set only when the person was imported; ID 0 never links.
        if (gtUserId != 0 && _userIntToDouble.ContainsKey(gtUserId)) {
          invoice.PrimaryContactID = _userIntToDouble[gtUserId];
          invoice.Source = User.Get(_userIntToDouble[gtUserId]).Source;
        }

        // Invalid invoices are logged and auto-corrected, not skipped.
        if (!invoice.IsValid) {
          Info("Invoice was invalid.  Invoice name is '{0}' with arrival date {1}.  " +
              "Invoice was autocorrected and imported.  Diagnostics: {2}",
              reservationRecords["Name"] as string, reservationRecords["ArrivalDate"] as DateTime?,
              invoice.BrokenRulesString);
        }

        invoice.AutoCorrectRules();

        // The automatic sale activity is turned off; it is written explicitly after the save.
        invoice.InsertReservationSoldActivity = false;
        // Read by ImportCorrespondence; the defaulting above ensures a value.
        _invoiceIntToCheckInDate[gtInvoiceIntId] = invoice.CheckInDate.Value;
        // Save takes the date made, which by now always has a value, and returns the saved invoice
        // that replaces the local one.
        invoice = (Invoice)invoice.Save(dateMade);

        // The sale activity is recorded at the date the reservation was made.
        if (dateMade.HasValue)
          Activity.Write(null, null, Activity.ActivityEvent.ReservationSold, _systemUser.ID, _token, invoice.ID,
              typeof(Invoice), dateMade.Value);
        else
          Activity.Write(null, null, Activity.ActivityEvent.ReservationSold, _systemUser.ID, _token, invoice.ID,
              typeof(Invoice), invoice.CheckInDate.Value);


        // The Guest Tracker status is applied through the regular invoice workflow.
        if (status == 2)
          invoice.ImportConfirm();
        // Status 2 confirms, 4 checks in, 6 checks out and 0 cancels; any other value leaves the
        // invoice as saved.
        if (status == 4)
          invoice.CheckIn();
        if (status == 6)
          invoice.CheckOut();
        if (status == 0)
          invoice.Cancel();

        // Payments are posted after the status change, one commit per payment, each stamped with
        // its charge date clamped to the database minimum.
        TransactionManager tm = TransactionManager.Get(invoice.ID, typeof(Invoice));

        foreach (PaymentRecord pr in deferredPayments) {
          tm.TransactionTimestamp = pr.dt;
          tm.CreateTransaction(pr.pab, Transaction.TransactionType.Payment, pr.amount, nccgtw, out string newTransactionId);

          tm.CommitTransactions(out string outMessage);
        }

        // Refresh the pending/confirmed status of the invoice now that the payments are in.
        invoice = Invoice.Get(invoice.ID);
        invoice.RefreshPendingConfirmedStatus(db._state.Property, TransactionManager.Get(invoice.ID, typeof(Invoice)));
        invoice.Save();

        CounterUpdateStatistics();
      }

      // Out-Of-Service blocks in Guest Tracker are reservations with an ID less than 0.
      _progressReport.AddRecord("Importing Out-Of-Service", assignmentsByInvoiceId.Keys.Count);
      ResetCounterUpdateStatistics(512);
      // Marks may fall from 50 years before today to 2 years after, and all of them are saved
      // together once the loop ends.
      using (var oosm = new OutOfServiceManager(_token, DateTime.Today.AddYears(-50), DateTime.Today.AddYears(2))) {
        foreach (int gtInvoiceIntId in assignmentsByInvoiceId.Keys) {
          _progressReport.Tick();
          // Only negative keys are out-of-service blocks; each of their assignments marks its unit
          // out of service for that single day.
          if (gtInvoiceIntId < 0) {
            foreach (AssignmentRecord ar in assignmentsByInvoiceId[gtInvoiceIntId]) {
              oosm.Mark(_unitsIntToDouble[ar.unit], ar.dt, ar.dt, OutOfServiceStatus.OutOfService, null);

              CounterUpdateStatistics();
            }
          }
        }
        oosm.Save();
      }
    }

    /// <summary>
    /// Must run before ImportPeople, which turns these interest IDs into names.
    /// </summary>
    public void ImportPersonInterests(GuestTrackerDatabase db)
    {
      IDataReader personRows = db.PersonInterests.Reader;

      _progressReport.AddRecord("Importing Interests", db.PersonInterests.RowCount);
      while (personRows.Read()) {
        _userInterests.Add((int)personRows["PersonID"], (int)personRows["InterestID"]);
        _progressReport.Tick();
      }
    }

    /// <summary>
    /// Each row becomes an activity on the invoice if its reservation was imported, otherwise on
    /// the person if imported, otherwise it is logged and dropped.
    /// </summary>
    public void ImportCorrespondence(GuestTrackerDatabase db)
    {
      IDataReader correspondenceRows = db.Correspondence.Reader;
      _progressReport.AddRecord("Importing Correspondence", db.Correspondence.RowCount);

      while (correspondenceRows.Read()) {
        CorrespondenceKind kind = (CorrespondenceKind)(short)correspondenceRows["Kind"];
        string name = CleanString(correspondenceRows["Description"] as string);
        string notes = CleanString(correspondenceRows["Notes"] as string);
        DateTime? date = correspondenceRows["Date"] as DateTime?;
        int guestTrackerUserId = (int)correspondenceRows["PersonID"];
        int gtReservationId = (int)correspondenceRows["ReservationID"];

        // Null characters are trimmed from both ends of the cleaned text.
        name = name?.Trim('\0');
        notes = notes?.Trim('\0');

        Activity.ActivityEvent sourceKind;
        switch (kind) {
          case CorrespondenceKind.Email:
            sourceKind = Activity.ActivityEvent.Email;
            break;
          case CorrespondenceKind.Fax:
            sourceKind = Activity.ActivityEvent.Fax;
            break;
          case CorrespondenceKind.Letter:
            sourceKind = Activity.ActivityEvent.Letter;
            break;
          case CorrespondenceKind.Phone:
            sourceKind = Activity.ActivityEvent.Phone;
            break;
          case CorrespondenceKind.Other:
            sourceKind = Activity.ActivityEvent.Other;
            break;
          // Covers None and any unlisted value; continue moves straight to the next row.
          default:
            Info("Invalid correspondence kind.  Correspondence record was dropped. contents: " + notes);
            continue;
        }

        // IDs 0 and -1 count as no link, and other IDs still need a mapping to be used.
        bool validateUser = guestTrackerUserId != -1 && guestTrackerUserId != 0;
        bool validateInvoice = gtReservationId != -1 && gtReservationId != 0;

        if (validateUser)
          validateUser = _userIntToDouble.ContainsKey(guestTrackerUserId);
        if (validateInvoice)
          validateInvoice = _invoiceIntToDouble.ContainsKey(gtReservationId);

        // A missing date takes the imported reservation's check-in date, or the current time when
        // there is none.
        if (!date.HasValue) {
          if (validateInvoice)
            date = _invoiceIntToCheckInDate[gtReservationId];
          else
            date = DateTime.Now;
        }

        if (validateInvoice) {
          Activity.Write(name, notes, sourceKind,
            _systemUser.ID, _token, _invoiceIntToDouble[gtReservationId], typeof(Invoice), date.Value);
        }
        else if (validateUser) {
          Activity.Write(name, notes, sourceKind,
            _systemUser.ID, _token, _userIntToDouble[guestTrackerUserId], typeof(User), date.Value);
        }
        else
          Info("Correspondence record is missing user and reservation links.  Correspondence record was dropped. " +
            "contents: {0}", notes);

        _progressReport.Tick();
      }
    }

    /// <summary>
    /// Creates one guest user per People row, maps its source ID before saving, resolves country
    /// and state names, and sets custom fields, relationship booleans and interest names before
    /// saving with the first contact date.
    /// </summary>
    public void ImportPeople(GuestTrackerDatabase db)
    {
      IDataReader people = db.People.Reader;

      _progressReport.AddRecord("Importing People", db.People.RowCount);
      ResetCounterUpdateStatistics(512);

      while (people.Read()) {
        User user = User.New(_token);
        int gtPersId = (int)people["id"];

        _userIntToDouble[gtPersId] = user.ID;

        DateTime? dt = people["FirstContact"] as DateTime?;

        user.Type = UserType.Guest;
        user.CompanyName = CleanString(people["Company_1"] as string);
        user.Source = CleanString(people["Source"] as string);
        user.Email1 = CleanString(people["Email"] as string);
        user.Email2 = CleanString(people["Email2"] as string);
        user.Prefix = CleanString(people["NamePrefix"] as string);
        // First and last names default to empty strings before cleaning.
        user.FirstName = CleanString(people["FirstName"] as string ?? "");
        user.LastName = CleanString(people["LastName"] as string ?? "");
        user.AddressStreet1 = CleanString(people["addr1_1"] as string);
        user.AddressStreet2 = CleanString(people["addr2_1"] as string);
        user.AddressCity = CleanString(people["City_1"] as string);
        user.AddressZip = CleanString(people["zip_1"] as string);
        string cname = CleanString(people["Country_1"] as string);
        // The country is looked up by name and its canonical name stored.
        Geopoli.Country c = Geopoli.FindCountryByName(cname ?? "");
        if (String.IsNullOrEmpty(c.Name)) // Catch missing country issues or completely-invalid country names.
          c = Geopoli.Countries["USA"];
        user.AddressCountry = c.Name;
        // The state is matched by abbreviation, then by name, within the chosen country; when
        // neither matches, the cleaned text is kept as given.
        string sname = CleanString(people["State_1"] as string);
        Geopoli.State s = Geopoli.FindStateByAbbreviation(c.Name, sname ?? "");
        if (s == null)
          s = Geopoli.FindStateByName(c.Name, sname ?? "");

        user.AddressState = s != null ? s.Name : sname;
        // The second address is stored as given, with no country or state matching.
        user.Address2Street1 = CleanString(people["addr1_2"] as string);
        user.Address2Street2 = CleanString(people["addr2_2"] as string);
        user.Address2City = CleanString(people["City_2"] as string);
        user.Address2State = CleanString(people["State_2"] as string);
        user.Address2Zip = CleanString(people["zip_2"] as string);
        user.Address2Country = CleanString(people["Country_2"] as string);
        user.Notes = CleanString(people["Notes"] as string);
        user.OtherNames = CleanString(people["OtherNames"] as string);
        user.Phone1 = CleanString(people["WorkPhone"] as string);
        user.Phone2 = CleanString(people["HomePhone"] as string);
        user.Phone3 = CleanString(people["AltPhone"] as string);
        user.Fax = CleanString(people["FaxPhone"] as string);

        List<string> customfields = new List<string>();
        for (int i = 1; i <= 6; i++)
          customfields.Add(CleanString(people["UserField" + i] as string));

        user.CustomFields = customfields;

        // A missing Relationship counts as 0, giving three false values; 5 gives false, true,
        // false.
        short relationship = (people["Relationship"] as short?) ?? (short)0;
        List<bool> custombools = new List<bool>();
        custombools.Add(relationship == 4);
        custombools.Add(relationship == 5);
        custombools.Add(relationship == 6);

        user.CustomBooleans = custombools;

        // Interest IDs gathered by ImportPersonInterests are turned into names through the
        // assignments built by ImportEnums.
        List<string> interests = new List<string>();
        foreach (int i in _userInterests[gtPersId])
          interests.Add(_interestAssignments[i]);

        user.Interests = interests;

        // Invalid people are logged, auto-corrected and saved anyway.
        if (!user.IsValid) {
          Info("Person '{0} {1}' is invalid.  Person was autocorrected and imported.  Diagnostics: {2}",
              people["FirstName"] as string, people["LastName"] as string, user.BrokenRulesString);
        }
        if (!user.IsValid)
          user.AutoCorrectRules();

        // Saved with the FirstContact date, which may be null.
        user.SupressIsValid();
        user.Save(dt);

        CounterUpdateStatistics();

        _progressReport.Tick();
      }
    }
  }
}
