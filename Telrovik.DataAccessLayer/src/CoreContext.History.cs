/*
 * Builds history records for new and changed entities during a save; SaveChanges calls it only
 * when a person is given, after the change stamps are written.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;
using Telrovik.DataModels.Historization;

namespace Telrovik.DataAccessLayer
{
    public partial class CoreContext
    {
        /// <summary>
        /// Appends a history record with the new values of the changed properties (all of them for
        /// a new entity) to each new or changed entity that keeps a history; properties marked
        /// NonTracking are left out.
        /// </summary>
        private void WriteHistory(IEnumerable<ObjectStateEntry> entries, int currentUserId, System.DateTime now)
        {
            foreach (var entry in entries.Where(e => e.State == EntityState.Added || e.State == EntityState.Modified))
            {
                // Deleted entries are filtered out above, and entities without IKeepsHistory get
                // no history.
                if (!(entry.Entity is IKeepsHistory entity))
                    continue;

                // Proxy types are mapped to the entity type before the property lookup.
                var type = ObjectContext.GetObjectType(entity.GetType());
                var names = entry.State == EntityState.Added
                    ? Enumerable.Range(0, entry.CurrentValues.FieldCount).Select(entry.CurrentValues.GetName)
                    : entry.GetModifiedProperties();
                // Names with no matching CLR property are dropped; database nulls arrive as DBNull
                // and are serialized as null.
                var values = names
                    .Select(type.GetProperty)
                    .Where(p => p != null && !p.IsDefined(typeof(NonTrackingAttribute), true))
                    .Select(p => new HistoryRecordValue
                    {
                        PropertyName = p.Name,
                        PropertyTypeString = p.PropertyType.FullName,
                        ValueSerialized = HistoryRecordValue.Serialize(entry.CurrentValues[p.Name] is System.DBNull ? null : entry.CurrentValues[p.Name])
                    })
                    .ToList();
                // With nothing left to record, no record is written and no history container is
                // created.
                if (values.Count == 0)
                    continue;

                if (entity.EntityHistory == null)
                {
                    // The history container is loaded by its id when the entity already has one;
                    // otherwise a new one is added. Every record of this save shares the same time
                    // and person.
                    entity.EntityHistory = entity.EntityHistoryId.HasValue
                        ? Set<EntityHistory>().Find(entity.EntityHistoryId.Value)
                        : Set<EntityHistory>().Add(new EntityHistory());
                }
                Set<HistoryRecord>().Add(new HistoryRecord
                {
                    EntityHistory = entity.EntityHistory,
                    ModifiedAt = now,
                    ModifiedById = currentUserId,
                    Values = values
                });
            }
        }
    }
}
