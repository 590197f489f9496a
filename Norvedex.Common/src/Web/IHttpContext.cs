using System;
using System.Collections.Specialized;
using System.Web;

namespace Norvedex.Common.Web
{
    /// <summary>
    /// The parts of an HTTP context the code uses, so that it can be replaced in tests.
    /// </summary>
    public interface IHttpContext
    {
        IHttpRequest Request { get; }
        IHttpResponse Response { get; }
        HttpServerUtility Server { get; }
    }

    public interface IHttpRequest
    {
        string Path { get; }
        NameValueCollection Form { get; }
        Uri Url { get; }
        NameValueCollection Params { get; }
        string UserHostAddress { get; }
        string UserAgent { get; }
        Uri UrlReferrer { get; }
        string UserHostName { get; }
    }

    public interface IHttpResponse
    {
        int StatusCode { get; set; }
        void Redirect(string url);
        void End();
    }
}
