using System;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>The customer list's custom filter, as the Desktop shows it.</summary>
    [Collection("Client")]
    public class CustomerFilterTests
    {
        public CustomerFilterTests(ClientFixture client) { }

        /// <summary>Custom Filter checked on the customer list: the filter row's field list shows each field's own text,
        /// whatever its template's class (Zip's template is not the string fields' class).</summary>
        [Fact]
        public void CustomerFilterFieldListShowsEachFieldsText()
        {
            using (var host = new PmsForm())
            {
                var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.CustomerList"));
                host.Controls.Add(list);
                host.Show();
                ((RadioButton)ClientFixture.Get(list, "rbCustomFilter")).Checked = true;

                var rows = (FilterRowCollection)ClientFixture.Get(ClientFixture.Get(list, "panCustomFilter"), "filterRowCollection1");
                var field = (ComboBox)ClientFixture.Get(rows.Filters.Single(), "ddlField");
                string[] texts = field.Items.Cast<object>().Select(field.GetItemText).ToArray();

                Assert.Equal(new[] { "Name", "Other Names", "Company Name", "Street", "City", "State", "Zip", "Country" }, texts.Take(8));
                Assert.Equal(field.Items.Cast<IFilterTemplate>().Select(t => t.FieldText), texts);
            }
        }

        /// <summary>Number Of Sales picked with letters typed, then an occasion date field picked: the row's active operands
        /// (the occasion and today's date) are valid, whatever the hidden number box still holds.</summary>
        [Fact]
        public void AnOccasionFieldIsValidWhateverTheHiddenNumberHolds()
        {
            var occasions = MetaAttributeCollection.New();
            occasions.AddNew(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.OccasionType.ToString()).StringValue = "Birthday";
            using (var host = new PmsForm())
            {
                var row = new FilterRow();
                host.Controls.Add(row);
                host.Show();
                row.SetFilters(new IFilterTemplate[] { new NumericFilterTemplate<int>("Number Of Sales", "InvoiceCount"),
                    new CustomFieldFilterTemplate("Occasion Original Date", "Occasion", occasions, false) });
                ((Control)ClientFixture.Get(ClientFixture.Get(row, "fltOperandPanelR"), "textField")).Text = "abc";
                ((ComboBox)ClientFixture.Get(row, "ddlField")).SelectedIndex = 1;
                Assert.True(row.ValidateOperands());
            }
        }
    }
}
