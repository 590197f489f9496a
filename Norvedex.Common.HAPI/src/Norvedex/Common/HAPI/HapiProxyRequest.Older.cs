/*
 * Describes a proxied web call for XML, with root "proxyRequest": the method, form text, gateway
 * adaptor, keystore filename, target URL and certificate alias, along with headers inherited from
 * HapiProxyHeaders. The form text is written under the element named "base6".
 */
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [XmlRoot(
        Namespace = "",
        IsNullable = false,
        ElementName = "proxyRequest")]
    public class HapiProxyRequest : HapiProxyHeaders<HapiProxyRequest>
    {
        [XmlElement("webMethod", IsNullable = false)]
        public RestServiceConsumer.EmWebMethod Method { get; set; }

        [XmlElement("base6")]
        public string Form { get; set; }

        [XmlElement("gatewayAdaptor", IsNullable = false)]
        public string GatewayAdaptor { get; set; }

        [XmlElement("keystoreFilename", IsNullable = false)]
        public string KeyStoreFilename { get; set; }

        [XmlElement("url", IsNullable = false)]
        public string Url { get; set; }

        [XmlElement("certificateAlias", IsNullable = false)]
        public string CertificateAlias { get; set; }
    }
}
