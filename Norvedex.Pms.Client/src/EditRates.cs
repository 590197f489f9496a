/*
 * Shows one rate type at a time as a grid of room rows by day columns, and lets the user open an
 * edit popup over a selected block or copy adjustments between rate types. The static
 * ShowEditRates(owner) constructs the form, runs Initialize and shows it modally; Initialize must
 * finish before the grid paints, because it wires the grid's content and row callbacks and fills
 * the data cube. RefreshEffectiveRates turns the availability matrix into a [rate type, room row,
 * day] cube of display cells. The grid pulls cells through GetGridContent and GetRowInfo, which
 * read the selected tab index on every call, so switching tabs needs only a repaint. After an
 * accepted edit or a copy, the cube is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Norvedex.Common;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	public class EditRates : PmsForm
	{
		/// <summary>
		/// Row captions, one per entry of _productTypes and in the same order, so caption index
		/// equals row index.
		/// </summary>
		readonly List<string>               _roomTypeNames = new List<string>();
		/// <summary>
		/// Maps a product type ID to its grid row, built after sorting and removing disabled rooms,
		/// so values match positions in _productTypes.
		/// </summary>
		readonly Dictionary<double, int>    _productTypeIdToIndex = new Dictionary<double, int>();
		readonly List<double>               _productTypeIds = new List<double>();
		readonly XRateGrid.RowInfo          _rowInfoCache = new XRateGrid.RowInfo();
		/// <summary>
		/// Availability matrix for _startDate through _endDate; supplies FlatInfo for the cube and
		/// BaseRates for row availability and selection lookups.
		/// </summary>
		AvailabilityMatrix                  _am;
		BaseRateCollection                  _baseRates;
		ProductTypeCollection               _productTypes;
		RateTypeCollection                  _rateTypes;
		DateTime                            _startDate;
		DateTime                            _endDate;
		/// <summary>
		/// Number of day columns and the size of the cube's third dimension; replaced in Initialize
		/// by the days left in the server's matrix.
		/// </summary>
		int                                 _dayCount = 365;
		/// <summary>
		/// Display cells indexed [tab index, row index, day offset from _startDate]; rebuilt by
		/// RefreshEffectiveRates.
		/// </summary>
		XRateGrid.Content[,,]               _content;

		IContainer                          components;
		XLabel                              xLabel1;
		XLabel                              xLabel2;
		XButton                             btnClose;
		XPanel                              xPanel1;
		XPanel                              xPanel2;
		XPanel                              xPanel3;
		XVirtualTabControl                  xVirtualTabControl1;
		TabPage                             tabPage2;
		XRateGrid                           xRateGrid;
		XToolStrip                          xToolStrip1;
		ToolStripButton                     btnSelectAll;
		ToolStripButton                     btnClearSelection;
		ToolStripButton                     btnEditSelection;
		XRadioGroupBox                      grpRates;
		XFlowLayoutPanel                    xFlowLayoutPanel1;
		XRadioButton                        rbRatesEffective;
		XRadioButton                        rbRatesBase;
		XRadioButton                        rbRatesNone;
		XRadioGroupBox                      grpAdditional;
		XFlowLayoutPanel                    xFlowLayoutPanel2;
		XRadioButton                        rbAdditionalAvailability1;
		XRadioButton                        rbAdditionalMinimumStay;
		XRadioButton                        rbAdditionalNone;
		XRadioButton                        rbAdditionalAvailabilityAvailable;
		XRadioButton                        rbAdditionalAvailabilityBooked;
		LinkLabel                           lnkCopy;
		XDateTimePicker                     dateTimePicker;
		ToolStripLabel                      toolStripLabel1;
		ToolStripButton                     toolStripButton1;

		/// <summary>
		/// Saved layout positions are restored only when a user is logged in, since they come from
		/// that user's settings.
		/// </summary>
		public EditRates()
		{
			InitializeComponent();
			if (Session.ActiveUser != null)
				LoadFormPositions("EditRatesPositions", Session.UserSettings);
		}

		public void Initialize()
		{
			// Day count runs from today up to the server's last matrix date. If that date is today
			// or earlier this is zero or negative, and the picker range below is set before the
			// check that throws.
			_dayCount = Session.State.Server.MaxDateInMatrixes.Subtract(DateTime.Now.Date).Days;

			_startDate = Lib.RoundDateTime(DateTime.Now, Lib.DateInterval.Day);
			// The end date is inclusive: with a day count of 30, end is start plus 29, giving
			// exactly 30 columns.
			_endDate = _startDate.AddDays(_dayCount - 1);

			dateTimePicker.MinDate = dateTimePicker.Value = _startDate;
			dateTimePicker.MaxDate = _endDate;
			// The handler is attached after Value and the range are set, so the initial setup does
			// not trigger a scroll.
			dateTimePicker.ValueChanged += DateTimePickerValueChanged;

			if (_dayCount <= 0)
				throw new UserReadableException("Somehow the rate matrix has run out of days. This screen cannot initialize");

			// get the needed data
			_rateTypes = RateTypeCollection.Get(Session.State.Token);
			_baseRates = BaseRateCollection.Get(Session.State.Token);
			_productTypes = ProductTypeCollection.Get(Session.State.Token);
			// The sort key depends on a server setting; row order and every index cache below
			// follow this order.
			_productTypes.Sort(Session.State.Server.OccMapSortRoomsByCode ? "Code" : "Name", ListSortDirection.Ascending);

			// remove disabled rooms
			for (int x = _productTypes.Count - 1; x >= 0; x--)
			{
				ProductType type = _productTypes[x];

				if (type.Type == ProductBaseType.ProductType)
				{
					Room room = Room.Get(type.ID);
					if (room.IsDisabled)
						_productTypes.RemoveAt(x);
				}
			}

			// create cache's for dictionary lookups
			for (int x = 0; x < _productTypes.Count; x++)
			{
				ProductType product = _productTypes[x];
				_productTypeIds.Add(product.ID);
				_productTypeIdToIndex[product.ID] = x;
			}

			// retreive the availability matrix objects
			_am = new AvailabilityMatrix();
			_am.PopulateProductTypesAndMaxAvailability(Session.State.Token, Session.State.Property.WeekendDays, _startDate, _endDate);

			// management level
			if (Session.State.Server.RateManagementType == ManagementType.ByRoomType)
				xRateGrid.RowDescription = "Room Type";

			// availability checkbox handling
			if (Session.State.Server.Scenario == 1)
			{
				rbAdditionalAvailabilityAvailable.Visible = false;
				rbAdditionalAvailabilityBooked.Visible = false;
			}
			else
			{
				// In other scenarios the single-value availability option is hidden and the
				// allocated variant becomes the default.
				rbAdditionalAvailability1.Visible = false;
				rbAdditionalAvailabilityAvailable.Checked = true;
			}

			// populate the tabs
			for (int x = 0; x < _rateTypes.Count; x++)
				xVirtualTabControl1.AddVirtualTab(_rateTypes[x].Name);

			// populate the row type classification names. this must happen after sorting
			for (int x = 0; x < _productTypes.Count; x++)
			{
				var room = _productTypes[x];

				if (Session.State.Server.Scenario == 1)
				{
					// Scenario 1 may prefix the code, e.g. "101 - Deluxe", when the server asks
					// for rooms by code.
					_roomTypeNames.Add(Session.State.Server.OccMapShowRoomsByCode ? room.Code + " - " + room.Name : room.Name);
				}
				else
				{
					_roomTypeNames.Add(room.Name);
				}
			}

			// thunk grid events and initialize
			xRateGrid.GetContent = GetGridContent;
			xRateGrid.GetRowInfo = GetRowInfo;
			xRateGrid.Initialize(_dayCount, _roomTypeNames);
			// Occupancy percentages combine occupied-room counts, the total room count and
			// out-of-service days for the same date range as the grid.
			xRateGrid.GenerateOccPercent(_am.GetCountOfOccupiedRoomsForDateRange(_startDate, _endDate), RoomCollection.Get(Session.State.Token).Count, _startDate, _endDate, _am.GetNumebrOfDaysOutOfService(_startDate, _endDate, Session.State.Server.RepSettingUseOutOfService));
			RefreshEffectiveRates();

			// tag the radio and checkbox buttons
			rbRatesBase.Tag = XRateGrid.RateStyles.BaseRate;
			rbRatesEffective.Tag = XRateGrid.RateStyles.EffectiveRate;
			rbRatesNone.Tag = XRateGrid.RateStyles.None;
			rbAdditionalAvailability1.Tag = XRateGrid.AdditionalStyles.Available;
			rbAdditionalMinimumStay.Tag = XRateGrid.AdditionalStyles.MinimumStay;
			rbAdditionalAvailabilityAvailable.Tag = XRateGrid.AdditionalStyles.AvailableAllocated;
			rbAdditionalAvailabilityBooked.Tag = XRateGrid.AdditionalStyles.AvailableAllocatedBooked;
			rbAdditionalNone.Tag = XRateGrid.AdditionalStyles.None;

			// thunk the style checkbox changed events
			grpRates.SelectedIndexChanged += GridStyleChanged;
			grpAdditional.SelectedIndexChanged += GridStyleChanged;

			// force style update
			GridStyleChanged(null, null);
		}

		void DateTimePickerValueChanged(object sender, EventArgs e)
		{
			// ShowCell can move the vertical scroll; it is saved here and restored below so a date
			// jump keeps the current room rows in view.
			int scroll = xRateGrid.VerticalScroll.Value;

			// Scrolls to the far end first, then back to the chosen day, so the chosen day ends up
			// near the left edge rather than just inside the right edge. Column offsets are
			// relative to _startDate, and Math.Max keeps the target column at 1 or more.
			xRateGrid.Grid.ShowCell(new SourceGrid2.Position(2, (dateTimePicker.MaxDate - _startDate).Days - 2));
			xRateGrid.Grid.ShowCell(new SourceGrid2.Position(2, Math.Max(1, (dateTimePicker.Value - _startDate).Days - 1)));

			// Within two days of today the left-edge placement above still leaves the first
			// columns hidden, so one more line is scrolled left.
			if ((dateTimePicker.Value - DateTime.Today).Days < 2)
				xRateGrid.Grid.CustomScrollLineLeft();

			xRateGrid.VerticalScroll.Value = scroll;
		}

		/// <summary>
		/// Ignores its arguments, which lets Initialize call it with nulls.
		/// </summary>
		void GridStyleChanged(object sender, EventArgs e)
		{
			xRateGrid.SetShowStyle((XRateGrid.RateStyles) grpRates.SelectedValue, (XRateGrid.AdditionalStyles) grpAdditional.SelectedValue);
		}

		XRateGrid.RowInfo GetRowInfo(int roomType)
		{
			// The same RowInfo instance is reused for every row to avoid allocating per paint;
			// callers must read it before the next call. A row counts as available when the
			// current rate type has a base rate for that room.
			_rowInfoCache.IsAvailable = _am.BaseRates[_rateTypes[xVirtualTabControl1.SelectedIndex].ID].ContainsKey(_productTypes[roomType].ID);
			return _rowInfoCache;
		}

		/// <summary>
		/// The first index is the selected tab, so the same row and day give a different rate
		/// type's cell after a tab change. Returns null where no availability entry was mapped.
		/// </summary>
		XRateGrid.Content GetGridContent(int roomType, int day)
		{
			return _content[xVirtualTabControl1.SelectedIndex, roomType, day];
		}

		void RefreshEffectiveRates()
		{
			// Reloads every rate type before the cube is rebuilt, so edits made by the popup or
			// the copy screen show up.
			_am.FetchAllRateTypes();
			// The cube is rebuilt from scratch on every refresh, so cells with no availability
			// entry stay null and GetGridContent returns null for them.
			_content = new XRateGrid.Content[_rateTypes.Count, _productTypes.Count, _dayCount];

			foreach (AvailabilityInfo info in _am.FlatInfo)
			{
				XRateGrid.Content content = new XRateGrid.Content();
				// Stored as display text, e.g. 85.5 becomes "$85.50"; GetSelectedRates parses this
				// text back.
				content.AdjustedRate = info.AdjustedRate.ToString("$#0.00");
				content.BaseRate = info.BaseRate.ToString("$#0.00");
				// Compares the raw values, not the formatted strings.
				content.IsAdjusted = info.BaseRate != info.AdjustedRate;
				content.Allocated = info.Allocated;
				content.MinimumStay = info.MinimumStay;
				content.IsInService = info.Status == RateStatus.Active;
				content.Booked = info.Booked;
				content.Available = info.Available;

				// Maps each availability entry into the [rateType, room, day] cube. Assumes every
				// ProductTypeId is still in _productTypeIdToIndex; an entry for a room removed as
				// disabled makes the dictionary lookup throw. Day is the offset from _startDate,
				// so an entry dated 2 days after it lands in slot 2.
				int rt = _rateTypes.GetIndexOfID(info.RateTypeId);
				int rm = _productTypeIdToIndex[info.ProductTypeId];
				int day = info.Date.Subtract(_startDate).Days;

				_content[rt, rm, day] = content;
			}

			// Repaints the form so the grid reads the new cube.
			Refresh();
		}

		void BtnSelectAllClick(object sender, EventArgs e)
		{
			// SelectionChanged is called directly so the Edit button tracks the new selection.
			xRateGrid.SelectionAddAll();
			SelectionChanged(null, null);
		}

		void BtnClearSelectionClick(object sender, EventArgs e)
		{
			xRateGrid.SelectionClear();
			SelectionChanged(null, null);
		}

		void XVirtualTabControl1VirtualTabChanged(object sender, XVirtualTabControl.VirtualTabChangedEventArgs e)
		{
			// Only a repaint is needed; the callbacks pick up the new tab through SelectedIndex.
			xRateGrid.Refresh();
		}

		void BtnEditSelectionClick(object sender, EventArgs e)
		{
			ShowEditRates();
		}

		void XRateGridOnRightClick(object sender, EventArgs e)
		{
			if (btnEditSelection.Enabled)
				ShowEditRates();
		}

		/// <summary>
		/// Turns each selected row range into a RateMatrixSelection, converting column offsets to
		/// dates: a range over columns 3 to 5 becomes _startDate plus 3 through _startDate plus 5.
		/// Rates for the selected cells are gathered first, from the current cube.
		/// </summary>
		void ShowEditRates()
		{
			RateType rateType = _rateTypes[xVirtualTabControl1.SelectedIndex];
			List<RateMatrixSelection> items = new List<RateMatrixSelection>();
			List<decimal> selectedRates = GetSelectedRates();
			bool fullSelection = false;

			// Rows whose room has no base rate for the current rate type are skipped, so the popup
			// can receive fewer rows than were selected.
			foreach (XCalendarView.SelectionRowRange range in xRateGrid.GetSelectionRowRanges())
			{
				BaseRateInfo info = null;
				// TryGetValue leaves info null when this room has no base rate under the selected
				// rate type.
				_am.BaseRates[_rateTypes[xVirtualTabControl1.SelectedIndex].ID].TryGetValue(_productTypes[range.Row].ID, out info);

				if (info != null)
				{
					RateMatrixSelection item = new RateMatrixSelection(_productTypes[range.Row],
																		rateType,
																		_baseRates.GetByID(info.BaseRateId),
																		_startDate.AddDays(range.Col0),
																		_startDate.AddDays(range.Col1));

					// fullSelection becomes true once any one row spans the grid's whole date
					// range.
					if (!fullSelection)
					{
						// Compares against the grid's own start and end dates, ignoring time of
						// day.
						if (item.StartDate.Date == xRateGrid.StartDate.Date)
							if (item.EndDate.Date == xRateGrid.EndDate.Date)
								fullSelection = true;
					}

					items.Add(item);
				}
			}

			// Data is reloaded and the selection cleared only when the popup returns OK.
			if (EditRatesPopup.ShowEditRatesPopup(items, this, selectedRates, rateType.IsAvailableOnNetRate, fullSelection) == DialogResult.OK)
			{
				RefreshEffectiveRates();
				xRateGrid.SelectionClear();
				SelectionChanged(null, null);
			}
		}

		/// <summary>
		/// Reads back the displayed adjusted rate text, formatted as "$#0.00", and parses it as US
		/// currency style. Null cells contribute nothing, so the list can be shorter than the
		/// selection.
		/// </summary>
		List<decimal> GetSelectedRates()
		{
			IList<XCalendarView.SelectionCell> cells = xRateGrid.GetSelectionCells();
			List<decimal> results = new List<decimal>();

			foreach (XCalendarView.SelectionCell cell in cells)
			{
				if (_content[xVirtualTabControl1.SelectedIndex, cell.Row, cell.Col] != null)
					results.Add(decimal.Parse(_content[xVirtualTabControl1.SelectedIndex, cell.Row, cell.Col].AdjustedRate, NumberStyles.Currency, CultureInfo.GetCultureInfo("en-US")));
			}

			return results;
		}

		void SelectionChanged(object sender, EventArgs e)
		{
			// Edit stays disabled while nothing is selected; the right-click path checks this too.
			btnEditSelection.Enabled = xRateGrid.GetSelectionRowRanges().Count != 0;
		}

		/// <summary>
		/// Static entry point that shows the screen modally. A UserReadableException from
		/// Initialize is shown as an error instead of the dialog.
		/// </summary>
		public static void ShowEditRates(Control owner)
		{
			// The wait cursor covers data loading in Initialize, which runs before the dialog
			// appears.
			owner.Cursor = Cursors.WaitCursor;

			using (EditRates form = new EditRates())
			{
				try
				{
					form.Initialize();
					form.ShowDialog(owner);
				}
				catch (UserReadableException ex)
				{
					ShowError(form, "Error", ex.Message);
				}
			}

			// The cursor is only reset if no other exception escapes the block above.
			owner.Cursor = Cursors.Default;

			// Forces a collection after the form and its cube have been disposed.
			GC.Collect();
		}

		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Escape closes with Cancel. The handler sets Handled so the key goes no further.
		/// </summary>
		private void EditRates_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					e.Handled = true;
					this.Close();
					break;
				// Enter closes with OK, the same result as the Close button's DialogResult.
				case Keys.Enter:
					DialogResult = DialogResult.OK;
					e.Handled = true;
					this.Close();
					break;
			}
		}

		/// <summary>
		/// Closing comes from the button's DialogResult of OK, which ends ShowDialog; the handler
		/// itself does nothing.
		/// </summary>
		void BtnCloseClick(object sender, EventArgs e)
		{}

		void LnkCopyLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The cube is rebuilt after the copy screen returns, whatever its result.
			RatesCopy.ShowRatesCopy(_rateTypes, this);
			RefreshEffectiveRates();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container only on an explicit dispose, then lets
			// the base form release its own resources.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout: options at the bottom, instructions and copy link at the
		/// top, and the tab control holding the date picker, toolbar and grid in between. The Edit
		/// button starts disabled, Effective Rate and single-value availability start checked, and
		/// the form's KeyUp handler is wired here.
		/// </summary>
		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EditRates));
			this.xLabel1 = new XLabel();
			this.xLabel2 = new XLabel();
			this.btnClose = new XButton();
			this.xPanel1 = new XPanel();
			this.grpRates = new XRadioGroupBox();
			this.xFlowLayoutPanel1 = new XFlowLayoutPanel();
			this.rbRatesEffective = new XRadioButton();
			this.rbRatesBase = new XRadioButton();
			this.rbRatesNone = new XRadioButton();
			this.grpAdditional = new XRadioGroupBox();
			this.xFlowLayoutPanel2 = new XFlowLayoutPanel();
			this.rbAdditionalAvailability1 = new XRadioButton();
			this.rbAdditionalAvailabilityAvailable = new XRadioButton();
			this.rbAdditionalAvailabilityBooked = new XRadioButton();
			this.rbAdditionalMinimumStay = new XRadioButton();
			this.rbAdditionalNone = new XRadioButton();
			this.xPanel2 = new XPanel();
			this.lnkCopy = new LinkLabel();
			this.xPanel3 = new XPanel();
			this.xVirtualTabControl1 = new XVirtualTabControl();
			this.tabPage2 = new TabPage();
			this.dateTimePicker = new XDateTimePicker();
			this.xRateGrid = new XRateGrid();
			this.xToolStrip1 = new XToolStrip();
			this.btnEditSelection = new ToolStripButton();
			this.btnClearSelection = new ToolStripButton();
			this.btnSelectAll = new ToolStripButton();
			this.toolStripLabel1 = new ToolStripLabel();
			this.toolStripButton1 = new ToolStripButton();
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			this.xPanel1.SuspendLayout();
			this.grpRates.SuspendLayout();
			this.xFlowLayoutPanel1.SuspendLayout();
			this.grpAdditional.SuspendLayout();
			this.xFlowLayoutPanel2.SuspendLayout();
			this.xPanel2.SuspendLayout();
			this.xPanel3.SuspendLayout();
			this.xVirtualTabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.xToolStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			// xLabel1
			//
			this.xLabel1.Dock = DockStyle.Top;
			this.xLabel1.Location = new Point(0, 0);
			this.xLabel1.Margin = new Padding(3);
			this.xLabel1.Name = "xLabel1";
			this.xLabel1.Size = new Size(752, 13);
			this.xLabel1.TabIndex = 3;
			this.xLabel1.Text = "Select a room or specific dates from the grid below and click the \"Edit Selection\" button to adjust rates and availability.";
			this.xLabel1.UseMnemonic = false;
			this.xLabel1.UseTransparentPainting = false;
			//
			// xLabel2
			//
			this.xLabel2.Location = new Point(169, 20);
			this.xLabel2.Margin = new Padding(3);
			this.xLabel2.Name = "xLabel2";
			this.xLabel2.Size = new Size(590, 17);
			this.xLabel2.TabIndex = 3;
			this.xLabel2.Text = "from another Rate Type (e.g. copy Rack to BedandBreakfast.com)";
			this.xLabel2.UseMnemonic = false;
			this.xLabel2.UseTransparentPainting = false;
			//
			// btnClose
			//
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new Point(677, 114);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.BtnCloseClick);
			//
			// xPanel1
			//
			this.xPanel1.Controls.Add(this.grpRates);
			this.xPanel1.Controls.Add(this.grpAdditional);
			this.xPanel1.Controls.Add(this.btnClose);
			this.xPanel1.Dock = DockStyle.Bottom;
			this.xPanel1.Location = new Point(10, 431);
			this.xPanel1.Name = "xPanel1";
			this.xPanel1.Size = new Size(752, 137);
			this.xPanel1.TabIndex = 6;
			//
			// grpRates
			//
			this.grpRates.Columns = 1;
			this.grpRates.Controls.Add(this.xFlowLayoutPanel1);
			this.grpRates.Location = new Point(0, 0);
			this.grpRates.Name = "grpRates";
			this.grpRates.SelectedIndex = -1;
			this.grpRates.SelectedValue = null;
			this.grpRates.Size = new Size(214, 88);
			this.grpRates.TabIndex = 5;
			this.grpRates.TabStop = false;
			this.grpRates.Text = "Rate Information";
			//
			// xFlowLayoutPanel1
			//
			this.xFlowLayoutPanel1.Controls.Add(this.rbRatesEffective);
			this.xFlowLayoutPanel1.Controls.Add(this.rbRatesBase);
			this.xFlowLayoutPanel1.Controls.Add(this.rbRatesNone);
			this.xFlowLayoutPanel1.Dock = DockStyle.Fill;
			this.xFlowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
			this.xFlowLayoutPanel1.Location = new Point(3, 16);
			this.xFlowLayoutPanel1.Name = "xFlowLayoutPanel1";
			this.xFlowLayoutPanel1.Size = new Size(208, 69);
			this.xFlowLayoutPanel1.TabIndex = 0;
			//
			// rbRatesEffective
			//
			this.rbRatesEffective.Checked = true;
			this.rbRatesEffective.Location = new Point(3, 3);
			this.rbRatesEffective.Name = "rbRatesEffective";
			this.rbRatesEffective.Size = new Size(202, 17);
			this.rbRatesEffective.TabIndex = 0;
			this.rbRatesEffective.TabStop = true;
			this.rbRatesEffective.Text = "Effective Rate (adjusted rates in bold)";
			this.rbRatesEffective.UseVisualStyleBackColor = true;
			//
			// rbRatesBase
			//
			this.rbRatesBase.Location = new Point(3, 26);
			this.rbRatesBase.Name = "rbRatesBase";
			this.rbRatesBase.Size = new Size(75, 17);
			this.rbRatesBase.TabIndex = 1;
			this.rbRatesBase.Text = "Base Rate";
			this.rbRatesBase.UseVisualStyleBackColor = true;
			//
			// rbRatesNone
			//
			this.rbRatesNone.Location = new Point(3, 49);
			this.rbRatesNone.Name = "rbRatesNone";
			this.rbRatesNone.Size = new Size(51, 17);
			this.rbRatesNone.TabIndex = 2;
			this.rbRatesNone.Text = "None";
			this.rbRatesNone.UseVisualStyleBackColor = true;
			//
			// grpAdditional
			//
			this.grpAdditional.Columns = 1;
			this.grpAdditional.Controls.Add(this.xFlowLayoutPanel2);
			this.grpAdditional.Location = new Point(220, 0);
			this.grpAdditional.Name = "grpAdditional";
			this.grpAdditional.SelectedIndex = -1;
			this.grpAdditional.SelectedValue = null;
			this.grpAdditional.Size = new Size(343, 134);
			this.grpAdditional.TabIndex = 6;
			this.grpAdditional.TabStop = false;
			this.grpAdditional.Text = "Additional Information";
			//
			// xFlowLayoutPanel2
			//
			this.xFlowLayoutPanel2.Controls.Add(this.rbAdditionalAvailability1);
			this.xFlowLayoutPanel2.Controls.Add(this.rbAdditionalAvailabilityAvailable);
			this.xFlowLayoutPanel2.Controls.Add(this.rbAdditionalAvailabilityBooked);
			this.xFlowLayoutPanel2.Controls.Add(this.rbAdditionalMinimumStay);
			this.xFlowLayoutPanel2.Controls.Add(this.rbAdditionalNone);
			this.xFlowLayoutPanel2.Dock = DockStyle.Fill;
			this.xFlowLayoutPanel2.FlowDirection = FlowDirection.TopDown;
			this.xFlowLayoutPanel2.Location = new Point(3, 16);
			this.xFlowLayoutPanel2.Name = "xFlowLayoutPanel2";
			this.xFlowLayoutPanel2.Size = new Size(337, 115);
			this.xFlowLayoutPanel2.TabIndex = 0;
			//
			// rbAdditionalAvailability1
			//
			this.rbAdditionalAvailability1.Checked = true;
			this.rbAdditionalAvailability1.Location = new Point(3, 3);
			this.rbAdditionalAvailability1.Name = "rbAdditionalAvailability1";
			this.rbAdditionalAvailability1.Size = new Size(156, 17);
			this.rbAdditionalAvailability1.TabIndex = 0;
			this.rbAdditionalAvailability1.TabStop = true;
			this.rbAdditionalAvailability1.Text = "Allocation: Available Rooms";
			this.rbAdditionalAvailability1.UseVisualStyleBackColor = true;
			//
			// rbAdditionalAvailabilityAvailable
			//
			this.rbAdditionalAvailabilityAvailable.Location = new Point(3, 26);
			this.rbAdditionalAvailabilityAvailable.Name = "rbAdditionalAvailabilityAvailable";
			this.rbAdditionalAvailabilityAvailable.Size = new Size(247, 17);
			this.rbAdditionalAvailabilityAvailable.TabIndex = 3;
			this.rbAdditionalAvailabilityAvailable.TabStop = true;
			this.rbAdditionalAvailabilityAvailable.Text = "Allocation: Available Rooms / Allocated Rooms";
			this.rbAdditionalAvailabilityAvailable.UseVisualStyleBackColor = true;
			//
			// rbAdditionalAvailabilityBooked
			//
			this.rbAdditionalAvailabilityBooked.Location = new Point(3, 49);
			this.rbAdditionalAvailabilityBooked.Name = "rbAdditionalAvailabilityBooked";
			this.rbAdditionalAvailabilityBooked.Size = new Size(331, 17);
			this.rbAdditionalAvailabilityBooked.TabIndex = 4;
			this.rbAdditionalAvailabilityBooked.TabStop = true;
			this.rbAdditionalAvailabilityBooked.Text = "Allocation: Booked Rooms / Available Rooms / Allocated Rooms";
			this.rbAdditionalAvailabilityBooked.UseVisualStyleBackColor = true;
			//
			// rbAdditionalMinimumStay
			//
			this.rbAdditionalMinimumStay.Location = new Point(3, 72);
			this.rbAdditionalMinimumStay.Name = "rbAdditionalMinimumStay";
			this.rbAdditionalMinimumStay.Size = new Size(90, 17);
			this.rbAdditionalMinimumStay.TabIndex = 1;
			this.rbAdditionalMinimumStay.Text = "Minimum Stay";
			this.rbAdditionalMinimumStay.UseVisualStyleBackColor = true;
			//
			// rbAdditionalNone
			//
			this.rbAdditionalNone.Location = new Point(3, 95);
			this.rbAdditionalNone.Name = "rbAdditionalNone";
			this.rbAdditionalNone.Size = new Size(51, 17);
			this.rbAdditionalNone.TabIndex = 2;
			this.rbAdditionalNone.Text = "None";
			this.rbAdditionalNone.UseVisualStyleBackColor = true;
			//
			// xPanel2
			//
			this.xPanel2.Controls.Add(this.lnkCopy);
			this.xPanel2.Controls.Add(this.xLabel1);
			this.xPanel2.Controls.Add(this.xLabel2);
			this.xPanel2.Dock = DockStyle.Top;
			this.xPanel2.Location = new Point(10, 10);
			this.xPanel2.Name = "xPanel2";
			this.xPanel2.Size = new Size(752, 36);
			this.xPanel2.TabIndex = 7;
			//
			// lnkCopy
			//
			this.lnkCopy.AutoSize = true;
			this.lnkCopy.Location = new Point(0, 20);
			this.lnkCopy.Name = "lnkCopy";
			this.lnkCopy.Size = new Size(172, 13);
			this.lnkCopy.TabIndex = 4;
			this.lnkCopy.TabStop = true;
			this.lnkCopy.Text = "Click here to copy rate adjustments";
			this.lnkCopy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LnkCopyLinkClicked);
			//
			// xPanel3
			//
			this.xPanel3.Controls.Add(this.xVirtualTabControl1);
			this.xPanel3.Dock = DockStyle.Fill;
			this.xPanel3.Location = new Point(10, 46);
			this.xPanel3.Name = "xPanel3";
			this.xPanel3.Padding = new Padding(0, 10, 0, 10);
			this.xPanel3.Size = new Size(752, 385);
			this.xPanel3.TabIndex = 8;
			//
			// xVirtualTabControl1
			//
			this.xVirtualTabControl1.Controls.Add(this.tabPage2);
			this.xVirtualTabControl1.Dock = DockStyle.Fill;
			this.xVirtualTabControl1.Location = new Point(0, 10);
			this.xVirtualTabControl1.Name = "xVirtualTabControl1";
			this.xVirtualTabControl1.SelectedIndex = 0;
			this.xVirtualTabControl1.Size = new Size(752, 365);
			this.xVirtualTabControl1.TabIndex = 2;
			this.xVirtualTabControl1.VirtualTabChanged += new EventHandler<XVirtualTabControl.VirtualTabChangedEventArgs>(this.XVirtualTabControl1VirtualTabChanged);
			//
			// tabPage2
			//
			this.tabPage2.Controls.Add(this.dateTimePicker);
			this.tabPage2.Controls.Add(this.xRateGrid);
			this.tabPage2.Controls.Add(this.xToolStrip1);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new Size(744, 339);
			this.tabPage2.TabIndex = 0;
			this.tabPage2.Text = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			//
			// dateTimePicker
			//
			this.dateTimePicker.Format = DateTimePickerFormat.Short;
			this.dateTimePicker.Location = new Point(65, 1);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new Size(104, 20);
			this.dateTimePicker.TabIndex = 2;
			//
			// xRateGrid
			//
			this.xRateGrid.Dock = DockStyle.Fill;
			this.xRateGrid.Font = new Font("Tahoma", 8.25F);
			this.xRateGrid.FreezePainting = false;
			this.xRateGrid.Location = new Point(0, 25);
			this.xRateGrid.Margin = new Padding(0);
			this.xRateGrid.Name = "xRateGrid";
			this.xRateGrid.Padding = new Padding(10);
			this.xRateGrid.Size = new Size(744, 314);
			this.xRateGrid.SuspendRefresh = false;
			this.xRateGrid.TabIndex = 1;
			this.xRateGrid.WeekDays = DaysInWeek.Sunday | DaysInWeek.Monday | DaysInWeek.Tuesday | DaysInWeek.Wednesday | DaysInWeek.Thursday | DaysInWeek.Friday | DaysInWeek.Saturday;
			this.xRateGrid.OnRightClick += new EventHandler(this.XRateGridOnRightClick);
			this.xRateGrid.SelectionChanged += new EventHandler(this.SelectionChanged);
			//
			// xToolStrip1
			//
			this.xToolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.xToolStrip1.Items.AddRange(new ToolStripItem[] {
				this.btnEditSelection,
				this.btnClearSelection,
				this.btnSelectAll,
				this.toolStripLabel1,
				this.toolStripButton1});
			this.xToolStrip1.Location = new Point(0, 0);
			this.xToolStrip1.Name = "xToolStrip1";
			this.xToolStrip1.RenderMode = ToolStripRenderMode.System;
			this.xToolStrip1.Size = new Size(744, 25);
			this.xToolStrip1.TabIndex = 0;
			this.xToolStrip1.Text = "xToolStrip1";
			//
			// btnEditSelection
			//
			this.btnEditSelection.Alignment = ToolStripItemAlignment.Right;
			this.btnEditSelection.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.btnEditSelection.Enabled = false;
			this.btnEditSelection.Image = ((Image)(resources.GetObject("btnEditSelection.Image")));
			this.btnEditSelection.ImageTransparentColor = Color.Magenta;
			this.btnEditSelection.Name = "btnEditSelection";
			this.btnEditSelection.Size = new Size(75, 22);
			this.btnEditSelection.Text = "Edit Selection";
			this.btnEditSelection.Click += new EventHandler(this.BtnEditSelectionClick);
			//
			// btnClearSelection
			//
			this.btnClearSelection.Alignment = ToolStripItemAlignment.Right;
			this.btnClearSelection.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.btnClearSelection.Image = ((Image)(resources.GetObject("btnClearSelection.Image")));
			this.btnClearSelection.ImageTransparentColor = Color.Magenta;
			this.btnClearSelection.Name = "btnClearSelection";
			this.btnClearSelection.Size = new Size(82, 22);
			this.btnClearSelection.Text = "Clear Selection";
			this.btnClearSelection.Click += new EventHandler(this.BtnClearSelectionClick);
			//
			// btnSelectAll
			//
			this.btnSelectAll.Alignment = ToolStripItemAlignment.Right;
			this.btnSelectAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.btnSelectAll.Image = ((Image)(resources.GetObject("btnSelectAll.Image")));
			this.btnSelectAll.ImageTransparentColor = Color.Magenta;
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new Size(54, 22);
			this.btnSelectAll.Text = "Select All";
			this.btnSelectAll.Click += new EventHandler(this.BtnSelectAllClick);
			//
			// toolStripLabel1
			//
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new Size(62, 22);
			this.toolStripLabel1.Text = "Go to date:";
			//
			// toolStripButton1
			//
			this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = ((Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new Size(23, 22);
			this.toolStripButton1.Text = "toolStripButton1";
			//
			// EditRates
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(772, 578);
			this.Controls.Add(this.xPanel3);
			this.Controls.Add(this.xPanel2);
			this.Controls.Add(this.xPanel1);
			this.MinimumSize = new Size(780, 605);
			this.Name = "EditRates";
			this.Padding = new Padding(10);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.SizeGripStyle = SizeGripStyle.Show;
			this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Edit Rate Seasons and Adjustments";
			this.KeyUp += new KeyEventHandler(this.EditRates_KeyUp);
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.xPanel1.ResumeLayout(false);
			this.grpRates.ResumeLayout(false);
			this.xFlowLayoutPanel1.ResumeLayout(false);
			this.grpAdditional.ResumeLayout(false);
			this.xFlowLayoutPanel2.ResumeLayout(false);
			this.xPanel2.ResumeLayout(false);
			this.xPanel2.PerformLayout();
			this.xPanel3.ResumeLayout(false);
			this.xVirtualTabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.xToolStrip1.ResumeLayout(false);
			this.xToolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
