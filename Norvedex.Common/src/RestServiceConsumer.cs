/*
 * Sends one HTTP request per SendRequest call with HttpWebRequest and returns the response body as
 * text, reporting failure through a false return instead of an exception. The Accept and
 * ContentType fields pick enum members whose Name attribute text becomes the request headers. The
 * constructor installs a certificate check that applies to the whole process.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace Norvedex.Common
{
    public class RestServiceConsumer
    {
        public enum EmWebMethod
        {
            Get,
            Post,
            Put,
            Delete,
        }
        public enum ApplicationType
        {
            [Name("opps sayth Quinn")]
            None,
            [Name("text/xml; charset=utf-8")]
            TextXml,
            [Name("application/xml;")]
            Xml,
            [Name("application/xml; charset=utf-8")]
            Xml8,
            [Name("application/atom+xml;")]
            Atom,
            [Name("application/json;")]
            Json,
            [Name("text/css;")]
            Css,
            [Name("application/json; charset=utf-8")]
            Json8,
            [Name("application/x-qbmsxml")]
            QbmsXml,
        }

        /// <summary>
        /// Header choices belong to each instance and are read on every SendRequest call, so
        /// changing them affects only later requests.
        /// </summary>
        public RestServiceConsumer.ApplicationType Accept = RestServiceConsumer.ApplicationType.Xml;
        public RestServiceConsumer.ApplicationType ContentType = RestServiceConsumer.ApplicationType.Xml8;
        public RestServiceConsumer()
        {
            // ServicePointManager holds one callback for the process, so creating any instance
            // replaces the certificate check for every HttpWebRequest in it.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;

        }
        private bool RemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when the platform reported no name, chain or
            // availability error.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        public bool SendRequest(string url, string postData, string userName, string password, EmWebMethod method, out string result)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                // The enum name is upper-cased into the HTTP verb, so Delete becomes "DELETE".
                req.Method = method.ToString().ToUpperInvariant();
                req.ContentType = NameAttribute.GetValue(ContentType);
                req.Accept = NameAttribute.GetValue(Accept);

                req.PreAuthenticate = true;
                req.AllowAutoRedirect = true;

                // A null userName sends no credentials, but an empty string still does.
                if (userName != null)
                {
                    req.Credentials = new NetworkCredential(userName, password);
                    req.Pipelined = false;
                }

                if (!string.IsNullOrEmpty(postData))
                {
                    // ContentLength must be the UTF-8 byte count, not the character count: "é" is
                    // one char but two bytes. GetBytes writes no byte order mark.
                    byte[] requestBodyBytes = new UTF8Encoding(true).GetBytes(postData);
                    req.ContentLength = requestBodyBytes.Length;
                    Stream dataStream = req.GetRequestStream();
                    dataStream.Write(requestBodyBytes, 0, requestBodyBytes.Length);
                    dataStream.Flush();
                }

                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader rdr = new StreamReader(resp.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    result = rdr.ReadToEnd();
                }
                return true;
            }
            catch (Exception e)
            {
                // Every exception ends here, so after the call result always holds either the body
                // or the exception text. Closing the error response releases its connection.
                Log.Error(e.StackTrace);
                if (e is WebException && ((WebException)e).Response != null) ((WebException)e).Response.Close();
                result = e.ToString();
                return false;
            }
        }
    }
}
