using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    partial class SettingsListsAndOccMap
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpInitialViewOption = new Norvedex.Common.UI.Win.XGroupBox();
            this.chkShowRates = new System.Windows.Forms.CheckBox();
            this.colorPickerComboBox1 = new Norvedex.Pms.UI.Win.ColorPickerComboBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rbShowBoth = new System.Windows.Forms.RadioButton();
            this.label1 = new Norvedex.Common.UI.Win.XLabel();
            this.rbShowCode = new System.Windows.Forms.RadioButton();
            this.rbShowName = new System.Windows.Forms.RadioButton();
            this.grpOccupancyMapDetail = new Norvedex.Common.UI.Win.XGroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cbOtherName = new System.Windows.Forms.CheckBox();
            this.cbCompanyName = new System.Windows.Forms.CheckBox();
            this.cbCustomerAddress = new System.Windows.Forms.CheckBox();
            this.cbWorkPhone = new System.Windows.Forms.CheckBox();
            this.cbHomePhone = new System.Windows.Forms.CheckBox();
            this.cbCellPhone = new System.Windows.Forms.CheckBox();
            this.cbEmail = new System.Windows.Forms.CheckBox();
            this.cbNumPeople = new System.Windows.Forms.CheckBox();
            this.cbCheckin = new System.Windows.Forms.CheckBox();
            this.cbPayStatus = new System.Windows.Forms.CheckBox();
            this.cbAmountPaid = new System.Windows.Forms.CheckBox();
            this.cbAmountDue = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpGeneralList = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ccRefreshRate = new System.Windows.Forms.ComboBox();
            this.cbMaskPhonesCheckBox = new System.Windows.Forms.CheckBox();
            this.WarningMessageGroup = new Norvedex.Common.UI.Win.XGroupBox();
            this.WarningMessageTable = new System.Windows.Forms.TableLayoutPanel();
            ShowEvdaRiaRate = new System.Windows.Forms.CheckBox();
            this.HideReadOnlyFormWarning = new System.Windows.Forms.CheckBox();
            this.HideWordInformation = new System.Windows.Forms.CheckBox();
            this.HideCheckInConfirmation = new System.Windows.Forms.CheckBox();
            this.HideCheckOutConfirmation = new System.Windows.Forms.CheckBox();
            this.HideCheckInPendingConfirmation = new System.Windows.Forms.CheckBox();
            this.HideCheckinAgainConfirmation = new System.Windows.Forms.CheckBox();
            this.HideInvoiceChangeConfirmation = new System.Windows.Forms.CheckBox();
            this.HideCustomerChangeConfirmation = new System.Windows.Forms.CheckBox();
            this.HideWarnBookingPaymentChanges = new System.Windows.Forms.CheckBox();
            this.HideCancelViaOnlineConfirm = new System.Windows.Forms.CheckBox();
            this.grpReservations = new System.Windows.Forms.GroupBox();
            this.cbRequireReferral = new System.Windows.Forms.CheckBox();
            this.grpCustomers = new System.Windows.Forms.GroupBox();
            this.cbAllowMarketing = new System.Windows.Forms.CheckBox();
            this.grpAddRooms = new System.Windows.Forms.GroupBox();
            this.xLabel6 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel5 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel4 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
            this.nmCellHeight = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.nmCellWidth = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.chkShowEvdaRiaRate = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpInitialViewOption.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpOccupancyMapDetail.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.grpGeneralList.SuspendLayout();
            this.WarningMessageGroup.SuspendLayout();
            this.WarningMessageTable.SuspendLayout();
            this.grpReservations.SuspendLayout();
            this.grpCustomers.SuspendLayout();
            this.grpAddRooms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmCellHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmCellWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // grpInitialViewOption
            // 
            this.grpInitialViewOption.AutosizeWidth = true;
            this.grpInitialViewOption.Controls.Add(this.chkShowRates);
            this.grpInitialViewOption.Controls.Add(this.colorPickerComboBox1);
            this.grpInitialViewOption.Controls.Add(this.linkLabel1);
            this.grpInitialViewOption.Controls.Add(this.tableLayoutPanel1);
            this.grpInitialViewOption.Location = new System.Drawing.Point(12, 3);
            this.grpInitialViewOption.Name = "grpInitialViewOption";
            this.grpInitialViewOption.Size = new System.Drawing.Size(537, 101);
            this.grpInitialViewOption.TabIndex = 7;
            this.grpInitialViewOption.TabStop = false;
            this.grpInitialViewOption.Text = "Occupancy Map Display";
            // 
            // chkShowRates
            // 
            this.chkShowRates.AutoSize = true;
            this.chkShowRates.Location = new System.Drawing.Point(10, 49);
            this.chkShowRates.Name = "chkShowRates";
            this.chkShowRates.Size = new System.Drawing.Size(214, 17);
            this.chkShowRates.TabIndex = 18;
            this.chkShowRates.Text = "Show rack rates in the Occupancy Map";
            this.chkShowRates.UseVisualStyleBackColor = true;
            this.chkShowRates.CheckedChanged += new System.EventHandler(this.chkShowRates_CheckedChanged);
            // 
            // colorPickerComboBox1
            // 
            this.colorPickerComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.colorPickerComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorPickerComboBox1.Enabled = false;
            this.colorPickerComboBox1.IntegralHeight = false;
            this.colorPickerComboBox1.Location = new System.Drawing.Point(230, 47);
            this.colorPickerComboBox1.Name = "colorPickerComboBox1";
            this.colorPickerComboBox1.Size = new System.Drawing.Size(121, 21);
            this.colorPickerComboBox1.TabIndex = 17;
            this.ruleValidationProvider.SetValidateRules(this.colorPickerComboBox1, true);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(70, 10);
            this.linkLabel1.Location = new System.Drawing.Point(8, 76);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(405, 17);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "To restore the default width and height of cells in the Occupancy Map click here.";
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.Controls.Add(this.rbShowBoth, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbShowCode, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbShowName, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(519, 23);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // rbShowBoth
            // 
            this.rbShowBoth.AutoSize = true;
            this.rbShowBoth.Location = new System.Drawing.Point(338, 3);
            this.rbShowBoth.Name = "rbShowBoth";
            this.rbShowBoth.Size = new System.Drawing.Size(155, 17);
            this.rbShowBoth.TabIndex = 14;
            this.rbShowBoth.TabStop = true;
            this.rbShowBoth.Text = "Room Abbreviation + Name";
            this.rbShowBoth.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 4);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Display rooms by:";
            this.label1.UseMnemonic = false;
            this.label1.UseTransparentPainting = false;
            // 
            // rbShowCode
            // 
            this.rbShowCode.AutoSize = true;
            this.rbShowCode.Location = new System.Drawing.Point(209, 3);
            this.rbShowCode.Name = "rbShowCode";
            this.rbShowCode.Size = new System.Drawing.Size(115, 17);
            this.rbShowCode.TabIndex = 13;
            this.rbShowCode.TabStop = true;
            this.rbShowCode.Text = "Room Abbreviation";
            this.rbShowCode.UseVisualStyleBackColor = true;
            // 
            // rbShowName
            // 
            this.rbShowName.AutoSize = true;
            this.rbShowName.Location = new System.Drawing.Point(106, 3);
            this.rbShowName.Name = "rbShowName";
            this.rbShowName.Size = new System.Drawing.Size(84, 17);
            this.rbShowName.TabIndex = 12;
            this.rbShowName.TabStop = true;
            this.rbShowName.Text = "Room Name";
            this.rbShowName.UseVisualStyleBackColor = true;
            // 
            // grpOccupancyMapDetail
            // 
            this.grpOccupancyMapDetail.AutosizeWidth = true;
            this.grpOccupancyMapDetail.Controls.Add(this.label2);
            this.grpOccupancyMapDetail.Controls.Add(this.tableLayoutPanel2);
            this.grpOccupancyMapDetail.Location = new System.Drawing.Point(12, 110);
            this.grpOccupancyMapDetail.Name = "grpOccupancyMapDetail";
            this.grpOccupancyMapDetail.Size = new System.Drawing.Size(537, 142);
            this.grpOccupancyMapDetail.TabIndex = 8;
            this.grpOccupancyMapDetail.TabStop = false;
            this.grpOccupancyMapDetail.Text = "Occupancy Map Reservation Detail";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(250, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Show the following information on each reservation:";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel2.Controls.Add(this.cbOtherName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.cbCompanyName, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.cbCustomerAddress, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.cbWorkPhone, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cbHomePhone, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.cbCellPhone, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.cbEmail, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.cbNumPeople, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.cbCheckin, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.cbPayStatus, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.cbAmountPaid, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.cbAmountDue, 2, 3);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 40);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(522, 92);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // cbOtherName
            // 
            this.cbOtherName.AutoSize = true;
            this.cbOtherName.Location = new System.Drawing.Point(3, 3);
            this.cbOtherName.Name = "cbOtherName";
            this.cbOtherName.Size = new System.Drawing.Size(83, 17);
            this.cbOtherName.TabIndex = 10;
            this.cbOtherName.Text = "Other Name";
            this.cbOtherName.UseVisualStyleBackColor = true;
            // 
            // cbCompanyName
            // 
            this.cbCompanyName.AutoSize = true;
            this.cbCompanyName.Location = new System.Drawing.Point(175, 3);
            this.cbCompanyName.Name = "cbCompanyName";
            this.cbCompanyName.Size = new System.Drawing.Size(101, 17);
            this.cbCompanyName.TabIndex = 10;
            this.cbCompanyName.Text = "Company Name";
            this.cbCompanyName.UseVisualStyleBackColor = true;
            // 
            // cbCustomerAddress
            // 
            this.cbCustomerAddress.AutoSize = true;
            this.cbCustomerAddress.Location = new System.Drawing.Point(347, 3);
            this.cbCustomerAddress.Name = "cbCustomerAddress";
            this.cbCustomerAddress.Size = new System.Drawing.Size(64, 17);
            this.cbCustomerAddress.TabIndex = 10;
            this.cbCustomerAddress.Text = "Address";
            this.cbCustomerAddress.UseVisualStyleBackColor = true;
            // 
            // cbWorkPhone
            // 
            this.cbWorkPhone.AutoSize = true;
            this.cbWorkPhone.Location = new System.Drawing.Point(3, 26);
            this.cbWorkPhone.Name = "cbWorkPhone";
            this.cbWorkPhone.Size = new System.Drawing.Size(86, 17);
            this.cbWorkPhone.TabIndex = 10;
            this.cbWorkPhone.Text = "Work Phone";
            this.cbWorkPhone.UseVisualStyleBackColor = true;
            // 
            // cbHomePhone
            // 
            this.cbHomePhone.AutoSize = true;
            this.cbHomePhone.Location = new System.Drawing.Point(175, 26);
            this.cbHomePhone.Name = "cbHomePhone";
            this.cbHomePhone.Size = new System.Drawing.Size(88, 17);
            this.cbHomePhone.TabIndex = 10;
            this.cbHomePhone.Text = "Home Phone";
            this.cbHomePhone.UseVisualStyleBackColor = true;
            // 
            // cbCellPhone
            // 
            this.cbCellPhone.AutoSize = true;
            this.cbCellPhone.Location = new System.Drawing.Point(347, 26);
            this.cbCellPhone.Name = "cbCellPhone";
            this.cbCellPhone.Size = new System.Drawing.Size(77, 17);
            this.cbCellPhone.TabIndex = 10;
            this.cbCellPhone.Text = "Cell Phone";
            this.cbCellPhone.UseVisualStyleBackColor = true;
            // 
            // cbEmail
            // 
            this.cbEmail.AutoSize = true;
            this.cbEmail.Location = new System.Drawing.Point(3, 49);
            this.cbEmail.Name = "cbEmail";
            this.cbEmail.Size = new System.Drawing.Size(92, 17);
            this.cbEmail.TabIndex = 10;
            this.cbEmail.Text = "Email Address";
            this.cbEmail.UseVisualStyleBackColor = true;
            // 
            // cbNumPeople
            // 
            this.cbNumPeople.AutoSize = true;
            this.cbNumPeople.Location = new System.Drawing.Point(175, 49);
            this.cbNumPeople.Name = "cbNumPeople";
            this.cbNumPeople.Size = new System.Drawing.Size(114, 17);
            this.cbNumPeople.TabIndex = 13;
            this.cbNumPeople.Text = "# Adults / Children";
            this.cbNumPeople.UseVisualStyleBackColor = true;
            // 
            // cbCheckin
            // 
            this.cbCheckin.AutoSize = true;
            this.cbCheckin.Location = new System.Drawing.Point(347, 49);
            this.cbCheckin.Name = "cbCheckin";
            this.cbCheckin.Size = new System.Drawing.Size(114, 17);
            this.cbCheckin.TabIndex = 10;
            this.cbCheckin.Text = "Checked-In Status";
            this.cbCheckin.UseVisualStyleBackColor = true;
            // 
            // cbPayStatus
            // 
            this.cbPayStatus.AutoSize = true;
            this.cbPayStatus.Location = new System.Drawing.Point(3, 72);
            this.cbPayStatus.Name = "cbPayStatus";
            this.cbPayStatus.Size = new System.Drawing.Size(100, 17);
            this.cbPayStatus.TabIndex = 14;
            this.cbPayStatus.Text = "Payment Status";
            this.cbPayStatus.UseVisualStyleBackColor = true;
            // 
            // cbAmountPaid
            // 
            this.cbAmountPaid.AutoSize = true;
            this.cbAmountPaid.Location = new System.Drawing.Point(175, 72);
            this.cbAmountPaid.Name = "cbAmountPaid";
            this.cbAmountPaid.Size = new System.Drawing.Size(86, 17);
            this.cbAmountPaid.TabIndex = 11;
            this.cbAmountPaid.Text = "Amount Paid";
            this.cbAmountPaid.UseVisualStyleBackColor = true;
            // 
            // cbAmountDue
            // 
            this.cbAmountDue.AutoSize = true;
            this.cbAmountDue.Location = new System.Drawing.Point(347, 72);
            this.cbAmountDue.Name = "cbAmountDue";
            this.cbAmountDue.Size = new System.Drawing.Size(85, 17);
            this.cbAmountDue.TabIndex = 12;
            this.cbAmountDue.Text = "Amount Due";
            this.cbAmountDue.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Location = new System.Drawing.Point(398, 661);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(70, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(479, 661);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpGeneralList
            // 
            this.grpGeneralList.Controls.Add(this.label3);
            this.grpGeneralList.Controls.Add(this.ccRefreshRate);
            this.grpGeneralList.Controls.Add(this.cbMaskPhonesCheckBox);
            this.grpGeneralList.Location = new System.Drawing.Point(11, 257);
            this.grpGeneralList.Name = "grpGeneralList";
            this.grpGeneralList.Size = new System.Drawing.Size(538, 72);
            this.grpGeneralList.TabIndex = 11;
            this.grpGeneralList.TabStop = false;
            this.grpGeneralList.Text = "General List Settings";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(216, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Auto refresh lists and occupancy map every:";
            // 
            // ccRefreshRate
            // 
            this.ccRefreshRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ccRefreshRate.FormattingEnabled = true;
            this.ccRefreshRate.Location = new System.Drawing.Point(266, 44);
            this.ccRefreshRate.Name = "ccRefreshRate";
            this.ccRefreshRate.Size = new System.Drawing.Size(147, 21);
            this.ccRefreshRate.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.ccRefreshRate, true);
            // 
            // cbMaskPhonesCheckBox
            // 
            this.cbMaskPhonesCheckBox.AutoSize = true;
            this.cbMaskPhonesCheckBox.Location = new System.Drawing.Point(9, 20);
            this.cbMaskPhonesCheckBox.Name = "cbMaskPhonesCheckBox";
            this.cbMaskPhonesCheckBox.Size = new System.Drawing.Size(244, 17);
            this.cbMaskPhonesCheckBox.TabIndex = 0;
            this.cbMaskPhonesCheckBox.Text = "Display phone numbers in (xxx) xxx-xxxx format";
            this.cbMaskPhonesCheckBox.UseVisualStyleBackColor = true;
            // 
            // WarningMessageGroup
            // 
            this.WarningMessageGroup.AutosizeWidth = true;
            this.WarningMessageGroup.Controls.Add(this.WarningMessageTable);
            this.WarningMessageGroup.Location = new System.Drawing.Point(12, 334);
            this.WarningMessageGroup.Name = "WarningMessageGroup";
            this.WarningMessageGroup.Size = new System.Drawing.Size(537, 165);
            this.WarningMessageGroup.TabIndex = 12;
            this.WarningMessageGroup.TabStop = false;
            this.WarningMessageGroup.Text = "Warning Messages";
            // 
            // WarningMessageTable
            // 
            this.WarningMessageTable.AutoSize = true;
            this.WarningMessageTable.ColumnCount = 2;
            this.WarningMessageTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.WarningMessageTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.WarningMessageTable.Controls.Add(ShowEvdaRiaRate, 0, 5);
            this.WarningMessageTable.Controls.Add(this.HideReadOnlyFormWarning, 0, 4);
            this.WarningMessageTable.Controls.Add(this.HideWordInformation, 0, 4);
            this.WarningMessageTable.Controls.Add(this.HideCheckInConfirmation, 0, 0);
            this.WarningMessageTable.Controls.Add(this.HideCheckOutConfirmation, 1, 0);
            this.WarningMessageTable.Controls.Add(this.HideCheckInPendingConfirmation, 0, 1);
            this.WarningMessageTable.Controls.Add(this.HideCheckinAgainConfirmation, 1, 1);
            this.WarningMessageTable.Controls.Add(this.HideInvoiceChangeConfirmation, 0, 2);
            this.WarningMessageTable.Controls.Add(this.HideCustomerChangeConfirmation, 1, 2);
            this.WarningMessageTable.Controls.Add(this.HideWarnBookingPaymentChanges, 0, 3);
            this.WarningMessageTable.Controls.Add(this.HideCancelViaOnlineConfirm, 1, 3);
            this.WarningMessageTable.Location = new System.Drawing.Point(7, 19);
            this.WarningMessageTable.Name = "WarningMessageTable";
            this.WarningMessageTable.RowCount = 6;
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.WarningMessageTable.Size = new System.Drawing.Size(534, 138);
            this.WarningMessageTable.TabIndex = 8;
            // 
            // ShowEvdaRiaRate
            // 
            ShowEvdaRiaRate.AutoSize = true;
            ShowEvdaRiaRate.Location = new System.Drawing.Point(3, 118);
            ShowEvdaRiaRate.Name = "ShowEvdaRiaRate";
            ShowEvdaRiaRate.Size = new System.Drawing.Size(261, 17);
            ShowEvdaRiaRate.TabIndex = 17;
            ShowEvdaRiaRate.Tag = "true";
            ShowEvdaRiaRate.Text = "Show BedandBreakfast.com rate change warning";
            ShowEvdaRiaRate.UseVisualStyleBackColor = true;
            // 
            // HideReadOnlyFormWarning
            // 
            this.HideReadOnlyFormWarning.AutoSize = true;
            this.HideReadOnlyFormWarning.Location = new System.Drawing.Point(3, 95);
            this.HideReadOnlyFormWarning.Name = "HideReadOnlyFormWarning";
            this.HideReadOnlyFormWarning.Size = new System.Drawing.Size(170, 17);
            this.HideReadOnlyFormWarning.TabIndex = 16;
            this.HideReadOnlyFormWarning.Tag = "true";
            this.HideReadOnlyFormWarning.Text = "Show read only status warning";
            this.HideReadOnlyFormWarning.UseVisualStyleBackColor = true;
            // 
            // HideWordInformation
            // 
            this.HideWordInformation.AutoSize = true;
            this.HideWordInformation.Location = new System.Drawing.Point(270, 95);
            this.HideWordInformation.Name = "HideWordInformation";
            this.HideWordInformation.Size = new System.Drawing.Size(148, 17);
            this.HideWordInformation.TabIndex = 15;
            this.HideWordInformation.Tag = "true";
            this.HideWordInformation.Text = "Show report view warning";
            this.HideWordInformation.UseVisualStyleBackColor = true;
            // 
            // HideCheckInConfirmation
            // 
            this.HideCheckInConfirmation.AutoSize = true;
            this.HideCheckInConfirmation.Location = new System.Drawing.Point(3, 3);
            this.HideCheckInConfirmation.Name = "HideCheckInConfirmation";
            this.HideCheckInConfirmation.Size = new System.Drawing.Size(137, 17);
            this.HideCheckInConfirmation.TabIndex = 10;
            this.HideCheckInConfirmation.Tag = "false";
            this.HideCheckInConfirmation.Text = "Show check in warning";
            this.HideCheckInConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideCheckOutConfirmation
            // 
            this.HideCheckOutConfirmation.AutoSize = true;
            this.HideCheckOutConfirmation.Location = new System.Drawing.Point(270, 3);
            this.HideCheckOutConfirmation.Name = "HideCheckOutConfirmation";
            this.HideCheckOutConfirmation.Size = new System.Drawing.Size(144, 17);
            this.HideCheckOutConfirmation.TabIndex = 10;
            this.HideCheckOutConfirmation.Tag = "false";
            this.HideCheckOutConfirmation.Text = "Show check out warning";
            this.HideCheckOutConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideCheckInPendingConfirmation
            // 
            this.HideCheckInPendingConfirmation.AutoSize = true;
            this.HideCheckInPendingConfirmation.Location = new System.Drawing.Point(3, 26);
            this.HideCheckInPendingConfirmation.Name = "HideCheckInPendingConfirmation";
            this.HideCheckInPendingConfirmation.Size = new System.Drawing.Size(233, 17);
            this.HideCheckInPendingConfirmation.TabIndex = 10;
            this.HideCheckInPendingConfirmation.Tag = "false";
            this.HideCheckInPendingConfirmation.Text = "Show check in pending reservation warning";
            this.HideCheckInPendingConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideCheckinAgainConfirmation
            // 
            this.HideCheckinAgainConfirmation.AutoSize = true;
            this.HideCheckinAgainConfirmation.Location = new System.Drawing.Point(270, 26);
            this.HideCheckinAgainConfirmation.Name = "HideCheckinAgainConfirmation";
            this.HideCheckinAgainConfirmation.Size = new System.Drawing.Size(255, 17);
            this.HideCheckinAgainConfirmation.TabIndex = 10;
            this.HideCheckinAgainConfirmation.Tag = "false";
            this.HideCheckinAgainConfirmation.Text = "Show check in checked out reservation warning";
            this.HideCheckinAgainConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideInvoiceChangeConfirmation
            // 
            this.HideInvoiceChangeConfirmation.AutoSize = true;
            this.HideInvoiceChangeConfirmation.Location = new System.Drawing.Point(3, 49);
            this.HideInvoiceChangeConfirmation.Name = "HideInvoiceChangeConfirmation";
            this.HideInvoiceChangeConfirmation.Size = new System.Drawing.Size(212, 17);
            this.HideInvoiceChangeConfirmation.TabIndex = 10;
            this.HideInvoiceChangeConfirmation.Tag = "false";
            this.HideInvoiceChangeConfirmation.Text = "Show cancel warning for edited invoice";
            this.HideInvoiceChangeConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideCustomerChangeConfirmation
            // 
            this.HideCustomerChangeConfirmation.AutoSize = true;
            this.HideCustomerChangeConfirmation.Location = new System.Drawing.Point(270, 49);
            this.HideCustomerChangeConfirmation.Name = "HideCustomerChangeConfirmation";
            this.HideCustomerChangeConfirmation.Size = new System.Drawing.Size(204, 17);
            this.HideCustomerChangeConfirmation.TabIndex = 13;
            this.HideCustomerChangeConfirmation.Tag = "false";
            this.HideCustomerChangeConfirmation.Text = "Show cancel warning for edited guest";
            this.HideCustomerChangeConfirmation.UseVisualStyleBackColor = true;
            // 
            // HideWarnBookingPaymentChanges
            // 
            this.HideWarnBookingPaymentChanges.AutoSize = true;
            this.HideWarnBookingPaymentChanges.Location = new System.Drawing.Point(3, 72);
            this.HideWarnBookingPaymentChanges.Name = "HideWarnBookingPaymentChanges";
            this.HideWarnBookingPaymentChanges.Size = new System.Drawing.Size(218, 17);
            this.HideWarnBookingPaymentChanges.TabIndex = 14;
            this.HideWarnBookingPaymentChanges.Tag = "false";
            this.HideWarnBookingPaymentChanges.Text = "Show cancel warning for edited payment";
            this.HideWarnBookingPaymentChanges.UseVisualStyleBackColor = true;
            // 
            // HideCancelViaOnlineConfirm
            // 
            this.HideCancelViaOnlineConfirm.AutoSize = true;
            this.HideCancelViaOnlineConfirm.Location = new System.Drawing.Point(270, 72);
            this.HideCancelViaOnlineConfirm.Name = "HideCancelViaOnlineConfirm";
            this.HideCancelViaOnlineConfirm.Size = new System.Drawing.Size(214, 17);
            this.HideCancelViaOnlineConfirm.TabIndex = 11;
            this.HideCancelViaOnlineConfirm.Tag = "true";
            this.HideCancelViaOnlineConfirm.Text = "Show cancel online reservation warning";
            this.HideCancelViaOnlineConfirm.UseVisualStyleBackColor = true;
            // 
            // grpReservations
            // 
            this.grpReservations.Controls.Add(this.cbRequireReferral);
            this.grpReservations.Location = new System.Drawing.Point(11, 505);
            this.grpReservations.Name = "grpReservations";
            this.grpReservations.Size = new System.Drawing.Size(538, 44);
            this.grpReservations.TabIndex = 13;
            this.grpReservations.TabStop = false;
            this.grpReservations.Text = "Reservations";
            // 
            // cbRequireReferral
            // 
            this.cbRequireReferral.AutoSize = true;
            this.cbRequireReferral.Location = new System.Drawing.Point(9, 19);
            this.cbRequireReferral.Name = "cbRequireReferral";
            this.cbRequireReferral.Size = new System.Drawing.Size(235, 17);
            this.cbRequireReferral.TabIndex = 0;
            this.cbRequireReferral.Text = "Require referral source for every reservation.";
            this.cbRequireReferral.UseVisualStyleBackColor = true;
            // 
            // grpCustomers
            // 
            this.grpCustomers.Controls.Add(this.cbAllowMarketing);
            this.grpCustomers.Location = new System.Drawing.Point(11, 555);
            this.grpCustomers.Name = "grpCustomers";
            this.grpCustomers.Size = new System.Drawing.Size(538, 44);
            this.grpCustomers.TabIndex = 13;
            this.grpCustomers.TabStop = false;
            this.grpCustomers.Text = "Customers";
            // 
            // cbAllowMarketing
            // 
            this.cbAllowMarketing.AutoSize = true;
            this.cbAllowMarketing.Location = new System.Drawing.Point(9, 19);
            this.cbAllowMarketing.Name = "cbAllowMarketing";
            this.cbAllowMarketing.Size = new System.Drawing.Size(247, 17);
            this.cbAllowMarketing.TabIndex = 0;
            this.cbAllowMarketing.Text = "Set \'Marketing allowed\' flag for new customers.";
            this.cbAllowMarketing.UseVisualStyleBackColor = true;
            // 
            // grpAddRooms
            // 
            this.grpAddRooms.Controls.Add(this.xLabel6);
            this.grpAddRooms.Controls.Add(this.xLabel5);
            this.grpAddRooms.Controls.Add(this.xLabel4);
            this.grpAddRooms.Controls.Add(this.xLabel3);
            this.grpAddRooms.Controls.Add(this.nmCellHeight);
            this.grpAddRooms.Controls.Add(this.nmCellWidth);
            this.grpAddRooms.Location = new System.Drawing.Point(11, 605);
            this.grpAddRooms.Name = "grpAddRooms";
            this.grpAddRooms.Size = new System.Drawing.Size(538, 44);
            this.grpAddRooms.TabIndex = 14;
            this.grpAddRooms.TabStop = false;
            this.grpAddRooms.Text = "Add Room ";
            // 
            // xLabel6
            // 
            this.xLabel6.AutoSize = true;
            this.xLabel6.Location = new System.Drawing.Point(462, 16);
            this.xLabel6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel6.Name = "xLabel6";
            this.xLabel6.Size = new System.Drawing.Size(33, 13);
            this.xLabel6.TabIndex = 7;
            this.xLabel6.Text = "pixels";
            this.xLabel6.UseMnemonic = false;
            this.xLabel6.UseTransparentPainting = false;
            // 
            // xLabel5
            // 
            this.xLabel5.AutoSize = true;
            this.xLabel5.Location = new System.Drawing.Point(188, 16);
            this.xLabel5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel5.Name = "xLabel5";
            this.xLabel5.Size = new System.Drawing.Size(33, 13);
            this.xLabel5.TabIndex = 6;
            this.xLabel5.Text = "pixels";
            this.xLabel5.UseMnemonic = false;
            this.xLabel5.UseTransparentPainting = false;
            // 
            // xLabel4
            // 
            this.xLabel4.AutoSize = true;
            this.xLabel4.Location = new System.Drawing.Point(266, 16);
            this.xLabel4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel4.Name = "xLabel4";
            this.xLabel4.Size = new System.Drawing.Size(138, 13);
            this.xLabel4.TabIndex = 5;
            this.xLabel4.Text = "Width of room grid columns:";
            this.xLabel4.UseMnemonic = false;
            this.xLabel4.UseTransparentPainting = false;
            // 
            // xLabel3
            // 
            this.xLabel3.AutoSize = true;
            this.xLabel3.Location = new System.Drawing.Point(6, 16);
            this.xLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel3.Name = "xLabel3";
            this.xLabel3.Size = new System.Drawing.Size(124, 13);
            this.xLabel3.TabIndex = 4;
            this.xLabel3.Text = "Height of room grid rows:";
            this.xLabel3.UseMnemonic = false;
            this.xLabel3.UseTransparentPainting = false;
            // 
            // nmCellHeight
            // 
            this.nmCellHeight.Location = new System.Drawing.Point(136, 14);
            this.nmCellHeight.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.nmCellHeight.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nmCellHeight.Name = "nmCellHeight";
            this.nmCellHeight.Size = new System.Drawing.Size(49, 20);
            this.nmCellHeight.TabIndex = 1;
            this.nmCellHeight.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // nmCellWidth
            // 
            this.nmCellWidth.Location = new System.Drawing.Point(410, 14);
            this.nmCellWidth.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nmCellWidth.Minimum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nmCellWidth.Name = "nmCellWidth";
            this.nmCellWidth.Size = new System.Drawing.Size(49, 20);
            this.nmCellWidth.TabIndex = 0;
            this.nmCellWidth.Value = new decimal(new int[] {
            85,
            0,
            0,
            0});
            // 
            // chkShowEvdaRiaRate
            // 
            this.chkShowEvdaRiaRate.AutoSize = true;
            this.chkShowEvdaRiaRate.Location = new System.Drawing.Point(3, 118);
            this.chkShowEvdaRiaRate.Name = "chkShowEvdaRiaRate";
            this.chkShowEvdaRiaRate.Size = new System.Drawing.Size(261, 17);
            this.chkShowEvdaRiaRate.TabIndex = 17;
            this.chkShowEvdaRiaRate.Tag = "true";
            this.chkShowEvdaRiaRate.Text = "Show BedandBreakfast.com rate change warning";
            this.chkShowEvdaRiaRate.UseVisualStyleBackColor = true;
            // 
            // SettingsListsAndOccMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(564, 694);
            this.Controls.Add(this.grpAddRooms);
            this.Controls.Add(this.grpReservations);
            this.Controls.Add(this.grpCustomers);
            this.Controls.Add(this.WarningMessageGroup);
            this.Controls.Add(this.grpGeneralList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpOccupancyMapDetail);
            this.Controls.Add(this.grpInitialViewOption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(570, 719);
            this.MinimumSize = new System.Drawing.Size(570, 719);
            this.Name = "SettingsListsAndOccMap";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Lists and Occupancy Map Options";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpInitialViewOption.ResumeLayout(false);
            this.grpInitialViewOption.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.grpOccupancyMapDetail.ResumeLayout(false);
            this.grpOccupancyMapDetail.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.grpGeneralList.ResumeLayout(false);
            this.grpGeneralList.PerformLayout();
            this.WarningMessageGroup.ResumeLayout(false);
            this.WarningMessageGroup.PerformLayout();
            this.WarningMessageTable.ResumeLayout(false);
            this.WarningMessageTable.PerformLayout();
            this.grpReservations.ResumeLayout(false);
            this.grpReservations.PerformLayout();
            this.grpCustomers.ResumeLayout(false);
            this.grpCustomers.PerformLayout();
            this.grpAddRooms.ResumeLayout(false);
            this.grpAddRooms.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmCellHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmCellWidth)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Common.UI.Win.XGroupBox grpInitialViewOption;
        private Common.UI.Win.XLabel label1;
        private System.Windows.Forms.RadioButton rbShowCode;
        private System.Windows.Forms.RadioButton rbShowName;
        private Norvedex.Common.UI.Win.XGroupBox grpOccupancyMapDetail;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.CheckBox cbAmountPaid;
        private System.Windows.Forms.CheckBox cbOtherName;
        private System.Windows.Forms.CheckBox cbCompanyName;
        private System.Windows.Forms.CheckBox cbCustomerAddress;
        private System.Windows.Forms.CheckBox cbWorkPhone;
        private System.Windows.Forms.CheckBox cbHomePhone;
        private System.Windows.Forms.CheckBox cbCellPhone;
        private System.Windows.Forms.CheckBox cbEmail;
        private System.Windows.Forms.CheckBox cbCheckin;
        private System.Windows.Forms.CheckBox cbPayStatus;
        private System.Windows.Forms.CheckBox cbNumPeople;
        private System.Windows.Forms.CheckBox cbAmountDue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpGeneralList;
        private System.Windows.Forms.ComboBox ccRefreshRate;
        private System.Windows.Forms.CheckBox cbMaskPhonesCheckBox;
        private System.Windows.Forms.Label label3;
        private Norvedex.Common.UI.Win.XGroupBox WarningMessageGroup;
        private System.Windows.Forms.TableLayoutPanel WarningMessageTable;
        private System.Windows.Forms.CheckBox HideReadOnlyFormWarning;
        private System.Windows.Forms.CheckBox HideWordInformation;
        private System.Windows.Forms.CheckBox HideCheckInConfirmation;
        private System.Windows.Forms.CheckBox HideCheckOutConfirmation;
        private System.Windows.Forms.CheckBox HideCheckInPendingConfirmation;
        private System.Windows.Forms.CheckBox HideCheckinAgainConfirmation;
        private System.Windows.Forms.CheckBox HideInvoiceChangeConfirmation;
        private System.Windows.Forms.CheckBox HideCustomerChangeConfirmation;
        private System.Windows.Forms.CheckBox HideWarnBookingPaymentChanges;
        private System.Windows.Forms.CheckBox HideCancelViaOnlineConfirm;
        private System.Windows.Forms.GroupBox grpReservations;
        private System.Windows.Forms.GroupBox grpCustomers;
        private System.Windows.Forms.CheckBox cbRequireReferral;
        private System.Windows.Forms.CheckBox cbAllowMarketing;
        private System.Windows.Forms.GroupBox grpAddRooms;
        private Common.UI.Win.XLabel xLabel6;
        private Common.UI.Win.XLabel xLabel5;
        private Common.UI.Win.XLabel xLabel4;
        private Common.UI.Win.XLabel xLabel3;
        private Common.UI.Win.XNumericUpDown nmCellHeight;
        private Common.UI.Win.XNumericUpDown nmCellWidth;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chkShowRates;
        private ColorPickerComboBox colorPickerComboBox1;
        private System.Windows.Forms.CheckBox ShowEvdaRiaRate;
        private System.Windows.Forms.CheckBox chkShowEvdaRiaRate;
        private System.Windows.Forms.RadioButton rbShowBoth;
    }
}
