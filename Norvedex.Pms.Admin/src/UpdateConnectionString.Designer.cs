namespace Norvedex.Pms.Admin
{
    partial class UpdateConnectionString
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateConnectionString));
            this.tblTable = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.ConnStringTextBox = new System.Windows.Forms.TextBox();
            this.lblInstructions = new Norvedex.Common.UI.Win.XLabel();
            this.btnOk = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.xButton1 = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblTable
            // 
            this.tblTable.ColumnCount = 1;
            this.tblTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblTable.Controls.Add(this.ConnStringTextBox, 0, 2);
            this.tblTable.Controls.Add(this.lblInstructions, 0, 0);
            this.tblTable.Location = new System.Drawing.Point(8, 5);
            this.tblTable.Name = "tblTable";
            this.tblTable.RowCount = 3;
            this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblTable.Size = new System.Drawing.Size(552, 65);
            this.tblTable.TabIndex = 0;
            // 
            // ConnStringTextBox
            // 
            this.ConnStringTextBox.Location = new System.Drawing.Point(3, 32);
            this.ConnStringTextBox.Name = "ConnStringTextBox";
            this.ConnStringTextBox.Size = new System.Drawing.Size(546, 20);
            this.ConnStringTextBox.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.ConnStringTextBox, true);
            // 
            // lblInstructions
            // 
            this.lblInstructions.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(0, 4);
            this.lblInstructions.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.lblInstructions.Size = new System.Drawing.Size(123, 21);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Insert  Connection String";
            this.lblInstructions.UseMnemonic = false;
            this.lblInstructions.UseTransparentPainting = false;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(404, 108);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Update";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(485, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // xButton1
            // 
            this.xButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.xButton1.Location = new System.Drawing.Point(443, 79);
            this.xButton1.Name = "xButton1";
            this.xButton1.Size = new System.Drawing.Size(117, 23);
            this.xButton1.TabIndex = 5;
            this.xButton1.Text = "Test Connection";
            this.xButton1.UseVisualStyleBackColor = true;
            this.xButton1.Click += new System.EventHandler(this.xButton1_Click);
            // 
            // UpdateConnectionString
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(568, 135);
            this.Controls.Add(this.xButton1);
            this.Controls.Add(this.tblTable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateConnectionString";
            this.Padding = new System.Windows.Forms.Padding(8, 5, 8, 9);
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Update Connection String";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblTable.ResumeLayout(false);
            this.tblTable.PerformLayout();
            this.ResumeLayout(false);
        }

        private Norvedex.Common.UI.Win.XTableLayoutPanel tblTable;
        private Norvedex.Common.UI.Win.XLabel lblInstructions;
        private Norvedex.Common.UI.Win.XButton btnOk;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private System.Windows.Forms.TextBox ConnStringTextBox;
        private Norvedex.Common.UI.Win.XButton xButton1;
    }
}
