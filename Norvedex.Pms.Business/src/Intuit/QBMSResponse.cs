/*
 * Holds the code, severity, message, session ticket, transaction id and supported card types
 * returned by a card-processor call, as plain read-write properties. The shorter constructors fill
 * the missing trailing arguments with empty strings and all lead to the four-argument one, which
 * sets every field and creates the card type list.
 */
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.CreditCard;

namespace Norvedex.Pms.Business.Intuit
{
	/// <summary>
	/// Result of a card-processor call. Every string starts out empty and the card type list is
	/// never null after construction.
	/// </summary>
	public class QBMSResponse
	{
		/// <summary>
		/// The setter replaces this list wholesale and accepts null.
		/// </summary>
		private List<CreditCardType> _supportedCardTypes;

		public QBMSResponse() : this("", "", "") { }
		public QBMSResponse(string pCode) : this(pCode, "", "") { }
		public QBMSResponse(string pCode, string pSeverity) : this(pCode, pSeverity, "") { }
		public QBMSResponse(string pCode, string pSeverity, string pMessage) : this(pCode, pSeverity, pMessage, "") { }

		/// <summary>
		/// The constructor body overwrites these initial values, so a null argument leaves its
		/// field null.
		/// </summary>
		private string _code = string.Empty;
		private string _severity = string.Empty;
		private string _message = string.Empty;
		private string _creditCardTransactionId = string.Empty;
		private string _sessionTicket = string.Empty;

		/// <summary>
		/// The transaction id always starts empty, whatever is passed in.
		/// </summary>
		public QBMSResponse(string pCode, string pSeverity, string pMessage, string pSessionTicket) {
			_code = pCode;
			_severity = pSeverity;
			_message = pMessage;
			_creditCardTransactionId = string.Empty;
			_supportedCardTypes = new List<CreditCardType>();
			_sessionTicket = pSessionTicket;
			 
		}

		public string Code {
			get { return _code; }
			set { _code = value; }
		}

		public string Severity {
			get { return _severity; }
			set { _severity = value; }
		}

		public string Message {
			get { return _message; }
			set { _message = value; }
		}

		public string CreditCardTransactionId {
			get { return _creditCardTransactionId; }
			set { _creditCardTransactionId = value; }
		}

		/// <summary>
		/// The getter returns the list itself, so a caller that adds to it changes this response.
		/// </summary>
		public List<CreditCardType> SupportCardTypes {
			get { return _supportedCardTypes; }
			set { _supportedCardTypes = value; }
		}

		public string SessionTicket {
			get { return _sessionTicket; }
			set { _sessionTicket = value; }
		}
	}
}
