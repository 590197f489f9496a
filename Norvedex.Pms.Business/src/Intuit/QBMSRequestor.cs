/*
 * Builds XML card-payment requests for a payment gateway, posts them through a pluggable sender,
 * and turns the replies into typed response objects. Each public Send method takes the same path:
 * InitRequest creates the document and its sign-on block, the method adds a QBMSXMLMsgsRq element
 * holding one transaction request, the sender posts the XML text to the endpoint fixed in the
 * constructor, and CheckSignonRs reads the sign-on status and any session ticket from the reply.
 * The session ticket is shared state: once a reply supplies one, later requests send it instead of
 * the application login and connection ticket. When lodging details are set, they are added to
 * auth, capture, incremental auth, charge and refund requests.
 */
using System;
using System.Xml;

namespace Norvedex.Pms.Business.Intuit
{
    public class QBMSRequestor
    {
        /// <summary>
        /// Null or empty until supplied by the constructor or by a sign-on reply; while it is
        /// non-empty, InitRequest signs on with it instead of the login and connection ticket.
        /// </summary>
        private string _sessionTicket = null;
        private string myConnTkt;
        private string myAppLogin;
        private string myInstallID;
        private string myLanguage;
        private string myAppID;
        private string myAppVer;
        /// <summary>
        /// Decides both the host prefix in the constructor and which credential sign-on element
        /// InitRequest writes.
        /// </summary>
        private QBMSAppType myType;
        private RequestSender mySender;
        /// <summary>
        /// Built once in the constructor and used unchanged for every request this instance sends.
        /// </summary>
        private string myReqURL;
        /// <summary>
        /// Null means no Lodging element is added to any request.
        /// </summary>
        private QBMSLodgingInfo _lodgingInfo = null;

        /// <summary>
        /// A non-empty pSessionTicket lets the first request skip the extra sign-on round trip. The
        /// sender check runs only after the other fields are assigned, so a null sender throws from
        /// a partly filled object.
        /// </summary>
        public QBMSRequestor(QBMSAppType type, string appLogin, string connTkt, string installID, string lang, string appID, string appVer, RequestSender sender, bool useIDNBeta, string pSessionTicket, QBMSLodgingInfo pLodgingInfo)
        {
            myType = type;
            // The beta flag inserts an extra segment between the host prefix and the fixed domain.
            string betaDomain = useIDNBeta ? ".ptc" : "";

            if (myType == QBMSAppType.PAYMENT_HUB)
            {
                myReqURL = "https://merchantaccount";
            }
            else
            {
                myReqURL = "https://webmerchantaccount";
            }

            // The parts are joined in a fixed order: host prefix, then the optional beta segment,
            // then the fixed domain and gateway path.
            myReqURL = myReqURL + betaDomain + ".quickbooks.com/j/AppGateway";

            myAppLogin = appLogin;
            myConnTkt = connTkt;
            myInstallID = installID;
            myLanguage = lang;
            myAppID = appID;
            myAppVer = appVer;
            _sessionTicket = pSessionTicket;
            if (sender == null)
            {
                throw new Exception("RequestSender is required");
            }
            mySender = sender;
            _lodgingInfo = pLodgingInfo;
        }

        public QBMSLodgingInfo LodgingInfo
        {
            set { _lodgingInfo = value; }
            get { return _lodgingInfo; }
        }

        /// <summary>
        /// Both parts come from one DateTime.Now reading, so the date and time cannot straddle
        /// midnight. The result is local time in a 24-hour clock with no time-zone offset.
        /// </summary>
        private string getClientDate()
        {
            DateTime now = DateTime.Now;

            return now.ToString("yyyy-MM-dd") + "T" + now.ToString("HH:mm:ss");
        }

        /// <summary>
        /// Setting InnerText escapes markup characters, so a value containing &amp; or &lt; is sent
        /// as text and not parsed as XML.
        /// </summary>
        private XmlElement MakeSimpleElem(XmlDocument doc, string tagName, string tagVal)
        {
            XmlElement elem = doc.CreateElement(tagName);
            elem.InnerText = tagVal;
            return elem;
        }

