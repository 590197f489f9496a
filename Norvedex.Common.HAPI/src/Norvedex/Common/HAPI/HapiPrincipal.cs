using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    /// <summary>
    /// Deserialized from the same "principal" root element as HapiGateway, but the flag and the
    /// dates are kept as raw strings, so values that are not valid booleans or dates still load.
    /// </summary>
    [Serializable]
    [XmlRoot("principal")]
    public class HapiPrincipal : HapiBaseObject<HapiPrincipal>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the gateway selector code.
        /// </summary>
        /// <value>
        /// The gateway selector code.
        /// </value>
        [XmlElement("gatewaySelectorCode")]
        public string GatewaySelectorCode { get; set; }

        /// <summary>
        /// Gets or sets the enabled flag.
        /// </summary>
        /// <value>
        /// The enabled flag.
        /// </value>
        [XmlElement("enabledFlag")]
        public string EnabledFlag { get; set; }

        /// <summary>
        /// Gets or sets the create date.
        /// </summary>
        /// <value>
        /// The create date.
        /// </value>
        [XmlElement("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the update date.
        /// </summary>
        /// <value>
        /// The update date.
        /// </value>
        [XmlElement("updateDate")]
        public string UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the gateway data.
        /// </summary>
        /// <value>
        /// The gateway data.
        /// </value>
        [XmlArray("gatewayData"), XmlArrayItem("entry")]
        public List<HapiEntry> GatewayData { get; set; }

        /// <summary>
        /// Read from the "id" attribute on the root element, not from a child element.
        /// </summary>
        [XmlAttribute("id")]
        public string ID { get; set; }
    }
}
