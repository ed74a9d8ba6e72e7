namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SinglePersonalAccountBalanceType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("personalaccountbalance", Namespace="")]
    [System.ComponentModel.Description("Get balance of a personal account.")]
    public class SinglePersonalAccountBalanceType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountIDType PersonalaccountID {
            get; set;
        }
    }
}
