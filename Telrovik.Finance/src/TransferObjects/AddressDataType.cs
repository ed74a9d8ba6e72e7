using System;
using System.Xml.Serialization;

namespace Telrovik.Finance.TransferObjects {

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
[System.SerializableAttribute()]
[XmlType("AddressDataType", Namespace="")]
public class AddressDataType {
    
    private string name1Field;
    
    private string name2Field;
    
    private string name3Field;
    
    private string name4Field;
    
    private string address1Field;
    
    private string address2Field;
    
    private string postCodeField;
    
    private string townField;
    
    private string countyField;
    
    private string countryField;
    
    private string vatTaxNumberField;
    
    private string ecTaxNumberField;
    
    private string languageIdField;
    
    private string phoneField;
    
    private string faxField;
    
    private string emailField;
    
    private string homepageField;
    
    private string companyNumberField;
    
    private string postofficeBoxField;
    
    private string postofficeBoxPostCodeField;
    
    [System.Xml.Serialization.XmlElementAttribute("name1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name1 {
        get {
            return this.name1Field;
        }
        set {
            this.name1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("name2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name2 {
        get {
            return this.name2Field;
        }
        set {
            this.name2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("name3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name3 {
        get {
            return this.name3Field;
        }
        set {
            this.name3Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("name4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name4 {
        get {
            return this.name4Field;
        }
        set {
            this.name4Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("address1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Address1 {
        get {
            return this.address1Field;
        }
        set {
            this.address1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("address2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Address2 {
        get {
            return this.address2Field;
        }
        set {
            this.address2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("postcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PostCode {
        get {
            return this.postCodeField;
        }
        set {
            this.postCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("town", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Town {
        get {
            return this.townField;
        }
        set {
            this.townField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("county", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string County {
        get {
            return this.countyField;
        }
        set {
            this.countyField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("country", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Country {
        get {
            return this.countryField;
        }
        set {
            this.countryField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("vattaxnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string VatTaxNumber {
        get {
            return this.vatTaxNumberField;
        }
        set {
            this.vatTaxNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ectaxnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string EcTaxNumber {
        get {
            return this.ecTaxNumberField;
        }
        set {
            this.ecTaxNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("languageID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LanguageId {
        get {
            return this.languageIdField;
        }
        set {
            this.languageIdField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("phone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Phone {
        get {
            return this.phoneField;
        }
        set {
            this.phoneField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("fax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Fax {
        get {
            return this.faxField;
        }
        set {
            this.faxField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("email", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Email {
        get {
            return this.emailField;
        }
        set {
            this.emailField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("homepage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Homepage {
        get {
            return this.homepageField;
        }
        set {
            this.homepageField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("companynumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CompanyNumber {
        get {
            return this.companyNumberField;
        }
        set {
            this.companyNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("postofficebox", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PostofficeBox {
        get {
            return this.postofficeBoxField;
        }
        set {
            this.postofficeBoxField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("postofficeboxpostcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PostofficeBoxPostCode {
        get {
            return this.postofficeBoxPostCodeField;
        }
        set {
            this.postofficeBoxPostCodeField = value;
        }
    }
}
}
