/*
 * Result of a token, sale or refund call, deserialized from a "hapiResponse" element. It carries
 * the transaction identifiers, success flag, error text, a link to the created token, the
 * gateway's own response and an interaction log. PaymentStatus derives a status from the gateway
 * response, and TranslateTimeStamp turns a gateway time string into a short local date and time,
 * using the interaction log as a last resort.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    [XmlRoot(ElementName = "hapiResponse", Namespace = "", IsNullable = false)]
    public class HapiResponse : HapiBaseObject<HapiResponse>
    {
        private HapiResponseHapiToken _hapiTokenField;
        private HapiResponseGatewayResponse _gatewayResponseField;
        private HapiResponseInteractionLog[] _interactionLogField;

        [XmlElement("transactionId")]
        public string TransactionId { get; set; }

        [XmlElement("reconciliationId")]
        public string ReconciliationId { get; set; }

        [XmlElement("authorizationCode")]
        public string AuthorizationCode { get; set; }

        [XmlElement("hapiToken")]
        public HapiResponseHapiToken HapiToken
        {
            get { return _hapiTokenField; }
            set { _hapiTokenField = value; }
        }

        [XmlElement("success")]
        public bool Success { get; set; }

        [XmlElement("hapiErrors")]
        public string HapiErrors { get; set; }

        [XmlElement("gatewayResponse")]
        public HapiResponseGatewayResponse GatewayResponse
        {
            get { return _gatewayResponseField; }
            set { _gatewayResponseField = value; }
        }

        /// <summary>
        /// Null without a gateway response; otherwise the gateway's PaymentStatus, which tries the
        /// paymentStatus entry and then statusDetail, and if that is empty the paymentStatus entry
        /// is read again from ResponseData.
        /// </summary>
        public string PaymentStatus
        {
            get
            {
                if (GatewayResponse == null)
                    return null;

                return string.IsNullOrEmpty(GatewayResponse.PaymentStatus) 
                    ? HapiEntry.GetEntry<String>(GatewayResponse.ResponseData, "paymentStatus", null) 
                    : GatewayResponse.PaymentStatus;
            }
        }
        
        [XmlElement("interactionLog")]
        public HapiResponseInteractionLog[] InteractionLog
        {
            get { return _interactionLogField; }
            set { _interactionLogField = value; }
        }

        #region Cyber Source Credit Card Types

        /// <summary>
        /// HapiResponseGatewayResponse.CreditCardType parses its card type text into these names
        /// ignoring case, and returns Unknown for empty or unmatched text.
        /// </summary>
        public enum CreditCardType
        {
            Amex,
            MasterCard,
            Visa,
            DinersClub,
            EnRoute,
            Discover,
            Jcb,
            Unknown
        }

        #endregion

        #region Extraction / Cyber Source Specific Extraction

        /// <summary>
        /// Tries Convert.ToDateTime with the current culture first. If that throws, it reads fixed
        /// positions from a layout of weekday, month name, two-digit day, hh:mm:ss, a
        /// four-character zone and the year: month at 4, day at 8, time at 11, 14 and 17, year at
        /// 24. It rebuilds these as "Mmm dd, yyyy hh:mm:ss" and parses again, and if that also
        /// fails it uses the creation date of the second interaction log entry. The result is the
        /// short date and short time in the current culture.
        /// </summary>
        public static string TranslateTimeStamp(HapiResponse response, string timeString)
        {
            DateTime dtParsed;
            try
            {
                dtParsed = Convert.ToDateTime(timeString);
            }
            catch (Exception)
            {
                try
                {
                    var mon = timeString.Substring(4, 3);
                    var day = timeString.Substring(8, 2);
                    var year = timeString.Substring(24, 4);
                    var hour = timeString.Substring(11, 2);
                    var min = timeString.Substring(14, 2);
                    var sec = timeString.Substring(17, 2);
                    timeString = mon + " " + day + ", " + year + " " + hour + ":" + min + ":" + sec;
                    dtParsed = Convert.ToDateTime(timeString);
                }
                catch (Exception)
                {
                    dtParsed = (DateTime)response.InteractionLog[1].CreateDate;
                }
            }

            return dtParsed.ToShortDateString() + " " + dtParsed.ToShortTimeString();
        }
        #endregion
    }
  
}
