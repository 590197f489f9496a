using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
namespace Norvedex.Pms.Client
{
	#region Class RateTypeEdit

	partial class RateTypeEdit
	{
        #region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblName = new Norvedex.Common.UI.Win.XLabel();
            this.txtName = new Norvedex.Common.UI.Win.XTextBox();
            this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
            this.ddlTaxPlan = new Norvedex.Common.UI.Win.XComboBox();
            this.grpOnline = new Norvedex.Common.UI.Win.XGroupBox();
            this.txtGdsPropertyCode = new Norvedex.Common.UI.Win.XTextBox();
            this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
            this.cbGds = new System.Windows.Forms.CheckBox();
            this.tblWebervationsOptions = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.linkClearWebervationsQueue = new Norvedex.Common.UI.Win.XLinkLabel();
            this.cbEnableWebervationsDownloads = new Norvedex.Common.UI.Win.XCheckBox();
            this.tblWebervationsLogin = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblWebUserName = new Norvedex.Common.UI.Win.XLabel();
            this.txtWebUserName = new Norvedex.Common.UI.Win.XTextBox();
            this.txtWebPassword = new Norvedex.Common.UI.Win.XTextBox();
            this.lblWebPassword = new Norvedex.Common.UI.Win.XLabel();
            this.cbWebervations = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbBookingEngine = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbNetRate = new Norvedex.Common.UI.Win.XCheckBox();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.tblNameTaxPlan = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.grpMinStay = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.rbArrival = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbFloating = new Norvedex.Common.UI.Win.XRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpOnline.SuspendLayout();
            this.tblWebervationsOptions.SuspendLayout();
            this.tblWebervationsLogin.SuspendLayout();
            this.tblNameTaxPlan.SuspendLayout();
            this.grpMinStay.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(0, 7);
            this.lblName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(88, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Rate Type Name";
            this.lblName.UseMnemonic = false;
            this.lblName.UseTransparentPainting = false;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(120, 3);
            this.txtName.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(225, 20);
            this.txtName.TabIndex = 0;
            this.ruleValidationProvider.SetValidateRules(this.txtName, true);
            // 
            // xLabel2
            // 
            this.xLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel2.AutoSize = true;
            this.xLabel2.Location = new System.Drawing.Point(0, 34);
            this.xLabel2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel2.Name = "xLabel2";
            this.xLabel2.Size = new System.Drawing.Size(49, 13);
            this.xLabel2.TabIndex = 2;
            this.xLabel2.Text = "Tax Plan";
            this.xLabel2.UseMnemonic = false;
            this.xLabel2.UseTransparentPainting = false;
            // 
            // ddlTaxPlan
            // 
            this.ddlTaxPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ddlTaxPlan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTaxPlan.FormattingEnabled = true;
            this.ddlTaxPlan.Location = new System.Drawing.Point(120, 30);
            this.ddlTaxPlan.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.ddlTaxPlan.Name = "ddlTaxPlan";
            this.ddlTaxPlan.Size = new System.Drawing.Size(225, 21);
            this.ddlTaxPlan.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.ddlTaxPlan, true);
            // 
            // grpOnline
            // 
            this.grpOnline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOnline.AutosizeWidth = true;
            this.grpOnline.Controls.Add(this.txtGdsPropertyCode);
            this.grpOnline.Controls.Add(this.xLabel1);
            this.grpOnline.Controls.Add(this.cbGds);
            this.grpOnline.Controls.Add(this.tblWebervationsOptions);
            this.grpOnline.Controls.Add(this.tblWebervationsLogin);
            this.grpOnline.Controls.Add(this.cbWebervations);
            this.grpOnline.Controls.Add(this.cbBookingEngine);
            this.grpOnline.Controls.Add(this.cbNetRate);
            this.grpOnline.Location = new System.Drawing.Point(12, 147);
            this.grpOnline.Name = "grpOnline";
            this.grpOnline.Size = new System.Drawing.Size(345, 177);
            this.grpOnline.TabIndex = 4;
            this.grpOnline.TabStop = false;
            this.grpOnline.Text = "Enable Online Reservations via";
            // 
            // txtGdsPropertyCode
            // 
            this.txtGdsPropertyCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGdsPropertyCode.Enabled = false;
            this.txtGdsPropertyCode.Location = new System.Drawing.Point(131, 144);
            this.txtGdsPropertyCode.Name = "txtGdsPropertyCode";
            this.txtGdsPropertyCode.Size = new System.Drawing.Size(91, 20);
            this.txtGdsPropertyCode.TabIndex = 11;
            this.ruleValidationProvider.SetValidateRules(this.txtGdsPropertyCode, true);
            // 
            // xLabel1
            // 
            this.xLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(25, 148);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(100, 13);
            this.xLabel1.TabIndex = 10;
            this.xLabel1.Text = "GDS Property Code";
            this.xLabel1.UseMnemonic = false;
            this.xLabel1.UseTransparentPainting = false;
            // 
            // cbGds
            // 
            this.cbGds.AutoSize = true;
            this.cbGds.Location = new System.Drawing.Point(7, 124);
            this.cbGds.Name = "cbGds";
            this.cbGds.Size = new System.Drawing.Size(180, 17);
            this.cbGds.TabIndex = 9;
            this.cbGds.Text = "Global Distribution System (GDS)";
            this.cbGds.UseVisualStyleBackColor = true;
            this.cbGds.CheckedChanged += new System.EventHandler(this.CbGdsCheckedChanged);
            // 
            // tblWebervationsOptions
            // 
            this.tblWebervationsOptions.ColumnCount = 2;
            this.tblWebervationsOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 56.94444F));
            this.tblWebervationsOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 43.05556F));
            this.tblWebervationsOptions.Controls.Add(this.linkClearWebervationsQueue, 0, 0);
            this.tblWebervationsOptions.Controls.Add(this.cbEnableWebervationsDownloads, 0, 0);
            this.tblWebervationsOptions.Enabled = false;
            this.tblWebervationsOptions.Location = new System.Drawing.Point(120, 62);
            this.tblWebervationsOptions.Name = "tblWebervationsOptions";
            this.tblWebervationsOptions.RowCount = 1;
            this.tblWebervationsOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblWebervationsOptions.Size = new System.Drawing.Size(216, 22);
            this.tblWebervationsOptions.TabIndex = 8;
            // 
            // linkClearWebervationsQueue
            // 
            this.linkClearWebervationsQueue.AutoSize = true;
            this.linkClearWebervationsQueue.Location = new System.Drawing.Point(125, 4);
            this.linkClearWebervationsQueue.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.linkClearWebervationsQueue.Name = "linkClearWebervationsQueue";
            this.linkClearWebervationsQueue.Size = new System.Drawing.Size(64, 13);
            this.linkClearWebervationsQueue.TabIndex = 12;
            this.linkClearWebervationsQueue.TabStop = true;
            this.linkClearWebervationsQueue.Text = "Clear queue";
            this.linkClearWebervationsQueue.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClearWebervationsQueue_LinkClicked);
            // 
            // cbEnableWebervationsDownloads
            // 
            this.cbEnableWebervationsDownloads.AutoSize = true;
            this.cbEnableWebervationsDownloads.Location = new System.Drawing.Point(3, 3);
            this.cbEnableWebervationsDownloads.Name = "cbEnableWebervationsDownloads";
            this.cbEnableWebervationsDownloads.Size = new System.Drawing.Size(113, 16);
            this.cbEnableWebervationsDownloads.TabIndex = 10;
            this.cbEnableWebervationsDownloads.Text = "Enable downloads";
            this.cbEnableWebervationsDownloads.UseVisualStyleBackColor = true;
            // 
            // tblWebervationsLogin
            // 
            this.tblWebervationsLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tblWebervationsLogin.ColumnCount = 4;
            this.tblWebervationsLogin.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblWebervationsLogin.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblWebervationsLogin.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblWebervationsLogin.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblWebervationsLogin.Controls.Add(this.lblWebUserName, 0, 0);
            this.tblWebervationsLogin.Controls.Add(this.txtWebUserName, 1, 0);
            this.tblWebervationsLogin.Controls.Add(this.txtWebPassword, 3, 0);
            this.tblWebervationsLogin.Controls.Add(this.lblWebPassword, 2, 0);
            this.tblWebervationsLogin.Location = new System.Drawing.Point(25, 90);
            this.tblWebervationsLogin.Name = "tblWebervationsLogin";
            this.tblWebervationsLogin.RowCount = 1;
            this.tblWebervationsLogin.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblWebervationsLogin.Size = new System.Drawing.Size(314, 27);
            this.tblWebervationsLogin.TabIndex = 7;
            // 
            // lblWebUserName
            // 
            this.lblWebUserName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWebUserName.AutoSize = true;
            this.lblWebUserName.Location = new System.Drawing.Point(0, 7);
            this.lblWebUserName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblWebUserName.Name = "lblWebUserName";
            this.lblWebUserName.Size = new System.Drawing.Size(58, 13);
            this.lblWebUserName.TabIndex = 0;
            this.lblWebUserName.Text = "Username:";
            this.lblWebUserName.UseMnemonic = false;
            this.lblWebUserName.UseTransparentPainting = false;
            // 
            // txtWebUserName
            // 
            this.txtWebUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWebUserName.Location = new System.Drawing.Point(64, 3);
            this.txtWebUserName.Name = "txtWebUserName";
            this.txtWebUserName.Size = new System.Drawing.Size(91, 20);
            this.txtWebUserName.TabIndex = 7;
            this.ruleValidationProvider.SetValidateRules(this.txtWebUserName, true);
            // 
            // txtWebPassword
            // 
            this.txtWebPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWebPassword.Location = new System.Drawing.Point(220, 3);
            this.txtWebPassword.Name = "txtWebPassword";
            this.txtWebPassword.PasswordChar = '●';
            this.txtWebPassword.Size = new System.Drawing.Size(91, 20);
            this.txtWebPassword.TabIndex = 8;
            this.txtWebPassword.UseSystemPasswordChar = true;
            this.ruleValidationProvider.SetValidateRules(this.txtWebPassword, true);
            // 
            // lblWebPassword
            // 
            this.lblWebPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWebPassword.AutoSize = true;
            this.lblWebPassword.Location = new System.Drawing.Point(158, 7);
            this.lblWebPassword.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblWebPassword.Name = "lblWebPassword";
            this.lblWebPassword.Size = new System.Drawing.Size(56, 13);
            this.lblWebPassword.TabIndex = 3;
            this.lblWebPassword.Text = "Password:";
            this.lblWebPassword.UseMnemonic = false;
            this.lblWebPassword.UseTransparentPainting = false;
            // 
            // cbWebervations
            // 
            this.cbWebervations.AutoSize = true;
            this.cbWebervations.Location = new System.Drawing.Point(7, 66);
            this.cbWebervations.Name = "cbWebervations";
            this.cbWebervations.Size = new System.Drawing.Size(92, 17);
            this.cbWebervations.TabIndex = 6;
            this.cbWebervations.Text = "Webervations";
            this.cbWebervations.UseVisualStyleBackColor = true;
            // 
            // cbBookingEngine
            // 
            this.cbBookingEngine.AutoSize = true;
            this.cbBookingEngine.Location = new System.Drawing.Point(7, 43);
            this.cbBookingEngine.Name = "cbBookingEngine";
            this.cbBookingEngine.Size = new System.Drawing.Size(160, 17);
            this.cbBookingEngine.TabIndex = 5;
            this.cbBookingEngine.Text = "MelleRix Booking Engine";
            this.cbBookingEngine.UseVisualStyleBackColor = true;
            // 
            // cbNetRate
            // 
            this.cbNetRate.AutoSize = true;
            this.cbNetRate.Location = new System.Drawing.Point(7, 20);
            this.cbNetRate.Name = "cbNetRate";
            this.helpProvider.SetShowHelp(this.cbNetRate, true);
            this.cbNetRate.Size = new System.Drawing.Size(229, 17);
            this.cbNetRate.TabIndex = 4;
            this.cbNetRate.Text = "BedandBreakfast.com Online Reservations";
            this.cbNetRate.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(201, 330);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(282, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // tblNameTaxPlan
            // 
            this.tblNameTaxPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblNameTaxPlan.ColumnCount = 2;
            this.tblNameTaxPlan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tblNameTaxPlan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblNameTaxPlan.Controls.Add(this.lblName, 0, 0);
            this.tblNameTaxPlan.Controls.Add(this.txtName, 1, 0);
            this.tblNameTaxPlan.Controls.Add(this.xLabel2, 0, 1);
            this.tblNameTaxPlan.Controls.Add(this.ddlTaxPlan, 1, 1);
            this.tblNameTaxPlan.Location = new System.Drawing.Point(12, 12);
            this.tblNameTaxPlan.Name = "tblNameTaxPlan";
            this.tblNameTaxPlan.RowCount = 2;
            this.tblNameTaxPlan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNameTaxPlan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNameTaxPlan.Size = new System.Drawing.Size(345, 55);
            this.tblNameTaxPlan.TabIndex = 0;
            // 
            // grpMinStay
            // 
            this.grpMinStay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMinStay.Columns = 1;
            this.grpMinStay.Controls.Add(this.rbArrival);
            this.grpMinStay.Controls.Add(this.rbFloating);
            this.grpMinStay.Location = new System.Drawing.Point(12, 73);
            this.grpMinStay.Name = "grpMinStay";
            this.grpMinStay.SelectedIndex = -1;
            this.grpMinStay.SelectedValue = null;
            this.grpMinStay.Size = new System.Drawing.Size(345, 66);
            this.grpMinStay.TabIndex = 2;
            this.grpMinStay.TabStop = false;
            this.grpMinStay.Text = "Minimum Stay settings";
            // 
            // rbArrival
            // 
            this.rbArrival.AutoSize = true;
            this.rbArrival.Location = new System.Drawing.Point(13, 20);
            this.rbArrival.Name = "rbArrival";
            this.rbArrival.Size = new System.Drawing.Size(54, 17);
            this.rbArrival.TabIndex = 3;
            this.rbArrival.TabStop = true;
            this.rbArrival.Text = "Arrival";
            this.rbArrival.UseVisualStyleBackColor = true;
            // 
            // rbFloating
            // 
            this.rbFloating.AutoSize = true;
            this.rbFloating.Location = new System.Drawing.Point(13, 37);
            this.rbFloating.Name = "rbFloating";
            this.rbFloating.Size = new System.Drawing.Size(62, 17);
            this.rbFloating.TabIndex = 2;
            this.rbFloating.TabStop = true;
            this.rbFloating.Text = "Floating";
            this.rbFloating.UseVisualStyleBackColor = true;
            // 
            // RateTypeEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(368, 368);
            this.Controls.Add(this.tblNameTaxPlan);
            this.Controls.Add(this.grpMinStay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpOnline);
            this.MaximumSize = new System.Drawing.Size(376, 395);
            this.MinimumSize = new System.Drawing.Size(376, 395);
            this.Name = "RateTypeEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftRightDownUpTabScheme);
            this.Text = "`";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RateTypeEdit_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpOnline.ResumeLayout(false);
            this.grpOnline.PerformLayout();
            this.tblWebervationsOptions.ResumeLayout(false);
            this.tblWebervationsOptions.PerformLayout();
            this.tblWebervationsLogin.ResumeLayout(false);
            this.tblWebervationsLogin.PerformLayout();
            this.tblNameTaxPlan.ResumeLayout(false);
            this.tblNameTaxPlan.PerformLayout();
            this.grpMinStay.ResumeLayout(false);
            this.grpMinStay.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
        #region RateTypeEdit.Properties


		#region SelectedRateType
        private Norvedex.Pms.Business.RateType _selRateType;
        private const int MaxDatesDisplay = 20;

        public Business.RateType SelectedRateType
        {
            get { return _selRateType; }
            set
            {
                if (_selRateType != value)
                {
                    _selRateType = value;
                    AddBindings();
                }
            }
        }
		#endregion

        #endregion RateTypeEdit.Properties
        #region RateTypeEdit.Controls
		private System.ComponentModel.IContainer components;
		private XLabel lblName;
		private XTextBox txtName;
		private XLabel xLabel2;
		private XComboBox ddlTaxPlan;
		private XGroupBox grpOnline;
		private XTextBox txtGdsPropertyCode;
		private XLabel xLabel1;
		private System.Windows.Forms.CheckBox cbGds;
		private XCheckBox cbEnableWebervationsDownloads;
		private XLabel lblWebPassword;
		private XLabel lblWebUserName;
		private XLinkLabel linkClearWebervationsQueue;
		private XTextBox txtWebPassword;
		private XTextBox txtWebUserName;
		private XTableLayoutPanel tblWebervationsLogin;
		private XTableLayoutPanel tblWebervationsOptions;
		private XTableLayoutPanel tblNameTaxPlan;
		private XCheckBox cbWebervations;
		private XCheckBox cbBookingEngine;
		private XCheckBox cbNetRate;
		private XButton btnOK;
		private XButton btnCancel;
		private XRadioGroupBox grpMinStay;
		private XRadioButton rbArrival;
		private XRadioButton rbFloating;
        #endregion RateTypeEdit.Controls
        #region RateTypeEdit.Members

        private readonly TaxPlanCollection _taxPlans;
	    private readonly MetaAttributeCollection _settings;

	    private readonly decimal _evdariaRate;

		#endregion RateTypeEdit.Members

	    #endregion Methods
	}

	#endregion Class RateTypeEdit
}
