using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client {
  public partial class ReportHousekeeping : ReportFormBase {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
      this.filterReportFilters = new Norvedex.Pms.Client.ReportFilterList();
      this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
      this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.btnCancel = new Norvedex.Common.UI.Win.XButton();
      this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
      this.grpSortBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
      this.tblSortBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.rbStatus = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbResName = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbRoom = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbHousekeeper = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbDayAndStatus = new Norvedex.Common.UI.Win.XRadioButton();
      this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
      this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.rbDay = new Norvedex.Common.UI.Win.XRadioButton();
      this.panFill = new Norvedex.Common.UI.Win.XPanel();
      this.panFilter = new Norvedex.Common.UI.Win.XPanel();
      this.xRadioGroupBox1 = new Norvedex.Common.UI.Win.XRadioGroupBox();
      this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.xRadioButton1 = new Norvedex.Common.UI.Win.XRadioButton();
      this.xRadioButton2 = new Norvedex.Common.UI.Win.XRadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.grpFilter.SuspendLayout();
      this.tblButtons.SuspendLayout();
      this.grpSortBy.SuspendLayout();
      this.tblSortBy.SuspendLayout();
      this.grpGroupBy.SuspendLayout();
      this.tblGroupBy.SuspendLayout();
      this.panFill.SuspendLayout();
      this.panFilter.SuspendLayout();
      this.xTableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpFilter
      // 
      this.grpFilter.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.grpFilter.AutosizeWidth = true;
      this.grpFilter.Controls.Add(this.filterReportFilters);
      this.grpFilter.Controls.Add(this.dateFilter);
      this.grpFilter.Location = new System.Drawing.Point(0, 0);
      this.grpFilter.Name = "grpFilter";
      this.grpFilter.Size = new System.Drawing.Size(400, 248);
      this.grpFilter.TabIndex = 0;
      this.grpFilter.TabStop = false;
      this.grpFilter.Text = "1. Filter";
      // 
      // filterReportFilters
      // 
      this.filterReportFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.filterReportFilters.AutoSize = true;
      this.filterReportFilters.FreezePainting = false;
      this.filterReportFilters.Location = new System.Drawing.Point(7, 76);
      this.filterReportFilters.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.filterReportFilters.Name = "filterReportFilters";
      this.filterReportFilters.Size = new System.Drawing.Size(390, 161);
      this.filterReportFilters.TabIndex = 1;
      this.filterReportFilters.TabStop = false;
      // 
      // dateFilter
      // 
      this.dateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dateFilter.AutoSize = true;
      this.dateFilter.EndDate = new System.DateTime(2011, 1, 1, 0, 0, 0, 0);
      this.dateFilter.EndDateAsEnd = false;
      this.dateFilter.FreezePainting = false;
      this.dateFilter.Location = new System.Drawing.Point(7, 20);
      this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
      this.dateFilter.Name = "dateFilter";
      this.dateFilter.QuickPick = "";
      this.dateFilter.ShowQuickPicker = true;
      this.dateFilter.ShowSingleNight = false;
      this.dateFilter.ShowTimePicker = false;
      this.dateFilter.SingleNight = false;
      this.dateFilter.Size = new System.Drawing.Size(388, 60);
      this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
      this.dateFilter.StartDateEnable = true;
      this.dateFilter.TabIndex = 0;
      this.dateFilter.TextLabelDateFrom = "Date range:";
      this.dateFilter.TextLabelDateTo = "through";
      this.dateFilter.TextLabelTimeFrom = "Time range:";
      this.dateFilter.TextLabelTimeTo = "through";
      this.dateFilter.TimeOfDayEnabled = false;
      // 
      // tblButtons
      // 
      this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.tblButtons.AutoSize = true;
      this.tblButtons.ColumnCount = 2;
      this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
      this.tblButtons.Controls.Add(this.btnOk, 0, 0);
      this.tblButtons.Location = new System.Drawing.Point(38, 431);
      this.tblButtons.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
      this.tblButtons.Name = "tblButtons";
      this.tblButtons.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
      this.tblButtons.RowCount = 1;
      this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblButtons.Size = new System.Drawing.Size(372, 29);
      this.tblButtons.TabIndex = 6;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(297, 6);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 14;
      this.btnCancel.Text = "Close";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.AutoSize = true;
      this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.btnOk.FolioSubTypes = null;
      this.btnOk.Location = new System.Drawing.Point(196, 6);
      this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(97, 23);
      this.btnOk.TabIndex = 13;
      this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
      this.btnOk.Text = "Create Report";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.BtnOkActivated);
      // 
      // grpSortBy
      // 
      this.grpSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
      this.grpSortBy.AutoSize = true;
      this.grpSortBy.Columns = 1;
      this.grpSortBy.Controls.Add(this.tblSortBy);
      this.grpSortBy.Location = new System.Drawing.Point(10, 349);
      this.grpSortBy.Name = "grpSortBy";
      this.grpSortBy.SelectedIndex = -1;
      this.grpSortBy.SelectedValue = null;
      this.grpSortBy.Size = new System.Drawing.Size(400, 67);
      this.grpSortBy.TabIndex = 9;
      this.grpSortBy.TabStop = false;
      this.grpSortBy.Text = "3. Sort by";
      // 
      // tblSortBy
      // 
      this.tblSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tblSortBy.ColumnCount = 3;
      this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.07692F));
      this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.92308F));
      this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tblSortBy.Controls.Add(this.rbStatus, 0, 0);
      this.tblSortBy.Controls.Add(this.rbResName, 1, 0);
      this.tblSortBy.Controls.Add(this.rbRoom, 2, 0);
      this.tblSortBy.Location = new System.Drawing.Point(7, 20);
      this.tblSortBy.Name = "tblSortBy";
      this.tblSortBy.RowCount = 1;
      this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblSortBy.Size = new System.Drawing.Size(388, 28);
      this.tblSortBy.TabIndex = 5;
      // 
      // rbStatus
      // 
      this.rbStatus.AutoSize = true;
      this.rbStatus.Location = new System.Drawing.Point(3, 3);
      this.rbStatus.Name = "rbStatus";
      this.rbStatus.Size = new System.Drawing.Size(55, 17);
      this.rbStatus.TabIndex = 9;
      this.rbStatus.TabStop = true;
      this.rbStatus.Text = "Status";
      this.rbStatus.UseVisualStyleBackColor = true;
      // 
      // rbResName
      // 
      this.rbResName.AutoSize = true;
      this.rbResName.Location = new System.Drawing.Point(92, 3);
      this.rbResName.Name = "rbResName";
      this.rbResName.Size = new System.Drawing.Size(113, 17);
      this.rbResName.TabIndex = 11;
      this.rbResName.TabStop = true;
      this.rbResName.Text = "Reservation Name";
      this.rbResName.UseVisualStyleBackColor = true;
      // 
      // rbRoom
      // 
      this.rbRoom.Location = new System.Drawing.Point(235, 3);
      this.rbRoom.Name = "rbRoom";
      this.rbRoom.Size = new System.Drawing.Size(104, 24);
      this.rbRoom.TabIndex = 12;
      this.rbRoom.TabStop = true;
      this.rbRoom.Text = "Room";
      // 
      // rbHousekeeper
      // 
      this.rbHousekeeper.AutoSize = true;
      this.rbHousekeeper.Location = new System.Drawing.Point(235, 3);
      this.rbHousekeeper.Name = "rbHousekeeper";
      this.rbHousekeeper.Size = new System.Drawing.Size(132, 17);
      this.rbHousekeeper.TabIndex = 8;
      this.rbHousekeeper.TabStop = true;
      this.rbHousekeeper.Text = "Day and Housekeeper";
      this.rbHousekeeper.UseVisualStyleBackColor = true;
      // 
      // rbDayAndStatus
      // 
      this.rbDayAndStatus.AutoSize = true;
      this.rbDayAndStatus.Location = new System.Drawing.Point(92, 3);
      this.rbDayAndStatus.Name = "rbDayAndStatus";
      this.rbDayAndStatus.Size = new System.Drawing.Size(98, 17);
      this.rbDayAndStatus.TabIndex = 8;
      this.rbDayAndStatus.TabStop = true;
      this.rbDayAndStatus.Text = "Day and Status";
      this.rbDayAndStatus.UseVisualStyleBackColor = true;
      // 
      // grpGroupBy
      // 
      this.grpGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
      this.grpGroupBy.AutoSize = true;
      this.grpGroupBy.Columns = 1;
      this.grpGroupBy.Controls.Add(this.tblGroupBy);
      this.grpGroupBy.Location = new System.Drawing.Point(10, 272);
      this.grpGroupBy.Name = "grpGroupBy";
      this.grpGroupBy.SelectedIndex = -1;
      this.grpGroupBy.SelectedValue = null;
      this.grpGroupBy.Size = new System.Drawing.Size(400, 67);
      this.grpGroupBy.TabIndex = 9;
      this.grpGroupBy.TabStop = false;
      this.grpGroupBy.Text = "2. Group by";
      // 
      // tblGroupBy
      // 
      this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tblGroupBy.ColumnCount = 3;
      this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.07692F));
      this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.92308F));
      this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tblGroupBy.Controls.Add(this.rbHousekeeper, 2, 0);
      this.tblGroupBy.Controls.Add(this.rbDayAndStatus, 1, 0);
      this.tblGroupBy.Controls.Add(this.rbDay, 0, 0);
      this.tblGroupBy.Location = new System.Drawing.Point(7, 20);
      this.tblGroupBy.Name = "tblGroupBy";
      this.tblGroupBy.RowCount = 1;
      this.tblGroupBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tblGroupBy.Size = new System.Drawing.Size(388, 28);
      this.tblGroupBy.TabIndex = 5;
      // 
      // rbDay
      // 
      this.rbDay.AutoSize = true;
      this.rbDay.Checked = true;
      this.rbDay.Location = new System.Drawing.Point(3, 3);
      this.rbDay.Name = "rbDay";
      this.rbDay.Size = new System.Drawing.Size(44, 17);
      this.rbDay.TabIndex = 7;
      this.rbDay.TabStop = true;
      this.rbDay.Text = "Day";
      this.rbDay.UseVisualStyleBackColor = true;
      // 
      // panFill
      // 
      this.panFill.AutoSize = true;
      this.panFill.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panFill.Controls.Add(this.tblButtons);
      this.panFill.Controls.Add(this.grpGroupBy);
      this.panFill.Controls.Add(this.grpSortBy);
      this.panFill.Controls.Add(this.panFilter);
      this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panFill.Location = new System.Drawing.Point(0, 0);
      this.panFill.Name = "panFill";
      this.panFill.Padding = new System.Windows.Forms.Padding(10, 8, 10, 8);
      this.panFill.Size = new System.Drawing.Size(420, 461);
      this.panFill.TabIndex = 10;
      // 
      // panFilter
      // 
      this.panFilter.Controls.Add(this.grpFilter);
      this.panFilter.Dock = System.Windows.Forms.DockStyle.Top;
      this.panFilter.Location = new System.Drawing.Point(10, 8);
      this.panFilter.Margin = new System.Windows.Forms.Padding(0);
      this.panFilter.Name = "panFilter";
      this.panFilter.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
      this.panFilter.Size = new System.Drawing.Size(400, 254);
      this.panFilter.TabIndex = 10;
      // 
      // xRadioGroupBox1
      // 
      this.xRadioGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.xRadioGroupBox1.AutoSize = true;
      this.xRadioGroupBox1.Columns = 1;
      this.xRadioGroupBox1.Location = new System.Drawing.Point(0, 0);
      this.xRadioGroupBox1.Name = "xRadioGroupBox1";
      this.xRadioGroupBox1.SelectedIndex = -1;
      this.xRadioGroupBox1.SelectedValue = null;
      this.xRadioGroupBox1.Size = new System.Drawing.Size(200, 100);
      this.xRadioGroupBox1.TabIndex = 0;
      this.xRadioGroupBox1.TabStop = false;
      // 
      // xTableLayoutPanel1
      // 
      this.xTableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.xTableLayoutPanel1.ColumnCount = 3;
      this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
      this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.66667F));
      this.xTableLayoutPanel1.Controls.Add(this.xRadioButton1, 0, 0);
      this.xTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
      this.xTableLayoutPanel1.RowCount = 1;
      this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.xTableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
      this.xTableLayoutPanel1.TabIndex = 0;
      // 
      // xRadioButton1
      // 
      this.xRadioButton1.AutoSize = true;
      this.xRadioButton1.Location = new System.Drawing.Point(3, 3);
      this.xRadioButton1.Name = "xRadioButton1";
      this.xRadioButton1.Size = new System.Drawing.Size(55, 17);
      this.xRadioButton1.TabIndex = 1;
      this.xRadioButton1.TabStop = true;
      this.xRadioButton1.Text = "Status";
      this.xRadioButton1.UseVisualStyleBackColor = true;
      // 
      // xRadioButton2
      // 
      this.xRadioButton2.AutoSize = true;
      this.xRadioButton2.Location = new System.Drawing.Point(69, 3);
      this.xRadioButton2.Name = "xRadioButton2";
      this.xRadioButton2.Size = new System.Drawing.Size(58, 17);
      this.xRadioButton2.TabIndex = 2;
      this.xRadioButton2.TabStop = true;
      this.xRadioButton2.Text = "Reservation Name";
      this.xRadioButton2.UseVisualStyleBackColor = true;
      // 
      // ReportHousekeeping
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoSize = true;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(420, 461);
      this.Controls.Add(this.panFill);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximumSize = new System.Drawing.Size(426, 486);
      this.MinimumSize = new System.Drawing.Size(426, 486);
      this.Name = "ReportHousekeeping";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
      this.Text = "Create Housekeeping Report";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.grpFilter.ResumeLayout(false);
      this.grpFilter.PerformLayout();
      this.tblButtons.ResumeLayout(false);
      this.tblButtons.PerformLayout();
      this.grpSortBy.ResumeLayout(false);
      this.tblSortBy.ResumeLayout(false);
      this.tblSortBy.PerformLayout();
      this.grpGroupBy.ResumeLayout(false);
      this.tblGroupBy.ResumeLayout(false);
      this.tblGroupBy.PerformLayout();
      this.panFill.ResumeLayout(false);
      this.panFill.PerformLayout();
      this.panFilter.ResumeLayout(false);
      this.xTableLayoutPanel1.ResumeLayout(false);
      this.xTableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private XGroupBox grpFilter;
    private ReportFilterList filterReportFilters;
    private ReportDateFilter dateFilter;
    private XTableLayoutPanel tblButtons;
    private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnOk;
    private XButton btnCancel;
    private XRadioGroupBox grpGroupBy;
    private XTableLayoutPanel tblGroupBy;
    private XRadioGroupBox grpSortBy;
    private XTableLayoutPanel tblSortBy;
    private XRadioButton rbDay;
    private XRadioButton rbStatus;
    private XRadioButton rbRoom;
    private XRadioButton rbHousekeeper;
    private XRadioButton rbDayAndStatus;
    private XRadioButton rbResName;
    private XPanel panFill;
    private XPanel panFilter;
    private XRadioGroupBox xRadioGroupBox1;
    private XTableLayoutPanel xTableLayoutPanel1;
    private XRadioButton xRadioButton1;
    private XRadioButton xRadioButton2;
  }
}
