namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostingSplitType")]
    public class CostingSplitType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CostingSplitTypeCostingsplit> costingsplitField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costingsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CostingSplitTypeCostingsplit> Costingsplit {
            get {
                return this.costingsplitField;
            }
            private set {
                this.costingsplitField = value;
            }
        }

        public CostingSplitType() {
            this.costingsplitField = new Collection<CostingSplitTypeCostingsplit>();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="", TypeName="CostingSplitTypeCostingsplit")]
    public class CostingSplitTypeCostingsplit {

        private string costcentreIDField;
        
        private string costtypeIDField;
        
        private string costunitIDField;
        
        private decimal amountBaseCurrencyField;
        
        private decimal amountForeignCurrencyField;
        
        private bool amountForeignCurrencyFieldSpecified;
        
        private decimal quantityField;
        
        private bool quantityFieldSpecified;
        
        private string unitField;
        
        private string descriptionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costcentreID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostCentreId {
            get {
                return this.costcentreIDField;
            }
            set {
                this.costcentreIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costtypeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostTypeId {
            get {
                return this.costtypeIDField;
            }
            set {
                this.costtypeIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costunitID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostUnitId {
            get {
                return this.costunitIDField;
            }
            set {
                this.costunitIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> costingAnalysisCodes;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("costinganalysiscodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> CostingAnalysisCodes {
            get {
                return this.costingAnalysisCodes;
            }
            private set {
                this.costingAnalysisCodes = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostingAnalysisCodesSpecified {
            get {
                return 0 != this.CostingAnalysisCodes.Count;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amountBaseCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AmountBaseCurrency {
            get {
                return this.amountBaseCurrencyField;
            }
            set {
                this.amountBaseCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amountForeignCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AmountForeignCurrency {
            get {
                return this.amountForeignCurrencyField;
            }
            set {
                this.amountForeignCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountForeignCurrencySpecified {
            get {
                return this.amountForeignCurrencyFieldSpecified;
            }
            set {
                this.amountForeignCurrencyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("quantity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("unit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public CostingSplitTypeCostingsplit() {
            this.costingAnalysisCodes = new Collection<object>();
        }
    }
}
