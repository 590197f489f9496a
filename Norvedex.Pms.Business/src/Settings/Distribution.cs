/*
 * Exposes one account's distribution-channel settings, stored in the meta provider under
 * MetaCategory.DistributionSettings for the given state token. Every property reads its key from
 * the provider on each access, so Refresh is how values changed elsewhere are picked up.
 * Properties built on Load, LoadInt, LoadBool, LoadDecimal or LoadEnum pass on whatever the
 * provider does with a missing or bad value. The TryLoad forms, and the few getters with
 * try/catch, fall back to a fixed default instead. Only BeUseDeposit and EvdaRiaReviewsEnabled
 * write back, through Update.
 */
using System.Configuration;

using Norvedex.Common;

using SettingsProvider = Norvedex.Common.SettingsProviderBase;

namespace Norvedex.Pms.Business.Settings
{
    public class Distribution
	{
        /// <summary>
        /// Created once in the constructor and bound to the token's account; all reads and both
        /// writes go through it.
        /// </summary>
        MetaProvider _provider;

        public Distribution(StateToken token)
        {
            _provider = new MetaProvider(MetaCategory.DistributionSettings, token);
        }

        public void Refresh()
        {
            // Delegates to the provider's Refresh. The properties keep no copies of their own, so
            // the next read returns whatever the provider holds afterwards.
            _provider.Refresh();
        }

        public string WebervationsUserName
        {
            get { return _provider.Load("WebervationsUserName"); }
        }

        public string WebervationsPassword
        {
            get { return _provider.Load("WebervationsPassword"); }
        }

        public bool WebervationsPasswordEncrypted
        {
            // Passes false as the fallback, so this flag needs no stored value.
            get { return _provider.TryLoadBool("WebervationsPasswordEncrypted", false); }
        }

        public string WebervationsDownloadUrl
        {
            get { return _provider.Load("WebervationsDownloadUrl"); }
        }
        
        public WebervationsSyncType WebervationsSyncDirection
        {
            get
            {
                // Two paths lead to Bidirectional: Str.ToEnum is given it as the default, and a
                // ConfigurationErrorsException from the load or the conversion is caught and
                // mapped to it. Any other exception still propagates.
                try
                {
                    return (WebervationsSyncType)Str.ToEnum(_provider.Load("WebervationsSyncDirection"), WebervationsSyncType.Bidirectional);
                }
                catch (ConfigurationErrorsException)
                {
                    return WebervationsSyncType.Bidirectional;
                }
            }
        }

        public string AvailOnlineDownUserName
        {
            get { return _provider.Load("AvailOnlineDownUserName"); }
        }

        public string AvailOnlineDownPassword
        {
            get { return _provider.Load("AvailOnlineDownPassword"); }
        }

        public string AvailOnlineUpUserName
        {
            get { return _provider.Load("AvailOnlineUpUserName"); }
        }

        public string AvailOnlineUpPassword
        {
            get { return _provider.Load("AvailOnlineUpPassword"); }
        }

        public ExpediaStatus ExpediaStatus
        {
            get { return _provider.LoadEnum<ExpediaStatus>("ExpediaStatus"); }
        }

        public GdsStatus GdsStatus
        {
            get { return _provider.LoadEnum<GdsStatus>("GdsStatus"); }
        }

        public string ExpediaAccountID
        {
            get { return _provider.Load("ExpediaAccountID"); }
        }

        public decimal ExpediaRateAdjustment
        {
            // Uses 1.0 as the fallback value for this adjustment.
            get { return _provider.TryLoadDecimal("ExpediaRateAdjustment", 1.0M); }
        }

        public ExpediaSynchMethod ExpediaSynchVia
        {
            // Email is the fallback method when no usable value is stored.
            get { return _provider.TryLoadEnum<ExpediaSynchMethod>("ExpediaSynchVia", ExpediaSynchMethod.Email); }
        }

        public BookingEngineStatus BEStatus
        {
            // The stored key is "BeStatus", not the property name, so a rename must keep the key
            // text unchanged.
            get { return _provider.LoadEnum<BookingEngineStatus>("BeStatus"); }
        }

        public bool IsExpediaEnabled
        {
            // Counts as enabled whenever a non-empty account ID is stored; no status setting is
            // consulted.
            get { return !Str.IsEmpty(_provider.Load("ExpediaAccountID")); }
        }

        public int MaxLengthOfStay
        {
            get { return _provider.LoadInt("MaxLengthOfStay"); }
        }

        public int MaxDaysToCheckin
        {
            get { return _provider.LoadInt("MaxDaysToCheckin"); }
        }

        public int MinDaysToCheckin
        {
            get
            {
                // Any exception from LoadInt, not only a missing key, turns into 0 here.
                try
                {
                    return _provider.LoadInt("MinDaysToCheckin");
                }
                catch
                {
                    return 0;
                }
            }
        }

