namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="")]
    public partial class EntryType {
        
        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<EntryTypeNlentry> nlentry;
        
        [System.Xml.Serialization.XmlElementAttribute("nlentry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<EntryTypeNlentry> Nlentry {
            get {
                return this.nlentry;
            }
            private set {
                this.nlentry = value;
            }
        }
        
        public EntryType() {
            this.nlentry = new System.Collections.ObjectModel.Collection<EntryTypeNlentry>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", AnonymousType=true)]
    public partial class EntryTypeNlentry {
        
        [System.Xml.Serialization.XmlElementAttribute("nominalaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NominalaccountID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountBaseCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AmountBaseCurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountForeignCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AmountForeignCurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isDebit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDebit {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxcodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TaxCodesType Taxcodes {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isgross", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Isgross {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsgrossSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<object> analysiscodes;

        [System.Xml.Serialization.XmlArrayAttribute("analysiscodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> Analysiscodes {
            get {
                return this.analysiscodes;
            }
            private set {
                this.analysiscodes = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysiscodesSpecified {
            get {
                return (this.Analysiscodes.Count != 0);
            }
        }

        public EntryTypeNlentry() {
            this.analysiscodes = new System.Collections.ObjectModel.Collection<object>();
            this.costing = new System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("quantityAmount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantityAmount {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("quantityUnit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantityUnit {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        private System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit> costing;

        [System.Xml.Serialization.XmlArrayAttribute("costing", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("costingsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit> Costing {
            get {
                return this.costing;
            }
            private set {
                this.costing = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostingSpecified {
            get {
                return (this.Costing.Count != 0);
            }
        }
    }
}
