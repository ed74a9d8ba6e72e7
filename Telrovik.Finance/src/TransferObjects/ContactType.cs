namespace Telrovik.Finance.TransferObjects {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="", TypeName="ContactType")]
    public class ContactType {
        
        private string contactnameField;
        
        private string contacttownField;
        
        private string contactphoneField;
        
        private string contactfaxField;
        
        private string contactemailField;
        
        private string contactprofessionField;
        
        private string contactlanguageIDField;
        
        private string contactnoteField;
        
        private BooleanType contactreminderdefaultField;
        
        private bool contactreminderdefaultFieldSpecified;
        
        private string contacttitleField;
        
        private string contactmobilenumberField;
        
        private RemittanceType contactremittancesendtypeField;
        
        private bool contactremittancesendtypeFieldSpecified;
        
        private RemittanceType contactbalancestatementsendtypeField;
        
        private bool contactbalancestatementsendtypeFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactname {
            get {
                return this.contactnameField;
            }
            set {
                this.contactnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contacttown", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contacttown {
            get {
                return this.contacttownField;
            }
            set {
                this.contacttownField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactphone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactphone {
            get {
                return this.contactphoneField;
            }
            set {
                this.contactphoneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactfax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactfax {
            get {
                return this.contactfaxField;
            }
            set {
                this.contactfaxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactemail", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactemail {
            get {
                return this.contactemailField;
            }
            set {
                this.contactemailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactprofession", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactprofession {
            get {
                return this.contactprofessionField;
            }
            set {
                this.contactprofessionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactlanguageID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ContactlanguageID {
            get {
                return this.contactlanguageIDField;
            }
            set {
                this.contactlanguageIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactnote", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactnote {
            get {
                return this.contactnoteField;
            }
            set {
                this.contactnoteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactreminderdefault", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BooleanType Contactreminderdefault {
            get {
                return this.contactreminderdefaultField;
            }
            set {
                this.contactreminderdefaultField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContactreminderdefaultSpecified {
            get {
                return this.contactreminderdefaultFieldSpecified;
            }
            set {
                this.contactreminderdefaultFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contacttitle", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contacttitle {
            get {
                return this.contacttitleField;
            }
            set {
                this.contacttitleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactmobilenumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Contactmobilenumber {
            get {
                return this.contactmobilenumberField;
            }
            set {
                this.contactmobilenumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactremittancesendtype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RemittanceType Contactremittancesendtype {
            get {
                return this.contactremittancesendtypeField;
            }
            set {
                this.contactremittancesendtypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContactremittancesendtypeSpecified {
            get {
                return this.contactremittancesendtypeFieldSpecified;
            }
            set {
                this.contactremittancesendtypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contactbalancestatementsendtype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RemittanceType Contactbalancestatementsendtype {
            get {
                return this.contactbalancestatementsendtypeField;
            }
            set {
                this.contactbalancestatementsendtypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContactbalancestatementsendtypeSpecified {
            get {
                return this.contactbalancestatementsendtypeFieldSpecified;
            }
            set {
                this.contactbalancestatementsendtypeFieldSpecified = value;
            }
        }
    }
}
