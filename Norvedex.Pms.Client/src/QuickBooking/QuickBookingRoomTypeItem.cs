/*
 * One row of the quick-booking room list, showing a room with one rate plan or package, its
 * minimum stay, average nightly rate, tax and totals. InitItem fills the labels from a DataRow.
 * The package overload sets _package first, so the shared InitItem skips plain-rate pricing. Both
 * pricing paths read each night's active rate, starting at the booking form's FirstDay and running
 * for NumberOfNights, and add any extra-adult charge. They then build a ContainerLite and keep it
 * for the per-day breakdown dialog that clicks open. Mouse handlers read _bookingForm, so it must
 * be set before the row receives mouse events.
 */
namespace Norvedex.Pms.Client.QuickBooking
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using Norvedex.Pms;
	using Norvedex.Pms.Client;
	using Norvedex.Pms.Business;
	using Norvedex.Pms.UI.Win;
	using Norvedex.Common;
	using Norvedex.Common.Data;
	using Norvedex.Common.UI.Win;

	/// <summary>
	/// The ISelectionItem region exposes the row's room, rate type and package ids, plus the priced
	/// container.
	/// </summary>
	public class QuickBookingRoomTypeItem : System.Windows.Forms.UserControl, ISelectionItem
	{
		private System.ComponentModel.IContainer components;
		
		#region Fields
		private System.Windows.Forms.Label lblAbbr;
		private System.Windows.Forms.Label lblMaxOcc;

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblMinStay;
		private System.Windows.Forms.Label lblRoomType;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.Label lblRateTypePackage;
		private System.Windows.Forms.Label lblTax;
		private System.Windows.Forms.Label lblAvgRate;
		private System.Windows.Forms.Label lblBeforeTax;
		/// <summary>
		/// Hidden overlay label that shows the full text of a truncated label while the pointer is
		/// over it.
		/// </summary>
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Source row for labels, ids and pricing inputs; the id properties unbox its columns
		/// directly and throw until InitItem has set it.
		/// </summary>
		private System.Data.DataRow _drData;
		private bool _isFirstRow;
		/// <summary>
		/// Provides FirstDay, LastDay, NumberOfNights and GuestCount for pricing, and holds the
		/// selected and highlighted row.
		/// </summary>
		private QuickBookingForm _bookingForm;
		private QuickBookingRoomPanel.ItemType _itemType;
		
		/// <summary>
		/// Non-null only for package rows; it decides IsPackage, PackageId and which pricing method
		/// runs.
		/// </summary>
		private Package _package;
		/// <summary>
		/// Built by whichever pricing method ran; stays null until then.
		/// </summary>
		private ContainerLite _container;
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// The labels sit in a single 22-pixel-high row at fixed x positions across 741 pixels, and
		/// label1 starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAbbr = new System.Windows.Forms.Label();
			this.lblMaxOcc = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblMinStay = new System.Windows.Forms.Label();
			this.lblRoomType = new System.Windows.Forms.Label();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblRateTypePackage = new System.Windows.Forms.Label();
			this.lblTax = new System.Windows.Forms.Label();
			this.lblAvgRate = new System.Windows.Forms.Label();
			this.lblBeforeTax = new System.Windows.Forms.Label();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAbbr
			// 
			this.lblAbbr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAbbr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAbbr.Location = new System.Drawing.Point(2, 4);
			this.lblAbbr.Name = "lblAbbr";
			this.lblAbbr.Size = new System.Drawing.Size(43, 13);
			this.lblAbbr.TabIndex = 0;
			this.lblAbbr.Text = "[Abbr]";
			// 
			// lblMaxOcc
			// 
			this.lblMaxOcc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMaxOcc.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMaxOcc.Location = new System.Drawing.Point(678, 4);
			this.lblMaxOcc.Name = "lblMaxOcc";
			this.lblMaxOcc.Size = new System.Drawing.Size(41, 13);
			this.lblMaxOcc.TabIndex = 9;
			this.lblMaxOcc.Text = "[MaxOcc]";
			this.lblMaxOcc.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(44, 4);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(82, 13);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "[Name]";
			// 
			// lblMinStay
			// 
			this.lblMinStay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMinStay.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMinStay.Location = new System.Drawing.Point(622, 4);
			this.lblMinStay.Name = "lblMinStay";
			this.lblMinStay.Size = new System.Drawing.Size(42, 13);
			this.lblMinStay.TabIndex = 8;
			this.lblMinStay.Text = "[MinStay]";
			this.lblMinStay.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblRoomType
			// 
			this.lblRoomType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblRoomType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRoomType.Location = new System.Drawing.Point(124, 4);
			this.lblRoomType.Name = "lblRoomType";
			this.lblRoomType.Size = new System.Drawing.Size(95, 13);
			this.lblRoomType.TabIndex = 2;
			this.lblRoomType.Text = "[RoomType]";
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.Transparent;
			this.pnlMain.Controls.Add(this.label1);
			this.pnlMain.Controls.Add(this.lblAbbr);
			this.pnlMain.Controls.Add(this.lblMaxOcc);
			this.pnlMain.Controls.Add(this.lblName);
			this.pnlMain.Controls.Add(this.lblMinStay);
			this.pnlMain.Controls.Add(this.lblRoomType);
			this.pnlMain.Controls.Add(this.lblTotal);
			this.pnlMain.Controls.Add(this.lblRateTypePackage);
			this.pnlMain.Controls.Add(this.lblTax);
			this.pnlMain.Controls.Add(this.lblAvgRate);
			this.pnlMain.Controls.Add(this.lblBeforeTax);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(741, 22);
			this.pnlMain.TabIndex = 11;
			this.pnlMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseClick);
			this.pnlMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseDoubleClick);
			this.pnlMain.MouseEnter += new System.EventHandler(this.pnlMain_MouseEnter);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.LightCyan;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(725, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(12, 15);
			this.label1.TabIndex = 10;
			this.label1.Text = "!";
			this.label1.Visible = false;
			this.label1.MouseLeave += new System.EventHandler(this.label1_MouseLeave);
			// 
			// lblTotal
			// 
			this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTotal.Location = new System.Drawing.Point(568, 4);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(63, 13);
			this.lblTotal.TabIndex = 7;
			this.lblTotal.Text = "[Total]";
			// 
			// lblRateTypePackage
			// 
			this.lblRateTypePackage.BackColor = System.Drawing.Color.Transparent;
			this.lblRateTypePackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblRateTypePackage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRateTypePackage.Location = new System.Drawing.Point(215, 4);
			this.lblRateTypePackage.Name = "lblRateTypePackage";
			this.lblRateTypePackage.Size = new System.Drawing.Size(157, 13);
			this.lblRateTypePackage.TabIndex = 3;
			this.lblRateTypePackage.Text = "[RateTypePackage]";
			// 
			// lblTax
			// 
			this.lblTax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTax.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTax.Location = new System.Drawing.Point(511, 4);
			this.lblTax.Name = "lblTax";
			this.lblTax.Size = new System.Drawing.Size(46, 13);
			this.lblTax.TabIndex = 6;
			this.lblTax.Text = "[Tax]";
			// 
			// lblAvgRate
			// 
			this.lblAvgRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAvgRate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAvgRate.Location = new System.Drawing.Point(372, 4);
			this.lblAvgRate.Name = "lblAvgRate";
			this.lblAvgRate.Size = new System.Drawing.Size(68, 13);
			this.lblAvgRate.TabIndex = 4;
			this.lblAvgRate.Text = "[AvgRate]";
			// 
			// lblBeforeTax
			// 
			this.lblBeforeTax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblBeforeTax.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblBeforeTax.Location = new System.Drawing.Point(445, 4);
			this.lblBeforeTax.Name = "lblBeforeTax";
			this.lblBeforeTax.Size = new System.Drawing.Size(78, 13);
			this.lblBeforeTax.TabIndex = 5;
			this.lblBeforeTax.Text = "[BeforeTax]";
			// 
			// QuickBookingRoomTypeItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Linen;
			this.Controls.Add(this.pnlMain);
			this.Name = "QuickBookingRoomTypeItem";
			this.Size = new System.Drawing.Size(741, 22);
			this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.QuickBookingRoomTypeItem_MouseClick);
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Constructors

		public QuickBookingRoomTypeItem()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the child labels exist. Clicks on any label then
			// reach the same handlers as clicks on the panel.
			HandleMouseClicks(this);
		}

		#endregion

		private void pnlMain_MouseEnter(object sender, EventArgs e)
		{
			// Entering the panel again also hides any overflow overlay left visible.
			_bookingForm.HighLightedControl = this;
			label1.Visible = false;
		}

		#region Mouse Handlers
		/// <summary>
		/// Walks the child tree depth first. Removing each handler before adding it means repeated
		/// calls, or the panel's designer wiring, leave exactly one subscription per event.
		/// </summary>
		public void HandleMouseClicks(System.Windows.Forms.Control control)
		{
			
			foreach (Control c in control.Controls)
			{
				HandleMouseClicks(c);
			}
			control.MouseClick -= new MouseEventHandler(pnlMain_MouseClick);
			control.MouseClick += new MouseEventHandler(pnlMain_MouseClick);
			control.MouseDoubleClick -= new MouseEventHandler(pnlMain_MouseDoubleClick);
			control.MouseDoubleClick += new MouseEventHandler(pnlMain_MouseDoubleClick);
		}
		#endregion

		#region ISelectionItem Members

		public double RoomId
		{
			get
			{
				// The column must hold a boxed double; any other numeric type makes the unboxing
				// cast throw.
				return (double)_drData["RoomId"];
			}
		}

		public double RateTypeId
		{
			get
			{
				return (double)_drData["RateTypeId"];
			}
		}

		public QuickBookingForm BookingForm
		{
			get { return _bookingForm; }
			set { _bookingForm = value; }
		}

		public bool IsPackage
		{
			get
			{
				return _package != null;
			}

		}

		public double PackageId
		{
			get
			{
				// Zero stands for "no package".
				return _package == null ? 0 : _package.ID;
			}
		}

		/// <summary>
		/// Hides the component's Container property and returns the priced ContainerLite, or null
		/// before pricing.
		/// </summary>
		public new ContainerLite Container
		{
			get
			{
				return _container;
			}
		}

		/// <summary>
		/// Package overload: sets _package before delegating so the shared InitItem skips the
		/// plain-rate calculation, then overwrites min stay and rate label with package values and
		/// prices through the package generator.
		/// </summary>
		public void InitItem(bool isFirstRow, Package package, DataRow drData, QuickBookingForm bookingForm)
		{
			_package = package;
			InitItem(isFirstRow, drData, bookingForm, QuickBookingRoomPanel.ItemType.Package);

			// MinimumReservationLength may be null; an empty label is shown rather than the text
			// of a null value.
			if (_package.MinimumReservationLength != null)
				lblMinStay.Text = _package.MinimumReservationLength.ToString();
			else
				lblMinStay.Text = "";
			lblRateTypePackage.Text = _package.Name + " (" + drData["RateTypeName"].ToString() + ")";
			
			CalculatePackageTaxAndTotal();
		}
		/// <summary>
		/// Sets all row state before filling labels. For plain rate rows the pricing call at the
		/// end depends on _drData and _bookingForm already being assigned.
		/// </summary>
		public void InitItem(bool isFirstRow, DataRow drData, QuickBookingForm bookingForm, QuickBookingRoomPanel.ItemType itemType)
		{
			_itemType = itemType;
			_bookingForm = bookingForm;
			_drData = drData;
			_isFirstRow = isFirstRow;
			// Only the first row for a room shows its code, name, type and capacity; later rows
			// (other rate plans for the same room) leave those labels blank so the room reads as
			// one group.
			if (_isFirstRow)
			{
				lblAbbr.Text = drData["Code"].ToString();
				lblName.Text = drData["RoomName"].ToString();
				lblRoomType.Text = drData["RoomTypeName"].ToString();
				lblMaxOcc.Text = drData["MaxCapacity"].ToString();

				// The overflow hook is attached only when the name is wider than its label, so
				// hovering shows label1 with the full text.
				if (lblName != null && lblName.PreferredWidth > lblName.Width)
				{
					lblName.MouseEnter += new EventHandler(labelMouseEnter);
					lblName.AutoEllipsis = true;
				}
			}
			else
			{
				lblAbbr.Text = "";
				lblName.Text = "";
				lblRoomType.Text = "";
				lblMaxOcc.Text = "";
			}
			// For a package item _package is already set and the package overload does its own
			// pricing, so this block runs only for plain rate rows.
			if (_package == null)
			{
				lblMinStay.Text = drData["minimumstay"].ToString();
				lblRateTypePackage.Text = drData["RateTypeName"].ToString();
				CalculateRateTaxAndTotal();
			}
		}

		/// <summary>
		/// Prices one night per day from FirstDay, taking the active ratematrix rate and adding the
		/// extra-adult charge, then lets InvoiceLite compute tax. Any night with no active rate row
		/// makes Rows[0] throw.
		/// </summary>
		private void CalculateRateTaxAndTotal()
		{

			// Each column is unboxed to an exact type (double, int, string), so a column of a
			// different type throws InvalidCastException here.
			TaxPlan taxPlan = TaxPlan.Get((double)_drData["taxPlanId"]);
			Int32 numStandardAdults = (int)_drData["StandardAdults"];
			double roomTypeId = (double)_drData["RoomTypeId"];
			double rateTypeId = (double)_drData["RateTypeId"];
			// Kept as object and unboxed to decimal inside the loop. A DBNull value throws at that
			// cast.
			object extraAdultCharge = _drData["ExtraAdult"];
			string roomName = (string)_drData["RoomName"];

			// One line item per night; the array length is fixed by NumberOfNights.
			LineItemLite[] lineItems = new LineItemLite[_bookingForm.NumberOfNights];
			decimal avgRate = 0.0M;
			List<decimal> oldRates = new List<decimal>();
			for (int i = 0; i < _bookingForm.NumberOfNights; i++)
			{
				// Night i is FirstDay plus i days, so three nights cover FirstDay and the two days
				// after it.
				DateTime day = _bookingForm.FirstDay.AddDays(i);
				DbParamCollection parms = new DbParamCollection();
				parms.CreateParameter("@Date", day);
				parms.CreateParameter("@RoomTypeId", roomTypeId);
				parms.CreateParameter("@RateTypeId", rateTypeId);
				// Only rows with status 'Active' for that date, room type and rate type are
				// returned. If several match, only the first is used below.
				System.Data.DataTable table =
					ClientBusinessProcess.FreeQuery(@"
                    select rate from ratematrix where Date=@Date and ProductId=@RoomTypeId 
                    and RateTypeId=@RateTypeId and status='Active'", parms
					);
				decimal actualRate = (decimal)table.Rows[0]["rate"];

				//begin YIELD PARAMATIZATION
				if (_bookingForm.GuestCount > -1 && _bookingForm.GuestCount > numStandardAdults && (decimal)extraAdultCharge > 0)
				{
					Int32 extraGuestCount = _bookingForm.GuestCount - numStandardAdults;
					actualRate += (decimal)extraAdultCharge * extraGuestCount;
				}
				//end YIELD PARAMATIZATION

				TaxBreakdown lineItemTax = TaxBreakdown.New(taxPlan, day, false);
				lineItems[i] = new LineItemLite();
				lineItems[i].Date = day;
				lineItems[i].TaxBreakdown = lineItemTax;
				// The line item carries the room id, while the rate lookup used the room type id.
				lineItems[i].ProductID = (double)_drData["roomId"];
				lineItems[i].Name = roomName;
				lineItems[i].Type = LineItem.LineItemType.Room;
				lineItems[i].UnitPrice = actualRate;
				lineItems[i].Quantity = 1;



				avgRate += actualRate;
				oldRates.Add(actualRate);
			}
			_container = new ContainerLite(Norvedex.Pms.Business.Container.ContainerType.Lodging, lineItems);
			_container.RateTypeID = rateTypeId;
			List<decimal> newOldRates = new List<decimal>();
			List<decimal> newOverrideRates = new List<decimal>();
			// OldRates holds each night's rate followed by a 0, so 3 nights of 100 give
			// [100,0,100,0,100,0]; OverrideRates stays empty.
			foreach (decimal d in oldRates)
			{
				newOldRates.Add(d);
				newOldRates.Add(0);
			}
			_container.OldRates = newOldRates;
			_container.OverrideRates = newOverrideRates;

			// The invoice works from the container's line items; only its Total and Tax are read
			// back for the labels.
			InvoiceLite invoice = new InvoiceLite(_container);
			invoice.RecalculateTaxes(true, true, true);

			// Average is the plain sum of nightly rates over the night count, before tax; e.g.
			// 100+120 over 2 nights shows 110.00. A night count of zero makes the decimal division
			// throw.
			lblAvgRate.Text = (avgRate / _bookingForm.NumberOfNights).ToString("c"); ;
			// Before-tax amount is taken from the invoice as Total minus Tax, so it reflects what
			// RecalculateTaxes produced rather than the summed nightly rates.
			lblBeforeTax.Text = (invoice.Total - invoice.Tax).ToString("c"); ;
			// Currency formatting follows the current culture.
			lblTotal.Text = invoice.Total.ToString("c"); ;
			lblTax.Text = invoice.Tax.ToString("c"); ;

		}
		/// <summary>
		/// Same nightly rate lookup as the plain row, but the collected rates go to
		/// GenerateLodgingPackage, which builds the container and its totals; no InvoiceLite is
		/// used here.
		/// </summary>
		private void CalculatePackageTaxAndTotal()
		{
			// A fresh cache and generator are made on each call, so nothing is shared between
			// rows.
			EntityCache cache = new EntityCache();
			LineItemGenerator generator = new LineItemGenerator(cache);

			RateType rateType = RateType.Get((double)_drData["RateTypeId"]);
			decimal avgRate = 0.0M;
			List<decimal> oldRates = new List<decimal>();
			for (int i = 0; i < _bookingForm.NumberOfNights; i++)
			{
				DateTime day = _bookingForm.FirstDay.AddDays(i);
				DbParamCollection parms = new DbParamCollection();
				parms.CreateParameter("@Date", day);
				parms.CreateParameter("@RoomTypeId", (double)_drData["RoomTypeId"]);
				parms.CreateParameter("@RateTypeId", (double)_drData["RateTypeId"]);
				System.Data.DataTable table =
					ClientBusinessProcess.FreeQuery(@"
                    select rate from ratematrix where Date=@Date and ProductId=@RoomTypeId 
                    and RateTypeId=@RateTypeId and status='Active'", parms
					);
				decimal actualRate = (decimal)table.Rows[0]["rate"];

				//begin YIELD PARAMATIZATION
				if (_bookingForm.GuestCount > -1 && _bookingForm.GuestCount > (int)_drData["StandardAdults"] && (decimal)_drData["ExtraAdult"] > 0)
				{
					Int32 extraGuestCount = _bookingForm.GuestCount - (int)_drData["StandardAdults"];
					actualRate += (decimal)_drData["ExtraAdult"] * extraGuestCount;
				}
				//end YIELD PARAMATIZATION

				avgRate += actualRate;
				oldRates.Add(actualRate);
			}
			LineItemGenerator.GuestInfo guests = new LineItemGenerator.GuestInfo();
			// The adult count is the form's guest count, and children are always passed as zero.
			guests.AdultCount = _bookingForm.GuestCount;
			guests.ChildCount = 0;
			// The end date passed is LastDay minus one day, matching the last night charged rather
			// than the departure day.
			_container = generator.GenerateLodgingPackage(
				guests,
				_package,
				_bookingForm.FirstDay,
				_bookingForm.LastDay.AddDays(-1),
				(double)_drData["roomId"],
				rateType,
				oldRates,
				false
			);
			// Same rate-then-zero interleaving of OldRates as the plain path.
			List<decimal> newOldRates = new List<decimal>();
			List<decimal> newOverrideRates = new List<decimal>();
			foreach (decimal d in oldRates)
			{
				newOldRates.Add(d);
				newOldRates.Add(0);
			}
			_container.OldRates = newOldRates;
			_container.OverrideRates = newOverrideRates;
			lblAvgRate.Text = (avgRate / _bookingForm.NumberOfNights).ToString("c"); ;
			// Before-tax, tax and total all come from the generated package container, so they
			// include whatever the package adds beyond the nightly rates.
			lblBeforeTax.Text = (_container.Total - _container.Tax).ToString("c"); ;
			lblTax.Text = _container.Tax.ToString("c"); ;
			lblTotal.Text = _container.Total.ToString("c"); ;
		}

		/// <summary>
		/// First left click on an unselected row selects it; any other click (right button, or left
		/// on the already selected row) opens the per-night breakdown when a container exists.
		/// </summary>
		private void pnlMain_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && _bookingForm.SelectedControl != this)
				_bookingForm.SelectedControl = this;
			else
				if (_container != null)
				{
					// The dialog title comes from lblName, which is empty on rows that are not the
					// first for their room.
					QuickBookingPerdayForm f = new QuickBookingPerdayForm(lblName.Text, _container);
					f.ShowDialog();
				}
				else
					_bookingForm.SelectedControl = this;
		}

		/// <summary>
		/// Double click always selects and opens the breakdown, even if no container was built.
		/// </summary>
		private void pnlMain_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			_bookingForm.SelectedControl = this;
			// Unlike the single click, the dialog opens even when _container is still null.
			QuickBookingPerdayForm f = new QuickBookingPerdayForm(lblName.Text, _container);
			f.ShowDialog();
		}

		private void QuickBookingRoomTypeItem_MouseClick(object sender, MouseEventArgs e)
		{
			// Only clicks on the control's own surface outside the docked panel reach this
			// handler.
			_bookingForm.SelectedControl = this;
		}

		/// <summary>
		/// Shows label1 over the hovered label with its full text when that text does not fit.
		/// </summary>
		private void labelMouseEnter(object sender, EventArgs e)
		{
			Label label = (sender as Label);
			// Only lblName is wired to this handler, but it works for any Label sender and does
			// nothing when the text fits.
			if (label != null && label.PreferredWidth > label.Width)
			{
				label1.Visible = true;
				// The overlay is AutoSize, so once placed over the label it grows to the full text
				// width.
				label1.Location = label.Location;
				label1.Text = label.Text;
			}
		}
		private void label1_MouseLeave(object sender, EventArgs e)
		{
			// The overlay covers the label it expands, so leaving the overlay is what hides it
			// again.
			label1.Visible = false;
		}
		#endregion

	}
}
