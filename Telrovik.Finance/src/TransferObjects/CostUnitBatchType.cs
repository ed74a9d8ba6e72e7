namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostUnitBatchType")]
    public class CostUnitBatchType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CostUnitType> costunitField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costunit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CostUnitType> Costunit {
            get {
                return this.costunitField;
            }
            private set {
                this.costunitField = value;
            }
        }

        public CostUnitBatchType() {
            this.costunitField = new Collection<CostUnitType>();
        }
    }
}
