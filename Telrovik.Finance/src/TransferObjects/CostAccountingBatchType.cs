namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostAccountingBatchType")]
    public class CostAccountingBatchType {

        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CostAccountingType> costaccountingField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costaccounting", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CostAccountingType> Costaccounting {
            get {
                return this.costaccountingField;
            }
            private set {
                this.costaccountingField = value;
            }
        }

        public CostAccountingBatchType() {
            this.costaccountingField = new Collection<CostAccountingType>();
        }
    }
}
