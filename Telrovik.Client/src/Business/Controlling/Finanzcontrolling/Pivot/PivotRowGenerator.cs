using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    internal static class PivotRowGenerator
    {
        /// <summary>
        /// The entry that collects the values without an object of the group type; its Id is 0.
        /// </summary>
        public static BusinessBaseObjectListDto GetEmptyObject(ControllingGroupType type)
        {
            switch (type)
            {
                case ControllingGroupType.Kostenträger:
                    return KostenträgerListBaseDto.Empty;
                case ControllingGroupType.Projekt:
                    return ProjektListBaseDto.Empty;
                default:
                    return new PlaceholderBusinessBaseObjectListDto($"(Ohne {type})");
            }
        }
    }
}
