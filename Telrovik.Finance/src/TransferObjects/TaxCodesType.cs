namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("TaxCodesType", Namespace = "")]
    public class TaxCodesType

    {

        [System.Xml.Serialization.XmlElementAttribute("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object Value
        {
            get; set;
        }
    }
}
