/*
 * A dialog form built on AddTransactionBaseForm records a payment or refund against a group
 * account, or edits an existing transaction. AddBindings fills the amount with the amount due.
 * When editing, it takes the account and date from the transaction. When creating, the caller
 * supplies the account through AccountUsed, which also fills the account labels. BtnOkClick then
 * checks the selected user, the amount, the account and, for payments, the balance. It then either
 * updates the transaction and adjusts the account by the old and new amounts, or creates a new
 * transaction, and closes with OK only after these succeed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Records a payment or refund against a group account, or edits an existing transaction when
    /// reversing. Only the reverse path changes the account balance here.
    /// </summary>
    public class AddTransactionGroup : AddTransactionBaseForm
    {
        private System.ComponentModel.IContainer components;

        #region UI Controls
        private System.Windows.Forms.GroupBox grpPaymentInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private Norvedex.Common.UI.Win.XDateTimePicker dateTransaction;
        private Norvedex.Common.UI.Win.XCurrencyMaskTextBox txtAmount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblAccountName;
        private System.Windows.Forms.Label lblAccountOwner;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblAccountBalance;
        private System.Windows.Forms.Label lblAccountNumber;
        #endregion

        public AddTransactionGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reverse takes the account and date from the transaction being changed. Add defaults the
        /// date to now and blanks the account labels until AccountUsed is set.
        /// </summary>
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType,
            UserCollectionROLite autoCompleteUsers, TransactionManager transManager, 
            Transaction transaction, Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";
            // selectGuestControl and GetAmountDue come from the base form, and the amount box
            // starts at the amount due for both edit and create.
            txtAmount.Amount = GetAmountDue();            
            
            if (actionType == TransactionActionType.Edit)
            {
                // This must be set before BindAccount, which casts it to GroupAccount.
                _accountUsed = _transaction.PaymentAccount;
                // Edit keeps the transaction's original insert date instead of the current time.
                SetTransactionDate(dateTransaction, transaction.InsertDate);
                BindAccount();

            }
            else if (actionType == TransactionActionType.Create)
            {
                SetTransactionDate(dateTransaction, DateTime.Now);                
                // Clearing the labels hides the bracketed designer placeholder text until an
                // account is assigned.
                lblAccountOwner.Text = "";
                lblAccountName.Text = "";
                lblAccountNumber.Text = "";
                lblAccountBalance.Text = "";
                lblAccountBalance.Text = ""; 
            }

        }
        
        /// <summary>
        /// Precondition: _accountUsed is a GroupAccount. A null casts to null and then throws on
        /// NameOnAccount; any other account type throws on the cast.
        /// </summary>
        private void BindAccount()
        {
            GroupAccount account = (GroupAccount)_accountUsed;
            lblAccountOwner.Text = account.NameOnAccount;
            lblAccountName.Text = account.Name; 
            lblAccountNumber.Text = account.AccountNumber;
            // The balance is formatted as currency with two decimals, for example 1234.5 becomes
            // $1,234.50 under a US culture.
            lblAccountBalance.Text = account.Balance.ToString("C2"); 
        }

        /// <summary>
        /// The wait cursor is set here, so every early return must restore the default cursor.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Each check below shows its own message, restores the cursor and returns, leaving the
            // dialog open for correction.
            if (!ValidateSelectedUser())
            {              
                Cursor.Current = Cursors.Default;
                return;            
            }

            decimal amount;
            // Text that does not parse fails, and so do zero and negative amounts, so both 0.00
            // and -5 are rejected.
            if(!Decimal.TryParse(txtAmount.Amount, out amount) || amount <= 0)
            {
               ShowFormValidationError(Messages.NumericAndPositiveMessage);
               Cursor.Current = Cursors.Default;
                return;
            }

            // On create this stays null until AccountUsed has been assigned, because AddBindings
            // does not set it on that path.
            if (_accountUsed == null)
            {
                ShowFormValidationError("You must have a valid Group Account account selected");
                Cursor.Current = Cursors.Default;
                return; 
            }
            
            // An account of any other type throws an InvalidCastException here.
            GroupAccount account = (GroupAccount)_accountUsed;
           
            // Only payments are checked against the balance, and the check uses the amount as
            // entered, before a refund is negated. With a balance of 50.00, a payment of 80.00 is
            // rejected but a refund of 80.00 passes.
            if (_requestType == TransactionRequestType.PaymentGroup && account.Balance < amount)
            {
                ShowFormValidationError("This payment exceeds the balance of the selected Group account");
                Cursor.Current = Cursors.Default;
                return;
            }

            // Any request type other than RefundGroup, including PaymentGroup, is recorded as a
            // payment.
            Transaction.TransactionType type = Transaction.TransactionType.Payment;

            if (_requestType == TransactionRequestType.RefundGroup)
            {
                type = Transaction.TransactionType.Refund;
                // Refunds are stored as negative amounts, so 25.00 becomes -25.00.
                amount *= -1; 
            }

            // An action type that is neither Edit nor Create saves nothing but still reaches the
            // code that closes the dialog with OK.
            if (_actionType == TransactionActionType.Edit)
            {
                // This is captured before the transaction is overwritten, so the balance can be
                // adjusted by the difference.
                decimal oldAmount = _transaction.Amount;
                // The date is written onto the transaction before the update call, and the same
                // date is also passed to that call.
                _transaction.InsertDate = GetTransactionDate();

                // If the update fails, the account balance is left untouched and the dialog stays
                // open.
                if (!UpdateExistingTransaction(_accountUsed, amount, false, GetTransactionDate()))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }

                //update the balances of the deposit amount to be of the same amount of the payment adding
                account.BeginEdit();
                // This gets both the replaced amount and the new one, for example 100.00 replaced
                // by 60.00.
                account.ManualAdjustBalanceForTransaction(oldAmount, amount);
                // BeginEdit and ApplyEdit bracket the balance change, and Save follows ApplyEdit,
                // so the saved account carries the adjusted balance.
                account.ApplyEdit(); 
                account.SuppressMarkAsChild();
                account.Save();
            }
            else if (_actionType == TransactionActionType.Create)
            {
                string accountNumber; 
                // Only the transaction is persisted here; this method makes no balance adjustment
                // on Add.
                if (!CreateAndPersistNewTransaction(false, amount, type, GetTransactionDate(), null, null, out accountNumber, null, false, false, true, false))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }               
            }

            // This point is reached only after every check and the save for the chosen action have
            // succeeded.
            Cursor.Current = Cursors.Default; 
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Properties
        
        /// <summary>
        /// Write-only. Assigning it refreshes the account labels at once.
        /// </summary>
        public GroupAccount AccountUsed
        {
            // On create, assigning this after AddBindings fills the labels that AddBindings
            // cleared. It also gives BtnOkClick the account it requires.
            set 
            {
                _accountUsed = value; 
                BindAccount(); 
            }
        }
        
        #endregion

        #region Clean Up

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is btnOk, so Enter anywhere on the form runs BtnOkClick. CancelButton is
        /// btnCancel, so Escape cancels the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPaymentInfo = new System.Windows.Forms.GroupBox();
            this.txtAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            this.lblAccountBalance = new System.Windows.Forms.Label();
            this.lblAccountNumber = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblAccountName = new System.Windows.Forms.Label();
            this.lblAccountOwner = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dateTransaction = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlTopTwo.SuspendLayout();
            this.pnlTopThree.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlBalanceButtons.SuspendLayout();
            this.grpPaymentInfo.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTopOne
            // 
            this.pnlTopOne.Enabled = false;
            this.pnlTopOne.Size = new System.Drawing.Size(627, 10);
            this.pnlTopOne.TabIndex = 0;
            // 
            // pnlTopTwo
            // 
            this.pnlTopTwo.Controls.Add(this.groupBox1);
            this.pnlTopTwo.Location = new System.Drawing.Point(0, 10);
            this.pnlTopTwo.Size = new System.Drawing.Size(627, 65);
            this.pnlTopTwo.TabIndex = 1;
            // 
            // pnlTopThree
            // 
            this.pnlTopThree.Location = new System.Drawing.Point(0, 75);
            this.pnlTopThree.Size = new System.Drawing.Size(627, 82);
            this.pnlTopThree.TabIndex = 2;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 308);
            this.pnlBottom.Size = new System.Drawing.Size(627, 64);
            this.pnlBottom.TabIndex = 23;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.grpPaymentInfo);
            this.pnlBody.Location = new System.Drawing.Point(0, 157);
            this.pnlBody.Size = new System.Drawing.Size(627, 151);
            this.pnlBody.TabIndex = 22;
            // 
            // selectGuestControl
            // 
            this.selectGuestControl.Size = new System.Drawing.Size(627, 82);
            this.selectGuestControl.TabIndex = 3;
            // 
            // pnlBalanceButtons
            // 
            this.pnlBalanceButtons.Size = new System.Drawing.Size(627, 64);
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
            this.btnOk.Location = new System.Drawing.Point(519, 34);
            this.btnOk.TabIndex = 30;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(600, 34);
            this.btnCancel.TabIndex = 31;
            // 
            // grpPaymentInfo
            // 
            this.grpPaymentInfo.Controls.Add(this.txtAmount);
            this.grpPaymentInfo.Controls.Add(this.lblAccountBalance);
            this.grpPaymentInfo.Controls.Add(this.lblAccountNumber);
            this.grpPaymentInfo.Controls.Add(this.label7);
            this.grpPaymentInfo.Controls.Add(this.label5);
            this.grpPaymentInfo.Controls.Add(this.label4);
            this.grpPaymentInfo.Controls.Add(this.lblAccountName);
            this.grpPaymentInfo.Controls.Add(this.lblAccountOwner);
            this.grpPaymentInfo.Controls.Add(this.label1);
            this.grpPaymentInfo.Controls.Add(this.label3);
            this.grpPaymentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPaymentInfo.Location = new System.Drawing.Point(0, 0);
            this.grpPaymentInfo.Name = "grpPaymentInfo";
            this.grpPaymentInfo.Size = new System.Drawing.Size(627, 151);
            this.grpPaymentInfo.TabIndex = 0;
            this.grpPaymentInfo.TabStop = false;
            this.grpPaymentInfo.Text = "Enter Payment Information";
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(105, 117);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(113, 20);
            this.txtAmount.TabIndex = 16;
            this.ruleValidationProvider.SetValidateRules(this.txtAmount, true);
            // 
            // lblAccountBalance
            // 
            this.lblAccountBalance.AutoSize = true;
            this.lblAccountBalance.Location = new System.Drawing.Point(105, 95);
            this.lblAccountBalance.Name = "lblAccountBalance";
            this.lblAccountBalance.Size = new System.Drawing.Size(106, 13);
            this.lblAccountBalance.TabIndex = 14;
            this.lblAccountBalance.Text = "[PPAccountBalance]";
            // 
            // lblAccountNumber
            // 
            this.lblAccountNumber.AutoSize = true;
            this.lblAccountNumber.Location = new System.Drawing.Point(105, 70);
            this.lblAccountNumber.Name = "lblAccountNumber";
            this.lblAccountNumber.Size = new System.Drawing.Size(104, 13);
            this.lblAccountNumber.TabIndex = 12;
            this.lblAccountNumber.Text = "[PPAccountNumber]";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 120);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(78, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Amount to use:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 95);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Account Balance:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Account Number:";
            // 
            // lblAccountName
            // 
            this.lblAccountName.AutoSize = true;
            this.lblAccountName.Location = new System.Drawing.Point(105, 45);
            this.lblAccountName.Name = "lblAccountName";
            this.lblAccountName.Size = new System.Drawing.Size(89, 13);
            this.lblAccountName.TabIndex = 7;
            this.lblAccountName.Text = "[PPAcountName]";
            // 
            // lblAccountOwner
            // 
            this.lblAccountOwner.AutoSize = true;
            this.lblAccountOwner.Location = new System.Drawing.Point(105, 21);
            this.lblAccountOwner.Name = "lblAccountOwner";
            this.lblAccountOwner.Size = new System.Drawing.Size(98, 13);
            this.lblAccountOwner.TabIndex = 6;
            this.lblAccountOwner.Text = "[PPAccountOwner]";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Account Name:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Account Owner:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateTransaction);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(627, 65);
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
            // AddTransactionGroup
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(627, 372);
            this.Name = "AddTransactionGroup";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.XTabScheme);
            this.Text = "Group ";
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
        #endregion
    }
}
