/*
 * Records a check payment or refund against an invoice in a Windows Forms dialog. AddBindings runs
 * the base setup and puts GetAmountDue's value in the amount box. For edits it also loads the
 * transaction's existing check account and date, and for refunds it renames the full-amount
 * button. On OK the handler checks the guest and the amount, creates the check account or reuses
 * the existing one, copies the text boxes into it and saves it. It then creates or updates the
 * transaction, negating the amount for refunds. The dialog closes with OK only after that step
 * succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client.PaymentControls
{
    /// <summary>
    /// Dialog for recording a check payment or refund. The check details live in a CheckAccount,
    /// which is saved before the transaction is created or updated.
    /// </summary>
    public class AddTransactionCheck : AddTransactionBaseForm
    {
        #region Properties

        private IContainer components;
        private GroupBox grpPaymentInfo;
        private Label label1;
        private XCurrencyMaskTextBox txtAmount;
        private GroupBox groupBox1;
        private Label label2;
        private XDateTimePicker dateTransaction;
        private TextBox txtCheckNumber;
        private Label label3;
        private TextBox txtBankPhone;
        private Label label7;
        private TextBox txtBankName;
        private Label label6;
        private TextBox txtAccountNumber;
        private Label label5;
        private TextBox txtRoutingNumber;
        private Label label4;
        /// <summary>
        /// Its caption changes to "Refund in full" for refund requests, and its click handler then
        /// fills in the total paid instead of the amount due.
        /// </summary>
        private XButton btnPayFull;

        #endregion


        #region Construction & Initialization

        public AddTransactionCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base call comes first, and the controls are filled after it. For an action type
        /// other than Edit or Create, the date picker keeps the value set in InitializeComponent.
        /// </summary>
        public override void AddBindings(TransactionRequestType requestType, TransactionActionType actionType, UserCollectionROLite autoCompleteUsers, TransactionManager transManager, Transaction transaction, Invoice invoice)
        {
            base.AddBindings(requestType, actionType, autoCompleteUsers, transManager, transaction, invoice);
            selectGuestControl.Text = "Assign Payment To";

            // The box starts at the amount due even for edits and refunds, so the user or the
            // full-amount button must replace it when that figure is not wanted.
            txtAmount.Amount = GetAmountDue();
            if (actionType == TransactionActionType.Edit)
            {
                // Edit reuses the transaction's existing account, so saving updates it instead of
                // adding another. The cast throws if that account is not a CheckAccount.
                _accountUsed = (CheckAccount)_transaction.PaymentAccount;

                SetTransactionDate(dateTransaction, transaction.InsertDate);

                txtAccountNumber.Text = ((CheckAccount)_accountUsed).AccountNumber;
                txtCheckNumber.Text = ((CheckAccount)_accountUsed).CheckNumber;
                txtRoutingNumber.Text = ((CheckAccount)_accountUsed).RoutingNumber;
                txtBankName.Text = ((CheckAccount)_accountUsed).BankName;
                txtBankPhone.Text = ((CheckAccount)_accountUsed).BankPhone;
            }
            else if (actionType == TransactionActionType.Create)
                SetTransactionDate(dateTransaction, DateTime.Now);

            // Override the text of the pay in full button if we are performing a refund
            if (requestType == TransactionRequestType.RefundCheck)
                btnPayFull.Text = "Refund in full";
        }

        /// <summary>
        /// _accountUsed must be set before this runs, since every line dereferences it. BtnOkClick
        /// sets it just before the call.
        /// </summary>
        private void SaveAccount()
        {
            ((CheckAccount)_accountUsed).AccountNumber = txtAccountNumber.Text;
            ((CheckAccount)_accountUsed).CheckNumber = txtCheckNumber.Text;
            ((CheckAccount)_accountUsed).RoutingNumber = txtRoutingNumber.Text;
            // Name and reference come from the selected guest, so ValidateSelectedUser must pass
            // before this runs.
            _accountUsed.NameOnAccount = _selectedUser.FullNameFirstFirst;
            // The account number is assigned above first, so the name is built from the number
            // just entered.
            _accountUsed.Name = "Check #" + ((CheckAccount)_accountUsed).DisplayAccountNumber;
            _accountUsed.BankPhone = txtBankPhone.Text;
            _accountUsed.BankName = txtBankName.Text;
            _accountUsed.ReferenceID = _selectedUser.ID;

            _accountUsed.ApplyEdit();
            _accountUsed.SuppressMarkAsChild();
            // Save returns the persisted object, and the field is replaced with it so later steps
            // use the saved account.
            _accountUsed = (CheckAccount)_accountUsed.Save();
        }

        #endregion


        /// <summary>
        /// This handler is attached to btnOk in InitializeComponent. Each early return leaves the
        /// account and transaction exactly as the last completed step left them.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            if (!ValidateSelectedUser())
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            decimal amount;
            // Text that is not a decimal stops here with nothing saved.
            if (!decimal.TryParse(txtAmount.Amount, out amount))
            {
                ShowFormValidationError(Messages.NumericAndPositiveMessage);
                Cursor.Current = Cursors.Default;
                return;
            }

            // An account is created only once. If a later step fails, a retry reuses the account
            // already saved.
            if (_accountUsed == null)
                _accountUsed = CheckAccount.New(Session.State.Token, _selectedUser);

            // The account is saved before the transaction, so it stays saved even when the
            // transaction step below fails.
            SaveAccount();
            var addTransactionType = Transaction.TransactionType.Payment;
            // The type stays Payment unless the request is RefundCheck, and the sign change below
            // applies only to refunds.
            if (_requestType == TransactionRequestType.RefundCheck)
            {
                addTransactionType = Transaction.TransactionType.Refund;
                // Refunds are stored as negative amounts, so an entered 50.00 refund is recorded
                // as -50.00.
                amount *= -1;
            }

            if (_actionType == TransactionActionType.Edit)
            {
                // Edit passes the saved account and the signed amount. It does not pass the
                // transaction type computed above.
                if (!UpdateExistingTransaction(_accountUsed, amount, false, GetTransactionDate()))
                {
                    // Every exit path restores the default cursor.
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }
            else if (_actionType == TransactionActionType.Create)
            {
                string errorMsg;
                // Create passes the computed type and the signed amount. The message returned in
                // errorMsg is not read here.
                if (!CreateAndPersistNewTransaction(false, amount, addTransactionType, GetTransactionDate(), null, null, out errorMsg, null, false, false, true, false))
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            Cursor.Current = Cursors.Default;
            // Setting the result before Close lets the caller that opened the dialog see that the
            // transaction step succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Format "N" writes the amount with two decimals and group separators in the current
        /// culture, so 1234.5 becomes "1,234.50" under US settings.
        /// </summary>
        private void BtnPayFullClick(object sender, EventArgs e)
        {
            // Pay in full button is labeled refund, so refund the total of the payments made
            if (_requestType == TransactionRequestType.RefundCheck)
            {
                // Refunding in full uses the total paid on the invoice, not the amount due.
                txtAmount.Amount = Invoice.GetTotalPayments().ToString("N");
                return;
            }

            // For Create this stays zero, so only the invoice's amount due is filled in.
            var currTransAmount = new decimal(0);
            if (_actionType == TransactionActionType.Edit)
                currTransAmount = _transaction.Amount;

            // When editing, this transaction's own amount is added back. For example, 20.00 due
            // plus this payment's 80.00 fills in 100.00.
            txtAmount.Amount = (Invoice.GetAmountDue() + currTransAmount).ToString("N");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the inherited panels and the new group boxes while controls are
        /// added and positioned, then resumed at the end. The OK and full-amount click handlers are
        /// attached here, and several inputs are registered with the validation provider.
        /// </summary>
        private void InitializeComponent()
        {
            grpPaymentInfo = new GroupBox();
            btnPayFull = new XButton();
            txtBankPhone = new TextBox();
            label7 = new Label();
            txtBankName = new TextBox();
            label6 = new Label();
            txtAccountNumber = new TextBox();
            label5 = new Label();
            txtRoutingNumber = new TextBox();
            label4 = new Label();
            txtCheckNumber = new TextBox();
            label3 = new Label();
            txtAmount = new XCurrencyMaskTextBox();
            label1 = new Label();
            groupBox1 = new GroupBox();
            dateTransaction = new XDateTimePicker();
            label2 = new Label();
            pnlTopTwo.SuspendLayout();
            pnlTopThree.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlBody.SuspendLayout();
            pnlBalanceButtons.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            grpPaymentInfo.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            //
            // pnlTopOne
            //
            pnlTopOne.Enabled = false;
            pnlTopOne.Size = new Size(619, 10);
            pnlTopOne.TabIndex = 0;
            //
            // pnlTopTwo
            //
            pnlTopTwo.Controls.Add(groupBox1);
            pnlTopTwo.Location = new Point(0, 10);
            pnlTopTwo.Size = new Size(619, 65);
            pnlTopTwo.TabIndex = 1;
            //
            // pnlTopThree
            //
            pnlTopThree.Location = new Point(0, 75);
            pnlTopThree.Size = new Size(619, 82);
            pnlTopThree.TabIndex = 2;
            //
            // pnlBottom
            //
            pnlBottom.Location = new Point(0, 349);
            pnlBottom.Size = new Size(619, 64);
            pnlBottom.TabIndex = 23;
            //
            // pnlBody
            //
            pnlBody.Controls.Add(grpPaymentInfo);
            pnlBody.Location = new Point(0, 157);
            pnlBody.Size = new Size(619, 192);
            pnlBody.TabIndex = 22;
            //
            // selectGuestControl
            //
            selectGuestControl.Size = new Size(619, 82);
            selectGuestControl.TabIndex = 3;
            //
            // pnlBalanceButtons
            //
            pnlBalanceButtons.Size = new Size(619, 64);
            pnlBalanceButtons.TabIndex = 24;
            //
            // lblNotes
            //
            lblNotes.TabIndex = 26;
            //
            // txtNotes
            //
            txtNotes.TabIndex = 25;
            ruleValidationProvider.SetValidateRules(txtNotes, true);
            //
            // btnOk
            //
            btnOk.Location = new Point(499, 34);
            btnOk.TabIndex = 30;
            btnOk.Click += BtnOkClick;
            //
            // btnCancel
            //
            btnCancel.Location = new Point(580, 34);
            btnCancel.TabIndex = 31;
            //
            // grpPaymentInfo
            //
            grpPaymentInfo.Controls.Add(btnPayFull);
            grpPaymentInfo.Controls.Add(txtBankPhone);
            grpPaymentInfo.Controls.Add(label7);
            grpPaymentInfo.Controls.Add(txtBankName);
            grpPaymentInfo.Controls.Add(label6);
            grpPaymentInfo.Controls.Add(txtAccountNumber);
            grpPaymentInfo.Controls.Add(label5);
            grpPaymentInfo.Controls.Add(txtRoutingNumber);
            grpPaymentInfo.Controls.Add(label4);
            grpPaymentInfo.Controls.Add(txtCheckNumber);
            grpPaymentInfo.Controls.Add(label3);
            grpPaymentInfo.Controls.Add(txtAmount);
            grpPaymentInfo.Controls.Add(label1);
            grpPaymentInfo.Dock = DockStyle.Fill;
            grpPaymentInfo.Location = new Point(0, 0);
            grpPaymentInfo.Name = "grpPaymentInfo";
            grpPaymentInfo.Size = new Size(619, 192);
            grpPaymentInfo.TabIndex = 0;
            grpPaymentInfo.TabStop = false;
            grpPaymentInfo.Text = "Enter Payment Information";
            //
            // btnPayFull
            //
            btnPayFull.Location = new Point(246, 21);
            btnPayFull.Name = "btnPayFull";
            btnPayFull.Size = new Size(94, 23);
            btnPayFull.TabIndex = 12;
            btnPayFull.Text = "Pay In Full";
            btnPayFull.UseVisualStyleBackColor = true;
            btnPayFull.Click += BtnPayFullClick;
            //
            // txtBankPhone
            //
            txtBankPhone.Location = new Point(127, 159);
            txtBankPhone.Name = "txtBankPhone";
            txtBankPhone.Size = new Size(159, 20);
            txtBankPhone.TabIndex = 11;
            ruleValidationProvider.SetValidateRules(txtBankPhone, true);
            //
            // label7
            //
            label7.AutoSize = true;
            label7.Location = new Point(18, 163);
            label7.Name = "label7";
            label7.Size = new Size(69, 13);
            label7.TabIndex = 10;
            label7.Text = "Bank Phone:";
            //
            // txtBankName
            //
            txtBankName.Location = new Point(127, 133);
            txtBankName.Name = "txtBankName";
            txtBankName.Size = new Size(159, 20);
            txtBankName.TabIndex = 9;
            ruleValidationProvider.SetValidateRules(txtBankName, true);
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Location = new Point(18, 137);
            label6.Name = "label6";
            label6.Size = new Size(66, 13);
            label6.TabIndex = 8;
            label6.Text = "Bank Name:";
            //
            // txtAccountNumber
            //
            txtAccountNumber.Location = new Point(127, 106);
            txtAccountNumber.Name = "txtAccountNumber";
            txtAccountNumber.Size = new Size(159, 20);
            txtAccountNumber.TabIndex = 7;
            ruleValidationProvider.SetValidateRules(txtAccountNumber, true);
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Location = new Point(18, 110);
            label5.Name = "label5";
            label5.Size = new Size(90, 13);
            label5.TabIndex = 6;
            label5.Text = "Account Number:";
            //
            // txtRoutingNumber
            //
            txtRoutingNumber.Location = new Point(127, 78);
            txtRoutingNumber.Name = "txtRoutingNumber";
            txtRoutingNumber.Size = new Size(159, 20);
            txtRoutingNumber.TabIndex = 5;
            ruleValidationProvider.SetValidateRules(txtRoutingNumber, true);
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(18, 82);
            label4.Name = "label4";
            label4.Size = new Size(87, 13);
            label4.TabIndex = 4;
            label4.Text = "Routing Number:";
            //
            // txtCheckNumber
            //
            txtCheckNumber.Location = new Point(127, 50);
            txtCheckNumber.Name = "txtCheckNumber";
            txtCheckNumber.Size = new Size(85, 20);
            txtCheckNumber.TabIndex = 3;
            ruleValidationProvider.SetValidateRules(txtCheckNumber, true);
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(18, 54);
            label3.Name = "label3";
            label3.Size = new Size(81, 13);
            label3.TabIndex = 2;
            label3.Text = "Check Number:";
            //
            // txtAmount
            //
            txtAmount.Location = new Point(127, 23);
            txtAmount.Name = "txtAmount";
            txtAmount.Size = new Size(113, 20);
            txtAmount.TabIndex = 1;
            ruleValidationProvider.SetValidateRules(txtAmount, true);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(18, 26);
            label1.Name = "label1";
            label1.Size = new Size(46, 13);
            label1.TabIndex = 0;
            label1.Text = "Amount:";
            //
            // groupBox1
            //
            groupBox1.Controls.Add(dateTransaction);
            groupBox1.Controls.Add(label2);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(619, 65);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Payment Date";
            //
            // dateTransaction
            //
            dateTransaction.CalendarFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dateTransaction.CalendarForeColor = SystemColors.ControlText;
            dateTransaction.CalendarMonthBackground = Color.White;
            dateTransaction.CalendarTitleBackColor = Color.FromArgb(210, 210, 255);
            dateTransaction.CalendarTitleForeColor = Color.Black;
            dateTransaction.CalendarTrailingForeColor = Color.Blue;
            dateTransaction.Format = DateTimePickerFormat.Short;
            dateTransaction.FormattingEnabled = true;
            dateTransaction.Location = new Point(127, 22);
            dateTransaction.MaxDate = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            dateTransaction.MinDate = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            dateTransaction.Name = "dateTransaction";
            dateTransaction.RangeSelect = false;
            dateTransaction.Size = new Size(159, 21);
            dateTransaction.Style = RichDatePicker.DatePickerStyle.Normal;
            dateTransaction.TabIndex = 2;
            dateTransaction.Text = "9/24/2007";
            ruleValidationProvider.SetValidateRules(dateTransaction, true);
            dateTransaction.Value = new DateTime(2007, 9, 24, 0, 0, 0, 0);
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(18, 26);
            label2.Name = "label2";
            label2.Size = new Size(103, 13);
            label2.TabIndex = 0;
            label2.Text = "Record on this date:";
            //
            // AddTransactionCheck
            //
            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(619, 413);
            Name = "AddTransactionCheck";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            Text = "Check";
            pnlTopTwo.ResumeLayout(false);
            pnlTopThree.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBody.ResumeLayout(false);
            pnlBalanceButtons.ResumeLayout(false);
            pnlBalanceButtons.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            grpPaymentInfo.ResumeLayout(false);
            grpPaymentInfo.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
