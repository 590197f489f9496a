using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>
    /// Area F: gift certificates, prepaid accounts, revenue accounts and the payment settings. Each test makes its
    /// own uniquely named data and looks only at it.
    /// </summary>
    [Collection("Client")]
    public class AreaFTests : IDisposable
    {
        readonly ClientFixture _client;
        readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public AreaFTests(ClientFixture client)
        {
            _client = client;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the amount boxes read dollars
        }

        public void Dispose() { Thread.CurrentThread.CurrentCulture = _culture; }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return o.GetType().GetProperty(name, All).GetValue(o, null);
        }

        static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(m.IsStatic ? null : o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        static void Type(object form, string field, string text) { ((Control)Get(form, field)).Text = text; }

        static string MessageOf(Form box) { return (string)box.GetType().GetField("msgbox_text", All).GetValue(box); }

        object Sql(string sql, params object[] values) { return _client.Sql(string.Format(sql, values)); }

        /// <summary>The gift certificate list as the Desktop holds it, shown in a form of its own.</summary>
        static Control GiftCertificateList(Form host)
        {
            var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.GiftCertificateList"), true);
            host.Controls.Add(list);
            list.Dock = DockStyle.Fill;
            host.Show();
            return list;
        }

        User Customer()
        {
            User customer = User.New(Session.State.Token);
            customer.FirstName = "Ann";
            customer.LastName = "F" + _tag;
            return (User)customer.Save();
        }

        /// <summary>
        /// The list's Add (or Add alternate): a retail sale for the customer, the account added through the line
        /// items' Add menu entry (only if it is enabled) and filled in its own form, then the sale saved.
        /// </summary>
        static List<string> Sell(Control list, bool prepaid, User customer, Action<Form> fill)
        {
            bool started = false, filled = false;
            var messages = new List<string>();
            ClientFixture.Drive(() => Call(list, prepaid ? "ShowAddPrePaid" : "ShowAddGc"), form =>
            {
                var edit = form as ReservationEdit;
                if (edit != null && !started)
                {
                    started = true;
                    Call(form, "SwitchPrimaryGuest", customer);
                    form.BeginInvoke((Action)(() =>
                    {
                        object buttons = Get(Get(form, "_lineItems"), "toolbarLineItems");
                        ((ToolStripItem)Get(buttons, prepaid ? "_addPrePaidAcctBtn" : "_addGCBtn")).PerformClick();
                        Call(form, "SaveBtnClick", null, EventArgs.Empty);
                    }));
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(MessageOf(form));
                    form.Close();
                }
                else if (form.GetType().Name == (prepaid ? "AddPrePaidAccount" : "AddGiftCertificate") && !filled)
                {
                    filled = true;
                    form.BeginInvoke((Action)(() => fill(form)));
                }
            });
            Assert.True(filled, "the account's form was not opened");
            return messages;
        }

        string SellGiftCertificate(Control list)
        {
            string number = "F" + _tag;
            Assert.Empty(Sell(list, false, Customer(), form =>
            {
                Type(form, "txtNumber", number);
                Type(form, "txtFaceValue", "75.00");
                Type(form, "txtSalePrice", "60.00");
                Type(form, "txtTo", "Bob");
                Call(form, "btnSave_Click", null, EventArgs.Empty);
            }));
            return number;
        }

        /// <summary>F2: a house gift certificate sold from the list on a retail sale is stored with its value.</summary>
        [Fact]
        public void HouseGiftCertificateIsSoldOnARetailSale()
        {
            using (var host = new Form())
            {
                string number = SellGiftCertificate(GiftCertificateList(host));
                double id = Convert.ToDouble(Sql("SELECT ID FROM PaymentAccounts WHERE Name = '{0}'", number));
                Assert.Equal(75m, GiftCertificateAccount.Get(id).FaceValue);
            }
        }

        /// <summary>F3: a prepaid account sold from the list's Add alternate is stored under its owner.</summary>
        [Fact]
        public void PrepaidAccountIsSoldOnARetailSale()
        {
            User owner = Customer();
            using (var host = new Form())
                Assert.Empty(Sell(GiftCertificateList(host), true, owner, form =>
                {
                    Call(form, "SetOwner", owner);
                    Type(form, "txtAccountName", "Prepaid " + _tag);
                    Type(form, "txtAccountNumber", "P" + _tag);
                    Type(form, "txtAmount", "200.00");
                    Call(form, "btnSave_Click", null, EventArgs.Empty);
                }));
            Assert.Equal(1L, Convert.ToInt64(Sql("SELECT COUNT(*) FROM PaymentAccounts WHERE Name = 'Prepaid {0}'", _tag)));
        }

        /// <summary>F1: the list shows the sold certificate, and quick search narrows the list to it.</summary>
        [Fact]
        public void ListShowsASoldCertificateAndQuickSearchFindsIt()
        {
            using (var host = new Form())
            {
                Control list = GiftCertificateList(host);
                string number = SellGiftCertificate(list);
                var grid = (DataGridView)Get(list, "gridGiftCertificates");
                Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells["colNumber"].Value == number);
                object search = Get(list, "quickSearch");
                search.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).SetValue(search, number, null);
                Call(list, "QuickSearchFindNow", null, EventArgs.Empty);
                Assert.Equal(new[] { number }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colNumber"].Value));
            }
        }
    }
}
