/*
 * Maps a refund request to a <refund> XML root with no namespace. Every constructor hands its
 * arguments unchanged to HapiReturnObject, so the refund adds no fields of its own.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
	[XmlRoot(IsNullable = false, ElementName = "refund", Namespace = "")]
	[Serializable()]
	public class HapiRefund : HapiReturnObject<HapiRefund>
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create the object while reading
		/// XML.
		/// </summary>
		public HapiRefund()
		{
		}

		public HapiRefund(string user, string gateWayPrincipal, string transactionID, HapiMoney amount)
			: base(user, gateWayPrincipal, transactionID, amount)
		{
		}

		public HapiRefund(string user, string gateWayPrincipal, string transactionID, decimal amount)
			: base(user, gateWayPrincipal, transactionID, amount)
		{
		}

		public HapiRefund(string user, string gateWayPrincipal, string transactionID, string amount)
			: base(user, gateWayPrincipal, transactionID, amount)
		{
		}
	}
}
