/*
 * Wraps one user's stored settings as properties, each backed by a UserMetaProvider built in the
 * constructor for the given state token, the UserSettings meta category and the user id. String
 * properties are read-only and pass their own name as the setting key to Load. Boolean properties
 * read through TryLoadBool and write through Update under that same key. Because every accessor
 * goes through the one provider, GetSetting and UpdateSetting reach the same stored values by
 * name, including keys that have no property here.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business.Settings {
    /// <summary>
    /// Marked serializable, so serializing an instance also serializes its provider field; the
    /// properties themselves hold no state of their own.
    /// </summary>
    [Serializable]
    public class User {

        /// <summary>
        /// Assigned only by the constructor and never replaced, so every getter, setter and method
        /// reads and writes through this same per-user provider.
        /// </summary>
        private UserMetaProvider _provider;

        /// <summary>
        /// No setter, so settings like this change only through UpdateSetting with the identical
        /// key; a later read of DesktopPositions goes back to the provider through the same
        /// Load("DesktopPositions") call.
        /// </summary>
        public string DesktopPositions {
            get { return _provider.Load("DesktopPositions"); }
        }

        public string CustomerListPositions {
            get { return _provider.Load("CustomerListPositions"); }
        }

        public string InvoiceListPositions {
            get { return _provider.Load("InvoiceListPositions"); }
        }

        public string CustomerEditPositions {
            get { return _provider.Load("CustomerEditPositions"); }
        }

        public string OccasionEditPositions {
            get { return _provider.Load("OccasionEditPositions"); }
        }

        public string MetaEnumEditPositions {
            get { return _provider.Load("MetaEnumEditPositions"); }
        }

        public string CorrespondenceEditPositions {
            get { return _provider.Load("CorrespondenceEditPositions"); }
        }

        public string RevenueAccountsEditPositions {
            get { return _provider.Load("RevenueAccountsEditPositions"); ; }
        }

        public string RevenueAccountEditPositions {
            get { return _provider.Load("RevenueAccountEditPositions"); ; }
        }

        public string RoomTypesListPositions {
            get { return _provider.Load("RoomTypesListPositions"); }
        }

        public string RoomTypeEditPositions {
            get { return _provider.Load("RoomTypeEditPositions"); }
        }

        public string EditRatesPositions {
            get { return _provider.Load("EditRatesPositions"); }
        }

        public string EditRatesPopupPositions {
            get { return _provider.Load("EditRatesPopupPositions"); }
        }

        public string PhotoEditPositions {
            get { return _provider.Load("PhotoEditPositions"); }
        }

        public string RateTypesListPositions {
            get { return _provider.Load("RateTypesListPositions"); }
        }

        public string RateTypeEditPositions {
            get { return _provider.Load("RateTypeEditPositions"); }
        }

        public string PackagesListPositions {
            get { return _provider.Load("PackagesListPositions"); }
        }

        public string PackageEditPositions {
            get { return _provider.Load("PackageEditPositions"); }
        }

        public string PackageRoomLinkEditPositions {
            get { return _provider.Load("PackageRoomLinkEditPositions"); }
        }

        public string PackageExtraLinkEditPositions {
            get { return _provider.Load("PackageExtraLinkEditPositions"); }
        }

        public string BaseRatesEditPositions {
            get { return _provider.Load("BaseRatesEditPositions"); }
        }

        /// <summary>
        /// The key string is spelled exactly as the property name, "BaseRateEditPosisitions"; a
        /// caller writing through UpdateSetting must use that same spelling, since
        /// "BaseRatesEditPositions" above is a different key.
        /// </summary>
        public string BaseRateEditPosisitions {
            get { return _provider.Load("BaseRateEditPosisitions"); }
        }

        public string ExtrasListPositions {
            get { return _provider.Load("ExtrasListPositions"); }
        }

        public string ExtraEditPositions {
            get { return _provider.Load("ExtraEditPositions"); }
        }

        public string RoomsListPositions {
            get { return _provider.Load("RoomsListPositions"); }
        }

        public string RoomEditPositions {
            get { return _provider.Load("RoomEditPositions"); }
        }

        public string AddExtraPositions {
            get { return _provider.Load("AddExtraPositions"); }
        }

        public string AddPaymentNewPositions {
            get { return _provider.Load("AddPaymentNewPositions"); }
        }

        public string ReservationEditPositions {
            get { return _provider.Load("ReservationEditPositions"); }
        }

        public string TaxListPositions {
            get { return _provider.Load("TaxListPositions"); }
        }

        public string TaxEditPositions {
            get { return _provider.Load("TaxEditPositions"); }
        }

        public string TaxPlanEditPositions {
            get { return _provider.Load("TaxPlanEditPositions"); }
        }

        /// <summary>
        /// The getter calls TryLoadBool with the setting name and two further false arguments, and
        /// the setter stores the value under the same name, so a value set here is what the next
        /// get asks the provider for.
        /// </summary>
        public bool HideCheckInConfirmation {
            get { return _provider.TryLoadBool("HideCheckInConfirmation", false, false); }
            set { _provider.Update("HideCheckInConfirmation", value); }
        }
        public bool HideCheckInPendingConfirmation {
            get { return _provider.TryLoadBool("HideCheckInPendingConfirmation", false, false); }
            set { _provider.Update("HideCheckInPendingConfirmation", value); }
        }

        public bool HideCheckOutConfirmation {
            get { return _provider.TryLoadBool("HideCheckOutConfirmation", false, false); }
            set { _provider.Update("HideCheckOutConfirmation", value); }
        }

        public bool HideCancelViaOnlineConfirm {
            get { return _provider.TryLoadBool("HideCancelViaOnlineConfirm", false, false); }
            set { _provider.Update("HideCancelViaOnlineConfirm", value); }
        }

        public bool HideCheckinAgainConfirmation {
            get { return _provider.TryLoadBool("HideCheckinAgainConfirmation", false, false); }
            set { _provider.Update("HideCheckinAgainConfirmation", value); }
        }

        public bool HideInvoiceChangeConfirmation {
            get { return _provider.TryLoadBool("HideInvoiceChangeConfirmation", false, false); }
            set { _provider.Update("HideInvoiceChangeConfirmation", value); }
        }

        public bool HideCustomerChangeConfirmation {
            get { return _provider.TryLoadBool("HideCustomerChangeConfirmation", false, false); }
            set { _provider.Update("HideCustomerChangeConfirmation", value); }
        }

        public bool HideWarnBookingPaymentChanges {
            get { return _provider.TryLoadBool("HideWarnBookingPaymentChanges", false, false); }
            set { _provider.Update("HideWarnBookingPaymentChanges", value); }
        }

        public bool ShowEvdaRiaRate {
            get { return _provider.TryLoadBool("ShowEvdaRiaRate", false, false); }
            set { _provider.Update("ShowEvdaRiaRate", value); }
        }

        public string InvoiceCancelPositions
        {
            get { return _provider.Load("InvoiceCancelPositions"); }
        }

        public string InvoiceChangeDatesPositions
        {
            get { return _provider.Load("InvoiceChangeDatesPositions"); }
        }
        public string ReportRevenuePositions
        {
            get { return _provider.Load("ReportRevenuePositions"); }
        }
       public string ChooseEmailPositions
        {
            get { return _provider.Load("ChooseEmailPositions"); }
        }

       public string ReportReservationPositions
        {
            get { return _provider.Load("ReportReservationPositions"); }
        }
       public bool HideWordInformation
       {
           get { return _provider.TryLoadBool("HideWordInformation", false, false); }
           set { _provider.Update("HideWordInformation", value); }
       }

       /// <summary>
       /// Unlike its neighbours, the key here has no Positions suffix, so the stored name to use
       /// with UpdateSetting or GetSetting is exactly "ReportHousekeeping".
       /// </summary>
       public string ReportHousekeeping
       {
           get { return _provider.Load("ReportHousekeeping"); }
       }

       public string ReportTaxesPositions
       {
           get { return _provider.Load("ReportTaxesPositions"); }
       }

       public string ReportSummaryPositions
       {
           get { return _provider.Load("ReportSummaryPositions"); }
       }

       public string EmailCustomerPositions
       {
           get { return _provider.Load("EmailCustomerPositions"); }
       }

       public string AddGiftCertificatePositions
       {
           get { return _provider.Load("AddGiftCertificatePositions"); }
       }

       public string SettingsHouseGCPositions
       {
           get { return _provider.Load("SettingsHouseGCPositions"); }
       }

       public string ThirdPartyPositions {
           get { return _provider.Load("ThirdPartyPositions"); }
       }

       public string EditThirdPartyPositions {
           get { return _provider.Load("EditThirdPartyPositions"); }
       }

       public string PaymentAccountListPositions
       {
           get { return _provider.Load("PaymentAccountListPositions"); }
       }

       public string AddPrePaidAccountPositions
       {
           get { return _provider.Load("AddPrePaidAccountPositions"); }
       }

       public string TemplateCodesPositions
       {
           get { return _provider.Load("TemplateCodesPositions"); }
       }

       public string ManageTemplatesPositions
       {
           get { return _provider.Load("ManageTemplatesPositions"); }
       }

       /// <summary>
       /// Like the other boolean flags it passes its own name to both TryLoadBool and Update, and
       /// the two strings must stay identical for a value written by the setter to be read back by
       /// the getter.
       /// </summary>
       public bool HideReadOnlyFormWarning
       {
           get { return _provider.TryLoadBool("HideReadOnlyFormWarning", false, false); }
           set { _provider.Update("HideReadOnlyFormWarning", value); }
       }

        /// <summary>
        /// Builds the only provider this object uses, with the category fixed to
        /// MetaCategory.UserSettings, so every key in this class is loaded and updated in that
        /// category for the given user id.
        /// </summary>
        public User(StateToken state, double userId) {
            _provider = new UserMetaProvider(state, MetaCategory.UserSettings, userId);
        }

        /// <summary>
        /// Passes straight through to the provider's Refresh; no property keeps its own copy of a
        /// value, so whatever Refresh changes in the provider is what the next getter call sees.
        /// </summary>
        public void Refresh() {
            _provider.Refresh();
        }

        /// <summary>
        /// Writes any named setting as a string, and it is the only way here to change the
        /// read-only string settings above; the name must match a property's key exactly for that
        /// property to see the new value.
        /// </summary>
        public void UpdateSetting( string name, string value ) {

            _provider.Update( name, value );
        }

        /// <summary>
        /// Generic read by name using the same Load call the string properties use, so
        /// GetSetting("TaxListPositions") and the TaxListPositions property return the same result.
        /// </summary>
        public string GetSetting( string name ) {
            return _provider.Load( name );
        }
    }
}
