/*
 * Specializes PlanungsbuchungCache for Forecastbuchung with ForecastbuchungPermissionHandler; the
 * constructor hands repository and nbFinanz unchanged to the base class.
 */
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class ForecastbuchungCache : PlanungsbuchungCache<Forecastbuchung, ForecastbuchungPermissionHandler>
    {
        public ForecastbuchungCache(DataRepository<Forecastbuchung> repository, bool nbFinanz = false) : base(repository, nbFinanz) { }
    }
}
