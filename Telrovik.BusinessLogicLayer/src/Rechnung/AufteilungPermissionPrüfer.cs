/*
 * Decides whether the current person may use an Aufteilung, based on its Kostenart, Kostenstelle,
 * Kostenträger and Projekt references. On first need, one concatenated query over the four
 * repositories runs and is cached as a dictionary. The dictionary maps each entity, rebuilt from a
 * type tag and Id, to whether the current person holds an extended right on it.
 * IsAufteilungPermissioned looks up each reference through GetPermissionExists, which separates
 * "absent from the dictionary" from "present without a right". It then combines the four results
 * with the canUseAllKSts flag.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Permission;
using Telrovik.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal class AufteilungPermissionPrüfer
    {
        /// <summary>
        /// When true, a Kostenstelle found in the dictionary is enough to allow the split even
        /// without an extended right on it.
        /// </summary>
        private readonly bool canUseAllKSts;
        /// <summary>
        /// Built only on the first GetPermissionExists call, so creating the checker or checking an
        /// admin runs no query. After that it is a snapshot for the person current at that moment,
        /// reused by every later call on this instance.
        /// </summary>
        private readonly Lazy<Dictionary<BusinessBaseObject, bool>> permissionedBaseObjects;

        public AufteilungPermissionPrüfer(
            DataRepository<Kostenart> kostenartRepository,
            DataRepository<Kostenstelle> kostenstelleRepository,
            DataRepository<Kostenträger> kostenträgerRepository,
            DataRepository<Projekt> projektRepository,
            bool canUseAllKSts)
        {
            // The factory captures the four repositories, so they must stay usable until the first
            // lookup forces the query.
            permissionedBaseObjects = new Lazy<Dictionary<BusinessBaseObject, bool>>(() => GetPermissionedBaseObjects(
                kostenartRepository, kostenstelleRepository, kostenträgerRepository, projektRepository));
            this.canUseAllKSts = canUseAllKSts;
        }

        private static Dictionary<BusinessBaseObject, bool> GetPermissionedBaseObjects(
            DataRepository<Kostenart> kostenartRepository,
            DataRepository<Kostenstelle> kostenstelleRepository,
            DataRepository<Kostenträger> kostenträgerRepository,
            DataRepository<Projekt> projektRepository)
        {
            int currentPersonId = kostenartRepository.CurrentPerson.Id;
            // Kostenart needs the Vollzugriff flag, either from a person entry for the current
            // person or from a group whose Intermediates include that person. Unlike the other
            // three types, it has no Verantwortlicher or Stellvertreter path.
            var kostenartQuery = kostenartRepository.All().Select(e => new
            {
                Discriminator = "Kostenart",
                Id = e.Id,
                HasExtendedPermission = e.AccessControlList.Persons.Any(p => p.PrincipalId == currentPersonId &&
                                                                             p.ExtendedPermissions.HasFlag(
                                                                                 (Enum) ExtendedPermission.Vollzugriff)) ||
                                        e.AccessControlList.Groups.Any(g => g.Intermediates.Select(i => i.Id).Contains(kostenartRepository.CurrentPerson.Id) &&
                                                                            g.ExtendedPermissions.HasFlag(
                                                                                (Enum) ExtendedPermission.Vollzugriff))
            });
            // Kostenstelle, and in the same way Kostenträger and Projekt, grants the right in
            // three ways: to the Verantwortlicher, to the Stellvertreter when one is set, or
            // through a person or group ACL entry carrying ErweiterterZugriff.
            var kostenstelleQuery = kostenstelleRepository.All().Select(e => new
            {
                Discriminator = "Kostenstelle",
                Id = e.Id,
                HasExtendedPermission = e.VerantwortlicherId == currentPersonId ||
                                        (e.StellvertreterId.HasValue && e.StellvertreterId == currentPersonId) ||
                                        e.AccessControlList.Persons.Any(p => p.PrincipalId == currentPersonId &&
                                                                             p.ExtendedPermissions.HasFlag(
                                                                                 (Enum) ExtendedPermission.ErweiterterZugriff)) ||
                                        e.AccessControlList.Groups.Any(g => g.Intermediates.Select(i => i.Id).Contains(currentPersonId) &&
                                                                            g.ExtendedPermissions.HasFlag(
                                                                                (Enum) ExtendedPermission.ErweiterterZugriff))
            });
            var kostenträgerQuery = kostenträgerRepository.All().Select(e => new
            {
                Discriminator = "Kostenträger",
                Id = e.Id,
                HasExtendedPermission = e.VerantwortlicherId == currentPersonId ||
                                        (e.StellvertreterId.HasValue && e.StellvertreterId == currentPersonId) ||
                                        e.AccessControlList.Persons.Any(p => p.PrincipalId == currentPersonId &&
                                                                             p.ExtendedPermissions.HasFlag(
                                                                                 (Enum) ExtendedPermission.ErweiterterZugriff)) ||
                                        e.AccessControlList.Groups.Any(g => g.Intermediates.Select(i => i.Id).Contains(currentPersonId) &&
                                                                            g.ExtendedPermissions.HasFlag(
                                                                                (Enum) ExtendedPermission.ErweiterterZugriff))
            });
            var projektQuery = projektRepository.All().Select(e => new
            {
                Discriminator = "Projekt",
                Id = e.Id,
                HasExtendedPermission = e.VerantwortlicherId == currentPersonId ||
                                        (e.StellvertreterId.HasValue && e.StellvertreterId == currentPersonId) ||
                                        e.AccessControlList.Persons.Any(p => p.PrincipalId == currentPersonId &&
                                                                             p.ExtendedPermissions.HasFlag(
                                                                                 (Enum) ExtendedPermission.ErweiterterZugriff)) ||
                                        e.AccessControlList.Groups.Any(g => g.Intermediates.Select(i => i.Id).Contains(currentPersonId) &&
                                                                            g.ExtendedPermissions.HasFlag(
                                                                                (Enum) ExtendedPermission.ErweiterterZugriff))
            });

            // All four projections share one anonymous shape so they can be concatenated into a
            // single query, and Discriminator keeps equal Ids from different tables apart. These
            // strings must equal the nameof values switched on in GetBusinessBaseObject.
            var query = kostenartQuery.Concat(kostenstelleQuery).Concat(kostenträgerQuery).Concat(projektQuery);
            // ToDictionary runs the query and keeps one entry for every row the four All() calls
            // return, rights or not. Keys carry only the Id, so lookups with an Aufteilung's
            // references match through BusinessBaseObject's own equality. Two rows giving equal
            // keys make ToDictionary throw ArgumentException.
            return query.ToDictionary(
                e => GetBusinessBaseObject(e.Discriminator, e.Id), e => e.HasExtendedPermission);
        }

        public bool IsAufteilungPermissioned(Aufteilung aufteilung)
        {
            // Admins are accepted before the lazy dictionary is touched, so the query never runs
            // for them. The admin flag comes from PersonProvider, not from the repository's
            // CurrentPerson used in the query.
            if (PersonProvider.CurrentPerson.IsAdmin)
                return true;

            // Each tuple is (false, false) both for a null reference and for one missing from the
            // dictionary. That is why the checks below test the references again wherever null and
            // missing must be told apart.
            var (kostenartExists, kostenartHasPermission) = GetPermissionExists(aufteilung.Kostenart);
            var (kostenstelleExists, kostenstelleHasPermission) = GetPermissionExists(aufteilung.Kostenstelle);
            var (kostenträgerExists, kostenträgerHasPermission) = GetPermissionExists(aufteilung.Kostenträger);
            var (projektExists, projektHasPermission) = GetPermissionExists(aufteilung.Projekt);

            // A Kostenart with the right allows the split whatever the other references are. One
            // that is set but unknown to the dictionary rejects it.
            if (!kostenartHasPermission)
            {
                if (aufteilung.Kostenart == null || kostenartExists)
                {
                    // Any right on Kostenstelle, Kostenträger or Projekt allows the split, as does
                    // a known Kostenstelle when canUseAllKSts is set. Example: canUseAllKSts true,
                    // Kostenart null, Kostenstelle 5 in the dictionary without a right. This
                    // condition is false, and the method returns true.
                    if (!(kostenstelleHasPermission || kostenträgerHasPermission || projektHasPermission) &&
                        !(canUseAllKSts && kostenstelleExists))
                    {
                        // Inside this branch canUseAllKSts and kostenstelleExists are never both
                        // true. So the Kostenstelle part holds only for a set Kostenstelle while
                        // canUseAllKSts is false. If nothing qualifies, for example all three
                        // references are null, the split is allowed.
                        if (aufteilung.Kostenstelle != null && (!canUseAllKSts || kostenstelleExists) ||
                            aufteilung.Kostenträger != null || aufteilung.Projekt != null)
                        {
                            if (aufteilung.Kostenstelle != null && !kostenstelleExists)
                                return false;

                            // Example: canUseAllKSts false, Kostenträger null, and Kostenstelle 5
                            // and Projekt 9 both in the dictionary without rights. No check
                            // rejects, and the return below yields true because Projekt 9 exists.
                            if (aufteilung.Kostenträger != null || aufteilung.Projekt != null)
                            {
                                if (aufteilung.Kostenträger != null && !kostenträgerExists)
                                    return false;

                                return aufteilung.Projekt == null || projektExists;
                            }

                            // Reached only when the Kostenstelle is the sole reference, it is
                            // known without a right, and canUseAllKSts is false.
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns a type tag back into an otherwise empty entity holding only the Id, for use as a
        /// dictionary key. Any tag other than the four nameof values throws
        /// ArgumentOutOfRangeException while the dictionary is built.
        /// </summary>
        internal static BusinessBaseObject GetBusinessBaseObject(string discriminator, int id)
        {
            switch (discriminator)
            {
                case nameof(Kostenart):
                    return new Kostenart {Id = id};
                case nameof(Kostenstelle):
                    return new Kostenstelle {Id = id};
                case nameof(Kostenträger):
                    return new Kostenträger {Id = id};
                case nameof(Projekt):
                    return new Projekt {Id = id};
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// A null reference returns early without forcing the lazy query. Otherwise the first call
        /// here runs it.
        /// </summary>
        private (bool exists, bool hasPermission) GetPermissionExists(BusinessBaseObject obj)
        {
            if (obj == null)
                return (false, false);

            bool exists = permissionedBaseObjects.Value.TryGetValue(obj, out bool hasPermission);
            if (!exists)
                hasPermission = false;

            return (exists, hasPermission);
        }
    }
}
