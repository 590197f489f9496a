using System;
using System.IO;
using System.Linq;
using System.Text;
using Norvedex.Common.HAPI;
using Xunit;

namespace Norvedex.Pms.Business.Tests
{
    /// <summary>The rules the jobs rest on, on plain objects: no service, no database.</summary>
    public class BusinessRuleTests
    {
        /// <summary>Company.ActivationKey and DbHelper.InitializeDatabase take the account from the key; anything that is not a
        /// key (missing, empty, the placeholder demo keys, a key-shaped string whose hash does not match) gives nothing.</summary>
        [Theory]
        [InlineData(null), InlineData(""), InlineData("NO-DEMO-KEY-1"), InlineData("ZZZZZ-ZZZZZ-ZZZZZ-ZZZZZ-ZZZZZ")]
        public void Activation_RefusesMalformedKeys(string key)
        {
            Assert.Null(Activation.DecryptActivationKey(key));
        }

        /// <summary>TaxEdit's changed date ranges: blocks that overlap or touch merge, others stay apart in order, and a
        /// deleted range splits or trims the blocks it cuts (days of March 2024).</summary>
        [Theory]
        [InlineData("+1-5 +10-20 +4-12", "1-20")]
        [InlineData("+1-5 +6-8", "1-8")]
        [InlineData("+10-20 +1-5", "1-5 10-20")]
        [InlineData("+1-10 -4-6", "1-3 7-10")]
        [InlineData("+1-5 +10-20 -3-12", "1-2 13-20")]
        public void DatePairList_MergesAddedAndCutsDeletedRanges(string changes, string blocks)
        {
            var list = new DatePairList();
            foreach (string change in changes.Split(' '))
            {
                int[] days = change.Substring(1).Split('-').Select(int.Parse).ToArray();
                DateTime from = new DateTime(2024, 3, days[0]), to = new DateTime(2024, 3, days[1]);
                if (change[0] == '+') list.Add(from, to); else list.Delete(from, to);
            }
            Assert.Equal(blocks, string.Join(" ", list.Dates.Select(p => p.StartDate.Value.Day + "-" + p.EndDate.Value.Day)));
        }

        static LineItemLite Night(int day, AmountType type, decimal amount, TaxCalculation calculation)
        {
            TaxBreakdown taxes = TaxBreakdown.New(7.12, "Lodging", new DateTime(2024, 3, day), false);
            taxes.Taxes.Add(new TaxSummary(8.12, amount, type, calculation));
            return new LineItemLite { Date = new DateTime(2024, 3, day), Quantity = 1, UnitPrice = 100, TaxBreakdown = taxes };
        }

        /// <summary>InvoiceLite's tax on two rooms of two nights each and one extra (five lines of 100.00): a percentage on every
        /// line, or a fixed amount per line, per night of the stay, once per reservation or once per lodging container; none when exempt.</summary>
        [Theory]
        [InlineData(AmountType.PercentageAdjust, 0.1, TaxCalculation.PerNight, false, 50)]
        [InlineData(AmountType.FixedAdjust, 2, TaxCalculation.PerRoomPerNight, false, 10)]
        [InlineData(AmountType.FixedAdjust, 2, TaxCalculation.PerNight, false, 4)]
        [InlineData(AmountType.FixedAdjust, 2, TaxCalculation.Once, false, 2)]
        [InlineData(AmountType.FixedAdjust, 2, TaxCalculation.OncePerLodgingContainer, false, 4)]
        [InlineData(AmountType.PercentageAdjust, 0.1, TaxCalculation.PerNight, true, 0)]
        public void InvoiceLite_ChargesEachTaxByItsAmountTypeAndCalculation(AmountType type, double amount, TaxCalculation calculation, bool exempt, int tax)
        {
            Func<int, LineItemLite> night = day => Night(day, type, (decimal)amount, calculation);
            var invoice = new InvoiceLite(new ContainerLite(Container.ContainerType.Lodging, night(4), night(5))) { IsTaxExempt = exempt };
            invoice.Containers.Add(new ContainerLite(Container.ContainerType.Lodging, night(5), night(4)));
            LineItemLite extra = night(4);
            extra.Type = LineItem.LineItemType.Extra;
            invoice.ExtrasContainer.LineItems.Add(extra);

            invoice.RecalculateTaxes(true, true, true);

            Assert.Equal(tax, invoice.Tax);
            Assert.Equal(500 + tax, invoice.Total);
        }

        /// <summary>A line's amount after its adjustment (PriceCalculator.ApplyAdjustment), two of 100.00 taxed 8% + 2.00: added, taken
        /// as a fraction, replaced before tax, or replaced after tax with the price that gives it once taxed.</summary>
        [Theory]
        [InlineData(AmountType.None, 0, 200)]
        [InlineData(AmountType.FixedAdjust, -10, 180)]
        [InlineData(AmountType.PercentageAdjust, -0.25, 150)]
        [InlineData(AmountType.FixedBeforeTax, 80, 160)]
        [InlineData(AmountType.FixedAfterTax, 56, 100)]
        public void LineItemLite_AdjustsItsPrice(AmountType type, double adjustment, int amount)
        {
            LineItemLite line = Night(4, AmountType.PercentageAdjust, 0.08m, TaxCalculation.PerNight);
            line.TaxBreakdown.Taxes.Add(new TaxSummary(9.12, 2, AmountType.FixedAdjust, TaxCalculation.PerRoomPerNight));
            line.Quantity = 2;
            line.AdjustmentType = type;
            line.AdjustmentValue = (decimal)adjustment;
            Assert.Equal(amount, line.Amount);
        }

