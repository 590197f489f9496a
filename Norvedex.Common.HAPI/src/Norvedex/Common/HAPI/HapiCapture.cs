/*
 * Holds a capture payload whose XML root is "capture" and whose fields all come from
 * HapiReturnObject. The parameterless constructor lets XmlSerializer create it, and the others
 * pass the amount as a HapiMoney, decimal or string on to the base.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    [XmlRoot(
        Namespace = "",
        IsNullable = false,
        ElementName = "capture")]
    public class HapiCapture : HapiReturnObject<HapiCapture>
    {
        public HapiCapture()
        {
        }

        public HapiCapture(string user, string gateWayPrincipal, string transactionID, HapiMoney amount)
            : base(user, gateWayPrincipal, transactionID, amount)
        {
        }

        public HapiCapture(string user, string gateWayPrincipal, string transactionID, decimal amount)
            : base(user, gateWayPrincipal, transactionID, amount)
        {
        }

        public HapiCapture(string user, string gateWayPrincipal, string transactionID, string amount)
            : base(user, gateWayPrincipal, transactionID, amount)
        {
        }
    }
}
