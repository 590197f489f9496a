/*
 * Holds cardholder data for serialization: expiry month and year as strings, the holder's name and
 * a billing address, with no logic.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    public class HapiCardHolderInformation
    {
        public string ExpireMonth { get; set; }

        public string ExpireYear { get; set; }

        public string CardHolderName { get; set; }

        public HapiBillToAddress BillToAddress { get; set; }

    }
}
