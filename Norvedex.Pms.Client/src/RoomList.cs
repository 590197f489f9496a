/*
 * Shows a modal grid of rooms bound to a RoomCollection, with add, edit and delete through a
 * toolbar, a double click or the Return key. Setting Rooms refreshes the caches from the
 * collection and then binds the grid and the toolbar's enabled states to it. The constructor loads
 * room types and hides columns according to the server's room and rate management modes. Add and
 * edit open RoomEdit and, on OK, save the collection and rebind the grid to the collection that
 * Save returns. Close saves the collection, while a Cancel dialog result cancels it while the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using Norvedex.Common;
using Norvedex.Pms.Business;


namespace Norvedex.Pms.Client
{
    public partial class RoomList : RoomListBase
    {
        /// <summary>
        /// Reassigned to whatever Save returns, so the grid's DataSource is set again after each
        /// save.
        /// </summary>
        private RoomCollection _rooms;
        /// <summary>
        /// Loaded only when Session.State is set at construction; used to turn room type IDs into
        /// names and handed to RoomEdit.
        /// </summary>
        private ProductTypeCollection _roomTypes;

        #region Properties


        public RoomCollection Rooms
        {
            get
            {
                return _rooms;
            }
            set
            {
                _rooms = value;
                RefreshCaches(_rooms);
                AddBindings();
            }
        }

        #endregion


        #region Constructors


        public RoomList()
        {
            InitializeComponent();
            gridRooms.User = Session.UserSettings;
            gridRooms.ParentForm = Name;

            LoadFormPositions("RoomsListPositions", Session.UserSettings);
            gridRooms.Select();

            if (Session.State != null)
            {
                _roomTypes = ProductTypeCollection.Get(Session.State.Token);
            }

            // Rows are made tall enough for a property thumbnail, and go back to the default
            // height when the photo column is hidden below.
            gridRooms.RowTemplate.Height = Photo.GetPhotoCheckMetrics(PhotoType.PropertyThumbnail).Height;
            DataGridViewColumn[] columnsToHide = {
                colStdAdult,
                colMaxCap,
                colAmenities, 
                colPhoto, 
                colDescription 
            };

            // When rooms are managed by room type, the capacity, amenities, photo and description
            // columns are hidden; otherwise the room type column is hidden when both rates and
            // rooms are managed by room.
            if (Session.State != null && Session.State.Server.RoomManagementType == ManagementType.ByRoomType)
            {
                foreach (DataGridViewColumn column in columnsToHide)
                {
                    column.Visible = false;
                }

                gridRooms.RowTemplate.Height = gridRooms.DefaultRowHeight;
            }
            else if (Session.State != null)
            {
                if (Session.State.Server.RateManagementType == ManagementType.ByRoom &&
                    Session.State.Server.RoomManagementType == ManagementType.ByRoom)
                {
                    colRoomType.Visible = false;
                }
            }
        }


        #endregion


        private void gridRooms_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The photo column has no bound property, so its value is null on every row and is
            // built from the row's ID instead of being skipped.
            if (e.Value == null && e.ColumnIndex != colPhoto.Index)
            {
                return;
            }

            if (e.ColumnIndex == colRoomType.Index)
            {
                // The room type column is bound to ExtendedRateID; an ID with no matching type
                // shows as an empty cell.
                ProductType roomType = _roomTypes.GetByID((double)e.Value);
                e.Value = roomType != null ? roomType.Name : "";
            }
            else if (e.ColumnIndex == colAmenities.Index)
            {
                e.Value = Str.CommaSeparatedList(e.Value as List<string>, "", true);
            }
            else if (e.ColumnIndex == colPhoto.Index)
            {
                e.Value = GenerateThumbnail((double) gridRooms.Rows[e.RowIndex].Cells[colRoomID.Name].Value);
            }
            else if (e.ColumnIndex == colEnabled.Index)
            {
                // The Enabled flag is shown as an image, a check for true and a delete mark for
                // false.
                e.Value = (bool) e.Value ? Images.Check : Images.Delete;
            }
        }


        #region UI Code


        private void AddBindings()
        {
            gridRooms.AutoGenerateColumns = false; // the designer's columns only
            gridRooms.DataSource = _rooms;
            // Edit is enabled only while exactly one row is selected, and Delete while at least
            // one row is selected.
            toolbarAddEdDel.DataBindings.Add("EditEnabled", gridRooms, "HasSingleSelectedRow");
            toolbarAddEdDel.DataBindings.Add("DeleteEnabled", gridRooms, "HasSelectedRows");
            gridRooms.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Save(_rooms);
        }


        private void RoomsList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(DialogResult == DialogResult.Cancel)
            {
                Cancel(_rooms);
            }
        }


        private void toolbarAddEdDel_AddClick(object sender, EventArgs e)
        {
            // BeginEdit and ApplyEdit bracket the dialog whatever it returns; only OK triggers a
            // save.
            gridRooms.BeginEdit();
            if (RoomEdit.ShowRoomAdd(_rooms, _roomTypes, this) == DialogResult.OK)
            {
                SaveAndUpdateDataSource();
            }
            gridRooms.ApplyEdit();
        }


        private void gridRooms_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                EditRoom();
            }
        }


        private void gridRooms_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && gridRooms.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditRoom();
            }
        }


        private void toolbarAddEdDel_EditClick(object sender, EventArgs e)
        {
            EditRoom();
        }


        private void EditRoom()
        {
            gridRooms.BeginEdit();
            // MultiSelect is off, so the first selected row is the only one.
            Room room = _rooms.GetByID((double) gridRooms.SelectedRows[0].Cells[colRoomID.Name].Value);

            if (RoomEdit.ShowRoomEdit(room, _roomTypes, this) == DialogResult.OK)
            {
                SaveAndUpdateDataSource();
            }
            gridRooms.ApplyEdit();
        }


        private void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
        {
            // The ID is read before the row is deleted; out-of-service line items for the room are
            // removed only if the delete succeeds.
            double roomId = (double)gridRooms.SelectedRows[0].Cells["colRoomID"].Value;
            if (DeleteEntityFromGrid(
                    gridRooms, 
                    colRoomID.Name,
                    _rooms,
                    Messages.Room))
            {
                LineItemCollection.RemoveOutOfServiceForRoom(Session.State.Token, roomId);
                RefreshCaches(_rooms);
            }
        }


        private void SaveAndUpdateDataSource()
        {
            // The saved collection returned by Save replaces _rooms, and the caches and grid are
            // then pointed at it.
            BeginLongOperation(new ThreadStart(delegate {_rooms = (RoomCollection) _rooms.Save();}));
            RefreshCaches(_rooms);
            gridRooms.DataSource = _rooms;
        }


        #endregion


        protected override void SetCollection(BusinessCollectionBase collection)
        {
            // Replaces the collection without rebinding the grid.
            _rooms = (RoomCollection) collection;
        }


        private void toolbarAddEdDel_CopyClick(object sender, EventArgs e) {}


        #region Static methods


        public static void ShowRoomsList(RoomCollection rooms, Control owner)
        {
            // The wait cursor covers building and binding the form, and is reset once the dialog
            // has closed and been disposed.
            owner.Cursor = Cursors.WaitCursor;
            using (RoomList frmRoomList = new RoomList())
            {
                frmRoomList.Rooms = rooms;
                frmRoomList.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }


        #endregion
    }
}
