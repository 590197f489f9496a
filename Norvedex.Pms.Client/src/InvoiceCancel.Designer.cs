namespace Norvedex.Pms.Client
{
    partial class InvoiceCancel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.tblWarnings = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblUndoWarning = new Norvedex.Common.UI.Win.XLabel();
            this.lblPaymentsWarning = new Norvedex.Common.UI.Win.XLabel();
            this.grpCancel = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblCancel = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblTotal = new Norvedex.Common.UI.Win.XLabel();
            this.rbPercent = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDefault = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.updnPercent = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.lblBeforeTax = new Norvedex.Common.UI.Win.XLabel();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblWarnings.SuspendLayout();
            this.grpCancel.SuspendLayout();
            this.tblCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnPercent)).BeginInit();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(213, 0);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(119, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Abort Cancellation";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(88, 0);
            this.btnOK.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(119, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Confirm Cancellation";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tblWarnings
            // 
            this.tblWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); //lint !e641
            this.tblWarnings.ColumnCount = 1;
            this.tblWarnings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblWarnings.Controls.Add(this.lblUndoWarning, 0, 0);
            this.tblWarnings.Controls.Add(this.lblPaymentsWarning, 0, 1);
            this.tblWarnings.Location = new System.Drawing.Point(12, 146);
            this.tblWarnings.Margin = new System.Windows.Forms.Padding(0);
            this.tblWarnings.Name = "tblWarnings";
            this.tblWarnings.RowCount = 2;
            this.tblWarnings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblWarnings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblWarnings.Size = new System.Drawing.Size(421, 57);
            this.tblWarnings.TabIndex = 2;
            // 
            // lblUndoWarning
            // 
            this.lblUndoWarning.AutoSize = true;
            this.lblUndoWarning.Location = new System.Drawing.Point(0, 0);
            this.lblUndoWarning.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblUndoWarning.Name = "lblUndoWarning";
            this.lblUndoWarning.Size = new System.Drawing.Size(418, 26);
            this.lblUndoWarning.TabIndex = 0;
            this.lblUndoWarning.Text = "Cancellation cannot be undone. If you click OK, all rooms and extras on this reser" +
                "vation will be cancelled, and a cancellation fee will be added to the charges.";
            // 
            // lblPaymentsWarning
            // 
            this.lblPaymentsWarning.AutoSize = true;
            this.lblPaymentsWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPaymentsWarning.Location = new System.Drawing.Point(0, 36);
            this.lblPaymentsWarning.Margin = new System.Windows.Forms.Padding(0, 10, 3, 0);
            this.lblPaymentsWarning.Name = "lblPaymentsWarning";
            this.lblPaymentsWarning.Size = new System.Drawing.Size(365, 13);
            this.lblPaymentsWarning.TabIndex = 1;
            this.lblPaymentsWarning.Text = "You will still need to add proper refunds to the list of payments.";
            // 
            // grpCancel
            // 
            this.grpCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); //lint !e641
            this.grpCancel.AutosizeWidth = true;
            this.grpCancel.Controls.Add(this.tblCancel);
            this.grpCancel.Location = new System.Drawing.Point(12, 10);
            this.grpCancel.Name = "grpCancel";
            this.grpCancel.Size = new System.Drawing.Size(421, 126);
            this.grpCancel.TabIndex = 3;
            this.grpCancel.TabStop = false;
            this.grpCancel.Text = "Cancellation Fee";
            // 
            // tblCancel
            // 
            this.tblCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); //lint !e641
            this.tblCancel.ColumnCount = 3;
            this.tblCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCancel.Controls.Add(this.lblTotal, 0, 3);
            this.tblCancel.Controls.Add(this.rbPercent, 0, 2);
            this.tblCancel.Controls.Add(this.rbFixed, 0, 1);
            this.tblCancel.Controls.Add(this.rbDefault, 0, 0);
            this.tblCancel.Controls.Add(this.txtFixed, 1, 1);
            this.tblCancel.Controls.Add(this.updnPercent, 1, 2);
            this.tblCancel.Controls.Add(this.lblBeforeTax, 2, 2);
            this.tblCancel.Location = new System.Drawing.Point(7, 20);
            this.tblCancel.Name = "tblCancel";
            this.tblCancel.RowCount = 4;
            this.tblCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancel.Size = new System.Drawing.Size(408, 96);
            this.tblCancel.TabIndex = 0;
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))); //lint !e641
            this.lblTotal.AutoSize = true;
            this.tblCancel.SetColumnSpan(this.lblTotal, 3);
            this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotal.Location = new System.Drawing.Point(0, 83);
            this.lblTotal.Margin = new System.Windows.Forms.Padding(0, 8, 3, 0);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(156, 13);
            this.lblTotal.TabIndex = 0;
            this.lblTotal.Text = "Total cancellation fee: {0}";
            // 
            // rbPercent
            // 
            this.rbPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbPercent.AutoSize = true;
            this.rbPercent.Location = new System.Drawing.Point(3, 53);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new System.Drawing.Size(83, 17);
            this.rbPercent.TabIndex = 2;
            this.rbPercent.Text = "Override to: ";
            this.rbPercent.UseVisualStyleBackColor = true;
            this.rbPercent.CheckedChanged += new System.EventHandler(this.UpdateCancelFee);
            // 
            // rbFixed
            // 
            this.rbFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFixed.AutoSize = true;
            this.rbFixed.Location = new System.Drawing.Point(3, 27);
            this.rbFixed.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(95, 17);
            this.rbFixed.TabIndex = 3;
            this.rbFixed.Text = "Override to:   $";
            this.rbFixed.UseVisualStyleBackColor = true;
            this.rbFixed.CheckedChanged += new System.EventHandler(this.UpdateCancelFee);
            // 
            // rbDefault
            // 
            this.rbDefault.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbDefault.AutoSize = true;
            this.rbDefault.Checked = true;
            this.rbDefault.Location = new System.Drawing.Point(3, 3);
            this.rbDefault.Name = "rbDefault";
            this.rbDefault.Size = new System.Drawing.Size(79, 17);
            this.rbDefault.TabIndex = 4;
            this.rbDefault.TabStop = true;
            this.rbDefault.Text = "Use default";
            this.rbDefault.UseVisualStyleBackColor = true;
            this.rbDefault.CheckedChanged += new System.EventHandler(this.UpdateCancelFee);
            // 
            // txtFixed
            // 
            this.ruleValidationProvider.SetValidateRules(this.txtFixed, true);
            this.txtFixed.Location = new System.Drawing.Point(98, 26);
            this.txtFixed.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtFixed.Name = "txtFixed";
            this.txtFixed.Size = new System.Drawing.Size(76, 20);
            this.txtFixed.TabIndex = 5;
            this.txtFixed.Text = "0";
            this.txtFixed.Validated += new System.EventHandler(this.UpdateCancelFee);
            this.txtFixed.Validating += new System.ComponentModel.CancelEventHandler(this.txtFixed_Validating);
            // 
            // updnPercent
            // 
            this.updnPercent.Location = new System.Drawing.Point(98, 52);
            this.updnPercent.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.updnPercent.Name = "updnPercent";
            this.updnPercent.Size = new System.Drawing.Size(76, 20);
            this.updnPercent.TabIndex = 6;
            this.updnPercent.ValueChanged += new System.EventHandler(this.UpdateCancelFee);
            // 
            // lblBeforeTax
            // 
            this.lblBeforeTax.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBeforeTax.AutoSize = true;
            this.lblBeforeTax.Location = new System.Drawing.Point(177, 55);
            this.lblBeforeTax.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBeforeTax.Name = "lblBeforeTax";
            this.lblBeforeTax.Size = new System.Drawing.Size(128, 13);
            this.lblBeforeTax.TabIndex = 8;
            this.lblBeforeTax.Text = "% of total reservation cost";
            // 
            // tblButtons
            // 
            this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); //lint !e641
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblButtons.Controls.Add(this.btnCancel, 0, 0);
            this.tblButtons.Controls.Add(this.btnOK, 0, 0);
            this.tblButtons.Location = new System.Drawing.Point(12, 207);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblButtons.Size = new System.Drawing.Size(421, 23);
            this.tblButtons.TabIndex = 4;
            // 
            // InvoiceCancel
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(445, 242);
            this.Controls.Add(this.tblButtons);
            this.Controls.Add(this.grpCancel);
            this.Controls.Add(this.tblWarnings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(451, 274);
            this.MinimumSize = new System.Drawing.Size(451, 274);
            this.Name = "InvoiceCancel";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Confirm Cancellation";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblWarnings.ResumeLayout(false);
            this.tblWarnings.PerformLayout();
            this.grpCancel.ResumeLayout(false);
            this.tblCancel.ResumeLayout(false);
            this.tblCancel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnPercent)).EndInit();
            this.tblButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Common.UI.Win.XButton btnCancel;
        private Common.UI.Win.XButton btnOK;
        private Common.UI.Win.XTableLayoutPanel tblWarnings;
        private Common.UI.Win.XLabel lblUndoWarning;
        private Common.UI.Win.XLabel lblPaymentsWarning;
        private Common.UI.Win.XGroupBox grpCancel;
        private Common.UI.Win.XTableLayoutPanel tblCancel;
        private Common.UI.Win.XLabel lblTotal;
        private Common.UI.Win.XRadioButton rbPercent;
        private Common.UI.Win.XRadioButton rbFixed;
        private Common.UI.Win.XRadioButton rbDefault;
        private Common.UI.Win.XTextBox txtFixed;
        private Common.UI.Win.XNumericUpDown updnPercent;
        private Common.UI.Win.XLabel lblBeforeTax;
        private Common.UI.Win.XTableLayoutPanel tblButtons;
    }
}
