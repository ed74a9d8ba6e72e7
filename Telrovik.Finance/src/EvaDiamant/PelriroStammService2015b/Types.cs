namespace Telrovik.Finance.EvaDiamant.PelriroStammService2015b {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    public class JuristischePersonTyp : JuristischePersonEntitaetTyp {
        
        private AnschriftTyp[] anschriftField;
        
        private AussenwirtschaftTyp aussenwirtschaftField;
        
        private BeitragskontoTyp beitragskontoField;
        
        private BeschaeftigteEntitaetTyp[] beschaeftigteField;
        
        private BeteiligungTyp[] beteiligungField;
        
        private BetriebsaufgabeEntitaetTyp[] betriebsaufgabeField;
        
        private BrancheEntitaetTyp[] brancheField;
        
        private fachReferenz[] fachReferenzField;
        
        private FirmaBasisEntitaetTyp firmabasisField;
        
        private BeziehungTyp[] firmenstrukturField;
        
        private IndustriedatenEntitaetTyp industriedatenField;
        
        private KennzeichenEntitaetTyp[] kennzeichenField;
        
        private KlassifikationEntitaetTyp[] klassifikationField;
        
        private LaenderverbindungEntitaetTyp[] laenderverbindungField;
        
        private PersonInFirmaTyp[] personInFirmaField;
        
        private ProduktTyp[] produktField;
        
        private RegisterEntitaetTyp registerField;
        
        private TelekomBasisTyp[] telekomField;
        
        private TextEntitaetTyp[] textField;
        
        private UmsatzEntitaetTyp[] umsatzField;
        
        private WahlEntitaetTyp[] wahlField;
        
        [System.Xml.Serialization.XmlElementAttribute("Anschrift", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnschriftTyp[] Anschrift {
            get {
                return this.anschriftField;
            }
            set {
                this.anschriftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public AussenwirtschaftTyp Aussenwirtschaft {
            get {
                return this.aussenwirtschaftField;
            }
            set {
                this.aussenwirtschaftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public BeitragskontoTyp Beitragskonto {
            get {
                return this.beitragskontoField;
            }
            set {
                this.beitragskontoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Beschaeftigte", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public BeschaeftigteEntitaetTyp[] Beschaeftigte {
            get {
                return this.beschaeftigteField;
            }
            set {
                this.beschaeftigteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Beteiligung", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public BeteiligungTyp[] Beteiligung {
            get {
                return this.beteiligungField;
            }
            set {
                this.beteiligungField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Betriebsaufgabe", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public BetriebsaufgabeEntitaetTyp[] Betriebsaufgabe {
            get {
                return this.betriebsaufgabeField;
            }
            set {
                this.betriebsaufgabeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Branche", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public BrancheEntitaetTyp[] Branche {
            get {
                return this.brancheField;
            }
            set {
                this.brancheField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FachReferenz", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public fachReferenz[] FachReferenz {
            get {
                return this.fachReferenzField;
            }
            set {
                this.fachReferenzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public FirmaBasisEntitaetTyp Firmabasis {
            get {
                return this.firmabasisField;
            }
            set {
                this.firmabasisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Firmenstruktur", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public BeziehungTyp[] Firmenstruktur {
            get {
                return this.firmenstrukturField;
            }
            set {
                this.firmenstrukturField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public IndustriedatenEntitaetTyp Industriedaten {
            get {
                return this.industriedatenField;
            }
            set {
                this.industriedatenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Kennzeichen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public KennzeichenEntitaetTyp[] Kennzeichen {
            get {
                return this.kennzeichenField;
            }
            set {
                this.kennzeichenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Klassifikation", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public KlassifikationEntitaetTyp[] Klassifikation {
            get {
                return this.klassifikationField;
            }
            set {
                this.klassifikationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Laenderverbindung", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public LaenderverbindungEntitaetTyp[] Laenderverbindung {
            get {
                return this.laenderverbindungField;
            }
            set {
                this.laenderverbindungField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PersonInFirma", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public PersonInFirmaTyp[] PersonInFirma {
            get {
                return this.personInFirmaField;
            }
            set {
                this.personInFirmaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Produkt", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public ProduktTyp[] Produkt {
            get {
                return this.produktField;
            }
            set {
                this.produktField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public RegisterEntitaetTyp Register {
            get {
                return this.registerField;
            }
            set {
                this.registerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Telekom", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public TelekomBasisTyp[] Telekom {
            get {
                return this.telekomField;
            }
            set {
                this.telekomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Text", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public TextEntitaetTyp[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Umsatz", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public UmsatzEntitaetTyp[] Umsatz {
            get {
                return this.umsatzField;
            }
            set {
                this.umsatzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Wahl", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public WahlEntitaetTyp[] Wahl {
            get {
                return this.wahlField;
            }
            set {
                this.wahlField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    public class AussenwirtschaftBilanzEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private System.DateTime datumField;
        
        private bool datumFieldSpecified;
        
        private decimal prozentField;
        
        private bool prozentFieldSpecified;
        
        private decimal wertField;
        
        private bool wertFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=0)]
        public System.DateTime Datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatumSpecified {
            get {
                return this.datumFieldSpecified;
            }
            set {
                this.datumFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public decimal Prozent {
            get {
                return this.prozentField;
            }
            set {
                this.prozentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProzentSpecified {
            get {
                return this.prozentFieldSpecified;
            }
            set {
                this.prozentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public decimal Wert {
            get {
                return this.wertField;
            }
            set {
                this.wertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WertSpecified {
            get {
                return this.wertFieldSpecified;
            }
            set {
                this.wertFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AussenwirtschaftTyp))]
    public class AussenwirtschaftEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private bool interesseAllgemeinField;
        
        private bool interesseAllgemeinFieldSpecified;
        
        private bool interesseExportanfragenField;
        
        private bool interesseExportanfragenFieldSpecified;
        
        private bool interesseImportanfragenField;
        
        private bool interesseImportanfragenFieldSpecified;
        
        private bool interesseMesseinformationenField;
        
        private bool interesseMesseinformationenFieldSpecified;
        
        private string umsatzsteuernummerField;
        
        private bool datenweitergabeField;
        
        private bool datenweitergabeFieldSpecified;
        
        private System.DateTime datenweitergabeDatumField;
        
        private bool datenweitergabeDatumFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool InteresseAllgemein {
            get {
                return this.interesseAllgemeinField;
            }
            set {
                this.interesseAllgemeinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InteresseAllgemeinSpecified {
            get {
                return this.interesseAllgemeinFieldSpecified;
            }
            set {
                this.interesseAllgemeinFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool InteresseExportanfragen {
            get {
                return this.interesseExportanfragenField;
            }
            set {
                this.interesseExportanfragenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InteresseExportanfragenSpecified {
            get {
                return this.interesseExportanfragenFieldSpecified;
            }
            set {
                this.interesseExportanfragenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool InteresseImportanfragen {
            get {
                return this.interesseImportanfragenField;
            }
            set {
                this.interesseImportanfragenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InteresseImportanfragenSpecified {
            get {
                return this.interesseImportanfragenFieldSpecified;
            }
            set {
                this.interesseImportanfragenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool InteresseMesseinformationen {
            get {
                return this.interesseMesseinformationenField;
            }
            set {
                this.interesseMesseinformationenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InteresseMesseinformationenSpecified {
            get {
                return this.interesseMesseinformationenFieldSpecified;
            }
            set {
                this.interesseMesseinformationenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Umsatzsteuernummer {
            get {
                return this.umsatzsteuernummerField;
            }
            set {
                this.umsatzsteuernummerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public bool Datenweitergabe {
            get {
                return this.datenweitergabeField;
            }
            set {
                this.datenweitergabeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatenweitergabeSpecified {
            get {
                return this.datenweitergabeFieldSpecified;
            }
            set {
                this.datenweitergabeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=6)]
        public System.DateTime DatenweitergabeDatum {
            get {
                return this.datenweitergabeDatumField;
            }
            set {
                this.datenweitergabeDatumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatenweitergabeDatumSpecified {
            get {
                return this.datenweitergabeDatumFieldSpecified;
            }
            set {
                this.datenweitergabeDatumFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    public class BeitragskontoTyp : BeitragskontoEntitaetTyp {
        
        private VeranlagungsbasisEntitaetTyp[] veranlagungsbasisField;
        
        [System.Xml.Serialization.XmlElementAttribute("Veranlagungsbasis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VeranlagungsbasisEntitaetTyp[] Veranlagungsbasis {
            get {
                return this.veranlagungsbasisField;
            }
            set {
                this.veranlagungsbasisField = value;
            }
        }
    }
}
