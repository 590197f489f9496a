/*
 * Adapts System.Web.HttpResponse to IHttpResponse, forwarding the status code, Redirect and End
 * straight to the wrapped response.
 */
using System;
using System.Web;


namespace Norvedex.Common.Web
{
    public class DefaultHttpResponse : IHttpResponse
    {
        private readonly HttpResponse _response;

        public DefaultHttpResponse(HttpResponse response)
        {
            _response = response;
        }

        public Int32 StatusCode
        {
            get { return _response.StatusCode; }
            set { _response.StatusCode = value; }
        }

        /// <summary>
        /// In ASP.NET this one-argument Redirect ends the response, so code after the call in the
        /// caller does not run.
        /// </summary>
        public void Redirect(string url)
        {
            _response.Redirect(url);
        }


        public void End()
        {
            _response.End();
        }
    }
}
