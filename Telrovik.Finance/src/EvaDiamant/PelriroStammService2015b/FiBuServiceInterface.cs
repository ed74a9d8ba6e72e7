#pragma warning disable 1591

namespace Telrovik.Finance.EvaDiamant.PelriroStammService2015b {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.xihk.de/2015b/service/pelriro/zentral/rewestammservice", ConfigurationName="Telrovik.Finance.EvaDiamant.PelriroStammService2015b.FiBuServiceInterface")]
    internal interface FiBuServiceInterface {
    }
}

#pragma warning restore 1591
