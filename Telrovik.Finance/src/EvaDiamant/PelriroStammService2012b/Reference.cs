namespace Telrovik.Finance.EvaDiamant.PelriroStammService2012b
{
    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(WirtschaftsgutTyp))]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class WirtschaftsgutEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp
    {
        private string nummerField;
        private string anlageNummerField;
        private string[] bezeichnungField;
        private wirtschaftsgutStatus statusField;
        private bool statusFieldSpecified;
        private decimal buchMengeField;
        private bool buchMengeFieldSpecified;
        private System.DateTime erledigtAbField;
        private bool erledigtAbFieldSpecified;
        private bool alterfassungField;
        private bool alterfassungFieldSpecified;
        private decimal anschaffungsKostenField;
        private bool anschaffungsKostenFieldSpecified;
        private System.DateTime anschaffungsDatumField;
        private bool anschaffungsDatumFieldSpecified;
        private string lieferantBezeichnungField;
        private string standortField;
        private string filialeField;
        private string serienNummerField;
        private decimal schrottwertField;
        private bool schrottwertFieldSpecified;
        private decimal vermoegenswertField;
        private bool vermoegenswertFieldSpecified;
        private decimal manuellerVermoegenswertField;
        private bool manuellerVermoegenswertFieldSpecified;
        private decimal anhalteProzentsatzField;
        private bool anhalteProzentsatzFieldSpecified;
        private decimal anhalteWertField;
        private bool anhalteWertFieldSpecified;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string Nummer
        {
            get { return nummerField; }
            set { nummerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string AnlageNummer
        {
            get { return anlageNummerField; }
            set { anlageNummerField = value; }
        }

        [System.Xml.Serialization.XmlElement("Bezeichnung", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string[] Bezeichnung
        {
            get { return bezeichnungField; }
            set { bezeichnungField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public wirtschaftsgutStatus Status
        {
            get { return statusField; }
            set { statusField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatusSpecified
        {
            get { return statusFieldSpecified; }
            set { statusFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public decimal BuchMenge
        {
            get { return buchMengeField; }
            set { buchMengeField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool BuchMengeSpecified
        {
            get { return buchMengeFieldSpecified; }
            set { buchMengeFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date", Order = 5)]
        public System.DateTime ErledigtAb
        {
            get { return erledigtAbField; }
            set { erledigtAbField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ErledigtAbSpecified
        {
            get { return erledigtAbFieldSpecified; }
            set { erledigtAbFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public bool Alterfassung
        {
            get { return alterfassungField; }
            set { alterfassungField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AlterfassungSpecified
        {
            get { return alterfassungFieldSpecified; }
            set { alterfassungFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public decimal AnschaffungsKosten
        {
            get { return anschaffungsKostenField; }
            set { anschaffungsKostenField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AnschaffungsKostenSpecified
        {
            get { return anschaffungsKostenFieldSpecified; }
            set { anschaffungsKostenFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date", Order = 8)]
        public System.DateTime AnschaffungsDatum
        {
            get { return anschaffungsDatumField; }
            set { anschaffungsDatumField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AnschaffungsDatumSpecified
        {
            get { return anschaffungsDatumFieldSpecified; }
            set { anschaffungsDatumFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 9)]
        public string LieferantBezeichnung
        {
            get { return lieferantBezeichnungField; }
            set { lieferantBezeichnungField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
        public string Standort
        {
            get { return standortField; }
            set { standortField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
        public string Filiale
        {
            get { return filialeField; }
            set { filialeField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 12)]
        public string SerienNummer
        {
            get { return serienNummerField; }
            set { serienNummerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 13)]
        public decimal Schrottwert
        {
            get { return schrottwertField; }
            set { schrottwertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SchrottwertSpecified
        {
            get { return schrottwertFieldSpecified; }
            set { schrottwertFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 14)]
        public decimal Vermoegenswert
        {
            get { return vermoegenswertField; }
            set { vermoegenswertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool VermoegenswertSpecified
        {
            get { return vermoegenswertFieldSpecified; }
            set { vermoegenswertFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 15)]
        public decimal ManuellerVermoegenswert
        {
            get { return manuellerVermoegenswertField; }
            set { manuellerVermoegenswertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ManuellerVermoegenswertSpecified
        {
            get { return manuellerVermoegenswertFieldSpecified; }
            set { manuellerVermoegenswertFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 16)]
        public decimal AnhalteProzentsatz
        {
            get { return anhalteProzentsatzField; }
            set { anhalteProzentsatzField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AnhalteProzentsatzSpecified
        {
            get { return anhalteProzentsatzFieldSpecified; }
            set { anhalteProzentsatzFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 17)]
        public decimal AnhalteWert
        {
            get { return anhalteWertField; }
            set { anhalteWertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AnhalteWertSpecified
        {
            get { return anhalteWertFieldSpecified; }
            set { anhalteWertFieldSpecified = value; }
        }

        public WirtschaftsgutEntitaetTyp()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class WirtschaftsgutTyp : WirtschaftsgutEntitaetTyp
    {
        private SachKontoTyp anlagekontoField;
        private AnlageGruppeEntitaetTyp anlagegruppeField;
        private PersonenKontoTyp kreditorField;
        private LeasingEntitaetTyp leasingField;
        private AbschreibungEntitaetTyp[] abschreibungField;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public SachKontoTyp Anlagekonto
        {
            get { return anlagekontoField; }
            set { anlagekontoField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public AnlageGruppeEntitaetTyp Anlagegruppe
        {
            get { return anlagegruppeField; }
            set { anlagegruppeField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public PersonenKontoTyp Kreditor
        {
            get { return kreditorField; }
            set { kreditorField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public LeasingEntitaetTyp Leasing
        {
            get { return leasingField; }
            set { leasingField = value; }
        }

        [System.Xml.Serialization.XmlElement("Abschreibung", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public AbschreibungEntitaetTyp[] Abschreibung
        {
            get { return abschreibungField; }
            set { abschreibungField = value; }
        }

        public WirtschaftsgutTyp()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class AnlageGruppeEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp
    {
        private string nummerField;
        private string[] bezeichnungField;
        private string gueterArtField;
        private wirtschaftsgutStatus statusField;
        private bool statusFieldSpecified;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string Nummer
        {
            get { return nummerField; }
            set { nummerField = value; }
        }

        [System.Xml.Serialization.XmlElement("Bezeichnung", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string[] Bezeichnung
        {
            get { return bezeichnungField; }
            set { bezeichnungField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string GueterArt
        {
            get { return gueterArtField; }
            set { gueterArtField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public wirtschaftsgutStatus Status
        {
            get { return statusField; }
            set { statusField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatusSpecified
        {
            get { return statusFieldSpecified; }
            set { statusFieldSpecified = value; }
        }

        public AnlageGruppeEntitaetTyp()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class LeasingEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp
    {
        private System.DateTime beginnField;
        private bool beginnFieldSpecified;
        private decimal rateField;
        private bool rateFieldSpecified;
        private string ratenAbstandField;
        private string anzahlRatenField;
        private decimal zinssatzField;
        private bool zinssatzFieldSpecified;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date", Order = 0)]
        public System.DateTime Beginn
        {
            get { return beginnField; }
            set { beginnField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool BeginnSpecified
        {
            get { return beginnFieldSpecified; }
            set { beginnFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public decimal Rate
        {
            get { return rateField; }
            set { rateField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool RateSpecified
        {
            get { return rateFieldSpecified; }
            set { rateFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "duration", Order = 2)]
        public string RatenAbstand
        {
            get { return ratenAbstandField; }
            set { ratenAbstandField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "nonNegativeInteger", Order = 3)]
        public string AnzahlRaten
        {
            get { return anzahlRatenField; }
            set { anzahlRatenField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public decimal Zinssatz
        {
            get { return zinssatzField; }
            set { zinssatzField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ZinssatzSpecified
        {
            get { return zinssatzFieldSpecified; }
            set { zinssatzFieldSpecified = value; }
        }

        public LeasingEntitaetTyp()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class AbschreibungEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp
    {
        private string nummerField;
        private abschreibungMethode methodeField;
        private bool methodeFieldSpecified;
        private System.DateTime beginnField;
        private bool beginnFieldSpecified;
        private decimal leistungField;
        private bool leistungFieldSpecified;
        private decimal sollLeistungField;
        private bool sollLeistungFieldSpecified;
        private decimal gesamtLeistungField;
        private bool gesamtLeistungFieldSpecified;
        private decimal anschaffungsWertField;
        private bool anschaffungsWertFieldSpecified;
        private decimal restbuchWertField;
        private bool restbuchWertFieldSpecified;
        private decimal kumulierteAbschreibungField;
        private bool kumulierteAbschreibungFieldSpecified;
        private string nutzungsdauerField;
        private string restNutzungsdauerField;
        private decimal prozentsatzField;
        private bool prozentsatzFieldSpecified;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string Nummer
        {
            get { return nummerField; }
            set { nummerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public abschreibungMethode Methode
        {
            get { return methodeField; }
            set { methodeField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool MethodeSpecified
        {
            get { return methodeFieldSpecified; }
            set { methodeFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date", Order = 2)]
        public System.DateTime Beginn
        {
            get { return beginnField; }
            set { beginnField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool BeginnSpecified
        {
            get { return beginnFieldSpecified; }
            set { beginnFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public decimal Leistung
        {
            get { return leistungField; }
            set { leistungField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool LeistungSpecified
        {
            get { return leistungFieldSpecified; }
            set { leistungFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public decimal SollLeistung
        {
            get { return sollLeistungField; }
            set { sollLeistungField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SollLeistungSpecified
        {
            get { return sollLeistungFieldSpecified; }
            set { sollLeistungFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public decimal GesamtLeistung
        {
            get { return gesamtLeistungField; }
            set { gesamtLeistungField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool GesamtLeistungSpecified
        {
            get { return gesamtLeistungFieldSpecified; }
            set { gesamtLeistungFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public decimal AnschaffungsWert
        {
            get { return anschaffungsWertField; }
            set { anschaffungsWertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AnschaffungsWertSpecified
        {
            get { return anschaffungsWertFieldSpecified; }
            set { anschaffungsWertFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public decimal RestbuchWert
        {
            get { return restbuchWertField; }
            set { restbuchWertField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool RestbuchWertSpecified
        {
            get { return restbuchWertFieldSpecified; }
            set { restbuchWertFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
        public decimal KumulierteAbschreibung
        {
            get { return kumulierteAbschreibungField; }
            set { kumulierteAbschreibungField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool KumulierteAbschreibungSpecified
        {
            get { return kumulierteAbschreibungFieldSpecified; }
            set { kumulierteAbschreibungFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "duration", Order = 9)]
        public string Nutzungsdauer
        {
            get { return nutzungsdauerField; }
            set { nutzungsdauerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "duration", Order = 10)]
        public string RestNutzungsdauer
        {
            get { return restNutzungsdauerField; }
            set { restNutzungsdauerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
        public decimal Prozentsatz
        {
            get { return prozentsatzField; }
            set { prozentsatzField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ProzentsatzSpecified
        {
            get { return prozentsatzFieldSpecified; }
            set { prozentsatzFieldSpecified = value; }
        }

        public AbschreibungEntitaetTyp()
        {
        }
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.xihk.de/2012b/modell")]
    public class KoredatenEntitaetTyp : VerwaltungsdatenEntitaetBasisTyp
    {
        private string technischerSchluesselField;
        private string geschaeftsfeldField;
        private string geschaeftseinheitField;
        private string kostenstelleField;
        private string kostentraegerField;
        private string dimension3Field;
        private string dimension4Field;
        private string skontokontoField;
        private decimal betragField;
        private bool betragFieldSpecified;
        private decimal mengeField;
        private bool mengeFieldSpecified;
        private string einheitField;
        private string periodenanzahlField;
        private decimal prozentanteilField;
        private bool prozentanteilFieldSpecified;
        private bool statistikkennzeichenField;
        private bool statistikkennzeichenFieldSpecified;
        private string kostenartField;

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "nonNegativeInteger", Order = 0)]
        public string TechnischerSchluessel
        {
            get { return technischerSchluesselField; }
            set { technischerSchluesselField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string Geschaeftsfeld
        {
            get { return geschaeftsfeldField; }
            set { geschaeftsfeldField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string Geschaeftseinheit
        {
            get { return geschaeftseinheitField; }
            set { geschaeftseinheitField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public string Kostenstelle
        {
            get { return kostenstelleField; }
            set { kostenstelleField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public string Kostentraeger
        {
            get { return kostentraegerField; }
            set { kostentraegerField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public string Dimension3
        {
            get { return dimension3Field; }
            set { dimension3Field = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public string Dimension4
        {
            get { return dimension4Field; }
            set { dimension4Field = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public string Skontokonto
        {
            get { return skontokontoField; }
            set { skontokontoField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
        public decimal Betrag
        {
            get { return betragField; }
            set { betragField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool BetragSpecified
        {
            get { return betragFieldSpecified; }
            set { betragFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 9)]
        public decimal Menge
        {
            get { return mengeField; }
            set { mengeField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool MengeSpecified
        {
            get { return mengeFieldSpecified; }
            set { mengeFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
        public string Einheit
        {
            get { return einheitField; }
            set { einheitField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "nonNegativeInteger", Order = 11)]
        public string Periodenanzahl
        {
            get { return periodenanzahlField; }
            set { periodenanzahlField = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 12)]
        public decimal Prozentanteil
        {
            get { return prozentanteilField; }
            set { prozentanteilField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ProzentanteilSpecified
        {
            get { return prozentanteilFieldSpecified; }
            set { prozentanteilFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 13)]
        public bool Statistikkennzeichen
        {
            get { return statistikkennzeichenField; }
            set { statistikkennzeichenField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool StatistikkennzeichenSpecified
        {
            get { return statistikkennzeichenFieldSpecified; }
            set { statistikkennzeichenFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 14)]
        public string Kostenart
        {
            get { return kostenartField; }
            set { kostenartField = value; }
        }

        public KoredatenEntitaetTyp()
        {
        }
    }
}
