namespace Norvedex.Pms.Client
{
	partial class BaseRateEdit
	{
		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.cbAllowRate = new Norvedex.Common.UI.Win.XCheckBox();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			this.grpRates = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblRates = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblWeekday = new Norvedex.Common.UI.Win.XLabel();
			this.txtWeekday = new Norvedex.Common.UI.Win.XTextBox();
			this.lblExtra = new Norvedex.Common.UI.Win.XLabel();
			this.txtExtra = new Norvedex.Common.UI.Win.XTextBox();
			this.lblWeekend = new Norvedex.Common.UI.Win.XLabel();
			this.txtWeekend = new Norvedex.Common.UI.Win.XTextBox();
			this.lblMinStay = new Norvedex.Common.UI.Win.XLabel();
			this.updnMinStay = new Norvedex.Common.UI.Win.XNumericUpDown();
			this.tblMinStay = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpRates.SuspendLayout();
			this.tblRates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updnMinStay)).BeginInit();
			this.tblMinStay.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(265, 160);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cbAllowRate
			// 
			this.cbAllowRate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbAllowRate.Location = new System.Drawing.Point(12, 9);
			this.cbAllowRate.Name = "cbAllowRate";
			this.cbAllowRate.Size = new System.Drawing.Size(292, 31);
			this.cbAllowRate.TabIndex = 1;
			this.cbAllowRate.Text = "Allow \"{0}\" to be booked at \"{1}\" rate";
			this.cbAllowRate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbAllowRate.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(184, 160);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// grpRates
			// 
			this.grpRates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpRates.AutosizeWidth = true;
			this.grpRates.Controls.Add(this.tblRates);
			this.grpRates.Location = new System.Drawing.Point(12, 46);
			this.grpRates.Name = "grpRates";
			this.grpRates.Size = new System.Drawing.Size(328, 78);
			this.grpRates.TabIndex = 3;
			this.grpRates.TabStop = false;
			this.grpRates.Text = "Base Rates";
			// 
			// tblRates
			// 
			this.tblRates.ColumnCount = 4;
			this.tblRates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblRates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblRates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblRates.Controls.Add(this.lblWeekday, 0, 0);
			this.tblRates.Controls.Add(this.txtWeekday, 1, 0);
			this.tblRates.Controls.Add(this.lblExtra, 2, 0);
			this.tblRates.Controls.Add(this.txtExtra, 3, 0);
			this.tblRates.Controls.Add(this.lblWeekend, 0, 1);
			this.tblRates.Controls.Add(this.txtWeekend, 1, 1);
			this.tblRates.Location = new System.Drawing.Point(7, 16);
			this.tblRates.Margin = new System.Windows.Forms.Padding(0);
			this.tblRates.Name = "tblRates";
			this.tblRates.RowCount = 2;
			this.tblRates.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRates.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblRates.Size = new System.Drawing.Size(318, 53);
			this.tblRates.TabIndex = 0;
			// 
			// lblWeekday
			// 
			this.lblWeekday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblWeekday.AutoSize = true;
			this.lblWeekday.Location = new System.Drawing.Point(0, 6);
			this.lblWeekday.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblWeekday.Name = "lblWeekday";
			this.lblWeekday.Size = new System.Drawing.Size(79, 13);
			this.lblWeekday.TabIndex = 0;
			this.lblWeekday.Text = "Weekday Rate";
			// 
			// txtWeekday
			// 
			this.txtWeekday.Location = new System.Drawing.Point(86, 3);
			this.txtWeekday.Name = "txtWeekday";
			this.txtWeekday.Size = new System.Drawing.Size(61, 20);
			this.txtWeekday.TabIndex = 3;
			this.ruleValidationProvider.SetValidateRules(this.txtWeekday, true);
			this.txtWeekday.Validating += new System.ComponentModel.CancelEventHandler(this.RateText_Validating);
			// 
			// lblExtra
			// 
			this.lblExtra.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblExtra.AutoSize = true;
			this.lblExtra.Location = new System.Drawing.Point(164, 6);
			this.lblExtra.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
			this.lblExtra.Name = "lblExtra";
			this.lblExtra.Size = new System.Drawing.Size(79, 13);
			this.lblExtra.TabIndex = 2;
			this.lblExtra.Text = "Extra Adult Fee";
			// 
			// txtExtra
			// 
			this.txtExtra.Location = new System.Drawing.Point(249, 3);
			this.txtExtra.Name = "txtExtra";
			this.txtExtra.Size = new System.Drawing.Size(61, 20);
			this.txtExtra.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.txtExtra, true);
			// 
			// lblWeekend
			// 
			this.lblWeekend.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblWeekend.AutoSize = true;
			this.lblWeekend.Location = new System.Drawing.Point(0, 33);
			this.lblWeekend.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblWeekend.Name = "lblWeekend";
			this.lblWeekend.Size = new System.Drawing.Size(80, 13);
			this.lblWeekend.TabIndex = 1;
			this.lblWeekend.Text = "Weekend Rate";
			// 
			// txtWeekend
			// 
			this.txtWeekend.Location = new System.Drawing.Point(86, 29);
			this.txtWeekend.Name = "txtWeekend";
			this.txtWeekend.Size = new System.Drawing.Size(61, 20);
			this.txtWeekend.TabIndex = 5;
			this.ruleValidationProvider.SetValidateRules(this.txtWeekend, true);
			this.txtWeekend.Validating += new System.ComponentModel.CancelEventHandler(this.RateText_Validating);
			// 
			// lblMinStay
			// 
			this.lblMinStay.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblMinStay.AutoSize = true;
			this.lblMinStay.Location = new System.Drawing.Point(0, 7);
			this.lblMinStay.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblMinStay.Name = "lblMinStay";
			this.lblMinStay.Size = new System.Drawing.Size(99, 13);
			this.lblMinStay.TabIndex = 4;
			this.lblMinStay.Text = "Base Minimum Stay";
			// 
			// updnMinStay
			// 
			this.updnMinStay.Location = new System.Drawing.Point(105, 3);
			this.updnMinStay.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
			this.updnMinStay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.updnMinStay.Name = "updnMinStay";
			this.updnMinStay.Size = new System.Drawing.Size(39, 20);
			this.updnMinStay.TabIndex = 5;
			this.updnMinStay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// tblMinStay
			// 
			this.tblMinStay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblMinStay.ColumnCount = 2;
			this.tblMinStay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblMinStay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblMinStay.Controls.Add(this.lblMinStay, 0, 0);
			this.tblMinStay.Controls.Add(this.updnMinStay, 1, 0);
			this.tblMinStay.Location = new System.Drawing.Point(12, 127);
			this.tblMinStay.Margin = new System.Windows.Forms.Padding(0);
			this.tblMinStay.Name = "tblMinStay";
			this.tblMinStay.RowCount = 1;
			this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblMinStay.Size = new System.Drawing.Size(328, 27);
			this.tblMinStay.TabIndex = 6;
			// 
			// BaseRateEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(352, 191);
			this.Controls.Add(this.cbAllowRate);
			this.Controls.Add(this.grpRates);
			this.Controls.Add(this.tblMinStay);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(358, 223);
			this.MinimumSize = new System.Drawing.Size(358, 223);
			this.Name = "BaseRateEdit";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.Text = "Edit Base Rate: {0}";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseRateEdit_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpRates.ResumeLayout(false);
			this.tblRates.ResumeLayout(false);
			this.tblRates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updnMinStay)).EndInit();
			this.tblMinStay.ResumeLayout(false);
			this.tblMinStay.PerformLayout();
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;

		#endregion

		private Norvedex.Pms.Business.BaseRate _baseRate;
		private Norvedex.Pms.Business.RateType _rateType;
		private Norvedex.Pms.Business.ProductBase _product;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XCheckBox cbAllowRate;
		private Norvedex.Common.UI.Win.XButton btnOK;
		private Norvedex.Common.UI.Win.XGroupBox grpRates;
		private Norvedex.Common.UI.Win.XLabel lblMinStay;
		private Norvedex.Common.UI.Win.XNumericUpDown updnMinStay;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblMinStay;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblRates;
		private Norvedex.Common.UI.Win.XTextBox txtWeekend;
		private Norvedex.Common.UI.Win.XTextBox txtExtra;
		private Norvedex.Common.UI.Win.XLabel lblWeekday;
		private Norvedex.Common.UI.Win.XLabel lblWeekend;
		private Norvedex.Common.UI.Win.XLabel lblExtra;
		private Norvedex.Common.UI.Win.XTextBox txtWeekday;

	}
}
