/*
 * Navigates a workflow graph of Prüfungen linked by Beziehungen that carry priorities and
 * conditions. GetNextPrüfungsbeziehung returns the highest-priority outgoing edge whose conditions
 * all hold. When the Rechnung has no current step, it first tries the start edges.
 * AreAllConditionsTrue sends each condition to a property, Aufteilung-scope or audit check, and
 * audit checks load stored results lazily from the repository. ValidatePath replays the graph from
 * its start edge through the past steps to see whether it reaches the current step,
 * GetPreviousPrüfung steps one edge backwards, and remaining-step counts come from enumerating
 * every path to an end edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Repository;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Telrovik.DataModels.Rechnung;

    internal class WorkflowNavigator
    {
        /// <summary>
        /// Required (null-checked): supplies workflow definitions, single Prüfungen and the current
        /// definition used for start edges.
        /// </summary>
        private readonly WorkflowDefinitionCache cache;
        /// <summary>
        /// Not null-checked. It is only read inside the lazy result loader, so it is touched only
        /// when an AuditCondition is evaluated.
        /// </summary>
        private readonly PermissiveRepository<Prüfungsergebnis> ergebnisRepository;

        public WorkflowNavigator(WorkflowDefinitionCache cache, PermissiveRepository<Prüfungsergebnis> ergebnisRepository)
        {
            this.cache = cache ?? throw new ArgumentNullException(nameof(cache));
            this.ergebnisRepository = ergebnisRepository;
        }

        public int GetMinimumNumberOfRemainingPrüfungen(Prüfung currentPrüfung)
        {
            // Starting at 1 counts the current step itself as still remaining; each deeper step
            // adds one. Min throws if no path from here reaches an end.
            return GetPossiblePaths(currentPrüfung, 1).Min();
        }

        /// <summary>
        /// Depth-first walk that yields count once for every Endbeziehung reachable from the step.
        /// Example: a step with an end edge and an edge to a step that itself ends yields 1 and
        /// then 2. Single throws if a target id matches no Prüfung or several.
        /// </summary>
        private IEnumerable<int> GetPossiblePaths(Prüfung currentPrüfung, int count = 1)
        {
            var workflowDefinition = cache.GetWorkflowDefinition(currentPrüfung.WorkflowDefinitionId);
            foreach (var beziehung in workflowDefinition.Beziehungen.Where(e => e.SourceId == currentPrüfung.Id))
            {
                if (beziehung is Endbeziehung)
                {
                    yield return count;
                }
                else
                {
                    var prüfung = workflowDefinition.Prüfungen.Single(p => p.Id == beziehung.TargetId);
                    foreach (var remainingCount in GetPossiblePaths(prüfung, count + 1))
                    {
                        yield return remainingCount;
                    }
                }
            }
        }

        /// <summary>
        /// currentPrüfungId defaults to the Rechnung's own step. Returns null when no outgoing edge
        /// qualifies, or when there is no step and AnFiBuÜbermittelt is set.
        /// </summary>
        public PrüfungsbeziehungBase GetNextPrüfungsbeziehung(Rechnung rechnung, int? auditPrüfungId = null, int? currentPrüfungId = null)
        {
            if (currentPrüfungId == null)
            {
                currentPrüfungId = rechnung.PrüfungId;
            }

            // Lazy means the repository is queried only if an AuditCondition needs results.
            // ToArray loads them once for every later Value access. Both result kinds are mapped
            // into one shape, and IsAufteilung tells them apart.
            var prüfungsergebnisse = new Lazy<IEnumerable<InternalPrüfungsergebnis>>(() =>
                RechnungExtensions.GetCurrentErgebnisse(
                    ergebnisRepository,
                    (Rechnungsprüfungsergebnis e) => new InternalPrüfungsergebnis
                    {
                        CheckedById = e.CheckedById,
                        IsAufteilung = false,
                        PrüfungId = e.RechnungsprüfungId
                    },
                    (Aufteilungsprüfungsergebnis e) => new InternalPrüfungsergebnis
                    {
                        CheckedById = e.CheckedById,
                        IsAufteilung = true,
                        PrüfungId = e.AufteilungsprüfungId
                    },
                    rechnung.Id)
                    .ToArray());

            if (currentPrüfungId == null)
            {
                if (rechnung.AnFiBuÜbermittelt)
                {
                    return null;
                }

                // Start edges come from cache.Current, not from a definition looked up by step.
                var startBeziehung = GetStartbeziehung(cache.Current, rechnung);

                if (startBeziehung != null)
                {
                    return startBeziehung;
                }
            }

            var workflowDefinition = cache.GetWorkflowDefinitionByPrüfung(currentPrüfungId.Value);
            var prüfungsBeziehungen = workflowDefinition.Beziehungen.Where(e => e.SourceId == currentPrüfungId);

            // The first edge in descending priority that has no conditions or passes all of them
            // wins. An unconditional edge therefore hides every lower-priority edge.
            foreach (var beziehung in prüfungsBeziehungen.OrderByDescending(e => e.Priority))
            {
                if (!beziehung.Conditions.Any())
                {
                    return beziehung;
                }
                if (AreAllConditionsTrue(rechnung, beziehung.Conditions, prüfungsergebnisse, auditPrüfungId))
                {
                    return beziehung;
                }
            }

            return null;
        }

        private Startbeziehung GetStartbeziehung(WorkflowDefinition wd, Rechnung rechnung)
        {
            var beziehungen = wd.Beziehungen.OfType<Startbeziehung>().OrderByDescending(e => e.Priority);
            // Empty results and a null prüfungId mean any AuditCondition on a start edge finds no
            // auditor and evaluates to false.
            var prüfungsergebnisse = new Lazy<IEnumerable<InternalPrüfungsergebnis>>(Enumerable.Empty<InternalPrüfungsergebnis>);
            foreach (var beziehung in beziehungen)
            {
                if (!beziehung.Conditions.Any())
                {
                    return beziehung;
                }
                if (AreAllConditionsTrue(rechnung, beziehung.Conditions, prüfungsergebnisse, null))
                {
                    return beziehung;
                }
            }
            return null;
        }

        private bool AreAllConditionsTrue(Rechnung rechnung, ICollection<Condition> conditions, Lazy<IEnumerable<InternalPrüfungsergebnis>> prüfungsergebnisse, int? prüfungId)
        {
            var propertyConditionChecker = new PropertyConditionChecker(new PropertyPathValueResolver());
            // Conditions are ANDed: the first false one stops the loop, and an empty collection
            // yields true.
            foreach (var condition in conditions)
            {
                if (condition is RechnungCondition rechnungCondition)
                {
                    if (!propertyConditionChecker.IsConditionTrue(rechnung, rechnungCondition))
                    {
                        return false;
                    }
                }
                else if (condition is AufteilungCondition aufteilungCondition)
                {
                    if (!IsAufteilungConditionTrue(rechnung.CurrentAufteilungen, aufteilungCondition, propertyConditionChecker))
                    {
                        return false;
                    }
                }
                else if (condition is AuditCondition auditCondition)
                {
                    if (!IsAuditConditionTrue(auditCondition, prüfungsergebnisse, prüfungId))
                    {
                        return false;
                    }
                }
                else
                {
                    // A condition subtype other than the three handled here is rejected with an
                    // exception rather than ignored.
                    throw new ArgumentOutOfRangeException();
                }
            }
            return true;
        }

        /// <summary>
        /// All needs every Aufteilung to match, None needs none to match, and Single needs at least
        /// one. With an empty list, All and None are true and Single is false. Example: results
        /// [false, true] give All false at the first item, None false at the second, and Single
        /// true at the second.
        /// </summary>
        private bool IsAufteilungConditionTrue(IEnumerable<Aufteilung> aufteilungen, AufteilungCondition condition, PropertyConditionChecker propertyConditionChecker)
        {
            foreach (var aufteilung in aufteilungen)
            {
                var result = propertyConditionChecker.IsConditionTrue(aufteilung, condition);
                switch (condition.Scope)
                {
                    case AufteilungScope.All when !result:
                        return false;
                    case AufteilungScope.None when result:
                        return false;
                    case AufteilungScope.Single:
                        {
                            if (result)
                            {
                                return true;
                            }

                            break;
                        }
                }
            }
            return condition.Scope == AufteilungScope.All || condition.Scope == AufteilungScope.None;
        }

        private bool IsAuditConditionTrue(AuditCondition condition, Lazy<IEnumerable<InternalPrüfungsergebnis>> prüfungsergebnisse, int? prüfungId)
        {
            // Set only when the step being audited right now is the one the condition names. The
            // current person then counts as its auditor, since no stored result exists for it yet.
            var currentPrüfung = (prüfungId.HasValue && prüfungId.Value == condition.PrüfungId) ? cache.GetPrüfung(prüfungId.Value) : null;
            if (condition.Prüfung is Rechnungsprüfung)
            {
                // SingleOrDefault yields 0 when no stored result exists and throws if there are
                // several for that Rechnungsprüfung.
                var auditorId = currentPrüfung is Rechnungsprüfung
                        ? PersonProvider.CurrentPerson.Id
                        : prüfungsergebnisse.Value.Where(e => !e.IsAufteilung && e.PrüfungId == condition.PrüfungId)
                            .Select(e => e.CheckedById)
                            .SingleOrDefault();

                // An id of 0 means no auditor, so the check fails even when Inverse is set.
                if (auditorId == 0)
                {
                    return false;
                }

                if (condition.Inverse)
                {
                    return auditorId != condition.PersonId;
                }

                return auditorId == condition.PersonId;
            }

            // An Aufteilungsprüfung can have several stored results, so every auditor id is
            // collected.
            var auditorIds = prüfungsergebnisse.Value.Where(e => e.IsAufteilung && e.PrüfungId == condition.PrüfungId).Select(e => e.CheckedById).ToList();

            if (currentPrüfung is Aufteilungsprüfung)
            {
                auditorIds.Add(PersonProvider.CurrentPerson.Id);
            }

            if (!auditorIds.Any())
            {
                return false;
            }

            // Inverse requires that no auditor is the person; otherwise one match is enough.
            // Example: ids [3, 5] and PersonId 5 give true normally and false with Inverse.
            if (condition.Inverse)
            {
                return auditorIds.All(e => e != condition.PersonId);
            }

            return auditorIds.Any(e => e == condition.PersonId);
        }

        /// <summary>
        /// Only Prüfungsbeziehung edges count, so start edges never produce a previous step. Among
        /// edges entering the current step, the highest-priority one whose source appears in
        /// pastPrüfungenIds decides.
        /// </summary>
        public Prüfung GetPreviousPrüfung(int? currentPrüfungId, IEnumerable<int> pastPrüfungenIds)
        {
            if (currentPrüfungId == null || !pastPrüfungenIds.Any())
            {
                return null;
            }

            var workflowDefinition = cache.GetWorkflowDefinitionByPrüfung(currentPrüfungId.Value);
            var previousPrüfungId =
                workflowDefinition.Beziehungen.OfType<Prüfungsbeziehung>()
                    .Where(b => b.TargetId == currentPrüfungId)
                    .OrderByDescending(b => b.Priority)
                    .FirstOrDefault(b => pastPrüfungenIds.Contains(b.SourceId.Value))?.SourceId;

            if (previousPrüfungId == null)
            {
                return null;
            }

            return workflowDefinition.Prüfungen.Single(p => p.Id == previousPrüfungId);
        }

        public bool ValidatePath(Rechnung rechnung)
        {
            if (rechnung.AnFiBuÜbermittelt)
            {
                throw new ArgumentException("Die Rechnung wurde bereits abgeschlossen.", nameof(rechnung.AnFiBuÜbermittelt));
            }
            if (rechnung.RejectedAt != null)
            {
                throw new ArgumentException("Die Rechnung wurde abgewiesen.", nameof(rechnung.RejectedAt));
            }

            if (rechnung.PrüfungId == null)
            {
                return true;
            }

            var pastPrüfungen = rechnung.PastPrüfungen?.Select(p => p.Id) ?? new int[0];
            // The start edge is taken from the definition that holds the current step and is
            // evaluated against the Rechnung as it stands now.
            var currentPrüfungId = GetStartbeziehung(cache.GetWorkflowDefinitionByPrüfung(rechnung.PrüfungId.Value), rechnung).TargetId;
            // Advances while the step is among the past steps. Example: past [A, B], current C,
            // route A→B→C: A and B are past, the loop stops at C, and the result is true. If the
            // route turns from A to D, D is not past, so the result is false.
            while (pastPrüfungen.Contains(currentPrüfungId.Value) && currentPrüfungId != rechnung.PrüfungId)
            {
                // auditPrüfungId is null here, so audit conditions rely on stored results only.
                currentPrüfungId = GetNextPrüfungsbeziehung(rechnung, null, currentPrüfungId).TargetId;
            }
            return currentPrüfungId == rechnung.PrüfungId;
        }

        /// <summary>
        /// Common shape for both result kinds. CheckedById feeds the audit checks, and IsAufteilung
        /// selects which kind a condition reads.
        /// </summary>
        private class InternalPrüfungsergebnis
        {
            public int CheckedById { get; set; }
            public int PrüfungId { get; set; }
            public bool IsAufteilung { get; set; }
        }
    }
}
