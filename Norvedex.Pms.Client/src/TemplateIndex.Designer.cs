namespace Norvedex.Pms.Client
{
    partial class TemplateIndex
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
            // Only the designer container is disposed here; the controls go away with the Controls
            // collection in the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Call the base last so the controls are still in place while components is being
            // disposed.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpDocumentTemplates = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblDocumentTemplates = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.panSchedReminder = new Norvedex.Common.UI.Win.XPanel();
            this.linkSchedReminder = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panBlankEmail = new Norvedex.Common.UI.Win.XPanel();
            this.linkReservationEmail = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panSchedFollowup = new Norvedex.Common.UI.Win.XPanel();
            this.linkSchedFollowup = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panConfirmation = new Norvedex.Common.UI.Win.XPanel();
            this.linkConfirmation = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panCancellation = new Norvedex.Common.UI.Win.XPanel();
            this.linkCancellation = new Norvedex.Common.UI.Win.XLinkLabel();
            this.xPanel4 = new Norvedex.Common.UI.Win.XPanel();
            this.linkRegistration = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panGiftCertificate = new Norvedex.Common.UI.Win.XPanel();
            this.linkGiftCertificate = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panFolio = new Norvedex.Common.UI.Win.XPanel();
            this.linkInvoice = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panGuestLetters = new Norvedex.Common.UI.Win.XPanel();
            this.linkReservationMisc = new Norvedex.Common.UI.Win.XLinkLabel();
            this.grpReportTemplates = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblReportTemplates = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xPanelAccReceivable = new Norvedex.Common.UI.Win.XPanel();
            this.xLinkAccReceivable = new Norvedex.Common.UI.Win.XLinkLabel();
            this.xPanel2 = new Norvedex.Common.UI.Win.XPanel();
            this.xLinkDiscount = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panGiftCertificates = new Norvedex.Common.UI.Win.XPanel();
            this.linkGiftCertificates = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panReservations = new Norvedex.Common.UI.Win.XPanel();
            this.linkReservations = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panHousekeeping = new Norvedex.Common.UI.Win.XPanel();
            this.linkHousekeeping = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panOccupancy = new Norvedex.Common.UI.Win.XPanel();
            this.linkOccupancy = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panPayments = new Norvedex.Common.UI.Win.XPanel();
            this.linkPayments = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panRevenue = new Norvedex.Common.UI.Win.XPanel();
            this.linkRevenue = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panTaxes = new Norvedex.Common.UI.Win.XPanel();
            this.linkTaxes = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panSummary = new Norvedex.Common.UI.Win.XPanel();
            this.linkSummary = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panComparison = new Norvedex.Common.UI.Win.XPanel();
            this.linkComparison = new Norvedex.Common.UI.Win.XLinkLabel();
            this.gtpBEDocumentTemplates = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblBETemplates = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xPanel6 = new Norvedex.Common.UI.Win.XPanel();
            this.linkBEItinerary = new Norvedex.Common.UI.Win.XLinkLabel();
            this.xPanel7 = new Norvedex.Common.UI.Win.XPanel();
            this.linkBEConfirmation = new Norvedex.Common.UI.Win.XLinkLabel();
            this.grpCustomerDocuments = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblCustomerDocuments = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.panScheduled = new Norvedex.Common.UI.Win.XPanel();
            this.linkScheduled = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panCustBlank = new Norvedex.Common.UI.Win.XPanel();
            this.linkGuestLetters = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panCustDetails = new Norvedex.Common.UI.Win.XPanel();
            this.linkCustomerDetails = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panEnvelope = new Norvedex.Common.UI.Win.XPanel();
            this.linkEnvelope = new Norvedex.Common.UI.Win.XLinkLabel();
            this.panCustMisc = new Norvedex.Common.UI.Win.XPanel();
            this.linkCustomerMisc = new Norvedex.Common.UI.Win.XLinkLabel();
            this.tblLayout.SuspendLayout();
            this.grpDocumentTemplates.SuspendLayout();
            this.tblDocumentTemplates.SuspendLayout();
            this.panSchedReminder.SuspendLayout();
            this.panBlankEmail.SuspendLayout();
            this.panSchedFollowup.SuspendLayout();
            this.panConfirmation.SuspendLayout();
            this.panCancellation.SuspendLayout();
            this.xPanel4.SuspendLayout();
            this.panGiftCertificate.SuspendLayout();
            this.panFolio.SuspendLayout();
            this.panGuestLetters.SuspendLayout();
            this.grpReportTemplates.SuspendLayout();
            this.tblReportTemplates.SuspendLayout();
            this.xPanelAccReceivable.SuspendLayout();
            this.xPanel2.SuspendLayout();
            this.panGiftCertificates.SuspendLayout();
            this.panReservations.SuspendLayout();
            this.panHousekeeping.SuspendLayout();
            this.panOccupancy.SuspendLayout();
            this.panPayments.SuspendLayout();
            this.panRevenue.SuspendLayout();
            this.panTaxes.SuspendLayout();
            this.panSummary.SuspendLayout();
            this.panComparison.SuspendLayout();
            this.gtpBEDocumentTemplates.SuspendLayout();
            this.tblBETemplates.SuspendLayout();
            this.xPanel6.SuspendLayout();
            this.xPanel7.SuspendLayout();
            this.grpCustomerDocuments.SuspendLayout();
            this.tblCustomerDocuments.SuspendLayout();
            this.panScheduled.SuspendLayout();
            this.panCustBlank.SuspendLayout();
            this.panCustDetails.SuspendLayout();
            this.panEnvelope.SuspendLayout();
            this.panCustMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLayout
            // 
            this.tblLayout.AutoSize = true;
            this.tblLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblLayout.ColumnCount = 2;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.Controls.Add(this.grpDocumentTemplates, 1, 0);
            this.tblLayout.Controls.Add(this.grpReportTemplates, 0, 0);
            this.tblLayout.Controls.Add(this.gtpBEDocumentTemplates, 0, 1);
            this.tblLayout.Controls.Add(this.grpCustomerDocuments, 1, 1);
            this.tblLayout.Location = new System.Drawing.Point(3, 3);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.Padding = new System.Windows.Forms.Padding(3);
            this.tblLayout.RowCount = 2;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.Size = new System.Drawing.Size(682, 464);
            this.tblLayout.TabIndex = 7;
            // 
            // grpDocumentTemplates
            // 
            this.grpDocumentTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpDocumentTemplates.AutosizeWidth = true;
            this.grpDocumentTemplates.Controls.Add(this.tblDocumentTemplates);
            this.grpDocumentTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpDocumentTemplates.Location = new System.Drawing.Point(349, 7);
            this.grpDocumentTemplates.Margin = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.grpDocumentTemplates.Name = "grpDocumentTemplates";
            this.grpDocumentTemplates.Padding = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.grpDocumentTemplates.Size = new System.Drawing.Size(322, 284);
            this.grpDocumentTemplates.TabIndex = 1;
            this.grpDocumentTemplates.TabStop = false;
            this.grpDocumentTemplates.Text = "Reservation Document Templates";
            // 
            // tblDocumentTemplates
            // 
            this.tblDocumentTemplates.AutoSize = true;
            this.tblDocumentTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblDocumentTemplates.ColumnCount = 1;
            this.tblDocumentTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDocumentTemplates.Controls.Add(this.panSchedReminder, 0, 6);
            this.tblDocumentTemplates.Controls.Add(this.panBlankEmail, 0, 0);
            this.tblDocumentTemplates.Controls.Add(this.panSchedFollowup, 0, 7);
            this.tblDocumentTemplates.Controls.Add(this.panConfirmation, 0, 1);
            this.tblDocumentTemplates.Controls.Add(this.panCancellation, 0, 2);
            this.tblDocumentTemplates.Controls.Add(this.xPanel4, 0, 3);
            this.tblDocumentTemplates.Controls.Add(this.panGiftCertificate, 0, 5);
            this.tblDocumentTemplates.Controls.Add(this.panFolio, 0, 4);
            this.tblDocumentTemplates.Controls.Add(this.panGuestLetters, 0, 8);
            this.tblDocumentTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblDocumentTemplates.Location = new System.Drawing.Point(4, 16);
            this.tblDocumentTemplates.Name = "tblDocumentTemplates";
            this.tblDocumentTemplates.RowCount = 9;
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblDocumentTemplates.Size = new System.Drawing.Size(315, 225);
            this.tblDocumentTemplates.TabIndex = 0;
            // 
            // panSchedReminder
            // 
            this.panSchedReminder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panSchedReminder.AutoSize = true;
            this.panSchedReminder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panSchedReminder.Controls.Add(this.linkSchedReminder);
            this.panSchedReminder.Location = new System.Drawing.Point(3, 153);
            this.panSchedReminder.Name = "panSchedReminder";
            this.panSchedReminder.Padding = new System.Windows.Forms.Padding(3);
            this.panSchedReminder.Size = new System.Drawing.Size(309, 16);
            this.panSchedReminder.TabIndex = 9;
            // 
            // linkSchedReminder
            // 
            this.linkSchedReminder.AutoSize = true;
            this.linkSchedReminder.Location = new System.Drawing.Point(0, 0);
            this.linkSchedReminder.Name = "linkSchedReminder";
            this.linkSchedReminder.Size = new System.Drawing.Size(134, 13);
            this.linkSchedReminder.TabIndex = 4;
            this.linkSchedReminder.TabStop = true;
            this.linkSchedReminder.Text = "Scheduled Reminder Email";
            this.linkSchedReminder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panBlankEmail
            // 
            this.panBlankEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panBlankEmail.AutoSize = true;
            this.panBlankEmail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panBlankEmail.Controls.Add(this.linkReservationEmail);
            this.panBlankEmail.Location = new System.Drawing.Point(3, 3);
            this.panBlankEmail.Name = "panBlankEmail";
            this.panBlankEmail.Padding = new System.Windows.Forms.Padding(3);
            this.panBlankEmail.Size = new System.Drawing.Size(309, 16);
            this.panBlankEmail.TabIndex = 0;
            // 
            // linkReservationEmail
            // 
            this.linkReservationEmail.AutoSize = true;
            this.linkReservationEmail.Location = new System.Drawing.Point(0, 0);
            this.linkReservationEmail.Name = "linkReservationEmail";
            this.linkReservationEmail.Size = new System.Drawing.Size(62, 13);
            this.linkReservationEmail.TabIndex = 0;
            this.linkReservationEmail.TabStop = true;
            this.linkReservationEmail.Text = "Blank Email";
            this.linkReservationEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panSchedFollowup
            // 
            this.panSchedFollowup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panSchedFollowup.AutoSize = true;
            this.panSchedFollowup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panSchedFollowup.Controls.Add(this.linkSchedFollowup);
            this.panSchedFollowup.Location = new System.Drawing.Point(3, 178);
            this.panSchedFollowup.Name = "panSchedFollowup";
            this.panSchedFollowup.Padding = new System.Windows.Forms.Padding(3);
            this.panSchedFollowup.Size = new System.Drawing.Size(309, 16);
            this.panSchedFollowup.TabIndex = 8;
            // 
            // linkSchedFollowup
            // 
            this.linkSchedFollowup.AutoSize = true;
            this.linkSchedFollowup.Location = new System.Drawing.Point(0, 0);
            this.linkSchedFollowup.Name = "linkSchedFollowup";
            this.linkSchedFollowup.Size = new System.Drawing.Size(134, 13);
            this.linkSchedFollowup.TabIndex = 4;
            this.linkSchedFollowup.TabStop = true;
            this.linkSchedFollowup.Text = "Scheduled Follow-up Email";
            this.linkSchedFollowup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panConfirmation
            // 
            this.panConfirmation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panConfirmation.AutoSize = true;
            this.panConfirmation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panConfirmation.Controls.Add(this.linkConfirmation);
            this.panConfirmation.Location = new System.Drawing.Point(3, 28);
            this.panConfirmation.Name = "panConfirmation";
            this.panConfirmation.Padding = new System.Windows.Forms.Padding(3);
            this.panConfirmation.Size = new System.Drawing.Size(309, 16);
            this.panConfirmation.TabIndex = 1;
            // 
            // linkConfirmation
            // 
            this.linkConfirmation.AutoSize = true;
            this.linkConfirmation.Location = new System.Drawing.Point(0, 0);
            this.linkConfirmation.Name = "linkConfirmation";
            this.linkConfirmation.Size = new System.Drawing.Size(91, 13);
            this.linkConfirmation.TabIndex = 3;
            this.linkConfirmation.TabStop = true;
            this.linkConfirmation.Text = "Confirmation letter";
            this.linkConfirmation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panCancellation
            // 
            this.panCancellation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panCancellation.AutoSize = true;
            this.panCancellation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCancellation.Controls.Add(this.linkCancellation);
            this.panCancellation.Location = new System.Drawing.Point(3, 53);
            this.panCancellation.Name = "panCancellation";
            this.panCancellation.Padding = new System.Windows.Forms.Padding(3);
            this.panCancellation.Size = new System.Drawing.Size(309, 16);
            this.panCancellation.TabIndex = 2;
            // 
            // linkCancellation
            // 
            this.linkCancellation.AutoSize = true;
            this.linkCancellation.Location = new System.Drawing.Point(0, 0);
            this.linkCancellation.Name = "linkCancellation";
            this.linkCancellation.Size = new System.Drawing.Size(91, 13);
            this.linkCancellation.TabIndex = 3;
            this.linkCancellation.TabStop = true;
            this.linkCancellation.Text = "Cancellation letter";
            this.linkCancellation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // xPanel4
            // 
            this.xPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.xPanel4.AutoSize = true;
            this.xPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanel4.Controls.Add(this.linkRegistration);
            this.xPanel4.Location = new System.Drawing.Point(3, 78);
            this.xPanel4.Name = "xPanel4";
            this.xPanel4.Padding = new System.Windows.Forms.Padding(3);
            this.xPanel4.Size = new System.Drawing.Size(309, 16);
            this.xPanel4.TabIndex = 6;
            // 
            // linkRegistration
            // 
            this.linkRegistration.AutoSize = true;
            this.linkRegistration.Location = new System.Drawing.Point(0, 0);
            this.linkRegistration.Name = "linkRegistration";
            this.linkRegistration.Size = new System.Drawing.Size(87, 13);
            this.linkRegistration.TabIndex = 3;
            this.linkRegistration.TabStop = true;
            this.linkRegistration.Text = "Registration card";
            this.linkRegistration.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panGiftCertificate
            // 
            this.panGiftCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panGiftCertificate.AutoSize = true;
            this.panGiftCertificate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panGiftCertificate.Controls.Add(this.linkGiftCertificate);
            this.panGiftCertificate.Location = new System.Drawing.Point(3, 128);
            this.panGiftCertificate.Name = "panGiftCertificate";
            this.panGiftCertificate.Padding = new System.Windows.Forms.Padding(3);
            this.panGiftCertificate.Size = new System.Drawing.Size(309, 16);
            this.panGiftCertificate.TabIndex = 6;
            // 
            // linkGiftCertificate
            // 
            this.linkGiftCertificate.AutoSize = true;
            this.linkGiftCertificate.Location = new System.Drawing.Point(0, 0);
            this.linkGiftCertificate.Name = "linkGiftCertificate";
            this.linkGiftCertificate.Size = new System.Drawing.Size(73, 13);
            this.linkGiftCertificate.TabIndex = 4;
            this.linkGiftCertificate.TabStop = true;
            this.linkGiftCertificate.Text = "Gift Certificate";
            this.linkGiftCertificate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panFolio
            // 
            this.panFolio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panFolio.AutoSize = true;
            this.panFolio.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panFolio.Controls.Add(this.linkInvoice);
            this.panFolio.Location = new System.Drawing.Point(3, 103);
            this.panFolio.Name = "panFolio";
            this.panFolio.Padding = new System.Windows.Forms.Padding(3);
            this.panFolio.Size = new System.Drawing.Size(309, 16);
            this.panFolio.TabIndex = 4;
            // 
            // linkInvoice
            // 
            this.linkInvoice.AutoSize = true;
            this.linkInvoice.Location = new System.Drawing.Point(0, 0);
            this.linkInvoice.Name = "linkInvoice";
            this.linkInvoice.Size = new System.Drawing.Size(29, 13);
            this.linkInvoice.TabIndex = 1;
            this.linkInvoice.TabStop = true;
            this.linkInvoice.Text = "Folio";
            this.linkInvoice.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panGuestLetters
            // 
            this.panGuestLetters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panGuestLetters.AutoSize = true;
            this.panGuestLetters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panGuestLetters.Controls.Add(this.linkReservationMisc);
            this.panGuestLetters.Location = new System.Drawing.Point(3, 203);
            this.panGuestLetters.Name = "panGuestLetters";
            this.panGuestLetters.Padding = new System.Windows.Forms.Padding(3);
            this.panGuestLetters.Size = new System.Drawing.Size(309, 16);
            this.panGuestLetters.TabIndex = 5;
            // 
            // linkReservationMisc
            // 
            this.linkReservationMisc.AutoSize = true;
            this.linkReservationMisc.Location = new System.Drawing.Point(0, 0);
            this.linkReservationMisc.Name = "linkReservationMisc";
            this.linkReservationMisc.Size = new System.Drawing.Size(109, 13);
            this.linkReservationMisc.TabIndex = 4;
            this.linkReservationMisc.TabStop = true;
            this.linkReservationMisc.Text = "Miscellaneous Letters";
            this.linkReservationMisc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // grpReportTemplates
            // 
            this.grpReportTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpReportTemplates.AutosizeWidth = true;
            this.grpReportTemplates.Controls.Add(this.tblReportTemplates);
            this.grpReportTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpReportTemplates.Location = new System.Drawing.Point(11, 7);
            this.grpReportTemplates.Margin = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.grpReportTemplates.Name = "grpReportTemplates";
            this.grpReportTemplates.Padding = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.grpReportTemplates.Size = new System.Drawing.Size(322, 289);
            this.grpReportTemplates.TabIndex = 0;
            this.grpReportTemplates.TabStop = false;
            this.grpReportTemplates.Text = "Report Templates";
            // 
            // tblReportTemplates
            // 
            this.tblReportTemplates.AutoSize = true;
            this.tblReportTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblReportTemplates.ColumnCount = 1;
            this.tblReportTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblReportTemplates.Controls.Add(this.xPanelAccReceivable, 0, 10);
            this.tblReportTemplates.Controls.Add(this.xPanel2, 0, 9);
            this.tblReportTemplates.Controls.Add(this.panGiftCertificates, 0, 4);
            this.tblReportTemplates.Controls.Add(this.panReservations, 0, 1);
            this.tblReportTemplates.Controls.Add(this.panHousekeeping, 0, 0);
            this.tblReportTemplates.Controls.Add(this.panOccupancy, 0, 2);
            this.tblReportTemplates.Controls.Add(this.panPayments, 0, 3);
            this.tblReportTemplates.Controls.Add(this.panRevenue, 0, 5);
            this.tblReportTemplates.Controls.Add(this.panTaxes, 0, 6);
            this.tblReportTemplates.Controls.Add(this.panSummary, 0, 7);
            this.tblReportTemplates.Controls.Add(this.panComparison, 0, 8);
            this.tblReportTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblReportTemplates.Location = new System.Drawing.Point(4, 16);
            this.tblReportTemplates.Name = "tblReportTemplates";
            this.tblReportTemplates.RowCount = 11;
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblReportTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblReportTemplates.Size = new System.Drawing.Size(315, 265);
            this.tblReportTemplates.TabIndex = 0;
            // 
            // xPanelAccReceivable
            // 
            this.xPanelAccReceivable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.xPanelAccReceivable.AutoSize = true;
            this.xPanelAccReceivable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanelAccReceivable.Controls.Add(this.xLinkAccReceivable);
            this.xPanelAccReceivable.Location = new System.Drawing.Point(3, 248);
            this.xPanelAccReceivable.Name = "xPanelAccReceivable";
            this.xPanelAccReceivable.Padding = new System.Windows.Forms.Padding(3);
            this.xPanelAccReceivable.Size = new System.Drawing.Size(309, 14);
            this.xPanelAccReceivable.TabIndex = 9;
            // 
            // xLinkAccReceivable
            // 
            this.xLinkAccReceivable.AutoSize = true;
            this.xLinkAccReceivable.Location = new System.Drawing.Point(0, 1);
            this.xLinkAccReceivable.Name = "xLinkAccReceivable";
            this.xLinkAccReceivable.Size = new System.Drawing.Size(159, 13);
            this.xLinkAccReceivable.TabIndex = 0;
            this.xLinkAccReceivable.TabStop = true;
            this.xLinkAccReceivable.Text = "Accounts Receivable && Payable";
            this.xLinkAccReceivable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // xPanel2
            // 
            this.xPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.xPanel2.AutoSize = true;
            this.xPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanel2.Controls.Add(this.xLinkDiscount);
            this.xPanel2.Location = new System.Drawing.Point(3, 228);
            this.xPanel2.Name = "xPanel2";
            this.xPanel2.Padding = new System.Windows.Forms.Padding(3);
            this.xPanel2.Size = new System.Drawing.Size(309, 14);
            this.xPanel2.TabIndex = 8;
            // 
            // xLinkDiscount
            // 
            this.xLinkDiscount.AutoSize = true;
            this.xLinkDiscount.Location = new System.Drawing.Point(0, 0);
            this.xLinkDiscount.Name = "xLinkDiscount";
            this.xLinkDiscount.Size = new System.Drawing.Size(54, 13);
            this.xLinkDiscount.TabIndex = 0;
            this.xLinkDiscount.TabStop = true;
            this.xLinkDiscount.Text = "Discounts";
            this.xLinkDiscount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panGiftCertificates
            // 
            this.panGiftCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panGiftCertificates.AutoSize = true;
            this.panGiftCertificates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panGiftCertificates.Controls.Add(this.linkGiftCertificates);
            this.panGiftCertificates.Location = new System.Drawing.Point(3, 103);
            this.panGiftCertificates.Name = "panGiftCertificates";
            this.panGiftCertificates.Padding = new System.Windows.Forms.Padding(3);
            this.panGiftCertificates.Size = new System.Drawing.Size(309, 16);
            this.panGiftCertificates.TabIndex = 4;
            // 
            // linkGiftCertificates
            // 
            this.linkGiftCertificates.AutoSize = true;
            this.linkGiftCertificates.Location = new System.Drawing.Point(0, 0);
            this.linkGiftCertificates.Name = "linkGiftCertificates";
            this.linkGiftCertificates.Size = new System.Drawing.Size(78, 13);
            this.linkGiftCertificates.TabIndex = 0;
            this.linkGiftCertificates.TabStop = true;
            this.linkGiftCertificates.Text = "Gift Certificates";
            this.linkGiftCertificates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panReservations
            // 
            this.panReservations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panReservations.AutoSize = true;
            this.panReservations.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panReservations.Controls.Add(this.linkReservations);
            this.panReservations.Location = new System.Drawing.Point(3, 28);
            this.panReservations.Name = "panReservations";
            this.panReservations.Padding = new System.Windows.Forms.Padding(3);
            this.panReservations.Size = new System.Drawing.Size(309, 16);
            this.panReservations.TabIndex = 1;
            // 
            // linkReservations
            // 
            this.linkReservations.AutoSize = true;
            this.linkReservations.Location = new System.Drawing.Point(0, 0);
            this.linkReservations.Name = "linkReservations";
            this.linkReservations.Size = new System.Drawing.Size(69, 13);
            this.linkReservations.TabIndex = 0;
            this.linkReservations.TabStop = true;
            this.linkReservations.Text = "Reservations";
            this.linkReservations.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkReservations.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panHousekeeping
            // 
            this.panHousekeeping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panHousekeeping.AutoSize = true;
            this.panHousekeeping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panHousekeeping.Controls.Add(this.linkHousekeeping);
            this.panHousekeeping.Location = new System.Drawing.Point(3, 3);
            this.panHousekeeping.Name = "panHousekeeping";
            this.panHousekeeping.Padding = new System.Windows.Forms.Padding(3);
            this.panHousekeeping.Size = new System.Drawing.Size(309, 16);
            this.panHousekeeping.TabIndex = 0;
            // 
            // linkHousekeeping
            // 
            this.linkHousekeeping.AutoSize = true;
            this.linkHousekeeping.Location = new System.Drawing.Point(0, 0);
            this.linkHousekeeping.Name = "linkHousekeeping";
            this.linkHousekeeping.Size = new System.Drawing.Size(76, 13);
            this.linkHousekeeping.TabIndex = 0;
            this.linkHousekeeping.TabStop = true;
            this.linkHousekeeping.Text = "Housekeeping";
            this.linkHousekeeping.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panOccupancy
            // 
            this.panOccupancy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panOccupancy.AutoSize = true;
            this.panOccupancy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panOccupancy.Controls.Add(this.linkOccupancy);
            this.panOccupancy.Location = new System.Drawing.Point(3, 53);
            this.panOccupancy.Name = "panOccupancy";
            this.panOccupancy.Padding = new System.Windows.Forms.Padding(3);
            this.panOccupancy.Size = new System.Drawing.Size(309, 16);
            this.panOccupancy.TabIndex = 2;
            // 
            // linkOccupancy
            // 
            this.linkOccupancy.AutoSize = true;
            this.linkOccupancy.Location = new System.Drawing.Point(0, 0);
            this.linkOccupancy.Name = "linkOccupancy";
            this.linkOccupancy.Size = new System.Drawing.Size(62, 13);
            this.linkOccupancy.TabIndex = 0;
            this.linkOccupancy.TabStop = true;
            this.linkOccupancy.Text = "Occupancy";
            this.linkOccupancy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panPayments
            // 
            this.panPayments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panPayments.AutoSize = true;
            this.panPayments.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panPayments.Controls.Add(this.linkPayments);
            this.panPayments.Location = new System.Drawing.Point(3, 78);
            this.panPayments.Name = "panPayments";
            this.panPayments.Padding = new System.Windows.Forms.Padding(3);
            this.panPayments.Size = new System.Drawing.Size(309, 16);
            this.panPayments.TabIndex = 3;
            // 
            // linkPayments
            // 
            this.linkPayments.AutoSize = true;
            this.linkPayments.Location = new System.Drawing.Point(0, 0);
            this.linkPayments.Name = "linkPayments";
            this.linkPayments.Size = new System.Drawing.Size(53, 13);
            this.linkPayments.TabIndex = 0;
            this.linkPayments.TabStop = true;
            this.linkPayments.Text = "Payments";
            this.linkPayments.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panRevenue
            // 
            this.panRevenue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panRevenue.AutoSize = true;
            this.panRevenue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panRevenue.Controls.Add(this.linkRevenue);
            this.panRevenue.Location = new System.Drawing.Point(3, 128);
            this.panRevenue.Name = "panRevenue";
            this.panRevenue.Padding = new System.Windows.Forms.Padding(3);
            this.panRevenue.Size = new System.Drawing.Size(309, 16);
            this.panRevenue.TabIndex = 5;
            // 
            // linkRevenue
            // 
            this.linkRevenue.AutoSize = true;
            this.linkRevenue.Location = new System.Drawing.Point(0, 0);
            this.linkRevenue.Name = "linkRevenue";
            this.linkRevenue.Size = new System.Drawing.Size(51, 13);
            this.linkRevenue.TabIndex = 0;
            this.linkRevenue.TabStop = true;
            this.linkRevenue.Text = "Revenue";
            this.linkRevenue.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panTaxes
            // 
            this.panTaxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panTaxes.AutoSize = true;
            this.panTaxes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panTaxes.Controls.Add(this.linkTaxes);
            this.panTaxes.Location = new System.Drawing.Point(3, 153);
            this.panTaxes.Name = "panTaxes";
            this.panTaxes.Padding = new System.Windows.Forms.Padding(3);
            this.panTaxes.Size = new System.Drawing.Size(309, 16);
            this.panTaxes.TabIndex = 6;
            // 
            // linkTaxes
            // 
            this.linkTaxes.AutoSize = true;
            this.linkTaxes.Location = new System.Drawing.Point(0, 0);
            this.linkTaxes.Name = "linkTaxes";
            this.linkTaxes.Size = new System.Drawing.Size(36, 13);
            this.linkTaxes.TabIndex = 0;
            this.linkTaxes.TabStop = true;
            this.linkTaxes.Text = "Taxes";
            this.linkTaxes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panSummary
            // 
            this.panSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panSummary.AutoSize = true;
            this.panSummary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panSummary.Controls.Add(this.linkSummary);
            this.panSummary.Location = new System.Drawing.Point(3, 178);
            this.panSummary.Name = "panSummary";
            this.panSummary.Padding = new System.Windows.Forms.Padding(3);
            this.panSummary.Size = new System.Drawing.Size(309, 16);
            this.panSummary.TabIndex = 7;
            // 
            // linkSummary
            // 
            this.linkSummary.AutoSize = true;
            this.linkSummary.Location = new System.Drawing.Point(0, 0);
            this.linkSummary.Name = "linkSummary";
            this.linkSummary.Size = new System.Drawing.Size(50, 13);
            this.linkSummary.TabIndex = 0;
            this.linkSummary.TabStop = true;
            this.linkSummary.Text = "Summary";
            this.linkSummary.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panComparison
            // 
            this.panComparison.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panComparison.AutoSize = true;
            this.panComparison.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panComparison.Controls.Add(this.linkComparison);
            this.panComparison.Location = new System.Drawing.Point(3, 203);
            this.panComparison.Name = "panComparison";
            this.panComparison.Padding = new System.Windows.Forms.Padding(3);
            this.panComparison.Size = new System.Drawing.Size(309, 16);
            this.panComparison.TabIndex = 7;
            // 
            // linkComparison
            // 
            this.linkComparison.AutoSize = true;
            this.linkComparison.Location = new System.Drawing.Point(0, 0);
            this.linkComparison.Name = "linkComparison";
            this.linkComparison.Size = new System.Drawing.Size(62, 13);
            this.linkComparison.TabIndex = 0;
            this.linkComparison.TabStop = true;
            this.linkComparison.Text = "Comparison";
            this.linkComparison.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // gtpBEDocumentTemplates
            // 
            this.gtpBEDocumentTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gtpBEDocumentTemplates.AutosizeWidth = true;
            this.gtpBEDocumentTemplates.Controls.Add(this.tblBETemplates);
            this.gtpBEDocumentTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.gtpBEDocumentTemplates.Location = new System.Drawing.Point(11, 308);
            this.gtpBEDocumentTemplates.Margin = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.gtpBEDocumentTemplates.Name = "gtpBEDocumentTemplates";
            this.gtpBEDocumentTemplates.Padding = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.gtpBEDocumentTemplates.Size = new System.Drawing.Size(322, 145);
            this.gtpBEDocumentTemplates.TabIndex = 2;
            this.gtpBEDocumentTemplates.TabStop = false;
            this.gtpBEDocumentTemplates.Text = "Booking Engine Document Templates";
            // 
            // tblBETemplates
            // 
            this.tblBETemplates.AutoSize = true;
            this.tblBETemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblBETemplates.ColumnCount = 1;
            this.tblBETemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblBETemplates.Controls.Add(this.xPanel6, 0, 1);
            this.tblBETemplates.Controls.Add(this.xPanel7, 0, 0);
            this.tblBETemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblBETemplates.Location = new System.Drawing.Point(4, 16);
            this.tblBETemplates.Name = "tblBETemplates";
            this.tblBETemplates.RowCount = 2;
            this.tblBETemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblBETemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblBETemplates.Size = new System.Drawing.Size(315, 50);
            this.tblBETemplates.TabIndex = 1;
            // 
            // xPanel6
            // 
            this.xPanel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.xPanel6.AutoSize = true;
            this.xPanel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanel6.Controls.Add(this.linkBEItinerary);
            this.xPanel6.Location = new System.Drawing.Point(3, 28);
            this.xPanel6.Name = "xPanel6";
            this.xPanel6.Padding = new System.Windows.Forms.Padding(3);
            this.xPanel6.Size = new System.Drawing.Size(309, 16);
            this.xPanel6.TabIndex = 1;
            // 
            // linkBEItinerary
            // 
            this.linkBEItinerary.AutoSize = true;
            this.linkBEItinerary.Location = new System.Drawing.Point(0, 0);
            this.linkBEItinerary.Name = "linkBEItinerary";
            this.linkBEItinerary.Size = new System.Drawing.Size(72, 13);
            this.linkBEItinerary.TabIndex = 3;
            this.linkBEItinerary.TabStop = true;
            this.linkBEItinerary.Text = "Itinerary Email";
            this.linkBEItinerary.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // xPanel7
            // 
            this.xPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.xPanel7.AutoSize = true;
            this.xPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xPanel7.Controls.Add(this.linkBEConfirmation);
            this.xPanel7.Location = new System.Drawing.Point(3, 3);
            this.xPanel7.Name = "xPanel7";
            this.xPanel7.Padding = new System.Windows.Forms.Padding(3);
            this.xPanel7.Size = new System.Drawing.Size(309, 16);
            this.xPanel7.TabIndex = 0;
            // 
            // linkBEConfirmation
            // 
            this.linkBEConfirmation.AutoSize = true;
            this.linkBEConfirmation.Location = new System.Drawing.Point(0, 0);
            this.linkBEConfirmation.Name = "linkBEConfirmation";
            this.linkBEConfirmation.Size = new System.Drawing.Size(93, 13);
            this.linkBEConfirmation.TabIndex = 3;
            this.linkBEConfirmation.TabStop = true;
            this.linkBEConfirmation.Text = "Confirmation Email";
            this.linkBEConfirmation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkBEConfirmation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // grpCustomerDocuments
            // 
            this.grpCustomerDocuments.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCustomerDocuments.AutosizeWidth = true;
            this.grpCustomerDocuments.Controls.Add(this.tblCustomerDocuments);
            this.grpCustomerDocuments.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpCustomerDocuments.Location = new System.Drawing.Point(349, 308);
            this.grpCustomerDocuments.Margin = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.grpCustomerDocuments.Name = "grpCustomerDocuments";
            this.grpCustomerDocuments.Padding = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this.grpCustomerDocuments.Size = new System.Drawing.Size(322, 145);
            this.grpCustomerDocuments.TabIndex = 3;
            this.grpCustomerDocuments.TabStop = false;
            this.grpCustomerDocuments.Text = "Customer Document Templates";
            // 
            // tblCustomerDocuments
            // 
            this.tblCustomerDocuments.AutoSize = true;
            this.tblCustomerDocuments.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblCustomerDocuments.ColumnCount = 1;
            this.tblCustomerDocuments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCustomerDocuments.Controls.Add(this.panScheduled, 0, 3);
            this.tblCustomerDocuments.Controls.Add(this.panCustBlank, 0, 0);
            this.tblCustomerDocuments.Controls.Add(this.panCustDetails, 0, 1);
            this.tblCustomerDocuments.Controls.Add(this.panEnvelope, 0, 2);
            this.tblCustomerDocuments.Controls.Add(this.panCustMisc, 0, 4);
            this.tblCustomerDocuments.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblCustomerDocuments.Location = new System.Drawing.Point(4, 16);
            this.tblCustomerDocuments.Name = "tblCustomerDocuments";
            this.tblCustomerDocuments.RowCount = 5;
            this.tblCustomerDocuments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblCustomerDocuments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblCustomerDocuments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblCustomerDocuments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblCustomerDocuments.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblCustomerDocuments.Size = new System.Drawing.Size(315, 125);
            this.tblCustomerDocuments.TabIndex = 1;
            // 
            // panScheduled
            // 
            this.panScheduled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panScheduled.AutoSize = true;
            this.panScheduled.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panScheduled.Controls.Add(this.linkScheduled);
            this.panScheduled.Location = new System.Drawing.Point(3, 78);
            this.panScheduled.Name = "panScheduled";
            this.panScheduled.Padding = new System.Windows.Forms.Padding(3);
            this.panScheduled.Size = new System.Drawing.Size(309, 16);
            this.panScheduled.TabIndex = 8;
            // 
            // linkScheduled
            // 
            this.linkScheduled.AutoSize = true;
            this.linkScheduled.Location = new System.Drawing.Point(0, 0);
            this.linkScheduled.Name = "linkScheduled";
            this.linkScheduled.Size = new System.Drawing.Size(139, 13);
            this.linkScheduled.TabIndex = 3;
            this.linkScheduled.TabStop = true;
            this.linkScheduled.Text = "Scheduled Occasion Emails";
            this.linkScheduled.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panCustBlank
            // 
            this.panCustBlank.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panCustBlank.AutoSize = true;
            this.panCustBlank.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCustBlank.Controls.Add(this.linkGuestLetters);
            this.panCustBlank.Location = new System.Drawing.Point(3, 3);
            this.panCustBlank.Name = "panCustBlank";
            this.panCustBlank.Padding = new System.Windows.Forms.Padding(3);
            this.panCustBlank.Size = new System.Drawing.Size(309, 16);
            this.panCustBlank.TabIndex = 0;
            // 
            // linkGuestLetters
            // 
            this.linkGuestLetters.AutoSize = true;
            this.linkGuestLetters.Location = new System.Drawing.Point(0, 0);
            this.linkGuestLetters.Name = "linkGuestLetters";
            this.linkGuestLetters.Size = new System.Drawing.Size(62, 13);
            this.linkGuestLetters.TabIndex = 3;
            this.linkGuestLetters.TabStop = true;
            this.linkGuestLetters.Text = "Blank Email";
            this.linkGuestLetters.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panCustDetails
            // 
            this.panCustDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panCustDetails.AutoSize = true;
            this.panCustDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCustDetails.Controls.Add(this.linkCustomerDetails);
            this.panCustDetails.Location = new System.Drawing.Point(3, 28);
            this.panCustDetails.Name = "panCustDetails";
            this.panCustDetails.Padding = new System.Windows.Forms.Padding(3);
            this.panCustDetails.Size = new System.Drawing.Size(309, 16);
            this.panCustDetails.TabIndex = 1;
            // 
            // linkCustomerDetails
            // 
            this.linkCustomerDetails.AutoSize = true;
            this.linkCustomerDetails.Location = new System.Drawing.Point(0, 0);
            this.linkCustomerDetails.Name = "linkCustomerDetails";
            this.linkCustomerDetails.Size = new System.Drawing.Size(86, 13);
            this.linkCustomerDetails.TabIndex = 9;
            this.linkCustomerDetails.TabStop = true;
            this.linkCustomerDetails.Text = "Customer Details";
            this.linkCustomerDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panEnvelope
            // 
            this.panEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panEnvelope.AutoSize = true;
            this.panEnvelope.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panEnvelope.Controls.Add(this.linkEnvelope);
            this.panEnvelope.Location = new System.Drawing.Point(3, 53);
            this.panEnvelope.Name = "panEnvelope";
            this.panEnvelope.Padding = new System.Windows.Forms.Padding(3);
            this.panEnvelope.Size = new System.Drawing.Size(309, 16);
            this.panEnvelope.TabIndex = 2;
            // 
            // linkEnvelope
            // 
            this.linkEnvelope.AutoSize = true;
            this.linkEnvelope.Location = new System.Drawing.Point(0, 0);
            this.linkEnvelope.Name = "linkEnvelope";
            this.linkEnvelope.Size = new System.Drawing.Size(52, 13);
            this.linkEnvelope.TabIndex = 3;
            this.linkEnvelope.TabStop = true;
            this.linkEnvelope.Text = "Envelope";
            this.linkEnvelope.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // panCustMisc
            // 
            this.panCustMisc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panCustMisc.AutoSize = true;
            this.panCustMisc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panCustMisc.Controls.Add(this.linkCustomerMisc);
            this.panCustMisc.Location = new System.Drawing.Point(3, 103);
            this.panCustMisc.Name = "panCustMisc";
            this.panCustMisc.Padding = new System.Windows.Forms.Padding(3);
            this.panCustMisc.Size = new System.Drawing.Size(309, 16);
            this.panCustMisc.TabIndex = 4;
            // 
            // linkCustomerMisc
            // 
            this.linkCustomerMisc.AutoSize = true;
            this.linkCustomerMisc.Location = new System.Drawing.Point(0, 0);
            this.linkCustomerMisc.Name = "linkCustomerMisc";
            this.linkCustomerMisc.Size = new System.Drawing.Size(109, 13);
            this.linkCustomerMisc.TabIndex = 3;
            this.linkCustomerMisc.TabStop = true;
            this.linkCustomerMisc.Text = "Miscellaneous Letters";
            this.linkCustomerMisc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // TemplateIndex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tblLayout);
            this.Name = "TemplateIndex";
            this.Size = new System.Drawing.Size(695, 487);
            this.tblLayout.ResumeLayout(false);
            this.grpDocumentTemplates.ResumeLayout(false);
            this.grpDocumentTemplates.PerformLayout();
            this.tblDocumentTemplates.ResumeLayout(false);
            this.tblDocumentTemplates.PerformLayout();
            this.panSchedReminder.ResumeLayout(false);
            this.panSchedReminder.PerformLayout();
            this.panBlankEmail.ResumeLayout(false);
            this.panBlankEmail.PerformLayout();
            this.panSchedFollowup.ResumeLayout(false);
            this.panSchedFollowup.PerformLayout();
            this.panConfirmation.ResumeLayout(false);
            this.panConfirmation.PerformLayout();
            this.panCancellation.ResumeLayout(false);
            this.panCancellation.PerformLayout();
            this.xPanel4.ResumeLayout(false);
            this.xPanel4.PerformLayout();
            this.panGiftCertificate.ResumeLayout(false);
            this.panGiftCertificate.PerformLayout();
            this.panFolio.ResumeLayout(false);
            this.panFolio.PerformLayout();
            this.panGuestLetters.ResumeLayout(false);
            this.panGuestLetters.PerformLayout();
            this.grpReportTemplates.ResumeLayout(false);
            this.grpReportTemplates.PerformLayout();
            this.tblReportTemplates.ResumeLayout(false);
            this.tblReportTemplates.PerformLayout();
            this.xPanelAccReceivable.ResumeLayout(false);
            this.xPanelAccReceivable.PerformLayout();
            this.xPanel2.ResumeLayout(false);
            this.xPanel2.PerformLayout();
            this.panGiftCertificates.ResumeLayout(false);
            this.panGiftCertificates.PerformLayout();
            this.panReservations.ResumeLayout(false);
            this.panReservations.PerformLayout();
            this.panHousekeeping.ResumeLayout(false);
            this.panHousekeeping.PerformLayout();
            this.panOccupancy.ResumeLayout(false);
            this.panOccupancy.PerformLayout();
            this.panPayments.ResumeLayout(false);
            this.panPayments.PerformLayout();
            this.panRevenue.ResumeLayout(false);
            this.panRevenue.PerformLayout();
            this.panTaxes.ResumeLayout(false);
            this.panTaxes.PerformLayout();
            this.panSummary.ResumeLayout(false);
            this.panSummary.PerformLayout();
            this.panComparison.ResumeLayout(false);
            this.panComparison.PerformLayout();
            this.gtpBEDocumentTemplates.ResumeLayout(false);
            this.gtpBEDocumentTemplates.PerformLayout();
            this.tblBETemplates.ResumeLayout(false);
            this.tblBETemplates.PerformLayout();
            this.xPanel6.ResumeLayout(false);
            this.xPanel6.PerformLayout();
            this.xPanel7.ResumeLayout(false);
            this.xPanel7.PerformLayout();
            this.grpCustomerDocuments.ResumeLayout(false);
            this.grpCustomerDocuments.PerformLayout();
            this.tblCustomerDocuments.ResumeLayout(false);
            this.tblCustomerDocuments.PerformLayout();
            this.panScheduled.ResumeLayout(false);
            this.panScheduled.PerformLayout();
            this.panCustBlank.ResumeLayout(false);
            this.panCustBlank.PerformLayout();
            this.panCustDetails.ResumeLayout(false);
            this.panCustDetails.PerformLayout();
            this.panEnvelope.ResumeLayout(false);
            this.panEnvelope.PerformLayout();
            this.panCustMisc.ResumeLayout(false);
            this.panCustMisc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Several field names don't match their labels: linkInvoice is shown as "Folio" and
        /// linkGuestLetters as the customer "Blank Email". Check the map in TemplateIndex.cs before
        /// renaming any of them.
        /// </summary>
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblLayout;
        private Norvedex.Common.UI.Win.XGroupBox grpDocumentTemplates;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblDocumentTemplates;
        /// <summary>
        /// panBlankEmail holds linkReservationEmail in row 0 of the reservation document group.
        /// </summary>
        private Norvedex.Common.UI.Win.XPanel panBlankEmail;
        private Norvedex.Common.UI.Win.XLinkLabel linkInvoice;
        private Norvedex.Common.UI.Win.XPanel panConfirmation;
        private Norvedex.Common.UI.Win.XLinkLabel linkConfirmation;
        private Norvedex.Common.UI.Win.XGroupBox grpReportTemplates;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblReportTemplates;
        private Norvedex.Common.UI.Win.XPanel panHousekeeping;
        private Norvedex.Common.UI.Win.XLinkLabel linkHousekeeping;
        private Norvedex.Common.UI.Win.XPanel panReservations;
        private Norvedex.Common.UI.Win.XLinkLabel linkReservations;
        private Norvedex.Common.UI.Win.XPanel panSummary;
        private Norvedex.Common.UI.Win.XLinkLabel linkSummary;
        private Norvedex.Common.UI.Win.XPanel panComparison;
        private Norvedex.Common.UI.Win.XLinkLabel linkComparison;
        private Norvedex.Common.UI.Win.XPanel panPayments;
        private Norvedex.Common.UI.Win.XLinkLabel linkPayments;
        private Norvedex.Common.UI.Win.XPanel panRevenue;
        private Norvedex.Common.UI.Win.XLinkLabel linkRevenue;
        private Norvedex.Common.UI.Win.XPanel panOccupancy;
        private Norvedex.Common.UI.Win.XLinkLabel linkOccupancy;
        private Norvedex.Common.UI.Win.XPanel panTaxes;
        private Norvedex.Common.UI.Win.XLinkLabel linkTaxes;
        private Norvedex.Common.UI.Win.XPanel panGuestLetters;
        private Norvedex.Common.UI.Win.XLinkLabel linkGuestLetters;
        /// <summary>
        /// panFolio holds linkInvoice, not linkRegistration; linkRegistration sits in xPanel4.
        /// </summary>
        private Norvedex.Common.UI.Win.XPanel panFolio;
        private Norvedex.Common.UI.Win.XLinkLabel linkRegistration;
        private Norvedex.Common.UI.Win.XPanel panCancellation;
        private Norvedex.Common.UI.Win.XLinkLabel linkCancellation;
        private Norvedex.Common.UI.Win.XLinkLabel linkBEConfirmation;
        private Norvedex.Common.UI.Win.XLinkLabel linkBEItinerary;
        private Norvedex.Common.UI.Win.XPanel panGiftCertificates;
        private Norvedex.Common.UI.Win.XLinkLabel linkGiftCertificates;
        private Norvedex.Common.UI.Win.XLinkLabel linkCustomerDetails;
        private Norvedex.Common.UI.Win.XLinkLabel linkGiftCertificate;
        /// <summary>
        /// xPanel4 is the Registration card row, row 3 of the reservation document table.
        /// </summary>
        private Norvedex.Common.UI.Win.XPanel xPanel4;
        private Norvedex.Common.UI.Win.XPanel panGiftCertificate;
        private Norvedex.Common.UI.Win.XLinkLabel linkReservationEmail;
        private Norvedex.Common.UI.Win.XGroupBox gtpBEDocumentTemplates;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblBETemplates;
        /// <summary>
        /// xPanel6 holds the itinerary link in row 1 and xPanel7 holds the confirmation link in row
        /// 0 of the booking engine table.
        /// </summary>
        private Norvedex.Common.UI.Win.XPanel xPanel6;
        private Norvedex.Common.UI.Win.XPanel xPanel7;
        private Norvedex.Common.UI.Win.XGroupBox grpCustomerDocuments;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblCustomerDocuments;
        private Norvedex.Common.UI.Win.XPanel panCustBlank;
        private Norvedex.Common.UI.Win.XPanel panCustDetails;
        private Norvedex.Common.UI.Win.XPanel panEnvelope;
        private Norvedex.Common.UI.Win.XLinkLabel linkEnvelope;
        private Norvedex.Common.UI.Win.XPanel panCustMisc;
        private Norvedex.Common.UI.Win.XLinkLabel linkCustomerMisc;
        private Norvedex.Common.UI.Win.XLinkLabel linkReservationMisc;
        private Norvedex.Common.UI.Win.XPanel panSchedReminder;
        private Norvedex.Common.UI.Win.XLinkLabel linkSchedReminder;
        private Norvedex.Common.UI.Win.XPanel panSchedFollowup;
        private Norvedex.Common.UI.Win.XLinkLabel linkSchedFollowup;
        private Norvedex.Common.UI.Win.XPanel panScheduled;
        private Norvedex.Common.UI.Win.XLinkLabel linkScheduled;
        /// <summary>
        /// xPanel2 and xPanelAccReceivable are the last two report rows, 9 and 10. They use 20
        /// pixel rows where the rest use 25, which gives the 265 pixel table height: 9 × 25 + 2 ×
        /// 20.
        /// </summary>
        private Norvedex.Common.UI.Win.XPanel xPanel2;
        private Norvedex.Common.UI.Win.XLinkLabel xLinkDiscount;
        private Norvedex.Common.UI.Win.XPanel xPanelAccReceivable;
        private Norvedex.Common.UI.Win.XLinkLabel xLinkAccReceivable;
    }
}
