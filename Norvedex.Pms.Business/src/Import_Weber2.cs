/*
 * Imports one property's data from a Webervations database and a bookings XML feed into the PMS
 * business objects. GetMemberName is what sets the member ID that the member-scoped queries embed,
 * and PopulateRoomTypes and PopulateRooms then fill the shared scan info that ImportRooms reads.
 * BeginImportProcess runs the remaining steps in a fixed order, and the dictionaries filled along
 * the way map Weber integer IDs to newly saved objects so later steps can link to them: taxes to
 * tax plans and extras, extras to packages, rooms to reservations and out-of-service ranges.
 * Reservations come from the feed, with one invoice, guest and set of payments per reservation
 * node, and a failure in one reservation is logged while the loop moves on to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Common.Geopoli;
using Norvedex.Common.Xml;
using Norvedex.Pms.ImmediateJobs;
using Company = Norvedex.Pms.Business.Company;
using Environment = System.Environment;
using Log = Norvedex.Common.Log;

namespace Norvedex.Pms.Business
{
    [Serializable]
    internal class Import_Weber2 : ImporterBase
    {
        #region Constructor

        public Import_Weber2(SubState state, ProgressReport progressReport, InitProcess initProcess) : base(state, progressReport, initProcess) { }
        #endregion

        #region Utilities

        /// <summary>
        /// Holds the class name, obtained once through reflection; ParseRates pushes it as its log
        /// context.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
        private string _weber2ConnectionString;
        private string _memberID = "";
        /// <summary>
        /// Created on first use by WeberInstance and reused for every later query of this importer.
        /// </summary>
        private DbInstance _weberInstance;
        private RevenueAccount _raExtras;
        /// <summary>
        /// Maps each Weber room ID to the ID of the Room created for it in ImportRooms.
        /// GenerateRoomLineItems and ImportOutOfService look up the new unit here, and a Weber room
        /// missing from this map is either resolved by name or skipped.
        /// </summary>
        private readonly Dictionary<int, double> _unitsIntToDouble = new Dictionary<int, double>();
        /// <summary>
        /// Maps each Weber room ID to its imported room name, so GenerateRoomLineItems can match a
        /// feed room by name when its ID is not in _unitsIntToDouble.
        /// </summary>
        private readonly Dictionary<int, string> _unitsIntToString = new Dictionary<int, string>();
        private TaxPlan _taxPlan;
        /// <summary>
        /// Amenity ID to name table, loaded lazily by the Amenities property; it stays null until
        /// the first read.
        /// </summary>
        private Dictionary<int, string> _amenities;

        #endregion
        /// <summary>
        /// Set by ImportPropertyInformation from the saved company. ImportRooms assigns it to each
        /// room and GeneratePaymentsTrans reads its encryption key, so property information has to
        /// be imported before both.
        /// </summary>
        private Company _company;


        #region Properties

        public string Weber2Connection
        {
            get { return _weber2ConnectionString; }
            set { _weber2ConnectionString = value; }
        }

        public bool HasConnectionString
        {
            // Only null counts as missing; an empty string passes this check.
            get { return (_weber2ConnectionString != null); }
        }

        protected DbInstance WeberInstance
        {
            get
            {
                // Opens lazily with read-uncommitted isolation requested, and the instance is then
                // cached for all later queries. Without a connection string, the first query of
                // any step throws here.
                if (_weberInstance == null)
                {
                    if (HasConnectionString)
                    {
                        _weberInstance = DbInstance.FromConnectionString(_weber2ConnectionString, true, IsolationLevel.ReadUncommitted);
                    }
                    else
                    {
                        throw new Exception("Invalid Connection string to connect to webervations DB");
                    }
                }
                return _weberInstance;
            }
        }

        public bool IsSelected { get; set; }
        #endregion

        #region Interface

        /// <summary>
        /// Looks up the member's display name and, on success, stores memberID for the later
        /// queries. Returns null when there is no connection string, when the ID is not a whole
        /// number, when no name comes back, or when the query throws. error is set only for the bad
        /// number and the exception, so a caller can get null with error left untouched.
        /// </summary>
        public string GetMemberName(string memberID, ref string error)
        {
            if (HasConnectionString)
            {
                try
                {
                    long parsedMemberId;
                    // The ID is parsed to a long before it goes into the SQL text. For example
                    // "12a" fails TryParse and returns "Invalid member ID" without querying.
                    if (!long.TryParse(memberID, out parsedMemberId))
                    {
                        error = "Invalid member ID";
                        return null;
                    }
                    string selectString = "select Member from Webervations.Members where MemberID = " + parsedMemberId;
                    string retVal = WeberInstance.SelectString(selectString);
                    if (!String.IsNullOrEmpty(retVal))
                    {
                        // The string is stored as given, so a value that TryParse accepts with
                        // surrounding spaces, such as " 42", is embedded with those spaces in
                        // later queries.
                        _memberID = memberID;
                        return retVal;
                    }
                }
                catch (Exception exc)
                {
                    error = exc.Message;
                }
            }

            return null;
        }
        
        //This is used on the Step by step to find all room Webervations
        public void PopulateRooms()
        {

            // nvl supplies 1 for a missing capacity, 0 for a missing room type and a single space
            // for missing amenities, so GetInt32 and GetString at those positions do not meet
            // nulls.
            string selectString = string.Format("select ROOMID,ROOMNAME, nvl(MAXIMUM,1), SHORTNAME, nvl(ROOMTYPEID,0), SHORTDESC, nvl(Amenities,' ') from webervations.ROOMS where MemberID={0}", _memberID);

            // Reuses the existing scan info so room types found by PopulateRoomTypes survive. The
            // room collection itself is always replaced, so running this twice does not duplicate
            // rooms.
            InitProcess.ScanInfo scanInfo = _initProcess.GetScanInfo() ?? new InitProcess.ScanInfo();
            scanInfo.Rooms = new InitProcess.ScannedRoomCollection();

            InitProcess.ScannedRoomTypeCollection roomTypes = scanInfo.RoomTypes;

            using (IDataReader reader = WeberInstance.ExecuteReader(selectString))
            {
                while (reader.Read())
                {
                    int ID = reader.GetInt32(0);
                    string Name = reader.GetString(1);
                    int maxCapacity = reader.GetInt32(2);
                    string Abbrev = (reader.IsDBNull(3) ? null : reader.GetString(3));
                    int RoomTypeID = reader.GetInt32(4);
                    string Desc = (reader.IsDBNull(5) ? null : reader.GetString(5));
                    string Amenities = (reader.IsDBNull(6) ? null : reader.GetString(6));
                    if (!string.IsNullOrEmpty(Amenities))
                    {
                        // Removes every 'x' from the amenity list; for example "x3,x12" becomes
                        // "3,12", which ImportRooms later splits on commas and looks up in
                        // Amenities.
                        Amenities = Amenities.Replace("x", "");
                    }

                    var room = new InitProcess.ScannedRoom()
                    {
                        ID=ID,
                        Name=Name,
                        Abbrev=Abbrev,
                        Description=Desc,
                        MaxCapacity=maxCapacity,
                        Amenitities =Amenities
                    };
                    // A room is pre-assigned to its Weber room type only outside scenario 1 and
                    // only when that type was scanned; otherwise AssignedToRoomType keeps whatever
                    // the new ScannedRoom holds.
                    if (_initProcess.Scenario != 1 && roomTypes != null && roomTypes.ContainsKey(RoomTypeID))
                    {
                        room.AssignedToRoomType = RoomTypeID;
                    }
                    // Add, keyed by room ID, throws if the query returns the same ROOMID twice.
                    scanInfo.Rooms.Add(ID, room);
                }
            }
            _initProcess.SetScanInfo(scanInfo);
        }

        //This is used on the Step by step to find all room Type in Webervations
        public void PopulateRoomTypes()
        {
            // Collects the distinct room type IDs used by this member's rooms into an SQL list.
            // For IDs 4 and 9 the builder goes from "(" to "(4,9,", and after the trailing comma
            // is removed it becomes "(4,9)".
            StringBuilder strTypesIDs = new StringBuilder("(");

            string selectString = string.Format("select distinct(RoomTypeID) from webervations.Rooms where MemberID={0}", _memberID);

            using (IDataReader reader = WeberInstance.ExecuteReader(selectString))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    strTypesIDs.Append(id.ToString() + ',');
                }
            }
            // A length of 1 means only "(" was written, so with no rooms the second query is
            // skipped and the scan info is left as it was.
            if (strTypesIDs.Length > 1)
            {
                strTypesIDs.Remove(strTypesIDs.Length - 1, 1);
                strTypesIDs.Append(")");
                selectString = string.Format("select ID,Name from WEBERVATIONS.ROOMTYPES where ID in {0}", strTypesIDs);
                // As in PopulateRooms, existing scan info is reused so scanned rooms are kept,
                // while the room type collection is replaced.
                var scanInfo = _initProcess.GetScanInfo() ?? new InitProcess.ScanInfo();
                scanInfo.RoomTypes=new InitProcess.ScannedRoomTypeCollection();

                using (IDataReader reader = WeberInstance.ExecuteReader(selectString))
                {
                    while (reader.Read())
                    {
                        int ID = reader.GetInt32(0);
                        string Name = reader.GetString(1);
                        scanInfo.RoomTypes.Add(ID, new InitProcess.ScannedRoomType()
                        {
                            ID = ID,
                            Name = Name
                        });
                    }
                }
                _initProcess.SetScanInfo(scanInfo);
            }

        }
        /// <summary>
        /// Runs the full import, and the step order carries data between steps.
        /// ImportPropertyInformation sets the company used by rooms and card payments. ImportTaxes
        /// fills the tax maps read by extras, rooms and reservations. ImportExtras fills the extra
        /// map read by packages. ImportRooms fills the unit maps read by reservations and
        /// out-of-service. The progress report is marked succeeded only if no step throws.
        /// </summary>
        public void BeginImportProcess()
        {
            // ri is used here only to report the no-bookings message.
            var ri = new MellerixImporter(_subState, _progressReport, _initProcess);
            DateTime? earliestDate = null;
            DateTime? lastDate = null;
            try
            {
                // The matrix range runs from the earliest booking date of this member to two
                // months past the latest one; with bookings from day E to day L it becomes E
                // through L plus two months.
                string bookingInfo = string.Format("select MIN(RDate) from WEBERVATIONS.BOOKINGS WHERE MemberID = {0}", _memberID);
                earliestDate = WeberInstance.SelectDateTime(bookingInfo);
                bookingInfo = string.Format("select MAX(RDate) from WEBERVATIONS.BOOKINGS WHERE MemberID = {0}", _memberID);
                lastDate = WeberInstance.SelectDateTime(bookingInfo);

                // When both queries return null, no range is set on this path; only an exception
                // leads to the one-month fallback below.
                if (earliestDate != null && lastDate != null)
                {
                    SetMinMaxMatrixDate(_token, ((DateTime)earliestDate).Date, (((DateTime)lastDate)).AddMonths(2).Date);
                }
                else if (earliestDate != null)
                {
                    SetMinMaxMatrixDate(_token, ((DateTime)earliestDate).Date, DateTime.Now.AddMonths(2).Date);
                }
            }
            catch (Exception)
            {
                // If the first query succeeded before the failure, its date is kept and the range
                // ends two months from today. Otherwise the range runs from one month back to two
                // months ahead of today.
                if (earliestDate != null)
                {
                    SetMinMaxMatrixDate(_token, ((DateTime)earliestDate).Date, DateTime.Now.AddMonths(2).Date);
                }
                else
                {
                    ri.Info("This database has no invoice information. Assuming 1 month historical data.");
                    SetMinMaxMatrixDate(_token, DateTime.Now.AddMonths(-1).Date, DateTime.Now.AddMonths(2).Date);
                }
            }
            ImportPropertyInformation();
            ImportTaxes();
            ImportFields();
            // The lodging revenue account is filled from the special-entity setting when it is
            // unset, before ImportDiscounts assigns it to each discount; a missing setting leaves
            // it null.
            if (_raLodging == null)
            {
                var Acct = SpecialEntities.LodgingRevenueAccount.Get(_token);
                if (Acct != null)
                {
                    _raLodging = RevenueAccount.Get((double)Acct);
                }
            }
            // CreateRoomTypes runs before ImportRooms, which reads _ptLookup when rooms are
            // attached to room types.
            CreateRoomTypes();

            ImportRooms();
            ImportExtras();
            ImportPackages();
            ImportDiscounts();

            ImportReservations();
            
            ImportOutOfService();
            
            _progressReport.SetStatus(ProgressReport.Status.Succeeded);
        }
        
        /// <summary>
        /// Creates one Room per scanned room and records the Weber-to-new ID maps. In scenario 1,
        /// each room also becomes its own product type with a rack base rate read from Weber. In
        /// other scenarios, rooms are attached to existing product types whose rack base rates are
        /// first set to 999 per night with a 365-night minimum stay. scanInfo from PopulateRooms
        /// has to exist, because its Rooms count is read right away.
        /// </summary>
        private void ImportRooms()
        {
            var scanInfo = _initProcess.GetScanInfo();

            _progressReport.AddRecord("Importing Units", scanInfo.Rooms.Count);

            int taxIdCount;
            var taxIdCounts = new Dictionary<int, int>();
            var dictWeberRates = new Dictionary<int, RateInfo>();
            // A nullable rack rate setting; each .Value below throws InvalidOperationException if
            // it is not configured.
            double? RackRateID = SpecialEntities.RackRate.Get(_token);

            if (_initProcess.Scenario == 1)
            {
                // Reads each room's rack prices for the rate period that covers the current
                // database date. nvl turns a missing plan or period into 999 for both prices, a
                // missing occupancy rule into a one-night minimum stay, and no tax into 0.
                string ListRates = string.Format(
                    @"select roomid, nvl(rateperiods.mon,999) weekRate,nvl(rateperiods.sat,999) weekendRate,nvl(occrules.mon,1) Minstay, nvl(TAXID,0) from WEBERVATIONS.rooms
                                                left join WEBERVATIONS.rateplans on rateplans.rateclass_id=rooms.rateclassid and rateplan='Rack'
                                                left join WEBERVATIONS.rateperiods on (rateperiods.rateclass_id=rooms.rateclassid and rateperiods.rateplan_id=rateplans.id) and  (sysdate between bdate and edate)
                                                left join WEBERVATIONS.occrules on occrules.id=rateperiods.occrule_id
                                                where WEBERVATIONS.rooms.memberid = {0}", _memberID);

                using (IDataReader rateRead = WeberInstance.ExecuteReader(ListRates))
                {
                    while (rateRead.Read())
                    {
                        //the room ID
                        var rateInfo = new RateInfo();
                        rateInfo.id = rateRead.GetInt32(0);
                        rateInfo.weekRate = rateRead.GetDecimal(1);
                        rateInfo.weekendRate = rateRead.GetDecimal(2);
                        rateInfo.minStay = rateRead.GetInt32(3);

                        // Counts how many rooms use each nonzero tax ID; for example tax 3 on two
                        // rooms and tax 5 on one gives {3:2, 5:1}. The loop run after each room
                        // picks the most used one for the rack rate's tax plan.
                        int? taxID = rateRead.GetInt32(4);
                        if (taxID != 0)
                        {
                            //this Room has Taxes configured
                            if (taxIdCounts.ContainsKey(taxID.Value))
                            {
                                taxIdCount = taxIdCounts[taxID.Value];
                                taxIdCounts[taxID.Value] = ++taxIdCount; //increment one more the counter. if there is already
                            }
                            else
                            {
                                taxIdCounts[taxID.Value] = 1;
                            }
                        }
                        // Add throws if the query yields the same room twice, for instance when
                        // several Rack plans or overlapping periods match through the left joins.
                        dictWeberRates.Add(rateInfo.id, rateInfo);
                    }

                }

            }
            else
            {
                // Outside scenario 1, every product type in _ptLookup gets its rack base rate set
                // to 999 on weekdays and weekends with a 365-night minimum stay, before rooms are
                // attached.
                foreach (var productType in _ptLookup.Values)
                {
                    var baseRate = BaseRate.Get(productType.ID, RackRateID.Value);
                    baseRate.WeekdayRate = 999;
                    baseRate.WeekendRate = 999;
                    baseRate.MinimumStay = 365;
                    baseRate.Save();
                }
            }

            ResetCounterUpdateStatistics(ProgressReport.Update.Units);

            int pos = 0;
            foreach (var item in scanInfo.Rooms)
            {
                // Room.New already carries an ID. It is recorded before saving so reservations and
                // out-of-service records can find the unit by its Weber ID.
                var room = Room.New(_token);

                int roomId = item.Key;
                Log.InfoFormat("Importing Unit/Room ID {0} of {1}", pos, scanInfo.Rooms.Count);
                _unitsIntToDouble[roomId] = room.ID;

                room.Code = item.Value.Abbrev;
                _unitsIntToString[roomId] = room.Name = item.Value.Name;
                room.Description = item.Value.Description;

                room.Company = _company;

                if (!string.IsNullOrEmpty(item.Value.Amenitities))
                {
                    List<string> lsAminetiies = new List<string>();
                    // Each comma-separated token is trimmed and parsed. Tokens that are not
                    // numbers, or are not in the Amenities table, are dropped, so "3, 12,q" keeps
                    // at most the names for 3 and 12.
                    foreach (var amenId in item.Value.Amenitities.Split(','))
                    {
                        int idx = -1;
                        if (int.TryParse(amenId.Trim(), out idx))
                        {
                            if (Amenities.ContainsKey(idx))
                            {
                                lsAminetiies.Add(Amenities[idx]);
                            }
                        }
                    }
                    room.Amenities = lsAminetiies;
                }

                if (_initProcess.Scenario != 1)
                {
                    // Indexing throws KeyNotFoundException if AssignedToRoomType has no entry in
                    // _ptLookup, for example for a room whose Weber type was not scanned.
                    var pType = _ptLookup[item.Value.AssignedToRoomType];
                    // The two flags pass whether room management and rate management are set to
                    // ByRoomType for this import.
                    room.AssignProductType(pType, _initProcess.RoomManagementType == ManagementType.ByRoomType, _initProcess.RateManagementType == ManagementType.ByRoomType);
                    room.Save();
                }
                else
                {
                    //Product Type
                    double newid = room.ID;
                    room.Save();
                    // The product type is fetched by the saved room's ID, and the room's name and
                    // capacity are applied to it.
                    var pt = ProductType.Get(room.ID);
                    SetupProductType(pt, room.Name, item.Value.MaxCapacity);

                    pt.Description = room.Description;

                    // Validity is checked before AutoCorrectRules so the log shows the broken
                    // rules as they came from Weber.
                    if (!pt.IsValid)
                    {
                        Info("Unit '{0}' was invalid.  Unit was autocorrected and imported.  Diagnostics: {1}", room.Name, pt.BrokenRulesString);
                    }
                    pt.AutoCorrectRules();
                    Log.InfoFormat("Saving Product Type {0}", pt.Name);
                    pt.Save();
                    //Rate

                    if (dictWeberRates.ContainsKey(roomId))
                    {
                        // Only rooms returned by the rate query get Weber prices; any other room
                        // keeps whatever its rack base rate already holds.
                        var rate = BaseRate.Get(newid, RackRateID.Value);
                        rate.WeekdayRate = dictWeberRates[roomId].weekRate;
                        rate.WeekendRate = dictWeberRates[roomId].weekendRate;
                        rate.MinimumStay = dictWeberRates[roomId].minStay;
                        rate.Save();
                    }
                }

                //Find the number of times each support class occurs
                // The biggest support class is the default for this rate type
                int count = -1;
                // Rescanned after every room. The highest count wins, and equal counts go to the
                // first key in enumeration order, since only a strictly larger count replaces it.
                // taxIdCounts is filled only in scenario 1, so elsewhere mostCommonTaxID stays
                // null and the rack rate is left alone.
                int? mostCommonTaxID = null;
                foreach (int key in taxIdCounts.Keys)
                {
                    if (taxIdCounts[key] > count)
                    {
                        mostCommonTaxID = key;
                        count = taxIdCounts[key]; ;
                    }
                }

                // The rack rate type gets the tax plan built from that Weber ID, and this same
                // assignment is saved once per room.
                if (mostCommonTaxID.HasValue && _taxPlanAssignments.ContainsKey(mostCommonTaxID.Value))
                {
                    var RackRate = RateType.Get(RackRateID.Value);
                    RackRate.TaxPlan = _taxPlanAssignments[mostCommonTaxID.Value];
                    RackRate.Save();
                }
                //update the progress bar
                CounterUpdateStatistics();
                _progressReport.Tick();
            }
        }

        /// <summary>
        /// Imports this member's booking sources, and its active reasons that are shown online, as
        /// enumerators through ImportEnum, passing _sourceAssignments and _reasonAssignments. An
        /// empty result skips the call.
        /// </summary>
        private void ImportFields()
        {
            var selectStr = string.Format("select ID, NAME from WEBERVATIONS.Sources WHERE MEMBERID = {0}", _memberID);

            var dt = new DataTable();
            WeberInstance.Select(dt, selectStr);
            if (dt.Rows.Count > 0)
            {
                ImportEnum(Sources, _sourceAssignments, dt, EnumeratorType.SourceType, "ID", "Name", null);
            }

            selectStr = string.Format("select ID,NAME from WEBERVATIONS.REASONS WHERE Active='Y' and SHOWONLINE='Y' and MEMBERID = {0}", _memberID);
            dt = new DataTable();
            WeberInstance.Select(dt, selectStr);
            if (dt.Rows.Count > 0)
            {
                ImportEnum(Reasons, _reasonAssignments, dt, EnumeratorType.ReasonType, "ID", "Name", null);

            }
        }

        /// <summary>
        /// Loads the extras revenue account once from the special-entity setting; .Value throws
        /// InvalidOperationException when that setting is absent.
        /// </summary>
        private RevenueAccount ExtrasRevenueAcc
        {
            get
            {
                if (_raExtras == null)
                {
                    _raExtras = RevenueAccount.Get(SpecialEntities.ExtrasRevenueAccount.Get(_token).Value);
                }

                return _raExtras;
            }
        }

        /// <summary>
        /// Loads the default tax plan once from the special-entity setting; .Value throws
        /// InvalidOperationException when that setting is absent.
        /// </summary>
        private TaxPlan DefaultTaxPlan
        {
            get
            {
                if (_taxPlan == null)
                {
                    _taxPlan = TaxPlan.Get(SpecialEntities.TaxPlan.Get((_token)).Value);
                }

                return _taxPlan;
            }
        }

        /// <summary>
        /// Reads Weber tax categories in two passes. Rows with a type and no category are single
        /// taxes, saved as Tax objects and mapped by Weber ID in _taxTypeAssignments. Rows with a
        /// category and no type are plans whose IDS column lists tax IDs, saved as TaxPlan objects
        /// in _taxPlanAssignments. Single taxes are read first because plans resolve their tax IDs
        /// through that map.
        /// </summary>
        private void ImportTaxes()
        {
            _progressReport.AddRecord("Reading Taxes", 1);
            // Method 1 is read as a percentage and any other method as a fixed amount. nvl names
            // an unnamed tax 'tax' and turns a missing amount into 0.
            string selectStr = string.Format(@"select ID, nvl(Type,'tax') as TaxName, case when Method=1 then 'Percent' else 'Fixed' end as type, 
                        nvl(amount,0)  from Webervations.TaxCats where  Category is null and type is not null and memberID={0}", _memberID);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    string TaxName = reader.GetString(1);
                    var taxType = ((reader.GetString(2) == "Percent") ? AmountType.PercentageAdjust : AmountType.FixedAdjust);
                    decimal amount = reader.GetDecimal(3);
                    // Percentages are stored as fractions, so a Weber amount of 8.5 becomes 0.085,
                    // while a fixed amount of 8.5 stays 8.5.
                    Tax tax = Tax.New(_token, TaxName, (taxType == AmountType.PercentageAdjust) ? amount / 100 : amount, taxType);
                    tax.Save();
                    // Add throws on a repeated Weber tax ID.
                    _taxTypeAssignments.Add(id, tax);
                }
            }
            selectStr = string.Format(@"select ID,nvl(Category,'Taxplan') as TaxplanName, nvl(IDS,' ') as Taxes   from Webervations.TaxCats where Category is not null and Type is null and memberID={0}", _memberID);
            _progressReport.Tick();
            _progressReport.AddRecord("Reading Tax Plans", 1);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    string TaxplanName = reader.GetString(1);
                    // nvl returns a single space for a missing list, so TaxsIds is not null here.
                    // That space yields no tax IDs, and so no plan is saved.
                    string TaxsIds = reader.GetString(2);
                    if (TaxsIds != null)
                    {
                        string[] taxIdList = TaxsIds.Split(',');
                        TaxPlan rootPlan = TaxPlan.New(_token);
                        rootPlan.Name = TaxplanName;
                        foreach (var taxID in taxIdList)
                        {
                            int key = 0;
                            // int.TryParse accepts surrounding spaces, so "1, 2" gives keys 1 and
                            // 2. Tokens that fail to parse, or that name no imported tax, are
                            // ignored.
                            if (int.TryParse(taxID, out key))
                            {
                                if (_taxTypeAssignments.ContainsKey(key))
                                {
                                    rootPlan.TaxIds.Add(_taxTypeAssignments[key].ID);
                                }
                            }
                        }
                        // A plan left with no resolvable taxes is neither saved nor mapped, so
                        // extras that point at it take the fallback in ImportExtras.
                        if (rootPlan.TaxIds.Count > 0)
                        {
                            rootPlan.Save();
                            _taxPlanAssignments.Add(id, rootPlan);

                        }
                    }
                }
            }

            _progressReport.Tick();
        }

        /// <summary>
        /// Creates one active Extra per Weber package item, with the extras revenue account and a
        /// tax plan resolved from its TaxID. It maps the Weber item ID to the new extra in
        /// _extraIntToDouble for ImportSingleItemPackages and ImporComplexPackages.
        /// </summary>
        private void ImportExtras()
        {
            _progressReport.AddRecord("Reading Extras", 1);

            // A missing name becomes 'extra', a missing tax ID or amount becomes 0, and a missing
            // description becomes one space.
            string selectStr = string.Format(@"select ID, nvl(Name,'extra'), nvl(TaxID,0) as TaxPlan, nvl(Amount,0), nvl(Descript,' '),nvl(SHOW_ONLINE,'n') as bOnline, nvl(IN_ROOMRATE,'n') as Included, 
                                        Type from Webervations.Package_items where memberid={0}", _memberID);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    Extra extra = Extra.New(_token);
                    extra.Name = reader.GetString(1);
                    int TaxplanID = reader.GetInt32(2);
                    extra.Price = reader.GetDecimal(3);
                    extra.Description = reader.GetString(4);
                    extra.RevenueAccount = this.ExtrasRevenueAcc;
                    // When the tax ID matches a single tax rather than a plan, CreatedPlanForTax wraps
                    // it in a new plan under the same ID. Anything else falls back to the default
                    // tax plan.
                    if (_taxPlanAssignments.ContainsKey(TaxplanID) || CreatedPlanForTax(TaxplanID))
                    {
                        extra.TaxPlan = _taxPlanAssignments[TaxplanID];
                    }
                    else
                    {
                        extra.TaxPlan = this.DefaultTaxPlan;
                    }
                    extra.Status = Status.Active;
                    // The object returned by Save is kept, and its ID is what gets mapped.
                    extra = (Extra) extra.Save();

                    _extraIntToDouble.Add(id, extra.ID);
                }
            }
            _progressReport.Tick();
        }

        /// <summary>
        /// Wraps a single imported tax in a new one-tax plan named after it, stores that plan in
        /// _taxPlanAssignments under the tax's Weber ID and returns true; it returns false when no
        /// tax has that ID. The Add cannot collide on the ImportExtras path, because it runs only
        /// after ContainsKey failed, and later extras with the same ID then reuse the stored plan.
        /// </summary>
        private bool CreatedPlanForTax(int taxID)
        {
            if (_taxTypeAssignments.ContainsKey(taxID))
            {
                Tax tax = _taxTypeAssignments[taxID];
                TaxPlan planTax = TaxPlan.New(_token);
                planTax.Name = tax.Name;
                planTax.TaxIds.Add(tax.ID);
                planTax.Save();
                _taxPlanAssignments.Add(taxID, planTax);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a Discount for each Weber package of type 'D'. A row whose adj1 is 0 becomes a
        /// percentage of the entire amount using adj5; any other row uses adj1 as a fixed amount.
        /// For example, adj1 0 with adj5 10 gives 10 percent, and adj1 15 gives a fixed 15.
        /// </summary>
        private void ImportDiscounts()
        {
            _progressReport.AddRecord("Reading Discounts", 1);
            bool firstAvailOnline = false;
            string selectStr = string.Format(@"select PlanID as ID, nvl(PlanName,'package') as DName, nvl(PlanDesc,' ') as Description, nvl(Show_Online,'n') as Bonline, nvl(PkgLength,0) as minLenght,
	                                    nvl(ValidCode,' ') as Code, nvl(ExtLen,-1) as MaxLen, case when adj1 = 0 then 'Percent' else 'Fixed' end  as Type,
	                                    case when adj1 = 0 then adj5 else adj1 end  as Amount from Webervations.Packages where memberID={0} and PackageType='D'", _memberID);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int REZ_PLANID = reader.GetInt32(0);
                    var Plan = Discount.New(_token);
                    Plan.Name = reader.GetString(1);
                    Plan.Description = reader.GetString(2);
                    bool bAvailableOnline = (reader.GetString(3).ToLower() == "y");
                    // PkgLength becomes the minimum nights, and nvl makes a missing length 0.
                    Plan.Restrictions.MinNights = reader.GetInt32(4);
                    // The query maps a null code to a single space, which is trimmed so that
                    // IsNullOrEmpty below is true for a missing code.
                    Plan.Code = reader.GetString(5).Trim();
                    int ExtLen = reader.GetInt32(6);
                    // nvl turns a missing ExtLen into -1, so only a positive value sets a maximum
                    // stay.
                    if (ExtLen > 0)
                    {
                        Plan.Restrictions.MaxNights = ExtLen;
                    }
                    bool IsPercent = (reader.GetString(7) == "Percent");
                    decimal amount = reader.GetDecimal(8);
                    Plan.RevenueAccount = this._raLodging;
                    if (IsPercent)
                    {
                        Plan.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
                        Plan.Amount.TypeOfPercent = DiscountAmount.PercentOf.Entire;
                        Plan.Amount.Value = amount;
                    }
                    else
                    {
                        Plan.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
                        Plan.Amount.Value = amount;
                    }
                    // An empty trimmed code makes an automatic discount; any other code makes a
                    // coupon.
                    Plan.TypeOfDiscount = (String.IsNullOrEmpty(Plan.Code) ? ProductBaseType.AutoDiscount : ProductBaseType.Coupon);

                    if (Plan.TypeOfDiscount == ProductBaseType.AutoDiscount)
                    {
                        // Among automatic discounts, only the first one flagged for online use is
                        // limited to online sales, and every later one, flagged or not, is open to
                        // all channels. Coupons are online-only when flagged and PMS-only
                        // otherwise.
                        if (!firstAvailOnline && bAvailableOnline)
                        {
                            Plan.SalesTarget = SalesRestrictions.Online;
                            firstAvailOnline = true;
                        }
                        else
                        {
                            Plan.SalesTarget = SalesRestrictions.All;
                        }
                    }
                    else
                    {
                        Plan.SalesTarget = (bAvailableOnline ? SalesRestrictions.Online : SalesRestrictions.PMS);
                    }

                    Plan.Save();
                }
            }
            _progressReport.Tick();
        }

        /// <summary>
        /// Imports single-item packages before multi-item ones, ticking the two-step progress
        /// record after each.
        /// </summary>
        private void ImportPackages()
        {
            _progressReport.AddRecord("Reading Packages", 2);
            ImportSingleItemPackages();
            _progressReport.Tick();
            ImporComplexPackages();
            _progressReport.Tick();
        }
        /// <summary>
        /// The Weber packages can contain just one item, and that item has to be an Extra
        /// </summary>
        private void ImportSingleItemPackages()
        {

            // Type 'U' packages carry one package item. The query turns a missing item into 0 and
            // a missing ExtLen into -1.
            string selectStr = string.Format(@"select PlanID as ID, nvl(PlanName,'package') as DName, nvl(PlanDesc,' ') as Description, nvl(Show_Online,'n') as Bonline, nvl(PkgLength,0) as minLenght,
	                                    nvl(ValidCode,' ') as Code, nvl(ExtLen,-1) as MaxLen, nvl(FixedAmount,0) Amount, 
                                        nvl(Package_Item_ID,0) as Extra from Webervations.Packages where memberID={0} and PackageType='U'", _memberID);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int REZ_PLANID = reader.GetInt32(0);
                    var Plan = Package.New(_token);
                    Plan.PackageType = Package.PackageTypes.AddOn;
                    Plan.Name = reader.GetString(1);
                    Plan.Description = reader.GetString(2);
                    Plan.AvailableOnline = (reader.GetString(3).ToLower() == "y");
                    Plan.MinimumReservationLength = reader.GetInt32(4);
                    // The code is kept untrimmed here, so a missing code stays a single space.
                    Plan.Code = reader.GetString(5);
                    int ExtLen = reader.GetInt32(6);
                    if (ExtLen > 0)
                    {
                        Plan.MaximumReservationLength = ExtLen;
                    }
                    decimal amount = reader.GetDecimal(7);
                    int key = reader.GetInt32(8);
                    // The package's FixedAmount becomes a fixed pre-tax adjustment on its linked
                    // extra. A package whose item was not imported is saved with no linked extra.
                    if (_extraIntToDouble.ContainsKey(key))
                    {
                        var linked = Plan.LinkedExtras.AddNew(_token, Plan.ID);
                        linked.ProductId = _extraIntToDouble[key];
                        linked.AdjustmentType = AmountType.FixedBeforeTax;
                        linked.Adjustment = amount;
                    }
                    Plan.Save();
                }
            }
        }
        /// <summary>
        /// the Webervations Packages can have many items inside, and those items have to be imported inside a single Package in GC
        /// </summary>
        private void ImporComplexPackages()
        {

            // Type 'P' packages take their linked extras from the attached package items, and the
            // adj1/adj5 rule matches ImportDiscounts.
            string selectStr = string.Format(@"select PlanID as ID, nvl(PlanName,'package') as DName, nvl(PlanDesc,' ') as Description, nvl(Show_Online,'n') as Bonline, nvl(PkgLength,0) as minLenght,
	                                    nvl(ValidCode,' ') as Code, nvl(ExtLen,-1) as MaxLen, case when adj1 = 0 then 'Percent' else 'Fixed' end  as Type,
	                                    case when adj1 = 0 then adj5 else adj1 end  as Amount from Webervations.Packages where memberID={0} and PackageType='P'", _memberID);
            using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
            {
                while (reader.Read())
                {
                    int REZ_PLANID = reader.GetInt32(0);
                    var Plan = Package.New(_token);
                    Plan.PackageType = Package.PackageTypes.AddOn;
                    Plan.Name = reader.GetString(1);
                    Plan.Description = reader.GetString(2);
                    Plan.AvailableOnline = (reader.GetString(3).ToLower() == "y");
                    Plan.MinimumReservationLength = reader.GetInt32(4);
                    Plan.Code = reader.GetString(5);
                    int ExtLen = reader.GetInt32(6);
                    if (ExtLen > 0)
                    {
                        Plan.MaximumReservationLength = ExtLen;
                    }
                    bool IsPercent = (reader.GetString(7) == "Percent");
                    decimal amount = reader.GetDecimal(8);

                    //PackageIndex
                    string packageAssoc = string.Format(@"select ID, nvl(ItemID,0) as Extra, nvl(Name,'linked'), nvl(TaxID,0) as TaxPlan, nvl(Amount,0), nvl(Descript,' '), IN_ROOMRATE as Included 
	                                                      from Webervations.Attached_package_Items where memberid={0} and attachedID={1}", _memberID, REZ_PLANID);
                    // Items are read per package, filtered by member and by the attached package
                    // ID; an item whose ItemID names no imported extra is skipped.
                    using (IDataReader readPack = WeberInstance.ExecuteReader(packageAssoc))
                    {
                        while (readPack.Read())
                        {
                            int MyID = readPack.GetInt32(0);
                            int ExtraID = readPack.GetInt32(1);
                            if (_extraIntToDouble.ContainsKey(ExtraID))
                            {
                                var linked = Plan.LinkedExtras.AddNew(_token, Plan.ID);
                                linked.ProductId = _extraIntToDouble[ExtraID];
                                // A percentage package applies its adj5 percentage to every linked
                                // extra. A fixed package links its extras with no adjustment, so
                                // its fixed amount is not carried onto them.
                                if (IsPercent)
                                {
                                    linked.AdjustmentType = AmountType.PercentageAdjust;
                                    linked.Adjustment = amount;
                                }
                                else
                                {
                                    linked.AdjustmentType = AmountType.None;
                                    linked.Adjustment = 0;
                                }
                            }
                        }
                    }
                    Plan.Save();
                }
            }
        }

        /// <summary>
        /// Loads the whole amenity category table once, for all members, keyed by ID, and later
        /// reads return the cached dictionary. Add throws if an ID repeats.
        /// </summary>
        protected Dictionary<int, string> Amenities
        {
            get
            {
                if (_amenities == null)
                {
                    _amenities = new Dictionary<int, string>();
                    string selectString = string.Format("select ID,Amenity from Webervations.AmenitiesCats");
                    using (IDataReader reader = WeberInstance.ExecuteReader(selectString))
                    {
                        while (reader.Read())
                        {
                            int ID = reader.GetInt32(0);
                            string AmenityName = reader.GetString(1);
                            _amenities.Add(ID, AmenityName);
                        }
                    }
                }
                return _amenities;
            }

        }
        /// <summary>
        /// Rebuilds out-of-service ranges from Weber booking detail rows that match the filters
        /// below, then marks them on the imported units. Rows arrive sorted by room and date, and
        /// consecutive days of the same room are merged. For room 5 on days d, d+1, d+2 and d+5 the
        /// result is two ranges, d to d+2 and d+5 to d+5, with End being the last day included.
        /// </summary>
        public void ImportOutOfService()
        {
            _progressReport.AddRecord("Reading Out-Of-Service", 1);
            // The tracking values start at 0 and DateTime.MinValue so the first row normally opens
            // a new range.
            int RoomID = 0, rememberLastRoomID = 0;
            DateTime TempinDate = DateTime.MinValue, RememberTempinDate = DateTime.MinValue;

            string reas;
            var ooslist = new List<OOS>();
            var oosele = (OOS)null;
            // The ORDER BY on room and then date is required, because merging compares each row
            // only with the one before it; unsorted rows would split one run into several ranges.
            string selectStr = @"  select inventoryid as roomid, roomname, rdate, chg_subtype as reason
                                                 from webervations.bookings_detail left join webervations.rooms on rooms.roomid=bookings_detail.inventoryid
                                                 where bookings_detail.memberid=" + _memberID +
                               @"and resid=-1 and chg_type='NA'
                                                 and account=0 and contactid='-1' order by roomid asc, rdate asc";
            try
            {
                using (IDataReader reader = WeberInstance.ExecuteReader(selectStr))
                {
                    while (reader.Read())
                    {
                        //I don't really need the name of the room
                        RoomID = reader.GetInt32(0);
                        string RoomName = reader.GetString(1);
                        TempinDate = reader.GetDateTime(2);
                        reas = reader.GetString(3);
                        // A new range starts when the room changes or the date is not exactly one
                        // day after the last one kept; the open range is then closed at that last
                        // day and stored.
                        if (RoomID != rememberLastRoomID || TempinDate != RememberTempinDate.AddDays(1))
                        {
                            if (oosele == null)
                            {
                                oosele = new OOS() { RoomID = RoomID, Start = TempinDate, Reason = reas };
                                rememberLastRoomID = RoomID;
                                RememberTempinDate = TempinDate;
                            }
                            else
                            {
                                oosele.End = RememberTempinDate;
                                ooslist.Add(oosele);
                                oosele = new OOS() { RoomID = RoomID, Start = TempinDate, Reason = reas };
                                rememberLastRoomID = RoomID;
                                RememberTempinDate = TempinDate;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(reas))
                            {
                                oosele.Reason = reas;
                            }
                            // Within a run, each row moves the remembered end one day further.
                            if (TempinDate == RememberTempinDate.AddDays(1))
                            {
                                RememberTempinDate = TempinDate;
                            }
                        }
                    }
                    // The final open range is closed after the loop, since no following row closes
                    // it.
                    if (oosele != null) //last item added
                    {
                        oosele.End = RememberTempinDate;
                        ooslist.Add(oosele);
                    }
                }
            }//watch out for the condition when webervations does not have OOS, in that case, just pass
            catch (Exception exc)
            {
                // Any failure while reading, such as a missing table, is reported and the import
                // continues. Ranges completed before the failure are still marked below.
                this.Info("Unable to import Out of Service rooms. The following exception occured: " + exc.Message);
            }
            if (ooslist.Count > 0)
            {
                _progressReport.AddRecord("Importing Out-Of-Service", ooslist.Count);
                ResetCounterUpdateStatistics(ProgressReport.Update.OutOfService);
                // The manager spans fifty years back to two years ahead of today, so old and
                // near-future ranges fall inside it, and all marks are saved by the one Save after
                // the loop.
                using (var OOSMgr = new OutOfServiceManager(_token, System.DateTime.Today.AddYears(-50), System.DateTime.Today.AddYears(2)))
                {
                    foreach (var item in ooslist)
                    {
                        _progressReport.Tick();
                        // Ranges for rooms that were not imported are skipped, though each one
                        // still ticks the progress bar.
                        if (_unitsIntToDouble.ContainsKey(item.RoomID))
                        {
                            OOSMgr.Mark(_unitsIntToDouble[item.RoomID], item.Start, item.End, OutOfServiceStatus.OutOfService, item.Reason);
                            //update the progress bar
                            CounterUpdateStatistics();
                        }
                    }
                    OOSMgr.Save();
                }
            }
        }

        /// <summary>
        /// Copies the member's profile into the company record, stores its short description as a
        /// property setting, and adds an amenity enumerator entry for each recognised amenity ID,
        /// then saves the company into _company. It throws when the member row is missing, which
        /// stops BeginImportProcess before any other entity is imported.
        /// </summary>
        private void ImportPropertyInformation()
        {
            Company Company = Norvedex.Pms.Business.Company.Get(_token);
            string propInf = string.Format("select Member, Address, address2, City, State, Country, Zipcode, phone, phone2, fax, email, URL, shortDesc, Amenities from Webervations.Members where MemberID = {0}",_memberID);
            DataTable tab = new DataTable();
            WeberInstance.Select(tab, propInf);
            if (tab.Rows.Count <= 0)
            {
                throw new Exception("Invalid Company");
            }
            // One row is expected. With several, each overwrites the company fields so the last
            // one wins, while amenity entries are added for every row.
            foreach (DataRow row in tab.Rows)
            {
                Company.Name = (row["Member"] as string);
                Company.AddressStreet1 = (row["Address"] as string);
                Company.AddressStreet2 = (row["address2"] as string); ;
                Company.AddressCity = (row["City"] as string); ;
                Company.AddressZip = (row["Zipcode"] as string); ;
                Company.Phone1 = (row["phone"] as string);
                Company.Phone2 = (row["phone2"] as string);
                Company.Fax = (row["fax"] as string);
                Company.Email = (row["email"] as string);
                Company.Url = (row["URL"] as string);
                string label = (row["shortDesc"] as string);

                MetaAttribute.SetOrCreate(_token, MetaCategory.PropertySettings, "Description", label);
                string countryname = (row["Country"] as string); ;
                // An unknown country name falls back to the "USA" entry. The state is matched by
                // abbreviation, then by name, and is otherwise kept as the raw text.
                Country countryInfo = FindCountryByName(countryname);
                if (string.IsNullOrEmpty(countryInfo.Name))
                {
                    countryInfo = Countries["USA"];
                }
                Company.AddressCountry = countryInfo.Name;
                string statename = (row["State"] as string); ;
                Geopoli.State stateInfo = FindStateByAbbreviation(countryInfo.Name, statename);
                if (stateInfo == null)
                {
                    stateInfo = FindStateByName(countryInfo.Name, statename);
                }
                Company.AddressState = (stateInfo != null ? stateInfo.Name : statename);
                string amenities = (row["Amenities"] as string);
                if (!string.IsNullOrEmpty(amenities))
                {
                    // The same 'x' removal as in PopulateRooms. New is called for each matched ID
                    // without looking for an existing entry.
                    amenities = amenities.Replace("x", "");
                    foreach (var amenID in amenities.Split(','))
                    {
                        int idx = -1;
                        if (int.TryParse(amenID.Trim(), out idx))
                        {
                            if (Amenities.ContainsKey(idx))
                            {
                                MetaAttribute meta = MetaAttribute.New(_token);
                                meta.Category = MetaCategory.Enumerators.ToString();
                                meta.Name = EnumeratorType.AmenityType.ToString();
                                meta.StringValue = Amenities[idx];
                                meta.Save();
                            }
                        }
                    }

                }

            }
            // The object returned by Save is what later steps use.
            _company = (Company)Company.Save();

        }
        private Extra PackageHolder;
        /// <summary>
        /// Creates an inactive extra priced at 0 that serves as the product for every discount and
        /// package line item added by AddPackagesDiscounts. A new one is saved on each
        /// ImportReservations run.
        /// </summary>
        private void GenerateCommonExtra()
        {
            PackageHolder = Extra.New(_token);
            PackageHolder.Name = "Weber Packages";
            
            PackageHolder.Description = "Generated by the Weber Import";
            PackageHolder.RevenueAccount = ExtrasRevenueAcc;
            PackageHolder.TaxPlan = DefaultTaxPlan;
            PackageHolder.Status = Status.Inactive;
            PackageHolder.Price = 0;
            PackageHolder = (Extra)PackageHolder.Save();
        }
        #endregion
        #region Reservations

        /// <summary>
        /// Downloads the bookings feed and imports each reservation node. Guest, details, payments,
        /// rooms, discounts, packages and taxes are read from the XML, then an invoice with room
        /// and extra line items is built. If every room had rates, the guest, payments, status and
        /// invoice are saved. Nodes without rooms are reported and skipped, and any exception is
        /// reported per node so the loop continues.
        /// </summary>
        private void ImportReservations()
        {
            // UrlFeed has to be set, along with the credential properties that DownloadFeeds uses.
            if (string.IsNullOrEmpty(UrlFeed))
            {
                throw new Exception(" Imported has not been properly configured");
            }
            ResetCounterUpdateStatistics(ProgressReport.Update.OutOfService);
            XmlDocument doc = DownloadFeeds();

            _progressReport.AddRecord("Importing Reservations", doc.SelectNodes("/bookings/reservation").Count);
            // The rack rate ID is written onto every room line item.
            double regularRate = SpecialEntities.RackRate.Get(_token).Value;
            GenerateCommonExtra();
            bool error = false;
            string webervationsId = "";
            foreach (XmlNode res in doc.SelectNodes("/bookings/reservation"))
            {
                try
                {
                    // The feed ID serves as both the distribution channel ID and the confirmation
                    // number on the invoice.
                    webervationsId = res.Attributes["id"].InnerText;
                    var user = ImportGuestData(res);

                    var resDetails = ImportResDetailData(res);
                    var payments = ImportPaymentsData(res);
                    var rooms = ImportRoomsData(res);
                    var discounts = ImportDiscounts(res);
                    var packages = ImportPackages(res);
                    var taxplans = ImportTaxData(res);
                    if (rooms.Count > 0)
                    {
                        Invoice inv = CreateInvoice(webervationsId, resDetails, rooms, user);
                        var guest = CreateGuest(user);
                        inv.PrimaryContactID = guest.ID;
                        // When this returns true, the save block below is skipped, so neither the
                        // guest nor the invoice of this reservation is saved.
                        error = GenerateRoomLineItems(regularRate, error, webervationsId, resDetails, rooms, inv, guest, taxplans);
                        AddPackagesDiscounts(discounts, packages, inv, guest);

                        try
                        {
                            if (!error)
                            {
                                // Order within the save: the guest first, then each payment
                                // transaction, then status and tax recalculation, and finally the
                                // invoice.
                                guest.Save();
                                var tm = inv.TransactionManager;

                                GeneratePaymentsTrans(payments, guest, tm);
                                SetInvoiceStatus(inv, res);
                                inv.RecalculateTaxes();

                                inv.Save();
                            }
                            // Clears the flag for the next reservation once the save block
                            // finishes without throwing.
                            error = false;
                            CounterUpdateStatistics();
                        }
                        catch (Exception exception)
                        {
                            Info(string.Format(" Could not save Reservation {0}.  Message: {1}", webervationsId, exception.Message));
                        }
                    }
                    else
                    {
                        Info(" Reservation " + webervationsId + " has no room Information");

                    }
                }
                catch (Exception e)
                {

                    Info(string.Format(" Unable to save Reservation {0}, the room ID was not valid", webervationsId, e.Message));
                }

                _progressReport.Tick();
            }
        }

        /// <summary>
        /// Adds one extra line item for each feed discount and each feed package. Each is priced at
        /// the feed amount with quantity 1 and no adjustment, under the shared holder product from
        /// GenerateCommonExtra. The item name comes from the feed, and the tax breakdown is created
        /// for the item's date with no taxes added here. GenerateCommonExtra has to run first,
        /// since PackageHolder is read here.
        /// </summary>
        private void AddPackagesDiscounts(List<DiscountElement> discounts, List<PackageElement> packages, Invoice inv, User guest)
        {
            foreach (var item in discounts)
            {
                var lineitem = inv.ExtrasContainer.LineItems.AddNew(_token);
                lineitem.Type = LineItem.LineItemType.Extra;
                lineitem.InvoiceID = inv.ID;
                lineitem.Date = item.Date;
                lineitem.ProductID = PackageHolder.ID;
                lineitem.AssignedToUserID = guest.ID;
                lineitem.UnitPrice = item.Amount;
                lineitem.Quantity = 1;
                var adjType = AmountType.None;
                lineitem.AdjustmentType = adjType;
                lineitem.AdjustmentValue = 0;
                lineitem.TaxBreakdown = TaxBreakdown.New(lineitem.Date);
                lineitem.Name = item.Name;
                lineitem.Description = PackageHolder.Description;
            }
            foreach (var item in packages)
            {
                var lineitem = inv.ExtrasContainer.LineItems.AddNew(_token);
                lineitem.Type = LineItem.LineItemType.Extra;
                lineitem.InvoiceID = inv.ID;
                lineitem.Date = item.Date;
                lineitem.ProductID = PackageHolder.ID;
                lineitem.AssignedToUserID = guest.ID;
                lineitem.UnitPrice = item.Amount;
                lineitem.Quantity = 1;
                var adjType = AmountType.None;
                lineitem.AdjustmentType = adjType;
                lineitem.AdjustmentValue = 0;
                lineitem.TaxBreakdown = TaxBreakdown.New(lineitem.Date);
                lineitem.Name = item.Name;
                lineitem.Description = PackageHolder.Description;
            }
        }

        /// <summary>
        /// Requests the bookings feed for this member with the configured credentials, reads the
        /// entire response and hands it to CleanAndLoadXml; the result is null when parsing fails.
        /// </summary>
        private XmlDocument DownloadFeeds()
        {
            _progressReport.AddRecord("Downloading Reservations( this might take a few minutes)", 1);
            string url = UrlFeed + "?feed=bookings&memberid=" + _memberID;
            // Create the web request
            WebRequest webRequest = WebRequest.Create(url);

            // Get a reference to the request-response stream
            Stream stream = null;

            webRequest.Credentials = new NetworkCredential(UserLogin, UserPassword, UserDomain);
            // The timeout is in milliseconds: 2 * 60 * 1000 = 120000, or two minutes.
            webRequest.Timeout = 2 * 60 * 1000;
            var response = webRequest.GetResponse();
            stream = response.GetResponseStream();

            _progressReport.Tick();
            _progressReport.AddRecord("Decoding Reservations( this might take a few minutes)", 1);
            // The whole reply is decoded at once, so a character split across reads stays whole.
            var doc = CleanAndLoadXml(Encoding.GetEncoding("utf-8").GetString(Lib.ReadFullStream(stream)));
            _progressReport.Tick();
            return doc;
        }

        /// <summary>
        /// Turns each feed payment into a saved account for the guest and a payment transaction,
        /// choosing the account by payment type. "check" gives a check account, "credit card" a
        /// card account, and anything else the guest's cash account. CommitTransactions is called
        /// right after each CreateTransaction, one payment at a time.
        /// </summary>
        private void GeneratePaymentsTrans(List<ImportedPaymentDetail> payments, User guest, TransactionManager tm)
        {
            string resp;
            foreach (var payData in payments)
            {
                resp = "";
                // Matching is case-insensitive. A null Paytype throws NullReferenceException at
                // ToString, which ends this reservation's save in the caller's catch.
                switch (payData.Paytype.ToString().ToLower())
                {
                    case "check":
                        var check = CheckAccount.New(_token, guest.ID);
                        check.Save();
                        tm.CreateTransaction(check, Transaction.TransactionType.Payment, payData.Amount, new NonChargingCardGateway(), out resp);
                        tm.CommitTransactions(out resp);
                        break;
                    case "credit card":
                        var type = CreditCardAccount.CreditCardType.Other;
                        // Card names map to card types case-insensitively; any other name leaves
                        // the type as Other.
                        switch (payData.Cctype.ToString().ToLower())
                        {
                            case "master card":

                                type = CreditCardAccount.CreditCardType.MasterCard;
                                
                            break;
                            case "visa":

                                type = CreditCardAccount.CreditCardType.Visa;break;
                            case "discover":

                                type = CreditCardAccount.CreditCardType.Discover;break;
                            case "american express":

                                type = CreditCardAccount.CreditCardType.AmericanExpress;break;
                        }
                        var credit = CreditCardAccount.New(_token, guest.ID, type);
                        credit.IsValidating = false;
                        // _company has to be set by ImportPropertyInformation before this runs.
                        credit.EncryptionKey = _company.EncryptionKey;
                        credit.NameOnAccount = payData.Ccname;
                        credit.AccountNumber = payData.Ccnumber;
                        // A missing or nonpositive expiry year or month is replaced by today's. A
                        // month above 12 makes the DateTime constructor throw, which ends this
                        // reservation's save in the caller's catch.
                        if (payData.Expyear <= 0)
                        {
                            payData.Expyear = DateTime.Today.Year;
                        }
                        if (payData.Expmonth <= 0)
                        {
                            payData.Expmonth = DateTime.Today.Month;
                        }
                        credit.ExpirationMonth = new DateTime(payData.Expyear, payData.Expmonth, 1);
                        // An empty account name gets a fixed row of asterisks.
                        if (string.IsNullOrEmpty(credit.Name))
                        {
                            credit.Name = "****************";
                        }
                        credit.Save();
                        tm.CreateTransaction(credit, Transaction.TransactionType.Payment, payData.Amount, new NonChargingCardGateway(), out resp);
                        tm.CommitTransactions(out resp);
                        break;
                    default:
                        var acc = guest.CashAccount;
                        acc.Save();
                        tm.CreateTransaction(acc, Transaction.TransactionType.Payment, payData.Amount, new NonChargingCardGateway(), out resp);
                        tm.CommitTransactions(out resp);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a lodging container for each feed room with one Room line item per night, counted
        /// from the invoice's check-in date. Each night is priced from ParseRates and taxed from
        /// the feed's tax plan for that date. The unit is resolved by Weber room ID, then by room
        /// name, and as a last resort by the first imported unit. Any failure for a room logs it,
        /// sets error and stops work on the remaining rooms; the flag is returned.
        /// </summary>
        private bool GenerateRoomLineItems(double rate, bool error, string webervationsId, ImportedResDetails resDetails, List<ImportedRoom> rooms, Invoice inv, User guest, Dictionary<DateTime, TaxPlanInfo> taxplans)
        {
            foreach (var room in rooms)
            {
                bool addToNotes = false;
                int id = Int32.Parse(room.RoomID);
                double byAssociation = 0;
                if (_unitsIntToDouble.ContainsKey(id))
                {
                    byAssociation = _unitsIntToDouble[id];
                }
                else
                {
                    foreach (var item in _unitsIntToString)
                    {
                        if (item.Value.Equals(room.Roomname) && _unitsIntToDouble.ContainsKey(item.Key))
                        {
                            byAssociation = _unitsIntToDouble[item.Key];
                            break;
                        }
                    }
                    // Here 0 marks "not found"; the unit taken instead is the first entry in
                    // _unitsIntToDouble's enumeration.
                    if (byAssociation == 0)
                    {
                        Info(string.Format(" Reservation {0} was imported without room Information, assigning the first room in the list which might cause a Double Booking", webervationsId));
                        foreach (var item in _unitsIntToDouble)
                        {
                            byAssociation = item.Value;
                            break;
                        }
                    }
                }

                var Product = Room.Get(byAssociation);

                //create 1 line item per night
                try
                {
                    // addToNotes comes back true when GetRateDateCombo cut text from an item or
                    // took the date from a longer prefix, and the raw rate text is then appended
                    // to the invoice notes.
                    Dictionary<DateTime, decimal> rates = ParseRates(room.Rates, inv.CheckInDate.Value, room.Nights, out addToNotes, webervationsId);
                    if (addToNotes)
                    {
                        inv.Notes = inv.Notes + ".Webervations rate information: " + room.Rates;
                    }
                    var container = inv.AddNewLodging();
                    // Rates are overridden with the imported prices, and both the old and the
                    // override rate lists get the same nightly values.
                    container.RateAdjustment = RateAdjustmentType.Override;
                    container.AdultIds.Add(guest.ID);
                    container.AdultCount = resDetails.Adults;
                    container.SetLodgingDefaults(room.Nights);
                    var liRates = new List<decimal>();
                    for (int i = 0; i < room.Nights; i++)
                    {
                        DateTime lineItemDate = inv.CheckInDate.Value.AddDays(i);
                        var lineItem = container.LineItems.AddNew(_token);
                        lineItem.ProductID = byAssociation;
                        lineItem.Name = Product.Name;
                        lineItem.Description = Product.Description;
                        lineItem.AssignedToUserID = guest.ID;
                        lineItem.Date = lineItemDate;
                        // Indexing throws KeyNotFoundException when ParseRates produced no price
                        // for that night, for example 3 nights with only 2 dated rates, and this
                        // lands in the catch below.
                        lineItem.UnitPrice = rates[lineItem.Date];
                        lineItem.InvoiceID = inv.ID;
                        lineItem.Type = LineItem.LineItemType.Room;
                        lineItem.RateID = rate;
                        var taxBreak = GenerateTaxBreak(taxplans, lineItem);
                        lineItem.TaxBreakdown = taxBreak;

                        liRates.Add(lineItem.UnitPrice);
                    }
                    container.OldRates = liRates;
                    container.OverrideRates = liRates;
                }
                catch (Exception)
                {
                    Info(string.Format(" Reservation {0} could not be imported, not enough rate information for each night on the room {1}", webervationsId, Product.Name));
                    error = true;
                    break;
                }

            }
            return error;
        }

        /// <summary>
        /// Builds the tax breakdown for one line item's date from the feed's tax plan for that
        /// date. Each tax whose feed ID matches an imported Weber tax becomes a fixed, overriding
        /// summary of the feed amount; other taxes are dropped, and a date with no plan gets an
        /// empty breakdown.
        /// </summary>
        private TaxBreakdown GenerateTaxBreak(Dictionary<DateTime, TaxPlanInfo> taxplans, LineItem li)
        {
            var breakdown = TaxBreakdown.New(li.Date);
            if (taxplans.ContainsKey(li.Date))
            {
                var taxInfo = taxplans[li.Date];
                var list = new List<TaxSummary>();
                foreach (var tax in taxInfo.Taxes)
                {
                    int key = 0;
                    if (int.TryParse(tax.TaxID, out key))
                    {
                        if (_taxTypeAssignments.ContainsKey(key))
                        {
                            // The TaxSummary key is the ID of the Tax saved in ImportTaxes.
                            var taxSummary = new TaxSummary(_taxTypeAssignments[key].ID, tax.Amount, AmountType.FixedAdjust, TaxCalculation.Override);
                            taxSummary.AmountCharged = tax.Amount;
                            list.Add(taxSummary);
                        }
                    }
                }
                breakdown.TaxPlanName = "WeberImport";
                breakdown.Taxes.AddRange(list);
            }
            return breakdown;
        }

        /// <summary>
        /// Derives the invoice status from the feed's resstatus node. The default is CheckedOut
        /// when check-out is before today and Pending otherwise, and a known process status
        /// replaces it. An invoice that is still Pending becomes Confirmed when confirm_status is
        /// "confirmed" or paid_status is "deposit" or "paid"; for example process "new", confirm
        /// "unconfirmed" and paid "deposit" gives Confirmed.
        /// </summary>
        private void SetInvoiceStatus(Invoice inv, XmlNode res)
        {
            string process_status =null,
                confirm_status = null,
                paid_status = null;
            // With several resstatus nodes the last one wins. With none, process_status stays null
            // and its ToLower call throws, which the caller catches.
            foreach (XmlNode ele in res.SelectNodes("./resstatus"))
            {
                process_status = XmlHelper.GetValue<string>(ele, "./process_status");
                confirm_status = XmlHelper.GetValue<string>(ele, "./confirm_status");
                paid_status = XmlHelper.GetValue<string>(ele, "./paid_status");
            }
            Invoice.InvoiceStatus status = (inv.CheckOutDate.Value < DateTime.Today) ? Invoice.InvoiceStatus.CheckedOut : Invoice.InvoiceStatus.Pending;
            switch (process_status.ToLower().Trim())
            {
                case "awaiting arrival":
                case "hold":
                case "new":
                case "pending":
                case "awaiting deposit":
                    status = Invoice.InvoiceStatus.Pending;
                    break;
                case "checked-in":
                    status = Invoice.InvoiceStatus.CheckedIn;
                    break;
                case "checked-out":
                    status = Invoice.InvoiceStatus.CheckedOut;
                    break;
                case "cancelled":
                    status = Invoice.InvoiceStatus.Cancelled;
                    break;
            }
            if (status == Invoice.InvoiceStatus.Pending)
            {
                if (confirm_status.ToLower().Trim() == "confirmed")
                {
                    status = Invoice.InvoiceStatus.Confirmed;
                }
                if (status == Invoice.InvoiceStatus.Pending)
                {
                    switch (paid_status.ToLower().Trim())
                    {
                        case "deposit":
                        case "paid":
                            status = Invoice.InvoiceStatus.Confirmed;
                            break;
                    }
                }
            }
            inv.ReallySetStatus(status);
        }

        /// <summary>
        /// Builds an unsaved guest from the feed data. It trims each field, checks the email
        /// format, normalises country and state through Geopoli, and fills a last name when none
        /// was given. ImportReservations saves it only when the reservation's rooms had rates.
        /// </summary>
        private User CreateGuest(ImportedUser user)
        {
            //create guest
            var guest = User.New(_token);
            guest.Type = UserType.Guest;

            string Email = (string.IsNullOrEmpty(user.Email) ? "" : user.Email.Trim());
            Match match = Regex.Match(Email, @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            bool emailOK = match.Success && match.Index == 0 && match.Length == Email.Length;


            if (emailOK)
            {
                guest.Email1 = Email;
            }
            else
            {
                StringBuilder noteChanges = new StringBuilder(guest.Notes);
                noteChanges.AppendLine();
                noteChanges.AppendLine("Current User Email address is invalid : " + Email);
                guest.Notes = noteChanges.ToString();

                guest.Email1 = null;

            }

            guest.FirstName = (string.IsNullOrEmpty(user.Name) ? "" : user.Name.Trim());
            guest.LastName = (string.IsNullOrEmpty(user.Last) ? "" : user.Last.Trim());
            guest.AddressStreet1 = (string.IsNullOrEmpty(user.Address1) ? "" : user.Address1.Trim());
            guest.AddressStreet2 = (string.IsNullOrEmpty(user.Address2) ? "" : user.Address2.Trim());
            guest.AddressCity = (string.IsNullOrEmpty(user.City) ? "" : user.City.Trim());
            // Unknown country names become the "USA" entry, and states are tried by abbreviation,
            // then by name, then kept as written. Without a country, the state is not set at all.
            string country = user.Country;
            if (!string.IsNullOrEmpty(country))
            {
                country = country.Trim();
                var newCountry = Norvedex.Common.Geopoli.FindCountryByName(country);
                if (string.IsNullOrEmpty(newCountry.Name))
                {
                    newCountry = Norvedex.Common.Geopoli.Countries["USA"];
                }
                guest.AddressCountry = newCountry.Name;
                string state = user.State;
                if (!string.IsNullOrEmpty(state))
                {
                    state = state.Trim();
                    var newState = Norvedex.Common.Geopoli.FindStateByAbbreviation(newCountry.Name, state);
                    if (newState == null)
                    {
                        newState = Norvedex.Common.Geopoli.FindStateByName(newCountry.Name, state);
                    }
                    guest.AddressState = (newState != null ? newState.Name : state);

                }

            }
            else
            {
                //we don´t have any country information, assuming USA
                var newCountry = Norvedex.Common.Geopoli.Countries["USA"];

                guest.AddressCountry = newCountry.Name;
            }



            guest.AddressZip = (string.IsNullOrEmpty(user.ZipCode) ? "" : user.ZipCode.Trim());
            guest.Phone1 = (string.IsNullOrEmpty(user.Dayphone) ? "" : user.Dayphone.Trim());
            guest.Phone2 = (string.IsNullOrEmpty(user.Eveningphone) ? "" : user.Eveningphone.Trim());
            guest.Phone3 = (string.IsNullOrEmpty(user.Cellphone) ? "" : user.Cellphone.Trim());
            guest.MarketingPermission = user.Marketing;

            // With no last name, the first name is split on single spaces. "A B" becomes first "A"
            // and last "B", and "A B C" drops "C". "A  B" with two spaces has an empty second
            // token, so the last name becomes "N/A" with a note. The split values are also written
            // back to the ImportedUser.
            if (String.IsNullOrEmpty(guest.LastName))
            {
                string[] individulas = guest.FirstName.Trim().Split(' ');
                if (individulas.Length > 1 && !string.IsNullOrEmpty(individulas[1]))
                {
                    guest.FirstName = user.Name = individulas[0];
                    guest.LastName = user.Last = individulas[1];
                }
                else
                {
                    guest.LastName = "N/A";
                    guest.Notes += "Customer was imported without Last Name.";
                }

            }
            return guest;
        }

        /// <summary>
        /// Builds an unsaved reservation invoice from the feed details, and its notes gather the
        /// special needs and each room's package text.
        /// </summary>
        private Invoice CreateInvoice(string webervationsId, ImportedResDetails resDetails, List<ImportedRoom> rooms, ImportedUser user)
        {
            
            //create invoice
            var inv = Invoice.New(_token);
            inv.DistributionChannelID = webervationsId;
            inv.ConfirmationNumber = webervationsId;
            inv.Type = Invoice.InvoiceType.Reservation;
            inv.Source = "Webervations";
            inv.CheckInDate = resDetails.Arrival;
            inv.CheckOutDate = resDetails.Departure;
            inv.ConfirmationType = Invoice.ReservationConfirmationType.Downloaded;
            inv.BookedOn = ReservationBookedOn.Webervations;

            string special = resDetails.Specialneeds;
            string packages = "";
            // Every room adds a line break, so packages is non-empty whenever rooms exist, and the
            // "Packages: " note is written even when every package text is empty.
            rooms.ForEach(r=>packages += r.Package + Environment.NewLine);

            if (!string.IsNullOrEmpty(special))
            {
                inv.Notes = inv.Notes + "Special Needs: " + special.Trim();
            }
            if (!string.IsNullOrEmpty(packages))
            {
                if (!string.IsNullOrEmpty(inv.Notes))
                {
                    inv.Notes += Environment.NewLine;
                }
                inv.Notes = inv.Notes + "Packages: " + packages.Trim();
            }
            inv.ArrivalTime = resDetails.Time;
            if (!string.IsNullOrEmpty(user.AdditionalGuests))
            {
                inv.GuestNotes = user.AdditionalGuests.Trim();
            }

            inv.Reason = resDetails.Why;
            if (!string.IsNullOrEmpty(inv.Reason))
            {
                inv.Reason.Trim();
            }
            return inv;
        }

        /// <summary>
        /// Collects rooms from every rooms/room node. A room with an empty id attribute is skipped,
        /// while a missing id attribute throws NullReferenceException, which the outer catch in
        /// ImportReservations reports for that reservation.
        /// </summary>
        private static List<ImportedRoom> ImportRoomsData(XmlNode res)
        {
            var rooms = new List<ImportedRoom>();

            foreach (XmlNode ele in res.SelectNodes("./rooms"))
            {
                foreach (XmlNode roomEle in ele.SelectNodes("./room"))
                {
                    var room = new ImportedRoom();
                    room.RoomID = roomEle.Attributes["id"].InnerText;
                    room.Roomname = XmlHelper.GetValue<string>(roomEle, "./roomname");
                    room.Nights = XmlHelper.GetValue<int>(roomEle, "./nights");
                    room.Rates = XmlHelper.GetValue<string>(roomEle, "./rates");
                    if (!string.IsNullOrEmpty(room.RoomID))
                    {
                        rooms.Add(room);
                    }
                }
            }
            return rooms;
        }

        /// <summary>
        /// Zero-amount payments are dropped, so a reservation with only zero payments creates no
        /// accounts or transactions.
        /// </summary>
        private static List<ImportedPaymentDetail> ImportPaymentsData(XmlNode res)
        {
            var payments = new List<ImportedPaymentDetail>();

            foreach (XmlNode ele in res.SelectNodes("./payments"))
            {
                foreach (XmlNode payEle in ele.SelectNodes("./payment"))
                {
                    var payment = new ImportedPaymentDetail();
                    payment.Paytype = XmlHelper.GetValue<string>(payEle, "./paymenttype");
                    payment.Ccname = XmlHelper.GetValue<string>(payEle, "./ccname");
                    payment.Cctype = XmlHelper.GetValue<string>(payEle, "./cctype");
                    payment.Ccnumber = XmlHelper.GetValue<string>(payEle, "./ccnumber");
                    payment.Expmonth = XmlHelper.GetValue<int>(payEle, "./ccexpmonth");
                    payment.Expyear = XmlHelper.GetValue<int>(payEle, "./ccexpyear");
                    payment.Amount = XmlHelper.GetValue<decimal>(payEle, "./amount");
                    if (payment.Amount != 0)
                    {
                        payments.Add(payment);
                    }
                }
            }
            return payments;
        }

        /// <summary>
        /// Reads the resdetails node; if several appear, later ones overwrite earlier values.
        /// </summary>
        private static ImportedResDetails ImportResDetailData(XmlNode res)
        {
            var resDetails = new ImportedResDetails();

            foreach (XmlNode ele in res.SelectNodes("./resdetails"))
            {
                resDetails.Bookdate = XmlHelper.GetValue<DateTime>(ele, "./bookdate");
                resDetails.Arrival = XmlHelper.GetValue<DateTime>(ele, "./arrival");
                resDetails.Time = XmlHelper.GetValue<string>(ele, "./arrivaltime");
                resDetails.Departure = XmlHelper.GetValue<DateTime>(ele, "./departure");
                resDetails.Adults = XmlHelper.GetValue<int>(ele, "./adults");
                resDetails.Children = XmlHelper.GetValue<int>(ele, "./children");
                resDetails.Specialneeds = XmlHelper.GetValue<string>(ele, "./specialneeds");
                resDetails.Why = XmlHelper.GetValue<string>(ele, "./why");
            }
            return resDetails;
        }

        /// <summary>
        /// A discount entry needs a name to be kept. Of its values, Date, Name and Amount are what
        /// AddPackagesDiscounts puts on the line items.
        /// </summary>
        private static List<DiscountElement> ImportDiscounts(XmlNode res)
        {
            var discounts = new List<DiscountElement>();

            foreach (XmlNode ele in res.SelectNodes("./discounts"))
            {
                foreach (XmlNode disEle in ele.SelectNodes("./discount"))
                {
                    var discount = new DiscountElement();
                    discount.Date = XmlHelper.GetValue<DateTime>(disEle, "./date");
                    discount.Name = XmlHelper.GetValue<string>(disEle, "./discountname");
                    discount.Rate = XmlHelper.GetValue<decimal>(disEle, "./rate");
                    discount.Quantity = XmlHelper.GetValue<int>(disEle, "./quantity");
                    discount.Amount = XmlHelper.GetValue<decimal>(disEle, "./amount");
                    if (!string.IsNullOrEmpty(discount.Name))
                    {
                        discounts.Add(discount);
                    }
                }
            }
            return discounts;
        }

        /// <summary>
        /// Same shape as the discount reader: a package entry needs an item name to be kept, and
        /// its Date, Name and Amount feed the line items.
        /// </summary>
        private static List<PackageElement> ImportPackages(XmlNode res)
        {
            var packages = new List<PackageElement>();

            foreach (XmlNode ele in res.SelectNodes("./packages"))
            {
                foreach (XmlNode packEle in ele.SelectNodes("./package"))
                {
                    var package = new PackageElement();
                    package.Date = XmlHelper.GetValue<DateTime>(packEle, "./date");
                    package.Name = XmlHelper.GetValue<string>(packEle, "./itemname");
                    package.Rate = XmlHelper.GetValue<decimal>(packEle, "./rate");
                    package.Quantity = XmlHelper.GetValue<int>(packEle, "./quantity");
                    package.Amount = XmlHelper.GetValue<decimal>(packEle, "./amount");
                    if (!string.IsNullOrEmpty(package.Name))
                    {
                        packages.Add(package);
                    }
                }
            }
            return packages;
        }

        /// <summary>
        /// Keys each tax plan by the date of its last tax node. A plan with no dated tax is
        /// dropped. A second plan on the same date is ignored, and the first one is kept.
        /// </summary>
        private static Dictionary<DateTime, TaxPlanInfo> ImportTaxData(XmlNode res)
        {
            var taxplans = new Dictionary<DateTime, TaxPlanInfo>();

            foreach (XmlNode ele in res.SelectNodes("./taxes"))//just one
            {
                foreach (XmlNode plan in ele.SelectNodes("./taxplan"))// just one for each room
                {
                    var planInfo = new TaxPlanInfo();
                    planInfo.PlanID = plan.Attributes["id"].InnerText; ;
                    DateTime planDate = DateTime.MinValue;
                    foreach (XmlNode tax in plan.SelectNodes("./tax"))//could be 1 or more taxes
                    {
                        var taxinfo = new TaxInfo();
                        taxinfo.TaxID = (tax.Attributes["id"].InnerText); //list of taxIDs
                        // planDate takes each tax's date in turn, so the plan is keyed by the last
                        // one, including a tax later skipped for an empty ID.
                        taxinfo.TaxDate = planDate = XmlHelper.GetValue<DateTime>(tax, "./date");
                        taxinfo.Name = XmlHelper.GetValue<string>(tax, "./taxtype");
                        taxinfo.TaxedAmount = XmlHelper.GetValue<decimal>(tax, "./taxable");
                        taxinfo.Rate = XmlHelper.GetValue<decimal>(tax, "./taxrate");
                        taxinfo.Amount = XmlHelper.GetValue<decimal>(tax, "./amount");
                        if (!string.IsNullOrEmpty(taxinfo.TaxID))
                        {
                            planInfo.Taxes.Add(taxinfo);
                        }
                    }
                    if (!string.IsNullOrEmpty(planInfo.PlanID) && planDate != DateTime.MinValue && !taxplans.ContainsKey(planDate))
                    {
                        taxplans.Add(planDate, planInfo);
                    }
                }
            }
            return taxplans;
        }

        /// <summary>
        /// Turns the feed's rate text, a comma-separated list of 'month/day - $price' items, into a
        /// price per night. Each item goes through GetRateDateCombo and GetRateDateComboValues and
        /// is dated in the check-in year, and a date earlier than the previous one moves to the
        /// next year. When nothing parses, every night gets a price of 0. Any exception is logged,
        /// and the prices gathered so far are returned without the zero fill.
        /// </summary>
        public Dictionary<DateTime, decimal> ParseRates(string pRateString, DateTime checkinDate, int nights, out bool addToNotes, string pWebervationsId)
        {
            var result = new Dictionary<DateTime, decimal>();
            addToNotes = false;

            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    int rateYear = checkinDate.Year;
                    // Line breaks and tabs become spaces before the split on commas, so items
                    // spread over several lines still separate.
                    var dateRates = pRateString.Replace(Environment.NewLine, " ").Replace("\t", " ").Split(',');
                    var theDate = DateTime.Today;
                    DateTime oldDate = DateTime.MinValue;
                    decimal thePrice = 0;
                    bool addNote = false;

                    foreach (string DateRate in dateRates)//splits the string  into array.
                    {
                        //parse each date rate combo
                        var ratecombo = GetRateDateCombo(DateRate, out addNote);
                        if (!string.IsNullOrEmpty(ratecombo))
                        {
                            if (GetRateDateComboValues(ratecombo, rateYear, out theDate, out thePrice, pWebervationsId))
                            {
                                // Handles stays over the year end: with check-in year Y, items
                                // 12/31 and 1/1 give Y-12-31 and then Y-01-01, which is earlier,
                                // so it becomes (Y+1)-01-01.
                                if (theDate < oldDate)
                                {
                                    theDate = theDate.AddYears(1);
                                }
                                oldDate = theDate;
                                // Add throws on a repeated night, which ends parsing through the
                                // catch below.
                                result.Add(theDate, thePrice);
                            }
                        }
                        if (addNote)
                        {
                            addToNotes = true;
                        }
                    }
                    if (result.Count == 0)
                    {
                        //add zero rates for each night to make the BE happy.
                        for (int i = 0; i < nights; i++)
                        {
                            result.Add(checkinDate.AddDays(i), 0);
                        }
                    }
                }
                catch (Exception)
                {
                    Info(string.Format("Couldn't parse: {0}. Webervations Reservation ID {2} {1} ", pRateString, Environment.NewLine, pWebervationsId));
                }
            }
            return result;
        }


        /// <summary>
        /// Try to get the date salePair from a strin. this will adjust as needed if the string  is pointing at a 2 digit year.
        /// THEN BE WARNED THIS IS AN UNTESTED BEHAVIOR!
        /// </summary>
        /// <param name="pString">the string  to parse</param>
        /// <param name="pRateYear">the year that the resultant date would have otherwise.</param>
        /// <param name="oDate"></param>
        /// <param name="oPrice"></param>
        /// <param name="pWebervationsId"></param>
        /// <returns>true if the string  had meaningful  contetn</returns>
        private bool GetRateDateComboValues(string pString, int pRateYear, out DateTime oDate, out decimal oPrice, string pWebervationsId)
        {
            //# parse the date and rate from each unit of the string.
            //strip off any leading or tailing spaces that might appear and create a list from splitting the dateRate string  along the '-' char
            oDate = DateTime.Today;
            oPrice = 0;
            // Splits the normalised item at '-' into date and price, so "3/7 -$123.45" gives "3/7
            // " and "$123.45". A negative price or a hyphenated date adds a part, and the item is
            // then rejected.
            IList<string> nameValuePair = pString.Trim().Split('-');

            //verify that the Split returns a balanced split, (there are two items in the split)
            if (nameValuePair.Count != 2)
            {
                Info(string.Format("Webervations Error. Split wasn't balanced. GetRateDateCombo could not parse: {0}. Webervations Reservation Id {2} {1}", pString, Environment.NewLine, pWebervationsId));
                //should the date and price be blank, we don't want those.
                return false;
            }

            //save the date and price to a key/value pair list

            //once we parsed the values, let's check if the string  looks off somehow( putting in the year instead of the date like this result: 03/01/2008
            try
            {
                // DateTime.Parse follows the current culture, so "3/7" is March 7 under a
                // month/day culture and July 3 under day/month; only the month and day are kept
                // below.
                oDate = DateTime.Parse(nameValuePair[0].Trim());
            }
            catch (Exception)
            {
                //change that into "03/01/29".
                if (nameValuePair[0].Trim().EndsWith("29"))
                {
                    // Only text ending in "29" is retried with the rate year appended; any other
                    // parse failure is rethrown to ParseRates.
                    oDate = Convert.ToDateTime(nameValuePair[0].Trim() + '/' + pRateYear);
                }
                else
                {
                    throw;
                }
            }
            // The parsed year is replaced by the check-in year, so a 2/29 item in a non-leap year
            // throws here.
            oDate = new DateTime(pRateYear, oDate.Month, oDate.Day);
            // The dollar sign is removed and the rest is parsed as a decimal in the current
            // culture, so "$123.45" gives 123.45.
            oPrice = decimal.Parse(nameValuePair[1].Trim().Replace("$", ""));
            return true;
        }

        /// <summary>
        /// Holds one room's rack rate row from the scenario 1 rate query; the reader overwrites
        /// each field, including minStay's starting value of 1.
        /// </summary>
        private class RateInfo
        {
            public int id;
            public decimal weekRate;
            public decimal weekendRate;
            public int minStay = 1;
        }
        /// <summary>
        /// Assuming a date salePair in the format of 'date - price'... get those parts from a string  that holds many Dates and Prices,
        ///  in the form: date - price, date - price, date - price. AND ALSO handle some 'extra' rates that are written in this form:
        /// "3/7 - 123.45 for 2, 4/8 - 123.45 for 2"  (appears to be SOME kind of treatment for treating multiple rooms at a discount)
        /// </summary>
        /// <param name="pRateString">string  in the form 'date - 1.23 for 2, date - 1.23 for 2 ...' </param>
        /// <param name="oAddToNotes">Returned as true if we had trouble reading the string  that would mean that data might not be imported correctly</param>
        /// <returns></returns>
        private static string GetRateDateCombo(string pRateString, out bool oAddToNotes)
        {
            // Trace for "3/7 - $123.45 for 2": dateend is 1, yearSep 4, dollarPos 6 and space 13,
            // so day is "3", year is "7 " and price is "123.45". The result is "3/7 -$123.45",
            // with oAddToNotes set because " for 2" was dropped.
            oAddToNotes = false;
            //Remove Spaces
            pRateString = pRateString.Trim();
            //First Check for the Date, 
            int dateend = pRateString.LastIndexOf('/');
            // An item with no '/' returns an empty string, which ParseRates skips without a note.
            if (dateend < 0)
            {
                return "";
            }
            //Second Scan to the year Separator
            int yearSep = pRateString.IndexOf('-', dateend);
            //Now For the dollar sign($) That separates the Date from the Price
            int dollarPos = pRateString.IndexOf('$', yearSep);
            //Find the space, could have a comment
            int space = pRateString.IndexOf(' ', Math.Max(dollarPos, yearSep));


            string day, year, price;
            // When the slash sits within the first three characters, everything before it is taken
            // as-is. Otherwise the two characters before the slash are used, a leading non-digit
            // is dropped and the note flag is set, so "x 3/5 - $90" gives "3".
            if (dateend < 3)
            {
                //not enough space for the day and month
                day = pRateString.Substring(0, dateend);
            }
            else
            {
                //can't trust this value, for example this value could appear: "ate - 1/4/2008", as you can see, webervations put a weird value on the string  
                oAddToNotes = true;
                day = pRateString.Substring(dateend - 2, 2);//i take 2 from the position and search the day and month, this will continue until find a PURE month.
                if (!Char.IsNumber(day[0]))
                {
                    day = day[1].ToString();//doesn't have leading 0, hmmm we could be on the year position
                }
            }
            // The text between the last '/' and the next '-' is kept whole, including any trailing
            // space, and is trimmed later in GetRateDateComboValues.
            year = pRateString.Substring(dateend + 1, yearSep - dateend - 1);

            // A space after the price start marks extra text, such as "for 2". The price is cut at that
            // space, and the note flag records that the remainder was discarded.
            if (space > 0)
            {
                oAddToNotes = true;//this means we dropped information
                price = pRateString.Substring(dollarPos + 1, space - dollarPos - 1);

            }
            else
            {
                // Without a later space, the price runs to the end of the item, so "3/7 - $90"
                // gives "90".
                price = pRateString.Substring(dollarPos + 1);
            }

            return string.Format("{0}/{1}-${2}", day, year, price);
        }

        /// <summary>
        /// Reads the guest node into an ImportedUser. The two additional-guest fields are joined
        /// with a line break when the first one is present, and marketing is allowed only for a
        /// case-insensitive "y".
        /// </summary>
        private static ImportedUser ImportGuestData(XmlNode res)
        {
            var user = new ImportedUser();

            foreach (XmlNode ele in res.SelectNodes("./guest"))
            {
                user.Name = XmlHelper.GetValue<string>(ele, "./fname");
                user.Last = XmlHelper.GetValue<string>(ele, "./lname");
                user.Address1 = XmlHelper.GetValue<string>(ele, "./address1");
                user.Address2 = XmlHelper.GetValue<string>(ele, "./address2");
                user.City = XmlHelper.GetValue<string>(ele, "./city");
                user.State = XmlHelper.GetValue<string>(ele, "./state");
                user.Country = XmlHelper.GetValue<string>(ele, "./country");
                user.Dayphone = XmlHelper.GetValue<string>(ele, "./dayphone");
                user.Eveningphone = XmlHelper.GetValue<string>(ele, "./eveningphone");
                user.Cellphone = XmlHelper.GetValue<string>(ele, "./cellphone");
                user.Email = XmlHelper.GetValue<string>(ele, "./email");
                user.ZipCode = XmlHelper.GetValue<string>(ele, "./zipcode");
                user.AdditionalGuests = XmlHelper.GetValue<string>(ele, "./addguest1");
                if (!string.IsNullOrEmpty(user.AdditionalGuests))
                {
                    user.AdditionalGuests += Environment.NewLine;
                }
                user.AdditionalGuests += XmlHelper.GetValue<string>(ele, "./addguest2");
                var marketing = XmlHelper.GetValue<string>(ele, "marketingallowed");
                user.Marketing = (!String.IsNullOrEmpty(marketing) && marketing.ToLower().Equals("y"));
            }
            return user;
        }

        /// <summary>
        /// Cleans the feed text and parses it into an XmlDocument; on a parse error it logs the
        /// exception and returns null instead of throwing.
        /// </summary>
        public static XmlDocument CleanAndLoadXml(string pString)
        {
            Log.Debug("Parsing response string for bad input");
            //MinimalService.FetchXMLResponse returns a string that has
            // three unicode chars at the start of the page
            //The RemoveGarbage routine removes these
            pString = Norvedex.Common.Str.RemoveGarbage(pString);
            // Removes every literal "<unused>" text before parsing.
            pString = pString.Replace("<unused>", "");

            try
            {
                // An '&' that does not start a named entity becomes "&amp;". Numeric references
                // such as "&#38;" are escaped too, because they do not match [a-zA-Z]+;.
                pString = Regex.Replace(pString, @"&(?![a-zA-Z]+;)", "&amp;", RegexOptions.None);
                var result = new XmlDocument();
                result.LoadXml(pString);

                return result;
            }
            catch (Exception exc)
            {
                string errstr =
                        string.Format("An error occurred parsing a Webervations response.{0}{1}",
                                      Environment.NewLine,
                                      exc);

                Log.Error(errstr, exc);

                return null;
            };
        }

        #endregion

        #region Credentials

        /// <summary>
        /// These credentials and the feed address are read by DownloadFeeds, and UrlFeed is checked
        /// by ImportReservations before any download.
        /// </summary>
        public string UserLogin { get; set; }

        public string UserPassword { get; set; }

        public string UserDomain { get; set; }

        public string UrlFeed { get; set; }

        
        #endregion

        /// <summary>
        /// One merged out-of-service range for a Weber room. Start and End are the first and last
        /// days of the run, both included, and Reason comes from the row that opened the range.
        /// </summary>
        private class OOS
        {
            public int RoomID { get; set; }

            public DateTime Start { get; set; }

            public DateTime End { get; set; }

            public string Reason
            {
                get;
                set;
            }
        }
    }
}
