namespace Telrovik.Finance.EvaDiamant.StammInfoService2008b {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class EtikettTyp {
        
        private SchluesselEintrag verwendungszweckField;
        
        private string[] zeileField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SchluesselEintrag Verwendungszweck {
            get {
                return this.verwendungszweckField;
            }
            set {
                this.verwendungszweckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Zeile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string[] Zeile {
            get {
                return this.zeileField;
            }
            set {
                this.zeileField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GetStammInfoTrefferTyp {
        
        private AllgemeinePersonTyp personField;
        
        private EtikettTyp[] etikettField;
        
        private JuristischePersonTyp[] kleingewerbeField;
        
        private JuristischePersonTyp ausbildungsstaetteField;
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GetStammInfoRequest {
        
        private string[] selektorField;
        
        private long[] identField;
        
        [System.Xml.Serialization.XmlElementAttribute("Selektor", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Selektor {
            get {
                return this.selektorField;
            }
            set {
                this.selektorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Ident", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public long[] Ident {
            get {
                return this.identField;
            }
            set {
                this.identField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getStammInfoRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetStammInfoRequest GetStammInfoRequest;
        
        public getStammInfoRequest1() {
        }
        
        public getStammInfoRequest1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetStammInfoRequest GetStammInfoRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.GetStammInfoRequest = GetStammInfoRequest;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GetFirmenspiegelRequest {
        
        private long identField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long Ident {
            get {
                return this.identField;
            }
            set {
                this.identField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class GetFirmenspiegelResponse {
        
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getFirmenspiegelRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetFirmenspiegelRequest GetFirmenspiegelRequest;
        
        public getFirmenspiegelRequest1() {
        }
        
        public getFirmenspiegelRequest1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.GetFirmenspiegelRequest GetFirmenspiegelRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.GetFirmenspiegelRequest = GetFirmenspiegelRequest;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class ermittleKammernummerRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.ErmittleKammernummerRequest ErmittleKammernummerRequest;
        
        public ermittleKammernummerRequest1() {
        }
        
        public ermittleKammernummerRequest1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.ErmittleKammernummerRequest ErmittleKammernummerRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.ErmittleKammernummerRequest = ErmittleKammernummerRequest;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchePersonenResponse {
        
        private ErgebnisMengeMetaInformationTyp metaInformationField;
        
        private SuchErgebnisTyp[] ergebnisField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ErgebnisMengeMetaInformationTyp MetaInformation {
            get {
                return this.metaInformationField;
            }
            set {
                this.metaInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Ergebnis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public SuchErgebnisTyp[] Ergebnis {
            get {
                return this.ergebnisField;
            }
            set {
                this.ergebnisField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class suchePersonenRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenRequest SuchePersonenRequest;
        
        public suchePersonenRequest1() {
        }
        
        public suchePersonenRequest1(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenRequest SuchePersonenRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.SuchePersonenRequest = SuchePersonenRequest;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class SuchePersonen2Response {
        
        private ErgebnisMengeMetaInformationTyp metaInformationField;
        
        private SuchErgebnis2Typ[] ergebnisField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ErgebnisMengeMetaInformationTyp MetaInformation {
            get {
                return this.metaInformationField;
            }
            set {
                this.metaInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Ergebnis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public SuchErgebnis2Typ[] Ergebnis {
            get {
                return this.ergebnisField;
            }
            set {
                this.ergebnisField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class suchePersonen2Request {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SuchePersonen2Request", Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenRequestTyp SuchePersonen2Request1;
        
        public suchePersonen2Request() {
        }
        
        public suchePersonen2Request(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenRequestTyp SuchePersonen2Request1) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.SuchePersonen2Request1 = SuchePersonen2Request1;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public partial class LeseAllgemeinePersonResponse {
        
        private ErgebnisMengeMetaInformationTyp metaInformationField;
        
        private LeseAllgemeinePersonErgebnisTyp[] ergebnisField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ErgebnisMengeMetaInformationTyp MetaInformation {
            get {
                return this.metaInformationField;
            }
            set {
                this.metaInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Ergebnis", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public LeseAllgemeinePersonErgebnisTyp[] Ergebnis {
            get {
                return this.ergebnisField;
            }
            set {
                this.ergebnisField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseAllgemeinePersonRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;

        [System.ServiceModel.MessageBodyMemberAttribute(Name="LeseAllgemeinePersonRequest", Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseAllgemeinePersonRequestTyp LeseAllgemeinePersonRequest1;
        
        public leseAllgemeinePersonRequest() {
        }
        
        public leseAllgemeinePersonRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseAllgemeinePersonRequestTyp LeseAllgemeinePersonRequest1) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.LeseAllgemeinePersonRequest1 = LeseAllgemeinePersonRequest1;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class legeNeueAllgemeinePersonAnRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AllgemeinePersonNeuanlageAnfrageTyp AllgemeinePersonNeuanlageAnfrage;
        
        public legeNeueAllgemeinePersonAnRequest() {
        }
        
        public legeNeueAllgemeinePersonAnRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.AllgemeinePersonNeuanlageAnfrageTyp AllgemeinePersonNeuanlageAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.AllgemeinePersonNeuanlageAnfrage = AllgemeinePersonNeuanlageAnfrage;
        }
    }
}
