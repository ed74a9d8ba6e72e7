namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("RecipientType", Namespace = "")]
    public class RecipientType
    {

        [System.Xml.Serialization.XmlElementAttribute("recipientvalidfrom", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        public System.DateTime Recipientvalidfrom {
            get; set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecipientvalidfromSpecified {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientvaliduntil", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        public System.DateTime Recipientvaliduntil {
            get; set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecipientvaliduntilSpecified {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipienteventtype", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RecipientEventType Recipienteventtype {
            get; set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecipienteventtypeSpecified {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientdispatchtype", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DispatchType Recipientdispatchtype {
            get; set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecipientdispatchtypeSpecified {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientname", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Recipientname {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientaddress", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Recipientaddress {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientnote", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Recipientnote {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recipientlettertextid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Recipientlettertextid {
            get; set;
        }
    }
}
