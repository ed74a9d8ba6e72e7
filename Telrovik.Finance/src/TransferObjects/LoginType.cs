using System;
using System.Xml.Serialization;

namespace Telrovik.Finance.TransferObjects {

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
[System.SerializableAttribute()]
[XmlType("LoginType", Namespace="")]
public class LoginType {
    
    private string userField;
    
    private string passwordField;
    
    private string environmentcodeField;
    
    private LoginTypeLanguage languageField;
    
    private string hostnameField;
    
    private string portField;
    
    [System.Xml.Serialization.XmlElementAttribute("user", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string User {
        get {
            return this.userField;
        }
        set {
            this.userField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("password", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Password {
        get {
            return this.passwordField;
        }
        set {
            this.passwordField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("environmentcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Environmentcode {
        get {
            return this.environmentcodeField;
        }
        set {
            this.environmentcodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("language", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LoginTypeLanguage Language {
        get {
            return this.languageField;
        }
        set {
            this.languageField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("hostname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Hostname {
        get {
            return this.hostnameField;
        }
        set {
            this.hostnameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("port", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Port {
        get {
            return this.portField;
        }
        set {
            this.portField = value;
        }
    }
}
}
