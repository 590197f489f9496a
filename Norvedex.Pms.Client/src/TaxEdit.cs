/*
 * Runs a modal dialog for adding or editing a Tax: its name, its default amount (a percentage, or
 * a fixed amount with a calculation type) and a grid of its dated rate adjustments. The static
 * ShowTaxAdd and ShowTaxEdit methods put the tax's parent collection into edit mode.
 * ShowTaxEditForm then shows the dialog and applies or cancels that edit depending on the result.
 * OnLoad calls AddBindings, which fills the controls from the tax once and collapses the
 * adjustments area when there are no rates. Each adjustment accepted in TaxAdjustmentEdit is
 * recorded in datePairs. btnOK_Click validates the input, writes the base values back and saves
 * when anything changed.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Entities;
using Norvedex.Pms.UI.Win;

#endregion

namespace Norvedex.Pms.Client
{
    public class TaxEdit : PmsForm
    {
        /// <summary>
        /// Lower bound for the remembered height of the adjustments area. It is also the
        /// adjustments group's starting height in the designer.
        /// </summary>
        private const int tblMinSize = 273;
        #region Control Fields

        private System.ComponentModel.IContainer components;
        private XButton btnCancel;
        private XButton btnOK;
        private XRadioGroupBox grpAmount;
        private XTableLayoutPanel tblAmount;
        private XTableLayoutPanel tblName;
        private XLabel lblName;
        private XTextBox txtName;
        private XRadioButton rbPercent;
        private XRadioButton rbFixed;
        private XTextBox txtPercent;
        private XTextBox txtFixed;
        private Norvedex.Common.UI.Win.XLabel lblPerc;
        private XTableLayoutPanel tblControls;
        private XTableLayoutPanel tblTaxes;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTaxID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmountType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCalculation;
        private XContextMenuStrip menuContext;
        private System.Windows.Forms.ToolStripMenuItem btnMenuAdd;
        private System.Windows.Forms.ToolStripMenuItem btnMenuEdit;
        private System.Windows.Forms.ToolStripMenuItem btnMenuDelete;
        private AddEditDeletePanel toolbarAddEdDel;
        private System.Windows.Forms.LinkLabel lnkShowTaxAdjustments;
        private XRadioGroupBox grpTaxAdjustments;
        #endregion

        /// <summary>
        /// Lists the TaxCalculation values. It is enabled only while rbFixed is checked, through a
        /// binding added in AddBindings.
        /// </summary>
        private Norvedex.Common.UI.Win.XComboBox ddlFixedType;

        #region Fields

        /// <summary>
        /// The tax being edited. It must be set through SelectedTax before the form loads, because
        /// AddBindings reads it without a null check.
        /// </summary>
        private Tax _tax;
        private bool _alreadyBound;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridTaxRates;
        /// <summary>
        /// Height added to or removed from the form and its minimum size when MakeGridVisible shows
        /// or hides the adjustments area.
        /// </summary>
        private int _grpTaxAdjustmentsHeight;
        /// <summary>
        /// Collects the pair returned by each accepted adjustment dialog, plus a (null, null) pair
        /// when the default amount changed. ShowTaxEditForm hands it to the caller only on OK.
        /// </summary>
        private DatePairList datePairs;
        /// <summary>
        /// Last known grid width, which gridTaxRates_SizeChanged uses to work out how much the grid
        /// grew or shrank. It stays zero until AddBindings records it.
        /// </summary>
        private int m_GridTaxRatesWidth;

        #endregion

        #region Properties

        /// <summary>
        /// The setter only stores the reference and does not rebind the controls. Because
        /// AddBindings runs its setup once, a tax assigned after the form has loaded is not shown
        /// in the name and amount controls.
        /// </summary>
        public Tax SelectedTax
        {
            get { return _tax; }
            set
            {
                if (_tax != value)
                    _tax = value;
            }
        }
        private TaxRateInformation SelectedTaxRate
        {
            get
            {
                // MultiSelect is off, so there is at most one selected row. An empty grid gives
                // null, and delete and edit then act on nothing or open the adjustment form with
                // no rate.
                if (gridTaxRates.SelectedRows.Count > 0)
                {
                    // The as cast gives null when the row's bound item is not a
                    // TaxRateInformation.
                    return gridTaxRates.SelectedRows[0].DataBoundItem as TaxRateInformation;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region Constructor(s)

        public TaxEdit()
        {
            InitializeComponent();

            // The designer sets the grid's User to null, so the real settings are assigned here,
            // after InitializeComponent.
            this.gridTaxRates.User = Session.UserSettings;
            this.gridTaxRates.ParentForm = this.Name;
            datePairs = new DatePairList();

            LoadFormPositions("TaxEditPositions", Session.UserSettings);
        }

        #endregion

        #region Windows Forms Designer Generated Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpAmount = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblAmount = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbPercent = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtPercent = new Norvedex.Common.UI.Win.XTextBox();
            this.lblPerc = new Norvedex.Common.UI.Win.XLabel();
            this.rbFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlFixedType = new Norvedex.Common.UI.Win.XComboBox();
            this.tblName = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.txtName = new Norvedex.Common.UI.Win.XTextBox();
            this.lblName = new Norvedex.Common.UI.Win.XLabel();
            this.gridTaxRates = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colTaxID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmountType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCalculation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuContext = new Norvedex.Common.UI.Win.XContextMenuStrip();
            this.btnMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            tblControls = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            toolbarAddEdDel = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.lnkShowTaxAdjustments = new System.Windows.Forms.LinkLabel();
            tblTaxes = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpTaxAdjustments = new Norvedex.Common.UI.Win.XRadioGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpAmount.SuspendLayout();
            this.tblAmount.SuspendLayout();
            this.tblName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxRates)).BeginInit();
            this.menuContext.SuspendLayout();
            tblControls.SuspendLayout();
            tblTaxes.SuspendLayout();
            this.grpTaxAdjustments.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(393, 421);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(312, 421);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpAmount
            // 
            this.grpAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAmount.Columns = 1;
            this.grpAmount.Controls.Add(this.tblAmount);
            this.grpAmount.Location = new System.Drawing.Point(6, 42);
            this.grpAmount.Name = "grpAmount";
            this.grpAmount.SelectedIndex = -1;
            this.grpAmount.SelectedValue = null;
            this.grpAmount.Size = new System.Drawing.Size(465, 92);
            this.grpAmount.TabIndex = 2;
            this.grpAmount.TabStop = false;
            this.grpAmount.Text = "Default Tax Amount";
            // 
            // tblAmount
            // 
            this.tblAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblAmount.AutoSize = true;
            this.tblAmount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblAmount.ColumnCount = 3;
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAmount.Controls.Add(this.rbPercent, 0, 0);
            this.tblAmount.Controls.Add(this.txtPercent, 1, 0);
            this.tblAmount.Controls.Add(this.lblPerc, 2, 0);
            this.tblAmount.Controls.Add(this.rbFixed, 0, 1);
            this.tblAmount.Controls.Add(this.txtFixed, 1, 1);
            this.tblAmount.Controls.Add(this.ddlFixedType, 2, 1);
            this.tblAmount.Location = new System.Drawing.Point(5, 19);
            this.tblAmount.Name = "tblAmount";
            this.tblAmount.RowCount = 2;
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblAmount.Size = new System.Drawing.Size(388, 53);
            this.tblAmount.TabIndex = 0;
            // 
            // rbPercent
            // 
            this.rbPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbPercent.AutoSize = true;
            this.rbPercent.Checked = true;
            this.rbPercent.Location = new System.Drawing.Point(3, 4);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new System.Drawing.Size(65, 17);
            this.rbPercent.TabIndex = 0;
            this.rbPercent.TabStop = true;
            this.rbPercent.Text = "Percent:";
            this.rbPercent.UseVisualStyleBackColor = true;
            // 
            // txtPercent
            // 
            this.txtPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPercent.Location = new System.Drawing.Point(100, 3);
            this.txtPercent.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtPercent.MaxLength = 10;
            this.txtPercent.Name = "txtPercent";
            this.txtPercent.Size = new System.Drawing.Size(97, 20);
            this.txtPercent.TabIndex = 2;
            this.ruleValidationProvider.SetValidateRules(this.txtPercent, true);
            // 
            // lblPerc
            // 
            this.lblPerc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPerc.AutoSize = true;
            this.lblPerc.Location = new System.Drawing.Point(200, 6);
            this.lblPerc.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPerc.Name = "lblPerc";
            this.lblPerc.Size = new System.Drawing.Size(15, 13);
            this.lblPerc.TabIndex = 4;
            this.lblPerc.Text = "%";
            this.lblPerc.UseMnemonic = false;
            this.lblPerc.UseTransparentPainting = false;
            // 
            // rbFixed
            // 
            this.rbFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFixed.AutoSize = true;
            this.rbFixed.Location = new System.Drawing.Point(3, 31);
            this.rbFixed.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(97, 17);
            this.rbFixed.TabIndex = 1;
            this.rbFixed.TabStop = true;
            this.rbFixed.Text = "Fixed Amount: $";
            this.rbFixed.UseVisualStyleBackColor = true;
            // 
            // txtFixed
            // 
            this.txtFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFixed.Location = new System.Drawing.Point(100, 29);
            this.txtFixed.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtFixed.MaxLength = 10;
            this.txtFixed.Name = "txtFixed";
            this.txtFixed.Size = new System.Drawing.Size(97, 20);
            this.txtFixed.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.txtFixed, true);
            // 
            // ddlFixedType
            // 
            this.ddlFixedType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ddlFixedType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlFixedType.FormattingEnabled = true;
            this.ddlFixedType.Location = new System.Drawing.Point(203, 29);
            this.ddlFixedType.Name = "ddlFixedType";
            this.ddlFixedType.Size = new System.Drawing.Size(182, 21);
            this.ddlFixedType.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.ddlFixedType, true);
            // 
            // tblName
            // 
            this.tblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblName.ColumnCount = 2;
            this.tblName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblName.Controls.Add(this.txtName, 1, 0);
            this.tblName.Controls.Add(this.lblName, 0, 0);
            this.tblName.Location = new System.Drawing.Point(8, 10);
            this.tblName.Name = "tblName";
            this.tblName.RowCount = 1;
            this.tblName.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblName.Size = new System.Drawing.Size(463, 26);
            this.tblName.TabIndex = 3;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(62, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(398, 20);
            this.txtName.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtName, true);
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(0, 6);
            this.lblName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(56, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Tax Name";
            this.lblName.UseMnemonic = false;
            this.lblName.UseTransparentPainting = false;
            // 
            // gridTaxRates
            // 
            this.gridTaxRates.AllowUserToAddRows = false;
            this.gridTaxRates.AllowUserToDeleteRows = false;
            this.gridTaxRates.AllowUserToOrderColumns = true;
            this.gridTaxRates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridTaxRates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridTaxRates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))))));
            this.gridTaxRates.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTaxRates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTaxRates.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridTaxRates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTaxRates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTaxID,
            this.colStartDate,
            this.colStopDate,
            this.colAmountType,
            this.colAmount,
            this.colCalculation});
            this.gridTaxRates.ContextMenuStrip = this.menuContext;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTaxRates.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridTaxRates.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridTaxRates.Location = new System.Drawing.Point(3, 23);
            this.gridTaxRates.MinimumSize = new System.Drawing.Size(444, 224);
            this.gridTaxRates.MultiSelect = false;
            this.gridTaxRates.Name = "gridTaxRates";
            this.controlPositionProvider.SetPersistLayout(this.gridTaxRates, true);
            this.gridTaxRates.ReadOnly = true;
            this.gridTaxRates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridTaxRates.RowHeadersVisible = false;
            this.gridTaxRates.RowTemplate.Height = 17;
            this.gridTaxRates.SaveColumnFormatData = true;
            this.gridTaxRates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridTaxRates.ShowCellErrors = false;
            this.gridTaxRates.ShowCellToolTips = false;
            this.gridTaxRates.ShowEditingIcon = false;
            this.gridTaxRates.ShowRowErrors = false;
            this.gridTaxRates.Size = new System.Drawing.Size(444, 224);
            this.gridTaxRates.TabIndex = 34;
            this.gridTaxRates.User = null;
            this.gridTaxRates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTaxRates_CellDoubleClick);
            this.gridTaxRates.SizeChanged += new System.EventHandler(this.gridTaxRates_SizeChanged);
            this.gridTaxRates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridTaxRates_KeyDown);
            // 
            // colTaxID
            // 
            this.colTaxID.DataPropertyName = "ID";
            this.colTaxID.HeaderText = "ID";
            this.colTaxID.Name = "colTaxID";
            this.colTaxID.ReadOnly = true;
            this.colTaxID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colTaxID.Visible = false;
            // 
            // colStartDate
            // 
            this.colStartDate.DataPropertyName = "StartDate";
            this.colStartDate.HeaderText = "Start";
            this.colStartDate.Name = "colStartDate";
            this.colStartDate.ReadOnly = true;
            this.colStartDate.Width = 75;
            // 
            // colStopDate
            // 
            this.colStopDate.DataPropertyName = "EndDate";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.colStopDate.DefaultCellStyle = dataGridViewCellStyle4;
            this.colStopDate.HeaderText = "Through";
            this.colStopDate.Name = "colStopDate";
            this.colStopDate.ReadOnly = true;
            this.colStopDate.Width = 75;
            // 
            // colAmountType
            // 
            this.colAmountType.DataPropertyName = "AmountTypeReadable";
            this.colAmountType.HeaderText = "Type";
            this.colAmountType.Name = "colAmountType";
            this.colAmountType.ReadOnly = true;
            this.colAmountType.Width = 111;
            // 
            // colAmount
            // 
            this.colAmount.DataPropertyName = "AmountReadable";
            this.colAmount.HeaderText = "Amount";
            this.colAmount.Name = "colAmount";
            this.colAmount.ReadOnly = true;
            this.colAmount.Width = 90;
            // 
            // colCalculation
            // 
            this.colCalculation.DataPropertyName = "CalculationReadable";
            this.colCalculation.HeaderText = "Calculation";
            this.colCalculation.Name = "colCalculation";
            this.colCalculation.ReadOnly = true;
            this.colCalculation.Width = 86;
            // 
            // menuContext
            // 
            this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuAdd,
            this.btnMenuEdit,
            this.btnMenuDelete});
            this.menuContext.Name = "menuContext";
            this.menuContext.Size = new System.Drawing.Size(169, 70);
            // 
            // btnMenuAdd
            // 
            this.btnMenuAdd.Image = global::Norvedex.Pms.Client.Images.Add;
            this.btnMenuAdd.Name = "btnMenuAdd";
            this.btnMenuAdd.Size = new System.Drawing.Size(168, 22);
            this.btnMenuAdd.Text = "&Add Tax Dates";
            this.btnMenuAdd.Click += new System.EventHandler(this.toolbarAddEdDel_AddClicked);
            // 
            // btnMenuEdit
            // 
            this.btnMenuEdit.Image = global::Norvedex.Pms.Client.Images.Edit;
            this.btnMenuEdit.Name = "btnMenuEdit";
            this.btnMenuEdit.Size = new System.Drawing.Size(168, 22);
            this.btnMenuEdit.Text = "&Edit Tax Dates";
            this.btnMenuEdit.Click += new System.EventHandler(this.toolbarAddEdDel_EditClicked);
            // 
            // btnMenuDelete
            // 
            this.btnMenuDelete.Image = global::Norvedex.Pms.Client.Images.Delete;
            this.btnMenuDelete.Name = "btnMenuDelete";
            this.btnMenuDelete.Size = new System.Drawing.Size(168, 22);
            this.btnMenuDelete.Text = "&Delete Tax Dates";
            this.btnMenuDelete.Click += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
            // 
            // tblControls
            // 
            tblControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))))));
            tblControls.ColumnCount = 2;
            tblControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            tblControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            tblControls.Controls.Add(toolbarAddEdDel, 1, 0);
            tblControls.Location = new System.Drawing.Point(0, 0);
            tblControls.Margin = new System.Windows.Forms.Padding(0);
            tblControls.Name = "tblControls";
            tblControls.RowCount = 1;
            tblControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblControls.Size = new System.Drawing.Size(450, 20);
            tblControls.TabIndex = 2;
            // 
            // toolbarAddEdDel
            // 
            toolbarAddEdDel.AddEnabled = true;
            toolbarAddEdDel.AddVisible = true;
            toolbarAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
            toolbarAddEdDel.DeleteEnabled = true;
            toolbarAddEdDel.DeleteVisible = true;
            toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
            toolbarAddEdDel.EditEnabled = true;
            toolbarAddEdDel.EditVisible = true;
            toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolbarAddEdDel.Location = new System.Drawing.Point(298, 0);
            toolbarAddEdDel.Name = "toolbarAddEdDel";
            toolbarAddEdDel.Size = new System.Drawing.Size(152, 25);
            toolbarAddEdDel.TabIndex = 33;
            toolbarAddEdDel.UnbindableAddEnabled = true;
            toolbarAddEdDel.UnbindableDeleteEnabled = true;
            toolbarAddEdDel.UnbindableEditEnabled = true;
            toolbarAddEdDel.DeleteClick += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
            toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClicked);
            toolbarAddEdDel.AddClick += new System.EventHandler(this.toolbarAddEdDel_AddClicked);
            // 
            // lnkShowTaxAdjustments
            // 
            this.lnkShowTaxAdjustments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkShowTaxAdjustments.AutoSize = true;
            this.lnkShowTaxAdjustments.Location = new System.Drawing.Point(11, 426);
            this.lnkShowTaxAdjustments.Margin = new System.Windows.Forms.Padding(5, 5, 3, 0);
            this.lnkShowTaxAdjustments.Name = "lnkShowTaxAdjustments";
            this.lnkShowTaxAdjustments.Size = new System.Drawing.Size(102, 13);
            this.lnkShowTaxAdjustments.TabIndex = 34;
            this.lnkShowTaxAdjustments.TabStop = true;
            this.lnkShowTaxAdjustments.Text = "Add tax adjustments";
            this.lnkShowTaxAdjustments.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkShowTaxAdjustments_LinkClicked);
            // 
            // tblTaxes
            // 
            tblTaxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))))));
            tblTaxes.ColumnCount = 1;
            tblTaxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblTaxes.Controls.Add(tblControls, 0, 0);
            tblTaxes.Controls.Add(this.gridTaxRates, 0, 1);
            tblTaxes.Location = new System.Drawing.Point(8, 16);
            tblTaxes.Margin = new System.Windows.Forms.Padding(0);
            tblTaxes.MinimumSize = new System.Drawing.Size(450, 250);
            tblTaxes.Name = "tblTaxes";
            tblTaxes.RowCount = 2;
            tblTaxes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblTaxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblTaxes.Size = new System.Drawing.Size(450, 250);
            tblTaxes.TabIndex = 2;
            // 
            // grpTaxAdjustments
            // 
            this.grpTaxAdjustments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTaxAdjustments.Columns = 1;
            this.grpTaxAdjustments.Controls.Add(tblTaxes);
            this.grpTaxAdjustments.Location = new System.Drawing.Point(6, 140);
            this.grpTaxAdjustments.Name = "grpTaxAdjustments";
            this.grpTaxAdjustments.SelectedIndex = -1;
            this.grpTaxAdjustments.SelectedValue = null;
            this.grpTaxAdjustments.Size = new System.Drawing.Size(465, tblMinSize);
            this.grpTaxAdjustments.TabIndex = 3;
            this.grpTaxAdjustments.TabStop = false;
            this.grpTaxAdjustments.Text = "Tax Adjustments";
            // 
            // TaxEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 452);
            this.Controls.Add(this.grpTaxAdjustments);
            this.Controls.Add(this.tblName);
            this.Controls.Add(this.grpAmount);
            this.Controls.Add(this.lnkShowTaxAdjustments);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximumSize = new System.Drawing.Size(488, 479);
            this.MinimumSize = new System.Drawing.Size(488, 479);
            this.Name = "TaxEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.DataEntry);
            this.Text = "Add/Edit Tax";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaxEdit_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpAmount.ResumeLayout(false);
            this.grpAmount.PerformLayout();
            this.tblAmount.ResumeLayout(false);
            this.tblAmount.PerformLayout();
            this.tblName.ResumeLayout(false);
            this.tblName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTaxRates)).EndInit();
            this.menuContext.ResumeLayout(false);
            tblControls.ResumeLayout(false);
            tblControls.PerformLayout();
            tblTaxes.ResumeLayout(false);
            this.grpTaxAdjustments.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the tax into the controls, wires up the enabled-state bindings and decides
        /// whether the adjustments area starts shown.
        /// </summary>
        private void AddBindings()
        {
            // Binding runs only once per form even if OnLoad runs again. Without this flag,
            // txtName would get a second Name binding and the Enabled bindings would be added
            // twice, which throws.
            if (!_alreadyBound)
            {
                // This width is the starting point for the column resizing in
                // gridTaxRates_SizeChanged.
                m_GridTaxRatesWidth = gridTaxRates.Width;
                _alreadyBound = true;
                DefaultBind(txtName, _tax, "Name");

                decimal baseAmount = _tax.BaseAmount;
                AmountType baseAmountType = _tax.BaseAmountType;
                TaxCalculation baseCalculation = _tax.BaseCalculation;

                SetDataSourceForGrid();

                // The remembered height of the adjustments area is never below tblMinSize.
                // MakeGridVisible grows or shrinks the form by this amount when the grid is shown
                // or hidden.
                _grpTaxAdjustmentsHeight = tblTaxes.Height;
                if (_grpTaxAdjustmentsHeight < tblMinSize)
                {
                    _grpTaxAdjustmentsHeight = tblMinSize;
                }

                // Setup the amount stuff

                rbFixed.Tag = AmountType.FixedAdjust;
                rbPercent.Tag = AmountType.PercentageAdjust;

                // Each item shows its Value member and reports its Key member as SelectedValue.
                // The SelectedValue assignments below and the cast in GetAmountType expect that
                // key to be a TaxCalculation.
                ddlFixedType.DisplayMember = "Value";
                ddlFixedType.ValueMember = "Key";
                ddlFixedType.DataSource = NameAttribute.GetValues(typeof(TaxCalculation));

                ddlFixedType.SelectedItem = baseCalculation;
                ddlFixedType.SelectedValue = baseCalculation;

                // This first check happens before the Enabled bindings exist, so it only sets
                // which radio button is on.
                if (baseAmountType == AmountType.PercentageAdjust)
                {
                    rbPercent.Checked = true;
                }
                else
                {
                    rbFixed.Checked = true;
                }
                // Set status of controls based on selection...
                txtPercent.DataBindings.Add("Enabled", rbPercent, "Checked");
                // The fixed amount box and the calculation list both follow rbFixed, so choosing
                // Percent disables both of them.
                txtFixed.DataBindings.Add("Enabled", rbFixed, "Checked");
                ddlFixedType.DataBindings.Add("Enabled", rbFixed, "Checked");

                // The radio buttons are checked again here after the Enabled bindings are added,
                // so the boxes pick up the right enabled state from the start.
                switch (baseAmountType)
                {
                    case AmountType.PercentageAdjust:
                        rbPercent.Checked = true;
                        // The stored fraction is shown as a percent with four decimals, so 0.075
                        // is displayed as 7.5000. The sign is dropped in the text box.
                        txtPercent.Text = (Math.Abs(baseAmount) * 100).ToString("F4");
                        break;

                    case AmountType.FixedAdjust:
                        rbFixed.Checked = true;
                        // The fixed amount is shown with two decimals and without its sign, so
                        // -12.5 displays as 12.50.
                        txtFixed.Text = Math.Abs(baseAmount).ToString("F2");
                        ddlFixedType.SelectedItem = baseCalculation;
                        ddlFixedType.SelectedValue = baseCalculation;
                        break;
                }
            }

            tblTaxes.Visible = true;

            // handle empty tax rate collection here...
            if (_tax.RateCount > 0)
            {
                // When the tax has rates, the link is hidden and the adjustments area stays at its
                // designer height.
                this.lnkShowTaxAdjustments.Visible = false;
            }
            else
            {
                // A tax with no rates starts with the adjustments area hidden and the link shown.
                // MakeGridVisible returns early unless tblTaxes.Visible differs from the requested
                // state, and tblTaxes was just made visible so that this call goes through.
                MakeGridVisible(false);
            }
        }

        private void TaxEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing with the window's close box also counts as Cancel, so pending changes are
            // dropped the same way as with the Cancel button.
            if (this.DialogResult == DialogResult.Cancel)
            {
                Cancel(_tax);
            }
        }

        /// <summary>
        /// btnCancel's DialogResult is Cancel, so the form also closes with Cancel and
        /// TaxEdit_FormClosing then calls Cancel again for the same tax.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel(_tax);
        }

        /// <summary>
        /// btnOK has no DialogResult set in the designer, so the form closes only when this handler
        /// sets DialogResult to OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal amount;
            AmountType amountType;
            TaxCalculation taxCalc;
            string error;

            // Amount errors come first and name errors are appended. A bad percentage together
            // with a blank name shows both messages in one string.
            GetAmountType(out amount, out amountType, out taxCalc, out error);

            string taxName = txtName.Text;
            if (String.IsNullOrEmpty(taxName))
            {
                error += "Tax Name can not be blank.";
            }
            else if (taxName != _tax.Name && Tax.Get(taxName) != null)
            {
                error += "Tax name is not unique.";
            }

            if (!String.IsNullOrEmpty(error))
            {
                this.ShowFormValidationError(error);
                // Resetting the result keeps the dialog open so the user can correct the input.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                // Saving happens only when something differs from the stored tax or at least one
                // adjustment was added through the dialog. A dialog closed with OK and no changes
                // skips Save but still returns OK.
                if (_tax.BaseAmount != amount ||
                    (_tax.BaseAmountType != amountType) ||
                    (_tax.BaseCalculation != taxCalc) ||
                    (_tax.Name != taxName) ||
                    (datePairs.Count != 0))
                {
                    // The name is written from the text box even if it was the only change.
                    _tax.Name = txtName.Text;

                    if (_tax.BaseAmount != amount ||
                        (_tax.BaseAmountType != amountType) ||
                        (_tax.BaseCalculation != taxCalc))
                    {
                        // A change to the default amount, type or calculation is recorded as a
                        // date pair with no start or end, so the caller gets it in the returned
                        // list alongside the dated adjustments.
                        datePairs.Add(null, null);
                    }
                    // The base values are compared above and only assigned here, after that
                    // comparison, so the test sees the values as they were before the edit.
                    _tax.BaseAmount = amount;
                    _tax.BaseAmountType = amountType;
                    _tax.BaseCalculation = taxCalc;


                    // Save runs only inside this branch. An OK with nothing changed returns
                    // without saving.
                    Save(_tax);
                }

                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Reads the amount controls and returns the amount, its type, its calculation and an error
        /// message, which is empty when the input parsed. A percentage is returned as a fraction,
        /// and its calculation is always Once.
        /// </summary>
        private void GetAmountType(out decimal amount, out AmountType amountType, out TaxCalculation calculation, out string error)
        {
            amount = 0;
            error = "";
            TaxCalculation calc = TaxCalculation.Once;
            calculation = calc;

            // The selected value of the group box is assumed to be an AmountType, and the radio
            // buttons carry that value in their Tag set in AddBindings. A null selection would
            // throw on this cast.
            amountType = (AmountType)this.grpAmount.SelectedValue;
            // For any other AmountType the results stay at amount 0, calculation Once and no
            // error.
            switch (amountType)
            {
                case AmountType.PercentageAdjust:
                    if (!decimal.TryParse(txtPercent.Text, out amount))
                    {
                        error = "The percentage entered is invalid. ";
                    }
                    else
                    {
                        // calc is still Once here, so percentage taxes never take their
                        // calculation from ddlFixedType.
                        calculation = calc;
                    }

                    // The percent box holds a value like 7.5 and the tax stores it as a fraction,
                    // so 7.5 becomes 0.075. The division also runs when parsing fails, but amount
                    // is then zero and error is set.
                    amount /= 100;
                    break;

                case AmountType.FixedAdjust:
                    if (!decimal.TryParse(txtFixed.Text, out amount))
                    {
                        error = "The amount entered is invalid. ";
                    }
                    else
                    {
                        // This relies on the combo's Key values being TaxCalculation, as set up in
                        // AddBindings.
                        calculation = (TaxCalculation)ddlFixedType.SelectedValue;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the tax add.
        /// </summary>
        public static DialogResult ShowTaxAdd(TaxCollection taxes, Control owner)
        {
            // The whole collection enters edit mode before a new tax is added to it. The result of
            // the dialog does not end that edit here.
            taxes.BeginEdit();
            DatePairList dates;
            Tax tax = taxes.AddNew(Session.State.Token);
            // The dates from the form are dropped, so callers that add a tax get only the dialog
            // result.
            return ShowTaxEditForm(tax, true, owner, out dates);
        }

        /// <summary>
        /// Shows the tax edit.
        /// </summary>
        /// <param name="tax">The tax.</param>
        public static DialogResult ShowTaxEdit(Tax tax, Control owner, out DatePairList dates)
        {
            // BeginEdit is called only when there is a parent. ShowTaxEditForm applies or cancels
            // the edit under the same condition, so the two calls stay paired.
            if (tax.Parent != null)
            {
                tax.Parent.BeginEdit();
            }
            return ShowTaxEditForm(tax, false, owner, out dates);
        }

        /// <summary>
        /// Shows the tax edit form.
        /// </summary>
        /// <param name="tax">The tax.</param>
        private static DialogResult ShowTaxEditForm(Tax tax, bool isAdd, Control owner, out DatePairList dates)
        {
            // Abort is always replaced by the result of ShowDialog.
            DialogResult result = DialogResult.Abort;
            // Only a tax that belongs to a parent collection has its edit applied or cancelled
            // here, and only then are the collected date pairs returned.
            bool editTax = (tax.Parent != null);

            // The owner shows a wait cursor while the form is built and while it is open, and it
            // is reset to the default after the form is disposed.
            owner.Cursor = Cursors.WaitCursor;
            dates = null;
            using (TaxEdit taxEd = new TaxEdit())
            {
                // The tax has to be assigned before ShowDialog, because OnLoad calls AddBindings,
                // which reads it.
                taxEd.SelectedTax = tax;
                taxEd.Text = PmsForm.GenerateFormTitle(isAdd, Messages.Tax, tax.Name);

                result = taxEd.ShowDialog(owner);

                // The dates are set only when the result is OK and the tax has a parent. In every
                // other case they stay null.
                if (result == DialogResult.OK)
                {
                    if (editTax)
                    {
                        tax.Parent.ApplyEdit();
                        // The list is read before the using block disposes the form.
                        dates = taxEd.datePairs;
                    }
                }
                else
                {
                    if (editTax) tax.Parent.CancelEdit();
                }
            }

            owner.Cursor = Cursors.Default;

            return result;
        }

        /// <see cref="Form.OnLoad"/>
        protected override void OnLoad(EventArgs e)
        {
            // Bindings are added before base.OnLoad raises the Load event, so any Load handlers
            // see the controls already filled.
            this.AddBindings();
            base.OnLoad(e);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// A null rate is passed by the Add handlers, and the selected rate by the edit paths. The
        /// result of the adjustment dialog is passed back to the caller.
        /// </summary>
        private DialogResult ShowTaxAdjustmentForm(TaxRateInformation rate)
        {
            DatePair pair = null;
            DialogResult res = TaxAdjustmentEdit.ShowTaxAdjustmentEdit(_tax, rate, this, out pair);
            if (res == DialogResult.OK)
            {
                // New adjustments are recorded so that btnOK_Click saves even when the default
                // amount is unchanged. Afterwards the grid and amount fields are reloaded from the
                // tax.
                if (datePairs == null) datePairs = new DatePairList();
                datePairs.Add(pair);

                this.SetDataSourceForGrid();
                // SetFields rewrites the amount boxes from the tax's stored base values. Any
                // amount typed but not yet confirmed with OK is replaced by the stored one.
                this.SetFields(_tax.BaseAmount, _tax.BaseAmountType, _tax.BaseCalculation);
            }
            return res;
        }


        #endregion

        #region Event Handlers

        private void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
        {
            // The rate is removed from the tax at once, without a confirmation prompt. Nothing is
            // added to datePairs, so btnOK_Click's change test does not count a deletion.
            if (SelectedTaxRate != null)
            {
                _tax.DeleteTaxRate(SelectedTaxRate);
                SetDataSourceForGrid();
            }
        }

        private void toolbarAddEdDel_AddClicked(object sender, EventArgs e)
        {
            ShowTaxAdjustmentForm(null);
        }

        private void gridTaxRates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the column header, so double-clicking a header opens nothing.
            if (e.RowIndex >= 0)
            {
                this.ShowTaxAdjustmentForm(this.SelectedTaxRate);
            }
        }

        private void gridTaxRates_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && (gridTaxRates.SelectedRows.Count > 0))
            {
                // Marking the key handled keeps Enter from going on to the grid's default handling
                // once the dialog has been opened.
                e.Handled = true;
                this.ShowTaxAdjustmentForm(this.SelectedTaxRate);
            }
        }

        private void toolbarAddEdDel_EditClicked(object sender, EventArgs e)
        {
            ShowTaxAdjustmentForm(this.SelectedTaxRate);
        }

        /// <summary>
        /// Rebinds the grid to the tax's current rate list after any change to it.
        /// </summary>
        private void SetDataSourceForGrid()
        {
            gridTaxRates.DataSource = _tax.TaxRates;
            // The currency manager is fetched and not used further.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[gridTaxRates.DataSource];
            // The ID column is hidden again after each rebind.
            this.gridTaxRates.Columns[0].Visible = false;
            this.gridTaxRates.Refresh();
        }

        private void cbShowGrid_CheckedChanged(object sender, EventArgs e)
        {
            MakeGridVisible(true);
        }

        private void MakeGridVisible(bool IsVisible)
        {
            // tblTaxes sits inside grpTaxAdjustments, and WinForms reports a child as not visible
            // while its parent is hidden. Hiding the group is therefore what makes this test see
            // the area as hidden.
            if (tblTaxes.Visible == IsVisible)
            {
                return;
            }

            // The current group height is saved while the area is still shown so that showing it
            // again restores the same size.
            if (tblTaxes.Visible)
            {
                _grpTaxAdjustmentsHeight = grpTaxAdjustments.Height;
            }

            grpTaxAdjustments.Visible = IsVisible;

            // Without the adjustments area, the amount group is simply the tax amount rather than
            // a default.
            this.grpAmount.Text = IsVisible ? "Default Tax Amount" : "Tax Amount";

            // With the designer sizes, hiding the area takes 273 off the minimum height of 479,
            // giving 206, and shrinks the form by the same amount. Showing it adds the 273 back.
            int diffHeight;
            if (IsVisible)
                diffHeight = _grpTaxAdjustmentsHeight;
            else
                diffHeight = -_grpTaxAdjustmentsHeight;

            lnkShowTaxAdjustments.Visible = !IsVisible;

            // first, modify min height
            // Resizing the bottom
            Size minSize = MinimumSize;

            // Only the height changes. The width is kept from the current minimum size.
            Size newSize = new Size(minSize.Width, this.MinimumSize.Height + diffHeight);

            // When shrinking, the minimum size is lowered before the height. When growing, the
            // height is raised before the minimum size. Either way the form never has to be
            // smaller than its current minimum at any step.
            if (diffHeight < 0)
            {
                this.MinimumSize = newSize;
                this.Height += diffHeight;
            }
            else
            {
                this.Height += diffHeight;
                this.MinimumSize = newSize;
            }

            // The grid is rebound after the area is shown or hidden.
            SetDataSourceForGrid();
        }

        /// <summary>
        /// Sets the amount type fields.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="type">The type.</param>
        /// <param name="calculation">The calculation.</param>
        private void SetFields(decimal amount, AmountType type, TaxCalculation calculation)
        {
            // The group's selection is set first, and the matching radio button is then checked
            // explicitly. Only the fixed case applies the calculation.
            this.grpAmount.SelectedValue = type;
            switch (type)
            {
                case AmountType.PercentageAdjust:
                    rbPercent.Checked = true;
                    // Unlike AddBindings, this keeps the sign and uses default formatting.
                    txtPercent.Text = (amount * 100).ToString();
                    break;
                case AmountType.FixedAdjust:
                    rbFixed.Checked = true;
                    txtFixed.Text = amount.ToString();
                    ddlFixedType.SelectedValue = calculation;
                    break;
            }
        }

        private void gridTaxRates_SizeChanged(object sender, EventArgs e)
        {
            // The width change is shared out over the columns so that they fill the grid as it
            // resizes.
            int newWidth = gridTaxRates.Width;

            // A zero width means the grid size changed before AddBindings recorded a starting
            // width, so 439 is used as the base.
            if (m_GridTaxRatesWidth == 0)
            {
                m_GridTaxRatesWidth = 439;
            }

            int diffWidth = newWidth - m_GridTaxRatesWidth;

            // Columns.Count includes the hidden ID column, so the change is split over the other
            // columns. For example, a 23 pixel growth over six columns gives 4 pixels each plus a
            // remainder of 3. All columns get the share, the hidden one included, and the first
            // three get one extra pixel.
            int columnWidth = diffWidth / (gridTaxRates.Columns.Count - 1);
            int columnWidthMod = diffWidth % (gridTaxRates.Columns.Count - 1);

            int cur = 0;
            // When the grid shrinks, the share and the remainder are both negative. The cur <
            // columnWidthMod test then never holds, so no extra pixels are handed out.
            int extraPixel = columnWidth < 0 ? -1 : 1;

            foreach (DataGridViewColumn col in gridTaxRates.Columns)
            {
                col.Width = col.Width + columnWidth;

                if (cur < columnWidthMod)
                {
                    col.Width = col.Width + extraPixel;
                }
                cur++;
            }

            // The new width becomes the base for the next resize, so each change is measured only
            // from the previous one.
            m_GridTaxRatesWidth = newWidth;
        }
        #endregion

        private void lnkShowTaxAdjustments_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the adjustments area that AddBindings collapsed for a tax with no rates.
            // MakeGridVisible also hides this link.
            MakeGridVisible(true);
        }
    }
}
