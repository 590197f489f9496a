namespace Norvedex.Pms.Client
{
    partial class RoomList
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoomList));
            this.gridRooms = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colRoomID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoomCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoomName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnabled = new System.Windows.Forms.DataGridViewImageColumn();
            this.colStdAdult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxCap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoomType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoomExt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAmenities = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPhoto = new System.Windows.Forms.DataGridViewImageColumn();
            this.toolbarAddEdDel = new AddEditDeletePanel();
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRooms)).BeginInit();
            this.SuspendLayout();
            // 
            // gridRooms
            // 
            this.gridRooms.AllowUserToAddRows = false;
            this.gridRooms.AllowUserToDeleteRows = false;
            this.gridRooms.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(244, 249, 255);
            this.gridRooms.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridRooms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRooms.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridRooms.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRooms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridRooms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRooms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRoomID,
            this.colRoomCode,
            this.colRoomName,
            this.colEnabled,
            this.colStdAdult,
            this.colMaxCap,
            this.colRoomType,
            this.colRoomExt,
            this.colAmenities,
            this.colDescription,
            this.colPhoto});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRooms.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridRooms.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridRooms.Location = new System.Drawing.Point(12, 36);
            this.gridRooms.MultiSelect = false;
            this.gridRooms.Name = "gridRooms";
            this.controlPositionProvider.SetPersistLayout(this.gridRooms, true);
            this.gridRooms.ReadOnly = true;
            this.gridRooms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridRooms.RowHeadersVisible = false;
            this.gridRooms.RowTemplate.Height = 17;
            this.gridRooms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRooms.ShowCellErrors = false;
            this.gridRooms.ShowCellToolTips = false;
            this.gridRooms.ShowEditingIcon = false;
            this.gridRooms.ShowRowErrors = false;
            this.gridRooms.Size = new System.Drawing.Size(707, 217);
            this.gridRooms.TabIndex = 31;
            this.gridRooms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridRooms_KeyDown);
            this.gridRooms.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRooms_CellDoubleClick);
            this.gridRooms.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridRooms_CellFormatting);
            // 
            // colRoomID
            // 
            this.colRoomID.DataPropertyName = "ID";
            this.colRoomID.HeaderText = "ID";
            this.colRoomID.Name = "colRoomID";
            this.colRoomID.ReadOnly = true;
            this.colRoomID.Visible = false;
            // 
            // colRoomCode
            // 
            this.colRoomCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colRoomCode.DataPropertyName = "Code";
            this.colRoomCode.HeaderText = "Abbreviation";
            this.colRoomCode.Name = "colRoomCode";
            this.colRoomCode.ReadOnly = true;
            this.colRoomCode.Width = 89;
            // 
            // colRoomName
            // 
            this.colRoomName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRoomName.DataPropertyName = "Name";
            this.colRoomName.HeaderText = "Room Name";
            this.colRoomName.Name = "colRoomName";
            this.colRoomName.ReadOnly = true;
            // 
            // colEnabled
            // 
            this.colEnabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colEnabled.DataPropertyName = "IsEnabled";
            this.colEnabled.HeaderText = "Enabled";
            this.colEnabled.Name = "colEnabled";
            this.colEnabled.ReadOnly = true;
            this.colEnabled.Width = 90;
            // 
            // colStdAdult
            // 
            this.colStdAdult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colStdAdult.DataPropertyName = "StandardAdults";
            this.colStdAdult.HeaderText = "Base Capacity";
            this.colStdAdult.Name = "colStdAdult";
            this.colStdAdult.ReadOnly = true;
            this.colStdAdult.Width = 90;
            // 
            // colMaxCap
            // 
            this.colMaxCap.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMaxCap.DataPropertyName = "MaximumCapacity";
            this.colMaxCap.HeaderText = "Max Capacity";
            this.colMaxCap.Name = "colMaxCap";
            this.colMaxCap.ReadOnly = true;
            this.colMaxCap.Width = 86;
            // 
            // colRoomType
            // 
            this.colRoomType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRoomType.DataPropertyName = "ExtendedRateID";
            this.colRoomType.HeaderText = "Room Type";
            this.colRoomType.Name = "colRoomType";
            this.colRoomType.ReadOnly = true;
            // 
            // colRoomExt
            // 
            this.colRoomExt.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colRoomExt.DataPropertyName = "PhoneExtension";
            this.colRoomExt.HeaderText = "Ext";
            this.colRoomExt.Name = "colRoomExt";
            this.colRoomExt.ReadOnly = true;
            this.colRoomExt.Width = 45;
            // 
            // colAmenities
            // 
            this.colAmenities.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAmenities.DataPropertyName = "Amenities";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colAmenities.DefaultCellStyle = dataGridViewCellStyle4;
            this.colAmenities.FillWeight = 50F;
            this.colAmenities.HeaderText = "Amenities";
            this.colAmenities.Name = "colAmenities";
            this.colAmenities.ReadOnly = true;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "Description";
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.DefaultCellStyle = dataGridViewCellStyle6;
            this.colDescription.FillWeight = 50F;
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // colPhoto
            // 
            this.colPhoto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.NullValue = resources.GetObject("dataGridViewCellStyle5.NullValue");
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.colPhoto.DefaultCellStyle = dataGridViewCellStyle5;
            this.colPhoto.HeaderText = "Photo";
            this.colPhoto.Image = ((System.Drawing.Image)(resources.GetObject("colPhoto.Image")));
            this.colPhoto.Name = "colPhoto";
            this.colPhoto.ReadOnly = true;
            this.colPhoto.Width = 39;
            // 
            // toolbarAddEdDel
            // 
            this.toolbarAddEdDel.AddEnabled = true;
            this.toolbarAddEdDel.AddVisible = true;
            this.toolbarAddEdDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarAddEdDel.DeleteEnabled = true;
            this.toolbarAddEdDel.DeleteVisible = true;
            this.toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarAddEdDel.EditEnabled = true;
            this.toolbarAddEdDel.EditVisible = true;
            this.toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarAddEdDel.Location = new System.Drawing.Point(567, 8);
            this.toolbarAddEdDel.Name = "toolbarAddEdDel";
            this.toolbarAddEdDel.Size = new System.Drawing.Size(152, 25);
            this.toolbarAddEdDel.TabIndex = 29;
            this.toolbarAddEdDel.DeleteClick += new System.EventHandler(this.toolbarAddEdDel_DeleteClick);
            this.toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClick);
            this.toolbarAddEdDel.AddClick += new System.EventHandler(this.toolbarAddEdDel_AddClick);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(645, 262);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 30;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // RoomList
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(731, 293);
            this.Controls.Add(this.gridRooms);
            this.Controls.Add(this.toolbarAddEdDel);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(539, 276);
            this.Name = "RoomList";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Rooms";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RoomsList_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRooms)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Norvedex.Pms.UI.Win.PmsDataGridView gridRooms;
        private AddEditDeletePanel toolbarAddEdDel;
        private Norvedex.Common.UI.Win.XButton btnClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomName;
        private System.Windows.Forms.DataGridViewImageColumn colEnabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStdAdult;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxCap;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoomExt;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAmenities;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewImageColumn colPhoto;
    }
}
