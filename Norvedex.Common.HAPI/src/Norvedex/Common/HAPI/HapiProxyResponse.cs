/*
 * Holds the reply to a proxied call in XML, with root "proxyResponse": a status, headers inherited
 * from HapiProxyHeaders, the body as both text and Base64, and a keystore name. The two body
 * properties share state, so setting either one updates the other through UTF-8.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    [XmlRoot(
        Namespace = "",
        IsNullable = false,
        ElementName = "proxyResponse")]
    public class HapiProxyResponse : HapiProxyHeaders<HapiProxyResponse>
    {
        private string _base64;
        private string _form;
        private RestServiceConsumer.EmWebMethod _method;

        /// <summary>
        /// Status is kept as the text it was received in.
        /// </summary>
        [XmlElement("status")]
        public string Status { get; set; }

        /// <summary>
        /// Setting Form also recomputes Base64 from its UTF-8 bytes, which keeps the two in step.
        /// </summary>
        public string Form
        {
            get { return _form; }
            set
            {
                _form = value;
                UTF8Encoding encoding = new System.Text.UTF8Encoding();
                // A null Form is encoded as empty bytes, giving an empty Base64 string.
                var bytes = encoding.GetBytes(_form ?? string.Empty);
                _base64 = Convert.ToBase64String(bytes);
            }
        }

        [XmlElement("base64Entity")]
        public string Base64
        {
            get { return _base64; }
            set
            {
                // Setting Base64, which is what deserialization does, decodes the body into Form.
                // Invalid Base64 throws a FormatException.
                _base64 = value;
                UTF8Encoding encoding = new System.Text.UTF8Encoding();
                var bytes = Convert.FromBase64String(_base64);
                _form = encoding.GetString(bytes);
            }
        }

        [XmlElement("keystoreName")]
        public string KeyStoreName { get; set; }
    }
}
