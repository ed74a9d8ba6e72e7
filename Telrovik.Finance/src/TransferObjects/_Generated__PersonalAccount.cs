using System.Collections.ObjectModel;

namespace Telrovik.Finance.TransferObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("PersonalAccountEntryType", Namespace = "")]
    public class PersonalAccountEntryType

    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> analysiscodes;

        [System.Xml.Serialization.XmlElementAttribute("personalaccountid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Personalaccountid {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("iscustomer", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Iscustomer {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("modeofpayment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ModeOfPaymentType Modeofpayment {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ModeofpaymentSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlArrayAttribute("analysiscodes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> Analysiscodes {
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

        public PersonalAccountEntryType()
        {
            this.analysiscodes = new Collection<object>();
        }

        [System.Xml.Serialization.XmlElementAttribute("description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("address", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("postcode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Postcode {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("town", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Town {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("county", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string County {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("country", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Country {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("languageID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LanguageID {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("phone", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Phone {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("fax", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fax {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("email", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Email {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("taxcodeid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxcodeid {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("discountamountforeigncurrency", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Discountamountforeigncurrency {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("referencenumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Referencenumber {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("discountamount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Discountamount {
            get; set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("PersonalAccountType", Namespace = "")]
    public class PersonalAccountType
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> analysisCodes;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<object> openItemAnalysisCodes;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CorporateAccountTypeCorporateaccount> corporateAccounts;

        [System.Xml.Serialization.XmlElementAttribute("companyID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CompanyId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonalAccountTypeType Type {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("presetID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PresetId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("code", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("shortname", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ShortName {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("sundryaccount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SundryAccount {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("addressdata", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AddressDataType AddressData {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("controlaccountID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ControlAccountId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("defaultaccountID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DefaultAccountId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("currencyID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CurrencyId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("termsOfPaymentID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TermsOfPaymentId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("taxcodeID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaxCodeId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("modeOfPayment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ModeOfPaymentType ModeOfPayment {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ModeOfPaymentSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("ctrlaccDownpaymentID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CtrlaccDownpaymentId {
            get; set;
        }

        [System.Xml.Serialization.XmlArrayAttribute("analysiscodes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> AnalysisCodes {
            get {
                return this.analysisCodes;
            }
            private set {
                this.analysisCodes = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysisCodesSpecified {
            get {
                return this.AnalysisCodes.Count != 0;
            }
        }

        public PersonalAccountType()
        {
            this.analysisCodes = new Collection<object>();
            this.openItemAnalysisCodes = new Collection<object>();
            this.corporateAccounts = new Collection<CorporateAccountTypeCorporateaccount>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ownnumberatpartner", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OwnNumberAtPartner {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("representativeID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RepresentativeId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("advisorID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AdvisorId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("stop", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Stop {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StopSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("stopnote", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StopNote {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("costcentreID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CostCentreId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("negexchangerate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType NegExchangeRate {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NegExchangeRateSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("termofpaymbillID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TermOfPaymBillId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("toleranceforbillrisk", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ToleranceForBillRisk {
            get; set;
        }

        [System.Xml.Serialization.XmlArrayAttribute("openitemanalysiscodes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<object> OpenItemAnalysisCodes {
            get {
                return this.openItemAnalysisCodes;
            }
            private set {
                this.openItemAnalysisCodes = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OpenItemAnalysisCodesSpecified {
            get {
                return this.OpenItemAnalysisCodes.Count != 0;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("withhold", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Withhold {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WithholdSpecified {
        get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("withholdnote", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WithholdNote {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("issubaccount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsSubaccount {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSubaccountSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("excludefromcentralpayments", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType ExcludeFromCentralPayments {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExcludeFromCentralPaymentsSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("discountaccountID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DiscountAccountId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("adjustmentaccountID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AdjustmentAccountId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("customerregisterdeclaration", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType CustomerRegisterDeclaration {
            get; set;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomerRegisterDeclarationSpecified {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("crefonumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CrefoNumber {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("stopreasonID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StopReasonId {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("toleranceforoverduepayments", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ToleranceForOverduePayments {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("ITData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ITDataType ITData {
            get; set;
        }
 
        [System.Xml.Serialization.XmlArrayAttribute("corporateaccounts", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("corporateaccount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CorporateAccountTypeCorporateaccount> CorporateAccounts {
            get {
                return this.corporateAccounts;
            }
            private set {
                this.corporateAccounts = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorporateAccountsSpecified {
            get {
                return this.CorporateAccounts.Count != 0;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("freefrompayment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FreeFromPaymentType FreeFromPayment {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("factoringdata", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FactoringData FactoringData {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("businessreference", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BusinessReferenceType BusinessReference {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("creditcontrol", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CreditControlType CreditControl {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("deviatingaddressdata", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeviatingAddressType DeviatingAddressData {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("recipient", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RecipientType Recipient {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("agreement", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AgreementType Agreement {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("contact", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ContactType Contact {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("note", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NoteType Note {
            get; set;
        }

        [System.Xml.Serialization.XmlElementAttribute("bankdata", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BankDataType BankData {
            get; set;
        }
 
        [System.Xml.Serialization.XmlElementAttribute("foreignpayment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ForeignPaymentType ForeignPayment {
            get; set;
        }
 
        [System.Xml.Serialization.XmlAttributeAttribute("createmode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CreateModeType CreateMode {
            get; set;
        }
    }
}
