using System;
using System.Globalization;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds a gratuity to a reservation, or changes the one it has: a line item of the system's
    /// Gratuity extra, charged to the primary guest, for an amount typed in or worked out as a
    /// percentage of the room charges before tax. The line item goes into the invoice on OK; the
    /// caller saves the invoice.
    /// </summary>
    public class AddGratuity : PmsForm
    {
        private readonly Invoice _invoice;
        private readonly LineItem _lineItem;
        private readonly XTextBox txtAmount, txtPercent;

        private AddGratuity(Invoice invoice, LineItem lineItem)
        {
            _invoice = invoice;
            _lineItem = lineItem;
            DialogLayout layout = new DialogLayout(this, lineItem == null ? "Add Gratuity" : "Edit Gratuity", btnOK_Click);
            txtPercent = layout.AddText("Percent of room charges:", "");
            txtAmount = layout.AddText("Amount:", lineItem == null ? "" : lineItem.UnitPrice.ToString("0.00"));
            txtAmount.Validating += ValidateDecimalText;
            layout.Add(null, new XLabel { AutoSize = true, Text = "Room charges before tax: " + invoice.TotalRoomChargesBeforeTax.ToString("c") });
            txtPercent.TextChanged += delegate
            {
                decimal percent;
                if (decimal.TryParse(txtPercent.Text.Trim().TrimEnd('%'), out percent))
                    txtAmount.Text = Math.Round(invoice.TotalRoomChargesBeforeTax * percent / 100, 2).ToString("0.00");
            };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal amount;
            double? gratuityId = SpecialEntities.GratuityExtra.Get(Session.State.Token);
            if (CheckForError(!decimal.TryParse(txtAmount.Text.Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out amount) || amount <= 0, Messages.InvalidMoney)
                || CheckForError(gratuityId == null, "The Gratuity extra is missing from this database."))
                return;
            Extra gratuity = Extra.Get(gratuityId.Value);
            LineItem li = _lineItem ?? _invoice.ExtrasContainer.LineItems.AddNew(Session.State.Token);
            if (_lineItem == null)
            {
                li.Type = LineItem.LineItemType.Extra;
                li.InvoiceID = _invoice.ID;
                li.Date = DateTime.Today;
                li.ProductID = gratuity.ID;
                li.AssignedToUserID = _invoice.PrimaryContactID;
                li.Quantity = 1;
                li.Name = gratuity.Name;
                li.Description = gratuity.Name;
            }
            li.UnitPrice = amount;
            li.TaxBreakdown = TaxBreakdown.New(gratuity.TaxPlan, li.Date, _invoice.IsTaxExempt);
            Save(_invoice);
        }

        /// <summary>Adds (lineItem null) or changes the reservation's gratuity.</summary>
        public static DialogResult ShowDialog(Control owner, Invoice invoice, LineItem lineItem)
        {
            using (AddGratuity form = new AddGratuity(invoice, lineItem))
            {
                return form.ShowDialog(owner);
            }
        }
    }
}
