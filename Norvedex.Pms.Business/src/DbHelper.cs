/*
 * Creates, configures, backs up, restores and maintains the application's SQL Server Express
 * database. The settings methods load a MetaAttributeCollection for a set of categories, find or
 * add each row through GetSetting or Set, and write everything with a single Save. The restore and
 * drop paths point the shared Db.Instance at master and afterwards point it back at the saved
 * connection string; InitializeSettings and the _initialized flag decide when the settings
 * providers are registered again. The table rebuild methods move rows out to XML files in batches
 * and read them back in. RunMaintenanceJob carries out a command stored in a MetaAttribute and may
 * queue follow-up portal jobs, which carry their arguments in a new MetaAttribute linked to a new
 * Job.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Threading;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Static entry point for setting up and maintaining the MelleRix database. Several methods
    /// swap the global Db.Instance to the master database and back. Calls should not overlap,
    /// because the connection target is shared process-wide.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Holds the simple name of the declaring class, found once by reflection when the type is
        /// initialized.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Becomes true once InitializeSettings has registered the DbSettings and CommonSettings
        /// providers. RestoreDatabase clears it after a restore so that the next InitializeSettings
        /// call registers them again against the restored database.
        /// </summary>
        private static bool _initialized;


        /// <summary>
        /// Exception raised when a database ping fails; its message comes from the Messages
        /// resource, not from the caller.
        /// </summary>
        [System.Serializable]
        public class DatabasePingFailedException : Exception
        {
            public DatabasePingFailedException()
                : base(Messages.DatabasePingFailed)
            { }

            /// <summary>
            /// Serialization constructor required for a [Serializable] exception, so the runtime
            /// formatter can rebuild the exception from SerializationInfo.
            /// </summary>
            public DatabasePingFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            { }
        }

        /// <summary>
        /// Writes the default PMS settings into one in-memory collection and saves it once at the
        /// end. With update false, a row that already exists keeps its stored value and only
        /// missing rows are added. With update true, every listed value is overwritten. Example: if
        /// ClientSettings ServerPingIntervalSeconds is stored as 5 and update is false, Set finds
        /// the row and returns early, so the value stays 5.
        /// </summary>
        public static void CreateOrUpdatePmsSettings(StateToken state, bool update)
        {
            // FindByCategoryAndName can only see rows from the categories listed in these
            // criteria. A new Set call for a category left out of this list would not find the
            // stored row, so it would add a second one.
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(state,
                MetaCategory.ServerSettings, MetaCategory.DbSettings,
                MetaCategory.JobSettings, MetaCategory.ClientSettings,
                MetaCategory.CommerceSettings, MetaCategory.AccountingSettings,
                MetaCategory.Enumerators, MetaCategory.ReportSettings, MetaCategory.PropertySettings,
                MetaCategory.DistributionSettings, MetaCategory.GiftCertificateSettings, MetaCategory.AutoEmailSettings,
                MetaCategory.CommonSettings));

            // The runtime type of the last argument decides which typed column Set writes: strings
            // go to StringValue, ints to NumberValueInt, bools to BoolValue, decimals to
            // NumberValue and DateTimes to DateTimeValue.
            Set(update, state, records, MetaCategory.DbSettings, MetaNames.DbSettings_LogAllSql, true);

            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_DiagnosticMode, false);

            Set(update, state, records, MetaCategory.DbSettings, MetaNames.DbSettings_LogAllSql, true);
            // The same default is written again under CommonSettings further down, as "Y"/"N" text
            // rather than as a bool.
            Set(update, state, records, MetaCategory.DbSettings, MetaNames.DbSettings_LogDbSessionID, Defaults.Pms.DbSettings.LogDbSessionID);
            Set(update, state, records, MetaCategory.DbSettings, MetaNames.DbSettings_UseCustomConnectionPool, true);

            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_JobsEnabled, true);
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_ReplicationHappened, false);
            // Enum members are stored by name through ToString, for example "Disabled". Renaming
            // an enum member therefore changes the text that readers must parse.
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_ReplicationMode, ReplicationMode.Disabled.ToString());
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_VersionControlState, "");
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_MainJobExecutionLoopDelay, 2);
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_CriticalExceptionDelay, 120);
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_GetUpdatesInterval, 12);
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_SendUpdatesInterval, 7);
            Set(update, state, records, MetaCategory.JobSettings, MetaNames.JobSettings_GetLatestVersionInterval, 3600);

            Set(update, state, records, MetaCategory.ClientSettings, MetaNames.ClientSettings_ServerPingIntervalSeconds, 2);

            // These two values are stored in encrypted form even when empty, unlike the
            // plain-string values that follow them.
            Set(update, state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_AuthnetUserName, Lib.Encrypt(""));
            Set(update, state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_AuthnetTransactionKey, Lib.Encrypt(""));
            
            // The application-id placeholder also appears inside the query string of the URL two
            // lines below, so the two values have to be changed together.
            Set(update, state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_QuickBooksAppId, "YOUR_QUICKBOOKS_APP_ID");
            Set(update, state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_QuickBooksAppLogin, "YOUR_QUICKBOOKS_APP_LOGIN");
            Set(update, state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_QuickBooksUrl, "https://merchantaccount.quickbooks.com/j/sdkconnection/connectionList?appid=YOUR_QUICKBOOKS_APP_ID&sessionEnabled=false");

            // Two groups of account-name settings follow: the "4" group defaults to empty text
            // except for the receivable account, and the "Wc" group defaults to display names.
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4AR, "Accounts Receivable");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4Deposits, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4Cash, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4Checks, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4Cards, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4GCPayments, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4DirDeposits, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4Other, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4GCExpense, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4GCLiability, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccount4PrepaidLiab, "");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksUseCCSubAccounts, false);

            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_RevenueRecognized, RevenueRecognizeOption.EachNight.ToString());

            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcAR, "Accounts Receivable");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcDeposits, "Advance Deposits");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcCash, "Cash");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcChecks, "Checks");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcCards, "Credit Cards");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcGCPayments, "Third Party GCs");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcDirDeposits, "Direct Deposit");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcOther, "Other");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcBank, "Bank Acct");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcGCLiab, "GC Liability");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcPrepaidLiab, "Pre-Paid Liability");
            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_QuickBooksAccountWcUseCcNames, false);

            Set(update, state, records, MetaCategory.AccountingSettings, MetaNames.AccountingSettings_RevenueRecognized, RevenueRecognizeOption.EachNight.ToString());

            Set(update, state, records, MetaCategory.AutoEmailSettings, MetaNames.AutoEmailSettings_ResReminder_Enabled, false);
            Set(update, state, records, MetaCategory.AutoEmailSettings, MetaNames.AutoEmailSettings_ResReminder_DaysBeforeCheckin, 1);
            Set(update, state, records, MetaCategory.AutoEmailSettings, MetaNames.AutoEmailSettings_ResFollowUp_Enabled, false);
            Set(update, state, records, MetaCategory.AutoEmailSettings, MetaNames.AutoEmailSettings_ResFollowUp_DaysAfterCheckout, 1);
            Set(update, state, records, MetaCategory.AutoEmailSettings, MetaNames.AutoEmailSettings_ResEmailIgnoreMarketFlag, false);

            // Enumerator rows are looked up by category and type name only. With update false, any
            // existing row of that name blocks the sample value; with update true, the row
            // FindByCategoryAndName returns is overwritten.
            Set(update, state, records, MetaCategory.Enumerators, "AmenityType", "Fireplace");
            Set(update, state, records, MetaCategory.Enumerators, "ReasonType", "Business");
            Set(update, state, records, MetaCategory.Enumerators, "SourceType", "Newspaper");

            // CommonSettings is in the category list loaded above, so with update false existing
            // rows are found rather than added again.
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_RedirectAllEmailTo, "");
            // The bool default is turned into "Y" or "N" text here, while the DbSettings copy of
            // the same default is stored as a bool.
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_LogDbSessionID, Defaults.Pms.DbSettings.LogDbSessionID ? "Y" : "N");
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_TraceLevel, TraceLevels.None.ToString());
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_TraceFileRetention, 5);
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_PerformanceCountersCategory, "");
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_EventLogName, "Application");
            Set(update, state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_EventSource, "NORVEDEX Hospitality");

            // The instance identifier is generated only when no row exists, whatever the value of
            // update. A rerun with update true keeps the existing GUID instead of replacing it
            // with a new one.
            if (records.FindByCategoryAndName(state.PortalAccountId, MetaCategory.ServerSettings, MetaNames.ServerSettings_InstanceID) == null)
                Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_InstanceID, Guid.NewGuid().ToString());

            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SmtpHost, "");
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SmtpIsSSL, false);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SmtpPort, 25);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SmtpLogin, "");
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SmtpPassword, "");
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_NorvedexPortalTimeout, 120000);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_NorvedexReportTimeout, 180);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_NorvedexPortalUrl, "https://secure.innportal.example/Api/PmsApi.asmx");
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_PmsLoginRequired, false);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MinDateInMatrixes, Defaults.Pms.ServerSettings.MinDateInMatrixes);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MaxDateInMatrixes, Defaults.Pms.ServerSettings.MaxDateInMatrixes);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MatrixPopulationInterval, Defaults.Pms.ServerSettings.MatrixPopluationIntervalDays);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_SchemaVersion, Defaults.Pms.ServerSettings.SchemaVersion);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_AutoCheckForUpdates, Defaults.Pms.ServerSettings.AutoCheckForUpdates);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_CurrentMovementTicket, Defaults.Pms.ServerSettings.CurrentMovementTicket);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_LastUpdateId, Defaults.Pms.ServerSettings.LastUpdateId);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_ProcessTimeoutMS, Defaults.Pms.ServerSettings.ProcessTimeoutMS);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_CheckMachineIdForPaid, Defaults.Pms.ServerSettings.CheckMachineIdForPaid);
            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_PaidEnabled, Defaults.Pms.ServerSettings.PaidEnabled);

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AllowChildren, PropertyDetailOption.Yes.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_ChildMinimumAge, 1);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AllowPets, PropertyDetailOption.Yes.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AllowSmoking, PropertyDetailOption.No.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_HandicapAccess, PropertyDetailOption.No.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_Description, "");
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_InnkeeperNames, "Innkeepers");

            // Two DaysInWeek members are combined with bitwise OR, and whatever ToString gives for
            // the result is stored. Readers must parse it back with the same enum.
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_WeekendDays, (DaysInWeek.Friday | DaysInWeek.Saturday).ToString());

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptVisa, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptMasterCard, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptAmEx, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptDiscover, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptCash, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptChecks, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptGiftCertificates, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptThirdPartyGCs, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptPrepaidAccounts, true);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_AcceptOtherPayments, true);

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_DepositType, DepositTypeOption.None.ToString());
            // The m suffix makes these decimals, so Set writes them to NumberValue. A plain 0
            // would be an int and would go to NumberValueInt instead.
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_DepositFixed, 0.0m);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_DepositPercent, 0.0m);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_DepositBaseOn, DepositBasedOnOption.FirstNight.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_DepositFullSingleNight, true);

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CancelFeeType, CancelFeeTypeOption.None.ToString());
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CancelFeeFixed, 0.0m);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CancelFeePercent, 0.0m);

            // -6m is a decimal hour offset written to NumberValue. CheckTimezone later overwrites
            // it with the offset of the machine's own time zone.
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_TimeZone, -6m);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_TimeZoneName, "");
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_UseDst, true);

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardBEProcessor, CreditCardBEProcessorOption.None.ToString());

            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardQuickbooksEnabled, false);
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardQuickbooksTicket, "");
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardQuickbooksBatchDef, true);
            // A fixed DateTime whose time-of-day part is midnight, written through DateTimeValue.
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardQuickbooksBatchTime, new DateTime(2010,01,01,0,0,0));
            // Taken from the machine clock when this method runs, so the stored default depends on
            // whether daylight saving time is in effect at that moment.
            Set(update, state, records, MetaCategory.PropertySettings, MetaNames.PropertySettings_CreditCardQuickbooksIsDST, DateTime.Now.IsDaylightSavingTime());

            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_MaxLengthOfStay, 30);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_MaxDaysToCheckin, 365);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_MaxDaysToDeposit, 365);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_MinDaysToCheckin, 0);

            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_NotificationEmails, "");

            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsUserName, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsPassword, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsPasswordEncrypted, false);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsDownloadUrl, "https://secure.webervations.com/magic-scripts/down/rezov_download.asp?uid={0}&password={1}&action={2}");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsSyncDirection, WebervationsSyncType.Bidirectional.ToString());

            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeStatus, BookingEngineStatus.Disabled.ToString());
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeBaseUrl, "https://secure.innportal.example/Reservations/");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeDisplayPropertyInfoOnStep1, false);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeNoAvailabilityMessage, "Sorry, we have no available rooms for the requested dates. If your travel dates are flexible, please click Back and try a different check-in date.");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeCommissionsRate, 0.0m);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeMonthlyFee, 80.0m);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeCommissionsType, BookingEngineCommissionType.Percent.ToString());
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeTermsAndConditions, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeCancellationPolicy, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeCheckInPolicy, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeThanksForReservation, "Congratulations! Your reservation has been confirmed. Please print this page as your receipt.");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BePoliciesOnReceipt, true);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeArrivalTimeOnReceipt, false);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeAdditionalGuestsOnReceipt, false);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeReasonOnReceipt, true);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeSourceOnReceipt, true);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeIKQuestionOnReceipt, true);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeSendItineraryOnReceipt, false);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeTemplateType, BookingEngineTemplateType.Builtin_Blue.ToString());
            // The minimum date value that Db provides. Because it is a DateTime, Set writes it
            // through DateTimeValue.
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeCustomTemplate, Db.GetDateTimeMinValue());
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaBackEndUrl, "https://www.IxlaLia.com/InventoryManager/Login.aspx");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaNetRateMarkupRate, 0.42857143m);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaNetRateCancelLimit1, 0);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaNetRateCancelLimit2, 7);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaPropertyID, 0);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaMinimumRoomRate, 10.00m);
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExpediaStatus, ExpediaStatus.Disabled.ToString());
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExpediaAccountID, "");

            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_GoogleAnalyticsID, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_GoogleAdwordsID, "");
            Set(update, state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_BeUseDeposit, false);

            Set(update, state, records, MetaCategory.GiftCertificateSettings, MetaNames.GiftCertificateSettings_DefaultFaceValue, 0.00m);
            Set(update, state, records, MetaCategory.GiftCertificateSettings, MetaNames.GiftCertificateSettings_DefaultSalePrice, 0.00m);
            Set(update, state, records, MetaCategory.GiftCertificateSettings, MetaNames.GiftCertificateSettings_ExpirationMonths, 12);

            Set(update, state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_PmsLoginOption, Defaults.Pms.ServerSettings.PmsLoginOption.ToString());
            
            Log.Info("Assigning settings is done");

            // The custom-field slots are touched only when update is true: four field types with
            // six ordinals each, 24 rows in all. CreateOrUpdateCustomField resets any existing
            // slot to hidden and inactive, so customized slots lose their values on an update run.
            if (update)
            {
                // Ordinals 0 through 5; each call matches an existing row on type name and ordinal
                // together.
                for (int i = 0; i < 6; i++)
                    CreateOrUpdateCustomField(state, records, EnumeratorType.CustomInvoiceBooleanType, i);

                for (int i = 0; i < 6; i++)
                    CreateOrUpdateCustomField(state, records, EnumeratorType.CustomInvoiceFieldType, i);

                for (int i = 0; i < 6; i++)
                    CreateOrUpdateCustomField(state, records, EnumeratorType.CustomUserBooleanType, i);

                for (int i = 0; i < 6; i++)
                    CreateOrUpdateCustomField(state, records, EnumeratorType.CustomUserFieldType, i);
            }
            Log.Info("Custom fields are done.");

            // None of the Set or custom-field changes above reach the database before this call.
            records.Save();
            Log.Info("Saving settings is done.");
        }

        /// <summary>
        /// Writes the portal-server settings. It is only allowed for portal account 0 and throws
        /// InvalidPortalStateException for any other account. Unlike Set with update false, each
        /// GetSetting call followed by an assignment always overwrites the stored value, so every
        /// run resets these settings.
        /// </summary>
        public static void CreateOrUpdatePortalSettings(StateToken state)
        {
            if(state.PortalAccountId != 0)
            {
                throw new InvalidPortalStateException();
            }

            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(state,
                MetaCategory.JobSettings, MetaCategory.ReportSettings, MetaCategory.ServerSettings, MetaCategory.DbSettings,
                MetaCategory.BookingEngineSettings, MetaCategory.DistributionSettings,
                MetaCategory.CommerceSettings, MetaCategory.JobSettings, MetaCategory.PortalTemplateBlob,
                MetaCategory.CommonSettings));

            // GetSetting returns the existing row or a newly added one, so the assignment works
            // whether or not the row was stored before.
            GetSetting(state, records, MetaCategory.JobSettings, MetaNames.JobSettings_JobsEnabled).BoolValue = true;
            GetSetting(state, records, MetaCategory.JobSettings, MetaNames.JobSettings_MainJobExecutionLoopDelay).NumberValueInt = 2;
            GetSetting(state, records, MetaCategory.JobSettings, MetaNames.JobSettings_CriticalExceptionDelay).NumberValueInt = 120;

            // The port is stored as the text "0", not as a number.
            GetSetting(state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_ServerPort).StringValue = 0.ToString();
            GetSetting(state, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_NorvedexPortalUrl).StringValue = "";

            GetSetting(state, records, MetaCategory.DbSettings, MetaNames.DbSettings_LogAllSql).BoolValue = true;
            GetSetting(state, records, MetaCategory.DbSettings, MetaNames.DbSettings_LogDbSessionID).BoolValue = true;
            GetSetting(state, records, MetaCategory.DbSettings, MetaNames.DbSettings_UseCustomConnectionPool).BoolValue = false;

            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_TraceLevel).StringValue = TraceLevels.None.ToString();
            // Int32.MaxValue is stored as the retention count for trace files.
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_TraceFileRetention).NumberValueInt = Int32.MaxValue;
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_EventLogName).StringValue = "NorvedexPmsPortal";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_EventSource).StringValue = "NorvedexPmsPortal";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_CriticalEventsEnabled).BoolValue = true;
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_CriticalEventLogName).StringValue = "NorvedexPmsCritical";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_CriticalEventSource).StringValue = "NorvedexPmsCritical";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_PerformanceCountersCategory).StringValue = "NorvedexPmsPortal";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_DebugEmail).StringValue = "monitoring@innportal.example";
			GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_SendErrorNotificationsTo).StringValue = "monitoring@innportal.example";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_SystemEmailAddress).StringValue = "portal@innportal.example";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_BotIPs).StringValue = "";
            GetSetting(state, records, MetaCategory.CommonSettings, MetaNames.CommonSettings_CopyAllEmailTo).StringValue = "";

            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsUploadUrl).StringValue = "http://uploads.webervations.com/magic-scripts/down/get_rezov_xml.asp";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsRateUploadUrl).StringValue = "http://uploads.webervations.com/magic-scripts/down/get_rezov_rates_xml.asp";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsDownloadUrl).StringValue = "https://secure.webervations.com/magic-scripts/down/rezov_download.asp?uid={0}&password={1}&action={2}";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_WebervationsSynchInterval).NumberValueInt = 1;
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_AvailOnlineDownloadUrl).StringValue = "https://www.availabilityonline.com/mellerixs/mellerixs.asp";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_AvailOnlineArchiveUrl).StringValue = "https://www.availabilityonline.com/mellerixs/mellerixs_archive.asp";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_AvailOnlineSynchInterval).NumberValueInt = 1;
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_EvdaRiaSynchInterval).NumberValueInt = 1;

            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_LastSerialCheckedForDoubleBook).NumberValueInt = 0;
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExpediaAccountEmail).StringValue = "bbcon@expedia.com";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExpediaInventoryEmail).StringValue = "bbrna@expedia.com";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_LocalExpediaChangeNotificationEmail).StringValue = "notifications@innportal.example";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExpediaActivityCompletedUrl).StringValue = "https://secure.innportal.example/Crm/ActivityCompleted.aspx";
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_ExtendExpediaDatesInterval).NumberValueInt = 1440;
            GetSetting(state, records, MetaCategory.DistributionSettings, MetaNames.DistributionSettings_DefaultExpediaRateAdjustment).NumberValue = 1.1m;
            
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_ReservationsBaseUrl).StringValue = "http://203.0.113.74:7413/Reservations/CheckAvailability.aspx";
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_EvdaRiaDomainName).StringValue = "http://203.0.113.74";
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_SmtpHost).StringValue = "smtp.innportal.example";
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_SmtpPort).NumberValueInt = 25;
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_SmtpLogin).StringValue = "smtp-user";
            GetSetting(state, records, MetaCategory.BookingEngineSettings, MetaNames.BookingEngineSettings_SmtpPassword).StringValue = "YOUR_SMTP_PASSWORD";
            
            // Only the gateway URL is set among the commerce settings; all the other values in the
            // loaded categories stay as they are.
            GetSetting(state, records, MetaCategory.CommerceSettings, MetaNames.CommerceSettings_AuthnetUrl).StringValue = "https://secure.authorize.net/gateway/transact.dll";

            records.Save();
        }

        /// <summary>
        /// Copies the shipped empty database files (Rm.def, Rl.def) over MelleRix.mdf/.ldf in
        /// restorePath. If the copy fails, for example because SQL Express holds the files, it
        /// detaches and deletes the attached database and tries again. A second failure to detach
        /// rethrows the copy error.
        /// </summary>
        public static void RestoreDefaultDatabaseFiles(string installPath, string restorePath)
        {
            // The target folder is created if it is missing, so File.Copy below does not fail for
            // lack of a directory.
            if(!Directory.Exists(restorePath))
            {
                Directory.CreateDirectory(restorePath);
            }

            try
            {
                Log.DebugFormat("RestoreDefaultDatabaseFiles: installPath: {0}, restorePath: {1}", installPath, restorePath);
                string dbPath = Path.Combine(restorePath, "MelleRix.mdf");
                string logPath = Path.Combine(restorePath, "MelleRix_log.ldf");

                // The overwrite flag is true, so existing .mdf and .ldf files are replaced as long
                // as nothing holds them open.
                File.Copy(Path.Combine(installPath, "Rm.def"), dbPath, true);
                File.Copy(Path.Combine(installPath, "Rl.def"), logPath, true);

                // FileAttributes.Normal clears read-only and other attributes the copies may have
                // taken from the source files, so the database files can be opened for writing
                // later.
                File.SetAttributes(dbPath, FileAttributes.Normal);
                File.SetAttributes(logPath, FileAttributes.Normal);
            }
            catch(Exception e1)
            {
                Log.Error("IO Error occurred trying to restore database. File may be in use. Trying to detach. ", e1);

                // After a successful detach and delete, the whole copy is tried again by
                // recursion, and that retry goes through this same catch block.
                if (AttemptDatabaseDrop(true))
                {
                    RestoreDefaultDatabaseFiles(installPath, restorePath);
                }
                else
                {
                    // A bare throw rethrows the original copy exception with its stack trace, not
                    // the drop failure.
                    throw;
                }
            }
        }

        /// <summary>
        /// Detaches the database but leaves its files on disk.
        /// </summary>
        public static bool AttemptDatabaseDrop()
        {
            return AttemptDatabaseDrop(false);
        }

        /// <summary>
        /// Detaches the MelleRix database through the master connection and restores the files'
        /// original ACLs. With deleteMdf, it then deletes the .mdf and .ldf as well. Returns false
        /// instead of throwing so callers can retry. The previous connection string is always
        /// restored in finally.
        /// </summary>
        public static bool AttemptDatabaseDrop(bool deleteMdf)
        {
            // Also purges the cached ID generators on every call, whether or not the providers are
            // registered again.
            InitializeSettings();

            // The current string is saved before Db is repointed, so that finally can return Db to
            // it.
            string oldConnectionString = Db.DatabaseConnectionString;
            Db.Instance = DbInstance.FromConnectionString(GetConnectionStringForMaster());

            // Clearing every pool closes idle pooled connections; left open, they would keep
            // sessions on the database and get in the way of the single-user switch and the
            // detach.
            SqlConnection.ClearAllPools();
            try
            {
                Db.Run("use master");
                string melleRixDatabaseName = GetMelleRixDatabaseName();
                // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back open transactions in other
                // sessions and disconnects them, so only this session is left on the database when
                // sp_detach_db runs.
                Db.Run("ALTER DATABASE " + melleRixDatabaseName + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");

                // The attached name is the full file path in brackets. Example:
                // "[C:\DATA\MELLERIX.MDF]" becomes "C:\DATA\MelleRix.mdf". The path is
                // upper-cased, the suffix and closing bracket are replaced, and Substring(1) drops
                // "[".
                string mdfFile = melleRixDatabaseName.ToUpper().Replace("MELLERIX.MDF]", "MelleRix.mdf").Substring(1);
                // Derives the log file path from the data file path, e.g.
                // "C:\DATA\MelleRix_log.ldf".
                string ldfFile = mdfFile.Replace(".mdf", "_log.ldf");

                // The access control lists are read while the database is still attached, so the
                // same descriptors can be written back to the files after the detach.
                byte[] mdfSecurityDescriptor = File.GetAccessControl(mdfFile).GetSecurityDescriptorBinaryForm();
                byte[] ldfSecurityDescriptor = File.GetAccessControl(ldfFile).GetSecurityDescriptorBinaryForm();

                // The name passed to sp_detach_db is the unbracketed path, because the attached
                // database is named after its file. @skipchecks 'true' skips the statistics update
                // before the detach.
                Db.Run("EXEC master.dbo.sp_detach_db @dbname = @pdbname, @skipchecks = 'true', @keepfulltextindexfile = 'false'",
                    DbParam.StringIn("@pdbname", mdfFile));
                // Waits three seconds after the detach before the files are touched.
                Thread.Sleep(3000);

                try
                {
                    FileSecurity mdfSecurity = new FileSecurity();
                    mdfSecurity.SetSecurityDescriptorBinaryForm(mdfSecurityDescriptor);
                    File.SetAccessControl(mdfFile, mdfSecurity);

                    FileSecurity ldfSecurity = new FileSecurity();
                    ldfSecurity.SetSecurityDescriptorBinaryForm(ldfSecurityDescriptor);
                    File.SetAccessControl(ldfFile, ldfSecurity);

                    if (deleteMdf)
                    {
                        File.Delete(mdfFile);
                        File.Delete(ldfFile);
                    }
                }
                catch(Exception){ }

                Log.Info("MelleRix database dropped successfully.");

                return true;
            }
            catch(Exception e)
            {
                // Any failure before this point lands here and returns false, including the
                // exception GetMelleRixDatabaseName throws when the count of matching databases is
                // not one.
                Log.Warn("AttemptDatabaseDrop FAILED. This usually happens on first attempt. Returning false for retry.", e);
                return false;
            }
            finally
            {
                Db.Instance = DbInstance.FromConnectionString(oldConnectionString);
            }
        }

        /// <summary>
        /// Builds a master connection string by removing the AttachDBFileName entry, including its
        /// semicolon, and defaulting Initial Catalog to Master. Example: "Data
        /// Source=.\SQLEXPRESS;AttachDBFileName=C:\x\MelleRix.mdf;Integrated Security=true;"
        /// becomes "Data Source=.\SQLEXPRESS;Integrated Security=true;Initial Catalog=Master;". The
        /// entry must be followed by a semicolon.
        /// </summary>
        public static string GetConnectionStringForMaster()
        {
            // The search is case-insensitive because both sides are upper-cased. Example: in "Data
            // Source=.;AttachDBFileName=C:\a.mdf;X=1;", startIndex is 14.
            int startIndex = Db.DatabaseConnectionString.ToUpper().IndexOf("ATTACHDB");
            string outstring = Db.DatabaseConnectionString;
            if (startIndex != -1)
            {
                int nextSemicolon = Db.DatabaseConnectionString.IndexOf(";", startIndex);
                // The length removed includes the semicolon. In the example above nextSemicolon is
                // 39, so Remove(14, 26) deletes "AttachDBFileName=C:\a.mdf;" and leaves "Data
                // Source=.;X=1;".
                outstring = Db.DatabaseConnectionString.Remove(startIndex, nextSemicolon - startIndex + 1);
            }

            // The appended entry is simply concatenated, so the string needs to end with a
            // semicolon before it. A string that already has an Initial Catalog entry, even an
            // empty one, is left unchanged.
            if (outstring.ToUpper().IndexOf("INITIAL CATALOG") == -1)
                outstring = outstring + "Initial Catalog=Master;";  //Default db is Master

            return outstring;
        }

        /// <summary>
        /// Returns the bracketed database name whose file path contains MelleRix.mdf. Anything
        /// other than exactly one match throws TooManyDatabaseInstancesException, after first
        /// logging the names found. With zero matches, nothing is logged.
        /// </summary>
        private static string GetMelleRixDatabaseName()
        {
            string melleRixDatabaseName;
            // The count must be exactly one; both zero and several matches lead to the throw
            // below.
            if (1 != Db.SelectInteger("SELECT count(*) FROM master.dbo.sysdatabases WHERE fileName like '%MelleRix.mdf%'"))
            {
                using(IDataReader sqlDataReader = Db.ExecuteReader("SELECT Name FROM master.dbo.sysdatabases WHERE fileName like '%MelleRix.mdf%'"))
                {
                    while (sqlDataReader.Read())
                    {
                        Log.Info("Found in master.dbo.sysdatabases: " + sqlDataReader.GetString(0));
                    }
                }
                throw new TooManyDatabaseInstancesException("Configuration error - the SQLExpress database has more than one instance of the '{0}' database.", "MelleRix.mdf");
            }

            // Brackets are needed because the attached name is a file path containing characters
            // such as backslashes and colons, and the result is used as an identifier in ALTER,
            // BACKUP and RESTORE statements.
            melleRixDatabaseName = "[" + Db.SelectString("SELECT Name FROM master.dbo.sysdatabases WHERE fileName like '%MelleRix.mdf%'") + "]";

            return melleRixDatabaseName;
        }

        /// <summary>
        /// Points Db at the database named in MelleRixPropertyManager.exe's configuration. If
        /// that string has an empty Initial Catalog, it switches to master, drops AttachDBFileName,
        /// and looks up the attached database by name.
        /// </summary>
        public static void SetMellerixDbInstance(string pathToPropertyManagerService)
        {
            string fileName = pathToPropertyManagerService + "\\MelleRixPropertyManager.exe";
            bool integratedSecurity;
            // Reads the connection string from the configuration of the named executable in the
            // given folder.
            string prevConnectionString = Norvedex.Common.Data.DbInstance.ReadConnectionString("MelleRixPropertyManager", fileName, out integratedSecurity);
            if (String.IsNullOrEmpty(prevConnectionString))
            {
                throw new Exception("Cannot find connection string in MelleRixPropertyManager.DatabaseConnectionString!");
            }

            // 16 is the length of "Initial Catalog=", so initCatStart is the first character of
            // the value. The string must contain that exact, case-sensitive key followed later by
            // a semicolon. Example: "Initial Catalog=;" gives an empty prevInitialCatalog.
            int initCatStart = prevConnectionString.IndexOf("Initial Catalog=") + 16;
            int sem = prevConnectionString.IndexOf(";", initCatStart);
            string prevInitialCatalog = prevConnectionString.Substring(initCatStart, sem - initCatStart).Trim();
            if (String.IsNullOrEmpty(prevInitialCatalog))
            {
                // The quoted name goes exactly where the empty value was: "Initial Catalog=;"
                // becomes "Initial Catalog=\"Master\";".
                prevConnectionString = prevConnectionString.Insert(initCatStart, "\"Master\"");
                //and change autoattach to disable  
                int attachDBStart = prevConnectionString.IndexOf("AttachDBFileName=");
                if (attachDBStart > 0)
                {
                    int atEnd = prevConnectionString.IndexOf(";", attachDBStart);
                    // atEnd + 1 - attachDBStart covers the entry and its trailing semicolon, as in
                    // GetConnectionStringForMaster.
                    prevConnectionString = prevConnectionString.Remove(attachDBStart, atEnd + 1 - attachDBStart);  //Also remove semicolon
                }

                Db.Instance = Norvedex.Common.Data.DbInstance.FromConnectionString(prevConnectionString);
                DataTable dt = new DataTable();

                // Runs against master. The leading % matches any database whose name ends in that
                // text; whether upper and lower case are treated alike depends on the server
                // collation.
                Db.Select(dt, "select name from sysdatabases where name like '%MELLERIX.MDF'");
                // Exactly one attached database must end in MELLERIX.MDF; otherwise this throws.
                if (dt.Rows.Count == 1)
                {
                    string dbName = dt.Rows[0]["name"].ToString();
                    // Replace changes every occurrence of "Master" in the string, so the quoted
                    // catalog becomes the found database name with the quotes kept.
                    prevConnectionString = prevConnectionString.Replace("Master", dbName);
                }
                else
                {
                    throw new Exception("Unable to locate Mellerix database!");
                }
            }

            Db.Instance = Norvedex.Common.Data.DbInstance.FromConnectionString(prevConnectionString);
        }

        /// <summary>
        /// Backs up the database to a randomly named file in the application folder, zips it into a
        /// second random file, deletes the unzipped backup and returns the path of the zip. It
        /// returns null if zipping fails.
        /// </summary>
        public static string BackupDatabase() //We returns zipped backup file
        {
            Log.Debug("BackupDatabase invoked.");

            string newFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetRandomFileName());
            // The previous timeout is kept so it can be put back after the backup command, which
            // runs with a timeout of 0.
            int timeout = Db.Instance.CommandTimeout;
            Db.Instance.CommandTimeout = 0;

            // WITH INIT overwrites any backup sets already in the target file. The path sits
            // inside single quotes in the statement, and random file names contain no quote
            // characters.
            Db.Run("BACKUP DATABASE " + GetMelleRixDatabaseName() + " TO DISK = '" + newFileName + "' WITH INIT");

            Db.Instance.CommandTimeout = timeout;
            Log.Debug("SQL Express is all done.");

            // The backup file is opened read-only and allows other readers while the zip is
            // written.
            FileStream inputFile = new FileStream(newFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            string zippedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetRandomFileName());
            FileStream outputFile = new FileStream(zippedFile, FileMode.Create, FileAccess.Write, FileShare.Read);

            try
            {
                Lib.Zip(inputFile, outputFile);
                Log.Debug("Zip is finished.");
                // The input stream must be closed before File.Delete, because the file cannot be
                // deleted while this process still has it open without delete sharing.
                inputFile.Close();
                inputFile.Dispose();

                try
                {
                    File.Delete(newFileName);
                    Log.Debug("Deleted the temporary backup file " + newFileName);
                }
                catch (Exception e2)
                {
                    Log.Warn("Failed to delete the backup file", e2);
                }

                // The output stream is released before the path is returned, so the caller can
                // open the zip file.
                outputFile.Dispose();
                Log.Info("BackupDatabase - the zipped backup file is created in " + zippedFile);
                return zippedFile;
            }
            catch(Exception e)
            {
                // A zip failure is only logged, and the method then returns null, so callers must
                // check for null.
                Log.Info(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Runs three passes; each pass shrinks the log file, then the data file, with
        /// TRUNCATEONLY, which gives back free space at the end of a file without moving pages.
        /// Each failure is logged and left for the next pass, so this method does not throw from
        /// DBCC. The logical names must match the database's file names, and the sleeps add up to
        /// at least seven seconds.
        /// </summary>
        public static void ShrinkDatabase()
        {
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    Db.Run("DBCC SHRINKFILE ('MelleRix_log', TRUNCATEONLY)");
                }
                catch (Exception e)
                {
                    Log.Warn("Bummer - the SHRINKFILE command failed for MelleRix_log. We might try it again after a little break...", e);
                }

                Thread.Sleep(1000);
                try
                {
                    Db.Run("DBCC SHRINKFILE ('MelleRix', TRUNCATEONLY)");
                }
                catch (Exception e)
                {
                    Log.Warn("Bummer - the SHRINKFILE command failed for MelleRix (mdb). We might try it again after a little break...", e);
                }
            }
            Thread.Sleep(1000);
        }

        /// <summary>
        /// If the DataImported flag has never been stored, the result is the earliest LocalTime in
        /// EntityHistory for the token's portal account. Once the flag exists, the creation date of
        /// that flag row is returned instead.
        /// </summary>
        public static DateTime GetLastImportedRecordTimestamp(StateToken token)
        {
            MetaAttribute attr = MetaAttribute.Get(token, MetaCategory.ServerSettings, MetaNames.ServerSettings_DataImported);
            if (attr.IsNew)
            {
                string query = "SELECT min(LocalTime) FROM EntityHistory WHERE PAID = " + token.PortalAccountId;
                return (DateTime) ClientBusinessProcess.FreeScalarQuery(query);
            }

            return attr.GetCreationDate();
        }

        /// <summary>
        /// Restores the database from a zipped backup, or from a bundled demo file when no stream
        /// is given. In order, it unzips to a temporary file, drops the current database, runs
        /// RESTORE through master, reconnects with the original string, registers settings again,
        /// rebuilds the token from the restored data, checks the activation key and applies schema
        /// updates. On an activation-key mismatch, the restored data is wiped and a
        /// UserReadableException is thrown after the cleanup.
        /// </summary>
        public static void RestoreDatabase(Stream zippedBackupStream, StateToken token, string activationKey)
        {
            Log.Info("RestoreDatabase invoked.");

            string backupFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetRandomFileName());
            if (zippedBackupStream == null)
            {
                string backFile = "";
                // Demo keys are compared here with case-sensitive Equals, and only the first three
                // entries of DemoActivationKeys are checked. IsDemoDatabase, by contrast, ignores
                // case and checks all entries.
                if (activationKey.Equals(Defaults.Pms.InitializationSettings.DemoActivationKeys[0]))
                    backFile = "Demo1.backup";
                if (activationKey.Equals(Defaults.Pms.InitializationSettings.DemoActivationKeys[1]))
                    backFile = "Demo2.backup";
                if (activationKey.Equals(Defaults.Pms.InitializationSettings.DemoActivationKeys[2]))
                    backFile = "Demo3.backup";

                if (Str.IsEmpty(backFile))
                    throw new MissingDemoDatabaseException("Invalid restore parameters (no backup data and activation key is not matching any available demos)");

                // Demo backups are read from the application folder and unzipped to the same
                // temporary path as an uploaded backup.
                using (FileStream fs = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, backFile)))
                    UnzipToTempFile(fs, backupFile);
            }
            else
            {
                UnzipToTempFile(zippedBackupStream, backupFile);
            }

            string oldConnStr = Db.DatabaseConnectionString;
            // Hides every value in the string for logging. Example: "Data Source=x;Password=y;"
            // becomes "Data Source=MASKED;Password=MASKED;".
            string maskedConnStr = Regex.Replace(oldConnStr, "=[^;]*", "=MASKED");
            Log.Debug("RestoreDatabase has saved the old connection string: " + maskedConnStr);


            // This copy of the string is the one the catch block uses to point Db back; oldConnStr
            // is the one used after a successful RESTORE.
            string oldConnectionString = Db.DatabaseConnectionString;
            // The name is looked up before the drop, because once the database is detached it no
            // longer appears in sysdatabases.
            string melleRixDatabaseName = GetMelleRixDatabaseName();

            // Same path derivation as in AttemptDatabaseDrop, e.g. "[C:\DATA\MELLERIX.MDF]"
            // becomes "C:\DATA\MelleRix.mdf" and "C:\DATA\MelleRix_log.ldf".
            string mdfFile = melleRixDatabaseName.ToUpper().Replace("MELLERIX.MDF]", "MelleRix.mdf").Substring(1);
            string ldfFile = melleRixDatabaseName.ToUpper().Replace("MELLERIX.MDF]", "MelleRix_log.ldf").Substring(1);

            // The drop deletes the old files. If it fails, Db.Instance is still the original one,
            // since AttemptDatabaseDrop puts it back in its finally block.
            if (!AttemptDatabaseDrop(true))
            {
                throw new RestoreDatabaseException("Failed to drop the existing database.");
            }

            Log.Debug("RestoreDatabase is forcing the master connection string...");
            // RESTORE has to run from master, because the target database no longer exists at this
            // point.
            Db.Instance = DbInstance.FromConnectionString(GetConnectionStringForMaster());

            int timeout = Db.Instance.CommandTimeout;
            // The timeout is set to 0 for the RESTORE command; the saved value is put back in
            // finally.
            Db.Instance.CommandTimeout = 0;
            bool settingsSuspended = false;
            try
            {
                // Blocks settings writes while the database is missing. Every exit path after this
                // needs ResumeUpdatingMetaSettings; finally calls it if it is still pending.
                MetaProvider.SuspendUpdatingMetaSettings();
                settingsSuspended = true;

                // RESTORE refuses to write over existing files unless REPLACE is given, so any
                // files left over because the drop ignored a failed delete are removed here.
                if (File.Exists(mdfFile))
                {
                    File.Delete(mdfFile);
                }

                if (File.Exists(ldfFile))
                {
                    File.Delete(ldfFile);
                }

                // MOVE maps the logical file names inside the backup, MelleRix and
                // MelleRix_log, to this machine's paths. The backup's logical names must match.
                string dbCommand = "RESTORE DATABASE " + melleRixDatabaseName +
                                " FROM DISK = '" + backupFile + "' " +
                                "WITH MOVE '" + Path.GetFileNameWithoutExtension("MelleRix.mdf") + "' TO '" + mdfFile + "'" +
                                ",MOVE '" + Path.GetFileNameWithoutExtension("MelleRix_log.ldf") + "' TO '" + ldfFile + "'";

                Db.Run(dbCommand);

                // Drops pooled connections opened before the restore, so later queries open fresh
                // sessions against the restored database.
                SqlConnection.ClearAllPools();
                Db.Instance = DbInstance.FromConnectionString(oldConnStr);

                Log.Info("Backup file successfully restored!");
                Thread.Sleep(1000);
                // Clearing the flag makes InitializeSettings register the settings providers again
                // for the restored database.
                _initialized = false;
                InitializeSettings();

                // The highest paid in metaattributes becomes the account for the new token, which
                // replaces the caller's token. Example: with rows for paid 0 and 42, PAID is 42.
                int PAID = Db.SelectInteger("select top 1 paid from metaattributes order by paid desc");

                token = new StateToken(PAID, true);
                // Settings are resumed here on the success path, and the flag is cleared so that
                // finally does not resume them a second time.
                MetaProvider.ResumeUpdatingMetaSettings();
                settingsSuspended = false;
   
                // Each settings refresh below is preceded by a ping, which absorbs a first failed
                // query after the restore.
                PingDatabaseConnection();

                Log.Info("Refreshing DbSettings...");
                DbSettings.Initialize(new MetaProvider(MetaCategory.DbSettings));

                PingDatabaseConnection();

                Log.Info("Refreshing CommonSettings...");
                CommonSettings.Initialize(new MetaProvider(MetaCategory.CommonSettings));

                // On a mismatch the method leaves the try block normally; finally runs and then
                // the throw at the end of the method is reached.
                if (CheckActivationKeys(activationKey))
                {
                    Log.Info("Synchronizing the database schema...");
                    // Schema updates run with the token built from the restored PAID, not with the
                    // token the caller passed in.
                    DbUpdateRegistry.ApplyUpdates(token);

                    Log.Info("Refreshing CommonSettings...");
                    CommonSettings.Initialize(new MetaProvider(MetaCategory.CommonSettings));
                    Log.Info("DbHelper.RestoreDatabase completed successfully.");
                    return;
                }
            }
            catch (Exception exc1)
            {
                Log.Warn("Problem restoring database", exc1);
                // Points Db back at the pre-restore string before wrapping the error, and keeps
                // the original exception as the inner exception.
                Db.Instance = new DbInstance(oldConnectionString);
                throw new RestoreDatabaseException("Problem restoring database", exc1);
            }
            finally
            {
                if (settingsSuspended)
                {
                    MetaProvider.ResumeUpdatingMetaSettings();
                }

                Db.Instance.CommandTimeout = timeout;

                #region clean up
                // The temporary backup file is deleted on every path: success, mismatch and
                // failure.
                File.Delete(backupFile);
                #endregion
            }

            // Reached only when CheckActivationKeys has returned false, after it has already wiped
            // the restored data.
            throw new UserReadableException("Invalid activation key. You must use the same activation key that was used to create the backed up database.");
        }

        /// <summary>
        /// Clears all connection pools, then runs a trivial count on Dual inside a transaction that
        /// is always rolled back. If that fails, it waits five seconds and tries once more without
        /// a transaction; a second failure propagates to the caller. Dual holds one row because
        /// PopulateTables seeds it.
        /// </summary>
        public static void PingDatabaseConnection()
        {
            SqlConnection.ClearAllPools();

            try
            {
                Log.Info("Sometimes the first database query after restore fails...");
                using (IDbTransaction trans = Db.BeginTransaction())
                {
                    Db.SelectInteger("SELECT count(*) FROM Dual");
                    Db.RollbackTransaction(trans);
                }
            }
            catch
            {
                Log.Info("Yes it did! But we'll wait and try again...");
                Thread.Sleep(5000);
                Db.SelectInteger("SELECT count(*) FROM Dual");
            }
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream; the Stream overload disposes that stream.
        /// </summary>
        private static void UnzipToTempFile(byte[] zippedBackup, string backupFile)
        {
            UnzipToTempFile(new MemoryStream(zippedBackup), backupFile);
        }

        /// <summary>
        /// Unzips into backupFile and disposes the input stream, so the caller's stream is closed
        /// afterwards. Any failure becomes a ZipUnzipException whose message is the full text of
        /// the original exception, with no inner exception.
        /// </summary>
        private static void UnzipToTempFile(Stream zipped, string backupFile)
        {
            try
            {
                // FileShare.None stops other opens of the temporary file while it is being
                // written.
                FileStream outputFile = new FileStream(backupFile, FileMode.Create, FileAccess.Write, FileShare.None);
                Lib.Unzip(zipped, outputFile);
                zipped.Dispose();
                outputFile.Close();
                outputFile.Dispose();

                Log.Info("Backup file unzipped to temporary location:" + backupFile);
            }
            catch (Exception exc)
            {
                throw new ZipUnzipException(exc.ToString());
            }
        }

        /// <summary>
        /// Reads the smallest ActivationKey value stored under Companies in the restored data. A
        /// demo key is always accepted, another key must match exactly, and a mismatch wipes the
        /// data and returns false.
        /// </summary>
        private static bool CheckActivationKeys(string activationKey)
        {
            Log.Info("Verifying that the restored database has the correct activation key");
            string dbActivationKey = Db.SelectString("SELECT min( StringValue ) FROM MetaAttributes WHERE Category='Companies' AND Name = 'ActivationKey'");

            if (IsDemoDatabase(dbActivationKey))
            {
                Log.Debug("This is a demo database dump, so we're not validating the activation key");
                return true;
            }
            else if (activationKey.Equals(dbActivationKey))
            {
                Log.Info("Activation keys are matching.");
                return true;
            }

            Log.Info("Activation key in restored database does not match the key entered by the user.");
            CleanOutDBData();

            return false;
        }

        /// <summary>
        /// Empties the application tables; InitializeDatabase also uses it to start from a blank
        /// database. Some tables are cleared with TRUNCATE and others with DELETE. TRUNCATE resets
        /// identity seeds, and SQL Server refuses it for a table that a foreign key references, so
        /// moving a table from one form to the other can change how this behaves.
        /// </summary>
        private static void CleanOutDBData()
        {
            Db.Run("TRUNCATE TABLE ActivityLog");
            Db.Run("TRUNCATE TABLE EntityHistory");
            Db.Run("TRUNCATE TABLE Linker");
            Db.Run("TRUNCATE TABLE UserLinks");
            Db.Run("TRUNCATE TABLE LineItems");
            Db.Run("DELETE Containers");
            Db.Run("DELETE Invoices");
            Db.Run("TRUNCATE TABLE RateMatrix");
            Db.Run("TRUNCATE TABLE BaseRates");
            Db.Run("DELETE RateTypes");
            Db.Run("TRUNCATE TABLE ActivityLog");
            Db.Run("TRUNCATE TABLE EntityHistory");
            Db.Run("DELETE Users");
            Db.Run("TRUNCATE TABLE Transactions");
            Db.Run("TRUNCATE TABLE TaxMatrix");
            Db.Run("TRUNCATE TABLE TaxPlansTaxesLink");
            Db.Run("DELETE Taxes");
            Db.Run("TRUNCATE TABLE MetaAttributes");
            Db.Run("DELETE PaymentAccounts");
            Db.Run("DELETE Products");
            Db.Run("DELETE RevenueAccounts");
            Db.Run("DELETE TaxPlans");
            Db.Run("DELETE Companies");
        }

        /// <summary>
        /// Purges the cached ID generators on every call, but registers the DbSettings and
        /// CommonSettings providers only once until _initialized is cleared.
        /// </summary>
        private static void InitializeSettings()
        {
            PmsIDGenerator.PurgeCachedGenerators();
            if (!_initialized)
            {
                DbSettings.SetProviderSkipInitialization(new MetaProvider(MetaCategory.DbSettings));
                CommonSettings.SetProviderSkipInitialization(new MetaProvider(MetaCategory.CommonSettings));
                _initialized = true;
            }
        }

        /// <summary>
        /// Classifies the database from cheapest to most complete check. No active company gives
        /// NotActivated. A LogAllSql setting gives Initialized, otherwise NotInitialized. A
        /// DataImported flag gives Ready. A query failure with no MelleRix.mdf in the application
        /// folder gives NotActivated; other failures give Unknown.
        /// </summary>
        public static DatabaseState IsDatabaseInitialized(out string errorMessage)
        {
            DatabaseState state = DatabaseState.Unknown;
            errorMessage = null;

            try
            {
                InitializeSettings();

                // Zero active companies returns at once, before either settings query runs.
                int count = Db.SelectInteger("SELECT COUNT(*) FROM Companies WHERE Status = @Active", DbParam.StringIn("@Active", Status.Active));
                if (count == 0)
                {
                    return DatabaseState.NotActivated;
                }

                count = Db.SelectInteger("SELECT COUNT(*) FROM MetaAttributes WHERE Category = @Category AND Name = @Name",
                    DbParam.StringIn("@Category", MetaCategory.DbSettings.ToString()),
                    DbParam.StringIn("@Name", MetaNames.DbSettings_LogAllSql));
                // A LogAllSql row gives InitButNoImport, and its absence gives
                // ActivatedButNotInit. Example: one active company with a LogAllSql row but no
                // DataImported row ends as InitButNoImport.
                state = count > 0 ? DatabaseState.InitButNoImport : DatabaseState.ActivatedButNotInit;
                
                count = Db.SelectInteger("SELECT COUNT(*) FROM MetaAttributes WHERE Category = @Category AND Name = @Name",
                    DbParam.StringIn("@Category", MetaCategory.ServerSettings.ToString()),
                    DbParam.StringIn("@Name", MetaNames.ServerSettings_DataImported));
                // The DataImported check can only raise the state to Ready; otherwise the state
                // from the previous step is kept.
                state = count > 0 ? DatabaseState.Ready : state;
            }
            catch(Exception e)
            {
                // A failed query with no .mdf file in the application folder is treated as a
                // database that has not been activated yet, and nothing is logged.
                if (!File.Exists(Path.Combine(Lib.ApplicationBase, "MelleRix.mdf")))
                {
                    // If no Database, exit out of here
                    state = DatabaseState.NotActivated;
                    return state;
                }

                state = DatabaseState.Unknown;
                Log.Error("Error connecting to the database", e);
            }

            return state;
        }

        /// <summary>
        /// Holds the built-in records created by CreateInitialEntities, each one as returned by its
        /// Save call. InitializeDatabase returns it for a PMS account and null for the portal.
        /// </summary>
        public class InitializeDatabaseDefaultEntities
        {
            public Extra CancellationFeeExtra;
            public Extra GeneralExtra;
            public Extra GratuityExtra;
            public RevenueAccount FeesRevenue;
            public RevenueAccount ExtrasRevenue;
            public RevenueAccount LodgingRevenue;
            public TaxPlan TaxFreePlan;
            public Tax ExemptTax;
            public Discount FixedDisocunt;
            public Discount PercentDiscount;
        }

        /// <summary>
        /// Creates the administrator and system users, then the built-in tax, tax plan, revenue
        /// accounts, extras, discounts, rack rate type and a deleted out-of-service invoice, and
        /// records their IDs as SpecialEntities. The order matters: each record is saved before
        /// another record refers to its ID or object.
        /// </summary>
        public static InitializeDatabaseDefaultEntities CreateInitialEntities(StateToken token, double companyId)
        {
            CreateDefaultUser(token, companyId);
            CreateSystemUser(token);

            InitializeDatabaseDefaultEntities entities = new InitializeDatabaseDefaultEntities();

            entities.ExemptTax = Tax.New(token);
            entities.ExemptTax.Name = "Exempt";
            entities.ExemptTax.BaseAmountType = AmountType.PercentageAdjust;
            entities.ExemptTax.BaseCalculation = TaxCalculation.Once;
            entities.ExemptTax.BaseAmount = 0m;
            // Save returns the stored instance, which is put back into the field so that later
            // references, such as TaxIds.Add, use the saved ID.
            entities.ExemptTax = (Tax)entities.ExemptTax.Save();

            entities.TaxFreePlan = TaxPlan.New(token);
            entities.TaxFreePlan.Name = "Tax-Free";
            // The tax-free plan refers to the exempt tax by ID, so the tax has to be saved first.
            entities.TaxFreePlan.TaxIds.Add(entities.ExemptTax.ID);
            entities.TaxFreePlan = (TaxPlan)entities.TaxFreePlan.Save();

            // Init Revenue accts
            entities.FeesRevenue = RevenueAccount.New(token);
            entities.FeesRevenue.Name = "Fees";
            entities.FeesRevenue = (RevenueAccount)entities.FeesRevenue.Save();

            entities.LodgingRevenue = RevenueAccount.New(token);
            entities.LodgingRevenue.Name = "Lodging";
            entities.LodgingRevenue = (RevenueAccount)entities.LodgingRevenue.Save();

            entities.ExtrasRevenue = RevenueAccount.New(token);
            entities.ExtrasRevenue.Name = "Extras";
            entities.ExtrasRevenue = (RevenueAccount)entities.ExtrasRevenue.Save();

            // Init extras
            entities.CancellationFeeExtra = Extra.New(token);
            entities.CancellationFeeExtra.Name = "Cancellation Fee";
            entities.CancellationFeeExtra.Description = "Cancellation Fee";
            // Extras refer to the revenue account and tax plan objects saved above.
            entities.CancellationFeeExtra.RevenueAccount = entities.FeesRevenue;
            entities.CancellationFeeExtra.TaxPlan = entities.TaxFreePlan;
            entities.CancellationFeeExtra = (Extra)entities.CancellationFeeExtra.Save();

            entities.GratuityExtra = Extra.New(token);
            entities.GratuityExtra.Name = "Gratuity";
            entities.GratuityExtra.Description = "Gratuity";
            entities.GratuityExtra.RevenueAccount = entities.FeesRevenue;
            entities.GratuityExtra.TaxPlan = entities.TaxFreePlan;
            entities.GratuityExtra = (Extra)entities.GratuityExtra.Save();

            entities.GeneralExtra = Extra.New(token);
            entities.GeneralExtra.Name = "General Extra";
            entities.GeneralExtra.Description = "Represents an extra imported from a legacy application";
            entities.GeneralExtra.RevenueAccount = entities.ExtrasRevenue;
            entities.GeneralExtra.TaxPlan = entities.TaxFreePlan;
            entities.GeneralExtra.Description = "System defined extra used for Gratuity calculation. Cannot be modified or deleted.";
            entities.GeneralExtra = (Extra)entities.GeneralExtra.Save();

            // Init auto discounts
            entities.FixedDisocunt = Discount.New(token);
            // Two built-in discounts share the amount 20: one fixed and one a percentage of the
            // entire amount. Both are PMS auto discounts with the code "built-in".
            entities.FixedDisocunt.Amount.DiscountType = DiscountAmount.DiscountsType.Fixed;
            entities.FixedDisocunt.Amount.Value = 20;
            entities.FixedDisocunt.SalesTarget = SalesRestrictions.PMS;
            entities.FixedDisocunt.TypeOfDiscount = ProductBaseType.AutoDiscount;
            entities.FixedDisocunt.Name = "Manual Fixed Discount";
            entities.FixedDisocunt.Code = "built-in";
            entities.FixedDisocunt = (Discount)entities.FixedDisocunt.Save();

            entities.PercentDiscount = Discount.New(token);
            entities.PercentDiscount.Amount.DiscountType = DiscountAmount.DiscountsType.Percent;
            entities.PercentDiscount.Amount.TypeOfPercent = DiscountAmount.PercentOf.Entire;
            entities.PercentDiscount.Amount.Value = 20;
            entities.PercentDiscount.SalesTarget = SalesRestrictions.PMS;
            entities.PercentDiscount.TypeOfDiscount = ProductBaseType.AutoDiscount;
            entities.PercentDiscount.Name = "Manual Percent Discount";
            entities.PercentDiscount.Code = "built-in";
            entities.PercentDiscount = (Discount)entities.PercentDiscount.Save();

            // The cache is refreshed before the SpecialEntities values are set below.
            SpecialEntities.RefreshCache();

            RateType type = RateType.New(token);
            type.Name = "Rack";
            type.TaxPlan = entities.TaxFreePlan;
            // The result of Save is not stored back here; type.ID is read from the same object for
            // RackRate.
            type.Save();

            SpecialEntities.RackRate.Set(type.ID, token);
            SpecialEntities.CancellationFeeExtra.Set(entities.CancellationFeeExtra.ID, token);
            SpecialEntities.GratuityExtra.Set(entities.GratuityExtra.ID, token);
            SpecialEntities.ExtrasRevenueAccount.Set(entities.ExtrasRevenue.ID, token);
            SpecialEntities.LodgingRevenueAccount.Set(entities.LodgingRevenue.ID, token);
            SpecialEntities.ManualFixedDiscount.Set(entities.FixedDisocunt.ID, token);
            SpecialEntities.ManualPercentDiscount.Set(entities.PercentDiscount.ID, token);
            SpecialEntities.TaxPlan.Set(entities.TaxFreePlan.ID, token);

            Invoice outOfServiceInvoice = Invoice.New(token);
            Container outOfServiceContainer = outOfServiceInvoice.AddNewLodging();
            // The invoice and its lodging container are stored already marked as deleted, with no
            // sold activity recorded; only their IDs are kept as special entities.
            outOfServiceInvoice.SetAsDeleted();
            outOfServiceInvoice.InsertReservationSoldActivity = false;
            outOfServiceInvoice.Save();
            SpecialEntities.OutOfServiceInvoice.Set(outOfServiceInvoice.ID, token);
            SpecialEntities.OutOfServiceContainer.Set(outOfServiceContainer.ID, token);

            return entities;
        }

        /// <summary>
        /// Builds a fresh database for the account encoded in the activation key. It wipes all
        /// data, recreates the PAID triggers, creates the company, writes portal settings for PAID
        /// 0 or PMS settings otherwise, seeds the single-row tables, adds the nightly jobs, and
        /// creates either the system user alone or the full set of default entities.
        /// </summary>
        public static InitializeDatabaseDefaultEntities InitializeDatabase(NestedProgressReport progress, string path, string activationKey)
        {
            ActivationInfo info = Activation.DecryptActivationKey(activationKey);
            int PAID = info.paid;
            string encryptionKey = info.encryptionKey;

            if (!String.IsNullOrEmpty(path))   //path=null or path=="" is a valid condition
            {
                // The path is concatenated directly, so it must end with a separator. Example:
                // "C:\Data\" gives AttachDBFileName=C:\Data\Mellerix.mdf. The empty Initial
                // Catalog leaves the database to the attach.
                string connectionString = string.Format("Data Source=.\\SQLEXPRESS;Initial Catalog=;AttachDBFileName={0}Mellerix.mdf;Persist Security Info=True;Integrated Security=true;", path);
                Db.Instance = DbInstance.FromConnectionString(connectionString);
            }

            if (progress != null)
            {
                progress.BeginSection(0.3f, "Cleaning DB");
            }

            CleanOutDBData();

            if (progress != null)
            {
                // This section opens inside the cleaning section. The EndSection after the token
                // is built closes it, and the EndSection after the Tick below closes the cleaning
                // section.
                progress.BeginSection(0.4f, "CreatePAIDTriggers");
            }

            CreatePAIDTriggers(progress);

            // Account 0 gets a token that does not allow actual saves; every other account gets
            // one that does.
            bool allowActualSave = PAID != 0;

            StateToken token = new StateToken(PAID, allowActualSave);
            if (progress != null)
            {
                progress.EndSection();
            }
            Company c1 = CreateDefaultCompany(activationKey, token);

            if (PAID == 0)
            {
                CreateOrUpdatePortalSettings(token);
            }
            else
            {
                Log.Info("Creating PMS settings...");
                // update is true, so every PMS setting is written with its default even if rows
                // survived the cleanup.
                CreateOrUpdatePmsSettings(token, true);
            }

            if (progress != null)
            {
                progress.Tick(0.1f);
            }
            if (progress != null)
            {
                progress.EndSection();
            }
            if (progress != null)
            {
                progress.BeginSection(0.05f, "Populate tables");
            }
            PopulateTables();
            if (progress != null)
            {
                progress.EndSection();
            }
            if (progress != null)
            {
                progress.BeginSection(0.05f, "Create default records");
            }

            // Runs for every account, including 0, unlike ScheduleRequiredNightlyJobsIfMissing,
            // which needs an account above 0.
            CreateMissingSystemJobs(token);  //No need to reschedule since these jobs are already scheduled.

            InitializeDatabaseDefaultEntities entities;

            if (PAID == 0)
            {
                // system user must be created in all cases
                // to do work on the Portal server
                CreateSystemUser(token);
                entities = null;
            }
            else
            {
                // For a PMS account the system user is created inside CreateInitialEntities,
                // together with the administrator.
                entities = CreateInitialEntities(token, c1.ID);
            }

            if (progress != null)
            {
                progress.EndSection();
            }

            return entities;
        }

        /// <summary>
        /// Brings the stored built-in templates in line with a zipped archive, one template type at
        /// a time, and does nothing unless the database is Ready. Templates missing from the
        /// archive are marked Deleted; a template with the same revision but a different hash gets
        /// its blobs reloaded in place; a different revision, or a code not present in the
        /// database, gets a new template row.
        /// </summary>
        public static void SynchBuiltinTemplates(StateToken state, Stream data)
        {
            string err;
            if (IsDatabaseInitialized(out err) != DatabaseState.Ready)
            {
                return;
            }

            TemplateArchiveDirectory zipArchive = (TemplateArchiveDirectory)Template.ZipArchive.ZipDeserialize(data);
            foreach (TemplateType type in zipArchive.Keys)
            {
                Log.InfoFormat("Updating template {0}", type);
                TemplateCollection dbCollection = TemplateCollection.Get(state, type, true);
                // Only the latest active revision of each template is compared with the archive.
                List<Template> dbTemplates = new List<Template>(dbCollection.LatestActiveRevisions.Values);
                TemplateCollection dbCollectionFull = TemplateCollection.Get(state, type);
                // The default template code is read before anything changes and written back
                // before the save; it stays null when the type has no templates.
                decimal? defaultTemplateCode = (dbCollectionFull.Count > 0) ? (decimal?)dbCollectionFull.DefaultCode : null;

                List<TemplateArchiveDirectoryEntry> matchingEntries = new List<TemplateArchiveDirectoryEntry>();
                foreach (Template dbTemplate in dbTemplates)
                {
                    // matchingEntries runs parallel to dbTemplates: index i holds the archive
                    // entry with the same code, or null when the archive has none.
                    matchingEntries.Add(zipArchive[type].Find(delegate(TemplateArchiveDirectoryEntry entry)
                    {
                        return (decimal)entry.code == dbTemplate.Code;
                    }));
                }

                List<TemplateArchiveDirectoryEntry> overrideEntries = new List<TemplateArchiveDirectoryEntry>();
                for (int i = 0; i < dbTemplates.Count; i++)
                {
                    if (matchingEntries[i] == null)
                    {
                        dbTemplates[i].Status = Status.Deleted;
                    }
                    else if (matchingEntries[i].revision == dbTemplates[i].Revision)
                    {
                        if (matchingEntries[i].hash != dbTemplates[i].Hash)
                        {
                            dbTemplates[i].LoadBlobsFrom(matchingEntries[i], data);
                        }
                    }
                    else
                    {
                        // Example: the database has code 5 at revision 2 and the archive has code
                        // 5 at revision 3; the entry is queued and a new template row is added for
                        // revision 3.
                        overrideEntries.Add(matchingEntries[i]);
                    }
                }

                foreach (TemplateArchiveDirectoryEntry entry in zipArchive[type])
                {
                    // Archive entries not matched to an active template are checked against every
                    // template of the type, including deleted ones.
                    if (!matchingEntries.Contains(entry))
                    {
                        bool found = false;
                        foreach (Template dbTemplate in dbCollection)
                        {
                            if (dbTemplate.Code == (decimal)entry.code)
                            {
                                // A deleted template identical to the archive entry in hash,
                                // revision and name is reactivated instead of being added again.
                                if (dbTemplate.Status == Status.Deleted && dbTemplate.Hash == entry.hash && dbTemplate.Revision == entry.revision && dbTemplate.Name == entry.name)
                                {
                                    dbTemplate.Status = Status.Active;
                                }
                                else
                                {
                                    overrideEntries.Add(entry);
                                }
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            overrideEntries.Add(entry);
                        }
                    }
                }

                foreach (TemplateArchiveDirectoryEntry overrideEntry in overrideEntries)
                {
                    // New rows are added to the collection, flagged as built-in, and written by
                    // the Save at the end of the loop.
                    Template newTemplate = dbCollection.AddNew(state);
                    newTemplate.Type = type;
                    newTemplate.Name = overrideEntry.name;
                    newTemplate.Code = (decimal)overrideEntry.code;
                    newTemplate.Revision = overrideEntry.revision;
                    newTemplate.LoadBlobsFrom(overrideEntry, data);
                    newTemplate.IsBuiltin = true;
                }

                if (defaultTemplateCode != null)
                {
                    dbCollection.DefaultCode = defaultTemplateCode.Value;
                }
                dbCollection.Save();
            }
        }

        /// <summary>
        /// Records the highest SerialNumber in EntityHistory as the last imported record, and sets
        /// the DataImported flag when asked to. The maximum is taken over all accounts, since the
        /// query has no PAID filter.
        /// </summary>
        public static void SetImportCompleteFlags(StateToken token, bool setDataImported)
        {
            PmsIDGenerator.PurgeCachedGenerators();
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token,
                MetaCategory.ServerSettings, MetaCategory.JobSettings));

            MetaAttribute lastIdAttr = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_LastImportedRecord);
            lastIdAttr.NumberValue = Db.SelectInteger("select max(SerialNumber) from EntityHistory");

            if (setDataImported)
            {
                lastIdAttr = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_DataImported);
                lastIdAttr.BoolValue = true;
            }
            else
            {
                records.Remove(lastIdAttr);
            }

            records.Save();
        }

        /// <summary>
        /// Turns on the DiagnosticMode server setting, adding the row if it is missing, and saves
        /// it.
        /// </summary>
        public static void EnableDiagnosticMode(StateToken token)
        {
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token,
                MetaCategory.ServerSettings));

            MetaAttribute diagMode = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_DiagnosticMode);
            diagMode.BoolValue = true;

            records.Save();
        }

        /// <summary>
        /// Turns on JobsEnabled, adding the row if it is missing; DisableJobs below is the same
        /// with false.
        /// </summary>
        public static void EnableJobs(StateToken token)
        {
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token,
                MetaCategory.ServerSettings, MetaCategory.JobSettings));

            MetaAttribute jobsEnabled = GetSetting(token, records, MetaCategory.JobSettings, MetaNames.JobSettings_JobsEnabled);
            jobsEnabled.BoolValue = true;

            records.Save();
        }

        public static void DisableJobs(StateToken token)
        {
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token,
                MetaCategory.ServerSettings, MetaCategory.JobSettings));

            MetaAttribute jobsEnabled = GetSetting(token, records, MetaCategory.JobSettings, MetaNames.JobSettings_JobsEnabled);
            jobsEnabled.BoolValue = false;

            records.Save();
        }

        /// <summary>
        /// Runs UPDATE STATISTICS on each listed table in turn. A failure on one table propagates
        /// and skips the rest, and the elapsed seconds are logged at the end.
        /// </summary>
        public static void ForceUpdateStatistics()
        {
            string[] names = new string[] { "activitylog", "baserates", "companies", "containers", 
					"entityhistory", "invoices", "jobschedule","lineitems","linker", 
					"metaattributes","packageproductlink","paymentaccounts","products", 
					"ratematrix","ratetypes","revenueaccounts", "taxes",
					"taxmatrix","taxplans","taxplanstaxeslink", "templates","transactions",
					"userlinks", "users" };

            DateTime before = DateTime.Now;
            Log.InfoFormat("[{0}] Forcing update statistics", before);
            foreach (string name in names)
            {
                Db.Run("update statistics " + name);
            }
            Log.InfoFormat("[{0}] Finished forcing update statistics (took {1} seconds)", DateTime.Now, DateTime.Now.Subtract(before).TotalSeconds);
        }

        /// <summary>
        /// Stores the date range covered by the rate and tax matrices. max is raised to at least
        /// today plus the MatrixPopulationInterval in days, while min is stored as given. Example:
        /// with an interval of 365 and an earlier max, max becomes today plus 365 days.
        /// </summary>
        public static void SetMinMaxMatrixDate(StateToken token, DateTime min, DateTime max)
        {
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token,
                MetaCategory.ServerSettings));

            MetaAttribute setting = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MatrixPopulationInterval);
            int IntervalToUse = setting.NumberValueInt;

            max = CollectionHelper.Max(max, DateTime.Now.Date.AddDays(IntervalToUse));

            // When the "speedup" app setting is present, both bounds are replaced: min with a
            // fixed parsed date and max with now plus six months.
            if (ConfigurationManager.AppSettings["speedup"] == "speedup")
            {
                min = Str.ParseDateTimeInvariant("5/1/06");
                max = DateTime.Now.AddMonths(6);
            }

            setting = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MinDateInMatrixes);
            setting.DateTimeValue = min;

            setting = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_MaxDateInMatrixes);
            setting.DateTimeValue = max;

            records.Save();
        }

        /// <summary>
        /// Stores the room and rate management types by enum name, for GetScenario to read back.
        /// </summary>
        public static void SetManagementTypes(StateToken token, ManagementType roomManagementType, ManagementType rateManagementType)
        {
            MetaAttributeCollection records = MetaAttributeCollection.Get(
                new MetaAttributeCollection.Criteria(token, MetaCategory.ServerSettings));

            MetaAttribute setting = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_RoomManagementType);
            setting.StringValue = roomManagementType.ToString();

            setting = GetSetting(token, records, MetaCategory.ServerSettings, MetaNames.ServerSettings_RateManagementType);
            setting.StringValue = rateManagementType.ToString();

            records.Save();
        }

        /// <summary>
        /// The rate management type decides first. Rates not by room type give 1 whatever the room
        /// type is. Rates by room type give 3 when rooms are also by room type, and 2 otherwise.
        /// </summary>
        public static int DetermineScenario(ManagementType roomManagementType, ManagementType rateManagementType)
        {
            if (rateManagementType == ManagementType.ByRoomType)
            {
                if (roomManagementType == ManagementType.ByRoomType)
                {
                    return 3;
                }
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Reads the first StringValue found for each setting name, with no category or account
        /// filter, and parses it back into the enum.
        /// </summary>
        public static int GetScenario(IDbTransaction trans)
        {
            string roomString = Db.SelectString("select StringValue from metaattributes where name = '" + MetaNames.ServerSettings_RoomManagementType + "'");
            string rateString = Db.SelectString("select StringValue from metaattributes where name = '" + MetaNames.ServerSettings_RateManagementType + "'");

            return DetermineScenario(Str.ToEnum<ManagementType>(roomString), Str.ToEnum<ManagementType>(rateString));
        }

        /// <summary>
        /// For each listed table, drops any existing UpdatePAID trigger and creates it again. The
        /// drop is tried up to ten times, three seconds apart, and the last failure is rethrown.
        /// The new trigger fills PAID from the fractional digits of the row's ID on insert or when
        /// ID changes.
        /// </summary>
        public static void CreatePAIDTriggers(NestedProgressReport progress)
        {
            string[] Tables = new string[] {"ActivityLog",
				"BaseRates",
				"Companies",
            "EntityHistory",
				"Invoices",
					"JobSchedule",
				"LineItems",
				"MetaAttributes",
				"PaymentAccounts",
				"Seasons",
				"Products",
				"RateMatrix",
				"RateTypes",
				"RevenueAccounts",
				"Taxes",
				"TaxMatrix",
				"TaxPlans",
				"Transactions",
				"Users",
            "Templates",
            "Containers"};

            if (progress != null)
            {
                progress.SetWork(Tables.Length);
            }
            // Only the first table logs "Trigger Creation".
            bool verbose = true;
            foreach (string tableName in Tables)
            {
                string triggerName = tableName + "UpdatePAID";
                int retries = 0;
                int maxretries = 10;
                bool success = false;
                while (retries < maxretries && !success)
                {
                    try
                    {
                        if (verbose)
                        {
                            Log.Info("Trigger Creation");
                        }
                        Db.Run("IF EXISTS (SELECT name FROM sysobjects WHERE name = '" + triggerName + "' AND type = 'TR') DROP TRIGGER " + triggerName);
                        success = true;
                    }
                    catch (Exception e)
                    {
                        Log.Info("Failed - " + e.Message);
                        if (retries == maxretries - 1)
                        {
                            throw;
                        }
                        Thread.Sleep(3000);
                        Log.Info("Retry number " + retries.ToString());
                    }
                    retries++;
                }
                verbose = false;

                // Trace for ID 12345.42: STR gives "12345.4200000000", the digits after the dot
                // are "4200000000", reversed they are "0000000024", cast to bigint they are 24,
                // and reversed back they are "42" with trailing blanks, which converts to PAID 42.
                // SET NOCOUNT ON keeps the trigger's UPDATE from returning row counts to the
                // caller.
                string sql = @"
					CREATE TRIGGER " + triggerName + " ON " + tableName + @"
                    FOR INSERT, UPDATE
                    AS
	                    SET NOCOUNT ON
	                    IF NOT UPDATE(ID)
		                    RETURN
                    	
	                    DECLARE @PAID INT	
						--1. convert to string with many trailing zeros
						--2. find index of . in the string
						--3. retrieve the portion of the string following the .
						--4. reverse this portion, so that the zeros are leading
						--5. cast to big integer (only goal: to remove the leading zeros)
						--6. cast back to string
						--7. reverse it so that its orientation is back to the original
	                    UPDATE " + tableName + @" SET PAID = 
						reverse(str(cast (reverse(substring(STR(I.ID, 16, 16), CHARINDEX('.', STR(I.ID, 16, 16))+1, 16)) as bigint)))
	                    FROM " + tableName + @" T JOIN Inserted I ON T.ID = I.ID";

                Db.Run(sql);

                if (progress != null)
                {
                    progress.Tick();
                }
            }
        }

        /// <summary>
        /// Creates and saves the company that holds the activation key, after applying
        /// AutoCorrectRules to it.
        /// </summary>
        private static Company CreateDefaultCompany(string activationKey, StateToken state)
        {
            Company c = Company.New(state);
            c.ActivationKey = activationKey;
            c.AutoCorrectRules();
            c.Save();
            return c;
        }

        /// <summary>
        /// With updateExisting false, a row that already exists is left alone. Otherwise the row is
        /// found or added and the value is written to the column that matches its exact runtime
        /// type. A long, double or any other type matches no branch and throws
        /// UnsupportedMetaAttributeTypeException.
        /// </summary>
        private static void Set(bool updateExisting, StateToken state, MetaAttributeCollection settings, MetaCategory category, string name, object value)
        {
            MetaAttribute attr = settings.FindByCategoryAndName(state.PortalAccountId, category, name);
            if (attr != null && !updateExisting)
                return;

            if (attr == null)
                attr = GetSetting(state, settings, category, name);

            bool found = false;
            if (value is string)
            {
                attr.StringValue = (string)value;
                found = true;
            }
            if (value is int)
            {
                attr.NumberValueInt = (int)value;
                found = true;
            }
            if (value is bool)
            {
                attr.BoolValue = (bool)value;
                found = true;
            }
            if (value is decimal)
            {
                attr.NumberValue = (decimal)value;
                found = true;
            }
            if (value is DateTime)
            {
                attr.DateTimeValue = (DateTime)value;
                found = true;
            }

            if (!found)
            {
                throw new UnsupportedMetaAttributeTypeException(value.GetType());
            }
        }

        /// <summary>
        /// Returns the row with this category and name for the token's account; if there is none,
        /// it adds a new one to the collection with the name and category filled in. The new row is
        /// written only when the collection is saved.
        /// </summary>
        private static MetaAttribute GetSetting(StateToken state, MetaAttributeCollection settings, MetaCategory category, string name)
        {
            MetaAttribute attr = settings.FindByCategoryAndName(state.PortalAccountId, category, name);
            if (attr == null)
            {
                attr = settings.AddNew(state);
                attr.Name = name;
                attr.Category = category.ToString();
            }
            return attr;
        }

        /// <summary>
        /// Finds the Enumerators row whose name is the field type and whose Ordinal matches, or
        /// adds one. It then always resets the row: NumberValueInt equals the ordinal, the text is
        /// "[hidden]" and the status is Inactive. Example: CustomUserFieldType with ordinal 3 gives
        /// Ordinal 3 and NumberValueInt 3.
        /// </summary>
        private static MetaAttribute CreateOrUpdateCustomField(StateToken state, MetaAttributeCollection settings, EnumeratorType fieldType, int ordinal)
        {
            MetaAttribute attr = null;

            foreach (MetaAttribute found in settings)
            {
                if (found.Category.Equals(MetaCategory.Enumerators.ToString())
                    && found.Name.Equals(fieldType.ToString())
                    && found.Ordinal == ordinal)
                {
                    attr = found;
                    break;
                }
            }

            if (attr == null)
            {
                attr = settings.AddNew(state);
            }

            attr.Name = fieldType.ToString();
            attr.Category = MetaCategory.Enumerators.ToString();
            attr.Ordinal = ordinal;
            attr.NumberValueInt = ordinal;
            attr.StringValue = "[hidden]";
            attr.Status = Status.Inactive;

            return attr;
        }

        /// <summary>
        /// Matches on name alone, in any category. A row created here is a new JobFiles attribute
        /// that is neither added to records nor saved.
        /// </summary>
        private static MetaAttribute GetMetaAttribute(StateToken state, MetaAttributeCollection records, string fileName)
        {
            foreach (MetaAttribute attr in records)
            {
                if (attr.Name.Equals(fileName))
                {
                    return attr;
                }
            }

            MetaAttribute newMeta = MetaAttribute.New(state);
            newMeta.Category = MetaCategory.JobFiles.ToString();
            newMeta.Name = fileName;

            return newMeta;
        }

        /// <summary>
        /// Skips portal account 0; for any other account it adds the missing system jobs, then
        /// reschedules the stale or failed ones.
        /// </summary>
        public static void ScheduleRequiredNightlyJobsIfMissing(StateToken token)
        {
            if (token.PortalAccountId > 0)
            {
                CreateMissingSystemJobs(token);
                RescheduleFailedSystemJobs(token);
            }
        }

        /// <summary>
        /// Each system job is created only if no job with its name exists. They start tomorrow at
        /// 03:00 and 01:00 local time; a run in the afternoon schedules both for the next morning.
        /// </summary>
        private static void CreateMissingSystemJobs(StateToken token)
        {
            Job job;
            if (Job.Get(Job.PmsJobs.PopulateRatesAndTaxes.ToString()) == null)
            {
                job = Job.New(token);
                job.Name = Job.PmsJobs.PopulateRatesAndTaxes.ToString();
                job.Type = Job.JobType.PmsOnly;
                job.ExecuteDate = DateTime.Now.Date.AddDays(1).AddHours(3);
                job.Save();
            }

            if (Job.Get(Job.PmsJobs.SendScheduledEmails.ToString()) == null)
            {
                job = Job.New(token);
                job.Name = Job.PmsJobs.SendScheduledEmails.ToString();
                job.Type = Job.JobType.PmsOnly;
                job.ExecuteDate = DateTime.Now.Date.AddDays(1).AddHours(1);
                job.Save();
            }
        }

        private static void RescheduleFailedSystemJobs(StateToken token)
        {
            Log.Debug("RescheduleFailedSystemJobs is starting.");

            string[] jobNames = { Job.PmsJobs.PopulateRatesAndTaxes.ToString(), Job.PmsJobs.SendScheduledEmails.ToString() };

            JobCollection systemJobs = JobCollection.Get(new JobCollection.JobStatusCriteria(token.PortalAccountId, jobNames));
            if (systemJobs.Count < jobNames.Length)
            {
                Log.Debug("Found only " + systemJobs.Count + " system jobs. Expected to find: " + Str.CommaSeparatedList(jobNames));
            }

            foreach (Job job in systemJobs)
            {
                if (job.Status != Job.JobStatus.Scheduled)
                {
                    Log.Debug("Checking job #" + job.ID + " " + job.Name + " with latest ExecuteDate of " + job.ExecuteDate + " and status=" + job.Status.ToString());

                    // We will just reschedule any job that did not run today, or failed, without checking the delta in schedule
                    // but we will now require that it ran today or yesterday, to avoid rescheduling a bunch of old jobs after the db has been offline for a while.
                    if (job.ExecuteDate < DateTime.Today.AddHours(-49))
                    {
                        Log.Debug("Job #" + job.ID + " " + job.Name + " has the last execute date that is too old: " + job.ExecuteDate.ToShortDateString() + ". Rescheduling...");
                        
                        // The shift is whole days, so the job keeps its time of day. Example: an
                        // ExecuteDate five days ago at 03:00 moves to today at 03:00 and is given
                        // the status Failed.
                        int currentDaysDifference = DateTime.Today.Subtract(job.ExecuteDate.Date).Days;
                        DateTime nextRescheduleDate = job.ExecuteDate.AddDays(currentDaysDifference);

                        job.ChangeStatusAndReschedule(Job.JobStatus.Failed, nextRescheduleDate, token);
                    }
                    else if (job.Status == Job.JobStatus.Failed)
                    {
                        Log.Debug("Job #" + job.ID + " " + job.Name + " has failed on " + job.ExecuteDate.ToShortDateString() + ". Rescheduling...");
                        // A recent failed job is scheduled again at its own ExecuteDate. Recent
                        // jobs in any other status that is not Scheduled are left as they are.
                        job.ChangeStatusAndReschedule(Job.JobStatus.Scheduled, job.ExecuteDate, token);
                    }
                }
                else
                {
                    Log.Debug("Job #" + job.ID + " " + job.Name + " is scheduled to execute on " + job.ExecuteDate.ToShortDateString() + ", which makes us so happy.");
                }
            }

            Log.Debug("RescheduleFailedSystemJobs is finished.");
        }

        /// <summary>
        /// Sets the private _id field by reflection to the number "1.{PAID}", so the PAID trigger
        /// derives the account from it. Example: PAID 42 gives ID 1.42. This depends on User having
        /// a private instance field named exactly _id.
        /// </summary>
        public static void CreateSystemUser(StateToken token)
        {
            User systemUser = User.New(token);
            FieldInfo id = systemUser.GetType().GetField("_id", BindingFlags.NonPublic | BindingFlags.Instance);
            id.SetValue(systemUser, double.Parse(string.Format("1.{0}", token.PortalAccountId), System.Globalization.CultureInfo.InvariantCulture));

            systemUser.LastName = "System";
            systemUser.Type = UserType.System;
            systemUser.Save();
        }

        /// <summary>
        /// Creates the Innkeeper-type administrator account for companyId, with fixed initial login
        /// values.
        /// </summary>
        private static void CreateDefaultUser(StateToken state, double companyId)
        {
            User newUser = User.New(state);
            newUser.Type = UserType.Innkeeper;
            newUser.LastName = "Administrator";
            newUser.LoginName = "Administrator";
            newUser.Password = "password";
            newUser.CompanyID = companyId;
            newUser.Save();
        }

        /// <summary>
        /// Gives each of these tables one row with Dummy 'X' if it is empty. Running it again adds
        /// nothing, and PingDatabaseConnection counts rows in Dual.
        /// </summary>
        public static void PopulateTables()
        {
            string[] Tables = new string[] {
					"Dual",
					"LockGlobal",
					"LockMetaAttributes",
					"LockReports"};

            foreach (string table in Tables)
            {
                if (Db.SelectInteger("SELECT count(*) FROM " + table) == 0)
                {
                    Db.Run("INSERT INTO " + table + "( Dummy ) VALUES( 'X' )");
                }
            }
        }

        /// <summary>
        /// Returns the run_value column, the fifth column of sp_configure's result, for the option
        /// named by the NameAttribute on the parameter. Advanced options are turned on for the
        /// query and off afterwards. Any error is logged and returns the text "-1".
        /// </summary>
        public static String GetDatabaseConfigValue(DbConfig parameter)
        {
            try
            {
                string outstr = null;
                Db.Run("exec sp_configure 'Show Advanced Options',1;reconfigure");

                using (IDataReader sqlDataReader = Db.ExecuteReader(string.Format("exec sp_configure '{0}'", NameAttribute.GetValue(parameter))))
                {
                    while (sqlDataReader.Read())
                    {
                        sqlDataReader.GetValue(0);
                        sqlDataReader.GetValue(1);
                        sqlDataReader.GetValue(2);
                        sqlDataReader.GetValue(3);
                        outstr = sqlDataReader.GetValue(4).ToString();
                    }
                }

                Db.Run("sp_configure 'Show Advanced Options',0;reconfigure");
                return outstr;
            }
            catch(Exception e)
            {
                Log.Error("Non-Fatal user access error:", e);
                return "-1";
            }
        }

        /// <summary>
        /// Only a value that parses as an int reaches the SQL, and the parsed number is what gets
        /// formatted into it. The final RECONFIGURE also applies the value set just before it.
        /// Errors are logged and not rethrown.
        /// </summary>
        public static void UpdateDatabaseConfigValue(DbConfig parameter, string value)
        {
            try
            {
                Log.DebugFormat("UpdateDatabaseConfigValue with value: {0}", value);

                int configValue;
                if (!int.TryParse(value, out configValue))
                {
                    Log.ErrorFormat("Non-Fatal user access error: invalid configuration value {0}", value);
                    return;
                }
                
                Db.Run("exec sp_configure 'Show Advanced Options',1;reconfigure");
                Db.Run(string.Format("exec sp_configure '{0}', {1}", NameAttribute.GetValue(parameter), configValue));
                Db.Run("sp_configure 'Show Advanced Options',0;reconfigure");
            }
            catch (Exception e)
            {
                Log.Error("Non-Fatal user access error:", e);
            }
        }

        /// <summary>
        /// Case-insensitive match against every configured demo key.
        /// </summary>
        public static bool IsDemoDatabase(string activationKey)
        {
            foreach (string key in Defaults.Pms.InitializationSettings.DemoActivationKeys)
            {
                if (key.ToUpper().Equals(activationKey.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }

        public static void CompressAllEntityHistoryForPaid(int pPaid, int pStartingSerialNumber)
        {
            CompressAllEntityHistoryForPaid(pPaid, pStartingSerialNumber, 0);
        }

        /// <summary>
        /// Rewrites the EntityBlob of each history row for one account, from a starting serial
        /// number up to the account's highest serial. Rows that fail to load are logged and
        /// skipped, and an optional delay is added after each update.
        /// </summary>
        public static void CompressAllEntityHistoryForPaid(int pPaid, int pStartingSerialNumber, int pDelayBetweenUpdatesMs)
        {
            List<int> processedSerialNumbers = new List<int>();

            int currentSerialNumber = pStartingSerialNumber;
            int lastSerialNumber = Db.SelectInteger(string.Format("select max(SerialNumber) from EntityHistory where paid={0}", pPaid));

            EntityHistory currentEH;

            Log.InfoFormat("Going to process up to {0} records ({1} through {2}). Starting compression scan for paid {3}...", lastSerialNumber - currentSerialNumber, currentSerialNumber, lastSerialNumber, pPaid);
            Console.WriteLine("{4} Going to process up to {0} records ({1} through {2}). Starting compression scan for paid {3}...", lastSerialNumber - currentSerialNumber, currentSerialNumber, lastSerialNumber, pPaid, DateTime.Now);

            int everyNRecords = 1000;

            for (int i = currentSerialNumber; i <= lastSerialNumber; i++)
            {
                Log.InfoFormat("Looking for EH starting with SerialNumber {0}", i);
                // The loop variable jumps to the next existing serial for the account. Example:
                // with serials 10, 15 and 40 and a start of 1, i becomes 10, then 15 after i++
                // gives 11, then 40, and the loop stops after 41.
                i = Db.SelectInteger(string.Format("select min(serialnumber) FROM EntityHistory WHERE SerialNumber >= {0} and Paid = {1}", i, pPaid));
                EntityHistoryCollection batch = null;
                try
                {
                    batch = EntityHistoryCollection.Get(
                        new EntityHistoryCollection.HistoryLookupBySerialNumberCriteria(i));
                }
                catch (Exception loopExc)
                {
                    Log.ErrorFormat("Problem getting EntityHistoryCollection for SerialNumber {0}", i);
                    Log.ErrorFormat("Exception: {0}", loopExc.Message);
                    if (loopExc.InnerException != null)
                    {
                        Log.ErrorFormat("Inner Exception: {0}", loopExc.InnerException.Message);
                        if (loopExc.InnerException.InnerException != null)
                        {
                            Log.ErrorFormat("Inner Exception: {0}", loopExc.InnerException.InnerException.Message);
                        }
                    }
                }

                if (batch == null || batch.Count < 1)
                    continue;

                currentEH = batch[0];

                // Logs when the processed count is 1, 1001, 2001 and so on.
                if (processedSerialNumbers.Count%everyNRecords == 1)
                    Log.InfoFormat("Saving EH {0}. (we're only logging once per {1} records)", currentEH.SerialNumber, everyNRecords);

                // The blob is regenerated from the loaded entity and written back with parameters.
                byte[] blob = EntityHistory.GenerateEntityBlob(currentEH.Entity);

                string sql = "UPDATE EntityHistory SET EntityBlob = @Entity WHERE SerialNumber = @SerialNumber";

                Db.Run(null, sql,
                    DbParam.IntegerIn("@SerialNumber", currentEH.SerialNumber),
                    DbParam.BlobIn("@Entity", blob));

                processedSerialNumbers.Add(currentEH.SerialNumber);
                
                if (pDelayBetweenUpdatesMs > 0)
                {
                    Thread.Sleep(pDelayBetweenUpdatesMs);
                }
            }

            if (processedSerialNumbers.Count > 0)
            {
                Log.InfoFormat("Processed {0} records", processedSerialNumbers.Count);
                Console.WriteLine("{0} Processed {1} records",DateTime.Now, processedSerialNumbers.Count);
            }
        }

        /// <summary>
        /// Copies the table into a global temporary table, drops it, and recreates it with SELECT
        /// INTO, which carries over columns and data but not indexes, constraints or triggers. Any
        /// failure is logged and returns false.
        /// </summary>
        public static bool RebuildTableInDb(string pTableName)
        {
            try
            {
                Db.Run(null, string.Format("select * into ##{0}Backup from {0}", pTableName));

                Db.Run(null, string.Format("drop table {0}", pTableName));

                Db.Run(null, string.Format("select * into {0} from ##{0}Backup", pTableName));

                Db.Run(null, string.Format("drop table ##{0}Backup", pTableName));

                return true;
            }
            catch(Exception e1)
            {
                Log.ErrorFormat("Problem when trying to rebuild {0}. Error: {1}", pTableName, e1.Message);
                if (e1.InnerException != null)
                {
                    Log.ErrorFormat("More details: {0}", e1.InnerException.Message);
                }

                return false;
            }
        }

        /// <summary>
        /// Moves the account's rows out to XML files, deletes what is left for that account,
        /// bulk-imports the files and shrinks the database. stepCount records which step failed for
        /// the log; failures return false instead of throwing.
        /// </summary>
        public static bool RebuildTableUsingFileSystem(string pTableName, string pIdColumnName, int pPaid)
        {
            int stepCount = 1;

            using (DbContext context = new DbContext(new DbInstance { CommandTimeout = 1200 }))
            {
                try
                {
                    Log.DebugFormat("RebuildTableUsingFileSystem({0}, {1}). Step 1. Serializing table records to disk.", pTableName, pIdColumnName);
                    // The id column name is used as the ORDER BY of the batched export, and the
                    // export also deletes each batch once it has been written.
                    SerializeTableRecordsToDisk(pTableName, pIdColumnName, pPaid);

                    stepCount++;
                    Log.DebugFormat("RebuildTableUsingFileSystem({0}, {1}). Step 2. Deleting table records. ", pTableName, pIdColumnName);
                    // Deletes only the rows for pPaid.
                    Db.Run(null, string.Format("delete from {0} where paid={1}", pTableName, pPaid));
                    
                    stepCount++;
                    Log.DebugFormat("RebuildTableUsingFileSystem({0}, {1}). Step 3. Import serialized records from disk.", pTableName, pIdColumnName);
                    ImportSerializedRecordsFromDisk(pTableName);
                    
                    stepCount++;
                    Log.DebugFormat("RebuildTableUsingFileSystem({0}, {1}). Step 4. Shrinking database.", pTableName, pIdColumnName);
                    ShrinkDatabase();

                    stepCount++;
                    Log.DebugFormat("RebuildTableUsingFileSystem({0}, {1}). Complete.", pTableName, pIdColumnName);

                    return true;
                }
                catch (Exception e1)
                {
                    Log.ErrorFormat("Problem in step {2} when trying to rebuild {0}. Error: {1}", pTableName, e1.Message, stepCount);
                    if (e1.InnerException != null)
                    {
                        Log.ErrorFormat("More details: {0}", e1.InnerException.Message);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Loads the schema saved by SerializeTableRecordsToDisk and bulk-copies each .xml file
        /// into the table, deleting each file after it is imported. The .xsd file does not end in
        /// "xml", so it is skipped and left behind.
        /// </summary>
        private static void ImportSerializedRecordsFromDisk(string pTableName)
        {
            string tempDirectoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pTableName);
            Log.DebugFormat("ImportSerializedRecordsFromDisk({0}). Temp directory: {1}", pTableName, tempDirectoryPath);

            if (!Directory.Exists(tempDirectoryPath))
            {
                Log.WarnFormat("ImportSerializedRecordsFromDisk: temp dir doesn't exist: {0}", tempDirectoryPath);
                return;
            }

            DataTable dt = new DataTable();
            dt.ReadXmlSchema(Path.Combine(tempDirectoryPath, pTableName + ".xsd"));

            // SqlBulkCopy maps columns by position by default, so the schema column order has to
            // match the table.
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(Db.Instance.DATABASE_CONNECTION_STRING))
            {
                bulkCopy.DestinationTableName = pTableName;

                String[] filePaths = Directory.GetFiles(tempDirectoryPath);
                DateTime[] creationTimes = new DateTime[filePaths.Length];

                for (int i = 0; i < filePaths.Length; i++)
                {
                    creationTimes[i] = new FileInfo(filePaths[i]).CreationTime;
                }

                // Files are ordered by creation time, not by name, because a name sort would put
                // "T-10.xml" before "T-2.xml"; creation time follows the order in which the
                // batches were written.
                Array.Sort(creationTimes, filePaths); //Sorting filenames after their creation times

                Log.DebugFormat("Files ordered by creation time");
                for (int i = 0; i < filePaths.Length; i++)
                {
                    Log.DebugFormat("{0}: {1}", creationTimes[i], filePaths[i]);
                }

                foreach (string filePath in filePaths)
                {
                    if (filePath.EndsWith("xml", true, System.Globalization.CultureInfo.CurrentCulture))
                    {
                        Log.InfoFormat("Importing file {0}", filePath);
                        dt.Rows.Clear();
                        dt.ReadXml(filePath);
                        bulkCopy.WriteToServer(dt);
                        File.Delete(filePath);
                        Log.InfoFormat("File contents from {0} saved.", filePath);
                    }
                    else
                    {
                        Log.DebugFormat("skipping import of file ({0}) because it does not end in .xml", filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the account's rows in batches of 10000: it selects the top rows in sort order,
        /// writes them to file N, deletes those same rows by ID, and repeats until a query returns
        /// nothing. Example: 25000 rows give files 1, 2 and 3 with 10000, 10000 and 5000 rows. The
        /// table needs an ID column.
        /// </summary>
        private static void SerializeTableRecordsToDisk(string pTableName, string pSortExpression, int pPaid)
        {
            bool schemaWasWrittenToDisk = false;

            string tempDirectoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pTableName);
            string tableFileNameMask = Path.Combine(tempDirectoryPath, pTableName + "-");

            if (!Directory.Exists(tempDirectoryPath))
            {
                Directory.CreateDirectory(tempDirectoryPath);
            }

            int lastFetchedRecordCount = 1;
            int fileNameIndex = 1;

            while (lastFetchedRecordCount > 0)
            {
                DataTable dt = new DataTable(pTableName);
                string query = string.Format("select top {0} * from {1} where paid={2} order by {3}", 10000, pTableName, pPaid, pSortExpression);
                Db.Select(dt, query);

                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    lastFetchedRecordCount = dt.Rows.Count;

                    // The schema is written once, from the first non-empty batch.
                    if (!schemaWasWrittenToDisk)
                    {
                        dt.WriteXmlSchema(Path.Combine(tempDirectoryPath, pTableName + ".xsd"));
                        schemaWasWrittenToDisk = true;
                    }
                    dt.WriteXml(tableFileNameMask + fileNameIndex + ".xml", false);
                    fileNameIndex++;

                    // The delete uses the same TOP and ORDER BY as the select, so the rows removed
                    // are the batch that was just written.
                    String sql = string.Format("delete from {1} where ID in (select top {0} ID from {1} where paid={2} order by {3})", 10000, pTableName, pPaid, pSortExpression);
                    Db.Run(sql);
                }
                else
                {
                    lastFetchedRecordCount = 0;
                }
            }
        }

        /// <summary>
        /// Rewrites the account's EntityHistory rows in LocalTime, ID order, shrinking the database
        /// between the steps. The 1200-second timeout is put back after the try/catch on every
        /// path, because the catch does not rethrow.
        /// </summary>
        public static bool ReorderEntityHistoryTableUsingFileSystem(int pPaid)
        {
            int timeoutbackup = Db.Instance.CommandTimeout;
            bool outcome = false;
            Db.Instance.CommandTimeout = 1200;

            int stepCount = 1;
            try
            {
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Serializing table records to disk.", stepCount);
                SerializeTableRecordsToDisk("EntityHistory", "LocalTime, ID", pPaid);

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Shrinking database (first pass).", stepCount);
                ShrinkDatabase();

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Deleting table records. ", stepCount);
                Db.Run(null, string.Format("delete from {0} where paid={1}", "EntityHistory", pPaid));

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Shrinking database (second pass).", stepCount);
                ShrinkDatabase(); //Often, we need to call the shrink twice

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Import serialized records from disk.", stepCount);
                ReinsertSerializedEntityHistoryRecordsFromDisk();

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Step {0}. Shrinking database (last pass).", stepCount);
                ShrinkDatabase();

                stepCount++;
                Log.DebugFormat("ReorderEntityHistoryTableUsingFileSystem(). Complete.");
                outcome = true;
            }
            catch(Exception e1)
            {
                Log.ErrorFormat("Problem in step {1} when trying to rebuild EH. Error: {0}", e1.Message, stepCount);
                if (e1.InnerException != null)
                {
                    Log.ErrorFormat("More details: {0}", e1.InnerException.Message);
                }
            }

            Db.Instance.CommandTimeout = timeoutbackup;

            return outcome;
        }

        /// <summary>
        /// Inserts each saved history row one by one. The numbers and timestamps are formatted with
        /// InvariantCulture, for example an ID of 12.5 becomes "12.5" and a LocalTime becomes
        /// "yyyy-MM-ddTHH:mm:ss.fff", so the server parses them the same way on any machine
        /// culture. The table name and blob are passed as parameters.
        /// </summary>
        private static void ReinsertSerializedEntityHistoryRecordsFromDisk()
        {
            string tempDirectoryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntityHistory");
            Log.DebugFormat("ImportSerializedRecordsFromDisk({0}). Temp directory: {1}", "EntityHistory", tempDirectoryPath);

            if (!Directory.Exists(tempDirectoryPath))
            {
                Log.WarnFormat("ImportSerializedRecordsFromDisk: temp dir doesn't exist: {0}", tempDirectoryPath);
                return;
            }

            DataTable dt = new DataTable();
            dt.ReadXmlSchema(Path.Combine(tempDirectoryPath, "EntityHistory.xsd"));

            String[] filePaths = Directory.GetFiles(tempDirectoryPath);
            DateTime[] creationTimes = new DateTime[filePaths.Length];

            for (int i = 0; i < filePaths.Length; i++)
            {
                creationTimes[i] = new FileInfo(filePaths[i]).CreationTime;
            }

            Array.Sort(creationTimes, filePaths); //Sorting filenames after their creation times

            Log.DebugFormat("Files ordered by creation time");
            for (int i = 0; i < filePaths.Length; i++)
            {
                Log.DebugFormat("{0}: {1}", creationTimes[i], filePaths[i]);
            }

            foreach (string filePath in filePaths)
            {
                if (filePath.EndsWith("xml", true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    Log.InfoFormat("Importing file {0}", filePath);

                    dt.Rows.Clear();
                    dt.ReadXml(filePath);

                    foreach (DataRow r in dt.Rows)
                    {
                        string sql = string.Format(System.Globalization.CultureInfo.InvariantCulture, "insert into EntityHistory (id, paid, tablename, recordid, batchid, localtime, portaltime, entityblob) values ({0}, {1}, @TableName, {2}, {3}, '{4:yyyy-MM-ddTHH:mm:ss.fff}', '{5:yyyy-MM-ddTHH:mm:ss.fff}', @EntityBlob)",
                            r["ID"], r["PAID"], r["RecordID"], r["BatchID"], r["LocalTime"], r["PortalTime"]);
                        Db.Run(sql, DbParam.StringIn("@TableName", r["TableName"].ToString()), DbParam.BlobIn("@EntityBlob", (byte[])r["EntityBlob"]));
                    }

                    File.Delete(filePath);
                    Log.InfoFormat("File contents from {0} saved.", filePath);
                }
                else
                {
                    Log.DebugFormat("skipping import of file ({0}) because it does not end in .xml", filePath);
                }
            }
        }

        /// <summary>
        /// Carries out the maintenance command stored in the MaintenanceJob attribute for id; the
        /// attribute name, set by CreatePortalMaintenanceJob, selects the case. It returns Success
        /// even when no attribute is found or the name matches no case.
        /// </summary>
        public static Job.JobExecutionResult RunMaintenanceJob(double id, bool onPms, StateToken token)
        {
            MetaAttribute attr = MetaAttribute.Get(id, "MaintenanceJob", "");
            if (attr != null)
            {
                SerializableDictionary d = new SerializableDictionary(attr.XmlValue);
                Log.InfoFormat("Processing Maintenence Command {0} on {1}", attr.Name, onPms ? "PMS" : "Portal");
                switch (attr.Name)
                {
                    case "DeleteRateMatrixes":
                        // Runs on the PMS only. Intermediates takes priority over completeRemove,
                        // and with neither set, rates up to toDate are marked deleted through
                        // UpdateRates.
                        if (!onPms) break;
                        DateTime toDate = (DateTime)d["toDate"];
                        bool completeRemove = (bool)d["completeRemove"];
                        bool intermediates = (bool)d["intermediates"];
                        if (intermediates)
                        {
                            SerializableList portalList = new SerializableList();
                            string sql = string.Format("SELECT ID FROM RateMatrix WHERE PAID = {0}", token.PortalAccountId);
                            using (IDataReader sqlDataReader = Db.ExecuteReader(sql))
                            {
                                while (sqlDataReader.Read())
                                {
                                    double rateMatrixId = sqlDataReader.GetDouble(0);
                                    portalList.Add(rateMatrixId);
                                    DeleteIntermediateEntityHistories("RateMatrix", "RateMatrix", rateMatrixId);
                                    // The list is flushed after its 151st item. Example: 400 IDs
                                    // are queued as portal jobs of 151, 151 and 98.
                                    if (portalList.Count > 150)
                                    {
                                        CreateManagementJob(Job.MaintenenceJobs.DeleteMiddleEntityHistories, "RateMatrix", portalList, token);
                                        portalList = new SerializableList();
                                    }
                                }
                            }
                            if (portalList.Count > 0)
                            {
                                CreateManagementJob(Job.MaintenenceJobs.DeleteMiddleEntityHistories, "RateMatrix", portalList, token);
                            }
                        }
                        else if (completeRemove)
                        {
                            SerializableList idList = new SerializableList();
                            string sql = string.Format("SELECT ID FROM RateMatrix WHERE PAID = {0} AND Date <= '{1}'", token.PortalAccountId, toDate.ToString("yyyy-MM-dd"));
                            using (IDataReader sqlDataReader = Db.ExecuteReader(sql))
                            {
                                while (sqlDataReader.Read())
                                {   
                                    idList.Add(sqlDataReader.GetDouble(0));
                                    if (idList.Count > 150)
                                    {
                                        // Each batch of 151 is deleted locally and then queued for
                                        // the same deletion on the portal; the remainder is
                                        // handled after the loop.
                                        Db.Run(string.Format("DELETE FROM RateMatrix WHERE ID IN ({0})", Str.CommaSeparatedList(idList.Data)));
                                        CreateManagementJob(Job.MaintenenceJobs.DeleteObject, "RateMatrix", idList, token);
                                        idList = new SerializableList();
                                    }
                                }
                            }
                            if (idList.Count > 0)
                            {
                                Db.Run(string.Format("DELETE FROM RateMatrix WHERE ID IN ({0})", Str.CommaSeparatedList(idList.Data)));
                                CreateManagementJob(Job.MaintenenceJobs.DeleteObject, "RateMatrix", idList, token);
                            }
                        }
                        else
                        {
                            IDbTransaction trans = Db.BeginTransaction();
                            try
                            {
                                RateTypeCollection rateTypes = RateTypeCollection.Get(token);
                                // Starts one day after the smallest database date, uses the first
                                // rate type's ID with IncludeEveryRateType, and commits only if
                                // UpdateRates returns; the transaction is disposed either way.
                                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, ClientBusinessProcess.DatabaseInfo.SmallDateTimeMinValue.AddDays(1), toDate, null, rateTypes[0].ID)
                                    {
                                        StatusChange = RateMatrix.StatusChange.Delete,
                                        RateStatus = RateStatus.Deleted,
                                        IncludeInserts = false,
                                        IncludeEveryRateType = true,
                                        ProductIds = null
                                    }, trans);
                                Db.CommitTransaction(trans);
                            }
                            finally
                            {
                                if (trans != null)
                                {
                                    trans.Dispose();
                                }
                            }
                        }
                        break;
                    case "DeleteTemplates":
                        if (!onPms) break;
                        SerializableList deleteT = new SerializableList();
                        SerializableList deleteTMA = new SerializableList();
                        SerializableList notDeleteT = new SerializableList();
                        SerializableList notDeleteTMA = new SerializableList();
                        String lastType = "None";
                        String lastName = "None";
                        // Sorted so that the first row of each Type and Name is its highest
                        // revision. Example: revisions 3, 2 and 1 of one template keep 3 and
                        // delete 2 and 1, together with their TemplateBlob attributes and history.
                        using (IDataReader sqlDataReader = Db.ExecuteReader("SELECT Id, Type, Name, Revision FROM Templates ORDER BY Type, name, Revision DESC"))
                        {
                            while (sqlDataReader.Read())
                            {
                                double tId = sqlDataReader.GetDouble(0);
                                string tType = sqlDataReader.GetString(1);
                                string tName = sqlDataReader.GetString(2);
                                Dictionary<string, object> alert = new Dictionary<string, object>();
                                List<double> foundMetaIDs = new List<double>();
                                using (IDataReader sqlMetaAttribDataReader = Db.ExecuteReader("SELECT ID FROM MetaAttributes WHERE Category = 'TemplateBlob' and  RecordId = " + tId))
                                {
                                    while (sqlMetaAttribDataReader.Read())
                                    {
                                        foundMetaIDs.Add(sqlMetaAttribDataReader.GetDouble(0));
                                    }
                                }
                                alert["objectType"] = "Templates";
                                alert["objectId"] = tId;
                                if (lastType == tType && lastName == tName)
                                {
                                    DeleteObject("Templates", "Templates", tId);
                                    deleteT.Add(tId);
                                    foreach (double MAID in foundMetaIDs)
                                    {
                                        DeleteObject("MetaAttributes", "MetaAttributes", MAID);                                                                                
                                        deleteTMA.Add(MAID);
                                    }

                                }
                                else
                                {
                                    // The revision that is kept loses only its middle history
                                    // rows, and so do its blob attributes.
                                    DeleteIntermediateEntityHistories("Templates", "Templates", tId);
                                    notDeleteT.Add(tId);
                                    foreach (double MAID in foundMetaIDs)
                                    {
                                        DeleteIntermediateEntityHistories("MetaAttributes", "MetaAttributes", MAID);
                                        notDeleteTMA.Add(MAID);
                                    }
                                }
                                lastType = tType;
                                lastName = tName;
                            }
                        }
                        // Four portal jobs repeat the local work; CreateManagementJob skips any
                        // list that is empty.
                        CreateManagementJob(Job.MaintenenceJobs.DeleteObject, "Templates", deleteT, token);
                        CreateManagementJob(Job.MaintenenceJobs.DeleteObject, "MetaAttributes", deleteTMA, token);
                        CreateManagementJob(Job.MaintenenceJobs.DeleteMiddleEntityHistories, "Templates", notDeleteT, token);
                        CreateManagementJob(Job.MaintenenceJobs.DeleteMiddleEntityHistories, "MetaAttributes", notDeleteTMA, token);
                        break;
                    case "DeleteMiddleEntityHistories":
                        // Unlike the two cases above, these run on both PMS and portal; they
                        // accept a single objectId, a serialized objectList, or both.
                        if (d.ContainsKey("objectId"))
                        {
                            DeleteIntermediateEntityHistories((string)d["objectType"], (string)d["entityHistoryType"], (double)d["objectId"]);
                        }
                        if (d.ContainsKey("objectList"))
                        {
                            string stringObjectList = (string)d["objectList"];
                            SerializableList objectList = new SerializableList(stringObjectList);
                            foreach (object oId in objectList.Data)
                            {
                                DeleteIntermediateEntityHistories((string)d["objectType"], (string)d["entityHistoryType"], (double)oId);
                            }
                        }
                        break;
                    case "DeleteObject":
                        if (d.ContainsKey("objectId"))
                        {
                            DeleteObject((string)d["objectType"], (string)d["entityHistoryType"], (double)d["objectId"]);
                        }
                        if (d.ContainsKey("objectList"))
                        {
                            string stringObjectList = (string)d["objectList"];
                            SerializableList objectList = new SerializableList(stringObjectList);
                            DeleteObjects((string)d["objectType"], (string)d["entityHistoryType"], objectList);
                        }
                        break;

                }
            }
            return Job.JobExecutionResult.Success;
        }

        /// <summary>
        /// Builds the argument dictionary for a portal job, with entityHistoryType set to the same
        /// value as objectType, and does nothing for an empty list.
        /// </summary>
        private static void CreateManagementJob(Job.MaintenenceJobs jobType, string objectType, SerializableList list, StateToken token)
        {
            if (list.Count == 0) return;

            SerializableDictionary values = new SerializableDictionary();
            values["objectType"] = objectType;
            values["entityHistoryType"] = objectType;
            values["objectList"] = list.ToString();

            CreatePortalMaintenanceJob(jobType, values, token);
        }

        /// <summary>
        /// Deletes the record's EntityHistory rows first, then the record itself, from the
        /// bracket-quoted table.
        /// </summary>
        private static void DeleteObject(string objectType, string entityHistoryType, double objectId)
        {
            Log.InfoFormat("Delete {0} Object ID = {1}", objectType, objectId);
            List<DbParam> parameterList = new List<DbParam>();
            parameterList.Add(DbParam.StringIn("@TableName", entityHistoryType));
            parameterList.Add(DbParam.DoubleIn("@RecordId", objectId));
            string sql = "DELETE FROM EntityHistory WHERE RecordID = @RecordId AND TableName = @TableName";

            Db.Run(sql, parameterList.ToArray());

            sql = string.Format("DELETE FROM {0} WHERE ID = {1}", QuoteIdentifier(objectType), objectId);
            Db.Run(sql);
        }

        /// <summary>
        /// Doubles each closing bracket, as T-SQL requires inside a bracketed name. Example:
        /// "Rate]x" becomes "[Rate]]x]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static void DeleteObjects(string objectType, string entityHistoryType, SerializableList objectIds)
        {
            Log.InfoFormat("Delete {0} Object ID = List", objectType);
            List<DbParam> parameterList = new List<DbParam>();
            parameterList.Add(DbParam.StringIn("@TableName", entityHistoryType));


            // Every ID must be a double before the list is joined into SQL text; otherwise nothing
            // is deleted and InvalidCastException is thrown.
            foreach (object oId in objectIds.Data)
            {
                if (!(oId is double))
                {
                    throw new InvalidCastException("Object list contains a non-numeric identifier.");
                }
            }

            string allKeys = Str.CommaSeparatedList(objectIds.Data);
            string sql = "DELETE FROM EntityHistory WHERE  TableName = @TableName AND RecordID in (" + allKeys + ")";
            
            Db.Run(sql, parameterList.ToArray());

            sql = string.Format("DELETE FROM {0} WHERE ID IN ({1})", QuoteIdentifier(objectType), allKeys);
            Db.Run(sql);
        }

        /// <summary>
        /// Keeps the first and last history row for the record and deletes the rows between them.
        /// Example: IDs 1, 4, 7 and 9 lose 4 and 7; a record with one or two rows keeps them all.
        /// </summary>
        private static void DeleteIntermediateEntityHistories(string objectType, string entityHistoryType, double objectId)
        {
            Log.InfoFormat("Delete Intermediate entity Histories of {0} Object ID = {1}", objectType, objectId);
            List<DbParam> parameterList = new List<DbParam>();
            parameterList.Add(DbParam.StringIn("@TableName", entityHistoryType));
            parameterList.Add(DbParam.DoubleIn("@RecordId", objectId));
            
            string sql = @"DELETE FROM EntityHistory WHERE RecordID = @RecordId AND TableName = @TableName 
         AND ID != (SELECT MIN(id) FROM EntityHistory WHERE RecordID = @RecordId and TableName = @TableName) 
         AND ID != (SELECT MAX(id) FROM EntityHistory WHERE RecordID = @RecordId and TableName = @TableName)";
            Db.Run(sql, parameterList.ToArray());    
        }

        private static void CreatePortalMaintenanceJob(Job.MaintenenceJobs jobType, SerializableDictionary dictionary, StateToken token)
        {
            string values = "";
            foreach (string key in dictionary.Keys)
            {
                values += key + "=" + dictionary[key] + ";";
            }
        
            Log.InfoFormat("Creating portal job {0} Values = {1}", jobType, values);
            // The command key is added after the values are logged, so it does not appear in the
            // log line.
            dictionary["command"] = jobType.ToString();

            Job PortalJob = Job.New(token);
            PortalJob.Name = Job.PortalJobs.RunMaintenanceJob.ToString();
            PortalJob.Type = Job.JobType.PortalOnly;
            PortalJob.ExecuteDate = DateTime.Now.AddMinutes(2);
            MetaAttribute attr = MetaAttribute.New(token);
            attr.Category = "MaintenanceJob";
            attr.Name = jobType.ToString();
            // The attribute is linked to the job by the job's ID and saved before the job itself,
            // so the arguments exist by the time the job, set to run two minutes from now, is
            // picked up.
            attr.RecordID = PortalJob.ID;
            attr.XmlValue = dictionary.ToString();
            attr.Save();
            
            PortalJob.Save();
        }

        /// <summary>
        /// Stores the machine's current UTC offset, with daylight saving time included, as the
        /// decimal TimeZone setting along with the standard zone name, overwriting the default from
        /// CreateOrUpdatePmsSettings.
        /// </summary>
        public static void CheckTimezone(StateToken stateToken)
        {
            TimeZone zone = TimeZone.CurrentTimeZone;
            DateTime currentTime = DateTime.Now;
            Log.Error("timezone = " + zone.StandardName);

            TimeSpan diff = zone.GetUtcOffset(currentTime);
            // TimeSpan parts carry the sign, so an offset of -5:30 gives -5 + (-30 / 60) = -5.5.
            double offset = diff.Hours + diff.Minutes / 60d;

            MetaAttribute attr = MetaAttribute.Get(stateToken, MetaCategory.PropertySettings, MetaNames.PropertySettings_TimeZone);

            if (attr == null)
            {
                attr = MetaAttribute.New(stateToken);
                attr.Category = MetaCategory.PropertySettings.ToString();
                attr.Name = MetaNames.PropertySettings_TimeZone;
                attr.Ordinal = 0;
                
            }

            attr.NumberValue = (decimal)offset;
            attr.Save();

            // SetOrCreate writes the zone name whether or not the setting row already exists.
            MetaAttribute.SetOrCreate(stateToken, MetaCategory.PropertySettings, MetaNames.PropertySettings_TimeZoneName, zone.StandardName);
        }
    }
}
