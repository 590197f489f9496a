/*
 * Pairs a decimal amount with a currency code for XML; the constructors that take no currency set
 * it to "USD".
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI {
    [Serializable]
    public class HapiMoney {
        [XmlElement( "amount" )]
        public decimal Amount { get; set; }

        [XmlElement( "currency" )]
        public string Currency { get; set; }

        public HapiMoney() {
        }

        public HapiMoney( string amountString ) {
            decimal amt;
            // On a failed parse amt stays 0, so null or "abc" gives 0 USD without an error;
            // parsing uses the current culture.
            decimal.TryParse( amountString, out amt );
            Amount = amt;
            Currency = "USD";
        }

        public HapiMoney( decimal amount ) {
            Amount = amount;
            Currency = "USD";
        }

        public HapiMoney( decimal amount, string currency ) {
            Amount = amount;
            Currency = currency;
        }
    }
}
