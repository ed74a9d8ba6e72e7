/*
 * Keeps the per-person intermediate rows of a group entry on an access list in step with the
 * group's members and announces the change. For a newly added entry, OnSave creates one row per
 * actual member. For every saved entry it then calls ApplyIntermediate and raises the group event.
 * OnDelete only raises the event.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataAccessLayer.EventHandlers.AccessControlList;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    /// <inheritdoc />
    [HandledEntity(typeof(AccessListGroup))]
    public class AccessListGroupHandler : IEventHandler
    {
        /// <inheritdoc />
        public void OnDelete(ObjectStateEntry entry, DbContext context)
        {
            OnPermissionsChanged(entry);
        }

        /// <inheritdoc />
        public void OnSave(ObjectStateEntry entry, DbContext context)
        {
            if (entry.Entity is AccessListGroup entity)
            {
                // A null or empty member list returns before ApplyIntermediate and before the
                // event, so saving a group with no actual persons raises nothing.
                if (entity.Principal.ActualPersons?.Any() != true)
                {
                    return;
                }
                if (entry.State == EntityState.Added)
                {
                    // Members who hold a Forbidden entry on the same list get no row. For example,
                    // persons 1, 2 and 3 with person 2 Forbidden yield rows for 1 and 3 only.
                    var items = entity
                        .Principal
                        .ActualPersons
                        .Where(p => entity.AccessControlList.Persons == null || !entity.AccessControlList.Persons.Any(q=> q.PrincipalId == p.Id && q.Permission == PermissionAccess.Forbidden ))
                        .Select(p => new AccessListIntermediate { AccessListGroup = entity, Person = p });
                    if (entity.Intermediates == null)
                    {
                        entity.Intermediates = new List<AccessListIntermediate>();
                    }
                    entity.Intermediates.AddRange(items);
                }
                // This runs for added and modified entries alike. Only added entries get new rows
                // first.
                entity.ApplyIntermediate();
                OnPermissionsChanged(entry);
            }
        }

        private static void OnPermissionsChanged(ObjectStateEntry entry)
        {
            if (entry.Entity is AccessListGroup entity)
            {
                // Listeners receive a new Group that carries only the principal id, not the loaded
                // entity.
                AccessListEventProvider.OnPermissionsChanged(new Group {Id = entity.PrincipalId}, true);
            }
        }
    }
}
