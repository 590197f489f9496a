using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Area A: reservations, groups, availability and the occupancy map, on a property with one room type
    /// (Queen: rooms 101–103 at 100.00 a night on the Rack rate) made as the room-type and room lists save them.</summary>
    [Collection("Client")]
    public class AreaATests
    {
        readonly ClientFixture _client;
        static ProductType _queen;
        static Room[] _rooms;

        public AreaATests(ClientFixture client)
        {
            _client = client;
            if (_rooms != null) return;
            StateToken token = Session.State.Token;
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
                room.RevenueAccountID = _queen.RevenueAccountID; // as the room editor requires
                room.AssignProductType(_queen, Session.State.Server.RoomManagementType == ManagementType.ByRoomType,   // as the room editor does
                    Session.State.Server.RateManagementType == ManagementType.ByRoomType);
            }
            _rooms = ((RoomCollection)rooms.Save()).Cast<Room>().OrderBy(r => r.Name).ToArray();
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today.AddDays(-30), DateTime.Today.AddDays(365), _rooms.Select(r => r.ProductTypeID).Distinct().ToList(),
                RateTypeCollection.Get(token).Cast<RateType>().First().ID)
                { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 3 });
        }

        /// <summary>A stay of one night from today in room 101 for a new guest, as quick booking and the map's multibook
        /// create it (InvoiceLite.CreateInvoice) before the reservation form opens.</summary>
        static Invoice NewStay(string lastName)
        {
            StateToken token = Session.State.Token;
            User guest = User.New(token);
            guest.FirstName = "Anna";
            guest.LastName = lastName;
            guest = (User)guest.Save();
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(DateTime.Today, DateTime.Today.AddDays(1), _rooms[0].ID,
                RateTypeCollection.Get(token).Cast<RateType>().First(), new System.Collections.Generic.List<decimal> { 100 }, true);
            lodging.OldRates = new System.Collections.Generic.List<decimal> { 100, 0 };   // each night's rate and a 0, as quick booking keeps them
            lodging.OverrideRates = new System.Collections.Generic.List<decimal>();
            Invoice invoice = InvoiceLite.CreateInvoice(token, new System.Collections.Generic.List<ContainerLite> { lodging });
            invoice.PrimaryContact = guest;
            return invoice;
        }

        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        /// <summary>Opens the reservation form as the list's Add and Edit do, lets act work on it, then presses Save.</summary>
        static DialogResult ShowAndSave(Invoice invoice, bool isAdd, Action<ReservationEdit> act = null)
        {
            DialogResult result = DialogResult.None;
            bool saved = false;
            using (var owner = new Form())
                ClientFixture.Drive(() => result = ReservationEdit.ShowReservationEdit(invoice, isAdd, owner), form =>
                {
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

        static string Str(double id) => id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string Status(double id) => (string)_client.Sql($"SELECT Status FROM Invoices WHERE ID = {Str(id)}");
        /// <summary>The stored reservation of the stay's guest.</summary>
        double Saved(Invoice stay) => (double)_client.Sql($"SELECT ID FROM Invoices WHERE PrimaryContactID = {Str(stay.PrimaryContact.ID)}");

        [Fact]
        public void NewReservationIsSavedWithItsGuestAndRoom()
        {
            Invoice invoice = NewStay("Newman");
            Assert.Equal(DialogResult.OK, ShowAndSave(invoice, true));
            double id = Saved(invoice);
            Assert.Equal("Pending", Status(id));
            Assert.Equal(1L, Convert.ToInt64(_client.Sql($"SELECT COUNT(*) FROM LineItems WHERE Type = 'Room' AND Status = 'Active' AND InvoiceID = {Str(id)}")));
        }

        /// <summary>A stored reservation, as the form saves it.</summary>
        Invoice Stored(string lastName)
        {
            Invoice stay = NewStay(lastName);
            ShowAndSave(stay, true);
            return Invoice.Get(Saved(stay));
        }

        [Fact]
        public void EditedNotesAreSaved()
        {
            Invoice invoice = Stored("Editson");
            Assert.Equal(DialogResult.OK, ShowAndSave(invoice, false, edit => ((Invoice)typeof(ReservationEdit)
                .GetField("_invoice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(edit)).GuestNotes = "Late arrival"));
            Assert.Equal("Late arrival", _client.Sql($"SELECT GuestNotes FROM Invoices WHERE ID = {Str(invoice.ID)}"));
        }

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

        [Fact]
        public void CancelWithAFixedFee()
        {
            Invoice invoice = Stored("Cancelman");
            bool result = false;
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                ClientFixture.Drive(() => result = ReservationEdit.CancelInvoice(ref invoice, form, true), f =>
                {
                    if (!(f is InvoiceCancel cancel)) return;
                    var fields = typeof(InvoiceCancel).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                    ((RadioButton)fields.Single(x => x.Name == "rbFixed").GetValue(cancel)).Checked = true;
                    ((TextBox)fields.Single(x => x.Name == "txtFixed").GetValue(cancel)).Text = "25";
                    Call(cancel, "UpdateCancelFee", cancel, EventArgs.Empty);
                    Call(cancel, "btnOK_Click", cancel, EventArgs.Empty);
                });
            Assert.True(result);
            Assert.Equal("Cancelled", Status(invoice.ID));
            Assert.Equal(25m, Convert.ToDecimal(_client.Sql($"SELECT SUM(Amount) FROM LineItems WHERE Status = 'Active' AND InvoiceID = {Str(invoice.ID)}")));
        }

        [Fact]
        public void DeleteMarksTheReservationDeleted()
        {
            Invoice invoice = Stored("Deleter");
            using (var form = new Norvedex.Pms.UI.Win.PmsForm())
                Assert.True(ReservationEdit.DeleteInvoice(ref invoice, form, true, true));
            Assert.Equal("Deleted", Status(invoice.ID));
        }
    }
}
