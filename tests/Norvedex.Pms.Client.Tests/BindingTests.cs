/*
 * Tests that drive the client's forms through reflection and check that their bound buttons, flags
 * and totals follow changes made after the binding exists. A modal form is opened inside the
 * fixture's Drive, and the callback passed to it receives the forms that open. Work is posted with
 * BeginInvoke so it runs on the form's message loop rather than inside the callback. Results are
 * gathered into locals and asserted only after the modal loop has returned. The constructor sets
 * the thread culture and design-mode flag, and Dispose puts the captured culture back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
    /// <summary>Bound buttons and totals that follow what the user does after the binding was made.</summary>
    [Collection("Client")]
    public class BindingTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the thread's culture
        /// from before the constructor changes it.
        /// </summary>
        readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// xUnit builds a new instance for each test, so these settings are applied before every
        /// test and undone by Dispose.
        /// </summary>
        public BindingTests(ClientFixture client)
        {
            XForm.IsReallyDesignMode = false;    // as ClientController's start sets it
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the amount boxes read and write dollars
        }

        public void Dispose() { Thread.CurrentThread.CurrentCulture = _culture; }

        /// <summary>Extras: Edit follows the grid's single selection, Merge the form's IsMergeable, for selections made in the shown list.</summary>
        [Fact]
        public void ExtrasEditAndMergeFollowTheSelection()
        {
            // Each entry is an "EditEnabled/MergeEnabled" snapshot taken after one selection step.
            var enabled = new List<string>();
            using (var owner = new Form())
                Drive(() => ExtraList.ShowExtrasList(ExtraCollection.Get(Session.State.Token), owner), form =>
                {
                    // Tag marks the list once it has been handled, so the work below is queued
                    // once however often the callback sees the form; other forms are ignored.
                    if (!(form is ExtraList) || form.Tag != null) return;
                    form.Tag = "seen";
                    form.BeginInvoke((Action)(() =>
                    {
                        var grid = (DataGridView)Get(form, "gridExtras");
                        var toolbar = (AddEditDeletePanel)Get(form, "toolbarAddEdDel");
                        var merge = (ToolStripItem)Get(form, "_mergeButton");
                        double? fee = SpecialEntities.CancellationFeeExtra.Get(Session.State.Token);
                        // The cancellation-fee extra's row is skipped; when fee is null no row
                        // matches it and all rows qualify. The grid needs at least two other rows,
                        // or rows[1] throws.
                        var rows = grid.Rows.Cast<DataGridViewRow>().Where(r => (double)r.Cells["colExtraID"].Value != fee).Take(2).ToList();
                        // Starting from an empty selection gives the first snapshot,
                        // "False/False".
                        grid.ClearSelection();
                        enabled.Add(toolbar.EditEnabled + "/" + merge.Enabled);
                        rows[0].Selected = true;
                        enabled.Add(toolbar.EditEnabled + "/" + merge.Enabled);
                        // Setting Selected does not clear the earlier row, so two rows are now
                        // selected: Edit turns off and Merge turns on, giving "False/True".
                        rows[1].Selected = true;
                        enabled.Add(toolbar.EditEnabled + "/" + merge.Enabled);
                        // Closing the list ends its modal loop, so Drive returns and the assertion
                        // runs.
                        form.Close();
                    }));
                });
            Assert.Equal(new[] { "False/False", "True/False", "False/True" }, enabled);
        }

        /// <summary>The reservation form's bound flags follow the saved or reloaded invoice its helper is given, not the one it replaced.</summary>
        [Fact]
        public void BoundFlagsFollowTheInvoiceGivenLast()
        {
            Invoice first = FolioTests.NewReservation();
            // The helper is a non-public nested type, so it is built by reflection from the
            // invoice and its transaction manager.
            var helper = (System.ComponentModel.INotifyPropertyChanged)Activator.CreateInstance(
                typeof(ReservationEdit).GetNestedType("InvoiceTransactionBindingHelper", BindingFlags.NonPublic),
                first, TransactionManager.Get(first.ID, typeof(Invoice)));
            var raised = new List<string>();
            helper.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // A separately loaded copy of the same invoice replaces the one the helper was built
            // with.
            Invoice reloaded = Invoice.Get(first.ID);
            helper.GetType().GetProperty("Invoice").SetValue(helper, reloaded);
            // Events raised by the replacement itself are discarded, so only reactions to the
            // status changes are counted.
            raised.Clear();
            first.ReallySetStatus(Invoice.InvoiceStatus.CheckedIn);
            // The replaced invoice's change must raise nothing, because the helper no longer
            // follows that object.
            Assert.Empty(raised);
            reloaded.ReallySetStatus(Invoice.InvoiceStatus.CheckedIn);
            Assert.Contains("CanCheckIn", raised);
        }

        /// <summary>Reports > Revenue: By Room chosen in the shown form, Create Report's menu builds the revenue by room report.</summary>
        [Fact]
        public void RevenueReportIsBuiltAsTheChosenType()
        {
            string room = ReportAndTemplateTests.BookStay();     // a stay in a room of its own, for the report to show
            // This waits at most 120 × 500 ms, which is 60 seconds, for a Revenue By Room template
            // to appear.
            for (int i = 0; i < 120 && TemplateCollection.Get(Session.State.Token, TemplateType.Report_Revenue_ByRoom).Count == 0; i++)
                Thread.Sleep(500);     // the service loads the built-in templates after its start
            // A unique folder lets the test find the single document it writes; the previous TEMP
            // and DISPLAY values are kept for the finally block.
            string temp = Path.Combine(Path.GetTempPath(), "binding-" + Guid.NewGuid().ToString("N")), tempWas = Environment.GetEnvironmentVariable("TEMP"),
                display = Environment.GetEnvironmentVariable("DISPLAY");
            Directory.CreateDirectory(temp);
            var form = new ReportRevenue();
            try
            {
                form.Show();
                ((RadioButton)Get(form, "rbStandard")).Checked = true;
                var dates = (ReportDateFilter)Get(form, "dateFilter");
                dates.StartDate = DateTime.Today;
                dates.EndDate = DateTime.Today.AddDays(7);
                // The base form's flag is cleared through reflection so that step is skipped
                // during the build.
                typeof(ReportFormBase).GetField("DoShowWordInformation", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, false);
                var reportTypes = (Control)Get(form, "reportTypes");
                ((List<XRadioButton>)Get(reportTypes, "rbs")).Single(rb => (TemplateType)rb.Tag == TemplateType.Report_Revenue_ByRoom).Checked = true;
                ((ReportFilterList)Get(form, "filters")).SelectAll();    // the rooms' Select All

                var ok = (PmsTemplateButton)Get(form, "btnOk");
                var menu = (ContextMenuStrip)Get(ok, "_menu");
                // The menu's items are filled by its Opening handler, which is called directly
                // here.
                Call(ok, "_menu_Opening", menu, new System.ComponentModel.CancelEventArgs());    // the menu as it opens
                // The first item tagged with a ReportTemplateTag is a template entry, not a fixed
                // command.
                ToolStripItem item = menu.Items.Cast<ToolStripItem>().First(x => x.Tag is ReportTemplateTag);
                // TEMP is redirected only after the form and menu exist and just before the click
                // that writes the document.
                Environment.SetEnvironmentVariable("TEMP", temp);
                Environment.SetEnvironmentVariable("DISPLAY", null);     // Word's stand-in writes the document to TEMP
                // Every message box shown during the click is collected and closed; the build must
                // show none.
                var messages = ClosingMessageBoxes(() => Call(ok, "_menu_ItemClicked", menu, new ToolStripItemClickedEventArgs(item)));
                Assert.Equal("", string.Join("|", messages));
                // Single fails unless exactly one RTF file was written to the folder.
                string doc = File.ReadAllText(Directory.GetFiles(temp, "*.rtf").Single());
                Assert.Contains("Revenue by Room", doc);
                Assert.Contains(room, doc);
            }
            finally
            {
                // The variables are restored before the folder is deleted, with the contents
                // removed recursively.
                Environment.SetEnvironmentVariable("TEMP", tempWas);
                Environment.SetEnvironmentVariable("DISPLAY", display);
                form.Close();
                Directory.Delete(temp, true);
            }
        }

        /// <summary>The folio: Add Extra's Total Price follows the quantity; after a payment is deleted, Total Payments and
        /// Balance Due show the remaining payment's figures.</summary>
        [Fact]
        public void FolioTotalsFollowADeletedPayment()
        {
            Invoice invoice = FolioTests.NewReservation();
            // The two totalPrice slots hold the Add Extra total at quantity 1 and 2. shown and
            // meant remain null if the posted step never runs.
            string[] totalPrice = new string[2], shown = null, meant = null;
            // Each cash payment dialog takes the next amount, 30 first and then 10.
            var payments = new Queue<string>(new[] { "30", "10" });
            var others = new List<string>();
            // seen makes sure every other form's work is queued only once.
            var seen = new HashSet<Form>();
            bool started = false;
            using (var owner = new Form())
                Drive(() => ReservationEdit.ShowReservationEdit(invoice, false, owner), form =>
                {
                    if (form is ReservationEdit edit)
                    {
                        if (started) return;
                        started = true;
                        edit.BeginInvoke((Action)(() =>
                        {
                            // The toolbar handler is called directly; its AddExtra form is
                            // answered by the matching case below.
                            Call(Get(edit, "_lineItems"), "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
                            var cash = (ToolStripItem)Get(Get(edit, "toolbarPayments"), "_addPaymentCashBtn");
                            // Each click opens an AddTransactionCashPayment dialog, which is
                            // answered by the case below.
                            cash.PerformClick();    // 30
                            cash.PerformClick();    // 10
                            var tree = (TreeView)Get(edit, "treePayments");
                            // Selecting the 10 payment means deleting it leaves only the 30
                            // payment.
                            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((Transaction)n.Tag).Amount == 10m);
                            // The confirmation this opens is answered Yes by the MessageBoxForm
                            // case.
                            Call(edit, "BtnDeletePaymentClick", null, EventArgs.Empty);
                            shown = new[] { ((Control)Get(edit, "lblPayments")).Text, ((Control)Get(edit, "lblBalance")).Text };
                            // The labels are compared with the helper's Balance and BalanceDue
                            // formatted as en-US currency.
                            meant = new[] { "Balance", "BalanceDue" }.Select(p => ((decimal)Get(Get(edit, "_bindHelp"), p)).ToString("C2")).ToArray();
                            // Setting DialogResult closes the modal reservation form, so Drive
                            // returns.
                            edit.DialogResult = DialogResult.OK;
                        }));
                    }
                    else if (form.GetType() != typeof(Form) && seen.Add(form))    // not another test's owner
                        form.BeginInvoke((Action)(() =>
                        {
                            // The forms are told apart by type name, and their controls are
                            // reached by name through reflection.
                            switch (form.GetType().Name)
                            {
                                case "AddExtra":    // the General Extra at 25 before tax, once and then twice
                                    var grid = (DataGridView)Get(form, "gridExtras");
                                    grid.ClearSelection();
                                    grid.Rows.Cast<DataGridViewRow>().Single(r => ((ProductBase)r.DataBoundItem).Name == "General Extra").Selected = true;
                                    ((RadioButton)Get(form, "rbFixed")).Checked = true;
                                    ((TextBox)Get(form, "txtFixedPrice")).Text = "25";
                                    ((NumericUpDown)Get(form, "updnQuantity")).Value = 1;
                                    // This is the total label's text at quantity 1.
                                    totalPrice[0] = ((Control)Get(form, "lblTotal")).Text;
                                    ((NumericUpDown)Get(form, "updnQuantity")).Value = 2;
                                    totalPrice[1] = ((Control)Get(form, "lblTotal")).Text;
                                    ((Button)Get(form, "btnSave")).PerformClick();
                                    break;
                                case "AddTransactionCashPayment":
                                    ((XCurrencyMaskTextBox)Get(form, "txtAmount")).Amount = payments.Dequeue();
                                    ((Button)Get(form, "btnOk")).PerformClick();
                                    break;
                                // Only the delete-payment confirmation is answered here; any other
                                // message box falls through to the default case.
                                case "MessageBoxForm" when ((string)Get(form, "msgbox_text")).Contains("delete the selected payment"):
                                    foreach (Control c in form.Controls)
                                        if (c is Button && c.Text.Replace("&", "") == "Yes") ((Button)c).PerformClick();
                                    break;
                                default:
                                    // An unexpected form is recorded and closed, so Assert.Empty
                                    // below fails and names it.
                                    others.Add(form.GetType().Name + ": " + (form.GetType().Name == "MessageBoxForm" ? Get(form, "msgbox_text") : form.Text));
                                    form.Close();
                                    break;
                            }
                        }));
                });
            Assert.Empty(others);
            // At quantity 1 the total must already be shown in dollars.
            Assert.StartsWith("Total Price: $", totalPrice[0]);
            Assert.NotEqual(totalPrice[0], totalPrice[1]);
            // At quantity 2 the pre-tax part is 2 × 25, which the label shows as "($50.00 + "
            // followed by the tax.
            Assert.Contains("($50.00 + ", totalPrice[1]);
            // After the 10 payment is deleted, only the 30 payment counts toward the total.
            Assert.Equal("$30.00", meant[0]);
            Assert.Equal(meant, shown);
        }
    }
}
