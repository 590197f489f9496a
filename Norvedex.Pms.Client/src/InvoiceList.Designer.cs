namespace Norvedex.Pms.Client
{
	internal partial class InvoiceList
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvoiceList));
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
			this.grpFilters = new System.Windows.Forms.GroupBox();
			this.panRadioButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.rbRecent = new System.Windows.Forms.RadioButton();
			this.rbNotConfirmed = new System.Windows.Forms.RadioButton();
			this.rbConfirmed = new System.Windows.Forms.RadioButton();
			this.rbArrivals = new System.Windows.Forms.RadioButton();
			this.rbCheckedIn = new System.Windows.Forms.RadioButton();
			this.rbDepartures = new System.Windows.Forms.RadioButton();
			this.rbNoShows = new System.Windows.Forms.RadioButton();
			this.rbGroups = new System.Windows.Forms.RadioButton();
			this.rbWaitList = new System.Windows.Forms.RadioButton();
			this.rbCancelled = new System.Windows.Forms.RadioButton();
			this.rbAllSales = new System.Windows.Forms.RadioButton();
			this.rbCustomFilter = new System.Windows.Forms.RadioButton();
			this.layoutLeft = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.picLeftTop = new Norvedex.Common.UI.Win.XPictureBox();
			this.panCustomFilter = new CriteriaPanel();
			this.gridInvoices = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.menuContext = new Norvedex.Common.UI.Win.XContextMenuStrip();
			this.btnMenuCheckIn = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMenuCheckOut = new System.Windows.Forms.ToolStripMenuItem();
			this.btnEditRooms = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMenuChangeDates = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripAddPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCreditCardPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCashPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCheckPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnHouseGiftPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnThirdPartyGiftPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnPrePaidPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnOtherPayment = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripAddRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCreditCardRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCashRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCheckRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnHouseGiftRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnThirdPartyGiftRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnPrePaidRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnOtherRefund = new System.Windows.Forms.ToolStripMenuItem();
			this.btnAddCreditCardHold = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.btnMenuPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMenuEmail = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnaddToGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.btnconvertToGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnMenuCancelInvoice = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.quickSearch = new QuickSearchToolStrip();
			this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDoubleBook = new System.Windows.Forms.DataGridViewImageColumn();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGuestInReservation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCity = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCountry = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colZip = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colArrival = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDeparture = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRooms = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRoomList = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colConfirmationNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTakenBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPaid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCreated = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGuestNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colNightRooms = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colArrivalTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDepartureTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGuest = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAdults = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colChilds = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCharges = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTax = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTotalCharges = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.grpFilters.SuspendLayout();
			this.panRadioButtons.SuspendLayout();
			this.layoutLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).BeginInit();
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
			this.grpFilters.Size = new System.Drawing.Size(104, 295);
			this.grpFilters.TabIndex = 5;
			this.grpFilters.TabStop = false;
			this.grpFilters.Text = "Sales";
			// 
			// panRadioButtons
			// 
			this.panRadioButtons.AutoSize = true;
			this.panRadioButtons.Controls.Add(this.rbRecent);
			this.panRadioButtons.Controls.Add(this.rbNotConfirmed);
			this.panRadioButtons.Controls.Add(this.rbConfirmed);
			this.panRadioButtons.Controls.Add(this.rbArrivals);
			this.panRadioButtons.Controls.Add(this.rbCheckedIn);
			this.panRadioButtons.Controls.Add(this.rbDepartures);
			this.panRadioButtons.Controls.Add(this.rbNoShows);
			this.panRadioButtons.Controls.Add(this.rbGroups);
			this.panRadioButtons.Controls.Add(this.rbWaitList);
			this.panRadioButtons.Controls.Add(this.rbCancelled);
			this.panRadioButtons.Controls.Add(this.rbAllSales);
			this.panRadioButtons.Controls.Add(this.rbCustomFilter);
			this.panRadioButtons.Dock = System.Windows.Forms.DockStyle.None; // docked, Mono wraps it to the list's first (small) size and the group box keeps that size
			this.panRadioButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.panRadioButtons.Location = new System.Drawing.Point(3, 16);
			this.panRadioButtons.Name = "panRadioButtons";
			this.panRadioButtons.Size = new System.Drawing.Size(98, 276);
			this.panRadioButtons.TabIndex = 0;
			// 
			// rbRecent
			// 
			this.rbRecent.AutoSize = true;
			this.rbRecent.Location = new System.Drawing.Point(3, 3);
			this.rbRecent.Name = "rbRecent";
			this.rbRecent.Size = new System.Drawing.Size(60, 17);
			this.rbRecent.TabIndex = 16;
			this.rbRecent.Text = "Recent";
			this.rbRecent.UseVisualStyleBackColor = true;
			this.rbRecent.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbNotConfirmed
			// 
			this.rbNotConfirmed.AutoSize = true;
			this.rbNotConfirmed.Location = new System.Drawing.Point(3, 26);
			this.rbNotConfirmed.Name = "rbNotConfirmed";
			this.rbNotConfirmed.Size = new System.Drawing.Size(92, 17);
			this.rbNotConfirmed.TabIndex = 8;
			this.rbNotConfirmed.Text = "Not Confirmed";
			this.rbNotConfirmed.UseVisualStyleBackColor = true;
			this.rbNotConfirmed.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbConfirmed
			// 
			this.rbConfirmed.AutoSize = true;
			this.rbConfirmed.Location = new System.Drawing.Point(3, 49);
			this.rbConfirmed.Name = "rbConfirmed";
			this.rbConfirmed.Size = new System.Drawing.Size(72, 17);
			this.rbConfirmed.TabIndex = 9;
			this.rbConfirmed.Text = "Confirmed";
			this.rbConfirmed.UseVisualStyleBackColor = true;
			this.rbConfirmed.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbArrivals
			// 
			this.rbArrivals.AutoSize = true;
			this.rbArrivals.Location = new System.Drawing.Point(3, 72);
			this.rbArrivals.Name = "rbArrivals";
			this.rbArrivals.Size = new System.Drawing.Size(59, 17);
			this.rbArrivals.TabIndex = 10;
			this.rbArrivals.Text = "Arrivals";
			this.rbArrivals.UseVisualStyleBackColor = true;
			this.rbArrivals.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbCheckedIn
			// 
			this.rbCheckedIn.AutoSize = true;
			this.rbCheckedIn.Location = new System.Drawing.Point(3, 95);
			this.rbCheckedIn.Name = "rbCheckedIn";
			this.rbCheckedIn.Size = new System.Drawing.Size(80, 17);
			this.rbCheckedIn.TabIndex = 11;
			this.rbCheckedIn.Text = "Checked In";
			this.rbCheckedIn.UseVisualStyleBackColor = true;
			this.rbCheckedIn.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbDepartures
			// 
			this.rbDepartures.AutoSize = true;
			this.rbDepartures.Location = new System.Drawing.Point(3, 118);
			this.rbDepartures.Name = "rbDepartures";
			this.rbDepartures.Size = new System.Drawing.Size(77, 17);
			this.rbDepartures.TabIndex = 12;
			this.rbDepartures.Text = "Departures";
			this.rbDepartures.UseVisualStyleBackColor = true;
			this.rbDepartures.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbNoShows
			// 
			this.rbNoShows.AutoSize = true;
			this.rbNoShows.Location = new System.Drawing.Point(3, 141);
			this.rbNoShows.Name = "rbNoShows";
			this.rbNoShows.Size = new System.Drawing.Size(74, 17);
			this.rbNoShows.TabIndex = 13;
			this.rbNoShows.Text = "No Shows";
			this.rbNoShows.UseVisualStyleBackColor = true;
			this.rbNoShows.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbGroups
			// 
			this.rbGroups.AutoSize = true;
			this.rbGroups.Location = new System.Drawing.Point(3, 164);
			this.rbGroups.Name = "rbGroups";
			this.rbGroups.Size = new System.Drawing.Size(59, 17);
			this.rbGroups.TabIndex = 18;
			this.rbGroups.Text = "Groups";
			this.rbGroups.UseVisualStyleBackColor = true;
			this.rbGroups.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbWaitList
			// 
			this.rbWaitList.AutoSize = true;
			this.rbWaitList.Location = new System.Drawing.Point(3, 187);
			this.rbWaitList.Name = "rbWaitList";
			this.rbWaitList.Size = new System.Drawing.Size(59, 17);
			this.rbWaitList.TabIndex = 17;
			this.rbWaitList.Text = "Waitlist";
			this.rbWaitList.UseVisualStyleBackColor = true;
			this.rbWaitList.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbCancelled
			// 
			this.rbCancelled.AutoSize = true;
			this.rbCancelled.Location = new System.Drawing.Point(3, 210);
			this.rbCancelled.Name = "rbCancelled";
			this.rbCancelled.Size = new System.Drawing.Size(88, 17);
			this.rbCancelled.TabIndex = 17;
			this.rbCancelled.Text = "Cancellations";
			this.rbCancelled.UseVisualStyleBackColor = true;
			this.rbCancelled.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbAllSales
			// 
			this.rbAllSales.AutoSize = true;
			this.rbAllSales.Location = new System.Drawing.Point(3, 233);
			this.rbAllSales.Name = "rbAllSales";
			this.rbAllSales.Size = new System.Drawing.Size(65, 17);
			this.rbAllSales.TabIndex = 15;
			this.rbAllSales.Text = "All Sales";
			this.rbAllSales.UseVisualStyleBackColor = true;
			this.rbAllSales.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
			// 
			// rbCustomFilter
			// 
			this.rbCustomFilter.AutoSize = true;
			this.rbCustomFilter.Location = new System.Drawing.Point(3, 256);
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
			this.layoutLeft.Controls.Add(this.picLeftTop, 0, 0);
			this.layoutLeft.Controls.Add(this.grpFilters, 0, 1);
			this.layoutLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.layoutLeft.Location = new System.Drawing.Point(0, 0);
			this.layoutLeft.Name = "layoutLeft";
			this.layoutLeft.RowCount = 2;
			this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
			this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.layoutLeft.Size = new System.Drawing.Size(112, 431);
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
			this.panCustomFilter.Location = new System.Drawing.Point(112, 360);
			this.panCustomFilter.MinimumSize = new System.Drawing.Size(605, 69);
			this.panCustomFilter.Name = "panCustomFilter";
			this.panCustomFilter.Size = new System.Drawing.Size(632, 71);
			this.panCustomFilter.TabIndex = 15;
			this.panCustomFilter.Things = "invoices";
			this.panCustomFilter.ResetCriteria += new System.EventHandler(this.CriteriaPanel1ResetCriteria);
			this.panCustomFilter.ApplyCriteria += new System.EventHandler<CriteriaPanel.ApplyCriteriaEventArgs>(this.CriteriaPanel1ApplyCriteria);
			// 
			// gridInvoices
			// 
			this.gridInvoices.AllowUserToAddRows = false;
			this.gridInvoices.AllowUserToDeleteRows = false;
			this.gridInvoices.AllowUserToOrderColumns = true;
			this.gridInvoices.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.gridInvoices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridInvoices.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridInvoices.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridInvoices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.gridInvoices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridInvoices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colID,
			this.colDoubleBook,
			this.colName,
			this.colFirstName,
			this.colGuestInReservation,
			this.colCity,
			this.colState,
			this.colCountry,
			this.colZip,
			this.colEmail,
			this.colPhone,
			this.colArrival,
			this.colDeparture,
			this.colRooms,
			this.colRoomList,
			this.colStatus,
			this.colConfirmationNumber,
			this.colTakenBy,
			this.colPaid,
			this.colDue,
			this.colGroupName,
			this.colCreated,
			this.colGuestNotes,
			this.colNightRooms,
			this.colArrivalTime,
			this.colDepartureTime,
			this.colGuest,
			this.colAdults,
			this.colChilds,
			this.colCharges,
			this.colTax,
			this.colTotalCharges,
			this.colSource,
			this.colReason});
			this.gridInvoices.ContextMenuStrip = this.menuContext;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.gridInvoices.DefaultCellStyle = dataGridViewCellStyle3;
			this.gridInvoices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridInvoices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridInvoices.FilterName = null;
			this.gridInvoices.Location = new System.Drawing.Point(112, 0);
			this.gridInvoices.Name = "gridInvoices";
			this.gridInvoices.ParentForm = null;
			this.controlPositionProvider.SetPersistLayout(this.gridInvoices, true);
			this.gridInvoices.ReadOnly = true;
			this.gridInvoices.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.gridInvoices.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.gridInvoices.RowHeadersVisible = false;
			this.gridInvoices.RowTemplate.Height = 17;
			this.gridInvoices.SaveColumnFormatData = true;
			this.gridInvoices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridInvoices.ShowCellErrors = false;
			this.gridInvoices.ShowCellToolTips = false;
			this.gridInvoices.ShowEditingIcon = false;
			this.gridInvoices.ShowRowErrors = false;
			this.gridInvoices.Size = new System.Drawing.Size(632, 360);
			this.gridInvoices.TabIndex = 16;
			this.gridInvoices.User = null;
			this.gridInvoices.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridInvoicesCellDoubleClick);
			this.gridInvoices.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.GridInvoicesCellFormatting);
			this.gridInvoices.SelectionChanged += new System.EventHandler(this.GridInvoicesSelectionChanged);
			this.gridInvoices.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridInvoicesKeyDown);
			this.gridInvoices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridInvoicesKeyUp);
			// 
			// menuContext
			// 
			this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnMenuCheckIn,
			this.btnMenuCheckOut,
			this.btnEditRooms,
			this.btnMenuEdit,
			this.btnMenuChangeDates,
			this.toolStripSeparator3,
			this.toolStripAddPayment,
			this.toolStripAddRefund,
			this.btnAddCreditCardHold,
			this.toolStripSeparator4,
			this.btnMenuPrint,
			this.btnMenuEmail,
			this.toolStripSeparator5,
			this.btnaddToGroup,
			this.btnconvertToGroup,
			this.toolStripSeparator1,
			this.btnMenuCancelInvoice,
			this.btnMenuDelete});
			this.menuContext.Name = "menuContext";
			this.menuContext.Size = new System.Drawing.Size(187, 358);
			this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.MenuContextOpening);
			// 
			// btnMenuCheckIn
			// 
			this.btnMenuCheckIn.Image = Images.om_checkedIn;
			this.btnMenuCheckIn.Name = "btnMenuCheckIn";
			this.btnMenuCheckIn.Size = new System.Drawing.Size(186, 22);
			this.btnMenuCheckIn.Text = "Check &In";
			this.btnMenuCheckIn.Click += new System.EventHandler(this.BtnMenuCheckInClick);
			// 
			// btnMenuCheckOut
			// 
			this.btnMenuCheckOut.Image = Images.om_checkedOut;
			this.btnMenuCheckOut.Name = "btnMenuCheckOut";
			this.btnMenuCheckOut.Size = new System.Drawing.Size(186, 22);
			this.btnMenuCheckOut.Text = "Check &Out";
			this.btnMenuCheckOut.Click += new System.EventHandler(this.BtnMenuCheckOutClick);
			// 
			// btnEditRooms
			// 
			this.btnEditRooms.Image = Images.Edit;
			this.btnEditRooms.Name = "btnEditRooms";
			this.btnEditRooms.Size = new System.Drawing.Size(186, 22);
			this.btnEditRooms.Text = "Edit Rooms";
			this.btnEditRooms.Click += new System.EventHandler(this.BtnEditRoomsClick);
			// 
			// btnMenuEdit
			// 
			this.btnMenuEdit.Image = Images.Edit;
			this.btnMenuEdit.Name = "btnMenuEdit";
			this.btnMenuEdit.Size = new System.Drawing.Size(186, 22);
			this.btnMenuEdit.Text = "&Edit Invoice";
			this.btnMenuEdit.Click += new System.EventHandler(this.BtnMenuEditClick);
			// 
			// btnMenuChangeDates
			// 
			this.btnMenuChangeDates.Name = "btnMenuChangeDates";
			this.btnMenuChangeDates.Size = new System.Drawing.Size(186, 22);
			this.btnMenuChangeDates.Text = "C&hange Dates";
			this.btnMenuChangeDates.Click += new System.EventHandler(this.BtnMenuChangeDatesClick);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(183, 6);
			// 
			// toolStripAddPayment
			// 
			this.toolStripAddPayment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnCreditCardPayment,
			this.btnCashPayment,
			this.btnCheckPayment,
			this.btnHouseGiftPayment,
			this.btnThirdPartyGiftPayment,
			this.btnPrePaidPayment,
			this.btnOtherPayment});
			this.toolStripAddPayment.Name = "toolStripAddPayment";
			this.toolStripAddPayment.Size = new System.Drawing.Size(186, 22);
			this.toolStripAddPayment.Text = "Add Payment";
			// 
			// btnCreditCardPayment
			// 
			this.btnCreditCardPayment.Name = "btnCreditCardPayment";
			this.btnCreditCardPayment.Size = new System.Drawing.Size(211, 22);
			this.btnCreditCardPayment.Text = "Credit Card";
			this.btnCreditCardPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnCashPayment
			// 
			this.btnCashPayment.Name = "btnCashPayment";
			this.btnCashPayment.Size = new System.Drawing.Size(211, 22);
			this.btnCashPayment.Text = "Cash";
			this.btnCashPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnCheckPayment
			// 
			this.btnCheckPayment.Name = "btnCheckPayment";
			this.btnCheckPayment.Size = new System.Drawing.Size(211, 22);
			this.btnCheckPayment.Text = "Check";
			this.btnCheckPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnHouseGiftPayment
			// 
			this.btnHouseGiftPayment.Name = "btnHouseGiftPayment";
			this.btnHouseGiftPayment.Size = new System.Drawing.Size(211, 22);
			this.btnHouseGiftPayment.Text = "House Gift Certificate";
			this.btnHouseGiftPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnThirdPartyGiftPayment
			// 
			this.btnThirdPartyGiftPayment.Name = "btnThirdPartyGiftPayment";
			this.btnThirdPartyGiftPayment.Size = new System.Drawing.Size(211, 22);
			this.btnThirdPartyGiftPayment.Text = "Third Party Gift Certificate";
			this.btnThirdPartyGiftPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnPrePaidPayment
			// 
			this.btnPrePaidPayment.Name = "btnPrePaidPayment";
			this.btnPrePaidPayment.Size = new System.Drawing.Size(211, 22);
			this.btnPrePaidPayment.Text = "Pre-Paid Account";
			this.btnPrePaidPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnOtherPayment
			// 
			this.btnOtherPayment.Name = "btnOtherPayment";
			this.btnOtherPayment.Size = new System.Drawing.Size(211, 22);
			this.btnOtherPayment.Text = "Other";
			this.btnOtherPayment.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// toolStripAddRefund
			// 
			this.toolStripAddRefund.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnCreditCardRefund,
			this.btnCashRefund,
			this.btnCheckRefund,
			this.btnHouseGiftRefund,
			this.btnThirdPartyGiftRefund,
			this.btnPrePaidRefund,
			this.btnOtherRefund});
			this.toolStripAddRefund.Name = "toolStripAddRefund";
			this.toolStripAddRefund.Size = new System.Drawing.Size(186, 22);
			this.toolStripAddRefund.Text = "Add Refund";
			// 
			// btnCreditCardRefund
			// 
			this.btnCreditCardRefund.Name = "btnCreditCardRefund";
			this.btnCreditCardRefund.Size = new System.Drawing.Size(211, 22);
			this.btnCreditCardRefund.Text = "Credit Card";
			this.btnCreditCardRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnCashRefund
			// 
			this.btnCashRefund.Name = "btnCashRefund";
			this.btnCashRefund.Size = new System.Drawing.Size(211, 22);
			this.btnCashRefund.Text = "Cash";
			this.btnCashRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnCheckRefund
			// 
			this.btnCheckRefund.Name = "btnCheckRefund";
			this.btnCheckRefund.Size = new System.Drawing.Size(211, 22);
			this.btnCheckRefund.Text = "Check";
			this.btnCheckRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnHouseGiftRefund
			// 
			this.btnHouseGiftRefund.Name = "btnHouseGiftRefund";
			this.btnHouseGiftRefund.Size = new System.Drawing.Size(211, 22);
			this.btnHouseGiftRefund.Text = "House Gift Certificate";
			this.btnHouseGiftRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnThirdPartyGiftRefund
			// 
			this.btnThirdPartyGiftRefund.Name = "btnThirdPartyGiftRefund";
			this.btnThirdPartyGiftRefund.Size = new System.Drawing.Size(211, 22);
			this.btnThirdPartyGiftRefund.Text = "Third Party Gift Certificate";
			this.btnThirdPartyGiftRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnPrePaidRefund
			// 
			this.btnPrePaidRefund.Name = "btnPrePaidRefund";
			this.btnPrePaidRefund.Size = new System.Drawing.Size(211, 22);
			this.btnPrePaidRefund.Text = "Pre-Paid  Account";
			this.btnPrePaidRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnOtherRefund
			// 
			this.btnOtherRefund.Name = "btnOtherRefund";
			this.btnOtherRefund.Size = new System.Drawing.Size(211, 22);
			this.btnOtherRefund.Text = "Other";
			this.btnOtherRefund.Click += new System.EventHandler(this.BtnPaymentRefundClick);
			// 
			// btnAddCreditCardHold
			// 
			this.btnAddCreditCardHold.Name = "btnAddCreditCardHold";
			this.btnAddCreditCardHold.Size = new System.Drawing.Size(186, 22);
			this.btnAddCreditCardHold.Text = "Add Credit Card Hold";
			this.btnAddCreditCardHold.Click += new System.EventHandler(this.BtnAddCreditCardHoldClick);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(183, 6);
			// 
			// btnMenuPrint
			// 
			this.btnMenuPrint.Image = Images.print16;
			this.btnMenuPrint.Name = "btnMenuPrint";
			this.btnMenuPrint.Size = new System.Drawing.Size(186, 22);
			this.btnMenuPrint.Text = "&Print";
			// 
			// btnMenuEmail
			// 
			this.btnMenuEmail.Image = Images.mail16;
			this.btnMenuEmail.Name = "btnMenuEmail";
			this.btnMenuEmail.Size = new System.Drawing.Size(186, 22);
			this.btnMenuEmail.Text = "E&mail";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(183, 6);
			// 
			// btnaddToGroup
			// 
			this.btnaddToGroup.Name = "btnaddToGroup";
			this.btnaddToGroup.Size = new System.Drawing.Size(186, 22);
			this.btnaddToGroup.Text = "Add to Group";
			this.btnaddToGroup.Click += new System.EventHandler(this.AddToGroupToolStripMenuItemClick);
			// 
			// btnconvertToGroup
			// 
			this.btnconvertToGroup.Name = "btnconvertToGroup";
			this.btnconvertToGroup.Size = new System.Drawing.Size(186, 22);
			this.btnconvertToGroup.Text = "Convert to Group";
			this.btnconvertToGroup.Click += new System.EventHandler(this.ConvertToGroupToolStripMenuItemClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(183, 6);
			// 
			// btnMenuCancelInvoice
			// 
			this.btnMenuCancelInvoice.Name = "btnMenuCancelInvoice";
			this.btnMenuCancelInvoice.Size = new System.Drawing.Size(186, 22);
			this.btnMenuCancelInvoice.Text = "&Cancel Reservation";
			this.btnMenuCancelInvoice.Click += new System.EventHandler(this.BtnCancelInvoiceClick);
			// 
			// btnMenuDelete
			// 
			this.btnMenuDelete.Image = Images.Delete;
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
			// colID
			// 
			this.colID.DataPropertyName = "ID";
			this.colID.HeaderText = "ID";
			this.colID.Name = "colID";
			this.colID.ReadOnly = true;
			this.colID.Visible = false;
			// 
			// colDoubleBook
			// 
			this.colDoubleBook.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.colDoubleBook.DataPropertyName = "IsDoubleBooked";
			this.colDoubleBook.HeaderText = "";
			this.colDoubleBook.Name = "colDoubleBook";
			this.colDoubleBook.ReadOnly = true;
			this.colDoubleBook.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.colDoubleBook.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.colDoubleBook.ToolTipText = "Double Booking";
			this.colDoubleBook.Width = 5;
			// 
			// colName
			// 
			this.colName.DataPropertyName = "LastName";
			this.colName.HeaderText = "Last Name";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colFirstName
			// 
			this.colFirstName.DataPropertyName = "FirstName";
			this.colFirstName.HeaderText = "First Name";
			this.colFirstName.Name = "colFirstName";
			this.colFirstName.ReadOnly = true;
			// 
			// colGuestInReservation
			// 
			this.colGuestInReservation.DataPropertyName = "GuestInReservation";
			this.colGuestInReservation.HeaderText = "Guest in Res.";
			this.colGuestInReservation.Name = "colGuestInReservation";
			this.colGuestInReservation.ReadOnly = true;
			// 
			// colCity
			// 
			this.colCity.DataPropertyName = "City";
			this.colCity.HeaderText = "City";
			this.colCity.Name = "colCity";
			this.colCity.ReadOnly = true;
			this.colCity.Visible = false;
			// 
			// colState
			// 
			this.colState.DataPropertyName = "State";
			this.colState.HeaderText = "State";
			this.colState.Name = "colState";
			this.colState.ReadOnly = true;
			this.colState.Visible = false;
			// 
			// colCountry
			// 
			this.colCountry.DataPropertyName = "Country";
			this.colCountry.HeaderText = "Country";
			this.colCountry.Name = "colCountry";
			this.colCountry.ReadOnly = true;
			this.colCountry.Visible = false;
			// 
			// colZip
			// 
			this.colZip.DataPropertyName = "Zip";
			this.colZip.HeaderText = "Zip";
			this.colZip.Name = "colZip";
			this.colZip.ReadOnly = true;
			this.colZip.Visible = false;
			// 
			// colEmail
			// 
			this.colEmail.DataPropertyName = "Email";
			this.colEmail.HeaderText = "Email";
			this.colEmail.Name = "colEmail";
			this.colEmail.ReadOnly = true;
			this.colEmail.Visible = false;
			// 
			// colPhone
			// 
			this.colPhone.DataPropertyName = "Phone";
			this.colPhone.HeaderText = "Phone";
			this.colPhone.Name = "colPhone";
			this.colPhone.ReadOnly = true;
			this.colPhone.Visible = false;
			// 
			// colArrival
			// 
			this.colArrival.DataPropertyName = "CheckInDate";
			dataGridViewCellStyle5.NullValue = null;
			this.colArrival.DefaultCellStyle = dataGridViewCellStyle5;
			this.colArrival.HeaderText = "Arrival";
			this.colArrival.Name = "colArrival";
			this.colArrival.ReadOnly = true;
			// 
			// colDeparture
			// 
			this.colDeparture.DataPropertyName = "CheckOutDate";
			this.colDeparture.HeaderText = "Departure";
			this.colDeparture.Name = "colDeparture";
			this.colDeparture.ReadOnly = true;
			// 
			// colRooms
			// 
			this.colRooms.DataPropertyName = "RoomName";
			this.colRooms.HeaderText = "Rooms";
			this.colRooms.Name = "colRooms";
			this.colRooms.ReadOnly = true;
			// 
			// colRoomList
			// 
			this.colRoomList.DataPropertyName = "RoomList";
			this.colRoomList.HeaderText = "Room List";
			this.colRoomList.Name = "colRoomList";
			this.colRoomList.ReadOnly = true;
			this.colRoomList.Visible = false;
			// 
			// colStatus
			// 
			this.colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colStatus.DataPropertyName = "StatusString";
			this.colStatus.HeaderText = "Status";
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			this.colStatus.Width = 62;
			// 
			// colConfirmationNumber
			// 
			this.colConfirmationNumber.DataPropertyName = "ConfirmationNumber";
			this.colConfirmationNumber.HeaderText = "Confirmation #";
			this.colConfirmationNumber.Name = "colConfirmationNumber";
			this.colConfirmationNumber.ReadOnly = true;
			// 
			// colTakenBy
			// 
			this.colTakenBy.DataPropertyName = "TakenBy";
			this.colTakenBy.HeaderText = "Taken By";
			this.colTakenBy.Name = "colTakenBy";
			this.colTakenBy.ReadOnly = true;
			// 
			// colPaid
			// 
			this.colPaid.DataPropertyName = "TotalPayments";
			dataGridViewCellStyle6.Format = "$#0.00";
			this.colPaid.DefaultCellStyle = dataGridViewCellStyle6;
			this.colPaid.HeaderText = "Paid";
			this.colPaid.Name = "colPaid";
			this.colPaid.ReadOnly = true;
			this.colPaid.Width = 70;
			// 
			// colDue
			// 
			this.colDue.DataPropertyName = "AmountDue";
			dataGridViewCellStyle7.Format = "$#0.00";
			this.colDue.DefaultCellStyle = dataGridViewCellStyle7;
			this.colDue.HeaderText = "Due";
			this.colDue.Name = "colDue";
			this.colDue.ReadOnly = true;
			this.colDue.Width = 70;
			// 
			// colGroupName
			// 
			this.colGroupName.DataPropertyName = "GroupName";
			this.colGroupName.HeaderText = "Group";
			this.colGroupName.Name = "colGroupName";
			this.colGroupName.ReadOnly = true;
			// 
			// colCreated
			// 
			this.colCreated.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colCreated.DataPropertyName = "Created";
			dataGridViewCellStyle8.Format = "d";
			this.colCreated.DefaultCellStyle = dataGridViewCellStyle8;
			this.colCreated.HeaderText = "Created";
			this.colCreated.Name = "colCreated";
			this.colCreated.ReadOnly = true;
			this.colCreated.Width = 69;
			// 
			// colGuestNotes
			// 
			this.colGuestNotes.DataPropertyName = "GuestNotes";
			this.colGuestNotes.HeaderText = "Guest Notes";
			this.colGuestNotes.Name = "colGuestNotes";
			this.colGuestNotes.ReadOnly = true;
			// 
			// colNightRooms
			// 
			this.colNightRooms.DataPropertyName = "NightRooms";
			this.colNightRooms.HeaderText = "Room Nights";
			this.colNightRooms.Name = "colNightRooms";
			this.colNightRooms.ReadOnly = true;
			// 
			// colArrivalTime
			// 
			this.colArrivalTime.DataPropertyName = "ArrivalTime";
			this.colArrivalTime.HeaderText = "ArrivalTime";
			this.colArrivalTime.Name = "colArrivalTime";
			this.colArrivalTime.ReadOnly = true;
			// 
			// colDepartureTime
			// 
			this.colDepartureTime.DataPropertyName = "DepartureTime";
			this.colDepartureTime.HeaderText = "DepartureTime";
			this.colDepartureTime.Name = "colDepartureTime";
			this.colDepartureTime.ReadOnly = true;
			// 
			// colGuest
			// 
			this.colGuest.DataPropertyName = "GuestCount";
			this.colGuest.HeaderText = "Guests";
			this.colGuest.Name = "colGuest";
			this.colGuest.ReadOnly = true;
			// 
			// colAdults
			// 
			this.colAdults.DataPropertyName = "AdultCount";
			this.colAdults.HeaderText = "Adults";
			this.colAdults.Name = "colAdults";
			this.colAdults.ReadOnly = true;
			// 
			// colChilds
			// 
			this.colChilds.DataPropertyName = "ChildCount";
			this.colChilds.HeaderText = "Children";
			this.colChilds.Name = "colChilds";
			this.colChilds.ReadOnly = true;
			// 
			// colCharges
			// 
			this.colCharges.DataPropertyName = "Charges";
			dataGridViewCellStyle9.Format = "$#0.00";
			this.colCharges.DefaultCellStyle = dataGridViewCellStyle9;
			this.colCharges.HeaderText = "Charges";
			this.colCharges.Name = "colCharges";
			this.colCharges.ReadOnly = true;
			this.colCharges.Width = 70;
			// 
			// colTax
			// 
			this.colTax.DataPropertyName = "Taxes";
			dataGridViewCellStyle10.Format = "$#0.00";
			this.colTax.DefaultCellStyle = dataGridViewCellStyle10;
			this.colTax.HeaderText = "Tax";
			this.colTax.Name = "colTax";
			this.colTax.ReadOnly = true;
			this.colTax.Width = 70;
			// 
			// colTotalCharges
			// 
			this.colTotalCharges.DataPropertyName = "TotalCharges";
			dataGridViewCellStyle11.Format = "$#0.00";
			this.colTotalCharges.DefaultCellStyle = dataGridViewCellStyle11;
			this.colTotalCharges.HeaderText = "Total";
			this.colTotalCharges.Name = "colTotalCharges";
			this.colTotalCharges.ReadOnly = true;
			this.colTotalCharges.Width = 70;
			// 
			// colSource
			// 
			this.colSource.DataPropertyName = "Source";
			this.colSource.HeaderText = "Source";
			this.colSource.Name = "colSource";
			this.colSource.ReadOnly = true;
			// 
			// colReason
			// 
			this.colReason.DataPropertyName = "Reason";
			this.colReason.HeaderText = "Reason";
			this.colReason.Name = "colReason";
			this.colReason.ReadOnly = true;
			// 
			// InvoiceList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridInvoices);
			this.Controls.Add(this.quickSearch);
			this.Controls.Add(this.panCustomFilter);
			this.Controls.Add(this.layoutLeft);
			this.Name = "InvoiceList";
			this.Size = new System.Drawing.Size(744, 431);
			this.grpFilters.ResumeLayout(false);
			this.grpFilters.PerformLayout();
			this.panRadioButtons.ResumeLayout(false);
			this.panRadioButtons.PerformLayout();
			this.layoutLeft.ResumeLayout(false);
			this.layoutLeft.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).EndInit();
			this.menuContext.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox grpFilters;
		private System.Windows.Forms.FlowLayoutPanel panRadioButtons;
		private System.Windows.Forms.RadioButton rbCustomFilter;
		private System.Windows.Forms.RadioButton rbNotConfirmed;
		private System.Windows.Forms.RadioButton rbConfirmed;
		private System.Windows.Forms.RadioButton rbArrivals;
		private System.Windows.Forms.RadioButton rbCheckedIn;
		private System.Windows.Forms.RadioButton rbDepartures;
		private Norvedex.Common.UI.Win.XTableLayoutPanel layoutLeft;
		private CriteriaPanel panCustomFilter;
		private Norvedex.Pms.UI.Win.PmsDataGridView gridInvoices;
		private Norvedex.Common.UI.Win.XPictureBox picLeftTop;
		private System.Windows.Forms.RadioButton rbNoShows;
		private System.Windows.Forms.RadioButton rbAllSales;
		private Norvedex.Common.UI.Win.XContextMenuStrip menuContext;
		private System.Windows.Forms.ToolStripMenuItem btnMenuEdit;
		private System.Windows.Forms.ToolStripMenuItem btnMenuDelete;
		private System.Windows.Forms.RadioButton rbRecent;
		private QuickSearchToolStrip quickSearch;
		private System.Windows.Forms.ToolStripMenuItem btnMenuCheckIn;
		private System.Windows.Forms.ToolStripMenuItem btnMenuCancelInvoice;
		private System.Windows.Forms.ToolStripMenuItem btnMenuChangeDates;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem btnMenuEmail;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem btnMenuPrint;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem toolStripAddPayment;
		private System.Windows.Forms.ToolStripMenuItem btnCreditCardPayment;
		private System.Windows.Forms.ToolStripMenuItem toolStripAddRefund;
		private System.Windows.Forms.ToolStripMenuItem btnCreditCardRefund;
		private System.Windows.Forms.ToolStripMenuItem btnCashPayment;
		private System.Windows.Forms.ToolStripMenuItem btnCheckPayment;
		private System.Windows.Forms.ToolStripMenuItem btnHouseGiftPayment;
		private System.Windows.Forms.ToolStripMenuItem btnThirdPartyGiftPayment;
		private System.Windows.Forms.ToolStripMenuItem btnPrePaidPayment;
		private System.Windows.Forms.ToolStripMenuItem btnOtherPayment;
		private System.Windows.Forms.ToolStripMenuItem btnCashRefund;
		private System.Windows.Forms.ToolStripMenuItem btnCheckRefund;
		private System.Windows.Forms.ToolStripMenuItem btnHouseGiftRefund;
		private System.Windows.Forms.ToolStripMenuItem btnThirdPartyGiftRefund;
		private System.Windows.Forms.ToolStripMenuItem btnPrePaidRefund;
		private System.Windows.Forms.ToolStripMenuItem btnOtherRefund;
		private System.Windows.Forms.ToolStripMenuItem btnAddCreditCardHold;
		private System.Windows.Forms.RadioButton rbWaitList;
		private System.Windows.Forms.RadioButton rbCancelled;
		private System.Windows.Forms.RadioButton rbGroups;
		private System.Windows.Forms.ToolStripMenuItem btnaddToGroup;
		private System.Windows.Forms.ToolStripMenuItem btnconvertToGroup;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem btnEditRooms;
		private System.Windows.Forms.ToolStripMenuItem btnMenuCheckOut;
		private System.Windows.Forms.DataGridViewTextBoxColumn colID;
		private System.Windows.Forms.DataGridViewImageColumn colDoubleBook;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFirstName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGuestInReservation;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCity;
		private System.Windows.Forms.DataGridViewTextBoxColumn colState;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCountry;
		private System.Windows.Forms.DataGridViewTextBoxColumn colZip;
		private System.Windows.Forms.DataGridViewTextBoxColumn colEmail;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPhone;
		private System.Windows.Forms.DataGridViewTextBoxColumn colArrival;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDeparture;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRooms;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRoomList;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colConfirmationNumber;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTakenBy;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPaid;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDue;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGroupName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCreated;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGuestNotes;
		private System.Windows.Forms.DataGridViewTextBoxColumn colNightRooms;
		private System.Windows.Forms.DataGridViewTextBoxColumn colArrivalTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDepartureTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGuest;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAdults;
		private System.Windows.Forms.DataGridViewTextBoxColumn colChilds;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCharges;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTax;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTotalCharges;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSource;
		private System.Windows.Forms.DataGridViewTextBoxColumn colReason;
	}
}
