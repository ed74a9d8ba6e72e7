namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCostAccountingType", Namespace = "")]
    [System.Xml.Serialization.XmlRootAttribute("singlecostaccounting", Namespace = "")]
    [System.ComponentModel.Description("Post a single costing transaction.")]
    public class SingleCostAccountingType

    {

        [System.Xml.Serialization.XmlElementAttribute("login", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login
        {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("costaccounting", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostAccountingType Costaccounting
        {
            get; set;
        }
    }
}
