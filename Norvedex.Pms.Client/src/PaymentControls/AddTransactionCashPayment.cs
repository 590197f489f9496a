/*
 * Dialog that records a cash payment, or a cash refund, on the selected guest's cash account.
 * AddBindings must run before the dialog is used: it sets the amount to the amount due and sets
 * the date. The date is the transaction's insert date when editing and the current time when
 * creating. BtnOkClick checks the guest and the amount, then updates or creates the transaction.
 * On any failure the dialog stays open, and the cursor is always reset.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    public partial class AddTransactionCashPayment : AddTransactionBaseForm
    {
		public AddTransactionCashPayment() 
		{
			InitializeComponent();
		}

		
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType,
            UserCollectionROLite autoCompleteUsers, TransactionManager transManager,
            Transaction transaction, Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);

            this.selectGuestControl.Text = "Assign Payment To";
            
            txtAmount.Amount = this.GetAmountDue();

			if (actionType == TransactionActionType.Edit)
            {
                this.SetTransactionDate(dateTransaction, transaction.InsertDate);
			}
			else if (actionType == TransactionActionType.Create)
            {
                this.SetTransactionDate(dateTransaction, DateTime.Now);
			}

			// Only the button caption changes here; the refund sign and type are applied in
			// BtnOkClick.
			if (requestType == TransactionRequestType.RefundCash)
			{
                btnPayFull.Text = "Refund in full";
			}
        }
#region Event Handlers

		private void BtnOkClick(object sender, System.EventArgs e)
		{
			if (ValidateSelectedUser() == false)
			{
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
			}
		
            decimal amount;
			// The amount is read as text; "N" strings such as "1,234.50" set by BtnPayFullClick
			// parse back because the default parse accepts group separators.
			if (!decimal.TryParse(txtAmount.Amount, out amount))
			{
				ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
			}

			Transaction.TransactionType transType = Transaction.TransactionType.Payment;
			// Refunds are stored as negative amounts; for example 25 becomes -25 with type Refund.
			if (_requestType == TransactionRequestType.RefundCash)
			{
                transType = Transaction.TransactionType.Refund;
                amount *= -1;
			}

			// The selected guest's cash account is always used, and it carries the guest's name.
			_accountUsed = _selectedUser.CashAccount;
			_accountUsed.NameOnAccount = _selectedUser.FullNameFirstFirst;


			if (_actionType == TransactionActionType.Edit)
			{
                // Editing passes the signed amount and the date but not transType.
                if (!UpdateExistingTransaction(_accountUsed, amount, false, GetTransactionDate()))
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return;
                }
			}
			else if (_actionType == TransactionActionType.Create)
			{
                string errMessage;
                if (!CreateAndPersistNewTransaction(false, amount, transType, GetTransactionDate(), null, null, out errMessage, null, false, false, true, false))
				{
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return;
				}
			}

            Cursor.Current = System.Windows.Forms.Cursors.Default;

            this.DialogResult = System.Windows.Forms.DialogResult.OK; 
			this.Close();	
		}

		private void BtnPayFullClick(object sender, EventArgs e)
		{
			// For a refund the field is filled with the invoice's total payments.
			if (_requestType == TransactionRequestType.RefundCash)
			{
                txtAmount.Amount = Invoice.GetTotalPayments().ToString("N");
			}
			else
			{
                decimal transactionAmount = new decimal(0);
				// When editing, this transaction's own amount is added to the amount due. For
				// example, 40 due plus an edited payment of 60 gives "100.00".
				if (_actionType == TransactionActionType.Edit)
				{
                    transactionAmount = _transaction.Amount;
				}
                txtAmount.Amount = (Invoice.GetAmountDue() + transactionAmount).ToString("N");
			}
		}

#endregion
    }
}
