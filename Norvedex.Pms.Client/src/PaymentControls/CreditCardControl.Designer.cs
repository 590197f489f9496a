using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
namespace Norvedex.Pms.Client.PaymentControls
{
    partial class CreditCardControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private XGroupBox grpPaymentInfo;
        private XGroupBox grpActions;
        private XLinkLabel lblLinkSwipeCard;
        private XLinkLabel linkClearCardData;
        private XLinkLabel linkCardOnFile;
        private XTextBox txtBankPhone;
        private XComboBox ddlCountry;
        private XTextBox txtZip;
        private XComboBox ddlState;
        private XTextBox txtCity;
        private XTextBox txtAddress;
        private XComboBox ddlCardType;
        private XTextBox txtNameOnCard;
        private HapiSecureForm txtSecurityCode;
        private HapiSecureForm txtCardNumber;
        private XButton btnPayFull;
        private XCurrencyMaskTextBox txtAmount;
        private XLabel xLabel12;
        private XLabel xLabel11;
        private XLabel xLabel10;
        private XLabel xLabel9;
        private XLabel xLabel8;
        private XLabel lblSecurityCode;
        private XLabel xLabel6;
        private XLabel xLabel5;
        private XLabel xLabel4;
        private XLabel lblAmount;
        private Timer swipeHandler;
        private DateTimePicker dateExpiration;
        private CheckBox chkCardPresent;
        private Button btnReveal;
        private XLinkLabel linkWhatsThis;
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
        #region Component Designer generated code

        /// <summary> 
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.grpPaymentInfo = new Norvedex.Common.UI.Win.XGroupBox();
            this.linkWhatsThis = new Norvedex.Common.UI.Win.XLinkLabel();
            this.btnReveal = new System.Windows.Forms.Button();
            this.chkCardPresent = new System.Windows.Forms.CheckBox();
            this.dateExpiration = new System.Windows.Forms.DateTimePicker();
            this.grpActions = new Norvedex.Common.UI.Win.XGroupBox();
            this.lblLinkSwipeCard = new Norvedex.Common.UI.Win.XLinkLabel();
            this.linkClearCardData = new Norvedex.Common.UI.Win.XLinkLabel();
            this.linkCardOnFile = new Norvedex.Common.UI.Win.XLinkLabel();
            this.txtBankPhone = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlCountry = new Norvedex.Common.UI.Win.XComboBox();
            this.txtZip = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlState = new Norvedex.Common.UI.Win.XComboBox();
            this.txtCity = new Norvedex.Common.UI.Win.XTextBox();
            this.txtAddress = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlCardType = new Norvedex.Common.UI.Win.XComboBox();
            this.txtNameOnCard = new Norvedex.Common.UI.Win.XTextBox();
            this.txtSecurityCode = new HapiSecureForm();
            this.txtCardNumber = new HapiSecureForm();                        
            this.btnPayFull = new Norvedex.Common.UI.Win.XButton();
            this.txtAmount = new Norvedex.Common.UI.Win.XCurrencyMaskTextBox();
            this.xLabel12 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel11 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel10 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel9 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel8 = new Norvedex.Common.UI.Win.XLabel();
            this.lblSecurityCode = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel6 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel5 = new Norvedex.Common.UI.Win.XLabel();
            this.xLabel4 = new Norvedex.Common.UI.Win.XLabel();
            this.lblAmount = new Norvedex.Common.UI.Win.XLabel();
            this.swipeHandler = new System.Windows.Forms.Timer( this.components );
            this.grpPaymentInfo.SuspendLayout();
            this.grpActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPaymentInfo
            // 
            this.grpPaymentInfo.AutosizeWidth = true;
            this.grpPaymentInfo.Controls.Add(this.linkWhatsThis);
            this.grpPaymentInfo.Controls.Add(this.btnReveal);
            this.grpPaymentInfo.Controls.Add(this.chkCardPresent);
            this.grpPaymentInfo.Controls.Add(this.dateExpiration);
            this.grpPaymentInfo.Controls.Add(this.grpActions);
            this.grpPaymentInfo.Controls.Add(this.txtBankPhone);
            this.grpPaymentInfo.Controls.Add(this.ddlCountry);
            this.grpPaymentInfo.Controls.Add(this.txtNameOnCard);
            this.grpPaymentInfo.Controls.Add(this.txtSecurityCode);
            this.grpPaymentInfo.Controls.Add(this.lblSecurityCode);
            this.grpPaymentInfo.Controls.Add(this.txtZip);
            this.grpPaymentInfo.Controls.Add(this.ddlState);
            this.grpPaymentInfo.Controls.Add(this.txtCity);
            this.grpPaymentInfo.Controls.Add(this.txtAddress);
            this.grpPaymentInfo.Controls.Add(this.ddlCardType);
            this.grpPaymentInfo.Controls.Add(this.txtCardNumber);                        
            this.grpPaymentInfo.Controls.Add(this.btnPayFull);
            this.grpPaymentInfo.Controls.Add(this.txtAmount);
            this.grpPaymentInfo.Controls.Add(this.xLabel12);
            this.grpPaymentInfo.Controls.Add(this.xLabel11);
            this.grpPaymentInfo.Controls.Add(this.xLabel10);
            this.grpPaymentInfo.Controls.Add(this.xLabel9);
            this.grpPaymentInfo.Controls.Add(this.xLabel8);
            this.grpPaymentInfo.Controls.Add(this.xLabel6);
            this.grpPaymentInfo.Controls.Add(this.xLabel5);
            this.grpPaymentInfo.Controls.Add(this.xLabel4);
            this.grpPaymentInfo.Controls.Add(this.lblAmount);
            this.grpPaymentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPaymentInfo.Location = new System.Drawing.Point(0, 0);
            this.grpPaymentInfo.Name = "grpPaymentInfo";
            this.grpPaymentInfo.Size = new System.Drawing.Size(578, 260);
            this.grpPaymentInfo.TabIndex = 1;
            this.grpPaymentInfo.TabStop = false;
            this.grpPaymentInfo.Text = "Enter Payment Information";

