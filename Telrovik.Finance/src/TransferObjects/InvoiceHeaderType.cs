namespace Telrovik.Finance.TransferObjects {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("InvoiceHeaderType", Namespace="")]
    public class InvoiceHeaderType {
        
        private string companyIdField;
        
        private CompanyDataType companyDataField;
        
        private string personalAccountIdField;
        
        private InvoiceHeaderTypeType typeField;
        
        private string documentTypeField;
        
        private InvoiceHeaderTypeInvoiceType invoiceTypeField;
        
        private decimal amountBaseCurrencyField;
        
        private decimal amountForeignCurrencyField;
        
        private bool amountForeignCurrencyFieldSpecified;
        
        private string currencyIdField;
        
        private string referenceNumberField;
        
        private string sequenceNumberField;
        
        private string processIdField;
        
        private System.DateTime documentDateField;
        
        private bool documentDateFieldSpecified;
        
        private System.DateTime transactionDateField;
        
        private System.DateTime valueDateField;
        
        private bool valueDateFieldSpecified;
        
        private string descriptionField;
        
        private ModeOfPaymentType modeOfPaymentField;
        
        private bool modeOfPaymentFieldSpecified;
        
        private ushort dueDaysField;
        
        private bool dueDaysFieldSpecified;
        
        private ushort discount1DaysField;
        
        private bool discount1DaysFieldSpecified;
        
        private decimal discount1PercentField;
        
        private bool discount1PercentFieldSpecified;
        
        private ushort discount2DaysField;
        
        private bool discount2DaysFieldSpecified;
        
        private decimal discount2PercentField;
        
        private bool discount2PercentFieldSpecified;
        
        private ushort discount3DaysField;
        
        private bool discount3DaysFieldSpecified;
        
        private decimal discount3PercentField;
        
        private bool discount3PercentFieldSpecified;
        
        private InvoiceTaxType taxTypeField;
        
        private bool taxTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("companyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CompanyId {
            get {
                return this.companyIdField;
            }
            set {
                this.companyIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("companydata", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataType CompanyData {
            get {
                return this.companyDataField;
            }
            set {
                this.companyDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PersonalAccountId {
            get {
                return this.personalAccountIdField;
            }
            set {
                this.personalAccountIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceHeaderTypeType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("documenttype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("invoicetype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceHeaderTypeInvoiceType InvoiceType {
            get {
                return this.invoiceTypeField;
            }
            set {
                this.invoiceTypeField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("currencyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CurrencyId {
            get {
                return this.currencyIdField;
            }
            set {
                this.currencyIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ReferenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sequencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SequenceNumber {
            get {
                return this.sequenceNumberField;
            }
            set {
                this.sequenceNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("processID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProcessId {
            get {
                return this.processIdField;
            }
            set {
                this.processIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("documentdate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime DocumentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DocumentDateSpecified {
            get {
                return this.documentDateFieldSpecified;
            }
            set {
                this.documentDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transactiondate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime TransactionDate {
            get {
                return this.transactionDateField;
            }
            set {
                this.transactionDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("valuedate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime ValueDate {
            get {
                return this.valueDateField;
            }
            set {
                this.valueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueDateSpecified {
            get {
                return this.valueDateFieldSpecified;
            }
            set {
                this.valueDateFieldSpecified = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("modeOfPayment", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ModeOfPaymentType ModeOfPayment {
            get {
                return this.modeOfPaymentField;
            }
            set {
                this.modeOfPaymentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ModeOfPaymentSpecified {
            get {
                return this.modeOfPaymentFieldSpecified;
            }
            set {
                this.modeOfPaymentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("duedays", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort DueDays {
            get {
                return this.dueDaysField;
            }
            set {
                this.dueDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DueDaysSpecified {
            get {
                return this.dueDaysFieldSpecified;
            }
            set {
                this.dueDaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount1days", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort Discount1Days {
            get {
                return this.discount1DaysField;
            }
            set {
                this.discount1DaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount1DaysSpecified {
            get {
                return this.discount1DaysFieldSpecified;
            }
            set {
                this.discount1DaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount1percent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Discount1Percent {
            get {
                return this.discount1PercentField;
            }
            set {
                this.discount1PercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount1PercentSpecified {
            get {
                return this.discount1PercentFieldSpecified;
            }
            set {
                this.discount1PercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount2days", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort Discount2Days {
            get {
                return this.discount2DaysField;
            }
            set {
                this.discount2DaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount2DaysSpecified {
            get {
                return this.discount2DaysFieldSpecified;
            }
            set {
                this.discount2DaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount2percent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Discount2Percent {
            get {
                return this.discount2PercentField;
            }
            set {
                this.discount2PercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount2PercentSpecified {
            get {
                return this.discount2PercentFieldSpecified;
            }
            set {
                this.discount2PercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount3days", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort Discount3Days {
            get {
                return this.discount3DaysField;
            }
            set {
                this.discount3DaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount3DaysSpecified {
            get {
                return this.discount3DaysFieldSpecified;
            }
            set {
                this.discount3DaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("discount3percent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Discount3Percent {
            get {
                return this.discount3PercentField;
            }
            set {
                this.discount3PercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Discount3PercentSpecified {
            get {
                return this.discount3PercentFieldSpecified;
            }
            set {
                this.discount3PercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxtype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InvoiceTaxType TaxType {
            get {
                return this.taxTypeField;
            }
            set {
                this.taxTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxTypeSpecified {
            get {
                return this.taxTypeFieldSpecified;
            }
            set {
                this.taxTypeFieldSpecified = value;
            }
        }
    }
}
