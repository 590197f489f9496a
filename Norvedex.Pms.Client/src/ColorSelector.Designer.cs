namespace Norvedex.Pms.Client
{
    partial class ColorSelector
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
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnSave = new Norvedex.Common.UI.Win.XButton();
            this.lblPredefinedTitle = new System.Windows.Forms.Label();
            this.rbColorDefault = new System.Windows.Forms.RadioButton();
            this.panColorDefaultNormal = new System.Windows.Forms.Panel();
            this.panColorDefaultFocus = new System.Windows.Forms.Panel();
            this.lblColorDefault = new System.Windows.Forms.Label();
            this.lblColorBlue = new System.Windows.Forms.Label();
            this.panColorBlueFocus = new System.Windows.Forms.Panel();
            this.panColorBlueNormal = new System.Windows.Forms.Panel();
            this.rbColorBlue = new System.Windows.Forms.RadioButton();
            this.lblColorPurple = new System.Windows.Forms.Label();
            this.panColorPurpleFocus = new System.Windows.Forms.Panel();
            this.panColorPurpleNormal = new System.Windows.Forms.Panel();
            this.rbColorPurple = new System.Windows.Forms.RadioButton();
            this.lblColorCyan = new System.Windows.Forms.Label();
            this.panColorCyanFocus = new System.Windows.Forms.Panel();
            this.panColorCyanNormal = new System.Windows.Forms.Panel();
            this.rbColorCyan = new System.Windows.Forms.RadioButton();
            this.lblColorOrange = new System.Windows.Forms.Label();
            this.panColorOrangeFocus = new System.Windows.Forms.Panel();
            this.panColorOrangeNormal = new System.Windows.Forms.Panel();
            this.rbColorOrange = new System.Windows.Forms.RadioButton();
            this.panNormalColor = new System.Windows.Forms.Panel();
            this.lblNormalColor = new System.Windows.Forms.Label();
            this.panFocusColor = new System.Windows.Forms.Panel();
            this.lblFocusColor = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.btnChooseNormal = new System.Windows.Forms.Button();
            this.btnChooseFocus = new System.Windows.Forms.Button();
            this.lblColorRed = new System.Windows.Forms.Label();
            this.panColorRedNormal = new System.Windows.Forms.Panel();
            this.panColorRedFocus = new System.Windows.Forms.Panel();
            this.rbColorRed = new System.Windows.Forms.RadioButton();
            this.lblColorGreen = new System.Windows.Forms.Label();
            this.panColorGreenNormal = new System.Windows.Forms.Panel();
            this.panColorGreenFocus = new System.Windows.Forms.Panel();
            this.rbColorGreen = new System.Windows.Forms.RadioButton();
            this.lblColorYellow = new System.Windows.Forms.Label();
            this.panColorYellowNormal = new System.Windows.Forms.Panel();
            this.panColorYellowFocus = new System.Windows.Forms.Panel();
            this.rbColorYellow = new System.Windows.Forms.RadioButton();
            this.lblColorViolet = new System.Windows.Forms.Label();
            this.panColorVioletNormal = new System.Windows.Forms.Panel();
            this.panColorVioletFocus = new System.Windows.Forms.Panel();
            this.rbColorViolet = new System.Windows.Forms.RadioButton();
            this.lblColorGrey = new System.Windows.Forms.Label();
            this.panColorGreyNormal = new System.Windows.Forms.Panel();
            this.panColorGreyFocus = new System.Windows.Forms.Panel();
            this.rbColorGrey = new System.Windows.Forms.RadioButton();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panNormalColor.SuspendLayout();
            this.panFocusColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(279, 307);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 49;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(194, 307);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 50;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblPredefinedTitle
            // 
            this.lblPredefinedTitle.AutoSize = true;
            this.lblPredefinedTitle.Location = new System.Drawing.Point(30, 135);
            this.lblPredefinedTitle.Name = "lblPredefinedTitle";
            this.lblPredefinedTitle.Size = new System.Drawing.Size(122, 13);
            this.lblPredefinedTitle.TabIndex = 51;
            this.lblPredefinedTitle.Text = "Predefined Color Styles :";
            // 
            // rbColorDefault
            // 
            this.rbColorDefault.AutoSize = true;
            this.rbColorDefault.Location = new System.Drawing.Point(33, 158);
            this.rbColorDefault.Name = "rbColorDefault";
            this.rbColorDefault.Size = new System.Drawing.Size(14, 13);
            this.rbColorDefault.TabIndex = 57;
            this.rbColorDefault.TabStop = true;
            this.rbColorDefault.UseVisualStyleBackColor = true;
            this.rbColorDefault.CheckedChanged += new System.EventHandler(this.rbColorDefault_CheckedChanged);
            // 
            // panColorDefaultNormal
            // 
            this.panColorDefaultNormal.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panColorDefaultNormal.Location = new System.Drawing.Point(53, 157);
            this.panColorDefaultNormal.Name = "panColorDefaultNormal";
            this.panColorDefaultNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorDefaultNormal.TabIndex = 58;
            // 
            // panColorDefaultFocus
            // 
            this.panColorDefaultFocus.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panColorDefaultFocus.Location = new System.Drawing.Point(80, 157);
            this.panColorDefaultFocus.Name = "panColorDefaultFocus";
            this.panColorDefaultFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorDefaultFocus.TabIndex = 59;
            // 
            // lblColorDefault
            // 
            this.lblColorDefault.AutoSize = true;
            this.lblColorDefault.Location = new System.Drawing.Point(107, 157);
            this.lblColorDefault.Name = "lblColorDefault";
            this.lblColorDefault.Size = new System.Drawing.Size(67, 13);
            this.lblColorDefault.TabIndex = 60;
            this.lblColorDefault.Text = "Default color";
            // 
            // lblColorBlue
            // 
            this.lblColorBlue.AutoSize = true;
            this.lblColorBlue.Location = new System.Drawing.Point(107, 177);
            this.lblColorBlue.Name = "lblColorBlue";
            this.lblColorBlue.Size = new System.Drawing.Size(28, 13);
            this.lblColorBlue.TabIndex = 64;
            this.lblColorBlue.Text = "Blue";
            // 
            // panColorBlueFocus
            // 
            this.panColorBlueFocus.BackColor = System.Drawing.Color.CornflowerBlue;
            this.panColorBlueFocus.Location = new System.Drawing.Point(80, 177);
            this.panColorBlueFocus.Name = "panColorBlueFocus";
            this.panColorBlueFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorBlueFocus.TabIndex = 63;
            // 
            // panColorBlueNormal
            // 
            this.panColorBlueNormal.BackColor = System.Drawing.Color.LightBlue;
            this.panColorBlueNormal.Location = new System.Drawing.Point(53, 177);
            this.panColorBlueNormal.Name = "panColorBlueNormal";
            this.panColorBlueNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorBlueNormal.TabIndex = 62;
            // 
            // rbColorBlue
            // 
            this.rbColorBlue.AutoSize = true;
            this.rbColorBlue.Location = new System.Drawing.Point(33, 177);
            this.rbColorBlue.Name = "rbColorBlue";
            this.rbColorBlue.Size = new System.Drawing.Size(14, 13);
            this.rbColorBlue.TabIndex = 61;
            this.rbColorBlue.TabStop = true;
            this.rbColorBlue.UseVisualStyleBackColor = true;
            this.rbColorBlue.CheckedChanged += new System.EventHandler(this.rbColorBlue_CheckedChanged);
            // 
            // lblColorPurple
            // 
            this.lblColorPurple.AutoSize = true;
            this.lblColorPurple.Location = new System.Drawing.Point(107, 197);
            this.lblColorPurple.Name = "lblColorPurple";
            this.lblColorPurple.Size = new System.Drawing.Size(37, 13);
            this.lblColorPurple.TabIndex = 64;
            this.lblColorPurple.Text = "Purple";
            // 
            // panColorPurpleFocus
            // 
            this.panColorPurpleFocus.BackColor = System.Drawing.Color.Fuchsia;
            this.panColorPurpleFocus.Location = new System.Drawing.Point(80, 197);
            this.panColorPurpleFocus.Name = "panColorPurpleFocus";
            this.panColorPurpleFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorPurpleFocus.TabIndex = 63;
            // 
            // panColorPurpleNormal
            // 
            this.panColorPurpleNormal.BackColor = System.Drawing.Color.Plum;
            this.panColorPurpleNormal.Location = new System.Drawing.Point(53, 197);
            this.panColorPurpleNormal.Name = "panColorPurpleNormal";
            this.panColorPurpleNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorPurpleNormal.TabIndex = 62;
            // 
            // rbColorPurple
            // 
            this.rbColorPurple.AutoSize = true;
            this.rbColorPurple.Location = new System.Drawing.Point(33, 197);
            this.rbColorPurple.Name = "rbColorPurple";
            this.rbColorPurple.Size = new System.Drawing.Size(14, 13);
            this.rbColorPurple.TabIndex = 61;
            this.rbColorPurple.TabStop = true;
            this.rbColorPurple.UseVisualStyleBackColor = true;
            this.rbColorPurple.CheckedChanged += new System.EventHandler(this.rbColorPurple_CheckedChanged);
            // 
            // lblColorCyan
            // 
            this.lblColorCyan.AutoSize = true;
            this.lblColorCyan.Location = new System.Drawing.Point(107, 217);
            this.lblColorCyan.Name = "lblColorCyan";
            this.lblColorCyan.Size = new System.Drawing.Size(31, 13);
            this.lblColorCyan.TabIndex = 64;
            this.lblColorCyan.Text = "Cyan";
            // 
            // panColorCyanFocus
            // 
            this.panColorCyanFocus.BackColor = System.Drawing.Color.Aqua;
            this.panColorCyanFocus.Location = new System.Drawing.Point(80, 217);
            this.panColorCyanFocus.Name = "panColorCyanFocus";
            this.panColorCyanFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorCyanFocus.TabIndex = 63;
            // 
            // panColorCyanNormal
            // 
            this.panColorCyanNormal.BackColor = System.Drawing.Color.PaleTurquoise;
            this.panColorCyanNormal.Location = new System.Drawing.Point(53, 217);
            this.panColorCyanNormal.Name = "panColorCyanNormal";
            this.panColorCyanNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorCyanNormal.TabIndex = 62;
            // 
            // rbColorCyan
            // 
            this.rbColorCyan.AutoSize = true;
            this.rbColorCyan.Location = new System.Drawing.Point(33, 217);
            this.rbColorCyan.Name = "rbColorCyan";
            this.rbColorCyan.Size = new System.Drawing.Size(14, 13);
            this.rbColorCyan.TabIndex = 61;
            this.rbColorCyan.TabStop = true;
            this.rbColorCyan.UseVisualStyleBackColor = true;
            this.rbColorCyan.CheckedChanged += new System.EventHandler(this.rbColorCyan_CheckedChanged);
            // 
            // lblColorOrange
            // 
            this.lblColorOrange.AutoSize = true;
            this.lblColorOrange.Location = new System.Drawing.Point(107, 237);
            this.lblColorOrange.Name = "lblColorOrange";
            this.lblColorOrange.Size = new System.Drawing.Size(42, 13);
            this.lblColorOrange.TabIndex = 64;
            this.lblColorOrange.Text = "Orange";
            // 
            // panColorOrangeFocus
            // 
            this.panColorOrangeFocus.BackColor = System.Drawing.Color.Orange;
            this.panColorOrangeFocus.Location = new System.Drawing.Point(80, 237);
            this.panColorOrangeFocus.Name = "panColorOrangeFocus";
            this.panColorOrangeFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorOrangeFocus.TabIndex = 63;
            // 
            // panColorOrangeNormal
            // 
            this.panColorOrangeNormal.BackColor = System.Drawing.Color.BurlyWood;
            this.panColorOrangeNormal.Location = new System.Drawing.Point(53, 237);
            this.panColorOrangeNormal.Name = "panColorOrangeNormal";
            this.panColorOrangeNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorOrangeNormal.TabIndex = 62;
            // 
            // rbColorOrange
            // 
            this.rbColorOrange.AutoSize = true;
            this.rbColorOrange.Location = new System.Drawing.Point(33, 237);
            this.rbColorOrange.Name = "rbColorOrange";
            this.rbColorOrange.Size = new System.Drawing.Size(14, 13);
            this.rbColorOrange.TabIndex = 61;
            this.rbColorOrange.TabStop = true;
            this.rbColorOrange.UseVisualStyleBackColor = true;
            this.rbColorOrange.CheckedChanged += new System.EventHandler(this.rbColorOrange_CheckedChanged);
            // 
            // panNormalColor
            // 
            this.panNormalColor.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panNormalColor.Controls.Add(this.lblNormalColor);
            this.panNormalColor.Location = new System.Drawing.Point(33, 12);
            this.panNormalColor.Name = "panNormalColor";
            this.panNormalColor.Size = new System.Drawing.Size(111, 24);
            this.panNormalColor.TabIndex = 66;
            // 
            // lblNormalColor
            // 
            this.lblNormalColor.AutoSize = true;
            this.lblNormalColor.Location = new System.Drawing.Point(3, 7);
            this.lblNormalColor.Name = "lblNormalColor";
            this.lblNormalColor.Size = new System.Drawing.Size(67, 13);
            this.lblNormalColor.TabIndex = 67;
            this.lblNormalColor.Text = "Normal Color";
            // 
            // panFocusColor
            // 
            this.panFocusColor.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panFocusColor.Controls.Add(this.lblFocusColor);
            this.panFocusColor.Location = new System.Drawing.Point(33, 42);
            this.panFocusColor.Name = "panFocusColor";
            this.panFocusColor.Size = new System.Drawing.Size(111, 24);
            this.panFocusColor.TabIndex = 68;
            // 
            // lblFocusColor
            // 
            this.lblFocusColor.AutoSize = true;
            this.lblFocusColor.Location = new System.Drawing.Point(3, 7);
            this.lblFocusColor.Name = "lblFocusColor";
            this.lblFocusColor.Size = new System.Drawing.Size(63, 13);
            this.lblFocusColor.TabIndex = 67;
            this.lblFocusColor.Text = "Focus Color";
            // 
            // btnChooseNormal
            // 
            this.btnChooseNormal.Location = new System.Drawing.Point(169, 12);
            this.btnChooseNormal.Name = "btnChooseNormal";
            this.btnChooseNormal.Size = new System.Drawing.Size(125, 23);
            this.btnChooseNormal.TabIndex = 71;
            this.btnChooseNormal.Text = "Select Custom Color";
            this.btnChooseNormal.UseVisualStyleBackColor = true;
            this.btnChooseNormal.Click += new System.EventHandler(this.btnChooseNormal_Click);
            // 
            // btnChooseFocus
            // 
            this.btnChooseFocus.Location = new System.Drawing.Point(169, 44);
            this.btnChooseFocus.Name = "btnChooseFocus";
            this.btnChooseFocus.Size = new System.Drawing.Size(125, 23);
            this.btnChooseFocus.TabIndex = 72;
            this.btnChooseFocus.Text = "Select Custom Color";
            this.btnChooseFocus.UseVisualStyleBackColor = true;
            this.btnChooseFocus.Click += new System.EventHandler(this.btnChooseFocus_Click);
            // 
            // lblColorRed
            // 
            this.lblColorRed.AutoSize = true;
            this.lblColorRed.Location = new System.Drawing.Point(255, 158);
            this.lblColorRed.Name = "lblColorRed";
            this.lblColorRed.Size = new System.Drawing.Size(27, 13);
            this.lblColorRed.TabIndex = 68;
            this.lblColorRed.Text = "Red";
            // 
            // panColorRedNormal
            // 
            this.panColorRedNormal.BackColor = System.Drawing.Color.FromArgb(255, 153, 153);
            this.panColorRedNormal.Location = new System.Drawing.Point(201, 158);
            this.panColorRedNormal.Name = "panColorRedNormal";
            this.panColorRedNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorRedNormal.TabIndex = 67;
            // 
            // panColorRedFocus
            // 
            this.panColorRedFocus.BackColor = System.Drawing.Color.FromArgb(255, 51, 51);
            this.panColorRedFocus.Location = new System.Drawing.Point(228, 158);
            this.panColorRedFocus.Name = "panColorRedFocus";
            this.panColorRedFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorRedFocus.TabIndex = 66;
            // 
            // rbColorRed
            // 
            this.rbColorRed.AutoSize = true;
            this.rbColorRed.Location = new System.Drawing.Point(181, 159);
            this.rbColorRed.Name = "rbColorRed";
            this.rbColorRed.Size = new System.Drawing.Size(14, 13);
            this.rbColorRed.TabIndex = 65;
            this.rbColorRed.TabStop = true;
            this.rbColorRed.UseVisualStyleBackColor = true;
            this.rbColorRed.CheckedChanged += new System.EventHandler(this.rbColorRed_CheckedChanged);
            // 
            // lblColorGreen
            // 
            this.lblColorGreen.AutoSize = true;
            this.lblColorGreen.Location = new System.Drawing.Point(255, 178);
            this.lblColorGreen.Name = "lblColorGreen";
            this.lblColorGreen.Size = new System.Drawing.Size(36, 13);
            this.lblColorGreen.TabIndex = 81;
            this.lblColorGreen.Text = "Green";
            // 
            // panColorGreenNormal
            // 
            this.panColorGreenNormal.BackColor = System.Drawing.Color.FromArgb(153, 255, 153);
            this.panColorGreenNormal.Location = new System.Drawing.Point(201, 178);
            this.panColorGreenNormal.Name = "panColorGreenNormal";
            this.panColorGreenNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorGreenNormal.TabIndex = 78;
            // 
            // panColorGreenFocus
            // 
            this.panColorGreenFocus.BackColor = System.Drawing.Color.FromArgb(51, 204, 0);
            this.panColorGreenFocus.Location = new System.Drawing.Point(228, 178);
            this.panColorGreenFocus.Name = "panColorGreenFocus";
            this.panColorGreenFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorGreenFocus.TabIndex = 75;
            // 
            // rbColorGreen
            // 
            this.rbColorGreen.AutoSize = true;
            this.rbColorGreen.Location = new System.Drawing.Point(181, 178);
            this.rbColorGreen.Name = "rbColorGreen";
            this.rbColorGreen.Size = new System.Drawing.Size(14, 13);
            this.rbColorGreen.TabIndex = 72;
            this.rbColorGreen.TabStop = true;
            this.rbColorGreen.UseVisualStyleBackColor = true;
            this.rbColorGreen.CheckedChanged += new System.EventHandler(this.rbColorGreen_CheckedChanged);
            // 
            // lblColorYellow
            // 
            this.lblColorYellow.AutoSize = true;
            this.lblColorYellow.Location = new System.Drawing.Point(255, 198);
            this.lblColorYellow.Name = "lblColorYellow";
            this.lblColorYellow.Size = new System.Drawing.Size(38, 13);
            this.lblColorYellow.TabIndex = 82;
            this.lblColorYellow.Text = "Yellow";
            // 
            // panColorYellowNormal
            // 
            this.panColorYellowNormal.BackColor = System.Drawing.Color.FromArgb(255, 255, 102);
            this.panColorYellowNormal.Location = new System.Drawing.Point(201, 198);
            this.panColorYellowNormal.Name = "panColorYellowNormal";
            this.panColorYellowNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorYellowNormal.TabIndex = 80;
            // 
            // panColorYellowFocus
            // 
            this.panColorYellowFocus.BackColor = System.Drawing.Color.FromArgb(255, 255, 0);
            this.panColorYellowFocus.Location = new System.Drawing.Point(228, 198);
            this.panColorYellowFocus.Name = "panColorYellowFocus";
            this.panColorYellowFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorYellowFocus.TabIndex = 76;
            // 
            // rbColorYellow
            // 
            this.rbColorYellow.AutoSize = true;
            this.rbColorYellow.Location = new System.Drawing.Point(181, 198);
            this.rbColorYellow.Name = "rbColorYellow";
            this.rbColorYellow.Size = new System.Drawing.Size(14, 13);
            this.rbColorYellow.TabIndex = 69;
            this.rbColorYellow.TabStop = true;
            this.rbColorYellow.UseVisualStyleBackColor = true;
            this.rbColorYellow.CheckedChanged += new System.EventHandler(this.rbColorYellow_CheckedChanged);
            // 
            // lblColorViolet
            // 
            this.lblColorViolet.AutoSize = true;
            this.lblColorViolet.Location = new System.Drawing.Point(255, 218);
            this.lblColorViolet.Name = "lblColorViolet";
            this.lblColorViolet.Size = new System.Drawing.Size(33, 13);
            this.lblColorViolet.TabIndex = 83;
            this.lblColorViolet.Text = "Violet";
            // 
            // panColorVioletNormal
            // 
            this.panColorVioletNormal.BackColor = System.Drawing.Color.Violet;
            this.panColorVioletNormal.Location = new System.Drawing.Point(201, 218);
            this.panColorVioletNormal.Name = "panColorVioletNormal";
            this.panColorVioletNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorVioletNormal.TabIndex = 79;
            // 
            // panColorVioletFocus
            // 
            this.panColorVioletFocus.BackColor = System.Drawing.Color.DarkViolet;
            this.panColorVioletFocus.Location = new System.Drawing.Point(228, 218);
            this.panColorVioletFocus.Name = "panColorVioletFocus";
            this.panColorVioletFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorVioletFocus.TabIndex = 73;
            // 
            // rbColorViolet
            // 
            this.rbColorViolet.AutoSize = true;
            this.rbColorViolet.Location = new System.Drawing.Point(181, 218);
            this.rbColorViolet.Name = "rbColorViolet";
            this.rbColorViolet.Size = new System.Drawing.Size(14, 13);
            this.rbColorViolet.TabIndex = 71;
            this.rbColorViolet.TabStop = true;
            this.rbColorViolet.UseVisualStyleBackColor = true;
            this.rbColorViolet.CheckedChanged += new System.EventHandler(this.rbColorViolet_CheckedChanged);
            // 
            // lblColorGrey
            // 
            this.lblColorGrey.AutoSize = true;
            this.lblColorGrey.Location = new System.Drawing.Point(255, 238);
            this.lblColorGrey.Name = "lblColorGrey";
            this.lblColorGrey.Size = new System.Drawing.Size(29, 13);
            this.lblColorGrey.TabIndex = 84;
            this.lblColorGrey.Text = "Grey";
            // 
            // panColorGreyNormal
            // 
            this.panColorGreyNormal.BackColor = System.Drawing.Color.Silver;
            this.panColorGreyNormal.Location = new System.Drawing.Point(201, 238);
            this.panColorGreyNormal.Name = "panColorGreyNormal";
            this.panColorGreyNormal.Size = new System.Drawing.Size(21, 14);
            this.panColorGreyNormal.TabIndex = 77;
            // 
            // panColorGreyFocus
            // 
            this.panColorGreyFocus.BackColor = System.Drawing.Color.Gray;
            this.panColorGreyFocus.Location = new System.Drawing.Point(228, 238);
            this.panColorGreyFocus.Name = "panColorGreyFocus";
            this.panColorGreyFocus.Size = new System.Drawing.Size(21, 14);
            this.panColorGreyFocus.TabIndex = 74;
            // 
            // rbColorGrey
            // 
            this.rbColorGrey.AutoSize = true;
            this.rbColorGrey.Location = new System.Drawing.Point(181, 238);
            this.rbColorGrey.Name = "rbColorGrey";
            this.rbColorGrey.Size = new System.Drawing.Size(14, 13);
            this.rbColorGrey.TabIndex = 70;
            this.rbColorGrey.TabStop = true;
            this.rbColorGrey.UseVisualStyleBackColor = true;
            this.rbColorGrey.CheckedChanged += new System.EventHandler(this.rbColorGrey_CheckedChanged);
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 10;
            this.trackBar1.Location = new System.Drawing.Point(169, 73);
            this.trackBar1.Maximum = 255;
            this.trackBar1.Minimum = 20;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(125, 42);
            this.trackBar1.SmallChange = 10;
            this.trackBar1.TabIndex = 85;
            this.trackBar1.TickFrequency = 10;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Value = 255;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 86;
            this.label1.Text = "Transparency Level:";
            // 
            // ColorSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 342);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.btnChooseNormal);
            this.Controls.Add(this.btnChooseFocus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.panNormalColor);
            this.Controls.Add(this.panFocusColor);
            this.Controls.Add(this.lblPredefinedTitle);
            this.Controls.Add(this.lblColorDefault);
            this.Controls.Add(this.panColorDefaultNormal);
            this.Controls.Add(this.panColorDefaultFocus);
            this.Controls.Add(this.rbColorDefault);
            this.Controls.Add(this.lblColorBlue);
            this.Controls.Add(this.panColorBlueNormal);
            this.Controls.Add(this.panColorBlueFocus);
            this.Controls.Add(this.rbColorBlue);
            this.Controls.Add(this.lblColorPurple);
            this.Controls.Add(this.panColorPurpleNormal);
            this.Controls.Add(this.panColorPurpleFocus);
            this.Controls.Add(this.rbColorPurple);
            this.Controls.Add(this.lblColorCyan);
            this.Controls.Add(this.panColorCyanNormal);
            this.Controls.Add(this.panColorCyanFocus);
            this.Controls.Add(this.rbColorCyan);
            this.Controls.Add(this.lblColorOrange);
            this.Controls.Add(this.panColorOrangeNormal);
            this.Controls.Add(this.panColorOrangeFocus);
            this.Controls.Add(this.rbColorOrange);
            this.Controls.Add(this.lblColorRed);
            this.Controls.Add(this.panColorRedNormal);
            this.Controls.Add(this.panColorRedFocus);
            this.Controls.Add(this.rbColorRed);
            this.Controls.Add(this.lblColorGreen);
            this.Controls.Add(this.panColorGreenNormal);
            this.Controls.Add(this.panColorGreenFocus);
            this.Controls.Add(this.rbColorGreen);
            this.Controls.Add(this.lblColorYellow);
            this.Controls.Add(this.panColorYellowNormal);
            this.Controls.Add(this.panColorYellowFocus);
            this.Controls.Add(this.rbColorYellow);
            this.Controls.Add(this.lblColorViolet);
            this.Controls.Add(this.panColorVioletNormal);
            this.Controls.Add(this.panColorVioletFocus);
            this.Controls.Add(this.rbColorViolet);
            this.Controls.Add(this.lblColorGrey);
            this.Controls.Add(this.panColorGreyNormal);
            this.Controls.Add(this.panColorGreyFocus);
            this.Controls.Add(this.rbColorGrey);
            this.MinimumSize = new System.Drawing.Size(331, 272);
            this.Name = "ColorSelector";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Reservation Color";
            this.Load += new System.EventHandler(this.ColorSelector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panNormalColor.ResumeLayout(false);
            this.panNormalColor.PerformLayout();
            this.panFocusColor.ResumeLayout(false);
            this.panFocusColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XButton btnSave;
        private System.Windows.Forms.Label lblPredefinedTitle;
        private System.Windows.Forms.RadioButton rbColorDefault;
        private System.Windows.Forms.Panel panColorDefaultNormal;
        private System.Windows.Forms.Panel panColorDefaultFocus;
        private System.Windows.Forms.Label lblColorDefault;
        private System.Windows.Forms.Label lblColorBlue;
        private System.Windows.Forms.Panel panColorBlueFocus;
        private System.Windows.Forms.Panel panColorBlueNormal;
        private System.Windows.Forms.RadioButton rbColorBlue;
        private System.Windows.Forms.Label lblColorPurple;
        private System.Windows.Forms.Panel panColorPurpleFocus;
        private System.Windows.Forms.Panel panColorPurpleNormal;
        private System.Windows.Forms.RadioButton rbColorPurple;
        private System.Windows.Forms.Label lblColorCyan;
        private System.Windows.Forms.Panel panColorCyanFocus;
        private System.Windows.Forms.Panel panColorCyanNormal;
        private System.Windows.Forms.RadioButton rbColorCyan;
        private System.Windows.Forms.Label lblColorOrange;
        private System.Windows.Forms.Panel panColorOrangeFocus;
        private System.Windows.Forms.Panel panColorOrangeNormal;
        private System.Windows.Forms.RadioButton rbColorOrange;
        private System.Windows.Forms.Panel panNormalColor;
        private System.Windows.Forms.Label lblNormalColor;
        private System.Windows.Forms.Panel panFocusColor;
        private System.Windows.Forms.Label lblFocusColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button btnChooseNormal;
        private System.Windows.Forms.Button btnChooseFocus;
        private System.Windows.Forms.Label lblColorRed;
        private System.Windows.Forms.Panel panColorRedNormal;
        private System.Windows.Forms.Panel panColorRedFocus;
        private System.Windows.Forms.RadioButton rbColorRed;
        private System.Windows.Forms.Label lblColorGreen;
        private System.Windows.Forms.Panel panColorGreenNormal;
        private System.Windows.Forms.Panel panColorGreenFocus;
        private System.Windows.Forms.RadioButton rbColorGreen;
        private System.Windows.Forms.Label lblColorYellow;
        private System.Windows.Forms.Panel panColorYellowNormal;
        private System.Windows.Forms.Panel panColorYellowFocus;
        private System.Windows.Forms.RadioButton rbColorYellow;
        private System.Windows.Forms.Label lblColorViolet;
        private System.Windows.Forms.Panel panColorVioletNormal;
        private System.Windows.Forms.Panel panColorVioletFocus;
        private System.Windows.Forms.RadioButton rbColorViolet;
        private System.Windows.Forms.Label lblColorGrey;
        private System.Windows.Forms.Panel panColorGreyNormal;
        private System.Windows.Forms.Panel panColorGreyFocus;
        private System.Windows.Forms.RadioButton rbColorGrey;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label label1;
    }
}
