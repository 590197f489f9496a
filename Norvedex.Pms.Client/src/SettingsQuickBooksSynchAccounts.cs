/*
 * A modal dialog for mapping the program's revenue accounts and tax liability accounts to
 * QuickBooks accounts. ShowPopup builds the form, and AddBindings binds the revenue collection to
 * the top grid and a list of QuickBooksMapping wrappers, one per tax, to the bottom grid before
 * the dialog is shown. That order matters because every handler reads the fields AddBindings sets.
 * Double-click, Enter or the Edit button on either grid opens a QuickBooksEditMapping popup and
 * writes the chosen account back in place. OK saves the accounting settings, revenue accounts and
 * taxes, and any other close calls Cancel on each of the three.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
    {
    /// <summary>
    /// The settings on revenue and liability accounts relating to QuickBooks synchronization.
    /// </summary>
    public class SettingsQuickBooksSynchAccounts : PmsForm
        {
        #region Designer Fields
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds one column: the revenue group sits in row 0 with 59% of the height and the
        /// liability group in row 1 with 41%.
        /// </summary>
        private XTableLayoutPanel tblLayout;
        private XGroupBox grpRevenue;
        private XGroupBox grpLiability;
        private XPanel panLiabilityBottom;
        private XPanel panLiabilityTop;
        /// <summary>
        /// Only the Edit button of this panel is visible, because add and delete are hidden in
        /// InitializeComponent, so rows can be remapped but not created or removed.
        /// </summary>
        private AddEditDeletePanel aedLiability;
        private XPanel panRevenueBottom;
        /// <summary>
        /// Bound straight to the revenue collection; its columns read the ID, Name and
        /// QuickBooksSynchAccount properties, and the grid is read-only, so a mapping changes only
        /// through the popup.
        /// </summary>
        private PmsDataGridView gridRevenue;
        private XPanel panRevenueTop;
        private AddEditDeletePanel aedRevenue;
        /// <summary>
        /// Bound to _liabilityMappings; its columns read the wrappers' AccountName and
        /// QuickBooksSynchAccount properties.
        /// </summary>
        private PmsDataGridView gridLiability;
        private XButton btnCancel;
        /// <summary>
        /// Hidden, but EditRevenueAccount reads its cell by column name to find which account the
        /// selected row is.
        /// </summary>
        private DataGridViewTextBoxColumn colRevenueAccountID;
        private DataGridViewTextBoxColumn colPmsRevenueAccount;
        private DataGridViewTextBoxColumn colQBRevenueAccount;
        private DataGridViewTextBoxColumn colPmsLiabilityAccount;
        private DataGridViewTextBoxColumn colQBLiabilityAccount;
        private DataGridViewTextBoxColumn colQBPaymentAccount;
        private DataGridViewTextBoxColumn colAccountType;
        /// <summary>
        /// Its DialogResult of OK closes the form after btnOk_Click runs, and FormClosing uses that
        /// result to skip the cancel path.
        /// </summary>
        private XButton btnOk;
        private DataGridViewTextBoxColumn colQBOtherAccount;
        #endregion

        #region Fields
        /// <summary>
        /// Set by AddBindings; accounts are changed in place by EditRevenueAccount until OK saves
        /// them or another close cancels them.
        /// </summary>
        RevenueAccountCollection  _revenueAccounts;
        /// <summary>
        /// No grid shows these settings; they are only saved on OK or cancelled on any other close.
        /// </summary>
        MetaAttributeCollection   _accountingSettings;
        /// <summary>
        /// Enumerated by BindLiabilityAccounts to build the wrappers, then saved or cancelled as a
        /// whole.
        /// </summary>
        TaxCollection             _taxes;

        /// <summary>
        /// Holds one wrapper per tax, in the same order as the grid rows, so a selected index maps
        /// straight to a list entry.
        /// </summary>
        List<QuickBooksMapping>   _liabilityMappings;
        List<QuickBooksMapping>   _otherMappings;
        List<QuickBooksMapping>   _paymentMappings;
        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            // Designer components are released only on an explicit Dispose call, where disposing
            // is true, and not during finalization.
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }
        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
            {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.tblLayout = new XTableLayoutPanel();
            this.grpRevenue = new XGroupBox();
            this.panRevenueBottom = new XPanel();
            this.gridRevenue = new PmsDataGridView();
            this.colRevenueAccountID = new DataGridViewTextBoxColumn();
            this.colPmsRevenueAccount = new DataGridViewTextBoxColumn();
            this.colQBRevenueAccount = new DataGridViewTextBoxColumn();
            this.panRevenueTop = new XPanel();
            this.aedRevenue = new AddEditDeletePanel();
            this.grpLiability = new XGroupBox();
            this.panLiabilityBottom = new XPanel();
            this.gridLiability = new PmsDataGridView();
            this.colPmsLiabilityAccount = new DataGridViewTextBoxColumn();
            this.colQBLiabilityAccount = new DataGridViewTextBoxColumn();
            this.panLiabilityTop = new XPanel();
            this.aedLiability = new AddEditDeletePanel();
            this.colQBPaymentAccount = new DataGridViewTextBoxColumn();
            this.colAccountType = new DataGridViewTextBoxColumn();
            this.colQBOtherAccount = new DataGridViewTextBoxColumn();
            this.btnCancel = new XButton();
            this.btnOk = new XButton();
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
            this.SuspendLayout();
            // 
            // tblLayout
            // 
            this.tblLayout.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tblLayout.ColumnCount = 1;
            this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tblLayout.Controls.Add(this.grpRevenue, 0, 0);
            this.tblLayout.Controls.Add(this.grpLiability, 0, 1);
            this.tblLayout.Location = new Point(0, 0);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.Padding = new Padding(5);
            this.tblLayout.RowCount = 2;
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 59F));
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 41F));
            this.tblLayout.Size = new Size(481, 397);
            this.tblLayout.TabIndex = 12;
            // 
            // grpRevenue
            // 
            this.grpRevenue.AutosizeWidth = true;
            this.grpRevenue.Controls.Add(this.panRevenueBottom);
            this.grpRevenue.Controls.Add(this.panRevenueTop);
            this.grpRevenue.Dock = DockStyle.Fill;
            this.grpRevenue.Location = new Point(8, 5);
            this.grpRevenue.Margin = new Padding(3, 0, 3, 3);
            this.grpRevenue.Name = "grpRevenue";
            this.grpRevenue.Padding = new Padding(8, 0, 8, 8);
            this.grpRevenue.Size = new Size(465, 225);
            this.grpRevenue.TabIndex = 0;
            this.grpRevenue.TabStop = false;
            this.grpRevenue.Text = "Map revenue accounts to QuickBooks";
            // 
            // panRevenueBottom
            // 
            this.panRevenueBottom.Controls.Add(this.gridRevenue);
            this.panRevenueBottom.Dock = DockStyle.Fill;
            this.panRevenueBottom.Location = new Point(8, 41);
            this.panRevenueBottom.Name = "panRevenueBottom";
            this.panRevenueBottom.Size = new Size(449, 176);
            this.panRevenueBottom.TabIndex = 17;
            // 
            // gridRevenue
            // 
            this.gridRevenue.AllowUserToAddRows = false;
            this.gridRevenue.AllowUserToDeleteRows = false;
            this.gridRevenue.AllowUserToOrderColumns = true;
            this.gridRevenue.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(244, 249, 255);
            this.gridRevenue.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridRevenue.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.gridRevenue.BackgroundColor = SystemColors.Window;
            this.gridRevenue.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            this.gridRevenue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridRevenue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRevenue.Columns.AddRange(new DataGridViewColumn[] {
                this.colRevenueAccountID,
                this.colPmsRevenueAccount,
                this.colQBRevenueAccount});
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.gridRevenue.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridRevenue.Dock = DockStyle.Fill;
            this.gridRevenue.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridRevenue.Location = new Point(0, 0);
            this.gridRevenue.MultiSelect = false;
            this.gridRevenue.Name = "gridRevenue";
            this.controlPositionProvider.SetPersistLayout(this.gridRevenue, true);
            this.gridRevenue.ReadOnly = true;
            this.gridRevenue.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.gridRevenue.RowHeadersVisible = false;
            this.gridRevenue.RowTemplate.Height = 17;
            this.gridRevenue.SaveColumnFormatData = true;
            this.gridRevenue.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridRevenue.ShowCellErrors = false;
            this.gridRevenue.ShowCellToolTips = false;
            this.gridRevenue.ShowEditingIcon = false;
            this.gridRevenue.ShowRowErrors = false;
            this.gridRevenue.Size = new Size(449, 176);
            this.gridRevenue.TabIndex = 0;
            this.gridRevenue.CellDoubleClick += new DataGridViewCellEventHandler(this.gridRevenue_CellDoubleClick);
            this.gridRevenue.KeyDown += new KeyEventHandler(this.gridRevenue_KeyDown);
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
            this.colQBRevenueAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colQBRevenueAccount.DataPropertyName = "QuickBooksSynchAccount";
            this.colQBRevenueAccount.HeaderText = "QuickBooks Account";
            this.colQBRevenueAccount.Name = "colQBRevenueAccount";
            this.colQBRevenueAccount.ReadOnly = true;
            // 
            // panRevenueTop
            // 
            this.panRevenueTop.AutoSize = true;
            this.panRevenueTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panRevenueTop.Controls.Add(this.aedRevenue);
            this.panRevenueTop.Dock = DockStyle.Top;
            this.panRevenueTop.Location = new Point(8, 13);
            this.panRevenueTop.Margin = new Padding(3, 0, 3, 3);
            this.panRevenueTop.Name = "panRevenueTop";
            this.panRevenueTop.Size = new Size(449, 28);
            this.panRevenueTop.TabIndex = 16;
            // 
            // aedRevenue
            // 
            this.aedRevenue.AddEnabled = true;
            this.aedRevenue.AddVisible = false;
            this.aedRevenue.Anchor = AnchorStyles.Right;
            this.aedRevenue.BackColor = Color.Transparent;
            this.aedRevenue.DeleteEnabled = true;
            this.aedRevenue.DeleteVisible = false;
            this.aedRevenue.Dock = DockStyle.None;
            this.aedRevenue.EditEnabled = true;
            this.aedRevenue.EditVisible = true;
            this.aedRevenue.GripStyle = ToolStripGripStyle.Hidden;
            this.aedRevenue.Location = new Point(401, 3);
            this.aedRevenue.Name = "aedRevenue";
            this.aedRevenue.Size = new Size(48, 25);
            this.aedRevenue.TabIndex = 0;
            this.aedRevenue.UnbindableAddEnabled = true;
            this.aedRevenue.UnbindableDeleteEnabled = true;
            this.aedRevenue.UnbindableEditEnabled = true;
            this.aedRevenue.EditClick += new EventHandler(this.aedRevenue_EditClick);
            // 
            // grpLiability
            // 
            this.grpLiability.AutosizeWidth = true;
            this.grpLiability.Controls.Add(this.panLiabilityBottom);
            this.grpLiability.Controls.Add(this.panLiabilityTop);
            this.grpLiability.Dock = DockStyle.Fill;
            this.grpLiability.Location = new Point(8, 233);
            this.grpLiability.Margin = new Padding(3, 0, 3, 3);
            this.grpLiability.Name = "grpLiability";
            this.grpLiability.Padding = new Padding(8, 0, 8, 8);
            this.grpLiability.Size = new Size(465, 156);
            this.grpLiability.TabIndex = 1;
            this.grpLiability.TabStop = false;
            this.grpLiability.Text = "Map liability accounts to QuickBooks";
            // 
            // panLiabilityBottom
            // 
            this.panLiabilityBottom.Controls.Add(this.gridLiability);
            this.panLiabilityBottom.Dock = DockStyle.Fill;
            this.panLiabilityBottom.Location = new Point(8, 41);
            this.panLiabilityBottom.Name = "panLiabilityBottom";
            this.panLiabilityBottom.Size = new Size(449, 107);
            this.panLiabilityBottom.TabIndex = 16;
            // 
            // gridLiability
            // 
            this.gridLiability.AllowUserToAddRows = false;
            this.gridLiability.AllowUserToDeleteRows = false;
            this.gridLiability.AllowUserToOrderColumns = true;
            this.gridLiability.AllowUserToResizeRows = false;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(244, 249, 255);
            this.gridLiability.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.gridLiability.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.gridLiability.BackgroundColor = SystemColors.Window;
            this.gridLiability.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            this.gridLiability.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.gridLiability.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLiability.Columns.AddRange(new DataGridViewColumn[] {
                this.colPmsLiabilityAccount,
                this.colQBLiabilityAccount});
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.gridLiability.DefaultCellStyle = dataGridViewCellStyle6;
            this.gridLiability.Dock = DockStyle.Fill;
            this.gridLiability.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridLiability.Location = new Point(0, 0);
            this.gridLiability.MultiSelect = false;
            this.gridLiability.Name = "gridLiability";
            this.controlPositionProvider.SetPersistLayout(this.gridLiability, true);
            this.gridLiability.ReadOnly = true;
            this.gridLiability.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.gridLiability.RowHeadersVisible = false;
            this.gridLiability.RowTemplate.Height = 17;
            this.gridLiability.SaveColumnFormatData = true;
            this.gridLiability.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridLiability.ShowCellErrors = false;
            this.gridLiability.ShowCellToolTips = false;
            this.gridLiability.ShowEditingIcon = false;
            this.gridLiability.ShowRowErrors = false;
            this.gridLiability.Size = new Size(449, 107);
            this.gridLiability.TabIndex = 0;
            this.gridLiability.CellDoubleClick += new DataGridViewCellEventHandler(this.gridLiability_CellDoubleClick);
            this.gridLiability.KeyDown += new KeyEventHandler(this.gridLiability_KeyDown);
            // 
            // colPmsLiabilityAccount
            // 
            this.colPmsLiabilityAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colPmsLiabilityAccount.DataPropertyName = "AccountName";
            this.colPmsLiabilityAccount.HeaderText = "PMS Account";
            this.colPmsLiabilityAccount.Name = "colPmsLiabilityAccount";
            this.colPmsLiabilityAccount.ReadOnly = true;
            this.colPmsLiabilityAccount.Width = 98;
            // 
            // colQBLiabilityAccount
            // 
            this.colQBLiabilityAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colQBLiabilityAccount.DataPropertyName = "QuickBooksSynchAccount";
            this.colQBLiabilityAccount.HeaderText = "QuickBooks Account";
            this.colQBLiabilityAccount.Name = "colQBLiabilityAccount";
            this.colQBLiabilityAccount.ReadOnly = true;
            // 
            // panLiabilityTop
            // 
            this.panLiabilityTop.AutoSize = true;
            this.panLiabilityTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panLiabilityTop.Controls.Add(this.aedLiability);
            this.panLiabilityTop.Dock = DockStyle.Top;
            this.panLiabilityTop.Location = new Point(8, 13);
            this.panLiabilityTop.Margin = new Padding(3, 0, 3, 3);
            this.panLiabilityTop.Name = "panLiabilityTop";
            this.panLiabilityTop.Size = new Size(449, 28);
            this.panLiabilityTop.TabIndex = 15;
            // 
            // aedLiability
            // 
            this.aedLiability.AddEnabled = true;
            this.aedLiability.AddVisible = false;
            this.aedLiability.Anchor = AnchorStyles.Right;
            this.aedLiability.BackColor = Color.Transparent;
            this.aedLiability.DeleteEnabled = true;
            this.aedLiability.DeleteVisible = false;
            this.aedLiability.Dock = DockStyle.None;
            this.aedLiability.EditEnabled = true;
            this.aedLiability.EditVisible = true;
            this.aedLiability.GripStyle = ToolStripGripStyle.Hidden;
            this.aedLiability.Location = new Point(401, 3);
            this.aedLiability.Name = "aedLiability";
            this.aedLiability.Size = new Size(48, 25);
            this.aedLiability.TabIndex = 0;
            this.aedLiability.UnbindableAddEnabled = true;
            this.aedLiability.UnbindableDeleteEnabled = true;
            this.aedLiability.UnbindableEditEnabled = true;
            this.aedLiability.EditClick += new EventHandler(this.aedLiability_EditClick);
            // 
            // colQBPaymentAccount
            // 
            this.colQBPaymentAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colQBPaymentAccount.DataPropertyName = "QuickBooksSynchAccount";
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
            // colQBOtherAccount
            // 
            this.colQBOtherAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colQBOtherAccount.DataPropertyName = "QuickBooksSynchAccount";
            this.colQBOtherAccount.HeaderText = "QuickBooks Account";
            this.colQBOtherAccount.Name = "colQBOtherAccount";
            this.colQBOtherAccount.ReadOnly = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(398, 401);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(317, 401);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // SettingsQuickBooksSynchAccounts
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(481, 433);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tblLayout);
            this.MinimumSize = new Size(350, 400);
            this.Name = "SettingsQuickBooksSynchAccounts";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "QuickBooks Settings";
            this.FormClosing += new FormClosingEventHandler(this.QuickBooksSettings_FormClosing);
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
            this.ResumeLayout(false);
            }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsQuickBooksSynchAccounts()
            {
            // Must run first, because every later line here uses grids and panels that it creates.
            InitializeComponent();

            // User and ParentForm let each grid save and restore its column layout per user under
            // this form's name.
            gridLiability.User       = Session.UserSettings;
            gridLiability.ParentForm = this.Name;

            gridRevenue.User       = Session.UserSettings;
            gridRevenue.ParentForm = this.Name;

            // Restores the size and position saved under this key for the current user.
            LoadFormPositions("QuickBooksSettingsPositions", Session.UserSettings);

            // The Edit buttons are bound to the grids' selection state here, before any data is
            // bound.
            BindContextMenus(); 
            }
        #endregion

        #region BindContextMenus

        /// <summary>
        /// BindContextMenus
        /// </summary>
        private void BindContextMenus()
            {
            // Edit is enabled only when exactly one row is selected, and the grid's context menu
            // is taken from the same panel so its Edit item follows that state.
            this.aedLiability.DataBindings.Add("EditEnabled", this.gridLiability, "HasSingleSelectedRow");
            this.gridLiability.ContextMenuStrip = this.aedLiability.DerivedContextMenuStrip;

            // Wires the revenue grid the same way: its Edit button follows the single-row
            // selection and its context menu comes from the same panel.
            this.aedRevenue.DataBindings.Add("EditEnabled", this.gridRevenue, "HasSingleSelectedRow");
            this.gridRevenue.ContextMenuStrip = this.aedRevenue.DerivedContextMenuStrip;
            }
        #endregion

        #region AddBindings

        /// <summary>
        /// AddBindings
        /// </summary>
        /// <param name="revenueAccounts"></param>
        /// <param name="taxes"></param>
        /// <param name="accountingSettings"></param>
        private void AddBindings(RevenueAccountCollection revenueAccounts, TaxCollection taxes, MetaAttributeCollection accountingSettings)
            {
            // Stored before binding so the edit and closing handlers can reach the same collection
            // the grid displays.
            _revenueAccounts = revenueAccounts;
            this.gridRevenue.DataSource = _revenueAccounts;
            // Gives the revenue grid focus so Enter and the keyboard act on it first.
            this.gridRevenue.Select();

            // Both settings and taxes must be stored before BindLiabilityAccounts runs, because it
            // enumerates _taxes.
            _accountingSettings = accountingSettings;
            _taxes = taxes;
            BindLiabilityAccounts();
           }
        #endregion

        #region BindLiabilityAccounts

        /// <summary>
        /// BindLiabilityAccounts
        /// </summary>
        private void BindLiabilityAccounts()
            {
            // A fresh wrapper list is built for each tax in the order the collection enumerates
            // them; this order is what EditLiabilityAccount relies on when indexing by the
            // selected row.
            _liabilityMappings = new List<QuickBooksMapping>();
            // With no taxes the list stays empty and the grid shows no rows, so the Enter and
            // double-click paths to EditLiabilityAccount never fire.
            foreach (Norvedex.Pms.Business.Tax tax in _taxes)
                {
                _liabilityMappings.Add(new QuickBooksMapping(tax));
                }

            // The grid reads wrapper properties by the columns' DataPropertyName values,
            // AccountName and QuickBooksSynchAccount.
            this.gridLiability.DataSource = _liabilityMappings;
            }
        #endregion

        #region ShowPopup

        /// <summary>
        /// Shows the dialog for mapping accounts to QuickBooks.
        /// </summary>
        /// <param name="revenueAccounts"></param>
        /// <param name="taxes"></param>
        /// <param name="accountingSettings"></param>
        /// <param name="owner"></param>
        public static void ShowPopup(RevenueAccountCollection revenueAccounts, TaxCollection taxes, MetaAttributeCollection accountingSettings, Control   owner)
           {
           // The wait cursor covers building and binding the dialog; it is reset only after the
           // modal dialog has closed and been disposed. If anything throws in between, the cursor
           // stays as a wait cursor.
           owner.Cursor = Cursors.WaitCursor;
 
            // The using block disposes the form and its grids once ShowDialog returns, whichever
            // button closed it.
            using (SettingsQuickBooksSynchAccounts settingsQuickBooksSynchAccounts = new SettingsQuickBooksSynchAccounts())
                {
                // Bindings are added after construction and before showing, so the collections are
                // set before any handler can run.
                settingsQuickBooksSynchAccounts.AddBindings(revenueAccounts, taxes, accountingSettings);
                // Blocks until the form closes; by then either btnOk_Click has saved, or
                // FormClosing has cancelled the edits.
                settingsQuickBooksSynchAccounts.ShowDialog(owner);
                }

            // Runs only after the form has been disposed, so the wait cursor stays up for the
            // whole modal session.
            owner.Cursor = Cursors.Default;
            }
        #endregion

        #region aedRevenue_EditClick

        /// <summary>
        /// aedRevenue_EditClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aedRevenue_EditClick(object sender, EventArgs e)
            {
            // The Edit button takes the same path as Enter and double-click, so all three act on
            // the selected row alike.
            EditRevenueAccount();
            }
        #endregion

        #region gridRevenue_CellDoubleClick

        /// <summary>
        /// gridRevenue_CellDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridRevenue_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
             {
            // A row index of -1 is a header click, which must not start an edit.
            if (e.RowIndex >= 0)
                {
                EditRevenueAccount();
                }
             }
        #endregion

        #region gridRevenue_KeyDown

        /// <summary>
        /// gridRevenue_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridRevenue_KeyDown(object sender, KeyEventArgs e)
            {
            // Did they press Enter?
            if (e.KeyCode == Keys.Return && this.gridRevenue.SelectedRows.Count > 0)
                {
                // Marking the key handled stops the grid from moving to the next row on Enter.
                e.Handled = true;
                EditRevenueAccount();
                }
            }
        #endregion

         #region EditRevenueAccount

        /// <summary>
        /// Edits the QuickBooks mapping of the selected revenue account.
        /// </summary>
        private void EditRevenueAccount()
            {
            // BeginEdit and ApplyEdit bracket the change so the grid treats it as a single edit;
            // ApplyEdit runs whether or not the popup was confirmed.
            gridRevenue.BeginEdit();
            
            // The hidden ID column carries the key of the selected row; the cell value is cast
            // straight to double, so the ID must arrive from the data source as a double or the
            // cast throws. A row must be selected, which the Enter handler checks and the edit
            // button's binding to HasSingleSelectedRow is meant to ensure.
            RevenueAccount revenueAccount = _revenueAccounts.GetByID((double)gridRevenue.SelectedRows[0].Cells[this.colRevenueAccountID.Name].Value);
            // Filled by the popup and read only when it returns OK.
            QuickBooksEditMapping quickBooksEditMapping;
            // The revenue side has no payment account type, so NotSet is passed.
            if (QuickBooksEditMapping.ShowPopup("Map account to QuickBooks", revenueAccount.Name, revenueAccount.QuickBooksSynchAccount, false, QuickBooksAccountType.Asset, this, out quickBooksEditMapping) == DialogResult.OK)
                {
                // Changes the account object inside _revenueAccounts directly, so the change lasts
                // only if OK later saves the collection.
                revenueAccount.QuickBooksSynchAccount = quickBooksEditMapping.QuickBooksAccount;
                // Reassigning the same collection makes the grid show the newly mapped account
                // name.
                this.gridRevenue.DataSource = _revenueAccounts;
                }

            gridRevenue.ApplyEdit();
            }
        #endregion

        #region gridLiabilities_KeyDown

        /// <summary>
        /// gridLiabilities_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridLiability_KeyDown(object sender, KeyEventArgs e)
            {
            // Did they press Enter?
            if (e.KeyCode == Keys.Return && this.gridLiability.SelectedRows.Count > 0)
                {
                // As in the revenue grid, this keeps Enter from moving the selection before the
                // edit opens.
                e.Handled = true;
                EditLiabilityAccount();
                }
            }
        #endregion

        #region gridLiabilities_CellDoubleClick

        /// <summary>
        /// gridLiabilities_CellDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridLiability_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
             {
            // A RowIndex of -1 is a header double-click, which must not open the popup.
            if (e.RowIndex >= 0)
                {
                EditLiabilityAccount();
                }
             }
        #endregion

        #region aedLiabilities_EditClick

        /// <summary>
        /// aedLiabilities_EditClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aedLiability_EditClick(object sender, EventArgs e)
            {
            EditLiabilityAccount();
            }
        #endregion

        #region EditLiabilityAccount

        /// <summary>
        /// Edits the QuickBooks mapping of the selected liability account.
        /// </summary>
        private void EditLiabilityAccount()
            {
            gridLiability.BeginEdit();

            // SelectedIndex is used as a direct index into _liabilityMappings, so the grid rows
            // must stay in the list's order; sorting the grid by column would make this pick the
            // wrong tax.
            QuickBooksMapping quickBooksMapping = _liabilityMappings[gridLiability.SelectedIndex];
            // Filled by the popup and read only when it returns OK.
            QuickBooksEditMapping quickBooksEditMapping;
            // Unlike the revenue edit, which always passes Asset, this passes the wrapper's own
            // PaymentAccountType to the popup.
            if (QuickBooksEditMapping.ShowPopup("Map account to QuickBooks", quickBooksMapping.AccountName, quickBooksMapping.QuickBooksSynchAccount, false, quickBooksMapping.PaymentAccountType, this, out quickBooksEditMapping) == DialogResult.OK)
                {
                // Only the wrapper is changed here; the value reaches the tax through
                // QuickBooksMapping, and the grid is not rebound as the revenue side is.
                quickBooksMapping.QuickBooksSynchAccount = quickBooksEditMapping.QuickBooksAccount;
                }

            gridLiability.ApplyEdit();
            }
        #endregion

        #region QuickBooksSettings_FormClosing

        /// <summary>
        /// QuickBooksSettings_FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QuickBooksSettings_FormClosing(object sender, FormClosingEventArgs e)
            {
            // DialogResult is OK only when the OK button closed the form.
            if (this.DialogResult != DialogResult.OK)
                {
                // Any close that is not OK, including the title-bar close button and Escape via
                // CancelButton, rolls back every edit made to the three collections, since edits
                // are applied to them in place as the user goes.
                Cancel(_revenueAccounts);
                // The settings and taxes are cancelled on every non-OK close, just as the revenue
                // accounts are, whether or not the user changed anything.
                Cancel(_accountingSettings);
                // The wrapper list is not touched here; it is rebuilt only when
                // BindLiabilityAccounts runs again, which happens only through AddBindings.
                Cancel(_taxes);
                }
            }
        #endregion
   
        #region btnOk_Click

        /// <summary>
        /// btnOk_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
            {
            // The three collections are saved in turn with no shared rollback; if a later save
            // fails, the earlier ones stay saved. The form then closes with OK, so the cancel path
            // in FormClosing does not run.
            _accountingSettings.Save();
            // Revenue accounts are saved second, after the accounting settings; an exception from
            // an earlier Save stops the later ones from running.
            _revenueAccounts.Save();
            // Taxes are saved last, so all liability mappings written during the session are
            // stored only if both earlier saves succeed.
            _taxes.Save();
            }
        #endregion
    }
}
