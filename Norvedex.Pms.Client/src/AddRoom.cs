/*
 * Lets a user choose rooms, or a lodging package, night by night for a stay, pick a rate type,
 * apply a discount, flat rate or per-night override, and set guest counts or named guests, then
 * hands the result back as a booking container or, in multibook, an invoice. Each public
 * ShowDialog entry point sets a Mode and calls Initialize, which loads rate types, rack rates,
 * availability for every rate type and qualifying packages into dictionaries, restores any booking
 * being edited, and has InitializeGrid turn the selected rate's data into rows (_roomsOrPackages)
 * and nightly cells (_content). The grid reads its cells back through GetRowContent and
 * GetRoomNightContent, which add extra-person fees and the chosen adjustment, and many control
 * handlers end in RefreshContent to reprice package rows, repaint and recompute the total. Results
 * are rebuilt from the live grid selection on demand by GenerateContainer, UpdateNetrateContainer,
 * GenerateMultibookSelection and the OK path of ShowDialogMultibook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using SourceGrid2;
using Cell = SourceGrid2.Cells.Real.Cell;
using Container = Norvedex.Pms.Business.Container;
using LineItemGenerator2 = Norvedex.Pms.Business.LineItemGenerator2;
// the rooms an availability search returns
using PossibleReservations = System.Collections.Generic.List<Norvedex.Pms.Business.AvailableRoom>;

namespace Norvedex.Pms.Client
{
    [Obsolete]
    public class AddRoom : PmsForm
    {
        /// <summary>
        /// Holds this class's name, read through reflection from the declaring type of the method
        /// that runs the static field initializers.
        /// </summary>
        private static readonly string LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Stay total per room id, summed from rack rates in Initialize and read only by the sort
        /// by total price. A room that appears under several rate types keeps the total written
        /// last for it.
        /// </summary>
        Dictionary<double, decimal> _roomTotalAmounts = new Dictionary<double, decimal>();
        /// <summary>
        /// Qualifying packages grouped by the room product id they link to; filled once in
        /// Initialize and read by InitializeGrid when package rows are wanted.
        /// </summary>
        Bag<double, Package> _packagesByRoom = new Bag<double, Package> ();
        /// <summary>
        /// Row model for the room grid: index i is logical grid row i. Each package row follows the
        /// room row it belongs to, and InitializeGrid replaces the whole list on every rebuild, so
        /// any stored row index is valid only until the next rebuild.
        /// </summary>
        List<RoomOrPackageRecord> _roomsOrPackages = new List<RoomOrPackageRecord> ();
        /// <summary>
        /// Every room of the property by id, filled in Initialize. InitializeGrid, the tooltips and
        /// the rack-rate pass index it directly and expect every room id they use to be present.
        /// </summary>
        Dictionary<double, Room> _roomIdToEntity = new Dictionary<double, Room> ();
        /// <summary>
        /// Packages by id, read by GetPackageContainer when a package row is priced.
        /// </summary>
        Dictionary<double, Package> _packageIdToEntity = new Dictionary<double, Package> ();
        /// <summary>
        /// Named guest slots shown in gridAdults and gridChildren. Because these are BindingLists,
        /// adds, removes and slot replacements show up in the bound grids without rebinding. A slot
        /// with id 0 is unassigned.
        /// </summary>
        BindingList<GuestNameRecord> _adultNames = new BindingList<GuestNameRecord> ();
        BindingList<GuestNameRecord> _childNames = new BindingList<GuestNameRecord> ();
        PackageCollection _packageCollection;

        RateTypeCollection _rateTypeCollection;
        ProductTypeCollection _roomTypeCollection;
        /// <summary>
        /// Built once in Initialize so that every repricing of the multibook lines reuses the same
        /// breakdown objects.
        /// </summary>
        WorkingDictionary<int, int, double, Dictionary<DateTime, TaxBreakdown>> _taxBreakdowns;

        /// <summary>
        /// Stay bounds shared by every pricing and selection method. Initialize sets all three
        /// together, and after it runs _endDate equals _startDate plus _days minus 1.
        /// </summary>
        DateTime _startDate;
        DateTime _endDate;
        int _days;

        /// <summary>
        /// The booking being edited or moved to another room. Initialize and GetRateCriteria read
        /// it only in Edit and NetrateChangeRoom, and UpdateNetrateContainer changes its lines in
        /// place.
        /// </summary>
        Container _lodgingContainer;

        /// <summary>
        /// Shared with _lineItemGenerator, which the constructor builds over this same cache, so
        /// both resolve users, rooms and packages through one object.
        /// </summary>
        EntityCache _entityCache = new EntityCache ();
        /// <summary>
        /// _overrideRateRecords is the per-night list bound to gridOverrides and is what pricing
        /// reads. _overrideRates is the plain list that comes in from a booking and goes out on
        /// returned containers; PrepareReturnOverrideRates copies the record values into it.
        /// </summary>
        List<OverrideRateRecord> _overrideRateRecords;
        List<decimal> _overrideRates;

        /// <summary>
        /// Set through PrimaryContactID. When present it is placed in the first adult slot of the
        /// named list.
        /// </summary>
        GuestNameRecord _primaryContactRecord;
        /// <summary>
        /// Follows the checked adjustment radio button and decides which text box is enabled.
        /// Pricing and the returned containers read the radio buttons themselves, not this field.
        /// </summary>
        RateAdjustmentType _rateAdjustmentMode;
        /// <summary>
        /// Builds the lite lodging and package containers used for pricing, totals and the returned
        /// booking.
        /// </summary>
        LineItemGenerator _lineItemGenerator;
        /// <summary>
        /// Result of the most recent minimum-stay check; its Message is what the warnings show
        /// after a violation.
        /// </summary>
        AvailabilitySearch.CheckMinStayResults _lastCheckMinStayResults;

        /// <summary>
        /// Mirrors cbShowPackages; InitializeGrid adds package rows only while it is true.
        /// </summary>
        bool _showPackages = false;
        /// <summary>
        /// Current rate type. It keys _availability, the tax breakdowns and the returned line
        /// rates, so it has to be set before InitializeGrid runs.
        /// </summary>
        RateType _selectedRate;

        /// <summary>
        /// Room preselected by the occupancy map or quick booking; ShowDialogInternal loads it only
        /// for a positive id, and it stays null otherwise.
        /// </summary>
        Room _reservationDefaultRoom;

        Control _owner;

        /// <summary>
        /// Quick-booking inputs set by its ShowDialog overload before Initialize: whether to show
        /// packages, a guest count applied at the very end, and the package to preselect.
        /// </summary>
        bool _injectedShowPackages;
        int _injectedNumOfGuests;
        double _injectedPackageId;

        /// <summary>
        /// Each public entry point sets one mode: ShowDialog with dates gives Add, with a room id
        /// AddFromOccupancyMap, with rate and package details AddFromQuickBooking, with a container
        /// Edit; ShowDialogForNetRate gives NetrateChangeRoom and ShowDialogMultibook gives
        /// Multibook.
        /// </summary>
        enum Mode { AddFromOccupancyMap, Add, Edit, NetrateChangeRoom, Multibook, AddFromQuickBooking };
        Mode _mode = Mode.AddFromOccupancyMap;

        /// <summary>
        /// Outcome of ValidateSelection, acted on by btnOK_Click.
        /// </summary>
        enum ValidationStatus { OK, AllNightsNotAccountedFor, MinimumStayViolated };

        /// <summary>
        /// Row order used by InitializeGrid, set from the sort radio buttons.
        /// </summary>
        enum SortMode { ByName, ByTotalAmount }
        SortMode _sortMode;
        /// <summary>
        /// Chooses which pair of numeric controls counts guests and whether named guest ids are
        /// sent. Starts as ByNumber.
        /// </summary>
        GuestAssignmentMode _assignmentMode = GuestAssignmentMode.ByNumber;
        /// <summary>
        /// Multibook only: the containers handed in, lines set aside because their room has no row
        /// under the current rate, and the invoice built after OK.
        /// </summary>
        List<LineItemGenerator2.ContainerLite> _multibookContainerLites;
        Dictionary<LineItemGenerator2.ContainerLite, List<LineItemGenerator2.LineItemLite>> _multibookSetAsideLines = new Dictionary<LineItemGenerator2.ContainerLite, List<LineItemGenerator2.LineItemLite>>();
        Invoice _multibookReturnInvoice;

        /// <summary>
        /// Availability and rates for every rate type, keyed by rate type id, then room id, then
        /// date. Initialize fills it for all rate types at once, so changing the rate only rebuilds
        /// the grid from this table and runs no new search.
        /// </summary>
        private WorkingDictionary<double, WorkingDictionary<double, WorkingDictionary<DateTime, RoomNightInfo>>> _availability;

        /// <summary>
        /// Night cells for the selected rate, indexed [row, night] to match _roomsOrPackages;
        /// rebuilt by InitializeGrid.
        /// </summary>
        RoomNightInfo [,] _content;

        /// <summary>
        /// Disposes the designer's component container when disposing, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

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
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
      this.grpSelectRate = new Norvedex.Common.UI.Win.XGroupBox();
      this.layoutSelectRate = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.ddlRateType = new Norvedex.Common.UI.Win.XComboBox();
      this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
      this.grpAdjustRate = new Norvedex.Common.UI.Win.XRadioGroupBox();
      this.gridOverrides = new Norvedex.Pms.UI.Win.PmsDataGridView();
      this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.layoutAdjustRate = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.rbAdjOverride = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbAdjNone = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbAdjFlatRate = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbAdjPercent = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbAdjAmount = new Norvedex.Common.UI.Win.XRadioButton();
      this.txtAdjFlatRate = new Norvedex.Common.UI.Win.XTextBox();
      this.txtAdjAmount = new Norvedex.Common.UI.Win.XTextBox();
      this.txtAdjPercent = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
      this.grpSelectGuests = new Norvedex.Common.UI.Win.XGroupBox();
      this.panGuestNumbers = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.linkShowGuestNames = new Norvedex.Common.UI.Win.XLinkLabel();
      this.nudAdults = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.xLabel5 = new Norvedex.Common.UI.Win.XLabel();
      this.lblAssignGuestsByName = new Norvedex.Common.UI.Win.XLabel();
      this.nudChildren = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.layoutBottom = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.lblTotal = new Norvedex.Common.UI.Win.XLabel();
      this.btnCancel = new Norvedex.Common.UI.Win.XButton();
      this.btnOK = new Norvedex.Common.UI.Win.XButton();
      this.lblTotalBreakdown = new Norvedex.Common.UI.Win.XLabel();
      this.grpGrid = new Norvedex.Common.UI.Win.XGroupBox();
      this.addRoomGrid1 = new Norvedex.Pms.UI.Win.AddRoomGrid();
      this.layoutRoomGridOptions = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.cbShowPackages = new Norvedex.Common.UI.Win.XCheckBox();
      this.rbSortRoomName = new Norvedex.Common.UI.Win.XRadioButton();
      this.rbSortPrice = new Norvedex.Common.UI.Win.XRadioButton();
      this.xLabel7 = new Norvedex.Common.UI.Win.XLabel();
      this.panGridEnable = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
      this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
      this.linkShowGrid = new Norvedex.Common.UI.Win.XLinkLabel();
      this.layoutSelectGuests = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.xLabel9 = new Norvedex.Common.UI.Win.XLabel();
      this.nudAdultsByName = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.gridAdults = new Norvedex.Pms.UI.Win.PmsDataGridView();
      this.colAdultsName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.xLabel11 = new Norvedex.Common.UI.Win.XLabel();
      this.nudChildrenByName = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.gridChildren = new Norvedex.Pms.UI.Win.PmsDataGridView();
      this.colChildrenName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.xLabel10 = new Norvedex.Common.UI.Win.XLabel();
      this.linkHideGuestNames = new Norvedex.Common.UI.Win.XLinkLabel();
      this.panGuestNames = new Norvedex.Common.UI.Win.XPanel();
      this.layoutRemoveGuestNames = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.grpSelectGuestNames = new Norvedex.Common.UI.Win.XGroupBox();
      this.panSpacer1 = new System.Windows.Forms.Panel();
      this.panSpacer2 = new System.Windows.Forms.Panel();
      this.panSpacer3 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.grpSelectRate.SuspendLayout();
      this.layoutSelectRate.SuspendLayout();
      this.grpAdjustRate.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridOverrides)).BeginInit();
      this.layoutAdjustRate.SuspendLayout();
      this.grpSelectGuests.SuspendLayout();
      this.panGuestNumbers.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdults)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChildren)).BeginInit();
      this.layoutBottom.SuspendLayout();
      this.grpGrid.SuspendLayout();
      this.layoutRoomGridOptions.SuspendLayout();
      this.panGridEnable.SuspendLayout();
      this.layoutSelectGuests.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdultsByName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridAdults)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChildrenByName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridChildren)).BeginInit();
      this.panGuestNames.SuspendLayout();
      this.layoutRemoveGuestNames.SuspendLayout();
      this.grpSelectGuestNames.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpSelectRate
      // 
      this.grpSelectRate.AutoSize = true;
      this.grpSelectRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.grpSelectRate.AutosizeWidth = true;
      this.grpSelectRate.Controls.Add(this.layoutSelectRate);
      this.grpSelectRate.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpSelectRate.Location = new System.Drawing.Point(5, 163);
      this.grpSelectRate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
      this.grpSelectRate.Name = "grpSelectRate";
      this.grpSelectRate.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.grpSelectRate.Size = new System.Drawing.Size(642, 49);
      this.grpSelectRate.TabIndex = 1;
      this.grpSelectRate.TabStop = false;
      this.grpSelectRate.Text = "2. Select Rate";
      // 
      // layoutSelectRate
      // 
      this.layoutSelectRate.AutoSize = true;
      this.layoutSelectRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutSelectRate.ColumnCount = 2;
      this.layoutSelectRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectRate.Controls.Add(this.ddlRateType, 0, 0);
      this.layoutSelectRate.Controls.Add(this.xLabel2, 1, 0);
      this.layoutSelectRate.Location = new System.Drawing.Point(6, 16);
      this.layoutSelectRate.Name = "layoutSelectRate";
      this.layoutSelectRate.RowCount = 1;
      this.layoutSelectRate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutSelectRate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
      this.layoutSelectRate.Size = new System.Drawing.Size(613, 27);
      this.layoutSelectRate.TabIndex = 3;
      // 
      // ddlRateType
      // 
      this.ddlRateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlRateType.FormattingEnabled = true;
      this.ddlRateType.Location = new System.Drawing.Point(3, 3);
      this.ddlRateType.Name = "ddlRateType";
      this.ddlRateType.Size = new System.Drawing.Size(188, 21);
      this.ddlRateType.TabIndex = 0;
      this.ruleValidationProvider.SetValidateRules(this.ddlRateType, true);
      this.ddlRateType.SelectedValueChanged += new System.EventHandler(this.ddlRateType_SelectedValueChanged);
      // 
      // xLabel2
      // 
      this.xLabel2.AutoSize = true;
      this.xLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel2.Location = new System.Drawing.Point(194, 0);
      this.xLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel2.Name = "xLabel2";
      this.xLabel2.Size = new System.Drawing.Size(416, 27);
      this.xLabel2.TabIndex = 1;
      this.xLabel2.Text = "(When you change this selection, the rates and adjustments below will be recalcul" +
    "ated)";
      this.xLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel2.UseMnemonic = false;
      this.xLabel2.UseTransparentPainting = false;
      // 
      // grpAdjustRate
      // 
      this.grpAdjustRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.grpAdjustRate.Controls.Add(this.gridOverrides);
      this.grpAdjustRate.Controls.Add(this.layoutAdjustRate);
      this.grpAdjustRate.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpAdjustRate.Location = new System.Drawing.Point(5, 215);
      this.grpAdjustRate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
      this.grpAdjustRate.Name = "grpAdjustRate";
      this.grpAdjustRate.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.grpAdjustRate.SelectedIndex = -1;
      this.grpAdjustRate.SelectedValue = null;
      this.grpAdjustRate.Size = new System.Drawing.Size(642, 140);
      this.grpAdjustRate.TabIndex = 2;
      this.grpAdjustRate.TabStop = false;
      this.grpAdjustRate.Text = "3. Add Adjustments";
      // 
      // gridOverrides
      // 
      this.gridOverrides.AllowUserToAddRows = false;
      this.gridOverrides.AllowUserToDeleteRows = false;
      this.gridOverrides.AllowUserToOrderColumns = true;
      this.gridOverrides.AllowUserToResizeColumns = false;
      this.gridOverrides.AllowUserToResizeRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
      this.gridOverrides.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.gridOverrides.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridOverrides.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridOverrides.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.gridOverrides.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridOverrides.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDate,
            this.colAmount});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.gridOverrides.DefaultCellStyle = dataGridViewCellStyle2;
      this.gridOverrides.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.gridOverrides.Location = new System.Drawing.Point(460, 13);
      this.gridOverrides.MultiSelect = false;
      this.gridOverrides.Name = "gridOverrides";
      this.controlPositionProvider.SetPersistLayout(this.gridOverrides, true);
      this.gridOverrides.ReadOnly = true;
      this.gridOverrides.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      this.gridOverrides.RowHeadersVisible = false;
      this.gridOverrides.RowTemplate.Height = 17;
      this.gridOverrides.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.gridOverrides.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridOverrides.ShowCellErrors = false;
      this.gridOverrides.ShowCellToolTips = false;
      this.gridOverrides.ShowEditingIcon = false;
      this.gridOverrides.ShowRowErrors = false;
      this.gridOverrides.Size = new System.Drawing.Size(173, 120);
      this.gridOverrides.TabIndex = 4;
      this.gridOverrides.Visible = false;
      this.gridOverrides.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridOverrides_CellValueChanged);
      this.gridOverrides.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridOverrides_CellValidating);
      // 
      // colDate
      // 
      this.colDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colDate.DataPropertyName = "Date";
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
      this.colDate.DefaultCellStyle = dataGridViewCellStyle3;
      this.colDate.HeaderText = "Date";
      this.colDate.Name = "colDate";
      this.colDate.ReadOnly = true;
      this.colDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.colDate.Width = 36;
      // 
      // colAmount
      // 
      this.colAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colAmount.DataPropertyName = "Value";
      dataGridViewCellStyle4.Format = "#0.00";
      dataGridViewCellStyle4.NullValue = null;
      this.colAmount.DefaultCellStyle = dataGridViewCellStyle4;
      this.colAmount.HeaderText = "Amount";
      this.colAmount.Name = "colAmount";
      this.colAmount.ReadOnly = true;
      this.colAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // layoutAdjustRate
      // 
      this.layoutAdjustRate.ColumnCount = 2;
      this.layoutAdjustRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutAdjustRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutAdjustRate.Controls.Add(this.rbAdjOverride, 0, 4);
      this.layoutAdjustRate.Controls.Add(this.rbAdjNone, 0, 0);
      this.layoutAdjustRate.Controls.Add(this.rbAdjFlatRate, 0, 3);
      this.layoutAdjustRate.Controls.Add(this.rbAdjPercent, 0, 1);
      this.layoutAdjustRate.Controls.Add(this.rbAdjAmount, 0, 2);
      this.layoutAdjustRate.Controls.Add(this.txtAdjFlatRate, 1, 3);
      this.layoutAdjustRate.Controls.Add(this.txtAdjAmount, 1, 2);
      this.layoutAdjustRate.Controls.Add(this.txtAdjPercent, 1, 1);
      this.layoutAdjustRate.Location = new System.Drawing.Point(6, 13);
      this.layoutAdjustRate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.layoutAdjustRate.Name = "layoutAdjustRate";
      this.layoutAdjustRate.RowCount = 5;
      this.layoutAdjustRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutAdjustRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutAdjustRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutAdjustRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutAdjustRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutAdjustRate.Size = new System.Drawing.Size(345, 125);
      this.layoutAdjustRate.TabIndex = 3;
      // 
      // rbAdjOverride
      // 
      this.rbAdjOverride.AutoSize = true;
      this.layoutAdjustRate.SetColumnSpan(this.rbAdjOverride, 2);
      this.rbAdjOverride.Location = new System.Drawing.Point(3, 104);
      this.rbAdjOverride.Name = "rbAdjOverride";
      this.rbAdjOverride.Size = new System.Drawing.Size(162, 17);
      this.rbAdjOverride.TabIndex = 4;
      this.rbAdjOverride.Text = "Override each night manually";
      this.rbAdjOverride.UseVisualStyleBackColor = true;
      this.rbAdjOverride.CheckedChanged += new System.EventHandler(this.rbAdjustments_CheckedChanged);
      // 
      // rbAdjNone
      // 
      this.rbAdjNone.AutoSize = true;
      this.rbAdjNone.Checked = true;
      this.rbAdjNone.Location = new System.Drawing.Point(3, 3);
      this.rbAdjNone.Name = "rbAdjNone";
      this.rbAdjNone.Size = new System.Drawing.Size(93, 17);
      this.rbAdjNone.TabIndex = 0;
      this.rbAdjNone.TabStop = true;
      this.rbAdjNone.Text = "No adjustment";
      this.rbAdjNone.UseVisualStyleBackColor = true;
      this.rbAdjNone.CheckedChanged += new System.EventHandler(this.rbAdjustments_CheckedChanged);
      // 
      // rbAdjFlatRate
      // 
      this.rbAdjFlatRate.AutoSize = true;
      this.rbAdjFlatRate.Location = new System.Drawing.Point(3, 78);
      this.rbAdjFlatRate.Name = "rbAdjFlatRate";
      this.rbAdjFlatRate.Size = new System.Drawing.Size(107, 17);
      this.rbAdjFlatRate.TabIndex = 3;
      this.rbAdjFlatRate.Text = "Flat rate per night";
      this.rbAdjFlatRate.UseVisualStyleBackColor = true;
      this.rbAdjFlatRate.CheckedChanged += new System.EventHandler(this.rbAdjustments_CheckedChanged);
      // 
      // rbAdjPercent
      // 
      this.rbAdjPercent.AutoSize = true;
      this.rbAdjPercent.Location = new System.Drawing.Point(3, 26);
      this.rbAdjPercent.Name = "rbAdjPercent";
      this.rbAdjPercent.Size = new System.Drawing.Size(78, 17);
      this.rbAdjPercent.TabIndex = 1;
      this.rbAdjPercent.Text = "% Discount";
      this.rbAdjPercent.UseVisualStyleBackColor = true;
      this.rbAdjPercent.CheckedChanged += new System.EventHandler(this.rbAdjustments_CheckedChanged);
      // 
      // rbAdjAmount
      // 
      this.rbAdjAmount.AutoSize = true;
      this.rbAdjAmount.Location = new System.Drawing.Point(3, 52);
      this.rbAdjAmount.Name = "rbAdjAmount";
      this.rbAdjAmount.Size = new System.Drawing.Size(76, 17);
      this.rbAdjAmount.TabIndex = 2;
      this.rbAdjAmount.Text = "$ Discount";
      this.rbAdjAmount.UseVisualStyleBackColor = true;
      this.rbAdjAmount.CheckedChanged += new System.EventHandler(this.rbAdjustments_CheckedChanged);
      // 
      // txtAdjFlatRate
      // 
      this.txtAdjFlatRate.Enabled = false;
      this.txtAdjFlatRate.Location = new System.Drawing.Point(116, 78);
      this.txtAdjFlatRate.Name = "txtAdjFlatRate";
      this.txtAdjFlatRate.Size = new System.Drawing.Size(75, 20);
      this.txtAdjFlatRate.TabIndex = 5;
      this.ruleValidationProvider.SetValidateRules(this.txtAdjFlatRate, true);
      this.txtAdjFlatRate.TextChanged += new System.EventHandler(this.txtAdjustments_TextChanged);
      // 
      // txtAdjAmount
      // 
      this.txtAdjAmount.Enabled = false;
      this.txtAdjAmount.Location = new System.Drawing.Point(116, 52);
      this.txtAdjAmount.Name = "txtAdjAmount";
      this.txtAdjAmount.Size = new System.Drawing.Size(75, 20);
      this.txtAdjAmount.TabIndex = 6;
      this.ruleValidationProvider.SetValidateRules(this.txtAdjAmount, true);
      this.txtAdjAmount.TextChanged += new System.EventHandler(this.txtAdjustments_TextChanged);
      // 
      // txtAdjPercent
      // 
      this.txtAdjPercent.Enabled = false;
      this.txtAdjPercent.Location = new System.Drawing.Point(116, 26);
      this.txtAdjPercent.Name = "txtAdjPercent";
      this.txtAdjPercent.Size = new System.Drawing.Size(75, 20);
      this.txtAdjPercent.TabIndex = 7;
      this.ruleValidationProvider.SetValidateRules(this.txtAdjPercent, true);
      this.txtAdjPercent.TextChanged += new System.EventHandler(this.txtAdjustments_TextChanged);
      // 
      // xLabel1
      // 
      this.xLabel1.AutoSize = true;
      this.xLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel1.Location = new System.Drawing.Point(0, 0);
      this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel1.Name = "xLabel1";
      this.xLabel1.Size = new System.Drawing.Size(46, 26);
      this.xLabel1.TabIndex = 0;
      this.xLabel1.Text = "# Adults";
      this.xLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel1.UseMnemonic = false;
      this.xLabel1.UseTransparentPainting = false;
      // 
      // grpSelectGuests
      // 
      this.grpSelectGuests.AutoSize = true;
      this.grpSelectGuests.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.grpSelectGuests.AutosizeWidth = true;
      this.grpSelectGuests.BackColor = System.Drawing.SystemColors.Control;
      this.grpSelectGuests.Controls.Add(this.panGuestNumbers);
      this.grpSelectGuests.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpSelectGuests.Location = new System.Drawing.Point(5, 3);
      this.grpSelectGuests.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
      this.grpSelectGuests.Name = "grpSelectGuests";
      this.grpSelectGuests.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.grpSelectGuests.Size = new System.Drawing.Size(642, 45);
      this.grpSelectGuests.TabIndex = 0;
      this.grpSelectGuests.TabStop = false;
      this.grpSelectGuests.Text = "1. Select Guests";
      // 
      // panGuestNumbers
      // 
      this.panGuestNumbers.AutoSize = true;
      this.panGuestNumbers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panGuestNumbers.BackColor = System.Drawing.SystemColors.Control;
      this.panGuestNumbers.ColumnCount = 8;
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.panGuestNumbers.Controls.Add(this.xLabel1, 0, 0);
      this.panGuestNumbers.Controls.Add(this.linkShowGuestNames, 7, 0);
      this.panGuestNumbers.Controls.Add(this.nudAdults, 1, 0);
      this.panGuestNumbers.Controls.Add(this.xLabel5, 3, 0);
      this.panGuestNumbers.Controls.Add(this.lblAssignGuestsByName, 6, 0);
      this.panGuestNumbers.Controls.Add(this.nudChildren, 4, 0);
      this.panGuestNumbers.Dock = System.Windows.Forms.DockStyle.Top;
      this.panGuestNumbers.Location = new System.Drawing.Point(3, 13);
      this.panGuestNumbers.Name = "panGuestNumbers";
      this.panGuestNumbers.RowCount = 1;
      this.panGuestNumbers.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.panGuestNumbers.Size = new System.Drawing.Size(636, 26);
      this.panGuestNumbers.TabIndex = 2;
      // 
      // linkShowGuestNames
      // 
      this.linkShowGuestNames.AutoSize = true;
      this.linkShowGuestNames.Dock = System.Windows.Forms.DockStyle.Fill;
      this.linkShowGuestNames.Location = new System.Drawing.Point(577, 0);
      this.linkShowGuestNames.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.linkShowGuestNames.Name = "linkShowGuestNames";
      this.linkShowGuestNames.Size = new System.Drawing.Size(56, 26);
      this.linkShowGuestNames.TabIndex = 11;
      this.linkShowGuestNames.TabStop = true;
      this.linkShowGuestNames.Text = "click here.";
      this.linkShowGuestNames.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.linkShowGuestNames.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowGuestNames_LinkClicked);
      // 
      // nudAdults
      // 
      this.nudAdults.Location = new System.Drawing.Point(52, 3);
      this.nudAdults.Name = "nudAdults";
      this.nudAdults.Size = new System.Drawing.Size(38, 20);
      this.nudAdults.TabIndex = 1;
      this.nudAdults.ValueChanged += new System.EventHandler(this.nudAdults_ValueChanged);
      // 
      // xLabel5
      // 
      this.xLabel5.AutoSize = true;
      this.xLabel5.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel5.Location = new System.Drawing.Point(113, 0);
      this.xLabel5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel5.Name = "xLabel5";
      this.xLabel5.Size = new System.Drawing.Size(55, 26);
      this.xLabel5.TabIndex = 2;
      this.xLabel5.Text = "# Children";
      this.xLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel5.UseMnemonic = false;
      this.xLabel5.UseTransparentPainting = false;
      // 
      // lblAssignGuestsByName
      // 
      this.lblAssignGuestsByName.AutoSize = true;
      this.lblAssignGuestsByName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblAssignGuestsByName.Location = new System.Drawing.Point(444, 0);
      this.lblAssignGuestsByName.Margin = new System.Windows.Forms.Padding(0);
      this.lblAssignGuestsByName.Name = "lblAssignGuestsByName";
      this.lblAssignGuestsByName.Size = new System.Drawing.Size(133, 26);
      this.lblAssignGuestsByName.TabIndex = 10;
      this.lblAssignGuestsByName.Text = "To assign guests by name,";
      this.lblAssignGuestsByName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblAssignGuestsByName.UseMnemonic = false;
      this.lblAssignGuestsByName.UseTransparentPainting = false;
      // 
      // nudChildren
      // 
      this.nudChildren.Location = new System.Drawing.Point(174, 3);
      this.nudChildren.Name = "nudChildren";
      this.nudChildren.Size = new System.Drawing.Size(38, 20);
      this.nudChildren.TabIndex = 12;
      this.nudChildren.ValueChanged += new System.EventHandler(this.nudChildren_ValueChanged);
      // 
      // layoutBottom
      // 
      this.layoutBottom.AutoSize = true;
      this.layoutBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutBottom.ColumnCount = 5;
      this.layoutBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutBottom.Controls.Add(this.lblTotal, 0, 0);
      this.layoutBottom.Controls.Add(this.btnCancel, 4, 0);
      this.layoutBottom.Controls.Add(this.btnOK, 3, 0);
      this.layoutBottom.Controls.Add(this.lblTotalBreakdown, 1, 0);
      this.layoutBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.layoutBottom.Location = new System.Drawing.Point(5, 622);
      this.layoutBottom.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
      this.layoutBottom.Name = "layoutBottom";
      this.layoutBottom.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.layoutBottom.RowCount = 1;
      this.layoutBottom.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutBottom.Size = new System.Drawing.Size(642, 29);
      this.layoutBottom.TabIndex = 14;
      // 
      // lblTotal
      // 
      this.lblTotal.AutoSize = true;
      this.lblTotal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTotal.Location = new System.Drawing.Point(0, 3);
      this.lblTotal.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblTotal.Name = "lblTotal";
      this.lblTotal.Size = new System.Drawing.Size(97, 26);
      this.lblTotal.TabIndex = 11;
      this.lblTotal.Text = "Total: $1368.50";
      this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblTotal.UseMnemonic = false;
      this.lblTotal.UseTransparentPainting = false;
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(564, 6);
      this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(483, 6);
      this.btnOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 6;
      this.btnOK.Text = "Book";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // lblTotalBreakdown
      // 
      this.lblTotalBreakdown.AutoSize = true;
      this.lblTotalBreakdown.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblTotalBreakdown.Location = new System.Drawing.Point(100, 3);
      this.lblTotalBreakdown.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.lblTotalBreakdown.Name = "lblTotalBreakdown";
      this.lblTotalBreakdown.Size = new System.Drawing.Size(122, 26);
      this.lblTotalBreakdown.TabIndex = 10;
      this.lblTotalBreakdown.Text = "($1190 + $178.50 taxes)";
      this.lblTotalBreakdown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblTotalBreakdown.UseMnemonic = false;
      this.lblTotalBreakdown.UseTransparentPainting = false;
      // 
      // grpGrid
      // 
      this.grpGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.grpGrid.AutosizeWidth = true;
      this.grpGrid.Controls.Add(this.addRoomGrid1);
      this.grpGrid.Controls.Add(this.layoutRoomGridOptions);
      this.grpGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpGrid.Location = new System.Drawing.Point(5, 391);
      this.grpGrid.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
      this.grpGrid.Name = "grpGrid";
      this.grpGrid.Size = new System.Drawing.Size(642, 231);
      this.grpGrid.TabIndex = 15;
      this.grpGrid.TabStop = false;
      this.grpGrid.Text = "4. Select Room";
      this.grpGrid.Visible = false;
      // 
      // addRoomGrid1
      // 
      this.addRoomGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.addRoomGrid1.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.addRoomGrid1.FreezePainting = false;
      this.addRoomGrid1.Location = new System.Drawing.Point(3, 39);
      this.addRoomGrid1.Name = "addRoomGrid1";
      this.addRoomGrid1.Size = new System.Drawing.Size(636, 189);
      this.addRoomGrid1.TabIndex = 1;
      this.addRoomGrid1.WeekDays = Norvedex.Pms.Business.DaysInWeek.All;
      this.addRoomGrid1.SelectionChanged += new System.EventHandler(this.addRoomGrid1_SelectionChanged);
      // 
      // layoutRoomGridOptions
      // 
      this.layoutRoomGridOptions.AutoSize = true;
      this.layoutRoomGridOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutRoomGridOptions.ColumnCount = 5;
      this.layoutRoomGridOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutRoomGridOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutRoomGridOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutRoomGridOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutRoomGridOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutRoomGridOptions.Controls.Add(this.cbShowPackages, 0, 0);
      this.layoutRoomGridOptions.Controls.Add(this.rbSortRoomName, 3, 0);
      this.layoutRoomGridOptions.Controls.Add(this.rbSortPrice, 4, 0);
      this.layoutRoomGridOptions.Controls.Add(this.xLabel7, 2, 0);
      this.layoutRoomGridOptions.Dock = System.Windows.Forms.DockStyle.Top;
      this.layoutRoomGridOptions.Location = new System.Drawing.Point(3, 16);
      this.layoutRoomGridOptions.Name = "layoutRoomGridOptions";
      this.layoutRoomGridOptions.RowCount = 1;
      this.layoutRoomGridOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutRoomGridOptions.Size = new System.Drawing.Size(636, 23);
      this.layoutRoomGridOptions.TabIndex = 2;
      // 
      // cbShowPackages
      // 
      this.cbShowPackages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.cbShowPackages.AutoSize = true;
      this.cbShowPackages.Location = new System.Drawing.Point(3, 3);
      this.cbShowPackages.Name = "cbShowPackages";
      this.cbShowPackages.Size = new System.Drawing.Size(145, 17);
      this.cbShowPackages.TabIndex = 2;
      this.cbShowPackages.Text = "Show Lodging Packages";
      this.cbShowPackages.UseVisualStyleBackColor = true;
      this.cbShowPackages.CheckedChanged += new System.EventHandler(this.cbShowPackages_CheckedChanged);
      // 
      // rbSortRoomName
      // 
      this.rbSortRoomName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.rbSortRoomName.AutoSize = true;
      this.rbSortRoomName.Checked = true;
      this.rbSortRoomName.Location = new System.Drawing.Point(436, 3);
      this.rbSortRoomName.Name = "rbSortRoomName";
      this.rbSortRoomName.Size = new System.Drawing.Size(84, 17);
      this.rbSortRoomName.TabIndex = 4;
      this.rbSortRoomName.TabStop = true;
      this.rbSortRoomName.Text = "Room Name";
      this.rbSortRoomName.UseVisualStyleBackColor = true;
      this.rbSortRoomName.Visible = false;
      this.rbSortRoomName.CheckedChanged += new System.EventHandler(this.SortBy_CheckChanged);
      // 
      // rbSortPrice
      // 
      this.rbSortPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.rbSortPrice.AutoSize = true;
      this.rbSortPrice.Location = new System.Drawing.Point(526, 3);
      this.rbSortPrice.Name = "rbSortPrice";
      this.rbSortPrice.Size = new System.Drawing.Size(107, 17);
      this.rbSortPrice.TabIndex = 5;
      this.rbSortPrice.Text = "Total Room Price";
      this.rbSortPrice.UseVisualStyleBackColor = true;
      this.rbSortPrice.Visible = false;
      this.rbSortPrice.CheckedChanged += new System.EventHandler(this.SortBy_CheckChanged);
      // 
      // xLabel7
      // 
      this.xLabel7.AutoSize = true;
      this.xLabel7.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel7.Location = new System.Drawing.Point(386, 0);
      this.xLabel7.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel7.Name = "xLabel7";
      this.xLabel7.Size = new System.Drawing.Size(44, 23);
      this.xLabel7.TabIndex = 7;
      this.xLabel7.Text = "Sort By:";
      this.xLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel7.UseMnemonic = false;
      this.xLabel7.UseTransparentPainting = false;
      this.xLabel7.Visible = false;
      // 
      // panGridEnable
      // 
      this.panGridEnable.AutoSize = true;
      this.panGridEnable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panGridEnable.Controls.Add(this.xLabel3);
      this.panGridEnable.Controls.Add(this.linkShowGrid);
      this.panGridEnable.Dock = System.Windows.Forms.DockStyle.Top;
      this.panGridEnable.Location = new System.Drawing.Point(5, 355);
      this.panGridEnable.Margin = new System.Windows.Forms.Padding(3, 10, 3, 10);
      this.panGridEnable.Name = "panGridEnable";
      this.panGridEnable.Padding = new System.Windows.Forms.Padding(5, 10, 0, 10);
      this.panGridEnable.Size = new System.Drawing.Size(642, 33);
      this.panGridEnable.TabIndex = 12;
      // 
      // xLabel3
      // 
      this.xLabel3.AutoSize = true;
      this.xLabel3.Location = new System.Drawing.Point(5, 10);
      this.xLabel3.Margin = new System.Windows.Forms.Padding(0);
      this.xLabel3.Name = "xLabel3";
      this.xLabel3.Size = new System.Drawing.Size(259, 13);
      this.xLabel3.TabIndex = 9;
      this.xLabel3.Text = "To view other available rooms and lodging packages,";
      this.xLabel3.UseMnemonic = false;
      this.xLabel3.UseTransparentPainting = false;
      // 
      // linkShowGrid
      // 
      this.linkShowGrid.AutoSize = true;
      this.linkShowGrid.Location = new System.Drawing.Point(264, 10);
      this.linkShowGrid.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.linkShowGrid.Name = "linkShowGrid";
      this.linkShowGrid.Size = new System.Drawing.Size(56, 13);
      this.linkShowGrid.TabIndex = 7;
      this.linkShowGrid.TabStop = true;
      this.linkShowGrid.Text = "click here.";
      this.linkShowGrid.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowGrid_LinkClicked);
      // 
      // layoutSelectGuests
      // 
      this.layoutSelectGuests.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutSelectGuests.ColumnCount = 7;
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutSelectGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.layoutSelectGuests.Controls.Add(this.xLabel9, 0, 0);
      this.layoutSelectGuests.Controls.Add(this.nudAdultsByName, 1, 0);
      this.layoutSelectGuests.Controls.Add(this.gridAdults, 2, 0);
      this.layoutSelectGuests.Controls.Add(this.xLabel11, 4, 0);
      this.layoutSelectGuests.Controls.Add(this.nudChildrenByName, 5, 0);
      this.layoutSelectGuests.Controls.Add(this.gridChildren, 6, 0);
      this.layoutSelectGuests.Dock = System.Windows.Forms.DockStyle.Top;
      this.layoutSelectGuests.Location = new System.Drawing.Point(0, 0);
      this.layoutSelectGuests.Name = "layoutSelectGuests";
      this.layoutSelectGuests.RowCount = 2;
      this.layoutSelectGuests.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.layoutSelectGuests.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutSelectGuests.Size = new System.Drawing.Size(636, 72);
      this.layoutSelectGuests.TabIndex = 3;
      // 
      // xLabel9
      // 
      this.xLabel9.AutoSize = true;
      this.xLabel9.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel9.Location = new System.Drawing.Point(0, 0);
      this.xLabel9.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel9.Name = "xLabel9";
      this.xLabel9.Size = new System.Drawing.Size(46, 26);
      this.xLabel9.TabIndex = 1;
      this.xLabel9.Text = "# Adults";
      this.xLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel9.UseMnemonic = false;
      this.xLabel9.UseTransparentPainting = false;
      // 
      // nudAdultsByName
      // 
      this.nudAdultsByName.Location = new System.Drawing.Point(52, 3);
      this.nudAdultsByName.Name = "nudAdultsByName";
      this.nudAdultsByName.Size = new System.Drawing.Size(38, 20);
      this.nudAdultsByName.TabIndex = 2;
      this.nudAdultsByName.ValueChanged += new System.EventHandler(this.nudAdultsByName_ValueChanged);
      // 
      // gridAdults
      // 
      this.gridAdults.AllowUserToAddRows = false;
      this.gridAdults.AllowUserToDeleteRows = false;
      this.gridAdults.AllowUserToOrderColumns = true;
      this.gridAdults.AllowUserToResizeRows = false;
      dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
      this.gridAdults.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
      this.gridAdults.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridAdults.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.gridAdults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridAdults.ColumnHeadersVisible = false;
      this.gridAdults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAdultsName});
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.gridAdults.DefaultCellStyle = dataGridViewCellStyle6;
      this.gridAdults.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridAdults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.gridAdults.Location = new System.Drawing.Point(96, 3);
      this.gridAdults.MultiSelect = false;
      this.gridAdults.Name = "gridAdults";
      this.controlPositionProvider.SetPersistLayout(this.gridAdults, true);
      this.gridAdults.ReadOnly = true;
      this.gridAdults.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      this.gridAdults.RowHeadersVisible = false;
      this.layoutSelectGuests.SetRowSpan(this.gridAdults, 2);
      this.gridAdults.RowTemplate.Height = 17;
      this.gridAdults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridAdults.ShowCellErrors = false;
      this.gridAdults.ShowCellToolTips = false;
      this.gridAdults.ShowEditingIcon = false;
      this.gridAdults.ShowRowErrors = false;
      this.gridAdults.Size = new System.Drawing.Size(204, 66);
      this.gridAdults.TabIndex = 3;
      this.gridAdults.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridAdults_CellDoubleClick);
      // 
      // colAdultsName
      // 
      this.colAdultsName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colAdultsName.DataPropertyName = "Name";
      this.colAdultsName.HeaderText = "Name";
      this.colAdultsName.Name = "colAdultsName";
      this.colAdultsName.ReadOnly = true;
      // 
      // xLabel11
      // 
      this.xLabel11.AutoSize = true;
      this.xLabel11.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xLabel11.Location = new System.Drawing.Point(323, 0);
      this.xLabel11.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.xLabel11.Name = "xLabel11";
      this.xLabel11.Size = new System.Drawing.Size(55, 26);
      this.xLabel11.TabIndex = 13;
      this.xLabel11.Text = "# Children";
      this.xLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel11.UseMnemonic = false;
      this.xLabel11.UseTransparentPainting = false;
      // 
      // nudChildrenByName
      // 
      this.nudChildrenByName.Location = new System.Drawing.Point(384, 3);
      this.nudChildrenByName.Name = "nudChildrenByName";
      this.nudChildrenByName.Size = new System.Drawing.Size(38, 20);
      this.nudChildrenByName.TabIndex = 14;
      this.nudChildrenByName.ValueChanged += new System.EventHandler(this.nudChildrenByName_ValueChanged);
      // 
      // gridChildren
      // 
      this.gridChildren.AllowUserToAddRows = false;
      this.gridChildren.AllowUserToDeleteRows = false;
      this.gridChildren.AllowUserToOrderColumns = true;
      this.gridChildren.AllowUserToResizeRows = false;
      dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
      this.gridChildren.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle7;
      this.gridChildren.BackgroundColor = System.Drawing.SystemColors.Window;
      this.gridChildren.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.gridChildren.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridChildren.ColumnHeadersVisible = false;
      this.gridChildren.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colChildrenName});
      dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.gridChildren.DefaultCellStyle = dataGridViewCellStyle8;
      this.gridChildren.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridChildren.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.gridChildren.Location = new System.Drawing.Point(428, 3);
      this.gridChildren.MultiSelect = false;
      this.gridChildren.Name = "gridChildren";
      this.controlPositionProvider.SetPersistLayout(this.gridChildren, true);
      this.gridChildren.ReadOnly = true;
      this.gridChildren.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      this.gridChildren.RowHeadersVisible = false;
      this.layoutSelectGuests.SetRowSpan(this.gridChildren, 2);
      this.gridChildren.RowTemplate.Height = 17;
      this.gridChildren.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridChildren.ShowCellErrors = false;
      this.gridChildren.ShowCellToolTips = false;
      this.gridChildren.ShowEditingIcon = false;
      this.gridChildren.ShowRowErrors = false;
      this.gridChildren.Size = new System.Drawing.Size(205, 66);
      this.gridChildren.TabIndex = 15;
      this.gridChildren.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridChildren_CellDoubleClick);
      // 
      // colChildrenName
      // 
      this.colChildrenName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colChildrenName.DataPropertyName = "Name";
      this.colChildrenName.HeaderText = "Name";
      this.colChildrenName.Name = "colChildrenName";
      this.colChildrenName.ReadOnly = true;
      // 
      // xLabel10
      // 
      this.xLabel10.AutoSize = true;
      this.xLabel10.Location = new System.Drawing.Point(0, 4);
      this.xLabel10.Margin = new System.Windows.Forms.Padding(0);
      this.xLabel10.Name = "xLabel10";
      this.xLabel10.Size = new System.Drawing.Size(327, 13);
      this.xLabel10.TabIndex = 11;
      this.xLabel10.Text = "To specify guest names, double click slot. To remove guest names, ";
      this.xLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.xLabel10.UseMnemonic = false;
      this.xLabel10.UseTransparentPainting = false;
      // 
      // linkHideGuestNames
      // 
      this.linkHideGuestNames.AutoSize = true;
      this.linkHideGuestNames.Location = new System.Drawing.Point(327, 4);
      this.linkHideGuestNames.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.linkHideGuestNames.Name = "linkHideGuestNames";
      this.linkHideGuestNames.Size = new System.Drawing.Size(56, 13);
      this.linkHideGuestNames.TabIndex = 12;
      this.linkHideGuestNames.TabStop = true;
      this.linkHideGuestNames.Text = "click here.";
      this.linkHideGuestNames.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.linkHideGuestNames.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHideGuestNames_LinkClicked);
      // 
      // panGuestNames
      // 
      this.panGuestNames.AutoSize = true;
      this.panGuestNames.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panGuestNames.BackColor = System.Drawing.SystemColors.Control;
      this.panGuestNames.Controls.Add(this.layoutRemoveGuestNames);
      this.panGuestNames.Controls.Add(this.layoutSelectGuests);
      this.panGuestNames.Dock = System.Windows.Forms.DockStyle.Top;
      this.panGuestNames.Location = new System.Drawing.Point(3, 13);
      this.panGuestNames.Name = "panGuestNames";
      this.panGuestNames.Size = new System.Drawing.Size(636, 93);
      this.panGuestNames.TabIndex = 13;
      // 
      // layoutRemoveGuestNames
      // 
      this.layoutRemoveGuestNames.AutoSize = true;
      this.layoutRemoveGuestNames.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutRemoveGuestNames.ColumnCount = 2;
      this.layoutRemoveGuestNames.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutRemoveGuestNames.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutRemoveGuestNames.Controls.Add(this.xLabel10, 0, 0);
      this.layoutRemoveGuestNames.Controls.Add(this.linkHideGuestNames, 1, 0);
      this.layoutRemoveGuestNames.Dock = System.Windows.Forms.DockStyle.Top;
      this.layoutRemoveGuestNames.Location = new System.Drawing.Point(0, 72);
      this.layoutRemoveGuestNames.Name = "layoutRemoveGuestNames";
      this.layoutRemoveGuestNames.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
      this.layoutRemoveGuestNames.RowCount = 1;
      this.layoutRemoveGuestNames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutRemoveGuestNames.Size = new System.Drawing.Size(636, 21);
      this.layoutRemoveGuestNames.TabIndex = 4;
      // 
      // grpSelectGuestNames
      // 
      this.grpSelectGuestNames.AutoSize = true;
      this.grpSelectGuestNames.AutosizeWidth = true;
      this.grpSelectGuestNames.Controls.Add(this.panGuestNames);
      this.grpSelectGuestNames.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpSelectGuestNames.Location = new System.Drawing.Point(5, 48);
      this.grpSelectGuestNames.Margin = new System.Windows.Forms.Padding(3, 3, 3, 8);
      this.grpSelectGuestNames.Name = "grpSelectGuestNames";
      this.grpSelectGuestNames.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.grpSelectGuestNames.Size = new System.Drawing.Size(642, 112);
      this.grpSelectGuestNames.TabIndex = 3;
      this.grpSelectGuestNames.TabStop = false;
      this.grpSelectGuestNames.Text = "1. Select Guests";
      this.grpSelectGuestNames.Visible = false;
      // 
      // panSpacer1
      // 
      this.panSpacer1.BackColor = System.Drawing.SystemColors.Control;
      this.panSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panSpacer1.Location = new System.Drawing.Point(5, 212);
      this.panSpacer1.Name = "panSpacer1";
      this.panSpacer1.Size = new System.Drawing.Size(642, 3);
      this.panSpacer1.TabIndex = 14;
      // 
      // panSpacer2
      // 
      this.panSpacer2.BackColor = System.Drawing.SystemColors.Control;
      this.panSpacer2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panSpacer2.Location = new System.Drawing.Point(5, 160);
      this.panSpacer2.Name = "panSpacer2";
      this.panSpacer2.Size = new System.Drawing.Size(642, 3);
      this.panSpacer2.TabIndex = 16;
      // 
      // panSpacer3
      // 
      this.panSpacer3.BackColor = System.Drawing.SystemColors.Control;
      this.panSpacer3.Dock = System.Windows.Forms.DockStyle.Top;
      this.panSpacer3.Location = new System.Drawing.Point(5, 388);
      this.panSpacer3.Name = "panSpacer3";
      this.panSpacer3.Size = new System.Drawing.Size(642, 3);
      this.panSpacer3.TabIndex = 15;
      // 
      // AddRoom
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(652, 660);
      this.Controls.Add(this.grpGrid);
      this.Controls.Add(this.panSpacer3);
      this.Controls.Add(this.panGridEnable);
      this.Controls.Add(this.grpAdjustRate);
      this.Controls.Add(this.panSpacer1);
      this.Controls.Add(this.grpSelectRate);
      this.Controls.Add(this.panSpacer2);
      this.Controls.Add(this.layoutBottom);
      this.Controls.Add(this.grpSelectGuestNames);
      this.Controls.Add(this.grpSelectGuests);
      this.MinimumSize = new System.Drawing.Size(660, 550);
      this.Name = "AddRoom";
      this.Padding = new System.Windows.Forms.Padding(5, 3, 5, 9);
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LayoutPanels);
      this.Text = "Book A Room";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.grpSelectRate.ResumeLayout(false);
      this.grpSelectRate.PerformLayout();
      this.layoutSelectRate.ResumeLayout(false);
      this.layoutSelectRate.PerformLayout();
      this.grpAdjustRate.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridOverrides)).EndInit();
      this.layoutAdjustRate.ResumeLayout(false);
      this.layoutAdjustRate.PerformLayout();
      this.grpSelectGuests.ResumeLayout(false);
      this.grpSelectGuests.PerformLayout();
      this.panGuestNumbers.ResumeLayout(false);
      this.panGuestNumbers.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdults)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChildren)).EndInit();
      this.layoutBottom.ResumeLayout(false);
      this.layoutBottom.PerformLayout();
      this.grpGrid.ResumeLayout(false);
      this.grpGrid.PerformLayout();
      this.layoutRoomGridOptions.ResumeLayout(false);
      this.layoutRoomGridOptions.PerformLayout();
      this.panGridEnable.ResumeLayout(false);
      this.panGridEnable.PerformLayout();
      this.layoutSelectGuests.ResumeLayout(false);
      this.layoutSelectGuests.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudAdultsByName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridAdults)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudChildrenByName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridChildren)).EndInit();
      this.panGuestNames.ResumeLayout(false);
      this.panGuestNames.PerformLayout();
      this.layoutRemoveGuestNames.ResumeLayout(false);
      this.layoutRemoveGuestNames.PerformLayout();
      this.grpSelectGuestNames.ResumeLayout(false);
      this.grpSelectGuestNames.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Norvedex.Common.UI.Win.XGroupBox grpSelectRate;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutSelectRate;
        private Norvedex.Common.UI.Win.XComboBox ddlRateType;
        private Norvedex.Common.UI.Win.XLabel xLabel2;
        private Norvedex.Common.UI.Win.XRadioGroupBox grpAdjustRate;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutAdjustRate;
        private Norvedex.Common.UI.Win.XRadioButton rbAdjOverride;
        private Norvedex.Common.UI.Win.XRadioButton rbAdjNone;
        private Norvedex.Common.UI.Win.XRadioButton rbAdjFlatRate;
        private Norvedex.Common.UI.Win.XRadioButton rbAdjPercent;
        private Norvedex.Common.UI.Win.XRadioButton rbAdjAmount;
        private Norvedex.Common.UI.Win.XTextBox txtAdjFlatRate;
        private Norvedex.Common.UI.Win.XTextBox txtAdjAmount;
        private Norvedex.Common.UI.Win.XTextBox txtAdjPercent;
        /// <summary>
        /// Per-night override amounts bound to _overrideRateRecords; the adjustment handler makes
        /// it visible only while the override radio button is checked.
        /// </summary>
        private Norvedex.Pms.UI.Win.PmsDataGridView gridOverrides;
        private Norvedex.Common.UI.Win.XLabel xLabel1;
        private Norvedex.Common.UI.Win.XGroupBox grpSelectGuests;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutBottom;
        private Norvedex.Common.UI.Win.XLabel lblTotal;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XButton btnOK;
        private Norvedex.Common.UI.Win.XLabel lblTotalBreakdown;
        private Norvedex.Common.UI.Win.XGroupBox grpGrid;
        private Norvedex.Pms.UI.Win.AddRoomGrid addRoomGrid1;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutRoomGridOptions;
        private Norvedex.Common.UI.Win.XCheckBox cbShowPackages;
        private Norvedex.Common.UI.Win.XRadioButton rbSortRoomName;
        private Norvedex.Common.UI.Win.XRadioButton rbSortPrice;
        private Norvedex.Common.UI.Win.XLabel xLabel7;
        private Norvedex.Common.UI.Win.XFlowLayoutPanel panGridEnable;
        private Norvedex.Common.UI.Win.XLabel xLabel3;
        private Norvedex.Common.UI.Win.XLinkLabel linkShowGrid;
        private Norvedex.Common.UI.Win.XTableLayoutPanel panGuestNumbers;
        private Norvedex.Common.UI.Win.XLabel lblAssignGuestsByName;
        private Norvedex.Common.UI.Win.XLinkLabel linkShowGuestNames;
        /// <summary>
        /// nudAdults and nudChildren count guests in number mode; nudAdultsByName and
        /// nudChildrenByName count them in name mode. NumberAdults and NumberChildren read the pair
        /// that matches _assignmentMode.
        /// </summary>
        private Norvedex.Common.UI.Win.XNumericUpDown nudAdults;
        private Norvedex.Common.UI.Win.XLabel xLabel5;
        private Norvedex.Common.UI.Win.XNumericUpDown nudChildren;
        private Norvedex.Common.UI.Win.XPanel panGuestNames;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutRemoveGuestNames;
        private Norvedex.Common.UI.Win.XLabel xLabel10;
        private Norvedex.Common.UI.Win.XLinkLabel linkHideGuestNames;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutSelectGuests;
        private Norvedex.Common.UI.Win.XLabel xLabel9;
        private Norvedex.Common.UI.Win.XNumericUpDown nudAdultsByName;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridAdults;
        private Norvedex.Common.UI.Win.XLabel xLabel11;
        private Norvedex.Common.UI.Win.XNumericUpDown nudChildrenByName;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridChildren;
        private Norvedex.Common.UI.Win.XGroupBox grpSelectGuestNames;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAdultsName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChildrenName;
        private System.Windows.Forms.Panel panSpacer1;
        private System.Windows.Forms.Panel panSpacer2;
        private System.Windows.Forms.Panel panSpacer3;

        #region UI controls
        /// <summary>
        /// Guest counts feed the extra-person fees in every nightly amount, so a change to either
        /// reprices the grid.
        /// </summary>
        int NumberAdults
        {
            get
            {
                // The count comes from whichever guest panel is active.
                return _assignmentMode == GuestAssignmentMode.ByNumber ? (int)nudAdults.Value : (int)nudAdultsByName.Value;
            }
        }
        int NumberChildren
        {
            get
            {
                return _assignmentMode == GuestAssignmentMode.ByNumber ? (int)nudChildren.Value : (int)nudChildrenByName.Value;
            }
        }

        /// <summary>
        /// Built fresh on each read for package pricing. Counts come from the active controls while
        /// the id lists carry only assigned slots, so with 3 adults and one named guest AdultCount
        /// is 3 and Adults holds one id.
        /// </summary>
        LineItemGenerator.GuestInfo CurrentGuestInfo
        {
            get
            {
                LineItemGenerator.GuestInfo info = new LineItemGenerator.GuestInfo ();
                info.AdultCount = NumberAdults;
                info.ChildCount = NumberChildren;
                info.Adults = new List<double>();
                info.Children = new List<double>();
                foreach( GuestNameRecord r in _adultNames ) {
                    // Slots with id 0 are unassigned and are not sent as guests; they still count
                    // in AdultCount and ChildCount.
                    if( r.Id != 0 ) { info.Adults.Add( r.Id ); }
                }
                foreach( GuestNameRecord r in _childNames ) {
                    if( r.Id != 0 ) { info.Children.Add( r.Id ); }
                }
                return info;
            }
        }

        /// <summary>
        /// Write-only. Setting it before the dialog opens lets Initialize in Add and
        /// AddFromOccupancyMap, and any later switch to named guests, place the contact in the
        /// first adult slot. Setting null clears it.
        /// </summary>
        public double? PrimaryContactID
        {
            set {
                if (value != null) {
                    // The display name is looked up through the entity cache when the id is set.
                    _primaryContactRecord = new GuestNameRecord (
                                                value.Value,
                                                _entityCache.GetUser (value.Value).FullNameFirstFirst );
                }
                else {
                    _primaryContactRecord = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Works on the booking handed to ShowDialogForNetRate: it rebuilds the grid selection as a
        /// lodging container and copies each night's room, name and description onto the booking's
        /// line for the same date.
        /// </summary>
        public void UpdateNetrateContainer()
        {
            // Only the room on each existing lodging line is changed; the amounts on those lines
            // are kept.
            ContainerLite newUserSelection = GenerateUserSelection();
            foreach (LineItem containerItem in _lodgingContainer.LineItems)
            {
                // Lines are matched by date. Any existing line with no same-date line in the new
                // selection aborts the update with an exception.
                LineItemLite newLineItem = newUserSelection.LineItems.Find(delegate(LineItemLite i) { return i.Date == containerItem.Date; });
                if (newLineItem == null)
                    throw new ContainerLineItemNotFoundException("Could not find line item in the new container whose date matched that of the original line item (container item ID:{0}, date:{1})", containerItem.ID, containerItem.Date);
                // ProductID.Value throws InvalidOperationException when the matched new line
                // carries no product id.
                containerItem.ProductID = newLineItem.ProductID;
                containerItem.Description = _entityCache.GetRoomOrExtra(newLineItem.ProductID.Value).Description;
                containerItem.Name = _entityCache.GetRoomOrExtra(newLineItem.ProductID.Value).Name;
            }
        }

        /// <summary>
        /// Builds a new booking container from the current grid selection, rate, adjustment and
        /// guests. It reads the live controls and grid, so the result reflects whatever is selected
        /// at the moment it is called.
        /// </summary>
        public Container GenerateContainer()
        {
            IList<XCalendarView.SelectionRowRange> selectedRowAndColumns = addRoomGrid1.GetSelectionRowRanges();
            // Returns null when nothing is selected.
            if (selectedRowAndColumns == null || selectedRowAndColumns.Count == 0) return null;

            Container.ContainerType containerType;
            // The first selected row decides whether the container is a package or a room booking.
            if (_roomsOrPackages[selectedRowAndColumns[0].Row].IsPackage)
            {
                containerType = Norvedex.Pms.Business.Container.ContainerType.Package;
            }
            else
            {
                containerType = Norvedex.Pms.Business.Container.ContainerType.Lodging;
            }
            // Created through the session token. Its lines come from GenerateUserSelection below,
            // so their amounts already include extra-person fees and the adjustment.
            Container container = Norvedex.Pms.Business.Container.New(Session.State.Token, containerType);
            container.RateTypeID = _selectedRate.ID;
            if (containerType == Norvedex.Pms.Business.Container.ContainerType.Package)
            {
                container.PackageID = _roomsOrPackages[selectedRowAndColumns[0].Row].ProductID;
                container.Name = _roomsOrPackages[selectedRowAndColumns[0].Row].Name;
            }

            foreach (LineItemLite selectedLineItem in GenerateUserSelection().LineItems)
            {
                LineItem lodgingLineItem = container.LineItems.AddNew(Session.State.Token);
                selectedLineItem.ApplyToLineItem(
                    lodgingLineItem,
                    _entityCache.GetRoomOrExtra(selectedLineItem.ProductID.Value));
                // Every line carries the selected rate type id as its RateID.
                lodgingLineItem.RateID = _selectedRate.ID;
            }

            container.GuestAssignment = _assignmentMode;
            // In per-slot mode only counts are stored. In by-name mode assigned ids are stored as
            // well, and unassigned slots still count toward the totals.
            if (_assignmentMode == GuestAssignmentMode.ByNumber)
            {
                container.AdultCount = (int)nudAdults.Value;
                container.ChildCount = (int)nudChildren.Value;
            }
            else
            {
                container.AdultIds.Clear();
                container.ChildIds.Clear();
                foreach (GuestNameRecord r in _adultNames)
                {
                    if (r.Id != 0)
                    {
                        container.AdultIds.Add(r.Id);
                    }
                }
                foreach (GuestNameRecord r in _childNames)
                {
                    if (r.Id != 0)
                    {
                        container.ChildIds.Add(r.Id);
                    }
                }
                container.AdultCount = (int)nudAdultsByName.Value;
                container.ChildCount = (int)nudChildrenByName.Value;
            }
            // Copies the grid overrides into _overrideRates before the container takes them.
            PrepareReturnOverrideRates();
            ApplyReturnOverrideRates(container);
            // Nightly rates saved as OldRates, one per night, in stay order. These are the raw
            // rates from the grid, before any extra-person fee or adjustment is applied.
            List<decimal> rates = new List<decimal>(_days);
            if (containerType == Norvedex.Pms.Business.Container.ContainerType.Package)
            {
                // A package row has no nightly cells of its own. Its rates come from the room row
                // it was listed under, which PackageRoomOffset points to.
                int rowOffset = _roomsOrPackages[selectedRowAndColumns[0].Row].PackageRoomOffset;
                for (int i = 0; i < _days; i++)
                {
                    // Example: with the package listed under room row 4 and a 3-night stay, the
                    // rates are read from _content[4,0], _content[4,1] and _content[4,2].
                    rates.Add(_content[rowOffset, i].Rate);
                }
                Package p = _entityCache.GetPackage(_roomsOrPackages[selectedRowAndColumns[0].Row].ProductID);
                container.Description = p.Description;
                container.Name = p.Name;
            }
            else
            {
                // The dictionary is keyed by grid column, so the rates come out in night order
                // whatever order the selection ranges arrive in. If two selected rooms cover the
                // same night, Add throws on the repeated key, so each night may be taken by only
                // one room.
                SortedDictionary<int, decimal> ratesByNight = new SortedDictionary<int, decimal>();

                foreach (XCalendarView.SelectionRowRange selectedRowAndColumn in selectedRowAndColumns)
                {
                    for (int j = selectedRowAndColumn.Col0; j <= selectedRowAndColumn.Col1; j++)
                    {
                        ratesByNight.Add(j, _content[selectedRowAndColumn.Row, j].Rate);
                    }
                }
                foreach (decimal rate in ratesByNight.Values)
                {
                    rates.Add(rate);
                }
            }
            container.OldRates = rates;
            return container;
        }

        /// <summary>
        /// Runs the availability search's minimum-stay check for the selection and keeps the whole
        /// result so the caller can show its message.
        /// </summary>
        ValidationStatus ValidateMinstay(InvoiceLite il, ContainerLite cl)
        {
            _lastCheckMinStayResults = AvailabilitySearch.CheckMinStay (
                Session.State.Token,
                il,
                cl );

            if( !_lastCheckMinStayResults.Ok ) return ValidationStatus.MinimumStayViolated;
            return ValidationStatus.OK;
        }

        /// <summary>
        /// Copies the multibook container into the lite types that CheckMinStay takes, keeping only
        /// product, date and name on each line.
        /// </summary>
        ValidationStatus ValidateMinstay(LineItemGenerator2.InvoiceLite il, LineItemGenerator2.ContainerLite cl )
        {
            InvoiceLite newInvoice = new InvoiceLite();
            ContainerLite clToUse = new ContainerLite( cl.Type, new LineItemLite[0] );
            newInvoice.Containers.Add( clToUse );

            // The invoice takes the caller's check-in and check-out, which ShowDialogMultibook
            // sets per container before each call.
            newInvoice.CheckInDate = il.CheckInDate;
            newInvoice.CheckOutDate = il.CheckOutDate;

            clToUse.RateTypeID = cl.RateTypeID;
            foreach( LineItemGenerator2.LineItemLite l in cl.LineItems ) {
                LineItemLite nl = new LineItemLite();
                clToUse.LineItems.Add( nl );
                nl.ProductID = l.ProductID;
                nl.Date = l.Date;
                nl.Name = l.Name;
            }

            _lastCheckMinStayResults = AvailabilitySearch.CheckMinStay (
                Session.State.Token,
                newInvoice,
                clToUse );

            if( !_lastCheckMinStayResults.Ok ) return ValidationStatus.MinimumStayViolated;
            return ValidationStatus.OK;
        }

        /// <summary>
        /// Example: for a 3-night stay with room A on nights 0 and 1 and room B on night 2, the
        /// night set is {0,1,2} and passes; selecting only nights 0 and 1 gives a set of 2 and
        /// AllNightsNotAccountedFor. Overlapping ranges count a night once, since the set ignores
        /// repeats.
        /// </summary>
        ValidationStatus ValidateSelection()
        {
            // Every night must be selected, in one package row or in rooms; Multibook's read-only
            // grid keeps no selection to check.
            if (_mode != Mode.Multibook)
            {
                IList<XCalendarView.SelectionRowRange> ranges = addRoomGrid1.GetSelectionRowRanges();
                if (ranges == null || ranges.Count == 0) return ValidationStatus.AllNightsNotAccountedFor;
                if (!(ranges.Count == 1 && _roomsOrPackages[ranges[0].Row].IsPackage))
                {
                    HashSet<int> nights = new HashSet<int>();
                    foreach (XCalendarView.SelectionRowRange range in ranges)
                        for (int j = range.Col0; j <= range.Col1; j++)
                            nights.Add(j);
                    if (nights.Count != _days) return ValidationStatus.AllNightsNotAccountedFor;
                }
            }
            // In Multibook this still reads the grid selection, which Initialize preselected from
            // the incoming containers.
            ContainerLite selectedContainer = GenerateUserSelection();
            InvoiceLite selectedInvoice = new InvoiceLite(selectedContainer);
            selectedInvoice.CheckInDate = _startDate;
            // _endDate is the last night stayed, so check-out is the following day. For a 3-night
            // stay starting on day 0, _endDate is day 2 and check-out is day 3.
            selectedInvoice.CheckOutDate = _endDate.AddDays(1);

            return ValidateMinstay(selectedInvoice, selectedContainer);
        }

        /// <summary>
        /// Turns the grid selection into a lite container. For rooms, roomAmounts holds one
        /// adjusted amount per selected cell, in the order the ranges come back and by column
        /// within each range, and the generator gets the whole stay's first and last nights with
        /// them.
        /// </summary>
        ContainerLite GenerateUserSelection()
        {
            IList<XCalendarView.SelectionRowRange> selection = addRoomGrid1.GetSelectionRowRanges();
            // A single selected package row becomes a package container. Any other selection is
            // priced as lodging from the selected room nights.
            if (selection.Count == 1 && _roomsOrPackages[selection[0].Row].IsPackage)
            {
                return GetPackageContainer(_roomsOrPackages[selection[0].Row].ProductID, _roomsOrPackages[selection[0].Row].PackageRoomOffset);
            }

            List<decimal> roomAmounts = new List<decimal>();
            // Stays null when the selection is empty, so the generator then receives no room id
            // and no amounts.
            double? roomId = null;
            foreach (XCalendarView.SelectionRowRange range in selection)
            {
                for (int i = range.Col0; i <= range.Col1; i++)
                {
                    // A room booking carries a single room id, and the room of the last selected
                    // range wins.
                    roomId = _roomsOrPackages[range.Row].ProductID;
                    // GetRoomNightContent has already added extra-person fees and the adjustment,
                    // so these are the final nightly amounts.
                    roomAmounts.Add(GetRoomNightContent(range.Row, i).Amount);
                }
            }
            ContainerLite ret = _lineItemGenerator.GenerateLodging(
                _startDate,
                _endDate,
                roomId,
                _selectedRate,
                roomAmounts,
                true);
            // Sets the rate type on the result only when a rate is selected.
            if (_selectedRate != null)
                ret.RateTypeID = _selectedRate.ID;
            return ret;
        }

        /// <summary>
        /// Example: 1 gives "1 night", 0 gives "0 nights" and 4 gives "4 nights".
        /// </summary>
        string DescribeNumberOfNights(int numNights)
        {
            if (numNights == 1) return "1 night";
            return numNights + " nights";
        }

        /// <summary>
        /// Decides which rate types the dialog offers. Example: in Edit with lines for rooms 7 and
        /// 9 over 3 nights starting on day 10, the criteria name rooms 7 and 9 with StartDate day
        /// 10 and EndDate day 13.
        /// </summary>
        RateTypeCollection.Criteria GetRateCriteria(DateTime startDate, int days)
        {
            List<double> roomIds = new List<double>();
            switch (_mode)
            {
                case Mode.Multibook:
                    // Each room id is added once, even when several containers or nights use the
                    // same room.
                    foreach (LineItemGenerator2.ContainerLite cl in _multibookContainerLites)
                    {
                        foreach (LineItemGenerator2.LineItemLite li in cl.LineItems)
                            if (!roomIds.Contains(li.ProductID.Value))
                                roomIds.Add(li.ProductID.Value);
                    }
                    break;
                case Mode.Edit:
                case Mode.NetrateChangeRoom:
                    foreach (LineItem li in _lodgingContainer.LineItems)
                        if (!roomIds.Contains(li.ProductID.Value))
                            roomIds.Add(li.ProductID.Value);
                    break;
                case Mode.AddFromOccupancyMap:
                case Mode.AddFromQuickBooking:
                    // With a default room, rates are filtered to that room. Without one, every
                    // rate type for the account is used.
                    if (_reservationDefaultRoom != null)
                    {
                        roomIds.Add(_reservationDefaultRoom.ID);
                        break;
                    }
                    return new RateTypeCollection.Criteria(Session.State.Token.PortalAccountId);
                default:
                    // Add and any other mode not listed get every rate type for the account, with
                    // no date range.
                    return new RateTypeCollection.Criteria(Session.State.Token.PortalAccountId);
            }
            // EndDate here is the day after the last night.
            return new RateTypeCollection.RoomsCriteria(Session.State.Token.PortalAccountId, roomIds) { StartDate = startDate, EndDate = startDate.AddDays(days) };
        }

        /// <summary>
        /// The container needs lodging lines, because Initialize reads its first and last lodging
        /// dates through .Value in this mode.
        /// </summary>
        public DialogResult ShowDialogForNetRate(Container container, DateTime start, DateTime end, Control owner)
        {
            _mode = Mode.NetrateChangeRoom;
            _lodgingContainer = container;
            return ShowDialogInternal(null, start, end, owner);
        }

        /// <summary>
        /// Opens with no preselected room, and the rate list is not filtered by room.
        /// </summary>
        public DialogResult ShowDialog( DateTime start, DateTime end, Control owner )
        {
            _mode = Mode.Add;
            return ShowDialogInternal( null, start, end, owner );
        }

        /// <summary>
        /// The room is preselected and scrolled into view once the grid is built.
        /// </summary>
        public DialogResult ShowDialog( double roomId, DateTime start, DateTime end, Control owner )
        {
            _mode = Mode.AddFromOccupancyMap;
            return ShowDialogInternal( roomId, start, end, owner );
        }

        /// <summary>
        /// The rate is loaded here so Initialize can reselect it after binding the rate list; a
        /// numOfGuests above 0 replaces the default adult count at the end of Initialize.
        /// </summary>
        public DialogResult ShowDialog( double roomId, double rateId, bool isPackage, double packageId, int numOfGuests, DateTime start, DateTime end, Control owner )
        {
            _mode = Mode.AddFromQuickBooking;
            _selectedRate = RateType.Get(rateId);
            _injectedShowPackages = isPackage;
            _injectedNumOfGuests = numOfGuests;
            _injectedPackageId = packageId;
            return ShowDialogInternal (roomId, start, end, owner);
        }

        /// <summary>
        /// Edit skips ShowDialogInternal: it keeps the booking's own OverrideRates list, shows a
        /// wait cursor while Initialize runs its searches, and restores the cursor before the modal
        /// loop starts.
        /// </summary>
        public DialogResult ShowDialog(Container container, DateTime start, DateTime end, Control owner)
        {
            Cursor origCursor = owner.Cursor;
            owner.Cursor = Cursors.WaitCursor;
            _mode = Mode.Edit;
            InitialSizeLogic();
            _owner = owner;
            // end is the last night, inclusive. A start and end two days apart give 3 nights.
            _days = (end - start).Days + 1;
            _lodgingContainer = container;
            _overrideRates = container.OverrideRates;
            Text = string.Format("Quote for arrival {0}, {1}", start.ToShortDateString(), DescribeNumberOfNights(_days));
            Initialize(start, _days);
            EnableGrid();
            owner.Cursor = origCursor;
            return ShowDialog();
        }

        /// <summary>
        /// Initializes from the given containers, warns about a minimum-stay violation before the
        /// form is shown, and after OK builds and prices a real invoice that spans start to end.
        /// </summary>
        public DialogResult ShowDialogMultibook(List<LineItemGenerator2.ContainerLite> cls, DateTime start, DateTime end, Control owner)
        {
            _multibookContainerLites = cls;
            Cursor origCursor = owner.Cursor;
            owner.Cursor = Cursors.WaitCursor;
            _mode = Mode.Multibook;
            // Sort and package options are hidden in multibook, where the grid is read-only.
            layoutRoomGridOptions.Visible = false;
            InitialSizeLogic();
            _owner = owner;
            _days = (end - start).Days + 1;
            _overrideRates = new List<decimal>();
            Text = string.Format("Reserve {0} Room{1}", cls.Count, Str.Pluralize(cls.Count));
            Initialize(start, _days);
            EnableGrid();
            owner.Cursor = origCursor;

            // Validate
            LineItemGenerator2.InvoiceLite invoice = GenerateMultibookSelection();
            foreach( LineItemGenerator2.ContainerLite container in invoice.Containers ) {
                // Containers with no lines are skipped. Check-in and check-out are set per
                // container from its own first and last nights.
                if( container.LineItems.Count == 0 ) continue;
                invoice.CheckInDate = container.EarliestLineItem.Date;
                invoice.CheckOutDate = container.LatestLineItem.Date.AddDays( 1 );
                ValidationStatus status = ValidateMinstay( invoice, container );
                if( status == ValidationStatus.MinimumStayViolated ) {
                    if( ShowDefaultNoYesWarning( "Minimum Stay", _lastCheckMinStayResults.Message + " Do you want to continue booking this reservation?" ) == DialogResult.No ) {
                        return DialogResult.Cancel;
                    }
                    // The user is warned at most once: after one violation is accepted, the rest
                    // are not checked.
                    break;
                }
            }

            DialogResult result = ShowDialog();
            if( result != DialogResult.OK ) return result;
            // The override values are read only after OK and applied to every returned container.
            PrepareReturnOverrideRates();
            // The selection is priced again at OK time and turned into an invoice through the
            // session token; every container in it then takes the same override list and
            // adjustment.
            _multibookReturnInvoice = GenerateMultibookSelection().SpawnInvoice(Session.State.Token);
            foreach( Container c in _multibookReturnInvoice.Containers ) {
                ApplyReturnOverrideRates(c);
            }
            // Check-in and check-out span the whole dialog range, from start to the day after end.
            _multibookReturnInvoice.CheckInDate = start;
            _multibookReturnInvoice.CheckOutDate = end.AddDays(1);
            _multibookReturnInvoice.ReviewCheckDates();
            return DialogResult.OK;
        }

        void PrepareReturnOverrideRates() {
            // Clears and refills the list in place. In Edit this is the booking's own
            // OverrideRates list, unless old rates were reloaded into a new list.
            _overrideRates.Clear();
            foreach( OverrideRateRecord r in _overrideRateRecords ) {
                _overrideRates.Add( r.Value );
            }
        }

        void ApplyReturnOverrideRates( Container c) {
            // All containers receive the same list instance, not copies.
            c.OverrideRates = _overrideRates;
            c.RateAdjustment = RateAdjustmentType.None;
            if( rbAdjPercent.Checked ) {
                c.RateAdjustment = RateAdjustmentType.PercentDiscount;
                // A value that does not parse leaves RateAdjustmentValue as it was, while the
                // adjustment type still changes.
                if( Str.IsDecimal( txtAdjPercent.Text ) ) {
                    c.RateAdjustmentValue = decimal.Parse( txtAdjPercent.Text );
                }
            }
            if( rbAdjAmount.Checked ) {
                c.RateAdjustment = RateAdjustmentType.FixedDiscount;
                if( Str.IsDecimal( txtAdjAmount.Text ) ) {
                    c.RateAdjustmentValue = decimal.Parse( txtAdjAmount.Text );
                }
            }
            if( rbAdjFlatRate.Checked ) {
                c.RateAdjustment = RateAdjustmentType.FlatRatePerNight;
                if( Str.IsDecimal( txtAdjFlatRate.Text ) ) {
                    c.RateAdjustmentValue = decimal.Parse( txtAdjFlatRate.Text );
                }
            }
            // An override sets only the adjustment type; RateAdjustmentValue keeps whatever the
            // container held.
            if( rbAdjOverride.Checked ) {
                c.RateAdjustment = RateAdjustmentType.Override;
            }
        }

        public static Invoice ShowMultibook( Control owner, List<LineItemGenerator2.ContainerLite> cls, DateTime minDate, DateTime maxDate)
        {
            return null;
        }

        /// <summary>
        /// Shared by Add, AddFromOccupancyMap, AddFromQuickBooking and NetrateChangeRoom: fixes the
        /// size, starts with an empty override list, loads the default room, sets the title, then
        /// initializes and reveals the grid before the modal loop.
        /// </summary>
        DialogResult ShowDialogInternal( double? roomId, DateTime start, DateTime end, Control owner )
        {
            //Lock in the size.
            InitialSizeLogic();

            _owner = owner;
            // end is the last night, so start and end one day apart give 2 nights.
            _days = (end-start).Days +1;
            // Unless Initialize reloads old rates, this empty list produces a zero override for
            // each night.
            _overrideRates = new List<decimal>();

            // Ids of 0 or below mean no default room.
            if( roomId != null && roomId > 0 ) _reservationDefaultRoom = Room.Get( roomId.Value );
            // Opening from the occupancy map requires a room id, since its name goes in the title.
            if (_mode == Mode.AddFromOccupancyMap)
                Text = string.Format("Reserve {0}, arrival {1}, {2}", _reservationDefaultRoom.Name, start.ToShortDateString(), DescribeNumberOfNights(_days));
            else
                Text = string.Format("Quote for arrival {0}, {1}", start.ToShortDateString(), DescribeNumberOfNights(_days));
            Initialize( start, _days );
            EnableGrid();

            return ShowDialog();
        }

        /// <summary>
        /// The line item generator is created before anything can price cells. Each data grid gets
        /// the session's user settings and this form's Name, which InitializeComponent sets, so
        /// those assignments come after it.
        /// </summary>
        public AddRoom()
        {
            _lineItemGenerator = new LineItemGenerator(_entityCache);

            InitializeComponent();
            gridChildren.User = Session.UserSettings;
            gridChildren.ParentForm = Name;
            gridAdults.User = Session.UserSettings;
            gridAdults.ParentForm = Name;
            gridOverrides.User = Session.UserSettings;
            gridOverrides.ParentForm = Name;
        }

        /// <summary>
        /// Called by the grid for each row's label, total and package flag; Total is the value
        /// fixed when the record was built.
        /// </summary>
        AddRoomGrid.RowContent GetRowContent(int row)
        {
            AddRoomGrid.RowContent content = new AddRoomGrid.RowContent();
            RoomOrPackageRecord record = _roomsOrPackages[row];

            content.Total = record.Total;
            content.IsPackage = record.IsPackage;
            content.Name = record.Name;
            return content;
        }

        /// <summary>
        /// Room rows get a tooltip built from the room, the product types and the cache; package
        /// rows get the description passed through Str.WordWrap with 100, or an empty string when
        /// the package or its description is missing.
        /// </summary>
        string GetRowTooltip(int row)
        {
            RoomOrPackageRecord rec = _roomsOrPackages[ row ];
            if( !rec.IsPackage ) {
                return Utils.CreateRoomTooltip(
                    _roomIdToEntity[ rec.ProductID ],
                    _roomTypeCollection,
                    _entityCache );
            }
            else {
                Package pkg = _entityCache.GetPackage( rec.ProductID );
                if( pkg != null && !string.IsNullOrEmpty( pkg.Description ) ) {
                    return Str.WordWrap( 100, pkg.Description );
                }
                return "";
            }
        }

        /// <summary>
        /// Loads everything the grid needs, builds it, then restores the state for the mode: rate,
        /// adjustment, selected nights, guests and overrides. Order matters because setting
        /// controls here fires handlers that reprice through fields set earlier in this method.
        /// </summary>
        public void Initialize(DateTime startDate, int days)
        {
            addRoomGrid1.GetRowTooltip = GetRowTooltip;

            _startDate = startDate;
            // endDate is exclusive (the day after the last night) and is used for the rate and
            // availability queries. _endDate is inclusive and is used for selection and display.
            // With days = 3, endDate is start + 3 and _endDate is start + 2.
            DateTime endDate = startDate.AddDays( days );
            _endDate = startDate.AddDays( days - 1 );
            _days = days;

            // The rate types offered depend on the mode: the rooms already booked, the default
            // room, or every rate type when there is no room to filter by.
            _rateTypeCollection = RateTypeCollection.Get( GetRateCriteria( startDate, days ) );
            // Package, product type and room lists are fetched anew on each call.
            _packageCollection = PackageCollection.Get( Session.State.Token );
            _roomTypeCollection = ProductTypeCollection.Get( Session.State.Token );
            List<double> roomTypeIDs = ProductTypeCollection.GetListOfIds( Session.State.Token );

            // Tax breakdowns are kept only for multibook. They are indexed by container index,
            // then night index, then rate type id, then date, which is how
            // GenerateMultibookSelection reads them back.
            _taxBreakdowns = new WorkingDictionary<int, int, double, Dictionary<DateTime, TaxBreakdown>>();
            // Example: 2 containers, 3 rate types and 4 nights create 24 breakdowns.
            if( _multibookContainerLites != null ) {
                for( int i = 0; i < _multibookContainerLites.Count; i++ ) {
                    foreach( RateType rt in _rateTypeCollection ) {
                        for( int j = 0; j < days; j++ ) {
                            _taxBreakdowns[ i ][ j ][ rt.ID ][ startDate.AddDays( j ) ] = TaxBreakdown.New( rt.TaxPlan, startDate.AddDays( j ), false );
                        }
                    }
                }
            }

            RoomCollection rCol = RoomCollection.Get(Session.State.Token);
            foreach (Room r in rCol)
            {
                // Indexer assignment, so running Initialize again on the same form overwrites
                // entries instead of throwing on a repeated key.
                _roomIdToEntity[r.ID] = r;
            }
            foreach (Package package in _packageCollection)
            {
                _packageIdToEntity[package.ID] = package;
            }


            // Booked amount by night date, filled from the booking's room lines in Edit and
            // NetrateChangeRoom and used when old rates are reloaded.
            Dictionary<DateTime, decimal> oldRatesLookup = new Dictionary<DateTime, decimal>();

            WorkingDictionary<double, WorkingDictionary<double, Dictionary<DateTime, decimal>>> rateCollection = new WorkingDictionary<double, WorkingDictionary<double, Dictionary<DateTime, decimal>>>();
            _availability = new WorkingDictionary<double, WorkingDictionary<double, WorkingDictionary<DateTime, RoomNightInfo>>>();

            foreach (RateType rt in _rateTypeCollection)
            {
                // Rack rates for this rate type over all product types and the stay's dates.
                foreach (EffectiveRateSubsetInfo info in RateMatrix.Get(startDate, endDate, roomTypeIDs, rt.ID))
                {
                    // Rack rates keyed by rate type, then product type, then date. The Edit check
                    // below compares stored rates against this table.
                    rateCollection[rt.ID][info.ProductId][info.Date] = info.Rate;
                }

                // In Edit and net-rate modes the booking's own lodging items are passed as ignored
                // ids. Without this, the nights the booking already holds would show as
                // unavailable for its own rooms.
                List<double> lineItemIds = new List<double>();
                if (_mode == Mode.Edit || _mode == Mode.NetrateChangeRoom)
                {
                    foreach (LineItem li in _lodgingContainer.LineItems)
                    {
                        if (li.Type == LineItem.LineItemType.Room)
                        {
                            lineItemIds.Add(li.ID);
                            // Remembers the stored amount of each booked night so it can be
                            // reloaded as a manual override.
                            oldRatesLookup[li.Date.Date] = li.Amount;
                        }
                    }
                }

                // One availability search per rate type over the stay, ending at the exclusive
                // endDate.
                AvailabilitySearchParams availabilityParameters = new AvailabilitySearchParams(
                    Session.State.Token,
                    rt.ID,
                    1,
                    startDate,
                    endDate );
                // Partial availability is included so a room free on only some nights still gets a
                // row and can be combined with others. Minimum stay is ignored here because it is
                // checked once the user books.
                availabilityParameters.IncludePartialAvailability = true;
                availabilityParameters.IgnoredLineItemIds = lineItemIds.ToArray();
                availabilityParameters.IgnoreMinStay = true;
                PossibleReservations rooms = ClientBusinessProcess.AvailabilitySearch( availabilityParameters );
                foreach (AvailableRoom rr in rooms)
                {
                    // Rooms that the room collection does not list are left out, because later
                    // lookups through _roomIdToEntity would fail for them.
                    if (!_roomIdToEntity.ContainsKey(rr.ID)) continue;
                    foreach (var nightRate in rr.Rates)
                    {
                        RoomNightInfo info = new RoomNightInfo();
                        // For nights inside the stay, Rate is replaced with the rack rate in the
                        // pass below; the occupancy limits and fees stay as the search returned
                        // them.
                        info.IsAvailable = nightRate.Value.IsAvailable;
                        info.Rate = nightRate.Value.Rate;
                        info.StandardAdults = rr.StandardAdults;
                        info.StandardChildren = rr.StandardChildren;
                        info.ExtraAdultFee = rr.ExtraAdultFee;
                        info.ExtraChildFee = rr.ExtraChildFee;
                        _availability[rt.ID][rr.ID][nightRate.Value.Date] = info;
                    }
                }
            }

            // Example: rack rates of 100, 120 and 120 over a 3-night stay set those three Rate
            // values and give the room a total of 340.
            foreach( double rateTypeId in _availability.Keys ) {
                foreach( double roomId in _availability[ rateTypeId ].Keys ) {
                    decimal total = 0;
                    for( int i = 0; i < days; i++ ) {
                        decimal amt;
                        _availability[ rateTypeId ][ roomId ][ _startDate.AddDays( i ) ].Rate =
                            amt = rateCollection[ rateTypeId ][ _roomIdToEntity[ roomId ].ProductTypeID ][ _startDate.AddDays( i ) ];
                        total += amt;
                    }
                    // Per-room stay totals feed the sort by total price.
                    _roomTotalAmounts[ roomId ] = total;
                }
            }

            bool initializeWithOldRates = false;
            if (_mode == Mode.Edit)
            {
                bool askAboutOldRates = false;
                // In Edit, the user is asked whether to keep old rates in two cases: when no old
                // rates were stored, or when any lodging night's stored rate differs from today's
                // rack rate. When the stored count differs from the number of nights, nobody is
                // asked.
                if (_lodgingContainer.OldRates.Count == 0)
                {
                    askAboutOldRates = true;
                }
                else if (_lodgingContainer.OldRates.Count != _days)
                {
                    askAboutOldRates = false;
                }
                else
                {
                    foreach (LineItem li in _lodgingContainer.LineItems)
                    {
                        if (li.Type == LineItem.LineItemType.Room)
                        {
                            DateTime date = li.Date.Date;
                            // Night index from the dialog start. OldRates is assumed to hold one
                            // entry per night in that order.
                            int index = (int)Lib.DateDiff(Lib.DateInterval.Day, _startDate, date);
                            // Example: with the booking starting on the dialog's first night, a
                            // line dated the next day has index 1 and is compared with
                            // OldRates[1].
                            decimal resRate = _lodgingContainer.OldRates[index];
                            decimal rackRate = resRate;
                            // If no rack rate exists for that rate, product type and date, the
                            // stored rate counts as matching, so that night triggers no prompt.
                            if (rateCollection.ContainsKey(li.RateID.Value) && rateCollection[li.RateID.Value].ContainsKey(li.Product.ProductTypeID) && rateCollection[li.RateID.Value][li.Product.ProductTypeID].ContainsKey(date))
                                rackRate = rateCollection[li.RateID.Value][li.Product.ProductTypeID][date];
                            if (resRate != rackRate)
                            {
                                askAboutOldRates = true;
                                break;
                            }
                        }
                    }
                }

                // Only a Yes answer switches the booking to override with its stored amounts; No
                // keeps the rack rates and the booking's saved adjustment, which is restored
                // below.
                if (askAboutOldRates)
                {
                    DialogResult result = MessageBox.Show(Messages.UseOldRates, "Edit Reservation", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes) initializeWithOldRates = true;
                }
            }
            if( _mode == Mode.NetrateChangeRoom ) {
                // A room change for net rates always keeps the booked amounts, because rates are
                // hidden in that mode.
                initializeWithOldRates = true;
            }

            if (initializeWithOldRates)
            {
                // Keeping old rates is done by switching the booking to manual override and
                // loading each night's stored amount. A night with no stored lodging item gets 0.
                _lodgingContainer.RateAdjustment = RateAdjustmentType.Override;
                _overrideRates = new List<decimal>();
                for (int i = 0; i < _days; i++)
                {
                    // Example: a 3-night edit whose booking has room lines on only the first two
                    // nights gets overrides of those two amounts followed by 0.
                    if (oldRatesLookup.ContainsKey(_startDate.AddDays(i).Date))
                        _overrideRates.Add(oldRatesLookup[_startDate.AddDays(i).Date]);
                    else
                        _overrideRates.Add(0);
                }
            }

            // Restores the booking's adjustment radio button and value. Setting Checked fires the
            // handler, which clears the text boxes, so each text value is written after its button
            // is checked.
            if (_mode == Mode.Edit || _mode == Mode.NetrateChangeRoom)
            {
                if (_lodgingContainer.RateAdjustment == RateAdjustmentType.FixedDiscount)
                {
                    rbAdjAmount.Checked = true;
                    txtAdjAmount.Text = _lodgingContainer.RateAdjustmentValue.ToString();
                }
                else if (_lodgingContainer.RateAdjustment == RateAdjustmentType.FlatRatePerNight)
                {
                    rbAdjFlatRate.Checked = true;
                    txtAdjFlatRate.Text = _lodgingContainer.RateAdjustmentValue.ToString();
                }
                else if (_lodgingContainer.RateAdjustment == RateAdjustmentType.Override)
                {
                    rbAdjOverride.Checked = true;
                }
                else if (_lodgingContainer.RateAdjustment == RateAdjustmentType.PercentDiscount)
                {
                    rbAdjPercent.Checked = true;
                    txtAdjPercent.Text = _lodgingContainer.RateAdjustmentValue.ToString();
                }
            }

            // Starts empty; each night ORs in its weekday flag.
            DaysInWeek foundDays = 0;
            for (int i = 0; i < days; i++)
            {
                // Bitmask of every weekday the stay touches. A 3-night stay starting Friday covers
                // Friday, Saturday and Sunday.
                foundDays |= startDate.AddDays (i).DayOfWeek.ConvertDayOfWeek ();
            }
            // Only the arrival weekday. Example: a Friday-to-Sunday stay against a package that
            // allows only Friday and Saturday fails the weekday test above, because Sunday drops
            // out of the AND.
            DaysInWeek wantsToArriveOn = startDate.DayOfWeek.ConvertDayOfWeek ();

            var seasons = SeasonCollection.Get( Session.State.Token );
            foreach (Package package in _packageCollection)
            {
                // Length limits are inclusive: with a minimum of 2 and a maximum of 7, a 1-night
                // stay skips the package and a 7-night stay keeps it.
                if (days < package.MinimumReservationLength) continue;
                if (days > package.MaximumReservationLength) continue;
                // A package restricted to certain weekdays qualifies only if every weekday of the
                // stay is allowed: the mask ANDed with the stay's days must give back all of the
                // stay's days. A restriction of 0 means no restriction.
                if (package.DaysOfWeekRestriction != 0 && (package.DaysOfWeekRestriction & foundDays) != foundDays) continue;
                // Same test as above, but only for the weekday of arrival.
                if (package.ArriveOnRestriction != 0 && (package.ArriveOnRestriction & wantsToArriveOn) != wantsToArriveOn) continue;
                if (!package.IsPackageInRange(seasons, startDate, days)) continue;
                // A package with a booking horizon is skipped when arrival is more than that many
                // days after the property's current date.
                if (package.MaximumDaysInFuture != null && startDate > Session.State.Token.GetPropertyDate().AddDays(package.MaximumDaysInFuture.Value)) continue;
                foreach (PackageProductLinkBase link in package.LinkedRooms)
                {
                    // Each qualifying package is listed under every room it links to, so one
                    // package can appear under several rooms.
                    _packagesByRoom.Add(link.ProductId, package);
                }
            }

            // The grid reads row labels and night cells through these delegates; they are assigned
            // before the grid is first built below.
            addRoomGrid1.GetRowContent = GetRowContent;
            addRoomGrid1.GetRoomNightContent = GetRoomNightContent;

            _showPackages = false;
            // Remembers a rate chosen before Initialize, such as the quick-booking rate, so it can
            // be reselected after the combo box is bound.
            double currRateId = -1;
            if (_selectedRate != null)
                currRateId = _selectedRate.ID;
            // The first rate type is the working default. InitializeGrid reads _selectedRate.ID,
            // so this must be set first, and the collection must hold at least one rate type.
            _selectedRate = _rateTypeCollection[0];

            // Checking the box fires its CheckedChanged handler, which builds the grid, so
            // InitializeGrid is only called directly on the other path.
            if( _injectedShowPackages ) {
                cbShowPackages.Checked = true;
            }
            else {
                InitializeGrid();
            }

            // Binding and setting SelectedIndex fire ddlRateType_SelectedValueChanged, which
            // switches _selectedRate and rebuilds the grid for that rate.
            BindComboBox(ddlRateType, "Name", "Id", _rateTypeCollection);
            // In Edit the booking's own rate type is selected, otherwise the rate remembered
            // above, if any. Each change of index rebuilds the grid for that rate.
            if (_mode == Mode.Edit)
                ddlRateType.SelectedIndex = _rateTypeCollection.GetIndexOfID(_lodgingContainer.RateTypeID);
            else if (currRateId > -1)
                ddlRateType.SelectedIndex = _rateTypeCollection.GetIndexOfID(currRateId);

            if (_mode == Mode.AddFromOccupancyMap)
            {
                // The occupancy map's room is searched by product id among the rows of the current
                // rate; when it has no row, nothing is selected.
                for (int i = 0; i < _roomsOrPackages.Count; i++)
                {
                    if (_roomsOrPackages[i].ProductID == _reservationDefaultRoom.ID)
                    {
                        addRoomGrid1.SelectRoom(i);
                        // Scrolls to the last row first, then to the wanted row, so the wanted row
                        // ends up near the top of the view. Logical row i is shown as cell row i +
                        // 2 here.
                        addRoomGrid1.Grid.ShowCell(new Position(addRoomGrid1.RowCount - 1, 1));
                        addRoomGrid1.Grid.ShowCell(new Position(i + 2, 1));
                        break;
                    }
                }
            }
            else if (_mode == Mode.AddFromQuickBooking)
            {
                // Packages are listed straight after their room. When quick booking asked for a
                // package, the default room's row is found first, and then the following rows are
                // searched for the package id.
                bool hadPackages = false;
                // Example: rows [room 5, package 31, package 32, room 8] with room 5 as the
                // default and package 32 wanted: row 0 sets the flag, row 1 is passed over and row
                // 2 is selected.
                for (int i = 0; i < _roomsOrPackages.Count; i++)
                {
                    if (hadPackages)
                    {
                        if (_roomsOrPackages[i].ProductID == _injectedPackageId)
                        {
                            addRoomGrid1.SelectRoom (i);
                            addRoomGrid1.Grid.ShowCell( new Position (addRoomGrid1.RowCount - 1, 1) );
                            addRoomGrid1.Grid.ShowCell( new Position (i + 2, 1) );
                            break;
                        }
                    }
                    else
                    {
                        if (_roomsOrPackages[i].ProductID == _reservationDefaultRoom.ID)
                        {
                            if (_injectedShowPackages)
                                hadPackages = true;
                            else
                            {
                                addRoomGrid1.SelectRoom( i );
                                addRoomGrid1.Grid.ShowCell( new Position (addRoomGrid1.RowCount - 1, 1) );
                                addRoomGrid1.Grid.ShowCell( new Position (i + 2, 1) );
                                break;
                            }
                        }
                    }
                }
            }
            // One override row per night. Missing or absent stored overrides are filled with 0, so
            // the override grid always has _days rows and CalculateAdjustedAmount can index it by
            // night.
            _overrideRateRecords = new List<OverrideRateRecord>();
            for (int i = 0; i < _days; i++)
            {
                if (_overrideRates != null)
                {
                    if (i >= _overrideRates.Count)
                    {
                        _overrideRateRecords.Add(new OverrideRateRecord(startDate.AddDays(i).ToShortDateString(), 0));
                    }
                    else
                    {
                        _overrideRateRecords.Add(new OverrideRateRecord(startDate.AddDays(i).ToShortDateString(), _overrideRates[i]));
                    }
                }
                else
                {
                    _overrideRateRecords.Add(new OverrideRateRecord(startDate.AddDays(i).ToShortDateString(), 0));
                }
            }

            // Every incoming line is matched against rows by product id and date, so a container
            // holding two rooms on the same night selects both cells.
            if (_mode == Mode.Multibook)
            {
                // int.MaxValue means no row was selected, so there is nothing to scroll to.
                int row = int.MaxValue;
                for (int day = 0; day < _days; day++)
                {
                    DateTime date = _startDate.AddDays( day ).Date;
                    foreach( LineItemGenerator2.ContainerLite cl in _multibookContainerLites ) {
                        foreach( LineItemGenerator2.LineItemLite li in cl.LineItems) {
                            for( int j = 0; j < _roomsOrPackages.Count; j++ ) {
                                // Preselects every night the incoming multibook containers already
                                // hold, in the matching room's row.
                                if( _roomsOrPackages[j].ProductID == li.ProductID
                                    && li.ProductID != null
                                    && li.Date == date
                                    ) {
                                    // Keeps the topmost matched row for scrolling.
                                    row = Math.Min( j, row );
                                    addRoomGrid1.SelectRoomNight( j, day );
                                }
                            }
                        }
                    }
                }
                if( row != int.MaxValue ) {
                    addRoomGrid1.Grid.ShowCell( new Position (addRoomGrid1.RowCount - 1, 1) );
                    addRoomGrid1.Grid.ShowCell( new Position (row + 2, 1) );
                }
            }


            if (_mode == Mode.Edit || _mode == Mode.NetrateChangeRoom)
            {
                int rowToShow = int.MaxValue;
                if (_lodgingContainer.PackageID != null)
                {
                    // Checking the box rebuilds the grid with package rows before the booked
                    // package is looked up.
                    cbShowPackages.Checked = true;
                    bool packageFound = false;
                    for (int i = 0; i < _roomsOrPackages.Count; i++)
                    {
                        if (_roomsOrPackages[i].ProductID == _lodgingContainer.PackageID.Value)
                        {
                            addRoomGrid1.SelectRoom(i);
                            rowToShow = i;
                            packageFound = true;
                            break;
                        }
                    }
                    if (!packageFound) ShowMessage(Messages.PreviousPackageUnavailable);
                }
                else
                {
                    bool hadError = false;
                    // Example: the dialog starts on day 10 and the booking runs from day 12 to day
                    // 14, giving 3 nights and an offset of 2, so booking night 0 selects grid
                    // column 2.
                    DateTime lodgingContainerFirst = _lodgingContainer.GetFirstLodgingDate().Value;
                    DateTime lodgingContainerLast = _lodgingContainer.GetLastLodgingDate().Value;
                    int lodgingContainerDays = lodgingContainerLast.Subtract(lodgingContainerFirst).Days + 1;
                    // The booking may start later than the dialog's first night. This offset moves
                    // its nights to the right grid columns.
                    int lodgingContainerFirstOffset = lodgingContainerFirst.Subtract(_startDate).Days;
                    // Reselects the booked room for each night. Any night whose room has no row
                    // under the current rate makes the user see a message saying the previous room
                    // is unavailable.
                    for (int j = 0; j < lodgingContainerDays; j++)
                    {
                        DateTime date = _lodgingContainer.GetFirstLodgingDate().Value.AddDays( j ).Date;
                        bool found = false;
                        // For each night only the first line and row that match are selected.
                        foreach (LineItem l in _lodgingContainer.LineItems)
                        {
                            for (int i = 0; i < _roomsOrPackages.Count; i++)
                            {
                                if (_roomsOrPackages[i].ProductID == l.ProductID && l.ProductID != null && l.Date == date)
                                {
                                    rowToShow = Math.Min(i, rowToShow);
                                    addRoomGrid1.SelectRoomNight(i, j+lodgingContainerFirstOffset);
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                        }
                        if (!found) hadError = true;
                    }
                    if (hadError) ShowMessage(Messages.PreviousRoomUnavailable);
                    else if (rowToShow != -1)
                    {
                        addRoomGrid1.Grid.ShowCell(new Position (addRoomGrid1.RowCount - 1, 1) );
                        addRoomGrid1.Grid.ShowCell(new Position (rowToShow + 2, 1) );
                    }
                }

                if( _mode == Mode.NetrateChangeRoom ) {
                    // A net-rate room change only picks rooms, so guest, rate, adjustment and
                    // total controls are hidden.
                    grpSelectGuests.Visible = false;
                    grpSelectGuestNames.Visible = false;
                    grpSelectRate.Visible = false;
                    grpAdjustRate.Visible = false;
                    cbShowPackages.Visible = false;
                    lblTotal.Visible = false;
                    lblTotalBreakdown.Visible = false;
                    grpGrid.Text = "Select Room";
                }
            }

            if (_mode == Mode.Edit)
            {
                if( _lodgingContainer.GuestAssignment == GuestAssignmentMode.ByNumber ) {
                    nudAdults.Value = _lodgingContainer.AdultCount;
                    nudChildren.Value = _lodgingContainer.ChildCount;
                }
                else {
                    ShowGuestNames();
                    // Counts are zeroed before the stored guests are added, and the stored counts
                    // are set afterwards. The value-changed handlers then pad the list with
                    // "Unassigned" slots up to the count, or trim it down to the count.
                    nudAdultsByName.Value = 0;
                    nudChildrenByName.Value = 0;
                    foreach( double id in _lodgingContainer.AdultIds ) {
                        _adultNames.Add (
                            new GuestNameRecord( id, _entityCache.GetUser( id ).FullNameFirstFirst ) );
                    }
                    foreach( double id in _lodgingContainer.ChildIds ) {
                        _childNames.Add (
                            new GuestNameRecord ( id, _entityCache.GetUser( id ).FullNameFirstFirst ) );
                    }
                    nudAdultsByName.Value = _lodgingContainer.AdultCount;
                    nudChildrenByName.Value = _lodgingContainer.ChildCount;
                }
            }
            else if( _mode == Mode.Add || _mode == Mode.AddFromOccupancyMap ) {
                // The primary contact is added before the adult count is set to 2, so that contact
                // fills the first adult slot.
                if (_primaryContactRecord != null)
                    _adultNames.Add ( _primaryContactRecord );
                // Setting the count fires nudAdults_ValueChanged, which reprices everything for 2
                // adults.
                nudAdults.Value = 2;
            }
            else if( _mode == Mode.Multibook ) {
                nudAdults.Value = 2;
            }

            if( _mode == Mode.Multibook ) {
                lblAssignGuestsByName.Visible = false;
                linkHideGuestNames.Visible = false;
                linkShowGuestNames.Visible = false;
                // In multibook, guest counts are fixed at 2 adults per room and cannot be edited
                // or assigned by name.
                nudAdults.Enabled = false;
                nudChildren.Enabled = false;
            }
            if( _mode == Mode.Multibook ) {
                foreach( LineItemGenerator2.ContainerLite cl in _multibookContainerLites ) {
                    cl.GuestAssignment = GuestAssignmentMode.ByNumber;
                    // The caller's container objects are changed directly, since the list holds
                    // references to them.
                    cl.GuestInfo.AdultCount = 2;
                }
            }

            // The override grid stays read-only until Initialize has built its rows. Only the
            // amount column, index 1, becomes editable; the date column stays read-only.
            gridOverrides.ReadOnly = false;
            gridOverrides.Columns[1].ReadOnly = false;

            // Bound once the override records and name lists are complete, so each grid shows the
            // final rows.
            gridOverrides.DataSource = _overrideRateRecords;
            gridAdults.DataSource = _adultNames;
            gridChildren.DataSource = _childNames;

            // Runs last so the quick-booking guest count overrides the default of 2 adults set
            // above.
            if( _injectedNumOfGuests > 0 ) nudAdults.Value = _injectedNumOfGuests;
        }

        /// <summary>
        /// Applies the checked adjustment to one night's amount. Example: 150 with a 10 percent
        /// discount gives 135; with a flat rate of 99 it gives 99 whatever the base; with override
        /// it gives that night's grid value.
        /// </summary>
        decimal CalculateAdjustedAmount( decimal baseAmount, int day )
        {
            // With no adjustment, or text that does not parse, the base amount is kept.
            decimal ret = baseAmount;
            // Adjustment
            if (rbAdjPercent.Checked)
            {
                decimal per;
                if (Decimal.TryParse(txtAdjPercent.Text ?? "", out per))
                {
                    // A percent discount scales the amount: 100 with 10 entered gives 90.
                    ret = baseAmount * (1M - per / 100M);
                }
            }
            if (rbAdjAmount.Checked)
            {
                decimal adj;
                if (Decimal.TryParse(txtAdjAmount.Text ?? "", out adj))
                {
                    // An amount discount is taken off each night: 100 with 15 entered gives 85.
                    ret = baseAmount - adj;
                }
            }
            if (rbAdjFlatRate.Checked)
            {
                decimal val;
                if (Decimal.TryParse(txtAdjFlatRate.Text ?? "", out val))
                {
                    // A flat rate replaces the night's amount, including any extra-person fees
                    // already added.
                    ret = val;
                }
            }
            if (rbAdjOverride.Checked)
            {
                // A manual override takes that night's value from the override grid, indexed by
                // night.
                ret = _overrideRateRecords[day].Value;
            }
            // Rounded to cents and never below zero. 100 with a 120 discount gives 0; 99.999 gives
            // 100.00.
            return Math.Max(0M, Decimal.Round(ret, 2));
        }
        
        /// <summary>
        /// Called by the grid for every cell and by the pricing methods. day is the night index
        /// from 0 to _days - 1, matching the columns of _content.
        /// </summary>
        AddRoomGrid.RoomNightContent GetRoomNightContent(int row, int day)
        {
            AddRoomGrid.RoomNightContent nightContent = new AddRoomGrid.RoomNightContent();
            if (_roomsOrPackages[row].IsPackage)
            {
                nightContent.IsAvailable = true;
                // A package row shows one amount for the whole stay, in a single cell spanning
                // every night.
                nightContent.Amount = _roomsOrPackages[row].Amount;
            }
            else
            {
                RoomNightInfo info = _content[row, day];
                // Extra-person fees are added to the raw rate before any adjustment, so a percent
                // discount also reduces those fees.
                nightContent.Amount = BookingHelper.AdjustRateForExtraPeople(
                    info.Rate,
                    NumberAdults,
                    NumberChildren,
                    info.StandardAdults,
                    info.StandardChildren,
                    info.ExtraAdultFee,
                    info.ExtraChildFee);
                nightContent.Amount = CalculateAdjustedAmount( nightContent.Amount, day );
                nightContent.IsAvailable = info.IsAvailable;
                // Net-rate room changes still compute amounts but tell the grid not to show them.
                if (_mode == Mode.NetrateChangeRoom)
                {
                    nightContent.IsRateDisplayed = false;
                }
            }
            return nightContent;
        }

        /// <summary>
        /// Updates Amount on package rows only; room rows are priced per cell as the grid asks for
        /// them.
        /// </summary>
        void GeneratePackageContent()
        {
            foreach (RoomOrPackageRecord rop in _roomsOrPackages)
            {
                if (rop.IsPackage)
                {
                    // Package prices depend on the adjusted nightly amounts of their base room, so
                    // they are recomputed whenever guests, adjustments or overrides change.
                    rop.Amount = GetPackageContainer(rop.ProductID, rop.PackageRoomOffset).Amount;
                }
            }
        }

        void RefreshContent()
        {
            // Package amounts must be recomputed before the grid repaints and before the total is
            // read.
            GeneratePackageContent();
            addRoomGrid1.Refresh();
            RefreshTotal();
        }

        /// <summary>
        /// Rebuilds rows and night cells for the selected rate, sort order and package setting,
        /// then hands the grid its new shape. Callers that also need fresh amounts and totals call
        /// RefreshContent afterwards, as RefreshAll does.
        /// </summary>
        void InitializeGrid()
        {
            // Only rooms that the availability search returned for the selected rate type get
            // rows.
            Dictionary<double, WorkingDictionary<DateTime, RoomNightInfo>> availabilityByRoom = _availability[_selectedRate.ID];
            List<double> roomIds = new List<double>(availabilityByRoom.Keys);

            if( _sortMode == SortMode.ByName ) {
                // Case-insensitive and culture-invariant, so "suite 2" and "Suite 2" compare
                // equal.
                roomIds.Sort(delegate( double l, double r ) {
                    return StringComparer.InvariantCultureIgnoreCase.Compare( _roomIdToEntity[ l ].Name, _roomIdToEntity[ r ].Name );
                } );
            }
            else {
                // ByTotalAmount
                roomIds.Sort(delegate( double l, double r ) {
                    return _roomTotalAmounts[ l ] < _roomTotalAmounts[ r ] ? -1 : 0;
                } );
            }

            // Row indexes are assigned from 0 again on every rebuild.
            _roomsOrPackages = new List<RoomOrPackageRecord>();
            foreach (double roomId in roomIds)
            {
                Room r = _roomIdToEntity[ roomId ];
                // Example: in a 3-night stay with the room free on 2 nights the count is 2, so no
                // packages are listed under it, though the room row still appears.
                int availabilityForAllDays = 0;
                // Counts available nights inside the stay, ignoring any dates returned outside it.
                foreach( KeyValuePair<DateTime, RoomNightInfo> kvp in availabilityByRoom[ roomId ] ) {
                    DateTime date = kvp.Key;
                    if( date < _startDate || date > _endDate ) continue;
                    RoomNightInfo it = kvp.Value;
                    if( it.IsAvailable ) availabilityForAllDays++;
                }

                // Index of the room's own row. The packages added after it point back to it
                // through PackageRoomOffset.
                int rowOffset = _roomsOrPackages.Count;
                _roomsOrPackages.Add(new RoomOrPackageRecord (
                    roomId,
                    r.Name,
                    99999999999999999M,
                    99999999999999999M,
                    false) );
                // Packages are listed only when packages are shown and the room is free on every
                // night of the stay.
                if (_showPackages && availabilityForAllDays == _days)
                {
                    foreach (Package p in _packagesByRoom[roomId])
                    {
                        // A package restricted to certain rate types appears only under one of
                        // those rates. An empty restriction list allows every rate type.
                        if (_selectedRate == null || p.RestrictToRateTypeIds.Count == 0 || p.RestrictToRateTypeIds.Contains(_selectedRate.ID))
                        {
                            RoomOrPackageRecord packageRecord = new RoomOrPackageRecord(
                                p.ID,
                                p.Name,
                                99999999999999999M,
                                99999999999999999M,
                                true) {
                                    PackageRoomOffset = rowOffset
                                };
                            _roomsOrPackages.Add(packageRecord);
                        }
                    }
                }
            }
            // Nightly cells are filled only for room rows. Package row entries stay null, and
            // package code reads the base room's row instead.
            _content = new RoomNightInfo[_roomsOrPackages.Count, _days];
            for (int rowIndex = 0; rowIndex < _roomsOrPackages.Count; rowIndex++)
            {
                RoomOrPackageRecord rp = _roomsOrPackages[rowIndex];
                if (!rp.IsPackage)
                {
                    for (int i = 0; i < _days; i++)
                    {
                        _content[rowIndex, i] = _availability[_selectedRate.ID][_roomsOrPackages[rowIndex].ProductID][_startDate.AddDays(i)];
                    }
                }
            }
            GeneratePackageContent();
            // Multibook selections come from the incoming containers, so the grid cannot be
            // edited.
            if (_mode == Mode.Multibook) addRoomGrid1.MakeReadOnly();
            // The grid is sized from the row count just built; package cells are then merged below
            // in cell coordinates.
            addRoomGrid1.Initialize(_startDate, _days, _roomsOrPackages.Count);
            for (int rowIndex = 0; rowIndex < _roomsOrPackages.Count; rowIndex++)
            {
                if (_roomsOrPackages[rowIndex].IsPackage)
                {
                    for (int i = 0; i < _days; i++)
                    {
                        Position p = new Position(rowIndex, i);
                        // Converts the logical row and night to the grid's cell coordinates in
                        // place.
                        addRoomGrid1.PositionLogicalToCell(ref p);
                        // The first night's cell spans the whole stay, and the other cells in a
                        // package row are disabled, so a package is picked as one block.
                        if (i == 0)
                        {
                            ((Cell)addRoomGrid1.Grid.Cells[p]).ColumnSpan = _days;
                        }
                        else
                        {
                            addRoomGrid1.Grid.Cells[p].CellType = XCalendarView.CalendarCell.Type.Disabled;
                        }
                    }
                }
            }
        }

        private void InitialSizeLogic()
        {
            // Switches off autosize while keeping the current size, so later visibility changes do
            // not make the form jump in size.
            SuspendLayout();
            var size = Size;
            AutoSize = false;
            Size = size;
            ResumeLayout();
        }

        /// <summary>
        /// Rebuilds the rows with or without package rows.
        /// </summary>
        private void cbShowPackages_CheckedChanged( object sender, EventArgs e )
        {
            _showPackages = cbShowPackages.Checked;
            InitializeGrid();
        }

        private void ddlRateType_SelectedValueChanged( object sender, EventArgs e )
        {
            if (ddlRateType.SelectedValue == null) return;
            // The rate is picked by list position, which relies on the combo box being bound to
            // _rateTypeCollection in its own order.
            _selectedRate = _rateTypeCollection[ddlRateType.SelectedIndex];
            RefreshAll();
        }

        /// <summary>
        /// Both sort buttons raise this handler when the choice changes, so the mode is read from
        /// whichever button is checked at that moment.
        /// </summary>
        private void SortBy_CheckChanged( object sender, EventArgs e )
        {
            if (rbSortPrice.Checked)
                _sortMode = SortMode.ByTotalAmount;
            else if( rbSortRoomName.Checked )
                _sortMode = SortMode.ByName;

            InitializeGrid();
        }

        /// <summary>
        /// Used after a rate change, where both the row set and every amount depend on the new
        /// rate.
        /// </summary>
        private void RefreshAll()
        {
            InitializeGrid();
            RefreshContent();
        }

        private void linkShowGrid_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            EnableGrid();
        }

        #region UI methods

        /// <summary>
        /// Called by every ShowDialog path and by the link. Example: a minimum height of 550 and a
        /// grid minimum of 150 make the form 700 high, and 700 becomes the new minimum height.
        /// </summary>
        void EnableGrid()
        {
            SuspendLayout();
            panGridEnable.Visible = false;
            grpGrid.Visible = true;
            // Grows the form by the grid's minimum height, then raises the minimum size so the
            // grid cannot be squeezed out.
            Size = new System.Drawing.Size (Size.Width, MinimumSize.Height + grpGrid.MinimumSize.Height);
            MinimumSize = new System.Drawing.Size (MinimumSize.Width, Size.Height);
            ResumeLayout();
        }

        private void btnOK_Click( object sender, EventArgs e )
        {
            // Validation may run the availability search's minimum-stay check before the dialog
            // closes.
            ValidationStatus result = ValidateSelection();
            switch (result)
            {
                case ValidationStatus.AllNightsNotAccountedFor:
                    // The dialog stays open so the user can finish the selection.
                    ShowMessage( "Please select a package or rooms for all nights before booking" );
                    break;

                case ValidationStatus.MinimumStayViolated:
                    // The user may book despite a minimum-stay violation; the warning defaults to
                    // No.
                    if( ShowDefaultNoYesWarning( "Minimum Stay", _lastCheckMinStayResults.Message + " Do you want to continue booking this reservation?" ) == DialogResult.No ) {
                        return;
                    }
                    // Accepted despite the warning: the dialog closes with OK, as for a valid
                    // selection.
                    DialogResult = DialogResult.OK;
                    Close();
                    break;

                case ValidationStatus.OK:
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The mode is switched first so the repricing fired by the value changes below already
        /// reads the by-name counts. The form then swaps the number panel for the name panel.
        /// </summary>
        private void ShowGuestNames() {
            _assignmentMode = GuestAssignmentMode.ByName;
            // Copies the per-slot counts into the by-name controls, so switching modes keeps the
            // numbers.
            nudAdultsByName.Value = nudAdults.Value;
            nudChildrenByName.Value = nudChildren.Value;

            if( _primaryContactRecord != null ) {
                _adultNames.Add( _primaryContactRecord );
            }

            ResizeGuestList( (int) nudAdultsByName.Value, _adultNames );
            ResizeGuestList( (int) nudChildrenByName.Value, _childNames );
            // Rebuilds both name lists from the per-slot counts with all slots unassigned, then
            // puts the primary contact back in the first adult slot.
            ClearGuestLists();

            SuspendLayout();
            grpSelectGuests.Hide();
            grpSelectGuestNames.Show();
            ResumeLayout();
        }

        #region GuestNames

        private void linkShowGuestNames_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            ShowGuestNames();
        }

        private void linkHideGuestNames_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            // Going back to per-slot mode keeps the counts but drops any assigned names.
            _assignmentMode = GuestAssignmentMode.ByNumber;

            // Setting the number-mode values fires their handlers, which reprice with the same
            // counts now read from these controls.
            nudAdults.Value = nudAdultsByName.Value;
            nudChildren.Value = nudChildrenByName.Value;
            ClearGuestLists();

            SuspendLayout();
            grpSelectGuestNames.Hide();
            grpSelectGuests.Show();
            ResumeLayout();
        }

        void ClearGuestLists() {
            // Clears the guestNameLists without removing the primary contact. Also zeroes all known ids
            _adultNames.Clear();
            _childNames.Clear();
            // The lists are rebuilt from the number-mode counts, not the by-name ones. Example: 2
            // adults with a primary contact give [contact, Unassigned]; with 0 adults the contact
            // is left out.
            ResizeGuestList( (int) nudAdults.Value, _adultNames );
            ResizeGuestList( (int) nudChildren.Value, _childNames );
            if( _adultNames.Count > 0 && _primaryContactRecord != null ) {
                // Replaces the first slot rather than adding to it, so the count does not grow.
                _adultNames[ 0 ] = _primaryContactRecord;
            }
        }
        #endregion

        #region Package and rate adjustment stuff

        /// <summary>
        /// Every keystroke in an adjustment box reprices all cells, the packages and the total.
        /// </summary>
        private void txtAdjustments_TextChanged( object sender, EventArgs e )
        {
            RefreshContent();
        }

        private void rbAdjustments_CheckedChanged( object sender, EventArgs e )
        {
            XRadioButton source = sender as XRadioButton;
            // Each radio button raises this handler both when it is checked and when it is
            // unchecked. Only the checked one changes the mode.
            if (source.Checked)
            {
                if (source == rbAdjPercent)
                {
                    _rateAdjustmentMode = RateAdjustmentType.PercentDiscount;
                }
                else if (source == rbAdjAmount)
                {
                    _rateAdjustmentMode = RateAdjustmentType.FixedDiscount;
                }
                else if (source == rbAdjFlatRate)
                {
                    _rateAdjustmentMode = RateAdjustmentType.FlatRatePerNight;
                }
                else if( source == rbAdjOverride )
                {
                    _rateAdjustmentMode = RateAdjustmentType.Override;
                }
                else
                {
                    _rateAdjustmentMode = RateAdjustmentType.None;
                }

                txtAdjPercent.Enabled = _rateAdjustmentMode == RateAdjustmentType.PercentDiscount;
                txtAdjAmount.Enabled = _rateAdjustmentMode == RateAdjustmentType.FixedDiscount;
                txtAdjFlatRate.Enabled = _rateAdjustmentMode == RateAdjustmentType.FlatRatePerNight;
                // Clearing the text boxes fires TextChanged, which refreshes content, so an old
                // value never carries over into a new mode.
                txtAdjPercent.Text = null;
                txtAdjAmount.Text = null;
                txtAdjFlatRate.Text = null;

                RefreshContent();
            }
            // This sits outside the Checked test so the override grid is also hidden when its
            // button is unchecked.
            if (source == rbAdjOverride)
            {
                gridOverrides.Visible = rbAdjOverride.Checked;
            }
        }

        private void gridOverrides_CellValidating( object sender, DataGridViewCellValidatingEventArgs e )
        {
            // Only the amount column, index 1, is validated; entries that are not numbers are
            // rejected and the cell stays in edit mode.
            if (e.ColumnIndex != 1) return;

            decimal val;
            if( !decimal.TryParse( e.FormattedValue.ToString(), out val ) ) {
                gridOverrides.Rows[ e.RowIndex ].ErrorText = "Please enter a valid numeric amount";
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs once an edited override amount is committed, repricing the cells and the total.
        /// </summary>
        private void gridOverrides_CellValueChanged( object sender, DataGridViewCellEventArgs e )
        {
            RefreshContent();
        }

        void ResizeGuestList( int value, IList<GuestNameRecord> list )
        {
            // Trims the list down to value entries, then pads it back up to value. It keeps
            // removing at index value, so a list of 5 with value 3 loses index 3 twice and keeps
            // its first three names. New slots get id 0 and the name "Unassigned"; callers skip id
            // 0 when they collect guests.
            for( int i = list.Count, j = value; j < i; j++ ) {
                list.RemoveAt( value );
            }
            for( int i = list.Count; i < value; i++ ) {
                list.Add( new GuestNameRecord( 0, "Unassigned" ) );
            }

            // Every change of a guest count reprices the grid and the totals, because extra-person
            // fees depend on the counts.
            RefreshContent();
        }

        /// <summary>
        /// Growing or shrinking the named list in ResizeGuestList also reprices.
        /// </summary>
        private void nudAdultsByName_ValueChanged( object sender, EventArgs e ) {
            ResizeGuestList( (int) nudAdultsByName.Value, _adultNames );
        }

        private void nudChildrenByName_ValueChanged( object sender, EventArgs e ) {
            ResizeGuestList( (int) nudChildrenByName.Value, _childNames );
        }

        /// <summary>
        /// Number mode has no list to resize, so the count change only reprices.
        /// </summary>
        private void nudAdults_ValueChanged( object sender, EventArgs e ) {
            RefreshContent();
        }

        private void nudChildren_ValueChanged( object sender, EventArgs e ) {
            RefreshContent();
        }

        /// <summary>
        /// Opens the guest picker seeded with the slot's current id. Only the id and name change
        /// and the counts stay the same, so nothing is repriced here.
        /// </summary>
        private void EditGuestName( BindingList<GuestNameRecord> nameList, int row ) {
            AssignGuestForm f = new AssignGuestForm( nameList[ row ].Id );
            // A cancelled dialog or a user id of 0 leaves the slot unchanged.
            if( f.ShowDialog() == DialogResult.OK && f.UserID != 0 ) {
                nameList[ row ].Id = f.UserID;
                nameList[ row ].Name = f.UserName;
            }
        }

        private void gridAdults_CellDoubleClick( object sender, DataGridViewCellEventArgs e ) {
            EditGuestName( _adultNames, e.RowIndex );
        }

        private void gridChildren_CellDoubleClick( object sender, DataGridViewCellEventArgs e ) {
            EditGuestName( _childNames, e.RowIndex );
        }

        /// <summary>
        /// Selection changes move only the total; cell amounts do not depend on what is selected.
        /// </summary>
        private void addRoomGrid1_SelectionChanged( object sender, EventArgs e ) {
            RefreshTotal();
        }

        ContainerLite GetPackageContainer( double packageId, int roomOffset )
        {
            // Prices the package from its base room's adjusted nightly amounts, with the current
            // guests.
            Package package = _packageIdToEntity[ packageId ];
            // Each of the _days nights contributes the base room's adjusted amount. Example: a
            // base room at 100, 110 and 110 with no extra-person fees and a 10 percent discount
            // hands the generator 90, 99 and 99.
            double roomId = _roomsOrPackages[ roomOffset ].ProductID;
            List<decimal> roomAmounts = new List<decimal>();
            for( int i = 0; i < _days; i++ ) {
                roomAmounts.Add( GetRoomNightContent( roomOffset, i ).Amount );
            }
            return _lineItemGenerator.GenerateLodgingPackage(
                CurrentGuestInfo,
                package,
                _startDate,
                _endDate,
                roomId,
                _selectedRate,
                roomAmounts,
                true );
        }

        /// <summary>
        /// Returns the first row with this product id, room or package, or -1 when none is listed
        /// under the current rate and package setting.
        /// </summary>
        public int GetRowForProductId( double id )
        {
            for( int i = 0; i < _roomsOrPackages.Count; i++ ) {
                if( _roomsOrPackages[ i ].ProductID == id ) return i;
            }
            return -1;
        }

        /// <summary>
        /// Reprices the multibook containers in place for the selected rate and returns them in a
        /// new invoice. It runs on every RefreshTotal and again after OK, so lines taken out on an
        /// earlier pass are restored first. Example: a room with no row under rate B is set aside
        /// when B is chosen and priced again when rate A lists it.
        /// </summary>
        public LineItemGenerator2.InvoiceLite GenerateMultibookSelection()
        {
            LineItemGenerator2.InvoiceLite invoice = new LineItemGenerator2.InvoiceLite();
            for( int containerIndex = 0; containerIndex < _multibookContainerLites.Count; containerIndex++ ) {
                LineItemGenerator2.ContainerLite cl = _multibookContainerLites[ containerIndex ];
                List<LineItemGenerator2.LineItemLite> setAside;
                // Each container gets its own set-aside list the first time it is seen; the
                // dictionary keeps it across calls.
                if( !_multibookSetAsideLines.TryGetValue( cl, out setAside ) ) {
                    setAside = new List<LineItemGenerator2.LineItemLite>();
                    _multibookSetAsideLines[ cl ] = setAside;
                }
                foreach( LineItemGenerator2.LineItemLite li in setAside ) {
                    cl.LineItems.Add( li );
                }
                setAside.Clear();
                // Every container is switched to the selected rate type and its tax plan before
                // its lines are priced.
                cl.SetLodgingInfo( _selectedRate.ID, _selectedRate.TaxPlanId );
                invoice.Containers.Add( cl );
                for( int day = 0; day < _days; day++ ) {
                    DateTime date = _startDate.AddDays( day );
                    List<LineItemGenerator2.LineItemLite> toRemove = new List<LineItemGenerator2.LineItemLite>();
                    foreach( LineItemGenerator2.LineItemLite li in cl.LineItems ) {
                        // Only lines for this night are handled in this pass; lines dated outside
                        // the stay are never priced.
                        if( li.Date != date ) continue;
                        int row = GetRowForProductId( li.ProductID.Value );
                        // A line whose room has no row under the current rate is taken out of the
                        // container and kept aside, and is put back on the next pass so a later
                        // rate can price it.
                        if( row == -1 ) {
                            toRemove.Add( li );
                        }
                        else {
                            // OldRate records the raw nightly rate, while UnitPrice below takes
                            // the amount after extra-person fees and adjustment.
                            cl.SetOldRate( date, _content[ row, day ].Rate );
                            AddRoomGrid.RoomNightContent nightContent = GetRoomNightContent( row, day );
                            li.Name = _entityCache.GetRoom( li.ProductID.Value ).Name;
                            li.UnitPrice = nightContent.Amount;
                            li.Quantity = 1;
                            // The same breakdown object is handed out for that container, night
                            // and rate on every pass.
                            li.TaxBreakdown = _taxBreakdowns[ containerIndex ][ day ][ _selectedRate.ID ][ date ];
                            li.RateID = _selectedRate.ID;
                        }
                    }
                    // Removal waits until the loop ends, because removing from a list while
                    // enumerating it with foreach throws.
                    foreach( LineItemGenerator2.LineItemLite li in toRemove ) {
                        cl.LineItems.Remove( li );
                        setAside.Add( li );
                    }
                }
            }
            return invoice;
        }

        /// <summary>
        /// Recomputes the summary labels. Example: an amount of 1190 and tax of 178.5 show as
        /// "Total: $1368.50" and "($1190.00 + $178.50 taxes)".
        /// </summary>
        void RefreshTotal()
        {
            decimal total, amount, tax;
            if( _mode == Mode.Multibook ) {
                LineItemGenerator2.InvoiceLite invoice = GenerateMultibookSelection();
                // Multibook totals add up every container's lines after taxes are recalculated.
                invoice.RecalculateTaxes( false, true, false );
                amount = invoice.Amount;
                tax = invoice.Tax;
                total = invoice.Total;
            }
            else {
                ContainerLite selection = GenerateUserSelection();
                selection.RecalculateTaxes( true );
                amount = selection.Amount;
                tax = selection.Tax;
                total = selection.Total;
            }
            lblTotal.Text = "Total: " + total.ToString( "$#0.00" );
            lblTotalBreakdown.Text = "(" + amount.ToString( "$#0.00" ) + " + " + tax.ToString( "$#0.00" ) + " taxes)";
        }
        #endregion

        /// <summary>
        /// One grid row, either a room or a package. GeneratePackageContent reprices Amount on
        /// package rows; PackageRoomOffset is set only on package rows and points to their room
        /// row.
        /// </summary>
        private class RoomOrPackageRecord
        {
            public string Name;
            public decimal Amount;
            public decimal Tax;
            public decimal Total;
            public bool IsPackage;
            public double ProductID;
            public int PackageRoomOffset;

            public RoomOrPackageRecord( double productID, string name, decimal amount, decimal tax, bool isPackage)
            {
                Name = name;
                Amount = amount;
                Tax = tax;
                // Total is fixed when the record is built; changing Amount later does not update
                // it.
                Total = amount + tax;
                IsPackage = isPackage;
                ProductID = productID;
            }
        }

        /// <summary>
        /// One room on one night under the selected rate, with the occupancy limits and fees used
        /// to add extra-person charges.
        /// </summary>
        class RoomNightInfo
        {
            public bool IsAvailable;
            public decimal Rate;
            public int StandardAdults;
            public int StandardChildren;
            public decimal ExtraAdultFee;
            public decimal ExtraChildFee;
        }

        /// <summary>
        /// Slot in a named guest list, shown by the grids through Name. Id 0 marks an unassigned
        /// slot.
        /// </summary>
        private class GuestNameRecord {
            public double _id;
            private string _name;

            public GuestNameRecord( double id, string name ) {
                _id = id;
                _name = name;
            }

            public double Id {
                get { return _id; }
                set { _id = value; }
            }
            public string Name {
                get { return _name; }
                set { _name = value; }
            }
        }

        /// <summary>
        /// One night's override, bound to gridOverrides: Date feeds the read-only date column as a
        /// short date string and Value the editable amount column.
        /// </summary>
        private class OverrideRateRecord {
            private string _date;
            private decimal _value;
            public OverrideRateRecord( string date, decimal value ) {
                _date = date;
                _value = value;
            }

            public string Date {
                get { return _date; }
            }

            public decimal Value {
                get { return _value; }
                set { _value = value; }
            }
        }
    }
}
