using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Object permissions on the splits of an invoice, as Prüfungen with RequireObjectPermissions
    /// demand them: no base object of the split denies the person, and the person has Vollzugriff
    /// on its Kostenart or may use the Kostenart and the Kostenstelle, Kostenträger or Projekt.
    /// </summary>
    public static class RechnungPermissionHandler
    {
        public static bool IsAufteilungPermissioned(Aufteilung aufteilung, Person person)
        {
            return !aufteilung.IsAnyDenied(person)
                && (aufteilung.HasKostenartVollzugriff(person)
                    || (aufteilung.IsKostenartAllowed(person, true)
                        && (aufteilung.IsKostenstelleAllowedOrResponsible(person, true)
                            || aufteilung.IsKostenträgerAllowedOrResponsible(person, true)
                            || aufteilung.IsProjektAllowedOrResponsible(person, true))));
        }

        public static bool IsAnyAufteilungPermissioned(IEnumerable<Aufteilung> aufteilungen, Person person)
        {
            return aufteilungen.Any(a => IsAufteilungPermissioned(a, person));
        }

        public static bool AreAllAufteilungenPermissioned(IEnumerable<Aufteilung> aufteilungen, Person person)
        {
            return aufteilungen.All(a => IsAufteilungPermissioned(a, person));
        }
    }
}
