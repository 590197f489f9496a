using System.Collections.Generic;

namespace Norvedex.Common.HAPI
{
    [System.Serializable]
    public class HapiProxyResource : HapiResourceObject
    {
        /// <summary>
        /// This is only set by the mode constructor. The URL constructor leaves it null.
        /// </summary>
        private readonly string _user;
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        /// <summary>
        /// Create an HAPI proxy resource object.
        /// </summary>
        /// <param name="mode">The mode type enum.</param>
        public HapiProxyResource(HapiConsumer.Mode mode, string account, string user, string password)
            : base(mode, account, password)
        {
            _user = user;
        }

        /// <summary>
        /// Create an HAPI proxy resource object.
        /// </summary>
        /// <param name="url">The base url.</param>
        public HapiProxyResource(string url, string account, string password)
            : base(url, account, password)
        {
        }

        /// <summary>
        /// Performs the proxy call.
        /// </summary>
        /// <param name="request">The request to perform.</param>
        /// <returns>The full response.</returns>
        public HapiProxyResponse ProxyRequest(HapiProxyRequest request)
        {
            Initialize();
            // The user is sent with the request for proxy calls. Login is not put on the URL and
            // the private API is not used.
            var consumer = new HapiConsumer(Url, Account, _user, Password, "")
            {
                NoLoginOnUrl = true,
                UseApiPrivate = false
            };
            var serialized = request.XmlSerializeObject();
            var nominal = consumer.DoPost<HapiProxyResponse>("", "proxy", "", serialized, "Proxy call");
            // The return value is ignored here. Callers read Error and Response when the result is
            // null.
            SetResponseAndError(consumer, "Form", "", nominal == null);
            return nominal;
        }

        public void AddHeader(string key, string value)
        {
            // Headers added here are stored only on this object; ProxyRequest sends only the
            // headers of the request passed in.
            _headers[key] = value;
        }

        public void ClearHeaders(string contentType, string toString)
        {
            _headers.Clear();
        }

    }
}
