/*
 * Dialog for recording a payment or refund against a third-party gift certificate. AddBindings
 * must run first: it loads the issuer list, fills defaults and, in edit mode, copies the existing
 * account's values into the fields. Choosing an issuer sets _issuer and decides whether an order
 * number can be entered. BtnOkClick validates the fields, creates or updates and saves the gift
 * certificate account, then creates or updates the transaction and closes with OK.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.PaymentControls
{
    public partial class AddTransactionThirdPartyGC : AddTransactionBaseForm
    {

        #region   Class Data

        /// <summary>
        /// Issuers loaded once in AddBindings. They back the combo box and the lookup by ID when
        /// the selection changes.
        /// </summary>
        ThirdPartyGiftCertificateCollection _thirdParties;

        #endregion

        /// <summary>
        /// The issuer matching the current combo selection. It is set in
        /// DdlIssuersSelectedIndexChanged and read in BtnOkClick for its ID format.
        /// </summary>
        private ThirdPartyGiftCertificate _issuer;

        public AddTransactionThirdPartyGC()
        {
            InitializeComponent();
        }
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers, TransactionManager transManager, Transaction transaction, Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);

            selectGuestControl.Text = "Assign Payment To";

            _thirdParties = ThirdPartyGiftCertificateCollection.Get(Session.State.Token);

            BindComboBox(ddlIssuers, "Name", "ID", _thirdParties);
            // Defaults the amount to what is due; the edit branch below does not replace it.
            txtAmount.Amount = GetAmountDue();

            if (actionType == TransactionActionType.Edit)
            {
                _accountUsed = _transaction.PaymentAccount;

                SetTransactionDate(dateTransaction, transaction.InsertDate);
                // The payer of an existing transaction cannot be changed here.
                selectGuestControl.Enabled = false;

                GiftCertificateAccount gc = _accountUsed as GiftCertificateAccount;
                txtOrderNumber.Text = gc.OrderNumber ?? "";
                txtCertificateNumber.Text = gc.AccountNumber;

                if (!string.IsNullOrEmpty(gc.IssuerID))
                {
                    // The stored issuer ID string is parsed to a double before selection, the same
                    // form DdlIssuersSelectedIndexChanged passes to GetByID.
                    ddlIssuers.SelectedValue = double.Parse(gc.IssuerID);
                }
            }
            else if (actionType == TransactionActionType.Create)
            {
                SetTransactionDate(dateTransaction, DateTime.Now);
            }
        }
        protected override void BindSelectedUser()
        {
            if (_transaction != null)
            {
                // Only an existing transaction is updated. The selected guest's ID and name become
                // the payment account's reference and name on account.
                _transaction.PaymentAccount.ReferenceID = _selectedUser.ID;
                _transaction.PaymentAccount.NameOnAccount = _selectedUser.FullNameFirstFirst;
            }
        }
        private void BtnOkClick(object sender, EventArgs e)
        {
            if (!ValidateSelectedUser())
            {
                // Every early return restores the default cursor before leaving.
                Cursor.Current = Cursors.Default;
                return;
            }

            decimal amount;

            if(!decimal.TryParse(txtAmount.Amount, out amount))
            {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = Cursors.Default;
                return;
            }

            if (string.IsNullOrEmpty(txtCertificateNumber.Text))
            {
                this.ShowFormValidationError("You must enter a valid certificate number.");
                Cursor.Current = Cursors.Default;                
                return;
            }

            // An order number is required only when the chosen issuer's ID format needs both
            // numbers.
            if (_issuer.IdFormat == GiftCertIdFormat.OrderNumAndCertNum && string.IsNullOrEmpty(txtOrderNumber.Text))
            {
                this.ShowFormValidationError("You must enter a valid order number.");
                Cursor.Current = Cursors.Default;
                
                return;
            }

            Transaction.TransactionType trxType = Transaction.TransactionType.Payment;

            if (_requestType == TransactionRequestType.RefundThirdParty)
            {
                trxType = Transaction.TransactionType.Refund;
                // Refunds are stored as negative amounts. For example, an entry of 50.00 becomes a
                // refund of -50.00.
                amount = amount * -1;
            }

            // A new account is created when none exists yet or when the certificate number was
            // changed, so a changed number goes on a new account object rather than the previous
            // one.
            if (_accountUsed == null || txtCertificateNumber.Text != _accountUsed.AccountNumber)
            {
                _accountUsed = GiftCertificateAccount.NewThirdParty(Session.State.Token, _selectedUser, ddlIssuers.SelectedValue.ToString());
            }

            _accountUsed.BeginEdit();

            GiftCertificateAccount gcPaymentAccount = _accountUsed as GiftCertificateAccount;
            gcPaymentAccount.AccountNumber = txtCertificateNumber.Text;
            gcPaymentAccount.IssuerID = ddlIssuers.SelectedValue.ToString();
            gcPaymentAccount.Name = (ddlIssuers.SelectedItem as MetaAttribute).Name;
            gcPaymentAccount.OrderNumber = txtOrderNumber.Text;

            gcPaymentAccount.ApplyEdit();
            _accountUsed.ApplyEdit();

            // The account is saved on its own, before the transaction that refers to it is created
            // or updated.
            _accountUsed.SuppressMarkAsChild();

            _accountUsed.Save();


            if (_actionType == TransactionActionType.Edit)
            {
                // On a false result the dialog stays open.
                if (!UpdateExistingTransaction(_accountUsed, 
                    amount, false, GetTransactionDate()))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }
            else if (_actionType == TransactionActionType.Create)
            {
                string val;
                // Creates the transaction with the signed amount, the type and the chosen date. On
                // failure the dialog stays open.
                if (!CreateAndPersistNewTransaction(false, 
                    amount, 
                    trxType, 
                    GetTransactionDate(),
                    null,
                    null,
                    out val, null, false, false, true, false))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            Cursor.Current = Cursors.Default;

            this.DialogResult = DialogResult.OK;
            Close();
        }


        private void LinkThirdPartyLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ddlIssuers.BeginEdit();
            ThirdPartyGiftCertsList.ShowPopup(_thirdParties, this);
            ddlIssuers.ApplyEdit();

            // Called directly after the popup closes so that _issuer and the order-number box
            // match whatever the combo now shows.
            DdlIssuersSelectedIndexChanged(null, null);
        }

        private void DdlIssuersSelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlIssuers.SelectedValue != null)
            {
                _issuer = this._thirdParties.GetByID(double.Parse(ddlIssuers.SelectedValue.ToString()));
                // Only the default ID format disables the order-number box; any other format
                // enables it.
                txtOrderNumber.Enabled = _issuer.IdFormat != default(GiftCertIdFormat);
            }
        }
    }
}
