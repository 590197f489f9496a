using System;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRq {
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardChargeRq[] customerCreditCardChargeRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardVoiceAuthRq[] customerCreditCardVoiceAuthRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardAuthRq[] customerCreditCardAuthRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardCaptureRq[] customerCreditCardCaptureRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardRefundRq[] customerCreditCardRefundRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidRq[] customerCreditCardTxnVoidRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidOrRefundRq[] customerCreditCardTxnVoidOrRefundRqField;
    
    private QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnIncrementalAuthRq[] customerCreditCardTxnIncrementalAuthRqField;
    
    private QBMSXMLQBMSXMLMsgsRqMerchantAccountQueryRq[] merchantAccountQueryRqField;
    
    private QBMSXMLQBMSXMLMsgsRqMerchantBatchCloseRq[] merchantBatchCloseRqField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardChargeRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardChargeRq[] CustomerCreditCardChargeRq {
        get {
            return this.customerCreditCardChargeRqField;
        }
        set {
            this.customerCreditCardChargeRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardVoiceAuthRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardVoiceAuthRq[] CustomerCreditCardVoiceAuthRq {
        get {
            return this.customerCreditCardVoiceAuthRqField;
        }
        set {
            this.customerCreditCardVoiceAuthRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardAuthRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardAuthRq[] CustomerCreditCardAuthRq {
        get {
            return this.customerCreditCardAuthRqField;
        }
        set {
            this.customerCreditCardAuthRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardCaptureRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardCaptureRq[] CustomerCreditCardCaptureRq {
        get {
            return this.customerCreditCardCaptureRqField;
        }
        set {
            this.customerCreditCardCaptureRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardRefundRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardRefundRq[] CustomerCreditCardRefundRq {
        get {
            return this.customerCreditCardRefundRqField;
        }
        set {
            this.customerCreditCardRefundRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardTxnVoidRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidRq[] CustomerCreditCardTxnVoidRq {
        get {
            return this.customerCreditCardTxnVoidRqField;
        }
        set {
            this.customerCreditCardTxnVoidRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardTxnVoidOrRefundRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnVoidOrRefundRq[] CustomerCreditCardTxnVoidOrRefundRq {
        get {
            return this.customerCreditCardTxnVoidOrRefundRqField;
        }
        set {
            this.customerCreditCardTxnVoidOrRefundRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CustomerCreditCardTxnIncrementalAuthRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqCustomerCreditCardTxnIncrementalAuthRq[] CustomerCreditCardTxnIncrementalAuthRq {
        get {
            return this.customerCreditCardTxnIncrementalAuthRqField;
        }
        set {
            this.customerCreditCardTxnIncrementalAuthRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MerchantAccountQueryRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqMerchantAccountQueryRq[] MerchantAccountQueryRq {
        get {
            return this.merchantAccountQueryRqField;
        }
        set {
            this.merchantAccountQueryRqField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MerchantBatchCloseRq", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public QBMSXMLQBMSXMLMsgsRqMerchantBatchCloseRq[] MerchantBatchCloseRq {
        get {
            return this.merchantBatchCloseRqField;
        }
        set {
            this.merchantBatchCloseRqField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardChargeRq {
    
    private string transRequestIDField;
    
    private string creditCardNumberField;
    
    private string expirationMonthField;
    
    private string expirationYearField;
    
    private string isCardPresentField;
    
    private string isECommerceField;
    
    private string isRecurringField;
    
    private string track2DataField;
    
    private string amountField;
    
    private string nameOnCardField;
    
    private string creditCardAddressField;
    
    private string creditCardPostalCodeField;
    
    private string commercialCardCodeField;
    
    private string salesTaxAmountField;
    
    private string cardSecurityCodeField;
    
    private string batchIDField;
    
    private Lodging[] lodgingField;
    
    private string requestIDField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TransRequestID {
        get {
            return this.transRequestIDField;
        }
        set {
            this.transRequestIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CreditCardNumber {
        get {
            return this.creditCardNumberField;
        }
        set {
            this.creditCardNumberField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpirationMonth {
        get {
            return this.expirationMonthField;
        }
        set {
            this.expirationMonthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpirationYear {
        get {
            return this.expirationYearField;
        }
        set {
            this.expirationYearField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsCardPresent {
        get {
            return this.isCardPresentField;
        }
        set {
            this.isCardPresentField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsECommerce {
        get {
            return this.isECommerceField;
        }
        set {
            this.isECommerceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsRecurring {
        get {
            return this.isRecurringField;
        }
        set {
            this.isRecurringField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Track2Data {
        get {
            return this.track2DataField;
        }
        set {
            this.track2DataField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Amount {
        get {
            return this.amountField;
        }
        set {
            this.amountField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NameOnCard {
        get {
            return this.nameOnCardField;
        }
        set {
            this.nameOnCardField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CreditCardAddress {
        get {
            return this.creditCardAddressField;
        }
        set {
            this.creditCardAddressField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CreditCardPostalCode {
        get {
            return this.creditCardPostalCodeField;
        }
        set {
            this.creditCardPostalCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommercialCardCode {
        get {
            return this.commercialCardCodeField;
        }
        set {
            this.commercialCardCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SalesTaxAmount {
        get {
            return this.salesTaxAmountField;
        }
        set {
            this.salesTaxAmountField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CardSecurityCode {
        get {
            return this.cardSecurityCodeField;
        }
        set {
            this.cardSecurityCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BatchID {
        get {
            return this.batchIDField;
        }
        set {
            this.batchIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Lodging")]
    public Lodging[] Lodging {
        get {
            return this.lodgingField;
        }
        set {
            this.lodgingField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string requestID {
        get {
            return this.requestIDField;
        }
        set {
            this.requestIDField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class QBMSXMLQBMSXMLMsgsRqCustomerCreditCardVoiceAuthRq {
    
    private string transRequestIDField;
    
    private string creditCardNumberField;
    
    private string expirationMonthField;
    
    private string expirationYearField;
    
    private string isCardPresentField;
    
    private string isECommerceField;
    
    private string track2DataField;
    
    private string amountField;
    
    private string authorizationCodeField;
    
    private string commercialCardCodeField;
    
    private string salesTaxAmountField;
    
    private string batchIDField;
    
    private Lodging[] lodgingField;
    
    private string requestIDField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TransRequestID {
        get {
            return this.transRequestIDField;
        }
        set {
            this.transRequestIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CreditCardNumber {
        get {
            return this.creditCardNumberField;
        }
        set {
            this.creditCardNumberField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpirationMonth {
        get {
            return this.expirationMonthField;
        }
        set {
            this.expirationMonthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExpirationYear {
        get {
            return this.expirationYearField;
        }
        set {
            this.expirationYearField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsCardPresent {
        get {
            return this.isCardPresentField;
        }
        set {
            this.isCardPresentField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string IsECommerce {
        get {
            return this.isECommerceField;
        }
        set {
            this.isECommerceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Track2Data {
        get {
            return this.track2DataField;
        }
        set {
            this.track2DataField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Amount {
        get {
            return this.amountField;
        }
        set {
            this.amountField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AuthorizationCode {
        get {
            return this.authorizationCodeField;
        }
        set {
            this.authorizationCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CommercialCardCode {
        get {
            return this.commercialCardCodeField;
        }
        set {
            this.commercialCardCodeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SalesTaxAmount {
        get {
            return this.salesTaxAmountField;
        }
        set {
            this.salesTaxAmountField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BatchID {
        get {
            return this.batchIDField;
        }
        set {
            this.batchIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Lodging")]
    public Lodging[] Lodging {
        get {
            return this.lodgingField;
        }
        set {
            this.lodgingField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string requestID {
        get {
            return this.requestIDField;
        }
        set {
            this.requestIDField = value;
        }
    }
}