            //
            // linkWhatsThis
            //
            this.linkWhatsThis.AutoSize = true;
            this.linkWhatsThis.Enabled = false;
            this.linkWhatsThis.Location = new System.Drawing.Point(371, 74);
            this.linkWhatsThis.Name = "linkWhatsThis";
            this.linkWhatsThis.Size = new System.Drawing.Size(63, 13);
            this.linkWhatsThis.TabIndex = 1;
            this.linkWhatsThis.TabStop = true;
            this.linkWhatsThis.Text = "What's This";
            this.linkWhatsThis.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkWhatsThisLinkClicked);

            //
            // btnReveal
            // 
            this.btnReveal.Location = new System.Drawing.Point(293, 68);
            this.btnReveal.Name = "btnReveal";
            this.btnReveal.Size = new System.Drawing.Size(72, 23);
            this.btnReveal.TabIndex = 24;
            this.btnReveal.Text = "Reveal";
            this.btnReveal.UseVisualStyleBackColor = true;
            this.btnReveal.Click +=new EventHandler(BtnRevealClick);

            //                
            // chkCardPresent
            // 
            this.chkCardPresent.AutoSize = true;
            this.chkCardPresent.Location = new System.Drawing.Point(293, 47);
            this.chkCardPresent.Name = "chkCardPresent";
            this.chkCardPresent.Size = new System.Drawing.Size(87, 17);
            this.chkCardPresent.TabIndex = 23;
            this.chkCardPresent.Text = "Card Present";
            this.chkCardPresent.UseVisualStyleBackColor = true;
            this.chkCardPresent.MouseHover += new EventHandler(ChkCardPresentMouseHover);
            // 
            // dateExpiration
            // 
            this.dateExpiration.CustomFormat = "MM/yy";
            this.dateExpiration.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateExpiration.Location = new System.Drawing.Point(131, 95);
            this.dateExpiration.Name = "dateExpiration";
            this.dateExpiration.Size = new System.Drawing.Size(66, 20);
            this.dateExpiration.TabIndex = 12;
            // 
            // grpActions
            // 
            this.grpActions.AutosizeWidth = true;
            this.grpActions.Controls.Add(this.lblLinkSwipeCard);
            this.grpActions.Controls.Add(this.linkClearCardData);
            this.grpActions.Controls.Add(this.linkCardOnFile);
            this.grpActions.Location = new System.Drawing.Point(440, 20);
            this.grpActions.Name = "grpActions";
            this.grpActions.Size = new System.Drawing.Size(109, 73);
            this.grpActions.TabIndex = 22;
            this.grpActions.TabStop = false;
            this.grpActions.Text = "Actions";
            // 
            // lblLinkSwipeCard
            // 
            this.lblLinkSwipeCard.AutoSize = true;
            this.lblLinkSwipeCard.Location = new System.Drawing.Point(7, 16);
            this.lblLinkSwipeCard.Name = "lblLinkSwipeCard";
            this.lblLinkSwipeCard.Size = new System.Drawing.Size(60, 13);
            this.lblLinkSwipeCard.TabIndex = 0;
            this.lblLinkSwipeCard.TabStop = true;
            this.lblLinkSwipeCard.Text = "Swipe card";
            this.lblLinkSwipeCard.LinkClicked += new LinkLabelLinkClickedEventHandler(LblLinkSwipeCardLinkClicked);
            // 
            // linkClearCardData
            // 
            this.linkClearCardData.AutoSize = true;
            this.linkClearCardData.Location = new System.Drawing.Point(7, 48);
            this.linkClearCardData.Name = "linkClearCardData";
            this.linkClearCardData.Size = new System.Drawing.Size(79, 13);
            this.linkClearCardData.TabIndex = 2;
            this.linkClearCardData.TabStop = true;
            this.linkClearCardData.Text = "Clear card data";
            this.linkClearCardData.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkClearCardDataLinkClicked);
            // 
            // linkCardOnFile
            // 
            this.linkCardOnFile.AutoSize = true;
            this.linkCardOnFile.Enabled = false;
            this.linkCardOnFile.Location = new System.Drawing.Point(7, 32);
            this.linkCardOnFile.Name = "linkCardOnFile";
            this.linkCardOnFile.Size = new System.Drawing.Size(92, 13);
            this.linkCardOnFile.TabIndex = 1;
            this.linkCardOnFile.TabStop = true;
            this.linkCardOnFile.Text = "Select card on file";
            this.linkCardOnFile.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkCardOnFileLinkClicked);
            // 
            // txtBankPhone
            // 
            this.txtBankPhone.Location = new System.Drawing.Point(130, 219);
            this.txtBankPhone.Name = "txtBankPhone";
            this.txtBankPhone.Size = new System.Drawing.Size(143, 20);
            this.txtBankPhone.TabIndex = 21;
            // 
            // ddlCountry
            // 
            this.ddlCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlCountry.FormattingEnabled = true;
            this.ddlCountry.Location = new System.Drawing.Point(130, 193);
            this.ddlCountry.Name = "ddlCountry";
            this.ddlCountry.Size = new System.Drawing.Size(252, 21);
            this.ddlCountry.TabIndex = 20;
            this.ddlCountry.SelectedIndexChanged += new System.EventHandler(this.DdlCountrySelectedIndexChanged);
            // 
            // txtZip
            // 
            this.txtZip.Location = new System.Drawing.Point(465, 168);
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(84, 20);
            this.txtZip.TabIndex = 19;
            // 
            // ddlState
            // 
            this.ddlState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlState.FormattingEnabled = true;
            this.ddlState.Location = new System.Drawing.Point(315, 168);
            this.ddlState.Name = "ddlState";
            this.ddlState.Size = new System.Drawing.Size(144, 21);
            this.ddlState.TabIndex = 18;
            // 
            // txtCity
            // 
            this.txtCity.Location = new System.Drawing.Point(130, 168);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(179, 20);
            this.txtCity.TabIndex = 17;
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(130, 144);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(419, 20);
            this.txtAddress.TabIndex = 16;
            // 
            // ddlCardType
            // 
            this.ddlCardType.FormattingEnabled = true;
            this.ddlCardType.Location = new System.Drawing.Point(130, 45);
            this.ddlCardType.Name = "ddlCardType";
            this.ddlCardType.Size = new System.Drawing.Size(156, 21);
            this.ddlCardType.TabIndex = 11;
            this.ddlCardType.SelectedIndexChanged += new System.EventHandler(this.DdlCardTypeSelectedIndexChanged);
            // 
            // txtNameOnCard
            // 
            this.txtNameOnCard.Location = new System.Drawing.Point(130, 120);
            this.txtNameOnCard.Name = "txtNameOnCard";
            this.txtNameOnCard.Size = new System.Drawing.Size(419, 20);
            this.txtNameOnCard.TabIndex = 15;
            // 
            // txtSecurityCode
            // 
            this.txtSecurityCode.Location = new System.Drawing.Point(290, 90);
            this.txtSecurityCode.Name = "txtSecurityCode";
            this.txtSecurityCode.Size = new System.Drawing.Size(52, 40);
            this.txtSecurityCode.TabIndex = 14;
            // 
            // txtCardNumber
            // 
            this.txtCardNumber.Location = new System.Drawing.Point(130, 70);
            this.txtCardNumber.Name = "txtCardNumber";
            this.txtCardNumber.Size = new System.Drawing.Size(143, 40);
            this.txtCardNumber.TabIndex = 12;                        
            // 
            // btnPayFull
            // 
            this.btnPayFull.Location = new System.Drawing.Point(237, 18);
            this.btnPayFull.Name = "btnPayFull";
            this.btnPayFull.Size = new System.Drawing.Size(94, 23);
            this.btnPayFull.TabIndex = 11;
            this.btnPayFull.Text = "Pay In Full";
            this.btnPayFull.UseVisualStyleBackColor = true;
            this.btnPayFull.Click += new System.EventHandler(this.BtnPayFullClick);
            // 
            // txtAmount
            // 
            this.txtAmount.Amount= "0.00";
            this.txtAmount.Location = new System.Drawing.Point(131, 20);
            this.txtAmount.MaskNumberEnabled = true;
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(100, 20);
            this.txtAmount.TabIndex = 10;
            this.txtAmount.Text = "$0.00";
            // 
            // xLabel12
            // 
            this.xLabel12.AutoSize = true;
            this.xLabel12.Location = new System.Drawing.Point(15, 223);
            this.xLabel12.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel12.Name = "xLabel12";
            this.xLabel12.Size = new System.Drawing.Size(69, 13);
            this.xLabel12.TabIndex = 9;
            this.xLabel12.Text = "Bank Phone:";
            this.xLabel12.UseMnemonic = false;
            this.xLabel12.UseTransparentPainting = false;
            // 
            // xLabel11
            // 
            this.xLabel11.AutoSize = true;
            this.xLabel11.Location = new System.Drawing.Point(15, 197);
            this.xLabel11.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel11.Name = "xLabel11";
            this.xLabel11.Size = new System.Drawing.Size(76, 13);
            this.xLabel11.TabIndex = 8;
            this.xLabel11.Text = "Billing Country:";
            this.xLabel11.UseMnemonic = false;
            this.xLabel11.UseTransparentPainting = false;
            // 
            // xLabel10
            // 
            this.xLabel10.AutoSize = true;
            this.xLabel10.Location = new System.Drawing.Point(15, 172);
            this.xLabel10.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel10.Name = "xLabel10";
            this.xLabel10.Size = new System.Drawing.Size(109, 13);
            this.xLabel10.TabIndex = 7;
            this.xLabel10.Text = "Billing City, State, Zip:";
            this.xLabel10.UseMnemonic = false;
            this.xLabel10.UseTransparentPainting = false;
            // 
            // xLabel9
            // 
            this.xLabel9.AutoSize = true;
            this.xLabel9.Location = new System.Drawing.Point(15, 148);
            this.xLabel9.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel9.Name = "xLabel9";
            this.xLabel9.Size = new System.Drawing.Size(109, 13);
            this.xLabel9.TabIndex = 6;
            this.xLabel9.Text = "Billing Street Address:";
            this.xLabel9.UseMnemonic = false;
            this.xLabel9.UseTransparentPainting = false;
            // 
            // xLabel8
            // 
            this.xLabel8.AutoSize = true;
            this.xLabel8.Location = new System.Drawing.Point(15, 124);
            this.xLabel8.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel8.Name = "xLabel8";
            this.xLabel8.Size = new System.Drawing.Size(78, 13);
            this.xLabel8.TabIndex = 5;
            this.xLabel8.Text = "Name on Card:";
            this.xLabel8.UseMnemonic = false;
            this.xLabel8.UseTransparentPainting = false;
            // 
            // lblSecurityCode
            // 
            this.lblSecurityCode.AutoSize = true;
            this.lblSecurityCode.Location = new System.Drawing.Point(211, 99);
            this.lblSecurityCode.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblSecurityCode.Name = "lblSecurityCode";
            this.lblSecurityCode.Size = new System.Drawing.Size(76, 13);
            this.lblSecurityCode.TabIndex = 4;
            this.lblSecurityCode.Text = "Security Code:";
            this.lblSecurityCode.UseMnemonic = false;
            this.lblSecurityCode.UseTransparentPainting = false;
            // 
            // xLabel6
            // 
            this.xLabel6.AutoSize = true;
            this.xLabel6.Location = new System.Drawing.Point(15, 99);
            this.xLabel6.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel6.Name = "xLabel6";
            this.xLabel6.Size = new System.Drawing.Size(82, 13);
            this.xLabel6.TabIndex = 3;
            this.xLabel6.Text = "Expiration Date:";
            this.xLabel6.UseMnemonic = false;
            this.xLabel6.UseTransparentPainting = false;
            // 
            // xLabel5
            // 
            this.xLabel5.AutoSize = true;
            this.xLabel5.Location = new System.Drawing.Point(15, 74);
            this.xLabel5.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel5.Name = "xLabel5";
            this.xLabel5.Size = new System.Drawing.Size(72, 13);
            this.xLabel5.TabIndex = 2;
            this.xLabel5.Text = "Credit Card #:";
            this.xLabel5.UseMnemonic = false;
            this.xLabel5.UseTransparentPainting = false;
            // 
            // xLabel4
            // 
            this.xLabel4.AutoSize = true;
            this.xLabel4.Location = new System.Drawing.Point(15, 49);
            this.xLabel4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel4.Name = "xLabel4";
            this.xLabel4.Size = new System.Drawing.Size(59, 13);
            this.xLabel4.TabIndex = 1;
            this.xLabel4.Text = "Card Type:";
            this.xLabel4.UseMnemonic = false;
            this.xLabel4.UseTransparentPainting = false;
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(15, 24);
            this.lblAmount.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(46, 13);
            this.lblAmount.TabIndex = 0;
            this.lblAmount.Text = "Amount:";
            this.lblAmount.UseMnemonic = false;
            this.lblAmount.UseTransparentPainting = false;
            // 
            // swipeHandler
            //            
            this.swipeHandler.Interval = 1000;
            this.swipeHandler.Tick += new System.EventHandler(this.SwipeHandlerTick);
            // 
            // CreditCardControl
            //                               
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpPaymentInfo);
            this.Name = "CreditCardControl";
            this.Size = new System.Drawing.Size(578, 260);
            this.grpPaymentInfo.ResumeLayout(false);
            this.grpPaymentInfo.PerformLayout();
            this.grpActions.ResumeLayout(false);
            this.grpActions.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
