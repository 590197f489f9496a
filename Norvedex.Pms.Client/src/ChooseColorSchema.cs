/*
 * Shows a modal dialog of radio buttons, each holding a colour code string in its Tag, and saves
 * the chosen code as the "ColorSchema" property setting. The constructor reads the stored code and
 * checks the button whose tag matches it. The OK handler reads the checked button's tag and writes
 * it back before calling Save. Both methods trim and lowercase tags before using them, so the code
 * that is stored and the tags it is matched against stay in the same form. ShowPopup is the entry
 * point and disposes the form once it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class ChooseColorSchema : PmsForm
    {
        /// <summary>
        /// Must stay equal to the Blue 1 radio button's tag so the default pre-selects that button.
        /// </summary>
        private const string BlueTheme = "013eaf";

        private System.ComponentModel.IContainer components;

		#region Dispose, Designer

        /// <summary>
        /// Releases the designer container only when disposing explicitly and when it exists, then
        /// lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private XLabel xLabel1;
        private Button btnCancel;
        private Button btnOK;
        private Panel panel1;
        private XTableLayoutPanel tblColorSelectors;
        private XRadioButton rbRed;
        private XRadioButton rbBlue1;
        private XRadioButton rbGreen;
        private XRadioButton rbGray;
        private XRadioButton rbBeige;
        private XRadioButton rbDarkGray;
        private GroupBox groupBox1;
		private Panel panel2;
        private Label label1;
        private Panel panel3;
        private Label label2;
        private GroupBox groupBox2;
        private Panel panel6;
        private Label label5;
        private GroupBox groupBox5;
        private Panel panel7;
        private Label label6;
        private GroupBox groupBox6;
        private Panel panel8;
        private Label label7;
        private GroupBox groupBox7;
        private Panel panel4;
        private Label label3;
        private GroupBox groupBox3;
        private Panel panel5;
        private Label label4;
        private GroupBox groupBox4;
        private XRadioButton rbBlue3;
        private XRadioButton rbBlue2;
        private XRadioButton xRadioButton3;
        private XRadioButton xRadioButton2;
        private XRadioButton xRadioButton1;
        private XRadioButton xRadioButton13;
        private XRadioButton xRadioButton12;
        private XRadioButton xRadioButton11;
        private XRadioButton xRadioButton10;
        private XRadioButton xRadioButton9;
        private XRadioButton xRadioButton8;
        private XRadioButton xRadioButton7;
        private XRadioButton xRadioButton6;
        private XRadioButton xRadioButton5;
        private XRadioButton xRadioButton4;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseColorSchema));
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tblColorSelectors = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xRadioButton13 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton12 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton11 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton10 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton9 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton8 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton7 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton6 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton5 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton4 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton3 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton2 = new Norvedex.Common.UI.Win.XRadioButton();
            this.xRadioButton1 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbBlue3 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbBlue2 = new Norvedex.Common.UI.Win.XRadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbRed = new Norvedex.Common.UI.Win.XRadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbBlue1 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbGreen = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbGray = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbBeige = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDarkGray = new Norvedex.Common.UI.Win.XRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.tblColorSelectors.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // xLabel1
            // 
            this.xLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.xLabel1.Location = new System.Drawing.Point(0, 0);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(418, 32);
            this.xLabel1.TabIndex = 1;
            this.xLabel1.Text = "Select from the color options below to change the button and header image colors" +
                ".";
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(355, 608);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(274, 608);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.tblColorSelectors);
            this.panel1.Controls.Add(this.xLabel1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(418, 590);
            this.panel1.TabIndex = 10;
            // 
            // tblColorSelectors
            // 
            this.tblColorSelectors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblColorSelectors.ColumnCount = 5;
            this.tblColorSelectors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblColorSelectors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblColorSelectors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblColorSelectors.Controls.Add(this.xRadioButton13, 4, 13);
            this.tblColorSelectors.Controls.Add(this.xRadioButton12, 4, 11);
            this.tblColorSelectors.Controls.Add(this.xRadioButton11, 2, 11);
            this.tblColorSelectors.Controls.Add(this.xRadioButton10, 4, 9);
            this.tblColorSelectors.Controls.Add(this.xRadioButton9, 2, 9);
            this.tblColorSelectors.Controls.Add(this.xRadioButton8, 0, 9);
            this.tblColorSelectors.Controls.Add(this.xRadioButton7, 4, 7);
            this.tblColorSelectors.Controls.Add(this.xRadioButton6, 2, 7);
            this.tblColorSelectors.Controls.Add(this.xRadioButton5, 0, 7);
            this.tblColorSelectors.Controls.Add(this.xRadioButton4, 4, 5);
            this.tblColorSelectors.Controls.Add(this.xRadioButton3, 2, 5);
            this.tblColorSelectors.Controls.Add(this.xRadioButton2, 4, 3);
            this.tblColorSelectors.Controls.Add(this.xRadioButton1, 2, 3);
            this.tblColorSelectors.Controls.Add(this.rbBlue3, 4, 1);
            this.tblColorSelectors.Controls.Add(this.rbBlue2, 2, 1);
            this.tblColorSelectors.Controls.Add(this.panel3, 0, 6);
            this.tblColorSelectors.Controls.Add(this.panel6, 0, 8);
            this.tblColorSelectors.Controls.Add(this.panel7, 0, 10);
            this.tblColorSelectors.Controls.Add(this.panel8, 0, 12);
            this.tblColorSelectors.Controls.Add(this.panel4, 0, 4);
            this.tblColorSelectors.Controls.Add(this.panel5, 0, 0);
            this.tblColorSelectors.Controls.Add(this.rbRed, 0, 5);
            this.tblColorSelectors.Controls.Add(this.panel2, 0, 2);
            this.tblColorSelectors.Controls.Add(this.rbBlue1, 0, 1);
            this.tblColorSelectors.Controls.Add(this.rbGreen, 0, 3);
            this.tblColorSelectors.Controls.Add(this.rbGray, 0, 13);
            this.tblColorSelectors.Controls.Add(this.rbBeige, 0, 11);
            this.tblColorSelectors.Controls.Add(this.rbDarkGray, 2, 13);
            this.tblColorSelectors.Location = new System.Drawing.Point(0, 32);
            this.tblColorSelectors.Name = "tblColorSelectors";
            this.tblColorSelectors.RowCount = 14;
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblColorSelectors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tblColorSelectors.Size = new System.Drawing.Size(418, 558);
            this.tblColorSelectors.TabIndex = 8;
            // 
            // xRadioButton13
            // 
            this.xRadioButton13.AutoSize = true;
            this.xRadioButton13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton13.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton13.Image")));
            this.xRadioButton13.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton13.Location = new System.Drawing.Point(294, 497);
            this.xRadioButton13.Name = "xRadioButton13";
            this.xRadioButton13.Size = new System.Drawing.Size(121, 58);
            this.xRadioButton13.TabIndex = 27;
            this.xRadioButton13.TabStop = true;
            this.xRadioButton13.Tag = "7788aa";
            this.xRadioButton13.Text = "Gray 3";
            this.xRadioButton13.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton13.UseVisualStyleBackColor = true;
            // 
            // xRadioButton12
            // 
            this.xRadioButton12.AutoSize = true;
            this.xRadioButton12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton12.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton12.Image")));
            this.xRadioButton12.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton12.Location = new System.Drawing.Point(294, 418);
            this.xRadioButton12.Name = "xRadioButton12";
            this.xRadioButton12.Size = new System.Drawing.Size(121, 53);
            this.xRadioButton12.TabIndex = 26;
            this.xRadioButton12.TabStop = true;
            this.xRadioButton12.Tag = "888866";
            this.xRadioButton12.Text = "Brown 3";
            this.xRadioButton12.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton12.UseVisualStyleBackColor = true;
            // 
            // xRadioButton11
            // 
            this.xRadioButton11.AutoSize = true;
            this.xRadioButton11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton11.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton11.Image")));
            this.xRadioButton11.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton11.Location = new System.Drawing.Point(148, 418);
            this.xRadioButton11.Name = "xRadioButton11";
            this.xRadioButton11.Size = new System.Drawing.Size(120, 53);
            this.xRadioButton11.TabIndex = 25;
            this.xRadioButton11.TabStop = true;
            this.xRadioButton11.Tag = "736357";
            this.xRadioButton11.Text = "Brown 2";
            this.xRadioButton11.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton11.UseVisualStyleBackColor = true;
            // 
            // xRadioButton10
            // 
            this.xRadioButton10.AutoSize = true;
            this.xRadioButton10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton10.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton10.Image")));
            this.xRadioButton10.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton10.Location = new System.Drawing.Point(294, 339);
            this.xRadioButton10.Name = "xRadioButton10";
            this.xRadioButton10.Size = new System.Drawing.Size(121, 53);
            this.xRadioButton10.TabIndex = 24;
            this.xRadioButton10.TabStop = true;
            this.xRadioButton10.Tag = "885f6c";
            this.xRadioButton10.Text = "Purple 3";
            this.xRadioButton10.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton10.UseVisualStyleBackColor = true;
            // 
            // xRadioButton9
            // 
            this.xRadioButton9.AutoSize = true;
            this.xRadioButton9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton9.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton9.Image")));
            this.xRadioButton9.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton9.Location = new System.Drawing.Point(148, 339);
            this.xRadioButton9.Name = "xRadioButton9";
            this.xRadioButton9.Size = new System.Drawing.Size(120, 53);
            this.xRadioButton9.TabIndex = 23;
            this.xRadioButton9.TabStop = true;
            this.xRadioButton9.Tag = "5c2a47";
            this.xRadioButton9.Text = "Purple 2";
            this.xRadioButton9.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton9.UseVisualStyleBackColor = true;
            // 
            // xRadioButton8
            // 
            this.xRadioButton8.AutoSize = true;
            this.xRadioButton8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton8.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton8.Image")));
            this.xRadioButton8.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton8.Location = new System.Drawing.Point(3, 339);
            this.xRadioButton8.Name = "xRadioButton8";
            this.xRadioButton8.Size = new System.Drawing.Size(119, 53);
            this.xRadioButton8.TabIndex = 22;
            this.xRadioButton8.TabStop = true;
            this.xRadioButton8.Tag = "9378d1";
            this.xRadioButton8.Text = "Purple 1";
            this.xRadioButton8.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton8.UseVisualStyleBackColor = true;
            // 
            // xRadioButton7
            // 
            this.xRadioButton7.AutoSize = true;
            this.xRadioButton7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton7.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton7.Image")));
            this.xRadioButton7.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton7.Location = new System.Drawing.Point(294, 260);
            this.xRadioButton7.Name = "xRadioButton7";
            this.xRadioButton7.Size = new System.Drawing.Size(121, 53);
            this.xRadioButton7.TabIndex = 21;
            this.xRadioButton7.TabStop = true;
            this.xRadioButton7.Tag = "fffc3b";
            this.xRadioButton7.Text = "Yellow 3";
            this.xRadioButton7.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton7.UseVisualStyleBackColor = true;
            // 
            // xRadioButton6
            // 
            this.xRadioButton6.AutoSize = true;
            this.xRadioButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton6.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton6.Image")));
            this.xRadioButton6.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton6.Location = new System.Drawing.Point(148, 260);
            this.xRadioButton6.Name = "xRadioButton6";
            this.xRadioButton6.Size = new System.Drawing.Size(120, 53);
            this.xRadioButton6.TabIndex = 20;
            this.xRadioButton6.TabStop = true;
            this.xRadioButton6.Tag = "edac00";
            this.xRadioButton6.Text = "Yellow 2";
            this.xRadioButton6.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton6.UseVisualStyleBackColor = true;
            // 
            // xRadioButton5
            // 
            this.xRadioButton5.AutoSize = true;
            this.xRadioButton5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton5.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton5.Image")));
            this.xRadioButton5.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton5.Location = new System.Drawing.Point(3, 260);
            this.xRadioButton5.Name = "xRadioButton5";
            this.xRadioButton5.Size = new System.Drawing.Size(119, 53);
            this.xRadioButton5.TabIndex = 19;
            this.xRadioButton5.TabStop = true;
            this.xRadioButton5.Tag = "eed759";
            this.xRadioButton5.Text = "Yellow 1";
            this.xRadioButton5.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton5.UseVisualStyleBackColor = true;
            // 
            // xRadioButton4
            // 
            this.xRadioButton4.AutoSize = true;
            this.xRadioButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton4.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton4.Image")));
            this.xRadioButton4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton4.Location = new System.Drawing.Point(294, 181);
            this.xRadioButton4.Name = "xRadioButton4";
            this.xRadioButton4.Size = new System.Drawing.Size(121, 53);
            this.xRadioButton4.TabIndex = 18;
            this.xRadioButton4.TabStop = true;
            this.xRadioButton4.Tag = "ea2f3a";
            this.xRadioButton4.Text = "Red 3";
            this.xRadioButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton4.UseVisualStyleBackColor = true;
            // 
            // xRadioButton3
            // 
            this.xRadioButton3.AutoSize = true;
            this.xRadioButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton3.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton3.Image")));
            this.xRadioButton3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton3.Location = new System.Drawing.Point(148, 181);
            this.xRadioButton3.Name = "xRadioButton3";
            this.xRadioButton3.Size = new System.Drawing.Size(120, 53);
            this.xRadioButton3.TabIndex = 17;
            this.xRadioButton3.TabStop = true;
            this.xRadioButton3.Tag = "dd5533";
            this.xRadioButton3.Text = "Red 2";
            this.xRadioButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton3.UseVisualStyleBackColor = true;
            // 
            // xRadioButton2
            // 
            this.xRadioButton2.AutoSize = true;
            this.xRadioButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton2.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton2.Image")));
            this.xRadioButton2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton2.Location = new System.Drawing.Point(294, 102);
            this.xRadioButton2.Name = "xRadioButton2";
            this.xRadioButton2.Size = new System.Drawing.Size(121, 53);
            this.xRadioButton2.TabIndex = 16;
            this.xRadioButton2.TabStop = true;
            this.xRadioButton2.Tag = "879637";
            this.xRadioButton2.Text = "Green 3";
            this.xRadioButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton2.UseVisualStyleBackColor = true;
            // 
            // xRadioButton1
            // 
            this.xRadioButton1.AutoSize = true;
            this.xRadioButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xRadioButton1.Image = ((System.Drawing.Image)(resources.GetObject("xRadioButton1.Image")));
            this.xRadioButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.xRadioButton1.Location = new System.Drawing.Point(148, 102);
            this.xRadioButton1.Name = "xRadioButton1";
            this.xRadioButton1.Size = new System.Drawing.Size(120, 53);
            this.xRadioButton1.TabIndex = 15;
            this.xRadioButton1.TabStop = true;
            this.xRadioButton1.Tag = "7aa296";
            this.xRadioButton1.Text = "Green 2";
            this.xRadioButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.xRadioButton1.UseVisualStyleBackColor = true;
            // 
            // rbBlue3
            // 
            this.rbBlue3.AutoSize = true;
            this.rbBlue3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbBlue3.Image = ((System.Drawing.Image)(resources.GetObject("rbBlue3.Image")));
            this.rbBlue3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBlue3.Location = new System.Drawing.Point(294, 23);
            this.rbBlue3.Name = "rbBlue3";
            this.rbBlue3.Size = new System.Drawing.Size(121, 53);
            this.rbBlue3.TabIndex = 14;
            this.rbBlue3.TabStop = true;
            this.rbBlue3.Tag = "0c1240";
            this.rbBlue3.Text = "Blue 3";
            this.rbBlue3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbBlue3.UseVisualStyleBackColor = true;
            // 
            // rbBlue2
            // 
            this.rbBlue2.AutoSize = true;
            this.rbBlue2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbBlue2.Image = ((System.Drawing.Image)(resources.GetObject("rbBlue2.Image")));
            this.rbBlue2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBlue2.Location = new System.Drawing.Point(148, 23);
            this.rbBlue2.Name = "rbBlue2";
            this.rbBlue2.Size = new System.Drawing.Size(120, 53);
            this.rbBlue2.TabIndex = 13;
            this.rbBlue2.TabStop = true;
            this.rbBlue2.Tag = "0f9efc";
            this.rbBlue2.Text = "Blue 2";
            this.rbBlue2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbBlue2.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel3, 5);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 240);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(412, 14);
            this.panel3.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Yellow";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(15, 10);
            this.groupBox2.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(394, 2);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            // 
            // panel6
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel6, 5);
            this.panel6.Controls.Add(this.label5);
            this.panel6.Controls.Add(this.groupBox5);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(3, 319);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(412, 14);
            this.panel6.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0, 1);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Purple";
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Location = new System.Drawing.Point(15, 10);
            this.groupBox5.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(394, 2);
            this.groupBox5.TabIndex = 9;
            this.groupBox5.TabStop = false;
            // 
            // panel7
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel7, 5);
            this.panel7.Controls.Add(this.label6);
            this.panel7.Controls.Add(this.groupBox6);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(3, 398);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(412, 14);
            this.panel7.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 1);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Brown";
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox6.Location = new System.Drawing.Point(15, 10);
            this.groupBox6.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(394, 2);
            this.groupBox6.TabIndex = 9;
            this.groupBox6.TabStop = false;
            // 
            // panel8
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel8, 5);
            this.panel8.Controls.Add(this.label7);
            this.panel8.Controls.Add(this.groupBox7);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(3, 477);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(412, 14);
            this.panel8.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Gray";
            // 
            // groupBox7
            // 
            this.groupBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox7.Location = new System.Drawing.Point(15, 10);
            this.groupBox7.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(394, 2);
            this.groupBox7.TabIndex = 9;
            this.groupBox7.TabStop = false;
            // 
            // panel4
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel4, 5);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.groupBox3);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 161);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(412, 14);
            this.panel4.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Red";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Location = new System.Drawing.Point(15, 10);
            this.groupBox3.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(394, 2);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            // 
            // panel5
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel5, 5);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.groupBox4);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(3, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(412, 14);
            this.panel5.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 1);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Blue";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Location = new System.Drawing.Point(15, 10);
            this.groupBox4.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(394, 2);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            // 
            // rbRed
            // 
            this.rbRed.AutoSize = true;
            this.rbRed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbRed.Image = ((System.Drawing.Image)(resources.GetObject("rbRed.Image")));
            this.rbRed.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbRed.Location = new System.Drawing.Point(3, 181);
            this.rbRed.Name = "rbRed";
            this.rbRed.Size = new System.Drawing.Size(119, 53);
            this.rbRed.TabIndex = 1;
            this.rbRed.TabStop = true;
            this.rbRed.Tag = "b6292f";
            this.rbRed.Text = "Red 1";
            this.rbRed.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbRed.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.tblColorSelectors.SetColumnSpan(this.panel2, 5);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(412, 14);
            this.panel2.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Green";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(15, 10);
            this.groupBox1.MaximumSize = new System.Drawing.Size(1000, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(394, 2);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // rbBlue1
            // 
            this.rbBlue1.AutoSize = true;
            this.rbBlue1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbBlue1.Image = ((System.Drawing.Image)(resources.GetObject("rbBlue1.Image")));
            this.rbBlue1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBlue1.Location = new System.Drawing.Point(3, 23);
            this.rbBlue1.Name = "rbBlue1";
            this.rbBlue1.Size = new System.Drawing.Size(119, 53);
            this.rbBlue1.TabIndex = 0;
            this.rbBlue1.TabStop = true;
            this.rbBlue1.Tag = "013eaf";
            this.rbBlue1.Text = "Blue 1";
            this.rbBlue1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbBlue1.UseVisualStyleBackColor = true;
            // 
            // rbGreen
            // 
            this.rbGreen.AutoSize = true;
            this.rbGreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbGreen.Image = ((System.Drawing.Image)(resources.GetObject("rbGreen.Image")));
            this.rbGreen.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbGreen.Location = new System.Drawing.Point(3, 102);
            this.rbGreen.Name = "rbGreen";
            this.rbGreen.Size = new System.Drawing.Size(119, 53);
            this.rbGreen.TabIndex = 4;
            this.rbGreen.TabStop = true;
            this.rbGreen.Tag = "a4d868";
            this.rbGreen.Text = "Green 1";
            this.rbGreen.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbGreen.UseVisualStyleBackColor = true;
            // 
            // rbGray
            // 
            this.rbGray.AutoSize = true;
            this.rbGray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbGray.Image = ((System.Drawing.Image)(resources.GetObject("rbGray.Image")));
            this.rbGray.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbGray.Location = new System.Drawing.Point(3, 497);
            this.rbGray.Name = "rbGray";
            this.rbGray.Size = new System.Drawing.Size(119, 58);
            this.rbGray.TabIndex = 6;
            this.rbGray.TabStop = true;
            this.rbGray.Tag = "a69d95";
            this.rbGray.Text = "Gray 1";
            this.rbGray.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbGray.UseVisualStyleBackColor = true;
            // 
            // rbBeige
            // 
            this.rbBeige.AutoSize = true;
            this.rbBeige.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbBeige.Image = ((System.Drawing.Image)(resources.GetObject("rbBeige.Image")));
            this.rbBeige.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBeige.Location = new System.Drawing.Point(3, 418);
            this.rbBeige.Name = "rbBeige";
            this.rbBeige.Size = new System.Drawing.Size(119, 53);
            this.rbBeige.TabIndex = 7;
            this.rbBeige.TabStop = true;
            this.rbBeige.Tag = "ddbb88";
            this.rbBeige.Text = "Brown 1";
            this.rbBeige.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbBeige.UseVisualStyleBackColor = true;
            // 
            // rbDarkGray
            // 
            this.rbDarkGray.AutoSize = true;
            this.rbDarkGray.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbDarkGray.Image = ((System.Drawing.Image)(resources.GetObject("rbDarkGray.Image")));
            this.rbDarkGray.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbDarkGray.Location = new System.Drawing.Point(148, 497);
            this.rbDarkGray.Name = "rbDarkGray";
            this.rbDarkGray.Size = new System.Drawing.Size(120, 58);
            this.rbDarkGray.TabIndex = 8;
            this.rbDarkGray.TabStop = true;
            this.rbDarkGray.Tag = "777788";
            this.rbDarkGray.Text = "Gray 2";
            this.rbDarkGray.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbDarkGray.UseVisualStyleBackColor = true;
            // 
            // ChooseColorSchema
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(442, 643);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimumSize = new System.Drawing.Size(450, 670);
            this.Name = "ChooseColorSchema";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Custom);
            this.Text = "Choose Custom Color";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tblColorSelectors.ResumeLayout(false);
            this.tblColorSelectors.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

		public ChooseColorSchema() 
        {
			InitializeComponent();

            // The "ChooseColorSchema" key names this form's stored layout in the user settings;
            // the designer marks the form for persisted layout.
            LoadFormPositions("ChooseColorSchema", Session.UserSettings);

            // A missing company attribute falls back to the blue theme, so a fresh company opens
            // with Blue 1 pre-selected. If the stored value matches no tag, no button is checked.
            MetaAttribute attr = MetaAttribute.Get(Session.State.Token, MetaCategory.PropertySettings, "ColorSchema");
            // Stored codes and tags are both lowercased before comparing, so a code saved in upper
            // case still selects its button.
            string currentTheme = (attr != null) ? attr.StringValue.ToLower() : BlueTheme;
            // Only radio buttons directly inside the table are searched; the header panels are
            // skipped by the type check. The first tag match wins.
            foreach (object o in this.tblColorSelectors.Controls)
            {
                XRadioButton rb = o as XRadioButton;
                if (rb != null)
                {
                    string themeTag = rb.Tag as string;
                    // The stored value is lowercased but not trimmed. A stored "0F9EFC" becomes
                    // "0f9efc" and checks Blue 2, but a stored value with a trailing space matches
                    // no tag.
                    if (!string.IsNullOrWhiteSpace(themeTag) && themeTag.Trim().ToLower() == currentTheme)
                    {
                        rb.Checked = true;
                        // All buttons share one parent, so checking this one clears any other
                        // checked button in the table.
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// The owner is dereferenced for its cursor, so it must not be null.
        /// </summary>
        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers construction, which reads the company attribute; it is reset
            // after the dialog closes.
            owner.Cursor = Cursors.WaitCursor;
            using (ChooseColorSchema theForm = new ChooseColorSchema())
            {
                // The dialog's result is ignored. Cancel closes the form through its DialogResult
                // without writing anything, so the setting changes only in the OK handler.
                theForm.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If nothing is checked, or the checked button has an empty tag, blue is saved rather
            // than leaving the setting unchanged.
            string theme = BlueTheme;
            foreach (object o in this.tblColorSelectors.Controls)
            {
                XRadioButton rb = o as XRadioButton;
                // All the radio buttons share one container, so at most one is checked, and the
                // first one found is the selection.
                if (rb != null && rb.Checked)
                {
                    string themeTag = rb.Tag as string;
                    // A checked button with a blank tag does not stop the loop, so the blue
                    // default set above is kept.
                    if (!string.IsNullOrWhiteSpace(themeTag))
                    {
                        // Tags are trimmed and lowercased here too, so saved codes match the
                        // constructor's comparison.
                        theme = themeTag.Trim().ToLower();
                        break;
                    }
                }
            }

            // The setting is written before Save(); reversing the order would save without the new
            // colour code.
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.PropertySettings, "ColorSchema", theme);

            Save();
        }
    }
}
