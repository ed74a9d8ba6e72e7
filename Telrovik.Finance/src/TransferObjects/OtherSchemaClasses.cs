using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.CodeDom.Compiler;


namespace Telrovik.Finance.TransferObjects {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AnalysisCodePresetsType", Namespace="")]
    public class AnalysisCodePresetsType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<object> value;
        
        [System.Xml.Serialization.XmlElementAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> Value {
            get {
                return this.value;
            }
            private set {
                this.value = value;
            }
        }
        public AnalysisCodePresetsType() {
            this.value = new System.Collections.ObjectModel.Collection<object>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("AnalysisCodesType", Namespace="")]
    public class AnalysisCodesType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<object> value;
        
        [System.Xml.Serialization.XmlElementAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<object> Value {
            get {
                return this.value;
            }
            private set {
                this.value = value;
            }
        }
        public AnalysisCodesType() {
            this.value = new System.Collections.ObjectModel.Collection<object>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("BankDataType", Namespace="")]
    public class BankDataType {
        
        [System.Obsolete("IBAN und BIC sollte verwendet werden")]
        [System.Xml.Serialization.XmlElementAttribute("banksortingcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankSortingCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherreference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IBAN {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankName {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankbranch", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankBranch {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankaddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankAddress {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankpostcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankPostCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("banktown", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankTown {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankcounty", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankCounty {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankcountry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankCountry {
            get;
            set;
        }
        
        [System.Obsolete("IBAN und BIC sollte verwendet werden")]
        [System.Xml.Serialization.XmlElementAttribute("bankaccountnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankAccountNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingowner", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeviatingOwner {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("swift", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BIC {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankdefault", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType BankDefault {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BankDefaultSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankinternationalcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankInternationalcode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankcurrencyID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankCurrencyId {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("abanumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AbaNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("postchequeaccount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PostchequeAccount {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepamandate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SepaMandate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepamandatedate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime SepaMandateDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SepaMandateDateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepadirectdebit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DirectDebitType SepaDirectDebit {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SepaDirectDebitSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("oneoffdirectdebit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType OneoffDirectDebit {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OneoffDirectDebitSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepalastusage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime SepaLastUsage {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SepaLastUsageSpecified {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("BusinessReferenceType", Namespace="")]
    public class BusinessReferenceType {
        
        [System.Xml.Serialization.XmlElementAttribute("referencedate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Referencedate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferencedateSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referencetype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReferenceType Referencetype {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferencetypeSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referenceinformant", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referenceinformant {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referenceshortaddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referenceshortaddress {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referencephone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referencephone {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referencedetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referencedetails {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashCostingType", Namespace="")]
    public class CashCostingType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit> cashcostingsplit;
        
        [System.Xml.Serialization.XmlElementAttribute("cashcostingsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit> Cashcostingsplit {
            get {
                return this.cashcostingsplit;
            }
            private set {
                this.cashcostingsplit = value;
            }
        }
        public CashCostingType() {
            this.cashcostingsplit = new System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashCostingTypeCashcostingsplit", Namespace="", AnonymousType=true)]
    public class CashCostingTypeCashcostingsplit {
        
        [System.Xml.Serialization.XmlElementAttribute("costcentreid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Costcentreid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("costtypeid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Costtypeid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("costunitid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Costunitid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountbasecurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountbasecurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountforeigncurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountforeigncurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountforeigncurrencySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashHeaderType", Namespace="")]
    public class CashHeaderType {
        
        [System.Xml.Serialization.XmlElementAttribute("companyid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Companyid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ispayment", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Ispayment {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankaccountid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bankaccountid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountbasecurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountbasecurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountforeigncurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountforeigncurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountforeigncurrencySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("currencyid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currencyid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("referencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referencenumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sequencenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sequencenumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("processid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Processid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("documentdate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Documentdate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("transactiondate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Transactiondate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxdate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxdate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("valuedate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Valuedate {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashNominalLedgerType", Namespace="")]
    public class CashNominalLedgerType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CashNominalLedgerTypeCashnominalledgersplit> cashnominalledgersplit;
        
        [System.Xml.Serialization.XmlElementAttribute("cashnominalledgersplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CashNominalLedgerTypeCashnominalledgersplit> Cashnominalledgersplit {
            get {
                return this.cashnominalledgersplit;
            }
            private set {
                this.cashnominalledgersplit = value;
            }
        }
        public CashNominalLedgerType() {
            this.cashnominalledgersplit = new System.Collections.ObjectModel.Collection<CashNominalLedgerTypeCashnominalledgersplit>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashNominalLedgerTypeCashnominalledgersplit", Namespace="", AnonymousType=true)]
    public class CashNominalLedgerTypeCashnominalledgersplit {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<object> analysiscodes;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit> cashcosting;
        
        [System.Xml.Serialization.XmlElementAttribute("nominalaccountid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Nominalaccountid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountbasecurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountbasecurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amountforeigncurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amountforeigncurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountforeigncurrencySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("iscreditnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Iscreditnote {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxcodeid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxcodeid {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxamountbasecurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Taxamountbasecurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxamountbasecurrencySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("taxamountforeigncurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Taxamountforeigncurrency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxamountforeigncurrencySpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("isdiscountable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Isdiscountable {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsdiscountableSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get;
            set;
        }
        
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
                return this.Analysiscodes.Count != 0;
            }
        }
        public CashNominalLedgerTypeCashnominalledgersplit() {
            this.analysiscodes = new System.Collections.ObjectModel.Collection<object>();
            this.cashcosting = new System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit>();
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("cashcosting", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("cashcostingsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CashCostingTypeCashcostingsplit> Cashcosting {
            get {
                return this.cashcosting;
            }
            private set {
                this.cashcosting = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CashcostingSpecified {
            get {
                return this.Cashcosting.Count != 0;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashTransactionBatchType", Namespace="")]
    public class CashTransactionBatchType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Collections.ObjectModel.Collection<CashTransactionDataType> cashtransaction;
        
        [System.Xml.Serialization.XmlElementAttribute("cashtransaction", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.Collection<CashTransactionDataType> Cashtransaction {
            get {
                return this.cashtransaction;
            }
            private set {
                this.cashtransaction = value;
            }
        }
        public CashTransactionBatchType() {
            this.cashtransaction = new System.Collections.ObjectModel.Collection<CashTransactionDataType>();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CashTransactionDataType", Namespace="")]
    public class CashTransactionDataType {
        
        [System.Xml.Serialization.XmlElementAttribute("cashheader", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CashHeaderType Cashheader {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("nominalaccountsplit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NominalAccountSplitType Nominalaccountsplit {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("personalaccountentry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountEntryType Personalaccountentry {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("CompanyDataType", Namespace="")]
    public class CompanyDataType {
        
        [System.Xml.Serialization.XmlElementAttribute("name1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name1 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("name2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name2 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("name3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name3 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("name4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name4 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("address1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address1 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("address2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address2 {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("postcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PostCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("town", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Town {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("county", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string County {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("country", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Country {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("vattaxnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VatTaxNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ectaxnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EcTaxNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("languageID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LanguageId {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("phone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Phone {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fax {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("email", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Email {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("homepage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Homepage {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("companynumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CompanyNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("banksortingcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Obsolete("IBAN und BIC verwenden")]
        public string BankSortingCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherreference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IBAN {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankName {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankbranch", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankBranch {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankaddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankAddress {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankpostcode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankPostCode {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("banktown", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankTown {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankcounty", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankCounty {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankcountry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BankCountry {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("bankaccountnumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Obsolete("IBAN und BIC verwenden")]
        public string BankAccountNumber {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("deviatingowner", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DeviatingOwner {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("swift", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BIC {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepaMandate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SepaMandate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepaMandateDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SepaMandateDate {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("directDebitType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DirectDebitType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("oneOffDirectDebit", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool OneOffDirectDebit {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OneOffDirectDebitSpecified {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("sepaLastUsage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SepaLastUsage {
            get;
            set;
        }

        [System.Xml.Serialization.XmlElementAttribute("postchequeaccount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PostchequeAccount {
            get;
            set;
        }
    }
}
