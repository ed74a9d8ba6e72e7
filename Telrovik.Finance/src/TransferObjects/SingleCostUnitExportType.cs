namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCostUnitExportType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlecostunitexport", Namespace="")]
    [System.ComponentModel.Description("Get cost units.")]
    public class SingleCostUnitExportType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("costunitexport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostUnitExportType Costunitexport {
            get; set;
        }
    }
}
