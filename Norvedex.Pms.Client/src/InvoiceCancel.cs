/*
 * Shows a modal dialog that confirms cancelling an invoice and lets the user pick the cancellation
 * fee: the property's default rule, a fixed amount, or a percentage of the invoice total.
 * ShowInvoiceCancel builds the form, assigns the invoice and only then calls AddBindings, because
 * the default fee is computed from that invoice's totals. Each radio, text box or spinner change
 * goes through UpdateCancelFee, which rewrites the fee line item's UnitPrice. Confirming cancels
 * the invoice with that line item and hands the returned invoice back through the ref parameter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class InvoiceCancel : PmsForm
    {
        private static readonly string LogContext =
            MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Cancellation-fee extra looked up in the constructor; AddBindings copies its ID, name,
        /// description and tax plan into the fee line item.
        /// </summary>
        private Extra _cancelFee;
        private Invoice _invoice;

        private LineItem _cancFeeLi;

        public InvoiceCancel()
        {
            InitializeComponent();
            LoadFormPositions("InvoiceCancelPositions", Session.UserSettings);

            // The lookup runs only at run time, not when the form is hosted by the designer.
            if (!IsReallyDesignMode)
            {
                _cancelFee =
                    Extra.Get(SpecialEntities.CancellationFeeExtra.Get(Session.State.Token).Value);
            }
        }

        private void AddBindings()
        {
            // Each override input is enabled only while its own radio button is checked.
            txtFixed.DataBindings.Add("Enabled", rbFixed, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);
            updnPercent.DataBindings.Add("Enabled", rbPercent, "Checked", false,
                DataSourceUpdateMode.OnPropertyChanged);

            _cancFeeLi = LineItem.New(Session.State.Token);
            _cancFeeLi.Type = LineItem.LineItemType.Extra;
            _cancFeeLi.ProductID = _cancelFee.ID;
            _cancFeeLi.Name = _cancelFee.Name;
            _cancFeeLi.Description = _cancelFee.Description;
            _cancFeeLi.TaxBreakdown = TaxBreakdown.New(_cancelFee.TaxPlan, DateTime.Now, false);

            // Formatting is turned on so Total_Format runs and replaces the label's placeholder
            // text.
            var binding = lblTotal.DataBindings.Add("Text", _cancFeeLi, "Amount", true,
                DataSourceUpdateMode.OnPropertyChanged);
            binding.Format += Total_Format;

            SetDefault();
        }

        private void Total_Format(object sender, ConvertEventArgs e)
        {
            // Shows the amount as currency, e.g. 25 becomes "Total cancellation fee: $25.00" under
            // a US culture.
            e.Value = String.Format("Total cancellation fee: {0}", ((Decimal)e.Value).ToString("C2"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _invoice = _invoice.Cancel(_cancFeeLi);
            DialogResult = DialogResult.OK;
        }

        private void txtFixed_Validating(object sender, CancelEventArgs e)
        {
            ValidateDecimalText(sender, e);
        }

        /// <summary>
        /// Every radio button's CheckedChanged is wired here, so it also fires for the one being
        /// unchecked; the chain reads whichever is now checked.
        /// </summary>
        private void UpdateCancelFee(object sender, EventArgs e)
        {
            if (rbDefault.Checked)
            {
                SetDefault();
            }
            else if (rbFixed.Checked)
            {
                SetFixed(Str.ToDecimal(txtFixed.Text));
            }
            else if (rbPercent.Checked)
            {
                // The spinner holds a whole percent, so 15 becomes 0.15, and an invoice total of
                // 200 gives a fee of 30.
                SetAfterTax(updnPercent.Value / 100);
            }
        }

        private void SetDefault()
        {
            switch (Session.State.Property.CancelFeeType)
            {
                case CancelFeeTypeOption.None:
                    _cancFeeLi.UnitPrice = 0;
                    break;
                case CancelFeeTypeOption.Fixed:
                    // The default fixed fee is capped at the invoice total: a fee of 50 on a 30
                    // invoice gives 30.
                    decimal amount = Session.State.Property.CancelFeeFixed >
                        _invoice.TotalAmountWithoutMarkup
                        ? _invoice.TotalAmountWithoutMarkup
                        : Session.State.Property.CancelFeeFixed;
                    SetFixed(amount);
                    break;
                case CancelFeeTypeOption.PercentBeforeTax:
                    SetBeforeTax(Session.State.Property.CancelFeePercent);
                    break;
                case CancelFeeTypeOption.PercentAfterTax:
                    SetAfterTax(Session.State.Property.CancelFeePercent);
                    break;
            }
        }

        private void SetFixed(decimal amount)
        {
            _cancFeeLi.UnitPrice = amount;
        }

        private void SetAfterTax(decimal amount)
        {
            _cancFeeLi.UnitPrice = _invoice.TotalAmountWithoutMarkup * amount;
        }

        private void SetBeforeTax(decimal amount)
        {
            _cancFeeLi.UnitPrice = _invoice.TotalAmountBeforeTaxAndMarkup * amount;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Dispose call is in DSS event")]
        public static DialogResult ShowInvoiceCancel(ref Invoice invoice, Control owner)
        {
            DialogResult result = DialogResult.Abort;
            owner.Cursor = Cursors.WaitCursor;

            using (var dialog = new InvoiceCancel())
            {
                dialog._invoice = invoice;
                dialog.AddBindings();
                result = dialog.ShowDialog(owner);

                // After OK this holds the invoice returned by Cancel; if the dialog was dismissed
                // another way, it is still the invoice that was passed in.
                invoice = dialog._invoice;
            }

            owner.Cursor = Cursors.Default;

            return result;
        }
    }
}
