/*
 * Abstract base for payment requests that carries the card source (token UUID, pan name or
 * sensitive form UUID), card details, amount and billing address as XML elements. A few further
 * values live as string entries through the inherited GetEntry and SetEntry. Every parameterized
 * constructor sets its card-source fields and then reaches BaseHapiSale, either directly or
 * through BaseSet. BaseHapiSale replaces BillToAddress with an empty one, stores the amount and
 * writes the user as the customer id. Of these constructors, only the parameterless one assigns
 * GatewayData.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI {
    [Serializable]
    public abstract class HapiPaymentObject<T> : HapiGatewayObject<T> where T : HapiPaymentObject<T> {
        [XmlElement( "sensitiveFormUuid" )]
        public string SensitiveFormUuid { get; set; }

        [XmlElement( "hapiUserPanName" )]
        public string HapiUserPanName { get; set; }

        /// <summary>
        /// Serialized as "customerId" and kept equal to the entry by the GateWayCustomerId setter;
        /// setting this property alone leaves the entry unchanged.
        /// </summary>
        [XmlElement( "customerId" )]
        public string HapiCustomerId { get; set; }

        [XmlElement( "gatewayPrincipalName" )]
        public string GatewayPrincipalName { get; set; }

        [XmlElement( "expireMonth" )]
        public int ExpireMonth { get; set; }

        [XmlElement( "expireYear" )]
        public int ExpireYear { get; set; }

        [XmlElement( "isCardPresent" )]
        public bool IsCardPresent { get; set; }

        [XmlElement( "cardHolderName" )]
        public string CardHolderName { get; set; }

        [XmlElement( "billToAddress" )]
        public HapiBillToAddress BillToAddress { get; set; }

        [XmlElement( "cardType" )]
        public string CardType { get; set; }

        [XmlElement( "merchantRefCode" )]
        public string MerchantRefCode { get; set; }

        [XmlElement( "hapiTokenUuid" )]
        public string HapiTokenUuid { get; set; }

        [XmlElement( "amount" )]
        public HapiMoney Amount { get; set; }

        [XmlElement( "level23Data" )]
        public string Level23Data { get; set; }

        /// <summary>
        /// The getter reads only the "customerId" entry, with null as fallback. The setter writes
        /// that entry and HapiCustomerId, so the two agree only when values go through this
        /// property.
        /// </summary>
        public string GateWayCustomerId {
            get { return GetEntry<string>( "customerId", null ); }
            set {
                SetEntry( "customerId", value );
                HapiCustomerId = value;
            }
        }

        /// <summary>
        /// HMS folio ID
        /// </summary>
        public string FolidId {
            // Stored under the "folioId" entry key, with null as the fallback.
            get { return GetEntry<string>( "folioId", null ); }
            set { SetEntry( "folioId", value ); }
        }

        /// <summary>
        /// Level 2/3 data
        /// </summary>
        public DateTime CheckInDate {
            get { return GetEntry<DateTime>( "checkInDate", DateTime.MinValue ); }
            // The setter stores value.ToString(), which follows the current culture's date format;
            // the getter passes DateTime.MinValue as the GetEntry fallback.
            set { SetEntry( "checkInDate", value.ToString() ); }
        }

        /// <summary>
        /// Level 2/3 data
        /// </summary>
        public DateTime CheckOutDate {
            // The fallback is DateTime.MaxValue, the opposite end from CheckInDate.
            get { return GetEntry( "checkOutDate", DateTime.MaxValue ); }
            set { SetEntry( "checkOutDate", value.ToString() ); }
        }

        /// <summary>
        /// Level 2/3 data
        /// </summary>
        public int LengthOfStay {
            // Getter and setter use this key string exactly as written; changing it in one place
            // makes stored entries unreadable by this property.
            get { return GetEntry<int>( "lenghtOfStay", 0 ); }
            set { SetEntry( "lenghtOfStay", value.ToString() ); }
        }

        /// <summary>
        /// Level 2/3 data
        /// </summary>
        public decimal AvgDailyRate {
            // Stored under the "roomRate" key, and the setter uses decimal.ToString() in the
            // current culture.
            get { return GetEntry( "roomRate", 0.0M ); }
            set { SetEntry( "roomRate", value.ToString() ); }
        }

        /// <summary>
        /// Ensures Amount, GatewayData and BillToAddress are non-null for objects built empty, as
        /// XmlSerializer builds them.
        /// </summary>
        protected HapiPaymentObject() {
            Amount = new HapiMoney();
            GatewayData = new List<HapiEntry>();
            BillToAddress = new HapiBillToAddress();
        }

        /// <summary>
        /// For example, new HapiAuthorization("u", "tok", 12.5m) gives HapiTokenUuid "tok", Amount
        /// 12.5 USD and customer id "u".
        /// </summary>
        protected HapiPaymentObject( String user, String tokenUuid, HapiMoney amount ) {
            HapiTokenUuid = tokenUuid;
            BaseHapiSale( user, amount );
        }

        protected HapiPaymentObject( String user, String tokenUuid, decimal amount ) {
            HapiTokenUuid = tokenUuid;
            BaseHapiSale( user, new HapiMoney( amount ) );
        }

        protected HapiPaymentObject( String user, String tokenUuid, String amount ) {
            HapiTokenUuid = tokenUuid;
            // HapiMoney parses the string; text that does not parse becomes 0 USD.
            BaseHapiSale( user, new HapiMoney( amount ) );
        }

        protected HapiPaymentObject( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount ) {
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, amount, cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount ) {
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount ) {
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount ) {
            // A null form throws a NullReferenceException here, before any other field is set.
            SensitiveFormUuid = form.Id;
            BaseSet( gatewayPrincipalName, amount, cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount ) {
            SensitiveFormUuid = form.Id;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount ) {
            SensitiveFormUuid = form.Id;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount ) {
            SensitiveFormUuid = form.Id;
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, amount, cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount ) {
            SensitiveFormUuid = form.Id;
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        protected HapiPaymentObject( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount ) {
            SensitiveFormUuid = form.Id;
            HapiUserPanName = panName;
            BaseSet( gatewayPrincipalName, new HapiMoney( amount ), cardHolderName, expireMonth, expireYear, user );
        }

        /// <summary>
        /// Shared tail for every card-detail constructor: it stores the holder and expiry fields,
        /// then hands the amount and user to BaseHapiSale.
        /// </summary>
        private void BaseSet( String gatewayPrincipalName, HapiMoney amount, String cardHolderName, int expireMonth, int expireYear, String user ) {
            GatewayPrincipalName = gatewayPrincipalName;
            CardHolderName = cardHolderName;
            ExpireMonth = expireMonth;
            ExpireYear = expireYear;
            BaseHapiSale( user, amount );
        }

        private void BaseHapiSale( String user, HapiMoney amount ) {
            // Any billing address must be assigned after construction, because this line replaces
            // it with an empty one.
            BillToAddress = new HapiBillToAddress();
            Amount = amount;
            // Assigning through the property, not the field, writes both the "customerId" entry
            // and HapiCustomerId.
            GateWayCustomerId = user;
        }
    }
}
