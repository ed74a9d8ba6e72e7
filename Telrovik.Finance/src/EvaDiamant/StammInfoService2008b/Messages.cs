#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.StammInfoService2008b {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class AutorisationsNachweisTyp : IAutorizationsNachweis {
        
        private string benutzernameField;
        
        private string kennwortField;
        
        private int knrField;
        
        private bool knrFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Benutzername {
            get {
                return this.benutzernameField;
            }
            set {
                this.benutzernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Kennwort {
            get {
                return this.kennwortField;
            }
            set {
                this.kennwortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public int Knr {
            get {
                return this.knrField;
            }
            set {
                this.knrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KnrSpecified {
            get {
                return this.knrFieldSpecified;
            }
            set {
                this.knrFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class SitzungPraeambelTyp {
        
        private string sitzungIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string SitzungId {
            get {
                return this.sitzungIdField;
            }
            set {
                this.sitzungIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class RoutenInformationTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public partial class MeldungTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class AllgemeinePersonNeuanlageFehlerTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class AllgemeinePersonAktualisierungFehlerTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchePersonenRequest {
        
        private SuchmusterTyp suchmusterField;
        
        private ErgebnisSteuerung ergebnisSteuerungField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SuchmusterTyp Suchmuster {
            get {
                return this.suchmusterField;
            }
            set {
                this.suchmusterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ErgebnisSteuerung ErgebnisSteuerung {
            get {
                return this.ergebnisSteuerungField;
            }
            set {
                this.ergebnisSteuerungField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchmusterTyp {
        
        private SuchmusterTypSchablone schabloneField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SuchmusterTypSchablone Schablone {
            get {
                return this.schabloneField;
            }
            set {
                this.schabloneField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchmusterTypSchablone {
        
        private JuristischePersonTyp juristischePersonField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public JuristischePersonTyp JuristischePerson {
            get {
                return this.juristischePersonField;
            }
            set {
                this.juristischePersonField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class ErgebnisSteuerung {
        
        private string[] ergebnisDetailsField;
        
        private string maxAnzahlErgebnisseField;
        
        [System.Xml.Serialization.XmlElementAttribute("ErgebnisDetails", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] ErgebnisDetails {
            get {
                return this.ergebnisDetailsField;
            }
            set {
                this.ergebnisDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="nonNegativeInteger", Order=1)]
        public string MaxAnzahlErgebnisse {
            get {
                return this.maxAnzahlErgebnisseField;
            }
            set {
                this.maxAnzahlErgebnisseField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class ErgebnisMengeMetaInformationTyp {
        
        private bool weitereErgebnisseVorhandenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool WeitereErgebnisseVorhanden {
            get {
                return this.weitereErgebnisseVorhandenField;
            }
            set {
                this.weitereErgebnisseVorhandenField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchErgebnisTyp {
        
        private AllgemeinePersonTyp personField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AllgemeinePersonTyp Person {
            get {
                return this.personField;
            }
            set {
                this.personField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchErgebnis2Typ {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SucheFreitextTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class LeseAllgemeinePersonErgebnisTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchePersonenRequestTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class LeseAllgemeinePersonRequestTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class ErmittleKammernummerRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class AllgemeinePersonNeuanlageAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class AllgemeinePersonAktualisierungAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class PostalischePruefungEinzelAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GeocodierungEinzelAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SchluesseltabelleEinzelAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SchluesseltabelleAenderungsdatumEinzelAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GemeindeKennzifferEinzelAnfrageTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class LeseBeziehungAnfrageTyp {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getStammInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetStammInfoResponse", Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Treffer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetStammInfoTrefferTyp[] GetStammInfoResponse1;
        
        public getStammInfoResponse() {
        }
        
        public getStammInfoResponse(Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetStammInfoTrefferTyp[] GetStammInfoResponse1) {
            this.GetStammInfoResponse1 = GetStammInfoResponse1;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getFirmenspiegelResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetFirmenspiegelResponse GetFirmenspiegelResponse;
        
        public getFirmenspiegelResponse1() {
        }
        
        public getFirmenspiegelResponse1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetFirmenspiegelResponse GetFirmenspiegelResponse) {
            this.GetFirmenspiegelResponse = GetFirmenspiegelResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class suchePersonenResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenResponse SuchePersonenResponse;
        
        public suchePersonenResponse1() {
        }
        
        public suchePersonenResponse1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenResponse SuchePersonenResponse) {
            this.SuchePersonenResponse = SuchePersonenResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class suchePersonen2Response1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonen2Response SuchePersonen2Response;
        
        public suchePersonen2Response1() {
        }
        
        public suchePersonen2Response1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonen2Response SuchePersonen2Response) {
            this.SuchePersonen2Response = SuchePersonen2Response;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseAllgemeinePersonResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseAllgemeinePersonResponse LeseAllgemeinePersonResponse;
        
        public leseAllgemeinePersonResponse1() {
        }
        
        public leseAllgemeinePersonResponse1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseAllgemeinePersonResponse LeseAllgemeinePersonResponse) {
            this.LeseAllgemeinePersonResponse = LeseAllgemeinePersonResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class ermittleKammernummerResponse {
        
        public ermittleKammernummerResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class legeNeueAllgemeinePersonAnResponse {
        
        public legeNeueAllgemeinePersonAnResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class aktualisiereAllgemeinePersonResponse {
        
        public aktualisiereAllgemeinePersonResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class pruefePostalischResponse {
        
        public pruefePostalischResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class ermittleGeocodeResponse {
        
        public ermittleGeocodeResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSchluesseltabelleResponse {
        
        public leseSchluesseltabelleResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSchluesseltabelle2Response {
        
        public leseSchluesseltabelle2Response() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSchluesseltabelleAenderungsdatumResponse {
        
        public leseSchluesseltabelleAenderungsdatumResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseGemeindeKennzifferResponse {
        
        public leseGemeindeKennzifferResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseBeziehungResponse {
        
        public leseBeziehungResponse() {
        }
    }
}

#pragma warning restore 1591
