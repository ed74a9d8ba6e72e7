/*
 * Builds the invoice list for the current person in three stages. First it narrows a database
 * query of Rechnungen with the date, creditor, responsibility, deferral, auditor, result and
 * Prüfung filters from the query object. Then it loads the preview DTOs, all current
 * Prüfungsergebnisse, the people directory and the restart dates. Finally it fills each preview
 * with its results, audit rights, restart marker and escalation, applies the in-memory filters,
 * and attaches the workflow's Prüfungen and, for permitted users, the last import error.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using LinqKit;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Rechnung;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using PrüfungsergebnisResult = Telrovik.DataModels.Rechnung.PrüfungsergebnisResult;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    partial class RechnungManager
    {
        /// <summary>
        /// Retrieves the rechnungen from database that matches the specified query.
        /// <param name="minDate">Optional minimum value for the creation date of the returned rechnungen.</param>
        /// <param name="maxDate">Optional maximum value for the creation date of the returned rechnungen.</param>
        /// </summary>
        [RequiredFunction(FunctionConstants.Rechnungseingang)]
        public RechnungListDto GetRechnungen(RechnungListQuery rechnungListQuery, string sortPropertyName = null, bool ascending = true, int? maxCount = null, DateTime? minDate = null, DateTime? maxDate = null)
        {
            // The import is started before anything is read, ahead of the LastImportException
            // check at the end of the method.
            StartImportRechnungen();

            var currentPerson = PersonProvider.CurrentPerson;
            // The id is held in a local so that the query lambdas below compare against a plain
            // int rather than a property of the person object.
            var currentPersonId = currentPerson.Id;
            //If not objectPermission needed for e. g. the Links on the rechnungDetailPage
            currentPerson.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigen);
            // A null PrüfungenIds list becomes an empty array, so the Prüfung filter block further
            // down is skipped instead of failing.
            var prüfungenIds = rechnungListQuery.PrüfungenIds?.ToArray() ?? new int[0];

            // The list starts from All(), while the restart lookup further down reads
            // AllWithoutPermissions().
            var baseQuery = rechnungRepository.All();

            //Filter performance improvment
            if (minDate.HasValue && maxDate.HasValue)
            {
                // minDate is inclusive and maxDate exclusive. For example, minDate 1.3. and
                // maxDate 1.4. keep every Rechnung created in March, and a Rechnung created
                // exactly at 1.4. 00:00 is dropped.
                baseQuery = baseQuery.Where(r => r.CreatedAt >= minDate.Value && r.CreatedAt < maxDate.Value);
            }
            else if (minDate.HasValue)
            {
                baseQuery = baseQuery.Where(r => r.CreatedAt >= minDate.Value);
            }
            else if (maxDate.HasValue)
            {
                baseQuery = baseQuery.Where(r => r.CreatedAt < maxDate.Value);
            }

            // This is only a coarse pre-filter. The real audit right is computed per preview
            // further down and filtered again on CanAudit near the end.
            if (rechnungListQuery.CanAudit)
            {
                //If prüfung is not finished no audit should be possible
                //therefore this is performance improvment to just check for prüfung not finished
                baseQuery = baseQuery.Where(r => r.PrüfungId.HasValue);
            }


            if (rechnungListQuery.KreditorNumber != null)
            {
                // The creditor number from the query is compared with the Rechnung's IdentNr.
                baseQuery = baseQuery.Where(r => r.IdentNr == rechnungListQuery.KreditorNumber.Value);
            }

            if (rechnungListQuery.ResponsibleOnly)
            {
                // A Rechnung counts as the person's own if they are its Verantwortlicher or the
                // Verantwortlicher of any of its current Aufteilungen.
                baseQuery = baseQuery.Where(r => r.VerantwortlicherId == currentPersonId || r.CurrentAufteilungen.Any(a => a.VerantwortlicherId == currentPersonId));
            }

            if (rechnungListQuery.DeferredOnly)
            {
                // A Rechnung counts as deferred when it has a RückstellungDatum and its deadline
                // is either unset or still later than now.
                baseQuery = baseQuery.Where(r => r.RückstellungDatum != null && (r.RückstellungFrist == null || r.RückstellungFrist.Value > DateTime.Now));
            }
            if (rechnungListQuery.AuditorId != null)
            {
                // If the Rechnung or any current Aufteilung has a PassedWithRemark result, only
                // results dated after the latest such result count; otherwise every result counts.
                // Example: PassedWithRemark on day 3 with the auditor's checks on day 2 and day 5
                // matches because of day 5; with only the day 2 check it does not match.
                baseQuery = baseQuery.Where(r =>
                    r.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark) || r.CurrentAufteilungen.Any(a =>
                        a.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark))
                        ? r.Ergebnisse.Where(erg => erg.Date >
                                                    r.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(
                                                        r.CurrentAufteilungen
                                                            .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark))
                                                            .Select(e => e.Date)).Max())
                            .Any(e => e.CheckedById == rechnungListQuery.AuditorId) || r.CurrentAufteilungen
                            .SelectMany(a => a.Ergebnisse)
                            .Where(erg => erg.Date > r.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(r.CurrentAufteilungen
                                .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark)).Select(e => e.Date)).Max()).Any(e => e.CheckedById == rechnungListQuery.AuditorId)
                        : r.Ergebnisse.Any(e => e.CheckedById == rechnungListQuery.AuditorId) || r.CurrentAufteilungen
                            .Any(a => a.Ergebnisse.Any(e => e.CheckedById == rechnungListQuery.AuditorId)));
            }

            if (rechnungListQuery.PassedPrüfungenIds?.Any() ?? false)
            {
                // This uses the same time window as the auditor filter. Rechnung-level results are
                // matched by RechnungsprüfungId and Aufteilung-level results by
                // AufteilungsprüfungId against PassedPrüfungenIds.
                baseQuery = baseQuery.Where(r => (r.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark) ||
                                                  r.CurrentAufteilungen.Any(a => a.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark))
                                                      ? r.Ergebnisse.Where(erg => erg.Date > r.Ergebnisse
                                                                                      .Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(
                                                                                          r.CurrentAufteilungen
                                                                                              .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark))
                                                                                              .Select(e => e.Date)).Max())
                                                          .Any(e => rechnungListQuery.PassedPrüfungenIds.Contains(e.RechnungsprüfungId)) || r.CurrentAufteilungen
                                                          .SelectMany(a => a.Ergebnisse)
                                                          .Where(erg => erg.Date >
                                                                        r.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(r.CurrentAufteilungen
                                                                            .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark)).Select(e => e.Date))
                                                                            .Max()).Any(e => rechnungListQuery.PassedPrüfungenIds.Contains(e.AufteilungsprüfungId))
                                                      : r.Ergebnisse.Any(e => rechnungListQuery.PassedPrüfungenIds.Contains(e.RechnungsprüfungId)) || r.CurrentAufteilungen.Any(a =>
                                                          a.Ergebnisse.Any(e => rechnungListQuery.PassedPrüfungenIds.Contains(e.AufteilungsprüfungId)))));
            }

            if (rechnungListQuery.Prüfungsergebnis != null)
            {
                // This uses the same window again, comparing Result with the requested value after
                // casting it to the data-model enum.
                baseQuery = baseQuery.Where(r => r.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark) ||
                                                 r.CurrentAufteilungen.Any(a => a.Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.PassedWithRemark))
                    ? r.Ergebnisse.Where(erg => erg.Date > r.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(r.CurrentAufteilungen
                            .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark)).Select(e => e.Date)).Max())
                        .Any(e => e.Result == (PrüfungsergebnisResult) rechnungListQuery.Prüfungsergebnis.Value) || r.CurrentAufteilungen
                        .SelectMany(a => a.Ergebnisse)
                        .Where(erg => erg.Date > r.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark).Select(e => e.Date).Concat(r.CurrentAufteilungen
                            .SelectMany(a => a.Ergebnisse.Where(e => e.Result == PrüfungsergebnisResult.PassedWithRemark)).Select(e => e.Date)).Max())
                        .Any(e => e.Result == (PrüfungsergebnisResult) rechnungListQuery.Prüfungsergebnis.Value)
                    : r.Ergebnisse.Any(e => e.Result == (PrüfungsergebnisResult) rechnungListQuery.Prüfungsergebnis.Value) || r.CurrentAufteilungen.Any(a =>
                        a.Ergebnisse.Any(e => e.Result == (PrüfungsergebnisResult) rechnungListQuery.Prüfungsergebnis.Value)));
            }

            if (prüfungenIds.Any())
            {
                // Each selected id adds one predicate, and the predicates are ORed together, so a
                // Rechnung matching any selected entry passes.
                var predicates = new List<Expression<Func<Telrovik.DataModels.Rechnung.Rechnung, bool>>>();

                if (prüfungenIds.Contains(-1))
                {
                    // This selects Rechnungen with no current Prüfung that are neither transmitted
                    // to FiBu nor rejected.
                    predicates.Add(r => r.PrüfungId == null && !r.AnFiBuÜbermittelt && r.RejectedAt == null);
                }

                if (prüfungenIds.Contains(-2))
                {
                    // Because && binds tighter than ||, this reads as (no Prüfung and transmitted)
                    // or rejected, so rejected Rechnungen match regardless of Prüfung.
                    predicates.Add(r => r.PrüfungId == null && r.AnFiBuÜbermittelt || r.RejectedAt != null);
                }

                // abgelehnt
                if (prüfungenIds.Contains(-3))
                {
                    predicates.Add(r => r.RejectedAt != null);
                }

                // Transfered to AnFu-Bu
                if (prüfungenIds.Contains(-5))
                {
                    predicates.Add(r => r.AnFiBuÜbermittelt);
                }

                //endbestätigt
                if (prüfungenIds.Contains(-6))
                {
                    // The newest result across the Rechnung and its current Aufteilungen, ordered
                    // by Date, must be Richtig, and the Rechnung must not be rejected.
                    predicates.Add(r => r.RejectedAt == null && r.Ergebnisse.Cast<Prüfungsergebnis>()
                        .Concat(r.CurrentAufteilungen.SelectMany(a => a.Ergebnisse))
                        .OrderByDescending(erg => erg.Date)
                        .FirstOrDefault().Result == PrüfungsergebnisResult.Richtig);
                }

                //intern
                foreach (var id in prüfungenIds.Where(i => i > 0))
                {
                    // id should be of type int
                    predicates.Add(r => r.PrüfungId == id && r.RejectedAt == null);
                }

                // Aggregate without a seed folds the list pairwise. For example, [p1, p2, p3]
                // becomes (p1 or p2) or p3.
                baseQuery = baseQuery.Where(predicates.Aggregate(PredicateBuilder.Or));

            }

            ///Notwendig, da der baseQuery durch die Decompilierungsvorgänge zu breit deklariert ist.
            baseQuery = baseQuery.DecompileOnce();

            // The previews are sorted and capped by the filter, then materialised. Their
            // Aufteilungen are copied into arrays so that both loops over Aufteilungen below work
            // on the same objects.
            var rech = rechnungFilter.GetRechnungPreviewDtos(baseQuery, currentPerson, sortPropertyName, ascending, maxCount)
                .ToArray()
                .Select(e => new
                {
                    Aufteilungen = e.Aufteilungen.ToArray(),
                    e.HasFullAccessToAbteilung,
                    e.PrüfungInfo,
                    e.Rechnung,
                    e.Zahlungsfrist,
                    e.SkontogrenzenTage,
                    e.WorkflowStart
                })
                .ToArray();

            // This lookup is keyed by person Id and resolves CheckedById into the person shown
            // with each result. ToDictionary throws if an Id occurs twice.
            var people = staffManager.People.ToList<PersonListDto>().ToDictionary(e => e.Id);

            // The first projection describes Rechnung-level results, whose AufteilungId is null.
            // The second describes Aufteilung-level results, whose AufteilungId is set. The
            // subquery keeps only results of Rechnungen in baseQuery, and the grouping then runs
            // in memory, keyed by Rechnung id.
            var rechnungErgebnisse = RechnungExtensions.GetCurrentErgebnisse(ergebnisRepository,
                    e => new
                    {
                        RechnungId = e.RechnungId,
                        AufteilungId = (int?) null,
                        PrüfungId = e.RechnungsprüfungId,
                        CheckedById = e.CheckedById,
                        Dto = new PrüfungsergebnisDto()
                        {
                            Comment = e.Comment,
                            Date = e.Date,
                            Id = e.Id,
                            Result = (Telrovik.BusinessObjects.Rechnung.PrüfungsergebnisResult) e.Result
                        }
                    },
                    e => new
                    {
                        RechnungId = e.AufteilungRechnungId,
                        AufteilungId = (int?) e.AufteilungId,
                        PrüfungId = e.AufteilungsprüfungId,
                        CheckedById = e.CheckedById,
                        Dto = new PrüfungsergebnisDto()
                        {
                            Comment = e.Comment,
                            Date = e.Date,
                            Id = e.Id,
                            Result = (Telrovik.BusinessObjects.Rechnung.PrüfungsergebnisResult) e.Result
                        }
                    },
                    null)
                .Where(e => baseQuery.Any(r => r.Id == e.RechnungId))
                .AsEnumerable()
                .GroupBy(e => e.RechnungId)
                .ToDictionary(g => g.Key, g => g.Select(e => e));


            // This collects the date of every result, of both kinds, per Rechnung id. It stays a
            // query and is only consumed by the join below.
            var rechnungTransfersCreationDates = ergebnisRepository.AllOfType<Rechnungsprüfungsergebnis>().Select(e => new
                {
                    Id = e.RechnungId,
                    Date = e.Date
                })
                .Concat(ergebnisRepository.AllOfType<Aufteilungsprüfungsergebnis>().Select(e => new
                {
                    Id = e.AufteilungRechnungId,
                    Date = e.Date
                }))
                .GroupBy(g => g.Id);
            // The join keeps only unstarted Rechnungen that already have results and maps each to
            // its latest result date. Rechnungen without any result are absent, so they do not
            // count as restarted.
            var restartedRechnungen = rechnungRepository.AllWithoutPermissions()
                .Where(r => r.PrüfungId == null && !r.AnFiBuÜbermittelt && r.RejectedAt == null)
                .Join(rechnungTransfersCreationDates, r => r.Id, e => e.Key, (r, e) => e)
                .ToDictionary(e => e.Key, e => e.Max(x => x.Date));

            // Each preview gets its current results, its audit rights and its escalation, decided
            // as in GetRechnung.
            var previews = rech.Select(e =>
            {
                // The projection is lazy: it and the filters below run only once, when
                // previews.ToArray() builds the DTO.
                var rechnung = e.Rechnung;
                rechnung.HasFullAccessToAbteilung = e.HasFullAccessToAbteilung;

                // A Rechnung with no current results gets an empty array here.
                var ergebnisse = rechnungErgebnisse.Where(r => r.Key == rechnung.Id).SelectMany(r => r.Value).ToArray();
                foreach (var ergebnis in ergebnisse)
                {
                    // A checker missing from the people lookup leaves Person null rather than
                    // throwing.
                    ergebnis.Dto.Person = people.TryGetValue(ergebnis.CheckedById, out var person) ? person : null;
                    ergebnis.Dto.Prüfung = Mapper.Map<PrüfungInfo>(workflowDefinitionCache.GetPrüfung(ergebnis.PrüfungId));
                }
                // Results are split by AufteilungId: null goes to the Rechnung, and a matching id
                // goes to that Aufteilung.
                rechnung.Prüfungsergebnisse = ergebnisse.Where(r => r.AufteilungId == null).Select(r => r.Dto).ToArray();
                foreach (var aufteilung in e.Aufteilungen)
                    aufteilung.Aufteilung.Prüfungsergebnisse = ergebnisse.Where(r => r.AufteilungId == aufteilung.Aufteilung.Id).Select(r => r.Dto).ToArray();
                // The flag covers results of both the Rechnung and its Aufteilungen and later
                // decides which date drives the escalation.
                rechnung.IsAnyPrüfungOfRechnungFalse = ergebnisse.Any(r => r.Dto.Result == Telrovik.BusinessObjects.Rechnung.PrüfungsergebnisResult.Falsch);

                // Audit rights are computed only for Rechnungen that are not rejected and have a
                // current Prüfung; all others keep the values the filter produced.
                if (rechnung.RejectedInfo == null && e.PrüfungInfo != null)
                {
                    var prüfung = workflowDefinitionCache.GetPrüfung(e.PrüfungInfo.Id);
                    // This counts any current result by the person, at Rechnung or Aufteilung
                    // level, for the ExcludePreviousAuditors rule.
                    var userAlreadyAudited = ergebnisse.Any(r => r.CheckedById == currentPersonId);
                    // A Rechnungsprüfung grants the right on the whole Rechnung; any other Prüfung
                    // grants it per non-deleted Aufteilung.
                    if (prüfung is Rechnungsprüfung)
                    {
                        // With scope All, the XOR is All ^ any(not permissioned), which is true
                        // only if every Aufteilung is permissioned. Otherwise it is false ^
                        // any(permissioned), which needs at least one. Example: scope All with
                        // [true, false] gives true ^ true = false. skipChecks bypasses this test.
                        rechnung.CanAudit = IsCurrentPersonInPrüfung(currentPersonId, prüfung.Id, rechnung.Verantwortlicher?.Id, e.HasFullAccessToAbteilung, null, out bool skipChecks)
                            && (skipChecks || !prüfung.RequireObjectPermissions || (e.PrüfungInfo.Scope == DataModels.Rechnung.AufteilungScope.All ^
                                e.Aufteilungen.Any(a => e.PrüfungInfo.Scope == DataModels.Rechnung.AufteilungScope.All ? !a.IsPermissioned : a.IsPermissioned)))
                            && (!prüfung.ExcludePreviousAuditors || !userAlreadyAudited);
                    }
                    else
                    {
                        // Each Aufteilung passes its own Verantwortlicher and is checked only
                        // against its own permission flag.
                        foreach (var aufteilung in e.Aufteilungen.Where(a => !a.Aufteilung.IsDeleted))
                            aufteilung.Aufteilung.CanAudit = IsCurrentPersonInPrüfung(currentPersonId, prüfung.Id, rechnung.Verantwortlicher?.Id, e.HasFullAccessToAbteilung, aufteilung.Aufteilung.Verantwortlicher?.Id, out bool skipChecks)
                                && (skipChecks || !prüfung.RequireObjectPermissions || aufteilung.IsPermissioned)
                                && (!prüfung.ExcludePreviousAuditors || !userAlreadyAudited);
                    }
                }

                // The same condition as the restart query is checked on the DTO, plus the
                // requirement that the Rechnung has earlier results.
                var isRestarted = rechnung.Prüfung == null && !rechnung.AnFiBuÜbermittelt && rechnung.RejectedInfo == null && restartedRechnungen.ContainsKey(rechnung.Id);
                if (isRestarted)
                    rechnung.Prüfung = PrüfungInfo.Restart;

                if (rechnung.GetCanHasEskalation())
                {
                    // The reference date for the escalation is chosen as follows. A restarted
                    // Rechnung uses its latest result date. If any result is Falsch, the latest
                    // result date is used. Otherwise the latest result outside the current Prüfung
                    // is used, falling back to WorkflowStart and then to CreatedAt.
                    var lastUpdate = isRestarted
                        ? restartedRechnungen[rechnung.Id]
                        : rechnung.IsAnyPrüfungOfRechnungFalse
                            ? ergebnisse.Max(r => (DateTime?)r.Dto.Date)
                            : ergebnisse.Where(r => r.PrüfungId != rechnung.Prüfung?.Id).Max(r => (DateTime?)r.Dto.Date) ?? e.WorkflowStart;
                    // CreatedAt.Value throws if the preview carries no creation date.
                    rechnung.Eskalation = eskalationManager.GetCurrentEskalation(rechnung.CreatedAt.Value, lastUpdate ?? rechnung.CreatedAt.Value, e.Zahlungsfrist, e.SkontogrenzenTage?.ToArray());
                }

                return (RechnungPreviewDto)rechnung;
            });

            if (rechnungListQuery.WithEskalationOnly)
            {
                // This filter sees the escalation computed above, so it cannot be pushed into the
                // database query.
                previews = previews.Where(r => r.Eskalation != null);
            }

            if (rechnungListQuery.CanAudit)
            {
                // This is the second stage of the CanAudit filter: the Rechnung or at least one
                // Aufteilung must now be auditable by the person.
                previews = previews.Where(r => r.CanAudit || r.Aufteilungen.Any(a => a.CanAudit));
            }

            // Without a valid workflow the list is still returned, with an empty set of Prüfungen.
            IEnumerable<PrüfungInfo> prüfungen = new PrüfungInfo[0];

            try
            {
                prüfungen = workflowDefinitionCache.Current.Prüfungen.MapTo<PrüfungInfo>();
            }
            catch (NoValidWorkflowException)
            {
            }

            var dto = new RechnungListDto()
            {
                Objects = previews.ToArray(),
                Prüfungen = prüfungen
            };

            // The last import error is shown only to people allowed to start Rechnungen, and only
            // if one was recorded.
            if (currentPerson.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStarten) && LastImportException != null)
            {
                var info = new ErrorInfo(LastImportException)
                {
                    AdditionalData = new Dictionary<string, object>()
                };

                if (LastImportException is DtoValidationException dtoException)
                {
                    foreach (var error in dtoException.Errors)
                    {
                        // Validation messages are keyed by property name. Dictionary.Add throws if
                        // a property name repeats or equals "ArchiveData".
                        info.AdditionalData.Add(error.PropertyName, error.Message);
                    }
                }

                if (LastImportArchiveData != null)
                {
                    info.AdditionalData.Add("ArchiveData", LastImportArchiveData.ToString());
                }

                dto.ImportError = info;
            }

            return dto;
        }
    }
}
