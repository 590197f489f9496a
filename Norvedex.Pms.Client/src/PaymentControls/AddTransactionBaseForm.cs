/*
 * Base dialog for adding, editing or refunding a single payment transaction on an invoice. The
 * static ShowTransaction picks a concrete subclass from the request type, calls AddBindings to
 * load settings, guests, balance and the title, then shows the form modally. Subclasses call
 * SetTransactionDate before GetTransactionDate, and call either CreateAndPersistNewTransaction or
 * UpdateExistingTransaction to save through the shared TransactionManager. GetAmountDue_Value
 * suggests an amount from the invoice balance, the deposit setting and the payments already made.
 * Group invoices get an extra check so a change cannot push the group funds balance below zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Container = Norvedex.Pms.Business.Container;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    ///     This is the base class for all PMS "one off" transaction forms.
    /// </summary>
    public partial class AddTransactionBaseForm : PmsForm, IPaymentForm
    {
        #region Fields 

        /// <summary>
        /// Property and accounting settings loaded in AddBindings; GetAmountDue_Value reads the
        /// DepositType entry from it, so AddBindings must run first.
        /// </summary>
        protected MetaAttributeCollection _settings;
        protected TransactionManager _transManager;
        /// <summary>
        ///     The current transaction.
        /// </summary>
        protected Transaction _transaction;
        protected UserCollectionROLite _autoCompleteUsers;
        protected Invoice _invoice;
        /// <summary>
        /// Stays null when the invoice has no assigned guests, and is passed to the guest selector
        /// as is.
        /// </summary>
        protected UserCollection _guestsOnRes;
        /// <summary>
        /// Set only by the guest-selected event; ValidateSelectedUser rejects the form while it is
        /// null.
        /// </summary>
        protected User _selectedUser;
        /// <summary>
        /// Passed as the payment account to CreateTransaction. This class reads it but never
        /// assigns it, so a subclass must set it before calling CreateAndPersistNewTransaction.
        /// </summary>
        protected PaymentAccountBase _accountUsed;
        protected TransactionRequestType _requestType;
        protected TransactionActionType _actionType;
        /// <summary>
        /// Full date and time given to SetTransactionDate; null until then. Used to keep the
        /// original time when the user leaves the day unchanged.
        /// </summary>
        private DateTime? _baseTransactionDate;
        private XDateTimePicker _transactionDatePicker;
        /// <summary>
        /// Handed to IntuitGateway when a processed charge does not use the Hapi gateway.
        /// </summary>
        private string _securityCode;
        #endregion // Fields 

        #region static 
        /// <summary>
        /// Resolves to the name of this base class even when a subclass logs, because the
        /// initializer runs in this class's static context.
        /// </summary>
        static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;
        #endregion // static


        #region IPaymentForm Members 
        /// <summary>
        /// IPaymentForm member; in this class its value is only read when an IntuitGateway is
        /// built.
        /// </summary>
        public string SecurityCode
        {
            get { return _securityCode; }
            set { _securityCode = value; }
        }
        #endregion // IPaymentForm Members 

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="AddTransactionBaseForm" /> class.
        /// </summary>
        public AddTransactionBaseForm()
        {
            // Builds the layout: three stacked top panels (the third holds the guest selector), a
            // filling body panel, and a bottom bar with notes, balance, OK and Cancel.
            InitializeComponent();
        }

        #endregion // Constructor

        #region AddBindings

        /// <summary>
        ///     Populates the form.
        /// </summary>
        /// <param name="requestType">Add or refund.</param>
        public virtual void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers
            , TransactionManager transManager, Transaction transaction, Invoice invoice)
        {
            // The buttons are placed from the form's width so they follow a resized subclass.
            // Cancel sits at width - 100 and OK 10 pixels to its left, however wide the scaled buttons are.
            this.btnCancel.Left = this.Width - 100;
            this.btnOk.Left = this.btnCancel.Left - this.btnOk.Width - 10;

            // Loaded for the session's token on every call, so reopening the form picks up changed
            // settings.
            _settings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token,
                                                                                          MetaCategory.PropertySettings,
                                                                                          MetaCategory.AccountingSettings));

            _requestType = requestType;
            _actionType = actionType;
            _transManager = transManager;
            _transaction = transaction;
            _autoCompleteUsers = autoCompleteUsers;
            _invoice = invoice;

            // Reset first so a second binding cannot keep guests from an earlier invoice.
            _guestsOnRes = null;
            List<double> guestIds = invoice.GetAllAssignedGuestIds();
            if (guestIds.Count > 0)
                _guestsOnRes = UserCollection.Get(guestIds);

            // This form is passed so the selector can raise GuestSelected back to
            // selectGuestControl_GuestSelected.
            selectGuestControl.AddBindings(this, _guestsOnRes, autoCompleteUsers);

            // The primary contact is preselected; in Edit mode the transaction's own account
            // holder replaces this choice below.
            if(invoice.PrimaryContact != null)
                selectGuestControl.SetSelectedGuest(invoice.PrimaryContact.ID);

            // The label shows the invoice's amount due in the current culture's currency format,
            // separate from the suggested amount GetAmountDue returns.
            lblBalanceAmount.Text = invoice.GetAmountDue().ToString("c");

            if (_actionType == TransactionActionType.Edit)
            {
                Text = "Edit " + Text;
                txtNotes.Text = _transaction.UserNotes;
                // ReferenceID of the payment account is used as the guest id, cast to double to
                // match the ids the selector holds.
                selectGuestControl.SetSelectedGuest((double)_transaction.PaymentAccount.ReferenceID);

                // stop the user from editing a transaction that has had a credit card charged
                if (!string.IsNullOrEmpty(transaction.CreditCardTransactionId))
                    LockForEdit();
            }
            else if (_actionType == TransactionActionType.Create)
            {
                // The title is built in pieces: with the designer's "AddTransaction", a cash
                // payment being created becomes "Add AddTransaction Payment".
                Text = "Add " + Text;
            }

            // Refund is detected by the request type's enum name containing "Refund", so
            // RefundCash, RefundCheck and the like all match, while CreditCardHold counts as a
            // payment.
            if (_requestType.ToString().IndexOf("Refund") > -1)
            {
                // Only an edited Void transaction gets " Void"; a refund request creating a new
                // transaction always gets " Refund".
                if (_actionType == TransactionActionType.Edit 
                    && _transaction.Type == Transaction.TransactionType.Void)
                    Text = Text + " Void";
                else
                    Text = Text + " Refund";
            }
            else
                Text = Text + " Payment";
        }

        #endregion // AddBindings

        #region SetTransactionDate

        /// <summary>
        /// Must be called before GetTransactionDate, which reads the stored picker with no null
        /// check.
        /// </summary>
        protected void SetTransactionDate(XDateTimePicker transactionDatePicker, DateTime date)
        {
            // The full value including time is kept so it can be restored if the user leaves the
            // day unchanged.
            _baseTransactionDate = date;
            _transactionDatePicker = transactionDatePicker;
            transactionDatePicker.Value = date;
        }

        /// <summary>
        /// Returns the picker's value, or the stored timestamp if the picker still shows the same
        /// day.
        /// </summary>
        protected DateTime GetTransactionDate()
        {
            if (_baseTransactionDate.HasValue)
            {
                // The picker's time part is ignored here; only the calendar day is compared.
                DateTime dateCompare = _transactionDatePicker.Value;
                if (dateCompare.Date == _baseTransactionDate.Value.Date)
                {
                    // Example: stored 14:35 on the 5th, picker still on the 5th, so the stored
                    // 14:35 is returned instead of the picker's time.
                    return _baseTransactionDate.Value;
                }
            }

            // A different day means the user changed it, so the picker's value wins.
            return _transactionDatePicker.Value;
        }

        #endregion // SetTransactionDate

        #region GetAmountDue

        /// <summary>
        ///     Gets the amount due.
        /// </summary>
        /// <returns>balance</returns>
        public virtual string GetAmountDue()
        {
            // A null suggestion becomes an empty string so the amount field starts blank.
            decimal? amountDue = GetAmountDue_Value();
            // "N" gives a grouped number with no currency symbol, e.g. 1234.5 becomes "1,234.50"
            // under an English culture.
            return amountDue.HasValue ? amountDue.Value.ToString("N") : "";
        }

        /// <summary>
        /// Returns null when no amount should be suggested; the rules depend on the action type,
        /// the request type and the invoice.
        /// </summary>
        public decimal? GetAmountDue_Value()
        {
            // Read up front but used only for a future reservation with no payment yet.
            string depositTypeMeta = _settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"].ToString();

            if (_actionType == TransactionActionType.Edit)
            {
                // Edits suggest the existing amount, made positive: a refund stored as -25
                // suggests 25.
                return Math.Abs(_transaction.Amount);
            }
            if (_actionType == TransactionActionType.Create)
            {
                // no suggested amount for group invoices or invoices without a check-in date
                if (_invoice.Type == Invoice.InvoiceType.Group || !_invoice.CheckInDate.HasValue
                    )
                {
                    // Group invoices and invoices with no check-in date get no suggestion.
                    return null;
                }

                // Invoice total without markup minus what the manager has already paid.
                decimal balanceDue = GetDecimalAmountDue();

                if (_requestType.ToString().IndexOf("Refund") > -1)
                {
                    // Only an overpaid invoice suggests a refund: balance -40 suggests 40, and a
                    // zero or positive balance falls through to null.
                    if (balanceDue < 0)
                        return Math.Abs(balanceDue);
                }
                else
                {
                    
                    // Loaded from the data store on every payment suggestion, before the branch
                    // that may use it.
                    TransactionCollection transactions = TransactionCollection.Get(_invoice.ID, EntityTypeMap.GetTableNameByEntityType(typeof(Invoice)));

                    // if its a future reservation with an open balance and no payment yet,
                    // then it will charge the deposit amount
                    if (balanceDue > 0 && _invoice.CheckInDate > DateTime.Now)
                    {
                        // Starts true and is set to false once any transaction of type Payment is
                        // found; true means the deposit rules apply.
                        bool hasAPayment = true;

                        foreach (Transaction transaction in transactions)
                        {
                            if (transaction.Type == Transaction.TransactionType.Payment)
                            {
                                hasAPayment = false;
                                break;
                            }
                        }

                        if (hasAPayment)
                        {
                            // let them automatically pay the balance of invoice
                            if (depositTypeMeta == ((int)DepositTypeOption.None).ToString())
                            {
                                // A deposit setting of None gives no suggestion for a future
                                // reservation.
                                return null;
                            }
                            // if he's still pending, then check if we go by deposit schedule
                            else if (_invoice.Status.In(Invoice.InvoiceStatus.Pending, Invoice.InvoiceStatus.Confirmed))
                            {
                                // Pending or Confirmed reservations suggest the deposit minus what
                                // is already paid, e.g. deposit 150 with 50 paid gives 100; other
                                // statuses fall through to null.
                                return CalculateDeposit() - _transManager.TotalPaid;
                            }
                        }
                        else
                        {
                            // With a Payment already on file, the full open balance is suggested.
                            return balanceDue;
                        }
                    }
                    // if he's on site and he has a balance
                    else if (balanceDue > 0)
                    {
                        // Check-in today or earlier with a positive balance suggests the whole
                        // balance; zero or negative gives null.
                        return balanceDue;
                    }
                }
            }

            // Reached by actions other than Create and Edit, and by every branch above that
            // suggests nothing.
            return null;
        }

        /// <summary>
        /// Example: total without markup 300 and 100 paid gives 200; negative means overpaid.
        /// </summary>
        protected decimal GetDecimalAmountDue()
        {
            return _invoice.TotalAmountWithoutMarkup - _transManager.TotalPaid;
        }

        /// <summary>
        /// Gathers invoice figures and passes them, rounded, to
        /// PriceCalculator.CalculateDepositAmount, which applies the deposit rule.
        /// </summary>
        protected virtual decimal CalculateDeposit()
        {
            // Sums of line-item Total and Amount for items dated on the check-in date.
            decimal today = 0;
            decimal todayBeforeTax = 0;
            decimal total;
            decimal totalBeforeTax;
            // Running maximums start at zero, so a negative line item never becomes the highest.
            decimal highestAmountBeforeTax = 0;
            decimal highestAmount = 0;

            foreach (Container container in _invoice.Containers)
            {
                foreach (LineItem lineItem in container.LineItems)
                {
                    // Line items on the check-in date
                    if (lineItem.Date == _invoice.CheckInDate)
                    {
                        todayBeforeTax += lineItem.Amount;
                        today += lineItem.Total;
                    }

                    // Maximums are taken over every line item in every container, whatever its
                    // date.
                    if (lineItem.Amount > highestAmount)
                        highestAmount = lineItem.Amount;
                    if (lineItem.Total > highestAmountBeforeTax)
                        highestAmountBeforeTax = lineItem.Total;
                }
            }

            // Guards the per-night division; with zero nights the whole invoice totals are passed
            // instead.
            if(_invoice.NumberOfNights != 0)
            {
                // Per-night averages: 600 over 3 nights gives 200.
                totalBeforeTax = _invoice.TotalAmountBeforeTaxWithMarkup / _invoice.NumberOfNights;
                total = _invoice.TotalAmountWithMarkup / _invoice.NumberOfNights;
            }
            else
            {
                totalBeforeTax = _invoice.TotalAmountBeforeTaxWithMarkup;
                total = _invoice.TotalAmountWithMarkup;
            }

            // Every amount is rounded before the call; the night count is passed unchanged.
            return PriceCalculator.CalculateDepositAmount(Session.State,
                Lib.Round(_invoice.TotalAmountWithMarkup),
                Lib.Round(_invoice.TotalAmountBeforeTaxWithMarkup),
                Lib.Round(today),
                Lib.Round(todayBeforeTax),
                Lib.Round(total),
                Lib.Round(totalBeforeTax),
                Lib.Round(highestAmountBeforeTax),
                Lib.Round(highestAmount),
                _invoice.NumberOfNights
                );
        }

        #endregion // GetAmountDue

        #region LockForEdit

        /// <summary>
        /// Called from AddBindings when an edited transaction already has a card charge id;
        /// overrides can lock more controls, and the base locks only the guest selector.
        /// </summary>
        protected virtual void LockForEdit()
        {
            selectGuestControl.LockForEdit();
        }

        #endregion // LockForEdit

        #region CreateAndPersistNewTransaction

        /// <summary>
        ///     Creates the and persist new transaction.
        /// </summary>
        /// <param name="isProcessed">if set to <c>true</c> [is processed].</param>
        /// <param name="amount">Amount of payment.</param>
        /// <param name="transactionType">Type of transaction being performed.</param>
        /// <param name="creditCardTransactionId">The credit card transaction id.</param>
        /// <returns>
        ///     True if successful; otherwise false
        /// </returns>
        protected bool CreateAndPersistNewTransaction(
            bool isProcessed,
            decimal amount,
            Transaction.TransactionType transactionType,
            DateTime selectedDate,
            string creditCardTransactionId,
            string refTransactionId,
            out string error,
            string authCode,
            bool isCardPresent,
            bool isCardSwiped,
            bool reportErrorViaMessageBox,
            bool useHapi)
        {
            // A selected date equal to the midnight of the stored date is swapped for the stored
            // timestamp so the original time is kept; any other value is used as given.
            if (_baseTransactionDate.HasValue)
            {
                if (_baseTransactionDate.Value.Date == selectedDate)
                {
                    selectedDate = _baseTransactionDate.Value;
                }
            }

            CommerceGateway gateway;
            // Unprocessed transactions use NonChargingCardGateway; processed ones use Hapi when
            // the session's usage level is Throughout or higher, or when the caller sets useHapi.
            if (isProcessed)
            {
                if (Session.State.Accounting.HapiUsage >= HapiUsage.Throughout || useHapi)
                {
                    gateway = new HapiCommerceGateway(Session.State);
                }
                else
                {
                    gateway = new IntuitGateway(_securityCode);
                }
            }
            else
            {
                gateway = new NonChargingCardGateway();
            }

            GroupInvoice groupInvoice = _invoice as GroupInvoice;
            decimal? groupOriginalBalance = null;
            // Refunds skip the group funds check; other types add the amount to the group balance
            // to test the result.
            if (groupInvoice != null && transactionType != Transaction.TransactionType.Refund)
            {
                // Example: group balance 100 and amount -150 gives -50, so the transaction is
                // rejected.
                groupOriginalBalance = groupInvoice.GroupAccount.Balance + amount;

                if (groupOriginalBalance < 0 && groupOriginalBalance.HasValue)
                {
                    // This rejection always shows a message box, whatever reportErrorViaMessageBox
                    // says, and returns the same text through error.
                    MessageBox.Show(this, "Cannot update, the transaction would bring a negative balance in the Group Funds.");
                    error = "Cannot update, the transaction would bring a negative balance in the Group Funds.";
                    return false;
                }
            }


            // Any non-empty error text means failure; the box is shown only when the caller asks,
            // and the text always goes back through error.
            Transaction trans = TransManager.CreateTransaction(_accountUsed, transactionType, amount, gateway, txtNotes.Text, selectedDate, out error, creditCardTransactionId, refTransactionId, authCode, isCardPresent, isCardSwiped);

            if (!String.IsNullOrEmpty(error))
            {
                if (reportErrorViaMessageBox)
                {
                    TransactionError(error);
                }
                return false;
            }
            // Stored before the commit; on success it is replaced with the last transaction in the
            // manager's list.
            _transaction = trans;

            // commit the transaction
            TransManager.CommitTransactions(out error, _invoice);

            if (!String.IsNullOrEmpty(error))
            {
                if (reportErrorViaMessageBox)
                {
                    TransactionError(error);
                }
                return false;
            }

            // The group balance changes only after a successful commit, so a failed commit leaves
            // group funds unchanged.
            if (groupInvoice != null && groupOriginalBalance.HasValue && transactionType != Transaction.TransactionType.Refund)
            {
                // update the source group balance
                groupInvoice.UpdateBalance((decimal)groupOriginalBalance, amount);
            }

            // This needs to set with the new commited transaction; 
            CurrentTransaction = TransManager.Transactions[(TransManager.Transactions.Count - 1)];

            return true;
        }

        /// <summary>
        /// This is used when you edit an existing transaction
        /// </summary>
        protected bool UpdateExistingTransaction(PaymentAccountBase account, decimal amount, bool isCardPresent, DateTime insertDate)
        {
            // Edits an already committed transaction; the group check runs before any field
            // changes, so a rejected edit leaves _transaction untouched.
            GroupInvoice groupInvoice = _invoice as GroupInvoice;
            decimal? groupOriginalBalance = null;
            decimal? addToOriginalBalance = null;

            // first check how we're affecting the group if this is a group
            if (groupInvoice != null && _transaction.Type != Transaction.TransactionType.Refund)
            {
                // Example: group balance 100, old amount 50, new amount 80 gives 100 - (50 - 80) =
                // 130 and a change of +30.
                groupOriginalBalance = groupInvoice.GroupAccount.Balance - (_transaction.Amount - amount);
                addToOriginalBalance = -( _transaction.Amount - amount);

                if (groupOriginalBalance < 0 && groupOriginalBalance.HasValue)
                {
                    MessageBox.Show(this, "Cannot update, the transaction would bring a negative balance in the Group Funds.");
                    // Unlike the create path, this failure has no error text and just returns
                    // false after the message.
                    return false;
                }
            }

            
            _transaction.UserNotes = txtNotes.Text;
            _transaction.Amount = amount;
            _transaction.PaymentAccount = account;
            _transaction.IsCardPresent = isCardPresent;

            // A transaction with a card charge id keeps its original insert date.
            if(_transaction.CreditCardTransactionId == null)
                _transaction.InsertDate = insertDate;
                
            // Passed by ref, so the manager may replace the object this form holds as its current
            // transaction.
            TransManager.UpdateCommittedTransaction(ref _transaction);

            if (groupInvoice != null && groupOriginalBalance.HasValue && _transaction.Type != Transaction.TransactionType.Refund)
            {
                // update the source group balance
                groupInvoice.UpdateBalance((decimal)groupOriginalBalance, addToOriginalBalance);
            }

            // Always true once the group check passes; failures inside the manager's update are
            // not reported here.
            return true;
        }

        /// <summary>
        /// The message caption comes from Messages.ErrorProcessingPayment.
        /// </summary>
        private void TransactionError(string error)
        {
            MessageBox.Show(this, error, Messages.ErrorProcessingPayment,MessageBoxButtons.OK,MessageBoxIcon.Error);
        }

        #endregion // CreateAndPersistNewTransaction

        #region SetBalanceStatus

        /// <summary>
        /// Hides the amount so the status label can show a free-form message in its place.
        /// </summary>
        protected void SetNonBalanceStatusMsg(string msg)
        {
            lblBalanceAmount.Visible = false;
            lblStatusInfo.Text = msg;
        }

        /// <summary>
        /// Restores the "Balance Due" label with the amount; the amount text itself is left as it
        /// was.
        /// </summary>
        protected void ShowBalanceStatusMsg()
        {
            lblStatusInfo.Text = "Balance Due: ";
            lblBalanceAmount.Visible = true;
        }

        #endregion // SetBalanceStatus

        #region Properties 

        public Invoice Invoice
        {
            get { return _invoice; }
        }

        /// <summary>
        /// The setter is used after a commit to point at the newly committed transaction.
        /// </summary>
        public Transaction CurrentTransaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        public TransactionManager TransManager
        {
            get { return _transManager; }
        }

        public TransactionActionType ActionType
        {
            get { return _actionType; }
        }

        #endregion // Properties 

        #region ShowTransaction

        /// <summary>
        /// Hook called after each guest selection; the base does nothing.
        /// </summary>
        protected virtual void BindSelectedUser()
        {
        }

        /// <summary>
        ///     Shows the transaction.
        /// </summary>
        /// <param name="invoice">The invoice object.</param>
        /// <param name="transManager">The transaction manager.</param>
        /// <param name="autoCompleteUsers">The auto complete users.</param>
        public static DialogResult ShowTransaction(
            Invoice invoice,
            TransactionManager transManager,
            UserCollectionROLite autoCompleteUsers,
            TransactionRequestType requestType,
            TransactionActionType actionType,
            Control owner,
            Transaction transaction)
        {
            // The log context stays pushed for the whole dialog, including the modal ShowDialog
            // call.
            using (Log.PushContext(LogContext, 
                MethodInfo.GetCurrentMethod().Name))
            {
                // Abort is returned if building, binding or showing the form throws.
                var dialogResult = DialogResult.Abort;
                try
                {
                    // The wait cursor is reset in finally, so it is cleared even when the dialog
                    // fails.
                    owner.Cursor = Cursors.WaitCursor;

                    AddTransactionBaseForm f;
                    // Each request type maps to one subclass; any type not listed, such as an
                    // "other" payment, falls back to AddTransactionOther.
                    if (requestType == TransactionRequestType.PaymentCreditCard)
                    {
                        f = new AddTransactionCreditCardForm();
                    }
                    else if (requestType == TransactionRequestType.RefundCreditCard)
                    {
                        f = new AddTransactionCreditCardRefundForm();
                    }
                    else if (requestType == TransactionRequestType.CreditCardHold)
                    {
                        f = new CreditCardHoldForm();
                    }
                    else if (requestType == TransactionRequestType.PaymentCash ||
                             requestType == TransactionRequestType.RefundCash)
                    {
                        f = new AddTransactionCashPayment();
                    }
                    else if (requestType == TransactionRequestType.PaymentCheck ||
                             requestType == TransactionRequestType.RefundCheck)
                    {
                        f = new AddTransactionCheck();
                    }
                    else if (requestType == TransactionRequestType.PaymentHouseGift ||
                             requestType == TransactionRequestType.RefundHouseGift)
                    {
                        f = new AddTransactionHouseGiftCertificate();
                    }
                    else if (requestType == TransactionRequestType.PaymentPrePaid ||
                             requestType == TransactionRequestType.RefundPrePaid)
                    {
                        f = new AddTransactionPrePaid();
                    }
                    else if (requestType == TransactionRequestType.PaymentGroup ||
                             requestType == TransactionRequestType.RefundGroup)
                    {
                        f = new AddTransactionGroup();
                    }
                    else if (requestType == TransactionRequestType.PaymentThirdParty ||
                             requestType == TransactionRequestType.RefundThirdParty)
                    {
                        f = new AddTransactionThirdPartyGC();
                    }
                    else
                    {
                        f = new AddTransactionOther();
                    }

                    // Binding runs before the form is shown so the title, balance and guest are
                    // set when it appears.
                    f.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
                    dialogResult = f.ShowDialog(owner);
                }
                catch (Exception ex)
                {
                    Log.Warn("Failure to add transaction",ex);
                    // The exception is logged and the user sees its message; the caller receives
                    // Abort.
                    ShowMessage(owner,"Unable to add a payment to this invoice: " + ex.Message);
                }
                finally
                {
                    owner.Cursor = Cursors.Default;
                }
                return dialogResult;
            }
        }

        /// <summary>
        ///     Shows the transaction.
        /// </summary>
        public static DialogResult ShowTransaction(
            Invoice invoice,
            TransactionManager transManager,
            UserCollectionROLite autoCompleteUsers,
            TransactionRequestType requestType,
            Control owner,
            Transaction transaction)
        {
            // Convenience overload that always creates a new transaction.
            return ShowTransaction(invoice, transManager, autoCompleteUsers, requestType, TransactionActionType.Create, owner, transaction);
        }

        #endregion // ShowTransaction

        #region Guest Events

        /// <summary>
        /// Wired in the designer; stores the guest before calling BindSelectedUser so overrides can
        /// read _selectedUser.
        /// </summary>
        protected virtual void selectGuestControl_GuestSelected(object sender, SelectGuestControlEventArgs e)
        {
            _selectedUser = e.SelectedGuest;
            BindSelectedUser();
        }

        #endregion // Guest Events 

        #region Validation

        /// <summary>
        /// Shows a form validation error and returns false while no guest has been selected.
        /// </summary>
        protected bool ValidateSelectedUser()
        {
            if (_selectedUser == null)
            {
                ShowFormValidationError("You must select a valid user for this transaction.");
                return false;
            }
            return true;
        }

        #endregion // Validation
    }
}
