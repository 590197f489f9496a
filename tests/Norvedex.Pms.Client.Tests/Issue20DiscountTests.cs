using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Issue 20, item 4: the discount of a folio, through ApplyDiscount as the reservation form opens it.</summary>
    [Collection("Client")]
    public class Issue20DiscountTests
    {
        readonly ClientFixture _client;

        public Issue20DiscountTests(ClientFixture client) { _client = client; }

        static void Click(Form f, string button) { ((IButtonControl)Get(f, button)).PerformClick(); }

        /// <summary>
        /// A reservation of its own opened from the invoice list: an extra of 100 added from its folio, then a discount added
        /// from the folio's toolbar and, when edit, the discount's row edited; apply acts in each ApplyDiscount form, any
        /// other form is closed and noted in others. Returns the reservation's total of active line items.
        /// </summary>
        decimal FolioWithDiscount(bool edit, Action<Form> apply, List<string> others)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the amount boxes read and write dollars
            User guest = User.New(Session.State.Token);
            guest.FirstName = "Dora";
            guest.LastName = "Rebate" + DateTime.Now.Ticks;
            Invoice invoice = Invoice.New(Session.State.Token);
            invoice.PrimaryContact = guest.Save();
            invoice.CheckInDate = DateTime.Today.AddDays(20);
            invoice.CheckOutDate = DateTime.Today.AddDays(21);
            invoice = invoice.Save();
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());    // any form left open before is not this test's
            DialogResult result = DialogResult.None;
            try
            {
                using (var owner = new Form())
                    Drive(() => result = ReservationEdit.ShowReservationEdit(invoice, false, owner), form =>
                    {
                        if (!seen.Add(form)) return;
                        switch (form.GetType().Name)
                        {
                            case "ReservationEdit":
                                form.BeginInvoke((Action)(() =>
                                {
                                    object lines = Get(form, "_lineItems");
                                    Call(lines, "toolbarLineItems_AddExtraClick", null, EventArgs.Empty);
                                    Call(lines, "toolbarLineItems_AddDiscountClick", null, EventArgs.Empty);
                                    if (edit)
                                    {
                                        foreach (DataGridViewRow r in ((DataGridView)Get(lines, "gridLineItems")).Rows)
                                            r.Selected = ((LineItemDisplay)r.DataBoundItem).Type == LineItemDisplay.LineItemType.Discount;
                                        Call(lines, "toolbarLineItems_EditClick", null, EventArgs.Empty);
                                    }
                                    form.DialogResult = DialogResult.OK;
                                }));
                                break;
                            case "AddExtra":
                                form.BeginInvoke((Action)(() =>
                                {
                                    var extras = (DataGridView)Get(form, "gridExtras");
                                    extras.ClearSelection();
                                    extras.Rows.Cast<DataGridViewRow>().Single(r => ((ProductBase)r.DataBoundItem).Name == "General Extra").Selected = true;
                                    ((RadioButton)Get(form, "rbFixed")).Checked = true;
                                    ((TextBox)Get(form, "txtFixedPrice")).Text = "100";
                                    Click(form, "btnSave");
                                }));
                                break;
                            case "ApplyDiscount":
                                form.BeginInvoke(apply, form);
                                break;
                            case "WaitWindow":
                                break;
                            default:
                                others.Add(form.GetType().Name + ": " + (form.GetType().Name == "MessageBoxForm" ? Get(form, "msgbox_text") : form.Text));
                                form.Close();
                                break;
                        }
                    });
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(DialogResult.OK, result);
            return Convert.ToDecimal(_client.Sql("select sum(amount) from lineitems where invoiceid = " + invoice.ID.ToString(CultureInfo.InvariantCulture) + " and status = 'Active'"));
        }

        // A manual 10% discount on the extra of 100, then the discount's row edited from the folio to 20%
        [Fact]
        public void AnAppliedManualPercentDiscountIsEditedToAnotherValue()
        {
            var seen = new List<string>();
            decimal total = FolioWithDiscount(true, f =>
            {
                if (f.Text == "Edit discount")
                    seen.Add(((RadioButton)Get(f, "rbManualPercent")).Checked + " " + ((Control)Get(f, "grpBxDiscounts")).Enabled + " " + ((TextBox)Get(f, "txtManualPercent")).Text);
                ((RadioButton)Get(f, "rbManualPercent")).Checked = true;
                ((TextBox)Get(f, "txtManualPercent")).Text = f.Text == "Edit discount" ? "20" : "10";
                Click(f, "btnOk");
            }, seen);
            Assert.Equal(new[] { "True True 10" }, seen);
            Assert.Equal(80m, total);
        }

        // The dialog's list holds the discounts the PMS may apply: a coupon of 15 off, for every channel as the discount
        // form stores it, applied to the extra of 100 by its code
        [Fact]
        public void ACouponForEveryChannelIsAppliedByItsCode()
        {
            Discount coupon = Discount.New(Session.State.Token);
            coupon.Name = "Issue 20 coupon";
            coupon.Code = "I20" + DateTime.Now.Ticks;
            coupon.Status = Status.Active;
            coupon.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
            coupon.Amount.Value = 15;
            coupon.SalesTarget = SalesRestrictions.All;
            coupon.RevenueAccountID = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            coupon.Save();
            var others = new List<string>();
            decimal total = FolioWithDiscount(false, f =>
            {
                ((RadioButton)Get(f, "rbCouponDiscount")).Checked = true;
                ((TextBox)Get(f, "txtCouponCode")).Text = coupon.Code;
                Click(f, "btnOk");
                if (f.DialogResult != DialogResult.OK) Click(f, "btnCancel");
            }, others);
            Assert.Empty(others);
            Assert.Equal(85m, total);
        }
    }
}