        /// <summary>
        /// The default overload signs on first whenever no session ticket is held.
        /// </summary>
        private XmlDocument InitRequest()
        {
            return InitRequest(true);
        }

        /// <summary>
        /// Returns a document holding only the declaration, the version processing instruction, the
        /// QBMSXML root and a complete sign-on block. Callers add their own QBMSXMLMsgsRq element
        /// under the root afterwards.
        /// </summary>
        private XmlDocument InitRequest(bool pPreFetchSessionTicketIfNecessary)
        {
            XmlDocument doc = new XmlDocument();
            // Add the xml declaration          
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbmsxml", "version=\"2.2\""));

            XmlNode xmlRoot = doc.CreateElement("QBMSXML");
            doc.AppendChild(xmlRoot);

            XmlNode signonMsgsRq = doc.CreateElement("SignonMsgsRq");

            xmlRoot.AppendChild(signonMsgsRq);

            XmlNode signonRq;

            // With no ticket and prefetch allowed, a whole sign-on exchange runs before this
            // request is built. SendSignonRequest passes false, so this branch cannot call itself
            // again.
            if (string.IsNullOrEmpty(_sessionTicket))
            {
                if (pPreFetchSessionTicketIfNecessary)
                {
                    //Send single signon.
                    SignonResponse ssr = SendSignonRequest();
                    _sessionTicket = ssr.SessionTicket;
                }
            }

            // After a successful prefetch the ticket branch is taken. If no ticket could be
            // obtained, the request falls back to the credential sign-on below.
            if (_sessionTicket != null && _sessionTicket.Length > 0)
            {
                signonRq = doc.CreateElement("SignonTicketRq");
                signonRq.AppendChild(MakeSimpleElem(doc, "ClientDateTime", getClientDate()));
                signonRq.AppendChild(MakeSimpleElem(doc, "SessionTicket", _sessionTicket));               
            }
            else
            {    // If signonRq has not been generated yet:
                // Only the credential branch depends on the application type; a session ticket
                // uses the same element for both types.
                if (myType == QBMSAppType.PAYMENT_HUB)
                {
                    signonRq = doc.CreateElement("SignonDesktopRq");
                }
                else
                {
                    signonRq = doc.CreateElement("SignonAppCertRq");
                }
                signonRq.AppendChild(MakeSimpleElem(doc, "ClientDateTime", getClientDate()));
                signonRq.AppendChild(MakeSimpleElem(doc, "ApplicationLogin", myAppLogin));
                signonRq.AppendChild(MakeSimpleElem(doc, "ConnectionTicket", myConnTkt));                
            }

            // SignonRq already exists:
            if (!string.IsNullOrEmpty(myInstallID))
            {
                signonRq.AppendChild(MakeSimpleElem(doc, "InstallationID", myInstallID));
            }
            if (!string.IsNullOrEmpty(myLanguage))
            {
                signonRq.AppendChild(MakeSimpleElem(doc, "Language", myLanguage));
            }
            if (!string.IsNullOrEmpty(myAppID))
            {
                signonRq.AppendChild(MakeSimpleElem(doc, "AppID", myAppID));
            }
            if (!string.IsNullOrEmpty(myAppVer))
            {
                signonRq.AppendChild(MakeSimpleElem(doc, "AppVer", myAppVer));
            }

            // The sign-on element is attached only after all of its children are added.
            signonMsgsRq.AppendChild(signonRq);

