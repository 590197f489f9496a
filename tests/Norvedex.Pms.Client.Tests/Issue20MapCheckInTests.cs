using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Issue 20: a stay dragged on the occupancy map to another room's row, and a check-in declined; on two rooms of
    /// this class's own (uniquely named, 100.00 a night on the Rack rate), each test with its own guest and nights.</summary>
    [Collection("Client")]
    public class Issue20MapCheckInTests
    {
        readonly ClientFixture _client;
        static Room[] _rooms;

        public Issue20MapCheckInTests(ClientFixture client)
        {
            _client = client;
            if (_rooms != null) return;
            StateToken token = Session.State.Token;
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            var types = ProductTypeCollection.New();     // only its own (the stored ones are not all valid beside other tests)
            ProductType type = types.AddNew(token);
            type.Name = "I20" + tag;
            type.RevenueAccountID = RevenueAccountCollection.Get(token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            ProductType saved = ((ProductTypeCollection)types.Save()).Cast<ProductType>().First(t => t.Name == type.Name);
            var rooms = RoomCollection.New();
            foreach (string name in new[] { "I" + tag + "a", "I" + tag + "b" })
            {
                Room room = rooms.AddNew(token);
                room.Name = name;
                room.AssignProductType(saved, Session.State.Server.RoomManagementType == ManagementType.ByRoomType,   // as the room editor does
                    Session.State.Server.RateManagementType == ManagementType.ByRoomType);
                room.RevenueAccountID = saved.RevenueAccountID;
            }
            _rooms = ((RoomCollection)rooms.Save()).Cast<Room>().Where(r => r.Name.StartsWith("I" + tag)).OrderBy(r => r.Name).ToArray();
            foreach (double rates in _rooms.Select(r => r.ExtendedRateID).Distinct())   // the room type's or each room's, as the property manages rates
                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today, DateTime.Today.AddDays(30), rates, Rack.ID)
                    { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1 });
        }

        static RateType Rack => RateTypeCollection.Get(Session.State.Token).Cast<RateType>().First();
        static string Str(double id) => id.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>A stored stay in the room, made as the map's booking makes it.</summary>
        Invoice Stored(Room room, DateTime arrival, int nights, string lastName)
        {
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(arrival, arrival.AddDays(nights), room.ID, Rack,
                Enumerable.Repeat(100m, nights).ToList(), true);
            lodging.OldRates = Enumerable.Repeat(100m, nights).Concat(new[] { 0m }).ToList();
            lodging.OverrideRates = new List<decimal>();
            Invoice invoice = InvoiceLite.CreateInvoice(Session.State.Token, new List<ContainerLite> { lodging });
            User guest = User.New(Session.State.Token);
            guest.FirstName = "Issue";
            guest.LastName = lastName + Guid.NewGuid().ToString("N").Substring(0, 6);
            invoice.PrimaryContact = (User)guest.Save();
            return invoice.Save();
        }

        long RoomNights(double invoiceId, Room room) => Convert.ToInt64(_client.Sql(
            $"SELECT COUNT(*) FROM LineItems WHERE Type = 'Room' AND Status = 'Active' AND InvoiceID = {Str(invoiceId)} AND ProductID = {Str(room.ID)}"));

        [Fact]
        public void DraggingAStayToAnotherRoomsRowMovesItsRoomNights()
        {
            DateTime day = DateTime.Today.AddDays(3);
            Invoice stay = Stored(_rooms[0], day, 2, "Dragged");
            var messages = new List<string>();
            using (var desktop = new Desktop())   // not shown: the map registers itself with the Desktop's key handlers
            using (var view = new OccupancyMapView(DateTime.Today, 30, OccupancyMapView.SortMethod.Name) { Size = new Size(1200, 800) })
            {
                desktop.Controls.Add(view);   // the map's form owns the forms it opens
                ClientFixture.Call(view, "RefreshInvoices");
                SourceGrid2.Grid grid = view.Grid;
                Func<Room, Point> at = room =>   // the middle of the room's first night, scrolled into view
                {
                    var cell = new SourceGrid2.Position(Enumerable.Range(view.HeaderRows, grid.RowsCount - view.HeaderRows)
                        .Single(r => ((Room)ClientFixture.Get(ClientFixture.Call(view, "GetDataForCell", r, view.HeaderColumns), "Room")).ID == room.ID),
                        view.HeaderColumns + (day - DateTime.Today).Days);
                    grid.ShowCell(cell);
                    var rect = (Rectangle)ClientFixture.Call(grid, "DisplayRectangle", cell.Row, cell.Column, 1);
                    return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                };
                Action<string, Point> mouse = (what, p) => ClientFixture.Call(grid, what, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                // pressed on the stay, dragged to the other room's row on the same night and let go; the move confirmed
                mouse("OnMouseDown", at(_rooms[0]));
                Point target = at(_rooms[1]);
                mouse("OnMouseMove", target);
                ClientFixture.Drive(() => mouse("OnMouseUp", target), form =>
                {
                    if (form.GetType().Name != "MessageBoxForm") return;
                    messages.Add((string)ClientFixture.Get(form, "msgbox_text"));
                    form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes").PerformClick();
                });
            }
            Assert.Equal(new[] { "Would you like to move this reservation?" }, messages);
            Assert.Equal(0L, RoomNights(stay.ID, _rooms[0]));
            Assert.Equal(2L, RoomNights(stay.ID, _rooms[1]));
        }

        [Fact]
        public void DecliningTheCheckInLeavesTheStayConfirmed()
        {
            Invoice stay = Stored(_rooms[0], DateTime.Today, 1, "Declined");
            stay.ReallySetStatus(Invoice.InvoiceStatus.Confirmed);   // as a paid deposit leaves it
            stay = stay.Save();
            bool checkedIn = true;
            string asked = null;
            using (var form = new PmsForm())
                ClientFixture.Drive(() => checkedIn = ReservationEdit.CheckInInvoice(ref stay, form, false), box =>
                {
                    if (!(box is InfoBoxWithMemory) || asked != null) return;
                    asked = box.Text;
                    ((Button)(box.CancelButton ?? box.AcceptButton)).PerformClick();   // No, where the box offers it
                });
            Assert.Equal("Confirm Check In", asked);
            Assert.False(checkedIn);
            Assert.Equal("Confirmed", _client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(stay.ID)}"));
        }
    }
}
