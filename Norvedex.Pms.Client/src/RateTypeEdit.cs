/*
 * Edits a single rate type together with the shared distribution settings that apply to all rate
 * types. The static Show methods open an edit on the caller's collection or item, build the form,
 * and disable each channel checkbox that another rate type already holds. They then assign
 * SelectedRateType, whose setter calls AddBindings to bind the controls. The constructor must load
 * _taxPlans and _settings before that assignment, because AddBindings reads both. BtnOkClick
 * checks the reserved name, channel exclusivity and minimum room rates, then saves the rate type
 * and the settings; the cancel paths undo both edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	#region Class RateTypeEdit

	public partial class RateTypeEdit : PmsForm
	{
        #region Methods

	    /// <summary>
	    /// _taxPlans, _settings and _evdariaRate are readonly, so they can only be set here. They
	    /// must be loaded before any caller assigns SelectedRateType.
	    /// </summary>
	    public RateTypeEdit()
        {
            InitializeComponent();
            LoadFormPositions( "RateTypeEditPositions", Session.UserSettings );

            // Returning here leaves the three data fields at their defaults, so the session calls
            // below run only at run time.
            if (IsReallyDesignMode)
            {
                return;
            }

            // Defaults are created before reading, so the minimum rate exists, 10.00 on first use.
            // _evdariaRate falls back to 0 only when no number is stored.
            MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00m);
            // Makes sure a GdsPropertyCode entry exists before _settings is fetched, because
            // CbGdsCheckedChanged and BtnOkClick index into it by name.
            MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "GdsPropertyCode", "");

            var amt = MetaAttribute.Get( Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate" );
            // A stored 12.50 gives 12.50. With 0, ValidBaseRates and ValidAdjustedRecords flag
            // only rates below zero.
            _evdariaRate = (amt != null && amt.NumberValue.HasValue) ? amt.NumberValue.Value : 0;

            _taxPlans = TaxPlanCollection.Get( Session.State.Token );

            // The whole DistributionSettings category lives in this one collection. The username,
            // password, sync direction and GDS code are all edited in it, and they are saved or
            // cancelled together.
            _settings = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, MetaCategory.DistributionSettings ) );

            // Set sizes so that it is resizable up / down but not left / right.
            MinimumSize = new Size( Width, btnOK.Location.Y + btnOK.Height + 35 );          
        }

        /// <summary>
        /// The constructor calls this setter. Sealing it stops a derived class from overriding a
        /// member that runs during construction. Both accessors pass straight through to the base.
        /// </summary>
        public sealed override Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
            set { base.MinimumSize = value; }
        }

        #region Datebinding

        /// <summary>
        /// Runs from the SelectedRateType setter each time a different rate type is assigned. It
        /// dereferences _selRateType, so the value must not be null, and it reads _taxPlans and
        /// _settings.
        /// </summary>
        private void AddBindings()
        {
            // rate type name textbox
            DefaultBind( txtName, _selRateType, "Name");

            // A rack rate keeps its name. BtnOkClick uses this Enabled state to decide whether the
            // reserved-name check applies.
            txtName.Enabled = ! _selRateType.IsRackRate;

            // tax plan combo box
            ddlTaxPlan.DisplayMember = "Name";
            // The display and value members are in place before DataSource is assigned, so the
            // list shows plan names and yields IDs for the TaxPlanId binding.
            ddlTaxPlan.ValueMember = "ID";
            ddlTaxPlan.DataSource = _taxPlans;
            DefaultBind(ddlTaxPlan, _selRateType, "TaxPlanId");

			//Minimun stay settings
     		rbFloating.Tag = MinimumStayType.Floating;
			// The tags pair each radio button with a MinimumStayType value. They are set before
			// grpMinStay is bound to MinimumStay.
			rbArrival.Tag = MinimumStayType.Arrival;
			DefaultBind( grpMinStay, _selRateType, "MinimumStay" );

            // Online reservation radio button group
            DefaultBind( cbNetRate, _selRateType, "IsAvailableOnNetRate" );
            DefaultBind( cbBookingEngine, _selRateType, "IsAvailableOnBookingEngine" );
            DefaultBind( cbWebervations, _selRateType, "IsAvailableOnWebervations" );

            // These bindings make the login table, options table and download checkbox follow
            // cbWebervations.Checked. The clear-queue link is visible only while the options table
            // is enabled.
            tblWebervationsLogin.DataBindings.Add("Enabled", cbWebervations, "Checked");
            tblWebervationsOptions.DataBindings.Add("Enabled", cbWebervations, "Checked");
            cbEnableWebervationsDownloads.DataBindings.Add("Enabled", cbWebervations, "Checked");
            linkClearWebervationsQueue.DataBindings.Add("Visible", tblWebervationsOptions, "Enabled");
            // A stored UploadsOnly leaves the box unticked. Any other value, or a failed read that
            // falls back to Bidirectional, ticks it.
            cbEnableWebervationsDownloads.Checked = GetWebervationsSyncSetting() != WebervationsSyncType.UploadsOnly;

            txtWebUserName.Leave += TxtWebUserNameLeave;
            txtWebUserName.LostFocus += TxtWebUserNameLostFocus;
            txtWebUserName.CausesValidation = true;
            txtWebUserName.Validating += TxtWebUserNameValidating;
            // The username is bound straight to the settings entry. The password is not bound: it
            // is copied in here and written back in BtnOkClick, because it may be stored
            // encrypted.
            DefaultBind(txtWebUserName, _settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsUserName"], "StringValue");
            string passwordValue = _settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsPassword"].StringValue;
            // When the encrypted flag is set, a non-empty stored password is decrypted with the
            // company key. An empty one stays empty, so Decrypt is never called on nothing.
            if (_settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsPasswordEncrypted"].BoolValue)
            {
                passwordValue = String.IsNullOrEmpty(passwordValue) ? "" : Lib.Decrypt(passwordValue, Session.State.Company.EncryptionKey);
            }
            txtWebPassword.Text = passwordValue;
            foreach (Binding binder in txtWebUserName.DataBindings)
            {
                binder.BindingComplete += BBindingComplete;
            }

            // GDS
            DefaultBind( cbGds, _selRateType, "IsAvailableOnGDS" );
        }

        private static void BBindingComplete(object sender, BindingCompleteEventArgs e)
        {
                
        }

        private static void TxtWebUserNameLeave(object sender, EventArgs e)
        {
                     
        }

        private static void TxtWebUserNameLostFocus(object sender, EventArgs e)
        {
             
        }

        private static void TxtWebUserNameValidating(object sender, CancelEventArgs e)
        {
            
        }

        #endregion

        /// <summary>
        /// Parses the stored direction string into the enum. Any exception, such as a missing entry
        /// or an unparsable value, is logged and treated as Bidirectional.
        /// </summary>
        private WebervationsSyncType GetWebervationsSyncSetting()
        {
            try
            {
                return Str.ToEnum<WebervationsSyncType>(_settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsSyncDirection"].StringValue);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("{0} while retrieving value of WebervationsSyncDirection MetaAttribute., \nException:{1}", ex.GetType().Name, ex);
                return WebervationsSyncType.Bidirectional;
            }
        }

        /// <summary>
        /// A ticked box writes Bidirectional and an unticked one writes UploadsOnly. The value goes
        /// only into _settings, which is persisted when BtnOkClick saves after an OK result.
        /// </summary>
        private void SetWebervationsSyncSetting()
        {
            WebervationsSyncType webervationsSyncType = WebervationsSyncType.Bidirectional;
            if (!cbEnableWebervationsDownloads.Checked)
            {
                webervationsSyncType = WebervationsSyncType.UploadsOnly;
            }
            _settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsSyncDirection"].StringValue = webervationsSyncType.ToString();
        }

        /// <summary>
        /// Returns false without any request unless the username, the password and the download URL
        /// template are all non-empty. The template receives the escaped username as {0}, the
        /// escaped password as {1} and "mark" as {2}. Any non-empty response counts as success; its
        /// content is not inspected.
        /// </summary>
        private bool MarkReservationsDownloaded()
        {
            bool typeSuccess = false;
            try
            {
                if (!String.IsNullOrEmpty(txtWebUserName.Text) && !String.IsNullOrEmpty(txtWebPassword.Text) &&
                    !String.IsNullOrEmpty(Session.State.Distribution.WebervationsDownloadUrl))
                {
                    string url = String.Format(Session.State.Distribution.WebervationsDownloadUrl,
                                               Uri.EscapeDataString(txtWebUserName.Text), Uri.EscapeDataString(txtWebPassword.Text), "mark");
                    // The logged URL substitutes asterisks for the password, so the password never
                    // reaches the log.
                    Log.InfoFormat("Calling Webervations mark method via {0}",
                                   String.Format(Session.State.Distribution.WebervationsDownloadUrl, txtWebUserName.Text, "********", "mark"));
                    var response = Lib.GetHttpResponse(url);
                    Log.InfoFormat("Received archive response from Webervations{0}{1}",
                                                        Environment.NewLine, response);
                    typeSuccess = !string.IsNullOrEmpty(response);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("{0} attempting to clear Webervations download queue., \nException:{1}", ex.GetType().Name, ex);
                typeSuccess = false;
            }
            return typeSuccess;
        }

        /// <summary>
        /// Runs the checks in order: sync setting, reserved name, channel exclusivity, then minimum
        /// rates when cbNetRate is ticked. Each failed check returns before Save. btnOK has no
        /// DialogResult of its own, so only what Save leaves in DialogResult decides whether the
        /// settings are stored.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            SetWebervationsSyncSetting();

            // Renaming an editable rate type to "Rack" is rejected. The rack rate itself has
            // txtName disabled, so it passes this check.
            if (txtName.Enabled && this._selRateType.Name == "Rack")
            {
                ShowFormValidationError(string.Format("'{0}' is a reserved name. Please choose a different name.", "Rack"));
                return;
            }

            if (this._selRateType.IsAvailableOnAvailabilityOnline || this._selRateType.IsAvailableOnBookingEngine ||
                this._selRateType.IsAvailableOnNetRate || this._selRateType.IsAvailableOnWebervations || this._selRateType.IsAvailableOnGDS)
            {
                // Rate types are fetched anew through the session token, not taken from the
                // collection handed to the Show methods.
                RateTypeCollection rateTypes = RateTypeCollection.Get( Session.State.Token );

                string ratetype = null;
                string sharedChannel = null;

                foreach(RateType rateType in rateTypes)
                {
                    if( rateType.ID != this._selRateType.ID )
                    {
                        // ratetype holds the name of the type being examined. When the loop
                        // breaks, it names the type that clashes for the message below.
                        ratetype = rateType.Name;

                        if( rateType.IsAvailableOnAvailabilityOnline && _selRateType.IsAvailableOnAvailabilityOnline )
                                sharedChannel = Messages.AvailabilityOnline;
                        
                        if( rateType.IsAvailableOnBookingEngine && _selRateType.IsAvailableOnBookingEngine )
                                sharedChannel = Messages.BookingEngine;
                        
                        if( rateType.IsAvailableOnNetRate && _selRateType.IsAvailableOnNetRate )
                                sharedChannel = Messages.NetRate;

                        if (rateType.IsAvailableOnWebervations && _selRateType.IsAvailableOnWebervations)
                                sharedChannel = Messages.Webervations;

                        if (rateType.IsAvailableOnGDS && _selRateType.IsAvailableOnGDS)
                            sharedChannel = Messages.GDS;

                        // If several channels clash with the same rate type, sharedChannel keeps the
                        // last one tested (GDS over Webervations, and so on).
                        if (!String.IsNullOrEmpty(sharedChannel))
                                break;
                    }
                }

                if (!String.IsNullOrEmpty(sharedChannel))
                {
                    // The message receives the channel label and the other rate type's name, for
                    // example GDS and "Summer".
                    ShowFormValidationError(String.Format(Messages.OnlineRateAlreadyApplied, sharedChannel, ratetype));
                    return;
                }
            }

            // When GDS is off, CbGdsCheckedChanged has already blanked the stored code, so it is
            // only copied while GDS is on.
            if( this._selRateType.IsAvailableOnGDS )
            {
                _settings.ByCategoryByName[MetaCategory.DistributionSettings]["GdsPropertyCode"].StringValue = txtGdsPropertyCode.Text;
            }

            #region bbCommNet didnt have any price.

            if (cbNetRate.Checked)
            {
                // ok the user wants bbcomm on!
                // but we need the property id

                // fetch it

                var mas = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.DistributionSettings));
                // This is a separate fresh fetch of the category, read only for the property ID
                // and not saved.
                var ma = mas.ByCategoryByName[MetaCategory.DistributionSettings]["EvdaRiaPropertyID"];

                int bbcompropid = ma.NumberValueInt;

                if (bbcompropid <= 0)
                {
                    // the id hasnt been setup yet

                    MessageBox.Show(String.Format("Before you can enable BedandBreakfast.com Online Reservations, {0}" +
                                                  "you must first enter your BedandBreakfast.com customer ID under {0}" +
                                                  "Online Reservations > BedandBreakfast.com.", Environment.NewLine),
                        "BedandBreakfast.com customer ID required");

                    // Unticking the box before returning leaves the form open with the channel
                    // off, so the user can save without it.
                    cbNetRate.Checked = false;

                    return;
                }

                // check to see if this rate type has base rates or adjusted rates
                // below the minimum room rate

                string rateError = ValidBaseRates();

                // Adjusted rates are checked only after the base rates pass, so at most one rate
                // message is shown.
                if (String.IsNullOrEmpty(rateError))
                    rateError = ValidAdjustedRecords();
                

                if (!String.IsNullOrEmpty(rateError))
                {
                    ShowFormValidationError(rateError);
                    cbNetRate.Checked = false;
                    return;
                }
            }

            #endregion

            this.Save(_selRateType);

            if( DialogResult == DialogResult.OK )
            {
                // Mirrors the decryption in AddBindings. The password is encrypted only when it is
                // non-empty and the encrypted flag is set; otherwise it is stored as typed.
                _settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsPassword"].StringValue =
                                String.IsNullOrEmpty(txtWebPassword.Text) || !_settings.ByCategoryByName[MetaCategory.DistributionSettings]["WebervationsPasswordEncrypted"].BoolValue
                                    ? txtWebPassword.Text
                                    : Lib.Encrypt(txtWebPassword.Text, Session.State.Company.EncryptionKey);
                this.Save(_settings);
                _settings.Save();
            }
        }

        /// <summary>
        /// Undoes pending changes on both the rate type and the shared settings.
        /// </summary>
        private void BtnCancelClick(object sender, EventArgs e)
        {
            this.Cancel(_selRateType);
            this.Cancel(_settings);
        }

        private void RateTypeEdit_FormClosing( object sender, FormClosingEventArgs e )
        {
            // The designer sets btnCancel.DialogResult to Cancel. Closing the modal form from the
            // title bar also ends with Cancel, so that route undoes the edits as well.
            if(DialogResult == DialogResult.Cancel )
            {
                this.Cancel(_selRateType);
                this.Cancel(_settings);
            }
        }

        /// <summary>
        /// Opens an edit on the whole collection and adds a new item. isAdd selects the add-style
        /// form title.
        /// </summary>
        public static DialogResult ShowRateTypeAdd( RateTypeCollection rateTypes, Control owner )
        {
            rateTypes.BeginEdit();

            RateType newRateType = rateTypes.AddNew( Session.State.Token );

            return ShowRateTypeEditForm( rateTypes, newRateType, true, owner );
        }

        public static DialogResult ShowRateTypeEdit( RateTypeCollection rateTypes, RateType rateType, Control owner )
		{
			// Only an item with a Parent gets BeginEdit. ShowRateTypeEditForm uses the same Parent
			// test to apply or cancel that edit.
			if(rateType.Parent != null )
				rateType.Parent.BeginEdit();

            return ShowRateTypeEditForm( rateTypes, rateType, false, owner );
        }

        public static DialogResult ShowRateTypeCopy( RateTypeCollection rateTypes, RateType oldRateType, out RateType newRateType, Control owner)
        {
            rateTypes.BeginEdit();

            // The out parameter is set before the dialog opens, whatever result the dialog
            // returns.
            newRateType = CopyRateType( rateTypes, oldRateType );

            var res = ShowRateTypeEditForm( rateTypes, newRateType, false, owner );

            return res;
        }

        /// <summary>
        /// Copies the calculation, minimum stay, status and tax plan, and turns "Summer" into "Copy
        /// of Summer". Every channel flag is cleared, because BtnOkClick rejects a channel that two
        /// rate types share.
        /// </summary>
        private static RateType CopyRateType( RateTypeCollection rateTypes, RateType rateType )
        {
            RateType newRateType = rateTypes.AddNew( Session.State.Token );
            newRateType.Calculation = rateType.Calculation;
            newRateType.IsAvailableOnAvailabilityOnline = false;
            newRateType.IsAvailableOnBookingEngine = false;
            newRateType.IsAvailableOnNetRate = false;
            newRateType.IsAvailableOnWebervations = false;
            newRateType.IsAvailableOnGDS = false;
            newRateType.MinimumStay = rateType.MinimumStay;
            newRateType.Name = "Copy of " + rateType.Name;
            newRateType.Status = rateType.Status;
            newRateType.TaxPlan = rateType.TaxPlan;
            newRateType.TaxPlanId = rateType.TaxPlanId;

            return newRateType;
        }
        private static DialogResult ShowRateTypeEditForm( RateTypeCollection rateTypes, RateType rateType, bool isAdd, Control owner )
        {
            DialogResult res;
            // With a Parent, OK applies the parent's edit and any other result cancels it. Without
            // a Parent, the caller handles the collection edit it began.
            var isConcurrent = rateType.Parent != null;

            // The wait cursor covers the form's constructor, which loads the tax plans and
            // distribution settings.
            owner.Cursor = Cursors.WaitCursor;

            using (var frm = new RateTypeEdit())
            {
                // Must run before SelectedRateType is assigned, while the controls are still
                // unbound.
                DisableNetOptionsIfOtherRatetaypeHaveThatOption(rateType, rateTypes, frm);

                frm.SelectedRateType = rateType;
                frm.Text = GenerateFormTitle(isAdd, Messages.RateType, rateType.Name);
                res = frm.ShowDialog(owner);

                if (res == DialogResult.OK && isConcurrent )
                {
                    rateType.Parent.ApplyEdit();
                }
                else if (isConcurrent)
                {
                    rateType.Parent.CancelEdit();
                }
            }


            owner.Cursor = Cursors.Default;

            return res;
        }

        /// <summary>
        /// Walks every other rate type, compared by reference. Any channel held elsewhere has its
        /// checkbox disabled, and GDS also clears and disables the code box. The AvailabilityOnline
        /// flag has no checkbox here and is checked only in BtnOkClick.
        /// </summary>
        private static void DisableNetOptionsIfOtherRatetaypeHaveThatOption(RateType rateType, RateTypeCollection rateTypes, RateTypeEdit edit)
        {
            foreach (RateType oneRateType in rateTypes)
            {
                if (oneRateType != rateType)
                {
                    if (oneRateType.IsAvailableOnBookingEngine)
                    {
                        edit.cbBookingEngine.Enabled = false;
                    }

                    if (oneRateType.IsAvailableOnNetRate)
                    {
                        edit.cbNetRate.Enabled = false;
                    }

                    if (oneRateType.IsAvailableOnGDS)
                    {
                        edit.cbGds.Enabled = false;
                        edit.txtGdsPropertyCode.Text = "";
                        edit.txtGdsPropertyCode.Enabled = false;
                    }

                    if (oneRateType.IsAvailableOnWebervations)
                    {
                        edit.cbWebervations.Enabled = false;
                        edit.tblWebervationsLogin.Enabled = false;
                        edit.tblWebervationsOptions.Enabled = false;
                        edit.cbEnableWebervationsDownloads.Enabled = false;
                        edit.linkClearWebervationsQueue.Enabled = false;
                    }
                }
            }
        }

        private void LinkClearWebervationsQueue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Nothing is sent unless the user confirms with OK. The message then reports the
            // result of MarkReservationsDownloaded.
            if (ShowDefaultOKCancelWarning(Messages.WarningClearWebervationsQueueTitle, Messages.WarningClearWebervationQueueMessage) == DialogResult.OK)
            {
                ShowMessage(MarkReservationsDownloaded()
                                ? Messages.WebervationsQueueClearedMessage
                                : Messages.WebervationsQueueNotClearedMessage);
            }
        }

        private string ValidAdjustedRecords()
        {
            var s = String.Empty;

            var am = new AvailabilityMatrix();

            var end = Session.State.Server.MaxDateInMatrixes;
            // If the server's max date is 30 days after today, matrixSize is 30 and endx is beg
            // plus 29 days.
            var matrixSize = end.Subtract(DateTime.Now.Date).Days;
            var beg = Lib.RoundDateTime(DateTime.Now, Lib.DateInterval.Day);
            var endx = beg.AddDays(matrixSize - 1);
            am.PopulateProductTypesAndMaxAvailability(Session.State.Token, Session.State.Property.WeekendDays, beg, endx);
            am.FetchSingleRateType(_selRateType.ID);

            var adjDates = new List<DateTime>();

            foreach(AvailabilityInfo i in am.FlatInfo )
            {
                // Collects each distinct date on which any adjusted rate falls below _evdariaRate.
                if(i.AdjustedRate < _evdariaRate && !adjDates.Contains(i.Date) )
                    adjDates.Add(i.Date);
            }

            if( adjDates.Count > 0 )
            {
                var sb = new StringBuilder();

                // With 19 dates, every date is listed; with 20 or more, only the count is
                // reported.
                if( adjDates.Count < MaxDatesDisplay )
                {
                    foreach( DateTime dt in adjDates )
                    {
                        sb.Append( dt.ToShortDateString() );
                        sb.Append( "," );
                    }

                    // Drops the trailing comma. The list is non-empty here, so the builder holds
                    // at least one character.
                    sb.Remove( sb.Length - 1, 1 );

                    s = String.Format( Messages.RateTypeEditInvalidEvdaRiaAdjRateShort, _evdariaRate.ToString( "$#0.00" ), sb );
                }
                else
                {
                    s = String.Format(Messages.RateTypeEditInvalidEvdaRiaAdjRateLong, _evdariaRate.ToString("$#0.00"), adjDates.Count );
                }
            } 

            return s;
        }

        /// <summary>
        /// Fails as soon as one base rate is too low. With a 10.00 minimum and a weekday rate of 12
        /// but a weekend rate of 8, it passes only when the property has no weekend days.
        /// </summary>
        private string ValidBaseRates()
        {
            var s = String.Empty;

            var brs = BaseRateCollection.GetRateType( _selRateType.ID );

            var bad = false;
            foreach( BaseRate br in brs )
            {
                // weekday rate needs to be > 
                // weekend rate also does if weekends matter

                if( br.WeekdayRate < _evdariaRate ||
                    ( br.WeekendRate < _evdariaRate && Session.State.Property.WeekendDays != DaysInWeek.None ) )
                {
                    bad = true;
                    break;

                }
            }

            if( bad )
            {
                s = String.Format( Messages.RateTypeEditIvalidEvdaRiaBaseRate, _evdariaRate.ToString( "$#0.00" ));
            }
            return s;
        }

        /// <summary>
        /// Ticking shows the stored code. Unticking blanks both the box and the stored code in
        /// _settings; that change is persisted only when OK saves the settings and undone on
        /// cancel.
        /// </summary>
        private void CbGdsCheckedChanged(object sender, EventArgs e)
        {
            if (cbGds.Checked)
            {
                txtGdsPropertyCode.Enabled = true;
                txtGdsPropertyCode.Text = _settings.ByCategoryByName[MetaCategory.DistributionSettings]["GdsPropertyCode"].StringValue;
            }
            else
            {
                txtGdsPropertyCode.Enabled = false;
                txtGdsPropertyCode.Text = "";
                _settings.ByCategoryByName[MetaCategory.DistributionSettings]["GdsPropertyCode"].StringValue = "";
            }
        }
		#endregion Methods
	}

	#endregion Class RateTypeEdit
}
