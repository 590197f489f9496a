/*
 * Presents a dialog that searches for rooms free over a chosen stay and lists their rate types and
 * lodging packages so one offer can be picked. The constructor fixes a rate management option from
 * server settings, then QueryForAvailability loads matching rooms into _dtResults,
 * BuildQueryCriteria refills the guest, rate type and room type combos from those rows, and
 * BuildList filters and sorts them into one QuickBookingRoomPanel per room for ShowList to
 * display. Date and night changes requery the database, while combo and radio changes only rebuild
 * the list, and _isLoadingForm stops handlers from rebuilding while the combos are refilled.
 * HighLightedControl and SelectedControl track hover and choice by recoloring controls. Book and
 * Edit Rates copy rate data into the selected container before closing with OK or Yes, and two
 * static fields carry the last rate type and Show choice into the next instance.
 */
namespace Norvedex.Pms.Client.QuickBooking
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;

    using Norvedex.Common.Data;
    using Norvedex.Common.UI.Win;
    using Norvedex.Pms.Business;
    using Norvedex.Pms.UI.Win;

    /// <summary>
    /// The errorProvider, ruleValidationProvider, controlPositionProvider and tabOrderProvider used
    /// in InitializeComponent are not declared here, so they come from PmsForm.
    /// </summary>
    public class QuickBookingForm : PmsForm
    {
        #region Members
        private IContainer components;
        private XPanel panFill;
        private GroupBox grpDateAndNumberOfGuests;
        private DateTimePicker dateArrival;
        private Label label1;
        private DateTimePicker dateDeparture;
        private Label label2;
        private GroupBox grpFilterBy;
        private ComboBox cmboRateType;
        private Label label5;
        private ComboBox cmboRoomType;
        private Label lblRoomType;
        private ComboBox cmboGuests;
        private Label label3;
        private Label lblLengthOfStay;
        private GroupBox grpAvailableRooms;
        private Panel pnlShowChoices;
        private RadioButton rdoRatesAndPackages;
        private RadioButton rdoLodgingPackages;
        private Label label6;
        private RadioButton rdoRates;
        private Panel panel1;
        private Panel pnlHeader;
        private Panel pnlSearchResults;
        private Panel pnlLoading;
        private Button btnCancel;
        private Button btnBook;
        private XNumericUpDown updnNumberOfDays;
        private Button btnEditRates;
        /// <summary>
        /// Control painted LightSkyBlue as the hover highlight; both property setters keep it from
        /// pointing at the same control as _selectedControl.
        /// </summary>
        private Control _highlightedControl = null;
        /// <summary>
        /// Offer chosen by the user, painted Tan. Book and Edit Rates do nothing while it is null,
        /// and the Selected* accessors read it as an ISelectionItem.
        /// </summary>
        private Control _selectedControl = null;
        /// <summary>
        /// Set once in the constructor; it picks the availability query, the results header,
        /// whether the room type filter is shown and the sort order in BuildList.
        /// </summary>
        private RateManagementOption _rmoType;
        /// <summary>
        /// Room panels built by BuildList and handed to ShowList; cleared at the start of each
        /// rebuild.
        /// </summary>
        private List<QuickBookingRoomPanel> _itemList;
        /// <summary>
        /// Raw rows of the last availability query; the three combos are rebuilt from it and every
        /// list rebuild filters it without querying again.
        /// </summary>
        private DataTable _dtResults;
        /// <summary>
        /// Filtered and sorted view of _dtResults that BuildList walks row by row.
        /// </summary>
        private DataView _dvFilteredResults;
        /// <summary>
        /// True while the constructor applies its defaults and while DateValueChanged requeries, so
        /// change handlers skip BuildList until the single rebuild at the end.
        /// </summary>
        private bool _isLoadingForm = false;
        /// <summary>
        /// Largest MaxCapacity in the last non-empty results; it bounds the guest choices.
        /// </summary>
        private int _maxGuestCount;
        private int _numNights;
        /// <summary>
        /// Static, so the rate type last chosen carries over to the next form opened;
        /// BuildAvailableRateTypes selects it again when it is still listed.
        /// </summary>
        private static string _defaultSelection = "";
        /// <summary>
        /// Static Show choice: 1 is rates only, 2 rates and packages, 3 packages only, and 0 means
        /// none has been recorded.
        /// </summary>
        private static int _defaultShow = 0;
        #endregion

        #region Enums
        /// <summary>
        /// Pairs the source of rates (room or room type) with the source of capacity data. The
        /// constructor picks one from server settings; it selects the query, the header control and
        /// whether room types can be filtered.
        /// </summary>
        public enum RateManagementOption
        {
            RatesByRoomInfoByRoom = 0,
            RatesByRoomTypeInfoByRoom = 1,
            RatesByRoomTypeInfoByRoomType = 2,
        }
        #endregion

        #region Clean up
        /// <summary>
        /// Releases the components container, when one exists, before the base form disposes its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the control tree and wires events. All three Show radio buttons share
        /// rdoRatesAndPackages_CheckedChanged, and both filter combos share cmboKeyPress so Enter
        /// reapplies typed text. Arrival and night count changes recompute departure, while
        /// departure reacts only on CloseUp. Nights are limited to 1 through 90, and pnlLoading and
        /// pnlSearchResults both fill the same area so ShowList can swap one for the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.panFill = new XPanel();
            this.grpAvailableRooms = new GroupBox();
            this.pnlLoading = new Panel();
            this.pnlSearchResults = new Panel();
            this.pnlHeader = new Panel();
            this.pnlShowChoices = new Panel();
            this.rdoRatesAndPackages = new RadioButton();
            this.rdoLodgingPackages = new RadioButton();
            this.label6 = new Label();
            this.rdoRates = new RadioButton();
            this.panel1 = new Panel();
            this.btnEditRates = new Button();
            this.btnCancel = new Button();
            this.btnBook = new Button();
            this.grpFilterBy = new GroupBox();
            this.cmboRateType = new ComboBox();
            this.label5 = new Label();
            this.cmboRoomType = new ComboBox();
            this.lblRoomType = new Label();
            this.grpDateAndNumberOfGuests = new GroupBox();
            this.updnNumberOfDays = new XNumericUpDown();
            this.cmboGuests = new ComboBox();
            this.label3 = new Label();
            this.lblLengthOfStay = new Label();
            this.dateDeparture = new DateTimePicker();
            this.label2 = new Label();
            this.dateArrival = new DateTimePicker();
            this.label1 = new Label();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panFill.SuspendLayout();
            this.grpAvailableRooms.SuspendLayout();
            this.pnlShowChoices.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpFilterBy.SuspendLayout();
            this.grpDateAndNumberOfGuests.SuspendLayout();
            ((ISupportInitialize)(this.updnNumberOfDays)).BeginInit();
            this.SuspendLayout();
            // 
            // panFill
            // 
            this.panFill.Controls.Add(this.grpAvailableRooms);
            this.panFill.Controls.Add(this.panel1);
            this.panFill.Controls.Add(this.grpFilterBy);
            this.panFill.Controls.Add(this.grpDateAndNumberOfGuests);
            this.panFill.Dock = DockStyle.Fill;
            this.panFill.Location = new System.Drawing.Point(0, 0);
            this.panFill.Name = "panFill";
            this.panFill.Padding = new Padding(10, 8, 10, 8);
            this.panFill.Size = new System.Drawing.Size(767, 548);
            this.panFill.TabIndex = 0;
            this.panFill.MouseEnter += new EventHandler(this.panFill_MouseEnter);
            // 
            // grpAvailableRooms
            // 
            this.grpAvailableRooms.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpAvailableRooms.Controls.Add(this.pnlLoading);
            this.grpAvailableRooms.Controls.Add(this.pnlSearchResults);
            this.grpAvailableRooms.Controls.Add(this.pnlHeader);
            this.grpAvailableRooms.Controls.Add(this.pnlShowChoices);
            this.grpAvailableRooms.Location = new System.Drawing.Point(10, 114);
            this.grpAvailableRooms.Name = "grpAvailableRooms";
            this.grpAvailableRooms.Size = new System.Drawing.Size(747, 390);
            this.grpAvailableRooms.TabIndex = 3;
            this.grpAvailableRooms.TabStop = false;
            this.grpAvailableRooms.Text = "Available Rooms";
            // 
            // pnlLoading
            // 
            this.pnlLoading.BackColor = System.Drawing.Color.Gray;
            this.pnlLoading.Dock = DockStyle.Fill;
            this.pnlLoading.Location = new System.Drawing.Point(3, 75);
            this.pnlLoading.Name = "pnlLoading";
            this.pnlLoading.Size = new System.Drawing.Size(741, 312);
            this.pnlLoading.TabIndex = 7;
            // 
            // pnlSearchResults
            // 
            this.pnlSearchResults.AutoScroll = true;
            this.pnlSearchResults.Dock = DockStyle.Fill;
            this.pnlSearchResults.Location = new System.Drawing.Point(3, 75);
            this.pnlSearchResults.Name = "pnlSearchResults";
            this.pnlSearchResults.Size = new System.Drawing.Size(741, 312);
            this.pnlSearchResults.TabIndex = 6;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(3, 50);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(741, 25);
            this.pnlHeader.TabIndex = 5;
            // 
            // pnlShowChoices
            // 
            this.pnlShowChoices.Controls.Add(this.rdoRatesAndPackages);
            this.pnlShowChoices.Controls.Add(this.rdoLodgingPackages);
            this.pnlShowChoices.Controls.Add(this.label6);
            this.pnlShowChoices.Controls.Add(this.rdoRates);
            this.pnlShowChoices.Dock = DockStyle.Top;
            this.pnlShowChoices.Location = new System.Drawing.Point(3, 16);
            this.pnlShowChoices.Name = "pnlShowChoices";
            this.pnlShowChoices.Size = new System.Drawing.Size(741, 34);
            this.pnlShowChoices.TabIndex = 4;
            this.pnlShowChoices.MouseEnter += new EventHandler(this.pnlShowChoices_MouseEnter);
            // 
            // rdoRatesAndPackages
            // 
            this.rdoRatesAndPackages.AutoSize = true;
            this.rdoRatesAndPackages.Location = new System.Drawing.Point(141, 8);
            this.rdoRatesAndPackages.Name = "rdoRatesAndPackages";
            this.rdoRatesAndPackages.Size = new System.Drawing.Size(166, 17);
            this.rdoRatesAndPackages.TabIndex = 1;
            this.rdoRatesAndPackages.Text = "Rates and Lodging Packages";
            this.rdoRatesAndPackages.UseVisualStyleBackColor = true;
            this.rdoRatesAndPackages.CheckedChanged += new EventHandler(this.rdoRatesAndPackages_CheckedChanged);
            // 
            // rdoLodgingPackages
            // 
            this.rdoLodgingPackages.AutoSize = true;
            this.rdoLodgingPackages.Location = new System.Drawing.Point(313, 8);
            this.rdoLodgingPackages.Name = "rdoLodgingPackages";
            this.rdoLodgingPackages.Size = new System.Drawing.Size(136, 17);
            this.rdoLodgingPackages.TabIndex = 3;
            this.rdoLodgingPackages.Text = "Lodging Packages only";
            this.rdoLodgingPackages.UseVisualStyleBackColor = true;
            this.rdoLodgingPackages.CheckedChanged += new EventHandler(this.rdoRatesAndPackages_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Show:";
            // 
            // rdoRates
            // 
            this.rdoRates.AutoSize = true;
            this.rdoRates.Checked = true;
            this.rdoRates.Location = new System.Drawing.Point(60, 8);
            this.rdoRates.Name = "rdoRates";
            this.rdoRates.Size = new System.Drawing.Size(75, 17);
            this.rdoRates.TabIndex = 2;
            this.rdoRates.TabStop = true;
            this.rdoRates.Text = "Rates only";
            this.rdoRates.UseVisualStyleBackColor = true;
            this.rdoRates.CheckedChanged += new EventHandler(this.rdoRatesAndPackages_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnEditRates);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnBook);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(10, 504);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(747, 36);
            this.panel1.TabIndex = 2;
            // 
            // btnEditRates
            // 
            this.btnEditRates.Location = new System.Drawing.Point(583, 6);
            this.btnEditRates.Name = "btnEditRates";
            this.btnEditRates.Size = new System.Drawing.Size(75, 23);
            this.btnEditRates.TabIndex = 2;
            this.btnEditRates.Text = "Edit Rates";
            this.btnEditRates.UseVisualStyleBackColor = true;
            this.btnEditRates.Click += new EventHandler(this.btnEditRates_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(664, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnBook
            // 
            this.btnBook.Location = new System.Drawing.Point(502, 6);
            this.btnBook.Name = "btnBook";
            this.btnBook.Size = new System.Drawing.Size(75, 23);
            this.btnBook.TabIndex = 0;
            this.btnBook.Text = "Book";
            this.btnBook.UseVisualStyleBackColor = true;
            this.btnBook.Click += new EventHandler(this.btnBook_Click);
            // 
            // grpFilterBy
            // 
            this.grpFilterBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpFilterBy.Controls.Add(this.cmboRateType);
            this.grpFilterBy.Controls.Add(this.label5);
            this.grpFilterBy.Controls.Add(this.cmboRoomType);
            this.grpFilterBy.Controls.Add(this.lblRoomType);
            this.grpFilterBy.Location = new System.Drawing.Point(10, 59);
            this.grpFilterBy.Name = "grpFilterBy";
            this.grpFilterBy.Size = new System.Drawing.Size(747, 55);
            this.grpFilterBy.TabIndex = 1;
            this.grpFilterBy.TabStop = false;
            this.grpFilterBy.Text = "Filter by";
            // 
            // cmboRateType
            // 
            this.cmboRateType.FormattingEnabled = true;
            this.cmboRateType.Location = new System.Drawing.Point(83, 20);
            this.cmboRateType.Name = "cmboRateType";
            this.cmboRateType.Size = new System.Drawing.Size(200, 21);
            this.cmboRateType.TabIndex = 9;
            this.ruleValidationProvider.SetValidateRules(this.cmboRateType, true);
            this.cmboRateType.SelectedIndexChanged += new EventHandler(this.cmboRateType_SelectedIndexChanged);
            this.cmboRateType.KeyPress += new KeyPressEventHandler(this.cmboKeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Rate Type:";
            // 
            // cmboRoomType
            // 
            this.cmboRoomType.FormattingEnabled = true;
            this.cmboRoomType.Location = new System.Drawing.Point(366, 20);
            this.cmboRoomType.Name = "cmboRoomType";
            this.cmboRoomType.Size = new System.Drawing.Size(198, 21);
            this.cmboRoomType.TabIndex = 7;
            this.ruleValidationProvider.SetValidateRules(this.cmboRoomType, true);
            this.cmboRoomType.SelectedIndexChanged += new EventHandler(this.cmboRoomType_SelectedIndexChanged);
            this.cmboRoomType.KeyPress += new KeyPressEventHandler(this.cmboKeyPress);
            // 
            // lblRoomType
            // 
            this.lblRoomType.AutoSize = true;
            this.lblRoomType.Location = new System.Drawing.Point(298, 24);
            this.lblRoomType.Name = "lblRoomType";
            this.lblRoomType.Size = new System.Drawing.Size(65, 13);
            this.lblRoomType.TabIndex = 6;
            this.lblRoomType.Text = "Room Type:";
            // 
            // grpDateAndNumberOfGuests
            // 
            this.grpDateAndNumberOfGuests.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpDateAndNumberOfGuests.Controls.Add(this.updnNumberOfDays);
            this.grpDateAndNumberOfGuests.Controls.Add(this.cmboGuests);
            this.grpDateAndNumberOfGuests.Controls.Add(this.label3);
            this.grpDateAndNumberOfGuests.Controls.Add(this.lblLengthOfStay);
            this.grpDateAndNumberOfGuests.Controls.Add(this.dateDeparture);
            this.grpDateAndNumberOfGuests.Controls.Add(this.label2);
            this.grpDateAndNumberOfGuests.Controls.Add(this.dateArrival);
            this.grpDateAndNumberOfGuests.Controls.Add(this.label1);
            this.grpDateAndNumberOfGuests.Location = new System.Drawing.Point(10, 8);
            this.grpDateAndNumberOfGuests.Name = "grpDateAndNumberOfGuests";
            this.grpDateAndNumberOfGuests.Size = new System.Drawing.Size(747, 51);
            this.grpDateAndNumberOfGuests.TabIndex = 0;
            this.grpDateAndNumberOfGuests.TabStop = false;
            this.grpDateAndNumberOfGuests.Text = "Select date and number of guests";
            // 
            // updnNumberOfDays
            // 
            this.updnNumberOfDays.Location = new System.Drawing.Point(461, 19);
            this.updnNumberOfDays.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.updnNumberOfDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.updnNumberOfDays.Name = "updnNumberOfDays";
            this.updnNumberOfDays.Size = new System.Drawing.Size(48, 20);
            this.updnNumberOfDays.TabIndex = 6;
            this.updnNumberOfDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.updnNumberOfDays.ValueChanged += new EventHandler(this.updnNumberOfDays_ValueChanged);
            // 
            // cmboGuests
            // 
            this.cmboGuests.FormattingEnabled = true;
            this.cmboGuests.Location = new System.Drawing.Point(650, 19);
            this.cmboGuests.Name = "cmboGuests";
            this.cmboGuests.Size = new System.Drawing.Size(61, 21);
            this.cmboGuests.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.cmboGuests, true);
            this.cmboGuests.SelectedIndexChanged += new EventHandler(this.cmboGuests_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(549, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Number of Guests:";
            // 
            // lblLengthOfStay
            // 
            this.lblLengthOfStay.AutoSize = true;
            this.lblLengthOfStay.Location = new System.Drawing.Point(363, 21);
            this.lblLengthOfStay.Name = "lblLengthOfStay";
            this.lblLengthOfStay.Size = new System.Drawing.Size(92, 13);
            this.lblLengthOfStay.TabIndex = 3;
            this.lblLengthOfStay.Text = "Number of Nights:";
            // 
            // dateDeparture
            // 
            this.dateDeparture.CustomFormat = "MM/dd/yyyy";
            this.dateDeparture.Format = DateTimePickerFormat.Custom;
            this.dateDeparture.Location = new System.Drawing.Point(241, 17);
            this.dateDeparture.Name = "dateDeparture";
            this.dateDeparture.Size = new System.Drawing.Size(110, 20);
            this.dateDeparture.TabIndex = 2;
            this.dateDeparture.Value = new DateTime(2008, 10, 11, 0, 0, 0, 0);
            this.dateDeparture.CloseUp += new EventHandler(this.dateDeparture_CloseUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(178, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Departure:";
            // 
            // dateArrival
            // 
            this.dateArrival.CustomFormat = "MM/dd/yyyy";
            this.dateArrival.Format = DateTimePickerFormat.Custom;
            this.dateArrival.Location = new System.Drawing.Point(62, 17);
            this.dateArrival.Name = "dateArrival";
            this.dateArrival.Size = new System.Drawing.Size(110, 20);
            this.dateArrival.TabIndex = 1;
            this.dateArrival.Value = new DateTime(2008, 10, 11, 0, 0, 0, 0);
            this.dateArrival.ValueChanged += new EventHandler(this.dateArrival_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Arrival:";
            // 
            // QuickBookingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(767, 548);
            this.Controls.Add(this.panFill);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "QuickBookingForm";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Quick Booking";
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.panFill.ResumeLayout(false);
            this.grpAvailableRooms.ResumeLayout(false);
            this.pnlShowChoices.ResumeLayout(false);
            this.pnlShowChoices.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.grpFilterBy.ResumeLayout(false);
            this.grpFilterBy.PerformLayout();
            this.grpDateAndNumberOfGuests.ResumeLayout(false);
            this.grpDateAndNumberOfGuests.PerformLayout();
            ((ISupportInitialize)(this.updnNumberOfDays)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Constructor
        public QuickBookingForm()
        {
            this.InitializeComponent();

            _maxGuestCount = 0;
            // Loading suppresses the event handlers while the date defaults are applied. The
            // initial query is run once, explicitly, below.
            _isLoadingForm = true;

            // Arrival cannot be earlier than today and departure cannot be earlier than tomorrow,
            // giving a one-night default that matches _numNights and the counter's initial value
            // of 1. Because the flag is set, the ValueChanged raised here recomputes departure but
            // does not requery.
            this.dateArrival.Value = DateTime.Today;
            this.dateArrival.MinDate = DateTime.Today;
            this.dateDeparture.Value = DateTime.Today.AddDays(1);
            this.dateDeparture.MinDate = DateTime.Today.AddDays(1);
            _numNights = 1;
            _itemList = new List<QuickBookingRoomPanel>();

            // The option is derived from server settings. Rates managed by room class with rooms
            // also by class gives by-type/by-type. Rates by class with rooms managed individually
            // gives by-type/by-room. Anything else gives by-room/by-room.
            _rmoType = RateManagementOption.RatesByRoomInfoByRoom;
            if (Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                _rmoType = RateManagementOption.RatesByRoomTypeInfoByRoom;
                if (Session.State.Server.RoomManagementType == ManagementType.ByRoomType)
                {
                    _rmoType = RateManagementOption.RatesByRoomTypeInfoByRoomType;
                }
            }

            // Both room type modes get the room type header and keep the room type filter; the
            // room mode hides that filter and uses the room header.
            if (_rmoType == RateManagementOption.RatesByRoomTypeInfoByRoomType || _rmoType == RateManagementOption.RatesByRoomTypeInfoByRoom)
            {
                QuickBookingRoomTypeSearchHeader rtsHeader = new QuickBookingRoomTypeSearchHeader();
                rtsHeader.Dock = DockStyle.Top;
                this.pnlHeader.Controls.Add(rtsHeader);
            }
            else
            {
                this.lblRoomType.Visible = false;
                this.cmboRoomType.Visible = false;

                QuickBookingRoomSearchHeader rsHeader = new QuickBookingRoomSearchHeader();
                rsHeader.Dock = DockStyle.Top;
                this.pnlHeader.Controls.Add(rsHeader);
            }

            // The one initial search runs while the flag is still set, so combo handlers raised
            // while BuildQueryCriteria refills the lists do not rebuild the list a second time.
            this.QueryForAvailability();
            _isLoadingForm = false;

            // The saved Show choice is restored only after loading ends, so changing the radio
            // button triggers a BuildList. 0 means nothing was saved yet, and the designer default
            // "Rates only" is kept.
            if (_defaultShow == 1)
            {
                // Checking a button that is already checked raises no CheckedChanged, so in that
                // case the list from the initial query stands.
                this.rdoRates.Checked = true;
            }
            else if (_defaultShow == 2)
            {
                this.rdoRatesAndPackages.Checked = true;
            }
            else if (_defaultShow == 3)
            {
                this.rdoLodgingPackages.Checked = true;
            }
        }
        #endregion

        #region Accessors
        public Control HighLightedControl
        {
            // Moving off the old highlight restores the default Linen color. Highlighting the
            // selected control is ignored, so its Tan selection color remains.
            set
            {
                // Reset old reference
                if (_highlightedControl != null)
                {
                    _highlightedControl.BackColor = System.Drawing.Color.Linen;
                }

                if (_selectedControl != null)
                {
                    // If new value reference to currently selected control do not set new reference
                    if ((object)value == (object)_selectedControl)
                    {
                        return;
                    }
                }

                // A null value clears the highlight; the old control was already reset to Linen
                // above.
                _highlightedControl = value;

                // Set new value if not null
                if (value != null)
                {
                    _highlightedControl.BackColor = System.Drawing.Color.LightSkyBlue;
                }
            }
        }

        public Control SelectedControl
        {
            get
            {
                return _selectedControl;
            }
            set
            {
                // Selecting the highlighted control drops the highlight reference, so clearing the
                // highlight later cannot repaint the selection.
                if ((object)value == (object)_highlightedControl)
                {
                    _highlightedControl = null;
                }

                // The previous selection goes back to Linen before the new one is stored.
                if (_selectedControl != null)
                {
                    _selectedControl.BackColor = System.Drawing.Color.Linen;
                }

                _selectedControl = value;

                // The selected offer's container takes the current guest count as its adult count.
                if (_selectedControl is ISelectionItem)
                {
                    (_selectedControl as ISelectionItem).Container.AdultCount = this.NumGuests;
                }

                if (value != null)
                {
                    _selectedControl.BackColor = System.Drawing.Color.Tan;
                }
            }
        }

        /// <summary>
        /// Clears the hover color and reference, but leaves them alone when the highlighted
        /// reference is the selected control, so the selection keeps its Tan color.
        /// </summary>
        public void ClearHighLightedControl()
        {
            if (_highlightedControl != null)
            {
                if ((object)_highlightedControl != (object)_selectedControl)
                {
                    _highlightedControl.BackColor = System.Drawing.Color.Linen;
                    _highlightedControl = null;
                }
            }
        }

        public RateManagementOption RmoType
        {
            get
            {
                return _rmoType;
            }
        }

        /// <summary>
        /// Unlike NumGuests, which maps "All" to 2, this gives -1 for any text that is not a
        /// number, an empty combo included.
        /// </summary>
        public int GuestCount
        {
            get
            {
                // Returns -1 when the text is not a number, such as "All".
                int guestCount = -1;
                if (!int.TryParse(this.cmboGuests.Text, out guestCount))
                {
                    // A failed TryParse leaves 0 in guestCount, so -1 is set again here.
                    guestCount = -1;
                }

                return guestCount;
            }
        }

        /// <summary>
        /// Nights as last read from the counter by DateValueChanged, not recomputed from the two
        /// pickers.
        /// </summary>
        public int NumberOfNights
        {
            get
            {
                return _numNights;
            }
        }

        public DateTime FirstDay
        {
            get
            {
                return this.dateArrival.Value;
            }
        }

        /// <summary>
        /// Departure day. The stay's nights run from FirstDay up to but not including this day, as
        /// in the weekday mask built in BuildList.
        /// </summary>
        public DateTime LastDay
        {
            get
            {
                return this.dateDeparture.Value;
            }
        }

        public double SelectedRoomId
        {
            get
            {
                // These accessors assume a selected control that implements ISelectionItem.
                ISelectionItem si = _selectedControl as ISelectionItem;
                return si.RoomId;
            }
        }

        public double SelectedRateTypeId
        {
            get
            {
                ISelectionItem si = _selectedControl as ISelectionItem;
                return si.RateTypeId;
            }
        }

        public ContainerLite SelectedContainer
        {
            get
            {
                ISelectionItem si = _selectedControl as ISelectionItem;
                return si.Container;
            }
        }

        public bool IsPackage
        {
            get
            {
                ISelectionItem si = _selectedControl as ISelectionItem;
                return si.IsPackage;
            }
        }

        public double PackageId
        {
            get
            {
                ISelectionItem si = _selectedControl as ISelectionItem;
                return si.PackageId;
            }
        }

        public int NumGuests
        {
            get
            {
                // "All" is treated as two guests. Any other text that is not a number throws.
                if (this.cmboGuests.Text == "All")
                {
                    return 2;
                }

                return int.Parse(this.cmboGuests.Text);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces _dtResults with one row per free room and active rate type for the stay, then
        /// refreshes the combos and the list. A room is left out when an uncancelled line item's
        /// check-in and check-out overlap the stay, when an out-of-service line item falls on a
        /// stay night, or when it is flagged IsDisabled. For arrival on day 10 and departure on day
        /// 12, a booking checking out on day 10 or one checking in on day 12 does not block the
        /// room.
        /// </summary>
        private void QueryForAvailability()
        {
            DbParamCollection queryParams = new DbParamCollection();
            queryParams.CreateParameter("@DateDeparture", this.dateDeparture.Value);
            queryParams.CreateParameter("@DateArrival", this.dateArrival.Value);
            queryParams.CreateParameter("@NumNights", _numNights);

            // The three queries differ in where capacity and rates come from: the room itself, or
            // its extended-rate room type. All of them require a rate matrix row for every night
            // of the stay (count equals nights), and a minimum stay no longer than the stay.
            if (_rmoType == RateManagementOption.RatesByRoomTypeInfoByRoom)
            {
                // Capacity (standardadults, MaxCapacity) comes from the room row, while base rates
                // and rate matrix rows come from the room type linked through ExtendedRateId.
                // RackFlag gives the rate type named 'Rack' the value 1 so BuildList sorts it
                // ahead of the others.
                _dtResults = ClientBusinessProcess.FreeQuery(
                    @"
                    select isnull(r.Code, '') as Code, r.id as RoomId, r.name as RoomName, 
					rt.id as RoomTypeId, rt.name as RoomTypeName, rate.Id as RateTypeId,
                    rate.Name as RateTypeName, rm.minimumstay, 
                    r.standardadults, r.MaxCapacity,
                    rate.TaxPlanId, br.ExtraAdult, 
                    RackFlag = CASE rate.Name WHEN 'Rack' THEN 1 ELSE 2 END 
                    from products r join 

                    products rt on r.ExtendedRateId = rt.Id join 
 					baserates br on br.productid = rt.id join

					(select productid, ratetypeid, MAX(MinimumStay) minimumstay from ratematrix where 
					date >= @DateArrival and date < @DateDeparture and
					status='active' group by productid, ratetypeid having count(*) = @NumNights) rm 
                    on br.productid=rm.productid and br.ratetypeid=rm.ratetypeid join

                    rateTypes rate on rm.RateTypeId = rate.Id 
                    left join MetaAttributes m on m.Name = 'IsDisabled' and m.RecordID = r.id

                    where 
                    r.type='room' and r.status='active' and rt.status='Active' and br.status='active' and rate.status='active'
                    
                    AND r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					((checkindate >= @DateArrival and checkindate < @DateDeparture) OR
					(checkoutdate > @DateArrival and checkoutdate <= @DateDeparture) OR
					(checkindate <= @DateArrival and checkoutdate >= @DateDeparture)) and
					i.status not in ('Cancelled', 'Deleted') and li.status not in ('Cancelled', 'Deleted') 
                    and li.productid is not null) AND

                    r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					li.date >= @DateArrival and li.date < @DateDeparture and li.status <> 'Deleted'
                    and li.type = 'OutOfService') AND (m.StringValue is null or m.StringValue = 'N')
                  

                    AND rm.minimumstay <= @NumNights	    

                    group by r.Code, r.id, r.name, rt.id, rt.name, rate.id, rate.name, rm.minimumstay, 
                    r.standardadults, r.maxcapacity, rate.TaxPlanId, br.ExtraAdult 
                    order by RoomTypeName",
                    queryParams);
            }
            else if (_rmoType == RateManagementOption.RatesByRoomTypeInfoByRoomType)
            {
                // Same joins as the branch above, but capacity comes from the linked room type, so
                // every room of a type shares one capacity.
                _dtResults = ClientBusinessProcess.FreeQuery(
                    @"
                    select isnull(r.Code, '') as Code, r.id as RoomId, r.name as RoomName, 
					rt.id as RoomTypeId, rt.name as RoomTypeName, rate.Id as RateTypeId,
                    rate.Name as RateTypeName,rm.minimumstay, 
                    rt.standardadults, rt.MaxCapacity,
                    rate.TaxPlanId, br.ExtraAdult, 
                    RackFlag = CASE rate.Name WHEN 'Rack' THEN 1 ELSE 2 END 
                    from products r join 

                    products rt on r.ExtendedRateId = rt.Id join 
 					baserates br on br.productid = rt.id join

					(select productid, ratetypeid, MAX(MinimumStay) minimumstay from ratematrix where 
					date >= @DateArrival and date < @DateDeparture and
					status='active' group by productid, ratetypeid having count(*) = @NumNights) rm 
                    on br.productid=rm.productid and br.ratetypeid=rm.ratetypeid join

                    rateTypes rate on rm.RateTypeId = rate.Id
                    left join MetaAttributes m on m.Name = 'IsDisabled' and m.RecordID = r.id

                    where 
                    r.type='room' and r.status='active' and rt.status='Active' and br.status='active' and rate.status='active'
                    
                    AND r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					((checkindate >= @DateArrival and checkindate < @DateDeparture) OR
					(checkoutdate > @DateArrival and checkoutdate <= @DateDeparture) OR
					(checkindate <= @DateArrival and checkoutdate >= @DateDeparture)) and
					i.status not in ('Cancelled', 'Deleted') and li.status not in ('Cancelled', 'Deleted') 
                    and li.productid is not null) AND

                    r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					li.date >= @DateArrival and li.date < @DateDeparture and li.status <> 'Deleted'
                    and li.type = 'OutOfService') AND (m.StringValue is null or m.StringValue = 'N')
                   

                    AND rm.minimumstay <= @NumNights	    

                    group by r.Code, r.id, r.name, rt.id, rt.name, rate.id, rate.name, rm.minimumstay, 
                    rt.standardadults, rt.maxcapacity, rate.TaxPlanId, br.ExtraAdult 
                    order by RoomTypeName",
                    queryParams);
            }
            else
            {
                // Rates and capacity both come from the room itself, and no RoomTypeId or
                // RoomTypeName columns are returned, which is why BuildList never filters or sorts
                // by room type in this mode.
                _dtResults = ClientBusinessProcess.FreeQuery(
                    @"
					select isnull(r.Code, '') as Code, r.id as RoomId, r.name as RoomName, 
					rate.Id as RateTypeId, rate.Name as RateTypeName, rate.taxPlanId, rm.minimumstay, r.standardadults,
                    r.MaxCapacity, br.ExtraAdult, 
                    RackFlag = CASE rate.Name WHEN 'Rack' THEN 1 ELSE 2 END 
                    from products r join 
					baserates br on br.productid = r.id join
    
					(select productid, ratetypeid, MAX(MinimumStay) minimumstay from ratematrix where 
					date >= @DateArrival and date < @DateDeparture and
					status='active' group by productid, ratetypeid having count(*) = @NumNights) rm 
                    on br.productid=rm.productid and br.ratetypeid=rm.ratetypeid join

                    rateTypes rate on br.RateTypeId = rate.Id 
                    left join MetaAttributes m on m.Name = 'IsDisabled' and m.RecordID = r.id

                    where r.type='room' and r.status='active' and 
                    br.status='active' and rate.status='active'
                    
					AND r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					((checkindate >= @DateArrival and checkindate < @DateDeparture) OR
					(checkoutdate > @DateArrival and checkoutdate <= @DateDeparture) OR
					(checkindate <= @DateArrival and checkoutdate >= @DateDeparture)) and
					i.status not in ('Cancelled', 'Deleted') and li.status not in ('Cancelled', 'Deleted') 
                    and li.productid is not null) AND

                    r.id not in (select li.productid from invoices i join lineitems li on i.id = li.invoiceid where 
					li.date >= @DateArrival and li.date < @DateDeparture and li.status <> 'Deleted'
                    and li.type = 'OutOfService') AND (m.StringValue is null or m.StringValue = 'N')
  

                    AND rm.minimumstay <= @NumNights					

					group by r.Code, r.id, r.name, rate.id, rate.name, rate.taxPlanId, rm.minimumstay,  
                    r.standardadults, r.maxcapacity, rate.TaxPlanId, br.ExtraAdult 
                    order by RoomName",
                    queryParams);
            }

            // Every requery rebuilds the combos, so the guest choice returns to "All" and the rate
            // type falls back to the remembered one or "All".
            this.BuildQueryCriteria();
        }

        /// <summary>
        /// Combos are refilled before BuildList reads their selections. Room types are only built
        /// in the modes where that combo is shown.
        /// </summary>
        private void BuildQueryCriteria()
        {
            this.BuildAvailableGuestCount();
            this.BuildAvailableRateTypes();
            if (_rmoType == RateManagementOption.RatesByRoomTypeInfoByRoomType || _rmoType == RateManagementOption.RatesByRoomTypeInfoByRoom)
            {
                this.BuildAvailableRoomTypes();
            }
            this.BuildList();
        }

        private void BuildAvailableGuestCount()
        {
            this.cmboGuests.Items.Clear();
            // Guest choices run from 1 up to the largest MaxCapacity in the results, preceded by
            // "All". With no results, the list stays empty.
            string sortDesc = "MaxCapacity desc";
            DataView maxGuests = new DataView(_dtResults, "", sortDesc, DataViewRowState.CurrentRows);
            if (maxGuests.Count > 0)
            {
                DataRow dr = maxGuests[0].Row;
                _maxGuestCount = (int)dr["MaxCapacity"];
                // With a largest capacity of 4, the items become All, 1, 2, 3 and 4.
                for (int i = 0; i <= _maxGuestCount; i++)
                {
                    if (i == 0)
                    {
                        this.cmboGuests.Items.Add("All");
                    }
                    else
                    {
                        this.cmboGuests.Items.Add(i.ToString());
                    }
                }
                // This raises SelectedIndexChanged; every caller of QueryForAvailability has set
                // _isLoadingForm, so that handler does not rebuild the list before
                // BuildQueryCriteria does.
                this.cmboGuests.SelectedIndex = 0;
            }
        }

        private void BuildAvailableRoomTypes()
        {
            // The combo is only rebuilt when its items differ from the distinct names in the
            // results, so an unchanged list keeps its selection.
            if (_dtResults.Rows.Count > 0)
            {
                string currentSelection = this.cmboRoomType.Text;

                List<string> roomTypes = new List<string>();
                bool allListed = true;
                // Names keep their first-seen order, which follows the queries' order by
                // RoomTypeName.
                foreach (DataRow dr in _dtResults.Rows)
                {
                    string rt = dr["RoomTypeName"].ToString();
                    if (!roomTypes.Contains(rt))
                    {
                        roomTypes.Add(rt);
                    }

                    if (!this.cmboRoomType.Items.Contains(rt))
                    {
                        allListed = false;
                    }
                }

                // The item count includes the extra "All" entry, hence the +1.
                if ((roomTypes.Count + 1 != this.cmboRoomType.Items.Count) || !allListed)
                {
                    // For example, items All, A and B against results naming only A give 1 + 1
                    // against 3, so the combo is refilled as All and A.
                    this.cmboRoomType.Items.Clear();
                    this.cmboRoomType.Items.Add("All");
                    foreach (string item in roomTypes)
                    {
                        this.cmboRoomType.Items.Add(item);
                    }

                    if (roomTypes.Contains(currentSelection))
                    {
                        this.cmboRoomType.SelectedValue = currentSelection;
                    }
                    else
                    {
                        this.cmboRoomType.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                // With no rows the combo is empty, SelectedIndex is -1, and BuildList applies no
                // room type filter.
                this.cmboRoomType.Items.Clear();
            }
        }

        /// <summary>
        /// Unlike room types, the selection is reapplied on every call from the static
        /// _defaultSelection, even when the items did not change.
        /// </summary>
        private void BuildAvailableRateTypes()
        {
            // Build rate type list
            if (_dtResults.Rows.Count > 0)
            {
                List<string> rateTypes = new List<string>();
                bool allListed = true;
                foreach (DataRow dr in _dtResults.Rows)
                {
                    string rt = dr["RateTypeName"].ToString();
                    if (!rateTypes.Contains(rt))
                    {
                        rateTypes.Add(rt);
                    }

                    if (!this.cmboRateType.Items.Contains(rt))
                    {
                        allListed = false;
                    }
                }

                if ((rateTypes.Count + 1 != this.cmboRateType.Items.Count) || !allListed)
                {
                    this.cmboRateType.Items.Clear();
                    this.cmboRateType.Items.Add("All");
                    foreach (string item in rateTypes)
                    {
                        this.cmboRateType.Items.Add(item);
                    }
                }

                // Restore previous selection
                this.cmboRateType.SelectedIndex = this.cmboRateType.Items.Contains(_defaultSelection) ? this.cmboRateType.Items.IndexOf(_defaultSelection) : 0;
            }
            else
            {
                // With no rows the combo is empty and BuildList adds no rate type filter.
                this.cmboRateType.Items.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the room panels from _dtResults and the current filters without a new
        /// availability query, though packages are still fetched per row when they are shown. It
        /// resolves typed combo text to an item, builds the DataView filter and sort, computes the
        /// stay weekdays, then walks the sorted rows, creating panels and adding rate and package
        /// rows before ShowList displays them.
        /// </summary>
        private void BuildList()
        {
            _itemList.Clear();
            // Select the item matching the typed text, or 'All'
            if (this.cmboRoomType.SelectedIndex < 0 && this.cmboRoomType.Visible && this.cmboRoomType.Items.Count > 0)
            {
                int j = 0;
                for (int i = 0; i < this.cmboRoomType.Items.Count; i++)
                {
                    // The match ignores case, and with several matches the last one wins; no match
                    // leaves j at 0, which is "All". The Visible check skips the hidden room type
                    // combo in room mode.
                    if (this.cmboRoomType.Text.ToUpper() == this.cmboRoomType.Items[i].ToString().ToUpper())
                    {
                        j = i;
                    }
                }

                this.cmboRoomType.SelectedIndex = j;
            }
            if (this.cmboRateType.SelectedIndex < 0 && this.cmboRateType.Items.Count > 0)
            {
                int j = 0;
                for (int i = 0; i < this.cmboRateType.Items.Count; i++)
                {
                    if (this.cmboRateType.Text.ToUpper() == this.cmboRateType.Items[i].ToString().ToUpper())
                    {
                        j = i;
                    }
                }
                this.cmboRateType.SelectedIndex = j;
            }

            // Filter
            this.pnlSearchResults.Controls.Clear();
            string filter = "";
            StringBuilder filterString = new StringBuilder();
            // Index 0 is "All", which adds no capacity filter.
            if (this.cmboGuests.SelectedIndex > 0)
            {
                // A room qualifies when its MaxCapacity is at least the guest count. Choosing 3
                // guests and rate type Rack builds " and maxCapacity>=3 and RateTypeName='Rack'",
                // which is trimmed below to start at "maxCapacity".
                filterString.Append(" and maxCapacity>=" + this.cmboGuests.Text);
            }
            // Only the two room type modes return a RoomTypeName column, so this filter is limited
            // to them.
            if (_rmoType != RateManagementOption.RatesByRoomInfoByRoom)
            {
                if (this.cmboRoomType.SelectedIndex > 0)
                {
                    // Single quotes are doubled so a name containing an apostrophe stays inside
                    // the DataView string literal.
                    filterString.Append(" and RoomTypeName='" + this.cmboRoomType.Text.Replace("'", "''") + "'");
                }
            }
            if (this.cmboRateType.SelectedIndex > 0)
            {
                filterString.Append(" and RateTypeName='" + this.cmboRateType.Text.Replace("'", "''") + "'");
            }
            if (filterString.ToString().Length > 0)
            {
                // Each clause begins with " and ", so dropping the first five characters leaves a
                // valid filter expression. An empty builder leaves the filter empty, which means
                // no filtering.
                filter = filterString.ToString().Substring(5);
            }

            // Both sorts begin with RoomName, which the grouping loop below depends on, then put
            // Rack rows (RackFlag 1) ahead of other rate types. Room mode omits RoomTypeName
            // because its query has no such column.
            if (_rmoType == RateManagementOption.RatesByRoomInfoByRoom)
            {
                _dvFilteredResults = new DataView(_dtResults, filter,
                    "RoomName, RackFlag, RateTypeName",
                    DataViewRowState.CurrentRows);
            }
            else
            {
                _dvFilteredResults = new DataView(_dtResults, filter,
                    "RoomName, RoomTypeName, RackFlag, RateTypeName",
                    DataViewRowState.CurrentRows);
            }

            // Build results view
            QuickBookingRoomPanel rp = null;
            string roomName = "";

            DaysInWeek stayDays = 0;

            // Builds a mask of every weekday the stay covers, from arrival up to but not including
            // departure. For example, a Friday arrival with two nights yields Friday | Saturday.
            // Packages with a day-of-week restriction must contain every one of these days.
            for (DateTime checkDay = this.FirstDay; checkDay < this.LastDay; checkDay = checkDay.AddDays(1))
            {
                stayDays |= EnumHelper.ConvertDayOfWeek(checkDay.DayOfWeek);
            }

            // Only the arrival weekday, compared against each package's arrival restriction.
            DaysInWeek arriveDay = EnumHelper.ConvertDayOfWeek(this.FirstDay.DayOfWeek);
            // Seasons are loaded once per rebuild and passed to each package's IsPackageInRange
            // check.
            SeasonCollection seasons = SeasonCollection.Get(Session.State.Token);

            for (int i = 0; i < _dvFilteredResults.Count; ++i)
            {
                DataRow dr = _dvFilteredResults[i].Row;

                // Rows are grouped into one panel per room name. This relies on the view being
                // sorted by RoomName first, so rows for the same room are adjacent. Changing the
                // sort order would split one room across several panels.
                if (dr["RoomName"].ToString() != roomName)
                {
                    roomName = dr["RoomName"].ToString();
                    // The cast unboxes, so the RoomId column must hold a double.
                    rp = new QuickBookingRoomPanel(this, (double)dr["RoomId"]);
                    rp.Dock = DockStyle.Top;
                    _itemList.Add(rp);
                }

                // rp stays null only while leading rows have an empty RoomName, because the name
                // tracker starts as an empty string; such rows get no panel.
                if (rp != null)
                {
                    // Rate rows are added for "Rates only" and "Rates and Lodging Packages";
                    // "Lodging Packages only" adds packages alone.
                    if (this.rdoRates.Checked || this.rdoRatesAndPackages.Checked)
                    {
                        rp.AddItemRow(dr, QuickBookingRoomPanel.ItemType.RateType);
                    }
                }

                // Packages are looked up once per result row, so a room with several rate rows
                // queries and adds its packages once for each of those rows.
                if (this.rdoRatesAndPackages.Checked || this.rdoLodgingPackages.Checked)
                {
                    DbParamCollection queryParams = new DbParamCollection();
                    queryParams.CreateParameter("@RoomId", (double)dr["RoomId"]);

                    // Returns active packages linked to this room, one row per active season
                    // linked to the package, or a single row with null season fields when it has
                    // none.
                    DataTable dtPackages = ClientBusinessProcess.FreeQuery
                    (@"
                        select ppl.packageid, l.FromMonth, l.FromDay, l.ToMonth, l.ToDay from packageproductlink ppl join 
                        products p on ppl.packageid = p.id left join
                        (select link.id, link.table1id, s.FromMonth, s.FromDay, s.ToMonth, s.ToDay from linker link join
                        seasons s on s.id = link.table2id and s.status='active' and 
                        link.status='active') l on ppl.packageid = l.table1id 
                        where ppl.ProductId=@RoomId and ppl.status='active' and p.status='active'",
                        queryParams);

                    foreach (DataRow packageRow in dtPackages.Rows)
                    {
                        // Only rows that carry a season get the window check; a package without
                        // one goes straight to the checks below.
                        if (packageRow["FromDay"] != DBNull.Value && packageRow["ToDay"] != DBNull.Value)
                        {
                            // Season bounds are stored as month and day only. They are built in
                            // the leap year 2000 and then shifted to the arrival year, so a
                            // 29 February bound is still valid.
                            DateTime fromDate = new DateTime(2000, Convert.ToInt32(packageRow["FromMonth"]), Convert.ToInt32(packageRow["FromDay"]));
                            DateTime toDate = new DateTime(2000, Convert.ToInt32(packageRow["ToMonth"]), Convert.ToInt32(packageRow["ToDay"]));
                            DateTime checkInDate = this.FirstDay;
                            int yearOffset = checkInDate.Year - 2000;
                            fromDate = fromDate.AddYears(yearOffset);
                            toDate = toDate.AddYears(yearOffset);
                            // A season whose start is later in the year than its end wraps over
                            // the new year. For example, 1 Nov to 31 Mar becomes Nov of the
                            // arrival year to Mar of the next, or Nov of the previous year to Mar
                            // of the arrival year when arrival is before the season start.
                            if (fromDate > toDate)
                            {
                                if (checkInDate < fromDate)
                                {
                                    fromDate = fromDate.AddYears(-1);
                                }
                                else
                                {
                                    toDate = toDate.AddYears(1);
                                }
                            }

                            // A package with a season is kept only when both arrival and departure
                            // fall inside the season window. A stay that starts or ends outside it
                            // is skipped, even when the two ranges overlap.
                            if (this.FirstDay < fromDate || this.FirstDay > toDate || this.LastDay < fromDate || this.LastDay > toDate)
                            {
                                // For a season ending 31 Aug, a stay leaving on 31 Aug is kept,
                                // while one leaving on 1 Sep is skipped because departure is later
                                // than toDate.
                                continue;
                            }
                        }

                        // Loaded for every package row that passes the season check, so a package
                        // with several matching seasons is loaded and added once per season row.
                        Package p = Package.Get((double)packageRow["packageid"]);

                        if (_numNights < p.MinimumReservationLength || _numNights > p.MaximumReservationLength)
                        {
                            // Nights must lie within the package's minimum and maximum length,
                            // inclusive; with limits of 2 and 5, a one-night stay is skipped.
                            continue;
                        }

                        DaysInWeek days = p.DaysOfWeekRestriction;
                        // DaysInWeek.None means the package has no restriction. Otherwise, every
                        // stay day must be allowed.
                        if ( days != DaysInWeek.None && (days & stayDays) != stayDays)
                        {
                            // For example, a mask of Saturday | Sunday rejects a Friday arrival
                            // for two nights, because Friday is in stayDays but not in the mask.
                            continue;
                        }

                        // The arrival weekday alone must be among the allowed arrival days.
                        days = p.ArriveOnRestriction;
                        if (days != DaysInWeek.None && (days & arriveDay) != arriveDay)
                        {
                            // For example, with Friday | Saturday allowed, a Sunday arrival is
                            // skipped.
                            continue;
                        }
                        // Check if package is available in selected date range.  If not, don't add.
                        if (!p.IsPackageInRange(seasons, this.FirstDay, _numNights))
                        {
                            continue;
                        }

                        // Skip packages that cannot be booked this far in advance.
                        int? maxDaysInFuture = p.MaximumDaysInFuture;
                        // Arrival must not be more than MaximumDaysInFuture days after the
                        // property's current date. A null limit means there is no restriction.
                        if (maxDaysInFuture.HasValue && (this.FirstDay > Session.State.Token.GetPropertyDate().AddDays(p.MaximumDaysInFuture.Value)))
                        {
                            // With a limit of 30, an arrival 30 days after the property date is
                            // still offered, but one 31 days after is skipped.
                            continue;
                        }

                        if (rp != null)
                        {
                            rp.AddItemRow(p, dr);
                        }
                    }
                }
            }

            // Panels are only displayed once every row has been processed.
            this.ShowList();
        }

        /// <summary>
        /// Shows the gray loading panel and forces a repaint so it is seen while the panels are
        /// added. Panels are added in reverse, since each new panel docked to the top is placed
        /// above those added before it, so the first room ends up at the top.
        /// </summary>
        private void ShowList()
        {
            this.pnlSearchResults.Visible = false;
            this.pnlLoading.Visible = true;
            this.grpAvailableRooms.Refresh();
            
            // Add all items onto existing list.
            for (int i = _itemList.Count - 1; i > -1; --i)
            {
                // A panel is shown only when it holds more than one child control. The room panel
                // is assumed to hold one control even before any rate or package rows are added,
                // so empty rooms are hidden.
                if(_itemList[i].Controls.Count > 1)
                    this.pnlSearchResults.Controls.Add(_itemList[i]);
            }
            this.pnlLoading.Visible = false;
            this.pnlSearchResults.Visible = true;
        }

        /// <summary>
        /// Gives the selected offer's container an adult count from the new choice, counting "All"
        /// as one, then refilters unless a load or requery is underway.
        /// </summary>
        private void cmboGuests_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selectedControl != null)
            {
                if (_selectedControl is ISelectionItem)
                {
                    (_selectedControl as ISelectionItem).Container.AdultCount = this.cmboGuests.Text == "All" ? 1 : Convert.ToInt32(this.cmboGuests.Text);
                }
            }

            if (!_isLoadingForm)
            {
                this.BuildList();
            }
        }

        /// <summary>
        /// Reached through ChangeDepatureDate after the departure picker has been set from arrival
        /// plus nights, so the query sees consistent dates and night count.
        /// </summary>
        private void DateValueChanged()
        {
            _numNights = (int)this.updnNumberOfDays.Value;
            // _isLoadingForm is set for the duration of the requery. This stops the combo
            // SelectedIndexChanged handlers, which fire while the lists are rebuilt, from each
            // rebuilding the list again. BuildQueryCriteria calls BuildList once at the end.
            if (!_isLoadingForm)
            {
                _isLoadingForm = true;
                this.QueryForAvailability();
                _isLoadingForm = false;
            }
        }

        private void cmboRoomType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isLoadingForm)
            {
                this.BuildList();
            }
        }

        private void cmboRateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen rate type is remembered across form instances.
            _defaultSelection = this.cmboRateType.Text;
            if (!_isLoadingForm)
            {
                this.BuildList();
            }
        }

        /// <summary>
        /// All three buttons share this handler, and the button losing its check raises it too, so
        /// one click can run BuildList twice. The Show choice is recorded even during loading.
        /// </summary>
        private void rdoRatesAndPackages_CheckedChanged(object sender, EventArgs e)
        {
            if (!_isLoadingForm)
            {
                this.BuildList();
            }

            if (this.rdoRates.Checked)
            {
                _defaultShow = 1;
            }

            if (this.rdoRatesAndPackages.Checked)
            {
                _defaultShow = 2;
            }

            if (this.rdoLodgingPackages.Checked)
            {
                _defaultShow = 3;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Entering the background panels clears any hover highlight while leaving the selection's
        /// color.
        /// </summary>
        private void pnlShowChoices_MouseEnter(object sender, EventArgs e)
        {
            this.HighLightedControl = null;
        }

        private void panFill_MouseEnter(object sender, EventArgs e)
        {
            this.HighLightedControl = null;
        }

        private void btnBook_Click(object sender, EventArgs e)
        {
            // Nothing happens unless an offer is selected.
            if (_selectedControl != null)
            {
                // Rate data is copied into the selected container before closing, so it is set
                // once the dialog returns OK.
                GetRateInfo();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnEditRates_Click(object sender, EventArgs e)
        {
            if (_selectedControl != null)
            {
                GetRateInfo();
                // Yes tells the caller to open the offer for rate editing, rather than booking it
                // directly (OK).
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
        }

        /// <summary>
        /// Copies each line item's unit price into OldRates and its amount into OverrideRates, in
        /// line item order, so the two lists stay aligned by index.
        /// </summary>
        private void GetRateInfo()
        {
            List<decimal> oldRates = new List<decimal>();
            List<decimal> overrideRates = new List<decimal>();

            // SelectedContainer casts _selectedControl on every read, so the selection must be an
            // ISelectionItem here.
            foreach (LineItemLite li in this.SelectedContainer.LineItems)
            {
                oldRates.Add(li.UnitPrice);
                overrideRates.Add(li.Amount);
            }

            this.SelectedContainer.OldRates = oldRates;
            this.SelectedContainer.OverrideRates = overrideRates;
        }

        private void dateArrival_ValueChanged(object sender, EventArgs e)
        {
            // Arrival changes and night count changes both recompute departure through the same
            // method.
            this.ChangeDepatureDate();
        }

        private void updnNumberOfDays_ValueChanged(object sender, EventArgs e)
        {
            this.ChangeDepatureDate();
        }

        private void ChangeDepatureDate()
        {
            // Departure may be at most the maximum number of nights (90) after arrival.
            this.dateDeparture.MaxDate = this.dateArrival.Value.AddDays((int)this.updnNumberOfDays.Maximum);
            // MaxDate is raised first because setting Value beyond MaxDate throws, and a later
            // arrival could put the new departure past the old limit. Arrival on the 10th with 3
            // nights gives departure on the 13th, after which DateValueChanged requeries.
            this.dateDeparture.Value = this.dateArrival.Value.AddDays((int)this.updnNumberOfDays.Value);
            this.DateValueChanged();
        }

        private void dateDeparture_CloseUp(object sender, EventArgs e)
        {
            // A departure on or before arrival moves arrival back by the current number of nights.
            // If that would fall before today, both dates reset to today and tomorrow.
            if (this.dateDeparture.Value <= this.dateArrival.Value)
            {
                // For example, with 3 nights and departure picked as the 8th, arrival becomes the
                // 5th. Setting arrival raises its ValueChanged, which puts departure back at the
                // 8th and requeries, so the nights line below finds the count unchanged.
                DateTime from = this.dateDeparture.Value.AddDays(-(int)(this.updnNumberOfDays.Value));
                if (from < System.DateTime.Today)
                {
                    this.dateArrival.Value = System.DateTime.Today;
                    this.dateDeparture.Value = System.DateTime.Today.AddDays(1);
                }
                else
                {
                    this.dateArrival.Value = from;
                }
            }
            // Nights are recomputed from the two dates. Setting the value raises ValueChanged,
            // which recomputes departure from arrival plus nights and requeries. The value must
            // stay within 1 to 90, or the control throws.
            this.updnNumberOfDays.Value = (this.dateDeparture.Value - this.dateArrival.Value).Days;
        }

        /// <summary>
        /// Enter in either filter combo reapplies typed text: BuildList matches it to an item, or
        /// uses "All" when none matches.
        /// </summary>
        private void cmboKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                BuildList();
            }
        }
        #endregion

    }
}
