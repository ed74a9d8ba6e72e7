namespace Telrovik.Finance.TransferObjects {
    [System.Xml.Serialization.XmlType("TaxSplitTypeTaxsplit", Namespace="", AnonymousType=true)]
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.0.0.0")]
    public class TaxSplitTypeTaxsplit {
        [System.Xml.Serialization.XmlElementAttribute("taxcodeID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaxcodeID { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("isCreditnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsCreditNote { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("taxAmountBaseCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TaxAmountBaseCurrency { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("taxAmountForeignCurrency", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TaxAmountForeignCurrency { get; set; }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxAmountForeignCurrencySpecified { get; set; }
    }
}
