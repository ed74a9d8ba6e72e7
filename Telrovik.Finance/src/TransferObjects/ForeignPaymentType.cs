namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class ForeignPaymentType {
        
        [System.Xml.Serialization.XmlElementAttribute("paymexpensearrangement", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExpenseArrangementType Paymexpensearrangement {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaymexpensearrangementSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymdeclarationtype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeclarationType Paymdeclarationtype {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaymdeclarationtypeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymcountryshortname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymcountryshortname {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymcountrycode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymcountrycode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymdetailscode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymdetailscode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymdetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymdetails {
            get;
            set;
        }
    }
}
