using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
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
    }
}
