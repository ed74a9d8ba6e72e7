namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleTransactionType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singletransaction", Namespace="")]
    [System.ComponentModel.Description("Post a single invoice.")]
    public class SingleTransactionType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountType Personalaccount {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("invoice", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceDataType Invoice {
            get; set;
        }
    }
}
