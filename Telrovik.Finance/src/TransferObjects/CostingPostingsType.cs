namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CostingPostingsType")]
    [System.Xml.Serialization.XmlRootAttribute("costingpostings", Namespace="")]
    [System.ComponentModel.DescriptionAttribute("Get costing transactions.")]
    public class CostingPostingsType {
        
        private LoginType loginField;
        
        private CostingFilterType costingfilterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("login", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LoginType Login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costingfilter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CostingFilterType Costingfilter {
            get {
                return this.costingfilterField;
            }
            set {
                this.costingfilterField = value;
            }
        }
    }
}
