/*
 * Reads, filters and saves workflow definitions for the Rechnung module. Reading maps each
 * definition, with its Beziehungen, conditions and Prüfungen, to a WorkflowDto. It then rewrites
 * conditions on id properties so they carry the referenced DTOs, which generic repository methods
 * load when reflection invokes them. The person history of a Prüfung is folded into periods during
 * which each person held it. Saving maps a DTO back to an entity, rewires its links to the
 * Prüfungen inside the same definition, resets their ids, validates it and stores it in one
 * transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using Telrovik.Repository;
using Telrovik.Utils;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    [RequiredModule(LicenseModule.Rechnung)]
    public class WorkflowDefinitionManager : ObjectManager<WorkflowDefinitionManager>
    {
        private readonly PermissiveRepository<WorkflowDefinition> workflowDefinitionRepository;
        private readonly PermissiveRepository<PrüfungPersonHistoryItem> historyRepository;
        /// <summary>
        /// Hands out repositories by entity type for the reflective lookups and the Prüfung
        /// existence check.
        /// </summary>
        private readonly RepositoryProvider repositoryProvider;

        public WorkflowDefinitionManager(PermissiveRepository<WorkflowDefinition> workflowDefinitionRepository, PermissiveRepository<PrüfungPersonHistoryItem> historyRepository, RepositoryProvider repositoryProvider)
        {
            this.workflowDefinitionRepository = workflowDefinitionRepository;
            this.historyRepository = historyRepository;
            this.repositoryProvider = repositoryProvider;
        }

        public IList<WorkflowDto> GetWorkflowDefinitions(int? workflowDefinitionId = null)
        {
            var person = PersonProvider.CurrentPerson;
            // Either of the two functions is enough. Without both, the call throws before any
            // query runs.
            if (!person.SatisfiesFunction(RechnungseingangFunctions.AlleRechnungenAnzeigen)
                && !person.SatisfiesFunction(RechnungseingangFunctions.WorkflowBearbeiten))
                throw new RequiredFunctionNotSatisfiedException();
            // DeletedScope.All keeps deleted definitions, unlike the entity lookups further down,
            // which use Exclude.
            var definitions = workflowDefinitionRepository.All(DeletedScope.All);
            if (workflowDefinitionId != null)
                definitions = definitions.WithId(workflowDefinitionId.Value);
            // The Includes load conditions, actual persons and ModifiedBy in the same query, so
            // they are loaded before MapTo runs on the materialized list.
            var workflows = definitions
                .Include(w => w.Beziehungen.Select(b => b.Conditions))
                .Include(w => w.Prüfungen.Select(p => p.ActualPersons))
                .Include(w => w.ModifiedBy)
                .ToList()
                .MapTo<WorkflowDto>()
                .ToArray();
            // The rewriting works on the mapped DTOs, not on the entities.
            ReplacePropertyConditionIds(workflows);
            return workflows;
        }

        private void ReplacePropertyConditionIds(WorkflowDto[] workflows)
        {
            foreach (var workflow in workflows)
                foreach (var condition in workflow.Beziehungen.SelectMany(b => b.Conditions).OfType<PropertyConditionDto>().Where(c => c.Property.EndsWith("Id")))
                {
                    // Strips the id suffix. For example, "Owner.Id" (length 8) loses 3 characters
                    // and becomes "Owner", while "OwnerId" (length 7) loses 2 and also becomes
                    // "Owner".
                    var propertyName = condition.Property.Remove(condition.Property.Length - (condition.Property.EndsWith(".Id") ? 3 : 2));
                    // Rechnung conditions resolve the path on the Rechnung types, and every other
                    // property condition resolves it on the Aufteilung types. dtoType is what
                    // values get mapped to, and entityType decides whether to rewrite.
                    var dtoType = PropertyPathValueResolver.GetPropertyType(condition is RechnungConditionDto ? typeof(RechnungDto) : typeof(AufteilungDto), propertyName);
                    var entityType = PropertyPathValueResolver.GetPropertyType(condition is RechnungConditionDto ? typeof(Telrovik.DataModels.Rechnung.Rechnung) : typeof(Aufteilung), propertyName);
                    // Only targets derived from Minimal, apart from Skontogrenze, are rewritten.
                    // All other conditions keep their id path and raw value.
                    if (entityType != null && entityType != typeof(Skontogrenze) && entityType.IsSubclassOf(typeof(Minimal)))
                    {
                        condition.Property = propertyName;
                        // For In and NotIn with a value collection, all ids load in one batch. If
                        // Values is null, the single-value branch below runs instead.
                        if (condition.Operator == ConditionOperator.In || condition.Operator == ConditionOperator.NotIn)
                        {
                            var values = (IEnumerable)condition.Values;
                            if (values != null)
                            {
                                // Each value must be a boxed int for Cast to succeed. Ids that
                                // match no non-deleted row are dropped without error.
                                var entities = GetEntities(entityType, dtoType, values.Cast<int>().ToArray()).OfType<object>().ToArray();
                                // Copying into an array typed as dtoType lets the cast to
                                // IEnumerable<MinimalDto> succeed through array covariance. The
                                // continue then skips the single-value assignment.
                                var array = Array.CreateInstance(dtoType, entities.Length);
                                Array.Copy(entities, array, entities.Length);
                                condition.Values = (IEnumerable<MinimalDto>)array;
                                continue;
                            }
                        }
                        if (condition.Value != null)
                            condition.Value = GetEntity(entityType, dtoType, (int)condition.Value);
                    }
                }
        }

        private object GetEntity(Type entityType, Type dtoType, int id)
        {
            // Closes a placeholder generic method over the runtime types and invokes it on this
            // instance. MinimalDto targets use list mapping, and all others are mapped one entity
            // at a time through Mapper.
            if (dtoType.IsSubclassOf(typeof(MinimalDto)))
                return AssemblyUtils.GetGenericMethod(() => GetMinimalEntity<Minimal, Dto>(0), entityType, dtoType).Invoke(this, new object[] { id });
            return AssemblyUtils.GetGenericMethod(() => GetNonMinimalEntity<Minimal, Dto>(0), entityType, dtoType).Invoke(this, new object[] { id });
        }

        private IEnumerable GetEntities(Type entityType, Type dtoType, int[] ids)
        {
            // Always closes GetMinimalEntities, whatever dtoType derives from.
            return (IEnumerable)AssemblyUtils.GetGenericMethod(() => GetMinimalEntities<Minimal, Dto>(null), entityType, dtoType).Invoke(this, new object[] { ids });
        }

        private TDto GetMinimalEntity<T, TDto>(int id)
            where T : Minimal
            where TDto : MinimalDto
        {
            // Loads and maps every non-deleted row of T, then picks the id in memory. It returns
            // null when nothing matches, and SingleOrDefault throws if the id appears twice.
            return repositoryProvider.GetPermissiveRepository<T>().All(DeletedScope.Exclude).ToList<TDto>().SingleOrDefault(e => e.Id == id);
        }

        private IEnumerable<TDto> GetMinimalEntities<T, TDto>(int[] ids)
            where T : Minimal
            where TDto : MinimalDto
        {
            // Also loads and maps every non-deleted row. The Where is lazy, so it runs only when
            // the caller enumerates it.
            return repositoryProvider.GetPermissiveRepository<T>().All(DeletedScope.Exclude).ToList<TDto>().Where(e => ids.Contains(e.Id));
        }

        private TDto GetNonMinimalEntity<T, TDto>(int id)
            where T : Minimal
        {
            // Unlike the minimal variants, this filters by id in the query before mapping.
            var entity = repositoryProvider.GetPermissiveRepository<T>().All(DeletedScope.Exclude).WithId(id).SingleOrDefault();
            return Mapper.Map<TDto>(entity);
        }

        /// <summary>
        /// The periods in which a person was allowed to check the Prüfung, from its person
        /// history; only periods that overlap from to until are returned.
        /// </summary>
        public IEnumerable<HistorizedPrüfungPermission> GetHistorizedPrüfungPermissions(int prüfungId, DateTime? from, DateTime? until)
        {
            var person = PersonProvider.CurrentPerson;
            if (!person.SatisfiesFunction(RechnungseingangFunctions.AlleRechnungenAnzeigen)
                && !person.SatisfiesFunction(RechnungseingangFunctions.WorkflowBearbeiten))
                throw new RequiredFunctionNotSatisfiedException();
            // The check includes deleted Prüfungen, so their history can still be read. An unknown
            // id raises EntityNotFoundException.
            if (!repositoryProvider.GetPermissiveRepository<Prüfung>().All(DeletedScope.All).WithId(prüfungId).Any())
                throw new EntityNotFoundException(typeof(Prüfung), prüfungId);

            // Ordering by date matters because GroupBy keeps source order within each group, so
            // every person's entries are walked in chronological order.
            var items = historyRepository.All()
                .Where(h => h.PrüfungId == prüfungId)
                .Include(h => h.Person)
                .OrderBy(h => h.Date)
                .ToList();
            var permissions = new List<HistorizedPrüfungPermission>();
            foreach (var personItems in items.GroupBy(h => h.PersonId))
            {
                // Tracks the currently open period. For example, adds on the 1st and 5th followed
                // by removals on the 10th and 12th give one period from the 1st to the 10th. The
                // second add and the second removal are ignored, and a later add opens a period
                // with no Until.
                HistorizedPrüfungPermission open = null;
                foreach (var item in personItems)
                {
                    if (!item.IsRemoved && open == null)
                    {
                        open = new HistorizedPrüfungPermission { Person = Mapper.Map<Telrovik.BusinessObjects.Staff.PersonListDto>(item.Person), From = item.Date };
                        permissions.Add(open);
                    }
                    else if (item.IsRemoved && open != null)
                    {
                        open.Until = item.Date;
                        open = null;
                    }
                }
            }

            // Keeps periods that overlap the range, and a null bound disables its side. With a
            // range of Mar 1 to Mar 31, Feb 1 to Feb 20 is dropped, Feb 1 to Mar 3 is kept, and a
            // period from Feb 1 with no Until is kept.
            return permissions.Where(p => (!until.HasValue || p.From <= until) && (!from.HasValue || !p.Until.HasValue || p.Until >= from)).ToArray();
        }

        [Permissions.RequiredFunction(FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
        public void SaveWorkflowDefinition(WorkflowDto workflowDto)
        {
            // The check is against the current local time, so a ValidAfter of exactly now or
            // earlier is rejected.
            if (workflowDto.ValidAfter < DateTime.Now)
                throw new ArgumentException("Das Datum, ab dem der Workflow gültig ist, muss in der Zukunft liegen.", nameof(WorkflowDto.ValidAfter));
            var workflowDefinition = Mapper.Map<WorkflowDefinition>(workflowDto);
            using var transaction = new RepositoryTransaction(true);
            var repository = transaction.GetPermissiveRepository<WorkflowDefinition>();
            // Mapping leaves links as ids. Each one is pointed at the Prüfung instance in this
            // definition so the whole graph saves together. Single throws if an id matches none or
            // several.
            foreach (var beziehung in workflowDefinition.Beziehungen)
            {
                if (beziehung.SourceId != null)
                    beziehung.Source = workflowDefinition.Prüfungen.Single(p => p.Id == beziehung.SourceId);
                if (beziehung.TargetId != null)
                    beziehung.Target = workflowDefinition.Prüfungen.Single(p => p.Id == beziehung.TargetId);
                foreach (var prüfung in beziehung.Conditions.OfType<AuditCondition>())
                {
                    var prüfungId = prüfung.Prüfung.Id;
                    prüfung.Prüfung = workflowDefinition.Prüfungen.Single(p => p.Id == prüfungId);
                }
            }
            // Ids are zeroed only after linking, because the matching above relies on them.
            // Zeroing them makes every Prüfung save as a new row.
            workflowDefinition.Prüfungen.ToList().ForEach(p => p.Id = 0);
            var errors = new WorkflowValidator(workflowDefinition).GetErrors();
            // On errors, nothing is saved, and the transaction is disposed without a commit.
            if (errors.Any())
                throw new ArgumentException(string.Join("\n", errors), nameof(workflowDefinition));
            // Commit runs only after Save returns, so any failure during saving leaves the
            // transaction uncommitted.
            repository.Save(workflowDefinition);
            transaction.Commit();
        }
    }
}
