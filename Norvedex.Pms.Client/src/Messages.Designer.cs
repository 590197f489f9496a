namespace Norvedex.Pms.Client {
    /// <summary>
    ///   A strongly-typed resource class for the client's Messages.resx (no Designer file was in the first commit):
    ///   one property per string the client's files use.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Messages {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Messages() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Norvedex.Pms.Client.Messages", typeof(Messages).Assembly);

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ActivationFailed => ResourceManager.GetString("ActivationFailed", resourceCulture);
        internal static string ActivationUrl => ResourceManager.GetString("ActivationUrl", resourceCulture);
        internal static string AdjustedRatesBelowEvdaRiaError => ResourceManager.GetString("AdjustedRatesBelowEvdaRiaError", resourceCulture);
        internal static string AdjustedRatesTooLowError => ResourceManager.GetString("AdjustedRatesTooLowError", resourceCulture);
        internal static string Any => ResourceManager.GetString("Any", resourceCulture);
        internal static string ApplicationName => ResourceManager.GetString("ApplicationName", resourceCulture);
        internal static string AUserMustBeSelected => ResourceManager.GetString("AUserMustBeSelected", resourceCulture);
        internal static string AvailabilityOnline => ResourceManager.GetString("AvailabilityOnline", resourceCulture);
        internal static string BadComputer => ResourceManager.GetString("BadComputer", resourceCulture);
        internal static string BaseRateEditInvalidEvdaRiaRate => ResourceManager.GetString("BaseRateEditInvalidEvdaRiaRate", resourceCulture);
        internal static string BeAvailCalendarCopiedMessage => ResourceManager.GetString("BeAvailCalendarCopiedMessage", resourceCulture);
        internal static string BeDisabledIncomplete => ResourceManager.GetString("BeDisabledIncomplete", resourceCulture);
        internal static string BeDisabledSelected => ResourceManager.GetString("BeDisabledSelected", resourceCulture);
        internal static string BeEnabledSelected => ResourceManager.GetString("BeEnabledSelected", resourceCulture);
        internal static string BeGCCopiedMessage => ResourceManager.GetString("BeGCCopiedMessage", resourceCulture);
        internal static string BeLinkCopiedMessage => ResourceManager.GetString("BeLinkCopiedMessage", resourceCulture);
        internal static string BeMarkupCopiedMessage => ResourceManager.GetString("BeMarkupCopiedMessage", resourceCulture);
        internal static string BePreviewImageSaved => ResourceManager.GetString("BePreviewImageSaved", resourceCulture);
        internal static string BePreviewImageSaveFailed => ResourceManager.GetString("BePreviewImageSaveFailed", resourceCulture);
        internal static string BodyRequired => ResourceManager.GetString("BodyRequired", resourceCulture);
        internal static string BookingEngine => ResourceManager.GetString("BookingEngine", resourceCulture);
        internal static string BrowserException => ResourceManager.GetString("BrowserException", resourceCulture);
        internal static string CannotCancelEvdaRiaMessage => ResourceManager.GetString("CannotCancelEvdaRiaMessage", resourceCulture);
        internal static string CannotCancelInvoiceTitle => ResourceManager.GetString("CannotCancelInvoiceTitle", resourceCulture);
        internal static string CannotChangeInvoiceDates => ResourceManager.GetString("CannotChangeInvoiceDates", resourceCulture);
        internal static string CannotDeleteEvdaRiaMessage => ResourceManager.GetString("CannotDeleteEvdaRiaMessage", resourceCulture);
        internal static string CannotDeleteEvdaRiaRoomMessage => ResourceManager.GetString("CannotDeleteEvdaRiaRoomMessage", resourceCulture);
        internal static string CannotDeleteInvoiceTitle => ResourceManager.GetString("CannotDeleteInvoiceTitle", resourceCulture);
        internal static string CannotDeleteInvoiceWithUsedGiftCertificates => ResourceManager.GetString("CannotDeleteInvoiceWithUsedGiftCertificates", resourceCulture);
        internal static string CannotModifyEvdaRiaMessage => ResourceManager.GetString("CannotModifyEvdaRiaMessage", resourceCulture);
        internal static string CannotModifyTitle => ResourceManager.GetString("CannotModifyTitle", resourceCulture);
        internal static string CannotPreviewCustomTemplate => ResourceManager.GetString("CannotPreviewCustomTemplate", resourceCulture);
        internal static string CannotUpdateTooManyUsers => ResourceManager.GetString("CannotUpdateTooManyUsers", resourceCulture);
        internal static string CheckInWarningMessage => ResourceManager.GetString("CheckInWarningMessage", resourceCulture);
        internal static string CheckInWarningTitle => ResourceManager.GetString("CheckInWarningTitle", resourceCulture);
        internal static string CheckOutWarningMessage => ResourceManager.GetString("CheckOutWarningMessage", resourceCulture);
        internal static string CheckOutWarningTitle => ResourceManager.GetString("CheckOutWarningTitle", resourceCulture);
        internal static string ConfirmBaseRateChange => ResourceManager.GetString("ConfirmBaseRateChange", resourceCulture);
        internal static string ConfirmCancelChanges => ResourceManager.GetString("ConfirmCancelChanges", resourceCulture);
        internal static string ConfirmCancellationTitle => ResourceManager.GetString("ConfirmCancellationTitle", resourceCulture);
        internal static string ConfirmCheckInCancellationMessage => ResourceManager.GetString("ConfirmCheckInCancellationMessage", resourceCulture);
        internal static string ConfirmCheckInMessage => ResourceManager.GetString("ConfirmCheckInMessage", resourceCulture);
        internal static string ConfirmCheckInPending => ResourceManager.GetString("ConfirmCheckInPending", resourceCulture);
        internal static string ConfirmCheckInTitle => ResourceManager.GetString("ConfirmCheckInTitle", resourceCulture);
        internal static string ConfirmCheckOutMessage => ResourceManager.GetString("ConfirmCheckOutMessage", resourceCulture);
        internal static string ConfirmCheckOutTitle => ResourceManager.GetString("ConfirmCheckOutTitle", resourceCulture);
        internal static string ConfirmWeekendChange => ResourceManager.GetString("ConfirmWeekendChange", resourceCulture);
        internal static string ConnectedToStatusMessage => ResourceManager.GetString("ConnectedToStatusMessage", resourceCulture);
        internal static string ContactMessage => ResourceManager.GetString("ContactMessage", resourceCulture);
        internal static string ConvertToGroup => ResourceManager.GetString("ConvertToGroup", resourceCulture);
        internal static string Correspondence => ResourceManager.GetString("Correspondence", resourceCulture);
        internal static string Customers => ResourceManager.GetString("Customers", resourceCulture);
        internal static string DatabaseStructureOutOfDateCaption => ResourceManager.GetString("DatabaseStructureOutOfDateCaption", resourceCulture);
        internal static string DatabaseStructureOutOfDateMessage => ResourceManager.GetString("DatabaseStructureOutOfDateMessage", resourceCulture);
        internal static string DateChangeArrival => ResourceManager.GetString("DateChangeArrival", resourceCulture);
        internal static string DateChangeBoth => ResourceManager.GetString("DateChangeBoth", resourceCulture);
        internal static string DateChangeConfirmTitle => ResourceManager.GetString("DateChangeConfirmTitle", resourceCulture);
        internal static string DateChangeDeparture => ResourceManager.GetString("DateChangeDeparture", resourceCulture);
        internal static string DatesBetween => ResourceManager.GetString("DatesBetween", resourceCulture);
        internal static string DeleteGCsMessage => ResourceManager.GetString("DeleteGCsMessage", resourceCulture);
        internal static string DeleteGCsTitle => ResourceManager.GetString("DeleteGCsTitle", resourceCulture);
        internal static string DeleteGroupMessage => ResourceManager.GetString("DeleteGroupMessage", resourceCulture);
        internal static string DeleteGroupTitle => ResourceManager.GetString("DeleteGroupTitle", resourceCulture);
        internal static string DeleteInvoiceMessage => ResourceManager.GetString("DeleteInvoiceMessage", resourceCulture);
        internal static string DeleteInvoiceTitle => ResourceManager.GetString("DeleteInvoiceTitle", resourceCulture);
        internal static string DeleteRetailSaleMessage => ResourceManager.GetString("DeleteRetailSaleMessage", resourceCulture);
        internal static string DeleteRetailSaleTitle => ResourceManager.GetString("DeleteRetailSaleTitle", resourceCulture);
        internal static string DiscountAmount_BEFORE_TAX => ResourceManager.GetString("DiscountAmount_BEFORE_TAX", resourceCulture);
        internal static string DoNotMoveReservation => ResourceManager.GetString("DoNotMoveReservation", resourceCulture);
        internal static string DuplicateNameFound => ResourceManager.GetString("DuplicateNameFound", resourceCulture);
        internal static string Error => ResourceManager.GetString("Error", resourceCulture);
        internal static string ErrorBookingPaymentChanges => ResourceManager.GetString("ErrorBookingPaymentChanges", resourceCulture);
        internal static string ErrorProcessingPayment => ResourceManager.GetString("ErrorProcessingPayment", resourceCulture);
        internal static string Extra => ResourceManager.GetString("Extra", resourceCulture);
        internal static string FailedToRestoreBackupFile => ResourceManager.GetString("FailedToRestoreBackupFile", resourceCulture);
        internal static string FeatureNotSupportedYet => ResourceManager.GetString("FeatureNotSupportedYet", resourceCulture);
        internal static string FileDoesNotExist => ResourceManager.GetString("FileDoesNotExist", resourceCulture);
        internal static string FileNameIsEmpty => ResourceManager.GetString("FileNameIsEmpty", resourceCulture);
        internal static string GDS => ResourceManager.GetString("GDS", resourceCulture);
        internal static string GenericErrorTitle => ResourceManager.GetString("GenericErrorTitle", resourceCulture);
        internal static string GiftCertExpiredMessage => ResourceManager.GetString("GiftCertExpiredMessage", resourceCulture);
        internal static string GiftCertExpiredTitle => ResourceManager.GetString("GiftCertExpiredTitle", resourceCulture);
        internal static string GiftCertificate => ResourceManager.GetString("GiftCertificate", resourceCulture);
        internal static string Group => ResourceManager.GetString("Group", resourceCulture);
        internal static string HideCheckinAgainConfirmation => ResourceManager.GetString("HideCheckinAgainConfirmation", resourceCulture);
        internal static string HowManySeatsLabel => ResourceManager.GetString("HowManySeatsLabel", resourceCulture);
        internal static string InitWizard_Activation => ResourceManager.GetString("InitWizard_Activation", resourceCulture);
        internal static string InitWizard_Introduction => ResourceManager.GetString("InitWizard_Introduction", resourceCulture);
        internal static string InvalidBackupFile => ResourceManager.GetString("InvalidBackupFile", resourceCulture);
        internal static string InvalidDatabaseStateCaption => ResourceManager.GetString("InvalidDatabaseStateCaption", resourceCulture);
        internal static string InvalidDatabaseStateMessage => ResourceManager.GetString("InvalidDatabaseStateMessage", resourceCulture);
        internal static string InvalidDateRange => ResourceManager.GetString("InvalidDateRange", resourceCulture);
        internal static string InvalidDepositAmount => ResourceManager.GetString("InvalidDepositAmount", resourceCulture);
        internal static string InvalidEmail => ResourceManager.GetString("InvalidEmail", resourceCulture);
        internal static string InvalidExportDate => ResourceManager.GetString("InvalidExportDate", resourceCulture);
        internal static string InvalidFeeAmount => ResourceManager.GetString("InvalidFeeAmount", resourceCulture);
        internal static string InvalidLegacyDatabaseFile => ResourceManager.GetString("InvalidLegacyDatabaseFile", resourceCulture);
        internal static string InvalidMoney => ResourceManager.GetString("InvalidMoney", resourceCulture);
        internal static string InvalidPhone => ResourceManager.GetString("InvalidPhone", resourceCulture);
        internal static string InvalidRateTypesForSettingWeekendDays => ResourceManager.GetString("InvalidRateTypesForSettingWeekendDays", resourceCulture);
        internal static string InvoiceDateToFarInFuture => ResourceManager.GetString("InvoiceDateToFarInFuture", resourceCulture);
        internal static string InvoiceDateToFarInPast => ResourceManager.GetString("InvoiceDateToFarInPast", resourceCulture);
        internal static string IUKMessage => ResourceManager.GetString("IUKMessage", resourceCulture);
        internal static string LoadingBrowser => ResourceManager.GetString("LoadingBrowser", resourceCulture);
        internal static string LoggedInAsTooltip => ResourceManager.GetString("LoggedInAsTooltip", resourceCulture);
        internal static string LoginFailed => ResourceManager.GetString("LoginFailed", resourceCulture);
        internal static string LoginWithoutPasswordsMessage => ResourceManager.GetString("LoginWithoutPasswordsMessage", resourceCulture);
        internal static string LoginWithPasswordsMessage => ResourceManager.GetString("LoginWithPasswordsMessage", resourceCulture);
        internal static string Name => ResourceManager.GetString("Name", resourceCulture);
        internal static string NameRequired => ResourceManager.GetString("NameRequired", resourceCulture);
        internal static string NetRate => ResourceManager.GetString("NetRate", resourceCulture);
        internal static string NoBackupsAfterReplication => ResourceManager.GetString("NoBackupsAfterReplication", resourceCulture);
        internal static string None => ResourceManager.GetString("None", resourceCulture);
        internal static string NoPrimaryContactMessage => ResourceManager.GetString("NoPrimaryContactMessage", resourceCulture);
        internal static string NoPrimaryContactTitle => ResourceManager.GetString("NoPrimaryContactTitle", resourceCulture);
        internal static string NoReportDataAvailable => ResourceManager.GetString("NoReportDataAvailable", resourceCulture);
        internal static string NotEditableTitle => ResourceManager.GetString("NotEditableTitle", resourceCulture);
        internal static string NumericAndPositiveMessage => ResourceManager.GetString("NumericAndPositiveMessage", resourceCulture);
        internal static string OccBookingMessage => ResourceManager.GetString("OccBookingMessage", resourceCulture);
        internal static string OldVersionAlririx => ResourceManager.GetString("OldVersionAlririx", resourceCulture);
        internal static string OldVersionGT => ResourceManager.GetString("OldVersionGT", resourceCulture);
        internal static string OnlineRateAlreadyApplied => ResourceManager.GetString("OnlineRateAlreadyApplied", resourceCulture);
        internal static string OpeningDatabase => ResourceManager.GetString("OpeningDatabase", resourceCulture);
        internal static string Package => ResourceManager.GetString("Package", resourceCulture);
        internal static string PackageNotEditable => ResourceManager.GetString("PackageNotEditable", resourceCulture);
        internal static string Photo => ResourceManager.GetString("Photo", resourceCulture);
        internal static string PrePaidAccount => ResourceManager.GetString("PrePaidAccount", resourceCulture);
        internal static string PreviousPackageUnavailable => ResourceManager.GetString("PreviousPackageUnavailable", resourceCulture);
        internal static string PreviousRoomUnavailable => ResourceManager.GetString("PreviousRoomUnavailable", resourceCulture);
        internal static string PricingLink => ResourceManager.GetString("PricingLink", resourceCulture);
        internal static string PrimaryGuestNotAssigned => ResourceManager.GetString("PrimaryGuestNotAssigned", resourceCulture);
        internal static string RateType => ResourceManager.GetString("RateType", resourceCulture);
        internal static string RateTypeEditInvalidEvdaRiaAdjRateLong => ResourceManager.GetString("RateTypeEditInvalidEvdaRiaAdjRateLong", resourceCulture);
        internal static string RateTypeEditInvalidEvdaRiaAdjRateShort => ResourceManager.GetString("RateTypeEditInvalidEvdaRiaAdjRateShort", resourceCulture);
        internal static string RateTypeEditIvalidEvdaRiaBaseRate => ResourceManager.GetString("RateTypeEditIvalidEvdaRiaBaseRate", resourceCulture);
        internal static string RemoteUpdatesNotAllowedMessage => ResourceManager.GetString("RemoteUpdatesNotAllowedMessage", resourceCulture);
        internal static string ReplicationNotAllowedForDemos => ResourceManager.GetString("ReplicationNotAllowedForDemos", resourceCulture);
        internal static string Reservation => ResourceManager.GetString("Reservation", resourceCulture);
        internal static string RestoreDemoProgress => ResourceManager.GetString("RestoreDemoProgress", resourceCulture);
        internal static string RestoreFromFileProgress => ResourceManager.GetString("RestoreFromFileProgress", resourceCulture);
        internal static string RestoreLocalBackup => ResourceManager.GetString("RestoreLocalBackup", resourceCulture);
        internal static string RestorePortalBackup => ResourceManager.GetString("RestorePortalBackup", resourceCulture);
        internal static string RetailSale => ResourceManager.GetString("RetailSale", resourceCulture);
        internal static string RevenueAccount => ResourceManager.GetString("RevenueAccount", resourceCulture);
        internal static string Room => ResourceManager.GetString("Room", resourceCulture);
        internal static string RoomType => ResourceManager.GetString("RoomType", resourceCulture);
        internal static string SmtpServerRequired => ResourceManager.GetString("SmtpServerRequired", resourceCulture);
        internal static string StatusChangingToOffline => ResourceManager.GetString("StatusChangingToOffline", resourceCulture);
        internal static string StatusChangingToOnline => ResourceManager.GetString("StatusChangingToOnline", resourceCulture);
        internal static string StatusChangingToOnlineFromDisabled => ResourceManager.GetString("StatusChangingToOnlineFromDisabled", resourceCulture);
        internal static string StatusPart1 => ResourceManager.GetString("StatusPart1", resourceCulture);
        internal static string StatusPart2 => ResourceManager.GetString("StatusPart2", resourceCulture);
        internal static string Tax => ResourceManager.GetString("Tax", resourceCulture);
        internal static string TaxPlan => ResourceManager.GetString("TaxPlan", resourceCulture);
        internal static string TemplateNotFoundMessage => ResourceManager.GetString("TemplateNotFoundMessage", resourceCulture);
        internal static string UpdateAvailableOnServerMessage => ResourceManager.GetString("UpdateAvailableOnServerMessage", resourceCulture);
        internal static string UpdateFailed => ResourceManager.GetString("UpdateFailed", resourceCulture);
        internal static string UseOldRates => ResourceManager.GetString("UseOldRates", resourceCulture);
        internal static string UserNotSelected => ResourceManager.GetString("UserNotSelected", resourceCulture);
        internal static string VersionTooltip => ResourceManager.GetString("VersionTooltip", resourceCulture);
        internal static string WarnBookingPaymentChanges => ResourceManager.GetString("WarnBookingPaymentChanges", resourceCulture);
        internal static string WarningCancelInvoiceCheckedIn => ResourceManager.GetString("WarningCancelInvoiceCheckedIn", resourceCulture);
        internal static string WarningCancelInvoiceMessage => ResourceManager.GetString("WarningCancelInvoiceMessage", resourceCulture);
        internal static string WarningCancelInvoiceTitle => ResourceManager.GetString("WarningCancelInvoiceTitle", resourceCulture);
        internal static string WarningClearWebervationQueueMessage => ResourceManager.GetString("WarningClearWebervationQueueMessage", resourceCulture);
        internal static string WarningClearWebervationsQueueTitle => ResourceManager.GetString("WarningClearWebervationsQueueTitle", resourceCulture);
        internal static string Webervations => ResourceManager.GetString("Webervations", resourceCulture);
        internal static string WebervationsQueueClearedMessage => ResourceManager.GetString("WebervationsQueueClearedMessage", resourceCulture);
        internal static string WebervationsQueueNotClearedMessage => ResourceManager.GetString("WebervationsQueueNotClearedMessage", resourceCulture);
        internal static string WebsiteMellerix => ResourceManager.GetString("WebsiteMellerix", resourceCulture);
        internal static string WebsiteMellerixContactUs => ResourceManager.GetString("WebsiteMellerixContactUs", resourceCulture);
        internal static string WebsiteSubmitAlririxGTIssue => ResourceManager.GetString("WebsiteSubmitAlririxGTIssue", resourceCulture);
        internal static string WebsiteSubmitAlririxGTSuggestion => ResourceManager.GetString("WebsiteSubmitAlririxGTSuggestion", resourceCulture);
        internal static string WordInformationMessage => ResourceManager.GetString("WordInformationMessage", resourceCulture);
        internal static string WordNotInstalledForReportMessage => ResourceManager.GetString("WordNotInstalledForReportMessage", resourceCulture);
    }
}
