/*
 * Collects the Prüfungen whose Persons or Groups links change. After the save it recomputes each
 * one's ActualPersons from its direct persons, its groups' persons and the persons of child
 * groups, then saves once. The collected list is the only state shared between the event methods
 * and OnAfterSaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.DataModels.Rechnung;
using Telrovik.Utils;

namespace Telrovik.DataAccessLayer.EventHandlers.Rechnung {
    /// <summary>
    /// Lädt bei Änderungen an Personen (Prüfung.Groups, Prüfung.Persons) die teilnehmenden Personen neu.
    /// </summary>
    [HandledRelationship(typeof(Prüfung), "Persons")]
    [HandledRelationship(typeof(Prüfung), "Groups")]
    internal class PrüfungActualPersonsByPrüfung : IRelationshipEventHandler, IHandlesAfterSaveChanges {
        private readonly DbContext context;
        private readonly ICollection<Prüfung> prüfungs = new List<Prüfung>();

        public PrüfungActualPersonsByPrüfung(DbContext context) {
            this.context = context;
        }

        public void OnDelete(
            ObjectStateEntry entry,
            int? sourceId, Lazy<object> sourceObj,
            int? targetId, Lazy<object> getTargetObj) {
            // Value forces the lazy load of the source; the source must be a Prüfung or the cast
            // throws.
            prüfungs.Add((Prüfung)sourceObj.Value);
        }

        public void OnSave(
            ObjectStateEntry entry,
            int? sourceId, Lazy<object> sourceObj,
            int? targetId, Lazy<object> getTargetObj) {
            // Every entry state is accepted and nothing checks for duplicates. A Prüfung touched
            // by two link changes is therefore rebuilt and counted twice.
            prüfungs.Add((Prüfung)sourceObj.Value);
        }

        public int OnAfterSaveChanges() {
            var count = 0;

            foreach (var prüfung in prüfungs) {
                count += prüfung.ActualPersons?.Count() ?? 0;

                if (prüfung.ActualPersons?.IsReadOnly ?? true) {
                    prüfung.ActualPersons = new List<DataModels.Staff.Person>();
                }
                prüfung.ActualPersons.Clear();

                // Reading by Id from the database picks up the links as saved, not the navigation
                // collections on the tracked object; Union removes persons reachable by several
                // paths.
                var query = context.Set<Prüfung>().Where(p => p.Id == prüfung.Id);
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
