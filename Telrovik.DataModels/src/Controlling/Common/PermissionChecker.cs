/*
 * Decides in memory whether a person may see, fully use or write a Kostenart, Kostenstelle,
 * Kostenträger or Projekt, or is denied on it, either directly or through an entity that refers to
 * one. The public methods only guard against null and route to private helpers that read the
 * object's AccessControlList: person entries match on PrincipalId, and group entries match when
 * their Intermediates hold the PersonId. Kostenart checks use its access list alone, while the
 * other three first exempt their responsible person and deputy. The person is dereferenced
 * throughout and must not be null.
 */
using System.Linq;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Common
{
    /// <summary>
    /// Access-list checks on base objects. In queries <see cref="PermissionCheckerLinqProvider"/>
    /// replaces these calls by the same conditions as expressions; in memory they are evaluated
    /// here. A missing access list grants nothing.
    /// </summary>
    public static class PermissionChecker
    {
        #region Kostenart

        /// <summary>
        /// A null Kostenart gives a null list and so false. With checkDenied set, direct entries
        /// that carry the Deny bit are dropped.
        /// </summary>
        public static bool IsKostenartAllowed<T>(this T entity, Person person, bool checkDenied = false) where T : IHasKostenart
            => IsAllowed(entity.Kostenart?.AccessControlList, person, checkDenied);

        /// <summary>
        /// Kostenart access needs the Vollzugriff bits themselves, and there is no responsible
        /// person to fall back on.
        /// </summary>
        public static bool HasKostenartVollzugriff<T>(this T entity, Person person) where T : IHasKostenart
            => HasExtendedPermission(entity.Kostenart?.AccessControlList, person, ExtendedPermission.Vollzugriff);

        public static bool IsKostenartDenied<T>(this T entity, Person person) where T : IHasKostenart
            => IsDenied(entity.Kostenart?.AccessControlList, person);

        #endregion

        #region Kostenstelle

        public static bool IsKostenstelleAllowed<T>(this T entity, Person person, bool checkDenied = false) where T : IHasKostenstelle
            => IsAllowed(entity.Kostenstelle?.AccessControlList, person, checkDenied);

        /// <summary>
        /// The null check comes first because IsResponsible reads the object's ids. Responsibility
        /// alone is enough, even when there is no access list.
        /// </summary>
        public static bool IsKostenstelleAllowedOrResponsible<T>(this T entity, Person person, bool checkDenied = false) where T : IHasKostenstelle
            => entity.Kostenstelle != null && IsAllowedOrResponsible(entity.Kostenstelle, person, checkDenied);

        /// <summary>
        /// Unlike the Kostenart variant, this asks for the ErweiterterZugriff bits, or for
        /// responsibility.
        /// </summary>
        public static bool HasKostenstelleVollzugriff<T>(this T entity, Person person) where T : IHasKostenstelle
            => entity.Kostenstelle != null && HasErweiterterZugriffOrIsResponsible(entity.Kostenstelle, person);

        /// <summary>
        /// A null Kostenstelle counts as not denied, and IsResponsible is never reached for it.
        /// </summary>
        public static bool IsKostenstelleDenied<T>(this T entity, Person person) where T : IHasKostenstelle
            => entity.Kostenstelle != null && IsDeniedAndNotResponsible(entity.Kostenstelle, person);

        #endregion

        #region Kostenträger

        /// <summary>
        /// Checks only the access list and skips the responsibility test that
        /// IsKostenträgerAllowedOrResponsible adds.
        /// </summary>
        public static bool IsKostenträgerAllowed<T>(this T entity, Person person, bool checkDenied = false) where T : IHasKostenträger
            => IsAllowed(entity.Kostenträger?.AccessControlList, person, checkDenied);

        public static bool IsKostenträgerAllowedOrResponsible<T>(this T entity, Person person, bool checkDenied = false) where T : IHasKostenträger
            => entity.Kostenträger != null && IsAllowedOrResponsible(entity.Kostenträger, person, checkDenied);

        public static bool HasKostenträgerVollzugriff<T>(this T entity, Person person) where T : IHasKostenträger
            => entity.Kostenträger != null && HasErweiterterZugriffOrIsResponsible(entity.Kostenträger, person);

        public static bool IsKostenträgerDenied<T>(this T entity, Person person) where T : IHasKostenträger
            => entity.Kostenträger != null && IsDeniedAndNotResponsible(entity.Kostenträger, person);

        #endregion

        #region Projekt

        /// <summary>
        /// As with Kostenträger, this plain variant ignores Verantwortlicher and Stellvertreter.
        /// </summary>
        public static bool IsProjektAllowed<T>(this T entity, Person person, bool checkDenied = false) where T : IHasProjekt
            => IsAllowed(entity.Projekt?.AccessControlList, person, checkDenied);

        public static bool IsProjektAllowedOrResponsible<T>(this T entity, Person person, bool checkDenied = false) where T : IHasProjekt
            => entity.Projekt != null && IsAllowedOrResponsible(entity.Projekt, person, checkDenied);

        public static bool HasProjektVollzugriff<T>(this T entity, Person person) where T : IHasProjekt
            => entity.Projekt != null && HasErweiterterZugriffOrIsResponsible(entity.Projekt, person);

        public static bool IsProjektDenied<T>(this T entity, Person person) where T : IHasProjekt
            => entity.Projekt != null && IsDeniedAndNotResponsible(entity.Projekt, person);

        #endregion

        #region Objects

        /// <summary>
        /// Whether the person is denied on any of the base objects the entity refers to; the
        /// responsible person and the deputy are never denied on their own object.
        /// </summary>
        public static bool IsAnyDenied<T>(this T entity, Person person)
        {
            // Each clause first tests whether the entity implements that interface, then
            // short-circuits, so the first denied base object ends the check. Kostenart has no
            // responsibility exemption. An entity that implements none of the four interfaces is
            // never denied.
            return (entity is IHasKostenart hasKostenart && IsDenied(hasKostenart.Kostenart?.AccessControlList, person))
                || (entity is IHasKostenstelle hasKostenstelle && hasKostenstelle.Kostenstelle != null && IsDeniedAndNotResponsible(hasKostenstelle.Kostenstelle, person))
                || (entity is IHasKostenträger hasKostenträger && hasKostenträger.Kostenträger != null && IsDeniedAndNotResponsible(hasKostenträger.Kostenträger, person))
                || (entity is IHasProjekt hasProjekt && hasProjekt.Projekt != null && IsDeniedAndNotResponsible(hasProjekt.Projekt, person));
        }

        /// <summary>
        /// These overloads take the base object itself. Except for Kostenart they include the
        /// responsibility test, so IsAllowed on a Projekt is true for its Verantwortlicher even
        /// when there is no access list.
        /// </summary>
        public static bool IsAllowed(this Kostenart kostenart, Person person, bool checkDenied = false)
            => IsAllowed(kostenart?.AccessControlList, person, checkDenied);

        public static bool IsAllowed(this Kostenstelle kostenstelle, Person person, bool checkDenied = false)
            => kostenstelle != null && IsAllowedOrResponsible(kostenstelle, person, checkDenied);

        public static bool IsAllowed(this Kostenträger kostenträger, Person person, bool checkDenied = false)
            => kostenträger != null && IsAllowedOrResponsible(kostenträger, person, checkDenied);

        public static bool IsAllowed(this Projekt projekt, Person person, bool checkDenied = false)
            => projekt != null && IsAllowedOrResponsible(projekt, person, checkDenied);

        /// <summary>
        /// These test the access list only, with no responsibility exemption, unlike
        /// IsKostenstelleDenied and its siblings.
        /// </summary>
        public static bool IsDenied(this Kostenart kostenart, Person person) => IsDenied(kostenart?.AccessControlList, person);

        public static bool IsDenied(this Kostenstelle kostenstelle, Person person) => IsDenied(kostenstelle?.AccessControlList, person);

        public static bool IsDenied(this Kostenträger kostenträger, Person person) => IsDenied(kostenträger?.AccessControlList, person);

        public static bool IsDenied(this Projekt projekt, Person person) => IsDenied(projekt?.AccessControlList, person);

        /// <summary>
        /// These are not extension methods; each delegates to IsWritableObject, which returns false
        /// for null.
        /// </summary>
        public static bool IsWritable(Kostenstelle kostenstelle, Person person) => IsWritableObject(kostenstelle, person);

        public static bool IsWritable(Kostenträger kostenträger, Person person) => IsWritableObject(kostenträger, person);

        public static bool IsWritable(Projekt projekt, Person person) => IsWritableObject(projekt, person);

        /// <summary>
        /// Responsible person, deputy, or ErweiterterZugriff on the object's access list.
        /// </summary>
        public static bool HasVollzugriffOrResponsible<T>(this T obj, Person person) where T : IResponsible, IAccessListControlled
            => obj != null && HasErweiterterZugriffOrIsResponsible(obj, person);

        /// <summary>
        /// Vollzugriff on the Kostenart's access list.
        /// </summary>
        public static bool HasVollzugriff(this Kostenart kostenart, Person person)
            => HasExtendedPermission(kostenart?.AccessControlList, person, ExtendedPermission.Vollzugriff);

        #endregion

        #region helpers

        /// <summary>
        /// The deputy counts only when StellvertreterId is set. Example: with VerantwortlicherId 7
        /// and StellvertreterId 12, persons 7 and 12 are responsible and nobody else is.
        /// </summary>
        private static bool IsResponsible(IResponsible obj, Person person)
            => obj.VerantwortlicherId == person.Id || (obj.StellvertreterId != null && obj.StellvertreterId == person.Id);

        /// <summary>
        /// A direct entry that matches PrincipalId grants access; with checkDenied, an entry whose
        /// Permission has the Deny bit is skipped. Any group that lists the person as an
        /// intermediate also grants access, and the Deny filter does not apply to groups. Null
        /// Persons or Groups count as empty, so an empty list grants nothing. Example: checkDenied
        /// is true, the direct entry is Deny and the person is in a group, so the result is true
        /// through the group.
        /// </summary>
        private static bool IsAllowed(AccessControlList acl, Person person, bool checkDenied)
        {
            return acl != null &&
                   ((acl.Persons?.Any(x => x.PrincipalId == person.Id && (!checkDenied || (x.Permission & PermissionAccess.Deny) != PermissionAccess.Deny)) ?? false) ||
                    (acl.Groups?.Any(g => g.Intermediates?.Any(x => x.PersonId == person.Id) ?? false) ?? false));
        }

        private static bool IsAllowedOrResponsible<T>(T obj, Person person, bool checkDenied) where T : IResponsible, IAccessListControlled
            => IsResponsible(obj, person) || IsAllowed(obj.AccessControlList, person, checkDenied);

        /// <summary>
        /// Every bit in permission must be set, either on the matching person entry or on the
        /// person's own intermediate entry within a group. Group membership alone is not enough.
        /// </summary>
        private static bool HasExtendedPermission(AccessControlList acl, Person person, ExtendedPermission permission)
        {
            return acl != null &&
                   ((acl.Persons?.Any(x => x.PrincipalId == person.Id && (x.ExtendedPermissions & permission) == permission) ?? false) ||
                    (acl.Groups?.Any(g => g.Intermediates?.Any(i => i.PersonId == person.Id && (i.ExtendedPermissions & permission) == permission) ?? false) ?? false));
        }

        private static bool HasErweiterterZugriffOrIsResponsible<T>(T obj, Person person) where T : IResponsible, IAccessListControlled
            => IsResponsible(obj, person) || HasExtendedPermission(obj.AccessControlList, person, ExtendedPermission.ErweiterterZugriff);

        /// <summary>
        /// Only direct person entries whose Permission equals Deny exactly count. A value that
        /// combines Deny with other bits is not matched here, and group entries are never
        /// consulted.
        /// </summary>
        private static bool IsDenied(AccessControlList acl, Person person)
            => acl != null && (acl.Persons?.Any(x => x.PrincipalId == person.Id && x.Permission == PermissionAccess.Deny) ?? false);

        private static bool IsDeniedAndNotResponsible<T>(T obj, Person person) where T : IResponsible, IAccessListControlled
            => !IsResponsible(obj, person) && IsDenied(obj.AccessControlList, person);

        /// <summary>
        /// The object is writable for the responsible person or deputy, for a direct entry whose
        /// Permission equals Write exactly, or for a member of a group whose CanWrite is set.
        /// </summary>
        private static bool IsWritableObject<T>(T obj, Person person) where T : IResponsible, IAccessListControlled
        {
            if (obj == null)
                return false;
            var acl = obj.AccessControlList;
            return IsResponsible(obj, person) ||
                   (acl != null &&
                    ((acl.Persons?.Any(x => x.PrincipalId == person.Id && x.Permission == PermissionAccess.Write) ?? false) ||
                     (acl.Groups?.Any(g => g.CanWrite && (g.Intermediates?.Any(x => x.PersonId == person.Id) ?? false)) ?? false)));
        }

        #endregion
    }
}
