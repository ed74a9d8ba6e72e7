namespace Telrovik.Finance.EvaDiamant.PelriroStammService2012b {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TelekomBasisTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TelekomBasisEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private SchluesselEintrag verwendungszweckField;
        
        private string bemerkungField;
        
        private bool gesperrtFuerMassenversandField;
        
        private bool gesperrtFuerMassenversandFieldSpecified;
        
        private System.DateTime gueltigAbDatumField;
        
        private bool gueltigAbDatumFieldSpecified;
        
        private System.DateTime gueltigBisDatumField;
        
        private bool gueltigBisDatumFieldSpecified;
        
        private bool privatField;
        
        private bool privatFieldSpecified;
        
        private string verantwortlicherSachbearbeiterField;
        
        private bool weitergabeField;
        
        private bool weitergabeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Verwendungszweck {
            get {
                return this.verwendungszweckField;
            }
            set {
                this.verwendungszweckField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bemerkung {
            get {
                return this.bemerkungField;
            }
            set {
                this.bemerkungField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool GesperrtFuerMassenversand {
            get {
                return this.gesperrtFuerMassenversandField;
            }
            set {
                this.gesperrtFuerMassenversandField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GesperrtFuerMassenversandSpecified {
            get {
                return this.gesperrtFuerMassenversandFieldSpecified;
            }
            set {
                this.gesperrtFuerMassenversandFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime GueltigAbDatum {
            get {
                return this.gueltigAbDatumField;
            }
            set {
                this.gueltigAbDatumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GueltigAbDatumSpecified {
            get {
                return this.gueltigAbDatumFieldSpecified;
            }
            set {
                this.gueltigAbDatumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=4, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime GueltigBisDatum {
            get {
                return this.gueltigBisDatumField;
            }
            set {
                this.gueltigBisDatumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GueltigBisDatumSpecified {
            get {
                return this.gueltigBisDatumFieldSpecified;
            }
            set {
                this.gueltigBisDatumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Privat {
            get {
                return this.privatField;
            }
            set {
                this.privatField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrivatSpecified {
            get {
                return this.privatFieldSpecified;
            }
            set {
                this.privatFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VerantwortlicherSachbearbeiter {
            get {
                return this.verantwortlicherSachbearbeiterField;
            }
            set {
                this.verantwortlicherSachbearbeiterField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Weitergabe {
            get {
                return this.weitergabeField;
            }
            set {
                this.weitergabeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeitergabeSpecified {
            get {
                return this.weitergabeFieldSpecified;
            }
            set {
                this.weitergabeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UmsatzEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private SchluesselEintrag bezugField;
        
        private System.DateTime datumField;
        
        private bool datumFieldSpecified;
        
        private SchluesselEintrag groessenklasseField;
        
        private decimal umsatzField;
        
        private bool umsatzFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Bezug {
            get {
                return this.bezugField;
            }
            set {
                this.bezugField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatumSpecified {
            get {
                return this.datumFieldSpecified;
            }
            set {
                this.datumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Groessenklasse {
            get {
                return this.groessenklasseField;
            }
            set {
                this.groessenklasseField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Umsatz {
            get {
                return this.umsatzField;
            }
            set {
                this.umsatzField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UmsatzSpecified {
            get {
                return this.umsatzFieldSpecified;
            }
            set {
                this.umsatzFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WahlEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private bool wahlausuebendField;
        
        private bool wahlausuebendFieldSpecified;
        
        private bool manuellePflegeField;
        
        private bool manuellePflegeFieldSpecified;
        
        private SchluesselEintrag bezirkField;
        
        private SchluesselEintrag gruppeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Wahlausuebend {
            get {
                return this.wahlausuebendField;
            }
            set {
                this.wahlausuebendField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WahlausuebendSpecified {
            get {
                return this.wahlausuebendFieldSpecified;
            }
            set {
                this.wahlausuebendFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ManuellePflege {
            get {
                return this.manuellePflegeField;
            }
            set {
                this.manuellePflegeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManuellePflegeSpecified {
            get {
                return this.manuellePflegeFieldSpecified;
            }
            set {
                this.manuellePflegeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Bezirk {
            get {
                return this.bezirkField;
            }
            set {
                this.bezirkField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Gruppe {
            get {
                return this.gruppeField;
            }
            set {
                this.gruppeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JuristischePersonEntitaetTyp : AbstraktePersonEntitaetTyp {
        
        private SchluesselEintrag typField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Typ {
            get {
                return this.typField;
            }
            set {
                this.typField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AbstraktePersonEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private SchluesselEintrag aktivitaetsstatusField;
        
        private SchluesselEintrag bevorzugteAddressierungField;
        
        private long identField;
        
        private bool identFieldSpecified;
        
        private bool keineIhkPostField;
        
        private bool keineIhkPostFieldSpecified;
        
        private string kgstField;
        
        private int kammernummerField;
        
        private bool kammernummerFieldSpecified;
        
        private SchluesselEintrag sektorField;
        
        private bool weitergabeField;
        
        private bool weitergabeFieldSpecified;
        
        private System.DateTime mitgliedSeitField;
        
        private bool mitgliedSeitFieldSpecified;
        
        private string mitgliedSeitStringField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Aktivitaetsstatus {
            get {
                return this.aktivitaetsstatusField;
            }
            set {
                this.aktivitaetsstatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag BevorzugteAddressierung {
            get {
                return this.bevorzugteAddressierungField;
            }
            set {
                this.bevorzugteAddressierungField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Ident {
            get {
                return this.identField;
            }
            set {
                this.identField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdentSpecified {
            get {
                return this.identFieldSpecified;
            }
            set {
                this.identFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool KeineIhkPost {
            get {
                return this.keineIhkPostField;
            }
            set {
                this.keineIhkPostField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeineIhkPostSpecified {
            get {
                return this.keineIhkPostFieldSpecified;
            }
            set {
                this.keineIhkPostFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger", Order=4, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Kgst {
            get {
                return this.kgstField;
            }
            set {
                this.kgstField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Kammernummer {
            get {
                return this.kammernummerField;
            }
            set {
                this.kammernummerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KammernummerSpecified {
            get {
                return this.kammernummerFieldSpecified;
            }
            set {
                this.kammernummerFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Sektor {
            get {
                return this.sektorField;
            }
            set {
                this.sektorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Weitergabe {
            get {
                return this.weitergabeField;
            }
            set {
                this.weitergabeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeitergabeSpecified {
            get {
                return this.weitergabeFieldSpecified;
            }
            set {
                this.weitergabeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=8, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime MitgliedSeit {
            get {
                return this.mitgliedSeitField;
            }
            set {
                this.mitgliedSeitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MitgliedSeitSpecified {
            get {
                return this.mitgliedSeitFieldSpecified;
            }
            set {
                this.mitgliedSeitFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MitgliedSeitString {
            get {
                return this.mitgliedSeitStringField;
            }
            set {
                this.mitgliedSeitStringField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NatuerlichePersonTyp : NatuerlichePersonEntitaetTyp {
        
        private AnschriftTyp[] anschriftField;
        
        private BeteiligungTyp[] beteiligungField;
        
        private fachReferenz[] fachReferenzField;
        
        private BeziehungTyp[] firmenstrukturField;
        
        private PersonBasisEntitaetTyp personbasisField;
        
        private PersonInFirmaTyp[] personInFirmaField;
        
        private TelekomBasisTyp[] telekomField;
        
        private TextEntitaetTyp[] textField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Anschrift", Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnschriftTyp[] Anschrift {
            get {
                return this.anschriftField;
            }
            set {
                this.anschriftField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Beteiligung", Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BeteiligungTyp[] Beteiligung {
            get {
                return this.beteiligungField;
            }
            set {
                this.beteiligungField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FachReferenz", Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public fachReferenz[] FachReferenz {
            get {
                return this.fachReferenzField;
            }
            set {
                this.fachReferenzField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Firmenstruktur", Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BeziehungTyp[] Firmenstruktur {
            get {
                return this.firmenstrukturField;
            }
            set {
                this.firmenstrukturField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonBasisEntitaetTyp Personbasis {
            get {
                return this.personbasisField;
            }
            set {
                this.personbasisField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PersonInFirma", Order=5, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PersonInFirmaTyp[] PersonInFirma {
            get {
                return this.personInFirmaField;
            }
            set {
                this.personInFirmaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Telekom", Order=6, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TelekomBasisTyp[] Telekom {
            get {
                return this.telekomField;
            }
            set {
                this.telekomField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Text", Order=7, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TextEntitaetTyp[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PersonBasisEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp {
        
        private string berufField;
        
        private System.DateTime geburtsdatumField;
        
        private bool geburtsdatumFieldSpecified;
        
        private string geburtslandField;
        
        private string geburtsnameField;
        
        private string geburtsortField;
        
        private SchluesselEintrag geschlechtField;
        
        private SchluesselEintrag staatsangehoerigkeit1Field;
        
        private SchluesselEintrag staatsangehoerigkeit2Field;
        
        private System.DateTime sterbedatumField;
        
        private bool sterbedatumFieldSpecified;
        
        private string behinderungField;
        
        private behinderungKennzeichen behinderungKennzeichenField;
        
        private bool behinderungKennzeichenFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Beruf {
            get {
                return this.berufField;
            }
            set {
                this.berufField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Geburtsdatum {
            get {
                return this.geburtsdatumField;
            }
            set {
                this.geburtsdatumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeburtsdatumSpecified {
            get {
                return this.geburtsdatumFieldSpecified;
            }
            set {
                this.geburtsdatumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Geburtsland {
            get {
                return this.geburtslandField;
            }
            set {
                this.geburtslandField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Geburtsname {
            get {
                return this.geburtsnameField;
            }
            set {
                this.geburtsnameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Geburtsort {
            get {
                return this.geburtsortField;
            }
            set {
                this.geburtsortField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Geschlecht {
            get {
                return this.geschlechtField;
            }
            set {
                this.geschlechtField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Staatsangehoerigkeit1 {
            get {
                return this.staatsangehoerigkeit1Field;
            }
            set {
                this.staatsangehoerigkeit1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Staatsangehoerigkeit2 {
            get {
                return this.staatsangehoerigkeit2Field;
            }
            set {
                this.staatsangehoerigkeit2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Order=8, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Sterbedatum {
            get {
                return this.sterbedatumField;
            }
            set {
                this.sterbedatumField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SterbedatumSpecified {
            get {
                return this.sterbedatumFieldSpecified;
            }
            set {
                this.sterbedatumFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Behinderung {
            get {
                return this.behinderungField;
            }
            set {
                this.behinderungField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public behinderungKennzeichen BehinderungKennzeichen {
            get {
                return this.behinderungKennzeichenField;
            }
            set {
                this.behinderungKennzeichenField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BehinderungKennzeichenSpecified {
            get {
                return this.behinderungKennzeichenFieldSpecified;
            }
            set {
                this.behinderungKennzeichenFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2012b/modell")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EtikettEntitaetTyp {
        
        private SchluesselEintrag verwendungszweckField;
        
        private string[] zeileField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SchluesselEintrag Verwendungszweck {
            get {
                return this.verwendungszweckField;
            }
            set {
                this.verwendungszweckField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Zeile", Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] Zeile {
            get {
                return this.zeileField;
            }
            set {
                this.zeileField = value;
            }
        }
    }
}
