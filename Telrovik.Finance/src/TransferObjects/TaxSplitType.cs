namespace Telrovik.Finance.TransferObjects {
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute("TaxSplitType", Namespace="")]
    public class TaxSplitType {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<TaxSplitTypeTaxsplit> taxsplit;

        [System.Xml.Serialization.XmlElementAttribute("taxsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<TaxSplitTypeTaxsplit> Taxsplit
        {
            get
            {
                return this.taxsplit;
            }
            private set
            {
                this.taxsplit = value;
            }
        }

        public TaxSplitType() {
            this.taxsplit = new System.Collections.ObjectModel.Collection<TaxSplitTypeTaxsplit>();
        }
    }
}
