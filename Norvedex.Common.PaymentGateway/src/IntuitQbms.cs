using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Norvedex.Common.PaymentGateway
{
	/// <summary>
	/// Client of the Intuit QuickBooks Merchant Service (QBMS) for a desktop application. Each call builds one qbmsxml
	/// document (a desktop sign-on with the property's connection ticket, then one request), posts it to the gateway and
	/// reads the answer into a ResponseInfo. A declined or failed transaction comes back as a ResponseInfo with a
	/// non-zero StatusCode; a failed sign-on, an answer without the expected response and a connection failure throw
	/// IntuitGatewayException (the connection failure as its InnerException).
	/// </summary>
	public class IntuitQbms
	{
		public enum TransactionType
		{
			/// <summary>Authorizes and captures at once (CustomerCreditCardChargeRq).</summary>
			PreAuthAndCapture,
			/// <summary>Authorizes only; ProcessCapture or ProcessIncrementalCapture follow (CustomerCreditCardAuthRq).</summary>
			PreAuthOnly
		}

		/// <summary>
		/// What the gateway answered. Fields whose element is absent stay null; StatusCode is "0" on success.
		/// </summary>
		public class ResponseInfo
		{
			public string SessionTicket;
			public string StatusCode;
			public string StatusMessage;
			public string MerchantAccountNumber;
			public string CreditCardTransId;
			public string AuthorizationCode;
			public string AvsStreet;
			public string AvsZip;
			public string ReconBatchId;
			public string PaymentGroupingCode;
			public string TxnAuthorizationStamp;
			public string TxnAuthorizationTime;
			public string ClientTransID;
			public string VoidOrRefundTxnType;
			public string BatchTime;
		}

		/// <summary>
		/// The call did not reach a transaction result. QbmsResponseInfo is never null: it holds what the answer had (the
		/// sign-on status when the sign-on failed), or nothing at all after a connection failure.
		/// </summary>
		public class IntuitGatewayException : Exception
		{
			public readonly ResponseInfo QbmsResponseInfo;

			public IntuitGatewayException(string message, ResponseInfo info, Exception inner) : base(message, inner)
			{
				QbmsResponseInfo = info;
			}
		}

		private readonly string _url;
		private readonly string _connectionTicket;
		private readonly string _batchId;
		private readonly string _appLogin;
		private readonly string _appId;

		/// <param name="useBeta">true sends to Intuit's test (PTC) gateway</param>
		/// <param name="connectionTicket">the property's QBMS connection ticket</param>
		/// <param name="batchId">the batch every transaction goes into ("REZ0".."REZ6"), or null to leave batches to QBMS</param>
		/// <param name="appLogin">the application login registered with Intuit</param>
		/// <param name="appId">the application id registered with Intuit</param>
		public IntuitQbms(bool useBeta, string connectionTicket, string batchId, string appLogin, string appId)
		{
			_url = "https://merchantaccount" + (useBeta ? ".ptc" : "") + ".quickbooks.com/j/AppGateway";
			_connectionTicket = connectionTicket;
			_batchId = batchId;
			_appLogin = appLogin;
			_appId = appId;
		}

		/// <summary>
		/// Charges (PreAuthAndCapture) or authorizes (PreAuthOnly) a card. Track 2 data, when swiped, takes the place of
		/// the card number and expiry. The comment is not part of the qbmsxml requests and is not sent.
		/// </summary>
		public ResponseInfo ProcessAuthOrCharge(TransactionType type, string transRequestId, bool isCardPresent, string track2Data,
			string securityCode, DateTime expirationDate, decimal amount, string nameOnCard, string street, string zip,
			string accountNumber, bool isLodging, string folioId, string comment, DateTime checkInDate, DateTime checkOutDate,
			int lengthOfStay, decimal avgDailyRate)
		{
			XmlElement rq = NewRequest(type == TransactionType.PreAuthAndCapture ? "CustomerCreditCardChargeRq" : "CustomerCreditCardAuthRq", transRequestId);
			AddCard(rq, isCardPresent, track2Data, accountNumber, expirationDate);
			Add(rq, "Amount", Amount(amount));
			Add(rq, "NameOnCard", Cut(nameOnCard, 30));
			Add(rq, "CreditCardAddress", Cut(street, 30));
			Add(rq, "CreditCardPostalCode", Cut(zip, 9));
			Add(rq, "CardSecurityCode", securityCode);
			AddBatchAndLodging(rq, isLodging, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate, amount);
			return Send(rq);
		}

		/// <summary>Captures an earlier authorization, creditCardTransId being that authorization's id.</summary>
		public ResponseInfo ProcessCapture(string creditCardTransId, string transRequestId, decimal amount, bool isLodging, string folioId,
			string comment, DateTime checkInDate, DateTime checkOutDate, int lengthOfStay, decimal avgDailyRate)
		{
			return SendReferenced("CustomerCreditCardCaptureRq", creditCardTransId, transRequestId, amount, isLodging, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate);
		}

		/// <summary>Raises an earlier authorization by amount.</summary>
		public ResponseInfo ProcessIncrementalCapture(string creditCardTransId, string transRequestId, decimal amount, bool isLodging, string folioId,
			string comment, DateTime checkInDate, DateTime checkOutDate, int lengthOfStay, decimal avgDailyRate)
		{
			return SendReferenced("CustomerCreditCardTxnIncrementalAuthRq", creditCardTransId, transRequestId, amount, isLodging, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate);
		}

		/// <summary>
		/// Gives back amount of an earlier transaction: QBMS voids it while its batch is open and refunds it after, and says
		/// which in VoidOrRefundTxnType. Like Norvedex.Pms.Business's QBMSRequestor, a void-or-refund carries no lodging details.
		/// </summary>
		public ResponseInfo ProcessVoidOrRefund(string creditCardTransId, string transRequestId, decimal amount, bool isLodging, string folioId,
			string comment, DateTime checkInDate, DateTime checkOutDate, int lengthOfStay, decimal avgDailyRate)
		{
			return SendReferenced("CustomerCreditCardTxnVoidOrRefundRq", creditCardTransId, transRequestId, amount, false, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate);
		}

		/// <summary>Refunds to a card with no earlier transaction to refer to; no address, postal code or security code is sent.</summary>
		public ResponseInfo ProcessUnreferencedRefund(string transRequestId, bool isCardPresent, string track2Data, DateTime expirationDate,
			decimal amount, string nameOnCard, string accountNumber, bool isLodging, string folioId, string comment,
			DateTime checkInDate, DateTime checkOutDate, int lengthOfStay, decimal avgDailyRate)
		{
			XmlElement rq = NewRequest("CustomerCreditCardRefundRq", transRequestId);
			AddCard(rq, isCardPresent, track2Data, accountNumber, expirationDate);
			Add(rq, "Amount", Amount(amount));
			Add(rq, "NameOnCard", Cut(nameOnCard, 30));
			AddBatchAndLodging(rq, isLodging, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate, amount);
			return Send(rq);
		}

		/// <summary>Queries the merchant account; BatchTime holds the hour at which its batches close, when one is set.</summary>
		public ResponseInfo GetMerchantInformation()
		{
			return Send(NewRequest("MerchantAccountQueryRq", null));
		}

		/// <summary>Closes the open batch (this instance's batch id, if any) and sets the hour at which batches close from now on.</summary>
		public ResponseInfo ProcessBatchTime(int hour)
		{
			XmlElement rq = NewRequest("MerchantBatchCloseRq", "B" + DateTime.Now.ToString("yyyyMMddHHmmss"));
			Add(rq, "BatchID", _batchId);
			Add(rq, "BatchTime", hour.ToString(CultureInfo.InvariantCulture));
			return Send(rq);
		}

		/// <summary>Closes the open batch (this instance's batch id, if any) without a new hour, leaving batches to QBMS.</summary>
		public ResponseInfo ProcessClearBatchTime()
		{
			XmlElement rq = NewRequest("MerchantBatchCloseRq", "B" + DateTime.Now.ToString("yyyyMMddHHmmss"));
			Add(rq, "BatchID", _batchId);
			return Send(rq);
		}

		private ResponseInfo SendReferenced(string name, string creditCardTransId, string transRequestId, decimal amount, bool isLodging,
			string folioId, DateTime checkInDate, DateTime checkOutDate, int lengthOfStay, decimal avgDailyRate)
		{
			XmlElement rq = NewRequest(name, transRequestId);
			Add(rq, "CreditCardTransID", creditCardTransId);
			Add(rq, "Amount", Amount(amount));
			AddBatchAndLodging(rq, isLodging, folioId, checkInDate, checkOutDate, lengthOfStay, avgDailyRate, amount);
			return Send(rq);
		}

		/// <summary>
		/// The envelope of Norvedex.Pms.Business's QBMSRequestor: declaration, qbmsxml processing instruction, QBMSXML root with the desktop
		/// sign-on, then the request element inside QBMSXMLMsgsRq, which is returned.
		/// </summary>
		private XmlElement NewRequest(string name, string transRequestId)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
			doc.AppendChild(doc.CreateProcessingInstruction("qbmsxml", "version=\"2.2\""));
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("QBMSXML"));
			XmlElement signon = Child(Child(root, "SignonMsgsRq"), "SignonDesktopRq");
			Add(signon, "ClientDateTime", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
			Add(signon, "ApplicationLogin", _appLogin);
			Add(signon, "ConnectionTicket", _connectionTicket);
			Add(signon, "AppID", _appId);
			XmlElement rq = Child(Child(root, "QBMSXMLMsgsRq"), name);
			Add(rq, "TransRequestID", transRequestId);
			return rq;
		}

		private static void AddCard(XmlElement rq, bool isCardPresent, string track2Data, string accountNumber, DateTime expirationDate)
		{
			if (!string.IsNullOrEmpty(track2Data))
			{
				Add(rq, "Track2Data", track2Data);
				return;
			}
			Add(rq, "CreditCardNumber", accountNumber);
			Add(rq, "ExpirationMonth", expirationDate.Month.ToString(CultureInfo.InvariantCulture));
			Add(rq, "ExpirationYear", expirationDate.Year.ToString(CultureInfo.InvariantCulture));
			if (isCardPresent)
			{
				Add(rq, "IsCardPresent", "true");
			}
		}

		/// <summary>
		/// Lodging details by the rules of Norvedex.Pms.Business's QBMSLodgingInfo and QBMSRequestor: a hotel charge, an advance deposit when
		/// check-in is more than a day away, a stay of 100 nights or more sent as 99 and none sent when not positive, and
		/// the amount as the total authorized.
		/// </summary>
		private void AddBatchAndLodging(XmlElement rq, bool isLodging, string folioId, DateTime checkInDate, DateTime checkOutDate,
			int lengthOfStay, decimal roomRate, decimal amount)
		{
			Add(rq, "BatchID", _batchId);
			if (!isLodging)
			{
				return;
			}
			XmlElement lodging = Child(rq, "Lodging");
			Add(lodging, "FolioID", folioId);
			Add(lodging, "ChargeType", "Hotel");
			Add(lodging, "CheckInDate", checkInDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			Add(lodging, "CheckOutDate", checkOutDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			if (lengthOfStay > 0)
			{
				Add(lodging, "LengthOfStay", Math.Min(lengthOfStay, 99).ToString(CultureInfo.InvariantCulture));
			}
			Add(lodging, "RoomRate", Amount(roomRate));
			Add(lodging, "SpecialProgram", checkInDate.AddDays(-1) > DateTime.Now ? "AdvanceDeposit" : "NormalCharge");
			Add(lodging, "TotalAuthAmount", Amount(Math.Abs(amount)));
		}

		private static XmlElement Child(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		/// <summary>Appends a text element; a null or empty value leaves it out.</summary>
		private static void Add(XmlElement parent, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				Child(parent, name).InnerText = value;
			}
		}

		private static string Cut(string value, int length)
		{
			return value != null && value.Length > length ? value.Substring(0, length) : value;
		}

		private static string Amount(decimal amount)
		{
			return amount.ToString("F2", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Posts the request and reads the response element named like the request with "Rs" for "Rq". A connection
		/// failure is rethrown as IntuitGatewayException with the WebException inside, whose message the caller reads.
		/// </summary>
		private ResponseInfo Send(XmlElement rq)
		{
			string response;
			try
			{
				response = Post(_url, rq.OwnerDocument.OuterXml);
			}
			catch (WebException ex)
			{
				throw new IntuitGatewayException(ex.Message, new ResponseInfo(), ex);
			}
			return Read(response, rq.Name.Substring(0, rq.Name.Length - 2) + "Rs");
		}

		private static ResponseInfo Read(string response, string rsName)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(response);
			ResponseInfo info = new ResponseInfo();
			XmlElement ticket = First(doc, "SessionTicket");
			info.SessionTicket = ticket == null ? null : ticket.InnerText;

			XmlElement signon = First(doc, "SignonDesktopRs") ?? First(doc, "SignonTicketRs") ?? First(doc, "SignonAppCertRs");
			if (signon == null)
			{
				throw new IntuitGatewayException("No SignonResponse found in the QBMS response", info, null);
			}
			SetStatus(info, signon);
			if (info.StatusCode != "0")
			{
				throw new IntuitGatewayException(info.StatusMessage.Length > 0 ? info.StatusMessage : "QBMS sign-on failed", info, null);
			}
			XmlElement rs = First(doc, rsName);
			if (rs == null)
			{
				throw new IntuitGatewayException("No " + rsName + " found in the QBMS response", info, null);
			}
			SetStatus(info, rs);

			foreach (XmlNode child in rs.ChildNodes)
			{
				string text = child.InnerText;
				switch (child.Name)
				{
					case "CreditCardTransID": info.CreditCardTransId = text; break;
					case "AuthorizationCode": info.AuthorizationCode = text; break;
					case "AVSStreet": info.AvsStreet = text; break;
					case "AVSZip": info.AvsZip = text; break;
					case "MerchantAccountNumber": info.MerchantAccountNumber = text; break;
					case "ReconBatchID": info.ReconBatchId = text; break;
					case "PaymentGroupingCode": info.PaymentGroupingCode = text; break;
					case "TxnAuthorizationTime": info.TxnAuthorizationTime = text; break;
					case "TxnAuthorizationStamp": info.TxnAuthorizationStamp = text; break;
					case "ClientTransID": info.ClientTransID = text; break;
					case "VoidOrRefundTxnType": info.VoidOrRefundTxnType = text; break;
					case "BatchTime": info.BatchTime = text; break;
				}
			}
			return info;
		}

		private static XmlElement First(XmlDocument doc, string name)
		{
			XmlNodeList list = doc.GetElementsByTagName(name);
			return list.Count > 0 ? (XmlElement)list[0] : null;
		}

		/// <summary>
		/// An absent statusCode counts as "0". As in Norvedex.Pms.Business's QBMS response classes, a message over 100 characters keeps its
		/// first 99.
		/// </summary>
		private static void SetStatus(ResponseInfo info, XmlElement status)
		{
			info.StatusCode = status.HasAttribute("statusCode") ? status.GetAttribute("statusCode") : "0";
			string message = status.GetAttribute("statusMessage");
			info.StatusMessage = message.Length > 100 ? message.Substring(0, 99) : message;
		}

		/// <summary>Posts the qbmsxml document as Norvedex.Pms.Business's SimpleRequestSender does and returns the answer's text.</summary>
		protected virtual string Post(string url, string request)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(request);
			HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
			http.Method = "POST";
			http.ContentType = "application/x-qbmsxml";
			http.ContentLength = bytes.Length;
			using (Stream stream = http.GetRequestStream())
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			using (WebResponse answer = http.GetResponse())
			using (StreamReader reader = new StreamReader(answer.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
