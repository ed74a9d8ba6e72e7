#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.StammInfoService2008b {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum Beziehungtyp {
        
        PersonInFirma,
        
        Mitgliedsbeziehung,
        
        Beteiligung,
        
        Firmenstruktur,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum GenauigkeitTyp {
        
        streng,
        
        aehnlich,
        
        unscharf,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", IncludeInSchema=false)]
    public enum ItemsChoiceType {
        
        [System.Xml.Serialization.XmlEnumAttribute(":Anschrift")]
        Anschrift,
        
        [System.Xml.Serialization.XmlEnumAttribute(":AnschriftFragment")]
        AnschriftFragment,
        
        [System.Xml.Serialization.XmlEnumAttribute(":Gemeindekennziffer")]
        Gemeindekennziffer,
        
        [System.Xml.Serialization.XmlEnumAttribute(":HRRegistergericht")]
        HRRegistergericht,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum Meldungstyp {
        
        fehler,
        
        warnung,
        
        info,
        
        debug,
        
        technisch,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice")]
    public enum PersonenKategorie {
        
        [System.Xml.Serialization.XmlEnumAttribute("nur nat. Personen")]
        nurnatPersonen,
        
        [System.Xml.Serialization.XmlEnumAttribute("nur jur. Personen")]
        nurjurPersonen,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2008b/service/fida/zentral/stamminfoservice", ConfigurationName="Telrovik.Finance.EvaDiamant.StammInfoService2008b.StammInfoServiceInterface")]
    internal interface StammInfoServiceInterface {
        
        [System.ServiceModel.OperationContractAttribute(Action="getStammInfo", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="getStammInfo", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getStammInfoResponse getStammInfo(getStammInfoRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="getStammInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<getStammInfoResponse> getStammInfoAsync(getStammInfoRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="getFirmenspiegel", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="getFirmenspiegel", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getFirmenspiegelResponse1 getFirmenspiegel(getFirmenspiegelRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="getFirmenspiegel", ReplyAction="*")]
        System.Threading.Tasks.Task<getFirmenspiegelResponse1> getFirmenspiegelAsync(getFirmenspiegelRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ermittleKammernummer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="ermittleKammernummer", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ermittleKammernummerResponse ermittleKammernummer(ermittleKammernummerRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ermittleKammernummer", ReplyAction="*")]
        System.Threading.Tasks.Task<ermittleKammernummerResponse> ermittleKammernummerAsync(ermittleKammernummerRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="suchePersonen", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="suchePersonen", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        suchePersonenResponse1 suchePersonen(suchePersonenRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="suchePersonen", ReplyAction="*")]
        System.Threading.Tasks.Task<suchePersonenResponse1> suchePersonenAsync(suchePersonenRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="suchePersonen2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="suchePersonen2", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        suchePersonen2Response1 suchePersonen2(suchePersonen2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="suchePersonen2", ReplyAction="*")]
        System.Threading.Tasks.Task<suchePersonen2Response1> suchePersonen2Async(suchePersonen2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseAllgemeinePerson", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseAllgemeinePerson", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseAllgemeinePersonResponse1 leseAllgemeinePerson(leseAllgemeinePersonRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseAllgemeinePerson", ReplyAction="*")]
        System.Threading.Tasks.Task<leseAllgemeinePersonResponse1> leseAllgemeinePersonAsync(leseAllgemeinePersonRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="legeNeueAllgemeinePersonAn", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(AllgemeinePersonNeuanlageFehlerTyp), Action="legeNeueAllgemeinePersonAn", Name="AllgemeinePersonNeuanlageFehler")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        legeNeueAllgemeinePersonAnResponse legeNeueAllgemeinePersonAn(legeNeueAllgemeinePersonAnRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="legeNeueAllgemeinePersonAn", ReplyAction="*")]
        System.Threading.Tasks.Task<legeNeueAllgemeinePersonAnResponse> legeNeueAllgemeinePersonAnAsync(legeNeueAllgemeinePersonAnRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="aktualisiereAllgemeinePerson", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(AllgemeinePersonAktualisierungFehlerTyp), Action="aktualisiereAllgemeinePerson", Name="AllgemeinePersonAktualisierungFehler")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        aktualisiereAllgemeinePersonResponse aktualisiereAllgemeinePerson(aktualisiereAllgemeinePersonRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="aktualisiereAllgemeinePerson", ReplyAction="*")]
        System.Threading.Tasks.Task<aktualisiereAllgemeinePersonResponse> aktualisiereAllgemeinePersonAsync(aktualisiereAllgemeinePersonRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="pruefePostalisch", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="pruefePostalisch", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        pruefePostalischResponse pruefePostalisch(pruefePostalischRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="pruefePostalisch", ReplyAction="*")]
        System.Threading.Tasks.Task<pruefePostalischResponse> pruefePostalischAsync(pruefePostalischRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ermittleGeocode", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="ermittleGeocode", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ermittleGeocodeResponse ermittleGeocode(ermittleGeocodeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ermittleGeocode", ReplyAction="*")]
        System.Threading.Tasks.Task<ermittleGeocodeResponse> ermittleGeocodeAsync(ermittleGeocodeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseSchluesseltabelle", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseSchluesseltabelleResponse leseSchluesseltabelle(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle", ReplyAction="*")]
        System.Threading.Tasks.Task<leseSchluesseltabelleResponse> leseSchluesseltabelleAsync(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle2", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseSchluesseltabelle2", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseSchluesseltabelle2Response leseSchluesseltabelle2(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle2", ReplyAction="*")]
        System.Threading.Tasks.Task<leseSchluesseltabelle2Response> leseSchluesseltabelle2Async(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelleAenderungsdatum", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseSchluesseltabelleAenderungsdatum", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseSchluesseltabelleAenderungsdatumResponse leseSchluesseltabelleAenderungsdatum(leseSchluesseltabelleAenderungsdatumRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelleAenderungsdatum", ReplyAction="*")]
        System.Threading.Tasks.Task<leseSchluesseltabelleAenderungsdatumResponse> leseSchluesseltabelleAenderungsdatumAsync(leseSchluesseltabelleAenderungsdatumRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGemeindeKennziffer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseGemeindeKennziffer", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseGemeindeKennzifferResponse leseGemeindeKennziffer(leseGemeindeKennzifferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGemeindeKennziffer", ReplyAction="*")]
        System.Threading.Tasks.Task<leseGemeindeKennzifferResponse> leseGemeindeKennzifferAsync(leseGemeindeKennzifferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseBeziehung", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseBeziehung", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseBeziehungResponse leseBeziehung(leseBeziehungRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseBeziehung", ReplyAction="*")]
        System.Threading.Tasks.Task<leseBeziehungResponse> leseBeziehungAsync(leseBeziehungRequest request);
    }
    
    internal interface IHasAnschrift {
        
        AnschriftEntitaetTyp[] Anschrift { get; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum behinderungKennzeichen {
        
        ja,
        
        nein,
        
        unbekannt,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum beteiligungstyp {
        
        von,
        
        an,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum betriebsaufgabetyp {
        
        vorlaeufig,
        
        endgueltig,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum fachReferenz {
        
        Ausbildungsstaette,
        
        Auszubildender,
        
        Ausbilder,
        
        Pruefer,
        
        Beitrag,
        
        Versicherungsvermittler,
        
        Weiterbildung,
        
        CRM,
        
        Finanzbuchhaltung,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2008b/modell")]
    public enum mahnstufe {
        
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,
        
        [System.Xml.Serialization.XmlEnumAttribute("1R")]
        Item1R,
        
        [System.Xml.Serialization.XmlEnumAttribute("2R")]
        Item2R,
        
        [System.Xml.Serialization.XmlEnumAttribute("3R")]
        Item3R,
    }
}

#pragma warning restore 1591
