using System;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class QBMSXML {
    
    private object[] itemsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Lodging", typeof(Lodging))]
    [System.Xml.Serialization.XmlElementAttribute("QBMSXMLMsgsRs", typeof(QBMSXMLQBMSXMLMsgsRs), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("SignonMsgsRq", typeof(QBMSXMLSignonMsgsRq), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlElementAttribute("QBMSXMLMsgsRq", typeof(QBMSXMLQBMSXMLMsgsRq), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class Lodging {

    private string folioIDField;

    private string chargeTypeField;
    
    private string checkInDateField;
    
    private string checkOutDateField;
    
    private string lengthOfStayField;
    
    private string roomRateField;
    
    private string extraChargeField;
    
    private string specialProgramField;

    private string totalAuthAmountField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string FolioID {
        get {
            return this.folioIDField;
        }
        set {
            this.folioIDField = value;
        }
    }

    /// <remarks/>
	[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	public string ChargeType {
		get {
			return this.chargeTypeField;
		}
		set {
			this.chargeTypeField = value;
		}
	}

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CheckInDate {
        get {
            return this.checkInDateField;
        }
        set {
            this.checkInDateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CheckOutDate {
        get {
            return this.checkOutDateField;
        }
        set {
            this.checkOutDateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LengthOfStay {
        get {
            return this.lengthOfStayField;
        }
        set {
            this.lengthOfStayField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string RoomRate {
        get {
            return this.roomRateField;
        }
        set {
            this.roomRateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ExtraCharge {
        get {
            return this.extraChargeField;
        }
        set {
            this.extraChargeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SpecialProgram {
        get {
            return this.specialProgramField;
        }
        set {
            this.specialProgramField = value;
        }
    }
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TotalAuthAmount {
        get {
            return this.totalAuthAmountField;
        }
        set {
            this.totalAuthAmountField = value;
        }
    }
}
