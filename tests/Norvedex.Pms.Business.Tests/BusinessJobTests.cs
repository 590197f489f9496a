using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business.Reporting;
using System.Reflection;
using Norvedex.Common.Data;
using Xunit;

namespace Norvedex.Pms.Business.Tests
{
    /// <summary>A new MelleRix database as the service gets it (Rm.def copied to MelleRix.mdf and attached, set as Db.Instance),
    /// ClientBusinessProcess started in process as the service's Session does, and the test's own rows: room 5.12 "Blue Room",
    /// rate type 6.12 under tax plan 7.12 with an 8% tax (8.12) and a 2.00 tax once per lodging container (9.12) on 4–6 March 2024.
    /// Needs the SQL Server stand-in (tests/start.d/sqlserver.sh).</summary>
    public sealed class PropertyDatabase : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "pmsbusiness-" + Guid.NewGuid().ToString("N"));
        readonly string _mdf;
        public static readonly StateToken Token = new StateToken(12, false);

        public PropertyDatabase()
        {
            Directory.CreateDirectory(_dir);
            _mdf = Path.Combine(_dir, "MelleRix.mdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rm.def"), _mdf);
            Db.Instance = DbInstance.FromConnectionString($"Data Source=127.0.0.1,1433;Initial Catalog=;AttachDBFileName={_mdf};User ID=sa;Password=sa;", false);
            ClientBusinessProcess.Initialize(null, 0);
            string taxDays = string.Join(", ", Enumerable.Range(4, 3).Select(d =>
                $"({d}0.12, 12, 'Active', 8.12, '202403{d:00}', 0.08, 'PercentageAdjust', 'PerNight'), ({d}1.12, 12, 'Active', 9.12, '202403{d:00}', 2, 'FixedAdjust', 'OncePerLodgingContainer')"));
            Db.Run(@"INSERT INTO Products (ID, Status, Type, Name, Description, StandardAdults, ExtendedProductID, ExtendedRateID, PAID) VALUES (5.12, 'Active', 'Room', 'Blue Room', 'Blue', 2, 5.12, 5.12, 12)
                INSERT INTO RateTypes (ID, Status, Name, Calculation, TaxPlanID, MinimumStay, NetRate, BookingEngine, Webervations, AvailabilityOnline, PAID) VALUES (6.12, 'Active', 'Rack', 'Daily', 7.12, 'Floating', 0, 0, 0, 0, 12)
                INSERT INTO TaxPlans (ID, Status, Name, PAID) VALUES (7.12, 'Active', 'Lodging', 12)
                INSERT INTO TaxPlansTaxesLink (ID, Status, TaxPlanID, TaxID) VALUES (1.12, 'Active', 7.12, 8.12), (2.12, 'Active', 7.12, 9.12)
                INSERT INTO TaxMatrix (ID, PAID, Status, TaxID, Date, Amount, AmountType, Calculation) VALUES " + taxDays);
        }

        public State State;
        Invoice _stay;

        /// <summary>A stay booked as the booking form books one (InvoiceLite.CreateInvoice): guest Ann Lee in room 5.12 on 4–6 March
        /// at 100, 120 and 80, confirmed, paid 100.00 in cash; the state that reports read (the test's own company, account 12).</summary>
        public Invoice BookStay()
        {
            if (_stay != null) return _stay;
            DbHelper.CreatePAIDTriggers(null);
            Company company = Company.New(Token);
            company.Name = "Test Inn";
            // the account that activation stores (as shared/tries/SeedReady.cs sets it; no key)
            typeof(Company).GetMethod("SetMetaProperty", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(typeof(int)).Invoke(company, new object[] { "PortalAccountID", 12 });
            company.AutoCorrectRules();
            company.Save();
            Db.Run(@"INSERT INTO Taxes (ID, Status, Name, Amount, AmountType, Calculation, PAID) VALUES (8.12, 'Active', 'Sales', 0.08, 'PercentageAdjust', 'PerNight', 12),
                (9.12, 'Active', 'Levy', 2, 'FixedAdjust', 'OncePerLodgingContainer', 12)");
            State = new State(12, false);
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(Token, new DateTime(2024, 3, 4), new DateTime(2024, 3, 6), 5.12, 6.12)
                { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1 });
            ContainerLite lodging = Lodging(new DateTime(2024, 3, 4), new DateTime(2024, 3, 7), 100, 120, 80);
            lodging.OldRates = new List<decimal> { 100, 120, 80 };
            lodging.OverrideRates = new List<decimal>();
            User guest = User.New(Token);
            guest.FirstName = "Ann";
            guest.LastName = "Lee";
            _stay = InvoiceLite.CreateInvoice(Token, new List<ContainerLite> { lodging });
            _stay.PrimaryContactID = guest.Save().ID;
            _stay.ReallySetStatus(Invoice.InvoiceStatus.Confirmed);
            _stay = _stay.Save();
            // a cash payment of 100.00, taken today as the payment form takes one
            TransactionManager payments = _stay.TransactionManager;
            payments.CreateTransaction(CashAccount.GetByUser(Token, _stay.PrimaryContact), Transaction.TransactionType.Payment, 100, new NonChargingCardGateway(), out string error);
            Assert.True(payments.CommitTransactions(out error, _stay), error);
            return _stay;
        }

        /// <summary>Lodging in room 5.12 at rate 6.12, taxes included, as AddRoom asks LineItemGenerator for it; check-out is the
        /// first day not stayed, as Invoice.FillContainer passes it.</summary>
        public ContainerLite Lodging(DateTime checkIn, DateTime checkOut, params decimal[] rates) =>
            new LineItemGenerator(new EntityCache()).GenerateLodging(checkIn, checkOut, 5.12, RateType.Get(6.12), rates.ToList(), true);

        public void Dispose()
        {
            // as DbHelper.AttemptDatabaseDrop: detach the file's database through master
            SqlConnection.ClearAllPools();
            DbInstance.FromConnectionString("Data Source=127.0.0.1,1433;Initial Catalog=\"Master\";User ID=sa;Password=sa;", false).Run(
                "EXEC master.dbo.sp_detach_db @dbname = @pdbname, @skipchecks = 'true', @keepfulltextindexfile = 'false'", DbParam.StringIn("@pdbname", _mdf));
            Directory.Delete(_dir, true);
        }
    }

    public class BusinessJobTests : IClassFixture<PropertyDatabase>
    {
        static readonly DateTime Mar4 = new DateTime(2024, 3, 4), Mar7 = new DateTime(2024, 3, 7);
        readonly PropertyDatabase _db;
        public BusinessJobTests(PropertyDatabase db) => _db = db;

        static string Join(IEnumerable<decimal> values, string format) => string.Join(",", values.Select(v => v.ToString(format, CultureInfo.InvariantCulture)));

        /// <summary>One room line per night up to check-out, priced from the rate list (a night past its end at 0), each taxed by the
        /// rate type's tax plan for its day: 8% of the line, and the fixed 2.00 only on the container's first night.</summary>
        [Theory]
        [InlineData("100,120,80", "100,120,80", "10.00,9.60,6.40")]
        [InlineData("100,120", "100,120,0", "10.00,9.60,0.00")]
        public void LineItemGenerator_GivesEachNightItsRateAndTaxes(string rates, string amounts, string taxes)
        {
            ContainerLite lodging = _db.Lodging(Mar4, Mar7, rates.Split(',').Select(r => decimal.Parse(r, CultureInfo.InvariantCulture)).ToArray());

            Assert.Equal(new[] { Mar4, Mar4.AddDays(1), Mar4.AddDays(2) }, lodging.LineItems.Select(li => li.Date));
            Assert.All(lodging.LineItems, li => Assert.Equal("Blue Room", li.Name));
            Assert.Equal(amounts, Join(lodging.LineItems.Select(li => li.Amount), "0.##"));
            Assert.Equal(taxes, Join(lodging.LineItems.Select(li => li.Tax), "0.00"));
        }

        /// <summary>A night of the booked stay repriced on the folio (LineItem.UnitPrice): its 8% follows the new price and its
        /// fixed 2.00 once per lodging container stays charged.</summary>
        [Fact]
        public void LineItem_KeepsItsFixedTaxWhenRepriced()
        {
            Invoice stay = Invoice.Get(_db.BookStay().ID);
            LineItem first = stay.Containers.Cast<Container>().SelectMany(c => c.LineItems.Cast<LineItem>()).Single(li => li.Date == Mar4);
            first.UnitPrice = 150;

            Assert.Equal(14.00m, first.Tax);
        }

        /// <summary>An add-on package's extra (taxed 8% + 2.00) at a fixed 110.00 after tax, priced as AddExtra prices it
        /// (PriceCalculator.CalculatePackageItemPrices): 100.00 before tax.</summary>
        [Fact]
        public void PriceCalculator_TakesTheTaxOutOfAFixedAfterTaxPackagePrice()
        {
            ExtraCollection extras = ExtraCollection.New();
            Extra extra = extras.AddNew(PropertyDatabase.Token);
            extra.Price = 50;
            extra.TaxPlanID = 7.12;
            Package package = Package.New(PropertyDatabase.Token);
            PackageExtraLink link = package.LinkedExtras.AddNew(PropertyDatabase.Token, package.ID);
            link.ProductId = extra.ID;
            link.AdjustmentType = AmountType.FixedAfterTax;
            link.Adjustment = 110;

            PriceCalculator.CalculatePackageItemPrices(package, extras, Mar4, out Dictionary<double, decimal> beforeTax, out _);
            Assert.Equal(100m, beforeTax[link.ID]);
        }

        /// <summary>A one-night lodging package for two listed adults with a 10.00 extra charged to adults on arrival, as the
        /// booking grid asks LineItemGenerator for it: one extra line per adult, each of quantity 1 (20.00 in all).</summary>
        [Fact]
        public void LineItemGenerator_ChargesAPackageExtraOncePerAdult()
        {
            ExtraCollection extras = ExtraCollection.New();
            Extra extra = extras.AddNew(PropertyDatabase.Token);
            extra.Name = "Breakfast";
            extra.Price = 10;
            extra.TaxPlanID = 7.12;
            Package package = Package.New(PropertyDatabase.Token);
            package.LinkedRooms.AddNew(PropertyDatabase.Token, package.ID).ProductId = 5.12;
            PackageExtraLink link = package.LinkedExtras.AddNew(PropertyDatabase.Token, package.ID);
            link.ProductId = extra.ID;
            link.ChargedTo = GuestsToCharge.AdultsOnly;
            link.ChargeForDates = WhenToCharge.ArrivalDate;
            var cache = new EntityCache();
            cache.FeedExtras(extras);
            var guests = new LineItemGenerator.GuestInfo { AdultCount = 2, Adults = new List<double> { 1, 2 } };

            ContainerLite stay = new LineItemGenerator(cache).GenerateLodgingPackage(guests, package, Mar4, Mar4, 5.12, RateType.Get(6.12), new List<decimal> { 100 }, true);
            LineItemLite[] breakfasts = stay.LineItems.Where(li => li.Type == LineItem.LineItemType.Extra).ToArray();
            Assert.Equal("1,1", Join(breakfasts.Select(li => li.Quantity), "0.##"));
            Assert.Equal(20m, breakfasts.Sum(li => li.Amount));
        }

        /// <summary>Lodging asked of LineItemGenerator with no rate type (as AddRoom asks for it with no rate selected): one room
        /// line a night at its price, untaxed and with no rate; a lodging package's night the same.</summary>
        [Fact]
        public void LineItemGenerator_GivesLodgingWithoutARateType()
        {
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(Mar4, Mar7, 5.12, null, new List<decimal> { 100, 120, 80 }, true);

            Assert.Equal("100,120,80", Join(lodging.LineItems.Select(li => li.Amount), "0.##"));
            Assert.All(lodging.LineItems, li => { Assert.Null(li.RateID); Assert.Equal(0m, li.Tax); });
            Package package = Package.New(PropertyDatabase.Token);
            package.LinkedRooms.AddNew(PropertyDatabase.Token, package.ID).ProductId = 5.12;
            ContainerLite stay = new LineItemGenerator(new EntityCache()).GenerateLodgingPackage(new LineItemGenerator.GuestInfo(), package, Mar4, Mar4, 5.12, null, new List<decimal> { 100 }, true);
            Assert.Null(stay.LineItems.Single().RateID);
        }

        /// <summary>The booked stay's lodging, its nights holding no rate (as older stays' may), moved a day later
        /// (Invoice.MoveContainerWithRooms): one room line a night of the new dates, the old nights not carried over beside them.</summary>
        [Fact]
        public void Invoice_MovesLodgingWithoutDuplicatingItsNights()
        {
            Invoice stay = Invoice.Get(_db.BookStay().ID);
            Container lodging = stay.Containers.Cast<Container>().Single(c => c.Type == Container.ContainerType.Lodging);
            foreach (LineItem night in lodging.LineItems)
                night.RateID = null;
            stay.MoveContainerWithRooms(lodging, Mar4.AddDays(1), Mar7.AddDays(1), Mar4, Mar7);

            Assert.Equal(new[] { Mar4.AddDays(1), Mar4.AddDays(2), Mar4.AddDays(3) },
                lodging.LineItems.Cast<LineItem>().Where(li => li.Type == LineItem.LineItemType.Room).Select(li => li.Date));
        }

        /// <summary>The booked stay (4–7 March) with an extra on its departure day, shortened by a night (Invoice.ChangeDates): the
        /// extra moves to the new departure day, 6 March.</summary>
        [Fact]
        public void Invoice_KeepsADepartureDayExtraOnTheShortenedStaysDepartureDay()
        {
            Invoice stay = Invoice.Get(_db.BookStay().ID);
            Db.Run("INSERT INTO Products (ID, Status, Type, Name, Price, TaxPlanID, ExtendedProductID, ExtendedRateID, PAID) VALUES (940.12, 'Active', 'Extra', 'Late Checkout', 20, 7.12, 940.12, 940.12, 12)");
            try
            {
                LineItem late = stay.AddNewExtra();
                late.ProductID = 940.12;
                late.Date = Mar7;
                stay.ChangeDates(Mar4, Mar7.AddDays(-1));

                Assert.Equal(Mar7.AddDays(-1), late.Date);
            }
            finally
            {
                Db.Run("DELETE FROM Products WHERE ID = 940.12");
            }
        }

        /// <summary>A successful committed transaction of the type and amount on the guest's cash account, added to the stay's payments.</summary>
        static void AddCommitted(TransactionManager payments, Invoice stay, Transaction.TransactionType type, decimal amount)
        {
            Transaction transaction = Transaction.New(PropertyDatabase.Token, CashAccount.GetByUser(PropertyDatabase.Token, stay.PrimaryContact));
            transaction.Type = type;
            transaction.Event = Transaction.TransactionEvent.Commit;
            transaction.Status = Transaction.TransactionStatus.Success;
            transaction.Amount = amount;
            payments.Transactions.Add(transaction);
        }

        /// <summary>The booked stay's payments (100.00 in cash) and a committed 50.00 card authorization: the balance without
        /// prepaids leaves the authorization out as the balance does, 100.00.</summary>
        [Fact]
        public void TransactionManager_LeavesAuthorizationsOutOfTheBalanceWithoutPrepaids()
        {
            Invoice stay = _db.BookStay();
            TransactionManager payments = TransactionManager.Get(stay.ID, typeof(Invoice));
            AddCommitted(payments, stay, Transaction.TransactionType.Authorization, 50);

            Assert.Equal(100m, payments.BalanceWithoutPrepaids);
        }

        /// <summary>The booked stay opened again and again (Invoice.Get, as the reservation form opens it): each fetch hands its
        /// connections back, so the database's sessions (sp_who, as the updater counts them) are no more than after the first.</summary>
        [Fact]
        public void Invoice_HandsBackItsConnectionsAfterEachFetch()
        {
            double id = _db.BookStay().ID;
            int sessions() { var who = new System.Data.DataTable(); Db.Select(who, "exec sp_who"); return who.Rows.Count; }
            Invoice.Get(id);
            int before = sessions();
            for (int i = 0; i < 10; i++)
                Invoice.Get(id);

            Assert.Equal(before, sessions());
        }

        /// <summary>A copy of the booked stay (4–6 March) saved with its lodging alone and no extras container, fetched as the daily
        /// summary report fetches the invoice of a payment taken today and asked whether its revenue has been generated by today,
        /// by night or by departure date: it has.</summary>
        [Theory]
        [InlineData(RevenueRecognizeOption.EachNight)]
        [InlineData(RevenueRecognizeOption.DepartureDate)]
        public void Invoice_HasGeneratedTheRevenueOfAPastStayWithoutAnExtrasContainer(RevenueRecognizeOption recognized)
        {
            Db.Run(@"INSERT INTO Invoices (ID, Status, Type, CheckInDate, CheckOutDate, PrimaryContactID, ConfirmationType, ConfirmationNumber, MetaXml, PAID)
                    SELECT 950.12, Status, Type, CheckInDate, CheckOutDate, PrimaryContactID, ConfirmationType, 'NOX950', MetaXml, PAID FROM Invoices WHERE ID = @stay
                INSERT INTO Containers (ID, Status, Type, InvoiceID, PackageID, Name, Description, MetaXml, GuestAssignment, AuxInfo, AdultCount, ChildCount, RateAdjustmentType, RateAdjustmentValue, RateTypeID, PAID)
                    SELECT 951.12, Status, Type, 950.12, PackageID, Name, Description, MetaXml, GuestAssignment, AuxInfo, AdultCount, ChildCount, RateAdjustmentType, RateAdjustmentValue, RateTypeID, PAID FROM Containers WHERE InvoiceID = @stay AND Type = 'Lodging'
                INSERT INTO LineItems (ID, Status, Type, Date, InvoiceID, ContainerID, ProductID, AssignedToUserID, RateID, UnitPrice, Quantity, AdjustmentType, AdjustmentValue, Amount, Tax, TaxBreakdown, Name, Description, MetaXml, DatePaid, PAID)
                    SELECT LI.ID + 100000, LI.Status, LI.Type, LI.Date, 950.12, 951.12, LI.ProductID, LI.AssignedToUserID, LI.RateID, LI.UnitPrice, LI.Quantity, LI.AdjustmentType, LI.AdjustmentValue, LI.Amount, LI.Tax, LI.TaxBreakdown, LI.Name, LI.Description, LI.MetaXml, LI.DatePaid, LI.PAID
                    FROM LineItems LI JOIN Containers C ON LI.ContainerID = C.ID WHERE C.InvoiceID = @stay AND C.Type = 'Lodging'",
                DbParam.DoubleIn("@stay", _db.BookStay().ID));
            MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "RevenueRecognized", recognized);
            try
            {
                _db.State.Accounting.Refresh();
                Invoice stay = Invoice.Get(950.12);

                Assert.True(stay.RevenueHasBeenGenerated(_db.State, DateTime.Today));
            }
            finally
            {
                MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "RevenueRecognized", RevenueRecognizeOption.EachNight);
                _db.State.Accounting.Refresh();
                Db.Run("DELETE FROM LineItems WHERE InvoiceID = 950.12 DELETE FROM Containers WHERE ID = 951.12 DELETE FROM Invoices WHERE ID = 950.12");
            }
        }

        /// <summary>The booked stay (326.00 to the guest) with a 10% net-rate commission (markup 30.00 that the guest does not pay),
        /// paid in full, under a fixed deposit of 1000.00: the deposit is capped at what the guest owes, and the stay stays confirmed.</summary>
        [Fact]
        public void Invoice_StaysConfirmedWhenPaidInFullUnderADepositAboveItsTotal()
        {
            Invoice stay = Invoice.Get(_db.BookStay().ID);
            stay.GenerateNetRateMarkupLineItem(0.1, 0);
            TransactionManager payments = TransactionManager.Get(stay.ID, typeof(Invoice));
            AddCommitted(payments, stay, Transaction.TransactionType.Payment, 226);
            MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.PropertySettings, "DepositType", DepositTypeOption.Fixed);
            MetaAttribute deposit = MetaAttribute.Ensure(PropertyDatabase.Token, MetaCategory.PropertySettings, "DepositFixed", 1000m);
            deposit.NumberValue = 1000;
            deposit.Save();
            try
            {
                _db.State.Property.Refresh();
                stay.RefreshPendingConfirmedStatus(_db.State.Property, payments);

                Assert.Equal(Invoice.InvoiceStatus.Confirmed, stay.Status);
            }
            finally
            {
                MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.PropertySettings, "DepositType", DepositTypeOption.None);
                _db.State.Property.Refresh();
            }
        }

        /// <summary>A season saved with a minimum stay of 3 nights reads back with it (Season.Get, as Package's copy reads it).</summary>
        [Fact]
        public void Season_ReadsBackItsMinimumStay()
        {
            _db.BookStay();
            Season season = Season.New(PropertyDatabase.Token);
            season.Name = "High"; season.FromMonth = 6; season.ToMonth = 8; season.ToDay = 31; season.MinimumStay = 3;
            season.Save();

            Assert.Equal(3, Season.Get(season.ID).MinimumStay);
        }

        /// <summary>Seasons asked for by an empty list of IDs (SeasonCollection.Get), an active season being saved: none.</summary>
        [Fact]
        public void SeasonCollection_GivesNoSeasonsForNoIds()
        {
            _db.BookStay();
            Season season = Season.New(PropertyDatabase.Token);
            season.Name = "Low"; season.FromMonth = 1; season.ToMonth = 2; season.ToDay = 28;
            season.Save();

            Assert.Empty(SeasonCollection.Get(new List<double>()).Cast<Season>());
        }

        /// <summary>A group renamed and saved renames its group account too.</summary>
        [Fact]
        public void GroupInvoice_RenamesItsAccountWithTheGroup()
        {
            Invoice stay = _db.BookStay();
            GroupInvoice group = GroupInvoice.NewGroup(PropertyDatabase.Token, "Lee Party", stay.PrimaryContactID.Value);
            group.GroupName = "Lee Wedding";
            group.Save();

            Assert.Equal("Group Account: Lee Wedding", GroupInvoice.Get(group.ID).GroupAccount.Name);
        }

        /// <summary>Room 5.12 marked out of service on 10 March, freed, and marked again in one save (work queued with Mark,
        /// as the occupancy map passes its list): it is out of service in the database.</summary>
        [Fact]
        public void OutOfServiceManager_MarksAFreedRoomAgain()
        {
            _db.BookStay();
            // the starter records first-time setup writes, among them the invoice that holds out-of-service lines
            DbHelper.CreateInitialEntities(PropertyDatabase.Token, Company.Get(PropertyDatabase.Token).ID);
            DateTime day = new DateTime(2024, 3, 10);
            OutOfServiceManager manager = ClientBusinessProcess.CreateOutOfServiceManager(PropertyDatabase.Token, day, day);
            foreach (OutOfServiceStatus status in new[] { OutOfServiceStatus.OutOfService, OutOfServiceStatus.Open, OutOfServiceStatus.OutOfService })
                manager.Mark(5.12, day, day, status, "Paint");
            manager.Save();

            Assert.Single(LineItemCollection.GetOutOfService(PropertyDatabase.Token, 5.12).Cast<LineItem>(), li => li.Date == day);
        }

        /// <summary>A room type (Suite) whose one enabled room is booked on 5 March, whose second room is disabled and whose third was
        /// deleted, asked for a room for that night of a 4–6 March stay (ProductType.GetAvailableRoomOfType): no room is free, so it
        /// gives the room type itself.</summary>
        [Fact]
        public void ProductType_AssignsNoDisabledOrDeletedRoom()
        {
            Db.Run(@"INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (920.12, 'Active', 'ProductType', 'Suite', 920.12, 920.12, 12)
                INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (921.12, 'Active', 'Room', 'Suite 1', 920.12, 920.12, 12), (922.12, 'Active', 'Room', 'Suite 2', 920.12, 920.12, 12),
                    (925.12, 'Deleted', 'Room', 'Suite 3', 920.12, 920.12, 12)
                INSERT INTO LineItems (ID, Status, Type, Date, ProductID, Amount, Tax, PAID) VALUES (923.12, 'Active', 'Room', '20240305', 921.12, 100, 0, 12)
                INSERT INTO MetaAttributes (ID, Category, Status, Name, Ordinal, PAID, RecordID, StringValue) VALUES (924.12, 'Products', 'Active', 'IsDisabled', 0, 12, 922.12, 'Y')");
            try
            {
                Assert.Equal(920.12, ProductType.Get(920.12).GetAvailableRoomOfType(Mar4, Mar4.AddDays(2), Mar4.AddDays(1), new Dictionary<DateTime, string>()));
            }
            finally
            {
                Db.Run("DELETE FROM LineItems WHERE ID = 923.12 DELETE FROM MetaAttributes WHERE ID = 924.12 DELETE FROM Products WHERE ID IN (920.12, 921.12, 922.12, 925.12)");
            }
        }

        /// <summary>A yearly event on 29 February 2024 falls on 28 February in 2025 (SpecialEventAnalizer.EventOnDay).</summary>
        [Fact]
        public void SpecialEvent_RecursFromLeapDayInOtherYears()
        {
            _db.BookStay();
            SpecialEvent leap = SpecialEvent.New(PropertyDatabase.Token);
            leap.EventName = "Leap Ball";
            leap.StartDate = leap.EndDate = new DateTime(2024, 2, 29);
            leap.Recurring = true;
            leap.Save();

            Assert.Equal("Leap Ball", new SpecialEventAnalizer(PropertyDatabase.Token).EventOnDay(new DateTime(2025, 2, 28))?.EventName);
        }

        static readonly Dictionary<string, Action<Discount>> Rules = new Dictionary<string, Action<Discount>>
        {
            ["none"] = d => { },
            ["min nights"] = d => d.Restrictions.MinNights = 4,
            ["max nights"] = d => d.Restrictions.MaxNights = 2,
            ["arrival window"] = d => d.Restrictions.BetweenDates = new[] { Mar4.AddDays(1), Mar4.AddDays(27) },
            ["minimum purchase"] = d => d.Restrictions.LimitPurchases = 301,
            ["arrival weekday"] = d => d.Restrictions.DaysinWeek = "Friday, Saturday",
            ["book before"] = d => d.Restrictions.BookBefore = new DateTime(2024, 2, 28),
            ["days within arrival"] = d => d.Restrictions.DaysWithin = 3,
            ["uses"] = d => d.Restrictions.LimitUses = 1,
            ["other rooms"] = d => { d.AllRooms = false; d.SelectedRooms = "4.12;6.12"; },
            ["this room"] = d => { d.AllRooms = false; d.SelectedRooms = "4.12;5.12"; },
            ["extras only"] = d => d.Amount.TypeOfPercent = DiscountAmount.PercentOf.Extras,
            ["blackout"] = d => d.BlackOuts.Add(new BlackOut { Start = Mar7, End = Mar7.AddDays(3) }),
            ["online blackout"] = d => d.BlackOuts.Add(new BlackOut { Start = Mar4, End = Mar7, OnlineReservationsOnly = true }),
        };

        /// <summary>Whether a discount applies to a stay booked on 1 March (used once before), as Invoice.ApplyDiscount and
        /// DiscountCollectionRO.FilterByRestrictions decide it: its restrictions, its rooms and its blackout dates.</summary>
        [Theory]
        [InlineData("none", true), InlineData("min nights", false), InlineData("max nights", false), InlineData("arrival window", false)]
        [InlineData("minimum purchase", false), InlineData("arrival weekday", false), InlineData("book before", false)]
        [InlineData("days within arrival", false), InlineData("uses", false), InlineData("other rooms", false), InlineData("this room", true)]
        [InlineData("extras only", false), InlineData("blackout", false), InlineData("online blackout", true)]
        public void Discount_AppliesOnlyWithinItsRules(string rule, bool applies)
        {
            var stay = new List<ContainerLite> { _db.Lodging(Mar4, Mar7, 100, 120, 80) };
            Discount discount = Discount.New(PropertyDatabase.Token);
            discount.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
            discount.Amount.Value = 10;
            Rules[rule](discount);

            Assert.Equal(applies, discount.PassesRestrictions(stay, new DateTime(2024, 3, 1), 1, null) && discount.BlackOuts.FreeOfBlackOuts(stay, false));
        }

        /// <summary>The amount taken off a 300.00 stay (taxed 24.00 + 2.00) and the tax it gives back: a percent of the rooms,
        /// a fixed amount held to the maximum discount (the tax back in the same proportion), the last night free.</summary>
        [Theory]
        [InlineData(DiscountAmount.DiscountsType.Percent, 10, null, 30, -2.60)]
        [InlineData(DiscountAmount.DiscountsType.Fixed, 50, 25, 25, -2.17)]
        [InlineData(DiscountAmount.DiscountsType.FreeNights, 1, null, 80, -6.40)]
        public void Discount_TakesItsAmountAndTaxOffTheStay(DiscountAmount.DiscountsType type, int value, int? max, int amount, double tax)
        {
            Discount discount = Discount.New(PropertyDatabase.Token);
            discount.Amount.DiscountType = type;
            discount.Amount.TypeOfPercent = DiscountAmount.PercentOf.Rooms;
            discount.Amount.Value = value;

            Assert.Equal(amount, discount.CalculateDiscount(new List<ContainerLite> { _db.Lodging(Mar4, Mar7, 100, 120, 80) }, max, out decimal taxBack));
            Assert.Equal((decimal)tax, taxBack);
        }

        /// <summary>A saved discount for room Suite 1 only (a room of the Suite type), the property managing rates and rooms by room
        /// and another property (account 13) in the same database by room type: a stay in Suite 1 passes the discount's room check as
        /// the discount list (DiscountCollectionRO) makes it.</summary>
        [Fact]
        public void DiscountInfo_MatchesRoomsByThePropertysOwnManagementType()
        {
            _db.BookStay();
            Db.Run(@"INSERT INTO MetaAttributes (ID, Category, Status, Name, Ordinal, PAID, StringValue) VALUES (930.13, 'ServerSettings', 'Active', 'RoomManagementType', 0, 13, 'ByRoomType'), (931.13, 'ServerSettings', 'Active', 'RateManagementType', 0, 13, 'ByRoomType')
                INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (920.12, 'Active', 'ProductType', 'Suite', 920.12, 920.12, 12)
                INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (921.12, 'Active', 'Room', 'Suite 1', 920.12, 920.12, 12)");
            try
            {
                DbHelper.SetManagementTypes(PropertyDatabase.Token, ManagementType.ByRoom, ManagementType.ByRoom);
                Discount discount = Discount.New(PropertyDatabase.Token);
                discount.Name = "Suite Deal";
                discount.Code = "SUITE";
                discount.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
                discount.Amount.Value = 10;
                discount.AllRooms = false;
                discount.SelectedRooms = "921.12";
                discount.Save();
                var stay = new List<ContainerLite> { new LineItemGenerator(new EntityCache()).GenerateLodging(Mar4, Mar7, 921.12, RateType.Get(6.12), new List<decimal> { 100, 120, 80 }, true) };

                DiscountCollectionRO.DiscountInfo info = DiscountCollectionRO.Get(PropertyDatabase.Token).Cast<DiscountCollectionRO.DiscountInfo>().Single(d => d.Name == "Suite Deal");
                Assert.True(info.PassesRestrictions(stay, new DateTime(2024, 3, 1), 0, null));
            }
            finally
            {
                Db.Run("DELETE FROM MetaAttributes WHERE ID IN (930.13, 931.13) DELETE FROM Products WHERE ID IN (920.12, 921.12)");
            }
        }

        /// <summary>The rate matrix of a week as BaseRate fills it (weekday rate on the days outside the property's weekend,
        /// weekend rate on Friday and Saturday) and EditRatesPopup then raises a season of it by 10%.</summary>
        [Fact]
        public void RateMatrix_HoldsWeekdayAndWeekendRatesWithASeasonAdjustment()
        {
            const DaysInWeek weekend = DaysInWeek.Friday | DaysInWeek.Saturday;
            var rates = new RateMatrix.UpdateCriteria(PropertyDatabase.Token, Mar4, Mar4.AddDays(6), 5.12, 6.12)
            {
                ApplyToDays = (DaysInWeek)(127 - (int)weekend), RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100,
                AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1
            };
            RateMatrix.UpdateRates(rates);
            rates.ApplyToDays = weekend;
            rates.RateAmount = 150;
            RateMatrix.UpdateRates(rates);
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(PropertyDatabase.Token, Mar7, Mar7.AddDays(2), 5.12, 6.12)
                { RateChange = RateMatrix.RateChange.AdjustPercent, RateAmount = 0.1m });

            RateMatrix week = RateMatrix.Get(Mar4, Mar4.AddDays(6), new List<double> { 5.12 }, 6.12);
            Assert.Equal(Enumerable.Range(0, 7).Select(d => Mar4.AddDays(d)), week.Cast<EffectiveRateSubsetInfo>().Select(r => r.Date));
            Assert.Equal("100,100,100,110,165,165,100", Join(week.Cast<EffectiveRateSubsetInfo>().Select(r => r.Rate), "0.##"));
        }

        /// <summary>Days of 4–6 April (Thursday to Saturday) with no rate yet, raised 10% as EditRatesPopup raises them, or given only
        /// every room as available: each day is added at its base rate (weekday 90.00, weekend 130.00) so raised or kept, with the
        /// base rate's minimum stay of 2 and every room (one) available.</summary>
        [Theory]
        [InlineData(RateMatrix.RateChange.AdjustPercent, 0.1, "99,143,143")]
        [InlineData(RateMatrix.RateChange.None, 0, "90,130,130")]
        public void RateMatrix_AddsMissingDaysAtTheirBaseRate(RateMatrix.RateChange change, double amount, string rates)
        {
            _db.BookStay();
            DateTime apr4 = new DateTime(2024, 4, 4);
            Db.Run("INSERT INTO BaseRates (ID, Status, RateTypeID, ProductID, WeekdayRate, WeekendRate, ExtraAdult, ExtraChild, MinimumStay, PAID) VALUES (915.12, 'Active', 6.12, 5.12, 90, 130, 0, 0, 2, 12)");
            try
            {
                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(PropertyDatabase.Token, apr4, apr4.AddDays(2), 5.12, 6.12)
                    { RateChange = change, RateAmount = (decimal)amount, AvailableChange = RateMatrix.AvailableChange.MaxAvailable });

                EffectiveRateSubsetInfo[] days = RateMatrix.Get(apr4, apr4.AddDays(2), new List<double> { 5.12 }, 6.12).Cast<EffectiveRateSubsetInfo>().ToArray();
                Assert.Equal(rates, Join(days.Select(r => r.Rate), "0.##"));
                Assert.All(days, r => { Assert.Equal(2, r.MinimumStay); Assert.Equal(1, r.Available); });
            }
            finally
            {
                Db.Run("DELETE FROM RateMatrix WHERE Date >= '20240404' AND Date <= '20240406' DELETE FROM BaseRates WHERE ID = 915.12");
            }
        }

        /// <summary>A type's shipped template as the service loads it (bin/templates, DbHelper.SynchBuiltinTemplates) and Template[Rtf] reads it.</summary>
        static ReportTemplate ShippedTemplate(TemplateType type, TemplateFormat format = TemplateFormat.Rtf)
        {
            using (Stream archive = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "templates")))
            {
                TemplateArchiveDirectoryEntry entry = ((TemplateArchiveDirectory)Template.ZipArchive.ZipDeserialize(archive))[type].Single();
                archive.Position += format == TemplateFormat.Rtf ? entry.rtf : entry.html;
                object blob = Template.ZipArchive.ZipDeserialize((byte[])Template.ZipArchive.ZipFetch(archive));
                return ReportTemplate.CreateTemplateFromDocument(format == TemplateFormat.Rtf ? Encoding.ASCII.GetString((byte[])blob) : blob);
            }
        }

        /// <summary>The RTF's \uN? escapes (\uN ? once a chained report reads them again) read back as their characters.</summary>
        static string Unescaped(string rtf) => Regex.Replace(rtf, @"\\u(-?\d+) ?\?", m => ((char)(short)int.Parse(m.Groups[1].Value)).ToString());

        /// <summary>A report's data filled into the template, as ReportFormBase.GenerateReport fills it; the document's text.</summary>
        static (object doc, string text) Fill(ReportTemplate template, PmsReportBase report, State state)
        {
            report.CreateActivityLog = false;
            object doc = ReportEngine.Generate(template, report.RetrieveData(null, state), template.Analyze(report.FieldInfo), report);
            return (doc, Regex.Replace(Regex.Replace(Unescaped((string)doc), @"\\[a-z]+-?\d* ?|[{}]", " "), @"\s+", " "));
        }

        static readonly DatePair[] StayDates = { new DatePair { StartDate = Mar4, EndDate = Mar7.AddDays(-1) } };
        static readonly DatePair[] TwoYears = { StayDates[0], new DatePair { StartDate = Mar4.AddYears(-1), EndDate = Mar7.AddYears(-1).AddDays(-1) } };

        static readonly DatePair[] Today = { new DatePair { StartDate = DateTime.Today, EndDate = DateTime.Today } };

        static readonly Dictionary<TemplateType, Func<State, PmsReportBase>> ReportForms = new Dictionary<TemplateType, Func<State, PmsReportBase>>
        {
            [TemplateType.Report_Occupancy_Occupancy] = s => new OccupancyReport(s, new List<double> { 5.12 }, StayDates, GroupBy.Day),
            [TemplateType.Report_AccReceivable_AR] = s => new AccountsReceivable(s, new[] { new DatePair { StartDate = new DateTime(1990, 1, 1), EndDate = Mar7 } },
                AccountsReceivableGrouping.Status, Enum.GetValues(typeof(AccountsReceivable.Status)).Cast<AccountsReceivable.Status>().ToList(), true, false),
            [TemplateType.Report_Rez_ByArrivalStatus] = s => new ReservationByStatus(s, StayDates, ReservationReportBase.SortBy.Guest,
                Enum.GetValues(typeof(ReservationByStatus.Status)).Cast<ReservationByStatus.Status>().ToList()),
            [TemplateType.Report_Rez_Forecast] = s => new ReservationForecast(s, StayDates),
            [TemplateType.Report_Payments_Summary] = s => new PaymentsSummary(s, Today, GroupBy.Day, 6),
            [TemplateType.Report_Deposits_Deposits] = s => new DepositReport(s, Today, GroupBy.Day),
            [TemplateType.Report_Payments_DepositsUsed] = s => new PaymentsDepositsUsed(s, Today, GroupBy.Day),
            [TemplateType.Report_Taxes_Tax] = s => new TaxReport(s, TaxCollection.GetIncludingDeleted(PropertyDatabase.Token), new List<double> { 8.12, 9.12 }, StayDates, GroupBy.Day),
            [TemplateType.Report_Comparison_ByUnit] = s => new ComparisonByUnitReport(s, null, null, TwoYears),
            [TemplateType.Report_Housekeeping_HK] = s => new HousekeepingReport(s, StayDates, HousekeepingReport.FilterBy.StayOvers, GroupBy.Day, SortBy.Room),
            [TemplateType.Report_Revenue_ByRoom] = s => new RevenueByRoomReport(s, RoomCollection.Get(PropertyDatabase.Token), null, StayDates, GroupBy.Day),
        };

        /// <summary>A report form's report over the stay booked for 4–6 March (rooms 300.00, taxes 8% + 2.00 = 26.00), filled into its
        /// shipped template: its heading and totals ({n} a currency amount; the arrival-status report lists the stay each night).</summary>
        [Theory]
        [InlineData(TemplateType.Report_Occupancy_Occupancy, "Occupancy report", "Revenue Sub Total: {300} ", "Num Nights Booked Total: 3 ")]
        [InlineData(TemplateType.Report_AccReceivable_AR, "Accounts Receivable", "Primary Guest Name: Lee, Ann ", "Acct Rec Total: {326} ", "Total Tax Collected: {26} ")]
        [InlineData(TemplateType.Report_Rez_ByArrivalStatus, "Reservation By Arrival Status", "Rooms Assigned: Blue Room ", "Rooms Description: Blue Room: Blue ", "Total Costs: {326} ", "Amount Paid: {100} ", "Balance Due Total: {678} ")]
        [InlineData(TemplateType.Report_Rez_Forecast, "Guest Forecast", "Number Of Arrivals Total: 1 ", "Number Of Stay Overs Total: 2 ", "Revenue Total: {300} ", "Total Cost: {326} ", "Occ Percent Total: 100.00 ")]
        [InlineData(TemplateType.Report_Payments_Summary, "Payments Summary", "Cash Payment Detail: {100} ", "Cash Total: {100} ", "Payment Total: {100} ")]
        [InlineData(TemplateType.Report_Deposits_Deposits, "Advance Deposits", "Guest Name: Ann Lee ", "Deposit Used Total: {100} ")]
        [InlineData(TemplateType.Report_Taxes_Tax, "Tax Report", "Tax Collected Sub Total: {10} ", "Taxable Sales Total: {300} ", "Total Tax Collected: {26} ")]
        [InlineData(TemplateType.Report_Comparison_ByUnit, "Unit Revenue", "Blue Room 3 {300} {26} {326} ", "Blue Room 0 {0} {0} {0} ")]
        [InlineData(TemplateType.Report_Housekeeping_HK, "Housekeeping report", "Reservation Status: Stay Over | Name: Blue Room ", "Num Nights Booked Total: 3 ")]
        [InlineData(TemplateType.Report_Revenue_ByRoom, "Revenue by Room", "Blue Room 1 {100} {10} {110} 0 ", "Revenue Total: {300} ")]
        public void ReportForm_FillsItsShippedTemplateWithTheStay(TemplateType type, string heading, params string[] totals)
        {
            _db.BookStay();
            string text = Fill(ShippedTemplate(type), ReportForms[type](_db.State), _db.State).text;

            Assert.Contains(" " + heading + " Name: Test Inn ", text);
            foreach (string total in totals)
                Assert.Contains(Regex.Replace(total, @"\{(\d+)\}", m => decimal.Parse(m.Groups[1].Value).ToString("C2")), text);
        }

        /// <summary>The arrival-status report over the stay's first night alone (one row) gives the row the stay's rate type and
        /// revenue (rooms 300.00), as a report with a row a night does.</summary>
        [Fact]
        public void ReservationReport_GivesALoneRowItsRevenueAndRateType()
        {
            _db.BookStay();
            DatePair[] dates = { new DatePair { StartDate = Mar4, EndDate = Mar4 } };
            string text = Fill(ShippedTemplate(TemplateType.Report_Rez_ByArrivalStatus), new ReservationByStatus(_db.State, dates, ReservationReportBase.SortBy.Guest,
                Enum.GetValues(typeof(ReservationByStatus.Status)).Cast<ReservationByStatus.Status>().ToList()), _db.State).text;

            Assert.Contains("Rate Type: Rack ", text);
            Assert.Contains("Revenue: " + 300m.ToString("C2") + " ", text);
        }

        /// <summary>The comparison by room, range 2 holding two room nights on 1 June 2022 (rooms Lake at 80.00 and Rose at 100.00):
        /// the range's average rate sub total is its revenue over its nights booked, 90.00.</summary>
        [Fact]
        public void ComparisonByUnit_AveragesTheRangesRevenueOverItsNights()
        {
            _db.BookStay();
            Db.Run(@"INSERT INTO Products (ID, Status, Type, Name, PAID) VALUES (901.12, 'Active', 'Room', 'Lake', 12), (902.12, 'Active', 'Room', 'Rose', 12)
                INSERT INTO LineItems (ID, Status, Type, Date, ProductID, Amount, Tax, PAID) VALUES (903.12, 'Active', 'Room', '20220601', 901.12, 80, 0, 12), (904.12, 'Active', 'Room', '20220601', 902.12, 100, 0, 12)");
            try
            {
                DatePair[] ranges = { new DatePair { StartDate = new DateTime(2022, 5, 1), EndDate = new DateTime(2022, 5, 1) }, new DatePair { StartDate = new DateTime(2022, 6, 1), EndDate = new DateTime(2022, 6, 1) } };
                string text = Fill(ShippedTemplate(TemplateType.Report_Comparison_ByUnit), new ComparisonByUnitReport(_db.State, null, null, ranges), _db.State).text;

                Assert.Contains("Num Nights Booked Sub Total: 2 Revenue Sub Total: " + 180m.ToString("C2") + " ", text);
                Assert.Contains("Average Rate Sub Total: " + 90m.ToString("C2") + " ", text);
            }
            finally
            {
                // the rooms leave the other tests' reports as they were
                Db.Run("DELETE FROM LineItems WHERE ID IN (903.12, 904.12) DELETE FROM Products WHERE ID IN (901.12, 902.12)");
            }
        }

        /// <summary>Revenue by package on 1 July 2022, one invoice holding two packages (Breakfast 40.00 and Spa 60.00) and a
        /// discount of 10.00 in its extras: the discount is taken once, so the packages' revenue total is 90.00.</summary>
        [Fact]
        public void RevenueByPackage_TakesAnInvoicesDiscountOnce()
        {
            _db.BookStay();
            Db.Run(@"INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (920.12, 'Active', 'Package', 'Breakfast', 920.12, 920.12, 12), (921.12, 'Active', 'Package', 'Spa', 921.12, 921.12, 12)
                INSERT INTO Invoices (ID, Status, Type, CheckInDate, CheckOutDate, PAID) VALUES (922.12, 'Confirmed', 'Reservation', '20220701', '20220702', 12)
                INSERT INTO Containers (ID, Status, Type, InvoiceID, PackageID, PAID) VALUES (923.12, 'Active', 'Package', 922.12, 920.12, 12), (924.12, 'Active', 'Package', 922.12, 921.12, 12), (925.12, 'Active', 'Extra', 922.12, NULL, 12)
                INSERT INTO LineItems (ID, Status, Type, Date, DatePaid, InvoiceID, ContainerID, Amount, Tax, PAID) VALUES (926.12, 'Active', 'Extra', '20220701', '20220701', 922.12, 923.12, 40, 0, 12),
                    (927.12, 'Active', 'Extra', '20220701', '20220701', 922.12, 924.12, 60, 0, 12), (928.12, 'Active', 'Discount', '20220701', '20220701', 922.12, 925.12, -10, 0, 12)");
            try
            {
                DatePair[] day = { new DatePair { StartDate = new DateTime(2022, 7, 1), EndDate = new DateTime(2022, 7, 1) } };
                string text = Fill(ReportTemplate.CreateTemplateFromDocument(@"{\rtf1\ansi\pard Revenue [rRevTot]\par}"),
                    new RevenueByPackage(null, _db.State, day, GroupBy.None), _db.State).text;

                Assert.Contains(" Revenue " + 90m.ToString("C2") + " ", text);
            }
            finally
            {
                Db.Run(@"DELETE FROM LineItems WHERE ID IN (926.12, 927.12, 928.12) DELETE FROM Containers WHERE ID IN (923.12, 924.12, 925.12)
                    DELETE FROM Invoices WHERE ID = 922.12 DELETE FROM Products WHERE ID IN (920.12, 921.12)");
            }
        }

        /// <summary>The QuickBooks export of 4–7 March by departure date or by night, a deleted invoice also checking out on 7 March
        /// and still holding a room's out-of-service night on the 6th (as the out-of-service holder, a deleted invoice, holds its
        /// nights): the stay is exported and the deleted invoice is not.</summary>
        [Theory]
        [InlineData(RevenueRecognizeOption.DepartureDate)]
        [InlineData(RevenueRecognizeOption.EachNight)]
        public void QuickBooksExport_LeavesOutDeletedInvoices(RevenueRecognizeOption recognized)
        {
            Invoice stay = _db.BookStay();
            Db.Run(@"INSERT INTO Invoices (ID, Status, Type, CheckInDate, CheckOutDate, PrimaryContactID, ConfirmationType, ConfirmationNumber, MetaXml, PAID)
                    SELECT 930.12, 'Deleted', Type, CheckInDate, CheckOutDate, PrimaryContactID, ConfirmationType, 'DEL930', MetaXml, PAID FROM Invoices WHERE ConfirmationNumber = @stay
                INSERT INTO LineItems (ID, Status, Type, Date, InvoiceID, ContainerID, ProductID, AssignedToUserID, RateID, UnitPrice, Quantity, AdjustmentType, AdjustmentValue, Amount, Tax, TaxBreakdown, Name, Description, MetaXml, DatePaid, PAID)
                    SELECT TOP 1 931.12, LI.Status, 'OutOfService', LI.Date, 930.12, LI.ContainerID, LI.ProductID, LI.AssignedToUserID, LI.RateID, 0, LI.Quantity, LI.AdjustmentType, LI.AdjustmentValue, 0, 0, NULL, LI.Name, LI.Description, LI.MetaXml, LI.DatePaid, LI.PAID
                    FROM LineItems LI JOIN Invoices I ON LI.InvoiceID = I.ID WHERE I.ConfirmationNumber = @stay ORDER BY LI.Date DESC",
                DbParam.StringIn("@stay", stay.ConfirmationNumber));
            // the QuickBooks accounts that the export maps the room's revenue, the taxes and the cash payment to
            RevenueAccount lodging = RevenueAccount.New(PropertyDatabase.Token);
            lodging.Name = "Lodging";
            lodging.QuickBooksExportAccount = "Room Sales";
            Db.Run("UPDATE Products SET RevenueAccountID = @account WHERE ID = 5.12", DbParam.DoubleIn("@account", ((RevenueAccount)lodging.Save()).ID));
            foreach (double id in new[] { 8.12, 9.12 })
            {
                Tax tax = Tax.Get(id);
                tax.QuickBooksExportAccount = "Sales Tax";
                tax.Save();
            }
            MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "QuickBooksAccount4Cash", "Cash");
            MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "RevenueRecognized", recognized);
            MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "QuickBooksAccount4Deposits", "Advance Deposits");
            try
            {
                string iif = QuickBooksExport.GetQuickBooksData(PropertyDatabase.Token, Mar4, Mar7.AddDays(1), null, null, null);

                Assert.Contains(stay.ConfirmationNumber, iif);
                Assert.DoesNotContain("DEL930", iif);
            }
            finally
            {
                MetaAttribute.SetOrCreate(PropertyDatabase.Token, MetaCategory.AccountingSettings, "RevenueRecognized", RevenueRecognizeOption.EachNight);
                Db.Run("DELETE FROM LineItems WHERE ID = 931.12 DELETE FROM Invoices WHERE ID = 930.12 UPDATE Products SET RevenueAccountID = NULL WHERE ID = 5.12");
            }
        }

        /// <summary>The deposit reports over today, another property (account 13) having a 50.00 payment today in the same
        /// database: only this property's cash payment of 100.00 is listed and totalled.</summary>
        [Theory]
        [InlineData(TemplateType.Report_Deposits_Deposits)]
        [InlineData(TemplateType.Report_Payments_DepositsUsed)]
        public void DepositReport_ListsOnlyThePropertysOwnDeposits(TemplateType type)
        {
            _db.BookStay();
            Db.Run(@"INSERT INTO PaymentAccounts (ID, Status, Type, ReferenceTable, ReferenceID, Name, PAID) VALUES (910.13, 'Active', 'Cash', 'Users', 911.13, 'Cash Account', 13)
                INSERT INTO Transactions (ID, Event, Status, Amount, InsertDate, PaymentAccountID, ReferenceTable, ReferenceID, PAID) VALUES (912.13, 'Commit', 'Success', 50, GETDATE(), 910.13, 'Invoices', 913.13, 13)");
            try
            {
                string text = Fill(ShippedTemplate(type), ReportForms[type](_db.State), _db.State).text;

                Assert.Contains("Deposit Used Total: " + 100m.ToString("C2") + " ", text);
            }
            finally
            {
                Db.Run("DELETE FROM Transactions WHERE ID = 912.13 DELETE FROM PaymentAccounts WHERE ID = 910.13");
            }
        }

        /// <summary>The housekeeping report over 4–5 March by day, sorted by status, the stay over in Blue Room and a second room
        /// empty: each day's group once, in date order (the status alone puts both stay-overs before both empty rows).</summary>
        [Fact]
        public void HousekeepingReport_PutsItsDaysInDateOrder()
        {
            _db.BookStay();
            Db.Run("INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (905.12, 'Active', 'Room', 'Green Room', 905.12, 5.12, 12)");
            try
            {
                var report = new HousekeepingReport(_db.State, new[] { new DatePair { StartDate = Mar4, EndDate = Mar4.AddDays(1) } },
                    HousekeepingReport.FilterBy.StayOvers | HousekeepingReport.FilterBy.EmptyRooms, GroupBy.Day, SortBy.Status);
                string text = Fill(ShippedTemplate(TemplateType.Report_Housekeeping_HK), report, _db.State).text;

                string[] days = { Mar4.ToLongDateString(), Mar4.AddDays(1).ToLongDateString() };
                Assert.Equal(days, Regex.Matches(text, string.Join("|", days.Select(Regex.Escape))).Cast<Match>().Select(m => m.Value));
            }
            finally
            {
                Db.Run("DELETE FROM Products WHERE ID = 905.12");
            }
        }

        /// <summary>Grouped by day and housekeeper with sheets changed every second night, the stay's room on its third night (Change
        /// Sheets) stands in its housekeeper's group for the day, beside that housekeeper's empty room.</summary>
        [Fact]
        public void HousekeepingReport_KeepsAChangeSheetsRowInItsHousekeepersGroup()
        {
            _db.BookStay();
            Db.Run(@"INSERT INTO Products (ID, Status, Type, Name, ExtendedProductID, ExtendedRateID, PAID) VALUES (905.12, 'Active', 'Room', 'Green Room', 905.12, 5.12, 12)
                INSERT INTO MetaAttributes (ID, Category, Status, Name, Ordinal, PAID, RecordID, StringValue) VALUES (906.12, 'Products', 'Active', 'Housekeeper', 0, 12, 5.12, 'Kim'), (907.12, 'Products', 'Active', 'Housekeeper', 0, 12, 905.12, 'Kim')");
            _db.State.Server.RepSettingChangeSheets = 2;
            try
            {
                DateTime day = Mar4.AddDays(2);
                var report = new HousekeepingReport(_db.State, new[] { new DatePair { StartDate = day, EndDate = day } },
                    HousekeepingReport.FilterBy.StayOvers | HousekeepingReport.FilterBy.EmptyRooms | HousekeepingReport.FilterBy.ChangeSheets, GroupBy.Housekeeper, SortBy.Status);
                string text = Fill(ShippedTemplate(TemplateType.Report_Housekeeping_HK), report, _db.State).text;

                Assert.Contains("Change Sheets", text);
                Assert.Single(Regex.Matches(text, Regex.Escape(day.ToLongDateString() + " - Kim")).Cast<Match>());
            }
            finally
            {
                _db.State.Server.RepSettingChangeSheets = 1;
                Db.Run("DELETE FROM Products WHERE ID = 905.12 DELETE FROM MetaAttributes WHERE ID IN (906.12, 907.12)");
            }
        }

        /// <summary>The second housekeeping report over the stay (one room, three nights), its totals filled into a template: one
        /// room and three nights booked.</summary>
        [Fact]
        public void HousekeepingReport2_TotalsTheStaysRoomsAndNights()
        {
            _db.BookStay();
            string text = Fill(ReportTemplate.CreateTemplateFromDocument(@"{\rtf1\ansi\pard Rooms [rNumRmTot] Nights [rNumNtTot]\par}"),
                new HousekeepingReport2(_db.State, StayDates, HousekeepingReport.FilterBy.StayOvers, GroupBy.Day, SortBy.Room), _db.State).text;

            Assert.Contains(" Rooms 1 Nights 3 ", text);
        }

        /// <summary>A stay's documents, the confirmation printed (Word format) and the scheduled reminder e-mailed (HTML), filled from
        /// their shipped templates as InvoiceReportManager and SendScheduledEmails fill them: the guest and stay, every field resolved.</summary>
        [Theory]
        [InlineData(TemplateType.Document_Confirmation, TemplateFormat.Rtf)]
        [InlineData(TemplateType.Document_ReservSchdledReminder, TemplateFormat.Html)]
        public void StayDocument_FillsItsShippedTemplate(TemplateType type, TemplateFormat format)
        {
            Invoice stay = _db.BookStay();
            ReportTemplate template = ShippedTemplate(type, format);
            var report = new InvoiceReportBase(_db.State, stay, stay.TransactionManager);
            object doc = ReportEngine.Generate(template, template.Analyze(report.FieldInfo), null, report);
            string text = Regex.Replace(Regex.Replace(doc is HtmlDocument html ? html.html : Unescaped((string)doc), @"<[^>]*>|\\[a-z]+-?\d* ?|[{}]", " "), @"\s+", " ");

            Assert.Contains(" Full Name: Ann Lee ", text);
            Assert.Contains(" Confirmation Num: " + stay.ConfirmationNumber + " ", text);
            Assert.DoesNotMatch(@"\[[a-zA-Z0-9]+\]", text);
        }

        /// <summary>The summary report over two periods, filled section by section into its shipped template as ReportSummary's
        /// comparison fills it: one document holding both periods of each section.</summary>
        [Fact]
        public void SummaryReport_HoldsBothPeriodsInOneDocument()
        {
            _db.BookStay();
            State s = _db.State;
            object doc = null;
            string text = null;
            foreach (PmsReportBase section in new PmsReportBase[] { new SummaryReportRooms(s, TwoYears), new SummaryReportLiabilities(s, TwoYears), new SummaryReportSales(s, TwoYears),
                new RevenueByAccountSummaryReport(s, RevenueAccountCollection.Get(12), null, TwoYears, GroupBy.Day),
                new TaxSummaryReport(s, TaxCollection.GetIncludingDeleted(PropertyDatabase.Token), null, TwoYears, GroupBy.Day), new PaymentsSummary(s, TwoYears, GroupBy.Day, 6) })
                (doc, text) = Fill(doc == null ? ShippedTemplate(TemplateType.Report_Summary_Summary) : ReportTemplate.CreateTemplateFromDocument(doc), section, s);

            Assert.Single(Regex.Matches((string)doc, @"\\rtf1"));
            Assert.Contains("Date Range1: March 4 - 6, 2024 Room Nights Possible: 3 Room Nights Occupied: 3 ", text);
            Assert.Contains("Date Range1: March 4 - 6, 2023 Room Nights Possible: 3 Room Nights Occupied: 0 ", text);
            Assert.Contains("Date Range3: March 4 - 6, 2024 Value Room Sales: " + 326m.ToString("C2"), text);
            Assert.Contains("Date Range3: March 4 - 6, 2023 Value Room Sales: " + 0m.ToString("C2"), text);
        }

        /// <summary>A season's From–To days in the date's year, wrapping over the new year, with 29 February in other years as the 28th.</summary>
        [Theory]
        [InlineData(3, 1, 3, 31, "2024-03-15", true)]
        [InlineData(3, 1, 3, 31, "2024-04-01", false)]
        [InlineData(12, 15, 1, 10, "2023-01-05", true)]
        [InlineData(12, 15, 1, 10, "2023-12-20", true)]
        [InlineData(2, 1, 2, 29, "2023-02-28", true)]
        public void Season_CoversItsDaysOfTheYear(int fromMonth, int fromDay, int toMonth, int toDay, string date, bool inRange)
        {
            Season season = Season.New(PropertyDatabase.Token);
            season.FromMonth = fromMonth; season.FromDay = fromDay; season.ToMonth = toMonth; season.ToDay = toDay;
            Assert.Equal(inRange, season.IsDateInRange(DateTime.Parse(date)));
        }

        /// <summary>Asking for the portal's last update ID when the service cannot start its job controller (ClientManager
        /// served in process as the service serves it): the call reports the failure and returns instead of waiting for a job
        /// that was never scheduled.</summary>
        [Fact]
        public void InitProcess_ReturnsWhenTheLastUpdateIdJobCannotBeScheduled()
        {
            var channel = new TcpChannel(new Hashtable { ["port"] = 0 }, new BinaryClientFormatterSinkProvider(),
                new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            ClientManager.Initialize("127.0.0.1", new Uri(((ChannelDataStore)channel.ChannelData).ChannelUris[0]).Port);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientManager), "ClientManager.rem", WellKnownObjectMode.Singleton);
            BusinessProcess.PmsServiceCallback callback = BusinessProcess.ServiceCallback;
            BusinessProcess.ServiceCallback = (message, args) => throw new InvalidOperationException("The job controller could not start.");
            try
            {
                var init = new InitProcess();
                Task call = Task.Run(() => init.GetLastPortalUpdateId(PropertyDatabase.Token));

                Assert.True(call.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(ProgressReport.Status.Failed, init.Progress.status);
            }
            finally
            {
                BusinessProcess.ServiceCallback = callback;
                ChannelServices.UnregisterChannel(channel);
            }
        }

        /// <summary>A Weber2 import whose Weber database cannot be reached (InitProcess.BeginImport, as the wizard's import page
        /// starts it): the import reports the failure, and date clamping and the 20-minute timeouts are off again.</summary>
        [Fact]
        public void InitProcess_ReportsAFailedImportAndRestoresItsSettings()
        {
            _db.BookStay();
            int? timeout = DbInstance.Timeout;
            int commandTimeout = Db.Instance.CommandTimeout;
            var init = new InitProcess();
            // the import's state for the account (SubState(State) would also read the card key, which this database has not)
            var state = (SubState)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SubState));
            state.Token = PropertyDatabase.Token;
            state.PortalAccountId = 12;
            init.SetWeber2Import(state, "Data Source=127.0.0.1,1;User ID=sa;Password=sa;Connect Timeout=1;");
            init.SelectWeber2Import();
            init.BeginImport(PropertyDatabase.Token);

            Assert.True(System.Threading.SpinWait.SpinUntil(() => init.Progress.status == ProgressReport.Status.Failed && !DbParam.ClampDateTimes
                && DbInstance.Timeout == timeout && Db.Instance.CommandTimeout == commandTimeout, TimeSpan.FromSeconds(60)));
        }

        /// <summary>A MelleRix legacy database whose contact Lee cannot be saved (a 150-character business name) and whose free gift
        /// certificate "GC 9001" (face value 50.00) went to Lee, imported as MellerixDatabase.Read imports them (contacts, then
        /// certificates): the certificate comes in under the system user, as one whose purchaser was not imported.</summary>
        [Fact]
        public void MellerixImporter_GivesTheCertificateOfAContactThatWasNotSavedToTheSystemUser()
        {
            _db.BookStay();
            double systemUserId = State.GetSystemUserID(PropertyDatabase.Token);
            // the system user first-time setup writes (DbHelper.CreateInitialEntities), unless a test has written it already
            bool ownSystemUser = User.Get(systemUserId) == null;
            if (ownSystemUser) DbHelper.CreateSystemUser(PropertyDatabase.Token);
            // SQL Server refuses a business name longer than its nvarchar(100) column; the stand-in's columns take any length
            Db.Run("ALTER TABLE Users ADD CONSTRAINT CompanyNameLength CHECK (LEN(CompanyName) <= 100)");
            try
            {
                TaxPlan taxFree = TaxPlan.New(PropertyDatabase.Token);
                taxFree.Name = "Tax-Free";
                var defaults = new DbHelper.InitializeDatabaseDefaultEntities { TaxFreePlan = (TaxPlan)taxFree.Save() };

                var contacts = new System.Data.DataTable();
                foreach (string name in "cid category Source I1 I2 I3 I4 E1 E2 E3 E4".Split(' ')) contacts.Columns.Add(name, typeof(int)).DefaultValue = 0;
                foreach (string name in "emailpermission mailpermission CB1 CB2 CB3 CB4 CB5 CB6".Split(' ')) contacts.Columns.Add(name, typeof(bool)).DefaultValue = false;
                foreach (string name in "CreationDate D1 D2 D3 D4".Split(' ')) contacts.Columns.Add(name, typeof(DateTime));
                foreach (string name in "title first last last2 first2 businessname address1 address2 city country state zip phonework phonehome Phonefax email C1 C2 C3 C4 note1 note2".Split(' '))
                    contacts.Columns.Add(name, typeof(string));
                System.Data.DataRow lee = contacts.NewRow();
                lee["cid"] = 7; lee["first"] = "Ann"; lee["last"] = "Lee"; lee["businessname"] = new string('B', 150);
                contacts.Rows.Add(lee);
                var certificates = new System.Data.DataTable();
                foreach (string name in "CertificateID Purchaser Redeemer Type".Split(' ')) certificates.Columns.Add(name, typeof(int));
                foreach (string name in "SalePrice FaceValue".Split(' ')) certificates.Columns.Add(name, typeof(decimal));
                foreach (string name in "Period AmountRedeemed".Split(' ')) certificates.Columns.Add(name, typeof(double));
                foreach (string name in "IssueDate RedeemDate ExpirationDate".Split(' ')) certificates.Columns.Add(name, typeof(DateTime));
                foreach (string name in "Number Comments".Split(' ')) certificates.Columns.Add(name, typeof(string));
                certificates.Rows.Add(1, 7, 0, 0, 0m, 50m, 0d, 0d, new DateTime(2019, 5, 1), DBNull.Value, new DateTime(2020, 5, 1), "GC 9001", DBNull.Value);

                // the legacy database as MellerixDatabase.Read opens it, its tables read from these rows instead of the Access file
                Assembly business = typeof(MDBDecoder).Assembly;
                Type databaseType = business.GetType("Norvedex.Pms.Business.MellerixDatabase"), importerType = business.GetType("Norvedex.Pms.Business.MellerixImporter");
                object legacy = Activator.CreateInstance(databaseType, new MDBDecoder(), defaults);
                databaseType.GetField("_state").SetValue(legacy, _db.State);
                databaseType.GetField("Contacts").SetValue(legacy, new TableReader(contacts.CreateDataReader(), 1));
                databaseType.GetField("Certificates").SetValue(legacy, new TableReader(certificates.CreateDataReader(), 1));
                databaseType.GetField("PaymentsGC").SetValue(legacy, new TableReader(new System.Data.DataTable().CreateDataReader(), 0));
                var state = (SubState)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(SubState));
                state.Token = PropertyDatabase.Token;
                state.PortalAccountId = 12;
                object importer = Activator.CreateInstance(importerType, state, new ProgressReport(), new InitProcess());
                importerType.GetMethod("ImportContacts").Invoke(importer, new[] { legacy });
                importerType.GetMethod("ImportCertificates").Invoke(importer, new[] { legacy });

                Assert.Equal(systemUserId, Db.SelectDouble("SELECT ReferenceID FROM PaymentAccounts WHERE Name = 'GC 9001'"));
            }
            finally
            {
                Db.Run("ALTER TABLE Users DROP CONSTRAINT CompanyNameLength");
                if (ownSystemUser) Db.Run("DELETE FROM Users WHERE ID = @id", DbParam.DoubleIn("@id", systemUserId));
            }
        }
    }
}
