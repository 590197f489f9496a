/*
 * Prefills a card control from the invoice or the transaction in AddBindings. On OK it validates
 * the guest, the card and the amount, then either updates the existing transaction or creates a
 * new one inside BeginLongOperation. A new payment is charged only when the processing box is
 * visible and checked. The box is shown only for new payments and only while the property setting
 * is on. Editing a transaction that already has a gateway transaction ID skips card validation and
 * reuses the stored account, amount, card-present flag and date.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Dialog for a credit card payment. The card is entered (typed, swiped or taken from the
    /// guest's cards on file) in the CreditCardControl. Where card processing is on (the property
    /// setting CreditCardQuickbooksEnabled) the card is charged through the gateway unless the user
    /// chooses to record the payment only; otherwise the payment is only recorded. A charged
    /// payment keeps its amount and card when edited.
    /// </summary>
    public class AddTransactionCreditCardForm : AddTransactionBaseForm
    {
        /// <summary>
        /// Handles card entry, swipe and cards on file. It is closed in OnClosed on every way the
        /// form closes.
        /// </summary>
        private CreditCardControl _creditCardControl;
        private XCheckBox chkProcess;

        public AddTransactionCreditCardForm()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            _creditCardControl.Close();
            base.OnClosed(e);
        }

        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType,
            UserCollectionROLite autoCompleteUsers, TransactionManager transManager, Transaction transaction, Invoice invoice)
        {
            _creditCardControl.AddBindings(this);
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";
            _creditCardControl.BindSelectedUser(_selectedUser);
            // The amount due goes into the card control as text, which BtnOkClick later parses
            // with decimal.TryParse.
            _creditCardControl.Amount = GetAmountDue();

            // With the setting on, the box starts checked, so processing is the default for new
            // payments.
            bool processingOn = _settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksEnabled"].BoolValue;
            // Edits never show the box. Because a new payment requires the box to be visible
            // before it is charged, edits and a disabled setting never charge.
            chkProcess.Visible = processingOn && actionType == TransactionActionType.Create;
            chkProcess.Checked = processingOn;

            // An edit shows the stored card. A new payment prefers the card held on the invoice;
            // failing that, it fills the name on card from the primary contact. With neither,
            // nothing is prefilled.
            if (actionType == TransactionActionType.Edit)
            {
                _creditCardControl.AccountUsed = (CreditCardAccount)_transaction.PaymentAccount;
                _creditCardControl.IsCardPresent = _transaction.IsCardPresent;
            }
            else if (_invoice.PrimaryContact != null && _invoice.CardOnHold == null)
            {
                _creditCardControl.NameOnCard = _invoice.PrimaryContact.FullName;
            }
            else if (_invoice.CardOnHold != null)
            {
                // The card held for the reservation is offered first.
                _creditCardControl.AccountUsed = _invoice.CardOnHold;
            }
        }

        protected override void LockForEdit()
        {
            base.LockForEdit();
            _creditCardControl.Enabled = false;
        }

        /// <summary>
        /// A null user is ignored, so the card control keeps the user it last had.
        /// </summary>
        protected override void BindSelectedUser()
        {
            if (_selectedUser != null)
                _creditCardControl.BindSelectedUser(_selectedUser);
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            if (!ValidateSelectedUser())
                return;
            // Treats an edit of a transaction that carries a gateway transaction ID as already
            // charged.
            bool charged = _actionType == TransactionActionType.Edit && !string.IsNullOrEmpty(_transaction.CreditCardTransactionId);
            // A charged payment keeps its card, so only uncharged ones need valid card details.
            if (!charged && !_creditCardControl.ValidateCreditCardInfo(false))
                return;
            decimal amount;
            // The amount must parse and be above zero. For example, "0" and "abc" are both
            // rejected.
            if (!decimal.TryParse(_creditCardControl.Amount, out amount) || amount <= 0)
            {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                return;
            }

            if (charged)
            {
                // A charged payment keeps its card and amount; only the notes change.
                if (!UpdateExistingTransaction(_transaction.PaymentAccount, _transaction.Amount, _transaction.IsCardPresent, _transaction.InsertDate))
                    return;
            }
            else
            {
                // Builds the account from what is currently entered in the card control, for the
                // selected guest.
                _accountUsed = _creditCardControl.GetCurrentAccount(_selectedUser);
                SecurityCode = _creditCardControl.SecurityCode;
                if (_actionType == TransactionActionType.Edit)
                {
                    if (!UpdateExistingTransaction(_accountUsed, amount, _creditCardControl.IsCardPresent, _transaction.InsertDate))
                        return;
                }
                else
                {
                    string error = null;
                    bool done = false;
                    // The box's Visible state is part of the test, so a box hidden while checked
                    // does not charge.
                    bool process = chkProcess.Visible && chkProcess.Checked;
                    bool isHapi = ((CreditCardAccount)_accountUsed).IsHapi;
                    // done and error are read after BeginLongOperation returns, so they only hold
                    // the result once the delegate has finished.
                    BeginLongOperation(new ThreadStart(delegate
                    {
                        done = CreateAndPersistNewTransaction(process, amount, Transaction.TransactionType.Payment, DateTime.Now, null, null, out error, null,
                            _creditCardControl.IsCardPresent, _creditCardControl.IsSwiped, false, isHapi);
                    }));
                    // On failure the error is shown and the dialog stays open, so the user can
                    // correct the card or try again.
                    if (!done)
                    {
                        MessageBox.Show(this, error, Messages.ErrorProcessingPayment, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            // OK is returned only after the update or creation succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            _creditCardControl = new CreditCardControl();
            chkProcess = new XCheckBox();
            pnlBody.SuspendLayout();
            SuspendLayout();
            pnlTopOne.Visible = false;
            pnlTopTwo.Height = 30;
            chkProcess.Text = "Process this card now (charge it through the payment gateway)";
            chkProcess.AutoSize = true;
            chkProcess.Location = new System.Drawing.Point(12, 6);
            pnlTopTwo.Controls.Add(chkProcess);
            _creditCardControl.Dock = DockStyle.Fill;
            _creditCardControl.Name = "_creditCardControl";
            _creditCardControl.ShowActionGroup = true;
            _creditCardControl.ShowIsCardPresent = true;
            _creditCardControl.ShowSecurityCode = true;
            _creditCardControl.EditCardInfoEnabled = true;
            _creditCardControl.EnableLinkCardOnFile = true;
            _creditCardControl.EnableSecurityCode = true;
            _creditCardControl.InfoText = "Enter Payment Information";
            _creditCardControl.Size = new System.Drawing.Size(563, 257);
            pnlBody.Controls.Add(_creditCardControl);
            btnOk.Click += BtnOkClick;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            ClientSize = new System.Drawing.Size(563, 480);
            Name = "AddTransactionCreditCardForm";
            Text = "Credit Card";
            pnlBody.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
