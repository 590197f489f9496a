using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    partial class AddExtra
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            btnSave = new XButton();
            btnCancel = new XButton();
            grpPrice = new XGroupBox();
            tblPrice = new XTableLayoutPanel();
            rbFixed = new XRadioButton();
            rbDiscount = new XRadioButton();
            rbDefault = new XRadioButton();
            txtDiscountPrice = new XTextBox();
            txtFixedPrice = new XTextBox();
            ddlCalcType = new XComboBox();
            lblTotal = new XLabel();
            lblPercent = new XLabel();
            grpGuests = new XGroupBox();
            tblGuests = new XTableLayoutPanel();
            rbOtherGuest = new XRadioButton();
            autoComplete = new AutocompleteNamePanel();
            ddlGuests = new XComboBox();
            rbGuestOnRes = new XRadioButton();
            grpExtras = new XGroupBox();
            gridExtras = new PmsDataGridView();
            colProductID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colProductName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colProdBeforeTax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colProdAfterTax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colProdAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tblQuantityDate = new XTableLayoutPanel();
            dateSale = new XDateTimePicker();
            lblDateOfSale = new XLabel();
            updnQuantity = new XNumericUpDown();
            lblQuantity = new XLabel();
            btnSaveAndAdd = new XButton();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            grpPrice.SuspendLayout();
            tblPrice.SuspendLayout();
            grpGuests.SuspendLayout();
            tblGuests.SuspendLayout();
            grpExtras.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridExtras).BeginInit();
            tblQuantityDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)updnQuantity).BeginInit();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSave.Location = new System.Drawing.Point(334, 404);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(75, 23);
            btnSave.TabIndex = 8;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(415, 404);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // grpPrice
            // 
            grpPrice.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpPrice.AutosizeWidth = true;
            grpPrice.Controls.Add(tblPrice);
            grpPrice.Location = new System.Drawing.Point(9, 270);
            grpPrice.Name = "grpPrice";
            grpPrice.Size = new System.Drawing.Size(481, 123);
            grpPrice.TabIndex = 10;
            grpPrice.TabStop = false;
            grpPrice.Text = "3. Total Price";
            // 
            // tblPrice
            // 
            tblPrice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tblPrice.ColumnCount = 3;
            tblPrice.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblPrice.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblPrice.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblPrice.Controls.Add(rbFixed, 0, 2);
            tblPrice.Controls.Add(rbDiscount, 0, 1);
            tblPrice.Controls.Add(rbDefault, 0, 0);
            tblPrice.Controls.Add(txtDiscountPrice, 1, 1);
            tblPrice.Controls.Add(txtFixedPrice, 1, 2);
            tblPrice.Controls.Add(ddlCalcType, 2, 2);
            tblPrice.Controls.Add(lblTotal, 0, 3);
            tblPrice.Controls.Add(lblPercent, 2, 1);
            tblPrice.Location = new System.Drawing.Point(7, 20);
            tblPrice.Margin = new System.Windows.Forms.Padding(0);
            tblPrice.Name = "tblPrice";
            tblPrice.RowCount = 4;
            tblPrice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblPrice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblPrice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblPrice.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblPrice.Size = new System.Drawing.Size(468, 100);
            tblPrice.TabIndex = 0;
            // 
            // rbFixed
            // 
            rbFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbFixed.AutoSize = true;
            rbFixed.Location = new System.Drawing.Point(3, 54);
            rbFixed.Name = "rbFixed";
            rbFixed.Size = new System.Drawing.Size(77, 17);
            rbFixed.TabIndex = 0;
            rbFixed.Text = "Override to";
            rbFixed.UseVisualStyleBackColor = true;
            rbFixed.CheckedChanged += UpdatePrice;
            // 
            // rbDiscount
            // 
            rbDiscount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbDiscount.AutoSize = true;
            rbDiscount.Location = new System.Drawing.Point(3, 27);
            rbDiscount.Name = "rbDiscount";
            rbDiscount.Size = new System.Drawing.Size(81, 17);
            rbDiscount.TabIndex = 1;
            rbDiscount.Text = "Discount by";
            rbDiscount.UseVisualStyleBackColor = true;
            rbDiscount.CheckedChanged += UpdatePrice;
            // 
            // rbDefault
            // 
            rbDefault.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbDefault.AutoSize = true;
            rbDefault.Checked = true;
            rbDefault.Location = new System.Drawing.Point(3, 3);
            rbDefault.Name = "rbDefault";
            rbDefault.Size = new System.Drawing.Size(81, 17);
            rbDefault.TabIndex = 2;
            rbDefault.TabStop = true;
            rbDefault.Text = "Use Default";
            rbDefault.UseVisualStyleBackColor = true;
            rbDefault.CheckedChanged += UpdatePrice;
            // 
            // txtDiscountPrice
            // 
            txtDiscountPrice.Location = new System.Drawing.Point(90, 26);
            txtDiscountPrice.Name = "txtDiscountPrice";
            txtDiscountPrice.Size = new System.Drawing.Size(71, 20);
            txtDiscountPrice.TabIndex = 3;
            txtDiscountPrice.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtDiscountPrice, true);
            txtDiscountPrice.Leave += UpdatePrice;
            txtDiscountPrice.Validating += new System.ComponentModel.CancelEventHandler(Price_Validating);
            // 
            // txtFixedPrice
            // 
            txtFixedPrice.Location = new System.Drawing.Point(90, 52);
            txtFixedPrice.Name = "txtFixedPrice";
            txtFixedPrice.Size = new System.Drawing.Size(71, 20);
            txtFixedPrice.TabIndex = 4;
            txtFixedPrice.Text = "0.00";
            ruleValidationProvider.SetValidateRules(txtFixedPrice, true);
            txtFixedPrice.Leave += UpdatePrice;
            txtFixedPrice.Validating += new System.ComponentModel.CancelEventHandler(Price_Validating);
            // 
            // ddlCalcType
            // 
            ddlCalcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ddlCalcType.FormattingEnabled = true;
            ddlCalcType.Location = new System.Drawing.Point(167, 52);
            ddlCalcType.Name = "ddlCalcType";
            ddlCalcType.Size = new System.Drawing.Size(124, 21);
            ddlCalcType.TabIndex = 5;
            ruleValidationProvider.SetValidateRules(ddlCalcType, true);
            ddlCalcType.SelectedIndexChanged += UpdatePrice;
            // 
            // lblTotal
            // 
            lblTotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblTotal.AutoSize = true;
            tblPrice.SetColumnSpan(lblTotal, 3);
            lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            lblTotal.Location = new System.Drawing.Point(0, 81);
            lblTotal.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new System.Drawing.Size(189, 13);
            lblTotal.TabIndex = 6;
            lblTotal.Text = "Total Price: {0} ({1} + {2} taxes)";
            lblTotal.UseMnemonic = false;
            lblTotal.UseTransparentPainting = false;
            // 
            // lblPercent
            // 
            lblPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblPercent.AutoSize = true;
            lblPercent.Location = new System.Drawing.Point(164, 29);
            lblPercent.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblPercent.Name = "lblPercent";
            lblPercent.Size = new System.Drawing.Size(15, 13);
            lblPercent.TabIndex = 7;
            lblPercent.Text = "%";
            lblPercent.UseMnemonic = false;
            lblPercent.UseTransparentPainting = false;
            // 
            // grpGuests
            // 
            grpGuests.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpGuests.AutosizeWidth = true;
            grpGuests.Controls.Add(tblGuests);
            grpGuests.Location = new System.Drawing.Point(9, 183);
            grpGuests.Name = "grpGuests";
            grpGuests.Size = new System.Drawing.Size(481, 81);
            grpGuests.TabIndex = 11;
            grpGuests.TabStop = false;
            grpGuests.Text = "2. Assign To";
            // 
            // tblGuests
            // 
            tblGuests.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tblGuests.ColumnCount = 2;
            tblGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblGuests.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblGuests.Controls.Add(rbOtherGuest, 0, 1);
            tblGuests.Controls.Add(autoComplete, 1, 1);
            tblGuests.Controls.Add(ddlGuests, 1, 0);
            tblGuests.Controls.Add(rbGuestOnRes, 0, 0);
            tblGuests.Location = new System.Drawing.Point(7, 20);
            tblGuests.Name = "tblGuests";
            tblGuests.RowCount = 2;
            tblGuests.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblGuests.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblGuests.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblGuests.Size = new System.Drawing.Size(468, 55);
            tblGuests.TabIndex = 0;
            // 
            // rbOtherGuest
            // 
            rbOtherGuest.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbOtherGuest.AutoSize = true;
            rbOtherGuest.Location = new System.Drawing.Point(3, 32);
            rbOtherGuest.Name = "rbOtherGuest";
            rbOtherGuest.Size = new System.Drawing.Size(83, 17);
            rbOtherGuest.TabIndex = 11;
            rbOtherGuest.Text = "Other guest:";
            rbOtherGuest.UseVisualStyleBackColor = true;
            // 
            // autoComplete
            // 
            autoComplete.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            autoComplete.AutocompleteSource = null;
            autoComplete.Checked = false;
            autoComplete.CreateLabel = "Create New";
            autoComplete.CurrentMode = AutocompleteNamePanel.Mode.Searching;
            autoComplete.DisableUserChanges = false;
            autoComplete.EditLabel = "Edit";
            autoComplete.IsDropdownResizeable = false;
            autoComplete.IsRadioButton = false;
            autoComplete.Label = "";
            autoComplete.Location = new System.Drawing.Point(147, 29);
            autoComplete.Margin = new System.Windows.Forms.Padding(0);
            autoComplete.MaximumSize = new System.Drawing.Size(0, 23);
            autoComplete.MinimumSize = new System.Drawing.Size(0, 23);
            autoComplete.Name = "autoComplete";
            autoComplete.SearchLabel = "Search";
            autoComplete.ShowLocationColumns = false;
            autoComplete.Size = new System.Drawing.Size(321, 23);
            autoComplete.TabIndex = 7;
            autoComplete.WaitText = "";
            autoComplete.CreateClicked += new System.EventHandler(autoComplete_CreateClicked);
            autoComplete.ItemActivated += new AutocompleteNamePanel.ItemActivatedHandler(autoComplete_ItemActivated);
            autoComplete.EditClicked += new System.EventHandler(autoComplete_EditClicked);
            // 
            // ddlGuests
            // 
            ddlGuests.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ddlGuests.FormattingEnabled = true;
            ddlGuests.Location = new System.Drawing.Point(153, 3);
            ddlGuests.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            ddlGuests.Name = "ddlGuests";
            ddlGuests.Size = new System.Drawing.Size(184, 21);
            ddlGuests.Sorted = true;
            ddlGuests.TabIndex = 8;
            ruleValidationProvider.SetValidateRules(ddlGuests, true);
            // 
            // rbGuestOnRes
            // 
            rbGuestOnRes.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbGuestOnRes.AutoSize = true;
            rbGuestOnRes.Checked = true;
            rbGuestOnRes.Location = new System.Drawing.Point(3, 5);
            rbGuestOnRes.Name = "rbGuestOnRes";
            rbGuestOnRes.Size = new System.Drawing.Size(141, 17);
            rbGuestOnRes.TabIndex = 9;
            rbGuestOnRes.TabStop = true;
            rbGuestOnRes.Text = "Guest on the reservation";
            rbGuestOnRes.UseVisualStyleBackColor = true;
            // 
            // grpExtras
            // 
            grpExtras.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpExtras.AutosizeWidth = true;
            grpExtras.Controls.Add(gridExtras);
            grpExtras.Controls.Add(tblQuantityDate);
            grpExtras.Location = new System.Drawing.Point(9, 10);
            grpExtras.Name = "grpExtras";
            grpExtras.Size = new System.Drawing.Size(481, 167);
            grpExtras.TabIndex = 12;
            grpExtras.TabStop = false;
            grpExtras.Text = "1. Select Product";
            // 
            // gridExtras
            // 
            gridExtras.AllowUserToAddRows = false;
            gridExtras.AllowUserToDeleteRows = false;
            gridExtras.AllowUserToOrderColumns = true;
            gridExtras.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(244, 249, 255);
            gridExtras.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            gridExtras.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridExtras.BackgroundColor = System.Drawing.SystemColors.Window;
            gridExtras.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            gridExtras.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridExtras.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colProductID, colProductName, colProdBeforeTax, colProdAfterTax, colProdAccount });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            gridExtras.DefaultCellStyle = dataGridViewCellStyle2;
            gridExtras.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            gridExtras.Location = new System.Drawing.Point(7, 19);
            gridExtras.MultiSelect = false;
            gridExtras.Name = "gridExtras";
            controlPositionProvider.SetPersistLayout(gridExtras, true);
            gridExtras.ReadOnly = true;
            gridExtras.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            gridExtras.RowHeadersVisible = false;
            gridExtras.RowTemplate.Height = 17;
            gridExtras.SaveColumnFormatData = true;
            gridExtras.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            gridExtras.ShowCellErrors = false;
            gridExtras.ShowCellToolTips = false;
            gridExtras.ShowEditingIcon = false;
            gridExtras.ShowRowErrors = false;
            gridExtras.Size = new System.Drawing.Size(468, 111);
            gridExtras.TabIndex = 1;
            gridExtras.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(gridExtras_CellFormatting);
            gridExtras.SelectionChanged += UpdatePrice;
            gridExtras.KeyUp += new System.Windows.Forms.KeyEventHandler(gridExtras_KeyUp);
            // 
            // colProductID
            // 
            colProductID.HeaderText = "ID";
            colProductID.Name = "colProductID";
            colProductID.ReadOnly = true;
            colProductID.Visible = false;
            // 
            // colProductName
            // 
            colProductName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colProductName.DataPropertyName = "Name";
            colProductName.HeaderText = "Item";
            colProductName.Name = "colProductName";
            colProductName.ReadOnly = true;
            // 
            // colProdBeforeTax
            // 
            dataGridViewCellStyle3.Format = "c2";
            colProdBeforeTax.DefaultCellStyle = dataGridViewCellStyle3;
            colProdBeforeTax.HeaderText = "Before Tax";
            colProdBeforeTax.Name = "colProdBeforeTax";
            colProdBeforeTax.ReadOnly = true;
            // 
            // colProdAfterTax
            // 
            dataGridViewCellStyle4.Format = "c2";
            colProdAfterTax.DefaultCellStyle = dataGridViewCellStyle4;
            colProdAfterTax.HeaderText = "After Tax";
            colProdAfterTax.Name = "colProdAfterTax";
            colProdAfterTax.ReadOnly = true;
            // 
            // colProdAccount
            // 
            colProdAccount.HeaderText = "Account";
            colProdAccount.Name = "colProdAccount";
            colProdAccount.ReadOnly = true;
            // 
            // tblQuantityDate
            // 
            tblQuantityDate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tblQuantityDate.ColumnCount = 4;
            tblQuantityDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblQuantityDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblQuantityDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblQuantityDate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblQuantityDate.Controls.Add(dateSale, 3, 0);
            tblQuantityDate.Controls.Add(lblDateOfSale, 2, 0);
            tblQuantityDate.Controls.Add(updnQuantity, 1, 0);
            tblQuantityDate.Controls.Add(lblQuantity, 0, 0);
            tblQuantityDate.Location = new System.Drawing.Point(7, 136);
            tblQuantityDate.Name = "tblQuantityDate";
            tblQuantityDate.RowCount = 1;
            tblQuantityDate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblQuantityDate.Size = new System.Drawing.Size(468, 25);
            tblQuantityDate.TabIndex = 0;
            // 
            // dateSale
            // 
            dateSale.Anchor = System.Windows.Forms.AnchorStyles.Right;
            dateSale.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dateSale.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            dateSale.CalendarMonthBackground = System.Drawing.Color.White;
            dateSale.CalendarTitleBackColor = System.Drawing.Color.FromArgb(210, 210, 255);
            dateSale.CalendarTitleForeColor = System.Drawing.Color.Black;
            dateSale.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            dateSale.CustomFormat = "MM/dd/yyyy";
            dateSale.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dateSale.Location = new System.Drawing.Point(367, 3);
            dateSale.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            dateSale.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            dateSale.Name = "dateSale";
            dateSale.RangeSelect = false;
            dateSale.Size = new System.Drawing.Size(98, 21);
            dateSale.Style = RichDatePicker.DatePickerStyle.Normal;
            dateSale.TabIndex = 0;
            dateSale.Text = "11/20/2008";
            ruleValidationProvider.SetValidateRules(dateSale, true);
            dateSale.Value = new System.DateTime(2008, 11, 20, 0, 0, 0, 0);
            dateSale.ValueChanged += DateSale_valueChanged;
            // 
            // lblDateOfSale
            // 
            lblDateOfSale.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblDateOfSale.AutoSize = true;
            lblDateOfSale.Location = new System.Drawing.Point(294, 7);
            lblDateOfSale.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblDateOfSale.Name = "lblDateOfSale";
            lblDateOfSale.Size = new System.Drawing.Size(66, 13);
            lblDateOfSale.TabIndex = 1;
            lblDateOfSale.Text = "Date of Sale";
            lblDateOfSale.UseMnemonic = false;
            lblDateOfSale.UseTransparentPainting = false;
            // 
            // updnQuantity
            // 
            updnQuantity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            updnQuantity.Location = new System.Drawing.Point(52, 3);
            updnQuantity.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            updnQuantity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            updnQuantity.Name = "updnQuantity";
            updnQuantity.Size = new System.Drawing.Size(66, 20);
            updnQuantity.TabIndex = 2;
            updnQuantity.Value = new decimal(new int[] { 1, 0, 0, 0 });
            updnQuantity.ValueChanged += UpdatePrice;
            // 
            // lblQuantity
            // 
            lblQuantity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblQuantity.AutoSize = true;
            lblQuantity.Location = new System.Drawing.Point(0, 7);
            lblQuantity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblQuantity.Name = "lblQuantity";
            lblQuantity.Size = new System.Drawing.Size(46, 13);
            lblQuantity.TabIndex = 3;
            lblQuantity.Text = "Quantity";
            lblQuantity.UseMnemonic = false;
            lblQuantity.UseTransparentPainting = false;
            // 
            // btnSaveAndAdd
            // 
            btnSaveAndAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSaveAndAdd.AutoSize = true;
            btnSaveAndAdd.Location = new System.Drawing.Point(198, 404);
            btnSaveAndAdd.Name = "btnSaveAndAdd";
            btnSaveAndAdd.Size = new System.Drawing.Size(130, 23);
            btnSaveAndAdd.TabIndex = 13;
            btnSaveAndAdd.Text = "Save && Add Another";
            btnSaveAndAdd.UseVisualStyleBackColor = true;
            btnSaveAndAdd.Click += btnSaveAndAdd_Click;
            // 
            // AddExtra
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            ClientSize = new System.Drawing.Size(498, 444);
            Controls.Add(grpExtras);
            Controls.Add(grpGuests);
            Controls.Add(grpPrice);
            Controls.Add(btnSaveAndAdd);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MinimumSize = new System.Drawing.Size(506, 471);
            Name = "AddExtra";
            controlPositionProvider.SetPersistLayout(this, true);
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TopDown);
            Text = "Add Extra or Package";
            Shown += AddExtra_Shown;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(AddExtra_FormClosing);
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            grpPrice.ResumeLayout(false);
            tblPrice.ResumeLayout(false);
            tblPrice.PerformLayout();
            grpGuests.ResumeLayout(false);
            tblGuests.ResumeLayout(false);
            tblGuests.PerformLayout();
            grpExtras.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridExtras).EndInit();
            tblQuantityDate.ResumeLayout(false);
            tblQuantityDate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)updnQuantity).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private XButton btnSave;
        private XButton btnCancel;
        private XGroupBox grpPrice;
        private XGroupBox grpGuests;
        private XGroupBox grpExtras;
        private XButton btnSaveAndAdd;
        private XTableLayoutPanel tblPrice;
        private XTableLayoutPanel tblGuests;
        private AutocompleteNamePanel autoComplete;
        private XComboBox ddlGuests;
        private XRadioButton rbFixed;
        private XRadioButton rbDiscount;
        private XRadioButton rbDefault;
        private XTextBox txtDiscountPrice;
        private XTextBox txtFixedPrice;
        private XComboBox ddlCalcType;
        private XLabel lblTotal;
        private XTableLayoutPanel tblQuantityDate;
        private PmsDataGridView gridExtras;
        private XDateTimePicker dateSale;
        private XLabel lblDateOfSale;
        private XNumericUpDown updnQuantity;
        private XLabel lblQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProductName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProdBeforeTax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProdAfterTax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProdAccount;
        private XRadioButton rbGuestOnRes;
        private XRadioButton rbOtherGuest;
        private XLabel lblPercent;

    }
}
