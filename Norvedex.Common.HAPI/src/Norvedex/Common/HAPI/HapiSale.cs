/*
 * Maps a sale request to a <sale> XML root with no namespace. The constructors cross four ways of
 * naming the card with three amount types: HapiMoney, decimal or string. The card can be a token
 * id, a pan name, a sensitive form, or both a pan name and a form. Each overload passes its
 * arguments unchanged to HapiPaymentObject and adds no logic of its own.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
	[XmlRoot(IsNullable = false, ElementName = "sale", Namespace = "")]
	[Serializable()]
	public class HapiSale : HapiPaymentObject<HapiSale>
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create the object while reading
		/// XML.
		/// </summary>
		public HapiSale() {}

		/// <summary>
		/// Card named only by a token id; the three overloads here differ just in how the amount is
		/// typed.
		/// </summary>
		public HapiSale(string user, string tokenUuid, HapiMoney amount)
			: base(user, tokenUuid, amount)
		{ }

		public HapiSale(string user, string tokenUuid, decimal amount)
			: base(user, tokenUuid, amount)
		{}

		public HapiSale(string user, string tokenUuid, string amount)
			: base(user, tokenUuid, amount)
		{}

		/// <summary>
		/// Card named by pan name, together with gateway principal, cardholder name and expiry
		/// month and year.
		/// </summary>
		public HapiSale(string user, string panName, string gatewayPrincipalName,
			string cardHolderName, int expireMonth, int expireYear, HapiMoney amount)
			: base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, string panName, string gatewayPrincipalName,
			string cardHolderName, int expireMonth, int expireYear, decimal amount)
			: base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, string panName, string gatewayPrincipalName,
			string cardHolderName, int expireMonth, int expireYear, string amount)
			: base(user, panName, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		/// <summary>
		/// Same shape as the pan-name group, but the card comes from a HapiSensitiveForm instead.
		/// </summary>
		public HapiSale(string user, HapiSensitiveForm form, string gatewayPrincipalName,
		                string cardHolderName, int expireMonth, int expireYear, HapiMoney amount)
			: base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, HapiSensitiveForm form, string gatewayPrincipalName,
		                string cardHolderName, int expireMonth, int expireYear, decimal amount)
			: base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, HapiSensitiveForm form, string gatewayPrincipalName,
		                string cardHolderName, int expireMonth, int expireYear, string amount)
			: base(user, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		/// <summary>
		/// Passes both a pan name and a form, so the base receives both ways of naming the card at
		/// once.
		/// </summary>
		public HapiSale(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName,
						string cardHolderName, int expireMonth, int expireYear, HapiMoney amount)
			: base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName,
						string cardHolderName, int expireMonth, int expireYear, decimal amount)
			: base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}

		public HapiSale(string user, string panName, HapiSensitiveForm form, string gatewayPrincipalName,
						string cardHolderName, int expireMonth, int expireYear, string amount)
			: base(user, panName, form, gatewayPrincipalName, cardHolderName, expireMonth, expireYear, amount)
		{}
	}
}
