namespace Norvedex.Pms.Client
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

	public partial class ReportOccupancy
	{
		private global::System.ComponentModel.IContainer components;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpGroupBy;
		private Norvedex.Common.UI.Win.XRadioButton rbMonth;
		private Norvedex.Common.UI.Win.XRadioButton rbYear;
		private ReportDateFilter dateFilter;
		private Norvedex.Common.UI.Win.XGroupBox grpFilter;
		private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnOk;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblGroupBy;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblButtons;
		private ReportFilterList filterRooms;
		private System.Windows.Forms.GroupBox grpReportType;
		private System.Windows.Forms.TableLayoutPanel tblReportType;
		private System.Windows.Forms.RadioButton rbStandard;
		private System.Windows.Forms.RadioButton rbComparison;
		private ReportDateFilter comparisonDateFilter;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportOccupancy));
			this.grpReportType = new System.Windows.Forms.GroupBox();
			this.tblReportType = new System.Windows.Forms.TableLayoutPanel();
			this.rbStandard = new System.Windows.Forms.RadioButton();
			this.rbComparison = new System.Windows.Forms.RadioButton();
			this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
			this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.rbYear = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbMonth = new Norvedex.Common.UI.Win.XRadioButton();
			this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
			this.comparisonDateFilter = new Norvedex.Pms.Client.ReportDateFilter();
			this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
			this.filterRooms = new Norvedex.Pms.Client.ReportFilterList();
			this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpReportType.SuspendLayout();
			this.tblReportType.SuspendLayout();
			this.grpGroupBy.SuspendLayout();
			this.tblGroupBy.SuspendLayout();
			this.grpFilter.SuspendLayout();
			this.tblButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpReportType
			// 
			this.grpReportType.Controls.Add(this.tblReportType);
			this.grpReportType.Location = new System.Drawing.Point(12, 7);
			this.grpReportType.Name = "grpReportType";
			this.grpReportType.Size = new System.Drawing.Size(372, 52);
			this.grpReportType.TabIndex = 4;
			this.grpReportType.TabStop = false;
			this.grpReportType.Text = "Choose report type";
			// 
			// tblReportType
			// 
			this.tblReportType.ColumnCount = 2;
			this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.Controls.Add(this.rbStandard, 0, 0);
			this.tblReportType.Controls.Add(this.rbComparison, 1, 0);
			this.tblReportType.Location = new System.Drawing.Point(7, 20);
			this.tblReportType.Name = "tblReportType";
			this.tblReportType.RowCount = 1;
			this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.Size = new System.Drawing.Size(359, 24);
			this.tblReportType.TabIndex = 0;
			// 
			// rbStandard
			// 
			this.rbStandard.AutoSize = true;
			this.rbStandard.Location = new System.Drawing.Point(3, 3);
			this.rbStandard.Name = "rbStandard";
			this.rbStandard.Size = new System.Drawing.Size(68, 17);
			this.rbStandard.TabIndex = 0;
			this.rbStandard.TabStop = true;
			this.rbStandard.Text = "Standard";
			this.rbStandard.UseVisualStyleBackColor = true;
			// 
			// rbComparison
			// 
			this.rbComparison.AutoSize = true;
			this.rbComparison.Location = new System.Drawing.Point(182, 3);
			this.rbComparison.Name = "rbComparison";
			this.rbComparison.Size = new System.Drawing.Size(80, 17);
			this.rbComparison.TabIndex = 1;
			this.rbComparison.TabStop = true;
			this.rbComparison.Text = "Comparison";
			this.rbComparison.UseVisualStyleBackColor = true;
			this.rbComparison.CheckedChanged += new System.EventHandler(this.RbCheckedChanged);
			// 
			// grpGroupBy
			// 
			this.grpGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpGroupBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpGroupBy.Columns = 1;
			this.grpGroupBy.Controls.Add(this.tblGroupBy);
			this.grpGroupBy.Location = new System.Drawing.Point(12, 390);
			this.grpGroupBy.Name = "grpGroupBy";
			this.grpGroupBy.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.grpGroupBy.SelectedIndex = -1;
			this.grpGroupBy.SelectedValue = null;
			this.grpGroupBy.Size = new System.Drawing.Size(372, 57);
			this.grpGroupBy.TabIndex = 2;
			this.grpGroupBy.TabStop = false;
			this.grpGroupBy.Text = "Group by";
			// 
			// tblGroupBy
			// 
			this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblGroupBy.ColumnCount = 2;
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.99999F));
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.00001F));
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblGroupBy.Controls.Add(this.rbYear, 1, 0);
			this.tblGroupBy.Controls.Add(this.rbMonth, 0, 0);
			this.tblGroupBy.Location = new System.Drawing.Point(7, 20);
			this.tblGroupBy.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.tblGroupBy.Name = "tblGroupBy";
			this.tblGroupBy.RowCount = 1;
			this.tblGroupBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblGroupBy.Size = new System.Drawing.Size(359, 24);
			this.tblGroupBy.TabIndex = 2;
			// 
			// rbYear
			// 
			this.rbYear.AutoSize = true;
			this.rbYear.Location = new System.Drawing.Point(146, 3);
			this.rbYear.Name = "rbYear";
			this.rbYear.Size = new System.Drawing.Size(47, 17);
			this.rbYear.TabIndex = 3;
			this.rbYear.Text = "Year";
			this.rbYear.UseVisualStyleBackColor = true;
			// 
			// rbMonth
			// 
			this.rbMonth.AutoSize = true;
			this.rbMonth.Checked = true;
			this.rbMonth.Location = new System.Drawing.Point(3, 3);
			this.rbMonth.Name = "rbMonth";
			this.rbMonth.Size = new System.Drawing.Size(55, 17);
			this.rbMonth.TabIndex = 2;
			this.rbMonth.TabStop = true;
			this.rbMonth.Text = "Month";
			this.rbMonth.UseVisualStyleBackColor = true;
			// 
			// grpFilter
			// 
			this.grpFilter.AutosizeWidth = true;
			this.grpFilter.Controls.Add(this.comparisonDateFilter);
			this.grpFilter.Controls.Add(this.dateFilter);
			this.grpFilter.Controls.Add(this.filterRooms);
			this.grpFilter.Location = new System.Drawing.Point(12, 66);
			this.grpFilter.Name = "grpFilter";
			this.grpFilter.Size = new System.Drawing.Size(372, 317);
			this.grpFilter.TabIndex = 1;
			this.grpFilter.TabStop = false;
			this.grpFilter.Text = "Filter";
			// 
			// comparisonDateFilter
			// 
			this.comparisonDateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comparisonDateFilter.AutoSize = true;
			this.comparisonDateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.comparisonDateFilter.FreezePainting = false;
			this.comparisonDateFilter.Location = new System.Drawing.Point(6, 76);
			this.comparisonDateFilter.Margin = new System.Windows.Forms.Padding(0);
			this.comparisonDateFilter.Name = "comparisonDateFilter";
			this.comparisonDateFilter.QuickPick = "";
			this.comparisonDateFilter.ShowQuickPicker = true;
			this.comparisonDateFilter.ShowTimePicker = false;
			this.comparisonDateFilter.Size = new System.Drawing.Size(360, 60);
			this.comparisonDateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.comparisonDateFilter.StartDateEnable = true;
			this.comparisonDateFilter.TabIndex = 8;
			this.comparisonDateFilter.TextLabelDateFrom = "Date range:";
			this.comparisonDateFilter.TextLabelDateTo = "through";
			this.comparisonDateFilter.TextLabelTimeFrom = "Time range:";
			this.comparisonDateFilter.TextLabelTimeTo = "through";
			this.comparisonDateFilter.TimeOfDayEnabled = false;
			// 
			// dateFilter
			// 
			this.dateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dateFilter.AutoSize = true;
			this.dateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.dateFilter.FreezePainting = false;
			this.dateFilter.Location = new System.Drawing.Point(7, 16);
			this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
			this.dateFilter.Name = "dateFilter";
			this.dateFilter.QuickPick = "";
			this.dateFilter.ShowQuickPicker = true;
			this.dateFilter.ShowTimePicker = false;
			this.dateFilter.Size = new System.Drawing.Size(360, 60);
			this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.dateFilter.StartDateEnable = true;
			this.dateFilter.TabIndex = 1;
			this.dateFilter.TextLabelDateFrom = "Date range:";
			this.dateFilter.TextLabelDateTo = "through";
			this.dateFilter.TextLabelTimeFrom = "Time range:";
			this.dateFilter.TextLabelTimeTo = "through";
			this.dateFilter.TimeOfDayEnabled = false;
			// 
			// filterRooms
			// 
			this.filterRooms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.filterRooms.AutoSize = true;
			this.filterRooms.FreezePainting = false;
			this.filterRooms.Location = new System.Drawing.Point(7, 136);
			this.filterRooms.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.filterRooms.MaximumSize = new System.Drawing.Size(357, 171);
			this.filterRooms.MinimumSize = new System.Drawing.Size(357, 171);
			this.filterRooms.Name = "filterRooms";
			this.filterRooms.Size = new System.Drawing.Size(357, 171);
			this.filterRooms.TabIndex = 9;
			this.filterRooms.TabStop = false;
			// 
			// tblButtons
			// 
			this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblButtons.AutoSize = true;
			this.tblButtons.ColumnCount = 2;
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblButtons.Controls.Add(this.btnOk, 0, 0);
			this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
			this.tblButtons.Location = new System.Drawing.Point(12, 454);
			this.tblButtons.Margin = new System.Windows.Forms.Padding(0);
			this.tblButtons.Name = "tblButtons";
			this.tblButtons.RowCount = 1;
			this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblButtons.Size = new System.Drawing.Size(372, 23);
			this.tblButtons.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.AutoSize = true;
			this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnOk.FolioSubTypes = null;
			this.btnOk.Location = new System.Drawing.Point(196, 0);
			this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(97, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.Report_Occupancy_Occupancy;
			this.btnOk.Text = "Create Report";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.BtnOkActivated);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(297, 0);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ReportOccupancy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 488);
			this.Controls.Add(this.grpReportType);
			this.Controls.Add(this.grpGroupBy);
			this.Controls.Add(this.grpFilter);
			this.Controls.Add(this.tblButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(400, 513);
			this.MinimumSize = new System.Drawing.Size(400, 513);
			this.Name = "ReportOccupancy";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TopDownLeftRight);
			this.Text = "Create Occupancy Report";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpReportType.ResumeLayout(false);
			this.tblReportType.ResumeLayout(false);
			this.tblReportType.PerformLayout();
			this.grpGroupBy.ResumeLayout(false);
			this.tblGroupBy.ResumeLayout(false);
			this.tblGroupBy.PerformLayout();
			this.grpFilter.ResumeLayout(false);
			this.grpFilter.PerformLayout();
			this.tblButtons.ResumeLayout(false);
			this.tblButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
