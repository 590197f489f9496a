/*
 * A dialog to add or edit a User and its permissions. ShowAdd and ShowEdit open an edit on the
 * user's collection or parent, then ShowEditForm builds the form, stores the user in _user and
 * calls AddBindings to load names, password and permission states into the controls. The OK
 * handler checks the input, writes the password and, unless the user is the logged-in account,
 * copies every permission control back through ParseCustomControls before closing with OK.
 * ShowEditForm then applies or cancels the parent's edit based on the dialog result and
 * User.IsValid, allowing one retry when the data is invalid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class UserEdit : PmsForm
	{
		private System.ComponentModel.IContainer components;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XButton btnNotOK;
		private Norvedex.Common.UI.Win.XPanel panelUserEditControls;
		private Norvedex.Common.UI.Win.XGroupBox grpDataExportAccess;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblDataExportAccess;
		private Norvedex.Common.UI.Win.XCheckBox cbQuickBooksAccess;
		private Norvedex.Common.UI.Win.XCheckBox cbMarketingToolsAccess;
		private Norvedex.Common.UI.Win.XCheckBox cbBackupDatabaseAccess;
		private Norvedex.Common.UI.Win.XGroupBox grpReportAccess;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblReportAccess;
		private Norvedex.Common.UI.Win.XCheckBox cbHousekeepingReport;
		private Norvedex.Common.UI.Win.XCheckBox cbReservationsReport;
		private Norvedex.Common.UI.Win.XCheckBox cbOccupancyReport;
		private Norvedex.Common.UI.Win.XCheckBox cbSummaryReport;
		private Norvedex.Common.UI.Win.XCheckBox cbComparisonReport;
		private Norvedex.Common.UI.Win.XCheckBox cbPaymentsReport;
		private Norvedex.Common.UI.Win.XCheckBox cbGiftCertificatesReport;
		private Norvedex.Common.UI.Win.XCheckBox cbRevenueReport;
		private Norvedex.Common.UI.Win.XCheckBox cbTaxesReport;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpConfigurationAccess;
		private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
		private Norvedex.Common.UI.Win.XRadioButton rbConfigurationNoAccess;
		private Norvedex.Common.UI.Win.XRadioButton rbConfigurationReadAndModify;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpDataAccess;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblDataAccess;
		private Norvedex.Common.UI.Win.XRadioButton rbDataNoAccess;
		private Norvedex.Common.UI.Win.XRadioButton rbDataReadOnly;
		private Norvedex.Common.UI.Win.XRadioButton rbDataReadAndModify;
		private Norvedex.Common.UI.Win.XGroupBox grpUserInformation;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblUserInformation;
		private Norvedex.Common.UI.Win.XLabel lblFirstName;
		private Norvedex.Common.UI.Win.XTextBox txtFirstName;
		private Norvedex.Common.UI.Win.XLabel lblLastName;
		private Norvedex.Common.UI.Win.XTextBox txtLastName;
		private Norvedex.Common.UI.Win.XLabel lblLoginName;
		private Norvedex.Common.UI.Win.XTextBox txtLoginName;
		private Norvedex.Common.UI.Win.XLabel lblPassword;
		private Norvedex.Common.UI.Win.XTextBox txtPassword;
		private Norvedex.Common.UI.Win.XLabel lblConfirmPassword;
		private Norvedex.Common.UI.Win.XTextBox txtConfirmPassword;
		private GroupBox grpCreditCard;
		private CheckBox cbRefundsWoReference;
		private CheckBox cbViewCardNumbers;
		private XCheckBox cbCancel;
		private XCheckBox cbDelete;
        private XCheckBox xchkReportAccReceivable;
        private XCheckBox xchkReportDiscount;

		/// <summary>
		/// The user being edited. ShowEditForm sets it before AddBindings runs, and every handler
		/// reads it from then on.
		/// </summary>
		private User _user;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. The Checked defaults set here are only placeholders, because
		/// AddBindings overwrites every permission control. The OK button is the AcceptButton and
		/// runs btnNotOK_Click. The Cancel button carries DialogResult.Cancel, so it closes the
		/// dialog with no handler.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnNotOK = new Norvedex.Common.UI.Win.XButton();
            this.panelUserEditControls = new Norvedex.Common.UI.Win.XPanel();
            this.grpCreditCard = new System.Windows.Forms.GroupBox();
            this.cbRefundsWoReference = new System.Windows.Forms.CheckBox();
            this.cbViewCardNumbers = new System.Windows.Forms.CheckBox();
            this.grpDataExportAccess = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblDataExportAccess = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbQuickBooksAccess = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbMarketingToolsAccess = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbBackupDatabaseAccess = new Norvedex.Common.UI.Win.XCheckBox();
            this.grpReportAccess = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblReportAccess = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbHousekeepingReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbReservationsReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbOccupancyReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbSummaryReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbPaymentsReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbGiftCertificatesReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbRevenueReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbTaxesReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbComparisonReport = new Norvedex.Common.UI.Win.XCheckBox();
            this.grpConfigurationAccess = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbConfigurationReadAndModify = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbConfigurationNoAccess = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpDataAccess = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblDataAccess = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbCancel = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbDelete = new Norvedex.Common.UI.Win.XCheckBox();
            this.rbDataReadAndModify = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDataReadOnly = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDataNoAccess = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpUserInformation = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblUserInformation = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblFirstName = new Norvedex.Common.UI.Win.XLabel();
            this.lblLastName = new Norvedex.Common.UI.Win.XLabel();
            this.txtLastName = new Norvedex.Common.UI.Win.XTextBox();
            this.lblLoginName = new Norvedex.Common.UI.Win.XLabel();
            this.txtLoginName = new Norvedex.Common.UI.Win.XTextBox();
            this.lblPassword = new Norvedex.Common.UI.Win.XLabel();
            this.txtPassword = new Norvedex.Common.UI.Win.XTextBox();
            this.lblConfirmPassword = new Norvedex.Common.UI.Win.XLabel();
            this.txtConfirmPassword = new Norvedex.Common.UI.Win.XTextBox();
            this.txtFirstName = new Norvedex.Common.UI.Win.XTextBox();
            this.xchkReportDiscount = new Norvedex.Common.UI.Win.XCheckBox();
            this.xchkReportAccReceivable = new Norvedex.Common.UI.Win.XCheckBox();
            this.panelUserEditControls.SuspendLayout();
            this.grpCreditCard.SuspendLayout();
            this.grpDataExportAccess.SuspendLayout();
            this.tblDataExportAccess.SuspendLayout();
            this.grpReportAccess.SuspendLayout();
            this.tblReportAccess.SuspendLayout();
            this.grpConfigurationAccess.SuspendLayout();
            this.xTableLayoutPanel1.SuspendLayout();
            this.grpDataAccess.SuspendLayout();
            this.tblDataAccess.SuspendLayout();
            this.grpUserInformation.SuspendLayout();
            this.tblUserInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(353, 503);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNotOK
            // 
            this.btnNotOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNotOK.Location = new System.Drawing.Point(272, 503);
            this.btnNotOK.Name = "btnNotOK";
            this.btnNotOK.Size = new System.Drawing.Size(75, 23);
            this.btnNotOK.TabIndex = 1;
            this.btnNotOK.Text = "OK";
            this.btnNotOK.UseVisualStyleBackColor = true;
            this.btnNotOK.Click += new System.EventHandler(this.btnNotOK_Click);
            // 
            // panelUserEditControls
            // 
            this.panelUserEditControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUserEditControls.Controls.Add(this.grpCreditCard);
            this.panelUserEditControls.Controls.Add(this.grpDataExportAccess);
            this.panelUserEditControls.Controls.Add(this.grpReportAccess);
            this.panelUserEditControls.Controls.Add(this.grpConfigurationAccess);
            this.panelUserEditControls.Controls.Add(this.grpDataAccess);
            this.panelUserEditControls.Location = new System.Drawing.Point(1, 150);
            this.panelUserEditControls.Name = "panelUserEditControls";
            this.panelUserEditControls.Size = new System.Drawing.Size(437, 352);
            this.panelUserEditControls.TabIndex = 2;
            // 
            // grpCreditCard
            // 
            this.grpCreditCard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCreditCard.Controls.Add(this.cbRefundsWoReference);
            this.grpCreditCard.Controls.Add(this.cbViewCardNumbers);
            this.grpCreditCard.Location = new System.Drawing.Point(11, 272);
            this.grpCreditCard.Name = "grpCreditCard";
            this.grpCreditCard.Size = new System.Drawing.Size(415, 68);
            this.grpCreditCard.TabIndex = 15;
            this.grpCreditCard.TabStop = false;
            this.grpCreditCard.Text = "Credit card security options";
            this.grpCreditCard.Enter += new System.EventHandler(this.grpCreditCard_Enter);
            // 
            // cbRefundsWoReference
            // 
            this.cbRefundsWoReference.AutoSize = true;
            this.cbRefundsWoReference.Checked = true;
            this.cbRefundsWoReference.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRefundsWoReference.Location = new System.Drawing.Point(5, 42);
            this.cbRefundsWoReference.Name = "cbRefundsWoReference";
            this.cbRefundsWoReference.Size = new System.Drawing.Size(242, 17);
            this.cbRefundsWoReference.TabIndex = 1;
            this.cbRefundsWoReference.Text = "Allow refunds without referencing transactions";
            this.cbRefundsWoReference.UseVisualStyleBackColor = true;
            // 
            // cbViewCardNumbers
            // 
            this.cbViewCardNumbers.AutoSize = true;
            this.cbViewCardNumbers.Checked = true;
            this.cbViewCardNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbViewCardNumbers.Location = new System.Drawing.Point(5, 19);
            this.cbViewCardNumbers.Name = "cbViewCardNumbers";
            this.cbViewCardNumbers.Size = new System.Drawing.Size(161, 17);
            this.cbViewCardNumbers.TabIndex = 0;
            this.cbViewCardNumbers.Text = "View full credit card numbers";
            this.cbViewCardNumbers.UseVisualStyleBackColor = true;
            // 
            // grpDataExportAccess
            // 
            this.grpDataExportAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDataExportAccess.AutosizeWidth = true;
            this.grpDataExportAccess.Controls.Add(this.tblDataExportAccess);
            this.grpDataExportAccess.Location = new System.Drawing.Point(10, 215);
            this.grpDataExportAccess.Name = "grpDataExportAccess";
            this.grpDataExportAccess.Size = new System.Drawing.Size(417, 51);
            this.grpDataExportAccess.TabIndex = 14;
            this.grpDataExportAccess.TabStop = false;
            this.grpDataExportAccess.Text = "Access to data export";
            // 
            // tblDataExportAccess
            // 
            this.tblDataExportAccess.ColumnCount = 3;
            this.tblDataExportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblDataExportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblDataExportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblDataExportAccess.Controls.Add(this.cbQuickBooksAccess, 0, 0);
            this.tblDataExportAccess.Controls.Add(this.cbMarketingToolsAccess, 1, 0);
            this.tblDataExportAccess.Controls.Add(this.cbBackupDatabaseAccess, 2, 0);
            this.tblDataExportAccess.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblDataExportAccess.Location = new System.Drawing.Point(3, 16);
            this.tblDataExportAccess.Name = "tblDataExportAccess";
            this.tblDataExportAccess.RowCount = 1;
            this.tblDataExportAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDataExportAccess.Size = new System.Drawing.Size(411, 28);
            this.tblDataExportAccess.TabIndex = 0;
            // 
            // cbQuickBooksAccess
            // 
            this.cbQuickBooksAccess.AutoSize = true;
            this.cbQuickBooksAccess.Checked = true;
            this.cbQuickBooksAccess.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbQuickBooksAccess.Location = new System.Drawing.Point(3, 3);
            this.cbQuickBooksAccess.Name = "cbQuickBooksAccess";
            this.cbQuickBooksAccess.Size = new System.Drawing.Size(84, 17);
            this.cbQuickBooksAccess.TabIndex = 0;
            this.cbQuickBooksAccess.Text = "QuickBooks";
            this.cbQuickBooksAccess.UseVisualStyleBackColor = true;
            // 
            // cbMarketingToolsAccess
            // 
            this.cbMarketingToolsAccess.AutoSize = true;
            this.cbMarketingToolsAccess.Checked = true;
            this.cbMarketingToolsAccess.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMarketingToolsAccess.Location = new System.Drawing.Point(140, 3);
            this.cbMarketingToolsAccess.Name = "cbMarketingToolsAccess";
            this.cbMarketingToolsAccess.Size = new System.Drawing.Size(102, 17);
            this.cbMarketingToolsAccess.TabIndex = 1;
            this.cbMarketingToolsAccess.Text = "Marketing Tools";
            this.cbMarketingToolsAccess.UseVisualStyleBackColor = true;
            // 
            // cbBackupDatabaseAccess
            // 
            this.cbBackupDatabaseAccess.AutoSize = true;
            this.cbBackupDatabaseAccess.Checked = true;
            this.cbBackupDatabaseAccess.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbBackupDatabaseAccess.Location = new System.Drawing.Point(277, 3);
            this.cbBackupDatabaseAccess.Name = "cbBackupDatabaseAccess";
            this.cbBackupDatabaseAccess.Size = new System.Drawing.Size(112, 17);
            this.cbBackupDatabaseAccess.TabIndex = 2;
            this.cbBackupDatabaseAccess.Text = "Backup Database";
            this.cbBackupDatabaseAccess.UseVisualStyleBackColor = true;
            // 
            // grpReportAccess
            // 
            this.grpReportAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpReportAccess.AutosizeWidth = true;
            this.grpReportAccess.Controls.Add(this.tblReportAccess);
            this.grpReportAccess.Location = new System.Drawing.Point(10, 122);
            this.grpReportAccess.Name = "grpReportAccess";
            this.grpReportAccess.Size = new System.Drawing.Size(417, 87);
            this.grpReportAccess.TabIndex = 13;
            this.grpReportAccess.TabStop = false;
            this.grpReportAccess.Text = "Access to PMS reports";
            // 
            // tblReportAccess
            // 
            this.tblReportAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tblReportAccess.ColumnCount = 4;
            this.tblReportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblReportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblReportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblReportAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblReportAccess.Controls.Add(this.xchkReportAccReceivable, 0, 2);
            this.tblReportAccess.Controls.Add(this.xchkReportDiscount, 0, 2);
            this.tblReportAccess.Controls.Add(this.cbHousekeepingReport, 0, 0);
            this.tblReportAccess.Controls.Add(this.cbReservationsReport, 1, 0);
            this.tblReportAccess.Controls.Add(this.cbOccupancyReport, 2, 0);
            this.tblReportAccess.Controls.Add(this.cbSummaryReport, 3, 0);
            this.tblReportAccess.Controls.Add(this.cbPaymentsReport, 0, 1);
            this.tblReportAccess.Controls.Add(this.cbGiftCertificatesReport, 1, 1);
            this.tblReportAccess.Controls.Add(this.cbRevenueReport, 2, 1);
            this.tblReportAccess.Controls.Add(this.cbTaxesReport, 3, 1);
            this.tblReportAccess.Controls.Add(this.cbComparisonReport, 0, 2);
            this.tblReportAccess.Location = new System.Drawing.Point(3, 16);
            this.tblReportAccess.Name = "tblReportAccess";
            this.tblReportAccess.RowCount = 3;
            this.tblReportAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblReportAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblReportAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblReportAccess.Size = new System.Drawing.Size(411, 68);
            this.tblReportAccess.TabIndex = 0;
            // 
            // cbHousekeepingReport
            // 
            this.cbHousekeepingReport.AutoSize = true;
            this.cbHousekeepingReport.Checked = true;
            this.cbHousekeepingReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbHousekeepingReport.Location = new System.Drawing.Point(3, 3);
            this.cbHousekeepingReport.Name = "cbHousekeepingReport";
            this.cbHousekeepingReport.Size = new System.Drawing.Size(95, 16);
            this.cbHousekeepingReport.TabIndex = 0;
            this.cbHousekeepingReport.Text = "Housekeeping";
            this.cbHousekeepingReport.UseVisualStyleBackColor = true;
            // 
            // cbReservationsReport
            // 
            this.cbReservationsReport.AutoSize = true;
            this.cbReservationsReport.Checked = true;
            this.cbReservationsReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbReservationsReport.Location = new System.Drawing.Point(105, 3);
            this.cbReservationsReport.Name = "cbReservationsReport";
            this.cbReservationsReport.Size = new System.Drawing.Size(88, 16);
            this.cbReservationsReport.TabIndex = 1;
            this.cbReservationsReport.Text = "Reservations";
            this.cbReservationsReport.UseVisualStyleBackColor = true;
            // 
            // cbOccupancyReport
            // 
            this.cbOccupancyReport.AutoSize = true;
            this.cbOccupancyReport.Checked = true;
            this.cbOccupancyReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbOccupancyReport.Location = new System.Drawing.Point(207, 3);
            this.cbOccupancyReport.Name = "cbOccupancyReport";
            this.cbOccupancyReport.Size = new System.Drawing.Size(81, 16);
            this.cbOccupancyReport.TabIndex = 2;
            this.cbOccupancyReport.Text = "Occupancy";
            this.cbOccupancyReport.UseVisualStyleBackColor = true;
            // 
            // cbSummaryReport
            // 
            this.cbSummaryReport.AutoSize = true;
            this.cbSummaryReport.Checked = true;
            this.cbSummaryReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSummaryReport.Location = new System.Drawing.Point(309, 3);
            this.cbSummaryReport.Name = "cbSummaryReport";
            this.cbSummaryReport.Size = new System.Drawing.Size(69, 16);
            this.cbSummaryReport.TabIndex = 3;
            this.cbSummaryReport.Text = "Summary";
            this.cbSummaryReport.UseVisualStyleBackColor = true;
            // 
            // cbPaymentsReport
            // 
            this.cbPaymentsReport.AutoSize = true;
            this.cbPaymentsReport.Checked = true;
            this.cbPaymentsReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPaymentsReport.Location = new System.Drawing.Point(3, 25);
            this.cbPaymentsReport.Name = "cbPaymentsReport";
            this.cbPaymentsReport.Size = new System.Drawing.Size(72, 16);
            this.cbPaymentsReport.TabIndex = 4;
            this.cbPaymentsReport.Text = "Payments";
            this.cbPaymentsReport.UseVisualStyleBackColor = true;
            // 
            // cbGiftCertificatesReport
            // 
            this.cbGiftCertificatesReport.AutoSize = true;
            this.cbGiftCertificatesReport.Checked = true;
            this.cbGiftCertificatesReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGiftCertificatesReport.Location = new System.Drawing.Point(105, 25);
            this.cbGiftCertificatesReport.Name = "cbGiftCertificatesReport";
            this.cbGiftCertificatesReport.Size = new System.Drawing.Size(96, 16);
            this.cbGiftCertificatesReport.TabIndex = 5;
            this.cbGiftCertificatesReport.Text = "Gift Certificates";
            this.cbGiftCertificatesReport.UseVisualStyleBackColor = true;
            // 
            // cbRevenueReport
            // 
            this.cbRevenueReport.AutoSize = true;
            this.cbRevenueReport.Checked = true;
            this.cbRevenueReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRevenueReport.Location = new System.Drawing.Point(207, 25);
            this.cbRevenueReport.Name = "cbRevenueReport";
            this.cbRevenueReport.Size = new System.Drawing.Size(70, 16);
            this.cbRevenueReport.TabIndex = 6;
            this.cbRevenueReport.Text = "Revenue";
            this.cbRevenueReport.UseVisualStyleBackColor = true;
            // 
            // cbTaxesReport
            // 
            this.cbTaxesReport.AutoSize = true;
            this.cbTaxesReport.Checked = true;
            this.cbTaxesReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTaxesReport.Location = new System.Drawing.Point(309, 25);
            this.cbTaxesReport.Name = "cbTaxesReport";
            this.cbTaxesReport.Size = new System.Drawing.Size(55, 16);
            this.cbTaxesReport.TabIndex = 7;
            this.cbTaxesReport.Text = "Taxes";
            this.cbTaxesReport.UseVisualStyleBackColor = true;
            // 
            // cbComparisonReport
            // 
            this.cbComparisonReport.AutoSize = true;
            this.cbComparisonReport.Checked = true;
            this.cbComparisonReport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbComparisonReport.Location = new System.Drawing.Point(3, 47);
            this.cbComparisonReport.Name = "cbComparisonReport";
            this.cbComparisonReport.Size = new System.Drawing.Size(81, 17);
            this.cbComparisonReport.TabIndex = 3;
            this.cbComparisonReport.Text = "Comparison";
            this.cbComparisonReport.UseVisualStyleBackColor = true;
            // 
            // grpConfigurationAccess
            // 
            this.grpConfigurationAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpConfigurationAccess.Columns = 1;
            this.grpConfigurationAccess.Controls.Add(this.xTableLayoutPanel1);
            this.grpConfigurationAccess.Location = new System.Drawing.Point(10, 68);
            this.grpConfigurationAccess.Name = "grpConfigurationAccess";
            this.grpConfigurationAccess.SelectedIndex = -1;
            this.grpConfigurationAccess.SelectedValue = null;
            this.grpConfigurationAccess.Size = new System.Drawing.Size(417, 48);
            this.grpConfigurationAccess.TabIndex = 12;
            this.grpConfigurationAccess.TabStop = false;
            this.grpConfigurationAccess.Text = "Access to configuration";
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.ColumnCount = 3;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.Controls.Add(this.rbConfigurationReadAndModify, 0, 0);
            this.xTableLayoutPanel1.Controls.Add(this.rbConfigurationNoAccess, 1, 0);
            this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 1;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(411, 29);
            this.xTableLayoutPanel1.TabIndex = 1;
            // 
            // rbConfigurationReadAndModify
            // 
            this.rbConfigurationReadAndModify.AutoSize = true;
            this.rbConfigurationReadAndModify.Checked = true;
            this.rbConfigurationReadAndModify.Location = new System.Drawing.Point(3, 3);
            this.rbConfigurationReadAndModify.Name = "rbConfigurationReadAndModify";
            this.rbConfigurationReadAndModify.Size = new System.Drawing.Size(105, 17);
            this.rbConfigurationReadAndModify.TabIndex = 0;
            this.rbConfigurationReadAndModify.TabStop = true;
            this.rbConfigurationReadAndModify.Text = "Read and modify";
            this.rbConfigurationReadAndModify.UseVisualStyleBackColor = true;
            // 
            // rbConfigurationNoAccess
            // 
            this.rbConfigurationNoAccess.AutoSize = true;
            this.rbConfigurationNoAccess.Location = new System.Drawing.Point(140, 3);
            this.rbConfigurationNoAccess.Name = "rbConfigurationNoAccess";
            this.rbConfigurationNoAccess.Size = new System.Drawing.Size(76, 17);
            this.rbConfigurationNoAccess.TabIndex = 2;
            this.rbConfigurationNoAccess.TabStop = true;
            this.rbConfigurationNoAccess.Text = "No access";
            this.rbConfigurationNoAccess.UseVisualStyleBackColor = true;
            // 
            // grpDataAccess
            // 
            this.grpDataAccess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDataAccess.Columns = 1;
            this.grpDataAccess.Controls.Add(this.tblDataAccess);
            this.grpDataAccess.Location = new System.Drawing.Point(10, -1);
            this.grpDataAccess.Name = "grpDataAccess";
            this.grpDataAccess.SelectedIndex = -1;
            this.grpDataAccess.SelectedValue = null;
            this.grpDataAccess.Size = new System.Drawing.Size(418, 65);
            this.grpDataAccess.TabIndex = 11;
            this.grpDataAccess.TabStop = false;
            this.grpDataAccess.Text = "Access to customer and reservation data";
            // 
            // tblDataAccess
            // 
            this.tblDataAccess.ColumnCount = 3;
            this.tblDataAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblDataAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblDataAccess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblDataAccess.Controls.Add(this.cbCancel, 0, 1);
            this.tblDataAccess.Controls.Add(this.cbDelete, 0, 1);
            this.tblDataAccess.Controls.Add(this.rbDataReadAndModify, 0, 0);
            this.tblDataAccess.Controls.Add(this.rbDataReadOnly, 1, 0);
            this.tblDataAccess.Controls.Add(this.rbDataNoAccess, 2, 0);
            this.tblDataAccess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblDataAccess.Location = new System.Drawing.Point(3, 16);
            this.tblDataAccess.Name = "tblDataAccess";
            this.tblDataAccess.RowCount = 2;
            this.tblDataAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDataAccess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDataAccess.Size = new System.Drawing.Size(412, 46);
            this.tblDataAccess.TabIndex = 1;
            // 
            // cbCancel
            // 
            this.cbCancel.AutoSize = true;
            this.cbCancel.Checked = true;
            this.cbCancel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCancel.Location = new System.Drawing.Point(3, 26);
            this.cbCancel.Name = "cbCancel";
            this.cbCancel.Size = new System.Drawing.Size(124, 17);
            this.cbCancel.TabIndex = 4;
            this.cbCancel.Text = "Cancel Reservations";
            this.cbCancel.UseVisualStyleBackColor = true;
            // 
            // cbDelete
            // 
            this.cbDelete.AutoSize = true;
            this.cbDelete.Checked = true;
            this.cbDelete.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tblDataAccess.SetColumnSpan(this.cbDelete, 2);
            this.cbDelete.Location = new System.Drawing.Point(140, 26);
            this.cbDelete.Name = "cbDelete";
            this.cbDelete.Size = new System.Drawing.Size(209, 17);
            this.cbDelete.TabIndex = 3;
            this.cbDelete.Text = "Delete Customers, Reservations & Sales";
            this.cbDelete.UseVisualStyleBackColor = true;
            // 
            // rbDataReadAndModify
            // 
            this.rbDataReadAndModify.AutoSize = true;
            this.rbDataReadAndModify.Checked = true;
            this.rbDataReadAndModify.Location = new System.Drawing.Point(3, 3);
            this.rbDataReadAndModify.Name = "rbDataReadAndModify";
            this.rbDataReadAndModify.Size = new System.Drawing.Size(105, 17);
            this.rbDataReadAndModify.TabIndex = 0;
            this.rbDataReadAndModify.TabStop = true;
            this.rbDataReadAndModify.Text = "Read and modify";
            this.rbDataReadAndModify.UseVisualStyleBackColor = true;
            // 
            // rbDataReadOnly
            // 
            this.rbDataReadOnly.AutoSize = true;
            this.rbDataReadOnly.Location = new System.Drawing.Point(140, 3);
            this.rbDataReadOnly.Name = "rbDataReadOnly";
            this.rbDataReadOnly.Size = new System.Drawing.Size(73, 17);
            this.rbDataReadOnly.TabIndex = 1;
            this.rbDataReadOnly.Text = "Read only";
            this.rbDataReadOnly.UseVisualStyleBackColor = true;
            // 
            // rbDataNoAccess
            // 
            this.rbDataNoAccess.AutoSize = true;
            this.rbDataNoAccess.Location = new System.Drawing.Point(277, 3);
            this.rbDataNoAccess.Name = "rbDataNoAccess";
            this.rbDataNoAccess.Size = new System.Drawing.Size(76, 17);
            this.rbDataNoAccess.TabIndex = 2;
            this.rbDataNoAccess.TabStop = true;
            this.rbDataNoAccess.Text = "No access";
            this.rbDataNoAccess.UseVisualStyleBackColor = true;
            // 
            // grpUserInformation
            // 
            this.grpUserInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpUserInformation.AutosizeWidth = true;
            this.grpUserInformation.Controls.Add(this.tblUserInformation);
            this.grpUserInformation.Location = new System.Drawing.Point(12, 0);
            this.grpUserInformation.Name = "grpUserInformation";
            this.grpUserInformation.Size = new System.Drawing.Size(416, 147);
            this.grpUserInformation.TabIndex = 7;
            this.grpUserInformation.TabStop = false;
            this.grpUserInformation.Text = "User Information";
            // 
            // tblUserInformation
            // 
            this.tblUserInformation.ColumnCount = 2;
            this.tblUserInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tblUserInformation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblUserInformation.Controls.Add(this.lblFirstName, 0, 0);
            this.tblUserInformation.Controls.Add(this.lblLastName, 0, 1);
            this.tblUserInformation.Controls.Add(this.txtLastName, 1, 1);
            this.tblUserInformation.Controls.Add(this.lblLoginName, 0, 2);
            this.tblUserInformation.Controls.Add(this.txtLoginName, 1, 2);
            this.tblUserInformation.Controls.Add(this.lblPassword, 0, 3);
            this.tblUserInformation.Controls.Add(this.txtPassword, 1, 3);
            this.tblUserInformation.Controls.Add(this.lblConfirmPassword, 0, 4);
            this.tblUserInformation.Controls.Add(this.txtConfirmPassword, 1, 4);
            this.tblUserInformation.Controls.Add(this.txtFirstName, 1, 0);
            this.tblUserInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblUserInformation.Location = new System.Drawing.Point(3, 16);
            this.tblUserInformation.Name = "tblUserInformation";
            this.tblUserInformation.RowCount = 5;
            this.tblUserInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblUserInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblUserInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblUserInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblUserInformation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tblUserInformation.Size = new System.Drawing.Size(410, 128);
            this.tblUserInformation.TabIndex = 0;
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new System.Drawing.Point(3, 3);
            this.lblFirstName.Margin = new System.Windows.Forms.Padding(3);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(58, 13);
            this.lblFirstName.TabIndex = 9;
            this.lblFirstName.Text = "First name:";
            this.lblFirstName.UseMnemonic = false;
            this.lblFirstName.UseTransparentPainting = false;
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new System.Drawing.Point(3, 28);
            this.lblLastName.Margin = new System.Windows.Forms.Padding(3);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(59, 13);
            this.lblLastName.TabIndex = 1;
            this.lblLastName.Text = "Last name:";
            this.lblLastName.UseMnemonic = false;
            this.lblLastName.UseTransparentPainting = false;
            // 
            // txtLastName
            // 
            this.txtLastName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtLastName.Location = new System.Drawing.Point(128, 28);
            this.txtLastName.MaxLength = 100;
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new System.Drawing.Size(279, 20);
            this.txtLastName.TabIndex = 1;
            this.txtLastName.Leave += new System.EventHandler(this.txtLastName_Leave);
            this.txtLastName.Validating += new System.ComponentModel.CancelEventHandler(this.txtLastName_Validating);
            // 
            // lblLoginName
            // 
            this.lblLoginName.AutoSize = true;
            this.lblLoginName.Location = new System.Drawing.Point(3, 53);
            this.lblLoginName.Margin = new System.Windows.Forms.Padding(3);
            this.lblLoginName.Name = "lblLoginName";
            this.lblLoginName.Size = new System.Drawing.Size(65, 13);
            this.lblLoginName.TabIndex = 3;
            this.lblLoginName.Text = "Login name:";
            this.lblLoginName.UseMnemonic = false;
            this.lblLoginName.UseTransparentPainting = false;
            // 
            // txtLoginName
            // 
            this.txtLoginName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtLoginName.Location = new System.Drawing.Point(128, 53);
            this.txtLoginName.MaxLength = 30;
            this.txtLoginName.Name = "txtLoginName";
            this.txtLoginName.Size = new System.Drawing.Size(279, 20);
            this.txtLoginName.TabIndex = 2;
            this.txtLoginName.Validating += new System.ComponentModel.CancelEventHandler(this.txtLoginName_Validating);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(3, 78);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(3);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 5;
            this.lblPassword.Text = "Password:";
            this.lblPassword.UseMnemonic = false;
            this.lblPassword.UseTransparentPainting = false;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtPassword.Location = new System.Drawing.Point(128, 78);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(279, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblConfirmPassword
            // 
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Location = new System.Drawing.Point(3, 103);
            this.lblConfirmPassword.Margin = new System.Windows.Forms.Padding(3);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Size = new System.Drawing.Size(93, 13);
            this.lblConfirmPassword.TabIndex = 7;
            this.lblConfirmPassword.Text = "Confirm password:";
            this.lblConfirmPassword.UseMnemonic = false;
            this.lblConfirmPassword.UseTransparentPainting = false;
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtConfirmPassword.Location = new System.Drawing.Point(128, 104);
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.Size = new System.Drawing.Size(279, 20);
            this.txtConfirmPassword.TabIndex = 4;
            this.txtConfirmPassword.UseSystemPasswordChar = true;
            this.txtConfirmPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtConfirmPassword_Validating);
            // 
            // txtFirstName
            // 
            this.txtFirstName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txtFirstName.Location = new System.Drawing.Point(128, 3);
            this.txtFirstName.MaxLength = 100;
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new System.Drawing.Size(279, 20);
            this.txtFirstName.TabIndex = 0;
            this.txtFirstName.Validating += new System.ComponentModel.CancelEventHandler(this.txtFirstName_Validating);
            // 
            // xchkReportDiscount
            // 
            this.xchkReportDiscount.AutoSize = true;
            this.xchkReportDiscount.Checked = true;
            this.xchkReportDiscount.CheckState = System.Windows.Forms.CheckState.Checked;
            this.xchkReportDiscount.Location = new System.Drawing.Point(105, 47);
            this.xchkReportDiscount.Name = "xchkReportDiscount";
            this.xchkReportDiscount.Size = new System.Drawing.Size(73, 17);
            this.xchkReportDiscount.TabIndex = 8;
            this.xchkReportDiscount.Text = "Discounts";
            this.xchkReportDiscount.UseVisualStyleBackColor = true;
            // 
            // xchkReportAccReceivable
            // 
            this.xchkReportAccReceivable.AutoSize = true;
            this.xchkReportAccReceivable.Checked = true;
            this.xchkReportAccReceivable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.xchkReportAccReceivable.Location = new System.Drawing.Point(207, 47);
            this.xchkReportAccReceivable.Name = "xchkReportAccReceivable";
            this.xchkReportAccReceivable.Size = new System.Drawing.Size(80, 17);
            this.xchkReportAccReceivable.TabIndex = 9;
            this.xchkReportAccReceivable.Text = "Receivable";
            this.xchkReportAccReceivable.UseVisualStyleBackColor = true;
            // 
            // UserEdit
            // 
            this.AcceptButton = this.btnNotOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 538);
            this.Controls.Add(this.panelUserEditControls);
            this.Controls.Add(this.grpUserInformation);
            this.Controls.Add(this.btnNotOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(446, 541);
            this.Name = "UserEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add User";
            this.Load += new System.EventHandler(this.UserEdit_Load);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.UserEdit_Validating);
            this.panelUserEditControls.ResumeLayout(false);
            this.grpCreditCard.ResumeLayout(false);
            this.grpCreditCard.PerformLayout();
            this.grpDataExportAccess.ResumeLayout(false);
            this.tblDataExportAccess.ResumeLayout(false);
            this.tblDataExportAccess.PerformLayout();
            this.grpReportAccess.ResumeLayout(false);
            this.tblReportAccess.ResumeLayout(false);
            this.tblReportAccess.PerformLayout();
            this.grpConfigurationAccess.ResumeLayout(false);
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.grpDataAccess.ResumeLayout(false);
            this.tblDataAccess.ResumeLayout(false);
            this.tblDataAccess.PerformLayout();
            this.grpUserInformation.ResumeLayout(false);
            this.tblUserInformation.ResumeLayout(false);
            this.tblUserInformation.PerformLayout();
            this.ResumeLayout(false);

		}
		public UserEdit()
		{
			InitializeComponent();
		}

		private void UserEdit_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Begins an edit on the user's parent, when one exists, so that ShowEditForm can apply it
		/// or roll it back later. With no parent, the user's changes are neither applied nor
		/// cancelled there.
		/// </summary>
		public static DialogResult ShowEdit(User user, Control owner)
		{
			if ( user.Parent != null )
			{
				user.Parent.BeginEdit();
			}
			return(ShowEditForm(user, false, owner));
		}
		/// <summary>
		/// Begins the collection edit before AddNew so the new user can be discarded by a later
		/// CancelEdit. The new user is stamped with the session company and the Innkeeper type.
		/// </summary>
		public static DialogResult ShowAdd(UserCollection users, Control owner)
		{
			users.BeginEdit();
			User user = users.AddNew(Session.State.Token);
			user.CompanyID = Session.State.Company.ID;
			user.Type = UserType.Innkeeper;
			return(ShowEditForm(user, true, owner));
		}

		/// <summary>
		/// Returns the final dialog result. OK with a valid user applies the parent edit. OK with
		/// an invalid user shows a message and reopens the same form once: a second valid OK
		/// applies the edit, and anything else cancels it and returns Cancel. Any other result with
		/// a parent cancels the edit.
		/// </summary>
		private static DialogResult ShowEditForm(User u, bool isAdd, Control owner)
		{
			DialogResult ret = DialogResult.Abort;
			bool parentExists = (u.Parent != null);

			owner.Cursor = Cursors.WaitCursor;
			using ( UserEdit f = new UserEdit() )
			{
				f._user = u;
				f.AddBindings();
				f.Text = GenerateFormTitle(isAdd, "User", "");
				ret = f.ShowDialog(owner);
				if ( ret == DialogResult.OK && parentExists != false )
				{
					if ( u.IsValid )
					{
						u.Parent.ApplyEdit();
					}
					else
					{
						ShowMessage(owner, "Can't save user; data is invalid.");
						f._user = u;
						// The text boxes are still bound from the first pass, and WinForms rejects
						// a second binding to the same property. The old bindings must be cleared
						// before AddBindings runs again.
						f.txtLoginName.DataBindings.Clear();
						f.txtFirstName.DataBindings.Clear();
						f.txtLastName.DataBindings.Clear();
						f.AddBindings();
						ret = f.ShowDialog(owner);
						if ( ret == DialogResult.OK && u.IsValid )
						{
							u.Parent.ApplyEdit();
						}
						else
						{
							u.Parent.CancelEdit();
							ret = DialogResult.Cancel;
						}
					}
				}
				else if ( parentExists )
				{
					u.Parent.CancelEdit();
				}
			}
			owner.Cursor = Cursors.Default;
			return(ret);
		}

		/// <summary>
		/// The three name boxes are bound to the user in both directions. The password is copied in
		/// once and is not bound, so it reaches the user only through btnNotOK_Click.
		/// </summary>
		private void AddBindings()
		{
			// a user can't change the permissions of the account currently logged in
			if ( _user != null && _user.ID == Session.ActiveUser.ID )
				panelUserEditControls.Enabled = false;

			txtLoginName.DataBindings.Add("Text", _user, "LoginName");
			txtFirstName.DataBindings.Add("Text", _user, "FirstName");
			txtLastName.DataBindings.Add("Text", _user, "LastName");
			txtPassword.Text = _user.Password;
			txtConfirmPassword.Text = _user.Password;


			// The data radio buttons are chosen in order of strength. Update permission selects
			// Read and modify. Otherwise Read permission selects Read only. With neither, No
			// access is selected.
			bool hasReadAndModify = _user.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Update);
			rbDataReadAndModify.Checked = hasReadAndModify;
			if ( !hasReadAndModify )
			{
				if ( _user.HasPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Read) )
					rbDataReadOnly.Checked = true;
				else
					rbDataNoAccess.Checked = true;
			}

			// Configuration has two states, so No access is always the inverse of Read and modify.
			rbConfigurationReadAndModify.Checked = _user.CanUpdatePmsConfiguration;
			rbConfigurationNoAccess.Checked = !rbConfigurationReadAndModify.Checked;

			cbHousekeepingReport.Checked = _user.CanViewReport(ReportClass.HousekeepingReport);
			cbReservationsReport.Checked = _user.CanViewReport(ReportClass.ReservationsReport);
			cbOccupancyReport.Checked = _user.CanViewReport(ReportClass.OccupancyReport);
			cbSummaryReport.Checked = _user.CanViewReport(ReportClass.SummaryReport);
			cbComparisonReport.Checked = _user.CanViewReport(ReportClass.ComparisonReport);
			
			cbPaymentsReport.Checked = _user.CanViewReport(ReportClass.PaymentReport);
			cbGiftCertificatesReport.Checked = _user.CanViewReport(ReportClass.GiftCertificateReport);
			cbRevenueReport.Checked = _user.CanViewReport(ReportClass.RevenueReport);
			cbTaxesReport.Checked = _user.CanViewReport(ReportClass.TaxReport);
            xchkReportAccReceivable.Checked = _user.CanViewReport(ReportClass.AccountsReceivable);
            xchkReportDiscount.Checked = _user.CanViewReport(ReportClass.DiscountsReport);

			cbDelete.Checked = _user.DeletePermission;
			cbCancel.Checked = _user.CancelPermission;

			cbQuickBooksAccess.Checked = _user.CanAccessExport(ExportClass.QuickBooks);
			cbMarketingToolsAccess.Checked = _user.CanAccessExport(ExportClass.MarketingTools);
			cbBackupDatabaseAccess.Checked = _user.CanAccessExport(ExportClass.DatabaseBackup);

			cbViewCardNumbers.Checked = _user.HasPermission(FeatureClass.ViewCreditCardNumbers, ObjectAction.Read, true);
			cbViewCardNumbers.Checked = _user.HasPermission(FeatureClass.ViewCreditCardNumbers, ObjectAction.Read, true);
			cbRefundsWoReference.Checked = _user.HasPermission(FeatureClass.CcRefundsWithoutReference, ObjectAction.Execute, true);
		}

		/// <summary>
		/// Runs the checks in order: last name present, passwords equal, login name defaulted if
		/// empty, login name free, then ValidateChildren. Each failed check shows a message,
		/// focuses the field and returns with the dialog still open.
		/// </summary>
		private void btnNotOK_Click(object sender, EventArgs e)
		{

			if ( txtLastName.Text == "" )
			{
				ShowMessage("Last Name is required.");
				txtLastName.Focus();
				txtLastName.SelectAll();
				return;
			}

			if ( !CheckPasswordMatch() )
			{
				ShowMessage("Password and confirmation do not match.");
				txtPassword.Focus();
				txtPassword.SelectAll();
				return;
			}

			if( txtLoginName.Text == "" )
			{
				string name = txtFirstName.Text ?? txtLastName.Text ?? "";

				txtLoginName.Text = User.MakeUniqueLoginName(name);
			}
			
			if ( LoginNameAlreadyExists() )
			{
				ShowMessage("Can't use this Login Name.  It's already taken.");
				txtLoginName.Focus();
				txtLoginName.SelectAll();
				return;
			}

			if ( ValidateChildren() )
			{
				// The password is written for every user. Permissions are written only when this
				// is not the logged-in account, which matches the panel AddBindings disabled.
				_user.Password = txtPassword.Text;
				if( _user != null && _user.ID != Session.ActiveUser.ID )
					ParseCustomControls();

				DialogResult = DialogResult.OK;
				Close();
			}

	
		}

		/// <summary>
		/// Copies every permission control onto the user. Each radio group has exactly one button
		/// checked, so one level call runs per feature. The Cancel and Delete settings come after
		/// the data-level call, so they are the last values written for those two actions.
		/// </summary>
		private void ParseCustomControls()
		{
			// Report Access
			_user.SetReportViewAccess(ReportClass.HousekeepingReport, cbHousekeepingReport.Checked);
			_user.SetReportViewAccess(ReportClass.ReservationsReport, cbReservationsReport.Checked);
			_user.SetReportViewAccess(ReportClass.OccupancyReport, cbOccupancyReport.Checked);
			_user.SetReportViewAccess(ReportClass.SummaryReport, cbSummaryReport.Checked);
			_user.SetReportViewAccess(ReportClass.PaymentReport, cbPaymentsReport.Checked);
			_user.SetReportViewAccess(ReportClass.GiftCertificateReport, cbGiftCertificatesReport.Checked);
			_user.SetReportViewAccess(ReportClass.RevenueReport, cbRevenueReport.Checked);
			_user.SetReportViewAccess(ReportClass.TaxReport, cbTaxesReport.Checked);
			_user.SetReportViewAccess(ReportClass.ComparisonReport, cbComparisonReport.Checked);
            _user.SetReportViewAccess(ReportClass.AccountsReceivable, this.xchkReportAccReceivable.Checked);
            _user.SetReportViewAccess(ReportClass.DiscountsReport, this.xchkReportDiscount.Checked);

			_user.SetDataExportAccess(ExportClass.QuickBooks, cbQuickBooksAccess.Checked);
			_user.SetDataExportAccess(ExportClass.MarketingTools, cbMarketingToolsAccess.Checked);
			_user.SetDataExportAccess(ExportClass.DatabaseBackup, cbBackupDatabaseAccess.Checked);

			// Access to customer and reservation data
			if ( rbDataReadAndModify.Checked )
				_user.SetReadModify(FeatureClass.CustomerAndInvoiceData);
			if ( rbDataReadOnly.Checked )
				_user.SetReadOnly(FeatureClass.CustomerAndInvoiceData);
			if ( rbDataNoAccess.Checked )
				_user.SetNoAccess(FeatureClass.CustomerAndInvoiceData);

			// Access to configuration
			if ( rbConfigurationReadAndModify.Checked )
				_user.SetReadModify(FeatureClass.Configuration);
			if ( rbConfigurationNoAccess.Checked )
				_user.SetNoAccess(FeatureClass.Configuration);

			_user.SetPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Cancel, cbCancel.Checked);
			_user.SetPermission(FeatureClass.CustomerAndInvoiceData, ObjectAction.Delete, cbDelete.Checked);
			_user.SetPermission(FeatureClass.ViewCreditCardNumbers, ObjectAction.Read, cbViewCardNumbers.Checked);
			_user.SetPermission(FeatureClass.CcRefundsWithoutReference, ObjectAction.Execute, cbRefundsWoReference.Checked);
		}
        
		/// <summary>
		/// Exact, case-sensitive comparison. Two empty boxes count as a match.
		/// </summary>
		private bool CheckPasswordMatch()
		{
			return txtPassword.Text == txtConfirmPassword.Text;
		}

		/// <summary>
		/// When the login name is still empty, it fills with the two names joined with nothing
		/// between them, for example "Ann" and "Lee" give "AnnLee".
		/// </summary>
		private void txtLastName_Leave(object sender, EventArgs e)
		{
			if ( txtLoginName.Text.Length == 0 )
				txtLoginName.Text = txtFirstName.Text + txtLastName.Text;
		}

		private void txtFirstName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			errorProvider.SetError(txtFirstName, "");
		}

		/// <summary>
		/// Shows the error icon but leaves e.Cancel unset, so focus can still move and
		/// ValidateChildren does not fail on this. btnNotOK_Click repeats the required check for
		/// that reason.
		/// </summary>
		private void txtLastName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( txtLastName.Text == "" )
			{
				errorProvider.SetError(txtLastName, "Last Name is required.");
				return;
			}
			errorProvider.SetError(txtLastName, "");
		}

		/// <summary>
		/// Defaults an empty login name the same way txtLastName_Leave does, then flags it if it is
		/// taken. e.Cancel is left unset here as well.
		/// </summary>
		private void txtLoginName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( txtLoginName.Text == "" )
			{
				txtLoginName.Text = txtFirstName.Text + txtLastName.Text;
			}
			
			if ( LoginNameAlreadyExists() )
			{
				errorProvider.SetError(txtLoginName, "Please choose another Login Name.  This one is already taken.");
				return;
			}
			errorProvider.SetError(txtLoginName, "");
		}

		/// <summary>
		/// Only new users are checked, so an existing user keeping their own login name is never
		/// treated as a clash. A null _user gives false.
		/// </summary>
		private bool LoginNameAlreadyExists()
		{
			return  _user != null && _user.IsNew && User.LoginNameExists(txtLoginName.Text);
		}

		private void txtPassword_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Enables OK only while every child control validates without cancelling.
		/// </summary>
		private void UserEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			btnNotOK.Enabled = ValidateChildren();
		}

		/// <summary>
		/// Marks the confirmation box whenever it differs from the password. btnNotOK_Click
		/// enforces the same rule through CheckPasswordMatch.
		/// </summary>
		private void txtConfirmPassword_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( txtConfirmPassword.Text != txtPassword.Text )
			{
				errorProvider.SetError(txtConfirmPassword, "Please type your password exactly the same into both the Password and Confirm Password fields.");
				return;
			}
			errorProvider.SetError(txtConfirmPassword, "");
		}

		private void grpCreditCard_Enter(object sender, EventArgs e)
		{

		}

	}
}
