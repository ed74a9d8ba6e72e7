#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.StammInfoService2011a {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public partial class MeldungTyp {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice")]
    public partial class GetStammInfoRequest {
        
        private string[] selektorField;
        
        private GetStammInfoSchluesselTyp[] schluesselField;
        
        [System.Xml.Serialization.XmlElementAttribute("Selektor", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Selektor {
            get {
                return this.selektorField;
            }
            set {
                this.selektorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Schluessel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public GetStammInfoSchluesselTyp[] Schluessel {
            get {
                return this.schluesselField;
            }
            set {
                this.schluesselField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice")]
    public partial class GetStammInfoSchluesselTyp {
        
        private object itemField;
        
        private ItemChoiceType itemElementNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("Ident", typeof(long), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getStammInfoRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.GetStammInfoRequest GetStammInfoRequest;
        
        public getStammInfoRequest1() {
        }
        
        public getStammInfoRequest1(Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2011a.GetStammInfoRequest GetStammInfoRequest) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.GetStammInfoRequest = GetStammInfoRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class getStammInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetStammInfoResponse", Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Treffer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.GetStammInfoTrefferTyp[] GetStammInfoResponse1;
        
        public getStammInfoResponse() {
        }
        
        public getStammInfoResponse(Telrovik.Finance.EvaDiamant.StammInfoService2011a.GetStammInfoTrefferTyp[] GetStammInfoResponse1) {
            this.GetStammInfoResponse1 = GetStammInfoResponse1;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseSchluesseltabelleRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseSchluesseltabelleRequest() {
        }
        
        public leseSchluesseltabelleRequest(Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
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
    internal partial class leseKernobjekteMitLoeschkennzeichenRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2011a/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel;
        
        public leseKernobjekteMitLoeschkennzeichenRequest() {
        }
        
        public leseKernobjekteMitLoeschkennzeichenRequest(Telrovik.Finance.EvaDiamant.StammInfoService2011a.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp SitzungPraeambel) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class leseKernobjekteMitLoeschkennzeichenResponse {
        
        public leseKernobjekteMitLoeschkennzeichenResponse() {
        }
    }
}

#pragma warning restore 1591