        /// <summary>A markup line (neither room nor extra) has its taxes recalculated on its own as InvoiceLite recalculates an
        /// invoice's, which charges no tax on it, in both line item generators' LineItemLite.</summary>
        [Fact]
        public void LineItemLite_RecalculatesTheTaxesOfAMarkupLine()
        {
            LineItemLite line = Night(4, AmountType.PercentageAdjust, 0.08m, TaxCalculation.PerNight);
            line.Type = LineItem.LineItemType.Markup;
            line.RecalculateTaxes(true, true, true);
            Assert.Equal(0m, line.Tax);

            var line2 = new LineItemGenerator2.LineItemLite(100, line.TaxBreakdown) { Type = LineItem.LineItemType.Markup };
            line2.RecalculateTaxes(true, true, true);
            Assert.Equal(0m, line2.Tax);
        }

        /// <summary>A room type's average rate over a three-night stay whose middle night is not available (100.00, none, 80.00)
        /// is taken over the nights it can be booked, as AvailableRoom's is: 90.00.</summary>
        [Fact]
        public void AvailableRoomType_AveragesOnlyTheAvailableNights()
        {
            DateTime day = new DateTime(2024, 3, 4);
            Func<Type, object[], object> make = (type, args) => Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, args, null);
            var roomType = (AvailableRoomType)make(typeof(AvailableRoomType), new object[] { 1.12, "Double", "", "D", 2, 2, day, day.AddDays(3) });
            foreach (var (offset, available, rate) in new[] { (0, true, 100m), (1, false, 120m), (2, true, 80m) })
                roomType.Rates[day.AddDays(offset)] = (DailyRate)make(typeof(DailyRate), new object[] { available, day.AddDays(offset), rate, 0m, 1, 0m, (double?)6.12 });

            Assert.Equal(90m, roomType.AverageRate);
        }

        /// <summary>The service's log fetched for the client's e-mail (EmailLogs.FetchServiceLog, the tail of a file in the
        /// temp MelleRixGT folder): its last bytes, and the file is closed again, so the log can be written after.</summary>
        [Fact]
        public void EmailLogs_FetchesTheTailOfAServiceLogAndClosesIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "MelleRixGT"), name = "Test-" + Guid.NewGuid().ToString("N") + ".log", path = Path.Combine(dir, name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, new string('a', 1500) + new string('b', 1000));
            try
            {
                Assert.Equal(new string('b', 1000), Encoding.ASCII.GetString(new EmailLogs().FetchServiceLog(name, 1)));
                using (new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.None)) { }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>A HAPI card gateway object written to XML and read back keeps a non-ASCII name.</summary>
        [Fact]
        public void HapiBaseObject_XmlRoundTripKeepsNonAsciiText()
        {
            string xml = new HapiBillToAddress { LastName = "M\u00fcller" }.XmlSerializeObject();
            Assert.Contains("<lastName>M\u00fcller</lastName>", xml);
            Assert.Equal("M\u00fcller", ((HapiBillToAddress)HapiBillToAddress.XmlDeserializeObject(xml)).LastName);
        }

        /// <summary>A proxy request's header goes to XML as "name: value" and reads back with the same value.</summary>
        [Fact]
        public void HapiProxyRequest_XmlRoundTripKeepsHeaderValues()
        {
            var request = new HapiProxyRequest("https://example.com/pay", RestServiceConsumer.EmWebMethod.Post, "a=1");
            request.Add("Content-Type", "text/xml");
            string xml = request.XmlSerializeObject();
            Assert.Contains("<header>Content-Type: text/xml</header>", xml);
            Assert.Equal(new[] { "Content-Type: text/xml" }, ((HapiProxyRequest)HapiProxyRequest.XmlDeserializeObject(xml)).Headers);
        }

        /// <summary>The card type in a gateway reply names a known card whatever its case; a card it does not know is Unknown.</summary>
        [Fact]
        public void HapiResponseGatewayResponse_ReadsTheCardType()
        {
            Func<string, HapiResponse.CreditCardType> card = type => ((HapiResponse)HapiResponse.XmlDeserializeObject(
                "<hapiResponse><gatewayResponse><cardType>" + type + "</cardType></gatewayResponse></hapiResponse>")).GatewayResponse.CreditCardType;
            Assert.Equal(HapiResponse.CreditCardType.Visa, card("visa"));
            Assert.Equal(HapiResponse.CreditCardType.Unknown, card("Maestro"));
        }
    }
}
