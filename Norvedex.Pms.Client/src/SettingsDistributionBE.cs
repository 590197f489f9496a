/*
 * Shows a modal dialog that edits the booking engine settings stored as distribution
 * meta-attributes. ShowPopup loads one settings collection, and AddBindings fills the controls
 * from it and from direct MetaAttribute reads. The OK button runs ParseCustomBoundControls and, if
 * that succeeds, calls Save and then _settings.Save. Settings go to storage in two ways: some stay
 * inside the _settings collection and are persisted by its Save, while others are written straight
 * through MetaAttribute.SetOrCreate during parsing. The template radio buttons decide which URL
 * variants the read-only integration boxes, the copy buttons and the email buttons produce.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// A dialog for editing several settings related to distribution partners
    /// </summary>
    public class SettingsDistributionBE : PmsForm
    {
        private IContainer components;

        #region Controls
        private XGroupBox grpCommissions;
        private XTableLayoutPanel tblCommissions;
        private XLabel lblCommCardType;
        private XLabel lblCommCardNumber;
        private XButton btnCancel;
        private XButton btnOK;

        private XGroupBox grpLink;
        private XTableLayoutPanel tblLink;
            private XLabel lblLink;
            private XTextBox txtLinkToBE;

        #endregion

        /// <summary>
        /// The collection passed to AddBindings. GetBeStatus and GetBeTemplateType read it.
        /// ParseCustomBoundControls writes the template type, the template blob, the analytics code
        /// type and two ID fields into it. btnOK_Click persists it with _settings.Save. It is null
        /// until AddBindings runs, so AddBindings must be called before the dialog is shown.
        /// </summary>
        private MetaAttributeCollection _settings;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel groupBox1;
        private XTableLayoutPanel tblLayout;
        private XGroupBox grpCheckout;
        private XTableLayoutPanel tblBookingProcess;
        private CheckBox cbUseLargeThumbnails;
        private XTableLayoutPanel xTableLayoutPanel2;
        private XRadioButton cbMail;
        private XLabel xLabel3;
        private XRadioButton cbBoth;
        private XRadioButton cbEmail;
        private XCheckBox cbShowPhotosOnAC;
        private XCheckBox cbAskAdditionGuests;
        private XCheckBox cbLinkToCalendar;
        private XCheckBox cbInnkeeperQuestion;
        private XLabel lblNoAvailability;
        private XTextBox txtCancellationPolicy;
        private XCheckBox cbAskReason;
        private XTextBox txtTerms;
        private XCheckBox cbAskSource;
        private XCheckBox cbStep1PropInfo;
        private XCheckBox cbConfirmPolicies;
        private XTextBox txtConfirmMessage;
        private XTextBox txtNoAvailability;
        private XLabel lblTerms;
        private XLabel lblThanks;
        private XLabel lblCancellation;
        private XCheckBox cbAskArrivalTime;
        private XCheckBox cbEmailItinerary;
        private XCheckBox cbShowMinStayOnAC;
        private CheckBox cbBookPackagesOnly;
        private CheckBox cbIgnoreMinStay;
        private XTableLayoutPanel xTableLayoutPanel1;
        private XTableLayoutPanel xTableLayoutPanel4;
        private TextBox txtUnitName;
        private Label label1;
        private TextBox txtUnitPluralName;
        private Label label2;
        private XLabel xLabel1;
        private XLabel xLabel2;
        private ComboBox cbxSortPackagesBy;
        private ComboBox cbxSortRoomsBy;

        /// <summary>
        /// Parsed once in AddBindings from the BeStatus attribute. It falls back to Disabled when
        /// that value cannot be read.
        /// </summary>
        private BookingEngineStatus _beStatus;
        private XGroupBox grpStatistics;
        private XTableLayoutPanel tblStatistics;
        private XLabel lblAdwords;
        private XTextBox txtAdwordsID;
        private XLabel lblStatistics;
        private XLabel lblIntellACustomer;
        private XLabel lblIntellACode;
        private XTextBox txtIntellACustomer;
        private XTextBox txtIntellACode;
        private XLabel lblAnalytics;
        private XTextBox txtAnalyticsID;
        private XTableLayoutPanel xTableLayoutPanel3;
        private XRadioButton rbAsyncGA;
        private XRadioButton rbOldGA;
        private XRadioButton rbNewGA;
        private XGroupBox grpBEAppearance;
        private XLinkLabel linkChooseColorSchema;
        private XButton btnUploadTemplate;
        private XLabel lblCustomTemplateStatus;
        private XRadioButton rbUseCustomTemplate;
        private XRadioButton rbUseDefaultTemplate;
        /// <summary>
        /// Read only in AddBindings, to choose which template radio button starts checked. After
        /// that, the URLs and the saved type follow the radio buttons, not this field.
        /// </summary>
        private BookingEngineTemplateType _beTemplateType;
        private XGroupBox grpWebsiteLink;
        private XButton EmailGC;
        private XButton EmailAvailCalendarUrl;
        private XButton EmailEmbeddedSearchUrl;
        private XButton EmailUrl;
        private XButton GCButton;
        private XTextBox GCTextBox;
        private XLinkLabel xLinkLabel1;
        private XLabel lblIntegration3;
        private XButton btnCopyAvailCalendarUrl;
        private XButton btnCopyEmbeddedSearchUrl;
        private XTextBox txtAvailabilityCalendar;
        private XTextBox txtEmbeddedSearch;
        private XTextBox txtStandardSearch;
        private XLinkLabel linkAvailabilityCalendar;
        private XLinkLabel linkSearchEmbedded;
        private XLinkLabel link;
        private XLinkLabel linkIntegration;
        private XLabel lblIntegration1;
        private XButton btnCopyUrl;
        private XTableLayoutPanel xTableLayoutPanel5;
        private XCheckBox cbShowNotesField;
        private XTextBox txtNotesField;
        private CheckBox cbShowYouSave;
        private XTableLayoutPanel tlpDisplayRoomsBy;
        private XRadioButton rbDisplayByType;
        private XLabel xLabel4;
        private XRadioButton rbDisplayByRoom;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Builds the control tree. The form holds tableLayoutPanel1. Its first row is a scrolling
        /// panel holding the two-column tblLayout: the booking-process group sits on the left and
        /// spans three rows, and the statistics, appearance and integration groups are stacked on
        /// the right. Its second row holds OK and Cancel. Each container's layout is suspended
        /// first and resumed at the end, so the many property sets cause one layout pass. The Click
        /// and CheckedChanged handlers further down are wired to their controls here.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpCommissions = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblCommissions = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblCommCardType = new Norvedex.Common.UI.Win.XLabel();
            this.lblCommCardNumber = new Norvedex.Common.UI.Win.XLabel();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpLink = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblLink = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblLink = new Norvedex.Common.UI.Win.XLabel();
            this.txtLinkToBE = new Norvedex.Common.UI.Win.XTextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.Panel();
            this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpCheckout = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblBookingProcess = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbShowYouSave = new System.Windows.Forms.CheckBox();
            this.cbUseLargeThumbnails = new System.Windows.Forms.CheckBox();
            this.xTableLayoutPanel2 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbMail = new Norvedex.Common.UI.Win.XRadioButton();
            this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
            this.cbBoth = new Norvedex.Common.UI.Win.XRadioButton();
            this.cbEmail = new Norvedex.Common.UI.Win.XRadioButton();
            this.cbShowPhotosOnAC = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbAskAdditionGuests = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbLinkToCalendar = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbInnkeeperQuestion = new Norvedex.Common.UI.Win.XCheckBox();
            this.lblNoAvailability = new Norvedex.Common.UI.Win.XLabel();
            this.txtCancellationPolicy = new Norvedex.Common.UI.Win.XTextBox();
            this.cbAskReason = new Norvedex.Common.UI.Win.XCheckBox();
            this.txtTerms = new Norvedex.Common.UI.Win.XTextBox();
            this.cbAskSource = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbStep1PropInfo = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbConfirmPolicies = new Norvedex.Common.UI.Win.XCheckBox();
            this.txtConfirmMessage = new Norvedex.Common.UI.Win.XTextBox();
            this.txtNoAvailability = new Norvedex.Common.UI.Win.XTextBox();
            this.lblTerms = new Norvedex.Common.UI.Win.XLabel();
            this.lblThanks = new Norvedex.Common.UI.Win.XLabel();
            this.lblCancellation = new Norvedex.Common.UI.Win.XLabel();
            this.cbAskArrivalTime = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbEmailItinerary = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbShowMinStayOnAC = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbBookPackagesOnly = new System.Windows.Forms.CheckBox();
            this.cbIgnoreMinStay = new System.Windows.Forms.CheckBox();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.xTableLayoutPanel4 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.txtUnitName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtUnitPluralName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
            this.cbxSortPackagesBy = new System.Windows.Forms.ComboBox();
            this.cbxSortRoomsBy = new System.Windows.Forms.ComboBox();
            this.xTableLayoutPanel5 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.cbShowNotesField = new Norvedex.Common.UI.Win.XCheckBox();
            this.txtNotesField = new Norvedex.Common.UI.Win.XTextBox();
            this.grpStatistics = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblStatistics = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblAdwords = new Norvedex.Common.UI.Win.XLabel();
            this.txtAdwordsID = new Norvedex.Common.UI.Win.XTextBox();
            this.lblStatistics = new Norvedex.Common.UI.Win.XLabel();
            this.lblIntellACustomer = new Norvedex.Common.UI.Win.XLabel();
            this.lblIntellACode = new Norvedex.Common.UI.Win.XLabel();
            this.txtIntellACustomer = new Norvedex.Common.UI.Win.XTextBox();
            this.txtIntellACode = new Norvedex.Common.UI.Win.XTextBox();
            this.lblAnalytics = new Norvedex.Common.UI.Win.XLabel();
            this.txtAnalyticsID = new Norvedex.Common.UI.Win.XTextBox();
            this.xTableLayoutPanel3 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbAsyncGA = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbOldGA = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbNewGA = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpBEAppearance = new Norvedex.Common.UI.Win.XGroupBox();
            this.linkChooseColorSchema = new Norvedex.Common.UI.Win.XLinkLabel();
            this.btnUploadTemplate = new Norvedex.Common.UI.Win.XButton();
            this.lblCustomTemplateStatus = new Norvedex.Common.UI.Win.XLabel();
            this.rbUseCustomTemplate = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbUseDefaultTemplate = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpWebsiteLink = new Norvedex.Common.UI.Win.XGroupBox();
            this.EmailGC = new Norvedex.Common.UI.Win.XButton();
            this.EmailAvailCalendarUrl = new Norvedex.Common.UI.Win.XButton();
            this.EmailEmbeddedSearchUrl = new Norvedex.Common.UI.Win.XButton();
            this.EmailUrl = new Norvedex.Common.UI.Win.XButton();
            this.GCButton = new Norvedex.Common.UI.Win.XButton();
            this.GCTextBox = new Norvedex.Common.UI.Win.XTextBox();
            this.xLinkLabel1 = new Norvedex.Common.UI.Win.XLinkLabel();
            this.lblIntegration3 = new Norvedex.Common.UI.Win.XLabel();
            this.btnCopyAvailCalendarUrl = new Norvedex.Common.UI.Win.XButton();
            this.btnCopyEmbeddedSearchUrl = new Norvedex.Common.UI.Win.XButton();
            this.txtAvailabilityCalendar = new Norvedex.Common.UI.Win.XTextBox();
            this.txtEmbeddedSearch = new Norvedex.Common.UI.Win.XTextBox();
            this.txtStandardSearch = new Norvedex.Common.UI.Win.XTextBox();
            this.linkAvailabilityCalendar = new Norvedex.Common.UI.Win.XLinkLabel();
            this.linkSearchEmbedded = new Norvedex.Common.UI.Win.XLinkLabel();
            this.link = new Norvedex.Common.UI.Win.XLinkLabel();
            this.linkIntegration = new Norvedex.Common.UI.Win.XLinkLabel();
            this.lblIntegration1 = new Norvedex.Common.UI.Win.XLabel();
            this.btnCopyUrl = new Norvedex.Common.UI.Win.XButton();
            this.tlpDisplayRoomsBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbDisplayByType = new Norvedex.Common.UI.Win.XRadioButton();
            this.xLabel4 = new Norvedex.Common.UI.Win.XLabel();
            this.rbDisplayByRoom = new Norvedex.Common.UI.Win.XRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblCommissions.SuspendLayout();
            this.tblLink.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tblLayout.SuspendLayout();
            this.grpCheckout.SuspendLayout();
            this.tblBookingProcess.SuspendLayout();
            this.xTableLayoutPanel2.SuspendLayout();
            this.xTableLayoutPanel1.SuspendLayout();
            this.xTableLayoutPanel4.SuspendLayout();
            this.xTableLayoutPanel5.SuspendLayout();
            this.grpStatistics.SuspendLayout();
            this.tblStatistics.SuspendLayout();
            this.xTableLayoutPanel3.SuspendLayout();
            this.grpBEAppearance.SuspendLayout();
            this.grpWebsiteLink.SuspendLayout();
            this.tlpDisplayRoomsBy.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.IsBalloon = false;
            // 
            // grpCommissions
            // 
            this.grpCommissions.AutosizeWidth = true;
            this.grpCommissions.AutoSize = true;
            this.grpCommissions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCommissions.Location = new System.Drawing.Point(0, 0);
            this.grpCommissions.Name = "grpCommissions";
            this.grpCommissions.Size = new System.Drawing.Size(200, 100);
            this.grpCommissions.TabIndex = 0;
            this.grpCommissions.TabStop = false;
            // 
            // tblCommissions
            // 
            this.tblCommissions.AutoSize = true;
            this.tblCommissions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblCommissions.ColumnCount = 3;
            this.tblCommissions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblCommissions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tblCommissions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 246F));
            this.tblCommissions.Controls.Add(this.lblCommCardType, 0, 0);
            this.tblCommissions.Location = new System.Drawing.Point(0, 0);
            this.tblCommissions.Name = "tblCommissions";
            this.tblCommissions.RowCount = 1;
            this.tblCommissions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblCommissions.Size = new System.Drawing.Size(200, 100);
            this.tblCommissions.TabIndex = 0;
            // 
            // lblCommCardType
            // 
            this.lblCommCardType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCommCardType.AutoSize = true;
            this.lblCommCardType.Location = new System.Drawing.Point(0, 43);
            this.lblCommCardType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCommCardType.Name = "lblCommCardType";
            this.lblCommCardType.Size = new System.Drawing.Size(1, 13);
            this.lblCommCardType.TabIndex = 0;
            this.lblCommCardType.Text = "Card type:";
            this.lblCommCardType.UseMnemonic = false;
            this.lblCommCardType.UseTransparentPainting = false;
            // 
            // lblCommCardNumber
            // 
            this.lblCommCardNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCommCardNumber.AutoSize = true;
            this.lblCommCardNumber.Location = new System.Drawing.Point(0, 33);
            this.lblCommCardNumber.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCommCardNumber.Name = "lblCommCardNumber";
            this.lblCommCardNumber.Size = new System.Drawing.Size(70, 13);
            this.lblCommCardNumber.TabIndex = 1;
            this.lblCommCardNumber.Text = "Card number:";
            this.lblCommCardNumber.UseMnemonic = false;
            this.lblCommCardNumber.UseTransparentPainting = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(700, 704);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOK.Location = new System.Drawing.Point(615, 704);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpLink
            // 
            this.grpLink.AutosizeWidth = true;
            this.grpLink.AutoSize = true;
            this.grpLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpLink.Location = new System.Drawing.Point(0, 0);
            this.grpLink.Name = "grpLink";
            this.grpLink.Size = new System.Drawing.Size(200, 100);
            this.grpLink.TabIndex = 0;
            this.grpLink.TabStop = false;
            // 
            // tblLink
            // 
            this.tblLink.AutoSize = true;
            this.tblLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblLink.ColumnCount = 1;
            this.tblLink.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLink.Controls.Add(this.lblLink, 0, 0);
            this.tblLink.Location = new System.Drawing.Point(0, 0);
            this.tblLink.Name = "tblLink";
            this.tblLink.RowCount = 2;
            this.tblLink.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLink.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLink.Size = new System.Drawing.Size(200, 100);
            this.tblLink.TabIndex = 0;
            // 
            // lblLink
            // 
            this.lblLink.AutoSize = true;
            this.lblLink.Location = new System.Drawing.Point(0, 0);
            this.lblLink.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(174, 20);
            this.lblLink.TabIndex = 0;
            this.lblLink.Text = "Copy this link and provide it to your webmaster to put on your website:";
            this.lblLink.UseMnemonic = false;
            this.lblLink.UseTransparentPainting = false;
            // 
            // txtLinkToBE
            // 
            this.txtLinkToBE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruleValidationProvider.SetValidateRules(this.txtLinkToBE, true);
            this.txtLinkToBE.Location = new System.Drawing.Point(3, 19);
            this.txtLinkToBE.Name = "txtLinkToBE";
            this.txtLinkToBE.ReadOnly = true;
            this.txtLinkToBE.Size = new System.Drawing.Size(364, 20);
            this.txtLinkToBE.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 83F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(776, 731);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(770, 695);
            this.panel1.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.AutoScroll = true;
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.tblLayout);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(770, 695);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.Text = "groupBox1";
            // 
            // tblLayout
            // 
            this.tblLayout.ColumnCount = 2;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.Controls.Add(this.grpCheckout, 0, 0);
            this.tblLayout.Controls.Add(this.grpStatistics, 1, 0);
            this.tblLayout.Controls.Add(this.grpBEAppearance, 1, 1);
            this.tblLayout.Controls.Add(this.grpWebsiteLink, 1, 2);
            this.tblLayout.Location = new System.Drawing.Point(3, 2);
            this.tblLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tblLayout.MinimumSize = new System.Drawing.Size(762, 714);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 1;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 188F));
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tblLayout.Size = new System.Drawing.Size(762, 804);
            this.tblLayout.TabIndex = 6;
            // 
            // grpCheckout
            // 
            this.grpCheckout.AutosizeWidth = true;
            this.grpCheckout.AutoSize = true;
            this.grpCheckout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCheckout.Controls.Add(this.tblBookingProcess);
            this.grpCheckout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCheckout.Location = new System.Drawing.Point(3, 3);
            this.grpCheckout.Name = "grpCheckout";
            this.grpCheckout.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.tblLayout.SetRowSpan(this.grpCheckout, 3);
            this.grpCheckout.Size = new System.Drawing.Size(375, 798);
            this.grpCheckout.TabIndex = 4;
            this.grpCheckout.TabStop = false;
            this.grpCheckout.Text = "Configure online booking process";
            // 
            // tblBookingProcess
            // 
            this.tblBookingProcess.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblBookingProcess.ColumnCount = 1;
            this.tblBookingProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblBookingProcess.Controls.Add(this.tlpDisplayRoomsBy, 0, 9);
            this.tblBookingProcess.Controls.Add(this.cbShowYouSave, 0, 7);
            this.tblBookingProcess.Controls.Add(this.cbUseLargeThumbnails, 0, 6);
            this.tblBookingProcess.Controls.Add(this.xTableLayoutPanel2, 0, 8);
            this.tblBookingProcess.Controls.Add(this.cbShowPhotosOnAC, 0, 2);
            this.tblBookingProcess.Controls.Add(this.cbAskAdditionGuests, 0, 21);
            this.tblBookingProcess.Controls.Add(this.cbLinkToCalendar, 0, 1);
            this.tblBookingProcess.Controls.Add(this.cbInnkeeperQuestion, 0, 25);
            this.tblBookingProcess.Controls.Add(this.lblNoAvailability, 0, 11);
            this.tblBookingProcess.Controls.Add(this.txtCancellationPolicy, 0, 16);
            this.tblBookingProcess.Controls.Add(this.cbAskReason, 0, 23);
            this.tblBookingProcess.Controls.Add(this.txtTerms, 0, 14);
            this.tblBookingProcess.Controls.Add(this.cbAskSource, 0, 22);
            this.tblBookingProcess.Controls.Add(this.cbStep1PropInfo, 0, 0);
            this.tblBookingProcess.Controls.Add(this.cbConfirmPolicies, 0, 19);
            this.tblBookingProcess.Controls.Add(this.txtConfirmMessage, 0, 18);
            this.tblBookingProcess.Controls.Add(this.txtNoAvailability, 0, 12);
            this.tblBookingProcess.Controls.Add(this.lblTerms, 0, 13);
            this.tblBookingProcess.Controls.Add(this.lblThanks, 0, 17);
            this.tblBookingProcess.Controls.Add(this.lblCancellation, 0, 15);
            this.tblBookingProcess.Controls.Add(this.cbAskArrivalTime, 0, 20);
            this.tblBookingProcess.Controls.Add(this.cbEmailItinerary, 0, 26);
            this.tblBookingProcess.Controls.Add(this.cbShowMinStayOnAC, 0, 3);
            this.tblBookingProcess.Controls.Add(this.cbBookPackagesOnly, 0, 5);
            this.tblBookingProcess.Controls.Add(this.cbIgnoreMinStay, 0, 4);
            this.tblBookingProcess.Controls.Add(this.xTableLayoutPanel1, 0, 10);
            this.tblBookingProcess.Controls.Add(this.xTableLayoutPanel5, 0, 27);
            this.tblBookingProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblBookingProcess.Location = new System.Drawing.Point(5, 16);
            this.tblBookingProcess.Name = "tblBookingProcess";
            this.tblBookingProcess.RowCount = 28;
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBookingProcess.Size = new System.Drawing.Size(365, 779);
            this.tblBookingProcess.TabIndex = 1;
            // 
            // cbShowYouSave
            // 
            this.cbShowYouSave.AutoSize = true;
            this.cbShowYouSave.Location = new System.Drawing.Point(3, 164);
            this.cbShowYouSave.Name = "cbShowYouSave";
            this.cbShowYouSave.Size = new System.Drawing.Size(212, 17);
            this.cbShowYouSave.TabIndex = 37;
            this.cbShowYouSave.Text = "Show \"you save\" amount for packages";
            this.cbShowYouSave.UseVisualStyleBackColor = true;
            // 
            // cbUseLargeThumbnails
            // 
            this.cbUseLargeThumbnails.AutoSize = true;
            this.cbUseLargeThumbnails.Location = new System.Drawing.Point(3, 141);
            this.cbUseLargeThumbnails.Name = "cbUseLargeThumbnails";
            this.cbUseLargeThumbnails.Size = new System.Drawing.Size(185, 17);
            this.cbUseLargeThumbnails.TabIndex = 30;
            this.cbUseLargeThumbnails.Text = "Use large thumbnails for rooms list";
            this.cbUseLargeThumbnails.UseVisualStyleBackColor = true;
            // 
            // xTableLayoutPanel2
            // 
            this.xTableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel2.ColumnCount = 4;
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel2.Controls.Add(this.cbMail, 1, 0);
            this.xTableLayoutPanel2.Controls.Add(this.xLabel3, 0, 0);
            this.xTableLayoutPanel2.Controls.Add(this.cbBoth, 2, 0);
            this.xTableLayoutPanel2.Controls.Add(this.cbEmail, 1, 0);
            this.xTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.xTableLayoutPanel2.Location = new System.Drawing.Point(3, 187);
            this.xTableLayoutPanel2.Name = "xTableLayoutPanel2";
            this.xTableLayoutPanel2.RowCount = 1;
            this.xTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel2.Size = new System.Drawing.Size(359, 22);
            this.xTableLayoutPanel2.TabIndex = 35;
            // 
            // cbMail
            // 
            this.cbMail.AutoSize = true;
            this.cbMail.Location = new System.Drawing.Point(259, 3);
            this.cbMail.Name = "cbMail";
            this.cbMail.Size = new System.Drawing.Size(44, 17);
            this.cbMail.TabIndex = 34;
            this.cbMail.Text = "Mail";
            this.cbMail.UseVisualStyleBackColor = true;
            // 
            // xLabel3
            // 
            this.xLabel3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel3.AutoSize = true;
            this.xLabel3.Location = new System.Drawing.Point(0, 5);
            this.xLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel3.Name = "xLabel3";
            this.xLabel3.Size = new System.Drawing.Size(157, 13);
            this.xLabel3.TabIndex = 31;
            this.xLabel3.Text = "Deliver online gift certificate via:";
            this.xLabel3.UseMnemonic = false;
            this.xLabel3.UseTransparentPainting = false;
            // 
            // cbBoth
            // 
            this.cbBoth.AutoSize = true;
            this.cbBoth.Checked = true;
            this.cbBoth.Location = new System.Drawing.Point(309, 3);
            this.cbBoth.Name = "cbBoth";
            this.cbBoth.Size = new System.Drawing.Size(47, 17);
            this.cbBoth.TabIndex = 33;
            this.cbBoth.TabStop = true;
            this.cbBoth.Text = "Both";
            this.cbBoth.UseVisualStyleBackColor = true;
            // 
            // cbEmail
            // 
            this.cbEmail.AutoSize = true;
            this.cbEmail.Location = new System.Drawing.Point(203, 3);
            this.cbEmail.Name = "cbEmail";
            this.cbEmail.Size = new System.Drawing.Size(50, 17);
            this.cbEmail.TabIndex = 32;
            this.cbEmail.Text = "Email";
            this.cbEmail.UseVisualStyleBackColor = true;
            // 
            // cbShowPhotosOnAC
            // 
            this.cbShowPhotosOnAC.AutoSize = true;
            this.cbShowPhotosOnAC.Location = new System.Drawing.Point(3, 49);
            this.cbShowPhotosOnAC.Name = "cbShowPhotosOnAC";
            this.cbShowPhotosOnAC.Size = new System.Drawing.Size(224, 17);
            this.cbShowPhotosOnAC.TabIndex = 28;
            this.cbShowPhotosOnAC.Text = "Show room photos on availability calendar";
            this.cbShowPhotosOnAC.UseVisualStyleBackColor = true;
            // 
            // cbAskAdditionGuests
            // 
            this.cbAskAdditionGuests.AutoSize = true;
            this.cbAskAdditionGuests.Location = new System.Drawing.Point(3, 628);
            this.cbAskAdditionGuests.Name = "cbAskAdditionGuests";
            this.cbAskAdditionGuests.Size = new System.Drawing.Size(232, 17);
            this.cbAskAdditionGuests.TabIndex = 24;
            this.cbAskAdditionGuests.Text = "Ask guest to specify additional guest names";
            this.cbAskAdditionGuests.UseVisualStyleBackColor = true;
            // 
            // cbLinkToCalendar
            // 
            this.cbLinkToCalendar.AutoSize = true;
            this.cbLinkToCalendar.Location = new System.Drawing.Point(3, 26);
            this.cbLinkToCalendar.Name = "cbLinkToCalendar";
            this.cbLinkToCalendar.Size = new System.Drawing.Size(303, 17);
            this.cbLinkToCalendar.TabIndex = 22;
            this.cbLinkToCalendar.Text = "Link to availability calendar when no available rooms found";
            this.cbLinkToCalendar.UseVisualStyleBackColor = true;
            // 
            // cbInnkeeperQuestion
            // 
            this.cbInnkeeperQuestion.AutoSize = true;
            this.cbInnkeeperQuestion.Location = new System.Drawing.Point(3, 697);
            this.cbInnkeeperQuestion.Name = "cbInnkeeperQuestion";
            this.cbInnkeeperQuestion.Size = new System.Drawing.Size(250, 17);
            this.cbInnkeeperQuestion.TabIndex = 9;
            this.cbInnkeeperQuestion.Text = "Allow guest to send a question to the innkeeper";
            this.cbInnkeeperQuestion.UseVisualStyleBackColor = true;
            // 
            // lblNoAvailability
            // 
            this.lblNoAvailability.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblNoAvailability.AutoSize = true;
            this.lblNoAvailability.Location = new System.Drawing.Point(0, 323);
            this.lblNoAvailability.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblNoAvailability.Name = "lblNoAvailability";
            this.lblNoAvailability.Size = new System.Drawing.Size(282, 13);
            this.lblNoAvailability.TabIndex = 21;
            this.lblNoAvailability.Text = "Display this message when guest finds no available rooms:";
            this.lblNoAvailability.UseMnemonic = false;
            this.lblNoAvailability.UseTransparentPainting = false;
            // 
            // txtCancellationPolicy
            // 
            this.txtCancellationPolicy.AcceptsReturn = true;
            this.txtCancellationPolicy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleValidationProvider.SetValidateRules(this.txtCancellationPolicy, true);
            this.txtCancellationPolicy.Location = new System.Drawing.Point(3, 467);
            this.txtCancellationPolicy.MaxLength = 1000;
            this.txtCancellationPolicy.Multiline = true;
            this.txtCancellationPolicy.Name = "txtCancellationPolicy";
            this.txtCancellationPolicy.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtCancellationPolicy.Size = new System.Drawing.Size(359, 45);
            this.txtCancellationPolicy.TabIndex = 3;
            // 
            // cbAskReason
            // 
            this.cbAskReason.AutoSize = true;
            this.cbAskReason.Location = new System.Drawing.Point(3, 674);
            this.cbAskReason.Name = "cbAskReason";
            this.cbAskReason.Size = new System.Drawing.Size(208, 17);
            this.cbAskReason.TabIndex = 7;
            this.cbAskReason.Text = "Ask guest to specify \"Reason for stay\"";
            this.cbAskReason.UseVisualStyleBackColor = true;
            // 
            // txtTerms
            // 
            this.txtTerms.AcceptsReturn = true;
            this.txtTerms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleValidationProvider.SetValidateRules(this.txtTerms, true);
            this.txtTerms.Location = new System.Drawing.Point(3, 403);
            this.txtTerms.MaxLength = 3900;
            this.txtTerms.Multiline = true;
            this.txtTerms.Name = "txtTerms";
            this.txtTerms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTerms.Size = new System.Drawing.Size(359, 45);
            this.txtTerms.TabIndex = 2;
            // 
            // cbAskSource
            // 
            this.cbAskSource.AutoSize = true;
            this.cbAskSource.Location = new System.Drawing.Point(3, 651);
            this.cbAskSource.Name = "cbAskSource";
            this.cbAskSource.Size = new System.Drawing.Size(261, 17);
            this.cbAskSource.TabIndex = 6;
            this.cbAskSource.Text = "Ask guest to specify \"How did you hear about us\"";
            this.cbAskSource.UseVisualStyleBackColor = true;
            // 
            // cbStep1PropInfo
            // 
            this.cbStep1PropInfo.AutoSize = true;
            this.cbStep1PropInfo.Location = new System.Drawing.Point(3, 3);
            this.cbStep1PropInfo.Name = "cbStep1PropInfo";
            this.cbStep1PropInfo.Size = new System.Drawing.Size(317, 17);
            this.cbStep1PropInfo.TabIndex = 0;
            this.cbStep1PropInfo.Text = "Include property info and brief policies on room selection page";
            this.cbStep1PropInfo.UseVisualStyleBackColor = true;
            // 
            // cbConfirmPolicies
            // 
            this.cbConfirmPolicies.AutoSize = true;
            this.cbConfirmPolicies.Location = new System.Drawing.Point(3, 582);
            this.cbConfirmPolicies.Name = "cbConfirmPolicies";
            this.cbConfirmPolicies.Size = new System.Drawing.Size(217, 17);
            this.cbConfirmPolicies.TabIndex = 5;
            this.cbConfirmPolicies.Text = "Include brief policies in the online receipt";
            this.cbConfirmPolicies.UseVisualStyleBackColor = true;
            // 
            // txtConfirmMessage
            // 
            this.txtConfirmMessage.AcceptsReturn = true;
            this.txtConfirmMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleValidationProvider.SetValidateRules(this.txtConfirmMessage, true);
            this.txtConfirmMessage.Location = new System.Drawing.Point(3, 531);
            this.txtConfirmMessage.MaxLength = 500;
            this.txtConfirmMessage.MinimumSize = new System.Drawing.Size(4, 36);
            this.txtConfirmMessage.Multiline = true;
            this.txtConfirmMessage.Name = "txtConfirmMessage";
            this.txtConfirmMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtConfirmMessage.Size = new System.Drawing.Size(359, 45);
            this.txtConfirmMessage.TabIndex = 4;
            // 
            // txtNoAvailability
            // 
            this.txtNoAvailability.AcceptsReturn = true;
            this.txtNoAvailability.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleValidationProvider.SetValidateRules(this.txtNoAvailability, true);
            this.txtNoAvailability.Location = new System.Drawing.Point(3, 339);
            this.txtNoAvailability.MaxLength = 1000;
            this.txtNoAvailability.Multiline = true;
            this.txtNoAvailability.Name = "txtNoAvailability";
            this.txtNoAvailability.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNoAvailability.Size = new System.Drawing.Size(359, 45);
            this.txtNoAvailability.TabIndex = 1;
            // 
            // lblTerms
            // 
            this.lblTerms.AutoSize = true;
            this.lblTerms.Location = new System.Drawing.Point(0, 387);
            this.lblTerms.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTerms.Name = "lblTerms";
            this.lblTerms.Size = new System.Drawing.Size(111, 13);
            this.lblTerms.TabIndex = 3;
            this.lblTerms.Text = "Terms and conditions:";
            this.lblTerms.UseMnemonic = false;
            this.lblTerms.UseTransparentPainting = false;
            // 
            // lblThanks
            // 
            this.lblThanks.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblThanks.AutoSize = true;
            this.lblThanks.Location = new System.Drawing.Point(0, 515);
            this.lblThanks.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblThanks.Name = "lblThanks";
            this.lblThanks.Size = new System.Drawing.Size(271, 13);
            this.lblThanks.TabIndex = 12;
            this.lblThanks.Text = "Message to thank the guest for submitting a reservation:";
            this.lblThanks.UseMnemonic = false;
            this.lblThanks.UseTransparentPainting = false;
            // 
            // lblCancellation
            // 
            this.lblCancellation.AutoSize = true;
            this.lblCancellation.Location = new System.Drawing.Point(0, 451);
            this.lblCancellation.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCancellation.Name = "lblCancellation";
            this.lblCancellation.Size = new System.Drawing.Size(98, 13);
            this.lblCancellation.TabIndex = 4;
            this.lblCancellation.Text = "Cancellation policy:";
            this.lblCancellation.UseMnemonic = false;
            this.lblCancellation.UseTransparentPainting = false;
            // 
            // cbAskArrivalTime
            // 
            this.cbAskArrivalTime.AutoSize = true;
            this.cbAskArrivalTime.Location = new System.Drawing.Point(3, 605);
            this.cbAskArrivalTime.Name = "cbAskArrivalTime";
            this.cbAskArrivalTime.Size = new System.Drawing.Size(174, 17);
            this.cbAskArrivalTime.TabIndex = 23;
            this.cbAskArrivalTime.Text = "Ask guest to specify arrival time";
            this.cbAskArrivalTime.UseVisualStyleBackColor = true;
            // 
            // cbEmailItinerary
            // 
            this.cbEmailItinerary.AutoSize = true;
            this.cbEmailItinerary.Location = new System.Drawing.Point(3, 720);
            this.cbEmailItinerary.Name = "cbEmailItinerary";
            this.cbEmailItinerary.Size = new System.Drawing.Size(244, 17);
            this.cbEmailItinerary.TabIndex = 8;
            this.cbEmailItinerary.Text = "Allow guest to email itinerary to another person";
            this.cbEmailItinerary.UseVisualStyleBackColor = true;
            // 
            // cbShowMinStayOnAC
            // 
            this.cbShowMinStayOnAC.AutoSize = true;
            this.cbShowMinStayOnAC.Location = new System.Drawing.Point(3, 72);
            this.cbShowMinStayOnAC.Name = "cbShowMinStayOnAC";
            this.cbShowMinStayOnAC.Size = new System.Drawing.Size(267, 17);
            this.cbShowMinStayOnAC.TabIndex = 27;
            this.cbShowMinStayOnAC.Text = "Show min stay requirements on availability calendar";
            this.cbShowMinStayOnAC.UseVisualStyleBackColor = true;
            // 
            // cbBookPackagesOnly
            // 
            this.cbBookPackagesOnly.AutoSize = true;
            this.cbBookPackagesOnly.Location = new System.Drawing.Point(3, 118);
            this.cbBookPackagesOnly.Name = "cbBookPackagesOnly";
            this.cbBookPackagesOnly.Size = new System.Drawing.Size(270, 17);
            this.cbBookPackagesOnly.TabIndex = 29;
            this.cbBookPackagesOnly.Text = "Book packages only (do not display individual rates)";
            this.cbBookPackagesOnly.UseVisualStyleBackColor = true;
            // 
            // cbIgnoreMinStay
            // 
            this.cbIgnoreMinStay.AutoSize = true;
            this.cbIgnoreMinStay.Location = new System.Drawing.Point(3, 95);
            this.cbIgnoreMinStay.Name = "cbIgnoreMinStay";
            this.cbIgnoreMinStay.Size = new System.Drawing.Size(308, 17);
            this.cbIgnoreMinStay.TabIndex = 25;
            this.cbIgnoreMinStay.Text = "Ignore minimum stay requirements for single orphaned nights";
            this.cbIgnoreMinStay.UseVisualStyleBackColor = true;
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.xTableLayoutPanel1.ColumnCount = 2;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel1.Controls.Add(this.xTableLayoutPanel4, 0, 2);
            this.xTableLayoutPanel1.Controls.Add(this.xLabel1, 0, 0);
            this.xTableLayoutPanel1.Controls.Add(this.xLabel2, 0, 1);
            this.xTableLayoutPanel1.Controls.Add(this.cbxSortPackagesBy, 1, 1);
            this.xTableLayoutPanel1.Controls.Add(this.cbxSortRoomsBy, 1, 0);
            this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(3, 243);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.RowCount = 3;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(359, 77);
            this.xTableLayoutPanel1.TabIndex = 30;
            // 
            // xTableLayoutPanel4
            // 
            this.xTableLayoutPanel4.AutoSize = true;
            this.xTableLayoutPanel4.ColumnCount = 4;
            this.xTableLayoutPanel1.SetColumnSpan(this.xTableLayoutPanel4, 2);
            this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.xTableLayoutPanel4.Controls.Add(this.txtUnitName, 0, 0);
            this.xTableLayoutPanel4.Controls.Add(this.label1, 0, 0);
            this.xTableLayoutPanel4.Controls.Add(this.txtUnitPluralName, 3, 0);
            this.xTableLayoutPanel4.Controls.Add(this.label2, 2, 0);
            this.xTableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xTableLayoutPanel4.Location = new System.Drawing.Point(0, 50);
            this.xTableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.xTableLayoutPanel4.Name = "xTableLayoutPanel4";
            this.xTableLayoutPanel4.RowCount = 1;
            this.xTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel4.Size = new System.Drawing.Size(359, 27);
            this.xTableLayoutPanel4.TabIndex = 11;
            // 
            // txtUnitName
            // 
            this.txtUnitName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ruleValidationProvider.SetValidateRules(this.txtUnitName, true);
            this.txtUnitName.Location = new System.Drawing.Point(67, 3);
            this.txtUnitName.Margin = new System.Windows.Forms.Padding(0);
            this.txtUnitName.Name = "txtUnitName";
            this.txtUnitName.Size = new System.Drawing.Size(94, 20);
            this.txtUnitName.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 7);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Display unit:";
            // 
            // txtUnitPluralName
            // 
            this.txtUnitPluralName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ruleValidationProvider.SetValidateRules(this.txtUnitPluralName, true);
            this.txtUnitPluralName.Location = new System.Drawing.Point(260, 3);
            this.txtUnitPluralName.Margin = new System.Windows.Forms.Padding(0);
            this.txtUnitPluralName.Name = "txtUnitPluralName";
            this.txtUnitPluralName.Size = new System.Drawing.Size(94, 20);
            this.txtUnitPluralName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(165, 7);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Display plural unit:";
            // 
            // xLabel1
            // 
            this.xLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(0, 6);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(74, 13);
            this.xLabel1.TabIndex = 0;
            this.xLabel1.Text = "Sort rooms by:";
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // xLabel2
            // 
            this.xLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel2.AutoSize = true;
            this.xLabel2.Location = new System.Drawing.Point(0, 31);
            this.xLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel2.Name = "xLabel2";
            this.xLabel2.Size = new System.Drawing.Size(93, 13);
            this.xLabel2.TabIndex = 1;
            this.xLabel2.Text = "Sort packages by:";
            this.xLabel2.UseMnemonic = false;
            this.xLabel2.UseTransparentPainting = false;
            // 
            // cbxSortPackagesBy
            // 
            this.cbxSortPackagesBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSortPackagesBy.FormattingEnabled = true;
            this.cbxSortPackagesBy.Location = new System.Drawing.Point(146, 28);
            this.cbxSortPackagesBy.Name = "cbxSortPackagesBy";
            this.cbxSortPackagesBy.Size = new System.Drawing.Size(210, 21);
            this.cbxSortPackagesBy.TabIndex = 4;
            this.ruleValidationProvider.SetValidateRules(this.cbxSortPackagesBy, true);
            // 
            // cbxSortRoomsBy
            // 
            this.cbxSortRoomsBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSortRoomsBy.FormattingEnabled = true;
            this.cbxSortRoomsBy.Location = new System.Drawing.Point(146, 3);
            this.cbxSortRoomsBy.Name = "cbxSortRoomsBy";
            this.cbxSortRoomsBy.Size = new System.Drawing.Size(210, 21);
            this.cbxSortRoomsBy.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.cbxSortRoomsBy, true);
            // 
            // xTableLayoutPanel5
            // 
            this.xTableLayoutPanel5.ColumnCount = 2;
            this.xTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel5.Controls.Add(this.cbShowNotesField, 0, 0);
            this.xTableLayoutPanel5.Controls.Add(this.txtNotesField, 1, 0);
            this.xTableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xTableLayoutPanel5.Location = new System.Drawing.Point(0, 740);
            this.xTableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.xTableLayoutPanel5.Name = "xTableLayoutPanel5";
            this.xTableLayoutPanel5.RowCount = 1;
            this.xTableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.xTableLayoutPanel5.Size = new System.Drawing.Size(365, 39);
            this.xTableLayoutPanel5.TabIndex = 36;
            // 
            // cbShowNotesField
            // 
            this.cbShowNotesField.AutoSize = true;
            this.cbShowNotesField.Location = new System.Drawing.Point(3, 4);
            this.cbShowNotesField.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.cbShowNotesField.Name = "cbShowNotesField";
            this.cbShowNotesField.Size = new System.Drawing.Size(167, 17);
            this.cbShowNotesField.TabIndex = 37;
            this.cbShowNotesField.Text = "Show notes field and label as:";
            this.cbShowNotesField.UseVisualStyleBackColor = true;
            this.cbShowNotesField.CheckedChanged += new System.EventHandler(this.cbShowNotesField_CheckedChanged);
            // 
            // txtNotesField
            // 
            this.txtNotesField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotesField.Enabled = false;
            this.ruleValidationProvider.SetValidateRules(this.txtNotesField, true);
            this.txtNotesField.Location = new System.Drawing.Point(173, 3);
            this.txtNotesField.Name = "txtNotesField";
            this.txtNotesField.Size = new System.Drawing.Size(189, 20);
            this.txtNotesField.TabIndex = 38;
            // 
            // grpStatistics
            // 
            this.grpStatistics.AutosizeWidth = true;
            this.grpStatistics.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpStatistics.Controls.Add(this.tblStatistics);
            this.grpStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpStatistics.Location = new System.Drawing.Point(384, 3);
            this.grpStatistics.MinimumSize = new System.Drawing.Size(372, 100);
            this.grpStatistics.Name = "grpStatistics";
            this.grpStatistics.Size = new System.Drawing.Size(375, 182);
            this.grpStatistics.TabIndex = 25;
            this.grpStatistics.TabStop = false;
            this.grpStatistics.Text = "Statistics tracking";
            // 
            // tblStatistics
            // 
            this.tblStatistics.AutoSize = true;
            this.tblStatistics.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblStatistics.ColumnCount = 2;
            this.tblStatistics.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48F));
            this.tblStatistics.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52F));
            this.tblStatistics.Controls.Add(this.lblAdwords, 0, 3);
            this.tblStatistics.Controls.Add(this.txtAdwordsID, 1, 3);
            this.tblStatistics.Controls.Add(this.lblStatistics, 0, 0);
            this.tblStatistics.Controls.Add(this.lblIntellACustomer, 0, 4);
            this.tblStatistics.Controls.Add(this.lblIntellACode, 0, 5);
            this.tblStatistics.Controls.Add(this.txtIntellACustomer, 1, 4);
            this.tblStatistics.Controls.Add(this.txtIntellACode, 1, 5);
            this.tblStatistics.Controls.Add(this.lblAnalytics, 0, 1);
            this.tblStatistics.Controls.Add(this.txtAnalyticsID, 1, 1);
            this.tblStatistics.Controls.Add(this.xTableLayoutPanel3, 0, 2);
            this.tblStatistics.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblStatistics.Location = new System.Drawing.Point(3, 16);
            this.tblStatistics.MinimumSize = new System.Drawing.Size(367, 80);
            this.tblStatistics.Name = "tblStatistics";
            this.tblStatistics.RowCount = 6;
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblStatistics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblStatistics.Size = new System.Drawing.Size(369, 160);
            this.tblStatistics.TabIndex = 1;
            // 
            // lblAdwords
            // 
            this.lblAdwords.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAdwords.AutoSize = true;
            this.lblAdwords.Location = new System.Drawing.Point(0, 93);
            this.lblAdwords.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAdwords.Name = "lblAdwords";
            this.lblAdwords.Size = new System.Drawing.Size(158, 13);
            this.lblAdwords.TabIndex = 3;
            this.lblAdwords.Text = "Google Adwords Conversion ID:";
            this.lblAdwords.UseMnemonic = false;
            this.lblAdwords.UseTransparentPainting = false;
            // 
            // txtAdwordsID
            // 
            this.ruleValidationProvider.SetValidateRules(this.txtAdwordsID, true);
            this.txtAdwordsID.Location = new System.Drawing.Point(180, 93);
            this.txtAdwordsID.MaxLength = 20;
            this.txtAdwordsID.Name = "txtAdwordsID";
            this.txtAdwordsID.Size = new System.Drawing.Size(171, 20);
            this.txtAdwordsID.TabIndex = 1;
            // 
            // lblStatistics
            // 
            this.lblStatistics.AutoSize = true;
            this.tblStatistics.SetColumnSpan(this.lblStatistics, 2);
            this.lblStatistics.Location = new System.Drawing.Point(0, 0);
            this.lblStatistics.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblStatistics.Name = "lblStatistics";
            this.lblStatistics.Size = new System.Drawing.Size(363, 26);
            this.lblStatistics.TabIndex = 1;
            this.lblStatistics.Text = "You must have a Google Analytics or Adwords account set up to use these options." +
                " If you do not have a particular account, leave blank.";
            this.lblStatistics.UseMnemonic = false;
            this.lblStatistics.UseTransparentPainting = false;
            // 
            // lblIntellACustomer
            // 
            this.lblIntellACustomer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblIntellACustomer.AutoSize = true;
            this.lblIntellACustomer.Location = new System.Drawing.Point(0, 116);
            this.lblIntellACustomer.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIntellACustomer.Name = "lblIntellACustomer";
            this.lblIntellACustomer.Size = new System.Drawing.Size(139, 13);
            this.lblIntellACustomer.TabIndex = 6;
            this.lblIntellACustomer.Text = "Intell-a-Keeper Customer ID:";
            this.lblIntellACustomer.UseMnemonic = false;
            this.lblIntellACustomer.UseTransparentPainting = false;
            // 
            // lblIntellACode
            // 
            this.lblIntellACode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblIntellACode.AutoSize = true;
            this.lblIntellACode.Location = new System.Drawing.Point(0, 141);
            this.lblIntellACode.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIntellACode.Name = "lblIntellACode";
            this.lblIntellACode.Size = new System.Drawing.Size(144, 13);
            this.lblIntellACode.TabIndex = 7;
            this.lblIntellACode.Text = "Intell-a-Keeper Access Code:";
            this.lblIntellACode.UseMnemonic = false;
            this.lblIntellACode.UseTransparentPainting = false;
            // 
            // txtIntellACustomer
            // 
            this.txtIntellACustomer.Location = new System.Drawing.Point(180, 113);
            this.ruleValidationProvider.SetValidateRules(this.txtIntellACustomer, true);
            this.txtIntellACustomer.MaxLength = 20;
            this.txtIntellACustomer.Name = "txtIntellACustomer";
            this.txtIntellACustomer.Size = new System.Drawing.Size(171, 20);
            this.txtIntellACustomer.TabIndex = 8;
            // 
            // txtIntellACode
            // 
            this.txtIntellACode.Location = new System.Drawing.Point(180, 138);
            this.ruleValidationProvider.SetValidateRules(this.txtIntellACode, true);
            this.txtIntellACode.MaxLength = 20;
            this.txtIntellACode.Name = "txtIntellACode";
            this.txtIntellACode.Size = new System.Drawing.Size(171, 20);
            this.txtIntellACode.TabIndex = 9;
            // 
            // lblAnalytics
            // 
            this.lblAnalytics.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAnalytics.AutoSize = true;
            this.lblAnalytics.Location = new System.Drawing.Point(0, 41);
            this.lblAnalytics.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAnalytics.Name = "lblAnalytics";
            this.lblAnalytics.Size = new System.Drawing.Size(103, 13);
            this.lblAnalytics.TabIndex = 2;
            this.lblAnalytics.Text = "Google Analytics ID:";
            this.lblAnalytics.UseMnemonic = false;
            this.lblAnalytics.UseTransparentPainting = false;
            // 
            // txtAnalyticsID
            // 
            this.txtAnalyticsID.Location = new System.Drawing.Point(180, 38);
            this.ruleValidationProvider.SetValidateRules(this.txtAnalyticsID, true);
            this.txtAnalyticsID.MaxLength = 20;
            this.txtAnalyticsID.Name = "txtAnalyticsID";
            this.txtAnalyticsID.Size = new System.Drawing.Size(171, 20);
            this.txtAnalyticsID.TabIndex = 0;
            // 
            // xTableLayoutPanel3
            // 
            this.xTableLayoutPanel3.ColumnCount = 3;
            this.tblStatistics.SetColumnSpan(this.xTableLayoutPanel3, 2);
            this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.xTableLayoutPanel3.Controls.Add(this.rbAsyncGA, 2, 0);
            this.xTableLayoutPanel3.Controls.Add(this.rbOldGA, 0, 0);
            this.xTableLayoutPanel3.Controls.Add(this.rbNewGA, 1, 0);
            this.xTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xTableLayoutPanel3.Location = new System.Drawing.Point(3, 63);
            this.xTableLayoutPanel3.Name = "xTableLayoutPanel3";
            this.xTableLayoutPanel3.RowCount = 1;
            this.xTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel3.Size = new System.Drawing.Size(363, 24);
            this.xTableLayoutPanel3.TabIndex = 10;
            // 
            // rbAsyncGA
            // 
            this.rbAsyncGA.AutoSize = true;
            this.rbAsyncGA.Location = new System.Drawing.Point(201, 3);
            this.rbAsyncGA.Name = "rbAsyncGA";
            this.rbAsyncGA.Size = new System.Drawing.Size(92, 17);
            this.rbAsyncGA.TabIndex = 19;
            this.rbAsyncGA.TabStop = true;
            this.rbAsyncGA.Text = "Asynchronous";
            this.rbAsyncGA.UseVisualStyleBackColor = true;
            // 
            // rbOldGA
            // 
            this.rbOldGA.AutoSize = true;
            this.rbOldGA.Location = new System.Drawing.Point(3, 3);
            this.rbOldGA.Name = "rbOldGA";
            this.rbOldGA.Size = new System.Drawing.Size(108, 17);
            this.rbOldGA.TabIndex = 18;
            this.rbOldGA.TabStop = true;
            this.rbOldGA.Text = "Legacy (urchin.js)";
            this.rbOldGA.UseVisualStyleBackColor = true;
            // 
            // rbNewGA
            // 
            this.rbNewGA.AutoSize = true;
            this.rbNewGA.Location = new System.Drawing.Point(117, 3);
            this.rbNewGA.Name = "rbNewGA";
            this.rbNewGA.Size = new System.Drawing.Size(78, 17);
            this.rbNewGA.TabIndex = 7;
            this.rbNewGA.TabStop = true;
            this.rbNewGA.Text = "New (ga.js)";
            this.rbNewGA.UseVisualStyleBackColor = true;
            // 
            // grpBEAppearance
            // 
            this.grpBEAppearance.AutosizeWidth = true;
            this.grpBEAppearance.Controls.Add(this.linkChooseColorSchema);
            this.grpBEAppearance.Controls.Add(this.btnUploadTemplate);
            this.grpBEAppearance.Controls.Add(this.lblCustomTemplateStatus);
            this.grpBEAppearance.Controls.Add(this.rbUseCustomTemplate);
            this.grpBEAppearance.Controls.Add(this.rbUseDefaultTemplate);
            this.grpBEAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBEAppearance.Location = new System.Drawing.Point(384, 191);
            this.grpBEAppearance.Name = "grpBEAppearance";
            this.grpBEAppearance.Size = new System.Drawing.Size(375, 85);
            this.grpBEAppearance.TabIndex = 26;
            this.grpBEAppearance.TabStop = false;
            this.grpBEAppearance.Text = "Booking Engine appearance";
            // 
            // linkChooseColorSchema
            // 
            this.linkChooseColorSchema.AutoSize = true;
            this.linkChooseColorSchema.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.linkChooseColorSchema.Location = new System.Drawing.Point(5, 64);
            this.linkChooseColorSchema.Name = "linkChooseColorSchema";
            this.linkChooseColorSchema.Size = new System.Drawing.Size(340, 17);
            this.linkChooseColorSchema.TabIndex = 3;
            this.linkChooseColorSchema.TabStop = true;
            this.linkChooseColorSchema.Text = "Click here to choose the color used for buttons and header images.";
            this.linkChooseColorSchema.UseCompatibleTextRendering = true;
            this.linkChooseColorSchema.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkChooseColorSchema_LinkClicked);
            // 
            // btnUploadTemplate
            // 
            this.btnUploadTemplate.AutoSize = true;
            this.btnUploadTemplate.Enabled = false;
            this.btnUploadTemplate.Location = new System.Drawing.Point(247, 38);
            this.btnUploadTemplate.Name = "btnUploadTemplate";
            this.btnUploadTemplate.Size = new System.Drawing.Size(98, 23);
            this.btnUploadTemplate.TabIndex = 2;
            this.btnUploadTemplate.Text = "Upload Template";
            this.btnUploadTemplate.UseVisualStyleBackColor = true;
            this.btnUploadTemplate.Click += new System.EventHandler(this.btnUploadTemplate_Click);
            // 
            // lblCustomTemplateStatus
            // 
            this.lblCustomTemplateStatus.AutoSize = true;
            this.lblCustomTemplateStatus.Enabled = false;
            this.lblCustomTemplateStatus.Location = new System.Drawing.Point(7, 43);
            this.lblCustomTemplateStatus.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblCustomTemplateStatus.Name = "lblCustomTemplateStatus";
            this.lblCustomTemplateStatus.Size = new System.Drawing.Size(224, 13);
            this.lblCustomTemplateStatus.TabIndex = 2;
            this.lblCustomTemplateStatus.Text = "You have not uploaded a custom template yet";
            this.lblCustomTemplateStatus.UseMnemonic = false;
            this.lblCustomTemplateStatus.UseTransparentPainting = false;
            // 
            // rbUseCustomTemplate
            // 
            this.rbUseCustomTemplate.AutoSize = true;
            this.rbUseCustomTemplate.Location = new System.Drawing.Point(136, 22);
            this.rbUseCustomTemplate.Name = "rbUseCustomTemplate";
            this.rbUseCustomTemplate.Size = new System.Drawing.Size(124, 17);
            this.rbUseCustomTemplate.TabIndex = 1;
            this.rbUseCustomTemplate.Text = "Use custom template";
            this.rbUseCustomTemplate.UseVisualStyleBackColor = true;
            this.rbUseCustomTemplate.CheckedChanged += new System.EventHandler(this.rbUseCustomTemplate_CheckedChanged);
            // 
            // rbUseDefaultTemplate
            // 
            this.rbUseDefaultTemplate.AutoSize = true;
            this.rbUseDefaultTemplate.Checked = true;
            this.rbUseDefaultTemplate.Location = new System.Drawing.Point(8, 21);
            this.rbUseDefaultTemplate.Name = "rbUseDefaultTemplate";
            this.rbUseDefaultTemplate.Size = new System.Drawing.Size(122, 17);
            this.rbUseDefaultTemplate.TabIndex = 0;
            this.rbUseDefaultTemplate.TabStop = true;
            this.rbUseDefaultTemplate.Text = "Use default template";
            this.rbUseDefaultTemplate.UseVisualStyleBackColor = true;
            // 
            // grpWebsiteLink
            // 
            this.grpWebsiteLink.AutosizeWidth = true;
            this.grpWebsiteLink.Controls.Add(this.EmailGC);
            this.grpWebsiteLink.Controls.Add(this.EmailAvailCalendarUrl);
            this.grpWebsiteLink.Controls.Add(this.EmailEmbeddedSearchUrl);
            this.grpWebsiteLink.Controls.Add(this.EmailUrl);
            this.grpWebsiteLink.Controls.Add(this.GCButton);
            this.grpWebsiteLink.Controls.Add(this.GCTextBox);
            this.grpWebsiteLink.Controls.Add(this.xLinkLabel1);
            this.grpWebsiteLink.Controls.Add(this.lblIntegration3);
            this.grpWebsiteLink.Controls.Add(this.btnCopyAvailCalendarUrl);
            this.grpWebsiteLink.Controls.Add(this.btnCopyEmbeddedSearchUrl);
            this.grpWebsiteLink.Controls.Add(this.txtAvailabilityCalendar);
            this.grpWebsiteLink.Controls.Add(this.txtEmbeddedSearch);
            this.grpWebsiteLink.Controls.Add(this.txtStandardSearch);
            this.grpWebsiteLink.Controls.Add(this.linkAvailabilityCalendar);
            this.grpWebsiteLink.Controls.Add(this.linkSearchEmbedded);
            this.grpWebsiteLink.Controls.Add(this.link);
            this.grpWebsiteLink.Controls.Add(this.linkIntegration);
            this.grpWebsiteLink.Controls.Add(this.lblIntegration1);
            this.grpWebsiteLink.Controls.Add(this.btnCopyUrl);
            this.grpWebsiteLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpWebsiteLink.Location = new System.Drawing.Point(384, 282);
            this.grpWebsiteLink.Name = "grpWebsiteLink";
            this.grpWebsiteLink.Size = new System.Drawing.Size(375, 519);
            this.grpWebsiteLink.TabIndex = 27;
            this.grpWebsiteLink.TabStop = false;
            this.grpWebsiteLink.Text = "Booking Engine integration with your website";
            // 
            // EmailGC
            // 
            this.EmailGC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailGC.Location = new System.Drawing.Point(200, 296);
            this.EmailGC.Name = "EmailGC";
            this.EmailGC.Size = new System.Drawing.Size(52, 22);
            this.EmailGC.TabIndex = 17;
            this.EmailGC.Text = "Email";
            this.toolTip.SetToolTip(this.EmailGC, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.EmailGC.UseVisualStyleBackColor = true;
            this.EmailGC.Click += new System.EventHandler(this.EmailGC_Click);
            // 
            // EmailAvailCalendarUrl
            // 
            this.EmailAvailCalendarUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailAvailCalendarUrl.Location = new System.Drawing.Point(200, 227);
            this.EmailAvailCalendarUrl.Name = "EmailAvailCalendarUrl";
            this.EmailAvailCalendarUrl.Size = new System.Drawing.Size(52, 22);
            this.EmailAvailCalendarUrl.TabIndex = 16;
            this.EmailAvailCalendarUrl.Text = "Email";
            this.toolTip.SetToolTip(this.EmailAvailCalendarUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.EmailAvailCalendarUrl.UseVisualStyleBackColor = true;
            this.EmailAvailCalendarUrl.Click += new System.EventHandler(this.EmailAvailCalendarUrlUrl_Click);
            // 
            // EmailEmbeddedSearchUrl
            // 
            this.EmailEmbeddedSearchUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailEmbeddedSearchUrl.Location = new System.Drawing.Point(200, 133);
            this.EmailEmbeddedSearchUrl.Name = "EmailEmbeddedSearchUrl";
            this.EmailEmbeddedSearchUrl.Size = new System.Drawing.Size(52, 22);
            this.EmailEmbeddedSearchUrl.TabIndex = 15;
            this.EmailEmbeddedSearchUrl.Text = "Email";
            this.toolTip.SetToolTip(this.EmailEmbeddedSearchUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.EmailEmbeddedSearchUrl.UseVisualStyleBackColor = true;
            this.EmailEmbeddedSearchUrl.Click += new System.EventHandler(this.EmailEmbeddedSearchUrl_Click);
            // 
            // EmailUrl
            // 
            this.EmailUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailUrl.Location = new System.Drawing.Point(200, 67);
            this.EmailUrl.Name = "EmailUrl";
            this.EmailUrl.Size = new System.Drawing.Size(52, 22);
            this.EmailUrl.TabIndex = 14;
            this.EmailUrl.Text = "Email";
            this.toolTip.SetToolTip(this.EmailUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.EmailUrl.UseVisualStyleBackColor = true;
            this.EmailUrl.Click += new System.EventHandler(this.EmailUrl_Click);
            // 
            // GCButton
            // 
            this.GCButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GCButton.Location = new System.Drawing.Point(258, 296);
            this.GCButton.Name = "GCButton";
            this.GCButton.Size = new System.Drawing.Size(98, 22);
            this.GCButton.TabIndex = 12;
            this.GCButton.Text = "Copy to Clipboard";
            this.toolTip.SetToolTip(this.GCButton, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.GCButton.UseVisualStyleBackColor = true;
            this.GCButton.Click += new System.EventHandler(this.GCButton_Click);
            // 
            // GCTextBox
            // 
            this.GCTextBox.AcceptsReturn = true;
            this.GCTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruleValidationProvider.SetValidateRules(this.GCTextBox, true);
            this.GCTextBox.Location = new System.Drawing.Point(21, 321);
            this.GCTextBox.MaxLength = 3900;
            this.GCTextBox.Multiline = true;
            this.GCTextBox.Name = "GCTextBox";
            this.GCTextBox.ReadOnly = true;
            this.GCTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.GCTextBox.Size = new System.Drawing.Size(335, 32);
            this.GCTextBox.TabIndex = 13;
            // 
            // xLinkLabel1
            // 
            this.xLinkLabel1.AutoSize = true;
            this.xLinkLabel1.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.xLinkLabel1.Location = new System.Drawing.Point(18, 301);
            this.xLinkLabel1.Name = "xLinkLabel1";
            this.xLinkLabel1.Size = new System.Drawing.Size(90, 13);
            this.xLinkLabel1.TabIndex = 11;
            this.xLinkLabel1.Text = "4. Gift Certificates";
            // 
            // lblIntegration3
            // 
            this.lblIntegration3.AutoSize = true;
            this.lblIntegration3.Location = new System.Drawing.Point(12, 49);
            this.lblIntegration3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIntegration3.Name = "lblIntegration3";
            this.lblIntegration3.Size = new System.Drawing.Size(140, 13);
            this.lblIntegration3.TabIndex = 10;
            this.lblIntegration3.Text = "different  integration options.";
            this.lblIntegration3.UseMnemonic = false;
            this.lblIntegration3.UseTransparentPainting = false;
            // 
            // btnCopyAvailCalendarUrl
            // 
            this.btnCopyAvailCalendarUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyAvailCalendarUrl.Location = new System.Drawing.Point(258, 227);
            this.btnCopyAvailCalendarUrl.Name = "btnCopyAvailCalendarUrl";
            this.btnCopyAvailCalendarUrl.Size = new System.Drawing.Size(98, 22);
            this.btnCopyAvailCalendarUrl.TabIndex = 8;
            this.btnCopyAvailCalendarUrl.Text = "Copy to Clipboard";
            this.toolTip.SetToolTip(this.btnCopyAvailCalendarUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.btnCopyAvailCalendarUrl.UseVisualStyleBackColor = true;
            this.btnCopyAvailCalendarUrl.Click += new System.EventHandler(this.btnCopyAvailCalendarUrl_Click);
            // 
            // btnCopyEmbeddedSearchUrl
            // 
            this.btnCopyEmbeddedSearchUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyEmbeddedSearchUrl.Location = new System.Drawing.Point(258, 133);
            this.btnCopyEmbeddedSearchUrl.Name = "btnCopyEmbeddedSearchUrl";
            this.btnCopyEmbeddedSearchUrl.Size = new System.Drawing.Size(98, 22);
            this.btnCopyEmbeddedSearchUrl.TabIndex = 5;
            this.btnCopyEmbeddedSearchUrl.Text = "Copy to Clipboard";
            this.toolTip.SetToolTip(this.btnCopyEmbeddedSearchUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.btnCopyEmbeddedSearchUrl.UseVisualStyleBackColor = true;
            this.btnCopyEmbeddedSearchUrl.Click += new System.EventHandler(this.btnCopyEmbeddedSearchUrl_Click);
            // 
            // txtAvailabilityCalendar
            // 
            this.txtAvailabilityCalendar.AcceptsReturn = true;
            this.txtAvailabilityCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruleValidationProvider.SetValidateRules(this.txtAvailabilityCalendar, true);
            this.txtAvailabilityCalendar.Location = new System.Drawing.Point(21, 252);
            this.txtAvailabilityCalendar.MaxLength = 3900;
            this.txtAvailabilityCalendar.Multiline = true;
            this.txtAvailabilityCalendar.Name = "txtAvailabilityCalendar";
            this.txtAvailabilityCalendar.ReadOnly = true;
            this.txtAvailabilityCalendar.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAvailabilityCalendar.Size = new System.Drawing.Size(335, 32);
            this.txtAvailabilityCalendar.TabIndex = 9;
            // 
            // txtEmbeddedSearch
            // 
            this.txtEmbeddedSearch.AcceptsReturn = true;
            this.txtEmbeddedSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruleValidationProvider.SetValidateRules(this.txtEmbeddedSearch, true);
            this.txtEmbeddedSearch.Location = new System.Drawing.Point(20, 158);
            this.txtEmbeddedSearch.MaxLength = 3900;
            this.txtEmbeddedSearch.Multiline = true;
            this.txtEmbeddedSearch.Name = "txtEmbeddedSearch";
            this.txtEmbeddedSearch.ReadOnly = true;
            this.txtEmbeddedSearch.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtEmbeddedSearch.Size = new System.Drawing.Size(336, 60);
            this.txtEmbeddedSearch.TabIndex = 6;
            // 
            // txtStandardSearch
            // 
            this.txtStandardSearch.AcceptsReturn = true;
            this.txtStandardSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ruleValidationProvider.SetValidateRules(this.txtStandardSearch, true);
            this.txtStandardSearch.Location = new System.Drawing.Point(21, 92);
            this.txtStandardSearch.MaxLength = 3900;
            this.txtStandardSearch.Multiline = true;
            this.txtStandardSearch.Name = "txtStandardSearch";
            this.txtStandardSearch.ReadOnly = true;
            this.txtStandardSearch.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStandardSearch.Size = new System.Drawing.Size(335, 32);
            this.txtStandardSearch.TabIndex = 3;
            // 
            // linkAvailabilityCalendar
            // 
            this.linkAvailabilityCalendar.AutoSize = true;
            this.linkAvailabilityCalendar.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkAvailabilityCalendar.Location = new System.Drawing.Point(12, 232);
            this.linkAvailabilityCalendar.Name = "linkAvailabilityCalendar";
            this.linkAvailabilityCalendar.Size = new System.Drawing.Size(115, 13);
            this.linkAvailabilityCalendar.TabIndex = 7;
            this.linkAvailabilityCalendar.Text = " 3. Availability calendar";
            // 
            // linkSearchEmbedded
            // 
            this.linkSearchEmbedded.AutoSize = true;
            this.linkSearchEmbedded.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkSearchEmbedded.Location = new System.Drawing.Point(12, 138);
            this.linkSearchEmbedded.Name = "linkSearchEmbedded";
            this.linkSearchEmbedded.Size = new System.Drawing.Size(159, 13);
            this.linkSearchEmbedded.TabIndex = 4;
            this.linkSearchEmbedded.Text = " 2. Embedded availability search";
            // 
            // link
            // 
            this.link.AutoSize = true;
            this.link.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.link.Location = new System.Drawing.Point(17, 72);
            this.link.Name = "link";
            this.link.Size = new System.Drawing.Size(148, 13);
            this.link.TabIndex = 1;
            this.link.Text = "1. Standard availability search";
            // 
            // linkIntegration
            // 
            this.linkIntegration.AutoSize = true;
            this.linkIntegration.LinkArea = new System.Windows.Forms.LinkArea(20, 10);
            this.linkIntegration.Location = new System.Drawing.Point(10, 32);
            this.linkIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.linkIntegration.Name = "linkIntegration";
            this.linkIntegration.Size = new System.Drawing.Size(356, 17);
            this.linkIntegration.TabIndex = 0;
            this.linkIntegration.TabStop = true;
            this.linkIntegration.Text = " with your website. Click here for samples and to learn more about the ";
            this.linkIntegration.UseCompatibleTextRendering = true;
            this.linkIntegration.Click += new System.EventHandler(this.linkIntegration_Click);
            // 
            // lblIntegration1
            // 
            this.lblIntegration1.AutoSize = true;
            this.lblIntegration1.Location = new System.Drawing.Point(11, 16);
            this.lblIntegration1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblIntegration1.Name = "lblIntegration1";
            this.lblIntegration1.Size = new System.Drawing.Size(328, 13);
            this.lblIntegration1.TabIndex = 3;
            this.lblIntegration1.Text = "MelleRix GT provides three ways to integrate the booking engine";
            this.lblIntegration1.UseMnemonic = false;
            this.lblIntegration1.UseTransparentPainting = false;
            // 
            // btnCopyUrl
            // 
            this.btnCopyUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyUrl.Location = new System.Drawing.Point(258, 67);
            this.btnCopyUrl.Name = "btnCopyUrl";
            this.btnCopyUrl.Size = new System.Drawing.Size(98, 22);
            this.btnCopyUrl.TabIndex = 2;
            this.btnCopyUrl.Text = "Copy to Clipboard";
            this.toolTip.SetToolTip(this.btnCopyUrl, "Clicking this button will copy the URL for your Booking Engine to the clipboard \r" +
                    "\nso that you may use it elsewhere.");
            this.btnCopyUrl.UseVisualStyleBackColor = true;
            this.btnCopyUrl.Click += new System.EventHandler(this.btnCopyUrl_Click);
            // 
            // tlpDisplayRoomsBy
            // 
            this.tlpDisplayRoomsBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDisplayRoomsBy.ColumnCount = 4;
            this.tlpDisplayRoomsBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDisplayRoomsBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDisplayRoomsBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDisplayRoomsBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpDisplayRoomsBy.Controls.Add(this.rbDisplayByType, 1, 0);
            this.tlpDisplayRoomsBy.Controls.Add(this.xLabel4, 0, 0);
            this.tlpDisplayRoomsBy.Controls.Add(this.rbDisplayByRoom, 1, 0);
            this.tlpDisplayRoomsBy.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpDisplayRoomsBy.Location = new System.Drawing.Point(3, 215);
            this.tlpDisplayRoomsBy.Name = "tlpDisplayRoomsBy";
            this.tlpDisplayRoomsBy.RowCount = 1;
            this.tlpDisplayRoomsBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpDisplayRoomsBy.Size = new System.Drawing.Size(359, 22);
            this.tlpDisplayRoomsBy.TabIndex = 40;
            this.tlpDisplayRoomsBy.Visible = false;
            // 
            // rbDisplayByType
            // 
            this.rbDisplayByType.AutoSize = true;
            this.rbDisplayByType.Location = new System.Drawing.Point(280, 3);
            this.rbDisplayByType.Name = "rbDisplayByType";
            this.rbDisplayByType.Size = new System.Drawing.Size(76, 17);
            this.rbDisplayByType.TabIndex = 34;
            this.rbDisplayByType.Text = "Room type";
            this.rbDisplayByType.UseVisualStyleBackColor = true;
            // 
            // xLabel4
            // 
            this.xLabel4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel4.AutoSize = true;
            this.xLabel4.Location = new System.Drawing.Point(0, 5);
            this.xLabel4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel4.Name = "xLabel4";
            this.xLabel4.Size = new System.Drawing.Size(89, 13);
            this.xLabel4.TabIndex = 31;
            this.xLabel4.Text = "Display rooms by:";
            this.xLabel4.UseMnemonic = false;
            this.xLabel4.UseTransparentPainting = false;
            // 
            // rbDisplayByRoom
            // 
            this.rbDisplayByRoom.AutoSize = true;
            this.rbDisplayByRoom.Checked = true;
            this.rbDisplayByRoom.Location = new System.Drawing.Point(178, 3);
            this.rbDisplayByRoom.Name = "rbDisplayByRoom";
            this.rbDisplayByRoom.Size = new System.Drawing.Size(96, 17);
            this.rbDisplayByRoom.TabIndex = 32;
            this.rbDisplayByRoom.TabStop = true;
            this.rbDisplayByRoom.Text = "Individual room";
            this.rbDisplayByRoom.UseVisualStyleBackColor = true;
            // 
            // SettingsDistributionBE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 742);
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(788, 599);
            this.Name = "SettingsDistributionBE";
            this.Padding = new System.Windows.Forms.Padding(2, 3, 2, 8);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.TopBottomLeftRight);
            this.Text = "Booking Engine Settings";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblCommissions.ResumeLayout(false);
            this.tblCommissions.PerformLayout();
            this.tblLink.ResumeLayout(false);
            this.tblLink.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            this.grpCheckout.ResumeLayout(false);
            this.tblBookingProcess.ResumeLayout(false);
            this.tblBookingProcess.PerformLayout();
            this.xTableLayoutPanel2.ResumeLayout(false);
            this.xTableLayoutPanel2.PerformLayout();
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.xTableLayoutPanel4.ResumeLayout(false);
            this.xTableLayoutPanel4.PerformLayout();
            this.xTableLayoutPanel5.ResumeLayout(false);
            this.xTableLayoutPanel5.PerformLayout();
            this.grpStatistics.ResumeLayout(false);
            this.grpStatistics.PerformLayout();
            this.tblStatistics.ResumeLayout(false);
            this.tblStatistics.PerformLayout();
            this.xTableLayoutPanel3.ResumeLayout(false);
            this.xTableLayoutPanel3.PerformLayout();
            this.grpBEAppearance.ResumeLayout(false);
            this.grpBEAppearance.PerformLayout();
            this.grpWebsiteLink.ResumeLayout(false);
            this.grpWebsiteLink.PerformLayout();
            this.tlpDisplayRoomsBy.ResumeLayout(false);
            this.tlpDisplayRoomsBy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SettingsDistributionBE()
        {
            // InitializeComponent must run first, because it creates the controls and registers
            // the form with controlPositionProvider for layout persistence.
            InitializeComponent();
            // Saved window positions are read from the user settings under this key.
            LoadFormPositions("SettingsDistribBEPositions", Session.UserSettings);
        }

        /// <summary>
        /// Adds controls bindings and shows the specific fields
        /// </summary>
        /// <param name="settings"></param>
        private void AddBindings(MetaAttributeCollection settings)
        {
            _settings = settings;

            #region Custom Code
            // Both values are read from _settings, so the assignment above must come first. The
            // comment "used by auto-handlers" refers to _beStatus only; _beTemplateType decides
            // which template radio button starts checked.
            _beStatus = GetBeStatus();          // used by auto-handlers
            _beTemplateType = GetBeTemplateType();
            // Checking rbUseCustomTemplate raises its CheckedChanged handler. That handler
            // rebuilds the URL boxes and enables the upload controls. The default radio button is
            // already checked by the designer, so choosing it here raises no change.
            if (this._beTemplateType == BookingEngineTemplateType.Custom)
                this.rbUseCustomTemplate.Checked = true;
            else
                this.rbUseDefaultTemplate.Checked = true;

            // Indexing throws if the collection has no DistributionSettings category. The
            // DefaultBind calls below also index attrs directly, so every Be* key and both Google
            // ID keys must exist. GoogleCodeType and the two IntellAKeeper keys may be absent.
            Dictionary<string, MetaAttribute> attrs = settings.ByCategoryByName[MetaCategory.DistributionSettings];
            MetaAttribute attr;
            if (attrs.TryGetValue("GoogleCodeType", out attr))
            {
                // A stored value other than "urchin.js" or "ga.js" loads as Asynchronous. A
                // missing attribute loads as Legacy instead. On save, Asynchronous is written back
                // as "async ga.js".
                if (attr.StringValue == "urchin.js")
                    this.rbOldGA.Checked = true;
                else if (attr.StringValue == "ga.js")
                    this.rbNewGA.Checked = true;
                else
                    this.rbAsyncGA.Checked = true;
            }
            else
            {
                    this.rbOldGA.Checked = true;
            }
            // An absent key leaves its box empty. ParseCustomBoundControls adds the attribute to
            // _settings when saving.
            if (attrs.TryGetValue("IntellAKeeperCustomerID", out attr))
                this.txtIntellACustomer.Text = attr.StringValue;
            if (attrs.TryGetValue("IntellAKeeperCode", out attr))
                this.txtIntellACode.Text = attr.StringValue;

            // The last argument is the default Ensure uses when the setting is not stored. For
            // example, a property with no ShowPhotosOnAC value starts with this box checked.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "ShowPhotosOnAC", true);
            this.cbShowPhotosOnAC.Checked = attr.BoolValue;

            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "ShowMinStayOnAC", true);
            this.cbShowMinStayOnAC.Checked = attr.BoolValue;

            // Defaults differ by flag: the orphan-night and packages-only flags start false, while
            // both availability-calendar display flags start true.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "IgnoreMinStayForOrphanedRooms", false);
            this.cbIgnoreMinStay.Checked = attr.BoolValue;

            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "BookPackagesOnly", false);
            this.cbBookPackagesOnly.Checked = attr.BoolValue;

            // This setting has no fixed default. The first time the dialog opens, it is derived
            // from the room count and stored at once, even if the user later cancels. For example,
            // 8 rooms gives true and 12 rooms gives false.
            attr = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "UseLargeThumbnails");
            if (attr==null)
            {
                RoomCollection rooms = RoomCollection.Get(Session.State.Token);
                // The comparison is strictly less than 10, so exactly 10 rooms gives false and 9
                // rooms gives true.
                bool useLargeThumb = rooms.Count < 10;
                MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.DistributionSettings, "UseLargeThumbnails", useLargeThumb);
                this.cbUseLargeThumbnails.Checked = useLargeThumb;
            }
            else
                this.cbUseLargeThumbnails.Checked = attr.BoolValue;

            // The savings display defaults to on when nothing is stored.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "ShowYouSave", true);
            this.cbShowYouSave.Checked = attr.BoolValue;

            // The "display rooms by" row shows only for system-managed rooms with user-managed
            // rates. The same condition guards the save in ParseCustomBoundControls, so keep the
            // two in step.
            if (Session.State.Server.RoomManagementType == ManagementType.ByRoom &&
                Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                this.tlpDisplayRoomsBy.Visible = true;
                attr = MetaAttribute.Ensure(
                    Session.State.Token,
                    MetaCategory.DistributionSettings,
                    "ForceAvailabilityByRoomType", false);
                // The designer already checks rbDisplayByRoom. A stored false sets
                // rbDisplayByType.Checked to false, which changes nothing, so the individual-room
                // option stays selected.
                rbDisplayByType.Checked = attr.BoolValue;
            }

            // "Email" and "Ship" must match the strings written in ParseCustomBoundControls. Any
            // other stored value selects Both.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "DeliverCertificatesUsing", DeliveryMethod.Any);
            switch (attr.StringValue)
            {
                case "Email":
                    this.cbEmail.Checked = true;
                    break;
                case "Ship":
                    this.cbMail.Checked = true;
                    break;
                default:
                    this.cbBoth.Checked = true;
                    break;
            }

            // Without a system room-management type, the list has no "RoomAbbreviation" key. A
            // stored value of that key has no matching item there.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "SortRoomsBy", "RoomName");
            // Set DisplayMember and ValueMember before SelectedValue, because SelectedValue is
            // matched against the Key of each pair.
            cbxSortRoomsBy.DataSource = GetRoomsSortTypes();
            cbxSortRoomsBy.DisplayMember = "Value";
            cbxSortRoomsBy.ValueMember = "Key";
            cbxSortRoomsBy.SelectedValue = attr.StringValue;


            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "SortPackagesBy", "PackageName");
            // The package sort keys are the same for every management type, so any of the three
            // stored keys finds its item.
            cbxSortPackagesBy.DataSource = GetPackagesSortTypes();
            cbxSortPackagesBy.DisplayMember = "Value";
            cbxSortPackagesBy.ValueMember = "Key";
            cbxSortPackagesBy.SelectedValue = attr.StringValue;

            // The text is shown as stored. On save it is lowercased, so typing "Suite" here brings
            // back "suite" the next time the dialog opens.
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "DisplayUnitName", "room");
            txtUnitName.Text = attr.StringValue;

            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "DisplayUnitPluralName", "rooms");
            txtUnitPluralName.Text = attr.StringValue;

            // The label text is set whatever template is chosen. Its Enabled state is set only by
            // rbUseCustomTemplate_CheckedChanged, and the designer starts it disabled.
            lblCustomTemplateStatus.Text = GetLastBeTemplateDateMessage();
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "ShowNotesField", false);
            // CheckedChanged fires only if this changes the designer's unchecked state. In that
            // case the handler enables txtNotesField. When the value stays false, the designer's
            // disabled text box already matches.
            cbShowNotesField.Checked = attr.BoolValue;
            attr = MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "NotesFeildName", "Notes");
            txtNotesField.Text = attr.StringValue;
            #endregion

            // Auto-populated by parent table:
            DefaultBind(cbStep1PropInfo, attrs["BeDisplayPropertyInfoOnStep1"], "BoolValue");
            DefaultBind(cbLinkToCalendar, attrs["BeLinkToCalendar"], "BoolValue");
            DefaultBind(txtNoAvailability, attrs["BeNoAvailabilityMessage"], "StringValue");
            DefaultBind(txtTerms, attrs["BeTermsAndConditions"], "StringValue");
            DefaultBind(txtCancellationPolicy, attrs["BeCancellationPolicy"], "StringValue");
            DefaultBind(txtConfirmMessage, attrs["BeThanksForReservation"], "StringValue");
            DefaultBind(cbConfirmPolicies, attrs["BePoliciesOnReceipt"], "BoolValue");
            DefaultBind(cbAskArrivalTime, attrs["BeArrivalTimeOnReceipt"], "BoolValue");
            DefaultBind(cbAskAdditionGuests, attrs["BeAdditionalGuestsOnReceipt"], "BoolValue");
            DefaultBind(cbAskReason, attrs["BeReasonOnReceipt"], "BoolValue");
            DefaultBind(cbAskSource, attrs["BeSourceOnReceipt"], "BoolValue");
            DefaultBind(cbEmailItinerary, attrs["BeSendItineraryOnReceipt"], "BoolValue");
            DefaultBind(cbInnkeeperQuestion, attrs["BeIKQuestionOnReceipt"], "BoolValue");

            DefaultBind(txtAdwordsID, attrs["GoogleAdwordsID"], "StringValue");
            DefaultBind(txtAnalyticsID, attrs["GoogleAnalyticsID"], "StringValue");

            // This runs last because the URLs depend on which template radio button is checked.
            AssignBEUrls();
        }

        /// <summary>
        /// Refills the four read-only integration boxes from the same builders the copy and email
        /// buttons call, so the box text and the clipboard text agree. It runs at the end of
        /// AddBindings and whenever the custom-template radio button changes.
        /// </summary>
        private void AssignBEUrls()
        {
            this.txtStandardSearch.Text = this.GetBookingEngineUrl();
            this.txtEmbeddedSearch.Text = this.GetEmbeddedSearchMarkup();
            this.txtAvailabilityCalendar.Text = this.GetAvailabilityCalendarUrl();
            this.GCTextBox.Text = this.GetGiftCertificateUrl();
        }

        /// <summary>
        /// Fetches the stored template anew on each call, so after an upload the label reflects the
        /// latest upload date.
        /// </summary>
        private string GetLastBeTemplateDateMessage()
        {
            return this.GetLastBeTemplateDateMessage(CustomBeTemplate.Get(Session.State.Token));
        }

        private string GetLastBeTemplateDateMessage(CustomBeTemplate template)
        {
            string message = "You have not uploaded a custom template yet.";
            // A stored template counts only if its AsOf is not in the future and it has a Package.
            // Otherwise the "not uploaded" text is shown.
            if (template != null && template.AsOf <= DateTime.Now && template.Package != null)
                message = string.Format("You uploaded a custom template on {0}.", template.AsOf.ToShortDateString());
            // For example, a template whose AsOf is yesterday and that has a Package gives "You
            // uploaded a custom template on", followed by yesterday's short date.
            return message;
        }

        /// <summary>
        /// Reads _settings, so it gives a meaningful answer only after AddBindings has stored the
        /// collection.
        /// </summary>
        private BookingEngineStatus GetBeStatus()
        {
            return GetBeStatus(this._settings);
        }

        private BookingEngineStatus GetBeStatus(MetaAttributeCollection settings)
        {
            // If BeStatus is missing or does not parse, Disabled is returned.
            BookingEngineStatus status = BookingEngineStatus.Disabled;
            try
            {
                // Any failure is caught and leaves Disabled: an absent category or key, a null
                // value, or text matching no enum name.
                status = Norvedex.Common.Str.ToEnum<BookingEngineStatus>(settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeStatus"].StringValue);
            }
            catch (Exception)
            {
                // ignore any exceptions, and return -disabled-
            }
            return status;
        }

        /// <summary>
        /// Mirrors the GetBeStatus pair: the parameterless form reads _settings.
        /// </summary>
        private BookingEngineTemplateType GetBeTemplateType()
        {
            return GetBeTemplateType(this._settings);
        }

        private BookingEngineTemplateType GetBeTemplateType(MetaAttributeCollection settings)
        {
            // If BeTemplateType is missing or does not parse, Builtin_Blue is returned.
            BookingEngineTemplateType type = BookingEngineTemplateType.Builtin_Blue;
            try
            {
                type = Norvedex.Common.Str.ToEnum<BookingEngineTemplateType>(settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeTemplateType"].StringValue);
            }
            catch (Exception)
            {
                // ignore any exceptions, and return -builtin blue-
            }
            return type;
        }

        /// <summary>
        /// The variant follows the radio button, not the stored BeTemplateType, so the shown and
        /// copied URLs follow an unsaved choice at once.
        /// </summary>
        private string GetBookingEngineUrl()
        {
            if (rbUseCustomTemplate.Checked)
                return ClientUrl.GenerateCustomBEUrl(Session.State.Company.PortalAccountID, Session.State.Distribution.BeBaseUrl);
            return ClientUrl.GenerateBEUrl(Session.State.Company.PortalAccountID, Session.State.Distribution.BeBaseUrl);
        }

        private string GetGiftCertificateUrl()
        {
            // This is derived by text replacement. If the booking URL does not contain
            // "CheckAvailability", the gift certificate URL equals the booking URL.
            return GetBookingEngineUrl().Replace("CheckAvailability", "GiftCertificate");
        }

        private string GetAvailabilityCalendarUrl()
        {
            // Unlike GetBookingEngineUrl, this passes the radio state to the builder instead of
            // choosing a builder method here. GetEmbeddedSearchMarkup below does the same.
            return ClientUrl.GenerateAvailabilityCalendarUrl(Session.State.Company.PortalAccountID, Session.State.Distribution.BeBaseUrl, rbUseCustomTemplate.Checked);
        }

        private string GetEmbeddedSearchMarkup()
        {
            return ClientUrl.GenerateEmbeddedSearchMarkup(Session.State.Company.PortalAccountID, Session.State.Distribution.BeBaseUrl, rbUseCustomTemplate.Checked);
        }

        /// <summary>
        /// In each pair, Key is the value stored in SortRoomsBy and Value is the label shown. Which
        /// list is returned depends on RoomManagementType when AddBindings runs.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetRoomsSortTypes()
        {
            if (Session.State.Server.RoomManagementType == ManagementType.ByRoom)
            {
                return new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("RoomName", "Room Name"),
                    new KeyValuePair<string,string>("RoomAbbreviation", "Room Abbreviation"),
                    new KeyValuePair<string,string>("HighestPrice", "Highest Price"),
                    new KeyValuePair<string,string>("LowestPrice", "Lowest Price")
                };
            }
            
            // The stored key stays "RoomName" even though the label reads "Room Type", so saved
            // values carry over between management types.
            return new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("RoomName", "Room Type"),
                    new KeyValuePair<string,string>("HighestPrice", "Highest Price"),
                    new KeyValuePair<string,string>("LowestPrice", "Lowest Price")
            };
        }
        
        private static List<KeyValuePair<string, string>> GetPackagesSortTypes()
        {
            
            return new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("PackageName", "Package Name"),
                    new KeyValuePair<string,string>("HighestPrice", "Highest Price"),
                    new KeyValuePair<string,string>("LowestPrice", "Lowest Price")
            };
        }
        
        /// <summary>
        /// Verifies control binding on the the dialog and all child controls are properly configured and valid.
        /// </summary>
        /// <returns></returns>
        private bool ParseCustomBoundControls(out string error)
        {
            // Only empty unit names cause a rejection. Every other field is accepted as entered.
            error = "";
            // Errors are numbered by how many came before. If only the plural unit is empty, it is
            // numbered 1.
            if (string.IsNullOrEmpty(txtUnitName.Text))
                error += " 1. Display unit can not be empty." + Environment.NewLine;

            // With both names empty, the first message is numbered " 1. " and this one " 2. ".
            if (string.IsNullOrEmpty(txtUnitPluralName.Text))
                error += (string.IsNullOrEmpty(error) ? " 1. " : " 2. ") + "Display plural unit can not be empty." + Environment.NewLine;

            // Nothing is written before this check, so a validation failure leaves every setting
            // untouched.
            if (!string.IsNullOrEmpty(error))
            {
                // The heading goes in front of the numbered lines. For example, an empty singular
                // unit gives the heading, a newline, then " 1. Display unit can not be empty.".
                error = error.Insert(0, "Please correct the following error(s)" + Environment.NewLine);
                return false;
            }

            #region Custom Code
            // BeTemplateType is indexed directly, so the key must exist in _settings. The enum
            // name is stored as text, which GetBeTemplateType parses back on the next load.
            _settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeTemplateType"].StringValue = this.rbUseCustomTemplate.Checked ? BookingEngineTemplateType.Custom.ToString() : BookingEngineTemplateType.Builtin_Blue.ToString();
            // Choosing the default template clears any stored custom template blob.
            if (!this.rbUseCustomTemplate.Checked)
            {
                // This clears the blob only in memory. The change reaches storage when btnOK_Click
                // calls _settings.Save.
                _settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeCustomTemplate"].BlobValue = null;
            }

            // These writes go through MetaAttribute directly, not through _settings, so
            // _settings.Save does not cover them.
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "ShowPhotosOnAC", this.cbShowPhotosOnAC.Checked);
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "ShowMinStayOnAC", this.cbShowMinStayOnAC.Checked);
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "IgnoreMinStayForOrphanedRooms", this.cbIgnoreMinStay.Checked);
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "BookPackagesOnly", this.cbBookPackagesOnly.Checked);
            // Replaces the room-count default stored by AddBindings with the current checkbox
            // state.
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "UseLargeThumbnails", this.cbUseLargeThumbnails.Checked);
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "ShowYouSave", this.cbShowYouSave.Checked);
            // The casts yield null when no item is selected, and that null is passed on as the
            // value.
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "SortRoomsBy", (string)cbxSortRoomsBy.SelectedValue);
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "SortPackagesBy", (string)cbxSortPackagesBy.SelectedValue);
            // Unit names are stored in lower case whatever the user typed.
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "DisplayUnitName", txtUnitName.Text.ToLower());
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "DisplayUnitPluralName", txtUnitPluralName.Text.ToLower());
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "ShowNotesField", this.cbShowNotesField.Checked);
            // Saved even when the notes field is turned off, so the label text survives turning it
            // off and on again.
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "NotesFeildName", this.txtNotesField.Text);

            if (Session.State.Server.RoomManagementType == ManagementType.ByRoom &&
                Session.State.Server.RateManagementType == ManagementType.ByRoomType)
            {
                // Outside this management combination, the stored flag is left as it was.
                Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "ForceAvailabilityByRoomType", rbDisplayByType.Checked);
            }

            // Mirrors the switch in AddBindings. "Email" and "Ship" map to their radio buttons,
            // and the DeliveryMethod.Any name loads back as Both.
            string method;
            if (cbEmail.Checked)
                method = "Email";
            else if (cbMail.Checked)
                method = "Ship";
            else
                method = DeliveryMethod.Any.ToString();
            Norvedex.Pms.Business.MetaAttribute.SetOrCreate(Session.State.Token, Norvedex.Pms.Business.MetaCategory.DistributionSettings, "DeliverCertificatesUsing", method);

            MetaAttribute attr;
            Dictionary<string, MetaAttribute> attrs = _settings.ByCategoryByName[MetaCategory.DistributionSettings];
            // A missing attribute is added to _settings so the later _settings.Save persists it.
            if (!attrs.TryGetValue("GoogleCodeType", out attr))
                attr = _settings.AddNew(Session.State.Token, MetaCategory.DistributionSettings, "GoogleCodeType");
            if (rbNewGA.Checked)
            {
                attr.StringValue = "ga.js";
            }
            else if (rbOldGA.Checked)
            {
                attr.StringValue = "urchin.js";
            }
            else
            {
                attr.StringValue = "async ga.js";
            }

            if (!attrs.TryGetValue("IntellAKeeperCustomerID", out attr))
                attr = _settings.AddNew(Session.State.Token, MetaCategory.DistributionSettings, "IntellAKeeperCustomerID");
            // Both values are stored exactly as typed, including empty text.
            attr.StringValue = this.txtIntellACustomer.Text;
            if (!attrs.TryGetValue("IntellAKeeperCode", out attr))
                attr = _settings.AddNew(Session.State.Token, MetaCategory.DistributionSettings, "IntellAKeeperCode");
            attr.StringValue = this.txtIntellACode.Text;
            #endregion

            // True means the in-memory changes and the direct MetaAttribute writes are done.
            // btnOK_Click still has to save.
            return true;
        }

        /// <summary>
        /// Gets an instance of the dialog, sets it
        ///     up to be a popup, and call ShowDialog
        /// </summary>
        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers loading the collection and building the form. It is reset
            // after the dialog closes and the form is disposed.
            owner.Cursor = Cursors.WaitCursor;
            using (SettingsDistributionBE form = new SettingsDistributionBE())
            {
                // Both the Distribution and Commissions categories are loaded into one collection.
                // AddBindings must run before ShowDialog so the controls are filled.
                form.AddBindings(MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.DistributionSettings, MetaCategory.DistributionSettings)));
                form.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This keeps the dialog open when validation fails and the error message is shown.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
            string error = "";
            if(this.ParseCustomBoundControls(out error))
            {
                // The direct MetaAttribute writes have already happened inside
                // ParseCustomBoundControls. A failure in either save call after this point leaves
                // those writes in place.
                this.Save();
                _settings.Save();
            }
            else
            {
                MessageBox.Show(this, error, "Booking Engine Settings",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnUploadTemplate_Click(object sender, EventArgs e)
        {
            // Blocks until the template popup closes, then rereads the stored template so the
            // label shows any new upload date.
            SettingsBeTemplate.ShowPopup(this);
            lblCustomTemplateStatus.Text = GetLastBeTemplateDateMessage();
        }

        private void btnCopyUrl_Click(object sender, EventArgs e)
        {
            // Uses the live builder rather than the text box. Both give the same string, because
            // AssignBEUrls refills the box whenever the radio button changes.
            Lib.ClipboardSetText(this.GetBookingEngineUrl());
            this.ShowMessage(Messages.BeLinkCopiedMessage);
        }

        /// <summary>
        /// Wraps any of the four integration strings in a request message, the embedded search
        /// markup included. The user can still edit the body and subject in the compose dialog
        /// before sending.
        /// </summary>
        private void SendEmail(string Url)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Please add the following online booking link to my website. Note that you must copy this link exactly as it is shown -- it will not work if you open the link in your browser and then copy it.");
            sb.AppendLine();
            sb.AppendLine(Url);
            sb.AppendLine();
            sb.AppendLine("Thank you!");
            sb.AppendLine();
            sb.AppendLine();
            // The signature comes from the company name and readable address in session state.
            sb.AppendLine(Session.State.Company.Name);
            sb.AppendLine(Session.State.Company.AddressReadable);

            Norvedex.Common.Email.EmailDetails newEmail = new Norvedex.Common.Email.EmailDetails();
            newEmail.Body = sb.ToString();
            newEmail.Subject = "Online booking link for " + Session.State.Company.Name;

            try
            {
                // The email is sent only if the user confirms the compose dialog. Exceptions from
                // either step go to HandleEmailException.
                if (EmailCustomer.ShowDialog(this, ref newEmail) == DialogResult.OK)
                {
                    // Sends from the company email address, using the server's sender name, BCC
                    // and reply-to. The recipient is whatever the user entered in the compose
                    // dialog.
                    Norvedex.Common.Email.Email.SendText(
                        Session.State.Server.EmailDeliveryInfo, newEmail.Body,
                        newEmail.To, Session.State.Company.Email,
                        Session.State.Server.EmailFromName, newEmail.Subject,
                        "", Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo);
                }
            }
            catch (Exception eX)
            {
                HandleEmailException(Session.State, eX);
            }
        }

        private void EmailUrl_Click(object sender, EventArgs e)
        {
            SendEmail(this.GetBookingEngineUrl());
        }

        private void rbUseCustomTemplate_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also runs when the default template is chosen, because checking one
            // radio button unchecks the other and raises this event.
            this.AssignBEUrls();
            lblCustomTemplateStatus.Text = GetLastBeTemplateDateMessage();
            // The status label and upload button are usable only while a custom template is
            // selected.
            lblCustomTemplateStatus.Enabled = rbUseCustomTemplate.Checked;
            btnUploadTemplate.Enabled = rbUseCustomTemplate.Checked;
        }

        private void linkIntegration_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start throws when no program can open the link. The user then sees a
                // message instead.
                System.Diagnostics.Process.Start("http://www.booking-help.example/Integration/WebsiteIntegrationOptions.html");
            }
            catch (Exception)
            {
                MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }    
        
        private void btnCopyAvailCalendarUrl_Click(object sender, EventArgs e)
        {
            // Each copy handler pairs with an email handler below it, and both use the same URL
            // builder.
            Lib.ClipboardSetText(this.GetAvailabilityCalendarUrl());
            this.ShowMessage(Messages.BeAvailCalendarCopiedMessage);
        }

        private void EmailAvailCalendarUrlUrl_Click(object sender, EventArgs e)
        {
            SendEmail(this.GetAvailabilityCalendarUrl());
        }

        private void btnCopyEmbeddedSearchUrl_Click(object sender, EventArgs e)
        {
            Lib.ClipboardSetText(this.GetEmbeddedSearchMarkup());
            this.ShowMessage(Messages.BeMarkupCopiedMessage);
        }

        private void EmailEmbeddedSearchUrl_Click(object sender, EventArgs e)
        {
            // The embedded search markup goes into the same message as the plain links do.
            SendEmail(this.GetEmbeddedSearchMarkup());
        }

        private void linkChooseColorSchema_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The color scheme is edited in its own modal popup, and this dialog does not read its
            // result.
            ChooseColorSchema.ShowPopup(this);
        }

        private void GCButton_Click(object sender, EventArgs e)
        {
            // Copies the gift certificate URL derived from the booking URL; see
            // GetGiftCertificateUrl for when the two are the same.
            Lib.ClipboardSetText(this.GetGiftCertificateUrl());
            this.ShowMessage(Messages.BeGCCopiedMessage);
        }

        private void EmailGC_Click(object sender, EventArgs e)
        {
            SendEmail(this.GetGiftCertificateUrl());
        }

        private void cbShowNotesField_CheckedChanged(object sender, EventArgs e)
        {
            // The label box is editable only while the notes field is shown. This runs on user
            // toggles and when AddBindings loads the stored value.
            txtNotesField.Enabled = cbShowNotesField.Checked;
        }


    }
}
