namespace Norvedex.Pms.Client
{
    partial class AddExtraToPackage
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
            this.tblAll = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.rbPackage = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbReservation = new Norvedex.Common.UI.Win.XRadioButton();
            this.lblInstructions = new Norvedex.Common.UI.Win.XLabel();
            this.listPackages = new Norvedex.Common.UI.Win.XListBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblAll
            // 
            this.tblAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tblAll.ColumnCount = 1;
            this.tblAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblAll.Controls.Add(this.btnOK, 0, 4);
            this.tblAll.Controls.Add(this.rbPackage, 0, 2);
            this.tblAll.Controls.Add(this.rbReservation, 0, 1);
            this.tblAll.Controls.Add(this.lblInstructions, 0, 0);
            this.tblAll.Controls.Add(this.listPackages, 0, 3);
            this.tblAll.Location = new System.Drawing.Point(0, 0);
            this.tblAll.Margin = new System.Windows.Forms.Padding(0);
            this.tblAll.Name = "tblAll";
            this.tblAll.Padding = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.tblAll.RowCount = 5;
            this.tblAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblAll.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAll.Size = new System.Drawing.Size(271, 248);
            this.tblAll.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(98, 217);
            this.btnOK.Margin = new System.Windows.Forms.Padding(0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // rbPackage
            // 
            this.rbPackage.AutoSize = true;
            this.rbPackage.Location = new System.Drawing.Point(13, 81);
            this.rbPackage.Name = "rbPackage";
            this.rbPackage.Size = new System.Drawing.Size(163, 17);
            this.rbPackage.TabIndex = 2;
            this.rbPackage.Text = "Add to the following package";
            this.rbPackage.UseVisualStyleBackColor = true;
            // 
            // rbReservation
            // 
            this.rbReservation.AutoSize = true;
            this.rbReservation.Checked = true;
            this.rbReservation.Location = new System.Drawing.Point(13, 58);
            this.rbReservation.Name = "rbReservation";
            this.rbReservation.Size = new System.Drawing.Size(129, 17);
            this.rbReservation.TabIndex = 3;
            this.rbReservation.TabStop = true;
            this.rbReservation.Text = "Add to the reservation";
            this.rbReservation.UseVisualStyleBackColor = true;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(10, 8);
            this.lblInstructions.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(238, 39);
            this.lblInstructions.TabIndex = 4;
            this.lblInstructions.Text = "This reservation contains packages.  Would you like to add the extra to the reser" +
                "vation or to a package on the reservation?";
            // 
            // listPackages
            // 
            this.listPackages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listPackages.FormattingEnabled = true;
            this.listPackages.Location = new System.Drawing.Point(30, 104);
            this.listPackages.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.listPackages.Name = "listPackages";
            this.listPackages.Size = new System.Drawing.Size(228, 108);
            this.listPackages.Sorted = true;
            this.listPackages.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.listPackages, true);
            // 
            // AddExtraToPackage
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(270, 248);
            this.Controls.Add(this.tblAll);
            this.MinimumSize = new System.Drawing.Size(278, 282);
            this.Name = "AddExtraToPackage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Text = "Add Extra";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblAll.ResumeLayout(false);
            this.tblAll.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Common.UI.Win.XTableLayoutPanel tblAll;
        private Common.UI.Win.XButton btnOK;
        private Common.UI.Win.XRadioButton rbPackage;
        private Common.UI.Win.XRadioButton rbReservation;
        private Common.UI.Win.XLabel lblInstructions;
        private Common.UI.Win.XListBox listPackages;


    }
}
