namespace Telrovik.Finance.EvaDiamant.StammInfoService2008b {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class aktualisiereAllgemeinePersonRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AllgemeinePersonAktualisierungAnfrageTyp AllgemeinePersonAktualisierungAnfrage;

        public aktualisiereAllgemeinePersonRequest() {
        }

        public aktualisiereAllgemeinePersonRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.AllgemeinePersonAktualisierungAnfrageTyp AllgemeinePersonAktualisierungAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.AllgemeinePersonAktualisierungAnfrage = AllgemeinePersonAktualisierungAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class pruefePostalischRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.Xml.Serialization.XmlArrayItemAttribute("Einzelanfragen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.PostalischePruefungEinzelAnfrageTyp[] PostalischePruefungAnfrage;

        public pruefePostalischRequest() {
        }

        public pruefePostalischRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.PostalischePruefungEinzelAnfrageTyp[] PostalischePruefungAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.PostalischePruefungAnfrage = PostalischePruefungAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class ermittleGeocodeRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.Xml.Serialization.XmlArrayItemAttribute("Einzelanfragen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GeocodierungEinzelAnfrageTyp[] GeocodierungAnfrage;

        public ermittleGeocodeRequest() {
        }

        public ermittleGeocodeRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.GeocodierungEinzelAnfrageTyp[] GeocodierungAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.GeocodierungAnfrage = GeocodierungAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class leseSchluesseltabelleRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.Xml.Serialization.XmlArrayItemAttribute("Einzelanfragen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SchluesseltabelleEinzelAnfrageTyp[] SchluesseltabelleAnfrage;

        public leseSchluesseltabelleRequest() {
        }

        public leseSchluesseltabelleRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SchluesseltabelleEinzelAnfrageTyp[] SchluesseltabelleAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.SchluesseltabelleAnfrage = SchluesseltabelleAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class leseSchluesseltabelleAenderungsdatumRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.Xml.Serialization.XmlArrayItemAttribute("Einzelanfragen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SchluesseltabelleAenderungsdatumEinzelAnfrageTyp[] SchluesseltabelleAenderungsdatumAnfrage;

        public leseSchluesseltabelleAenderungsdatumRequest() {
        }

        public leseSchluesseltabelleAenderungsdatumRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SchluesseltabelleAenderungsdatumEinzelAnfrageTyp[] SchluesseltabelleAenderungsdatumAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.SchluesseltabelleAenderungsdatumAnfrage = SchluesseltabelleAenderungsdatumAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class leseGemeindeKennzifferRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.Xml.Serialization.XmlArrayItemAttribute("Einzelanfragen", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.GemeindeKennzifferEinzelAnfrageTyp[] GemeindeKennzifferAnfrage;

        public leseGemeindeKennzifferRequest() {
        }

        public leseGemeindeKennzifferRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.GemeindeKennzifferEinzelAnfrageTyp[] GemeindeKennzifferAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.GemeindeKennzifferAnfrage = GemeindeKennzifferAnfrage;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal class leseBeziehungRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel;
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.xihk.de/2008b/modell")]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", Order=0)]
        public Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseBeziehungAnfrageTyp LeseBeziehungAnfrage;

        public leseBeziehungRequest() {
        }

        public leseBeziehungRequest(Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp AutorisationsNachweis, Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp SitzungPraeambel, Telrovik.Finance.EvaDiamant.StammInfoService2008b.RoutenInformationTyp RoutenInformation, Telrovik.Finance.EvaDiamant.StammInfoService2008b.LeseBeziehungAnfrageTyp LeseBeziehungAnfrage) {
            this.AutorisationsNachweis = AutorisationsNachweis;
            this.SitzungPraeambel = SitzungPraeambel;
            this.RoutenInformation = RoutenInformation;
            this.LeseBeziehungAnfrage = LeseBeziehungAnfrage;
        }
    }
}
