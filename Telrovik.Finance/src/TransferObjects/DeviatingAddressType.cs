namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class DeviatingAddressType {
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingshortaddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingshortaddress {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingname {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingaddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingaddress {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingpostcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingpostcode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingcounty", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingcounty {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingcountry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingcountry {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingtown", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingtown {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingpostofficebox", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingpostofficebox {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingpobpostcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingpobpostcode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingphone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingphone {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingfax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingfax {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingemail", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingemail {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatinglanguageID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeviatinglanguageID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingcompanynumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deviatingcompanynumber {
            get;
            set;
        }
    }
}
