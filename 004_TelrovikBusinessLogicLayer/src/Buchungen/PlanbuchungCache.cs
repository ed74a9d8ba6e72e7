using Telrovik.Data.Entity.EntityFramework;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Repository.SQL;
using Telrovik.Repository.SQL.Mapping;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class PlanbuchungCache : PlanungsbuchungCache<Planbuchung, PlanbuchungPermissionHandler>
    {
        public PlanbuchungCache(DataRepository<Planbuchung> repository, bool nbFinanz = false) : base(repository, nbFinanz) { }
    }
}
