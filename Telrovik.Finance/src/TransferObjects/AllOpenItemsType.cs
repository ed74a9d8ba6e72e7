using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AllOpenItemsType", Namespace = "")]
    [System.Xml.Serialization.XmlRootAttribute("allopenitemsofaccount", Namespace = "")]
    [System.ComponentModel.DescriptionAttribute("Get open items without selecting by importapplication = 'Webservice'.")]
    public class AllOpenItemsType
    {
        [System.Xml.Serialization.XmlElementAttribute("login", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("personalaccountID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountIDType PersonalaccountID
        {
            get;
            set;
        }
    }
}
