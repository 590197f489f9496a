namespace Norvedex.Pms.Client.PaymentControls
{
	partial class AddTransactionCashPayment
	{
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpPaymentInfo;
		private System.Windows.Forms.Label label1;
		private Norvedex.Common.UI.Win.XCurrencyMaskTextBox txtAmount;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
		private Norvedex.Common.UI.Win.XDateTimePicker dateTransaction;
		private Norvedex.Common.UI.Win.XButton btnPayFull;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.grpPaymentInfo = new System.Windows.Forms.GroupBox();
            this.btnPayFull = new Norvedex.Common.UI.Win.XButton();
            this.txtAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            this.label1 = new System.Windows.Forms.Label();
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
            this.pnlBottom.Location = new System.Drawing.Point(0, 215);
            this.pnlBottom.Size = new System.Drawing.Size(619, 64);
            this.pnlBottom.TabIndex = 23;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.grpPaymentInfo);
            this.pnlBody.Location = new System.Drawing.Point(0, 157);
            this.pnlBody.Size = new System.Drawing.Size(619, 58);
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
            this.btnOk.Location = new System.Drawing.Point(493, 34);
            this.btnOk.TabIndex = 30;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(574, 34);
            this.btnCancel.TabIndex = 31;
            // 
            // grpPaymentInfo
            // 
            this.grpPaymentInfo.Controls.Add(this.btnPayFull);
            this.grpPaymentInfo.Controls.Add(this.txtAmount);
            this.grpPaymentInfo.Controls.Add(this.label1);
            this.grpPaymentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPaymentInfo.Location = new System.Drawing.Point(0, 0);
            this.grpPaymentInfo.Name = "grpPaymentInfo";
            this.grpPaymentInfo.Size = new System.Drawing.Size(619, 58);
            this.grpPaymentInfo.TabIndex = 0;
            this.grpPaymentInfo.TabStop = false;
            this.grpPaymentInfo.Text = "Enter Payment Information";
            // 
            // btnPayFull
            // 
            this.btnPayFull.Location = new System.Drawing.Point(189, 21);
            this.btnPayFull.Name = "btnPayFull";
            this.btnPayFull.Size = new System.Drawing.Size(94, 23);
            this.btnPayFull.TabIndex = 12;
            this.btnPayFull.Text = "Pay In Full";
            this.btnPayFull.UseVisualStyleBackColor = true;
            this.btnPayFull.Click += new System.EventHandler(this.BtnPayFullClick);
            // 
            // txtAmount
            // 
            this.txtAmount.Location = new System.Drawing.Point(70, 22);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(113, 20);
            this.txtAmount.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtAmount, true);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Amount:";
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
            this.dateTransaction.Location = new System.Drawing.Point(127, 22);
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
            this.label2.Location = new System.Drawing.Point(18, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Record on this date:";
            // 
            // AddTransactionCashPayment
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(619, 279);
            this.Name = "AddTransactionCashPayment";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Format);
            this.Text = "Cash";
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
