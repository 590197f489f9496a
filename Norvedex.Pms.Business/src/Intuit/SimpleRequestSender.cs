/*
 * Posts a request string to a URL over HTTP and returns the response body as text, which makes it
 * the sender QBMSRequestor can be built with. The body is encoded as ASCII and sent with a fixed
 * content type. A 200 or 202 status returns the body, any other status throws, and a request with
 * no recorded response returns null.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace Norvedex.Pms.Business.Intuit
{
    public class SimpleRequestSender : RequestSender
    {
        public string SendRequest(string URL, string request)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();

            // ASCIIEncoding replaces each character outside 7-bit ASCII with '?', so such
            // characters do not reach the server unchanged.
            byte[] requestBytes = encoding.GetBytes(request);

            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(URL);

            httpRequest.Method = "POST";
            // The length is taken from the encoded bytes; with ASCII this equals the character
            // count.
            httpRequest.ContentLength = requestBytes.Length;
            httpRequest.ContentType = "application/x-qbmsxml";

            Stream requestStream = httpRequest.GetRequestStream();

            requestStream.Write(requestBytes, 0, requestBytes.Length);

            // Closing the request stream finishes the upload before GetResponse waits for the
            // reply.
            requestStream.Close();

            HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();

            if (httpRequest.HaveResponse == true)
            {
                // The using block disposes the reader, which also closes the response stream.
                if (httpResponse.StatusCode == HttpStatusCode.OK || httpResponse.StatusCode == HttpStatusCode.Accepted)
                {
                    // Get Response Data
                    using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
                        return sr.ReadToEnd();
                }
                else
                {
                    // The response is closed before throwing so its connection is released.
                    httpResponse.Close();
                    throw new Exception("Request failed: " + httpResponse.StatusDescription);
                }
            }
            else
            {
                // A null return makes every Send method in QBMSRequestor throw "No response from
                // SendRequest".
                return null;
            }
        }
    }
}
