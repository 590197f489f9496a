/*
 * Adapts System.Web.HttpContext to IHttpContext. Its request and response are wrapped in
 * DefaultHttpRequest and DefaultHttpResponse on first access, and those wrappers are reused for
 * the lifetime of the instance.
 */
using System.Web;

namespace Norvedex.Common.Web
{
    public class DefaultHttpContext : IHttpContext
    {
        private readonly HttpContext _httpContext;
        private IHttpRequest _httpRequest;
        private IHttpResponse _httpResponse;

        /// <summary>
        /// Returns null outside a request. Otherwise each read builds a new wrapper, so cached
        /// request and response wrappers are not shared between reads.
        /// </summary>
        public static IHttpContext Current
        {
            get { return System.Web.HttpContext.Current != null ? new DefaultHttpContext() : null; }
        }

        public DefaultHttpContext(HttpContext httpContext)
        {
            _httpContext = httpContext;
        }

        /// <summary>
        /// Binds to the request current on the calling thread. If HttpContext.Current is null,
        /// Request, Response and Server throw NullReferenceException on access.
        /// </summary>
        public DefaultHttpContext()
            : this(HttpContext.Current)
        {
        }

        public IHttpRequest Request
        {
            get
            {
                if (_httpRequest == null)
                {
                    _httpRequest = new DefaultHttpRequest(_httpContext.Request);
                }
                return _httpRequest;
            }
        }

        public IHttpResponse Response
        {
            get
            {
                if (_httpResponse == null)
                {
                    _httpResponse = new DefaultHttpResponse(_httpContext.Response);
                }
                return _httpResponse;
            }
        }

        public HttpServerUtility Server
        {
            get { return _httpContext.Server; }
        }
    }
}
