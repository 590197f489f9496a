/*
 * Maps a tokenize request to a <tokenize> XML root. It carries gateway principal, expiry month and
 * year, cardholder name, billing address, sensitive form uuid, pan name, amount and customer id.
 * It also holds a list of gateway key/value entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
	/// <summary>
	/// Unlike the sibling request classes, this root attribute sets only the element name and
	/// leaves namespace and nullability at their defaults.
	/// </summary>
	[XmlRoot("tokenize")]
	[Serializable()]
	public class HapiTokenize : HapiBaseObject<HapiTokenize>
	{
		[XmlElement("gatewayPrincipalName")]
		public string GatewayPrincipalName { get; set; }

		/// <summary>
		/// Expiry month and year are strings here, whereas the HapiSale constructors take them as
		/// ints.
		/// </summary>
		[XmlElement("expireMonth")]
		public string ExpireMonth { get; set; }

		[XmlElement("expireYear")]
		public string ExpireYear { get; set; }

		[XmlElement("cardHolderName")]
		public string CardHolderName { get; set; }

		[XmlElement("billToAddress")]
		public HapiBillToAddress BillToAddress { get; set; }

        [XmlElement("sensitiveFormUuid")]
        public string SensitiveFormUuid { get; set; }

        //<hapiUserPanName>user uuid</hapiUserPanName>
        [XmlElement("hapiUserPanName")]
        public string HapiUserPanName { get; set; }

        //<amount>
        [XmlElement("amount")]
        public HapiMoney Amount { get; set; }

        // <customerId>identifier for HAPI use only</customerId>
        [XmlElement("customerId")]
        public string CustomerId { get; set; }

        //<gatewayData>
        //  <entry>
        //    <gatewayKey>BILLPAY</gatewayKey>
        //    <gatewayValue>105253</gatewayValue>
        //  </entry>
        //</gatewayData>
        [XmlArray("gatewayData"), XmlArrayItem("entry")]
        public List<HapiEntry> GatewayData { get; set; }
	}
}
