#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.PelriroStammService2021a {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public partial class MeldungTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    public partial class loescheRebBelegRequest {
        
        private string mandantennummerField;
        
        private string technischerSchluesselField;
        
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
        public string TechnischerSchluessel {
            get {
                return this.technischerSchluesselField;
            }
            set {
                this.technischerSchluesselField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    public partial class loescheRebBelegResponse {
        
        private bool erfolgField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool erfolg {
            get {
                return this.erfolgField;
            }
            set {
                this.erfolgField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class loescheRebBelegRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegRequest LoescheRebBelegRequest;
        
        public loescheRebBelegRequest1() {
        }
        
        public loescheRebBelegRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegRequest LoescheRebBelegRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.LoescheRebBelegRequest = LoescheRebBelegRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class loescheRebBelegResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegResponse LoescheRebBelegResponse;
        
        public loescheRebBelegResponse1() {
        }
        
        public loescheRebBelegResponse1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegResponse LoescheRebBelegResponse) {
            this.LoescheRebBelegResponse = LoescheRebBelegResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class importVorgangRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public importVorgangRequest() {
        }
        
        public importVorgangRequest(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class importVorgangResponse {
        
        public importVorgangResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSteuerschluesselRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseSteuerschluesselRequest1() {
        }
        
        public leseSteuerschluesselRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSteuerschluesselResponse {
        
        public leseSteuerschluesselResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseZahlungskonditionRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseZahlungskonditionRequest1() {
        }
        
        public leseZahlungskonditionRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseZahlungskonditionResponse {
        
        public leseZahlungskonditionResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseKostenrechnungRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseKostenrechnungRequest1() {
        }
        
        public leseKostenrechnungRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseKostenrechnungResponse {
        
        public leseKostenrechnungResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseWirtschaftsgutRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseWirtschaftsgutRequest1() {
        }
        
        public leseWirtschaftsgutRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseWirtschaftsgutResponse {
        
        public leseWirtschaftsgutResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseGeschaeftseinheitRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitRequest LeseGeschaeftseinheitRequest;
        
        public leseGeschaeftseinheitRequest1() {
        }
        
        public leseGeschaeftseinheitRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitRequest LeseGeschaeftseinheitRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.LeseGeschaeftseinheitRequest = LeseGeschaeftseinheitRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseGeschaeftseinheitResponse {
        
        public leseGeschaeftseinheitResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseGeschaeftsfeldRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldRequest LeseGeschaeftsfeldRequest;
        
        public leseGeschaeftsfeldRequest1() {
        }
        
        public leseGeschaeftsfeldRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldRequest LeseGeschaeftsfeldRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.LeseGeschaeftsfeldRequest = LeseGeschaeftsfeldRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseGeschaeftsfeldResponse {
        
        public leseGeschaeftsfeldResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseProjektRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektRequest LeseProjektRequest;
        
        public leseProjektRequest1() {
        }
        
        public leseProjektRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektRequest LeseProjektRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.LeseProjektRequest = LeseProjektRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseProjektResponse {
        
        public leseProjektResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class lesePrimaerKostenartRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public lesePrimaerKostenartRequest1() {
        }
        
        public lesePrimaerKostenartRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class lesePrimaerKostenartResponse {
        
        public lesePrimaerKostenartResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseKontoRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2021a/modell")]
        public Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseKontoRequest1() {
        }
        
        public leseKontoRequest1(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.PelriroStammService2021a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseKontoResponse {
        
        public leseKontoResponse() {
        }
    }
}

#pragma warning restore 1591
