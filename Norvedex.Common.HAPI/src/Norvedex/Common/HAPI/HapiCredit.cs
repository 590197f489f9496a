/*
 * Request body for a credit, serialized with the XML root element "credit". Every constructor
 * passes its arguments unchanged to the HapiPaymentObject<HapiCredit> base, which holds the
 * payment fields; the overloads differ only in how the card is given (token, card name, sensitive
 * form, or name plus form) and in the type of the amount.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// The empty namespace and IsNullable false make the root serialize as a bare "credit" element.
    /// </summary>
    [Serializable] [XmlRoot(ElementName = "credit", Namespace = "", IsNullable = false)] 
    public class HapiCredit : HapiPaymentObject<HapiCredit> 
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to deserialize this type.
        /// </summary>
        public HapiCredit() { }
        /// <summary>
        /// Refers to the card by a stored token uuid; the amount may be a HapiMoney, a decimal or a
        /// string, and each is handed to the matching base overload.
        /// </summary>
        public HapiCredit(string user, string tokenUuid, HapiMoney amount) : base(user, tokenUuid, amount) { }
        public HapiCredit(string user, string tokenUuid, decimal amount) : base(user, tokenUuid, amount) { }
        public HapiCredit(string user, string tokenUuid, String amount) : base(user, tokenUuid, amount) { }
        /// <summary>
        /// Names the card directly, together with gateway principal, holder name and expiry month
        /// and year.
        /// </summary>
        public HapiCredit(string user, string panName, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, HapiMoney amount) : base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, string panName, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, decimal amount) : base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, string panName, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, String amount) : base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        /// <summary>
        /// Takes the card from a sensitive form instead of a card name.
        /// </summary>
        public HapiCredit(string user, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, HapiMoney amount) : base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, decimal amount) : base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, String amount) : base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        /// <summary>
        /// Supplies both a card name and a sensitive form.
        /// </summary>
        public HapiCredit(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, HapiMoney amount) : base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, decimal amount) : base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
        public HapiCredit(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName, string cardHolderName, int expireMonth, int expireYear, String amount) : base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount) { }
    }
}
