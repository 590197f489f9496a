/*
 * Edits the global online-reservation settings: notification emails and SMS numbers, guest
 * policies, advance-booking rules and stay limits. ShowPopup loads the PropertySettings and
 * DistributionSettings attributes and hands them to LoadSettings, which binds them to the
 * controls, raises any zero limit to 1 and syncs the dropdowns' enabled state. btnOK_Click
 * validates the email and phone text and writes the advance-booking and SMS values. It then saves
 * the collection, re-initializes Session so it picks up the stored settings, and calls Save.
 * Cancel never reaches _settings.Save, so nothing is stored then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Norvedex.Common.UI.Win;

using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{

public class SettingsDistributionGlobal : PmsForm
{
	/// <summary>
	/// Set by LoadSettings and later read by BindAdvanceResSettings, ParseAdvanceResSettings and
	/// btnOK_Click, so LoadSettings must run before the dialog is shown.
	/// </summary>
	private MetaAttributeCollection _settings;

	public SettingsDistributionGlobal() : base()
	{
		InitializeComponent();

		// Reads the saved layout from Session.UserSettings, which is assigned only by
		// Session.Login, so the dialog expects a logged-in user.
		LoadFormPositions("SettingsDistribGlobalPositions", Session.UserSettings);
	}

	private void LoadSettings(MetaAttributeCollection settings)
	{
		// Must be assigned before BindAdvanceResSettings runs below, because that method reads
		// _settings, not the parameter.
		_settings = settings;
				
		DefaultBind(txtNotificationEmails, settings.ByCategoryByName[MetaCategory.DistributionSettings]["NotificationEmails"], "StringValue");

		// Unlike the other settings, the SMS list is not bound. It is read through Ensure here and
		// written back by SetOrCreate in ParseAdvanceResSettings.
		MetaAttribute attr = MetaAttribute.Ensure(Session.State.Token,
			MetaCategory.DistributionSettings, "NotificationSMSes", string.Empty);
		txtNotificationSMSes.Text = attr.StringValue;

		BindPolicyRadioButtons(panHandicap,rbHandicapYes,rbHandicapNo,rbHandicapLimited,settings.ByCategoryByName[MetaCategory.PropertySettings]["HandicapAccess"]);
		BindPolicyRadioButtons(panSmoking,rbSmokingYes,rbSmokingNo,rbSmokingLimited,settings.ByCategoryByName[MetaCategory.PropertySettings]["AllowSmoking"]);
		BindPolicyRadioButtons(panPets,rbPetsYes,rbPetsNo,rbPetsLimited,settings.ByCategoryByName[MetaCategory.PropertySettings]["AllowPets"]);
		BindPolicyRadioButtons(panKids,rbKidsYes,rbKidsNo,rbKidsLimited,settings.ByCategoryByName[MetaCategory.PropertySettings]["AllowChildren"]);

		ddlMinKidAge.DisplayMember = "Value";
		ddlMinKidAge.ValueMember = "Key";
		ddlMinKidAge.DataSource = EnumHelper.ChildAge;
		DefaultBind(ddlMinKidAge,settings.ByCategoryByName[MetaCategory.PropertySettings]["ChildMinimumAge"],"NumberValueInt");

		BindAdvanceResSettings();

		// Collects one message per limit that had to be raised; the dialog shows it only when at
		// least one was raised.
		List<string> sBuf = new List<string>();
		// Zero or negative limits are raised to 1 before the up-down controls are bound. Both
		// controls have a minimum of 1, so this keeps the bound value inside their range.
		if ( settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxLengthOfStay"].NumberValueInt <= 0 ) {
			sBuf.Add ( "{0}. The Maximum Length of Stay was 0 and it should be at least set to 1 day." + Environment.NewLine );
			settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxLengthOfStay"].NumberValueInt = 1;
		}
		if ( settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxDaysToCheckin"].NumberValueInt <= 0 ) {
			sBuf.Add ( "{0}. The Maximum time to accept reservation in the future was 0 and should be at least set to 1 day." + Environment.NewLine );
			settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxDaysToCheckin"].NumberValueInt = 1;
		}

		// Each message holds a {0} placeholder, which is filled with a running number, so two
		// problems show as "1." and "2.".
		if ( sBuf.Count > 0 ) {
			int number = 1;
			StringBuilder sMes = new StringBuilder();
			sBuf.ForEach(
				delegate ( string mes ) {
					sMes.Append ( string.Format ( mes, number++ ) );
				}
			);
			MessageBox.Show( this, sMes.ToString(), "Minimum settings required.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
		}

		// The raised values stay in _settings, so they are stored only if the user then presses
		// OK.
		DefaultBind(updnMaxLength, settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxLengthOfStay"],"NumberValueInt");
		DefaultBind(updnFutureDays,settings.ByCategoryByName[MetaCategory.DistributionSettings]["MaxDaysToCheckin"],"NumberValueInt");

		// Setting Checked while binding may not raise CheckedChanged, so both handlers are called
		// once to make each dropdown's enabled state match its radio button.
		rbKidsLimited_CheckedChanged(null,null);
		rbAdvance_CheckedChanged(null,null);
	}

	private void BindAdvanceResSettings()
	{
		// MinDaysToCheckin is read through NumberValue.Value, so a setting with no number throws
		// here rather than defaulting to same-day booking.
		int min = (int) _settings.ByCategoryByName[MetaCategory.DistributionSettings]["MinDaysToCheckin"].NumberValue.Value;

		// Only exactly 0 means same-day. A negative minimum checks rbAdvance, but the min > 0 test
		// below then sets no dropdown index.
		if (min == 0 )
			rbSameDay.Checked = true;
		else
			rbAdvance.Checked = true;

		ddlAdvance.DisplayMember = "Value";
		ddlAdvance.ValueMember = "Key";
		ddlAdvance.DataSource = EnumHelper.DaysBeforeCheckin;
		// The advance list maps index i to i+1 days, so a stored minimum of 3 selects index 2.
		// ParseAdvanceResSettings applies the reverse mapping, and both depend on
		// DaysBeforeCheckin starting at one day.
		if (min > 0)
			ddlAdvance.SelectedIndex = min-1;
	}

	/// <summary>
	/// Called only from btnOK_Click, after both validations have passed.
	/// </summary>
	private void ParseAdvanceResSettings()
	{
		// Same-day booking is saved as 0. Otherwise the selected index plus one is saved, so index
		// 0 becomes 1 day.
		_settings.ByCategoryByName[MetaCategory.DistributionSettings]["MinDaysToCheckin"].NumberValueInt = rbSameDay.Checked ? 0 : ddlAdvance.SelectedIndex+1;
		// The SMS text is stored through SetOrCreate with the session token, not through
		// _settings.Save.
		MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.DistributionSettings, "NotificationSMSes", txtNotificationSMSes.Text);
	}

	private void BindPolicyRadioButtons(XRadioGroupPanel radioPanel, XRadioButton buttonYes, XRadioButton buttonNo, XRadioButton buttonLimited, MetaAttribute attribute)
	{
		// The Tag on each radio button is the PropertyDetailOption name, which is the StringValue
		// the panel reads and writes through the binding.
		buttonYes.Tag = PropertyDetailOption.Yes.ToString();
		buttonNo.Tag = PropertyDetailOption.No.ToString();
		buttonLimited.Tag = PropertyDetailOption.Limited.ToString();
		// The panel's bound StringValue picks the button whose Tag matches, so a stored "Limited"
		// selects the third button.
		DefaultBind(radioPanel, attribute, "StringValue");
	}

	/// <summary>
	/// The wait cursor is only reset if loading and showing the dialog finish without throwing.
	/// </summary>
	public static void ShowPopup(Control owner)
	{
		// Shows the wait cursor while the attributes load from the server.
		owner.Cursor = Cursors.WaitCursor;
		using ( SettingsDistributionGlobal dlg = new SettingsDistributionGlobal() ) {
			dlg.LoadSettings( MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria(Session.State.Token,
				new MetaCategory[] { MetaCategory.PropertySettings, MetaCategory.DistributionSettings } ) ) );
			// Blocks until the dialog closes. OK, Cancel and closing the window all return here
			// before the using block disposes the form.
			dlg.ShowDialog(owner);
		}
		owner.Cursor = Cursors.Default;
	}

	private void rbAdvance_CheckedChanged(object sender, EventArgs e)
	{
		// Keeps the days dropdown usable only while advance booking is chosen.
		ddlAdvance.Enabled = rbAdvance.Checked;
	}

	private void rbKidsLimited_CheckedChanged(object sender, EventArgs e)
	{
		// Keeps the minimum-age dropdown usable only while the Limited option for children is
		// chosen.
		ddlMinKidAge.Enabled = rbKidsLimited.Checked;
	}

	private void btnOK_Click(object sender, EventArgs e)
	{

		// Validate Settings
		// Email Validation
		if ( !Common.Str.IsEmpty(this.txtNotificationEmails.Text) ) {
			// Addresses are separated by semicolons. Each part is trimmed before it is checked, so
			// an empty part left by a trailing ';' goes to ValidateEmail as an empty string.
			string[] emailAddresses = this.txtNotificationEmails.Text.Trim().Split(';');
			foreach (string s in emailAddresses) {
				if (!Common.Lib.ValidateEmail( s.Trim() )) {
					ShowFormValidationError(Messages.InvalidEmail);
					// Setting DialogResult to None keeps the dialog open after a failed check.
					this.DialogResult = DialogResult.None;
					return;
				}
			}
		}
		// Phone Validation
		if ( !Common.Str.IsEmpty(this.txtNotificationSMSes.Text) &&
		     !Regex.IsMatch(txtNotificationSMSes.Text, @"^[\d\s]+$") ) {
			// Only digits and whitespace pass. "512 555 1111" is accepted, but "512-555-1111" or
			// "+15125551111" shows the error and keeps the dialog open.
			ShowFormValidationError(Messages.InvalidPhone);
			this.DialogResult = DialogResult.None;
			return;
		}

		// MinDaysToCheckin and the SMS attribute are written only once validation has passed.
		ParseAdvanceResSettings();

		// The session is reinitialised after saving so that it picks up the stored settings.
		_settings.Save();

		// Reload settings
		Session.Initialize(Session.ServerName,Session.ServerPortNumber);

		// Runs last, after the attributes are stored and Session has re-read the server settings.
		Save();
	}

	protected override void Dispose( bool disposing )
	{
		// Designer components are released only on an explicit Dispose, not from a finalizer.
		if( disposing && (components != null) ) {
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Builds the control tree and wires three handlers: CheckedChanged on rbAdvance and
	/// rbKidsLimited, and Click on btnOK. The up-down controls allow 1 to 730 days ahead and a 1 to
	/// 365 day stay, which is why LoadSettings raises stored zeros to 1.
	/// </summary>
	private void InitializeComponent()
	{
		this.tblLayoutMain = new Norvedex.Common.UI.Win.XTableLayoutPanel();
		this.lblInstructions = new Norvedex.Common.UI.Win.XLabel();
		this.grpLengthOfStay = new Norvedex.Common.UI.Win.XRadioGroupBox();
		this.panMaxAdvance = new Norvedex.Common.UI.Win.XPanel();
		this.updnFutureDays = new Norvedex.Common.UI.Win.XNumericUpDown();
		this.lblFuture = new Norvedex.Common.UI.Win.XLabel();
		this.panMaxLength = new Norvedex.Common.UI.Win.XPanel();
		this.updnMaxLength = new Norvedex.Common.UI.Win.XNumericUpDown();
		this.lblMaxLength = new Norvedex.Common.UI.Win.XLabel();
		this.grpNotifications = new Norvedex.Common.UI.Win.XRadioGroupBox();
		this.lblNotificationSMSes = new Norvedex.Common.UI.Win.XLabel();
		this.txtNotificationSMSes = new Norvedex.Common.UI.Win.XTextBox();
		this.txtNotificationEmails = new Norvedex.Common.UI.Win.XTextBox();
		this.lblNotification = new Norvedex.Common.UI.Win.XLabel();
		this.grpAdvance = new Norvedex.Common.UI.Win.XRadioGroupBox();
		this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
		this.rbSameDay = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbAdvance = new Norvedex.Common.UI.Win.XRadioButton();
		this.ddlAdvance = new Norvedex.Common.UI.Win.XComboBox();
		this.lblAdvance = new Norvedex.Common.UI.Win.XLabel();
		this.grpPolicies = new Norvedex.Common.UI.Win.XGroupBox();
		this.tblPolicies = new Norvedex.Common.UI.Win.XTableLayoutPanel();
		this.lblHandicap = new Norvedex.Common.UI.Win.XLabel();
		this.lblSmoking = new Norvedex.Common.UI.Win.XLabel();
		this.lblPets = new Norvedex.Common.UI.Win.XLabel();
		this.lblKids = new Norvedex.Common.UI.Win.XLabel();
		this.panHandicap = new Norvedex.Common.UI.Win.XRadioGroupPanel();
		this.rbHandicapYes = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbHandicapNo = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbHandicapLimited = new Norvedex.Common.UI.Win.XRadioButton();
		this.panSmoking = new Norvedex.Common.UI.Win.XRadioGroupPanel();
		this.rbSmokingYes = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbSmokingNo = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbSmokingLimited = new Norvedex.Common.UI.Win.XRadioButton();
		this.panPets = new Norvedex.Common.UI.Win.XRadioGroupPanel();
		this.rbPetsYes = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbPetsNo = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbPetsLimited = new Norvedex.Common.UI.Win.XRadioButton();
		this.panKids = new Norvedex.Common.UI.Win.XRadioGroupPanel();
		this.ddlMinKidAge = new Norvedex.Common.UI.Win.XComboBox();
		this.rbKidsLimited = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbKidsYes = new Norvedex.Common.UI.Win.XRadioButton();
		this.rbKidsNo = new Norvedex.Common.UI.Win.XRadioButton();
		this.tblBottom = new Norvedex.Common.UI.Win.XTableLayoutPanel();
		this.btnCancel = new Norvedex.Common.UI.Win.XButton();
		this.btnOK = new Norvedex.Common.UI.Win.XButton();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
		this.tblLayoutMain.SuspendLayout();
		this.grpLengthOfStay.SuspendLayout();
		this.panMaxAdvance.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.updnFutureDays)).BeginInit();
		this.panMaxLength.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.updnMaxLength)).BeginInit();
		this.grpNotifications.SuspendLayout();
		this.grpAdvance.SuspendLayout();
		this.xTableLayoutPanel1.SuspendLayout();
		this.grpPolicies.SuspendLayout();
		this.tblPolicies.SuspendLayout();
		this.panHandicap.SuspendLayout();
		this.panSmoking.SuspendLayout();
		this.panPets.SuspendLayout();
		this.panKids.SuspendLayout();
		this.tblBottom.SuspendLayout();
		this.SuspendLayout();
		// 
		// tblLayoutMain
		// 
		this.tblLayoutMain.AutoSize = true;
		this.tblLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.tblLayoutMain.BackColor = System.Drawing.SystemColors.Control;
		this.tblLayoutMain.ColumnCount = 1;
		this.tblLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tblLayoutMain.Controls.Add(this.lblInstructions, 0, 0);
		this.tblLayoutMain.Controls.Add(this.grpLengthOfStay, 0, 4);
		this.tblLayoutMain.Controls.Add(this.grpNotifications, 0, 1);
		this.tblLayoutMain.Controls.Add(this.grpAdvance, 0, 3);
		this.tblLayoutMain.Controls.Add(this.grpPolicies, 0, 2);
		this.tblLayoutMain.Dock = System.Windows.Forms.DockStyle.Top;
		this.tblLayoutMain.Location = new System.Drawing.Point(10, 3);
		this.tblLayoutMain.Margin = new System.Windows.Forms.Padding(0, 6, 0, 6);
		this.tblLayoutMain.Name = "tblLayoutMain";
		this.tblLayoutMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
		this.tblLayoutMain.RowCount = 5;
		this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblLayoutMain.Size = new System.Drawing.Size(486, 494);
		this.tblLayoutMain.TabIndex = 19;
		// 
		// lblInstructions
		// 
		this.lblInstructions.AutoSize = true;
		this.lblInstructions.Location = new System.Drawing.Point(0, 5);
		this.lblInstructions.Margin = new System.Windows.Forms.Padding(0, 0, 3, 5);
		this.lblInstructions.Name = "lblInstructions";
		this.lblInstructions.Size = new System.Drawing.Size(471, 26);
		this.lblInstructions.TabIndex = 17;
		this.lblInstructions.Text = "The following settings will be applied to reservations made through your Booking" +
    " Engine as well as through BedandBreakfast.com (if you are participating in this" +
    " program).";
		this.lblInstructions.UseMnemonic = false;
		this.lblInstructions.UseTransparentPainting = false;

		// 
		// grpLengthOfStay
		// 
		this.grpLengthOfStay.AutoSize = true;
		this.grpLengthOfStay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.grpLengthOfStay.Columns = 1;
		this.grpLengthOfStay.Controls.Add(this.panMaxAdvance);
		this.grpLengthOfStay.Controls.Add(this.panMaxLength);
		this.grpLengthOfStay.Dock = System.Windows.Forms.DockStyle.Fill;
		this.grpLengthOfStay.Location = new System.Drawing.Point(3, 405);
		this.grpLengthOfStay.Name = "grpLengthOfStay";
		this.grpLengthOfStay.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.grpLengthOfStay.SelectedIndex = -1;
		this.grpLengthOfStay.SelectedValue = null;
		this.grpLengthOfStay.Size = new System.Drawing.Size(480, 81);
		this.grpLengthOfStay.TabIndex = 23;
		this.grpLengthOfStay.TabStop = false;
		this.grpLengthOfStay.Text = "Constraints";
		// 
		// panMaxAdvance
		// 
		this.panMaxAdvance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.panMaxAdvance.Controls.Add(this.updnFutureDays);
		this.panMaxAdvance.Controls.Add(this.lblFuture);
		this.panMaxAdvance.Location = new System.Drawing.Point(7, 43);
		this.panMaxAdvance.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.panMaxAdvance.Name = "panMaxAdvance";
		this.panMaxAdvance.Size = new System.Drawing.Size(460, 25);
		this.panMaxAdvance.TabIndex = 1;
		// 
		// updnFutureDays
		// 
		this.updnFutureDays.Location = new System.Drawing.Point(292, 2);
		this.updnFutureDays.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.updnFutureDays.Maximum = new decimal(new int[] {
            730,
            0,
            0,
            0});
		this.updnFutureDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.updnFutureDays.Name = "updnFutureDays";
		this.updnFutureDays.Size = new System.Drawing.Size(55, 20);
		this.updnFutureDays.TabIndex = 1;
		this.updnFutureDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		// 
		// lblFuture
		// 
		this.lblFuture.AutoSize = true;
		this.lblFuture.Location = new System.Drawing.Point(3, 6);
		this.lblFuture.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		this.lblFuture.Name = "lblFuture";
		this.lblFuture.Size = new System.Drawing.Size(285, 13);
		this.lblFuture.TabIndex = 0;
		this.lblFuture.Text = "Maximum time in the future to accept reservations (in days):";
		this.lblFuture.UseMnemonic = false;
		this.lblFuture.UseTransparentPainting = false;
		// 
		// panMaxLength
		// 
		this.panMaxLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.panMaxLength.Controls.Add(this.updnMaxLength);
		this.panMaxLength.Controls.Add(this.lblMaxLength);
		this.panMaxLength.Location = new System.Drawing.Point(7, 20);
		this.panMaxLength.Name = "panMaxLength";
		this.panMaxLength.Size = new System.Drawing.Size(460, 25);
		this.panMaxLength.TabIndex = 0;
		// 
		// updnMaxLength
		// 
		this.updnMaxLength.Location = new System.Drawing.Point(192, 2);
		this.updnMaxLength.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
		this.updnMaxLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.updnMaxLength.Name = "updnMaxLength";
		this.updnMaxLength.Size = new System.Drawing.Size(49, 20);
		this.updnMaxLength.TabIndex = 1;
		this.updnMaxLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		// 
		// lblMaxLength
		// 
		this.lblMaxLength.AutoSize = true;
		this.lblMaxLength.Location = new System.Drawing.Point(3, 6);
		this.lblMaxLength.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		this.lblMaxLength.Name = "lblMaxLength";
		this.lblMaxLength.Size = new System.Drawing.Size(183, 13);
		this.lblMaxLength.TabIndex = 0;
		this.lblMaxLength.Text = "Maximum reservation length (in days):";
		this.lblMaxLength.UseMnemonic = false;
		this.lblMaxLength.UseTransparentPainting = false;
		// 
		// grpNotifications
		// 
		this.grpNotifications.AutoSize = true;
		this.grpNotifications.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.grpNotifications.Columns = 1;
		this.grpNotifications.Controls.Add(this.lblNotificationSMSes);
		this.grpNotifications.Controls.Add(this.txtNotificationSMSes);
		this.grpNotifications.Controls.Add(this.txtNotificationEmails);
		this.grpNotifications.Controls.Add(this.lblNotification);
		this.grpNotifications.Dock = System.Windows.Forms.DockStyle.Fill;
		this.grpNotifications.Location = new System.Drawing.Point(3, 39);
		this.grpNotifications.Name = "grpNotifications";
		this.grpNotifications.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.grpNotifications.SelectedIndex = -1;
		this.grpNotifications.SelectedValue = null;
		this.grpNotifications.Size = new System.Drawing.Size(480, 130);
		this.grpNotifications.TabIndex = 20;
		this.grpNotifications.TabStop = false;
		this.grpNotifications.Text = "Automated notifications about online reservations and cancellations";
		// 
		// lblNotificationSMSes
		// 
		this.lblNotificationSMSes.Location = new System.Drawing.Point(7, 68);
		this.lblNotificationSMSes.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		this.lblNotificationSMSes.Name = "lblNotificationSMSes";
		this.lblNotificationSMSes.Size = new System.Drawing.Size(461, 26);
		this.lblNotificationSMSes.TabIndex = 3;
		this.lblNotificationSMSes.Text = "Optional: enter a mobile phone # below to receive text message notifications. Ent" +
    "er numbers only, beginning with the area code (e.g. 5125551111). U.S. & Canada o" +
    "nly.\r\n";
		this.lblNotificationSMSes.UseMnemonic = false;
		this.lblNotificationSMSes.UseTransparentPainting = false;
		// 
		// txtNotificationSMSes
		// 
		this.txtNotificationSMSes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.txtNotificationSMSes.Location = new System.Drawing.Point(11, 97);
		this.txtNotificationSMSes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.txtNotificationSMSes.MaxLength = 300;
		this.txtNotificationSMSes.Name = "txtNotificationSMSes";
		this.txtNotificationSMSes.Size = new System.Drawing.Size(457, 20);
		this.txtNotificationSMSes.TabIndex = 2;
		this.ruleValidationProvider.SetValidateRules(this.txtNotificationSMSes, true);
		// 
		// txtNotificationEmails
		// 
		this.txtNotificationEmails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.txtNotificationEmails.Location = new System.Drawing.Point(10, 37);
		this.txtNotificationEmails.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.txtNotificationEmails.MaxLength = 300;
		this.txtNotificationEmails.Name = "txtNotificationEmails";
		this.txtNotificationEmails.Size = new System.Drawing.Size(457, 20);
		this.txtNotificationEmails.TabIndex = 1;
		this.ruleValidationProvider.SetValidateRules(this.txtNotificationEmails, true);
		// 
		// lblNotification
		// 
		this.lblNotification.AutoSize = true;
		this.lblNotification.Location = new System.Drawing.Point(7, 20);
		this.lblNotification.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
		this.lblNotification.Name = "lblNotification";
		this.lblNotification.Size = new System.Drawing.Size(408, 13);
		this.lblNotification.TabIndex = 0;
		this.lblNotification.Text = "Enter email address below. You can enter multiple emails separated by a semicolon" +
    " (;)";
		this.lblNotification.UseMnemonic = false;
		this.lblNotification.UseTransparentPainting = false;
		// 
		// grpAdvance
		// 
		this.grpAdvance.AutoSize = true;
		this.grpAdvance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.grpAdvance.Columns = 1;
		this.grpAdvance.Controls.Add(this.xTableLayoutPanel1);
		this.grpAdvance.Dock = System.Windows.Forms.DockStyle.Fill;
		this.grpAdvance.Location = new System.Drawing.Point(3, 315);
		this.grpAdvance.Name = "grpAdvance";
		this.grpAdvance.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.grpAdvance.SelectedIndex = -1;
		this.grpAdvance.SelectedValue = null;
		this.grpAdvance.Size = new System.Drawing.Size(480, 84);
		this.grpAdvance.TabIndex = 22;
		this.grpAdvance.TabStop = false;
		this.grpAdvance.Text = "Advance reservation settings";
		// 
		// xTableLayoutPanel1
		// 
		this.xTableLayoutPanel1.ColumnCount = 3;
		this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.xTableLayoutPanel1.Controls.Add(this.rbAdvance, 0, 0);
		this.xTableLayoutPanel1.Controls.Add(this.rbSameDay, 0, 1);
		this.xTableLayoutPanel1.Controls.Add(this.ddlAdvance, 1, 0);
		this.xTableLayoutPanel1.Controls.Add(this.lblAdvance, 2, 0);
		this.xTableLayoutPanel1.Location = new System.Drawing.Point(3, 19);
		this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
		this.xTableLayoutPanel1.RowCount = 2;
		this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.xTableLayoutPanel1.Size = new System.Drawing.Size(474, 49);
		this.xTableLayoutPanel1.TabIndex = 4;
		// 
		// rbSameDay
		// 
		this.rbSameDay.AutoSize = true;
		this.xTableLayoutPanel1.SetColumnSpan(this.rbSameDay, 3);
		this.rbSameDay.Location = new System.Drawing.Point(3, 27);
		this.rbSameDay.Name = "rbSameDay";
		this.rbSameDay.Size = new System.Drawing.Size(341, 17);
		this.rbSameDay.TabIndex = 0;
		this.rbSameDay.TabStop = true;
		this.rbSameDay.Text = "Reservations can be made on the check-in date or any day before.";
		this.rbSameDay.UseVisualStyleBackColor = true;
		// 
		// rbAdvance
		// 
		this.rbAdvance.AutoSize = true;
		this.rbAdvance.Location = new System.Drawing.Point(3, 3);
		this.rbAdvance.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.rbAdvance.Name = "rbAdvance";
		this.rbAdvance.Size = new System.Drawing.Size(226, 17);
		this.rbAdvance.TabIndex = 1;
		this.rbAdvance.TabStop = true;
		this.rbAdvance.Text = "Online Reservations must be made at least";
		this.rbAdvance.UseVisualStyleBackColor = true;
		this.rbAdvance.CheckedChanged += new System.EventHandler(this.rbAdvance_CheckedChanged);
		// 
		// ddlAdvance
		// 
		this.ddlAdvance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ddlAdvance.FormattingEnabled = true;
		this.ddlAdvance.Location = new System.Drawing.Point(235, 3);
		this.ddlAdvance.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.ddlAdvance.Name = "ddlAdvance";
		this.ddlAdvance.Size = new System.Drawing.Size(80, 21);
		this.ddlAdvance.TabIndex = 2;
		this.ruleValidationProvider.SetValidateRules(this.ddlAdvance, true);
		// 
		// lblAdvance
		// 
		this.lblAdvance.Location = new System.Drawing.Point(318, 0);
		this.lblAdvance.Margin = new System.Windows.Forms.Padding(0);
		this.lblAdvance.Name = "lblAdvance";
		this.lblAdvance.Size = new System.Drawing.Size(129, 24);
		this.lblAdvance.TabIndex = 3;
		this.lblAdvance.Text = "before the check-in date. ";
		this.lblAdvance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblAdvance.UseMnemonic = false;
		this.lblAdvance.UseTransparentPainting = false;
		// 
		// grpPolicies
		// 
		this.grpPolicies.AutoSize = true;
		this.grpPolicies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.grpPolicies.AutosizeWidth = true;
		this.grpPolicies.Controls.Add(this.tblPolicies);
		this.grpPolicies.Dock = System.Windows.Forms.DockStyle.Fill;
		this.grpPolicies.Location = new System.Drawing.Point(3, 175);
		this.grpPolicies.Name = "grpPolicies";
		this.grpPolicies.Padding = new System.Windows.Forms.Padding(3, 3, 3, 8);
		this.grpPolicies.Size = new System.Drawing.Size(480, 134);
		this.grpPolicies.TabIndex = 21;
		this.grpPolicies.TabStop = false;
		this.grpPolicies.Text = "Reservation policies";
		// 
		// tblPolicies
		// 
		this.tblPolicies.AutoSize = true;
		this.tblPolicies.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.tblPolicies.ColumnCount = 2;
		this.tblPolicies.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.8366F));
		this.tblPolicies.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75.1634F));
		this.tblPolicies.Controls.Add(this.lblHandicap, 0, 0);
		this.tblPolicies.Controls.Add(this.lblSmoking, 0, 1);
		this.tblPolicies.Controls.Add(this.lblPets, 0, 2);
		this.tblPolicies.Controls.Add(this.lblKids, 0, 3);
		this.tblPolicies.Controls.Add(this.panHandicap, 1, 0);
		this.tblPolicies.Controls.Add(this.panSmoking, 1, 1);
		this.tblPolicies.Controls.Add(this.panPets, 1, 2);
		this.tblPolicies.Controls.Add(this.panKids, 1, 3);
		this.tblPolicies.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tblPolicies.Location = new System.Drawing.Point(3, 16);
		this.tblPolicies.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.tblPolicies.Name = "tblPolicies";
		this.tblPolicies.RowCount = 4;
		this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblPolicies.RowStyles.Add(new System.Windows.Forms.RowStyle());
		this.tblPolicies.Size = new System.Drawing.Size(474, 110);
		this.tblPolicies.TabIndex = 0;
		// 
		// lblHandicap
		// 
		this.lblHandicap.AutoSize = true;
		this.lblHandicap.Location = new System.Drawing.Point(0, 5);
		this.lblHandicap.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
		this.lblHandicap.Name = "lblHandicap";
		this.lblHandicap.Size = new System.Drawing.Size(91, 13);
		this.lblHandicap.TabIndex = 0;
		this.lblHandicap.Text = "Disabled access?";
		this.lblHandicap.UseMnemonic = false;
		this.lblHandicap.UseTransparentPainting = false;
		// 
		// lblSmoking
		// 
		this.lblSmoking.AutoSize = true;
		this.lblSmoking.Location = new System.Drawing.Point(0, 31);
		this.lblSmoking.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
		this.lblSmoking.Name = "lblSmoking";
		this.lblSmoking.Size = new System.Drawing.Size(93, 13);
		this.lblSmoking.TabIndex = 1;
		this.lblSmoking.Text = "Smoking allowed?";
		this.lblSmoking.UseMnemonic = false;
		this.lblSmoking.UseTransparentPainting = false;
		// 
		// lblPets
		// 
		this.lblPets.AutoSize = true;
		this.lblPets.Location = new System.Drawing.Point(0, 57);
		this.lblPets.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
		this.lblPets.Name = "lblPets";
		this.lblPets.Size = new System.Drawing.Size(73, 13);
		this.lblPets.TabIndex = 2;
		this.lblPets.Text = "Pets allowed?";
		this.lblPets.UseMnemonic = false;
		this.lblPets.UseTransparentPainting = false;
		// 
		// lblKids
		// 
		this.lblKids.AutoSize = true;
		this.lblKids.Location = new System.Drawing.Point(0, 83);
		this.lblKids.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
		this.lblKids.Name = "lblKids";
		this.lblKids.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
		this.lblKids.Size = new System.Drawing.Size(106, 14);
		this.lblKids.TabIndex = 3;
		this.lblKids.Text = "Suitable for children?";
		this.lblKids.UseMnemonic = false;
		this.lblKids.UseTransparentPainting = false;
		// 
		// panHandicap
		// 
		this.panHandicap.AutoSize = true;
		this.panHandicap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.panHandicap.Controls.Add(this.rbHandicapYes);
		this.panHandicap.Controls.Add(this.rbHandicapNo);
		this.panHandicap.Controls.Add(this.rbHandicapLimited);
		this.panHandicap.Location = new System.Drawing.Point(120, 3);
		this.panHandicap.Name = "panHandicap";
		this.panHandicap.SelectedIndex = -1;
		this.panHandicap.SelectedValue = null;
		this.panHandicap.Size = new System.Drawing.Size(158, 20);
		this.panHandicap.TabIndex = 16;
		// 
		// rbHandicapYes
		// 
		this.rbHandicapYes.AutoSize = true;
		this.rbHandicapYes.Location = new System.Drawing.Point(3, 0);
		this.rbHandicapYes.Name = "rbHandicapYes";
		this.rbHandicapYes.Size = new System.Drawing.Size(43, 17);
		this.rbHandicapYes.TabIndex = 4;
		this.rbHandicapYes.TabStop = true;
		this.rbHandicapYes.Text = "Yes";
		this.rbHandicapYes.UseVisualStyleBackColor = true;
		// 
		// rbHandicapNo
		// 
		this.rbHandicapNo.AutoSize = true;
		this.rbHandicapNo.Location = new System.Drawing.Point(52, 0);
		this.rbHandicapNo.Name = "rbHandicapNo";
		this.rbHandicapNo.Size = new System.Drawing.Size(39, 17);
		this.rbHandicapNo.TabIndex = 8;
		this.rbHandicapNo.TabStop = true;
		this.rbHandicapNo.Text = "No";
		this.rbHandicapNo.UseVisualStyleBackColor = true;
		// 
		// rbHandicapLimited
		// 
		this.rbHandicapLimited.AutoSize = true;
		this.rbHandicapLimited.Location = new System.Drawing.Point(97, 0);
		this.rbHandicapLimited.Name = "rbHandicapLimited";
		this.rbHandicapLimited.Size = new System.Drawing.Size(58, 17);
		this.rbHandicapLimited.TabIndex = 12;
		this.rbHandicapLimited.TabStop = true;
		this.rbHandicapLimited.Text = "Limited";
		this.rbHandicapLimited.UseVisualStyleBackColor = true;
		// 
		// panSmoking
		// 
		this.panSmoking.AutoSize = true;
		this.panSmoking.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.panSmoking.Controls.Add(this.rbSmokingYes);
		this.panSmoking.Controls.Add(this.rbSmokingNo);
		this.panSmoking.Controls.Add(this.rbSmokingLimited);
		this.panSmoking.Location = new System.Drawing.Point(120, 29);
		this.panSmoking.Name = "panSmoking";
		this.panSmoking.SelectedIndex = -1;
		this.panSmoking.SelectedValue = null;
		this.panSmoking.Size = new System.Drawing.Size(183, 20);
		this.panSmoking.TabIndex = 17;
		// 
		// rbSmokingYes
		// 
		this.rbSmokingYes.AutoSize = true;
		this.rbSmokingYes.Location = new System.Drawing.Point(3, 0);
		this.rbSmokingYes.Name = "rbSmokingYes";
		this.rbSmokingYes.Size = new System.Drawing.Size(43, 17);
		this.rbSmokingYes.TabIndex = 5;
		this.rbSmokingYes.TabStop = true;
		this.rbSmokingYes.Text = "Yes";
		this.rbSmokingYes.UseVisualStyleBackColor = true;
		// 
		// rbSmokingNo
		// 
		this.rbSmokingNo.AutoSize = true;
		this.rbSmokingNo.Location = new System.Drawing.Point(52, 0);
		this.rbSmokingNo.Name = "rbSmokingNo";
		this.rbSmokingNo.Size = new System.Drawing.Size(39, 17);
		this.rbSmokingNo.TabIndex = 9;
		this.rbSmokingNo.TabStop = true;
		this.rbSmokingNo.Text = "No";
		this.rbSmokingNo.UseVisualStyleBackColor = true;
		// 
		// rbSmokingLimited
		// 
		this.rbSmokingLimited.AutoSize = true;
		this.rbSmokingLimited.Location = new System.Drawing.Point(97, 0);
		this.rbSmokingLimited.Name = "rbSmokingLimited";
		this.rbSmokingLimited.Size = new System.Drawing.Size(83, 17);
		this.rbSmokingLimited.TabIndex = 13;
		this.rbSmokingLimited.TabStop = true;
		this.rbSmokingLimited.Text = "Outside only";
		this.rbSmokingLimited.UseVisualStyleBackColor = true;
		// 
		// panPets
		// 
		this.panPets.AutoSize = true;
		this.panPets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.panPets.Controls.Add(this.rbPetsYes);
		this.panPets.Controls.Add(this.rbPetsNo);
		this.panPets.Controls.Add(this.rbPetsLimited);
		this.panPets.Location = new System.Drawing.Point(120, 55);
		this.panPets.Name = "panPets";
		this.panPets.SelectedIndex = -1;
		this.panPets.SelectedValue = null;
		this.panPets.Size = new System.Drawing.Size(231, 20);
		this.panPets.TabIndex = 18;
		// 
		// rbPetsYes
		// 
		this.rbPetsYes.AutoSize = true;
		this.rbPetsYes.Location = new System.Drawing.Point(3, 0);
		this.rbPetsYes.Name = "rbPetsYes";
		this.rbPetsYes.Size = new System.Drawing.Size(43, 17);
		this.rbPetsYes.TabIndex = 6;
		this.rbPetsYes.TabStop = true;
		this.rbPetsYes.Text = "Yes";
		this.rbPetsYes.UseVisualStyleBackColor = true;
		// 
		// rbPetsNo
		// 
		this.rbPetsNo.AutoSize = true;
		this.rbPetsNo.Location = new System.Drawing.Point(52, 0);
		this.rbPetsNo.Name = "rbPetsNo";
		this.rbPetsNo.Size = new System.Drawing.Size(39, 17);
		this.rbPetsNo.TabIndex = 10;
		this.rbPetsNo.TabStop = true;
		this.rbPetsNo.Text = "No";
		this.rbPetsNo.UseVisualStyleBackColor = true;
		// 
		// rbPetsLimited
		// 
		this.rbPetsLimited.AutoSize = true;
		this.rbPetsLimited.Location = new System.Drawing.Point(97, 0);
		this.rbPetsLimited.Name = "rbPetsLimited";
		this.rbPetsLimited.Size = new System.Drawing.Size(131, 17);
		this.rbPetsLimited.TabIndex = 14;
		this.rbPetsLimited.TabStop = true;
		this.rbPetsLimited.Text = "Prior approval required";
		this.rbPetsLimited.UseVisualStyleBackColor = true;
		// 
		// panKids
		// 
		this.panKids.AutoSize = true;
		this.panKids.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.panKids.Controls.Add(this.ddlMinKidAge);
		this.panKids.Controls.Add(this.rbKidsLimited);
		this.panKids.Controls.Add(this.rbKidsYes);
		this.panKids.Controls.Add(this.rbKidsNo);
		this.panKids.Location = new System.Drawing.Point(120, 81);
		this.panKids.Name = "panKids";
		this.panKids.SelectedIndex = -1;
		this.panKids.SelectedValue = null;
		this.panKids.Size = new System.Drawing.Size(314, 22);
		this.panKids.TabIndex = 19;
		// 
		// ddlMinKidAge
		// 
		this.ddlMinKidAge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ddlMinKidAge.FormattingEnabled = true;
		this.ddlMinKidAge.Items.AddRange(new object[] {
            "1 year old",
            "2 years old",
            "3 years old",
            "4 years old",
            "5 years old",
            "6 years old",
            "7 years old",
            "8 years old",
            "9 years old",
            "10 years old",
            "11 years old",
            "12 years old",
            "13 years old",
            "14 years old",
            "15 years old",
            "16 years old",
            "17 years old",
            "18 years old"});
		this.ddlMinKidAge.Location = new System.Drawing.Point(223, 0);
		this.ddlMinKidAge.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
		this.ddlMinKidAge.Name = "ddlMinKidAge";
		this.ddlMinKidAge.Size = new System.Drawing.Size(88, 21);
		this.ddlMinKidAge.TabIndex = 17;
		this.ruleValidationProvider.SetValidateRules(this.ddlMinKidAge, true);
		// 
		// rbKidsLimited
		// 
		this.rbKidsLimited.AutoSize = true;
		this.rbKidsLimited.Location = new System.Drawing.Point(97, 2);
		this.rbKidsLimited.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
		this.rbKidsLimited.Name = "rbKidsLimited";
		this.rbKidsLimited.Size = new System.Drawing.Size(129, 17);
		this.rbKidsLimited.TabIndex = 16;
		this.rbKidsLimited.TabStop = true;
		this.rbKidsLimited.Text = "Limited. Minimum age:";
		this.rbKidsLimited.UseVisualStyleBackColor = true;
		this.rbKidsLimited.CheckedChanged += new System.EventHandler(this.rbKidsLimited_CheckedChanged);
		// 
		// rbKidsYes
		// 
		this.rbKidsYes.AutoSize = true;
		this.rbKidsYes.Location = new System.Drawing.Point(3, 2);
		this.rbKidsYes.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
		this.rbKidsYes.Name = "rbKidsYes";
		this.rbKidsYes.Size = new System.Drawing.Size(43, 17);
		this.rbKidsYes.TabIndex = 7;
		this.rbKidsYes.TabStop = true;
		this.rbKidsYes.Text = "Yes";
		this.rbKidsYes.UseVisualStyleBackColor = true;
		// 
		// rbKidsNo
		// 
		this.rbKidsNo.AutoSize = true;
		this.rbKidsNo.Location = new System.Drawing.Point(52, 2);
		this.rbKidsNo.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
		this.rbKidsNo.Name = "rbKidsNo";
		this.rbKidsNo.Size = new System.Drawing.Size(39, 17);
		this.rbKidsNo.TabIndex = 11;
		this.rbKidsNo.TabStop = true;
		this.rbKidsNo.Text = "No";
		this.rbKidsNo.UseVisualStyleBackColor = true;
		// 
		// tblBottom
		// 
		this.tblBottom.ColumnCount = 2;
		this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tblBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		this.tblBottom.Controls.Add(this.btnCancel, 0, 0);
		this.tblBottom.Controls.Add(this.btnOK, 0, 0);
		this.tblBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.tblBottom.Location = new System.Drawing.Point(10, 499);
		this.tblBottom.Name = "tblBottom";
		this.tblBottom.RowCount = 1;
		this.tblBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tblBottom.Size = new System.Drawing.Size(486, 28);
		this.tblBottom.TabIndex = 26;
		// 
		// btnCancel
		// 
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
		this.btnCancel.Location = new System.Drawing.Point(410, 3);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(73, 22);
		this.btnCancel.TabIndex = 18;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.UseVisualStyleBackColor = true;
		// 
		// btnOK
		// 
		this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.btnOK.Location = new System.Drawing.Point(329, 3);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new System.Drawing.Size(75, 22);
		this.btnOK.TabIndex = 17;
		this.btnOK.Text = "OK";
		this.btnOK.UseVisualStyleBackColor = true;
		this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
		// 
		// SettingsDistributionGlobal
		// 
		this.AcceptButton = this.btnOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoSize = true;
		this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new System.Drawing.Size(506, 535);
		this.Controls.Add(this.tblBottom);
		this.Controls.Add(this.tblLayoutMain);
		this.MinimumSize = new System.Drawing.Size(514, 562);
		this.Name = "SettingsDistributionGlobal";
		this.Padding = new System.Windows.Forms.Padding(10, 3, 10, 8);
		this.controlPositionProvider.SetPersistLayout(this, true);
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftRightTopBottom);
		this.Text = "Global Online Reservations Settings";
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
		this.tblLayoutMain.ResumeLayout(false);
		this.tblLayoutMain.PerformLayout();
		this.grpLengthOfStay.ResumeLayout(false);
		this.panMaxAdvance.ResumeLayout(false);
		this.panMaxAdvance.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.updnFutureDays)).EndInit();
		this.panMaxLength.ResumeLayout(false);
		this.panMaxLength.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.updnMaxLength)).EndInit();
		this.grpNotifications.ResumeLayout(false);
		this.grpNotifications.PerformLayout();
		this.grpAdvance.ResumeLayout(false);
		this.xTableLayoutPanel1.ResumeLayout(false);
		this.xTableLayoutPanel1.PerformLayout();
		this.grpPolicies.ResumeLayout(false);
		this.grpPolicies.PerformLayout();
		this.tblPolicies.ResumeLayout(false);
		this.tblPolicies.PerformLayout();
		this.panHandicap.ResumeLayout(false);
		this.panHandicap.PerformLayout();
		this.panSmoking.ResumeLayout(false);
		this.panSmoking.PerformLayout();
		this.panPets.ResumeLayout(false);
		this.panPets.PerformLayout();
		this.panKids.ResumeLayout(false);
		this.panKids.PerformLayout();
		this.tblBottom.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	private XTableLayoutPanel tblLayoutMain;
	private XLabel lblInstructions;
	private XGroupBox grpPolicies;
	private XTableLayoutPanel tblPolicies;
	private XLabel lblHandicap;
	private XLabel lblSmoking;
	private XLabel lblPets;
	private XLabel lblKids;
	private XRadioGroupPanel panHandicap;
	private XRadioButton rbHandicapYes;
	private XRadioButton rbHandicapNo;
	private XRadioButton rbHandicapLimited;
	private XRadioGroupPanel panSmoking;
	private XRadioButton rbSmokingYes;
	private XRadioButton rbSmokingNo;
	private XRadioButton rbSmokingLimited;
	private XRadioGroupPanel panPets;
	private XRadioButton rbPetsYes;
	private XRadioButton rbPetsNo;
	private XRadioButton rbPetsLimited;
	private XRadioGroupPanel panKids;
	private XComboBox ddlMinKidAge;
	private XRadioButton rbKidsLimited;
	private XRadioButton rbKidsYes;
	private XRadioButton rbKidsNo;
	/// <summary>
	/// Its radio buttons, rbAdvance and rbSameDay, choose whether MinDaysToCheckin is saved as 0 or
	/// as the dropdown index plus one.
	/// </summary>
	private XRadioGroupBox grpAdvance;
	private XLabel lblAdvance;
	private XComboBox ddlAdvance;
	private XRadioButton rbAdvance;
	private XRadioButton rbSameDay;
	private XRadioGroupBox grpLengthOfStay;
	private XPanel panMaxAdvance;
	/// <summary>
	/// Bound to MaxDaysToCheckin and held between 1 and 730 by its Minimum and Maximum.
	/// </summary>
	private XNumericUpDown updnFutureDays;
	private XLabel lblFuture;
	private XPanel panMaxLength;
	/// <summary>
	/// Bound to MaxLengthOfStay and held between 1 and 365 by its Minimum and Maximum.
	/// </summary>
	private XNumericUpDown updnMaxLength;
	private XLabel lblMaxLength;
	private XLabel lblNotification;
	private XTextBox txtNotificationEmails;
	private XRadioGroupBox grpNotifications;
	private XTableLayoutPanel tblBottom;
	private XButton btnOK;
	private XButton btnCancel;
	private XLabel lblNotificationSMSes;
	/// <summary>
	/// Not data-bound. It is filled in LoadSettings and written back only by
	/// ParseAdvanceResSettings.
	/// </summary>
	private XTextBox txtNotificationSMSes;
	/// <summary>
	/// Holds rbAdvance, ddlAdvance and lblAdvance in its first row, and rbSameDay across all three
	/// columns in its second row.
	/// </summary>
	private XTableLayoutPanel xTableLayoutPanel1;

#region Member data

	private IContainer components;

#endregion Member data
}

}
