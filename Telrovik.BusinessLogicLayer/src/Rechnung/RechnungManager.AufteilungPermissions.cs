using System;
using System.Collections.Generic;
using System.Linq;
using DelegateDecompiler;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.DataModels.Permission;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
    {
        #region Query

        /// <summary>
        /// Returns one tuple per split Id, invoice Id and person Id for each person who may see
        /// that split and holds the Rechnungseingang function.
        /// </summary>
        internal IEnumerable<(int Id, int RechnungId, int PersonId)> GetPersonIdsWithAufteilungPermissionedAndRechnungseingang(IQueryable<Telrovik.DataModels.Rechnung.Rechnung> baseQuery) {

            #region PERMISSIONS

            // Each list below stays an unexecuted query that is composed into the main query, so
            // no permission data is loaded separately.
            var kostenartPermissions = kostenartRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Persons.Select(p => new {
                    Id = k.Id,
                    PersonId = p.PrincipalId,
                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.Vollzugriff) == ExtendedPermission.Vollzugriff,
                    IsDenied = p.Permission == PermissionAccess.Deny
                })).Concat(kostenartRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Groups.SelectMany(g => g.Intermediates.Select(i => new {
                    Id = k.Id,
                    PersonId = i.PersonId,
                    HasFullAccess = (g.ExtendedPermissions & ExtendedPermission.Vollzugriff) == ExtendedPermission.Vollzugriff,
                    IsDenied = false
                }))));

            // Cost-centre rows have the same shape as the cost-type rows but mark full access by
            // ErweiterterZugriff instead of Vollzugriff. Group rows always carry IsDenied false,
            // so only a personal Deny entry can block. Being the centre's Verantwortlicher or
            // Stellvertreter is not in this list; the main query adds it directly to
            // HasFullAccess. IsPermissioned and IsDenied are separate Any checks, so a person with
            // a personal Deny and a group membership on the same centre is both. The Where still
            // drops that split, because denials are tested first.
            var kostenstellePermissions = kostenstelleRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Persons.Select(p => new {
                    Id = k.Id,
                    PersonId = p.PrincipalId,
                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = p.Permission == PermissionAccess.Deny
                })).Concat(kostenstelleRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Groups.SelectMany(g => g.Intermediates.Select(i => new {
                    Id = k.Id,
                    PersonId = i.PersonId,
                    HasFullAccess = (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = false
                }))));

            // Cost-unit rows follow the cost-centre pattern. A split may have no cost unit:
            // HasFullAccess is guarded by KostenträgerId.HasValue, and in the rule an unset cost
            // unit neither needs to be permitted nor can grant full access. Example: the cost type
            // is permitted, and the person is Stellvertreter of the split's cost unit. The unit's
            // HasFullAccess then grants the split whatever the cost centre and project say, unless
            // one of them denies it.
            var kostenträgerPermissions = kostenträgerRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Persons.Select(p => new {
                    Id = k.Id,
                    PersonId = p.PrincipalId,
                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = p.Permission == PermissionAccess.Deny
                })).Concat(kostenträgerRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Groups.SelectMany(g => g.Intermediates.Select(i => new {
                    Id = k.Id,
                    PersonId = i.PersonId,
                    HasFullAccess = (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = false
                }))));

            // Project rows close the set. Take a split with a permitted cost type, a permitted
            // cost centre, no cost unit, and a project where the person has only a normal group
            // entry: it passes, because a project is set and every set object is permitted. Change
            // only the project to one where the person has no entry and is not responsible: the
            // last branch fails. That split then passes only if the cost type, cost centre or
            // project grants full access.
            var projektPermissions = projektRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Persons.Select(p => new {
                    Id = k.Id,
                    PersonId = p.PrincipalId,
                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = p.Permission == PermissionAccess.Deny
                })).Concat(projektRepository
                .AllWithoutPermissions(DeletedScope.Include)
                .SelectMany(k => k.AccessControlList.Groups.SelectMany(g => g.Intermediates.Select(i => new {
                    Id = k.Id,
                    PersonId = i.PersonId,
                    HasFullAccess = (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff,
                    IsDenied = false
                }))));

            #endregion

            // The access rule, applied per person and split: any explicit denial on the cost type,
            // cost centre, cost unit or project drops the row. Otherwise, full access on the cost
            // type grants it alone; else the cost type must be permitted and either one of the
            // other three grants full access, or the cost centre is permitted plus at least one
            // cost unit or project is set and every one that is set is permitted. A split with
            // only a cost type and cost centre, both merely permitted, is therefore not granted.
            return baseQuery
                .SelectMany(r => r.Prüfung.ActualPersons
                    .SelectMany(p => r.CurrentAufteilungen
                        .Select(a => new {
                            RechnungId = r.Id,
                            Person = p,
                            Id = a.Id,
                            KostenartId = a.KostenartId,
                            KostenstelleId = a.KostenstelleId,
                            KostenträgerId = a.KostenträgerId,
                            ProjektId = a.ProjektId,
                            Kostenart = new {
                                IsPermissioned = kostenartPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenartId && !e.IsDenied),
                                IsDenied = kostenartPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenartId && e.IsDenied),
                                HasFullAccess = kostenartPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenartId && e.HasFullAccess)
                            },
                            Kostenstelle = new {
                                IsPermissioned = kostenstellePermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenstelleId && !e.IsDenied),
                                IsDenied = kostenstellePermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenstelleId && e.IsDenied),
                                HasFullAccess = a.Kostenstelle.VerantwortlicherId == p.Id ||
                                                a.Kostenstelle.StellvertreterId == p.Id ||
                                                kostenstellePermissions.Any(e => e.PersonId == p.Id &&
                                                    e.Id == a.KostenstelleId && e.HasFullAccess)
                            },
                            Kostenträger = new {
                                IsPermissioned = kostenträgerPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenträgerId && !e.IsDenied),
                                IsDenied = kostenträgerPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.KostenträgerId && e.IsDenied),
                                HasFullAccess = a.KostenträgerId.HasValue &&
                                                (a.Kostenträger.VerantwortlicherId == p.Id ||
                                                 a.Kostenträger.StellvertreterId == p.Id ||
                                                 kostenträgerPermissions.Any(e => e.PersonId == p.Id &&
                                                     e.Id == a.KostenträgerId && e.HasFullAccess))
                            },
                            Projekt = new {
                                IsPermissioned = projektPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.ProjektId && !e.IsDenied),
                                IsDenied = projektPermissions.Any(e => e.PersonId == p.Id &&
                                    e.Id == a.ProjektId && e.IsDenied),
                                HasFullAccess = a.ProjektId.HasValue &&
                                                (a.Projekt.VerantwortlicherId == p.Id ||
                                                 a.Projekt.StellvertreterId == p.Id ||
                                                 projektPermissions.Any(e => e.PersonId == p.Id &&
                                                     e.Id == a.ProjektId && e.HasFullAccess))
                            }
                        })
                        .Where(a => !a.Kostenart.IsDenied && !a.Kostenstelle.IsDenied &&
                                    !a.Kostenträger.IsDenied && !a.Projekt.IsDenied &&
                                    (a.Kostenart.HasFullAccess ||
                                     (a.Kostenart.IsPermissioned &&
                                      (a.Kostenstelle.HasFullAccess || a.Kostenträger.HasFullAccess ||
                                       a.Projekt.HasFullAccess ||
                                       ((a.KostenträgerId.HasValue || a.ProjektId.HasValue) &&
                                        a.Kostenstelle.IsPermissioned &&
                                        (!a.KostenträgerId.HasValue || a.Kostenträger.IsPermissioned) &&
                                        (!a.ProjektId.HasValue || a.Projekt.IsPermissioned))))))))
                .Select(e => new { e.Id, e.RechnungId, e.Person })
                .Decompile()
                .AsEnumerable()
                .Where(e => e.Person.SatisfiesFunction(Functions.Rechnungseingang))
                .Select(e => (e.Id, e.RechnungId, e.Person.Id));
        }

        #endregion
    }
}
