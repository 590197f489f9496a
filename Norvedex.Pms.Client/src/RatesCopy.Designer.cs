using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    partial class RatesCopy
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
            this.label1 = new System.Windows.Forms.Label();
            this.lblCopyFrom = new System.Windows.Forms.Label();
            this.lblCopyRateTo = new System.Windows.Forms.Label();
            this.cmboFromRateType = new System.Windows.Forms.ComboBox();
            this.cmboToRateType = new System.Windows.Forms.ComboBox();
            this.lblFromDate = new System.Windows.Forms.Label();
            this.lblToDate = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rbNoAdjust = new System.Windows.Forms.RadioButton();
            this.rbAdjustBnB = new System.Windows.Forms.RadioButton();
            this.rbAdjustPercent = new System.Windows.Forms.RadioButton();
            this.cbMinimumStay = new System.Windows.Forms.CheckBox();
            this.lblPercentage = new System.Windows.Forms.Label();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.tbnPercent = new SourceLibrary.Windows.Forms.TextBoxTypedNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(277, 64);
            this.label1.TabIndex = 0;
            this.label1.Text = "If you are copying rates to a BedandBreakfast.com rate, please select the option \"Adjust rate to use BedandBreakfast.com net rate\" to ensure that the rates are calculated correctly.";
            // 
            // lblCopyFrom
            // 
            this.lblCopyFrom.AutoSize = true;
            this.lblCopyFrom.Location = new System.Drawing.Point(16, 73);
            this.lblCopyFrom.Name = "lblCopyFrom";
            this.lblCopyFrom.Size = new System.Drawing.Size(80, 13);
            this.lblCopyFrom.TabIndex = 1;
            this.lblCopyFrom.Text = "Copy rates from";
            // 
            // lblCopyRateTo
            // 
            this.lblCopyRateTo.AutoSize = true;
            this.lblCopyRateTo.Location = new System.Drawing.Point(16, 103);
            this.lblCopyRateTo.Name = "lblCopyRateTo";
            this.lblCopyRateTo.Size = new System.Drawing.Size(69, 13);
            this.lblCopyRateTo.TabIndex = 2;
            this.lblCopyRateTo.Text = "Copy rates to";
            // 
            // cmboFromRateType
            // 
            this.cmboFromRateType.FormattingEnabled = true;
            this.cmboFromRateType.Location = new System.Drawing.Point(115, 73);
            this.cmboFromRateType.Name = "cmboFromRateType";
            this.cmboFromRateType.Size = new System.Drawing.Size(174, 21);
            this.cmboFromRateType.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.cmboFromRateType, true);
            // 
            // cmboToRateType
            // 
            this.cmboToRateType.FormattingEnabled = true;
            this.cmboToRateType.Location = new System.Drawing.Point(115, 100);
            this.cmboToRateType.Name = "cmboToRateType";
            this.cmboToRateType.Size = new System.Drawing.Size(174, 21);
            this.cmboToRateType.TabIndex = 4;
            this.ruleValidationProvider.SetValidateRules(this.cmboToRateType, true);
            // 
            // lblFromDate
            // 
            this.lblFromDate.AutoSize = true;
            this.lblFromDate.Location = new System.Drawing.Point(16, 130);
            this.lblFromDate.Name = "lblFromDate";
            this.lblFromDate.Size = new System.Drawing.Size(30, 13);
            this.lblFromDate.TabIndex = 5;
            this.lblFromDate.Text = "From";
            // 
            // lblToDate
            // 
            this.lblToDate.AutoEllipsis = true;
            this.lblToDate.AutoSize = true;
            this.lblToDate.Location = new System.Drawing.Point(163, 130);
            this.lblToDate.Name = "lblToDate";
            this.lblToDate.Size = new System.Drawing.Size(20, 13);
            this.lblToDate.TabIndex = 6;
            this.lblToDate.Text = "To";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(49, 273);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(166, 273);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rbNoAdjust
            // 
            this.rbNoAdjust.AutoSize = true;
            this.rbNoAdjust.Checked = true;
            this.rbNoAdjust.Location = new System.Drawing.Point(15, 164);
            this.rbNoAdjust.Name = "rbNoAdjust";
            this.rbNoAdjust.Size = new System.Drawing.Size(109, 17);
            this.rbNoAdjust.TabIndex = 9;
            this.rbNoAdjust.TabStop = true;
            this.rbNoAdjust.Text = "Do not adjust rate";
            this.rbNoAdjust.UseVisualStyleBackColor = true;
            // 
            // rbAdjustBnB
            // 
            this.rbAdjustBnB.AutoSize = true;
            this.rbAdjustBnB.Location = new System.Drawing.Point(15, 186);
            this.rbAdjustBnB.Name = "rbAdjustBnB";
            this.rbAdjustBnB.Size = new System.Drawing.Size(234, 17);
            this.rbAdjustBnB.TabIndex = 10;
            this.rbAdjustBnB.TabStop = true;
            this.rbAdjustBnB.Text = "Adjust rate to BedandBreakfast.com net rate";
            this.rbAdjustBnB.UseVisualStyleBackColor = true;
            // 
            // rbAdjustPercent
            // 
            this.rbAdjustPercent.AutoSize = true;
            this.rbAdjustPercent.Location = new System.Drawing.Point(15, 209);
            this.rbAdjustPercent.Name = "rbAdjustPercent";
            this.rbAdjustPercent.Size = new System.Drawing.Size(90, 17);
            this.rbAdjustPercent.TabIndex = 11;
            this.rbAdjustPercent.TabStop = true;
            this.rbAdjustPercent.Text = "Adjust rate to ";
            this.rbAdjustPercent.UseVisualStyleBackColor = true;
            this.rbAdjustPercent.CheckedChanged += new System.EventHandler(this.rbAdjustPercent_CheckedChanged);
            // 
            // cbMinimumStay
            // 
            this.cbMinimumStay.AutoSize = true;
            this.cbMinimumStay.Location = new System.Drawing.Point(15, 234);
            this.cbMinimumStay.Name = "cbMinimumStay";
            this.cbMinimumStay.Size = new System.Drawing.Size(185, 17);
            this.cbMinimumStay.TabIndex = 12;
            this.cbMinimumStay.Text = "Copy minimum night stays settings";
            this.cbMinimumStay.UseVisualStyleBackColor = true;
            // 
            // lblPercentage
            // 
            this.lblPercentage.AutoSize = true;
            this.lblPercentage.Location = new System.Drawing.Point(144, 211);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(84, 13);
            this.lblPercentage.TabIndex = 13;
            this.lblPercentage.Text = "% of original rate";
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFromDate.Location = new System.Drawing.Point(52, 126);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(95, 20);
            this.dtpFromDate.TabIndex = 17;
            // 
            // dtpToDate
            // 
            this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpToDate.Location = new System.Drawing.Point(194, 127);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(95, 20);
            this.dtpToDate.TabIndex = 18;
            // 
            // tbnPercent
            // 
            this.tbnPercent.EnableAutoValidation = false;
            this.tbnPercent.Enabled = false;
            this.tbnPercent.EnableEnterKeyValidate = false;
            this.tbnPercent.EnableEscapeKeyUndo = false;
            this.tbnPercent.EnableLastValidValue = false;
            this.tbnPercent.ErrorProvider = null;
            this.tbnPercent.ErrorProviderMessage = "Invalid value";
            this.tbnPercent.ForceFormatText = true;
            this.tbnPercent.Location = new System.Drawing.Point(104, 208);
            this.tbnPercent.Name = "tbnPercent";
            this.tbnPercent.NumericCharStyle = ((SourceLibrary.Windows.Forms.NumericCharStyle)(40));
            this.tbnPercent.Size = new System.Drawing.Size(43, 20);
            this.tbnPercent.TabIndex = 19;
            this.tbnPercent.Text = "100";
            this.tbnPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ruleValidationProvider.SetValidateRules(this.tbnPercent, true);
            // 
            // RatesCopy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(301, 308);
            this.Controls.Add(this.tbnPercent);
            this.Controls.Add(this.dtpToDate);
            this.Controls.Add(this.dtpFromDate);
            this.Controls.Add(this.lblPercentage);
            this.Controls.Add(this.cbMinimumStay);
            this.Controls.Add(this.rbAdjustPercent);
            this.Controls.Add(this.rbAdjustBnB);
            this.Controls.Add(this.rbNoAdjust);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblToDate);
            this.Controls.Add(this.lblFromDate);
            this.Controls.Add(this.cmboToRateType);
            this.Controls.Add(this.cmboFromRateType);
            this.Controls.Add(this.lblCopyRateTo);
            this.Controls.Add(this.lblCopyFrom);
            this.Controls.Add(this.label1);
            this.Name = "RatesCopy";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Copy Rates";
            this.Shown += new System.EventHandler(this.form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblCopyFrom;
        private System.Windows.Forms.Label lblCopyRateTo;
        private System.Windows.Forms.ComboBox cmboFromRateType;
        private System.Windows.Forms.ComboBox cmboToRateType;
        private System.Windows.Forms.Label lblFromDate;
        private System.Windows.Forms.Label lblToDate;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rbNoAdjust;
        private System.Windows.Forms.RadioButton rbAdjustBnB;
        private System.Windows.Forms.RadioButton rbAdjustPercent;
        private System.Windows.Forms.CheckBox cbMinimumStay;
        private System.Windows.Forms.Label lblPercentage;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private SourceLibrary.Windows.Forms.TextBoxTypedNumeric tbnPercent;
    }
}
