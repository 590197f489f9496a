using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class PrintOccupancyMap : PmsForm
	{
		private System.ComponentModel.IContainer components;
		private XTableLayoutPanel xTableLayoutPanel2;
		private XTableLayoutPanel xTableLayoutPanel3;
		private XTableLayoutPanel xTableLayoutPanel4;
		private XButton btnCancel;
		private XButton btnPrint;
		private XPanel xPanel1;
		private XGroupBox xGroupBox2;
		private ReportDateFilter reportDateFilter;
		private XPanel xPanel2;
		private XGroupBox xGroupBox1;
		private XRadioButton rbDisplayName;
		private XRadioButton rbDisplayAbbreviation;
		private XCheckBox cbPrintColors;
		private XCheckBox cbShowDetail;
		private FlowLayoutPanel flowLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel3;
		private XCheckBox cbShowRates;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label label1;
		private XComboBox ddlRateType;

		/// <summary>
		/// Initializes a new instance of the PrintOccupancyMap class.
		/// </summary>
		public PrintOccupancyMap()
		{
			InitializeComponent();
		}

		public DialogResult Run(DateTime min, DateTime max, DateTime defaultMin, DateTime defaultMax)
		{
			var rates = Business.RateTypeCollection.Get(Session.State.Token);
			this.ddlRateType.DataSource = rates;
			this.ddlRateType.DisplayMember = "Name";
			reportDateFilter.SetDateRange(min, max);
			reportDateFilter.StartDate = defaultMin;
			reportDateFilter.EndDate = defaultMax;
			return ShowDialog();
		}

		public double? RateTypeId
		{
			get
			{
				return cbShowRates.Checked
					? ((Business.RateType) ddlRateType.SelectedItem).ID
					: (double?) null;
			}
		}
		
		public DateTime Min
		{
			get { return reportDateFilter.StartDate; }
		}

		public DateTime Max
		{
			get { return reportDateFilter.EndDate; }
		}


		public bool Colored
		{
			get { return cbPrintColors.Checked; }
		}
		
		public bool DisplayCode
		{
			get {return rbDisplayAbbreviation.Checked;}
		}

		public bool Details
		{
			get
			{
				return this.cbShowDetail.Checked;
			}
		}

		private void DisplayMode_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton) sender).Checked == false) return;
			foreach( RadioButton rb in new RadioButton[]{rbDisplayAbbreviation, rbDisplayName})
				rb.Checked = (sender == rb);
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (PrintOccupancyMap));
			this.xTableLayoutPanel2 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.xTableLayoutPanel3 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.xTableLayoutPanel4 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.btnPrint = new Norvedex.Common.UI.Win.XButton();
			this.xPanel1 = new Norvedex.Common.UI.Win.XPanel();
			this.xGroupBox2 = new Norvedex.Common.UI.Win.XGroupBox();
			this.xPanel2 = new Norvedex.Common.UI.Win.XPanel();
			this.xGroupBox1 = new Norvedex.Common.UI.Win.XGroupBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.cbShowDetail = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbPrintColors = new Norvedex.Common.UI.Win.XCheckBox();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.cbShowRates = new Norvedex.Common.UI.Win.XCheckBox();
			this.ddlRateType = new Norvedex.Common.UI.Win.XComboBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.rbDisplayName = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbDisplayAbbreviation = new Norvedex.Common.UI.Win.XRadioButton();
			this.reportDateFilter = new ReportDateFilter();
			((System.ComponentModel.ISupportInitialize) (this.errorProvider)).BeginInit();
			this.xTableLayoutPanel4.SuspendLayout();
			this.xPanel1.SuspendLayout();
			this.xGroupBox2.SuspendLayout();
			this.xPanel2.SuspendLayout();
			this.xGroupBox1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// xTableLayoutPanel2
			// 
			this.xTableLayoutPanel2.ColumnCount = 2;
			this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.xTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.xTableLayoutPanel2.Location = new System.Drawing.Point(0,0);
			this.xTableLayoutPanel2.Name = "xTableLayoutPanel2";
			this.xTableLayoutPanel2.RowCount = 2;
			this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.xTableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
			this.xTableLayoutPanel2.TabIndex = 0;
			// 
			// xTableLayoutPanel3
			// 
			this.xTableLayoutPanel3.AutoSize = true;
			this.xTableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xTableLayoutPanel3.ColumnCount = 3;
			this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.xTableLayoutPanel3.Location = new System.Drawing.Point(0,0);
			this.xTableLayoutPanel3.Name = "xTableLayoutPanel3";
			this.xTableLayoutPanel3.RowCount = 1;
			this.xTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.xTableLayoutPanel3.Size = new System.Drawing.Size(200, 100);
			this.xTableLayoutPanel3.TabIndex = 0;
			// 
			// xTableLayoutPanel4
			// 
			this.xTableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xTableLayoutPanel4.ColumnCount = 3;
			this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel4.Controls.Add(this.btnCancel, 2, 0);
			this.xTableLayoutPanel4.Controls.Add(this.btnPrint, 1, 0);
			this.xTableLayoutPanel4.Location = new System.Drawing.Point(6,229);
			this.xTableLayoutPanel4.Name = "xTableLayoutPanel4";
			this.xTableLayoutPanel4.RowCount = 1;
			this.xTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel4.Size = new System.Drawing.Size(377,35);
			this.xTableLayoutPanel4.TabIndex = 11;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(296,6);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75,23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// btnPrint
			//
			this.btnPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnPrint.Location = new System.Drawing.Point(215,6);
			this.btnPrint.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(75,23);
			this.btnPrint.TabIndex = 4;
			this.btnPrint.Text = "Print";
			this.btnPrint.UseVisualStyleBackColor = true;
			// 
			// xPanel1
			// 
			this.xPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xPanel1.Controls.Add(this.xGroupBox2);
			this.xPanel1.Location = new System.Drawing.Point(6,6);
			this.xPanel1.Name = "xPanel1";
			this.xPanel1.Padding = new System.Windows.Forms.Padding(3, 3, 33, 3);
			this.xPanel1.Size = new System.Drawing.Size(386,90);
			this.xPanel1.TabIndex = 12;
			// 
			// xGroupBox2
			// 
			this.xGroupBox2.AutosizeWidth = true;
			this.xGroupBox2.Controls.Add(this.reportDateFilter);
			this.xGroupBox2.Location = new System.Drawing.Point(3,3);
			this.xGroupBox2.Name = "xGroupBox2";
			this.xGroupBox2.Size = new System.Drawing.Size(373,81);
			this.xGroupBox2.TabIndex = 8;
			this.xGroupBox2.TabStop = false;
			this.xGroupBox2.Text = "1. Date Range";
			// 
			// xPanel2
			// 
			this.xPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xPanel2.Controls.Add(this.xGroupBox1);
			this.xPanel2.Location = new System.Drawing.Point(6,96);
			this.xPanel2.Name = "xPanel2";
			this.xPanel2.Padding = new System.Windows.Forms.Padding(3);
			this.xPanel2.Size = new System.Drawing.Size(386,133);
			this.xPanel2.TabIndex = 13;
			// 
			// xGroupBox1
			// 
			this.xGroupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xGroupBox1.AutosizeWidth = true;
			this.xGroupBox1.Controls.Add(this.flowLayoutPanel2);
			this.xGroupBox1.Controls.Add(this.flowLayoutPanel1);
			this.xGroupBox1.Location = new System.Drawing.Point(3,3);
			this.xGroupBox1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 33);
			this.xGroupBox1.Name = "xGroupBox1";
			this.xGroupBox1.Size = new System.Drawing.Size(374,127);
			this.xGroupBox1.TabIndex = 11;
			this.xGroupBox1.TabStop = false;
			this.xGroupBox1.Text = "2. Options";
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.cbShowDetail);
			this.flowLayoutPanel2.Controls.Add(this.cbPrintColors);
			this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel3);
			this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(6,45);
			this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(334,76);
			this.flowLayoutPanel2.TabIndex = 5;
			// 
			// cbShowDetail
			// 
			this.cbShowDetail.AutoSize = true;
			this.cbShowDetail.Checked = true;
			this.cbShowDetail.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbShowDetail.Location = new System.Drawing.Point(6, 3);
			this.cbShowDetail.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.cbShowDetail.Name = "cbShowDetail";
			this.cbShowDetail.Size = new System.Drawing.Size(136, 17);
			this.cbShowDetail.TabIndex = 4;
			this.cbShowDetail.Text = "Show reservation detail";
			this.cbShowDetail.UseVisualStyleBackColor = true;
			// 
			// cbPrintColors
			// 
			this.cbPrintColors.AutoSize = true;
			this.cbPrintColors.Checked = true;
			this.cbPrintColors.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbPrintColors.Location = new System.Drawing.Point(6, 26);
			this.cbPrintColors.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.cbPrintColors.Name = "cbPrintColors";
			this.cbPrintColors.Size = new System.Drawing.Size(158, 17);
			this.cbPrintColors.TabIndex = 3;
			this.cbPrintColors.Text = "Show payment status colors";
			this.cbPrintColors.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel3
			// 
			this.flowLayoutPanel3.AutoSize = true;
			this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel3.Controls.Add(this.cbShowRates);
			this.flowLayoutPanel3.Controls.Add(this.ddlRateType);
			this.flowLayoutPanel3.Location = new System.Drawing.Point(0,46);
			this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			this.flowLayoutPanel3.Size = new System.Drawing.Size(325,24);
			this.flowLayoutPanel3.TabIndex = 6;
			// 
			// cbShowRates
			// 
			this.cbShowRates.AutoSize = true;
			this.cbShowRates.Checked = true;
			this.cbShowRates.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbShowRates.Location = new System.Drawing.Point(6, 3);
			this.cbShowRates.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
			this.cbShowRates.Name = "cbShowRates";
			this.cbShowRates.Size = new System.Drawing.Size(170, 17);
			this.cbShowRates.TabIndex = 4;
			this.cbShowRates.Text = "Show rates for available rooms";
			this.cbShowRates.UseVisualStyleBackColor = true;
			// 
			// ddlRateType
			// 
			this.ddlRateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlRateType.FormattingEnabled = true;
			this.ddlRateType.Location = new System.Drawing.Point(182,3);
			this.ddlRateType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.ddlRateType.Name = "ddlRateType";
			this.ddlRateType.Size = new System.Drawing.Size(140,21);
			this.ddlRateType.TabIndex = 34;
			this.ruleValidationProvider.SetValidateRules(this.ddlRateType, true);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.rbDisplayName);
			this.flowLayoutPanel1.Controls.Add(this.rbDisplayAbbreviation);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(6,19);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(336,23);
			this.flowLayoutPanel1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3,5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89,13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Display rooms by:";
			// 
			// rbDisplayName
			// 
			this.rbDisplayName.AutoSize = true;
			this.rbDisplayName.Location = new System.Drawing.Point(98,3);
			this.rbDisplayName.Name = "rbDisplayName";
			this.rbDisplayName.Size = new System.Drawing.Size(82,17);
			this.rbDisplayName.TabIndex = 2;
			this.rbDisplayName.Text = "Room name";
			this.rbDisplayName.UseVisualStyleBackColor = true;
			// 
			// rbDisplayAbbreviation
			// 
			this.rbDisplayAbbreviation.AutoSize = true;
			this.rbDisplayAbbreviation.Checked = true;
			this.rbDisplayAbbreviation.Location = new System.Drawing.Point(189,3);
			this.rbDisplayAbbreviation.Margin = new System.Windows.Forms.Padding(6, 3, 33, 3);
			this.rbDisplayAbbreviation.Name = "rbDisplayAbbreviation";
			this.rbDisplayAbbreviation.Size = new System.Drawing.Size(114,17);
			this.rbDisplayAbbreviation.TabIndex = 1;
			this.rbDisplayAbbreviation.TabStop = true;
			this.rbDisplayAbbreviation.Text = "Room abbreviation";
			this.rbDisplayAbbreviation.UseVisualStyleBackColor = true;
			// 
			// reportDateFilter
			// 
			this.reportDateFilter.AutoSize = true;
			this.reportDateFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.reportDateFilter.EndDate = new System.DateTime(2009, 1, 1, 0, 0, 0, 0);
			this.reportDateFilter.FreezePainting = false;
			this.reportDateFilter.Location = new System.Drawing.Point(3,16);
			this.reportDateFilter.Margin = new System.Windows.Forms.Padding(0);
			this.reportDateFilter.Name = "reportDateFilter";
			this.reportDateFilter.ShowQuickPicker = true;
			this.reportDateFilter.ShowTimePicker = false;
			this.reportDateFilter.Size = new System.Drawing.Size(367,54);
			this.reportDateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
			this.reportDateFilter.StartDateEnable = true;
			this.reportDateFilter.TabIndex = 2;
			this.reportDateFilter.TextLabelDateFrom = "From:";
			this.reportDateFilter.TextLabelDateTo = "through";
			this.reportDateFilter.TextLabelTimeFrom = "Time range:";
			this.reportDateFilter.TextLabelTimeTo = "through";
			this.reportDateFilter.TimeOfDayEnabled = false;
			// 
			// PrintOccupancyMap
			// 
			this.AcceptButton = this.btnPrint;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(396,274);
			this.Controls.Add(this.xTableLayoutPanel4);
			this.Controls.Add(this.xPanel2);
			this.Controls.Add(this.xPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(370,299);
			this.Name = "PrintOccupancyMap";
			this.Padding = new System.Windows.Forms.Padding(6);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Print Occupancy Map";
			((System.ComponentModel.ISupportInitialize) (this.errorProvider)).EndInit();
			this.xTableLayoutPanel4.ResumeLayout(false);
			this.xPanel1.ResumeLayout(false);
			this.xGroupBox2.ResumeLayout(false);
			this.xGroupBox2.PerformLayout();
			this.xPanel2.ResumeLayout(false);
			this.xGroupBox1.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
