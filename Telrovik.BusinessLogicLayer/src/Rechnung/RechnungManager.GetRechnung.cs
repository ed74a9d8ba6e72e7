/*
 * Builds the editor document for one Rechnung as seen by the current person. The filter loads the
 * DTO together with access data, and the current Prüfungsergebnisse are loaded once into an array.
 * That array is attached to the Rechnung and its Aufteilungen and reused for audit, write and
 * revert flags, for history and for escalation timing. Order matters: CanAudit must be set before
 * IsWritable and CanRevert read it, and Prüfung is replaced before the escalation branch inspects
 * it. The DTO is then wrapped with people, Steuerschlüssel, tags, duplicates and metadata.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Person = Telrovik.DataModels.Staff.Person;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels;
using Telrovik.Utils;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public partial class RechnungManager : ObjectManager<RechnungManager>
    {
        /// <summary>
        /// Throws EntityNotFoundException when the person-filtered query yields no row;
        /// SingleOrDefault also throws if more than one row matches the id.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
        public RechnungEditorDto GetRechnung(int id)
        {
            Person person = PersonProvider.CurrentPerson;

            // The person is passed so each intermediate carries HasFullAccessToAbteilung,
            // PrüfungInfo and a per-Aufteilung IsPermissioned flag, which the permission checks
            // below rely on.
            IEnumerable<RechnungFilter.RechnungIntermediate<RechnungDto>> rechnungQuery = rechnungFilter.GetRechnungDtos(rechnungRepository.All().WithId(id), person);

            RechnungFilter.RechnungIntermediate<RechnungDto> rechnungIntermediate = rechnungQuery.SingleOrDefault() ?? throw new EntityNotFoundException(typeof(Telrovik.DataModels.Rechnung.Rechnung), id);

            var rechnungDto = rechnungIntermediate.Rechnung;

            // AufteilungId is null for Rechnungsprüfungsergebnis, which is how results are later
            // split between the Rechnung and its Aufteilungen. AsEnumerable moves the cache lookup
            // into memory, and ToArray materialises once so every later use reads the same set.
            var ergebnisse = ergebnisRepository.GetCurrentErgebnisse(id)
                .Select(e => new { AufteilungId = e is Aufteilungsprüfungsergebnis ? (int?)(e as Aufteilungsprüfungsergebnis).AufteilungId : null, PrüfungId = e is Rechnungsprüfungsergebnis ? (e as Rechnungsprüfungsergebnis).RechnungsprüfungId : (e as Aufteilungsprüfungsergebnis).AufteilungsprüfungId, Dto = new PrüfungsergebnisDto { Comment = e.Comment, Date = e.Date, Id = e.Id, Person = new PersonListDto { Id = e.CheckedById, Nachname = e.CheckedBy.Nachname, PN = e.CheckedBy.PN, Titel = e.CheckedBy.Titel, Vorname = e.CheckedBy.Vorname }, Result = (Telrovik.BusinessObjects.Rechnung.PrüfungsergebnisResult)e.Result }, Ergebnis = e }).AsEnumerable().Select(e =>
                {
                    e.Dto.Prüfung = Mapper.Map<PrüfungInfo>(this.workflowDefinitionCache.GetPrüfung(e.PrüfungId));
                    return e;
                }).ToArray();

            // When the DTO has no Prüfung this stays null, so every later `is Rechnungsprüfung` or
            // `is Aufteilungsprüfung` test is false.
            var currentPrüfung = rechnungDto.Prüfung != null ? workflowDefinitionCache.GetPrüfung(rechnungDto.Prüfung.Id) : null;

            // Covers results on the Rechnung and on any Aufteilung and feeds the
            // ExcludePreviousAuditors checks.
            var userAlreadyAudited = ergebnisse.Any(e => e.Dto.Person.Id == person.Id);

            var tags = tagManager.GetAllActiveTags.Select(t => new { t.Scope, t.Name }).ToArray();

            // Groups transmitted Rechnungen with the same IdentNr by whether their IBAN matches,
            // giving at most two keys (true, false), or an empty array when none exist.
            var bankverbindungExists = rechnungRepository.All().Where(r => r.AnFiBuÜbermittelt && r.IdentNr == rechnungDto.IdentNr)?.GroupBy(r => r.IBAN == rechnungDto.IBAN).Select(g => (bool?)g.Key).ToArray();

            var doc = new RechnungEditorDto { People = staffManager.GetAllActivePeopleWithFunction<PersonWithAbteilungIdListDto>(Functions.Rechnungseingang).ToArray(), Steuerschlüssel = steuerschlüsselManager.Steuerschlüssels.ToArray() };
            doc.RechnungTags = tags.Where(t => t.Scope.HasFlag(TagScope.Rechnung)).Select(t => t.Name).ToArray();
            doc.AufteilungTags = tags.Where(t => t.Scope.HasFlag(TagScope.Aufteilung)).Select(t => t.Name).ToArray();
            doc.Duplicates = GetDuplicates(rechnungDto);
            // For a Reimbursement with an IBAN: keys [false] give false, [false, true] give true,
            // and an empty array gives null. Other payment methods also give null.
            doc.WasBankverbindungAlreadyUsed = rechnungDto.Zahlungsart == PaymentMethod.Reimbursement && !string.IsNullOrEmpty(rechnungDto.IBAN) && (bankverbindungExists?.Any() ?? false) ? (bankverbindungExists?.Any(e => e.GetValueOrDefault())) : default(bool?);
            doc.SetMetadata<RechnungEditorDto, RechnungDto>(typeof(Telrovik.DataModels.Rechnung.Rechnung));

            rechnungDto.Prüfungsergebnisse = ergebnisse.Where(e => e.AufteilungId == null).Select(e => e.Dto);

            foreach(var aufteilung in rechnungDto.Aufteilungen)
                aufteilung.Prüfungsergebnisse = ergebnisse.Where(e => e.AufteilungId == aufteilung.Id).Select(e => e.Dto);

            // Queries all results of the Rechnung, not only the current ones, so an earlier
            // Neustart still makes it read-only.
            var isReadonly = ergebnisRepository.All().ForRechnung(id).Any(e => e.Result == DataModels.Rechnung.PrüfungsergebnisResult.Neustart);

            var rechnungInfo = (new RechnungInfo(rechnungDto, workflowDefinitionCache, rechnungIntermediate.HasFullAccessToAbteilung, isReadonly));

            if(currentPrüfung is Rechnungsprüfung)
            {
                // After the membership check, the XOR handles both scopes. With scope All it is
                // true only when no Aufteilung lacks permission (true ^ false). With another scope
                // it needs at least one permissioned Aufteilung (false ^ true).
                rechnungDto.CanAudit = IsCurrentPersonInPrüfung(person.Id, currentPrüfung.Id, rechnungDto.Verantwortlicher?.Id, rechnungIntermediate.HasFullAccessToAbteilung, null, out bool skipChecks) && (skipChecks || (!currentPrüfung.RequireObjectPermissions || (rechnungIntermediate.PrüfungInfo.Scope == DataModels.Rechnung.AufteilungScope.All ^
                    rechnungIntermediate.Aufteilungen.Any(a => rechnungIntermediate.PrüfungInfo.Scope == DataModels.Rechnung.AufteilungScope.All ? !a.IsPermissioned : a.IsPermissioned)))) && (!currentPrüfung.ExcludePreviousAuditors || !userAlreadyAudited);
            }

            rechnungDto.IsAnyPrüfungOfRechnungFalse = rechnungInfo.Failed;
            rechnungDto.CanRestartOrRejectRechnung = rechnungInfo.CanBeRestartedOrRejected;

            // This is deferred over the array and re-evaluated on each Contains call in the loop.
            var aufteilungenWithErgebnisse = ergebnisse.Where(e => e.AufteilungId != null).Select(e => e.AufteilungId.Value).Distinct();

            foreach (var aufteilung in rechnungIntermediate.Aufteilungen)
            {
                // An Aufteilung becomes read-only once it has any current result or is deleted.
                aufteilung.Aufteilung.IsReadOnly = aufteilungenWithErgebnisse.Contains(aufteilung.Aufteilung.Id) || aufteilung.Aufteilung.IsDeleted;

                // Unlike the Rechnung-level check, this passes the Aufteilung's own
                // Verantwortlicher and tests only that Aufteilung's IsPermissioned.
                if (currentPrüfung is Aufteilungsprüfung)
                    aufteilung.Aufteilung.CanAudit = IsCurrentPersonInPrüfung(person.Id,
                        currentPrüfung.Id, rechnungDto.Verantwortlicher?.Id, rechnungIntermediate.HasFullAccessToAbteilung, aufteilung.Aufteilung.Verantwortlicher?.Id, out bool skipChecks)
                        && (skipChecks ||
                        !currentPrüfung.RequireObjectPermissions || aufteilung.IsPermissioned) && (!currentPrüfung.ExcludePreviousAuditors || !userAlreadyAudited);
            }

            rechnungDto.HasFullAccessToAbteilung = rechnungIntermediate.HasFullAccessToAbteilung;
            // The conditional wraps the whole OR chain: if any condition holds, the result is
            // RejectedInfo == null, otherwise false. Because && binds tighter, "no results and
            // RechnungenStarten" forms one alternative to the CanAudit checks.
            rechnungDto.IsWritable = person.Id == rechnungDto.Verantwortlicher?.Id || rechnungIntermediate.HasFullAccessToAbteilung || person.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten) ||
                    (rechnungDto.WorkflowStart == null && rechnungDto.Aufteilungen.Any(e => !e.IsDeleted && e.Verantwortlicher?.Id == person.Id) && (!ergebnisse.Any() && person.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStarten) || rechnungDto.CanAudit || rechnungDto.Aufteilungen.Any(a => a.CanAudit))) ? rechnungDto.RejectedInfo == null : false;

            // Overrides the value above: a Rückstellung whose Frist is open or in the future, a
            // failed Prüfung, or a transmission to FiBu always blocks writing.
            if((rechnungDto.RückstellungInfo != null && (rechnungDto.RückstellungInfo.Frist > System.DateTime.Now || rechnungDto.RückstellungInfo.Frist == null)) || rechnungDto.IsAnyPrüfungOfRechnungFalse || rechnungDto.AnFiBuÜbermittelt)
                rechnungDto.IsWritable = false;

            // This is the same function as in IsWritable, and it lets the person revert every
            // result.
            var isReadOnlySuperuser = person.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten);

            // Both arguments may be null; previousPrüfung is null-checked in every comparison
            // below.
            var previousPrüfung = workflowNavigator.GetPreviousPrüfung(currentPrüfung?.Id, rechnungIntermediate.PastPrüfungenInfo?.Select(p => p.Id));

            if (rechnungInfo.CanRevert)
            {
                var canAnyAufteilungBeAudited = rechnungDto.CanAudit || rechnungDto.Aufteilungen.Any(a => a.CanAudit);
                // A Rechnung-level result can be reverted by the superuser, by anyone who can
                // currently audit something, or by the author of a result in the previous Prüfung.
                foreach (var ergebnis in rechnungDto.Prüfungsergebnisse)
                    ergebnis.CanRevert = isReadOnlySuperuser || canAnyAufteilungBeAudited || ergebnisse.Any(e => (e.PrüfungId == previousPrüfung?.Id) && e.Dto.Person.Id == person.Id);

                foreach (var aufteilung in rechnungDto.Aufteilungen)
                    foreach (var ergebnis in aufteilung.Prüfungsergebnisse)
                    {
                        // Precedence groups the expression as (canAnyAufteilungBeAudited && no
                        // other person's result on the current Prüfung) || own result on the
                        // previous Prüfung.
                        var aufteilungErgebnisse = ergebnisse.Where(e => e.AufteilungId == aufteilung.Id);
                        // 1. Alle Ergebnisse der letzveränderten Prüfung müssen von der Person selbst stammen
                        // 2. Die aktuellste Prüfung wurde bereits vom gleichen Benutzer abgeschlossen
                        var canRevert = canAnyAufteilungBeAudited && !aufteilungErgebnisse.Any(e => e.PrüfungId == rechnungInfo.Prüfung.Id && !(e.Dto.Person.Id == person.Id)) || aufteilungErgebnisse.Any(e => e.PrüfungId == previousPrüfung?.Id && e.Dto.Person.Id == person.Id);
                        // During an Aufteilungsprüfung, the computed rule additionally needs this
                        // Aufteilung's CanAudit.
                        ergebnis.CanRevert = isReadOnlySuperuser || ((currentPrüfung is Aufteilungsprüfung) ? aufteilung.CanAudit && canRevert : canRevert);
                    }
            }

            // Only computed for non-rejected Rechnungen that still have a current Prüfung.
            if (rechnungDto.RejectedInfo == null && currentPrüfung != null)
                rechnungDto.MinimumNumberOfRemainingPrüfungen = workflowNavigator.GetMinimumNumberOfRemainingPrüfungen(currentPrüfung);

            // Passes only the ids of current results.
            SetHistoryItems(rechnungDto, ergebnisse.Select(e => e.Dto.Id));

            // Runs before the escalation block so the Prüfung checks there see the restart state.
            if (rechnungDto.Prüfung == null && !rechnungDto.AnFiBuÜbermittelt && rechnungDto.RejectedInfo == null && isReadonly)
                rechnungDto.Prüfung = PrüfungInfo.Restart;

            if(rechnungDto.GetCanHasEskalation() == true)
            {
                // Stays null in some branches; the call below then falls back to CreatedAt.
                DateTime? lastUpdate = null;
                if(rechnungDto.Prüfung != null)
                {
                    if(rechnungDto.Prüfung is RestartPrüfungInfo)
                    {
                        if(this.eskalationManager.eskalationCache.Value.OfType<PrüfungseskalationDto>().Any())
                        {
                            // For a restart, takes the newest date across all results of both
                            // subtypes, including non-current ones, but only when any
                            // Prüfungseskalation exists.
                            lastUpdate = ergebnisRepository.AllOfType<Rechnungsprüfungsergebnis>().Where(erg => erg.RechnungId == rechnungDto.Id).AsQueryable<Prüfungsergebnis>()
                                .Concat(ergebnisRepository.AllOfType<Aufteilungsprüfungsergebnis>().Where(erg => erg.AufteilungRechnungId == rechnungDto.Id))
                                .OrderByDescending(erg => erg.Date).FirstOrDefault()?.Date;
                        }
                    }
                    else if (rechnungDto.IsAnyPrüfungOfRechnungFalse)
                    {
                        // A failed Prüfung counts from the newest current result.
                        lastUpdate = ergebnisse.OrderByDescending(e => e.Dto.Date).First().Dto.Date;
                    }
                    else
                    {
                        // Ignores results of the current Prüfung. For example, results on day 1
                        // (Prüfung A) and day 3 (current Prüfung B) give day 1.
                        lastUpdate = ergebnisse?.Where(e => e.PrüfungId != rechnungDto.Prüfung?.Id)
                            .Select(e => (DateTime?)e.Dto.Date).OrderByDescending(e => e).FirstOrDefault() ?? rechnungDto.WorkflowStart; // Wenn es noch keine Ergebnisse gegeben hat, dann gilt der Workflowstart als letzte Update
                    }
                }
                // Skontogrenzen without Tage are dropped, and CreatedAt must have a value here.
                rechnungDto.Eskalation = eskalationManager.GetCurrentEskalation(rechnungDto.CreatedAt.Value, lastUpdate ?? rechnungDto.CreatedAt.Value, rechnungDto.Zahlungsfrist, rechnungDto.Skontogrenzen?.Where(s => s.Tage != null).Select(s => s.Tage.Value).ToArray());
            }
            
            // Dto is assigned before SetBaseObjects so that call works on the completed document.
            doc.Dto = rechnungDto;
            SetBaseObjects(doc);

            return doc;
        }

    }
}
