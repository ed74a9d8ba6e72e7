/*
 * Specializes BuchungCache for Istbuchung with IstbuchungPermissionHandler; the constructor passes
 * repository and nbFinanz unchanged to the base class.
 */
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class IstbuchungCache : BuchungCache<Istbuchung, IstbuchungPermissionHandler>
    {
        public IstbuchungCache(DataRepository<Istbuchung> repository, bool nbFinanz = false) : base(repository, nbFinanz) { }
    }
}
