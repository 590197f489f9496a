/*
 * Describes a proxied web call for XML, with root "hapiProxyRequest". The form text and its Base64
 * form are kept in step: setting either one recomputes the other through UTF-8. Only the Base64
 * form reaches the XML because Form is private. Method is exposed as a string and is matched to
 * the enum without regard to case when it is read back.
 */
using System;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI {
    [Serializable]
    [XmlRoot(IsNullable = false, ElementName = "hapiProxyRequest", Namespace = "")]
    public class HapiProxyRequest : HapiProxyHeaders<HapiProxyRequest> {
        private string _base64;
        private string _form;
        private RestServiceConsumer.EmWebMethod _method;

        /// <summary>
        /// This constructor defaults the entity type to "xml".
        /// </summary>
        public HapiProxyRequest( string url, RestServiceConsumer.EmWebMethod method, string form )
            : this( url, method, form, "xml" ) {
        }

        public HapiProxyRequest( string url, RestServiceConsumer.EmWebMethod method, string form, string entityType ) {
            Url = url;
            _method = method;
            // Assigning through the Form setter fills _base64 at the same time.
            Form = form;
            EntityType = entityType;
        }

        public HapiProxyRequest( string url, RestServiceConsumer.EmWebMethod method, string form, string type, string keyStoreName )
            : this( url, method, form, type ) {
            KeyStoreName = keyStoreName;
        }

        public HapiProxyRequest() {
        }

        [XmlElement( "entityType" )]
        public string EntityType { get; set; }

        /// <summary>
        /// The URL is serialized under the element name "action".
        /// </summary>
        [XmlElement( "action" )]
        public string Url { get; set; }

        [XmlElement( "method" )]
        public string Method {
            // This writes the enum member's name in upper case.
            get { return _method.ToString().ToUpper(); }
            set {
                // The value is compared with each member name, ignoring case, and then parsed by
                // its exact name. A name that matches no member throws, and a null value throws
                // from ToLower.
                var enums = Enum.GetNames( typeof(RestServiceConsumer.EmWebMethod) );

                foreach ( var em in enums ) {
                    if ( value.ToLower() == em.ToLower() ) {
                        _method = (RestServiceConsumer.EmWebMethod)Enum.Parse( typeof(RestServiceConsumer.EmWebMethod), em );
                        return;
                    }
                }

                throw new Exception( "'" + value + "' is not a valid web mothod." );
            }
        }

        private string Form {
            get { return _form; }
            set {
                _form = value;
                var encoding = new System.Text.UTF8Encoding();
                // A null form is encoded as empty bytes, so Base64 becomes "".
                var bytes = encoding.GetBytes( _form ?? string.Empty );
                _base64 = Convert.ToBase64String( bytes );
            }
        }

        [XmlElement( "base64Entity" )]
        public string Base64 {
            get { return _base64; }
            set {
                _base64 = value;
                var encoding = new System.Text.UTF8Encoding();
                // Text that is not valid Base64, or a null value, throws here before _form is
                // changed.
                var bytes = Convert.FromBase64String( _base64 );
                _form = encoding.GetString( bytes );
            }
        }

        [XmlElement( "keystoreName" )]
        public string KeyStoreName { get; set; }
    }

    public class HapiQmbsProxyRequest {
        public HapiQmbsProxyRequest() {
        }
    }
}
