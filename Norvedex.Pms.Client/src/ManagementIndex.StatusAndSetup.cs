/*
 * Drives the setup and status area of the management screen: it shows or hides links based on
 * enabled features and management types, then works out status lines for PMS configuration,
 * synchronization, the booking engine, EvdaRia and automatic updates. RefreshCurrentStatus starts
 * RefreshAllStatuses on a BackgroundWorker, so the settings and collection lookups run off the UI
 * thread while every control change is pushed back through Control.Invoke. Apart from the PMS
 * configuration line, which skips the second check, each status line uses the same precedence: a
 * server without PaidEnabled shows "deactivated", a Working desktop status shows "testing if
 * enabled", and only then are missing setup items or stored on/off settings consulted. Most link
 * handlers open an editor and then call RefreshCurrentStatus so the labels reflect what was just
 * changed. ChangeReplication toggles or forces the stored replication mode, restarts server jobs
 * and tells the user what changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.Properties;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class ManagementIndex : PmsUserControl, IDesktopScreen
    {
        /// <summary>
        /// Returns ClientFormLock.ReservationsFutureShow every time; nothing in this screen's state
        /// changes it.
        /// </summary>
        public ClientFormLock? LockType { get { return ClientFormLock.ReservationsFutureShow; } }
        
        public ManagementIndex()
        {
            // Designer setup must run first, because the next lines reach into controls that it
            // creates.
            InitializeComponent();
            panQuickbooksSynch.Visible = false; // hide panel until new quickbooks synch functionality is available
            ((TableLayoutPanel)tblPaymentAndAccouting).RowStyles.RemoveAt(1);
        }

        /// <summary>
        /// Returns at once, because the refresh runs on a BackgroundWorker thread, so callers such
        /// as the link handlers have no guarantee that the labels are updated when this returns.
        /// </summary>
        public void RefreshCurrentStatus()
        {
            var workerStatus = new BackgroundWorker();
            workerStatus.DoWork += new DoWorkEventHandler(DoRefreshCurrentStatus);
            // RunWorkerAsync runs DoRefreshCurrentStatus on a thread-pool thread, and each control
            // update inside it is marshalled back with Invoke.
            workerStatus.RunWorkerAsync();
        }

        /// <summary>
        /// Adapter from the DoWork signature; sender and arguments are ignored and no result is
        /// set.
        /// </summary>
        private void DoRefreshCurrentStatus(object sender, DoWorkEventArgs e)
        {
            RefreshAllStatuses();
        }

        /// <summary>
        /// Can be called from the UI thread, as the sync link handler does, or from the worker.
        /// Control.Invoke runs the delegate directly on the UI thread and otherwise blocks until
        /// the UI thread has run it, so each step finishes before the next starts.
        /// </summary>
        public void RefreshAllStatuses()
        {
            // Settings are reloaded first so that the feature flags and Session.State.Server
            // values read below reflect the latest stored state.
            Session.State.RefreshSettings();

            //management
            (linkStartupOptions).Invoke(new MethodInvoker(() => { 
                (linkStartupOptions).Enabled = Norvedex.Pms.Business.PmsFeature.IsEnabled(PmsFeatureSet.LoginOptions);
                // Visibility follows Enabled, so a feature that is off is hidden rather than shown
                // greyed out.
                linkStartupOptions.Visible = linkStartupOptions.Enabled;
            }));
            (linkUsers).Invoke(new MethodInvoker(() => {
                linkUsers.Enabled = Norvedex.Pms.Business.PmsFeature.IsEnabled(PmsFeatureSet.UserEdit);
                linkUsers.Visible = linkUsers.Enabled;
            }));
            // The room-types panel and link are shown when either rooms or rates are managed by
            // room type. This has to happen before RefreshPmsConfigurationStatus, which checks for
            // missing room types only when linkRoomTypes is visible.
            if (Session.State != null)
            {
                (panRoomTypes).Invoke(new MethodInvoker(() => {
                    (panRoomTypes).Visible = (linkRoomTypes).Visible = 
                        (Session.State.Server.RoomManagementType == ManagementType.ByRoomType)
                        || (Session.State.Server.RateManagementType == ManagementType.ByRoomType);
                }));
            }
            
            // Each refresh below does its data lookups on the calling thread and marshals only its
            // label changes.
            RefreshPmsConfigurationStatus();
            RefreshReplicationStatus();
            RefreshBookingEngineStatus();
            RefreshEvdaRiaStatus();
            RefreshAutoUpdateStatus();
        }

        /// <summary>
        /// Builds the list of setup areas that are still missing and hands it to
        /// ConfigureStatusLabel, where an empty list yields "OK". Example: a property with taxes
        /// but no tax plans and with no rooms yields ["Taxes", "Rooms"].
        /// </summary>
        private void RefreshPmsConfigurationStatus()
        {
            List<string> incomplete = new List<string>();

            // Property information counts as missing when the innkeeper names are blank or the
            // company's contact details are not complete.
            if (Str.IsEmpty(Session.State.Property.InnkeeperNames) || !Session.State.Company.IsContactInformationComplete)
            {
                incomplete.Add("Property Information");
            }
            // Revenue accounts are looked up by portal account rather than by session token.
            if (CollectionHelper.IsEmpty(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId)))
            {
                incomplete.Add("Revenue Accounts");
            }
            // Taxes need both at least one tax and at least one tax plan; if either collection is
            // empty, the whole section is flagged.
            if (CollectionHelper.IsEmpty(TaxCollection.Get(Session.State.Token)) ||
                CollectionHelper.IsEmpty(TaxPlanCollection.Get(Session.State.Token)))
            {
                incomplete.Add("Taxes");
            }
            // Room types are required only when the room-types link is shown, that is, when rooms
            // or rates are managed by room type.
            if ((linkRoomTypes).Visible && CollectionHelper.IsEmpty(ProductTypeCollection.Get(Session.State.Token)))
            {
                incomplete.Add("Room Types");
            }
            if (CollectionHelper.IsEmpty(RoomCollection.Get(Session.State.Token)))
            {
                incomplete.Add("Rooms");
            }

            // The PMS label is passed as statusControl, which makes ConfigureStatusLabel skip its
            // "testing if enabled" branch for this line.
            ConfigureStatusLabel(lblPmsStatusCurrent, lblPmsStatusComment, incomplete);
        }

        /// <summary>
        /// Shared by the PMS configuration, booking engine and EvdaRia lines. Precedence: a server
        /// without PaidEnabled comes first, then a Working desktop status (except for the PMS
        /// label, recognised by reference comparison), then any incomplete items, and otherwise OK.
        /// commentControl can be a LinkLabel, as the booking engine line passes its switch link.
        /// </summary>
        private void ConfigureStatusLabel(Label statusControl, Label commentControl, List<string> incomplete)
        {
            // commentControl is updated inside the same delegate as statusControl, since both
            // belong to this screen and share its UI thread.
            statusControl.Invoke(new MethodInvoker(() => {
                if (!Session.State.Server.PaidEnabled)
                {
                    statusControl.ForeColor = Color.Red;
                    statusControl.Text = "deactivated";
                    commentControl.Text = contactAlririx;
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Working && statusControl != lblPmsStatusCurrent)
                {
                    statusControl.ForeColor = Color.Red;
                    statusControl.Text = "testing if enabled";
                    commentControl.Text = " ";
                }
                else if (incomplete.Count > 0)
                {
                    statusControl.ForeColor = Color.Red;
                    statusControl.Text = "incomplete";
                    // Example: if the joined list comes out as "Taxes,Rooms", Replace adds a space
                    // after every comma and the comment reads "(check Taxes, Rooms)". A comma
                    // inside an item's own text would also gain a space.
                    commentControl.Text = String.Format("(check {0})", Str.CommaSeparatedList(incomplete).Replace(",", ", "));
                }
                else
                {
                    // Only this branch sets green; the three earlier branches set red.
                    statusControl.Text = "OK";
                    statusControl.ForeColor = Color.Green;
                    commentControl.Text = "";
                }
            }));
        }

        /// <summary>
        /// Unlike the auto-update line, replication checks the stored mode before the Error status,
        /// so a Disabled mode shows the start-synchronization link even while the desktop reports
        /// an error.
        /// </summary>
        public void RefreshReplicationStatus()
        {
            (lblSyncStatusCurrent).Invoke(new MethodInvoker(() =>
            {
                if (!Session.State.Server.PaidEnabled)
                {
                    (lblSyncStatusCurrent).Text = "deactivated";
                    (lblSyncStatusCurrent).ForeColor = Color.Red;
                    (linkSyncStatusSwitch).Text = "(contact MelleRix support then click here to reenable)";
                    // The whole message is made clickable from index 0, so a click anywhere on it
                    // runs linkSyncStatusSwitch_LinkClicked.
                    linkSyncStatusSwitch.LinkArea = new LinkArea(0, (linkSyncStatusSwitch).Text.Length);
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Working)
                {
                    (lblSyncStatusCurrent).Text = "testing if enabled";
                    (lblSyncStatusCurrent).ForeColor = Color.Red;
                    (linkSyncStatusSwitch).Text = " ";
                    // A zero-length LinkArea leaves the text as plain, unclickable wording.
                    linkSyncStatusSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (Session.State.Jobs.ReplicationMode == ReplicationMode.Disabled)
                {
                    (lblSyncStatusCurrent).Text = "disabled";
                    (lblSyncStatusCurrent).ForeColor = Color.Red;
                    (linkSyncStatusSwitch).Text = "(click here to start synchronization)";
                    // Start index 1 skips the opening parenthesis, so the link begins at "click".
                    linkSyncStatusSwitch.LinkArea = new LinkArea(1, (linkSyncStatusSwitch).Text.Length);
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Error)
                {
                    (lblSyncStatusCurrent).Text = "disabled";
                    (lblSyncStatusCurrent).ForeColor = Color.Red;
                    (linkSyncStatusSwitch).Text = "(fix communication issue)";
                    linkSyncStatusSwitch.LinkArea = new LinkArea(0, 0);
                }
                else
                {
                    (lblSyncStatusCurrent).Text = "enabled";
                    (lblSyncStatusCurrent).ForeColor = Color.Green;
                    (linkSyncStatusSwitch).Text = "(if you want to suspend synchronization, click here)";
                    // Index 41 is the 'c' of "click here": in "(if you want to suspend
                    // synchronization, click here)", "(" is at 0, "synchronization" spans 24–38,
                    // and the comma and space are at 39 and 40.
                    linkSyncStatusSwitch.LinkArea = new LinkArea(41, (linkSyncStatusSwitch).Text.Length);
                }
            }));
        }

        /// <summary>
        /// Checks are made in order: paid state, then Working, then Error, and only then the stored
        /// AutoCheckForUpdates flag, which picks enabled or disabled along with a matching switch
        /// link.
        /// </summary>
        public void RefreshAutoUpdateStatus()
        {
            (lblUpdatesStatusCurrent).Invoke(new MethodInvoker(() =>
            {
                if (!Session.State.Server.PaidEnabled)
                {
                    (lblUpdatesStatusCurrent).Text = "deactivated";
                    (lblUpdatesStatusCurrent).ForeColor = Color.Red;
                    (linkAutoUpdatesSwitch).Text = contactAlririx;
                    // No link area is set here, whereas the replication line makes its deactivated
                    // text clickable.
                    linkAutoUpdatesSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Working)
                {
                    (lblUpdatesStatusCurrent).Text = "testing if enabled";
                    (lblUpdatesStatusCurrent).ForeColor = Color.Red;
                    (linkAutoUpdatesSwitch).Text = " ";
                    linkAutoUpdatesSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Error)
                {
                    (lblUpdatesStatusCurrent).Text = "disabled";
                    (lblUpdatesStatusCurrent).ForeColor = Color.Red;
                    (linkAutoUpdatesSwitch).Text = "(fix communication issue)";
                    linkAutoUpdatesSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (Session.State.Server.AutoCheckForUpdates)
                {
                    (linkAutoUpdatesSwitch).Text = "(if you want to disable updates, click here)";
                    // Index 33 is the 'c' of "click here" in "(if you want to disable updates,
                    // click here)": "updates" ends at 30, followed by the comma at 31 and a space
                    // at 32.
                    linkAutoUpdatesSwitch.LinkArea = new LinkArea(33, (linkAutoUpdatesSwitch).Text.Length);
                    (lblUpdatesStatusCurrent).Text = "enabled";
                    (lblUpdatesStatusCurrent).ForeColor = Color.Green;
                }
                else
                {
                    (linkAutoUpdatesSwitch).Text = "(click here to enable updates)";
                    // Start 1 skips the "(" so that the link starts at "click".
                    linkAutoUpdatesSwitch.LinkArea = new LinkArea(1, (linkAutoUpdatesSwitch).Text.Length);
                    (lblUpdatesStatusCurrent).Text = "disabled";
                    (lblUpdatesStatusCurrent).ForeColor = Color.Red;
                }
            }));
        }

        /// <summary>
        /// The booking engine label is first set through ConfigureStatusLabel, with the switch
        /// LinkLabel acting as its comment. When nothing is missing, SetBookingEngineStatusLabels
        /// then overwrites both with the enabled or disabled state read from the BeStatus
        /// attribute.
        /// </summary>
        private void RefreshBookingEngineStatus()
        {
            List<string> incompleteBe = IsBookingEngineComplete();
            ConfigureStatusLabel(lblBEStatusCurrent, linkBEStatusSwitch, incompleteBe);

            // The stored BeStatus is read from the DistributionSettings meta category and parsed
            // into BookingEngineStatus with ToEnum.
            MetaAttribute meta = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "BeStatus");
            BookingEngineStatus status = meta.StringValue.ToEnum<BookingEngineStatus>();
            if (incompleteBe.Count > 0)
            {
                // When the engine is stored as enabled but setup is incomplete,
                // ChangedAndRestartEvdaRiaStatus is called with null for its first two arguments
                // and the BeDisabledIncomplete message. The labels keep the "incomplete" text set
                // above.
                if (status == BookingEngineStatus.Enabled)
                {
                    ChangedAndRestartEvdaRiaStatus(null, null, Messages.BeDisabledIncomplete);
                }
                (linkBEStatusSwitch).Invoke(new MethodInvoker(() =>
                {
                    // The "(check ...)" text only lists what is missing, so its link area is
                    // cleared to make it unclickable.
                    linkBEStatusSwitch.LinkArea = new LinkArea(0, 0);
                }));
            }
            else
            {
                SetBookingEngineStatusLabels(status);
            }
        }

        /// <summary>
        /// Despite its name, this returns the list of booking-engine setup areas that are still
        /// missing, and an empty list means the engine can be enabled. It is static and reads only
        /// Session.State and stored collections, so it needs no screen instance.
        /// </summary>
        public static List<string> IsBookingEngineComplete() 
        {
            List<string> result = new List<string>();

            // At least one of the four card types must be accepted.
            if (!Session.State.Property.AcceptAmEx
                    && !Session.State.Property.AcceptDiscover
                    && !Session.State.Property.AcceptMasterCard
                    && !Session.State.Property.AcceptVisa
                )
            {
                result.Add("Payments and Cancellation Fees");
            }
            if (Str.IsEmpty(Session.State.Company.Url))
            {
                result.Add("Property information");
            }
            // All three booking engine texts must be non-blank; a single blank one is enough to
            // flag the section.
            if (Str.IsEmpty(Session.State.Distribution.BeNoAvailabilityMessage) ||
                Str.IsEmpty(Session.State.Distribution.BeCancellationPolicy) ||
                Str.IsEmpty(Session.State.Distribution.BeTermsAndConditions))
            {
                result.Add("Booking Engine settings");
            }
            RateTypeCollection rates = RateTypeCollection.Get(Session.State.Token);
            RateType rateType = null;
            // Only the first rate type offered on the booking engine is examined; later ones are
            // not checked for tax plans.
            foreach (RateType rate in rates)
            {
                if (rate.IsAvailableOnBookingEngine)
                {
                    rateType = rate;
                    break;
                }
            }
            if (rateType == null)
            {
                result.Add("Rate Types");
            }
            else
            {
                // A chosen rate type without a tax plan is reported by its own name, and a tax
                // plan with no taxes is reported by the plan's name. Example: rate 'Standard'
                // whose plan 'Lodging' holds zero tax IDs adds "Tax Plan 'Lodging'".
                TaxPlan tp = rateType.TaxPlan;
                if (tp == null)
                {
                    result.Add(String.Format("Rate Type '{0}'", rateType.Name));
                }
                else if (tp.TaxIds.Count < 1)
                {
                    result.Add(String.Format("Tax Plan '{0}'", tp.Name));
                }
            }
            // The referral and reason checks each query stored enumerators. With two or more items
            // already listed they are not run, and their problems only show once the others are
            // fixed.
            if (result.Count < 2) // if there is more than one already then skip the rest to speed things up
            {
                if (Session.State.Distribution.BeSourceOnReceipt)
                {
                    // Referral sources are required only when the engine asks for a source on the
                    // receipt. Fewer than two stored SourceType entries count as missing, so a
                    // single entry is not enough.
                    MetaAttributeCollection attrs = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.SourceType.ToString()));
                    if (CollectionHelper.IsEmpty(attrs) || attrs.Count < 2)
                    {
                        result.Add("Referral Sources");
                    }
                }
                if (Session.State.Distribution.BeReasonOnReceipt)
                {
                    // The same rule applies to reasons for stay: at least two stored ReasonType
                    // entries are needed when BeReasonOnReceipt is on.
                    MetaAttributeCollection attrs = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.ReasonType.ToString()));
                    if (CollectionHelper.IsEmpty(attrs) || attrs.Count < 2)
                    {
                        result.Add("Reasons for Stay");
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Called only when setup is complete. The paid and Working checks are repeated here
        /// because this overwrites what ConfigureStatusLabel wrote.
        /// </summary>
        private void SetBookingEngineStatusLabels(BookingEngineStatus currentStatus)
        {
            (lblBEStatusCurrent).Invoke(new MethodInvoker(() =>
            {
                if (!Session.State.Server.PaidEnabled)
                {
                    (lblBEStatusCurrent).Text = "deactivated";
                    (lblBEStatusCurrent).ForeColor = Color.Red;
                    (linkBEStatusSwitch).Text = contactAlririx;
                    linkBEStatusSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (Desktop.Instance.DisplayedStatus == JobStatusClass.Working)
                {
                    (lblBEStatusCurrent).Text = "testing if enabled";
                    (lblBEStatusCurrent).ForeColor = Color.Red;
                    (linkBEStatusSwitch).Text = " ";
                    linkBEStatusSwitch.LinkArea = new LinkArea(0, 0);
                }
                else if (currentStatus == BookingEngineStatus.Enabled)
                {
                    (lblBEStatusCurrent).Text = "enabled";
                    (lblBEStatusCurrent).ForeColor = Color.Green;
                    (linkBEStatusSwitch).Text = "(if you want to disable the Booking Engine, click here)";
                    // Index 44 is the 'c' of "click here" in "(if you want to disable the Booking
                    // Engine, click here)": "Engine" spans 36–41, followed by the comma at 42 and
                    // a space at 43.
                    linkBEStatusSwitch.LinkArea = new LinkArea(44, (linkBEStatusSwitch).Text.Length);
                }
                else
                {
                    (lblBEStatusCurrent).Text = "disabled";
                    (lblBEStatusCurrent).ForeColor = Color.Red;
                    (linkBEStatusSwitch).Text = "(click here to enable the Booking Engine)";
                    linkBEStatusSwitch.LinkArea = new LinkArea(1, (linkBEStatusSwitch).Text.Length);
                }
            }));
        }

        /// <summary>
        /// Needs a property ID above zero, a direct deposit account with both account and routing
        /// numbers, and a net-rate rate type with a usable tax plan. The resulting list goes
        /// through ConfigureStatusLabel.
        /// </summary>
        private void RefreshEvdaRiaStatus()
        {
            List<string> incomplete = new List<string>();

            // The deposit account is the one in the BePropertyPayments role attached to this
            // company's ID in the Companies reference table.
            DirectDepositAccount dda = DirectDepositAccount.Get(PaymentAccountBase.AccountRole.BePropertyPayments, PaymentAccountBase.AccountReferenceTable.Companies, Session.State.Company.ID);
            if (dda != null)
            {
                // The company's credit card encryption key is assigned to the loaded account
                // before its account and routing numbers are checked below.
                dda.EncryptionKey = Session.State.Company.CreditCardEncryptionKey;
            }
            // A zero or negative property ID counts as not configured, and so does a missing
            // account.
            if (Session.State.Distribution.EvdaRiaPropertyID <= 0 ||
                dda == null ||
                Str.IsEmpty(dda.AccountNumber) ||
                Str.IsEmpty(dda.RoutingNumber))
            {
                incomplete.Add("BedandBreakfast.com Settings");
            }

            RateTypeCollection rates = RateTypeCollection.Get(Session.State.Token);
            RateType rateType = null;
            // Mirrors the booking engine rule, but picks the first rate type available on net
            // rate.
            foreach (RateType rate in rates)
            {
                if (rate.IsAvailableOnNetRate)
                {
                    rateType = rate;
                    break;
                }
            }
            if (rateType == null)
            {
                incomplete.Add("Rate Types");
            }
            else
            {
                TaxPlan tp = rateType.TaxPlan;
                if (tp == null)
                {
                    // Produces the same messages as the booking engine check, built with
                    // concatenation instead of String.Format.
                    incomplete.Add("Rate Type '" + rateType.Name + "'");
                }
                else if (tp.TaxIds.Count < 1)
                {
                    incomplete.Add("Tax Plan '" + tp.Name + "'");
                }
            }

            ConfigureStatusLabel(lblEvdaRiaStatusCurrent, lblEvdaRiaStatusComment, incomplete);
        }

        public void FocusDefaultControl()
        {
            (linkPropertyInformation).Focus();
        }

        /// <summary>
        /// Revenue accounts are loaded by portal account, matching the status check. The refresh
        /// after the editor call lets a newly added account clear "Revenue Accounts".
        /// </summary>
        private void linkRevenueAccounts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RevenueAccountList.ShowRevenueAccountsList(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId), this);
            RefreshCurrentStatus();
        }

        private void linkRoomTypes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The refresh afterwards re-runs the Room Types check.
            RoomTypeList.ShowRoomTypesList(ProductTypeCollection.Get(Session.State.Token), this);
            RefreshCurrentStatus();
        }

        private void linkRateMatrix_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EditRates.ShowEditRates(this);
            RefreshCurrentStatus();
        }

        private void linkRateTypes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RateTypeList.ShowRateTypesList(RateTypeCollection.Get(Session.State.Token), this);
            RefreshCurrentStatus();
        }

        /// <summary>
        /// No refresh follows, since packages feed no status check on this screen.
        /// </summary>
        private void linkPackages_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PackageList.ShowPackagesList(PackageCollection.Get(Session.State.Token), this);
        }

        private void linkBaseRates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Base rates are edited against the current room types, so both collections are loaded
            // fresh.
            BaseRateList.ShowBaseRatesEdit(BaseRateCollection.Get(Session.State.Token), ProductTypeCollection.Get(Session.State.Token), this);
            RefreshCurrentStatus();
        }

        private void linkExtras_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Extras feed no status check here, so no refresh follows.
            ExtraList.ShowExtrasList(ExtraCollection.Get(Session.State.Token), this);
        }

        private void linkRooms_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The editor gets RoomCollection.GetEvenDisabled, while the Rooms status check uses
            // RoomCollection.Get.
            RoomList.ShowRoomsList(RoomCollection.GetEvenDisabled(Session.State.Token), this);
            RefreshCurrentStatus();
        }

        private void linkDistributionGlobal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Distribution settings affect the booking engine and EvdaRia lines, so the status is
            // recomputed afterwards.
            SettingsDistributionGlobal.ShowPopup(this);
            RefreshCurrentStatus();
        }

        private void linkBESettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Booking engine texts and the receipt source or reason flags read by
            // IsBookingEngineComplete are edited here, so the status is recomputed afterwards.
            SettingsDistributionBE.ShowPopup(this);
            RefreshCurrentStatus();
        }

        private void linkEvdaRiaSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The EvdaRia property ID checked by RefreshEvdaRiaStatus is edited here, so the
            // status is recomputed afterwards.
            SettingsDistributionEvdaRia.ShowPopup(this);
            RefreshCurrentStatus();
        }

        private void linkOccasions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Occasion types are loaded as raw enumerator attributes and passed by ref to
            // MetaEnumEdit; nothing on this screen reads them afterwards, so no refresh follows.
            MetaAttributeCollection collRawEnums = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.OccasionType.ToString()));
            MetaEnumEdit.ShowMetaEnumEdit(ref collRawEnums, this, EnumeratorType.OccasionType);
        }

        private void linkInterests_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MetaAttributeCollection collRawEnums = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.InterestType.ToString()));
            MetaEnumEdit.ShowMetaEnumEdit(ref collRawEnums, this, EnumeratorType.InterestType);
        }

        private void linkCustomerFields_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CustomerFields.ShowPopup(this);
        }

        private void linkSources_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Referral sources feed the booking engine check, so the status is refreshed after
            // editing.
            MetaAttributeCollection collRawEnums = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.SourceType.ToString()));
            MetaEnumEdit.ShowMetaEnumEdit(ref collRawEnums, this, EnumeratorType.SourceType);
            RefreshCurrentStatus();
        }

        private void linkReasons_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reasons for stay feed the booking engine check in the same way as sources.
            MetaAttributeCollection collRawEnums = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.ReasonType.ToString()));
            MetaEnumEdit.ShowMetaEnumEdit(ref collRawEnums, this, EnumeratorType.ReasonType);
            RefreshCurrentStatus();
        }

        private void linkReservationFields_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            InvoiceFields.ShowPopup(this);
        }

        private void linkPropertyInformation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PropertyInfo.ShowPopup(this);
            RefreshCurrentStatus();
        }

        private void linkRoomAmenities_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MetaAttributeCollection collRawEnums = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.AmenityType.ToString()));
            MetaEnumEdit.ShowMetaEnumEdit(ref collRawEnums, this, EnumeratorType.AmenityType);
        }

        private void linkTaxPlans_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Taxes and tax plans are edited together because the Taxes check needs both.
            TaxList.ShowTaxList(TaxCollection.Get(Session.State.Token), TaxPlanCollection.Get(Session.State.Token), this);
            RefreshCurrentStatus();
        }

        private void linkPaymentsDeposits_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SettingsPayment.ShowPopup(this);
            RefreshCurrentStatus();
        }


        private void linkSecurity_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SettingsSecurity.ShowPopup(this);
        }

        private void linkSyncStatusSwitch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Demo databases are refused. A company flagged IsFirstUppercase is also refused when
            // the server's GetStats for its partial key and last imported record timestamp returns
            // more than zero; because of &&, the server call is made only for flagged companies.
            if (DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey) || 
                (Session.State.Company.IsFirstUppercase && ClientBusinessProcess.Server.GetStats(Session.State.Company.PartialKey, DbHelper.GetLastImportedRecordTimestamp(Session.State.Token)) > 0))
            {
                PmsForm.ShowMessage(base.ParentForm, Messages.ReplicationNotAllowedForDemos);
            }
            else
            {
                // Null asks ChangeReplication to toggle the current mode. The refresh then runs
                // synchronously on the UI thread, so the labels are current when the handler
                // returns.
                ChangeReplication(base.ParentForm, null);
                RefreshAllStatuses();
            }
        }

        /// <summary>
        /// disable: null toggles the stored mode (Disabled becomes TwoWay, anything else becomes
        /// Disabled), false forces TwoWay and true forces Disabled. Example: mode Disabled with
        /// null enables replication, and mode TwoWay with null disables it.
        /// </summary>
        public static void ChangeReplication(Form ParentForm, Boolean? disable)
        {
            MetaAttribute attrReplicationMode = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, "ReplicationMode");
            // mode keeps the value from before the change, and the messages at the end are chosen
            // from it, not from the new value.
            ReplicationMode mode = attrReplicationMode.StringValue.ToEnum<ReplicationMode>();
            // Captured before RefreshSettings, so the server's earlier paid state decides which
            // message is shown.
            Boolean OriginallyEnabled = Session.State.Server.PaidEnabled;
            if ((!disable.HasValue && mode == ReplicationMode.Disabled) || (disable.HasValue && !disable.Value))
            {
                attrReplicationMode.StringValue = ReplicationMode.TwoWay.ToString();
                attrReplicationMode.Save();
                // Enabling also sets the server's PaidEnabled attribute to true. The variable is
                // reused, so the Save below stores this attribute, while the mode was already
                // saved just above.
                attrReplicationMode = MetaAttribute.Ensure(Session.State.Token, MetaCategory.ServerSettings, "PaidEnabled", true);
                attrReplicationMode.BoolValue = true;
            }
            else
            {
                // Disabling changes only the mode and leaves PaidEnabled as it was; the Save below
                // stores the mode.
                attrReplicationMode.StringValue = ReplicationMode.Disabled.ToString();
            }
            attrReplicationMode.Save();
            // Settings are reloaded before the jobs restart, so later status reads see the new
            // mode.
            Session.State.RefreshSettings();            
            ClientBusinessProcess.Server.RestartJobs(Session.State.Token);
            // A server that was not paid-enabled and came from Disabled gets the
            // online-from-disabled message, and the desktop's LastStatus is set to Working. A paid
            // server coming from Disabled gets a link message, and one coming from TwoWay gets the
            // offline message. Other combinations show nothing.
            if (!OriginallyEnabled)
            {
                if (mode == ReplicationMode.Disabled)
                {
                    PmsForm.ShowMessage(ParentForm, Messages.StatusChangingToOnlineFromDisabled);
                    Desktop.Instance.LastStatus = JobStatusClass.Working;
                }
            }
            else if (mode == ReplicationMode.Disabled)
            {
                LinkMessage.ShowLinkMessage(ParentForm, "Synchronization Enabled", Messages.StatusChangingToOnline, Messages.PricingLink);
            }
            else if (mode == ReplicationMode.TwoWay)
            {
                PmsForm.ShowMessage(ParentForm, Messages.StatusChangingToOffline);
            }
        }
    }
}
