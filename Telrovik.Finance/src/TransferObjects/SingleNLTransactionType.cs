namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleNLTransactionType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlenltransaction", Namespace="")]
    [System.ComponentModel.Description("Post a single nominal ledger transaction.")]
    public class SingleNLTransactionType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("nominalledgertransaction", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NominalLedgerDataType Nominalledgertransaction {
            get; set;
        }
    }
}
