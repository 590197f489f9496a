/*
 * Migrates a Mellerix database into the PMS business objects. Each public Import method reads one
 * or more source tables from MellerixDatabase, creates and saves the matching entities, and
 * advances the progress report as it goes. The methods pass results to each other through maps
 * keyed by source integer IDs, so their order matters: enums before units and contacts, taxes
 * before POS items, POS items and units before packages, contact dates before contacts, invoice
 * lines before invoices, contacts before certificates, and invoices before payments. Encrypted
 * card numbers in payment and invoice rows are recovered by running two Twofish decoders and
 * keeping the first result with a long enough run of digits. The rezstreamFormat flag chooses
 * between two source column layouts.
 */
using System;
using System.Text ;
using System.Collections.Generic ;
using System.Data ;
using System.Text.RegularExpressions;

using Norvedex.Common;

using Th = System.Threading;
using WinForms=System.Windows.Forms;

namespace Norvedex.Pms.Business
{
    class MellerixImporter : ImporterBase
    {
        // Private Has
        private Dictionary<int, double> _amenitiesIntToDouble = new Dictionary<int, double>();
        /// <summary>
        /// Every room saved by ImportUnits, in read order. ImportPackages links each package to all
        /// of these rooms, so units must be imported before packages.
        /// </summary>
        private List<Room> _rooms = new List<Room>();
        /// <summary>
        /// Maps an extra's name to its saved ID. ImportPOSThings fills it, and ImportInvoices looks
        /// names up here to reuse an extra and adds any extra it has to create, so a later item
        /// with the same name replaces the earlier ID.
        /// </summary>
        private Dictionary<string, double> _extraNameToDoubleId = new Dictionary<string, double>();
        /// <summary>
        /// Maps a source group ID to its display name; ImportGroups builds it and ImportInvoices
        /// reads it to set each invoice's group name.
        /// </summary>
        protected Dictionary<int, string> _groupsLookup = new Dictionary<int, string>();

        /// <summary>
        /// Maps a source invoice ID to its new primary contact ID, recorded only when the contact
        /// was found. ImportPaymentInfo uses it to choose the user whose payment account pays a
        /// single-split payment, and falls back to the system user when no entry exists.
        /// </summary>
        private Dictionary<int, double> _invoiceIntToPrimaryContactDouble = new Dictionary<int, double>();
        /// <summary>
        /// ImportInvoices writes this only for invoices whose row has both a start date and an end
        /// date.
        /// </summary>
        private Dictionary<int, DateTime> _invoiceIntToCheckinDate = new Dictionary<int, DateTime>();

        /// <summary>
        /// Holds line records grouped first by source invoice ID and then by unit ID inside each
        /// Bag. ImportInvoiceLines fills it and ImportInvoices walks it, so lines must be loaded
        /// before invoices are built.
        /// </summary>
        private WorkingDictionary<int, Bag<int, LineItemRecord>> _lineItemRecordsByInvoice = new WorkingDictionary<int, Bag<int, LineItemRecord>>();
        /// <summary>
        /// Holds tax rows keyed by source line item ID. One line can carry several taxes, and each
        /// becomes a fixed-amount entry in that line's tax breakdown.
        /// </summary>
        private Bag<int, LineItemTax> _taxAmountsByLineItem = new Bag<int, LineItemTax>();
        /// <summary>
        /// Holds correspondence rows keyed by source contact ID. ImportContactDates fills it and
        /// ImportContacts turns the rows into activities, so ImportContactDates must run first.
        /// </summary>
        private Bag<int, AlririxContactDate> _alririxContactDates = new Bag<int, AlririxContactDate>();

        /// <summary>
        /// Hides the base LogContext with this class's own name, read by reflection from the
        /// declaring type of the static initializer, so the value is "MellerixImporter".
        /// </summary>
        private static readonly new string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Chooses between two source column layouts. When true, card ciphertext comes from
        /// CCEncrypt and invoice guest counts from Person1/Person2; when false they come from
        /// CCNumEncrypt and Adult/Child.
        /// </summary>
        public bool rezstreamFormat ;

        //
        // Public Methods
        //
        public MellerixImporter(SubState state, ProgressReport progressReport, InitProcess initProcess) :
        base(state, progressReport, initProcess)
        {
        }

        #region Import helpers

        /// <summary>
        /// Turns a run of numbered columns in one settings row into enumerator meta attributes. For
        /// columnFormat "UnitAmenities{0}" with min 1 and max 9, it reads UnitAmenities1 to
        /// UnitAmenities9 and stores them at slots 0 to 8, so a slot is the column number minus
        /// min. A null or non-string cell becomes an empty name. idlookup is optional, while lookup
        /// always receives the name. The collection is saved once after the loop.
        /// </summary>
        private void ImportFlatEnums(
            MetaAttributeCollection metaCollection,
            Dictionary<int, string> lookup,
            Dictionary<int, double> idlookup,
            DataRow dr,
            EnumeratorType enumType,
            string columnFormat, int min, int max
            )
        {
            int option = 0;
            for (int i = min; i <= max; i++)
            {
                string key = String.Format(columnFormat, i);
 
                MetaAttribute meta = metaCollection.AddNew(_token);
                meta.Category = MetaCategory.Enumerators.ToString();
                meta.Name = enumType.ToString();
                meta.StringValue = dr[key] as string ?? "";
                if (idlookup != null)
                {
                    idlookup[option] = meta.ID;
                }
                lookup[option] = meta.StringValue;
                // option counts from zero, so the pre-increment reports progress 1 after the first
                // column and max - min + 1 after the last.
                _progressReport.SetProgress(++option);
            }
            metaCollection.Save();
        }

        #endregion Import helpers

        //
        // Public Hlps
        //
        public void ImportEnums(MellerixDatabase db)
        {
            // Each record announces its row count before its helper runs so the ticks inside can
            // fill it. The reason, source, interest and occasion tables each map their ID column
            // to their description column.
            _progressReport.AddRecord("Importing Reasons", db.Reasons.Rows.Count);
            ImportEnum(
                Reasons, _reasonAssignments, db.Reasons,
                EnumeratorType.ReasonType, "reasonId", "description", null);

            _progressReport.AddRecord("Importing Sources", db.Sources.Rows.Count);
            ImportEnum(
                Sources, _sourceAssignments, db.Sources,
                EnumeratorType.SourceType, "source", "description", null);

            _progressReport.AddRecord("Importing Interests", db.Interests.Rows.Count);
            ImportEnum(
                Interests, _interestAssignments, db.Interests,
                EnumeratorType.InterestType, "IntId", "Description", null);

            _progressReport.AddRecord("Importing Occasions", db.Occasions.Rows.Count);
            ImportEnum(
                Occasions, _occasionAssignments, db.Occasions,
                EnumeratorType.OccasionType, "OccId", "Description", null);

            // Amenity names are not in a table but in nine fixed columns of the first settings
            // row; the count 9 matches the 1 to 9 range passed below.
            _progressReport.AddRecord("Importing Amenity Definitions", 9);
            ImportFlatEnums(
                Amenities, _amenityAssignments, _amenitiesIntToDouble, db.Settings.Rows[0],
                EnumeratorType.AmenityType, "UnitAmenities{0}", 1, 9);


            // 22 is the sum of the four ranges below: 6 user booleans, 4 user text fields, 6
            // invoice booleans and 6 invoice text fields.
            _progressReport.AddRecord("Importing Custom Field Definitions", 22);
            ImportFlatPremadeEnums(
                CustomUserBooleans, _customUserBooleanAssignments, null, db.Settings.Rows[0],
                EnumeratorType.CustomUserBooleanType, "CBText{0}", 1, 6);
            ImportFlatPremadeEnums(
                CustomUserFields, _customUserFieldAssignments, null, db.Settings.Rows[0],
                EnumeratorType.CustomUserFieldType, "CustomText{0}", 1, 4);
            // Invoice booleans reuse the CBText column family, taking numbers 7 to 12 after the
            // six user booleans. Invoice text fields come from the Settings2 table instead.
            ImportFlatPremadeEnums(
                CustomInvoiceBooleans, _customInvoiceBooleanAssignments, null, db.Settings.Rows[0],
                EnumeratorType.CustomInvoiceBooleanType, "CBText{0}", 7, 12);
            ImportFlatPremadeEnums(
                CustomInvoiceFields, _customInvoiceFieldAssignments, null, db.Settings2.Rows[0],
                EnumeratorType.CustomInvoiceFieldType, "CustomInv{0}", 1, 6);
        }
        

        /// <summary>
        /// Advances the current progress record by one step.
        /// </summary>
        private void tick()
        {
            _progressReport.Tick();
        }  

