/*
 * Shows a modal list of packages in a read-only grid and lets the user add, edit, copy and delete
 * them. ShowPackagesList builds the form and assigns the Packages property, which fills a
 * per-package season cache and binds the grid. The CellFormatting handler then renders each
 * package's restrictions as readable text, using the rate types, extras and rooms loaded once in
 * the constructor. After a confirmed add, edit or copy, the whole collection is saved, the grid is
 * rebound to the collection Save returns, and the season cache is rebuilt, so _packages, the
 * grid's DataSource and _seasonsCache must always change together.
 */
namespace Norvedex.Pms.Client
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using Business;

    using Norvedex.Common;
    using Norvedex.Common.UI.Win;

    using Norvedex.Pms.Client.Properties;

    using Norvedex.Pms.UI.Win;

    using Collection = Norvedex.Common.BusinessCollectionBase;
    using System.Collections.Generic;

    /// <summary>
    /// The packages list.
    /// </summary>
    public class PackageList : PmsForm
    {
        #region Private Fields

        /// <summary>
        /// The _packages.
        /// </summary>
        private PackageCollection _packages;

        /// <summary>
        /// The _rate types.
        /// </summary>
        private RateTypeCollection _rateTypes;

        /// <summary>
        /// The _extras.
        /// </summary>
        private ExtraCollection _extras;

        /// <summary>
        /// The _rooms.
        /// </summary>
        private RoomCollection _rooms;

        /// <summary>
        /// Packages' seasons cache
        /// </summary>
        private Dictionary<double, Season> _seasonsCache;

        #endregion

        #region Control-generated method stubs

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the packages list.
        /// </summary>
        public PackageList()
        {
            // Must run first: the grid, the columns and the toolbar used by every later line are
            // created here.
            InitializeComponent();
            gridPackages.User = Session.UserSettings;
            gridPackages.ParentForm = Name;
            // Restores the saved form and control layout stored under the "PackagesListPositions"
            // key of the current user's settings.
            LoadFormPositions("PackagesListPositions", Session.UserSettings);
            gridPackages.Select();
            // These lookup collections are loaded once per form and are not reloaded after saves.
            // _rooms also serves as the reference count for the "Any" test in the room column, and
            // the extras column skips links whose ID is not found in _extras.
            _rateTypes = RateTypeCollection.Get(Session.State.Token);
            _extras = ExtraCollection.GetActive(Session.State.Token);
            _rooms = RoomCollection.GetEvenDisabled(Session.State.Token);
        }

        #endregion        

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Packages.
        /// </summary>
        public PackageCollection Packages
        {
            get
            {
                return _packages;
            }

            set
            {
                // This is a reference comparison, so assigning the same collection again does not
                // rebuild the cache or add bindings a second time.
                if (_packages != value)
                {
                    _packages = value;                    
                    // The cache is built before AddBindings so that it already exists when the
                    // grid first formats the date column.
                    RefreshSeasonsCache();
                    AddBindings();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the value of certain cells to a format that's more accessible.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void gridPackages_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            // The hidden ID column carries the package ID. A row with no ID keeps its default
            // formatting.
            if (gridPackages.Rows[e.RowIndex].Cells[colPackageID.Name].Value == null)
                return;

            // The cast assumes the ID cell holds a boxed double. A package that is not in
            // _packages leaves the cell unformatted.
            var package = _packages.GetByID((double)gridPackages.Rows[e.RowIndex].Cells[colPackageID.Name].Value);            

            if (package == null)
                return;

            // Only the derived columns are handled below. The name, type and ID columns fall
            // through unchanged.
            if (e.ColumnIndex == colDateAvail.Index)
            {
                // Only the first season from the cache is shown. For example, FromMonth 6, FromDay
                // 1, ToMonth 8 and ToDay 31 render as "6/1 — 8/31". A package with no seasons
                // shows Messages.Any.
                if(_seasonsCache.ContainsKey(package.ID))
                    e.Value = string.Format("{0}/{1} — {2}/{3}",
                                            _seasonsCache[package.ID].FromMonth,
                                            _seasonsCache[package.ID].FromDay,
                                            _seasonsCache[package.ID].ToMonth,
                                            _seasonsCache[package.ID].ToDay);
                else
                    e.Value = Messages.Any;                    

            }

            else if (e.ColumnIndex == colDayAvailability.Index)
            {

                DaysInWeek daysOfWeek = package.DaysOfWeekRestriction;

                // This mask has all seven day flags set.
                DaysInWeek anyDayOfWeek = DaysInWeek.Sunday | DaysInWeek.Monday | DaysInWeek.Tuesday | DaysInWeek.Wednesday
                                          | DaysInWeek.Thursday | DaysInWeek.Friday | DaysInWeek.Saturday;

                // Having every day set and having no day set both mean "unrestricted", so both
                // show Messages.Any.
                if (daysOfWeek == anyDayOfWeek || daysOfWeek == 0)
                {
                    e.Value = Messages.Any;
                    return;
                }

                // Days are listed from Monday to Sunday, whatever the flag order. A separator is
                // added only when text already exists. For example, Monday|Wednesday|Sunday gives
                // "Mon, Wed, Sun".
                StringBuilder days = new StringBuilder();

                if ((daysOfWeek & DaysInWeek.Monday) != 0)
                    days.Append("Mon");
                if ((daysOfWeek & DaysInWeek.Tuesday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Tue");
                }
                if ((daysOfWeek & DaysInWeek.Wednesday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Wed");
                }
                if ((daysOfWeek & DaysInWeek.Thursday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Thu");
                }
                if ((daysOfWeek & DaysInWeek.Friday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Fri");
                }
                if ((daysOfWeek & DaysInWeek.Saturday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Sat");
                }
                if ((daysOfWeek & DaysInWeek.Sunday) != 0)
                {
                    if (days.Length > 0)
                        days.Append(", ");
                    days.Append("Sun");
                }

                e.Value = days.ToString();

            }
            
            else if (e.ColumnIndex == colRateAvail.Index)
            {
                
                // The column has no bound property, so += starts from an empty value and
                // concatenates the names. The comma is dropped when the ID equals the last ID in
                // the list. For example, IDs [3, 7] give "Name3, Name7". An empty list means
                // Messages.Any.
                if(package.RestrictToRateTypeIds.Count > 0)
                    foreach (double rtid in package.RestrictToRateTypeIds)
                        e.Value += _rateTypes.GetByID(rtid).Name + (rtid !=  package.RestrictToRateTypeIds[package.RestrictToRateTypeIds.Count-1] ? ", " : "");
                else 
                {
                    e.Value = Messages.Any;
                    return;
                }
            

            }
            else if (e.ColumnIndex == colLengthAvail.Index)
            {

                // Each limit is nullable and is shown only when it is above zero. The singular
                // "day" is used for exactly 1. For example, a minimum of 2 and a maximum of 1 give
                // "Min 2 days, Max 1 day". If neither limit applies, the cell shows Messages.Any.
                var result = "";
                if(package.MinimumReservationLength != null && package.MinimumReservationLength > 0)
                    result = string.Format("Min {0}{1}", package.MinimumReservationLength, package.MinimumReservationLength > 1 ? " days" : " day");

                if(package.MaximumReservationLength != null && package.MaximumReservationLength > 0)
                    result += string.Format("{0}Max {1}{2}", !string.IsNullOrEmpty(result) ? ", " : "", package.MaximumReservationLength, package.MaximumReservationLength > 1 ? " days" : " day");                
                if(string.IsNullOrEmpty(result))
                    result = Messages.Any;

                e.Value = result;            

            }
                
            else if (e.ColumnIndex == colRoomAvail.Index)
            {
                // Add-on packages always show "Any". For other packages, "Any" means the count of
                // linked rooms equals the count of rooms in _rooms; the test compares counts only,
                // not which rooms they are.
                if(package.PackageType == Package.PackageTypes.AddOn || package.LinkedRooms.Count == _rooms.Count)
                {
                    e.Value = Messages.Any;
                    return;
                }
                // Each linked room's name is appended, followed by a comma unless the link's ID
                // matches the last link's ID.
                foreach(PackageRoomLink roomLink in package.LinkedRooms)                
                    e.Value += _rooms.GetByID(roomLink.ProductId).Name + (roomLink.ID != package.LinkedRooms[package.LinkedRooms.Count-1].ID ? ", " : "");
            
            }
            else if (e.ColumnIndex == colBEAvail.Index)
            {
                // The booking engine column is a plain Yes/No taken from AvailableOnline.
                if (package.AvailableOnline)
                {
                    e.Value = "Yes";
                    return;
                }
                e.Value = "No";
                return;
            }
            else if (e.ColumnIndex == colExtras.Index) 
            {
            
                // Links whose extra is not in _extras are skipped. A comma is added only once the
                // cell already holds a non-empty string, and a package with no found extras leaves
                // the value as it was.
                foreach(PackageExtraLink extraLink in package.LinkedExtras)                
                {
                    var extra = _extras.GetByID(extraLink.ProductId);
                    if (extra != null)
                        e.Value = (string.IsNullOrEmpty(e.Value as string) ? "" : e.Value + ", ") + extra.Name;
                }
            }

            
        }

        /// <summary>
        /// Adds Bindings.
        /// </summary>        
        private void AddBindings()
        {
            // Only the designer's columns are used. Columns without a DataPropertyName are filled
            // entirely by gridPackages_CellFormatting.
            gridPackages.AutoGenerateColumns = false; // the designer's columns only
            gridPackages.DataSource = _packages;

            // The toolbar's enabled state follows the grid selection: edit and copy need exactly
            // one selected row, while delete needs at least one.
            toolbarAddEdDel.DataBindings.Add("EditEnabled", gridPackages, "HasSingleSelectedRow");
            toolbarAddEdDel.DataBindings.Add("DeleteEnabled", gridPackages, "HasSelectedRows");
            toolbarAddEdDel.DataBindings.Add("CopyEnabled", gridPackages, "HasSingleSelectedRow");

            // The grid's right-click menu is the toolbar's derived menu, so it offers the same
            // commands.
            gridPackages.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;
        }

        /// <summary>
        /// Close button's Click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Delegates to the base form's Save with the current collection.
            Save(_packages);
        }

        /// <summary>
        /// The packages' list's form closing event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void PackagesList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel is called on the collection only when the form closes with a Cancel dialog
            // result.
            if (DialogResult == DialogResult.Cancel)
            {
                Cancel(_packages);
            }
        }

        /// <summary>
        /// Add Button click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void toolbarAddEdDel_AddClick(object sender, System.EventArgs e)
        {
            try
            {
                // BeginEdit and ApplyEdit bracket the editor dialog. If anything throws, ApplyEdit
                // is skipped; the error is logged and a message is shown instead.
                gridPackages.BeginEdit();

                // The editor receives the collection itself, along with the lookup collections, so
                // the new package is created in the collection bound to the grid.
                DialogResult result = PackageEdit.ShowPackageAdd(_packages, _rateTypes, _rooms, _extras, this);

                if (result == DialogResult.OK)
                {                    
                    // Runs only on OK, so a cancelled add triggers no save.
                    SaveAndUpdateDataSource();                    
                }

                gridPackages.ApplyEdit();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add package", ex);
                ShowMessage(this, "There was a problem adding the package, and the operation failed.");
            }
        }

        /// <summary>
        /// Packages grid's "cell fired" event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void gridPackages_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row has RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                EditPackage();
            }
        }

        /// <summary>
        /// Packages grid's key-down event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void gridPackages_KeyDown(object sender, KeyEventArgs e)
        {
            // Setting Handled keeps the grid from also acting on the Return key. The editor opens
            // only when a row is selected.
            if (e.KeyCode == Keys.Return && gridPackages.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditPackage();
            }
        }

        /// <summary>
        /// Edit Button click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void toolbarAddEdDel_EditClick(object sender, System.EventArgs e)
        {
            EditPackage();
        }
        
        /// <summary>
        /// Opens the selected package into a form for editing.
        /// </summary>
        private void EditPackage()
        {
            gridPackages.BeginEdit();

            // Precondition: at least one row must be selected, because SelectedRows[0] is read
            // directly. The ID cast follows the same rule as in gridPackages_CellFormatting.
            Package package = _packages.GetByID((double)gridPackages.SelectedRows[0].Cells[colPackageID.Name].Value);

            DialogResult result = PackageEdit.ShowPackageEdit(package, _rateTypes, _rooms, _extras, this);

            if (result == DialogResult.OK)
            {                
                SaveAndUpdateDataSource();                
            }

            gridPackages.ApplyEdit();
        }

        /// <summary>
        /// Delete Button click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void toolbarAddEdDel_DeleteClick(object sender, System.EventArgs e)
        {
            // DeleteEntityFromGrid is given Messages.Package, and the season cache is rebuilt only
            // when it reports a deletion.
            if (DeleteEntityFromGrid<ProductBase>(gridPackages, colPackageID.Name, _packages, Messages.Package))
                RefreshSeasonsCache();
        }
   
        /// <summary>
        /// The toolbarAddEdDel's CopyClick event handler. Copies the selected package and opens it for editing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments.</param>
        private void toolbarAddEdDel_CopyClick(object sender, System.EventArgs e)
        {
            // The selected package is cloned, and the clone is then looked up by ID in a freshly
            // loaded collection, so the clone must already exist in the stored data to be found.
            Package selected = _packages.GetByID((double)gridPackages.SelectedRows[0].Cells[colPackageID.Name].Value);
                
            Package copy = selected.Clone();            

            // The reload replaces _packages. The grid and the season cache are rebound and rebuilt
            // right away so that they match the new collection.
            _packages = PackageCollection.Get(Session.State.Token);
            gridPackages.DataSource = _packages;
            RefreshSeasonsCache(); 
        
            // need to find the position of the copied package, because it will be placed in an alphabetical order upon cloning
            int? newIndex = null;
            // This is a linear scan over the rows that compares IDs as strings, because the row
            // order after the reload is not known in advance.
            foreach (DataGridViewRow row in gridPackages.Rows)
            {                
                if (row.Cells[colPackageID.Name].Value.ToString() == copy.ID.ToString())
                {
                    newIndex = row.Index;
                    break;
                }                
            }

            // If the copy's row is not found, nothing further happens and no editor opens.
            if (newIndex != null)
            {
                gridPackages.SelectSingleRow((int)newIndex);
                Package package = _packages.GetByID(copy.ID);
                DialogResult result = PackageEdit.ShowPackageEdit(package, _rateTypes, _rooms, _extras, this);

                if (result == DialogResult.OK)
                {
                    SaveAndUpdateDataSource();
                }
                else
                {
                    // If editing the copy is not confirmed, the copy is deleted again. This call
                    // passes no message argument, and the cache is rebuilt only if the deletion
                    // succeeds.
                    if (DeleteEntityFromGrid<ProductBase>(gridPackages, colPackageID.Name, _packages))
                        RefreshSeasonsCache(); 
                }

                gridPackages.ApplyEdit();
            }
                            
        }

        /// <summary>
        /// Saves and rebinds data source.
        /// </summary>
        private void SaveAndUpdateDataSource()
        {
            // Save returns a collection that replaces _packages. Rebinding the grid and rebuilding
            // the cache keep all three in step with that returned collection.
            _packages = (PackageCollection)_packages.Save();
            gridPackages.DataSource = _packages;
            RefreshSeasonsCache();
        }

        /// <summary>
        /// Sets the collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        protected override void SetCollection(Collection collection)
        {
            // Only the field is replaced here: the grid is not rebound and the season cache is not
            // rebuilt.
            _packages = (PackageCollection)collection;            
        }  

        /// <summary>
        /// The cache is rebuilt from scratch each time. It keeps only the first season ID per
        /// package, fetched with Season.Get, and packages without seasons are absent from it, so
        /// they show "Any".
        /// </summary>
        private void RefreshSeasonsCache()
        {
            _seasonsCache = new Dictionary<double, Season>();
            foreach (Package package in _packages)
                if (package.SeasonIds.Count > 0)
                    _seasonsCache.Add(package.ID, Season.Get(package.SeasonIds[0]));
        }
   
        /// <summary>
        /// Static method for displaying a packages list.
        /// </summary>
        /// <param name="packages">The packages.</param>
        /// <param name="owner">The owner.</param>
        public static void ShowPackagesList(PackageCollection packages, Control owner)
        {
            // The wait cursor covers the constructor's lookup loading. It is reset after the modal
            // dialog closes.
            owner.Cursor = Cursors.WaitCursor;
            using (PackageList view = new PackageList())
            {
                // Assigning this property builds the season cache and the bindings before the
                // dialog is shown.
                view.Packages = packages;
                view.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }

        #endregion

        #region Control-generated stub methods

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The packages grid.
        /// </summary>
        private Norvedex.Pms.UI.Win.PmsDataGridView gridPackages;

        /// <summary>
        /// The copy/add/edit/delete toolbar.
        /// </summary>
        private CopyAddEditDeletePanel toolbarAddEdDel;

        /// <summary>
        /// The close button.
        /// </summary>
        private Norvedex.Common.UI.Win.XButton btnClose;

        private System.Windows.Forms.DataGridViewTextBoxColumn colPackageID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPackageName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPackageType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDateAvail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDayAvailability;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRateAvail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLengthAvail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomAvail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBEAvail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExtras;

        /// <summary>
        /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, before
            // the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridPackages = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colPackageID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPackageName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPackageType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDateAvail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDayAvailability = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRateAvail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLengthAvail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoomAvail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBEAvail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExtras = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            this.toolbarAddEdDel = new Norvedex.Pms.Client.CopyAddEditDeletePanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).BeginInit();
            this.SuspendLayout();
            // 
            // gridPackages
            // 
            this.gridPackages.AllowUserToAddRows = false;
            this.gridPackages.AllowUserToDeleteRows = false;
            this.gridPackages.AllowUserToOrderColumns = true;
            this.gridPackages.AllowUserToResizeRows = false;
            dataGridViewCellStyle16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridPackages.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle16;
            this.gridPackages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridPackages.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridPackages.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridPackages.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle17;
            this.gridPackages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridPackages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPackageID,
            this.colPackageName,
            this.colPackageType,
            this.colDateAvail,
            this.colDayAvailability,
            this.colRateAvail,
            this.colLengthAvail,
            this.colRoomAvail,
            this.colBEAvail,
            this.colExtras});
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle22.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle22.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridPackages.DefaultCellStyle = dataGridViewCellStyle22;
            this.gridPackages.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridPackages.Location = new System.Drawing.Point(12, 36);
            this.gridPackages.MultiSelect = false;
            this.gridPackages.Name = "gridPackages";
            this.gridPackages.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridPackages, true);
            this.gridPackages.ReadOnly = true;
            this.gridPackages.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridPackages.RowHeadersVisible = false;
            this.gridPackages.RowTemplate.Height = 17;
            this.gridPackages.SaveColumnFormatData = false;
            this.gridPackages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridPackages.ShowCellErrors = false;
            this.gridPackages.ShowCellToolTips = false;
            this.gridPackages.ShowEditingIcon = false;
            this.gridPackages.ShowRowErrors = false;
            this.gridPackages.Size = new System.Drawing.Size(980, 295);
            this.gridPackages.TabIndex = 31;
            this.gridPackages.User = null;
            this.gridPackages.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPackages_CellDoubleClick);
            this.gridPackages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridPackages_KeyDown);
            this.gridPackages.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridPackages_CellFormatting);
            // 
            // colPackageID
            // 
            this.colPackageID.DataPropertyName = "ID";
            this.colPackageID.HeaderText = "ID";
            this.colPackageID.Name = "colPackageID";
            this.colPackageID.ReadOnly = true;
            this.colPackageID.Visible = false;
            // 
            // colPackageName
            // 
            this.colPackageName.DataPropertyName = "Name";
            this.colPackageName.HeaderText = "Name";
            this.colPackageName.Name = "colPackageName";
            this.colPackageName.ReadOnly = true;
            // 
            // colPackageType
            // 
            this.colPackageType.DataPropertyName = "PackageType";
            this.colPackageType.HeaderText = "Type";
            this.colPackageType.Name = "colPackageType";
            this.colPackageType.ReadOnly = true;
            this.colPackageType.Width = 85;
            // 
            // colDateAvail
            // 
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDateAvail.DefaultCellStyle = dataGridViewCellStyle19;
            this.colDateAvail.HeaderText = "Date Availability";
            this.colDateAvail.Name = "colDateAvail";
            this.colDateAvail.ReadOnly = true;
            // 
            // colDayAvailability
            // 
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDayAvailability.DefaultCellStyle = dataGridViewCellStyle20;
            this.colDayAvailability.HeaderText = "Day of Week Availability";
            this.colDayAvailability.Name = "colDayAvailability";
            this.colDayAvailability.ReadOnly = true;
            // 
            // colRateAvail
            // 
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colRateAvail.DefaultCellStyle = dataGridViewCellStyle21;
            this.colRateAvail.HeaderText = "Rate Availability";
            this.colRateAvail.Name = "colRateAvail";
            this.colRateAvail.ReadOnly = true;
            // 
            // colLengthAvail
            // 
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colLengthAvail.DefaultCellStyle = dataGridViewCellStyle18;
            this.colLengthAvail.HeaderText = "Length Availability";
            this.colLengthAvail.Name = "colLengthAvail";
            this.colLengthAvail.ReadOnly = true;
            // 
            // colRoomAvail
            // 
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colRoomAvail.DefaultCellStyle = dataGridViewCellStyle23;
            this.colRoomAvail.HeaderText = "Room Availability";
            this.colRoomAvail.Name = "colRoomAvail";
            this.colRoomAvail.ReadOnly = true;
            // 
            // colBEAvail
            // 
            dataGridViewCellStyle24.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colBEAvail.DefaultCellStyle = dataGridViewCellStyle24;
            this.colBEAvail.HeaderText = "Booking Engine Availability";
            this.colBEAvail.MinimumWidth = 100;
            this.colBEAvail.Name = "colBEAvail";
            this.colBEAvail.ReadOnly = true;
            // 
            // colExtras
            // 
            this.colExtras.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colExtras.DefaultCellStyle = dataGridViewCellStyle25;
            this.colExtras.HeaderText = "Extras in Package";
            this.colExtras.MinimumWidth = 100;
            this.colExtras.Name = "colExtras";
            this.colExtras.ReadOnly = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(917, 339);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 30;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // toolbarAddEdDel
            // 
            this.toolbarAddEdDel.AddEnabled = true;
            this.toolbarAddEdDel.AddVisible = true;
            this.toolbarAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarAddEdDel.CopyEnabled = true;
            this.toolbarAddEdDel.CopyVisible = true;
            this.toolbarAddEdDel.DeleteEnabled = true;
            this.toolbarAddEdDel.DeleteVisible = true;
            this.toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarAddEdDel.EditEnabled = true;
            this.toolbarAddEdDel.EditVisible = true;
            this.toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarAddEdDel.Location = new System.Drawing.Point(757, 8);
            this.toolbarAddEdDel.Name = "toolbarAddEdDel";
            this.toolbarAddEdDel.Size = new System.Drawing.Size(235, 25);
            this.toolbarAddEdDel.TabIndex = 29;
            this.toolbarAddEdDel.UnbindableAddEnabled = true;
            this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
            this.toolbarAddEdDel.UnbindableEditEnabled = true;
            this.toolbarAddEdDel.DeleteClick += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
            this.toolbarAddEdDel.CopyClick += new System.EventHandler(this.toolbarAddEdDel_CopyClick);
            this.toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClick);
            this.toolbarAddEdDel.AddClick += new System.EventHandler(this.toolbarAddEdDel_AddClick);
            this.toolbarAddEdDel.Items[0].Text = "Copy";
            this.toolbarAddEdDel.Items[0].Image = global::Norvedex.Pms.Client.Images.Copy;
            this.toolbarAddEdDel.Items[0].ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarAddEdDel.Items[0].DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            // 
            // PackageList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1004, 370);
            this.Controls.Add(this.gridPackages);
            this.Controls.Add(this.toolbarAddEdDel);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "PackageList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRightOuterTopToBottom);
            this.Text = "Packages";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PackagesList_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
      
        #endregion
    }
}
