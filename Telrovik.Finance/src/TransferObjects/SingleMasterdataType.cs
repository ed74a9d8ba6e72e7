namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleMasterdataType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlemasterdata", Namespace="")]
    [System.ComponentModel.Description("Post a single personal account (debtor/creditor).")]
    public class SingleMasterdataType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountType Personalaccount {
            get; set;
        }
    }
}