        /// <summary>
        /// Copies the business identity from the first settings row into the property company,
        /// saves it, and stores a cancellation fee setting. It announces three steps and ticks once
        /// after copying, once after saving and once after the fee.
        /// </summary>
        public void ImportSettings(MellerixDatabase db)
        {
            _progressReport.AddRecord("Importing Settings", 3);
            DataRow settingsRow = db.Settings.Rows[0];

            // Dandy values
            _propertyCompany.Name = settingsRow["Business"] as string;
            _propertyCompany.AddressStreet1 = settingsRow["Address1"] as string;
            _propertyCompany.AddressStreet2 = settingsRow["Address2"] as string;
            _propertyCompany.AddressCity = settingsRow["City"] as string;
            _propertyCompany.AddressState = settingsRow["State"] as string;
            _propertyCompany.AddressZip = settingsRow["Zip"] as string;
            _propertyCompany.AddressCountry = settingsRow["Country"] as string;
            _propertyCompany.Phone1 = settingsRow["Phone"] as string;
            _propertyCompany.Phone2 = settingsRow["Phone2"] as string;
            _propertyCompany.Fax = settingsRow["Fax"] as string;
            _propertyCompany.Email = settingsRow["Email"] as string;
            _propertyCompany.Url = settingsRow["WebAddress"] as string;
            tick();

            // validate
            if (!_propertyCompany.IsValid)
            {
                Error("Some property information is invalid. Please correct it in Mellerix Desktop before importing.  Diagnostics: {0}:", _propertyCompany.BrokenRulesString);
            }
            _propertyCompany.Save();
            tick();

            // Cancellation
            string fee = settingsRow["CancelFee"] as string ?? "";
            fee = fee.Replace("$", "");
            fee = fee.Replace(" ", "");
            
            if (!Str.IsEmpty(fee))
            {
                // Percent
                if (fee.IndexOf('%') != -1)
                {
                    fee = fee.Replace("%", "");
                    if(Str.IsDecimal(fee))
                    {
						MetaAttribute metaCancelFeeType = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "CancelFeeType");
						metaCancelFeeType.StringValue = CancelFeeTypeOption.PercentBeforeTax.ToString();
						metaCancelFeeType.Save();
						MetaAttribute metaCancelFeePercent = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "CancelFeePercent");
						// The percent is stored as a fraction, so "10%" becomes 0.10.
						metaCancelFeePercent.NumberValue = decimal.Parse(fee) / 100;
						metaCancelFeePercent.Save();
                    }

                }
                // Fixed
                else
                {
                    fee = fee.Trim();
                    if (Str.IsDecimal(fee))
                    {
						MetaAttribute metaCancelFeeType = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "CancelFeeType");
						metaCancelFeeType.StringValue = CancelFeeTypeOption.Fixed.ToString();
						metaCancelFeeType.Save();
						MetaAttribute metaCancelFeeFixed = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "CancelFeeFixed");
						metaCancelFeeFixed.NumberValue = decimal.Parse(fee);
						metaCancelFeeFixed.Save();
                    }
                }
            }
            tick();
        }
        
        /// <summary>
        /// Marks rooms out of service for each source date range. All marks go into one
        /// OutOfServiceManager that spans fifty years back to two years ahead of today and is saved
        /// once at the end. Ranges for units outside _uniqueUsedUnitNumbers are skipped;
        /// ImportUnits fills the room map for exactly those units, so it must run first.
        /// </summary>
        public void ImportOutOfService(MellerixDatabase db)
        {
            _progressReport.AddRecord("Importing Out-Of-Service", db.OutOfService.RowCount);
            ResetCounterUpdateStatistics(512);

            // All
            IDataReader reader;
            using (OutOfServiceManager m = new OutOfServiceManager(_token, DateTime.Today.AddYears(-50), DateTime.Today.AddYears(2)))
            {
                reader = db.OutOfService.Reader;
                while (reader.Read())
                {
                    _progressReport.Tick();

                    // extract 
                    DateTime startDate = (DateTime)reader["D1"];
                    DateTime endDate = (DateTime)reader["D2"];
                    // Unit is read as a 16-bit value and widened to match the integer keys of the
                    // unit set and the room map.
                    int unitNumber = (short)reader["Unit"];
                    if (db._uniqueUsedUnitNumbers.ContainsKey(unitNumber))    // make sure the database actually has room-info on this
                    {
                        // Process
                        m.Mark(
                            _roomIntToDouble[unitNumber],
                            startDate,
                            endDate,
                            OutOfServiceStatus.OutOfService,
                            null);
                        CounterUpdateStatistics();
                    }
                }
                // Saving after the loop commits all marks together, inside the using block and
                // before the manager is disposed.
                m.Save();
            } // using
        }

        /// <summary>
        /// Imports gift certificates in two passes. The first pass creates an account and a
        /// retail-sale invoice for each certificate and records three lookups plus a sale-date
        /// index. The second pass reads gift-certificate payments and books each one against the
        /// sale invoice of the certificate it matches. Purchasers come from the contact map, so
        /// ImportContacts must run first; an unknown purchaser falls back to the system user.
        /// </summary>
        public void ImportCertificates(MellerixDatabase db)
        {
            // Special NonChargingGateway for all gift-certificate usage
            NonChargingCardGateway nonChargingGateway = new NonChargingCardGateway();

            // Lookup - in case we find them in CCDecode
            Dictionary<string, GiftCertificateAccount> certificatesByNumber
                = new Dictionary<string, GiftCertificateAccount>();
            // These maps are keyed by the account object, so the payment pass can reach the
            // purchaser and sale invoice of a matched certificate.
            Dictionary<GiftCertificateAccount, Invoice> saleInvoicesByCertificate
                = new Dictionary<GiftCertificateAccount, Invoice>();
            Dictionary<GiftCertificateAccount, User> purchasersByCertificate
                = new Dictionary<GiftCertificateAccount, User>();
            // Groups certificates by calendar day of sale, together with their sale price. This
            // index is the fallback match when a payment's notes name no certificate number.
            Bag<DateTime, CertificateAndSalePrice> certificatesBySaleDate
                = new Bag<DateTime, CertificateAndSalePrice>();

            // cache entities!
            EntityCache entities = new EntityCache();

            // Do 'em!
            _progressReport.AddRecord("Importing Certificates", db.Certificates.RowCount);
            IDataReader outerReader = db.Certificates.Reader;
            ResetCounterUpdateStatistics(128);
            while (outerReader.Read())
            {
                _progressReport.Tick();
                CounterUpdateStatistics();

                // DB extract
                int ID = (int)outerReader["CertificateID"];
                string number = ImporterBase.CleanString(outerReader["Number"] as string);
                decimal salePrice = (decimal)outerReader["SalePrice"];
                decimal faceValue = (decimal)outerReader["FaceValue"];
                double period = (double)outerReader["Period"];
                string comment = ImporterBase.CleanString(outerReader["Comments"] as string);
                DateTime saleDate = (DateTime)outerReader["IssueDate"];
                object _redeemDate = outerReader["RedeemDate"];
                DateTime expirationDate = (DateTime)outerReader["ExpirationDate"];
                int buyer = (int)outerReader["Purchaser"];
                int redeemer = (int)outerReader["Redeemer"];
                int card = (int)outerReader["Type"];
                // AmountRedeemed is stored as a double and is converted to decimal for the balance
                // arithmetic below.
                decimal amountRedeemed = (decimal)((double)outerReader["AmountRedeemed"]);

                // Process
                double purchaserID;
                User purchaser;
                if (_userIntToDouble.ContainsKey(buyer))
                {
                    purchaserID = _userIntToDouble[buyer];
                    purchaser = entities.GetUser(purchaserID);
                }
                else
                {
                    purchaserID = _systemUser.ID;
                    purchaser = _systemUser;
                }

                double redeemerID = 0;
                User redeemingUser = null;
                // A redeemer of 0 means none. An unknown redeemer also leaves the To field unset.
                if (redeemer != 0 && _userIntToDouble.ContainsKey(redeemer))
                {
                    redeemerID = _userIntToDouble[redeemer];
                    redeemingUser = entities.GetUser(redeemerID);
                }

                GiftCertificateAccount gca;
                gca = GiftCertificateAccount.New(_token, purchaserID, faceValue);
                gca.GiftCertificateType = GiftCertificateAccount.GcType.House;

                // The opening balance is the unredeemed part: a face value of 100 with 40 redeemed
                // gives 60.
                gca.OverrideBalance(faceValue - amountRedeemed);
                gca.AccountNumber = number;

                // A certificate without a number is named "(no name)".
                gca.Name = number ?? "(no name)";
                // 1024 = memo field
                gca.Notes = comment != null && comment.Length > 951 ? comment.Substring(0, 950) + "... [Truncated]" : comment;
                gca.From = purchaser.FullNameFirstFirst;
                // An expiration date that is not after the start of 1900 is treated as absent and
                // left unset.
                if (expirationDate.Date > new DateTime(1900, 01, 01))
                {
                    gca.ExpirationDate = expirationDate.Date;
                }
                if (purchaser != null)
                {
                    gca.ReferenceID = purchaser.ID;
                }
                if (redeemingUser != null)
                {
                    gca.To = redeemingUser.FullNameFirstFirst;
                }

                gca.Save();

                // Each certificate gets a retail-sale invoice dated on its sale day. The invoice
                // has one gift-certificate line priced at the sale price, which may differ from
                // the face value, and its tax breakdown is built from the default tax-free plan.
                Invoice saleInvoice = Invoice.New(_token);
                saleInvoice.Type = Invoice.InvoiceType.RetailSale;
                saleInvoice.CheckInDate = saleDate;

                saleInvoice.PrimaryContactID = gca.ReferenceID;
                LineItem certificateLine = saleInvoice.AddNewExtra();
                certificateLine.Type = LineItem.LineItemType.GiftCertificate;
                certificateLine.Date = saleDate;
                certificateLine.Name = gca.Name;
                certificateLine.ProductID = gca.GiftCertificateID;
                certificateLine.TaxBreakdown = TaxBreakdown.New(
                    db._defaults.TaxFreePlan,
                    saleDate,
                    false);
                certificateLine.Quantity = 1;
                certificateLine.UnitPrice = salePrice;

                // The invoice is saved with the sale date as its timestamp. Its pending/confirmed
                // status is then refreshed from its transactions, and it is saved again so the new
                // status persists.
                saleInvoice = (Invoice)saleInvoice.Save(saleDate);

                saleInvoice.RefreshPendingConfirmedStatus(db._state.Property, TransactionManager.Get(saleInvoice.ID, typeof(Invoice)));
                saleInvoice.Save();
                // A certificate without a number cannot be matched through payment notes, only
                // through its sale date and price.
                if (number != null)
                {
                    certificatesByNumber[number] = gca;
                }
                purchasersByCertificate[gca] = purchaser;
                saleInvoicesByCertificate[gca] = saleInvoice;

                certificatesBySaleDate.Add(saleDate.Date, new CertificateAndSalePrice(gca, salePrice));

            }

            // Card Transactions
            _progressReport.AddRecord("Importing Certificate Payments", db.PaymentsGC.RowCount);
            outerReader = db.PaymentsGC.Reader;
            while (outerReader.Read())
            {
                _progressReport.Tick();
                // Payments without a pay date are skipped entirely; they are neither matched nor
                // logged.
                if (outerReader["PayDate"] != DBNull.Value)
                {
                    // Get id and value to track splits
                    int payID = (int)outerReader["PayID"];
                    DateTime payDate = (DateTime)outerReader["PayDate"];
                    decimal value = (decimal)outerReader["value"];

                    string type = outerReader["CCType"] as string;
                    string billedTo = outerReader["payee"] as string;
                    string notes = outerReader["notes"] as string;
                    string number = outerReader["ccnumber"] as string;
                    string month = outerReader["ccmonth"] as string;
                    string year = outerReader["ccyear"] as string;

                    object bank = outerReader["bank"];
                    object address = outerReader["address"];
                    object zip = outerReader["zip"];

                    object hex;
                    if (rezstreamFormat)
                    {
                        hex = outerReader["CCEncrypt"];
                    }
                    else
                    {
                        hex = outerReader["CCNumEncrypt"];
                    }

                    // The importing
                    string dNote = notes ?? "";
                    GiftCertificateAccount matchedCertificate = null;
                    foreach (string key in certificatesByNumber.Keys)
                    {
                        if (dNote.IndexOf("GC #" + key) != -1)
                        {
                            matchedCertificate = certificatesByNumber[key];
                            break;
                        }
                    }
                    if (matchedCertificate == null)
                    {
                        // The fallback looks for a certificate sold on the same calendar day for
                        // exactly the payment value. The matched candidate is removed from the
                        // index, so two same-priced certificates sold that day each take one
                        // payment.
                        DateTime saleDate = payDate.Date;
                        foreach (CertificateAndSalePrice candidate in certificatesBySaleDate[saleDate])
                        {
                            if (candidate.salePrice == value)
                            {
                                matchedCertificate = candidate.gca;
                                certificatesBySaleDate[saleDate].Remove(candidate);
                                break;
                            }
                        }
                    }

                    if (matchedCertificate != null)
                    {
                        User certificatePurchaser = purchasersByCertificate[matchedCertificate];
                        // The bill-to account is found or created under the certificate's
                        // purchaser, using the card fields from the payment row.
                        PaymentAccountBase billToAccount = GetOrCreateUserAccount(certificatePurchaser, type, number, null, month, year, number, null, billedTo);

                        Invoice certificateSaleInvoice = saleInvoicesByCertificate[matchedCertificate];
                        // The payment is posted against the certificate's sale invoice,
                        // timestamped with the pay date, through the shared NonChargingCardGateway
                        // instance, and committed right away.
                        TransactionManager transactionManager = TransactionManager.Get(certificateSaleInvoice.ID, typeof(Invoice));
                        transactionManager.TransactionTimestamp = payDate;
                        transactionManager.CreateTransaction(
                            billToAccount,
                            Transaction.TransactionType.Payment,
                            value,
                            nonChargingGateway, out _);
                        transactionManager.CommitTransactions(out _);
                    }
                    else
                    {
                        // Unmatched payments are only logged; no transaction is created for them.
                        Info("Could not match GC payment with GC: ID {0} Date {1} Value {2} Type {3}",
                            payID, payDate, value, type);
                    }
                }
            }
        }

        /// <summary>
        /// Creates one room for each source unit listed in _uniqueUsedUnitNumbers, records it in
        /// the room map and in _rooms, and attaches amenities and a product type. In scenario 1,
        /// each room's product type is fetched by the room's ID and set up with the room's name,
        /// capacity and amenities. In any other scenario, the room joins the product type chosen
        /// for that unit in the scan info. ImportEnums must run first so the amenity slots are
        /// filled.
        /// </summary>
        public void ImportUnits(MellerixDatabase db)
        {
            InitProcess.ScanInfo scanInfo = _initProcess.GetScanInfo();

            IDataReader reader = db.Units.Reader;
            _progressReport.AddRecord("Importing Units", db._uniqueUsedUnitNumbers.Keys.Count);
            ResetCounterUpdateStatistics(1);
            while (reader.Read())
            {
                // Extract
                int oldId = (int)reader["UId"];
                if (db._uniqueUsedUnitNumbers.ContainsKey(oldId))    // make sure the database actually has room-info on this
                {
                    string shortName = reader["ShortName"] as string;
                    string longName = reader["LongName"] as string;
                    int capacity = (int)reader["Capacity"];
                    string description = reader["Description1"] as string;
                    // A second description, when present, follows the first after a blank line.
                    if (!string.IsNullOrEmpty(reader["Description2"] as string))
                    {
                        description += "\r\n\r\n" + (string)reader["Description2"];
                    }
                    string url = reader["Url"] as string;

                    List<string> amenityAssignments = new List<string>();
                    // Amenity slot i corresponds to source column A(i+1), so slot 0 is read from
                    // A1. A slot with a null name is skipped without reading its column, and a
                    // true flag adds the slot's amenity name.
                    for (int i = 0; i < 9; i++)
                    {
                        if (_amenityAssignments[i] != null)
                        {
                            if ((bool)reader["A" + (i + 1).ToString()])
                            {
                                amenityAssignments.Add(_amenityAssignments[i]);
                            }
                        }
                    }

                    Room r = Room.New(_token);
                    r.Name = longName;
                    r.Description = description;
                    r.Company = _propertyCompany;
                    r.Url = url;
                    r.Code = shortName;
                    // The scan info maps each source unit to a room type chosen during setup. The
                    // two flags tell AssignProductType whether rooms and rates are managed by room
                    // type.
                    if (_initProcess.Scenario != 1)
                    {
                        ProductType pt = _ptLookup[scanInfo.Rooms[oldId].AssignedToRoomType];
                        r.AssignProductType(pt, _initProcess.RoomManagementType == ManagementType.ByRoomType, _initProcess.RateManagementType == ManagementType.ByRoomType);
                    }

                    // Invalid rooms are only logged; AutoCorrectRules runs on every room before it
                    // is saved.
                    if (!r.IsValid)
                    {
                        Info("Room '{0}'/'{1} is invalid.  Room was autocorrected and imported.  Diagnostics: {2}",
                            reader["ShortName"] as string,
                            reader["LongName"] as string,
                            r.BrokenRulesString
                            );
                    }
                    r.AutoCorrectRules();
                    r.Save();

                    // These two records feed out-of-service marking, package room links and
                    // invoice lodging lines.
                    _roomIntToDouble[oldId] = r.ID;
                    _rooms.Add(r);

                    if(_initProcess.Scenario == 1)
                    {
                        ProductType pt = ProductType.Get(r.ID);
                        SetupProductType(pt, r.Name, capacity);
                        pt.Amenities = amenityAssignments;
                        pt.AutoCorrectRules();
                        pt.Save();
                    }

                    CounterUpdateStatistics();
                    _progressReport.Tick();
                }
            }
        }

        /// <summary>
        /// Builds one lodging package per source package and links it to every imported room. Each
        /// of the package's PackageItems rows becomes a linked extra with a fixed before-tax
        /// adjustment, a guest scope and charge dates. Extras come from the POS item map, so
        /// ImportPOSThings and ImportUnits must run first.
        /// </summary>
        public void ImportPackages(MellerixDatabase db)
        {
            _progressReport.AddRecord("Importing Packages", db.Packages.RowCount);
            IDataReader reader = db.Packages.Reader;
            while (reader.Read())
            {
                // Extract
                Package p = Package.New(_token);
                int oldId = (int)reader["PId"];
                p.Name = reader["Description"] as string;
                p.Description = reader["DescriptionDetailed"] as string;
                p.PackageType = Package.PackageTypes.Lodging;

                // Assign to all room classes
                foreach (Room room in _rooms)
                {
                    p.LinkedRooms.AddNew(_token, p.ID).ProductId = room.ID;
                }

                // A different reader for the All-Important PackageItems table
                foreach (DataRow row in db.PackageItems.Rows)
                {
                    if ((int)row["PId"] == oldId)
                    {
                        PackageExtraLink link = p.LinkedExtras.AddNew(_token, p.ID);

                        // Note! Alririx use BeforeTax for all packages
                        link.AdjustmentType = AmountType.FixedBeforeTax;
                        // A null price becomes a zero adjustment.
                        link.Adjustment = (row["Price"] as decimal?) ?? 0m;
                        link.ProductId = _extraIntToDouble[(int)row["POSIId"]];

                        // Per-adult only selects adults, per-child only selects children, and both
                        // flags select everyone. With neither flag set, ChargedTo keeps its
                        // default.
                        if ((bool)row["PerAdult"] && !((bool)row["PerChild"]))
                        {
                            link.ChargedTo = GuestsToCharge.AdultsOnly;
                        }
                        else
                            if (!((bool)row["PerAdult"]) && (bool)row["PerChild"])
                            {
                                link.ChargedTo = GuestsToCharge.ChildrenOnly;
                            }
                            else
                                if ((bool)row["PerAdult"] && (bool)row["PerChild"])
                                {
                                    link.ChargedTo = GuestsToCharge.Everyone;
                                }

                        // Flags for advanced-package
                        int flags = ((bool)row["FirstDay"] ? (int)AlririxChargeFlags.FirstDay : (int)AlririxChargeFlags.Never) |
                            ((bool)row["LastDay"] ? (int)AlririxChargeFlags.LastDay : (int)AlririxChargeFlags.Never) |
                            ((bool)row["AddDay"] ? (int)AlririxChargeFlags.AddDay : (int)AlririxChargeFlags.Never) |
                            ((bool)row["OneTime"] ? (int)AlririxChargeFlags.OneTime : (int)AlririxChargeFlags.Never);
                        // With OneTime set, the result is FirstFullDay when AddDay is also set and
                        // ArrivalDate otherwise. Without OneTime: AddDay alone or with FirstDay
                        // gives FirstFullDay, LastDay alone gives LastFullDay, LastDay with AddDay
                        // gives DepartureDate, FirstDay alone gives ArrivalDate, FirstDay with
                        // LastDay gives MainDays, and all three give the first full day, every day
                        // in between and the departure date.
                        switch (flags)
                        {
                            // Fail, Once
                            case 0: continue;
                            case (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.ArrivalDate; break;
                            case (int)AlririxChargeFlags.AddDay:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;
                            case (int)AlririxChargeFlags.AddDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;
                            case (int)AlririxChargeFlags.LastDay:
                                link.ChargeForDates = WhenToCharge.LastFullDay; break;
                            case (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.ArrivalDate; break;
                            case (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.AddDay:
                                link.ChargeForDates = WhenToCharge.DepartureDate; break;
                            case (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.AddDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;

                            case (int)AlririxChargeFlags.FirstDay:
                                link.ChargeForDates = WhenToCharge.ArrivalDate; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.ArrivalDate; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.AddDay:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.AddDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.LastDay:
                                link.ChargeForDates = WhenToCharge.MainDays; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.ArrivalDate; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.AddDay:
                                link.ChargeForDates = WhenToCharge.FirstFullDay | WhenToCharge.EveryDayInBetween | WhenToCharge.DepartureDate; break;
                            case (int)AlririxChargeFlags.FirstDay | (int)AlririxChargeFlags.LastDay | (int)AlririxChargeFlags.AddDay | (int)AlririxChargeFlags.OneTime:
                                link.ChargeForDates = WhenToCharge.FirstFullDay; break;
                            default:
                                break;
                        }
                    } // end if
                } // foreach

                p.Save();
                _progressReport.Tick();
            } // while
        }

        /// <summary>
        /// Imports POS categories as "Extra" revenue accounts and POS items as extras. A local map
        /// from category ID to account ID links each item to its account. Each item's tax group is
        /// mapped through the tax plans built by ImportTaxInfo and falls back to the tax-free plan,
        /// so taxes must be imported first. Saved extras are recorded by name and by source item ID
        /// for use by invoices and packages.
        /// </summary>
        public void ImportPOSThings(MellerixDatabase db)
        {
            IDataReader reader = db.POSCats.Reader;
            Dictionary<int, double> lookup = new Dictionary<int, double>();
            _progressReport.AddRecord("Importing POS Categories", db.POSCats.RowCount);

            while (reader.Read())
            {
                RevenueAccount revenueAccount = RevenueAccount.New(_token);
                revenueAccount.Type = "Extra";

                // Name - String
                revenueAccount.Name = reader["Description"] as string ?? "(unnamed)";
                // The account number is the source category ID with a hash prefix, so category 7
                // becomes "#7".
                revenueAccount.Number = ("#" + ((int)reader["POSCId"]).ToString());
                // Process and Save
                revenueAccount.Save();
                lookup[((int)reader["POSCId"])] = revenueAccount.ID;

                // LOOP
                _progressReport.Tick();
            }

            // POS Item
            reader = db.POSItems.Reader;
            _progressReport.AddRecord("Importing POS Items", db.POSItems.RowCount);
            while (reader.Read())
            {
                // Extract (i.e. copy) Data from reader
                Extra extra = Extra.New(_token);
                extra.Company = _propertyCompany;

                // Establish (foreign key) link to meta account
                extra.RevenueAccountID = lookup[((int)reader["POSCId"])];

                // General
                extra.Name = reader["Description"] as string ?? "(unnamed)";
                extra.Description = reader["Description"] as string ?? "";
                extra.Price = ((decimal)reader["Price"]);
                int taxID = ((int)reader["TGId"]);
                if (_taxPlanAssignments.ContainsKey(taxID))
                {
                    extra.TaxPlanID = _taxPlanAssignments[taxID].ID;
                }
                else
                {
                    extra.TaxPlanID = db._defaults.TaxFreePlan.ID;
                }

                // Process and Save
                extra.Save();
                _extraNameToDoubleId[extra.Name] = extra.ID;
                _extraIntToDouble[((int)reader["POSIId"])] = extra.ID;

                // LOOP
                _progressReport.Tick();
            } // while (reader.Read()) 
        }

        /// <summary>
        /// Replays source payments as transactions. All pay splits are loaded first and grouped by
        /// payment ID. A payment spread over several invoices is routed through a prepaid account,
        /// while a single-split payment is booked straight to its invoice under that invoice's
        /// primary contact. The method relies on the invoice maps from ImportInvoices, so invoices
        /// must be imported first.
        /// </summary>
        public void ImportPaymentInfo(MellerixDatabase db)
        {
            if (db == null)
            {
                Log.ErrorFormat("Database reference is null");
            }
            else
            {
                Log.DebugFormat("ImportPaymentInfo DatabaseFilename: {0}", db.DatabaseFileName);
            }

            // Import all table data 
            Bag<int, PaySplit> paySplits = new Bag<int, PaySplit>();
            _progressReport.AddRecord("Loading Payment information", db.PaySplits.RowCount);
            IDataReader reader = db.PaySplits.Reader;
            while (reader.Read())
            {
                var payID = (int)reader["PayID"];
                paySplits.Add(payID, new PaySplit(payID, (int)reader["PaySplitID"], (int)reader["IId"], (decimal)reader["Value"]));
                _progressReport.Tick();
            }

            // One zero-balance gift-certificate account for the system user is created up front
            // and passed to every GetOrCreateUserAccount call below.
            User sysUser = State.GetSystemUser(_token);
            GiftCertificateAccount account = GiftCertificateAccount.New(_token, sysUser, 0.00m);

            NonChargingCardGateway nonChargingGateway = new NonChargingCardGateway();

            _progressReport.AddRecord("Importing Payment information", db.Payments.RowCount);
            reader = db.Payments.Reader;
            // payDate is declared outside the loop. A row whose PayDate cannot be read as a date
            // keeps the previous row's date, or the current time if it is the first row.
            DateTime payDate = DateTime.Now;
            while (reader.Read())
            {
                // zero item workaround
                if ((decimal)reader["Value"] == 0m)
                {
                    continue;
                }

                int payId = ((int)reader["PayID"]);
                string nameFromPayment = reader["Payee"] as string;
                object cardHex;
                if (rezstreamFormat)
                {
                    cardHex = reader["CCEncrypt"] as string;
                }
                else
                {
                    cardHex = reader["CCNumEncrypt"] as string;
                }

                // The decoded number is null when the ciphertext is missing or is not 64 hex
                // characters long. It is empty when neither decoder yields more than ten leading
                // digits.
                string payNumber = DecodeCCN(cardHex as string, db.DatabaseFileName);
                try
                {
                    payDate = (DateTime)reader["PayDate"];
                }
                catch { }

                // Splits
                if (paySplits[payId].Count > 1)
                {
                    #region Pre-PayCharge

                    // With several splits, their values are summed: splits of 100 and 50 give 150.
                    // A prepaid account worth 150 is sold to the system user on a retail-sale
                    // invoice, which is paid from the payer's account. Each split then draws its
                    // own value from the prepaid account onto its own invoice.
                    string outMessage;
                    User splitUser = _systemUser;

                    PaymentAccountBase paymentAccount = GetOrCreateUserAccount(
                        splitUser, reader["CCType"] as string, payNumber,
                        null, reader["CCMonth"] as string, reader["CCYear"] as string, reader["CheckNumber"] as string,
                        account, nameFromPayment);
                    decimal value = 0.00m;
                    foreach (PaySplit paysplit in paySplits[payId])
                    {
                        value += paysplit.value;
                    }

                    // The prepaid account is saved as it is created; its product ID is what the
                    // split invoice line sells.
                    PrePaidAccount pa = (PrePaidAccount)PrePaidAccount.New(_token, splitUser, value).Save();

                    pa.Save();
                    Invoice splitInvoice = Invoice.New(_token);
                    splitInvoice.Type = Invoice.InvoiceType.RetailSale;
                    splitInvoice.CheckInDate = payDate;

                    splitInvoice.PrimaryContact = splitUser;
                    LineItem extra = splitInvoice.AddNewExtra();
                    extra.Type = LineItem.LineItemType.PrePaidAccount;
                    extra.Date = payDate;
                    extra.Name = "Split Payment";
                    extra.ProductID = pa.PrePaidAccountProductID;
                    extra.TaxBreakdown = TaxBreakdown.New(
                        db._defaults.TaxFreePlan,
                        payDate,
                        true);
                    extra.Quantity = 1;
                    extra.UnitPrice = value;

                    splitInvoice.Save(payDate);

                    // Book the payment to the split invoice
                    TransactionManager manager = TransactionManager.Get(splitInvoice.ID, typeof(Invoice));
                    manager.TransactionTimestamp = payDate;
                    Info("Starting transaction. Pay for the charge account. ");
                    manager.CreateTransaction(
                        paymentAccount,
                        Transaction.TransactionType.Payment,
                        value,
                        nonChargingGateway, out outMessage);
                    manager.CommitTransactions(out outMessage);

                    // A split whose invoice was not imported is skipped, so its share stays
                    // undrawn on the prepaid account.
                    foreach (PaySplit paysplit in paySplits[payId])
                    {
                        // Splits that reference an invoice which was not imported are logged and
                        // skipped.
                        double invoiceId;
                        if (!_invoiceIntToDouble.TryGetValue(paysplit.invoiceId, out invoiceId))
                        {
                            Info("Could not find invoice {0} referenced by payment {1}",
                                paysplit.invoiceId, payId
                                );
                            continue;
                        }

                        manager = TransactionManager.Get(invoiceId, typeof(Invoice));
                        manager.TransactionTimestamp = payDate;
                        Info("Starting transaction. Paysplit.invoiceId: {0}, paySplit.payID: {1} ", paysplit.invoiceId, paysplit.payID);
                        manager.CreateTransaction(
                            pa,
                            Transaction.TransactionType.Payment,
                            paysplit.value,
                            nonChargingGateway, out outMessage);
                        manager.CommitTransactions(out outMessage);
                    }
                    #endregion Pre-PayCharge
                }
                else if (paySplits[payId].Count != 0)
                {
                    // Single split
                    int intInvoiceId = paySplits[payId][0].invoiceId;

                    // Only import if the invoice exists
                    if (!_invoiceIntToDouble.ContainsKey(intInvoiceId))
                    {
                        Info("Could not find invoice {0} referenced by payment {1}",
                            intInvoiceId, payId
                            );
                    }
                    else
                    {
                        // The payer is the invoice's recorded primary contact, or the system user
                        // when none was recorded. A contact ID equal to _systemUser's ID resolves
                        // to _systemUser instead of the user lookup.
                        double invoiceId = _invoiceIntToDouble[intInvoiceId];
                        double invoicePrimaryContactId = _invoiceIntToPrimaryContactDouble.TryGetValue(intInvoiceId, out invoicePrimaryContactId) ? invoicePrimaryContactId : sysUser.ID;

                        User primaryContact;
                        if (invoicePrimaryContactId == _systemUser.ID)
                        {
                            primaryContact = _systemUser;
                        }
                        else
                        {
                            primaryContact = _userLookup[invoicePrimaryContactId];
                        }

                        PaymentAccountBase paymentAccount = GetOrCreateUserAccount(
                            primaryContact, reader["CCType"] as string, payNumber,
                            null, reader["CCMonth"] as string, reader["CCYear"] as string, reader["CheckNumber"] as string,
                            account, nameFromPayment);

                        if (paymentAccount != null)
                        {
                            Info("Starting transaction. With paysplits. ");
                            TransactionManager manager = TransactionManager.Get(invoiceId, typeof(Invoice));
                            manager.TransactionTimestamp = payDate;
                            // The amount booked is the payment row's own Value, not the split
                            // value.
                            manager.CreateTransaction(
                                paymentAccount,
                                Transaction.TransactionType.Payment,
                                (decimal)reader["Value"],
                                nonChargingGateway, out _);
                            manager.CommitTransactions(out _);
                        }
                        else
                        {
                            Info("Account was null so we can't import the invoice info. ");
                        }
                    }
                }
                else
                {
                    // A payment with no splits at all is logged and not booked.
                    Info("Could not assign payment of {0} to an invoice", reader["Value"]);
                }
                _progressReport.Tick();
            } // end of loop
        }

        /// <summary>
        /// Creates taxes and tax plans in two phases. Each tax type starts at a zero percentage and
        /// then gains one period for each dated season row; the taxes are saved before any plans
        /// are built. Plans are then created from tax groups and filled with their member taxes.
        /// The results fill the tax type and tax plan maps that POS items and invoice line taxes
        /// use.
        /// </summary>
        public void ImportTaxInfo(MellerixDatabase db)
        {
            _progressReport.AddRecord("Importing Tax information", db.TaxTypes.Rows.Count + db.TaxTypeSeasons.Rows.Count);

            // Maps each source tax to its season start days and rates, kept sorted so periods are
            // added in date order.
            Dictionary<int, SortedList<DateTime, decimal>> seasonRatesByTax = new Dictionary<int, SortedList<DateTime, decimal>>();

            // taxtypes
            foreach (DataRow row in db.TaxTypes.Rows)
            {
                Tax tax = Tax.New(_token, row["Description"] as string ?? "", 0m, AmountType.PercentageAdjust);
                _taxTypeAssignments[((int)row["TaxId"])] = tax;
                Taxes.Add(tax);
                _progressReport.Tick();
            }

            // dictionary of times
            foreach (DataRow row in db.TaxTypeSeasons.Rows)
            {
                int taxID = ((int)row["TaxID"]);
                DateTime? seasonStart = row["SDate"] as DateTime?;
                if (seasonStart.HasValue)
                {
                    if (!seasonRatesByTax.ContainsKey(taxID))
                    {
                        seasonRatesByTax[taxID] = new SortedList<DateTime, decimal>();
                    }
                    // The rate column holds a float that is widened to decimal. A second season
                    // row for the same tax and day replaces the first one.
                    seasonRatesByTax[taxID][seasonStart.Value.Date] = (decimal)(float)row["Value"];
                }
                _progressReport.Tick();
            }

            // now that we have dates, set each tax up
            foreach (KeyValuePair<int, SortedList<DateTime, decimal>> item in seasonRatesByTax)
            {
                int taxID = item.Key;
                Tax tax = _taxTypeAssignments[taxID];
                // Each season becomes an open-ended period starting on its start day, with the
                // percent turned into a fraction, so 7.5 becomes 0.075. Taxes without dated
                // seasons keep only their zero starting rate.
                for (int index = 0; index < item.Value.Count; ++index)
                {
                    DateTime date = item.Value.Keys[index];
                    decimal rate = item.Value.Values[index];
                    tax.AddTaxPeriod(date, null, (rate / 100m), AmountType.PercentageAdjust, TaxCalculation.Once);
                }
            }

            // save
            _progressReport.AddRecord("Saving Taxes", Taxes.Count);
            foreach (Tax tax in Taxes)
            {
                // A blank name is replaced by the tax's ID as text before saving.
                if (string.IsNullOrEmpty(tax.Name))
                {
                    Info("A tax was found with a blank name.  A unique name has been autogenerated: {0}",
                        tax.ID
                        );
                    tax.Name = tax.ID.ToString();
                }

				tax.Save();
                _progressReport.Tick();
            }

            // Process, part II
            _progressReport.AddRecord("Importing Tax Plans", db.TaxGroups.Rows.Count + db.TaxGroupMembers.Rows.Count);

            // 1) Make new plans, one for each plan
            foreach (DataRow row in db.TaxGroups.Rows)
            {
                TaxPlan plan = TaxPlan.New(_token);
                _taxPlanAssignments[((int)row["TGId"])] = plan;		// Plan ID to (real) TaxPlan objects
                plan.Name = row["Description"] as string ?? "(no name)";

                _progressReport.Tick();
            }

            // 2) Assign taxes to all plans
            foreach (DataRow row in db.TaxGroupMembers.Rows)
            {
                // A membership row that names an unknown group or tax is caught and logged as
                // corrupted data; the other rows still apply.
                try
                {
                    _taxPlanAssignments[((int)row["TGId"])].TaxIds.Add(_taxTypeAssignments[((int)row["TaxId"])].ID);
                }
                catch
                {
                    Info("Corrupted tax information in original database. Please verify your tax information.");
                }

                _progressReport.Tick();
            }

            _progressReport.AddRecord("Saving Tax Plans", _taxTypeAssignments.Values.Count);
            foreach (TaxPlan p in _taxPlanAssignments.Values)
            {
                p.Save();
            }
        }

        /// <summary>
        /// Records a display name for each source group: its description, or its contact name when
        /// the description is empty. Groups with neither are left out, so invoices in those groups
        /// get no group name.
        /// </summary>
        public void ImportGroups(MellerixDatabase db)
        {
            IDataReader reader = db.Groups.Reader;
            _progressReport.AddRecord("Importing Groups", db.Groups.RowCount);
            while (reader.Read())
            {
                string name = reader["Description"] as string;
                if(string.IsNullOrEmpty(name))
                {
                    name =reader["Contact"] as string;
                }
                if(!string.IsNullOrEmpty(name))
                {
                    _groupsLookup[(int)reader["GId"]] = name;
                }
                _progressReport.Tick();
            }
        }

        /// <summary>
        /// Builds one invoice per source invoice row. It fills header fields from the row, maps
        /// contact, source and reason through earlier imports, stores a card account for the
        /// contact, and rebuilds line items from the records that ImportInvoiceLines loaded. Dates
        /// missing from the row are derived from the line dates. After saving, reservations are
        /// cancelled, or checked in and possibly checked out, to match the source state.
        /// ImportContacts, ImportEnums, ImportGroups, ImportUnits, ImportTaxInfo and
        /// ImportInvoiceLines must all run first.
        /// </summary>
        public void ImportInvoices(MellerixDatabase db)
        {
            User sysUser = State.GetSystemUser(_token);

            // With sever DB, the CreditCards, Extras, Payments, Refunds, and Splits are basically not used.  Partially, they
            // are used to provide invoice information like credit card used.

            double rackRateRateType = SpecialEntities.RackRate.Get(_token).Value;
            IDataReader reader = db.Invoices.Reader;
            _progressReport.AddRecord("Importing Invoices", db.Invoices.RowCount);

            ResetCounterUpdateStatistics(512);
            while (reader.Read())
            {
                int inputID = (int)reader["IId"];
                int primaryContactCID = (int)reader["CId"];
                int groupId = (int)reader["GId"];
                DateTime? date = reader["StartDate"] as DateTime?;
                int length = (int)reader["Length"];
                DateTime? writeInDate = (reader["Recorded"] != DBNull.Value) ? (DateTime?)reader["Recorded"] : null;
                decimal totalRoomCharge = (decimal)reader["Daily"];
                decimal totalExtrasCharge = (decimal)reader["POS"];
                decimal subTotalCharge = (decimal)reader["SubTotal"];
                decimal totalCharge = (decimal)reader["Total"];
                decimal totalPaid = (decimal)reader["Paid"];

                int persons;
                int children;
                // Guest counts are 16-bit columns; null or missing values count as zero.
                if (rezstreamFormat)
                {
                    object person1 = reader["Person1"];
                    object person2 = reader["Person2"];
                    persons = (person1 == null || person1 == DBNull.Value ? 0 : (short)person1);
                    children = (person2 == null || person2 == DBNull.Value ? 0 : (short)person2);
                }
                else
                {
                    object adult = reader["Adult"];
                    object child = reader["Child"];
                    persons = (adult == null || adult == DBNull.Value ? 0 : (short)adult);
                    children = (child == null || child == DBNull.Value ? 0 : (short)child);
                }

                bool taxExempt = (bool)reader["TaxExempt"];
                object /* string */ cardType = reader["PayType"];
                object /* string */ cardNumber = reader["CCNumber"];
                object /* string */ cardMonth = reader["CCMonth"];
                object /* string */ cardYear = reader["CCYear"];

                 string vehicle = reader["Vehicle"] as string;
                int sourceID = (int)reader["Source"];
                string confirmation = ImporterBase.CleanString(reader["Confirmation"] as string);
                bool isCancelled = (bool)reader["Cancelled"];
                string cancellationNumber = ImporterBase.CleanString(reader["CancellationNumber"] as string);
                bool checkedIn = (bool)reader["CheckIn"];
                string note1 = ImporterBase.CleanString(reader["Note1"] as string);
                string note2 = ImporterBase.CleanString(reader["Note2"] as string);
                string log = reader["Log"] as string;
                int reasonID = (reader["ReasonID"] as int?) ?? 0;
                DateTime? endDate = reader["EndDate"] as DateTime?;

                // another level of credit card info
                object /* string */ cardHex;
                if (rezstreamFormat)
                {
                    cardHex = reader["CCEncrypt"] as string;
                }
                else
                {
                    cardHex = reader["CCNumEncrypt"] as string;
                }
                decimal preAuth = (decimal)reader["PreAuth"];

                // Object
                Invoice o = Invoice.New(_token);
                // The source ID is mapped to the new invoice's ID as soon as the invoice is
                // created; ImportPaymentInfo later uses this map to book payments.
                _invoiceIntToDouble[inputID] = o.ID;

                // basic
                o.Notes = note2;
                o.GuestNotes = note1;
                o.ConfirmationNumber = confirmation;
                // The vehicle and the cancellation number are each prepended to the notes in turn.
                // When both exist, the cancellation line ends up first, followed by the vehicle
                // line and then note2.
                if (!string.IsNullOrEmpty(vehicle))
                {
                    o.Notes = String.Format("Vehicle: {0}\r\n{1}", vehicle, o.Notes ?? "");
                }
                if (!string.IsNullOrEmpty(cancellationNumber))
                {
                    o.Notes = String.Format("Cancellation number: {0}\r\n{1}", cancellationNumber, o.Notes ?? "");
                }

                // Dates
                bool autocorrectInvoice = false;
                // With both dates, check-out is the day after the end date: a start on day 3 and
                // an end on day 5 give check-out on day 6. With only a start date, Length nights
                // are added. With no start date, the dates are derived from the line items further
                // down.
                if (date.HasValue && endDate.HasValue)
                {
                    o.CheckInDate = date.Value.Date;
                    o.CheckOutDate = endDate.Value.AddDays(1).Date;
                    _invoiceIntToCheckinDate[inputID] = o.CheckInDate.Value;
                }
                else
                if (date.HasValue)
                {
                    o.CheckInDate = date.Value.Date;
                    o.CheckOutDate = o.CheckInDate.Value.AddDays(length);
                }
                else
                {
                    autocorrectInvoice = true;
                }

                // Group
                if (_groupsLookup.ContainsKey(groupId))
                {
                    o.GroupName = _groupsLookup[groupId];
                }
                // Contact
                if (primaryContactCID != -1)
                {
                    if (_userIntToDouble.ContainsKey(primaryContactCID))
                    {
                        o.PrimaryContactID = _userIntToDouble[primaryContactCID];
                        _invoiceIntToPrimaryContactDouble[inputID] = _userIntToDouble[primaryContactCID];
                    }
                    else
                    {
                        Info("Unknown contact ID {0}", primaryContactCID);
                    }
                }
                // PMS - Custom Fields
                List<bool> bools = new List<bool>();
                // Invoices carry six custom booleans (CB1 to CB6) and six text fields (CustomText1
                // to CustomText6).
                for (int i = 1; i <= 6; i++)
                {
                    bools.Add((bool)reader["CB" + i.ToString()]);
                }
                o.CustomBooleans = bools;
                List<string> fields = new List<string>();
                for (int i = 1; i <= 6; i++)
                {
                    fields.Add(reader["CustomText" + i.ToString()] as string);
                }
                o.CustomFields = fields;
                // PMS - Source
                if (sourceID != 0)
                {
                    if (_sourceAssignments.ContainsKey(sourceID))
                    {
                        o.Source = _sourceAssignments[sourceID];
                    }
                    else
                    {
                        Info("Unknown source ID {0}", sourceID);
                    }
                }
                // PMS - Reason
                if (reasonID != 0)
                {
                    if (_reasonAssignments.ContainsKey(reasonID))
                    {
                        o.Reason = _reasonAssignments[reasonID];
                    }
                    else
                    {
                        Info("Unknown reason ID {0}", reasonID);
                    }
                }

                // CC account
                if (o.PrimaryContactID != null && (o.PrimaryContactID != -1 ))
                {
                    if (_userLookup.ContainsKey(o.PrimaryContactID.Value))
                    {
                        User primaryContact = _userLookup[o.PrimaryContactID.Value];
                        string ccn = cardHex as string;
                        if (ccn != null)
                        {
                            ccn = DecodeCCN(ccn, db.DatabaseFileName);
                        }
                        if (!string.IsNullOrEmpty(ccn))
                        {
                            GetOrCreateUserAccount(primaryContact, reader["PayType"] as string, ccn, null, reader["CCMonth"] as string, reader["CCYear"] as string
                                , null, null, "");
                        }
                    }
                }

                // We need to import a line item or two to get a valid invoice
                bool isFirstLodgingContainer = true;
                bool isAssociatedWithLineItems = false;
                DateTime invoiceCheckInSearch = DateTime.MaxValue;
                DateTime invoiceCheckOutSearch = DateTime.MinValue;
                
                LineItem cancellationFeeLineItem = null;
                // Records are grouped by unit, so each pass of this loop handles one unit's lines
                // and starts with no container and no dates seen.
                foreach (int key in _lineItemRecordsByInvoice[inputID].Keys)
                {
                    Dictionary<DateTime, bool> roomDTAssignmentToDate = new Dictionary<DateTime, bool>();
                    Container container = null;

                    foreach (LineItemRecord record in _lineItemRecordsByInvoice[inputID][key])
                    {
                        invoiceCheckInSearch = Norvedex.Common.CollectionHelper.Min(invoiceCheckInSearch, record.dt);
                        invoiceCheckOutSearch = Norvedex.Common.CollectionHelper.Max(invoiceCheckOutSearch, record.dt);

                        LineItem lineItem = null;

                        string name = record.name;
                        if (Str.IsEmpty(name))
                        {
                            name = "(unnamed)";
                        }
                        // Hourly, extra and package lines, and any undefined type value, all
                        // become extra lines; undefined values are logged first.
                        switch (record.lineItemType)
                        {
                            default:
                            case AlririxLineItemType.Hourly:
                            case AlririxLineItemType.Extra:
                            case AlririxLineItemType.Package:
                                if (!Enum.IsDefined(typeof(AlririxLineItemType), record.lineItemType))
                                {
                                    Info("LineItemRecord {0} from Invoice {1} has and invalid Type, it is been corrected and changed to Extra",
                                        record.intId, record.invoiceIntId
                                        );
                                }
                                double extraId;
                                // An existing extra with the same name is reused. Otherwise a
                                // tax-free extra under the default extras revenue account is
                                // created and remembered by name for later invoices.
                                if (!_extraNameToDoubleId.TryGetValue(name, out extraId))
                                {
                                    var extra = Extra.New(_token);
                                    extra.CompanyID = _propertyCompany.ID;
                                    extra.RevenueAccountID = db._defaults.ExtrasRevenue.ID;
                                    extra.Description = extra.Name = name;
                                    extra.TaxPlanID = db._defaults.TaxFreePlan.ID;
                                    extra.Save();
                                    extraId = extra.ID;
                                    _extraNameToDoubleId[name] = extra.ID;
                                }
                                lineItem = o.ExtrasContainer.LineItems.AddNew(_token);
                                lineItem.ProductID = extraId;
                                lineItem.Type = LineItem.LineItemType.Extra;
                                break;

                            case AlririxLineItemType.CancellationFee:
                                // The cancellation fee line is created on its own rather than in a
                                // container, and it is passed to Cancel after the save. If an
                                // invoice has several fee lines, the last one is used.
                                lineItem = LineItem.New(_token);
                                lineItem.ProductID = db._defaults.CancellationFeeExtra.ID;
                                lineItem.Type = LineItem.LineItemType.Extra;
                                cancellationFeeLineItem = lineItem;
                                break;

                            case AlririxLineItemType.Lodging:
                                isAssociatedWithLineItems = true;

                                // A second lodging line for the same day and unit starts a new
                                // container, so overlapping stays in one unit become separate
                                // lodgings. The first line of each unit also opens a container,
                                // because container starts as null.
                                if (roomDTAssignmentToDate.ContainsKey(record.dt.Date))
                                {
                                    container = null;
                                }
                                roomDTAssignmentToDate[record.dt.Date] = true;

                                if (container == null)
                                {
                                    container = o.AddNewLodging();
                                    container.RateTypeID = rackRateRateType;
                                    container.SetLodgingDefaults(length);
                                    // Only the first lodging container of the invoice receives the
                                    // adult and child counts.
                                    if (isFirstLodgingContainer)
                                    {
                                        container.AdultCount = persons;
                                        container.ChildCount = children;
                                    }
                                    isFirstLodgingContainer = false;
                                }
                  
                                lineItem = container.LineItems.AddNew(_token);
                                lineItem.RateID = rackRateRateType;
                                // The unit ID must belong to a room that ImportUnits imported.
                                lineItem.ProductID = _roomIntToDouble[record.unitIntId];
                                lineItem.Type = LineItem.LineItemType.Room;
                                break;
                        }

                        lineItem.Name = lineItem.Description = name;
                        lineItem.Date = record.dt.Date;
                        lineItem.Quantity = record.quantity;
                        // The unit price is retail per unit, rounded to cents, with a quantity of
                        // 0 treated as 1. If unit price times quantity differs from the stored
                        // price, a fixed before-tax adjustment of price per unit is added. For
                        // example, retail 100, quantity 3 and price 90 give a unit price of 33.33;
                        // 99.99 differs from 90, so the adjustment is 30.
                        lineItem.UnitPrice = decimal.Round(record.retail / (record.quantity == 0 ? 1 : record.quantity), 2);

                        if ((lineItem.UnitPrice * lineItem.Quantity) != record.price)
                        {
                            lineItem.AdjustmentType = AmountType.FixedBeforeTax;
                            lineItem.AdjustmentValue = record.price / (record.quantity == 0 ? 1 : record.quantity);
                        }

                        // The breakdown starts from the tax-free plan and then receives each
                        // recorded tax for this line as a fixed amount, with the source tax ID
                        // mapped through the imported taxes.
                        TaxBreakdown breakdown = TaxBreakdown.New(
                            db._defaults.TaxFreePlan.ID,
                            db._defaults.TaxFreePlan.Name,
                            lineItem.Date,
                            o.IsTaxExempt);
                        foreach (LineItemTax tax in _taxAmountsByLineItem[record.intId])
                        {

                            double assignTaxId = _taxTypeAssignments[tax.taxId].ID;
                            TaxSummary taxSummary = new TaxSummary(assignTaxId, tax.amount, AmountType.FixedAdjust, TaxCalculation.PerRoomPerNight);
                            taxSummary.AmountCharged = tax.amount;
                            breakdown.Taxes.Add(taxSummary);
                        }
                        lineItem.TaxBreakdown = breakdown;
                    }
                }

                // Autocorrect for Checkin/checkout in lineitems.
                if (isCancelled || !isAssociatedWithLineItems)
                {
                    if (!o.CheckInDate.HasValue)
                    {
                        if (invoiceCheckInSearch == DateTime.MaxValue)
                        {
                            o.CheckInDate = writeInDate;
                        }
                        else
                        {
                            o.CheckInDate = invoiceCheckInSearch;
                        }
                    }

                    if (!isCancelled)
                    {
                        o.Type = Invoice.InvoiceType.RetailSale;
                    }

                    // Legacy
                    o.Notes = (o.Notes ?? "") + (String.IsNullOrEmpty(log) ? "" : "\n" + log);
                }

                // Emergency Correction of dates
                if (autocorrectInvoice)
                {
                    // This runs only for rows without a start date. With no lines, both dates
                    // become today. Otherwise check-in is the earliest line day and check-out is
                    // the day after the latest, so lines on days 3 and 5 give days 3 and 6.
                    if (invoiceCheckInSearch == DateTime.MaxValue || invoiceCheckOutSearch == DateTime.MinValue)
                    {
                        o.CheckInDate = DateTime.Now.Date;
                        o.CheckOutDate = DateTime.Now.Date;
                    }
                    else
                    {
                        o.CheckInDate = invoiceCheckInSearch.Date;
                        o.CheckOutDate = invoiceCheckOutSearch.AddDays(1).Date;
                    }
                }
                o.PrimaryContactID = o.PrimaryContactID;
                // Invalid invoices are logged by check-in date when one is set, or by source ID
                // otherwise, and every invoice is autocorrected.
                if (!o.IsValid)
                {
                    if (o.CheckInDate != null)
                    {
                        Info("Invoice on {0} is invalid.  Invoice was autocorrected and imported.  Diagnostics: {1}",
                            o.CheckInDate,
                            o.BrokenRulesString
                            );
                    }
                    else
                    {
                        Info("Invoice id {0} is invalid.  Invoice was autocorrected and imported.  Diagnostics: {1}",
                            reader["IId"],
                            o.BrokenRulesString
                            );
                    }
                }
                o.AutoCorrectRules();
                // The automatic sold activity is turned off so that the activity written next can
                // carry the recorded date, or the current time when there is no recorded date.
                o.InsertReservationSoldActivity = false;
                o = (Invoice)o.Save(writeInDate);
                Activity.Write(
                    null,
                    null,
                    Activity.ActivityEvent.ReservationSold,
                    _systemUser.ID,
                    _token,
                    o.ID,
                    typeof(Invoice),
                    writeInDate.HasValue ? writeInDate.Value : DateTime.Now
                    );

                // Process
                if (o.Type == Invoice.InvoiceType.Reservation)
                {
                    // Only reservations get their status replayed. Cancelled ones are cancelled
                    // with the fee line found above, which is null when there was none. Others
                    // whose check-out is today or earlier are checked in, and then checked out
                    // when the source CheckIn flag is false.
                    if (isCancelled)
                    {
                        o = o.Cancel(cancellationFeeLineItem);
                    }
                    else
                    {
                        if (o.CheckOutDate.Value.Date <= DateTime.Now.Date)
                        {
                            o = o.CheckIn();
                            if (checkedIn == false)
                            {
                                o = o.CheckOut();
                            }
                        }
                    }
                }

                CounterUpdateStatistics();
                _progressReport.Tick();
            }
        }

        /// <summary>
        /// Loads invoice lines and their taxes into the in-memory maps that ImportInvoices uses;
        /// nothing is saved here. Each line is cleaned before it is stored under its invoice and
        /// unit.
        /// </summary>
        public void ImportInvoiceLines(MellerixDatabase db)
        {
            _progressReport.AddRecord("Loading Invoice Lines", db.InvoiceLines.RowCount);
            IDataReader reader = db.InvoiceLines.Reader;
            while (reader.Read())
            {
                // Load all lineitems
                LineItemRecord r;
                r.intId = (int)reader["LId"];
                // IType values follow AlririxLineItemType. Values outside the enum are kept here and
                // handled when invoices are built.
                r.lineItemType = (MellerixImporter.AlririxLineItemType)(int)reader["IType"];
                // Lines without a date are skipped and never reach their invoice, even though LId
                // and IType were already read into the record.
                var potentialDate = reader["D"] as DateTime?;
                if(!potentialDate.HasValue)
                {
                    continue;
                }
                r.dt = potentialDate.Value;
                r.name = reader["description"] as string;
                r.retail = (decimal)reader["retail"];
                // Quantity is stored as a double and is converted to decimal.
                r.quantity = (decimal)((double)reader["quantity"]);
                r.price = (decimal)reader["price"];
                r.invoiceIntId = (int)reader["IId"];
                r.unitIntId = (int)reader["Unit"];

                #region Sanity check
                // These dates may be outside range.  We will be a little sanitary here.
                if (r.dt < ImporterBase.minDate)
                {
                    Info("Line item with date {0} is earlier than the acceptable minimum.  Date set to {1}.",
                        r.dt,
                        ImporterBase.minDate
                        );
                    r.dt = ImporterBase.minDate;
                }
                else if (r.dt > ImporterBase.maxDate)
                {
                    Info("Line item with date {0} is later than the acceptable maximum.  Date set to {1}.",
                        r.dt,
                        ImporterBase.maxDate
                        );
                    r.dt = ImporterBase.maxDate;
                }

                // A lodging line with unit 0 has no room to book, so it is reclassified as an
                // extra and then handled by name like other extras.
                if (r.lineItemType == AlririxLineItemType.Lodging && r.unitIntId == 0)
                {
                    Info("Invalid line item (lodging with invalid unit assignment) has been changed to an extra");
                    r.lineItemType = AlririxLineItemType.Extra;
                }
                #endregion Sanity check

                // Grouping by unit ID lets ImportInvoices build lodging containers unit by unit.
                _lineItemRecordsByInvoice[r.invoiceIntId].Add(r.unitIntId, r);
                _progressReport.Tick();
            }

            _progressReport.AddRecord("Loading tax records", db.InvoiceLineTaxes.RowCount);
            reader = db.InvoiceLineTaxes.Reader;
            while (reader.Read())
            {
                LineItemTax lit;
                object idObject = reader["LId"];
                // Tax rows without a line ID are skipped and do not advance the progress report.
                if (idObject != null && idObject != DBNull.Value)
                {
                    lit.lineItemIntId = (int)idObject;
                    lit.taxId = (int)reader["TaxId"];
                    lit.amount = (decimal)reader["Value"];
                    _taxAmountsByLineItem[lit.lineItemIntId].Add(lit);	// we use lists because an index may have multiple values
                    _progressReport.Tick();
                }
            }
        }

        /// <summary>
        /// Contact dates.
        /// </summary>
        /// <param name="db">Db.</param>
        public void ImportContactDates(MellerixDatabase db)
        {
            // Correspondence rows are held in memory, keyed by contact ID, until ImportContacts
            // turns them into activities.
            IDataReader reader = db.ContactDates.Reader;
            _progressReport.AddRecord("Importing Correspondence", db.ContactDates.RowCount);
            while (reader.Read())
            {
                AlririxContactDate date;
                const string contactTypeFormatStr = "Unexpected ContactDate type: {0}";
                // A null type counts as Other, and both "Phone" and "Phone Call" map to Phone. Any
                // other type throws ImportContactDateTypeException, which leaves the loop with the
                // remaining rows unread.
                switch(reader["Type"] as string ?? "Other")
                {                    
                    case "Letter": date.activityEvent = Activity.ActivityEvent.Letter; break;
                    case "Email": date.activityEvent = Activity.ActivityEvent.Email; break;
                    case "Fax": date.activityEvent = Activity.ActivityEvent.Fax; break;
                    case "Phone": date.activityEvent = Activity.ActivityEvent.Phone; break;
                    case "Phone Call": date.activityEvent = Activity.ActivityEvent.Phone; break;
                    case "Other": date.activityEvent = Activity.ActivityEvent.Other; break;
                    
                    default:
                        var type = reader["Type"] as string;
                        throw new ImportContactDateTypeException(contactTypeFormatStr, type ?? "<null>"); 
                }

                
                date.name = reader["Description"] as string;
                // Initials, when present, are added in front of the description, as in "(XY)
                // Follow-up".
                if (reader["Initials"] is string)
                {
                    date.name = String.Format("({0}) {1}", reader["Initials"] as string, date.name);
                }
                date.notes = reader["Notes"] as string;
                // The duration is always appended on its own line. Notes "Called back" with
                // duration 15 become "Called back", a line break, and "(Duration: 15)", while null
                // notes give just "(Duration: 15)".
                date.notes = (date.notes == null ? "" : date.notes + "\r\n") + "(Duration: " + ((int)reader["Duration"]).ToString() + ")";
                date.timestamp = ((DateTime)reader["D"]);

                _alririxContactDates.Add(((int)reader["CId"]), date);
                _progressReport.Tick();
            }
        }

        /// <summary>
        /// Creates one user per source contact. It fills the name, address, phones, marketing
        /// permission, source, interests, occasions, custom fields, notes, type and correspondence,
        /// then saves the user with the source creation date. ImportEnums and ImportContactDates
        /// must run before it, and invoices and certificates depend on the maps it fills.
        /// </summary>
        public void ImportContacts(MellerixDatabase db)
        {
            IDataReader reader = db.Contacts.Reader;
            _progressReport.AddRecord("Importing Contacts", db.Contacts.RowCount);

            ResetCounterUpdateStatistics(512);
            while (reader.Read())
            {
                int inputID = (int)reader["cid"];

                // Extract
                User person = User.New(_token);
                // Ids are mapped before saving. A contact whose save fails below is taken out of
                // both lookups again.
                _userIntToDouble[inputID] = person.ID;
                _userLookup[person.ID] = person;

                DateTime? created = reader["CreationDate"] as DateTime?;
                person.Prefix = ImporterBase.CleanString(reader["title"] as string);
                person.FirstName = ImporterBase.CleanString(reader["first"] as string);
                person.LastName = (ImporterBase.CleanString(reader["last"] as string) ?? "");

                // OtherNames
                string otherLast = ImporterBase.CleanString(reader["last2"] as string);
                string otherFirst = ImporterBase.CleanString(reader["first2"] as string);

                // Contact basic info
                person.CompanyName = ImporterBase.CleanString(reader["businessname"] as string);

                // Location
                person.AddressStreet1 = ImporterBase.CleanString(reader["address1"] as string);
                person.AddressStreet2 = ImporterBase.CleanString(reader["address2"] as string);
                person.AddressCity = ImporterBase.CleanString(reader["city"] as string);

                string rawCountry = ImporterBase.CleanString(reader["country"] as string);
                // An unrecognised country, including an empty one, falls back to USA. The state is
                // then matched by abbreviation, then by name within that country, and is stored as
                // the raw text when neither matches.
                Geopoli.Country busCountry = Geopoli.FindCountryByName(rawCountry ?? "");
                if (string.IsNullOrEmpty(busCountry.Name))
                {
                    busCountry = Geopoli.Countries["USA"];
                }
                person.AddressCountry = busCountry.Name;

                string rawState = ImporterBase.CleanString(reader["state"] as string);
                Geopoli.State busState = Geopoli.FindStateByAbbreviation(
                    busCountry.Name,
                    rawState ?? "");
                if (busState == null)
                {
                    busState = Geopoli.FindStateByName(busCountry.Name, rawState ?? "");
                }
                person.AddressState = busState != null ? busState.Name : rawState;

                person.AddressZip = ImporterBase.CleanString(reader["zip"] as string);

                // Contact info
                person.Phone1 = ImporterBase.CleanString(reader["phonework"] as string);
                person.Phone2 = ImporterBase.CleanString(reader["phonehome"] as string);
                person.Fax = ImporterBase.CleanString(reader["Phonefax"] as string);
                person.Email1 = ImporterBase.CleanString(reader["email"] as string);

                // Marketting
                bool? eMail = reader["emailpermission"] as bool?;
                bool? postalmail = reader["mailpermission"] as bool?;
                // Marketing permission needs both email and postal permission to be true; a null
                // flag counts as no.
                person.MarketingPermission = (eMail == true && postalmail == true);

                // Other data
                person.OtherNames = otherFirst;
                // Other names join first2 and last2, with a space only when both are present.
                if (!string.IsNullOrEmpty(otherLast))
                {
                    if (!string.IsNullOrEmpty(otherFirst))
                    {
                        person.OtherNames += " ";
                    }
                    person.OtherNames += otherLast;
                }

                // Source
                int sourceIndex = 0;
                // A Source value that cannot be read as an int is treated as 0, meaning no source.
                // An unmapped source ID is dropped without a log entry.
                try { sourceIndex = (int)reader["Source"]; } catch (Exception) { sourceIndex = 0; }
                if (sourceIndex != 0)
                {
                    string sourceToUse;
                    _sourceAssignments.TryGetValue(sourceIndex, out sourceToUse);
                    if (sourceToUse != null)
                    {
                        person.Source = sourceToUse;
                    }
                }

                // Interests
                List<string> interests = new List<string>();
                // The four interest columns are read one at a time, each inside its own try, so
                // one unreadable column does not lose the others. A value of 0 means unset, and
                // unknown IDs are logged.
                string[] interestIds = { "I1", "I2", "I3", "I4" };
                for (int interestIndex = 0; interestIndex < interestIds.Length; interestIndex++)
                {
                    string interestKey = interestIds[interestIndex];
                    try
                    {
                        int interestIdValue = (int)reader[interestKey];
                        if (interestIdValue != 0)
                        {
                            string interestName = null;
                            _interestAssignments.TryGetValue(interestIdValue, out interestName);
                            if (interestName != null)
                            {
                                interests.Add(interestName);
                            }
                            else
                            {
                                Info("Unknown interest ID {0}", interestIdValue);
                            }
                        }
                    }
                    catch(Exception e)
                    {
                        Info("Error importing contact interest. Diagnostics: {0}", e);
                    }
                }

                person.Interests = interests;

                // Occasions
                for (int occasionNumber = 1; occasionNumber <= 4; occasionNumber++)
                {
                    string currentDateKey = "D" + occasionNumber.ToString();
                    string currentOccasionTypeKey = "E" + occasionNumber.ToString();
                    DateTime? receivedDateTime = reader[currentDateKey] as DateTime?;

                    if (receivedDateTime != null)
                    {
                        int? occasionIDReceived = reader[currentOccasionTypeKey] as int?;
                        if (occasionIDReceived != null && _occasionAssignments.ContainsKey(occasionIDReceived.Value))
                        {
                            if (string.IsNullOrEmpty(_occasionAssignments[occasionIDReceived.Value]))
                            {
                                Info("Not linking empty occasion ID {0} to user", occasionIDReceived.Value);
                            }
                            else
                            {
                                Occasion occasion = person.Occasions.AddNew(_token, person.ID);
                                occasion.Name = _occasionAssignments[occasionIDReceived.Value];
                                occasion.DateTimeValue = receivedDateTime.Value.Date;
                            }
                        }
                        else
                        {
                            Info("Unknown occasion ID {0}", occasionIDReceived);
                        }
                    }
                }

                // Custom Fields
                // boolean
                List<bool> bools = new List<bool>();
                // Contacts use six booleans (CB1 to CB6) but only four text fields (C1 to C4),
                // matching the six and four user definitions that ImportEnums creates.
                for (int index = 1; index <= 6; index++)
                {
                    bools.Add((bool)reader["CB" + index.ToString()]);
                }
                person.CustomBooleans = bools;

                // text
                List<string> fields = new List<string>();
                for (int index = 1; index <= 4; index++)
                {
                    fields.Add(ImporterBase.CleanString(reader["C" + index.ToString()] as string));
                }
                person.CustomFields = fields;
                // note1 and note2 are joined with a line break, and a missing note becomes empty.
                person.Notes = string.Format("{0}\r\n{1}", ImporterBase.CleanString(reader["note1"] as string ?? ""),
                    ImporterBase.CleanString(reader["note2"] as string ?? ""));

                // Important classification
                int? categoryValue = reader["category"] as int? ?? 0;
                // Category 0, 1 or 2, or a null value, maps to Guest; 3 maps to Business and 5 to
                // Vendor. Any other value, such as 4, maps to Other.
                switch (categoryValue)
                {
                    case 0:
                    case 1:
                    case 2: person.Type = UserType.Guest; break;
                    case 3: person.Type = UserType.Business; break;
                    case 5: person.Type = UserType.Vendor; break;
                    default: person.Type = UserType.Other; break;
                }

                // See if any correspondence exists:
                foreach (AlririxContactDate corespondanceContact in _alririxContactDates[inputID])
                {
                    Activity activity = person.Correspondence.AddNew(_token);
                    activity.Name = corespondanceContact.name;
                    activity.Event = corespondanceContact.activityEvent;
                    activity.Notes = corespondanceContact.notes;
                    activity.EventDate = corespondanceContact.timestamp;
                    activity.ReferenceTableName = "Users";
                    activity.ReferenceID = person.ID;
                    activity.UserID = _systemUser.ID;
                }

                // validate
                if (!person.IsValid)
                {
                    Info("Person '{0}' is invalid.  Person was autocorrected and imported.  Diagnostics: {1}",
                        person.FullName,
                        person.BrokenRulesString
                        );
                }
                person.AutoCorrectRules();

                // Some contacts cannot be saved due to the number of characters entered, namely City.
                // Try/Catch is safer.
                person.SupressIsValid();

                // The save is stamped with the source creation date. Once a failed contact is
                // removed from the maps, later imports treat its source ID as an unknown contact.
                try
                {
                    person.Save(created);
                }
                catch (Exception e)
                {
                    Info("Unknown error importing person. Diagnostics: {0}", e);
                    _userIntToDouble.Remove(inputID);
                    _userLookup.Remove(person.ID);
                }
                CounterUpdateStatistics();
                _progressReport.Tick();
            }
        }

        //
        // Private Hlps
        //

        //rezofile cc numbers are decrypted with this function.
        private string DecodeCCN(string hex, string pDataBaseFilename)
        {
            // Returns null for missing ciphertext or for any length other than 64 hex characters
            // (32 bytes, or two 16-byte cipher blocks). Otherwise it returns the recovered digits,
            // which are empty when neither decoder produced a usable number.
            Log.DebugFormat("og hex for {0}",
                pDataBaseFilename);

            if (hex == null)
            {
                return null;
            }
            if (hex.Length != 64)
            {
                return null;
            }

            string clear = HackToGetCreditCardNumber(hex);

            Log.DebugFormat("undone {0} digits", clear.Length);
            return clear;
        }

        //In order to decode each CCN to a modern 16-digit number, we try two different algorithms
        //Until one works, this has to do with the age of the rezopms database.
        private String HackToGetCreditCardNumber(String pHex)
        {
            // Both decoders run on every input, and each result is cut down to its leading digits.
            // The pre-2006 result is used when it has more than ten digits. Otherwise the 2006
            // result is used if it passes the same test, and an empty string is returned when
            // neither passes.
            String pre2006Digits = GetAllLeadingNumbers(DecodeCCNPre2006(pHex));
            String post2006Digits = GetAllLeadingNumbers(DecodeCCN2006(pHex));

            if (Str.IsInt(pre2006Digits) && pre2006Digits.Length > 10)
            {
                Log.DebugFormat("CC2004");
                return pre2006Digits;
            }

            if (Str.IsInt(post2006Digits) && post2006Digits.Length > 10)
            {
                Log.DebugFormat("CC2006");
                return post2006Digits;
            }

            Log.DebugFormat("CCNOMATCH");
            return String.Empty;
        }

        private String GetAllLeadingNumbers(String pString)
        {
            String returnString = String.Empty;

            // Copies characters up to the first one that Str.IsInt rejects, so "12ab34" yields
            // "12" and a string that starts with a non-digit yields an empty string.
            for (int i = 0; i < pString.Length; i++)
            {
                if (!Str.IsInt(pString[i].ToString()))
                    break;
                else
                    returnString += pString[i];
            }

            Log.DebugFormat("GetAllLeadingNumbers is returning {0} digits from {1} characters",
                returnString.Length,
                pString.Length);


            return returnString;
        }

        // Our way
        private string DecodeCCNPre2006(string hex)
        {
            // The hex text is turned into bytes. A Twofish decryptor in CBC mode is built from the
            // key and IV arrays and applied to each whole 16-byte block in turn, so any trailing
            // partial block stays zero in dest. The plain bytes are read as ASCII, cleaned with
            // Str.RemoveNonEnglishCharacters, and stripped of hyphens.
            byte[] raw = Str.HexStringToBytes(hex);
            byte[] dest = new byte[raw.Length];

            TwoFishCrypto.Twofish twofish = new TwoFishCrypto.Twofish();
            twofish.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform iwc;

            // key placeholder
            byte[] key = new byte[] {
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, };
            byte[] IV = new byte[16];
            iwc = twofish.CreateDecryptor(key, IV);

            // raw.Length >> 4 counts the whole blocks, and Segment << 4 is each block's byte
            // offset: 32 bytes give blocks at offsets 0 and 16.
            for (int Segment = 0; Segment < (raw.Length >> 4); Segment++)
            {
                iwc.TransformBlock(raw, Segment << 4, 16, dest, Segment << 4);
            }

            return Str.RemoveNonEnglishCharacters(System.Text.Encoding.ASCII.GetString(dest)).Replace("-", "");
        }

        // 2006 mellerix
        private string DecodeCCN2006(string hex)
        {
            // Repeats the steps of DecodeCCNPre2006 with its own key array;
            // HackToGetCreditCardNumber compares the results of both.
            byte[] raw = Str.HexStringToBytes(hex);
            byte[] dest = new byte[raw.Length];

            TwoFishCrypto.Twofish twofish = new TwoFishCrypto.Twofish();
            twofish.Mode = System.Security.Cryptography.CipherMode.CBC;
            System.Security.Cryptography.ICryptoTransform iwc;

            // key placeholder (2006)
            byte[] key = new byte[] {
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
										0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, };

            byte[] IV = new byte[16];
            iwc = twofish.CreateDecryptor(key, IV);

            for (int Segment = 0; Segment < (raw.Length >> 4); Segment++)
            {
                iwc.TransformBlock(raw, Segment << 4, 16, dest, Segment << 4);
            }

            return Str.RemoveNonEnglishCharacters(System.Text.Encoding.ASCII.GetString(dest)).Replace("-", "");
        }

        #region AlririxFlags
        /// <summary>
        /// Bit flags for the PackageItems day columns. ImportPackages ORs them into a value from 0
        /// to 15 and switches on that value.
        /// </summary>
        [Flags]
        enum AlririxChargeFlags : int
        {
            Never = 0,
            OneTime = 0x01,
            AddDay = 0x02,
            LastDay = 0x04,
            FirstDay = 0x08,
        }
        #endregion AlririxFlags

        #region Import-Process
        // Process lineitems in Invoices - Difficult operation
        struct LineItemRecord
        {
            /// <summary>
            /// Holds one source invoice line as loaded by ImportInvoiceLines. intId keys the line's
            /// taxes, while invoiceIntId and unitIntId decide where ImportInvoices places the line.
            /// </summary>
            public int intId;
            public AlririxLineItemType lineItemType;
            public DateTime dt;
            public string name;
            public decimal retail; // all before-tax
            public decimal quantity;
            /// <summary>
            /// price is the line total actually charged. ImportInvoices compares it with the
            /// rounded unit price times quantity to decide whether an adjustment is needed.
            /// </summary>
            public decimal price;
            public int invoiceIntId;
            public int unitIntId;
        }

        // Taxamounts
        struct LineItemTax
        {
            /// <summary>
            /// Holds one tax amount on a source line, kept as a fixed value rather than a rate.
            /// </summary>
            public int lineItemIntId;
            public int taxId;
            public decimal amount;
        }

        struct AlririxContactDate
        {
            /// <summary>
            /// activityEvent is the mapped correspondence type, and timestamp becomes the
            /// activity's event date.
            /// </summary>
            public Norvedex.Pms.Business.Activity.ActivityEvent activityEvent;
            public string name;
            public string notes;
            public DateTime timestamp;
        }

        struct CertificateAndSalePrice
        {
            /// <summary>
            /// Pairs a sold certificate with its sale price. It is held in the sale-date index so a
            /// payment of the same value on the same day can be matched to it.
            /// </summary>
            public GiftCertificateAccount gca;
            public decimal salePrice;

            public CertificateAndSalePrice(GiftCertificateAccount gca, decimal salePrice)
            {
                this.gca = gca;
                this.salePrice = salePrice;
            }
        }

        struct PaySplit
        {
            /// <summary>
            /// Holds one share of a source payment: value is posted to the invoice named by
            /// invoiceId. Payments with more than one share go through a prepaid account.
            /// </summary>
            public int payID;
            public int paySplitId;
            public int invoiceId;
            public decimal value;

            public PaySplit(int payID, int paySplitId, int invoiceId, decimal value)
            {
                this.payID = payID;
                this.paySplitId = paySplitId;
                this.invoiceId = invoiceId;
                this.value = value;
            }
        }

        enum AlririxLineItemType : int
        {
            /// <summary>
            /// These numeric values match the source IType column. ImportInvoices treats values
            /// outside this set as extras.
            /// </summary>
            Lodging = 0,
            Hourly = 1,
            Extra = 2,
            Package = 3,
            CancellationFee = 4
        }
        #endregion Import-Process
    } // MellerixImporter class
} // namespace Norvedex.Pms.Business
