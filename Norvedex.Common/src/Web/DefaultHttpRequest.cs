/*
 * Adapts System.Web.HttpRequest to IHttpRequest by forwarding each read-only property to the
 * wrapped request, without copying or caching anything.
 */
using System;
using System.Collections.Specialized;
using System.Web;

namespace Norvedex.Common.Web
{
    public class DefaultHttpRequest : IHttpRequest
    {
        private readonly HttpRequest _request;

        public DefaultHttpRequest(HttpRequest request)
        {
            _request = request;
        }

        public string Path
        {
            get { return _request.Path; }
        }

        public NameValueCollection Form
        {
            get { return _request.Form; }
        }

        public Uri Url
        {
            get { return _request.Url; }
        }

        /// <summary>
        /// Params merges query string, form, cookie and server variable values into one collection,
        /// unlike Form, which holds only posted fields.
        /// </summary>
        public NameValueCollection Params
        {
            get { return _request.Params; }
        }


        public string UserHostAddress
        {
            get { return _request.UserHostAddress; }
        }

        public string UserAgent
        {
            get { return _request.UserAgent; }
        }

        /// <summary>
        /// Null when the request carries no usable Referer header.
        /// </summary>
        public Uri UrlReferrer
        {
            get { return _request.UrlReferrer; }
        }


        public string UserHostName
        {
            get { return _request.UserHostName; }
        }
    }
}
