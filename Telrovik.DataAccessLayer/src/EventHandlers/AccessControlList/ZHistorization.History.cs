/*
 * Brings the access history up to date after a save, working on the lists and persons recorded as
 * affected, or on all of them when refreshAll is set. The current effective permissions and the
 * newest history item for each list and person are read with the same filter and compared in
 * memory. The differences are stored in one further save, which runs only when there is something
 * to write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    internal partial class ZHistorization
    {
        /// <summary>
        /// Compares each person's effective permission on the affected lists (direct entry or
        /// group intermediate) with the newest history item and writes an item for every change:
        /// Read or Write with the extended permissions, Deny when the person lost access.
        /// Returns the number of items written.
        /// </summary>
        public int OnAfterSaveChanges()
        {
            foreach (var acl in affectedAcls)
            {
                // Ids of the affected lists are read only now, after the save, so ids set by that
                // save are included.
                affectedAclIds.Add(acl.Id);
            }
            if (!refreshAll && affectedAclIds.Count == 0 && affectedPersonIds.Count == 0)
            {
                return 0;
            }

            IQueryable<AccessListIntermediate> intermediates = context.Set<AccessListIntermediate>();
            IQueryable<AccessListPerson> persons = context.Set<AccessListPerson>();
            IQueryable<AccessListHistoryItem> history = context.Set<AccessListHistoryItem>();
            // Small sets restrict all three queries the same way, with Contains turned into an IN
            // list in the SQL. The current state and the newest history must cover the same keys,
            // or a key found only in the history would be marked Deny. At or above whereThreshold,
            // or with refreshAll, the whole tables are read.
            if (!refreshAll && affectedAclIds.Count + affectedPersonIds.Count < whereThreshold)
            {
                intermediates = intermediates.Where(i => affectedAclIds.Contains(i.AccessControlListId) || affectedPersonIds.Contains(i.PersonId));
                persons = persons.Where(p => affectedAclIds.Contains(p.AccessControlListId) || affectedPersonIds.Contains(p.PrincipalId));
                history = history.Where(h => affectedAclIds.Contains(h.AccessControlListId) || affectedPersonIds.Contains(h.PersonId));
            }

            // Group intermediates and direct entries are read separately and merged in memory; a
            // direct Deny adds nothing and does not cancel a grant through a group. For each list
            // and person, any write grant gives Write, otherwise Read, and extended permissions
            // are combined with OR; a Read intermediate with A plus a direct Write with B gives
            // Write with A|B.
            var current = intermediates
                .Select(i => new { i.AccessControlListId, i.PersonId, Write = i.CanWrite, i.ExtendedPermissions })
                .ToArray()
                .Concat(persons
                    .Select(p => new { p.AccessControlListId, PersonId = p.PrincipalId, p.Permission, p.ExtendedPermissions })
                    .ToArray()
                    .Where(p => p.Permission != PermissionAccess.Deny)
                    .Select(p => new { p.AccessControlListId, p.PersonId, Write = p.Permission.HasFlag(PermissionAccess.Write), p.ExtendedPermissions }))
                .GroupBy(e => new { e.AccessControlListId, e.PersonId })
                .ToDictionary(g => g.Key, g => new
                {
                    Permission = g.Any(e => e.Write) ? PermissionAccess.Write : PermissionAccess.Read,
                    ExtendedPermission = g.Aggregate(ExtendedPermission.None, (a, e) => a | e.ExtendedPermissions)
                });

            // The newest item for each list and person, with the higher id winning on equal times.
            var latest = history
                .GroupBy(h => new { h.AccessControlListId, h.PersonId })
                .Select(g => g.OrderByDescending(h => h.Time).ThenByDescending(h => h.Id).FirstOrDefault())
                .ToArray()
                .ToDictionary(h => new { h.AccessControlListId, h.PersonId });

            var time = DateTime.Now;
            var items = new List<AccessListHistoryItem>();
            foreach (var entry in current)
            {
                // A new item is written when no history exists yet or when the permission or the
                // extended permissions changed.
                if (!latest.TryGetValue(entry.Key, out var item) || item.Permission != entry.Value.Permission || item.ExtendedPermission != entry.Value.ExtendedPermission)
                {
                    items.Add(new AccessListHistoryItem
                    {
                        AccessControlListId = entry.Key.AccessControlListId,
                        PersonId = entry.Key.PersonId,
                        CreatedById = currentUserId,
                        Time = time,
                        Permission = entry.Value.Permission,
                        ExtendedPermission = entry.Value.ExtendedPermission
                    });
                }
            }
            // A key still granted in the history but gone from the current state gets a Deny item
            // with no extended permissions set; keys already at Deny are skipped, so Deny is never
            // repeated.
            foreach (var item in latest.Where(h => h.Value.Permission != PermissionAccess.Deny && !current.ContainsKey(h.Key)))
            {
                items.Add(new AccessListHistoryItem
                {
                    AccessControlListId = item.Key.AccessControlListId,
                    PersonId = item.Key.PersonId,
                    CreatedById = currentUserId,
                    Time = time,
                    Permission = PermissionAccess.Deny
                });
            }

            if (items.Count > 0)
            {
                context.Set<AccessListHistoryItem>().AddRange(items);
                context.SaveChanges();
            }
            return items.Count;
        }
    }
}
