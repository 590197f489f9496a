/*
 * A WinForms user control that gathers credit card details for a payment or refund: amount, card
 * type, card number and security code held in secure input controls, expiration month, name on
 * card and billing address. The host form calls AddBindings first, which stores the form and fills
 * the country and card type lists; BindSelectedUser then loads the guest's stored cards and
 * prefills empty address fields. Card data comes from typing, from a swipe dialog whose result is
 * applied on the next timer tick, or from a stored account picked from a list, which becomes
 * _accountUsed. ValidateCreditCardInfo and SaveAccount or GetCurrentAccount then read the fields
 * back into a CreditCardAccount and save it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using CreditCardType = Norvedex.Pms.Business.CreditCardAccount.CreditCardType;
using Norvedex.Common.HAPI;

namespace Norvedex.Pms.Client.PaymentControls
{
    public partial class CreditCardControl : UserControl
    {
        /// <summary>
        /// Host form set by AddBindings; it binds the lists, shows validation errors and supplies
        /// invoice totals, so AddBindings must run before those paths.
        /// </summary>
        private PmsForm _baseForm;
        /// <summary>
        /// Accepted card types with Other removed; it fills the card type list and filters the
        /// guest's stored cards in BindSelectedUser.
        /// </summary>
        private IList<CreditCardType> _acceptedCards;
        /// <summary>
        /// Account whose data currently fills the fields. It is set by picking a card on file or by
        /// GetCurrentAccount, and cleared when the number is typed or card data is cleared. While
        /// it is non-null, BindSelectedUser leaves the fields alone.
        /// </summary>
        private CreditCardAccount _accountUsed;
        private PaymentAccountCollection _accounts;
        private User _selectedUser;
        /// <summary>
        /// True from opening the swipe dialog until the timer tick applies its data, or until the
        /// dialog is cancelled; it blocks a second swipe dialog meanwhile.
        /// </summary>
        private bool _isProcessingCardSwipe;
        /// <summary>
        /// Last value given to EditCardInfoEnabled; clearing card data restores the card fields to
        /// this state rather than simply enabling them.
        /// </summary>
        private bool _isEnabled = true;
        /// <summary>
        /// Swiped card data held between the swipe dialog closing and the timer tick that copies it
        /// into the fields.
        /// </summary>
        private Norvedex.Pms.Business.CreditCardInfo _cardInfo;
        private bool _isSwiped;
        private readonly ToolTip _toolTip;
        /// <summary>
        /// Set while the control writes an account into the number box, so TxtCardNumberTextChanged
        /// does not treat that write as typing and drop _accountUsed.
        /// </summary>
        private bool _internalUpdate;

        #region Constructor

        public CreditCardControl()
        {            
            InitializeComponent();
            // The number control's inner TextBox is subscribed here rather than in
            // InitializeComponent; this handler guesses the card type and drops the account in
            // use.
            txtCardNumber.TextBox.TextChanged += new EventHandler(TxtCardNumberTextChanged);            
            _toolTip = new ToolTip();
        }        

        #endregion

        #region Internal Methods

        /// <summary>
        /// Closes both secure input controls; the host calls this when it is finished with the
        /// control.
        /// </summary>
        public void Close()
        {
            txtCardNumber.Close();
            txtSecurityCode.Close();
        }

        /// <summary>
        /// Must be called once before use. It sets the host form, the default expiration, the
        /// country and card type lists and the secure controls, and selects the first accepted card
        /// type.
        /// </summary>
        public void AddBindings(PmsForm baseForm)
        {
            DateTime first = DateTime.Today;
            // Moves today back to the first of the month: on day 17, AddDays(-16) gives day 1.
            first = first.AddDays(-(DateTime.Today.Day - 1));
            dateExpiration.Value = first;

            _baseForm = baseForm;
            _baseForm.BindComboBox(ddlCountry, "Name", "Name", Geopoli.Countries.Values);
            ddlCountry.SelectedValue = "USA";

            _acceptedCards = Session.State.Property.AcceptedCardTypes;
            // Other is dropped so it is never offered in the card type list.
            if (_acceptedCards.Contains(CreditCardType.Other))
            {
                _acceptedCards.Remove(CreditCardType.Other);
            }

             _baseForm.BindComboBox(ddlCardType, "Value", "Value", BindableArrayWrapperHelper.CreateBindableIListWrapper((System.Collections.IList)_acceptedCards));
            _baseForm.BindComboBox(ddlCountry, "Name", "Name", Geopoli.Countries.Values);
            ddlCountry.SelectedValue = "USA";

            // Refund forms relabel the button; BtnPayFullClick branches on the same type check to
            // fill in total payments instead of amount due.
            if (baseForm is AddTransactionCreditCardRefundForm)
            {
                btnPayFull.Text = "Refund in full";
            }  
            
            // Each secure control is told which kind of value it holds: Pan for the card number,
            // Cvn for the security code.
            this.txtCardNumber.Intialize(_baseForm, HapiSensitiveForm.Type.Pan);
            this.txtSecurityCode.Intialize(_baseForm, HapiSensitiveForm.Type.Cvn);
            // Index 0 is read, so at least one accepted type other than Other must remain.
            ddlCardType.SelectedValue = _acceptedCards[0];
            this.txtCardNumber.CardType = _acceptedCards[0];
        }

        /// <summary>
        /// Rebinds the state list for a country. With a state list it becomes a fixed drop-down
        /// keyed by state name; without one it becomes an empty free-text box so any region can be
        /// typed, which the State property reads through Text.
        /// </summary>
        private void BindState(string country)
        {
            Geopoli.Country c = Geopoli.FindCountryByName(country);
            if (c != null && c.States != null && c.States.Count > 0)
            {
                ddlState.DropDownStyle = ComboBoxStyle.DropDownList;
                ddlState.DataSource = c.States.Values;
                ddlState.DisplayMember = "Name";
                ddlState.ValueMember = "Name";
                ddlState.DataBindings.Clear();
            }
            else
            {
                ddlState.DataSource = null;
                ddlState.DisplayMember = "";
                ddlState.ValueMember = "";
                ddlState.DropDownStyle = ComboBoxStyle.DropDown;
            }
        } 

        /// <summary>
        /// Loads a guest's stored credit cards and prefills empty fields. It returns at once when
        /// an account is already in use, so a picked card's fields are not replaced; otherwise it
        /// first clears the name, address, phone and card-present fields, keeping the number data.
        /// </summary>
        public void BindSelectedUser(User selectedUser)
        {
            if (_accountUsed != null)
                return;

            ClearAll(false);

            // A null user clears the stored cards and disables the card-on-file link.
            if(selectedUser == null)
            {
                _selectedUser = null;
                _accounts = null;
                linkCardOnFile.Enabled = false;
                return;
            }

            _selectedUser = selectedUser;
            // Stored cards are fetched with status either default or Active.
            _accounts = PaymentAccountCollection.Get(_selectedUser.ID, PaymentAccountBase.PaymentAccountType.CreditCard,
                                                     new AccountStatus[] { default(AccountStatus), AccountStatus.Active });
            if (_acceptedCards == null)
            {
                _acceptedCards = Session.State.Property.AcceptedCardTypes;
            }

            if (_acceptedCards.Contains(CreditCardType.Other))
            {
                _acceptedCards.Remove(CreditCardType.Other);
            }

            // Walks backward so RemoveAt does not shift items not yet visited: with 3 accounts,
            // removing index 2 leaves indexes 0 and 1 in place. Entries that are not
            // CreditCardAccount stay in the list.
            for(int i = _accounts.Count - 1; i >= 0; i--)
            {
                CreditCardAccount cca = _accounts[i] as CreditCardAccount;
                if(cca != null)
                {
                    // Each stored card gets the company's card encryption key before its type and
                    // wiped state are read.
                    cca.EncryptionKey = Company.Get(Session.State.Token).CreditCardEncryptionKey;

                    // Cards of a type the property no longer accepts, or whose number has been
                    // wiped, are dropped from the selectable list.
                    if(!_acceptedCards.Contains(cca.CardType))
                    {
                        _accounts.RemoveAt(i);
                        continue;
                    }
                    
                    if(cca.IsAccountNumberWiped)
                    {
                        _accounts.RemoveAt(i);
                        continue;
                    }
                }
            }            
            linkCardOnFile.Enabled = _accounts.Count > 0;            
            
            // Each field is filled only when empty, so text already typed is kept.
            if (txtAddress.Text.Length == 0 && _selectedUser.AddressStreet1 != null)
            {
                txtAddress.Text = _selectedUser.AddressStreet1;
            }
            if (txtCity.Text.Length == 0 && _selectedUser.AddressCity != null)
            {
                txtCity.Text = _selectedUser.AddressCity;
            }
            if (txtNameOnCard.Text.Length == 0 && _selectedUser.FullNameFirstFirst != null)
            {
                txtNameOnCard.Text = _selectedUser.FirstName + " " + _selectedUser.LastName;
            }
            if (txtZip.Text.Length == 0 && _selectedUser.AddressZip != null)
            {
                txtZip.Text = _selectedUser.AddressZip;
            }
            // An empty country string falls back to USA, while a null one leaves the selection as
            // is. Setting the country raises SelectedIndexChanged, which rebinds the state list
            // before the state is chosen below.
            if (_accountUsed == null && _selectedUser.AddressCountry != null)
            {
                ddlCountry.SelectedValue = !String.IsNullOrEmpty(_selectedUser.AddressCountry) ? _selectedUser.AddressCountry : "USA";
            }
            if (_accountUsed == null && !String.IsNullOrEmpty(_selectedUser.AddressState))
            {
                // A two-letter value is matched against each state's Abbreviation; any other value
                // is selected by state name. With a free-text state box there are no items, so
                // nothing is matched.
                if (_selectedUser.AddressState.Length == 2)
                {
                    int i = 0;
                    foreach (Geopoli.State s in ddlState.Items)
                    {
                        if (s.Abbreviation == _selectedUser.AddressState)
                        {
                            ddlState.SelectedIndex = i;
                        }
                        i++;
                    }
                }
                else
                {
                    ddlState.SelectedValue = _selectedUser.AddressState;
                }
            }
        }

        /// <summary>
        /// Copies _accountUsed into the fields. With canOverwrite true the address, zip and phone
        /// are replaced; with false only empty ones are filled. Reveal and What's This appear only
        /// for IsHapi accounts.
        /// </summary>
        private void BindAccountUsed(bool canOverwrite)
        {
            ddlCardType.SelectedValue = _accountUsed.CardType;
            linkWhatsThis.Enabled = linkWhatsThis.Visible = btnReveal.Visible = _accountUsed.IsHapi;
            // Guards the number box write so the text change does not set _accountUsed back to
            // null.
            _internalUpdate = true;
            txtCardNumber.Account = _accountUsed;
            txtSecurityCode.Account = _accountUsed;
            _internalUpdate = false;
            if (_accountUsed.ExpirationDate != null)
            {
                // wiped out card will not have expiration date
                DateTime date = _accountUsed.ExpirationDate.Value;
                dateExpiration.Value = date;
            }
            txtNameOnCard.Text = _accountUsed.NameOnAccount;

            if (canOverwrite || string.IsNullOrEmpty(txtAddress.Text))
            {
                txtAddress.Text = _accountUsed.AddressStreet1;
            }
            if (canOverwrite || string.IsNullOrEmpty(txtCity.Text))
            {
                txtCity.Text = _accountUsed.AddressCity;
            }
            if (canOverwrite || string.IsNullOrEmpty(txtZip.Text))
            {
                txtZip.Text = _accountUsed.AddressZip;
            }
            if (canOverwrite || string.IsNullOrEmpty(txtBankPhone.Text))
            {
                txtBankPhone.Text = _accountUsed.BankPhone;
            }
            // Country is set before state so that BindState has loaded the states of the account's
            // country; each is skipped when its list has no items.
            if (!string.IsNullOrEmpty(_accountUsed.AddressCountry))
            {
                if (canOverwrite || string.IsNullOrEmpty(ddlCountry.SelectedValue.ToString()))
                {
                    if (ddlCountry.Items.Count > 0)
                    {
                        ddlCountry.SelectedValue = _accountUsed.AddressCountry;
                    }
                }
            }
            if (!string.IsNullOrEmpty(_accountUsed.AddressState))
            {
                if (canOverwrite || string.IsNullOrEmpty(ddlState.SelectedValue.ToString()))
                {
                    if (ddlState.Items.Count > 0)
                    {
                        ddlState.SelectedValue = _accountUsed.AddressState;
                    }
                }
            }
        }

        /// <summary>
        /// Clears name, address, city, zip, phone and card present; with includeNumberInfo true it
        /// also resets the card itself and the account in use.
        /// </summary>
        public void ClearAll(bool includeNumberInfo)
        {
            if (includeNumberInfo)
            {
                ClearCreaditCardInformation();
            }
            txtNameOnCard.Text = "";
            txtAddress.Text = "";
            txtCity.Text = "";
            txtZip.Text = "";
            txtBankPhone.Text = "";
            chkCardPresent.Checked = false;
        }

        /// <summary>
        /// Resets everything tied to a specific card: the selected account, swipe data, number and
        /// code. It also re-enables the fields that a swipe locks.
        /// </summary>
        private void ClearCreaditCardInformation()
        {
            txtNameOnCard.Text = "";
            txtNameOnCard.Enabled = true;
            txtCardNumber.Enabled = _isEnabled;
            ddlCardType.Enabled = _isEnabled;
            dateExpiration.Enabled = _isEnabled;
            txtSecurityCode.Enabled = _isEnabled;
            chkCardPresent.Enabled = _isEnabled;
            _accountUsed = null;
            _cardInfo = null;
            _isSwiped = false;
            txtCardNumber.Clear();
            txtSecurityCode.Clear();
            linkWhatsThis.Enabled = linkWhatsThis.Visible = btnReveal.Visible = false;
            if (ddlCardType.Items.Count > 0)
            {
                ddlCardType.SelectedIndex = 0;
            }
            if (ddlState.Items.Count > 0)
            {
                ddlState.SelectedIndex = 0;
            }
            // Expiration resets to now, unlike AddBindings, which uses the first of the month.
            dateExpiration.Value = DateTime.Now;
        }

        #endregion

        #region Control Properties

        /// <summary>
        /// Enables or disables every entry field together and shows or hides the actions group; the
        /// value is kept so clearing card data can restore it.
        /// </summary>
        public bool EditCardInfoEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                ddlCardType.Enabled = value;
                txtCardNumber.Enabled = value;
                dateExpiration.Enabled = value;
                txtNameOnCard.Enabled = value;
                txtAddress.Enabled = value;
                txtCity.Enabled = value;
                ddlState.Enabled = value;
                txtZip.Enabled = value;
                ddlCountry.Enabled = value;
                txtBankPhone.Enabled = value;
                grpActions.Visible = value;
                txtSecurityCode.Enabled = value;
                chkCardPresent.Enabled = value;
            }
        }

        /// <summary>
        /// Returns the lowest Bottom of the group's child controls, in the group's coordinates, so
        /// a host can size to the used height.
        /// </summary>
        public int Whitespace
        {
            get
            {
                int num = 0;
                foreach (Control c in grpPaymentInfo.Controls)
                {
                    if (c.Bottom > num)
                    {
                        num = c.Bottom;
                    }
                }
                return num;
            }
        }

        public bool ShowAmount
        {
            get { return txtAmount.Visible; }
            set
            {
                txtAmount.Visible = value;
                btnPayFull.Visible = value;
                lblAmount.Visible = value;
                // When hidden, every group child moves up 10 pixels, including grpActions; the
                // next line then moves grpActions down 10, so it ends where it started.
                if(!value)
                {
                    foreach (Control c in grpPaymentInfo.Controls)
                    {
                        c.Top = c.Top - 10;
                    }
                }
                grpActions.Top = grpActions.Top + 10;
            }
        }

        public bool ShowSecurityCode
        {
            get { return txtSecurityCode.Visible; }
            set
            {
                txtSecurityCode.Visible = value;
                lblSecurityCode.Visible = value;
            }
        }

        public bool ShowActionGroup
        {
            get { return grpActions.Visible; }
            set { grpActions.Visible = value; }
        }

        public string InfoText
        {
            get { return grpPaymentInfo.Text; }
            set { grpPaymentInfo.Text = value; }
        }

        public DateTime DateExpiration
        {
            get { return dateExpiration.Value; }
            set { dateExpiration.Value = value; }
        }

        public bool EnableLinkCardOnFile
        {
            get { return linkCardOnFile.Enabled; }
            set { linkCardOnFile.Enabled = value; }
        }

        public bool EnableSecurityCode
        {
            get { return txtSecurityCode.Enabled; }
            set { txtSecurityCode.Enabled = value; }
        }

        public string Amount
        {
            get { return txtAmount.Amount; }
            set { txtAmount.Amount = value; }
        }

        /// <summary>
        /// Falls back to Other when the selected value cannot be cast to a card type, such as when
        /// nothing is selected.
        /// </summary>
        public CreditCardType SelectedCardType
        {
            get
            {
                CreditCardType returnValue = CreditCardType.Other;
                try
                {
                    returnValue = (CreditCardType) ddlCardType.SelectedValue;
                }
                catch
                {
                }
                return returnValue;
            }
        }

        public string SecurityCode
        {
            get
            {
                // The code is read from the secure control, not from a plain text box.
                return this.txtSecurityCode.GetSecurityCode();
            }
        }

        public string NameOnCard
        {
            get { return txtNameOnCard.Text; }
            set { txtNameOnCard.Text = value; }
        }

        /// <summary>
        /// Setting an account fills every field from it with overwrite on. BindAccountUsed reads
        /// the account, so the value must not be null.
        /// </summary>
        public CreditCardAccount AccountUsed
        {
            set
            {
                _accountUsed = value;
                // The company key is set only for accounts that are not IsHapi, and only when the
                // HapiUsage setting is not Throughout.
                if(value != null && Session.State.Accounting.HapiUsage != HapiUsage.Throughout && !value.IsHapi)
                {
                    _accountUsed.EncryptionKey = Company.Get(Session.State.Token).CreditCardEncryptionKey;
                }

                _internalUpdate = true;
                BindAccountUsed(true);
                _internalUpdate = false;

            }
        }

        public string Address
        {
            get { return txtAddress.Text; }
        }

        public string City
        {
            get { return txtCity.Text; }
        }

        public string State
        {
            // Text rather than SelectedValue, so a typed free-text region is returned too.
            get { return ddlState.Text; }
        }

        public Boolean IsCardPresent
        {
            get { return chkCardPresent.Checked; }
            set { chkCardPresent.Checked = value; }
        }

        public Boolean ShowIsCardPresent
        {
            get { return chkCardPresent.Visible; }
            set { chkCardPresent.Visible = value; }
        }

        public string Zip
        {
            get { return txtZip.Text; }
        }

        public string Country
        {
            get { return ddlCountry.Text; }
        }

        public string BankPhone
        {
            get { return txtBankPhone.Text; }
        }

        public bool IsSwiped
        {
            get { return _isSwiped; }
        }

        #endregion

        #region Validation

        private bool ValidateCreditCardNumber(bool isSilent)
        {
            return this.txtCardNumber.Validate(isSilent);               
        }

        /// <summary>
        /// Compares months only: both dates move to the first of their month, so a card expiring in
        /// the current month passes on any day of it, and any earlier month fails.
        /// </summary>
        private bool ValidateExpirationDate(bool isSilent)
        {
            DateTime displayedDate = dateExpiration.Value;
            displayedDate = displayedDate.AddDays(-(displayedDate.Day - 1));
            DateTime today = DateTime.Today;
            today = today.AddDays(-(today.Day - 1));
            if (displayedDate < today)
            {
                if (!isSilent) _baseForm.ShowFormValidationError("This card is expired.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks expiration, then security code, then number; &amp;&amp; stops at the first
        /// failure, so at most one failing check runs.
        /// </summary>
        public bool ValidateCreditCardInfo(bool isSilent)
        {
            return ValidateExpirationDate(isSilent) && this.txtSecurityCode.Validate(isSilent) && this.txtCardNumber.Validate(isSilent);
        }

        #endregion

        #region Account Information

        /// <summary>
        /// Writes the fields into _accountUsed and saves it. Both _accountUsed and _selectedUser
        /// must be set, since each is dereferenced here.
        /// </summary>
        public void SaveAccount()
        {
            _accountUsed.EncryptionKey = Session.State.Company.CreditCardEncryptionKey;
            _accountUsed.NameOnAccount = NameOnCard;
            // Only save the card type and number if it is not hapi.
            if (!_accountUsed.IsHapi)
            {
                _accountUsed.CardType = SelectedCardType;
                _accountUsed.AccountNumber = txtCardNumber.CardNumber;
                _accountUsed.OverrideDisplayAccountNumber(txtCardNumber.DisplayAccountNumber);
            }
            // An empty code is stored as null; otherwise surrounding spaces are trimmed.
            _accountUsed.SecurityCode = string.IsNullOrEmpty(SecurityCode) ? null : SecurityCode.Trim();
            _accountUsed.ExpirationMonth = DateExpiration;
            // The name is built after the number override above, so it uses the display number
            // just set.
            _accountUsed.Name = _accountUsed.TypeShortName + " " +
                                _accountUsed.DisplayAccountNumber;

            _accountUsed.AddressStreet1 = Address;
            _accountUsed.AddressCity = City;
            _accountUsed.AddressState = State;
            _accountUsed.AddressZip = Zip;
            _accountUsed.AddressCountry = Country;
            _accountUsed.BankPhone = BankPhone;
            _accountUsed.SuppressMarkAsChild();
            _accountUsed.ReferenceID = _selectedUser.ID;
            _accountUsed.ApplyEdit();
            // Save returns the saved object, which replaces the field so later calls work on it.
            _accountUsed = (CreditCardAccount) _accountUsed.Save();
        }

        /// <summary>
        /// The number control builds an account for the user, then SaveAccount fills in the
        /// remaining fields and saves it.
        /// </summary>
        public CreditCardAccount GetCurrentAccount(User selectedUser)
        {
            this._selectedUser = selectedUser;
            _accountUsed = txtCardNumber.GetCurrentAccount(selectedUser);
            SaveAccount();
            return _accountUsed;
        }

        #endregion

        #region Events

        private void DdlCountrySelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue can be null while the list is being bound, so rebinding states is
            // skipped then.
            if (ddlCountry.SelectedValue != null)
            {
                BindState(ddlCountry.SelectedValue.ToString());
            }
        }

        private void LblLinkSwipeCardLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_isProcessingCardSwipe == false)
            {
                _isProcessingCardSwipe = true;
                // The dialog is modal. On OK its data is kept and the timer started; the fields
                // are filled on the first tick, after the dialog has closed. On cancel the flag is
                // reset so the link works again.
                using (AddTransactionCreditCardSwipe cardSwipe = new AddTransactionCreditCardSwipe(_baseForm))
                {
                    DialogResult dr = cardSwipe.ShowDialog(this);

                    if (dr == DialogResult.OK)
                    {
                        cardSwipe.Close();

                        _cardInfo = cardSwipe.SwipedCreditCard;
                        _isSwiped = true;
                        swipeHandler.Enabled = true;
                    }
                    else
                    {
                        _isProcessingCardSwipe = false;
                    }
                }
            }
        }

        private void SwipeHandlerTick(object sender, EventArgs e)
        {
            // Stopping the timer first makes the tick run only once per swipe.
            swipeHandler.Enabled = false;
            txtCardNumber.TextBox.Text = _cardInfo.DisplayCardNumber;
            txtCardNumber.TrueAccountNumber = _cardInfo.CardNumber;
            // Swiped fields are locked; Clear card data unlocks them.
            txtCardNumber.Enabled = false;
            linkWhatsThis.Enabled = linkWhatsThis.Visible = btnReveal.Visible = false;
            txtNameOnCard.Text = _cardInfo.NameOnCard;
            txtNameOnCard.Enabled = false;
            txtSecurityCode.Text = "";
            txtSecurityCode.Enabled = false;
            if (!String.IsNullOrEmpty(_cardInfo.Expiration))
            {
                // Expiration is set only when the swipe supplied one, parsed with DateTime.Parse
                // in the current culture.
                dateExpiration.Value = DateTime.Parse(_cardInfo.Expiration);
                dateExpiration.Enabled = false;
            }
            ddlCardType.SelectedValue = _cardInfo.CardType;
            ddlCardType.Enabled = false;
            _isProcessingCardSwipe = false;
            chkCardPresent.Checked = true;
            chkCardPresent.Enabled = false;
        }

        private void LinkClearCardDataLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ClearCreaditCardInformation();
        }

        /// <summary>
        /// Requires a selected guest; a card chosen from the list goes through the AccountUsed
        /// setter, which fills every field.
        /// </summary>
        private void LinkCardOnFileLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_selectedUser == null)
            {
                MessageBox.Show(this, Messages.AUserMustBeSelected, Messages.UserNotSelected, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            CreditCardAccount selectedAccount;
            if (DialogResult.OK == PaymentAccountList.ShowList(_selectedUser.FullNameFirstFirst, _accounts,
                                                               this, out selectedAccount))
            {
                AccountUsed = selectedAccount;
            }

        }

        private void BtnPayFullClick(object sender, EventArgs e)
        {
            if (_baseForm is AddTransactionCreditCardRefundForm)
            {
                // For a refund the amount is the invoice's total payments.
                txtAmount.Amount = ((AddTransactionBaseForm)_baseForm).Invoice.GetTotalPayments().ToString("N");
            }

            else
            {
                decimal currentTransAmount = 0;
                // When editing, the current transaction's amount is added back: amount due 40 and
                // a 60 transaction give "100.00" under format N.
                if (((AddTransactionBaseForm)_baseForm).ActionType == TransactionActionType.Edit)
                {
                    currentTransAmount = ((AddTransactionBaseForm)_baseForm).CurrentTransaction.Amount;
                }
                txtAmount.Amount = (((AddTransactionBaseForm)_baseForm).Invoice.GetAmountDue() + currentTransAmount).ToString("N");
            }
        }

        private void ChkCardPresentMouseHover(object sender, EventArgs e)
        {
            // Earlier tips are removed so only this one shows.
            _toolTip.RemoveAll();
            _toolTip.Show("Select \"Card present\" if the card swipe fails but you still have the card in hand.", (CheckBox)sender);
        }

        private void TxtSecurityCodeMouseEnter(object sender, EventArgs e)
        {
            _toolTip.RemoveAll();
            _toolTip.Show("For American Express, code is located on the front of the card.\nFor all other cards, code is located on the back of the card", (TextBox)sender);
        }


        /// <summary>
        /// Handles typing in the card number. While the box holds at most 4 characters the type is
        /// guessed from that prefix, and a guess of Other leaves the selection alone. Any typed
        /// change drops the account in use and hides Reveal.
        /// </summary>
        private void TxtCardNumberTextChanged(object sender, EventArgs e)
        {
            if (_internalUpdate)
                return;

            if (txtCardNumber.TextBoxCard.Length <= 4)
            {
                CreditCardType cardType = CreditCardAccount.GetCardTypeFromNumber(txtCardNumber.TextBoxCard, false);
                if (cardType != CreditCardType.Other)
                {
                    ddlCardType.SelectedValue = cardType;
                }
            }
            linkWhatsThis.Enabled = linkWhatsThis.Visible = btnReveal.Visible = false;
            _accountUsed = null;
        }

        /// <summary>
        /// Changing the type hides Reveal and passes the new type to the number control.
        /// </summary>
        private void DdlCardTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            linkWhatsThis.Enabled = linkWhatsThis.Visible = btnReveal.Visible = false;
            txtCardNumber.CardType = this.SelectedCardType;
        }

        private void BtnRevealClick(object sender, EventArgs e)
        {
            // Reveal is shown only for IsHapi accounts, so _accountUsed is set when this runs.
            CreditCardReveal.ShowDialog(this, this._accountUsed);
        }

        private void LinkWhatsThisLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _baseForm.ShowMessage("This feature helps to protect you and your guests by splitting\r\n" +
                                  "credit card numbers into two parts.  One part is stored on\r\n" +
                                  "your computer, and the rest is stored on a secure server.\r\n" +
                                  "When you need to view the full card number, we will send the \r\n" +
                                  "hidden digits to the email address or mobile phone of your\r\n" +
                                  "choice.");
        }

        #endregion

        #region Enumeration

        public enum CardEntryType
        {
            NoneEntered,
            UserEntered,
            Swiped,
            PreviouslySavedAccount
        } ;

        #endregion
    }
}
