/*
 * A Windows Forms dialog for adding or editing a room type: its name, revenue account, GDS code,
 * description, guest capacities, amenities and ordered photos. The static Show methods start an
 * edit on the room type's parent collection when there is one, create the form and set
 * SelectedRoomType, which loads the photos and binds the controls. They then show the form modally
 * and apply or cancel the parent edit depending on the result. OK copies the capacities, saves the
 * room type, then saves the photos only if the result is OK; Cancel, or any close with a Cancel
 * result, rolls back the room type and its photos. When the server manages rooms individually, the
 * capacity, amenities and photo groups are hidden and the form shrinks to the description box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Form for Room Type maintenance
	/// </summary>
	public class RoomTypeEdit : RoomEditBase
	{
		private IContainer components;
		private XLabel lblName;
		private XComboBox ddlRevenueAccount;
		private XTextBox txtName;
		private XLabel lblRevenueAccount;
		private XTextBox txtDescription;
		private XGroupBox grpCapacity;
		private XTableLayoutPanel tblCapacity;
		private XLabel lblStdCapacity;
		private XLabel lblMaxCapacity;
		private XButton btnCancel;
		private XButton btnOK;
		private XLinkLabel linkManage;
		private AmenitiesList listAmenities;
		private XTableLayoutPanel tblNameRevenue;
		private XGroupBox grpDescription;
		private XGroupBox grpAmenities;
		private XGroupBox grpPhotos;
		private PmsDataGridView gridPhotos;
		private XButton btnDown;
		private XButton btnUp;
		private AddEditDeletePanel toolbarImages;
		private DataGridViewTextBoxColumn colPhotoID;
		private DataGridViewImageColumn colPhoto;
		private DataGridViewTextBoxColumn colDescription;
		private XNumericUpDown updnMaxCapacity;
		private XNumericUpDown updnStdCapacity;
		private PhotoUploadWizard photoUploadWizard;
		private XLabel lblGds;
		private XTextBox txtGdsCode;
		/// <summary>
		/// Room type being edited; it is null until SelectedRoomType is set, and every handler
		/// below reads it.
		/// </summary>
		private ProductType _selRoomType;

		/// <summary>
		/// Constructor
		/// </summary>
		public RoomTypeEdit()
		{
			InitializeComponent();
			gridPhotos.User = Session.UserSettings;
			gridPhotos.ParentForm = this.Name;
			LoadFormPositions("RoomTypeEditPositions", Session.UserSettings);

			// Rows are made as tall as a property thumbnail so each photo fits its row.
			gridPhotos.RowTemplate.Height = Photo.GetPhotoCheckMetrics( PhotoType.PropertyThumbnail ).Height;

			txtName.Select();

			// In by-room mode the description box takes the capacity group's place and width.
			if( Session.State.Server.RoomManagementType == ManagementType.ByRoom )
			{
				grpCapacity.Visible = grpAmenities.Visible = grpPhotos.Visible = false;
				grpDescription.Location = grpCapacity.Location;
				grpDescription.Width = grpCapacity.Width;
				grpDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				// With the designer sizes, grpDescription.Bottom is 59 + 151 = 210, so the height
				// is 210 + caption height + 23 + 24.
				MinimumSize = new Size( Width,  grpDescription.Bottom + SystemInformation.CaptionHeight + btnOK.Height + 24 );
				Height = MinimumSize.Height;
				// Equal minimum and maximum heights stop vertical resizing, while the width range
				// is kept.
				MaximumSize = new Size( MaximumSize.Width, Height );
			}
		}

		/// <summary>
		/// Maximum size of the form
		/// </summary>
		public sealed override Size MaximumSize
		{
			get { return base.MaximumSize; }
            set { base.MaximumSize = value; }
		}

		/// <summary>
		/// Minimum size of the form
		/// </summary>
		public sealed override Size MinimumSize
		{
			get { return base.MinimumSize; }
            set { base.MinimumSize = value; }
		}

		/// <summary>
		/// Selected or new room type to edit
		/// </summary>
		public ProductType SelectedRoomType
		{
			set
			{
				// Photos for the room type's ID are refreshed before AddBindings binds the grid to
				// _thumbPhotos. Set this only once per form: a second AddBindings would add a
				// second binding to the same control properties, which WinForms rejects.
				_selRoomType = value;
				RefreshPhotos( _selRoomType.ID );
				AddBindings();
			}
			get
			{
				return _selRoomType;
			}
		}

		private void AddBindings()
		{
			// This property is only used for adding objects to an Amenities Collection and therefor
			// does not need to be directly bound to the ProductType
			listAmenities.Amenities = _amenities;
			DefaultBind( txtName, _selRoomType, "Name" );

			// DisplayMember and ValueMember are set before DataSource, and SelectedValue is bound
			// with OnPropertyChanged, so each selection writes RevenueAccountID at once.
			ddlRevenueAccount.DisplayMember = "Name";
			ddlRevenueAccount.ValueMember = "ID";
			ddlRevenueAccount.DataSource = _accounts;
			ddlRevenueAccount.DataBindings.Add( "SelectedValue", _selRoomType, "RevenueAccountID", true, DataSourceUpdateMode.OnPropertyChanged );
			DefaultBind( txtDescription, _selRoomType, "Description" );
			DefaultBind( txtGdsCode, _selRoomType, "GdsCode" );
			// The capacities are not data-bound: nulls show as 1, and BtnOkClick writes the values
			// back.
			updnStdCapacity.Value = _selRoomType.StandardAdults ?? 1;
			updnMaxCapacity.Value = _selRoomType.MaximumCapacity ?? 1;
			// If the base value is above the new maximum, NumericUpDown clamps it, so a room type
			// with 4 standard adults and a maximum capacity of 2 shows a base of 2.
			updnStdCapacity.Maximum = updnMaxCapacity.Value;

			// Photos
			gridPhotos.AutoGenerateColumns = false; // the designer's columns only
			gridPhotos.DataSource = _thumbPhotos;

			// Make the toolbar's edit, delete and view buttons enabled only when one row is selected
			// and for delete at least one row is selected.
			toolbarImages.DataBindings.Add( "EditEnabled", gridPhotos, "HasSingleSelectedRow" );
			toolbarImages.DataBindings.Add( "DeleteEnabled", gridPhotos, "HasSelectedRows" );

			// Connect the grid to the toolbar's context menu
			gridPhotos.ContextMenuStrip = toolbarImages.DerivedContextMenuStrip;

			// Make the up and down buttons enabled only when one row is selected
			btnUp.DataBindings.Add( "Enabled", gridPhotos, "HasSingleSelectedRow" );
			btnDown.DataBindings.Add( "Enabled", gridPhotos, "HasSingleSelectedRow" );

			// Amenities
			listAmenities.DataBindings.Add( "SelectedAmenities", _selRoomType, "Amenities", true, DataSourceUpdateMode.OnPropertyChanged );
		}

		private void UpdnMaxCapacityValueChanged( object sender, EventArgs e )
		{
			// Keeps the base number of guests at or below the maximum; lowering the maximum from 4
			// to 2 while the base is 3 clamps the base to 2.
			decimal value = updnMaxCapacity.Value;
			updnStdCapacity.Maximum = value;
		}

		private void ToolbarImagesAddClick( object sender, EventArgs e )
		{
			AddImage( photoUploadWizard, gridPhotos, _selRoomType.ID );
		}

		private void GridPhotosKeyDown( object sender, KeyEventArgs e )
		{
			// Marking the key handled stops the grid's default Enter behaviour of moving to the
			// next row.
			if( e.KeyCode == Keys.Return && gridPhotos.SelectedRows.Count > 0 )
			{
				e.Handled = true;
				EditPhoto( photoUploadWizard, gridPhotos );
			}
		}

		private void GridPhotosCellDoubleClick( object sender, DataGridViewCellEventArgs e )
		{
			// RowIndex is -1 for the header row, so double-clicks there are ignored.
			if( e.RowIndex >= 0 )
			{
				EditPhoto( photoUploadWizard, gridPhotos );
			}
		}

		private void ToolbarImagesEditClick( object sender, EventArgs e )
		{
			EditPhoto( photoUploadWizard, gridPhotos );
		}

		private void ToolbarImagesDeleteClick( object sender, EventArgs e )
		{
			DeletePhoto( gridPhotos, colPhotoID.Name );
		}

		private void BtnUpClick( object sender, EventArgs e )
		{
			// Only one row can be selected, since the grid has MultiSelect turned off, and Up and
			// Down are bound to be enabled only then, so SelectedRows[0] is the row to move.
			int newRow = gridPhotos.SelectedRows[0].Index;
			AdjustOrder( Direction.Up, newRow, gridPhotos );
		}

		private void BtnDownClick( object sender, EventArgs e )
		{
			int newRow = gridPhotos.SelectedRows[0].Index;
			AdjustOrder( Direction.Down, newRow, gridPhotos );
		}

		private void LinkManageLinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			// Pass in the cached list of amenities and refresh the display list upon exit
			MetaEnumEdit.ShowMetaEnumEdit( ref _amenities, this, EnumeratorType.AmenityType );
			listAmenities.RefreshAmenities();
		}

		private void BtnOkClick( object sender, EventArgs e )
		{
			// The capacities are copied here because AddBindings only copies them into the
			// controls.
			_selRoomType.StandardAdults = (int)updnStdCapacity.Value;
			_selRoomType.MaximumCapacity = (int)updnMaxCapacity.Value;
			Save( _selRoomType );
			// Because the designer gives btnOK a DialogResult of Cancel, the result is Cancel when
			// this handler starts, and photos are saved only if it is OK after Save.
			if( DialogResult == DialogResult.OK )
			{
				SavePhotos();
			}
		}

		private void BtnCancelClick( object sender, EventArgs e )
		{
			Cancel( _selRoomType );
			CancelPhotos();
		}

		private void RoomTypeEdit_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Also runs after OK when the result is still Cancel, so unsaved edits and photo
			// changes are rolled back on every cancelled close.
			if( DialogResult == DialogResult.Cancel )
			{
				Cancel( _selRoomType );
				CancelPhotos();
			}
		}

		/// <summary>
		/// Displays the form for the addition of a new room type
		/// </summary>
		/// <param name="roomTypes">The list of room types</param>
		/// <param name="owner">The owning window</param>
		/// <returns>Returns the DialogResult is the user canceled, returns Dialog.OK if an add happened</returns>
		public static DialogResult ShowRoomTypeAdd( ProductTypeCollection roomTypes, Control owner )
		{
			// Make sure nothing else is going on with the room types
			roomTypes.BeginEdit();
			// The new item is created inside the collection's edit, so CancelEdit in
			// ShowRoomTypeEditForm can roll the add back.
			ProductType newRoomType = roomTypes.AddNew( Session.State.Token );
			return ShowRoomTypeEditForm( newRoomType, true, owner );
		}

		/// <summary>
		/// Displays the form for the edit of an existing room type
		/// </summary>
		/// <param name="roomType">The selected room type</param>
		/// <param name="owner">The owning window</param>
		/// <returns>Returns the DialogResult is the user canceled, returns Dialog.OK if an edit happened</returns>
		public static DialogResult ShowRoomTypeEdit( ProductType roomType, Control owner )
		{
			// A room type without a parent has no edit to start; ShowRoomTypeEditForm checks the
			// same condition before applying or cancelling.
			if( roomType.Parent != null )
			{
				roomType.Parent.BeginEdit();
			}
			return ShowRoomTypeEditForm( roomType, false, owner );
		}

		/// <summary>
		/// Displays the room type edit dialog
		/// </summary>
		/// <param name="roomType">The selected room type</param>
		/// <param name="isAdd">true if this is an add, false if it is an edit</param>
		/// <param name="owner">The owning window</param>
		/// <returns>Status of the edit as a DialogResult</returns>
		private static DialogResult ShowRoomTypeEditForm( ProductType roomType, bool isAdd, Control owner )
		{
			DialogResult result;
			// Captured before the dialog so the apply or cancel choice matches whether BeginEdit
			// was called.
			bool isFromParent = ( roomType.Parent != null );
			owner.Cursor = Cursors.WaitCursor;
			using( RoomTypeEdit editForm = new RoomTypeEdit() )
			{
				editForm.SelectedRoomType = roomType;
				editForm.Text = PmsForm.GenerateFormTitle( isAdd, Messages.RoomType, roomType.Name );
				result = editForm.ShowDialog( owner );
				// OK commits the parent edit; any other result, including a closed window, cancels
				// it.
				if( result == DialogResult.OK && isFromParent )
				{
					roomType.Parent.ApplyEdit();
				}
				else if( isFromParent )
				{
					roomType.Parent.CancelEdit();
				}
			}
			owner.Cursor = Cursors.Default;
			return result;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls and layout. btnOK has the same Cancel DialogResult as btnCancel, so
		/// closing through OK only yields OK if the save sets it.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			lblName = new XLabel();
			ddlRevenueAccount = new XComboBox();
			txtName = new XTextBox();
			lblRevenueAccount = new XLabel();
			txtDescription = new XTextBox();
			grpCapacity = new XGroupBox();
			tblCapacity = new XTableLayoutPanel();
			lblStdCapacity = new XLabel();
			lblMaxCapacity = new XLabel();
			updnMaxCapacity = new XNumericUpDown();
			updnStdCapacity = new XNumericUpDown();
			btnCancel = new XButton();
			btnOK = new XButton();
			linkManage = new XLinkLabel();
			tblNameRevenue = new XTableLayoutPanel();
			txtGdsCode = new XTextBox();
			lblGds = new XLabel();
			grpDescription = new XGroupBox();
			grpAmenities = new XGroupBox();
			listAmenities = new AmenitiesList();
			grpPhotos = new XGroupBox();
			gridPhotos = new PmsDataGridView();
			colPhotoID = new DataGridViewTextBoxColumn();
			colPhoto = new DataGridViewImageColumn();
			colDescription = new DataGridViewTextBoxColumn();
			btnDown = new XButton();
			btnUp = new XButton();
			toolbarImages = new AddEditDeletePanel();
			photoUploadWizard = new PhotoUploadWizard( components );
			( (ISupportInitialize)errorProvider ).BeginInit();
			grpCapacity.SuspendLayout();
			tblCapacity.SuspendLayout();
			( (ISupportInitialize)updnMaxCapacity ).BeginInit();
			( (ISupportInitialize)updnStdCapacity ).BeginInit();
			tblNameRevenue.SuspendLayout();
			grpDescription.SuspendLayout();
			grpAmenities.SuspendLayout();
			grpPhotos.SuspendLayout();
			( (ISupportInitialize)gridPhotos ).BeginInit();
			SuspendLayout();
			//
			// lblName
			//
			lblName.Anchor = AnchorStyles.Left;
			lblName.AutoSize = true;
			lblName.Location = new Point( 0, 4 );
			lblName.Margin = new Padding( 0, 0, 3, 0 );
			lblName.Name = "lblName";
			lblName.Size = new Size( 35, 13 );
			lblName.TabIndex = 24;
			lblName.Text = "Name";
			lblName.UseMnemonic = false;
			lblName.UseTransparentPainting = false;
			//
			// ddlRevenueAccount
			//
			ddlRevenueAccount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ddlRevenueAccount.DropDownStyle = ComboBoxStyle.DropDownList;
			ddlRevenueAccount.FormattingEnabled = true;
			ddlRevenueAccount.Location = new Point( 379, 0 );
			ddlRevenueAccount.Margin = new Padding( 0 );
			ddlRevenueAccount.Name = "ddlRevenueAccount";
			ddlRevenueAccount.Size = new Size( 152, 21 );
			ddlRevenueAccount.TabIndex = 25;
			ruleValidationProvider.SetValidateRules( ddlRevenueAccount, true );
			//
			// txtName
			//
			txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtName.Location = new Point( 119, 0 );
			txtName.Margin = new Padding( 0 );
			txtName.Name = "txtName";
			txtName.Size = new Size( 151, 20 );
			txtName.TabIndex = 23;
			ruleValidationProvider.SetValidateRules( txtName, true );
			//
			// lblRevenueAccount
			//
			lblRevenueAccount.Anchor = AnchorStyles.Left;
			lblRevenueAccount.AutoSize = true;
			lblRevenueAccount.Location = new Point( 282, 4 );
			lblRevenueAccount.Margin = new Padding( 12, 0, 3, 0 );
			lblRevenueAccount.Name = "lblRevenueAccount";
			lblRevenueAccount.Size = new Size( 94, 13 );
			lblRevenueAccount.TabIndex = 27;
			lblRevenueAccount.Text = "Revenue Account";
			lblRevenueAccount.UseMnemonic = false;
			lblRevenueAccount.UseTransparentPainting = false;
			//
			// txtDescription
			//
			txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtDescription.Location = new Point( 9, 21 );
			txtDescription.Multiline = true;
			txtDescription.Name = "txtDescription";
			txtDescription.ScrollBars = ScrollBars.Vertical;
			txtDescription.Size = new Size( 211, 122 );
			txtDescription.TabIndex = 26;
			ruleValidationProvider.SetValidateRules( txtDescription, true );
			//
			// grpCapacity
			//
			grpCapacity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			grpCapacity.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			grpCapacity.AutosizeWidth = true;
			grpCapacity.Controls.Add( tblCapacity );
			grpCapacity.Location = new Point( 12, 59 );
			grpCapacity.Name = "grpCapacity";
			grpCapacity.Size = new Size( 531, 48 );
			grpCapacity.TabIndex = 28;
			grpCapacity.TabStop = false;
			grpCapacity.Text = "Room Capacity";
			//
			// tblCapacity
			//
			tblCapacity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tblCapacity.AutoSize = true;
			tblCapacity.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tblCapacity.ColumnCount = 4;
			tblCapacity.ColumnStyles.Add( new ColumnStyle() );
			tblCapacity.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
			tblCapacity.ColumnStyles.Add( new ColumnStyle() );
			tblCapacity.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
			tblCapacity.Controls.Add( lblStdCapacity, 0, 0 );
			tblCapacity.Controls.Add( lblMaxCapacity, 2, 0 );
			tblCapacity.Controls.Add( updnMaxCapacity, 3, 0 );
			tblCapacity.Controls.Add( updnStdCapacity, 1, 0 );
			tblCapacity.Location = new Point( 6, 19 );
			tblCapacity.Margin = new Padding( 0 );
			tblCapacity.Name = "tblCapacity";
			tblCapacity.RowCount = 1;
			tblCapacity.RowStyles.Add( new RowStyle() );
			tblCapacity.Size = new Size( 518, 26 );
			tblCapacity.TabIndex = 3;
			//
			// lblStdCapacity
			//
			lblStdCapacity.Anchor = AnchorStyles.Left;
			lblStdCapacity.AutoSize = true;
			lblStdCapacity.Location = new Point( 0, 6 );
			lblStdCapacity.Margin = new Padding( 0, 0, 3, 0 );
			lblStdCapacity.Name = "lblStdCapacity";
			lblStdCapacity.Size = new Size( 119, 13 );
			lblStdCapacity.TabIndex = 0;
			lblStdCapacity.Text = "Base Number of Guests";
			lblStdCapacity.UseMnemonic = false;
			lblStdCapacity.UseTransparentPainting = false;
			//
			// lblMaxCapacity
			//
			lblMaxCapacity.Anchor = AnchorStyles.Left;
			lblMaxCapacity.AutoSize = true;
			lblMaxCapacity.Location = new Point( 249, 6 );
			lblMaxCapacity.Margin = new Padding( 0, 0, 3, 0 );
			lblMaxCapacity.Name = "lblMaxCapacity";
			lblMaxCapacity.Size = new Size( 139, 13 );
			lblMaxCapacity.TabIndex = 3;
			lblMaxCapacity.Text = "Maximum Number of Guests";
			lblMaxCapacity.UseMnemonic = false;
			lblMaxCapacity.UseTransparentPainting = false;
			//
			// updnMaxCapacity
			//
			updnMaxCapacity.Location = new Point( 394, 3 );
			updnMaxCapacity.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			updnMaxCapacity.Name = "updnMaxCapacity";
			updnMaxCapacity.Size = new Size( 40, 20 );
			updnMaxCapacity.TabIndex = 5;
			updnMaxCapacity.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			updnMaxCapacity.ValueChanged += new EventHandler( UpdnMaxCapacityValueChanged );
			//
			// updnStdCapacity
			//
			updnStdCapacity.Location = new Point( 125, 3 );
			updnStdCapacity.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			updnStdCapacity.Name = "updnStdCapacity";
			updnStdCapacity.Size = new Size( 40, 20 );
			updnStdCapacity.TabIndex = 6;
			updnStdCapacity.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			//
			// btnCancel
			//
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point( 468, 510 );
			btnCancel.Margin = new Padding( 3, 8, 3, 3 );
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size( 75, 23 );
			btnCancel.TabIndex = 36;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler( BtnCancelClick );
			//
			// btnOK
			//
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.Cancel;
			btnOK.Location = new Point( 387, 510 );
			btnOK.Margin = new Padding( 3, 8, 3, 3 );
			btnOK.Name = "btnOK";
			btnOK.Size = new Size( 75, 23 );
			btnOK.TabIndex = 35;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler( BtnOkClick );
			//
			// linkManage
			//
			linkManage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			linkManage.AutoSize = true;
			linkManage.Location = new Point( 189, 12 );
			linkManage.Name = "linkManage";
			linkManage.Size = new Size( 94, 13 );
			linkManage.TabIndex = 37;
			linkManage.TabStop = true;
			linkManage.Text = "Manage Amenities";
			linkManage.LinkClicked += new LinkLabelLinkClickedEventHandler( LinkManageLinkClicked );
			//
			// tblNameRevenue
			//
			tblNameRevenue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tblNameRevenue.ColumnCount = 4;
			tblNameRevenue.ColumnStyles.Add( new ColumnStyle() );
			tblNameRevenue.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
			tblNameRevenue.ColumnStyles.Add( new ColumnStyle() );
			tblNameRevenue.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 50F ) );
			tblNameRevenue.Controls.Add( lblRevenueAccount, 2, 0 );
			tblNameRevenue.Controls.Add( ddlRevenueAccount, 3, 0 );
			tblNameRevenue.Controls.Add( txtName, 1, 0 );
			tblNameRevenue.Controls.Add( lblName, 0, 0 );
			tblNameRevenue.Controls.Add( txtGdsCode, 1, 1 );
			tblNameRevenue.Controls.Add( lblGds, 0, 1 );
			tblNameRevenue.Location = new Point( 12, 10 );
			tblNameRevenue.Margin = new Padding( 0 );
			tblNameRevenue.Name = "tblNameRevenue";
			tblNameRevenue.RowCount = 2;
			tblNameRevenue.RowStyles.Add( new RowStyle() );
			tblNameRevenue.RowStyles.Add( new RowStyle( SizeType.Absolute, 20F ) );
			tblNameRevenue.Size = new Size( 531, 44 );
			tblNameRevenue.TabIndex = 39;
			//
			// txtGdsCode
			//
			txtGdsCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtGdsCode.Location = new Point( 119, 21 );
			txtGdsCode.Margin = new Padding( 0 );
			txtGdsCode.Name = "txtGdsCode";
			txtGdsCode.Size = new Size( 151, 20 );
			txtGdsCode.TabIndex = 29;
			ruleValidationProvider.SetValidateRules( txtGdsCode, true );
			//
			// lblGds
			//
			lblGds.Anchor = AnchorStyles.Left;
			lblGds.AutoSize = true;
			lblGds.Location = new Point( 0, 26 );
			lblGds.Margin = new Padding( 0, 0, 3, 0 );
			lblGds.Name = "lblGds";
			lblGds.Size = new Size( 116, 13 );
			lblGds.TabIndex = 28;
			lblGds.Text = "GDS Room Type Code";
			lblGds.UseMnemonic = false;
			lblGds.UseTransparentPainting = false;
			//
			// grpDescription
			//
			grpDescription.AutosizeWidth = true;
			grpDescription.Controls.Add( txtDescription );
			grpDescription.Location = new Point( 12, 113 );
			grpDescription.Name = "grpDescription";
			grpDescription.Size = new Size( 229, 151 );
			grpDescription.TabIndex = 40;
			grpDescription.TabStop = false;
			grpDescription.Text = "Description";
			//
			// grpAmenities
			//
			grpAmenities.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			grpAmenities.AutosizeWidth = true;
			grpAmenities.Controls.Add( listAmenities );
			grpAmenities.Controls.Add( linkManage );
			grpAmenities.Location = new Point( 251, 113 );
			grpAmenities.Name = "grpAmenities";
			grpAmenities.Size = new Size( 292, 151 );
			grpAmenities.TabIndex = 41;
			grpAmenities.TabStop = false;
			grpAmenities.Text = "Amenities";
			//
			// listAmenities
			//
			listAmenities.Amenities = null;
			listAmenities.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			listAmenities.BackColor = SystemColors.Control;
			listAmenities.FreezePainting = false;
			listAmenities.Location = new Point( 9, 31 );
			listAmenities.Margin = new Padding( 0 );
			listAmenities.Name = "listAmenities";
			listAmenities.SelectedAmenities = null;
			listAmenities.Size = new Size( 274, 112 );
			listAmenities.TabIndex = 38;
			//
			// grpPhotos
			//
			grpPhotos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			grpPhotos.AutosizeWidth = true;
			grpPhotos.Controls.Add( gridPhotos );
			grpPhotos.Controls.Add( btnDown );
			grpPhotos.Controls.Add( btnUp );
			grpPhotos.Controls.Add( toolbarImages );
			grpPhotos.Location = new Point( 12, 270 );
			grpPhotos.Name = "grpPhotos";
			grpPhotos.Size = new Size( 531, 236 );
			grpPhotos.TabIndex = 42;
			grpPhotos.TabStop = false;
			grpPhotos.Text = "Photos";
			//
			// gridPhotos
			//
			gridPhotos.AllowUserToAddRows = false;
			gridPhotos.AllowUserToDeleteRows = false;
			gridPhotos.AllowUserToOrderColumns = true;
			gridPhotos.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = Color.FromArgb( 244, 249, 255 );
			gridPhotos.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			gridPhotos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gridPhotos.BackgroundColor = SystemColors.Window;
			gridPhotos.CellBorderStyle = DataGridViewCellBorderStyle.None;
			gridPhotos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			gridPhotos.ColumnHeadersVisible = false;
			gridPhotos.Columns.AddRange( new DataGridViewColumn[] { colPhotoID, colPhoto, colDescription } );
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			gridPhotos.DefaultCellStyle = dataGridViewCellStyle2;
			gridPhotos.EditMode = DataGridViewEditMode.EditProgrammatically;
			gridPhotos.Location = new Point( 63, 38 );
			gridPhotos.MultiSelect = false;
			gridPhotos.Name = "gridPhotos";
			controlPositionProvider.SetPersistLayout( gridPhotos, true );
			gridPhotos.ReadOnly = true;
			gridPhotos.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			gridPhotos.RowHeadersVisible = false;
			gridPhotos.RowTemplate.Height = 17;
			gridPhotos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			gridPhotos.ShowCellErrors = false;
			gridPhotos.ShowCellToolTips = false;
			gridPhotos.ShowEditingIcon = false;
			gridPhotos.ShowRowErrors = false;
			gridPhotos.Size = new Size( 459, 192 );
			gridPhotos.TabIndex = 37;
			gridPhotos.CellDoubleClick += new DataGridViewCellEventHandler( GridPhotosCellDoubleClick );
			gridPhotos.KeyDown += new KeyEventHandler( GridPhotosKeyDown );
			//
			// colPhotoID
			//
			colPhotoID.DataPropertyName = "ID";
			colPhotoID.HeaderText = "ID";
			colPhotoID.Name = "colPhotoID";
			colPhotoID.ReadOnly = true;
			colPhotoID.Visible = false;
			//
			// colPhoto
			//
			colPhoto.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			colPhoto.DataPropertyName = "BlobValue";
			colPhoto.HeaderText = "Photo";
			colPhoto.Name = "colPhoto";
			colPhoto.ReadOnly = true;
			colPhoto.Width = 5;
			//
			// colDescription
			//
			colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colDescription.DataPropertyName = "StringValue";
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
			colDescription.DefaultCellStyle = dataGridViewCellStyle3;
			colDescription.HeaderText = "Description";
			colDescription.Name = "colDescription";
			colDescription.ReadOnly = true;
			//
			// btnDown
			//
			btnDown.Location = new Point( 9, 67 );
			btnDown.Name = "btnDown";
			btnDown.Size = new Size( 48, 23 );
			btnDown.TabIndex = 36;
			btnDown.Text = "Down";
			btnDown.UseVisualStyleBackColor = true;
			btnDown.Click += new EventHandler( BtnDownClick );
			//
			// btnUp
			//
			btnUp.Location = new Point( 9, 38 );
			btnUp.Name = "btnUp";
			btnUp.Size = new Size( 48, 23 );
			btnUp.TabIndex = 35;
			btnUp.Text = "Up";
			btnUp.UseVisualStyleBackColor = true;
			btnUp.Click += new EventHandler( BtnUpClick );
			//
			// toolbarImages
			//
			toolbarImages.AddEnabled = true;
			toolbarImages.AddVisible = true;
			toolbarImages.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			toolbarImages.BackColor = SystemColors.Control;
			toolbarImages.DeleteEnabled = true;
			toolbarImages.DeleteVisible = true;
			toolbarImages.Dock = DockStyle.None;
			toolbarImages.EditEnabled = true;
			toolbarImages.EditVisible = true;
			toolbarImages.GripStyle = ToolStripGripStyle.Hidden;
			toolbarImages.Location = new Point( 370, 10 );
			toolbarImages.Name = "toolbarImages";
			toolbarImages.Size = new Size( 152, 25 );
			toolbarImages.TabIndex = 34;
			toolbarImages.Text = "addEditDeletePanel1";
			toolbarImages.UnbindableAddEnabled = true;
			toolbarImages.UnbindableDeleteEnabled = true;
			toolbarImages.UnbindableEditEnabled = true;
			toolbarImages.DeleteClick += new EventHandler( ToolbarImagesDeleteClick );
			toolbarImages.EditClick += new EventHandler( ToolbarImagesEditClick );
			toolbarImages.AddClick += new EventHandler( ToolbarImagesAddClick );
			//
			// RoomTypeEdit
			//
			AutoScaleDimensions = new SizeF( 6F, 13F );
			ClientSize = new Size( 555, 540 );
			Controls.Add( grpPhotos );
			Controls.Add( grpAmenities );
			Controls.Add( grpDescription );
			Controls.Add( tblNameRevenue );
			Controls.Add( btnCancel );
			Controls.Add( btnOK );
			Controls.Add( grpCapacity );
			MaximumSize = new Size( 600, 600 );
			MinimumSize = new Size( 445, 456 );
			Name = "RoomTypeEdit";
			controlPositionProvider.SetPersistLayout( this, true );
			tabOrderProvider.SetTabScheme( this, XTabOrderManager.TabScheme.AcrossFirst );
			Text = "Edit Room Type";
			FormClosing += new FormClosingEventHandler( RoomTypeEdit_FormClosing );
			( (ISupportInitialize)errorProvider ).EndInit();
			grpCapacity.ResumeLayout( false );
			grpCapacity.PerformLayout();
			tblCapacity.ResumeLayout( false );
			tblCapacity.PerformLayout();
			( (ISupportInitialize)updnMaxCapacity ).EndInit();
			( (ISupportInitialize)updnStdCapacity ).EndInit();
			tblNameRevenue.ResumeLayout( false );
			tblNameRevenue.PerformLayout();
			grpDescription.ResumeLayout( false );
			grpDescription.PerformLayout();
			grpAmenities.ResumeLayout( false );
			grpAmenities.PerformLayout();
			grpPhotos.ResumeLayout( false );
			grpPhotos.PerformLayout();
			( (ISupportInitialize)gridPhotos ).EndInit();
			ResumeLayout( false );
		}
	}
}
