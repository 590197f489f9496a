//------------------------------------------------------------------------------
// The qbmsxml schema classes that QBMSXML.xml.cs and QBMSXML.QBMSXMLMsgsRq.xml.cs name, in the same
// xsd.exe form (global namespace, anonymous types). Nothing reads their members, so they carry none: the requests are
// built as XML by QBMSRequestor and Norvedex.Common.PaymentGateway.IntuitQbms.
//------------------------------------------------------------------------------
using System;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLSignonMsgsRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRs {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardAuthRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardCaptureRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardRefundRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidOrRefundRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnIncrementalAuthRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqMerchantAccountQueryRq {
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqMerchantBatchCloseRq {
}
