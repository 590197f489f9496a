namespace Norvedex.Pms.Client
{
    partial class FilterOperandPanel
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textField = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlField = new Norvedex.Common.UI.Win.XComboBox();
            this.panName = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.tableName = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.txtFirstName = new Norvedex.Common.UI.Win.XTextBox();
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.txtLastName = new Norvedex.Common.UI.Win.XTextBox();
            this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
            this.panDate = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.datePicker = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.panDateRange = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.dateRange2 = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.dateRange1 = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.lblDateRange = new Norvedex.Common.UI.Win.XLabel();
            this.panPickList = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.txtPickList = new Norvedex.Common.UI.Win.XTextBox();
            this.xPanel1 = new Norvedex.Common.UI.Win.XPanel();
            this.btnPickList = new Norvedex.Common.UI.Win.XButton();
            this.panRange = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.txtRange2 = new Norvedex.Common.UI.Win.XTextBox();
            this.lblRange = new Norvedex.Common.UI.Win.XLabel();
            this.txtRange1 = new Norvedex.Common.UI.Win.XTextBox();
            this.panShortDateRange = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.shortDateRange2 = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.shortDateRange1 = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.lblShortDateRange = new Norvedex.Common.UI.Win.XLabel();
            this.panShortDate = new Norvedex.Pms.Client.FilterOperandPanel.SqueezePanel();
            this.shortDatePicker = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.panName.SuspendLayout();
            this.tableName.SuspendLayout();
            this.panDate.SuspendLayout();
            this.panDateRange.SuspendLayout();
            this.panPickList.SuspendLayout();
            this.panRange.SuspendLayout();
            this.panShortDateRange.SuspendLayout();
            this.panShortDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // textField
            // 
            this.textField.Dock = System.Windows.Forms.DockStyle.Top;
            this.textField.Location = new System.Drawing.Point(0, 21);
            this.textField.Margin = new System.Windows.Forms.Padding(0);
            this.textField.Name = "textField";
            this.textField.Size = new System.Drawing.Size(647, 20);
            this.textField.TabIndex = 2;
            this.textField.Visible = false;
            this.textField.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FilterOperandPanel_KeyUp);
            // 
            // ddlField
            // 
            this.ddlField.Dock = System.Windows.Forms.DockStyle.Top;
            this.ddlField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlField.FormattingEnabled = true;
            this.ddlField.Location = new System.Drawing.Point(0, 0);
            this.ddlField.Name = "ddlField";
            this.ddlField.Size = new System.Drawing.Size(647, 21);
            this.ddlField.TabIndex = 2;
            // 
            // panName
            // 
            this.panName.Controls.Add(this.tableName);
            this.panName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panName.Location = new System.Drawing.Point(0, 123);
            this.panName.MaximumSize = new System.Drawing.Size(0, 20);
            this.panName.MinimumSize = new System.Drawing.Size(0, 20);
            this.panName.Name = "panName";
            this.panName.Size = new System.Drawing.Size(647, 20);
            this.panName.TabIndex = 14;
            // 
            // tableName
            // 
            this.tableName.BackColor = System.Drawing.SystemColors.Control;
            this.tableName.ColumnCount = 4;
            this.tableName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableName.Controls.Add(this.txtFirstName, 1, 0);
            this.tableName.Controls.Add(this.xLabel1, 0, 0);
            this.tableName.Controls.Add(this.txtLastName, 3, 0);
            this.tableName.Controls.Add(this.xLabel2, 2, 0);
            this.tableName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableName.Location = new System.Drawing.Point(0, 0);
            this.tableName.Name = "tableName";
            this.tableName.RowCount = 1;
            this.tableName.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableName.Size = new System.Drawing.Size(647, 20);
            this.tableName.TabIndex = 0;
            // 
            // txtFirstName
            // 
            this.txtFirstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtFirstName.Location = new System.Drawing.Point(36, 0);
            this.txtFirstName.Margin = new System.Windows.Forms.Padding(0);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new System.Drawing.Size(277, 20);
            this.txtFirstName.TabIndex = 2;
            this.txtFirstName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FilterOperandPanel_KeyUp);
            // 
            // xLabel1
            // 
            this.xLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(0, 0);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(26, 20);
            this.xLabel1.TabIndex = 8;
            this.xLabel1.Text = "First";
            this.xLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // txtLastName
            // 
            this.txtLastName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLastName.Location = new System.Drawing.Point(370, 0);
            this.txtLastName.Margin = new System.Windows.Forms.Padding(0);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new System.Drawing.Size(277, 20);
            this.txtLastName.TabIndex = 3;
            this.txtLastName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FilterOperandPanel_KeyUp);
            // 
            // xLabel2
            // 
            this.xLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.xLabel2.AutoSize = true;
            this.xLabel2.Location = new System.Drawing.Point(333, 0);
            this.xLabel2.Margin = new System.Windows.Forms.Padding(20, 0, 10, 0);
            this.xLabel2.Name = "xLabel2";
            this.xLabel2.Size = new System.Drawing.Size(27, 20);
            this.xLabel2.TabIndex = 9;
            this.xLabel2.Text = "Last";
            this.xLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.xLabel2.UseMnemonic = false;
            this.xLabel2.UseTransparentPainting = false;
            // 
            // panDate
            // 
            this.panDate.Controls.Add(this.datePicker);
            this.panDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panDate.Location = new System.Drawing.Point(0, 102);
            this.panDate.MaximumSize = new System.Drawing.Size(0, 21);
            this.panDate.MinimumSize = new System.Drawing.Size(0, 21);
            this.panDate.Name = "panDate";
            this.panDate.Size = new System.Drawing.Size(647, 21);
            this.panDate.TabIndex = 13;
            // 
            // datePicker
            // 
            this.datePicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.datePicker.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.datePicker.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.datePicker.CalendarMonthBackground = System.Drawing.Color.White;
            this.datePicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.datePicker.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.datePicker.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.datePicker.CustomFormat = "MM/dd/yyyy";
            this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.datePicker.Location = new System.Drawing.Point(0, 0);
            this.datePicker.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.datePicker.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.datePicker.Name = "datePicker";
            this.datePicker.RangeSelect = false;
            this.datePicker.Size = new System.Drawing.Size(104, 21);
            this.datePicker.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.datePicker.TabIndex = 2;
            this.datePicker.Text = "10/30/2007";
            this.datePicker.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // panDateRange
            // 
            this.panDateRange.Controls.Add(this.dateRange2);
            this.panDateRange.Controls.Add(this.dateRange1);
            this.panDateRange.Controls.Add(this.lblDateRange);
            this.panDateRange.Dock = System.Windows.Forms.DockStyle.Top;
            this.panDateRange.Location = new System.Drawing.Point(0, 81);
            this.panDateRange.MaximumSize = new System.Drawing.Size(0, 21);
            this.panDateRange.MinimumSize = new System.Drawing.Size(0, 21);
            this.panDateRange.Name = "panDateRange";
            this.panDateRange.Size = new System.Drawing.Size(647, 21);
            this.panDateRange.TabIndex = 13;
            this.panDateRange.Resize += new System.EventHandler(this.panDateRange_Resize);
            // 
            // dateRange2
            // 
            this.dateRange2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.dateRange2.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dateRange2.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateRange2.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateRange2.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateRange2.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateRange2.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateRange2.CustomFormat = "MM/dd/yyyy";
            this.dateRange2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateRange2.Location = new System.Drawing.Point(161, 0);
            this.dateRange2.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateRange2.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateRange2.Name = "dateRange2";
            this.dateRange2.RangeSelect = false;
            this.dateRange2.Size = new System.Drawing.Size(104, 21);
            this.dateRange2.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateRange2.TabIndex = 3;
            this.dateRange2.Text = "10/30/2007";
            this.dateRange2.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // dateRange1
            // 
            this.dateRange1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.dateRange1.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dateRange1.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateRange1.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateRange1.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateRange1.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateRange1.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateRange1.CustomFormat = "MM/dd/yyyy";
            this.dateRange1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateRange1.Location = new System.Drawing.Point(23, 0);
            this.dateRange1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateRange1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateRange1.Name = "dateRange1";
            this.dateRange1.RangeSelect = false;
            this.dateRange1.Size = new System.Drawing.Size(104, 21);
            this.dateRange1.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateRange1.TabIndex = 2;
            this.dateRange1.Text = "10/30/2007";
            this.dateRange1.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // lblDateRange
            // 
            this.lblDateRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblDateRange.AutoSize = true;
            this.lblDateRange.Location = new System.Drawing.Point(130, 3);
            this.lblDateRange.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDateRange.Name = "lblDateRange";
            this.lblDateRange.Size = new System.Drawing.Size(25, 13);
            this.lblDateRange.TabIndex = 7;
            this.lblDateRange.Text = "and";
            this.lblDateRange.UseMnemonic = false;
            this.lblDateRange.UseTransparentPainting = false;
            // 
            // panPickList
            // 
            this.panPickList.Controls.Add(this.txtPickList);
            this.panPickList.Controls.Add(this.xPanel1);
            this.panPickList.Controls.Add(this.btnPickList);
            this.panPickList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panPickList.Location = new System.Drawing.Point(0, 61);
            this.panPickList.MaximumSize = new System.Drawing.Size(0, 20);
            this.panPickList.MinimumSize = new System.Drawing.Size(0, 20);
            this.panPickList.Name = "panPickList";
            this.panPickList.Size = new System.Drawing.Size(647, 20);
            this.panPickList.TabIndex = 13;
            // 
            // txtPickList
            // 
            this.txtPickList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPickList.Location = new System.Drawing.Point(0, 0);
            this.txtPickList.Name = "txtPickList";
            this.txtPickList.ReadOnly = true;
            this.txtPickList.Size = new System.Drawing.Size(584, 20);
            this.txtPickList.TabIndex = 1;
            this.txtPickList.TabStop = false;
            // 
            // xPanel1
            // 
            this.xPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.xPanel1.Location = new System.Drawing.Point(584, 0);
            this.xPanel1.Name = "xPanel1";
            this.xPanel1.Size = new System.Drawing.Size(10, 20);
            this.xPanel1.TabIndex = 2;
            // 
            // btnPickList
            // 
            this.btnPickList.AutoSize = true;
            this.btnPickList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPickList.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnPickList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPickList.Location = new System.Drawing.Point(594, 0);
            this.btnPickList.MaximumSize = new System.Drawing.Size(0, 20);
            this.btnPickList.Name = "btnPickList";
            this.btnPickList.Size = new System.Drawing.Size(53, 20);
            this.btnPickList.TabIndex = 2;
            this.btnPickList.Text = "Select";
            this.btnPickList.UseVisualStyleBackColor = true;
            this.btnPickList.Click += new System.EventHandler(this.btnPickList_Click);
            // 
            // panRange
            // 
            this.panRange.Controls.Add(this.txtRange2);
            this.panRange.Controls.Add(this.lblRange);
            this.panRange.Controls.Add(this.txtRange1);
            this.panRange.Dock = System.Windows.Forms.DockStyle.Top;
            this.panRange.Location = new System.Drawing.Point(0, 41);
            this.panRange.MaximumSize = new System.Drawing.Size(0, 20);
            this.panRange.MinimumSize = new System.Drawing.Size(0, 20);
            this.panRange.Name = "panRange";
            this.panRange.Size = new System.Drawing.Size(647, 20);
            this.panRange.TabIndex = 12;
            // 
            // txtRange2
            // 
            this.txtRange2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.txtRange2.Location = new System.Drawing.Point(331, 0);
            this.txtRange2.Margin = new System.Windows.Forms.Padding(0);
            this.txtRange2.Name = "txtRange2";
            this.txtRange2.Size = new System.Drawing.Size(208, 20);
            this.txtRange2.TabIndex = 3;
            this.txtRange2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FilterOperandPanel_KeyUp);
            // 
            // lblRange
            // 
            this.lblRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblRange.AutoSize = true;
            this.lblRange.Location = new System.Drawing.Point(264, 3);
            this.lblRange.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(25, 13);
            this.lblRange.TabIndex = 7;
            this.lblRange.Text = "and";
            this.lblRange.UseMnemonic = false;
            this.lblRange.UseTransparentPainting = false;
            // 
            // txtRange1
            // 
            this.txtRange1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.txtRange1.Location = new System.Drawing.Point(23, 0);
            this.txtRange1.Margin = new System.Windows.Forms.Padding(0);
            this.txtRange1.Name = "txtRange1";
            this.txtRange1.Size = new System.Drawing.Size(208, 20);
            this.txtRange1.TabIndex = 2;
            // 
            // panShortDateRange
            // 
            this.panShortDateRange.Controls.Add(this.shortDateRange2);
            this.panShortDateRange.Controls.Add(this.shortDateRange1);
            this.panShortDateRange.Controls.Add(this.lblShortDateRange);
            this.panShortDateRange.Dock = System.Windows.Forms.DockStyle.Top;
            this.panShortDateRange.Location = new System.Drawing.Point(0, 143);
            this.panShortDateRange.MaximumSize = new System.Drawing.Size(0, 21);
            this.panShortDateRange.MinimumSize = new System.Drawing.Size(0, 21);
            this.panShortDateRange.Name = "panShortDateRange";
            this.panShortDateRange.Size = new System.Drawing.Size(647, 21);
            this.panShortDateRange.TabIndex = 15;
            this.panShortDateRange.Resize += new System.EventHandler(this.panShortDateRange_Resize);
            // 
            // shortDateRange2
            // 
            this.shortDateRange2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.shortDateRange2.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.shortDateRange2.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.shortDateRange2.CalendarMonthBackground = System.Drawing.Color.White;
            this.shortDateRange2.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.shortDateRange2.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.shortDateRange2.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.shortDateRange2.CustomFormat = "MM/dd";
            this.shortDateRange2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.shortDateRange2.Location = new System.Drawing.Point(161, 0);
            this.shortDateRange2.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.shortDateRange2.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.shortDateRange2.Name = "shortDateRange2";
            this.shortDateRange2.RangeSelect = false;
            this.shortDateRange2.Size = new System.Drawing.Size(104, 21);
            this.shortDateRange2.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.shortDateRange2.TabIndex = 3;
            this.shortDateRange2.Text = "10/30";
            this.shortDateRange2.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // shortDateRange1
            // 
            this.shortDateRange1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.shortDateRange1.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.shortDateRange1.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.shortDateRange1.CalendarMonthBackground = System.Drawing.Color.White;
            this.shortDateRange1.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.shortDateRange1.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.shortDateRange1.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.shortDateRange1.CustomFormat = "MM/dd";
            this.shortDateRange1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.shortDateRange1.Location = new System.Drawing.Point(23, 0);
            this.shortDateRange1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.shortDateRange1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.shortDateRange1.Name = "shortDateRange1";
            this.shortDateRange1.RangeSelect = false;
            this.shortDateRange1.Size = new System.Drawing.Size(104, 21);
            this.shortDateRange1.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.shortDateRange1.TabIndex = 2;
            this.shortDateRange1.Text = "10/30";
            this.shortDateRange1.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // lblShortDateRange
            // 
            this.lblShortDateRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblShortDateRange.AutoSize = true;
            this.lblShortDateRange.Location = new System.Drawing.Point(130, 3);
            this.lblShortDateRange.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblShortDateRange.Name = "lblShortDateRange";
            this.lblShortDateRange.Size = new System.Drawing.Size(25, 13);
            this.lblShortDateRange.TabIndex = 7;
            this.lblShortDateRange.Text = "and";
            this.lblShortDateRange.UseMnemonic = false;
            this.lblShortDateRange.UseTransparentPainting = false;
            // 
            // panShortDate
            // 
            this.panShortDate.Controls.Add(this.shortDatePicker);
            this.panShortDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panShortDate.Location = new System.Drawing.Point(0, 164);
            this.panShortDate.MaximumSize = new System.Drawing.Size(0, 21);
            this.panShortDate.MinimumSize = new System.Drawing.Size(0, 21);
            this.panShortDate.Name = "panShortDate";
            this.panShortDate.Size = new System.Drawing.Size(647, 21);
            this.panShortDate.TabIndex = 16;
            // 
            // shortDatePicker
            // 
            this.shortDatePicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.shortDatePicker.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.shortDatePicker.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.shortDatePicker.CalendarMonthBackground = System.Drawing.Color.White;
            this.shortDatePicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.shortDatePicker.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.shortDatePicker.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.shortDatePicker.CustomFormat = "MM/dd";
            this.shortDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.shortDatePicker.Location = new System.Drawing.Point(0, 0);
            this.shortDatePicker.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.shortDatePicker.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.shortDatePicker.Name = "shortDatePicker";
            this.shortDatePicker.RangeSelect = false;
            this.shortDatePicker.Size = new System.Drawing.Size(104, 21);
            this.shortDatePicker.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.shortDatePicker.TabIndex = 2;
            this.shortDatePicker.Text = "10/30";
            this.shortDatePicker.Value = new System.DateTime(2007, 10, 30, 0, 0, 0, 0);
            // 
            // FilterOperandPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panShortDate);
            this.Controls.Add(this.panShortDateRange);
            this.Controls.Add(this.panName);
            this.Controls.Add(this.panDate);
            this.Controls.Add(this.panDateRange);
            this.Controls.Add(this.panPickList);
            this.Controls.Add(this.panRange);
            this.Controls.Add(this.textField);
            this.Controls.Add(this.ddlField);
            this.Name = "FilterOperandPanel";
            this.Size = new System.Drawing.Size(647, 222);
            this.panName.ResumeLayout(false);
            this.tableName.ResumeLayout(false);
            this.tableName.PerformLayout();
            this.panDate.ResumeLayout(false);
            this.panDateRange.ResumeLayout(false);
            this.panDateRange.PerformLayout();
            this.panPickList.ResumeLayout(false);
            this.panPickList.PerformLayout();
            this.panRange.ResumeLayout(false);
            this.panRange.PerformLayout();
            this.panShortDateRange.ResumeLayout(false);
            this.panShortDateRange.PerformLayout();
            this.panShortDate.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Norvedex.Common.UI.Win.XTextBox txtRange1;
        private Norvedex.Common.UI.Win.XTextBox txtRange2;
        private Norvedex.Common.UI.Win.XTextBox textField;
        private Norvedex.Common.UI.Win.XLabel lblRange;
        private Norvedex.Common.UI.Win.XComboBox ddlField;

        private SqueezePanel panRange;
        private SqueezePanel panPickList;
        private Norvedex.Common.UI.Win.XButton btnPickList;
        private Norvedex.Common.UI.Win.XTextBox txtPickList;
        private Norvedex.Common.UI.Win.XPanel xPanel1;
        private SqueezePanel panDateRange;
        private Norvedex.Common.UI.Win.XLabel lblDateRange;
        private Norvedex.Common.UI.Win.XDateTimePicker dateRange1;
        private Norvedex.Common.UI.Win.XDateTimePicker dateRange2;
        private SqueezePanel panDate;
        private Norvedex.Common.UI.Win.XDateTimePicker datePicker;
        private SqueezePanel panName;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tableName;
        private Norvedex.Common.UI.Win.XTextBox txtFirstName;
        private Norvedex.Common.UI.Win.XLabel xLabel1;
        private Norvedex.Common.UI.Win.XTextBox txtLastName;
        private Norvedex.Common.UI.Win.XLabel xLabel2;
        private SqueezePanel panShortDateRange;
        private Norvedex.Common.UI.Win.XDateTimePicker shortDateRange2;
        private Norvedex.Common.UI.Win.XDateTimePicker shortDateRange1;
        private Norvedex.Common.UI.Win.XLabel lblShortDateRange;
        private SqueezePanel panShortDate;
        private Norvedex.Common.UI.Win.XDateTimePicker shortDatePicker;

        private class SqueezePanel : Norvedex.Common.UI.Win.XPanel
        {
            private int MyPreferredHeight()
            {
                int result = 0;
                foreach (System.Windows.Forms.Control child in Controls)
                {
                    result = System.Math.Max(result, child.PreferredSize.Height);
                }
                return result;
            }

            public override System.Drawing.Size MinimumSize
            {
                get
                {
                    return new System.Drawing.Size(base.MinimumSize.Width, MyPreferredHeight());
                }
                set
                {
                    System.Drawing.Size adjusted = new System.Drawing.Size(value.Width, MyPreferredHeight());
                    base.MinimumSize = adjusted;
                }
            }

            public override System.Drawing.Size MaximumSize
            {
                get
                {
                    return new System.Drawing.Size(base.MaximumSize.Width, MyPreferredHeight());
                }
                set
                {
                    System.Drawing.Size adjusted = new System.Drawing.Size(value.Width, MyPreferredHeight());
                    base.MaximumSize = adjusted;
                }
            }
        }
    }
}
