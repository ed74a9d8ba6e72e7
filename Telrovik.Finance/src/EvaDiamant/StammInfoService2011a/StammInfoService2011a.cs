#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.StammInfoService2011a {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice", ConfigurationName="Telrovik.Finance.EvaDiamant.StammInfoService2011a.StammInfoServiceInterface")]
    internal interface StammInfoServiceInterface {
        
        [System.ServiceModel.OperationContractAttribute(Action="getStammInfo", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="getStammInfo", Name="FehlerMeldung", Namespace="http://www.xihk.de/2011a/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VerwaltungsdatenEntitaetBasisTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        getStammInfoResponse getStammInfo(getStammInfoRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="getStammInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<getStammInfoResponse> getStammInfoAsync(getStammInfoRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseSchluesseltabelle", Name="FehlerMeldung", Namespace="http://www.xihk.de/2011a/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VerwaltungsdatenEntitaetBasisTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseSchluesseltabelleResponse leseSchluesseltabelle(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSchluesseltabelle", ReplyAction="*")]
        System.Threading.Tasks.Task<leseSchluesseltabelleResponse> leseSchluesseltabelleAsync(leseSchluesseltabelleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKernobjekteMitLoeschkennzeichen", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="leseKernobjekteMitLoeschkennzeichen", Name="FehlerMeldung", Namespace="http://www.xihk.de/2011a/modell")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(VerwaltungsdatenEntitaetBasisTyp))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        leseKernobjekteMitLoeschkennzeichenResponse leseKernobjekteMitLoeschkennzeichen(leseKernobjekteMitLoeschkennzeichenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKernobjekteMitLoeschkennzeichen", ReplyAction="*")]
        System.Threading.Tasks.Task<leseKernobjekteMitLoeschkennzeichenResponse> leseKernobjekteMitLoeschkennzeichenAsync(leseKernobjekteMitLoeschkennzeichenRequest request);
    }
    
    internal interface IHasAnschrift {
        
        AnschriftTyp[] Anschrift { get; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum abschreibungMethode {
        
        DegressivNachBuchwert,
        
        DegressivMitOptimalemUebergang,
        
        Digital,
        
        Keine,
        
        LinearNachAKBzwHK,
        
        LinearNachRBW,
        
        Manuell,
        
        SonderpostenAufloesungNachRBW,
        
        Sofort,
        
        NachLeistung,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum anschriftIdentifikatorTyp {
        
        HierarchiePerson,
        
        HierarchieFirma,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum behinderungKennzeichen {
        
        ja,
        
        nein,
        
        unbekannt,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum beteiligungsArt {
        
        Organschaftsverhaeltnis,
        
        Kommanditist,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum betriebsaufgabetyp {
        
        vorlaeufig,
        
        endgueltig,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/service/fida/zentral/stamminfoservice", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        [System.Xml.Serialization.XmlEnumAttribute(":BankSchluessel")]
        BankSchluessel,
        
        [System.Xml.Serialization.XmlEnumAttribute(":BankSchluesselInternational")]
        BankSchluesselInternational,
        
        [System.Xml.Serialization.XmlEnumAttribute(":Handelsregisternummer")]
        Handelsregisternummer,
        
        [System.Xml.Serialization.XmlEnumAttribute(":Ident")]
        Ident,
        
        [System.Xml.Serialization.XmlEnumAttribute(":Steueridentnummer")]
        Steueridentnummer,
        
        [System.Xml.Serialization.XmlEnumAttribute(":Telefon")]
        Telefon,
        
        [System.Xml.Serialization.XmlEnumAttribute(":UmsatzsteuerIdent")]
        UmsatzsteuerIdent,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum jaNeinUnbekannt {
        
        Ja,
        
        Nein,
        
        Unbekannt,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum KennzeichenReferenz {
        
        Hauptsitz,

        Zweigniederlassung,

        Betriebsstaette,

        Kleingewerbe,

        GbR,

        Sonstiges,

        Person,

        Gruppe,

        Institution,

        Nebenstelle,

        Aussenwirtschaft,

        Industriedaten,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum kontoArt {
        
        Debitorkonto,
        
        Kreditorkonto,
        
        Sachkonto,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum kostenCharakter {
        
        fix,
        
        variabel,
        
        [System.Xml.Serialization.XmlEnumAttribute("fix und variabel")]
        fixundvariabel,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum kostenstelleArt {
        
        Hauptkostenstelle,
        
        Vorkostenstelle,
        
        Verwaltungskostenstelle,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum Meldungstyp {
        
        fehler,
        
        warnung,
        
        info,
        
        debug,
        
        technisch,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum niederschriftGenauigkeit {

        DIHK,

        IHK,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2011a/modell")]
    public enum niederschriftKategorie {

        Kenntnispruefung,

        Fertigungspruefung,
    }
}

#pragma warning restore 1591
