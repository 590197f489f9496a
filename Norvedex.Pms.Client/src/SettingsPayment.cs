/*
 * A modal dialog for a property's payment settings: accepted payment methods, deposit rules,
 * cancellation fee, credit card deletion and the card encryption key. ShowPopup builds the form,
 * and AddBindings fills the controls from a PropertySettings collection while loading a second
 * collection, which also holds DistributionSettings, into _settings. TryLockCCDeleteSettings may
 * then override the deletion choice before the dialog is shown. On load and on every radio change,
 * the CheckedChanged handlers enable only the inputs that belong to the selected option.
 * btnOK_Click validates the fixed amounts, copies every control back into _settings and saves it.
 * The two link handlers edit the cancellation fee extra and replace the company encryption key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex;
using Norvedex.Common;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Payment settings form
	/// </summary>
	public class SettingsPayment : PmsForm
	{
		/// <summary>
		/// Assigned only in AddBindings and written only by btnOK_Click, so AddBindings has to run
		/// before the OK button can be used.
		/// </summary>
		private MetaAttributeCollection _settings;
		private System.ComponentModel.IContainer components;
		#region controls
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblLayout;
		private Norvedex.Common.UI.Win.XGroupBox grpPaymentTypes;
		/// <summary>
		/// Radio group bound by DefaultBind to the DepositType StringValue; its radio buttons carry
		/// the enum names as tags.
		/// </summary>
		private Norvedex.Common.UI.Win.XRadioGroupBox grpDeposit;
		private Norvedex.Common.UI.Win.XRadioGroupBox grpCancellation;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblPaymentTypes;
		private Norvedex.Common.UI.Win.XCheckBox cbVisa;
		private Norvedex.Common.UI.Win.XCheckBox cbMasterCard;
		private Norvedex.Common.UI.Win.XCheckBox cbAmEx;
		private Norvedex.Common.UI.Win.XCheckBox cbCash;
		private Norvedex.Common.UI.Win.XCheckBox cbChecks;
		private Norvedex.Common.UI.Win.XCheckBox cbGiftCertificates;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblDeposit;
		/// <summary>
		/// The four deposit radios each get an enum name tag in AddBindings, and btnOK_Click reads
		/// their Checked state to pick the DepositType it writes.
		/// </summary>
		private Norvedex.Common.UI.Win.XRadioButton rbDepositNo;
		private Norvedex.Common.UI.Win.XRadioButton rbDepositFixed;
		private Norvedex.Common.UI.Win.XRadioButton rbDepositPercentBT;
		private Norvedex.Common.UI.Win.XRadioButton rbDepositPercentAT;
		private Norvedex.Common.UI.Win.XTextBox txtDepositFixed;
		private Norvedex.Common.UI.Win.XCheckBox cbSingleNight;
		private Norvedex.Common.UI.Win.XComboBox ddlDepositCalcBT;
		private Norvedex.Common.UI.Win.XComboBox ddlDepositCalcAT;
		private Norvedex.Common.UI.Win.XNumericUpDown updnDepositPercentBT;
		private Norvedex.Common.UI.Win.XNumericUpDown updnDepositPercentAT;
		private Norvedex.Common.UI.Win.XLabel lblDepositFixed;
		private Norvedex.Common.UI.Win.XLabel lblPercent1;
		private Norvedex.Common.UI.Win.XLabel lblPercent2;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblCancellation;
		private Norvedex.Common.UI.Win.XRadioButton rbFeeNo;
		private Norvedex.Common.UI.Win.XRadioButton rbFeeFixed;
		private Norvedex.Common.UI.Win.XRadioButton rbFeePercentBT;
		private Norvedex.Common.UI.Win.XRadioButton rbFeePercentAT;
		private Norvedex.Common.UI.Win.XTextBox txtFeeFixed;
		private Norvedex.Common.UI.Win.XNumericUpDown updnFeeBT;
		private Norvedex.Common.UI.Win.XNumericUpDown updnFeeAT;
		private Norvedex.Common.UI.Win.XLabel lblFeeFixed;
		private Norvedex.Common.UI.Win.XLabel lblFeeBT;
		private Norvedex.Common.UI.Win.XLabel lblFeeAT;
		private Norvedex.Common.UI.Win.XCheckBox cbDiscover;
		private Norvedex.Common.UI.Win.XLabel lblInstructionsTop;
		private Norvedex.Common.UI.Win.XLabel lblOtherTitle;
		private Norvedex.Common.UI.Win.XCheckBox cbThirdPartyGC;
		private Norvedex.Common.UI.Win.XCheckBox cbPrepaidAcc;
		private Norvedex.Common.UI.Win.XCheckBox cbOther;
		private Norvedex.Common.UI.Win.XPanel panBottom;
		private Norvedex.Common.UI.Win.XButton btnCancel;
		private Norvedex.Common.UI.Win.XButton btnOK;
        /// <summary>
        /// Holds the four deletion radios and both day boxes; DefaultBind binds it to
        /// DeleteCardSetting.
        /// </summary>
        private XRadioGroupBox grpCreditCardDeletion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdoDeleteCardAfterProcessedPlusDays;
        private System.Windows.Forms.RadioButton rdoDeleteCardAfterProcessed;
        private System.Windows.Forms.RadioButton rdoDeleteCardNever;
        /// <summary>
        /// Both day boxes use the designer's range of 0 to 365, so stored day counts have to fall
        /// inside it.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numDaysAfterProcessed;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numDaysAfterDeparture;
        private System.Windows.Forms.RadioButton rdoDeleteCardDaysAfterDeparture;
        private GroupBox grpEncryptionKeyManagement;
        private Label label4;
        private LinkLabel linkEncryptionKey;
        /// <summary>
        /// Its Enabled property follows rbDepositNo.Checked through a data binding added at the end
        /// of AddBindings.
        /// </summary>
        private CheckBox CardHoldCheckBox;
        private LinkLabel linkLabel1;
		#endregion
		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		public SettingsPayment()
		{
			// The controls must exist before the base form's LoadFormPositions is given the
			// positions key and the user settings.
			InitializeComponent();
			LoadFormPositions("SettingsPaymentPositions", Session.UserSettings);
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Requires every named attribute below to exist in the PropertySettings category of the
		/// passed collection. The fields are filled in order: payment methods, deposit, card hold,
		/// cancellation fee, deletion. Setting Checked or binding a radio group here raises
		/// CheckedChanged, so the enable and disable handlers already run during loading.
		/// </summary>
		private void AddBindings(MetaAttributeCollection settings)
		{
			// This reloads the settings with both the Reservation and Booking categories, because
			// btnOK_Click writes the Booking "BeUseDeposit" flag through _settings. The controls
			// below are filled from the settings parameter, but every save goes through _settings.
			_settings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.PropertySettings, MetaCategory.DistributionSettings));

			// The card boxes start unchecked, and CheckedChanged fires only on a change, so only a
			// stored true raises it. At that point one card is checked and
			// creditCardSelectionAllowed passes.
			cbVisa.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptVisa"].BoolValue;
			cbMasterCard.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptMasterCard"].BoolValue;
			cbAmEx.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptAmEx"].BoolValue;
			cbDiscover.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptDiscover"].BoolValue;
			cbCash.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptCash"].BoolValue;
			cbChecks.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptChecks"].BoolValue;
			cbGiftCertificates.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptGiftCertificates"].BoolValue;
			cbThirdPartyGC.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptThirdPartyGCs"].BoolValue;
			cbPrepaidAcc.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptPrepaidAccounts"].BoolValue;
			cbOther.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptOtherPayments"].BoolValue;
            // Deleting a card after the charge is processed can only be chosen when
            // "CreditCardQuickbooksEnabled" is set. TryLockCCDeleteSettings may disable it
            // afterwards.
            rdoDeleteCardAfterProcessed.Enabled = _settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksEnabled"].BoolValue;

			// The tags use the same enum name text that btnOK_Click writes to DepositType, so
			// stored values and tags compare as equal strings.
			rbDepositNo.Tag = DepositTypeOption.None.ToString();
			rbDepositFixed.Tag = DepositTypeOption.Fixed.ToString();
			rbDepositPercentBT.Tag = DepositTypeOption.PercentBeforeTax.ToString();
			rbDepositPercentAT.Tag = DepositTypeOption.PercentAfterTax.ToString();
			// The binding points at the attribute in settings, not in _settings. btnOK_Click
			// writes DepositType into _settings itself from the radio states.
			DefaultBind(grpDeposit, settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"], "StringValue");
			// For example, a stored 50 shows as "50.00". A null NumberValue formats as an empty
			// string and leaves the box empty.
			txtDepositFixed.Text = string.Format("{0:F2}", settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositFixed"].NumberValue);

			// Only one DepositPercent exists, so the before-tax and after-tax boxes both start
			// from it.
			int percent = settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositPercent"].PercentValue;
			// The percent up-down controls have a Minimum of 1, and setting Value below Minimum
			// throws. A Fixed deposit is saved with DepositPercent 0, so reopening the dialog
			// after that shows 1%.
			if (percent == 0) percent = 1;
			// Both controls use the default Maximum of 100, so a stored percent above 100 would
			// throw like a value below 1. Only the box whose radio is checked is read on save.
			updnDepositPercentBT.Value = updnDepositPercentAT.Value = percent;

			// The combo shows each entry's Value and uses its Key as SelectedValue, so the stored
			// DepositBaseOn string is matched against the keys. Both combos get the same stored
			// value.
			BindComboBox(ddlDepositCalcBT, "Value", "Key", EnumHelper.BaseDepositOnDataSource);
			ddlDepositCalcBT.SelectedValue = settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositBaseOn"].StringValue;
			BindComboBox(ddlDepositCalcAT, "Value", "Key", EnumHelper.BaseDepositOnDataSource);
			ddlDepositCalcAT.SelectedValue = settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositBaseOn"].StringValue;

			// PaymentSettings_Load runs the deposit handlers after this. Unless a percent deposit
			// type is checked, that clears the box again.
			cbSingleNight.Checked = settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositFullSingleNight"].BoolValue;
			// Read from the session's property object, not from the settings collections.
			// btnOK_Click writes it back to the same object.
			CardHoldCheckBox.Checked = Session.State.Property.HoldCreditCard;
            // Cancellation fee radios use the same enum name tag scheme as the deposit radios.
            rbFeeNo.Tag = CancelFeeTypeOption.None.ToString();
			rbFeeFixed.Tag = CancelFeeTypeOption.Fixed.ToString();
			rbFeePercentBT.Tag = CancelFeeTypeOption.PercentBeforeTax.ToString();
			rbFeePercentAT.Tag = CancelFeeTypeOption.PercentAfterTax.ToString();
			DefaultBind(grpCancellation, settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeType"], "StringValue");
			txtFeeFixed.Text = string.Format("{0:F2}", settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeFixed"].NumberValue);
			// Both fee up-downs are bound to the one CancelFeePercent attribute, so they always
			// start with the same number.
			DefaultBind(updnFeeBT, settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeePercent"], "PercentValue");
			DefaultBind(updnFeeAT, settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeePercent"], "PercentValue");


			// delete cards
			numDaysAfterProcessed.Value = settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardDaysAfterProcessed"].NumberValue.Value;
			// NumberValue.Value needs a non-null stored day count, and the value must fit the
			// box's 0 to 365 range.
			numDaysAfterDeparture.Value = settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardDaysAfterDeparture"].NumberValue.Value;

			// The tags match the DeleteCardSettingType names that btnOK_Click writes to
			// DeleteCardSetting.
			rdoDeleteCardNever.Tag = DeleteCardSettingType.NeverDelete.ToString();
            rdoDeleteCardDaysAfterDeparture.Tag = DeleteCardSettingType.DaysAfterDeparture.ToString();
            rdoDeleteCardAfterProcessedPlusDays.Tag = DeleteCardSettingType.DaysAfterProcessed.ToString();
            rdoDeleteCardAfterProcessed.Tag = DeleteCardSettingType.AfterProcessed.ToString();			
            // Checking the matching radio through this binding fires rdoDeleteCard_CheckedChanged,
            // which enables the right day box.
            DefaultBind(grpCreditCardDeletion, settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardSetting"], "StringValue");


            // Card hold can only be edited while "No deposit" is selected. The binding updates on
            // every change of Checked.
            CardHoldCheckBox.DataBindings.Add("Enabled", this.rbDepositNo, "Checked", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		/// <summary>
		/// shows the payment settings popup
		/// </summary>
		public static void ShowPopup(Control owner)
		{
			// The wait cursor stays on while settings load and the dialog is open, and it is reset
			// once the dialog is disposed.
			owner.Cursor = Cursors.WaitCursor;
			// The using block disposes the dialog as soon as ShowDialog returns.
			using (SettingsPayment dlg = new SettingsPayment())
			{
				// Only PropertySettings is passed here; AddBindings fetches the collection with
				// both categories for saving on its own.
				dlg.AddBindings(MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.PropertySettings)));
				// This must run after AddBindings, so that a locked setting overrides the deletion
				// option loaded from the settings.
				dlg.TryLockCCDeleteSettings();
                // Blocks until the dialog closes. The Cancel button closes it through the Cancel
                // DialogResult set in the designer.
                dlg.ShowDialog(owner);
			}
			owner.Cursor = Cursors.Default;
		}

        /// <summary>
        /// When "LockCCDeleteSettings" is true, the only deletion option left is days after
        /// departure. A missing or zero day count becomes 1 day, and the minimum is raised to 1 so
        /// 0 cannot be entered.
        /// </summary>
        public void TryLockCCDeleteSettings()
        {
            MetaAttribute settingLock = MetaAttribute.Get(MetaCategory.PropertySettings, "LockCCDeleteSettings");

            // A missing lock attribute counts as unlocked and leaves every deletion option as
            // AddBindings set it.
            if (settingLock != null && settingLock.BoolValue == true)
            {
                // Unchecking "never" and then checking departure below both raise
                // rdoDeleteCard_CheckedChanged, so the day box states follow the final selection.
                rdoDeleteCardNever.Enabled = false;
                rdoDeleteCardNever.Checked = false;
                rdoDeleteCardAfterProcessedPlusDays.Enabled = false;
                rdoDeleteCardAfterProcessed.Enabled = false;

                rdoDeleteCardDaysAfterDeparture.Enabled = true;
                // The day count is fetched again here, so the value AddBindings loaded is
                // replaced.
                MetaAttribute settingValue = MetaAttribute.Get(MetaCategory.PropertySettings, "DeleteCardDaysAfterDeparture");
                // Example: a stored 0 or a missing attribute gives 1 day, and a stored 30 stays
                // 30.
                numDaysAfterDeparture.Value = settingValue != null && settingValue.NumberValue != 0 ? (decimal)settingValue.NumberValue : 1;
                // Value is already at least 1 at this point, so raising Minimum does not change
                // it.
                numDaysAfterDeparture.Minimum = 1;
                // Checking this radio unchecks its sibling radios in the same group box and
                // enables only numDaysAfterDeparture.
                rdoDeleteCardDaysAfterDeparture.Checked = true;
            }
        }

		/// <summary>
		/// Order of work: fixed deposit validation, deposit fields, single night, fee validation
		/// and fields, accepted methods, deletion type, both day counts, then the save. A
		/// validation failure stops at its step, and no save happens.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			//Make the dialog box stay open on error conditions
			this.DialogResult = DialogResult.None;

			// On invalid input this returns with the dialog still open. Fields already assigned to
			// _settings keep their new values in memory, but nothing is saved, because saving
			// happens only at the end.
			if (rbDepositFixed.Checked)
			{
				// When Str.IsDecimal rejects the text, CheckForError is given true and the handler
				// returns before any field is assigned.
				if (CheckForError(!Str.IsDecimal(this.txtDepositFixed.Text), Messages.InvalidDepositAmount))
					return;
				// DepositFixed is written only for the Fixed type. With any other type it keeps
				// its stored amount.
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositFixed"].NumberValue = Str.ToDecimal(this.txtDepositFixed.Text);
			}

			// "BeUseDeposit" is true for every deposit type except None.
			if (rbDepositNo.Checked)
			{
				// DepositBaseOn and DepositPercent are not touched for None and keep their
				// previous values.
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"].StringValue = DepositTypeOption.None.ToString();
				_settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeUseDeposit"].BoolValue = false; // shared with BE
				// The card-hold flag is written only when there is no deposit, which matches the
				// checkbox being enabled only in that case.
				Session.State.Property.HoldCreditCard = CardHoldCheckBox.Checked; // shared with BE
			}
			else
			{
				_settings.ByCategoryByName[MetaCategory.DistributionSettings]["BeUseDeposit"].BoolValue = true; // shared with BE
				if (rbDepositPercentAT.Checked)
				{
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"].StringValue = DepositTypeOption.PercentAfterTax.ToString();
					// The cast gives null if the combo has no selection, and that null is then
					// stored.
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositBaseOn"].StringValue = (string)ddlDepositCalcAT.SelectedValue;
					// The cast drops any fraction. With the control's default of no decimal
					// places, the values are whole numbers anyway.
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositPercent"].PercentValue = (int)updnDepositPercentAT.Value;
				}
				else if (rbDepositPercentBT.Checked)
				{
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"].StringValue = DepositTypeOption.PercentBeforeTax.ToString();
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositBaseOn"].StringValue = (string)ddlDepositCalcBT.SelectedValue;
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositPercent"].PercentValue = (int)updnDepositPercentBT.Value;
				}
				else //Fixed
				{
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositType"].StringValue = DepositTypeOption.Fixed.ToString();
					// A fixed deposit is stored as a flat fee with percent 0. This is why
					// AddBindings maps 0 back to 1.
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositBaseOn"].StringValue = DepositBasedOnOption.FirstNight.ToString();
					_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositPercent"].PercentValue = 0;
				}
			}
			// SetupSingleNightCheckbox has already cleared this box for non-percent types, so only
			// a percent type can save true.
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["DepositFullSingleNight"].BoolValue = this.cbSingleNight.Checked;


			// Only the chosen fee type's value is written. The values for the other fee types keep
			// what was stored before.
			if (rbFeeFixed.Checked)
			{
				// Deposit fields were already assigned above, so a bad fee amount leaves them
				// changed in memory only.
				if (CheckForError(!Str.IsDecimal(this.txtFeeFixed.Text), Messages.InvalidFeeAmount))
					return;
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeType"].StringValue = CancelFeeTypeOption.Fixed.ToString();
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeFixed"].NumberValue = Str.ToDecimal(this.txtFeeFixed.Text);
			}
			else if (rbFeeNo.Checked)
			{
				// Choosing None leaves CancelFeeFixed and CancelFeePercent as they were.
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeType"].StringValue = CancelFeeTypeOption.None.ToString();
			}
			else if (rbFeePercentAT.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeType"].StringValue = CancelFeeTypeOption.PercentAfterTax.ToString();
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeePercent"].PercentValue = (int) updnFeeAT.Value;
			}
			else if (rbFeePercentBT.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeeType"].StringValue = CancelFeeTypeOption.PercentBeforeTax.ToString();
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CancelFeePercent"].PercentValue = (int) updnFeeBT.Value;
			}

			// All ten payment flags are written every time. creditCardSelectionAllowed has kept at
			// least one card flag true while the engine is enabled.
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptVisa"].BoolValue = cbVisa.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptMasterCard"].BoolValue = cbMasterCard.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptAmEx"].BoolValue = cbAmEx.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptDiscover"].BoolValue = cbDiscover.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptCash"].BoolValue = cbCash.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptChecks"].BoolValue = cbChecks.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptGiftCertificates"].BoolValue = cbGiftCertificates.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptThirdPartyGCs"].BoolValue = cbThirdPartyGC.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptPrepaidAccounts"].BoolValue = cbPrepaidAcc.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["AcceptOtherPayments"].BoolValue = cbOther.Checked;

			// If no deletion radio is checked, DeleteCardSetting is not written and keeps its
			// stored value.
			if (this.rdoDeleteCardNever.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardSetting"].StringValue = DeleteCardSettingType.NeverDelete.ToString();
			}
			else if (this.rdoDeleteCardAfterProcessed.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardSetting"].StringValue = DeleteCardSettingType.AfterProcessed.ToString();
			}
			else if (this.rdoDeleteCardAfterProcessedPlusDays.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardSetting"].StringValue = DeleteCardSettingType.DaysAfterProcessed.ToString();
			}
			else if (this.rdoDeleteCardDaysAfterDeparture.Checked)
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardSetting"].StringValue = DeleteCardSettingType.DaysAfterDeparture.ToString();
			}

			// Both day counts are saved whichever deletion option is selected.
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardDaysAfterProcessed"].NumberValue = this.numDaysAfterProcessed.Value;
			// When the lock applied, this value is at least 1 because of the Minimum set in
			// TryLockCCDeleteSettings.
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["DeleteCardDaysAfterDeparture"].NumberValue = this.numDaysAfterDeparture.Value;

			// The collection is passed to Save first and then saved itself.
			Save(_settings);
			_settings.Save();
		}

		/// <summary>
		/// The handlers are called once with null arguments so the enabled state matches the values
		/// bound before the form is shown. Those handlers ignore sender and e.
		/// </summary>
		private void PaymentSettings_Load(object sender, System.EventArgs e)
		{
			// rdoDeleteCard_CheckedChanged is not called here, because the deletion radios raise
			// it themselves when they are checked during AddBindings and TryLockCCDeleteSettings.
			// rbFeeNo has no handler.
			rbDepositFixed_CheckedChanged(null, null);
			rbDepositNo_CheckedChanged(null, null);
			rbDepositPercentAT_CheckedChanged(null, null);
			rbDepositPercentBT_CheckedChanged(null, null);
			rbFeeFixed_CheckedChanged(null, null);
			rbFeePercentBT_CheckedChanged(null, null);
			rbFeePercentAT_CheckedChanged(null, null);
		}

		/// <summary>
		/// CheckedChanged fires both on the radio that gets checked and on the one that gets
		/// unchecked. The one that loses the check disables its own input.
		/// </summary>
		private void rbDepositFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			// For example, after a switch from Fixed to Percent before tax, this runs with false
			// and the amount box is disabled.
			this.txtDepositFixed.Enabled = rbDepositFixed.Checked;
			SetupSingleNightCheckbox();
		}

		private void rbDepositPercentBT_CheckedChanged(object sender, System.EventArgs e)
		{
			updnDepositPercentBT.Enabled = ddlDepositCalcBT.Enabled = this.rbDepositPercentBT.Checked;
			SetupSingleNightCheckbox();
		}

		/// <summary>
		/// No-deposit has no input of its own. The card hold box follows it through the data
		/// binding, so only the single night state needs updating.
		/// </summary>
		private void rbDepositNo_CheckedChanged(object sender, System.EventArgs e)
		{
			SetupSingleNightCheckbox();
		}

		private void rbDepositPercentAT_CheckedChanged(object sender, System.EventArgs e)
		{
			updnDepositPercentAT.Enabled = ddlDepositCalcAT.Enabled = this.rbDepositPercentAT.Checked;
			SetupSingleNightCheckbox();
		}
		/// <summary>
		/// Only the two percent deposit types allow "100% deposit if single night". Switching to
		/// another type also clears the checkbox, so a hidden true value is never saved.
		/// </summary>
		private void SetupSingleNightCheckbox()
		{
			// For example, switching from Percent after tax to Fixed disables the box and sets it
			// to unchecked.
			cbSingleNight.Enabled = rbDepositPercentAT.Checked || rbDepositPercentBT.Checked;
			if (!cbSingleNight.Enabled)
				cbSingleNight.Checked = false;
		}

		private void rbFeeFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			// The fee handlers only toggle their own input; none of them touches the single night
			// box.
			this.txtFeeFixed.Enabled = this.rbFeeFixed.Checked;
		}

		private void rbFeePercentBT_CheckedChanged(object sender, System.EventArgs e)
		{
			updnFeeBT.Enabled = this.rbFeePercentBT.Checked;
		}

		private void rbFeePercentAT_CheckedChanged(object sender, System.EventArgs e)
		{
			updnFeeAT.Enabled = this.rbFeePercentAT.Checked;
		}

		/// <summary>
		/// Both day boxes are disabled first, and then only the box for the selected option is
		/// enabled. "Never" and "after processed" leave both disabled.
		/// </summary>
		private void rdoDeleteCard_CheckedChanged(object sender, EventArgs e)
		{
			// The same handler is wired to all four deletion radios. It runs twice per switch, and
			// the result depends only on the final checked radio.
			numDaysAfterProcessed.Enabled = false;
			numDaysAfterDeparture.Enabled = false;
			if (this.rdoDeleteCardAfterProcessedPlusDays.Checked)
			{
				numDaysAfterProcessed.Enabled = true;
			}
			else if (this.rdoDeleteCardDaysAfterDeparture.Checked)
			{
				numDaysAfterDeparture.Enabled = true;
			}
		}

        /// <summary>
        /// Nothing changes unless the user confirms.
        /// </summary>
        private void linkEncryptionKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {            
            // Only the OK button proceeds; Cancel or closing the box leaves the key unchanged.
            if (DialogResult.OK == MessageBox.Show("Are you sure want to change the credit card encryption key?  This could take awhile.", "Confirm encryption key change", MessageBoxButtons.OKCancel))
            {
                // The key is replaced with a new GUID string inside BeginLongOperation, and the
                // success message is shown after that call returns.
                BeginLongOperation(delegate { Session.State.Company.CreditCardEncryptionKey = Guid.NewGuid().ToString(); });
                MessageBox.Show("The re-encryption operation completed successfully.", "Re-encryption complete", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// For example, with only cbVisa checked and the status Enabled, unchecking cbVisa shows
        /// the error and rechecks it. The second event then finds one card checked and stops.
        /// </summary>
        private void cbDiscover_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the last card while the engine is active checks the box again. That
            // raises CheckedChanged a second time, and then the check passes because a card is
            // checked.
            if (!creditCardSelectionAllowed()) cbDiscover.Checked = true;
        }
        /// <summary>
        /// The same rule as cbDiscover_CheckedChanged, applied to this box.
        /// </summary>
        private void cbAmEx_CheckedChanged(object sender, EventArgs e)
        {
            if (!creditCardSelectionAllowed()) cbAmEx.Checked = true;
        }
        /// <summary>
        /// The same rule as cbDiscover_CheckedChanged, applied to this box.
        /// </summary>
        private void cbMasterCard_CheckedChanged(object sender, EventArgs e)
        {
            if (!creditCardSelectionAllowed()) cbMasterCard.Checked = true;
        }
        /// <summary>
        /// The same rule as cbDiscover_CheckedChanged, applied to this box.
        /// </summary>
        private void cbVisa_CheckedChanged(object sender, EventArgs e)  
        {
            if (!creditCardSelectionAllowed()) cbVisa.Checked = true;
        }

        /// <summary>
        /// Returns false when no card type is checked while the booking engine status is Active.
        /// The status is read on every call, including when AddBindings sets the checkboxes.
        /// </summary>
        private bool creditCardSelectionAllowed()
        {
            // statusSetting is used without a null check, so a BeStatus attribute has to exist for
            // the token.
            MetaAttribute statusSetting = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "BeStatus");
            // The stored string is converted to a BookingEngineStatus value.
            BookingEngineStatus status = Str.ToEnum<BookingEngineStatus>(statusSetting.StringValue);
            // The non-short-circuit | is equivalent here, since all operands are plain bool reads.
            bool atLeastOneCard = cbDiscover.Checked | cbAmEx.Checked | cbVisa.Checked | cbMasterCard.Checked;
            // Any status other than Enabled allows all four cards to be unchecked.
            if (!atLeastOneCard && status == BookingEngineStatus.Enabled)
            {
                // The error is owned by this dialog, and the caller then rechecks the box the user
                // just cleared.
                PmsForm.ShowError(this, "Cannot Unselect CreditCard", "While Booking Engine is enabled at least one credit card must be actively accepted.");
                return false;
            }
            return true;

        }

        /// <summary>
        /// The cancellation fee extra is found through the special entity, then loaded by its value
        /// and edited with the property's tax plans and revenue accounts. It is saved only if the
        /// editor returns OK.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Revenue accounts are looked up by the token's portal account id, and tax plans by
            // the token itself.
            RevenueAccountCollection revenueAccounts = RevenueAccountCollection.Get(Session.State.Token.PortalAccountId);
            TaxPlanCollection taxPlans = TaxPlanCollection.Get(Session.State.Token);
            // The id is nullable, and .Value on the next line needs a cancellation fee extra to
            // exist.
            double? cancelFeeExtraId = SpecialEntities.CancellationFeeExtra.Get(Session.State.Token);
            Extra canFee = Extra.Get(cancelFeeExtraId.Value);
            if (ExtraEdit.ShowExtraEdit(canFee, taxPlans, revenueAccounts, this) == DialogResult.OK)
            {
                canFee.Save();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing is true; base.Dispose runs in every
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLayout = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblInstructionsTop = new Norvedex.Common.UI.Win.XLabel();
            this.grpPaymentTypes = new Norvedex.Common.UI.Win.XGroupBox();
            this.tblPaymentTypes = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblOtherTitle = new Norvedex.Common.UI.Win.XLabel();
            this.cbVisa = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbMasterCard = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbCash = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbPrepaidAcc = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbOther = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbGiftCertificates = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbThirdPartyGC = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbChecks = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbDiscover = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbAmEx = new Norvedex.Common.UI.Win.XCheckBox();
            this.grpDeposit = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblDeposit = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbDepositNo = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDepositFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDepositPercentBT = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDepositPercentAT = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtDepositFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.cbSingleNight = new Norvedex.Common.UI.Win.XCheckBox();
            this.ddlDepositCalcBT = new Norvedex.Common.UI.Win.XComboBox();
            this.ddlDepositCalcAT = new Norvedex.Common.UI.Win.XComboBox();
            this.updnDepositPercentBT = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.updnDepositPercentAT = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.lblDepositFixed = new Norvedex.Common.UI.Win.XLabel();
            this.lblPercent1 = new Norvedex.Common.UI.Win.XLabel();
            this.lblPercent2 = new Norvedex.Common.UI.Win.XLabel();
            this.CardHoldCheckBox = new System.Windows.Forms.CheckBox();
            this.grpCancellation = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblCancellation = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbFeeNo = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbFeeFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbFeePercentBT = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbFeePercentAT = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtFeeFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.updnFeeBT = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.updnFeeAT = new Norvedex.Common.UI.Win.XNumericUpDown();
            this.lblFeeFixed = new Norvedex.Common.UI.Win.XLabel();
            this.lblFeeBT = new Norvedex.Common.UI.Win.XLabel();
            this.lblFeeAT = new Norvedex.Common.UI.Win.XLabel();
            this.panBottom = new Norvedex.Common.UI.Win.XPanel();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpCreditCardDeletion = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numDaysAfterDeparture = new System.Windows.Forms.NumericUpDown();
            this.rdoDeleteCardDaysAfterDeparture = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.numDaysAfterProcessed = new System.Windows.Forms.NumericUpDown();
            this.rdoDeleteCardAfterProcessedPlusDays = new System.Windows.Forms.RadioButton();
            this.rdoDeleteCardAfterProcessed = new System.Windows.Forms.RadioButton();
            this.rdoDeleteCardNever = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.grpEncryptionKeyManagement = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.linkEncryptionKey = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tblLayout.SuspendLayout();
            this.grpPaymentTypes.SuspendLayout();
            this.tblPaymentTypes.SuspendLayout();
            this.grpDeposit.SuspendLayout();
            this.tblDeposit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnDepositPercentBT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnDepositPercentAT)).BeginInit();
            this.grpCancellation.SuspendLayout();
            this.tblCancellation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnFeeBT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnFeeAT)).BeginInit();
            this.panBottom.SuspendLayout();
            this.grpCreditCardDeletion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysAfterDeparture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysAfterProcessed)).BeginInit();
            this.grpEncryptionKeyManagement.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLayout
            // 
            this.tblLayout.AutoSize = true;
            this.tblLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblLayout.ColumnCount = 1;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.Controls.Add(this.lblInstructionsTop, 0, 0);
            this.tblLayout.Controls.Add(this.grpPaymentTypes, 0, 2);
            this.tblLayout.Controls.Add(this.grpDeposit, 0, 3);
            this.tblLayout.Controls.Add(this.grpCancellation, 0, 4);
            this.tblLayout.Controls.Add(this.panBottom, 0, 8);
            this.tblLayout.Controls.Add(this.grpCreditCardDeletion, 0, 6);
            this.tblLayout.Controls.Add(this.grpEncryptionKeyManagement, 0, 7);
            this.tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLayout.Location = new System.Drawing.Point(3, 0);
            this.tblLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.tblLayout.RowCount = 9;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.Size = new System.Drawing.Size(552, 644);
            this.tblLayout.TabIndex = 13;
            // 
            // lblInstructionsTop
            // 
            this.lblInstructionsTop.AutoSize = true;
            this.lblInstructionsTop.Location = new System.Drawing.Point(5, 5);
            this.lblInstructionsTop.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblInstructionsTop.Name = "lblInstructionsTop";
            this.lblInstructionsTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.lblInstructionsTop.Size = new System.Drawing.Size(532, 21);
            this.lblInstructionsTop.TabIndex = 14;
            this.lblInstructionsTop.Text = "All settings below apply to both Booking Engine reservations and  PMS reservations" +
    ", unless otherwise specified.";
            this.lblInstructionsTop.UseMnemonic = false;
            this.lblInstructionsTop.UseTransparentPainting = false;
            // 
            // grpPaymentTypes
            // 
            this.grpPaymentTypes.AutoSize = true;
            this.grpPaymentTypes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpPaymentTypes.AutosizeWidth = true;
            this.grpPaymentTypes.Controls.Add(this.tblPaymentTypes);
            this.grpPaymentTypes.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpPaymentTypes.Location = new System.Drawing.Point(8, 26);
            this.grpPaymentTypes.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.grpPaymentTypes.Name = "grpPaymentTypes";
            this.grpPaymentTypes.Padding = new System.Windows.Forms.Padding(8, 0, 8, 3);
            this.grpPaymentTypes.Size = new System.Drawing.Size(536, 89);
            this.grpPaymentTypes.TabIndex = 0;
            this.grpPaymentTypes.TabStop = false;
            this.grpPaymentTypes.Text = "Payment methods accepted";
            // 
            // tblPaymentTypes
            // 
            this.tblPaymentTypes.AutoSize = true;
            this.tblPaymentTypes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblPaymentTypes.ColumnCount = 6;
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblPaymentTypes.Controls.Add(this.lblOtherTitle, 0, 1);
            this.tblPaymentTypes.Controls.Add(this.cbVisa, 0, 0);
            this.tblPaymentTypes.Controls.Add(this.cbMasterCard, 1, 0);
            this.tblPaymentTypes.Controls.Add(this.cbCash, 0, 2);
            this.tblPaymentTypes.Controls.Add(this.cbPrepaidAcc, 4, 2);
            this.tblPaymentTypes.Controls.Add(this.cbOther, 5, 2);
            this.tblPaymentTypes.Controls.Add(this.cbGiftCertificates, 1, 2);
            this.tblPaymentTypes.Controls.Add(this.cbThirdPartyGC, 2, 2);
            this.tblPaymentTypes.Controls.Add(this.cbChecks, 3, 2);
            this.tblPaymentTypes.Controls.Add(this.cbDiscover, 3, 0);
            this.tblPaymentTypes.Controls.Add(this.cbAmEx, 2, 0);
            this.tblPaymentTypes.Location = new System.Drawing.Point(11, 16);
            this.tblPaymentTypes.Name = "tblPaymentTypes";
            this.tblPaymentTypes.RowCount = 3;
            this.tblPaymentTypes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPaymentTypes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPaymentTypes.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblPaymentTypes.Size = new System.Drawing.Size(516, 67);
            this.tblPaymentTypes.TabIndex = 0;
            // 
            // lblOtherTitle
            // 
            this.lblOtherTitle.AutoSize = true;
            this.tblPaymentTypes.SetColumnSpan(this.lblOtherTitle, 5);
            this.lblOtherTitle.Location = new System.Drawing.Point(0, 23);
            this.lblOtherTitle.Margin = new System.Windows.Forms.Padding(0, 0, 3, 5);
            this.lblOtherTitle.Name = "lblOtherTitle";
            this.lblOtherTitle.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lblOtherTitle.Size = new System.Drawing.Size(365, 16);
            this.lblOtherTitle.TabIndex = 18;
            this.lblOtherTitle.Text = "The following payment methods apply to reservations made in the PMS only.";
            this.lblOtherTitle.UseMnemonic = false;
            this.lblOtherTitle.UseTransparentPainting = false;
            // 
            // cbVisa
            // 
            this.cbVisa.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbVisa.AutoSize = true;
            this.cbVisa.Location = new System.Drawing.Point(3, 3);
            this.cbVisa.Name = "cbVisa";
            this.cbVisa.Size = new System.Drawing.Size(46, 17);
            this.cbVisa.TabIndex = 1;
            this.cbVisa.Text = "Visa";
            this.cbVisa.UseVisualStyleBackColor = true;
            this.cbVisa.CheckedChanged += new System.EventHandler(this.cbVisa_CheckedChanged);
            // 
            // cbMasterCard
            // 
            this.cbMasterCard.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbMasterCard.AutoSize = true;
            this.cbMasterCard.Location = new System.Drawing.Point(64, 3);
            this.cbMasterCard.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.cbMasterCard.Name = "cbMasterCard";
            this.cbMasterCard.Size = new System.Drawing.Size(80, 17);
            this.cbMasterCard.TabIndex = 2;
            this.cbMasterCard.Text = "MasterCard";
            this.cbMasterCard.UseVisualStyleBackColor = true;
            this.cbMasterCard.CheckedChanged += new System.EventHandler(this.cbMasterCard_CheckedChanged);
            // 
            // cbCash
            // 
            this.cbCash.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbCash.AutoSize = true;
            this.cbCash.Location = new System.Drawing.Point(3, 47);
            this.cbCash.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.cbCash.Name = "cbCash";
            this.cbCash.Size = new System.Drawing.Size(50, 17);
            this.cbCash.TabIndex = 5;
            this.cbCash.Text = "Cash";
            this.cbCash.UseVisualStyleBackColor = true;
            // 
            // cbPrepaidAcc
            // 
            this.cbPrepaidAcc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbPrepaidAcc.AutoSize = true;
            this.cbPrepaidAcc.Location = new System.Drawing.Point(347, 47);
            this.cbPrepaidAcc.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.cbPrepaidAcc.Name = "cbPrepaidAcc";
            this.cbPrepaidAcc.Size = new System.Drawing.Size(109, 17);
            this.cbPrepaidAcc.TabIndex = 15;
            this.cbPrepaidAcc.Text = "Pre-Paid Account";
            this.cbPrepaidAcc.UseVisualStyleBackColor = true;
            // 
            // cbOther
            // 
            this.cbOther.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbOther.AutoSize = true;
            this.cbOther.Location = new System.Drawing.Point(464, 47);
            this.cbOther.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.cbOther.Name = "cbOther";
            this.cbOther.Size = new System.Drawing.Size(52, 17);
            this.cbOther.TabIndex = 14;
            this.cbOther.Text = "Other";
            this.cbOther.UseVisualStyleBackColor = true;
            // 
            // cbGiftCertificates
            // 
            this.cbGiftCertificates.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbGiftCertificates.AutoSize = true;
            this.cbGiftCertificates.Location = new System.Drawing.Point(64, 47);
            this.cbGiftCertificates.Name = "cbGiftCertificates";
            this.cbGiftCertificates.Size = new System.Drawing.Size(75, 17);
            this.cbGiftCertificates.TabIndex = 7;
            this.cbGiftCertificates.Text = "House GC";
            this.cbGiftCertificates.UseVisualStyleBackColor = true;
            // 
            // cbThirdPartyGC
            // 
            this.cbThirdPartyGC.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbThirdPartyGC.AutoSize = true;
            this.cbThirdPartyGC.Location = new System.Drawing.Point(155, 47);
            this.cbThirdPartyGC.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.cbThirdPartyGC.Name = "cbThirdPartyGC";
            this.cbThirdPartyGC.Size = new System.Drawing.Size(95, 17);
            this.cbThirdPartyGC.TabIndex = 15;
            this.cbThirdPartyGC.Text = "Third-Party GC";
            this.cbThirdPartyGC.UseVisualStyleBackColor = true;
            // 
            // cbChecks
            // 
            this.cbChecks.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbChecks.AutoSize = true;
            this.cbChecks.Location = new System.Drawing.Point(276, 47);
            this.cbChecks.Name = "cbChecks";
            this.cbChecks.Size = new System.Drawing.Size(57, 17);
            this.cbChecks.TabIndex = 6;
            this.cbChecks.Text = "Check";
            this.cbChecks.UseVisualStyleBackColor = true;
            // 
            // cbDiscover
            // 
            this.cbDiscover.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbDiscover.AutoSize = true;
            this.cbDiscover.Location = new System.Drawing.Point(276, 3);
            this.cbDiscover.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.cbDiscover.Name = "cbDiscover";
            this.cbDiscover.Size = new System.Drawing.Size(68, 17);
            this.cbDiscover.TabIndex = 4;
            this.cbDiscover.Text = "Discover";
            this.cbDiscover.UseVisualStyleBackColor = true;
            this.cbDiscover.CheckedChanged += new System.EventHandler(this.cbDiscover_CheckedChanged);
            // 
            // cbAmEx
            // 
            this.cbAmEx.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbAmEx.AutoSize = true;
            this.cbAmEx.Location = new System.Drawing.Point(155, 3);
            this.cbAmEx.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.cbAmEx.Name = "cbAmEx";
            this.cbAmEx.Size = new System.Drawing.Size(110, 17);
            this.cbAmEx.TabIndex = 3;
            this.cbAmEx.Text = "American Express";
            this.cbAmEx.UseVisualStyleBackColor = true;
            this.cbAmEx.CheckedChanged += new System.EventHandler(this.cbAmEx_CheckedChanged);
            // 
            // grpDeposit
            // 
            this.grpDeposit.AutoSize = true;
            this.grpDeposit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpDeposit.Columns = 1;
            this.grpDeposit.Controls.Add(this.tblDeposit);
            this.grpDeposit.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpDeposit.Location = new System.Drawing.Point(8, 118);
            this.grpDeposit.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.grpDeposit.Name = "grpDeposit";
            this.grpDeposit.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.grpDeposit.SelectedIndex = -1;
            this.grpDeposit.SelectedValue = null;
            this.grpDeposit.Size = new System.Drawing.Size(536, 147);
            this.grpDeposit.TabIndex = 1;
            this.grpDeposit.TabStop = false;
            this.grpDeposit.Text = "Default deposit settings";
            // 
            // tblDeposit
            // 
            this.tblDeposit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblDeposit.ColumnCount = 5;
            this.tblDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
            65F));
            this.tblDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
            56F));
            this.tblDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
            43F));
            this.tblDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
            14F));
            this.tblDeposit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute,
            358F));
            this.tblDeposit.Controls.Add(this.rbDepositNo, 0, 0);
            this.tblDeposit.Controls.Add(this.rbDepositFixed, 0, 1);
            this.tblDeposit.Controls.Add(this.rbDepositPercentBT, 0, 2);
            this.tblDeposit.Controls.Add(this.rbDepositPercentAT, 0, 3);
            this.tblDeposit.Controls.Add(this.txtDepositFixed, 1, 1);
            this.tblDeposit.Controls.Add(this.cbSingleNight, 0, 4);
            this.tblDeposit.Controls.Add(this.ddlDepositCalcBT, 4, 2);
            this.tblDeposit.Controls.Add(this.ddlDepositCalcAT, 4, 3);
            this.tblDeposit.Controls.Add(this.updnDepositPercentBT, 2, 2);
            this.tblDeposit.Controls.Add(this.updnDepositPercentAT, 2, 3);
            this.tblDeposit.Controls.Add(this.lblDepositFixed, 2, 1);
            this.tblDeposit.Controls.Add(this.lblPercent1, 3, 2);
            this.tblDeposit.Controls.Add(this.lblPercent2, 3, 3);
            this.tblDeposit.Controls.Add(this.CardHoldCheckBox, 2, 0);
            this.tblDeposit.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblDeposit.Location = new System.Drawing.Point(8, 13);
            this.tblDeposit.Name = "tblDeposit";
            this.tblDeposit.RowCount = 5;
            this.tblDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDeposit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblDeposit.Size = new System.Drawing.Size(520, 126);
            this.tblDeposit.TabIndex = 2;
            // 
            // rbDepositNo
            // 
            this.rbDepositNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbDepositNo.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.rbDepositNo, 2);
            this.rbDepositNo.Location = new System.Drawing.Point(3, 3);
            this.rbDepositNo.Name = "rbDepositNo";
            this.rbDepositNo.Size = new System.Drawing.Size(76, 17);
            this.rbDepositNo.TabIndex = 0;
            this.rbDepositNo.TabStop = true;
            this.rbDepositNo.Text = "No deposit";
            this.rbDepositNo.UseVisualStyleBackColor = true;
            this.rbDepositNo.CheckedChanged += new System.EventHandler(this.rbDepositNo_CheckedChanged);
            // 
            // rbDepositFixed
            // 
            this.rbDepositFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbDepositFixed.AutoSize = true;
            this.rbDepositFixed.Location = new System.Drawing.Point(3, 27);
            this.rbDepositFixed.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.rbDepositFixed.Name = "rbDepositFixed";
            this.rbDepositFixed.Size = new System.Drawing.Size(62, 17);
            this.rbDepositFixed.TabIndex = 1;
            this.rbDepositFixed.TabStop = true;
            this.rbDepositFixed.Text = "Fixed: $";
            this.rbDepositFixed.UseVisualStyleBackColor = true;
            this.rbDepositFixed.CheckedChanged += new System.EventHandler(this.rbDepositFixed_CheckedChanged);
            // 
            // rbDepositPercentBT
            // 
            this.rbDepositPercentBT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbDepositPercentBT.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.rbDepositPercentBT, 2);
            this.rbDepositPercentBT.Location = new System.Drawing.Point(3, 54);
            this.rbDepositPercentBT.Name = "rbDepositPercentBT";
            this.rbDepositPercentBT.Size = new System.Drawing.Size(115, 17);
            this.rbDepositPercentBT.TabIndex = 2;
            this.rbDepositPercentBT.TabStop = true;
            this.rbDepositPercentBT.Text = "Percent before tax:";
            this.rbDepositPercentBT.UseVisualStyleBackColor = true;
            this.rbDepositPercentBT.CheckedChanged += new System.EventHandler(this.rbDepositPercentBT_CheckedChanged);
            // 
            // rbDepositPercentAT
            // 
            this.rbDepositPercentAT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbDepositPercentAT.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.rbDepositPercentAT, 2);
            this.rbDepositPercentAT.Location = new System.Drawing.Point(3, 81);
            this.rbDepositPercentAT.Name = "rbDepositPercentAT";
            this.rbDepositPercentAT.Size = new System.Drawing.Size(106, 17);
            this.rbDepositPercentAT.TabIndex = 5;
            this.rbDepositPercentAT.TabStop = true;
            this.rbDepositPercentAT.Text = "Percent after tax:";
            this.rbDepositPercentAT.UseVisualStyleBackColor = true;
            this.rbDepositPercentAT.CheckedChanged += new System.EventHandler(this.rbDepositPercentAT_CheckedChanged);
            // 
            // txtDepositFixed
            // 
            this.txtDepositFixed.Location = new System.Drawing.Point(65, 26);
            this.txtDepositFixed.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtDepositFixed.MaxLength = 6;
            this.txtDepositFixed.Name = "txtDepositFixed";
            this.txtDepositFixed.Size = new System.Drawing.Size(53, 20);
            this.txtDepositFixed.TabIndex = 2;
            this.ruleValidationProvider.SetValidateRules(this.txtDepositFixed, true);
            // 
            // cbSingleNight
            // 
            this.cbSingleNight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbSingleNight.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.cbSingleNight, 5);
            this.cbSingleNight.Location = new System.Drawing.Point(3, 106);
            this.cbSingleNight.Name = "cbSingleNight";
            this.cbSingleNight.Size = new System.Drawing.Size(153, 17);
            this.cbSingleNight.TabIndex = 9;
            this.cbSingleNight.Text = "100% deposit if single night";
            this.cbSingleNight.UseVisualStyleBackColor = true;
            // 
            // ddlDepositCalcBT
            // 
            this.ddlDepositCalcBT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDepositCalcBT.Location = new System.Drawing.Point(181, 52);
            this.ddlDepositCalcBT.Name = "ddlDepositCalcBT";
            this.ddlDepositCalcBT.Size = new System.Drawing.Size(221, 21);
            this.ddlDepositCalcBT.TabIndex = 4;
            this.ruleValidationProvider.SetValidateRules(this.ddlDepositCalcBT, true);
            // 
            // ddlDepositCalcAT
            // 
            this.ddlDepositCalcAT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDepositCalcAT.FormattingEnabled = true;
            this.ddlDepositCalcAT.Location = new System.Drawing.Point(181, 79);
            this.ddlDepositCalcAT.Name = "ddlDepositCalcAT";
            this.ddlDepositCalcAT.Size = new System.Drawing.Size(221, 21);
            this.ddlDepositCalcAT.TabIndex = 7;
            this.ruleValidationProvider.SetValidateRules(this.ddlDepositCalcAT, true);
            // 
            // updnDepositPercentBT
            // 
            this.updnDepositPercentBT.Location = new System.Drawing.Point(121, 52);
            this.updnDepositPercentBT.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.updnDepositPercentBT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnDepositPercentBT.Name = "updnDepositPercentBT";
            this.updnDepositPercentBT.Size = new System.Drawing.Size(43, 20);
            this.updnDepositPercentBT.TabIndex = 3;
            this.updnDepositPercentBT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // updnDepositPercentAT
            // 
            this.updnDepositPercentAT.Location = new System.Drawing.Point(121, 79);
            this.updnDepositPercentAT.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.updnDepositPercentAT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnDepositPercentAT.Name = "updnDepositPercentAT";
            this.updnDepositPercentAT.Size = new System.Drawing.Size(43, 20);
            this.updnDepositPercentAT.TabIndex = 6;
            this.updnDepositPercentAT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblDepositFixed
            // 
            this.lblDepositFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDepositFixed.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.lblDepositFixed, 3);
            this.lblDepositFixed.Location = new System.Drawing.Point(121, 29);
            this.lblDepositFixed.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblDepositFixed.Name = "lblDepositFixed";
            this.lblDepositFixed.Size = new System.Drawing.Size(198, 13);
            this.lblDepositFixed.TabIndex = 5;
            this.lblDepositFixed.Text = " (or the full reservation cost if it is smaller)";
            this.lblDepositFixed.UseMnemonic = false;
            this.lblDepositFixed.UseTransparentPainting = false;
            // 
            // lblPercent1
            // 
            this.lblPercent1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPercent1.AutoSize = true;
            this.lblPercent1.Location = new System.Drawing.Point(164, 56);
            this.lblPercent1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPercent1.Name = "lblPercent1";
            this.lblPercent1.Size = new System.Drawing.Size(11, 13);
            this.lblPercent1.TabIndex = 12;
            this.lblPercent1.Text = "%";
            this.lblPercent1.UseMnemonic = false;
            this.lblPercent1.UseTransparentPainting = false;
            // 
            // lblPercent2
            // 
            this.lblPercent2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPercent2.AutoSize = true;
            this.lblPercent2.Location = new System.Drawing.Point(164, 83);
            this.lblPercent2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPercent2.Name = "lblPercent2";
            this.lblPercent2.Size = new System.Drawing.Size(11, 13);
            this.lblPercent2.TabIndex = 13;
            this.lblPercent2.Text = "%";
            this.lblPercent2.UseMnemonic = false;
            this.lblPercent2.UseTransparentPainting = false;
            // 
            // CardHoldCheckBox
            // 
            this.CardHoldCheckBox.AutoSize = true;
            this.tblDeposit.SetColumnSpan(this.CardHoldCheckBox, 3);
            this.CardHoldCheckBox.Location = new System.Drawing.Point(124, 3);
            this.CardHoldCheckBox.Name = "CardHoldCheckBox";
            this.CardHoldCheckBox.Size = new System.Drawing.Size(205, 17);
            this.CardHoldCheckBox.TabIndex = 9;
            this.CardHoldCheckBox.Text = "Hold credit card to confirm reservation";
            this.CardHoldCheckBox.UseVisualStyleBackColor = true;
            // 
            // grpCancellation
            // 
            this.grpCancellation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.grpCancellation.AutoSize = true;
            this.grpCancellation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpCancellation.Columns = 1;
            this.grpCancellation.Controls.Add(this.tblCancellation);
            this.grpCancellation.Location = new System.Drawing.Point(8, 268);
            this.grpCancellation.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.grpCancellation.Name = "grpCancellation";
            this.grpCancellation.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.grpCancellation.SelectedIndex = -1;
            this.grpCancellation.SelectedValue = null;
            this.grpCancellation.Size = new System.Drawing.Size(536, 122);
            this.grpCancellation.TabIndex = 2;
            this.grpCancellation.TabStop = false;
            this.grpCancellation.Text = "Default cancellation fee settings";
            // 
            // tblCancellation
            // 
            this.tblCancellation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblCancellation.ColumnCount = 4;
            this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tblCancellation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 372F));
            this.tblCancellation.Controls.Add(this.rbFeeNo, 0, 0);
            this.tblCancellation.Controls.Add(this.rbFeeFixed, 0, 1);
            this.tblCancellation.Controls.Add(this.rbFeePercentBT, 0, 2);
            this.tblCancellation.Controls.Add(this.rbFeePercentAT, 0, 3);
            this.tblCancellation.Controls.Add(this.txtFeeFixed, 1, 1);
            this.tblCancellation.Controls.Add(this.updnFeeBT, 2, 2);
            this.tblCancellation.Controls.Add(this.updnFeeAT, 2, 3);
            this.tblCancellation.Controls.Add(this.lblFeeFixed, 2, 1);
            this.tblCancellation.Controls.Add(this.lblFeeBT, 3, 2);
            this.tblCancellation.Controls.Add(this.lblFeeAT, 3, 3);
            this.tblCancellation.Controls.Add(this.linkLabel1, 3, 0);
            this.tblCancellation.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblCancellation.Location = new System.Drawing.Point(8, 13);
            this.tblCancellation.Name = "tblCancellation";
            this.tblCancellation.RowCount = 4;
            this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancellation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCancellation.Size = new System.Drawing.Size(520, 101);
            this.tblCancellation.TabIndex = 3;
            // 
            // rbFeeNo
            // 
            this.rbFeeNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFeeNo.AutoSize = true;
            this.tblCancellation.SetColumnSpan(this.rbFeeNo, 3);
            this.rbFeeNo.Location = new System.Drawing.Point(3, 3);
            this.rbFeeNo.Name = "rbFeeNo";
            this.rbFeeNo.Size = new System.Drawing.Size(117, 17);
            this.rbFeeNo.TabIndex = 0;
            this.rbFeeNo.TabStop = true;
            this.rbFeeNo.Text = "No cancellation fee";
            this.rbFeeNo.UseVisualStyleBackColor = true;
            // 
            // rbFeeFixed
            // 
            this.rbFeeFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFeeFixed.AutoSize = true;
            this.rbFeeFixed.Location = new System.Drawing.Point(3, 27);
            this.rbFeeFixed.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.rbFeeFixed.Name = "rbFeeFixed";
            this.rbFeeFixed.Size = new System.Drawing.Size(62, 17);
            this.rbFeeFixed.TabIndex = 1;
            this.rbFeeFixed.TabStop = true;
            this.rbFeeFixed.Text = "Fixed: $";
            this.rbFeeFixed.UseVisualStyleBackColor = true;
            this.rbFeeFixed.CheckedChanged += new System.EventHandler(this.rbFeeFixed_CheckedChanged);
            // 
            // rbFeePercentBT
            // 
            this.rbFeePercentBT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFeePercentBT.AutoSize = true;
            this.tblCancellation.SetColumnSpan(this.rbFeePercentBT, 2);
            this.rbFeePercentBT.Location = new System.Drawing.Point(3, 53);
            this.rbFeePercentBT.Name = "rbFeePercentBT";
            this.rbFeePercentBT.Size = new System.Drawing.Size(115, 17);
            this.rbFeePercentBT.TabIndex = 2;
            this.rbFeePercentBT.TabStop = true;
            this.rbFeePercentBT.Text = "Percent before tax:";
            this.rbFeePercentBT.UseVisualStyleBackColor = true;
            this.rbFeePercentBT.CheckedChanged += new System.EventHandler(this.rbFeePercentBT_CheckedChanged);
            // 
            // rbFeePercentAT
            // 
            this.rbFeePercentAT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFeePercentAT.AutoSize = true;
            this.tblCancellation.SetColumnSpan(this.rbFeePercentAT, 2);
            this.rbFeePercentAT.Location = new System.Drawing.Point(3, 79);
            this.rbFeePercentAT.Name = "rbFeePercentAT";
            this.rbFeePercentAT.Size = new System.Drawing.Size(106, 17);
            this.rbFeePercentAT.TabIndex = 3;
            this.rbFeePercentAT.TabStop = true;
            this.rbFeePercentAT.Text = "Percent after tax:";
            this.rbFeePercentAT.UseVisualStyleBackColor = true;
            this.rbFeePercentAT.CheckedChanged += new System.EventHandler(this.rbFeePercentAT_CheckedChanged);
            // 
            // txtFeeFixed
            // 
            this.txtFeeFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFeeFixed.Location = new System.Drawing.Point(66, 26);
            this.txtFeeFixed.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtFeeFixed.Name = "txtFeeFixed";
            this.txtFeeFixed.Size = new System.Drawing.Size(49, 20);
            this.txtFeeFixed.TabIndex = 2;
            this.ruleValidationProvider.SetValidateRules(this.txtFeeFixed, true);
            // 
            // updnFeeBT
            // 
            this.updnFeeBT.Location = new System.Drawing.Point(121, 52);
            this.updnFeeBT.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.updnFeeBT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnFeeBT.Name = "updnFeeBT";
            this.updnFeeBT.Size = new System.Drawing.Size(43, 20);
            this.updnFeeBT.TabIndex = 3;
            this.updnFeeBT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // updnFeeAT
            // 
            this.updnFeeAT.Location = new System.Drawing.Point(121, 78);
            this.updnFeeAT.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.updnFeeAT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updnFeeAT.Name = "updnFeeAT";
            this.updnFeeAT.Size = new System.Drawing.Size(43, 20);
            this.updnFeeAT.TabIndex = 4;
            this.updnFeeAT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblFeeFixed
            // 
            this.lblFeeFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFeeFixed.AutoSize = true;
            this.tblCancellation.SetColumnSpan(this.lblFeeFixed, 2);
            this.lblFeeFixed.Location = new System.Drawing.Point(121, 29);
            this.lblFeeFixed.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFeeFixed.Name = "lblFeeFixed";
            this.lblFeeFixed.Size = new System.Drawing.Size(198, 13);
            this.lblFeeFixed.TabIndex = 5;
            this.lblFeeFixed.Text = " (or the full reservation cost if it is smaller)";
            this.lblFeeFixed.UseMnemonic = false;
            this.lblFeeFixed.UseTransparentPainting = false;
            // 
            // lblFeeBT
            // 
            this.lblFeeBT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFeeBT.AutoSize = true;
            this.lblFeeBT.Location = new System.Drawing.Point(164, 55);
            this.lblFeeBT.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFeeBT.Name = "lblFeeBT";
            this.lblFeeBT.Size = new System.Drawing.Size(146, 13);
            this.lblFeeBT.TabIndex = 12;
            this.lblFeeBT.Text = "% of the total reservation cost";
            this.lblFeeBT.UseMnemonic = false;
            this.lblFeeBT.UseTransparentPainting = false;
            // 
            // lblFeeAT
            // 
            this.lblFeeAT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFeeAT.AutoSize = true;
            this.lblFeeAT.Location = new System.Drawing.Point(164, 81);
            this.lblFeeAT.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFeeAT.Name = "lblFeeAT";
            this.lblFeeAT.Size = new System.Drawing.Size(146, 13);
            this.lblFeeAT.TabIndex = 13;
            this.lblFeeAT.Text = "% of the total reservation cost";
            this.lblFeeAT.UseMnemonic = false;
            this.lblFeeAT.UseTransparentPainting = false;
            // 
            // panBottom
            // 
            this.panBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panBottom.Controls.Add(this.btnCancel);
            this.panBottom.Controls.Add(this.btnOK);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(8, 611);
            this.panBottom.Name = "panBottom";
            this.panBottom.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.panBottom.Size = new System.Drawing.Size(536, 30);
            this.panBottom.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(463, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 22);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(382, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 22);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpCreditCardDeletion
            // 
            this.grpCreditCardDeletion.Columns = 1;
            this.grpCreditCardDeletion.Controls.Add(this.label3);
            this.grpCreditCardDeletion.Controls.Add(this.numDaysAfterDeparture);
            this.grpCreditCardDeletion.Controls.Add(this.rdoDeleteCardDaysAfterDeparture);
            this.grpCreditCardDeletion.Controls.Add(this.label2);
            this.grpCreditCardDeletion.Controls.Add(this.numDaysAfterProcessed);
            this.grpCreditCardDeletion.Controls.Add(this.rdoDeleteCardAfterProcessedPlusDays);
            this.grpCreditCardDeletion.Controls.Add(this.rdoDeleteCardAfterProcessed);
            this.grpCreditCardDeletion.Controls.Add(this.rdoDeleteCardNever);
            this.grpCreditCardDeletion.Controls.Add(this.label1);
            this.grpCreditCardDeletion.Location = new System.Drawing.Point(8, 396);
            this.grpCreditCardDeletion.Name = "grpCreditCardDeletion";
            this.grpCreditCardDeletion.SelectedIndex = -1;
            this.grpCreditCardDeletion.SelectedValue = null;
            this.grpCreditCardDeletion.Size = new System.Drawing.Size(536, 157);
            this.grpCreditCardDeletion.TabIndex = 15;
            this.grpCreditCardDeletion.TabStop = false;
            this.grpCreditCardDeletion.Text = "Credit card delete settings";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(189, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "days after reservation departure date";
            // 
            // numDaysAfterDeparture
            // 
            this.numDaysAfterDeparture.Location = new System.Drawing.Point(133, 56);
            this.numDaysAfterDeparture.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.numDaysAfterDeparture.Name = "numDaysAfterDeparture";
            this.numDaysAfterDeparture.Size = new System.Drawing.Size(50, 20);
            this.numDaysAfterDeparture.TabIndex = 7;
            // 
            // rdoDeleteCardDaysAfterDeparture
            // 
            this.rdoDeleteCardDaysAfterDeparture.AutoSize = true;
            this.rdoDeleteCardDaysAfterDeparture.Location = new System.Drawing.Point(10, 20);
            this.rdoDeleteCardDaysAfterDeparture.Name = "rdoDeleteCardDaysAfterDeparture";
            this.rdoDeleteCardDaysAfterDeparture.Size = new System.Drawing.Size(117, 17);
            this.rdoDeleteCardDaysAfterDeparture.TabIndex = 6;
            this.rdoDeleteCardDaysAfterDeparture.TabStop = true;
            this.rdoDeleteCardDaysAfterDeparture.Text = "Delete credit cards ";
            this.rdoDeleteCardDaysAfterDeparture.UseVisualStyleBackColor = true;
            this.rdoDeleteCardDaysAfterDeparture.CheckedChanged += new System.EventHandler(this.rdoDeleteCard_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(189, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "days after charge is recorded";
            // 
            // numDaysAfterProcessed
            // 
            this.numDaysAfterProcessed.Location = new System.Drawing.Point(133, 82);
            this.numDaysAfterProcessed.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.numDaysAfterProcessed.Name = "numDaysAfterProcessed";
            this.numDaysAfterProcessed.Size = new System.Drawing.Size(50, 20);
            this.numDaysAfterProcessed.TabIndex = 4;
            // 
            // rdoDeleteCardAfterProcessedPlusDays
            // 
            this.rdoDeleteCardAfterProcessedPlusDays.AutoSize = true;
            this.rdoDeleteCardAfterProcessedPlusDays.Location = new System.Drawing.Point(10, 37);
            this.rdoDeleteCardAfterProcessedPlusDays.Name = "rdoDeleteCardAfterProcessedPlusDays";
            this.rdoDeleteCardAfterProcessedPlusDays.Size = new System.Drawing.Size(114, 17);
            this.rdoDeleteCardAfterProcessedPlusDays.TabIndex = 3;
            this.rdoDeleteCardAfterProcessedPlusDays.TabStop = true;
            this.rdoDeleteCardAfterProcessedPlusDays.Text = "Delete credit cards";
            this.rdoDeleteCardAfterProcessedPlusDays.UseVisualStyleBackColor = true;
            this.rdoDeleteCardAfterProcessedPlusDays.CheckedChanged += new System.EventHandler(this.rdoDeleteCard_CheckedChanged);
            // 
            // rdoDeleteCardAfterProcessed
            // 
            this.rdoDeleteCardAfterProcessed.AutoSize = true;
            this.rdoDeleteCardAfterProcessed.Location = new System.Drawing.Point(10, 54);
            this.rdoDeleteCardAfterProcessed.Name = "rdoDeleteCardAfterProcessed";
            this.rdoDeleteCardAfterProcessed.Size = new System.Drawing.Size(312, 17);
            this.rdoDeleteCardAfterProcessed.TabIndex = 2;
            this.rdoDeleteCardAfterProcessed.TabStop = true;
            this.rdoDeleteCardAfterProcessed.Text = "Delete credit cards after charge is processed (if using QBMS)";
            this.rdoDeleteCardAfterProcessed.UseVisualStyleBackColor = true;
            this.rdoDeleteCardAfterProcessed.CheckedChanged += new System.EventHandler(this.rdoDeleteCard_CheckedChanged);
            // 
            // rdoDeleteCardNever
            // 
            this.rdoDeleteCardNever.AutoSize = true;
            this.rdoDeleteCardNever.Location = new System.Drawing.Point(10, 71);
            this.rdoDeleteCardNever.Name = "rdoDeleteCardNever";
            this.rdoDeleteCardNever.Size = new System.Drawing.Size(144, 17);
            this.rdoDeleteCardNever.TabIndex = 1;
            this.rdoDeleteCardNever.TabStop = true;
            this.rdoDeleteCardNever.Text = "Never delete credit cards";
            this.rdoDeleteCardNever.UseVisualStyleBackColor = true;
            this.rdoDeleteCardNever.CheckedChanged += new System.EventHandler(this.rdoDeleteCard_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(516, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "The last 4 digits and expiration date of a credit card are always stored, regardl" +
    "ess of which settings you choose.  Refunds and voids do not require the full cre" +
    "dit card number.";
            // 
            // grpEncryptionKeyManagement
            // 
            this.grpEncryptionKeyManagement.Controls.Add(this.label4);
            this.grpEncryptionKeyManagement.Controls.Add(this.linkEncryptionKey);
            this.grpEncryptionKeyManagement.Location = new System.Drawing.Point(8, 559);
            this.grpEncryptionKeyManagement.Name = "grpEncryptionKeyManagement";
            this.grpEncryptionKeyManagement.Size = new System.Drawing.Size(536, 44);
            this.grpEncryptionKeyManagement.TabIndex = 16;
            this.grpEncryptionKeyManagement.TabStop = false;
            this.grpEncryptionKeyManagement.Text = "Encryption key management";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(65, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(192, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "to manually change the encryption key.";
            // 
            // linkEncryptionKey
            // 
            this.linkEncryptionKey.AutoSize = true;
            this.linkEncryptionKey.Location = new System.Drawing.Point(12, 20);
            this.linkEncryptionKey.Name = "linkEncryptionKey";
            this.linkEncryptionKey.Size = new System.Drawing.Size(54, 13);
            this.linkEncryptionKey.TabIndex = 0;
            this.linkEncryptionKey.TabStop = true;
            this.linkEncryptionKey.Text = "Click here";
            this.linkEncryptionKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEncryptionKey_LinkClicked);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabel1.Location = new System.Drawing.Point(334, 5);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(3, 0, 15, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(187, 13);
            this.linkLabel1.TabIndex = 14;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Edit cancellation fee revenue account";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // SettingsPayment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(558, 644);
            this.Controls.Add(this.tblLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(564, 669);
            this.Name = "SettingsPayment";
            this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRightTopToBottom);
            this.Text = "Payment and Cancellation Fee Settings";
            this.Load += new System.EventHandler(this.PaymentSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            this.grpPaymentTypes.ResumeLayout(false);
            this.grpPaymentTypes.PerformLayout();
            this.tblPaymentTypes.ResumeLayout(false);
            this.tblPaymentTypes.PerformLayout();
            this.grpDeposit.ResumeLayout(false);
            this.tblDeposit.ResumeLayout(false);
            this.tblDeposit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnDepositPercentBT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnDepositPercentAT)).EndInit();
            this.grpCancellation.ResumeLayout(false);
            this.tblCancellation.ResumeLayout(false);
            this.tblCancellation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updnFeeBT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updnFeeAT)).EndInit();
            this.panBottom.ResumeLayout(false);
            this.grpCreditCardDeletion.ResumeLayout(false);
            this.grpCreditCardDeletion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysAfterDeparture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysAfterProcessed)).EndInit();
            this.grpEncryptionKeyManagement.ResumeLayout(false);
            this.grpEncryptionKeyManagement.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #endregion
    }
}
