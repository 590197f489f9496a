using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Pms.UI.Win;

using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class ReportComparison : ReportFormBase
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportComparison));
            this.grpDateRange1 = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateRange1 = new global::Norvedex.Pms.Client.ReportBookingFilter(this.components);
            this.grpRange2 = new Norvedex.Common.UI.Win.XGroupBox();
            this.dateRange2 = new global::Norvedex.Pms.Client.ReportBookingFilter(this.components);
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.reportTypes = new global::Norvedex.Pms.Client.ReportTypeRadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpDateRange1.SuspendLayout();
            this.grpRange2.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDateRange1
            // 
            this.grpDateRange1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpDateRange1.AutosizeWidth = false;
            this.grpDateRange1.Controls.Add(this.dateRange1);
            this.grpDateRange1.Location = new System.Drawing.Point(12, 67);
            this.grpDateRange1.Name = "grpDateRange1";
            this.grpDateRange1.Padding = new System.Windows.Forms.Padding(0);
            this.grpDateRange1.Size = new System.Drawing.Size(372, 83);
            this.grpDateRange1.TabIndex = 6;
            this.grpDateRange1.TabStop = false;
            this.grpDateRange1.Text = "Date range 1";
            // 
            // dateRange1
            // 
            this.dateRange1.AllowNullBookingDate = false;
            this.dateRange1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.dateRange1.AutoSize = true;
            this.dateRange1.BookDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateRange1.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateRange1.FreezePainting = false;
            this.dateRange1.Location = new System.Drawing.Point(7, 13);
            this.dateRange1.Margin = new System.Windows.Forms.Padding(0);
            this.dateRange1.Name = "dateRange1";
            this.dateRange1.Size = new System.Drawing.Size(359, 54);
            this.dateRange1.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateRange1.TabIndex = 0;
            // 
            // grpRange2
            // 
            this.grpRange2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpRange2.AutosizeWidth = false;
            this.grpRange2.Controls.Add(this.dateRange2);
            this.grpRange2.Location = new System.Drawing.Point(12, 157);
            this.grpRange2.Name = "grpRange2";
            this.grpRange2.Padding = new System.Windows.Forms.Padding(0);
            this.grpRange2.Size = new System.Drawing.Size(372, 83);
            this.grpRange2.TabIndex = 7;
            this.grpRange2.TabStop = false;
            this.grpRange2.Text = "Date range 2";
            // 
            // dateRange2
            // 
            this.dateRange2.AllowNullBookingDate = false;
            this.dateRange2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.dateRange2.AutoSize = true;
            this.dateRange2.BookDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateRange2.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateRange2.FreezePainting = false;
            this.dateRange2.Location = new System.Drawing.Point(7, 13);
            this.dateRange2.Margin = new System.Windows.Forms.Padding(0);
            this.dateRange2.Name = "dateRange2";
            this.dateRange2.Size = new System.Drawing.Size(359, 54);
            this.dateRange2.StartDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dateRange2.TabIndex = 0;
            // 
            // tblButtons
            // 
            this.tblButtons.AutoSize = true;
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.btnOk, 0, 0);
            this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tblButtons.Location = new System.Drawing.Point(12, 247);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(372, 23);
            this.tblButtons.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.FolioSubTypes = null;
            this.btnOk.Location = new System.Drawing.Point(196, 0);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.Report_Comparison_ByUnit;
            this.btnOk.Text = "Create Report";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.btnOk_Activated);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 0);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // reportTypes
            // 
            this.reportTypes.AutoSize = true;
            this.reportTypes.Columns = 2;
            this.reportTypes.FreezePainting = false;
            this.reportTypes.Location = new System.Drawing.Point(12, 7);
            this.reportTypes.MaximumSize = new System.Drawing.Size(472, 107);
            this.reportTypes.Name = "reportTypes";
            this.reportTypes.ReportTypes = new Norvedex.Pms.Business.TemplateType[] {
        Norvedex.Pms.Business.TemplateType.Report_Comparison_ByUnit};
            this.reportTypes.SelectedTemplate = Norvedex.Pms.Business.TemplateType.Report_Comparison_ByUnit;
            this.reportTypes.Size = new System.Drawing.Size(375, 53);
            this.reportTypes.TabIndex = 7;
            // 
            // ReportComparison
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 281);
            this.Controls.Add(this.tblButtons);
            this.Controls.Add(this.grpRange2);
            this.Controls.Add(this.reportTypes);
            this.Controls.Add(this.grpDateRange1);
            this.MaximumSize = new System.Drawing.Size(407, 308);
            this.MinimumSize = new System.Drawing.Size(407, 308);
            this.Name = "ReportComparison";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Create Comparison Report";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpDateRange1.ResumeLayout(false);
            this.grpDateRange1.PerformLayout();
            this.grpRange2.ResumeLayout(false);
            this.grpRange2.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.tblButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Generated Fields
        private XGroupBox grpDateRange1;
        private ReportBookingFilter dateRange1;
        private ReportTypeRadioGroup reportTypes;
        private XGroupBox grpRange2;
        private ReportBookingFilter dateRange2;
        private XTableLayoutPanel tblButtons;
        private PmsTemplateButton btnOk;
        private XButton btnCancel;
        #endregion
    }
}
