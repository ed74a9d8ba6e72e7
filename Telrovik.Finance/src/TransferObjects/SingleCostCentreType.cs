namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCostCentreType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlecostcentre", Namespace="")]
    [System.ComponentModel.Description("Post a single cost centre.")]
    public class SingleCostCentreType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CostCentreType> costcentres;
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("costcentres", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("costcentre", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CostCentreType> Costcentres {
            get {
                return this.costcentres;
            }
            private set {
                this.costcentres = value;
            }
        }
        
        public SingleCostCentreType()
        {
            this.costcentres = new System.Collections.ObjectModel.Collection<CostCentreType>();
        }
    }
}
