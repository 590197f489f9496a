/*
 * A WinForms row control for a quick-booking list shows one room offer, either a plain rate type
 * or a package, with its average nightly rate, pre-tax amount, tax and total for the stay set on
 * the booking form. InitItem stores the data row and form, fills the labels, then prices the stay
 * by reading the rate matrix for each night and adding extra-adult charges. Plain rates build line
 * items and run taxes through InvoiceLite, while packages hand the nightly rates to
 * LineItemGenerator. Both paths keep the resulting container for the per-day popup. Every child
 * control forwards its clicks so the booking form can move its selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Client.QuickBooking
{
    public class QuickBookingRoomItem : UserControl, ISelectionItem
    {
        /// <summary>
        /// Null until InitItem runs, so RoomId and RateTypeId throw if read earlier. The casts
        /// below expect RoomId, RateTypeId and taxPlanId as double, StandardAdults as int and
        /// ExtraAdult as decimal.
        /// </summary>
        DataRow _drData = null;
        /// <summary>
        /// Only the first row for a room shows its code, name and capacity; later rows leave those
        /// labels blank.
        /// </summary>
        private bool _isFirstRow;
        QuickBookingForm _bookingForm;
        private QuickBookingRoomPanel.ItemType _itemType;
        /// <summary>
        /// Null for plain rate-type rows; it decides IsPackage, PackageId and which pricing path
        /// runs.
        /// </summary>
        private Package _package;
        /// <summary>
        /// Built by either calculation method and null before that, which the click handler checks
        /// before opening the per-day popup.
        /// </summary>
        private ContainerLite _container;

        public QuickBookingRoomItem()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so that every designer-created child already exists
            // and gets the handlers.
            HandleMouseClicks(this);
        }

        public void HandleMouseClicks(Control control)
        {
            //Hook up the mouse click event handler for this control.  We need this to catch all the mouse clicks on the sub-panels and their controls
            //to pass the control who received the mouse click to the main Booking Form which will invoke the _currentSelectedControl.Selected = false on the old _currentSelectedControl
            //and _currentSelectedControl.Selected to true on the newly received mouse control.
            foreach (Control subControl in control.Controls)
            {
                // Recurses depth-first, so labels nested inside pnlMain are reached too.
                this.HandleMouseClicks(subControl);
            }
            // pnlMain already has this handler from the designer, so removing it first stops a
            // single click from firing twice. The double-click handler is only added, so a second
            // call of this method would attach it again.
            control.MouseClick -= new MouseEventHandler(pnlMain_MouseClick);
            control.MouseClick += new MouseEventHandler(pnlMain_MouseClick);
            control.MouseDoubleClick += new MouseEventHandler(pnlMain_MouseDoubleClick);
        }

        public QuickBookingForm BookingForm
        {
            get { return _bookingForm; }
            set
            {
                _bookingForm = value;
            }
        }

        public double RoomId
        {
            get
            {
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

        public bool IsPackage
        {
            get
            {
                return this._package != null;
            }
        }

        public double PackageId
        {
            get
            {
                // Plain rate rows report 0.
                return this._package != null ? this._package.ID : 0;
            }
        }

        public ContainerLite Container
        {
            get
            {
                return _container;
            }
        }

        /// <summary>
        /// Sets _package before delegating, so the overload below sees a package and skips
        /// rate-matrix pricing. This method then overwrites the min-stay and rate labels and prices
        /// through the package generator.
        /// </summary>
        public void InitItem(bool isFirstRow, Package package, DataRow drData, QuickBookingForm bookingForm)
        {
            _package = package;
            InitItem(isFirstRow, drData, bookingForm, QuickBookingRoomPanel.ItemType.Package);
            
            //min stay needs to come from a package if its defined there

            if (this._package.MinimumReservationLength != null)
            {
                lblMinStay.Text = this._package.MinimumReservationLength.ToString();
            }
            else
            {
                lblMinStay.Text = "";
            }

            this.lblRateTypePackage.Text = this._package.Name + " (" + drData["RateTypeName"].ToString() + ")";
            
            CalculatePackageTaxAndTotal();
        }

        /// <summary>
        /// Stores the row and form first because both calculation methods read them.
        /// </summary>
        public void InitItem(bool isFirstRow, DataRow drData, QuickBookingForm bookingForm, QuickBookingRoomPanel.ItemType itemType)
        {
            _itemType = itemType;
            _bookingForm = bookingForm;
            _drData = drData;
            _isFirstRow = isFirstRow;
            if (_isFirstRow)
            {
                lblAbbr.Text = drData["Code"].ToString();
                lblName.Text = drData["RoomName"].ToString();
                lblMaxOcc.Text = drData["MaxCapacity"].ToString();

                // PreferredWidth above Width means the name would be clipped. It gets an ellipsis,
                // and a hover handler shows the full text in label1.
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
                lblMaxOcc.Text = "";
            }

            // Package rows are priced by the other overload after it sets its own labels.
            if (_package == null)
            {
                lblMinStay.Text = drData["minimumstay"].ToString();
                lblRateTypePackage.Text = drData["RateTypeName"].ToString();
                CalculateRateTaxAndTotal();
            }
         }

        #region Calculate Rate/Tax

        private void CalculateRateTaxAndTotal()
        {
            TaxPlan plan = TaxPlan.Get((double)_drData["taxPlanId"]);
            double rateTypeId = (double)_drData["RateTypeId"];
            double roomId = (double)_drData["RoomId"];
            int standardAdults = (int)_drData["StandardAdults"];
            decimal extraAdultRate = (decimal)_drData["ExtraAdult"];
            string roomName = (string)_drData["RoomName"];

            // One line item per night. With zero nights the loop is skipped and the average below
            // divides by zero, which throws DivideByZeroException.
            LineItemLite[] arrLineItems = new LineItemLite[_bookingForm.NumberOfNights];
            decimal totalRate = 0.0M;
            List<decimal> roomRateList = new List<decimal>();
            for (int i = 0; i < _bookingForm.NumberOfNights; i++)
            {
                DateTime day = _bookingForm.FirstDay.AddDays(i);
                DbParamCollection paramCol = new DbParamCollection();
                paramCol.CreateParameter("@Date", day);
                paramCol.CreateParameter("@RoomId", roomId);
                paramCol.CreateParameter("@RateTypeId", rateTypeId);

                DataTable rateTable = ClientBusinessProcess.FreeQuery(@"
                    select rate from ratematrix where Date=@Date and ProductId=@RoomId 
                    and RateTypeId=@RateTypeId and status='Active'", paramCol);
                // Takes the first active matrix row for the date. A night with no active rate
                // leaves Rows empty and the indexer throws.
                decimal roomRate = (decimal)rateTable.Rows[0]["rate"];

                // Adds the extra-adult charge once per guest above the standard count. Example:
                // base 100.00, 4 guests, 2 standard, 15.00 extra gives 100 + 15 × 2 = 130.00. A
                // negative guest count never adds a charge.
                if (_bookingForm.GuestCount > -1 && _bookingForm.GuestCount > standardAdults && extraAdultRate > 0.0M)
                {
                    int extraAdultCount = _bookingForm.GuestCount - standardAdults;
                    roomRate += extraAdultRate * extraAdultCount;
                }

                TaxBreakdown taxBreakdown = TaxBreakdown.New(plan, day, false);

                arrLineItems[i] = new LineItemLite();
                arrLineItems[i].Date = day;
                arrLineItems[i].TaxBreakdown = taxBreakdown;
                arrLineItems[i].ProductID = roomId;
                arrLineItems[i].Name = roomName;
                arrLineItems[i].Type = LineItem.LineItemType.Room;
                arrLineItems[i].UnitPrice = roomRate;
                // Quantity is 1 per night because UnitPrice already includes the extra-adult
                // charge.
                arrLineItems[i].Quantity = 1.0M;
                arrLineItems[i].RateID = rateTypeId;

                totalRate += roomRate;
                roomRateList.Add(roomRate);
            }

            _container = new ContainerLite(Norvedex.Pms.Business.Container.ContainerType.Lodging, arrLineItems);
            _container.RateTypeID = rateTypeId;
            // OldRates holds two entries per night, the nightly rate followed by 0. Nights at 100
            // and 130 give [100, 0, 130, 0]. OverrideRates stays empty.
            List<decimal> oldRates = new List<decimal>();
            List<decimal> overRates = new List<decimal>();
            foreach(decimal roomRate in roomRateList)
            {
                oldRates.Add(roomRate);
                oldRates.Add(0);
            }
            _container.OldRates = oldRates;
            _container.OverrideRates = overRates;

            InvoiceLite invoice = new InvoiceLite(_container);
            // Taxes are computed by the invoice over the container's line items rather than summed
            // here.
            invoice.RecalculateTaxes(true, true, true);

            // The average uses the matrix rates before tax. Nights at 100 and 130 give 230 / 2 =
            // 115. Format "c" uses the current culture's currency.
            lblAvgRate.Text = (totalRate / (decimal)_bookingForm.NumberOfNights).ToString("c");
            lblBeforeTax.Text = (invoice.Total - invoice.Tax).ToString("c");
            lblTotal.Text = invoice.Total.ToString("c");
            lblTax.Text = invoice.Tax.ToString("c");
        }

        /// <summary>
        /// Repeats the nightly rate and extra-adult loop but builds no line items. The rate list
        /// goes to the generator, which builds the package container.
        /// </summary>
        private void CalculatePackageTaxAndTotal()
        {
            EntityCache cache = new EntityCache();
            LineItemGenerator generator = new LineItemGenerator(cache);
            RateType type = RateType.Get((double)_drData["RateTypeId"]);

            decimal totalRate = 0.0M;
            List<decimal> roomRateList = new List<decimal>();
            
            for (int i = 0; i < _bookingForm.NumberOfNights; i++)
            {
                DateTime day = _bookingForm.FirstDay.AddDays(i);
                DbParamCollection paramCol = new DbParamCollection();
                paramCol.CreateParameter("@Date", day);
                paramCol.CreateParameter("@RoomId", (double)this._drData["RoomId"]);
                paramCol.CreateParameter("@RateTypeId", (double)this._drData["RateTypeId"]);

                DataTable rateTable = ClientBusinessProcess.FreeQuery(@"
                    select rate from ratematrix where Date=@Date and ProductId=@RoomId 
                    and RateTypeId=@RateTypeId and status='Active'", paramCol);
                decimal roomRate = (decimal)rateTable.Rows[0]["rate"];

                if (_bookingForm.GuestCount > -1 && _bookingForm.GuestCount > (int)this._drData["StandardAdults"] && (decimal)this._drData["ExtraAdult"] > 0.0M)
                {
                    int extraAdultCount = _bookingForm.GuestCount - (int)this._drData["StandardAdults"];
                    roomRate += (decimal)this._drData["ExtraAdult"] * extraAdultCount;
                }

                totalRate += roomRate;
                roomRateList.Add(roomRate);
            }

            LineItemGenerator.GuestInfo guestInfo = new LineItemGenerator.GuestInfo();
            // The whole guest count is passed as adults with no children, including a -1 count
            // unchanged.
            guestInfo.AdultCount = this._bookingForm.GuestCount;
            guestInfo.ChildCount = 0;
            // The package covers FirstDay through the day before LastDay. The nightly rates are
            // passed in the same order the loop produced them.
            _container = generator.GenerateLodgingPackage(guestInfo, _package, _bookingForm.FirstDay, _bookingForm.LastDay.AddDays(-1), (double)_drData["roomId"], type, roomRateList, false);

            List<decimal> oldRates = new List<decimal>();
            List<decimal> overRates = new List<decimal>();
            foreach (decimal roomRate in roomRateList)
            {
                oldRates.Add(roomRate);
                oldRates.Add(0);
            }
            _container.OldRates = oldRates;
            _container.OverrideRates = overRates;

            // Unlike the rate path, the tax and total come straight from the generated container
            // with no InvoiceLite step. The average still reflects matrix rates only.
            lblAvgRate.Text = (totalRate / (decimal)_bookingForm.NumberOfNights).ToString("c");
            lblBeforeTax.Text = (_container.Total - _container.Tax).ToString("c");
            lblTax.Text = _container.Tax.ToString("c");
            lblTotal.Text = _container.Total.ToString("c");
        }

        #endregion

        #region Events
        private void pnlMain_MouseEnter(object sender, EventArgs e)
        {
            _bookingForm.HighLightedControl = this;
            // Hides any full-name overlay left from an earlier hover.
            label1.Visible = false;
        }

        /// <summary>
        /// A left click on an unselected row selects it. Any other click, such as a right click or
        /// a left click on the selected row, opens the per-day popup once a container exists,
        /// otherwise it selects the row.
        /// </summary>
        private void pnlMain_MouseClick(object sender, MouseEventArgs e)
        {
            //Mouse left click will set the current item in this panel as a selected item.
            if (e.Button == MouseButtons.Left && _bookingForm.SelectedControl != this)
            {
                _bookingForm.SelectedControl = this;
            }
                //Any other click will trigger the per day charge popup
            else if (_container != null)
            {
                //Launch the day by day charge popup
                QuickBookingPerdayForm perdayPopupForm = new QuickBookingPerdayForm(this.lblName.Text, this._container);
                // Modal, so the booking form waits until the popup closes.
                perdayPopupForm.ShowDialog();
            }
            else
            {
                _bookingForm.SelectedControl = this;
            }
        }

        /// <summary>
        /// Selects the row and opens the popup whatever the button. A left double click normally
        /// raises MouseClick first, so the row is already selected then.
        /// </summary>
        private void pnlMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //Double mouse click will set the current item in this panel as a selected item.
            _bookingForm.SelectedControl = this;

            //Launch the day by day charge popup
            QuickBookingPerdayForm perdayPopupForm = new QuickBookingPerdayForm(this.lblName.Text, this._container);
            perdayPopupForm.ShowDialog();
        }

        /// <summary>
        /// Places label1 over the clipped label and shows the full text. label1 is AutoSize, so it
        /// widens to fit.
        /// </summary>
        private void labelMouseEnter(object sender, EventArgs e)
        {
            Label label = sender as Label;
            if (label != null && label.PreferredWidth > label.Width)
            {
                label1.Visible = true;
                label1.Location = label.Location;
                label1.Text = label.Text;
            }
        }

        /// <summary>
        /// The overlay hides when the pointer leaves label1 itself, or on entering pnlMain.
        /// </summary>
        private void label1_MouseLeave(object sender, EventArgs e)
        {
            label1.Visible = false;
        }
        #endregion
    #region Auto generated code

        /// <summary>
        /// Disposes designer components; child controls are disposed by the base Control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAbbr = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblRateTypePackage = new System.Windows.Forms.Label();
            this.lblTax = new System.Windows.Forms.Label();
            this.lblAvgRate = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblMaxOcc = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblMinStay = new System.Windows.Forms.Label();
            this.lblBeforeTax = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAbbr
            // 
            this.lblAbbr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAbbr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAbbr.Location = new System.Drawing.Point(2, 4);
            this.lblAbbr.Name = "lblAbbr";
            this.lblAbbr.Size = new System.Drawing.Size(43, 13);
            this.lblAbbr.TabIndex = 0;
            this.lblAbbr.Text = "[Abbr]";
            // 
            // lblTotal
            // 
            this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTotal.Location = new System.Drawing.Point(568, 4);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(63, 13);
            this.lblTotal.TabIndex = 7;
            this.lblTotal.Text = "[Total]";
            // 
            // lblRateTypePackage
            // 
            this.lblRateTypePackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRateTypePackage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRateTypePackage.Location = new System.Drawing.Point(151, 4);
            this.lblRateTypePackage.Name = "lblRateTypePackage";
            this.lblRateTypePackage.Size = new System.Drawing.Size(215, 13);
            this.lblRateTypePackage.TabIndex = 3;
            this.lblRateTypePackage.Text = "[RateTypePackage]";
            // 
            // lblTax
            // 
            this.lblTax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTax.Location = new System.Drawing.Point(511, 4);
            this.lblTax.Name = "lblTax";
            this.lblTax.Size = new System.Drawing.Size(46, 13);
            this.lblTax.TabIndex = 6;
            this.lblTax.Text = "[Tax]";
            // 
            // lblAvgRate
            // 
            this.lblAvgRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAvgRate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAvgRate.Location = new System.Drawing.Point(372, 4);
            this.lblAvgRate.Name = "lblAvgRate";
            this.lblAvgRate.Size = new System.Drawing.Size(68, 13);
            this.lblAvgRate.TabIndex = 4;
            this.lblAvgRate.Text = "[AvgRate]";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Transparent;
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.lblAbbr);
            this.pnlMain.Controls.Add(this.lblMaxOcc);
            this.pnlMain.Controls.Add(this.lblName);
            this.pnlMain.Controls.Add(this.lblMinStay);
            this.pnlMain.Controls.Add(this.lblTotal);
            this.pnlMain.Controls.Add(this.lblRateTypePackage);
            this.pnlMain.Controls.Add(this.lblTax);
            this.pnlMain.Controls.Add(this.lblAvgRate);
            this.pnlMain.Controls.Add(this.lblBeforeTax);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(741, 22);
            this.pnlMain.TabIndex = 12;
            this.pnlMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseClick);
            this.pnlMain.MouseEnter += new System.EventHandler(this.pnlMain_MouseEnter);
            // 
            // lblMaxOcc
            // 
            this.lblMaxOcc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(44, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(101, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "[Name]";
            // 
            // lblMinStay
            // 
            this.lblMinStay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinStay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinStay.Location = new System.Drawing.Point(622, 4);
            this.lblMinStay.Name = "lblMinStay";
            this.lblMinStay.Size = new System.Drawing.Size(42, 13);
            this.lblMinStay.TabIndex = 8;
            this.lblMinStay.Text = "[MinStay]";
            this.lblMinStay.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBeforeTax
            // 
            this.lblBeforeTax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBeforeTax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBeforeTax.Location = new System.Drawing.Point(445, 4);
            this.lblBeforeTax.Name = "lblBeforeTax";
            this.lblBeforeTax.Size = new System.Drawing.Size(78, 13);
            this.lblBeforeTax.TabIndex = 5;
            this.lblBeforeTax.Text = "[BeforeTax]";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.LightCyan;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(725, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 15);
            this.label1.TabIndex = 11;
            this.label1.Text = "!";
            this.label1.Visible = false;
            this.label1.MouseLeave += new System.EventHandler(this.label1_MouseLeave);
            // 
            // QuickBookingRoomItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Linen;
            this.Controls.Add(this.pnlMain);
            this.Name = "QuickBookingRoomItem";
            this.Size = new System.Drawing.Size(741, 22);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private Label lblAbbr;
        private Label lblTotal;
        private Label lblRateTypePackage;
        private Label lblTax;
        private Label lblAvgRate;
        private Panel pnlMain;
        private Label lblMaxOcc;
        private Label lblName;
        private Label lblMinStay;
        private Label lblBeforeTax;
        /// <summary>
        /// Hidden overlay that shows the full room name when lblName is clipped.
        /// </summary>
        private Label label1;
        private IContainer components;

        #endregion
    }
}
