using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;

namespace Norvedex.Common.Email
{
	/// <summary>
	/// A small helper to send messages. Currently wraps .NET Framework's SmtpClient,
	/// but supports sending HTML documents with embedded images.
	/// </summary>
	public class Email
	{
		/// <summary>
		/// One shared instance, returned by GetDefaultDeliveryInfo both for the "iis" setting and
		/// as the fallback, so every caller gets the same object.
		/// </summary>
		private static IISPickupDirectoryInfo _iisDeliveryInfo = new IISPickupDirectoryInfo();

		#region nested classes/enumerations

		/// <summary>
		/// Html sets IsBodyHtml and also accepts an HtmlDocument, while Text requires a string
		/// body.
		/// </summary>
		public enum Format
		{
			Text = 0,
			Html = 1
		}

		/// <summary>
		/// Derived from .NET Framework's MailMessage class, used here to workaround not very
		/// flexible constraint to set AlternateViews only in constructor.
		/// In this class we're forcing an HTML format for the message, but this can be easily added.
		/// </summary>
		private class NorvedexMailMessage : MailMessage
		{
			/// <summary>
			/// Rewrites img tags that point at known images to cid: links and attaches each image
			/// as a linked resource of one HTML alternate view.
			/// </summary>
			public void SetHtmlDocument(HtmlDocument doc)
			{
				List<LinkedResource> linkedResources = new List<LinkedResource>();
				// Keyed by the image key exactly as given; matching against src is done later with
				// a filename comparer.
				Dictionary<string, string> imgRef = new Dictionary<string, string>();

				foreach (var image in doc.Images)
				{
					ContentType contentType = null;
					var fileInfo = new FileInfo(image.Key);
					// The extension alone picks the MIME type, case-insensitively. Images with any
					// other extension are skipped, and their img src is left as is.
					switch (fileInfo.Extension.ToUpper())
					{
						case (".PNG"):
							contentType = new ContentType("image/png");
							break;
						case (".JPG"):
						case (".JPEG"):
							contentType = new ContentType(MediaTypeNames.Image.Jpeg);
							break;
						case (".GIF"):
							contentType = new ContentType(MediaTypeNames.Image.Gif);
							break;
                        default:
                            continue;
					}

					MemoryStream stream = new MemoryStream(image.Value);
					LinkedResource resource = new LinkedResource(stream);
					resource.ContentType = contentType;

					// Resources are collected first and attached only after the view exists.
					linkedResources.Add(resource);

                    // Maps the image key to the generated Content-ID, which is what the cid: link
                    // must match.
                    imgRef[image.Key] = resource.ContentId;
				}

                HtmlParser.HtmlDocument parsedDocument = HtmlParser.HtmlDocument.Create(doc.html, true);
                List<HtmlParser.HtmlElement> imageElements = parsedDocument.GetElementsByType("img");
                InsensitiveFilenameComparer comparer = new InsensitiveFilenameComparer();

                foreach (HtmlParser.HtmlElement element in imageElements)
                {
                    string src = element.Attributes["src"].Value;
                    foreach (KeyValuePair<string, string> reference in imgRef)
                    {
                        // If several keys match one src, the last match in dictionary order wins.
                        if (comparer.Compare(src, reference.Key) == 0)
                            element.Attributes["src"].Value = string.Format("cid:{0}", reference.Value);
                    }
                }

                string html = parsedDocument.HTML;

                // The rewritten markup becomes an HTML view rather than Body, since linked
                // resources hang off an alternate view, not the message.
                AlternateView alternateView = AlternateView.CreateAlternateViewFromString(html, new ContentType(MediaTypeNames.Text.Html));
                AlternateViews.Add(alternateView);

                foreach (LinkedResource resource in linkedResources)
                {
                    alternateView.LinkedResources.Add(resource);
                }
			}
		}
        
		#endregion

		#region Public methods

		/// <summary>
		/// Passes content straight through. For Format.Text it must be a string, or the cast in
		/// SendInternal throws.
		/// </summary>
		public static void Send(Format format, DeliveryInfo deliveryInfo, object content, string to, string from, string subject)
		{
			SendInternal(format, deliveryInfo, content, to, from, subject); 
		}
		/// <summary>
		/// Send HTML or text email, based on the object supplied
		/// </summary>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		public static void Send(DeliveryInfo deliveryInfo, object content, string to, string from, string subject)
		{
			// Picks the format from the runtime type. Content that is neither string nor
			// HtmlDocument, including null, sends nothing and raises no error.
			if (content is string)
				Send(Format.Text, deliveryInfo, content, to, from, subject);
			else if (content is HtmlDocument)
				Send(Format.Html, deliveryInfo, content, to, from, subject);
		}
        

