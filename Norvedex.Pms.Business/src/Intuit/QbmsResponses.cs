/*
 * Builds result objects from an already parsed XML reply plus a companion QBMSResponse that
 * carries a session ticket and a top-level code, message and severity. The sign-on class copies
 * those four values straight across. Each transaction class copies the ticket, then looks up its
 * own reply element by tag name. If that element is missing, or the companion code is a non-zero
 * number, it takes code, message and severity from the companion and stops. Otherwise it reads the
 * statusCode, statusMessage and statusSeverity attributes from the first matching element and
 * copies the text of selected direct children into fields; all parsing happens in the
 * constructors, and the properties only return stored values.
 */
using System;
using System.Xml;

namespace Norvedex.Pms.Business.Intuit
{
    /// <summary>
    /// Holds the result of a sign-on exchange; every value comes from the companion QBMSResponse,
    /// and no element of the XML document is looked up.
    /// </summary>
    public class SignonResponse
    {
        #region Constructors

        /// <summary>
        /// The internal constructor means instances are only created inside this assembly, from a
        /// companion object that must not be null, since its SessionTicket is read on the first
        /// line.
        /// </summary>
        internal SignonResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // Code is converted only when non-empty, so a null or empty Code leaves ResultCode at
            // its default 0. A Code of "2000" becomes 2000, while non-numeric text makes
            // Convert.ToInt32 throw FormatException and the object is never built.
            if (!string.IsNullOrEmpty(pSignOnResponse.Code))
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
            }
            // Message and severity are assigned without a check, so a null from the companion
            // replaces the string.Empty initializer and the property then returns null.
            myResultMessage = pSignOnResponse.Message;
            myResultSeverity = pSignOnResponse.Severity;
        }

        #endregion

        #region Public Instance Properties

        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        /// <summary>
        /// ResultSeverity and SessionTicket have public setters, so callers may overwrite the
        /// values taken at construction; ResultCode and ResultMessage can only be set inside the
        /// constructor.
        /// </summary>
        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }

        #endregion

        #region Protected Instance Fields

        /// <summary>
        /// ResultCode starts at 0 as an int field; the strings start as string.Empty until the
        /// constructor assigns the companion values over them.
        /// </summary>
        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;

        #endregion
    }

    /// <summary>
    /// Result for the reply element CustomerCreditCardAuthRs, exposing the status triple plus the
    /// transaction id, authorization code, AVSStreet, AVSZip, card security code match and client
    /// transaction id.
    /// </summary>
    public class AuthResponse
    {
        #region Constructors

        internal AuthResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            // The ticket is copied before any branch, so it is set on both the fallback path and
            // the parsed path.
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // GetElementsByTagName searches the whole document in document order, so a nested or
            // repeated CustomerCreditCardAuthRs still matches, and only the first one, Item(0), is
            // read below.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardAuthRs");
            // The fallback is taken when no reply element exists or the companion Code is a
            // non-zero number. With the element present, Code "0" or a null Code leads to parsing
            // the element, while Code "500" skips it even though it exists. Short-circuit
            // evaluation means Convert.ToInt32 in the condition only runs on a non-empty Code.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with successcode
            {
                // On the fallback path the companion code becomes ResultCode, and Convert.ToInt32
                // turns a null Code into 0; the reply-specific fields are left null because the
                // method returns here.
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            // Attributes are matched by name in whatever order they appear. A missing attribute
            // leaves its field at its default, 0 or string.Empty, and an attribute under any other
            // name is ignored.
            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // int.Parse throws FormatException for non-numeric text and OverflowException
                    // beyond the Int32 range; either exception propagates out of the constructor.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        // A status message of 100 characters or fewer is stored exactly as
                        // received.
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Only the direct children of the first reply element are visited. Grandchildren are
            // not walked, and text or whitespace nodes are named #text, so they match no case.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                // Names are compared exactly and case-sensitively, and XmlNode.Name includes any
                // prefix, so a child named q:AVSZip would not match. A repeated child overwrites
                // the earlier value, so the last one wins, and any absent child leaves its field
                // null.
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        // InnerText concatenates all descendant text, so a child containing markup
                        // yields its flattened text, and an empty element yields string.Empty
                        // rather than null.
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "AuthorizationCode":
                        myAuthorizationCode = child.InnerText;
                        break;
                    case "AVSStreet":
                        myAVSStreet = child.InnerText;
                        break;
                    case "AVSZip":
                        myAVSZip = child.InnerText;
                        break;
                    case "CardSecurityCodeMatch":
                        myCardSecurityCodeMatch = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Holds either the reply's statusCode or, on the fallback path, the companion code; no
        /// field records which of the two paths filled it.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        /// <summary>
        /// The reply-specific properties return null when the matching child was absent or the
        /// fallback path ran, because their fields have no initializer.
        /// </summary>
        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string AuthorizationCode
        {
            get { return myAuthorizationCode; }
        }

        public string AVSStreet
        {
            get { return myAVSStreet; }
        }

        public string AVSZip
        {
            get { return myAVSZip; }
        }

        public string CardSecurityCodeMatch
        {
            get { return myCardSecurityCodeMatch; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// These fields stay null unless the child loop meets the element with the matching name.
        /// </summary>
        private string myCreditCardTransID;
        private string myAuthorizationCode;
        private string myAVSStreet;
        private string myAVSZip;
        private string myCardSecurityCodeMatch;
        private string myClientTransID;

        /// <summary>
        /// The status fields follow the same layout as in SignonResponse: ResultCode starts at 0
        /// and the strings start at string.Empty.
        /// </summary>
        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardCaptureRs. It shares the status handling of AuthResponse, but
    /// instead of the AVS and security-code children it copies merchant account, batch, grouping,
    /// payment status and authorization time and stamp.
    /// </summary>
    public class CaptureResponse
    {
        #region Constructors

        internal CaptureResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // Only the first CustomerCreditCardCaptureRs anywhere in the document is read, even if
            // the reply holds several.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardCaptureRs");
            // Code "0" with the element present leads to the parsed path, and Code "3" leads to
            // the fallback whether or not the element exists. No element at all also gives the
            // fallback, and with a null Code ResultCode becomes 0.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            // If statusCode is absent from a parsed reply, ResultCode stays 0, which reads the
            // same as an explicit zero code.
            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // Parsing failures here throw from the constructor, so no partially filled
                    // CaptureResponse reaches the caller.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Each case writes its own field, so the order of the children in the reply does not
            // matter.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "AuthorizationCode":
                        myAuthorizationCode = child.InnerText;
                        break;
                    case "MerchantAccountNumber":
                        myMerchantAccountNumber = child.InnerText;
                        break;
                    case "ReconBatchID":
                        myReconBatchID = child.InnerText;
                        break;
                    case "PaymentGroupingCode":
                        myPaymentGroupingCode = child.InnerText;
                        break;
                    case "PaymentStatus":
                        myPaymentStatus = child.InnerText;
                        break;
                    // TxnAuthorizationTime and TxnAuthorizationStamp are stored as raw text with
                    // no date or number conversion, so callers must parse them themselves.
                    case "TxnAuthorizationTime":
                        myTxnAuthorizationTime = child.InnerText;
                        break;
                    case "TxnAuthorizationStamp":
                        myTxnAuthorizationStamp = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        /// <summary>
        /// Like the other transaction results, these properties are read-only and return null when
        /// the reply lacked the child.
        /// </summary>
        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string AuthorizationCode
        {
            get { return myAuthorizationCode; }
        }

        public string MerchantAccountNumber
        {
            get { return myMerchantAccountNumber; }
        }

        public string ReconBatchID
        {
            get { return myReconBatchID; }
        }

        public string PaymentGroupingCode
        {
            get { return myPaymentGroupingCode; }
        }

        public string PaymentStatus
        {
            get { return myPaymentStatus; }
        }

        public string TxnAuthorizationTime
        {
            get { return myTxnAuthorizationTime; }
        }

        public string TxnAuthorizationStamp
        {
            get { return myTxnAuthorizationStamp; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// Nine reply fields, one per recognised child name, all starting null.
        /// </summary>
        private string myCreditCardTransID;
        private string myAuthorizationCode;
        private string myMerchantAccountNumber;
        private string myReconBatchID;
        private string myPaymentGroupingCode;
        private string myPaymentStatus;
        private string myTxnAuthorizationTime;
        private string myTxnAuthorizationStamp;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// The smallest of the authorization-style results: from CustomerCreditCardTxnIncrementalAuthRs
    /// it keeps only the status triple, transaction id, authorization code and client transaction
    /// id.
    /// </summary>
    public class IncAuthResponse
    {
        #region Constructors

        internal IncAuthResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // The tag includes the TxnIncrementalAuth wording, so a reply whose element carries a
            // different name finds no match and takes the fallback path.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardTxnIncrementalAuthRs");
            // The companion Code is tested before the element's own statusCode, so a non-zero
            // companion value such as "1" wins even if the element reports statusCode 0.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // When both the companion Code and statusCode are present on the parsed path,
                    // this value replaces the companion value entirely.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Children other than the three handled here, such as AVS results, are skipped even if
            // the reply contains them.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "AuthorizationCode":
                        myAuthorizationCode = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// On the parsed path this reflects the reply's own statusCode, not the companion code that
        /// let parsing proceed.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string AuthorizationCode
        {
            get { return myAuthorizationCode; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// All three reply fields start null.
        /// </summary>
        private string myCreditCardTransID;
        private string myAuthorizationCode;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardChargeRs, combining the authorization and capture readers:
    /// twelve child names are copied, covering AVS checks, security-code match, merchant account,
    /// batch and grouping, payment status, and authorization time and stamp.
    /// </summary>
    public class ChargeResponse
    {
        #region Constructors

        internal ChargeResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // As in the other readers, a document holding several charge replies yields only the
            // first one's data.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardChargeRs");
            // On the fallback path none of the twelve reply fields is touched, so only the ticket
            // and the status triple carry data.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with successcode
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            // The status attributes are read before the children, but neither loop depends on the
            // other's results.
            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Each case writes its own field, so the order of the children does not matter, and
            // names outside these twelve cases are ignored.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "AuthorizationCode":
                        myAuthorizationCode = child.InnerText;
                        break;
                    case "AVSStreet":
                        myAVSStreet = child.InnerText;
                        break;
                    case "AVSZip":
                        myAVSZip = child.InnerText;
                        break;
                    case "CardSecurityCodeMatch":
                        myCardSecurityCodeMatch = child.InnerText;
                        break;
                    case "MerchantAccountNumber":
                        myMerchantAccountNumber = child.InnerText;
                        break;
                    case "ReconBatchID":
                        myReconBatchID = child.InnerText;
                        break;
                    case "PaymentGroupingCode":
                        myPaymentGroupingCode = child.InnerText;
                        break;
                    case "PaymentStatus":
                        myPaymentStatus = child.InnerText;
                        break;
                    case "TxnAuthorizationTime":
                        myTxnAuthorizationTime = child.InnerText;
                        break;
                    case "TxnAuthorizationStamp":
                        myTxnAuthorizationStamp = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Callers compare this with the status codes they expect; this class applies no meaning to
        /// any value.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string AuthorizationCode
        {
            get { return myAuthorizationCode; }
        }

        public string AVSStreet
        {
            get { return myAVSStreet; }
        }

        public string AVSZip
        {
            get { return myAVSZip; }
        }

        public string CardSecurityCodeMatch
        {
            get { return myCardSecurityCodeMatch; }
        }

        public string MerchantAccountNumber
        {
            get { return myMerchantAccountNumber; }
        }

        public string ReconBatchID
        {
            get { return myReconBatchID; }
        }

        public string PaymentGroupingCode
        {
            get { return myPaymentGroupingCode; }
        }

        public string PaymentStatus
        {
            get { return myPaymentStatus; }
        }

        public string TxnAuthorizationTime
        {
            get { return myTxnAuthorizationTime; }
        }

        public string TxnAuthorizationStamp
        {
            get { return myTxnAuthorizationStamp; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// Twelve reply fields, one per case in the child loop, each null until that child is seen.
        /// </summary>
        private string myCreditCardTransID;
        private string myAuthorizationCode;
        private string myAVSStreet;
        private string myAVSZip;
        private string myCardSecurityCodeMatch;
        private string myMerchantAccountNumber;
        private string myReconBatchID;
        private string myPaymentGroupingCode;
        private string myPaymentStatus;
        private string myTxnAuthorizationTime;
        private string myTxnAuthorizationStamp;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardRefundRs. Unlike ChargeResponse, it copies no authorization
    /// code, AVS or security-code children.
    /// </summary>
    public class RefundResponse
    {
        #region Constructors

        internal RefundResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // Only the first CustomerCreditCardRefundRs in document order is used.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardRefundRs");
            // A non-zero companion Code such as "7" sends control to the fallback even when a
            // refund element is present, so none of its children are read.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // Whitespace or letters in statusCode make int.Parse throw, ending
                    // construction.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Eight children are recognised; an AuthorizationCode child, if present, is ignored
            // here because no field holds it.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "MerchantAccountNumber":
                        myMerchantAccountNumber = child.InnerText;
                        break;
                    case "ReconBatchID":
                        myReconBatchID = child.InnerText;
                        break;
                    case "PaymentGroupingCode":
                        myPaymentGroupingCode = child.InnerText;
                        break;
                    case "PaymentStatus":
                        myPaymentStatus = child.InnerText;
                        break;
                    case "TxnAuthorizationTime":
                        myTxnAuthorizationTime = child.InnerText;
                        break;
                    case "TxnAuthorizationStamp":
                        myTxnAuthorizationStamp = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Holds the reply's statusCode on the parsed path, or the companion code on the fallback
        /// path.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string MerchantAccountNumber
        {
            get { return myMerchantAccountNumber; }
        }

        public string ReconBatchID
        {
            get { return myReconBatchID; }
        }

        public string PaymentGroupingCode
        {
            get { return myPaymentGroupingCode; }
        }

        public string PaymentStatus
        {
            get { return myPaymentStatus; }
        }

        public string TxnAuthorizationTime
        {
            get { return myTxnAuthorizationTime; }
        }

        public string TxnAuthorizationStamp
        {
            get { return myTxnAuthorizationStamp; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// Eight reply fields, all null until the matching child is read.
        /// </summary>
        private string myCreditCardTransID;
        private string myMerchantAccountNumber;
        private string myReconBatchID;
        private string myPaymentGroupingCode;
        private string myPaymentStatus;
        private string myTxnAuthorizationTime;
        private string myTxnAuthorizationStamp;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardTxnVoidRs, reading only the two transaction identifiers after
    /// the status attributes.
    /// </summary>
    public class VoidResponse
    {
        #region Constructors

        internal VoidResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // The element name must match exactly; a reply carrying a different void element name
            // gives the fallback result.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardTxnVoidRs");
            // With Code "0" and the element present, parsing continues; with no element,
            // ResultCode takes the companion code and both identifiers stay null.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // On the parsed path this value replaces anything taken from the companion,
                    // since the fallback assignment has not run.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Only CreditCardTransID and ClientTransID are recognised; every other child is
            // ignored, so no batch or grouping data is kept for a void.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Either the reply's statusCode or the companion code, depending on which path the
        /// constructor took.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// Both identifiers start null and stay so on the fallback path.
        /// </summary>
        private string myCreditCardTransID;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardVoiceAuthRs. It reads the same nine child names as
    /// CaptureResponse, including PaymentStatus.
    /// </summary>
    public class VoiceAuthResponse
    {
        #region Constructors

        internal VoiceAuthResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // The lookup spans the whole document, so a matching element nested under any parent
            // is found.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardVoiceAuthRs");
            // A null or empty companion Code does not force the fallback by itself; only a missing
            // element or a non-zero number does.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // A statusCode of "0" stores 0, the same value a missing attribute leaves
                    // behind.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // Nine child names are handled; any AVS or security-code children in the reply are
            // dropped.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "AuthorizationCode":
                        myAuthorizationCode = child.InnerText;
                        break;
                    case "MerchantAccountNumber":
                        myMerchantAccountNumber = child.InnerText;
                        break;
                    case "ReconBatchID":
                        myReconBatchID = child.InnerText;
                        break;
                    case "PaymentGroupingCode":
                        myPaymentGroupingCode = child.InnerText;
                        break;
                    case "PaymentStatus":
                        myPaymentStatus = child.InnerText;
                        break;
                    case "TxnAuthorizationTime":
                        myTxnAuthorizationTime = child.InnerText;
                        break;
                    case "TxnAuthorizationStamp":
                        myTxnAuthorizationStamp = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Reflects whichever status source the constructor used, without recording which one.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string AuthorizationCode
        {
            get { return myAuthorizationCode; }
        }

        public string MerchantAccountNumber
        {
            get { return myMerchantAccountNumber; }
        }

        public string ReconBatchID
        {
            get { return myReconBatchID; }
        }

        public string PaymentGroupingCode
        {
            get { return myPaymentGroupingCode; }
        }

        public string PaymentStatus
        {
            get { return myPaymentStatus; }
        }

        public string TxnAuthorizationTime
        {
            get { return myTxnAuthorizationTime; }
        }

        public string TxnAuthorizationStamp
        {
            get { return myTxnAuthorizationStamp; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }
        #endregion

        /// <summary>
        /// Nine reply fields, each null unless its child element is present.
        /// </summary>
        private string myCreditCardTransID;
        private string myAuthorizationCode;
        private string myMerchantAccountNumber;
        private string myReconBatchID;
        private string myPaymentGroupingCode;
        private string myPaymentStatus;
        private string myTxnAuthorizationTime;
        private string myTxnAuthorizationStamp;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
    }

    /// <summary>
    /// Result for CustomerCreditCardTxnVoidOrRefundRs, which also reports the kind of reversal in
    /// VoidOrRefundTxnType. Unlike the other classes, its six extra fields start at string.Empty or
    /// "unknown", and their properties all have public setters.
    /// </summary>
    public class VoidOrRefundResponse
    {
        #region Constructors

        internal VoidOrRefundResponse(XmlDocument doc, QBMSResponse pSignOnResponse)
        {
            this.SessionTicket = pSignOnResponse.SessionTicket;
            // Only the first matching element in document order is read.
            XmlNodeList elemList = doc.GetElementsByTagName("CustomerCreditCardTxnVoidOrRefundRs");
            // The fallback leaves VoidOrRefund at "unknown" and the other extra fields at
            // string.Empty, so those properties do not return null after a fallback, whereas
            // CreditCardTransID and ClientTransID do.
            if ((elemList.Count < 1) || (!string.IsNullOrEmpty(pSignOnResponse.Code) && Convert.ToInt32(pSignOnResponse.Code) != 0)) //allows response with success code
            {
                myResultCode = Convert.ToInt32(pSignOnResponse.Code);
                myResultMessage = pSignOnResponse.Message;
                myResultSeverity = pSignOnResponse.Severity;
                return;
            }

            XmlAttributeCollection coll = elemList.Item(0).Attributes;
            for (int i = 0; i < coll.Count; i++)
            {
                XmlAttribute attr = (XmlAttribute)coll.Item(i);
                if (attr.Name == "statusCode")
                {
                    // A missing statusCode leaves ResultCode at 0 on the parsed path.
                    myResultCode = int.Parse(attr.Value);
                }
                else if (attr.Name == "statusMessage")
                {
                    if (attr.Value.Length > 100)
                    {
                        myResultMessage = attr.Value.Substring(0, 99);
                    }
                    else
                    {
                        myResultMessage = attr.Value;
                    }
                }
                else if (attr.Name == "statusSeverity")
                {
                    myResultSeverity = attr.Value;
                }
            }

            // No PaymentStatus child is read here, unlike the refund and capture readers, so such
            // a child is ignored.
            for (XmlNode child = elemList.Item(0).FirstChild; child != null; child = child.NextSibling)
            {
                switch (child.Name)
                {
                    case "CreditCardTransID":
                        myCreditCardTransID = child.InnerText;
                        break;
                    case "ClientTransID":
                        myClientTransID = child.InnerText;
                        break;
                    case "VoidOrRefundTxnType":
                        // Assigns through the VoidOrRefund property rather than its field; the
                        // setter only stores the value, so the effect is the same as the other
                        // cases.
                        VoidOrRefund = child.InnerText;
                        break;
                    case "MerchantAccountNumber":
                        myMerchantAccountNumber = child.InnerText;
                        break;
                    case "ReconBatchID":
                        myReconBatchID = child.InnerText;
                        break;
                    case "PaymentGroupingCode":
                        myPaymentGroupingCode = child.InnerText;
                        break;
                    case "TxnAuthorizationTime":
                        myTxnAuthorizationTime = child.InnerText;
                        break;
                    case "TxnAuthorizationStamp":
                        myTxnAuthorizationStamp = child.InnerText;
                        break;
                }
            }
        }

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Read-only like in the other classes, even though this class's extra properties are
        /// writable.
        /// </summary>
        public int ResultCode
        {
            get { return myResultCode; }
        }

        public string ResultMessage
        {
            get { return myResultMessage; }
        }

        public string ResultSeverity
        {
            get { return myResultSeverity; }
            set { myResultSeverity = value; }
        }

        public string CreditCardTransID
        {
            get { return myCreditCardTransID; }
        }

        public string ClientTransID
        {
            get { return myClientTransID; }
        }

        public string SessionTicket
        {
            get { return mySessionTicket; }
            set { mySessionTicket = value; }
        }

        /// <summary>
        /// Holds the reply's VoidOrRefundTxnType text as received, or "unknown" when that child was
        /// absent or the fallback path ran.
        /// </summary>
        public string VoidOrRefund
        {
            get { return myVoidOrRefund; }
            set { myVoidOrRefund = value; }
        }

        /// <summary>
        /// Public setters let callers overwrite the parsed values after construction, so later
        /// reads may not reflect the reply.
        /// </summary>
        public string MerchantAccountNumber
        {
            get { return myMerchantAccountNumber; }
            set { myMerchantAccountNumber = value; }
        }

        public string ReconBatchID
        {
            get { return myReconBatchID; }
            set { myReconBatchID = value; }
        }

        public string PaymentGroupingCode
        {
            get { return myPaymentGroupingCode; }
            set { myPaymentGroupingCode = value; }
        }

        public string TxnAuthorizationTime
        {
            get { return myTxnAuthorizationTime; }
            set { myTxnAuthorizationTime = value; }
        }

        public string TxnAuthorizationStamp
        {
            get { return myTxnAuthorizationStamp; }
            set { myTxnAuthorizationStamp = value; }
        }

        #endregion

        /// <summary>
        /// These two identifiers keep the null default, as in the other transaction classes.
        /// </summary>
        private string myCreditCardTransID;
        private string myClientTransID;

        private int myResultCode;
        private string mySessionTicket = string.Empty;
        /// <summary>
        /// "unknown" is the only non-empty default in the file, so code that tests VoidOrRefund
        /// must treat it as the value meaning no type was received.
        /// </summary>
        private string myVoidOrRefund = "unknown";
        private string myResultMessage = string.Empty;
        private string myResultSeverity = string.Empty;
        /// <summary>
        /// Unlike the other classes, these start as string.Empty, so an absent child reads as empty
        /// rather than null.
        /// </summary>
        private string myMerchantAccountNumber = string.Empty;
        private string myReconBatchID = string.Empty;
        private string myPaymentGroupingCode = string.Empty;
        private string myTxnAuthorizationTime = string.Empty;
        private string myTxnAuthorizationStamp = string.Empty;
    }
}
