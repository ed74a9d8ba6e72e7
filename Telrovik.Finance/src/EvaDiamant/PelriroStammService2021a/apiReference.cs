namespace Telrovik.Finance.EvaDiamant.PelriroStammService2021a {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PrimCostElement : CostElement {
        private int organisationAreaField;
        private bool organisationAreaFieldSpecified;
        private string organisationArea_TextField;
        private string userNumberField;
        private string designationField;
        private string designation2Field;
        private string matchcodeField;
        private bool finAccBlockedField;
        private bool finAccBlockedFieldSpecified;
        private string withCCeField;
        private string preCCeField;
        private string withCObField;
        private string preCObField;
        private string withDim3Field;
        private string preDim3Field;
        private string rightField;
        private int seasonFactorsField;
        private bool seasonFactorsFieldSpecified;
        private string hierarchyField;
        private int versionField;
        private bool versionFieldSpecified;
        private string groupObjectField;
        private bool indivDifferenceField;
        private bool indivDifferenceFieldSpecified;
        private bool deleteRegisteredField;
        private bool deleteRegisteredFieldSpecified;
        private string noteField;
        private CElemDependency[] dependenciesTabField;
        private CElemCCeProportion[] cCeProportionsTabField;
        private CElemCCeVariator[] cCeVariatorsTabField;
        private BaseAssign[] baseAssignTabField;
        private BaseAssign[] baseAssignTaxTabField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public int OrganisationArea {
            get {
                return this.organisationAreaField;
            }
            set {
                this.organisationAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrganisationAreaSpecified {
            get {
                return this.organisationAreaFieldSpecified;
            }
            set {
                this.organisationAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string OrganisationArea_Text {
            get {
                return this.organisationArea_TextField;
            }
            set {
                this.organisationArea_TextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string UserNumber {
            get {
                return this.userNumberField;
            }
            set {
                this.userNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Designation {
            get {
                return this.designationField;
            }
            set {
                this.designationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Designation2 {
            get {
                return this.designation2Field;
            }
            set {
                this.designation2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string Matchcode {
            get {
                return this.matchcodeField;
            }
            set {
                this.matchcodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public bool FinAccBlocked {
            get {
                return this.finAccBlockedField;
            }
            set {
                this.finAccBlockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinAccBlockedSpecified {
            get {
                return this.finAccBlockedFieldSpecified;
            }
            set {
                this.finAccBlockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string WithCCe {
            get {
                return this.withCCeField;
            }
            set {
                this.withCCeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string PreCCe {
            get {
                return this.preCCeField;
            }
            set {
                this.preCCeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public string WithCOb {
            get {
                return this.withCObField;
            }
            set {
                this.withCObField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public string PreCOb {
            get {
                return this.preCObField;
            }
            set {
                this.preCObField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public string WithDim3 {
            get {
                return this.withDim3Field;
            }
            set {
                this.withDim3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public string PreDim3 {
            get {
                return this.preDim3Field;
            }
            set {
                this.preDim3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public string Right {
            get {
                return this.rightField;
            }
            set {
                this.rightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public int SeasonFactors {
            get {
                return this.seasonFactorsField;
            }
            set {
                this.seasonFactorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeasonFactorsSpecified {
            get {
                return this.seasonFactorsFieldSpecified;
            }
            set {
                this.seasonFactorsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public string Hierarchy {
            get {
                return this.hierarchyField;
            }
            set {
                this.hierarchyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VersionSpecified {
            get {
                return this.versionFieldSpecified;
            }
            set {
                this.versionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public string GroupObject {
            get {
                return this.groupObjectField;
            }
            set {
                this.groupObjectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public bool IndivDifference {
            get {
                return this.indivDifferenceField;
            }
            set {
                this.indivDifferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndivDifferenceSpecified {
            get {
                return this.indivDifferenceFieldSpecified;
            }
            set {
                this.indivDifferenceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public bool DeleteRegistered {
            get {
                return this.deleteRegisteredField;
            }
            set {
                this.deleteRegisteredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeleteRegisteredSpecified {
            get {
                return this.deleteRegisteredFieldSpecified;
            }
            set {
                this.deleteRegisteredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CElemDependency[] DependenciesTab {
            get {
                return this.dependenciesTabField;
            }
            set {
                this.dependenciesTabField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CElemCCeProportion[] CCeProportionsTab {
            get {
                return this.cCeProportionsTabField;
            }
            set {
                this.cCeProportionsTabField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=23)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CElemCCeVariator[] CCeVariatorsTab {
            get {
                return this.cCeVariatorsTabField;
            }
            set {
                this.cCeVariatorsTabField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=24)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BaseAssign[] BaseAssignTab {
            get {
                return this.baseAssignTabField;
            }
            set {
                this.baseAssignTabField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BaseAssign[] BaseAssignTaxTab {
            get {
                return this.baseAssignTaxTabField;
            }
            set {
                this.baseAssignTaxTabField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class leseProjektRequest {
        private string mandantennummerField;
        private Projekt suchmusterField;
        private string[] ergebnisDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=0)]
        public string Mandantennummer {
            get {
                return this.mandantennummerField;
            }
            set {
                this.mandantennummerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public Projekt Suchmuster {
            get {
                return this.suchmusterField;
            }
            set {
                this.suchmusterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ErgebnisDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string[] ErgebnisDetails {
            get {
                return this.ergebnisDetailsField;
            }
            set {
                this.ergebnisDetailsField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Projekt : serviceDatenTyp {
        private string[] bezeichnungField;
        private bool zumBuchenGesperrtField;
        private bool zumBuchenGesperrtFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("Bezeichnung", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Bezeichnung {
            get {
                return this.bezeichnungField;
            }
            set {
                this.bezeichnungField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool ZumBuchenGesperrt {
            get {
                return this.zumBuchenGesperrtField;
            }
            set {
                this.zumBuchenGesperrtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZumBuchenGesperrtSpecified {
            get {
                return this.zumBuchenGesperrtFieldSpecified;
            }
            set {
                this.zumBuchenGesperrtFieldSpecified = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Projekt))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(geschaeftsdimensionTyp))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Geschaeftsfeld))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(geschaeftseinheitTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class serviceDatenTyp {
        private string nummerField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Nummer {
            get {
                return this.nummerField;
            }
            set {
                this.nummerField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Geschaeftsfeld))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(geschaeftseinheitTyp))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class geschaeftsdimensionTyp : serviceDatenTyp {
        private string[] bezeichnungField;
        private bool zumBuchenGesperrtField;
        private bool zumBuchenGesperrtFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("Bezeichnung", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Bezeichnung {
            get {
                return this.bezeichnungField;
            }
            set {
                this.bezeichnungField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool ZumBuchenGesperrt {
            get {
                return this.zumBuchenGesperrtField;
            }
            set {
                this.zumBuchenGesperrtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZumBuchenGesperrtSpecified {
            get {
                return this.zumBuchenGesperrtFieldSpecified;
            }
            set {
                this.zumBuchenGesperrtFieldSpecified = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class leseGeschaeftsfeldRequest {
        private string mandantennummerField;
        private Geschaeftsfeld suchmusterField;
        private string[] ergebnisDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=0)]
        public string Mandantennummer {
            get {
                return this.mandantennummerField;
            }
            set {
                this.mandantennummerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public Geschaeftsfeld Suchmuster {
            get {
                return this.suchmusterField;
            }
            set {
                this.suchmusterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ErgebnisDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string[] ErgebnisDetails {
            get {
                return this.ergebnisDetailsField;
            }
            set {
                this.ergebnisDetailsField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class leseGeschaeftseinheitRequest {
        private string mandantennummerField;
        private geschaeftseinheitTyp suchmusterField;
        private string[] ergebnisDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=0)]
        public string Mandantennummer {
            get {
                return this.mandantennummerField;
            }
            set {
                this.mandantennummerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public geschaeftseinheitTyp Suchmuster {
            get {
                return this.suchmusterField;
            }
            set {
                this.suchmusterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ErgebnisDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string[] ErgebnisDetails {
            get {
                return this.ergebnisDetailsField;
            }
            set {
                this.ergebnisDetailsField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BelegerstellungParameterTyp {
        private string sachbearbeiterKennungField;
        private System.DateTime druckAbField;
        private bool druckAbFieldSpecified;
        private string formularTypField;
        private ReferenzDokumentTyp referenzDokumentField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string SachbearbeiterKennung {
            get {
                return this.sachbearbeiterKennungField;
            }
            set {
                this.sachbearbeiterKennungField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=1)]
        public System.DateTime DruckAb {
            get {
                return this.druckAbField;
            }
            set {
                this.druckAbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DruckAbSpecified {
            get {
                return this.druckAbFieldSpecified;
            }
            set {
                this.druckAbFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=2)]
        public string FormularTyp {
            get {
                return this.formularTypField;
            }
            set {
                this.formularTypField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public ReferenzDokumentTyp ReferenzDokument {
            get {
                return this.referenzDokumentField;
            }
            set {
                this.referenzDokumentField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GesamtBetraegeEntitaetTyp {
        private decimal nettoField;
        private bool nettoFieldSpecified;
        private decimal regelSteuersatzField;
        private bool regelSteuersatzFieldSpecified;
        private decimal verminderterSteuersatzField;
        private bool verminderterSteuersatzFieldSpecified;
        private decimal bruttoField;
        private bool bruttoFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public decimal Netto {
            get {
                return this.nettoField;
            }
            set {
                this.nettoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NettoSpecified {
            get {
                return this.nettoFieldSpecified;
            }
            set {
                this.nettoFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public decimal RegelSteuersatz {
            get {
                return this.regelSteuersatzField;
            }
            set {
                this.regelSteuersatzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RegelSteuersatzSpecified {
            get {
                return this.regelSteuersatzFieldSpecified;
            }
            set {
                this.regelSteuersatzFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public decimal VerminderterSteuersatz {
            get {
                return this.verminderterSteuersatzField;
            }
            set {
                this.verminderterSteuersatzField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerminderterSteuersatzSpecified {
            get {
                return this.verminderterSteuersatzFieldSpecified;
            }
            set {
                this.verminderterSteuersatzFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public decimal Brutto {
            get {
                return this.bruttoField;
            }
            set {
                this.bruttoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BruttoSpecified {
            get {
                return this.bruttoFieldSpecified;
            }
            set {
                this.bruttoFieldSpecified = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RatenEntitaetTyp {
        private System.DateTime faelligkeitField;
        private bool faelligkeitFieldSpecified;
        private decimal betragField;
        private bool betragFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date", Order=0)]
        public System.DateTime Faelligkeit {
            get {
                return this.faelligkeitField;
            }
            set {
                this.faelligkeitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FaelligkeitSpecified {
            get {
                return this.faelligkeitFieldSpecified;
            }
            set {
                this.faelligkeitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public decimal Betrag {
            get {
                return this.betragField;
            }
            set {
                this.betragField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BetragSpecified {
            get {
                return this.betragFieldSpecified;
            }
            set {
                this.betragFieldSpecified = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OPEntitaetTyp {
        private string buchungstextField;
        private RatenEntitaetTyp[] rateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Buchungstext {
            get {
                return this.buchungstextField;
            }
            set {
                this.buchungstextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Rate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public RatenEntitaetTyp[] Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class KostenrechnungEntitaetTyp {
        private string kostenstelleField;
        private string kostentraegerField;
        private string korePeriodenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Kostenstelle {
            get {
                return this.kostenstelleField;
            }
            set {
                this.kostenstelleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Kostentraeger {
            get {
                return this.kostentraegerField;
            }
            set {
                this.kostentraegerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=2)]
        public string KorePerioden {
            get {
                return this.korePeriodenField;
            }
            set {
                this.korePeriodenField = value;
            }
        }
    }
}
