namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DescriptionAttribute("Get downpayment open items by process ID (only for allocation in final invoices/creditn" +
        "otes).")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("downpaymentsofprocess", Namespace="")]
    public partial class DownPaymentProcessType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountIDType PersonalaccountID {
            get;
            set;
        }
    }
}
