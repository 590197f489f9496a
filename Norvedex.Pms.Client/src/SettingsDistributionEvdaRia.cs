/*
 * Shows a modal dialog for joining an online reservations program, with a member ID, two
 * cancellation thresholds and a direct-deposit bank account. ShowPopup fetches the distribution
 * settings and the property payment account, LoadData binds them to the controls, and btnOK_Click
 * validates the input, writes the controls back and saves both. The settings collection is shared
 * state: the ID box, both drop-downs and the account link all read or write its
 * DistributionSettings entries, so LoadData must run before the dialog is shown.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

#endregion

namespace Norvedex.Pms.Client
{
	public partial class SettingsDistributionEvdaRia : UI.Win.PmsForm
	{
		#region Private Fields

		/// <summary>
		/// Account being edited; after LoadData this is never null, because LoadData creates an
		/// account when none is stored.
		/// </summary>
		private DirectDepositAccount _account;
		private MetaAttributeCollection _settings;

		#endregion

		#region Constructor

		public SettingsDistributionEvdaRia()
		{
			this.InitializeComponent();

			// Restores saved control positions from the user settings under this key.
			this.LoadFormPositions("SettingsDistribEvdaRiaPositions", Session.UserSettings);
		}

		#endregion

		#region Private Methods

		private void LoadData(MetaAttributeCollection settings, DirectDepositAccount account)
		{
			// When no payment account is stored yet, a new one gets the property-payments role,
			// the same role ShowPopup queries by, so saving on OK creates the account that later
			// lookups return.
			if (account == null)
			{
				account = DirectDepositAccount.New(Session.State.Token, Session.State.Company);
				account.Role = PaymentAccountBase.AccountRole.BePropertyPayments;
			}

			_account = account;
			_settings = settings;

			DefaultBind(txtBankName, _account, "BankName");
			DefaultBind(txtAccountName, _account, "NameOnAccount");
			DefaultBind(txtRoutingNumber, _account, "RoutingNumber");
			DefaultBind(txtAccountNumber, _account, "AccountNumber");
			// The member ID is bound to a settings entry, not to the account, so it is persisted
			// by the settings save rather than the account save.
			DefaultBind(txtAccountID, settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaPropertyID"], "NumberValueInt");

			BindCancellationSettings();
		}

		private void BindCancellationSettings()
		{
			// Limit1 backs the no-refund drop-down and Limit2 the first-night-fee drop-down;
			// ParseCancellationSettings writes them back in the same pairing.
			int noRefundThreshold = _settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaNetRateCancelLimit1"].NumberValueInt;
			int feeThreshold = _settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaNetRateCancelLimit2"].NumberValueInt;

			this.ddlNoRefundThreshold.DisplayMember = "Value";
			this.ddlNoRefundThreshold.ValueMember = "Key";
			// DataSource is set after DisplayMember and ValueMember and before SelectedValue, so
			// the stored number is matched against each list's Key.
			this.ddlNoRefundThreshold.DataSource = EnumHelper.CancelThresholdNoRefund;
			this.ddlNoRefundThreshold.SelectedValue = noRefundThreshold;

			this.ddlFeeThreshold.DisplayMember = "Value";
			this.ddlFeeThreshold.ValueMember = "Key";
			this.ddlFeeThreshold.DataSource = EnumHelper.CancelThresholdPartialRefund;
			this.ddlFeeThreshold.SelectedValue = feeThreshold;
		}

		private void ParseCancellationSettings()
		{
			_settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaNetRateCancelLimit1"].NumberValueInt = (int)this.ddlNoRefundThreshold.SelectedValue;
			_settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaNetRateCancelLimit2"].NumberValueInt = (int)this.ddlFeeThreshold.SelectedValue;
		}

		#endregion

		#region Public Static Methods

		public static void ShowPopup(Control owner)
		{
			owner.Cursor = Cursors.WaitCursor;
			using (SettingsDistributionEvdaRia form = new SettingsDistributionEvdaRia())
			{
				form.LoadData(Business.MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, Business.MetaCategory.DistributionSettings)),
				              DirectDepositAccount.Get(PaymentAccountBase.AccountRole.BePropertyPayments, PaymentAccountBase.AccountReferenceTable.Companies,
				                                       Session.State.Company.ID));
				form.ShowDialog(owner);
			}
			owner.Cursor = Cursors.Default;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Saves the data and closes the dialog.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (this.IsFormValid())
			{
				// Only when DialogResult is still OK after the base Save call are the account, the
				// cancellation choices and the settings saved, in that order.
				this.Save(_account);
				if (this.DialogResult == DialogResult.OK)
				{
					_account.Save();
					ParseCancellationSettings();
					_settings.Save();
				}
			}
		}

		private bool IsFormValid()
		{
			bool missingBankName = Str.IsEmpty(txtBankName.Text);
			bool missingAccountName = Str.IsEmpty(txtAccountName.Text);
			bool missingRoutingNumber = Str.IsEmpty(txtRoutingNumber.Text);
			bool missingAccountNumber = Str.IsEmpty(txtAccountNumber.Text);

			// The mask holds six digits with a space prompt, and Text includes prompts, so a
			// partial entry such as 1234 reads as "1234  ", trims to length 4 and fails here,
			// before any bank field is checked.
			if(this.txtAccountID.Text.Trim().Length != 6)
			{
				this.ShowFormValidationError("Invalid BedandBreakfast.com information. Please fill out all fields and try again. Note that the BedandBreakfast.com ID is 6 characters in length.");
				return false;
			}

			if (missingBankName || missingAccountName || missingRoutingNumber || missingAccountNumber)
			{
				this.ShowFormValidationError("Direct Deposit information is missing. Please fill out all fields in the Direct Deposit Account section.");
				return false;
			}

			if(!this.ValidateTextString(this.txtBankName.Text))
			{
				this.ShowFormValidationError("Bank name contains invalid characters such as a comma (,). Please remove the invalid characters and try saving the form again.");
				return false;
			}

			if(!this.ValidateTextString(this.txtAccountName.Text))
			{
				this.ShowFormValidationError("Account name contains invalid characters such as a comma (,). Please remove the invalid characters and try saving the form again.");
				return false;
			}

			return true;
		}

		private bool ValidateTextString(string text)
		{
			// Only letters, digits and whitespace pass: "First Bank" passes, while "Smith & Co"
			// fails on '&'. An empty string passes, but IsFormValid rejects empty names before
			// calling this.
			foreach (char c in text)
			{
				// reject special characters like comma (,)
				if(!char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c))
				{
					return false;
				}
			}
			return true;
		}

		private void linkEvdaRia_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process process = new Process();
			process.StartInfo.FileName = "iexplore";
			// The address is read from the settings entry, so this handler needs LoadData to have
			// run.
			process.StartInfo.Arguments = _settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaBackEndUrl"].StringValue;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.Start();
		}

		private void txtAccountID_Validating(object sender, CancelEventArgs e)
		{
			// A blank ID stores 0 in the setting, shows 0 in the box and, by cancelling
			// validation, keeps focus in the field.
			if (Str.IsEmpty(txtAccountID.Text))
			{
				_settings.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaPropertyID"].NumberValueInt = 0;
				this.txtAccountID.Text = "0";
				e.Cancel = true;
			}
		}

		private void linkReservationsInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process process = new Process();
			process.StartInfo.FileName = "iexplore";
			process.StartInfo.Arguments = "https://secure.bedandbreakfast.com/ReservationsInfo.aspx";
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.Start();
		}

		#endregion
	}
}
