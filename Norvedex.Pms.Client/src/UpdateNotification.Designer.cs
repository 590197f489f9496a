namespace Norvedex.Pms.Client
{
	partial class UpdateNotification
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tblLabels = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnYes = new Norvedex.Common.UI.Win.XButton();
            this.btnNo = new Norvedex.Common.UI.Win.XButton();
            this.lblInstructions = new Norvedex.Common.UI.Win.XLabel();
            this.lblPrompt = new Norvedex.Common.UI.Win.XLabel();
            this.linkReleaseNotes = new Norvedex.Common.UI.Win.XLinkLabel();
            this.lblNewVerLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblCurrVerLabel = new Norvedex.Common.UI.Win.XLabel();
            this.lblCurrVer = new Norvedex.Common.UI.Win.XLabel();
            this.lblNewVer = new Norvedex.Common.UI.Win.XLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblLabels.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLabels
            // 
            this.tblLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tblLabels.AutoSize = true;
            this.tblLabels.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblLabels.BackColor = System.Drawing.SystemColors.Control;
            this.tblLabels.ColumnCount = 2;
            this.tblLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblLabels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLabels.Controls.Add(this.tblButtons, 0, 5);
            this.tblLabels.Controls.Add(this.lblInstructions, 0, 0);
            this.tblLabels.Controls.Add(this.lblPrompt, 0, 4);
            this.tblLabels.Controls.Add(this.linkReleaseNotes, 0, 3);
            this.tblLabels.Controls.Add(this.lblNewVerLabel, 0, 1);
            this.tblLabels.Controls.Add(this.lblCurrVerLabel, 0, 2);
            this.tblLabels.Controls.Add(this.lblCurrVer, 1, 2);
            this.tblLabels.Controls.Add(this.lblNewVer, 1, 1);
            this.tblLabels.Location = new System.Drawing.Point(8, 9);
            this.tblLabels.Margin = new System.Windows.Forms.Padding(0);
            this.tblLabels.Name = "tblLabels";
            this.tblLabels.RowCount = 6;
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLabels.Size = new System.Drawing.Size(274, 204);
            this.tblLabels.TabIndex = 0;
            // 
            // tblButtons
            // 
            this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblButtons.AutoSize = true;
            this.tblButtons.ColumnCount = 2;
            this.tblLabels.SetColumnSpan(this.tblButtons, 2);
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblButtons.Controls.Add(this.btnYes, 0, 0);
            this.tblButtons.Controls.Add(this.btnNo, 1, 0);
            this.tblButtons.Location = new System.Drawing.Point(0, 172);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(274, 32);
            this.tblButtons.TabIndex = 1;
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(59, 3);
            this.btnYes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "&Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(140, 3);
            this.btnNo.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "&No";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.tblLabels.SetColumnSpan(this.lblInstructions, 2);
            this.lblInstructions.Location = new System.Drawing.Point(3, 3);
            this.lblInstructions.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
            this.lblInstructions.MinimumSize = new System.Drawing.Size(274, 0);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(274, 26);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "A new version of MelleRix GT is available and has been downloaded for you!";
            this.lblInstructions.UseMnemonic = false;
            this.lblInstructions.UseTransparentPainting = false;
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.tblLabels.SetColumnSpan(this.lblPrompt, 2);
            this.lblPrompt.Location = new System.Drawing.Point(3, 123);
            this.lblPrompt.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(262, 39);
            this.lblPrompt.TabIndex = 5;
            this.lblPrompt.Text = "Would you like to install this update now?  You can also install the update  at a" +
                "ny time by selecting Help > Install update from the menu.";
            this.lblPrompt.UseMnemonic = false;
            this.lblPrompt.UseTransparentPainting = false;
            // 
            // linkReleaseNotes
            // 
            this.linkReleaseNotes.AutoSize = true;
            this.tblLabels.SetColumnSpan(this.linkReleaseNotes, 2);
            this.linkReleaseNotes.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.linkReleaseNotes.Location = new System.Drawing.Point(3, 91);
            this.linkReleaseNotes.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
            this.linkReleaseNotes.Name = "linkReleaseNotes";
            this.linkReleaseNotes.Size = new System.Drawing.Size(221, 17);
            this.linkReleaseNotes.TabIndex = 6;
            this.linkReleaseNotes.TabStop = true;
            this.linkReleaseNotes.Text = "Click here to view details about this update.";
            this.linkReleaseNotes.UseCompatibleTextRendering = true;
            this.linkReleaseNotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReleaseNotes_LinkClicked);
            // 
            // lblNewVerLabel
            // 
            this.lblNewVerLabel.AutoSize = true;
            this.lblNewVerLabel.Location = new System.Drawing.Point(3, 44);
            this.lblNewVerLabel.Margin = new System.Windows.Forms.Padding(3);
            this.lblNewVerLabel.Name = "lblNewVerLabel";
            this.lblNewVerLabel.Size = new System.Drawing.Size(99, 13);
            this.lblNewVerLabel.TabIndex = 2;
            this.lblNewVerLabel.Text = "The new version is:";
            this.lblNewVerLabel.UseMnemonic = false;
            this.lblNewVerLabel.UseTransparentPainting = false;
            // 
            // lblCurrVerLabel
            // 
            this.lblCurrVerLabel.AutoSize = true;
            this.lblCurrVerLabel.Location = new System.Drawing.Point(3, 63);
            this.lblCurrVerLabel.Margin = new System.Windows.Forms.Padding(3);
            this.lblCurrVerLabel.Name = "lblCurrVerLabel";
            this.lblCurrVerLabel.Size = new System.Drawing.Size(79, 13);
            this.lblCurrVerLabel.TabIndex = 1;
            this.lblCurrVerLabel.Text = "Your version is:";
            this.lblCurrVerLabel.UseMnemonic = false;
            this.lblCurrVerLabel.UseTransparentPainting = false;
            // 
            // lblCurrVer
            // 
            this.lblCurrVer.AutoSize = true;
            this.lblCurrVer.Location = new System.Drawing.Point(108, 63);
            this.lblCurrVer.Margin = new System.Windows.Forms.Padding(3);
            this.lblCurrVer.Name = "lblCurrVer";
            this.lblCurrVer.Size = new System.Drawing.Size(10, 13);
            this.lblCurrVer.TabIndex = 3;
            this.lblCurrVer.Text = ".";
            this.lblCurrVer.UseMnemonic = false;
            this.lblCurrVer.UseTransparentPainting = false;
            // 
            // lblNewVer
            // 
            this.lblNewVer.AutoSize = true;
            this.lblNewVer.Location = new System.Drawing.Point(108, 44);
            this.lblNewVer.Margin = new System.Windows.Forms.Padding(3);
            this.lblNewVer.Name = "lblNewVer";
            this.lblNewVer.Size = new System.Drawing.Size(10, 13);
            this.lblNewVer.TabIndex = 4;
            this.lblNewVer.Text = ".";
            this.lblNewVer.UseMnemonic = false;
            this.lblNewVer.UseTransparentPainting = false;
            // 
            // UpdateNotification
            //
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(292, 216);
            this.Controls.Add(this.tblLabels);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UpdateNotification";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "MelleRix GT Update";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblLabels.ResumeLayout(false);
            this.tblLabels.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

		private Common.UI.Win.XTableLayoutPanel tblLabels;
		private Common.UI.Win.XTableLayoutPanel tblButtons;
		private Common.UI.Win.XButton btnYes;
		private Common.UI.Win.XButton btnNo;
		private Common.UI.Win.XLabel lblInstructions;
		private Common.UI.Win.XLabel lblCurrVerLabel;
		private Common.UI.Win.XLabel lblNewVerLabel;
		private Common.UI.Win.XLabel lblCurrVer;
		private Common.UI.Win.XLabel lblNewVer;
		private Common.UI.Win.XLabel lblPrompt;
		private Common.UI.Win.XLinkLabel linkReleaseNotes;

    }
}
