using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class ReservationCustomFields
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private global::Norvedex.Common.UI.Win.XTableLayoutPanel tblTextboxes;
        private global::Norvedex.Common.UI.Win.XTableLayoutPanel tblCheckboxes;

        private global::Norvedex.Common.UI.Win.XLabel lbl1;
        private global::Norvedex.Common.UI.Win.XLabel lbl2;
        private global::Norvedex.Common.UI.Win.XLabel lbl3;
        private global::Norvedex.Common.UI.Win.XLabel lbl4;
        private global::Norvedex.Common.UI.Win.XLabel lbl5;
        private global::Norvedex.Common.UI.Win.XLabel lbl6;

        private global::Norvedex.Common.UI.Win.XTextBox txt1;
        private global::Norvedex.Common.UI.Win.XTextBox txt2;
        private global::Norvedex.Common.UI.Win.XTextBox txt3;
        private global::Norvedex.Common.UI.Win.XTextBox txt4;
        private global::Norvedex.Common.UI.Win.XTextBox txt5;
        private global::Norvedex.Common.UI.Win.XTextBox txt6;

        private global::Norvedex.Common.UI.Win.XCheckBox cb1;
        private global::Norvedex.Common.UI.Win.XCheckBox cb2;
        private global::Norvedex.Common.UI.Win.XCheckBox cb3;
        private global::Norvedex.Common.UI.Win.XCheckBox cb4;
        private global::Norvedex.Common.UI.Win.XCheckBox cb5;
        private global::Norvedex.Common.UI.Win.XCheckBox cb6;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tblTextboxes = new global::Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.txt6 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.txt5 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.txt4 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.txt3 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.txt2 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.txt1 = new global::Norvedex.Common.UI.Win.XTextBox();
            this.lbl1 = new global::Norvedex.Common.UI.Win.XLabel();
            this.lbl2 = new global::Norvedex.Common.UI.Win.XLabel();
            this.lbl3 = new global::Norvedex.Common.UI.Win.XLabel();
            this.lbl4 = new global::Norvedex.Common.UI.Win.XLabel();
            this.lbl5 = new global::Norvedex.Common.UI.Win.XLabel();
            this.lbl6 = new global::Norvedex.Common.UI.Win.XLabel();
            this.tblCheckboxes = new global::Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cb1 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.cb2 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.cb3 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.cb4 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.cb6 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.cb5 = new global::Norvedex.Common.UI.Win.XCheckBox();
            this.tblTextboxes.SuspendLayout();
            this.tblCheckboxes.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblTextboxes
            // 
            this.tblTextboxes.AutoSize = true;
            this.tblTextboxes.ColumnCount = 2;
            this.tblTextboxes.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this.tblTextboxes.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this.tblTextboxes.Controls.Add(this.txt6, 1, 5);
            this.tblTextboxes.Controls.Add(this.txt5, 0, 5);
            this.tblTextboxes.Controls.Add(this.txt4, 1, 3);
            this.tblTextboxes.Controls.Add(this.txt3, 0, 3);
            this.tblTextboxes.Controls.Add(this.txt2, 1, 1);
            this.tblTextboxes.Controls.Add(this.txt1, 0, 1);
            this.tblTextboxes.Controls.Add(this.lbl1, 0, 0);
            this.tblTextboxes.Controls.Add(this.lbl2, 1, 0);
            this.tblTextboxes.Controls.Add(this.lbl3, 0, 2);
            this.tblTextboxes.Controls.Add(this.lbl4, 1, 2);
            this.tblTextboxes.Controls.Add(this.lbl5, 0, 4);
            this.tblTextboxes.Controls.Add(this.lbl6, 1, 4);
            this.tblTextboxes.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.tblTextboxes.Location = new global::System.Drawing.Point(0, 0);
            this.tblTextboxes.Margin = new global::System.Windows.Forms.Padding(0);
            this.tblTextboxes.Name = "tblTextboxes";
            this.tblTextboxes.RowCount = 6;
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblTextboxes.Size = new global::System.Drawing.Size(279, 117);
            this.tblTextboxes.TabIndex = 0;
            // 
            // txt6
            // 
            this.txt6.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt6.Location = new global::System.Drawing.Point(142, 94);
            this.txt6.Name = "txt6";
            this.txt6.Size = new global::System.Drawing.Size(133, 20);
            this.txt6.TabIndex = 13;
            // 
            // txt5
            // 
            this.txt5.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt5.Location = new global::System.Drawing.Point(3, 94);
            this.txt5.Name = "txt5";
            this.txt5.Size = new global::System.Drawing.Size(134, 20);
            this.txt5.TabIndex = 12;
            // 
            // txt4
            // 
            this.txt4.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt4.Location = new global::System.Drawing.Point(142, 55);
            this.txt4.Name = "txt4";
            this.txt4.Size = new global::System.Drawing.Size(134, 20);
            this.txt4.TabIndex = 11;
            // 
            // txt3
            // 
            this.txt3.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt3.Location = new global::System.Drawing.Point(3, 55);
            this.txt3.Name = "txt3";
            this.txt3.Size = new global::System.Drawing.Size(133, 20);
            this.txt3.TabIndex = 10;
            // 
            // txt2
            // 
            this.txt2.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt2.Location = new global::System.Drawing.Point(142, 16);
            this.txt2.Name = "txt2";
            this.txt2.Size = new global::System.Drawing.Size(134, 20);
            this.txt2.TabIndex = 9;
            // 
            // txt1
            // 
            this.txt1.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.txt1.Location = new global::System.Drawing.Point(3, 16);
            this.txt1.Name = "txt1";
            this.txt1.Size = new global::System.Drawing.Size(133, 20);
            this.txt1.TabIndex = 8;
            // 
            // lbl1
            // 
            this.lbl1.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl1.AutoSize = true;
            this.lbl1.Location = new global::System.Drawing.Point(0, 0);
            this.lbl1.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new global::System.Drawing.Size(75, 13);
            this.lbl1.TabIndex = 1;
            this.lbl1.Text = "Custom Text 1";
            // 
            // lbl2
            // 
            this.lbl2.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl2.AutoSize = true;
            this.lbl2.Location = new global::System.Drawing.Point(139, 0);
            this.lbl2.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new global::System.Drawing.Size(75, 13);
            this.lbl2.TabIndex = 3;
            this.lbl2.Text = "Custom Text 2";
            // 
            // lbl3
            // 
            this.lbl3.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl3.AutoSize = true;
            this.lbl3.Location = new global::System.Drawing.Point(0, 39);
            this.lbl3.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new global::System.Drawing.Size(75, 13);
            this.lbl3.TabIndex = 4;
            this.lbl3.Text = "Custom Text 3";
            // 
            // lbl4
            // 
            this.lbl4.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl4.AutoSize = true;
            this.lbl4.Location = new global::System.Drawing.Point(139, 39);
            this.lbl4.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl4.Name = "lbl4";
            this.lbl4.Size = new global::System.Drawing.Size(75, 13);
            this.lbl4.TabIndex = 5;
            this.lbl4.Text = "Custom Text 4";
            // 
            // lbl5
            // 
            this.lbl5.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl5.AutoSize = true;
            this.lbl5.Location = new global::System.Drawing.Point(0, 78);
            this.lbl5.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl5.Name = "lbl5";
            this.lbl5.Size = new global::System.Drawing.Size(75, 13);
            this.lbl5.TabIndex = 6;
            this.lbl5.Text = "Custom Text 5";
            // 
            // lbl6
            // 
            this.lbl6.Anchor = global::System.Windows.Forms.AnchorStyles.Left;
            this.lbl6.AutoSize = true;
            this.lbl6.Location = new global::System.Drawing.Point(139, 78);
            this.lbl6.Margin = new global::System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lbl6.Name = "lbl6";
            this.lbl6.Size = new global::System.Drawing.Size(75, 13);
            this.lbl6.TabIndex = 7;
            this.lbl6.Text = "Custom Text 6";
            // 
            // tblCheckboxes
            // 
            this.tblCheckboxes.AutoSize = true;
            this.tblCheckboxes.ColumnCount = 2;
            this.tblCheckboxes.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCheckboxes.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCheckboxes.Controls.Add(this.cb1, 0, 0);
            this.tblCheckboxes.Controls.Add(this.cb2, 1, 0);
            this.tblCheckboxes.Controls.Add(this.cb3, 0, 1);
            this.tblCheckboxes.Controls.Add(this.cb4, 1, 1);
            this.tblCheckboxes.Controls.Add(this.cb6, 1, 2);
            this.tblCheckboxes.Controls.Add(this.cb5, 0, 2);
            this.tblCheckboxes.Dock = global::System.Windows.Forms.DockStyle.Top;
            this.tblCheckboxes.Location = new global::System.Drawing.Point(0, 117);
            this.tblCheckboxes.Name = "tblCheckboxes";
            this.tblCheckboxes.RowCount = 3;
            this.tblCheckboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblCheckboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblCheckboxes.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this.tblCheckboxes.Size = new global::System.Drawing.Size(279, 69);
            this.tblCheckboxes.TabIndex = 1;
            // 
            // cb1
            // 
            this.cb1.AutoSize = true;
            this.cb1.Location = new global::System.Drawing.Point(3, 3);
            this.cb1.Name = "cb1";
            this.cb1.Padding = new global::System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb1.Size = new global::System.Drawing.Size(112, 17);
            this.cb1.TabIndex = 8;
            this.cb1.Text = "Custom Check 1";
            this.cb1.UseVisualStyleBackColor = true;
            // 
            // cb2
            // 
            this.cb2.AutoSize = true;
            this.cb2.Location = new global::System.Drawing.Point(142, 3);
            this.cb2.Name = "cb2";
            this.cb2.Padding = new global::System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb2.Size = new global::System.Drawing.Size(112, 17);
            this.cb2.TabIndex = 10;
            this.cb2.Text = "Custom Check 2";
            this.cb2.UseVisualStyleBackColor = true;
            // 
            // cb3
            // 
            this.cb3.AutoSize = true;
            this.cb3.Location = new global::System.Drawing.Point(3, 26);
            this.cb3.Name = "cb3";
            this.cb3.Padding = new global::System.Windows.Forms.Padding(0, 0, 8, 0);
            this.cb3.Size = new global::System.Drawing.Size(112, 17);
            this.cb3.TabIndex = 12;
            this.cb3.Text = "Custom Check 3";
            this.cb3.UseVisualStyleBackColor = true;
            // 
            // cb4
            // 
            this.cb4.AutoSize = true;
            this.cb4.Location = new global::System.Drawing.Point(142, 26);
            this.cb4.Name = "cb4";
            this.cb4.Size = new global::System.Drawing.Size(104, 17);
            this.cb4.TabIndex = 13;
            this.cb4.Text = "Custom Check 4";
            this.cb4.UseVisualStyleBackColor = true;
            // 
            // cb6
            // 
            this.cb6.AutoSize = true;
            this.cb6.Location = new global::System.Drawing.Point(142, 49);
            this.cb6.Name = "cb6";
            this.cb6.Size = new global::System.Drawing.Size(104, 17);
            this.cb6.TabIndex = 15;
            this.cb6.Text = "Custom Check 6";
            this.cb6.UseVisualStyleBackColor = true;
            // 
            // cb5
            // 
            this.cb5.AutoSize = true;
            this.cb5.Location = new global::System.Drawing.Point(3, 49);
            this.cb5.Name = "cb5";
            this.cb5.Size = new global::System.Drawing.Size(104, 17);
            this.cb5.TabIndex = 14;
            this.cb5.Text = "Custom Check 5";
            this.cb5.UseVisualStyleBackColor = true;
            // 
            // ReservationCustomFields
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.tblCheckboxes);
            this.Controls.Add(this.tblTextboxes);
            this.Name = "ReservationCustomFields";
            this.Size = new global::System.Drawing.Size(279, 188);
            this.tblTextboxes.ResumeLayout(false);
            this.tblTextboxes.PerformLayout();
            this.tblCheckboxes.ResumeLayout(false);
            this.tblCheckboxes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
