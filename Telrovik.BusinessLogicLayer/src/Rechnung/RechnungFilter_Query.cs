/*
 * Builds the invoice list for one person in two stages. GetRechnungPreviewDtos first turns the
 * base query into a query of Level1Intermediate rows, then passes that query on to GetIntermediate
 * together with the sort and limit arguments. The first stage only composes one expression tree.
 * AutoMapper's projections for the invoice and its splits are spliced in through LinqKit. Beside
 * them, the selector gathers per split the person's own access-list entries and group memberships
 * for the four cost objects, together with facts about the current and past audit steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LinqKit;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using AufteilungScope = Telrovik.DataModels.Rechnung.AufteilungScope;
using PermissionAccess = Telrovik.DataModels.Permission.PermissionAccess;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal partial class RechnungFilter
    {
        /// <summary>
        /// The invoices of the list, filtered by the person's permissions, sorted and limited like
        /// the list asks.
        /// </summary>
        public IEnumerable<RechnungIntermediate<RechnungDto>> GetRechnungPreviewDtos(IQueryable<DataModels.Rechnung.Rechnung> baseQuery, Person currentPerson, string sortPropertyName, bool ascending, int? maxCount)
        {
            // Stage one only projects: it keeps every invoice of baseQuery and adds no Where of
            // its own.
            var query = GetLevel1IntermediateQuery(baseQuery, currentPerson);

            // The sort property, direction and optional maxCount are passed unchanged to the
            // second stage, which also gets currentPerson.
            return GetIntermediate(query, currentPerson, sortPropertyName, ascending, maxCount);
        }

        /// <summary>
        /// Projects each invoice with the facts the permission filter needs: the person's entries in
        /// the access lists of the splits' cost objects, the current and past audit steps and
        /// whether the person takes part in them.
        /// </summary>
        private IQueryable<Level1Intermediate<RechnungDto>> GetLevel1IntermediateQuery(IQueryable<DataModels.Rechnung.Rechnung> baseQuery, Person currentPerson)
        {
            // Every comparison in the selector uses this captured integer, so the selector depends
            // on currentPerson only through it and through HasVollzugriffOrResponsible.
            var currentPersonId = currentPerson.Id;
            // These are the three levels each group check below chooses between. FullAccess
            // applies when a group containing the person carries the extended right (Vollzugriff
            // for the cost type, ErweiterterZugriff for the others). NormalAccess applies when the
            // person is only in some group of that list. None applies otherwise, including an
            // unset cost unit or project.
            var fullAccessGroup = Level1AufteilungIntermediate.GroupAccess.FullAccess;
            var normalAccessGroup = Level1AufteilungIntermediate.GroupAccess.NormalAccess;
            var noGroup = Level1AufteilungIntermediate.GroupAccess.None;
            // Both projections are fetched once per call and embedded through Invoke; the query
            // only becomes translatable after the Expand at the end replaces those calls.
            var rechnungProjection = GetProjection<DataModels.Rechnung.Rechnung, RechnungDto>();
            var aufteilungProjection = GetProjection<Aufteilung, AufteilungDto>();

            // PrüfungInfo is null when the invoice has no current audit step. Scope falls back to
            // AufteilungScope.Single for any step that is not a Rechnungsprüfung, and
            // CanAufteilungsverantwortlicherAudit is true only for an Aufteilungsprüfung that
            // allows it. RückstellungInfo exists only when RückstellungDatum is set. In each
            // permission, FirstOrDefault yields null when the person has no personal entry, and an
            // unset cost unit or project gives null and None. The cost type checks Vollzugriff and
            // has no responsible-person shortcut, while the other three check ErweiterterZugriff.
            Expression<Func<DataModels.Rechnung.Rechnung, Level1Intermediate<RechnungDto>>> selector = r => new Level1Intermediate<RechnungDto>
            {
                Rechnung = rechnungProjection.Invoke(r),
                HasFullAccessToAbteilung = r.Abteilung.HasVollzugriffOrResponsible(currentPerson),
                PrüfungInfo = r.Prüfung == null ? null : new PrüfungInfoIntermediate
                {
                    Id = r.Prüfung.Id,
                    IsCurrentPersonInPrüfung = r.Prüfung.ActualPersons.Any(p => p.Id == currentPersonId),
                    Scope = r.Prüfung is Rechnungsprüfung ? (r.Prüfung as Rechnungsprüfung).AufteilungScope : AufteilungScope.Single,
                    RequireObjectPermissions = r.Prüfung.RequireObjectPermissions,
                    CanAufteilungsverantwortlicherAudit = r.Prüfung is Aufteilungsprüfung && (r.Prüfung as Aufteilungsprüfung).CanAufteilungsverantwortlicherAudit,
                },
                PastPrüfungenInfo = r.PastPrüfungen.Select(p => new PrüfungInfoIntermediate
                {
                    Id = p.Id,
                    IsCurrentPersonInPrüfung = p.ActualPersons.Any(a => a.Id == currentPersonId),
                    Scope = p is Rechnungsprüfung ? (p as Rechnungsprüfung).AufteilungScope : AufteilungScope.Single,
                    RequireObjectPermissions = p.RequireObjectPermissions,
                    CanAufteilungsverantwortlicherAudit = p is Aufteilungsprüfung && (p as Aufteilungsprüfung).CanAufteilungsverantwortlicherAudit,
                }),
                RückstellungInfo = r.RückstellungDatum == null ? null : new RückstellungInfoIntermediate
                {
                    Kommentar = r.RückstellungKommentar,
                    Datum = r.RückstellungDatum,
                    Frist = r.RückstellungFrist,
                    Person = new PersonListDto { Id = r.RückstellungPerson.Id, Titel = r.RückstellungPerson.Titel, Vorname = r.RückstellungPerson.Vorname, Nachname = r.RückstellungPerson.Nachname, PN = r.RückstellungPerson.PN },
                },
                Zahlungsfrist = r.Zahlungsfrist,
                SkontogrenzenTage = r.Skontogrenzen.Select(s => s.Tage),
                WorkflowStart = r.WorkflowStart,
                ArchiveDataSerialized = r.ArchiveDataSerialized,
                Aufteilungen = r.Aufteilungen.Select(a => new Level1AufteilungIntermediate
                {
                    Aufteilung = aufteilungProjection.Invoke(a),
                    // Person entries come from the access lists; responsible persons of cost
                    // centres, cost objects and projects count as having full access.
                    KostenartPersonPermission = a.Kostenart.AccessControlList.Persons.Where(p => p.PrincipalId == currentPersonId)
                        .Select(p => new Level1AufteilungIntermediate.PermissionInfo
                        {
                            IsDenied = p.Permission == PermissionAccess.Deny,
                            HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.Vollzugriff) == ExtendedPermission.Vollzugriff
                        }).FirstOrDefault(),
                    KostenstellePersonPermission = a.Kostenstelle.VerantwortlicherId == currentPersonId || a.Kostenstelle.StellvertreterId == currentPersonId
                        ? new Level1AufteilungIntermediate.PermissionInfo { IsDenied = false, HasFullAccess = true }
                        : a.Kostenstelle.AccessControlList.Persons.Where(p => p.PrincipalId == currentPersonId)
                            .Select(p => new Level1AufteilungIntermediate.PermissionInfo
                            {
                                IsDenied = p.Permission == PermissionAccess.Deny,
                                HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff
                            }).FirstOrDefault(),
                    KostenträgerPersonPermission = a.Kostenträger == null ? null
                        : a.Kostenträger.VerantwortlicherId == currentPersonId || a.Kostenträger.StellvertreterId == currentPersonId
                            ? new Level1AufteilungIntermediate.PermissionInfo { IsDenied = false, HasFullAccess = true }
                            : a.Kostenträger.AccessControlList.Persons.Where(p => p.PrincipalId == currentPersonId)
                                .Select(p => new Level1AufteilungIntermediate.PermissionInfo
                                {
                                    IsDenied = p.Permission == PermissionAccess.Deny,
                                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff
                                }).FirstOrDefault(),
                    ProjektPersonPermission = a.Projekt == null ? null
                        : a.Projekt.VerantwortlicherId == currentPersonId || a.Projekt.StellvertreterId == currentPersonId
                            ? new Level1AufteilungIntermediate.PermissionInfo { IsDenied = false, HasFullAccess = true }
                            : a.Projekt.AccessControlList.Persons.Where(p => p.PrincipalId == currentPersonId)
                                .Select(p => new Level1AufteilungIntermediate.PermissionInfo
                                {
                                    IsDenied = p.Permission == PermissionAccess.Deny,
                                    HasFullAccess = (p.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff
                                }).FirstOrDefault(),
                    KostenartGroupAccess = a.Kostenart.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId) && (g.ExtendedPermissions & ExtendedPermission.Vollzugriff) == ExtendedPermission.Vollzugriff)
                        ? fullAccessGroup
                        : a.Kostenart.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId)) ? normalAccessGroup : noGroup,
                    KostenstelleGroupAccess = a.Kostenstelle.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId) && (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff)
                        ? fullAccessGroup
                        : a.Kostenstelle.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId)) ? normalAccessGroup : noGroup,
                    KostenträgerGroupAccess = a.Kostenträger == null ? noGroup
                        : a.Kostenträger.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId) && (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff)
                            ? fullAccessGroup
                            : a.Kostenträger.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId)) ? normalAccessGroup : noGroup,
                    ProjektGroupAccess = a.Projekt == null ? noGroup
                        : a.Projekt.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId) && (g.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff)
                            ? fullAccessGroup
                            : a.Projekt.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == currentPersonId)) ? normalAccessGroup : noGroup,
                }),
            };

            // Expand inlines the Invoke calls of the two projections, turning the selector into
            // one plain expression before it is applied to baseQuery.
            return Select(baseQuery, selector.Expand());
        }

        /// <summary>
        /// The projection AutoMapper uses for TSource to TDto, to be embedded in a query.
        /// </summary>
        private static Expression<Func<TSource, TDto>> GetProjection<TSource, TDto>()
        {
            // Asks AutoMapper's expression builder for the map expression of the type pair, with
            // no parameters and no members to expand. Single throws unless exactly one expression
            // comes back, and the cast throws if that expression is not a lambda from TSource to
            // TDto.
            return (Expression<Func<TSource, TDto>>)Mapper.ConfigurationProvider.ExpressionBuilder
                .GetMapExpression(typeof(TSource), typeof(TDto), null, new MemberInfo[0])
                .Single();
        }
    }
}
