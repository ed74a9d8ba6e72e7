namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class FreeFromPaymentType {
        
        [System.Xml.Serialization.XmlElementAttribute("paymentfreefromday", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymentfreefromday {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymentfreefrommonth", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MonthType Paymentfreefrommonth {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymentfreeuntilday", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymentfreeuntilday {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("paymentfreeuntilmonth", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MonthType Paymentfreeuntilmonth {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("termsofpaymentID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TermsofpaymentID {
            get;
            set;
        }
    }
}
