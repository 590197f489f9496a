/*
 * Models a group booking as an invoice that sums up a set of linked sub-invoices (reservations).
 * Fetching loads the base invoice, finds the product of its GroupAccount line item, and then calls
 * RefreshGroupData. That method reloads one InvoicesInfo row per linked sub-invoice and recomputes
 * the cached guest, night, money, date and room fields. Most overridden properties only read those
 * cached fields, so they show the state as of the last refresh, while SubInvoicesInfo re-queries
 * on every read. Adding or removing a sub-invoice rewrites the linker rows through the data
 * portal, updates the child invoice, and then calls UpdateGroup to re-derive the group's dates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Norvedex.Common;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class GroupInvoice : Invoice
    {
        private int _adults;
        private int _children;
        /// <summary>
        /// _totalNights counts distinct calendar days that have an active room line item across all
        /// sub-invoices, while _totalNightsReserved sums those line items; two rooms on the same
        /// single night give 1 and 2.
        /// </summary>
        private int _totalNights;
        private int _totalNightsReserved;
        
        /// <summary>
        /// ProductID of this invoice's GroupAccount line item; it stays null when the fetch finds
        /// no such item, and then GroupAccount returns null and UpdateBalance does nothing.
        /// </summary>
        protected double? _accountProductID;
        protected decimal _totalAmount;
        private decimal _charges;
        private decimal _taxes;
        /// <summary>
        /// Sums only the positive dues of the sub-invoices, so an overpaid reservation does not
        /// lower the group figure: dues of 100 and -30 give 100, not 70.
        /// </summary>
        protected decimal _totalDue;
        protected decimal _totalPaid;
        /// <summary>
        /// Stays null until RefreshGroupData runs; CanChangeCheckinCheckoutDates and Delete read
        /// its Count directly, so they need a fetched or refreshed object.
        /// </summary>
        private List<InvoicesInfo> _subinvoices;


        #region DataPortal members and supporting methods
        // for web retrieval
        [Serializable]
        private class Criteria : Invoice.Criteria
        {
            /// <summary>
            /// Carries only the invoice id; Get casts the portal's result to GroupInvoice for this
            /// criteria type.
            /// </summary>
            public Criteria(double invoiceID)
                : base(invoiceID)
            { }
        }

        //DataPortal for Fetch
        public static new GroupInvoice Get(double invoiceID)
        {
            GroupInvoice g = (GroupInvoice)ClientDataPortal.Fetch(new Criteria(invoiceID));
            
            // An object that is still new after the fetch means no invoice row was loaded, so
            // callers get null instead of an empty group.
            if (g.IsNew)
                g = null;

            return g;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // The base fetch sets ID, which the line-item query below filters on.
            base.DataPortal_Fetch(criteria);

            //get the account Product for this Group
            using (IDataReader dr2 = Db.ExecuteReader("Select ProductID from LineItems where Type=@TYPE and InvoiceID=@ID", DbParam.DoubleIn("@ID", ID), DbParam.StringIn("@TYPE", LineItem.LineItemType.GroupAccount)))
            {
                // Only the first matching row is read; with none, _accountProductID keeps its
                // previous value (null on a fresh object).
                if (dr2.Read())
                    _accountProductID = dr2.GetDouble(0);
            }

            RefreshGroupData();
            // Snapshot of the loaded name; Save compares against it to detect a rename that must
            // be pushed to the account and the sub-invoices.
            FormerGroupName = GroupName;
        }
        #endregion

        /// <summary>
        /// Instances come from the data portal fetch, NewGroup, or GetSample rather than direct
        /// construction.
        /// </summary>
        protected GroupInvoice()
        { }


        /// <summary>
        /// Creates the group in four steps: it saves a plain invoice to obtain an ID, creates a
        /// GroupAccount named after the group, adds a line item that ties the account into the
        /// invoice's extras, and saves again. It then re-fetches by ID so the returned object is a
        /// GroupInvoice with its account product and aggregates loaded.
        /// </summary>
        public static GroupInvoice NewGroup(StateToken token, string groupName, double userID)
        {

            Invoice i = Invoice.New(token);
            i.GroupName = groupName;
            i.PrimaryContact = User.Get(userID);
            i.Type = Invoice.InvoiceType.Group;
            i.ApplyEdit();
            // Save returns the persisted instance, so the later edits and the second save must
            // work on that instance.
            i = i.Save();

            //create an account for group invoice
            GroupAccount a = GroupAccount.New(token, userID, 0);
            a.AccountNumber = groupName;//both account number and description will be group name
            a.Name = "Group Account: " + groupName;
            // The account is saved before it is attached, so the line item below refers to a
            // stored account.
            a.Save();
            

            //create a corresponding account item on the group invoice
            LineItem li = i.ExtrasContainer.LineItems.AddNew(token);
            // Dated now at creation; UpdateGroup later moves this date to the group's check-in
            // date.
            i.SetGroupAccountLineItem(li, a, DateTime.Now);
            i.ApplyEdit();

            i.Save();



            // Loads a fresh copy through the group fetch path so _accountProductID and the
            // aggregates are populated.
            return Get(i.ID);
        }


        /// <summary>
        /// Display text set by RefreshGroupData: a single room's name, "N rooms" once the running
        /// count passes one, or empty.
        /// </summary>
        public string Rooms
        {
            get;
            protected set;
        }

        protected string FormerGroupName = "";

        /// <summary>
        /// These sentinels mean "no sub-invoice seen yet"; CheckInDate and CheckOutDate fall back
        /// to the stored base values while they remain.
        /// </summary>
        private DateTime _groupCheckIn = DateTime.MaxValue;
        private DateTime _groupCheckOut = DateTime.MinValue;

        /// <summary>
        /// Resets every aggregate, reloads the sub-invoice rows from the database, and sums them.
        /// It is called on fetch, on every read of SubInvoicesInfo, and from UpdateGroup, so all
        /// cached totals are replaced each time.
        /// </summary>
        private void RefreshGroupData()
        {
            // Collects the union of room dates across sub-invoices, so a night used by several
            // reservations counts once toward _totalNights.
            List<DateTime> daysWithRooms = new List<DateTime>();
            _adults = 0;
            _children = 0;
            _totalAmount = 0;
            _totalDue = 0;
            _totalPaid = 0;
            _totalNightsReserved = 0;
            _totalNights = 0;
            _charges = 0;
            _taxes = 0;
            Rooms = "";
            int roomCount = 0;

            _groupCheckIn = DateTime.MaxValue;
            _groupCheckOut = DateTime.MinValue;

            // One database round trip for the rows, plus one more per row for its room dates (see
            // GetInvoicesList).
            _subinvoices = InvoicesInfo.GetInvoicesList(ID);
            foreach (InvoicesInfo info in _subinvoices)
            {
                _adults += info.Adults;
                _children += info.Children;
                _totalAmount += info.Total;//total amount includes charges and taxes
                _totalPaid += info.Payments;
                _taxes += info.Taxes;
                _totalNightsReserved += info.NightsReserved;

                foreach (DateTime day in info.RoomDates)
                {
                    if (!daysWithRooms.Contains(day))
                    {

                        daysWithRooms.Add(day);
                    }
                }

                _charges += info.Charges;
                // Negative dues (overpayments) are clamped to zero before they are added.
                _totalDue += info.Due < 0 ? 0 : info.Due;

                // The group spans from the earliest arrival to the latest departure. A sub-invoice
                // without a check-in date comes back from the query as the zero datetime, which
                // would win this comparison.
                if (info.ArrivalDate < _groupCheckIn)
                    _groupCheckIn = info.ArrivalDate;

                if (info.DepartureDate > _groupCheckOut)
                    _groupCheckOut = info.DepartureDate;

                // roomCount is a running total across sub-invoices, not a per-row value.
                roomCount += info.RoomCount;//room count

                // Trace: a first row with 1 room sets Rooms to its name; a second row with 1 room
                // brings the total to 2 and sets "2 rooms". A first row with 0 rooms leaves Rooms
                // empty, so a later single-room row supplies the name.
                if (roomCount == 1 && String.IsNullOrEmpty(Rooms))
                    Rooms = info.RoomName;
                else if (roomCount > 1)
                    Rooms = roomCount + " rooms";
            }
            // Adds the number of distinct room days once, after all rows are processed.
            _totalNights += daysWithRooms.Count;
        }

        /// <summary>
        /// Every read re-queries the database and rewrites all aggregate fields, so a loop that
        /// reads this property several times reloads each time.
        /// </summary>
        public List<InvoicesInfo> SubInvoicesInfo
        {
            get 
            {
                RefreshGroupData();
                return _subinvoices;
            }
        }
        #region InvoicesInfo class
        /// <summary>
        /// Read-only snapshot of one sub-invoice. It is filled only by GetInvoicesList from the
        /// column order of GetReader's query.
        /// </summary>
        [Serializable]
        public class InvoicesInfo
        {
            #region data members
            private double id;
            private string firstname;
            private string lastname;
            private string roomName;
            private int roomCount;
            private DateTime arrival;
            private DateTime departure;
            private int adults;
            private int children;
            private int nights;
            private int nightsReserved;
            private string status;
            private decimal charges;
            private decimal taxes;
            private decimal payments;
            private double userId;
            /// <summary>
            /// Distinct dates of this sub-invoice's active room line items, loaded by GetRoomDates.
            /// </summary>
            private List<DateTime> roomDates;
            #endregion
            #region public properties
            public double ID
            {
                get { return id; }
            }

            public string LastName
            {
                get { return lastname; }
            }

            public string FirstName
            {
                get { return firstname; }
            }

            public string RoomName
            {
                get 
                {
                    // With zero or one room this returns the name of the lowest-ProductID room
                    // product (empty if none); with more rooms it returns a count such as "3
                    // Rooms".
                    if (roomCount <= 1) 
                        return roomName; 
                    else
                        return roomCount + " Rooms"; 
                }
            }
            public int RoomCount
            {
                get {return roomCount;}
            }

            /// <summary>
            /// Formatted with the current culture's short date pattern; use ArrivalDate for
            /// comparisons.
            /// </summary>
            public string Arrival
            {
                get { return arrival.ToShortDateString(); }
            }
            internal DateTime ArrivalDate
            {
                get { return arrival; }
            }

            public string Departure
            {
                get { return departure.ToShortDateString(); }
            }

            internal DateTime DepartureDate
            {
                get { return departure; }
            }

            public decimal Charges
            {
                get { return charges; }
            }

            public string Status
            {
                get { return status; }
            }

            public int Adults
            {
                get { return adults; }
            }

            public int Children
            {
                get { return children; }
            }
            public int Nights
            {
                get { return nights; }
            }
            
            public int NightsReserved
            {
                get { return nightsReserved; }
            }

            public List<DateTime> RoomDates
            {
                get { return roomDates; }
            }

            public decimal Payments
            {
                get { return payments; }
            }

            public decimal Taxes
            {
                get { return taxes; }
            }

            /// <summary>
            /// Charges come from the query as the sum of active, non-markup line item amounts, so
            /// Total is that sum plus their taxes.
            /// </summary>
            public decimal Total
            {
                get { return charges + taxes; }
            }

            public decimal Due
            {
                // Can be negative when payments exceed Total; RefreshGroupData clamps it when
                // summing.
                get { return Total - payments; }
            }

            public int Guests
            {
                get { return adults + children; }
            }

            /// <summary>
            /// The query turns null names into empty strings, so this is never null; with both
            /// names missing it is ", ".
            /// </summary>
            public string Name
            {
                get { return lastname + ", " + firstname; }
            }

            public double UserID
            {
                get { return userId; }
            }

            #endregion
            #region fetch logic
            /// <summary>
            /// Also used to create throwaway instances that act as the target for
            /// ClientDataPortal.Invoke calls by method name.
            /// </summary>
            protected InvoicesInfo()
            { }

            /// <summary>
            /// Invokes GetReader by name through the data portal and builds one InvoicesInfo per
            /// row. For each row it makes a second portal call for the room dates, so a group of N
            /// sub-invoices costs N+1 calls.
            /// </summary>
            internal static List<InvoicesInfo> GetInvoicesList(double invoiceID)
            {
                object d = ClientDataPortal.Invoke(new InvoicesInfo(), "GetReader", invoiceID);
                // A result that is not a data reader yields an empty list rather than an
                // exception.
                IDataReader reader = d as IDataReader;
                List<InvoicesInfo> list = new List<InvoicesInfo>();
                if (reader != null)
                using (reader)
                {
                    while (reader.Read())
                    {
                        InvoicesInfo info = new InvoicesInfo();
                        // These ordinals must stay in step with the column order of GetReader's
                        // SELECT; reordering or inserting columns there shifts every read below.
                        info.id = reader.GetDouble(0);
                        info.lastname = reader.GetString(1);
                        info.firstname = reader.GetString(2);
                        info.roomName = reader.GetString(3);
                        info.roomCount = reader.GetInt32(4);
                        info.arrival = reader.GetDateTime(5);
                        info.departure = reader.GetDateTime(6);
                        info.adults = reader.GetInt32(7);
                        info.children = reader.GetInt32(8);
                        info.nights = reader.GetInt32(9);
                        info.nightsReserved = reader.GetInt32(10);
                        info.status = reader.GetString(11);
                        info.charges = reader.GetDecimal(12);
                        info.taxes = reader.GetDecimal(13);
                        info.payments = reader.GetDecimal(14);
                        info.userId = reader.GetDouble(15);
                        // Runs while the outer reader is still open, one query per sub-invoice.
                        info.roomDates = (List<DateTime>)ClientDataPortal.Invoke(new InvoicesInfo(), "GetRoomDates", info.id);
                        list.Add(info);
                    }
                }
                return list;
            }

            /// <summary>
            /// The query is already DISTINCT; the Contains check keeps the list free of duplicates
            /// regardless.
            /// </summary>
            private List<DateTime> GetRoomDates(double id)
            {
                List<DateTime> roomDatesList = new List<DateTime>();
                using (IDataReader reader = Db.ExecuteReader("SELECT DISTINCT Date FROM LineItems WHERE Status = @ACTIVE and Type = @ROOM and InvoiceId = @ID", DbParam.StringIn("@ACTIVE", Norvedex.Pms.Business.Status.Active), DbParam.StringIn("@ROOM", LineItem.LineItemType.Room), DbParam.DoubleIn("@ID", id)))
                {
                    while (reader.Read())
                    {
                        DateTime day = reader.GetDateTime(0);
                        if (!roomDatesList.Contains(day))
                        {
                            roomDatesList.Add(day);
                        }
                    }
                }
                return roomDatesList;
            }

            /// <summary>
            /// Selects the sub-invoices linked to the group through active Linker rows (Table1ID is
            /// the group, Table2ID the child), skipping deleted invoices. Pending or Confirmed
            /// reservations whose check-in date is before today's midnight are reported as "No
            /// Show". Payments count only committed, successful, non-authorization transactions
            /// outside commission accounts. Room count, nights and nights reserved are distinct
            /// products, distinct dates and the row count of active room line items.
            /// </summary>
            private IDataReader GetReader(double invoiceID)
            {
                DbParamCollection list = new DbParamCollection();
                list.CreateDoubleParameter("@GROUPINVOICE", invoiceID);
                list.CreateStringParameter("@DELETED", Norvedex.Pms.Business.Status.Deleted);
                list.CreateStringParameter("@ACTIVE", Norvedex.Pms.Business.Status.Active);
                list.CreateStringParameter("@ROOM", LineItem.LineItemType.Room);
                list.CreateStringParameter("@MARKUP", LineItem.LineItemType.Markup);
                list.CreateStringParameter("@NOSHOW", "No Show");
                string sql = @"select INV.ID,ISNULL(U.LastName,'') LastName,ISNULL(U.FirstName,'') FirstName,
                           ISNULL(ROOM.Name,'') RoomName, ISNULL(ROOMCOUNT.RoomCount,0) ROOMCOUNT, 
                           ISNULL(INV.CheckInDate,0) ARRIVAL, ISNULL(INV.CheckOutDate,0) DEPARTURE,
                           ISNULL(GUESTS.Adults,0) ADULTS, ISNULL(GUESTS.Children,0) CHILDREN , 
                           ISNULL(ROOMCOUNT.NIGHTS,0) NIGHTS ,ISNULL(ROOMCOUNT.NIGHTSRESERVED,0) NIGHTSRESERVED , 
                           (case when INV.type = 'Reservation' and (INV.Status = 'Pending' 
                           or INV.Status = 'Confirmed') and DateAdd(day, DateDiff(day, 0, getdate()), 0) > INV.CheckInDate then @NOSHOW else INV.Status end) as STATUS,
                           ISNULL(AMOUNT.Total,0) CHARGES,ISNULL(AMOUNT.Taxes, 0) TAXES , 
                           ISNULL(PAYMENTS.TotalAmount,0) as PAID,ISNULL(U.ID,0) as UserID 
                           From Linker LK JOIN Invoices INV on LK.Table2ID = INV.ID  and INV.Status<>@DELETED
	                            LEFT JOIN (select InvoiceID, SUM(Amount) Total, SUM(Tax) Taxes from LineItems where Status=@ACTIVE and Type<>@MARKUP group by InvoiceID) AMOUNT  ON INV.ID = AMOUNT.InvoiceID
	                            LEFT JOIN Users U on INV.PrimaryContactID=U.ID 
	                            LEFT JOIN ( select InvoiceID, SUM(AdultCount) Adults,SUM(ChildCount)Children from Containers where Status= @ACTIVE group by InvoiceID) GUESTS on GUESTS.InvoiceID = INV.ID
	                            LEFT JOIN (select List.InvoiceID, P.Name from (Select LI.InvoiceID, MIN(LI.ProductID) ProductID  from LineItems LI WHERE LI.Type=@ROOM and  LI.Status<>@DELETED  
			                            GROUP BY LI.InvoiceID) List LEFT JOIN Products P on P.ID=List.ProductID) ROOM on ROOM.InvoiceID = INV.ID
	                            LEFT JOIN (SELECT LI.InvoiceID as InvoiceID, COUNT(distinct ProductID) as RoomCount, COUNT(DISTINCT Date) as NIGHTS, COUNT(*) AS NIGHTSRESERVED FROM LineItems LI WHERE LI.Status = @ACTIVE and LI.Type = @ROOM
			                            GROUP BY LI.InvoiceID) ROOMCOUNT on ROOMCOUNT.InvoiceID = INV.ID
	                            LEFT JOIN (SELECT SUM(T.Amount) TotalAmount,T.ReferenceID as InvoiceID FROM Transactions T INNER JOIN PaymentAccounts PA ON PaymentAccountID = PA.ID 
	                                        WHERE T.Event = 'Commit' AND T.Status = 'Success' AND PA.Role <> 'BeCommissions' AND T.Type <> 'Authorization' GROUP BY T.ReferenceID) PAYMENTS ON PAYMENTS.InvoiceID = INV.ID								
							WHERE LK.Table1ID=@GROUPINVOICE and LK.Status=@ACTIVE";


                
                // The caller owns the returned reader; GetInvoicesList disposes it with a using
                // block.
                return Db.ExecuteReader(sql, list.ToArray());
            }


            #endregion
        }
        #endregion
        #region public members
        /// <summary>
        /// Returns the earliest sub-invoice arrival once a refresh has seen any; the setter writes
        /// only the stored value, which the getter then ignores while sub-invoices exist.
        /// </summary>
        public override DateTime? CheckInDate
        {
            get
            {
                return _groupCheckIn != DateTime.MaxValue ? _groupCheckIn : base.CheckInDate;
            }
            set
            {
                base.CheckInDate = value;
            }
        }

        public override DateTime? CheckOutDate
        {
            get
            {
                return _groupCheckOut != DateTime.MinValue ? _groupCheckOut : base.CheckOutDate;
            }
            set
            {
                base.CheckOutDate = value;
            }
        }

        /// <summary>
        /// Uses the list from the last refresh, so a sub-invoice linked since then is not counted
        /// until the next refresh.
        /// </summary>
        public override bool CanChangeCheckinCheckoutDates
        {
            get
            {
                // Invoices containing sub invoices cannot change checkin/checkout dates
                return _subinvoices.Count == 0;
            }
        }

        /// <summary>
        /// These counts come from the last refresh and are not re-queried on read.
        /// </summary>
        public override int NumberOfAdults
        {
            get { return _adults; }
        }

        public override int NumberOfKids
        {
            get { return _children; }
        }

        public override int NumberOfNights
        {
            get { return _totalNights; }
        }

        public override int NumberOfNightsReserved
        {
            get { return _totalNightsReserved; }
        }

        /// <summary>
        /// Lists the primary contact first, then each distinct sub-invoice contact. A UserID of 0
        /// is the query's value for a sub-invoice without a primary contact, so it is skipped.
        /// Reading SubInvoicesInfo also refreshes the aggregates.
        /// </summary>
        public override List<double> GetAllAssignedGuestIds()
        {
            List<double> addedGuests = new List<double>();

            if (PrimaryContactID != null)
                addedGuests.Add((double)PrimaryContactID);

            foreach (InvoicesInfo info in SubInvoicesInfo)
            {
                if (info.UserID != 0 && !addedGuests.Contains(info.UserID))
                    addedGuests.Add(info.UserID);
            }
            return addedGuests;
        }

        /// <summary>
        /// Loads a new GroupAccount from the database on each access, so edits must be made and
        /// saved on one retrieved instance.
        /// </summary>
        public GroupAccount GroupAccount
        {
            get
            {
                if (_accountProductID != null)
                    return GroupAccount.GetByProductID((double)_accountProductID);
                else
                    return null;
            }
        }

        /// <summary>
        /// Adds amount (which may be negative) to the unit price of the first GroupAccount line
        /// item only, and does not save; with no such item nothing changes.
        /// </summary>
        protected void UpdateAccountLineItem(decimal amount)
        {
            //artificially update line item amount and update when user clicks on save menu 
            foreach (LineItem item in this.ExtrasContainer.LineItems)
            {
                if (item.Type == LineItem.LineItemType.GroupAccount)
                {
                    item.UnitPrice += amount;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the account balance to an absolute amount and saves it, then shifts the line item
        /// by delta. For example, amount 200 with delta 50 gives a balance of 200 and a unit price
        /// 50 higher. Without an account product nothing happens.
        /// </summary>
        public void UpdateBalance(decimal amount, decimal? delta)
        {
            if (_accountProductID != null)
            {
                GroupAccount g = GroupAccount.GetByProductID((double)_accountProductID);
                g.Balance = amount;
                g.Save();
                if (delta != null)
                    UpdateAccountLineItem((decimal)delta);
            }
        }

        public decimal TotalAmount
        {
            get { return _totalAmount; }
        }

        /// <summary>
        /// Before tax and markup is the summed charges; without markup (below) is charges plus
        /// taxes. Markup lines are already excluded by the query.
        /// </summary>
        public override decimal TotalAmountBeforeTaxAndMarkup
        {
            get
            {
                return _charges;
            }
        }

        public override decimal TotalAmountWithoutMarkup
        {
            get
            {
                return _totalAmount;
            }
        }

        public override decimal TotalTaxes
        {
            get
            {
                return _taxes;
            }
        }

        public override string GetRoomNames()
        {
            return Rooms;
        }
        public decimal TotalDue
        {
            get { return _totalDue; }
        }

        /// <summary>
        /// Same clamped total as TotalDue, so overpaid sub-invoices contribute zero.
        /// </summary>
        public override decimal GetAmountDue()
        {
            return _totalDue;
        }

        /// <summary>
        /// Refreshes, then loads every sub-invoice in full to read its fees, one load per
        /// reservation.
        /// </summary>
        public override decimal TotalCancellationFees
        {
            get
            {
                decimal total = 0;

                //iterate through sub-invoices
                foreach (InvoicesInfo info in SubInvoicesInfo)
                {
                    Invoice inv = Invoice.Get(info.ID);
                    total += inv.TotalCancellationFees;
                }

                return total;
            }
        }

        public decimal TotalPaid
        {
            get { return _totalPaid; }
        }

        /// <summary>
        /// Checks that no reservations are linked and then that the account balance is not
        /// positive. A negative balance passes.
        /// </summary>
        public override Invoice Delete()
        {
            if (_subinvoices.Count > 0)
                throw new GroupException("Can't delete a Group that has reservations on it, please remove each reservation first");

            //make sure the balance is 0
            if (GroupAccount.Balance > 0)
                throw new GroupException("Please Refund or Delete any payments so the Group Account Balance is set to 0");

            return base.Delete();
        }

        /// <summary>
        /// Requires a name. On a rename it updates the account's Name (AccountNumber keeps the old
        /// name) and re-saves each sub-invoice with the new group name before saving the group
        /// itself.
        /// </summary>
        public override Invoice Save()
        {
            if (String.IsNullOrEmpty(GroupName))
                throw new ObjectStateNotValidForSaveException("Group must have a Name Before Saving it");

            //if name changed to group invoice the subinvoices should change and the corresponding account too
            if (GroupName != FormerGroupName)
            {
                //update group account
                GroupAccount account = GroupAccount;
                if(account != null)
                {
                    // GroupAccount loads a fresh object on each access, so it is read once and
                    // that same instance is renamed and saved.
                    account.Name = "Group Account: " + GroupName;
                    account.Save();
                }
                
                // Each child is saved separately. If one save throws, the earlier ones stay saved
                // and FormerGroupName is unchanged, so the next Save repeats the propagation.
                foreach (InvoicesInfo info in SubInvoicesInfo)
                {
                    Invoice i = Invoice.Get(info.ID);
                    i.GroupName = this.GroupName;
                    i.Save();
                }

                // Updated only after the account and every child have been saved.
                FormerGroupName = GroupName;
            }

            return base.Save();
        }
        #endregion


        #region helper members
        /// <summary>
        /// The link must be persisted before UpdateGroup, because the refresh reads sub-invoices
        /// through the Linker table. The child then gets this group's ID and name and is saved.
        /// </summary>
        public void AddSubInvoice(double subinvoiceID)
        {
            // Loads the current child ID set for this group's link so the new ID is added to it
            // rather than replacing it.
            ManyToManyLinkContainer link = ManyToManyLinkContainer.Get(this.StateToken, ID, EntityTypeMap.GetTableNameByEntityType(GetType()), LinkerType.GroupInvoice);
            link.ChildIds.Add(subinvoiceID);
            ClientDataPortal.Invoke(this, "UpdateSubInvoicesonServer", link);

            Invoice i = Invoice.Get(subinvoiceID);
            i.GroupInvoiceID = ID;
            i.GroupName = this.GroupName;
            i.Save();
            UpdateGroup();
        }

        /// <summary>
        /// Refreshes the aggregates and, when sub-invoices exist, copies the aggregate dates into
        /// the stored check-in and check-out. It then moves the first extras line item to the
        /// check-in date. Nothing is saved here.
        /// </summary>
        public void UpdateGroup()
        {
            RefreshGroupData();

            // Reading SubInvoicesInfo runs a second full refresh right after the one above.
            if (SubInvoicesInfo.Count > 0) //only set dates to group Invoice if there are subinvoices
            {
                if (base.CheckInDate != _groupCheckIn || base.CheckOutDate != _groupCheckOut)
                {
                    base.CheckInDate = _groupCheckIn;
                    base.CheckOutDate = _groupCheckOut;
                }
            }

            //set group Account line item to the date of checkin
            LineItem it = this.ExtrasContainer.LineItems[0];
            // Relies on index 0 being the GroupAccount item that NewGroup adds first.
            if (it != null)
            { //updates the account date
                if (base.CheckInDate != null)
                {
                    it.Date = (DateTime)base.CheckInDate;
                }
            }

        }

        /// <summary>
        /// Refuses when the child has committed payments from a group account. Otherwise it removes
        /// the link and, unless deleted is true, reloads the child and clears its group name.
        /// GroupInvoiceID on the child is left as it is.
        /// </summary>
        public void RemoveSubInvoice(double subinvoiceID, bool deleted)
        {
            Invoice i = Invoice.Get(subinvoiceID);

            TransactionManager tm = i.TransactionManager;
            
            //if this invoice has any transation which belong to a groups account hold
            foreach (Transaction t in tm.Transactions)
            {
                if ((t.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.GroupAccount) && t.Event == Transaction.TransactionEvent.Commit)
                {
                    throw new GroupException("This Reservation has payments that belong to a Group Account, delete them first in order to delete the reservation");
                }
            }

            ManyToManyLinkContainer link = ManyToManyLinkContainer.Get(this.StateToken, ID, EntityTypeMap.GetTableNameByEntityType(GetType()), LinkerType.GroupInvoice);
            link.ChildIds.Remove(subinvoiceID);
            ClientDataPortal.Invoke(this, "UpdateSubInvoicesonServer", link);

            if (!deleted)
            {
                // Reloaded after the link change, and the save goes to that copy, not to the
                // instance read for the payment check.
                i = Invoice.Get(subinvoiceID);
                i.GroupName = null;
                i.Save();
            }
            UpdateGroup();
            

        }
        #endregion


        /// <summary>
        /// Called by name through ClientDataPortal.Invoke. It rejects non-group invoices and writes
        /// the link's changes inside one database transaction that is committed here.
        /// </summary>
        internal void UpdateSubInvoicesonServer(ManyToManyLinkContainer link)
        {
            if (Type != InvoiceType.Group)
                throw new GroupException("SubInvoices only can be added to group Reservations");

            //enumerate through the links we need to create or delete
            using (IDbTransaction transaction = Db.BeginTransaction())
            {
                link.Update(true, false, transaction);
                Db.CommitTransaction(transaction);
            }
        }

        /// <summary>
        /// Picks any one group invoice that is not Deleted or Cancelled and loads it through the
        /// group fetch path.
        /// </summary>
        protected virtual Invoice GetSampleInvoice()
        {
            double id = Db.SelectDouble("select top 1 ID  from Invoices where Status not in('Deleted','Cancelled')  and Type = 'Group'");
            return Get(id);
        }

        /// <summary>
        /// Runs GetSampleInvoice through the data portal on a throwaway instance; a null result is
        /// returned as null.
        /// </summary>
        public static Invoice GetSample()
        {
            object result = ClientDataPortal.Invoke(new GroupInvoice(), "GetSampleInvoice", (object[])null);
            if (result == null)
                return null;

            return (Invoice)result;
        }

    }
}
