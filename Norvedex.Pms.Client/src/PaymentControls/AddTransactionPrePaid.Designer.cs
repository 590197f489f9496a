namespace Norvedex.Pms.Client.PaymentControls {
    partial class AddTransactionPrePaid {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpPaymentInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private Norvedex.Common.UI.Win.XDateTimePicker dateTransaction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblAccountName;
        private System.Windows.Forms.Label lblAccountOwner;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblAccountBalance;
        private System.Windows.Forms.Label lblAccountNumber;
        private Norvedex.Common.UI.Win.XCurrencyMaskTextBox txtAmount;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            grpPaymentInfo = new System.Windows.Forms.GroupBox();
            txtAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            lblAccountBalance = new System.Windows.Forms.Label();
            lblAccountNumber = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            lblAccountName = new System.Windows.Forms.Label();
            lblAccountOwner = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            btnSearch = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            dateTransaction = new Norvedex.Common.UI.Win.XDateTimePicker();
            label2 = new System.Windows.Forms.Label();
            pnlTopTwo.SuspendLayout();
            pnlTopThree.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlBody.SuspendLayout();
            pnlBalanceButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            grpPaymentInfo.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // pnlTopOne
            // 
            pnlTopOne.Enabled = false;
            pnlTopOne.Size = new System.Drawing.Size(619, 10);
            pnlTopOne.TabIndex = 0;
            // 
            // pnlTopTwo
            // 
            pnlTopTwo.Controls.Add(groupBox1);
            pnlTopTwo.Location = new System.Drawing.Point(0, 10);
            pnlTopTwo.Size = new System.Drawing.Size(619, 65);
            pnlTopTwo.TabIndex = 1;
            // 
            // pnlTopThree
            // 
            pnlTopThree.Location = new System.Drawing.Point(0, 75);
            pnlTopThree.Size = new System.Drawing.Size(619, 82);
            pnlTopThree.TabIndex = 2;
            // 
            // pnlBottom
            // 
            pnlBottom.Location = new System.Drawing.Point(0, 338);
            pnlBottom.Size = new System.Drawing.Size(619, 64);
            pnlBottom.TabIndex = 23;
            // 
            // pnlBody
            // 
            pnlBody.Controls.Add(grpPaymentInfo);
            pnlBody.Location = new System.Drawing.Point(0, 157);
            pnlBody.Size = new System.Drawing.Size(619, 181);
            pnlBody.TabIndex = 22;
            // 
            // selectGuestControl
            // 
            selectGuestControl.Size = new System.Drawing.Size(619, 82);
            selectGuestControl.TabIndex = 3;
            // 
            // pnlBalanceButtons
            // 
            pnlBalanceButtons.Size = new System.Drawing.Size(619, 64);
            pnlBalanceButtons.TabIndex = 24;
            // 
            // lblNotes
            // 
            lblNotes.TabIndex = 26;
            // 
            // txtNotes
            // 
            ruleValidationProvider.SetValidateRules(txtNotes, true);
            txtNotes.TabIndex = 25;
            // 
            // btnOk
            // 
            btnOk.Location = new System.Drawing.Point(475, 34);
            btnOk.TabIndex = 30;
            btnOk.Click += new System.EventHandler(BtnOkClick);
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(556, 34);
            btnCancel.TabIndex = 31;
            // 
            // grpPaymentInfo
            // 
            grpPaymentInfo.Controls.Add(txtAmount);
            grpPaymentInfo.Controls.Add(lblAccountBalance);
            grpPaymentInfo.Controls.Add(lblAccountNumber);
            grpPaymentInfo.Controls.Add(label7);
            grpPaymentInfo.Controls.Add(label5);
            grpPaymentInfo.Controls.Add(label4);
            grpPaymentInfo.Controls.Add(lblAccountName);
            grpPaymentInfo.Controls.Add(lblAccountOwner);
            grpPaymentInfo.Controls.Add(label1);
            grpPaymentInfo.Controls.Add(btnSearch);
            grpPaymentInfo.Controls.Add(label3);
            grpPaymentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            grpPaymentInfo.Location = new System.Drawing.Point(0, 0);
            grpPaymentInfo.Name = "grpPaymentInfo";
            grpPaymentInfo.Size = new System.Drawing.Size(619, 181);
            grpPaymentInfo.TabIndex = 0;
            grpPaymentInfo.TabStop = false;
            grpPaymentInfo.Text = "Enter Payment Information";
            // 
            // txtAmount
            // 
            txtAmount.Location = new System.Drawing.Point(105, 148);
            txtAmount.Name = "txtAmount";
            txtAmount.Size = new System.Drawing.Size(113, 20);
            txtAmount.TabIndex = 16;
            ruleValidationProvider.SetValidateRules(txtAmount, true);
            // 
            // lblAccountBalance
            // 
            lblAccountBalance.AutoSize = true;
            lblAccountBalance.Location = new System.Drawing.Point(105, 126);
            lblAccountBalance.Name = "lblAccountBalance";
            lblAccountBalance.Size = new System.Drawing.Size(106, 13);
            lblAccountBalance.TabIndex = 14;
            lblAccountBalance.Text = "[PPAccountBalance]";
            // 
            // lblAccountNumber
            // 
            lblAccountNumber.AutoSize = true;
            lblAccountNumber.Location = new System.Drawing.Point(105, 101);
            lblAccountNumber.Name = "lblAccountNumber";
            lblAccountNumber.Size = new System.Drawing.Size(104, 13);
            lblAccountNumber.TabIndex = 12;
            lblAccountNumber.Text = "[PPAccountNumber]";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(9, 151);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(78, 13);
            label7.TabIndex = 11;
            label7.Text = "Amount to use:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(9, 126);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(92, 13);
            label5.TabIndex = 9;
            label5.Text = "Account Balance:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(9, 101);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(90, 13);
            label4.TabIndex = 8;
            label4.Text = "Account Number:";
            // 
            // lblAccountName
            // 
            lblAccountName.AutoSize = true;
            lblAccountName.Location = new System.Drawing.Point(105, 76);
            lblAccountName.Name = "lblAccountName";
            lblAccountName.Size = new System.Drawing.Size(89, 13);
            lblAccountName.TabIndex = 7;
            lblAccountName.Text = "[PPAcountName]";
            // 
            // lblAccountOwner
            // 
            lblAccountOwner.AutoSize = true;
            lblAccountOwner.Location = new System.Drawing.Point(105, 52);
            lblAccountOwner.Name = "lblAccountOwner";
            lblAccountOwner.Size = new System.Drawing.Size(98, 13);
            lblAccountOwner.TabIndex = 6;
            lblAccountOwner.Text = "[PPAccountOwner]";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 76);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(81, 13);
            label1.TabIndex = 5;
            label1.Text = "Account Name:";
            // 
            // btnSearch
            // 
            btnSearch.Location = new System.Drawing.Point(11, 20);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(162, 23);
            btnSearch.TabIndex = 4;
            btnSearch.Text = "Search for Pre-Paid Account";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += new System.EventHandler(BtnSearchClick);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(9, 52);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(84, 13);
            label3.TabIndex = 2;
            label3.Text = "Account Owner:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(dateTransaction);
            groupBox1.Controls.Add(label2);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(619, 65);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Payment Date";
            // 
            // dateTransaction
            // 
            dateTransaction.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dateTransaction.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            dateTransaction.CalendarMonthBackground = System.Drawing.Color.White;
            dateTransaction.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            dateTransaction.CalendarTitleForeColor = System.Drawing.Color.Black;
            dateTransaction.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            dateTransaction.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dateTransaction.FormattingEnabled = true;
            dateTransaction.Location = new System.Drawing.Point(127, 21);
            dateTransaction.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            dateTransaction.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            dateTransaction.Name = "dateTransaction";
            dateTransaction.RangeSelect = false;
            dateTransaction.Size = new System.Drawing.Size(159, 21);
            dateTransaction.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            dateTransaction.TabIndex = 2;
            dateTransaction.Text = "9/24/2007";
            ruleValidationProvider.SetValidateRules(dateTransaction, true);
            dateTransaction.Value = new System.DateTime(2007, 9, 24, 0, 0, 0, 0);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(18, 25);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(103, 13);
            label2.TabIndex = 0;
            label2.Text = "Record on this date:";
            // 
            // AddTransactionPrePaid
            // 
            AcceptButton = btnOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(619, 402);
            Name = "AddTransactionPrePaid";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            Text = "Pre-Paid";
            pnlTopTwo.ResumeLayout(false);
            pnlTopThree.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBody.ResumeLayout(false);
            pnlBalanceButtons.ResumeLayout(false);
            pnlBalanceButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            grpPaymentInfo.ResumeLayout(false);
            grpPaymentInfo.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