        public decimal MaxDaysToDeposit
        {
            get { return _provider.LoadDecimal("MaxDaysToDeposit"); }
        }

        public string ExpediaPassword
        {
            get { return _provider.Load("MaxDaysToDeposit"); }
        }

        public string NotificationEmails
        {
            get { return _provider.Load("NotificationEmails"); }
        }

        public bool BeIKQuestionOnReceipt
        {
            get { return _provider.LoadBool("BeIKQuestionOnReceipt"); }
        }

        public bool BeSendItineraryOnReceipt
        {   
            get { return _provider.LoadBool("BeSendItineraryOnReceipt"); }
        }

        public bool BeArrivalTimeOnReceipt
        {
            get { return _provider.LoadBool("BeArrivalTimeOnReceipt"); }
        }

        public bool BeAdditionalGuestsOnReceipt
        {
            get { return _provider.LoadBool("BeAdditionalGuestsOnReceipt"); }
        }

        public bool BeSourceOnReceipt
        {
            get { return _provider.LoadBool("BeSourceOnReceipt"); }
        }

        public bool BeReasonOnReceipt
        {
            get { return _provider.LoadBool("BeReasonOnReceipt"); }
        }

        public bool BePoliciesOnReceipt
        {
            get { return _provider.LoadBool("BePoliciesOnReceipt"); }
        }

        public string BeThanksForReservation
        {
            get { return _provider.Load("BeThanksForReservation"); }
        }

        public string BeCancellationPolicy
        {
            get { return _provider.Load("BeCancellationPolicy"); }
        }

        public string BeTermsAndConditions
        {
            get { return _provider.Load("BeTermsAndConditions"); }
        }

        public string BeBaseUrl
        {
            get { return _provider.Load("BeBaseUrl"); }
        }

        public BookingEngineCommissionType BeCommissionsType
        {
            // Converted with Str.ToEnum and no default value, unlike the sync direction above.
            get { return Str.ToEnum<BookingEngineCommissionType>(_provider.Load("BeCommissionsType")); }
        }

        public decimal BeCommissionRate
        {
            // Zero is the fallback commission rate.
            get { return _provider.TryLoad("BeCommissionRate", 0.0M); }
        }

        public string BeNoAvailabilityMessage
        {
            get { return _provider.Load("BeNoAvailabilityMessage"); }
        }

        public bool BeUseDeposit
        {
            // Reads with true as the fallback, and the setter stores the new value through the
            // provider's Update.
            get { return _provider.TryLoad("BeUseDeposit", true); }
            set { _provider.Update("BeUseDeposit", value); }
        }

        public bool BeDisplayPropertyInfoOnStep1
        {
            get { return _provider.LoadBool("BeDisplayPropertyInfoOnStep1"); }
        }

        public bool BeLinkToCalendarOnNoAvailability
        {
            // Reads the key "BeLinkToCalendar", which is shorter than the property name.
            get { return _provider.LoadBool("BeLinkToCalendar"); }
        }

        public BookingEngineTemplateType BeTemplateType
        {
            get { return (BookingEngineTemplateType)_provider.LoadEnum<BookingEngineTemplateType>("BeTemplateType"); }
        }

        public int EvdaRiaPropertyID
        {
            get { return _provider.LoadInt("EvdaRiaPropertyID"); }
        }

        public int EvdaRiaPropertyGeopoliID
        {
            get { return _provider.LoadInt("EvdaRiaPropertyGeopoliID"); }
        }

        public double EvdaRiaNetRateMarkupRate
        {
            // The stored text is converted with Lib.CastTo, which is given 0.42857143 as its
            // fallback value.
            get { return Lib.CastTo<double>(_provider.Load("EvdaRiaNetRateMarkupRate"), 0.42857143); }
        }

        public int EvdaRiaNetRateCancelLimit1
        {
            get { return _provider.LoadInt("EvdaRiaNetRateCancelLimit1"); }
        }

        public bool EvdaRiaReviewsEnabled
        {
            // True is the fallback, so reviews count as enabled until a value is stored. The
            // setter writes through Update.
            get { return _provider.TryLoadBool("EvdaRiaReviewsEnabled", true); }
            set { _provider.Update("EvdaRiaReviewsEnabled", value); }
        }

        public int EvdaRiaNetRateCancelLimit2
        {
            get { return _provider.LoadInt("EvdaRiaNetRateCancelLimit2"); }
        }

        public string GoogleAnalyticsID
        {
            get { return _provider.Load("GoogleAnalyticsID"); }
        }

        public string GoogleAdwordsID
        {
            get { return _provider.Load("GoogleAdwordsID"); }
        }
	}
}
