/*
 * A Windows Forms dialog for editing outgoing-email settings: SMTP server, port, login, password
 * and SSL, plus BCC, subject handling, reply-to, sender name, preview, and the scheduled
 * reservation reminder and follow-up emails. ShowPopup creates the form and calls AddBindings,
 * which loads a settings collection into _settings and fills the controls. Some controls are bound
 * to settings, some are copied from Session.State.Server, and the password goes through
 * SmtpPassword. On OK, three validators run in turn; the server fields and settings are then
 * written, _settings is saved and the server object is refreshed. Send Test Email reuses the SMTP
 * and address checks, asks for a recipient and sends through Email.SendText, reporting any
 * failure.
 */
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client {

  /// <summary>
  /// AddBindings must run before the dialog is shown, because btnOK_Click and SmtpPassword use
  /// _settings and only AddBindings assigns it; ShowPopup keeps that order.
  /// </summary>
  public class SettingsEmailOptions : PmsForm {

    private System.ComponentModel.IContainer components;
    private XButton btnCancel;
    private XButton btnOK;
    private XGroupBox grpOtherEmailOptions;
    private XLabel lblPassword;
    private XLabel lblSmtpLogin;
    private XTextBox txtSmtpLogin;
    private XLabel lblSmtpServer;
    private XTextBox txtSmtpServer;
    private XTextBox txtConfirmSmtpPassword;
    private XTextBox txtSmtpPassword;
    private XButton btnSendTestEmail;
    private XTextBox txtSubject;
    private XLabel xLabel2;
    private RadioButton rbReplace;
    private RadioButton rbPreface;
    private XTextBox txtBcc;
    private XLabel xLabel1;
    private XGroupBox grpMailServer;
    private XLabel xLabel3;
    private CheckBox cbSsl;
    private XTextBox txtSmtpPort;
    private XLabel xLabel4;

    private XLabel lblConfirm;

    /// <summary>
    /// Null until AddBindings loads it. SmtpPassword and btnOK_Click write setting values into it
    /// and call Save on it.
    /// </summary>
    private MetaAttributeCollection _settings;
    private XGroupBox grpAutoEmails;
    private XLabel lblAutoEmails4;
    private XLabel lblAutoEmails3;
    private XLabel lblAutoEmail2;
    private XLabel lblAutoEmails1;
    private XCheckBox cbResReminderEnabled;
    private XNumericUpDown updnResReminderDays;
    private XNumericUpDown updnResFollowupDays;
    private XCheckBox cbResFollowupEnabled;
    private XLabel xLabel6;
    private XLabel xLabel5;
    private XLinkLabel linkManageFollowupTemplate;
    private XLinkLabel linkManageReminderTemplate;
    private CheckBox chkPreviewEmailsEnabled;
    private XCheckBox cbIgnoreMarketingAllowedFlag;
    private XTextBox txtReplyTo;
    private XLabel xLabel8;
    private XTextBox txtFromName;
    private XLabel xLabel7;

    /// <summary>
    /// The using block in ShowPopup reaches this with disposing set to true, which releases the
    /// designer components.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Three group boxes are stacked at y 12, 172 and 366, with OK and Cancel anchored
    /// bottom-right. The two password boxes mask input, and the day spinners start at 1 with a
    /// maximum of 365. Cancel closes the dialog through its DialogResult alone, while the click,
    /// check and link events are wired here.
    /// </summary>
    private void InitializeComponent() {
      this.txtConfirmSmtpPassword = new Norvedex.Common.UI.Win.XTextBox();
      this.lblPassword = new Norvedex.Common.UI.Win.XLabel();
      this.lblSmtpLogin = new Norvedex.Common.UI.Win.XLabel();
      this.txtSmtpLogin = new Norvedex.Common.UI.Win.XTextBox();
      this.lblSmtpServer = new Norvedex.Common.UI.Win.XLabel();
      this.txtSmtpServer = new Norvedex.Common.UI.Win.XTextBox();
      this.txtSmtpPassword = new Norvedex.Common.UI.Win.XTextBox();
      this.btnSendTestEmail = new Norvedex.Common.UI.Win.XButton();
      this.grpOtherEmailOptions = new Norvedex.Common.UI.Win.XGroupBox();
      this.chkPreviewEmailsEnabled = new System.Windows.Forms.CheckBox();
      this.txtSubject = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
      this.rbReplace = new System.Windows.Forms.RadioButton();
      this.rbPreface = new System.Windows.Forms.RadioButton();
      this.txtBcc = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
      this.btnCancel = new Norvedex.Common.UI.Win.XButton();
      this.btnOK = new Norvedex.Common.UI.Win.XButton();
      this.grpMailServer = new Norvedex.Common.UI.Win.XGroupBox();
      this.txtSmtpPort = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel4 = new Norvedex.Common.UI.Win.XLabel();
      this.cbSsl = new System.Windows.Forms.CheckBox();
      this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
      this.lblConfirm = new Norvedex.Common.UI.Win.XLabel();
      this.grpAutoEmails = new Norvedex.Common.UI.Win.XGroupBox();
      this.cbIgnoreMarketingAllowedFlag = new Norvedex.Common.UI.Win.XCheckBox();
      this.linkManageFollowupTemplate = new Norvedex.Common.UI.Win.XLinkLabel();
      this.linkManageReminderTemplate = new Norvedex.Common.UI.Win.XLinkLabel();
      this.xLabel6 = new Norvedex.Common.UI.Win.XLabel();
      this.xLabel5 = new Norvedex.Common.UI.Win.XLabel();
      this.updnResFollowupDays = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.cbResFollowupEnabled = new Norvedex.Common.UI.Win.XCheckBox();
      this.updnResReminderDays = new Norvedex.Common.UI.Win.XNumericUpDown();
      this.cbResReminderEnabled = new Norvedex.Common.UI.Win.XCheckBox();
      this.lblAutoEmails4 = new Norvedex.Common.UI.Win.XLabel();
      this.lblAutoEmails3 = new Norvedex.Common.UI.Win.XLabel();
      this.lblAutoEmail2 = new Norvedex.Common.UI.Win.XLabel();
      this.lblAutoEmails1 = new Norvedex.Common.UI.Win.XLabel();
      this.txtFromName = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel7 = new Norvedex.Common.UI.Win.XLabel();
      this.txtReplyTo = new Norvedex.Common.UI.Win.XTextBox();
      this.xLabel8 = new Norvedex.Common.UI.Win.XLabel();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.grpOtherEmailOptions.SuspendLayout();
      this.grpMailServer.SuspendLayout();
      this.grpAutoEmails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.updnResFollowupDays)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.updnResReminderDays)).BeginInit();
      this.SuspendLayout();
      // 
      // txtConfirmSmtpPassword
      // 
      this.txtConfirmSmtpPassword.Location = new System.Drawing.Point(264, 95);
      this.txtConfirmSmtpPassword.Name = "txtConfirmSmtpPassword";
      this.txtConfirmSmtpPassword.Size = new System.Drawing.Size(147, 20);
      this.txtConfirmSmtpPassword.TabIndex = 11;
      this.txtConfirmSmtpPassword.UseSystemPasswordChar = true;
      this.ruleValidationProvider.SetValidateRules(this.txtConfirmSmtpPassword, true);
      // 
      // lblPassword
      // 
      this.lblPassword.AutoSize = true;
      this.lblPassword.Location = new System.Drawing.Point(12, 98);
      this.lblPassword.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new System.Drawing.Size(56, 13);
      this.lblPassword.TabIndex = 8;
      this.lblPassword.Text = "Password:";
      this.lblPassword.UseMnemonic = false;
      this.lblPassword.UseTransparentPainting = false;
      // 
      // lblSmtpLogin
      // 
      this.lblSmtpLogin.AutoSize = true;
      this.lblSmtpLogin.Location = new System.Drawing.Point(12, 70);
      this.lblSmtpLogin.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
      this.lblSmtpLogin.Name = "lblSmtpLogin";
      this.lblSmtpLogin.Size = new System.Drawing.Size(69, 13);
      this.lblSmtpLogin.TabIndex = 6;
      this.lblSmtpLogin.Text = "SMTP Login:";
      this.lblSmtpLogin.UseMnemonic = false;
      this.lblSmtpLogin.UseTransparentPainting = false;
      // 
      // txtSmtpLogin
      // 
      this.txtSmtpLogin.Location = new System.Drawing.Point(89, 67);
      this.txtSmtpLogin.MaxLength = 255;
      this.txtSmtpLogin.Name = "txtSmtpLogin";
      this.txtSmtpLogin.Size = new System.Drawing.Size(322, 20);
      this.txtSmtpLogin.TabIndex = 7;
      this.ruleValidationProvider.SetValidateRules(this.txtSmtpLogin, true);
      // 
      // lblSmtpServer
      // 
      this.lblSmtpServer.AutoSize = true;
      this.lblSmtpServer.Location = new System.Drawing.Point(12, 44);
      this.lblSmtpServer.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
      this.lblSmtpServer.Name = "lblSmtpServer";
      this.lblSmtpServer.Size = new System.Drawing.Size(74, 13);
      this.lblSmtpServer.TabIndex = 1;
      this.lblSmtpServer.Text = "SMTP Server:";
      this.lblSmtpServer.UseMnemonic = false;
      this.lblSmtpServer.UseTransparentPainting = false;
      // 
      // txtSmtpServer
      // 
      this.txtSmtpServer.Location = new System.Drawing.Point(89, 41);
      this.txtSmtpServer.MaxLength = 255;
      this.txtSmtpServer.Name = "txtSmtpServer";
      this.txtSmtpServer.Size = new System.Drawing.Size(181, 20);
      this.txtSmtpServer.TabIndex = 2;
      this.ruleValidationProvider.SetValidateRules(this.txtSmtpServer, true);
      // 
      // txtSmtpPassword
      // 
      this.txtSmtpPassword.Location = new System.Drawing.Point(89, 95);
      this.txtSmtpPassword.Name = "txtSmtpPassword";
      this.txtSmtpPassword.Size = new System.Drawing.Size(122, 20);
      this.txtSmtpPassword.TabIndex = 9;
      this.txtSmtpPassword.UseSystemPasswordChar = true;
      this.ruleValidationProvider.SetValidateRules(this.txtSmtpPassword, true);
      // 
      // btnSendTestEmail
      // 
      this.btnSendTestEmail.Location = new System.Drawing.Point(15, 121);
      this.btnSendTestEmail.Name = "btnSendTestEmail";
      this.btnSendTestEmail.Size = new System.Drawing.Size(122, 23);
      this.btnSendTestEmail.TabIndex = 12;
      this.btnSendTestEmail.Text = "Send Test Email";
      this.btnSendTestEmail.UseVisualStyleBackColor = true;
      this.btnSendTestEmail.Click += new System.EventHandler(this.btnSendTestEmail_Click);
      // 
      // grpOtherEmailOptions
      // 
      this.grpOtherEmailOptions.AutosizeWidth = true;
      this.grpOtherEmailOptions.Controls.Add(this.txtReplyTo);
      this.grpOtherEmailOptions.Controls.Add(this.xLabel8);
      this.grpOtherEmailOptions.Controls.Add(this.txtFromName);
      this.grpOtherEmailOptions.Controls.Add(this.xLabel7);
      this.grpOtherEmailOptions.Controls.Add(this.chkPreviewEmailsEnabled);
      this.grpOtherEmailOptions.Controls.Add(this.txtSubject);
      this.grpOtherEmailOptions.Controls.Add(this.xLabel2);
      this.grpOtherEmailOptions.Controls.Add(this.rbReplace);
      this.grpOtherEmailOptions.Controls.Add(this.rbPreface);
      this.grpOtherEmailOptions.Controls.Add(this.txtBcc);
      this.grpOtherEmailOptions.Controls.Add(this.xLabel1);
      this.grpOtherEmailOptions.Location = new System.Drawing.Point(12, 172);
      this.grpOtherEmailOptions.Name = "grpOtherEmailOptions";
      this.grpOtherEmailOptions.Size = new System.Drawing.Size(421, 188);
      this.grpOtherEmailOptions.TabIndex = 1;
      this.grpOtherEmailOptions.TabStop = false;
      this.grpOtherEmailOptions.Text = "Other options";
      // 
      // chkPreviewEmailsEnabled
      // 
      this.chkPreviewEmailsEnabled.AutoSize = true;
      this.chkPreviewEmailsEnabled.Location = new System.Drawing.Point(12, 157);
      this.chkPreviewEmailsEnabled.Name = "chkPreviewEmailsEnabled";
      this.chkPreviewEmailsEnabled.Size = new System.Drawing.Size(290, 17);
      this.chkPreviewEmailsEnabled.TabIndex = 6;
      this.chkPreviewEmailsEnabled.Text = "Preview emails before sending (requires Microsoft Word)";
      this.chkPreviewEmailsEnabled.UseVisualStyleBackColor = true;
      // 
      // txtSubject
      // 
      this.txtSubject.Location = new System.Drawing.Point(12, 131);
      this.txtSubject.Name = "txtSubject";
      this.txtSubject.Size = new System.Drawing.Size(400, 20);
      this.txtSubject.TabIndex = 5;
      this.ruleValidationProvider.SetValidateRules(this.txtSubject, true);
      // 
      // xLabel2
      // 
      this.xLabel2.AutoSize = true;
      this.xLabel2.Location = new System.Drawing.Point(147, 109);
      this.xLabel2.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel2.Name = "xLabel2";
      this.xLabel2.Size = new System.Drawing.Size(234, 13);
      this.xLabel2.TabIndex = 4;
      this.xLabel2.Text = "the default email subject line with the text below:";
      this.xLabel2.UseMnemonic = false;
      this.xLabel2.UseTransparentPainting = false;
      // 
      // rbReplace
      // 
      this.rbReplace.AutoSize = true;
      this.rbReplace.Location = new System.Drawing.Point(80, 107);
      this.rbReplace.Name = "rbReplace";
      this.rbReplace.Size = new System.Drawing.Size(65, 17);
      this.rbReplace.TabIndex = 3;
      this.rbReplace.TabStop = true;
      this.rbReplace.Text = "Replace";
      this.rbReplace.UseVisualStyleBackColor = true;
      // 
      // rbPreface
      // 
      this.rbPreface.AutoSize = true;
      this.rbPreface.Location = new System.Drawing.Point(12, 107);
      this.rbPreface.Name = "rbPreface";
      this.rbPreface.Size = new System.Drawing.Size(62, 17);
      this.rbPreface.TabIndex = 2;
      this.rbPreface.TabStop = true;
      this.rbPreface.Text = "Preface";
      this.rbPreface.UseVisualStyleBackColor = true;
      // 
      // txtBcc
      // 
      this.txtBcc.Location = new System.Drawing.Point(175, 75);
      this.txtBcc.Name = "txtBcc";
      this.txtBcc.Size = new System.Drawing.Size(237, 20);
      this.txtBcc.TabIndex = 1;
      this.ruleValidationProvider.SetValidateRules(this.txtBcc, true);
      // 
      // xLabel1
      // 
      this.xLabel1.AutoSize = true;
      this.xLabel1.Location = new System.Drawing.Point(9, 78);
      this.xLabel1.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel1.Name = "xLabel1";
      this.xLabel1.Size = new System.Drawing.Size(160, 13);
      this.xLabel1.TabIndex = 0;
      this.xLabel1.Text = "BCC this address for emails sent:";
      this.xLabel1.UseMnemonic = false;
      this.xLabel1.UseTransparentPainting = false;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(357, 543);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(276, 543);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // grpMailServer
      // 
      this.grpMailServer.AutosizeWidth = true;
      this.grpMailServer.Controls.Add(this.txtSmtpPort);
      this.grpMailServer.Controls.Add(this.xLabel4);
      this.grpMailServer.Controls.Add(this.cbSsl);
      this.grpMailServer.Controls.Add(this.xLabel3);
      this.grpMailServer.Controls.Add(this.lblSmtpServer);
      this.grpMailServer.Controls.Add(this.txtSmtpPassword);
      this.grpMailServer.Controls.Add(this.txtSmtpServer);
      this.grpMailServer.Controls.Add(this.lblConfirm);
      this.grpMailServer.Controls.Add(this.btnSendTestEmail);
      this.grpMailServer.Controls.Add(this.txtConfirmSmtpPassword);
      this.grpMailServer.Controls.Add(this.txtSmtpLogin);
      this.grpMailServer.Controls.Add(this.lblPassword);
      this.grpMailServer.Controls.Add(this.lblSmtpLogin);
      this.grpMailServer.Location = new System.Drawing.Point(12, 12);
      this.grpMailServer.Name = "grpMailServer";
      this.grpMailServer.Size = new System.Drawing.Size(421, 154);
      this.grpMailServer.TabIndex = 0;
      this.grpMailServer.TabStop = false;
      this.grpMailServer.Text = "Outgoing email server";
      // 
      // txtSmtpPort
      // 
      this.txtSmtpPort.Location = new System.Drawing.Point(313, 40);
      this.txtSmtpPort.MaxLength = 255;
      this.txtSmtpPort.Name = "txtSmtpPort";
      this.txtSmtpPort.Size = new System.Drawing.Size(39, 20);
      this.txtSmtpPort.TabIndex = 4;
      this.ruleValidationProvider.SetValidateRules(this.txtSmtpPort, true);
      this.txtSmtpPort.Validating += new System.ComponentModel.CancelEventHandler(this.txtSmtpPort_Validating);
      // 
      // xLabel4
      // 
      this.xLabel4.AutoSize = true;
      this.xLabel4.Location = new System.Drawing.Point(278, 44);
      this.xLabel4.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel4.Name = "xLabel4";
      this.xLabel4.Size = new System.Drawing.Size(29, 13);
      this.xLabel4.TabIndex = 3;
      this.xLabel4.Text = "Port:";
      this.xLabel4.UseMnemonic = false;
      this.xLabel4.UseTransparentPainting = false;
      // 
      // cbSsl
      // 
      this.cbSsl.AutoSize = true;
      this.cbSsl.Location = new System.Drawing.Point(366, 42);
      this.cbSsl.Name = "cbSsl";
      this.cbSsl.Size = new System.Drawing.Size(46, 17);
      this.cbSsl.TabIndex = 5;
      this.cbSsl.Text = "SSL";
      this.cbSsl.UseVisualStyleBackColor = true;
      // 
      // xLabel3
      // 
      this.xLabel3.AutoSize = true;
      this.xLabel3.Location = new System.Drawing.Point(12, 19);
      this.xLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
      this.xLabel3.Name = "xLabel3";
      this.xLabel3.Size = new System.Drawing.Size(301, 13);
      this.xLabel3.TabIndex = 0;
      this.xLabel3.Text = "Please contact your Internet provider to obtain this information.";
      this.xLabel3.UseMnemonic = false;
      this.xLabel3.UseTransparentPainting = false;
      // 
      // lblConfirm
      // 
      this.lblConfirm.AutoSize = true;
      this.lblConfirm.Location = new System.Drawing.Point(216, 98);
      this.lblConfirm.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.lblConfirm.Name = "lblConfirm";
      this.lblConfirm.Size = new System.Drawing.Size(45, 13);
      this.lblConfirm.TabIndex = 10;
      this.lblConfirm.Text = "Confirm:";
      this.lblConfirm.UseMnemonic = false;
      this.lblConfirm.UseTransparentPainting = false;
      // 
      // grpAutoEmails
      // 
      this.grpAutoEmails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.grpAutoEmails.AutosizeWidth = true;
      this.grpAutoEmails.Controls.Add(this.cbIgnoreMarketingAllowedFlag);
      this.grpAutoEmails.Controls.Add(this.linkManageFollowupTemplate);
      this.grpAutoEmails.Controls.Add(this.linkManageReminderTemplate);
      this.grpAutoEmails.Controls.Add(this.xLabel6);
      this.grpAutoEmails.Controls.Add(this.xLabel5);
      this.grpAutoEmails.Controls.Add(this.updnResFollowupDays);
      this.grpAutoEmails.Controls.Add(this.cbResFollowupEnabled);
      this.grpAutoEmails.Controls.Add(this.updnResReminderDays);
      this.grpAutoEmails.Controls.Add(this.cbResReminderEnabled);
      this.grpAutoEmails.Controls.Add(this.lblAutoEmails4);
      this.grpAutoEmails.Controls.Add(this.lblAutoEmails3);
      this.grpAutoEmails.Controls.Add(this.lblAutoEmail2);
      this.grpAutoEmails.Controls.Add(this.lblAutoEmails1);
      this.grpAutoEmails.Location = new System.Drawing.Point(12, 366);
      this.grpAutoEmails.Name = "grpAutoEmails";
      this.grpAutoEmails.Size = new System.Drawing.Size(421, 170);
      this.grpAutoEmails.TabIndex = 2;
      this.grpAutoEmails.TabStop = false;
      this.grpAutoEmails.Text = "Scheduled reservation emails";
      // 
      // cbIgnoreMarketingAllowedFlag
      // 
      this.cbIgnoreMarketingAllowedFlag.AutoSize = true;
      this.cbIgnoreMarketingAllowedFlag.Location = new System.Drawing.Point(11, 142);
      this.cbIgnoreMarketingAllowedFlag.Name = "cbIgnoreMarketingAllowedFlag";
      this.cbIgnoreMarketingAllowedFlag.Size = new System.Drawing.Size(323, 17);
      this.cbIgnoreMarketingAllowedFlag.TabIndex = 14;
      this.cbIgnoreMarketingAllowedFlag.Text = "Ignore marketing allowed flag for scheduled reservations emails";
      this.cbIgnoreMarketingAllowedFlag.UseVisualStyleBackColor = true;
      // 
      // linkManageFollowupTemplate
      // 
      this.linkManageFollowupTemplate.AutoSize = true;
      this.linkManageFollowupTemplate.LinkArea = new System.Windows.Forms.LinkArea(0, 15);
      this.linkManageFollowupTemplate.Location = new System.Drawing.Point(300, 119);
      this.linkManageFollowupTemplate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.linkManageFollowupTemplate.Name = "linkManageFollowupTemplate";
      this.linkManageFollowupTemplate.Size = new System.Drawing.Size(93, 13);
      this.linkManageFollowupTemplate.TabIndex = 13;
      this.linkManageFollowupTemplate.TabStop = true;
      this.linkManageFollowupTemplate.Text = "Manage Template";
      this.linkManageFollowupTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkManageFollowupTemplate_LinkClicked);
      // 
      // linkManageReminderTemplate
      // 
      this.linkManageReminderTemplate.AutoSize = true;
      this.linkManageReminderTemplate.LinkArea = new System.Windows.Forms.LinkArea(0, 15);
      this.linkManageReminderTemplate.Location = new System.Drawing.Point(300, 94);
      this.linkManageReminderTemplate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.linkManageReminderTemplate.Name = "linkManageReminderTemplate";
      this.linkManageReminderTemplate.Size = new System.Drawing.Size(93, 13);
      this.linkManageReminderTemplate.TabIndex = 12;
      this.linkManageReminderTemplate.TabStop = true;
      this.linkManageReminderTemplate.Text = "Manage Template";
      this.linkManageReminderTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkManageReminderTemplate_LinkClicked);
      // 
      // xLabel6
      // 
      this.xLabel6.AutoSize = true;
      this.xLabel6.Location = new System.Drawing.Point(187, 119);
      this.xLabel6.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel6.Name = "xLabel6";
      this.xLabel6.Size = new System.Drawing.Size(110, 13);
      this.xLabel6.TabIndex = 9;
      this.xLabel6.Text = "day(s) after check out";
      this.xLabel6.UseMnemonic = false;
      this.xLabel6.UseTransparentPainting = false;
      // 
      // xLabel5
      // 
      this.xLabel5.AutoSize = true;
      this.xLabel5.Location = new System.Drawing.Point(187, 94);
      this.xLabel5.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel5.Name = "xLabel5";
      this.xLabel5.Size = new System.Drawing.Size(112, 13);
      this.xLabel5.TabIndex = 8;
      this.xLabel5.Text = "day(s) before check in";
      this.xLabel5.UseMnemonic = false;
      this.xLabel5.UseTransparentPainting = false;
      // 
      // updnResFollowupDays
      // 
      this.updnResFollowupDays.Location = new System.Drawing.Point(134, 116);
      this.updnResFollowupDays.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
      this.updnResFollowupDays.Name = "updnResFollowupDays";
      this.updnResFollowupDays.Size = new System.Drawing.Size(53, 20);
      this.updnResFollowupDays.TabIndex = 7;
      this.updnResFollowupDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // cbResFollowupEnabled
      // 
      this.cbResFollowupEnabled.AutoSize = true;
      this.cbResFollowupEnabled.Location = new System.Drawing.Point(11, 118);
      this.cbResFollowupEnabled.Name = "cbResFollowupEnabled";
      this.cbResFollowupEnabled.Size = new System.Drawing.Size(123, 17);
      this.cbResFollowupEnabled.TabIndex = 6;
      this.cbResFollowupEnabled.Text = "Send follow-up email";
      this.cbResFollowupEnabled.UseVisualStyleBackColor = true;
      this.cbResFollowupEnabled.CheckedChanged += new System.EventHandler(this.cbResFollowupEnabled_CheckedChanged);
      // 
      // updnResReminderDays
      // 
      this.updnResReminderDays.Location = new System.Drawing.Point(134, 92);
      this.updnResReminderDays.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
      this.updnResReminderDays.Name = "updnResReminderDays";
      this.updnResReminderDays.Size = new System.Drawing.Size(53, 20);
      this.updnResReminderDays.TabIndex = 5;
      this.updnResReminderDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // cbResReminderEnabled
      // 
      this.cbResReminderEnabled.AutoSize = true;
      this.cbResReminderEnabled.Location = new System.Drawing.Point(11, 93);
      this.cbResReminderEnabled.Name = "cbResReminderEnabled";
      this.cbResReminderEnabled.Size = new System.Drawing.Size(121, 17);
      this.cbResReminderEnabled.TabIndex = 4;
      this.cbResReminderEnabled.Text = "Send reminder email";
      this.cbResReminderEnabled.UseVisualStyleBackColor = true;
      this.cbResReminderEnabled.CheckedChanged += new System.EventHandler(this.cbResReminderEnabled_CheckedChanged);
      // 
      // lblAutoEmails4
      // 
      this.lblAutoEmails4.AutoSize = true;
      this.lblAutoEmails4.Location = new System.Drawing.Point(9, 68);
      this.lblAutoEmails4.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.lblAutoEmails4.Name = "lblAutoEmails4";
      this.lblAutoEmails4.Size = new System.Drawing.Size(406, 13);
      this.lblAutoEmails4.TabIndex = 3;
      this.lblAutoEmails4.Text = "time a few days before check-in, and a \"thank you\" note a few days after check-ou" +
          "t.";
      this.lblAutoEmails4.UseMnemonic = false;
      this.lblAutoEmails4.UseTransparentPainting = false;
      // 
      // lblAutoEmails3
      // 
      this.lblAutoEmails3.AutoSize = true;
      this.lblAutoEmails3.Location = new System.Drawing.Point(9, 52);
      this.lblAutoEmails3.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.lblAutoEmails3.Name = "lblAutoEmails3";
      this.lblAutoEmails3.Size = new System.Drawing.Size(403, 13);
      this.lblAutoEmails3.TabIndex = 2;
      this.lblAutoEmails3.Text = "For example, you can send a reservation reminder email with directions and check-" +
          "in";
      this.lblAutoEmails3.UseMnemonic = false;
      this.lblAutoEmails3.UseTransparentPainting = false;
      // 
      // lblAutoEmail2
      // 
      this.lblAutoEmail2.AutoSize = true;
      this.lblAutoEmail2.Location = new System.Drawing.Point(9, 36);
      this.lblAutoEmail2.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.lblAutoEmail2.Name = "lblAutoEmail2";
      this.lblAutoEmail2.Size = new System.Drawing.Size(398, 13);
      this.lblAutoEmail2.TabIndex = 1;
      this.lblAutoEmail2.Text = "If the primary guest has the \"Marketing allowed\" flag, you can schedule two email" +
          "s.";
      this.lblAutoEmail2.UseMnemonic = false;
      this.lblAutoEmail2.UseTransparentPainting = false;
      // 
      // lblAutoEmails1
      // 
      this.lblAutoEmails1.AutoSize = true;
      this.lblAutoEmails1.Location = new System.Drawing.Point(8, 21);
      this.lblAutoEmails1.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.lblAutoEmails1.Name = "lblAutoEmails1";
      this.lblAutoEmails1.Size = new System.Drawing.Size(395, 13);
      this.lblAutoEmails1.TabIndex = 0;
      this.lblAutoEmails1.Text = "This feature is helpful for automating your routine email communication with gues" +
          "ts.";
      this.lblAutoEmails1.UseMnemonic = false;
      this.lblAutoEmails1.UseTransparentPainting = false;
      // 
      // txtFromName
      // 
      this.txtFromName.Location = new System.Drawing.Point(89, 23);
      this.txtFromName.Name = "txtFromName";
      this.txtFromName.Size = new System.Drawing.Size(323, 20);
      this.txtFromName.TabIndex = 8;
      this.ruleValidationProvider.SetValidateRules(this.txtFromName, true);
      // 
      // xLabel7
      // 
      this.xLabel7.AutoSize = true;
      this.xLabel7.Location = new System.Drawing.Point(9, 26);
      this.xLabel7.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel7.Name = "xLabel7";
      this.xLabel7.Size = new System.Drawing.Size(70, 13);
      this.xLabel7.TabIndex = 7;
      this.xLabel7.Text = "From (Name):";
      this.xLabel7.UseMnemonic = false;
      this.xLabel7.UseTransparentPainting = false;
      // 
      // txtReplyTo
      // 
      this.txtReplyTo.Location = new System.Drawing.Point(89, 49);
      this.txtReplyTo.Name = "txtReplyTo";
      this.txtReplyTo.Size = new System.Drawing.Size(323, 20);
      this.txtReplyTo.TabIndex = 10;
      this.ruleValidationProvider.SetValidateRules(this.txtReplyTo, true);
      // 
      // xLabel8
      // 
      this.xLabel8.AutoSize = true;
      this.xLabel8.Location = new System.Drawing.Point(9, 52);
      this.xLabel8.Margin = new System.Windows.Forms.Padding(15, 0, 3, 6);
      this.xLabel8.Name = "xLabel8";
      this.xLabel8.Size = new System.Drawing.Size(53, 13);
      this.xLabel8.TabIndex = 9;
      this.xLabel8.Text = "Reply To:";
      this.xLabel8.UseMnemonic = false;
      this.xLabel8.UseTransparentPainting = false;
      // 
      // SettingsEmailOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(443, 572);
      this.Controls.Add(this.grpAutoEmails);
      this.Controls.Add(this.grpOtherEmailOptions);
      this.Controls.Add(this.grpMailServer);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SettingsEmailOptions";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.tabOrderProvider.SetTabScheme(this, ((Norvedex.Common.UI.Win.XTabOrderManager.TabScheme)(Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.ColumnFirst)));
      this.Text = "Email Options";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.grpOtherEmailOptions.ResumeLayout(false);
      this.grpOtherEmailOptions.PerformLayout();
      this.grpMailServer.ResumeLayout(false);
      this.grpMailServer.PerformLayout();
      this.grpAutoEmails.ResumeLayout(false);
      this.grpAutoEmails.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.updnResFollowupDays)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.updnResReminderDays)).EndInit();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Only builds the controls; no settings are read until AddBindings runs.
    /// </summary>
    public SettingsEmailOptions() {
      InitializeComponent();

    }

    /// <summary>
    /// The wait cursor stays on the owner while the settings load and the dialog is open, and is
    /// reset afterwards.
    /// </summary>
    public static void ShowPopup(Control owner) {
      owner.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      using (SettingsEmailOptions form = new SettingsEmailOptions()) {
        form.AddBindings();
        form.ShowDialog(owner);
      }
      owner.Cursor = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// Loads the Email, SMTP, General and Reservation settings. Some fields are bound to those
    /// settings and others are copied from the server state, and btnOK_Click writes those copied
    /// fields back by hand.
    /// </summary>
    private void AddBindings() {
      // Settings are fetched with the session token for the listed categories. Later lookups index
      // ByCategoryByName first by category and then by setting name.
      _settings =
        MetaAttributeCollection.Get(
          new MetaAttributeCollection.Criteria(Session.State.Token,
            Norvedex.Pms.Business.MetaCategory.PropertySettings,
            Norvedex.Pms.Business.MetaCategory.ServerSettings,
            Norvedex.Pms.Business.MetaCategory.PropertySettings,
            Norvedex.Pms.Business.MetaCategory.AutoEmailSettings));
      // Each DefaultBind ties a control to one setting object and to the property named by the
      // last argument, so these values live in _settings rather than on the server object.
      DefaultBind(txtSmtpServer, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpHost"], "StringValue");
      DefaultBind(txtSmtpLogin, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpLogin"], "StringValue");
      DefaultBind(cbSsl, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpIsSSL"], "BoolValue");
      DefaultBind(cbResReminderEnabled, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResReminder_Enabled"], "BoolValue");
      DefaultBind(cbResFollowupEnabled, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResFollowUp_Enabled"], "BoolValue");
      DefaultBind(chkPreviewEmailsEnabled, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.PropertySettings]["PreviewEmailEnabled"], "BoolValue");

      // The spinners allow 0 to 365, so a stored value outside that range would be rejected when
      // assigned here.
      updnResReminderDays.Value = _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResReminder_DaysBeforeCheckin"].NumberValueInt;
      updnResFollowupDays.Value = _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResFollowUp_DaysAfterCheckout"].NumberValueInt;
      DefaultBind(cbIgnoreMarketingAllowedFlag, _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResEmailIgnoreMarketFlag"], "BoolValue");

      // These handlers are called directly so the day spinners' enabled state matches the loaded
      // checkbox values.
      cbResReminderEnabled_CheckedChanged(null, null);
      cbResFollowupEnabled_CheckedChanged(null, null);

      // Runs after _settings is loaded and bound, because SmtpPassword may write the SmtpPassword
      // setting and save the collection.
      string smtpPassword = SmtpPassword(_settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpPassword"].StringValue);
      txtSmtpPassword.Text = smtpPassword;
      txtConfirmSmtpPassword.Text = smtpPassword;

      // Shown as integer text; ValidateSmtpSettings parses it back before it is stored or used.
      txtSmtpPort.Text = Session.State.Server.SmtpPort.ToString();

      txtBcc.Text = Session.State.Server.EmailBcc;
      txtSubject.Text = Session.State.Server.EmailSubject;
      rbReplace.Checked = Session.State.Server.EmailSubjectReplace;
      txtReplyTo.Text = Session.State.Server.EmailReplyTo;
      txtFromName.Text = Session.State.Server.EmailFromName;
      // Preface is set from Replace, so exactly one of the two options ends up checked.
      rbPreface.Checked = !rbReplace.Checked;
    }

    /// <summary>
    /// Returns the password to show in the form, converting an unwrapped stored value into wrapped,
    /// encrypted form as a side effect.
    /// </summary>
    private string SmtpPassword(string password) {
      // An empty or null stored password is returned as is and nothing is saved.
      if (!string.IsNullOrEmpty(password)) {
        // If decryption throws, the error is swallowed and the stored text is treated as a plain
        // password, the same as a value that decrypts without the markers.
        try {
          // Encryption here and in btnOK_Click uses the same company key, so a value this form
          // saved decrypts back to its marker-wrapped text.
          string decrypted = Lib.Decrypt(password, Session.State.Company.EncryptionKey);
          // A decrypted value counts as already stored by this form only when it starts and ends
          // with the "<$encrypt$>" marker. The markers are then stripped and the inner text is the
          // password.
          if (decrypted.StartsWith("<$encrypt$>") && (decrypted.EndsWith("<$encrypt$>"))) {
            // For example, the decrypted text "<$encrypt$>secret<$encrypt$>" returns "secret".
            // Replace removes every occurrence of the marker, including any inside the password
            // itself.
            return decrypted.Replace("<$encrypt$>", "");
          }
        } catch (System.Exception) {
        }

        // A stored value without the markers is wrapped, encrypted and saved straight away while
        // the form loads. The original text is still returned, so the boxes show it unchanged.
        _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpPassword"].StringValue = Lib.Encrypt("<$encrypt$>" + password + "<$encrypt$>",
                                                                                                Session.State.Company.EncryptionKey);
        // This save happens while the dialog loads, so the rewrapped value stays stored even if
        // the user later presses Cancel.
        _settings.Save();
      }
      return password;
    }

    private void btnOK_Click(object sender, System.EventArgs e) {
      // The OK button carries DialogResult.OK, so this is reset first. Any failed check below then
      // leaves the dialog open, and only the last line closes it.
      DialogResult = DialogResult.None; // default

      // The checks stop at the first failure, so each click shows at most one message.
      if (!ValidateSmtpSettings()) {
        return;
      }
      if (!ValidateOtherOptions()) {
        return;
      }
      if (!ValidateEmails()) {
        return;
      }

      // These values are read from Session.State.Server in AddBindings and written back to it
      // here, not into _settings.
      Session.State.Server.EmailBcc = txtBcc.Text;
      Session.State.Server.EmailSubject = txtSubject.Text;
      Session.State.Server.EmailSubjectReplace = rbReplace.Checked;
      Session.State.Server.EmailReplyTo = txtReplyTo.Text;
      Session.State.Server.EmailFromName = txtFromName.Text;
      // Parsing cannot fail here because ValidateSmtpSettings has already accepted the port text.
      Session.State.Server.SmtpPort = int.Parse(txtSmtpPort.Text);
      // When a schedule is turned off, its day count is stored as 1 rather than the value shown in
      // the spinner.
      _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResReminder_DaysBeforeCheckin"].NumberValue = 
        (cbResReminderEnabled.Checked) ? updnResReminderDays.Value : 1;
      // For example, a follow-up spinner at 7 stores 7 when its checkbox is ticked and 1 when it
      // is not.
      _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.AutoEmailSettings]["ResFollowUp_DaysAfterCheckout"].NumberValue = 
        (cbResFollowupEnabled.Checked) ? updnResFollowupDays.Value : 1;

      // The password is always saved wrapped in the markers, so SmtpPassword recognises it on the
      // next load.
      _settings.ByCategoryByName[Norvedex.Pms.Business.MetaCategory.ServerSettings]["SmtpPassword"].StringValue = Lib.Encrypt("<$encrypt$>" + txtSmtpPassword.Text + "<$encrypt$>",
                                                                                                                 Session.State.Company.EncryptionKey); 
      // One save stores the day counts and the password set above, together with whatever the
      // bound controls changed in _settings.
      _settings.Save();
      // The server object is refreshed after saving, so the values set on it above are reloaded.
      Session.State.Server.Refresh();

      DialogResult = DialogResult.OK;
    }

    private bool ValidateEmails() {
      const string emailRegExPattern = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
      var emailRegEx = new Regex(emailRegExPattern);

      // Empty Reply To and BCC fields are allowed; only non-empty text is checked.
      if (!string.IsNullOrEmpty(txtReplyTo.Text) && !emailRegEx.IsMatch(txtReplyTo.Text)) {
        ShowMessage("The Reply To email address has an invalid format.");
        return false;
      }
      if (!string.IsNullOrEmpty(txtBcc.Text) && !emailRegEx.IsMatch(txtBcc.Text)) {
        ShowMessage("The BBC email address has an invalid format.");
        return false;
      }
      return true;
    }   

    private void btnSendTestEmail_Click(object sender, System.EventArgs e) {
      // ValidateOtherOptions is not called here, so the subject option does not block a test send.
      if (!ValidateSmtpSettings()) {
        return;
      }
      if (!ValidateEmails()) {
        return;
      }

      // The company email fills the prompt by default and is also passed as the sender address
      // below.
      var result = XInputBox.Show(this, "Enter recipient for test email", "Send Test Email", Session.State.Company.Email);
      if (!result.OK) {
        // canceled
        return;
      }
      string recipient = result.Text;

      if (Str.IsEmpty(recipient)) {
        ShowMessage("Please enter your email address so that we can send a test email there.");
        return;
      }

      DeliveryInfo deliverInfo;

      // An empty server name means delivery through the IIS pickup directory rather than an SMTP
      // login.
      if (Str.IsEmpty(txtSmtpServer.Text)) {
        deliverInfo = new IISPickupDirectoryInfo();
      } else {
        // The port parse relies on ValidateSmtpSettings having run at the top of this handler.
        deliverInfo = new LoginInfo(cbSsl.Checked, txtSmtpServer.Text, int.Parse(txtSmtpPort.Text), txtSmtpLogin.Text, txtSmtpPassword.Text);
      }

      try {
        // The From name, BCC and Reply To values are read straight from the boxes, so a test uses
        // values that have not been saved yet.
        Email.SendText(deliverInfo, "Congratulations! Your SMTP server is working properly.", recipient, Session.State.Company.Email, txtFromName.Text,
            "Test email sent on " + System.DateTime.Now.ToLongTimeString(), "", txtBcc.Text, txtReplyTo.Text);

        // Success here means only that SendText returned without throwing; it does not confirm
        // delivery.
        ShowMessage("A test email has been sent to " + recipient + ".\nIf you don't receive this email in a few minutes, this might indicate\nthat there is an issue with your network or SMTP server.");
      } catch (SmtpException ex) {
        // An SSL failure is recognised only by this text in the exception message, so a
        // differently worded message falls through to the generic error.
        if ((cbSsl.Checked) && (ex.Message.IndexOf("Server does not support secure connections") >= 0)) {
          ShowError("Test email failed!", "It appears that your SMTP server does not support secure SSL connections.");
        } else {
          Log.Error("Test email failed! \n" + ex.ToString());
          ShowError("Test email failed!", "Error details:\n" + ex.Message);
        }
      } catch (System.Exception ex) {
        Log.Error("Test email failed! \n" + ex.ToString());
        ShowError("Test email failed!", "Error details:\n" + ex.Message);
      }
    }

    /// <summary>
    /// Shared by OK and Send Test. The checks run in this order: port, the all-empty shortcut, the
    /// server requirement, then the password match. The all-empty return skips both the password
    /// comparison and the trimming.
    /// </summary>
    private bool ValidateSmtpSettings() {
      // validate port
      int port;
      // The port must parse as an int from 0 to 65535. For example, "587" passes, while "70000" or
      // "" fail.
      if ((!int.TryParse(txtSmtpPort.Text ?? "", out port)) || (port < 0) || (port > 65535)) {
        ShowFormValidationError("SMTP port is invalid");
        return false;
      }

      // Leaving the server, login and password all empty is accepted. The test email then uses the
      // IIS pickup directory instead.
      if (Str.IsEmpty(txtSmtpServer.Text) && Str.IsEmpty(txtSmtpLogin.Text) && Str.IsEmpty(txtSmtpPassword.Text)) {
        return true;
      }

      // A login, password or SSL setting without a server is rejected.
      if (Str.IsEmpty(txtSmtpServer.Text)) {
        if (!Str.IsEmpty(txtSmtpLogin.Text) || !Str.IsEmpty(txtSmtpPassword.Text) || (cbSsl.Checked)) {
          ShowFormValidationError(Messages.SmtpServerRequired);
          return false;
        }
      }

      // The comparison happens before trimming, so "pw " and "pw" fail to match even though the
      // password is trimmed afterwards.
      if (txtSmtpPassword.Text != txtConfirmSmtpPassword.Text) {
        ShowFormValidationError("Passwords do not match");
        return false;
      }

      // The trimmed values are written back to the boxes, so later reads, such as the test email
      // and the saved settings, see the trimmed text.
      txtSmtpServer.Text = txtSmtpServer.Text.Trim();
      // int.TryParse already accepts surrounding spaces, so " 25 " passed the check above; this
      // line makes the box show "25".
      txtSmtpPort.Text = txtSmtpPort.Text.Trim();
      txtSmtpLogin.Text = txtSmtpLogin.Text.Trim();
      // Leading and trailing spaces are removed from the password before it is used for the test
      // or saved.
      txtSmtpPassword.Text = txtSmtpPassword.Text.Trim();
      
      return true;
    }

    private bool ValidateOtherOptions() {
      // A subject that is only whitespace counts as empty when Replace is chosen. Preface accepts
      // an empty subject.
      if (rbReplace.Checked && string.IsNullOrEmpty(txtSubject.Text.Trim())) {

        // Uses MessageBox directly rather than ShowMessage, then moves focus to the subject box so
        // the replacement can be typed.
        MessageBox.Show("Please specify a replacement email subject.");
        txtSubject.Focus();
        return false;
      }

      return true;
    }

    private void txtSmtpPort_Validating(object sender, System.ComponentModel.CancelEventArgs e) {

    }

    private void cbResReminderEnabled_CheckedChanged(object sender, System.EventArgs e) {
      // Only enables or disables the spinner and leaves its value unchanged; btnOK_Click decides
      // which number is stored.
      updnResReminderDays.Enabled = cbResReminderEnabled.Checked;
    }

    private void cbResFollowupEnabled_CheckedChanged(object sender, System.EventArgs e) {
      // Same as the reminder handler, for the follow-up days spinner.
      updnResFollowupDays.Enabled = cbResFollowupEnabled.Checked;
    }

    private void linkManageReminderTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      // Opens ManageTemplates with a title and a one-item filter of the reminder template type;
      // nothing in this form reads its result.
      new ManageTemplates().ShowDialog("Scheduled Reservation Reminder Email", new TemplateType[] { TemplateType.Document_ReservSchdledReminder });
    }

    private void linkManageFollowupTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      // Same as the reminder link, filtered to the follow-up template type.
      new ManageTemplates().ShowDialog("Scheduled Reservation Follow-up Email", new TemplateType[] { TemplateType.Document_ReservSchdledFollowUp });
    }

  }
}
