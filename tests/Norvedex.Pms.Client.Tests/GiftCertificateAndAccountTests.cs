/*
 * Drives the client's gift certificate list, revenue account list and payment settings dialogs
 * through reflection, as a user's clicks would, then checks what the database and stored settings
 * hold. Each test hosts the control or dialog under a throwaway Form, starts an action with
 * ClientFixture.Drive and reacts in a callback to the forms that come up: it fills fields, queues
 * button presses with BeginInvoke, and records message box texts. Tag values and local flags make
 * each callback act once per step even if it sees a form again. The per-instance _tag is put into
 * every name and number the tests create, so lookups find only that test's own rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>
    /// Gift certificates, prepaid accounts, revenue accounts and the payment settings. Each test makes its
    /// own uniquely named data and looks only at it.
    /// </summary>
    [Collection("Client")]
    public class GiftCertificateAndAccountTests : IDisposable
    {
        /// <summary>
        /// Shared across the "Client" collection; here it is used only to run SQL.
        /// </summary>
        readonly ClientFixture _client;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the thread's culture
        /// from before the switch to en-US, and Dispose puts it back.
        /// </summary>
        readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Eight hex characters from a new GUID. xUnit builds a new instance for each test, so each
        /// test gets its own tag and its rows don't collide with other tests or with earlier runs.
        /// </summary>
        readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public GiftCertificateAndAccountTests(ClientFixture client)
        {
            _client = client;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the amount boxes read dollars
        }

        /// <summary>
        /// xUnit calls this after each test. It restores the culture saved in _culture so that
        /// later tests on the thread are not left in en-US.
        /// </summary>
        public void Dispose() { Thread.CurrentThread.CurrentCulture = _culture; }

        /// <summary>
        /// Includes non-public members, because the client's form fields such as msgbox_text and
        /// the handlers called below are private.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Setting Text on the field's control raises its TextChanged event, so handlers bound to
        /// the box run. A field that is not a Control throws InvalidCastException.
        /// </summary>
        static void Type(object form, string field, string text) { ((Control)Get(form, field)).Text = text; }

        /// <summary>
        /// The box's text is read from its private msgbox_text field. If the form's type has no
        /// such field, GetField returns null and the GetValue call throws.
        /// </summary>
        static string MessageOf(Form box) { return (string)box.GetType().GetField("msgbox_text", All).GetValue(box); }

        /// <summary>
        /// The SQL is built with string.Format, so callers use {0} placeholders. Values are
        /// formatted in the current culture, which is why the delete test passes the id already
        /// formatted with InvariantCulture.
        /// </summary>
        object Sql(string sql, params object[] values) { return _client.Sql(string.Format(sql, values)); }

        /// <summary>The gift certificate list as the Desktop holds it, shown in a form of its own.</summary>
        static Control GiftCertificateList(Form host)
        {
            // The list type is internal and is looked up by full name in the client assembly. The
            // true argument lets CreateInstance use a non-public constructor.
            var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.GiftCertificateList"), true);
            host.Controls.Add(list);
            list.Dock = DockStyle.Fill;
            // Showing the host creates the window handles and raises the list's load-time events,
            // as when it is on screen.
            host.Show();
            return list;
        }

        /// <summary>
        /// Saves a new user whose last name carries the tag and returns the saved object. It
        /// becomes the sale's primary guest and, for prepaid accounts, the owner.
        /// </summary>
        User Customer()
        {
            User customer = User.New(Session.State.Token);
            customer.FirstName = "Ann";
            customer.LastName = "F" + _tag;
            customer.Email1 = "ann@example.com";
            return (User)customer.Save();
        }

        /// <summary>
        /// The list's Add (or Add alternate): a retail sale for the customer, the account added through the line
        /// items' Add menu entry (only if it is enabled) and filled in its own form, then the sale saved.
        /// </summary>
        static List<string> Sell(Control list, bool prepaid, User customer, Action<Form> fill)
        {
            // started guards the sale form and filled guards the account form, so a later
            // appearance of either is left alone. filled is also checked after Drive returns: the
            // account form opens only when the line items' Add entry is enabled.
            bool started = false, filled = false;
            var messages = new List<string>();
            // prepaid picks the list's Add alternate (ShowAddPrePaid) over its plain Add
            // (ShowAddGc).
            ClientFixture.Drive(() => Call(list, prepaid ? "ShowAddPrePaid" : "ShowAddGc"), form =>
            {
                var edit = form as ReservationEdit;
                if (edit != null && !started)
                {
                    started = true;
                    // The customer is made the sale's primary guest before the account line is
                    // added.
                    Call(form, "SwitchPrimaryGuest", customer);
                    // Queued, so the clicks run on a later turn of the message loop, after this
                    // callback has returned and the sale form has finished coming up.
                    form.BeginInvoke((Action)(() =>
                    {
                        // Reaches through the sale form's line items control to its toolbar strip.
                        object buttons = Get(Get(form, "_lineItems"), "toolbarLineItems");
                        ((ToolStripItem)Get(buttons, prepaid ? "_addPrePaidAcctBtn" : "_addGCBtn")).PerformClick();
                        Call(form, "SaveBtnClick", null, EventArgs.Empty);
                    }));
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    // Every box's text is kept and the box is closed. Callers assert the list is
                    // empty, so any warning during the sale fails the test.
                    messages.Add(MessageOf(form));
                    form.Close();
                }
                else if (form.GetType().Name == (prepaid ? "AddPrePaidAccount" : "AddGiftCertificate") && !filled)
                {
                    filled = true;
                    // Queued like the sale's clicks, so the fields are typed once the account form
                    // is showing.
                    form.BeginInvoke((Action)(() => fill(form)));
                }
            });
            // Gives a clear failure when the Add entry was disabled and no account form ever
            // appeared.
            Assert.True(filled, "the account's form was not opened");
            return messages;
        }

        /// <summary>
        /// Sells a house certificate with a face value of 75.00 at a sale price of 60.00, to a
        /// fresh customer, with no message box allowed. It returns the number, which is stored as
        /// the account's Name in PaymentAccounts.
        /// </summary>
        string SellGiftCertificate(Control list)
        {
            string number = "F" + _tag;
            Assert.Empty(Sell(list, false, Customer(), form =>
            {
                Type(form, "txtNumber", number);
                // Under en-US, "75.00" reads as 75. The sale test then expects FaceValue to be
                // 75m, which shows the 60.00 sale price does not replace the face value.
                Type(form, "txtFaceValue", "75.00");
                Type(form, "txtSalePrice", "60.00");
                Type(form, "txtTo", "Bob");
                Call(form, "btnSave_Click", null, EventArgs.Empty);
            }));
            return number;
        }

        /// <summary>A house certificate sold as the list sells it, for the gift certificates report (ReportAndTemplateTests).</summary>
        internal string SoldCertificate() { using (var host = new Form()) return SellGiftCertificate(GiftCertificateList(host)); }

        /// <summary>A house gift certificate sold from the list on a retail sale is stored with its value.</summary>
        [Fact]
        public void HouseGiftCertificateIsSoldOnARetailSale()
        {
            using (var host = new Form())
            {
                string number = SellGiftCertificate(GiftCertificateList(host));
                // ID comes back as an object and is converted to double, the type
                // GiftCertificateAccount.Get takes here.
                double id = Convert.ToDouble(Sql("SELECT ID FROM PaymentAccounts WHERE Name = '{0}'", number));
                Assert.Equal(75m, GiftCertificateAccount.Get(id).FaceValue);
            }
        }

        /// <summary>A prepaid account sold from the list's Add alternate is stored under its owner.</summary>
        [Fact]
        public void PrepaidAccountIsSoldOnARetailSale()
        {
            // Created before the sale, so the same user is the sale's primary guest and the owner
            // set in the account form.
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
            // Requires exactly one row: a double save would count 2 and a failed one 0. For a tag
            // such as ab12cd34, the Name looked up is 'Prepaid ab12cd34'.
            Assert.Equal(1L, Convert.ToInt64(Sql("SELECT COUNT(*) FROM PaymentAccounts WHERE Name = 'Prepaid {0}'", _tag)));
        }

        /// <summary>The list shows the sold certificate, and quick search narrows the list to it.</summary>
        [Fact]
        public void ListShowsASoldCertificateAndQuickSearchFindsIt()
        {
            using (var host = new Form())
            {
                Control list = GiftCertificateList(host);
                string number = SellGiftCertificate(list);
                var grid = (DataGridView)Get(list, "gridGiftCertificates");
                // The new certificate is already in the grid after the sale, with no explicit
                // refresh by the test.
                Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells["colNumber"].Value == number);
                object search = Get(list, "quickSearch");
                // DeclaredOnly takes the Text declared on the search control's own type. A type
                // that redeclares Text also inherits Control.Text, and a lookup across both can
                // throw AmbiguousMatchException.
                search.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).SetValue(search, number, null);
                Call(list, "QuickSearchFindNow", null, EventArgs.Empty);
                // Exactly one row remains. No other certificate's number contains this test's tag,
                // so the search can match nothing else.
                Assert.Equal(new[] { number }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colNumber"].Value));
            }
        }

        /// <summary>
        /// Selects the one row whose cell in the given column equals value. Single throws when no
        /// row or several rows match, so a duplicate number fails here. A non-string cell value
        /// throws on the cast.
        /// </summary>
        static void Select(DataGridView grid, string column, string value)
        {
            // Clearing first stops an earlier or default selection from joining, so handlers that
            // act on the selection see only this row.
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[column].Value == value).Selected = true;
        }

        /// <summary>Presses the dialog's OK once the timer's turn is over, as a click would come.</summary>
        static void PressOk(Form form) { form.BeginInvoke((Action)(() => ((Button)form.AcceptButton).PerformClick())); }

        /// <summary>Answers a message box with the named button and returns its text.</summary>
        static string Answer(Form box, string button)
        {
            // Mnemonic ampersands are removed before comparing, so a button labelled "&Yes"
            // matches "Yes". First throws when the box has no such button.
            Button answer = box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button);
            // The click is queued, so the text below is read while the box is still open.
            box.BeginInvoke((Action)(() => answer.PerformClick()));
            return MessageOf(box);
        }

        /// <summary>
        /// Depth-first search for the first control under parent whose Text equals text. Each child
        /// is checked before its own children, parent itself is never checked, and null comes back
        /// when nothing matches. Select is lazy, so FirstOrDefault stops at the first hit.
        /// </summary>
        static Control Find(Control parent, string text)
        {
            return parent.Controls.Cast<Control>().Select(c => c.Text == text ? c : Find(c, text)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Reads one stored setting for the current session by category and name.
        /// </summary>
        MetaAttribute Setting(MetaCategory category, string name) { return MetaAttribute.Get(Session.State.Token, category, name); }

        /// <summary>
        /// A certificate is edited through its sale (the list's Edit opens the sale, the line's edit the
        /// certificate), then deleted from the list after the confirmation.
        /// </summary>
        [Fact]
        public void ACertificateIsEditedThroughItsSaleThenDeleted()
        {
            using (var host = new Form())
            {
                Control list = GiftCertificateList(host);
                string number = SellGiftCertificate(list);
                // The id is taken before the edit, so both the edit check and the delete check
                // look at the same row.
                double id = Convert.ToDouble(Sql("SELECT ID FROM PaymentAccounts WHERE Name = '{0}'", number));
                var grid = (DataGridView)Get(list, "gridGiftCertificates");
                Select(grid, "colNumber", number);
                bool opened = false, edited = false;
                // ShowEdit opens the sale that holds the selected certificate, and the callback
                // reacts first to that sale form, then to the certificate form the line edit
                // opens.
                ClientFixture.Drive(() => Call(list, "ShowEdit"), form =>
                {
                    if (form is ReservationEdit && !opened)
                    {
                        opened = true;
                        form.BeginInvoke((Action)(() =>
                        {
                            object items = Get(form, "_lineItems");
                            var lines = (DataGridView)Get(items, "gridLineItems");
                            lines.ClearSelection();
                            lines.Rows[0].Selected = true; // the sale's one line, the certificate
                            // Opens the certificate's own form, which the AddGiftCertificate
                            // branch fills. The sale is saved after this call returns.
                            Call(items, "EditLineItem");
                            Call(form, "SaveBtnClick", null, EventArgs.Empty);
                        }));
                    }
                    else if (form.GetType().Name == "AddGiftCertificate" && !edited)
                    {
                        edited = true;
                        // Only the recipient changes; the certificate form is then saved through
                        // its own Save handler.
                        form.BeginInvoke((Action)(() => { Type(form, "txtTo", "Carol"); Call(form, "btnSave_Click", null, EventArgs.Empty); }));
                    }
                });
                // The stored recipient now holds the name typed in the line's edit, not the one
                // from the sale.
                Assert.Equal("Carol", GiftCertificateAccount.Get(id).To);

                Select(grid, "colNumber", number);
                var asked = new List<string>();
                // Only the first message box is answered, with Yes, and its text kept. Any later
                // box is left to Drive.
                ClientFixture.Drive(() => Call(list, "PerformDelete"), form => { if (form.GetType().Name == "MessageBoxForm" && asked.Count == 0) asked.Add(Answer(form, "Yes")); });
                // One confirmation, naming the item as 'Gift Certificate ' followed by its number.
                Assert.Equal(new[] { "Are you sure you want to delete 'Gift Certificate " + number + "'?" }, asked);
                // Deleting changes the row's Status to "Deleted" and leaves the row in place. The
                // id is formatted invariantly, so 1234 prints as "1234" in any culture.
                Assert.Equal("Deleted", Sql("SELECT Status FROM PaymentAccounts WHERE ID = {0}", id.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Printing a sold certificate from the list fills the shipped gift certificate template (handed to the
        /// viewer, written to TEMP as Word's stand-in gets it). E-mailing it, once an SMTP server and password are
        /// stored, stops where the password is read with the key derived from the activation key (Server.cs:193).
        /// </summary>
        [Fact]
        public void PrintFillsTheShippedTemplateAndEmailStopsAtTheKey()
        {
            // Waits at most 120 × 500 ms = 60 seconds for a gift certificate receipt template to
            // exist. The loop ends as soon as one is found.
            for (int i = 0; i < 120 && TemplateCollection.Get(Session.State.Token, TemplateType.BE_GCReceipt).Count == 0; i++)
                Thread.Sleep(500);
            // A folder unique to this test, plus the current TEMP and DISPLAY values, which are
            // saved so the finally block can restore them.
            string temp = Path.Combine(Path.GetTempPath(), "areaf-" + _tag), tempWas = Environment.GetEnvironmentVariable("TEMP"), display = Environment.GetEnvironmentVariable("DISPLAY");
            Directory.CreateDirectory(temp);
            using (var host = new Form())
            using (var menu = new ToolStripDropDown())
            {
                Control list = GiftCertificateList(host);
                string number = SellGiftCertificate(list);
                Select((DataGridView)Get(list, "gridGiftCertificates"), "colNumber", number);
                // Fills the drop-down with print choices. Its first item is used for both printing
                // and e-mailing below.
                Call(list, "PerformPrintMulti", menu);
                ToolStripItem item = menu.Items[0];
                // With TEMP pointed at the private folder, the template's output is the only .rtf
                // there. Both variables are changed just for the print call and restored in
                // finally, even when an assertion fails.
                Environment.SetEnvironmentVariable("TEMP", temp);
                Environment.SetEnvironmentVariable("DISPLAY", null);
                try
                {
                    // Printing must raise no message box.
                    Assert.Empty(ClientFixture.ClosingMessageBoxes(() => Call(list, "PrintClicked", item, null)));
                    // Single requires exactly one .rtf to have been written.
                    string doc = File.ReadAllText(Directory.GetFiles(temp, "*.rtf").Single());
                    Assert.Contains("Gift Cert Number: " + number, doc);
                    Assert.Contains("Gift Cert To: Bob", doc);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("TEMP", tempWas);
                    Environment.SetEnvironmentVariable("DISPLAY", display);
                    // Recursive, so the written document goes with the folder.
                    Directory.Delete(temp, true);
                }

                // Ensure makes sure both settings exist before Set writes to them.
                foreach (string name in new[] { "SmtpHost", "SmtpPassword" })
                    MetaAttribute.Ensure(Session.State.Token, MetaCategory.ServerSettings, name, "");
                MetaAttribute.Set(Session.State.Token, MetaCategory.ServerSettings, "SmtpHost", "127.0.0.1");
                MetaAttribute.Set(Session.State.Token, MetaCategory.ServerSettings, "SmtpPassword", "secret");
                // Called after the writes, and again after they are cleared in finally.
                Session.State.RefreshSettings();
                var messages = new List<string>();
                try
                {
                    ClientFixture.Drive(() => Call(list, "EmailClicked", item, null), form =>
                    {
                        // The e-mail chooser is answered once; its Tag marks it as handled.
                        if (form is ChooseEmail && form.Tag == null)
                        {
                            form.Tag = "answered";
                            form.BeginInvoke((Action)(() => Call(form, "btnDontThinkImOK_Click", null, EventArgs.Empty)));
                        }
                        else if (form.GetType().Name == "MessageBoxForm")
                        {
                            messages.Add(MessageOf(form));
                            form.Close();
                        }
                    });
                }
                finally
                {
                    // Cleared in finally, so later tests don't find an SMTP host or password
                    // stored.
                    MetaAttribute.Set(Session.State.Token, MetaCategory.ServerSettings, "SmtpHost", "");
                    MetaAttribute.Set(Session.State.Token, MetaCategory.ServerSettings, "SmtpPassword", "");
                    Session.State.RefreshSettings();
                }
                // Even with a host and password stored, the only message is the settings error.
                Assert.Equal(new[] { "Email settings are configured improperly or not at all" }, messages);
            }
        }

        /// <summary>The house gift certificate settings keep the default values and the expiration typed.</summary>
        [Fact]
        public void HouseGiftCertificateSettingsAreSaved()
        {
            using (var owner = new Form())
                ClientFixture.Drive(() => SettingsHouseGiftCertificate.ShowPopup(owner), form =>
                {
                    // Other forms, and the settings form once tagged, are skipped.
                    if (!(form is SettingsHouseGiftCertificate) || form.Tag != null) return;
                    form.Tag = "filled";
                    // The amounts are typed directly in the callback; only the OK click is queued.
                    Type(form, "txtFaceValue", "80.00");
                    Type(form, "txtSalePrice", "70.00");
                    form.BeginInvoke((Action)(() => Call(form, "btnOK_Click", null, EventArgs.Empty)));
                });
            // Under en-US, "80.00" is stored as 80 and "70.00" as 70.
            Assert.Equal(80m, Setting(MetaCategory.GiftCertificateSettings, "DefaultFaceValue").NumberValue);
            Assert.Equal(70m, Setting(MetaCategory.GiftCertificateSettings, "DefaultSalePrice").NumberValue);
        }

        /// <summary>A third-party issuer is added in the issuers list (a nameless one is refused first) and saved on OK.</summary>
        [Fact]
        public void ThirdPartyIssuerIsAddedAndANamelessOneRefused()
        {
            string name = "Issuer " + _tag;
            var refused = new List<string>();
            bool added = false;
            // Steps, tracked by Tag: the list clicks Add…; the issuer form presses OK with an
            // empty name and is refused; once the refusal is recorded, it is named and OK is
            // pressed again; the list, seen again after the add, presses OK.
            using (var owner = new Form())
                ClientFixture.Drive(() => ThirdPartyGiftCertsList.ShowPopup(ThirdPartyGiftCertificateCollection.Get(Session.State.Token), owner), form =>
                {
                    if (form.GetType().Name == "MessageBoxForm") { refused.Add(MessageOf(form)); form.Close(); }
                    else if (form.GetType().Name == "IssuerEdit" && form.Tag == null)
                    {
                        form.Tag = "tried";
                        // OK with an empty name should bring up the refusal message recorded
                        // above.
                        PressOk(form);
                    }
                    else if (form.GetType().Name == "IssuerEdit" && refused.Count == 1 && (string)form.Tag == "tried")
                    {
                        form.Tag = "named";
                        Type(form, "txtName", name);
                        PressOk(form);
                    }
                    else if (form is ThirdPartyGiftCertsList && form.Tag == null)
                    {
                        form.Tag = "adding";
                        // The button is found by its visible caption. added is set only after the
                        // click returns, which gates the list's final OK.
                        form.BeginInvoke((Action)(() => { ((Button)Find(form, "Add...")).PerformClick(); added = true; }));
                    }
                    else if (form is ThirdPartyGiftCertsList && added && (string)form.Tag == "adding")
                    {
                        form.Tag = "done";
                        PressOk(form);
                    }
                });
            // Exactly one refusal, for the empty name.
            Assert.Equal(new[] { "The name is required." }, refused);
            // A fresh collection read shows that OK stored the new issuer.
            Assert.Contains(ThirdPartyGiftCertificateCollection.Get(Session.State.Token).Cast<MetaAttribute>(), i => i.Name == name);
        }

        /// <summary>
        /// A revenue account is added in the revenue account list and deleted, another is added, then renamed through
        /// its Edit; the list is closed with OK, and the built-in discounts keep the account they had (not the list's first).
        /// </summary>
        [Fact]
        public void RevenueAccountIsAddedThenRenamed()
        {
            StateToken token = Session.State.Token;
            // The last existing account is given to the fixed discount. The later checks show the
            // list's OK keeps it instead of moving the discount to the first account.
            double kept = RevenueAccountCollection.Get(token.PortalAccountId).Cast<RevenueAccount>().Last().ID;
            Discount discount = Discount.Get((double)SpecialEntities.ManualFixedDiscount.Get(token));
            discount.RevenueAccountID = kept;
            discount.Save();
            // Each RevenueAccountEdit that opens takes the next name: the first Add gets Cafe, the
            // second Add gets Spa, and the Edit of Spa renames it to Wellness. All three get
            // number 4010.
            var names = new Queue<string>(new[] { "Cafe " + _tag, "Spa " + _tag, "Wellness " + _tag });
            var messages = new List<string>();
            int step = 0;
            using (var owner = new Form())
                ClientFixture.Drive(() => RevenueAccountList.ShowRevenueAccountsList(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), owner), form =>
                {
                    // Delete confirmations are answered Yes; any other box is recorded and closed.
                    if (form.GetType().Name == "MessageBoxForm" && MessageOf(form).StartsWith("Are you sure")) Answer(form, "Yes");
                    else if (form.GetType().Name == "MessageBoxForm") { messages.Add(MessageOf(form)); form.Close(); }
                    else if (form is RevenueAccountEdit && form.Tag == null)
                    {
                        form.Tag = "filled";
                        Type(form, "txtName", names.Dequeue());
                        Type(form, "txtNumber", "4010");
                        PressOk(form);
                    }
                    else if (form is RevenueAccountList && step == 0)
                    {
                        step = 1;
                        form.BeginInvoke((Action)(() =>
                        {
                            Call(form, "toolbarAddEdDel_AddClick", null, EventArgs.Empty);
                            // Cafe is selected and deleted before the second Add.
                            Select((DataGridView)Get(form, "gridAccounts"), "colAccountName", "Cafe " + _tag);
                            Call(form, "toolbarAddEdDel_DeleteClick", null, EventArgs.Empty);
                            Call(form, "toolbarAddEdDel_AddClick", null, EventArgs.Empty);
                            Select((DataGridView)Get(form, "gridAccounts"), "colAccountName", "Spa " + _tag);
                            Call(form, "toolbarAddEdDel_EditClick", null, EventArgs.Empty);
                            Call(form, "btnClose_Click", null, EventArgs.Empty); // OK's handler
                        }));
                    }
                });
            Assert.Empty(messages);
            // Wellness is stored, active, with number 4010.
            Assert.Equal("4010", Sql("SELECT Number FROM RevenueAccounts WHERE Name = 'Wellness {0}' AND Status = 'Active'", _tag));
            // No row is named Spa any more, since the Edit renamed it.
            Assert.Null(Sql("SELECT Number FROM RevenueAccounts WHERE Name = 'Spa {0}'", _tag));
            // No active Cafe row remains; a deleted row may still exist under another status.
            Assert.Null(Sql("SELECT Number FROM RevenueAccounts WHERE Name = 'Cafe {0}' AND Status = 'Active'", _tag));
            // Both built-in discounts are checked against the kept account.
            Assert.Equal(kept, Discount.Get(discount.ID).RevenueAccountID);
            Assert.Equal(kept, Discount.Get((double)SpecialEntities.ManualPercentDiscount.Get(token)).RevenueAccountID);
        }

        /// <summary>The list's Cancel leaves the stored revenue recognition as it was, and so does OK with no account for the
        /// built-in discounts, even after an Edit (its message keeps the list open); OK with one stores the choice.</summary>
        [Fact]
        public void RevenueRecognitionIsStoredByOkOnly()
        {
            // Maps each stored option value to the radio button field that picks it.
            var radio = new Dictionary<string, string> { { "EachNight", "rbEachNight" }, { "DepartureDate", "rbDeparture" }, { "FinalPayment", "rbFinalPayment" } };
            var messages = new List<string>();
            bool keptOpen = false;
            // Opens the list, clicks the option's radio button, optionally tries OK with no
            // discount account, then presses the named button. It returns the setting as stored
            // afterwards.
            Func<string, string, bool, string> choose = (option, button, noDiscountAccount) =>
            {
                using (var owner = new Form())
                    ClientFixture.Drive(() => RevenueAccountList.ShowRevenueAccountsList(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), owner), form =>
                    {
                        // These are separate ifs, not else-ifs: a message box is recorded and then
                        // falls through the type checks below.
                        if (form.GetType().Name == "MessageBoxForm") { messages.Add(MessageOf(form)); form.Close(); }
                        // Every account edit form opened here, such as the one from the Edit
                        // click, is accepted with OK.
                        if (form is RevenueAccountEdit) PressOk(form);
                        // Only the list form, and only once, goes on to the choosing steps.
                        if (!(form is RevenueAccountList) || form.Tag != null) return;
                        form.Tag = "chosen";
                        form.BeginInvoke((Action)(() =>
                        {
                            ((RadioButton)Get(form, radio[option])).PerformClick();
                            if (noDiscountAccount)
                            {
                                ((ComboBox)Get(form, "cbRevenueAccounts")).SelectedIndex = -1;
                                ((ComboBox)Get(form, "cbRevenueAccounts")).SelectedIndex = -1;   // twice: a bound box that shows an account keeps it on the first
                                ((DataGridView)Get(form, "gridAccounts")).Rows[0].Selected = true;
                                Call(form, "toolbarAddEdDel_EditClick", null, EventArgs.Empty); // a blank box stays blank
                                ((Button)Get(form, "btnOk")).PerformClick();
                                // The list counts as kept open when the failed OK left its
                                // DialogResult at None.
                                keptOpen = form.DialogResult == DialogResult.None;
                            }
                            ((Button)Get(form, button)).PerformClick();
                        }));
                    });
                // Read after Drive returns, so the result reflects what the pressed button stored.
                return Setting(MetaCategory.AccountingSettings, "RevenueRecognized").StringValue;
            };
            string stored = Setting(MetaCategory.AccountingSettings, "RevenueRecognized").StringValue;
            // Always differs from stored: FinalPayment gives DepartureDate, and either other value
            // gives FinalPayment.
            string other = stored == "FinalPayment" ? "DepartureDate" : "FinalPayment";
            // Cancel must leave the setting unchanged, both without and with the no-account
            // attempt.
            Assert.Equal(stored, choose(other, "btnCancel", false));
            Assert.Equal(stored, choose(other, "btnCancel", true));
            // One message in all, from the second call's OK with no discount account.
            Assert.Equal(new[] { "Select a Revenue Account for built-in discounts" }, messages);
            Assert.True(keptOpen);
            // OK with a discount account stores the new option.
            Assert.Equal(other, choose(other, "btnOk", false));
            choose(stored, "btnOk", false);    // put back
        }

        /// <summary>
        /// Two accounts of its own are merged in the list into a new account (the merge form names it); the product type,
        /// the extra and the built-in discounts that used them now use the new account, and the merged ones are deleted.
        /// </summary>
        [Fact]
        public void MergedRevenueAccountsHandTheirProductTypesAndExtrasToTheNewOne()
        {
            StateToken token = Session.State.Token;
            var accounts = RevenueAccountCollection.Get(token.PortalAccountId);
            // Two tagged accounts are added and saved. The collection Save returns is kept, since
            // it holds the new IDs.
            foreach (string name in new[] { "Bar " + _tag, "Cafe " + _tag })
                accounts.AddNew(token).Name = name;
            accounts = (RevenueAccountCollection)accounts.Save();
            // Turns a short name into its account's ID: "Bar" finds "Bar " plus the tag.
            Func<string, double> account = name => accounts.Cast<RevenueAccount>().Single(a => a.Name == name + " " + _tag).ID;
            var types = ProductTypeCollection.New();
            ProductType type = types.AddNew(token);
            type.Name = "M" + _tag;
            type.RevenueAccountID = account("Bar");
            types.Save();
            Extra extra = Extra.New(token);
            extra.Name = "Snack " + _tag;
            extra.RevenueAccountID = account("Cafe");
            // An extra is saved with the first tax plan found.
            extra.TaxPlanID = TaxPlanCollection.Get(token).Cast<TaxPlan>().First().ID;
            extra = (Extra)extra.Save();
            Discount discount = Discount.Get((double)SpecialEntities.ManualFixedDiscount.Get(token));   // the list's built-in discounts
            discount.RevenueAccountID = account("Bar");
            discount.Save();

            var messages = new List<string>();
            // Set inside the queued call from the merge button's Enabled state, then asserted
            // after Drive returns.
            bool mergeEnabled = false;
            using (var owner = new Form())
                ClientFixture.Drive(() => RevenueAccountList.ShowRevenueAccountsList(RevenueAccountCollection.Get(token.PortalAccountId), owner), form =>
                {
                    if (form.GetType().Name == "MessageBoxForm") { messages.Add(MessageOf(form)); form.Close(); }
                    else if (form is RevenueAccountEdit && form.Tag == null)
                    {
                        form.Tag = "filled";
                        Type(form, "txtName", "Merged " + _tag);
                        PressOk(form);
                    }
                    else if (form is RevenueAccountList && form.Tag == null)
                    {
                        form.Tag = "merged";
                        form.BeginInvoke((Action)(() =>
                        {
                            var grid = (DataGridView)Get(form, "gridAccounts");
                            grid.ClearSelection();
                            foreach (DataGridViewRow row in grid.Rows)
                                row.Selected = ((string)row.Cells["colAccountName"].Value).EndsWith(" " + _tag);
                            var merge = (ToolStripItem)Get(form, "mergeButton");
                            mergeEnabled = merge.Enabled;   // by the selection
                            // Merging opens an account edit form, where the branch above types the
                            // new account's name.
                            merge.PerformClick();
                            Call(form, "btnClose_Click", null, EventArgs.Empty); // OK's handler
                        }));
                    }
                });
            Assert.Empty(messages);
            Assert.True(mergeEnabled);
            // The merged account, found by name and active status; the product type, extra and
            // discount below must all point at it.
            double merged = Convert.ToDouble(Sql("SELECT ID FROM RevenueAccounts WHERE Name = 'Merged {0}' AND Status = 'Active'", _tag));
            Assert.Equal(merged, ProductTypeCollection.Get(token).Cast<ProductType>().Single(t => t.Name == "M" + _tag).RevenueAccountID);
            Assert.Equal(merged, Extra.Get(extra.ID).RevenueAccountID);
            Assert.Equal(merged, Discount.Get(discount.ID).RevenueAccountID);
            // Neither merged account is left active.
            Assert.Equal(0L, Convert.ToInt64(Sql("SELECT COUNT(*) FROM RevenueAccounts WHERE Name IN ('Bar {0}', 'Cafe {0}') AND Status = 'Active'", _tag)));
        }

        /// <summary>
        /// The payment settings keep a fixed cancellation fee, and the cancellation fee extra is edited from its
        /// link (ExtraEdit); changing the card encryption key asks first and, answered Cancel, stops before the key is
        /// read (SettingsPayment.cs:408). The fee settings are put back afterwards.
        /// </summary>
        [Fact]
        public void PaymentSettingsKeepAFixedCancellationFeeAndItsExtra()
        {
            // Both settings are read first so the finally block can put them back.
            string feeType = Setting(MetaCategory.PropertySettings, "CancelFeeType").StringValue;
            bool singleNight = Setting(MetaCategory.PropertySettings, "DepositFullSingleNight").BoolValue;   // OK clears it without a percent deposit
            // "CX" plus the tag's first four characters, six characters in all.
            string code = "CX" + _tag.Substring(0, 4);
            var asked = new List<string>();
            try
            {
                using (var owner = new Form())
                    ClientFixture.Drive(() => SettingsPayment.ShowPopup(owner), form =>
                    {
                        // Only the first message box, the encryption key question, is answered,
                        // with Cancel.
                        if (form.GetType().Name == "MessageBoxForm" && asked.Count == 0) asked.Add(Answer(form, "Cancel"));
                        else if (form is ExtraEdit && form.Tag == null)
                        {
                            form.Tag = "filled";
                            Type(form, "txtCode", code);
                            PressOk(form);
                        }
                        else if (form is SettingsPayment && form.Tag == null)
                        {
                            form.Tag = "filled";
                            form.BeginInvoke((Action)(() =>
                            {
                                // Opens the cancellation fee extra's edit form, which the
                                // ExtraEdit branch fills with the code.
                                Call(form, "linkLabel1_LinkClicked", null, null);
                                // Asks before changing the key; the Cancel answer stops it there.
                                Call(form, "linkEncryptionKey_LinkClicked", null, null);
                                ((RadioButton)Get(form, "rbFeeFixed")).Checked = true;
                                Type(form, "txtFeeFixed", "25.00");
                                // OK stores the fixed fee along with whatever the earlier steps
                                // changed.
                                Call(form, "btnOK_Click", null, EventArgs.Empty);
                            }));
                        }
                    });
                Assert.Equal(new[] { "Are you sure want to change the credit card encryption key?  This could take awhile." }, asked);
                Assert.Equal("Fixed", Setting(MetaCategory.PropertySettings, "CancelFeeType").StringValue);
                Assert.Equal(25m, Setting(MetaCategory.PropertySettings, "CancelFeeFixed").NumberValue);
                // CancellationFeeExtra.Get gives a value that is read with .Value, which throws
                // when no such extra is set.
                Assert.Equal(code, Extra.Get(SpecialEntities.CancellationFeeExtra.Get(Session.State.Token).Value).Code);
            }
            finally
            {
                // SetOrCreate also works when the flag has no stored entry.
                MetaAttribute.Set(Session.State.Token, MetaCategory.PropertySettings, "CancelFeeType", feeType);
                MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.PropertySettings, "DepositFullSingleNight", singleNight);
            }
        }

        /// <summary>
        /// Card processing settings refuse processing without a connection ticket; saved without processing,
        /// the booking engine's cards go to the HAPI gateway and processing counts as configured. (A ticket would be
        /// checked with Intuit and, with HAPI, carry the key-derived ApiParameterString: not tried.)
        /// </summary>
        [Fact]
        public void CardProcessingRefusesAMissingTicketAndSavesWithoutProcessing()
        {
            var refused = new List<string>();
            using (var owner = new Form())
                ClientFixture.Drive(() => SettingsCreditCardProcessing.ShowPopup(owner), form =>
                {
                    if (form.GetType().Name == "MessageBoxForm") { refused.Add(MessageOf(form)); form.Close(); }
                    else if (form is SettingsCreditCardProcessing && form.Tag == null)
                    {
                        form.Tag = "tried";
                        form.BeginInvoke((Action)(() =>
                        {
                            // First OK with processing on, which is refused without a ticket; then
                            // OK with it off, which saves.
                            var pms = (CheckBox)Get(form, "chkQuickbooksPms");
                            pms.Checked = true;
                            Call(form, "BtnOkClick", null, EventArgs.Empty);
                            pms.Checked = false;
                            Call(form, "BtnOkClick", null, EventArgs.Empty);
                        }));
                    }
                });
            // Exactly one refusal, from the first OK.
            Assert.Equal(new[] { "You must specify a valid connection ticket when enabling credit card processing." }, refused);
            // The saved settings show processing off, yet processing counts as configured.
            Assert.False(Setting(MetaCategory.PropertySettings, "CreditCardQuickbooksEnabled").BoolValue);
            Assert.True(Setting(MetaCategory.PropertySettings, "IsCCProcessingConfigured").BoolValue);
        }
    }
}
