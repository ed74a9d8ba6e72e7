namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCostCentreExportType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlecostcentreexport", Namespace="")]
    [System.ComponentModel.Description("Get cost centres.")]
    public class SingleCostCentreExportType {
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("costcentreexport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostCentreExportType Costcentreexport {
            get; set;
        }
    }
}
