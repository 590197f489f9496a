/*
 * Form that lets the user choose which days of the week count as weekend days, kept as a
 * DaysInWeek bit mask stored as text in the "WeekendDays" property-settings attribute. The
 * constructor loads that attribute and ticks one checkbox per set bit. GetSelectedDays rebuilds
 * the mask from the checkboxes, and both the OK handler and the validation read it. On OK, a
 * changed selection must pass a minimum weekend rate check and a confirmation. The form then saves
 * the mask, reverts rates from the old days to the new, refreshes session settings and closes.
 */
namespace Norvedex.Pms.Client
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Forms;

	using Norvedex.Common;
	using Norvedex.Pms.Business;
	using Norvedex.Pms.UI.Win;
	using Norvedex.Common.UI.Win;

	/// <summary>
	/// Form to set the Weekend days for the hotel.
	/// </summary>
	public class SettingsWeekendDays : PmsForm
	{
		private Norvedex.Common.UI.Win.XGroupBox grpWeekends;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblWeekends;
		private Norvedex.Common.UI.Win.XLabel lblWeekends;
		private Norvedex.Common.UI.Win.XCheckBox cbMonday;
		private Norvedex.Common.UI.Win.XCheckBox cbTuesday;
		private Norvedex.Common.UI.Win.XCheckBox cbWednesday;
		private Norvedex.Common.UI.Win.XCheckBox cbThursday;
		private Norvedex.Common.UI.Win.XCheckBox cbFriday;
		private Norvedex.Common.UI.Win.XCheckBox cbSaturday;
		private Norvedex.Common.UI.Win.XCheckBox cbSunday;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Attribute loaded in AddBindings and reused by the OK handler. Its StringValue holds the
		/// text produced by DaysInWeek.ToString.
		/// </summary>
		private Norvedex.Pms.Business.MetaAttribute _daysinWeek;

		/// <summary>
		/// Constructor
		/// </summary>
		public SettingsWeekendDays()
		{
			InitializeComponent();
			LoadFormPositions("SettingsWeekendDays", Session.UserSettings);
			AddBindings();
		}

		/// <summary>
		/// Adds data bindings
		/// </summary>
		public void AddBindings()
		{
			_daysinWeek = MetaAttribute.Get(MetaCategory.PropertySettings, "WeekendDays");
			DaysInWeek days = _daysinWeek.StringValue.ToEnum<DaysInWeek>();

			// Each box is checked when its bit is present in the mask, so a mask of Saturday |
			// Sunday ticks only those two boxes.
			cbMonday.Checked = ((days & DaysInWeek.Monday) == DaysInWeek.Monday);
			cbTuesday.Checked = ((days & DaysInWeek.Tuesday) == DaysInWeek.Tuesday);
			cbWednesday.Checked = ((days & DaysInWeek.Wednesday) == DaysInWeek.Wednesday);
			cbThursday.Checked = ((days & DaysInWeek.Thursday) == DaysInWeek.Thursday);
			cbFriday.Checked = ((days & DaysInWeek.Friday) == DaysInWeek.Friday);
			cbSaturday.Checked = ((days & DaysInWeek.Saturday) == DaysInWeek.Saturday);
			cbSunday.Checked = ((days & DaysInWeek.Sunday) == DaysInWeek.Sunday);
		}

		/// <summary>
		/// Returns the selected days that are checked off
		/// </summary>
		/// <returns>A flag representing the days of the week that are checked off by the user.</returns>
		private DaysInWeek GetSelectedDays()
		{
			// Starting from None means an all-unchecked form yields None, which
			// ValidateWeekendRates treats as nothing to check.
			DaysInWeek selectedDays = DaysInWeek.None;
			if (cbMonday.Checked)
			{ selectedDays |= DaysInWeek.Monday; }
			if (cbTuesday.Checked)
			{ selectedDays |= DaysInWeek.Tuesday; }
			if (cbWednesday.Checked)
			{ selectedDays |= DaysInWeek.Wednesday; }
			if (cbThursday.Checked)
			{ selectedDays |= DaysInWeek.Thursday; }
			if (cbFriday.Checked)
			{ selectedDays |= DaysInWeek.Friday; }
			if (cbSaturday.Checked)
			{ selectedDays |= DaysInWeek.Saturday; }
			if (cbSunday.Checked)
			{ selectedDays |= DaysInWeek.Sunday; }

			return selectedDays;
		}

		/// <summary>
		/// Called when the OK button has been pressed.  Persists the changes and closes the form.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		private void button1_Click(object sender, System.EventArgs e)
		{
			// Compares the stored text with the ToString of the current selection, so validation
			// and confirmation run only when the selection differs. An unchanged selection goes
			// straight to saving.
			if (_daysinWeek.StringValue != GetSelectedDays().ToString())
			{
				// validate weekend rates
				if (!ValidateWeekendRates())
					return;

				if (ShowDefaultOKCancelWarning("Confirm Weekend Change", Messages.ConfirmWeekendChange) != DialogResult.OK)
					return;
			}

			// Read before SetSelectedDays overwrites the attribute; moving it after the save would
			// pass the new days as the old ones.
			DaysInWeek oldWeekendDays = _daysinWeek.StringValue.ToEnum<DaysInWeek>();
			SetSelectedDays();
			DaysInWeek selectedDays = GetSelectedDays();
			// Runs even when nothing changed, in which case the old and new masks are equal.
			Norvedex.Pms.Business.ClientBusinessProcess.RevertRatesForWeekendChange(Session.State.Token, oldWeekendDays, selectedDays);
			Session.State.RefreshSettings();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Returns True if the weekend rates are valid for the selected weekend days
		/// </summary>
		/// <returns>True if the weekend rates are valid, false otherwise</returns>
		private bool ValidateWeekendRates()
		{
			// get the minimum weekend rate allowed
			MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00M);
			// Ensure is called with 10.00 before Get reads NumberValue.Value.
			decimal MinimumWeekendRate = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate").NumberValue.Value;

			// get the list of rate types to check for
			List<RateType> rateTypes = new List<RateType>();

			// With no weekend day selected, no rate is checked and validation passes.
			if (GetSelectedDays() != DaysInWeek.None)
			{				
				RateTypeCollection rateTypeCollection = RateTypeCollection.Get(Session.State.Token);
				BaseRateCollection baseRateCollection = BaseRateCollection.Get(Session.State.Token);

				// check each base rate type for weekend rates
				foreach (BaseRate baseRate in baseRateCollection)
				{
					// Only base rates whose type is available on net rate are checked. Contains
					// keeps each offending rate type listed once even if several of its base rates
					// fall below the minimum.
					if (baseRate.Type.IsAvailableOnNetRate)
					{
						// minimum weekend rate check
						if (baseRate.WeekendRate < MinimumWeekendRate)
						{
							if (!rateTypes.Contains(baseRate.Type))
								rateTypes.Add(baseRate.Type);
						}
					}
				}
			}

			// find bad rate types
			if (rateTypes.Count > 0)
			{
				// build rate type string list
				StringBuilder sb = new StringBuilder();

				// Builds a list such as "A,B," whose trailing comma is then removed. The list is
				// never empty here because the count was checked above.
				foreach (RateType rt in rateTypes)
				{
					sb.Append(rt.Name);
					sb.Append(",");
				}

				// remove extra comma
				sb.Remove(sb.Length - 1, 1);

				// The minimum is formatted with "$#0.00", so 10 shows as "$10.00".
				ShowFormValidationError(string.Format(Messages.InvalidRateTypesForSettingWeekendDays, MinimumWeekendRate.ToString("$#0.00"), sb.ToString()));

				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the weekend days specified on the form
		/// </summary>
		private void SetSelectedDays()
		{
			DaysInWeek days = GetSelectedDays();
			// Stores the same ToString form that the OK handler compares against.
			_daysinWeek.StringValue = days.ToString();
			_daysinWeek.Save();
		}

		/// <summary>
		/// Disposes of the form and all the resources it's using
		/// </summary>
		/// <param name="disposing">True to dispose, false otherwise</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out one row of eight columns, with the label followed by Monday through Sunday.
		/// Equal minimum and maximum sizes fix the window size.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpWeekends = new Norvedex.Common.UI.Win.XGroupBox();
			this.tblWeekends = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblWeekends = new Norvedex.Common.UI.Win.XLabel();
			this.cbMonday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbTuesday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbWednesday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbThursday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbFriday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbSaturday = new Norvedex.Common.UI.Win.XCheckBox();
			this.cbSunday = new Norvedex.Common.UI.Win.XCheckBox();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.grpWeekends.SuspendLayout();
			this.tblWeekends.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpWeekends
			// 
			this.grpWeekends.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpWeekends.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grpWeekends.AutosizeWidth = true;
			this.grpWeekends.Controls.Add(this.tblWeekends);
			this.grpWeekends.Location = new System.Drawing.Point(2, 12);
			this.grpWeekends.Name = "grpWeekends";
			this.grpWeekends.Size = new System.Drawing.Size(732, 45);
			this.grpWeekends.TabIndex = 3;
			this.grpWeekends.TabStop = false;
			this.grpWeekends.Text = "Weekend days";
			// 
			// tblWeekends
			// 
			this.tblWeekends.AutoSize = true;
			this.tblWeekends.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblWeekends.ColumnCount = 8;
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblWeekends.Controls.Add(this.lblWeekends, 0, 0);
			this.tblWeekends.Controls.Add(this.cbMonday, 1, 0);
			this.tblWeekends.Controls.Add(this.cbTuesday, 2, 0);
			this.tblWeekends.Controls.Add(this.cbWednesday, 3, 0);
			this.tblWeekends.Controls.Add(this.cbThursday, 4, 0);
			this.tblWeekends.Controls.Add(this.cbFriday, 5, 0);
			this.tblWeekends.Controls.Add(this.cbSaturday, 6, 0);
			this.tblWeekends.Controls.Add(this.cbSunday, 7, 0);
			this.tblWeekends.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblWeekends.Location = new System.Drawing.Point(3, 16);
			this.tblWeekends.Name = "tblWeekends";
			this.tblWeekends.RowCount = 1;
			this.tblWeekends.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblWeekends.Size = new System.Drawing.Size(726, 23);
			this.tblWeekends.TabIndex = 0;
			// 
			// lblWeekends
			// 
			this.lblWeekends.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.lblWeekends.AutoSize = true;
			this.lblWeekends.Location = new System.Drawing.Point(0, 5);
			this.lblWeekends.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblWeekends.Name = "lblWeekends";
			this.lblWeekends.Size = new System.Drawing.Size(223, 13);
			this.lblWeekends.TabIndex = 0;
			this.lblWeekends.Text = "The following days are considered weekends:";
			this.lblWeekends.UseMnemonic = false;
			this.lblWeekends.UseTransparentPainting = false;
			// 
			// cbMonday
			// 
			this.cbMonday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbMonday.AutoSize = true;
			this.cbMonday.Location = new System.Drawing.Point(229, 3);
			this.cbMonday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbMonday.Name = "cbMonday";
			this.cbMonday.Size = new System.Drawing.Size(64, 17);
			this.cbMonday.TabIndex = 0;
			this.cbMonday.Text = "Monday";
			this.cbMonday.UseVisualStyleBackColor = true;
			// 
			// cbTuesday
			// 
			this.cbTuesday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbTuesday.AutoSize = true;
			this.cbTuesday.Location = new System.Drawing.Point(296, 3);
			this.cbTuesday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbTuesday.Name = "cbTuesday";
			this.cbTuesday.Size = new System.Drawing.Size(67, 17);
			this.cbTuesday.TabIndex = 1;
			this.cbTuesday.Text = "Tuesday";
			this.cbTuesday.UseVisualStyleBackColor = true;
			// 
			// cbWednesday
			// 
			this.cbWednesday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbWednesday.AutoSize = true;
			this.cbWednesday.Location = new System.Drawing.Point(366, 3);
			this.cbWednesday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbWednesday.Name = "cbWednesday";
			this.cbWednesday.Size = new System.Drawing.Size(83, 17);
			this.cbWednesday.TabIndex = 2;
			this.cbWednesday.Text = "Wednesday";
			this.cbWednesday.UseVisualStyleBackColor = true;
			// 
			// cbThursday
			// 
			this.cbThursday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbThursday.AutoSize = true;
			this.cbThursday.Location = new System.Drawing.Point(452, 3);
			this.cbThursday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbThursday.Name = "cbThursday";
			this.cbThursday.Size = new System.Drawing.Size(70, 17);
			this.cbThursday.TabIndex = 3;
			this.cbThursday.Text = "Thursday";
			this.cbThursday.UseVisualStyleBackColor = true;
			// 
			// cbFriday
			// 
			this.cbFriday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbFriday.AutoSize = true;
			this.cbFriday.Location = new System.Drawing.Point(525, 3);
			this.cbFriday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbFriday.Name = "cbFriday";
			this.cbFriday.Size = new System.Drawing.Size(54, 17);
			this.cbFriday.TabIndex = 4;
			this.cbFriday.Text = "Friday";
			this.cbFriday.UseVisualStyleBackColor = true;
			// 
			// cbSaturday
			// 
			this.cbSaturday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbSaturday.AutoSize = true;
			this.cbSaturday.Location = new System.Drawing.Point(582, 3);
			this.cbSaturday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbSaturday.Name = "cbSaturday";
			this.cbSaturday.Size = new System.Drawing.Size(68, 17);
			this.cbSaturday.TabIndex = 5;
			this.cbSaturday.Text = "Saturday";
			this.cbSaturday.UseVisualStyleBackColor = true;
			// 
			// cbSunday
			// 
			this.cbSunday.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.cbSunday.AutoSize = true;
			this.cbSunday.Location = new System.Drawing.Point(653, 3);
			this.cbSunday.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.cbSunday.Name = "cbSunday";
			this.cbSunday.Size = new System.Drawing.Size(62, 17);
			this.cbSunday.TabIndex = 6;
			this.cbSunday.Text = "Sunday";
			this.cbSunday.UseVisualStyleBackColor = true;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(656, 63);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// SettingsWeekendDays
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(746, 97);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.grpWeekends);
			this.MaximumSize = new System.Drawing.Size(754, 124);
			this.MinimumSize = new System.Drawing.Size(754, 124);
			this.Name = "SettingsWeekendDays";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Vertical);
			this.Text = "Weekend Days";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.grpWeekends.ResumeLayout(false);
			this.grpWeekends.PerformLayout();
			this.tblWeekends.ResumeLayout(false);
			this.tblWeekends.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
