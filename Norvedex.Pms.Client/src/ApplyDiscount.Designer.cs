namespace Norvedex.Pms.Client
{
    partial class ApplyDiscount
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpBxDiscounts = new System.Windows.Forms.GroupBox();
            this.lblDiscountAmt = new System.Windows.Forms.Label();
            this.txtManualFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.rbManualFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtManualPercent = new Norvedex.Common.UI.Win.XTextBox();
            this.rbManualPercent = new Norvedex.Common.UI.Win.XRadioButton();
            this.cbAutoDiscount = new Norvedex.Common.UI.Win.XComboBox();
            this.rbAutoDiscount = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtCouponCode = new Norvedex.Common.UI.Win.XTextBox();
            this.rbCouponDiscount = new Norvedex.Common.UI.Win.XRadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpBxDiscounts.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.ReshowDelay = 50;
            this.toolTip.ShowAlways = true;
            // 
            // grpBxDiscounts
            // 
            this.grpBxDiscounts.Controls.Add(this.lblDiscountAmt);
            this.grpBxDiscounts.Controls.Add(this.txtManualFixed);
            this.grpBxDiscounts.Controls.Add(this.rbManualFixed);
            this.grpBxDiscounts.Controls.Add(this.txtManualPercent);
            this.grpBxDiscounts.Controls.Add(this.rbManualPercent);
            this.grpBxDiscounts.Controls.Add(this.cbAutoDiscount);
            this.grpBxDiscounts.Controls.Add(this.rbAutoDiscount);
            this.grpBxDiscounts.Controls.Add(this.txtCouponCode);
            this.grpBxDiscounts.Controls.Add(this.rbCouponDiscount);
            this.grpBxDiscounts.Location = new System.Drawing.Point(12, 7);
            this.grpBxDiscounts.Name = "grpBxDiscounts";
            this.grpBxDiscounts.Size = new System.Drawing.Size(375, 146);
            this.grpBxDiscounts.TabIndex = 0;
            this.grpBxDiscounts.TabStop = false;
            this.grpBxDiscounts.Text = "Select discount type";
            // 
            // lblDiscountAmt
            // 
            this.lblDiscountAmt.AutoSize = true;
            this.lblDiscountAmt.Location = new System.Drawing.Point(11, 120);
            this.lblDiscountAmt.Name = "lblDiscountAmt";
            this.lblDiscountAmt.Size = new System.Drawing.Size(49, 13);
            this.lblDiscountAmt.TabIndex = 5;
            this.lblDiscountAmt.Text = "Discount";
            // 
            // txtManualFixed
            // 
            this.txtManualFixed.Enabled = false;
            this.txtManualFixed.Location = new System.Drawing.Point(137, 89);
            this.txtManualFixed.Name = "txtManualFixed";
            this.txtManualFixed.Size = new System.Drawing.Size(71, 20);
            this.txtManualFixed.TabIndex = 34;
            this.ruleValidationProvider.SetValidateRules(this.txtManualFixed, true);
            this.txtManualFixed.EnabledChanged += new System.EventHandler(this.txtCouponCode_EnabledChanged);
            this.txtManualFixed.TextChanged += new System.EventHandler(this.txtManualPercent_TextChanged);
            // 
            // rbManualFixed
            // 
            this.rbManualFixed.AutoSize = true;
            this.rbManualFixed.Location = new System.Drawing.Point(14, 90);
            this.rbManualFixed.Name = "rbManualFixed";
            this.rbManualFixed.Size = new System.Drawing.Size(120, 17);
            this.rbManualFixed.TabIndex = 33;
            this.rbManualFixed.TabStop = true;
            this.rbManualFixed.Text = "Manual Discount - $";
            this.rbManualFixed.UseVisualStyleBackColor = true;
            // 
            // txtManualPercent
            // 
            this.txtManualPercent.Enabled = false;
            this.txtManualPercent.Location = new System.Drawing.Point(137, 66);
            this.txtManualPercent.Name = "txtManualPercent";
            this.txtManualPercent.Size = new System.Drawing.Size(71, 20);
            this.txtManualPercent.TabIndex = 32;
            this.ruleValidationProvider.SetValidateRules(this.txtManualPercent, true);
            this.txtManualPercent.EnabledChanged += new System.EventHandler(this.txtCouponCode_EnabledChanged);
            this.txtManualPercent.TextChanged += new System.EventHandler(this.txtManualPercent_TextChanged);
            // 
            // rbManualPercent
            // 
            this.rbManualPercent.AutoSize = true;
            this.rbManualPercent.Location = new System.Drawing.Point(14, 67);
            this.rbManualPercent.Name = "rbManualPercent";
            this.rbManualPercent.Size = new System.Drawing.Size(122, 17);
            this.rbManualPercent.TabIndex = 31;
            this.rbManualPercent.TabStop = true;
            this.rbManualPercent.Text = "Manual Discount - %";
            this.rbManualPercent.UseVisualStyleBackColor = true;
            // 
            // cbAutoDiscount
            // 
            this.cbAutoDiscount.Enabled = false;
            this.cbAutoDiscount.FormattingEnabled = true;
            this.cbAutoDiscount.Location = new System.Drawing.Point(137, 43);
            this.cbAutoDiscount.Name = "cbAutoDiscount";
            this.cbAutoDiscount.Size = new System.Drawing.Size(220, 21);
            this.cbAutoDiscount.TabIndex = 30;
            this.ruleValidationProvider.SetValidateRules(this.cbAutoDiscount, true);
            this.cbAutoDiscount.DropDownClosed += new System.EventHandler(this.cbAutoDiscount_DropDownClosed);
            // 
            // rbAutoDiscount
            // 
            this.rbAutoDiscount.AutoSize = true;
            this.rbAutoDiscount.Location = new System.Drawing.Point(14, 44);
            this.rbAutoDiscount.Name = "rbAutoDiscount";
            this.rbAutoDiscount.Size = new System.Drawing.Size(117, 17);
            this.rbAutoDiscount.TabIndex = 29;
            this.rbAutoDiscount.TabStop = true;
            this.rbAutoDiscount.Text = "Automatic Discount";
            this.rbAutoDiscount.UseVisualStyleBackColor = true;
            // 
            // txtCouponCode
            // 
            this.txtCouponCode.Enabled = false;
            this.txtCouponCode.Location = new System.Drawing.Point(137, 20);
            this.txtCouponCode.Name = "txtCouponCode";
            this.txtCouponCode.Size = new System.Drawing.Size(130, 20);
            this.txtCouponCode.TabIndex = 28;
            this.ruleValidationProvider.SetValidateRules(this.txtCouponCode, true);
            this.txtCouponCode.EnabledChanged += new System.EventHandler(this.txtCouponCode_EnabledChanged);
            this.txtCouponCode.TextChanged += new System.EventHandler(this.txtCouponCode_TextChanged);
            // 
            // rbCouponDiscount
            // 
            this.rbCouponDiscount.AutoSize = true;
            this.rbCouponDiscount.Location = new System.Drawing.Point(14, 21);
            this.rbCouponDiscount.Name = "rbCouponDiscount";
            this.rbCouponDiscount.Size = new System.Drawing.Size(83, 17);
            this.rbCouponDiscount.TabIndex = 27;
            this.rbCouponDiscount.TabStop = true;
            this.rbCouponDiscount.Text = "Promo Code";
            this.rbCouponDiscount.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(220, 159);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(312, 159);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ApplyDiscount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 196);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpBxDiscounts);
            this.MaximumSize = new System.Drawing.Size(408, 223);
            this.MinimumSize = new System.Drawing.Size(408, 223);
            this.Name = "ApplyDiscount";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Add Discount";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpBxDiscounts.ResumeLayout(false);
            this.grpBxDiscounts.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox grpBxDiscounts;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private Norvedex.Common.UI.Win.XComboBox cbAutoDiscount;
        private Norvedex.Common.UI.Win.XRadioButton rbAutoDiscount;
        private Norvedex.Common.UI.Win.XTextBox txtCouponCode;
        private Norvedex.Common.UI.Win.XRadioButton rbCouponDiscount;
        private Norvedex.Common.UI.Win.XTextBox txtManualFixed;
        private Norvedex.Common.UI.Win.XRadioButton rbManualFixed;
        private Norvedex.Common.UI.Win.XTextBox txtManualPercent;
        private Norvedex.Common.UI.Win.XRadioButton rbManualPercent;
        private System.Windows.Forms.Label lblDiscountAmt;
    }
}
