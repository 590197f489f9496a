/*
 * Shows room types in a modal, read-only grid and lets the user add, edit and delete them through
 * separate editor dialogs. Setting RoomTypes fills the thumbnail and amenity caches from
 * RoomListBase, then binds the grid and toolbar to the shared _roomTypes collection. Cell
 * formatting turns amenity lists into text and takes each row's photo from the thumbnail cache.
 * After a dialog returns OK, the collection is saved, replaced by the saved copy and rebound.
 * Closing with Close saves, while closing with Cancel rolls the edits back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Uses GenerateThumbnail and RefreshCaches from RoomListBase, so the thumbnail cache must be
    /// refreshed whenever the records in _roomTypes change.
    /// </summary>
    public class RoomTypeList : RoomListBase
    {
        IContainer components;
        AddEditDeletePanel toolbarAddEdDel;
        XButton btnClose;
        PmsDataGridView gridRoomTypes;
        DataGridViewTextBoxColumn colRoomTypeID;
        DataGridViewTextBoxColumn colRoomType;
        DataGridViewTextBoxColumn colStdAdult;
        DataGridViewTextBoxColumn colMaxCap;
        DataGridViewTextBoxColumn colAmenities;
        DataGridViewTextBoxColumn colDescription;
        DataGridViewImageColumn colPhoto;
        /// <summary>
        /// The single collection that the grid, the editor dialogs, Save and Cancel all work on; it
        /// is replaced after each save, so references to an older instance go stale.
        /// </summary>
        ProductTypeCollection _roomTypes;

        public RoomTypeList()
        {
            InitializeComponent();
            gridRoomTypes.User = Session.UserSettings;
            // Name is only set to "RoomTypesList" inside InitializeComponent, so this assignment
            // must come after that call.
            gridRoomTypes.ParentForm = Name;
            LoadFormPositions("RoomTypesListPositions", Session.UserSettings);
            gridRoomTypes.Select();
            // With auto-generation off, the grid shows only the seven columns built in
            // InitializeComponent, even when the bound type has more properties.
            gridRoomTypes.AutoGenerateColumns = false;
            gridRoomTypes.CellFormatting += gridRoomTypes_CellFormatting;
            // Rows start tall enough for a room photo; Light mode below drops back to the default
            // height because the photo column is hidden.
            gridRoomTypes.RowTemplate.Height = Photo.GetPhotoCheckMetrics(PhotoType.PropertyPhoto).Height;

            var hideIfLight = new DataGridViewColumn[] { colStdAdult, colMaxCap, colAmenities, colPhoto };
            if (Session.State.Server.RoomManagementType == ManagementType.ByRoom)
            {
                foreach (var col in hideIfLight)
                    col.Visible = false;

                gridRoomTypes.RowTemplate.Height = gridRoomTypes.DefaultRowHeight;
                // With the photo and detail columns hidden, the description fills the row, and its
                // header marks it as internal text.
                colDescription.HeaderText = "Description (for internal use only)";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            var alternatingRowsStyle = new DataGridViewCellStyle();
            var columnHeadersStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var amenitiesCellStyle = new DataGridViewCellStyle();
            var descriptionCellStyle = new DataGridViewCellStyle();
            var photoCellStyle = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(RoomTypeList));
            btnClose = new XButton();
            gridRoomTypes = new PmsDataGridView();
            colRoomTypeID = new DataGridViewTextBoxColumn();
            colRoomType = new DataGridViewTextBoxColumn();
            colStdAdult = new DataGridViewTextBoxColumn();
            colMaxCap = new DataGridViewTextBoxColumn();
            colAmenities = new DataGridViewTextBoxColumn();
            colDescription = new DataGridViewTextBoxColumn();
            colPhoto = new DataGridViewImageColumn();
            toolbarAddEdDel = new AddEditDeletePanel();
            ((ISupportInitialize)errorProvider).BeginInit();
            ((ISupportInitialize)gridRoomTypes).BeginInit();
            SuspendLayout();
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new Point(445, 211);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 9;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            //
            // gridRoomTypes
            //
            gridRoomTypes.AllowUserToAddRows = false;
            gridRoomTypes.AllowUserToDeleteRows = false;
            gridRoomTypes.AllowUserToOrderColumns = true;
            gridRoomTypes.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = Color.FromArgb(244, 249, 255);
            gridRoomTypes.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            gridRoomTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridRoomTypes.BackgroundColor = SystemColors.Window;
            gridRoomTypes.CellBorderStyle = DataGridViewCellBorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            gridRoomTypes.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            gridRoomTypes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridRoomTypes.Columns.AddRange(new DataGridViewColumn[] { colRoomTypeID, colRoomType, colStdAdult, colMaxCap, colAmenities, colDescription, colPhoto });
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            gridRoomTypes.DefaultCellStyle = defaultCellStyle;
            gridRoomTypes.EditMode = DataGridViewEditMode.EditOnEnter;
            gridRoomTypes.Location = new Point(12, 36);
            gridRoomTypes.MultiSelect = false;
            gridRoomTypes.Name = "gridRoomTypes";
            controlPositionProvider.SetPersistLayout(gridRoomTypes, true);
            gridRoomTypes.ReadOnly = true;
            gridRoomTypes.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            gridRoomTypes.RowHeadersVisible = false;
            gridRoomTypes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridRoomTypes.ShowCellErrors = false;
            gridRoomTypes.ShowCellToolTips = false;
            gridRoomTypes.ShowEditingIcon = false;
            gridRoomTypes.ShowRowErrors = false;
            gridRoomTypes.Size = new Size(507, 166);
            gridRoomTypes.TabIndex = 28;
            gridRoomTypes.KeyDown += gridRoomTypes_KeyDown;
            gridRoomTypes.CellDoubleClick += gridRoomTypes_CellDoubleClick;
            //
            // colRoomTypeID
            //
            colRoomTypeID.DataPropertyName = "ID";
            colRoomTypeID.HeaderText = "ID";
            colRoomTypeID.Name = "colRoomTypeID";
            colRoomTypeID.ReadOnly = true;
            colRoomTypeID.Visible = false;
            //
            // colRoomType
            //
            colRoomType.DataPropertyName = "Name";
            colRoomType.HeaderText = "Room Type";
            colRoomType.Name = "colRoomType";
            colRoomType.ReadOnly = true;
            colRoomType.Width = 85;
            //
            // colStdAdult
            //
            colStdAdult.DataPropertyName = "StandardAdults";
            colStdAdult.HeaderText = "Base Capacity";
            colStdAdult.Name = "colStdAdult";
            colStdAdult.ReadOnly = true;
            colStdAdult.Width = 73;
            //
            // colMaxCap
            //
            colMaxCap.DataPropertyName = "MaximumCapacity";
            colMaxCap.HeaderText = "Max Capacity";
            colMaxCap.Name = "colMaxCap";
            colMaxCap.ReadOnly = true;
            colMaxCap.Width = 72;
            //
            // colAmenities
            //
            colAmenities.DataPropertyName = "Amenities";
            amenitiesCellStyle.WrapMode = DataGridViewTriState.True;
            colAmenities.DefaultCellStyle = amenitiesCellStyle;
            colAmenities.FillWeight = 50F;
            colAmenities.HeaderText = "Amenities";
            colAmenities.Name = "colAmenities";
            colAmenities.ReadOnly = true;
            colAmenities.Width = 118;
            //
            // colDescription
            //
            colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDescription.DataPropertyName = "Description";
            descriptionCellStyle.WrapMode = DataGridViewTriState.True;
            colDescription.DefaultCellStyle = descriptionCellStyle;
            colDescription.FillWeight = 50F;
            colDescription.HeaderText = "Description";
            colDescription.Name = "colDescription";
            colDescription.ReadOnly = true;
            //
            // colPhoto
            //
            colPhoto.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            photoCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            photoCellStyle.NullValue = resources.GetObject("dataGridViewCellStyle5.NullValue");
            photoCellStyle.WrapMode = DataGridViewTriState.False;
            colPhoto.DefaultCellStyle = photoCellStyle;
            colPhoto.HeaderText = "Photo";
            colPhoto.Image = (Image)resources.GetObject("colPhoto.Image");
            colPhoto.Name = "colPhoto";
            colPhoto.ReadOnly = true;
            colPhoto.Width = 39;
            //
            // toolbarAddEdDel
            //
            toolbarAddEdDel.AddEnabled = true;
            toolbarAddEdDel.AddVisible = true;
            toolbarAddEdDel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toolbarAddEdDel.BackColor = SystemColors.Control;
            toolbarAddEdDel.DeleteEnabled = true;
            toolbarAddEdDel.DeleteVisible = true;
            toolbarAddEdDel.Dock = DockStyle.None;
            toolbarAddEdDel.EditEnabled = true;
            toolbarAddEdDel.EditVisible = true;
            toolbarAddEdDel.GripStyle = ToolStripGripStyle.Hidden;
            toolbarAddEdDel.Location = new Point(367, 8);
            toolbarAddEdDel.Name = "toolbarAddEdDel";
            toolbarAddEdDel.Size = new Size(152, 25);
            toolbarAddEdDel.TabIndex = 7;
            toolbarAddEdDel.DeleteClick += toolbarAddEdDel_DeleteClick;
            toolbarAddEdDel.EditClick += toolbarAddEdDel_EditClick;
            toolbarAddEdDel.AddClick += toolbarAddEdDel_AddClick;
            //
            // RoomTypesList
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            ClientSize = new Size(531, 242);
            Controls.Add(gridRoomTypes);
            Controls.Add(toolbarAddEdDel);
            Controls.Add(btnClose);
            MinimumSize = new Size(539, 276);
            Name = "RoomTypesList";
            controlPositionProvider.SetPersistLayout(this, true);
            Text = "Room Types";
            FormClosing += RoomTypesList_FormClosing;
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)gridRoomTypes).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        void gridRoomTypes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A null value outside the photo column is left to the column's NullValue style.
            if (e.Value == null && e.ColumnIndex != colPhoto.Index)
                return;

            // A value that is not a List<string> becomes null through the cast before it is
            // joined, so Str.CommaSeparatedList receives null.
            if (e.ColumnIndex == colAmenities.Index)
                e.Value = Str.CommaSeparatedList(e.Value as List<string>);
            else if (e.ColumnIndex == colPhoto.Index)
            {
                // The photo cell has no bound value of its own, so the hidden ID column of the
                // same row picks the thumbnail.
                double roomTypeId = (double)gridRoomTypes.Rows[e.RowIndex].Cells[colRoomTypeID.Name].Value;
                // A room type without a cached ordinal-0 thumbnail gets the blank property image
                // from GenerateThumbnail.
                e.Value = GenerateThumbnail(roomTypeId);
            }
        }

        /// <summary>
        /// Called from the RoomTypes setter after the caches are filled, so the first formatting
        /// pass already finds thumbnails.
        /// </summary>
        void AddBindings()
        {
            gridRoomTypes.DataSource = _roomTypes;
            // Binding to the grid's selection state keeps Edit and Delete enabled without a focus
            // change.
            toolbarAddEdDel.DataBindings.Add("EditEnabled", gridRoomTypes, "HasSingleSelectedRow"); //no need to change focus to enable editing
            toolbarAddEdDel.DataBindings.Add("DeleteEnabled", gridRoomTypes, "HasSelectedRows");//no need to change focus to enable delete
            // The right-click menu comes from the toolbar and offers the same add, edit and delete
            // actions.
            gridRoomTypes.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            // Close saves the collection; it does not discard changes.
            Save(_roomTypes);
        }

        void RoomTypesList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Edits are rolled back only when the form closes with Cancel.
            if (DialogResult == DialogResult.Cancel)
                Cancel(_roomTypes);
        }

        #region are you sure? logic
        void toolbarAddEdDel_AddClick(object sender, EventArgs e)
        {
            // The grid edit is opened before the dialog and applied after it, whatever the dialog
            // result.
            gridRoomTypes.BeginEdit();
            // The add dialog receives the whole collection, so the new record is added to
            // _roomTypes before it is saved.
            if (RoomTypeEdit.ShowRoomTypeAdd(_roomTypes, this) == DialogResult.OK)
                SaveAndUpdateDataSource();
            gridRoomTypes.ApplyEdit();
        }

        void gridRoomTypes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has row index -1 and does not open the editor.
            if (e.RowIndex >= 0)
                EditRoomType();
        }

        void gridRoomTypes_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the editor only with a selected row, and is marked handled so the grid
            // does not also move to the next row.
            if (e.KeyCode == Keys.Return && gridRoomTypes.SelectedRows.Count > 0)
            {
                e.Handled = true;
                EditRoomType();
            }
        }

        void toolbarAddEdDel_EditClick(object sender, EventArgs e)
        {
            EditRoomType();
        }

        void EditRoomType()
        {
            gridRoomTypes.BeginEdit();
            // Editing uses the first selected row; the grid allows only one.
            double id = (double) gridRoomTypes.SelectedRows[0].Cells[colRoomTypeID.Name].Value;
            // The record is looked up in _roomTypes by the hidden ID, so the dialog edits the same
            // object the grid shows.
            var newOrEditRoomType = _roomTypes.GetByID(id);
            if (RoomTypeEdit.ShowRoomTypeEdit(newOrEditRoomType, this) == DialogResult.OK)
                SaveAndUpdateDataSource();
            gridRoomTypes.ApplyEdit();
        }

        void toolbarAddEdDel_DeleteClick(object sender, EventArgs e)
        {
            // When the last room type is deleted, RefreshCaches gets an empty list and keeps the
            // old thumbnail cache.
            if (base.DeleteEntityFromGrid<ProductBase>(gridRoomTypes, colRoomTypeID.Name, _roomTypes, Messages.RoomType))
                RefreshCaches(_roomTypes);
        }
        #endregion

        void SaveAndUpdateDataSource()
        {
            // Save returns a new collection, so the field is replaced and the grid rebound to it;
            // caches are rebuilt from the saved IDs.
            BeginLongOperation(() => { _roomTypes = (ProductTypeCollection)_roomTypes.Save(); });
            RefreshCaches(_roomTypes);
            gridRoomTypes.DataSource = _roomTypes;
        }

        public ProductTypeCollection RoomTypes
        {
            get { return _roomTypes; }
            set
            {
                _roomTypes = value;
                // Caches are filled before binding so that thumbnails exist when the grid first
                // formats its cells.
                RefreshCaches(_roomTypes);
                AddBindings();
            }
        }

        /// <summary>
        /// Unlike the RoomTypes setter, this only stores the collection; it does not refresh the
        /// caches or rebind the grid.
        /// </summary>
        protected override void SetCollection(BusinessCollectionBase collection)
        {
            _roomTypes = (ProductTypeCollection)collection;
        }

        public static void ShowRoomTypesList(ProductTypeCollection roomTypes, Control owner)
        {
            // The wait cursor shows while the form is built and stays until the modal dialog
            // closes.
            owner.Cursor = Cursors.WaitCursor;
            using (var form = new RoomTypeList())
            {
                // Setting RoomTypes before ShowDialog means the grid is bound and the thumbnails
                // are loaded before the form first paints.
                form.RoomTypes = roomTypes;
                form.ShowDialog(owner);
            }

            owner.Cursor = Cursors.Default;
        }
    }
}
