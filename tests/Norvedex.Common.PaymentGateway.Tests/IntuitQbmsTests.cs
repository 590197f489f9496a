/*
 * Checks how IntuitQbms builds its XML requests and reads QBMS responses without a network. The
 * nested Gateway overrides Post to keep the outgoing XML, then answers with a canned document from
 * Answer, or with a WebException when it has no answer. Text reads single values back out of the
 * recorded request with XPath. One theory checks the sign-on and transaction fields of a charge or
 * an authorization, including how amounts, names, postal codes and stay lengths are formatted or
 * cut. The other checks which outcomes return a result and which throw IntuitGatewayException, and
 * what status each keeps.
 */
using System;
using System.Net;
using System.Xml;
using Norvedex.Common.PaymentGateway;
using Xunit;

namespace Norvedex.Common.PaymentGateway.Tests
{
    public class IntuitQbmsTests
    {
        /// <summary>Answers every post with a canned QBMS response (or a connection failure) and keeps the request.</summary>
        private class Gateway : IntuitQbms
        {
            /// <summary>
            /// A null response makes Post throw as if the server could not be reached.
            /// </summary>
            private readonly string _response;
            public XmlDocument Request;

            /// <summary>
            /// The tests expect "TICKET-1" back as the ConnectionTicket, "app.login" as the
            /// ApplicationLogin and "REZ3" as the BatchID of the charge or authorization.
            /// </summary>
            public Gateway(string response) : base(false, "TICKET-1", "REZ3", "app.login", "42") { _response = response; }

            /// <summary>
            /// The request is parsed and kept before the failure check, so the connection-failure
            /// case still leaves Request set and its Amount can be asserted.
            /// </summary>
            protected override string Post(string url, string request)
            {
                Request = new XmlDocument();
                Request.LoadXml(request);
                if (_response == null) throw new WebException("Unable to connect to the remote server");
                return _response;
            }
        }

        /// <summary>
        /// Status messages are built as "sign-on &lt;code&gt;" and "status &lt;code&gt;", so an
        /// assertion on a message shows whether it came from the sign-on element or the transaction
        /// element.
        /// </summary>
        private static string Answer(string signonCode, string rs, string rsCode, string children)
        {
            return "<?xml version=\"1.0\"?><QBMSXML><SignonMsgsRs><SignonDesktopRs statusCode=\"" + signonCode + "\" statusMessage=\"sign-on " + signonCode + "\">"
                + "<SessionTicket>S-7</SessionTicket></SignonDesktopRs></SignonMsgsRs><QBMSXMLMsgsRs><" + rs + " statusCode=\"" + rsCode
                + "\" statusMessage=\"status " + rsCode + "\">" + children + "</" + rs + "></QBMSXMLMsgsRs></QBMSXML>";
        }

        /// <summary>
        /// A missing node yields null, which lets a test expect that an element such as Track2Data
        /// was left out.
        /// </summary>
        private static string Text(XmlDocument doc, string path)
        {
            XmlNode node = doc.SelectSingleNode(path);
            return node == null ? null : node.InnerText;
        }

