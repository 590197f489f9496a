namespace Norvedex.Pms.Client {
	partial class PropertyInfo {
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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.grpContactInfo = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblContactInfo = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.txtAddr1 = new Norvedex.Common.UI.Win.XTextBox();
			this.txtPropertyName = new Norvedex.Common.UI.Win.XTextBox();
			this.lblPropertyName = new Norvedex.Common.UI.Win.XLabel();
			this.lblAddress1 = new Norvedex.Common.UI.Win.XLabel();
			this.lblInnkeepers = new Norvedex.Common.UI.Win.XLabel();
			this.txtInnkeepers = new Norvedex.Common.UI.Win.XTextBox();
			this.lblCity = new Norvedex.Common.UI.Win.XLabel();
			this.txtCity = new Norvedex.Common.UI.Win.XTextBox();
			this.lblState = new Norvedex.Common.UI.Win.XLabel();
			this.ddlState = new Norvedex.Common.UI.Win.StateComboBox();
			this.lblZip = new Norvedex.Common.UI.Win.XLabel();
			this.txtZip = new Norvedex.Common.UI.Win.XTextBox();
			this.ddlCountry = new Norvedex.Common.UI.Win.XComboBox();
			this.lblPhone1 = new Norvedex.Common.UI.Win.XLabel();
			this.txtPhone1 = new Norvedex.Common.UI.Win.XTextBox();
			this.lblPhone2 = new Norvedex.Common.UI.Win.XLabel();
			this.txtPhone2 = new Norvedex.Common.UI.Win.XTextBox();
			this.lblFax = new Norvedex.Common.UI.Win.XLabel();
			this.txtFax = new Norvedex.Common.UI.Win.XTextBox();
			this.lblEmail = new Norvedex.Common.UI.Win.XLabel();
			this.txtEmail = new Norvedex.Common.UI.Win.XTextBox();
			this.lblAddress2 = new Norvedex.Common.UI.Win.XLabel();
			this.txtAddr2 = new Norvedex.Common.UI.Win.XTextBox();
			this.lblUrl = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.lblTimeZone = new Norvedex.Common.UI.Win.XLabel();
			this.lblCurrentTimeZone = new Norvedex.Common.UI.Win.XLabel();
			this.lblClock = new Norvedex.Common.UI.Win.XLabel();
			this.lblCurrentTime = new Norvedex.Common.UI.Win.XLabel();
			this.grpWeekends = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblWeekends = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblWeekends = new Norvedex.Common.UI.Win.XLabel();
			this.cbMonday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbTuesday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbWednesday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbThursday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbFriday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbSaturday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbSunday = new Norvedex.Common.UI.Win.XCheckBox();
			this.grpBEInfo = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblPolicies = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.panBottomFields = new Norvedex.Common.UI.Win.XRadioGroupPanel();
			this.panLogo = new Norvedex.Common.UI.Win.XPanel();
			this.picLogo = new Norvedex.Common.UI.Win.XPictureBox();
			this.gridPhotos = new Norvedex.Pms.UI.Win.PmsDataGridView();
			this.colPhotoID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPhoto = new System.Windows.Forms.DataGridViewImageColumn();
			this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnDown = new Norvedex.Common.UI.Win.XButton();
			this.btnUp = new Norvedex.Common.UI.Win.XButton();
			this.panBottomControls = new Norvedex.Common.UI.Win.XRadioGroupPanel();
			this.lblPropertyPhotos = new Norvedex.Common.UI.Win.XLabel();
			this.btnLogo = new Norvedex.Common.UI.Win.XButton();
			this.lblLogo = new Norvedex.Common.UI.Win.XLabel();
			this.toolbarImages = new AddEditDeletePanel();
			this.lblDescription = new Norvedex.Common.UI.Win.XLabel();
			this.txtDescription = new Norvedex.Common.UI.Win.XTextBox();
			this.panBottom = new Norvedex.Common.UI.Win.XPanel();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.fileImage = new System.Windows.Forms.OpenFileDialog();
			this.photoUploadWizard = new PhotoUploadWizard(this.components);
			this.timerClock = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tblLayout.SuspendLayout();
			this.grpContactInfo.SuspendLayout();
			this.tblContactInfo.SuspendLayout();
			this.grpWeekends.SuspendLayout();
			this.tblWeekends.SuspendLayout();
			this.grpBEInfo.SuspendLayout();
			this.tblPolicies.SuspendLayout();
			this.panBottomFields.SuspendLayout();
			this.panLogo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridPhotos)).BeginInit();
			this.panBottomControls.SuspendLayout();
			this.panBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblLayout
			// 
			this.tblLayout.AutoSize = true;
			this.tblLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblLayout.ColumnCount = 1;
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayout.Controls.Add(this.grpContactInfo, 0, 0);
			this.tblLayout.Controls.Add(this.grpWeekends, 0, 2);
			this.tblLayout.Controls.Add(this.grpBEInfo, 0, 3);
			this.tblLayout.Controls.Add(this.panBottom, 0, 4);
			this.tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayout.Location = new System.Drawing.Point(8, 3);
			this.tblLayout.Name = "tblLayout";
			this.tblLayout.RowCount = 5;
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.Size = new System.Drawing.Size(813, 494);
			this.tblLayout.TabIndex = 0;
			// 
			// grpContactInfo
			// 
			this.grpContactInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.grpContactInfo.AutoSize = true;
			this.grpContactInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpContactInfo.AutosizeWidth = true;
			this.grpContactInfo.Controls.Add(this.tblContactInfo);
			this.grpContactInfo.Location = new System.Drawing.Point(3, 3);
			this.grpContactInfo.Name = "grpContactInfo";
			this.grpContactInfo.Size = new System.Drawing.Size(807, 157);
			this.grpContactInfo.TabIndex = 0;
			this.grpContactInfo.TabStop = false;
			this.grpContactInfo.Text = "Contact information";
			// 
			// tblContactInfo
			// 
			this.tblContactInfo.AutoSize = true;
			this.tblContactInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblContactInfo.ColumnCount = 9;
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblContactInfo.Controls.Add(this.txtAddr1, 1, 1);
			this.tblContactInfo.Controls.Add(this.txtPropertyName, 1, 0);
			this.tblContactInfo.Controls.Add(this.lblPropertyName, 0, 0);
			this.tblContactInfo.Controls.Add(this.lblAddress1, 0, 1);
			this.tblContactInfo.Controls.Add(this.lblInnkeepers, 5, 0);
			this.tblContactInfo.Controls.Add(this.txtInnkeepers, 6, 0);
			this.tblContactInfo.Controls.Add(this.lblCity, 0, 2);
			this.tblContactInfo.Controls.Add(this.txtCity, 1, 2);
			this.tblContactInfo.Controls.Add(this.lblState, 3, 2);
			this.tblContactInfo.Controls.Add(this.ddlState, 4, 2);
			this.tblContactInfo.Controls.Add(this.lblZip, 5, 2);
			this.tblContactInfo.Controls.Add(this.txtZip, 6, 2);
			this.tblContactInfo.Controls.Add(this.ddlCountry, 7, 2);
			this.tblContactInfo.Controls.Add(this.lblPhone1, 0, 3);
			this.tblContactInfo.Controls.Add(this.txtPhone1, 1, 3);
			this.tblContactInfo.Controls.Add(this.lblPhone2, 2, 3);
			this.tblContactInfo.Controls.Add(this.txtPhone2, 3, 3);
			this.tblContactInfo.Controls.Add(this.lblFax, 5, 3);
			this.tblContactInfo.Controls.Add(this.txtFax, 6, 3);
			this.tblContactInfo.Controls.Add(this.lblEmail, 7, 3);
			this.tblContactInfo.Controls.Add(this.txtEmail, 8, 3);
			this.tblContactInfo.Controls.Add(this.lblAddress2, 3, 1);
			this.tblContactInfo.Controls.Add(this.txtAddr2, 4, 1);
			this.tblContactInfo.Controls.Add(this.lblUrl, 5, 1);
			this.tblContactInfo.Controls.Add(this.txtUrl, 6, 1);
			this.tblContactInfo.Controls.Add(this.lblTimeZone, 0, 4);
			this.tblContactInfo.Controls.Add(this.lblCurrentTimeZone, 1, 4);
			this.tblContactInfo.Controls.Add(this.lblClock, 4, 4);
			this.tblContactInfo.Controls.Add(this.lblCurrentTime, 3, 4);
			this.tblContactInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblContactInfo.Location = new System.Drawing.Point(3, 16);
			this.tblContactInfo.Name = "tblContactInfo";
			this.tblContactInfo.RowCount = 5;
			this.tblContactInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblContactInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblContactInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblContactInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblContactInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tblContactInfo.Size = new System.Drawing.Size(801, 135);
			this.tblContactInfo.TabIndex = 1;
			// 
			// txtAddr1
			// 
			this.tblContactInfo.SetColumnSpan(this.txtAddr1, 2);
			this.txtAddr1.Location = new System.Drawing.Point(79, 30);
			this.txtAddr1.MaxLength = 100;
			this.txtAddr1.Name = "txtAddr1";
			this.txtAddr1.Size = new System.Drawing.Size(165, 20);
			this.txtAddr1.TabIndex = 5;
			this.ruleValidationProvider.SetValidateRules(this.txtAddr1, true);
			// 
			// txtPropertyName
			// 
			this.tblContactInfo.SetColumnSpan(this.txtPropertyName, 4);
			this.txtPropertyName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtPropertyName.Location = new System.Drawing.Point(79, 3);
			this.txtPropertyName.MaxLength = 100;
			this.txtPropertyName.Name = "txtPropertyName";
			this.txtPropertyName.Size = new System.Drawing.Size(366, 20);
			this.txtPropertyName.TabIndex = 3;
			this.ruleValidationProvider.SetValidateRules(this.txtPropertyName, true);
			// 
			// lblPropertyName
			// 
			this.lblPropertyName.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblPropertyName.AutoSize = true;
			this.lblPropertyName.Location = new System.Drawing.Point(0, 7);
			this.lblPropertyName.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this.lblPropertyName.Name = "lblPropertyName";
			this.lblPropertyName.Size = new System.Drawing.Size(75, 13);
			this.lblPropertyName.TabIndex = 4;
			this.lblPropertyName.Text = "Property name";
			this.lblPropertyName.UseMnemonic = false;
			this.lblPropertyName.UseTransparentPainting = false;
			// 
			// lblAddress1
			// 
			this.lblAddress1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAddress1.AutoSize = true;
			this.lblAddress1.Location = new System.Drawing.Point(0, 34);
			this.lblAddress1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblAddress1.Name = "lblAddress1";
			this.lblAddress1.Size = new System.Drawing.Size(54, 13);
			this.lblAddress1.TabIndex = 13;
			this.lblAddress1.Text = "Address 1";
			this.lblAddress1.UseMnemonic = false;
			this.lblAddress1.UseTransparentPainting = false;
			// 
			// lblInnkeepers
			// 
			this.lblInnkeepers.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblInnkeepers.AutoSize = true;
			this.lblInnkeepers.Location = new System.Drawing.Point(455, 7);
			this.lblInnkeepers.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.lblInnkeepers.Name = "lblInnkeepers";
			this.lblInnkeepers.Size = new System.Drawing.Size(66, 13);
			this.lblInnkeepers.TabIndex = 12;
			this.lblInnkeepers.Text = "Innkeeper(s)";
			this.lblInnkeepers.UseMnemonic = false;
			this.lblInnkeepers.UseTransparentPainting = false;
			// 
			// txtInnkeepers
			// 
			this.txtInnkeepers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblContactInfo.SetColumnSpan(this.txtInnkeepers, 3);
			this.txtInnkeepers.Location = new System.Drawing.Point(524, 3);
			this.txtInnkeepers.MaxLength = 50;
			this.txtInnkeepers.Name = "txtInnkeepers";
			this.txtInnkeepers.Size = new System.Drawing.Size(274, 20);
			this.txtInnkeepers.TabIndex = 4;
			this.ruleValidationProvider.SetValidateRules(this.txtInnkeepers, true);
			// 
			// lblCity
			// 
			this.lblCity.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCity.AutoSize = true;
			this.lblCity.Location = new System.Drawing.Point(0, 61);
			this.lblCity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCity.Name = "lblCity";
			this.lblCity.Size = new System.Drawing.Size(24, 13);
			this.lblCity.TabIndex = 15;
			this.lblCity.Text = "City";
			this.lblCity.UseMnemonic = false;
			this.lblCity.UseTransparentPainting = false;
			// 
			// txtCity
			// 
			this.tblContactInfo.SetColumnSpan(this.txtCity, 2);
			this.txtCity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCity.Location = new System.Drawing.Point(79, 57);
			this.txtCity.MaxLength = 50;
			this.txtCity.Name = "txtCity";
			this.txtCity.ShortcutsEnabled = false;
			this.txtCity.Size = new System.Drawing.Size(184, 20);
			this.txtCity.TabIndex = 8;
			this.ruleValidationProvider.SetValidateRules(this.txtCity, true);
			// 
			// lblState
			// 
			this.lblState.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblState.AutoSize = true;
			this.lblState.Location = new System.Drawing.Point(266, 61);
			this.lblState.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(32, 13);
			this.lblState.TabIndex = 13;
			this.lblState.Text = "State";
			this.lblState.UseMnemonic = false;
			this.lblState.UseTransparentPainting = false;
			// 
			// ddlState
			// 
			this.ddlState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlState.DropDownWidth = 150;
			this.ddlState.FormattingEnabled = true;
			this.ddlState.Location = new System.Drawing.Point(327, 57);
			this.ddlState.Name = "ddlState";
			this.ddlState.Size = new System.Drawing.Size(81, 21);
			this.ddlState.TabIndex = 9;
			this.ruleValidationProvider.SetValidateRules(this.ddlState, true);
			// 
			// lblZip
			// 
			this.lblZip.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblZip.AutoSize = true;
			this.lblZip.Location = new System.Drawing.Point(455, 61);
			this.lblZip.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
			this.lblZip.Name = "lblZip";
			this.lblZip.Size = new System.Drawing.Size(22, 13);
			this.lblZip.TabIndex = 17;
			this.lblZip.Text = "Zip";
			this.lblZip.UseMnemonic = false;
			this.lblZip.UseTransparentPainting = false;
			// 
			// txtZip
			// 
			this.txtZip.Location = new System.Drawing.Point(524, 57);
			this.txtZip.MaxLength = 15;
			this.txtZip.Name = "txtZip";
			this.txtZip.Size = new System.Drawing.Size(84, 20);
			this.txtZip.TabIndex = 10;
			this.ruleValidationProvider.SetValidateRules(this.txtZip, true);
			// 
			// ddlCountry
			// 
			this.ddlCountry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblContactInfo.SetColumnSpan(this.ddlCountry, 2);
			this.ddlCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlCountry.DropDownWidth = 150;
			this.ddlCountry.FormattingEnabled = true;
			this.ddlCountry.Location = new System.Drawing.Point(614, 57);
			this.ddlCountry.Name = "ddlCountry";
			this.ddlCountry.Size = new System.Drawing.Size(184, 21);
			this.ddlCountry.Sorted = true;
			this.ddlCountry.TabIndex = 11;
			this.ruleValidationProvider.SetValidateRules(this.ddlCountry, true);
			this.ddlCountry.SelectedIndexChanged += new System.EventHandler(this.ddlCountry_SelectedIndexChanged);
			// 
			// lblPhone1
			// 
			this.lblPhone1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblPhone1.AutoSize = true;
			this.lblPhone1.Location = new System.Drawing.Point(0, 88);
			this.lblPhone1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblPhone1.Name = "lblPhone1";
			this.lblPhone1.Size = new System.Drawing.Size(47, 13);
			this.lblPhone1.TabIndex = 18;
			this.lblPhone1.Text = "Phone 1";
			this.lblPhone1.UseMnemonic = false;
			this.lblPhone1.UseTransparentPainting = false;
			// 
			// txtPhone1
			// 
			this.txtPhone1.Location = new System.Drawing.Point(79, 84);
			this.txtPhone1.MaxLength = 15;
			this.txtPhone1.Name = "txtPhone1";
			this.txtPhone1.Size = new System.Drawing.Size(111, 20);
			this.txtPhone1.TabIndex = 12;
			this.ruleValidationProvider.SetValidateRules(this.txtPhone1, true);
			// 
			// lblPhone2
			// 
			this.lblPhone2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblPhone2.AutoSize = true;
			this.lblPhone2.Location = new System.Drawing.Point(196, 88);
			this.lblPhone2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.lblPhone2.Name = "lblPhone2";
			this.lblPhone2.Size = new System.Drawing.Size(47, 13);
			this.lblPhone2.TabIndex = 20;
			this.lblPhone2.Text = "Phone 2";
			this.lblPhone2.UseMnemonic = false;
			this.lblPhone2.UseTransparentPainting = false;
			// 
			// txtPhone2
			// 
			this.tblContactInfo.SetColumnSpan(this.txtPhone2, 2);
			this.txtPhone2.Location = new System.Drawing.Point(269, 84);
			this.txtPhone2.MaxLength = 15;
			this.txtPhone2.Name = "txtPhone2";
			this.txtPhone2.Size = new System.Drawing.Size(139, 20);
			this.txtPhone2.TabIndex = 13;
			this.ruleValidationProvider.SetValidateRules(this.txtPhone2, true);
			// 
			// lblFax
			// 
			this.lblFax.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblFax.AutoSize = true;
			this.lblFax.Location = new System.Drawing.Point(455, 88);
			this.lblFax.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
			this.lblFax.Name = "lblFax";
			this.lblFax.Size = new System.Drawing.Size(24, 13);
			this.lblFax.TabIndex = 22;
			this.lblFax.Text = "Fax";
			this.lblFax.UseMnemonic = false;
			this.lblFax.UseTransparentPainting = false;
			// 
			// txtFax
			// 
			this.txtFax.Location = new System.Drawing.Point(524, 84);
			this.txtFax.MaxLength = 20;
			this.txtFax.Name = "txtFax";
			this.txtFax.Size = new System.Drawing.Size(84, 20);
			this.txtFax.TabIndex = 14;
			this.ruleValidationProvider.SetValidateRules(this.txtFax, true);
			// 
			// lblEmail
			// 
			this.lblEmail.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblEmail.AutoSize = true;
			this.lblEmail.Location = new System.Drawing.Point(618, 88);
			this.lblEmail.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(32, 13);
			this.lblEmail.TabIndex = 24;
			this.lblEmail.Text = "Email";
			this.lblEmail.UseMnemonic = false;
			this.lblEmail.UseTransparentPainting = false;
			// 
			// txtEmail
			// 
			this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmail.Location = new System.Drawing.Point(653, 84);
			this.txtEmail.MaxLength = 100;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(145, 20);
			this.txtEmail.TabIndex = 15;
			this.ruleValidationProvider.SetValidateRules(this.txtEmail, true);
			// 
			// lblAddress2
			// 
			this.lblAddress2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAddress2.AutoSize = true;
			this.lblAddress2.Location = new System.Drawing.Point(269, 34);
			this.lblAddress2.Margin = new System.Windows.Forms.Padding(3, 0, 1, 0);
			this.lblAddress2.Name = "lblAddress2";
			this.lblAddress2.Size = new System.Drawing.Size(54, 13);
			this.lblAddress2.TabIndex = 14;
			this.lblAddress2.Text = "Address 2";
			this.lblAddress2.UseMnemonic = false;
			this.lblAddress2.UseTransparentPainting = false;
			// 
			// txtAddr2
			// 
			this.txtAddr2.Location = new System.Drawing.Point(327, 30);
			this.txtAddr2.MaxLength = 100;
			this.txtAddr2.Name = "txtAddr2";
			this.txtAddr2.Size = new System.Drawing.Size(81, 20);
			this.txtAddr2.TabIndex = 6;
			this.ruleValidationProvider.SetValidateRules(this.txtAddr2, true);
			// 
			// lblUrl
			// 
			this.lblUrl.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblUrl.AutoSize = true;
			this.lblUrl.Location = new System.Drawing.Point(455, 34);
			this.lblUrl.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.Size = new System.Drawing.Size(46, 13);
			this.lblUrl.TabIndex = 25;
			this.lblUrl.Text = "Website";
			// 
			// txtUrl
			// 
			this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblContactInfo.SetColumnSpan(this.txtUrl, 3);
			this.txtUrl.Location = new System.Drawing.Point(524, 30);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(274, 20);
			this.txtUrl.TabIndex = 7;
			this.ruleValidationProvider.SetValidateRules(this.txtUrl, true);
			// 
			// lblTimeZone
			// 
			this.lblTimeZone.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblTimeZone.AutoSize = true;
			this.lblTimeZone.Location = new System.Drawing.Point(0, 115);
			this.lblTimeZone.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblTimeZone.Name = "lblTimeZone";
			this.lblTimeZone.Size = new System.Drawing.Size(56, 13);
			this.lblTimeZone.TabIndex = 26;
			this.lblTimeZone.Text = "Time zone";
			this.lblTimeZone.UseMnemonic = false;
			this.lblTimeZone.UseTransparentPainting = false;
			// 
			// lblCurrentTimeZone
			// 
			this.lblCurrentTimeZone.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrentTimeZone.AutoSize = true;
			this.lblCurrentTimeZone.Location = new System.Drawing.Point(76, 115);
			this.lblCurrentTimeZone.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrentTimeZone.Name = "lblCurrentTimeZone";
			this.lblCurrentTimeZone.Size = new System.Drawing.Size(0, 13);
			this.lblCurrentTimeZone.TabIndex = 27;
			this.lblCurrentTimeZone.UseMnemonic = false;
			this.lblCurrentTimeZone.UseTransparentPainting = false;
			// 
			// lblClock
			// 
			this.lblClock.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblClock.AutoSize = true;
			this.lblClock.Location = new System.Drawing.Point(324, 115);
			this.lblClock.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblClock.Name = "lblClock";
			this.lblClock.Size = new System.Drawing.Size(0, 13);
			this.lblClock.TabIndex = 28;
			this.lblClock.UseMnemonic = false;
			this.lblClock.UseTransparentPainting = false;
			// 
			// lblCurrentTime
			// 
			this.lblCurrentTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCurrentTime.AutoSize = true;
			this.lblCurrentTime.Location = new System.Drawing.Point(193, 115);
			this.lblCurrentTime.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCurrentTime.Name = "lblCurrentTime";
			this.lblCurrentTime.Size = new System.Drawing.Size(67, 13);
			this.lblCurrentTime.TabIndex = 29;
			this.lblCurrentTime.Text = "Current Time";
			this.lblCurrentTime.UseMnemonic = false;
			this.lblCurrentTime.UseTransparentPainting = false;
			// 
			// grpWeekends
			// 
			this.grpWeekends.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.grpWeekends.AutoSize = true;
			this.grpWeekends.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpWeekends.AutosizeWidth = true;
			this.grpWeekends.Controls.Add(this.tblWeekends);
			this.grpWeekends.Location = new System.Drawing.Point(3, 166);
			this.grpWeekends.Name = "grpWeekends";
			this.grpWeekends.Size = new System.Drawing.Size(807, 45);
			this.grpWeekends.TabIndex = 2;
			this.grpWeekends.TabStop = false;
			this.grpWeekends.Text = "Weekend days";
			// 
			// tblWeekends
			// 
			this.tblWeekends.AutoSize = true;
			this.tblWeekends.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblWeekends.ColumnCount = 8;
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.Controls.Add(this.lblWeekends, 0, 0);
			this.tblWeekends.Controls.Add(this.cbMonday, 1, 0);
			this.tblWeekends.Controls.Add(this.cbTuesday, 2, 0);
			this.tblWeekends.Controls.Add(this.cbWednesday, 3, 0);
			this.tblWeekends.Controls.Add(this.cbThursday, 4, 0);
			this.tblWeekends.Controls.Add(this.cbFriday, 5, 0);
			this.tblWeekends.Controls.Add(this.cbSaturday, 6, 0);
			this.tblWeekends.Controls.Add(this.cbSunday, 7, 0);
			this.tblWeekends.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblWeekends.Location = new System.Drawing.Point(3, 16);
			this.tblWeekends.Name = "tblWeekends";
			this.tblWeekends.RowCount = 1;
			this.tblWeekends.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblWeekends.Size = new System.Drawing.Size(801, 23);
			this.tblWeekends.TabIndex = 0;
			// 
			// lblWeekends
			// 
			this.lblWeekends.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblWeekends.AutoSize = true;
			this.lblWeekends.Location = new System.Drawing.Point(0, 5);
			this.lblWeekends.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblWeekends.Name = "lblWeekends";
			this.lblWeekends.Size = new System.Drawing.Size(223, 13);
			this.lblWeekends.TabIndex = 0;
			this.lblWeekends.Text = "The following days are considered weekends:";
			this.lblWeekends.UseMnemonic = false;
			this.lblWeekends.UseTransparentPainting = false;
			// 
			// cbMonday
			// 
			this.cbMonday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbMonday.AutoSize = true;
			this.cbMonday.Location = new System.Drawing.Point(229, 3);
			this.cbMonday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbMonday.Name = "cbMonday";
			this.cbMonday.Size = new System.Drawing.Size(64, 17);
			this.cbMonday.TabIndex = 0;
			this.cbMonday.Text = "Monday";
			this.cbMonday.UseVisualStyleBackColor = true;
			// 
			// cbTuesday
			// 
			this.cbTuesday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbTuesday.AutoSize = true;
			this.cbTuesday.Location = new System.Drawing.Point(296, 3);
			this.cbTuesday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbTuesday.Name = "cbTuesday";
			this.cbTuesday.Size = new System.Drawing.Size(67, 17);
			this.cbTuesday.TabIndex = 1;
			this.cbTuesday.Text = "Tuesday";
			this.cbTuesday.UseVisualStyleBackColor = true;
			// 
			// cbWednesday
			// 
			this.cbWednesday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbWednesday.AutoSize = true;
			this.cbWednesday.Location = new System.Drawing.Point(366, 3);
			this.cbWednesday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbWednesday.Name = "cbWednesday";
			this.cbWednesday.Size = new System.Drawing.Size(83, 17);
			this.cbWednesday.TabIndex = 2;
			this.cbWednesday.Text = "Wednesday";
			this.cbWednesday.UseVisualStyleBackColor = true;
			// 
			// cbThursday
			// 
			this.cbThursday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbThursday.AutoSize = true;
			this.cbThursday.Location = new System.Drawing.Point(452, 3);
			this.cbThursday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbThursday.Name = "cbThursday";
			this.cbThursday.Size = new System.Drawing.Size(70, 17);
			this.cbThursday.TabIndex = 3;
			this.cbThursday.Text = "Thursday";
			this.cbThursday.UseVisualStyleBackColor = true;
			// 
			// cbFriday
			// 
			this.cbFriday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbFriday.AutoSize = true;
			this.cbFriday.Location = new System.Drawing.Point(525, 3);
			this.cbFriday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbFriday.Name = "cbFriday";
			this.cbFriday.Size = new System.Drawing.Size(54, 17);
			this.cbFriday.TabIndex = 4;
			this.cbFriday.Text = "Friday";
			this.cbFriday.UseVisualStyleBackColor = true;
			// 
			// cbSaturday
			// 
			this.cbSaturday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbSaturday.AutoSize = true;
			this.cbSaturday.Location = new System.Drawing.Point(582, 3);
			this.cbSaturday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbSaturday.Name = "cbSaturday";
			this.cbSaturday.Size = new System.Drawing.Size(68, 17);
			this.cbSaturday.TabIndex = 5;
			this.cbSaturday.Text = "Saturday";
			this.cbSaturday.UseVisualStyleBackColor = true;
			// 
			// cbSunday
			// 
			this.cbSunday.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cbSunday.AutoSize = true;
			this.cbSunday.Location = new System.Drawing.Point(653, 3);
			this.cbSunday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbSunday.Name = "cbSunday";
			this.cbSunday.Size = new System.Drawing.Size(62, 17);
			this.cbSunday.TabIndex = 6;
			this.cbSunday.Text = "Sunday";
			this.cbSunday.UseVisualStyleBackColor = true;
			// 
			// grpBEInfo
			// 
			this.grpBEInfo.AutosizeWidth = true;
			this.grpBEInfo.Controls.Add(this.tblPolicies);
			this.grpBEInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpBEInfo.Location = new System.Drawing.Point(3, 217);
			this.grpBEInfo.Name = "grpBEInfo";
			this.grpBEInfo.Size = new System.Drawing.Size(807, 245);
			this.grpBEInfo.TabIndex = 3;
			this.grpBEInfo.TabStop = false;
			this.grpBEInfo.Text = "Information for online Booking Engine and BedandBreakfast.com Online Reservations";
			// 
			// tblPolicies
			// 
			this.tblPolicies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblPolicies.ColumnCount = 1;
			this.tblPolicies.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblPolicies.Controls.Add(this.panBottomFields, 0, 3);
			this.tblPolicies.Controls.Add(this.panBottomControls, 0, 2);
			this.tblPolicies.Controls.Add(this.lblDescription, 0, 0);
			this.tblPolicies.Controls.Add(this.txtDescription, 0, 1);
			this.tblPolicies.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblPolicies.Location = new System.Drawing.Point(3, 16);
			this.tblPolicies.Margin = new System.Windows.Forms.Padding(0);
			this.tblPolicies.Name = "tblPolicies";
			this.tblPolicies.RowCount = 4;
			this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 14F));
			this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30.44444F));
			this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 69.55556F));
			this.tblPolicies.Size = new System.Drawing.Size(801, 226);
			this.tblPolicies.TabIndex = 47;
			// 
			// panBottomFields
			// 
			this.panBottomFields.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panBottomFields.Controls.Add(this.panLogo);
			this.panBottomFields.Controls.Add(this.gridPhotos);
			this.panBottomFields.Controls.Add(this.btnDown);
			this.panBottomFields.Controls.Add(this.btnUp);
			this.panBottomFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panBottomFields.Location = new System.Drawing.Point(3, 96);
			this.panBottomFields.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.panBottomFields.Name = "panBottomFields";
			this.panBottomFields.SelectedIndex = -1;
			this.panBottomFields.SelectedValue = null;
			this.panBottomFields.Size = new System.Drawing.Size(795, 127);
			this.panBottomFields.TabIndex = 43;
			// 
			// panLogo
			// 
			this.panLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.panLogo.BackColor = System.Drawing.Color.White;
			this.panLogo.Controls.Add(this.picLogo);
			this.panLogo.Location = new System.Drawing.Point(0, 0);
			this.panLogo.Name = "panLogo";
			this.panLogo.Padding = new System.Windows.Forms.Padding(2);
			this.panLogo.Size = new System.Drawing.Size(409, 124);
			this.panLogo.TabIndex = 50;
			// 
			// picLogo
			// 
			this.picLogo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picLogo.Image = null;
			this.picLogo.Location = new System.Drawing.Point(2, 2);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(405, 120);
			this.picLogo.TabIndex = 0;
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
			this.gridPhotos.Location = new System.Drawing.Point(468, 0);
			this.gridPhotos.MultiSelect = false;
			this.gridPhotos.Name = "gridPhotos";
			this.gridPhotos.ParentForm = null;
			this.controlPositionProvider.SetPersistLayout(this.gridPhotos, true);
			this.gridPhotos.ReadOnly = true;
			this.gridPhotos.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.gridPhotos.RowHeadersVisible = false;
			this.gridPhotos.RowTemplate.Height = 17;
			this.gridPhotos.SaveColumnFormatData = false;
			this.gridPhotos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridPhotos.ShowCellErrors = false;
			this.gridPhotos.ShowCellToolTips = false;
			this.gridPhotos.ShowEditingIcon = false;
			this.gridPhotos.ShowRowErrors = false;
			this.gridPhotos.Size = new System.Drawing.Size(324, 122);
			this.gridPhotos.TabIndex = 47;
			this.gridPhotos.User = null;
			this.gridPhotos.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPhotos_CellDoubleClick);
			this.gridPhotos.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridPhotos_KeyDown);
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
			this.btnDown.Location = new System.Drawing.Point(415, 30);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(48, 23);
			this.btnDown.TabIndex = 49;
			this.btnDown.Text = "Down";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.Location = new System.Drawing.Point(415, 1);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(48, 23);
			this.btnUp.TabIndex = 48;
			this.btnUp.Text = "Up";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// panBottomControls
			// 
			this.panBottomControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panBottomControls.Controls.Add(this.lblPropertyPhotos);
			this.panBottomControls.Controls.Add(this.btnLogo);
			this.panBottomControls.Controls.Add(this.lblLogo);
			this.panBottomControls.Controls.Add(this.toolbarImages);
			this.panBottomControls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panBottomControls.Location = new System.Drawing.Point(0, 70);
			this.panBottomControls.Margin = new System.Windows.Forms.Padding(0);
			this.panBottomControls.Name = "panBottomControls";
			this.panBottomControls.SelectedIndex = -1;
			this.panBottomControls.SelectedValue = null;
			this.panBottomControls.Size = new System.Drawing.Size(801, 26);
			this.panBottomControls.TabIndex = 22;
			// 
			// lblPropertyPhotos
			// 
			this.lblPropertyPhotos.AutoSize = true;
			this.lblPropertyPhotos.Location = new System.Drawing.Point(468, 7);
			this.lblPropertyPhotos.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblPropertyPhotos.Name = "lblPropertyPhotos";
			this.lblPropertyPhotos.Size = new System.Drawing.Size(84, 13);
			this.lblPropertyPhotos.TabIndex = 48;
			this.lblPropertyPhotos.Text = "Property photos:";
			this.lblPropertyPhotos.UseMnemonic = false;
			this.lblPropertyPhotos.UseTransparentPainting = false;
			// 
			// btnLogo
			// 
			this.btnLogo.Location = new System.Drawing.Point(83, 2);
			this.btnLogo.Name = "btnLogo";
			this.btnLogo.Size = new System.Drawing.Size(95, 23);
			this.btnLogo.TabIndex = 45;
			this.btnLogo.Text = "Upload Image ...";
			this.btnLogo.UseVisualStyleBackColor = true;
			this.btnLogo.Click += new System.EventHandler(this.btnLogo_Click);
			// 
			// lblLogo
			// 
			this.lblLogo.AutoSize = true;
			this.lblLogo.Location = new System.Drawing.Point(0, 7);
			this.lblLogo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLogo.Name = "lblLogo";
			this.lblLogo.Size = new System.Drawing.Size(72, 13);
			this.lblLogo.TabIndex = 47;
			this.lblLogo.Text = "Property logo:";
			this.lblLogo.UseMnemonic = false;
			this.lblLogo.UseTransparentPainting = false;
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
			this.toolbarImages.Location = new System.Drawing.Point(646, 0);
			this.toolbarImages.Name = "toolbarImages";
			this.toolbarImages.Size = new System.Drawing.Size(152, 25);
			this.toolbarImages.TabIndex = 46;
			this.toolbarImages.Text = "addEditDeletePanel1";
			this.toolbarImages.UnbindableAddEnabled = true;
			this.toolbarImages.UnbindableDeleteEnabled = true;
			this.toolbarImages.UnbindableEditEnabled = true;
			this.toolbarImages.DeleteClick += new System.EventHandler(this.toolbarImages_DeleteClick);
			this.toolbarImages.EditClick += new System.EventHandler(this.toolbarImages_EditClick);
			this.toolbarImages.AddClick += new System.EventHandler(this.toolbarImages_AddClick);
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(0, 0);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(302, 13);
			this.lblDescription.TabIndex = 42;
			this.lblDescription.Text = "Property description for online customers (300 characters max):";
			this.lblDescription.UseMnemonic = false;
			this.lblDescription.UseTransparentPainting = false;
			// 
			// txtDescription
			// 
			this.txtDescription.AcceptsReturn = true;
			this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDescription.Location = new System.Drawing.Point(3, 17);
			this.txtDescription.MaxLength = 300;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(795, 50);
			this.txtDescription.TabIndex = 0;
			this.ruleValidationProvider.SetValidateRules(this.txtDescription, true);
			// 
			// panBottom
			// 
			this.panBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panBottom.Controls.Add(this.btnOK);
			this.panBottom.Controls.Add(this.btnCancel);
			this.panBottom.Location = new System.Drawing.Point(653, 468);
			this.panBottom.Name = "panBottom";
			this.panBottom.Size = new System.Drawing.Size(157, 23);
			this.panBottom.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.Dock = System.Windows.Forms.DockStyle.Left;
			this.btnOK.Location = new System.Drawing.Point(0, 0);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnCancel.Location = new System.Drawing.Point(84, 0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(73, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// fileImage
			// 
			this.fileImage.DefaultExt = "jpg";
			this.fileImage.Filter = "Image files (*.gif;*.jpg;*.jpe*;*.bmp;*.png) | *.gif;*.jpg;*.jpe*;*.bmp;*.png";
			// 
			// timerClock
			// 
			this.timerClock.Enabled = true;
			this.timerClock.Interval = 1000;
			this.timerClock.Tick += new System.EventHandler(this.timeClock_Tick);
			// 
			// PropertyInfo
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(829, 506);
			this.Controls.Add(this.tblLayout);
			this.MinimumSize = new System.Drawing.Size(837, 533);
			this.Name = "PropertyInfo";
			this.Padding = new System.Windows.Forms.Padding(8, 3, 8, 9);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Property Information";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tblLayout.ResumeLayout(false);
			this.tblLayout.PerformLayout();
			this.grpContactInfo.ResumeLayout(false);
			this.grpContactInfo.PerformLayout();
			this.tblContactInfo.ResumeLayout(false);
			this.tblContactInfo.PerformLayout();
			this.grpWeekends.ResumeLayout(false);
			this.grpWeekends.PerformLayout();
			this.tblWeekends.ResumeLayout(false);
			this.tblWeekends.PerformLayout();
			this.grpBEInfo.ResumeLayout(false);
			this.tblPolicies.ResumeLayout(false);
			this.tblPolicies.PerformLayout();
			this.panBottomFields.ResumeLayout(false);
			this.panLogo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridPhotos)).EndInit();
			this.panBottomControls.ResumeLayout(false);
			this.panBottomControls.PerformLayout();
			this.panBottom.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Norvedex.Common.UI.Win.XTableLayoutPanel tblLayout;
		private Norvedex.Common.UI.Win.XGroupBox grpContactInfo;
		private Norvedex.Common.UI.Win.XGroupBox grpWeekends;
		private Norvedex.Common.UI.Win.XGroupBox grpBEInfo;
		private Norvedex.Common.UI.Win.XPanel panBottom;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XButton btnOK;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblContactInfo;
		private Norvedex.Common.UI.Win.XTextBox txtAddr2;
		private Norvedex.Common.UI.Win.XTextBox txtAddr1;
		private Norvedex.Common.UI.Win.XLabel lblAddress2;
		private Norvedex.Common.UI.Win.XTextBox txtPropertyName;
		private Norvedex.Common.UI.Win.XLabel lblPropertyName;
		private Norvedex.Common.UI.Win.XLabel lblAddress1;
		private Norvedex.Common.UI.Win.XLabel lblInnkeepers;
		private Norvedex.Common.UI.Win.XTextBox txtInnkeepers;
		private Norvedex.Common.UI.Win.XLabel lblCity;
		private Norvedex.Common.UI.Win.XTextBox txtCity;
		private Norvedex.Common.UI.Win.XLabel lblState;
		private Norvedex.Common.UI.Win.StateComboBox ddlState;
		private Norvedex.Common.UI.Win.XLabel lblZip;
		private Norvedex.Common.UI.Win.XTextBox txtZip;
		private Norvedex.Common.UI.Win.XComboBox ddlCountry;
		private Norvedex.Common.UI.Win.XLabel lblPhone1;
		private Norvedex.Common.UI.Win.XTextBox txtPhone1;
		private Norvedex.Common.UI.Win.XLabel lblPhone2;
		private Norvedex.Common.UI.Win.XTextBox txtPhone2;
		private Norvedex.Common.UI.Win.XLabel lblFax;
		private Norvedex.Common.UI.Win.XTextBox txtFax;
		private Norvedex.Common.UI.Win.XLabel lblEmail;
		private Norvedex.Common.UI.Win.XTextBox txtEmail;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblWeekends;
		private Norvedex.Common.UI.Win.XLabel lblWeekends;
		private Norvedex.Common.UI.Win.XCheckBox cbMonday;
		private Norvedex.Common.UI.Win.XCheckBox cbTuesday;
		private Norvedex.Common.UI.Win.XCheckBox cbWednesday;
		private Norvedex.Common.UI.Win.XCheckBox cbThursday;
		private Norvedex.Common.UI.Win.XCheckBox cbFriday;
		private Norvedex.Common.UI.Win.XCheckBox cbSaturday;
		private Norvedex.Common.UI.Win.XCheckBox cbSunday;
		private Norvedex.Common.UI.Win.XTextBox txtDescription;
		private Norvedex.Common.UI.Win.XLabel lblDescription;
		private System.Windows.Forms.OpenFileDialog fileImage;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblPolicies;
		private Norvedex.Common.UI.Win.XRadioGroupPanel panBottomControls;
		private Norvedex.Common.UI.Win.XRadioGroupPanel panBottomFields;
		private Norvedex.Common.UI.Win.XPanel panLogo;
		private Norvedex.Common.UI.Win.XPictureBox picLogo;
		private Norvedex.Pms.UI.Win.PmsDataGridView gridPhotos;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPhotoID;
		private System.Windows.Forms.DataGridViewImageColumn colPhoto;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
		private Norvedex.Common.UI.Win.XButton btnDown;
		private Norvedex.Common.UI.Win.XButton btnUp;
		private Norvedex.Common.UI.Win.XButton btnLogo;
		private Norvedex.Common.UI.Win.XLabel lblLogo;
		private AddEditDeletePanel toolbarImages;
		private Norvedex.Common.UI.Win.XLabel lblPropertyPhotos;
		private PhotoUploadWizard photoUploadWizard;
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.TextBox txtUrl;
		private Norvedex.Common.UI.Win.XLabel lblTimeZone;
		private Norvedex.Common.UI.Win.XLabel lblCurrentTimeZone;
		private Norvedex.Common.UI.Win.XLabel lblClock;
		private System.Windows.Forms.Timer timerClock;
		private Norvedex.Common.UI.Win.XLabel lblCurrentTime;
	}
}
