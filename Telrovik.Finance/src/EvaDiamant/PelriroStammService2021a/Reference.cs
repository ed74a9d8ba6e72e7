namespace Telrovik.Finance.EvaDiamant.PelriroStammService2021a
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice", ConfigurationName="Telrovik.Finance.EvaDiamant.PelriroStammService2021a.KontoServiceInterface")]
    internal interface KontoServiceInterface
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSteuerschluessel", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseSteuerschluesselResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseSteuerschluessel/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseSteuerschluesselResponse leseSteuerschluessel(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseSteuerschluesselRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseSteuerschluessel", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseSteuerschluesselResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseSteuerschluesselResponse> leseSteuerschluesselAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseSteuerschluesselRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseZahlungskondition", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseZahlungskonditionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseZahlungskondition/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseZahlungskonditionResponse leseZahlungskondition(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseZahlungskonditionRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseZahlungskondition", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseZahlungskonditionResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseZahlungskonditionResponse> leseZahlungskonditionAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseZahlungskonditionRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKostenrechnung", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKostenrechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKostenrechnung/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKostenrechnungResponse leseKostenrechnung(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKostenrechnungRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKostenrechnung", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKostenrechnungResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKostenrechnungResponse> leseKostenrechnungAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKostenrechnungRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseWirtschaftsgut", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseWirtschaftsgutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseWirtschaftsgut/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseWirtschaftsgutResponse leseWirtschaftsgut(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseWirtschaftsgutRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseWirtschaftsgut", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseWirtschaftsgutResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseWirtschaftsgutResponse> leseWirtschaftsgutAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseWirtschaftsgutRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="importVorgang", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/importVorgangResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/importVorgang/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.importVorgangResponse importVorgang(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.importVorgangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="importVorgang", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/importVorgangResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.importVorgangResponse> importVorgangAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.importVorgangRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGeschaeftseinheit", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftseinheitResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftseinheit/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitResponse leseGeschaeftseinheit(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGeschaeftseinheit", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftseinheitResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitResponse> leseGeschaeftseinheitAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftseinheitRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGeschaeftsfeld", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftsfeldResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftsfeld/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldResponse leseGeschaeftsfeld(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseGeschaeftsfeld", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseGeschaeftsfeldResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldResponse> leseGeschaeftsfeldAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseGeschaeftsfeldRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseProjekt", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseProjektResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseProjekt/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektResponse leseProjekt(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseProjekt", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseProjektResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektResponse> leseProjektAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseProjektRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="lesePrimaerKostenart", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/lesePrimaerKostenartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/lesePrimaerKostenart/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.lesePrimaerKostenartResponse lesePrimaerKostenart(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.lesePrimaerKostenartRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="lesePrimaerKostenart", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/lesePrimaerKostenartResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.lesePrimaerKostenartResponse> lesePrimaerKostenartAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.lesePrimaerKostenartRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="loescheRebBeleg", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/loescheRebBelegResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/loescheRebBeleg/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegResponse1 loescheRebBeleg(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="loescheRebBeleg", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/loescheRebBelegResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegResponse1> loescheRebBelegAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.loescheRebBelegRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKonto", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKontoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.MeldungTyp), Action="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKonto/Fault/FehlerMessage", Name="FehlerMeldung", Namespace="http://www.xihk.de/2021a/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ServiceData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(serviceDatenTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BeitragskontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(AbstraktePersonEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PelriroAnsprechpartnerEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RechnungsAdresseEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WirtschaftsgutEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZahlungskonditionEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(KontoEntitaetTyp))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SteuerschluesselEntitaetTyp))]
        Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKontoResponse leseKonto(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKontoRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="leseKonto", ReplyAction="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice/KontoServiceInterf" +
            "ace/leseKontoResponse")]
        System.Threading.Tasks.Task<Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKontoResponse> leseKontoAsync(Telrovik.Finance.EvaDiamant.PelriroStammService2021a.leseKontoRequest1 request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/service/pelriro/zentral/rewestammservice")]
    public enum ValueType
    {
        
        Null,
        
        Integer,
        
        Number,
        
        String,
        
        FixString,
        
        TimeStamp,
        
        Date,
        
        Time,
        
        Period,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum abschreibungMethode
    {
        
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
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum behinderungKennzeichen
    {
        
        ja,
        
        nein,
        
        unbekannt,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum beteiligungstyp
    {
        
        von,
        
        an,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum betriebsaufgabetyp
    {
        
        vorlaeufig,
        
        endgueltig,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum fachReferenz
    {
        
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
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum kontoArt
    {
        
        Debitorkonto,
        
        Kreditorkonto,
        
        Sachkonto,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum kostenCharakter
    {
        
        fix,
        
        variabel,
        
        [System.Xml.Serialization.XmlEnumAttribute("fix und variabel")]
        fixundvariabel,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum kostenstelleArt
    {
        
        Hauptkostenstelle,
        
        Vorkostenstelle,
        
        Verwaltungskostenstelle,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum rechnungsArt
    {
        
        Rechnung,
        
        Gebuehr,
        
        Gutschrift,
        
        Bescheid,
        
        BescheidGutschrift,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum rechnungsBetragsArt
    {
        
        brutto,
        
        netto,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum sachkontoArt
    {
        
        [System.Xml.Serialization.XmlEnumAttribute("Debitoren Sammelkonto")]
        DebitorenSammelkonto,
        
        [System.Xml.Serialization.XmlEnumAttribute("Kreditoren Sammelkonto")]
        KreditorenSammelkonto,
        
        Bank,
        
        Kasse,
        
        Mehrwertsteuer,
        
        Vorsteuer,
        
        Bilanzeroeffnungskonto,
        
        Wechsel,
        
        Skontoertrag,
        
        Skontoaufwand,
        
        Erloeskonto,
        
        Wareneinkaufskonto,
        
        Kostenkonto,
        
        Anlagekonto,
        
        [System.Xml.Serialization.XmlEnumAttribute("Neutrale Ertragskonten")]
        NeutraleErtragskonten,
        
        [System.Xml.Serialization.XmlEnumAttribute("Neutrale Aufwandskonten")]
        NeutraleAufwandskonten,
        
        [System.Xml.Serialization.XmlEnumAttribute("Verrechnungskonto Anlagenbuchhaltung")]
        VerrechnungskontoAnlagenbuchhaltung,
        
        Rueckstellungen,
        
        Eigenkapitalkonten,
        
        Scheckeingang,
        
        Einfuhrumsatzsteuer,
        
        [System.Xml.Serialization.XmlEnumAttribute("Kostenminderung ")]
        Kostenminderung,
        
        Erloesminderung,
        
        Eigenverbrauch,
        
        [System.Xml.Serialization.XmlEnumAttribute("aktive Rechnungsabgrenzungsposten")]
        aktiveRechnungsabgrenzungsposten,
        
        [System.Xml.Serialization.XmlEnumAttribute("passive Rechnungsabgrenzungsposten")]
        passiveRechnungsabgrenzungsposten,
        
        [System.Xml.Serialization.XmlEnumAttribute("Unternehmensuebergreife Verrechnung")]
        UnternehmensuebergreifeVerrechnung,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum steuerArt
    {
        
        Mehrwertsteuer,
        
        Vorsteuer,
        
        Erwerbssteuer,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum steuerSatzArt
    {
        
        RegelSteuersatz,
        
        VerminderterSteuersatz,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum wirtschaftsgutStatus
    {
        
        Aktiv,
        
        [System.Xml.Serialization.XmlEnumAttribute("In Erstellung befindlich")]
        InErstellungbefindlich,
        
        Leasing,
        
        Sonderposten,
        
        Planwirtschaftsgut,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.xihk.de/2021a/modell")]
    public enum zahlungsArt
    {
        
        Einzug,
        
        Ueberweisung,
    }
}
