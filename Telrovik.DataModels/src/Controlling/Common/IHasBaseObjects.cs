/*
 * Interfaces for entities that refer to one base object. PermissionChecker extends types that
 * implement them, and IsAnyDenied tests each interface an entity implements.
 */
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Common
{
    public interface IHasKostenart
    {
        Kostenart Kostenart { get; set; }
    }

    public interface IHasKostenstelle
    {
        Kostenstelle Kostenstelle { get; set; }
    }

    public interface IHasKostenträger
    {
        Kostenträger Kostenträger { get; set; }
    }

    public interface IHasProjekt
    {
        Projekt Projekt { get; set; }
    }
}
