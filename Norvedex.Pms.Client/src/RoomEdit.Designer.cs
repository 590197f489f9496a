namespace Norvedex.Pms.Client
{
    partial class RoomEdit
    {
        private System.ComponentModel.IContainer components;
        private Norvedex.Common.UI.Win.XGroupBox grpPhotos;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridPhotos;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPhotoID;
        private System.Windows.Forms.DataGridViewImageColumn colPhoto;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private Norvedex.Common.UI.Win.XButton btnDown;
        private Norvedex.Common.UI.Win.XButton btnUp;
        private AddEditDeletePanel toolbarImages;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XButton btnOK;
        private Norvedex.Common.UI.Win.XGroupBox grpCapacity;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblCapacity;
        private Norvedex.Common.UI.Win.XLabel lblStdCapacity;
        private Norvedex.Common.UI.Win.XLabel lblMaxCapacity;
        private Norvedex.Common.UI.Win.XLabel lblRoomType;
        private Norvedex.Common.UI.Win.XComboBox ddlRoomType;
        private Norvedex.Common.UI.Win.XNumericUpDown updnStdCapacity;
        private Norvedex.Common.UI.Win.XNumericUpDown updnMaxCapacity;
        private PhotoUploadWizard photoUploadWizard;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblAdditionalInformation;
        private Norvedex.Common.UI.Win.XGroupBox grpAmenities;
        private AmenitiesList listAmenities;
        private Norvedex.Common.UI.Win.XLinkLabel linkManage;
        private Norvedex.Common.UI.Win.XGroupBox grpDescription;
        private Norvedex.Common.UI.Win.XTextBox txtDescription;
        private Norvedex.Common.UI.Win.XGroupBox grpDetails;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblNameRevenue;
        private System.Windows.Forms.CheckBox chkEnableRoom;
        private Norvedex.Common.UI.Win.XLabel lblGdsRoomCode;
        private Norvedex.Common.UI.Win.XLabel lblName;
        private Norvedex.Common.UI.Win.XTextBox txtName;
        private Norvedex.Common.UI.Win.XTextBox txtAbbrev;
        private Norvedex.Common.UI.Win.XLabel lblExtension;
        private Norvedex.Common.UI.Win.XTextBox txtExtension;
        private Norvedex.Common.UI.Win.XComboBox ddlHousekeeper;
        private Norvedex.Common.UI.Win.XComboBox ddlRevenueAccount;
        private Norvedex.Common.UI.Win.XTextBox txtGdsRoomCode;
        private System.Windows.Forms.Label lblEnabled;
        private Norvedex.Common.UI.Win.XLabel lblAbbrev;
        private Norvedex.Common.UI.Win.XLabel lblRevenueAccount;
        private Norvedex.Common.UI.Win.XLabel lblHousekeeper;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grpPhotos = new Norvedex.Common.UI.Win.XGroupBox();
            this.gridPhotos = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colPhotoID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPhoto = new System.Windows.Forms.DataGridViewImageColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDown = new Norvedex.Common.UI.Win.XButton();
            this.btnUp = new Norvedex.Common.UI.Win.XButton();
            this.toolbarImages = new AddEditDeletePanel();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpCapacity = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblCapacity = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblStdCapacity = new Norvedex.Common.UI.Win.XLabel();
            this.lblMaxCapacity = new Norvedex.Common.UI.Win.XLabel();
            this.updnStdCapacity = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.updnMaxCapacity = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.lblRoomType = new Norvedex.Common.UI.Win.XLabel();
            this.ddlRoomType = new Norvedex.Common.UI.Win.XComboBox();
            this.photoUploadWizard = new PhotoUploadWizard(this.components);
            this.tblAdditionalInformation = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpAmenities = new Norvedex.Common.UI.Win.XGroupBox();
            this.listAmenities = new AmenitiesList();
            this.linkManage = new Norvedex.Common.UI.Win.XLinkLabel();
            this.grpDescription = new Norvedex.Common.UI.Win.XGroupBox();
            this.txtDescription = new Norvedex.Common.UI.Win.XTextBox();
            this.grpDetails = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblNameRevenue = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.chkEnableRoom = new System.Windows.Forms.CheckBox();
            this.lblGdsRoomCode = new Norvedex.Common.UI.Win.XLabel();
            this.lblName = new Norvedex.Common.UI.Win.XLabel();
            this.txtName = new Norvedex.Common.UI.Win.XTextBox();
            this.txtAbbrev = new Norvedex.Common.UI.Win.XTextBox();
            this.lblExtension = new Norvedex.Common.UI.Win.XLabel();
            this.txtExtension = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlHousekeeper = new Norvedex.Common.UI.Win.XComboBox();
            this.ddlRevenueAccount = new Norvedex.Common.UI.Win.XComboBox();
            this.txtGdsRoomCode = new Norvedex.Common.UI.Win.XTextBox();
            this.lblEnabled = new System.Windows.Forms.Label();
            this.lblAbbrev = new Norvedex.Common.UI.Win.XLabel();
            this.lblRevenueAccount = new Norvedex.Common.UI.Win.XLabel();
            this.lblHousekeeper = new Norvedex.Common.UI.Win.XLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpPhotos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPhotos)).BeginInit();
            this.grpCapacity.SuspendLayout();
            this.tblCapacity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnStdCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnMaxCapacity)).BeginInit();
            this.tblAdditionalInformation.SuspendLayout();
            this.grpAmenities.SuspendLayout();
            this.grpDescription.SuspendLayout();
            this.grpDetails.SuspendLayout();
            this.tblNameRevenue.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPhotos
            // 
            this.grpPhotos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPhotos.AutosizeWidth = true;
            this.grpPhotos.Controls.Add(this.gridPhotos);
            this.grpPhotos.Controls.Add(this.btnDown);
            this.grpPhotos.Controls.Add(this.btnUp);
            this.grpPhotos.Controls.Add(this.toolbarImages);
            this.grpPhotos.Location = new System.Drawing.Point(12, 359);
            this.grpPhotos.Name = "grpPhotos";
            this.grpPhotos.Size = new System.Drawing.Size(534, 161);
            this.grpPhotos.TabIndex = 49;
            this.grpPhotos.TabStop = false;
            this.grpPhotos.Text = "Photos";
            // 
            // gridPhotos
            // 
            this.gridPhotos.AllowUserToAddRows = false;
            this.gridPhotos.AllowUserToDeleteRows = false;
            this.gridPhotos.AllowUserToOrderColumns = true;
            this.gridPhotos.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridPhotos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridPhotos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridPhotos.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridPhotos.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridPhotos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridPhotos.ColumnHeadersVisible = false;
            this.gridPhotos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPhotoID,
            this.colPhoto,
            this.colDescription});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridPhotos.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridPhotos.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridPhotos.FilterName = null;
            this.gridPhotos.Location = new System.Drawing.Point(63, 38);
            this.gridPhotos.MultiSelect = false;
            this.gridPhotos.Name = "gridPhotos";
            this.gridPhotos.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridPhotos, true);
            this.gridPhotos.ReadOnly = true;
            this.gridPhotos.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridPhotos.RowHeadersVisible = false;
            this.gridPhotos.RowTemplate.Height = 17;
            this.gridPhotos.SaveColumnFormatData = true;
            this.gridPhotos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridPhotos.ShowCellErrors = false;
            this.gridPhotos.ShowCellToolTips = false;
            this.gridPhotos.ShowEditingIcon = false;
            this.gridPhotos.ShowRowErrors = false;
            this.gridPhotos.Size = new System.Drawing.Size(462, 97);
            this.gridPhotos.TabIndex = 37;
            this.gridPhotos.User = null;
            this.gridPhotos.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridPhotosOnCellDoubleClick);
            this.gridPhotos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridPhotosKeyDown);
            // 
            // colPhotoID
            // 
            this.colPhotoID.DataPropertyName = "ID";
            this.colPhotoID.HeaderText = "ID";
            this.colPhotoID.Name = "colPhotoID";
            this.colPhotoID.ReadOnly = true;
            this.colPhotoID.Visible = false;
            // 
            // colPhoto
            // 
            this.colPhoto.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colPhoto.DataPropertyName = "BlobValue";
            this.colPhoto.HeaderText = "Photo";
            this.colPhoto.Name = "colPhoto";
            this.colPhoto.ReadOnly = true;
            this.colPhoto.Width = 5;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "StringValue";
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colDescription.DefaultCellStyle = dataGridViewCellStyle3;
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(9, 67);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(48, 23);
            this.btnDown.TabIndex = 36;
            this.btnDown.Text = "Down";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.BtnDownClick);
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(9, 38);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(48, 23);
            this.btnUp.TabIndex = 35;
            this.btnUp.Text = "Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.BtnUpClick);
            // 
            // toolbarImages
            // 
            this.toolbarImages.AddEnabled = true;
            this.toolbarImages.AddVisible = true;
            this.toolbarImages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarImages.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarImages.DeleteEnabled = true;
            this.toolbarImages.DeleteVisible = true;
            this.toolbarImages.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarImages.EditEnabled = true;
            this.toolbarImages.EditVisible = true;
            this.toolbarImages.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarImages.Location = new System.Drawing.Point(373, 10);
            this.toolbarImages.Name = "toolbarImages";
            this.toolbarImages.Size = new System.Drawing.Size(152, 25);
            this.toolbarImages.TabIndex = 34;
            this.toolbarImages.Text = "addEditDeletePanel1";
            this.toolbarImages.UnbindableAddEnabled = true;
            this.toolbarImages.UnbindableDeleteEnabled = true;
            this.toolbarImages.UnbindableEditEnabled = true;
            this.toolbarImages.AddClick += new System.EventHandler(this.ToolbarImagesAddClick);
            this.toolbarImages.EditClick += new System.EventHandler(this.ToolbarImagesEditClick);
            this.toolbarImages.DeleteClick += new System.EventHandler(this.ToolbarImagesDeleteClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(471, 526);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 45;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(393, 526);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 44;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // grpCapacity
            // 
            this.grpCapacity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCapacity.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCapacity.AutosizeWidth = true;
            this.grpCapacity.Controls.Add(this.tblCapacity);
            this.grpCapacity.Location = new System.Drawing.Point(12, 148);
            this.grpCapacity.Name = "grpCapacity";
            this.grpCapacity.Size = new System.Drawing.Size(534, 48);
            this.grpCapacity.TabIndex = 43;
            this.grpCapacity.TabStop = false;
            this.grpCapacity.Text = "Room Capacity";
            // 
            // tblCapacity
            // 
            this.tblCapacity.AutoSize = true;
            this.tblCapacity.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblCapacity.ColumnCount = 4;
            this.tblCapacity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.14286F));
            this.tblCapacity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.61905F));
            this.tblCapacity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.08349F));
            this.tblCapacity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.71917F));
            this.tblCapacity.Controls.Add(this.lblStdCapacity, 0, 0);
            this.tblCapacity.Controls.Add(this.lblMaxCapacity, 2, 0);
            this.tblCapacity.Controls.Add(this.updnStdCapacity, 1, 0);
            this.tblCapacity.Controls.Add(this.updnMaxCapacity, 3, 0);
            this.tblCapacity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblCapacity.Location = new System.Drawing.Point(3, 16);
            this.tblCapacity.Name = "tblCapacity";
            this.tblCapacity.RowCount = 1;
            this.tblCapacity.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCapacity.Size = new System.Drawing.Size(528, 29);
            this.tblCapacity.TabIndex = 3;
            // 
            // lblStdCapacity
            // 
            this.lblStdCapacity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStdCapacity.AutoSize = true;
            this.lblStdCapacity.Location = new System.Drawing.Point(0, 8);
            this.lblStdCapacity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblStdCapacity.Name = "lblStdCapacity";
            this.lblStdCapacity.Size = new System.Drawing.Size(115, 13);
            this.lblStdCapacity.TabIndex = 0;
            this.lblStdCapacity.Text = "Base number of guests";
            this.lblStdCapacity.UseMnemonic = false;
            this.lblStdCapacity.UseTransparentPainting = false;
            // 
            // lblMaxCapacity
            // 
            this.lblMaxCapacity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMaxCapacity.AutoSize = true;
            this.lblMaxCapacity.Location = new System.Drawing.Point(256, 8);
            this.lblMaxCapacity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaxCapacity.Name = "lblMaxCapacity";
            this.lblMaxCapacity.Size = new System.Drawing.Size(135, 13);
            this.lblMaxCapacity.TabIndex = 3;
            this.lblMaxCapacity.Text = "Maximum number of guests";
            this.lblMaxCapacity.UseMnemonic = false;
            this.lblMaxCapacity.UseTransparentPainting = false;
            // 
            // updnStdCapacity
            // 
            this.updnStdCapacity.Location = new System.Drawing.Point(135, 3);
            this.updnStdCapacity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnStdCapacity.Name = "updnStdCapacity";
            this.updnStdCapacity.Size = new System.Drawing.Size(40, 20);
            this.updnStdCapacity.TabIndex = 6;
            this.updnStdCapacity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // updnMaxCapacity
            // 
            this.updnMaxCapacity.Location = new System.Drawing.Point(406, 3);
            this.updnMaxCapacity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnMaxCapacity.Name = "updnMaxCapacity";
            this.updnMaxCapacity.Size = new System.Drawing.Size(40, 20);
            this.updnMaxCapacity.TabIndex = 7;
            this.updnMaxCapacity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnMaxCapacity.ValueChanged += new System.EventHandler(this.UpdnMaxCapacityValueChanged);
            // 
            // lblRoomType
            // 
            this.lblRoomType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRoomType.AutoSize = true;
            this.lblRoomType.Location = new System.Drawing.Point(12, 531);
            this.lblRoomType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblRoomType.Name = "lblRoomType";
            this.lblRoomType.Size = new System.Drawing.Size(120, 13);
            this.lblRoomType.TabIndex = 50;
            this.lblRoomType.Text = "Assigned to Room Type";
            this.lblRoomType.UseMnemonic = false;
            this.lblRoomType.UseTransparentPainting = false;
            // 
            // ddlRoomType
            // 
            this.ddlRoomType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ddlRoomType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlRoomType.FormattingEnabled = true;
            this.ddlRoomType.Location = new System.Drawing.Point(142, 528);
            this.ddlRoomType.Name = "ddlRoomType";
            this.ddlRoomType.Size = new System.Drawing.Size(116, 21);
            this.ddlRoomType.TabIndex = 51;
            this.ruleValidationProvider.SetValidateRules(this.ddlRoomType, true);
            // 
            // tblAdditionalInformation
            // 
            this.tblAdditionalInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblAdditionalInformation.ColumnCount = 2;
            this.tblAdditionalInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblAdditionalInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblAdditionalInformation.Controls.Add(this.grpAmenities, 0, 0);
            this.tblAdditionalInformation.Controls.Add(this.grpDescription, 0, 0);
            this.tblAdditionalInformation.Location = new System.Drawing.Point(12, 202);
            this.tblAdditionalInformation.Name = "tblAdditionalInformation";
            this.tblAdditionalInformation.RowCount = 1;
            this.tblAdditionalInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblAdditionalInformation.Size = new System.Drawing.Size(534, 151);
            this.tblAdditionalInformation.TabIndex = 52;
            // 
            // grpAmenities
            // 
            this.grpAmenities.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.grpAmenities.AutosizeWidth = true;
            this.grpAmenities.Controls.Add(this.listAmenities);
            this.grpAmenities.Controls.Add(this.linkManage);
            this.grpAmenities.Location = new System.Drawing.Point(270, 3);
            this.grpAmenities.Name = "grpAmenities";
            this.grpAmenities.Size = new System.Drawing.Size(261, 145);
            this.grpAmenities.TabIndex = 49;
            this.grpAmenities.TabStop = false;
            this.grpAmenities.Text = "Amenities";
            // 
            // listAmenities
            // 
            this.listAmenities.Amenities = null;
            this.listAmenities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listAmenities.BackColor = System.Drawing.SystemColors.Control;
            this.listAmenities.FreezePainting = false;
            this.listAmenities.Location = new System.Drawing.Point(9, 31);
            this.listAmenities.Margin = new System.Windows.Forms.Padding(0);
            this.listAmenities.Name = "listAmenities";
            this.listAmenities.SelectedAmenities = null;
            this.listAmenities.Size = new System.Drawing.Size(243, 108);
            this.listAmenities.TabIndex = 38;
            // 
            // linkManage
            // 
            this.linkManage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkManage.AutoSize = true;
            this.linkManage.Location = new System.Drawing.Point(158, 12);
            this.linkManage.Name = "linkManage";
            this.linkManage.Size = new System.Drawing.Size(94, 13);
            this.linkManage.TabIndex = 37;
            this.linkManage.TabStop = true;
            this.linkManage.Text = "Manage Amenities";
            this.linkManage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkManageLinkClicked);
            // 
            // grpDescription
            // 
            this.grpDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDescription.AutosizeWidth = true;
            this.grpDescription.Controls.Add(this.txtDescription);
            this.grpDescription.Location = new System.Drawing.Point(3, 3);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Size = new System.Drawing.Size(261, 145);
            this.grpDescription.TabIndex = 48;
            this.grpDescription.TabStop = false;
            this.grpDescription.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(9, 21);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(243, 118);
            this.txtDescription.TabIndex = 26;
            this.ruleValidationProvider.SetValidateRules(this.txtDescription, true);
            // 
            // grpDetails
            // 
            this.grpDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDetails.AutosizeWidth = true;
            this.grpDetails.Controls.Add(this.tblNameRevenue);
            this.grpDetails.Location = new System.Drawing.Point(12, 12);
            this.grpDetails.Name = "grpDetails";
            this.grpDetails.Size = new System.Drawing.Size(534, 130);
            this.grpDetails.TabIndex = 53;
            this.grpDetails.TabStop = false;
            this.grpDetails.Text = "Room Details";
            // 
            // tblNameRevenue
            // 
            this.tblNameRevenue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblNameRevenue.ColumnCount = 6;
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblNameRevenue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNameRevenue.Controls.Add(this.chkEnableRoom, 5, 2);
            this.tblNameRevenue.Controls.Add(this.lblGdsRoomCode, 0, 3);
            this.tblNameRevenue.Controls.Add(this.lblName, 0, 0);
            this.tblNameRevenue.Controls.Add(this.txtName, 2, 0);
            this.tblNameRevenue.Controls.Add(this.txtAbbrev, 5, 0);
            this.tblNameRevenue.Controls.Add(this.lblExtension, 0, 1);
            this.tblNameRevenue.Controls.Add(this.txtExtension, 2, 1);
            this.tblNameRevenue.Controls.Add(this.ddlHousekeeper, 2, 2);
            this.tblNameRevenue.Controls.Add(this.ddlRevenueAccount, 5, 1);
            this.tblNameRevenue.Controls.Add(this.txtGdsRoomCode, 2, 3);
            this.tblNameRevenue.Controls.Add(this.lblEnabled, 3, 2);
            this.tblNameRevenue.Controls.Add(this.lblAbbrev, 3, 0);
            this.tblNameRevenue.Controls.Add(this.lblRevenueAccount, 3, 1);
            this.tblNameRevenue.Controls.Add(this.lblHousekeeper, 0, 2);
            this.tblNameRevenue.Location = new System.Drawing.Point(6, 19);
            this.tblNameRevenue.Name = "tblNameRevenue";
            this.tblNameRevenue.RowCount = 4;
            this.tblNameRevenue.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNameRevenue.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNameRevenue.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNameRevenue.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblNameRevenue.Size = new System.Drawing.Size(522, 108);
            this.tblNameRevenue.TabIndex = 47;
            // 
            // chkEnableRoom
            // 
            this.chkEnableRoom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkEnableRoom.AutoSize = true;
            this.chkEnableRoom.Location = new System.Drawing.Point(383, 59);
            this.chkEnableRoom.Name = "chkEnableRoom";
            this.chkEnableRoom.Size = new System.Drawing.Size(15, 14);
            this.chkEnableRoom.TabIndex = 52;
            this.chkEnableRoom.UseVisualStyleBackColor = true;
            // 
            // lblGdsRoomCode
            // 
            this.lblGdsRoomCode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGdsRoomCode.AutoSize = true;
            this.lblGdsRoomCode.Location = new System.Drawing.Point(0, 87);
            this.lblGdsRoomCode.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblGdsRoomCode.Name = "lblGdsRoomCode";
            this.lblGdsRoomCode.Size = new System.Drawing.Size(89, 13);
            this.lblGdsRoomCode.TabIndex = 33;
            this.lblGdsRoomCode.Text = "GDS Room Code";
            this.lblGdsRoomCode.UseMnemonic = false;
            this.lblGdsRoomCode.UseTransparentPainting = false;
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(0, 6);
            this.lblName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 24;
            this.lblName.Text = "Name";
            this.lblName.UseMnemonic = false;
            this.lblName.UseTransparentPainting = false;
            // 
            // txtName
            // 
            this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtName.Location = new System.Drawing.Point(115, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(135, 20);
            this.txtName.TabIndex = 23;
            this.ruleValidationProvider.SetValidateRules(this.txtName, true);
            // 
            // txtAbbrev
            // 
            this.txtAbbrev.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAbbrev.Location = new System.Drawing.Point(383, 3);
            this.txtAbbrev.MaxLength = 10;
            this.txtAbbrev.Name = "txtAbbrev";
            this.txtAbbrev.Size = new System.Drawing.Size(136, 20);
            this.txtAbbrev.TabIndex = 24;
            this.ruleValidationProvider.SetValidateRules(this.txtAbbrev, true);
            // 
            // lblExtension
            // 
            this.lblExtension.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblExtension.AutoSize = true;
            this.lblExtension.Location = new System.Drawing.Point(0, 33);
            this.lblExtension.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblExtension.Name = "lblExtension";
            this.lblExtension.Size = new System.Drawing.Size(87, 13);
            this.lblExtension.TabIndex = 29;
            this.lblExtension.Text = "Phone Extension";
            this.lblExtension.UseMnemonic = false;
            this.lblExtension.UseTransparentPainting = false;
            // 
            // txtExtension
            // 
            this.txtExtension.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExtension.HideSelection = false;
            this.txtExtension.Location = new System.Drawing.Point(115, 29);
            this.txtExtension.MaxLength = 30;
            this.txtExtension.Name = "txtExtension";
            this.txtExtension.Size = new System.Drawing.Size(135, 20);
            this.txtExtension.TabIndex = 25;
            this.ruleValidationProvider.SetValidateRules(this.txtExtension, true);
            // 
            // ddlHousekeeper
            // 
            this.ddlHousekeeper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ddlHousekeeper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlHousekeeper.FormattingEnabled = true;
            this.ddlHousekeeper.Location = new System.Drawing.Point(115, 56);
            this.ddlHousekeeper.Name = "ddlHousekeeper";
            this.ddlHousekeeper.Size = new System.Drawing.Size(135, 21);
            this.ddlHousekeeper.TabIndex = 26;
            this.ruleValidationProvider.SetValidateRules(this.ddlHousekeeper, true);
            // 
            // ddlRevenueAccount
            // 
            this.ddlRevenueAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ddlRevenueAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlRevenueAccount.FormattingEnabled = true;
            this.ddlRevenueAccount.Location = new System.Drawing.Point(383, 29);
            this.ddlRevenueAccount.Name = "ddlRevenueAccount";
            this.ddlRevenueAccount.Size = new System.Drawing.Size(136, 21);
            this.ddlRevenueAccount.TabIndex = 26;
            this.ruleValidationProvider.SetValidateRules(this.ddlRevenueAccount, true);
            // 
            // txtGdsRoomCode
            // 
            this.txtGdsRoomCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtGdsRoomCode.HideSelection = false;
            this.txtGdsRoomCode.Location = new System.Drawing.Point(115, 83);
            this.txtGdsRoomCode.MaxLength = 30;
            this.txtGdsRoomCode.Name = "txtGdsRoomCode";
            this.txtGdsRoomCode.Size = new System.Drawing.Size(135, 20);
            this.txtGdsRoomCode.TabIndex = 34;
            this.ruleValidationProvider.SetValidateRules(this.txtGdsRoomCode, true);
            // 
            // lblEnabled
            // 
            this.lblEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEnabled.Location = new System.Drawing.Point(253, 59);
            this.lblEnabled.Margin = new System.Windows.Forms.Padding(0);
            this.lblEnabled.Name = "lblEnabled";
            this.lblEnabled.Size = new System.Drawing.Size(107, 14);
            this.lblEnabled.TabIndex = 54;
            this.lblEnabled.Text = "Enable Room";
            // 
            // lblAbbrev
            // 
            this.lblAbbrev.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAbbrev.AutoSize = true;
            this.lblAbbrev.Location = new System.Drawing.Point(253, 6);
            this.lblAbbrev.Margin = new System.Windows.Forms.Padding(0);
            this.lblAbbrev.Name = "lblAbbrev";
            this.lblAbbrev.Size = new System.Drawing.Size(66, 13);
            this.lblAbbrev.TabIndex = 28;
            this.lblAbbrev.Text = "Abbreviation";
            this.lblAbbrev.UseMnemonic = false;
            this.lblAbbrev.UseTransparentPainting = false;
            // 
            // lblRevenueAccount
            // 
            this.lblRevenueAccount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRevenueAccount.AutoSize = true;
            this.lblRevenueAccount.Location = new System.Drawing.Point(253, 33);
            this.lblRevenueAccount.Margin = new System.Windows.Forms.Padding(0);
            this.lblRevenueAccount.Name = "lblRevenueAccount";
            this.lblRevenueAccount.Size = new System.Drawing.Size(94, 13);
            this.lblRevenueAccount.TabIndex = 32;
            this.lblRevenueAccount.Text = "Revenue Account";
            this.lblRevenueAccount.UseMnemonic = false;
            this.lblRevenueAccount.UseTransparentPainting = false;
            // 
            // lblHousekeeper
            // 
            this.lblHousekeeper.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblHousekeeper.AutoSize = true;
            this.lblHousekeeper.Location = new System.Drawing.Point(0, 60);
            this.lblHousekeeper.Margin = new System.Windows.Forms.Padding(0);
            this.lblHousekeeper.Name = "lblHousekeeper";
            this.lblHousekeeper.Size = new System.Drawing.Size(71, 13);
            this.lblHousekeeper.TabIndex = 32;
            this.lblHousekeeper.Text = "Housekeeper";
            this.lblHousekeeper.UseMnemonic = false;
            this.lblHousekeeper.UseTransparentPainting = false;
            // 
            // RoomEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(558, 556);
            this.Controls.Add(this.grpDetails);
            this.Controls.Add(this.tblAdditionalInformation);
            this.Controls.Add(this.ddlRoomType);
            this.Controls.Add(this.lblRoomType);
            this.Controls.Add(this.grpPhotos);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpCapacity);
            this.MinimumSize = new System.Drawing.Size(566, 583);
            this.Name = "RoomEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Edit Room";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RoomTypeEdit_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpPhotos.ResumeLayout(false);
            this.grpPhotos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPhotos)).EndInit();
            this.grpCapacity.ResumeLayout(false);
            this.grpCapacity.PerformLayout();
            this.tblCapacity.ResumeLayout(false);
            this.tblCapacity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnStdCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnMaxCapacity)).EndInit();
            this.tblAdditionalInformation.ResumeLayout(false);
            this.grpAmenities.ResumeLayout(false);
            this.grpAmenities.PerformLayout();
            this.grpDescription.ResumeLayout(false);
            this.grpDescription.PerformLayout();
            this.grpDetails.ResumeLayout(false);
            this.tblNameRevenue.ResumeLayout(false);
            this.tblNameRevenue.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
