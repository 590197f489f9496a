namespace Norvedex.Pms.Client {
	partial class CustomerList {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grpFilters = new System.Windows.Forms.GroupBox();
            this.panRadioButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.rbAllCustomers = new System.Windows.Forms.RadioButton();
            this.rbInquiries = new System.Windows.Forms.RadioButton();
            this.rbNewGests = new System.Windows.Forms.RadioButton();
            this.rbRepeatGuests = new System.Windows.Forms.RadioButton();
            this.rbBusinessGuests = new System.Windows.Forms.RadioButton();
            this.rbDuplicates = new System.Windows.Forms.RadioButton();
            this.rbCustomFilter = new System.Windows.Forms.RadioButton();
            this.picLeftTop = new Norvedex.Common.UI.Win.XPictureBox();
            this.layoutLeft = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.panCustomFilter = new Norvedex.Pms.Client.CriteriaPanel();
            this.gridCustomers = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOtherNames = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCompanyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWorkPhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHomePhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCellPhone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCountry = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCreated = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotalSales = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTotalSpent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuContext = new Norvedex.Common.UI.Win.XContextMenuStrip();
            this.btnMenuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMenuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetMarketing = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveMarketing = new System.Windows.Forms.ToolStripMenuItem();
            this.quickSearch = new Norvedex.Pms.Client.QuickSearchToolStrip();
            this.grpFilters.SuspendLayout();
            this.panRadioButtons.SuspendLayout();
            this.layoutLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCustomers)).BeginInit();
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFilters
            // 
            this.grpFilters.AutoSize = true;
            this.grpFilters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpFilters.Controls.Add(this.panRadioButtons);
            this.grpFilters.Location = new System.Drawing.Point(3, 74);
            this.grpFilters.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.grpFilters.Name = "grpFilters";
            this.grpFilters.Size = new System.Drawing.Size(129, 180);
            this.grpFilters.TabIndex = 5;
            this.grpFilters.TabStop = false;
            this.grpFilters.Text = "Customers";
            // 
            // panRadioButtons
            // 
            this.panRadioButtons.AutoSize = true;
            this.panRadioButtons.Controls.Add(this.rbAllCustomers);
            this.panRadioButtons.Controls.Add(this.rbInquiries);
            this.panRadioButtons.Controls.Add(this.rbNewGests);
            this.panRadioButtons.Controls.Add(this.rbRepeatGuests);
            this.panRadioButtons.Controls.Add(this.rbBusinessGuests);
            this.panRadioButtons.Controls.Add(this.rbDuplicates);
            this.panRadioButtons.Controls.Add(this.rbCustomFilter);
            this.panRadioButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRadioButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panRadioButtons.Location = new System.Drawing.Point(3, 16);
            this.panRadioButtons.Name = "panRadioButtons";
            this.panRadioButtons.Size = new System.Drawing.Size(123, 161);
            this.panRadioButtons.TabIndex = 0;
            // 
            // rbAllCustomers
            // 
            this.rbAllCustomers.AutoSize = true;
            this.rbAllCustomers.Location = new System.Drawing.Point(3, 3);
            this.rbAllCustomers.Name = "rbAllCustomers";
            this.rbAllCustomers.Size = new System.Drawing.Size(88, 17);
            this.rbAllCustomers.TabIndex = 6;
            this.rbAllCustomers.Text = "All Customers";
            this.rbAllCustomers.UseVisualStyleBackColor = true;
            this.rbAllCustomers.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbInquiries
            // 
            this.rbInquiries.AutoSize = true;
            this.rbInquiries.Location = new System.Drawing.Point(3, 26);
            this.rbInquiries.Name = "rbInquiries";
            this.rbInquiries.Size = new System.Drawing.Size(64, 17);
            this.rbInquiries.TabIndex = 0;
            this.rbInquiries.Text = "Inquiries";
            this.rbInquiries.UseVisualStyleBackColor = true;
            this.rbInquiries.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbNewGests
            // 
            this.rbNewGests.AutoSize = true;
            this.rbNewGests.Location = new System.Drawing.Point(3, 49);
            this.rbNewGests.Name = "rbNewGests";
            this.rbNewGests.Size = new System.Drawing.Size(83, 17);
            this.rbNewGests.TabIndex = 1;
            this.rbNewGests.Text = "New Guests";
            this.rbNewGests.UseVisualStyleBackColor = true;
            this.rbNewGests.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbRepeatGuests
            // 
            this.rbRepeatGuests.AutoSize = true;
            this.rbRepeatGuests.Location = new System.Drawing.Point(3, 72);
            this.rbRepeatGuests.Name = "rbRepeatGuests";
            this.rbRepeatGuests.Size = new System.Drawing.Size(96, 17);
            this.rbRepeatGuests.TabIndex = 2;
            this.rbRepeatGuests.Text = "Repeat Guests";
            this.rbRepeatGuests.UseVisualStyleBackColor = true;
            this.rbRepeatGuests.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbBusinessGuests
            // 
            this.rbBusinessGuests.AutoSize = true;
            this.rbBusinessGuests.Location = new System.Drawing.Point(3, 95);
            this.rbBusinessGuests.Name = "rbBusinessGuests";
            this.rbBusinessGuests.Size = new System.Drawing.Size(103, 17);
            this.rbBusinessGuests.TabIndex = 3;
            this.rbBusinessGuests.Text = "Business Guests";
            this.rbBusinessGuests.UseVisualStyleBackColor = true;
            this.rbBusinessGuests.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbDuplicates
            // 
            this.rbDuplicates.AutoSize = true;
            this.rbDuplicates.Location = new System.Drawing.Point(3, 118);
            this.rbDuplicates.Name = "rbDuplicates";
            this.rbDuplicates.Size = new System.Drawing.Size(117, 17);
            this.rbDuplicates.TabIndex = 6;
            this.rbDuplicates.Text = "Possible Duplicates";
            this.rbDuplicates.UseVisualStyleBackColor = true;
            this.rbDuplicates.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // rbCustomFilter
            // 
            this.rbCustomFilter.AutoSize = true;
            this.rbCustomFilter.Location = new System.Drawing.Point(3, 141);
            this.rbCustomFilter.Name = "rbCustomFilter";
            this.rbCustomFilter.Size = new System.Drawing.Size(85, 17);
            this.rbCustomFilter.TabIndex = 7;
            this.rbCustomFilter.Text = "Custom Filter";
            this.rbCustomFilter.UseVisualStyleBackColor = true;
            this.rbCustomFilter.CheckedChanged += new System.EventHandler(this.FilterRadioButtonsCheckedChanged);
            // 
            // picLeftTop
            // 
            this.picLeftTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.picLeftTop.Image = ((System.Drawing.Image)(resources.GetObject("picLeftTop.Image")));
            this.picLeftTop.Location = new System.Drawing.Point(30, 7);
            this.picLeftTop.Margin = new System.Windows.Forms.Padding(30, 7, 3, 3);
            this.picLeftTop.MinimumSize = new System.Drawing.Size(50, 50);
            this.picLeftTop.Name = "picLeftTop";
            this.picLeftTop.Size = new System.Drawing.Size(60, 60);
            this.picLeftTop.TabIndex = 6;
            // 
            // layoutLeft
            // 
            this.layoutLeft.AutoSize = true;
            this.layoutLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutLeft.ColumnCount = 1;
            this.layoutLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutLeft.Controls.Add(this.grpFilters, 0, 1);
            this.layoutLeft.Controls.Add(this.picLeftTop, 0, 0);
            this.layoutLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.layoutLeft.Location = new System.Drawing.Point(0, 0);
            this.layoutLeft.Name = "layoutLeft";
            this.layoutLeft.RowCount = 2;
            this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this.layoutLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutLeft.Size = new System.Drawing.Size(137, 431);
            this.layoutLeft.TabIndex = 5;
            // 
            // panCustomFilter
            // 
            this.panCustomFilter.AutoSize = true;
            this.panCustomFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCustomFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCustomFilter.FreezePainting = false;
            this.panCustomFilter.Location = new System.Drawing.Point(137, 360);
            this.panCustomFilter.MinimumSize = new System.Drawing.Size(605, 69);
            this.panCustomFilter.Name = "panCustomFilter";
            this.panCustomFilter.Size = new System.Drawing.Size(607, 71);
            this.panCustomFilter.TabIndex = 15;
            this.panCustomFilter.Things = "customers";
            this.panCustomFilter.ResetCriteria += new System.EventHandler(this.CriteriaPanel1ResetCriteria);
            this.panCustomFilter.ApplyCriteria += new System.EventHandler<Norvedex.Pms.Client.CriteriaPanel.ApplyCriteriaEventArgs>(this.CriteriaPanel1ApplyCriteria);
            // 
            // gridCustomers
            // 
            this.gridCustomers.AllowUserToAddRows = false;
            this.gridCustomers.AllowUserToDeleteRows = false;
            this.gridCustomers.AllowUserToOrderColumns = true;
            this.gridCustomers.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridCustomers.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridCustomers.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridCustomers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridCustomers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCustomers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colLastName,
            this.colFirstName,
            this.colOtherNames,
            this.colCompanyName,
            this.colType,
            this.colWorkPhone,
            this.colHomePhone,
            this.colCellPhone,
            this.colEmail,
            this.colAddress,
            this.colCountry,
            this.colSource,
            this.colNotes,
            this.colCreated,
            this.colTotalSales,
            this.colTotalSpent});
            this.gridCustomers.ContextMenuStrip = this.menuContext;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridCustomers.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridCustomers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCustomers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridCustomers.FilterName = null;
            this.gridCustomers.Location = new System.Drawing.Point(137, 0);
            this.gridCustomers.Name = "gridCustomers";
            this.gridCustomers.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridCustomers, true);
            this.gridCustomers.ReadOnly = true;
            this.gridCustomers.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridCustomers.RowHeadersVisible = false;
            this.gridCustomers.RowTemplate.Height = 17;
            this.gridCustomers.SaveColumnFormatData = true;
            this.gridCustomers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridCustomers.ShowCellErrors = false;
            this.gridCustomers.ShowCellToolTips = false;
            this.gridCustomers.ShowEditingIcon = false;
            this.gridCustomers.ShowRowErrors = false;
            this.gridCustomers.Size = new System.Drawing.Size(607, 360);
            this.gridCustomers.TabIndex = 17;
            this.gridCustomers.User = null;
            this.gridCustomers.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CustomerListCellDoubleClick);
            this.gridCustomers.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.GridCustomersCellFormatting);
            this.gridCustomers.SelectionChanged += new System.EventHandler(this.CustomerListSelectionChanged);
            this.gridCustomers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridCustomersKeyDown);
            this.gridCustomers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CustomerListKeyUp);
            // 
            // colID
            // 
            this.colID.DataPropertyName = "ID";
            this.colID.HeaderText = "ID";
            this.colID.Name = "colID";
            this.colID.ReadOnly = true;
            this.colID.Visible = false;
            // 
            // colLastName
            // 
            this.colLastName.DataPropertyName = "LastName";
            this.colLastName.HeaderText = "Last Name";
            this.colLastName.Name = "colLastName";
            this.colLastName.ReadOnly = true;
            // 
            // colFirstName
            // 
            this.colFirstName.DataPropertyName = "FirstName";
            this.colFirstName.HeaderText = "First Name";
            this.colFirstName.Name = "colFirstName";
            this.colFirstName.ReadOnly = true;
            // 
            // colOtherNames
            // 
            this.colOtherNames.DataPropertyName = "OtherNames";
            this.colOtherNames.HeaderText = "Other Names";
            this.colOtherNames.Name = "colOtherNames";
            this.colOtherNames.ReadOnly = true;
            this.colOtherNames.Visible = false;
            // 
            // colCompanyName
            // 
            this.colCompanyName.DataPropertyName = "CompanyName";
            this.colCompanyName.HeaderText = "Company";
            this.colCompanyName.Name = "colCompanyName";
            this.colCompanyName.ReadOnly = true;
            // 
            // colType
            // 
            this.colType.DataPropertyName = "GuestType";
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Width = 60;
            // 
            // colWorkPhone
            // 
            this.colWorkPhone.DataPropertyName = "Phone1";
            this.colWorkPhone.HeaderText = "Work Phone";
            this.colWorkPhone.Name = "colWorkPhone";
            this.colWorkPhone.ReadOnly = true;
            // 
            // colHomePhone
            // 
            this.colHomePhone.DataPropertyName = "Phone2";
            this.colHomePhone.HeaderText = "Home Phone";
            this.colHomePhone.Name = "colHomePhone";
            this.colHomePhone.ReadOnly = true;
            // 
            // colCellPhone
            // 
            this.colCellPhone.DataPropertyName = "Phone3";
            this.colCellPhone.HeaderText = "Mobile Phone";
            this.colCellPhone.Name = "colCellPhone";
            this.colCellPhone.ReadOnly = true;
            this.colCellPhone.Visible = false;
            // 
            // colEmail
            // 
            this.colEmail.DataPropertyName = "Email1";
            this.colEmail.HeaderText = "Email";
            this.colEmail.Name = "colEmail";
            this.colEmail.ReadOnly = true;
            // 
            // colAddress
            // 
            this.colAddress.DataPropertyName = "FullAddress";
            this.colAddress.HeaderText = "City, State, Zip";
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            this.colAddress.Width = 120;
            // 
            // colCountry
            // 
            this.colCountry.DataPropertyName = "AddrCountry";
            this.colCountry.HeaderText = "Country";
            this.colCountry.Name = "colCountry";
            this.colCountry.ReadOnly = true;
            this.colCountry.Visible = false;
            // 
            // colSource
            // 
            this.colSource.DataPropertyName = "Source";
            this.colSource.HeaderText = "Source";
            this.colSource.Name = "colSource";
            this.colSource.ReadOnly = true;
            this.colSource.Visible = false;
            // 
            // colNotes
            // 
            this.colNotes.DataPropertyName = "Notes";
            this.colNotes.HeaderText = "Notes";
            this.colNotes.Name = "colNotes";
            this.colNotes.ReadOnly = true;
            this.colNotes.Visible = false;
            // 
            // colCreated
            // 
            this.colCreated.DataPropertyName = "Created";
            dataGridViewCellStyle3.Format = "d";
            this.colCreated.DefaultCellStyle = dataGridViewCellStyle3;
            this.colCreated.HeaderText = "Created";
            this.colCreated.Name = "colCreated";
            this.colCreated.ReadOnly = true;
            // 
            // colTotalSales
            // 
            this.colTotalSales.DataPropertyName = "InvoiceCount";
            this.colTotalSales.HeaderText = "# of Sales";
            this.colTotalSales.Name = "colTotalSales";
            this.colTotalSales.ReadOnly = true;
            // 
            // colTotalSpent
            // 
            this.colTotalSpent.DataPropertyName = "TotalSpent";
            dataGridViewCellStyle4.Format = "C2";
            dataGridViewCellStyle4.NullValue = null;
            this.colTotalSpent.DefaultCellStyle = dataGridViewCellStyle4;
            this.colTotalSpent.HeaderText = "Total Spent";
            this.colTotalSpent.Name = "colTotalSpent";
            this.colTotalSpent.ReadOnly = true;
            // 
            // menuContext
            // 
            this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMenuAdd,
            this.toolStripSeparator1,
            this.btnMenuPrint,
            this.btnMenuEmail,
            this.toolStripMenuItem1,
            this.btnMenuEdit,
            this.btnMenuMerge,
            this.btnMenuDelete,
            this.toolStripSeparator2,
            this.btnSetMarketing,
            this.btnRemoveMarketing});
            this.menuContext.Name = "menuContext";
            this.menuContext.Size = new System.Drawing.Size(218, 220);
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.MenuContextOpening);
            // 
            // btnMenuAdd
            // 
            this.btnMenuAdd.Image = global::Norvedex.Pms.Client.Images.Add;
            this.btnMenuAdd.Name = "btnMenuAdd";
            this.btnMenuAdd.Size = new System.Drawing.Size(217, 22);
            this.btnMenuAdd.Text = "&Add";
            this.btnMenuAdd.Click += new System.EventHandler(this.BtnMenuAddClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(214, 6);
            // 
            // btnMenuPrint
            // 
            this.btnMenuPrint.Image = global::Norvedex.Pms.Client.Images.print16;
            this.btnMenuPrint.Name = "btnMenuPrint";
            this.btnMenuPrint.Size = new System.Drawing.Size(217, 22);
            this.btnMenuPrint.Text = "Print";
            // 
            // btnMenuEmail
            // 
            this.btnMenuEmail.Image = global::Norvedex.Pms.Client.Images.mail16;
            this.btnMenuEmail.Name = "btnMenuEmail";
            this.btnMenuEmail.Size = new System.Drawing.Size(217, 22);
            this.btnMenuEmail.Text = "Email";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(214, 6);
            // 
            // btnMenuEdit
            // 
            this.btnMenuEdit.Image = global::Norvedex.Pms.Client.Images.Edit;
            this.btnMenuEdit.Name = "btnMenuEdit";
            this.btnMenuEdit.Size = new System.Drawing.Size(217, 22);
            this.btnMenuEdit.Text = "&Edit";
            this.btnMenuEdit.Click += new System.EventHandler(this.BtnMenuEditClick);
            // 
            // btnMenuMerge
            // 
            this.btnMenuMerge.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuMerge.Image")));
            this.btnMenuMerge.Name = "btnMenuMerge";
            this.btnMenuMerge.Size = new System.Drawing.Size(217, 22);
            this.btnMenuMerge.Text = "Me&rge";
            this.btnMenuMerge.Click += new System.EventHandler(this.BtnMenuMergeClick);
            // 
            // btnMenuDelete
            // 
            this.btnMenuDelete.Image = global::Norvedex.Pms.Client.Images.Delete;
            this.btnMenuDelete.Name = "btnMenuDelete";
            this.btnMenuDelete.Size = new System.Drawing.Size(217, 22);
            this.btnMenuDelete.Text = "&Delete";
            this.btnMenuDelete.Click += new System.EventHandler(this.BtnMenuDeleteClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(214, 6);
            // 
            // btnSetMarketing
            // 
            this.btnSetMarketing.Name = "btnSetMarketing";
            this.btnSetMarketing.Size = new System.Drawing.Size(217, 22);
            this.btnSetMarketing.Text = "&Set Marketing Allowed ";
            this.btnSetMarketing.Click += new System.EventHandler(this.BtnMarketingPermClick);
            // 
            // btnRemoveMarketing
            // 
            this.btnRemoveMarketing.Name = "btnRemoveMarketing";
            this.btnRemoveMarketing.Size = new System.Drawing.Size(217, 22);
            this.btnRemoveMarketing.Text = "&Remove Marketing Allowed ";
            this.btnRemoveMarketing.Click += new System.EventHandler(this.BtnRemoveMarketingClick);
            // 
            // quickSearch
            // 
            this.quickSearch.ClearEnabled = false;
            this.quickSearch.Dock = System.Windows.Forms.DockStyle.None;
            this.quickSearch.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.quickSearch.Location = new System.Drawing.Point(203, 375);
            this.quickSearch.Name = "quickSearch";
            this.quickSearch.Size = new System.Drawing.Size(327, 25);
            this.quickSearch.TabIndex = 19;
            this.quickSearch.FindNow += new System.EventHandler(this.QuickSearchFindNow);
            this.quickSearch.Clear += new System.EventHandler(this.QuickSearchClear);
            // 
            // CustomerList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridCustomers);
            this.Controls.Add(this.panCustomFilter);
            this.Controls.Add(this.quickSearch);
            this.Controls.Add(this.layoutLeft);
            this.Name = "CustomerList";
            this.Size = new System.Drawing.Size(744, 431);
            this.grpFilters.ResumeLayout(false);
            this.grpFilters.PerformLayout();
            this.panRadioButtons.ResumeLayout(false);
            this.panRadioButtons.PerformLayout();
            this.layoutLeft.ResumeLayout(false);
            this.layoutLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCustomers)).EndInit();
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		private Norvedex.Common.UI.Win.XPictureBox picLeftTop;
        private Norvedex.Common.UI.Win.XTableLayoutPanel layoutLeft;
        private System.Windows.Forms.GroupBox grpFilters;
		private System.Windows.Forms.FlowLayoutPanel panRadioButtons;
		private System.Windows.Forms.RadioButton rbInquiries;
		private System.Windows.Forms.RadioButton rbNewGests;
		private System.Windows.Forms.RadioButton rbRepeatGuests;
		private System.Windows.Forms.RadioButton rbBusinessGuests;
		private System.Windows.Forms.RadioButton rbAllCustomers;
		private System.Windows.Forms.RadioButton rbDuplicates;
		private System.Windows.Forms.RadioButton rbCustomFilter;
		private Norvedex.Pms.Client.CriteriaPanel panCustomFilter;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridCustomers;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOtherNames;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCountry;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCellPhone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNotes;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCompanyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWorkPhone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHomePhone;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCreated;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotalSales;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTotalSpent;
        private Norvedex.Common.UI.Win.XContextMenuStrip menuContext;
		private System.Windows.Forms.ToolStripMenuItem btnMenuAdd;
		private System.Windows.Forms.ToolStripMenuItem btnMenuEdit;
		private System.Windows.Forms.ToolStripMenuItem btnMenuMerge;
		private System.Windows.Forms.ToolStripMenuItem btnMenuDelete;
		private Norvedex.Pms.Client.QuickSearchToolStrip quickSearch;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem btnMenuPrint;
		private System.Windows.Forms.ToolStripMenuItem btnMenuEmail;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem btnSetMarketing;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem btnRemoveMarketing;
		#endregion
	}
}
