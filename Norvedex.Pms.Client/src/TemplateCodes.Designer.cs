using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    partial class TemplateCodes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateCodes));
            this.tblLayout = new XTableLayoutPanel();
            this.lblInstructions = new XLabel();
            this.txtCodes = new XTextBox();
            this.btnClose = new XButton();

            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblLayout.SuspendLayout();
            this.SuspendLayout();

            // 
            // tblLayout
            // 
            this.tblLayout.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.tblLayout.ColumnCount = 1;
            this.tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblLayout.Controls.Add(this.lblInstructions, 0, 0);
            this.tblLayout.Controls.Add(this.txtCodes, 0, 1);
            this.tblLayout.Location = new System.Drawing.Point(6, 8);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 2;
            this.tblLayout.RowStyles.Add(new RowStyle());
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblLayout.Size = new System.Drawing.Size(359, 301);
            this.tblLayout.TabIndex = 0;

            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(3, 0);
            this.lblInstructions.Margin = new Padding(3, 0, 3, 8);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(336, 39);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = resources.GetString("lblInstructions.Text");

            // 
            // txtCodes
            // 
            this.txtCodes.BackColor = SystemColors.Window;
            this.txtCodes.Dock = DockStyle.Fill;
            this.txtCodes.Location = new System.Drawing.Point(3, 50);
            this.txtCodes.Multiline = true;
            this.txtCodes.Name = "txtCodes";
            this.txtCodes.ReadOnly = true;
            this.txtCodes.Size = new System.Drawing.Size(353, 248);
            this.txtCodes.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtCodes, true);

            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(290, 315);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;

            // 
            // TemplateCodes
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(371, 348);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tblLayout);
            this.MinimumSize = new System.Drawing.Size(354, 357);
            this.Name = "TemplateCodes";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Template Codes for {0}";

            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private XTableLayoutPanel tblLayout;
        private XButton btnClose;
        private XLabel lblInstructions;
        private XTextBox txtCodes;
    }
}
