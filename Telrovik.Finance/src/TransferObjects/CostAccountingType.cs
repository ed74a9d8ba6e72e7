namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostAccountingType")]
    public class CostAccountingType {

        private ReconciliationType reconciliationTypeField;
        
        private bool reconciliationTypeFieldSpecified;
        
        private TermType termTypeField;
        
        private AccountingType accountingTypeField;
        
        private QuantityType quantityTypeField;
        
        private string companyIDField;
        
        private string transactiondateField;
        
        private string documentdateField;
        
        private string referencenumberField;
        
        private string sequencenumberField;
        
        private string costtypeToIDField;
        
        private string subcosttypeToIDField;
        
        private string costcentreToIDField;
        
        private string costunitToIDField;
        
        private string costcentreFromIDField;
        
        private string amountBaseCurrencyField;
        
        private string amountForeignCurrencyField;
        
        private string costingQuantityIDField;
        
        private string quantityField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> analysiscodesField;
        
        private string calculationRowIDField;
        
        private string internalOrderField;
        
        private string orderNoField;
        
        private string articleField;
        
        private string ressourceField;
        
        private string worksteField;
        
        private string debitorField;
        
        private ushort costrateNoField;
        
        private bool costrateNoFieldSpecified;
        
        private string alternateCostRateField;
        
        private string importapplicationField;
        
        private string planVariantField;
        
        private bool isAnnualValueField;
        
        private bool isAnnualValueFieldSpecified;
        
        private bool isDifferentImportField;
        
        private bool isDifferentImportFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reconciliationType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReconciliationType ReconciliationType {
            get {
                return this.reconciliationTypeField;
            }
            set {
                this.reconciliationTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReconciliationTypeSpecified {
            get {
                return this.reconciliationTypeFieldSpecified;
            }
            set {
                this.reconciliationTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("termType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TermType TermType {
            get {
                return this.termTypeField;
            }
            set {
                this.termTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("accountingType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AccountingType AccountingType {
            get {
                return this.accountingTypeField;
            }
            set {
                this.accountingTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("quantityType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public QuantityType QuantityType {
            get {
                return this.quantityTypeField;
            }
            set {
                this.quantityTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("companyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("transactiondate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Transactiondate {
            get {
                return this.transactiondateField;
            }
            set {
                this.transactiondateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("documentdate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Documentdate {
            get {
                return this.documentdateField;
            }
            set {
                this.documentdateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("referencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referencenumber {
            get {
                return this.referencenumberField;
            }
            set {
                this.referencenumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sequencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sequencenumber {
            get {
                return this.sequencenumberField;
            }
            set {
                this.sequencenumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costtypeToID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CosttypeToID {
            get {
                return this.costtypeToIDField;
            }
            set {
                this.costtypeToIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("subcosttypeToID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SubcosttypeToID {
            get {
                return this.subcosttypeToIDField;
            }
            set {
                this.subcosttypeToIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costcentreToID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostcentreToID {
            get {
                return this.costcentreToIDField;
            }
            set {
                this.costcentreToIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costunitToID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostunitToID {
            get {
                return this.costunitToIDField;
            }
            set {
                this.costunitToIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costcentreFromID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostcentreFromID {
            get {
                return this.costcentreFromIDField;
            }
            set {
                this.costcentreFromIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amountBaseCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AmountBaseCurrency {
            get {
                return this.amountBaseCurrencyField;
            }
            set {
                this.amountBaseCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("amountForeignCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AmountForeignCurrency {
            get {
                return this.amountForeignCurrencyField;
            }
            set {
                this.amountForeignCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costingQuantityID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostingQuantityID {
            get {
                return this.costingQuantityIDField;
            }
            set {
                this.costingQuantityIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("quantity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute("analysiscodes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> Analysiscodes {
            get {
                return this.analysiscodesField;
            }
            private set {
                this.analysiscodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysiscodesSpecified {
            get {
                return 0 != this.Analysiscodes.Count;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("calculationRowID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CalculationRowID {
            get {
                return this.calculationRowIDField;
            }
            set {
                this.calculationRowIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("internalOrder", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InternalOrder {
            get {
                return this.internalOrderField;
            }
            set {
                this.internalOrderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("orderNo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OrderNo {
            get {
                return this.orderNoField;
            }
            set {
                this.orderNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("article", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Article {
            get {
                return this.articleField;
            }
            set {
                this.articleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ressource", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ressource {
            get {
                return this.ressourceField;
            }
            set {
                this.ressourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("workstep", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Workstep {
            get {
                return this.worksteField;
            }
            set {
                this.worksteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("debitor", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Debitor {
            get {
                return this.debitorField;
            }
            set {
                this.debitorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costrateNo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort CostrateNo {
            get {
                return this.costrateNoField;
            }
            set {
                this.costrateNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostrateNoSpecified {
            get {
                return this.costrateNoFieldSpecified;
            }
            set {
                this.costrateNoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("alternateCostRate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AlternateCostRate {
            get {
                return this.alternateCostRateField;
            }
            set {
                this.alternateCostRateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("importapplication", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Importapplication {
            get {
                return this.importapplicationField;
            }
            set {
                this.importapplicationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("planVariant", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PlanVariant {
            get {
                return this.planVariantField;
            }
            set {
                this.planVariantField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isAnnualValue", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsAnnualValue {
            get {
                return this.isAnnualValueField;
            }
            set {
                this.isAnnualValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsAnnualValueSpecified {
            get {
                return this.isAnnualValueFieldSpecified;
            }
            set {
                this.isAnnualValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isDifferentImport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDifferentImport {
            get {
                return this.isDifferentImportField;
            }
            set {
                this.isDifferentImportField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDifferentImportSpecified {
            get {
                return this.isDifferentImportFieldSpecified;
            }
            set {
                this.isDifferentImportFieldSpecified = value;
            }
        }

        public CostAccountingType() {
            this.analysiscodesField = new Collection<object>();
        }
    }
}
