using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.BookingGrid;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    public class ClientRuleTests
    {
        // The invoice list restores its saved custom filter (CriteriaPanel.setFormDefaults) and
        // applies it; the criteria handed on become the WHERE text the list query runs.
        [Theory]
        [InlineData("and", " and ")]
        [InlineData("or", " or ")]
        [InlineData("anything else", " or ")]
        public void SavedCustomFilterIsRestoredAndAppliedAsQueryText(string combination, string joiner)
        {
            using (var panel = new CriteriaPanel())
            {
                panel.SetFilters(new List<IFilterTemplate> {
                    new StringFilterTemplate("Last Name", "Customers.LastName"),
                    new StringFilterTemplate("City", "Customers.City", "Companies.City") });
                var filters = new SerializableList();
                filters.Add(Row(0, "Contains", "Smi"));
                filters.Add(Row(1, "Is Equal To", "Oslo"));
                var saved = new SerializableDictionary();
                saved["combination"] = combination;
                saved["filters"] = filters.ToString();
                panel.setFormDefaults(saved.ToString());

                FilterCriteria applied = null;
                panel.ApplyCriteria += (s, e) => applied = e.FilterCriteria;
                panel.OnApplyCriteria();

                var dbparams = new DbParamCollection();
                Assert.Equal("((Customers.LastName like @Param0))" + joiner + "((Customers.City = @Param1 or Companies.City = @Param2))",
                    applied.GenerateConditionsAndParameters(dbparams));
                Assert.Equal(new object[] { "%Smi%", "Oslo", "Oslo" }, dbparams.Select(p => p.Value).ToArray());
            }
        }

        // A saved drop-down filter, restored, still filters on the chosen option's value and not on its label.
        [Fact]
        public void SavedDropDownFilterIsRestoredWithTheOptionValue()
        {
            var templates = new List<IFilterTemplate> { new DropDownFilterTemplate("Redemption Status", "Redeemed",
                new List<Enum> { GiftCertificate.RedemptionStatus.FullyRedeemed, GiftCertificate.RedemptionStatus.NotRedeemed }) };
            string saved;
            using (var panel = new CriteriaPanel())
            {
                panel.SetFilters(templates);
                var row = ((FilterRowCollection)ClientFixture.Get(panel, "filterRowCollection1")).Filters.Single();
                ((ComboBox)ClientFixture.Get(ClientFixture.Get(row, "fltOperandPanelR"), "ddlField")).SelectedIndex = 1;
                saved = panel.getFormDefaults();
            }
            using (var panel = new CriteriaPanel())
            {
                panel.SetFilters(templates);
                panel.setFormDefaults(saved);
                FilterCriteria applied = null;
                panel.ApplyCriteria += (s, e) => applied = e.FilterCriteria;
                panel.OnApplyCriteria();
                var dbparams = new DbParamCollection();
                Assert.Equal("(Redeemed = @Param0)", applied.GenerateConditionsAndParameters(dbparams));
                Assert.Equal(new object[] { "NotRedeemed" }, dbparams.Select(p => p.Value).ToArray());
            }
        }

        private static string Row(int field, string conditional, string text)
        {
            var operand = new SerializableDictionary();
            operand["OperandInfo"] = "TextFilterOperandInfo";
            operand["NumberOfOperands"] = 1;
            operand["Operand1"] = text;
            var row = new SerializableDictionary();
            row["ddlField"] = field;
            row["ddlConditionalR"] = conditional;
            row["fltOperandPanelR"] = operand.ToString();
            return row.ToString();
        }

        // The pick-list dialog of a filter: rows read alphabetically by label, start ticked for the
        // given keys (unknown keys ignored), and the ticked keys come back in row order.
        [Fact]
        public void FilterPickListReturnsTickedKeysInLabelOrder()
        {
            var values = new Dictionary<string, string> { { "z", "Zeta" }, { "a", "Mid" }, { "m", "Alpha" } };
            using (var pick = new FilterPickList(values, new List<string> { "z", "gone" }))
            {
                CheckedListBox list = pick.Controls.OfType<CheckedListBox>().Single();
                Assert.Equal(new[] { "z" }, pick.SelectedKeys);
                list.SetItemChecked(0, true);
                Assert.Equal(new[] { "m", "z" }, pick.SelectedKeys);
            }
        }

        // A report's quick pick sets the date range the report runs for; a one-day range ends at
        // the last millisecond of that day, a longer one at the start of its last day.
        [Theory]
        [InlineData("Yesterday")]
        [InlineData("Last Month")]
        [InlineData("Next Year")]
        public void ReportQuickPickSetsTheDateRange(string pick)
        {
            DateTime today = DateTime.Today;
            DateTime thisMonth = new DateTime(today.Year, today.Month, 1);
            var expected = new Dictionary<string, DateTime[]> {
                { "Yesterday", new[] { today.AddDays(-1), today.AddMilliseconds(-1) } },
                { "Last Month", new[] { thisMonth.AddMonths(-1), thisMonth.AddDays(-1) } },
                { "Next Year", new[] { new DateTime(today.Year + 1, 1, 1), new DateTime(today.Year + 1, 12, 31) } } }[pick];
            using (var filter = new ReportDateFilter())
            {
                filter.QuickPick = pick;
                Assert.Equal(expected, new[] { filter.Dates.StartDate.Value, filter.Dates.EndDate.Value });
            }
        }

        // Unreadable saved dates fall back to the month up to today.
        [Fact]
        public void ReportDateFilterFallsBackWhenSavedDatesAreUnreadable()
        {
            using (var filter = new ReportDateFilter())
            {
                filter.SetFormDefaults("no date-nor this;False");
                Assert.Equal(DateTime.Today.AddMonths(-1), filter.StartDate);
                Assert.Equal(DateTime.Today, filter.EndDate);
            }
        }

        // The booking grid prices each night of a room row from its base rate, the extra-adult
        // fee beyond the standard count and the rate adjustment chosen in AddRoomForm.
        [Theory]
        [InlineData(RateAdjustmentType.None, 0, 120)]
        [InlineData(RateAdjustmentType.PercentDiscount, 10, 108)]
        [InlineData(RateAdjustmentType.PercentDiscount, 150, 0)]
        [InlineData(RateAdjustmentType.FixedDiscount, 15, 105)]
        [InlineData(RateAdjustmentType.FlatRatePerNight, 90, 90)]
        public void BookingGridPricesNightsByGuestsAndAdjustment(RateAdjustmentType adjustment, int value, int expected)
        {
            ContactCellInfo.InitContactList();
            var room = new RoomRowInfo(7, new ColumnRowInfo(new DateTime(2024, 3, 4), 3, null), true);
            room.ExtraGuestFee = 20;
            room.Adults.Standard = 2;
            foreach (var night in room.Nights) night.Amount = night.BaseRate = 100;
            room.Adults.Number = 3;
            room.RateAdjustment = adjustment;
            room.AdjustedValue = value;
            Assert.All(room.Nights, night => Assert.Equal(expected, night.Amount));
        }
    }
}
