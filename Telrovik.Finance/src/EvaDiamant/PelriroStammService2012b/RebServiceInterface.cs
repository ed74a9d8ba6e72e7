#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.PelriroStammService2012b {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2012b/service/pelriro/zentral/rewestammservice", ConfigurationName="Telrovik.Finance.EvaDiamant.PelriroStammService2012b.RebServiceInterface")]
    internal interface RebServiceInterface {
    }
}

#pragma warning restore 1591
