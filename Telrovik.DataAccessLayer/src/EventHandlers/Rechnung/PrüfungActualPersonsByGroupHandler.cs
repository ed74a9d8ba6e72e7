/*
 * Finds the Prüfungen affected by changes to Group.Parents or Person.Groups and, after the save,
 * rebuilds their ActualPersons. OnSave and OnDelete collect ids of Prüfungen reached through the
 * target group. OnAfterSaveChanges reloads each one, recomputes its persons and saves. The id list
 * is the only link between the two phases, so both must run on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;

namespace Telrovik.DataAccessLayer.EventHandlers.Rechnung {
    /// <summary>
    /// Lädt bei Änderungen im Organigramm (Group.Parents) die teilnehmenden Personen für die Prüfungen neu.
    /// </summary>
    [HandledRelationship(typeof(Group), "Parents")]
    [HandledRelationship(typeof(Person), "Groups")]
    internal class PrüfungActualPersonsByGroupHandler : IRelationshipEventHandler, IHandlesAfterSaveChanges {
        private readonly DbContext context;
        private readonly ICollection<int> prüfungIds;

        public PrüfungActualPersonsByGroupHandler(DbContext context) {
            this.context = context;
            prüfungIds = new List<int>();
        }

        public void OnDelete(
            ObjectStateEntry entry,
            int? sourceId, Lazy<object> sourceObj,
            int? targetId, Lazy<object> getTargetObj) {
            // targetId must have a value here; Value throws on null, whereas OnSave checks for it.
            AddPrüfungIds(targetId.Value);
        }

        public void OnSave(
            ObjectStateEntry entry,
            int? sourceId, Lazy<object> sourceObj,
            int? targetId, Lazy<object> getTargetObj) {
            // Only newly added links with both ids present count; other states and entries with a
            // missing id are ignored.
            if (entry.State == EntityState.Added && targetId != null && sourceId != null) {
                AddPrüfungIds(targetId.Value);
            }
        }

        private void AddPrüfungIds(int targetGroupId) {
            // This matches Prüfungen linked to the group directly or through a group whose
            // AllChildren contain it, for example group 7 below a Prüfung's group 3. Collected ids
            // are excluded in the query, so each id is stored once.
            prüfungIds.AddRange(
                context.Set<DataModels.Rechnung.Prüfung>()
                    .Where(p => !prüfungIds.Any(id => id == p.Id)
                                && (p.Groups.Any(g => g.Id == targetGroupId)
                                    || p.Groups
                                        .SelectMany(g => g.AllChildren)
                                        .Any(c => c.Id == targetGroupId)))
                    .Select(p => p.Id)
                    .ToArray());
        }

        public int OnAfterSaveChanges() {
            var count = 0;

            foreach (var prüfungId in prüfungIds) {
                var prüfung = context.Set<DataModels.Rechnung.Prüfung>().Find(prüfungId);
                // The old size is counted before clearing and the new size is added below, so 3
                // persons before and 5 after yield 8.
                count += prüfung.ActualPersons?.Count() ?? 0;

                // A null or read-only collection is replaced so that Clear and AddRange can work
                // on it.
                if (prüfung.ActualPersons?.IsReadOnly ?? true) {
                    prüfung.ActualPersons = new List<Person>();
                }
                prüfung.ActualPersons.Clear();

                var query = context.Set<DataModels.Rechnung.Prüfung>().Where(p => p.Id == prüfung.Id);
                // The query goes by Id against the database, so it sees the saved links; Union
                // keeps a person reached by several paths only once.
                var persons = query.SelectMany(p => p.Persons)
                                    .Union(query.SelectMany(p => p.Groups.SelectMany(g => g.Persons)))
                                    .Union(query.SelectMany(p => p.Groups.SelectMany(g => g.AllChildren.SelectMany(c => c.Persons))))
                                    .ToArray();
                prüfung.ActualPersons.AddRange(persons);
                count += prüfung.ActualPersons.Count();
            }

            context.SaveChanges();
            return count;
        }
    }
}
