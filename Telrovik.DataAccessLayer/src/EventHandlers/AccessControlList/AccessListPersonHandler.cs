/*
 * Rebuilds the intermediate rows that link one person to the groups of an access list whenever
 * that person's entry on the list is saved or deleted. It then raises a permissions-changed event
 * for the person. Update removes the person's old rows for this list. When create is true, it adds
 * one row for each list group the person actually belongs to, taking values from the person entry
 * through UpdateFromGroup. Deleting the entry, or saving it as Forbidden, passes create as false,
 * so only the removal happens.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataAccessLayer.EventHandlers.AccessControlList;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    [HandledEntity(typeof(AccessListPerson))]
    internal class AccessListPersonHandler : IEventHandler
    {
        public void OnDelete(ObjectStateEntry entry, DbContext context)
        {
            if (entry.Entity is AccessListPerson entity)
            {
                Update(entity, context, true);
                OnPermissionsChanged(entry);
            }
        }

        public void OnSave(ObjectStateEntry entry, DbContext context)
        {
            if (entry.Entity is AccessListPerson entity)
            {
                // A Forbidden entry passes create as false, so the person's rows on this list are
                // removed and none are recreated.
                Update(entity, context, entity.Permission != PermissionAccess.Forbidden);
                OnPermissionsChanged(entry);
            }
        }

        private static void Update(AccessListPerson entity, DbContext context, bool create)
        {
            // When creating, if a group on the list already holds an intermediate for this person,
            // the rows are left untouched and nothing is removed or created.
            if (create && entity.AccessControlList?.Groups?.Any(i =>
                    i.Intermediates?.Any(g => g.PersonId == entity.PrincipalId) == true) == true)
            {
                // There are other (overwriting) actors, ignoring for now
                return;
            }
            // The query matches by list id and person id, so it covers rows for this person
            // through any group of the list. RemoveRange marks them for deletion in the context.
            var intermediates = context.Set<AccessListIntermediate>();
            var oldIntermediates = intermediates.Where(i =>
                i.AccessListGroup.AccessControlListId == entity.AccessControlListId &&
                i.PersonId == entity.PrincipalId);
            intermediates.RemoveRange(oldIntermediates);
            if (create)
            {
                // The person itself was changed, therefore we need to create new intermediates, and only those are necessary
                var acl = Get(context, entity.AccessControlList, entity.AccessControlListId);

                // Get uses the loaded navigation if present. Otherwise it loads the list with its
                // persons and groups. A list without groups leaves nothing to create after the
                // removal.
                if (acl.Groups?.Any() != true)
                {
                    return;
                }
                // Groups and their parents are included because ActualGroups is read next. Single
                // throws if no person has this id.
                var person = context.Set<Person>()
                    .Include(p=>p.Groups.Select(g=> g.AllParents))
                    .Single(p => p.Id == entity.PrincipalId);
                if (person.ActualGroups?.Any() != true)
                {
                    return;
                }

                // List groups are matched on principal id. For example, a person in groups 4 and
                // 9, on a list with groups 9 and 12, gets one row, for group 9.
                var groupIds = person.ActualGroups.Select(g => g.Id);
                foreach (var group in acl.Groups.Where(g => groupIds.Contains(g.PrincipalId)))
                {
                    var newIntermediate = new AccessListIntermediate
                    {
                        AccessListGroup = group,
                        Person = person
                    };
                    newIntermediate.UpdateFromGroup(entity);
                    if (group.Intermediates == null)
                    {
                        group.Intermediates = new List<AccessListIntermediate>();
                    }
                    // New rows are attached through the group's collection, not added to the set
                    // directly.
                    group.Intermediates.Add(newIntermediate);
                }
            }
        }

        private static Telrovik.DataModels.Permission.AccessControlList Get(DbContext context, Telrovik.DataModels.Permission.AccessControlList obj, int id)
        {
            if (obj != null)
            {
                return obj;
            }

            // An id of zero means neither a navigation nor a key is available, so the method
            // throws.
            if (id != default(int))
            {
                var value = context.Set<Telrovik.DataModels.Permission.AccessControlList>()
                    .WithId(id)
                    .Include(e => e.Persons)
                    .Include(e => e.Groups)
                    .Single();

                return value;
            }

            throw new InvalidOperationException("Referenz kann nicht geladen werden");
        }

        private static void OnPermissionsChanged(ObjectStateEntry entry)
        {
            if (entry.Entity is AccessListPerson entity)
            {
                // Listeners receive a new Person that carries only the principal id.
                AccessListEventProvider.OnPermissionsChanged(new Person { Id = entity.PrincipalId }, true);
            }
        }
    }
}
