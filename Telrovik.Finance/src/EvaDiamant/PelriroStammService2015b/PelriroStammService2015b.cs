#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.PelriroStammService2015b {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KoredatenEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KontierungEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BelegEntitaetTyp))]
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GeocodeEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbholanschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZustellanschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnschriftEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnschriftTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstraktePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NatuerlichePersonTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonEntitaetTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JuristischePersonTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    public class VerwaltungsdatenEntitaetBasisTyp {
        
        private VerwaltungsdatenEntitaetTyp verwaltungsdatenField;
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2015b/modell")]
    public class VerwaltungsdatenEntitaetTyp {
        
        private string idField;
        
        private int knrField;
        
        private bool knrFieldSpecified;
        
        private string angelegtDurchField;
        
        private System.DateTime anlageDatumField;
        
        private bool anlageDatumFieldSpecified;
        
        private System.DateTime anlageZeitField;
        
        private bool anlageZeitFieldSpecified;
        
        private string geaendertDurchField;
        
        private System.DateTime aenderungsDatumField;
        
        private bool aenderungsDatumFieldSpecified;
        
        private System.DateTime aenderungsZeitField;
        
        private bool aenderungsZeitFieldSpecified;
        
        private System.DateTime datenschutzDatumField;
        
        private bool datenschutzDatumFieldSpecified;
        
        private System.DateTime datenschutzZeitField;
        
        private bool datenschutzZeitFieldSpecified;
        
        private string datenschutzKennzeichenField;
        
        private System.DateTime statusDatumField;
        
        private bool statusDatumFieldSpecified;
        
        private System.DateTime statusZeitField;
        
        private bool statusZeitFieldSpecified;
        
        private int statusKennzeichenField;
        
        private bool statusKennzeichenFieldSpecified;
        
        private string versionsNrField;
        
        private bool verarbeitungsKennzeichenField;
        
        private bool verarbeitungsKennzeichenFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public int Knr {
            get {
                return this.knrField;
            }
            set {
                this.knrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KnrSpecified {
            get {
                return this.knrFieldSpecified;
            }
            set {
                this.knrFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string AngelegtDurch {
            get {
                return this.angelegtDurchField;
            }
            set {
                this.angelegtDurchField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=3)]
        public System.DateTime AnlageDatum {
            get {
                return this.anlageDatumField;
            }
            set {
                this.anlageDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnlageDatumSpecified {
            get {
                return this.anlageDatumFieldSpecified;
            }
            set {
                this.anlageDatumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time", Order=4)]
        public System.DateTime AnlageZeit {
            get {
                return this.anlageZeitField;
            }
            set {
                this.anlageZeitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnlageZeitSpecified {
            get {
                return this.anlageZeitFieldSpecified;
            }
            set {
                this.anlageZeitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string GeaendertDurch {
            get {
                return this.geaendertDurchField;
            }
            set {
                this.geaendertDurchField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=6)]
        public System.DateTime AenderungsDatum {
            get {
                return this.aenderungsDatumField;
            }
            set {
                this.aenderungsDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AenderungsDatumSpecified {
            get {
                return this.aenderungsDatumFieldSpecified;
            }
            set {
                this.aenderungsDatumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time", Order=7)]
        public System.DateTime AenderungsZeit {
            get {
                return this.aenderungsZeitField;
            }
            set {
                this.aenderungsZeitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AenderungsZeitSpecified {
            get {
                return this.aenderungsZeitFieldSpecified;
            }
            set {
                this.aenderungsZeitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=8)]
        public System.DateTime DatenschutzDatum {
            get {
                return this.datenschutzDatumField;
            }
            set {
                this.datenschutzDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatenschutzDatumSpecified {
            get {
                return this.datenschutzDatumFieldSpecified;
            }
            set {
                this.datenschutzDatumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time", Order=9)]
        public System.DateTime DatenschutzZeit {
            get {
                return this.datenschutzZeitField;
            }
            set {
                this.datenschutzZeitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DatenschutzZeitSpecified {
            get {
                return this.datenschutzZeitFieldSpecified;
            }
            set {
                this.datenschutzZeitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public string DatenschutzKennzeichen {
            get {
                return this.datenschutzKennzeichenField;
            }
            set {
                this.datenschutzKennzeichenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=11)]
        public System.DateTime StatusDatum {
            get {
                return this.statusDatumField;
            }
            set {
                this.statusDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusDatumSpecified {
            get {
                return this.statusDatumFieldSpecified;
            }
            set {
                this.statusDatumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="time", Order=12)]
        public System.DateTime StatusZeit {
            get {
                return this.statusZeitField;
            }
            set {
                this.statusZeitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusZeitSpecified {
            get {
                return this.statusZeitFieldSpecified;
            }
            set {
                this.statusZeitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public int StatusKennzeichen {
            get {
                return this.statusKennzeichenField;
            }
            set {
                this.statusKennzeichenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusKennzeichenSpecified {
            get {
                return this.statusKennzeichenFieldSpecified;
            }
            set {
                this.statusKennzeichenFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public string VersionsNr {
            get {
                return this.versionsNrField;
            }
            set {
                this.versionsNrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public bool VerarbeitungsKennzeichen {
            get {
                return this.verarbeitungsKennzeichenField;
            }
            set {
                this.verarbeitungsKennzeichenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerarbeitungsKennzeichenSpecified {
            get {
                return this.verarbeitungsKennzeichenFieldSpecified;
            }
            set {
                this.verarbeitungsKennzeichenFieldSpecified = value;
            }
        }

        public VerwaltungsdatenEntitaetTyp() { }
        public VerwaltungsdatenEntitaetTyp(global::Telrovik.Finance.EvaDiamant.PelriroStammService2012b.VerwaltungsdatenEntitaetTyp verwaltungsdaten)
        {
            AenderungsDatum = verwaltungsdaten.AenderungsDatum;
            AenderungsDatumSpecified = verwaltungsdaten.AenderungsDatumSpecified;
            AenderungsZeit = verwaltungsdaten.AenderungsZeit;
            AenderungsZeitSpecified = verwaltungsdaten.AenderungsZeitSpecified;
            AngelegtDurch = verwaltungsdaten.AngelegtDurch;
            AnlageDatum = verwaltungsdaten.AnlageDatum;
            AnlageDatumSpecified = verwaltungsdaten.AnlageDatumSpecified;
            AnlageZeit = verwaltungsdaten.AnlageZeit;
            AnlageZeitSpecified = verwaltungsdaten.AnlageZeitSpecified;
            DatenschutzDatum = verwaltungsdaten.DatenschutzDatum;
            DatenschutzDatumSpecified = verwaltungsdaten.DatenschutzDatumSpecified;
            DatenschutzKennzeichen = verwaltungsdaten.DatenschutzKennzeichen;
            DatenschutzZeit = verwaltungsdaten.DatenschutzZeit;
            DatenschutzZeitSpecified = verwaltungsdaten.DatenschutzZeitSpecified;
            GeaendertDurch = verwaltungsdaten.GeaendertDurch;
            Id = verwaltungsdaten.Id;
            Knr = verwaltungsdaten.Knr;
            KnrSpecified = verwaltungsdaten.KnrSpecified;
            StatusDatum = verwaltungsdaten.StatusDatum;
            StatusDatumSpecified = verwaltungsdaten.StatusDatumSpecified;
            StatusKennzeichen = verwaltungsdaten.StatusKennzeichen;
            StatusKennzeichenSpecified = verwaltungsdaten.StatusKennzeichenSpecified;
            StatusZeit = verwaltungsdaten.StatusZeit;
            StatusZeitSpecified = verwaltungsdaten.StatusZeitSpecified;
            VerarbeitungsKennzeichen = verwaltungsdaten.VerarbeitungsKennzeichen;
            VerarbeitungsKennzeichenSpecified = verwaltungsdaten.VerarbeitungsKennzeichenSpecified;
            VersionsNr = verwaltungsdaten.VersionsNr;
        }
    }
}

#pragma warning restore 1591
