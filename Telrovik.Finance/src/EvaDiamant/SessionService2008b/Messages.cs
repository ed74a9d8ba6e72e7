#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.SessionService2008b {
    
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
    public partial class SitzungTyp {
        
        private string sitzungIdField;
        
        private System.DateTime ablaufdatumField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string SitzungId {
            get {
                return this.sitzungIdField;
            }
            set {
                this.sitzungIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public System.DateTime Ablaufdatum {
            get {
                return this.ablaufdatumField;
            }
            set {
                this.ablaufdatumField = value;
            }
        }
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice")]
    public partial class CreateSessionRequest {
        
        private string providerNameField;
        
        private string providerPasswordField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ProviderName {
            get {
                return this.providerNameField;
            }
            set {
                this.providerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string ProviderPassword {
            get {
                return this.providerPasswordField;
            }
            set {
                this.providerPasswordField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice")]
    public partial class CreateSessionResponse {
        
        private SitzungTyp sessionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SitzungTyp Session {
            get {
                return this.sessionField;
            }
            set {
                this.sessionField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class createSessionRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.CreateSessionRequest CreateSessionRequest;
        
        public createSessionRequest1() {
        }
        
        public createSessionRequest1(Telrovik.Finance.EvaDiamant.SessionService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.SessionService2008b.CreateSessionRequest CreateSessionRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.CreateSessionRequest = CreateSessionRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class createSessionResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.CreateSessionResponse CreateSessionResponse;
        
        public createSessionResponse1() {
        }
        
        public createSessionResponse1(Telrovik.Finance.EvaDiamant.SessionService2008b.CreateSessionResponse CreateSessionResponse) {
            this.CreateSessionResponse = CreateSessionResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class validateSessionRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.SitzungTyp Session;
        
        public validateSessionRequest1() {
        }
        
        public validateSessionRequest1(Telrovik.Finance.EvaDiamant.SessionService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.SessionService2008b.SitzungTyp Session) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.Session = Session;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class validateSessionResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.SessionService2008b.SitzungTyp Session;
        
        public validateSessionResponse1() {
        }
        
        public validateSessionResponse1(Telrovik.Finance.EvaDiamant.SessionService2008b.SitzungTyp Session) {
            this.Session = Session;
        }
    }
}

#pragma warning restore 1591
