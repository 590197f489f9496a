/*
 * Tests that drive the reservation forms and lists in-process against the client fixture's
 * database and check the rows that result with SQL. The constructor builds the room type, rooms
 * and rates once, and the statics keep them for every later instance. NewStay makes an unsaved
 * one-night invoice for a newly saved guest. ShowAndSave, Stored and Saved put it through the
 * form's Save and read back its stored ID. Modal forms are handled by callbacks given to
 * ClientFixture.Drive or to Answering, which may see the same form more than once. Unique guest
 * and group names keep each lookup to a single row.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Reservations, groups, availability and the occupancy map, on a property with one room type
    /// (Queen: rooms 101–103 at 100.00 a night on the Rack rate) made as the room-type and room lists save them.</summary>
    [Collection("Client")]
    public class ReservationTests
    {
        /// <summary>
        /// Gives each test its Sql access, used for every database check.
        /// </summary>
        readonly ClientFixture _client;
        static ProductType _queen;
        /// <summary>
        /// Null until the first constructor has run, so its check decides whether setup is done.
        /// </summary>
        static Room[] _rooms;

        /// <summary>
        /// Builds the shared room type, rooms and rates on first use and only stores the fixture
        /// after that.
        /// </summary>
        public ReservationTests(ClientFixture client)
        {
            _client = client;
            // xUnit creates a new instance for each test, so this static check keeps the setup to
            // a single run for the whole class.
            if (_rooms != null) return;
            StateToken token = Session.State.Token;
            // Adds to the stored collection, then saves it whole; the saved result is searched by
            // name to get the type with its stored ID.
            var types = ProductTypeCollection.Get(token);
            ProductType type = types.AddNew(token);
            type.Name = "Queen";
            type.RevenueAccountID = RevenueAccountCollection.Get(token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            _queen = ((ProductTypeCollection)types.Save()).Cast<ProductType>().First(t => t.Name == "Queen");
            var rooms = RoomCollection.Get(token);
            foreach (string name in new[] { "101", "102", "103" })
            {
                Room room = rooms.AddNew(token);
                room.Name = name;
                room.AssignProductType(_queen, Session.State.Server.RoomManagementType == ManagementType.ByRoomType,   // as the room editor does
                    Session.State.Server.RateManagementType == ManagementType.ByRoomType);
                room.RevenueAccountID = _queen.RevenueAccountID;
            }
            // Every room in the saved collection, in name order; NewStay books the first of them.
            _rooms = ((RoomCollection)rooms.Save()).Cast<Room>().OrderBy(r => r.Name).ToArray();
            // Fixed rate of 100 and availability of 3 for each distinct room type of these rooms,
            // on the first rate type, from 30 days back to a year ahead, so stays booked around
            // today always find a rate.
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today.AddDays(-30), DateTime.Today.AddDays(365), _rooms.Select(r => r.ProductTypeID).Distinct().ToList(),
                RateTypeCollection.Get(token).Cast<RateType>().First().ID)
                { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 3 });
        }

        /// <summary>A stay of one night from today in room 101 for a new guest, as quick booking and the map's multibook
        /// create it (InvoiceLite.CreateInvoice) before the reservation form opens.</summary>
        static Invoice NewStay(string lastName)
        {
            // The guest is saved here, but the invoice is not; callers save it through the form.
            StateToken token = Session.State.Token;
            User guest = User.New(token);
            guest.FirstName = "Anna";
            guest.LastName = lastName;
            guest = (User)guest.Save();
            // Today to tomorrow is one night, so the rate list holds one amount.
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(DateTime.Today, DateTime.Today.AddDays(1), _rooms[0].ID,
                RateTypeCollection.Get(token).Cast<RateType>().First(), new System.Collections.Generic.List<decimal> { 100 }, true);
            lodging.OldRates = new System.Collections.Generic.List<decimal> { 100, 0 };   // each night's rate and a 0, as quick booking keeps them
            lodging.OverrideRates = new System.Collections.Generic.List<decimal>();
            // A new invoice built from the lodging container; it has no stored ID until the form
            // saves it.
            Invoice invoice = InvoiceLite.CreateInvoice(token, new System.Collections.Generic.List<ContainerLite> { lodging });
            invoice.PrimaryContact = guest;
            return invoice;
        }

        /// <summary>Opens the reservation form as the list's Add and Edit do, lets act work on it, then presses Save.</summary>
        static DialogResult ShowAndSave(Invoice invoice, bool isAdd, Action<ReservationEdit> act = null)
        {
            // Stays None unless ShowReservationEdit returns and its result is assigned.
            DialogResult result = DialogResult.None;
            // The callback can see the same form again after Save; this flag lets act and Save run
            // only on the first sight.
            bool saved = false;
            // The owner is disposed once the dialog has returned.
            using (var owner = new Form())
                ClientFixture.Drive(() => result = ReservationEdit.ShowReservationEdit(invoice, isAdd, owner), form =>
                {
                    // Any message box is closed so the modal form is never left blocked behind it.
                    if (form is ReservationEdit edit && !saved)
                    {
                        saved = true;
                        act?.Invoke(edit);
                        Call(edit, "SaveBtnClick", edit, EventArgs.Empty);
                    }
                    else if (form.GetType().Name == "MessageBoxForm") form.Close();
                });
            return result;
        }

        /// <summary>
        /// Invariant culture keeps a '.' decimal separator in the SQL text whatever the thread's
        /// culture, e.g. 1234.5 gives "1234.5" and never "1234,5".
        /// </summary>
        static string Str(double id) => id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string Status(double id) => (string)_client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(id)}");
        /// <summary>The stored reservation of the stay's guest.</summary>
        double Saved(Invoice stay) => (double)_client.Sql($"SELECT ID FROM Invoices WHERE PrimaryContactID = {Str(stay.PrimaryContact.ID)}");

        /// <summary>
        /// A new stay saved through the form in add mode: it returns OK, is stored as Pending and
        /// has one active Room line item for its one night.
        /// </summary>
        [Fact]
        public void NewReservationIsSavedWithItsGuestAndRoom()
        {
            Invoice invoice = NewStay("Newman");
            Assert.Equal(DialogResult.OK, ShowAndSave(invoice, true));
            // Read back by guest ID, since the helper returns only the dialog result.
            double id = Saved(invoice);
            Assert.Equal("Pending", Status(id));
            Assert.Equal(1L, Convert.ToInt64(_client.Sql($"SELECT COUNT(*) FROM LineItems WHERE Type = 'Room' AND Status = 'Active' AND InvoiceID = {Str(id)}")));
        }

        /// <summary>A stored reservation, as the form saves it.</summary>
        Invoice Stored(string lastName)
        {
            // Each caller passes its own last name, so the lookup by guest in Saved finds just
            // this stay.
            Invoice stay = NewStay(lastName);
            ShowAndSave(stay, true);
            // Reloaded from the database so it carries its stored ID and state.
            return Invoice.Get(Saved(stay));
        }

        [Fact]
        public void EditedNotesAreSaved()
        {
            Invoice invoice = Stored("Editson");
            // The notes are set on the invoice that the open form holds in its private field, so
            // that its own Save writes them.
            Assert.Equal(DialogResult.OK, ShowAndSave(invoice, false, edit => ((Invoice)typeof(ReservationEdit)
                .GetField("_invoice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(edit)).GuestNotes = "Late arrival"));
            Assert.Equal("Late arrival", _client.Sql($"SELECT GuestNotes FROM Invoices WHERE ID = {Str(invoice.ID)}"));
        }

        /// <summary>
        /// Check-in and check-out run on the stored stay; each call takes the invoice by ref, so
        /// invoice.ID still names the stored row for the status check that follows.
        /// </summary>
        [Fact]
        public void CheckInThenCheckOut()
        {
            Invoice invoice = Stored("Inout");
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
            {
                Assert.True(ReservationEdit.CheckInInvoice(ref invoice, form, true));
                Assert.Equal("CheckedIn", Status(invoice.ID));
                Assert.True(ReservationEdit.CheckOutInvoice(ref invoice, form, true));
                Assert.Equal("CheckedOut", Status(invoice.ID));
            }
        }

        /// <summary>
        /// Cancelling with a fixed fee of 25 leaves the reservation Cancelled and its active line
        /// items summing to 25.
        /// </summary>
        [Fact]
        public void CancelWithAFixedFee()
        {
            Invoice invoice = Stored("Cancelman");
            bool result = false;
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                ClientFixture.Drive(() => result = ReservationEdit.CancelInvoice(ref invoice, form, true), f =>
                {
                    // Only the cancel dialog is handled; other forms are left to the running code.
                    if (!(f is InvoiceCancel cancel)) return;
                    var fields = typeof(InvoiceCancel).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                    ((RadioButton)fields.Single(x => x.Name == "rbFixed").GetValue(cancel)).Checked = true;
                    ((TextBox)fields.Single(x => x.Name == "txtFixed").GetValue(cancel)).Text = "25";
                    // The fee is recalculated from the fixed option before OK, as the form would
                    // after the user typed it.
                    Call(cancel, "UpdateCancelFee", cancel, EventArgs.Empty);
                    Call(cancel, "btnOK_Click", cancel, EventArgs.Empty);
                });
            Assert.True(result);
            Assert.Equal("Cancelled", Status(invoice.ID));
            // The active line items sum to just the fee.
            Assert.Equal(25m, Convert.ToDecimal(_client.Sql($"SELECT SUM(Amount) FROM LineItems WHERE Status = 'Active' AND InvoiceID = {Str(invoice.ID)}")));
        }

        /// <summary>
        /// Deleting keeps the row and sets its status to Deleted.
        /// </summary>
        [Fact]
        public void DeleteMarksTheReservationDeleted()
        {
            Invoice invoice = Stored("Deleter");
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                Assert.True(ReservationEdit.DeleteInvoice(ref invoice, form, true, true));
            Assert.Equal("Deleted", Status(invoice.ID));
        }

        // ---- lists, groups, guests, the wait list and correspondence ----

        static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The invoice the open reservation form is working on, read from its private field.
        /// </summary>
        static Invoice Form(ReservationEdit edit) => (Invoice)Get(edit, "_invoice");

        /// <summary>The reservation list as the Desktop makes it, loaded with its default (Recent) view.</summary>
        static Control NewInvoiceList()
        {
            // The list type is found by name in the assembly that holds Desktop.
            var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.InvoiceList"));
            new Form().Controls.Add(list);   // the list's forms open over its parent form, as over the Desktop
            // Loads the list's default view.
            Call(list, "RefreshData", false);
            return list;
        }

        /// <summary>
        /// IDs of every row in the list's grid, in grid order.
        /// </summary>
        static double[] Listed(Control list) => ((DataGridView)Get(list, "gridInvoices")).Rows.Cast<DataGridViewRow>()
            .Select(r => (double)r.Cells["colID"].Value).ToArray();

        /// <summary>
        /// Selects exactly the given IDs and clears every other row, so earlier selections don't
        /// carry over.
        /// </summary>
        static void SelectRows(Control list, params double[] ids)
        {
            foreach (DataGridViewRow row in ((DataGridView)Get(list, "gridInvoices")).Rows)
                row.Selected = ids.Contains((double)row.Cells["colID"].Value);
        }

        /// <summary>Runs start, answering Yes to a question, picking the named group in the group search, pressing
        /// OK in the form that act handles, and closing other message boxes; returns the messages.</summary>
        static System.Collections.Generic.List<string> Answering(Action start, string group = null, Func<Form, bool> act = null)
        {
            // Collects the text of every message box seen, in order.
            var messages = new System.Collections.Generic.List<string>();
            // Forms already handled; the callback can be called again for a form that is still
            // open, and this keeps it from being answered twice.
            var done = new System.Collections.Generic.HashSet<Form>();
            // Declared before it is assigned so the lambda can pass itself to the nested Drive
            // below.
            Action<Form> handle = null;
            handle = form =>
            {
                if (done.Contains(form)) return;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    done.Add(form);
                    messages.Add((string)Get(form, "msgbox_text"));
                    // The mnemonic '&' is removed before matching the caption; a box without Yes
                    // (an OK-only message) is just closed.
                    Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                    if (yes != null) yes.PerformClick(); else form.Close();
                }
                else if (form is Norvedex.Pms.UI.Win.InfoBoxWithMemory)
                {
                    done.Add(form);
                    ((Button)form.AcceptButton).PerformClick();   // Yes
                }
                else if (form is GroupInvoiceSearch search)
                {
                    // Selects only the row whose first cell holds the wanted group name; with no
                    // name given, no row is selected.
                    done.Add(form);
                    foreach (DataGridViewRow row in ((DataGridView)Get(search, "gridGroups")).Rows)
                        row.Selected = (string)row.Cells[0].Value == group;
                    // Setting DialogResult closes the modal search with OK.
                    search.DialogResult = DialogResult.OK;
                }
                else if (act != null)
                {
                    done.Add(form);   // act may show forms of its own: they are handled while it runs
                    bool acted = false;
                    // Forms that act opens, such as an entry dialog or a member's reservation
                    // form, go through the same handler while act runs.
                    ClientFixture.Drive(() => acted = act(form), handle);
                    // A form act declined, by returning false, is offered again the next time the
                    // callback sees it.
                    if (!acted) done.Remove(form);
                }
            };
            ClientFixture.Drive(start, handle);
            return messages;
        }

        /// <summary>
        /// A stay stored under a unique name shows in the Recent view, and a quick search on that
        /// name leaves it as the only row.
        /// </summary>
        [Fact]
        public void ReservationListFindsAStayByQuickSearch()
        {
            string name = Unique("Lister");
            Invoice stay = Stored(name);
            Control list = NewInvoiceList();
            Assert.Contains(stay.ID, Listed(list));
            // The search text is set in the private field the list's search box would fill.
            list.GetType().GetField("_quicksearchtext", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, name);
            Call(list, "FindNow");
            Assert.Equal(new[] { stay.ID }, Listed(list));

            // shown as the Desktop shows it (made 143 x 234, then filling the window, its search items on the Desktop's
            // toolbar), every view can be chosen and the search box keeps its width
            var host = (Form)list.Parent;
            var toolbar = new ToolStrip();
            host.Controls.Add(toolbar);
            // The list gets a small size first and is docked only after the host is shown, so the
            // layout has to grow it to fill the window.
            list.Size = new System.Drawing.Size(143, 234);
            host.Size = new System.Drawing.Size(900, 600);
            host.Show();
            list.Dock = DockStyle.Fill;
            foreach (ToolStripItem item in ((System.Collections.Generic.List<ToolStripItem>)Get(list, "_toolbarItems")).ToList())
                toolbar.Items.Add(item);
            // Lets the pending layout and paint messages run before positions are read.
            Application.DoEvents();
            // All view radio buttons share one left edge.
            Assert.Single(((Control)Get(list, "panRadioButtons")).Controls.Cast<Control>().Select(c => c.Left).Distinct());
            // The search box hosted on the toolbar is at least 160 pixels wide.
            Assert.True(toolbar.Items.OfType<ToolStripControlHost>().Single().Width >= 160);
            host.Close();
        }

        /// <summary>
        /// The list's alternate add with index 0 opens a reservation form; with a buyer set and
        /// saved it is stored as a RetailSale.
        /// </summary>
        [Fact]
        public void NewRetailSaleIsSavedAsASale()
        {
            User buyer = User.New(Session.State.Token);
            buyer.LastName = Unique("Buyer");
            buyer = buyer.Save();
            Control list = NewInvoiceList();
            ClientFixture.Drive(() => Call(list, "ShowAddAlternate", 0), form =>
            {
                // Skips the form until it is visible, and once the buyer is set it no longer
                // matches, so the switch and Save run only once.
                if (!(form is ReservationEdit edit) || !edit.Visible || Form(edit).PrimaryContactID == buyer.ID) return;
                Call(edit, "SwitchPrimaryGuest", buyer);
                Call(edit, "SaveBtnClick", edit, EventArgs.Empty);
            });
            Assert.Equal("RetailSale", _client.Sql($"SELECT Type FROM Invoices WHERE PrimaryContactID = {Str(buyer.ID)}"));
        }

        /// <summary>
        /// An act for Answering: saves a reservation form and reports true; other forms get false
        /// so they are offered again later.
        /// </summary>
        static bool Save(Form form)
        {
            if (!(form is ReservationEdit)) return false;
            Call(form, "SaveBtnClick", form, EventArgs.Empty);
            return true;
        }

        static User Guest(string lastName)
        {
            User guest = User.New(Session.State.Token);
            guest.FirstName = "Gus";
            guest.LastName = lastName;
            return guest.Save();
        }

        /// <summary>
        /// The group's contact is a new guest whose last name is the group name; the group is
        /// reloaded by ID after it is created.
        /// </summary>
        static GroupInvoice NewGroup(string name) => (GroupInvoice)GroupInvoice.Get(GroupInvoice.NewGroup(Session.State.Token, name, Guest(name).ID).ID);

        /// <summary>
        /// The group dialog checks the name before the contact, then the alternate add with index 1
        /// stores a Group invoice with both.
        /// </summary>
        [Fact]
        public void NewGroupAsksForItsNameAndContactThenIsSaved()
        {
            using (var dialog = new AssignGuestForm(0, true))
            {
                // With nothing filled in, only the name message is shown.
                Assert.Equal(new[] { "Group name is required" }, ClientFixture.ClosingMessageBoxes(() => Call(dialog, "btnOk_Click", dialog, EventArgs.Empty)));
                ((TextBox)Get(dialog, "txtInfo")).Text = "Anything";
                // With a name and no contact, only the contact message is shown, and the dialog
                // does not close with OK.
                Assert.Equal(new[] { "Group Contact is required." }, ClientFixture.ClosingMessageBoxes(() => Call(dialog, "btnOk_Click", dialog, EventArgs.Empty)));
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            }
            string name = Unique("Choir");
            User contact = Guest(name);
            Answering(() => Call(NewInvoiceList(), "ShowAddAlternate", 1), act: form =>
            {
                // Forms other than the group dialog, such as the group's reservation form, are
                // saved.
                if (!(form is AssignGuestForm dialog)) return Save(form);
                ((TextBox)Get(dialog, "txtInfo")).Text = name;
                Call(dialog, "SetUser", contact.ID);
                Call(dialog, "btnOk_Click", dialog, EventArgs.Empty);
                return true;
            });
            Assert.Equal("Group", _client.Sql($"SELECT Type FROM Invoices WHERE GroupName = '{name}' AND PrimaryContactID = {Str(contact.ID)}"));
        }

        /// <summary>
        /// A stay joins an existing group through the list's menu, and a second stay with a group
        /// name becomes a group itself.
        /// </summary>
        [Fact]
        public void StaysAreAddedToAGroupAndAStayIsConvertedToOne()
        {
            string name = Unique("Band");
            GroupInvoice group = NewGroup(name);
            // Two stays: one to add to the group, one to convert.
            Invoice stay = Stored(Unique("Member")), other = Stored(Unique("Leader"));
            Control list = NewInvoiceList();
            SelectRows(list, stay.ID);
            // The group's name is passed so the group search picks it; the only message expected
            // is the update confirmation.
            Assert.Equal(new[] { name + " has been sucessfully updated" }, Answering(() => Call(list, "AddToGroupToolStripMenuItemClick", list, EventArgs.Empty), name));
            Assert.Equal(group.ID, Invoice.Get(stay.ID).GroupInvoiceID);
            ((RadioButton)Get(list, "rbGroups")).Checked = true;   // the list's Groups view
            Assert.Contains(group.ID, Listed(list));
            ((RadioButton)Get(list, "rbRecent")).Checked = true;
            Assert.Equal(name, _client.Sql($"SELECT GroupName FROM Invoices WHERE ID = {Str(stay.ID)}"));
            // a stay already in a group can't be added again
            SelectRows(list, stay.ID);
            // The same stay again brings only the refusal.
            Assert.StartsWith("The current selection is not valid", Answering(() => Call(list, "AddToGroupToolStripMenuItemClick", list, EventArgs.Empty), name).Single());

            // convert: refused without a group name, then the stay becomes the member of a new group
            SelectRows(list, other.ID);
            // The second stay has no group name yet, so the conversion asks for one.
            Assert.Contains("Please enter a Group name", string.Join("|", Answering(() => Call(list, "ConvertToGroupToolStripMenuItemClick", list, EventArgs.Empty))));
            string second = Unique("Club");
            // Reloaded before the name is set, so the save starts from the stored state.
            other = Invoice.Get(other.ID);
            other.GroupName = second;
            other = other.Save();
            SelectRows(list, other.ID);
            // Save handles the reservation form that the conversion opens.
            Answering(() => Call(list, "ConvertToGroupToolStripMenuItemClick", list, EventArgs.Empty), act: Save);
            Assert.Equal("Group", _client.Sql($"SELECT Type FROM Invoices WHERE GroupName = '{second}' AND Type = 'Group'"));
        }

        /// <summary>
        /// Deleting a member row in the group's folio clears the stay's group link and its group
        /// name.
        /// </summary>
        [Fact]
        public void GroupFolioRemovesAMember()
        {
            string name = Unique("Team");
            GroupInvoice group = NewGroup(name);
            Invoice stay = Stored(Unique("Player"));
            // The member is added and saved before the folio opens, so it shows in the folio's
            // grid.
            group.AddSubInvoice(stay.ID);
            group = (GroupInvoice)group.Save();
            Answering(() => ReservationEdit.ShowReservationEdit(GroupInvoice.Get(group.ID), false, new Form()), act: form =>
            {
                if (!(form is ReservationEdit edit)) return false;
                object members = Get(edit, "_lineItems");
                // Rows are matched through the bound info object's ID, not by row index.
                var grid = (DataGridView)Get(members, "gridInvoices");
                foreach (DataGridViewRow row in grid.Rows)
                    row.Selected = ((GroupInvoice.InvoicesInfo)row.DataBoundItem).ID == stay.ID;
                Call(members, "toolbarLineItems_DeleteClick", members, EventArgs.Empty);
                return Save(form);
            });
            Assert.Null(Invoice.Get(stay.ID).GroupInvoiceID);
            Assert.Null(_client.Sql($"SELECT GroupName FROM Invoices WHERE ID = {Str(stay.ID)}") as string);
        }

        /// <summary>
        /// Converting an open stay from its own form turns that stay into the group and opens the
        /// group in the form.
        /// </summary>
        [Fact]
        public void ConvertToGroupInTheReservationFormOpensTheNewGroup()
        {
            Invoice stay = Stored(Unique("Splitter"));
            string name = Unique("Party");
            Invoice shown = null;
            Answering(() => ReservationEdit.ShowReservationEdit(stay, false, new Form()), act: form =>
            {
                if (!(form is ReservationEdit edit)) return false;
                // The second reservation form seen is the group; it is kept for the checks and
                // saved.
                if (Form(edit).Type == Invoice.InvoiceType.Group) { shown = Form(edit); return Save(form); }
                Form(edit).GroupName = name;   // then the Actions menu's Convert to Group Reservation
                Call(edit, "BtnGroupReservationClick", edit, EventArgs.Empty);
                return true;
            });
            // the stay becomes the group, its room a member reservation of the group
            Assert.Equal(stay.ID, shown.ID);
            Assert.Equal("Group", _client.Sql($"SELECT Type FROM Invoices WHERE ID = {Str(stay.ID)} AND GroupName = '{name}'"));
            // The group's single member is a new reservation holding the room.
            Assert.Equal("Reservation", Invoice.Get(GroupInvoice.Get(stay.ID).SubInvoicesInfo.Single().ID).Type.ToString());
        }

        /// <summary>
        /// Editing a member from the group folio saves notes on the member's reservation.
        /// </summary>
        [Fact]
        public void GroupFolioEditsAMember()
        {
            GroupInvoice group = NewGroup(Unique("Crew"));
            Invoice stay = Stored(Unique("Sailor"));
            group.AddSubInvoice(stay.ID);
            group = (GroupInvoice)group.Save();
            Answering(() => ReservationEdit.ShowReservationEdit(GroupInvoice.Get(group.ID), false, new Form()), act: form =>
            {
                if (!(form is ReservationEdit edit)) return false;
                // Handled inside the nested Drive while the folio's Edit call is still running.
                if (Form(edit).Type != Invoice.InvoiceType.Group)   // the member's form, opened by the folio's Edit
                {
                    Form(edit).GuestNotes = "Bunk beds";
                    return Save(form);
                }
                object members = Get(edit, "_lineItems");
                foreach (DataGridViewRow row in ((DataGridView)Get(members, "gridInvoices")).Rows)
                    row.Selected = ((GroupInvoice.InvoicesInfo)row.DataBoundItem).ID == stay.ID;
                // Opens the member's form; the notes are written there, before the folio itself is
                // saved.
                Call(members, "toolbarLineItems_EditClick", members, EventArgs.Empty);
                return Save(form);
            });
            Assert.Equal("Bunk beds", _client.Sql($"SELECT GuestNotes FROM Invoices WHERE ID = {Str(stay.ID)}"));
        }

        /// <summary>
        /// A guest created from the reservation's name search, with a phone typed in the customer
        /// form, becomes the stay's primary contact.
        /// </summary>
        [Fact]
        public void GuestIsCreatedAndEditedFromTheReservation()
        {
            Invoice stay = Stored(Unique("Host"));
            string last = Unique("Newguest");
            Answering(() => ReservationEdit.ShowReservationEdit(Invoice.Get(stay.ID), false, new Form()), act: form =>
            {
                // The customer form opened by Create, handled while Create runs; its accept button
                // stores the guest.
                if (form is CustomerEdit customer)
                {
                    ((TextBox)Get(customer, "txtPhone1")).Text = "555-0101";
                    ((Button)customer.AcceptButton).PerformClick();
                    return true;
                }
                if (!(form is ReservationEdit edit)) return false;
                var names = (AutocompleteNamePanel)Get(edit, "autoComplete");
                // Create is called only after the search has been opened and the unused last name
                // typed.
                Call(names, "_buttonSearch_Click", names, EventArgs.Empty);   // Search, then a name no one has, then Create
                ((TextBox)Get(names, "_textboxLast")).Text = last;
                Call(edit, "AutoCompleteCreateClicked", edit, EventArgs.Empty);
                return Save(form);
            });
            // Read from the stored invoice, so it checks what Save wrote.
            double guest = (double)_client.Sql($"SELECT PrimaryContactID FROM Invoices WHERE ID = {Str(stay.ID)}");
            Assert.Equal(last, User.Get(guest).LastName);
            Assert.Equal("555-0101", User.Get(guest).Phone1);
        }

        /// <summary>
        /// Only a reservation without rooms can go on the wait list; it then shows in the Waitlist
        /// view, in WaitList.GetInvoices, and opens from the wait-list window.
        /// </summary>
        [Fact]
        public void StayPutOnTheWaitListIsListedAndOpened()
        {
            // only a pending reservation without rooms may go on the wait list
            Invoice stay = Invoice.New(Session.State.Token), booked = Stored(Unique("Booked"));
            // A pending reservation with a guest and no rooms.
            stay.PrimaryContact = Guest(Unique("Waiter"));
            ShowAndSave(stay, true);
            stay = Invoice.Get(Saved(stay));
            // Whether the wait-list button was enabled, first for the booked stay, then for the
            // roomless one.
            var offered = new System.Collections.Generic.List<bool>();
            foreach (Invoice invoice in new[] { booked, stay })
                Answering(() => ReservationEdit.ShowReservationEdit(Invoice.Get(invoice.ID), false, new Form()), act: form =>
                {
                    if (!(form is ReservationEdit)) return false;
                    offered.Add(((ToolStripItem)Get(form, "btnWaitlistRes")).Enabled);
                    // Pressed only where it is enabled.
                    if (offered.Last()) Call(form, "BtnWaitlistResClick", form, EventArgs.Empty);
                    form.Close();
                    return true;
                });
            Assert.Equal(new[] { false, true }, offered);
            Control view = NewInvoiceList();
            ((RadioButton)Get(view, "rbWaitList")).Checked = true;   // the list's Waitlist view
            // Only the roomless stay is listed there.
            Assert.Equal(new[] { true, false }, new[] { stay.ID, booked.ID }.Select(id => Listed(view).Contains(id)));
            Assert.Equal("WaitList", Status(stay.ID));
            Assert.Contains(WaitList.GetInvoices(null, null, false).Cast<InvoiceCollectionRO.InvoiceCollectionROInfo>(), i => i.ID == stay.ID);
            bool opened = false;
            Answering(() => WaitList.ShowWaitList(new Form(), null, null, false), act: form =>
            {
                if (form is ReservationEdit edit)
                {
                    // Only the reservation form for the chosen stay sets this true.
                    opened = Form(edit).ID == stay.ID;
                    form.Close();
                    return true;
                }
                if (!(form is WaitList list)) return false;
                var grid = (DataGridView)Get(list, "gridInvoices");
                foreach (DataGridViewRow row in grid.Rows)
                    row.Selected = ((InvoiceCollectionRO.InvoiceCollectionROInfo)row.DataBoundItem).ID == stay.ID;
                // Opening runs the nested Drive, so the reservation form is handled before the
                // list closes.
                Call(list, "OpenSelected");
                list.Close();
                return true;
            });
            Assert.True(opened);
        }

        /// <summary>
        /// The printed wait list, with only the contact-name column ticked, holds a cell with the
        /// guest's full name; the first name comes from NewStay.
        /// </summary>
        [Fact]
        public void PrintedWaitListShowsTheContactName()
        {
            string last = Unique("Contact");
            Stored(last);
            using (var print = new WaitListPrint())
            {
                // Every other checkbox in the selection group is unticked.
                foreach (CheckBox box in ((Control)Get(print, "grpSelect")).Controls.OfType<CheckBox>()) box.Checked = box.Name == "cbContactName";
                print.Invoices = InvoiceCollectionRO.Get();
                Assert.Contains("<td>Anna " + last + "</td>", (string)Call(print, "Generate"));
            }
        }

        /// <summary>
        /// A correspondence entry added, renamed and deleted through the reservation form's toolbar
        /// leaves one active log row, then one under the new name, then none.
        /// </summary>
        [Fact]
        public void CorrespondenceIsAddedEditedAndDeleted()
        {
            Invoice stay = Stored(Unique("Writer"));
            string subject = Unique("Parking");
            // Counts active log rows for this stay under a given name; the subject is unique, so
            // the count is 0 or 1.
            Func<string, long> stored = text => Convert.ToInt64(_client.Sql(
                $"SELECT COUNT(*) FROM ActivityLog WHERE Status = 'Active' AND ReferenceID = {Str(stay.ID)} AND Name = '{text}'"));
            bool addable = false;
            // opens the reservation, runs the correspondence toolbar's handler on the entry named old (typing text into
            // the entry form it opens) and saves the reservation
            Action<string, string, string> run = (handler, old, text) => Answering(() => ReservationEdit.ShowReservationEdit(Invoice.Get(stay.ID), false, new Form()), act: form =>
            {
                if (form is CorrespondenceEdit entry)
                {
                    ((TextBox)Get(entry, "txtName")).Text = text;
                    ((Button)entry.AcceptButton).PerformClick();
                    return true;
                }
                if (!(form is ReservationEdit edit)) return false;
                // With old null no row is selected, which the add needs; with a name, only that
                // entry is selected.
                foreach (DataGridViewRow row in ((DataGridView)Get(edit, "gridCorrespondence")).Rows)
                    row.Selected = ((Activity)row.DataBoundItem).Name == old;
                Call(edit, handler, edit, EventArgs.Empty);
                // Read after the handler returns, once any entry form opened by it has closed.
                addable = ((AddEditDeletePanel)Get(edit, "toolbarCorrespondence")).AddEnabled;
                return Save(form);
            });
            run("CorresAddEdDelAddClick", null, subject);
            Assert.Equal(1L, stored(subject));
            Assert.True(addable);   // the toolbar is usable again once the entry form is closed
            run("CorresAddEdDelEditClick", subject, subject + "b");
            Assert.Equal(1L, stored(subject + "b"));
            // Delete opens no entry form, so the text is not used.
            run("CorresAddEdDelDeleteClick", subject + "b", null);
            Assert.Equal(0L, stored(subject + "b"));
        }
    }
}
