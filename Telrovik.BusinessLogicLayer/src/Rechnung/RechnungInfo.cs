/*
 * Collects an invoice's workflow state into a private snapshot: whether it was sent to FiBu,
 * rejection, deferral, current Prüfung, responsible persons and check results. One of three
 * constructors builds the snapshot, either from a preview DTO or from the database. The snapshot
 * does not change after construction, but the permission properties read
 * PersonProvider.CurrentPerson on each access, so their answers follow the person current at call
 * time. Expect returns a fluent RechnungInfoAssertion that collects expectations; its Assert()
 * then checks them in a fixed order and throws a specific exception on the first one that fails.
 */
using Telrovik.BusinessObjects.Rechnung;
using static Telrovik.Shared.Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions;
using static Telrovik.Shared.Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Telrovik.BusinessLogicLayer.Base;
    using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
    using Telrovik.DataModels.Rechnung;
    using Telrovik.DataModels;
    using Telrovik.DataModels.Controlling.Common;
    using Telrovik.Repository;
    using Telrovik.Shared;
    using Prüfung = DataModels.Rechnung.Prüfung;

    internal sealed class RechnungInfo
    {
        /// <summary>
        /// Results come from the DTO itself: the invoice's own Prüfungsergebnisse get AufteilungId
        /// null, and each Aufteilung's results get that split's id. The aufteilungId field stays
        /// null, so HasErgebnisForPrüfung matches only invoice-level results.
        /// AufteilungVerantwortlicherId is never set here and stays null, so the split-responsible
        /// branch of HasDynamicPermission cannot match.
        /// </summary>
        public RechnungInfo(RechnungPreviewDto rechnungDto, WorkflowDefinitionCache cache, bool hasFullAccessToKSt, bool isRestarted)
        {
            this.cache = cache;

            // The result sequence is lazy and is never materialised. Every later enumeration, such
            // as AnyPrüfungFalse, IsPreviousAuditor or HasErgebnis, re-runs the projections and
            // the cache.GetPrüfung lookups. A null result list counts as empty.
            var ergebnisse = (rechnungDto.Prüfungsergebnisse?.Select(e => new RechnungInfoData.ErgebnisInfo
            {
                Id = e.Id,
                AufteilungId = null,
                CheckedById = e.Person.Id,
                Prüfung = cache.GetPrüfung(e.Prüfung.Id),
                Result = (PrüfungsergebnisResult)e.Result,
            }) ?? Array.Empty<RechnungInfoData.ErgebnisInfo>())
                .Concat(rechnungDto.Aufteilungen.SelectMany(a => a.Prüfungsergebnisse?.Select(e => new RechnungInfoData.ErgebnisInfo
                {
                    Id = e.Id,
                    AufteilungId = a.Id,
                    CheckedById = e.Person.Id,
                    Prüfung = cache.GetPrüfung(e.Prüfung.Id),
                    Result = (PrüfungsergebnisResult)e.Result,
                }) ?? Array.Empty<RechnungInfoData.ErgebnisInfo>()));

            this.data = new RechnungInfoData
            {
                AnFiBuÜbermittelt = rechnungDto.AnFiBuÜbermittelt,
                ModifiedAt = rechnungDto.ModifiedAt,
                ModifiedBy = rechnungDto.ModifiedBy,
                Ergebnisse = ergebnisse,
                IsRestarted = isRestarted,
                Prüfung = rechnungDto.Prüfung == null ? null : cache.GetPrüfung(rechnungDto.Prüfung.Id),
                RejectedAt = rechnungDto.RejectedInfo?.Datum,
                RejectedBy = rechnungDto.RejectedInfo?.Person,
                RückstellungInfo = rechnungDto.RückstellungInfo,
                VerantwortlicherId = rechnungDto.Verantwortlicher?.Id,
                AbteilungHasVollzugriff = hasFullAccessToKSt,
            };
        }

        /// <summary>
        /// Works like the first constructor, but the caller supplies the results.
        /// rechnungErgebnisse holds the invoice-level results, and aufteilungenErgebnisse maps each
        /// Aufteilung id to that split's results. Either argument may be null and then counts as
        /// empty.
        /// </summary>
        public RechnungInfo(RechnungPreviewDto rechnungDto, WorkflowDefinitionCache cache, bool hasFullAccessToKSt,
            IEnumerable<PrüfungsergebnisDto> rechnungErgebnisse,
            IDictionary<int, IEnumerable<PrüfungsergebnisDto>> aufteilungenErgebnisse, bool isRestarted)
        {
            this.cache = cache;

            // This sequence is also left lazy, so the Select and the cache lookups run again on
            // each enumeration.
            var ergebnisse = (rechnungErgebnisse?.Select(e => new RechnungInfoData.ErgebnisInfo
            {
                Id = e.Id,
                AufteilungId = null,
                CheckedById = e.Person.Id,
                Prüfung = cache.GetPrüfung(e.Prüfung.Id),
                Result = (PrüfungsergebnisResult)e.Result,
            }) ?? Array.Empty<RechnungInfoData.ErgebnisInfo>())
                .Concat(aufteilungenErgebnisse?.SelectMany(a => a.Value.Select(e => new RechnungInfoData.ErgebnisInfo
                {
                    Id = e.Id,
                    AufteilungId = a.Key,
                    CheckedById = e.Person.Id,
                    Prüfung = cache.GetPrüfung(e.Prüfung.Id),
                    Result = (PrüfungsergebnisResult)e.Result,
                })) ?? Array.Empty<RechnungInfoData.ErgebnisInfo>());

            this.data = new RechnungInfoData
            {
                AnFiBuÜbermittelt = rechnungDto.AnFiBuÜbermittelt,
                ModifiedAt = rechnungDto.ModifiedAt,
                ModifiedBy = rechnungDto.ModifiedBy,
                Ergebnisse = ergebnisse,
                IsRestarted = isRestarted,
                Prüfung = rechnungDto.Prüfung == null ? null : cache.GetPrüfung(rechnungDto.Prüfung.Id),
                RejectedAt = rechnungDto.RejectedInfo?.Datum,
                RejectedBy = rechnungDto.RejectedInfo?.Person,
                RückstellungInfo = rechnungDto.RückstellungInfo,
                VerantwortlicherId = rechnungDto.Verantwortlicher?.Id,
                AbteilungHasVollzugriff = hasFullAccessToKSt,
            };
        }

        /// <summary>
        /// Reads the invoice and its current results from the database; with an aufteilungId the
        /// info is about that split.
        /// </summary>
        public RechnungInfo(IQueryable<DataModels.Rechnung.Rechnung> rechnungen, WorkflowDefinitionCache cache,
            PermissiveRepository<Prüfungsergebnis> ergebnisRepository, int rechnungId, int? aufteilungId)
        {
            // Only this constructor stores aufteilungId, which limits HasErgebnisForPrüfung to
            // results of that split.
            this.cache = cache;
            this.aufteilungId = aufteilungId;

            // SingleOrDefault returns null when no invoice has the id, which leads to
            // EntityNotFoundException. It throws if more than one invoice matches.
            var rechnung = rechnungen.WithId(rechnungId).SingleOrDefault()
                ?? throw new EntityNotFoundException(typeof(DataModels.Rechnung.Rechnung), rechnungId);
            // The mapped DTO supplies ModifiedBy, the rejecting person and RückstellungInfo in the
            // same shape the DTO constructors use.
            var rechnungDto = Mapper.MapperFactory.Instance.GetMapper().Map<RechnungPreviewDto>(rechnung);

            // The first ToArray loads the current results before the projection, so the type tests
            // and cache lookups run in memory. The Prüfung id comes from RechnungsprüfungId for
            // invoice results and from AufteilungsprüfungId otherwise. A result of any other type
            // fails the cast with InvalidCastException.
            var ergebnisse = ergebnisRepository.GetCurrentErgebnisse(rechnungId).ToArray()
                .Select(e => new RechnungInfoData.ErgebnisInfo
                {
                    Id = e.Id,
                    AufteilungId = (e as Aufteilungsprüfungsergebnis)?.AufteilungId,
                    CheckedById = e.CheckedById,
                    Prüfung = cache.GetPrüfung(e is Rechnungsprüfungsergebnis r ? r.RechnungsprüfungId : ((Aufteilungsprüfungsergebnis)e).AufteilungsprüfungId),
                    Result = e.Result,
                })
                .ToArray();

            // IsRestarted scans all results of the invoice, not only the current ones, for a
            // Neustart. For example, a restart followed by new checks still counts as restarted.
            // Single throws when aufteilungId is not among the invoice's Aufteilungen. An invoice
            // without an Abteilung gives no full access.
            this.data = new RechnungInfoData
            {
                AnFiBuÜbermittelt = rechnung.AnFiBuÜbermittelt,
                ModifiedAt = rechnung.ModifiedAt,
                ModifiedBy = rechnungDto.ModifiedBy,
                Ergebnisse = ergebnisse,
                IsRestarted = ergebnisRepository.All().ForRechnung(rechnungId).Any(e => e.Result == PrüfungsergebnisResult.Neustart),
                Prüfung = rechnung.PrüfungId == null ? null : cache.GetPrüfung(rechnung.PrüfungId.Value),
                RejectedAt = rechnung.RejectedAt,
                RejectedBy = rechnungDto.RejectedInfo?.Person,
                RückstellungInfo = rechnungDto.RückstellungInfo,
                VerantwortlicherId = rechnung.VerantwortlicherId,
                AufteilungVerantwortlicherId = aufteilungId == null ? null : rechnung.Aufteilungen.Single(a => a.Id == aufteilungId).VerantwortlicherId,
                AbteilungHasVollzugriff = rechnung.Abteilung?.HasVollzugriffOrResponsible(PersonProvider.CurrentPerson) == true,
            };
        }

        /// <summary>
        /// Snapshot that every state and permission property reads.
        /// </summary>
        private readonly RechnungInfoData data;

        /// <summary>
        /// Read on each access rather than cached, so permission checks use whoever is current at
        /// call time.
        /// </summary>
        private int CurrentPersonId => PersonProvider.CurrentPerson.Id;

        private bool CurrentPersonSatisfies(Shared.Function function) => PersonProvider.CurrentPerson.SatisfiesFunction(function);
        private readonly WorkflowDefinitionCache cache;

        private readonly int? aufteilungId;

        /// <summary>
        /// Plain holder for the invoice state, shared by the three constructors.
        /// </summary>
        private class RechnungInfoData
        {
            public bool AnFiBuÜbermittelt { get; set; }

            public RückstellungInfo RückstellungInfo { get; set; }

            public Prüfung Prüfung { get; set; }

            public int? VerantwortlicherId { get; set; }

            public int? AufteilungVerantwortlicherId { get; set; }

            public bool AbteilungHasVollzugriff { get; set; }

            public DateTime ModifiedAt { get; set; }

            public Telrovik.BusinessObjects.Staff.PersonListDto ModifiedBy { get; set; }

            public DateTime? RejectedAt { get; set; }

            public BusinessObjects.Staff.PersonListDto RejectedBy { get; set; }

            /// <summary>
            /// Counts invoice-level and split-level results alike. For example, one Falsch result
            /// on any Aufteilung makes the whole invoice fail.
            /// </summary>
            public bool AnyPrüfungFalse => Ergebnisse.Any(e => e.Result == PrüfungsergebnisResult.Falsch);

            public IEnumerable<ErgebnisInfo> Ergebnisse { get; set; }

            public bool IsRestarted { get; set; }

            /// <summary>
            /// Lifting a deferral needs the invoice to be deferred and at least one of four things:
            /// the right to edit all invoices, being the invoice's responsible person, full access
            /// to the department, or being the person who deferred it. For example, a deferrer with
            /// none of the other rights may still lift their own deferral.
            /// </summary>
            public bool CanRevertDefer
            {
                get
                {
                    if (RückstellungInfo == null) return false;

                    var currentPerson = PersonProvider.CurrentPerson;

                    if (!currentPerson.SatisfiesFunction(AlleRechnungenBearbeiten) &&
                        VerantwortlicherId != currentPerson.Id &&
                        !AbteilungHasVollzugriff &&
                        RückstellungInfo.Person?.Id != currentPerson.Id)
                    {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// One check result; AufteilungId is null for invoice-level results.
            /// </summary>
            public class ErgebnisInfo
            {
                public int Id { get; set; }

                public int? AufteilungId { get; set; }

                public Prüfung Prüfung { get; set; }

                public PrüfungsergebnisResult Result { get; set; }

                /// <summary>
                /// Id of the person who recorded the result; IsPreviousAuditor and the HasErgebnis
                /// filters compare against it.
                /// </summary>
                public int CheckedById { get; set; }
            }
        }

        /// <summary>
        /// True as soon as any result is Falsch, whichever Prüfung or split it belongs to.
        /// </summary>
        public bool Failed => this.data.AnyPrüfungFalse;

        public Prüfung Prüfung => this.data.Prüfung;

        /// <summary>
        /// Rejection is taken from RejectedAt alone; RejectedBy is not consulted.
        /// </summary>
        public bool IsRejected => this.data.RejectedAt.HasValue;

        /// <summary>
        /// Completed means sent to FiBu or rejected; either one ends the workflow.
        /// </summary>
        public bool IsCompleted => this.data.AnFiBuÜbermittelt || this.IsRejected;

        /// <summary>
        /// Any RückstellungInfo counts as deferred.
        /// </summary>
        public bool IsDeferred => this.data.RückstellungInfo != null;


        /// <summary>
        /// Besides the person check, the invoice must be in the right state. With no current
        /// Prüfung it must be neither completed nor restarted already. Inside a Prüfung it needs a
        /// Falsch result. For example, with a current Prüfung and no Falsch result this is false
        /// even for the responsible person.
        /// </summary>
        public bool CanBeRestartedOrRejected => CurrentPersonCanRestartOrReject &&
                              (this.Prüfung == null
                                  ? (!this.IsCompleted && !this.data.IsRestarted)
                                  : Failed);

        /// <summary>
        /// Does not check if there is a Prüfung or in a Prüfung the current Person has to proceed
        /// </summary>
        public bool CurrentPersonCanRestartOrReject =>
            this.data.VerantwortlicherId == this.CurrentPersonId ||
            this.data.AbteilungHasVollzugriff ||
            (this.Prüfung != null
                ? this.CurrentPersonSatisfies(AlleRechnungenBearbeiten)
                : !data.AnFiBuÜbermittelt && this.CurrentPersonSatisfies(RechnungenStarten));

        /// <summary>
        /// Reverting needs an active Prüfung on an invoice that is not deferred, not completed and
        /// not failed.
        /// </summary>
        public bool CanRevert =>
            this.IsDeferred == false && this.IsCompleted == false && this.Failed == false && this.Prüfung != null;

        /// <summary>
        /// Throws a descriptive exception if the current user cannot access the current <see cref="Prüfung"/>.
        /// </summary>
        public void AssertCurrentPersonInPrüfungWithPreviousAuditor(out bool dynamicPermission)
        {
            // The checks run in order: no Prüfung, then no permission for the Prüfung, then the
            // previous-auditor exclusion. dynamicPermission is assigned only once the second check
            // runs, so it has a value only when the method returns normally.
            if (this.data.Prüfung == null)
            {
                throw new RechnungNotInWorkflowException();
            }
            else if (!IsCurrentPersonInPrüfung(this.cache, CurrentPersonId, this.data.Prüfung.Id, this.data.VerantwortlicherId, this.data.AbteilungHasVollzugriff, this.data.AufteilungVerantwortlicherId, out dynamicPermission))
            {
                throw new TelrovikSecurityException("Sie sind nicht für die aktuelle Prüfung berechtigt.");
            }
            else if (data.Prüfung.ExcludePreviousAuditors && IsPreviousAuditor)
            {
                throw new TelrovikSecurityException("Sie besitzen keine Berechtigung, die Prüfung auszuführen, da der aktuelle Schritt nur von Personen ausgeführt werden darf, die noch keine Prüfung an dieser Rechnung vorgenommen haben.");
            }
        }

        /// <summary>
        /// Repeats the three dynamic rules of IsCurrentPersonInPrüfung, but against the snapshot's
        /// Prüfung. It needs a current Prüfung, because a null Prüfung is dereferenced.
        /// </summary>
        public bool HasDynamicPermission => (data.Prüfung.CanRechnungsverantwortlicherAudit && data.VerantwortlicherId == this.CurrentPersonId) ||
                                            ((data.Prüfung as Aufteilungsprüfung)?.CanAufteilungsverantwortlicherAudit == true && data.AufteilungVerantwortlicherId == this.CurrentPersonId) ||
                                            (data.Prüfung.CanKostenstelleAudit == true && data.AbteilungHasVollzugriff == true);

        /// <summary>
        /// Only results for other Prüfungen count. For example, a person who checked Prüfung 3 is a
        /// previous auditor while the invoice sits in Prüfung 5, but not while it is still in
        /// Prüfung 3.
        /// </summary>
        public bool IsPreviousAuditor => data.Ergebnisse.Where(e => e.Prüfung.Id != this.data.Prüfung?.Id).Any(e => e.CheckedById == this.CurrentPersonId);

        /// <summary>
        /// Compares against the stored aufteilungId. When that is null, only results with a null
        /// AufteilungId match, which means invoice-level results only.
        /// </summary>
        public bool HasErgebnisForPrüfung(int prüfungId) => this.data.Ergebnisse
            .Any(e => e.AufteilungId == aufteilungId && e.Prüfung.Id == prüfungId);

        /// <summary>
        /// Unlike HasErgebnisForPrüfung, a null aufteilungId here matches results of any split and
        /// of the invoice itself. A null predicate accepts any checker.
        /// </summary>
        public bool HasErgebnis(int? aufteilungId, int prüfungId, Predicate<int> checkedByPredicate = null) => this.data.Ergebnisse
            .Any(e =>
                (!aufteilungId.HasValue || (e.AufteilungId == aufteilungId)) &&
                e.Prüfung.Id == prüfungId &&
                (checkedByPredicate?.Invoke(e.CheckedById) ?? true));

        /// <summary>
        /// True when the given Prüfung has a result recorded by someone other than personId; a null
        /// aufteilungId again spans all splits.
        /// </summary>
        public bool HasErgebnisNotBy(int? aufteilungId, int prüfungId, int personId) => this.data.Ergebnisse
            .Any(e =>
                (!aufteilungId.HasValue || (e.AufteilungId == aufteilungId)) &&
                e.Prüfung.Id == prüfungId &&
                e.CheckedById != personId);

        /// <summary>
        /// Looks only at the results held in the snapshot; an id outside it gives false.
        /// </summary>
        public bool HasErgebnis(int ergebnisId) => this.data.Ergebnisse.Any(e => e.Id == ergebnisId);

        /// <summary>
        /// Automatisch is tested as a bit flag, so any result carrying that bit cannot be reverted.
        /// An unknown ergebnisId gives false.
        /// </summary>
        public bool IsErgebnisRevertable(int ergebnisId) => this.data.Ergebnisse.Any(e =>
            e.Id == ergebnisId && (e.Result & PrüfungsergebnisResult.Automatisch) != PrüfungsergebnisResult.Automatisch);

        /// <summary>
        /// Static so callers can check a Prüfung without building a RechnungInfo. Permission is
        /// dynamic when the Prüfung allows the invoice's responsible person, the split's
        /// responsible person, or the cost centre with full department access, and the person fits
        /// that role. A null full-access flag counts as false. Without a dynamic permission, the
        /// person must be among the Prüfung's ActualPersons.
        /// </summary>
        public static bool IsCurrentPersonInPrüfung(WorkflowDefinitionCache workflowDefinitionCache, int currentPersonId, int prüfungId, int? rechnungsverantwortlicherId, bool? hasVollzugriffToAbteilungOfRechnungsverantwortlicher, int? aufteilungsverantwortlicherId, out bool dynamicPermission)
        {
            var prüfung = workflowDefinitionCache.GetPrüfung(prüfungId);

            dynamicPermission = (prüfung.CanRechnungsverantwortlicherAudit && rechnungsverantwortlicherId == currentPersonId) ||
                                ((prüfung as Aufteilungsprüfung)?.CanAufteilungsverantwortlicherAudit == true && aufteilungsverantwortlicherId == currentPersonId) ||
                                (prüfung.CanKostenstelleAudit && (hasVollzugriffToAbteilungOfRechnungsverantwortlicher ?? false));

            return dynamicPermission || prüfung.ActualPersons.Any(p => p.Id == currentPersonId);
        }

        /// <summary>
        /// Each access creates a new assertion with default expectations, so settings never carry
        /// over between chains.
        /// </summary>
        public RechnungInfoAssertion Expect => new RechnungInfoAssertion(this);

        /// <summary>
        /// By default the assertion expects the invoice to be not completed, not deferred and
        /// without a Falsch result. The workflow, person, Prüfung, ModifiedAt and deferral-revert
        /// checks run only after their fluent methods are called.
        /// </summary>
        public class RechnungInfoAssertion
        {
            private readonly RechnungInfo info;
            private bool currentPersonShouldBeInPrüfung = false;
            /// <summary>
            /// True requires no deferral, false requires a deferral, and null skips the deferral
            /// check.
            /// </summary>
            private bool? shouldNotHaveRückstellungInfo = true;
            private bool shouldDeferBeRevertable = false;
            private bool shouldBeInWorkflow;
            private int? expectedPrüfungId;
            private DateTime? expectedModifiedAt;
            private bool shouldNotBeFalschGeprüft = true;

            public RechnungInfoAssertion(RechnungInfo info)
            {
                this.info = info ?? throw new ArgumentNullException(nameof(info));
            }

            /// <summary>
            /// The first failing check throws, so the order decides which exception is reported.
            /// For example, a stale ModifiedAt on a completed invoice gives ConcurrencyException,
            /// not RechnungWorkflowCompletedException.
            /// </summary>
            public void Assert()
            {
                AssertModifiedAt();
                AssertWorkflowNotCompleted();
                AssertInWorkflow();
                AssertCurrentPersonInPrüfung();
                AssertNotDeferred();
                AssertDeferRevertable();
                AssertInPrüfung();
                AssertIsNotFalschGeprüft();
            }

            /// <summary>
            /// This check runs on every Assert, whatever expectations were set.
            /// </summary>
            private void AssertWorkflowNotCompleted()
            {
                if (info.data.AnFiBuÜbermittelt || info.data.RejectedAt.HasValue)
                {
                    throw new RechnungWorkflowCompletedException();
                }
            }

            /// <summary>
            /// Reverses the default, so Assert then requires the invoice to be deferred.
            /// </summary>
            public RechnungInfoAssertion Deferred()
            {
                shouldNotHaveRückstellungInfo = false;
                return this;
            }

            private void AssertNotDeferred()
            {
                // A null expectation skips the deferral check entirely.
                if (shouldNotHaveRückstellungInfo.HasValue == false) return;

                if (!shouldNotHaveRückstellungInfo.Value && !info.IsDeferred)
                {
                    throw new InvalidOperationException("Die Rechnung ist nicht zurückgestellt.");
                }
                else if (shouldNotHaveRückstellungInfo.Value && info.IsDeferred)
                {
                    throw new RechnungDeferredException();
                }
            }

            public RechnungInfoAssertion InWorkflow()
            {
                shouldBeInWorkflow = true;

                return this;
            }

            private void AssertInWorkflow()
            {
                // AssertWorkflowNotCompleted has already run, so the IsCompleted part of this
                // check only repeats it.
                if (!shouldBeInWorkflow) return;

                if ((this.info.Prüfung == null) || this.info.IsCompleted)
                {
                    throw new RechnungNotInWorkflowException();
                }
            }

            /// <summary>
            /// Turns on the workflow check as well, so a missing Prüfung is reported as
            /// RechnungNotInWorkflowException before any permission check.
            /// </summary>
            public RechnungInfoAssertion WithCurrentPersonInPrüfung()
            {
                InWorkflow();

                currentPersonShouldBeInPrüfung = true;

                return this;
            }

            private void AssertCurrentPersonInPrüfung()
            {
                if (!currentPersonShouldBeInPrüfung) return;

                // The dynamic-permission flag is discarded; only the exceptions matter here.
                info.AssertCurrentPersonInPrüfungWithPreviousAuditor(out var dynamicPermission);
            }

            public RechnungInfoAssertion InPrüfung(int prüfungId)
            {
                // Matching the current Prüfung implies the invoice is in the workflow, so the
                // workflow check is turned on too.
                expectedPrüfungId = prüfungId;
                // InPrüfung prüft nur ob die aktuelle Prüfung matched. Dann kann natürlich die aktuelle Person
                // nicht in der Prüfung sein wenn der Workflow abgeschlossen ist (und umgekehrt)
                return InWorkflow();
            }

            private void AssertInPrüfung()
            {
                // A null current Prüfung never matches an expected id. AssertInWorkflow runs
                // earlier, though, so that case normally fails there first.
                if (expectedPrüfungId.HasValue && this.info.data.Prüfung?.Id != expectedPrüfungId)
                {
                    throw new PrüfungNotMatchingCurrentPrüfungException();
                }
            }

            public RechnungInfoAssertion ModifiedAt(DateTime expectedModifiedAt)
            {
                this.expectedModifiedAt = expectedModifiedAt;
                return this;
            }
            private void AssertModifiedAt()
            {
                // The exception carries the stored timestamp and editor, so the caller can report
                // who changed the invoice in the meantime.
                if (expectedModifiedAt.HasValue && info.data.ModifiedAt != expectedModifiedAt)
                {
                    throw new ConcurrencyException(this.info.data.ModifiedAt, this.info.data.ModifiedBy);
                }
            }

            /// <summary>
            /// FalschGeprüft wird hier standardmäßig behandelt, kann aber durch diese Methode ignoriert werden.
            /// </summary>
            public RechnungInfoAssertion IgnoreFalschGeprüft()
            {
                // Lets Assert pass even when an earlier step recorded a Falsch result.
                shouldNotBeFalschGeprüft = false;
                return this;
            }

            private void AssertIsNotFalschGeprüft()
            {
                if (shouldNotBeFalschGeprüft && info.data.AnyPrüfungFalse)
                {
                    throw new RechnungFalschGeprüftException();
                }
            }

            /// <summary>
            /// Also requires a deferral, so AssertNotDeferred fails first on an invoice that is not
            /// deferred, before the permission check in AssertDeferRevertable.
            /// </summary>
            public RechnungInfoAssertion DeferRevertable()
            {
                this.Deferred();
                shouldDeferBeRevertable = true;
                return this;
            }

            private void AssertDeferRevertable()
            {
                // Uses the same four-way rule as CanRevertDefer in the snapshot.
                if (shouldDeferBeRevertable && !info.data.CanRevertDefer)
                {
                    throw new TelrovikSecurityException("Die Rückstellung kann nur durch den Rücksteller, den Rechnungsverantwortlichen sowie Personen, die erweiterten Zugriff auf die Abteilung haben oder alle Rechnungen bearbeiten können, aufgehoben werden.", null);
                }
            }
        }
    }
}