            return doc;
        }

        /// <summary>
        /// Looks for the first of the three sign-on reply tags that occurs in the reply and copies
        /// any non-zero status into the returned object. It also stores the reply's session ticket,
        /// which updates the requestor's state for all later requests.
        /// </summary>
        private QBMSResponse CheckSignonRs(XmlDocument doc)
        {
            string[] validTags = new string[3] { "SignonTicketRs", "SignonDesktopRs", "SignonAppCertRs" };
            XmlNodeList nodeLst;
            bool foundSignonRs = false;
            QBMSResponse ret = new QBMSResponse();
            // Stops at the first tag name with at least one match, so a later tag name in the
            // array is never examined once an earlier one is found.
            for (int i = 0; i < validTags.Length && !foundSignonRs; i++)
            {
                nodeLst = doc.GetElementsByTagName(validTags[i]);
                if (nodeLst.Count > 0)
                {
                    foundSignonRs = true;
                    foreach (XmlNode node in nodeLst)
                    {
                        // A missing statusCode or a code of "0" leaves the returned object's
                        // fields at their defaults. If several matching nodes carry a non-zero
                        // code, the values from the last one are kept.
                        if (node.Attributes["statusCode"] != null && node.Attributes["statusCode"].Value != "0")
                        {
                            if (node.Attributes["statusCode"] != null)
                            {
                                ret.Code = node.Attributes["statusCode"].Value;
                            }
                            if (node.Attributes["statusSeverity"] != null)
                            {
                                ret.Severity = node.Attributes["statusSeverity"].Value;
                            }
                            if (node.Attributes["statusMessage"] != null)
                            {
                                ret.Message = node.Attributes["statusMessage"].Value;
                            }
                        }
                    }
                }
            }
            // A reply with none of the three tags throws instead of returning an empty result.
            if (!foundSignonRs)
            {
                throw new Exception("No SignonResponse found: " + doc.ToString());
            }
            else
            {

                // The first SessionTicket element anywhere in the reply replaces the stored
                // ticket. When the reply has none, the stored ticket stays as it was and
                // ret.SessionTicket is not set.
                nodeLst = doc.GetElementsByTagName("SessionTicket");
                if (nodeLst.Count > 0)
                {
                    XmlNode xmlNode = nodeLst.Item(0);
                    _sessionTicket = xmlNode.InnerText;
                    ret.SessionTicket = _sessionTicket;
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes card fields for either a swiped card or a keyed card. When Track2Data is
        /// non-empty, the card number, expiry and presence flags are all omitted. CCName, CCAddr,
        /// CCZip, CCCCode, STAmount and CSCode must not be null, because their Length is read;
        /// empty strings omit the element.
        /// </summary>
        private void AddCardInfo(XmlDocument doc, XmlElement request, string TransRequestID, string Track2Data, string CCNum, string ExpireMonth, string ExpireYear, bool isCardPresent, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring)
        {
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));
            if (!string.IsNullOrEmpty(Track2Data))
            {
                request.AppendChild(MakeSimpleElem(doc, "Track2Data", Track2Data));
            }
            else
            {

                request.AppendChild(MakeSimpleElem(doc, "CreditCardNumber", CCNum));
                request.AppendChild(MakeSimpleElem(doc, "ExpirationMonth", ExpireMonth));
                request.AppendChild(MakeSimpleElem(doc, "ExpirationYear", ExpireYear));

                // Only one flag is sent, chosen in priority order. For example, isCardPresent true
                // with IsECommerce true sends only IsCardPresent.
                if (isCardPresent)
                {
                    request.AppendChild(MakeSimpleElem(doc, "IsCardPresent", "true"));
                }
                else if (IsECommerce)
                {
                    request.AppendChild(MakeSimpleElem(doc, "IsECommerce", "true"));
                }
                else if (IsRecurring)
                {
                    request.AppendChild(MakeSimpleElem(doc, "IsRecurring", "true"));
                }
            }
            request.AppendChild(MakeSimpleElem(doc, "Amount", Amount));
            if (CCName.Length > 0)
            {
                // Caps the name at 30 characters. A 35-character name sends its first 30
                // characters, and a 12-character name is sent whole.
                int maxLen = 30;
                if (CCName.Length < 30)
                {
                    maxLen = CCName.Length;
                }
                request.AppendChild(MakeSimpleElem(doc, "NameOnCard", CCName.Substring(0, maxLen)));
            }
            if (CCAddr.Length > 0)
            {
                string tmpStr = CCAddr;
                if (tmpStr.Length > 30)
                {
                    tmpStr = tmpStr.Substring(0, 30);
                }
                request.AppendChild(MakeSimpleElem(doc, "CreditCardAddress", tmpStr));
            }
            if (CCZip.Length > 0)
            {
                // Caps the postal code at 9 characters. For example, "12345-6789" (10 characters)
                // is sent as "12345-678".
                string tmpStr = CCZip;
                if (tmpStr.Length > 9)
                {
                    tmpStr = tmpStr.Substring(0, 9);
                }
                request.AppendChild(MakeSimpleElem(doc, "CreditCardPostalCode", tmpStr));
            }
            if (CCCCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CommercialCardCode", CCCCode));
            }
            if (STAmount.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "SalesTaxAmount", STAmount));
            }
            if (CSCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CardSecurityCode", CSCode));
            }
        }

        /// <summary>
        /// The swipe-only variant. Track2Data must not be null, but it may be empty, which omits
        /// the element. Unlike the keyed variant, IsECommerce and IsRecurring are independent here:
        /// both can be sent, and they come after the other fields.
        /// </summary>
        private void AddCardInfo(XmlDocument doc, XmlElement request, string TransRequestID, string Track2Data, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring)
        {
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));

            if (Track2Data.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "Track2Data", Track2Data));
            }
            request.AppendChild(MakeSimpleElem(doc, "Amount", Amount));
            if (CCName.Length > 0)
            {
                int maxLen = 30;
                if (CCName.Length < 30)
                {
                    maxLen = CCName.Length;
                }
                request.AppendChild(MakeSimpleElem(doc, "NameOnCard", CCName.Substring(0, maxLen)));
            }
            if (CCAddr.Length > 0)
            {
                string tmpStr = CCAddr;
                if (tmpStr.Length > 30)
                {
                    tmpStr = tmpStr.Substring(0, 30);
                }
                request.AppendChild(MakeSimpleElem(doc, "CreditCardAddress", tmpStr));
            }
            if (CCZip.Length > 0)
            {
                string tmpStr = CCZip;
                if (tmpStr.Length > 9)
                {
                    tmpStr = tmpStr.Substring(0, 9);
                }
                request.AppendChild(MakeSimpleElem(doc, "CreditCardPostalCode", tmpStr));
            }
            if (CCCCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CommercialCardCode", CCCCode));
            }
            if (STAmount.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "SalesTaxAmount", STAmount));
            }
            if (CSCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CardSecurityCode", CSCode));
            }
            if (IsECommerce)
            {
                request.AppendChild(MakeSimpleElem(doc, "IsECommerce", "true"));
            }
            if (IsRecurring)
            {
                request.AppendChild(MakeSimpleElem(doc, "IsRecurring", "true"));
            }
        }

        /// <summary>
        /// Adds nothing when no lodging details are set. Otherwise it writes one Lodging element
        /// with its children in a fixed order.
        /// </summary>
        private void AddLodgingInfo(XmlDocument doc, XmlElement request)
        {
            if (LodgingInfo == null)
            {
                return;
            }

            DateTime tempDate;
            // AppendChild returns the appended node, so the later children go inside the Lodging
            // element and not directly under the request.
            XmlNode tmpNode = request.AppendChild(MakeSimpleElem(doc, "Lodging", ""));

            if (!string.IsNullOrEmpty(LodgingInfo.FolioID))
            {
                tmpNode.AppendChild(MakeSimpleElem(doc, "FolioID", LodgingInfo.FolioID));
            }

            // ChargeType and SpecialProgram are written as their ToString text.
            tmpNode.AppendChild(MakeSimpleElem(doc, "ChargeType", LodgingInfo.ChargeType.ToString()));
            string tmpDateStr = LodgingInfo.CheckInDate.ToString("yyyy-MM-dd");
            // The date is added only if its yyyy-MM-dd text parses back under the current culture.
            if (DateTime.TryParse(tmpDateStr, out tempDate))
            {
                tmpNode.AppendChild(MakeSimpleElem(doc, "CheckInDate", LodgingInfo.CheckInDate.ToString("yyyy-MM-dd")));
            }

            tmpDateStr = LodgingInfo.CheckOutDate.ToString("yyyy-MM-dd");
            if (DateTime.TryParse(tmpDateStr, out tempDate))
            {
                tmpNode.AppendChild(MakeSimpleElem(doc, "CheckOutDate", LodgingInfo.CheckOutDate.ToString("yyyy-MM-dd")));
            }

            if (LodgingInfo.LengthOfStay > 0)
            {
                // A zero or negative stay is omitted, and 100 or more is sent as "99". For
                // example, 120 becomes "99", and 7 stays "7".
                tmpNode.AppendChild(MakeSimpleElem(doc, "LengthOfStay", (LodgingInfo.LengthOfStay >= 100) ? "99" : LodgingInfo.LengthOfStay.ToString()));
            }

            // The "F" format gives fixed-point text with the culture's default number of decimals.
            // For example, 125.5 becomes "125.50" in a culture that uses two decimals.
            tmpNode.AppendChild(MakeSimpleElem(doc, "RoomRate", LodgingInfo.RoomRate.ToString("F")));
            // The flag can only produce the "Other" extra-charge value. When it is false, no
            // ExtraCharge element is written.
            if (LodgingInfo.ExtraChargeOtherYn)
            {
                tmpNode.AppendChild(MakeSimpleElem(doc, "ExtraCharge", "Other"));
            }

            tmpNode.AppendChild(MakeSimpleElem(doc, "SpecialProgram", LodgingInfo.SpecialProgram.ToString()));
            tmpNode.AppendChild(MakeSimpleElem(doc, "TotalAuthAmount", LodgingInfo.TotalAuthAmount.ToString("F")));
        }

        /// <summary>
        /// Sends a sign-on with an empty message block. InitRequest(false) keeps this from
        /// triggering another sign-on, and CheckSignonRs stores any ticket returned for later
        /// requests.
        /// </summary>
        public SignonResponse SendSignonRequest()
        {
            XmlDocument doc = this.InitRequest(false);
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            // The sender may return null, which becomes an exception here. LoadXml throws if the
            // reply is not well-formed XML.
            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new SignonResponse(doc2, ret);
        }

        /// <summary>
        /// Accepts both keyed and swiped data, since AddCardInfo prefers track2Data when it is
        /// non-empty. Track data is the last parameter here but the second one in the matching
        /// charge and refund overloads.
        /// </summary>
        public AuthResponse SendAuthRequest(string TransRequestID, string CCNum, string ExpireMonth, string ExpireYear, bool IsCardPresent, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring, string track2Data)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardAuthRq");
            qbmsRq.AppendChild(request);
            AddCardInfo(doc, request, TransRequestID, track2Data, CCNum, ExpireMonth, ExpireYear, IsCardPresent, Amount, CCName, CCAddr, CCZip, CCCCode, STAmount, CSCode, IsECommerce, IsRecurring);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            // Only the sign-on status is read here. The transaction's own result stays inside
            // doc2, which is passed to the response object whole.
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new AuthResponse(doc2, ret);
        }

        /// <summary>
        /// The swipe-only authorization, using the card-info overload that has no card number or
        /// expiry.
        /// </summary>
        public AuthResponse SendAuthRequest(string TransRequestID, string Track2Data, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardAuthRq");
            qbmsRq.AppendChild(request);
            AddCardInfo(doc, request, TransRequestID, Track2Data, Amount, CCName, CCAddr, CCZip, CCCCode, STAmount, CSCode, IsECommerce, IsRecurring);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new AuthResponse(doc2, ret);
        }

        /// <summary>
        /// Refers to an earlier transaction by its CreditCardTransID and sends the amount text
        /// exactly as given.
        /// </summary>
        public CaptureResponse SendCaptureRequest(string transRequestID, string transID, string amount)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardCaptureRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", transRequestID));
            request.AppendChild(MakeSimpleElem(doc, "CreditCardTransID", transID));
            request.AppendChild(MakeSimpleElem(doc, "Amount", amount));
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new CaptureResponse(doc2, ret);
        }

        /// <summary>
        /// Built the same way as a capture, only with the incremental-authorization request
        /// element.
        /// </summary>
        public IncAuthResponse SendIncAuthRequest(string transRequestID, string transID, string amount)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardTxnIncrementalAuthRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", transRequestID));
            request.AppendChild(MakeSimpleElem(doc, "CreditCardTransID", transID));
            request.AppendChild(MakeSimpleElem(doc, "Amount", amount));
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new IncAuthResponse(doc2, ret);
        }

        /// <summary>
        /// Same card fields and parameter meaning as the keyed authorization, under a charge
        /// element.
        /// </summary>
        public ChargeResponse SendChargeRequest(string TransRequestID, string track2Data, string CCNum, string ExpireMonth, string ExpireYear, bool IsCardPresent, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardChargeRq");
            qbmsRq.AppendChild(request);
            AddCardInfo(doc, request, TransRequestID, track2Data, CCNum, ExpireMonth, ExpireYear, IsCardPresent, Amount, CCName, CCAddr, CCZip, CCCCode, STAmount, CSCode, IsECommerce, IsRecurring);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new ChargeResponse(doc2, ret);
        }

        /// <summary>
        /// The swipe-only charge, mirroring the swipe-only authorization.
        /// </summary>
        public ChargeResponse SendChargeRequest(string TransRequestID, string Track2Data, string Amount, string CCName, string CCAddr, string CCZip, string CCCCode, string STAmount, string CSCode, bool IsECommerce, bool IsRecurring)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardChargeRq");
            qbmsRq.AppendChild(request);
            AddCardInfo(doc, request, TransRequestID, Track2Data, Amount, CCName, CCAddr, CCZip, CCCCode, STAmount, CSCode, IsECommerce, IsRecurring);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new ChargeResponse(doc2, ret);
        }

        public RefundResponse SendRefundRequest(string TransRequestID, string track2Data, string CCNum, string ExpireMonth, string ExpireYear, bool IsCardPresent, string Amount, string CCName, string CCCCode, string STAmount, bool IsECommerce)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardRefundRq");
            qbmsRq.AppendChild(request);
            // Address, postal code and security code are passed as empty strings, so refunds never
            // send them, and the recurring flag is always false.
            AddCardInfo(doc, request, TransRequestID, track2Data, CCNum, ExpireMonth, ExpireYear, IsCardPresent, Amount, CCName, "", "", CCCCode, STAmount, "", IsECommerce, false);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new RefundResponse(doc2, ret);
        }

        public RefundResponse SendRefundRequest(string TransRequestID, string Track2Data, string Amount, string CCName, string CCCCode, string STAmount, bool IsECommerce)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardRefundRq");
            qbmsRq.AppendChild(request);
            // The swipe-only refund likewise sends no address, postal code, security code or
            // recurring flag.
            AddCardInfo(doc, request, TransRequestID, Track2Data, Amount, CCName, "", "", CCCCode, STAmount, "", IsECommerce, false);
            AddLodgingInfo(doc, request);

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new RefundResponse(doc2, ret);
        }

        /// <summary>
        /// Sends no amount and no lodging details. ClientTransID must not be null; an empty value
        /// leaves it out.
        /// </summary>
        public VoidResponse SendVoidRequest(string TransRequestID, string transID, string ClientTransID)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardTxnVoidRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));

            request.AppendChild(MakeSimpleElem(doc, "CreditCardTransID", transID));
            if (ClientTransID.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "ClientTransID", ClientTransID));
            }

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new VoidResponse(doc2, ret);
        }

        /// <summary>
        /// Writes its own fields instead of calling AddCardInfo, so no name, address or lodging
        /// details are sent. AuthCode is written unconditionally.
        /// </summary>
        public VoiceAuthResponse SendVoiceAuthRequest(string TransRequestID, string CCNum, string ExpireMonth, string ExpireYear, bool IsCardPresent, string Amount, string AuthCode, string CCCCode, string STAmount, bool IsECommerce)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardVoiceAuthRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));
            request.AppendChild(MakeSimpleElem(doc, "CreditCardNumber", CCNum));
            request.AppendChild(MakeSimpleElem(doc, "ExpirationMonth", ExpireMonth));
            request.AppendChild(MakeSimpleElem(doc, "ExpirationYear", ExpireYear));
            // Here card presence and e-commerce are checked independently, so both flags can
            // appear in one request.
            if (IsCardPresent)
            {
                request.AppendChild(MakeSimpleElem(doc, "IsCardPresent", "true"));
            }
            request.AppendChild(MakeSimpleElem(doc, "Amount", Amount));
            request.AppendChild(MakeSimpleElem(doc, "AuthorizationCode", AuthCode));
            if (CCCCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CommercialCardCode", CCCCode));
            }
            if (STAmount.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "SalesTaxAmount", STAmount));
            }
            if (IsECommerce)
            {
                request.AppendChild(MakeSimpleElem(doc, "IsECommerce", "true"));
            }

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new VoiceAuthResponse(doc2, ret);
        }

        public VoiceAuthResponse SendVoiceAuthRequest(string TransRequestID, string Track2Data, string Amount, string AuthCode, string CCCCode, string STAmount, bool IsECommerce)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardVoiceAuthRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));
            // Unlike the card-info helpers, this writes Track2Data even when it is empty.
            request.AppendChild(MakeSimpleElem(doc, "Track2Data", Track2Data));
            request.AppendChild(MakeSimpleElem(doc, "Amount", Amount));
            request.AppendChild(MakeSimpleElem(doc, "AuthorizationCode", AuthCode));
            if (CCCCode.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "CommercialCardCode", CCCCode));
            }
            if (STAmount.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "SalesTaxAmount", STAmount));
            }
            if (IsECommerce)
            {
                request.AppendChild(MakeSimpleElem(doc, "IsECommerce", "true"));
            }

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new VoiceAuthResponse(doc2, ret);
        }

        /// <summary>
        /// Sends one request that names the earlier transaction and the amount. No lodging details
        /// are added.
        /// </summary>
        public VoidOrRefundResponse SendVoidOrRefundRequest(string TransRequestID, string transID, string ClientTransID, decimal amount)
        {
            XmlDocument doc = this.InitRequest();
            XmlElement qbmsRq = doc.CreateElement("QBMSXMLMsgsRq");
            // Append the RequestMsgsRQ to the QBMSXML node
            doc.DocumentElement.AppendChild(qbmsRq);

            XmlElement request = doc.CreateElement("CustomerCreditCardTxnVoidOrRefundRq");
            qbmsRq.AppendChild(request);
            request.AppendChild(MakeSimpleElem(doc, "TransRequestID", TransRequestID));

            request.AppendChild(MakeSimpleElem(doc, "CreditCardTransID", transID));
            if (ClientTransID.Length > 0)
            {
                request.AppendChild(MakeSimpleElem(doc, "ClientTransID", ClientTransID));
            }

            // decimal.ToString uses the current culture. For example, 12.5m is sent as "12.5", or
            // as "12,5" under a culture that uses a comma for decimals.
            request.AppendChild(MakeSimpleElem(doc, "Amount", amount.ToString()));

            String response = mySender.SendRequest(this.myReqURL, doc.OuterXml);
            if (response == null)
            {
                throw new Exception("No response from SendRequest");
            }
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(response);
            QBMSResponse ret = this.CheckSignonRs(doc2);

            return new VoidOrRefundResponse(doc2, ret);
        }
    }
}
