using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.UI.Win;
using Norvedex.Common;
using System.Windows.Forms;


namespace Norvedex.Pms.Client
{
    partial class PaymentAccountList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private XButton btnCancel;
        private XButton btnOK;
        private XTableLayoutPanel tblCards;
        private XLabel lblCardFor;
        private AddEditDeletePanel toolbarAddEdDel;
        private PmsDataGridView gridAccounts;
        private DataGridViewTextBoxColumn colAccountID;
        private DataGridViewTextBoxColumn colAccountType;
        private DataGridViewTextBoxColumn colAccountName;
        private DataGridViewTextBoxColumn colAccountNum;
        private DataGridViewTextBoxColumn colPurchaser;
        private DataGridViewTextBoxColumn colFrom;
        private DataGridViewTextBoxColumn colTo;
        private DataGridViewTextBoxColumn colBalance;
        private DataGridViewTextBoxColumn colExpDate;
        private DataGridViewTextBoxColumn colLastUsed;
        private TableLayoutPanel tblControls;
        private XTableLayoutPanel tblSearchPanel;
        private XLabel lblSearch;
        private XTextBox txtSearch;
        private XButton btnFindNow;
        private XButton btnClear;
        private XButton btnReveal;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.btnCancel = new XButton();
            this.btnOK = new XButton();
            this.tblCards = new XTableLayoutPanel();
            this.lblCardFor = new XLabel();
            this.tblControls = new TableLayoutPanel();
            this.toolbarAddEdDel = new AddEditDeletePanel();
            this.tblSearchPanel = new XTableLayoutPanel();
            this.txtSearch = new XTextBox();
            this.btnFindNow = new XButton();
            this.btnClear = new XButton();
            this.lblSearch = new XLabel();
            this.gridAccounts = new PmsDataGridView();
            this.colAccountID = new DataGridViewTextBoxColumn();
            this.colAccountType = new DataGridViewTextBoxColumn();
            this.colAccountName = new DataGridViewTextBoxColumn();
            this.colAccountNum = new DataGridViewTextBoxColumn();
            this.colPurchaser = new DataGridViewTextBoxColumn();
            this.colFrom = new DataGridViewTextBoxColumn();
            this.colTo = new DataGridViewTextBoxColumn();
            this.colBalance = new DataGridViewTextBoxColumn();
            this.colExpDate = new DataGridViewTextBoxColumn();
            this.colLastUsed = new DataGridViewTextBoxColumn();
            this.btnReveal = new XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblCards.SuspendLayout();
            this.tblControls.SuspendLayout();
            this.tblSearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAccounts)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(416, 235);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(338, 235);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOKClick);
            // 
            // tblCards
            // 
            this.tblCards.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.tblCards.ColumnCount = 1;
            this.tblCards.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblCards.Controls.Add(this.lblCardFor, 0, 0);
            this.tblCards.Controls.Add(this.tblControls, 0, 1);
            this.tblCards.Controls.Add(this.gridAccounts, 0, 2);
            this.tblCards.Location = new System.Drawing.Point(11, 8);
            this.tblCards.Margin = new Padding(0);
            this.tblCards.Name = "tblCards";
            this.tblCards.RowCount = 1;
            this.tblCards.RowStyles.Add(new RowStyle());
            this.tblCards.RowStyles.Add(new RowStyle());
            this.tblCards.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblCards.Size = new System.Drawing.Size(483, 221);
            this.tblCards.TabIndex = 2;
            // 
            // lblCardFor
            // 
            this.lblCardFor.AutoSize = true;
            this.lblCardFor.Location = new System.Drawing.Point(0, 0);
            this.lblCardFor.Margin = new Padding(0, 0, 3, 10);
            this.lblCardFor.Name = "lblCardFor";
            this.lblCardFor.Size = new System.Drawing.Size(165, 13);
            this.lblCardFor.TabIndex = 0;
            this.lblCardFor.Text = "Select a credit card on file for: {0}";
            this.lblCardFor.UseMnemonic = false;
            this.lblCardFor.UseTransparentPainting = false;
            // 
            // tblControls
            // 
            this.tblControls.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.tblControls.ColumnCount = 3;
            this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblControls.ColumnStyles.Add(new ColumnStyle());
            this.tblControls.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            this.tblControls.Controls.Add(this.toolbarAddEdDel, 2, 0);
            this.tblControls.Controls.Add(this.tblSearchPanel, 1, 0);
            this.tblControls.Location = new System.Drawing.Point(3, 26);
            this.tblControls.Name = "tblControls";
            this.tblControls.RowCount = 1;
            this.tblControls.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblControls.Size = new System.Drawing.Size(477, 31);
            this.tblControls.TabIndex = 3;
            // 
            // toolbarAddEdDel
            // 
            this.toolbarAddEdDel.AddEnabled = true;
            this.toolbarAddEdDel.AddVisible = false;
            this.toolbarAddEdDel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.toolbarAddEdDel.BackColor = SystemColors.Control;
            this.toolbarAddEdDel.DeleteEnabled = true;
            this.toolbarAddEdDel.DeleteVisible = true;
            this.toolbarAddEdDel.Dock = DockStyle.None;
            this.toolbarAddEdDel.EditEnabled = true;
            this.toolbarAddEdDel.EditVisible = false;
            this.toolbarAddEdDel.GripStyle = ToolStripGripStyle.Hidden;
            this.toolbarAddEdDel.Location = new System.Drawing.Point(416, 6);
            this.toolbarAddEdDel.Name = "toolbarAddEdDel";
            this.toolbarAddEdDel.Size = new System.Drawing.Size(61, 25);
            this.toolbarAddEdDel.TabIndex = 33;
            this.toolbarAddEdDel.UnbindableAddEnabled = true;
            this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
            this.toolbarAddEdDel.UnbindableEditEnabled = true;
            this.toolbarAddEdDel.DeleteClick += this.ToolbarAddEdDelDeleteClick;
            // 
            // tblSearchPanel
            // 
            this.tblSearchPanel.ColumnCount = 4;
            this.tblSearchPanel.ColumnStyles.Add(new ColumnStyle());
            this.tblSearchPanel.ColumnStyles.Add(new ColumnStyle());
            this.tblSearchPanel.ColumnStyles.Add(new ColumnStyle());
            this.tblSearchPanel.ColumnStyles.Add(new ColumnStyle());
            this.tblSearchPanel.Controls.Add(this.txtSearch, 1, 0);
            this.tblSearchPanel.Controls.Add(this.btnFindNow, 2, 0);
            this.tblSearchPanel.Controls.Add(this.btnClear, 3, 0);
            this.tblSearchPanel.Controls.Add(this.lblSearch, 0, 0);
            this.tblSearchPanel.Location = new System.Drawing.Point(73, 3);
            this.tblSearchPanel.Name = "tblSearchPanel";
            this.tblSearchPanel.RowCount = 1;
            this.tblSearchPanel.RowStyles.Add(new RowStyle());
            this.tblSearchPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tblSearchPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tblSearchPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tblSearchPanel.Size = new System.Drawing.Size(331, 25);
            this.tblSearchPanel.TabIndex = 34;
            this.tblSearchPanel.Text = "tblSearchPanel";
            // 
            // txtSearch
            // 
            this.txtSearch.AcceptsReturn = true;
            this.txtSearch.AcceptsTab = true;
            this.txtSearch.Location = new System.Drawing.Point(54, 3);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(160, 20);
            this.txtSearch.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtSearch, true);
            // 
            // btnFindNow
            // 
            this.btnFindNow.Location = new System.Drawing.Point(220, 3);
            this.btnFindNow.Name = "btnFindNow";
            this.btnFindNow.Size = new System.Drawing.Size(55, 22);
            this.btnFindNow.TabIndex = 2;
            this.btnFindNow.Text = "Find Now";
            this.btnFindNow.UseVisualStyleBackColor = true;
            this.btnFindNow.Click += new System.EventHandler(this.BtnOKBtnFindNow);
            // 
            // btnClear
            // 
            this.btnClear.BackgroundImageLayout = ImageLayout.None;
            this.btnClear.Location = new System.Drawing.Point(281, 3);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(49, 22);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.BtnOKBtnClear);
            // 
            // lblSearch
            // 
            this.lblSearch.Location = new System.Drawing.Point(0, 2);
            this.lblSearch.Margin = new Padding(0, 2, 3, 0);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(48, 23);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "Search:";
            this.lblSearch.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSearch.UseMnemonic = false;
            this.lblSearch.UseTransparentPainting = false;
            // 
            // gridAccounts
            // 
            this.gridAccounts.AllowUserToAddRows = false;
            this.gridAccounts.AllowUserToDeleteRows = false;
            this.gridAccounts.AllowUserToOrderColumns = true;
            this.gridAccounts.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(244, 249, 255);
            this.gridAccounts.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridAccounts.BackgroundColor = SystemColors.Window;
            this.gridAccounts.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.gridAccounts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridAccounts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridAccounts.Columns.AddRange(new DataGridViewColumn[] {
            this.colAccountID,
            this.colAccountType,
            this.colAccountName,
            this.colAccountNum,
            this.colPurchaser,
            this.colFrom,
            this.colTo,
            this.colBalance,
            this.colExpDate,
            this.colLastUsed});
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.gridAccounts.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridAccounts.Dock = DockStyle.Fill;
            this.gridAccounts.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridAccounts.FilterName = null;
            this.gridAccounts.Location = new System.Drawing.Point(3, 63);
            this.gridAccounts.MultiSelect = false;
            this.gridAccounts.Name = "gridAccounts";
            this.gridAccounts.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridAccounts, true);
            this.gridAccounts.ReadOnly = true;
            this.gridAccounts.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.gridAccounts.RowHeadersVisible = false;
            this.gridAccounts.RowTemplate.Height = 17;
            this.gridAccounts.SaveColumnFormatData = false;
            this.gridAccounts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridAccounts.ShowCellErrors = false;
            this.gridAccounts.ShowCellToolTips = false;
            this.gridAccounts.ShowEditingIcon = false;
            this.gridAccounts.ShowRowErrors = false;
            this.gridAccounts.Size = new System.Drawing.Size(477, 155);
            this.gridAccounts.TabIndex = 34;
            this.gridAccounts.User = null;
            this.gridAccounts.CellFormatting += new DataGridViewCellFormattingEventHandler(this.GridCardsCellFormatting);
            this.gridAccounts.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.GridAccountsColumnHeaderMouseClick);
            this.gridAccounts.SelectionChanged += new System.EventHandler(this.GridAccountsSelectionChanged);
            // 
            // colAccountID
            // 
            this.colAccountID.DataPropertyName = "ID";
            this.colAccountID.HeaderText = "ID";
            this.colAccountID.Name = "colAccountID";
            this.colAccountID.ReadOnly = true;
            this.colAccountID.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colAccountID.Visible = false;
            // 
            // colAccountType
            // 
            this.colAccountType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colAccountType.DataPropertyName = "CardType";
            this.colAccountType.HeaderText = "Type";
            this.colAccountType.Name = "colAccountType";
            this.colAccountType.ReadOnly = true;
            this.colAccountType.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colAccountType.Width = 56;
            // 
            // colAccountName
            // 
            this.colAccountName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colAccountName.DataPropertyName = "Name";
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.False;
            this.colAccountName.DefaultCellStyle = dataGridViewCellStyle4;
            this.colAccountName.HeaderText = "Account Name";
            this.colAccountName.Name = "colAccountName";
            this.colAccountName.ReadOnly = true;
            this.colAccountName.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colAccountName.Width = 103;
            // 
            // colAccountNum
            // 
            this.colAccountNum.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colAccountNum.DataPropertyName = "HapiDisplayAccountNumber";
            this.colAccountNum.HeaderText = "Number";
            this.colAccountNum.Name = "colAccountNum";
            this.colAccountNum.ReadOnly = true;
            this.colAccountNum.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colAccountNum.Width = 69;
            // 
            // colPurchaser
            // 
            this.colPurchaser.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colPurchaser.DataPropertyName = "NameOnAccount";
            this.colPurchaser.HeaderText = "Purchaser";
            this.colPurchaser.Name = "colPurchaser";
            this.colPurchaser.ReadOnly = true;
            this.colPurchaser.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colPurchaser.Width = 80;
            // 
            // colFrom
            // 
            this.colFrom.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colFrom.DataPropertyName = "From";
            this.colFrom.HeaderText = "From";
            this.colFrom.Name = "colFrom";
            this.colFrom.ReadOnly = true;
            this.colFrom.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colFrom.Width = 55;
            // 
            // colTo
            // 
            this.colTo.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colTo.DataPropertyName = "To";
            this.colTo.HeaderText = "To";
            this.colTo.Name = "colTo";
            this.colTo.ReadOnly = true;
            this.colTo.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colTo.Width = 45;
            // 
            // colBalance
            // 
            this.colBalance.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colBalance.DataPropertyName = "Balance";
            dataGridViewCellStyle5.Format = "C2";
            dataGridViewCellStyle5.NullValue = null;
            this.colBalance.DefaultCellStyle = dataGridViewCellStyle5;
            this.colBalance.HeaderText = "Balance";
            this.colBalance.Name = "colBalance";
            this.colBalance.ReadOnly = true;
            this.colBalance.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colBalance.Width = 71;
            // 
            // colExpDate
            // 
            this.colExpDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colExpDate.DataPropertyName = "ExpirationDate";
            dataGridViewCellStyle6.Format = "MM/yy";
            dataGridViewCellStyle6.NullValue = null;
            this.colExpDate.DefaultCellStyle = dataGridViewCellStyle6;
            this.colExpDate.HeaderText = "Exp Date";
            this.colExpDate.Name = "colExpDate";
            this.colExpDate.ReadOnly = true;
            this.colExpDate.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colExpDate.Width = 76;
            // 
            // colLastUsed
            // 
            this.colLastUsed.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colLastUsed.DataPropertyName = "LastUsed";
            dataGridViewCellStyle7.Format = "d";
            dataGridViewCellStyle7.NullValue = "Never";
            this.colLastUsed.DefaultCellStyle = dataGridViewCellStyle7;
            this.colLastUsed.HeaderText = "Last Used";
            this.colLastUsed.Name = "colLastUsed";
            this.colLastUsed.ReadOnly = true;
            this.colLastUsed.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colLastUsed.Width = 80;
            // 
            // btnReveal
            // 
            this.btnReveal.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnReveal.Location = new System.Drawing.Point(257, 235);
            this.btnReveal.Name = "btnReveal";
            this.btnReveal.Size = new System.Drawing.Size(75, 23);
            this.btnReveal.TabIndex = 3;
            this.btnReveal.Text = "Reveal";
            this.btnReveal.UseVisualStyleBackColor = true;
            this.btnReveal.Click += new System.EventHandler(this.BtnRevealClick);
            // 
            // PaymentAccountList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(504, 273);
            this.Controls.Add(this.btnReveal);
            this.Controls.Add(this.tblCards);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MinimumSize = new System.Drawing.Size(512, 300);
            this.Name = "PaymentAccountList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.VerticalFirst);
            this.Text = "Select {0}";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblCards.ResumeLayout(false);
            this.tblCards.PerformLayout();
            this.tblControls.ResumeLayout(false);
            this.tblControls.PerformLayout();
            this.tblSearchPanel.ResumeLayout(false);
            this.tblSearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAccounts)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
