/*
 * Builds a fixed catalogue of report field descriptors. Each descriptor is a public static field
 * created by a ReportFieldDescriptor constructor call in a static field initializer. The call
 * takes a key string and, for some entries, a list of further key strings from the private
 * MakeList helper, a display label, or both. Descriptors sit in a top-level set plus nested static
 * classes for rooms, customers, sales, property header data, template metadata, payments,
 * third-party gift certificates, inventory changes, trip insurance and discount codes. No
 * initializer reads another field, so the order of declarations does not matter. Nothing here
 * looks up or checks keys, and several key strings occur more than once.
 */
using System;
using System.Collections.Generic;

using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business {
    /// <summary>
    /// Strongly typed, indexed definitions for report fields.
    /// </summary>
    public static class Field {
        /// <summary>
        /// Turns the params array into a new List&lt;string&gt; for a descriptor constructor. Field
        /// initializers here are its only callers. Nested classes can call it even though it is
        /// private, because C# lets nested types use private static members of the enclosing type.
        /// Example: MakeList("sNumNtDtl", "rNumNtBkDtl") gives a list of Count 2 in the same order,
        /// and MakeList() with no arguments gives an empty list of Count 0.
        /// </summary>
        private static List<string> MakeList(params string[] items) {
            // Only an explicit null array reaches this branch, as in MakeList(null), because the
            // null literal binds to the string[] parameter itself. An empty call gives a
            // zero-length array, not null. MakeList((string)null) instead yields a one-element
            // array holding null, which is copied through as a single null entry.
            if (items == null) {
                return new List<string>();
            }
            // The List constructor copies the array's elements, so each call returns its own list.
            // No two descriptors share a list instance, even where the contents match, as with the
            // single "sNumAdults" lists on NumAdults and NumAdultsInRoom.
            return new List<string>(items);
        }
        /// <summary>
        /// This uses the key-only constructor form, which most entries in the file use. Like every
        /// descriptor here, the field is public static but not readonly. An assignment from any
        /// code replaces the descriptor for every later reader in the process. The static
        /// initializer that creates it runs once per type, before first use of the class's static
        /// fields.
        /// </summary>
        public static ReportFieldDescriptor NumberOfGuestsByLink = new ReportFieldDescriptor("rNumGuestsLnk");
        public static ReportFieldDescriptor NumberOfGuestsByCount = new ReportFieldDescriptor("rNumGuestsCnt");
        /// <summary>
        /// This block of nine subtotal keys ends in "SbTot". Each has a partner in the block
        /// starting at RoomRevenueTotal whose key differs only by the suffix "Tot". For example,
        /// "rRmRevSbTot" pairs with "rRmRevTot" and "rArrSbTot" with "rArrTot". Renaming one side
        /// of a pair breaks the visible pattern that readers of the keys rely on to find the other.
        /// </summary>
        public static ReportFieldDescriptor RoomRevenueSubTotal = new ReportFieldDescriptor("rRmRevSbTot");
        public static ReportFieldDescriptor NumberOfRoomsSubTotal = new ReportFieldDescriptor("rNumRmSbTot");
        public static ReportFieldDescriptor NumberOfReservationsSubTotal = new ReportFieldDescriptor("rNumRsSbTot");
        public static ReportFieldDescriptor NumberOfGuestsSubTotal = new ReportFieldDescriptor("rNumGstSbTot");
        public static ReportFieldDescriptor NumberOfAdultsSubTotal = new ReportFieldDescriptor("rNumAdSbTot");
        public static ReportFieldDescriptor NumberOfChildrenSubTotal = new ReportFieldDescriptor("rNumChSbTot");
        public static ReportFieldDescriptor NumberOfDeparturesSubTotal = new ReportFieldDescriptor("rDprtSbTot");
        public static ReportFieldDescriptor NumberOfStayOversSubTotal = new ReportFieldDescriptor("rStyOvrSbTot");
        public static ReportFieldDescriptor NumberOfArrivalsSubTotal = new ReportFieldDescriptor("rArrSbTot");
        /// <summary>
        /// This is the start of the total counterparts to the subtotal block above.
        /// NumberOfRoomsTotal is the only one among them that also passes a list.
        /// </summary>
        public static ReportFieldDescriptor RoomRevenueTotal = new ReportFieldDescriptor("rRmRevTot");
        /// <summary>
        /// The list-taking overload adds "rRm" as an extra key string. "rRm" is also the first key
        /// of Room.GenericRoom, so the same string belongs to two descriptors, one as a list entry
        /// and one as the key.
        /// </summary>
        public static ReportFieldDescriptor NumberOfRooms = new ReportFieldDescriptor("rNumRm", MakeList("rRm"));
        /// <summary>
        /// The key "IsDirty" has no lowercase prefix letter, unlike the "r"-prefixed keys around
        /// it.
        /// </summary>
        public static ReportFieldDescriptor DirtyRooms = new ReportFieldDescriptor("IsDirty");
        /// <summary>
        /// The list entry "rRmTot" is the key "rNumRmTot" without the "Num" segment. This is the
        /// same relation NumberOfRooms has between "rNumRm" and "rRm".
        /// </summary>
        public static ReportFieldDescriptor NumberOfRoomsTotal = new ReportFieldDescriptor("rNumRmTot", MakeList("rRmTot"));
        public static ReportFieldDescriptor NumberOfReservationsTotal = new ReportFieldDescriptor("rNumRsTot");
        public static ReportFieldDescriptor NumberOfGuestsTotal = new ReportFieldDescriptor("rNumGstTot");
        public static ReportFieldDescriptor NumberOfAdultsTotal = new ReportFieldDescriptor("rNumAdTot");
        public static ReportFieldDescriptor NumberOfChildrenTotal = new ReportFieldDescriptor("rNumChTot");
        public static ReportFieldDescriptor NumberOfDeparturesTotal = new ReportFieldDescriptor("rDprtTot");
        public static ReportFieldDescriptor NumberOfStayOversTotal = new ReportFieldDescriptor("rStyOvrTot");
        public static ReportFieldDescriptor NumberOfArrivalsTotal = new ReportFieldDescriptor("rArrTot");
        /// <summary>
        /// RevenueDate and Date pass the same key "rDate" and differ only in that Date also passes
        /// a label. The result is two separate descriptor objects with one key. A search by key
        /// finds both, so a change meant for one has to be checked against the other.
        /// </summary>
        public static ReportFieldDescriptor RevenueDate = new ReportFieldDescriptor("rDate");
        public static ReportFieldDescriptor Date = new ReportFieldDescriptor("rDate", "Date column");
        public static ReportFieldDescriptor GroupHeaderTitle = new ReportFieldDescriptor("rGrpHdr", "Group Header Title");
        /// <summary>
        /// The key "sName" and list entry "rRsName" both reappear as list entries of
        /// Sales.PrimaryGuestName, whose own key is "sGstName".
        /// </summary>
        public static ReportFieldDescriptor ReservationName = new ReportFieldDescriptor("sName", MakeList("rRsName"));
        /// <summary>
        /// "sNotesGst" is also the key of Customer.GuestNotes and Sales.GuestNotes. Each of the
        /// three is built differently: this one with a one-item list, the Customer one with a label
        /// only, and the Sales one with a three-item list plus label. "rRsNotesGst" also appears in
        /// the Sales list.
        /// </summary>
        public static ReportFieldDescriptor GuestNotes = new ReportFieldDescriptor("sNotesGst", MakeList("rRsNotesGst"));
        /// <summary>
        /// This is the key-plus-label constructor form. These three keys end in "Ttl" rather than
        /// the "Tot" used by most totals in this class, so a key cannot be derived from the field
        /// name by one fixed rule.
        /// </summary>
        public static ReportFieldDescriptor DepositsTotal = new ReportFieldDescriptor("rDepTtl", "Deposits Total");
        public static ReportFieldDescriptor DepositsUsedTotal = new ReportFieldDescriptor("rDepUsedTtl", "Deposits Used Total");
        public static ReportFieldDescriptor ReceivablesTotal = new ReportFieldDescriptor("rRecvTtl", "Receivables Total");
        /// <summary>
        /// This is the three-argument form: key, list, label. The list entry differs from the key
        /// only in letter case, "AD" versus "Ad". LiabilityInHouse, LiabilityPast and
        /// LiabilityFuture follow the same case-variant pattern. The two liability totals between
        /// them pass no list.
        /// </summary>
        public static ReportFieldDescriptor LiabilityAdvanceDepositTotal = new ReportFieldDescriptor("rADLiabTot", MakeList("rAdLiabTot"), "Total Advance Deposit Liability");
        public static ReportFieldDescriptor LiabilityGiftCertificateTotal = new ReportFieldDescriptor("rGCLiabTot", "Total Gift Certificate Liability");
        public static ReportFieldDescriptor LiabilityPrePaidAccountTotal = new ReportFieldDescriptor("rPPALiabTot", "Total Pre Paid Account Liability");
        /// <summary>
        /// The key suffixes are "InHs", "Dep" and "Fut". The label for the "Dep" key says departed
        /// reservations while the field is named LiabilityPast. Searching by field name and by key
        /// text therefore leads to different words.
        /// </summary>
        public static ReportFieldDescriptor LiabilityInHouse = new ReportFieldDescriptor("rADLiabInHs", MakeList("rAdLiabInHs"), "Advance Deposit Liabilities - In House Reservations");
        public static ReportFieldDescriptor LiabilityPast = new ReportFieldDescriptor("rADLiabDep", MakeList("rAdLiabDep"), "Advance Deposit Liabilities - Departed Reservations");
        public static ReportFieldDescriptor LiabilityFuture = new ReportFieldDescriptor("rADLiabFut", MakeList("rAdLiabFut"), "Advance Deposit Liabilities - Future Reservations");
        /// <summary>
        /// The four payment keys all begin with "rPmt" and carry labels naming the reservation
        /// state or retail sale they cover. None passes a list.
        /// </summary>
        public static ReportFieldDescriptor PaymentInHouse = new ReportFieldDescriptor("rPmtInHouse", "Payments Received - In House Reservations");
        public static ReportFieldDescriptor PaymentPastDue = new ReportFieldDescriptor("rPmtPastDue", "Payments Received- Past Due Reservations");
        public static ReportFieldDescriptor PaymentFuture = new ReportFieldDescriptor("rPmtFuture", "Payments Received - Future Reservations");
        public static ReportFieldDescriptor PaymentRetailSale = new ReportFieldDescriptor("rPmtRetailSale", "Payments Received - Retail Sales");

        /// <summary>
        /// This is a stand-alone key-only entry. Customer.FullName ("cFullName") and
        /// Sales.PrimaryGuestName ("sGstName") are separate descriptors with different keys.
        /// </summary>
        public static ReportFieldDescriptor GuestName = new ReportFieldDescriptor("rGstName");

        /// <summary>
        /// The twenty gift-certificate entries from here through GiftCertRedeemer all use keys
        /// starting "rGC" and the key-only form. Several field names do not match their key text.
        /// For example, GiftCertDateSold uses "rGCSold", GiftCertLastRedemptionDate uses "rGCRdmOn"
        /// and GiftCertExpirationDate uses "rGCExpire".
        /// </summary>
        public static ReportFieldDescriptor GiftCertNumber = new ReportFieldDescriptor("rGCNum");
        public static ReportFieldDescriptor GiftCertNote = new ReportFieldDescriptor("rGCNote");
        public static ReportFieldDescriptor GiftCertPurchaser = new ReportFieldDescriptor("rGCPurchaser");
        public static ReportFieldDescriptor GiftCertTo = new ReportFieldDescriptor("rGCTo");
        public static ReportFieldDescriptor GiftCertFrom = new ReportFieldDescriptor("rGCFrom");
        public static ReportFieldDescriptor GiftCertMessage = new ReportFieldDescriptor("rGCMessage");
        public static ReportFieldDescriptor GiftCertDeliveryMethod = new ReportFieldDescriptor("rGCDeliveryMethod");
        public static ReportFieldDescriptor GiftCertDeliveryInfo = new ReportFieldDescriptor("rGCDeliveryInfo");
        public static ReportFieldDescriptor GiftCertDateSold = new ReportFieldDescriptor("rGCSold");
        public static ReportFieldDescriptor GiftCertLastRedemptionDate = new ReportFieldDescriptor("rGCRdmOn");
        public static ReportFieldDescriptor GiftCertExpirationDate = new ReportFieldDescriptor("rGCExpire");
        public static ReportFieldDescriptor GiftCertStatus = new ReportFieldDescriptor("rGCStatus");
        public static ReportFieldDescriptor GiftCertSalePrice = new ReportFieldDescriptor("rGCPrice");
        public static ReportFieldDescriptor GiftCertFaceValue = new ReportFieldDescriptor("rGCValue");
        public static ReportFieldDescriptor GiftCertFaceValueExplained = new ReportFieldDescriptor("rGCValueEx");
        public static ReportFieldDescriptor GiftCertBalance = new ReportFieldDescriptor("rGCBal");
        /// <summary>
        /// "rGCLiab" here and "rGCLiabTot" on LiabilityGiftCertificateTotal form a detail/total
        /// pair by key, though the two fields sit far apart.
        /// </summary>
        public static ReportFieldDescriptor GiftCertLiability = new ReportFieldDescriptor("rGCLiab");
        /// <summary>
        /// Only sale price and balance have "Tot" variants in this group: "rGCPriceTot" and
        /// "rGCBalTot".
        /// </summary>
        public static ReportFieldDescriptor GiftCertSalePriceTotal = new ReportFieldDescriptor("rGCPriceTot");
        public static ReportFieldDescriptor GiftCertBalanceTotal = new ReportFieldDescriptor("rGCBalTot");
        public static ReportFieldDescriptor GiftCertRedeemer = new ReportFieldDescriptor("rGCRedeemer");

        /// <summary>
        /// "rRateType" is distinct from Sales.RateType, whose key is "sRateType". The two differ
        /// only in the prefix letter.
        /// </summary>
        public static ReportFieldDescriptor RateTypeName = new ReportFieldDescriptor("rRateType", "Rate Type Name");

        /// <summary>
        /// The revenue account and group entries start here. Each uses the key-plus-label form with
        /// a label naming what the column shows.
        /// </summary>
        public static ReportFieldDescriptor RevenueAccountName = new ReportFieldDescriptor("rRevAcctName", "Revenue Account Name");
        public static ReportFieldDescriptor RevenueAccountNumber = new ReportFieldDescriptor("rRevAcctNum", "Revenue Account Number");
        public static ReportFieldDescriptor RevenueGroupName = new ReportFieldDescriptor("rGrpName", "Revenue Group Name");
        public static ReportFieldDescriptor RevenueTotal = new ReportFieldDescriptor("rRevTot", "Revenue Total");
        /// <summary>
        /// RevenueSubTotal ("rRevSbTot") and SubTotalRevenue ("rRevSubTot") are different keys that
        /// differ only in "Sb" versus "Sub". The labels are also near-identical, so a lookup has to
        /// match the exact key text.
        /// </summary>
        public static ReportFieldDescriptor RevenueSubTotal = new ReportFieldDescriptor("rRevSbTot", "Revenue SubTotal");
        public static ReportFieldDescriptor SubTotalRevenue = new ReportFieldDescriptor("rRevSubTot", "SubTotal Revenue");
        public static ReportFieldDescriptor RevenueDetail = new ReportFieldDescriptor("rRevDtl", "Revenue Detail");
        public static ReportFieldDescriptor SalesTotal = new ReportFieldDescriptor("rSaleTot", "Sales - Total");
        /// <summary>
        /// The three NonTaxSales entries and the three TaxExemptSales entries carry identical
        /// labels, such as "Tax Exempt Sales - Total". Their keys differ: "rNonTxblSale..." versus
        /// "rTxExSale...". The label alone cannot tell the two sets apart.
        /// </summary>
        public static ReportFieldDescriptor NonTaxSalesDetail = new ReportFieldDescriptor("rNonTxblSaleDtl", "Tax Exempt Sales - Detail");
        public static ReportFieldDescriptor NonTaxSalesSubTotal = new ReportFieldDescriptor("rNonTxblSaleSbTot", "Tax Exempt Sales - SubTotal");
        public static ReportFieldDescriptor NonTaxSalesTotal = new ReportFieldDescriptor("rNonTxblSaleTot", "Tax Exempt Sales - Total");
        public static ReportFieldDescriptor TaxExemptSalesTotal = new ReportFieldDescriptor("rTxExSaleTot", "Tax Exempt Sales - Total");
        public static ReportFieldDescriptor TaxExemptSalesSubTotal = new ReportFieldDescriptor("rTxExSaleSbTot", "Tax Exempt Sales - SubTotal");
        public static ReportFieldDescriptor TaxExemptSalesDetail = new ReportFieldDescriptor("rTxExSaleDtl", "Tax Exempt Sales - Detail");
        public static ReportFieldDescriptor TaxableSalesTotal = new ReportFieldDescriptor("rTxblSaleTot", "Taxable Sales - Total");
        public static ReportFieldDescriptor TaxableSalesSubTotal = new ReportFieldDescriptor("rTxblSaleSbTot", "Taxable Sales - SubTotal");
        public static ReportFieldDescriptor TaxableSalesDetail = new ReportFieldDescriptor("rTxblSaleDtl", "Taxable Sales - Detail");
        /// <summary>
        /// TaxCollectedTotal uses "rTxTtl", and TotalTaxCollected further down uses "rTxTot" with
        /// the same label "Tax Collected - Total". They are two descriptors with two keys.
        /// </summary>
        public static ReportFieldDescriptor TaxCollectedTotal = new ReportFieldDescriptor("rTxTtl", "Tax Collected - Total");
        public static ReportFieldDescriptor TaxCollectedSubTotal = new ReportFieldDescriptor("rTxSbTot", "Tax Collected - SubTotal");
        public static ReportFieldDescriptor TaxCollectedDetail = new ReportFieldDescriptor("rTxDtl", "Tax Collected - Detail");
        /// <summary>
        /// Two cost naming schemes exist side by side. The "rDtl..." keys are "rDtlTot",
        /// "rDtlSbTot" and "rDtlTotTot". The short keys are "rTot" and "rSubTot". CostTotal and
        /// TotalCost share the label "Cost Total", and CostSubTotal and SubTotalCost share "Cost
        /// SubTotal".
        /// </summary>
        public static ReportFieldDescriptor CostDetail = new ReportFieldDescriptor("rDtlTot", "Charges Total");
        public static ReportFieldDescriptor CostSubTotal = new ReportFieldDescriptor("rDtlSbTot", "Cost SubTotal");
        public static ReportFieldDescriptor CostTotal = new ReportFieldDescriptor("rDtlTotTot", "Cost Total");
        public static ReportFieldDescriptor TotalCost = new ReportFieldDescriptor("rTot", "Cost Total");
        public static ReportFieldDescriptor SubTotalCost = new ReportFieldDescriptor("rSubTot", "Cost SubTotal");
        /// <summary>
        /// This is a key-only subtotal. "rSbTot" has no subject segment, unlike the other subtotal
        /// keys in this class.
        /// </summary>
        public static ReportFieldDescriptor ReservationSubTotal = new ReportFieldDescriptor("rSbTot");
        /// <summary>
        /// There are two numbered tax amounts plus generic name, type and amount fields, all with
        /// "rTx" keys and labels.
        /// </summary>
        public static ReportFieldDescriptor Tax1Amount = new ReportFieldDescriptor("rTx1Amt", "Tax 1 Amount");
        public static ReportFieldDescriptor Tax2Amount = new ReportFieldDescriptor("rTx2Amt", "Tax 2 Amount");
        public static ReportFieldDescriptor TaxName = new ReportFieldDescriptor("rTxName", "Tax Name");
        public static ReportFieldDescriptor TaxType = new ReportFieldDescriptor("rTxType", "Tax Type");
        public static ReportFieldDescriptor TaxAmount = new ReportFieldDescriptor("rTxAmt", "Tax Amount");

        /// <summary>
        /// This is a detail/subtotal/total triad using the suffixes "Dtl", "SbTot" and "Tot". Many
        /// groups below follow the same three-suffix scheme.
        /// </summary>
        public static ReportFieldDescriptor OccPercentDetail = new ReportFieldDescriptor("rOcPctDtl");
        public static ReportFieldDescriptor OccPercentSubTotal = new ReportFieldDescriptor("rOcPctSbTot");
        public static ReportFieldDescriptor OccPercentTotal = new ReportFieldDescriptor("rOcPctTot");
        /// <summary>
        /// DaysInMonth is the only member of its triad given a label. Its subtotal and total are
        /// key-only, and the detail key "rDayMo" has no "Dtl" suffix.
        /// </summary>
        public static ReportFieldDescriptor DaysInMonth = new ReportFieldDescriptor("rDayMo", "Number of Days in the Month");
        public static ReportFieldDescriptor DaysInMonthSubTotal = new ReportFieldDescriptor("rDayMoSbTot");
        public static ReportFieldDescriptor DaysInMonthTotal = new ReportFieldDescriptor("rDayMoTot");
        /// <summary>
        /// Each of the three NumNightsBooked entries passes a two-item list built from its key in
        /// the same way. The first item swaps the "r" prefix for "s", and the second inserts "Bk"
        /// after "rNumNt". Example: "rNumNtDtl" gives "sNumNtDtl" and "rNumNtBkDtl". The SubTotal
        /// and Total rows apply the same two changes.
        /// </summary>
        public static ReportFieldDescriptor NumNightsBooked = new ReportFieldDescriptor("rNumNtDtl", MakeList("sNumNtDtl", "rNumNtBkDtl"), "# Nights Booked");
        public static ReportFieldDescriptor NumNightsBookedSubTotal = new ReportFieldDescriptor("rNumNtSbTot", MakeList("sNumNtSbTot", "rNumNtBkSbTot"), "# Nights Booked SubTotal");
        public static ReportFieldDescriptor NumNightsBookedTotal = new ReportFieldDescriptor("rNumNtTot", MakeList("sNumNtTot", "rNumNtBkTot"), "# Nights Booked Total");
        /// <summary>
        /// The average-nights triad inserts "Av" into the nights key and keeps the "Dtl", "SbTot"
        /// and "Tot" suffixes. None of the three passes a list.
        /// </summary>
        public static ReportFieldDescriptor NumNightsAverage = new ReportFieldDescriptor("rNumNtAvDtl", "# Nights Average");
        public static ReportFieldDescriptor NumNightsAverageSubTotal = new ReportFieldDescriptor("rNumNtAvSbTot", "# Nights Average SubTotal");
        public static ReportFieldDescriptor NumNightsAverageTotal = new ReportFieldDescriptor("rNumNtAvTot", "# Nights Average Total");
        /// <summary>
        /// The label "Average Daily Rate" is also used by Sales.AverageDailyRate, whose key is
        /// "sAvgRt". The two are distinct descriptors.
        /// </summary>
        public static ReportFieldDescriptor AverageRateDetail = new ReportFieldDescriptor("rADRDtl", "Average Daily Rate");
        public static ReportFieldDescriptor AverageRateSubTotal = new ReportFieldDescriptor("rADRSbTot", "Average Daily Rate Subtotal");
        public static ReportFieldDescriptor AverageRateTotal = new ReportFieldDescriptor("rADRTot", "Average Daily Rate Total");
        /// <summary>
        /// This has the same label as TaxCollectedTotal but the key "rTxTot" instead of "rTxTtl".
        /// </summary>
        public static ReportFieldDescriptor TotalTaxCollected = new ReportFieldDescriptor("rTxTot", "Tax Collected - Total");
        /// <summary>
        /// The seven referral-source entries and the seven reason-for-stay entries below mirror
        /// each other. Their keys differ only in "Src" versus "Rsn": name, "NumSls" with "SbTot"
        /// and "Tot", and "RevPct" with "SbTot" and "Tot". The field names say PercentSales while
        /// the keys say "RevPct".
        /// </summary>
        public static ReportFieldDescriptor SourceName = new ReportFieldDescriptor("rSrcName", "Referral Source Name");
        public static ReportFieldDescriptor SourceNumSales = new ReportFieldDescriptor("rSrcNumSls", "Referral Source # Sales");
        public static ReportFieldDescriptor SourceNumSalesSubTotal = new ReportFieldDescriptor("rSrcNumSlsSbTot", "Referral Source # Sales SubTot");
        public static ReportFieldDescriptor SourceNumSalesTotal = new ReportFieldDescriptor("rSrcNumSlsTot", "Referral Source # Sales Total");
        public static ReportFieldDescriptor SourcePercentSales = new ReportFieldDescriptor("rSrcRevPct", "Referral Source % of Sales");
        public static ReportFieldDescriptor SourcePercentSalesSubTotal = new ReportFieldDescriptor("rSrcRevPctSbTot", "Referral Source % of Sales SubTot");
        public static ReportFieldDescriptor SourcePercentSalesTotal = new ReportFieldDescriptor("rSrcRevPctTot", "Referral Source % of Sales Total");
        public static ReportFieldDescriptor ReasonName = new ReportFieldDescriptor("rRsnName", "Reason for Stay Name");
        public static ReportFieldDescriptor ReasonNumSales = new ReportFieldDescriptor("rRsnNumSls", "Reason for Stay  # Sales");
        public static ReportFieldDescriptor ReasonNumSalesSubTotal = new ReportFieldDescriptor("rRsnNumSlsSbTot", "Reason for Stay  # Sales SubTot");
        public static ReportFieldDescriptor ReasonNumSalesTotal = new ReportFieldDescriptor("rRsnNumSlsTot", "Reason for Stay  # Sales Total");
        public static ReportFieldDescriptor ReasonPercentSales = new ReportFieldDescriptor("rRsnRevPct", "Reason for Stay  % of Sales");
        public static ReportFieldDescriptor ReasonPercentSalesSubTotal = new ReportFieldDescriptor("rRsnRevPctSbTot", "Reason for Stay  % of Sales SubTot");
        public static ReportFieldDescriptor ReasonPercentSalesTotal = new ReportFieldDescriptor("rRsnRevPctTot", "Reason for Stay  % of Sales Total");
        /// <summary>
        /// These are room-night counts. The possible-nights entry uses "rRmNtTot", so a "Tot"
        /// suffix here marks that quantity rather than a grand total row.
        /// </summary>
        public static ReportFieldDescriptor RoomNightsAvailable = new ReportFieldDescriptor("rRmNtAvail", "Total # of Available Room Nights");
        public static ReportFieldDescriptor RoomNightsPossible = new ReportFieldDescriptor("rRmNtTot", "Total # of Possible Room Nights");
        public static ReportFieldDescriptor RoomNightsOccupied = new ReportFieldDescriptor("rRmNtOc", "Total # of Room Nights Occupied");
        /// <summary>
        /// The out-of-service triad passes one-item lists of the form "rNumNtOs" plus "Dtl",
        /// "SbTot" or "Tot". The detail key "rRmNtOut" itself has no "Dtl" suffix, while its list
        /// entry does.
        /// </summary>
        public static ReportFieldDescriptor RoomNightsOutofService = new ReportFieldDescriptor("rRmNtOut", MakeList("rNumNtOsDtl"), "Total # of Room Nights Out of Service");
        public static ReportFieldDescriptor RoomNightsOutofServiceSubTotal = new ReportFieldDescriptor("rRmNtOutSbTot", MakeList("rNumNtOsSbTot"), "# of Room Nights Out of Service SubTotal");
        public static ReportFieldDescriptor RoomNightsOutofServiceTotal = new ReportFieldDescriptor("rRmNtOutTot", MakeList("rNumNtOsTot"), "# of Room Nights Out of Service Total");
        /// <summary>
        /// These are pairs of count and value fields for each kind of sale. The count key for
        /// lodging packages, "LdgPkgNum", has no "r" prefix, while the other count keys
        /// ("rRtlSlsNum", "rExNum", "rAddPkgNum") do.
        /// </summary>
        public static ReportFieldDescriptor ValueRoomSales = new ReportFieldDescriptor("rRmSlsTot", "Value of Room Sales");
        public static ReportFieldDescriptor NumberLodgingPackages = new ReportFieldDescriptor("LdgPkgNum", "Total # of Lodging Package Sales");
        public static ReportFieldDescriptor ValueLodgingPackages = new ReportFieldDescriptor("rLdgPkgSlsTot", "Value of Lodging Package Sales");
        public static ReportFieldDescriptor NumberRetailSales = new ReportFieldDescriptor("rRtlSlsNum", "Total # of Retail Sales");
        public static ReportFieldDescriptor ValueRetailSales = new ReportFieldDescriptor("rRtlSlsAmt", "Value of Retail Sales");
        public static ReportFieldDescriptor NumberExtras = new ReportFieldDescriptor("rExNum", "Total # of Extra Sales");
        public static ReportFieldDescriptor ValueExtras = new ReportFieldDescriptor("rExSlsTot", "Value of Extra Sales");
        public static ReportFieldDescriptor NumberAddonPackages = new ReportFieldDescriptor("rAddPkgNum", "Total # of Add-On Package Sales");
        public static ReportFieldDescriptor ValueAddOnPackages = new ReportFieldDescriptor("rAddPkgSlsTot", "Value of Add-On Package Sales");
        /// <summary>
        /// The key is "rSlsTot". Sales.TotalRoomsSold and the channel sales totals in Sales use
        /// other "...Tot" keys.
        /// </summary>
        public static ReportFieldDescriptor TotalSales = new ReportFieldDescriptor("rSlsTot", "Total Sales");
        /// <summary>
        /// "rTakenBy" is separate from Sales.ResTakenBy, which uses "sTakenBy" plus the list entry
        /// "rRsTakenBy". That makes three distinct strings for similar content.
        /// </summary>
        public static ReportFieldDescriptor TakenBy = new ReportFieldDescriptor("rTakenBy", "Taken By");
        public static ReportFieldDescriptor BookedOn = new ReportFieldDescriptor("rBookedOn", "Booked On");
        public static ReportFieldDescriptor ItemName = new ReportFieldDescriptor("rItemName", "Item Name");
        public static ReportFieldDescriptor ItemDate = new ReportFieldDescriptor("rItemDate", "Item Date of Sale");
        public static ReportFieldDescriptor ProductName = new ReportFieldDescriptor("rProductName", "Product Type");
        /// <summary>
        /// This is a key-only flag field. The percent and revenue triads that follow split figures
        /// by the "On" and "Off" segments in their keys.
        /// </summary>
        public static ReportFieldDescriptor IsOnlineSale = new ReportFieldDescriptor("rOnline");
        /// <summary>
        /// The average reservation value triad uses "Amt" in the key. Its detail key "rAvgResAmt"
        /// has no "Dtl" suffix, while its subtotal and total keys have suffixes.
        /// </summary>
        public static ReportFieldDescriptor AverageReservationValue = new ReportFieldDescriptor("rAvgResAmt");
        public static ReportFieldDescriptor AverageReservationValueSubTotal = new ReportFieldDescriptor("rAvgResAmtSbTot");
        public static ReportFieldDescriptor AverageReservationValueTotal = new ReportFieldDescriptor("rAvgResAmtTot");
        /// <summary>
        /// The four triads from here through RevenueOnLineTotal insert "Off" or "On" after "rPct"
        /// or "rRev" and end in "Dtl", "SbTot" or "Tot". The field names spell "OffLine" and
        /// "OnLine", but the keys use only "Off" and "On".
        /// </summary>
        public static ReportFieldDescriptor PercentOfflineDetail = new ReportFieldDescriptor("rPctOffDtl");
        public static ReportFieldDescriptor PercentOfflineSubTotal = new ReportFieldDescriptor("rPctOffSbTot");
        public static ReportFieldDescriptor PercentOfflineTotal = new ReportFieldDescriptor("rPctOffTot");
        public static ReportFieldDescriptor PercentOnlineDetail = new ReportFieldDescriptor("rPctOnDtl");
        public static ReportFieldDescriptor PercentOnlineSubTotal = new ReportFieldDescriptor("rPctOnSbTot");
        public static ReportFieldDescriptor PercentOnlineTotal = new ReportFieldDescriptor("rPctOnTot");
        public static ReportFieldDescriptor RevenueOffLineDetail = new ReportFieldDescriptor("rRevOffDtl");
        public static ReportFieldDescriptor RevenueOffLineSubTotal = new ReportFieldDescriptor("rRevOffSbTot");
        public static ReportFieldDescriptor RevenueOffLineTotal = new ReportFieldDescriptor("rRevOffTot");
        public static ReportFieldDescriptor RevenueOnLineDetail = new ReportFieldDescriptor("rRevOnDtl");
        public static ReportFieldDescriptor RevenueOnLineSubTotal = new ReportFieldDescriptor("rRevOnSbTot");
        public static ReportFieldDescriptor RevenueOnLineTotal = new ReportFieldDescriptor("rRevOnTot");

        #region Room
        /// <summary>
        /// Room descriptors use "r" keys. Four of the five pass lists of alternate spellings of
        /// "Room" and "Rm". Name puts the long form "rRoomName" in the key and the short form in
        /// the list. Abbreviation, RoomType and GenericRoom do the opposite.
        /// </summary>
        public static class Room {
            public static ReportFieldDescriptor Name = new ReportFieldDescriptor("rRoomName", Field.MakeList("rRmName"));
            public static ReportFieldDescriptor Abbreviation = new ReportFieldDescriptor("rRmAbbr", Field.MakeList("rRoomAbbr", "rRoomAbbreviation"));
            public static ReportFieldDescriptor RoomType = new ReportFieldDescriptor("rRmType", Field.MakeList("rRoomType"));
            /// <summary>
            /// "rRm" is also the list entry of the top-level NumberOfRooms, so two descriptors
            /// refer to this string.
            /// </summary>
            public static ReportFieldDescriptor GenericRoom = new ReportFieldDescriptor("rRm", Field.MakeList("rRoom"));
            /// <summary>
            /// This is the only key-only entry in the Room class.
            /// </summary>
            public static ReportFieldDescriptor Housekeeper = new ReportFieldDescriptor("rHousekeeper");
        }
        #endregion

        #region Customer
        /// <summary>
        /// Customer keys all start with "c" except GuestNotes. Every entry passes a label.
        /// StateCode and StateName are the only ones that also pass a list.
        /// </summary>
        public static class Customer {
            public static ReportFieldDescriptor ID = new ReportFieldDescriptor("cID", "Customer ID");
            public static ReportFieldDescriptor Prefix = new ReportFieldDescriptor("cPrefix", "Customer Name Prefix");
            public static ReportFieldDescriptor FirstName = new ReportFieldDescriptor("cFirst", "Customer First Name");
            public static ReportFieldDescriptor LastName = new ReportFieldDescriptor("cLast", "Customer Last Name");
            public static ReportFieldDescriptor FullName = new ReportFieldDescriptor("cFullName", "Customer Full Name (Last, First)");
            public static ReportFieldDescriptor Company = new ReportFieldDescriptor("cCompany", "Customer Company");
            public static ReportFieldDescriptor OtherNames = new ReportFieldDescriptor("cOthrName", "Customer Other Names");
            public static ReportFieldDescriptor FullAddress = new ReportFieldDescriptor("cAddr", "Customer Address - All (e.g. Addr1, Addr2, City, State, Zip)");
            public static ReportFieldDescriptor Address1 = new ReportFieldDescriptor("cAddr1", "Customer Address 1");
            public static ReportFieldDescriptor Address2 = new ReportFieldDescriptor("cAddr2", "Customer Address 2");
            public static ReportFieldDescriptor City = new ReportFieldDescriptor("cCity", "Customer City");
            /// <summary>
            /// StateCode and StateName share the label "Customer State", so only the key separates
            /// them: "cST" versus "cSTLong". Their lists give parallel variants:
            /// "cSTCode"/"cStateCode" versus "cSTName"/"cStateName".
            /// </summary>
            public static ReportFieldDescriptor StateCode = new ReportFieldDescriptor("cST", Field.MakeList("cSTCode", "cStateCode"), "Customer State");
            public static ReportFieldDescriptor StateName = new ReportFieldDescriptor("cSTLong", Field.MakeList("cSTName", "cStateName"), "Customer State");
            public static ReportFieldDescriptor Zip = new ReportFieldDescriptor("cZip", "Customer Zipcode");
            /// <summary>
            /// The key "sNotesGst" has the sales "s" prefix, unlike every other key in this class.
            /// It is the same string used by Field.GuestNotes and Sales.GuestNotes.
            /// </summary>
            public static ReportFieldDescriptor GuestNotes = new ReportFieldDescriptor("sNotesGst", "Guest Notes");
            public static ReportFieldDescriptor Country = new ReportFieldDescriptor("cCountry", "Customer Country");
            public static ReportFieldDescriptor HomePhone = new ReportFieldDescriptor("cPhHome", "Customer Home Phone");
            public static ReportFieldDescriptor WorkPhone = new ReportFieldDescriptor("cPhWork", "Customer Work Phone");
            public static ReportFieldDescriptor MobilePhone = new ReportFieldDescriptor("cPhMobile", "Customer Mobile Phone");
            public static ReportFieldDescriptor AllPhones = new ReportFieldDescriptor("cPhAll", "All Customer Phones");
            public static ReportFieldDescriptor Email1 = new ReportFieldDescriptor("cEmail1", "Customer Email 1");
            public static ReportFieldDescriptor Email2 = new ReportFieldDescriptor("cEmail2", "Customer Email 2");
            public static ReportFieldDescriptor AllEmails = new ReportFieldDescriptor("cEmailAll", "All Customer Emails");
            public static ReportFieldDescriptor Source = new ReportFieldDescriptor("cSource", "Customer Source");
            public static ReportFieldDescriptor MarketingOK = new ReportFieldDescriptor("cMktgOK", "Marketing OK");
            public static ReportFieldDescriptor Notes = new ReportFieldDescriptor("cNotes", "Customer Notes");
            /// <summary>
            /// Six numbered user-defined fields each have a companion whose key appends "Label":
            /// "cCstmFld1" and "cCstmFld1Label", through 6. The checks below follow the same
            /// pattern with "cCstmChk". Adding a seventh slot means adding both a value and a label
            /// entry to keep the pairing.
            /// </summary>
            public static ReportFieldDescriptor CustomField1 = new ReportFieldDescriptor("cCstmFld1", "Customer User Def Field 1");
            public static ReportFieldDescriptor CustomField2 = new ReportFieldDescriptor("cCstmFld2", "Customer User Def Field 2");
            public static ReportFieldDescriptor CustomField3 = new ReportFieldDescriptor("cCstmFld3", "Customer User Def Field 3");
            public static ReportFieldDescriptor CustomField4 = new ReportFieldDescriptor("cCstmFld4", "Customer User Def Field 4");
            public static ReportFieldDescriptor CustomField5 = new ReportFieldDescriptor("cCstmFld5", "Customer User Def Field 5");
            public static ReportFieldDescriptor CustomField6 = new ReportFieldDescriptor("cCstmFld6", "Customer User Def Field 6");
            public static ReportFieldDescriptor CustomField1Label = new ReportFieldDescriptor("cCstmFld1Label", "Customer User Def Field 1 Label");
            public static ReportFieldDescriptor CustomField2Label = new ReportFieldDescriptor("cCstmFld2Label", "Customer User Def Field 2 Label");
            public static ReportFieldDescriptor CustomField3Label = new ReportFieldDescriptor("cCstmFld3Label", "Customer User Def Field 3 Label");
            public static ReportFieldDescriptor CustomField4Label = new ReportFieldDescriptor("cCstmFld4Label", "Customer User Def Field 4 Label");
            public static ReportFieldDescriptor CustomField5Label = new ReportFieldDescriptor("cCstmFld5Label", "Customer User Def Field 5 Label");
            public static ReportFieldDescriptor CustomField6Label = new ReportFieldDescriptor("cCstmFld6Label", "Customer User Def Field 6 Label");
            public static ReportFieldDescriptor CustomCheck1 = new ReportFieldDescriptor("cCstmChk1", "Customer User Def Check 1 ");
            public static ReportFieldDescriptor CustomCheck2 = new ReportFieldDescriptor("cCstmChk2", "Customer User Def Check 2");
            public static ReportFieldDescriptor CustomCheck3 = new ReportFieldDescriptor("cCstmChk3", "Customer User Def Check 3");
            public static ReportFieldDescriptor CustomCheck4 = new ReportFieldDescriptor("cCstmChk4", "Customer User Def Check 4");
            public static ReportFieldDescriptor CustomCheck5 = new ReportFieldDescriptor("cCstmChk5", "Customer User Def Check 5");
            public static ReportFieldDescriptor CustomCheck6 = new ReportFieldDescriptor("cCstmChk6", "Customer User Def Check 6");
            public static ReportFieldDescriptor CustomCheck1Label = new ReportFieldDescriptor("cCstmChk1Label", "Customer User Def Check 1 Label");
            public static ReportFieldDescriptor CustomCheck2Label = new ReportFieldDescriptor("cCstmChk2Label", "Customer User Def Check 2 Label");
            public static ReportFieldDescriptor CustomCheck3Label = new ReportFieldDescriptor("cCstmChk3Label", "Customer User Def Check 3 Label");
            public static ReportFieldDescriptor CustomCheck4Label = new ReportFieldDescriptor("cCstmChk4Label", "Customer User Def Check 4 Label");
            public static ReportFieldDescriptor CustomCheck5Label = new ReportFieldDescriptor("cCstmChk5Label", "Customer User Def Check 5 Label");
            public static ReportFieldDescriptor CustomCheck6Label = new ReportFieldDescriptor("cCstmChk6Label", "Customer User Def Check 6 Label");
            /// <summary>
            /// The "All" variants ("cInterestAll", "cOccasionAll") sit beside single-occasion
            /// fields with date and description companions.
            /// </summary>
            public static ReportFieldDescriptor AllInterests = new ReportFieldDescriptor("cInterestAll", "Interests (All)");
            public static ReportFieldDescriptor AllOccasions = new ReportFieldDescriptor("cOccasionAll", "Occasions (All)");
            public static ReportFieldDescriptor Occasion = new ReportFieldDescriptor("cOccasion", "Occasions");
            public static ReportFieldDescriptor OccasionDate = new ReportFieldDescriptor("cOccasionDate", "Occasions Date");
            public static ReportFieldDescriptor OccasionDescription = new ReportFieldDescriptor("cOccasionDescription", "Occasions Description");
            /// <summary>
            /// The stay and contact date fields use abbreviated keys: "Fst", "Lst" and "Nxt" for
            /// first, last and next, and "Ctct" for contact.
            /// </summary>
            public static ReportFieldDescriptor FirstStay = new ReportFieldDescriptor("cFstSty", "First Stay");
            public static ReportFieldDescriptor LastStay = new ReportFieldDescriptor("cLstSty", "Last Stay");
            public static ReportFieldDescriptor NextStay = new ReportFieldDescriptor("cNxtSty", "Next Stay");
            public static ReportFieldDescriptor LastContact = new ReportFieldDescriptor("cLstCtct", "Last Contact");
            public static ReportFieldDescriptor CallBack = new ReportFieldDescriptor("cCallBk", "Call Back");
            /// <summary>
            /// This is a per-customer reservation count. It is distinct from the "rNumRs" and
            /// "rNumRes" count keys used in the top-level class and in Sales.
            /// </summary>
            public static ReportFieldDescriptor NumReservations = new ReportFieldDescriptor("cNumRes", "Customer Num of Reservations");
            public static ReportFieldDescriptor Login = new ReportFieldDescriptor("cLogin", "Customer Login (BE / Evdaria)");
            public static ReportFieldDescriptor Password = new ReportFieldDescriptor("cPwd", "Customer Passwd (BE / Evdaria)");
            public static ReportFieldDescriptor SendersName = new ReportFieldDescriptor("cSender", "Customer Passwd (BE / Evdaria)");
        }
        #endregion

        #region Sales
        /// <summary>
        /// Sales is the largest group. Its keys mix "s", "r" and "d" prefixes, and several repeat
        /// keys from the top-level class, such as "sNotesGst", "rNumGstSbTot" and "rNumGstTot". It
        /// uses all three constructor shapes, and some list calls omit the "Field." qualifier.
        /// </summary>
        public static class Sales {
            /// <summary>
            /// Both list entries are strings already used by the top-level ReservationName, which
            /// has "sName" as its key and "rRsName" in its list.
            /// </summary>
            public static ReportFieldDescriptor PrimaryGuestName = new ReportFieldDescriptor("sGstName", Field.MakeList("sName", "rRsName"));
            public static ReportFieldDescriptor AllGuestNames = new ReportFieldDescriptor("sGstNameAll", "All Guest Names");
            public static ReportFieldDescriptor GroupName = new ReportFieldDescriptor("sGrpName", "Reservation Group Name");
            public static ReportFieldDescriptor GroupNameLabel = new ReportFieldDescriptor("sGrpNameTag", "Reservation Group Name Label");
            /// <summary>
            /// MakeList is called here without the "Field." qualifier. A nested class resolves an
            /// enclosing type's static member by simple name, so this call and Field.MakeList reach
            /// the same method. The list entries are spelling variants of "Ck", "Chk" and "Check"
            /// plus "Dt" and "Date".
            /// </summary>
            public static ReportFieldDescriptor CheckInDate = new ReportFieldDescriptor("sCkInDt", MakeList("sChkInDt", "sCheckInDate"), "Check In Date");
            public static ReportFieldDescriptor CheckInDateRoom = new ReportFieldDescriptor("sCkInDtRm", "Check In Date For Room");
            public static ReportFieldDescriptor LongCheckInDate = new ReportFieldDescriptor("sCkInDtL", "Check In Date -Long (e.g. Friday, February 2, 2006)");
            /// <summary>
            /// This three-item list covers combinations of "Chk"/"Check" with "Tm"/"Time". The key
            /// itself uses "Ck" and "Tm".
            /// </summary>
            public static ReportFieldDescriptor CheckInTime = new ReportFieldDescriptor("sCkInTm", Field.MakeList("sChkInTm", "sCheckInTime", "sChkInTime"), "Check In Time");
            public static ReportFieldDescriptor CheckOutDateLong = new ReportFieldDescriptor("sCkOtDtL", "Check Out Date - Long (e.g. Friday, February 2, 2006)");
            /// <summary>
            /// The check-out date key "sCkOtDt" uses "Ot". The list adds "Out" and "Chk"/"Check"
            /// forms.
            /// </summary>
            public static ReportFieldDescriptor CheckOutDate = new ReportFieldDescriptor("sCkOtDt", MakeList("sCkOutDt", "sCheckOutDate", "sChkOutDt"), "Check Out Date");
            public static ReportFieldDescriptor CheckOutDateRoom = new ReportFieldDescriptor("sCkOtDtRm", "Check Out Date For Room");
            public static ReportFieldDescriptor GroupDue = new ReportFieldDescriptor("sGrpDue", "Due for the Group");
            /// <summary>
            /// The four-item list mixes "Chk"/"Ck"/"Check" with "Out" and "Tm"/"Time". Each is a
            /// separate string, so none matches the "sCkOtTm" key itself.
            /// </summary>
            public static ReportFieldDescriptor CheckOutTime = new ReportFieldDescriptor("sCkOtTm", MakeList("sChkOutTm", "sCkOutTm", "sCkOutTime", "sCheckOutTime"), "Check Out Time");
            public static ReportFieldDescriptor RoomsAssigned = new ReportFieldDescriptor("sRooms", "Rooms Assigned");
            /// <summary>
            /// The key is plural ("sRoomsExt") and the list entry singular ("sRoomExt").
            /// </summary>
            public static ReportFieldDescriptor RoomExtensions = new ReportFieldDescriptor("sRoomsExt", MakeList("sRoomExt"), "Rooms Extensions");
            public static ReportFieldDescriptor NumberOfNights = new ReportFieldDescriptor("sNumNt", "Number of Nights");
            public static ReportFieldDescriptor NumberOfNightsReserved = new ReportFieldDescriptor("sNumNtRes", "Number of Nights Reserved");
            public static ReportFieldDescriptor NumGuests = new ReportFieldDescriptor("sNumGst", "Number of Guests");
            /// <summary>
            /// "sNumAdults" is passed in the lists of both NumAdults and NumAdultsInRoom.
            /// NumChildren and NumChildrenInRoom likewise both pass "sNumChildren". Each call
            /// builds its own list, but the same string ends up attached to two descriptors.
            /// </summary>
            public static ReportFieldDescriptor NumAdults = new ReportFieldDescriptor("sNumAd", MakeList("sNumAdults"), "Number of Adults");
            public static ReportFieldDescriptor NumChildren = new ReportFieldDescriptor("sNumCh", MakeList("sNumChildren"), "Number of Children");
            public static ReportFieldDescriptor NumGuestsInRoom = new ReportFieldDescriptor("sNumGstRm", "Number of Guests in Room");
            public static ReportFieldDescriptor NumAdultsInRoom = new ReportFieldDescriptor("sNumAdRm", MakeList("sNumAdults"), "Number of Adults In Room");
            public static ReportFieldDescriptor NumChildrenInRoom = new ReportFieldDescriptor("sNumChRm", MakeList("sNumChildren"), "Number of Children In Room");
            /// <summary>
            /// The room totals append "Tot" to the per-room keys. The adult and child totals also
            /// pass a list ending in "Tot" ("sNumAdultsTot", "sNumChildrenTot").
            /// </summary>
            public static ReportFieldDescriptor NumGuestsInRoomTot = new ReportFieldDescriptor("sNumGstRmTot", "Number of Guests in Room Total");
            public static ReportFieldDescriptor NumAdultsInRoomTot = new ReportFieldDescriptor("sNumAdRmTot", MakeList("sNumAdultsTot"), "Number of Adults In Room Total");
            public static ReportFieldDescriptor NumChildrenInRoomTot = new ReportFieldDescriptor("sNumChRmTot", MakeList("sNumChildrenTot"), "Number of Children In Room Total");
            public static ReportFieldDescriptor NumNightsInRoom = new ReportFieldDescriptor("sNumNtRm", "Number of Nights In Room");
            public static ReportFieldDescriptor GuestsInRoom = new ReportFieldDescriptor("sGstNameRm", "Name of Guests In Room");
            /// <summary>
            /// The ID fields use short keys with an "ID" or "Num" ending. CustomerID here
            /// ("sCustID") is separate from Customer.ID ("cID").
            /// </summary>
            public static ReportFieldDescriptor ID = new ReportFieldDescriptor("sSaleID", "Sale ID");
            public static ReportFieldDescriptor ContainerID = new ReportFieldDescriptor("sConID", "Cointainer ID");
            public static ReportFieldDescriptor LineItemID = new ReportFieldDescriptor("sLineID", "LineItem ID");
            public static ReportFieldDescriptor CustomerID = new ReportFieldDescriptor("sCustID", "Customer ID");
            public static ReportFieldDescriptor ConfirmationNum = new ReportFieldDescriptor("sConfNum", "Confirmation Number");
            /// <summary>
            /// These four key-only-plus-list entries pair an "s" key with an "rRs" list entry:
            /// "sStatus"/"rRsStatus", "sTakenBy"/"rRsTakenBy", "sSource"/"rRsSource" and
            /// "sReason"/"rRsReason". They pass no label.
            /// </summary>
            public static ReportFieldDescriptor ReservationStatus = new ReportFieldDescriptor("sStatus", Field.MakeList("rRsStatus"));
            public static ReportFieldDescriptor ResTakenBy = new ReportFieldDescriptor("sTakenBy", Field.MakeList("rRsTakenBy"));
            public static ReportFieldDescriptor SaleRecordDate = new ReportFieldDescriptor("sDtMade", "Date Sale Recorded");
            public static ReportFieldDescriptor SaleRecordDayOfWeek = new ReportFieldDescriptor("sDayMade", "Day Of Week Sale Recorded");
            public static ReportFieldDescriptor SaleLastUpdated = new ReportFieldDescriptor("sLstUpd", "Date Sale Last Updated");
            public static ReportFieldDescriptor ReservationSource = new ReportFieldDescriptor("sSource", Field.MakeList("rRsSource"));
            public static ReportFieldDescriptor ReservationReason = new ReportFieldDescriptor("sReason", Field.MakeList("rRsReason"));
            /// <summary>
            /// These charge totals are split by lodging and extras.
            /// </summary>
            public static ReportFieldDescriptor TotalLodgingCharges = new ReportFieldDescriptor("sLdgChg", "Total Lodging Charges");
            public static ReportFieldDescriptor TotalExtraCharges = new ReportFieldDescriptor("sExChg", "Total Extra Charges");
            /// <summary>
            /// This "sAccPay" triad is listed total first, then subtotal, then detail. It is
            /// distinct from the "sAcctPay" triad below, whose keys have "Acct" and a "Dtl" detail
            /// suffix.
            /// </summary>
            public static ReportFieldDescriptor TotalAccountsPayable = new ReportFieldDescriptor("sAccPayTot", "Total Accounts Payable");
            public static ReportFieldDescriptor SubTotalAccountsPayable = new ReportFieldDescriptor("sAccPaySbTot", "Subtotal Accounts Payable");
            public static ReportFieldDescriptor AccountsPayable = new ReportFieldDescriptor("sAccPay", "Accounts Payable");
            public static ReportFieldDescriptor TotalCharges = new ReportFieldDescriptor("sChgTot", "Total Charges");
            public static ReportFieldDescriptor SubTotalCharges = new ReportFieldDescriptor("sChgSbTot", "Subtotal Charges");
            public static ReportFieldDescriptor Charges = new ReportFieldDescriptor("sChg", "Charges");
            /// <summary>
            /// This triad is listed total, subtotal, detail. The keys end "Tot", "SbTot" and no
            /// suffix. The unused-deposit triad that follows has the same shape.
            /// </summary>
            public static ReportFieldDescriptor TotalDepositTakenToday = new ReportFieldDescriptor("sDepTakenTodayTot", "Total Deposit Taken Today");
            public static ReportFieldDescriptor SubTotalDepositTakenToday = new ReportFieldDescriptor("sDepTakenTodaySbTot", "Subtotal Deposit Taken Today");
            public static ReportFieldDescriptor DepositTakenToday = new ReportFieldDescriptor("sDepTakenToday", "Deposit Taken Today");
            public static ReportFieldDescriptor TotalDepositUnused = new ReportFieldDescriptor("sDepUnUsedTot", "Total Deposit Unused");
            public static ReportFieldDescriptor SubTotalDepositUnused = new ReportFieldDescriptor("sDepUnUsedSbTot", "Subtotal Deposit Unused");
            public static ReportFieldDescriptor DepositUnused = new ReportFieldDescriptor("sDepUnUsed", "Deposit Unused");
            /// <summary>
            /// The paid amount has only "Tot" and "SbTot" entries here. The plain detail key
            /// "sPaid" appears further down as AmountPaid.
            /// </summary>
            public static ReportFieldDescriptor TotalAmountPaid = new ReportFieldDescriptor("sPaidTot", "Total Amount Paid");
            public static ReportFieldDescriptor SubTotalAmountPaid = new ReportFieldDescriptor("sPaidSbTot", "Subtotal Amount Paid");
            public static ReportFieldDescriptor TotalCosts = new ReportFieldDescriptor("sTotal", "Total Cost");
            public static ReportFieldDescriptor TotalTax = new ReportFieldDescriptor("sTxTot", "Total Tax");
            public static ReportFieldDescriptor Tax = new ReportFieldDescriptor("sTax", "Tax");
            public static ReportFieldDescriptor TaxName = new ReportFieldDescriptor("sTxName", "Tax Name");
            public static ReportFieldDescriptor AmountPaid = new ReportFieldDescriptor("sPaid", "Amount Paid");
            /// <summary>
            /// The authorized-amount triad uses the order detail, SubTotal, Total, the reverse of
            /// the deposit-taken-today triad above.
            /// </summary>
            public static ReportFieldDescriptor AmountAuthorized = new ReportFieldDescriptor("sAuth", "Amount Authorized");
            public static ReportFieldDescriptor AmountAuthorizedSubTotal = new ReportFieldDescriptor("sAuthSbTot", "Amount Authorized Subtotal");
            public static ReportFieldDescriptor AmountAuthorizedTotal = new ReportFieldDescriptor("sAuthTot", "Amount Authorized Total");
            /// <summary>
            /// These are deposit fields. Deposit and DepositPrevious are single values. DepositUsed
            /// and DepositUsedToday each come as triads.
            /// </summary>
            public static ReportFieldDescriptor Deposit = new ReportFieldDescriptor("sDep", "Deposit");
            public static ReportFieldDescriptor DepositPrevious = new ReportFieldDescriptor("sDepPrev", "Total Deposits Previous to this Deposit");
            public static ReportFieldDescriptor DepositSubTotal = new ReportFieldDescriptor("sDepSbTot", "Deposit Subtotal");
            public static ReportFieldDescriptor DepositTotal = new ReportFieldDescriptor("sDepTot", "Deposit Total");
            public static ReportFieldDescriptor DepositUsed = new ReportFieldDescriptor("sDepUsed", "Deposit Used");
            public static ReportFieldDescriptor DepositUsedSubTotal = new ReportFieldDescriptor("sDepUsedSbTot", "Deposit Used SubTotal");
            public static ReportFieldDescriptor DepositUsedTotal = new ReportFieldDescriptor("sDepUsedTot", "Deposit Used Total");
            public static ReportFieldDescriptor DepositUsedToday = new ReportFieldDescriptor("sDepUsedToday", "Deposit Used Today");
            public static ReportFieldDescriptor DepositUsedTodaySubTotal = new ReportFieldDescriptor("sDepUsedTodaySbTot", "Deposit Used SubTotal");
            public static ReportFieldDescriptor DepositUsedTodayTotal = new ReportFieldDescriptor("sDepUsedTodayTot", "Deposit Used Today");
            /// <summary>
            /// The list entries "PmtTot" and "RefTot" have no prefix letter. "PmtTot" is a
            /// different string from "rPmtTot", the key of Payments.Total.
            /// </summary>
            public static ReportFieldDescriptor PaymentTotal = new ReportFieldDescriptor("sPmtTot", Field.MakeList("PmtTot"), "Payment Total");
            public static ReportFieldDescriptor RefundTotal = new ReportFieldDescriptor("sRefTot", Field.MakeList("RefTot"), "Refund Total");
            /// <summary>
            /// This is the refund-due triad using "Tot" and "SbTot".
            /// </summary>
            public static ReportFieldDescriptor RefundDue = new ReportFieldDescriptor("sRefundDue", "Refund Due");
            public static ReportFieldDescriptor RefundDueSubTotal = new ReportFieldDescriptor("sRefundDueSbTot", "Refund Due SubTotal");
            public static ReportFieldDescriptor RefundDueTotal = new ReportFieldDescriptor("sRefundDueTot", "Refund Due Total");
            /// <summary>
            /// The receivable and payable triads put "Dtl" on the detail key ("sAcctRecDtl",
            /// "sAcctPayDtl"), unlike the suffix-free detail keys of the sales triads around them.
            /// </summary>
            public static ReportFieldDescriptor AcctRec = new ReportFieldDescriptor("sAcctRecDtl", "Account Receivable");
            public static ReportFieldDescriptor AcctRecSubTotal = new ReportFieldDescriptor("sAcctRecSbTot", "Account Receivable Subtotal");
            public static ReportFieldDescriptor AcctRecTotal = new ReportFieldDescriptor("sAcctRecTot", "Account Receivable Total");
            public static ReportFieldDescriptor AcctPay = new ReportFieldDescriptor("sAcctPayDtl", "Account Payable");
            public static ReportFieldDescriptor AcctPaySubTotal = new ReportFieldDescriptor("sAcctPaySbTot", "Account Payable Subtotal");
            public static ReportFieldDescriptor AcctPayTotal = new ReportFieldDescriptor("sAcctPayTot", "Account Payable Total");
            /// <summary>
            /// There are three balance triads: plain "sBalDue", "sBalDueRes" and "sBalDueFuture".
            /// The plain and "Res" triads carry identical labels, so only the key tells them apart.
            /// </summary>
            public static ReportFieldDescriptor BalanceDue = new ReportFieldDescriptor("sBalDue", "Balance Due");
            public static ReportFieldDescriptor BalanceDueSubTotal = new ReportFieldDescriptor("sBalDueSbTot", "Balance Due Subtotal");
            public static ReportFieldDescriptor BalanceDueTotal = new ReportFieldDescriptor("sBalDueTot", "Balance Due Total");
            public static ReportFieldDescriptor BalanceDueRes = new ReportFieldDescriptor("sBalDueRes", "Balance Due");
            public static ReportFieldDescriptor BalanceDueResSubTotal = new ReportFieldDescriptor("sBalDueResSbTot", "Balance Due Subtotal");
            public static ReportFieldDescriptor BalanceDueResTotal = new ReportFieldDescriptor("sBalDueResTot", "Balance Due Total");
            public static ReportFieldDescriptor BalanceDueFuture = new ReportFieldDescriptor("sBalDueFuture", "Balance Due Future");
            public static ReportFieldDescriptor BalanceDueFutureSubTotal = new ReportFieldDescriptor("sBalDueFutureSbTot", "Balance Due Future Subtotal");
            public static ReportFieldDescriptor BalanceDueFutureTotal = new ReportFieldDescriptor("sBalDueFutureTot", "Balance Due Future Total");
            /// <summary>
            /// The amount-due triads come in plain ("sDue"), to-date ("sDueTD"), past-due and today
            /// forms. The to-date triad repeats the plain triad's labels exactly.
            /// AmountDueAfterDeposit is a single field with no subtotal or total.
            /// </summary>
            public static ReportFieldDescriptor AmountDue = new ReportFieldDescriptor("sDue", "Amount Due");
            public static ReportFieldDescriptor AmountDueSubTotal = new ReportFieldDescriptor("sDueSbTot", "Amount Due SubTotal");
            public static ReportFieldDescriptor AmountDueTotal = new ReportFieldDescriptor("sDueTot", "Amount Due Total");
            public static ReportFieldDescriptor AmountDueToDate = new ReportFieldDescriptor("sDueTD", "Amount Due");
            public static ReportFieldDescriptor AmountDueToDateSubTotal = new ReportFieldDescriptor("sDueTDSbTot", "Amount Due SubTotal");
            public static ReportFieldDescriptor AmountDueToDateTotal = new ReportFieldDescriptor("sDueTDTot", "Amount Due Total");
            public static ReportFieldDescriptor AmountDueAfterDeposit = new ReportFieldDescriptor("sDueAfterDeposit", "Amount Due After Deposit");
            public static ReportFieldDescriptor AmountPastDue = new ReportFieldDescriptor("sPastDue", "Amount Past Due");
            public static ReportFieldDescriptor AmountPastDueSubTotal = new ReportFieldDescriptor("sPastDueSbTot", "Amount Past Due SubTotal");
            public static ReportFieldDescriptor AmountPastDueTotal = new ReportFieldDescriptor("sPastDueTot", "Amount Past Due Total");
            public static ReportFieldDescriptor AmountDueToday = new ReportFieldDescriptor("sDueToday", "Amount Due For Today");
            public static ReportFieldDescriptor AmountDueTodaySubTotal = new ReportFieldDescriptor("sDueTodaySbTot", "Amount Due For Today SubTotal");
            public static ReportFieldDescriptor AmountDueTodayTotal = new ReportFieldDescriptor("sDueTodayTot", "Amount Due For Today Total");
            public static ReportFieldDescriptor DepositDue = new ReportFieldDescriptor("sDepDue", "Deposit Due");
            /// <summary>
            /// Credit card fields mix prefixes. Two detail keys start with "d" ("dResCard",
            /// "dCard"). Identifiers come in reservation/plain pairs such as
            /// "sResCreditCardTransId" and "sCreditCardTransId". The key-only entries pass no
            /// label.
            /// </summary>
            public static ReportFieldDescriptor CreditCardUsed = new ReportFieldDescriptor("sCard", "Credit Card On Hold");
            public static ReportFieldDescriptor CreditCardType = new ReportFieldDescriptor("sCardType", "Credit Card  Type Detail");
            public static ReportFieldDescriptor ReservationCreditCardDetail = new ReportFieldDescriptor("dResCard", "Reservation Credit Card Detail");
            public static ReportFieldDescriptor CreditCardDetail = new ReportFieldDescriptor("dCard", "Credit Card Detail");
            public static ReportFieldDescriptor CreditCardHold = new ReportFieldDescriptor("sHoldCard");
            public static ReportFieldDescriptor ReservationCreditCardTransactionId = new ReportFieldDescriptor("sResCreditCardTransId");
            public static ReportFieldDescriptor ReservationCreditCardBatchId = new ReportFieldDescriptor("sResCreditCardBatchId");
            public static ReportFieldDescriptor CreditCardTransactionId = new ReportFieldDescriptor("sCreditCardTransId");
            public static ReportFieldDescriptor CreditCardTransactionTime = new ReportFieldDescriptor("sCreditCardTime");
            public static ReportFieldDescriptor CreditCardBatchId = new ReportFieldDescriptor("sCreditCardBatchId");
            public static ReportFieldDescriptor TransactionId = new ReportFieldDescriptor("sTransId");
            public static ReportFieldDescriptor ReservationCreditCardAuthorizationCode = new ReportFieldDescriptor("sResCreditCardAuthCode");
            public static ReportFieldDescriptor CreditCardAuthorizationCode = new ReportFieldDescriptor("sCreditCardAuthCode");
            /// <summary>
            /// The check number comes as a reservation/plain pair, "sResChkNum" and "sChkNum". The
            /// Payments class has a separate "rChkNum".
            /// </summary>
            public static ReportFieldDescriptor NameOnCard = new ReportFieldDescriptor("sCardName", "Name on Card");
            public static ReportFieldDescriptor ReservationCheckNumber = new ReportFieldDescriptor("sResChkNum", "Reservation Check Number");
            public static ReportFieldDescriptor CheckNumber = new ReportFieldDescriptor("sChkNum", "Check Number");
            public static ReportFieldDescriptor CancellationFee = new ReportFieldDescriptor("sCnclFee", "Cancellation Fee Amount");
            /// <summary>
            /// These mirror Customer's user-defined fields with the "s" prefix and "Sale" in the
            /// labels. Value and "Label" keys are paired for fields 1-6 and checks 1-6.
            /// </summary>
            public static ReportFieldDescriptor CustomField1 = new ReportFieldDescriptor("sCstmFld1", "Sale User Def Field 1");
            public static ReportFieldDescriptor CustomField2 = new ReportFieldDescriptor("sCstmFld2", "Sale User Def Field 2");
            public static ReportFieldDescriptor CustomField3 = new ReportFieldDescriptor("sCstmFld3", "Sale User Def Field 3");
            public static ReportFieldDescriptor CustomField4 = new ReportFieldDescriptor("sCstmFld4", "Sale User Def Field 4");
            public static ReportFieldDescriptor CustomField5 = new ReportFieldDescriptor("sCstmFld5", "Sale User Def Field 5");
            public static ReportFieldDescriptor CustomField6 = new ReportFieldDescriptor("sCstmFld6", "Sale User Def Field 6");
            public static ReportFieldDescriptor CustomField1Label = new ReportFieldDescriptor("sCstmFld1Label", "Sale User Def Field 1 Label");
            public static ReportFieldDescriptor CustomField2Label = new ReportFieldDescriptor("sCstmFld2Label", "Sale User Def Field 2 Label");
            public static ReportFieldDescriptor CustomField3Label = new ReportFieldDescriptor("sCstmFld3Label", "Sale User Def Field 3 Label");
            public static ReportFieldDescriptor CustomField4Label = new ReportFieldDescriptor("sCstmFld4Label", "Sale User Def Field 4 Label");
            public static ReportFieldDescriptor CustomField5Label = new ReportFieldDescriptor("sCstmFld5Label", "Sale User Def Field 5 Label");
            public static ReportFieldDescriptor CustomField6Label = new ReportFieldDescriptor("sCstmFld6Label", "Sale User Def Field 6 Label");
            public static ReportFieldDescriptor CustomCheck1 = new ReportFieldDescriptor("sCstmChk1", "Sale User Def Check 1");
            public static ReportFieldDescriptor CustomCheck2 = new ReportFieldDescriptor("sCstmChk2", "Sale User Def Check 2");
            public static ReportFieldDescriptor CustomCheck3 = new ReportFieldDescriptor("sCstmChk3", "Sale User Def Check 3");
            public static ReportFieldDescriptor CustomCheck4 = new ReportFieldDescriptor("sCstmChk4", "Sale User Def Check 4");
            public static ReportFieldDescriptor CustomCheck5 = new ReportFieldDescriptor("sCstmChk5", "Sale User Def Check 5");
            public static ReportFieldDescriptor CustomCheck6 = new ReportFieldDescriptor("sCstmChk6", "Sale User Def Check 6");
            public static ReportFieldDescriptor CustomCheck1Label = new ReportFieldDescriptor("sCstmChk1Label", "Sale User Def Check 1 Label");
            public static ReportFieldDescriptor CustomCheck2Label = new ReportFieldDescriptor("sCstmChk2Label", "Sale User Def Check 2 Label");
            public static ReportFieldDescriptor CustomCheck3Label = new ReportFieldDescriptor("sCstmChk3Label", "Sale User Def Check 3 Label");
            public static ReportFieldDescriptor CustomCheck4Label = new ReportFieldDescriptor("sCstmChk4Label", "Sale User Def Check 4 Label");
            public static ReportFieldDescriptor CustomCheck5Label = new ReportFieldDescriptor("sCstmChk5Label", "Sale User Def Check 5 Label");
            public static ReportFieldDescriptor CustomCheck6Label = new ReportFieldDescriptor("sCstmChk6Label", "Sale User Def Check 6 Label");
            /// <summary>
            /// GuestNotes and InternalNotes pass parallel three-item lists: an "sRs" form, an "rRs"
            /// form and a bare word ("GuestNotes", "InternalNotes") with no prefix. "rRsNotesGst"
            /// is also in the top-level GuestNotes list.
            /// </summary>
            public static ReportFieldDescriptor GuestNotes = new ReportFieldDescriptor("sNotesGst", Field.MakeList("sRsNotesGst", "rRsNotesGst", "GuestNotes"), "Guest Notes");
            public static ReportFieldDescriptor InternalNotes = new ReportFieldDescriptor("sNotesInt", Field.MakeList("sRsNotesInt", "rRsNotesInt", "InternalNotes"), "Internal Notes");
            public static ReportFieldDescriptor GuestQuestion = new ReportFieldDescriptor("sGstQstn", "Guest Question (BE)");
            /// <summary>
            /// The list holds longer spellings of the "sAvgRt" key.
            /// </summary>
            public static ReportFieldDescriptor AverageDailyRate = new ReportFieldDescriptor("sAvgRt", Field.MakeList("sAvgRate", "sAverageRate", "sAverageDailyRate"), "Average Daily Rate");
            /// <summary>
            /// The reservation-level and plain payment fields come in pairs that differ only by
            /// "Res" after the "s". The pairs are "sResPmtDt"/"sPmtDt", "Typ", "Mthd", and further
            /// down "Amt" and "Note". Payments has its own "rPmtTyp" and "rPmtMthd" keys.
            /// </summary>
            public static ReportFieldDescriptor ReservationPaymentDate = new ReportFieldDescriptor("sResPmtDt");
            public static ReportFieldDescriptor PaymentDate = new ReportFieldDescriptor("sPmtDt");
            public static ReportFieldDescriptor ReservationPaymentType = new ReportFieldDescriptor("sResPmtTyp");
            public static ReportFieldDescriptor PaymentType = new ReportFieldDescriptor("sPmtTyp");
            public static ReportFieldDescriptor ReservationPaymentMethod = new ReportFieldDescriptor("sResPmtMthd");
            public static ReportFieldDescriptor PaymentMethod = new ReportFieldDescriptor("sPmtMthd");
            /// <summary>
            /// Line item fields use "sLn" keys. The amount and tax each have a "Tot" companion.
            /// Extra ("sExtras") passes the singular "sExtra" as its list entry.
            /// </summary>
            public static ReportFieldDescriptor LineItemDate = new ReportFieldDescriptor("sLnDt");
            public static ReportFieldDescriptor Extra = new ReportFieldDescriptor("sExtras", Field.MakeList("sExtra"));
            public static ReportFieldDescriptor LineItemDescription = new ReportFieldDescriptor("sLnDesc");
            public static ReportFieldDescriptor LineItemAmount = new ReportFieldDescriptor("sLnAmt");
            public static ReportFieldDescriptor LineItemAmountTotal = new ReportFieldDescriptor("sLnAmtTot");
            public static ReportFieldDescriptor LineItemTax = new ReportFieldDescriptor("sLnTx");
            public static ReportFieldDescriptor LineItemTaxTotal = new ReportFieldDescriptor("sLnTxTot");
            public static ReportFieldDescriptor LineItemTotal = new ReportFieldDescriptor("sLnTot");
            public static ReportFieldDescriptor LineItemQuantity = new ReportFieldDescriptor("sLnQty");
            public static ReportFieldDescriptor LineItemType = new ReportFieldDescriptor("sLnType", "", "");
            /// <summary>
            /// Group reservation detail keys end in "Dtl", and three have total forms. "sGrpChgDtl"
            /// pairs with "sGrpChgTot" and "sGrpTxDtl" with "sGrpTxTot", but "sGrpTotDtl" pairs
            /// with "sGrpTot" rather than "sGrpTotTot".
            /// </summary>
            public static ReportFieldDescriptor GroupResPrimaryContact = new ReportFieldDescriptor("sGrpGuestDtl");
            public static ReportFieldDescriptor GroupResRoom = new ReportFieldDescriptor("sGrpRoomDtl");
            public static ReportFieldDescriptor GroupResArrival = new ReportFieldDescriptor("sGrpArrDtl");
            public static ReportFieldDescriptor GroupResDeparture = new ReportFieldDescriptor("sGrpDepDtl");
            public static ReportFieldDescriptor GroupResStatus = new ReportFieldDescriptor("sGrpStatusDtl");
            public static ReportFieldDescriptor GroupResPreTax = new ReportFieldDescriptor("sGrpChgDtl");
            public static ReportFieldDescriptor GroupResTax = new ReportFieldDescriptor("sGrpTxDtl");
            public static ReportFieldDescriptor GroupResTotal = new ReportFieldDescriptor("sGrpTotDtl");
            public static ReportFieldDescriptor GroupResPreTaxTot = new ReportFieldDescriptor("sGrpChgTot");
            public static ReportFieldDescriptor GroupResTaxTot = new ReportFieldDescriptor("sGrpTxTot");
            public static ReportFieldDescriptor GroupResTotalTot = new ReportFieldDescriptor("sGrpTot");
            public static ReportFieldDescriptor ReservationPaymentAmount = new ReportFieldDescriptor("sResPmtAmt");
            public static ReportFieldDescriptor PaymentAmount = new ReportFieldDescriptor("sPmtAmt");
            public static ReportFieldDescriptor ReservationPaymentNote = new ReportFieldDescriptor("sResPmtNote");
            public static ReportFieldDescriptor PaymentNote = new ReportFieldDescriptor("sPmtNote");
            /// <summary>
            /// The package, room-list and payment-date fields are all key-only with "s" keys.
            /// </summary>
            public static ReportFieldDescriptor PackageID = new ReportFieldDescriptor("sPackID");
            public static ReportFieldDescriptor LodgingPackages = new ReportFieldDescriptor("sLodgingPackages");
            public static ReportFieldDescriptor AddonPackages = new ReportFieldDescriptor("sAddonPackages");
            public static ReportFieldDescriptor RoomsType = new ReportFieldDescriptor("sRoomTypes");
            public static ReportFieldDescriptor RoomsAbbr = new ReportFieldDescriptor("sRoomAbbr");
            public static ReportFieldDescriptor RoomsFull = new ReportFieldDescriptor("sRoomsFull");
            public static ReportFieldDescriptor RoomsDescription = new ReportFieldDescriptor("sRoomsDescription");
            public static ReportFieldDescriptor DatePaid = new ReportFieldDescriptor("sDatePaid");
            public static ReportFieldDescriptor RateType = new ReportFieldDescriptor("sRateType");
            /// <summary>
            /// NumberOfGuestsSubTotal and NumberOfGuestsTotal repeat the top-level keys
            /// "rNumGstSbTot" and "rNumGstTot". The detail entry's key "rNumGstDtl" carries the
            /// list entry "sNumGstDtl", and the total adds "sNumGstTot".
            /// </summary>
            public static ReportFieldDescriptor NumberOfGuestsDetail = new ReportFieldDescriptor("rNumGstDtl", MakeList("sNumGstDtl"));
            public static ReportFieldDescriptor NumberOfGuestsSubTotal = new ReportFieldDescriptor("rNumGstSbTot");
            public static ReportFieldDescriptor NumberOfGuestsTotal = new ReportFieldDescriptor("rNumGstTot", Field.MakeList("sNumGstTot"));
            /// <summary>
            /// The reservation count triad uses "rNumRes". The top-level reservation counts use
            /// "rNumRs", so the two families do not collide.
            /// </summary>
            public static ReportFieldDescriptor NumberofReservationsDetail = new ReportFieldDescriptor("rNumResDtl");
            public static ReportFieldDescriptor NumberofReservationsSubTotal = new ReportFieldDescriptor("rNumResSbTot");
            public static ReportFieldDescriptor NumberofReservationsTotal = new ReportFieldDescriptor("rNumResTot");
            /// <summary>
            /// The adult and child triads use "sNumAd" and "sNumCh". Top-level totals for the same
            /// counts use "rNumAdTot" and "rNumChTot", and the in-room totals list "sNumAdultsTot".
            /// </summary>
            public static ReportFieldDescriptor NumberOfAdultsDetail = new ReportFieldDescriptor("sNumAdDtl");
            public static ReportFieldDescriptor NumberOfAdultsSubTotal = new ReportFieldDescriptor("sNumAdSbTot");
            public static ReportFieldDescriptor NumberOfAdultsTotal = new ReportFieldDescriptor("sNumAdTot");
            public static ReportFieldDescriptor NumberOfChildrenDetail = new ReportFieldDescriptor("sNumChDtl");
            public static ReportFieldDescriptor NumberOfChildrenSubTotal = new ReportFieldDescriptor("sNumChSbTot");
            public static ReportFieldDescriptor NumberOfChildrenTotal = new ReportFieldDescriptor("sNumChTot");
            /// <summary>
            /// The detail label matches NumNightsInRoom's label, but the keys differ: "sNumNtRmDtl"
            /// versus "sNumNtRm".
            /// </summary>
            public static ReportFieldDescriptor NumNightsInRoomDtl = new ReportFieldDescriptor("sNumNtRmDtl", "Number of Nights In Room");
            public static ReportFieldDescriptor NumNightsInRoomSubTotal = new ReportFieldDescriptor("sNumNtRmSbTot", "Subtotal Number of Nights In Room");
            public static ReportFieldDescriptor NumNightsInRoomTotal = new ReportFieldDescriptor("sNumNtRmTot", "Total Number of Nights In Room");
            /// <summary>
            /// The pre-tax triad keys use "sAmount" with the "Dtl", "SbTot" and "Tot" suffixes.
            /// </summary>
            public static ReportFieldDescriptor PreTaxAmountDetail = new ReportFieldDescriptor("sAmountDtl");
            public static ReportFieldDescriptor PreTaxAmountSubTotal = new ReportFieldDescriptor("sAmountSbTot");
            public static ReportFieldDescriptor PreTaxAmountTotal = new ReportFieldDescriptor("sAmountTot");
            /// <summary>
            /// The room and extra figures come as revenue, tax and total triads: "rRevRm",
            /// "rTaxRm", "rTotRm", then "rRevEx", "rTaxEx", "rTotEx". Only the tax subtotals pass a
            /// label, "Tax SubTotal". The revenue totals are named TotalRoomRevenue and
            /// TotalExtraRevenue rather than following the ...Total pattern.
            /// </summary>
            public static ReportFieldDescriptor RevenueRoomDetail = new ReportFieldDescriptor("rRevRmDtl");
            public static ReportFieldDescriptor RevenueRoomSubTotal = new ReportFieldDescriptor("rRevRmSbTot");
            public static ReportFieldDescriptor TotalRoomRevenue = new ReportFieldDescriptor("rRevRmTot");
            public static ReportFieldDescriptor TaxRoomDetail = new ReportFieldDescriptor("rTaxRmDtl");
            public static ReportFieldDescriptor TaxRoomSubTotal = new ReportFieldDescriptor("rTaxRmSbTot", "Tax SubTotal");
            public static ReportFieldDescriptor TaxRoomTotal = new ReportFieldDescriptor("rTaxRmTot");
            public static ReportFieldDescriptor TotalRoomDetail = new ReportFieldDescriptor("rTotRmDtl");
            public static ReportFieldDescriptor TotalRoomSubTotal = new ReportFieldDescriptor("rTotRmSbTot");
            public static ReportFieldDescriptor TotalRoomTotal = new ReportFieldDescriptor("rTotRmTot");
            public static ReportFieldDescriptor RevenueExtraDetail = new ReportFieldDescriptor("rRevExDtl");
            public static ReportFieldDescriptor RevenueExtraSubTotal = new ReportFieldDescriptor("rRevExSbTot");
            public static ReportFieldDescriptor TotalExtraRevenue = new ReportFieldDescriptor("rRevExTot");
            public static ReportFieldDescriptor TaxExtraDetail = new ReportFieldDescriptor("rTaxExDtl");
            public static ReportFieldDescriptor TaxExtraSubTotal = new ReportFieldDescriptor("rTaxExSbTot", "Tax SubTotal");
            public static ReportFieldDescriptor TaxExtraTotal = new ReportFieldDescriptor("rTaxExTot");
            public static ReportFieldDescriptor TotalExtraDetail = new ReportFieldDescriptor("rTotExDtl");
            public static ReportFieldDescriptor TotalExtraSubTotal = new ReportFieldDescriptor("rTotExSbTot");
            public static ReportFieldDescriptor TotalExtraTotal = new ReportFieldDescriptor("rTotExTot");
            /// <summary>
            /// TaxSubTotal's key "sTxSbTot" has an "s" prefix while its siblings "rTaxDtl" and
            /// "rTaxTot" use "r" and "Tax". It is also the only one here with a label.
            /// </summary>
            public static ReportFieldDescriptor Revenue = new ReportFieldDescriptor("rRev");
            public static ReportFieldDescriptor TaxDetail = new ReportFieldDescriptor("rTaxDtl");
            public static ReportFieldDescriptor TaxSubTotal = new ReportFieldDescriptor("sTxSbTot", "Tax SubTotal");
            public static ReportFieldDescriptor TaxTotal = new ReportFieldDescriptor("rTaxTot");
            public static ReportFieldDescriptor Total = new ReportFieldDescriptor("rTotal");
            public static ReportFieldDescriptor TotalDetail = new ReportFieldDescriptor("rTotalDtl");
            public static ReportFieldDescriptor TotalSubTotal = new ReportFieldDescriptor("rTotalSbTot");
            public static ReportFieldDescriptor TotalTotal = new ReportFieldDescriptor("rTotalTot");
            /// <summary>
            /// The per-channel sales totals use "...SlsTot" keys, each with a label naming the
            /// channel.
            /// </summary>
            public static ReportFieldDescriptor GiftCertificatesSales = new ReportFieldDescriptor("rGcSlsTot", "Gift Certificates Sales");
            public static ReportFieldDescriptor PrePaidSales = new ReportFieldDescriptor("rPreSlsTot", "PrePaid Sales");
            public static ReportFieldDescriptor PmsSales = new ReportFieldDescriptor("rPmsSlsTot", "Pms Sales");
            public static ReportFieldDescriptor MelleRixBookingEngineSales = new ReportFieldDescriptor("rBeSlsTot", "MelleRix Booking Engine Sales");
            public static ReportFieldDescriptor WebervationsSales = new ReportFieldDescriptor("rWeberSlsTot", "Webervations Sales");
            public static ReportFieldDescriptor IxlaLiaComSales = new ReportFieldDescriptor("rEvdaRiaSlsTot", "IxlaLia.com Sales");
            /// <summary>
            /// The refund and void summaries use "All" suffix keys.
            /// </summary>
            public static ReportFieldDescriptor RefundsPayed = new ReportFieldDescriptor("rRefundsAll", "Refunds Payed");
            public static ReportFieldDescriptor VoidPayments = new ReportFieldDescriptor("rVoidsAll", "Void  Payments");
            /// <summary>
            /// The advance deposit group uses "rAd" keys. The total spells out "rAdTotal" instead
            /// of "Tot". Payments has a separate "rAdvDep" triad.
            /// </summary>
            public static ReportFieldDescriptor AdvanceDepositOnTransaction = new ReportFieldDescriptor("rAdDep", "Advance Deposit");
            public static ReportFieldDescriptor AdvanceDepositsTaken = new ReportFieldDescriptor("rAdTaken", "Advance Deposits Taken");
            public static ReportFieldDescriptor AdvanceDepositsUsed = new ReportFieldDescriptor("rAdUsed", "Advance Deposits Used");
            public static ReportFieldDescriptor AdvanceDepositsTotal = new ReportFieldDescriptor("rAdTotal", "Advance Deposits Total");
            /// <summary>
            /// The receivable and payable keys split into "In", "Out" and totals.
            /// AccountsPayableOut and AccountsPayableTotal share the label "Accounts Payable".
            /// </summary>
            public static ReportFieldDescriptor AccountsReceivable = new ReportFieldDescriptor("rAcctRecTot", "Accounts Receivable");
            public static ReportFieldDescriptor AccountsReceivableIn = new ReportFieldDescriptor("rAcctRecIn", "Accounts Receivable In");
            public static ReportFieldDescriptor AccountsReceivableOut = new ReportFieldDescriptor("rAcctRecOut", "Accounts Receivable Out");
            public static ReportFieldDescriptor AccountsPayableOut = new ReportFieldDescriptor("rAcctPayOut", "Accounts Payable");
            public static ReportFieldDescriptor AccountsPayableIn = new ReportFieldDescriptor("rAcctPayIn", "Accounts Payable In");
            public static ReportFieldDescriptor AccountsPayableTotal = new ReportFieldDescriptor("rAcctPayTot", "Accounts Payable");
            public static ReportFieldDescriptor AccountsPayableReceivableTotal = new ReportFieldDescriptor("rAcctRecPayTot", "Accounts Payable/Receivable Total");
            /// <summary>
            /// These are summary counts for rooms and nights. NumberOfGuests uses "rNumGstSplit",
            /// separate from the "rNumGst..." triad above.
            /// </summary>
            public static ReportFieldDescriptor TotalRoomsOccupied = new ReportFieldDescriptor("rRmOccTot", "Total Rooms Occupied");
            public static ReportFieldDescriptor NumberOfGuests = new ReportFieldDescriptor("rNumGstSplit", "# Guests (Adults / Children)");
            public static ReportFieldDescriptor TotalRoomsSold = new ReportFieldDescriptor("rRmSoldTot", "Total Rooms Sold");
            public static ReportFieldDescriptor TotalRoomNightsSold = new ReportFieldDescriptor("rRmNtSoldTot", "Total Room Nights Sold");
        }
        #endregion

        #region Property
        /// <summary>
        /// These are property-level fields for report headers, using the "p" prefix.
        /// EvdaRiaPropertyID and IdType have no prefix.
        /// </summary>
        public static class Property {
            /// <summary>
            /// Property header fields pass labels that start with "Property" or name the item
            /// directly.
            /// </summary>
            public static ReportFieldDescriptor Name = new ReportFieldDescriptor("pName", "Property name");
            public static ReportFieldDescriptor InnkeeperName = new ReportFieldDescriptor("pIKName", "Innkeeper Name");
            public static ReportFieldDescriptor Email = new ReportFieldDescriptor("pEmail", "Property Email");
            public static ReportFieldDescriptor AddressFull = new ReportFieldDescriptor("pAddr", "Property Address - All (e.g. Addr1, Addr2, City, State, Zip)");
            public static ReportFieldDescriptor AddressLine1 = new ReportFieldDescriptor("pAddr1", "Property Address 1");
            public static ReportFieldDescriptor AddressLine2 = new ReportFieldDescriptor("pAddr2", "Property Address 2");
            public static ReportFieldDescriptor City = new ReportFieldDescriptor("pCity", "Property City");
            public static ReportFieldDescriptor State = new ReportFieldDescriptor("pState", "Property State");
            public static ReportFieldDescriptor Zip = new ReportFieldDescriptor("pZip", "Property Zipcode");
            public static ReportFieldDescriptor Country = new ReportFieldDescriptor("pCountry", "Property Country");
            public static ReportFieldDescriptor Phone1 = new ReportFieldDescriptor("pPhone1", "Property Phone 1");
            public static ReportFieldDescriptor Phone2 = new ReportFieldDescriptor("pPhone2", "Property Phone 2");
            public static ReportFieldDescriptor Fax = new ReportFieldDescriptor("pFax", "Property Fax");
            public static ReportFieldDescriptor Logo = new ReportFieldDescriptor("pLogo", "Property Logo");
            public static ReportFieldDescriptor Terms = new ReportFieldDescriptor("pTerms", "Property Terms");
            public static ReportFieldDescriptor CancellationPolicy = new ReportFieldDescriptor("pCnclPolcy", "Property Cancel Policy");
            public static ReportFieldDescriptor Login = new ReportFieldDescriptor("pLogin", "Property Login");
            public static ReportFieldDescriptor Password = new ReportFieldDescriptor("pPwd", "Property Password");
            public static ReportFieldDescriptor BookingEngineLink = new ReportFieldDescriptor("pBELink", "Booking Engine Link");
            public static ReportFieldDescriptor EvdaRiaPropertyID = new ReportFieldDescriptor("EvdaRiaPropertyID", "Booking Engine Link");
            public static ReportFieldDescriptor IdType = new ReportFieldDescriptor("IdType", "Id Type to query for at the end of the EvdaRia Url");
            /// <summary>
            /// These are the account identifier and key fields for the property. Both pass labels.
            /// </summary>
            public static ReportFieldDescriptor PortalAccountID = new ReportFieldDescriptor("pPortalId", "Portal Account ID (PAID)");
            public static ReportFieldDescriptor ActivationKey = new ReportFieldDescriptor("pActKey", "Activation Key");
        }
        #endregion

        #region Report Template
        public static class Template {
            /// <summary>
            /// The date format text appears only in the label strings. The key holds no format
            /// information.
            /// </summary>
            public static ReportFieldDescriptor PrintDate = new ReportFieldDescriptor("tDate", "Template printed date - MM/DD/YYYY");
            public static ReportFieldDescriptor PrintTime = new ReportFieldDescriptor("tTime", "Template printed time");
            public static ReportFieldDescriptor StartDate = new ReportFieldDescriptor("tDateSt", "Template start date - MM/DD/YYYY");
            public static ReportFieldDescriptor EndDate = new ReportFieldDescriptor("tDateEnd", "Template end date- MM/DD/YYYY");
            /// <summary>
            /// BookFront and BookBack further down reuse this exact label, "dateRange of report",
            /// so the label does not identify a single field.
            /// </summary>
            public static ReportFieldDescriptor DateRange = new ReportFieldDescriptor("tDateRange", "dateRange of report");
            public static ReportFieldDescriptor RangeEnd = new ReportFieldDescriptor("tRangeEnd", "end of dateRange of report");
            public static ReportFieldDescriptor ReportType = new ReportFieldDescriptor("tReportType", "whether Standard or Comparison");
            public static ReportFieldDescriptor DateSeparator = new ReportFieldDescriptor("tDateDash", "The Dash if two dates are displayed");
            public static ReportFieldDescriptor GroupBy = new ReportFieldDescriptor("tGrpBy", "Template group by");
            public static ReportFieldDescriptor SortBy = new ReportFieldDescriptor("tSort", "Template sort by");
            public static ReportFieldDescriptor Filter = new ReportFieldDescriptor("tFilter", "Template filter");
            /// <summary>
            /// The year is read from DateTime.Now once, in local time, when Template's static
            /// initializers run, and is then fixed for the process. A process whose Template fields
            /// initialized in late December keeps that year's number after New Year until it
            /// restarts.
            /// </summary>
            public static ReportFieldDescriptor EvdaRiaCopyright = new ReportFieldDescriptor("CopyrightBB", "Copyright " + DateTime.Now.Year + " IxlaLia.com, 100 Sample Street, Suite 1, Exampleville");
            public static ReportFieldDescriptor AlririxCopyright = new ReportFieldDescriptor("CopyrightRZ", "Copyright " + DateTime.Now.Year + " MelleRix LLC, 100 Sample Street, Suite 1, Exampleville");
            /// <summary>
            /// The long date form is a separate key, "tDateL", from the short "tDate".
            /// </summary>
            public static ReportFieldDescriptor PrintDateLong = new ReportFieldDescriptor("tDateL", "Template Printed Date - Long (e.g. Friday, February 2, 2006)");
            public static ReportFieldDescriptor DetailLevel = new ReportFieldDescriptor("tDtlLvl", "Template Detail Level (with Detail / Summary)");
            public static ReportFieldDescriptor Description = new ReportFieldDescriptor("tDescription", "Template Description");
            public static ReportFieldDescriptor EmailBody = new ReportFieldDescriptor("tEmailBody", "Email Body");
            /// <summary>
            /// The "Os" in "tIncludeOsSetting" is the same abbreviation used in the out-of-service
            /// lists ("rNumNtOs...") in the top-level class.
            /// </summary>
            public static ReportFieldDescriptor OutOfServiceSetting = new ReportFieldDescriptor("tIncludeOsSetting", "Occupancy Out Of Service Setting");
            public static ReportFieldDescriptor BookFront = new ReportFieldDescriptor("tBookFront", "dateRange of report");
            public static ReportFieldDescriptor BookBack = new ReportFieldDescriptor("tBookBack", "dateRange of report");
            public static ReportFieldDescriptor BookByDate = new ReportFieldDescriptor("tDateBookedBy", "Date Booked By");
        }
        #endregion

        #region Payments
        /// <summary>
        /// Payment keys mostly follow "r" plus a direction letter plus a tender plus a suffix. D, P
        /// and R match the field names Deposit, Payment and Refund. Tenders are Cash, Chk, Visa,
        /// MC, Amex, Disc, GC and Oth, and suffixes are "SbTot" or "Dtl". Example: the refund
        /// subtotal for checks is "rRChkSbTot". Direct deposit and the deposit-on-payment triads do
        /// not follow this scheme.
        /// </summary>
        public static class Payments {
            public static ReportFieldDescriptor TransactionType = new ReportFieldDescriptor("rTransactionType");
            /// <summary>
            /// This triad is for deposits used. Its keys shorten "Used" to "U": "rDepUDtl",
            /// "rDepUSbTot", "rDepUTot". Sales has longer "sDepUsed..." keys.
            /// </summary>
            public static ReportFieldDescriptor DepositUsedDetail = new ReportFieldDescriptor("rDepUDtl");
            public static ReportFieldDescriptor DepositUsedSubTotal = new ReportFieldDescriptor("rDepUSbTot");
            public static ReportFieldDescriptor DepositUsedTotal = new ReportFieldDescriptor("rDepUTot");
            public static ReportFieldDescriptor IsDeposit = new ReportFieldDescriptor("rIsDep");
            public static ReportFieldDescriptor PaymentType = new ReportFieldDescriptor("rPmtTyp");
            public static ReportFieldDescriptor PaymentMethod = new ReportFieldDescriptor("rPmtMthd");
            public static ReportFieldDescriptor AccountName = new ReportFieldDescriptor("rActName");
            public static ReportFieldDescriptor AccountDisplayNumber = new ReportFieldDescriptor("rActDispNum");
            public static ReportFieldDescriptor AccountType = new ReportFieldDescriptor("rActType");
            public static ReportFieldDescriptor AccountSubType = new ReportFieldDescriptor("rActSubType");
            public static ReportFieldDescriptor Description = new ReportFieldDescriptor("rPmtDesc");
            public static ReportFieldDescriptor Note = new ReportFieldDescriptor("rPmtNote");
            /// <summary>
            /// These are the subtotals for each tender and direction. The detail block further down
            /// mirrors this one key for key with "Dtl" in place of "SbTot".
            /// </summary>
            public static ReportFieldDescriptor CashDepositSubTotal = new ReportFieldDescriptor("rDCashSbTot");
            public static ReportFieldDescriptor CashPaymentSubTotal = new ReportFieldDescriptor("rPCashSbTot");
            public static ReportFieldDescriptor CashRefundSubTotal = new ReportFieldDescriptor("rRCashSbTot");
            public static ReportFieldDescriptor CheckDepositSubTotal = new ReportFieldDescriptor("rDChkSbTot");
            public static ReportFieldDescriptor CheckPaymentSubTotal = new ReportFieldDescriptor("rPChkSbTot");
            public static ReportFieldDescriptor CheckRefundSubTotal = new ReportFieldDescriptor("rRChkSbTot");
            public static ReportFieldDescriptor VisaDepositSubTotal = new ReportFieldDescriptor("rDVisaSbTot");
            public static ReportFieldDescriptor VisaPaymentSubTotal = new ReportFieldDescriptor("rPVisaSbTot");
            public static ReportFieldDescriptor VisaRefundSubTotal = new ReportFieldDescriptor("rRVisaSbTot");
            public static ReportFieldDescriptor MCDepositSubTotal = new ReportFieldDescriptor("rDMCSbTot");
            public static ReportFieldDescriptor MCPaymentSubTotal = new ReportFieldDescriptor("rPMCSbTot");
            public static ReportFieldDescriptor MCRefundSubTotal = new ReportFieldDescriptor("rRMCSbTot");
            /// <summary>
            /// The key is "rMCTot". MastercardTotal below lists "rMcTot", which differs only in the
            /// case of the "C".
            /// </summary>
            public static ReportFieldDescriptor MCTotal = new ReportFieldDescriptor("rMCTot");
            public static ReportFieldDescriptor AmexDepositSubTotal = new ReportFieldDescriptor("rDAmexSbTot");
            public static ReportFieldDescriptor AmexPaymentSubTotal = new ReportFieldDescriptor("rPAmexSbTot");
            public static ReportFieldDescriptor AmexRefundSubTotal = new ReportFieldDescriptor("rRAmexSbTot");
            public static ReportFieldDescriptor DiscoverDepositSubTotal = new ReportFieldDescriptor("rDDiscSbTot");
            public static ReportFieldDescriptor DiscoverPaymentSubTotal = new ReportFieldDescriptor("rPDiscSbTot");
            public static ReportFieldDescriptor DiscoverRefundSubTotal = new ReportFieldDescriptor("rRDiscSbTot");
            public static ReportFieldDescriptor GCDepositSubTotal = new ReportFieldDescriptor("rDGCSbTot");
            public static ReportFieldDescriptor GCPaymentSubTotal = new ReportFieldDescriptor("rPGCSbTot");
            /// <summary>
            /// Third-party gift certificate keys insert "T" before "GC": "rPTGCSbTot",
            /// "rRTGCSbTot", "rTGCTot". There is no third-party deposit entry.
            /// </summary>
            public static ReportFieldDescriptor ThirdPartyGCPaymentSubTotal = new ReportFieldDescriptor("rPTGCSbTot");
            public static ReportFieldDescriptor GCPaymentTotal = new ReportFieldDescriptor("rPGCTot");
            public static ReportFieldDescriptor ThirdPartyGCPaymentTotal = new ReportFieldDescriptor("rPTGCTot");
            public static ReportFieldDescriptor PrePaidPaymentSubTotal = new ReportFieldDescriptor("rPPreSbTot");
            public static ReportFieldDescriptor GCRefundSubTotal = new ReportFieldDescriptor("rRGCSbTot");
            public static ReportFieldDescriptor ThirdPartyGCRefundSubTotal = new ReportFieldDescriptor("rRTGCSbTot");
            /// <summary>
            /// GCTotal uses "rGCTot". GiftCertTotal below lists "rGcTot", which differs only in
            /// letter case.
            /// </summary>
            public static ReportFieldDescriptor GCTotal = new ReportFieldDescriptor("rGCTot");
            public static ReportFieldDescriptor ThirdPartyGCTotal = new ReportFieldDescriptor("rTGCTot");
            /// <summary>
            /// Direct deposit keys put the direction letter at the end: "rDirDSbTotD" and
            /// "rDirDSbTotP", with "rDirDDtlD" and "rDirDDtlP" in the detail block. Neither block
            /// has a refund variant.
            /// </summary>
            public static ReportFieldDescriptor DDDepositSubTotal = new ReportFieldDescriptor("rDirDSbTotD");
            public static ReportFieldDescriptor DDPaymentSubTotal = new ReportFieldDescriptor("rDirDSbTotP");
            public static ReportFieldDescriptor DDTotal = new ReportFieldDescriptor("rDirDTot");
            public static ReportFieldDescriptor OtherDepositSubTotal = new ReportFieldDescriptor("rDOthSbTot");
            public static ReportFieldDescriptor OtherPaymentSubTotal = new ReportFieldDescriptor("rPOthSbTot");
            public static ReportFieldDescriptor OtherRefundSubTotal = new ReportFieldDescriptor("rROthSbTot");
            public static ReportFieldDescriptor OtherTotal = new ReportFieldDescriptor("rOthTot");
            /// <summary>
            /// The overall totals by direction are "rDTot" for deposits and "rRTot" for refunds.
            /// The grand total uses "rPmtTot", while PaymentTotal further down uses "rPTot".
            /// </summary>
            public static ReportFieldDescriptor DepositTotal = new ReportFieldDescriptor("rDTot");
            public static ReportFieldDescriptor RefundTotal = new ReportFieldDescriptor("rRTot");
            public static ReportFieldDescriptor Total = new ReportFieldDescriptor("rPmtTot");
            /// <summary>
            /// The detail keys mirror the subtotal block. Each tender also gets a combined subtotal
            /// without a direction letter, such as "rCashSbTot" and "rChkSbTot".
            /// </summary>
            public static ReportFieldDescriptor CashDepositDetail = new ReportFieldDescriptor("rDCashDtl");
            public static ReportFieldDescriptor CashPaymentDetail = new ReportFieldDescriptor("rPCashDtl");
            public static ReportFieldDescriptor CashRefundDetail = new ReportFieldDescriptor("rRCashDtl");
            public static ReportFieldDescriptor CashSubTotal = new ReportFieldDescriptor("rCashSbTot");
            public static ReportFieldDescriptor CheckDepositDetail = new ReportFieldDescriptor("rDChkDtl");
            public static ReportFieldDescriptor CheckPaymentDetail = new ReportFieldDescriptor("rPChkDtl");
            public static ReportFieldDescriptor CheckRefundDetail = new ReportFieldDescriptor("rRChkDtl");
            public static ReportFieldDescriptor CheckSubTotal = new ReportFieldDescriptor("rChkSbTot");
            public static ReportFieldDescriptor VisaDepositDetail = new ReportFieldDescriptor("rDVisaDtl");
            public static ReportFieldDescriptor VisaPaymentDetail = new ReportFieldDescriptor("rPVisaDtl");
            public static ReportFieldDescriptor VisaRefundDetail = new ReportFieldDescriptor("rRVisaDtl");
            public static ReportFieldDescriptor VisaSubTotal = new ReportFieldDescriptor("rVisaSbTot");
            public static ReportFieldDescriptor MCDepositDetail = new ReportFieldDescriptor("rDMCDtl");
            public static ReportFieldDescriptor MCPaymentDetail = new ReportFieldDescriptor("rPMCDtl");
            public static ReportFieldDescriptor MCRefundDetail = new ReportFieldDescriptor("rRMCDtl");
            public static ReportFieldDescriptor MCSubTotal = new ReportFieldDescriptor("rMCSbTot");
            public static ReportFieldDescriptor AmexDepositDetail = new ReportFieldDescriptor("rDAmexDtl");
            public static ReportFieldDescriptor AmexPaymentDetail = new ReportFieldDescriptor("rPAmexDtl");
            public static ReportFieldDescriptor AmexRefundDetail = new ReportFieldDescriptor("rRAmexDtl");
            public static ReportFieldDescriptor AmexSubTotal = new ReportFieldDescriptor("rAmexSbTot");
            public static ReportFieldDescriptor DiscoverDepositDetail = new ReportFieldDescriptor("rDDiscDtl");
            public static ReportFieldDescriptor DiscoverPaymentDetail = new ReportFieldDescriptor("rPDiscDtl");
            public static ReportFieldDescriptor DiscoverRefundDetail = new ReportFieldDescriptor("rRDiscDtl");
            public static ReportFieldDescriptor DiscoverSubTotal = new ReportFieldDescriptor("rDiscSbTot");
            public static ReportFieldDescriptor GCDepositDetail = new ReportFieldDescriptor("rDGCDtl");
            public static ReportFieldDescriptor GCPaymentDetail = new ReportFieldDescriptor("rPGCDtl");
            public static ReportFieldDescriptor ThirdPartyGCPaymentDetail = new ReportFieldDescriptor("rPTGCDtl");
            /// <summary>
            /// PrePaymentDetail ("rPPreDtl") pairs with PrePaidPaymentSubTotal ("rPPreSbTot")
            /// above. The field names differ while the keys share "rPPre".
            /// </summary>
            public static ReportFieldDescriptor PrePaymentDetail = new ReportFieldDescriptor("rPPreDtl");
            public static ReportFieldDescriptor GCRefundDetail = new ReportFieldDescriptor("rRGCDtl");
            public static ReportFieldDescriptor ThirdPartyGCRefundDetail = new ReportFieldDescriptor("rRTGCDtl");
            public static ReportFieldDescriptor GCSubTotal = new ReportFieldDescriptor("rGCSbTot");
            public static ReportFieldDescriptor ThirdPartyGCSubTotal = new ReportFieldDescriptor("rTGCSbTot");
            public static ReportFieldDescriptor DDDepositDetail = new ReportFieldDescriptor("rDirDDtlD");
            public static ReportFieldDescriptor DDPaymentDetail = new ReportFieldDescriptor("rDirDDtlP");
            public static ReportFieldDescriptor DDSubTotal = new ReportFieldDescriptor("rDirDSbTot");
            public static ReportFieldDescriptor OtherDepositDetail = new ReportFieldDescriptor("rDOthDtl");
            public static ReportFieldDescriptor OtherPaymentDetail = new ReportFieldDescriptor("rPOthDtl");
            public static ReportFieldDescriptor OtherRefundDetail = new ReportFieldDescriptor("rROthDtl");
            public static ReportFieldDescriptor OtherSubTotal = new ReportFieldDescriptor("rOthSbTot");
            public static ReportFieldDescriptor DepositSubTotal = new ReportFieldDescriptor("rDSbTot");
            /// <summary>
            /// These six totals pass a list entry spelled with "Ttl" where the key has "Tot". For
            /// example, "rCashTot" lists "rCashTtl". The Amex list entry "rAmxTtl" also drops the
            /// "e".
            /// </summary>
            public static ReportFieldDescriptor CashTotal = new ReportFieldDescriptor("rCashTot", Field.MakeList("rCashTtl"), "Cash Total");
            public static ReportFieldDescriptor CheckTotal = new ReportFieldDescriptor("rChkTot", Field.MakeList("rChkTtl"), "Check Total");
            public static ReportFieldDescriptor VisaTotal = new ReportFieldDescriptor("rVisaTot", Field.MakeList("rVisaTtl"), "Visa Total");
            public static ReportFieldDescriptor AmexTotal = new ReportFieldDescriptor("rAmexTot", Field.MakeList("rAmxTtl"), "AMEX Total");
            public static ReportFieldDescriptor DiscoverTotal = new ReportFieldDescriptor("rDiscTot", Field.MakeList("rDiscTtl"), "Discover Total");
            public static ReportFieldDescriptor PaymentTotal = new ReportFieldDescriptor("rPTot", Field.MakeList("rPmtTtl"), "Payment total");
            public static ReportFieldDescriptor PaymentAmount = new ReportFieldDescriptor("rPmtAmt");
            /// <summary>
            /// These triads sit in Payments but use "s" keys ("sDepUnUsedPmt", "sDepUsedPmt"), and
            /// their detail keys have no "Dtl" suffix.
            /// </summary>
            public static ReportFieldDescriptor UnUsedDepositOnPayment = new ReportFieldDescriptor("sDepUnUsedPmt");
            public static ReportFieldDescriptor UnUsedDepositOnPaymentSubTotal = new ReportFieldDescriptor("sDepUnUsedPmtSbTot");
            public static ReportFieldDescriptor UnUsedDepositOnPaymentTotal = new ReportFieldDescriptor("sDepUnUsedPmtTot");
            /// <summary>
            /// This triad uses "rAdvDep". Sales.AdvanceDepositOnTransaction uses "rAdDep", a
            /// separate key.
            /// </summary>
            public static ReportFieldDescriptor AdvancedDeposit = new ReportFieldDescriptor("rAdvDep");
            public static ReportFieldDescriptor AdvancedDepositSubTotal = new ReportFieldDescriptor("rAdvDepSbTot");
            public static ReportFieldDescriptor AdvancedDepositTotal = new ReportFieldDescriptor("rAdvDepTot");
            public static ReportFieldDescriptor UsedDepositOnPayment = new ReportFieldDescriptor("sDepUsedPmt");
            public static ReportFieldDescriptor UsedDepositOnPaymentSubTotal = new ReportFieldDescriptor("sDepUsedPmtSbTot");
            public static ReportFieldDescriptor UsedDepositOnPaymentTotal = new ReportFieldDescriptor("sDepUsedPmtTot");
            public static ReportFieldDescriptor PaymentTime = new ReportFieldDescriptor("rPmtTime");
            /// <summary>
            /// This subtotal uses "rPSbTot" with list "rPmtSbTtl". SubTotal on the following lines
            /// uses "rPmtSbTot", a different key. All three subtotal entries sit next to each
            /// other.
            /// </summary>
            public static ReportFieldDescriptor PaymentSubTotal = new ReportFieldDescriptor("rPSbTot", Field.MakeList("rPmtSbTtl"));
            public static ReportFieldDescriptor RefundSubTotal = new ReportFieldDescriptor("rRSbTot");
            public static ReportFieldDescriptor SubTotal = new ReportFieldDescriptor("rPmtSbTot");
            /// <summary>
            /// These three reverse the spelling pattern of the Cash-to-Payment totals above: the
            /// key ends in "Ttl" and the list entry in "Tot", as in "rMcTtl" listing "rMcTot".
            /// </summary>
            public static ReportFieldDescriptor MastercardTotal = new ReportFieldDescriptor("rMcTtl", Field.MakeList("rMcTot"), "MasterCard Total");
            public static ReportFieldDescriptor CreditCardTotal = new ReportFieldDescriptor("rCCTtl", Field.MakeList("rCCTot"), "Credit Card Total");
            public static ReportFieldDescriptor GiftCertTotal = new ReportFieldDescriptor("rGcTtl", Field.MakeList("rGcTot"), "Gift Certificate Total");
            /// <summary>
            /// The list covers "SubTot" and "SbTot" spellings while the key uses "SbTtl".
            /// </summary>
            public static ReportFieldDescriptor PaymentTypeSubTotal = new ReportFieldDescriptor("rPmtTypeSbTtl", Field.MakeList("rPmtTypeSubTot", "rPmtTypeSbTot"), "Payment Type SubTotal");
            public static ReportFieldDescriptor PaymentTypeDetail = new ReportFieldDescriptor("rPmtTypeDtl", "Payment Type Detail");
            /// <summary>
            /// "rPmtNotes" differs from the Note key "rPmtNote" only by the final "s". They are
            /// separate descriptors.
            /// </summary>
            public static ReportFieldDescriptor PaymentNotes = new ReportFieldDescriptor("rPmtNotes");
            public static ReportFieldDescriptor CheckNumber = new ReportFieldDescriptor("rChkNum");
        }
        #endregion

        #region GiftCertificates
        /// <summary>
        /// All seven third-party gift certificate keys start "rGC3rd" and use the key-only form.
        /// Only the amount has a total ("rGC3rdAmtTot").
        /// </summary>
        public static class GiftCertificates {
            public static ReportFieldDescriptor ThirdPartyIssuer = new ReportFieldDescriptor("rGC3rdIssuer");
            public static ReportFieldDescriptor ThirdPartyNumber = new ReportFieldDescriptor("rGC3rdNum");
            public static ReportFieldDescriptor ThirdPartyOrderNumber = new ReportFieldDescriptor("rGC3rdOrd");
            public static ReportFieldDescriptor ThirdPartyRedeemer = new ReportFieldDescriptor("rGC3rdRdmBy");
            public static ReportFieldDescriptor ThirdPartyRedeemedOn = new ReportFieldDescriptor("rGC3rdRdmOn");
            public static ReportFieldDescriptor ThirdPartyAmount = new ReportFieldDescriptor("rGC3rdAmt");
            public static ReportFieldDescriptor ThirdPartyAmountTotal = new ReportFieldDescriptor("rGC3rdAmtTot");
        }
        #endregion

        #region Inventory
        /// <summary>
        /// All sixteen inventory keys use the "av" prefix and the key-only form. None passes a list
        /// or label.
        /// </summary>
        public static class Inventory {
            public static ReportFieldDescriptor MaxDaysToCheckIn = new ReportFieldDescriptor("avMaxDaysToCheckIn");
            public static ReportFieldDescriptor RoomId = new ReportFieldDescriptor("avRoomId");
            public static ReportFieldDescriptor RoomName = new ReportFieldDescriptor("avRoomName");
            public static ReportFieldDescriptor TimeStamp = new ReportFieldDescriptor("avTimeStamp");
            public static ReportFieldDescriptor AffectedDates = new ReportFieldDescriptor("avEffDates");
            public static ReportFieldDescriptor BlackoutDates = new ReportFieldDescriptor("avBlackout");
            public static ReportFieldDescriptor NewRate = new ReportFieldDescriptor("avRate");
            public static ReportFieldDescriptor NewAvailability = new ReportFieldDescriptor("avAvail");
            public static ReportFieldDescriptor NewMinimumStay = new ReportFieldDescriptor("avMinStay");
            public static ReportFieldDescriptor NewMaximumStay = new ReportFieldDescriptor("avMaxStay");
            public static ReportFieldDescriptor RowColor = new ReportFieldDescriptor("avRowColor");
            public static ReportFieldDescriptor Type = new ReportFieldDescriptor("avType");
            public static ReportFieldDescriptor DateFrom = new ReportFieldDescriptor("avDateFrom");
            public static ReportFieldDescriptor DateTo = new ReportFieldDescriptor("avDateTo");
            public static ReportFieldDescriptor ProcessingCompletedUrl = new ReportFieldDescriptor("avProcessingUrl");
            public static ReportFieldDescriptor ActivityLogID = new ReportFieldDescriptor("avActivityLogID");
        }
        #endregion

        #region TripInsurance
        /// <summary>
        /// The three descriptors use "sTripIns" keys. TripInsuranceText is the only plain string
        /// field in this file.
        /// </summary>
        public static class TripInsurance {
            public static ReportFieldDescriptor TripInsText = new ReportFieldDescriptor("sTripInsText");
            public static ReportFieldDescriptor TripInsTot = new ReportFieldDescriptor("sTripInsTot");
            public static ReportFieldDescriptor TripInsPolicy = new ReportFieldDescriptor("sTripInsPolicy");
            /// <summary>
            /// This is the only readonly member here. It cannot be reassigned after type
            /// initialization, unlike the descriptor fields. Because it is static readonly rather
            /// than const, other assemblies read its value at run time rather than embedding it
            /// when they compile.
            /// </summary>
            public static readonly string TripInsuranceText = "International Lodging Protector";
        }
        #endregion

        #region Discount Codes
        /// <summary>
        /// Discount fields split by prefix. The first five use "s" keys. The rest use "r" keys,
        /// including code, type, value, an amount triad and usage counts.
        /// </summary>
        public static class DiscountCodes {
            public static ReportFieldDescriptor DiscountText = new ReportFieldDescriptor("sDiscountText");
            public static ReportFieldDescriptor DiscountTot = new ReportFieldDescriptor("sDiscountTot");
            public static ReportFieldDescriptor Discount = new ReportFieldDescriptor("sDisc");
            public static ReportFieldDescriptor InvoiceDiscountName = new ReportFieldDescriptor("sDiscName");
            public static ReportFieldDescriptor InvoiceDiscountAmt = new ReportFieldDescriptor("sDiscAmt");
            /// <summary>
            /// DiscountName ("rDiscName") is separate from InvoiceDiscountName ("sDiscName"). The
            /// two keys differ only in the prefix letter.
            /// </summary>
            public static ReportFieldDescriptor DiscountName = new ReportFieldDescriptor("rDiscName");
            public static ReportFieldDescriptor DiscountCode = new ReportFieldDescriptor("rDiscCode");
            public static ReportFieldDescriptor DiscountType = new ReportFieldDescriptor("rDiscType");
            public static ReportFieldDescriptor DiscountValue = new ReportFieldDescriptor("rDiscValue");
            public static ReportFieldDescriptor DiscountAmtDtl = new ReportFieldDescriptor("rDiscAmtDtl");
            public static ReportFieldDescriptor DiscountAmtSubTotal = new ReportFieldDescriptor("rDiscAmtSbTot");
            public static ReportFieldDescriptor DiscountAmtTotal = new ReportFieldDescriptor("rDiscAmtTot");
            /// <summary>
            /// The usage entries use "rDiscUsedDtl" and "rDiscUsedSbTot". No key ending in "Tot"
            /// alone exists for usage.
            /// </summary>
            public static ReportFieldDescriptor DiscountTimesUsed = new ReportFieldDescriptor("rDiscUsedDtl");
            public static ReportFieldDescriptor DiscountUsedTotal = new ReportFieldDescriptor("rDiscUsedSbTot");
        }
        #endregion
    }
}
