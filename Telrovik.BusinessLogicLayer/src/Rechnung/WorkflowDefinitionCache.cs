/*
 * Keeps detached WorkflowDefinition graphs in memory, keyed by id, and answers lookups by id, by a
 * contained Prüfung, and for the definition valid right now. On a miss, the definition is loaded
 * through two repository reads. Its Beziehungen and Prüfungen are rebuilt as concrete subclasses,
 * ActualPersons are attached as id-only Person objects, and each AuditCondition is pointed at the
 * matching Prüfung instance. One lock guards the dictionary, while the current definition and the
 * time it must be re-evaluated live in separate fields. Static repository and group events reset
 * these caches, so Dispose must be called to detach the instance from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.DataModels;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using Telrovik.Repository.Events;

namespace Telrovik.BusinessLogicLayer.Rechnung;

internal class WorkflowDefinitionCache : IDisposable
{
    /// <summary>
    /// Maps a definition id to a fully built graph; entries stay until ClearCache runs on a group
    /// structure change.
    /// </summary>
    private readonly Dictionary<int, WorkflowDefinition> cache = new();
    private readonly PermissiveRepository<WorkflowDefinition> repository;
    /// <summary>
    /// Guards every read and write of cache; current and currentNextValidAfter are not covered by
    /// it.
    /// </summary>
    private readonly object lockObject = new();
    private WorkflowDefinition? current;
    /// <summary>
    /// ValidAfter of the earliest definition that starts after the last evaluation of Current, or
    /// null when none exists; once this moment passes, Current is looked up again.
    /// </summary>
    private DateTime? currentNextValidAfter;
    private bool disposedValue;

    public int CacheCount => cache.Count();

    public WorkflowDefinitionCache(PermissiveRepository<WorkflowDefinition> repository)
    {
        this.repository = repository;

        // Both events are static, so they hold a reference to this instance until Dispose removes
        // the handlers.
        PermissiveRepository<WorkflowDefinition>.Saved += OnSaved;
        GroupStructureChangedProvider.GroupStructureChanged += OnPermissionChanged;
    }

    private void OnSaved(object? sender, EntitySavedEventArgs<WorkflowDefinition> args)
    {
        // Only the current pointer is reset; graphs already in cache keep the state they were
        // loaded with until the group structure changes.
        current = null;
    }

    private void OnPermissionChanged(object? sender, EventArgs e)
    {
        ClearCache();
    }

    private void ClearCache()
    {
        lock (lockObject)
        {
            cache.Clear();
        }
    }

    public WorkflowDefinition GetWorkflowDefinition(int workflowDefinitionId)
    {
        // This first lookup is only a fast path, and the lookup under the lock below decides.
        WorkflowDefinition? workflowDefinition;
        lock (lockObject)
        {
            cache.TryGetValue(workflowDefinitionId, out workflowDefinition);
        }

        if (workflowDefinition == null)
        {
            lock (lockObject)
            {
                // Checked again under the same lock that guards Add below, so two callers missing
                // at once load the definition once and Add never sees a duplicate key.
                if (!cache.TryGetValue(workflowDefinitionId, out workflowDefinition))
                {
                    // Everything before AsEnumerable is part of the repository query, so the
                    // concrete subtype of each Beziehung and Prüfung is captured there as an enum
                    // or flag. After it, new entities are built in memory. A Startbeziehung gets
                    // no SourceId and an Endbeziehung no TargetId. Any Prüfung that is not an
                    // Aufteilungsprüfung becomes a Rechnungsprüfung, and AufteilungScope falls
                    // back to Single when the loaded row was not a Rechnungsprüfung. No row throws
                    // EntityNotFoundException.
                    workflowDefinition = repository.AllNoTracking()
                        .WithId(workflowDefinitionId)
                        .Select(w => new
                        {
                            w.Id,
                            w.Comment,
                            w.ModifiedAt,
                            w.ModifiedBy,
                            w.ModifiedById,
                            w.ValidAfter,
                            Beziehungen = w.Beziehungen.Select(b => new
                            {
                                Type = b is Telrovik.DataModels.Rechnung.Startbeziehung
                                    ? BeziehungType.Start
                                    : b is Endbeziehung
                                        ? BeziehungType.End
                                        : BeziehungType.Normal, b.Conditions, b.Id, b.Priority, b.SourceId, b.TargetId
                            }),
                            Prüfungen = w.Prüfungen.Select(p => new
                            {
                                IsAufteilung = p is Aufteilungsprüfung, AufteilungScope =
                                    p is Rechnungsprüfung
                                        ? (p as Rechnungsprüfung).AufteilungScope
                                        : AufteilungScope.Single, p.Id, p.Name, p.Color,
                                CanAufteilungsverantwortlicherAudit =
                                    p is Aufteilungsprüfung && (p as Aufteilungsprüfung).CanAufteilungsverantwortlicherAudit,
                                p.CanRechnungsverantwortlicherAudit, p.CanKostenstelleAudit,
                                p.RequireObjectPermissions, p.ExcludePreviousAuditors, p.GroupName
                            }),
                        })
                        .AsEnumerable()
                        .Select(w => new WorkflowDefinition
                            {
                                Id = w.Id,
                                Comment = w.Comment,
                                ModifiedAt = w.ModifiedAt,
                                ModifiedBy = w.ModifiedBy,
                                ModifiedById = w.ModifiedById,
                                ValidAfter = w.ValidAfter,
                                Beziehungen = w.Beziehungen.Select(b =>
                                        (PrüfungsbeziehungBase)(b.Type switch
                                        {
                                            BeziehungType.Normal => new Prüfungsbeziehung
                                                { Id = b.Id, Conditions = b.Conditions, Priority = b.Priority, SourceId = b.SourceId, TargetId = b.TargetId },
                                            BeziehungType.Start => new Startbeziehung
                                                { Id = b.Id, Conditions = b.Conditions, Priority = b.Priority, TargetId = b.TargetId },
                                            BeziehungType.End => new Endbeziehung
                                                { Id = b.Id, Conditions = b.Conditions, Priority = b.Priority,  SourceId = b.SourceId },
                                            _ => throw new ArgumentOutOfRangeException(),
                                        }))
                                    .ToArray(),
                                Prüfungen = w.Prüfungen.Select(p =>
                                        (Prüfung)(!p.IsAufteilung
                                            ? new Rechnungsprüfung
                                            {
                                                AufteilungScope = p.AufteilungScope, CanKostenstelleAudit = p.CanKostenstelleAudit,
                                                CanRechnungsverantwortlicherAudit = p.CanRechnungsverantwortlicherAudit, Color = p.Color,
                                                ExcludePreviousAuditors = p.ExcludePreviousAuditors, Id = p.Id, Name = p.Name,
                                                RequireObjectPermissions = p.RequireObjectPermissions, WorkflowDefinitionId = w.Id, GroupName = p.GroupName,
                                            }
                                            : new Aufteilungsprüfung
                                            {
                                                CanAufteilungsverantwortlicherAudit = p.CanAufteilungsverantwortlicherAudit, CanKostenstelleAudit = p.CanKostenstelleAudit,
                                                CanRechnungsverantwortlicherAudit = p.CanRechnungsverantwortlicherAudit, Color = p.Color,
                                                ExcludePreviousAuditors = p.ExcludePreviousAuditors, Id = p.Id, Name = p.Name,
                                                RequireObjectPermissions = p.RequireObjectPermissions, WorkflowDefinitionId = w.Id, GroupName = p.GroupName,
                                            }))
                                    .ToArray()
                            })
                        .SingleOrDefault() ?? throw new EntityNotFoundException(typeof(WorkflowDefinition), workflowDefinitionId);

                    if (workflowDefinition.Prüfungen != null)
                    {
                        // ActualPersons are read in a second query as Prüfung id to person ids;
                        // Single throws if the definition is gone by then.
                        var actualPersons = repository.AllNoTracking()
                            .WithId(workflowDefinitionId)
                            .Select(w => w.Prüfungen.Select(p =>
                                new { p.Id, ActualPersonIds = p.ActualPersons.Select(e => e.Id) }))
                            .Single()
                            .ToDictionary(p => p.Id, p => p.ActualPersonIds);
                        foreach (var prüfung in workflowDefinition.Prüfungen)
                        {
                            // Every Prüfung of this definition has a key here because both reads
                            // select the same Prüfungen.
                            var persons = actualPersons[prüfung.Id];
                            // These Person objects carry only Id; no other person data is loaded.
                            prüfung.ActualPersons = persons.Select(i => new Telrovik.DataModels.Staff.Person { Id = i }).ToArray();
                        }

                        // hook up entities
                        var prüfungDict = workflowDefinition.Prüfungen.ToDictionary(p => p.Id);
                        var auditConditions = workflowDefinition.Beziehungen
                            .SelectMany(b => b.Conditions)
                            .OfType<AuditCondition>();
                        foreach (var condition in auditConditions)
                        {
                            // Links each condition to the Prüfung instance of this same graph; a
                            // PrüfungId outside this definition throws KeyNotFoundException.
                            condition.Prüfung = prüfungDict[condition.PrüfungId];
                        }
                    }

                    cache.Add(workflowDefinitionId, workflowDefinition);
                }
            }
        }

        return workflowDefinition;
    }

    /// <summary>
    /// The current definition is found once and kept until a definition is saved or the ValidAfter
    /// of the next future definition passes.
    /// </summary>
    public WorkflowDefinition Current => current != null && !(currentNextValidAfter <= DateTime.Now)
        ? current
        : (current = GetCurrentWorkflowDefinition());

    private WorkflowDefinition GetCurrentWorkflowDefinition()
    {
        var now = DateTime.Now;
        // Example: one definition valid since yesterday and one starting tomorrow. This stores
        // tomorrow's value, and the next query returns yesterday's id, so Current reloads once
        // tomorrow's moment passes. With no future definition the field becomes null, and the
        // lifted comparison in Current is then false, so the cached value is kept.
        currentNextValidAfter = repository.All()
            .Where(d => d.ValidAfter > now)
            .OrderBy(d => d.ValidAfter)
            .Select(d => (DateTime?)d.ValidAfter)
            .FirstOrDefault();
        // Picks the definition with the latest ValidAfter not after now; FirstOrDefault yields 0
        // when none is valid yet.
        var id = repository.All()
            .Where(d => d.ValidAfter <= now)
            .OrderByDescending(d => d.ValidAfter)
            .Select(d => d.Id)
            .FirstOrDefault();
        // Id 0 is read as no valid definition.
        if (id == 0) throw new NoValidWorkflowException();
        return GetWorkflowDefinition(id);
    }


    public WorkflowDefinition GetWorkflowDefinitionByPrüfung(int prüfungId)
    {
        // Searches the cached definitions first; a definition with a null
        // Prüfungen list would throw here.
        WorkflowDefinition? cachedVersion;
        lock (lockObject)
        {
            // Scans all cached graphs in dictionary order and returns the first that contains the
            // Prüfung.
            cachedVersion = cache.Values.FirstOrDefault(d => d.Prüfungen.Any(p => p.Id == prüfungId));
        }
        if (cachedVersion != null) return cachedVersion;

        // Falls back to the repository only on a cache miss; DefaultIfEmpty(0) makes an unknown
        // Prüfung yield 0, which leads to the exception below.
        var id = repository.All()
            .Where(d => d.Prüfungen.Any(p => p.Id == prüfungId))
            .Select(d => d.Id)
            .DefaultIfEmpty(0)
            .FirstOrDefault();
        if (id > 0) return GetWorkflowDefinition(id);

        throw new ArgumentOutOfRangeException("prüfungId",
            "Für die angegebene Prüfung konnte kein zugehöriger Workflow gefunden werden.");
    }

    public Prüfung GetPrüfung(int prüfungId)
    {
        // Single throws unless exactly one Prüfung in the returned graph has this id.
        return GetWorkflowDefinitionByPrüfung(prüfungId)!.Prüfungen!.Single(p => p.Id == prüfungId);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                // Detaching from the static events lets the instance be collected; without this,
                // saves and group changes would keep calling into it.
                PermissiveRepository<WorkflowDefinition>.Saved -= OnSaved;
                GroupStructureChangedProvider.GroupStructureChanged -= OnPermissionChanged;
            }

            // Set even when disposing is false, so repeated calls do nothing.
            disposedValue = true;
        }
    }


    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Records the concrete Beziehung subclass inside the repository projection so the in-memory
    /// step can build the matching type.
    /// </summary>
    private enum BeziehungType
    {
        Normal,
        Start,
        End
    }
}
