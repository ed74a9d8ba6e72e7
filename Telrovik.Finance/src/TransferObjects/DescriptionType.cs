namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class DescriptionType {
        
        [System.Xml.Serialization.XmlElementAttribute("languageID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LanguageID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("text", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Text {
            get;
            set;
        }
    }
}
