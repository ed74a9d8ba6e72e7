namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCashTransactionType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlecashtransaction", Namespace="")]
    [System.ComponentModel.Description("Post a single cashtransaction.")]
    public class SingleCashTransactionType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cashtransaction", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CashTransactionDataType Cashtransaction {
            get; set;
        }
    }
}
