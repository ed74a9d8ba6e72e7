namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SingleCostUnitType", Namespace="")]
    [System.Xml.Serialization.XmlRootAttribute("singlecostunit", Namespace="")]
    [System.ComponentModel.Description("Post a single cost unit.")]
    public class SingleCostUnitType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CostUnitType> costunits;
        
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get; set;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("costunits", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("costunit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CostUnitType> Costunits {
            get {
                return this.costunits;
            }
            private set {
                this.costunits = value;
            }
        }
        
        public SingleCostUnitType()
        {
            this.costunits = new System.Collections.ObjectModel.Collection<CostUnitType>();
        }
    }
}
