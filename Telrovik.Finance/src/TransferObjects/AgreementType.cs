using System;
using System.Xml.Serialization;

namespace Telrovik.Finance.TransferObjects {

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
[System.SerializableAttribute()]
[XmlType("AgreementType", Namespace="")]
public class AgreementType {
    
    private string agreecontactField;
    
    private AgreementPaymentType agreepaymenttypeField;
    
    private bool agreepaymenttypeFieldSpecified;
    
    private string agreecurrencyIDField;
    
    private string agreeopenamountField;
    
    private string agreepromisedamountField;
    
    private System.DateTime agreepromiseddateField;
    
    private bool agreepromiseddateFieldSpecified;
    
    private BooleanType agreetaskreminderField;
    
    private bool agreetaskreminderFieldSpecified;
    
    private AgreementStateType agreestateField;
    
    private bool agreestateFieldSpecified;
    
    private string agreenoteField;
    
    private System.DateTime agreedateField;
    
    private bool agreedateFieldSpecified;

    [System.Xml.Serialization.XmlElementAttribute("agreecontact", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Agreecontact {
        get {
            return this.agreecontactField;
        }
        set {
            this.agreecontactField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreepaymenttype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AgreementPaymentType Agreepaymenttype {
        get {
            return this.agreepaymenttypeField;
        }
        set {
            this.agreepaymenttypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AgreepaymenttypeSpecified {
        get {
            return this.agreepaymenttypeFieldSpecified;
        }
        set {
            this.agreepaymenttypeFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreecurrencyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string AgreecurrencyID {
        get {
            return this.agreecurrencyIDField;
        }
        set {
            this.agreecurrencyIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreeopenamount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Agreeopenamount {
        get {
            return this.agreeopenamountField;
        }
        set {
            this.agreeopenamountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreepromisedamount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Agreepromisedamount {
        get {
            return this.agreepromisedamountField;
        }
        set {
            this.agreepromisedamountField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreepromiseddate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
    public System.DateTime Agreepromiseddate {
        get {
            return this.agreepromiseddateField;
        }
        set {
            this.agreepromiseddateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AgreepromiseddateSpecified {
        get {
            return this.agreepromiseddateFieldSpecified;
        }
        set {
            this.agreepromiseddateFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreetaskreminder", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public BooleanType Agreetaskreminder {
        get {
            return this.agreetaskreminderField;
        }
        set {
            this.agreetaskreminderField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AgreetaskreminderSpecified {
        get {
            return this.agreetaskreminderFieldSpecified;
        }
        set {
            this.agreetaskreminderFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreestate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AgreementStateType Agreestate {
        get {
            return this.agreestateField;
        }
        set {
            this.agreestateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AgreestateSpecified {
        get {
            return this.agreestateFieldSpecified;
        }
        set {
            this.agreestateFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreenote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Agreenote {
        get {
            return this.agreenoteField;
        }
        set {
            this.agreenoteField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("agreedate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
    public System.DateTime Agreedate {
        get {
            return this.agreedateField;
        }
        set {
            this.agreedateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AgreedateSpecified {
        get {
            return this.agreedateFieldSpecified;
        }
        set {
            this.agreedateFieldSpecified = value;
        }
    }
}
}
