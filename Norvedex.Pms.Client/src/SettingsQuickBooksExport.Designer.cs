using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.UI.Win;

using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Business.Settings;

namespace Norvedex.Pms.Client {
	/// <summary>
	/// The form used to map accounts to QuickBooks accounts for export.
	/// </summary>
	public partial class SettingsQuickBooksExport : PmsForm {

		#region Class Data

		private System.ComponentModel.IContainer components;
		private XTableLayoutPanel tblLayout;
		private XGroupBox grpRevenue;
		private XGroupBox grpLiability;
		private XGroupBox grpPayments;
		private XPanel panLiabilityBottom;
		private XPanel panLiabilityTop;
		private AddEditDeletePanel aedLiability;
		private XPanel panPaymentsTop;
		private AddEditDeletePanel aedPayments;
		private XPanel panRevenueBottom;
		private PmsDataGridView gridRevenue;
		private XPanel panRevenueTop;
		private AddEditDeletePanel aedRevenue;
		private PmsDataGridView gridLiability;
		private XPanel panPaymentsBottom;
		private PmsDataGridView gridPayments;
		private DataGridViewTextBoxColumn colRevenueAccountID;
		private DataGridViewTextBoxColumn colPmsRevenueAccount;
		private DataGridViewTextBoxColumn colQBRevenueAccount;
		private DataGridViewTextBoxColumn colPmsLiabilityAccount;
		private DataGridViewTextBoxColumn colQBLiabilityAccount;
		private XPanel panPaymentsSub;
		private DataGridViewTextBoxColumn colPmsPaymentAccount;
		private DataGridViewTextBoxColumn colQBPaymentAccount;
		private DataGridViewTextBoxColumn colAccountType;
		private XButton btnCancel;
		private XButton btnOk;
		private RevenueAccountCollection _revenueAccounts = null;
		private MetaAttributeCollection _accountingSettings = null;
		private TaxCollection _taxes = null;
		private List<QuickBooksMapping> _liabilityMappings = null;

