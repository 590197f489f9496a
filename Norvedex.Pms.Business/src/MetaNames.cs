/*
 * Holds only string constants, grouped by category in alphabetical order of constant name. Apart
 * from the three constants commented below, each value is the constant's name without its category
 * prefix. Because they are const, each value is copied into calling code when that code is
 * compiled, so a changed value reaches only callers that are rebuilt. Rows already stored under
 * the old name are no longer matched by the new one. Some values appear in more than one category,
 * so a row name alone does not tell which category it came from.
 */
namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Names of the settings rows (MetaAttributes.Name) that DbHelper writes, each constant named
    /// Category_Name. The value is the name the settings classes read for that category (Settings.*,
    /// Norvedex.Common.CommonSettings, Norvedex.Common.Data.DbSettings); MetaAttributes.Name holds at most 30 characters.
    /// </summary>
    public static class MetaNames
    {
        /// <summary>
        /// There are eleven QuickBooksAccount4 names. The twelve Wc names after them repeat most of
        /// these, but they add Bank and UseCcNames, have no GCExpense, and write GCLiab where this
        /// group writes GCLiability.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccount4AR = "QuickBooksAccount4AR";
        public const string AccountingSettings_QuickBooksAccount4Cards = "QuickBooksAccount4Cards";
        public const string AccountingSettings_QuickBooksAccount4Cash = "QuickBooksAccount4Cash";
        public const string AccountingSettings_QuickBooksAccount4Checks = "QuickBooksAccount4Checks";
        public const string AccountingSettings_QuickBooksAccount4Deposits = "QuickBooksAccount4Deposits";
        public const string AccountingSettings_QuickBooksAccount4DirDeposits = "QuickBooksAccount4DirDeposits";
        public const string AccountingSettings_QuickBooksAccount4GCExpense = "QuickBooksAccount4GCExpense";
        /// <summary>
        /// This name is 29 characters long, one under the MetaAttributes.Name limit.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccount4GCLiability = "QuickBooksAccount4GCLiability";
        public const string AccountingSettings_QuickBooksAccount4GCPayments = "QuickBooksAccount4GCPayments";
        public const string AccountingSettings_QuickBooksAccount4Other = "QuickBooksAccount4Other";
        /// <summary>
        /// This name is 29 characters long.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccount4PrepaidLiab = "QuickBooksAccount4PrepaidLiab";
        public const string AccountingSettings_QuickBooksAccountWcAR = "QuickBooksAccountWcAR";
        public const string AccountingSettings_QuickBooksAccountWcBank = "QuickBooksAccountWcBank";
        public const string AccountingSettings_QuickBooksAccountWcCards = "QuickBooksAccountWcCards";
        public const string AccountingSettings_QuickBooksAccountWcCash = "QuickBooksAccountWcCash";
        public const string AccountingSettings_QuickBooksAccountWcChecks = "QuickBooksAccountWcChecks";
        public const string AccountingSettings_QuickBooksAccountWcDeposits = "QuickBooksAccountWcDeposits";
        /// <summary>
        /// This name is exactly 30 characters long, the most MetaAttributes.Name holds, so no
        /// longer name fits in this group.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccountWcDirDeposits = "QuickBooksAccountWcDirDeposits";
        public const string AccountingSettings_QuickBooksAccountWcGCLiab = "QuickBooksAccountWcGCLiab";
        public const string AccountingSettings_QuickBooksAccountWcGCPayments = "QuickBooksAccountWcGCPayments";
        public const string AccountingSettings_QuickBooksAccountWcOther = "QuickBooksAccountWcOther";
        /// <summary>
        /// This name is also exactly 30 characters long.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccountWcPrepaidLiab = "QuickBooksAccountWcPrepaidLiab";
        /// <summary>
        /// This is the only Wc name with no QuickBooksAccount4 counterpart besides Bank. It writes
        /// Cc where the name below writes CC.
        /// </summary>
        public const string AccountingSettings_QuickBooksAccountWcUseCcNames = "QuickBooksAccountWcUseCcNames";
        public const string AccountingSettings_QuickBooksUseCCSubAccounts = "QuickBooksUseCCSubAccounts";
        public const string AccountingSettings_RevenueRecognized = "RevenueRecognized";

        /// <summary>
        /// Two values in this group keep an underscore of their own. Only the first underscore in
        /// the constant name separates the category from the row name.
        /// </summary>
        public const string AutoEmailSettings_ResEmailIgnoreMarketFlag = "ResEmailIgnoreMarketFlag";
        /// <summary>
        /// This name is 29 characters long, as is ResReminder_DaysBeforeCheckin.
        /// </summary>
        public const string AutoEmailSettings_ResFollowUp_DaysAfterCheckout = "ResFollowUp_DaysAfterCheckout";
        public const string AutoEmailSettings_ResFollowUp_Enabled = "ResFollowUp_Enabled";
        public const string AutoEmailSettings_ResReminder_DaysBeforeCheckin = "ResReminder_DaysBeforeCheckin";
        public const string AutoEmailSettings_ResReminder_Enabled = "ResReminder_Enabled";

        /// <summary>
        /// The four Smtp values in this group are the same strings as the ServerSettings Smtp names
        /// at the end of the class. ServerSettings also has SmtpIsSSL, which this group lacks.
        /// </summary>
        public const string BookingEngineSettings_EvdaRiaDomainName = "EvdaRiaDomainName";
        public const string BookingEngineSettings_ReservationsBaseUrl = "ReservationsBaseUrl";
        public const string BookingEngineSettings_SmtpHost = "SmtpHost";
        public const string BookingEngineSettings_SmtpLogin = "SmtpLogin";
        public const string BookingEngineSettings_SmtpPassword = "SmtpPassword";
        public const string BookingEngineSettings_SmtpPort = "SmtpPort";

        /// <summary>
        /// This is the only name in the ClientSettings category.
        /// </summary>
        public const string ClientSettings_ServerPingIntervalSeconds = "ServerPingIntervalSeconds";

        /// <summary>
        /// These QuickBooks names are separate rows from the AccountingSettings QuickBooks account
        /// names above.
        /// </summary>
        public const string CommerceSettings_AuthnetTransactionKey = "AuthnetTransactionKey";
        public const string CommerceSettings_AuthnetUrl = "AuthnetUrl";
        public const string CommerceSettings_AuthnetUserName = "AuthnetUserName";
        public const string CommerceSettings_QuickBooksAppId = "QuickBooksAppId";
        public const string CommerceSettings_QuickBooksAppLogin = "QuickBooksAppLogin";
        public const string CommerceSettings_QuickBooksUrl = "QuickBooksUrl";

        public const string CommonSettings_BotIPs = "BotIPs";
        public const string CommonSettings_CopyAllEmailTo = "CopyAllEmailTo";
        public const string CommonSettings_CriticalEventLogName = "CriticalEventLogName";
        public const string CommonSettings_CriticalEventSource = "CriticalEventSource";
        public const string CommonSettings_CriticalEventsEnabled = "CriticalEventsEnabled";
        public const string CommonSettings_DebugEmail = "DebugEmail";
        public const string CommonSettings_EventLogName = "EventLogName";
        public const string CommonSettings_EventSource = "EventSource";
        /// <summary>
        /// This is the same string as DbSettings_LogDbSessionID below, so both constants name one
        /// row value.
        /// </summary>
        public const string CommonSettings_LogDbSessionID = "LogDbSessionID";
        public const string CommonSettings_PerformanceCountersCategory = "PerformanceCountersCategory";
        public const string CommonSettings_RedirectAllEmailTo = "RedirectAllEmailTo";
        public const string CommonSettings_SendErrorNotificationsTo = "SendErrorNotificationsTo";
        public const string CommonSettings_SystemEmailAddress = "SystemEmailAddress";
        public const string CommonSettings_TraceFileRetention = "TraceFileRetention";
        public const string CommonSettings_TraceLevel = "TraceLevel";

        public const string DbSettings_LogAllSql = "LogAllSql";
        /// <summary>
        /// Defaults.Pms.DbSettings.LogDbSessionID (false) is the fallback for this name.
        /// </summary>
        public const string DbSettings_LogDbSessionID = "LogDbSessionID";
        public const string DbSettings_UseCustomConnectionPool = "UseCustomConnectionPool";

        public const string DistributionSettings_AvailOnlineArchiveUrl = "AvailOnlineArchiveUrl";
        public const string DistributionSettings_AvailOnlineDownloadUrl = "AvailOnlineDownloadUrl";
        /// <summary>
        /// AvailOnline, EvdaRia and Webervations all spell their interval names with Synch, while
        /// WebervationsSyncDirection below uses Sync. A value has to be written exactly as its
        /// reader writes it.
        /// </summary>
        public const string DistributionSettings_AvailOnlineSynchInterval = "AvailOnlineSynchInterval";
        public const string DistributionSettings_BeAdditionalGuestsOnReceipt = "BeAdditionalGuestsOnReceipt";
        public const string DistributionSettings_BeArrivalTimeOnReceipt = "BeArrivalTimeOnReceipt";
        public const string DistributionSettings_BeBaseUrl = "BeBaseUrl";
        public const string DistributionSettings_BeCancellationPolicy = "BeCancellationPolicy";
        public const string DistributionSettings_BeCheckInPolicy = "BeCheckInPolicy";
        // As Settings.Distribution.BeCommissionRate reads it.
        public const string DistributionSettings_BeCommissionsRate = "BeCommissionRate";
        public const string DistributionSettings_BeCommissionsType = "BeCommissionsType";
        public const string DistributionSettings_BeCustomTemplate = "BeCustomTemplate";
        /// <summary>
        /// This name is 28 characters long.
        /// </summary>
        public const string DistributionSettings_BeDisplayPropertyInfoOnStep1 = "BeDisplayPropertyInfoOnStep1";
        public const string DistributionSettings_BeIKQuestionOnReceipt = "BeIKQuestionOnReceipt";
        public const string DistributionSettings_BeMonthlyFee = "BeMonthlyFee";
        public const string DistributionSettings_BeNoAvailabilityMessage = "BeNoAvailabilityMessage";
        public const string DistributionSettings_BePoliciesOnReceipt = "BePoliciesOnReceipt";
        public const string DistributionSettings_BeReasonOnReceipt = "BeReasonOnReceipt";
        public const string DistributionSettings_BeSendItineraryOnReceipt = "BeSendItineraryOnReceipt";
        public const string DistributionSettings_BeSourceOnReceipt = "BeSourceOnReceipt";
        public const string DistributionSettings_BeStatus = "BeStatus";
        public const string DistributionSettings_BeTemplateType = "BeTemplateType";
        public const string DistributionSettings_BeTermsAndConditions = "BeTermsAndConditions";
        public const string DistributionSettings_BeThanksForReservation = "BeThanksForReservation";
        public const string DistributionSettings_BeUseDeposit = "BeUseDeposit";
        // As Settings.Distribution.ExpediaRateAdjustment reads it.
        public const string DistributionSettings_DefaultExpediaRateAdjustment = "ExpediaRateAdjustment";
        public const string DistributionSettings_EvdaRiaBackEndUrl = "EvdaRiaBackEndUrl";
        public const string DistributionSettings_EvdaRiaMinimumRoomRate = "EvdaRiaMinimumRoomRate";
        public const string DistributionSettings_EvdaRiaNetRateCancelLimit1 = "EvdaRiaNetRateCancelLimit1";
        public const string DistributionSettings_EvdaRiaNetRateCancelLimit2 = "EvdaRiaNetRateCancelLimit2";
        public const string DistributionSettings_EvdaRiaNetRateMarkupRate = "EvdaRiaNetRateMarkupRate";
        public const string DistributionSettings_EvdaRiaPropertyID = "EvdaRiaPropertyID";
        public const string DistributionSettings_EvdaRiaSynchInterval = "EvdaRiaSynchInterval";
        public const string DistributionSettings_ExpediaAccountEmail = "ExpediaAccountEmail";
        public const string DistributionSettings_ExpediaAccountID = "ExpediaAccountID";
        public const string DistributionSettings_ExpediaActivityCompletedUrl = "ExpediaActivityCompletedUrl";
        public const string DistributionSettings_ExpediaInventoryEmail = "ExpediaInventoryEmail";
        public const string DistributionSettings_ExpediaStatus = "ExpediaStatus";
        public const string DistributionSettings_ExtendExpediaDatesInterval = "ExtendExpediaDatesInterval";
        public const string DistributionSettings_GoogleAdwordsID = "GoogleAdwordsID";
        public const string DistributionSettings_GoogleAnalyticsID = "GoogleAnalyticsID";
        /// <summary>
        /// This name is exactly 30 characters long, the limit of MetaAttributes.Name.
        /// </summary>
        public const string DistributionSettings_LastSerialCheckedForDoubleBook = "LastSerialCheckedForDoubleBook";
        // MetaAttributes.Name holds at most 30 characters.
        public const string DistributionSettings_LocalExpediaChangeNotificationEmail = "LocalExpediaChangeNotifyEmail";
        public const string DistributionSettings_MaxDaysToCheckin = "MaxDaysToCheckin";
        public const string DistributionSettings_MaxDaysToDeposit = "MaxDaysToDeposit";
        public const string DistributionSettings_MaxLengthOfStay = "MaxLengthOfStay";
        public const string DistributionSettings_MinDaysToCheckin = "MinDaysToCheckin";
        public const string DistributionSettings_NotificationEmails = "NotificationEmails";
        public const string DistributionSettings_WebervationsDownloadUrl = "WebervationsDownloadUrl";
        public const string DistributionSettings_WebervationsPassword = "WebervationsPassword";
        /// <summary>
        /// The plain and the Encrypted password are two separate rows with their own names.
        /// </summary>
        public const string DistributionSettings_WebervationsPasswordEncrypted = "WebervationsPasswordEncrypted";
        public const string DistributionSettings_WebervationsRateUploadUrl = "WebervationsRateUploadUrl";
        /// <summary>
        /// This name uses Sync, not the Synch of the interval names around it.
        /// </summary>
        public const string DistributionSettings_WebervationsSyncDirection = "WebervationsSyncDirection";
        public const string DistributionSettings_WebervationsSynchInterval = "WebervationsSynchInterval";
        public const string DistributionSettings_WebervationsUploadUrl = "WebervationsUploadUrl";
        public const string DistributionSettings_WebervationsUserName = "WebervationsUserName";

        /// <summary>
        /// These three gift certificate names are the only rows in their category.
        /// </summary>
        public const string GiftCertificateSettings_DefaultFaceValue = "DefaultFaceValue";
        public const string GiftCertificateSettings_DefaultSalePrice = "DefaultSalePrice";
        public const string GiftCertificateSettings_ExpirationMonths = "ExpirationMonths";

        /// <summary>
        /// None of the JobSettings names has a fallback in Defaults.
        /// </summary>
        public const string JobSettings_CriticalExceptionDelay = "CriticalExceptionDelay";
        public const string JobSettings_GetLatestVersionInterval = "GetLatestVersionInterval";
        public const string JobSettings_GetUpdatesInterval = "GetUpdatesInterval";
        public const string JobSettings_JobsEnabled = "JobsEnabled";
        public const string JobSettings_MainJobExecutionLoopDelay = "MainJobExecutionLoopDelay";
        public const string JobSettings_ReplicationHappened = "ReplicationHappened";
        public const string JobSettings_ReplicationMode = "ReplicationMode";
        public const string JobSettings_SendUpdatesInterval = "SendUpdatesInterval";
        public const string JobSettings_VersionControlState = "VersionControlState";

        public const string PropertySettings_AcceptAmEx = "AcceptAmEx";
        public const string PropertySettings_AcceptCash = "AcceptCash";
        public const string PropertySettings_AcceptChecks = "AcceptChecks";
        public const string PropertySettings_AcceptDiscover = "AcceptDiscover";
        public const string PropertySettings_AcceptGiftCertificates = "AcceptGiftCertificates";
        public const string PropertySettings_AcceptMasterCard = "AcceptMasterCard";
        public const string PropertySettings_AcceptOtherPayments = "AcceptOtherPayments";
        public const string PropertySettings_AcceptPrepaidAccounts = "AcceptPrepaidAccounts";
        public const string PropertySettings_AcceptThirdPartyGCs = "AcceptThirdPartyGCs";
        public const string PropertySettings_AcceptVisa = "AcceptVisa";
        public const string PropertySettings_AllowChildren = "AllowChildren";
        public const string PropertySettings_AllowPets = "AllowPets";
        public const string PropertySettings_AllowSmoking = "AllowSmoking";
        public const string PropertySettings_CancelFeeFixed = "CancelFeeFixed";
        public const string PropertySettings_CancelFeePercent = "CancelFeePercent";
        public const string PropertySettings_CancelFeeType = "CancelFeeType";
        public const string PropertySettings_ChildMinimumAge = "ChildMinimumAge";
        public const string PropertySettings_CreditCardBEProcessor = "CreditCardBEProcessor";
        /// <summary>
        /// The CreditCardQuickbooks names write Quickbooks with a lowercase b, unlike the
        /// QuickBooks of the AccountingSettings and CommerceSettings names.
        /// </summary>
        public const string PropertySettings_CreditCardQuickbooksBatchDef = "CreditCardQuickbooksBatchDef";
        /// <summary>
        /// This name is 29 characters long.
        /// </summary>
        public const string PropertySettings_CreditCardQuickbooksBatchTime = "CreditCardQuickbooksBatchTime";
        public const string PropertySettings_CreditCardQuickbooksEnabled = "CreditCardQuickbooksEnabled";
        public const string PropertySettings_CreditCardQuickbooksIsDST = "CreditCardQuickbooksIsDST";
        public const string PropertySettings_CreditCardQuickbooksTicket = "CreditCardQuickbooksTicket";
        public const string PropertySettings_DepositBaseOn = "DepositBaseOn";
        public const string PropertySettings_DepositFixed = "DepositFixed";
        public const string PropertySettings_DepositFullSingleNight = "DepositFullSingleNight";
        public const string PropertySettings_DepositPercent = "DepositPercent";
        public const string PropertySettings_DepositType = "DepositType";
        public const string PropertySettings_Description = "Description";
        public const string PropertySettings_HandicapAccess = "HandicapAccess";
        public const string PropertySettings_InnkeeperNames = "InnkeeperNames";
        /// <summary>
        /// TimeZone and TimeZoneName are two separate rows.
        /// </summary>
        public const string PropertySettings_TimeZone = "TimeZone";
        public const string PropertySettings_TimeZoneName = "TimeZoneName";
        public const string PropertySettings_UseDst = "UseDst";
        public const string PropertySettings_WeekendDays = "WeekendDays";

        /// <summary>
        /// Defaults.Pms.ServerSettings has a fallback under the same member name for
        /// AutoCheckForUpdates, CheckMachineIdForPaid, CurrentMovementTicket, LastUpdateId,
        /// MaxDateInMatrixes, MinDateInMatrixes, PaidEnabled, PmsLoginOption, ProcessTimeoutMS and
        /// SchemaVersion.
        /// </summary>
        public const string ServerSettings_AutoCheckForUpdates = "AutoCheckForUpdates";
        public const string ServerSettings_CheckMachineIdForPaid = "CheckMachineIdForPaid";
        public const string ServerSettings_CurrentMovementTicket = "CurrentMovementTicket";
        /// <summary>
        /// DataImported, DiagnosticMode, InstanceID and LastImportedRecord have no fallback in
        /// Defaults.
        /// </summary>
        public const string ServerSettings_DataImported = "DataImported";
        public const string ServerSettings_DiagnosticMode = "DiagnosticMode";
        public const string ServerSettings_InstanceID = "InstanceID";
        public const string ServerSettings_LastImportedRecord = "LastImportedRecord";
        public const string ServerSettings_LastUpdateId = "LastUpdateId";
        /// <summary>
        /// The fallback for this name is Defaults' MatrixPopluationIntervalDays (365). That member
        /// is spelled differently, so searching for this constant's name does not find it.
        /// </summary>
        public const string ServerSettings_MatrixPopulationInterval = "MatrixPopulationInterval";
        /// <summary>
        /// The Defaults fallback is computed when it is read: today's date plus
        /// MatrixPopluationIntervalDays, that is, today plus 365 days.
        /// </summary>
        public const string ServerSettings_MaxDateInMatrixes = "MaxDateInMatrixes";
        /// <summary>
        /// The Defaults fallback is today's date moved back one month.
        /// </summary>
        public const string ServerSettings_MinDateInMatrixes = "MinDateInMatrixes";
        public const string ServerSettings_NorvedexPortalTimeout = "NorvedexPortalTimeout";
        public const string ServerSettings_NorvedexPortalUrl = "NorvedexPortalUrl";
        public const string ServerSettings_NorvedexReportTimeout = "NorvedexReportTimeout";
        public const string ServerSettings_PaidEnabled = "PaidEnabled";
        /// <summary>
        /// Of these two login rows, only PmsLoginOption has a fallback in Defaults
        /// (LoginScreenOption.Disabled).
        /// </summary>
        public const string ServerSettings_PmsLoginOption = "PmsLoginOption";
        public const string ServerSettings_PmsLoginRequired = "PmsLoginRequired";
        /// <summary>
        /// The Defaults fallback for this name is 120000.
        /// </summary>
        public const string ServerSettings_ProcessTimeoutMS = "ProcessTimeoutMS";
        public const string ServerSettings_RateManagementType = "RateManagementType";
        public const string ServerSettings_RoomManagementType = "RoomManagementType";
        /// <summary>
        /// Defaults.Pms.ServerSettings.SchemaVersion (56) is the value a new database starts with
        /// for this row.
        /// </summary>
        public const string ServerSettings_SchemaVersion = "SchemaVersion";
        public const string ServerSettings_ServerPort = "ServerPort";
        /// <summary>
        /// The four Smtp values here are the same strings as the BookingEngineSettings names.
        /// SmtpIsSSL exists only in this category.
        /// </summary>
        public const string ServerSettings_SmtpHost = "SmtpHost";
        public const string ServerSettings_SmtpIsSSL = "SmtpIsSSL";
        public const string ServerSettings_SmtpLogin = "SmtpLogin";
        public const string ServerSettings_SmtpPassword = "SmtpPassword";
        public const string ServerSettings_SmtpPort = "SmtpPort";
    }
}
