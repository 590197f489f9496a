namespace Norvedex.Pms.Client {
    partial class SettingsOccMapColors {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblPaidColor = new System.Windows.Forms.Label();
            this.lblPartiallyPaidColor = new System.Windows.Forms.Label();
            this.lblUnpaidColor = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.LinkLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkEnablePayments = new System.Windows.Forms.CheckBox();
            this.CCAColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.CCHoldColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.lblCredirCardHoldColors = new System.Windows.Forms.Label();
            this.unPaidColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.paidColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.partiallyColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FlagTxt3 = new System.Windows.Forms.TextBox();
            this.flaggedcolorPanel3 = new Norvedex.Pms.Client.ColorPanel();
            this.FlagTxt2 = new System.Windows.Forms.TextBox();
            this.flaggedcolorPanel2 = new Norvedex.Pms.Client.ColorPanel();
            this.FlagTxt1 = new System.Windows.Forms.TextBox();
            this.flaggedColorPanel1 = new Norvedex.Pms.Client.ColorPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.BBComcolorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.BEWcolorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.PackagesColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.chkEvdaRia = new System.Windows.Forms.CheckBox();
            this.chkBEW = new System.Windows.Forms.CheckBox();
            this.chkPackages = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.weekendLink = new System.Windows.Forms.LinkLabel();
            this.weekEndColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.chkWeekend = new System.Windows.Forms.CheckBox();
            this.chkDirtyRoom = new System.Windows.Forms.CheckBox();
            this.dirtyRoomColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.DaysnUpdown = new System.Windows.Forms.NumericUpDown();
            this.minStayColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.WaitlistColorPanel = new Norvedex.Pms.Client.ColorPanel();
            this.chkMinStay = new System.Windows.Forms.CheckBox();
            this.chkWaitList = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gridInvoices = new Norvedex.Pms.UI.Win.PmsDataGridView();
            this.Event = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Dates = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Recurring = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addEditDeletePanel1 = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.label5 = new System.Windows.Forms.Label();
            this.tblLodgingTop = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysnUpdown)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPaidColor
            // 
            this.lblPaidColor.AutoSize = true;
            this.lblPaidColor.Location = new System.Drawing.Point(461, 43);
            this.lblPaidColor.Name = "lblPaidColor";
            this.lblPaidColor.Size = new System.Drawing.Size(52, 13);
            this.lblPaidColor.TabIndex = 0;
            this.lblPaidColor.Text = "Fully Paid";
            // 
            // lblPartiallyPaidColor
            // 
            this.lblPartiallyPaidColor.AutoSize = true;
            this.lblPartiallyPaidColor.Location = new System.Drawing.Point(233, 43);
            this.lblPartiallyPaidColor.Name = "lblPartiallyPaidColor";
            this.lblPartiallyPaidColor.Size = new System.Drawing.Size(67, 13);
            this.lblPartiallyPaidColor.TabIndex = 0;
            this.lblPartiallyPaidColor.Text = "Partially Paid";
            // 
            // lblUnpaidColor
            // 
            this.lblUnpaidColor.AutoSize = true;
            this.lblUnpaidColor.Location = new System.Drawing.Point(7, 43);
            this.lblUnpaidColor.Name = "lblUnpaidColor";
            this.lblUnpaidColor.Size = new System.Drawing.Size(48, 13);
            this.lblUnpaidColor.TabIndex = 0;
            this.lblUnpaidColor.Text = "Not Paid";
            // 
            // btnReset
            // 
            this.btnReset.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnReset.AutoSize = true;
            this.btnReset.Location = new System.Drawing.Point(12, 4);
            this.btnReset.Margin = new System.Windows.Forms.Padding(10, 3, 3, 0);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(93, 13);
            this.btnReset.TabIndex = 8;
            this.btnReset.TabStop = true;
            this.btnReset.Text = "Reset To Defaults";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(588, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Location = new System.Drawing.Point(503, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox5, 0, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(672, 612);
            this.tableLayoutPanel1.TabIndex = 17;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkEnablePayments);
            this.groupBox1.Controls.Add(this.CCAColorPanel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.CCHoldColorPanel);
            this.groupBox1.Controls.Add(this.lblCredirCardHoldColors);
            this.groupBox1.Controls.Add(this.unPaidColorPanel);
            this.groupBox1.Controls.Add(this.paidColorPanel);
            this.groupBox1.Controls.Add(this.partiallyColorPanel);
            this.groupBox1.Controls.Add(this.lblPartiallyPaidColor);
            this.groupBox1.Controls.Add(this.lblPaidColor);
            this.groupBox1.Controls.Add(this.lblUnpaidColor);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(666, 96);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reservation Payment Status Color";
            // 
            // chkEnablePayments
            // 
            this.chkEnablePayments.AutoSize = true;
            this.chkEnablePayments.Checked = true;
            this.chkEnablePayments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnablePayments.Location = new System.Drawing.Point(10, 18);
            this.chkEnablePayments.Name = "chkEnablePayments";
            this.chkEnablePayments.Size = new System.Drawing.Size(165, 17);
            this.chkEnablePayments.TabIndex = 18;
            this.chkEnablePayments.Text = "Display payment status colors";
            this.chkEnablePayments.UseVisualStyleBackColor = true;
            // 
            // CCAColorPanel
            // 
            this.CCAColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.CCAColorPanel.AutoSize = true;
            this.CCAColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.CCAColorPanel.Location = new System.Drawing.Point(333, 64);
            this.CCAColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.CCAColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.CCAColorPanel.Name = "CCAColorPanel";
            this.CCAColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.CCAColorPanel.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.CCAColorPanel.SingleColor = false;
            this.CCAColorPanel.Size = new System.Drawing.Size(100, 28);
            this.CCAColorPanel.TabIndex = 17;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(233, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Credit Card Auth";
            // 
            // CCHoldColorPanel
            // 
            this.CCHoldColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.CCHoldColorPanel.AutoSize = true;
            this.CCHoldColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.CCHoldColorPanel.Location = new System.Drawing.Point(107, 64);
            this.CCHoldColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.CCHoldColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.CCHoldColorPanel.Name = "CCHoldColorPanel";
            this.CCHoldColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.CCHoldColorPanel.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.CCHoldColorPanel.SingleColor = false;
            this.CCHoldColorPanel.Size = new System.Drawing.Size(100, 28);
            this.CCHoldColorPanel.TabIndex = 15;
            // 
            // lblCredirCardHoldColors
            // 
            this.lblCredirCardHoldColors.AutoSize = true;
            this.lblCredirCardHoldColors.Location = new System.Drawing.Point(7, 67);
            this.lblCredirCardHoldColors.Name = "lblCredirCardHoldColors";
            this.lblCredirCardHoldColors.Size = new System.Drawing.Size(84, 13);
            this.lblCredirCardHoldColors.TabIndex = 14;
            this.lblCredirCardHoldColors.Text = "Credit Card Hold";
            // 
            // unPaidColorPanel
            // 
            this.unPaidColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.unPaidColorPanel.AutoSize = true;
            this.unPaidColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.unPaidColorPanel.Location = new System.Drawing.Point(107, 40);
            this.unPaidColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.unPaidColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.unPaidColorPanel.Name = "unPaidColorPanel";
            this.unPaidColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.unPaidColorPanel.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.unPaidColorPanel.SingleColor = false;
            this.unPaidColorPanel.Size = new System.Drawing.Size(100, 28);
            this.unPaidColorPanel.TabIndex = 4;
            // 
            // paidColorPanel
            // 
            this.paidColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.paidColorPanel.AutoSize = true;
            this.paidColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.paidColorPanel.Location = new System.Drawing.Point(561, 40);
            this.paidColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.paidColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.paidColorPanel.Name = "paidColorPanel";
            this.paidColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.paidColorPanel.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.paidColorPanel.SingleColor = false;
            this.paidColorPanel.Size = new System.Drawing.Size(100, 28);
            this.paidColorPanel.TabIndex = 3;
            // 
            // partiallyColorPanel
            // 
            this.partiallyColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.partiallyColorPanel.AutoSize = true;
            this.partiallyColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.partiallyColorPanel.Location = new System.Drawing.Point(333, 40);
            this.partiallyColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.partiallyColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.partiallyColorPanel.Name = "partiallyColorPanel";
            this.partiallyColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.partiallyColorPanel.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.partiallyColorPanel.SingleColor = false;
            this.partiallyColorPanel.Size = new System.Drawing.Size(100, 28);
            this.partiallyColorPanel.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.FlagTxt3);
            this.groupBox2.Controls.Add(this.flaggedcolorPanel3);
            this.groupBox2.Controls.Add(this.FlagTxt2);
            this.groupBox2.Controls.Add(this.flaggedcolorPanel2);
            this.groupBox2.Controls.Add(this.FlagTxt1);
            this.groupBox2.Controls.Add(this.flaggedColorPanel1);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 105);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(666, 77);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Reservation Color Flags";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(529, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Type a color flag label to customize the name. Leave the label blank if you do not" +
                " want to display the color flag.";
            // 
            // FlagTxt3
            // 
            this.FlagTxt3.Location = new System.Drawing.Point(464, 46);
            this.FlagTxt3.Name = "FlagTxt3";
            this.FlagTxt3.Size = new System.Drawing.Size(81, 20);
            this.FlagTxt3.TabIndex = 7;
            this.ruleValidationProvider.SetValidateRules(this.FlagTxt3, true);
            // 
            // flaggedcolorPanel3
            // 
            this.flaggedcolorPanel3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.flaggedcolorPanel3.AutoSize = true;
            this.flaggedcolorPanel3.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flaggedcolorPanel3.Location = new System.Drawing.Point(561, 45);
            this.flaggedcolorPanel3.MaximumSize = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel3.MinimumSize = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel3.Name = "flaggedcolorPanel3";
            this.flaggedcolorPanel3.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.flaggedcolorPanel3.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.flaggedcolorPanel3.SingleColor = false;
            this.flaggedcolorPanel3.Size = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel3.TabIndex = 6;
            // 
            // FlagTxt2
            // 
            this.FlagTxt2.Location = new System.Drawing.Point(236, 46);
            this.FlagTxt2.Name = "FlagTxt2";
            this.FlagTxt2.Size = new System.Drawing.Size(81, 20);
            this.FlagTxt2.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.FlagTxt2, true);
            // 
            // flaggedcolorPanel2
            // 
            this.flaggedcolorPanel2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.flaggedcolorPanel2.AutoSize = true;
            this.flaggedcolorPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flaggedcolorPanel2.Location = new System.Drawing.Point(333, 45);
            this.flaggedcolorPanel2.MaximumSize = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel2.MinimumSize = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel2.Name = "flaggedcolorPanel2";
            this.flaggedcolorPanel2.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.flaggedcolorPanel2.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.flaggedcolorPanel2.SingleColor = false;
            this.flaggedcolorPanel2.Size = new System.Drawing.Size(100, 28);
            this.flaggedcolorPanel2.TabIndex = 4;
            // 
            // FlagTxt1
            // 
            this.FlagTxt1.Location = new System.Drawing.Point(10, 46);
            this.FlagTxt1.Name = "FlagTxt1";
            this.FlagTxt1.Size = new System.Drawing.Size(81, 20);
            this.FlagTxt1.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.FlagTxt1, true);
            // 
            // flaggedColorPanel1
            // 
            this.flaggedColorPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.flaggedColorPanel1.AutoSize = true;
            this.flaggedColorPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flaggedColorPanel1.Location = new System.Drawing.Point(107, 45);
            this.flaggedColorPanel1.MaximumSize = new System.Drawing.Size(100, 28);
            this.flaggedColorPanel1.MinimumSize = new System.Drawing.Size(100, 28);
            this.flaggedColorPanel1.Name = "flaggedColorPanel1";
            this.flaggedColorPanel1.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.flaggedColorPanel1.SelectedFocusColor = System.Drawing.SystemColors.GrayText;
            this.flaggedColorPanel1.SingleColor = false;
            this.flaggedColorPanel1.Size = new System.Drawing.Size(100, 28);
            this.flaggedColorPanel1.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Controls.Add(this.btnReset);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1, 581);
            this.panel1.Margin = new System.Windows.Forms.Padding(1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(670, 30);
            this.panel1.TabIndex = 3;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(118, 4);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(10, 3, 3, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(119, 13);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Remove All  Color Flags";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.BBComcolorPanel);
            this.groupBox3.Controls.Add(this.BEWcolorPanel);
            this.groupBox3.Controls.Add(this.PackagesColorPanel);
            this.groupBox3.Controls.Add(this.chkEvdaRia);
            this.groupBox3.Controls.Add(this.chkBEW);
            this.groupBox3.Controls.Add(this.chkPackages);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(3, 188);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(666, 104);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Additional Reservation Colors";
            // 
            // BBComcolorPanel
            // 
            this.BBComcolorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BBComcolorPanel.AutoSize = true;
            this.BBComcolorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.BBComcolorPanel.Location = new System.Drawing.Point(379, 68);
            this.BBComcolorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.BBComcolorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.BBComcolorPanel.Name = "BBComcolorPanel";
            this.BBComcolorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.BBComcolorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.BBComcolorPanel.SingleColor = true;
            this.BBComcolorPanel.Size = new System.Drawing.Size(100, 28);
            this.BBComcolorPanel.TabIndex = 7;
            // 
            // BEWcolorPanel
            // 
            this.BEWcolorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BEWcolorPanel.AutoSize = true;
            this.BEWcolorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.BEWcolorPanel.Location = new System.Drawing.Point(379, 42);
            this.BEWcolorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.BEWcolorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.BEWcolorPanel.Name = "BEWcolorPanel";
            this.BEWcolorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.BEWcolorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.BEWcolorPanel.SingleColor = true;
            this.BEWcolorPanel.Size = new System.Drawing.Size(100, 28);
            this.BEWcolorPanel.TabIndex = 6;
            // 
            // PackagesColorPanel
            // 
            this.PackagesColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.PackagesColorPanel.AutoSize = true;
            this.PackagesColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.PackagesColorPanel.Location = new System.Drawing.Point(379, 16);
            this.PackagesColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.PackagesColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.PackagesColorPanel.Name = "PackagesColorPanel";
            this.PackagesColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.PackagesColorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.PackagesColorPanel.SingleColor = true;
            this.PackagesColorPanel.Size = new System.Drawing.Size(100, 28);
            this.PackagesColorPanel.TabIndex = 5;
            // 
            // chkEvdaRia
            // 
            this.chkEvdaRia.AutoSize = true;
            this.chkEvdaRia.Location = new System.Drawing.Point(10, 71);
            this.chkEvdaRia.Name = "chkEvdaRia";
            this.chkEvdaRia.Size = new System.Drawing.Size(303, 17);
            this.chkEvdaRia.TabIndex = 4;
            this.chkEvdaRia.Text = "Display a color strip for Bedand Breakfast.com reservations";
            this.chkEvdaRia.UseVisualStyleBackColor = true;
            // 
            // chkBEW
            // 
            this.chkBEW.AutoSize = true;
            this.chkBEW.Location = new System.Drawing.Point(10, 45);
            this.chkBEW.Name = "chkBEW";
            this.chkBEW.Size = new System.Drawing.Size(347, 17);
            this.chkBEW.TabIndex = 3;
            this.chkBEW.Text = "Display a color strip for Booking Engine / Webervations reservations";
            this.chkBEW.UseVisualStyleBackColor = true;
            // 
            // chkPackages
            // 
            this.chkPackages.AutoSize = true;
            this.chkPackages.Location = new System.Drawing.Point(10, 19);
            this.chkPackages.Name = "chkPackages";
            this.chkPackages.Size = new System.Drawing.Size(308, 17);
            this.chkPackages.TabIndex = 2;
            this.chkPackages.Text = "Display a color strip when a package exists on a reservation";
            this.chkPackages.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkDirtyRoom);
            this.groupBox4.Controls.Add(this.weekendLink);
            this.groupBox4.Controls.Add(this.weekEndColorPanel);
            this.groupBox4.Controls.Add(this.chkWeekend);
            this.groupBox4.Controls.Add(this.dirtyRoomColorPanel);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.DaysnUpdown);
            this.groupBox4.Controls.Add(this.minStayColorPanel);
            this.groupBox4.Controls.Add(this.WaitlistColorPanel);
            this.groupBox4.Controls.Add(this.chkMinStay);
            this.groupBox4.Controls.Add(this.chkWaitList);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(3, 298);
            this.groupBox4.MaximumSize = new System.Drawing.Size(666, 136);
            this.groupBox4.MinimumSize = new System.Drawing.Size(666, 136);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(666, 136);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Minimum Stay && Waitlist Colors";
            // 
            // weekendLink
            // 
            this.weekendLink.AutoSize = true;
            this.weekendLink.LinkArea = new System.Windows.Forms.LinkArea(1, 36);
            this.weekendLink.Location = new System.Drawing.Point(300, 26);
            this.weekendLink.Name = "weekendLink";
            this.weekendLink.Size = new System.Drawing.Size(197, 17);
            this.weekendLink.TabIndex = 15;
            this.weekendLink.TabStop = true;
            this.weekendLink.Text = "(click here to configure weekend days)";
            this.weekendLink.UseCompatibleTextRendering = true;
            this.weekendLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.weekendLink_LinkClicked);
            // 
            // weekEndColorPanel
            // 
            this.weekEndColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.weekEndColorPanel.AutoSize = true;
            this.weekEndColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.weekEndColorPanel.Location = new System.Drawing.Point(559, 20);
            this.weekEndColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.weekEndColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.weekEndColorPanel.Name = "weekEndColorPanel";
            this.weekEndColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.weekEndColorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.weekEndColorPanel.SingleColor = true;
            this.weekEndColorPanel.Size = new System.Drawing.Size(100, 28);
            this.weekEndColorPanel.TabIndex = 14;
            // 
            // chkWeekend
            // 
            this.chkWeekend.AutoSize = true;
            this.chkWeekend.Location = new System.Drawing.Point(10, 24);
            this.chkWeekend.Name = "chkWeekend";
            this.chkWeekend.Size = new System.Drawing.Size(294, 17);
            this.chkWeekend.TabIndex = 13;
            this.chkWeekend.Text = "Display a color on the date column for the weekend days";
            this.chkWeekend.UseVisualStyleBackColor = true;
            // 
            // chkDirtyRoom
            // 
            this.chkDirtyRoom.AutoSize = true;
            this.chkDirtyRoom.Location = new System.Drawing.Point(11, 105);
            this.chkDirtyRoom.Name = "chkDirtyRoom";
            this.chkDirtyRoom.Size = new System.Drawing.Size(193, 17);
            this.chkDirtyRoom.TabIndex = 17;
            this.chkDirtyRoom.Text = "Show this color when Room is dirty.";
            this.chkDirtyRoom.UseVisualStyleBackColor = true;
            // 
            // dirtyRoomColorPanel
            // 
            this.dirtyRoomColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dirtyRoomColorPanel.AutoSize = true;
            this.dirtyRoomColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.dirtyRoomColorPanel.Location = new System.Drawing.Point(559, 102);
            this.dirtyRoomColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.dirtyRoomColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.dirtyRoomColorPanel.Name = "dirtyRoomColorPanel";
            this.dirtyRoomColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.dirtyRoomColorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.dirtyRoomColorPanel.SingleColor = true;
            this.dirtyRoomColorPanel.Size = new System.Drawing.Size(100, 28);
            this.dirtyRoomColorPanel.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(451, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "or more nights";
            // 
            // DaysnUpdown
            // 
            this.DaysnUpdown.Location = new System.Drawing.Point(407, 78);
            this.DaysnUpdown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.DaysnUpdown.Name = "DaysnUpdown";
            this.DaysnUpdown.Size = new System.Drawing.Size(38, 20);
            this.DaysnUpdown.TabIndex = 11;
            this.DaysnUpdown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // minStayColorPanel
            // 
            this.minStayColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.minStayColorPanel.AutoSize = true;
            this.minStayColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.minStayColorPanel.Location = new System.Drawing.Point(559, 74);
            this.minStayColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.minStayColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.minStayColorPanel.Name = "minStayColorPanel";
            this.minStayColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.minStayColorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.minStayColorPanel.SingleColor = true;
            this.minStayColorPanel.Size = new System.Drawing.Size(100, 28);
            this.minStayColorPanel.TabIndex = 10;
            // 
            // WaitlistColorPanel
            // 
            this.WaitlistColorPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.WaitlistColorPanel.AutoSize = true;
            this.WaitlistColorPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.WaitlistColorPanel.Location = new System.Drawing.Point(559, 47);
            this.WaitlistColorPanel.MaximumSize = new System.Drawing.Size(100, 28);
            this.WaitlistColorPanel.MinimumSize = new System.Drawing.Size(100, 28);
            this.WaitlistColorPanel.Name = "WaitlistColorPanel";
            this.WaitlistColorPanel.SelectedColor = System.Drawing.Color.WhiteSmoke;
            this.WaitlistColorPanel.SelectedFocusColor = System.Drawing.Color.Transparent;
            this.WaitlistColorPanel.SingleColor = true;
            this.WaitlistColorPanel.Size = new System.Drawing.Size(100, 28);
            this.WaitlistColorPanel.TabIndex = 9;
            // 
            // chkMinStay
            // 
            this.chkMinStay.AutoSize = true;
            this.chkMinStay.Location = new System.Drawing.Point(10, 79);
            this.chkMinStay.Name = "chkMinStay";
            this.chkMinStay.Size = new System.Drawing.Size(391, 17);
            this.chkMinStay.TabIndex = 8;
            this.chkMinStay.Text = "Display a color strip in any unbooked room cells when a minimum stay exist for";
            this.chkMinStay.UseVisualStyleBackColor = true;
            // 
            // chkWaitList
            // 
            this.chkWaitList.AutoSize = true;
            this.chkWaitList.Location = new System.Drawing.Point(10, 51);
            this.chkWaitList.Name = "chkWaitList";
            this.chkWaitList.Size = new System.Drawing.Size(435, 17);
            this.chkWaitList.TabIndex = 7;
            this.chkWaitList.Text = "Display a color on the occupancy map date header when a waitlisted reservation ex" +
                "ists";
            this.chkWaitList.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.tableLayoutPanel2);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Location = new System.Drawing.Point(3, 440);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(666, 137);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Date and Event Colors";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.gridInvoices, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.addEditDeletePanel1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(660, 118);
            this.tableLayoutPanel2.TabIndex = 7;
            // 
            // gridInvoices
            // 
            this.gridInvoices.AllowUserToAddRows = false;
            this.gridInvoices.AllowUserToDeleteRows = false;
            this.gridInvoices.AllowUserToOrderColumns = true;
            this.gridInvoices.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.gridInvoices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridInvoices.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridInvoices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridInvoices.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridInvoices.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlLight;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridInvoices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridInvoices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridInvoices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Event,
            this.Dates,
            this.Recurring,
            this.Description,
            this.ID});
            this.tableLayoutPanel2.SetColumnSpan(this.gridInvoices, 2);
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridInvoices.DefaultCellStyle = dataGridViewCellStyle3;
            this.gridInvoices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInvoices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridInvoices.FilterName = null;
            this.gridInvoices.ImeMode = System.Windows.Forms.ImeMode.On;
            this.gridInvoices.Location = new System.Drawing.Point(3, 25);
            this.gridInvoices.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.gridInvoices.MultiSelect = false;
            this.gridInvoices.Name = "gridInvoices";
            this.gridInvoices.ParentForm = null;
            this.controlPositionProvider.SetPersistLayout(this.gridInvoices, true);
            this.gridInvoices.ReadOnly = true;
            this.gridInvoices.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.gridInvoices.RowHeadersVisible = false;
            this.gridInvoices.RowTemplate.Height = 17;
            this.gridInvoices.SaveColumnFormatData = true;
            this.gridInvoices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridInvoices.ShowCellErrors = false;
            this.gridInvoices.ShowCellToolTips = false;
            this.gridInvoices.ShowEditingIcon = false;
            this.gridInvoices.ShowRowErrors = false;
            this.gridInvoices.Size = new System.Drawing.Size(654, 93);
            this.gridInvoices.TabIndex = 32;
            this.gridInvoices.User = null;
            this.gridInvoices.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridInvoices_CellFormatting);
            this.gridInvoices.DoubleClick += new System.EventHandler(this.addEditDeletePanel1_EditClick);
            // 
            // Event
            // 
            this.Event.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Event.DataPropertyName = "EventName";
            this.Event.Frozen = true;
            this.Event.HeaderText = "Event";
            this.Event.Name = "Event";
            this.Event.ReadOnly = true;
            this.Event.Width = 63;
            // 
            // Dates
            // 
            this.Dates.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Dates.DataPropertyName = "FormattedDate";
            this.Dates.Frozen = true;
            this.Dates.HeaderText = "Dates";
            this.Dates.Name = "Dates";
            this.Dates.ReadOnly = true;
            this.Dates.Width = 63;
            // 
            // Recurring
            // 
            this.Recurring.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Recurring.DataPropertyName = "Recurring";
            this.Recurring.Frozen = true;
            this.Recurring.HeaderText = "Recurring";
            this.Recurring.Name = "Recurring";
            this.Recurring.ReadOnly = true;
            this.Recurring.Width = 81;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Description.DataPropertyName = "Description";
            this.Description.Frozen = true;
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Width = 445;
            // 
            // ID
            // 
            this.ID.DataPropertyName = "ID";
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            this.ID.Visible = false;
            // 
            // addEditDeletePanel1
            // 
            this.addEditDeletePanel1.AddEnabled = true;
            this.addEditDeletePanel1.AddVisible = true;
            this.addEditDeletePanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.addEditDeletePanel1.BackColor = System.Drawing.SystemColors.Control;
            this.addEditDeletePanel1.DeleteEnabled = true;
            this.addEditDeletePanel1.DeleteVisible = true;
            this.addEditDeletePanel1.Dock = System.Windows.Forms.DockStyle.None;
            this.addEditDeletePanel1.EditEnabled = true;
            this.addEditDeletePanel1.EditVisible = true;
            this.addEditDeletePanel1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.addEditDeletePanel1.Location = new System.Drawing.Point(508, 0);
            this.addEditDeletePanel1.Name = "addEditDeletePanel1";
            this.addEditDeletePanel1.Size = new System.Drawing.Size(152, 25);
            this.addEditDeletePanel1.TabIndex = 30;
            this.addEditDeletePanel1.Text = "addEditDeletePanel3";
            this.addEditDeletePanel1.UnbindableAddEnabled = true;
            this.addEditDeletePanel1.UnbindableDeleteEnabled = true;
            this.addEditDeletePanel1.UnbindableEditEnabled = true;
            this.addEditDeletePanel1.AddClick += new System.EventHandler(this.addEditDeletePanel1_AddClick);
            this.addEditDeletePanel1.EditClick += new System.EventHandler(this.addEditDeletePanel1_EditClick);
            this.addEditDeletePanel1.DeleteClick += new System.EventHandler(this.addEditDeletePanel1_DeleteClick);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 7);
            this.label5.Margin = new System.Windows.Forms.Padding(10, 3, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(302, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "For each date or event, a color will display on the date column.";
            // 
            // tblLodgingTop
            // 
            this.tblLodgingTop.ColumnCount = 3;
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLodgingTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLodgingTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblLodgingTop.Location = new System.Drawing.Point(0, 0);
            this.tblLodgingTop.Name = "tblLodgingTop";
            this.tblLodgingTop.RowCount = 1;
            this.tblLodgingTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLodgingTop.Size = new System.Drawing.Size(200, 100);
            this.tblLodgingTop.TabIndex = 0;
            // 
            // SettingsOccMapColors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 612);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(680, 612);
            this.Name = "SettingsOccMapColors";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftRight);
            this.Text = "Occupancy Map Colors";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DaysnUpdown)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInvoices)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ColorDialog _dialog;
        
        internal System.Collections.Generic.List<Business.SpecialEvent> specialEvents;

		protected System.Windows.Forms.ColorDialog ColorDialog {
			get {
				if (_dialog == null) {
					_dialog = new System.Windows.Forms.ColorDialog();
				}
				return _dialog;
			}
		}

        private System.Windows.Forms.Label lblPaidColor;
        private System.Windows.Forms.Label lblPartiallyPaidColor;
        private System.Windows.Forms.Label lblUnpaidColor;
		private System.Windows.Forms.LinkLabel btnReset;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private ColorPanel partiallyColorPanel;
		private ColorPanel flaggedColorPanel1;
		private ColorPanel paidColorPanel;
		private ColorPanel unPaidColorPanel;
		private ColorPanel CCHoldColorPanel;
		private ColorPanel CCAColorPanel;
		private ColorPanel flaggedcolorPanel2;
		private ColorPanel flaggedcolorPanel3;
		private ColorPanel BBComcolorPanel;
		private ColorPanel BEWcolorPanel;
		private ColorPanel PackagesColorPanel;
		private ColorPanel minStayColorPanel;
		private ColorPanel WaitlistColorPanel;
		private ColorPanel weekEndColorPanel;
		private System.Windows.Forms.TextBox FlagTxt1;
		private System.Windows.Forms.Label lblCredirCardHoldColors;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox chkEnablePayments;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox FlagTxt2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox FlagTxt3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkPackages;
		private System.Windows.Forms.CheckBox chkEvdaRia;
		private System.Windows.Forms.CheckBox chkBEW;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkMinStay;
		private System.Windows.Forms.CheckBox chkWaitList;
		private System.Windows.Forms.NumericUpDown DaysnUpdown;
		private System.Windows.Forms.Label label4;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblLodgingTop;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private AddEditDeletePanel addEditDeletePanel1;
		private System.Windows.Forms.Label label5;
		private UI.Win.PmsDataGridView gridInvoices;
        private System.Windows.Forms.LinkLabel weekendLink;
        private System.Windows.Forms.CheckBox chkWeekend;
        private System.Windows.Forms.DataGridViewTextBoxColumn CellColor;
		private System.Windows.Forms.DataGridViewTextBoxColumn Event;
		private System.Windows.Forms.DataGridViewTextBoxColumn Dates;
		private System.Windows.Forms.DataGridViewTextBoxColumn Recurring;
		private System.Windows.Forms.DataGridViewTextBoxColumn Description;
		private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private ColorPanel dirtyRoomColorPanel;
        private System.Windows.Forms.CheckBox chkDirtyRoom;
	}
}
