/*
 * Shows a modal dialog for adding or editing one room. The static factories open an edit on the
 * room's parent collection, then set SelectedRoom before RoomTypes. AddBindings runs from both
 * setters but binds nothing until both are non-null, so the RoomTypes setter does the binding.
 * After the dialog closes, the factory applies or cancels the parent edit depending on the result.
 * The constructor rearranges the layout to match the server's room and rate management types. The
 * OK handler checks the room type, warns about future line items when a room is newly disabled,
 * copies the capacities, and saves.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public sealed partial class RoomEdit : RoomEditBase
    {
        #region Private Fields

        /// <summary>
        /// Set only through SelectedRoom. Its setter reads ID at once, so a null room cannot be
        /// assigned.
        /// </summary>
        private Room _selRoom;
        private ProductTypeCollection _roomTypes;
        /// <summary>
        /// Records IsDisabled as it was when the room was assigned, so BtnOkClick can tell a room
        /// that was just disabled from one that was already disabled.
        /// </summary>
        private bool _originallyDisabled;
        /// <summary>
        /// Housekeeper choices shown in ddlHousekeeper. It starts with an empty entry, followed by
        /// each Innkeeper user's name. AddBindings appends the room's own housekeeper if it is not
        /// already listed.
        /// </summary>
        private readonly List<string> _names;
        /// <summary>
        /// Set to true only in the constructor's last branch, when neither room-type combination of
        /// management types matches. BtnOkClick then writes the revenue account itself.
        /// </summary>
        private readonly bool _ratesByRoom;

        #endregion

        #region Public Interface

        #region Properties

        public Room SelectedRoom
        {
            get { return _selRoom; }
            set
            {
                _selRoom = value;
                // Photos load before binding, and the disabled flag is captured after it, from the
                // room as it was assigned.
                this.RefreshPhotos(_selRoom.ID);
                this.AddBindings();
                _originallyDisabled = _selRoom.IsDisabled;
            }
        }

        public ProductTypeCollection RoomTypes
        {
            get { return _roomTypes; }
            set
            {
                // The reference check skips rebinding when the same collection is set again.
                if (_roomTypes != value)
                {
                    _roomTypes = value;
                    this.AddBindings();
                }
            }
        }

        #endregion

        #region Constructors

        public RoomEdit()
        {
            InitializeComponent();

            // Set the following this way to increase performance
            this.gridPhotos.User = Session.UserSettings;
            this.gridPhotos.ParentForm = base.Name;
            base.LoadFormPositions("RoomEditPositions", Session.UserSettings);
            // Sizes each grid row to the property thumbnail's height, so one thumbnail fits in
            // each row.
            this.gridPhotos.RowTemplate.Height = Photo.GetPhotoCheckMetrics(PhotoType.PropertyThumbnail).Height;
            this.txtName.Select();

            // Only users of type Innkeeper are offered as housekeepers.
            UserCollection allUsers = UserCollection.Get(new[] {UserType.Innkeeper});
            _names = new List<string> {""};
            foreach (User user in allUsers)
                _names.Add(user.FullNameFirstFirst);

            this.ddlHousekeeper.DataSource = _names;

            // RMO0 RAT0
            if (Session.State.Server.RoomManagementType == ManagementType.ByRoomType && Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                // Don't render GDS box
                this.lblGdsRoomCode.Visible = false;
                // In this branch both rooms and rates are managed by room type. The capacity,
                // description, amenity and photo areas are hidden, and the details table is
                // collapsed to two columns.
                this.txtGdsRoomCode.Visible = false;

                // Don't render items that no longer apply to RMO0
                this.grpCapacity.Visible = this.grpDescription.Visible = this.grpAmenities.Visible = this.grpPhotos.Visible = this.tblAdditionalInformation.Visible = false;
                // AutoSize lets the table's height follow its rows, which the grpDetails height
                // calculation below depends on.
                this.tblNameRevenue.AutoSize = true;

                // Remove everything from name revenue panel
                tblNameRevenue.ColumnCount = 2;
                // Revenue account and GDS code are dropped from the table, and the room type
                // selector moves into it from the bottom of the form.
                tblNameRevenue.Controls.Remove(lblRevenueAccount);
                tblNameRevenue.Controls.Remove(ddlRevenueAccount);
                tblNameRevenue.Controls.Remove(lblGdsRoomCode);
                tblNameRevenue.Controls.Remove(txtGdsRoomCode);
                tblNameRevenue.Controls.Add(lblRoomType);
                tblNameRevenue.Controls.Add(ddlRoomType);

                // Move items
                tblNameRevenue.SetRow(lblAbbrev, 1); // Move abbreviation label
                lblAbbrev.Margin = new Padding(0, 0, 3, 0);

                // After these moves the rows read, from top to bottom: name, abbreviation,
                // extension, room type, enabled, housekeeper. The labels go in column 0 and the
                // inputs in column 1.
                tblNameRevenue.SetRow(txtAbbrev, 1); // Move abbreviation box

                tblNameRevenue.SetColumn(lblAbbrev, 0);
                tblNameRevenue.SetColumn(txtAbbrev, 1);

                tblNameRevenue.SetRow(lblExtension, 2); // Move extension label
                tblNameRevenue.SetRow(txtExtension, 2); // Move extension box

                tblNameRevenue.SetColumn(lblExtension, 0);
                tblNameRevenue.SetColumn(txtExtension, 1);

                tblNameRevenue.SetRow(lblRoomType, 3); // Move RMO room type label
                tblNameRevenue.SetRow(ddlRoomType, 3); // Move RMO room type box

                tblNameRevenue.SetColumn(lblRoomType, 0);
                tblNameRevenue.SetColumn(ddlRoomType, 1);

                tblNameRevenue.SetRow(lblEnabled, 4); // Move is enabled label
                tblNameRevenue.SetRow(chkEnableRoom, 4); // Move is enabled checkbox

                tblNameRevenue.SetColumn(lblEnabled, 0);
                tblNameRevenue.SetColumn(chkEnableRoom, 1);

                tblNameRevenue.SetRow(lblHousekeeper, 5);
                tblNameRevenue.SetRow(ddlHousekeeper, 5);

                tblNameRevenue.SetColumn(this.lblHousekeeper, 0);
                tblNameRevenue.SetColumn(this.ddlHousekeeper, 1);
                
                // Second column is not necessary without revenue account
                this.txtExtension.Width = this.txtAbbrev.Width;

                // Constraint the box around the revenue/name panel
                grpDetails.Height = tblNameRevenue.Height + tblNameRevenue.Location.Y + 12;
                // Worked example: grpDetails is 534 wide at X 12, so the minimum width is 534 + 12
                // + 12 = 558. The height leaves room for the OK button plus a 50 pixel margin.
                MinimumSize = new Size(grpDetails.Width + grpDetails.Location.X + 12, grpDetails.Height + grpDetails.Location.Y + btnOK.Height + 50);

                // Shrink window
                Width = MinimumSize.Width;
                // The window shrinks to exactly its minimum size, and the size grip is hidden.
                Height = MinimumSize.Height;
                SizeGripStyle = SizeGripStyle.Hide;
            }
            // RMO1 RAT0
            else if (Session.State.Server.RoomManagementType == ManagementType.ByRoom && Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                // Don't render GDS box
                this.lblGdsRoomCode.Visible = false;
                this.txtGdsRoomCode.Visible = false;

                // Remove things from layout
                tblNameRevenue.Controls.Remove(lblGdsRoomCode);
                // Here rooms are managed individually but rates by room type. GDS code and revenue
                // account leave the table, and the room type label and selector take their place
                // in row 1, columns 3 and 5.
                tblNameRevenue.Controls.Remove(txtGdsRoomCode);
                tblNameRevenue.Controls.Remove(lblRevenueAccount);
                tblNameRevenue.Controls.Remove(ddlRevenueAccount);
                tblNameRevenue.Controls.Add(lblRoomType);
                tblNameRevenue.Controls.Add(ddlRoomType);

                // Move items
                tblNameRevenue.SetRow(lblRoomType, 1);
                tblNameRevenue.SetRow(ddlRoomType, 1);

                tblNameRevenue.SetColumn(lblRoomType, 3);
                tblNameRevenue.SetColumn(ddlRoomType, 5);

                // Dock hidden controls
                this.lblGdsRoomCode.Dock = this.txtGdsRoomCode.Dock = DockStyle.Fill;
                this.lblGdsRoomCode.Visible = false;
                this.txtGdsRoomCode.Visible = false;
            }
            else
            {
                // Rates are managed per room, so no room type is chosen here and the room type
                // controls are removed from the form.
                _ratesByRoom = true;
                Controls.Remove(lblRoomType);
                Controls.Remove(ddlRoomType);
            }
        }

        #endregion

        #endregion

        #region Private Interface

        #region Binding and Events

        private void AddBindings()
        {
            // Does nothing until both the room and the room types are set, whichever setter runs
            // last.
            if (this._selRoom != null && this._roomTypes != null)
            {
                this.listAmenities.Amenities = _amenities;

                // Name and code
                this.DefaultBind(this.txtName, this._selRoom, "Name");
                this.DefaultBind(this.txtAbbrev, this._selRoom, "Code");
                this.DefaultBind(this.txtExtension, this._selRoom, "PhoneExtension");
                this.DefaultBind(this.txtGdsRoomCode, this._selRoom, "GdsCode");

                //Revenue Account. For new revenue accounts, default to the Lodging account
                this.ddlRevenueAccount.DisplayMember = "Name";
                this.ddlRevenueAccount.ValueMember = "ID";
                this.ddlRevenueAccount.DataSource = this._accounts;
                // Two-way binding that writes to the room as soon as the selection changes.
                this.ddlRevenueAccount.DataBindings.Add("SelectedValue", this._selRoom, "RevenueAccountID", true, DataSourceUpdateMode.OnPropertyChanged);
                // A new room defaults to the lodging revenue account when one exists. This is set
                // after the binding so the choice flows back into RevenueAccountID.
                if (this._selRoom.IsNew)
                {
                    double? lodgingID = SpecialEntities.LodgingRevenueAccount.Get(Session.State.Token);
                    if (lodgingID.HasValue) this.ddlRevenueAccount.SelectedValue = lodgingID.Value;
                }

                //Room Type
                this.ddlRoomType.DisplayMember = "Name";
                this.ddlRoomType.ValueMember = "ID";
                this.ddlRoomType.DataSource = this._roomTypes;
                // Room type is set directly rather than bound. BtnOkClick writes it back through
                // AssignProductType.
                ddlRoomType.SelectedValue = _selRoom.ExtendedRateID;

                // Description
                this.DefaultBind(this.txtDescription, this._selRoom, "Description");

                // Capacities
                updnStdCapacity.Value = _selRoom.StandardAdults ?? 1;
                // Capacities are not bound. Null values become 1, the controls' minimum.
                // BtnOkClick copies them back.
                updnMaxCapacity.Value = _selRoom.MaximumCapacity ?? 1;
                // Capping the standard capacity at the maximum clamps an existing value; a
                // standard of 3 with a maximum of 2 becomes 2. This line covers the case where the
                // maximum stays 1 and ValueChanged never fires.
                this.updnStdCapacity.Maximum = this.updnMaxCapacity.Value;


                // Photos
                this.gridPhotos.AutoGenerateColumns = false; // the designer's columns only
                this.gridPhotos.DataSource = _thumbPhotos;
                // Edit, Up and Down follow the grid's single-row selection, and Delete follows any
                // selection.
                this.toolbarImages.DataBindings.Add("EditEnabled", this.gridPhotos, "HasSingleSelectedRow");
                this.toolbarImages.DataBindings.Add("DeleteEnabled", this.gridPhotos, "HasSelectedRows");
                this.gridPhotos.ContextMenuStrip = toolbarImages.DerivedContextMenuStrip;

                // Adjust order buttons
                this.btnUp.DataBindings.Add("Enabled", this.gridPhotos, "HasSingleSelectedRow");
                this.btnDown.DataBindings.Add("Enabled", this.gridPhotos, "HasSingleSelectedRow");

                // Amenities
                this.listAmenities.DataBindings.Add("SelectedAmenities", this._selRoom, "Amenities", true, DataSourceUpdateMode.OnPropertyChanged);

                // Advanced page
                chkEnableRoom.DataBindings.Add("Checked", this._selRoom, "IsEnabled");
                string housekeeper = this._selRoom.Housekeeper;
                // A housekeeper missing from the list, such as a user who is no longer an
                // Innkeeper, is appended so the SelectedItem binding can still show it. The
                // DataSource is reset to null and back so the combo box picks up the new entry.
                if (!this._names.Contains(housekeeper))
                {
                    this._names.Add(housekeeper);
                    this.ddlHousekeeper.DataSource = null;
                    this.ddlHousekeeper.DataSource = _names;
                    this.ddlHousekeeper.Refresh();
                }
                this.ddlHousekeeper.DataBindings.Add("SelectedItem", this._selRoom, "Housekeeper");
            }
        }

        // Photos click event handlers

        private void ToolbarImagesAddClick(object sender, EventArgs e)
        {
            // New photos are tied to the room's ID.
            this.AddImage(photoUploadWizard, this.gridPhotos, _selRoom.ID);
        }

        private void GridPhotosKeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the selected photo for editing, the same as a double-click, and marks
            // the key as handled.
            if (e.KeyCode == Keys.Return && this.gridPhotos.SelectedRows.Count > 0)
            {
                e.Handled = true;
                this.EditPhoto(photoUploadWizard, this.gridPhotos);
            }
        }

        /// <summary>
        /// Header clicks report RowIndex -1 and are ignored.
        /// </summary>
        private void GridPhotosOnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Make sure a cell was selected
            if (e.RowIndex >= 0)
                this.EditPhoto(photoUploadWizard, this.gridPhotos);
        }

        private void ToolbarImagesEditClick(object sender, EventArgs e)
        {
            this.EditPhoto(photoUploadWizard, this.gridPhotos);
        }

        private void ToolbarImagesDeleteClick(object sender, EventArgs e)
        {
            // Passes the hidden ID column's name so the delete can find the photo's ID.
            this.DeletePhoto(gridPhotos, colPhotoID.Name);
        }

        private void BtnUpClick(object sender, EventArgs e)
        {
            // SelectedRows[0] needs a selection. The button's Enabled state is bound to
            // HasSingleSelectedRow.
            int selectedIndex = this.gridPhotos.SelectedRows[0].Index;
            this.AdjustOrder(Direction.Up, selectedIndex, this.gridPhotos);
        }

        private void BtnDownClick(object sender, EventArgs e)
        {
            int selectedIndex = this.gridPhotos.SelectedRows[0].Index;
            this.AdjustOrder(Direction.Down, selectedIndex, this.gridPhotos);
        }

        // Amenities click handler

        private void LinkManageLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Get the amenities sorted from MetaEnumEdit
            MetaEnumEdit.ShowMetaEnumEdit(ref this._amenities, this, EnumeratorType.AmenityType);

            // The edit dialog may replace _amenities through the ref parameter, so the list is
            // handed the current collection.
            this.listAmenities.Amenities = this._amenities;

            // Make sure that no ghost amenities remain
            this.listAmenities.RefreshAmenities();
        }

        // OK/cancel click event handlers

        private void BtnOkClick(object sender, EventArgs e)
        {
            // Rate management mode that uses room types
            if(Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                // Setting DialogResult to None keeps the dialog open after the error.
                if(ddlRoomType.SelectedValue == null)
                {
                    MessageBox.Show("A room type must be specified.", "Error Saving Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                
                // Room type IDs are doubles, matching ValueMember "ID".
                ProductType roomType = this._roomTypes.GetByID((double)this.ddlRoomType.SelectedValue);
                // The product type is assigned with flags saying whether rooms and rates are each
                // managed by room type.
                this._selRoom.AssignProductType(roomType, Session.State.Server.RoomManagementType == ManagementType.ByRoomType, Session.State.Server.RateManagementType == ManagementType.ByRoomType);
            }

            // Runs only when an enabled room has just been disabled in this dialog.
            if (!this._originallyDisabled && this._selRoom.IsDisabled)
            {
                // Check for future lodging reservation line items, prompt that they
                // should move these reservations
                // Pull future line items for this room
                LineItemCollection lics = LineItemCollection.GetLineItemsUsingProductIds(Session.State.Token, new List<double> { this._selRoom.ID });

                bool hasFutureLi = false;
                // Future means today or later, compared against midnight of the current day.
                DateTime now = DateTime.Now.Date;
                foreach (LineItem li in lics)
                {
                    if (li.Date >= now)
                    {
                        // Out-of-service items do not count, since they are removed below once the
                        // user confirms.
                        if (li.Type != LineItem.LineItemType.OutOfService)
                        {
                            hasFutureLi = true;
                            break;
                        }
                    }
                }

                if (hasFutureLi &&
                    ShowDefaultOKCancelWarning("Room Has Future Reservations", "This room has future reservations and you have marked it inactive.   Those reservations should be moved first.  Continue to make room inactive?")
                    == DialogResult.Cancel)
                {
                    // Cancelling the warning leaves the dialog open with the room still marked
                    // disabled.
                    this.DialogResult = DialogResult.None;
                    return;
                }

                // Remove any out of order line items
                LineItemCollection.RemoveOutOfServiceForRoom(Session.State.Token, this._selRoom.ID);
            }

            if (_ratesByRoom)
            {
                // The revenue account is written to the room's product type when it has one, and
                // otherwise to the room itself.
                ProductBase pb = _selRoom.ProductType ?? (ProductBase)_selRoom;
                double? revId = (double?) ddlRevenueAccount.SelectedValue;
                if (revId != null)
                {
                    pb.RevenueAccountID = revId.Value;
                    pb.RevenueAccount = (RevenueAccount)ddlRevenueAccount.SelectedItem;
                }
            }

            // Capacities
            _selRoom.StandardAdults = (Int32)this.updnStdCapacity.Value;
            _selRoom.MaximumCapacity = (Int32)this.updnMaxCapacity.Value;

            // Save
            this.Save(this._selRoom);
            // Photos are saved only if Save left the dialog result at OK.
            if (this.DialogResult == DialogResult.OK)
                this.SavePhotos();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.Cancel(this._selRoom);
            // Undoes edits to the room and to its photos.
            this.CancelPhotos();
        }

        private void RoomTypeEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Also covers closing through the title bar or Escape. A Cancel button click reaches
            // this handler too, so both handlers run on that path.
            if (this.DialogResult == DialogResult.Cancel)
            {
                this.Cancel(this._selRoom);
                this.CancelPhotos();
            }
        }

        #endregion

        #region Static factory method

        public static DialogResult ShowRoomAdd(RoomCollection rooms, ProductTypeCollection roomTypes, Control owner)
        {
            // The collection edit starts before AddNew, so ShowRoomEditForm can cancel the new
            // room along with the edit.
            rooms.BeginEdit();
            var room = rooms.AddNew(Session.State.Token);
            return ShowRoomEditForm(room, roomTypes, true, owner);
        }

        public static DialogResult ShowRoomEdit(Room room, ProductTypeCollection roomTypes, Control owner)
        {
            if(room.Parent != null) room.Parent.BeginEdit();
            return ShowRoomEditForm(room, roomTypes, false, owner);
        }

        private static DialogResult ShowRoomEditForm(Room room, ProductTypeCollection roomTypes, bool isAdd, Control owner)
        {
            DialogResult dr;
            // Recorded before the dialog opens and used to decide between applying and cancelling
            // the parent edit.
            bool hasParent = room.Parent != null;
            owner.Cursor = Cursors.WaitCursor;
            using (RoomEdit editForm = new RoomEdit())
            {
                // SelectedRoom must be set before RoomTypes so that the second setter performs the
                // binding.
                editForm.SelectedRoom = room;
                editForm.RoomTypes = roomTypes;
                editForm.Text = PmsForm.GenerateFormTitle(isAdd, Messages.Room, room.Name);
                dr = editForm.ShowDialog(owner);
                // OK applies the parent edit. Any other result cancels it, which also discards a
                // room added by ShowRoomAdd.
                if (dr == DialogResult.OK && hasParent != false) room.Parent.ApplyEdit();
                else if (hasParent) room.Parent.CancelEdit();
            }
            owner.Cursor = Cursors.Default;
            return dr;
        }

        #endregion

        // When changing max capacity, keep the std capacity within the new max capacity.
        private void UpdnMaxCapacityValueChanged(object sender, EventArgs e)
        {
            decimal newCapacity = this.updnMaxCapacity.Value;
            // Lowering the maximum clamps the standard capacity; a maximum changed from 4 to 2
            // with a standard of 3 leaves the standard at 2.
            this.updnStdCapacity.Maximum = newCapacity;
        }

        #endregion

    }
}
