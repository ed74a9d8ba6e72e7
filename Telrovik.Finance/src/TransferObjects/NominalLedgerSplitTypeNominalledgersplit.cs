namespace Telrovik.Finance.TransferObjects {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("NominalLedgerSplitTypeNominalledgersplit", Namespace="", AnonymousType=true)]
    public class NominalLedgerSplitTypeNominalledgersplit {
        
        private string nominalAccountIdField;
        
        private bool isCreditNoteField;
        
        private decimal amountBaseCurrencyField;
        
        private decimal amountForeignCurrencyField;
        
        private bool amountForeignCurrencyFieldSpecified;
        
        private TaxCodesType taxCodesField;
        
        private bool isDiscountableField;
        
        private bool isDiscountableFieldSpecified;
        
        private bool isGrossField;
        
        private bool isGrossFieldSpecified;
        
        private string descriptionField;
        
        private System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit> costingField;
        
        [System.Xml.Serialization.XmlElementAttribute("nominalaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NominalAccountId {
            get {
                return this.nominalAccountIdField;
            }
            set {
                this.nominalAccountIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isCreditnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsCreditNote {
            get {
                return this.isCreditNoteField;
            }
            set {
                this.isCreditNoteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountBaseCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AmountBaseCurrency {
            get {
                return this.amountBaseCurrencyField;
            }
            set {
                this.amountBaseCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountForeignCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AmountForeignCurrency {
            get {
                return this.amountForeignCurrencyField;
            }
            set {
                this.amountForeignCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountForeignCurrencySpecified {
            get {
                return this.amountForeignCurrencyFieldSpecified;
            }
            set {
                this.amountForeignCurrencyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxcodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TaxCodesType TaxCodes {
            get {
                return this.taxCodesField;
            }
            set {
                this.taxCodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isdiscountable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDiscountable {
            get {
                return this.isDiscountableField;
            }
            set {
                this.isDiscountableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDiscountableSpecified {
            get {
                return this.isDiscountableFieldSpecified;
            }
            set {
                this.isDiscountableFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isgross", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsGross {
            get {
                return this.isGrossField;
            }
            set {
                this.isGrossField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsGrossSpecified {
            get {
                return this.isGrossFieldSpecified;
            }
            set {
                this.isGrossFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("costing", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("costingsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit> Costing {
            get {
                return this.costingField;
            }
            private set {
                this.costingField = value;
            }
        }
        
        public NominalLedgerSplitTypeNominalledgersplit() {
            this.costingField = new System.Collections.ObjectModel.Collection<CostingSplitTypeCostingsplit>();
        }
    }
}
