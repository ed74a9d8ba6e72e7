#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.StammInfoService2008b {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class SchluesselEintrag {
        
        private string schluesselField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Schluessel {
            get {
                return this.schluesselField;
            }
            set {
                this.schluesselField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class AllgemeinePersonTyp {
        
        private AbstraktePersonEntitaetTyp itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("JuristischePerson", typeof(JuristischePersonTyp), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AbstraktePersonEntitaetTyp Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonTyp))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class AbstraktePersonEntitaetTyp {
        
        private long identField;
        
        private bool identFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Ident {
            get {
                return this.identField;
            }
            set {
                this.identField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdentSpecified {
            get {
                return this.identFieldSpecified;
            }
            set {
                this.identFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class JuristischePersonTyp : AbstraktePersonEntitaetTyp, IHasAnschrift {
        
        private AnschriftEntitaetTyp[] anschriftField;
        
        [System.Xml.Serialization.XmlElementAttribute("Anschrift", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnschriftEntitaetTyp[] Anschrift {
            get {
                return this.anschriftField;
            }
            set {
                this.anschriftField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class BeitragskontoEntitaetTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class AnschriftEntitaetTyp {
        
        private string[] firmierungZeileField;
        
        private string nachnameField;
        
        private string vornameField;
        
        private ZustellanschriftEntitaetTyp zustellanschriftField;
        
        [System.Xml.Serialization.XmlElementAttribute("FirmierungZeile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] FirmierungZeile {
            get {
                return this.firmierungZeileField;
            }
            set {
                this.firmierungZeileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Nachname {
            get {
                return this.nachnameField;
            }
            set {
                this.nachnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Vorname {
            get {
                return this.vornameField;
            }
            set {
                this.vornameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public ZustellanschriftEntitaetTyp Zustellanschrift {
            get {
                return this.zustellanschriftField;
            }
            set {
                this.zustellanschriftField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class ZustellanschriftEntitaetTyp {
        
        private string hausnummerField;
        
        private string hausnummerZusatzField;
        
        private SchluesselEintrag nationalitaetKennzeichenField;
        
        private string ortField;
        
        private string postleitzahlField;
        
        private string strasseField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Hausnummer {
            get {
                return this.hausnummerField;
            }
            set {
                this.hausnummerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string HausnummerZusatz {
            get {
                return this.hausnummerZusatzField;
            }
            set {
                this.hausnummerZusatzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public SchluesselEintrag NationalitaetKennzeichen {
            get {
                return this.nationalitaetKennzeichenField;
            }
            set {
                this.nationalitaetKennzeichenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Ort {
            get {
                return this.ortField;
            }
            set {
                this.ortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Postleitzahl {
            get {
                return this.postleitzahlField;
            }
            set {
                this.postleitzahlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string Strasse {
            get {
                return this.strasseField;
            }
            set {
                this.strasseField = value;
            }
        }
    }
}

#pragma warning restore 1591
