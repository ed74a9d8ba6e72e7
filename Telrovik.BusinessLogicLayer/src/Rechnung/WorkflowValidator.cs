/*
 * Checks a WorkflowDefinition for structural errors and reports each one as a
 * WorkflowValidationResult. GetErrors runs global checks for start and end relations, then
 * per-Prüfung checks for missing links, the unconditional default relation, duplicate priorities
 * and the Prüfung's own validation. Last, the nested CycleDetector searches depth-first from every
 * start target for a Prüfung that could be passed twice. IsValid is true only when GetErrors
 * yields nothing.
 */
using WorkflowValidationResult = Telrovik.BusinessObjects.Rechnung.WorkflowDefinition.WorkflowValidationResult;
using Telrovik.DataModels.Rechnung;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public class WorkflowValidator
    {
        private WorkflowDefinition workflow;

        /// <summary>
        /// The workflow is only read once GetErrors is enumerated.
        /// </summary>
        public WorkflowValidator(WorkflowDefinition workflow)
        {
            this.workflow = workflow;
        }

        /// <summary>
        /// A lazy iterator, so every enumeration runs all checks again against the workflow's
        /// current state, and a consumer that stops early skips the remaining checks.
        /// </summary>
        public IEnumerable<WorkflowValidationResult> GetErrors()
        {
            if (!workflow.Beziehungen.OfType<Startbeziehung>().Any())
            {
                yield return new WorkflowValidationResult(workflow, "Im Workflow gibt es keine Startbeziehung.", new[] { "Beziehungen" });
            }

            if (!workflow.Beziehungen.OfType<Endbeziehung>().Any())
            {
                yield return new WorkflowValidationResult(workflow, "Im Workflow gibt es keine Endbeziehung.", new[] { "Beziehungen" });
            }

            if (workflow.Beziehungen.OfType<Startbeziehung>().Any(b => b.Target == null))
            {
                yield return new WorkflowValidationResult(workflow, $"Der Workflow enthält mindestens eine Startbeziehung ohne Ziel.", new[] { "Beziehungen" });
            }

            if (workflow.Beziehungen.OfType<Endbeziehung>().Any(b => b.Source == null))
            {
                yield return new WorkflowValidationResult(workflow, $"Der Workflow enthält mindestens eine Endbeziehung ohne Quelle.", new[] { "Beziehungen" });
            }

            foreach (var prüfung in workflow.Prüfungen)
            {
                // A Prüfung needs at least one relation that targets it and one that leaves it.
                // Otherwise it is reported as missing a relation.
                if (!workflow.Beziehungen.Any(b => b is IHasTarget t && t.Target == prüfung) || !workflow.Beziehungen.Any(b => b is IHasSource s && s.Source == prüfung))
                {
                    yield return new WorkflowValidationResult(prüfung, $"Für die Prüfung '{prüfung.Name}' fehlt eine Beziehung.", new[] { "Beziehungen" });
                }


                // Each Prüfung must have exactly one outgoing relation without conditions, with
                // Priority 0. If there is none, the text says so. Two such relations, or a single
                // one with another priority, keep the "zu viele" text.
                var unconditionalBeziehungen = workflow.Beziehungen.Where(b => !b.Conditions.Any() && (b.Source == prüfung));
                if (unconditionalBeziehungen.Count() != 1 || unconditionalBeziehungen.Single().Priority != 0)
                {
                    var text = "existieren zu viele bedingungslose Beziehungen";
                    if (!unconditionalBeziehungen.Any())
                    {
                        text = "existiert keine bedingungslose Beziehung";
                    }
                    yield return new WorkflowValidationResult(prüfung, $"Für die Prüfung '{prüfung.Name}' {text}.", new[] { "Beziehungen" });
                }

                // Only relations leaving this Prüfung are compared. For example, priorities [0, 1,
                // 1] give a count of 3 but only 2 distinct values, which is reported.
                var priorities = workflow.Beziehungen.Where(b => b is IHasSource s && s.Source == prüfung).Select(b => b.Priority);
                if (priorities.Count() != priorities.Distinct().Count())
                {
                    yield return new WorkflowValidationResult(prüfung, $"Für die Prüfung '{prüfung.Name}' gibt es mehrere Beziehungen mit gleicher Priorität.", new[] { "Beziehungen", nameof(PrüfungsbeziehungBase.Priority) });
                }

                // Results from the Prüfung's own validation are passed on unchanged, with the
                // Prüfung attached as the source.
                var validationResults = prüfung.Validate(null);
                if (validationResults.Any())
                {
                    foreach (var validationResult in validationResults)
                    {
                        yield return new WorkflowValidationResult(prüfung, validationResult.ErrorMessage, validationResult.MemberNames);
                    }
                }
            }

            // Runs after all per-Prüfung checks and adds at most one result, for the first cycle
            // found.
            var cycleDetector = new CycleDetector();
            var cyclicResult = cycleDetector.CheckWorkflow(workflow);
            if (cyclicResult != null)
            {
                yield return cyclicResult;
            }
        }

        /// <summary>
        /// Stops at the first yielded error, so it does not run every check on an invalid workflow.
        /// </summary>
        public bool IsValid => !GetErrors().Any();

        /// <summary>
        /// Keeps its search state in fields for the length of one CheckWorkflow call, so a single
        /// instance must not run two checks at the same time.
        /// </summary>
        class CycleDetector
        {
            private WorkflowDefinition workflow;
            private WorkflowValidationResult validationResult;
            private HashSet<Prüfung> processed;

            private WorkflowValidationResult CreateValidationResult(Prüfung current, Prüfung[] path)
            {
                var pathOutput = string.Join(" > ", path.Select(p => p.Name).ToArray());
                return new WorkflowValidationResult(current, $"Die Prüfung '{current.Name}' wird mehrfach durchlaufen. [{pathOutput}]", new[] { "Beziehungen" });
            }

            /// <summary>
            /// Depth-first step in which path holds the ancestors of current on this branch.
            /// </summary>
            private void ProcessPrüfung(Prüfung current, Prüfung[] path)
            {
                var currentPath = path.Append(current).ToArray();
                // This must come before the processed check. Every node on the path is already in
                // processed, so checking processed first would hide every cycle. For example, A >
                // B > A is reported with that path.
                if (path.Contains(current))
                {
                    validationResult = CreateValidationResult(current, currentPath);
                    return;
                }
                // A Prüfung already explored from another branch is not walked again, which keeps
                // the search linear on shared sub-paths.
                if (!processed.Add(current))
                {
                    return;
                }

                // Follows only relations leaving current that have a target, and stops at the
                // first cycle reported from any child.
                foreach (var item in workflow.Beziehungen.Where(b => b.Source == current && b.Target != null).Select(b => b.Target))
                {
                    ProcessPrüfung(item, currentPath);
                    if (validationResult != null)
                    {
                        return;
                    }
                }
            }

            public WorkflowValidationResult CheckWorkflow(WorkflowDefinition workflow)
            {
                // A workflow lacking relations or Prüfungen yields no cycle result instead of
                // throwing.
                if (workflow == null || workflow.Beziehungen == null || workflow.Prüfungen == null)
                {
                    return null;
                }
                try
                {
                    this.workflow = workflow;
                    validationResult = null;
                    // The Prüfung count is only a capacity hint for the set.
                    processed = new HashSet<Prüfung>(workflow.Prüfungen.Count());
                    // Each start target begins a new search with an empty path. Nodes already
                    // processed from an earlier start are skipped, not searched again.
                    foreach (var prüfung in workflow.Beziehungen.OfType<Startbeziehung>().Where(b => b.Target != null).Select(b => b.Target))
                    {
                        ProcessPrüfung(prüfung, new Prüfung[0]);
                        if (validationResult != null)
                        {
                            break;
                        }
                    }

                    return validationResult;
                }
                finally
                {
                    this.workflow = null;
                    validationResult = null;
                    processed = null;
                }
            }
        }
    }
}
