/*
 * Models a payment authorization request that serializes to XML under an "authorization" root. It
 * adds the previous authorization's transaction id and amount to the card, amount and address
 * fields it inherits from HapiPaymentObject. Every constructor here passes its arguments straight
 * to the matching base constructor. The card is named by one of four sources: a token UUID, a pan
 * name, a sensitive form, or a pan name together with a form. Each source takes the amount as
 * HapiMoney, as decimal or as string, and the base wraps a decimal or string amount in HapiMoney.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI {
    [Serializable]
    [XmlRoot( "authorization" )]
    public class HapiAuthorization : HapiPaymentObject<HapiAuthorization> {
        /// <summary>
        /// No constructor in this class sets this or PreviousAuthorizationAmount, so both stay null
        /// until a caller assigns them.
        /// </summary>
        [XmlElement( "previousAuthorizationTransactionId" )]
        public string PreviousAuthorizationTransactionId { get; set; }

        [XmlElement( "previousAuthorizationAmount" )]
        public HapiMoney PreviousAuthorizationAmount { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it runs the protected base
        /// constructor, which creates an empty Amount, GatewayData list and BillToAddress.
        /// </summary>
        public HapiAuthorization() {
        }

        /// <summary>
        /// Token-based form: only the token UUID identifies the card, with no holder name or
        /// expiry.
        /// </summary>
        public HapiAuthorization( String user, String tokenUuid, HapiMoney amount )
            : base( user, tokenUuid, amount ) {
        }

        public HapiAuthorization( String user, String tokenUuid, decimal amount )
            : base( user, tokenUuid, amount ) {
        }

        public HapiAuthorization( String user, String tokenUuid, String amount )
            : base( user, tokenUuid, amount ) {
        }

        /// <summary>
        /// Pan-name form: expiry month and year are stored as given, with no range check in this
        /// chain.
        /// </summary>
        public HapiAuthorization( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount )
            : base( user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount )
            : base( user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, String panName, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount )
            : base( user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        /// <summary>
        /// The base reads form.Id, so a null form throws a NullReferenceException.
        /// </summary>
        public HapiAuthorization( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount )
            : base( user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount )
            : base( user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount )
            : base( user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        /// <summary>
        /// Sets both the sensitive form UUID and the pan name before the shared card and amount
        /// setup.
        /// </summary>
        public HapiAuthorization( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, HapiMoney amount )
            : base( user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, decimal amount )
            : base( user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }

        public HapiAuthorization( String user, String panName, HapiSensitiveForm form, String gatewayPrincipalName, String cardHolderName, int expireMonth, int expireYear, String amount )
            : base( user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount ) {
        }
    }
}
