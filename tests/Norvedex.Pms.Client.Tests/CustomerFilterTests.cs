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
    }
}