        [Theory]
        [InlineData(IntuitQbms.TransactionType.PreAuthAndCapture, ";4111111111111111=2512?", "CustomerCreditCardCharge")]
        [InlineData(IntuitQbms.TransactionType.PreAuthOnly, null, "CustomerCreditCardAuth")]
        public void ChargeOrAuthSignsOnSendsCardAndLodgingAndReadsTheResult(IntuitQbms.TransactionType type, string track2, string name)
        {
            Gateway gateway = new Gateway(Answer("0", name + "Rs", "0",
                "<CreditCardTransID>CC-9</CreditCardTransID><AuthorizationCode>A1</AuthorizationCode><AVSStreet>Pass</AVSStreet><ReconBatchID>RB</ReconBatchID>"));

            // Traced values: 250.5 goes out as "250.50", the 33-character name is cut to its first
            // 30 characters, "123456789-0" becomes "123456789", a stay of 121 nights is sent as
            // "99" and the rate 99.9 as "99.90".
            IntuitQbms.ResponseInfo info = gateway.ProcessAuthOrCharge(type, "1234x5", false, track2, "123", new DateTime(2025, 12, 1), 250.5m,
                "Alexandra Konstantinopoulou-Smith", "1 Main Street", "123456789-0", "4111111111111111", true, "77A1", "Reservation 77",
                new DateTime(2020, 1, 1), new DateTime(2020, 5, 1), 121, 99.9m);

            XmlDocument rq = gateway.Request;
            Assert.Equal("TICKET-1", Text(rq, "/QBMSXML/SignonMsgsRq/SignonDesktopRq/ConnectionTicket"));
            Assert.Equal("app.login", Text(rq, "/QBMSXML/SignonMsgsRq/SignonDesktopRq/ApplicationLogin"));
            string r = "/QBMSXML/QBMSXMLMsgsRq/" + name + "Rq/";
            Assert.Equal("1234x5", Text(rq, r + "TransRequestID"));
            Assert.Equal(track2, Text(rq, r + "Track2Data"));
            // A swiped card sends its track 2 data instead; the card number goes out only when
            // track2 is null.
            Assert.Equal(track2 == null ? "4111111111111111" : null, Text(rq, r + "CreditCardNumber"));
            Assert.Equal("250.50", Text(rq, r + "Amount"));
            Assert.Equal("Alexandra Konstantinopoulou-Sm", Text(rq, r + "NameOnCard"));
            Assert.Equal("123456789", Text(rq, r + "CreditCardPostalCode"));
            Assert.Equal("REZ3", Text(rq, r + "BatchID"));
            Assert.Equal("99", Text(rq, r + "Lodging/LengthOfStay"));
            Assert.Equal("99.90", Text(rq, r + "Lodging/RoomRate"));

            Assert.Equal("0", info.StatusCode);
            Assert.Equal("S-7", info.SessionTicket);
            Assert.Equal("CC-9", info.CreditCardTransId);
            Assert.Equal("A1", info.AuthorizationCode);
            Assert.Equal("Pass", info.AvsStreet);
            Assert.Equal("RB", info.ReconBatchId);
        }

        /// <summary>
        /// IntuitGateway keeps a declined transaction as a valid result, tells Intuit being down by the inner exception's
        /// text, and keeps a failed sign-on's status through IntuitGatewayException.
        /// </summary>
        [Theory]
        [InlineData("0", "10401", false, "10401", "status 10401")]
        [InlineData("2000", "0", true, "2000", "sign-on 2000")]
        [InlineData(null, null, true, null, "Unable to connect to the remote server")]
        public void DeclineReturnsButSignonOrConnectionFailureThrows(string signonCode, string rsCode, bool throws, string code, string message)
        {
            // Rows: sign-on 0 with transaction 10401 is a decline and returns normally; sign-on
            // 2000 throws with that status; a null code means no answer at all, so Post throws and
            // the WebException becomes the inner exception.
            Gateway gateway = new Gateway(signonCode == null ? null : Answer(signonCode, "CustomerCreditCardTxnVoidOrRefundRs", rsCode, "<VoidOrRefundTxnType>Void</VoidOrRefundTxnType>"));
            IntuitQbms.ResponseInfo info;
            if (throws)
            {
                IntuitQbms.IntuitGatewayException ex = Assert.Throws<IntuitQbms.IntuitGatewayException>(() =>
                    gateway.ProcessVoidOrRefund("CC-9", "1234x6", 50m, true, "77A1", "", DateTime.Today, DateTime.Today, 0, 0m));
                // A sign-on failure carries its own message, while the connection failure shows
                // only in the inner exception's text.
                Assert.Equal(message, (ex.InnerException ?? ex).Message);
                info = ex.QbmsResponseInfo;
            }
            else
            {
                info = gateway.ProcessVoidOrRefund("CC-9", "1234x6", 50m, true, "77A1", "", DateTime.Today, DateTime.Today, 0, 0m);
                Assert.Equal(message, info.StatusMessage);
            }
            Assert.Equal("50.00", Text(gateway.Request, "/QBMSXML/QBMSXMLMsgsRq/CustomerCreditCardTxnVoidOrRefundRq/Amount"));
            Assert.Equal(code, info.StatusCode);
        }
    }
}
