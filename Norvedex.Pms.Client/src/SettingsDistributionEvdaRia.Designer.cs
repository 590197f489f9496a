using Norvedex.Common.UI.Win;
namespace Norvedex.Pms.Client
{
	partial class SettingsDistributionEvdaRia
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
			this.tblLayoutMain = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.xFlowLayoutPanel1 = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
			this.linkReservationsInfo = new Norvedex.Common.UI.Win.XLinkLabel();
			this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
			this.grpCancellation = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblCancellation = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblCancellationFee = new Norvedex.Common.UI.Win.XLabel();
			this.ddlFeeThreshold = new Norvedex.Common.UI.Win.XComboBox();
			this.lblNoRefund = new Norvedex.Common.UI.Win.XLabel();
			this.ddlNoRefundThreshold = new Norvedex.Common.UI.Win.XComboBox();
			this.grpDirectDeposit = new Norvedex.Common.UI.Win.XRadioGroupBox();
			this.tblDirectDeposit = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblDirectDeposit = new Norvedex.Common.UI.Win.XLabel();
			this.lblBankName = new Norvedex.Common.UI.Win.XLabel();
			this.lblAccountName = new Norvedex.Common.UI.Win.XLabel();
			this.lblRoutingNumber = new Norvedex.Common.UI.Win.XLabel();
			this.lblAccountNumber = new Norvedex.Common.UI.Win.XLabel();
			this.txtBankName = new Norvedex.Common.UI.Win.XTextBox();
			this.txtAccountName = new Norvedex.Common.UI.Win.XTextBox();
			this.txtRoutingNumber = new Norvedex.Common.UI.Win.XTextBox();
			this.txtAccountNumber = new Norvedex.Common.UI.Win.XTextBox();
			this.flowBottomLink = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			this.linkEvdaRia = new Norvedex.Common.UI.Win.XLinkLabel();
			this.lblEvdaRia1 = new Norvedex.Common.UI.Win.XLabel();
			this.lblEvdaRia2 = new Norvedex.Common.UI.Win.XLabel();
			this.grpAccount = new Norvedex.Common.UI.Win.XGroupBox();
			this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblAccount = new Norvedex.Common.UI.Win.XLabel();
			this.lblAccountID = new Norvedex.Common.UI.Win.XLabel();
			this.txtAccountID = new Norvedex.Common.UI.Win.XMaskedTextBox();
			this.tblBottom = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.btnOK = new Norvedex.Common.UI.Win.XButton();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tblLayoutMain.SuspendLayout();
			this.xFlowLayoutPanel1.SuspendLayout();
			this.grpCancellation.SuspendLayout();
			this.tblCancellation.SuspendLayout();
			this.grpDirectDeposit.SuspendLayout();
			this.tblDirectDeposit.SuspendLayout();
			this.flowBottomLink.SuspendLayout();
			this.grpAccount.SuspendLayout();
			this.xTableLayoutPanel1.SuspendLayout();
			this.tblBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblLayoutMain
			// 
			this.tblLayoutMain.AutoSize = true;
			this.tblLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblLayoutMain.ColumnCount = 1;
			this.tblLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutMain.Controls.Add(this.xFlowLayoutPanel1, 0, 0);
			this.tblLayoutMain.Controls.Add(this.grpCancellation, 0, 2);
			this.tblLayoutMain.Controls.Add(this.grpDirectDeposit, 0, 3);
			this.tblLayoutMain.Controls.Add(this.flowBottomLink, 0, 4);
			this.tblLayoutMain.Controls.Add(this.grpAccount, 0, 1);
			this.tblLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutMain.Location = new System.Drawing.Point(10, 3);
			this.tblLayoutMain.Name = "tblLayoutMain";
			this.tblLayoutMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
			this.tblLayoutMain.RowCount = 5;
			this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMain.Size = new System.Drawing.Size(391, 441);
			this.tblLayoutMain.TabIndex = 0;
			// 
			// xFlowLayoutPanel1
			// 
			this.xFlowLayoutPanel1.AutoSize = true;
			this.xFlowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xFlowLayoutPanel1.Controls.Add(this.xLabel1);
			this.xFlowLayoutPanel1.Controls.Add(this.linkReservationsInfo);
			this.xFlowLayoutPanel1.Controls.Add(this.xLabel2);
			this.xFlowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.xFlowLayoutPanel1.Location = new System.Drawing.Point(0, 8);
			this.xFlowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.xFlowLayoutPanel1.Name = "xFlowLayoutPanel1";
			this.xFlowLayoutPanel1.Size = new System.Drawing.Size(391, 39);
			this.xFlowLayoutPanel1.TabIndex = 4;
			// 
			// xLabel1
			// 
			this.xLabel1.Location = new System.Drawing.Point(0, 0);
			this.xLabel1.Margin = new System.Windows.Forms.Padding(0);
			this.xLabel1.Name = "xLabel1";
			this.xLabel1.Size = new System.Drawing.Size(391, 26);
			this.xLabel1.TabIndex = 1;
			this.xLabel1.Text = "Please fill out the fields below if you are participating in the BedandBreakfast." +
				"com Online Reservations program. If you are not participating in this program, p" +
				"lease";
			this.xLabel1.UseMnemonic = false;
			this.xLabel1.UseTransparentPainting = false;
			// 
			// linkReservationsInfo
			// 
			this.linkReservationsInfo.AutoSize = true;
			this.linkReservationsInfo.Location = new System.Drawing.Point(0, 26);
			this.linkReservationsInfo.Margin = new System.Windows.Forms.Padding(0);
			this.linkReservationsInfo.Name = "linkReservationsInfo";
			this.linkReservationsInfo.Size = new System.Drawing.Size(53, 13);
			this.linkReservationsInfo.TabIndex = 5;
			this.linkReservationsInfo.TabStop = true;
			this.linkReservationsInfo.Text = "click here";
			this.linkReservationsInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReservationsInfo_LinkClicked);
			// 
			// xLabel2
			// 
			this.xLabel2.AutoSize = true;
			this.xLabel2.Location = new System.Drawing.Point(53, 26);
			this.xLabel2.Margin = new System.Windows.Forms.Padding(0);
			this.xLabel2.Name = "xLabel2";
			this.xLabel2.Size = new System.Drawing.Size(102, 13);
			this.xLabel2.TabIndex = 6;
			this.xLabel2.Text = "for more information.";
			this.xLabel2.UseMnemonic = false;
			this.xLabel2.UseTransparentPainting = false;
			// 
			// grpCancellation
			// 
			this.grpCancellation.AutoSize = true;
			this.grpCancellation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpCancellation.AutosizeWidth = true;
			this.grpCancellation.Controls.Add(this.tblCancellation);
			this.grpCancellation.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpCancellation.Location = new System.Drawing.Point(3, 129);
			this.grpCancellation.Name = "grpCancellation";
			this.grpCancellation.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
			this.grpCancellation.Size = new System.Drawing.Size(385, 78);
			this.grpCancellation.TabIndex = 1;
			this.grpCancellation.TabStop = false;
			this.grpCancellation.Text = "Cancellation policies";
			// 
			// tblCancellation
			// 
			this.tblCancellation.AutoSize = true;
			this.tblCancellation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblCancellation.ColumnCount = 3;
			this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCancellation.Controls.Add(this.lblCancellationFee, 0, 0);
			this.tblCancellation.Controls.Add(this.ddlFeeThreshold, 2, 0);
			this.tblCancellation.Controls.Add(this.lblNoRefund, 0, 1);
			this.tblCancellation.Controls.Add(this.ddlNoRefundThreshold, 1, 1);
			this.tblCancellation.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblCancellation.Location = new System.Drawing.Point(10, 16);
			this.tblCancellation.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.tblCancellation.Name = "tblCancellation";
			this.tblCancellation.RowCount = 2;
			this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblCancellation.Size = new System.Drawing.Size(365, 59);
			this.tblCancellation.TabIndex = 0;
			// 
			// lblCancellationFee
			// 
			this.lblCancellationFee.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblCancellationFee.AutoSize = true;
			this.tblCancellation.SetColumnSpan(this.lblCancellationFee, 2);
			this.lblCancellationFee.Location = new System.Drawing.Point(0, 8);
			this.lblCancellationFee.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.lblCancellationFee.Name = "lblCancellationFee";
			this.lblCancellationFee.Size = new System.Drawing.Size(217, 13);
			this.lblCancellationFee.TabIndex = 30;
			this.lblCancellationFee.Text = "Charge the first night cost if cancelled within:";
			this.lblCancellationFee.UseMnemonic = false;
			this.lblCancellationFee.UseTransparentPainting = false;
			// 
			// ddlFeeThreshold
			// 
			this.ddlFeeThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlFeeThreshold.DropDownWidth = 120;
			this.ddlFeeThreshold.FormattingEnabled = true;
			this.ddlFeeThreshold.Location = new System.Drawing.Point(223, 3);
			this.ddlFeeThreshold.Name = "ddlFeeThreshold";
			this.ddlFeeThreshold.Size = new System.Drawing.Size(71, 21);
			this.ddlFeeThreshold.TabIndex = 31;
			this.ruleValidationProvider.SetValidateRules(this.ddlFeeThreshold, true);
			// 
			// lblNoRefund
			// 
			this.lblNoRefund.AutoSize = true;
			this.lblNoRefund.Location = new System.Drawing.Point(0, 34);
			this.lblNoRefund.Margin = new System.Windows.Forms.Padding(0, 7, 3, 0);
			this.lblNoRefund.Name = "lblNoRefund";
			this.lblNoRefund.Size = new System.Drawing.Size(114, 13);
			this.lblNoRefund.TabIndex = 32;
			this.lblNoRefund.Text = "No refund if cancelled:";
			this.lblNoRefund.UseMnemonic = false;
			this.lblNoRefund.UseTransparentPainting = false;
			// 
			// ddlNoRefundThreshold
			// 
			this.tblCancellation.SetColumnSpan(this.ddlNoRefundThreshold, 2);
			this.ddlNoRefundThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlNoRefundThreshold.FormattingEnabled = true;
			this.ddlNoRefundThreshold.Location = new System.Drawing.Point(120, 30);
			this.ddlNoRefundThreshold.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.ddlNoRefundThreshold.Name = "ddlNoRefundThreshold";
			this.ddlNoRefundThreshold.Size = new System.Drawing.Size(174, 21);
			this.ddlNoRefundThreshold.TabIndex = 33;
			this.ruleValidationProvider.SetValidateRules(this.ddlNoRefundThreshold, true);
			// 
			// grpDirectDeposit
			// 
			this.grpDirectDeposit.AutoSize = true;
			this.grpDirectDeposit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpDirectDeposit.Controls.Add(this.tblDirectDeposit);
			this.grpDirectDeposit.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpDirectDeposit.Location = new System.Drawing.Point(3, 213);
			this.grpDirectDeposit.Name = "grpDirectDeposit";
			this.grpDirectDeposit.Padding = new System.Windows.Forms.Padding(10, 3, 10, 8);
			this.grpDirectDeposit.SelectedIndex = -1;
			this.grpDirectDeposit.SelectedValue = null;
			this.grpDirectDeposit.Size = new System.Drawing.Size(385, 162);
			this.grpDirectDeposit.TabIndex = 2;
			this.grpDirectDeposit.TabStop = false;
			this.grpDirectDeposit.Text = "Direct Deposit Account";
			// 
			// tblDirectDeposit
			// 
			this.tblDirectDeposit.AutoSize = true;
			this.tblDirectDeposit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblDirectDeposit.ColumnCount = 2;
			this.tblDirectDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.2314F));
			this.tblDirectDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.76859F));
			this.tblDirectDeposit.Controls.Add(this.lblDirectDeposit, 0, 0);
			this.tblDirectDeposit.Controls.Add(this.lblBankName, 0, 2);
			this.tblDirectDeposit.Controls.Add(this.lblAccountName, 0, 3);
			this.tblDirectDeposit.Controls.Add(this.lblRoutingNumber, 0, 4);
			this.tblDirectDeposit.Controls.Add(this.lblAccountNumber, 0, 5);
			this.tblDirectDeposit.Controls.Add(this.txtBankName, 1, 2);
			this.tblDirectDeposit.Controls.Add(this.txtAccountName, 1, 3);
			this.tblDirectDeposit.Controls.Add(this.txtRoutingNumber, 1, 4);
			this.tblDirectDeposit.Controls.Add(this.txtAccountNumber, 1, 5);
			this.tblDirectDeposit.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblDirectDeposit.Location = new System.Drawing.Point(10, 16);
			this.tblDirectDeposit.Name = "tblDirectDeposit";
			this.tblDirectDeposit.RowCount = 6;
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblDirectDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblDirectDeposit.Size = new System.Drawing.Size(365, 138);
			this.tblDirectDeposit.TabIndex = 32;
			// 
			// lblDirectDeposit
			// 
			this.lblDirectDeposit.AutoSize = true;
			this.tblDirectDeposit.SetColumnSpan(this.lblDirectDeposit, 2);
			this.lblDirectDeposit.Location = new System.Drawing.Point(0, 0);
			this.lblDirectDeposit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDirectDeposit.Name = "lblDirectDeposit";
			this.lblDirectDeposit.Size = new System.Drawing.Size(356, 26);
			this.lblDirectDeposit.TabIndex = 32;
			this.lblDirectDeposit.Text = "BedandBreakfast.com will wire transfer payments for reservations and any cancella" +
				"tion fees owed to you to the following account:";
			this.lblDirectDeposit.UseMnemonic = false;
			this.lblDirectDeposit.UseTransparentPainting = false;
			// 
			// lblBankName
			// 
			this.lblBankName.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblBankName.AutoSize = true;
			this.lblBankName.Location = new System.Drawing.Point(0, 40);
			this.lblBankName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblBankName.Name = "lblBankName";
			this.lblBankName.Size = new System.Drawing.Size(64, 13);
			this.lblBankName.TabIndex = 1;
			this.lblBankName.Text = "Bank name:";
			this.lblBankName.UseMnemonic = false;
			this.lblBankName.UseTransparentPainting = false;
			// 
			// lblAccountName
			// 
			this.lblAccountName.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAccountName.AutoSize = true;
			this.lblAccountName.Location = new System.Drawing.Point(0, 66);
			this.lblAccountName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblAccountName.Name = "lblAccountName";
			this.lblAccountName.Size = new System.Drawing.Size(95, 13);
			this.lblAccountName.TabIndex = 2;
			this.lblAccountName.Text = "Name on account:";
			this.lblAccountName.UseMnemonic = false;
			this.lblAccountName.UseTransparentPainting = false;
			// 
			// lblRoutingNumber
			// 
			this.lblRoutingNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblRoutingNumber.AutoSize = true;
			this.lblRoutingNumber.Location = new System.Drawing.Point(0, 92);
			this.lblRoutingNumber.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblRoutingNumber.Name = "lblRoutingNumber";
			this.lblRoutingNumber.Size = new System.Drawing.Size(85, 13);
			this.lblRoutingNumber.TabIndex = 3;
			this.lblRoutingNumber.Text = "Routing number:";
			this.lblRoutingNumber.UseMnemonic = false;
			this.lblRoutingNumber.UseTransparentPainting = false;
			// 
			// lblAccountNumber
			// 
			this.lblAccountNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAccountNumber.AutoSize = true;
			this.lblAccountNumber.Location = new System.Drawing.Point(0, 118);
			this.lblAccountNumber.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblAccountNumber.Name = "lblAccountNumber";
			this.lblAccountNumber.Size = new System.Drawing.Size(88, 13);
			this.lblAccountNumber.TabIndex = 4;
			this.lblAccountNumber.Text = "Account number:";
			this.lblAccountNumber.UseMnemonic = false;
			this.lblAccountNumber.UseTransparentPainting = false;
			// 
			// txtBankName
			// 
			this.txtBankName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtBankName.Location = new System.Drawing.Point(120, 37);
			this.txtBankName.MaxLength = 30;
			this.txtBankName.Name = "txtBankName";
			this.txtBankName.Size = new System.Drawing.Size(242, 20);
			this.txtBankName.TabIndex = 5;
			this.ruleValidationProvider.SetValidateRules(this.txtBankName, true);
			// 
			// txtAccountName
			// 
			this.txtAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAccountName.Location = new System.Drawing.Point(120, 63);
			this.txtAccountName.MaxLength = 40;
			this.txtAccountName.Name = "txtAccountName";
			this.txtAccountName.Size = new System.Drawing.Size(242, 20);
			this.txtAccountName.TabIndex = 6;
			this.ruleValidationProvider.SetValidateRules(this.txtAccountName, true);
			// 
			// txtRoutingNumber
			// 
			this.txtRoutingNumber.Location = new System.Drawing.Point(120, 89);
			this.txtRoutingNumber.MaxLength = 9;
			this.txtRoutingNumber.Name = "txtRoutingNumber";
			this.txtRoutingNumber.Size = new System.Drawing.Size(148, 20);
			this.txtRoutingNumber.TabIndex = 7;
			this.ruleValidationProvider.SetValidateRules(this.txtRoutingNumber, true);
			// 
			// txtAccountNumber
			// 
			this.txtAccountNumber.Location = new System.Drawing.Point(120, 115);
			this.txtAccountNumber.MaxLength = 17;
			this.txtAccountNumber.Name = "txtAccountNumber";
			this.txtAccountNumber.Size = new System.Drawing.Size(148, 20);
			this.txtAccountNumber.TabIndex = 8;
			this.ruleValidationProvider.SetValidateRules(this.txtAccountNumber, true);
			// 
			// flowBottomLink
			// 
			this.flowBottomLink.AutoSize = true;
			this.flowBottomLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowBottomLink.Controls.Add(this.linkEvdaRia);
			this.flowBottomLink.Controls.Add(this.lblEvdaRia1);
			this.flowBottomLink.Controls.Add(this.lblEvdaRia2);
			this.flowBottomLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.flowBottomLink.Location = new System.Drawing.Point(0, 381);
			this.flowBottomLink.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.flowBottomLink.Name = "flowBottomLink";
			this.flowBottomLink.Size = new System.Drawing.Size(391, 26);
			this.flowBottomLink.TabIndex = 3;
			// 
			// linkEvdaRia
			// 
			this.linkEvdaRia.AutoSize = true;
			this.linkEvdaRia.Location = new System.Drawing.Point(0, 0);
			this.linkEvdaRia.Margin = new System.Windows.Forms.Padding(0);
			this.linkEvdaRia.Name = "linkEvdaRia";
			this.linkEvdaRia.Size = new System.Drawing.Size(54, 13);
			this.linkEvdaRia.TabIndex = 0;
			this.linkEvdaRia.TabStop = true;
			this.linkEvdaRia.Text = "Click here";
			this.linkEvdaRia.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEvdaRia_LinkClicked);
			// 
			// lblEvdaRia1
			// 
			this.lblEvdaRia1.AutoSize = true;
			this.lblEvdaRia1.Location = new System.Drawing.Point(54, 0);
			this.lblEvdaRia1.Margin = new System.Windows.Forms.Padding(0);
			this.lblEvdaRia1.Name = "lblEvdaRia1";
			this.lblEvdaRia1.Size = new System.Drawing.Size(301, 13);
			this.lblEvdaRia1.TabIndex = 1;
			this.lblEvdaRia1.Text = "to log in to BedandBreakfast.com website where you can view";
			this.lblEvdaRia1.UseMnemonic = false;
			this.lblEvdaRia1.UseTransparentPainting = false;
			// 
			// lblEvdaRia2
			// 
			this.lblEvdaRia2.AutoSize = true;
			this.lblEvdaRia2.Location = new System.Drawing.Point(0, 13);
			this.lblEvdaRia2.Margin = new System.Windows.Forms.Padding(0);
			this.lblEvdaRia2.Name = "lblEvdaRia2";
			this.lblEvdaRia2.Size = new System.Drawing.Size(280, 13);
			this.lblEvdaRia2.TabIndex = 4;
			this.lblEvdaRia2.Text = "reports and receive payments for checked in reservations.";
			this.lblEvdaRia2.UseMnemonic = false;
			this.lblEvdaRia2.UseTransparentPainting = false;
			// 
			// grpAccount
			// 
			this.grpAccount.AutoSize = true;
			this.grpAccount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpAccount.AutosizeWidth = true;
			this.grpAccount.Controls.Add(this.xTableLayoutPanel1);
			this.grpAccount.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpAccount.Location = new System.Drawing.Point(3, 53);
			this.grpAccount.Name = "grpAccount";
			this.grpAccount.Padding = new System.Windows.Forms.Padding(10, 3, 10, 5);
			this.grpAccount.Size = new System.Drawing.Size(385, 70);
			this.grpAccount.TabIndex = 0;
			this.grpAccount.TabStop = false;
			this.grpAccount.Text = "Account Information";
			// 
			// xTableLayoutPanel1
			// 
			this.xTableLayoutPanel1.AutoSize = true;
			this.xTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xTableLayoutPanel1.ColumnCount = 2;
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.6584F));
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.3416F));
			this.xTableLayoutPanel1.Controls.Add(this.lblAccount, 0, 0);
			this.xTableLayoutPanel1.Controls.Add(this.lblAccountID, 0, 1);
			this.xTableLayoutPanel1.Controls.Add(this.txtAccountID, 1, 1);
			this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.xTableLayoutPanel1.Location = new System.Drawing.Point(10, 16);
			this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
			this.xTableLayoutPanel1.RowCount = 2;
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.xTableLayoutPanel1.Size = new System.Drawing.Size(365, 46);
			this.xTableLayoutPanel1.TabIndex = 0;
			// 
			// lblAccount
			// 
			this.lblAccount.AutoSize = true;
			this.xTableLayoutPanel1.SetColumnSpan(this.lblAccount, 2);
			this.lblAccount.Location = new System.Drawing.Point(0, 3);
			this.lblAccount.Margin = new System.Windows.Forms.Padding(0, 3, 3, 4);
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.Size = new System.Drawing.Size(300, 13);
			this.lblAccount.TabIndex = 0;
			this.lblAccount.Text = "BedandBreakfast.com membership is required for this program.";
			this.lblAccount.UseMnemonic = false;
			this.lblAccount.UseTransparentPainting = false;
			// 
			// lblAccountID
			// 
			this.lblAccountID.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAccountID.AutoSize = true;
			this.lblAccountID.Location = new System.Drawing.Point(0, 26);
			this.lblAccountID.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblAccountID.Name = "lblAccountID";
			this.lblAccountID.Size = new System.Drawing.Size(169, 13);
			this.lblAccountID.TabIndex = 1;
			this.lblAccountID.Text = "BedandBreakfast.com member ID:";
			this.lblAccountID.UseMnemonic = false;
			this.lblAccountID.UseTransparentPainting = false;
			// 
			// txtAccountID
			// 
			this.txtAccountID.AllowPromptAsInput = false;
			this.txtAccountID.AsciiOnly = true;
			this.txtAccountID.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
			this.txtAccountID.HidePromptOnLeave = true;
			this.txtAccountID.HideSelection = false;
			this.txtAccountID.Location = new System.Drawing.Point(176, 23);
			this.txtAccountID.Mask = "######";
			this.txtAccountID.Name = "txtAccountID";
			this.txtAccountID.PromptChar = ' ';
			this.txtAccountID.ResetOnPrompt = false;
			this.txtAccountID.ResetOnSpace = false;
			this.txtAccountID.Size = new System.Drawing.Size(82, 20);
			this.txtAccountID.TabIndex = 0;
			this.txtAccountID.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePrompt;
			this.ruleValidationProvider.SetValidateRules(this.txtAccountID, true);
			this.txtAccountID.Validating += new System.ComponentModel.CancelEventHandler(this.txtAccountID_Validating);
			// 
			// tblBottom
			// 
			this.tblBottom.AutoSize = true;
			this.tblBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblBottom.ColumnCount = 2;
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblBottom.Controls.Add(this.btnCancel, 0, 0);
			this.tblBottom.Controls.Add(this.btnOK, 0, 0);
			this.tblBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tblBottom.Location = new System.Drawing.Point(10, 416);
			this.tblBottom.Name = "tblBottom";
			this.tblBottom.RowCount = 1;
			this.tblBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblBottom.Size = new System.Drawing.Size(391, 28);
			this.tblBottom.TabIndex = 27;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnCancel.Location = new System.Drawing.Point(315, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(73, 22);
			this.btnCancel.TabIndex = 18;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(234, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 22);
			this.btnOK.TabIndex = 17;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// SettingsDistributionEvdaRia
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(411, 452);
			this.Controls.Add(this.tblBottom);
			this.Controls.Add(this.tblLayoutMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(417, 477);
			this.Name = "SettingsDistributionEvdaRia";
			this.Padding = new System.Windows.Forms.Padding(10, 3, 10, 8);
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.PanelFill);
			this.Text = "BedandBreakfast.com Online Reservations Settings";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tblLayoutMain.ResumeLayout(false);
			this.tblLayoutMain.PerformLayout();
			this.xFlowLayoutPanel1.ResumeLayout(false);
			this.xFlowLayoutPanel1.PerformLayout();
			this.grpCancellation.ResumeLayout(false);
			this.grpCancellation.PerformLayout();
			this.tblCancellation.ResumeLayout(false);
			this.tblCancellation.PerformLayout();
			this.grpDirectDeposit.ResumeLayout(false);
			this.grpDirectDeposit.PerformLayout();
			this.tblDirectDeposit.ResumeLayout(false);
			this.tblDirectDeposit.PerformLayout();
			this.flowBottomLink.ResumeLayout(false);
			this.flowBottomLink.PerformLayout();
			this.grpAccount.ResumeLayout(false);
			this.grpAccount.PerformLayout();
			this.xTableLayoutPanel1.ResumeLayout(false);
			this.xTableLayoutPanel1.PerformLayout();
			this.tblBottom.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
#endregion

		private Norvedex.Common.UI.Win.XTableLayoutPanel tblLayoutMain;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblBottom;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XButton btnOK;
		private Norvedex.Common.UI.Win.XGroupBox grpCancellation;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblCancellation;
		private Norvedex.Common.UI.Win.XLabel lblCancellationFee;
		private Norvedex.Common.UI.Win.XComboBox ddlFeeThreshold;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpDirectDeposit;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblDirectDeposit;
		private Norvedex.Common.UI.Win.XLabel lblDirectDeposit;
		private Norvedex.Common.UI.Win.XLabel lblBankName;
		private Norvedex.Common.UI.Win.XLabel lblAccountName;
		private Norvedex.Common.UI.Win.XLabel lblRoutingNumber;
		private Norvedex.Common.UI.Win.XLabel lblAccountNumber;
		private Norvedex.Common.UI.Win.XTextBox txtBankName;
		private Norvedex.Common.UI.Win.XTextBox txtAccountName;
		private Norvedex.Common.UI.Win.XTextBox txtRoutingNumber;
		private Norvedex.Common.UI.Win.XTextBox txtAccountNumber;
		private Norvedex.Common.UI.Win.XFlowLayoutPanel flowBottomLink;
		private Norvedex.Common.UI.Win.XLinkLabel linkEvdaRia;
		private Norvedex.Common.UI.Win.XLabel lblEvdaRia1;
		private Norvedex.Common.UI.Win.XLabel lblEvdaRia2;
		private Norvedex.Common.UI.Win.XGroupBox grpAccount;
		private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
		private Norvedex.Common.UI.Win.XLabel lblAccount;
		private Norvedex.Common.UI.Win.XLabel lblAccountID;
		private Norvedex.Common.UI.Win.XMaskedTextBox txtAccountID;
		private Norvedex.Common.UI.Win.XLabel lblNoRefund;
		private Norvedex.Common.UI.Win.XComboBox ddlNoRefundThreshold;
		private XFlowLayoutPanel xFlowLayoutPanel1;
		private XLabel xLabel1;
		private XLinkLabel linkReservationsInfo;
		private XLabel xLabel2;
	}
}
