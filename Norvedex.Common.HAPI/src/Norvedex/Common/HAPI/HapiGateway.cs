/*
 * XML object for a "principal" element holding the gateway's name, selector code, enabled flag,
 * creation and update dates, and a list of key/value gateway parameters. GatewayParameter looks up
 * one parameter by key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    [XmlRoot("principal")]
    public class HapiGateway : HapiBaseObject<HapiGateway>
    {
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("gatewaySelectorCode")]
        public string GatewaySelectorCode { get; set; }
        [XmlElement("enabledFlag")]
        public bool EnabledFlag { get; set; }
        [XmlElement("createDate")]
        public DateTime CreateDate { get; set; }
        [XmlElement("updateDate")]
        public DateTime UpdateDate { get; set; }
        [XmlArray("gatewayParameters"), XmlArrayItem("entry")]
        public List<HapiEntry> GatewayParameters { get; set; }

        /// <summary>
        /// Returns the first matching parameter value or null when none matches; it throws when
        /// GatewayParameters is null, as when the element was missing from the XML.
        /// </summary>
        public string GatewayParameter(string key)
        {
            foreach (var pair in GatewayParameters)
            {
                if (pair.Key == key)
                    return pair.Value;
            }
            return null;
        }
    }
}
