namespace Norvedex.Pms.Client
{
    partial class CustomerCustomFields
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
            this.tblTextboxes = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lbl1 = new Norvedex.Common.UI.Win.XLabel();
            this.txt1 = new Norvedex.Common.UI.Win.XTextBox();
            this.lbl2 = new Norvedex.Common.UI.Win.XLabel();
            this.lbl3 = new Norvedex.Common.UI.Win.XLabel();
            this.lbl4 = new Norvedex.Common.UI.Win.XLabel();
            this.lbl5 = new Norvedex.Common.UI.Win.XLabel();
            this.txt2 = new Norvedex.Common.UI.Win.XTextBox();
            this.txt3 = new Norvedex.Common.UI.Win.XTextBox();
            this.txt4 = new Norvedex.Common.UI.Win.XTextBox();
            this.txt5 = new Norvedex.Common.UI.Win.XTextBox();
            this.tblCheckboxes = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cb1 = new Norvedex.Common.UI.Win.XCheckBox();
            this.cb2 = new Norvedex.Common.UI.Win.XCheckBox();
            this.cb3 = new Norvedex.Common.UI.Win.XCheckBox();
            this.cb4 = new Norvedex.Common.UI.Win.XCheckBox();
            this.lbl6 = new Norvedex.Common.UI.Win.XLabel();
            this.txt6 = new Norvedex.Common.UI.Win.XTextBox();
            this.cb5 = new Norvedex.Common.UI.Win.XCheckBox();
            this.cb6 = new Norvedex.Common.UI.Win.XCheckBox();
            this.tblTextboxes.SuspendLayout();
            this.tblCheckboxes.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblTextboxes
            // 
            this.tblTextboxes.AutoSize = true;
            this.tblTextboxes.ColumnCount = 2;
            this.tblTextboxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblTextboxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblTextboxes.Controls.Add(this.lbl6, 0, 5);
            this.tblTextboxes.Controls.Add(this.lbl1, 0, 0);
            this.tblTextboxes.Controls.Add(this.txt1, 1, 0);
            this.tblTextboxes.Controls.Add(this.lbl2, 0, 1);
            this.tblTextboxes.Controls.Add(this.lbl3, 0, 2);
            this.tblTextboxes.Controls.Add(this.lbl4, 0, 3);
            this.tblTextboxes.Controls.Add(this.lbl5, 0, 4);
            this.tblTextboxes.Controls.Add(this.txt2, 1, 1);
            this.tblTextboxes.Controls.Add(this.txt3, 1, 2);
            this.tblTextboxes.Controls.Add(this.txt4, 1, 3);
            this.tblTextboxes.Controls.Add(this.txt5, 1, 4);
            this.tblTextboxes.Controls.Add(this.txt6, 1, 5);
            this.tblTextboxes.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblTextboxes.Location = new System.Drawing.Point(0, 0);
            this.tblTextboxes.Margin = new System.Windows.Forms.Padding(0);
            this.tblTextboxes.Name = "tblTextboxes";
            this.tblTextboxes.RowCount = 6;
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTextboxes.Size = new System.Drawing.Size(248, 156);
            this.tblTextboxes.TabIndex = 0;
            // 
            // lbl1
            // 
            this.lbl1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl1.AutoSize = true;
            this.lbl1.Location = new System.Drawing.Point(0, 6);
            this.lbl1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(75, 13);
            this.lbl1.TabIndex = 0;
            this.lbl1.Text = "Custom Text 1";
            // 
            // txt1
            // 
            this.txt1.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt1.Location = new System.Drawing.Point(81, 3);
            this.txt1.Name = "txt1";
            this.txt1.Size = new System.Drawing.Size(164, 20);
            this.txt1.TabIndex = 1;
            this.txt1.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // lbl2
            // 
            this.lbl2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl2.AutoSize = true;
            this.lbl2.Location = new System.Drawing.Point(0, 32);
            this.lbl2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(75, 13);
            this.lbl2.TabIndex = 2;
            this.lbl2.Text = "Custom Text 2";
            // 
            // lbl3
            // 
            this.lbl3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl3.AutoSize = true;
            this.lbl3.Location = new System.Drawing.Point(0, 58);
            this.lbl3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new System.Drawing.Size(75, 13);
            this.lbl3.TabIndex = 3;
            this.lbl3.Text = "Custom Text 3";
            // 
            // lbl4
            // 
            this.lbl4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl4.AutoSize = true;
            this.lbl4.Location = new System.Drawing.Point(0, 84);
            this.lbl4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl4.Name = "lbl4";
            this.lbl4.Size = new System.Drawing.Size(75, 13);
            this.lbl4.TabIndex = 4;
            this.lbl4.Text = "Custom Text 4";
            // 
            // lbl5
            // 
            this.lbl5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl5.AutoSize = true;
            this.lbl5.Location = new System.Drawing.Point(0, 110);
            this.lbl5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl5.Name = "lbl5";
            this.lbl5.Size = new System.Drawing.Size(75, 13);
            this.lbl5.TabIndex = 5;
            this.lbl5.Text = "Custom Text 5";
            // 
            // txt2
            // 
            this.txt2.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt2.Location = new System.Drawing.Point(81, 29);
            this.txt2.Name = "txt2";
            this.txt2.Size = new System.Drawing.Size(164, 20);
            this.txt2.TabIndex = 2;
            this.txt2.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // txt3
            // 
            this.txt3.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt3.Location = new System.Drawing.Point(81, 55);
            this.txt3.Name = "txt3";
            this.txt3.Size = new System.Drawing.Size(164, 20);
            this.txt3.TabIndex = 3;
            this.txt3.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // txt4
            // 
            this.txt4.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt4.Location = new System.Drawing.Point(81, 81);
            this.txt4.Name = "txt4";
            this.txt4.Size = new System.Drawing.Size(164, 20);
            this.txt4.TabIndex = 4;
            this.txt4.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // txt5
            // 
            this.txt5.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt5.Location = new System.Drawing.Point(81, 107);
            this.txt5.Name = "txt5";
            this.txt5.Size = new System.Drawing.Size(164, 20);
            this.txt5.TabIndex = 5;
            this.txt5.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // tblCheckboxes
            // 
            this.tblCheckboxes.AutoSize = true;
            this.tblCheckboxes.ColumnCount = 2;
            this.tblCheckboxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCheckboxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCheckboxes.Controls.Add(this.cb6, 1, 2);
            this.tblCheckboxes.Controls.Add(this.cb1, 0, 0);
            this.tblCheckboxes.Controls.Add(this.cb2, 1, 0);
            this.tblCheckboxes.Controls.Add(this.cb3, 0, 1);
            this.tblCheckboxes.Controls.Add(this.cb5, 0, 2);
            this.tblCheckboxes.Controls.Add(this.cb4, 1, 1);
            this.tblCheckboxes.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblCheckboxes.Location = new System.Drawing.Point(0, 156);
            this.tblCheckboxes.Margin = new System.Windows.Forms.Padding(0);
            this.tblCheckboxes.Name = "tblCheckboxes";
            this.tblCheckboxes.RowCount = 3;
            this.tblCheckboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCheckboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCheckboxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCheckboxes.Size = new System.Drawing.Size(248, 69);
            this.tblCheckboxes.TabIndex = 1;
            // 
            // cb1
            // 
            this.cb1.AutoSize = true;
            this.cb1.Location = new System.Drawing.Point(3, 3);
            this.cb1.Name = "cb1";
            this.cb1.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb1.Size = new System.Drawing.Size(112, 17);
            this.cb1.TabIndex = 7;
            this.cb1.Text = "Custom Check 1";
            this.cb1.UseVisualStyleBackColor = true;
            this.cb1.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // cb2
            // 
            this.cb2.AutoSize = true;
            this.cb2.Location = new System.Drawing.Point(121, 3);
            this.cb2.Name = "cb2";
            this.cb2.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb2.Size = new System.Drawing.Size(112, 17);
            this.cb2.TabIndex = 9;
            this.cb2.Text = "Custom Check 2";
            this.cb2.UseVisualStyleBackColor = true;
            this.cb2.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // cb3
            // 
            this.cb3.AutoSize = true;
            this.cb3.Location = new System.Drawing.Point(3, 26);
            this.cb3.Name = "cb3";
            this.cb3.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb3.Size = new System.Drawing.Size(112, 17);
            this.cb3.TabIndex = 11;
            this.cb3.Text = "Custom Check 3";
            this.cb3.UseVisualStyleBackColor = true;
            this.cb3.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // cb4
            // 
            this.cb4.AutoSize = true;
            this.cb4.Location = new System.Drawing.Point(121, 26);
            this.cb4.Name = "cb4";
            this.cb4.Size = new System.Drawing.Size(104, 17);
            this.cb4.TabIndex = 8;
            this.cb4.Text = "Custom Check 4";
            this.cb4.UseVisualStyleBackColor = true;
            this.cb4.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // lbl6
            // 
            this.lbl6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbl6.AutoSize = true;
            this.lbl6.Location = new System.Drawing.Point(0, 136);
            this.lbl6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl6.Name = "lbl6";
            this.lbl6.Size = new System.Drawing.Size(75, 13);
            this.lbl6.TabIndex = 6;
            this.lbl6.Text = "Custom Text 6";
            // 
            // txt6
            // 
            this.txt6.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt6.Location = new System.Drawing.Point(81, 133);
            this.txt6.Name = "txt6";
            this.txt6.Size = new System.Drawing.Size(164, 20);
            this.txt6.TabIndex = 6;
            this.txt6.TextChanged += new System.EventHandler(this.CustomText_TextChanged);
            // 
            // cb5
            // 
            this.cb5.AutoSize = true;
            this.cb5.Location = new System.Drawing.Point(3, 49);
            this.cb5.Name = "cb5";
            this.cb5.Size = new System.Drawing.Size(104, 17);
            this.cb5.TabIndex = 10;
            this.cb5.Text = "Custom Check 5";
            this.cb5.UseVisualStyleBackColor = true;
            this.cb5.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // cb6
            // 
            this.cb6.AutoSize = true;
            this.cb6.Location = new System.Drawing.Point(121, 49);
            this.cb6.Name = "cb6";
            this.cb6.Size = new System.Drawing.Size(104, 17);
            this.cb6.TabIndex = 12;
            this.cb6.Text = "Custom Check 6";
            this.cb6.UseVisualStyleBackColor = true;
            this.cb6.CheckedChanged += new System.EventHandler(this.CustomCheck_CheckedChanged);
            // 
            // CustomerCustomFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.tblCheckboxes);
            this.Controls.Add(this.tblTextboxes);
            this.Name = "CustomerCustomFields";
            this.Size = new System.Drawing.Size(248, 228);
            this.tblTextboxes.ResumeLayout(false);
            this.tblTextboxes.PerformLayout();
            this.tblCheckboxes.ResumeLayout(false);
            this.tblCheckboxes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Norvedex.Common.UI.Win.XTableLayoutPanel tblTextboxes;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblCheckboxes;
        private Norvedex.Common.UI.Win.XLabel lbl1;
        private Norvedex.Common.UI.Win.XTextBox txt1;
        private Norvedex.Common.UI.Win.XLabel lbl6;
        private Norvedex.Common.UI.Win.XLabel lbl2;
        private Norvedex.Common.UI.Win.XLabel lbl3;
        private Norvedex.Common.UI.Win.XLabel lbl4;
        private Norvedex.Common.UI.Win.XLabel lbl5;
        private Norvedex.Common.UI.Win.XTextBox txt2;
        private Norvedex.Common.UI.Win.XTextBox txt3;
        private Norvedex.Common.UI.Win.XTextBox txt4;
        private Norvedex.Common.UI.Win.XTextBox txt5;
        private Norvedex.Common.UI.Win.XTextBox txt6;
        private Norvedex.Common.UI.Win.XCheckBox cb1;
        private Norvedex.Common.UI.Win.XCheckBox cb6;
        private Norvedex.Common.UI.Win.XCheckBox cb3;
        private Norvedex.Common.UI.Win.XCheckBox cb5;
        private Norvedex.Common.UI.Win.XCheckBox cb2;
        private Norvedex.Common.UI.Win.XCheckBox cb4;
    }
}
