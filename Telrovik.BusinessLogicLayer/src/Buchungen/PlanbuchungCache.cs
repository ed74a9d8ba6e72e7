/*
 * Specialises the generic planning-booking cache for Planbuchung entities, checked by
 * PlanbuchungPermissionHandler; every behaviour comes from the base class.
 */
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class PlanbuchungCache : PlanungsbuchungCache<Planbuchung, PlanbuchungPermissionHandler>
    {
        /// <summary>
        /// Both arguments pass unchanged to the base constructor; nbFinanz defaults to false.
        /// </summary>
        public PlanbuchungCache(DataRepository<Planbuchung> repository, bool nbFinanz = false) : base(repository, nbFinanz) { }
    }
}