        /// <summary>
		/// Sends email formatted according to HTML 4.0 spec
		/// </summary>
		/// <param name="deliveryInfo">Server(s) info</param>
		/// <param name="content">Message body</param>
		/// <param name="to">Comma seperated email addresses of recipients</param>
		/// <param name="from">From or sendor email address</param>
		/// <param name="subject">Email subject</param>
        public static void SendHtml(DeliveryInfo deliveryInfo, string content, string to, string from, string subject)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, subject); 
		}

		/// <summary>
		/// Sends plain text message
		/// </summary>
		/// <param name="deliveryInfo">Server(s) info</param>
		/// <param name="content">Message body</param>
		/// <param name="to">List of redipients separated by ;</param>
		/// <param name="from">From address</param>
		/// <param name="subject">email subject</param>
		public static void SendText(DeliveryInfo deliveryInfo, string content, string to, string from, string subject)
		{
			SendInternal(Format.Text, deliveryInfo, content, to, from, subject); 
		}

		/// <summary>
		/// 
		/// </summary>
        /// <param name="deliveryInfo">typeof(DefaultDelivery) | typeof(IISPickupDirectoryInfo) | typeof(LoginInfo)</param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
        /// <param name="replyTo"></param>
		public static void SendHtml(DeliveryInfo deliveryInfo, string content, string to, string from, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, null, subject, cc, bcc, replyTo, null); 
		}
		/// <summary>
		/// 
		/// </summary>
        /// <param name="deliveryInfo">typeof(DefaultDelivery) | typeof(IISPickupDirectoryInfo) | typeof(LoginInfo)</param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="fromName"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
        /// <param name="replyTo"></param>
		public static void SendHtml(DeliveryInfo deliveryInfo, string content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, fromName, subject, cc, bcc, replyTo, null); 
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="deliveryInfo">typeof(DefaultDelivery) | typeof(IISPickupDirectoryInfo) | typeof(LoginInfo)</param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		public static void SendText(DeliveryInfo deliveryInfo, string content, string to, string from, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(Format.Text, deliveryInfo, content, to, from, null, subject, cc, bcc, replyTo, null); 
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="fromName"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		public static void SendText(DeliveryInfo deliveryInfo, string content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(Format.Text, deliveryInfo, content, to, from, fromName , subject, cc, bcc, replyTo, null); 
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		public static void Send(Format format, string content, string to, string from, string subject, string cc, string bcc)
		{
			SendInternal(format, GetDefaultDeliveryInfo(), content, to, from, null, subject, cc, bcc, null, null);
		}

        /// <summary>
        /// Returns DeliveryInfo object using AppConfig.MailDelivery value to instantiate related object
        /// By default it will return default value
        /// </summary>
        /// <returns>new IISPickupDirectoryInfo() | new DefaultDelivery() </returns>
        public static DeliveryInfo GetDefaultDeliveryInfo()
        {
            // The MailDelivery app setting is matched case-insensitively. A missing, empty or
            // unknown value falls back to the shared IIS pickup instance.
            string method = ConfigurationManager.AppSettings["MailDelivery"];
            if (!string.IsNullOrEmpty(method))
            {
                switch (method.ToLower())
                {
                    case "default":
                        // A fresh instance, leaving SmtpClient's own configured defaults in place.
                        return new DefaultDelivery();
                    case "iis":
                        return _iisDeliveryInfo;
                }
            }
            return _iisDeliveryInfo;
        }

        /// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		public static void Send(Format format, string content, string to, string from, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(format, GetDefaultDeliveryInfo(), content, to, from, null, subject, cc, bcc, replyTo, null); 
		}
        
		/// <summary>
		/// 
		/// </summary>
		/// <param name="format">Email.Format.Text | Email.Format.Html</param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, string content, string to, string from, string subject, string cc, string bcc, string attachmentContent, string attachmentName)
		{
			Attachment[] atts = new Attachment[1];
			// ASCII encoding turns any non-ASCII character into '?', and a null attachmentContent
			// throws before anything is sent.
			atts[0] = new Attachment(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(attachmentContent)), attachmentName);

			SendInternal(format, GetDefaultDeliveryInfo(), content, to, from, null, subject, cc, bcc, null, atts);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, DeliveryInfo deliveryInfo, string content, string to, string from, string subject, string cc, string bcc, MemoryStream attachmentContent, string attachmentName)
		{
			Attachment[] atts = new Attachment[1];
			atts[0] = new Attachment(attachmentContent, attachmentName);

			// A null deliveryInfo is replaced by the configured default here, whereas overloads
			// that pass it straight to SendInternal throw.
			if (deliveryInfo == null)
				deliveryInfo = GetDefaultDeliveryInfo();
			SendInternal(format, deliveryInfo, content, to, from, null, subject, cc, bcc, null, atts);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, string content, string to, string from, string subject, string cc, string bcc, string replyTo, string attachmentContent, string attachmentName)
		{
			// Delegates with fromName null, so From carries the address only.
			SendOneAttachment(format, content, to, from, null, subject, cc, bcc, replyTo, attachmentContent, attachmentName);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="fromName"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, string content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo, string attachmentContent, string attachmentName)
		{
			Attachment[] atts = new Attachment[1];
			atts[0] = new Attachment(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(attachmentContent)), attachmentName);

			SendInternal(format, GetDefaultDeliveryInfo(), content, to, from, fromName, subject, cc, bcc, replyTo, atts);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, DeliveryInfo deliveryInfo, string content, string to, string from, string subject, string cc, string bcc, string replyTo, MemoryStream attachmentContent, string attachmentName)
		{
			// Forwards with fromName null; a null deliveryInfo falls back to the configured
			// default in the target.
			SendOneAttachment(format, deliveryInfo, content, to, from, null, subject, cc, bcc, replyTo, attachmentContent, attachmentName);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="fromName"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		/// <param name="attachmentContent"></param>
		/// <param name="attachmentName"></param>
		public static void SendOneAttachment(Format format, DeliveryInfo deliveryInfo, string content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo, MemoryStream attachmentContent, string attachmentName)
		{
			Attachment[] atts = new Attachment[1];
			atts[0] = new Attachment(attachmentContent, attachmentName);

			if (deliveryInfo == null)
				deliveryInfo = GetDefaultDeliveryInfo();
			SendInternal(format, deliveryInfo, content, to, from, fromName, subject, cc, bcc, replyTo, atts);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		public static void SendHtml(DeliveryInfo deliveryInfo, HtmlDocument content, string to, string from, string subject)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, subject); 
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="deliveryInfo"></param>
		/// <param name="content">HtmlDocument or a string</param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		public static void SendHtml(DeliveryInfo deliveryInfo, HtmlDocument content, string to, string from, string subject, string cc, string bcc)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, null, subject, cc, bcc, null, null); 
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="deliveryInfo"></param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		public static void SendHtml(DeliveryInfo deliveryInfo, HtmlDocument content, string to, string from, string subject, string cc, string bcc, string replyTo)
		{
			SendInternal(Format.Html, deliveryInfo, content, to, from, null, subject, cc, bcc, replyTo, null); 
		}
        /// <summary>
        /// 
        /// </summary>
        /// <param name="deliveryInfo"></param>
        /// <param name="content"></param>
        /// <param name="to"></param>
        /// <param name="from"></param>
        /// <param name="fromName"></param>
        /// <param name="subject"></param>
        /// <param name="cc"></param>
        /// <param name="bcc"></param>
        /// <param name="replyTo"></param>
        public static void SendHtml(DeliveryInfo deliveryInfo, HtmlDocument content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo)
        {
            SendInternal(Format.Html, deliveryInfo, content, to, from, fromName, subject, cc, bcc, replyTo, null); 
        }
        #endregion

		#region Private methods
		/// <summary>
		/// Short overload with no display name, cc, bcc, replyTo or attachments.
		/// </summary>
		private static void SendInternal(Format format, DeliveryInfo deliveryInfo, object content, string to, string from, string subject)
		{
			SendInternal(format, deliveryInfo, content, to, from, null, subject, null, null, null, null);
		}
		/// <summary>
		/// Argument order differs from the full overload: replyTo and fromName come after subject,
		/// in that order.
		/// </summary>
		private static void SendInternal(Format format, DeliveryInfo deliveryInfo, object content, string to, string from, string subject, string replyTo, string fromName)
		{
			SendInternal(format, deliveryInfo, content, to, from, fromName, subject, null, null, replyTo, null);
		}
        private static void AppendAddresses(System.Net.Mail.MailAddressCollection collection, string list)
		{
			if (Str.IsEmpty(list)) return;

			string[] mailAdresses = list.Replace(" ", "").Replace(',', ';').Split(';');
			foreach (string address in mailAdresses)
			{
				if (!Str.IsEmpty(address))
					collection.Add(new MailAddress(address));
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="smtpHost"></param>
		/// <param name="distroAppSettingName"></param>
		/// <param name="subject"></param>
		/// <param name="body"></param>
		/// <param name="sender"></param>
		public static void SendFromAppConfigDistroList(string smtpHost, string distroAppSettingName, string subject, string body, string sender)
		{
		    System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(smtpHost);
		    // The named setting holds a semicolon-separated list. Each entry is trimmed and gets
		    // its own message, so recipients never see each other.
		    string distroList = ConfigurationSettings.AppSettings[distroAppSettingName];
		    char[] sepDistro = {';'};
		    string[] distroEmailAddresses = distroList.Split(sepDistro);
		    foreach (string email in distroEmailAddresses)
		    {
		        var message = new System.Net.Mail.MailMessage(sender, email.Trim(), subject, body);
				// Same type-wide lock as SendInternal, so all sends in the process go out one at a
				// time.
				lock(typeof(Email)) 
				{
					smtpClient.Send(message);
				}
		    }
		}

		/// <summary>
		/// Internal send method used by all public wrappers
		/// </summary>
		/// <param name="format"></param>
		/// <param name="deliveryInfo">Should be from type [DefaultDelivery|IISDelivery|LoginInfo] </param>
		/// <param name="content"></param>
		/// <param name="to"></param>
		/// <param name="from"></param>
		/// <param name="fromName"></param>
		/// <param name="subject"></param>
		/// <param name="cc"></param>
		/// <param name="bcc"></param>
		/// <param name="replyTo"></param>
		/// <param name="attachments"></param>
		private static void SendInternal(Format format, DeliveryInfo deliveryInfo, object content, string to, string from, string fromName, string subject, string cc, string bcc, string replyTo, Attachment[] attachments)
		{
			// A non-string body is only checked for null here; its type is checked later, per
			// format.
			if (deliveryInfo == null)
				throw new ArgumentNullException("Parameter deliveryInfo must not be null");
			if (content == null)
				throw new ArgumentNullException("Parameter content with email body must not be null.");
			// An empty string body is rejected with ArgumentNullException, which callers catching
			// ArgumentException also catch.
			if (content is string && (string)content == "")
				throw new ArgumentNullException("Parameter content with email body must not be empty.");
			if (Str.IsEmpty(to))
				throw new ArgumentException("Parameter to with recipient's email address must not be empty.");
			if (Str.IsEmpty(from))
				throw new ArgumentException("Parameter from with sender's email address must not be empty.");
			if (Str.IsEmpty(subject))
				throw new ArgumentException("Parameter subject with email's subject line must not be empty.");

			// When the redirect setting is set, every message goes only to that address and cc and
			// bcc are dropped. replyTo and From are kept.
			if (!Str.IsEmpty(CommonSettings.RedirectAllEmailTo))
			{
				to = CommonSettings.RedirectAllEmailTo; // Redirect all email to a specific email account
				cc = null;
				bcc = null;
			}

			NorvedexMailMessage message = new NorvedexMailMessage();
            message.Subject = subject;
            // The display name is used only when non-empty.
            message.From = string.IsNullOrEmpty(fromName) ? new MailAddress(from) : new MailAddress(from, fromName);

            AppendAddresses(message.To, to);
            AppendAddresses(message.CC, cc);
            AppendAddresses(message.Bcc, bcc);

            switch (format)
			{
            case Format.Html:
                // A string body is sent as raw HTML, while an HtmlDocument goes through
                // SetHtmlDocument to embed its images.
                if (content is string)
                    message.Body = (string)content;
                else if (content is HtmlDocument)
                    message.SetHtmlDocument((HtmlDocument)content);
                else
                    throw new ArgumentException("Content for HTML email must be an HtmlDocument or a string");
                message.IsBodyHtml = true;
                break;
            case Format.Text:
                // Text requires a string; an HtmlDocument here throws InvalidCastException.
                message.Body = (string) content;
                break;
			}

			if (!Str.IsEmpty(replyTo)) message.ReplyTo = new MailAddress(replyTo);

			if (attachments != null)
				foreach (Attachment att in attachments)
					message.Attachments.Add(att);

			// A new client per message; DefaultDelivery leaves its configuration-based settings
			// untouched.
			SmtpClient smtpClient = new SmtpClient();

            // The first matching type wins, so a type matching more than one branch gets the
            // earlier delivery method.
            if (deliveryInfo is IISPickupDirectoryInfo)
            {
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.PickupDirectoryFromIis;
            }
            else if (deliveryInfo is PickupDirectoryInfo)
            {
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                smtpClient.PickupDirectoryLocation = ((PickupDirectoryInfo)deliveryInfo).PickupDirectory;
            }
            else if (deliveryInfo is DefaultDelivery)
            {
            }
            else
            {
                // Any DeliveryInfo not matched above is treated as LoginInfo. Another type makes
                // the as cast null, and the next line throws NullReferenceException.
                LoginInfo loginInfo = deliveryInfo as LoginInfo;
                smtpClient.Host = loginInfo.Host;
                smtpClient.Port = loginInfo.Port;
                smtpClient.EnableSsl = loginInfo.IsSecure;
                smtpClient.Credentials = new System.Net.NetworkCredential(loginInfo.Login, loginInfo.Password);
            }
			// Locks on the Email type, so sends from all threads are serialized, including those
			// from SendFromAppConfigDistroList.
			lock(typeof(Email))
			{
				smtpClient.Send(message);
			}
		}
		#endregion
	}

	public class EmailDetails
	{
		public string To;
		public string Subject;
		public string Body;
		public byte[] Content;
	}
}
