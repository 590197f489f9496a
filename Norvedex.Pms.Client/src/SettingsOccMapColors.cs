/*
 * Edits the occupancy map color settings in a modal dialog. The constructor copies the stored
 * settings from Session.State.Server into the color panels, check boxes and flag label boxes, and
 * PrepareEdit binds the special event list to the grid. Nothing reaches the session settings until
 * OK, except the "remove all flags" link, which saves the flags at once. Flags are stored under
 * the fixed keys "Flagged", "FlaggedA" and "FlaggedB". SaveFlags, SetFlags and ResetFlags all rely
 * on that fixed key-to-panel pairing. Removing a flag also clears the matching ColorFlag value on
 * every invoice that carries it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using Business = Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public partial class SettingsOccMapColors : UI.Win.PmsForm
	{
		/// <summary>
		/// Builds the controls, then loads every stored setting into them, so the dialog opens
		/// showing the current values.
		/// </summary>
		public SettingsOccMapColors()
		{
			InitializeComponent();
			// Restores the saved size and position of this form from the user's settings, under
			// the form name.
			LoadFormPositions("SettingsOccMapColors", Session.UserSettings);

			//Load the colors for payments
			partiallyColorPanel.SelectedColor = Color.FromArgb(Session.State.Server.OccMapPartiallyPaidColor);
			// The payment colors are stored as ARGB integers and converted with Color.FromArgb.
			// The feature colors further down are stored as Color values and assigned directly.
			partiallyColorPanel.SelectedFocusColor = Color.FromArgb(Session.State.Server.OccMapPartiallyPaidFocusColor);
			paidColorPanel.SelectedColor = Color.FromArgb(Session.State.Server.OccMapPaidColor);
			paidColorPanel.SelectedFocusColor = Color.FromArgb(Session.State.Server.OccMapPaidFocusColor);
			unPaidColorPanel.SelectedColor = Color.FromArgb(Session.State.Server.OccMapUnpaidColor);
			unPaidColorPanel.SelectedFocusColor = Color.FromArgb(Session.State.Server.OccMapUnpaidFocusColor);
			CCHoldColorPanel.SelectedColor = Color.FromArgb(Session.State.Server.OccMapCreditCardHoldColor);
			CCHoldColorPanel.SelectedFocusColor = Color.FromArgb(Session.State.Server.OccMapCreditCardHoldFocusColor);
			CCAColorPanel.SelectedColor = Color.FromArgb(Session.State.Server.OccMapAuthColor);
			CCAColorPanel.SelectedFocusColor = Color.FromArgb(Session.State.Server.OccMapAuthFocusColor);
			chkEnablePayments.Checked = Session.State.Server.OccMapShowColorBand;

			//Flags
			SetFlags();

			//Weekend
			chkWeekend.Checked = Session.State.Server.OccMapWeekendColorActive;
			// Each optional feature has an active flag and a color. The color is loaded even when
			// the feature is off, so turning it on again shows the last saved color.
			weekEndColorPanel.SelectedColor = Session.State.Server.OccMapWeekendColor;

			//Package
			chkPackages.Checked = Session.State.Server.OccMapPackageActive;
			PackagesColorPanel.SelectedColor = Session.State.Server.OccMapPackageColor;

			//EVDARIA
			chkEvdaRia.Checked = Session.State.Server.OccMapSourceEVDARIAActive;
			BBComcolorPanel.SelectedColor = Session.State.Server.OccMapSourceEVDARIAColor;

			//BEW
			chkBEW.Checked = Session.State.Server.OccMapSourceBEWActive;
			BEWcolorPanel.SelectedColor = Session.State.Server.OccMapSourceBEWColor;

			//WaitList
			chkWaitList.Checked = Session.State.Server.OccMapWaitListActive;
			WaitlistColorPanel.SelectedColor = Session.State.Server.OccMapWaitListColor;

            //Dirty Room
            chkDirtyRoom.Checked = Session.State.Server.OccMapDirtyRoomActive;
            dirtyRoomColorPanel.SelectedColor = Session.State.Server.OccMapDirtyRoomColor;
            
            //MinStay
			chkMinStay.Checked = Session.State.Server.OccMapMinStayActive;
			minStayColorPanel.SelectedColor = Session.State.Server.OccMapMinStayColor;
			// The stored day count must fall within the control's range of 1 to 100, with 1 set as
			// Minimum in the designer and 100 the default Maximum. A value outside that range
			// makes NumericUpDown throw.
			DaysnUpdown.Value = Session.State.Server.OccMapMinStayDays;
			// Keeps the day count enabled only while the minimum stay box is checked.
			// OnPropertyChanged makes the change apply as soon as the check changes, not when
			// focus leaves the box.
			DaysnUpdown.DataBindings.Add(new Binding("Enabled", chkMinStay, "Checked", false, DataSourceUpdateMode.OnPropertyChanged));

			// Gives the grid the same add, edit and delete context menu as the toolbar panel, so
			// right-click offers the same actions.
			gridInvoices.ContextMenuStrip = addEditDeletePanel1.DerivedContextMenuStrip;
        }

        /// <summary>
        /// Puts the built-in default colors back into the panels only. Flag labels, check boxes and
        /// the day count are left unchanged, and nothing is saved until OK.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
		{
            flaggedColorPanel1.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationFlaggedBackground.ToArgb());
            flaggedColorPanel1.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationFlaggedFocusBackground.ToArgb());
			
            flaggedcolorPanel2.SelectedColor = Business.Settings.Server.Colors.ReservationFlagged2Background;
			flaggedcolorPanel2.SelectedFocusColor = Business.Settings.Server.Colors.ReservationFlagged2FocusBackground;

			flaggedcolorPanel3.SelectedColor = Business.Settings.Server.Colors.ReservationFlagged3Background;
			flaggedcolorPanel3.SelectedFocusColor = Business.Settings.Server.Colors.ReservationFlagged3FocusBackground;

			paidColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationPaidBackground.ToArgb());
			paidColorPanel.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationPaidFocusBackground.ToArgb());

			partiallyColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationPartiallyPaidBackground.ToArgb());
			partiallyColorPanel.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationPartiallyPaidFocusBackground.ToArgb());

			CCHoldColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationCreditCardHoldBackground.ToArgb());
			CCHoldColorPanel.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationCreditCardHoldFocusBackground.ToArgb());

			unPaidColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationUnpaidBackground.ToArgb());
			unPaidColorPanel.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationUnpaidFocusBackground.ToArgb());

			CCAColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationAuthColor.ToArgb());
			CCAColorPanel.SelectedFocusColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationAuthFocusColor.ToArgb());

            dirtyRoomColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ReservationUnpaidBackground.ToArgb());            

			weekEndColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.Weekend.ToArgb());

			PackagesColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.Package.ToArgb());

			BBComcolorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ResEVDARIASource.ToArgb());

			BEWcolorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.ResBEWSource.ToArgb());

			WaitlistColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.WaitList.ToArgb());

			minStayColorPanel.SelectedColor = Color.FromArgb(Business.Settings.Server.Colors.MinStay.ToArgb());
		}
        /// <summary>
        /// Reloads the special events from the server and rebinds the grid. It runs before the
        /// dialog is shown and again after an add or delete, so the grid shows the server's current
        /// list.
        /// </summary>
        private void PrepareEdit()
        {
            specialEvents = Business.SpecialEvent.SpecialEventCollectionLite(Session.State.Token);
            this.gridInvoices.DataSource = specialEvents;
        }
        
        #region Edit Methods

        /// <summary>
        /// Shows the dialog modally over owner and disposes it afterwards. An exception while
        /// building or showing the form is logged and not rethrown, and the method then returns
        /// Abort.
        /// </summary>
        internal static DialogResult ShowSettingsOccMapColors(Control owner)
        {
            DialogResult result = DialogResult.Abort;

            Common.Log.InfoFormat("starting SettingsOccMapColors()");
            try
            {
                owner.Cursor = Cursors.WaitCursor;
                using (SettingsOccMapColors currentForm = new SettingsOccMapColors())
                {
                    // The grid has to be bound before ShowDialog, because the constructor does not
                    // load the events.
                    currentForm.PrepareEdit();
                    result = currentForm.ShowDialog(owner);
                }
                owner.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Common.Log.ErrorFormat("Problem showing the SettingsOccMapColors edit. {0}", ex.Message);
            }
            Common.Log.InfoFormat("ending SettingsOccMapColors()");
            return result;
        }

        #endregion

		/// <summary>
		/// Collects the flags whose label box is not empty, keyed by their fixed ids. A blank label
		/// drops that flag from the result and resets its panel to the default colors. Example:
		/// labels "VIP", "" and "Late" give the keys Flagged and FlaggedB, and panel 2 reverts to
		/// its defaults.
		/// </summary>
		Dictionary<string, Business.OccMapFlagInfo> SaveFlags()
		{
			Dictionary<string, Business.OccMapFlagInfo> flags = new Dictionary<string, Business.OccMapFlagInfo>();

			if (!string.IsNullOrEmpty(FlagTxt1.Text))
				flags.Add("Flagged",
							new Business.OccMapFlagInfo
							{
								ArgbColor = flaggedColorPanel1.SelectedColor.ToArgb(),
								ArgbColorFocused = flaggedColorPanel1.SelectedFocusColor.ToArgb(),
								FlaggedID = "Flagged",
								FlagName = FlagTxt1.Text
							});
			else
			{
				flaggedColorPanel1.SelectedColor = Business.Settings.Server.Colors.ReservationFlaggedBackground;
				flaggedColorPanel1.SelectedFocusColor = Business.Settings.Server.Colors.ReservationFlaggedFocusBackground;
			}

			if (!string.IsNullOrEmpty(FlagTxt2.Text))
				flags.Add("FlaggedA",
							new Business.OccMapFlagInfo
							{
								ArgbColor = flaggedcolorPanel2.SelectedColor.ToArgb(),
								ArgbColorFocused = flaggedcolorPanel2.SelectedFocusColor.ToArgb(),
								FlaggedID = "FlaggedA",
								FlagName = FlagTxt2.Text
							});
			else
			{
				flaggedcolorPanel2.SelectedColor = Business.Settings.Server.Colors.ReservationFlagged2Background;
				flaggedcolorPanel2.SelectedFocusColor = Business.Settings.Server.Colors.ReservationFlagged2FocusBackground;
			}

			if (!string.IsNullOrEmpty(FlagTxt3.Text))
				flags.Add("FlaggedB",
							new Business.OccMapFlagInfo
							{
								ArgbColor = flaggedcolorPanel3.SelectedColor.ToArgb(),
								ArgbColorFocused = flaggedcolorPanel3.SelectedFocusColor.ToArgb(),
								FlaggedID = "FlaggedB",
								FlagName = FlagTxt3.Text
							});
			else
			{
				flaggedcolorPanel3.SelectedColor = Business.Settings.Server.Colors.ReservationFlagged3Background;
				flaggedcolorPanel3.SelectedFocusColor = Business.Settings.Server.Colors.ReservationFlagged3FocusBackground;
			}
			return flags;
		}

		/// <summary>
		/// Fills the flag panels and labels from the stored flags. A key with no stored entry
		/// leaves the designer defaults (WhiteSmoke, GrayText) and an empty label, and SaveFlags
		/// later treats that flag as off.
		/// </summary>
		void SetFlags()
		{
			Dictionary<string, Business.OccMapFlagInfo> flags = Session.State.Server.OccMapFlags;

			if (flags.ContainsKey("Flagged"))
			{
				flaggedColorPanel1.SelectedColor = Color.FromArgb(flags["Flagged"].ArgbColor);
				flaggedColorPanel1.SelectedFocusColor = Color.FromArgb(flags["Flagged"].ArgbColorFocused);
				FlagTxt1.Text = flags["Flagged"].FlagName;
			}

			if (flags.ContainsKey("FlaggedA"))
			{
				flaggedcolorPanel2.SelectedColor = Color.FromArgb(flags["FlaggedA"].ArgbColor);
				flaggedcolorPanel2.SelectedFocusColor = Color.FromArgb(flags["FlaggedA"].ArgbColorFocused);
				FlagTxt2.Text = flags["FlaggedA"].FlagName;
			}

			if (flags.ContainsKey("FlaggedB"))
			{
				flaggedcolorPanel3.SelectedColor = Color.FromArgb(flags["FlaggedB"].ArgbColor);
				flaggedcolorPanel3.SelectedFocusColor = Color.FromArgb(flags["FlaggedB"].ArgbColorFocused);
				FlagTxt3.Text = flags["FlaggedB"].FlagName;
			}
		}

		/// <summary>
		/// Writes the edited values back to the session settings and closes with OK. When the user
		/// declines the flag removal prompt, the dialog stays open and the flag and color settings
		/// after it are not written.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			//Save Payment Colors.
			Session.State.Server.OccMapShowColorBand = chkEnablePayments.Checked;

			Dictionary<string, Business.OccMapFlagInfo> flags;

			if (!ResetFlags(out flags, false)) return;

			Session.State.Server.OccMapFlags = flags;
			Session.State.Server.OccMapPaidColor = paidColorPanel.SelectedColor.ToArgb();
			Session.State.Server.OccMapPaidFocusColor = paidColorPanel.SelectedFocusColor.ToArgb();
			Session.State.Server.OccMapPartiallyPaidColor = partiallyColorPanel.SelectedColor.ToArgb();
			Session.State.Server.OccMapPartiallyPaidFocusColor = partiallyColorPanel.SelectedFocusColor.ToArgb();
			Session.State.Server.OccMapCreditCardHoldColor = CCHoldColorPanel.SelectedColor.ToArgb();
			Session.State.Server.OccMapCreditCardHoldFocusColor = CCHoldColorPanel.SelectedFocusColor.ToArgb();
			Session.State.Server.OccMapUnpaidColor = unPaidColorPanel.SelectedColor.ToArgb();
			Session.State.Server.OccMapUnpaidFocusColor = unPaidColorPanel.SelectedFocusColor.ToArgb();
			Session.State.Server.OccMapAuthColor = CCAColorPanel.SelectedColor.ToArgb();
			Session.State.Server.OccMapAuthFocusColor = CCAColorPanel.SelectedFocusColor.ToArgb();
			// Rebuilds the special event analyser from the server, so events added, edited or
			// deleted in this dialog are picked up.
			Session.State.Server.AnalizeEvents = new Business.SpecialEventAnalizer(Session.State.Token);

			Session.State.Server.OccMapWeekendColorActive = chkWeekend.Checked;
			// When a feature is unchecked, only its active flag is stored. The previous color is
			// kept and comes back if the feature is turned on again.
			if (chkWeekend.Checked)
				Session.State.Server.OccMapWeekendColor = weekEndColorPanel.SelectedColor;

			Session.State.Server.OccMapPackageActive = chkPackages.Checked;
			if (chkPackages.Checked)
				Session.State.Server.OccMapPackageColor = PackagesColorPanel.SelectedColor;

			Session.State.Server.OccMapSourceEVDARIAActive = chkEvdaRia.Checked;
			if (chkEvdaRia.Checked)
				Session.State.Server.OccMapSourceEVDARIAColor = BBComcolorPanel.SelectedColor;

			Session.State.Server.OccMapSourceBEWActive = chkBEW.Checked;
			if (chkBEW.Checked)
				Session.State.Server.OccMapSourceBEWColor = BEWcolorPanel.SelectedColor;

			Session.State.Server.OccMapWaitListActive = chkWaitList.Checked;
			if (chkWaitList.Checked)
				Session.State.Server.OccMapWaitListColor = WaitlistColorPanel.SelectedColor;

			Session.State.Server.OccMapMinStayActive = chkMinStay.Checked;
			if (chkMinStay.Checked)
			{
				Session.State.Server.OccMapMinStayColor = minStayColorPanel.SelectedColor;
				// The decimal value fits in int because the control's range is 1 to 100.
				Session.State.Server.OccMapMinStayDays = (int)DaysnUpdown.Value;
			}

            Session.State.Server.OccMapDirtyRoomActive = chkDirtyRoom.Checked;
            if (chkDirtyRoom.Checked)
            {
                Session.State.Server.OccMapDirtyRoomColor = dirtyRoomColorPanel.SelectedColor;                
            }  


			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Builds the new flag set with SaveFlags and compares it with the stored set. When any
		/// stored flag is missing, it confirms and then clears that flag from invoices. ask set to
		/// true means the caller has already confirmed, so the prompt is skipped. It returns false
		/// only when the user answers No, and flags is filled in either way.
		/// </summary>
		bool ResetFlags(out Dictionary<string, Business.OccMapFlagInfo> flags, bool ask)
		{
			flags = SaveFlags();
			Dictionary<string, Business.OccMapFlagInfo> f = Session.State.Server.OccMapFlags;
			// Removal is detected by any stored key that is missing from the new set. For
			// example, 3 stored and 2 kept lists the one missing key.
			if (f.Keys.Except(flags.Keys).Any())
			{
				string removedFlagsString = null;
				List<string> removedFlags = new List<string>();
				foreach (string key in f.Keys)
				{
					if (!flags.ContainsKey(key))
					{
						// The message lists flag names, while removedFlags holds the keys, because
						// invoices store the key in ColorFlag and not the display name.
						removedFlagsString = removedFlagsString + f[key].FlagName + ", ";
						removedFlags.Add(key);
					}
				}

				if (!string.IsNullOrEmpty(removedFlagsString))
					removedFlagsString = removedFlagsString.Substring(0, removedFlagsString.Length - 2);

				if (ask || (MessageBox.Show("Reservations flagged with " + removedFlagsString + " will lose their flagged status. Are you sure you want to proceed?", "Flagged Status",
												   MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes))
				{
					// Scans every "ColorFlag" meta attribute in the Invoices category. Each
					// invoice whose value is a removed key gets its flag cleared and is saved one
					// at a time. Attributes with no record id are skipped.
					BeginLongGuiOperation(delegate
					{
                        foreach (Business.MetaAttributeCollectionROInfo ai in Business.MetaAttributeCollectionRO.Get(new Business.MetaAttributeCollectionRO.Criteria(null, Business.MetaCategory.Invoices, "ColorFlag")))
                        {
                            if (ai.RecordID.HasValue && removedFlags.Contains(ai.StringValue))
                            {
                                 Business.Invoice invoice = Business.Invoice.Get((double)ai.RecordID.Value);
							
                                invoice.ColorFlag = "";
                                invoice.Save();
                            }
                        }
					});
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Empty because the designer sets this button's DialogResult to Cancel, which closes the
		/// dialog without writing any settings.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shows the Recurring column as Yes or No. The bound value must be a bool, or the cast
		/// throws.
		/// </summary>
		private void gridInvoices_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == Recurring.Index)
			{
				e.Value = ((bool)e.Value) ? "Yes" : "No";
			}
		}

        /// <summary>
        /// Creates a new special event and opens the editor for it. It saves only when the editor
        /// returns OK, then reloads the list so the new row appears. Nothing happens if New returns
        /// null.
        /// </summary>
        private void addEditDeletePanel1_AddClick(object sender, EventArgs e)
        {
            Business.SpecialEvent specialEvent = Business.SpecialEvent.New(Session.State.Token);
            if (specialEvent != null )
                if (EditSpecialEvent.ShowSpecialEdit(this, ref specialEvent) == DialogResult.OK)
                {
                    specialEvent.Save();
                    PrepareEdit();
                    this.gridInvoices.Refresh();
                }
        }

        /// <summary>
        /// Also runs on a grid double-click. It edits the selected event, saves it on OK and
        /// repaints the grid without reloading from the server. Nothing happens when no row is
        /// selected.
        /// </summary>
        private void addEditDeletePanel1_EditClick(object sender, EventArgs e)
        {
            Business.SpecialEvent specialEvent = SelectedItem;
            if (specialEvent != null )
                if (EditSpecialEvent.ShowSpecialEdit(this, ref specialEvent) == DialogResult.OK)
                {
                    specialEvent.Save();
                    this.gridInvoices.Refresh();
                }
        }

        /// <summary>
        /// Returns the event bound to the first selected row, or null when no row is selected or
        /// the row is not bound to a SpecialEvent. MultiSelect is off, so at most one row is
        /// selected.
        /// </summary>
        public Business.SpecialEvent SelectedItem
        {
            get
            {
                if (this.gridInvoices.SelectedRows.Count > 0)
                {
                    return this.gridInvoices.SelectedRows[0].DataBoundItem as Business.SpecialEvent;
                }
                else return null;
            }
        }

        /// <summary>
        /// Deletes the selected event after a Yes answer, then reloads the list from the server so
        /// the deleted row disappears.
        /// </summary>
        private void addEditDeletePanel1_DeleteClick(object sender, EventArgs e)
        {
            Business.SpecialEvent specialEvent = SelectedItem;

            if (specialEvent == null)
                return;
            if (MessageBox.Show("Are you sure you want to delete this event?", "Special Events",
                                   MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                specialEvent.Delete();
                PrepareEdit();
                this.gridInvoices.Refresh();
            }
        }

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Clears all three labels after one confirmation. It then calls ResetFlags with ask
			// set to true, so no second prompt appears, and stores the result at once without
			// waiting for OK.
			if (MessageBox.Show("All reservations will lose their flagged status. Are you sure you want to proceed?", "Flagged Status",
												   MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				FlagTxt1.Text = FlagTxt2.Text = FlagTxt3.Text = "";
				Dictionary<string, Business.OccMapFlagInfo> flags;
				// With all labels blank, SaveFlags returns an empty set and resets all three
				// panels to their defaults. Every stored flag then counts as removed and is
				// cleared from invoices.
				if (!ResetFlags(out flags, true)) return;
				Session.State.Server.OccMapFlags = flags;
			}
		}

        /// <summary>
        /// Opens the weekend day settings as a modal child of this dialog. Its result is ignored,
        /// and this form reads nothing back from it.
        /// </summary>
        private void weekendLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SettingsWeekendDays settingsWeekendDays = new SettingsWeekendDays();
            settingsWeekendDays.ShowDialog(this);
        }
	}
}
