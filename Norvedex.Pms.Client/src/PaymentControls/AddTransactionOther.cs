/*
 * Builds its date, amount, "pay in full" and description controls in code. On OK it checks the
 * guest, the amount and the description, then stores the description in an OtherAccount of the
 * guest and saves it. After that it updates the existing transaction or creates a new one without
 * gateway processing. Refunds are recorded with the amount negated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Dialog for recording a payment or refund made some other way (bank transfer, voucher …),
    /// described in words. The description is kept in an OtherAccount of the guest, saved before
    /// the transaction is created or updated; nothing is charged.
    /// </summary>
    public class AddTransactionOther : AddTransactionBaseForm
    {
        /// <summary>
        /// Holds the amount as text, which BtnOkClick and BtnPayFullClick read and write.
        /// </summary>
        private readonly XCurrencyMaskTextBox txtAmount;
        private readonly XDateTimePicker dateTransaction;
        private readonly TextBox txtDescription;
        private readonly XButton btnPayFull;

        public AddTransactionOther()
        {
            Text = "Other";
            // The date group goes in the upper panel, and the amount and description go in the
            // body.
            GroupBox grpDate = new GroupBox { Text = "Payment Date", Dock = DockStyle.Fill };
            dateTransaction = new XDateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(127, 22), Size = new Size(159, 21) };
            grpDate.Controls.Add(new Label { Text = "Record on this date:", AutoSize = true, Location = new Point(18, 26) });
            grpDate.Controls.Add(dateTransaction);
            pnlTopTwo.Height = 65;
            pnlTopTwo.Controls.Add(grpDate);

            GroupBox grpPayment = new GroupBox { Text = "Enter Payment Information", Dock = DockStyle.Fill };
            txtAmount = new XCurrencyMaskTextBox { Location = new Point(127, 23), Size = new Size(113, 20) };
            btnPayFull = new XButton { Text = "Pay In Full", Location = new Point(246, 21), Size = new Size(94, 23) };
            btnPayFull.Click += BtnPayFullClick;
            txtDescription = new TextBox { Location = new Point(127, 50), Size = new Size(300, 20) };
            grpPayment.Controls.Add(new Label { Text = "Amount:", AutoSize = true, Location = new Point(18, 26) });
            grpPayment.Controls.Add(txtAmount);
            grpPayment.Controls.Add(btnPayFull);
            grpPayment.Controls.Add(new Label { Text = "Paid by:", AutoSize = true, Location = new Point(18, 54) });
            grpPayment.Controls.Add(txtDescription);
            pnlBody.Controls.Add(grpPayment);
            btnOk.Click += BtnOkClick;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            AutoScaleDimensions = new SizeF(6F, 13F);
        }

        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers,
            TransactionManager transManager, Transaction transaction, Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";
            // The amount due is the default for both new and edited transactions.
            txtAmount.Amount = GetAmountDue();
            // An edit reuses the transaction's account, so its name fills the description and the
            // original insert date becomes the date.
            if (actionType == TransactionActionType.Edit)
            {
                _accountUsed = _transaction.PaymentAccount;
                txtDescription.Text = _accountUsed.Name;
                SetTransactionDate(dateTransaction, transaction.InsertDate);
            }
            else
            {
                SetTransactionDate(dateTransaction, DateTime.Now);
            }
            // Only the label changes here. BtnPayFullClick picks the refund amount from the
            // request type.
            if (requestType == TransactionRequestType.RefundOther)
                btnPayFull.Text = "Refund in full";
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            decimal amount;
            if (!ValidateSelectedUser())
                return;
            // The amount only has to parse as a decimal here.
            if (!decimal.TryParse(txtAmount.Amount, out amount))
            {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                return;
            }
            if (txtDescription.Text.Trim().Length == 0)
            {
                ShowFormValidationError("Please enter how the payment was made.");
                return;
            }

            // A new account is made only when none exists yet. After the Save below, a second OK
            // reuses the saved account instead of creating another.
            if (_accountUsed == null)
                _accountUsed = OtherAccount.New(Session.State.Token, _selectedUser, txtDescription.Text.Trim());
            // The name is written every time, so changing the description of an edited payment
            // renames its existing account.
            _accountUsed.Name = txtDescription.Text.Trim();
            _accountUsed.NameOnAccount = _selectedUser.FullNameFirstFirst;
            _accountUsed.ReferenceID = _selectedUser.ID;
            _accountUsed.ApplyEdit();
            _accountUsed.SuppressMarkAsChild();
            // Save returns the saved object, and that object replaces the field used for the
            // transaction.
            _accountUsed = (PaymentAccountBase)_accountUsed.Save();

            Transaction.TransactionType type = Transaction.TransactionType.Payment;
            // A refund becomes a Refund with a negative amount, so an entry of 50 is recorded as
            // -50.
            if (_requestType == TransactionRequestType.RefundOther)
            {
                type = Transaction.TransactionType.Refund;
                amount *= -1;
            }

            string error;
            // Both paths pass the chosen date, and neither treats the card as present. A new
            // transaction is created with processing off, so nothing is charged.
            if (_actionType == TransactionActionType.Edit
                ? !UpdateExistingTransaction(_accountUsed, amount, false, GetTransactionDate())
                : !CreateAndPersistNewTransaction(false, amount, type, GetTransactionDate(), null, null, out error, null, false, false, true, false))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnPayFullClick(object sender, EventArgs e)
        {
            // For a refund, "in full" means everything paid on the invoice so far.
            if (_requestType == TransactionRequestType.RefundOther)
            {
                txtAmount.Amount = Invoice.GetTotalPayments().ToString("N");
                return;
            }
            // When editing, this payment's own amount is already counted as paid, so it is added
            // back. For example, 40 still due while editing a 60 payment fills in 100.00.
            decimal current = _actionType == TransactionActionType.Edit ? _transaction.Amount : 0;
            txtAmount.Amount = (Invoice.GetAmountDue() + current).ToString("N");
        }
    }
}
