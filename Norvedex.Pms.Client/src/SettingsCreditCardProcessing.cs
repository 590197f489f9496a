/*
 * Shows a modal dialog for credit card processing settings: whether the payment gateway handles
 * booking engine and PMS reservations, the connection ticket, and the hour the daily batch closes.
 * ShowPopup builds the form and calls AddBindings, which loads the settings into _settings and the
 * original-value fields before the dialog appears. Checkbox events then drive
 * CheckQuickBooksUiState, which refreshes the batch controls through SetBatchTime. OK runs
 * IsValidated and then SaveSettings, and the dialog closes only if both succeed. The batch hour is
 * shown in local time but stored in UTC.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

#endregion

namespace Norvedex.Pms.Client
{
	public class SettingsCreditCardProcessing : PmsForm
	{
		/// <summary>
		/// Settings for four categories, loaded once by AddBindings; every later read and write in
		/// the form goes through this collection, and SaveSettings persists it.
		/// </summary>
		MetaAttributeCollection _settings;
		/// <summary>
		/// Batch time and default flag as loaded; SaveSettings compares against them to decide
		/// whether the gateway's batch schedule must change.
		/// </summary>
		DateTime? _originalCreditCardQuickbooksBatchTime;
		bool _originalCreditCardQuickbooksBatchDef;
		/// <summary>
		/// Local zone captured in AddBindings and used by SetBatchTime to turn the stored UTC hour
		/// into a local hour.
		/// </summary>
		TimeZone _timeZone;
		/// <summary>
		/// Ticket as first loaded, or as last saved; IsValidated checks the ticket with the gateway
		/// again only when the text box differs from this.
		/// </summary>
		string _originalTicket;
		IContainer components;
		XGroupBox grpQuickBooks;
		XCheckBox chkQuickbooksBooking;
		XCheckBox chkQuickbooksPms;
		XTextBox txtQuickBooksTicket;
		XLabel lblConnectionTicket;
		XLinkLabel linkQuickbooksCreateTicket;
		XButton btnOK;
		XButton btnCancel;
		XLinkLabel lblQbms;
		LinkLabel QBMSLink;
		XComboBox ddlBatchTime;
		RadioButton rbSetBatchTime;
		RadioButton rbDefaultBatchTime;
		GroupBox grpAbout;
		Label lblTimeZone;

		public SettingsCreditCardProcessing()
		{
			InitializeComponent();
			// Makes the last ten characters before the final character clickable; with text 100
			// characters long the link covers characters 89 to 98.
			lblQbms.LinkArea = new System.Windows.Forms.LinkArea(lblQbms.Text.Length - 11, 10);
		}

		public static void ShowPopup( Control owner )
		{
			// The wait cursor covers settings loading in AddBindings, and the cursor is restored
			// only after the modal dialog closes.
			owner.Cursor = Cursors.WaitCursor;
			using (SettingsCreditCardProcessing form = new SettingsCreditCardProcessing())
			{
				form.AddBindings();
				form.ShowDialog( owner );
			}
			owner.Cursor = Cursors.Default;
		}


		private void AddBindings()
		{
			// Ensures the settings records exist and the session cache is current before the
			// collection below is read.
			DbHelper.CreateOrUpdatePmsSettings( Session.State.Token, false );
			Session.State.RefreshSettings();

			_settings = MetaAttributeCollection.Get
				( new MetaAttributeCollection.Criteria( Session.State.Token,
					new MetaCategory[] {MetaCategory.PropertySettings,
										MetaCategory.CommerceSettings,
										MetaCategory.ClientSettings,
										MetaCategory.AccountingSettings} ) );

			try
			{
				// The stored ticket is encrypted; if reading or decrypting it throws, the text box
				// and _originalTicket stay as they were.
				_originalTicket = txtQuickBooksTicket.Text = Lib.Decrypt(_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksTicket"].StringValue);
			}
			catch
			{
			}

			// Load true/false checkbox states
			CreditCardBEProcessorOption beProcessor = Str.ToEnum<CreditCardBEProcessorOption>(MetaAttribute.Get(Session.State.Token, MetaCategory.PropertySettings, "CreditCardBEProcessor").StringValue);
			// Setting these checkboxes raises CheckedChanged, which can run SetBatchTime before
			// the batch fields below are loaded; the stored time is still null then, so only the
			// radio buttons change, and the explicit calls at the end repeat the work with full
			// data.
			if (beProcessor == CreditCardBEProcessorOption.QuickBooks)
				chkQuickbooksBooking.Checked = true;

			chkQuickbooksPms.Checked = MetaAttribute.Get(Session.State.Token, MetaCategory.PropertySettings, "CreditCardQuickbooksEnabled").BoolValue;

			_originalCreditCardQuickbooksBatchDef = _settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchDef"].BoolValue;
			_originalCreditCardQuickbooksBatchTime = _settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchTime"].DateTimeValue;

			// Must be set before SetBatchTime, which reads it whenever a stored batch time exists.
			_timeZone = TimeZone.CurrentTimeZone;
			lblTimeZone.Text = _timeZone.IsDaylightSavingTime(DateTime.Now) ? _timeZone.DaylightName : _timeZone.StandardName;

			SetBatchTime();

			CheckQuickBooksUiState();
		}


		/// <summary>
		/// Selects the radio button from the stored default flag and turns the stored UTC hour into
		/// one of the combo box strings. If no time is stored, the combo selection is left alone.
		/// </summary>
		private void SetBatchTime()
		{
			// Load batch time settings
			rbDefaultBatchTime.Checked = _settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchDef"].BoolValue;
			rbSetBatchTime.Checked = !_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchDef"].BoolValue;
			ddlBatchTime.Enabled = rbSetBatchTime.Checked;

			if (_originalCreditCardQuickbooksBatchTime != null)
			{
				// ReSharper disable once PossibleInvalidOperationException
				int hours = _originalCreditCardQuickbooksBatchTime.Value.Hour + _timeZone.GetUtcOffset(DateTime.Now).Hours;
				if (hours >= 24)
					hours -= 24;    // Fix rollover past midnight
				if (hours < 0)
					hours += 24;    // Fix rollover past midnight

				string extra = "";
				// Builds text that must exactly match a ddlBatchTime item, or the selection will
				// not take: 0 becomes "12 Midnight", 12 "12 Noon", and 21 becomes 9, shown as "9
				// PM".
				switch (hours)
				{
					case 0:
						hours = 12;
						extra = "Midnight";
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
						extra = "AM";
						break;
					case 12:
						extra = "Noon";
						break;
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
					case 22:
					case 23:
						hours -= 12;
						extra = "PM";
						break;
				}

				string hoursString = hours + " " + extra;
				ddlBatchTime.SelectedItem = hoursString;
			}
		}


		private void ChkQuickbooksBookingCheckedChanged(object sender, EventArgs e)
		{
			CheckQuickBooksUiState();
		}


		private void ChkQuickbooksPmsCheckedChanged(object sender, EventArgs e)
		{
			CheckQuickBooksUiState();
		}


		private void CheckQuickBooksUiState()
		{
			// With both uses off, the default batch time is forced and all ticket and batch
			// controls are disabled. Otherwise they are enabled and SetBatchTime restores the
			// radio and combo state from the stored settings.
			if (!chkQuickbooksPms.Checked && !chkQuickbooksBooking.Checked)
			{
				txtQuickBooksTicket.Enabled = false;
				linkQuickbooksCreateTicket.Enabled = false;
				rbDefaultBatchTime.Checked = true;
				rbDefaultBatchTime.Enabled = false;
				rbSetBatchTime.Enabled = false;
				ddlBatchTime.Enabled = false;
			}
			else
			{
				txtQuickBooksTicket.Enabled = true;
				linkQuickbooksCreateTicket.Enabled = true;
				rbDefaultBatchTime.Enabled = true;
				rbSetBatchTime.Enabled = true;
				ddlBatchTime.Enabled = true;
				SetBatchTime();
			}
		}


		private bool IsValidated()
		{
			// A ticket is required as soon as either use is enabled.
			if ((chkQuickbooksPms.Checked || chkQuickbooksBooking.Checked) && Str.IsEmpty(txtQuickBooksTicket.Text))
			{
				ShowError("Configuration error", "You must specify a valid connection ticket when enabling credit card processing.");
				return false;
			}

			// Only a new or changed ticket is checked with the gateway. An exception while
			// fetching merchant information counts the same as an invalid ticket.
			if ((chkQuickbooksPms.Checked || chkQuickbooksBooking.Checked) && _originalTicket != txtQuickBooksTicket.Text)
			{
				IntuitGateway payment = new IntuitGateway();
				try
				{
					payment.Initialize(Session.State.Token.PortalAccountId, txtQuickBooksTicket.Text);
					IntuitGateway.MerchantInformation info = payment.GetMerchantInformation();
					if (!info.IsValid)
					{
						ShowError("Configuration error", "QBMS Connection Ticket is invalid.");
						return false;
					}
				}
				catch
				{
					ShowError("Configuration error", "QBMS Connection Ticket is invalid.");
					return false;
				}

				// Failure to create a new HAPI gateway should be treated as an error unless the property is set to Manual
				if (Session.State.Accounting.HapiUsage != HapiUsage.None && ImmediateJobProcessor.HapiCreatePaymentGateWay(Session.State, txtQuickBooksTicket.Text).Result != ImmediateJobExecutionResult.ExecutionResult.Success)
				{
					ShowError("Configuration error", "Could not create new payment gateway for HAPI credit card processing.");
					return false;
				}
			}

			if (rbSetBatchTime.Checked)
			{
				// Choosing "Close batch at" requires an hour to be selected.
				if (string.IsNullOrEmpty((string)ddlBatchTime.SelectedItem))
				{
					ShowError("Configuration error", "Please enter a batch time.");
					return false;
				}
			}

			return true;
		}


		private bool SaveSettings()
		{
			// Use QBMS for booking engine reservations when enabled, otherwise switch to HAPI unless set to FD
			if (chkQuickbooksBooking.Checked)
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardBEProcessor"].StringValue = CreditCardBEProcessorOption.QuickBooks.ToString();
			else if (_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardBEProcessor"].StringValue != CreditCardBEProcessorOption.AuthorizeNet.ToString())
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardBEProcessor"].StringValue = CreditCardBEProcessorOption.Yapstone.ToString();      // Switch to HAPI

			// Save settings
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksEnabled"].BoolValue = chkQuickbooksPms.Checked;
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksTicket"].StringValue = Lib.Encrypt(txtQuickBooksTicket.Text);
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchDef"].BoolValue = rbDefaultBatchTime.Checked;

			// Increment the HAPI gateway count
			if (!_settings.ByCategoryByName[MetaCategory.AccountingSettings].ContainsKey("HapiGatewayCount"))
			{
				MetaAttribute gatewayCount = MetaAttribute.Ensure(Session.State.Token,MetaCategory.AccountingSettings, "HapiGatewayCount", 0);
				_settings.ByCategoryByName[MetaCategory.AccountingSettings]["HapiGatewayCount"] = gatewayCount;
			}
			_settings.ByCategoryByName[MetaCategory.AccountingSettings]["HapiGatewayCount"].NumberValueInt += 1;

			// Parse selected time
			DateTime batchTimeUtc;
			if (!rbDefaultBatchTime.Checked)
			{
				string hoursString = (string)ddlBatchTime.SelectedItem;
				// Reverses SetBatchTime's format: "3 PM" gives 3 + 12 = 15, "12 Midnight" gives 0,
				// and "12 Noon" and AM hours are used as they are. The local hour on today's date
				// is then converted to UTC.
				string[] hoursAndAmPm = hoursString.Split(' ');
				int hours = Convert.ToInt32(hoursAndAmPm[0]);
				switch (hoursAndAmPm[1])
				{
					case "Midnight":
						hours = 0;
						break;
					case "PM":
						hours += 12;
						break;
				}

				batchTimeUtc = DateTime.Now.Date.AddHours(hours).ToUniversalTime();

				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchTime"].DateTimeValue = batchTimeUtc;
			}
			else
			{
				_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksBatchTime"].DateTimeValue = null;
				// Use current time for later comparison
				batchTimeUtc = DateTime.Now;
			}

			// If new batch schedule has been chosen, notify the Intuit QBMS interface
			if ((_originalCreditCardQuickbooksBatchDef && rbSetBatchTime.Checked) ||
				(!_originalCreditCardQuickbooksBatchDef && _originalCreditCardQuickbooksBatchTime.HasValue && _originalCreditCardQuickbooksBatchTime.Value.Hour != batchTimeUtc.Hour))
			{
				IntuitGateway intuitGateway = new IntuitGateway();
				intuitGateway.Initialize(PmsIDGenerator.GetClientID(Session.ActiveUser.ID), txtQuickBooksTicket.Text);
				string errorMessage;
				bool batchTimerUpdateResult = rbDefaultBatchTime.Checked ? intuitGateway.ClearBatchTime(out errorMessage) : intuitGateway.SetBatchTime(batchTimeUtc.Hour, out errorMessage);
				if (batchTimerUpdateResult == false)
				{
					// Returning here skips _settings.Save, so nothing is stored and the dialog
					// stays open.
					return false;
				}
			}

			// Store settings securely
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["CreditCardQuickbooksTicket"].StringValue = Lib.Encrypt(txtQuickBooksTicket.Text);

			// Mark config as done
			MetaAttribute.Ensure(Session.State.Token, MetaCategory.PropertySettings, "IsCCProcessingConfigured", (object)true);

			_settings.Save();

			// Show or hide the QBMS menu item in the owner's View menu
			Form reservationForm = Owner;
			if (reservationForm.MainMenuStrip != null)
			{
				foreach (ToolStripMenuItem menuItem in reservationForm.MainMenuStrip.Items)
				{
					if (menuItem.Name == "menuView")
					{
						foreach (ToolStripItem subItem in menuItem.DropDownItems)
						{
							if (subItem.Name == "QBMSMenuItem")
								subItem.Visible = chkQuickbooksPms.Checked || chkQuickbooksBooking.Checked;
						}
						break;
					}
				}
			}

			// Update original state so we don't keep "saving" the same value as we come back to this form
			_originalTicket = txtQuickBooksTicket.Text;
			return true;
		}


		private void BtnOkClick(object sender, EventArgs e)
		{
			// Short-circuit order matters: SaveSettings runs only after validation passes, and the
			// dialog closes only when both succeed.
			if (IsValidated() && SaveSettings())
				DialogResult = DialogResult.OK;
		}


		private void LinkQuickbooksCreateTicketLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				linkQuickbooksCreateTicket.LinkVisited = true;
				var url = _settings.ByCategoryByName[MetaCategory.CommerceSettings]["QuickBooksUrl"].StringValue;
				// The URL comes from the commerce settings loaded in AddBindings. Any failure,
				// including a missing setting or browser, shows an error instead of throwing.
				Process.Start(@"C:\Program Files\Internet Explorer\iexplore.exe", url);
			}
			catch (Exception)
			{
				ShowError("Link Error", "Unable to open the specified link at this time.");
			}
		}


		private void LlbQbmsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Send the URL to the operating system.
			var process = new Process();
			process.StartInfo.FileName = "iexplore";
			process.StartInfo.Arguments = "http://www.vendor.example/qbms";
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.Start();
		}


		private void QbmsLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Send the URL to the operating system.
			var process = new Process();
			process.StartInfo.FileName = "iexplore";
			process.StartInfo.Arguments = "https://merchantcenter.intuit.com/qbms";
			process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			process.Start();
		}


		/// <summary>
		/// Wired only to rbSetBatchTime; the two radio buttons share a group, so this change event
		/// fires whenever either one is selected.
		/// </summary>
		private void RbBatchTimeCheckedChanged(object sender, EventArgs e)
		{
			ddlBatchTime.Enabled = rbSetBatchTime.Checked;
		}


		/// <summary>
		/// Frees the designer container's components before the base form's own cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}


		/// <summary>
		/// Builds the controls and wires their events. The ddlBatchTime item strings must stay
		/// exactly in the form that SetBatchTime produces and SaveSettings splits on the space.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsCreditCardProcessing));
			grpQuickBooks = new XGroupBox();
			lblTimeZone = new Label();
			ddlBatchTime = new XComboBox();
			rbSetBatchTime = new RadioButton();
			rbDefaultBatchTime = new RadioButton();
			QBMSLink = new LinkLabel();
			linkQuickbooksCreateTicket = new XLinkLabel();
			txtQuickBooksTicket = new XTextBox();
			lblConnectionTicket = new XLabel();
			chkQuickbooksPms = new XCheckBox();
			chkQuickbooksBooking = new XCheckBox();
			btnOK = new XButton();
			btnCancel = new XButton();
			lblQbms = new XLinkLabel();
			grpAbout = new GroupBox();
			((ISupportInitialize)errorProvider).BeginInit();
			grpQuickBooks.SuspendLayout();
			grpAbout.SuspendLayout();
			SuspendLayout();
			// 
			// grpQuickBooks
			// 
			grpQuickBooks.AutosizeWidth = true;
			grpQuickBooks.Controls.Add(lblTimeZone);
			grpQuickBooks.Controls.Add(ddlBatchTime);
			grpQuickBooks.Controls.Add(rbSetBatchTime);
			grpQuickBooks.Controls.Add(rbDefaultBatchTime);
			grpQuickBooks.Controls.Add(QBMSLink);
			grpQuickBooks.Controls.Add(linkQuickbooksCreateTicket);
			grpQuickBooks.Controls.Add(txtQuickBooksTicket);
			grpQuickBooks.Controls.Add(lblConnectionTicket);
			grpQuickBooks.Controls.Add(chkQuickbooksPms);
			grpQuickBooks.Controls.Add(chkQuickbooksBooking);
			grpQuickBooks.Location = new Point(12, 12);
			grpQuickBooks.Name = "grpQuickBooks";
			grpQuickBooks.Size = new Size(390, 155);
			grpQuickBooks.TabIndex = 1;
			grpQuickBooks.TabStop = false;
			grpQuickBooks.Text = "Intuit Payment Settings";
			// 
			// lblTimeZone
			// 
			lblTimeZone.AutoSize = true;
			lblTimeZone.Location = new Point(199, 80);
			lblTimeZone.Name = "lblTimeZone";
			lblTimeZone.Size = new Size(28, 13);
			lblTimeZone.TabIndex = 19;
			lblTimeZone.Text = "CST";
			// 
			// ddlBatchTime
			// 
			ddlBatchTime.BackColor = Color.White;
			ddlBatchTime.DropDownStyle = ComboBoxStyle.DropDownList;
			ddlBatchTime.Items.AddRange(new object[] {
				"12 Midnight",
				"1 AM",
				"2 AM",
				"3 AM",
				"4 AM",
				"5 AM",
				"6 AM",
				"7 AM",
				"8 AM",
				"9 AM",
				"10 AM",
				"11 AM",
				"12 Noon",
				"1 PM",
				"2 PM",
				"3 PM",
				"4 PM",
				"5 PM",
				"6 PM",
				"7 PM",
				"8 PM",
				"9 PM",
				"10 PM",
				"11 PM"});
			ddlBatchTime.Location = new Point(101, 77);
			ddlBatchTime.Name = "ddlBatchTime";
			ddlBatchTime.Size = new Size(91, 21);
			ddlBatchTime.TabIndex = 18;
			ruleValidationProvider.SetValidateRules(ddlBatchTime, true);
			// 
			// rbSetBatchTime
			// 
			rbSetBatchTime.AutoSize = true;
			rbSetBatchTime.Location = new Point(12, 80);
			rbSetBatchTime.Name = "rbSetBatchTime";
			rbSetBatchTime.Size = new Size(93, 17);
			rbSetBatchTime.TabIndex = 17;
			rbSetBatchTime.TabStop = true;
			rbSetBatchTime.Text = "Close batch at";
			rbSetBatchTime.UseVisualStyleBackColor = true;
			rbSetBatchTime.CheckedChanged += RbBatchTimeCheckedChanged;
			// 
			// rbDefaultBatchTime
			// 
			rbDefaultBatchTime.AutoSize = true;
			rbDefaultBatchTime.Location = new Point(12, 60);
			rbDefaultBatchTime.Name = "rbDefaultBatchTime";
			rbDefaultBatchTime.Size = new Size(159, 17);
			rbDefaultBatchTime.TabIndex = 16;
			rbDefaultBatchTime.TabStop = true;
			rbDefaultBatchTime.Text = "Use default batch close time";
			rbDefaultBatchTime.UseVisualStyleBackColor = true;
			// 
			// QBMSLink
			// 
			QBMSLink.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			QBMSLink.LinkArea = new LinkArea(0, 10);
			QBMSLink.Location = new Point(7, 131);
			QBMSLink.Margin = new Padding(0);
			QBMSLink.Name = "QBMSLink";
			QBMSLink.Size = new Size(381, 21);
			QBMSLink.TabIndex = 15;
			QBMSLink.TabStop = true;
			QBMSLink.Text = "Click here to access the Intuit Merchant Center and view batch information.";
			QBMSLink.UseCompatibleTextRendering = true;
			QBMSLink.LinkClicked += QbmsLinkLinkClicked;
			// 
			// linkQuickbooksCreateTicket
			// 
			linkQuickbooksCreateTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			linkQuickbooksCreateTicket.AutoSize = true;
			linkQuickbooksCreateTicket.Location = new Point(312, 106);
			linkQuickbooksCreateTicket.Name = "linkQuickbooksCreateTicket";
			linkQuickbooksCreateTicket.Size = new Size(67, 13);
			linkQuickbooksCreateTicket.TabIndex = 14;
			linkQuickbooksCreateTicket.TabStop = true;
			linkQuickbooksCreateTicket.Text = "Create ticket";
			linkQuickbooksCreateTicket.LinkClicked += LinkQuickbooksCreateTicketLinkClicked;
			// 
			// txtQuickBooksTicket
			// 
			txtQuickBooksTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtQuickBooksTicket.Location = new Point(117, 104);
			txtQuickBooksTicket.Name = "txtQuickBooksTicket";
			txtQuickBooksTicket.PasswordChar = '*';
			txtQuickBooksTicket.Size = new Size(191, 20);
			txtQuickBooksTicket.TabIndex = 5;
			ruleValidationProvider.SetValidateRules(txtQuickBooksTicket, true);
			// 
			// lblConnectionTicket
			// 
			lblConnectionTicket.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblConnectionTicket.AutoSize = true;
			lblConnectionTicket.Location = new Point(12, 106);
			lblConnectionTicket.Margin = new Padding(0, 0, 3, 0);
			lblConnectionTicket.Name = "lblConnectionTicket";
			lblConnectionTicket.Size = new Size(97, 13);
			lblConnectionTicket.TabIndex = 4;
			lblConnectionTicket.Text = "Connection Ticket:";
			lblConnectionTicket.UseMnemonic = false;
			lblConnectionTicket.UseTransparentPainting = false;
			// 
			// chkQuickbooksPms
			// 
			chkQuickbooksPms.AutoSize = true;
			chkQuickbooksPms.Location = new Point(12, 39);
			chkQuickbooksPms.Name = "chkQuickbooksPms";
			chkQuickbooksPms.Size = new Size(165, 17);
			chkQuickbooksPms.TabIndex = 3;
			chkQuickbooksPms.Text = "Enable for PMS Reservations";
			chkQuickbooksPms.UseVisualStyleBackColor = true;
			chkQuickbooksPms.CheckedChanged += ChkQuickbooksPmsCheckedChanged;
			// 
			// chkQuickbooksBooking
			// 
			chkQuickbooksBooking.AutoSize = true;
			chkQuickbooksBooking.Location = new Point(12, 15);
			chkQuickbooksBooking.Name = "chkQuickbooksBooking";
			chkQuickbooksBooking.Size = new Size(217, 17);
			chkQuickbooksBooking.TabIndex = 2;
			chkQuickbooksBooking.Text = "Enable for Booking Engine Reservations";
			chkQuickbooksBooking.UseVisualStyleBackColor = true;
			chkQuickbooksBooking.CheckedChanged += ChkQuickbooksBookingCheckedChanged;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Location = new Point(240, 278);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 4;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += BtnOkClick;
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(325, 278);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// lblQbms
			// 
			lblQbms.LinkArea = new LinkArea(407, 10);
			lblQbms.Location = new Point(7, 16);
			lblQbms.Margin = new Padding(0);
			lblQbms.Name = "lblQbms";
			lblQbms.Size = new Size(372, 82);
			lblQbms.TabIndex = 5;
			lblQbms.Text = resources.GetString("lblQbms.Text");
			lblQbms.UseCompatibleTextRendering = true;
			lblQbms.LinkClicked += LlbQbmsLinkClicked;
			// 
			// grpAbout
			// 
			grpAbout.Controls.Add(lblQbms);
			grpAbout.Location = new Point(12, 173);
			grpAbout.Name = "grpAbout";
			grpAbout.Size = new Size(388, 100);
			grpAbout.TabIndex = 6;
			grpAbout.TabStop = false;
			grpAbout.Text = "About Intuit Payments";
			// 
			// SettingsCreditCardProcessing
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(413, 309);
			Controls.Add(grpAbout);
			Controls.Add(grpQuickBooks);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "SettingsCreditCardProcessing";
			controlPositionProvider.SetPersistLayout(this, true);
			tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			Text = "Credit Card Processing Settings";
			((ISupportInitialize)errorProvider).EndInit();
			grpQuickBooks.ResumeLayout(false);
			grpQuickBooks.PerformLayout();
			grpAbout.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
