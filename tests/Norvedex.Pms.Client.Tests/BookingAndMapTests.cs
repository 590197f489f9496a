using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.QuickBooking;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Quick booking, the availability search, date changes, the occupancy map and a declined check-in, on two rooms of
    /// this class's own (uniquely named, 100.00 a night on the Rack rate); each test books its own nights.</summary>
    [Collection("Client")]
    public class BookingAndMapTests
    {
        readonly ClientFixture _client;
        static Room[] _rooms;

        public BookingAndMapTests(ClientFixture client)
        {
            _client = client;
            if (_rooms != null) return;
            StateToken token = Session.State.Token;
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            var types = ProductTypeCollection.Get(token);
            ProductType type = types.AddNew(token);
            type.Name = "Map" + tag;
            type.RevenueAccountID = RevenueAccountCollection.Get(token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            ProductType saved = ((ProductTypeCollection)types.Save()).Cast<ProductType>().First(t => t.Name == type.Name);
            var rooms = RoomCollection.Get(token);
            foreach (string name in new[] { "M" + tag + "a", "M" + tag + "b" })
            {
                Room room = rooms.AddNew(token);
                room.Name = name;
                room.AssignProductType(saved, Session.State.Server.RoomManagementType == ManagementType.ByRoomType,   // as the room editor does
                    Session.State.Server.RateManagementType == ManagementType.ByRoomType);
                room.RevenueAccountID = saved.RevenueAccountID;   // the editor's revenue account (a room managed alone is listed among the room types)
            }
            _rooms = ((RoomCollection)rooms.Save()).Cast<Room>().Where(r => r.Name.StartsWith("M" + tag)).OrderBy(r => r.Name).ToArray();
            foreach (double product in _rooms.Select(r => r.ProductTypeID).Distinct())   // one product a call, as the rate editor saves them
                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today, DateTime.Today.AddDays(60), product, Rack.ID)
                    { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1 });
        }

        static RateType Rack => RateTypeCollection.Get(Session.State.Token).Cast<RateType>().First();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        static void Set(object target, string property, object value) => target.GetType().GetProperty(property).SetValue(target, value);
        static string Str(double id) => id.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Presses OK or Yes on a message box.</summary>
        static void Confirm(Form box)
        {
            Button ok = All(box).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes");
            if (ok != null) ok.PerformClick(); else box.Close();
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        static User Guest(string lastName)
        {
            User guest = User.New(Session.State.Token);
            guest.FirstName = "Map";
            guest.LastName = lastName + Guid.NewGuid().ToString("N").Substring(0, 6);
            return (User)guest.Save();
        }

        /// <summary>Opens the reservation form as the callers do, lets act work on the open forms, then presses Save.</summary>
        static void ShowAndSave(Invoice invoice, bool isAdd, Action<ReservationEdit> act = null, Action<Form> other = null)
        {
            bool saved = false;
            using (var owner = new Form())
                ClientFixture.Drive(() => ReservationEdit.ShowReservationEdit(invoice, isAdd, owner), form =>
                {
                    if (form is ReservationEdit edit)
                    {
                        if (saved) return;
                        saved = true;
                        // posted, so that the forms it opens are handled too (a timer's tick does not run inside itself)
                        edit.BeginInvoke((Action)(() =>
                        {
                            act?.Invoke(edit);
                            Call(edit, "SaveBtnClick", edit, EventArgs.Empty);
                        }));
                    }
                    else if (other != null) other(form);
                    else if (form.GetType().Name == "MessageBoxForm") form.Close();
                });
        }

        /// <summary>A stored stay of the given nights in one of this class's rooms, made as the map's booking makes it.</summary>
        Invoice Stored(Room room, DateTime arrival, int nights, string lastName)
        {
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(arrival, arrival.AddDays(nights), room.ID, Rack,
                Enumerable.Repeat(100m, nights).ToList(), true);
            lodging.OldRates = Enumerable.Repeat(100m, nights).Concat(new[] { 0m }).ToList();
            lodging.OverrideRates = new List<decimal>();
            Invoice invoice = InvoiceLite.CreateInvoice(Session.State.Token, new List<ContainerLite> { lodging });
            invoice.PrimaryContact = Guest(lastName);
            ShowAndSave(invoice, true);
            return Invoice.Get((double)_client.Sql($"SELECT ID FROM Invoices WHERE PrimaryContactID = {Str(invoice.PrimaryContact.ID)}"));
        }

        long RoomNights(double invoiceId, Room room) => Convert.ToInt64(_client.Sql(
            $"SELECT COUNT(*) FROM LineItems WHERE Type = 'Room' AND Status = 'Active' AND InvoiceID = {Str(invoiceId)} AND ProductID = {Str(room.ID)}"));

        /// <summary>Books the room's nights in the add-room grid, as clicking its night cells does.</summary>
        static void BookRoom(Form addRoom, Room room)
        {
            object row = ((IEnumerable)Get(addRoom, "_visibleRoomNights")).Cast<object>().Single(r => (double)Get(r, "RoomID") == room.ID);
            foreach (object night in (Array)Get(row, "Nights")) night.GetType().GetProperty("Booked").SetValue(night, true);
        }

        [Fact]
        public void QuickBookingBooksTheChosenRoomTonight()
        {
            Invoice booked = null;
            int perDayRows = 0;
            using (var form = new QuickBookingForm())
            {
                ClientFixture.Drive(() => form.ShowDialog(), f =>
                {
                    if (f != form) return;
                    Control item = All(form).Single(c => c is ISelectionItem s && s.RoomId == _rooms[1].ID && !s.IsPackage);
                    form.SelectedControl = item;
                    using (var perDay = new QuickBookingPerdayForm("room", ((ISelectionItem)item).Container))   // as a double click on the row opens it
                        perDayRows = All(perDay).OfType<DataGridView>().Single().Rows.Count;
                    Call(form, "btnBook_Click", form, EventArgs.Empty);
                });
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // as the Desktop's handler goes on (LoadQuickBooking)
                ContainerLite cl = form.SelectedContainer;
                cl.GuestInfo.AdultCount = form.NumGuests;
                booked = InvoiceLite.CreateInvoice(Session.State.Token, new List<ContainerLite> { cl });
            }
            Assert.Equal(1, perDayRows);
            booked.PrimaryContact = Guest("Quick");
            ShowAndSave(booked, true);
            double id = (double)_client.Sql($"SELECT ID FROM Invoices WHERE PrimaryContactID = {Str(booked.PrimaryContact.ID)}");
            Assert.Equal(1L, RoomNights(id, _rooms[1]));
            Assert.Equal(100m, Convert.ToDecimal(_client.Sql($"SELECT SUM(Amount) FROM LineItems WHERE Status = 'Active' AND InvoiceID = {Str(id)}")));
        }

        [Fact]
        public void AddRoomBooksASecondRoomOnTheStay()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today.AddDays(10), 2, "Addroom");
            bool added = false;
            string[] shown = null, meant = null;
            ShowAndSave(stay, false, edit =>
            {
                Call(Get(edit, "_lineItems"), "toolbarLineItems_AddRoomClick", edit, EventArgs.Empty);
                // the open form's "Total Charges with Tax" and Balance Due show the stay's new totals
                shown = new[] { ((Control)Get(Get(edit, "_lineItems"), "lblCharges")).Text, ((Control)Get(edit, "lblBalance")).Text };
                meant = new[] { "AmountDue", "BalanceDue" }.Select(p => ((decimal)Get(Get(edit, "_bindHelp"), p)).ToString("C2")).ToArray();
            }, form =>
            {
                if (form.GetType().Name == "MessageBoxForm")   // "the number of room nights ... has changed. Do you wish to continue?"
                {
                    if (((string)Get(form, "msgbox_text")).Contains("room nights")) Confirm(form); else form.Close();
                }
                if (form.GetType().Name != "AddRoomForm" || added) return;
                added = true;
                BookRoom(form, _rooms[1]);
                form.BeginInvoke((Action)(() => Call(form, "btnBook_Click", form, EventArgs.Empty)));
            });
            Assert.Equal(2L, RoomNights(stay.ID, _rooms[0]));
            Assert.Equal(2L, RoomNights(stay.ID, _rooms[1]));
            Assert.Equal(meant, shown);
        }

        /// <summary>The add-room form for the stay, shown as the map's Edit Room shows it: act runs once the form is up (posted, so
        /// that a message box it shows is closed too), then the form closes. Returns the messages shown.</summary>
        static List<string> OnAddRoomForm(Invoice stay, Action<Form> act)
        {
            bool started = false;
            var messages = new List<string>();
            using (var owner = new Form())
            using (var form = (Form)Activator.CreateInstance(typeof(ReservationEdit).Assembly.GetType("Norvedex.Pms.Client.AddRoomForm"), stay))
                ClientFixture.Drive(() => Call(form, "ShowDialog", owner), f =>
                {
                    if (f.GetType().Name == "MessageBoxForm") { messages.Add((string)Get(f, "msgbox_text")); f.Close(); }
                    if (f != form || started) return;
                    started = true;
                    form.BeginInvoke((Action)(() => { try { act(form); } finally { form.Close(); } }));
                });
            return messages;
        }

        /// <summary>In the add-room form, choosing another rate type while Manual override is checked resets the adjustment to none.</summary>
        [Fact]
        public void ChangingTheRateTypeResetsAManualOverride()
        {
            StateToken token = Session.State.Token;
            Invoice stay = Stored(_rooms[1], DateTime.Today.AddDays(12), 2, "Rerated");
            var types = RateTypeCollection.Get(token);
            RateType other = types.AddNew(token);   // a second rate type, with a base rate and rates on the stay's nights
            other.Name = "Rerate" + Guid.NewGuid().ToString("N").Substring(0, 6);
            other.TaxPlanId = Rack.TaxPlanId;
            other = ((RateTypeCollection)types.Save()).Cast<RateType>().Single(t => t.Name == other.Name);
            var baseRates = BaseRateCollection.Get(token);
            BaseRate baseRate = baseRates.AddNew(token);
            baseRate.ProductID = _rooms[1].ExtendedRateID;
            baseRate.RateTypeID = other.ID;
            baseRate.MinimumStay = 1;
            baseRate.WeekdayRate = baseRate.WeekendRate = 80;
            baseRates.Save();
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today.AddDays(11), DateTime.Today.AddDays(15), _rooms[1].ExtendedRateID, other.ID)
                { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 80, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1 });
            object[] after = null;
            List<string> messages = OnAddRoomForm(stay, form =>
            {
                ((RadioButton)Get(form, "rbAdjOverride")).Checked = true;
                var rates = (ComboBox)Get(form, "cbRates");
                rates.SelectedItem = rates.Items.Cast<RateType>().Single(t => t.ID == other.ID);
                after = new[] { ((RadioButton)Get(form, "rbAdjNone")).Checked, ((RadioButton)Get(form, "rbAdjOverride")).Checked, Get(form, "_rateAdjustment") };
            });
            Assert.Empty(messages);
            Assert.Equal(new object[] { true, false, RateAdjustmentType.None }, after);
        }

        /// <summary>In the add-room form, a rate type box left naming no rate type is reported, and the form goes on with the next rate type chosen.</summary>
        [Fact]
        public void ARateTypeBoxNamingNoRateTypeIsReported()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today.AddDays(45), 1, "Unrated");
            Exception thrown = null;
            int rows = 0;
            List<string> messages = OnAddRoomForm(stay, form =>
            {
                try
                {
                    var rates = (ComboBox)Get(form, "cbRates");
                    rates.SelectedIndex = -1;   // the box's text names no rate type
                    rates.SelectedItem = rates.Items.Cast<RateType>().Single(t => t.ID == Rack.ID);
                    rows = ((ICollection)Get(form, "_visibleRoomNights")).Count;
                }
                catch (Exception e) { thrown = e; }
            });
            Assert.Null(thrown);
            Assert.Equal(new[] { "Unknown rate type - please use the drop down list properly." }, messages);
            Assert.NotEqual(0, rows);
        }

        [Fact]
        public void ChangeDatesMovesTheStayOneDayLater()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today.AddDays(20), 2, "Mover");
            bool result = false, pressed = false;
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                ClientFixture.Drive(() => result = ReservationEdit.ChangeInvoiceDates(ref stay, form), f =>
                {
                    if (f is InvoiceChangeDates dialog && !pressed)
                    {
                        pressed = true;
                        Set(Get(dialog, "dateDepart"), "Value", DateTime.Today.AddDays(23));
                        Set(Get(dialog, "dateArrive"), "Value", DateTime.Today.AddDays(21));
                        dialog.BeginInvoke((Action)(() => ((Button)Get(dialog, "btnOK")).PerformClick()));
                    }
                    else if (f.GetType().Name == "MessageBoxForm") Confirm(f);
                });
            Assert.True(result);
            stay.Save();   // as the reservation list saves it (BtnMenuChangeDatesClick)
            Assert.Equal(DateTime.Today.AddDays(21), (DateTime)_client.Sql($"SELECT CheckInDate FROM Invoices WHERE ID = {Str(stay.ID)}"));
            Assert.Equal(1L, Convert.ToInt64(_client.Sql(
                $"SELECT COUNT(*) FROM LineItems WHERE Status = 'Active' AND InvoiceID = {Str(stay.ID)} AND Date = '{DateTime.Today.AddDays(22):yyyy-MM-dd}'")));
        }

        /// <summary>The map from today on, as the occupancy map screen shows it, and the grid cell of a room's day.</summary>
        static OccupancyMapView Map(out Func<Room, DateTime, SourceGrid2.Position> cell)
        {
            var view = new OccupancyMapView(DateTime.Today, 60, OccupancyMapView.SortMethod.Name);
            Call(view, "RefreshInvoices");
            cell = (room, day) => new SourceGrid2.Position(Enumerable.Range(view.HeaderRows, view.Grid.RowsCount - view.HeaderRows)
                .Single(r => ((Room)Get(Call(view, "GetDataForCell", r, view.HeaderColumns), "Room")).ID == room.ID), view.HeaderColumns + (day - DateTime.Today).Days);
            return view;
        }

        [Fact]
        public void MapShowsTheStayAndItsFlagAndDoNotMove()
        {
            DateTime day = DateTime.Today.AddDays(30);
            Invoice stay = Stored(_rooms[1], day, 1, "Mapped");
            using (OccupancyMapView view = Map(out var cell))
            {
                object data = Call(view, "GetDataForCell", cell(_rooms[1], day));
                Assert.Equal(stay.ID, (double)Get(Get(Get(Get(data, "DayInfo"), "BlobDay"), "Blob"), "InvoiceID"));
                MenuItem[] menu = view.GetGridContextMenu(cell(_rooms[1], day)).ToArray();
                menu.First(m => m.Text.StartsWith("Flag as ")).PerformClick();
                menu.Single(m => m.Text == "Do Not Move").PerformClick();
                Assert.False(string.IsNullOrEmpty(Invoice.Get(stay.ID).ColorFlag));
                Assert.True(Invoice.Get(stay.ID).CantBeMoved);
                menu = view.GetGridContextMenu(cell(_rooms[1], day)).ToArray();
                Assert.Contains(menu, m => m.Text == "Clear Do Not Move");
                Assert.False(menu.Single(m => m.Text == "Edit Room").Enabled);
            }
        }

        /// <summary>The map builds a new view each time it is shown again (or its month or sort changes); a room's name then offers its clean/dirty item once.</summary>
        [Fact]
        public void AMapShownAgainOffersTheRoomsDirtyFlagOnce()
        {
            new OccupancyMapView(DateTime.Today, 30, OccupancyMapView.SortMethod.Name).Dispose();   // the view shown before, as OccupancyMap.DisplayView drops it
            using (var view = new OccupancyMapView(DateTime.Today, 30, OccupancyMapView.SortMethod.Name))
            {
                int row = view.HeaderRows + Array.FindIndex((Room[])Get(view, "_roomArray"), r => r.ID == _rooms[0].ID);
                SourceGrid2.Cells.Real.Cell name = ((SourceGrid2.Grid)view.Grid).Cells[row, 0];
                var menu = new SourceGrid2.PositionContextMenuEventArgs(new SourceGrid2.Position(row, 0), name, view.Grid);
                foreach (var behavior in name.Behaviors.ToArray()) behavior.OnContextMenuPopUp(menu);   // as the grid gathers a right click's menu
                Assert.Single(menu.ContextMenu, m => m.Text.StartsWith("Mark room as"));
            }
        }

        [Fact]
        public void BookReservationBooksTheNightsSelectedOnTheMap()
        {
            DateTime day = DateTime.Today.AddDays(40);
            User guest = Guest("Multi");
            using (var desktop = new Desktop())   // not shown: ExecuteMultibook takes the map off the Desktop's key handlers
            using (OccupancyMapView view = Map(out var cell))
            {
                desktop.Controls.Add(view);   // the map's form owns the forms it opens
                SourceGrid2.Position at = cell(_rooms[0], day);
                // two nights selected, as dragging across the room's free cells leaves them
                object span = Activator.CreateInstance(typeof(OccupancyMapView).GetNestedType("BlobSilhouette", BindingFlags.NonPublic));
                foreach (var f in new[] { ("X", (object)at.Column), ("Y", at.Row), ("Length", 2), ("IsActive", true) }) span.GetType().GetField(f.Item1).SetValue(span, f.Item2);
                object manager = Get(view, "_multibookManager");
                manager.GetType().GetMethod("Register").MakeGenericMethod(span.GetType()).Invoke(manager, new[] { span });
                view.GetType().GetField("_isMultibooking", Any).SetValue(view, true);
                MenuItem book = view.GetGridContextMenu(at).Single(m => m.Text == "Book Reservation");
                bool pressed = false, saved = false;
                ClientFixture.Drive(() => book.PerformClick(), form =>
                {
                    if (form.GetType().Name == "AddRoomForm" && !pressed)
                    {
                        pressed = true;
                        form.BeginInvoke((Action)(() => Call(form, "btnBook_Click", form, EventArgs.Empty)));
                    }
                    else if (form is ReservationEdit edit && !saved)
                    {
                        saved = true;
                        edit.BeginInvoke((Action)(() =>
                        {
                            ((Invoice)Get(edit, "_invoice")).PrimaryContact = guest;
                            Call(edit, "SaveBtnClick", edit, EventArgs.Empty);
                        }));
                    }
                    else if (form.GetType().Name == "MessageBoxForm") form.Close();
                });
            }
            double id = (double)_client.Sql($"SELECT ID FROM Invoices WHERE PrimaryContactID = {Str(guest.ID)}");
            Assert.Equal(2L, RoomNights(id, _rooms[0]));
            Assert.Equal(day, (DateTime)_client.Sql($"SELECT CheckInDate FROM Invoices WHERE ID = {Str(id)}"));
        }

        /// <summary>A stay dragged on the map to another room's row on the same nights moves its room nights there.</summary>
        [Fact]
        public void DraggingAStayToAnotherRoomsRowMovesItsRoomNights()
        {
            DateTime day = DateTime.Today.AddDays(3);
            Invoice stay = Stored(_rooms[0], day, 2, "Dragged");
            var messages = new List<string>();
            using (var desktop = new Desktop())   // not shown: the map registers itself with the Desktop's key handlers
            using (OccupancyMapView view = Map(out var cell))
            {
                view.Size = new System.Drawing.Size(1200, 800);
                desktop.Controls.Add(view);   // the map's form owns the forms it opens
                Func<Room, System.Drawing.Point> at = room =>   // the middle of the room's first night, scrolled into view
                {
                    view.Grid.ShowCell(cell(room, day));
                    var rect = (System.Drawing.Rectangle)Call(view.Grid, "DisplayRectangle", cell(room, day).Row, cell(room, day).Column, 1);
                    return new System.Drawing.Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                };
                Action<string, System.Drawing.Point> mouse = (what, p) => Call(view.Grid, what, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                // pressed on the stay, dragged to the other room's row on the same night and let go; the move confirmed
                mouse("OnMouseDown", at(_rooms[0]));
                System.Drawing.Point target = at(_rooms[1]);
                mouse("OnMouseMove", target);
                ClientFixture.Drive(() => mouse("OnMouseUp", target), box =>
                {
                    if (box.GetType().Name != "MessageBoxForm") return;
                    messages.Add((string)Get(box, "msgbox_text"));
                    Confirm(box);
                });
            }
            Assert.Equal(new[] { "Would you like to move this reservation?" }, messages);
            Assert.Equal(0L, RoomNights(stay.ID, _rooms[0]));
            Assert.Equal(2L, RoomNights(stay.ID, _rooms[1]));
        }

        /// <summary>A stay another user has open is not resized on the map: dragging its right edge one night later tells the
        /// user who holds it and keeps its nights, as a drag does.</summary>
        [Fact]
        public void ResizingAStayAnotherUserHoldsKeepsItsNights()
        {
            DateTime day = DateTime.Today.AddDays(50);
            Invoice stay = Stored(_rooms[1], day, 2, "Resized");
            User other = Guest("Holder");
            Assert.True(ClientManager.Current.TryGetLock(other, "FrontDesk2", stay.ID, "Invoice", out _, out _));
            var messages = new List<string>();
            try
            {
                using (var desktop = new Desktop())   // not shown: the map registers itself with the Desktop's key handlers
                using (OccupancyMapView view = Map(out var cell))
                {
                    view.Size = new System.Drawing.Size(1200, 800);
                    desktop.Controls.Add(view);
                    view.Grid.ShowCell(cell(_rooms[1], day.AddDays(2)));
                    var last = (System.Drawing.Rectangle)Call(view.Grid, "DisplayRectangle", cell(_rooms[1], day.AddDays(1)).Row, cell(_rooms[1], day.AddDays(1)).Column, 1);
                    var next = (System.Drawing.Rectangle)Call(view.Grid, "DisplayRectangle", cell(_rooms[1], day.AddDays(2)).Row, cell(_rooms[1], day.AddDays(2)).Column, 1);
                    Action<string, int, int> mouse = (what, x, y) => Call(view.Grid, what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                    // pressed on the right edge of the stay's last night, dragged to the middle of the next night and let go
                    mouse("OnMouseDown", last.Right - 3, last.Y + last.Height / 2);
                    mouse("OnMouseMove", next.X + next.Width / 2, next.Y + next.Height / 2);
                    ClientFixture.Drive(() => mouse("OnMouseUp", next.X + next.Width / 2, next.Y + next.Height / 2), box =>
                    {
                        if (box.GetType().Name != "MessageBoxForm") return;
                        messages.Add((string)Get(box, "msgbox_text"));
                        Confirm(box);
                    });
                }
            }
            finally { ClientManager.Current.DisposeLock(other, stay.ID, "Invoice"); }
            Assert.Contains(messages, m => m.StartsWith("This reservation is in use by"));
            Assert.Equal(2L, RoomNights(stay.ID, _rooms[1]));
        }

        /// <summary>Check-in asks, and a No leaves the stay Confirmed.</summary>
        [Fact]
        public void DecliningTheCheckInLeavesTheStayConfirmed()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today, 1, "Declined");
            stay.ReallySetStatus(Invoice.InvoiceStatus.Confirmed);   // as a paid deposit leaves it
            stay = stay.Save();
            bool checkedIn = true;
            string asked = null;
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                ClientFixture.Drive(() => checkedIn = ReservationEdit.CheckInInvoice(ref stay, form, false), box =>
                {
                    if (!(box is Norvedex.Pms.UI.Win.InfoBoxWithMemory) || asked != null) return;
                    asked = box.Text;
                    ((Button)(box.CancelButton ?? box.AcceptButton)).PerformClick();   // No, where the box offers it
                });
            Assert.Equal("Confirm Check In", asked);
            Assert.False(checkedIn);
            Assert.Equal("Confirmed", _client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(stay.ID)}"));
        }

        /// <summary>A stay another user has open is not checked in, and the check-in says so to its caller.</summary>
        [Fact]
        public void CheckingInAStayAnotherUserHoldsFails()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today.AddDays(60), 1, "Held");
            User other = Guest("Holder");
            Assert.True(ClientManager.Current.TryGetLock(other, "FrontDesk2", stay.ID, "Invoice", out _, out _));
            bool checkedIn = true;
            try
            {
                using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                    ClientFixture.Drive(() => checkedIn = ReservationEdit.CheckInInvoice(ref stay, form, true), box =>
                    {
                        if (box.GetType().Name == "MessageBoxForm") Confirm(box);
                    });
            }
            finally { ClientManager.Current.DisposeLock(other, stay.ID, "Invoice"); }
            Assert.False(checkedIn);
            Assert.NotEqual("CheckedIn", _client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(stay.ID)}"));
        }

        /// <summary>After Actions > Check In > Yes the open form's Actions menu offers Check Out, no longer Check In.</summary>
        [Fact]
        public void CheckingInOnTheFormSwitchesItsActionsMenuToCheckOut()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today, 1, "Arriving");   // beside the declined stay: rooms[1] stays free tonight for the quick booking
            stay.ReallySetStatus(Invoice.InvoiceStatus.Confirmed);   // as a paid deposit leaves it
            stay = stay.Save();
            bool[] enabled = null;
            ShowAndSave(stay, false, edit =>
            {
                Call(edit, "BtnCheckInClick", edit, EventArgs.Empty);
                enabled = new[] { "btnCheckIn", "btnCheckOut" }.Select(b => ((ToolStripItem)Get(edit, b)).Enabled).ToArray();
            }, box =>
            {
                if (box is Norvedex.Pms.UI.Win.InfoBoxWithMemory) ((Button)box.AcceptButton).PerformClick();   // Yes
                else if (box.GetType().Name == "MessageBoxForm") box.Close();
            });
            Assert.Equal("CheckedIn", _client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(stay.ID)}"));
            Assert.Equal(new[] { false, true }, enabled);
        }

        [Fact]
        public void PrintWritesTheMapWithTheRooms()
        {
            DateTime started = DateTime.Now.AddSeconds(-1);
            bool pressed = false;
            using (var map = (Control)Activator.CreateInstance(typeof(ReservationEdit).Assembly.GetType("Norvedex.Pms.Client.OccupancyMap"), true))
                ClientFixture.Drive(() => Call(map, "PerformPrint"), f =>   // as the Desktop's Print button does on the map
                {
                    if (f is PrintOccupancyMap dialog && !pressed)
                    {
                        pressed = true;
                        Set(Get(dialog, "rbDisplayName"), "Checked", true);
                        dialog.BeginInvoke((Action)(() => ((Button)Get(dialog, "btnPrint")).PerformClick()));
                    }
                    else if (f.GetType().Name == "MessageBoxForm") f.Close();
                });
            // the map is written as a web page for the spreadsheet program (the Excel stand-in, not in the tests' folder)
            string html = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "*.htm").Where(file => System.IO.File.GetLastWriteTime(file) >= started)
                .Select(System.IO.File.ReadAllText).Single(text => text.Contains(">" + _rooms[0].Name + "<"));
            Assert.Contains(">" + _rooms[1].Name + "<", html);
        }
    }
}
