/*
 * Builds the reservation report form's controls in InitializeComponent and releases its designer
 * container on dispose; layout is suspended on each container while children are added and resumed
 * afterward, and the Comparison radio button and Create Report button are wired to the form's
 * handlers here.
 */
using System.Windows.Forms;

namespace Norvedex.Pms.Client 
{
	/// <summary>
	/// Reservation Repor Form
	/// </summary>
	public partial class ReportReservation : ReportFormBase 
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Dispose is overridden here, so release the designer container before the base form;
			// components stays null unless the designer adds a component that needs it.
			if (disposing && (components != null))
			{
				// Disposing the container also disposes each component registered in it.
				components.Dispose();
			}
			// Always call the base, even when components is null, so the form's own handles are
			// freed.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportReservation));
			this.reportTypes = new ReportTypeRadioGroup();
			this.grpReportType = new System.Windows.Forms.GroupBox();
			this.tblReportType = new System.Windows.Forms.TableLayoutPanel();
			this.rbStandard = new System.Windows.Forms.RadioButton();
			this.rbComparison = new System.Windows.Forms.RadioButton();
			this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblPayInFull = new System.Windows.Forms.TableLayoutPanel();
			this.rbNoBalanceDue = new System.Windows.Forms.RadioButton();
			this.rbBalanceDue = new System.Windows.Forms.RadioButton();
			this.lblPayInFull = new System.Windows.Forms.Label();
			this.rbAll = new System.Windows.Forms.RadioButton();
			this.comparisonDateFilter = new Norvedex.Pms.Client.ReportDateFilter();
			this.filterStatus = new Norvedex.Pms.Client.ReportFilterList();
			this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
			this.grpSortBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
			this.tblSortBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.rbGuest = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbStatus = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbRoom = new Norvedex.Common.UI.Win.XRadioButton();
			this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
			this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.rbMonth = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbYear = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbGroupName = new Norvedex.Common.UI.Win.XRadioButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpReportType.SuspendLayout();
			this.tblReportType.SuspendLayout();
			this.grpFilter.SuspendLayout();
			this.tblPayInFull.SuspendLayout();
			this.grpSortBy.SuspendLayout();
			this.tblSortBy.SuspendLayout();
			this.tblButtons.SuspendLayout();
			this.grpGroupBy.SuspendLayout();
			this.tblGroupBy.SuspendLayout();
			this.SuspendLayout();
			// 
			// reportTypes
			// 
			this.reportTypes.AutoSize = true;
			this.reportTypes.Columns = 2;
			this.reportTypes.FreezePainting = false;
			this.reportTypes.Location = new System.Drawing.Point(12, 65);
			this.reportTypes.MaximumSize = new System.Drawing.Size(472, 107);
			this.reportTypes.MinimumSize = new System.Drawing.Size(472, 107);
			this.reportTypes.Name = "reportTypes";
			this.reportTypes.ReportTypes = new Norvedex.Pms.Business.TemplateType[] {
				Norvedex.Pms.Business.TemplateType.Report_Rez_Forecast,
				Norvedex.Pms.Business.TemplateType.Report_Rez_ByArrivalStatus,
				Norvedex.Pms.Business.TemplateType.Report_Rez_ByPaymentStatus,
				Norvedex.Pms.Business.TemplateType.Report_Rez_Group,
				Norvedex.Pms.Business.TemplateType.Report_Rez_ByBookingDateSum,
				Norvedex.Pms.Business.TemplateType.Report_Rez_ByBookingDateDetail,
				Norvedex.Pms.Business.TemplateType.Report_Rez_Balance};
			this.reportTypes.SelectedTemplate = Norvedex.Pms.Business.TemplateType.Report_Rez_Forecast; 
			this.reportTypes.Size = new System.Drawing.Size(472, 107);
			this.reportTypes.TabIndex = 0;
			this.grpReportType.Controls.Add(tblReportType);
			this.grpReportType.Location = new System.Drawing.Point(12, 7);
			this.grpReportType.Margin = new System.Windows.Forms.Padding(0);
			this.grpReportType.Name = "grpReportType";
			this.grpReportType.Padding = new System.Windows.Forms.Padding(0);
			this.grpReportType.Size = new System.Drawing.Size(472, 51);
			this.grpReportType.TabIndex = 4;
			this.grpReportType.TabStop = false;
			this.grpReportType.Text = "Choose report type";
			// 
			// tblReportType
			// 
			this.tblReportType.ColumnCount = 2;
			this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.75638F));
			this.tblReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.24362F));
			this.tblReportType.Controls.Add(this.rbStandard, 0, 0);
			this.tblReportType.Controls.Add(this.rbComparison, 1, 0);
			this.tblReportType.Location = new System.Drawing.Point(10, 20);
			this.tblReportType.Name = "tblReportType";
			this.tblReportType.RowCount = 1;
			this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblReportType.Size = new System.Drawing.Size(431, 24);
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
			this.rbComparison.Location = new System.Drawing.Point(239, 3);
			this.rbComparison.Name = "rbComparison";
			this.rbComparison.Size = new System.Drawing.Size(80, 17);
			this.rbComparison.TabIndex = 1;
			this.rbComparison.TabStop = true;
			this.rbComparison.Text = "Comparison";
			this.rbComparison.UseVisualStyleBackColor = true;
			this.rbComparison.CheckedChanged += new System.EventHandler(this.RbCheckedChanged);
			// 
			// grpFilter
			// 
			this.grpFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			|System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.grpFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpFilter.AutosizeWidth = true;
			this.grpFilter.Controls.Add(this.tblPayInFull);
			this.grpFilter.Controls.Add(this.comparisonDateFilter);
			this.grpFilter.Controls.Add(this.filterStatus);
			this.grpFilter.Controls.Add(this.dateFilter);
			this.grpFilter.Location = new System.Drawing.Point(12, 175);
			this.grpFilter.Margin = new System.Windows.Forms.Padding(0);
			this.grpFilter.Name = "grpFilter";
			this.grpFilter.Padding = new System.Windows.Forms.Padding(0);
			this.grpFilter.Size = new System.Drawing.Size(472, 286);
			this.grpFilter.TabIndex = 1;
			this.grpFilter.TabStop = false;
			this.grpFilter.Text = "Filter";
			// 
			// tblPayInFull
			// 
			this.tblPayInFull.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.tblPayInFull.ColumnCount = 4;
			this.tblPayInFull.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.22936F));
			this.tblPayInFull.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.21101F));
			this.tblPayInFull.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.02752F));
			this.tblPayInFull.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 13.30275F));
			this.tblPayInFull.Controls.Add(this.rbBalanceDue, 1, 0);
			this.tblPayInFull.Controls.Add(this.lblPayInFull, 0, 0);
			this.tblPayInFull.Controls.Add(this.rbAll, 3, 0);
			this.tblPayInFull.Controls.Add(this.rbNoBalanceDue, 2, 0);
			this.tblPayInFull.Location = new System.Drawing.Point(13, 17);
			this.tblPayInFull.Name = "tblPayInFull";
			this.tblPayInFull.RowCount = 1;
			this.tblPayInFull.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblPayInFull.Size = new System.Drawing.Size(436, 24);
			this.tblPayInFull.TabIndex = 9;
			// 
			// rbNoBalanceDue
			// 
			this.rbNoBalanceDue.AutoSize = true;
			this.rbNoBalanceDue.Location = new System.Drawing.Point(236, 3);
			this.rbNoBalanceDue.Name = "rbNoBalanceDue";
			this.rbNoBalanceDue.Size = new System.Drawing.Size(124, 17);
			this.rbNoBalanceDue.TabIndex = 1;
			this.rbNoBalanceDue.TabStop = true;
			this.rbNoBalanceDue.Text = "With no balance due";
			this.rbNoBalanceDue.UseVisualStyleBackColor = true;
			// 
			// rbBalanceDue
			// 
			this.rbBalanceDue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.rbBalanceDue.AutoSize = true;
			this.rbBalanceDue.Location = new System.Drawing.Point(113, 3);
			this.rbBalanceDue.Name = "rbBalanceDue";
			this.rbBalanceDue.Size = new System.Drawing.Size(117, 17);
			this.rbBalanceDue.TabIndex = 0;
			this.rbBalanceDue.TabStop = true;
			this.rbBalanceDue.Text = "With balance due";
			this.rbBalanceDue.UseVisualStyleBackColor = true;
			// 
			// lblPayInFull
			// 
			this.lblPayInFull.Location = new System.Drawing.Point(3, 0);
			this.lblPayInFull.Name = "lblPayInFull";
			this.lblPayInFull.Padding = new System.Windows.Forms.Padding(0, 3, 0,0);
			this.lblPayInFull.Size = new System.Drawing.Size(104, 23);
			this.lblPayInFull.TabIndex = 2;
			this.lblPayInFull.Text = "Show reservations :";
			// 
			// rbAll
			// 
			this.rbAll.AutoSize = true;
			this.rbAll.Location = new System.Drawing.Point(380, 3);
			this.rbAll.Name = "rbAll";
			this.rbAll.Size = new System.Drawing.Size(36, 17);
			this.rbAll.TabIndex = 3;
			this.rbAll.TabStop = true;
			this.rbAll.Text = "All\r\n";
			this.rbAll.UseVisualStyleBackColor = true;
			// 
			// comparisonDateFilter
			// 
			this.comparisonDateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.comparisonDateFilter.AutoSize = true;
			this.comparisonDateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.comparisonDateFilter.FreezePainting = false;
			this.comparisonDateFilter.Location = new System.Drawing.Point(13, 104);
			this.comparisonDateFilter.Margin = new System.Windows.Forms.Padding(0);
			this.comparisonDateFilter.Name = "comparisonDateFilter";
			this.comparisonDateFilter.QuickPick = "";
			this.comparisonDateFilter.ShowQuickPicker = true;
			this.comparisonDateFilter.ShowTimePicker = false;
			this.comparisonDateFilter.Size = new System.Drawing.Size(383, 60);
			this.comparisonDateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.comparisonDateFilter.StartDateEnable = true;
			this.comparisonDateFilter.TabIndex = 8;
			this.comparisonDateFilter.TextLabelDateFrom = "Date range:";
			this.comparisonDateFilter.TextLabelDateTo = "through";
			this.comparisonDateFilter.TextLabelTimeFrom = "Time range:";
			this.comparisonDateFilter.TextLabelTimeTo = "through";
			this.comparisonDateFilter.TimeOfDayEnabled = false;
			// 
			// filterStatus
			// 
			this.filterStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.filterStatus.AutoSize = true;
			this.filterStatus.FreezePainting = false;
			this.filterStatus.Location = new System.Drawing.Point(13, 161);
			this.filterStatus.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.filterStatus.Name = "filterStatus";
			this.filterStatus.Size = new System.Drawing.Size(443, 120);
			this.filterStatus.TabIndex = 8;
			this.filterStatus.TabStop = false;
			// 
			// dateFilter
			// 
			this.dateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.dateFilter.AutoSize = true;
			this.dateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
			this.dateFilter.FreezePainting = false;
			this.dateFilter.Location = new System.Drawing.Point(13, 50);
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
			// grpSortBy
			// 
			this.grpSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.grpSortBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpSortBy.Columns = 1;
			this.grpSortBy.Controls.Add(this.tblSortBy);
			this.grpSortBy.Location = new System.Drawing.Point(12, 532);
			this.grpSortBy.Margin = new System.Windows.Forms.Padding(0);
			this.grpSortBy.Name = "grpSortBy";
			this.grpSortBy.Padding = new System.Windows.Forms.Padding(0);
			this.grpSortBy.SelectedIndex = -1;
			this.grpSortBy.SelectedValue = null;
			this.grpSortBy.Size = new System.Drawing.Size(472, 60);
			this.grpSortBy.TabIndex = 2;
			this.grpSortBy.TabStop = false;
			this.grpSortBy.Text = "Sort by";
			// 
			// tblSortBy
			// 
			this.tblSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.tblSortBy.ColumnCount = 3;
			this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
			this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.66667F));
			this.tblSortBy.Controls.Add(this.rbGuest, 0, 0);
			this.tblSortBy.Controls.Add(this.rbStatus, 1, 0);
			this.tblSortBy.Controls.Add(this.rbRoom, 2, 0);
			this.tblSortBy.Location = new System.Drawing.Point(4, 17);
			this.tblSortBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.tblSortBy.Name = "tblSortBy";
			this.tblSortBy.RowCount = 1;
			this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblSortBy.Size = new System.Drawing.Size(465, 27);
			this.tblSortBy.TabIndex = 2;			
			// 
			// rbGuest
			// 
			this.rbGuest.AutoSize = true;
			this.rbGuest.Checked = true;
			this.rbGuest.Location = new System.Drawing.Point(3, 3);
			this.rbGuest.Name = "rbGuest";
			this.rbGuest.Size = new System.Drawing.Size(90, 17);
			this.rbGuest.TabIndex = 0;
			this.rbGuest.TabStop = true;
			this.rbGuest.Text = "Primary Guest";
			this.rbGuest.UseVisualStyleBackColor = true;
			// 
			// rbStatus
			// 
			this.rbStatus.AutoSize = true;
			this.rbStatus.Location = new System.Drawing.Point(157, 3);
			this.rbStatus.Name = "rbStatus";
			this.rbStatus.Size = new System.Drawing.Size(55, 17);
			this.rbStatus.TabIndex = 3;
			this.rbStatus.TabStop = true;
			this.rbStatus.Text = "Status";
			this.rbStatus.UseVisualStyleBackColor = true;
			// 
			// rbRoom
			// 
			this.rbRoom.AutoSize = true;
			this.rbRoom.Location = new System.Drawing.Point(305, 3);
			this.rbRoom.Name = "rbRoom";
			this.rbRoom.Size = new System.Drawing.Size(53, 17);
			this.rbRoom.TabIndex = 1;
			this.rbRoom.TabStop = true;
			this.rbRoom.Text = "Room";
			this.rbRoom.UseVisualStyleBackColor = true;
			// 
			// tblButtons
			// 
			this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.tblButtons.ColumnCount = 2;
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tblButtons.Controls.Add(this.btnOk, 0, 0);
			this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
			this.tblButtons.Location = new System.Drawing.Point(12, 598);
			this.tblButtons.Margin = new System.Windows.Forms.Padding(0);
			this.tblButtons.Name = "tblButtons";
			this.tblButtons.RowCount = 1;
			this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tblButtons.Size = new System.Drawing.Size(472, 29);
			this.tblButtons.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.AutoSize = true;
			this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnOk.FolioSubTypes = null;
			this.btnOk.Location = new System.Drawing.Point(296, 6);
			this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(97, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
			this.btnOk.Text = "Create Report";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Activated += this.BtnOkActivated;

			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(397, 6);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// grpGroupBy
			// 
			this.grpGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.grpGroupBy.Columns = 1;
			this.grpGroupBy.Controls.Add(this.tblGroupBy);
			this.grpGroupBy.Location = new System.Drawing.Point(12, 470);
			this.grpGroupBy.Margin = new System.Windows.Forms.Padding(0);
			this.grpGroupBy.Name = "grpGroupBy";
			this.grpGroupBy.Padding = new System.Windows.Forms.Padding(0);
			this.grpGroupBy.SelectedIndex = -1;
			this.grpGroupBy.SelectedValue = null;
			this.grpGroupBy.Size = new System.Drawing.Size(472, 57);
			this.grpGroupBy.TabIndex = 2;
			this.grpGroupBy.TabStop = false;
			this.grpGroupBy.Text = "Group by";
			// 
			// tblGroupBy
			// 
			this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			|System.Windows.Forms.AnchorStyles.Right)));
			this.tblGroupBy.ColumnCount = 3;
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tblGroupBy.Controls.Add(this.rbMonth, 0, 0);
			this.tblGroupBy.Controls.Add(this.rbYear, 1, 0);
			this.tblGroupBy.Controls.Add(this.rbGroupName, 2, 0);
			this.tblGroupBy.Location = new System.Drawing.Point(4, 17);
			this.tblGroupBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.tblGroupBy.Name = "tblGroupBy";
			this.tblGroupBy.RowCount = 1;
			this.tblGroupBy.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tblGroupBy.Size = new System.Drawing.Size(465, 24);
			this.tblGroupBy.TabIndex = 2;			
			// 
			// rbMonth
			// 
			this.rbMonth.AutoSize = true;
			this.rbMonth.Checked = true;
			this.rbMonth.Location = new System.Drawing.Point(3, 3);
			this.rbMonth.Name = "rbMonth";
			this.rbMonth.Size = new System.Drawing.Size(55, 17);
			this.rbMonth.TabIndex = 0;
			this.rbMonth.TabStop = true;
			this.rbMonth.Text = "Month";
			this.rbMonth.UseVisualStyleBackColor = true;
			// 
			// rbYear
			// 
			this.rbYear.AutoSize = true;
			this.rbYear.Location = new System.Drawing.Point(158, 3);
			this.rbYear.Name = "rbYear";
			this.rbYear.Size = new System.Drawing.Size(47, 17);
			this.rbYear.TabIndex = 3;
			this.rbYear.TabStop = true;
			this.rbYear.Text = "Year";
			this.rbYear.UseVisualStyleBackColor = true;
			// 
			// rbGroupName
			// 
			this.rbGroupName.Location = new System.Drawing.Point(313, 3);
			this.rbGroupName.Name = "rbGroupName";
			this.rbGroupName.Size = new System.Drawing.Size(85, 17);
			this.rbGroupName.TabIndex = 4;
			this.rbGroupName.TabStop = true;
			this.rbGroupName.Text = "Group Name";
			this.rbGroupName.UseVisualStyleBackColor = true;
			this.rbGroupName.Visible = false;
			// 
			// ReportReservation
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(497, 643);
			this.Controls.Add(this.grpReportType);
			this.Controls.Add(this.reportTypes);
			this.Controls.Add(this.grpFilter);
			this.Controls.Add(this.grpSortBy);
			this.Controls.Add(this.grpGroupBy);
			this.Controls.Add(this.tblButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(503, 668);
			this.MinimumSize = new System.Drawing.Size(503, 668);
			this.Name = "ReportReservation";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.VerticalFirst);
			this.Text = "Create Reservation Report";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpReportType.ResumeLayout(false);
			this.tblReportType.ResumeLayout(false);
			this.tblReportType.PerformLayout();
			this.grpFilter.ResumeLayout(false);
			this.grpFilter.PerformLayout();
			this.tblPayInFull.ResumeLayout(false);
			this.tblPayInFull.PerformLayout();
			this.grpSortBy.ResumeLayout(false);
			this.tblSortBy.ResumeLayout(false);
			this.tblSortBy.PerformLayout();
			this.tblButtons.ResumeLayout(false);
			this.tblButtons.PerformLayout();
			this.grpGroupBy.ResumeLayout(false);
			this.tblGroupBy.ResumeLayout(false);
			this.tblGroupBy.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

	 }


		#endregion
	}
}
