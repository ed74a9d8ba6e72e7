/*
 * Holds three sets of tests on the invoice workflow. They cover the validator's error messages for
 * definitions built in memory, the navigator's choice of next, previous and remaining audit steps,
 * and the list filter's permission check for split audits. The navigator and the filter need a
 * WorkflowDefinitionCache. It is created without a repository and filled through reflection on its
 * private fields. Relations between steps carry a priority and optional conditions, and a
 * conditional relation at a higher priority wins over the unconditional one at priority 0 when its
 * condition holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessLogicLayer.Rechnung;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
    /// <summary>
    /// WorkflowValidator on workflow definitions built in memory: each test breaks one rule.
    /// </summary>
    public class WorkflowValidatorTests
    {
        // Start -> A -> B -> End, every step auditable by a person.
        private static WorkflowDefinition ValidWorkflow(out Rechnungsprüfung a, out Aufteilungsprüfung b)
        {
            // A is auditable through its listed person and B through split owners, so each step
            // has someone able to audit it.
            a = new Rechnungsprüfung { Id = 1, Name = "A", Persons = new List<Person> { new Person { Id = 7 } } };
            b = new Aufteilungsprüfung { Id = 2, Name = "B", CanAufteilungsverantwortlicherAudit = true };
            return new WorkflowDefinition
            {
                Prüfungen = new List<Prüfung> { a, b },
                Beziehungen = new List<PrüfungsbeziehungBase>
                {
                    new Startbeziehung { Target = a, Conditions = new List<Condition>() },
                    new Prüfungsbeziehung { Source = a, Target = b, Conditions = new List<Condition>() },
                    new Endbeziehung { Source = b, Conditions = new List<Condition>() },
                },
            };
        }

        /// <summary>
        /// Collects only the message texts, so the tests match errors by their exact German
        /// wording.
        /// </summary>
        private static string[] Errors(WorkflowDefinition workflow) =>
            new WorkflowValidator(workflow).GetErrors().Select(e => e.ErrorMessage).ToArray();

        [Fact]
        public void ValidWorkflowHasNoErrors()
        {
            var workflow = ValidWorkflow(out _, out _);

            Assert.Empty(Errors(workflow));
            Assert.True(new WorkflowValidator(workflow).IsValid);
        }

        [Fact]
        public void StartAndEndRelationsAreRequired()
        {
            var withoutStart = ValidWorkflow(out _, out _);
            // Beziehungen is replaced by a filtered copy, leaving the other relations intact.
            withoutStart.Beziehungen = withoutStart.Beziehungen.Where(b => !(b is Startbeziehung)).ToList();
            var withoutEnd = ValidWorkflow(out _, out _);
            withoutEnd.Beziehungen = withoutEnd.Beziehungen.Where(b => !(b is Endbeziehung)).ToList();

            Assert.Contains("Im Workflow gibt es keine Startbeziehung.", Errors(withoutStart));
            Assert.Contains("Im Workflow gibt es keine Endbeziehung.", Errors(withoutEnd));
        }

        [Fact]
        public void StepWithoutIncomingRelationIsReported()
        {
            var workflow = ValidWorkflow(out _, out _);
            // C has an end relation but no relation leading into it.
            var orphan = new Rechnungsprüfung { Id = 3, Name = "C", CanRechnungsverantwortlicherAudit = true };
            workflow.Prüfungen.Add(orphan);
            workflow.Beziehungen.Add(new Endbeziehung { Source = orphan, Conditions = new List<Condition>() });

            Assert.Contains("Für die Prüfung 'C' fehlt eine Beziehung.", Errors(workflow));
        }

        [Fact]
        public void EachStepNeedsExactlyOneUnconditionalRelationAtPriorityZero()
        {
            // A second unconditional relation at another priority.
            var twoUnconditional = ValidWorkflow(out var a, out _);
            // A already has an unconditional relation to B at priority 0; this unconditional end
            // at priority 1 is a second one.
            twoUnconditional.Beziehungen.Add(new Endbeziehung { Source = a, Priority = 1, Conditions = new List<Condition>() });
            // The only relation of A carries a condition.
            var noUnconditional = ValidWorkflow(out a, out _);
            // With a condition on A's only relation, none of A's relations is unconditional.
            noUnconditional.Beziehungen.OfType<Prüfungsbeziehung>().Single().Conditions.Add(BetragCondition(ConditionOperator.GreaterThan, "10"));
            // The only unconditional relation of A has priority 1.
            var wrongPriority = ValidWorkflow(out a, out _);
            // Moving the only unconditional relation to priority 1 is reported with the "too many"
            // message, not the "none" message.
            wrongPriority.Beziehungen.OfType<Prüfungsbeziehung>().Single().Priority = 1;

            Assert.Contains("Für die Prüfung 'A' existieren zu viele bedingungslose Beziehungen.", Errors(twoUnconditional));
            Assert.Contains("Für die Prüfung 'A' existiert keine bedingungslose Beziehung.", Errors(noUnconditional));
            Assert.Contains("Für die Prüfung 'A' existieren zu viele bedingungslose Beziehungen.", Errors(wrongPriority));
        }

        [Fact]
        public void PrioritiesOfOneStepMustDiffer()
        {
            var workflow = ValidWorkflow(out var a, out _);
            // A conditional relation at priority 0 clashes with A's unconditional relation at the
            // same priority.
            workflow.Beziehungen.Add(new Endbeziehung { Source = a, Priority = 0, Conditions = new List<Condition> { BetragCondition(ConditionOperator.GreaterThan, "10") } });

            Assert.Contains("Für die Prüfung 'A' gibt es mehrere Beziehungen mit gleicher Priorität.", Errors(workflow));
        }

        [Fact]
        public void StepThatNobodyCanAuditIsReported()
        {
            var workflow = ValidWorkflow(out _, out var b);
            // B has no listed persons, so once split owners are barred, nobody can audit it.
            b.CanAufteilungsverantwortlicherAudit = false;

            Assert.Contains("Die Prüfung kann von niemandem geprüft werden.", Errors(workflow));
        }

        [Fact]
        public void LoopIsReportedWithItsPath()
        {
            var workflow = ValidWorkflow(out var a, out var b);
            // The conditional back edge from B to A lets A be reached twice. The message names the
            // step and the path along which it recurs.
            workflow.Beziehungen.Add(new Prüfungsbeziehung { Source = b, Target = a, Priority = 1, Conditions = new List<Condition> { BetragCondition(ConditionOperator.GreaterThan, "10") } });

            Assert.Contains("Die Prüfung 'A' wird mehrfach durchlaufen. [A > B > A]", Errors(workflow));
        }

        /// <summary>
        /// Shared with the navigator tests; the condition compares the invoice's Betrag with the
        /// value given as text.
        /// </summary>
        internal static RechnungCondition BetragCondition(ConditionOperator op, string value) =>
            new RechnungCondition { Property = nameof(Rechnung.Betrag), Operator = op, Value = value };
    }

    /// <summary>
    /// WorkflowNavigator on a cached workflow definition; no database is used because the
    /// definition is put into the cache directly.
    /// </summary>
    public class WorkflowNavigatorTests
    {
        // Start(prio 1: Betrag > 1000) -> A, Start(prio 0) -> B
        // A -> B (prio 0), A -> End (prio 1: every split under 100)
        // B -> C (prio 0), C -> End (prio 0)
        private readonly Rechnungsprüfung a = new Rechnungsprüfung { Id = 11, Name = "A", WorkflowDefinitionId = 5 };
        /// <summary>
        /// Like A, steps B and C belong to definition 5, the definition put into the cache.
        /// </summary>
        private readonly Rechnungsprüfung b = new Rechnungsprüfung { Id = 12, Name = "B", WorkflowDefinitionId = 5 };
        private readonly Aufteilungsprüfung c = new Aufteilungsprüfung { Id = 13, Name = "C", WorkflowDefinitionId = 5 };
        private readonly WorkflowNavigator navigator;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own cache and
        /// navigator.
        /// </summary>
        public WorkflowNavigatorTests()
        {
            // Relations name their steps only by Id, without navigation properties.
            var workflow = new WorkflowDefinition
            {
                Id = 5,
                Prüfungen = new List<Prüfung> { a, b, c },
                Beziehungen = new List<PrüfungsbeziehungBase>
                {
                    new Startbeziehung { Id = 1, TargetId = a.Id, Priority = 1, Conditions = new List<Condition> { WorkflowValidatorTests.BetragCondition(ConditionOperator.GreaterThan, "1000") } },
                    new Startbeziehung { Id = 2, TargetId = b.Id, Priority = 0, Conditions = new List<Condition>() },
                    new Prüfungsbeziehung { Id = 3, SourceId = a.Id, TargetId = b.Id, Priority = 0, Conditions = new List<Condition>() },
                    new Endbeziehung { Id = 4, SourceId = a.Id, Priority = 1, Conditions = new List<Condition>
                    {
                        new AufteilungCondition { Property = nameof(Aufteilung.Betrag), Operator = ConditionOperator.LessThan, Value = "100", Scope = AufteilungScope.All },
                    } },
                    new Prüfungsbeziehung { Id = 5, SourceId = b.Id, TargetId = c.Id, Priority = 0, Conditions = new List<Condition>() },
                    new Endbeziehung { Id = 6, SourceId = c.Id, Priority = 0, Conditions = new List<Condition>() },
                },
            };

            // The cache is filled directly instead of from its repository.
            var cache = new WorkflowDefinitionCache(null);
            // The private dictionary is reached through reflection and receives the definition
            // under its Id. The field names must match the cache's private fields, or GetField
            // returns null and the next call fails.
            var cached = (Dictionary<int, WorkflowDefinition>)typeof(WorkflowDefinitionCache)
                .GetField("cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache);
            cached.Add(workflow.Id, workflow);
            // The same definition is also set as the cache's current one.
            typeof(WorkflowDefinitionCache).GetField("current", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cache, workflow);
            // The navigator's second argument is left null.
            navigator = new WorkflowNavigator(cache, null);
        }

        /// <summary>
        /// No PrüfungId is set, so the invoice has not entered the workflow yet. Splits get the Ids
        /// 1, 2, … in order.
        /// </summary>
        private static Rechnung NewRechnung(decimal betrag, params decimal[] aufteilungen) => new Rechnung
        {
            Id = 1,
            Betrag = betrag,
            Aufteilungen = aufteilungen.Select((x, i) => new Aufteilung { Id = i + 1, Betrag = x }).ToList(),
            PastPrüfungen = new List<Prüfung>(),
        };

        [Fact]
        public void StartRelationIsChosenByPriorityAndCondition()
        {
            // 5000 meets the priority 1 condition Betrag > 1000, so the start leads to A. 500
            // fails it and falls back to the unconditional start at priority 0, leading to B.
            Assert.Equal(a.Id, navigator.GetNextPrüfungsbeziehung(NewRechnung(5000m)).TargetId);
            Assert.Equal(b.Id, navigator.GetNextPrüfungsbeziehung(NewRechnung(500m)).TargetId);
        }

        [Fact]
        public void TransmittedRechnungHasNoNextRelation()
        {
            var rechnung = NewRechnung(5000m);
            // An invoice marked as transmitted has no next relation.
            rechnung.AnFiBuÜbermittelt = true;

            Assert.Null(navigator.GetNextPrüfungsbeziehung(rechnung));
        }

        [Fact]
        public void AufteilungConditionWithScopeAllNeedsEverySplit()
        {
            // At A, splits of 50 and 99 are all under 100, so the priority 1 end relation applies.
            // A split of exactly 100 fails LessThan, so that invoice goes on to B.
            var allSmall = NewRechnung(150m, 50m, 99m);
            allSmall.PrüfungId = a.Id;
            var oneLarge = NewRechnung(150m, 50m, 100m);
            oneLarge.PrüfungId = a.Id;

            Assert.IsType<Endbeziehung>(navigator.GetNextPrüfungsbeziehung(allSmall));
            Assert.Equal(b.Id, navigator.GetNextPrüfungsbeziehung(oneLarge).TargetId);
        }

        [Fact]
        public void MinimumNumberOfRemainingPrüfungenFollowsTheShortestPath()
        {
            // The count includes the given step: A can end directly (1), B must pass C (B and C,
            // so 2), and C ends directly (1).
            Assert.Equal(1, navigator.GetMinimumNumberOfRemainingPrüfungen(a));
            Assert.Equal(2, navigator.GetMinimumNumberOfRemainingPrüfungen(b));
            Assert.Equal(1, navigator.GetMinimumNumberOfRemainingPrüfungen(c));
        }

        [Fact]
        public void PreviousPrüfungIsTheHighestPrioritySourceAlreadyPassed()
        {
            // B is C's only source and counts only if it is among the passed steps; a null current
            // step gives null.
            Assert.Equal(b.Id, navigator.GetPreviousPrüfung(c.Id, new[] { a.Id, b.Id }).Id);
            Assert.Null(navigator.GetPreviousPrüfung(c.Id, new[] { a.Id }));
            Assert.Null(navigator.GetPreviousPrüfung(null, new[] { b.Id }));
        }

        [Fact]
        public void ValidatePathReplaysThePassedSteps()
        {
            // Betrag > 1000 starts at A; with a split of 100 or more A leads to B.
            var matching = NewRechnung(5000m, 5000m);
            matching.PrüfungId = b.Id;
            matching.PastPrüfungen.Add(a);
            // A small amount starts at B, so C cannot be reached over A.
            var mismatching = NewRechnung(500m, 500m);
            mismatching.PrüfungId = c.Id;
            mismatching.PastPrüfungen.Add(a);

            Assert.True(navigator.ValidatePath(matching));
            Assert.False(navigator.ValidatePath(mismatching));
        }

        [Fact]
        public void ValidatePathRejectsFinishedRechnungen()
        {
            var transmitted = NewRechnung(500m);
            transmitted.AnFiBuÜbermittelt = true;
            var rejected = NewRechnung(500m);
            rejected.RejectedAt = DateTime.Now;

            // Transmitted or rejected invoices are not replayed; instead they make ValidatePath
            // throw.
            Assert.Throws<ArgumentException>(() => navigator.ValidatePath(transmitted));
            Assert.Throws<ArgumentException>(() => navigator.ValidatePath(rejected));
        }
    }

    /// <summary>
    /// The permission filter of the invoice list, as RechnungManager.GetRechnungen calls it, on invoices in memory
    /// with the workflow definition put into the cache directly.
    /// </summary>
    public class RechnungFilterTests
    {
        /// <summary>
        /// A person of a split audit that split owners may not audit sees the invoice whose split is on a Kostenart
        /// the person has Vollzugriff on, not the one whose only split the person owns without permission.
        /// </summary>
        [Fact]
        public void SplitAuditShowsOnlyInvoicesWithAPermittedSplit()
        {
            // The audit requires object permissions, and prüfer is among its actual persons.
            var prüfer = new Person { Id = 7 };
            var prüfung = new Aufteilungsprüfung { Id = 3, Name = "Sachlich", RequireObjectPermissions = true, ActualPersons = new List<Person> { prüfer } };
            // Only the private dictionary is filled here, with the definition under Id 1 holding
            // the audit.
            var cache = new WorkflowDefinitionCache(null);
            ((Dictionary<int, WorkflowDefinition>)typeof(WorkflowDefinitionCache).GetField("cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache))
                .Add(1, new WorkflowDefinition { Id = 1, Prüfungen = new List<Prüfung> { prüfung } });
            AccessControlList Acl(params AccessListPerson[] persons) => new AccessControlList { Persons = persons, Groups = new List<AccessListGroup>() };
            // The department's access list grants nobody anything.
            var abteilung = new Kostenstelle { AccessControlList = Acl() };
            // All collections are set to empty ones rather than left null.
            Rechnung Rechnung(int id, AccessControlList kostenartAcl, Person verantwortlicher) => new Rechnung
            {
                Id = id, Rechnungsnummer = $"R-{id}", Abteilung = abteilung, Prüfung = prüfung, PastPrüfungen = new List<Prüfung>(), Skontogrenzen = new List<Skontogrenze>(), Tags = new HashSet<Tag>(),
                Aufteilungen = new List<Aufteilung> { new Aufteilung { Kostenart = new Kostenart { AccessControlList = kostenartAcl }, Kostenstelle = abteilung, Verantwortlicher = verantwortlicher, Tags = new HashSet<Tag>() } },
            };
            // Invoice 1's split is on a Kostenart where prüfer has Vollzugriff, and the split has
            // no owner. Invoice 2's split is owned by prüfer, on a Kostenart with an empty access
            // list.
            var rechnungen = new[] { Rechnung(1, Acl(new AccessListPerson { PrincipalId = prüfer.Id, ExtendedPermissions = ExtendedPermission.Vollzugriff }), null), Rechnung(2, Acl(), prüfer) };

            var shown = new RechnungFilter(cache, null).GetRechnungPreviewDtos(rechnungen.AsQueryable(), prüfer, null, true, null);

            // Under this audit, owning a split is not enough, so only R-1 is shown.
            Assert.Equal(new[] { "R-1" }, shown.Select(e => e.Rechnung.Rechnungsnummer));
        }
    }
}
