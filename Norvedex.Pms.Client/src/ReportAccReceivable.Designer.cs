namespace Norvedex.Pms.Client
{
	partial class ReportAccReceivable
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent ()
		{
			this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox ();
			this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel ();
			this.rbStatus = new Norvedex.Common.UI.Win.XRadioButton ();
			this.rbDay = new Norvedex.Common.UI.Win.XRadioButton ();
			this.rbMonth = new Norvedex.Common.UI.Win.XRadioButton ();
			this.rbYear = new Norvedex.Common.UI.Win.XRadioButton ();
			this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox ();
			this.rbAccountPayable = new System.Windows.Forms.RadioButton ();
			this.rbAccountReceivable = new System.Windows.Forms.RadioButton ();
			this.filterStatus = new ReportFilterList ();
			this.lblDateTo = new Norvedex.Common.UI.Win.XLabel ();
			this.dateTo = new Norvedex.Common.UI.Win.XDateTimePicker ();
			this.cbThisDayOnly = new Norvedex.Common.UI.Win.XCheckBox ();
			this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel ();
			this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton ();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton ();
			((System.ComponentModel.ISupportInitialize) (this.errorProvider)).BeginInit ();
			this.grpGroupBy.SuspendLayout ();
			this.tblGroupBy.SuspendLayout ();
			this.grpFilter.SuspendLayout ();
			this.tblButtons.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// grpGroupBy
			// 
			this.grpGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGroupBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpGroupBy.Columns = 1;
			this.grpGroupBy.Controls.Add (this.tblGroupBy);
			this.grpGroupBy.Location = new System.Drawing.Point (12, 194);
			this.grpGroupBy.Name = "grpGroupBy";
			this.grpGroupBy.Padding = new System.Windows.Forms.Padding (3, 3, 3, 0);
			this.grpGroupBy.SelectedIndex = -1;
			this.grpGroupBy.SelectedValue = null;
			this.grpGroupBy.Size = new System.Drawing.Size (372, 57);
			this.grpGroupBy.TabIndex = 2;
			this.grpGroupBy.TabStop = false;
			this.grpGroupBy.Text = "Group by";
			// 
			// tblGroupBy
			// 
			this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblGroupBy.ColumnCount = 4;
			this.tblGroupBy.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 25F));
			this.tblGroupBy.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 25F));
			this.tblGroupBy.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 25F));
			this.tblGroupBy.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 25F));
			this.tblGroupBy.Controls.Add (this.rbStatus, 3, 0);
			this.tblGroupBy.Controls.Add (this.rbDay, 0, 0);
			this.tblGroupBy.Controls.Add (this.rbMonth, 1, 0);
			this.tblGroupBy.Controls.Add (this.rbYear, 2, 0);
			this.tblGroupBy.Location = new System.Drawing.Point (7, 20);
			this.tblGroupBy.Margin = new System.Windows.Forms.Padding (3, 3, 3, 0);
			this.tblGroupBy.Name = "tblGroupBy";
			this.tblGroupBy.RowCount = 1;
			this.tblGroupBy.RowStyles.Add (new System.Windows.Forms.RowStyle ());
			this.tblGroupBy.Size = new System.Drawing.Size (359, 24);
			this.tblGroupBy.TabIndex = 2;
			// 
			// rbStatus
			// 
			this.rbStatus.AutoSize = true;
			this.rbStatus.Checked = true;
			this.rbStatus.Location = new System.Drawing.Point (270, 3);
			this.rbStatus.Name = "rbStatus";
			this.rbStatus.Size = new System.Drawing.Size (55, 17);
			this.rbStatus.TabIndex = 5;
			this.rbStatus.TabStop = true;
			this.rbStatus.Text = "Status";
			this.rbStatus.UseVisualStyleBackColor = true;
			this.rbStatus.Visible = false;
			// 
			// rbDay
			// 
			this.rbDay.AutoSize = true;
			this.rbDay.Checked = true;
			this.rbDay.Location = new System.Drawing.Point (3, 3);
			this.rbDay.Name = "rbDay";
			this.rbDay.Size = new System.Drawing.Size (44, 17);
			this.rbDay.TabIndex = 2;
			this.rbDay.TabStop = true;
			this.rbDay.Text = "Day";
			this.rbDay.UseVisualStyleBackColor = true;
			// 
			// rbMonth
			// 
			this.rbMonth.AutoSize = true;
			this.rbMonth.Location = new System.Drawing.Point (92, 3);
			this.rbMonth.Name = "rbMonth";
			this.rbMonth.Size = new System.Drawing.Size (55, 17);
			this.rbMonth.TabIndex = 4;
			this.rbMonth.TabStop = true;
			this.rbMonth.Text = "Month";
			this.rbMonth.UseVisualStyleBackColor = true;
			// 
			// rbYear
			// 
			this.rbYear.AutoSize = true;
			this.rbYear.Location = new System.Drawing.Point (181, 3);
			this.rbYear.Name = "rbYear";
			this.rbYear.Size = new System.Drawing.Size (47, 17);
			this.rbYear.TabIndex = 3;
			this.rbYear.TabStop = true;
			this.rbYear.Text = "Year";
			this.rbYear.UseVisualStyleBackColor = true;
			// 
			// grpFilter
			// 
			this.grpFilter.AutosizeWidth = true;
			this.grpFilter.Controls.Add (this.rbAccountPayable);
			this.grpFilter.Controls.Add (this.rbAccountReceivable);
			this.grpFilter.Controls.Add (this.filterStatus);
			this.grpFilter.Controls.Add (this.lblDateTo);
			this.grpFilter.Controls.Add (this.dateTo);
			this.grpFilter.Controls.Add (this.cbThisDayOnly);
			this.grpFilter.Location = new System.Drawing.Point (12, 12);
			this.grpFilter.Name = "grpFilter";
			this.grpFilter.Size = new System.Drawing.Size (372, 176);
			this.grpFilter.TabIndex = 1;
			this.grpFilter.TabStop = false;
			this.grpFilter.Text = "Filter";
			// 
			// rbAccountPayable
			// 
			this.rbAccountPayable.AutoSize = true;
			this.rbAccountPayable.Location = new System.Drawing.Point (176, 18);
			this.rbAccountPayable.Name = "rbAccountPayable";
			this.rbAccountPayable.Size = new System.Drawing.Size (111, 17);
			this.rbAccountPayable.TabIndex = 12;
			this.rbAccountPayable.Text = "Accounts Payable";
			this.rbAccountPayable.UseVisualStyleBackColor = true;
			this.rbAccountPayable.CheckedChanged += new System.EventHandler (this.RbAccountPayableCheckedChanged);
			// 
			// rbAccountReceivable
			// 
			this.rbAccountReceivable.AutoSize = true;
			this.rbAccountReceivable.Checked = true;
			this.rbAccountReceivable.Location = new System.Drawing.Point (10, 18);
			this.rbAccountReceivable.Name = "rbAccountReceivable";
			this.rbAccountReceivable.Size = new System.Drawing.Size (127, 17);
			this.rbAccountReceivable.TabIndex = 11;
			this.rbAccountReceivable.TabStop = true;
			this.rbAccountReceivable.Text = "Accounts Receivable";
			this.rbAccountReceivable.UseVisualStyleBackColor = true;
			this.rbAccountReceivable.CheckedChanged += new System.EventHandler (this.RbAccountReciveableCheckedChanged);
			// 
			// filterStatus
			// 
			this.filterStatus.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.filterStatus.AutoSize = true;
			this.filterStatus.FreezePainting = false;
			this.filterStatus.Location = new System.Drawing.Point (10, 64);
			this.filterStatus.Margin = new System.Windows.Forms.Padding (3, 0, 0, 0);
			this.filterStatus.Name = "filterStatus";
			this.filterStatus.Size = new System.Drawing.Size (356, 97);
			this.filterStatus.TabIndex = 9;
			this.filterStatus.TabStop = false;
			// 
			// lblDateTo
			// 
			this.lblDateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDateTo.AutoSize = true;
			this.lblDateTo.Location = new System.Drawing.Point (7, 44);
			this.lblDateTo.Margin = new System.Windows.Forms.Padding (0, 0, 3, 0);
			this.lblDateTo.Name = "lblDateTo";
			this.lblDateTo.Size = new System.Drawing.Size (47, 13);
			this.lblDateTo.TabIndex = 4;
			this.lblDateTo.Text = "Through";
			this.lblDateTo.UseMnemonic = false;
			this.lblDateTo.UseTransparentPainting = false;
			// 
			// dateTo
			// 
			this.dateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.dateTo.BackColor = System.Drawing.Color.White;
			this.dateTo.CalendarFont = new System.Drawing.Font ("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.dateTo.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTo.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateTo.CalendarTitleBackColor = System.Drawing.Color.FromArgb (((int) (((byte) (210)))), ((int) (((byte) (210)))), ((int) (((byte) (255)))));
			this.dateTo.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateTo.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTo.Location = new System.Drawing.Point (60, 40);
			this.dateTo.MaxDate = new System.DateTime (2096, 5, 22, 0, 0, 0, 0);
			this.dateTo.MinDate = new System.DateTime (2006, 9, 5, 0, 0, 0, 0);
			this.dateTo.Name = "dateTo";
			this.dateTo.RangeSelect = false;
			this.dateTo.Size = new System.Drawing.Size (104, 21);
			this.dateTo.Style = default (Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle);
			this.dateTo.TabIndex = 3;
			this.dateTo.Text = "9/5/2006";
			this.ruleValidationProvider.SetValidateRules (this.dateTo, true);
			this.dateTo.Value = new System.DateTime (2006, 9, 5, 0, 0, 0, 0);
			// 
			// cbThisDayOnly
			// 
			this.cbThisDayOnly.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbThisDayOnly.Location = new System.Drawing.Point (176, 40);
			this.cbThisDayOnly.Name = "cbThisDayOnly";
			this.cbThisDayOnly.Size = new System.Drawing.Size (150, 23);
			this.cbThisDayOnly.TabIndex = 10;
			this.cbThisDayOnly.Text = "Selected Day Only";
			this.cbThisDayOnly.CheckedChanged += new System.EventHandler (this.CbThisDayOnlyCheckedChanged);
			// 
			// tblButtons
			// 
			this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblButtons.AutoSize = true;
			this.tblButtons.ColumnCount = 2;
			this.tblButtons.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 100F));
			this.tblButtons.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle ());
			this.tblButtons.Controls.Add (this.btnOk, 0, 0);
			this.tblButtons.Controls.Add (this.btnCancel, 1, 0);
			this.tblButtons.Location = new System.Drawing.Point (12, 258);
			this.tblButtons.Margin = new System.Windows.Forms.Padding (0);
			this.tblButtons.Name = "tblButtons";
			this.tblButtons.RowCount = 1;
			this.tblButtons.RowStyles.Add (new System.Windows.Forms.RowStyle ());
			this.tblButtons.Size = new System.Drawing.Size (372, 23);
			this.tblButtons.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.AutoSize = true;
			this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnOk.FolioSubTypes = null;
			this.btnOk.Location = new System.Drawing.Point (196, 0);
			this.btnOk.Margin = new System.Windows.Forms.Padding (0, 0, 4, 0);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size (97, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.TemplateType = default (Norvedex.Pms.Business.TemplateType);
			this.btnOk.Text = "Create Report";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>> (this.BtnOkActivated);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point (297, 0);
			this.btnCancel.Margin = new System.Windows.Forms.Padding (0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size (75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ReportAccReceivable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size (394, 296);
			this.Controls.Add (this.grpGroupBy);
			this.Controls.Add (this.grpFilter);
			this.Controls.Add (this.tblButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size (400, 321);
			this.MinimumSize = new System.Drawing.Size (400, 321);
			this.Name = "ReportAccReceivable";
			this.controlPositionProvider.SetPersistLayout (this, true);
			this.tabOrderProvider.SetTabScheme (this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Create Accounts Receivable & Payable Report";
			((System.ComponentModel.ISupportInitialize) (this.errorProvider)).EndInit ();
			this.grpGroupBy.ResumeLayout (false);
			this.tblGroupBy.ResumeLayout (false);
			this.tblGroupBy.PerformLayout ();
			this.grpFilter.ResumeLayout (false);
			this.grpFilter.PerformLayout ();
			this.tblButtons.ResumeLayout (false);
			this.tblButtons.PerformLayout ();
			this.ResumeLayout (false);
			this.PerformLayout ();

		}

		#endregion

		private Norvedex.Common.UI.Win.XCheckBox cbThisDayOnly;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpGroupBy;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblGroupBy;
		private Norvedex.Common.UI.Win.XRadioButton rbDay;
		private Norvedex.Common.UI.Win.XRadioButton rbYear;
		private Norvedex.Common.UI.Win.XGroupBox grpFilter;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblButtons;
		private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnOk;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XRadioButton rbMonth;
		private Norvedex.Common.UI.Win.XLabel lblDateTo;
		private Norvedex.Common.UI.Win.XDateTimePicker dateTo;
		private ReportFilterList filterStatus;
		private Norvedex.Common.UI.Win.XRadioButton rbStatus;
		private System.Windows.Forms.RadioButton rbAccountPayable;
		private System.Windows.Forms.RadioButton rbAccountReceivable;
	}
}
