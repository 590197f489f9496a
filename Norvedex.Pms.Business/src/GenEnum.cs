/*
 * Declares the enumerations the business layer uses for account states, report groupings, payment
 * and booking-engine options, filter conditionals and setup states. Many members carry a
 * NameAttribute whose text is the readable label, while others have only their member name.
 * Members without explicit values are numbered from 0 in declaration order, so inserting or
 * reordering them shifts every later value; members with explicit values keep their numbers when
 * reordered. DaysInWeek and DeliveryMethod are bit flags, meant to be combined with bitwise OR.
 */
using System;
using NameAttribute = Norvedex.Common.NameAttribute;

namespace Norvedex.Pms.Business {
public enum AccountStatus {
    Active,
    DeletePending,
    Deleted,
}
public enum AccountsReceivableGrouping {
    [NameAttribute("By Status")]
    Status,
    [NameAttribute("By Day")]
    Day,
    [NameAttribute("By Month")]
    Month,
    [NameAttribute("By Year")]
    Year,
}
public enum ActivationMode {
    Normal,
    Authorized,
}
/// <summary>
/// None is 0, so it is the default value of an AmountType field; the four adjust kinds follow as 1
/// to 4 in declaration order.
/// </summary>
public enum AmountType {
    [NameAttribute("None")] None,
    [NameAttribute("Percentage")]
        PercentageAdjust,
    [NameAttribute("Fixed")]
        FixedAdjust,
    [NameAttribute("Before Tax")]
        FixedBeforeTax,
    [NameAttribute("After Tax")]
        FixedAfterTax,
}
public enum AuthorizationStatus {
    Authorized,
    Unauthorized,
}
public enum BookingEngineCommissionType {
    Percent,
    PercentAndFee,
}
public enum BookingEngineStatus {
    Enabled,
    Disabled,
}
public enum BookingEngineTemplateType {
    Builtin_Blue,
    Custom,
}
/// <summary>
/// Matches DepositTypeOption value for value, from None 0 through PercentAfterTax 3.
/// </summary>
public enum CancelFeeTypeOption {
    None = 0,
    Fixed = 1,
    PercentBeforeTax = 2,
    PercentAfterTax = 3,
}
public enum CaptureType {
    AuthorizationCapture,
    AuthorizationOnly,
    CaptureOnly,
    PriorAuthorizationCapture,
    VoiceAuthorization,
    IncrementalAuthorization,
}
public enum ComputerStatus {
    Unknown,
    Active,
    Inactive,
}
/// <summary>
/// Labels are not unique here: Is Equal To, Is, Is Not, Is Empty and Is Not Empty each label more
/// than one member, so a label alone cannot identify the member. The member name tells apart the
/// string, integer, pick-list, enum, date and null tests.
/// </summary>
public enum Conditional {
    [NameAttribute("Is Equal To")] EqualToString,
    [NameAttribute("Is Like")] IsLikeString,
    [NameAttribute("Contains")] ContainsString,
    [NameAttribute("Is Not Empty")] StringIsNotEmpty,
    [NameAttribute("Is Empty")] StringIsEmpty,
    [NameAttribute("Ends With")] CardEndsWith,
    [NameAttribute("Is")] PickListIncludes,
    [NameAttribute("Is Not")] PickListExcludes,
    [NameAttribute("Is Between")] IsBetweenDates,
    [NameAttribute("Is Today")] IsToday,
    [NameAttribute("Is After")] IsAfterDay,
    [NameAttribute("Is Before")] IsBeforeDay,
    [NameAttribute("Is On Or Before")] IsOnOrBeforeDay,
    [NameAttribute("Is On Or After")] IsOnOrAfterDay,
    [NameAttribute("Is Equal To")] EqualToInteger,
    [NameAttribute("Is Not Equal To")] NotEqualToInteger,
    [NameAttribute("Is Zero")] IsZero,
    [NameAttribute("Is Non-zero")] IsNonZero,
    [NameAttribute("Is Greater Than")] GreaterThanInteger,
    [NameAttribute("Is Greater Than Or Equals")] GreaterThanOrEqualToInteger,
    [NameAttribute("Is Less Than")] LessThanInteger,
    [NameAttribute("Is Less Than Or Equals")] LessThanOrEqualToInteger,
    [NameAttribute("Is")]IsEnumEqual,
    [NameAttribute("Is Any Of")]IsEnumEqualToAny,
    [NameAttribute("Is Not")]IsEnumNotEqual,
    [NameAttribute("Is")]IsDate,
    [NameAttribute("Is True")]IsTrue,
    [NameAttribute("Is False")]IsFalse,
    [NameAttribute("Is Empty")]IsNull,
    [NameAttribute("Is Not Empty")]IsNotNull,
    // For a CustomFilterTemplate, whose fixed SQL condition ignores the conditional.
    [NameAttribute("Custom")]Custom,
}
public enum CounterType {
    BookingStepImpression = 1,
    BookingStepSubmission = 2,
    Warning = 3,
    GcStepImpression = 4,
    GcStepSubmission = 5,
}
public enum CounterWarningID {
    SkippingBookingStep = 1,
    SkippingGcCheckoutStep = 2,
}
/// <summary>
/// None comes last, with value 3, so the default value 0 of this type is AuthorizeNet rather than
/// None.
/// </summary>
public enum CreditCardBEProcessorOption {
    AuthorizeNet,
    QuickBooks,
    Yapstone,
    None,
}
public enum CustomWebFormType {
    BeCustomTemplate,
}
/// <summary>
/// Explicit values run from NotActivated 0 up to Ready 3 in setup order, with Unknown at -1 and
/// RestoringFromPortal at -2, both below zero.
/// </summary>
public enum DatabaseState {
    RestoringFromPortal = -2,
    Unknown = -1,
    NotActivated = 0,
    ActivatedButNotInit = 1,
    InitButNoImport = 2,
    Ready = 3,
}
/// <summary>
/// Each day has its own bit, from Sunday 1 through Saturday 64, so any set of days fits in one
/// value. TraditionalWeekEnd is 1 | 64 = 65, TraditionalWeek is 2+4+8+16+32 = 62, and All is 127. A
/// test such as (days &amp; DaysInWeek.Monday) != 0 checks for a single day.
/// </summary>
[Flags]
public enum DaysInWeek {
    None = 0,
    Sunday = 1,
    Monday = 2,
    Tuesday = 4,
    Wednesday = 8,
    Thursday = 16,
    Friday = 32,
    Saturday = 64,
    TraditionalWeekEnd = Sunday | Saturday,
    TraditionalWeek = Monday | Tuesday | Wednesday | Thursday | Friday,
    All = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday
}
public enum DbConfig {
    [NameAttribute("max server memory")] MaxServerMemory,
}
public enum DeleteCardSettingType {
    NeverDelete,
    AfterProcessed,
    DaysAfterProcessed,
    DaysAfterDeparture,
}
/// <summary>
/// Any is 1 | 2 = 3, so it sets both the Email and the Ship bit; no member has the value zero.
/// </summary>
[Flags]
public enum DeliveryMethod {
    Email = 1,
    Ship = 2,
    Any = Email | Ship,
}
public enum DepositBasedOnOption {
    Total = 0,
    FirstNight = 1,
    AverageNight = 2,
    MostExpensiveNight = 3,
}
public enum DepositTypeOption {
    None = 0,
    Fixed = 1,
    PercentBeforeTax = 2,
    PercentAfterTax = 3,
}
public enum Direction {
    Up,
    Down,
    AllAround,
}
public enum DiscountGrouping {
    [NameAttribute("By Month")]
    Month,
    [NameAttribute("By Year")]
    Year,
    [NameAttribute("By Discount Name")]
    Name,
    [NameAttribute("By Discount Type")]
    Type,
    [NameAttribute("By Source")]
    Source,
}
public enum DistributionChannel {
    EvdaRia,
    Expedia,
    Travelocity,
    Sabre,
    Priceline,
}
/// <summary>
/// Explicit values 0 to 11 fix each kind's number; the four custom user and invoice kinds and
/// HolidayType have no NameAttribute.
/// </summary>
public enum EnumeratorType {
    [NameAttribute("Occasion")] OccasionType = 0,
    [NameAttribute("Interest")] InterestType = 1,
    [NameAttribute("Referral Sources")] SourceType = 2,
    [NameAttribute("Reasons for Stay")] ReasonType = 3,
    [NameAttribute("Taken By")] TakenBy = 4,
    [NameAttribute("Booked On")] BookedOn = 5,
    CustomUserBooleanType = 6,
    CustomUserFieldType = 7,
    CustomInvoiceBooleanType = 8,
    CustomInvoiceFieldType = 9,
    [NameAttribute("Amenity")] AmenityType = 10,
    HolidayType = 11,
}
public enum ExpediaStatus {
    Disabled,
    Enabled,
}
public enum ExpediaSynchMethod {
    Email,
    DirectConnect,
    Both,
}
public enum ExportClass {
    QuickBooks,
    MarketingTools,
    DatabaseBackup,
}
public enum FeatureClass {
    ExportData,
    CustomerAndInvoiceData,
    Configuration,
    ViewCreditCardNumbers,
    CcRefundsWithoutReference,
}
public enum GdsStatus {
    Disabled,
    Enabled,
}
public enum GiftCertIdFormat {
    CertNum,
    OrderNumAndCertNum,
}
public enum GroupBy {
    None=0,
    Day=1,
    Week=2,
    Month=3,
    Year=4,
    Account=5,
    Housekeeper=6,
}
public enum GuestAssignmentMode {
    ByNumber,
    ByName,
}
public enum GuestType {
    [NameAttribute("Inquiry")] Inquiry = 0,
    [NameAttribute("New")] New = 1,
    [NameAttribute("Repeat")] Repeat = 2,
}
public enum GuestsToCharge {
    Unspecified = 0,
    Everyone = 1,
    AdultsOnly = 2,
    ChildrenOnly = 3,
}
public enum HapiUsage {
    None,
    AcceptHapiUserTokens,
    BookingEngine,
    Throughout,
}
}
