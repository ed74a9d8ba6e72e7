namespace Telrovik.Finance.TransferObjects {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("InvoiceDataType", Namespace="")]
    public class InvoiceDataType {
        
        private InvoiceHeaderType headerField;
        
        private InvoiceBodyType bodyField;
        
        [System.Xml.Serialization.XmlElementAttribute("header", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceHeaderType Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("body", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceBodyType Body {
            get {
                return this.bodyField;
            }
            set {
                this.bodyField = value;
            }
        }
    }
}
