namespace Norvedex.Pms.Client.PaymentControls
{
    partial class TransactionCaptureDialog
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblBalanceLbl = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel4 = new Norvedex.Common.UI.Win.XLabel();
            this.lblName = new Norvedex.Common.UI.Win.XLabel();
            this.lblCardDetails = new Norvedex.Common.UI.Win.XLabel();
            this.lblCreditCardTransactionId = new Norvedex.Common.UI.Win.XLabel();
            this.lblAuthorizationAmount = new Norvedex.Common.UI.Win.XLabel();
            this.txtCaptureAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOk.Location = new System.Drawing.Point(110, 151);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 41;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(191, 151);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 42;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblBalanceLbl
            // 
            this.lblBalanceLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBalanceLbl.AutoSize = true;
            this.lblBalanceLbl.Location = new System.Drawing.Point(9, 9);
            this.lblBalanceLbl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBalanceLbl.Name = "lblBalanceLbl";
            this.lblBalanceLbl.Size = new System.Drawing.Size(38, 13);
            this.lblBalanceLbl.TabIndex = 43;
            this.lblBalanceLbl.Text = "Name:";
            this.lblBalanceLbl.UseMnemonic = false;
            this.lblBalanceLbl.UseTransparentPainting = false;
            // 
            // xLabel1
            // 
            this.xLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(9, 34);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(65, 13);
            this.xLabel1.TabIndex = 44;
            this.xLabel1.Text = "Card details:";
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // xLabel2
            // 
            this.xLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel2.AutoSize = true;
            this.xLabel2.Location = new System.Drawing.Point(9, 59);
            this.xLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel2.Name = "xLabel2";
            this.xLabel2.Size = new System.Drawing.Size(80, 13);
            this.xLabel2.TabIndex = 45;
            this.xLabel2.Text = "Transaction ID:";
            this.xLabel2.UseMnemonic = false;
            this.xLabel2.UseTransparentPainting = false;
            // 
            // xLabel3
            // 
            this.xLabel3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel3.AutoSize = true;
            this.xLabel3.Location = new System.Drawing.Point(9, 84);
            this.xLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel3.Name = "xLabel3";
            this.xLabel3.Size = new System.Drawing.Size(109, 13);
            this.xLabel3.TabIndex = 46;
            this.xLabel3.Text = "Authorization amount:";
            this.xLabel3.UseMnemonic = false;
            this.xLabel3.UseTransparentPainting = false;
            // 
            // xLabel4
            // 
            this.xLabel4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel4.AutoSize = true;
            this.xLabel4.Location = new System.Drawing.Point(9, 109);
            this.xLabel4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel4.Name = "xLabel4";
            this.xLabel4.Size = new System.Drawing.Size(86, 13);
            this.xLabel4.TabIndex = 47;
            this.xLabel4.Text = "Capture Amount:";
            this.xLabel4.UseMnemonic = false;
            this.xLabel4.UseTransparentPainting = false;
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblName.ForeColor = System.Drawing.Color.Black;
            this.lblName.Location = new System.Drawing.Point(50, 9);
            this.lblName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(41, 13);
            this.lblName.TabIndex = 48;
            this.lblName.Text = "[Name]";
            this.lblName.UseMnemonic = false;
            this.lblName.UseTransparentPainting = false;
            // 
            // lblCardDetails
            // 
            this.lblCardDetails.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCardDetails.AutoSize = true;
            this.lblCardDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblCardDetails.ForeColor = System.Drawing.Color.Black;
            this.lblCardDetails.Location = new System.Drawing.Point(77, 34);
            this.lblCardDetails.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCardDetails.Name = "lblCardDetails";
            this.lblCardDetails.Size = new System.Drawing.Size(70, 13);
            this.lblCardDetails.TabIndex = 49;
            this.lblCardDetails.Text = "[Card Details]";
            this.lblCardDetails.UseMnemonic = false;
            this.lblCardDetails.UseTransparentPainting = false;
            // 
            // lblCreditCardTransactionId
            // 
            this.lblCreditCardTransactionId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCreditCardTransactionId.AutoSize = true;
            this.lblCreditCardTransactionId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblCreditCardTransactionId.ForeColor = System.Drawing.Color.Black;
            this.lblCreditCardTransactionId.Location = new System.Drawing.Point(92, 59);
            this.lblCreditCardTransactionId.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCreditCardTransactionId.Name = "lblCreditCardTransactionId";
            this.lblCreditCardTransactionId.Size = new System.Drawing.Size(83, 13);
            this.lblCreditCardTransactionId.TabIndex = 50;
            this.lblCreditCardTransactionId.Text = "[Transaction ID]";
            this.lblCreditCardTransactionId.UseMnemonic = false;
            this.lblCreditCardTransactionId.UseTransparentPainting = false;
            // 
            // lblAuthorizationAmount
            // 
            this.lblAuthorizationAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAuthorizationAmount.AutoSize = true;
            this.lblAuthorizationAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblAuthorizationAmount.ForeColor = System.Drawing.Color.Black;
            this.lblAuthorizationAmount.Location = new System.Drawing.Point(121, 84);
            this.lblAuthorizationAmount.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAuthorizationAmount.Name = "lblAuthorizationAmount";
            this.lblAuthorizationAmount.Size = new System.Drawing.Size(113, 13);
            this.lblAuthorizationAmount.TabIndex = 51;
            this.lblAuthorizationAmount.Text = "[Authorization Amount]";
            this.lblAuthorizationAmount.UseMnemonic = false;
            this.lblAuthorizationAmount.UseTransparentPainting = false;
            // 
            // txtCaptureAmount
            // 
            this.txtCaptureAmount.Location = new System.Drawing.Point(104, 105);
            this.txtCaptureAmount.Name = "txtCaptureAmount";
            this.txtCaptureAmount.Size = new System.Drawing.Size(100, 20);
            this.txtCaptureAmount.TabIndex = 52;
            this.ruleValidationProvider.SetValidateRules(this.txtCaptureAmount, true);
            // 
            // TransactionCaptureDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(376, 183);
            this.Controls.Add(this.txtCaptureAmount);
            this.Controls.Add(this.lblAuthorizationAmount);
            this.Controls.Add(this.lblCreditCardTransactionId);
            this.Controls.Add(this.lblCardDetails);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.xLabel4);
            this.Controls.Add(this.xLabel3);
            this.Controls.Add(this.xLabel2);
            this.Controls.Add(this.xLabel1);
            this.Controls.Add(this.lblBalanceLbl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TransactionCaptureDialog";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Capture Credit Card Payment";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected Common.UI.Win.XCurrencyMaskTextBox txtCaptureAmount;

        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnCancel;
        protected Common.UI.Win.XLabel xLabel4;
        protected Common.UI.Win.XLabel xLabel3;
        protected Common.UI.Win.XLabel xLabel2;
        protected Common.UI.Win.XLabel xLabel1;
        protected Common.UI.Win.XLabel lblName;
        protected Common.UI.Win.XLabel lblCreditCardTransactionId;
        protected Common.UI.Win.XLabel lblAuthorizationAmount;
        protected Common.UI.Win.XLabel lblBalanceLbl;
        protected Common.UI.Win.XLabel lblCardDetails;
    }
}
