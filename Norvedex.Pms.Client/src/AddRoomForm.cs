/*
 * Lets a user pick a rate type, a rate adjustment and room nights on a grid of rooms by dates,
 * then turns the booked rows into a new invoice or into changes to an existing one. Each
 * constructor settles StartDate, Lenght and the checked rooms from a date range, from lodging
 * containers or from an invoice. It then builds a CheckAvailability that loads rooms, rate types,
 * packages and nightly rates. ShowDialog calls PrepareInfo to build one RoomRowInfo per available
 * room before the dialog opens, and PrepareInfo runs again whenever the rate type changes, with
 * the control handlers detached during that rebuild. btnBook_Click checks capacity, changed nights
 * and minimum stays before it writes the invoice that BookedInvoice returns.
 */
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.BookingGrid;
using Norvedex.Pms.UI.Win;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	internal class AddRoomForm : PmsForm
	{
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed layout: the rate group on top, the room grid in the middle, and the
		/// totals label with Book and Cancel at the bottom. "No rate adjustment" starts checked and
		/// the three value boxes start disabled. Only Book, Cancel and FormClosing are wired here;
		/// the other control events are attached by AddControlHandlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbRates = new Norvedex.Common.UI.Win.XComboBox();
			this.groupBoxRates = new Norvedex.Common.UI.Win.XGroupBox();
			this.lblRate = new Norvedex.Common.UI.Win.XLabel();
			this.rbAdjOverride = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjNone = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjFlatRate = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjPercent = new Norvedex.Common.UI.Win.XRadioButton();
			this.rbAdjAmount = new Norvedex.Common.UI.Win.XRadioButton();
			this.txtAdjFlatRate = new Norvedex.Common.UI.Win.XTextBox();
			this.txtAdjAmount = new Norvedex.Common.UI.Win.XTextBox();
			this.txtAdjPercent = new Norvedex.Common.UI.Win.XTextBox();
			this.chkPackages = new Norvedex.Common.UI.Win.XCheckBox();
			this.lblAmount = new Norvedex.Common.UI.Win.XLabel();
			this.chkShowRooms = new Norvedex.Common.UI.Win.XCheckBox();
			this.btnBook = new Norvedex.Common.UI.Win.XButton();
			this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.xPanel1 = new Norvedex.Common.UI.Win.XPanel();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.xGroupBox1 = new Norvedex.Common.UI.Win.XGroupBox();
			this.xTableLayoutPanel2 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.panelsGrid1 = new Norvedex.Pms.Client.BookingGrid.PanelsGrid();
			this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.groupBoxRates.SuspendLayout();
			this.xTableLayoutPanel1.SuspendLayout();
			this.xPanel1.SuspendLayout();
			this.xGroupBox1.SuspendLayout();
			this.xTableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// cbRates
			this.cbRates.FormattingEnabled = true;
			this.cbRates.Location = new System.Drawing.Point(82, 17);
			this.cbRates.Name = "cbRates";
			this.cbRates.Size = new System.Drawing.Size(156, 21);
			this.cbRates.TabIndex = 0;
			this.ruleValidationProvider.SetValidateRules(this.cbRates, true);
			// groupBoxRates
			this.groupBoxRates.AutosizeWidth = true;
			this.xTableLayoutPanel1.SetColumnSpan(this.groupBoxRates, 3);
			this.groupBoxRates.Controls.Add(this.lblRate);
			this.groupBoxRates.Controls.Add(this.rbAdjOverride);
			this.groupBoxRates.Controls.Add(this.rbAdjNone);
			this.groupBoxRates.Controls.Add(this.rbAdjFlatRate);
			this.groupBoxRates.Controls.Add(this.rbAdjPercent);
			this.groupBoxRates.Controls.Add(this.rbAdjAmount);
			this.groupBoxRates.Controls.Add(this.txtAdjFlatRate);
			this.groupBoxRates.Controls.Add(this.txtAdjAmount);
			this.groupBoxRates.Controls.Add(this.txtAdjPercent);
			this.groupBoxRates.Controls.Add(this.cbRates);
			this.groupBoxRates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxRates.Location = new System.Drawing.Point(5, 5);
			this.groupBoxRates.Margin = new System.Windows.Forms.Padding(5);
			this.groupBoxRates.Name = "groupBoxRates";
			this.groupBoxRates.Size = new System.Drawing.Size(728, 97);
			this.groupBoxRates.TabIndex = 1;
			this.groupBoxRates.TabStop = false;
			this.groupBoxRates.Text = "1. Select rate and rate adjustments";
			// lblRate
			this.lblRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblRate.AutoSize = true;
			this.lblRate.Location = new System.Drawing.Point(8, 20);
			this.lblRate.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
			this.lblRate.Name = "lblRate";
			this.lblRate.Size = new System.Drawing.Size(60, 13);
			this.lblRate.TabIndex = 16;
			this.lblRate.Text = "Rate Type:";
			this.lblRate.UseMnemonic = false;
			this.lblRate.UseTransparentPainting = false;
			// rbAdjOverride
			this.rbAdjOverride.AutoSize = true;
			this.rbAdjOverride.Location = new System.Drawing.Point(11, 74);
			this.rbAdjOverride.Name = "rbAdjOverride";
			this.rbAdjOverride.Size = new System.Drawing.Size(361, 17);
			this.rbAdjOverride.TabIndex = 12;
			this.rbAdjOverride.Text = "Manual override - right click in any room night below to override the rate";
			this.toolTip.SetToolTip(this.rbAdjOverride, "Right click on a room night to edit the price");
			this.rbAdjOverride.UseVisualStyleBackColor = true;
			// rbAdjNone
			this.rbAdjNone.AutoSize = true;
			this.rbAdjNone.Checked = true;
			this.rbAdjNone.Location = new System.Drawing.Point(11, 48);
			this.rbAdjNone.Name = "rbAdjNone";
			this.rbAdjNone.Size = new System.Drawing.Size(114, 17);
			this.rbAdjNone.TabIndex = 8;
			this.rbAdjNone.TabStop = true;
			this.rbAdjNone.Text = "No rate adjustment";
			this.rbAdjNone.UseVisualStyleBackColor = true;
			// rbAdjFlatRate
			this.rbAdjFlatRate.AutoSize = true;
			this.rbAdjFlatRate.Location = new System.Drawing.Point(531, 48);
			this.rbAdjFlatRate.Name = "rbAdjFlatRate";
			this.rbAdjFlatRate.Size = new System.Drawing.Size(107, 17);
			this.rbAdjFlatRate.TabIndex = 11;
			this.rbAdjFlatRate.Text = "Flat rate per night";
			this.rbAdjFlatRate.UseVisualStyleBackColor = true;
			// rbAdjPercent
			this.rbAdjPercent.AutoSize = true;
			this.rbAdjPercent.Location = new System.Drawing.Point(151, 48);
			this.rbAdjPercent.Name = "rbAdjPercent";
			this.rbAdjPercent.Size = new System.Drawing.Size(100, 17);
			this.rbAdjPercent.TabIndex = 9;
			this.rbAdjPercent.Text = "Adjust rate by %";
			this.rbAdjPercent.UseVisualStyleBackColor = true;
			// rbAdjAmount
			this.rbAdjAmount.AutoSize = true;
			this.rbAdjAmount.Location = new System.Drawing.Point(341, 48);
			this.rbAdjAmount.Name = "rbAdjAmount";
			this.rbAdjAmount.Size = new System.Drawing.Size(98, 17);
			this.rbAdjAmount.TabIndex = 10;
			this.rbAdjAmount.Text = "Adjust rate by $";
			this.rbAdjAmount.UseVisualStyleBackColor = true;
			// txtAdjFlatRate
			this.txtAdjFlatRate.Enabled = false;
			this.txtAdjFlatRate.Location = new System.Drawing.Point(644, 47);
			this.txtAdjFlatRate.Name = "txtAdjFlatRate";
			this.txtAdjFlatRate.Size = new System.Drawing.Size(44, 20);
			this.txtAdjFlatRate.TabIndex = 13;
			this.ruleValidationProvider.SetValidateRules(this.txtAdjFlatRate, true);
			// txtAdjAmount
			this.txtAdjAmount.Enabled = false;
			this.txtAdjAmount.Location = new System.Drawing.Point(445, 47);
			this.txtAdjAmount.Name = "txtAdjAmount";
			this.txtAdjAmount.Size = new System.Drawing.Size(44, 20);
			this.txtAdjAmount.TabIndex = 14;
			this.ruleValidationProvider.SetValidateRules(this.txtAdjAmount, true);
			// txtAdjPercent
			this.txtAdjPercent.Enabled = false;
			this.txtAdjPercent.Location = new System.Drawing.Point(257, 47);
			this.txtAdjPercent.Name = "txtAdjPercent";
			this.txtAdjPercent.Size = new System.Drawing.Size(44, 20);
			this.txtAdjPercent.TabIndex = 15;
			this.ruleValidationProvider.SetValidateRules(this.txtAdjPercent, true);
			// chkPackages
			this.chkPackages.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkPackages.AutoSize = true;
			this.chkPackages.Location = new System.Drawing.Point(5, 5);
			this.chkPackages.Margin = new System.Windows.Forms.Padding(5);
			this.chkPackages.Name = "chkPackages";
			this.chkPackages.Size = new System.Drawing.Size(104, 17);
			this.chkPackages.TabIndex = 2;
			this.chkPackages.Text = "Show Packages";
			this.chkPackages.UseVisualStyleBackColor = true;
			// lblAmount
			this.lblAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAmount.AutoSize = true;
			this.lblAmount.Location = new System.Drawing.Point(10, 540);
			this.lblAmount.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(70, 13);
			this.lblAmount.TabIndex = 3;
			this.lblAmount.Text = "Total Amount";
			this.lblAmount.UseMnemonic = false;
			this.lblAmount.UseTransparentPainting = false;
			// chkShowRooms
			this.chkShowRooms.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.chkShowRooms.AutoSize = true;
			this.chkShowRooms.Location = new System.Drawing.Point(119, 5);
			this.chkShowRooms.Margin = new System.Windows.Forms.Padding(5);
			this.chkShowRooms.Name = "chkShowRooms";
			this.chkShowRooms.Size = new System.Drawing.Size(149, 17);
			this.chkShowRooms.TabIndex = 4;
			this.chkShowRooms.Text = "Show All Available Rooms";
			this.chkShowRooms.UseVisualStyleBackColor = true;
			// btnBook
			this.btnBook.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnBook.Location = new System.Drawing.Point(3, 3);
			this.btnBook.Name = "btnBook";
			this.btnBook.Size = new System.Drawing.Size(75, 23);
			this.btnBook.TabIndex = 5;
			this.btnBook.Text = "Book";
			this.btnBook.UseVisualStyleBackColor = true;
			this.btnBook.Click += new System.EventHandler(this.btnBook_Click);
			// xTableLayoutPanel1
			this.xTableLayoutPanel1.ColumnCount = 3;
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel1.Controls.Add(this.groupBoxRates, 0, 0);
			this.xTableLayoutPanel1.Controls.Add(this.lblAmount, 0, 3);
			this.xTableLayoutPanel1.Controls.Add(this.xPanel1, 2, 3);
			this.xTableLayoutPanel1.Controls.Add(this.xGroupBox1, 0, 2);
			this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xTableLayoutPanel1.Location = new System.Drawing.Point(9, 9);
			this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
			this.xTableLayoutPanel1.RowCount = 4;
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel1.Size = new System.Drawing.Size(738, 565);
			this.xTableLayoutPanel1.TabIndex = 6;
			// xPanel1
			this.xPanel1.Controls.Add(this.btnCancel);
			this.xPanel1.Controls.Add(this.btnBook);
			this.xPanel1.Location = new System.Drawing.Point(571, 532);
			this.xPanel1.Name = "xPanel1";
			this.xPanel1.Size = new System.Drawing.Size(164, 30);
			this.xPanel1.TabIndex = 6;
			// btnCancel
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(84, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// xGroupBox1
			this.xGroupBox1.AutosizeWidth = true;
			this.xTableLayoutPanel1.SetColumnSpan(this.xGroupBox1, 3);
			this.xGroupBox1.Controls.Add(this.xTableLayoutPanel2);
			this.xGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xGroupBox1.Location = new System.Drawing.Point(3, 110);
			this.xGroupBox1.Name = "xGroupBox1";
			this.xGroupBox1.Size = new System.Drawing.Size(732, 416);
			this.xGroupBox1.TabIndex = 8;
			this.xGroupBox1.TabStop = false;
			this.xGroupBox1.Text = "2. Select rooms";
			// xTableLayoutPanel2
			this.xTableLayoutPanel2.ColumnCount = 2;
			this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.xTableLayoutPanel2.Controls.Add(this.chkPackages, 0, 0);
			this.xTableLayoutPanel2.Controls.Add(this.chkShowRooms, 1, 0);
			this.xTableLayoutPanel2.Controls.Add(this.panelsGrid1, 0, 1);
			this.xTableLayoutPanel2.Controls.Add(this.xLabel1, 0, 2);
			this.xTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xTableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
			this.xTableLayoutPanel2.Name = "xTableLayoutPanel2";
			this.xTableLayoutPanel2.RowCount = 3;
			this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel2.Size = new System.Drawing.Size(726, 397);
			this.xTableLayoutPanel2.TabIndex = 0;
			// panelsGrid1
			this.panelsGrid1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelsGrid1.CellHeight = 35;
			this.panelsGrid1.CellWidth = 90;
			this.xTableLayoutPanel2.SetColumnSpan(this.panelsGrid1, 2);
			this.panelsGrid1.Days = 0;
			this.panelsGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelsGrid1.EnableEditMode = false;
			this.panelsGrid1.Location = new System.Drawing.Point(5, 32);
			this.panelsGrid1.Margin = new System.Windows.Forms.Padding(5);
			this.panelsGrid1.Name = "panelsGrid1";
			this.panelsGrid1.ShowPackages = false;
			this.panelsGrid1.Size = new System.Drawing.Size(716, 341);
			this.panelsGrid1.TabIndex = 0;
			// xLabel1
			this.xLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.xLabel1.AutoSize = true;
			this.xTableLayoutPanel2.SetColumnSpan(this.xLabel1, 2);
			this.xLabel1.Location = new System.Drawing.Point(5, 379);
			this.xLabel1.Margin = new System.Windows.Forms.Padding(5, 1, 5, 5);
			this.xLabel1.Name = "xLabel1";
			this.xLabel1.Size = new System.Drawing.Size(623, 13);
			this.xLabel1.TabIndex = 7;
			this.xLabel1.Text = "Note: Assigning guest names in this step is optional. If the same guest name applies to all rooms, you can enter this in the next step.";
			this.xLabel1.UseMnemonic = false;
			this.xLabel1.UseTransparentPainting = false;
			// AddRoomForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(756, 583);
			this.Controls.Add(this.xTableLayoutPanel1);
			this.MinimumSize = new System.Drawing.Size(764, 556);
			this.Name = "AddRoomForm";
			this.Padding = new System.Windows.Forms.Padding(9);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Manage Room Assignment";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewAddRoom_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.groupBoxRates.ResumeLayout(false);
			this.groupBoxRates.PerformLayout();
			this.xTableLayoutPanel1.ResumeLayout(false);
			this.xTableLayoutPanel1.PerformLayout();
			this.xPanel1.ResumeLayout(false);
			this.xGroupBox1.ResumeLayout(false);
			this.xTableLayoutPanel2.ResumeLayout(false);
			this.xTableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
		}

		private Norvedex.Pms.Client.BookingGrid.PanelsGrid panelsGrid1;
		private Norvedex.Common.UI.Win.XComboBox cbRates;
		private Norvedex.Common.UI.Win.XGroupBox groupBoxRates;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjOverride;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjNone;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjFlatRate;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjPercent;
		private Norvedex.Common.UI.Win.XRadioButton rbAdjAmount;
		private Norvedex.Common.UI.Win.XTextBox txtAdjFlatRate;
		private Norvedex.Common.UI.Win.XTextBox txtAdjAmount;
		private Norvedex.Common.UI.Win.XTextBox txtAdjPercent;
		private Norvedex.Common.UI.Win.XCheckBox chkPackages;
		private Norvedex.Common.UI.Win.XLabel lblAmount;
		private Norvedex.Common.UI.Win.XCheckBox chkShowRooms;
		private Norvedex.Common.UI.Win.XButton btnBook;
		private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
		private Norvedex.Common.UI.Win.XPanel xPanel1;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XLabel lblRate;
		private Norvedex.Common.UI.Win.XLabel xLabel1;
		private Norvedex.Common.UI.Win.XGroupBox xGroupBox1;
		private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel2;

		#endregion

		/// <summary>
		/// The guest contact list is static and shared by every instance; it is initialised once
		/// for the type and emptied again in NewAddRoom_FormClosing.
		/// </summary>
		static AddRoomForm()
		{
			ContactCellInfo.InitContactList();
		}

		/// <summary>
		/// Every public constructor chains here, so every form gets grid cell sizes from client
		/// settings, with 85 and 35 as the defaults passed to Ensure, replacing the designer's 90
		/// by 35, and its saved window layout restored.
		/// </summary>
		protected AddRoomForm()
			: base()
		{
			InitializeComponent();
			this.panelsGrid1.CellWidth = MetaAttribute.Ensure(Session.State.Token, MetaCategory.ClientSettings, "AddRoomCellWidth", 85).NumberValueInt;
			this.panelsGrid1.CellHeight = MetaAttribute.Ensure(Session.State.Token, MetaCategory.ClientSettings, "AddRoomCellHeight", 35).NumberValueInt;
			LoadFormPositions("AddRoomScreen", Session.UserSettings);
		}

		/// <summary>
		/// Starts a new booking of days nights from startDate with no room preselected:
		/// availability covers every room, no line items are passed to the availability search, and
		/// all rooms are listed.
		/// </summary>
		public AddRoomForm(DateTime startDate, int days)
			: this()
		{
			this.StartDate = startDate;
			this.Lenght = days;

			this.Availability = new CheckAvailability(StartDate, Lenght);
			this._lineItemGenerator = new LineItemGenerator(Availability.Cache);

			this.cbRates.DisplayMember = "Name";
			this.cbRates.ValueMember = "ID";
			this.cbRates.DataSource = this.Availability.RateTypeCollection;

			this.Availability.GatherRoomNightInfo(null);
			chkShowRooms.Checked = true;
			ShowAllRooms = true;

			SetHeaderWidth();
		}

		/// <summary>
		/// Sizes the room header column as the measured width of as many "M" characters as the
		/// longest room name has, then trims 1% per character; a 10-character name measured at 100
		/// pixels gives 100 - 10 = 90.
		/// </summary>
		private void SetHeaderWidth()
		{
			// Set the Room Header Column Width
			// The width depends on the largest room name entered
			string text = "";
			for (int i = 0; i < Availability.MaxRoomNameLenght; i++)
			{
				text += "M";
			}
			this.HeaderWidth = TextRenderer.MeasureText(text, this.Font).Width;
			this.HeaderWidth -= (int)(this.HeaderWidth * .01 * Availability.MaxRoomNameLenght);
		}

		/// <summary>
		/// ReviewCheckDates must run first because it sets StartDate, Lenght and _checkedRooms,
		/// which the CheckAvailability constructor reads; rate types are then queried for the
		/// checked rooms only.
		/// </summary>
		public AddRoomForm(List<ContainerLite> containers) : this()
		{
			this.ReviewCheckDates(containers);
			Availability = new CheckAvailability(StartDate, Lenght, _checkedRooms);
			this._lineItemGenerator = new LineItemGenerator(Availability.Cache);

			this.cbRates.DisplayMember = "Name";
			this.cbRates.ValueMember = "ID";
			this.cbRates.DataSource = this.Availability.RateTypeCollection;

			this.Availability.GatherRoomNightInfo(null);

			SetHeaderWidth();
			
			// ReviewCheckDates leaves _rateTypeID null when the containers disagree on rate type,
			// so the combo box then keeps its default selection.
			if (_rateTypeID != null)
			{
				// Select an inputed rate type
				var rateType = this.Availability.RateTypeCollection.GetByID(_rateTypeID.Value);
				this.cbRates.SelectedItem = rateType;
			}
			
			// Open form as Edit Form, that is not a Booking Form
			var header = (_checkedRooms.Count == 1) ? ("room " + this.Availability.RoomIdToEntity[_checkedRooms[0]].Name) : (_checkedRooms.Count.ToString() + " rooms ");
			// The caption names the room when exactly one is checked and gives the count
			// otherwise; Lenght 3 ends the text with "3 nights" and Lenght 1 with "1 night".
			this.Text = string.Format("Reserve {0}, arrival {1}, departure {2}, {3} night{4}", header, StartDate.ToShortDateString(), StartDate.AddDays(Lenght).ToShortDateString(), Lenght, Lenght > 1 ? "s" : "");
		}

		// From Reservations
		public AddRoomForm(Invoice invoice) : this()
		{
			// A non-null _invoice marks the form as editing: SetRoomRates, BookingAmountChanged
			// and btnBook_Click each branch on it.
			_invoice = invoice;

			// Let's Look for Contacts separetaly
			if (invoice.PrimaryContactID != null)
			{
				// The primary contact joins the shared contact list together with every guest
				// assigned to the invoice's containers, so SetRoomRates can find them by ID.
				ContactCellInfo.ContactList.Add(new ContactCellInfo.Guest() { FullName = invoice.PrimaryContact.FullNameFirstFirst, ID = invoice.PrimaryContactID.Value });
			}

			List<ContainerLite> lodgingContainers = new List<ContainerLite>();

			// IDs of every room line item on the invoice; GatherRoomNightInfo hands them to the
			// availability search as ignored line items.
			var liIds = new List<double>();
			foreach (Container container in invoice.Containers)
			{
				foreach (LineItem li in container.LineItems)
				{
					if (li.Type == LineItem.LineItemType.Room)
					{
						liIds.Add(li.ID);
					}
				}

				// Only lodging containers and lodging packages become ContainerLite copies; these
				// copies define the date range, the checked rooms and the rate settings.
				if (container.Type == Norvedex.Pms.Business.Container.ContainerType.Lodging || container.IsLodgingPackage)
				{
					var lite = new ContainerLite(container);
					lite.CleanUpExtras();
					lodgingContainers.Add(lite);
				}

				var ids = container.GetAllAssignedGuestIds();
				foreach (var id in ids)
				{
					var guest = new ContactCellInfo.Guest { ID = id };
					
				if (!ContactCellInfo.ContactList.Contains(guest))
				{
						guest.FullName = User.Get(id).FullNameFirstFirst;
						ContactCellInfo.ContactList.Add(guest);
					}
				}
			}

			// Get ReviewCheckDate, so RoomIdToEntity gets populated with only the proper rooms
			if (lodgingContainers.Count > 0)
			{
				ReviewCheckDates(lodgingContainers);
			}
			else
			{
				// With no lodging container the range comes from the invoice itself: check-in on
				// day 1 and check-out on day 4 give 3 nights. Since no room is checked, all rooms
				// are shown.
				ShowAllRooms = true;
				chkShowRooms.Checked = true;
				this.StartDate = this._invoice.CheckInDate.Value;
				this.Lenght = (this._invoice.CheckOutDate.Value - this._invoice.CheckInDate.Value).Days;
			}
			// Net rateEnabled
			if (_invoice.BookedOn == ReservationBookedOn.EvdaRiaNetRate)
			{
				// For this booking source the grid is disabled unless exactly one lodging
				// container exists. With one, the adjustment is forced to Override and
				// _netRateAmounts records that container's booked amount for each line item date.
				// SetRoomRates later uses those amounts as the nightly amounts of every room.
				if (lodgingContainers.Count != 1)
				{
					panelsGrid1.Enabled = false;
				}
				else
				{
					_netRateEnabled = true;
					_rateAdjustment = RateAdjustmentType.Override;
					_netRateAmounts = new Dictionary<DateTime, decimal>();
					foreach (LineItemLite li in lodgingContainers[0].LineItems)
					{
						_netRateAmounts[li.Date] = lodgingContainers[0].NightPrice(li.Date, li.ProductID.Value).Value.BookedAmount;
					}
				}
			}



			Availability = new CheckAvailability(StartDate, Lenght, _checkedRooms);
			this._lineItemGenerator = new LineItemGenerator(Availability.Cache);
			

			this.cbRates.DisplayMember = "Name";
			this.cbRates.ValueMember = "ID";
			this.cbRates.DataSource = this.Availability.RateTypeCollection;

			// Availability is gathered only after the range and the checked rooms are known,
			// because the CheckAvailability above was built from them.
			this.Availability.GatherRoomNightInfo(liIds);
			SetHeaderWidth();

			if (_rateTypeID != null)
			{
				// Select an input on Rate Type or Rate Adjustment Value
				var rateType = this.Availability.RateTypeCollection.GetByID(_rateTypeID.Value);
				if (rateType != null)
				{
					this.cbRates.SelectedItem = rateType;
				}
				else
				{
					// A rate type that is missing from the loaded list falls back to manual
					// override, so SetRoomRates shows the booked amounts.
					this._rateAdjustment = RateAdjustmentType.Override;
				}

			
			}

			// Update the form caption
			this.Text = string.Format("Room{0} for {1}, arrival {2}, departure {3}, {4} night{5}", Str.Pluralize(_checkedRooms.Count), invoice.PrimaryContact == null ? "current selection" : invoice.PrimaryContact.FullNameFirstFirst, invoice.CheckInDate.Value.ToShortDateString(), invoice.CheckOutDate.Value.ToShortDateString(), Lenght, Lenght > 1 ? "s" : "");
		}

		/// <summary>
		/// Merges the containers into one range and one set of rate settings. While no adjustment
		/// is set, each container's adjustment and value are taken; once one is set, a container
		/// with a different adjustment or value switches to Override and ends the comparison. A
		/// second distinct rate type likewise clears _rateTypeID and forces Override. StartDate is
		/// the earliest first lodging date and Lenght counts nights through the latest last lodging
		/// date, so a first night on day 10 and a last on day 12 give 3. Each room maps to its
		/// container, and a later container replaces an earlier one.
		/// </summary>
		public void ReviewCheckDates(List<ContainerLite> containers)
		{
			var start = DateTime.MaxValue;
			var end = DateTime.MinValue;

			bool sameAjust = true;
			bool sameRateType = true;

			foreach (ContainerLite container in containers)
			{
				if (sameAjust && _rateAdjustment == null)
				{
					_rateAdjustment = container.RateAdjustment;

					_rateAdjustmentValue = container.RateAdjustmentValue;
				}
				else if (sameAjust)
				{
					if (_rateAdjustment != container.RateAdjustment || _rateAdjustmentValue != container.RateAdjustmentValue)
					{
						_rateAdjustment = RateAdjustmentType.Override;
						sameAjust = false;
					}
				}

				if (sameRateType && _rateTypeID == null)
				{
					_rateTypeID = container.RateTypeID;
				}
				else if (sameRateType)
				{
					if (_rateTypeID != container.RateTypeID)
					{
						_rateTypeID = null;
						sameRateType = false;
						_rateAdjustment = RateAdjustmentType.Override;
					}
				}

				var contStart = container.GetFirstLodgingDate;
				var contEnd = container.GetLastLodgingDate;

				start = contStart < start ? contStart : start;
				end = contEnd > end ? contEnd : end;

				foreach (var roomId in container.RoomsID)
				{
					_containerPerRoom[roomId] = container;
				}

				this._checkedRooms.AddRange(container.RoomsID);
			}

			this.StartDate = start;
			this.Lenght = (end - start).Days +1;
		}

		public AddRoomForm(DateTime startDate, DateTime endDate)
			: this(startDate, (endDate - startDate).Days + 1)
		{
		}

		/// <summary>
		/// When true, every available room is listed; when false, PrepareInfo lists only checked
		/// rooms and SwitchRoomsView lists only rows booked at that moment.
		/// </summary>
		public bool ShowAllRooms { get; set; }

		// Returns False if there is no Room Available, or the rate type box names no rate type
		public bool PrepareInfo()
		{
			// Rebuilds every row from scratch, so it can run again after a rate type change; rows,
			// totals and the column header are reset first.
			_roomNights.Clear();
			_visibleRoomNights.Clear();

			RoomRowInfo firstCheckedRoomNight = null;

			TotalAmount = 0;
			TotalTaxes = 0;
			lblAmount.Text = "0";


			// Generate Cells - One Element per Night
			this._columnsHeader = new ColumnRowInfo(this.StartDate, this.Lenght, HeaderWidth);

			// Without a usable rate type nothing is built and the form keeps its current
			// DialogResult.
			var roomRate = this.GetRateType();
			if (roomRate == null)
			{
				return false;
			}

			// A null adjustment is treated as None for the new rows.
			RateAdjustmentType rateAdjustment = _rateAdjustment != null ? _rateAdjustment.GetValueOrDefault() : RateAdjustmentType.None;

			foreach (var pair in Availability.RoomIdToEntity)
			{
				// skip rooms that are not available
				if (Availability.Availability[roomRate.ID] != null && this.Availability.Availability[roomRate.ID].ContainsKey(pair.Key))
				{

					// Initializes the Red Line information, avalability and naming convention for each row
					// Sets Grid Cells 
					var room = new RoomRowInfo(pair.Key, this._columnsHeader, !this._netRateEnabled);
					room.SeasonCollection = Availability.SeasonCollection;
					room.BeginLongEdit();
					// With ShowRoomsCodeAndName set, the name reads "code - name", or just the
					// name when there is no code. Otherwise the code alone is used when
					// OccMapShowRoomsByCode is set and a code exists.
					if (Session.State.Server.ShowRoomsCodeAndName)
					{
						room.RoomName = string.IsNullOrEmpty(pair.Value.Code) ?
																pair.Value.Name :
																pair.Value.Code + " - " + pair.Value.Name;
					}
					else if (!string.IsNullOrEmpty(pair.Value.Code) && Session.State.Server.OccMapShowRoomsByCode)
					{
						room.RoomName = pair.Value.Code;
					}
					else
					{
						room.RoomName = pair.Value.Name;
					}

					room.CurrentRateType = roomRate;

					room.LineItemGenerator = this._lineItemGenerator;
					// The extra guest fee is taken from this rate and room's entry for the first
					// night only.
					room.ExtraGuestFee = Availability.Availability[roomRate.ID][pair.Key][StartDate].ExtraAdultFee;
					room.BookingAmountChanged += new RoomRowInfo.BookingDatesChanged(BookingAmountChanged);
					
					// Set Available Packages and unavailable Dates
					foreach (var pkg in Availability.PackagesByRoom[pair.Key])
					{
						// A package with no rate type restriction, or one that lists the selected
						// rate type, is offered on this room.
						if (pkg.RestrictToRateTypeIds == null || pkg.RestrictToRateTypeIds.Count == 0 || pkg.RestrictToRateTypeIds.Contains(roomRate.ID))
						{
							room.Packages.AvailablePackages.Add(new SummaryItem() { Package = pkg, Name = pkg.Name, Description = pkg.Description });
						}
					}

					// Set Other Room's info that was not being added
					room.MaximumCapacity = pair.Value.MaximumCapacity.Value;
					// A missing maximum means no limit (int.MaxValue); missing standard adults
					// means 1.
					room.Adults.Maximum = pair.Value.MaximumAdults ?? int.MaxValue;
					room.Adults.Minimum = 0;
					room.Adults.Standard = pair.Value.StandardAdults ?? 1;
					room.Children.Maximum = pair.Value.MaximumChildren ?? int.MaxValue;
					room.Children.Standard = pair.Value.MaximumChildren ?? int.MaxValue;

					SetRoomRates(roomRate, pair, room);

					bool available = true;

					// Net rate - Checks for availability and set (or not) ExtraAdjusted method
					if (this._netRateEnabled)
					{
						// In this mode a row header click clears booked rows, and a room with any
						// unavailable night is left out of the sheet entirely.
						room.RowHeaderClick += new Action<RoomRowInfo>(room_RowHeaderClick);
						foreach (RoomNightCellInfo night in room.Nights)
						{
							if (!night.Available)
							{
								available = false;
								break;
							}
						}
					}

					if (available)
					{

						room.Visible = true;
						room.RateAdjustment = rateAdjustment;
						if (_rateAdjustmentValue.HasValue)
						{
							room.AdjustedValue = _rateAdjustmentValue.Value;
						}

						// Syncs the radio buttons and value box to _rateAdjustment for each kept
						// room. It always runs while the radio handlers are detached, so it never
						// fires rbAdjNone_CheckedChanged, which would clear the value boxes.
						ChangeRateInitialRateAdjustment();

						// Add the room to the sheet
						_roomNights.Add(room);

						// Checked rooms stay visible even when ShowAllRooms is false.
						if (ShowAllRooms || _checkedRooms.Contains(pair.Key))
						{
							_visibleRoomNights.Add(room);
						}

						room.ApplyLongEdit();

						// Fist Room to be Checked
						if (firstCheckedRoomNight == null && room.RoomBooked)
						{
							firstCheckedRoomNight = room;
						}

					}
				}
			}

			// With no available room the user is told, DialogResult becomes Cancel, and ShowDialog
			// returns without opening the form.
			if (_roomNights.Count == 0)
			{
				MessageBox.Show("There are no rooms available for the selected days. ", "Room Availability",
												MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				this.DialogResult = DialogResult.Cancel;
				return false;
			}


			// Totals are computed from the new visible rows before the grid is drawn.
			BookingAmountChanged();
			// Create the panel
			panelsGrid1.CreatePanel(_columnsHeader, _visibleRoomNights);
			panelsGrid1.ShowGrid();


			if (chkPackages.Checked)
			{
				panelsGrid1.ShowPackages = true;
			}

			panelsGrid1.ScrollToRoom(firstCheckedRoomNight);

			if (_rateAdjustment == RateAdjustmentType.Override)
			{
				panelsGrid1.EnableEditMode = true;
			}

			// Marks the old-rates question as settled, so SetRoomRates can ask it only during the
			// first build; later rebuilds reuse the answer kept in _includeOldRates.
			_askedtoIncludeRates = true;
			return true;
		}

		/// <summary>
		/// Hooked only in net-rate mode. A header click clears every booked row, whichever row was
		/// clicked, and redraws each cleared row.
		/// </summary>
		void room_RowHeaderClick(RoomRowInfo obj)
		{
			foreach (var room in _roomNights)
			{
				if (room.RoomBooked)
				{
					// Clean Rooms After Check Remove
					room.CleanRow();
					panelsGrid1.UpdateRow(room.RowIndex);
				}
			}
		}

		/// <summary>
		/// Fills occupancy, guest and per-night availability and amounts for one row. It works in
		/// one of three ways: net-rate mode, an unchecked room, or a checked room with its
		/// container.
		/// </summary>
		private void SetRoomRates(RateType rate, KeyValuePair<double, Business.Room> pair, RoomRowInfo room)
		{

			if (_netRateEnabled)
			{
				// Only checked rooms should have their current container displayed

				// net rate does not read from container, but there should only be one container to read from
				var container = _containerPerRoom[_checkedRooms[0]];

				// A negative count falls back to the room's standard, so an explicit zero is kept.
				room.Adults.Number = container.GuestInfo.AdultCount < 0 ? (pair.Value.StandardAdults ?? 0) : container.GuestInfo.AdultCount;
				room.Children.Number = container.GuestInfo.ChildCount < 0 ? (pair.Value.StandardChildren ?? 0) : container.GuestInfo.ChildCount;

				if (container.GuestInfo.Adults != null && container.GuestInfo.Adults.Count > 0)
				{
					var contact = ContactCellInfo.ContactList.Find(x => x.ID == container.GuestInfo.Adults[0]);
					if (contact != null)
					{
						room.Contact.SelectedGuest = contact;
					}
				}

				foreach (RoomNightCellInfo cell in room.Nights)
				{
					cell.Available = Availability.Availability[rate.ID][pair.Key][StartDate.AddDays(cell.ColumnIndex)].IsAvailable;

					cell.Amount = cell.BaseRate = _netRateAmounts[StartDate.AddDays(cell.ColumnIndex)];

					if (_checkedRooms[0] == pair.Key)
						cell.Booked = true;
				}

				return;
			}
			else
			{

				// Rooms that are not checked get the standard occupancy and the current rates
				if (!this._checkedRooms.Contains(pair.Key))
				{
					// Unchecked rooms get standard occupancy, and both base rate and amount are
					// the current rate.
					room.Adults.Number = pair.Value.StandardAdults ?? 0;
					room.Children.Number = pair.Value.StandardChildren ?? 0;

					foreach (RoomNightCellInfo cell in room.Nights)
					{
						cell.Available = Availability.Availability[rate.ID][pair.Key][StartDate.AddDays(cell.ColumnIndex)].IsAvailable;
						cell.Amount = cell.BaseRate = Availability.Availability[rate.ID][pair.Key][StartDate.AddDays(cell.ColumnIndex)].Rate;
					}
					return;
				}

				var container = _containerPerRoom[pair.Key];

				// Without an invoice a zero adult count also falls back to the standard, while an
				// edit keeps an explicit zero; children fall back on zero in both cases.
				if (_invoice == null)
				{
					room.Adults.Number = container.GuestInfo.AdultCount <= 0 ? (pair.Value.StandardAdults ?? 0) : container.GuestInfo.AdultCount;
				}
				else
				{
					room.Adults.Number = container.GuestInfo.AdultCount < 0 ? (pair.Value.StandardAdults ?? 0) : container.GuestInfo.AdultCount;
				}

				room.Children.Number = container.GuestInfo.ChildCount <= 0 ? (pair.Value.StandardChildren ?? 0) : container.GuestInfo.ChildCount;

				room.ContainerID = container.ID;

				if (container.GuestInfo.Adults != null && container.GuestInfo.Adults.Count > 0)
				{
					var contact = ContactCellInfo.ContactList.Find(x => x.ID == container.GuestInfo.Adults[0]);
					if (contact != null)
					{
						room.Contact.SelectedGuest = contact;
					}
				}

				foreach (RoomNightCellInfo cell in room.Nights)
				{
					cell.Available = Availability.Availability[rate.ID][pair.Key][StartDate.AddDays(cell.ColumnIndex)].IsAvailable;
					cell.BaseRate = Availability.Availability[rate.ID][pair.Key][StartDate.AddDays(cell.ColumnIndex)].Rate;
					// We have to find a valid rate on each container, at the current date
					var bookedNight = container.NightPrice(StartDate.AddDays(cell.ColumnIndex), pair.Key);
					
					// A night counts as booked when the container has a price for it. When
					// editing, if the booked base rate differs from today's rate and the
					// adjustment is not Override, the user is asked once whether to keep the old
					// rates. A yes replaces BaseRate with the booked one.
					if (bookedNight.HasValue)
					{
						cell.Booked = true;
						if (_invoice != null && bookedNight.Value.BaseRate.HasValue && bookedNight.Value.BaseRate != cell.BaseRate && _rateAdjustment != RateAdjustmentType.Override)
						{
							// Give the user a chance to use their current rates in the booking
							if (!this._askedtoIncludeRates)
							{
								var dr = MessageBox.Show(Messages.UseOldRates, "Edit Reservation", MessageBoxButtons.YesNo);

								this._includeOldRates = dr == DialogResult.Yes;
								this._askedtoIncludeRates = true;
							}

							if (_includeOldRates)
							{
								cell.BaseRate = bookedNight.Value.BaseRate.Value;
							}
						}
					}

					// Under Override the booked amount is shown unchanged; otherwise the amount
					// starts at the base rate.
					if (_rateAdjustment == RateAdjustmentType.Override && bookedNight.HasValue)
					{
						cell.Amount = bookedNight.Value.BookedAmount;
					}
					else
					{
						cell.Amount = cell.BaseRate;
					}
					

				}

				// A lodging package container preselects its package on the row.
				if (container.IsLodgingPackage && container.PackageId != null)
				{
					room.Packages.SelectedItem = room.Packages[container.PackageId.Value];
				}

			}

		}

		/// <summary>
		/// Mirrors _rateAdjustment onto the radio buttons and enables and fills the matching value
		/// box, where a null value shows as 0. None and null leave the controls as they are.
		/// </summary>
		private void ChangeRateInitialRateAdjustment()
		{
			switch(this._rateAdjustment)
			{
            case RateAdjustmentType.PercentDiscount:
					rbAdjPercent.Checked = true;
					txtAdjPercent.Enabled = true;
					txtAdjPercent.Text = (_rateAdjustmentValue ?? 0).ToString();
					break;
                case RateAdjustmentType.FlatRatePerNight:
					rbAdjFlatRate.Checked = true;
					txtAdjFlatRate.Enabled = true;
					txtAdjFlatRate.Text = (_rateAdjustmentValue ?? 0).ToString();
					break;
            case RateAdjustmentType.FixedDiscount:
					rbAdjAmount.Checked = true;
					txtAdjAmount.Enabled = true;
					txtAdjAmount.Text = (_rateAdjustmentValue ?? 0).ToString();
					break;
			case RateAdjustmentType.Override:
					rbAdjOverride.Checked = true;
					break;
			default:break;
		}
		}

		/// <summary>
		/// Rebuilds the visible list from the current row state: with ShowAllRooms off, only rows
		/// booked right now remain, not the original _checkedRooms. The grid then scrolls to the
		/// first booked row.
		/// </summary>
		private void SwitchRoomsView()
		{
			this._visibleRoomNights.Clear();
			RoomRowInfo firstCheckedRoomNight = null;

			foreach (var row in _roomNights)
			{
				if (ShowAllRooms || row.RoomBooked)
				{
					this._visibleRoomNights.Add(row);
				}
				if (firstCheckedRoomNight == null && row.RoomBooked)
				{
					firstCheckedRoomNight = row;
				}
			}

			panelsGrid1.CreatePanel(_columnsHeader, _visibleRoomNights);
			panelsGrid1.ShowGrid();
			panelsGrid1.ScrollToRoom(firstCheckedRoomNight);
		}

		/// <summary>
		/// Each handler here has a matching removal in RemoveControlHandlers. Subtracting a new
		/// delegate with the same target and method removes the attached one, and removing one that
		/// is not attached does nothing. All five radios share one handler, and the three value
		/// boxes share another.
		/// </summary>
		private void AddControlHandlers()
		{
			cbRates.SelectedIndexChanged += new EventHandler(cbRates_SelectedIndexChanged);
			rbAdjPercent.CheckedChanged += new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjNone.CheckedChanged += new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjOverride.CheckedChanged += new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjFlatRate.CheckedChanged += new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjAmount.CheckedChanged += new EventHandler(rbAdjNone_CheckedChanged);
			txtAdjPercent.TextChanged += new EventHandler(txtAdjPercent_TextChanged);
			chkPackages.CheckedChanged += new EventHandler(chkPackages_CheckedChanged);
			chkShowRooms.CheckedChanged += new EventHandler(cbkShowRooms_CheckedChanged);
			txtAdjFlatRate.TextChanged += new EventHandler(txtAdjPercent_TextChanged);
			txtAdjAmount.TextChanged += new EventHandler(txtAdjPercent_TextChanged);
		}

		private void RemoveControlHandlers()
		{
			cbRates.SelectedIndexChanged -= new EventHandler(cbRates_SelectedIndexChanged);
			rbAdjPercent.CheckedChanged -= new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjNone.CheckedChanged -= new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjOverride.CheckedChanged -= new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjFlatRate.CheckedChanged -= new EventHandler(rbAdjNone_CheckedChanged);
			rbAdjAmount.CheckedChanged -= new EventHandler(rbAdjNone_CheckedChanged);
			txtAdjPercent.TextChanged -= new EventHandler(txtAdjPercent_TextChanged);
			chkPackages.CheckedChanged -= new EventHandler(chkPackages_CheckedChanged);
			chkShowRooms.CheckedChanged -= new EventHandler(cbkShowRooms_CheckedChanged);
			txtAdjFlatRate.TextChanged -= new EventHandler(txtAdjPercent_TextChanged);
			txtAdjAmount.TextChanged -= new EventHandler(txtAdjPercent_TextChanged);
		}

		/// <summary>
		/// Runs on each row's BookingAmountChanged and once per PrepareInfo, summing visible booked
		/// rows only, so a booked row hidden by SwitchRoomsView is not counted. Nights run from the
		/// earliest first to the latest last lodging date inclusive, so day 3 to day 5 gives 3;
		/// with no booked container the count is 0. A tax-exempt invoice shows the amount without
		/// tax.
		/// </summary>
		private void BookingAmountChanged()
		{
			this.TotalAmount = 0;
			this.TotalTaxes = 0;
			this.TotalAdults = 0;
			this.TotalChildren = 0;
			this.TotalRooms = 0;

			var startDate = DateTime.MaxValue;
			var endDate = DateTime.MinValue;

			foreach (RoomRowInfo row in _visibleRoomNights)
			{
				if (row.RoomBooked)
				{
					var container = row.BookedContainer;
					this.TotalAmount += container == null ? 0 : container.Amount;
					this.TotalTaxes += container == null ? 0 : container.Tax;
					this.TotalAdults += container == null ? 0 : container.GuestInfo.AdultCount;
					this.TotalChildren += container == null ? 0 : container.GuestInfo.ChildCount;
					this.TotalRooms += container == null ? 0 : 1;

					if (container != null)
					{
						if (container.GetFirstLodgingDate < startDate)
							startDate = container.GetFirstLodgingDate;

						if (container.GetLastLodgingDate > endDate)
							endDate = container.GetLastLodgingDate;
					}
				}
			}

			string header = "";
			if (this._invoice != null && this._invoice.IsTaxExempt)
			{
				header = "Total: " + this.TotalAmount.ToString("C2") + " (is Tax Exempt)";
			}
			else
			{
				header = "Total: " + (TotalAmount + TotalTaxes).ToString("C2") + " (" + TotalAmount.ToString("C2") + " + " + TotalTaxes.ToString("C2") + " taxes)";
			}

			header += "            " + "Adults: " + TotalAdults + ",  Children: " + TotalChildren + 
													",  Rooms: " + TotalRooms + ",  Nights: " +
													(startDate != DateTime.MaxValue && endDate != DateTime.MinValue ?
													((endDate - startDate).Days + 1).ToString() : "0");

			lblAmount.Text = header;
			

		}

		#region Control EventHandlers
		void cbRates_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Handlers stay detached during the rebuild, so the radio and text changes made here
			// and in PrepareInfo do not re-enter these handlers.
			RemoveControlHandlers();

			// A manual override does not carry over to another rate type; it is reset to no
			// adjustment, through the radio handler called here since handlers are detached.
			if (rbAdjOverride.Checked)
			{
				rbAdjNone.Checked = true;
				rbAdjNone_CheckedChanged(rbAdjNone, EventArgs.Empty);
			}
			

			// Save everything already updated
			foreach (RoomRowInfo room in _visibleRoomNights)
			{
				// Booked rows become checked rooms with their current container, and unbooked rows
				// drop out of both collections, so the rebuild keeps the user's picks. Only
				// visible rows are examined, so hidden rows keep their earlier state.
				if (room.RoomBooked)
				{
					if (!_containerPerRoom.ContainsKey(room.RoomID))
					{
						_checkedRooms.Add(room.RoomID);
					}
					_containerPerRoom[room.RoomID] = room.BookedContainer;
				}
				else
				{
					if (_containerPerRoom.ContainsKey(room.RoomID))
					{
						_containerPerRoom.Remove(room.RoomID);
						_checkedRooms.Remove(room.RoomID);
					}
				}
			}

			// The rebuild prices every room under the newly selected rate type.
			PrepareInfo();
			
			AddControlHandlers();
		}

		/// <summary>
		/// Every radio change raises this for both the radio turned off and the one turned on, and
		/// only the checked one is acted on. It pushes the adjustment to every row, enables only
		/// the matching value box, and allows grid editing only for Override, then empties the
		/// value boxes. When attached, emptying a box that held text raises
		/// txtAdjPercent_TextChanged, which resets the value to 0.
		/// </summary>
		private void rbAdjNone_CheckedChanged(object sender, EventArgs e)
		{
			var radio = (XRadioButton)sender;
			RateAdjustmentType adjustment = RateAdjustmentType.None;

			if (radio.Checked)
			{
				if (radio == rbAdjPercent)
				{
					adjustment = RateAdjustmentType.PercentDiscount;
				}
				else if (radio == rbAdjAmount)
				{
					adjustment = RateAdjustmentType.FixedDiscount;
				}
				else if (radio == rbAdjFlatRate)
				{
					adjustment = RateAdjustmentType.FlatRatePerNight;
				}
				else if (radio == rbAdjOverride)
				{
					adjustment = RateAdjustmentType.Override;
				}
				else
				{
					adjustment = RateAdjustmentType.None;
				}

				txtAdjPercent.Enabled = adjustment == RateAdjustmentType.PercentDiscount;
				txtAdjAmount.Enabled = adjustment == RateAdjustmentType.FixedDiscount;
				txtAdjFlatRate.Enabled = adjustment == RateAdjustmentType.FlatRatePerNight;
				panelsGrid1.EnableEditMode = adjustment == RateAdjustmentType.Override;

				foreach (RoomRowInfo room in _roomNights)
				{
					room.RateAdjustment = adjustment;
				}
				panelsGrid1.ShowGrid();

				_rateAdjustment = adjustment;
				txtAdjPercent.Text = null;
				txtAdjAmount.Text = null;
				txtAdjFlatRate.Text = null;
			}
		}

		/// <summary>
		/// Shared by the three value boxes. An empty box means 0; otherwise decimal.Parse uses the
		/// current culture. Text that does not parse shows a message and leaves
		/// _rateAdjustmentValue and the rows unchanged. Each row receives the same value, and its
		/// RateAdjustment decides how the value is applied.
		/// </summary>
		private void txtAdjPercent_TextChanged(object sender, EventArgs e)
		{
			decimal value = 0;
			string text = (sender as TextBox).Text;
			try
			{
				value = string.IsNullOrEmpty(text) ? 0 : decimal.Parse(text);
				_rateAdjustmentValue = value;

				foreach (RoomRowInfo room in _roomNights)
				{
					room.AdjustedValue = value;
				}
				panelsGrid1.ShowGrid();
			}
			catch (Exception)
			{
				MessageBox.Show("Incorrect value entered..");
			}
		}
		#endregion
		/// <summary>
		/// Because new hides Form.ShowDialog, only a call through an AddRoomForm reference builds
		/// the rows first. When PrepareInfo fails, the dialog is not shown and the current
		/// DialogResult is returned. ShowAllRooms is copied to the check box before handlers
		/// attach, so no view switch runs then.
		/// </summary>
		new public DialogResult ShowDialog(IWin32Window owner)
		{
			if (_netRateEnabled)
			{
				return ShowNetRateDialog(owner);
			}
			else
			{
				if (!PrepareInfo())
					return this.DialogResult;

				chkShowRooms.Checked = ShowAllRooms;

				AddControlHandlers();
				return base.ShowDialog(owner);
			}
		}

		/// <summary>
		/// The net-rate variant disables every rate control and the package check box and attaches
		/// only the show-rooms handler, so neither the rate type nor the adjustment can change.
		/// </summary>
		public DialogResult ShowNetRateDialog(IWin32Window owner)
		{

			if (!PrepareInfo())
				return this.DialogResult;

			chkShowRooms.Checked = ShowAllRooms;

			foreach (Control c in groupBoxRates.Controls)
			{
				c.Enabled = false;
			}
			chkPackages.Enabled = false;

			chkShowRooms.CheckedChanged += new EventHandler(cbkShowRooms_CheckedChanged);
			return base.ShowDialog(owner);
		}

		#region Rate Handlers


		ColumnRowInfo _columnsHeader;

		private int HeaderWidth;

		/// <summary>
		/// The booked amount per night date from the single lodging container; it is filled only in
		/// net-rate mode.
		/// </summary>
		Dictionary<DateTime, decimal> _netRateAmounts;

		/// <summary>
		/// Null until a constructor or ReviewCheckDates sets it; PrepareInfo treats null as None.
		/// </summary>
		RateAdjustmentType? _rateAdjustment;
		decimal? _rateAdjustmentValue;

		private bool _includeOldRates;
		/// <summary>
		/// Set once the old-rates question is answered or at the end of any successful PrepareInfo.
		/// </summary>
		private bool _askedtoIncludeRates;
		private bool _netRateEnabled;

		/// <summary>
		/// Room IDs the form opened with, updated at each rate type change from the rows then
		/// booked.
		/// </summary>
		List<double> _checkedRooms = new List<double>();
		Dictionary<double, ContainerLite> _containerPerRoom = new Dictionary<double, ContainerLite>();

		/// <summary>
		/// Every available room row; _visibleRoomNights is the subset shown in the grid, and it is
		/// the list that booking and totals read.
		/// </summary>
		List<RoomRowInfo> _roomNights = new List<RoomRowInfo>();
		List<RoomRowInfo> _visibleRoomNights = new List<RoomRowInfo>();

		Business.Invoice _invoice;

		double? _rateTypeID;


		private LineItemGenerator _lineItemGenerator;
		private DateTime StartDate;
		/// <summary>
		/// Number of nights, one grid column each.
		/// </summary>
		private int Lenght;
		
		// Availability
		private CheckAvailability Availability;

		/// <summary>
		/// Loads and holds the data for one date range: all rooms by ID, rate types, seasons,
		/// lodging packages per room, and nightly rates by rate type, room and date. The
		/// constructors load rooms and rate types; GatherRoomNightInfo must run afterwards to fill
		/// PackagesByRoom and Availability.
		/// </summary>
		private class CheckAvailability
		{
			private DateTime _startDate;
			private int _days;

			public Business.EntityCache Cache;
			public RateTypeCollection RateTypeCollection;
			/// <summary>
			/// Indexed as [rate type ID][room ID][night date].
			/// </summary>
			public WorkingDictionary<double, WorkingDictionary<double, WorkingDictionary<DateTime, RoomNightInfo>>> Availability;
			public SeasonCollection SeasonCollection;

			public Bag<double, Package> PackagesByRoom = new Bag<double, Package>();
			public Dictionary<double, Room> RoomIdToEntity = new Dictionary<double, Room>();

			private StateToken _token = Session.State.Token;

			public CheckAvailability(DateTime startdate, int lenght)
			{
				_startDate = startdate;
				_days = lenght;
				Cache = new EntityCache(_token);

				RoomCollection rooms = RoomCollection.Get(_token);
				foreach (Room room in rooms)
				{
					RoomIdToEntity[room.ID] = room;

					if (room.Name.Length > MaxRoomNameLenght)
						MaxRoomNameLenght = room.Name.Length;
				}
				RateTypeCollection = RateTypeCollection.Get(GetRateCriteria(_startDate, _days, null));
				SeasonCollection = SeasonCollection.Get(_token);
			}

			/// <summary>
			/// Loads every room so that RoomIdToEntity and MaxRoomNameLenght cover all of them, but
			/// collects ExtendedRateID only for the listed rooms. An empty list falls back to the
			/// unfiltered rate type query in GetRateCriteria.
			/// </summary>
			public CheckAvailability(DateTime startdate, int lenght, List<double> rooms)
			{
				_startDate = startdate;
				_days = lenght;
				Cache = new EntityCache(_token);

				List<double> roomIds = new List<double>();

				// Get "ALL ROOMS" just because of the Max Room Length
				RoomCollection allRooms = RoomCollection.Get(_token);
				foreach (Room room in allRooms)
				{
					RoomIdToEntity[room.ID] = room;

					if (room.Name.Length > MaxRoomNameLenght)
						MaxRoomNameLenght = room.Name.Length;

					// Only Proper ones added
					if (rooms.Contains(room.ID))
						roomIds.Add(room.ExtendedRateID);
				}

				RateTypeCollection = RateTypeCollection.Get(GetRateCriteria(_startDate, _days, roomIds));
				SeasonCollection = SeasonCollection.Get(_token);
			}

			public void GatherRoomNightInfo(List<double> lineItemsID)
			{

				// endDate is the last night: 3 days starting on day 10 give day 12.
				var endDate = _startDate.AddDays(_days - 1);
				var productTypeIds = ProductTypeCollection.GetListOfIds(_token);

				this.SetPackages();
				this.SetAvailability(endDate, productTypeIds, lineItemsID);

			}

			/// <summary>
			/// Maps rooms to their ExtendedRateID, the ID the rate matrix is keyed by, and reads
			/// the matrix from the first through the last night.
			/// </summary>
			public RateMatrix GetMInNightStays(IEnumerable<double> rooms, double rateTypeID)
			{
				List<double> roomIds = new List<double>();
				foreach (var roomId in rooms)
				{
					var room = RoomIdToEntity[roomId];
					roomIds.Add(room.ExtendedRateID);
				}

				// Determine if minimum nights are met
				return RateMatrix.Get(_startDate, _startDate.AddDays((_days - 1)), roomIds, rateTypeID);
			}

			public int MaxRoomNameLenght { get; protected set; }


			private void SetPackages()
			{
				PackageCollection packageCollection = PackageCollection.Get(_token);
				foreach (Package package in packageCollection)
				{
					if (package.PackageType == Package.PackageTypes.Lodging)
					{
						// A lodging package qualifies when the stay length falls within its
						// bounds, where a missing bound is open, when it is in range for the
						// seasons, and when the start lies no more than MaximumDaysInFuture days
						// past the property date.
						if (_days >= (package.MinimumReservationLength ?? int.MinValue) &&
								_days <= (package.MaximumReservationLength ?? int.MaxValue) && 
								package.IsPackageInRange(SeasonCollection, _startDate, _days))
						{
							if (package.MaximumDaysInFuture != null && _startDate > _token.GetPropertyDate().AddDays(package.MaximumDaysInFuture.Value))
								continue;

							foreach (PackageProductLinkBase link in package.LinkedRooms)
							{
								this.PackagesByRoom.Add(link.ProductId, package);
							}
						}
					}
				}
			}

			// productTypeIds: Type of Rooms in the Hotel
			private void SetAvailability(DateTime endDate, List<double> productTypeIds, List<double> lineItemIds)
			{
				// Runs one availability search per rate type with partial availability included
				// and minimum stay ignored; minimum stay is checked at booking in
				// CheckReservationRequirements. Any line item IDs given are passed to every search
				// as ignored.
				Availability = new WorkingDictionary<double, WorkingDictionary<double, WorkingDictionary<DateTime, RoomNightInfo>>>();

                List<double> ignoredLineItems = new List<double>();

				if (lineItemIds != null)
					ignoredLineItems.AddRange(lineItemIds);

				foreach (RateType rateType in RateTypeCollection)
				{
					AvailabilitySearchParams aspNightRates = new AvailabilitySearchParams(
							_token, rateType.ID, 1, _startDate.AddDays(1), endDate);

					aspNightRates.IncludePartialAvailability = true;
					aspNightRates.IgnoredLineItemIds = ignoredLineItems.ToArray();
					aspNightRates.IgnoreMinStay = true;

					foreach (AvailableRoom row in ClientBusinessProcess.AvailabilitySearch(aspNightRates))
					{
						foreach (KeyValuePair<DateTime, DailyRate> kvp in row.Rates)
						{
							RoomNightInfo info = new RoomNightInfo();
							info.IsAvailable = kvp.Value.IsAvailable;
							info.Rate = kvp.Value.Rate;
							info.StandardAdults = row.StandardAdults;
							info.StandardChildren = row.StandardChildren;
							info.ExtraAdultFee = row.ExtraAdultFee;
							info.ExtraChildFee = row.ExtraChildFee;
							Availability[rateType.ID][row.ID][kvp.Value.Date] = info;
						}
					}


				}
			}

			/// <summary>
			/// Gets a criteria value for querying rate types.
			/// </summary>
			/// <param name="days">ONLY NIGHTS</param>
			private RateTypeCollection.Criteria GetRateCriteria(DateTime startDate, int days, List<double> rooms)
			{
				// Filters by the given room IDs over startDate to startDate plus days when any are
				// given; otherwise only by portal account.
				if (rooms != null && rooms.Count > 0)
				{
					return new RateTypeCollection.RoomsCriteria(_token.PortalAccountId, rooms)
					{
						StartDate = startDate,
						EndDate = startDate.AddDays(days)
					};
				}
				else
				{
					return new RateTypeCollection.Criteria(_token.PortalAccountId);
				}
			}
		}

		/// <summary>
		/// Availability, rate, standard occupancy and extra fees for one room on one night under
		/// one rate type.
		/// </summary>
		public class RoomNightInfo
		{
			public bool IsAvailable;
			public decimal Rate;
			public int StandardAdults;
			public int StandardChildren;
			public decimal ExtraAdultFee;
			public decimal ExtraChildFee;
		}
		#endregion

		#region Book Handlers

		/// <summary>
		/// Recomputed by BookingAmountChanged from the visible booked rows.
		/// </summary>
		public decimal TotalAmount { get; protected set; }
		public decimal TotalTaxes { get; protected set; }

		public int TotalAdults { get; protected set; }
		public int TotalChildren { get; protected set; }

		public int TotalRooms { get; protected set; }

		private void chkPackages_CheckedChanged(object sender, EventArgs e)
		{
			this.panelsGrid1.ShowPackages = this.chkPackages.Checked;
		}

		private void cbkShowRooms_CheckedChanged(object sender, EventArgs e)
		{
			ShowAllRooms = chkShowRooms.Checked;
			SwitchRoomsView();
			this.panelsGrid1.ShowPackages = this.chkPackages.Checked;
		}

		/// <summary>
		/// Empties the static contact list that the constructors filled.
		/// </summary>
		private void NewAddRoom_FormClosing(object sender, FormClosingEventArgs e)
		{
			ContactCellInfo.CleanContactList();
		}

		/// <summary>
		/// In net-rate mode Book acts as Cancel, so nothing is written and BookedInvoice becomes
		/// null. Otherwise pending grid edits are applied before the checks. A new invoice is
		/// created when none was passed in, and the passed one is updated otherwise.
		/// </summary>
		private void btnBook_Click(object sender, EventArgs e)
		{
			if(_netRateEnabled)
			{
				btnCancel_Click(sender, e);
				return;
			}
			panelsGrid1.ApplyEdit();
			if (CheckReservationRequirements())
			{
				if (this._invoice == null)
				{
					this.GenerateInvoice();
				}
				else
				{
					this.UpdateInvoice();
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Creates an invoice from the container of every visible booked row; the primary contact
		/// is the first such row whose selected guest has a positive ID.
		/// </summary>
		private void GenerateInvoice()
		{
			List<ContainerLite> containers = new List<ContainerLite>();
			double? primaryContactID = null;
			foreach (RoomRowInfo room in this._visibleRoomNights)
			{
				if (room.RoomBooked)
				{
					containers.Add(room.BookedContainer);

					// Assign the Primary Contact - it should be the first one selected
					if (room.Contact.SelectedGuest.ID > 0 && primaryContactID == null)
					{
						primaryContactID = room.Contact.SelectedGuest.ID;
					}
				}
			}

			this._invoice = InvoiceLite.CreateInvoice(Session.State.Token, containers);

			if (primaryContactID.HasValue)
			{
				this._invoice.PrimaryContact = User.Get(primaryContactID.Value);
			}
		}

		/// <summary>
		/// Null until a booking creates an invoice, or the passed invoice in edit mode; it becomes
		/// null again after Cancel.
		/// </summary>
		public Invoice BookedInvoice
		{
			get
			{
				return this._invoice;
			}
		}

		/// <summary>
		/// Writes visible booked rows back into _invoice. A source container with no ID, or whose
		/// ID an earlier row already used, becomes a new container copied from it; the others
		/// update the matching container in place. Lodging containers that no row referenced are
		/// marked deleted and removed, walking backwards so RemoveAt does not shift entries not yet
		/// visited. Dates and taxes are recalculated last.
		/// </summary>
		public void UpdateInvoice()
		{
			var roomContainerIds = new List<double>(); 

			foreach (RoomRowInfo room in this._visibleRoomNights)
			{
				if (room.RoomBooked)
				{
					var sourceContainer = room.BookedContainer;
					Container destContainer = null;

					if (sourceContainer.ID == null || roomContainerIds.Contains(sourceContainer.ID.Value))
					{
						destContainer = Norvedex.Pms.Business.Container.New(Session.State.Token, sourceContainer.Type);
						sourceContainer.ApplyToContainer(destContainer);
						this._invoice.AddContainerAsChild(destContainer);
					}
					else
					{
						destContainer = this._invoice.Containers.GetByID(sourceContainer.ID.Value);
						if (destContainer != null)
						{
							sourceContainer.UpdateToContainer(destContainer);
						}
					}

					roomContainerIds.Add(destContainer.ID);
				}
			}

			// Deleting non used rooms
			for (int index = this._invoice.Containers.Count - 1; index >= 0; index--)
			{
				if (!roomContainerIds.Contains(_invoice.Containers[index].ID))
				{
                    if (_invoice.Containers[index].Type == Norvedex.Pms.Business.Container.ContainerType.Lodging || _invoice.Containers[index].IsLodgingPackage)
                    {
					    // Delete LineItems
					    this._invoice.Containers[index].Status = LineItem.LineItemStatus.Deleted;
					
					    this._invoice.Containers.RemoveAt(index);
                    }
				}
			}
			this._invoice.ReviewCheckDates();

			this._invoice.RecalculateTaxes();
		}

		/// <summary>
		/// Runs the booking checks in order and returns false to keep the dialog open. The
		/// capacity, changed-night and minimum-stay checks each let the user confirm and continue.
		/// </summary>
		private bool CheckReservationRequirements()
		{
			var checkRooms = new Dictionary<double, RoomRowInfo>();

			// Check Miminum Night Requirements
			var rateType = this.GetRateType();
			if (rateType == null)
			{
				return false;
			}

			foreach (RoomRowInfo room in _visibleRoomNights)
			{
				if (room.RoomBooked)
				{
					if ((room.Adults.Number + room.Children.Number) > room.MaximumCapacity)
					{
						if (MessageBox.Show(
							string.Format("Room: {0} has {1} guests assigned and the room has a {2} maximum guests capacity restriction . Do you want to continue booking this reservation?",
							room.RoomName, room.Adults.Number + room.Children.Number, room.MaximumCapacity),
							"Maximum Guests",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning) != DialogResult.Yes)
						{
							return false;
						}

					}

					checkRooms.Add(room.RoomID, room);
				}
			}

			// This message box has only an OK button, so the branch returns false whenever the box
			// returns OK.
			if (checkRooms.Count == 0)
			{
				if (MessageBox.Show("You need to book a room in order to continue. Otherwise Cancel the booking") == DialogResult.OK)
				{
					return false;
				}
			}

			//Grab Original Booked Dates and Packages -==> Checks for changes

			bool changedNights = false;
			// Invoice.Containers is only != null for Edit
			if (this._invoice != null)
			{
				// Each line item resets changedNights: false only for a room line item whose room
				// is still booked on that line's date, and true otherwise.
				foreach (Container container in _invoice.Containers)
				{
					foreach (LineItem line in container.LineItems)
					{
						if (line.Type == LineItem.LineItemType.Room)
						{
							if (!checkRooms.ContainsKey(line.ProductID.Value))
							{
								changedNights = true;
							}
							else
							{
								changedNights = true;
								foreach (RoomNightCellInfo night in checkRooms[line.ProductID.Value].Nights)
								{
									if (line.Date == StartDate.AddDays(night.ColumnIndex) && night.Booked)
									{
										changedNights = false;
										break;
									}
								}
							}
						}
						else
						{
							changedNights = true;
						}
					}
				}
			}

			if (changedNights)
			{
				if (MessageBox.Show("The number of room nights selected for this reservation has changed. Do you wish to continue?", "Selection Removed",
						MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					return false;
				}
			}

			var minNightStays = this.Availability.GetMInNightStays(checkRooms.Keys, rateType.ID);

			foreach (KeyValuePair<double, RoomRowInfo> entry in checkRooms)
			{
				// Arrival applies the minimum set for the room's arrival date; Floating applies
				// any night's minimum for the room. The first unmet requirement decides the result
				// through WarnMinimumStay, and the remaining rooms are not checked.
				if (rateType.MinimumStay == MinimumStayType.Arrival)
				{
					var arrivalDate = entry.Value.BookedContainer.GetFirstLodgingDate;

					foreach (EffectiveRateSubsetInfo info in minNightStays)
					{
						if (info.Date == arrivalDate && info.ProductId == this.Availability.RoomIdToEntity[entry.Key].ExtendedRateID)
						{
							if (entry.Value.RoomsBooked < info.MinimumStay)
							{
								return WarnMinimumStay(entry.Value.RoomName, rateType.MinimumStay, info.MinimumStay, info.Date);
							}
							else
							{
								break;
							}
						}
					}

				}

				if (rateType.MinimumStay == MinimumStayType.Floating)
				{
					foreach (EffectiveRateSubsetInfo info in minNightStays)
					{
						if (entry.Value.RoomsBooked < info.MinimumStay && info.ProductId == this.Availability.RoomIdToEntity[entry.Key].ExtendedRateID)
						{
							return WarnMinimumStay(entry.Value.RoomName, rateType.MinimumStay, info.MinimumStay, info.Date);
						}
					}
				}


			}

			return true;
		}

		/// <summary>
		/// Gets either the selected Rate Type, or the text in the comboBox used for searching the list.
		/// </summary>
		private RateType GetRateType()
		{

			// When nothing is selected, typed text that exactly matches a rate type name selects
			// that type. Otherwise the user is told and null is returned.
			var selectedItem = this.cbRates.SelectedItem as RateType;

			if (selectedItem == null)
			{
				foreach (RateType type in this.cbRates.Items)
				{
					if (type.Name == this.cbRates.Text)
					{
						this.cbRates.SelectedItem = type;
						return type;
					}
				}


				MessageBox.Show("Unknown rate type - please use the drop down list properly.");
				return null;
			}
			else
			{
				return selectedItem;
			}
			

			

		}

		/// <summary>
		/// Returns true when the user chooses to continue despite the unmet minimum stay.
		/// </summary>
		public static bool WarnMinimumStay(string roomname, MinimumStayType minstaytype, int minstay, DateTime date)
		{
			var period = "";
			if (minstaytype == MinimumStayType.Floating)
			{
				period = "floating";
			}
			else
			{
				period = "from arrival";
			}
			string minstaywarning = string.Format("There is at least one unmet minimum stay requirement: {0} days {1} on {2} for room {3}. Do you want to continue booking this reservation?",
								minstay, period, date.ToShortDateString(), roomname);
			return MessageBox.Show(minstaywarning, "Minimum Stay", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Clearing _invoice makes BookedInvoice return null after Cancel, in edit mode as
			// well.
			this._invoice = null;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion
	}

}
