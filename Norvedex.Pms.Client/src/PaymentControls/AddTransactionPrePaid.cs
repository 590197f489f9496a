/*
 * A dialog that records a new transaction, or edits an existing one, against a pre-paid account.
 * AddBindings prefills the amount with the amount due. In Edit mode it also loads the
 * transaction's account and date; in Create mode it clears the account labels. BtnSearchClick
 * stores the chosen account in the shared _accountUsed field, BindAccount displays that field, and
 * BtnOkClick validates it and commits. BtnOkClick checks the user, a positive amount, a chosen
 * account and, for payments only, the balance, then either updates the transaction and the account
 * balance or creates a new transaction.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls {
    public partial class AddTransactionPrePaid : AddTransactionBaseForm {
        #region Constructor
        public AddTransactionPrePaid() {
            InitializeComponent();
        }
        #endregion

        #region AddTransactionBaseForm Overridden Methods


        /// <summary>
        /// Overridden to set the account label properties, set the transaction date properties, and set the payment amount properties.
        /// </summary>
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers, TransactionManager transManager, Transaction transaction, Business.Invoice invoice) {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";
            txtAmount.Amount = GetAmountDue();

            if (actionType == TransactionActionType.Edit) {
                // BindAccount casts this account to PrePaidAccount, so an edited transaction must
                // carry a pre-paid account.
                _accountUsed = _transaction.PaymentAccount;
                SetTransactionDate(dateTransaction, transaction.InsertDate);
                BindAccount();
            }
            else if (actionType == TransactionActionType.Create) {
                SetTransactionDate(dateTransaction, DateTime.Now);
                // Blanks the designer's bracketed placeholder text so nothing shows until an
                // account is chosen; an action type that is neither Edit nor Create keeps the
                // placeholders.
                lblAccountOwner.Text = "";
                lblAccountName.Text = "";
                lblAccountNumber.Text = "";
                lblAccountBalance.Text = "";
                lblAccountBalance.Text = "";
            }
        }

        /// <summary>
        /// Shows the owner, name, number and balance of the selected pre-paid account.
        /// </summary>
        private void BindAccount() {
            // Requires _accountUsed to be a non-null PrePaidAccount; otherwise the cast or the
            // first property read throws.
            PrePaidAccount ppa = (PrePaidAccount)_accountUsed;

            lblAccountOwner.Text = ppa.NameOnAccount;
            lblAccountName.Text = ppa.Name;
            lblAccountNumber.Text = ppa.AccountNumber;
            // "C2" formats the balance as currency with two decimals in the current culture, e.g.
            // 12.5 becomes $12.50 under en-US.
            lblAccountBalance.Text = ppa.Balance.ToString("C2");
        }
        #endregion

        #region Control Events
        private void BtnOkClick(object sender, EventArgs e) {
            // Every early return below resets the cursor, so the wait cursor never stays on after
            // a failed check.
            Cursor.Current = Cursors.WaitCursor;
            //make sure we have a selected user
            if (!ValidateSelectedUser()) {
                Cursor.Current = Cursors.Default;
                return;
            }
            //parse the amount
            decimal _amount;
            // Text that does not parse, and any value of zero or less, is rejected, e.g. "abc",
            // "0" and "-5" all fail here.
            if (!decimal.TryParse(txtAmount.Amount, out _amount) || _amount <= 0) {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = Cursors.Default;
                return;
            }
            if (_accountUsed == null) {
                this.ShowFormValidationError("You must have a valid Pre-Paid account selected");
                Cursor.Current = Cursors.Default;
                return;
            }
            //validate our amount and account
            PrePaidAccount prePaid = (PrePaidAccount)_accountUsed;
            // The balance limit applies only to payments; a refund may exceed the balance, e.g. a
            // 20.00 refund to an account holding 0.00 passes.
            if (_requestType == TransactionRequestType.PaymentPrePaid && prePaid.Balance < _amount) {
                ShowFormValidationError("This payment exceeds the balance of the selected Pre-Paid account");
                Cursor.Current = Cursors.Default;
                return;
            }
            //handle refunds
            Transaction.TransactionType _transactionType = Transaction.TransactionType.Payment;
            if (_requestType == TransactionRequestType.RefundPrePaid) {
                _transactionType = Transaction.TransactionType.Refund;
                // A refund is carried as a negative amount, e.g. 20 becomes -20; the Refund type
                // is used only on the create path.
                _amount = -_amount;
            }
            if (_actionType == TransactionActionType.Edit) {//if we are editing
                //preserve the old amount
                decimal _oldAmount = _transaction.Amount;
                _transaction.InsertDate = GetTransactionDate();
                if (!UpdateExistingTransaction(_accountUsed, _amount, false, GetTransactionDate()))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
                // Reached only when the transaction update succeeded, so a failed update leaves
                // the account balance untouched.
                prePaid.BeginEdit();
                prePaid.ManualAdjustBalanceForTransaction(_oldAmount, _amount);
                prePaid.ApplyEdit();
                prePaid.SuppressMarkAsChild();
                prePaid.Save();
            }
            else if (_actionType == TransactionActionType.Create) {//if we are adding
                string _message;
                // On failure the dialog stays open; the returned message is not used here.
                if (!CreateAndPersistNewTransaction(false, _amount, _transactionType, GetTransactionDate(),
                                                    null, null, out _message, null, false, false, true, false)) {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            Cursor.Current = Cursors.Default;
            // Only the success path sets OK, so callers see OK only after a commit.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens up a modal form of the pre-paid accounts for selection.  We do not check balances currently because we could
        /// be refunding a balance of 0 for instance.
        /// </summary>
        private void BtnSearchClick(object sender, EventArgs e) {
            PrePaidAccount _fromAccount = _accountUsed as PrePaidAccount;
            //show all pre-paid accounts
            PaymentAccountCollection.Criteria _searchCriteria = new PaymentAccountCollection.Criteria();
            _searchCriteria.AccountType = PaymentAccountBase.PaymentAccountType.PrePaid;
            _searchCriteria.OnlyPositiveBalance = false; //do not check the balance
            PaymentAccountCollection _searchResults = PaymentAccountCollection.Get(_searchCriteria);

            // The out argument replaces the earlier value; a null result means nothing was picked
            // and the current account is kept.
            PaymentAccountList.ShowList(null, _searchResults, this, out _fromAccount);

            if (_fromAccount != null) {
                _accountUsed = _fromAccount;
                _accountUsed.ApplyEdit();
                _accountUsed.SuppressMarkAsChild(); // the commit saves the account's balance on its own
                BindAccount();
            }
        }
        #endregion
    }
}
