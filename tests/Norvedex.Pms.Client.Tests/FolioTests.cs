/*
 * Drives the reservation folio the way a user would and checks the database afterwards. Each test
 * builds its data through the business objects and calls OpenFolio, which shows ReservationEdit as
 * a modal dialog under the fixture's Drive timer. Once OpenFolio sees the folio, it posts the
 * test's actions onto that form's message loop. Each dialog those actions open is routed by its
 * type name through the handler that Once builds, and any form with no handler is closed and
 * recorded. When the actions finish, the folio is closed with OK, which saves it. Scalar then
 * queries the tables through the shared ClientFixture's service.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>The folio's jobs, on a reservation opened as the invoice list opens it.</summary>
    [Collection("Client")]
    public class FolioTests : IDisposable
    {
        /// <summary>
        /// The collection-wide fixture: its Session is already logged in, and its Sql runs raw
        /// queries against the service's database.
        /// </summary>
        readonly ClientFixture _client;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the thread's culture
        /// as it was before the constructor replaced it. Dispose puts it back.
        /// </summary>
        readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// xUnit creates a new instance for each test, so the culture is switched and restored
        /// around every single test.
        /// </summary>
        public FolioTests(ClientFixture client)
        {
            _client = client;
            // Under en-US, text such as "12.50" typed into a box reads as twelve and a half,
            // whatever the machine's own culture is.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the amount boxes read and write dollars
        }

        /// <summary>
        /// Restores the culture captured in _culture, so later tests on this thread are unaffected.
        /// </summary>
        public void Dispose() { Thread.CurrentThread.CurrentCulture = _culture; }

        /// <summary>A reservation for tonight with a guest, saved as ReservationEdit saves a new one.</summary>
        internal static Invoice NewReservation()
        {
            // The guest has to be saved before the invoice refers to it. Save returns the stored
            // instance, which replaces the local copy.
            User guest = User.New(Session.State.Token);
            guest.FirstName = "Ann";
            // The tick count makes the last name differ on every run. TheStayDocumentsArePrinted
            // searches the printed documents for this exact name.
            guest.LastName = "Folio" + DateTime.Now.Ticks;
            guest = guest.Save();
            // The stay runs from today to tomorrow, which is one night.
            Invoice invoice = Invoice.New(Session.State.Token);
            invoice.PrimaryContact = guest;
            invoice.CheckInDate = DateTime.Today;
            invoice.CheckOutDate = DateTime.Today.AddDays(1);
            // The saved instance carries the ID that Scalar substitutes into its queries.
            return invoice.Save();
        }

        /// <summary>
        /// Opens the reservation as the invoice list's Edit does; once it shows, act(edit) runs (later, on the
        /// form's own loop) and handle gets each other form; the reservation is saved with OK when act returns.
        /// </summary>
        static DialogResult OpenFolio(Invoice invoice, Action<ReservationEdit> act, Action<Form> handle)
        {
            // Drive's timer visits the open ReservationEdit every 100 ms for as long as it stays
            // open. Without this flag, act would be queued again on every tick.
            bool started = false;
            // This keeps the value ShowReservationEdit returns. It is only set once that call
            // returns, after the folio closes.
            DialogResult result = DialogResult.None;
            // The owner form only serves as the dialog's owner. It is disposed once Drive returns.
            using (var owner = new Form())
                ClientFixture.Drive(() => result = ReservationEdit.ShowReservationEdit(invoice, false, owner), form =>
                {
                    // Dialogs that act opens reach this point too; any form other than the folio
                    // goes straight to handle.
                    var edit = form as ReservationEdit;
                    if (edit == null) { handle(form); return; }
                    if (started) return;
                    started = true;
                    // BeginInvoke lets the timer tick return first. act then runs inside the
                    // folio's modal loop. Each dialog act opens runs its own nested loop, and the
                    // timer keeps ticking during it, so handle sees that dialog and can answer it
                    // before act resumes.
                    edit.BeginInvoke((Action)(() =>
                    {
                        act(edit);
                        // Setting DialogResult on the modal folio closes it. ShowReservationEdit
                        // then returns OK, and the reservation is saved as the summary states.
                        edit.DialogResult = DialogResult.OK;
                    }));
                });
            // Tests assert this is OK, which confirms the folio closed through the path above.
            return result;
        }

        /// <summary>Hands each form once to the action named for its type; closes any other form (and notes it).</summary>
        static Action<Form> Once(System.Collections.Generic.List<string> others, params (string type, Action<Form> act)[] acts)
        {
            // These forms were already open before the test began. Because they start out in the
            // set, the handler ignores them.
            var seen = new System.Collections.Generic.HashSet<Form>(Application.OpenForms.Cast<Form>());   // any form open before is not this test's
            return form =>
            {
                // The timer offers every visible form again on each tick. Add returns false for
                // forms already handled, so each form is dealt with once. The wait window is
                // skipped without being added, so it is never closed and never recorded.
                if (form.GetType().Name == "WaitWindow" || !seen.Add(form)) return;   // the wait window shows while a list loads
                // A handler is matched by exact type name. When none matches, FirstOrDefault gives
                // the default tuple, whose act is null.
                var a = acts.FirstOrDefault(x => x.type == form.GetType().Name);
                // The handler is posted to the dialog's own loop, so it can click a button that
                // closes the dialog without running inside the timer tick. An unmatched form is
                // recorded as "type: text" and then closed; for a message box the text is its
                // private msgbox_text field. Tests then assert on the recorded list.
                if (a.act != null) form.BeginInvoke(a.act, form);
                else { others.Add(form.GetType().Name + ": " + (form.GetType().Name == "MessageBoxForm" ? Get(form, "msgbox_text") : form.Text)); form.Close(); }
            };
        }

        /// <summary>Answers a Yes/No message box with Yes.</summary>
        static void Yes(Form box)
        {
            // Ampersands are removed because they only mark the mnemonic, so "&Yes" also matches.
            foreach (Control c in box.Controls)
                if (c is Button && c.Text.Replace("&", "") == "Yes") ((Button)c).PerformClick();
        }

        /// <summary>
        /// Get looks the name up as a field on the form's type and its base types, so private
        /// designer buttons can be reached.
        /// </summary>
        static void Click(object form, string button) { ((IButtonControl)Get(form, button)).PerformClick(); }

        /// <summary>
        /// The item is a field of the payments tool strip object, not of the folio itself.
        /// </summary>
        static void PayOrRefund(ReservationEdit edit, string item) { ((ToolStripItem)Get(Get(edit, "toolbarPayments"), item)).PerformClick(); }

        decimal Scalar(string sql, Invoice invoice) { return Convert.ToDecimal(_client.Sql(sql.Replace("@ID", invoice.ID.ToString(CultureInfo.InvariantCulture)))); }

        /// <summary>In the Add Extra form: the General Extra, at a fixed price before tax, saved.</summary>
        static void AddGeneralExtra(Form f, int quantity, string price)
        {
            // Rows are looked up through their bound ProductBase, so a grid that is sorted
            // differently still finds the row.
            var grid = (DataGridView)Get(f, "gridExtras");
            // Clearing first leaves exactly one selected row. Otherwise a row selected by default
            // could be saved as well.
            grid.ClearSelection();
            // Single throws unless exactly one row is named General Extra, which makes the test
            // fail in that dialog.
            grid.Rows.Cast<DataGridViewRow>().Single(r => ((ProductBase)r.DataBoundItem).Name == "General Extra").Selected = true;
            ((RadioButton)Get(f, "rbFixed")).Checked = true;
            ((TextBox)Get(f, "txtFixedPrice")).Text = price;
            ((NumericUpDown)Get(f, "updnQuantity")).Value = quantity;
            // With quantity 2 at 25, the line saved is worth 50, which the extra test checks.
            Click(f, "btnSave");
        }

        // An extra added from the folio's toolbar at a fixed price, then a cash payment of what is due; saved with OK
        [Fact]
        public void AnExtraAndACashPaymentAreAddedAndSaved()
        {
            // This is a fresh one-night stay with a saved guest, so the line item and transaction
            // queries see only this test's rows.
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            DialogResult result = OpenFolio(invoice, edit =>
            {
                // The toolbar's click handler is called directly with a null sender. The AddExtra
                // dialog it opens is answered by the handler set up below.
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
                // This opens the cash payment dialog, where the handler enters 50.
                PayOrRefund(edit, "_addPaymentCashBtn");
            }, Once(others,
                ("AddExtra", f => AddGeneralExtra(f, 2, "25")),
                ("AddTransactionCashPayment", f =>
                {
                    ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "50";
                    Click(f, "btnOk");
                })));
            // An empty list means every dialog that appeared had a matching handler.
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // 2 at 25 each gives an amount of 50 for the General Extra line.
            Assert.Equal(50m, Scalar("select sum(amount) from lineitems where invoiceid = @ID and name = 'General Extra' and quantity = 2", invoice));
            // Only committed payments are counted, so a pending transaction would not satisfy this
            // check.
            Assert.Equal(50m, Scalar("select sum(amount) from transactions where referenceid = @ID and type = 'Payment' and event = 'Commit'", invoice));
        }

        // A gratuity typed on the folio (the form written for the build), then an "other" refund, paid back by voucher
        [Fact]
        public void AGratuityAndAnOtherRefundAreAddedAndSaved()
        {
            // This is a new stay with no line items, so the gratuity sum below comes only from
            // this test.
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            DialogResult result = OpenFolio(invoice, edit =>
            {
                // The gratuity dialog is answered by calling its btnOK_Click handler directly, not
                // by clicking a button.
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddGratuityClick", null, EventArgs.Empty);
                // The "other" refund dialog takes the amount and the name of the account the
                // refund is paid from.
                PayOrRefund(edit, "_addRefundOtherBtn");
            }, Once(others,
                ("AddGratuity", f =>
                {
                    ((TextBox)Get(f, "txtAmount")).Text = "12.50";
                    Call(f, "btnOK_Click", null, EventArgs.Empty);
                }),
                ("AddTransactionOther", f =>
                {
                    ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "5";
                    ((TextBox)Get(f, "txtDescription")).Text = "Voucher";
                    Click(f, "btnOk");
                })));
            // The gratuity and refund dialogs were the only ones that opened.
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // 12.50 under en-US becomes the 12.5 stored on the active Gratuity line.
            Assert.Equal(12.5m, Scalar("select sum(amount) from lineitems where invoiceid = @ID and name = 'Gratuity' and status = 'Active'", invoice));
            // The refund of 5 is stored as a negative amount on the account named Voucher, so the
            // sum is -5.
            Assert.Equal(-5m, Scalar("select sum(t.amount) from transactions t join paymentaccounts a on a.id = t.paymentaccountid where t.referenceid = @ID and t.type = 'Refund' and t.event = 'Commit' and a.name = 'Voucher'", invoice));
        }

        // The stay made tax exempt, an extra deleted from the line items and a payment deleted, each confirmed
        [Fact]
        public void ALineItemAndAPaymentAreDeletedAndTheStayMadeTaxExempt()
        {
            // Every change below is made on one folio and saved together when it closes.
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            DialogResult result = OpenFolio(invoice, edit =>
            {
                // The line items control is a private field of the folio, and the tax-exempt box
                // belongs to it.
                object lines = Get(edit, "_lineItems");
                ((CheckBox)Get(lines, "cbTaxExempt")).Checked = true;
                // This adds a gratuity of 10, the only line item this stay gets.
                Call(lines, "toolbarLineItems_AddGratuityClick", null, EventArgs.Empty);
                // This adds a cash payment of 10, so the payments tree has a node to delete.
                PayOrRefund(edit, "_addPaymentCashBtn");
                var grid = (DataGridView)Get(lines, "gridLineItems");
                // The gratuity is the stay's only line item, so row 0 is the one deleted.
                grid.Rows[0].Selected = true;
                Call(lines, "toolbarLineItems_DeleteClick", null, EventArgs.Empty);
                // The first payment node is selected so that the delete handler acts on the
                // payment just added.
                var tree = (TreeView)Get(edit, "treePayments");
                tree.SelectedNode = tree.Nodes[0];
                // Both deletions ask for confirmation. The MessageBoxForm handler answers Yes to
                // each.
                Call(edit, "BtnDeletePaymentClick", null, EventArgs.Empty);
            }, Once(others,
                ("AddGratuity", f => { ((TextBox)Get(f, "txtAmount")).Text = "10"; Call(f, "btnOK_Click", null, EventArgs.Empty); }),
                ("AddTransactionCashPayment", f => { ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "10"; Click(f, "btnOk"); }),
                ("MessageBoxForm", Yes)));
            // Any unexpected dialog would have been recorded here.
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // The invoice is reloaded from the service, so this checks the stored flag, not the
            // form's state.
            Assert.True(Invoice.Get(invoice.ID).IsTaxExempt);
            // No active line item remains once the gratuity is deleted.
            Assert.Equal(0m, Scalar("select count(*) from lineitems where invoiceid = @ID and status = 'Active'", invoice));
            // The payment is still there with status Deleted, so only non-deleted committed
            // transactions are counted.
            Assert.Equal(0m, Scalar("select count(*) from transactions where referenceid = @ID and event = 'Commit' and status <> 'Deleted'", invoice));
        }

        // A gift certificate sold beside an extra, with a coupon needing 120 of purchases: deleting the certificate
        // would break the coupon, so the folio keeps the line, and the certificate's account stays as it was
        [Fact]
        public void DeletingACertificateTheCouponNeedsKeepsItsAccount()
        {
            // The coupon needs 120 of purchases. The extra of 100 plus the certificate's sale
            // price of 60 makes 160, which qualifies. Without the certificate only 100 remains,
            // which is below the minimum.
            Discount coupon = StoredCoupon(minimum: 120);
            // Eight hex digits of a new GUID make the certificate number unique, so the account
            // can be found by name afterwards.
            string number = "GC-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            DialogResult result = OpenFolio(invoice, edit =>
            {
                object lines = Get(edit, "_lineItems");
                // The extra, the certificate and the coupon are added in that order, so the coupon
                // is checked against both purchases.
                Call(lines, "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
                Call(lines, "toolbarLineItems_AddGiftCertificateClick", null, EventArgs.Empty);
                Call(lines, "toolbarLineItems_AddDiscountClick", null, EventArgs.Empty);
                // Only gift certificate rows end up selected; every other row is deselected.
                foreach (DataGridViewRow r in ((DataGridView)Get(lines, "gridLineItems")).Rows)
                    r.Selected = ((Norvedex.Pms.UI.Win.LineItemDisplay)r.DataBoundItem).Type == Norvedex.Pms.UI.Win.LineItemDisplay.LineItemType.GiftCertificate;
                // The delete asks for confirmation first. The coupon's restriction then stops it.
                Call(lines, "toolbarLineItems_DeleteClick", null, EventArgs.Empty);
            }, Once(others,
                ("AddExtra", f => AddGeneralExtra(f, 1, "100")),
                ("AddGiftCertificate", f =>
                {
                    ((Control)Get(f, "txtNumber")).Text = number;
                    ((Control)Get(f, "txtFaceValue")).Text = "75.00";
                    ((Control)Get(f, "txtSalePrice")).Text = "60.00";
                    Call(f, "btnSave_Click", null, EventArgs.Empty);
                }),
                ("ApplyDiscount", f =>
                {
                    ((RadioButton)Get(f, "rbCouponDiscount")).Checked = true;
                    ((TextBox)Get(f, "txtCouponCode")).Text = coupon.Code;
                    Click(f, "btnOk");
                }),
                ("MessageBoxForm", f => { if (f.Text == "Confirm Delete") Yes(f); else { others.Add(f.Text); f.Close(); } })));
            // The only other box expected is the coupon's restriction notice.
            Assert.Equal(new[] { "Discount Restrictions" }, others);
            Assert.Equal(DialogResult.OK, result);
            // The certificate's line is still active after the attempted delete.
            Assert.Equal(1m, Scalar("select count(*) from lineitems where invoiceid = @ID and type = 'GiftCertificate' and status = 'Active'", invoice));
            // The certificate's payment account is still Active, so the delete did not deactivate
            // it.
            Assert.Equal("Active", _client.Sql("select status from paymentaccounts where name = '" + number + "'"));
        }

        // A manual fixed discount applied to the stay's charges
        [Fact]
        public void AManualDiscountIsApplied()
        {
            // Exactly one ApplyDiscount dialog opens here, since edit is false.
            var others = new System.Collections.Generic.List<string>();
            decimal total = FolioWithDiscount(false, f =>
            {
                ((RadioButton)Get(f, "rbManualFixed")).Checked = true;
                ((TextBox)Get(f, "txtManualFixed")).Text = "10";
                // With a fixed 10 off the extra of 100, the active lines sum to 90.
                Click(f, "btnOk");
            }, others);
            // Nothing but the extra and discount dialogs may appear.
            Assert.Empty(others);
            Assert.Equal(90m, total);
        }

        /// <summary>A new reservation's folio: an extra of 100, then a discount added from the folio's toolbar and, when edit,
        /// the discount's row edited; apply acts in each ApplyDiscount form, any other form is closed and noted in others.
        /// Returns the reservation's total of active line items once saved with OK.</summary>
        decimal FolioWithDiscount(bool edit, Action<Form> apply, System.Collections.Generic.List<string> others)
        {
            // Each call uses its own new stay, so the sum returned covers only this folio.
            Invoice invoice = NewReservation();
            // A discount needs a charge to apply to, so the extra is added before the discount.
            DialogResult result = OpenFolio(invoice, form =>
            {
                object lines = Get(form, "_lineItems");
                Call(lines, "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
                Call(lines, "toolbarLineItems_AddDiscountClick", null, EventArgs.Empty);
                // When editing, the discount row is opened a second time. That gives a second
                // ApplyDiscount form, which Once hands to apply as well; the tests tell the two
                // apart by the caption "Edit discount".
                if (edit)
                {
                    // Only the discount's row stays selected, so the edit handler opens that row.
                    foreach (DataGridViewRow r in ((DataGridView)Get(lines, "gridLineItems")).Rows)
                        r.Selected = ((Norvedex.Pms.UI.Win.LineItemDisplay)r.DataBoundItem).Type == Norvedex.Pms.UI.Win.LineItemDisplay.LineItemType.Discount;
                    Call(lines, "toolbarLineItems_EditClick", null, EventArgs.Empty);
                }
            }, Once(others, ("AddExtra", f => AddGeneralExtra(f, 1, "100")), ("ApplyDiscount", apply)));
            // The folio has to have closed with OK for its changes to be stored.
            Assert.Equal(DialogResult.OK, result);
            // The sum includes the discount line. For example, an extra of 100 with a fixed 10 off
            // returns 90.
            return Scalar("select sum(amount) from lineitems where invoiceid = @ID and status = 'Active'", invoice);
        }

        // A cash payment edited from the payments list to another amount
        [Fact]
        public void APaymentIsEdited()
        {
            // This stay starts with no transactions, so only the edited payment counts.
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            // The add dialog takes 20 and the edit dialog takes 30, in the order the dialogs open.
            var amounts = new System.Collections.Generic.Queue<string>(new[] { "20", "30" });
            DialogResult result = OpenFolio(invoice, edit =>
            {
                PayOrRefund(edit, "_addPaymentCashBtn");
                var tree = (TreeView)Get(edit, "treePayments");
                // The first node is the payment just added with 20.
                tree.SelectedNode = tree.Nodes[0];
                // Editing opens another AddTransactionCashPayment form. It is a new instance, so
                // Once handles it.
                Call(edit, "ToolbarPaymentsEditClick", null, EventArgs.Empty);
            }, Once(others,
                ("AddTransactionCashPayment", f => { ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = amounts.Dequeue(); Click(f, "btnOk"); })));
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // An empty queue shows that both the add and the edit dialogs were shown.
            Assert.Empty(amounts);
            // After the edit only 30 remains, not 20 plus 30.
            Assert.Equal(30m, Scalar("select sum(amount) from transactions where referenceid = @ID and event = 'Commit' and status <> 'Deleted'", invoice));
        }

        // Up to the card key: a card typed in the card payment and in the card hold form, each pressed OK; the
        // card is looked up with the key derived from the activation key (HapiSecureForm.GetCurrentAccount): both stop there
        [Fact]
        public void TheCardPaymentAndHoldStopAtTheCardKey()
        {
            // The payment and the hold are started one after the other on the same folio.
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            // Each entry records the form's type, the name shown on the card, and whether the
            // failure came from the card key getter.
            var stops = new System.Collections.Generic.List<string>();
            Action<Form> ok = f =>
            {
                // The card fields sit inside the form's credit card control, and each box is
                // wrapped in a control exposing a TextBox field.
                object card = Get(f, "_creditCardControl");
                ((TextBox)Get(Get(card, "txtCardNumber"), "TextBox")).Text = "4111111111111111";
                ((TextBox)Get(Get(card, "txtSecurityCode"), "TextBox")).Text = "123";
                // Amount is set through reflection on the control's public Amount property.
                card.GetType().GetProperty("Amount").SetValue(card, "10");
                // Call goes through reflection, so an exception thrown by the handler arrives
                // wrapped; its cause is InnerException. Record.Exception returns null when nothing
                // is thrown, and the ?? "" then gives False.
                Exception stop = Record.Exception(() => Call(f, "BtnOkClick", null, EventArgs.Empty));
                // The name on the card shows that the form was filled with the stay's guest.
                stops.Add(f.GetType().Name + ": " + Get(card, "NameOnCard") + ", " + (stop?.InnerException?.StackTrace ?? "").Contains("Company.get_CreditCardEncryptionKey"));
                // Cancel closes the form, so the folio can go on to the hold.
                Click(f, "btnCancel");
            };
            DialogResult result = OpenFolio(invoice, edit =>
            {
                PayOrRefund(edit, "_addPaymentCreditCardBtn");
                PayOrRefund(edit, "_addCreditCardHoldBtn");
            }, Once(others, ("AddTransactionCreditCardForm", ok), ("CreditCardHoldForm", ok)));
            // Only the two card forms appeared.
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            string name = invoice.PrimaryContact.FullName;
            // Both forms must carry the guest's name and must have failed in the card key getter.
            Assert.Equal(new[] { "AddTransactionCreditCardForm: " + name + ", True", "CreditCardHoldForm: " + name + ", True" }, stops);
            // Neither form stored a transaction.
            Assert.Equal(0m, Scalar("select count(*) from transactions where referenceid = @ID", invoice));
            // No card was put on hold.
            Assert.Null(Invoice.Get(invoice.ID).CardOnHold);
        }

        // An add-on package (its extra at a fixed price) added from the folio's toolbar, then an extra put into that package
        [Fact]
        public void AnAddOnPackageIsAddedAndAnExtraPutIntoIt()
        {
            // The package is added to the stored collection and saved with it. It is unique by its
            // GUID suffix.
            PackageCollection packages = PackageCollection.Get(Session.State.Token);
            Package package = packages.AddNew(Session.State.Token);
            package.Name = "Spa " + Guid.NewGuid().ToString("N").Substring(0, 8);
            package.PackageType = Package.PackageTypes.AddOn;
            // The link puts the General Extra into the package at a fixed 30 before tax.
            PackageExtraLink link = package.LinkedExtras.AddNew(Session.State.Token, package.ID);
            link.ProductId = ExtraCollection.GetActive(Session.State.Token).Cast<Extra>().Single(x => x.Name == "General Extra").ID;
            link.AdjustmentType = AmountType.FixedBeforeTax;
            link.Adjustment = 30;
            // Saving the collection stores the package and its linked extra.
            packages.Save();
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            DialogResult result = OpenFolio(invoice, edit =>
            {
                // The add-on package is chosen in the same AddExtra form type that lists extras.
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddAddOnPackageClick", null, EventArgs.Empty);
                // Adding the extra afterwards opens AddExtraToPackage, because the stay now has a
                // package.
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
            }, Once(others,
                ("AddExtra", f =>
                {
                    // One handler serves both uses of the AddExtra form type.
                    var grid = (DataGridView)Get(f, "gridExtras");
                    // A caption ending in "Extra" marks the extras dialog; any other caption means
                    // the package list.
                    if (f.Text.EndsWith("Extra")) { AddGeneralExtra(f, 1, "25"); return; }
                    grid.ClearSelection();
                    // The package row is found by its unique name.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => ((ProductBase)r.DataBoundItem).Name == package.Name).Selected = true;
                    Click(f, "btnSave");
                }),
                ("AddExtraToPackage", f =>
                {
                    ((RadioButton)Get(f, "rbPackage")).Checked = true;
                    // Choosing rbPackage puts the new extra into the package rather than on the
                    // stay.
                    Click(f, "btnOK");
                })));
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // The package's 30 plus the extra's 25 gives 55 on active lines in the stay's package
            // containers.
            Assert.Equal(55m, Scalar("select sum(l.amount) from lineitems l join containers c on c.id = l.containerid where c.invoiceid = @ID and c.packageid is not null and l.status = 'Active'", invoice));
        }

        /// <summary>The type's default template, once the service has loaded the built-in ones (it does so after its start).</summary>
        static Template Default(TemplateType type)
        {
            // This polls up to 120 times at 500 ms, about a minute, until templates of that type
            // exist.
            for (int i = 0; i < 120 && TemplateCollection.Get(Session.State.Token, type).Count == 0; i++)
                Thread.Sleep(500);
            TemplateCollection templates = TemplateCollection.Get(Session.State.Token, type);
            // Single finds the latest active revision whose code is the collection's default code.
            // It throws unless exactly one matches.
            return templates.LatestActiveRevisions.Values.Single(t => t.Code == templates.DefaultCode);
        }

        // Each document of the folio's Print menu (confirmation, folio, detailed folio, registration card, miscellaneous)
        // filled from its shipped template and handed to the viewer (written to TEMP as Word's stand-in gets it, no display)
        [Fact]
        public void TheStayDocumentsArePrinted()
        {
            Invoice invoice = NewReservation();
            var others = new System.Collections.Generic.List<string>();
            // The TEMP and DISPLAY values are saved here so that finally can restore them.
            string temp = Path.Combine(Path.GetTempPath(), "areab-" + Guid.NewGuid().ToString("N")), tempWas = Environment.GetEnvironmentVariable("TEMP"), display = Environment.GetEnvironmentVariable("DISPLAY");
            // The documents written during the test land in this new folder.
            Directory.CreateDirectory(temp);
            // The template types the print button offers are collected here during act.
            var types = new System.Collections.Generic.List<TemplateType>();
            // TEMP is set before the folio opens, so the documents are written to the test's
            // folder.
            Environment.SetEnvironmentVariable("TEMP", temp);
            // Whatever fails, finally restores the environment and removes the folder.
            try
            {
                DialogResult result = OpenFolio(invoice, edit =>
                {
                    // DISPLAY is cleared only once the folio is open, so only the document viewer
                    // started from here sees it unset.
                    Environment.SetEnvironmentVariable("DISPLAY", null); // Word's stand-in shows nothing (the client is on the display by now)
                    // The print button's TemplateTypes list gives each type's index for
                    // ActivateTemplate.
                    var print = (PmsTemplateButtonBase)Get(edit, "btnPrint");
                    // The collected types drive both the loop below and the count check.
                    types.AddRange(print.TemplateTypes);
                    // Each type's default template is activated with its index in the button's
                    // list.
                    for (int i = 0; i < types.Count; i++)
                        print.ActivateTemplate(Default(types[i]), i);
                }, Once(others));
                // The print run opened no other forms.
                Assert.Empty(others);
                Assert.Equal(DialogResult.OK, result);
                // Every .rtf file written to the folder is read.
                string[] docs = Directory.GetFiles(temp, "*.rtf").Select(File.ReadAllText).ToArray();
                // There is one document for each template type on the button.
                Assert.Equal(types.Count, docs.Length);
                // Each document has the guest's unique last name filled in.
                Assert.All(docs, d => Assert.Contains("Last Name: " + invoice.PrimaryContact.LastName, d));
                // No document still contains the last-name field's placeholder.
                Assert.All(docs, d => Assert.DoesNotContain("[cLast]", d));
            }
            finally
            {
                // The environment is restored and the folder removed whether or not the test
                // passed.
                Environment.SetEnvironmentVariable("TEMP", tempWas);
                Environment.SetEnvironmentVariable("DISPLAY", display);
                Directory.Delete(temp, true);
            }
        }

        // E-mail up to the key: with an outgoing mail server and its password stored, e-mailing the confirmation reads the
        // password with the key derived from the activation key (Settings.Server.SmtpPassword) and stops there, as not configured
        [Fact]
        public void EmailingAConfirmationStopsAtTheMailPasswordKey()
        {
            // The ServerSettings category is loaded so the two values can be changed and later
            // restored.
            var settings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.ServerSettings));
            var server = settings.ByCategoryByName[MetaCategory.ServerSettings];
            // The current host and password are kept for the finally block.
            string host = server["SmtpHost"].StringValue, password = server["SmtpPassword"].StringValue;
            server["SmtpHost"].StringValue = "localhost";
            server["SmtpPassword"].StringValue = "secret";
            // Save returns the stored collection, which replaces the local one so finally edits
            // the saved state.
            settings = (MetaAttributeCollection)settings.Save();
            // Refresh makes the session's server object read the new settings.
            Session.State.Server.Refresh();
            // The settings are put back whatever happens.
            try
            {
                Invoice invoice = NewReservation();
                var others = new System.Collections.Generic.List<string>();
                // The folio's e-mail button is used for the confirmation.
                DialogResult result = OpenFolio(invoice, edit =>
                {
                    var email = (PmsTemplateButtonBase)Get(edit, "btnEmail");
                    // The confirmation's index in the button's template list is passed along with
                    // its default template.
                    email.ActivateTemplate(Default(TemplateType.Document_Confirmation), email.TemplateTypes.IndexOf(TemplateType.Document_Confirmation));
                }, Once(others));
                // The folio shows one message box saying e-mail is not configured. Once records it
                // and closes it.
                Assert.Equal(new[] { "MessageBoxForm: Email cannot be sent until the outgoing mail settings and the property's email address are entered in the settings." }, others);
                Assert.Equal(DialogResult.OK, result);
                // Reading the delivery info directly throws. The cause is found in the inner
                // exception's stack trace.
                Exception stop = Record.Exception(() => Session.State.Server.EmailDeliveryInfo);
                // The failure arises in the key getter, reached while reading the SMTP password.
                Assert.Contains("Company.get_EncryptionKey", stop.InnerException.StackTrace);
                Assert.Contains("SmtpPassword", stop.InnerException.StackTrace);
            }
            finally
            {
                // The entry is fetched again from the saved collection before it is edited.
                server = settings.ByCategoryByName[MetaCategory.ServerSettings];
                server["SmtpHost"].StringValue = host;
                server["SmtpPassword"].StringValue = password;
                settings.Save();
                // Refresh makes the session's server see the restored values.
                Session.State.Server.Refresh();
            }
        }

        // On a member stay of a group, a house gift certificate and a prepaid account sold, then paid from: each of the
        // house certificate, the prepaid account, a check, a third-party certificate and the group's funds
        [Fact]
        public void TheOtherPaymentFormsAreStored()
        {
            // One tag gives unique names to the issuer, the group, the certificate and the prepaid
            // account in this run.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var issuers = ThirdPartyGiftCertificateCollection.Get(Session.State.Token);
            // The third-party issuer has to exist before its name can be picked in the dropdown.
            issuers.AddNew(Session.State.Token).Name = "Issuer " + tag;
            issuers.Save();
            // The stay is given a group name before the group invoice is created from it.
            Invoice member = NewReservation();
            member.GroupName = "Band " + tag;
            // CreateGroupInvoice returns an ID, and the group is loaded from it.
            GroupInvoice group = GroupInvoice.Get(member.CreateGroupInvoice());
            var others = new System.Collections.Generic.List<string>();
            // Each payment dialog gets 10.
            Action<Form> pay10 = f =>
            {
                ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "10";
                Click(f, "btnOk");
                // If OK leaves the dialog open, it is recorded and closed so that the folio can
                // still finish.
                if (f.DialogResult != DialogResult.OK) { others.Add(f.GetType().Name + " stays open"); f.Close(); }
            };
            // Searching first opens the account list, which the PaymentAccountList handler answers
            // by picking the tagged account.
            Action<Form> search = f => { Call(f, "BtnSearchClick", null, EventArgs.Empty); pay10(f); };
            // The first folio pays 10 in cash into the group's funds. The group account payment
            // below takes it from there.
            OpenFolio(group, edit => PayOrRefund(edit, "_addPaymentCashBtn"), Once(others, ("AddTransactionCashPayment", pay10)));
            // The group's only sub-invoice is the member stay, loaded again after the group's
            // save.
            Invoice stay = Invoice.Get(GroupInvoice.Get(group.ID).SubInvoicesInfo.Single().ID);
            DialogResult result = OpenFolio(stay, edit =>
            {
                // Selling a certificate with a face value of 75 and a prepaid account of 200 gives
                // the payments something to draw from.
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddGiftCertificateClick", null, EventArgs.Empty);
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddPrePaidAccountClick", null, EventArgs.Empty);
                // House certificate, prepaid, check and third-party certificate each open their
                // own dialog, and each pays 10.
                foreach (string item in new[] { "_addPaymentHouseGiftBtn", "_addPaymentPrePaidBtn", "_addPaymentCheckBtn", "_addPaymentThirdGiftBtn" })
                    PayOrRefund(edit, item);
                ((ToolStripDropDownButton)((ToolStrip)Get(edit, "toolbarPayments")).Items["_addPaymentBtn"]).DropDownItems["_addGroupAccountPaymentBtn"].PerformClick();
            }, Once(others,
                ("AddGiftCertificate", f =>
                {
                    ((Control)Get(f, "txtNumber")).Text = "GC-" + tag;
                    ((Control)Get(f, "txtFaceValue")).Text = "75.00";
                    ((Control)Get(f, "txtSalePrice")).Text = "60.00";
                    Call(f, "btnSave_Click", null, EventArgs.Empty);
                }),
                ("AddPrePaidAccount", f =>
                {
                    ((Control)Get(f, "txtAccountName")).Text = "PP-" + tag;
                    ((Control)Get(f, "txtAccountNumber")).Text = tag;
                    ((Control)Get(f, "txtAmount")).Text = "200.00";
                    Call(f, "btnSave_Click", null, EventArgs.Empty);
                }),
                ("PaymentAccountList", f =>
                {
                    // The tag appears in the row's name or account number.
                    var grid = (DataGridView)Get(f, "gridAccounts");
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (((PaymentAccountBase)r.DataBoundItem).Name + ((PaymentAccountBase)r.DataBoundItem).AccountNumber).Contains(tag)).Selected = true;
                    f.ActiveControl = grid; // OK with the search box focused searches
                    Call(f, "BtnOKClick", null, EventArgs.Empty);
                }),
                ("AddTransactionHouseGiftCertificate", search),
                ("AddTransactionPrePaid", search),
                ("AddTransactionCheck", f => { ((TextBox)Get(f, "txtCheckNumber")).Text = "501"; pay10(f); }),
                ("AddTransactionThirdPartyGC", f =>
                {
                    ((ComboBox)Get(f, "ddlIssuers")).SelectedIndex = ((ComboBox)Get(f, "ddlIssuers")).FindStringExact("Issuer " + tag);
                    ((TextBox)Get(f, "txtCertificateNumber")).Text = "TP-" + tag;
                    pay10(f);
                }),
                ("AddTransactionGroup", pay10)));
            // Every dialog closed with OK, and no unexpected form appeared.
            Assert.Empty(others);
            Assert.Equal(DialogResult.OK, result);
            // Payments are grouped by the type of account they came from.
            var paid = new System.Collections.Generic.Dictionary<string, decimal>();
            // Coalesce turns a type with no payments into 0, not a missing sum.
            foreach (string type in new[] { "GiftCertificate", "PrePaid", "Check", "GroupAccount" })
                paid[type] = Scalar("select coalesce(sum(t.amount), 0) from transactions t join paymentaccounts a on a.id = t.paymentaccountid where t.referenceid = @ID and t.type = 'Payment' and t.event = 'Commit' and a.type = '" + type + "'", stay);
            // GiftCertificate is 20, from the house and the third-party certificates at 10 each.
            // The others are 10 each.
            Assert.Equal(new System.Collections.Generic.Dictionary<string, decimal> { ["GiftCertificate"] = 20, ["PrePaid"] = 10, ["Check"] = 10, ["GroupAccount"] = 10 }, paid);
            // The certificate's face value of 75 less the 10 paid leaves 65.
            Assert.Equal(65m, Scalar("select balance from paymentaccounts where name = 'GC-" + tag + "'", stay));
            // The prepaid amount of 200 less the 10 paid leaves 190.
            Assert.Equal(190m, Scalar("select balance from paymentaccounts where name = 'PP-" + tag + "'", stay));
        }

        // Up to the key: capturing an authorized card payment reads the card key derived from the activation key
        // (TransactionCaptureDialog on OK), revealing a stored card sends the portal parameters built from it
        // (ImmediateJobProcessor.HapiCreatePanReveal): each stops there, with the reveal set up to go by e-mail
        [Fact]
        public void CaptureAndCardRevealStopAtTheKey()
        {
            // This test opens no folio. It calls the two dialogs directly for this stay.
            Invoice invoice = NewReservation();
            User guest = invoice.PrimaryContact;
            // The card is stored with only a masked number and a card type.
            CreditCardAccount card = CreditCardAccount.NewHapiCard(Session.State.Token, guest);
            card.NameOnAccount = guest.FullName;
            card.UpdateHapiCard(CreditCardAccount.CreditCardType.Visa, "XXXXXXXXXXXX1111");
            // The authorized payment of 20 carries the card transaction ID that the capture dialog
            // works from.
            Transaction authorized = Transaction.New(Session.State.Token, card);
            authorized.Type = Transaction.TransactionType.Payment;
            authorized.Amount = 20;
            authorized.CreditCardTransactionId = "T-20";
            // This setting makes the reveal go by e-mail to an address built from the guest's last
            // name.
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.AccountingSettings, "HapiSmsNumber", "Email=" + guest.LastName + "@example.com");
            var others = new System.Collections.Generic.List<string>();
            var stops = new System.Collections.Generic.List<string>();
            Action<Form> press = f =>
            {
                // Each dialog is pressed through its own OK handler. A reflection call wraps any
                // exception, so the cause is in InnerException.
                Exception stop = Record.Exception(() => Call(f, f is CreditCardReveal ? "BtnRevealClick" : "btnOk_Click", null, EventArgs.Empty));
                string trace = stop?.InnerException?.StackTrace ?? "";
                // True means the failure was reached through either the card key getter or the
                // portal parameter getter.
                stops.Add(f.GetType().Name + ": " + (trace.Contains("Company.get_CreditCardEncryptionKey") || trace.Contains("State.get_ApiParameterString")));
                // Closing the dialog lets Drive's start go on to the next dialog.
                f.Close();
            };
            // The reveal setting is made inactive again whether or not the dialogs fail.
            try
            {
                using (var owner = new Form())
                    ClientFixture.Drive(() =>
                    {
                        // The capture dialog is reached by its type name in the client assembly
                        // and shown through its static ShowCaptureDialog.
                        typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.PaymentControls.TransactionCaptureDialog").GetMethod("ShowCaptureDialog")
                            .Invoke(null, new object[] { owner, authorized, invoice.TransactionManager, invoice });
                        // The reveal dialog is shown only after the capture dialog has closed.
                        CreditCardReveal.ShowDialog(owner, card);
                    }, Once(others, ("TransactionCaptureDialog", press), ("CreditCardReveal", press)));
            }
            finally
            {
                // The setting is made inactive, not removed.
                MetaAttribute reveal = MetaAttribute.Get(Session.State.Token, MetaCategory.AccountingSettings, "HapiSmsNumber");
                reveal.Status = Status.Inactive;
                reveal.Save();
            }
            Assert.Empty(others);
            // Both dialogs stopped at the key, in the order they were shown.
            Assert.Equal(new[] { "TransactionCaptureDialog: True", "CreditCardReveal: True" }, stops);
            // Neither dialog stored a transaction for the stay.
            Assert.Equal(0m, Scalar("select count(*) from transactions where referenceid = @ID", invoice));
        }

        // A cash payment into the group's funds on the group folio, then part of it applied to the member stay
        [Fact]
        public void GroupFundsAreAppliedToAMemberStay()
        {
            // The member stay becomes the group's single sub-invoice.
            Invoice member = NewReservation();
            member.GroupName = "Choir";
            GroupInvoice group = GroupInvoice.Get(member.CreateGroupInvoice());
            var others = new System.Collections.Generic.List<string>();
            // The group's folio takes the cash payment and then applies part of it.
            DialogResult result = OpenFolio(group, edit =>
            {
                PayOrRefund(edit, "_addPaymentCashBtn");
                // Applying funds opens ApplyGroupPayments, which lists the group's members.
                Call(edit, "BtnApplyFundsClick", null, EventArgs.Empty);
            }, Once(others,
                ("AddTransactionCashPayment", f => { ((XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "40"; Click(f, "btnOk"); }),
                ("ApplyGroupPayments", f =>
                {
                    ((DataGridView)Get(f, "gridMembers")).Rows[0].Cells["colApply"].Value = "15";
                    Call(f, "btnOK_Click", null, EventArgs.Empty);
                }),
                ("MessageBoxForm", f => { others.Add("box: " + Get(f, "msgbox_text")); f.Close(); })));
            // Exactly one message box appears, confirming the funds were applied; its text is
            // recorded as shown.
            Assert.Equal(new[] { "box: All Payments had been applied successfuly" }, others);
            // The group folio closed with OK.
            Assert.Equal(DialogResult.OK, result);
            // the stay becomes the group's master and its guest's room a new member stay
            Invoice stay = Invoice.Get(group.SubInvoicesInfo.Single().ID);
            // The member stay got the 15 applied.
            Assert.Equal(15m, Scalar("select sum(amount) from transactions where referenceid = @ID and event = 'Commit'", stay));
            // 40 paid in less 15 applied leaves 25 in the group's funds.
            Assert.Equal(25m, GroupInvoice.Get(group.ID).GroupAccount.Balance);
        }

        // A manual 10% discount on the extra of 100, then the discount's row edited from the folio to 20%
        [Fact]
        public void AnAppliedManualPercentDiscountIsEditedToAnotherValue()
        {
            // This list records the edit dialog's state and also collects unexpected forms.
            var seen = new System.Collections.Generic.List<string>();
            decimal total = FolioWithDiscount(true, f =>
            {
                // The edit dialog should open with the manual percent still chosen, its group box
                // enabled and 10 filled in.
                if (f.Text == "Edit discount")
                    seen.Add(((RadioButton)Get(f, "rbManualPercent")).Checked + " " + ((Control)Get(f, "grpBxDiscounts")).Enabled + " " + ((TextBox)Get(f, "txtManualPercent")).Text);
                ((RadioButton)Get(f, "rbManualPercent")).Checked = true;
                ((TextBox)Get(f, "txtManualPercent")).Text = f.Text == "Edit discount" ? "20" : "10";
                // The first dialog applies 10% and the edit changes it to 20%.
                Click(f, "btnOk");
            }, seen);
            // One entry shows that the edit dialog opened once, with the earlier 10% in place.
            Assert.Equal(new[] { "True True 10" }, seen);
            // 20% off the extra of 100 leaves 80.
            Assert.Equal(80m, total);
        }

        // The dialog's list holds the discounts the PMS may apply: a coupon of 15 off, for every channel as the discount
        // form stores it, applied to the extra of 100 by its code
        [Fact]
        public void ACouponForEveryChannelIsAppliedByItsCode()
        {
            // The stored coupon is a fixed 15 off for every channel.
            Discount coupon = StoredCoupon();
            var others = new System.Collections.Generic.List<string>();
            decimal total = FolioWithDiscount(false, f =>
            {
                ((RadioButton)Get(f, "rbCouponDiscount")).Checked = true;
                ((TextBox)Get(f, "txtCouponCode")).Text = coupon.Code;
                Click(f, "btnOk");
                // If OK leaves the dialog open, Cancel closes it so the folio can still finish.
                // The total then stays at 100 and the check below fails.
                if (f.DialogResult != DialogResult.OK) Click(f, "btnCancel");
            }, others);
            Assert.Empty(others);
            // 15 off the extra of 100 leaves 85.
            Assert.Equal(85m, total);
        }

        // A manual 20% discount on the extra of 100, then the discount's row edited from the folio to the coupon of 15
        // off by its code
        [Fact]
        public void AnAppliedManualDiscountIsSwitchedToACoupon()
        {
            // The same 15-off coupon replaces the manual discount on edit.
            Discount coupon = StoredCoupon();
            var others = new System.Collections.Generic.List<string>();
            decimal total = FolioWithDiscount(true, f =>
            {
                // The edit dialog switches to the coupon; the first dialog applies a manual 20%.
                if (f.Text == "Edit discount")
                {
                    ((RadioButton)Get(f, "rbCouponDiscount")).Checked = true;
                    ((TextBox)Get(f, "txtCouponCode")).Text = coupon.Code;
                }
                else
                {
                    ((RadioButton)Get(f, "rbManualPercent")).Checked = true;
                    ((TextBox)Get(f, "txtManualPercent")).Text = "20";
                }
                Click(f, "btnOk");
            }, others);
            Assert.Empty(others);
            // Only the coupon's 15 remains, so the total is 85, not 80.
            Assert.Equal(85m, total);
        }

        // A coupon of one free night, its code typed in: the dialog shows the free night, with no amount before tax
        [Fact]
        public void AFreeNightCouponShowsNoAmountBeforeTax()
        {
            // A free-night coupon is stored with a value of 1.
            Discount coupon = StoredCoupon(DiscountAmount.DiscountsType.FreeNights);
            // The label's text is kept for the checks after the folio closes.
            string shown = null;
            FolioWithDiscount(false, f =>
            {
                ((RadioButton)Get(f, "rbCouponDiscount")).Checked = true;
                ((TextBox)Get(f, "txtCouponCode")).Text = coupon.Code;
                // The label is read right after the code is typed, before any OK.
                shown = ((Label)Get(f, "lblDiscountAmt")).Text;
                // Cancel closes the dialog, so no discount is applied and the returned total is
                // ignored.
                Click(f, "btnCancel");
            }, new System.Collections.Generic.List<string>());
            // The label starts with the one free night.
            Assert.StartsWith(" 1", shown);
            // A free night shows no amount before tax.
            Assert.DoesNotContain("before tax", shown);
        }

        // a coupon of 15 off, for every channel as the discount form stores it, needing minimum of purchases when given
        static Discount StoredCoupon(DiscountAmount.DiscountsType type = DiscountAmount.DiscountsType.Fixed, decimal? minimum = null)
        {
            // Coupons are added fresh in each test, so earlier runs do not affect the code lookup.
            Discount coupon = Discount.New(Session.State.Token);
            coupon.Name = "Coupon";
            // The tick count makes the code unique.
            coupon.Code = "C" + DateTime.Now.Ticks;
            coupon.Status = Status.Active;
            coupon.Amount.DiscountType = type;
            // A fixed coupon is 15 off; any other type gets a value of 1, as with one free night.
            coupon.Amount.Value = type == DiscountAmount.DiscountsType.Fixed ? 15 : 1;
            coupon.SalesTarget = SalesRestrictions.All;
            // The purchase limit is switched on only when a minimum is given, and LimitPurchases
            // holds that minimum, or null.
            coupon.Restrictions.IsPurchasesLimited = minimum != null;
            coupon.Restrictions.LimitPurchases = minimum;
            // The coupon takes the first revenue account of the session's portal account.
            coupon.RevenueAccountID = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            coupon.Save();
            return coupon;
        }
    }
}
