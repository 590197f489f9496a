/*
 * Sends one HTTP request to a REST endpoint and returns the response body as text. Callers set
 * Accept, ContentType, UserAgent and extra headers on the instance, then call SendRequest.
 * SendRequest applies those settings to the request it builds, adds network credentials and a
 * UTF-8 body when given, and reads the reply. On failure it returns false, with either the
 * exception text or a condensed message from an XML <error> body in the out parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace Norvedex.Common.HAPI
{
	[Serializable()]
	public class RestServiceConsumer 
	{
		public enum EmWebMethod
		{
			Get,
			Post,
			Put,
			Delete
		};

		public enum ApplicationType
		{
			Unset,	// the default: HapiConsumer leaves RestServiceConsumer's own Accept/ContentType
			None,
			/// <summary>
			/// Each member's HapiName text is read through HapiNameAttribute.GetValue when
			/// SendRequest sets the Content-Type and Accept headers.
			/// </summary>
			[HapiName("text/xml; charset=utf-8")] TextXml,
			[HapiName("application/xml;")] Xml,
			[HapiName("application/xml; charset=utf-8")] Xml8,
			[HapiName("application/atom+xml;")] Atom,
			[HapiName("application/json;")] Json,
			[HapiName("text/css;")] Css,
			[HapiName("application/json; charset=utf-8")] Json8,
			[HapiName("application/x-qbmsxml")] QbmsXml
		};

		private string _userAgent;
		public string UserAgent
		{
			get { return _userAgent; }
			set { _userAgent = value; }
		}

		/// <summary>
		/// Header data
		/// </summary>
		private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		/// <summary>
		/// Assigning by key means a repeated key replaces the earlier value rather than throwing.
		/// </summary>
		public void AddHeader(string key, string value)
		{
			_headers[key] = value;
		}

		/// <summary>
		/// Defaults used unless changed: Accept takes the Xml entry, and ContentType takes the Xml8
		/// entry with its UTF-8 charset.
		/// </summary>
		public ApplicationType Accept = ApplicationType.Xml;
		public ApplicationType ContentType = ApplicationType.Xml8;

		public RestServiceConsumer()
		{
			// ServerCertificateValidationCallback is process-wide static state, so each new
			// instance replaces any earlier callback for every request in the process.
			ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
		}

		private bool RemoteCertificateValidationCallback(
			object sender,
			X509Certificate certificate,
			X509Chain chain,
			SslPolicyErrors sslPolicyErrors)
		{
			// Accepts a server certificate only when the framework reported no SSL policy errors.
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		public bool SendRequest(string url, string postData, string userName, string password, EmWebMethod method, out string result)
		{
			try
			{
				HttpWebRequest webrequest = (HttpWebRequest) WebRequest.Create(url);
				// Turns the enum name into the HTTP verb, for example Post becomes POST.
				webrequest.Method = method.ToString().ToUpperInvariant();

				webrequest.ContentType = HapiNameAttribute.GetValue(ContentType);

				webrequest.Accept = HapiNameAttribute.GetValue(Accept);

				webrequest.PreAuthenticate = true;
				webrequest.AllowAutoRedirect = true;

				if (!string.IsNullOrEmpty(UserAgent))
				{
					webrequest.UserAgent = UserAgent;
				}

				foreach (KeyValuePair<string, string> pair in _headers)
				{
					webrequest.Headers.Add(pair.Key, pair.Value);
				}

				// A null user name sends no credentials; a non-null one also turns pipelining off
				// for this request.
				if (userName != null)
				{
					webrequest.Credentials = new NetworkCredential(userName, password);
					webrequest.Pipelined = false;
				}

				// Only non-empty postData writes a body. ContentLength is the UTF-8 byte count,
				// set before the stream is opened, so "é" counts as 2 bytes.
				if (!string.IsNullOrEmpty(postData))
				{
					UTF8Encoding encoding = new UTF8Encoding();
					byte[] byteSource = encoding.GetBytes(postData);          
					webrequest.ContentLength = byteSource.Length;
					Stream request = webrequest.GetRequestStream();
					request.Write(byteSource, 0, byteSource.Length);
					request.Flush();
				}

				using (HttpWebResponse response = (HttpWebResponse) webrequest.GetResponse())
				using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					result = sr.ReadToEnd();
					return true;
				}
			}
			catch (Exception ex)
			{
				// The full exception text stays as the result whenever the error body cannot be
				// read or rewritten.
				result = ex.ToString();
				HapiLog.Error(ex.StackTrace);

				WebException webEx = ex as WebException;
				if (webEx != null)
				{
					string code = string.Empty;
					// Any failure while reading or parsing the error body, such as non-XML
					// content, is swallowed by the inner catch, leaving result as the exception
					// text.
					try
					{
						WebResponse errResp = webEx.Response;
						if (errResp != null)
						{
							string respString;
							using (errResp)
							using (StreamReader errorReader = new StreamReader(errResp.GetResponseStream(), Encoding.UTF8))
							{
								respString = errorReader.ReadToEnd();
							}

							// parse the atom error
							XmlDocument respDoc = new XmlDocument();
							respDoc.LoadXml(respString);

							// The service returns XML that looks like this
							// <error code="412">
							//   <token>31910</token>
							// </error>
							XmlNodeList errorNodes = respDoc.SelectNodes("/error");
							// Only a document whose root is a single <error> element gets its
							// result rewritten.
							if (errorNodes != null && errorNodes.Count == 1)
							{
								XmlNode errNode = errorNodes[0];
								code = errNode.Attributes["code"].InnerText;
								int numericCode;
								// A numeric code with no child nodes keeps the exception text.
								// With code "412" and a child token 31910, result becomes
								// "System.Net.WebException:412, 31910".
								if (!int.TryParse(code, out numericCode) || errNode.HasChildNodes)
								{
									// likely an error code was received not only an error numeric code, we want to do some additional processing for this error
									result = "System.Net.WebException:" + code;
									foreach (XmlNode child in errNode.ChildNodes)
									{
										// add all the child nodes for additional [*.toString()] processing
										result += ", " + child.InnerText;
									}
								}
							}
						}
					}
					catch (System.Exception) {}
				}
				
				// Every caught exception ends here, so callers must check the return value before
				// treating result as a response body.
				return false;
			}
		}
	}
}
