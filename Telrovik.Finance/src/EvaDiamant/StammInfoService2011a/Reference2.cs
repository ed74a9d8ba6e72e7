namespace Telrovik.Finance.EvaDiamant.StammInfoService2011a {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice")]
    public partial class GetStammInfoTrefferTyp {
        
        private AllgemeinePersonTyp personField;
        
        private EtikettTyp[] etikettField;
        
        private JuristischePersonTyp[] kleingewerbeField;
        
        private JuristischePersonTyp ausbildungsstaetteField;
        
        private PersonenKontoEntitaetTyp[] personenkontoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AllgemeinePersonTyp Person {
            get {
                return this.personField;
            }
            set {
                this.personField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Etikett", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public EtikettTyp[] Etikett {
            get {
                return this.etikettField;
            }
            set {
                this.etikettField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Kleingewerbe", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public JuristischePersonTyp[] Kleingewerbe {
            get {
                return this.kleingewerbeField;
            }
            set {
                this.kleingewerbeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public JuristischePersonTyp Ausbildungsstaette {
            get {
                return this.ausbildungsstaetteField;
            }
            set {
                this.ausbildungsstaetteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Personenkonto", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public PersonenKontoEntitaetTyp[] Personenkonto {
            get {
                return this.personenkontoField;
            }
            set {
                this.personenkontoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public partial class AllgemeinePersonTyp {
        
        private AbstraktePersonEntitaetTyp itemField;

        [System.Xml.Serialization.XmlElementAttribute("JuristischePerson", typeof(JuristischePersonTyp), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NatuerlichePerson", typeof(NatuerlichePersonTyp), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AbstraktePersonEntitaetTyp Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public partial class JuristischePersonTyp : JuristischePersonEntitaetTyp, IHasAnschrift {
        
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BuchungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuszifferungsnachweisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GesamtBetraegeEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KostenrechnungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungsPositionEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungsPositionenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LeistungsdatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReferenzBelegEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungsdatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UeberweisungstraegerEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungTexteEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PelriroAnsprechpartnerTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RechnungsAdresseTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WirtschaftsgutTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnlageGruppeEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbschreibungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LeasingEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KostenrechnungDimensionEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KostenstelleEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KostentraegerEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SteuerschluesselEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SteuerschluesselTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PositionSteuerschluesselEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KontoEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SachKontoEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SachKontoTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonenKontoEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonenKontoTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnsprechpartnerEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnsprechpartnerTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnwendungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PublikationEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PublikationTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WahlEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UmsatzEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RegisterEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProduktDatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProduktEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProduktTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LaenderverbindungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KlassifikationEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KennzeichenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IndustriedatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FirmaBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BrancheEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BetriebsaufgabeEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbilderBerufEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbilderBerufTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VertragEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VertragTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AstaBerufEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AstaBerufTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AstaBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BenannterBerufEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BenannterBerufTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbilderBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NiederschriftErgebnisZeileEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FachEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NiederschriftZeileEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NiederschriftZeileTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NiederschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NiederschriftTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BSPOrtBtEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbildungStufeEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbildungStufeTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VerkuerzungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VerlaengerungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BerufEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbildungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbildungTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AzubiBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextKontaktEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TelefonKontaktEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TelekomBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TelekomBasisTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonBasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TextEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeziehungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeziehungTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeteiligungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeteiligungTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonInFirmaEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PersonInFirmaTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MitgliedsbeziehungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeschaeftigteEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VeranlagungsbasisEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeitragskontoEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BeitragskontoTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AussenwirtschaftBilanzEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AussenwirtschaftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AussenwirtschaftTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbholanschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZustellanschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnschriftTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstraktePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AusbilderTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AzubiTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AstaTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public partial class VerwaltungsdatenEntitaetBasisTyp {
        
        private VerwaltungsdatenEntitaetTyp verwaltungsdatenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VerwaltungsdatenEntitaetTyp Verwaltungsdaten {
            get {
                return this.verwaltungsdatenField;
            }
            set {
                this.verwaltungsdatenField = value;
            }
        }
    }
}
