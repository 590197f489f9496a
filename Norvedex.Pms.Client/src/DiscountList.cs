/*
 * Shows a modal list of discounts and promotions, filtered by type, active status and a
 * creation-date range. The constructor checks the discount configuration, reads the IDs of the two
 * manual discount entities, sets default filters and binds the toolbar's enabled states to
 * CanBeDeleted. RefreshList turns the filter controls into a DiscountCollectionRO query, removes
 * the two manual discount IDs and rebinds the grid. Add, copy, edit and delete go through the
 * AddDiscount dialog or Discount calls and then reload the list. ShowDiscountList builds the form,
 * loads it once and shows it, and the filter choices round-trip as strings through getFormDefaults
 * and setFormDefaults.
 */
namespace Norvedex.Pms.Client
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Common;
  using Norvedex.Common.Data;
  using Norvedex.Pms.Business;
  using Norvedex.Pms.UI.Win;
  using Norvedex.Pms.Business.Settings;
  using Norvedex.Common.UI.Win;

  public class  DiscountList : PmsForm
  {
    #region Fields

    private System.ComponentModel.IContainer components;
    private Norvedex.Pms.UI.Win.PmsDataGridView gridDiscounts;
    private CopyAddEditDeletePanel toolbarAddEdDel;
    private Norvedex.Common.UI.Win.XButton btnClose;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cbDiscountStatus;
    private System.Windows.Forms.ComboBox cbDiscountType;
    private System.Windows.Forms.Button bntSearch;
    private Norvedex.Common.UI.Win.XDateTimePicker dtThroughDate;
    private Norvedex.Common.UI.Win.XDateTimePicker dtCreationDate;
    private System.Windows.Forms.DataGridViewTextBoxColumn colID;
    private System.Windows.Forms.DataGridViewTextBoxColumn colName;
    private System.Windows.Forms.DataGridViewTextBoxColumn colType;
    private System.Windows.Forms.DataGridViewTextBoxColumn colCode;
    private System.Windows.Forms.DataGridViewTextBoxColumn colCreationDate;
    private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
    private System.Windows.Forms.DataGridViewTextBoxColumn colAfterTax;
    private System.Windows.Forms.DataGridViewTextBoxColumn colAmount;
    private System.Windows.Forms.DataGridViewTextBoxColumn colApplies;
    private System.Windows.Forms.DataGridViewTextBoxColumn colUses;
    private System.Windows.Forms.DataGridViewTextBoxColumn colRevAccount;
    private System.Windows.Forms.DataGridViewTextBoxColumn colRestrictions;

    /// <summary>
    /// Rows currently bound to the grid. It is null when AddBindings first binds it, and each
    /// RefreshList replaces it.
    /// </summary>
    private DiscountCollectionRO _collectionRO;

    /// <summary>
    /// ID of the manual percent discount, read once in the constructor. CanBeDeleted compares
    /// selected rows against it.
    /// </summary>
    private readonly double _manualPercentDiscount;
    private readonly double _manualFixedDiscount;
    /// <summary>
    /// Also the manual percent discount ID, read earlier in the constructor. RefreshList passes it
    /// to RemoveByID so that row is dropped from the list.
    /// </summary>
    private double PercentID;
    private double FixedID;
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only the component container is released here; base.Dispose handles the form and its
      // controls.
      if (disposing && components != null)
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
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        this.gridDiscounts = new Norvedex.Pms.UI.Win.PmsDataGridView();
        this.btnClose = new Norvedex.Common.UI.Win.XButton();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.panel1 = new System.Windows.Forms.Panel();
        this.bntSearch = new System.Windows.Forms.Button();
        this.dtThroughDate = new Norvedex.Common.UI.Win.XDateTimePicker();
        this.dtCreationDate = new Norvedex.Common.UI.Win.XDateTimePicker();
        this.cbDiscountStatus = new System.Windows.Forms.ComboBox();
        this.cbDiscountType = new System.Windows.Forms.ComboBox();
        this.label4 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.toolbarAddEdDel = new Norvedex.Pms.Client.CopyAddEditDeletePanel();
        this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colCreationDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colAfterTax = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colApplies = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colUses = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colRevAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colRestrictions = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridDiscounts)).BeginInit();
        this.tableLayoutPanel1.SuspendLayout();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // gridDiscounts
        // 
        this.gridDiscounts.AllowUserToAddRows = false;
        this.gridDiscounts.AllowUserToDeleteRows = false;
        this.gridDiscounts.AllowUserToOrderColumns = true;
        this.gridDiscounts.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
        this.gridDiscounts.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        this.gridDiscounts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.gridDiscounts.BackgroundColor = System.Drawing.SystemColors.Window;
        this.gridDiscounts.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.gridDiscounts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
        this.gridDiscounts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.gridDiscounts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colName,
            this.colType,
            this.colCode,
            this.colCreationDate,
            this.colStatus,
            this.colAfterTax,
            this.colAmount,
            this.colApplies,
            this.colUses,
            this.colRevAccount,
            this.colRestrictions});
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(2, 1, 2, 1);
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.gridDiscounts.DefaultCellStyle = dataGridViewCellStyle3;
        this.gridDiscounts.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
        this.gridDiscounts.FilterName = null;
        this.gridDiscounts.Location = new System.Drawing.Point(3, 68);
        this.gridDiscounts.MultiSelect = false;
        this.gridDiscounts.Name = "gridDiscounts";
        this.gridDiscounts.ParentForm = null;
        this.controlPositionProvider.SetPersistLayout(this.gridDiscounts, true);
        this.gridDiscounts.ReadOnly = true;
        this.gridDiscounts.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
        this.gridDiscounts.RowHeadersVisible = false;
        this.gridDiscounts.RowTemplate.Height = 21;
        this.gridDiscounts.SaveColumnFormatData = false;
        this.gridDiscounts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.gridDiscounts.ShowCellErrors = false;
        this.gridDiscounts.ShowCellToolTips = false;
        this.gridDiscounts.ShowEditingIcon = false;
        this.gridDiscounts.ShowRowErrors = false;
        this.gridDiscounts.Size = new System.Drawing.Size(786, 245);
        this.gridDiscounts.TabIndex = 31;
        this.gridDiscounts.User = null;
        this.gridDiscounts.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridDiscounts_CellDoubleClick);
        this.gridDiscounts.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridDiscounts_CellFormatting);
        this.gridDiscounts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridDiscounts_KeyDown);
        // 
        // btnClose
        // 
        this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnClose.Location = new System.Drawing.Point(714, 319);
        this.btnClose.Name = "btnClose";
        this.btnClose.Size = new System.Drawing.Size(75, 23);
        this.btnClose.TabIndex = 30;
        this.btnClose.Text = "Close";
        this.btnClose.UseVisualStyleBackColor = true;
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.ColumnCount = 1;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Controls.Add(this.btnClose, 0, 3);
        this.tableLayoutPanel1.Controls.Add(this.gridDiscounts, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.toolbarAddEdDel, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 4;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.Size = new System.Drawing.Size(792, 345);
        this.tableLayoutPanel1.TabIndex = 32;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.bntSearch);
        this.panel1.Controls.Add(this.dtThroughDate);
        this.panel1.Controls.Add(this.dtCreationDate);
        this.panel1.Controls.Add(this.cbDiscountStatus);
        this.panel1.Controls.Add(this.cbDiscountType);
        this.panel1.Controls.Add(this.label4);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.label2);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Location = new System.Drawing.Point(3, 3);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(778, 34);
        this.panel1.TabIndex = 32;
        // 
        // bntSearch
        // 
        this.bntSearch.Location = new System.Drawing.Point(677, 1);
        this.bntSearch.Name = "bntSearch";
        this.bntSearch.Size = new System.Drawing.Size(98, 24);
        this.bntSearch.TabIndex = 32;
        this.bntSearch.Text = "Search";
        this.bntSearch.UseVisualStyleBackColor = true;
        this.bntSearch.Click += new System.EventHandler(this.bntSearch_Click);
        // 
        // dtThroughDate
        // 
        this.dtThroughDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.dtThroughDate.BackColor = System.Drawing.Color.White;
        this.dtThroughDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.dtThroughDate.CalendarForeColor = System.Drawing.SystemColors.ControlText;
        this.dtThroughDate.CalendarMonthBackground = System.Drawing.Color.White;
        this.dtThroughDate.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
        this.dtThroughDate.CalendarTitleForeColor = System.Drawing.Color.Black;
        this.dtThroughDate.CalendarTrailingForeColor = System.Drawing.Color.Blue;
        this.dtThroughDate.CustomFormat = "";
        this.dtThroughDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dtThroughDate.Location = new System.Drawing.Point(558, 4);
        this.dtThroughDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
        this.dtThroughDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
        this.dtThroughDate.MinimumSize = new System.Drawing.Size(92, 0);
        this.dtThroughDate.Name = "dtThroughDate";
        this.dtThroughDate.RangeSelect = false;
        this.dtThroughDate.Size = new System.Drawing.Size(92, 21);
        this.dtThroughDate.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
        this.dtThroughDate.TabIndex = 31;
        this.dtThroughDate.Text = "9/5/2006";
        this.ruleValidationProvider.SetValidateRules(this.dtThroughDate, true);
        this.dtThroughDate.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
        // 
        // dtCreationDate
        // 
        this.dtCreationDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.dtCreationDate.BackColor = System.Drawing.Color.White;
        this.dtCreationDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.dtCreationDate.CalendarForeColor = System.Drawing.SystemColors.ControlText;
        this.dtCreationDate.CalendarMonthBackground = System.Drawing.Color.White;
        this.dtCreationDate.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
        this.dtCreationDate.CalendarTitleForeColor = System.Drawing.Color.Black;
        this.dtCreationDate.CalendarTrailingForeColor = System.Drawing.Color.Blue;
        this.dtCreationDate.CustomFormat = "";
        this.dtCreationDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        this.dtCreationDate.Location = new System.Drawing.Point(407, 4);
        this.dtCreationDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
        this.dtCreationDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
        this.dtCreationDate.MinimumSize = new System.Drawing.Size(92, 0);
        this.dtCreationDate.Name = "dtCreationDate";
        this.dtCreationDate.RangeSelect = false;
        this.dtCreationDate.Size = new System.Drawing.Size(92, 21);
        this.dtCreationDate.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
        this.dtCreationDate.TabIndex = 30;
        this.dtCreationDate.Text = "9/5/2006";
        this.ruleValidationProvider.SetValidateRules(this.dtCreationDate, true);
        this.dtCreationDate.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
        // 
        // cbDiscountStatus
        // 
        this.cbDiscountStatus.FormattingEnabled = true;
        this.cbDiscountStatus.Items.AddRange(new object[] {
            "All",
            "Active",
            "Inactive"});
        this.cbDiscountStatus.Location = new System.Drawing.Point(259, 4);
        this.cbDiscountStatus.Name = "cbDiscountStatus";
        this.cbDiscountStatus.Size = new System.Drawing.Size(70, 21);
        this.cbDiscountStatus.TabIndex = 5;
        this.ruleValidationProvider.SetValidateRules(this.cbDiscountStatus, true);
        // 
        // cbDiscountType
        // 
        this.cbDiscountType.FormattingEnabled = true;
        this.cbDiscountType.Items.AddRange(new object[] {
            "All",
            "Promotion",
            "Automatic Discount"});
        this.cbDiscountType.Location = new System.Drawing.Point(49, 3);
        this.cbDiscountType.Name = "cbDiscountType";
        this.cbDiscountType.Size = new System.Drawing.Size(141, 21);
        this.cbDiscountType.TabIndex = 4;
        this.ruleValidationProvider.SetValidateRules(this.cbDiscountType, true);
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(509, 7);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(43, 13);
        this.label4.TabIndex = 3;
        this.label4.Text = "through";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(354, 7);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(47, 13);
        this.label3.TabIndex = 2;
        this.label3.Text = "Created:";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(213, 7);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(40, 13);
        this.label2.TabIndex = 1;
        this.label2.Text = "Status:";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(9, 6);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(34, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Type:";
        // 
        // toolbarAddEdDel
        // 
        this.toolbarAddEdDel.AddEnabled = true;
        this.toolbarAddEdDel.AddVisible = true;
        this.toolbarAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
        this.toolbarAddEdDel.CopyEnabled = true;
        this.toolbarAddEdDel.CopyVisible = true;
        this.toolbarAddEdDel.DeleteEnabled = true;
        this.toolbarAddEdDel.DeleteVisible = true;
        this.toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
        this.toolbarAddEdDel.EditEnabled = true;
        this.toolbarAddEdDel.EditVisible = true;
        this.toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolbarAddEdDel.Location = new System.Drawing.Point(602, 40);
        this.toolbarAddEdDel.Name = "toolbarAddEdDel";
        this.toolbarAddEdDel.Size = new System.Drawing.Size(190, 25);
        this.toolbarAddEdDel.TabIndex = 29;
        this.toolbarAddEdDel.UnbindableAddEnabled = true;
        this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
        this.toolbarAddEdDel.UnbindableEditEnabled = true;
        this.toolbarAddEdDel.DeleteClick += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
        this.toolbarAddEdDel.CopyClick += new System.EventHandler(this.toolbarAddEdDel_CopyClick);
        this.toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClick);
        this.toolbarAddEdDel.AddClick += new System.EventHandler(this.toolbarAddEdDel_AddClick);
        // 
        // colID
        // 
        this.colID.DataPropertyName = "ID";
        this.colID.HeaderText = "ID";
        this.colID.Name = "colID";
        this.colID.ReadOnly = true;
        this.colID.Visible = false;
        // 
        // colName
        // 
        this.colName.DataPropertyName = "Name";
        this.colName.HeaderText = "Name";
        this.colName.Name = "colName";
        this.colName.ReadOnly = true;
        this.colName.Width = 150;
        // 
        // colType
        // 
        this.colType.DataPropertyName = "Type";
        this.colType.HeaderText = "Type";
        this.colType.Name = "colType";
        this.colType.ReadOnly = true;
        this.colType.Width = 60;
        // 
        // colCode
        // 
        this.colCode.DataPropertyName = "Code";
        this.colCode.HeaderText = "Code";
        this.colCode.Name = "colCode";
        this.colCode.ReadOnly = true;
        this.colCode.Width = 61;
        // 
        // colCreationDate
        // 
        this.colCreationDate.DataPropertyName = "CreationDate";
        dataGridViewCellStyle4.Format = "d";
        dataGridViewCellStyle4.NullValue = null;
        this.colCreationDate.DefaultCellStyle = dataGridViewCellStyle4;
        this.colCreationDate.HeaderText = "Created";
        this.colCreationDate.Name = "colCreationDate";
        this.colCreationDate.ReadOnly = true;
        this.colCreationDate.Width = 70;
        // 
        // colStatus
        // 
        this.colStatus.DataPropertyName = "Status";
        this.colStatus.HeaderText = "Active";
        this.colStatus.Name = "colStatus";
        this.colStatus.ReadOnly = true;
        this.colStatus.Width = 66;
        // 
        // colAfterTax
        // 
        this.colAfterTax.DataPropertyName = "AfterTax";
        this.colAfterTax.HeaderText = "After Tax";
        this.colAfterTax.MinimumWidth = 20;
        this.colAfterTax.Name = "colAfterTax";
        this.colAfterTax.ReadOnly = true;
        this.colAfterTax.Width = 40;
        // 
        // colAmount
        // 
        this.colAmount.DataPropertyName = "Amount";
        this.colAmount.HeaderText = "Amount";
        this.colAmount.Name = "colAmount";
        this.colAmount.ReadOnly = true;
        this.colAmount.Width = 72;
        // 
        // colApplies
        // 
        this.colApplies.DataPropertyName = "SalesRestriction";
        this.colApplies.HeaderText = "Booking Engine Availability";
        this.colApplies.Name = "colApplies";
        this.colApplies.ReadOnly = true;
        this.colApplies.Width = 70;
        // 
        // colUses
        // 
        this.colUses.DataPropertyName = "Uses";
        this.colUses.FillWeight = 70F;
        this.colUses.HeaderText = "# used";
        this.colUses.Name = "colUses";
        this.colUses.ReadOnly = true;
        this.colUses.Width = 70;
        // 
        // colRevAccount
        // 
        this.colRevAccount.DataPropertyName = "RevenueAccount";
        this.colRevAccount.HeaderText = "Revenue Account";
        this.colRevAccount.Name = "colRevAccount";
        this.colRevAccount.ReadOnly = true;
        // 
        // colRestrictions
        // 
        this.colRestrictions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.colRestrictions.DataPropertyName = "Restrictions";
        this.colRestrictions.HeaderText = "Restrictions";
        this.colRestrictions.MinimumWidth = 70;
        this.colRestrictions.Name = "colRestrictions";
        this.colRestrictions.ReadOnly = true;
        // 
        // DiscountList
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.ClientSize = new System.Drawing.Size(792, 345);
        this.Controls.Add(this.tableLayoutPanel1);
        this.MinimumSize = new System.Drawing.Size(792, 345);
        this.Name = "DiscountList";
        this.controlPositionProvider.SetPersistLayout(this, true);
        this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Vertical);
        this.Text = "Discounts & Promotions";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiscountList_FormClosing);
        ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridDiscounts)).EndInit();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion

    #region Constructors
    public DiscountList()
    {
      InitializeComponent();
      // The configuration check runs before the two special entities are read.
      Discount.CheckDiscountConfig(Session.State.Token);
      PercentID = SpecialEntities.ManualPercentDiscount.Get(Session.State.Token).Value;
      FixedID = SpecialEntities.ManualFixedDiscount.Get(Session.State.Token).Value;

      //Add buttons
      this.toolbarAddEdDel.Items[0].Text = "Copy";
      // Item 0 of the toolbar is the copy button, which is restyled to show both its image and its
      // text.
      this.toolbarAddEdDel.Items[0].Image = Images.Copy;
      this.toolbarAddEdDel.Items[0].ImageTransparentColor = Color.White;
      this.toolbarAddEdDel.Items[0].DisplayStyle =
          ToolStripItemDisplayStyle.ImageAndText;

      //For preference purposes you need to set the User and ParentForm properties.
      this.gridDiscounts.User = Session.UserSettings;
      // Grid preferences are stored under this user and the form's Name.
      this.gridDiscounts.ParentForm = this.Name;
      // Default filters are type "All" (index 0), status "Active" (index 1) and a created range
      // from January 1 to December 31 of the current year.
      this.dtCreationDate.Value = new DateTime(DateTime.Now.Year, 1, 1);
      this.dtThroughDate.Value = new DateTime(DateTime.Now.Year, 12, 31);
      this.cbDiscountType.SelectedIndex = 0;
      this.cbDiscountStatus.SelectedIndex = 1;

      // Bindings are added after the controls and defaults exist. The grid stays empty until
      // RefreshList runs, which ShowDiscountList does before showing the form.
      AddBindings();

      _manualPercentDiscount = SpecialEntities.ManualPercentDiscount.Get(Session.State.Token).Value;
      _manualFixedDiscount = SpecialEntities.ManualFixedDiscount.Get(Session.State.Token).Value;
      // Restore form control positions from the user's saved settings.
      LoadFormPositions("DiscountsListPositions", Session.UserSettings);
    }
    #endregion

    #region Properties
    
    /// <summary>
    /// Returns true only when at least one row is selected and no selected row's ID equals either
    /// manual discount ID. With no selection it returns false. The ID cell is unboxed as a Double.
    /// It drives both the Edit and Delete buttons through bindings and also guards EditDiscount.
    /// </summary>
    public Boolean CanBeDeleted
    {
      get
      {
        if (this.gridDiscounts.SelectedRows.Count > 0)
        {
          foreach (DataGridViewRow r in this.gridDiscounts.SelectedRows)
          {
            if ((Double)r.Cells[this.colID.Name].Value == this._manualPercentDiscount || (Double)r.Cells[this.colID.Name].Value == this._manualFixedDiscount)
            {
              return false;
            }
          }
          return true;
        }
        return false;
      }
    }
    #endregion
    #region Other Methods

    /// <summary>
    /// Adds control specific data bindings required for this form to function properly.
    /// </summary>
    private void AddBindings()
    {
      // Without this line, the grid would add a column for every property of the bound rows.
      this.gridDiscounts.AutoGenerateColumns = false; // the designer's columns only
      this.gridDiscounts.DataSource = this._collectionRO;
      // Edit and Delete share the CanBeDeleted rule, but Copy only needs a single selected row.
      toolbarAddEdDel.DataBindings.Add("EditEnabled", this,
          "CanBeDeleted");
      toolbarAddEdDel.DataBindings.Add("CopyEnabled", this.gridDiscounts,
          "HasSingleSelectedRow");
      toolbarAddEdDel.DataBindings.Add("DeleteEnabled", this,
          "CanBeDeleted");
      this.gridDiscounts.ContextMenuStrip =
          this.toolbarAddEdDel.DerivedContextMenuStrip;
      // The grid's property changes reach OnPropertyChanged, which refreshes the two bindings that
      // depend on the selection.
      ListenToPropertyChanged(this.gridDiscounts);
    }

    /// <summary>
    /// Refreshes property bindings.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="sender"></param>
    protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every change, whatever its sender or name, re-raises CanBeDeleted so the bound toolbar
      // buttons read it again.
      FirePropertyChanged("CanBeDeleted");
    }

    /// <summary>
    /// Handles the Close button click.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnClose_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Handles the form closing.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DiscountList_FormClosing(object sender, FormClosingEventArgs e)
    {
    }

    /// <summary>
    /// This method is called when the user clicks the Add toolbar button.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void toolbarAddEdDel_AddClick(object sender, EventArgs e)
    {
      // Wrap everything in a try/catch b/c if the user somehow put the object in bad data and it gets added,
      // it would remain in the list when binding happens and cause the save to fail/loop.
      try
      {
        // The new discount is passed to the dialog with the flag set to true, and the list reloads
        // only when the dialog returns OK.
        Discount item = Discount.New(Session.State.Token);
        //Now, we reload the list if the user saved the item
        if (DialogResult.OK == AddDiscount.ShowDialog(item, true, this))
        {
          // Moves the date range to end today, so a discount created today falls inside the range
          // when the list is reloaded.
          ReserEndDate();
          RefreshList();
        }
      }
      catch (Exception ex)
      {
        // Any failure in creating or editing the discount is logged and reported here instead of
        // escaping the click handler.
        Log.Error("Failed to add the discount", ex);
        PmsForm.ShowMessage(this, "There was a problem adding the discount, and the operation failed.");
      }
    }

    private void gridDiscounts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A RowIndex of -1 is the header row, so double-clicking a header does not open an edit.
      if (e.RowIndex >= 0)
      {
        this.EditDiscount();
      }
    }

    private void gridDiscounts_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return && this.gridDiscounts.SelectedRows.Count > 0)
      {
        // Marking the key handled stops the grid from also acting on Enter after the edit dialog
        // closes.
        e.Handled = true;
        this.EditDiscount();
      }
    }
    /// <summary>
    /// This method is called when the user clicks the Edit button.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void toolbarAddEdDel_EditClick(object sender, EventArgs e)
    {
      EditDiscount();
    }
    private void EditDiscount()
    {
      // Reuses the delete rule, so an empty selection or a manual discount row does nothing. The
      // first selected row's ID is looked up again through Discount.Get.
      if (this.CanBeDeleted)
      {
        // Start edit
        this.gridDiscounts.BeginEdit();

        // Get the discount to work with
        Discount selectedDiscount = Discount.Get((Double)this.gridDiscounts.SelectedRows[0].Cells[this.colID.Name].Value);

        // Edit the discount
        if (DialogResult.OK == AddDiscount.ShowDialog(selectedDiscount, false, this))
        {
          RefreshList();
        }

        this.gridDiscounts.ApplyEdit();
      }
    }
    /// <summary>
    /// This method is called when the user clicks the Delete button.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
    {
      // Reads the first selected row without checking it exists. The Delete button relies on the
      // CanBeDeleted binding, which requires a selection.
      string message = string.Format("Are you sure you want to delete '{0}'?",
          this.gridDiscounts.SelectedRows[0].Cells[this.colName.Name].Value);

      if (ShowDeleteConfirmation(message, "Confirm Delete") == DialogResult.Yes)
      {
        gridDiscounts.BeginEdit();

        try
        {
          Discount.DeleteDiscount((Double)gridDiscounts.SelectedRows[0].Cells[colID.Name].Value);
        }
        catch (DiscountInUseException ex)
        {
          // Only DiscountInUseException is caught here; any other exception leaves the handler.
          MessageBox.Show(this, ex.Message, "Delete Not Allowed");
        }
        //Now, we reload the list if the user saved the item
        RefreshList();

        gridDiscounts.ApplyEdit();
      }
    }

    private void toolbarAddEdDel_CopyClick(object sender, EventArgs e)
    {
      // We need to pass the original item to the Copy method,
      // so get it here

      // Start edit
      this.gridDiscounts.BeginEdit();

      // Get the discount to work with
      Discount oldDiscount = Discount.Get((Double)this.gridDiscounts.SelectedRows[0].Cells[this.colID.Name].Value);

      // Copy opens the dialog only when both the lookup and Discount.Copy return a discount.
      if (oldDiscount != null)
      {
        Discount newDiscount = Discount.Copy(oldDiscount);
        if (newDiscount != null)
        {
          if (DialogResult.OK == AddDiscount.ShowDialog(newDiscount, true, this))
          {
            ReserEndDate();
            RefreshList();
            // After the reload, the row whose ID text matches the new discount's ID is selected.
            // If the current filters leave it out, the selection stays as it was.
            foreach (DataGridViewRow row in this.gridDiscounts.Rows)
            {
              if (Convert.ToString(row.Cells[this.colID.Name].Value) == newDiscount.ID.ToString())
              {
                this.gridDiscounts.SelectSingleRow(row.Index);
                break;
              }
            }
          }
        }
      }

      this.gridDiscounts.ApplyEdit();
    }

    private void ReserEndDate()
    {
      DateTime startdate;
      // Example: today is 6/15 and the created picker shows 7/1, so it moves to 6/14. The through
      // date becomes 6/15. If the picker text cannot be parsed, the start date is left unchanged.
      if (DateTime.TryParse(dtCreationDate.Text, out startdate) && startdate > DateTime.Today)
      {
        dtCreationDate.Value = DateTime.Today.AddDays(-1);
      }
      dtThroughDate.Value = DateTime.Today;
    }
    /// <summary>
    /// This method is required for all classes derived from PmsForm.  It is called to load all the controls
    /// (and their data bindings) with data from a business object (or a collection of business objects).
    /// </summary>
    /// <param name="collection"></param>
    protected override void SetCollection(BusinessCollectionBase collection)
    {
    }

    /// <summary>
    /// Displays a new instance of this form.
    /// </summary>
    /// <param name="owner"></param>
    public static void ShowDiscountList(Control owner)
    {
      // The wait cursor covers building the form and the first load. The owner's cursor is reset
      // only after the modal dialog closes, and the using block disposes the form.
      owner.Cursor = Cursors.WaitCursor;
      using (DiscountList f = new DiscountList())
      {
        f.RefreshList();
        f.ShowDialog(owner);
      }
      owner.Cursor = Cursors.Default;
    }

    private void bntSearch_Click(object sender, EventArgs e)
    {
      RefreshList();
    }
    private void RefreshList()
    {
      DateTime pickedDate;

      ProductBaseType? selectedType = null;
      // Index 0 ("All") becomes -1 and leaves the type null. "Promotion" at index 1 becomes 0 and
      // maps to Coupon. "Automatic Discount" at index 2 becomes 1 and maps to AutoDiscount.
      switch (this.cbDiscountType.SelectedIndex - 1)
      {
        case 0:
          selectedType = ProductBaseType.Coupon;
          break;
        case 1:
          selectedType = ProductBaseType.AutoDiscount;
          break;
      }

      bool? inactiveSelected = null;
      // Likewise "Active" at index 1 becomes false (not inactive) and "Inactive" at index 2
      // becomes true. "All", or no selection, leaves it null.
      switch (this.cbDiscountStatus.SelectedIndex - 1)
      {
        case 0:
          inactiveSelected = false;
          break;
        case 1:
          inactiveSelected = true;
          break;
      }
      DateTime? start = null;
      if (DateTime.TryParse(this.dtCreationDate.Text, out pickedDate))
      {
        // Uses the start of the parsed day, e.g. 1/1 becomes 1/1 00:00:00. An
        // unparsable picker text leaves the bound null.
        start = pickedDate;
      }
      DateTime? end = null;
      if (DateTime.TryParse(this.dtThroughDate.Text, out pickedDate))
      {
        // The upper bound moves to the last second of the day, so discounts created any time on the through
        // date still fall inside the range.
        end = pickedDate.AddDays(1).AddSeconds(-1);
      }

      BeginLongGuiOperation(delegate
      {
        //Get the collection of discounts
        if (selectedType != null)
        {
          this._collectionRO = DiscountCollectionRO.Get(Session.State.Token, (ProductBaseType)selectedType, inactiveSelected, start, end);
        }
        else if (inactiveSelected != null)
        {
          this._collectionRO = DiscountCollectionRO.Get(Session.State.Token, (Boolean)inactiveSelected, start, end);
        }
        else
        {
          this._collectionRO = DiscountCollectionRO.Get(Session.State.Token, start, end);
        }

        // The two manual discounts are removed from every result, whichever query produced it.
        this._collectionRO = this._collectionRO.RemoveByID(new List<double>() { this.FixedID, this.PercentID });
      });

      //Bind the discount list grid
      this.gridDiscounts.DataSource = this._collectionRO;
    }
    #endregion

    private void gridDiscounts_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Booking Engine Availability shows "Yes" only when the value's text equals
      // SalesRestrictions.Online; every other value shows "No".
      if (e.ColumnIndex == this.colApplies.Index)
      {
        e.Value = e.Value.ToString() == SalesRestrictions.Online.ToString() ? "Yes" : "No";
      }

      if (e.ColumnIndex == colAfterTax.Index)
      {
        // After Tax stores "Y" for yes, so any other value displays as "No".
        e.Value = e.Value.ToString() == "Y" ? "Yes" : "No";
      }
    }

    public override SerializableDictionary getFormDefaults()
    {
      // The combo boxes are saved as their item text and the dates as short-date strings;
      // setFormDefaults reads these same four keys back.
      SerializableDictionary defaults = new SerializableDictionary();
      defaults["cbDiscountStatus"] = this.cbDiscountStatus.SelectedItem.ToString();
      defaults["cbDiscountType"] = this.cbDiscountType.SelectedItem.ToString();
      defaults["dtCreationDate"] = this.dtCreationDate.Value.ToShortDateString();
      defaults["dtThroughDate"] = this.dtThroughDate.Value.ToShortDateString();

      return defaults;
    }

    public override void setFormDefaults(SerializableDictionary defaults)
    {
      DateTime parsedDate;

      // Keys other than the four known ones are ignored, so a partial dictionary only changes the
      // controls it names.
      foreach (KeyValuePair<string, object> entry in defaults.Data)
      {
        string key = entry.Key;
        object value = entry.Value;
        switch (key)
        {
          case "cbDiscountStatus":
            this.cbDiscountStatus.SelectedItem = (string)value;
            break;

          case "cbDiscountType":
            this.cbDiscountType.SelectedItem = (string)value;
            break;

          case "dtCreationDate":
            // A date that cannot be parsed leaves the picker's current value in place.
            if (DateTime.TryParse((string)value, out parsedDate))
              this.dtCreationDate.Value = parsedDate;
            break;

          case "dtThroughDate":
            if (DateTime.TryParse((string)value, out parsedDate))
              this.dtThroughDate.Value = parsedDate;
            break;
        }
      }
    }
  }
}
