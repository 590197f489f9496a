/*
 * Shows and edits the company's contact details, weekend days, online description, logo and
 * property photos. ShowPopup builds the form, loads the property and distribution settings, hands
 * them to AddBindings, and then shows the form modally. AddBindings connects the inputs to
 * _company and to the setting attributes, turns the stored weekend value into checkboxes, and
 * loads the logo. On OK, btnOK_Click validates the input and then saves the company, photos, logo
 * and weekend days in that order. After the weekend days are saved, rates are reverted for the
 * change. Photo-grid actions are passed to the AddImage, EditPhoto, DeletePhoto and AdjustOrder
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client {
	/// <summary>
	/// Overall property information form
	/// </summary>
	public partial class PropertyInfo : RoomEditBase {
		#region Declarations

		/// <summary>
		/// Attributes passed to AddBindings. Its WeekendDays value is the baseline that btnOK_Click
		/// compares against to detect a change, and it is only overwritten during a successful
		/// save.
		/// </summary>
		private MetaAttributeCollection _settings;
		/// <summary>
		/// Null when the company has no single ordinal-0 logo, or after a failed image load.
		/// Otherwise it holds the logo that OK will save.
		/// </summary>
		private Photo _logo;
		private Company _company;

		#endregion

		#region Constructors

		public PropertyInfo() {
			// Row height is taken from the thumbnail metrics so each grid row fits one property
			// thumbnail.
			InitializeComponent();
			gridPhotos.User = Client.Session.UserSettings;
			gridPhotos.ParentForm = this.Name;
			base.LoadFormPositions("PropertyInfoPositions",Client.Session.UserSettings);
			gridPhotos.RowTemplate.Height = Photo.GetPhotoCheckMetrics(PhotoType.PropertyThumbnail).Height;
			// Replaces the filter set in the designer with the shared supported-image filter.
			fileImage.Filter = Common.ImageMetrics.SupportedImageFilter;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Must run before the form is shown, because every handler reads _company and _settings.
		/// </summary>
		private void AddBindings(MetaAttributeCollection settings) {
			_company = Client.Session.State.Company;
			_settings = settings;
			// Fills _thumbPhotos, which becomes the grid's DataSource further down.
			RefreshPhotos(_company.ID);

			this.DefaultBind(txtPropertyName, _company, "Name");
			this.DefaultBind(txtInnkeepers, settings.ByCategoryByName[MetaCategory.PropertySettings]["InnkeeperNames"], "StringValue");
			this.DefaultBind(txtAddr1, _company, "AddressStreet1");
			this.DefaultBind(txtAddr2, _company, "AddressStreet2");
			this.DefaultBind(txtUrl, _company, "Url");
			this.DefaultBind(txtCity, _company, "AddressCity");
			this.DefaultBind(txtZip, _company, "AddressZip");
			// Shows the daylight name or the standard name, depending on whether daylight saving
			// is in effect right now.
			TimeZone currentTimeZone = TimeZone.CurrentTimeZone;
			bool daylightSavingTime = currentTimeZone.IsDaylightSavingTime(DateTime.Now);
			lblCurrentTimeZone.Text = daylightSavingTime ? currentTimeZone.DaylightName : currentTimeZone.StandardName;
			lblClock.Text = DateTime.Now.ToLongTimeString();


			// Fills the country list before binding AddressCountry, so the bound value has items
			// to match.
			this.BindComboBox(ddlCountry, "Name", "Name", Common.Geopoli.Countries.Values);
			this.DefaultBind(ddlCountry, _company, "AddressCountry");
			this.ddlState.BindStatesForCountry(_company.AddressCountry, _company.AddressState, _company, "AddressState");
			this.DefaultBind(txtPhone1, _company, "Phone1");
			this.DefaultBind(txtPhone2, _company, "Phone2");
			this.DefaultBind(txtFax, _company, "Fax");
			this.DefaultBind(txtEmail, _company, "Email");

			// The stored string is parsed back into DaysInWeek flags, and each checkbox tests its
			// own bit. For example, a value holding Saturday and Sunday checks only those two
			// boxes.
			DaysInWeek selectedDays = Common.Str.ToEnum<DaysInWeek>(settings.ByCategoryByName[MetaCategory.PropertySettings]["WeekendDays"].StringValue);
			cbMonday.Checked = (selectedDays & DaysInWeek.Monday) == DaysInWeek.Monday;
			cbTuesday.Checked = (selectedDays & DaysInWeek.Tuesday) == DaysInWeek.Tuesday;
			cbWednesday.Checked = (selectedDays & DaysInWeek.Wednesday) == DaysInWeek.Wednesday;
			cbThursday.Checked = (selectedDays & DaysInWeek.Thursday) == DaysInWeek.Thursday;
			cbFriday.Checked = (selectedDays & DaysInWeek.Friday) == DaysInWeek.Friday;
			cbSaturday.Checked = (selectedDays & DaysInWeek.Saturday) == DaysInWeek.Saturday;
			cbSunday.Checked = (selectedDays & DaysInWeek.Sunday) == DaysInWeek.Sunday;

			this.DefaultBind(txtDescription, settings.ByCategoryByName[MetaCategory.PropertySettings]["Description"], "StringValue");

			// Looks up PhotoLogo attributes for this company at ordinal 0. Exactly one match loads
			// it; zero matches or several leave _logo null.
			MetaAttributeCollectionRO.Criteria criteria = new MetaAttributeCollectionRO.Criteria(null, MetaCategory.PhotoLogo, null);
			criteria.ReturnOnlyOrdinalEqualTo = 0;
			criteria.AddRecordID(_company.ID);
			MetaAttributeCollectionRO photos = MetaAttributeCollectionRO.Get(criteria);
			if (photos.Count == 1) {
				_logo = Photo.Get(photos[0].ID);
				picLogo.Image = Common.Lib.ConvertToImage(_logo.GetBytes());
			} else {
				_logo = null;
			}
			gridPhotos.AutoGenerateColumns = false; // the designer's columns only
			gridPhotos.DataSource = _thumbPhotos;
			// Edit, Up and Down need exactly one selected row, and Delete needs at least one.
			// These bindings keep the controls' enabled state in step with the grid's selection.
			toolbarImages.DataBindings.Add("EditEnabled", gridPhotos, "HasSingleSelectedRow");
			toolbarImages.DataBindings.Add("DeleteEnabled", gridPhotos, "HasSelectedRows");
			gridPhotos.ContextMenuStrip = toolbarImages.DerivedContextMenuStrip;
			btnUp.DataBindings.Add("Enabled", gridPhotos, "HasSingleSelectedRow");
			btnDown.DataBindings.Add("Enabled", gridPhotos, "HasSingleSelectedRow");
			}

		/// <summary>
		/// Combines the checked boxes into one flag value. When nothing is checked it returns
		/// DaysInWeek.None.
		/// </summary>
		private DaysInWeek GetSelectedDays() {
			DaysInWeek selectedDays = DaysInWeek.None;
			if (cbMonday.Checked) { selectedDays |= DaysInWeek.Monday; }
			if (cbTuesday.Checked) { selectedDays |= DaysInWeek.Tuesday; }
			if (cbWednesday.Checked) { selectedDays |= DaysInWeek.Wednesday; }
			if (cbThursday.Checked) { selectedDays |= DaysInWeek.Thursday; }
			if (cbFriday.Checked) { selectedDays |= DaysInWeek.Friday; }
			if (cbSaturday.Checked) { selectedDays |= DaysInWeek.Saturday; }
			if (cbSunday.Checked) { selectedDays |= DaysInWeek.Sunday; }
			return selectedDays;
		}

		private void SetSelectedDays() {
			DaysInWeek selectedDays = GetSelectedDays();
			// Only changes the in-memory attribute. The value is persisted later by _settings.Save
			// in btnOK_Click.
			_settings.ByCategoryByName[MetaCategory.PropertySettings]["WeekendDays"].StringValue = selectedDays.ToString();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Display this Property Information form in the center of the owner parent form
		/// </summary>
		/// <param name="owner">Parent form</param>
		public static void ShowPopup(Control owner) {
			owner.Cursor = Cursors.WaitCursor;

			using (PropertyInfo form = new PropertyInfo()) {
				// Loads the setting attributes with the session token and binds them before the
				// dialog opens.
				form.AddBindings(MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Client.Session.State.Token,new MetaCategory[] { MetaCategory.PropertySettings, MetaCategory.PropertySettings, MetaCategory.DistributionSettings})));
				form.ShowDialog(owner);
			}

			// Restores the cursor after the modal dialog closes.
			owner.Cursor = Cursors.Default;
		}

		#endregion

		#region Event Handlers

		private void toolbarImages_AddClick(object sender,EventArgs e) {
			AddImage(photoUploadWizard,gridPhotos,Client.Session.State.Company.ID);
		}

		private void gridPhotos_KeyDown(object sender,KeyEventArgs e) {
			if (e.KeyCode == Keys.Return && gridPhotos.SelectedRows.Count > 0) {
				// Return only triggers an edit when a row is selected. Otherwise the key is left
				// unhandled.
				e.Handled = true;   // keep form from closing
				EditPhoto(photoUploadWizard,gridPhotos);
			}
		}

		private void gridPhotos_CellDoubleClick(object sender,DataGridViewCellEventArgs e) {
			// RowIndex is -1 for a header cell, so double-clicking a header does nothing.
			if (e.RowIndex >= 0) {
				EditPhoto(photoUploadWizard,gridPhotos);
			}
		}

		private void toolbarImages_EditClick(object sender,EventArgs e) {
			EditPhoto(photoUploadWizard,gridPhotos);
		}

		private void toolbarImages_DeleteClick(object sender,EventArgs e) {
			DeletePhoto(gridPhotos,colPhotoID.Name);
		}
		
		private void btnUp_Click(object sender,EventArgs e) {
			// Reads SelectedRows[0]; the button is only enabled when exactly one row is selected.
			AdjustOrder(Direction.Up,gridPhotos.SelectedRows[0].Index,gridPhotos);
		}

		private void btnDown_Click(object sender,EventArgs e) {
			AdjustOrder(Direction.Down,gridPhotos.SelectedRows[0].Index,gridPhotos);
		}

		private void btnOK_Click(object sender,EventArgs e) {
			// Keeps the dialog open by default. The save steps below continue only when
			// DialogResult reads OK after Save(_company) and again after SavePhotos.
			DialogResult = DialogResult.None;
			// A weekend change is detected by comparing strings. A change must pass the rate check
			// and the user's confirmation before anything is saved.
			if (_settings.ByCategoryByName[MetaCategory.PropertySettings]["WeekendDays"].StringValue != GetSelectedDays().ToString()) {
				if (!ValidateWeekendRates()) {
					return;
				} else if (ShowDefaultOKCancelWarning("Confirm Weekend Change",Messages.ConfirmWeekendChange) != DialogResult.OK) {
					return;
				}
			}
			if (!ValidateEmail(txtEmail)) { return; }
			if (!Common.Str.IsEmpty(txtUrl.Text)) {
				if (!txtUrl.Text.Trim().ToLower().StartsWith("http")) { // if not blank and doesn't start with "http" then add "http://"
					txtUrl.Text = "http://" + txtUrl.Text.Trim();
				}
				if (!ValidateUrl(txtUrl, null)) { return; }
			}
			Save(_company);
			
			if (DialogResult == DialogResult.OK) {
				_company.Save();
				SavePhotos();
				if (DialogResult == DialogResult.OK) {
					if (_logo != null) { _logo.Save(); }
					// The old weekend days are read before SetSelectedDays overwrites them, so
					// RevertRatesForWeekendChange gets both the old and the new set.
					DaysInWeek lastWeekends = Common.Str.ToEnum<DaysInWeek>(_settings.ByCategoryByName[MetaCategory.PropertySettings]["WeekendDays"].StringValue);
					SetSelectedDays();
					DaysInWeek newWeekends = GetSelectedDays();
					DbHelper.CheckTimezone(Client.Session.State.Token);
					_settings.Save();

					ClientBusinessProcess.RevertRatesForWeekendChange(Client.Session.State.Token, lastWeekends, newWeekends);

					DialogResult = DialogResult.OK;
				}
			}
		}

		private bool ValidateWeekendRates() {
			// Creates the minimum-rate attribute with a default of 10.00 if it is absent, so the
			// read on the next line finds a value.
			MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00M);
			decimal evdaRiaMinimumRoomRate = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate").NumberValue.Value;
			List<RateType> offendingRateTypes = new List<RateType>();
			// If no weekend days are selected, nothing is checked and the method returns true.
			if (GetSelectedDays() != DaysInWeek.None) {
				RateTypeCollection rateTypes = RateTypeCollection.Get(Session.State.Token);
				BaseRateCollection baseRates = BaseRateCollection.Get(Session.State.Token);

				foreach (BaseRate rate in baseRates) {
					// Each net-rate type whose weekend rate is below the minimum is listed once,
					// however many of its base rates fail.
					if (rate.Type.IsAvailableOnNetRate && rate.WeekendRate < evdaRiaMinimumRoomRate && !offendingRateTypes.Contains(rate.Type)) {
						offendingRateTypes.Add(rate.Type);
					}
				}
			}
			if (offendingRateTypes.Count > 0) {
				System.Text.StringBuilder nameSB = new System.Text.StringBuilder();
				foreach (RateType rateType in offendingRateTypes) {
					nameSB.Append(rateType.Name);
					nameSB.Append(",");
				}
				// Drops the trailing comma, so "A,B," becomes "A,B".
				nameSB.Remove(nameSB.Length - 1, 1);

				// The minimum is formatted with "$#0.00", so 10 becomes "$10.00".
				ShowFormValidationError(string.Format(Messages.InvalidRateTypesForSettingWeekendDays,evdaRiaMinimumRoomRate.ToString("$#0.00"),nameSB.ToString()));
				return false;
			} else {
				return true;
			}

		}

		private void btnLogo_Click(object sender,EventArgs e) {
			if (fileImage.ShowDialog(this) == DialogResult.OK) {
				// A new Photo is created only when there is no current logo. Otherwise the
				// existing one is reused and its image replaced.
				if (_logo == null) { // user selected new logo
					_logo = Photo.New(Session.State.Token, Session.State.Company.ID);
				}
				string error;
				_logo.SetImage(fileImage.FileName,PhotoType.PropertyPhoto,out error);
				if (Common.Str.IsEmpty(error)) {
					picLogo.Image = Common.Lib.ConvertToImage(_logo.GetBytes());
				} else {
					// On error the logo object is dropped, including one that existed before, so
					// OK will save no logo.
					_logo = null;
					ShowMessage(error);
				}
			}
		}

		private void ddlCountry_SelectedIndexChanged(object sender,EventArgs e) {
			// Rebuilds the state list for the country now bound on _company, keeping AddressState
			// bound.
			this.ddlState.BindStatesForCountry(_company.AddressCountry, _company, "AddressState");
		}

		private void timeClock_Tick(object sender, EventArgs e) {
			// Runs on every tick of the timer, set in the designer to 1000 ms, so the clock
			// updates about once a second.
			lblClock.Text = DateTime.Now.ToLongTimeString();
		}

		#endregion
	}
}
