using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Area F: gift certificates, prepaid accounts, revenue accounts and the payment settings.</summary>
    [Collection("Client")]
    public class AreaFTests
    {
        readonly ClientFixture _client;

        public AreaFTests(ClientFixture client)
        {
            _client = client;
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return o.GetType().GetProperty(name, All).GetValue(o);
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

        static Control GiftCertificateList()
        {
            var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.GiftCertificateList"), true);
            new Form().Controls.Add(list); // the Desktop holds it
            return list;
        }

        static User Customer(string last)
        {
            User customer = User.New(Session.State.Token);
            customer.FirstName = "Ann";
            customer.LastName = last;
            return (User)customer.Save();
        }

        /// <summary>
        /// The list's Add (or Add alternate): a retail sale for the customer, the account added through the line
        /// items' toolbar button with fill, then the sale saved.
        /// </summary>
        static List<string> Sell(Control list, bool prepaid, User customer, string addClick, Action<Form> fill)
        {
            int step = 0;
            var messages = new List<string>();
            ClientFixture.Drive(() => Call(list, prepaid ? "ShowAddPrePaid" : "ShowAddGc"), form =>
            {
                if (form is ReservationEdit && step == 0)
                {
                    step = 1;
                    Call(form, "SwitchPrimaryGuest", customer);
                    form.BeginInvoke((Action)(() =>
                    {
                        Call(Get(form, "_lineItems"), addClick, null, EventArgs.Empty);
                        step = 2;
                        Call(form, "SaveBtnClick", null, EventArgs.Empty);
                    }));
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)form.GetType().GetField("msgbox_text", All).GetValue(form));
                    form.Close();
                }
                else if (!(form is ReservationEdit) && step == 1)
                {
                    step = 3;
                    form.BeginInvoke((Action)(() => fill(form)));
                }
            });
            return messages;
        }

        [Fact]
        public void HouseGiftCertificateIsSoldOnARetailSaleAndListed()
        {
            Control list = GiftCertificateList();
            User buyer = Customer("Giftbuyer");
            List<string> messages = Sell(list, false, buyer, "toolbarLineItems_AddGiftCertificateClick", form =>
            {
                Type(form, "txtNumber", "F2-1001");
                Type(form, "txtFaceValue", "75.00");
                Type(form, "txtSalePrice", "60.00");
                Type(form, "txtTo", "Bob");
                Call(form, "btnSave_Click", null, EventArgs.Empty);
            });
            Assert.Empty(messages);
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM PaymentAccounts WHERE Name = 'F2-1001'")));
        }

        [Fact]
        public void PrepaidAccountIsSoldOnARetailSale()
        {
            User owner = Customer("Prepaid");
            List<string> messages = Sell(GiftCertificateList(), true, owner, "toolbarLineItems_AddPrePaidAccountClick", form =>
            {
                Call(form, "SetOwner", owner);
                Type(form, "txtAccountName", "F3 House Account");
                Type(form, "txtAccountNumber", "F3-77");
                Type(form, "txtAmount", "200.00");
                Call(form, "btnSave_Click", null, EventArgs.Empty);
            });
            Assert.Empty(messages);
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM PaymentAccounts WHERE Name = 'F3 House Account'")));
        }
    }
}
