#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.SessionService2008b {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2008b/service/zentral/sessionservice", ConfigurationName="Telrovik.Finance.EvaDiamant.SessionService2008b.SessionServiceInterface")]
    internal interface SessionServiceInterface {
        
        [System.ServiceModel.OperationContractAttribute(Action="createSession", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="createSession", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        createSessionResponse1 createSession(createSessionRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="createSession", ReplyAction="*")]
        System.Threading.Tasks.Task<createSessionResponse1> createSessionAsync(createSessionRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="validateSession", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(MeldungTyp), Action="validateSession", Name="FehlerMeldung", Namespace="http://www.xihk.de/2008b/modell")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        validateSessionResponse1 validateSession(validateSessionRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="validateSession", ReplyAction="*")]
        System.Threading.Tasks.Task<validateSessionResponse1> validateSessionAsync(validateSessionRequest1 request);
    }
}

#pragma warning restore 1591
