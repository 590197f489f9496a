/*
 * Serves as the base class for transaction payloads such as HapiCapture. The transaction id,
 * merchant reference, customer id, gateway principal, level 2/3 data and amount are XML elements.
 * The folio, check-in and check-out dates, length of stay and rate are stored as string entries in
 * GatewayData through GetEntry and SetEntry. The constructors that take values pass the user to
 * GateWayCustomerId, which fills both the customerId entry and the HapiCustomerId element.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public abstract class HapiReturnObject<T> : HapiGatewayObject<T> where T : HapiReturnObject<T>
    {

        /// <summary>
        /// Setting this updates the "customerId" entry and HapiCustomerId together. Setting
        /// HapiCustomerId alone leaves the entry unchanged.
        /// </summary>
        public string GateWayCustomerId
        {
            get { return GetEntry<string>("customerId", null); }
            set
            {
                SetEntry("customerId", value);
                HapiCustomerId = value;
            }
        }

        public string FolidId
        {
            get { return GetEntry<string>("folioId", null); }
            set { SetEntry("folioId", value); }
        }

        /// <summary>
        /// An absent entry reads as DateTime.MinValue, and CheckOutDate below defaults to MaxValue.
        /// Both are written with ToString() in the current culture.
        /// </summary>
        public DateTime CheckInDate
        {
            get { return GetEntry<DateTime>("checkInDate", DateTime.MinValue); }
            set { SetEntry("checkInDate", value.ToString()); }
        }

        public DateTime CheckOutDate
        {
            get { return GetEntry<DateTime>("checkOutDate", DateTime.MaxValue); }
            set { SetEntry("checkOutDate", value.ToString()); }
        }

        public int LengthOfStay
        {
            // The entry key is spelled "lenghtOfStay" for both reading and writing, so the two
            // stay consistent.
            get { return GetEntry("lenghtOfStay", 0); }
            set { SetEntry("lenghtOfStay", value.ToString()); }
        }

        public decimal AvgDailyRate
        {
            // The daily rate is stored under the key "roomRate".
            get { return GetEntry("roomRate", 0.0m); }
            set { SetEntry("roomRate", value.ToString()); }
        }

        [XmlElement("transactionId")]
        public string TransactionId { get; set; }

        [XmlElement("merchantRefCode")]
        public string MerchantRefCode { get; set; }

        [XmlElement("customerId")]
        public string HapiCustomerId { get; set; }

        [XmlElement("gatewayPrincipalName")]
        public string GatewayPrincipalName { get; set; }

        [XmlElement("level23Data")]
        public string Level23Data { get; set; }

        [XmlElement("amount")]
        public HapiMoney Amount { get; set; }

        /// <summary>
        /// This replaces the list that the base constructor created with a new empty one and gives
        /// a non-null Amount for XmlSerializer to fill.
        /// </summary>
        protected HapiReturnObject()
        {
            Amount = new HapiMoney();
            GatewayData = new System.Collections.Generic.List<HapiEntry>();
        }

        protected HapiReturnObject(string user, string gateWayPrincipal, string transactionID, HapiMoney amount)
        {
            // The base constructor has already created GatewayData, so the customerId entry
            // written in BaseHapiReturnObject has a list to go into.
            BaseHapiReturnObject (amount, gateWayPrincipal, transactionID, user);
        }

        protected HapiReturnObject(string user, string gateWayPrincipal, string transactionID, decimal amount)
        {
            BaseHapiReturnObject(new HapiMoney(amount), gateWayPrincipal, transactionID, user);
        }

        protected HapiReturnObject(string user, string gateWayPrincipal, string transactionID, string amount)
        {
            BaseHapiReturnObject(new HapiMoney(amount), gateWayPrincipal, transactionID, user);
        }

        /// <summary>
        /// The user value ends up in both the customerId entry and the HapiCustomerId element.
        /// </summary>
        private void BaseHapiReturnObject(HapiMoney amount, string gateWayPrincipal, string transactionID, string user)
        {
            Amount = amount;
            TransactionId = transactionID;
            GatewayPrincipalName = gateWayPrincipal;
            GateWayCustomerId = user;
        }
    }
}
