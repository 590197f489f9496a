namespace Norvedex.Pms.Client
{
	partial class SettingsBeTemplate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsBeTemplate));
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblDescription = new Norvedex.Common.UI.Win.XLabel();
            this.tblSteps = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpStep1 = new Norvedex.Common.UI.Win.XGroupBox();
            this.btnCopyToken = new Norvedex.Common.UI.Win.XButton();
            this.btnDownload = new Norvedex.Common.UI.Win.XButton();
            this.lblDownload = new Norvedex.Common.UI.Win.XLabel();
            this.grpStep2 = new Norvedex.Common.UI.Win.XGroupBox();
            this.btnBrowse = new Norvedex.Common.UI.Win.XButton();
            this.txtTemplateLocation = new Norvedex.Common.UI.Win.XTextBox();
            this.lblSelectHtmlTemplate = new Norvedex.Common.UI.Win.XLabel();
            this.grpStep3 = new Norvedex.Common.UI.Win.XGroupBox();
            this.txtValidationResults = new Norvedex.Common.UI.Win.XTextBox();
            this.btnCheckHtml = new Norvedex.Common.UI.Win.XButton();
            this.grpStep4 = new Norvedex.Common.UI.Win.XGroupBox();
            this.linkPreviewTemplate = new Norvedex.Common.UI.Win.XLinkLabel();
            this.lblUploadStatus = new Norvedex.Common.UI.Win.XLabel();
            this.btnUploadHtml = new Norvedex.Common.UI.Win.XButton();
            this.openTemplateDialog = new System.Windows.Forms.OpenFileDialog();
            this.browseFolders = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblLayout.SuspendLayout();
            this.tblSteps.SuspendLayout();
            this.grpStep1.SuspendLayout();
            this.grpStep2.SuspendLayout();
            this.grpStep3.SuspendLayout();
            this.grpStep4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(537, 481);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tblLayout
            // 
            this.tblLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLayout.ColumnCount = 1;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.Controls.Add(this.lblDescription, 0, 0);
            this.tblLayout.Controls.Add(this.tblSteps, 0, 1);
            this.tblLayout.Location = new System.Drawing.Point(12, 12);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 2;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.Size = new System.Drawing.Size(600, 459);
            this.tblLayout.TabIndex = 2;
            // 
            // lblDescription
            // 
            this.lblDescription.CausesValidation = false;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(597, 42);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            this.lblDescription.UseMnemonic = false;
            this.lblDescription.UseTransparentPainting = false;
            // 
            // tblSteps
            // 
            this.tblSteps.ColumnCount = 1;
            this.tblSteps.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSteps.Controls.Add(this.grpStep1, 0, 0);
            this.tblSteps.Controls.Add(this.grpStep2, 0, 1);
            this.tblSteps.Controls.Add(this.grpStep3, 0, 2);
            this.tblSteps.Controls.Add(this.grpStep4, 0, 3);
            this.tblSteps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblSteps.Location = new System.Drawing.Point(3, 45);
            this.tblSteps.Name = "tblSteps";
            this.tblSteps.RowCount = 4;
            this.tblSteps.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSteps.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSteps.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSteps.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSteps.Size = new System.Drawing.Size(594, 411);
            this.tblSteps.TabIndex = 1;
            // 
            // grpStep1
            // 
            this.grpStep1.AutosizeWidth = true;
            this.grpStep1.Controls.Add(this.btnCopyToken);
            this.grpStep1.Controls.Add(this.btnDownload);
            this.grpStep1.Controls.Add(this.lblDownload);
            this.grpStep1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpStep1.Location = new System.Drawing.Point(3, 3);
            this.grpStep1.Name = "grpStep1";
            this.grpStep1.Size = new System.Drawing.Size(588, 90);
            this.grpStep1.TabIndex = 0;
            this.grpStep1.TabStop = false;
            this.grpStep1.Text = "1. Download placeholder";
            // 
            // btnCopyToken
            // 
            this.btnCopyToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyToken.AutoSize = true;
            this.btnCopyToken.Location = new System.Drawing.Point(172, 60);
            this.btnCopyToken.Name = "btnCopyToken";
            this.btnCopyToken.Size = new System.Drawing.Size(165, 23);
            this.btnCopyToken.TabIndex = 2;
            this.btnCopyToken.Text = "Copy Replacement Token Text";
            this.btnCopyToken.UseVisualStyleBackColor = true;
            this.btnCopyToken.Visible = false;
            this.btnCopyToken.Click += new System.EventHandler(this.btnCopyToken_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDownload.AutoSize = true;
            this.btnDownload.Location = new System.Drawing.Point(9, 61);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(156, 23);
            this.btnDownload.TabIndex = 1;
            this.btnDownload.Text = "Download Placeholder Image";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // lblDownload
            // 
            this.lblDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDownload.CausesValidation = false;
            this.lblDownload.Location = new System.Drawing.Point(9, 16);
            this.lblDownload.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDownload.MinimumSize = new System.Drawing.Size(570, 42);
            this.lblDownload.Name = "lblDownload";
            this.lblDownload.Size = new System.Drawing.Size(570, 42);
            this.lblDownload.TabIndex = 0;
            this.lblDownload.Text = resources.GetString("lblDownload.Text");
            this.lblDownload.UseMnemonic = false;
            this.lblDownload.UseTransparentPainting = false;
            // 
            // grpStep2
            // 
            this.grpStep2.AutosizeWidth = true;
            this.grpStep2.Controls.Add(this.btnBrowse);
            this.grpStep2.Controls.Add(this.txtTemplateLocation);
            this.grpStep2.Controls.Add(this.lblSelectHtmlTemplate);
            this.grpStep2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpStep2.Location = new System.Drawing.Point(3, 99);
            this.grpStep2.Name = "grpStep2";
            this.grpStep2.Size = new System.Drawing.Size(588, 80);
            this.grpStep2.TabIndex = 0;
            this.grpStep2.TabStop = false;
            this.grpStep2.Text = "2. Select HTML template";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(504, 51);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtTemplateLocation
            // 
            this.txtTemplateLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTemplateLocation.Location = new System.Drawing.Point(9, 54);
            this.txtTemplateLocation.Name = "txtTemplateLocation";
            this.txtTemplateLocation.Size = new System.Drawing.Size(489, 20);
            this.txtTemplateLocation.TabIndex = 2;
            this.ruleValidationProvider.SetValidateRules(this.txtTemplateLocation, true);
            this.txtTemplateLocation.TextChanged += new System.EventHandler(this.txtTemplateLocation_TextChanged);
            // 
            // lblSelectHtmlTemplate
            // 
            this.lblSelectHtmlTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectHtmlTemplate.CausesValidation = false;
            this.lblSelectHtmlTemplate.Location = new System.Drawing.Point(9, 16);
            this.lblSelectHtmlTemplate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSelectHtmlTemplate.Name = "lblSelectHtmlTemplate";
            this.lblSelectHtmlTemplate.Size = new System.Drawing.Size(570, 35);
            this.lblSelectHtmlTemplate.TabIndex = 0;
            this.lblSelectHtmlTemplate.Text = "Once you have the HTML page with your custom template ready, enter the path to th" +
                "e HTML file below, or click the Browse button to locate it on your computer.";
            this.lblSelectHtmlTemplate.UseMnemonic = false;
            this.lblSelectHtmlTemplate.UseTransparentPainting = false;
            // 
            // grpStep3
            // 
            this.grpStep3.AutosizeWidth = true;
            this.grpStep3.Controls.Add(this.txtValidationResults);
            this.grpStep3.Controls.Add(this.btnCheckHtml);
            this.grpStep3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpStep3.Location = new System.Drawing.Point(3, 185);
            this.grpStep3.Name = "grpStep3";
            this.grpStep3.Size = new System.Drawing.Size(588, 124);
            this.grpStep3.TabIndex = 0;
            this.grpStep3.TabStop = false;
            this.grpStep3.Text = "3. Validate HTML format";
            // 
            // txtValidationResults
            // 
            this.txtValidationResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValidationResults.Location = new System.Drawing.Point(9, 48);
            this.txtValidationResults.Multiline = true;
            this.txtValidationResults.Name = "txtValidationResults";
            this.txtValidationResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtValidationResults.Size = new System.Drawing.Size(570, 70);
            this.txtValidationResults.TabIndex = 6;
            this.ruleValidationProvider.SetValidateRules(this.txtValidationResults, true);
            this.txtValidationResults.TextChanged += new System.EventHandler(this.txtValidationResults_TextChanged);
            // 
            // btnCheckHtml
            // 
            this.btnCheckHtml.AutoSize = true;
            this.btnCheckHtml.Enabled = false;
            this.btnCheckHtml.Location = new System.Drawing.Point(9, 19);
            this.btnCheckHtml.Name = "btnCheckHtml";
            this.btnCheckHtml.Size = new System.Drawing.Size(81, 23);
            this.btnCheckHtml.TabIndex = 4;
            this.btnCheckHtml.Text = "Check HTML";
            this.btnCheckHtml.UseVisualStyleBackColor = true;
            this.btnCheckHtml.Click += new System.EventHandler(this.btnCheckHtml_Click);
            // 
            // grpStep4
            // 
            this.grpStep4.AutosizeWidth = true;
            this.grpStep4.Controls.Add(this.linkPreviewTemplate);
            this.grpStep4.Controls.Add(this.lblUploadStatus);
            this.grpStep4.Controls.Add(this.btnUploadHtml);
            this.grpStep4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpStep4.Location = new System.Drawing.Point(3, 315);
            this.grpStep4.Name = "grpStep4";
            this.grpStep4.Size = new System.Drawing.Size(588, 93);
            this.grpStep4.TabIndex = 3;
            this.grpStep4.TabStop = false;
            this.grpStep4.Text = "4. Preview and upload";
            // 
            // linkPreviewTemplate
            // 
            this.linkPreviewTemplate.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.linkPreviewTemplate.Location = new System.Drawing.Point(12, 20);
            this.linkPreviewTemplate.Name = "linkPreviewTemplate";
            this.linkPreviewTemplate.Size = new System.Drawing.Size(567, 42);
            this.linkPreviewTemplate.TabIndex = 8;
            this.linkPreviewTemplate.TabStop = true;
            this.linkPreviewTemplate.Text = resources.GetString("linkPreviewTemplate.Text");
            this.linkPreviewTemplate.UseCompatibleTextRendering = true;
            this.linkPreviewTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPreviewTemplate_LinkClicked);
            // 
            // lblUploadStatus
            // 
            this.lblUploadStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUploadStatus.AutoSize = true;
            this.lblUploadStatus.Location = new System.Drawing.Point(120, 70);
            this.lblUploadStatus.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblUploadStatus.Name = "lblUploadStatus";
            this.lblUploadStatus.Size = new System.Drawing.Size(0, 13);
            this.lblUploadStatus.TabIndex = 7;
            this.lblUploadStatus.UseMnemonic = false;
            this.lblUploadStatus.UseTransparentPainting = false;
            this.lblUploadStatus.Visible = false;
            // 
            // btnUploadHtml
            // 
            this.btnUploadHtml.AutoSize = true;
            this.btnUploadHtml.Location = new System.Drawing.Point(12, 65);
            this.btnUploadHtml.Name = "btnUploadHtml";
            this.btnUploadHtml.Size = new System.Drawing.Size(98, 23);
            this.btnUploadHtml.TabIndex = 7;
            this.btnUploadHtml.Text = "Upload Template";
            this.btnUploadHtml.UseVisualStyleBackColor = true;
            this.btnUploadHtml.Click += new System.EventHandler(this.btnUploadHtml_Click);
            // 
            // openTemplateDialog
            // 
            this.openTemplateDialog.DefaultExt = "html";
            this.openTemplateDialog.FileName = "template.html";
            this.openTemplateDialog.Filter = "HTML files|*.htm,*.html|All files|*.*";
            this.openTemplateDialog.Title = "Select HTML Template File";
            this.openTemplateDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openTemplateDialog_FileOk);
            // 
            // SettingsBeTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(624, 516);
            this.Controls.Add(this.tblLayout);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(632, 550);
            this.Name = "SettingsBeTemplate";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.ShowInTaskbar = true;
            this.Text = "Custom HTML Template Upload";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblLayout.ResumeLayout(false);
            this.tblSteps.ResumeLayout(false);
            this.grpStep1.ResumeLayout(false);
            this.grpStep1.PerformLayout();
            this.grpStep2.ResumeLayout(false);
            this.grpStep2.PerformLayout();
            this.grpStep3.ResumeLayout(false);
            this.grpStep3.PerformLayout();
            this.grpStep4.ResumeLayout(false);
            this.grpStep4.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private Norvedex.Common.UI.Win.XButton btnClose;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblLayout;
		private Norvedex.Common.UI.Win.XLabel lblDescription;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblSteps;
		private Norvedex.Common.UI.Win.XGroupBox grpStep1;
		private Norvedex.Common.UI.Win.XGroupBox grpStep2;
		private Norvedex.Common.UI.Win.XGroupBox grpStep3;
		private Norvedex.Common.UI.Win.XGroupBox grpStep4;
		private Norvedex.Common.UI.Win.XLabel lblDownload;
		private Norvedex.Common.UI.Win.XButton btnDownload;
		private Norvedex.Common.UI.Win.XButton btnBrowse;
		private Norvedex.Common.UI.Win.XTextBox txtTemplateLocation;
		private Norvedex.Common.UI.Win.XLabel lblSelectHtmlTemplate;
		private Norvedex.Common.UI.Win.XButton btnUploadHtml;
		private Norvedex.Common.UI.Win.XTextBox txtValidationResults;
		private Norvedex.Common.UI.Win.XButton btnCheckHtml;
		private Norvedex.Common.UI.Win.XLabel lblUploadStatus;
		private System.Windows.Forms.OpenFileDialog openTemplateDialog;
		private Norvedex.Common.UI.Win.XLinkLabel linkPreviewTemplate;
		private Norvedex.Common.UI.Win.XButton btnCopyToken;
        private System.Windows.Forms.FolderBrowserDialog browseFolders;
    }
}
