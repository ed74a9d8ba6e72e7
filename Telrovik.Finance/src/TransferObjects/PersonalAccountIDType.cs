namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("PersonalAccountIDType", Namespace="")]
    public class PersonalAccountIDType {
        
        [System.Xml.Serialization.XmlElementAttribute("companyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CompanyID {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountIDTypeType Type {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("code", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("processID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProcessID {
            get; set;
        }
    }
}
