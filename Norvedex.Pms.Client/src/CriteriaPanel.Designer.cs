namespace Norvedex.Pms.Client
{
    partial class CriteriaPanel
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
            this.buttonReset = new Norvedex.Common.UI.Win.XButton();
            this.radioShowAll = new Norvedex.Common.UI.Win.XRadioButton();
            this.radioShowAny = new Norvedex.Common.UI.Win.XRadioButton();
            this.xTableLayoutPanel2 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xBevelLine1 = new Norvedex.Common.UI.Win.XBevelLine();
            this.buttonApply = new Norvedex.Common.UI.Win.XButton();
            this.xFlowLayoutPanel1 = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xPanel1 = new Norvedex.Common.UI.Win.XPanel();
            this.filterRowCollection1 = new FilterRowCollection();
            Norvedex.Common.UI.Win.XButton buttonAddCriteria = new Norvedex.Common.UI.Win.XButton();
            this.xTableLayoutPanel2.SuspendLayout();
            this.xTableLayoutPanel1.SuspendLayout();
            this.xPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonReset.Location = new System.Drawing.Point(446, 20);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 1;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonAddCriteria
            // 
            buttonAddCriteria.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonAddCriteria.Location = new System.Drawing.Point(365, 20);
            buttonAddCriteria.Name = "buttonAddCriteria";
            buttonAddCriteria.Size = new System.Drawing.Size(75, 23);
            buttonAddCriteria.TabIndex = 0;
            buttonAddCriteria.Text = "Add Criteria";
            buttonAddCriteria.UseVisualStyleBackColor = true;
            buttonAddCriteria.Click += new System.EventHandler(this.buttonAddCriteria_Click);
            // 
            // radioShowAll
            // 
            this.radioShowAll.AutoSize = true;
            this.radioShowAll.Location = new System.Drawing.Point(3, 3);
            this.radioShowAll.Name = "radioShowAll";
            this.radioShowAll.Size = new System.Drawing.Size(290, 17);
            this.radioShowAll.TabIndex = 1;
            this.radioShowAll.Text = "AND (Show $things$ that match all of the above criteria)";
            this.radioShowAll.UseVisualStyleBackColor = true;
            this.radioShowAll.CheckedChanged += new System.EventHandler(this.radioShowAll_CheckedChanged);
            // 
            // radioShowAny
            // 
            this.radioShowAny.AutoSize = true;
            this.radioShowAny.Checked = true;
            this.radioShowAny.Location = new System.Drawing.Point(3, 26);
            this.radioShowAny.Name = "radioShowAny";
            this.radioShowAny.Size = new System.Drawing.Size(290, 17);
            this.radioShowAny.TabIndex = 2;
            this.radioShowAny.TabStop = true;
            this.radioShowAny.Text = "OR (Show $things$ that match any of the above criteria)";
            this.radioShowAny.UseVisualStyleBackColor = true;
            // 
            // xTableLayoutPanel2
            // 
            this.xTableLayoutPanel2.AutoSize = true;
            this.xTableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel2.ColumnCount = 5;
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.Controls.Add(this.xPanel1, 0, 1);
            this.xTableLayoutPanel2.Controls.Add(this.xFlowLayoutPanel1, 1, 0);
            this.xTableLayoutPanel2.Controls.Add(this.buttonApply, 4, 1);
            this.xTableLayoutPanel2.Controls.Add(this.buttonReset, 3, 1);
            this.xTableLayoutPanel2.Controls.Add(buttonAddCriteria, 2, 1);
            this.xTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.xTableLayoutPanel2.Location = new System.Drawing.Point(0, 8);
            this.xTableLayoutPanel2.Name = "xTableLayoutPanel2";
            this.xTableLayoutPanel2.RowCount = 3;
            this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.xTableLayoutPanel2.Size = new System.Drawing.Size(605, 63);
            this.xTableLayoutPanel2.TabIndex = 2;
            // 
            // xBevelLine1
            // 
            this.xBevelLine1.Angle = 90;
            this.xBevelLine1.Dock = System.Windows.Forms.DockStyle.Top;
            this.xBevelLine1.Location = new System.Drawing.Point(0, 6);
            this.xBevelLine1.Name = "xBevelLine1";
            this.xBevelLine1.Size = new System.Drawing.Size(605, 2);
            this.xBevelLine1.TabIndex = 6;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonApply.Location = new System.Drawing.Point(527, 20);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // xFlowLayoutPanel1
            // 
            this.xFlowLayoutPanel1.AutoSize = true;
            this.xFlowLayoutPanel1.Location = new System.Drawing.Point(318, 3);
            this.xFlowLayoutPanel1.Name = "xFlowLayoutPanel1";
            this.xFlowLayoutPanel1.Size = new System.Drawing.Size(0, 0);
            this.xFlowLayoutPanel1.TabIndex = 8;
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.AutoSize = true;
            this.xTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel1.ColumnCount = 1;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.xTableLayoutPanel1.Controls.Add(this.radioShowAny, 0, 1);
            this.xTableLayoutPanel1.Controls.Add(this.radioShowAll, 0, 0);
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 2;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(296, 46);
            this.xTableLayoutPanel1.TabIndex = 9;
            // 
            // xPanel1
            // 
            this.xPanel1.AutoSize = true;
            this.xPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanel1.Controls.Add(this.xTableLayoutPanel1);
            this.xPanel1.Location = new System.Drawing.Point(3, 7);
            this.xPanel1.Name = "xPanel1";
            this.xPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.xPanel1.Size = new System.Drawing.Size(309, 49);
            this.xPanel1.TabIndex = 8;
            // 
            // filterRowCollection1
            // 
            this.filterRowCollection1.AutoSize = true;
            this.filterRowCollection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.filterRowCollection1.Dock = System.Windows.Forms.DockStyle.Top;
            this.filterRowCollection1.FreezePainting = false;
            this.filterRowCollection1.Location = new System.Drawing.Point(0, 0);
            this.filterRowCollection1.Margin = new System.Windows.Forms.Padding(0);
            this.filterRowCollection1.Name = "filterRowCollection1";
            this.filterRowCollection1.Size = new System.Drawing.Size(605, 6);
            this.filterRowCollection1.TabIndex = 7;
            // 
            // CriteriaPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.xTableLayoutPanel2);
            this.Controls.Add(this.xBevelLine1);
            this.Controls.Add(this.filterRowCollection1);
            this.MinimumSize = new System.Drawing.Size(605, 69);
            this.Name = "CriteriaPanel";
            this.Size = new System.Drawing.Size(605, 69);
            this.xTableLayoutPanel2.ResumeLayout(false);
            this.xTableLayoutPanel2.PerformLayout();
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.xPanel1.ResumeLayout(false);
            this.xPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Norvedex.Common.UI.Win.XButton buttonReset;
        private Norvedex.Common.UI.Win.XRadioButton radioShowAll;
        private Norvedex.Common.UI.Win.XRadioButton radioShowAny;
        private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel2;
        private Norvedex.Common.UI.Win.XBevelLine xBevelLine1;
        private FilterRowCollection filterRowCollection1;
        private Norvedex.Common.UI.Win.XButton buttonApply;
        private Norvedex.Common.UI.Win.XFlowLayoutPanel xFlowLayoutPanel1;
        private Norvedex.Common.UI.Win.XPanel xPanel1;
        private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
    }
}
