namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="CorporateAccountType")]
    public class CorporateAccountType {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private Collection<CorporateAccountTypeCorporateaccount> corporateaccountField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("corporateaccount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Collection<CorporateAccountTypeCorporateaccount> Corporateaccount {
            get {
                return this.corporateaccountField;
            }
            private set {
                this.corporateaccountField = value;
            }
        }

        public CorporateAccountType() {
            this.corporateaccountField = new Collection<CorporateAccountTypeCorporateaccount>();
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="", TypeName="CorporateAccountTypeCorporateaccount")]
    public class CorporateAccountTypeCorporateaccount {

        private string corporateaccountIDField;
        
        private bool isHeadaccountField;
        
        private bool isHeadaccountFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("corporateaccountID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CorporateaccountID {
            get {
                return this.corporateaccountIDField;
            }
            set {
                this.corporateaccountIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isHeadaccount", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsHeadaccount {
            get {
                return this.isHeadaccountField;
            }
            set {
                this.isHeadaccountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsHeadaccountSpecified {
            get {
                return this.isHeadaccountFieldSpecified;
            }
            set {
                this.isHeadaccountFieldSpecified = value;
            }
        }
    }
}
