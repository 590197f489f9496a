/*
 * Runs a modal dialog that adds an extra or an add-on package to an invoice, or edits an extra's
 * existing line item, with a chosen guest and an optional price adjustment. A static Show method
 * builds the form with the check-in date, which loads the add-on packages valid for that date, the
 * active extras, revenue accounts and a shared EntityCache. It then sets Invoice, which fills the
 * per-product price caches and loads the reservation's guests, and LineItem, and only then calls
 * AddBindings and SetProductView, because both read that state. While the dialog is open, control
 * events call UpdatePrice, which prices a single-item test invoice through Generate and pushes the
 * totals into BindingHelper for the total label. SaveItem writes line items or package containers
 * into the invoice and saves it, and the caller commits or cancels the invoice's parent edit from
 * the dialog result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using System.ComponentModel;
using Norvedex.Pms.UI.Win;
using Container = Norvedex.Pms.Business.Container;

namespace Norvedex.Pms.Client
{
    public partial class AddExtra : PmsForm
    {
        #region Fields

        Invoice _invoice = null;
        /// <summary>
        /// Null in add mode. After SaveItem adds a new extra it holds that new line item, so any
        /// later save from the same form instance updates it instead of adding another.
        /// </summary>
        LineItem _lineItem = null;
        /// <summary>
        /// These three collections are assigned only in the constructor, and only outside design
        /// mode.
        /// </summary>
        readonly ExtraCollection _extras;
        readonly List<Package> _packages;
        readonly RevenueAccountCollection _accounts;
        /// <summary>
        /// Supplied by ShowExtraForm before AddBindings wraps it in the cached search source for
        /// the autocomplete box.
        /// </summary>
        UserCollectionROLite _autoCompleteUsers;
        /// <summary>
        /// Loaded only when the invoice has assigned guests, so it can stay null. AddBindings uses
        /// that to disable the on-reservation option.
        /// </summary>
        UserCollection _guestsOnRes;
        /// <summary>
        /// Guest chosen through autocomplete, create or edit, or restored in AddBindings.
        /// SelectedUser returns it whenever the other-guest option is checked.
        /// </summary>
        User _otherGuest;
        
        /// <summary>
        /// Before and after tax prices of the extras/packages, keyed by product ID
        /// </summary>
        Dictionary<double, decimal> _beforeTaxPrices;
        /// <summary>
        /// Null until the Invoice setter first runs, which is how UpdatePrice knows the caches are
        /// not built yet. Both are rebuilt whenever the sale date changes.
        /// </summary>
        Dictionary<double, decimal> _afterTaxPrices;

        /// <summary>
        /// Created last in the constructor. DateSale_valueChanged treats null as "still
        /// constructing" and skips its refresh.
        /// </summary>
        LineItemGenerator _lineItemGenerator;
        EntityCache _cache;

        #endregion

        #region Properties

        /// <summary>
        /// Invoice to generate extras for
        /// </summary>
        public Invoice Invoice
        {
            get
            {
                return _invoice;
            }
            set
            {
                // Re-assigning the same invoice does nothing, so the caches and guest list are
                // built only once per distinct invoice.
                if (_invoice != value)
                {
                    _invoice = value;
                    // Prices use the current sale date. That is the check-in date set in the
                    // constructor, until AddBindings or the user changes it.
                    RefreshPriceCaches();

                    List<double> guestIds = _invoice.GetAllAssignedGuestIds();
                    // With no assigned guests the query is skipped and _guestsOnRes keeps its
                    // previous value, which is null on a fresh form.
                    if (guestIds.Count > 0)
                    {
                        _guestsOnRes = UserCollection.Get(guestIds);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the selected user or null if none is selected
        /// </summary>
        User SelectedUser
        {
            get
            {
                // The on-reservation path maps the combo entry back to the full User by ID. The
                // result is null when nothing is selected or the ID is not found.
                if (rbGuestOnRes.Checked)
                {
                    ReservationUsers ru = (ReservationUsers)ddlGuests.SelectedItem;
                    if (ru == null)
                    {
                        return null;
                    }
                    return _guestsOnRes.GetByID(ru.ID);
                }
                // For the other-guest option this is null until a guest has been picked or
                // created, which makes SaveItem refuse to save.
                return _otherGuest;
            }
        }

        /// <summary>
        /// Existing line item to edit
        /// </summary>
        LineItem LineItem
        {
            // Write-only. AddBindings and SaveItem read the field to tell edit mode from add mode,
            // so it must be set before AddBindings runs.
            set
            {
                _lineItem = value;
            }
        }

        #endregion

        #region Constructors

        public AddExtra(DateTime checkinDate)
        {
            // Must run first: every statement below touches the designer's controls.
            InitializeComponent();
            gridExtras.User = Session.UserSettings;
            gridExtras.ParentForm = Name;
            LoadFormPositions("AddExtraPositions", Session.UserSettings);

            // Outside design mode, the data queries and the price engine are skipped and their
            // fields stay null.
            if (!IsReallyDesignMode)
            {
                // The logic here should match the combo(s) in ChoosePackage
                SeasonCollection seasons = SeasonCollection.Get(Session.State.Token);
                _packages = new List<Package>();
                foreach (Package pkg in PackageCollection.Get(Session.State.Token, Package.PackageTypes.AddOn))
                {
                    // Keeps only add-on packages whose range check passes for the check-in date,
                    // passing 1 as the last argument.
                    if (pkg.IsPackageInRange(seasons, checkinDate, 1))
                    {
                        _packages.Add(pkg);
                    }
                }

                // Get active extras
                _extras = ExtraCollection.GetActive(Session.State.Token);

                // Report lookups
                _accounts = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId);

                _cache = new EntityCache();
                // Setting the date fires ValueChanged, but _lineItemGenerator is still null here,
                // so no price refresh happens yet.
                dateSale.Value = checkinDate;
                _cache.FeedExtras(_extras);
                _cache.FeedPackages(_packages);
                // The generator shares the cache fed just above, so package pricing sees the same
                // extras and packages as the grid.
                _lineItemGenerator = new LineItemGenerator(_cache);
            }

            // Lets the autocomplete control ask this form how tall its dropdown may be.
            autoComplete.QueryDropdownVerticalExtent = QueryDropdownVerticalExtent;
            gridExtras.User = Session.UserSettings;
            gridExtras.ParentForm = Name;
        }

        #endregion

        #region Binding
        
        /// <summary>
        /// Binding helper for line items
        /// </summary>
        class BindingHelper : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// Backing values for the total label. Each setter raises a change notification for
            /// TotalLabel.
            /// </summary>
            decimal _beforeTax;
            decimal _afterTax;

            public decimal TotalBeforeTax
            {
                get
                {
                    return _beforeTax;
                }
                set
                {
                    _beforeTax = value;
                    Raise();
                }
            }

            public decimal TotalAfterTax
            {
                get
                {
                    return _afterTax;
                }
                set
                {
                    _afterTax = value;
                    Raise();
                }
            }

            /// <summary>
            /// Returns a nicely formatted price with tax
            /// </summary>
            public string TotalLabel
            {
                // Example: before tax 10.00 and after tax 11.50 give "Total Price: $11.50 ($10.00
                // + $1.50 taxes)" under an en-US culture. The tax part is the difference of the
                // two totals.
                get { return string.Format("Total Price: {0} ({1} + {2} taxes)", _afterTax.ToString("C2"), _beforeTax.ToString("C2"), (TotalAfterTax - TotalBeforeTax).ToString("C2")); }
            }

            /// <summary>
            /// Always reports TotalLabel, whichever total changed, because that is the only
            /// property bound to a control.
            /// </summary>
            private void Raise()
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TotalLabel"));
                if (TotalLabelChanged != null)
                    TotalLabelChanged(this, EventArgs.Empty);
            }

            /// <summary>Raised with PropertyChanged("TotalLabel"), for the binding to TotalLabel.</summary>
            public event EventHandler TotalLabelChanged;

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion
        }

        /// <summary>
        /// Reservation user helper (since binding to a user collection doesn't work)
        /// </summary>
        private class ReservationUsers
        {
            #region Properties

            /// <summary>
            /// Shown in ddlGuests through ToString.
            /// </summary>
            public string Name { get; set; }

            public double ID { get; set; }

            #endregion

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Equality is by ID alone, so a freshly built instance with a matching ID is enough to
            /// select the existing combo entry.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }
                return ID == (obj as ReservationUsers).ID;
            }

            public override int GetHashCode()
            {
                // Hash matches Equals by using only the ID.
                return ID.GetHashCode();
            }
        }

        /// <summary>
        /// Shared by UpdatePrice, which writes the totals, and the lblTotal binding, which reads
        /// TotalLabel.
        /// </summary>
        readonly BindingHelper _binder = new BindingHelper();

        /// <summary>
        /// Adds bindings to the controls on the form
        /// </summary>
        private void AddBindings()
        {
            // Use current date if not in the past
            if (_invoice.Type == Invoice.InvoiceType.Reservation)
            {
                // For reservation invoices, the sale date is today once check-in has arrived,
                // otherwise the check-in date. With check-in tomorrow, tomorrow is used. The
                // assignment fires DateSale_valueChanged, which now rebuilds the price caches for
                // that date.
                if (DateTime.Now >= _invoice.CheckInDate)
                {
                    dateSale.Value = DateTime.Now;
                }
                else
                {
                    dateSale.Value = (DateTime)_invoice.CheckInDate;
                }
            }

            // Ties lblTotal to the binder's TotalLabel, so UpdatePrice never writes the label
            // directly.
            DefaultBind(lblTotal, _binder, "TotalLabel");

            // Bind guest drop down
            rbGuestOnRes.Enabled = (_guestsOnRes != null) && (_guestsOnRes.Count > 0);
            // With no guests on the reservation, only the other-guest option is available, and it
            // is pre-checked.
            rbOtherGuest.Checked = !rbGuestOnRes.Enabled;
            // Binding Enabled to each radio's Checked leaves only the input that belongs to the
            // checked option usable.
            ddlGuests.DataBindings.Add("Enabled", rbGuestOnRes, "Checked");
            autoComplete.DataBindings.Add("Enabled", rbOtherGuest, "Checked");

            // Guests are listed only when they were loaded from the invoice.
            if (_guestsOnRes != null)
            {
                foreach (User item in _guestsOnRes)
                {
                    ddlGuests.Items.Add(new ReservationUsers() { Name = item.FullName, ID = item.ID });
                }
            }

            // Autocomplete box
            autoComplete.AutocompleteSource = new UserAutocompleteSearchCached(_autoCompleteUsers);

            // Bind price radio buttons
            txtDiscountPrice.DataBindings.Add("Enabled", rbDiscount, "Checked");
            // The fixed-price box and its calculation type are usable only while "Override to" is
            // checked.
            txtFixedPrice.DataBindings.Add("Enabled", rbFixed, "Checked");
            ddlCalcType.DataBindings.Add("Enabled", rbFixed, "Checked");

            // Calculation types for the drop down
            ddlCalcType.DisplayMember = "Value";
            // Only the two fixed amount types are offered. GetAppliedAdjustment casts
            // SelectedValue back to AmountType.
            ddlCalcType.ValueMember = "Key";
            Dictionary<AmountType, string> calcDic = new Dictionary<AmountType, string>();
            calcDic.Add(AmountType.FixedBeforeTax, NameAttribute.GetValue(AmountType.FixedBeforeTax));
            calcDic.Add(AmountType.FixedAfterTax, NameAttribute.GetValue(AmountType.FixedAfterTax));
            ddlCalcType.DataSource = calcDic;
            
            // Populate existing data
            // Edit mode restores quantity, date, guest and adjustment from the existing line item.
            if (_lineItem != null)             // Editing an existing line item
            {
                // Edit mode restores the stored values before the dialog is shown.
                updnQuantity.Value = _lineItem.Quantity;
                dateSale.Value = _lineItem.Date;
                double? existingGuestId = _lineItem.AssignedToUserID ?? _invoice.PrimaryContactID.Value;
                if(existingGuestId != null)
                {
                    // A guest who is on the reservation is selected in the combo. Otherwise the
                    // line item's assigned user becomes the other guest and is shown as wait text.
                    User existingGuest = _guestsOnRes.GetByID(existingGuestId.Value);
                    if(existingGuest != null)
                    {
                        rbGuestOnRes.Checked = true;
                        ddlGuests.SelectedItem = new ReservationUsers() { Name = existingGuest.FullName, ID = existingGuest.ID };
                    }
                    else  // Selected user is not on the reservation
                    {
                        rbOtherGuest.Checked = true;
                        _otherGuest = _lineItem.AssignedToUser;
                        // Show the other guest in the autocomplete box
                        autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
                        autoComplete.WaitText = _otherGuest.FullName;
                    }
                }
                
                switch (_lineItem.AdjustmentType)
                {
                    case AmountType.None:
                        rbDefault.Checked = true;
                        break;
                    case AmountType.PercentageAdjust:
                        rbDiscount.Checked = true;
                        // Stored discounts are negative fractions, the inverse of
                        // GetAppliedAdjustment. For example, -0.15 × -100 shows "15.00".
                        txtDiscountPrice.Text = (_lineItem.AdjustmentValue * -100).ToString("F2");
                        break;
                    case AmountType.FixedBeforeTax:
                    case AmountType.FixedAfterTax:
                        rbFixed.Checked = true;
                        txtFixedPrice.Text = _lineItem.AdjustmentValue.ToString("F2");
                        // Restores whether the override amount was before or after tax.
                        ddlCalcType.SelectedValue = _lineItem.AdjustmentType;
                        break;
                }
            }
            else if(_invoice.PrimaryContactID != null) // Editing a package
            {
                // With no line item to restore, the invoice's primary contact becomes the default
                // assignee. Someone not on the reservation is loaded by ID and shown in the
                // autocomplete box.
                User user = _guestsOnRes.GetByID(_invoice.PrimaryContactID.Value);
                if (user != null)
                {
                    rbGuestOnRes.Checked = true;
                    ddlGuests.SelectedItem = new ReservationUsers() { Name = user.FullName, ID = user.ID };
                }
                else  // Selected user is not on the reservation
                {
                    rbOtherGuest.Checked = true;
                    _otherGuest = User.Get(_invoice.PrimaryContactID.Value);
                    // Show the other guest in the autocomplete box
                    autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
                    autoComplete.WaitText = _otherGuest.FullName;
                }
            }
        }
        
        private void AddExtra_Shown(object sender, EventArgs e)
        {
            if (_lineItem != null)
            {
                // Runs once the form is shown and overrides the first-row selection made by
                // SetProductView. If the product is not in the grid, that default selection stays.
                int index = gridExtras.FindIndex("ID", _lineItem.ProductID.Value);
                if (index >= 0)
                {
                    gridExtras.Rows[index].Selected = true;
                    gridExtras.FirstDisplayedScrollingRowIndex = index;
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Handles the cell formatting event for the extras grid
        /// </summary>
        private void gridExtras_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
        {
            // Only rows bound to a ProductBase are formatted. The price columns come from the
            // caches keyed by product ID, which RefreshPriceCaches fills for every extra and
            // package.
            ProductBase pb = gridExtras.Rows[e.RowIndex].DataBoundItem as ProductBase;
            if (pb == null)
            {
                return;
            }

            if (e.ColumnIndex == colProdBeforeTax.Index)
            {
                e.Value = _beforeTaxPrices[pb.ID];
            }
            else if (e.ColumnIndex == colProdAfterTax.Index)
            {
                e.Value = _afterTaxPrices[pb.ID];
            }
            else if (e.ColumnIndex == colProdAccount.Index)
            {
                // The account column shows the revenue account name, or blank when the ID is not
                // among the loaded accounts.
                RevenueAccount account = _accounts.GetByID(pb.RevenueAccountID.Value);
                if (account != null)
                {
                    e.Value = account.Name;
                }
                else
                {
                    e.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handler for validating that the price is a decimal
        /// </summary>
        private void Price_Validating(object sender, CancelEventArgs e)
        {
            // Delegates the decimal check to the shared PmsForm helper for both price boxes.
            PmsForm.ValidateDecimalText(sender, e);
        }

        private void btnSave_Click( object sender, EventArgs e )
        {
            // Only saves. The return value is ignored here, so a failed save shows its error and
            // leaves the dialog as it is.
            SaveItem();
        }

        private void btnSaveAndAdd_Click(object sender, EventArgs e)
        {
            bool retVal = SaveItem();
            if(!retVal) // don't close or reset screen
                return;
            // Setting DialogResult closes the modal form. ShowDialog then returns Retry, which
            // ShowExtraForm treats like OK and passes back to the caller.
            DialogResult = DialogResult.Retry; // this releases the dialog window
        }

        /// <summary>
        /// Returns true if the save was successful, or otherwise explained to the user, false
        /// </summary>
        private bool SaveItem()
        {
            // Every line item and package container is assigned to a user, so nothing is written
            // without one.
            if (SelectedUser == null)
            {
                ShowError("No User Assignment", "A user must be added to the invoice before you can add extras.");
                return false;
            }

            // With no single selected row, nothing is added, but the invoice is still saved and
            // true is returned.
            if (gridExtras.SelectedRows.Count == 1)
            {
                ProductBase item = gridExtras.SelectedRows[0].DataBoundItem as ProductBase;
                Extra extra = item as Extra;
                Package p = item as Package;
                if (extra != null)
                {
                    // A new extra goes to the invoice's extras container by default. If the
                    // invoice has packages, the AddExtraToPackage dialog can redirect it to
                    // another container through dest.
                    if (_lineItem == null)
                    {
                        // Check for add-on edit
                        Container dest = _invoice.ExtrasContainer;
                        if (_invoice.HasPackages)
                        {
                            AddExtraToPackage.ShowAddExtraToPackage(_invoice, this, out dest);
                        }

                        // The new item is kept in _lineItem, so a repeat save on this form updates
                        // it.
                        _lineItem = dest.LineItems.AddNew(Session.State.Token);
                    }
                    SetLineItemValues(_lineItem, extra, (int)updnQuantity.Value);
                }
                else
                {
                    if (p.DaysOfWeekRestriction != DaysInWeek.None)
                    {
                        // The day restriction is a flag set. Example: a Mon|Tue restriction and a
                        // Wednesday sale date give an empty AND, which differs from the Wednesday
                        // flag, so the save is refused.
                        if ((p.DaysOfWeekRestriction & dateSale.Value.DayOfWeek.ConvertDayOfWeek()) != dateSale.Value.DayOfWeek.ConvertDayOfWeek())
                        {
                            ShowError("Package Restriction", "The selected package has restriction on certain days of the week.");
                            return false;
                        }
                    }

                    // Expand the package's included products
                    Dictionary<double, decimal> beforeTax;
                    Dictionary<double, decimal> afterTax;
                    // Splits the package price across its included products for the sale date. The
                    // results are indexed by each link's ID.
                    PriceCalculator.CalculatePackageItemPrices(p, _extras, dateSale.Value, out beforeTax, out afterTax);
                    // Each unit of quantity becomes its own package container. A quantity of 3
                    // adds three containers, each with the selected user as its single adult.
                    for (int dupCount = 0; dupCount < updnQuantity.Value; dupCount++)
                    {
                        Container nc = _invoice.AddNewPackage();
                        nc.PackageID = p.ID;
                        nc.AdultIds.Add(SelectedUser.ID);
                        nc.AdultCount = 1;
                        nc.Name = p.Name;
                        nc.Description = p.Description;

                        // Populate line items
                        foreach (PackageExtraLink link in p.LinkedExtras)
                        {
                            LineItem li = nc.LineItems.AddNew(Session.State.Token);
                            // Each included extra gets quantity 1. Its unit price is then replaced
                            // by the package share calculated above, while the adjustment still
                            // comes from the price options on the form.
                            SetLineItemValues(li, _extras.GetByID(link.ProductId), 1);
                            li.UnitPrice = beforeTax[link.ID];
                        }
                    }
                }
            }

            // Save is reached after every successful add or edit, and the method then reports
            // success.
            Save(_invoice);
            return true;
        }

        private void SetLineItemValues(LineItem li, Extra ex, int quantity)
        {
            li.Type = LineItem.LineItemType.Extra;
            li.InvoiceID = _invoice.ID;
            li.Date = dateSale.Value;
            li.ProductID = ex.ID;
            // SaveItem has already checked that SelectedUser is not null.
            li.AssignedToUserID = this.SelectedUser.ID;

            // Price
            li.UnitPrice = ex.Price.Round();
            li.Quantity = quantity;
            decimal calcValue;
            AmountType calcType;
            // Uses the same parsed adjustment as the live total, so the saved item matches the
            // price the user saw.
            GetAppliedAdjustment(out calcValue, out calcType);
            li.AdjustmentType = calcType;
            li.AdjustmentValue = calcValue;

            // Tax breakdown
            li.TaxBreakdown = TaxBreakdown.New(
                _cache.GetTaxBreakdown(dateSale.Value, ex.TaxPlan.ID)
                , _invoice.IsTaxExempt
                );

            li.Name = ex.Name;
            li.Description = ex.Description;
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {

        }

        #region Price/Tax/Display logic

        private void AddExtra_FormClosing( object sender, FormClosingEventArgs e )
        {
        }

        /// <summary>
        /// Refreshes cache for extras/package prices with current effective dates.
        /// </summary>
        private void RefreshPriceCaches()
        {
            // The dictionaries are replaced rather than cleared, so every cached price reflects
            // the current sale date.
            _afterTaxPrices = new Dictionary<double, decimal>();
            _beforeTaxPrices = new Dictionary<double, decimal>();
            foreach (Extra ex in _extras)
            {
                CachePrice(ex);
            }
            foreach (Package pkg in _packages)
            {
                CachePrice(pkg);
            }
        }

        /// <summary>
        /// Caches a price for an extra/package (before/after tax)
        /// </summary>
        private void CachePrice(ProductBase pb)
        {
            // Prices one unit with no adjustment. Amount gives the before-tax figure and Total the
            // after-tax figure.
            InvoiceLite il = Generate(pb, AmountType.None, 0, 1);

            _beforeTaxPrices[pb.ID] = il.Amount;
            _afterTaxPrices[pb.ID] = il.Total;
        }

        /// <summary>
        /// Sets the grid to either extras or packages only
        /// </summary>
        /// <param name="showExtras"></param>
        private void SetProductView(bool showExtras)
        {
            // The package view disables "Override to" and "Save & Add Another", and falls back to
            // Default if Override was checked. The account column is shown only for extras.
            gridExtras.AutoGenerateColumns = false; // the designer's columns only
            if(showExtras)
            {
                Text = ((_lineItem == null) ? "Add" : "Edit") + " Extra";
                gridExtras.DataSource = _extras;
                gridExtras.Columns[colProdAccount.Name].Visible = true;
                rbFixed.Enabled = true;
            }
            else
            {
                Text = ((_lineItem == null) ? "Add" : "Edit") + " Add-On Package";
                gridExtras.DataSource = _packages;
                gridExtras.Columns[colProdAccount.Name].Visible = false;
                rbFixed.Enabled = false;
                btnSaveAndAdd.Visible = false;
                if (rbFixed.Checked)
                {
                    rbDefault.Checked = true;
                }
            }

            // Select the first row (to activate the dialog)
            gridExtras.ClearSelection();
            if (gridExtras.Rows.Count > 0)
            {
                gridExtras.Rows[0].Selected = true;
            }
        }

        /// <summary>
        /// Generate a test invoice with the currently selected items
        /// </summary>
        private InvoiceLite Generate(ProductBase item, AmountType adjustType, decimal adjustAmount, decimal quantity)
        {
            Extra ex = item as Extra;
            Package p = item as Package;

            InvoiceLite il = new InvoiceLite();
            // A package is expanded by the generator with the adjustment and sale date, and the
            // same container is added once per whole unit of quantity. An extra becomes one line
            // item carrying the quantity, inside an Extra container.
            if (ex == null) // is package
            {
                ContainerLite container = _lineItemGenerator.GenerateAddonPackage(p, adjustType, adjustAmount, dateSale.Value);
                for (int i = 0; i < (int)quantity; i++)
                    il.Containers.Add(container);
            }
            else // is extra
            {
                LineItemLite li = new LineItemLite(ex, _cache.GetTaxBreakdown(dateSale.Value, ex.TaxPlanID));
                li.AdjustmentType = adjustType;
                li.AdjustmentValue = adjustAmount;
                li.Quantity = quantity;
                ContainerLite c = new ContainerLite(Norvedex.Pms.Business.Container.ContainerType.Extra,
                    new LineItemLite[] { li });
                il.Containers.Add(c);
            }
            // Totals are computed here, after all containers have been added.
            il.RecalculateTaxes(false, true, true);
            return il;
        }

        /// <summary>
        /// Event handler - when the price should be updated
        /// </summary>
        private void UpdatePrice(object sender, EventArgs e)
        {
            UpdatePrice();
        }

        /// <summary>
        /// Updates the price display
        /// </summary>
        private void UpdatePrice()
        {
            // If caches aren't built fully
            if (gridExtras.SelectedRows.Count <= 0 || _beforeTaxPrices == null)
            {
                return;
            }

            if (updnQuantity.Value < 0)
            {
                updnQuantity.Value = 0;
                return;
            }

            if (updnQuantity.Value > 10000)
            {
                updnQuantity.Value = 10000;
                return;
            }

            ProductBase item = gridExtras.SelectedRows[0].DataBoundItem as ProductBase;
            decimal quantity = updnQuantity.Value;

            // Update price
            decimal calcValue;
            AmountType calcType;
            GetAppliedAdjustment(out calcValue, out calcType);

            // Prices the selected product with the current quantity and adjustment through the
            // same path used for the cached list prices.
            InvoiceLite il = Generate(item, calcType, calcValue, quantity);
            // Each setter notifies separately, so the label briefly combines the new before-tax
            // total with the old after-tax total.
            _binder.TotalBeforeTax = il.Amount;
            _binder.TotalAfterTax = il.Total;
        }

        private void GetAppliedAdjustment(out decimal adjustment, out AmountType adjustmentType)
        {
            // The defaults stand for "Use Default", and also when the text does not parse, because
            // TryParse then yields 0 and the type stays None.
            adjustment = 0;
            adjustmentType = AmountType.None;
            if (rbFixed.Checked)
            {
                // if txtFixedPrice.Text is not a decimal, the default is used
                if (decimal.TryParse(txtFixedPrice.Text, out adjustment))
                {
                    adjustmentType = (AmountType)ddlCalcType.SelectedValue;
                }
            }
            else if (rbDiscount.Checked)
            {
                // if txtDiscountPrice.Text is not a decimal, the default is used
                if (decimal.TryParse(txtDiscountPrice.Text, out adjustment))
                {
                    // A percentage becomes a negative fraction: 15 gives -0.15, the form
                    // AddBindings reverses for display.
                    adjustment = (adjustment / 100) * -1;
                    adjustmentType = AmountType.PercentageAdjust;
                }
            }

            // Every branch passes through the same Round extension before the value is used or
            // stored.
            adjustment = adjustment.Round();
        }
        
        /// <summary>
        /// Returns the height of the autocomplete dropdown so that it does not go off the bottom of the window
        /// </summary>
        int QueryDropdownVerticalExtent( AutocompleteNamePanel sender )
        {
            int x = 0;
            int y;

            // Use the bottom of the form to determine how high the auto complete dropdown box can go
            Size formSize = ClientSize;
            Point formBottom = PointToScreen(new Point(x, formSize.Height)); // correct coordinates given x, y
            // This is the vertical distance in screen pixels from the top of the autocomplete box
            // to the bottom of the client area. Example: a form bottom at Y 700 and a box top at Y
            // 450 give 250, minus the bottom padding.
            y = formBottom.Y - autoComplete.PointToScreen(Point.Empty).Y;

            // Subtract out any padding that was defined at design time
            y -= Padding.Bottom;

            return y;
        }

        /// <summary>
        /// Event handler for autocomplete activation
        /// </summary>
        /// <param name="search">The source for the data</param>
        /// <param name="index">Row position in the source that was activated</param>
        void autoComplete_ItemActivated( IAutocompleteSearch search, int index )
        {
            // The value in column 4 of the activated row is unboxed as a double user ID and
            // fetched as a full User.
            double userID = (double)search.GetObject(index, 4);
            SetOtherGuest(User.Get(userID));
        }

        private void SetOtherGuest(User user)
        {
            // Stores the guest and shows the name in Waiting mode instead of the search box.
            _otherGuest = user;
            autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Waiting;
            autoComplete.WaitText = _otherGuest.FullName;
        }

        /// <summary>
        /// Event handler - create clicked
        /// </summary>
        private void autoComplete_CreateClicked(object sender, EventArgs e)
        {
            // A new user is adopted only if the customer dialog returns OK.
            User u = User.New(Session.State.Token);
            if (CustomerEdit.ShowCustomerEdit(ref u, true, this) == DialogResult.OK)
            {
                SetOtherGuest(u);
            }
        }

        /// <summary>
        /// Event handler - edit clicked
        /// </summary>
        private void autoComplete_EditClicked(object sender, EventArgs e)
        {
            // _otherGuest is passed by reference, so the dialog can replace it before the display
            // is refreshed.
            if (CustomerEdit.ShowCustomerEdit(ref _otherGuest, false, this) == DialogResult.OK)
            {
                SetOtherGuest(_otherGuest);
            }
        }

        #endregion
        #region Static helper methods

        /// <summary>
        /// Shows add extras dialog box
        /// </summary>
        /// <returns></returns>
        public static DialogResult ShowAddExtra(ref Invoice invoice
            , UserCollectionROLite autoCompleteUsers
            , Control owner)
        {
            LineItem li = null;
            // Add mode: a null line item and the extras view.
            return ShowExtraForm(ref invoice, ref li, autoCompleteUsers, owner, false);
        }

        /// <summary>
        /// Shows add package dialog box
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="autoCompleteUsers"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static DialogResult ShowAddAddOnPackage(ref Invoice invoice
            , UserCollectionROLite autoCompleteUsers
            , Control owner)
        {
            LineItem li = null;
            // Add mode with the packages view, where SaveItem builds package containers.
            return ShowExtraForm(ref invoice, ref li, autoCompleteUsers, owner, true);
        }

        /// <summary>
        /// Shows edit line item dialog box.  Line item is for an extra only.  No packages are allowed because they do
        /// not have a line item.
        /// </summary>
        /// <returns></returns>
        public static DialogResult ShowEditExtra(ref Invoice invoice
            , ref LineItem lineItem
            , UserCollectionROLite autoCompleteUsers
            , Control owner)
        {
            // Edit mode always uses the extras view, because only extras have a line item.
            return ShowExtraForm(ref invoice, ref lineItem, autoCompleteUsers, owner, false);
        }

        private static DialogResult ShowExtraForm(ref Invoice invoice
            , ref LineItem lineItem
            , UserCollectionROLite autoCompleteUsers
            , Control owner
            , bool showPackages)
        {
            // Stays Abort if the dialog never returns a result.
            DialogResult ret = DialogResult.Abort;

            owner.Cursor = Cursors.WaitCursor;

            // An invoice with a parent is inside an edit on that parent. The dialog result decides
            // whether that edit is applied or cancelled.
            bool wasEdit = (invoice.Parent != null);
            using ( AddExtra f = new AddExtra( invoice.CheckInDate.Value ) )
            {
                // The order matters: the users must be set before AddBindings builds the
                // autocomplete source, and Invoice and LineItem must be set before AddBindings and
                // SetProductView read them.
                f._autoCompleteUsers = autoCompleteUsers;

                f.Invoice = invoice;
                f.LineItem = lineItem;

                f.AddBindings();
                f.SetProductView(!showPackages);
                ret = f.ShowDialog( owner );

                if ( ret == DialogResult.OK || ret == DialogResult.Retry )
                {
                    // OK and Retry both commit the parent's edit. Any other result rolls it back.
                    if ( wasEdit )
                    {
                        invoice.Parent.ApplyEdit( );
                    }
                }
                else
                {
                    if ( wasEdit )
                    {
                        invoice.Parent.CancelEdit( );
                    }
                }
            }

            // The wait cursor stays up from construction through the whole dialog and is reset
            // here.
            owner.Cursor = Cursors.Default;

            return ret;
        }

        #endregion

        #region Filter logic

        /// <summary>
        /// Logic for the item list
        /// </summary>
        private void gridExtras_KeyUp(object sender, KeyEventArgs e)
        {
            // Only letter and digit keys jump. The scan stops at the first row whose lowercased
            // name sorts after the key. With "apple", "banana", "coffee" and the key "c", "coffee"
            // compares greater, so row 2 is chosen. If no name is greater, the last row is chosen.
            char pressed = (char)e.KeyData;
            if (char.IsLetterOrDigit(pressed))
            {
                string search = pressed.ToString().ToLower();

                int targetIndex = 0;
                for (int index = 0; index < gridExtras.Rows.Count; index++)
                {
                    ProductBase pb = gridExtras.Rows[index].DataBoundItem as ProductBase;
                    string pn = pb.Name.ToLower();
                    targetIndex = index;
                    if (pn.CompareTo(search) > 0)
                    {
                        break;
                    }
                }

                gridExtras.SelectSingleRow(targetIndex);
                if (targetIndex == 0)
                {
                    gridExtras.FirstDisplayedScrollingRowIndex = 0;
                }
                else
                {
                    // Scrolls so that one row above the target stays visible.
                    gridExtras.FirstDisplayedScrollingRowIndex = targetIndex - 1;
                }
                // Column 1 is the visible item-name column, since column 0 holds the hidden ID.
                gridExtras.CurrentCell = gridExtras[1, targetIndex];
            }
        }

        #endregion

        private void DateSale_valueChanged(object sender, EventArgs e)
        {
            // A null generator means the constructor is still running, before prices can be
            // computed.
            if (_lineItemGenerator != null)             // Make sure this controls first creation
            {
                RefreshPriceCaches();
                // Repainting the group makes the grid reformat its price cells from the rebuilt
                // caches, and UpdatePrice then recomputes the total for the new date.
                grpExtras.Refresh();
                UpdatePrice();
            }
        }
    }
}
