using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvedex.Common.HAPI
{
    [Serializable] [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")] [System.Diagnostics.DebuggerStepThroughAttribute()] [System.ComponentModel.DesignerCategoryAttribute("code")] [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class HapiResponseGatewayResponse
    {
        [XmlElement("transactionId")]
        public string TransactionId { get; set; }

        [XmlElement("gatewayToken")]
        public string GatewayToken { get; set; }

        [XmlElement("requestId")]
        public string RequestId { get; set; }

        [XmlElement("reconciliationId")]
        public string ReconciliationId { get; set; }

        [XmlElement("authorizationCode")]
        public string AuthorizationCode { get; set; }

        [XmlElement("directDebit")]
        public bool DirectDebit { get; set; }

        [XmlElement("cvnCode")]
        public string CvnCode { get; set; }

        [XmlElement("avsCode")]
        public string AvsCode { get; set; }

        [XmlElement("amount")]
        public HapiResponseGatewayResponseAmount Amount { get; set; }

        [XmlElement("success")]
        public bool Success { get; set; }

        [XmlElement("cardType")]
        public string CardType { get; set; }

        [XmlElement("merchantRefCode")]
        public string MerchantRefCode { get; set; }

        public HapiResponse.CreditCardType CreditCardType
        {
            get
            {
                if (string.IsNullOrEmpty(CardType)) return HapiResponse.CreditCardType.Unknown;
                try { return (HapiResponse.CreditCardType)Enum.Parse(typeof(HapiResponse.CreditCardType), CardType, true); }
                catch (ArgumentException) { return HapiResponse.CreditCardType.Unknown; }
                catch (OverflowException) { return HapiResponse.CreditCardType.Unknown; }
            }
            set { CardType = value.ToString(); }
        }

        [XmlArray("responseData"), XmlArrayItem("entry")]
        public List<HapiEntry> ResponseData { get; set; }

        public string PaymentStatus
        {
            get
            {
                var paymentStatus = HapiEntry.GetEntry<String>(ResponseData, "paymentStatus", null);
                return !string.IsNullOrEmpty(paymentStatus) ? paymentStatus : HapiEntry.GetEntry<String>(ResponseData, "statusDetail", null);
            }
        }

        [XmlElement("responseCode")]
        public string ResponseCode { get; set; }

        public string ReconBatchId { get { return HapiEntry.GetEntry<String>(ResponseData, "reconBatchId", null); } set { HapiEntry.SetEntry(ResponseData, "reconBatchId", value); } }

        public string TxnAuthorizationStamp { get { return HapiEntry.GetEntry<String>(ResponseData, "txnAuthorizationStamp", null); } set { HapiEntry.SetEntry(ResponseData, "txnAuthorizationStamp", value); } }

        public string TxnAuthorizationTime { get { return HapiEntry.GetEntry<String>(ResponseData, "txnAuthorizationTime", null); } set { HapiEntry.SetEntry(ResponseData, "txnAuthorizationTime", value); } }

        public string IntuitBatchId { get { return HapiEntry.GetEntry<String>(ResponseData, "intuitBatchId", null); } set { HapiEntry.SetEntry(ResponseData, "intuitBatchId", value); } }

        public string MerchantAccountNumber { get { return HapiEntry.GetEntry<String>(ResponseData, "merchantAccountNumber", null); } set { HapiEntry.SetEntry(ResponseData, "merchantAccountNumber", value); } }
    }
}
