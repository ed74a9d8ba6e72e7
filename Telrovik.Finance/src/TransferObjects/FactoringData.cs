namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class FactoringData {
        
        [System.Xml.Serialization.XmlElementAttribute("factoring", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FactoringType Factoring {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FactoringSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("factoringnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Factoringnote {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cessionbankID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CessionbankID {
            get;
            set;
        }
    }
}
