namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostCentreExportType")]
    public class CostCentreExportType {

        private string companyidField;
        
        private string dateField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("companyid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
    }
}
