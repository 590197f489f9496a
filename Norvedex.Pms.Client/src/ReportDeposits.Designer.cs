namespace Norvedex.Pms.Client
{
    partial class ReportDeposits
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
            this.pnlFill = new Norvedex.Common.UI.Win.XPanel();
            this.grpGroupBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblGroupBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbDay = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbMonth = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbYear = new Norvedex.Common.UI.Win.XRadioButton();
            this.panFilter = new Norvedex.Common.UI.Win.XPanel();
            this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlFill.SuspendLayout();
            this.grpGroupBy.SuspendLayout();
            this.tblGroupBy.SuspendLayout();
            this.panFilter.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFill
            // 
            this.pnlFill.AutoSize = true;
            this.pnlFill.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlFill.Controls.Add(this.grpGroupBy);
            this.pnlFill.Controls.Add(this.panFilter);
            this.pnlFill.Controls.Add(this.tblButtons);
            this.pnlFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFill.Location = new System.Drawing.Point(0, 0);
            this.pnlFill.Name = "pnlFill";
            this.pnlFill.Padding = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.pnlFill.Size = new System.Drawing.Size(392, 199);
            this.pnlFill.TabIndex = 8;
            // 
            // grpGroupBy
            // 
            this.grpGroupBy.AutoSize = true;
            this.grpGroupBy.Columns = 1;
            this.grpGroupBy.Controls.Add(this.tblGroupBy);
            this.grpGroupBy.Location = new System.Drawing.Point(10, 100);
            this.grpGroupBy.Name = "grpGroupBy";
            this.grpGroupBy.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.grpGroupBy.SelectedIndex = -1;
            this.grpGroupBy.SelectedValue = null;
            this.grpGroupBy.Size = new System.Drawing.Size(373, 57);
            this.grpGroupBy.TabIndex = 6;
            this.grpGroupBy.TabStop = false;
            this.grpGroupBy.Text = "2. Group by";
            // 
            // tblGroupBy
            // 
            this.tblGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblGroupBy.ColumnCount = 3;
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblGroupBy.Controls.Add(this.rbDay, 0, 0);
            this.tblGroupBy.Controls.Add(this.rbMonth, 1, 0);
            this.tblGroupBy.Controls.Add(this.rbYear, 2, 0);
            this.tblGroupBy.Location = new System.Drawing.Point(7, 20);
            this.tblGroupBy.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tblGroupBy.Name = "tblGroupBy";
            this.tblGroupBy.RowCount = 1;
            this.tblGroupBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblGroupBy.Size = new System.Drawing.Size(357, 24);
            this.tblGroupBy.TabIndex = 0;
            // 
            // rbDay
            // 
            this.rbDay.AutoSize = true;
            this.rbDay.Checked = true;
            this.rbDay.Location = new System.Drawing.Point(3, 3);
            this.rbDay.Name = "rbDay";
            this.rbDay.Size = new System.Drawing.Size(44, 17);
            this.rbDay.TabIndex = 0;
            this.rbDay.TabStop = true;
            this.rbDay.Text = "Day";
            this.rbDay.UseVisualStyleBackColor = true;
            // 
            // rbMonth
            // 
            this.rbMonth.AutoSize = true;
            this.rbMonth.Location = new System.Drawing.Point(122, 3);
            this.rbMonth.Name = "rbMonth";
            this.rbMonth.Size = new System.Drawing.Size(55, 17);
            this.rbMonth.TabIndex = 3;
            this.rbMonth.TabStop = true;
            this.rbMonth.Text = "Month";
            this.rbMonth.UseVisualStyleBackColor = true;
            // 
            // rbYear
            // 
            this.rbYear.AutoSize = true;
            this.rbYear.Location = new System.Drawing.Point(241, 3);
            this.rbYear.Name = "rbYear";
            this.rbYear.Size = new System.Drawing.Size(47, 17);
            this.rbYear.TabIndex = 1;
            this.rbYear.TabStop = true;
            this.rbYear.Text = "Year";
            this.rbYear.UseVisualStyleBackColor = true;
            // 
            // panFilter
            // 
            this.panFilter.AutoSize = true;
            this.panFilter.Controls.Add(this.grpFilter);
            this.panFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panFilter.Location = new System.Drawing.Point(10, 8);
            this.panFilter.Margin = new System.Windows.Forms.Padding(0);
            this.panFilter.Name = "panFilter";
            this.panFilter.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.panFilter.Size = new System.Drawing.Size(372, 95);
            this.panFilter.TabIndex = 3;
            // 
            // grpFilter
            // 
            this.grpFilter.AutoSize = true;
            this.grpFilter.AutosizeWidth = true;
            this.grpFilter.Controls.Add(this.dateFilter);
            this.grpFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpFilter.Location = new System.Drawing.Point(0, 6);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Size = new System.Drawing.Size(372, 83);
            this.grpFilter.TabIndex = 2;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "1. Filter";
            // 
            // dateFilter
            // 
            this.dateFilter.AutoSize = true;
            this.dateFilter.EndDate = new System.DateTime(2011, 1, 1, 0, 0, 0, 0);
            this.dateFilter.EndDateAsEnd = false;
            this.dateFilter.FreezePainting = false;
            this.dateFilter.Location = new System.Drawing.Point(7, 20);
            this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.QuickPick = "";
            this.dateFilter.ShowQuickPicker = true;
            this.dateFilter.ShowSingleNight = true;
            this.dateFilter.ShowTimePicker = false;
            this.dateFilter.Size = new System.Drawing.Size(357, 60);
            this.dateFilter.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateFilter.StartDateEnable = true;
            this.dateFilter.TabIndex = 2;
            this.dateFilter.TextLabelDateFrom = "Date range:";
            this.dateFilter.TextLabelDateTo = "through";
            this.dateFilter.TextLabelTimeFrom = "Time range:";
            this.dateFilter.TextLabelTimeTo = "through";
            this.dateFilter.TimeOfDayEnabled = false;
            // 
            // tblButtons
            // 
            this.tblButtons.AutoSize = true;
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.btnOk, 0, 0);
            this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tblButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tblButtons.Location = new System.Drawing.Point(10, 162);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(372, 29);
            this.tblButtons.TabIndex = 5;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.FolioSubTypes = null;
            this.btnOk.Location = new System.Drawing.Point(196, 6);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
            this.btnOk.Text = "Create Report";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.BtnOkActivated);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ReportDeposits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 199);
            this.Controls.Add(this.pnlFill);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(398, 224);
            this.MinimumSize = new System.Drawing.Size(398, 224);
            this.Name = "ReportDeposits";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Create Advance Deposit Report";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlFill.ResumeLayout(false);
            this.pnlFill.PerformLayout();
            this.grpGroupBy.ResumeLayout(false);
            this.tblGroupBy.ResumeLayout(false);
            this.tblGroupBy.PerformLayout();
            this.panFilter.ResumeLayout(false);
            this.panFilter.PerformLayout();
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.tblButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Norvedex.Common.UI.Win.XPanel pnlFill;
        private Norvedex.Common.UI.Win.XPanel panFilter;
        private Norvedex.Common.UI.Win.XGroupBox grpFilter;
        private ReportDateFilter dateFilter;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblButtons;
        private Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton btnOk;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XRadioGroupBox grpGroupBy;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblGroupBy;
        private Norvedex.Common.UI.Win.XRadioButton rbDay;
        private Norvedex.Common.UI.Win.XRadioButton rbMonth;
        private Norvedex.Common.UI.Win.XRadioButton rbYear;
    }
}
