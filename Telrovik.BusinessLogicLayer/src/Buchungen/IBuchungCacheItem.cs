/*
 * Keys a cache item exposes for preselection and grouping: KostenartId and KostenstelleId always,
 * KostenträgerId and ProjektId optionally, plus period data from IHasPeriode.
 */
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public interface IBuchungCacheItem : IHasPeriode
    {
        int KostenartId { get; set; }
        int KostenstelleId { get; set; }
        int? KostenträgerId { get; set; }
        int? ProjektId { get; set; }
        bool IsEntireYear { get; set; }
        System.DateTime? Planstandsdatum { get; }
    }
}
