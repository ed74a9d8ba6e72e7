namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostCentreBatchType")]
    public class CostCentreBatchType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CostCentreType> costcentreField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costcentre", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CostCentreType> Costcentre {
            get {
                return this.costcentreField;
            }
            private set {
                this.costcentreField = value;
            }
        }

        public CostCentreBatchType() {
            this.costcentreField = new Collection<CostCentreType>();
        }
    }
}