		private List<QuickBooksMapping> _otherMappings = null;
		private List<QuickBooksMapping> _paymentMappings = null;
		private XGroupBox grpOther;
		private XPanel panOtherBottom;
		private PmsDataGridView gridOther;
		private DataGridViewTextBoxColumn colPmsOtherAccount;
		private DataGridViewTextBoxColumn colQBOtherAccount;
		private XPanel panOtherTop;
		private AddEditDeletePanel aedOther;
		private LinkLabel lnkResetDates;
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.grpRevenue = new Norvedex.Common.UI.Win.XGroupBox();
			this.panRevenueBottom = new Norvedex.Common.UI.Win.XPanel();
			this.gridRevenue = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.colRevenueAccountID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPmsRevenueAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQBRevenueAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panRevenueTop = new Norvedex.Common.UI.Win.XPanel();
			this.aedRevenue = new AddEditDeletePanel();
			this.grpLiability = new Norvedex.Common.UI.Win.XGroupBox();
			this.panLiabilityBottom = new Norvedex.Common.UI.Win.XPanel();
			this.gridLiability = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.colPmsLiabilityAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQBLiabilityAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panLiabilityTop = new Norvedex.Common.UI.Win.XPanel();
			this.aedLiability = new AddEditDeletePanel();
			this.grpPayments = new Norvedex.Common.UI.Win.XGroupBox();
			this.panPaymentsBottom = new Norvedex.Common.UI.Win.XPanel();
			this.gridPayments = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.colPmsPaymentAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQBPaymentAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAccountType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panPaymentsSub = new Norvedex.Common.UI.Win.XPanel();
			this.panPaymentsTop = new Norvedex.Common.UI.Win.XPanel();
			this.aedPayments = new AddEditDeletePanel();
			this.grpOther = new Norvedex.Common.UI.Win.XGroupBox();
			this.panOtherBottom = new Norvedex.Common.UI.Win.XPanel();
			this.gridOther = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.colPmsOtherAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQBOtherAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panOtherTop = new Norvedex.Common.UI.Win.XPanel();
			this.aedOther = new AddEditDeletePanel();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.btnOk = new Norvedex.Common.UI.Win.XButton();
			this.lnkResetDates = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tblLayout.SuspendLayout();
			this.grpRevenue.SuspendLayout();
			this.panRevenueBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridRevenue)).BeginInit();
			this.panRevenueTop.SuspendLayout();
			this.grpLiability.SuspendLayout();
			this.panLiabilityBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLiability)).BeginInit();
			this.panLiabilityTop.SuspendLayout();
			this.grpPayments.SuspendLayout();
			this.panPaymentsBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridPayments)).BeginInit();
			this.panPaymentsTop.SuspendLayout();
			this.grpOther.SuspendLayout();
			this.panOtherBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridOther)).BeginInit();
			this.panOtherTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblLayout
			// 
			this.tblLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblLayout.ColumnCount = 2;
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayout.Controls.Add(this.grpRevenue, 0, 0);
			this.tblLayout.Controls.Add(this.grpLiability, 0, 1);
			this.tblLayout.Controls.Add(this.grpPayments, 1, 0);
			this.tblLayout.Controls.Add(this.grpOther, 1, 1);
			this.tblLayout.Location = new System.Drawing.Point(0, 0);
			this.tblLayout.Name = "tblLayout";
			this.tblLayout.Padding = new System.Windows.Forms.Padding(5);
			this.tblLayout.RowCount = 2;
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 59F));
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41F));
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblLayout.Size = new System.Drawing.Size(682, 415);
			this.tblLayout.TabIndex = 12;
			// 
			// grpRevenue
			// 
			this.grpRevenue.AutosizeWidth = true;
			this.grpRevenue.Controls.Add(this.panRevenueBottom);
			this.grpRevenue.Controls.Add(this.panRevenueTop);
			this.grpRevenue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpRevenue.Location = new System.Drawing.Point(8, 5);
			this.grpRevenue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.grpRevenue.Name = "grpRevenue";
			this.grpRevenue.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
			this.grpRevenue.Size = new System.Drawing.Size(330, 235);
			this.grpRevenue.TabIndex = 0;
			this.grpRevenue.TabStop = false;
			this.grpRevenue.Text = "Map revenue accounts to QuickBooks";
			// 
			// panRevenueBottom
			// 
			this.panRevenueBottom.Controls.Add(this.gridRevenue);
			this.panRevenueBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panRevenueBottom.Location = new System.Drawing.Point(8, 41);
			this.panRevenueBottom.Name = "panRevenueBottom";
			this.panRevenueBottom.Size = new System.Drawing.Size(314, 186);
			this.panRevenueBottom.TabIndex = 17;
			// 
			// gridRevenue
			// 
			this.gridRevenue.AllowUserToAddRows = false;
			this.gridRevenue.AllowUserToDeleteRows = false;
			this.gridRevenue.AllowUserToOrderColumns = true;
			this.gridRevenue.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridRevenue.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridRevenue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridRevenue.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridRevenue.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridRevenue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.gridRevenue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridRevenue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRevenueAccountID,
            this.colPmsRevenueAccount,
            this.colQBRevenueAccount});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridRevenue.DefaultCellStyle = dataGridViewCellStyle3;
			this.gridRevenue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridRevenue.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridRevenue.FilterName = null;
			this.gridRevenue.Location = new System.Drawing.Point(0, 0);
			this.gridRevenue.MultiSelect = false;
			this.gridRevenue.Name = "gridRevenue";
			this.gridRevenue.ParentForm = null;
			controlPositionProvider.SetPersistLayout(this.gridRevenue, true);
			this.gridRevenue.ReadOnly = true;
			this.gridRevenue.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridRevenue.RowHeadersVisible = false;
			this.gridRevenue.RowTemplate.Height = 17;
			this.gridRevenue.SaveColumnFormatData = false;
			this.gridRevenue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridRevenue.ShowCellErrors = false;
			this.gridRevenue.ShowCellToolTips = false;
			this.gridRevenue.ShowEditingIcon = false;
			this.gridRevenue.ShowRowErrors = false;
			this.gridRevenue.Size = new System.Drawing.Size(314, 186);
			this.gridRevenue.TabIndex = 0;
			this.gridRevenue.User = null;
			this.gridRevenue.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRevenue_CellDoubleClick);
			this.gridRevenue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridRevenue_KeyDown);
			// 
			// colRevenueAccountID
			// 
			this.colRevenueAccountID.DataPropertyName = "ID";
			this.colRevenueAccountID.HeaderText = "ID";
			this.colRevenueAccountID.Name = "colRevenueAccountID";
			this.colRevenueAccountID.ReadOnly = true;
			this.colRevenueAccountID.Visible = false;
			this.colRevenueAccountID.Width = 24;
			// 
			// colPmsRevenueAccount
			// 
			this.colPmsRevenueAccount.DataPropertyName = "Name";
			this.colPmsRevenueAccount.HeaderText = "PMS Account";
			this.colPmsRevenueAccount.Name = "colPmsRevenueAccount";
			this.colPmsRevenueAccount.ReadOnly = true;
			this.colPmsRevenueAccount.Width = 98;
			// 
			// colQBRevenueAccount
			// 
			this.colQBRevenueAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colQBRevenueAccount.DataPropertyName = "QuickBooksExportAccount";
			this.colQBRevenueAccount.HeaderText = "QuickBooks Account";
			this.colQBRevenueAccount.Name = "colQBRevenueAccount";
			this.colQBRevenueAccount.ReadOnly = true;
			// 
			// panRevenueTop
			// 
			this.panRevenueTop.AutoSize = true;
			this.panRevenueTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panRevenueTop.Controls.Add(this.aedRevenue);
			this.panRevenueTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panRevenueTop.Location = new System.Drawing.Point(8, 13);
			this.panRevenueTop.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.panRevenueTop.Name = "panRevenueTop";
			this.panRevenueTop.Size = new System.Drawing.Size(314, 28);
			this.panRevenueTop.TabIndex = 16;
			// 
			// aedRevenue
			// 
			this.aedRevenue.AddEnabled = true;
			this.aedRevenue.AddVisible = false;
			this.aedRevenue.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.aedRevenue.BackColor = System.Drawing.Color.Transparent;
			this.aedRevenue.DeleteEnabled = true;
			this.aedRevenue.DeleteVisible = false;
			this.aedRevenue.Dock = System.Windows.Forms.DockStyle.None;
			this.aedRevenue.EditEnabled = true;
			this.aedRevenue.EditVisible = true;
			this.aedRevenue.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.aedRevenue.Location = new System.Drawing.Point(266, 3);
			this.aedRevenue.Name = "aedRevenue";
			this.aedRevenue.Size = new System.Drawing.Size(48, 25);
			this.aedRevenue.TabIndex = 0;
			this.aedRevenue.UnbindableAddEnabled = true;
			this.aedRevenue.UnbindableDeleteEnabled = true;
			this.aedRevenue.UnbindableEditEnabled = true;
			this.aedRevenue.EditClick += new System.EventHandler(this.aedRevenue_EditClick);
			// 
			// grpLiability
			// 
			this.grpLiability.AutosizeWidth = true;
			this.grpLiability.Controls.Add(this.panLiabilityBottom);
			this.grpLiability.Controls.Add(this.panLiabilityTop);
			this.grpLiability.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpLiability.Location = new System.Drawing.Point(8, 243);
			this.grpLiability.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.grpLiability.Name = "grpLiability";
			this.grpLiability.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
			this.grpLiability.Size = new System.Drawing.Size(330, 164);
			this.grpLiability.TabIndex = 1;
			this.grpLiability.TabStop = false;
			this.grpLiability.Text = "Map liability accounts to QuickBooks";
			// 
			// panLiabilityBottom
			// 
			this.panLiabilityBottom.Controls.Add(this.gridLiability);
			this.panLiabilityBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panLiabilityBottom.Location = new System.Drawing.Point(8, 41);
			this.panLiabilityBottom.Name = "panLiabilityBottom";
			this.panLiabilityBottom.Size = new System.Drawing.Size(314, 115);
			this.panLiabilityBottom.TabIndex = 16;
			// 
			// gridLiability
			// 
			this.gridLiability.AllowUserToAddRows = false;
			this.gridLiability.AllowUserToDeleteRows = false;
			this.gridLiability.AllowUserToOrderColumns = true;
			this.gridLiability.AllowUserToResizeRows = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridLiability.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
			this.gridLiability.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridLiability.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridLiability.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridLiability.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.gridLiability.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridLiability.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPmsLiabilityAccount,
            this.colQBLiabilityAccount});
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridLiability.DefaultCellStyle = dataGridViewCellStyle6;
			this.gridLiability.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridLiability.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridLiability.FilterName = null;
			this.gridLiability.Location = new System.Drawing.Point(0, 0);
			this.gridLiability.MultiSelect = false;
			this.gridLiability.Name = "gridLiability";
			this.gridLiability.ParentForm = null;
			controlPositionProvider.SetPersistLayout(this.gridLiability, true);
			this.gridLiability.ReadOnly = true;
			this.gridLiability.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridLiability.RowHeadersVisible = false;
			this.gridLiability.RowTemplate.Height = 17;
			this.gridLiability.SaveColumnFormatData = false;
			this.gridLiability.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridLiability.ShowCellErrors = false;
			this.gridLiability.ShowCellToolTips = false;
			this.gridLiability.ShowEditingIcon = false;
			this.gridLiability.ShowRowErrors = false;
			this.gridLiability.Size = new System.Drawing.Size(314, 115);
			this.gridLiability.TabIndex = 0;
			this.gridLiability.User = null;
			this.gridLiability.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridLiability_CellDoubleClick);
			this.gridLiability.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridLiability_KeyDown);
			// 
			// colPmsLiabilityAccount
			// 
			this.colPmsLiabilityAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colPmsLiabilityAccount.DataPropertyName = "AccountName";
			this.colPmsLiabilityAccount.HeaderText = "PMS Account";
			this.colPmsLiabilityAccount.Name = "colPmsLiabilityAccount";
			this.colPmsLiabilityAccount.ReadOnly = true;
			this.colPmsLiabilityAccount.Width = 98;
			// 
			// colQBLiabilityAccount
			// 
			this.colQBLiabilityAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colQBLiabilityAccount.DataPropertyName = "QuickBooksExportAccount";
			this.colQBLiabilityAccount.HeaderText = "QuickBooks Account";
			this.colQBLiabilityAccount.Name = "colQBLiabilityAccount";
			this.colQBLiabilityAccount.ReadOnly = true;
			// 
			// panLiabilityTop
			// 
			this.panLiabilityTop.AutoSize = true;
			this.panLiabilityTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panLiabilityTop.Controls.Add(this.aedLiability);
			this.panLiabilityTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panLiabilityTop.Location = new System.Drawing.Point(8, 13);
			this.panLiabilityTop.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.panLiabilityTop.Name = "panLiabilityTop";
			this.panLiabilityTop.Size = new System.Drawing.Size(314, 28);
			this.panLiabilityTop.TabIndex = 15;
			// 
			// aedLiability
			// 
			this.aedLiability.AddEnabled = true;
			this.aedLiability.AddVisible = false;
			this.aedLiability.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.aedLiability.BackColor = System.Drawing.Color.Transparent;
			this.aedLiability.DeleteEnabled = true;
			this.aedLiability.DeleteVisible = false;
			this.aedLiability.Dock = System.Windows.Forms.DockStyle.None;
			this.aedLiability.EditEnabled = true;
			this.aedLiability.EditVisible = true;
			this.aedLiability.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.aedLiability.Location = new System.Drawing.Point(266, 3);
			this.aedLiability.Name = "aedLiability";
			this.aedLiability.Size = new System.Drawing.Size(48, 25);
			this.aedLiability.TabIndex = 0;
			this.aedLiability.UnbindableAddEnabled = true;
			this.aedLiability.UnbindableDeleteEnabled = true;
			this.aedLiability.UnbindableEditEnabled = true;
			this.aedLiability.EditClick += new System.EventHandler(this.aedLiability_EditClick);
			// 
			// grpPayments
			// 
			this.grpPayments.AutosizeWidth = true;
			this.grpPayments.Controls.Add(this.panPaymentsBottom);
			this.grpPayments.Controls.Add(this.panPaymentsSub);
			this.grpPayments.Controls.Add(this.panPaymentsTop);
			this.grpPayments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpPayments.Location = new System.Drawing.Point(344, 5);
			this.grpPayments.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.grpPayments.Name = "grpPayments";
			this.grpPayments.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
			this.grpPayments.Size = new System.Drawing.Size(330, 235);
			this.grpPayments.TabIndex = 2;
			this.grpPayments.TabStop = false;
			this.grpPayments.Text = "Map payment types to QuickBooks";
			// 
			// panPaymentsBottom
			// 
			this.panPaymentsBottom.Controls.Add(this.gridPayments);
			this.panPaymentsBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panPaymentsBottom.Location = new System.Drawing.Point(8, 41);
			this.panPaymentsBottom.Name = "panPaymentsBottom";
			this.panPaymentsBottom.Size = new System.Drawing.Size(314, 186);
			this.panPaymentsBottom.TabIndex = 17;
			// 
			// gridPayments
			// 
			this.gridPayments.AllowUserToAddRows = false;
			this.gridPayments.AllowUserToDeleteRows = false;
			this.gridPayments.AllowUserToOrderColumns = true;
			this.gridPayments.AllowUserToResizeRows = false;
			dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridPayments.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle7;
			this.gridPayments.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridPayments.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridPayments.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridPayments.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
			this.gridPayments.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridPayments.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPmsPaymentAccount,
            this.colQBPaymentAccount,
            this.colAccountType});
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridPayments.DefaultCellStyle = dataGridViewCellStyle9;
			this.gridPayments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPayments.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridPayments.FilterName = null;
			this.gridPayments.Location = new System.Drawing.Point(0, 0);
			this.gridPayments.MultiSelect = false;
			this.gridPayments.Name = "gridPayments";
			this.gridPayments.ParentForm = null;
			controlPositionProvider.SetPersistLayout(this.gridPayments, true);
			this.gridPayments.ReadOnly = true;
			this.gridPayments.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridPayments.RowHeadersVisible = false;
			this.gridPayments.RowTemplate.Height = 17;
			this.gridPayments.SaveColumnFormatData = false;
			this.gridPayments.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridPayments.ShowCellErrors = false;
			this.gridPayments.ShowCellToolTips = false;
			this.gridPayments.ShowEditingIcon = false;
			this.gridPayments.ShowRowErrors = false;
			this.gridPayments.Size = new System.Drawing.Size(314, 186);
			this.gridPayments.TabIndex = 0;
			this.gridPayments.User = null;
			this.gridPayments.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPayments_CellDoubleClick);
			this.gridPayments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridPayments_KeyDown);
			// 
			// colPmsPaymentAccount
			// 
			this.colPmsPaymentAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colPmsPaymentAccount.DataPropertyName = "AccountName";
			this.colPmsPaymentAccount.HeaderText = "PMS Account";
			this.colPmsPaymentAccount.Name = "colPmsPaymentAccount";
			this.colPmsPaymentAccount.ReadOnly = true;
			this.colPmsPaymentAccount.Width = 98;
			// 
			// colQBPaymentAccount
			// 
			this.colQBPaymentAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colQBPaymentAccount.DataPropertyName = "QuickBooksExportAccount";
			this.colQBPaymentAccount.HeaderText = "QuickBooks Account";
			this.colQBPaymentAccount.Name = "colQBPaymentAccount";
			this.colQBPaymentAccount.ReadOnly = true;
			// 
			// colAccountType
			// 
			this.colAccountType.DataPropertyName = "PaymentAccountType";
			this.colAccountType.HeaderText = "Account Type";
			this.colAccountType.Name = "colAccountType";
			this.colAccountType.ReadOnly = true;
			this.colAccountType.Width = 99;
			// 
			// panPaymentsSub
			// 
			this.panPaymentsSub.AutoSize = true;
			this.panPaymentsSub.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panPaymentsSub.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panPaymentsSub.Location = new System.Drawing.Point(8, 227);
			this.panPaymentsSub.Name = "panPaymentsSub";
			this.panPaymentsSub.Size = new System.Drawing.Size(314, 0);
			this.panPaymentsSub.TabIndex = 15;
			// 
			// panPaymentsTop
			// 
			this.panPaymentsTop.AutoSize = true;
			this.panPaymentsTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panPaymentsTop.Controls.Add(this.aedPayments);
			this.panPaymentsTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panPaymentsTop.Location = new System.Drawing.Point(8, 13);
			this.panPaymentsTop.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.panPaymentsTop.Name = "panPaymentsTop";
			this.panPaymentsTop.Size = new System.Drawing.Size(314, 28);
			this.panPaymentsTop.TabIndex = 14;
			// 
			// aedPayments
			// 
			this.aedPayments.AddEnabled = true;
			this.aedPayments.AddVisible = false;
			this.aedPayments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.aedPayments.BackColor = System.Drawing.Color.Transparent;
			this.aedPayments.DeleteEnabled = true;
			this.aedPayments.DeleteVisible = false;
			this.aedPayments.Dock = System.Windows.Forms.DockStyle.None;
			this.aedPayments.EditEnabled = true;
			this.aedPayments.EditVisible = true;
			this.aedPayments.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.aedPayments.Location = new System.Drawing.Point(266, 3);
			this.aedPayments.Name = "aedPayments";
			this.aedPayments.Size = new System.Drawing.Size(48, 25);
			this.aedPayments.TabIndex = 0;
			this.aedPayments.UnbindableAddEnabled = true;
			this.aedPayments.UnbindableDeleteEnabled = true;
			this.aedPayments.UnbindableEditEnabled = true;
			this.aedPayments.EditClick += new System.EventHandler(this.aedPayments_EditClick);
			// 
			// grpOther
			// 
			this.grpOther.AutosizeWidth = true;
			this.grpOther.Controls.Add(this.panOtherBottom);
			this.grpOther.Controls.Add(this.panOtherTop);
			this.grpOther.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpOther.Location = new System.Drawing.Point(344, 243);
			this.grpOther.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.grpOther.Name = "grpOther";
			this.grpOther.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
			this.grpOther.Size = new System.Drawing.Size(330, 164);
			this.grpOther.TabIndex = 3;
			this.grpOther.TabStop = false;
			this.grpOther.Text = "Map other accounts to QuickBooks";
			// 
			// panOtherBottom
			// 
			this.panOtherBottom.Controls.Add(this.gridOther);
			this.panOtherBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panOtherBottom.Location = new System.Drawing.Point(8, 41);
			this.panOtherBottom.Name = "panOtherBottom";
			this.panOtherBottom.Size = new System.Drawing.Size(314, 115);
			this.panOtherBottom.TabIndex = 16;
			// 
			// gridOther
			// 
			this.gridOther.AllowUserToAddRows = false;
			this.gridOther.AllowUserToDeleteRows = false;
			this.gridOther.AllowUserToOrderColumns = true;
			this.gridOther.AllowUserToResizeRows = false;
			dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridOther.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle10;
			this.gridOther.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridOther.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridOther.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridOther.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
			this.gridOther.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridOther.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPmsOtherAccount,
            this.colQBOtherAccount});
			dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridOther.DefaultCellStyle = dataGridViewCellStyle12;
			this.gridOther.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridOther.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridOther.FilterName = null;
			this.gridOther.Location = new System.Drawing.Point(0, 0);
			this.gridOther.MultiSelect = false;
			this.gridOther.Name = "gridOther";
			this.gridOther.ParentForm = null;
			controlPositionProvider.SetPersistLayout(this.gridOther, true);
			this.gridOther.ReadOnly = true;
			this.gridOther.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridOther.RowHeadersVisible = false;
			this.gridOther.RowTemplate.Height = 17;
			this.gridOther.SaveColumnFormatData = false;
			this.gridOther.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridOther.ShowCellErrors = false;
			this.gridOther.ShowCellToolTips = false;
			this.gridOther.ShowEditingIcon = false;
			this.gridOther.ShowRowErrors = false;
			this.gridOther.Size = new System.Drawing.Size(314, 115);
			this.gridOther.TabIndex = 0;
			this.gridOther.User = null;
			this.gridOther.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridOther_CellDoubleClick);
			this.gridOther.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridOther_KeyDown);
			// 
			// colPmsOtherAccount
			// 
			this.colPmsOtherAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colPmsOtherAccount.DataPropertyName = "AccountName";
			this.colPmsOtherAccount.HeaderText = "PMS Account";
			this.colPmsOtherAccount.Name = "colPmsOtherAccount";
			this.colPmsOtherAccount.ReadOnly = true;
			this.colPmsOtherAccount.Width = 98;
			// 
			// colQBOtherAccount
			// 
			this.colQBOtherAccount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colQBOtherAccount.DataPropertyName = "QuickBooksExportAccount";
			this.colQBOtherAccount.HeaderText = "QuickBooks Account";
			this.colQBOtherAccount.Name = "colQBOtherAccount";
			this.colQBOtherAccount.ReadOnly = true;
			// 
			// panOtherTop
			// 
			this.panOtherTop.AutoSize = true;
			this.panOtherTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panOtherTop.Controls.Add(this.aedOther);
			this.panOtherTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panOtherTop.Location = new System.Drawing.Point(8, 13);
			this.panOtherTop.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.panOtherTop.Name = "panOtherTop";
			this.panOtherTop.Size = new System.Drawing.Size(314, 28);
			this.panOtherTop.TabIndex = 15;
			// 
			// aedOther
			// 
			this.aedOther.AddEnabled = true;
			this.aedOther.AddVisible = false;
			this.aedOther.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.aedOther.BackColor = System.Drawing.Color.Transparent;
			this.aedOther.DeleteEnabled = true;
			this.aedOther.DeleteVisible = false;
			this.aedOther.Dock = System.Windows.Forms.DockStyle.None;
			this.aedOther.EditEnabled = true;
			this.aedOther.EditVisible = true;
			this.aedOther.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.aedOther.Location = new System.Drawing.Point(266, 3);
			this.aedOther.Name = "aedOther";
			this.aedOther.Size = new System.Drawing.Size(48, 25);
			this.aedOther.TabIndex = 0;
			this.aedOther.UnbindableAddEnabled = true;
			this.aedOther.UnbindableDeleteEnabled = true;
			this.aedOther.UnbindableEditEnabled = true;
			this.aedOther.EditClick += new System.EventHandler(this.aedOther_EditClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(599, 437);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(518, 437);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lnkResetDates
			// 
			this.lnkResetDates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lnkResetDates.AutoSize = true;
			this.lnkResetDates.Location = new System.Drawing.Point(12, 418);
			this.lnkResetDates.Name = "lnkResetDates";
			this.lnkResetDates.Size = new System.Drawing.Size(111, 13);
			this.lnkResetDates.TabIndex = 13;
			this.lnkResetDates.TabStop = true;
			this.lnkResetDates.Text = "Reset exported dates.";
			this.lnkResetDates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkResetDates_LinkClicked);
			// 
			// SettingsQuickBooksExport
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(682, 469);
			this.Controls.Add(this.lnkResetDates);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tblLayout);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "SettingsQuickBooksExport";
			controlPositionProvider.SetPersistLayout(this, true);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftRight);
			this.Text = "QuickBooks Settings";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuickBooksSettings_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tblLayout.ResumeLayout(false);
			this.grpRevenue.ResumeLayout(false);
			this.grpRevenue.PerformLayout();
			this.panRevenueBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridRevenue)).EndInit();
			this.panRevenueTop.ResumeLayout(false);
			this.panRevenueTop.PerformLayout();
			this.grpLiability.ResumeLayout(false);
			this.grpLiability.PerformLayout();
			this.panLiabilityBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridLiability)).EndInit();
			this.panLiabilityTop.ResumeLayout(false);
			this.panLiabilityTop.PerformLayout();
			this.grpPayments.ResumeLayout(false);
			this.grpPayments.PerformLayout();
			this.panPaymentsBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridPayments)).EndInit();
			this.panPaymentsTop.ResumeLayout(false);
			this.panPaymentsTop.PerformLayout();
			this.grpOther.ResumeLayout(false);
			this.grpOther.PerformLayout();
			this.panOtherBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridOther)).EndInit();
			this.panOtherTop.ResumeLayout(false);
			this.panOtherTop.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsQuickBooksExport" /> class.
		/// </summary>
		public SettingsQuickBooksExport() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			gridRevenue.User = Session.UserSettings;
			gridRevenue.ParentForm = Name;

			gridLiability.User = Session.UserSettings;
			gridLiability.ParentForm = Name;

			gridPayments.User = Session.UserSettings;
			gridPayments.ParentForm = Name;

			gridOther.User = Session.UserSettings;
			gridOther.ParentForm = Name;

			LoadFormPositions("QuickBooksSettingsPositions", Session.UserSettings);
			BindContextMenus();

		}

		#endregion

		#region class methods

		/// <summary>
		/// Binds the edit buttons and context menus to the grids.
		/// </summary>
		private void BindContextMenus() {

			// bind to context menu toolstrip state
			aedPayments.DataBindings.Add("EditEnabled", gridPayments, "HasSingleSelectedRow");
			gridPayments.ContextMenuStrip = aedPayments.DerivedContextMenuStrip;

			aedLiability.DataBindings.Add("EditEnabled", gridLiability, "HasSingleSelectedRow");
			gridLiability.ContextMenuStrip = aedLiability.DerivedContextMenuStrip;

			aedOther.DataBindings.Add("EditEnabled", gridOther, "HasSingleSelectedRow");
			gridOther.ContextMenuStrip = aedOther.DerivedContextMenuStrip;

			aedRevenue.DataBindings.Add("EditEnabled", gridRevenue, "HasSingleSelectedRow");
			gridRevenue.ContextMenuStrip = aedRevenue.DerivedContextMenuStrip;
		}

		/// <summary>
		/// Adds the bindings.
		/// </summary>
		private void AddBindings(RevenueAccountCollection revenueAccounts, TaxCollection taxes, MetaAttributeCollection accountingSettings) {

			_revenueAccounts = revenueAccounts;
			gridRevenue.DataSource = _revenueAccounts;
			gridRevenue.Select();

			_accountingSettings = accountingSettings;
			_taxes = taxes;

			BindLiabilityAccounts();
			BindPaymentTypes();
			BindOtherAccounts();

		}

		/// <summary>
		/// Binds the liability accounts to the grid.
		/// </summary>
		private void BindLiabilityAccounts() {

			_liabilityMappings = new List<QuickBooksMapping>();
			_liabilityMappings.Add(new QuickBooksMapping(QuickBooksMappingType.AdvanceDeposit, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4Deposits"], "Advance Deposits"));
			_liabilityMappings.Add(new QuickBooksMapping(QuickBooksMappingType.GiftCertificate, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4GCLiability"], "House Gift Certificates"));
			_liabilityMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PrepaidAccount, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4PrepaidLiab"], "Pre-Paid Accounts"));

			foreach (Tax tax in _taxes) {
				_liabilityMappings.Add(new QuickBooksMapping(tax));
			}

			gridLiability.DataSource = _liabilityMappings;

		}

		/// <summary>
		/// Binds the other accounts.
		/// </summary>
		private void BindOtherAccounts() {

			_otherMappings = new List<QuickBooksMapping>();
			_otherMappings.Add(new QuickBooksMapping(QuickBooksMappingType.AdvanceDeposit, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4AR"], "Accounts Receivable"));
			_otherMappings.Add(new QuickBooksMapping(QuickBooksMappingType.GiftCertificate, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4GCExpense"], "Gift Certificate Expense"));
			gridOther.DataSource = _otherMappings;

		}

		/// <summary>
		/// Binds the payment types.
		/// </summary>
		private void BindPaymentTypes() {

			_paymentMappings = new List<QuickBooksMapping>();
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4Cash"], "Cash"));
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4Checks"], "Checks"));
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4Cards"], "Credit Cards"));
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4DirDeposits"], "Direct Deposits"));
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4GCPayments"], "Third Party GCs"));
			_paymentMappings.Add(new QuickBooksMapping(QuickBooksMappingType.PaymentType, _accountingSettings.ByCategoryByName[MetaCategory.AccountingSettings]["QuickBooksAccount4Other"], "Other"));
			gridPayments.DataSource = _paymentMappings;

		}

		/// <summary>
		/// Shows the popup.
		/// </summary>
		public static void ShowPopup(RevenueAccountCollection revenueAccounts, TaxCollection taxes, MetaAttributeCollection accountingSettings, Control owner) {

			owner.Cursor = Cursors.WaitCursor;
			using (SettingsQuickBooksExport ui = new SettingsQuickBooksExport()) {
				ui.AddBindings(revenueAccounts, taxes, accountingSettings);
				ui.ShowDialog(owner);
			}
			owner.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Handles the click event for the aedRevenue.EditClick event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing it.</param>
		private void aedRevenue_EditClick(object sender, EventArgs e) {
			EditRevenueAccount();
		}

		private void gridRevenue_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0) EditRevenueAccount();
		}

		private void gridRevenue_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && gridRevenue.SelectedRows.Count > 0) {
				e.Handled = true;
				EditRevenueAccount();
			}
		}

		private void EditRevenueAccount() {

			gridRevenue.BeginEdit();

			RevenueAccount acc = _revenueAccounts.GetByID((double)gridRevenue.SelectedRows[0].Cells[colRevenueAccountID.Name].Value);

			QuickBooksEditMapping value;
			if (QuickBooksEditMapping.ShowPopup("Map account to QuickBooks", acc.Name, acc.QuickBooksExportAccount, false, QuickBooksAccountType.Asset, this, out value) == DialogResult.OK) {
				acc.QuickBooksExportAccount = value.QuickBooksAccount;
				gridRevenue.DataSource = _revenueAccounts;
			}

			gridRevenue.ApplyEdit();

		}

		private void gridLiability_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && gridLiability.SelectedRows.Count > 0) {
				e.Handled = true;
				EditLiabilityAccount();
			}
		}

		private void gridLiability_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0) EditLiabilityAccount();
		}

		/// <summary>
		/// Handles the click event for aedLiability.EditClick event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing it.</param>
		private void aedLiability_EditClick(object sender, EventArgs e) {
			EditLiabilityAccount();
		}

		private void EditLiabilityAccount() {

			gridLiability.BeginEdit();

			QuickBooksMapping mapping = _liabilityMappings[gridLiability.SelectedIndex];

			QuickBooksEditMapping value;
			if (QuickBooksEditMapping.ShowPopup("Map account to QuickBooks", mapping.AccountName, mapping.QuickBooksExportAccount, false, mapping.PaymentAccountType, this, out value) == DialogResult.OK) {
				mapping.QuickBooksExportAccount = value.QuickBooksAccount;
			}

			gridLiability.ApplyEdit();

		}

		/// <summary>
		/// Handles the CellDoubleClick event of the gridPayments control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing it.</param>
		private void gridPayments_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0) EditPaymentType();
		}

		private void gridPayments_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && gridPayments.SelectedRows.Count > 0) {
				e.Handled = true;
				EditPaymentType();
			}
		}

		private void aedPayments_EditClick(object sender, EventArgs e) {
			EditPaymentType();
		}

		/// <summary>
		/// Edits the payment type and displays QuickBooks mapping dialog.
		/// </summary>
		public void EditPaymentType() {

			gridPayments.BeginEdit();

			QuickBooksMapping mapping = _paymentMappings[gridPayments.SelectedIndex];

			QuickBooksEditMapping value;
			if (QuickBooksEditMapping.ShowPopup("Map payment type to QuickBooks", mapping.AccountName, mapping.QuickBooksExportAccount, true, mapping.PaymentAccountType, this, out value) == DialogResult.OK) {
				mapping.QuickBooksExportAccount = value.QuickBooksAccount;
				mapping.PaymentAccountType = value.PaymentAccountType;
				BindPaymentTypes();
			}

			gridPayments.ApplyEdit();

		}

		/// <summary>
		/// Handles the FormClosing event of the QuickBooksSettings control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
		private void QuickBooksSettings_FormClosing(object sender, FormClosingEventArgs e) {
			if (this.DialogResult != DialogResult.OK) {
				Cancel(_revenueAccounts);
				Cancel(_accountingSettings);
				Cancel(_taxes);
			}
		}

		/// <summary>
		/// Handles the Click event of the btnOk control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnOk_Click(object sender, EventArgs e) {

			_accountingSettings.Save();
			_revenueAccounts.Save();
			_taxes.Save();
		}

		/// <summary>
		/// Handles the Click event of the aedOther control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void aedOther_EditClick(object sender, EventArgs e) {
			EditOtherAccount();
		}

		/// <summary>
		/// Handles the CellDoubleClick event of the gridOther control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
		private void gridOther_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0) EditOtherAccount();
		}

		/// <summary>
		/// Handles the KeyDown event of the gridOther control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
		private void gridOther_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && gridOther.SelectedRows.Count > 0) {
				e.Handled = true;
				EditOtherAccount();
			}
		}

		/// <summary>
		/// Edits the other account.
		/// </summary>
		private void EditOtherAccount() {

			gridOther.BeginEdit();
			QuickBooksMapping mapping = _otherMappings[gridOther.SelectedIndex];

			QuickBooksEditMapping value;
			if (QuickBooksEditMapping.ShowPopup("Map account to QuickBooks", mapping.AccountName, mapping.QuickBooksExportAccount, false, mapping.PaymentAccountType, this, out value) == DialogResult.OK) {
				mapping.QuickBooksExportAccount = value.QuickBooksAccount;
				BindOtherAccounts();
			}
			gridOther.ApplyEdit();

		}

		private void lnkResetDates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			Cursor = Cursors.WaitCursor;
			QuickbooksResetIIF frm = new QuickbooksResetIIF();
			frm.ShowDialog();
			Cursor = Cursors.Default;
		}

		#endregion

	}
}
