namespace Norvedex.Pms.Client
{
    partial class EditRatesPopup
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpBlackout = new Norvedex.Common.UI.Win.XGroupBox();
            this.flowBlackout = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
            this.rbBlackoutNoChange = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbBlackout = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbBlackoutOpen = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpAvailability = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblAvailability = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbAvailabilityNoChange = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbAvailabilityAll = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbAvailabilityFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.updnAvailailityFixed = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.grpUpdateRate = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblUpdateRate = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbRateNoChange = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbRateRevert = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbRateSet = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbRateAdjustPerc = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbRateAdjustFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.lblDollar = new Norvedex.Common.UI.Win.XLabel();
            this.updnRateAmount = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.updnRateAdjustPerc = new Norvedex.Common.UI.Win.XDomainUpDown();
            this.txtRateAdjustPerc = new Norvedex.Common.UI.Win.XTextBox();
            this.updnRateAdjustFixed = new Norvedex.Common.UI.Win.XDomainUpDown();
            this.txtRateAdjustFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.grpMinStay = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblMinStay = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbMinStayNoChange = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbMinStayRevert = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbMinStayAdjust = new Norvedex.Common.UI.Win.XRadioButton();
            this.updnMinStayAdjust = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.grpNarrowSel = new Norvedex.Common.UI.Win.XGroupBox();
            this.lblFrom = new Norvedex.Common.UI.Win.XLabel();
            this.dateFrom = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.lblTo = new Norvedex.Common.UI.Win.XLabel();
            this.dateTo = new Norvedex.Common.UI.Win.XDateTimePicker();
            this.flowDays = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
            this.cbMonday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbTuesday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbWednesday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbThursday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbFriday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbSaturday = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbSunday = new Norvedex.Common.UI.Win.XCheckBox();
            this.lblCurrentSelection = new Norvedex.Common.UI.Win.XLabel();
            this.gridSelection = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.colSelRoomName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSelDateRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpBlackout.SuspendLayout();
            this.flowBlackout.SuspendLayout();
            this.grpAvailability.SuspendLayout();
            this.tblAvailability.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnAvailailityFixed)).BeginInit();
            this.grpUpdateRate.SuspendLayout();
            this.tblUpdateRate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnRateAmount)).BeginInit();
            this.grpMinStay.SuspendLayout();
            this.tblMinStay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnMinStayAdjust)).BeginInit();
            this.grpNarrowSel.SuspendLayout();
            this.flowDays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(389, 490);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(308, 490);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grpBlackout
            // 
            this.grpBlackout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpBlackout.AutoSize = true;
            this.grpBlackout.AutosizeWidth = false;
            this.grpBlackout.Controls.Add(this.flowBlackout);
            this.grpBlackout.Location = new System.Drawing.Point(13, 388);
            this.grpBlackout.Name = "grpBlackout";
            this.grpBlackout.Size = new System.Drawing.Size(235, 97);
            this.grpBlackout.TabIndex = 4;
            this.grpBlackout.TabStop = false;
            this.grpBlackout.Text = "Update Blackout";
            // 
            // flowBlackout
            // 
            this.flowBlackout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flowBlackout.AutoSize = true;
            this.flowBlackout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowBlackout.Controls.Add(this.rbBlackoutNoChange);
            this.flowBlackout.Controls.Add(this.rbBlackout);
            this.flowBlackout.Controls.Add(this.rbBlackoutOpen);
            this.flowBlackout.Location = new System.Drawing.Point(6, 19);
            this.flowBlackout.Name = "flowBlackout";
            this.flowBlackout.Size = new System.Drawing.Size(173, 69);
            this.flowBlackout.TabIndex = 17;
            // 
            // rbBlackoutNoChange
            // 
            this.rbBlackoutNoChange.AutoSize = true;
            this.rbBlackoutNoChange.Checked = true;
            this.flowBlackout.SetFlowBreak(this.rbBlackoutNoChange, true);
            this.rbBlackoutNoChange.Location = new System.Drawing.Point(3, 3);
            this.rbBlackoutNoChange.Name = "rbBlackoutNoChange";
            this.rbBlackoutNoChange.Size = new System.Drawing.Size(78, 17);
            this.rbBlackoutNoChange.TabIndex = 3;
            this.rbBlackoutNoChange.TabStop = true;
            this.rbBlackoutNoChange.Text = "No change";
            // 
            // rbBlackout
            // 
            this.rbBlackout.AutoSize = true;
            this.flowBlackout.SetFlowBreak(this.rbBlackout, true);
            this.rbBlackout.Location = new System.Drawing.Point(3, 26);
            this.rbBlackout.Name = "rbBlackout";
            this.rbBlackout.Size = new System.Drawing.Size(67, 17);
            this.rbBlackout.TabIndex = 4;
            this.rbBlackout.Text = "Blackout";
            this.rbBlackout.UseVisualStyleBackColor = true;
            this.rbBlackout.CheckedChanged += new System.EventHandler(this.rbBlackout_CheckedChanged);
            // 
            // rbBlackoutOpen
            // 
            this.rbBlackoutOpen.AutoSize = true;
            this.flowBlackout.SetFlowBreak(this.rbBlackoutOpen, true);
            this.rbBlackoutOpen.Location = new System.Drawing.Point(3, 49);
            this.rbBlackoutOpen.Name = "rbBlackoutOpen";
            this.rbBlackoutOpen.Size = new System.Drawing.Size(167, 17);
            this.rbBlackoutOpen.TabIndex = 5;
            this.rbBlackoutOpen.Text = "Open Days (remove Blackout)";
            // 
            // grpAvailability
            // 
            this.grpAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAvailability.AutoSize = true;
            this.grpAvailability.AutosizeWidth = false;
            this.grpAvailability.Controls.Add(this.tblAvailability);
            this.grpAvailability.Location = new System.Drawing.Point(254, 388);
            this.grpAvailability.Name = "grpAvailability";
            this.grpAvailability.Size = new System.Drawing.Size(210, 97);
            this.grpAvailability.TabIndex = 16;
            this.grpAvailability.TabStop = false;
            this.grpAvailability.Text = "Update Availability";
            // 
            // tblAvailability
            // 
            this.tblAvailability.AutoSize = true;
            this.tblAvailability.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblAvailability.ColumnCount = 2;
            this.tblAvailability.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAvailability.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAvailability.Controls.Add(this.rbAvailabilityNoChange, 0, 0);
            this.tblAvailability.Controls.Add(this.rbAvailabilityAll, 0, 1);
            this.tblAvailability.Controls.Add(this.rbAvailabilityFixed, 0, 2);
            this.tblAvailability.Controls.Add(this.updnAvailailityFixed, 1, 2);
            this.tblAvailability.Location = new System.Drawing.Point(6, 19);
            this.tblAvailability.Name = "tblAvailability";
            this.tblAvailability.RowCount = 3;
            this.tblAvailability.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAvailability.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAvailability.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAvailability.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblAvailability.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblAvailability.Size = new System.Drawing.Size(195, 72);
            this.tblAvailability.TabIndex = 15;
            // 
            // rbAvailabilityNoChange
            // 
            this.rbAvailabilityNoChange.AutoSize = true;
            this.rbAvailabilityNoChange.Checked = true;
            this.rbAvailabilityNoChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbAvailabilityNoChange.Location = new System.Drawing.Point(3, 3);
            this.rbAvailabilityNoChange.Name = "rbAvailabilityNoChange";
            this.rbAvailabilityNoChange.Size = new System.Drawing.Size(118, 17);
            this.rbAvailabilityNoChange.TabIndex = 3;
            this.rbAvailabilityNoChange.TabStop = true;
            this.rbAvailabilityNoChange.Text = "No Change";
            this.rbAvailabilityNoChange.UseVisualStyleBackColor = true;
            this.rbAvailabilityNoChange.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbAvailabilityAll
            // 
            this.rbAvailabilityAll.AutoSize = true;
            this.rbAvailabilityAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbAvailabilityAll.Location = new System.Drawing.Point(3, 26);
            this.rbAvailabilityAll.Name = "rbAvailabilityAll";
            this.rbAvailabilityAll.Size = new System.Drawing.Size(118, 17);
            this.rbAvailabilityAll.TabIndex = 4;
            this.rbAvailabilityAll.Text = "All Rooms Available";
            this.rbAvailabilityAll.UseVisualStyleBackColor = true;
            this.rbAvailabilityAll.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbAvailabilityFixed
            // 
            this.rbAvailabilityFixed.AutoSize = true;
            this.rbAvailabilityFixed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbAvailabilityFixed.Location = new System.Drawing.Point(3, 49);
            this.rbAvailabilityFixed.Name = "rbAvailabilityFixed";
            this.rbAvailabilityFixed.Size = new System.Drawing.Size(118, 20);
            this.rbAvailabilityFixed.TabIndex = 5;
            this.rbAvailabilityFixed.Text = "# Rooms Available:";
            this.rbAvailabilityFixed.UseVisualStyleBackColor = true;
            this.rbAvailabilityFixed.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // updnAvailailityFixed
            // 
            this.updnAvailailityFixed.Location = new System.Drawing.Point(127, 49);
            this.updnAvailailityFixed.Name = "updnAvailailityFixed";
            this.updnAvailailityFixed.Size = new System.Drawing.Size(65, 20);
            this.updnAvailailityFixed.TabIndex = 6;
            // 
            // grpUpdateRate
            // 
            this.grpUpdateRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpUpdateRate.AutoSize = true;
            this.grpUpdateRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpUpdateRate.AutosizeWidth = true;
            this.grpUpdateRate.Controls.Add(this.tblUpdateRate);
            this.grpUpdateRate.Location = new System.Drawing.Point(13, 233);
            this.grpUpdateRate.Name = "grpUpdateRate";
            this.grpUpdateRate.Size = new System.Drawing.Size(235, 149);
            this.grpUpdateRate.TabIndex = 2;
            this.grpUpdateRate.TabStop = false;
            this.grpUpdateRate.Text = "Update Rate";
            // 
            // tblUpdateRate
            // 
            this.tblUpdateRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblUpdateRate.ColumnCount = 4;
            this.tblUpdateRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblUpdateRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblUpdateRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblUpdateRate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblUpdateRate.Controls.Add(this.rbRateNoChange, 0, 0);
            this.tblUpdateRate.Controls.Add(this.rbRateRevert, 0, 1);
            this.tblUpdateRate.Controls.Add(this.rbRateSet, 0, 2);
            this.tblUpdateRate.Controls.Add(this.rbRateAdjustPerc, 0, 3);
            this.tblUpdateRate.Controls.Add(this.rbRateAdjustFixed, 0, 4);
            this.tblUpdateRate.Controls.Add(this.lblDollar, 1, 2);
            this.tblUpdateRate.Controls.Add(this.updnRateAmount, 2, 2);
            this.tblUpdateRate.Controls.Add(this.updnRateAdjustPerc, 1, 3);
            this.tblUpdateRate.Controls.Add(this.txtRateAdjustPerc, 2, 3);
            this.tblUpdateRate.Controls.Add(this.updnRateAdjustFixed, 1, 4);
            this.tblUpdateRate.Controls.Add(this.txtRateAdjustFixed, 3, 4);
            this.tblUpdateRate.Location = new System.Drawing.Point(6, 19);
            this.tblUpdateRate.Name = "tblUpdateRate";
            this.tblUpdateRate.RowCount = 5;
            this.tblUpdateRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblUpdateRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblUpdateRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblUpdateRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblUpdateRate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblUpdateRate.Size = new System.Drawing.Size(223, 124);
            this.tblUpdateRate.TabIndex = 14;
            // 
            // rbRateNoChange
            // 
            this.rbRateNoChange.AutoSize = true;
            this.rbRateNoChange.Checked = true;
            this.rbRateNoChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRateNoChange.Location = new System.Drawing.Point(3, 3);
            this.rbRateNoChange.Name = "rbRateNoChange";
            this.rbRateNoChange.Size = new System.Drawing.Size(95, 17);
            this.rbRateNoChange.TabIndex = 3;
            this.rbRateNoChange.TabStop = true;
            this.rbRateNoChange.Text = "No change";
            this.rbRateNoChange.UseVisualStyleBackColor = true;
            this.rbRateNoChange.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbRateRevert
            // 
            this.rbRateRevert.AutoSize = true;
            this.rbRateRevert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRateRevert.Location = new System.Drawing.Point(3, 26);
            this.rbRateRevert.Name = "rbRateRevert";
            this.rbRateRevert.Size = new System.Drawing.Size(95, 17);
            this.rbRateRevert.TabIndex = 4;
            this.rbRateRevert.Text = "Revert to base";
            this.rbRateRevert.UseVisualStyleBackColor = true;
            this.rbRateRevert.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbRateSet
            // 
            this.rbRateSet.AutoSize = true;
            this.rbRateSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRateSet.Location = new System.Drawing.Point(3, 49);
            this.rbRateSet.Name = "rbRateSet";
            this.rbRateSet.Size = new System.Drawing.Size(95, 20);
            this.rbRateSet.TabIndex = 5;
            this.rbRateSet.Text = "Set to:";
            this.rbRateSet.UseVisualStyleBackColor = true;
            this.rbRateSet.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbRateAdjustPerc
            // 
            this.rbRateAdjustPerc.AutoSize = true;
            this.rbRateAdjustPerc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRateAdjustPerc.Location = new System.Drawing.Point(3, 75);
            this.rbRateAdjustPerc.Name = "rbRateAdjustPerc";
            this.rbRateAdjustPerc.Size = new System.Drawing.Size(95, 20);
            this.rbRateAdjustPerc.TabIndex = 6;
            this.rbRateAdjustPerc.Text = "Adjust by %:";
            this.rbRateAdjustPerc.UseVisualStyleBackColor = true;
            this.rbRateAdjustPerc.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbRateAdjustFixed
            // 
            this.rbRateAdjustFixed.AutoSize = true;
            this.rbRateAdjustFixed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRateAdjustFixed.Location = new System.Drawing.Point(3, 101);
            this.rbRateAdjustFixed.Name = "rbRateAdjustFixed";
            this.rbRateAdjustFixed.Size = new System.Drawing.Size(95, 20);
            this.rbRateAdjustFixed.TabIndex = 7;
            this.rbRateAdjustFixed.Text = "Adjust by $:";
            this.rbRateAdjustFixed.UseVisualStyleBackColor = true;
            this.rbRateAdjustFixed.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // lblDollar
            // 
            this.lblDollar.AutoSize = true;
            this.lblDollar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDollar.Location = new System.Drawing.Point(101, 46);
            this.lblDollar.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDollar.Name = "lblDollar";
            this.lblDollar.Size = new System.Drawing.Size(13, 26);
            this.lblDollar.TabIndex = 16;
            this.lblDollar.Text = "$";
            this.lblDollar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblDollar.UseMnemonic = false;
            this.lblDollar.UseTransparentPainting = false;
            // 
            // updnRateAmount
            // 
            this.tblUpdateRate.SetColumnSpan(this.updnRateAmount, 2);
            this.updnRateAmount.DecimalPlaces = 2;
            this.updnRateAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updnRateAmount.Location = new System.Drawing.Point(120, 49);
            this.updnRateAmount.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.updnRateAmount.Name = "updnRateAmount";
            this.updnRateAmount.Size = new System.Drawing.Size(100, 20);
            this.updnRateAmount.TabIndex = 17;
            this.updnRateAmount.ThousandsSeparator = true;
            // 
            // updnRateAdjustPerc
            // 
            this.updnRateAdjustPerc.BackColor = System.Drawing.SystemColors.Window;
            this.tblUpdateRate.SetColumnSpan(this.updnRateAdjustPerc, 2);
            this.updnRateAdjustPerc.Items.Add("+");
            this.updnRateAdjustPerc.Items.Add("-");
            this.updnRateAdjustPerc.Location = new System.Drawing.Point(104, 75);
            this.updnRateAdjustPerc.Name = "updnRateAdjustPerc";
            this.updnRateAdjustPerc.ReadOnly = true;
            this.updnRateAdjustPerc.Size = new System.Drawing.Size(30, 20);
            this.updnRateAdjustPerc.TabIndex = 8;
            // 
            // txtRateAdjustPerc
            // 
            this.txtRateAdjustPerc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtRateAdjustPerc.Location = new System.Drawing.Point(140, 75);
            this.txtRateAdjustPerc.Name = "txtRateAdjustPerc";
            this.txtRateAdjustPerc.Size = new System.Drawing.Size(80, 20);
            this.txtRateAdjustPerc.TabIndex = 9;
            this.ruleValidationProvider.SetValidateRules(this.txtRateAdjustPerc, true);
            this.txtRateAdjustPerc.Validating += new System.ComponentModel.CancelEventHandler(this.txtRateAdjustPerc_Validating);
            // 
            // updnRateAdjustFixed
            // 
            this.updnRateAdjustFixed.BackColor = System.Drawing.SystemColors.Window;
            this.tblUpdateRate.SetColumnSpan(this.updnRateAdjustFixed, 2);
            this.updnRateAdjustFixed.Items.Add("+");
            this.updnRateAdjustFixed.Items.Add("-");
            this.updnRateAdjustFixed.Location = new System.Drawing.Point(104, 101);
            this.updnRateAdjustFixed.Name = "updnRateAdjustFixed";
            this.updnRateAdjustFixed.ReadOnly = true;
            this.updnRateAdjustFixed.Size = new System.Drawing.Size(30, 20);
            this.updnRateAdjustFixed.TabIndex = 11;
            // 
            // txtRateAdjustFixed
            // 
            this.txtRateAdjustFixed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtRateAdjustFixed.Location = new System.Drawing.Point(140, 101);
            this.txtRateAdjustFixed.Name = "txtRateAdjustFixed";
            this.txtRateAdjustFixed.Size = new System.Drawing.Size(80, 20);
            this.txtRateAdjustFixed.TabIndex = 12;
            this.ruleValidationProvider.SetValidateRules(this.txtRateAdjustFixed, true);
            this.txtRateAdjustFixed.Validating += new System.ComponentModel.CancelEventHandler(this.txtRateAdjustFixed_Validating);
            // 
            // grpMinStay
            // 
            this.grpMinStay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMinStay.AutosizeWidth = true;
            this.grpMinStay.Controls.Add(this.tblMinStay);
            this.grpMinStay.Location = new System.Drawing.Point(254, 233);
            this.grpMinStay.Name = "grpMinStay";
            this.grpMinStay.Size = new System.Drawing.Size(210, 149);
            this.grpMinStay.TabIndex = 3;
            this.grpMinStay.TabStop = false;
            this.grpMinStay.Text = "Update Minimum Night Stay";
            // 
            // tblMinStay
            // 
            this.tblMinStay.AutoSize = true;
            this.tblMinStay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblMinStay.ColumnCount = 2;
            this.tblMinStay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMinStay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMinStay.Controls.Add(this.rbMinStayNoChange, 0, 0);
            this.tblMinStay.Controls.Add(this.rbMinStayRevert, 0, 1);
            this.tblMinStay.Controls.Add(this.rbMinStayAdjust, 0, 2);
            this.tblMinStay.Controls.Add(this.updnMinStayAdjust, 1, 2);
            this.tblMinStay.Location = new System.Drawing.Point(6, 19);
            this.tblMinStay.Name = "tblMinStay";
            this.tblMinStay.RowCount = 3;
            this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblMinStay.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblMinStay.Size = new System.Drawing.Size(172, 72);
            this.tblMinStay.TabIndex = 15;
            // 
            // rbMinStayNoChange
            // 
            this.rbMinStayNoChange.AutoSize = true;
            this.rbMinStayNoChange.Checked = true;
            this.rbMinStayNoChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbMinStayNoChange.Location = new System.Drawing.Point(3, 3);
            this.rbMinStayNoChange.Name = "rbMinStayNoChange";
            this.rbMinStayNoChange.Size = new System.Drawing.Size(95, 17);
            this.rbMinStayNoChange.TabIndex = 3;
            this.rbMinStayNoChange.TabStop = true;
            this.rbMinStayNoChange.Text = "No change";
            this.rbMinStayNoChange.UseVisualStyleBackColor = true;
            this.rbMinStayNoChange.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbMinStayRevert
            // 
            this.rbMinStayRevert.AutoSize = true;
            this.rbMinStayRevert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbMinStayRevert.Location = new System.Drawing.Point(3, 26);
            this.rbMinStayRevert.Name = "rbMinStayRevert";
            this.rbMinStayRevert.Size = new System.Drawing.Size(95, 17);
            this.rbMinStayRevert.TabIndex = 4;
            this.rbMinStayRevert.Text = "Revert to base";
            this.rbMinStayRevert.UseVisualStyleBackColor = true;
            this.rbMinStayRevert.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // rbMinStayAdjust
            // 
            this.rbMinStayAdjust.AutoSize = true;
            this.rbMinStayAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbMinStayAdjust.Location = new System.Drawing.Point(3, 49);
            this.rbMinStayAdjust.Name = "rbMinStayAdjust";
            this.rbMinStayAdjust.Size = new System.Drawing.Size(95, 20);
            this.rbMinStayAdjust.TabIndex = 5;
            this.rbMinStayAdjust.Text = "Set to:";
            this.rbMinStayAdjust.UseVisualStyleBackColor = true;
            this.rbMinStayAdjust.CheckedChanged += new System.EventHandler(this.RateRadio_CheckedChanged);
            // 
            // updnMinStayAdjust
            // 
            this.updnMinStayAdjust.Location = new System.Drawing.Point(104, 49);
            this.updnMinStayAdjust.Name = "updnMinStayAdjust";
            this.updnMinStayAdjust.Size = new System.Drawing.Size(65, 20);
            this.updnMinStayAdjust.TabIndex = 6;
            // 
            // grpNarrowSel
            // 
            this.grpNarrowSel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpNarrowSel.AutosizeWidth = true;
            this.grpNarrowSel.Controls.Add(this.lblFrom);
            this.grpNarrowSel.Controls.Add(this.dateFrom);
            this.grpNarrowSel.Controls.Add(this.lblTo);
            this.grpNarrowSel.Controls.Add(this.dateTo);
            this.grpNarrowSel.Controls.Add(this.flowDays);
            this.grpNarrowSel.Location = new System.Drawing.Point(307, 9);
            this.grpNarrowSel.Name = "grpNarrowSel";
            this.grpNarrowSel.Size = new System.Drawing.Size(157, 218);
            this.grpNarrowSel.TabIndex = 18;
            this.grpNarrowSel.TabStop = false;
            this.grpNarrowSel.Text = "Narrow selection to";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(6, 23);
            this.lblFrom.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(30, 13);
            this.lblFrom.TabIndex = 9;
            this.lblFrom.Text = "From";
            this.lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFrom.UseMnemonic = false;
            this.lblFrom.UseTransparentPainting = false;
            // 
            // dateFrom
            // 
            this.dateFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateFrom.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateFrom.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateFrom.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateFrom.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateFrom.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateFrom.Location = new System.Drawing.Point(52, 19);
            this.dateFrom.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateFrom.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateFrom.Name = "dateFrom";
            this.dateFrom.RangeSelect = false;
            this.dateFrom.Size = new System.Drawing.Size(99, 21);
            this.dateFrom.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateFrom.TabIndex = 5;
            this.dateFrom.Text = "12/31/9998";
            this.ruleValidationProvider.SetValidateRules(this.dateFrom, true);
            this.dateFrom.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(6, 49);
            this.lblTo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 13);
            this.lblTo.TabIndex = 8;
            this.lblTo.Text = "To";
            this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTo.UseMnemonic = false;
            this.lblTo.UseTransparentPainting = false;
            // 
            // dateTo
            // 
            this.dateTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTo.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateTo.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateTo.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateTo.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateTo.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTo.Location = new System.Drawing.Point(52, 45);
            this.dateTo.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateTo.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateTo.Name = "dateTo";
            this.dateTo.RangeSelect = false;
            this.dateTo.Size = new System.Drawing.Size(99, 21);
            this.dateTo.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateTo.TabIndex = 10;
            this.dateTo.Text = "1/1/1753";
            this.ruleValidationProvider.SetValidateRules(this.dateTo, true);
            this.dateTo.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            // 
            // flowDays
            // 
            this.flowDays.AutoSize = true;
            this.flowDays.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowDays.Controls.Add(this.cbMonday);
            this.flowDays.Controls.Add(this.cbTuesday);
            this.flowDays.Controls.Add(this.cbWednesday);
            this.flowDays.Controls.Add(this.cbThursday);
            this.flowDays.Controls.Add(this.cbFriday);
            this.flowDays.Controls.Add(this.cbSaturday);
            this.flowDays.Controls.Add(this.cbSunday);
            this.flowDays.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowDays.Location = new System.Drawing.Point(6, 71);
            this.flowDays.Margin = new System.Windows.Forms.Padding(0);
            this.flowDays.Name = "flowDays";
            this.flowDays.Size = new System.Drawing.Size(85, 133);
            this.flowDays.TabIndex = 3;
            // 
            // cbMonday
            // 
            this.cbMonday.AutoSize = true;
            this.cbMonday.Checked = true;
            this.cbMonday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMonday.Location = new System.Drawing.Point(1, 1);
            this.cbMonday.Margin = new System.Windows.Forms.Padding(1);
            this.cbMonday.Name = "cbMonday";
            this.cbMonday.Size = new System.Drawing.Size(64, 17);
            this.cbMonday.TabIndex = 1;
            this.cbMonday.Text = "Monday";
            this.cbMonday.UseVisualStyleBackColor = true;
            // 
            // cbTuesday
            // 
            this.cbTuesday.AutoSize = true;
            this.cbTuesday.Checked = true;
            this.cbTuesday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTuesday.Location = new System.Drawing.Point(1, 20);
            this.cbTuesday.Margin = new System.Windows.Forms.Padding(1);
            this.cbTuesday.Name = "cbTuesday";
            this.cbTuesday.Size = new System.Drawing.Size(67, 17);
            this.cbTuesday.TabIndex = 2;
            this.cbTuesday.Text = "Tuesday";
            this.cbTuesday.UseVisualStyleBackColor = true;
            // 
            // cbWednesday
            // 
            this.cbWednesday.AutoSize = true;
            this.cbWednesday.Checked = true;
            this.cbWednesday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWednesday.Location = new System.Drawing.Point(1, 39);
            this.cbWednesday.Margin = new System.Windows.Forms.Padding(1);
            this.cbWednesday.Name = "cbWednesday";
            this.cbWednesday.Size = new System.Drawing.Size(83, 17);
            this.cbWednesday.TabIndex = 3;
            this.cbWednesday.Text = "Wednesday";
            this.cbWednesday.UseVisualStyleBackColor = true;
            // 
            // cbThursday
            // 
            this.cbThursday.AutoSize = true;
            this.cbThursday.Checked = true;
            this.cbThursday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbThursday.Location = new System.Drawing.Point(1, 58);
            this.cbThursday.Margin = new System.Windows.Forms.Padding(1);
            this.cbThursday.Name = "cbThursday";
            this.cbThursday.Size = new System.Drawing.Size(70, 17);
            this.cbThursday.TabIndex = 4;
            this.cbThursday.Text = "Thursday";
            this.cbThursday.UseVisualStyleBackColor = true;
            // 
            // cbFriday
            // 
            this.cbFriday.AutoSize = true;
            this.cbFriday.Checked = true;
            this.cbFriday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFriday.Location = new System.Drawing.Point(1, 77);
            this.cbFriday.Margin = new System.Windows.Forms.Padding(1);
            this.cbFriday.Name = "cbFriday";
            this.cbFriday.Size = new System.Drawing.Size(54, 17);
            this.cbFriday.TabIndex = 5;
            this.cbFriday.Text = "Friday";
            this.cbFriday.UseVisualStyleBackColor = true;
            // 
            // cbSaturday
            // 
            this.cbSaturday.AutoSize = true;
            this.cbSaturday.Checked = true;
            this.cbSaturday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSaturday.Location = new System.Drawing.Point(1, 96);
            this.cbSaturday.Margin = new System.Windows.Forms.Padding(1);
            this.cbSaturday.Name = "cbSaturday";
            this.cbSaturday.Size = new System.Drawing.Size(68, 17);
            this.cbSaturday.TabIndex = 6;
            this.cbSaturday.Text = "Saturday";
            this.cbSaturday.UseVisualStyleBackColor = true;
            // 
            // cbSunday
            // 
            this.cbSunday.AutoSize = true;
            this.cbSunday.Checked = true;
            this.cbSunday.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSunday.Location = new System.Drawing.Point(1, 115);
            this.cbSunday.Margin = new System.Windows.Forms.Padding(1);
            this.cbSunday.Name = "cbSunday";
            this.cbSunday.Size = new System.Drawing.Size(62, 17);
            this.cbSunday.TabIndex = 7;
            this.cbSunday.Text = "Sunday";
            this.cbSunday.UseVisualStyleBackColor = true;
            // 
            // lblCurrentSelection
            // 
            this.lblCurrentSelection.AutoSize = true;
            this.lblCurrentSelection.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblCurrentSelection.Location = new System.Drawing.Point(13, 9);
            this.lblCurrentSelection.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCurrentSelection.Name = "lblCurrentSelection";
            this.lblCurrentSelection.Size = new System.Drawing.Size(88, 13);
            this.lblCurrentSelection.TabIndex = 23;
            this.lblCurrentSelection.Text = "Current Selection";
            this.lblCurrentSelection.UseMnemonic = false;
            this.lblCurrentSelection.UseTransparentPainting = false;
            // 
            // gridSelection
            // 
            this.gridSelection.AllowUserToAddRows = false;
            this.gridSelection.AllowUserToDeleteRows = false;
            this.gridSelection.AllowUserToOrderColumns = true;
            this.gridSelection.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridSelection.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.gridSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSelection.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridSelection.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridSelection.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSelection.ColumnHeadersVisible = false;
            this.gridSelection.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSelRoomName,
            this.colSelDateRange});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridSelection.DefaultCellStyle = defaultCellStyle;
            this.gridSelection.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridSelection.FilterName = null;
            this.gridSelection.Location = new System.Drawing.Point(13, 27);
            this.gridSelection.MultiSelect = false;
            this.gridSelection.Name = "gridSelection";
            this.gridSelection.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridSelection, true);
            this.gridSelection.ReadOnly = true;
            this.gridSelection.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridSelection.RowHeadersVisible = false;
            this.gridSelection.RowTemplate.Height = 17;
            this.gridSelection.SaveColumnFormatData = true;
            this.gridSelection.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridSelection.ShowCellErrors = false;
            this.gridSelection.ShowCellToolTips = false;
            this.gridSelection.ShowEditingIcon = false;
            this.gridSelection.ShowRowErrors = false;
            this.gridSelection.Size = new System.Drawing.Size(288, 200);
            this.gridSelection.TabIndex = 24;
            this.gridSelection.User = null;
            // 
            // colSelRoomName
            // 
            this.colSelRoomName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSelRoomName.DataPropertyName = "RoomTypeName";
            this.colSelRoomName.HeaderText = "RoomType";
            this.colSelRoomName.Name = "colSelRoomName";
            this.colSelRoomName.ReadOnly = true;
            this.colSelRoomName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSelRoomName.Width = 5;
            // 
            // colSelDateRange
            // 
            this.colSelDateRange.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSelDateRange.DataPropertyName = "DateRangeLabel";
            this.colSelDateRange.HeaderText = "Date Range";
            this.colSelDateRange.Name = "colSelDateRange";
            this.colSelDateRange.ReadOnly = true;
            this.colSelDateRange.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EditRatesPopup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(476, 521);
            this.Controls.Add(this.lblCurrentSelection);
            this.Controls.Add(this.gridSelection);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpNarrowSel);
            this.Controls.Add(this.grpUpdateRate);
            this.Controls.Add(this.grpMinStay);
            this.Controls.Add(this.grpBlackout);
            this.Controls.Add(this.grpAvailability);
            this.MaximumSize = new System.Drawing.Size(484, 548);
            this.MinimumSize = new System.Drawing.Size(484, 548);
            this.Name = "EditRatesPopup";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Edit Rates for Selection";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpBlackout.ResumeLayout(false);
            this.grpBlackout.PerformLayout();
            this.flowBlackout.ResumeLayout(false);
            this.flowBlackout.PerformLayout();
            this.grpAvailability.ResumeLayout(false);
            this.grpAvailability.PerformLayout();
            this.tblAvailability.ResumeLayout(false);
            this.tblAvailability.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnAvailailityFixed)).EndInit();
            this.grpUpdateRate.ResumeLayout(false);
            this.tblUpdateRate.ResumeLayout(false);
            this.tblUpdateRate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnRateAmount)).EndInit();
            this.grpMinStay.ResumeLayout(false);
            this.grpMinStay.PerformLayout();
            this.tblMinStay.ResumeLayout(false);
            this.tblMinStay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnMinStayAdjust)).EndInit();
            this.grpNarrowSel.ResumeLayout(false);
            this.grpNarrowSel.PerformLayout();
            this.flowDays.ResumeLayout(false);
            this.flowDays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSelection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Norvedex.Common.UI.Win.XGroupBox grpUpdateRate;
        private Norvedex.Common.UI.Win.XRadioButton rbRateNoChange;
        private Norvedex.Common.UI.Win.XRadioButton rbRateRevert;
        private Norvedex.Common.UI.Win.XRadioButton rbRateSet;
        private Norvedex.Common.UI.Win.XRadioButton rbRateAdjustPerc;
        private Norvedex.Common.UI.Win.XRadioButton rbRateAdjustFixed;
        private Norvedex.Common.UI.Win.XDomainUpDown updnRateAdjustPerc;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblUpdateRate;
        private Norvedex.Common.UI.Win.XLabel lblDollar;
        private Norvedex.Common.UI.Win.XTextBox txtRateAdjustPerc;
        private Norvedex.Common.UI.Win.XTextBox txtRateAdjustFixed;
        private Norvedex.Common.UI.Win.XDomainUpDown updnRateAdjustFixed;
        private Norvedex.Common.UI.Win.XGroupBox grpMinStay;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblMinStay;
        private Norvedex.Common.UI.Win.XRadioButton rbMinStayNoChange;
        private Norvedex.Common.UI.Win.XRadioButton rbMinStayRevert;
        private Norvedex.Common.UI.Win.XRadioButton rbMinStayAdjust;
        private Norvedex.Common.UI.Win.XNumericUpDown updnMinStayAdjust;
        private Norvedex.Common.UI.Win.XGroupBox grpNarrowSel;
        private Norvedex.Common.UI.Win.XLabel lblFrom;
        private Norvedex.Common.UI.Win.XLabel lblTo;
        private Norvedex.Common.UI.Win.XDateTimePicker dateTo;
        private Norvedex.Common.UI.Win.XDateTimePicker dateFrom;
        private Norvedex.Common.UI.Win.XFlowLayoutPanel flowDays;
        private Norvedex.Common.UI.Win.XCheckBox cbMonday;
        private Norvedex.Common.UI.Win.XCheckBox cbTuesday;
        private Norvedex.Common.UI.Win.XCheckBox cbWednesday;
        private Norvedex.Common.UI.Win.XCheckBox cbThursday;
        private Norvedex.Common.UI.Win.XCheckBox cbFriday;
        private Norvedex.Common.UI.Win.XCheckBox cbSaturday;
        private Norvedex.Common.UI.Win.XCheckBox cbSunday;
        private Norvedex.Common.UI.Win.XGroupBox grpBlackout;
        private Norvedex.Common.UI.Win.XRadioButton rbBlackoutNoChange;
        private Norvedex.Common.UI.Win.XRadioButton rbBlackout;
        private Norvedex.Common.UI.Win.XRadioButton rbBlackoutOpen;
        private Norvedex.Common.UI.Win.XGroupBox grpAvailability;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblAvailability;
        private Norvedex.Common.UI.Win.XRadioButton rbAvailabilityNoChange;
        private Norvedex.Common.UI.Win.XRadioButton rbAvailabilityAll;
        private Norvedex.Common.UI.Win.XRadioButton rbAvailabilityFixed;
        private Norvedex.Common.UI.Win.XNumericUpDown updnAvailailityFixed;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XButton btnOK;
        private Norvedex.Common.UI.Win.XNumericUpDown updnRateAmount;
        private Norvedex.Common.UI.Win.XLabel lblCurrentSelection;
        private Norvedex.Pms.UI.Win.PmsDataGridView gridSelection;
        private Norvedex.Common.UI.Win.XFlowLayoutPanel flowBlackout;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSelRoomName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSelDateRange;
    }
}
