/*
 * Captures a card payment that was already authorized, through a modal dialog. ShowCaptureDialog
 * builds the form and calls AddBindings, which stores the transaction, manager and invoice and
 * fills the labels and the editable amount. The OK handler then uses those stored values: it
 * checks the amount, picks a gateway, creates a payment linked to the authorization and commits it
 * against the invoice. If creating or committing the payment reports an error, the dialog stays
 * open so the user can retry or cancel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    internal partial class TransactionCaptureDialog : PmsForm
    {
        /// <summary>
        /// Set only by AddBindings; btnOk_Click relies on all three being assigned first.
        /// </summary>
        private TransactionManager _transManager;

        private Transaction  _transaction;
        private Invoice _invoice;

        public TransactionCaptureDialog()
        {
            InitializeComponent();
        }

        public void AddBindings(Transaction transaction, TransactionManager transManager, Invoice invoice)
        {
            _transaction = transaction;
            _transManager = transManager;
            _invoice = invoice;

            lblAuthorizationAmount.Text = transaction.Amount.ToString("c");  

            // The "N" format adds group separators, for example 1234.5 becomes "1,234.50" in
            // en-US; decimal.TryParse in btnOk_Click accepts these separators.
            txtCaptureAmount.Amount = transaction.Amount.ToString("N"); 

            lblCreditCardTransactionId.Text = transaction.CreditCardTransactionId;
            lblName.Text = transaction.PaymentAccount.NameOnAccount;

            // Casts the account to CreditCardAccount and reads ExpirationDate.Value. If either
            // fails, the exception reaches the catch in ShowCaptureDialog. Shows the month and
            // two-digit year with a backslash between them.
            lblCardDetails.Text = ((CreditCardAccount)transaction.PaymentAccount).CardType + " " + transaction.PaymentAccount.DisplayAccountNumber + " Exp "
                    + transaction.PaymentAccount.ExpirationDate.Value.ToString("MM") + "\\" + transaction.PaymentAccount.ExpirationDate.Value.ToString("yy");

        }

        static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public static DialogResult ShowCaptureDialog(Control owner, Transaction transaction, TransactionManager transManager, Invoice invoice)
        {
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                // Stays Abort when building, binding or showing the form throws.
                var result = DialogResult.Abort;

                try
                {
                    var form = new TransactionCaptureDialog();

                    form.AddBindings(transaction, transManager, invoice);

                    result = form.ShowDialog(owner);
                }
                catch (Exception ex)
                {
                    Log.Warn("Failure to capture authorized transaction", ex);
                    Norvedex.Pms.UI.Win.PmsForm.ShowMessage(owner, "Unable to capture this authorized transaction.");
                }

                return result;
            }
        }

        private void TransactionError(string error)
        {
            MessageBox.Show(this, error,
                           Messages.ErrorProcessingPayment, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            decimal amount = 0;

            // Unparseable or non-positive input leaves the dialog open with a validation message.
            if(!decimal.TryParse(txtCaptureAmount.Amount, out amount) || amount <= 0)
            {
                base.ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = Cursors.Default;
                return;
            }

            // Copies the company's card encryption key onto the account before the gateway call.
            _transaction.PaymentAccount.EncryptionKey = Session.State.Company.CreditCardEncryptionKey;

            string error;

            var authorizedAmount = _transaction.Amount.ToString("C2");

            // An amount above the authorization needs confirmation. For example, if 50.00 was
            // authorized and 60 is entered, the user is prompted. Yes raises the stored amount; No
            // returns and leaves the dialog open.
            if (amount > _transaction.Amount)
            {
                if (DialogResult.Yes == base.ShowDefaultYesNoWarning("Warning: Authorization Amount Exceeded", "You only authorized " + authorizedAmount + ". Do you want to  Capture " + amount.ToString("C2") + " instead?"))
                {
                    _transaction.Amount = amount;
                }
                else
                {
                    return;
                }
            }
            
            var cardmodel = (CreditCardAccount)_transaction.PaymentAccount;

            CommerceGateway gateway;

            // IntuitGateway is used only when Hapi usage is below Throughout and the card is not a
            // Hapi card; otherwise HapiCommerceGateway is used.
            if (Session.State.Accounting.HapiUsage < HapiUsage.Throughout && !cardmodel.IsHapi)
            {
                gateway = new IntuitGateway();
            }
            else
            {
                gateway = new HapiCommerceGateway(Session.State);
            }
            
            // Passes the authorization's card transaction id and the original transaction ID as
            // text, which links the capture to its authorization.
            var creditTrans = _transManager.CreateTransaction(_transaction.PaymentAccount, Transaction.TransactionType.Payment, 
                amount, gateway, "", DateTime.Now, out error, _transaction.CreditCardTransactionId, _transaction.ID.ToString(),null, false, false);

            if (!string.IsNullOrEmpty(error))
            {
                // Discards the transaction returned by the failed call before reporting the error.
                _transManager.DeleteTransaction(creditTrans);
                TransactionError(error);
                Cursor.Current = Cursors.Default;
                return;
            }
            
            _transManager.CommitTransactions(out error, _invoice);

            if (!string.IsNullOrEmpty(error))
            {
                TransactionError(error);
                Cursor.Current = Cursors.Default;
                return;
            }

            Cursor.Current = Cursors.Default;

            // ShowCaptureDialog returns this OK result from ShowDialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

    }
}
