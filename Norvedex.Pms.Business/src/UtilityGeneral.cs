/*
 * Provides two business-layer helpers. EntityTypeMap translates between table names and business
 * object types using one fixed table, building a lookup in each direction on first use.
 * OutOfServiceManager marks rooms out of service, or clears that mark, over date ranges. Its
 * constructor loads the existing out-of-service and booked line items for the range into per-room,
 * per-date lookups. Mark only queues work records, and Save replays the queue against line items
 * tied to a special invoice and container, which GetEntities may replace with a fresh pair.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
namespace Norvedex.Pms.Business
{
	public static class EntityTypeMap
	{
        /// <summary>
        /// Each entry pairs a table name with a type. A table may appear many times because several
        /// types share one table, but each type may appear only once.
        /// </summary>
        private static object[][] _map = new object[][] {
			new object[]{"MetaAttributes", typeof(MetaAttribute)},
			new object[]{"Companies", typeof(Company)},
			new object[]{"Users", typeof(User)},
			new object[]{"JobSchedule", typeof(Job)},
			new object[]{"ActivityLog", typeof(Activity)},
			new object[]{"EntityHistory", typeof(EntityHistory)},
			new object[]{"Invoices", typeof(Invoice)},
			new object[]{"Invoices", typeof(GroupInvoice)},
			new object[]{"Products", typeof(Extra)},
			new object[]{"Products", typeof(Room)},
			new object[]{"Products", typeof(Package)},
			new object[]{"Products", typeof(Discount)},
			new object[]{"ProductTypes", typeof(ProductType)},
			new object[]{"BaseRates", typeof(BaseRate)},
			new object[]{"TaxPlans", typeof(TaxPlan)},
			new object[]{"Taxes", typeof(Tax)},
			new object[]{"LineItems", typeof(LineItem)},
			new object[]{"PaymentAccounts", typeof(CreditCardAccount)},
			new object[]{"PaymentAccounts", typeof(PrePaidAccount)},
			new object[]{"PaymentAccounts", typeof(GroupAccount)},
			new object[]{"PaymentAccounts", typeof(CashAccount)},
			new object[]{"PaymentAccounts", typeof(CheckAccount)},
			new object[]{"PaymentAccounts", typeof(GiftCertificateAccount)},
			new object[]{"PaymentAccounts", typeof(DirectDepositAccount)},
			new object[]{"PaymentAccounts", typeof(OtherAccount)},
			new object[]{"Transactions", typeof(Transaction)},
			new object[]{"MetaAttributes", typeof(Occasion)},
			new object[]{"RevenueAccounts", typeof(RevenueAccount)},
			new object[]{"RateTypes", typeof(RateType)},
			new object[]{"Seasons", typeof(Season)},
			new object[]{"UserLinks", typeof(UserLink)},
			new object[]{"RateMatrix", typeof(EffectiveRate)},
			new object[]{"TaxMatrix", typeof(EffectiveTax)},
			new object[]{"TaxPlansTaxesLink", typeof(TaxPlanTaxLink)},
			new object[]{"Linker", typeof(ManyToManyLink)},
			new object[]{"PackageProductLink", typeof(PackageExtraLink)},
			new object[]{"PackageProductLink", typeof(PackageRoomLink)},
			new object[]{"Templates", typeof(Template)},
			new object[]{"Containers", typeof(Container)},
			new object[]{"MetaAttributes", typeof(ThirdPartyGiftCertificate)},
			new object[]{"Products", typeof(GiftCertificate)},
			new object[]{"Products", typeof(PrePaidAccountProduct)},
			new object[]{"Products", typeof(GroupAccountProduct)},
			new object[]{"MetaAttributes", typeof(CustomBeTemplate)},
		};

		/// <summary>
		/// Fetches the Entity Type (ie Business Object Name) based on the given dbtable name/
		/// </summary>
		/// <param name="tableName">the table to search on</param>
		/// <returns>System.Type</returns>
		public static Type GetEntityTypeByTableName(string tableName)
		{
            // Built lazily on first use with no locking, so concurrent first calls may each build
            // the table; it is published only once full.
            if (_byTable == null)
            {
                // Only the first type listed for a table is kept, so Products maps to Extra,
                // PaymentAccounts to CreditCardAccount and MetaAttributes to MetaAttribute;
                // reordering entries changes these results.
                Hashtable byTable = new Hashtable();
                for (int i = 0; i < _map.Length; i++)
                {
                    if (!byTable.Contains(_map[i][0]))
                        byTable.Add(_map[i][0], _map[i][1]);
                }
                _byTable = byTable;
            }

            // An unknown name, including one that differs only in case, throws instead of
            // returning null.
            if (!_byTable.ContainsKey(tableName))
            {
                throw new EntityTypeMapException(tableName);
            }
            return (Type)_byTable[tableName];
		}

		/// <summary>
		/// Given an EntityType (BusinessObject Name) fetches the table name that holds it's repository.
		/// </summary>
		/// <param name="entityType">the entityType to search for</param>
		/// <returns>string</returns>
		public static string GetTableNameByEntityType(Type entityType)
		{
            if (_byType == null)
            {
                Hashtable byType = new Hashtable();
                for (int i = 0; i < _map.Length; i++)
                {
                    // Each type must appear only once in the map; a duplicate type makes
                    // Hashtable.Add throw.
                    byType.Add(_map[i][1], _map[i][0]);
                }
                _byType = byType;
            }

            // Types are matched exactly, so a subclass that is not itself listed throws even if
            // its base type is listed.
            if (!_byType.ContainsKey(entityType))
            {
                throw new EntityTypeMapException(entityType);
            }
            return (string)_byType[entityType];

		}

		/// <summary>
		/// Both lookups start null, are filled on the first call to their method, and are then
		/// shared by all callers.
		/// </summary>
		private static Hashtable _byTable;
		private static Hashtable _byType;
	}

    /// <summary>
    /// One queued request: the rooms, an inclusive date range whose times of day are ignored, and
    /// whether to mark or clear.
    /// </summary>
    [Serializable]
    public class OutOfServiceWorkRecord
    {
        public IList<double> rooms;
        public DateTime dtBegin;
        public DateTime dtEnd;
        public OutOfServiceStatus status;
        public string label;
        public OutOfServiceWorkRecord(IList<double> rooms, DateTime dtBegin, DateTime dtEnd, OutOfServiceStatus status, string label)
        {
            this.rooms = rooms;
            this.dtBegin = dtBegin;
            this.dtEnd = dtEnd;
            this.status = status;
            this.label = label;
        }
    }
    public class OutOfServiceManager : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance: when true, OutOfService marking also covers
        /// dates where the room already has a booked line item.
        /// </summary>
        public static bool Force = false;
        
        #region Private Data
        /// <summary>
        /// Serializable because a list of these records is zip-serialized into the blob of the
        /// OOSInvoices meta attribute.
        /// </summary>
        [Serializable]
        private class OOSInvoiceRecord
        {
            public DateTime LastUsed { get; set; }
            public double InvoiceID { get; set; }
            public double ContainerID { get; set; }
        }

        private double oosInvoiceID;
        private double oosContainerID;
        private StateToken _token;

        private LineItemCollection licoos;
        private LineItemCollection licbooked;

        /// <summary>
        /// Keyed by room ID, then by calendar date, each giving the line item for that room and
        /// day; booked is used only to skip booked days when marking.
        /// </summary>
        private Norvedex.Common.WorkingDictionary<double, System.Collections.Generic.Dictionary<DateTime, LineItem>>  oos;
        private Norvedex.Common.WorkingDictionary<double, System.Collections.Generic.Dictionary<DateTime, LineItem>>  booked;

        private DateTime _start;
        private DateTime _end;
        #endregion
        #region Initialization
        /// <summary>
        /// Reads the current out-of-service invoice and container IDs, then uses the stored
        /// OOSInvoices record list to decide whether to replace them. When the last record's
        /// LastUsed is more than 180 days old, it creates a new invoice, marks it deleted and saves
        /// it, takes its lodging container, makes both IDs the special entities, and saves the
        /// updated list back.
        /// </summary>
        private void GetEntities()
        {
            oosInvoiceID = SpecialEntities.OutOfServiceInvoice.Get(_token).Value;
            oosContainerID = SpecialEntities.OutOfServiceContainer.Get(_token).Value;

            MetaAttribute ma = MetaAttribute.Get(_token, MetaCategory.PropertySettings, "OOSInvoices");

            System.Collections.Generic.List<OOSInvoiceRecord> list = null;
            // With no stored attribute, a new one is built and seeded with one record for the
            // current pair dated 181 days back, past the 180-day test below, so a first run
            // normally goes on to create a new invoice.
            if (ma == null)
            {
                ma = MetaAttribute.New(_token);
                ma.Category = MetaCategory.PropertySettings.ToString();
                ma.Name = "OOSInvoices";
                ma.Status = Status.Active;

                list = new System.Collections.Generic.List<OOSInvoiceRecord>();
                list.Add(new OOSInvoiceRecord() { LastUsed = DateTime.Today.AddDays(-181).ToUniversalTime(), InvoiceID = oosInvoiceID, ContainerID = oosContainerID });
            }
            // An existing attribute with no blob leaves list null, so no date check runs and the
            // current pair stays in use.
            if (list == null && ma.BlobValue != null)
            {
                list = (System.Collections.Generic.List<OOSInvoiceRecord>)Norvedex.Common.Lib.ZipDeserialize(ma.BlobValue);
            }
            DateTime? lastUsed = null;
            if (list != null && list.Count > 0) {
                lastUsed = list[list.Count - 1].LastUsed;
            }
            if (lastUsed.HasValue)
            {
                if (DateTime.Today.ToUniversalTime().Subtract(lastUsed.Value).Days > 180)
                {
                    // If the first record is not for the current invoice, a record for the current
                    // IDs is appended; otherwise the first record's date is refreshed. Either way
                    // this happens before oosInvoiceID is replaced below, so the record names the
                    // pair being retired.
                    if (list[0].InvoiceID != oosInvoiceID)
                        list.Add(new OOSInvoiceRecord() { LastUsed = DateTime.Today.ToUniversalTime(), InvoiceID = oosInvoiceID, ContainerID = oosContainerID });
                    else
                        list[0].LastUsed = DateTime.Today.ToUniversalTime();

                    #region spawn temporary invoice + container
                    Invoice invoice = Invoice.New(_token);
                    Container container = invoice.AddNewLodging();
                    invoice.SetAsDeleted();
                    invoice.InsertReservationSoldActivity = false; // no need to record this in the activity table

                    invoice.Save();
                    SpecialEntities.OutOfServiceInvoice.Set(invoice.ID, _token);
                    oosInvoiceID = invoice.ID;

                    SpecialEntities.OutOfServiceContainer.Set(container.ID, _token);
                    oosContainerID = container.ID;

                    // The list is saved only on this rotation path, which is also the only place a
                    // newly built attribute is saved.
                    ma.BlobValue = Norvedex.Common.Lib.ZipSerialize(list);
                    ma.Save();
                    #endregion
                }
            }
        }
        #endregion

        private System.Collections.Generic.List<OutOfServiceWorkRecord> _workRecords = new System.Collections.Generic.List<OutOfServiceWorkRecord>();

        /// <summary>
        /// Call order matters: GetEntities runs before any line item can be spawned, so new items
        /// attach to the current invoice and container.
        /// </summary>
        public OutOfServiceManager(StateToken token, System.DateTime start, System.DateTime end)
        {
            _token = token;
            // this start is adjusted to get any previous days oos
            _start = start.AddDays(-1);
            _end = end.AddDays(1); // again adjusted to capture ending day items

            GetEntities();
            licoos = LineItemCollection.GetOutOfService(_token, _start, _end);
            licbooked = LineItemCollection.GetOutOfService_Booked(_token, _start, _end);

            oos = new Norvedex.Common.WorkingDictionary<double, System.Collections.Generic.Dictionary<DateTime, LineItem>>();
            booked = new Norvedex.Common.WorkingDictionary<double, System.Collections.Generic.Dictionary<DateTime, LineItem>>();

            // Items are keyed by ProductID and date only, so a later item for the same room and
            // day replaces an earlier one in the lookup. Later code reads oos[r] and booked[r] for
            // rooms never added here.
            foreach (LineItem li in licoos)
            {
                oos[li.ProductID.Value][li.Date.Date] = li;
            }
            foreach (LineItem li in licbooked)
            {
                booked[li.ProductID.Value][li.Date.Date] = li;
            }

        }
        /// <summary>
        /// Creates and immediately saves an active out-of-service line item for one room and day on
        /// the current special invoice and container.
        /// </summary>
        private LineItem SpawnLineItem(DateTime dt, double productID, string label)
        {
            LineItem li = LineItem.New(_token);
            li.ProductID = productID;
            li.Date = dt;
            li.Type = LineItem.LineItemType.OutOfService;
            li.Status = LineItem.LineItemStatus.Active;
            li.InvoiceID = oosInvoiceID;
            li.ContainerID = oosContainerID;
            li.SuppressMarkAsChild();
            li.Name = label;
            li.Save();
            return li;

        }
        #region public methods
        #region Execute

        /// <summary>
        /// Marks a room as stopsell, sets as active if already stopsell or deleted.
        /// </summary>
        /// <param name="room">Room Entity ID</param>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <param name="status">OutOfServiceStatus</param>
        /// <param name="label">The visible string seen in the LineItem (reservations), set to null to make empty string.</param>
        public void Mark(double room, DateTime dtBegin, DateTime dtEnd, OutOfServiceStatus status, string label)
        {
            this.Mark(new List<double>(new double[] { room }), dtBegin, dtEnd, status, label);
        }

        /// <summary>
        /// Marks rooms as stopsell, sets as active if already stopsell or deleted.
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <param name="status">OutOfServiceStatus</param>
        /// <param name="label">The visible string seen in the LineItem (reservations), set to null to make empty string.</param>
        public void Mark(IList<double> rooms, DateTime dtBegin, DateTime dtEnd, OutOfServiceStatus status, string label)
        {
            // Nothing is written here; the request waits for Save. The rooms list is stored by
            // reference, so later changes to it affect the pending record.
            _workRecords.Add(new OutOfServiceWorkRecord(rooms, dtBegin, dtEnd, status, label));
        }

        private void ExecuteWorkRecord(OutOfServiceWorkRecord wr)
        {
            try
            {
                IList<double> rooms = wr.rooms;
                DateTime beginDate = wr.dtBegin.Date;
                DateTime endDate = wr.dtEnd.Date;
                OutOfServiceStatus status = wr.status;

                switch (status)
                {
                    case OutOfServiceStatus.OutOfService:
                        // Both ends are inclusive once the time is dropped: from the 1st at 18:00
                        // to the 3rd at 09:00 covers the 1st, 2nd and 3rd.
                        for (DateTime d = beginDate; d <= endDate; d = d.AddDays(1))
                        {
                            foreach (double r in rooms)
                            {
                                // A booked room-day is skipped unless Force is set.
                                if (Force || !booked[r].ContainsKey(d))
                                {
                                    if (oos[r].ContainsKey(d))
                                    {
                                        // Reactivating an existing item sets its status and saves it.
                                        oos[r][d].Status = LineItem.LineItemStatus.Active;
                                        oos[r][d].SuppressMarkAsChild();
                                        oos[r][d].Save();
                                        continue;
                                    }
                                    else
                                    {
                                        // A null label becomes an empty name. The new item is
                                        // stored in the lookup, so a later record in the same Save
                                        // finds and reactivates it instead of creating a second
                                        // one.
                                        oos[r][d] = SpawnLineItem(d, r, wr.label ?? "");
                                        continue;
                                    }
                                }
                            }
                        }
                        break;
                    // Every status other than OutOfService clears: existing items for the dates
                    // are set to Deleted, days with no item are left alone, and booked items are
                    // not consulted.
                    default:
                        for (DateTime d = beginDate; d <= endDate; d = d.AddDays(1.0d))
                        {
                            foreach (double r in rooms)
                            {
                                if (oos[r].ContainsKey(d))
                                {
                                    if (oos[r][d].Status != LineItem.LineItemStatus.Deleted)
                                    {
                                        oos[r][d].Status = LineItem.LineItemStatus.Deleted;
                                        oos[r][d].SuppressMarkAsChild();
                                        oos[r][d].Save();
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Each line item is saved as it changes, so when an exception is logged and
                // rethrown here, the earlier changes from this and prior records stay saved.
                Norvedex.Common.Log.Error(e);
                throw e;
            }
        }
        #endregion
        public void Dispose()
        {
        }
        /// <summary>
        /// Replaces the queue, dropping any records added through Mark, then runs it.
        /// </summary>
        public void Save(List<OutOfServiceWorkRecord> workRecords)
        {
            _workRecords = workRecords;
            this.Save();
        }
        /// <summary>
        /// Runs records in queue order. The queue is not cleared afterwards, so another call
        /// repeats the same records.
        /// </summary>
        public void Save()
        {
            foreach (OutOfServiceWorkRecord wr in _workRecords)
            {
                this.ExecuteWorkRecord(wr);
            }
        }
        #endregion
        /// <summary>
        /// Fetches every out-of-service line item from a fixed early date through end, sets each to
        /// Deleted, and saves the collection once. Failure messages are gathered into the returned
        /// text, for example "Processed 3 of 3 OOS LineItems. Exceptions: none" when nothing
        /// failed. The processed count only counts status changes made before the save, so it does
        /// not show whether that save succeeded.
        /// </summary>
        public static string CleanUpOldOOS(StateToken token, DateTime end)
        { // cleans up items from last empty oos
            string errors = "";

            LineItemCollection licol = LineItemCollection.GetLineitemsByType(token, LineItem.LineItemType.OutOfService, new DateTime(1990, 1, 1), end);

            int deletedItems = 0;
            foreach (LineItem li in licol)
            {
                try
                {
                    li.Status = LineItem.LineItemStatus.Deleted;
                    deletedItems++;
                }
                catch (Exception e)
                {
                    if (errors != e.Message) errors += e.Message + ", ";
                }
            }
            try
            {
                licol.Save();
            }
            catch (Exception e)
            {
                if (errors != e.Message)
                    errors += e.Message + ", ";
            }
            if (string.IsNullOrEmpty(errors)) errors = "none";
            errors = errors.Insert(0, string.Format("Processed {0} of {1} OOS LineItems. Exceptions: ", deletedItems, licol.Count));
            return errors;
        }
        /// <summary>
        /// Runs the same query as CleanUpOldOOS and returns only how many items it would process.
        /// </summary>
        public static int GetOldOOSAmount(StateToken token, DateTime end)
        {
            LineItemCollection licol = LineItemCollection.GetLineitemsByType(token, LineItem.LineItemType.OutOfService, new DateTime(1990, 1, 1), end);
            return licol.Count;
        }
    }
}
