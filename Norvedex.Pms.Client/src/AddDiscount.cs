/*
 * ShowDialog opens an edit session on the discount with BeginEdit before the form reads it, runs
 * the form modally, and then either applies and saves the edit on OK or calls CancelEdit. The
 * constructor copies the discount's values into DialogLayout controls; btnOK_Click validates the
 * amount, writes the amount fields and warns if a used discount's amount changed, then writes the
 * remaining fields and checks CanbeSaved before Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds or edits a discount (a coupon or an automatic discount): name, code, status, the amount
    /// (fixed, percent of the stay, its rooms or its extras, or free nights), tax handling, whether
    /// it is for online bookings only and its revenue account. The restrictions and blackouts the
    /// discount has are kept. The discount is checked (CanbeSaved) and saved on OK.
    /// </summary>
    public class AddDiscount : PmsForm
    {
        /// <summary>
        /// Shown first in the account list and selected when no account in the portal's list has
        /// the discount's ID; it is not a RevenueAccount, so btnOK_Click turns it into a null
        /// RevenueAccountID.
        /// </summary>
        private const string NoAccount = "(none)";
        private static readonly object[] AmountTypes = { DiscountAmount.DiscountsType.Fixed, DiscountAmount.DiscountsType.Percent, DiscountAmount.DiscountsType.FreeNights };
        /// <summary>
        /// Listed whatever the amount kind; the choice is only enabled for Percent but is written
        /// back in every case.
        /// </summary>
        private static readonly object[] PercentTypes = { DiscountAmount.PercentOf.Entire, DiscountAmount.PercentOf.Rooms, DiscountAmount.PercentOf.Extras };

        private readonly Discount _discount;
        private readonly XTextBox txtName, txtCode, txtAmount, txtDescription;
        private readonly XComboBox ddlType, ddlAmountType, ddlPercentOf, ddlAccount;
        private readonly XCheckBox chkActive, chkAfterTax, chkOnline;

        private AddDiscount(Discount discount, bool isNew)
        {
            _discount = discount;
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isNew, "Discount", discount.Name), btnOK_Click);
            txtName = layout.AddText("Name:", discount.Name);
            txtCode = layout.AddText("Code:", discount.Code);
            // The list is read back by index in btnOK_Click, index 1 as AutoDiscount and anything
            // else as Coupon, so these two strings must keep their order.
            ddlType = layout.AddList("Type:", new object[] { "Coupon", "Automatic discount" }, discount.TypeOfDiscount == ProductBaseType.AutoDiscount ? "Automatic discount" : "Coupon");
            chkActive = layout.Add(null, new XCheckBox { Text = "Active", AutoSize = true, Checked = isNew || discount.Status == Status.Active });
            // A discount of another kind (a free extra or package) keeps its kind.
            List<object> amountTypes = new List<object>(AmountTypes);
            if (!amountTypes.Contains(discount.Amount.DiscountType)) amountTypes.Add(discount.Amount.DiscountType);
            ddlAmountType = layout.AddList("Discount:", amountTypes.ToArray(), discount.Amount.DiscountType);
            // A null amount shows empty; 0.## drops trailing zeros, so 12.50 shows as 12.5 and
            // 10.00 as 10.
            txtAmount = layout.AddText("Amount:", discount.Amount.Value == null ? "" : discount.Amount.Value.Value.ToString("0.##"));
            ddlPercentOf = layout.AddList("Percent off:", PercentTypes, discount.Amount.TypeOfPercent);
            ddlAmountType.SelectedIndexChanged += delegate { ddlPercentOf.Enabled = Equals(ddlAmountType.SelectedItem, DiscountAmount.DiscountsType.Percent); };
            // The handler above only follows later changes, so the starting state is set here from
            // the selection AddList made.
            ddlPercentOf.Enabled = Equals(ddlAmountType.SelectedItem, DiscountAmount.DiscountsType.Percent);
            chkAfterTax = layout.Add(null, new XCheckBox { Text = "Apply after tax", AutoSize = true, Checked = discount.AfterTax });
            chkOnline = layout.Add(null, new XCheckBox { Text = "Online reservations only", AutoSize = true, Checked = discount.SalesTarget == SalesRestrictions.Online });

            List<object> accounts = new List<object> { NoAccount };
            object selected = NoAccount;
            foreach (RevenueAccount account in RevenueAccountCollection.Get(Session.State.Token.PortalAccountId))
            {
                accounts.Add(account);
                // Matching by ID selects the instance held in this list, which SelectedItem then
                // finds.
                if (discount.RevenueAccountID == account.ID) selected = account;
            }
            ddlAccount = layout.AddList(Messages.RevenueAccount + ":", accounts.ToArray(), null);
            // The NoAccount string has no Name property, so it is shown as the text itself.
            ddlAccount.DisplayMember = "Name";
            ddlAccount.SelectedItem = selected;
            txtDescription = layout.Add("Description:", new XTextBox { Multiline = true, Height = 48, Text = discount.Description ?? "" });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal amount;
            // Parsing uses the current culture's currency style, so in en-US "$1,250.00" gives
            // 1250; the amount must be above zero for every amount kind, free nights included.
            if (CheckForError(!decimal.TryParse(txtAmount.Text.Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out amount) || amount <= 0, Messages.InvalidMoney))
                return;
            DiscountAmount.DiscountsType amountType = (DiscountAmount.DiscountsType)ddlAmountType.SelectedItem;
            DiscountAmount.PercentOf percentOf = (DiscountAmount.PercentOf)ddlPercentOf.SelectedItem;
            // Only real changes touch the amount, so an unchanged amount raises no warning below.
            if (_discount.Amount.DiscountType != amountType) _discount.Amount.DiscountType = amountType;
            if (_discount.Amount.TypeOfPercent != percentOf) _discount.Amount.TypeOfPercent = percentOf;
            if (_discount.Amount.Value != amount) _discount.Amount.Value = amount;
            if (_discount.Uses > 0 && _discount.HasAmountChanged
                && ShowDefaultNoYesWarning("Edit " + _discount.Name, "This discount has already been applied to " + _discount.Uses
                    + " reservations, and changing its amount alters those invoices. We suggest you copy the discount and change the copy instead." + Environment.NewLine
                    + "Would you still like to change this discount?") != DialogResult.Yes)
            {
                // Declining resets HasAmountChanged and keeps the dialog open through
                // DialogResult.None; the new amount values stay on the discount until the user
                // tries again or the edit is cancelled.
                _discount.HasAmountChanged = false;
                DialogResult = DialogResult.None;
                return;
            }
            _discount.Name = txtName.Text.Trim();
            _discount.Code = txtCode.Text.Trim();
            _discount.TypeOfDiscount = ddlType.SelectedIndex == 1 ? ProductBaseType.AutoDiscount : ProductBaseType.Coupon;
            _discount.Status = chkActive.Checked ? Status.Active : Status.Inactive;
            _discount.AfterTax = chkAfterTax.Checked;
            _discount.SalesTarget = chkOnline.Checked ? SalesRestrictions.Online : SalesRestrictions.All;
            RevenueAccount account = ddlAccount.SelectedItem as RevenueAccount;
            // The cast lets the conditional hold either null or the account ID.
            _discount.RevenueAccountID = account == null ? (double?)null : account.ID;
            _discount.Description = txtDescription.Text;
            string error;
            // CanbeSaved runs after every field is written, so it judges the values as entered; on
            // failure its message is shown and Save is not reached.
            if (CheckForError(!_discount.CanbeSaved(out error), error.Trim()))
                return;
            Save(_discount);
        }

        /// <summary>Shows the discount; on OK it is saved. False from the caller's view when cancelled.</summary>
        public static DialogResult ShowDialog(Discount discount, bool isNew, Control owner)
        {
            discount.BeginEdit();
            DialogResult result;
            using (AddDiscount form = new AddDiscount(discount, isNew))
            {
                result = form.ShowDialog(owner);
            }
            // Any result but OK, such as Cancel or closing the window, ends the edit with
            // CancelEdit instead of saving.
            if (result == DialogResult.OK)
            {
                discount.ApplyEdit();
                discount.Save();
            }
            else
            {
                discount.CancelEdit();
            }
            return result;
        }
    }
}
