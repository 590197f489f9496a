/*
 * Lists gift certificates and prepaid payment accounts in a read-only grid and lets staff add,
 * edit, delete, print and email them. A filter radio button or the custom criteria panel decides
 * the query. RefreshData turns the checked button into criteria through GetDefaultFilterFor, or
 * uses the stored panel criteria, and Requery loads one collection that is kept both unfiltered
 * and as the bound list. Quick search narrows that kept collection in memory, and DisplayData
 * binds whichever collection is current, then updates the count and the toolbar. The selection
 * drives the toolbar flags and the context menu, while edits, adds and deletes go through invoice
 * lookups by confirmation number and end with a refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Container = Norvedex.Pms.Business.Container;
using Norvedex.Pms.Business.Entities;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.Client.Properties;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The screen's contract with PmsListScreenBase is the set of override members below; the
    /// private members support them and keep their state in the fields that follow.
    /// </summary>
    internal class GiftCertificateList: PmsListScreenBase
    {
        /// <summary>
        /// Has the same parameters as a mouse event handler, so PrintClicked and EmailClicked can
        /// be stored in it, passed to PrepMenu, and attached to each menu item's MouseDown through
        /// Invoke.
        /// </summary>
        public delegate void MouseDelegate(object sender, MouseEventArgs e);

        private const FilterCriteria.CombinationType And = FilterCriteria.CombinationType.And;
        private const Conditional IsEnumEqualToAny = Conditional.IsEnumEqualToAny;

        private IContainer components;
        private GroupBox grpFilters;
        private FlowLayoutPanel panRadioButtons;
        private RadioButton rbCustomFilter;
        private RadioButton rbValidGCs;
        private RadioButton rbExpiredGCs;
        private RadioButton rbUsedGCs;
        private RadioButton rbPrePaid;
        private RadioButton rbAll;
        private RadioButton rbGCs;
        private XTableLayoutPanel layoutLeft;
        private XPictureBox picLeftTop;
        private CriteriaPanel panCustomFilter;
        private PmsDataGridView gridGiftCertificates;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colProductID;
        private DataGridViewTextBoxColumn colNumber;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colFaceValue;
        private DataGridViewTextBoxColumn colBalance;
        private DataGridViewTextBoxColumn colSalePrice;
        private DataGridViewTextBoxColumn colRedemptionStatus;
        private DataGridViewTextBoxColumn colExpirationDate;
        private DataGridViewTextBoxColumn colExpirationStatus;
        private DataGridViewTextBoxColumn colPurchasedBy;
        private DataGridViewTextBoxColumn colInvoiceNumber;
        private DataGridViewTextBoxColumn colDateSold;
        private DataGridViewTextBoxColumn colTo;
        private DataGridViewTextBoxColumn colFrom;
        private DataGridViewTextBoxColumn colMessage;
        private DataGridViewTextBoxColumn colFaceValueDetails;
        private DataGridViewTextBoxColumn colNotes;
        private DataGridViewTextBoxColumn colUsedBy;
        private DataGridViewTextBoxColumn colLastUsedDate;
        private QuickSearchToolStrip quickSearch;
        private XContextMenuStrip menuContext;
        private ToolStripMenuItem btnMenuAddGiftCertificate;
        private ToolStripMenuItem btnMenuAddPrePaid;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem btnMenuPrint;
        private ToolStripMenuItem btnMenuEmail;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem btnMenuEdit;
        private ToolStripMenuItem btnMenuDelete;

        #region Toolbar definitions

        /// <summary>
        /// Filled once in the constructor with the quick search strip's items, and handed to the
        /// desktop's SetMainScreenToolbarItems in Connect.
        /// </summary>
        private readonly List<ToolStripItem> _toolbarItems = new List<ToolStripItem>();

        #endregion

        /// <summary>
        /// Row count of the collection last bound by DisplayData, so after a quick search it counts
        /// only the matching rows; it stays 0 until the first load has been displayed.
        /// </summary>
        private int _listCount;
        /// <summary>
        /// The collection bound to the grid: either the full result of the last load or a
        /// quick-search subset of _lastCollectionUnfiltered.
        /// </summary>
        private GiftCertificatePrePaidCollectionRO _lastCollection;
        private GiftCertificatePrePaidCollectionRO _lastCollectionUnfiltered;
        /// <summary>
        /// ID values of the rows selected when a refresh started. It is null until GetSelectedRows
        /// first runs, and SetSelectedRows reads it once the new data is bound.
        /// </summary>
        private List<Double> _selectedRows;
        /// <summary>
        /// Criteria from the last Apply in the custom filter panel, already narrowed to both
        /// account types and Active status. It is null at start and after Reset, and it is only
        /// consulted while Custom Filter is checked.
        /// </summary>
        private CriteriaBase _lastFilterCriteria;
        /// <summary>
        /// Last text submitted to quick search. Empty means no quick search is in effect, and
        /// RefreshData re-runs any non-empty value over each fresh load.
        /// </summary>
        private string _quicksearchtext = "";
        /// <summary>
        /// The plural phrase put into the grid's empty text, such as "used gift certificates"; it
        /// becomes "quick search" while a search is active.
        /// </summary>
        private string _searchFilterName;
        private string _nonQuickSearchFilterName;
        private readonly bool _initializing;
        /// <summary>
        /// Set to true at the start of each RefreshData and to false when its general handler
        /// catches an exception; the error dialog there is only offered while it is still true.
        /// </summary>
        private bool _lastRefreshGood = true;
        private bool _refreshErrorDialogUp;
        /// <summary>
        /// Kept from Connect because EmailClicked passes it to the report manager when sending.
        /// </summary>
        private Desktop _desktop;

        public GiftCertificateList()
        {
            // While this is set, FilterRadioButtonsCheckedChanged ignores radio changes.
            // SetDefault can then check rbAll without starting a refresh before the screen is
            // built. It is readonly, so it can only be cleared at the end of this constructor.
            _initializing = true;

            InitializeComponent();

            // These replace the nulls that InitializeComponent assigns to the grid's User and
            // ParentForm, so they must come after it.
            gridGiftCertificates.User = Session.UserSettings;
            gridGiftCertificates.ParentForm = Name;
       
            // Build the toolbar items list
            foreach (ToolStripItem tsi in quickSearch.Items)
            {
                _toolbarItems.Add(tsi);
            }

            // Each selection change recomputes the toolbar flags and the context menu's enabled
            // states through OnToolbarOptionsChanged.
            gridGiftCertificates.SelectionChanged += GridGiftCertificatesSelectionChanged;

            // The designer instantiates the control too; stop here so it never touches session
            // settings or the business layer.
            if (IsReallyDesignMode)
            {
                return;
            }

            // Saved grid and form positions are per user, so they are only loaded once a user is
            // logged on.
            if (Session.ActiveUser != null)
            {
                LoadFormPositions("GiftCertificateListPositions", Session.UserSettings);
            }

            // The custom filter templates must be registered on the panel before
            // ToggleCustomFilterPanel can show it.
            EstablishCustomFilters();
            
            SetDefault();

            // With rbAll now checked, this call hides the panel whenever it reports itself
            // visible.
            ToggleCustomFilterPanel();

            gridGiftCertificates.Focus();

            // Selection is captured before each refresh and restored after it, so staff keep their
            // place when the list is requeried.
            PreviewRefreshData += new KeepSelection(GetSelectedRows);
            RefreshedData += new KeepSelection(SetSelectedRows);

            _initializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires every event handler used below. AddRange sets the grid's
        /// column order with colID first, which is why GetSelectedRows and SetSelectedRows read
        /// Cells[0]. colProductID, colType, colNumber and colInvoiceNumber are read by name
        /// elsewhere. Each column's DataPropertyName names the collection property it shows, and
        /// every column is read-only. The context menu's Opening event rebuilds the print and email
        /// submenus.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GiftCertificateList));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.grpFilters = new System.Windows.Forms.GroupBox();
            this.panRadioButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.rbGCs = new System.Windows.Forms.RadioButton();
            this.rbValidGCs = new System.Windows.Forms.RadioButton();
            this.rbExpiredGCs = new System.Windows.Forms.RadioButton();
            this.rbUsedGCs = new System.Windows.Forms.RadioButton();
            this.rbPrePaid = new System.Windows.Forms.RadioButton();
            this.rbCustomFilter = new System.Windows.Forms.RadioButton();
            this.layoutLeft = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.picLeftTop = new Norvedex.Common.UI.Win.XPictureBox();
            this.panCustomFilter = new Norvedex.Pms.Client.CriteriaPanel();
            this.gridGiftCertificates = new PmsDataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProductID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPurchasedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInvoiceNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFaceValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBalance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSalePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRedemptionStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExpirationDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExpirationStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDateSold = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFrom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFaceValueDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUsedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastUsedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuContext = new Norvedex.Common.UI.Win.XContextMenuStrip();
            this.btnMenuAddGiftCertificate = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuAddPrePaid = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMenuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.quickSearch = new QuickSearchToolStrip();
            this.grpFilters.SuspendLayout();
            this.panRadioButtons.SuspendLayout();
            this.layoutLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGiftCertificates)).BeginInit();
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFilters
            // 
            this.grpFilters.AutoSize = true;
            this.grpFilters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpFilters.Controls.Add(this.panRadioButtons);
            this.grpFilters.Location = new System.Drawing.Point(3, 74);
            this.grpFilters.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.grpFilters.Name = "grpFilters";
            this.grpFilters.Size = new System.Drawing.Size(97, 180);
            this.grpFilters.TabIndex = 5;
            this.grpFilters.TabStop = false;
            this.grpFilters.Text = "Sales";
            // 
            // panRadioButtons
            // 
            this.panRadioButtons.AutoSize = true;
            this.panRadioButtons.Controls.Add(this.rbAll);
            this.panRadioButtons.Controls.Add(this.rbGCs);
            this.panRadioButtons.Controls.Add(this.rbValidGCs);
            this.panRadioButtons.Controls.Add(this.rbExpiredGCs);
            this.panRadioButtons.Controls.Add(this.rbUsedGCs);
            this.panRadioButtons.Controls.Add(this.rbPrePaid);
            this.panRadioButtons.Controls.Add(this.rbCustomFilter);
            this.panRadioButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRadioButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panRadioButtons.Location = new System.Drawing.Point(3, 16);
            this.panRadioButtons.Name = "panRadioButtons";
            this.panRadioButtons.Size = new System.Drawing.Size(91, 161);
            this.panRadioButtons.TabIndex = 0;
            // 
            // rbAll
            // 
            this.rbAll.AutoSize = true;
            this.rbAll.Location = new System.Drawing.Point(3, 3);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(64, 17);
            this.rbAll.TabIndex = 16;
            this.rbAll.Text = "All Items";
            this.rbAll.UseVisualStyleBackColor = true;
            this.rbAll.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbGCs
            // 
            this.rbGCs.AutoSize = true;
            this.rbGCs.Location = new System.Drawing.Point(3, 26);
            this.rbGCs.Name = "rbGCs";
            this.rbGCs.Size = new System.Drawing.Size(59, 17);
            this.rbGCs.TabIndex = 16;
            this.rbGCs.Text = "All GCs";
            this.rbGCs.UseVisualStyleBackColor = true;
            this.rbGCs.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbValidGCs
            // 
            this.rbValidGCs.AutoSize = true;
            this.rbValidGCs.Location = new System.Drawing.Point(3, 49);
            this.rbValidGCs.Name = "rbValidGCs";
            this.rbValidGCs.Size = new System.Drawing.Size(71, 17);
            this.rbValidGCs.TabIndex = 8;
            this.rbValidGCs.Text = "Valid GCs";
            this.rbValidGCs.UseVisualStyleBackColor = true;
            this.rbValidGCs.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbExpiredGCs
            // 
            this.rbExpiredGCs.AutoSize = true;
            this.rbExpiredGCs.Location = new System.Drawing.Point(3, 72);
            this.rbExpiredGCs.Name = "rbExpiredGCs";
            this.rbExpiredGCs.Size = new System.Drawing.Size(83, 17);
            this.rbExpiredGCs.TabIndex = 9;
            this.rbExpiredGCs.Text = "Expired GCs";
            this.rbExpiredGCs.UseVisualStyleBackColor = true;
            this.rbExpiredGCs.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbUsedGCs
            // 
            this.rbUsedGCs.AutoSize = true;
            this.rbUsedGCs.Location = new System.Drawing.Point(3, 95);
            this.rbUsedGCs.Name = "rbUsedGCs";
            this.rbUsedGCs.Size = new System.Drawing.Size(73, 17);
            this.rbUsedGCs.TabIndex = 10;
            this.rbUsedGCs.Text = "Used GCs";
            this.rbUsedGCs.UseVisualStyleBackColor = true;
            this.rbUsedGCs.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbPrePaid
            // 
            this.rbPrePaid.AutoSize = true;
            this.rbPrePaid.Location = new System.Drawing.Point(3, 118);
            this.rbPrePaid.Name = "rbPrePaid";
            this.rbPrePaid.Size = new System.Drawing.Size(84, 17);
            this.rbPrePaid.TabIndex = 11;
            this.rbPrePaid.Text = "All Pre-Paids";
            this.rbPrePaid.UseVisualStyleBackColor = true;
            this.rbPrePaid.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbCustomFilter
            // 
            this.rbCustomFilter.AutoSize = true;
            this.rbCustomFilter.Location = new System.Drawing.Point(3, 141);
            this.rbCustomFilter.Name = "rbCustomFilter";
            this.rbCustomFilter.Size = new System.Drawing.Size(85, 17);
            this.rbCustomFilter.TabIndex = 7;
            this.rbCustomFilter.Text = "Custom Filter";
            this.rbCustomFilter.UseVisualStyleBackColor = true;
            this.rbCustomFilter.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // layoutLeft
            // 
            this.layoutLeft.AutoSize = true;
            this.layoutLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutLeft.ColumnCount = 1;
            this.layoutLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutLeft.Controls.Add(this.grpFilters, 0, 1);
            this.layoutLeft.Controls.Add(this.picLeftTop, 0, 0);
            this.layoutLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.layoutLeft.Location = new System.Drawing.Point(0, 0);
            this.layoutLeft.Name = "layoutLeft";
            this.layoutLeft.RowCount = 2;
            this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutLeft.Size = new System.Drawing.Size(105, 431);
            this.layoutLeft.TabIndex = 5;
            // 
            // picLeftTop
            // 
            this.picLeftTop.AutoSize = true;
            this.picLeftTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.picLeftTop.Image = ((System.Drawing.Image)(resources.GetObject("picLeftTop.Image")));
            this.picLeftTop.Location = new System.Drawing.Point(30, 7);
            this.picLeftTop.Margin = new System.Windows.Forms.Padding(30, 7, 3, 3);
            this.picLeftTop.MinimumSize = new System.Drawing.Size(50, 50);
            this.picLeftTop.Name = "picLeftTop";
            this.picLeftTop.Size = new System.Drawing.Size(60, 60);
            this.picLeftTop.TabIndex = 6;
            // 
            // panCustomFilter
            // 
            this.panCustomFilter.AutoSize = true;
            this.panCustomFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCustomFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCustomFilter.FreezePainting = false;
            this.panCustomFilter.Location = new System.Drawing.Point(105, 360);
            this.panCustomFilter.MinimumSize = new System.Drawing.Size(605, 69);
            this.panCustomFilter.Name = "panCustomFilter";
            this.panCustomFilter.Size = new System.Drawing.Size(639, 71);
            this.panCustomFilter.TabIndex = 15;
            this.panCustomFilter.Things = "invoices";
            this.panCustomFilter.ResetCriteria += new System.EventHandler(this.CriteriaPanel1ResetCriteria);
            this.panCustomFilter.ApplyCriteria += new System.EventHandler<Norvedex.Pms.Client.CriteriaPanel.ApplyCriteriaEventArgs>(this.CriteriaPanel1ApplyCriteria);
            // 
            // gridGiftCertificates
            // 
            this.gridGiftCertificates.AllowUserToAddRows = false;
            this.gridGiftCertificates.AllowUserToDeleteRows = false;
            this.gridGiftCertificates.AllowUserToOrderColumns = true;
            this.gridGiftCertificates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridGiftCertificates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridGiftCertificates.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridGiftCertificates.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridGiftCertificates.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridGiftCertificates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridGiftCertificates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colProductID,
            this.colNumber,
            this.colType,
            this.colPurchasedBy,
            this.colInvoiceNumber,
            this.colFaceValue,
            this.colBalance,
            this.colSalePrice,
            this.colRedemptionStatus,
            this.colExpirationDate,
            this.colExpirationStatus,
            this.colDateSold,
            this.colTo,
            this.colFrom,
            this.colMessage,
            this.colFaceValueDetails,
            this.colNotes,
            this.colUsedBy,
            this.colLastUsedDate});
            this.gridGiftCertificates.ContextMenuStrip = this.menuContext;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridGiftCertificates.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridGiftCertificates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGiftCertificates.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridGiftCertificates.FilterName = null;
            this.gridGiftCertificates.Location = new System.Drawing.Point(105, 0);
            this.gridGiftCertificates.Name = "gridGiftCertificates";
            this.gridGiftCertificates.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridGiftCertificates, true);
            this.gridGiftCertificates.ReadOnly = true;
            this.gridGiftCertificates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridGiftCertificates.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gridGiftCertificates.RowHeadersVisible = false;
            this.gridGiftCertificates.RowTemplate.Height = 17;
            this.gridGiftCertificates.SaveColumnFormatData = true;
            this.gridGiftCertificates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridGiftCertificates.ShowCellErrors = false;
            this.gridGiftCertificates.ShowCellToolTips = false;
            this.gridGiftCertificates.ShowEditingIcon = false;
            this.gridGiftCertificates.ShowRowErrors = false;
            this.gridGiftCertificates.Size = new System.Drawing.Size(639, 360);
            this.gridGiftCertificates.TabIndex = 16;
            this.gridGiftCertificates.User = null;
            this.gridGiftCertificates.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridGiftCertificatesCellDoubleClick);
            this.gridGiftCertificates.SelectionChanged += new System.EventHandler(this.GridGiftCertificatesSelectionChanged);
            this.gridGiftCertificates.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridGiftCertificatesKeyDown);
            this.gridGiftCertificates.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridGiftCertificatesKeyUp);
            // 
            // colID
            // 
            this.colID.DataPropertyName = "ID";
            this.colID.HeaderText = "PaymentAccountID";
            this.colID.Name = "colID";
            this.colID.ReadOnly = true;
            this.colID.Visible = false;
            // 
            // colProductID
            // 
            this.colProductID.DataPropertyName = "ProductID";
            this.colProductID.HeaderText = "ProductID";
            this.colProductID.Name = "colProductID";
            this.colProductID.ReadOnly = true;
            this.colProductID.Visible = false;
            // 
            // colNumber
            // 
            this.colNumber.DataPropertyName = "Number";
            this.colNumber.HeaderText = "Number";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            // 
            // colType
            // 
            this.colType.DataPropertyName = "Type";
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            // 
            // colPurchasedBy
            // 
            this.colPurchasedBy.DataPropertyName = "PurchasedBy";
            this.colPurchasedBy.HeaderText = "Purchased By";
            this.colPurchasedBy.Name = "colPurchasedBy";
            this.colPurchasedBy.ReadOnly = true;
            // 
            // colInvoiceNumber
            // 
            this.colInvoiceNumber.DataPropertyName = "InvoiceNumber";
            this.colInvoiceNumber.HeaderText = "Confirmation Number";
            this.colInvoiceNumber.Name = "colInvoiceNumber";
            this.colInvoiceNumber.ReadOnly = true;
            // 
            // colFaceValue
            // 
            this.colFaceValue.DataPropertyName = "FaceValue";
            this.colFaceValue.HeaderText = "Face Value";
            this.colFaceValue.Name = "colFaceValue";
            this.colFaceValue.ReadOnly = true;
            // 
            // colBalance
            // 
            this.colBalance.DataPropertyName = "Balance";
            this.colBalance.HeaderText = "Balance";
            this.colBalance.Name = "colBalance";
            this.colBalance.ReadOnly = true;
            // 
            // colSalePrice
            // 
            this.colSalePrice.DataPropertyName = "SalePrice";
            this.colSalePrice.HeaderText = "Sale Price";
            this.colSalePrice.Name = "colSalePrice";
            this.colSalePrice.ReadOnly = true;
            // 
            // colRedemptionStatus
            // 
            this.colRedemptionStatus.DataPropertyName = "RedemptionStatus";
            this.colRedemptionStatus.HeaderText = "Redemption Status";
            this.colRedemptionStatus.Name = "colRedemptionStatus";
            this.colRedemptionStatus.ReadOnly = true;
            // 
            // colExpirationDate
            // 
            this.colExpirationDate.DataPropertyName = "ExpirationDate";
            this.colExpirationDate.HeaderText = "Expiration Date";
            this.colExpirationDate.Name = "colExpirationDate";
            this.colExpirationDate.ReadOnly = true;
            // 
            // colExpirationStatus
            // 
            this.colExpirationStatus.DataPropertyName = "ExpirationStatus";
            this.colExpirationStatus.HeaderText = "Expiration Status";
            this.colExpirationStatus.Name = "colExpirationStatus";
            this.colExpirationStatus.ReadOnly = true;
            // 
            // colDateSold
            // 
            this.colDateSold.DataPropertyName = "DateSold";
            this.colDateSold.HeaderText = "Date Sold";
            this.colDateSold.Name = "colDateSold";
            this.colDateSold.ReadOnly = true;
            // 
            // colTo
            // 
            this.colTo.DataPropertyName = "To";
            this.colTo.HeaderText = "To";
            this.colTo.Name = "colTo";
            this.colTo.ReadOnly = true;
            // 
            // colFrom
            // 
            this.colFrom.DataPropertyName = "From";
            this.colFrom.HeaderText = "From";
            this.colFrom.Name = "colFrom";
            this.colFrom.ReadOnly = true;
            // 
            // colMessage
            // 
            this.colMessage.DataPropertyName = "Message";
            this.colMessage.HeaderText = "Message";
            this.colMessage.Name = "colMessage";
            this.colMessage.ReadOnly = true;
            // 
            // colFaceValueDetails
            // 
            this.colFaceValueDetails.DataPropertyName = "FaceValueDetails";
            this.colFaceValueDetails.HeaderText = "Face Value Details";
            this.colFaceValueDetails.Name = "colFaceValueDetails";
            this.colFaceValueDetails.ReadOnly = true;
            // 
            // colNotes
            // 
            this.colNotes.DataPropertyName = "Notes";
            this.colNotes.HeaderText = "Notes";
            this.colNotes.Name = "colNotes";
            this.colNotes.ReadOnly = true;
            // 
            // colUsedBy
            // 
            this.colUsedBy.DataPropertyName = "UsedBy";
            this.colUsedBy.HeaderText = "Last Used By";
            this.colUsedBy.Name = "colUsedBy";
            this.colUsedBy.ReadOnly = true;
            // 
            // colLastUsedDate
            // 
            this.colLastUsedDate.DataPropertyName = "LastUsedDate";
            this.colLastUsedDate.HeaderText = "Last Used Date";
            this.colLastUsedDate.Name = "colLastUsedDate";
            this.colLastUsedDate.ReadOnly = true;
            // 
            // menuContext
            // 
            this.menuContext.Items.AddRange(new ToolStripItem[] {
            this.btnMenuAddGiftCertificate,
            this.btnMenuAddPrePaid,
            this.toolStripSeparator1,
            this.btnMenuPrint,
            this.btnMenuEmail,
            this.toolStripSeparator2,
            this.btnMenuEdit,
            this.btnMenuDelete});
            this.menuContext.Name = "menuContext";
            this.menuContext.Size = new System.Drawing.Size(187, 314);
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.MenuContextOpening);
            // 
            // btnMenuAddGiftCertificate
            // 
            this.btnMenuAddGiftCertificate.Image = global::Norvedex.Pms.Client.Images.Add;
            this.btnMenuAddGiftCertificate.Name = "btnMenuAddGiftCertificate";
            this.btnMenuAddGiftCertificate.Size = new System.Drawing.Size(186, 22);
            this.btnMenuAddGiftCertificate.Text = "&Add Gift Certificate";
            this.btnMenuAddGiftCertificate.Click += new System.EventHandler(this.BtnMenuAddGiftCertificateClick);
            // 
            // btnMenuAddPrePaid
            // 
            this.btnMenuAddPrePaid.Image = global::Norvedex.Pms.Client.Images.Add;
            this.btnMenuAddPrePaid.Name = "btnMenuAddPrePaid";
            this.btnMenuAddPrePaid.Size = new System.Drawing.Size(186, 22);
            this.btnMenuAddPrePaid.Text = "Add &Pre-Paid Account";
            this.btnMenuAddPrePaid.Click += new System.EventHandler(this.BtnMenuAddPrePaidClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(183, 6);
            // 
            // btnMenuPrint
            // 
            this.btnMenuPrint.Image = global::Norvedex.Pms.Client.Images.print16;
            this.btnMenuPrint.Name = "btnMenuPrint";
            this.btnMenuPrint.Size = new System.Drawing.Size(186, 22);
            this.btnMenuPrint.Text = "&Print";
            // 
            // btnMenuEmail
            // 
            this.btnMenuEmail.Image = global::Norvedex.Pms.Client.Images.mail16;
            this.btnMenuEmail.Name = "btnMenuEmail";
            this.btnMenuEmail.Size = new System.Drawing.Size(186, 22);
            this.btnMenuEmail.Text = "E&mail";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(183, 6);
            // 
            // btnMenuEdit
            // 
            this.btnMenuEdit.Image = global::Norvedex.Pms.Client.Images.Edit;
            this.btnMenuEdit.Name = "btnMenuEdit";
            this.btnMenuEdit.Size = new System.Drawing.Size(186, 22);
            this.btnMenuEdit.Text = "&Edit";
            this.btnMenuEdit.Click += new System.EventHandler(this.BtnMenuEditClick);
            // 
            // btnMenuDelete
            // 
            this.btnMenuDelete.Image = global::Norvedex.Pms.Client.Images.Delete;
            this.btnMenuDelete.Name = "btnMenuDelete";
            this.btnMenuDelete.Size = new System.Drawing.Size(186, 22);
            this.btnMenuDelete.Text = "&Delete";
            this.btnMenuDelete.Click += new System.EventHandler(this.BtnMenuDeleteClick);
            // 
            // quickSearch
            // 
            this.quickSearch.ClearEnabled = false;
            this.quickSearch.Dock = System.Windows.Forms.DockStyle.None;
            this.quickSearch.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.quickSearch.Location = new System.Drawing.Point(306, 363);
            this.quickSearch.Name = "quickSearch";
            this.quickSearch.Size = new System.Drawing.Size(327, 25);
            this.quickSearch.TabIndex = 17;
            this.quickSearch.FindNow += new System.EventHandler(this.QuickSearchFindNow);
            this.quickSearch.Clear += new System.EventHandler(this.QuickSearchClear);
            // 
            // GiftCertificateList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridGiftCertificates);
            this.Controls.Add(this.quickSearch);
            this.Controls.Add(this.panCustomFilter);
            this.Controls.Add(this.layoutLeft);
            this.Name = "GiftCertificateList";
            this.Size = new System.Drawing.Size(744, 431);
            this.grpFilters.ResumeLayout(false);
            this.grpFilters.PerformLayout();
            this.panRadioButtons.ResumeLayout(false);
            this.panRadioButtons.PerformLayout();
            this.layoutLeft.ResumeLayout(false);
            this.layoutLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGiftCertificates)).EndInit();
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region ListScreenProperties

        /// <summary>
        /// Reports _listCount, which DisplayData sets from the bound collection.
        /// </summary>
        public override int ListCount
        {
            get { return _listCount; }
        }

        public override string Things
        {
            get { return Messages.GiftCertificate; }
        }

        /// <summary>
        /// Both capabilities are reported false, and GenerateMarketingList and GenerateExportList
        /// below have empty bodies.
        /// </summary>
        public override bool SupportsMarketingTools
        {
            get { return false; }
        }

        public override bool SupportsExportList
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the toolbar state from the current selection. Edit needs exactly one row and
        /// Delete needs at least one. Add and AddAlternate (prepaid) are always on. Print and email
        /// need at least one selected gift certificate; with no selection
        /// AllSelectedItemsArePrePaids returns true, so they stay off.
        /// </summary>
        protected override ToolbarOptions GetToolbarOptions()
        {
            ToolbarOptions to = new ToolbarOptions();

            // Don't allow editing for more than one selected row
            if (gridGiftCertificates.SelectedRows.Count == 1)
            {
                to.Options |= ToolbarOptions.OptionFlags.Edit;
            }

            if (gridGiftCertificates.SelectedRows.Count > 0)
            {
                to.Options |= ToolbarOptions.OptionFlags.Delete;
            }

            to.Options |= ToolbarOptions.OptionFlags.Add;

            to.Options |= ToolbarOptions.OptionFlags.AddAlternate;

            // quiet is true because this runs on every selection change and must not raise a
            // message box. Example: with two rows selected, one prepaid and one gift certificate,
            // the call returns false, so print and email are offered.
            if (!AllSelectedItemsArePrePaids("enable", true))
            {
                to.Options |= ToolbarOptions.OptionFlags.EmailMulti;
                to.Options |= ToolbarOptions.OptionFlags.PrintMulti;
            }

            to.ThingName = Messages.GiftCertificate;
            // There is one alternate name, matching the single alternate add: ShowAddAlternate
            // ignores its index and always adds a prepaid account.
            to.AlternateThingNames = new List<string>
            {
                Messages.PrePaidAccount,
            };
            return to;
        }
        #endregion

        #region Screen events

        /// <summary>
        /// The screen's toolbar items are handed to the desktop and the quick search is reset
        /// before the base connect runs.
        /// </summary>
        public override void Connect(Desktop desktop)
        {
            
            // Kept for EmailClicked, which needs the desktop when sending.
            _desktop = desktop;
            desktop.SetMainScreenToolbarItems(_toolbarItems);
            quickSearch.Reset();

            base.Connect(desktop);
        }

        /// <summary>
        /// Saves which radio button is checked, by control name. The custom filter panel's own
        /// defaults are saved under "customerFilter" only when Custom Filter is the one checked.
        /// </summary>
        public override SerializableDictionary GetFormDefaults()
        {
            SerializableDictionary defaults = new SerializableDictionary();

            // The buttons share one container, so normally only one name is saved. Example: with
            // Used GCs checked the result is {"rbUsedGCs": true}. With Custom Filter checked it
            // also holds "customerFilter" with the panel's own saved settings.
            foreach (Control c in panRadioButtons.Controls)
            {
                if (c is RadioButton && ((RadioButton) c).Checked)
                {
                    defaults[c.Name] = true;
                }
            }

            if (defaults.Keys.Contains("rbCustomFilter"))
            {
                defaults["customerFilter"] = panCustomFilter.getFormDefaults();
            }

            return defaults;
        }

        /// <summary>
        /// Restores saved defaults. Checking a radio button triggers its own refresh. Saved custom
        /// criteria are applied once after the loop, so the panel's values are all in place before
        /// the filter runs.
        /// </summary>
        public override void SetFormDefaults(SerializableDictionary defaults)
        {
            bool refreshNeeded = false;

            foreach (KeyValuePair<string, object> pair in defaults.Data)
            {
                string key = pair.Key;
                object val = pair.Value;

                // Unknown keys fall through the switch and are ignored. Checking a button here
                // runs FilterRadioButtonsCheckedChanged, which refreshes unless the constructor is
                // still running.
                switch (key)
                {
                    case "rbValidGCs":
                        rbValidGCs.Checked = true;
                        break;
                    case "rbExpiredGCs":
                        rbExpiredGCs.Checked = true;
                        break;
                    case "rbUsedGCs":
                        rbUsedGCs.Checked = true;
                        break;
                    case "rbPrePaid":
                        rbPrePaid.Checked = true;
                        break;
                    case "rbAll":
                        rbAll.Checked = true;
                        break;
                    case "rbGCs":
                        rbGCs.Checked = true;
                        break;
                    case "rbCustomFilter":
                        rbCustomFilter.Checked = true;
                        break;
                    case "customerFilter":
                        // The stored value is cast to string, so the panel's saved defaults must
                        // have been stored as one or the cast throws.
                        panCustomFilter.setFormDefaults((string) val);
                        refreshNeeded = true;
                        break;
                }
            }

            if (refreshNeeded)
            {
                // The panel's ApplyCriteria event is wired to CriteriaPanel1ApplyCriteria in
                // InitializeComponent, which stores the criteria and refreshes.
                panCustomFilter.OnApplyCriteria();
            }
        }

        #endregion

        public override void GenerateMarketingList(MarketingListType type, System.IO.Stream stream)
        {
        }

        public override void GenerateExportList(System.IO.Stream stream)
        {
        }

        #region Filters

        /// <summary>
        /// Registers the templates the custom filter panel offers. Each template pairs a label with
        /// the column or query clause it filters on, and the labels do not always match the
        /// columns: "Number" searches Name and "Purchased By" searches NameOnAccount. Clauses held
        /// as constants on GiftCertificatePrePaidCollectionRO are used where the value is not a
        /// plain column. Drop-down templates limit the choices to the listed enum values.
        /// </summary>
        private void EstablishCustomFilters()
        {
            DropDownFilterTemplate filterType = new DropDownFilterTemplate(
                "Type",
                "Type",
                new List<Enum>
                    {
                        PaymentAccountBase.PaymentAccountType.GiftCertificate, 
                        PaymentAccountBase.PaymentAccountType.PrePaid
                    }
                );
            
            StringFilterTemplate filterNumber = new StringFilterTemplate(
                "Number",
                new[]
                {
                    "Name",
                }
                );

            StringFilterTemplate filterInvoiceNum = new StringFilterTemplate(
                "Invoice Number",
                new[]
                {
                    "InvoiceJoin.InvoiceNumber",
                }
                );

            // Expiration Status filters on
            // GiftCertificatePrePaidCollectionRO.QueryExemptionStatusClause and offers only Valid
            // and Expired.
            DropDownFilterTemplate filterExpirationStatus = new DropDownFilterTemplate(
                "Expiration Status",
                GiftCertificatePrePaidCollectionRO.QueryExemptionStatusClause,
                new List<Enum>
                    {
                        GiftCertificate.ExpirationStatus.Valid,
                        GiftCertificate.ExpirationStatus.Expired
                    }
                );

            // The redemption clause goes through String.Format with an empty argument, which fills
            // any {0} placeholder in it with nothing before it is used as the field expression.
            DropDownFilterTemplate filterRedemptionStatus = new DropDownFilterTemplate(
                "Redemption Status",
                String.Format(GiftCertificatePrePaidCollectionRO.QueryRedemptionStatusClause, ""),
                new List<Enum>
                    {
                        GiftCertificate.RedemptionStatus.NotRedeemed, 
                        GiftCertificate.RedemptionStatus.PartiallyRedeemed,
                        GiftCertificate.RedemptionStatus.FullyRedeemed
                    }
                );
            
            StringFilterTemplate filterTo = new StringFilterTemplate(
                "To",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryToClause,
                }
                );
            
            StringFilterTemplate filterFrom = new StringFilterTemplate(
                "From",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryFromClause,
                }
                );
            
            StringFilterTemplate filterPurchasedBy = new StringFilterTemplate(
                "Purchased By",
                new[]
                {
                    "NameOnAccount",
                }
                );

            StringFilterTemplate filterMessage = new StringFilterTemplate(
                "Message",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryMessageClause,
                }
                );
            
            StringFilterTemplate filterValueDetails = new StringFilterTemplate(
                "Face Value Details",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryValueMessageClause,
                }
                );
            
            StringFilterTemplate filterNotes = new StringFilterTemplate(
                "Notes",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryNotesClause,
                }
                );

            // Face Value filters on a query clause, while Balance and Sale Price filter on plain
            // columns of those names.
            NumericFilterTemplate<Decimal> filterFaceValue = new NumericFilterTemplate<Decimal>(
                "Face Value",
                new[]
                {
                    GiftCertificatePrePaidCollectionRO.QueryFaceValueClause,
                });

            NumericFilterTemplate<Decimal> filterBalance = new NumericFilterTemplate<Decimal>(
                "Balance",
                new[]
                {
                    "Balance",
                });

            NumericFilterTemplate<Decimal> filterSalePrice = new NumericFilterTemplate<Decimal>(
                "Sale Price",
                new[]
                {
                    "SalePrice",
                });

            DateFilterTemplate filterDateSold = new DateFilterTemplate(
                "Date Sold",
                "DateSold"
                );

            DateFilterTemplate filterExpirationDate = new DateFilterTemplate(
                "Expiration Date",
                "ExpirationDate"
                );

            // Sixteen templates are handed to the panel in this order. A template that is built
            // above but not added to this list is never offered.
            List<IFilterTemplate> filterTemplates = new List<IFilterTemplate>
                {
                    filterType,
                    filterNumber,
                    filterInvoiceNum,
                    filterExpirationStatus,
                    filterRedemptionStatus,
                    filterTo,
                    filterFrom,
                    filterPurchasedBy,
                    filterMessage,
                    filterFaceValue,
                    filterValueDetails,
                    filterBalance,
                    filterSalePrice,
                    filterDateSold,
                    filterExpirationDate,
                    filterNotes,
                };

            panCustomFilter.SetFilters(filterTemplates);
        }

        /// <summary>
        /// Returns the preset criteria for a filter radio button and the plural noun shown in the
        /// "No ... found." message. Every preset also requires status Valid. Returns null, with an
        /// empty name, for Custom Filter or any button not listed here.
        /// </summary>
        private CriteriaBase GetDefaultFilterFor(RadioButton rb, out string filterName)
        {
            // Only the date part is kept, so a preset built at 09:00 and one built at 17:00 on the
            // same day compare against the same day.
            DateTime currentDate = DateTime.Now.Date;
            // Lower bound for the Expired preset. Only expiration dates strictly after 1 Jan 1900
            // and before today match, so blank dates and dates at or before that bound are not
            // counted as expired.
            DateTime earlierDate = new DateTime(1900, 1, 1);
            
            FilterCriteria currentFilter = null;
            filterName = "";
            

            // All Items: type PrePaid or GiftCertificate, AND status Active.
            if (rb == rbAll)
            {
                filterName = "gift certificates and prepaid accounts";
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.And,
                    new[]
                    {
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Type"),
                            Conditional.IsEnumEqualToAny,
                            PaymentAccountBase.PaymentAccountType.PrePaid,
                            PaymentAccountBase.PaymentAccountType.GiftCertificate),
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                            Conditional.IsEnumEqualToAny,
                            AccountStatus.Active)
                    }
                );
            }
            else if (rb == rbGCs)
            {
                // Same as rbAll but limited to gift certificates.
                filterName = "gift certificates";
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.And,
                    new[]
                    {
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Type"),
                            Conditional.IsEnumEqualToAny,
                            PaymentAccountBase.PaymentAccountType.GiftCertificate),
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                            Conditional.IsEnumEqualToAny,
                            AccountStatus.Active)
                    }
                );
            }
            else if (rb == rbPrePaid)
            {
                // Same as rbAll but limited to prepaid accounts.
                filterName = "prepaid accounts";
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.And,
                    new[]
                    {
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Type"),
                            Conditional.IsEnumEqualToAny,
                            PaymentAccountBase.PaymentAccountType.PrePaid),
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                            Conditional.IsEnumEqualToAny,
                            AccountStatus.Active)
                    }
                );

            }
            else if (rb == rbExpiredGCs)
            {
                // This preset has no type condition. Any valid account with a past expiration date
                // is listed, prepaid accounts included.
                filterName = "expired gift certificates";
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.And,
                    new[]
                    {
                        new Filter(
                            new DateFilterTemplate("PaymentAccounts.ExpirationDate"),
                            Conditional.IsBeforeDay,
                            currentDate),
                        new Filter(
                            new DateFilterTemplate("PaymentAccounts.ExpirationDate"),
                            Conditional.IsAfterDay,
                            earlierDate),
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                            Conditional.IsEnumEqualToAny,
                            AccountStatus.Active)                        
                    }
                );                
            }
            else if (rb == rbUsedGCs)
            {
                filterName = "used gift certificates";
                // Used means some value has been spent: the face value clause must exceed the
                // balance. Example: face 50 with balance 20 is listed; face 50 with balance 50 is
                // not. That condition is given as a raw expression in the CustomFilterTemplate,
                // with Conditional.Custom and no value.
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.And,
                    new[]
                    {
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Type"),
                            Conditional.IsEnumEqualToAny,
                            PaymentAccountBase.PaymentAccountType.GiftCertificate),
                        new Filter(
                            new CustomFilterTemplate(
                                "PaymentAccounts.FaceValue",
                                String.Format("{0} > PaymentAccounts.Balance", GiftCertificatePrePaidCollectionRO.QueryFaceValueClause),
                                null),
                            Conditional.Custom),
                        new Filter(
                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                            Conditional.IsEnumEqualToAny,
                            AccountStatus.Active)
                    }
                );                
            }
            else if (rb == rbValidGCs)
            {
                filterName = "valid gift certificates";
                // Valid means an OR of two branches. Example: with today as 10 May, a certificate
                // expiring 11 May matches the first branch, and one with no expiration date
                // matches the second. One that expired on 9 May matches neither.
                currentFilter = new FilterCriteria(
                    typeof(GiftCertificatePrePaidCollectionRO),
                    FilterCriteria.CombinationType.Or,
                    new[]
                    {
                        new FilterCriteria(
                            typeof(GiftCertificatePrePaidCollectionRO),
                            FilterCriteria.CombinationType.And,
                            new[]
                            {
                                new Filter(
                                    new DropDownFilterTemplate("PaymentAccounts.Type"),
                                    Conditional.IsEnumEqualToAny,
                                    PaymentAccountBase.PaymentAccountType.GiftCertificate),
                                new Filter(
                                    new DropDownFilterTemplate("PaymentAccounts.Status"),
                                    Conditional.IsEnumEqualToAny,
                                    AccountStatus.Active),
                                new Filter(
                                    new DateFilterTemplate("PaymentAccounts.ExpirationDate"),
                                    Conditional.IsAfterDay,
                                    currentDate)
                            }),
                        new FilterCriteria(
                            typeof(GiftCertificatePrePaidCollectionRO),
                            FilterCriteria.CombinationType.And,
                            new[]
                            {
                                new Filter(
                                    new DropDownFilterTemplate("PaymentAccounts.Type"),
                                    Conditional.IsEnumEqualToAny,
                                    PaymentAccountBase.PaymentAccountType.GiftCertificate),
                                new Filter(
                                    new DropDownFilterTemplate("PaymentAccounts.Status"),
                                    Conditional.IsEnumEqualToAny,
                                    AccountStatus.Active),
                                new Filter(
                                    new DateFilterTemplate("PaymentAccounts.ExpirationDate"),
                                    Conditional.IsNull)
                            })
                    }
                );

            }

            // RefreshData passes a null rb when no button is checked. A null rb matches no branch,
            // so it also returns null and takes the custom path.
            return currentFilter;
        }

        /// <summary>
        /// OnToolbarOptionsChanged is overridden below, so this updates the context menu as well as
        /// the toolbar.
        /// </summary>
        private void GridGiftCertificatesSelectionChanged(object sender, EventArgs e)
        {
            OnToolbarOptionsChanged();
        }
        
        private void SetDefault()
        {
            // Outside the constructor, checking rbAll refreshes the list through
            // FilterRadioButtonsCheckedChanged, but only if rbAll was not already checked.
            rbAll.Checked = true;
        }

        /// <summary>
        /// Shows the custom filter panel only while Custom Filter is checked. Painting and layout
        /// are held while it changes, to avoid flicker, and nothing happens when the visibility
        /// already matches.
        /// </summary>
        private void ToggleCustomFilterPanel()
        {
            if (panCustomFilter.Visible == rbCustomFilter.Checked)
            {
                return;
            }

            FreezePainting = true;
            SuspendLayout();

            panCustomFilter.Visible = rbCustomFilter.Checked;

            ResumeLayout();
            FreezePainting = false;
            // Update runs after painting is unfrozen, so the forced repaint shows the final layout
            // in one pass.
            Update();

        }
        #endregion
        
        #region RequeryMethods

        /// <summary>
        /// Binds the current collection, filtered or not, to the grid while keeping the scroll and
        /// selection position. It also sets the empty-grid text, for example "No used gift
        /// certificates found.", and then updates the list count and the toolbar.
        /// </summary>
        private void DisplayData()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                  MethodBase.GetCurrentMethod().Name))
            {
                // Turning off auto generation keeps only the designer's columns, each bound
                // through its DataPropertyName.
                gridGiftCertificates.AutoGenerateColumns = false;
                // The position is taken before DataSource is replaced and put back by
                // RestoreRememberedPosition after binding.
                gridGiftCertificates.RememberPosition();
                // Example: after loading Used GCs an empty grid reads "No used gift certificates
                // found."; during a quick search it reads "No quick search found."
                gridGiftCertificates.FilterName = "No " + _searchFilterName + " found.";
                // Counted from the collection about to be bound, so a quick search changes
                // ListCount as well as the rows.
                _listCount = _lastCollection.Count;

                Log.Debug("#### List: Bind grid begin");
                
                gridGiftCertificates.BeginEdit();
                gridGiftCertificates.DataSource = _lastCollection;
                gridGiftCertificates.ApplyEdit();
                
                Log.Debug("#### List: Bind grid end");
                
                gridGiftCertificates.RestoreRememberedPosition();

                // colID is hidden again after every bind because its cell value is the key for
                // selection restore and for printing and emailing; it must stay in the grid but
                // out of view.
                colID.Visible = false;

                // Raised after _listCount is set, so listeners read the new count.
                OnListCountChanged();
                OnToolbarOptionsChanged();
            }
        }

        /// <summary>
        /// Static, so it counts nested Requery calls across every instance of this screen. A failed
        /// load falls back to rbAll and refreshes again, which re-enters Requery. Once the count
        /// passes 2 the exception is rethrown instead, which stops an endless retry when even the
        /// default filter fails.
        /// </summary>
        private static int _inRequery;

        /// <summary>
        /// Loads the collection for one set of criteria into both collection fields and records the
        /// filter name. It does not touch the grid, which DisplayData binds afterwards. On failure
        /// it falls back to the All Items preset.
        /// </summary>
        private void Requery(CriteriaBase criteriaToUse, string filterName)
        {
            // Incremented before the load, so a nested call from the fallback below sees a higher
            // count; the matching decrement is at the end.
            _inRequery++;
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                  MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    Log.Debug("#### List: Begin Data Load");
        
                    // Both collections are set from the same result. _lastCollectionUnfiltered is
                    // what quick search filters in memory, and Clear restores it without going
                    // back to the database.
                    _lastCollectionUnfiltered = _lastCollection = GiftCertificatePrePaidCollectionRO.Get(criteriaToUse);
                    // _nonQuickSearchFilterName is what Clear restores after the quick search
                    // label "quick search" has replaced _searchFilterName.
                    _searchFilterName = _nonQuickSearchFilterName = filterName;
                    Log.Debug("#### List: Data Loaded");           
                }
                catch (Exception)
                {
                    if (_inRequery > 2)
                    {
                        throw;
                    }

                    // Reset to default 
                    rbAll.Checked = true;
                    RefreshData();
                }
            }
            _inRequery--;
        }

        /// <summary>
        /// Rebuilds the list from the checked radio button on a long GUI operation. Custom Filter
        /// has no preset, so it combines "status Valid" AND the last criteria applied in the panel;
        /// if none were applied, only the status filter is used. Any quick search text is applied
        /// again to the fresh data.
        /// </summary>
        protected override void RefreshData()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                  MethodBase.GetCurrentMethod().Name))
            {
                _lastRefreshGood = true;

                try
                {
                    
                    // The work is wrapped in a ThreadStart and handed to BeginLongGuiOperation.
                    // The criteria are rebuilt from the controls inside it, so the refresh
                    // reflects the button that is checked when the work runs.
                    ThreadStart run = new ThreadStart(() =>
                        {
                            RadioButton rb = null;
                            // If more than one button were checked, the last one in panel order
                            // would win; with none checked, rb stays null.
                            foreach (Control c in panRadioButtons.Controls)
                            {
                                if (c is RadioButton && ((RadioButton) c).Checked)
                                {
                                    rb = (RadioButton) c;
                                }
                            }

                            string filterName;
                            CriteriaBase criteriaToUse = GetDefaultFilterFor(rb, out filterName);

                            // Only rbCustomFilter has no preset in GetDefaultFilterFor, so a null
                            // result means the custom filter is active.
                            if (criteriaToUse == null)
                            {
                                filterName = "results for this filter";

                                List<Filter> filters = new List<Filter>
                                    {
                                        new Filter(
                                            new DropDownFilterTemplate("PaymentAccounts.Status"),
                                            Conditional.IsEnumEqualToAny,
                                            AccountStatus.Active)
                                    };

                                // Custom results always require Active status, whether or not any
                                // panel criteria exist.
                                FilterCriteria filter = new FilterCriteria(FilterCriteria.CombinationType.And, filters);
                                filter.ObjectType = typeof (GiftCertificatePrePaidCollectionRO);

                                List<FilterCriteria> filterCriterias = new List<FilterCriteria>();
                                filterCriterias.Add(filter);

                                if (_lastFilterCriteria != null)
                                {
                                    // CriteriaPanel1ApplyCriteria always builds
                                    // _lastFilterCriteria as a FilterCriteria, so this cast holds.
                                    // Example: applying "Balance greater than 0" gives (status
                                    // Active) AND (type PrePaid or GiftCertificate AND status
                                    // Active AND Balance greater than 0).
                                    filterCriterias.Add((FilterCriteria) _lastFilterCriteria);
                                }

                                // The inner criteria and the combined criteria both have
                                // ObjectType set to the collection type.
                                criteriaToUse = new FilterCriteria(FilterCriteria.CombinationType.And, filterCriterias);
                                criteriaToUse.ObjectType = typeof (GiftCertificatePrePaidCollectionRO);

                            }

                            Requery(criteriaToUse, filterName);

                            // A quick search stays in effect across refreshes. The text is put
                            // back in the box and re-run over the new unfiltered collection.
                            if (String.IsNullOrEmpty(_quicksearchtext))
                            {
                                DisplayData();
                            }
                            else
                            {
                                // Putting the text back keeps the search term visible in the box
                                // after the refresh.
                                quickSearch.Text = _quicksearchtext;
                                FindNow();
                            }
                        });
                    
                    BeginLongGuiOperation(run);
                
                }
                catch (NullReferenceException e)
                {
                    // Null reference and overflow failures are only logged. All other exceptions
                    // go to the general handler below, which may also show a dialog.
                    Log.Error("NullReferenceException while refreshing the Gift Certificate list.", e);
                }
                catch (OverflowException e)
                {
                    Log.Error("OverflowException while refreshing the Gift Certificate list.", e);
                }
                catch (Exception e)
                {
                    Log.Error("Exception while refreshing the Gift Certificate list.", e);

                    // Shows at most one error box at a time. After a failed refresh no further box
                    // appears until a refresh has succeeded again, so repeated failures do not
                    // flood the user with dialogs.
                    if (_lastRefreshGood && !_refreshErrorDialogUp)
                    {
                        _refreshErrorDialogUp = true;
                        MessageBox.Show("A problem occurred when trying to refresh the Gift Certificate list. Please contact support for more information. Error details in the system logs.");
                        _refreshErrorDialogUp = false;
                    }

                    _lastRefreshGood = false;
                }
            }
        }
        #endregion
        
        #region Grid Events

        /// <summary>
        /// Records the first cell (the hidden ID column) of every selected row, cast to double, so
        /// SetSelectedRows can find the same accounts after the grid is rebound. This runs through
        /// PreviewRefreshData, before the data source is replaced.
        /// </summary>
        public void GetSelectedRows()
        {
            _selectedRows = new List<double>();
            foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
            {
                // The cast unboxes, so the ID cell must hold a boxed double; a null or another
                // numeric type throws rather than being skipped.
                _selectedRows.Add((double)row.Cells[0].Value);
            }
        }

        /// <summary>
        /// Reselects the rows whose hidden ID GetSelectedRows captured, so that method must run
        /// first or _selectedRows is null. It only sets Selected to true and never clears a row.
        /// Example: if IDs 12 and 40 were selected and ID 40 has since been deleted, only the row
        /// with ID 12 is selected again. Each row costs one linear search of the captured list.
        /// </summary>
        public void SetSelectedRows()
        {
            foreach (DataGridViewRow row in gridGiftCertificates.Rows)
            {
                // The same unboxing rule as in GetSelectedRows applies to each row's ID cell.
                if (_selectedRows.Contains((double) row.Cells[0].Value))
                {
                    row.Selected = true;
                }
            }
        }
        /// <summary>
        /// Applied panel criteria are always narrowed to both account types with status Valid, and
        /// then stored for RefreshData to use while Custom Filter is checked.
        /// </summary>
        private void CriteriaPanel1ApplyCriteria(object sender, CriteriaPanel.ApplyCriteriaEventArgs e)
        {
            // The type and status filters come first and the panel's filters are appended after
            // them, all joined with And.
            List<Filter> filters = new List<Filter>();

            filters.Add(
                new Filter(
                    new DropDownFilterTemplate("PaymentAccounts.Type"),
                    Conditional.IsEnumEqualToAny,
                    PaymentAccountBase.PaymentAccountType.PrePaid, PaymentAccountBase.PaymentAccountType.GiftCertificate));

            filters.Add(
                new Filter(
                    new DropDownFilterTemplate("PaymentAccounts.Status"),
                    Conditional.IsEnumEqualToAny,
                    AccountStatus.Active)
                );

            filters.AddRange(e.FilterCriteria.Filters);

            _lastFilterCriteria = new FilterCriteria(typeof(GiftCertificatePrePaidCollectionRO), FilterCriteria.CombinationType.And, filters);
            _lastFilterCriteria.ObjectType = typeof(GiftCertificatePrePaidCollectionRO);
            
            // RefreshData only uses _lastFilterCriteria when GetDefaultFilterFor returns null.
            // With a preset button checked, this refresh shows the preset, and the stored criteria
            // wait until Custom Filter is chosen.
            RefreshData(false);
        }

        /// <summary>
        /// Clearing the stored criteria makes the Custom Filter show every valid account.
        /// </summary>
        private void CriteriaPanel1ResetCriteria(object sender, EventArgs e)
        {
            _lastFilterCriteria = null;
            
            RefreshData(false);
        }

        /// <summary>
        /// Reacts only to the button becoming checked. Each radio change fires twice, once for the
        /// button losing its check and once for the one gaining it, and only one refresh is wanted.
        /// </summary>
        private void FilterRadioButtonsCheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && !_initializing)
            {
                // The panel is shown or hidden before the refresh starts, so it matches the newly
                // checked button.
                ToggleCustomFilterPanel();
                try
                {
                    // A NullReferenceException from this refresh is caught and ignored here, so
                    // the radio change still completes.
                    RefreshData(false);    
                }
                catch (NullReferenceException)
                {
                }
                
            }
        }

        /// <summary>
        /// Header-row double-clicks have a negative row index and do not open the editor.
        /// </summary>
        private void GridGiftCertificatesCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                EditPaymentAccount();
            }
        }

        private void EditPaymentAccount()
        {
            // The invoice comes from the first selected row and is null when its lookup fails.
            // isAdd is false, and the type is read from the same row.
            ShowAndRefresh(GetSelectedPaymentAccountsInvoice(), false, ItemType());
        }

        /// <summary>
        /// The type is read from the Type column's display text; any value other than "Gift
        /// Certificate" is treated as PrePaid. The first selected row decides, so at least one row
        /// must be selected.
        /// </summary>
        private PaymentAccountBase.PaymentAccountType ItemType()
        {
            // Example: "Gift Certificate" gives GiftCertificate; any other text, or a null cell,
            // gives PrePaid. With no selection, SelectedRows[0] throws.
            return (string) gridGiftCertificates.SelectedRows[0].Cells["colType"].Value == "Gift Certificate"
                       ? PaymentAccountBase.PaymentAccountType.GiftCertificate
                       : PaymentAccountBase.PaymentAccountType.PrePaid;
        }

        /// <summary>
        /// Returns true when no selected row is a gift certificate, and also when nothing is
        /// selected. The process word is put before "ed", so "print" gives "printed". With quiet
        /// set no message is shown, which is how toolbar refreshes call it.
        /// </summary>
        private bool AllSelectedItemsArePrePaids(string process, bool quiet)
        {
            // The first gift certificate row ends the scan. Example: of three selected rows, if
            // the second is a gift certificate the method returns false at that row and shows no
            // message.
            if (gridGiftCertificates.SelectedRows.Count != 0) foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
            {
                if ((string)row.Cells["colType"].Value == "Gift Certificate")
                {
                    return false;
                }
            }

            // When quiet is false the message also appears with nothing selected, although no row
            // is prepaid.
            if (!quiet) MessageBox.Show(
                this,
                "All selected Items are PrePaid accounts and can not be " + process + "ed.",
                Messages.Error,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1
                );

            return true;
        }

        /// <summary>
        /// Returns true only when at least one selected row is not a gift certificate and the user
        /// answers No to going on with just the gift certificates. No is the default button, so
        /// pressing Enter cancels.
        /// </summary>
        private bool DontProcessBecauseSomeItemsArePrePaids(string process)
        {
            bool someArePrePaids = false;

            if (gridGiftCertificates.SelectedRows.Count == 0)
            {
                foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
                {
                    if ((string) row.Cells["colType"].Value != "Gift Certificate")
                    {
                        someArePrePaids = true;
                        break;
                    }
                }
            }
            else
            {
                foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
                {
                    if ((string)row.Cells["colType"].Value != "Gift Certificate")
                    {
                        someArePrePaids = true;
                        break;
                    }
                }
            }

            // The dialog is only shown when someArePrePaids is true. Answering Yes returns false,
            // so the caller goes on and skips the prepaid rows itself; answering No returns true
            // and the caller stops.
            return someArePrePaids && MessageBox.Show(this,
                                                  String.Format(
                                                      "Prepaid accounts can not be {0}ed, {0} only the Gift Certificates?",
                                                      process),
                                                  "Gift Certificates Only",
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question,
                                                  MessageBoxDefaultButton.Button2) == DialogResult.No;
        }
        
        public override void ShowEdit()
        {
            // The toolbar's Edit and the context menu's Edit both end here.
            EditPaymentAccount();
        }

        /// <summary>
        /// Loads the invoice for each selected row by its confirmation number, one lookup per row,
        /// in grid selection order.
        /// </summary>
        public List<Invoice> GetSelectedPaymentAcountInvoices()
        {
            List<Invoice> invoices = new List<Invoice>();
            List<string> confirmationNumbers = GetSelectedConfirmationNumbers();
            foreach (string confirmationNumber in confirmationNumbers)
            {
                // Two rows that share a confirmation number cause two lookups and two entries in
                // the result.
                invoices.Add(Invoice.Get(confirmationNumber));
            }

            return invoices;
        }

        private List<string> GetSelectedConfirmationNumbers()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod()))
            {
                List<string> confirmationNumbers = new List<string>();
                foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
                {
                    // The cell value is cast to string; a null cell adds a null entry.
                    confirmationNumbers.Add((string)row.Cells["colInvoiceNumber"].Value);
                }

                return confirmationNumbers;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the lookup throws. The exception is logged
        /// instead of shown, because toolbar updates call this on every selection change.
        /// </summary>
        private Invoice GetSelectedPaymentAccountsInvoice()
        {
            using (Log.PushContext(MethodBase.GetCurrentMethod().DeclaringType.Name,
                                  MethodBase.GetCurrentMethod().Name))
            {
                if (gridGiftCertificates.SelectedRows.Count < 1)
                {
                    return null;
                }

                try
                {
                    // With several rows selected, only the first entry of SelectedRows is used.
                    return Invoice.Get((string) gridGiftCertificates.SelectedRows[0].Cells["colInvoiceNumber"].Value);
                }
                catch (Exception ex)
                {
                    Log.Error(
                        String.Format(
                            "{0} while attempting to fetch selected invoice.",
                            ex.GetType().Name),
                        ex);
                    return null;
                }
            }
        }

        public override void ShowAdd()
        {
            ShowAddGc();
        }

        public override void ShowAddAlternate(int index)
        {
            ShowAddPrePaid();
        }

        /// <summary>
        /// A new prepaid account is sold on a new point-of-sale invoice. Users without update
        /// permission stop at the permission check.
        /// </summary>
        public void ShowAddPrePaid()
        {
            if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
            {
                return;
            }

            Invoice invoiceForNewAccount = Invoice.New(Session.State.Token);
            invoiceForNewAccount.Type = Invoice.InvoiceType.RetailSale;
            // isAdd is true, and the type opens the editor for a prepaid account.
            ShowAndRefresh(invoiceForNewAccount, true, PaymentAccountBase.PaymentAccountType.PrePaid);
        }

        /// <summary>
        /// Follows the same flow as ShowAddPrePaid, but the editor opens for a gift certificate.
        /// </summary>
        public void ShowAddGc()
        {
            if (!LockablePmsForm.AssertUpdatePmsDataPermission(Parent, Session.ActiveUser))
            {
                return;
            }

            Invoice invoiceForNewAccount = Invoice.New(Session.State.Token);
            invoiceForNewAccount.Type = Invoice.InvoiceType.RetailSale;
            ShowAndRefresh(invoiceForNewAccount, true, PaymentAccountBase.PaymentAccountType.GiftCertificate);
        }

        /// <summary>
        /// The editor is shown first and the list is refreshed after it, so adds and edits made in
        /// it appear straight away.
        /// </summary>
        private void ShowAndRefresh(Invoice invoiceForItem, bool isAdd, PaymentAccountBase.PaymentAccountType type)
        {
            ReservationEdit.ShowReservationEdit(invoiceForItem, isAdd, ParentForm, type);
            RefreshData(false);
        }

        private void GridGiftCertificatesKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && gridGiftCertificates.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditPaymentAccount();
            }
        }

        /// <summary>
        /// Mirrors the toolbar flags onto the context menu. For a single row Delete is further
        /// limited to invoices that report CanBeDeleted, and it is hidden entirely for users
        /// without delete permission.
        /// </summary>
        protected override void OnToolbarOptionsChanged()
        {
            // The base runs first, then the menu items are brought in line with the flags that
            // GetToolbarOptions returns.
            base.OnToolbarOptionsChanged();

            ToolbarOptions toolbarOptions = GetToolbarOptions();

            btnMenuAddGiftCertificate.Enabled = ((toolbarOptions.Options & ToolbarOptions.OptionFlags.Add) == ToolbarOptions.OptionFlags.Add);
            btnMenuAddPrePaid.Enabled = ((toolbarOptions.Options & ToolbarOptions.OptionFlags.AddAlternate) == ToolbarOptions.OptionFlags.AddAlternate);
            btnMenuEdit.Enabled = ((toolbarOptions.Options & ToolbarOptions.OptionFlags.Edit) == ToolbarOptions.OptionFlags.Edit);
            btnMenuDelete.Enabled = ((toolbarOptions.Options & ToolbarOptions.OptionFlags.Delete) == ToolbarOptions.OptionFlags.Delete);

            // On every single-row selection change this looks up the invoice; a failed lookup
            // returns null, which disables Delete.
            if (gridGiftCertificates.SelectedRows.Count == 1)
            {
                Invoice selectedInvoice = GetSelectedPaymentAccountsInvoice();
                btnMenuDelete.Enabled = selectedInvoice != null && selectedInvoice.CanBeDeleted;
            }

            // Visibility is set separately from Enabled, so for a user without delete permission
            // the item is hidden whatever its enabled state.
            btnMenuDelete.Visible = Session.ActiveUser.DeletePermission;

            // One quiet check sets both items.
            btnMenuPrint.Enabled = btnMenuEmail.Enabled = !AllSelectedItemsArePrePaids("enable", true);
        }

        private void BtnMenuAddGiftCertificateClick(object sender, EventArgs e)
        {
            ShowAddGc();
        }

        private void BtnMenuAddPrePaidClick(object sender, EventArgs e)
        {
            ShowAddPrePaid();
        }

        private void BtnMenuEditClick(object sender, EventArgs e)
        {
            ShowEdit();
        }

        private void BtnMenuDeleteClick(object sender, EventArgs e)
        {
            // The menu's Delete is enabled only while a row is selected, which PerformDelete needs
            // because it reads SelectedRows[0].
            PerformDelete();
        }

        #endregion

        #region DataFilters-Events

        /// <summary>
        /// Quick search filters the last loaded collection in memory; it does not query again.
        /// Empty text behaves as Clear and restores the full list.
        /// </summary>
        private void FindNow()
        {
            if (string.IsNullOrEmpty(_quicksearchtext))
            {
                Clear();
                return;
            }

            // Each search starts from the full loaded list, not from the previous result. Example:
            // searching "SMITH" and then "JON" filters the whole list for "JON", not the SMITH
            // rows.
            _lastCollection = _lastCollectionUnfiltered.QuickSearchFilter(_quicksearchtext);
            _searchFilterName = "quick search";
            // Clear is enabled only while a search result is shown, and Clear turns it off again.
            quickSearch.ClearEnabled = true;
            DisplayData();
        }

        private void Clear()
        {
            quickSearch.ClearEnabled = false;
            // There is no database call: the list falls back to the collection last loaded by
            // Requery and to its filter name.
            _lastCollection = _lastCollectionUnfiltered;
            _searchFilterName = _nonQuickSearchFilterName;
            DisplayData();
        }

        public override void HandleKeyDown(KeyEventArgs e)
        {
            // Key downs are always forwarded to quick search; only key presses are held back while
            // the custom filter panel is showing.
            quickSearch.HandleKeyDown(e);
        }

        /// <summary>
        /// While the custom filter panel is showing, keystrokes are left to it instead of being
        /// sent into quick search.
        /// </summary>
        public override void HandleKeyPress(KeyPressEventArgs e)
        {
            if (!panCustomFilter.Visible)
            {
                quickSearch.HandleKeyPress(e);
            }
        }

        public override bool CheckIsInputKey(Keys keyData)
        {
            // Whether a key counts as input is decided by the quick search strip alone.
            return quickSearch.CheckIsInputKey(keyData);
        }

        private void QuickSearchClear(object sender, EventArgs e)
        {
            // Emptying the text means the next RefreshData binds the full list rather than
            // searching again.
            _quicksearchtext = "";
            Clear();
        }

        private void QuickSearchFindNow(object sender, EventArgs e)
        {
            // The strip's text is stored first so RefreshData can re-run it later; empty text
            // leads FindNow to call Clear.
            _quicksearchtext = quickSearch.Text;
            FindNow();
        }
        #endregion

        #region Delete/Context Menu
        /// <summary>
        /// More than one selected row goes to the batch path, which skips used items. A single row
        /// goes through the per-item confirm-and-check path. At least one row must be selected,
        /// because SelectedRows[0] is read directly.
        /// </summary>
        public override void PerformDelete()
        {
            // Example: three selected rows take the batch path with its count-based confirmation;
            // one row takes the single-item path, whose confirmation names the item.
            if (gridGiftCertificates.SelectedRows.Count > 1)
            {
                PerformDeleteCertificates();
                return;
            }

            // This confirmation number identifies the invoice that the single-item path loads and
            // edits.
            string confirmationNumber = (string) gridGiftCertificates.SelectedRows[0].Cells["colInvoiceNumber"].Value;

            PerformDelete(confirmationNumber);
        }

        private List<ProductBase> GetSelectedProducts()
        {
            List<ProductBase> products = new List<ProductBase>();

            string type;
            double id;

            // Results follow SelectedRows order. A row with type text "Gift Certificate" loads a
            // GiftCertificate and every other row loads a PrePaidAccountProduct, each by the
            // hidden product ID, which must be a boxed double.
            foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
            {
                type = (string) row.Cells["colType"].Value;
                id = (double) row.Cells["colProductID"].Value;

                if (type == "Gift Certificate")
                {
                    products.Add(GiftCertificate.Get(id));
                }
                else
                {
                    products.Add(PrePaidAccountProduct.Get(id));
                }
            }

            return products;
        }

        /// <summary>
        /// Deletes every selected item that has never been used; a gift certificate or prepaid
        /// account with a last-used date is counted as unable to be deleted. After confirmation,
        /// each product is deleted, its line item is removed from the invoice found through the
        /// grid row's confirmation number, and that invoice is saved again. An invoice that cannot
        /// be loaded, or a product with no matching line item, ends the loop early without a
        /// refresh.
        /// </summary>
        private void PerformDeleteCertificates()
        {
            List<ProductBase> selectedProducts = GetSelectedProducts();

            // Pass in a rule to check if the gift card can be deleted (ie, not used yet)
            CanOperateInfo<ProductBase> info = new CanOperateInfo<ProductBase>(selectedProducts, delegate(ProductBase prod)
                                                                                                     {
                                                                                                         // The rule is applied to each product; any product
                                                                                                         // type other than gift certificate or prepaid
                                                                                                         // account counts as unable to be deleted.
                                                                                                         if (prod.Type ==
                                                                                                             ProductBaseType.GiftCertificate)
                                                                                                         {
                                                                                                             DateTime? lastUsedDate =
                                                                                                                 ((GiftCertificate)prod).GetLastUsed();
                                                                                                             return !lastUsedDate.HasValue;
                                                                                                         }
                                                                                                         else if (prod.Type ==
                                                                                                             ProductBaseType.PrePaidAccount)
                                                                                                         {
                                                                                                             DateTime? lastUsedDate =
                                                                                                                 ((PrePaidAccountProduct)prod).GetLastUsed();
                                                                                                             return !lastUsedDate.HasValue;
                                                                                                         }
                                                                                                         return false;
                                                                                                     });

            // Nothing qualifies, so there is nothing to confirm.
            if (info.CanOperate == 0)
            {
                PmsForm.ShowMessage(this, "There are no reservations suitable for deleting.");
                return;
            }

            if (info.CannotOperate > 0)
            {
                
                // CanOperate fills {2} and CannotOperate fills {0}, so the deletable count comes
                // first in the sentence although its arguments are listed later. Cancel stops
                // before anything is deleted.
                if(PmsForm.ShowDefaultOKCancelWarning
                    (this, "Delete", String.Format("{2} {3} will be deleted. {0} {1} not suitable for deleting.", info.CannotOperate, 
                    Str.Pluralize(info.CannotOperate, "item is", "items are"), info.CanOperate, Str.Pluralize(info.CanOperate, "item", "items"))) ==
                        DialogResult.Cancel )
                {
                    return;
                }
            }
            else
            {
                if (PmsForm.ShowDefaultOKCancelWarning
                    (this, "Delete", String.Format("{0} {1} will be deleted.", info.CanOperate, Str.Pluralize(info.CanOperate, "item", "items"))) ==
                        DialogResult.Cancel)
                {
                    return;
                }
            }

            string confirmationNumber;
            double id;
            Invoice invoice;

            Container foundContainer;
            LineItem foundLineItem;
            bool lineItemFound;


            foreach (ProductBase product in selectedProducts)
            {
                confirmationNumber = null;
                
                // The grid row for this product is found by matching the product ID, which gives
                // the invoice that holds its line item.
                foreach (DataGridViewRow dataGridViewRow in gridGiftCertificates.SelectedRows)
                {
                    // Matching uses the hidden product ID, and the first selected row with that ID
                    // supplies the confirmation number.
                    id = (double)dataGridViewRow.Cells["colProductID"].Value;
                    if (id == product.ID)
                    {
                        confirmationNumber = (string) dataGridViewRow.Cells["colInvoiceNumber"].Value;
                        break;
                    }
                }

                

                // A product whose row has no confirmation number is passed over, and the loop
                // moves on to the next product.
                if(!string.IsNullOrEmpty(confirmationNumber))
                {
                    invoice = Invoice.Get(confirmationNumber);

                    if (invoice == null)
                        return;

                    foundContainer = null;
                    foundLineItem = null;
                    lineItemFound = false;

                    foreach (Container container in invoice.Containers)
                    {
                        foreach (LineItem item in container.LineItems)
                        {
                            // Only the first line item with this product ID is taken; breaking out
                            // of both loops leaves foundContainer and foundLineItem pointing at
                            // it.
                            if (item.ProductID == product.ID && item.ProductID != null)
                            {
                                lineItemFound = true;
                                foundLineItem = item;
                                foundContainer = container;
                                break;
                            } 
                        }
                        
                        if (lineItemFound)
                        {
                            break;
                        }
                    }

                    if (!lineItemFound)
                    {
                        return;
                    }
                    else
                    {
                        if (product.Type == ProductBaseType.GiftCertificate)
                        {
                            GiftCertificate.Delete(product.ID);
                        }
                        else if (product.Type == ProductBaseType.PrePaidAccount)
                        {
                            PrePaidAccountProduct.Delete(product.ID);
                        }


                        foundContainer.LineItems.Remove(foundLineItem);
                        // SaveInvoiceAfterLineItemEdit shows its own error and returns normally,
                        // so after a failed save the loop continues with the next product.
                        SaveInvoiceAfterLineItemEdit(invoice);
                    }
                }

            }

            // Reached only when the loop finishes without an early return.
            RefreshData(false);
        }

        /// <summary>
        /// Single-item delete. The line item must exist on the invoice before the user is asked. No
        /// is the default answer. A used item is not deleted, and a message says why. The invoice
        /// is saved again only when the product was actually deleted.
        /// </summary>
        private void PerformDelete(string confirmationNumber)
        {
            // All three values come from the first selected row, the same row that supplied
            // confirmationNumber.
            string chosenType = (string)gridGiftCertificates.SelectedRows[0].Cells["colType"].Value;
            string number = (string)gridGiftCertificates.SelectedRows[0].Cells["colNumber"].Value;
            double productID = (double)gridGiftCertificates.SelectedRows[0].Cells["colProductID"].Value;

            Invoice invoice = Invoice.Get(confirmationNumber);

            if (invoice == null)
                return;

            Container foundContainer = null;
            LineItem foundLineItem = null;
            bool lineItemFound = false;

            // The line item is found before the question is asked, so the user is never asked
            // about an item whose invoice has no matching line.
            foreach (Container container in invoice.Containers)
            {
                foreach (LineItem item in container.LineItems)
                {
                    if (item.ProductID == productID && item.ProductID != null)
                    {
                        lineItemFound = true;
                        foundLineItem = item;
                        foundContainer = container;
                        break;
                    }
                }

                if (lineItemFound)
                {
                    break;
                }
            }

            if (!lineItemFound)
            {
                return;
            }

            // Example: type "Gift Certificate" and number "1234" give "Are you sure you want to
            // delete 'Gift Certificate 1234'?".
            string sentence = String.Format("Are you sure you want to delete '{0} {1}'?", chosenType, number);
            
            if (MessageBox.Show(this,
                                 sentence,
                                 "Confirm Delete",
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Question,
                                 MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Stays empty only when the product was deleted, which is the condition for
                // editing the invoice below.
                string alert = "";
                if (chosenType == "Gift Certificate")
                {
                    GiftCertificate gc = GiftCertificate.Get(productID);
                    DateTime? lastUsedDate = gc.GetLastUsed();
                    if (lastUsedDate != null)
                    {
                        alert = " Unable to deleted the GiftCertificate because it has been previously used";
                    }
                    else
                    {
                        GiftCertificate.Delete(productID);
                    }
                }
                else
                {
                    // Any type text other than "Gift Certificate" takes this branch, the same rule
                    // ItemType uses.
                    PrePaidAccountProduct ppa = PrePaidAccountProduct.Get(productID);
                    if (ppa.GetLastUsed() != null)
                    {
                        alert = " Unable to deleted the PrePaid Account because it has been previously used";
                    }
                    else
                    {
                        PrePaidAccountProduct.Delete(productID);
                    }
                }

                if (string.IsNullOrEmpty(alert))
                {
                    foundContainer.LineItems.Remove(foundLineItem);
                    SaveInvoiceAfterLineItemEdit(invoice);
                }
                else
                {
                    MessageBox.Show(alert, "Delete Error");
                }
            }

            // Runs whether the answer was Yes or No, but not after the early returns above.
            RefreshData(false);
        }

        /// <summary>
        /// Taxes are recalculated after a line item is removed so the saved invoice totals reflect
        /// the removal. Save errors are shown to the user rather than passed on.
        /// </summary>
        private void SaveInvoiceAfterLineItemEdit(Invoice invoice)
        {
            try
            {
                invoice.RecalculateTaxes();
                invoice.ApplyEdit();
                invoice.Save();
            }
            catch (Exception exc)
            {
                MessageBox.Show(
                        this,
                        exc.Message,
                        Messages.Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1
                        );
            }
        }

        /// <summary>
        /// Enter opens the editor and Delete deletes; both need a selection.
        /// </summary>
        private void GridGiftCertificatesKeyUp(object sender, KeyEventArgs e)
        {
            // Enter opens the same editor that EditPaymentAccount opens, built from the first
            // selected row.
            if (e.KeyCode == Keys.Return && gridGiftCertificates.SelectedRows.Count > 0)
            {
                e.Handled = true;
                ShowAndRefresh(GetSelectedPaymentAccountsInvoice(), false, ItemType());
            }

            // Delete uses the same routing as the toolbar, so several selected rows take the batch
            // path.
            if (e.KeyCode == Keys.Delete && gridGiftCertificates.SelectedRows.Count > 0)
            {
                e.Handled = true;
                PerformDelete();
            }
        }

        public override void PerformPrintMulti(ToolStripDropDown dropDown)
        {
            // The toolbar's print dropdown is filled by the same PrepMenu as the context menu,
            // with PrintClicked attached.
            MouseDelegate printdel = PrintClicked;
            PrepMenu(dropDown.Items, printdel);
        }

        public override void PerformEmailMulti(ToolStripDropDown dropDown)
        {
            // The email dropdown is filled the same way, with EmailClicked attached.
            MouseDelegate emaildel = EmailClicked;
            PrepMenu(dropDown.Items, emaildel);
        }

        /// <summary>
        /// Refills a print or email dropdown with the latest active revision of each gift
        /// certificate purchase confirmation template. The default template is shown in bold. Each
        /// item's tag carries its template, which the click handler reads back.
        /// </summary>
        private void PrepMenu(ToolStripItemCollection items, MouseDelegate mouseDelegate)
        {
            // Cleared first, so items from earlier openings do not pile up.
            items.Clear();

            // Templates are fetched on every call, and a call happens each time a menu is
            // prepared.
            TemplateCollection templates = TemplateCollection.Get(Session.State.Token, TemplateType.BE_GCReceipt);

            ToolStripMenuItem item;
            ReportTemplateTag tag;

            foreach (Template template in templates.LatestActiveRevisions.Values)
            {
                item = new ToolStripMenuItem();
                tag = new ReportTemplateTag();
                tag.Template = template;
                // Index is 0 for every item built here.
                tag.Index = 0;
                item.Tag = tag;

                item.Text = template.Name;

                // Matched by ID, so the default template's entry is the one drawn in bold.
                if (template.ID == templates.DefaultTemplate.ID)
                {
                    item.Font = new Font(Font, FontStyle.Bold);
                }

                items.Add(item);

                // MouseDown is used instead of Click. The handler closes the menus itself before
                // showing any dialog.
                item.MouseDown += mouseDelegate.Invoke;
            }
        }

        /// <summary>
        /// Emails each selected gift certificate with the chosen template and skips prepaid rows.
        /// The first failure stops the loop, and the error is logged and shown.
        /// </summary>
        public void EmailClicked(object sender, MouseEventArgs e)
        {
            // Both checks run with quiet set to false, so the user sees why nothing is sent or can
            // choose to send only the gift certificates.
            if (AllSelectedItemsArePrePaids("email", false))
            {
                return;
            }

            if (DontProcessBecauseSomeItemsArePrePaids("email"))
            {
                return;
            }

            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            ReportTemplateTag tag = (ReportTemplateTag)clickedItem.Tag;
            Template template = tag.Template;

            // The menu is closed and the grid repainted before the sends start, so the screen is
            // not left with an open menu while they run.
            CloseMenu(clickedItem);
            gridGiftCertificates.Refresh();

            try
            {
                foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
                {
                    // Prepaid rows are skipped because the earlier question only let the user go
                    // on with the gift certificates.
                    if (((string)row.Cells["colType"].Value) != "Gift Certificate")
                        continue;

                    Invoice invoice = Invoice.Get((string)row.Cells["colInvoiceNumber"].Value);
                    // The invoice comes from the confirmation number and the account from the
                    // hidden ID column, which must hold a boxed double.
                    GiftCertificateAccount gcAccount = GiftCertificateAccount.Get((double)row.Cells["colID"].Value);
                    // A new manager is made for each row from the manager carried in the menu
                    // item's tag.
                    GCReportManager manager = new GCReportManager(tag.Manager);
                    manager.SendEmail(_desktop, tag, invoice, template, gcAccount);
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("{0} occurred sending email!", ex.GetType().Name), ex);
                MessageBox.Show(
                    this,
                    ex.Message,
                    Messages.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1
                    );
            }
        }

        /// <summary>
        /// Prints with the chosen template. A single row is generated and opened in the report
        /// viewer; several rows are generated together, with prepaid rows skipped, and sent as one
        /// batch print. The menus are closed before any message box can appear.
        /// </summary>
        public void PrintClicked(object sender, MouseEventArgs e)
        {
            // Because of the as cast, a sender that is not a menu item ends the handler without
            // any message.
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;

            if (clickedItem == null)
            {
                return;
            }

            ReportTemplateTag tag = (ReportTemplateTag)clickedItem.Tag;
            Template template = tag.Template;
            // Only the RTF form of the template is used for printing.
            ReportTemplate report = template[TemplateFormat.Rtf];

            // The context menu, this item's dropdown and the strip that owns the item are all
            // closed before any check below can show a message.
            menuContext.Close();
            clickedItem.DropDown.Close();
            clickedItem.Owner.Hide();

            if (AllSelectedItemsArePrePaids("print", false))
            {
                return;
            }

            if (DontProcessBecauseSomeItemsArePrePaids("print"))
            {
                return;
            }

            if (gridGiftCertificates.SelectedRows.Count == 1)
            {
                object doc = null;
                // With one row selected, the checks above have already stopped if it is prepaid,
                // so no type test is needed here.
                GiftCertificateAccount account = GiftCertificateAccount.Get((double)gridGiftCertificates.SelectedRows[0].Cells["colID"].Value);
                // The document is generated inside a long operation; the viewer only opens once
                // doc has been assigned.
                new LongOperation(this, new ThreadStart(() =>
                {
                                                            GiftCertificateDocument giftCertDoc = new GiftCertificateDocument(Session.State, account);
                                                            doc = ReportEngine.Generate(report, report.Analyze(giftCertDoc.FieldInfo), null, giftCertDoc);
                                                        }), false);
                // doc is cast to string for the viewer, which is titled with the account's name.
                Desktop.ViewReport("Gift Certificate " + account.Name, (string)doc);
            }
            else
            {
                // The documents are collected inside the long operation and printed together
                // afterwards.
                CustomerReportManager printManager = new CustomerReportManager(new ReportTemplateManager());
                List<string> docs = new List<string>();

                new LongOperation(this, new ThreadStart(() =>
                {
                    string doc;
                    // Prepaid rows are skipped because the user chose to print only the gift
                    // certificates.
                    foreach (DataGridViewRow row in gridGiftCertificates.SelectedRows)
                    {
                        if (((string)row.Cells["colType"].Value) != "Gift Certificate")
                            continue;

                        GiftCertificateAccount gcAccount = GiftCertificateAccount.Get((double)row.Cells["colID"].Value);
                        GiftCertificateDocument gcDoc = new GiftCertificateDocument(Session.State, gcAccount);
                        doc = (string)ReportEngine.Generate(report, report.Analyze(gcDoc.FieldInfo), null, gcDoc);
                        docs.Add(doc);
                    }
                }), false);

                // BatchPrint receives the documents in selected-row order.
                printManager.BatchPrint(docs);
            }
        }
        #endregion

        /// <summary>
        /// The print and email submenus are rebuilt each time the menu opens, so they reflect the
        /// current templates and default.
        /// </summary>
        private void MenuContextOpening(object sender, CancelEventArgs e)
        {
            // On each opening, both submenus are cleared and rebuilt through PrepMenu, each with
            // its own handler.
            MouseDelegate emaildel = EmailClicked;
            MouseDelegate printdel = PrintClicked;

            PrepMenu(btnMenuEmail.DropDownItems, emaildel);
            PrepMenu(btnMenuPrint.DropDownItems, printdel);
        }
    }
}
