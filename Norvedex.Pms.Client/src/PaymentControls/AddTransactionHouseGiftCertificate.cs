/*
 * A Windows Forms dialog that records a payment or a credit against a house gift certificate.
 * AddBindings prepares the form for a create or an edit, the Search button lets the user choose a
 * certificate from a filtered list, and BindAccount shows that certificate's details and prefills
 * the amount. On OK the form checks the guest, the amount, the selection and the balance in that
 * order. It then either updates the existing transaction and adjusts the certificate balance, or
 * creates a new transaction. The chosen certificate lives in the shared _accountUsed field, which
 * the search and the edit setup write and the OK handler reads.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Builds on AddTransactionBaseForm, whose panels, OK and Cancel buttons, guest selector and
    /// transaction helpers this form lays out and calls.
    /// </summary>
    public class AddTransactionHouseGiftCertificate : AddTransactionBaseForm
    {
        private System.ComponentModel.IContainer components;
        private GroupBox grpPaymentInfo;
        private GroupBox groupBox1;
        private Label label2;
        /// <summary>
        /// Holds the payment date, which AddBindings sets from the existing transaction or from the
        /// current time.
        /// </summary>
        private XDateTimePicker dateTransaction;
        private Label label1;
        private Button btnSearch;
        private Label label3;
        private Label label4;
        private Label lblFrom;
        private Label lblTo;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label lblExpires;
        private Label lblNumber;
        private Label lblBalance;
        /// <summary>
        /// The OK handler parses this box's Amount and rejects it when the text is not a number or
        /// the value is zero or less.
        /// </summary>
        private XCurrencyMaskTextBox txtAmount;

        /// <summary>
        /// Releases the designer container only when disposing is true, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the payment date group in the second top panel and the certificate details group
        /// across the body panel, and wires the OK and Search clicks. Layout stays suspended until
        /// every control is set, then resumes once.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPaymentInfo = new System.Windows.Forms.GroupBox();
            this.txtAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            this.lblBalance = new System.Windows.Forms.Label();
            this.lblExpires = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dateTransaction = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlTopTwo.SuspendLayout();
            this.pnlTopThree.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlBalanceButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpPaymentInfo.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTopOne
            // 
            this.pnlTopOne.Enabled = false;
            this.pnlTopOne.Size = new System.Drawing.Size(619, 10);
            this.pnlTopOne.TabIndex = 0;
            // 
            // pnlTopTwo
            // 
            this.pnlTopTwo.Controls.Add(this.groupBox1);
            this.pnlTopTwo.Location = new System.Drawing.Point(0, 10);
            this.pnlTopTwo.Size = new System.Drawing.Size(619, 65);
            this.pnlTopTwo.TabIndex = 1;
            // 
            // pnlTopThree
            // 
            this.pnlTopThree.Location = new System.Drawing.Point(0, 75);
            this.pnlTopThree.Size = new System.Drawing.Size(619, 82);
            this.pnlTopThree.TabIndex = 2;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 367);
            this.pnlBottom.Size = new System.Drawing.Size(619, 64);
            this.pnlBottom.TabIndex = 23;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.grpPaymentInfo);
            this.pnlBody.Location = new System.Drawing.Point(0, 157);
            this.pnlBody.Size = new System.Drawing.Size(619, 210);
            this.pnlBody.TabIndex = 22;
            // 
            // selectGuestControl
            // 
            this.selectGuestControl.Size = new System.Drawing.Size(619, 82);
            this.selectGuestControl.TabIndex = 3;
            // 
            // pnlBalanceButtons
            // 
            this.pnlBalanceButtons.Size = new System.Drawing.Size(619, 64);
            this.pnlBalanceButtons.TabIndex = 24;
            // 
            // lblNotes
            // 
            this.lblNotes.TabIndex = 26;
            // 
            // txtNotes
            // 
            this.txtNotes.TabIndex = 25;
            this.ruleValidationProvider.SetValidateRules(this.txtNotes, true);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(457, 34);
            this.btnOk.TabIndex = 30;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(538, 34);
            this.btnCancel.TabIndex = 31;
            // 
            // grpPaymentInfo
            // 
            this.grpPaymentInfo.Controls.Add(this.txtAmount);
            this.grpPaymentInfo.Controls.Add(this.lblBalance);
            this.grpPaymentInfo.Controls.Add(this.lblExpires);
            this.grpPaymentInfo.Controls.Add(this.lblNumber);
            this.grpPaymentInfo.Controls.Add(this.label7);
            this.grpPaymentInfo.Controls.Add(this.label6);
            this.grpPaymentInfo.Controls.Add(this.label5);
            this.grpPaymentInfo.Controls.Add(this.label4);
            this.grpPaymentInfo.Controls.Add(this.lblFrom);
            this.grpPaymentInfo.Controls.Add(this.lblTo);
            this.grpPaymentInfo.Controls.Add(this.label1);
            this.grpPaymentInfo.Controls.Add(this.btnSearch);
            this.grpPaymentInfo.Controls.Add(this.label3);
            this.grpPaymentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPaymentInfo.Location = new System.Drawing.Point(0, 0);
            this.grpPaymentInfo.Name = "grpPaymentInfo";
            this.grpPaymentInfo.Size = new System.Drawing.Size(619, 210);
            this.grpPaymentInfo.TabIndex = 0;
            this.grpPaymentInfo.TabStop = false;
            this.grpPaymentInfo.Text = "Enter Payment Information";
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(109, 176);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(113, 20);
            this.txtAmount.TabIndex = 16;
            this.ruleValidationProvider.SetValidateRules(this.txtAmount, true);
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new System.Drawing.Point(109, 152);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(67, 13);
            this.lblBalance.TabIndex = 15;
            this.lblBalance.Text = "[GCBalance]";
            // 
            // lblExpires
            // 
            this.lblExpires.AutoSize = true;
            this.lblExpires.Location = new System.Drawing.Point(109, 126);
            this.lblExpires.Name = "lblExpires";
            this.lblExpires.Size = new System.Drawing.Size(62, 13);
            this.lblExpires.TabIndex = 14;
            this.lblExpires.Text = "[GCExpires]";
            // 
            // lblNumber
            // 
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(109, 101);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(65, 13);
            this.lblNumber.TabIndex = 12;
            this.lblNumber.Text = "[GCNumber]";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(78, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Amount to use:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 152);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Balance:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Expires:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Number:";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(109, 76);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(107, 13);
            this.lblFrom.TabIndex = 7;
            this.lblFrom.Text = "[GCFromGuestName]";
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(109, 52);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(84, 13);
            this.lblTo.TabIndex = 6;
            this.lblTo.Text = "[GCGuestName]";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "From:";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(9, 20);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(164, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "Search for Gift Certificate";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.BtnSearchClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "To:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateTransaction);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(619, 65);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Payment Date";
            // 
            // dateTransaction
            // 
            this.dateTransaction.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTransaction.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateTransaction.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateTransaction.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateTransaction.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateTransaction.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateTransaction.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTransaction.FormattingEnabled = true;
            this.dateTransaction.Location = new System.Drawing.Point(127, 21);
            this.dateTransaction.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateTransaction.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateTransaction.Name = "dateTransaction";
            this.dateTransaction.RangeSelect = false;
            this.dateTransaction.Size = new System.Drawing.Size(159, 21);
            this.dateTransaction.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateTransaction.TabIndex = 2;
            this.dateTransaction.Text = "9/24/2007";
            this.ruleValidationProvider.SetValidateRules(this.dateTransaction, true);
            this.dateTransaction.Value = new System.DateTime(2007, 9, 24, 0, 0, 0, 0);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Record on this date:";
            // 
            // AddTransactionHouseGiftCertificate
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(619, 431);
            this.Name = "AddTransactionHouseGiftCertificate";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.UseTabIndex);
            this.Text = "House Gift Certificate";
            this.pnlTopTwo.ResumeLayout(false);
            this.pnlTopThree.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlBalanceButtons.ResumeLayout(false);
            this.pnlBalanceButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpPaymentInfo.ResumeLayout(false);
            this.grpPaymentInfo.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public AddTransactionHouseGiftCertificate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the base first, then relabels the guest selector and fills the date and
        /// certificate fields by action type. Any other action type leaves the date and labels as
        /// the designer set them.
        /// </summary>
        public override void AddBindings(TransactionRequestType requestType,
                                         TransactionActionType actionType,
                                         UserCollectionROLite autoCompleteUsers,
                                         TransactionManager transManager,
                                         Transaction transaction,
                                         Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";

            // Filled with the amount due on load; BindAccount may overwrite it with a value capped
            // by the certificate balance.
            txtAmount.Amount = GetAmountDue();

            if (actionType == TransactionActionType.Edit)
            {
                // On an edit the certificate comes from the existing transaction, so OK can pass
                // without a new search.
                _accountUsed = _transaction.PaymentAccount;
                SetTransactionDate(dateTransaction, transaction.InsertDate);
                // Needs _accountUsed to be a GiftCertificateAccount, because BindAccount casts it
                // without a check.
                BindAccount();
            }
            else if (actionType == TransactionActionType.Create)
            {
                SetTransactionDate(dateTransaction, DateTime.Now);
                // A new payment starts with no certificate, so the designer placeholder texts are
                // cleared until one is searched for.
                lblTo.Text = "";
                lblFrom.Text = "";
                lblNumber.Text = "";
                lblExpires.Text = "";
                lblBalance.Text = "";
            }
        }

        /// <summary>
        /// Copies the selected certificate onto the labels and the amount box. The cast throws if
        /// _accountUsed holds another account type.
        /// </summary>
        private void BindAccount()
        {
            GiftCertificateAccount account = (GiftCertificateAccount)_accountUsed;

            lblTo.Text = account.To;
            lblFrom.Text = account.From;
            lblNumber.Text = account.AccountNumber;
            string expireDate = "Never";
            decimal? amount = null;
            // With no expiration date the label reads "Never" instead of a date.
            if (account.ExpirationDate != null) expireDate = account.ExpirationDate.Value.ToShortDateString();
            // When this returns null, the amount box keeps whatever it already held.
            amount = GetAmountDue_Value();
            if (amount != null)
            {
                // Prefills the lesser of the certificate balance and the amount due, so an edit
                // never suggests more than the certificate holds. For example, balance 40.00 and
                // due 65.00 gives 40.00.
                txtAmount.Text = Math.Min(account.Balance, amount.Value).ToString("N");
            }
            lblExpires.Text = expireDate;
            // The balance is shown as currency with two decimals, while the amount box above uses
            // plain number format with no symbol.
            lblBalance.Text = account.Balance.ToString("C2");
        }

        /// <summary>
        /// Writes the chosen guest's ID and first-name-first full name onto the payment account of
        /// the transaction being edited.
        /// </summary>
        protected override void BindSelectedUser()
        {
            if (_transaction != null)
            {
                // Skipped when no transaction exists yet, as in the add case, so the selected
                // guest is written only onto an existing payment account.
                _transaction.PaymentAccount.ReferenceID = _selectedUser.ID;
                _transaction.PaymentAccount.NameOnAccount = _selectedUser.FullNameFirstFirst;
            }
        }

        /// <summary>
        /// Each check returns early and leaves the dialog open, so the user can correct the entry
        /// and press OK again.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Each early return puts the cursor back, because the wait cursor set above is
            // otherwise left showing.
            if (!ValidateSelectedUser())
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            decimal amount;
            // Empty or non-numeric text fails TryParse, and an entry such as 0.00 parses but is
            // refused as not positive.
            if (!Decimal.TryParse(txtAmount.Amount, out amount) || amount <= 0)
            {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = Cursors.Default;
                return;
            }

            if (_accountUsed == null)
            {
                ShowFormValidationError("You must have a valid gift certificate selected");
                Cursor.Current = Cursors.Default;
                return;
            }

            GiftCertificateAccount giftCert = (GiftCertificateAccount)_accountUsed;
            // Only partial payments are capped by the balance. A credit, or any other request
            // type, passes through with any parsed amount.
            if (_requestType == TransactionRequestType.PaymentHouseGift &&
                giftCert.Balance < amount)
            {
                ShowFormValidationError("This payment exceeds the value of the gift certificate");
                Cursor.Current = Cursors.Default;
                return;
            }

            // Stays Payment unless the request type is RefundHouseGift.
            Transaction.TransactionType transType = Transaction.TransactionType.Payment;
            if (_requestType == TransactionRequestType.RefundHouseGift)
            {
                transType = Transaction.TransactionType.Refund; //charge shows as credit because the only way to generate then is through a new gc charge
                // A credit is stored as a negative amount, so entering 25.00 records -25.00. The
                // balance check above has already run on the positive value.
                amount = amount * -1m;
            }
            if (_actionType == TransactionActionType.Edit)
            {
                // Captured before UpdateExistingTransaction, which may change _transaction.Amount,
                // so the balance adjustment can undo the old amount.
                decimal oldAmount = _transaction.Amount;
                if (!UpdateExistingTransaction(_accountUsed, amount, false, GetTransactionDate()))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
                //update account
                giftCert.BeginEdit();
                // Runs only after UpdateExistingTransaction succeeds, so the balance moves only
                // when the transaction edit is accepted. It gets the old and new amounts; for a
                // credit the new amount is already negative.
                giftCert.ManualAdjustBalanceForTransaction(oldAmount, amount);
                giftCert.ApplyEdit();
                giftCert.SuppressMarkAsChild();
                giftCert.Save();
            }
            else if (_actionType == TransactionActionType.Create)
            {
                string errorMessage;
                // Unlike the edit path, this path makes no balance adjustment here; the amount and
                // type go straight to CreateAndPersistNewTransaction.
                if (!CreateAndPersistNewTransaction(false, amount, transType,
                                                    GetTransactionDate(),
                                                    null, null, out errorMessage, null, false, false, true, false))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            Cursor.Current = Cursors.Default;
            // Reached only when every check and the save step succeed, so an OK result tells the
            // caller that a transaction was stored.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Loads every house gift certificate, sorts them by display number, drops those the
        /// request type cannot use, and lets the user pick one.
        /// </summary>
        private void BtnSearchClick(object sender, EventArgs e)
        {
            var account = _accountUsed as GiftCertificateAccount;

            var crit = new PaymentAccountCollection.Criteria();
            crit.AccountType = PaymentAccountBase.PaymentAccountType.GiftCertificate;
            // Zero and negative balances are loaded too, and the loop below decides which ones
            // stay.
            crit.OnlyPositiveBalance = false;
            crit.SubType = "House";
            var accounts = PaymentAccountCollection.Get(crit);

            accounts.MagicSort("DisplayAccountNumber", ListSortDirection.Ascending);

            //remove any unusable gc's
            for (int i = accounts.Count - 1; i >= 0; i--)
            {
                var gc = (GiftCertificateAccount)accounts[i];
                if ((_requestType == TransactionRequestType.RefundHouseGift) && gc.Balance < 0)
                    accounts.RemoveAt(i);
                else if (_requestType == TransactionRequestType.PaymentHouseGift && gc.Balance <= 0)
                    accounts.RemoveAt(i);
            }

            // The current account goes in only as the out target and is replaced by the list's
            // choice. On Cancel nothing below runs and _accountUsed stays as it was.
            DialogResult result = PaymentAccountList.ShowList<GiftCertificateAccount>(null, accounts, this, out account);

            if (result == DialogResult.OK)
            {
                // A null ExpirationDate makes this comparison false, so a certificate that never
                // expires skips the warning. An expired one can still be chosen if the user
                // answers Yes.
                if (account.ExpirationDate <= DateTime.Now)
                {
                    if (PmsForm.ShowDefaultYesNoWarning(this, Messages.GiftCertExpiredTitle,
                        Messages.GiftCertExpiredMessage) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Set only after the expiry prompt, so answering No leaves the earlier certificate
                // selected.
                _accountUsed = account;
                _accountUsed.ApplyEdit();
                _accountUsed.SuppressMarkAsChild(); // the commit saves the certificate's balance on its own
                BindAccount();
            }
        }
    }
}
