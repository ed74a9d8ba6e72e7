namespace Telrovik.Finance.TransferObjects {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("InvoiceBodyType", Namespace="")]
    public class InvoiceBodyType {
        
        private System.Collections.ObjectModel.Collection<NominalLedgerSplitTypeNominalledgersplit> nominalLedgerField;
        
        private System.Collections.Generic.List<TaxSplitTypeTaxsplit> taxField;
        
        [System.Xml.Serialization.XmlArrayAttribute("nominalledger", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("nominalledgersplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<NominalLedgerSplitTypeNominalledgersplit> NominalLedger {
            get {
                return this.nominalLedgerField;
            }
            private set {
                this.nominalLedgerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("tax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("taxsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<TaxSplitTypeTaxsplit> Tax {
            get {
                return this.taxField;
            }
            private set {
                this.taxField = value;
            }
        }
        
        public InvoiceBodyType() {
            this.nominalLedgerField = new System.Collections.ObjectModel.Collection<NominalLedgerSplitTypeNominalledgersplit>();
            this.taxField = new System.Collections.Generic.List<TaxSplitTypeTaxsplit>();
        }
    }
}
