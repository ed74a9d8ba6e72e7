/*
 * Keeps group hierarchy data consistent when a group's Parents link is added or removed. During
 * change tracking, OnSave and OnDelete rebuild the in-memory AllParents and AllChildren lists
 * along the affected branch. They also record each link as a (group id, parent id) pair in two
 * lists kept on the instance. After the save, OnAfterSaveChanges reads those pairs and deletes the
 * access list intermediates reflected onto the changed groups and their descendants. It then
 * rebuilds those intermediates from the saved hierarchy and the access list person entries.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    [HandledRelationship(typeof(Group), nameof(Group.Parents))]
    internal class GroupGroupsRelationshipEventHandler : IRelationshipEventHandler, IHandlesAfterSaveChanges
    {
        private readonly DbContext context;
        /// <summary>
        /// Pairs of (id of the group whose Parents changed, id of the added parent); only Item1 is
        /// read after the save.
        /// </summary>
        private readonly ICollection<(int, int)> addRelations = new List<(int, int)>();
        /// <summary>
        /// Pairs of (id of the group whose Parents changed, id of the removed parent), including
        /// pairs inherited from earlier removals.
        /// </summary>
        private readonly ICollection<(int, int)> removeRelations = new List<(int, int)>();

        public GroupGroupsRelationshipEventHandler(DbContext context)
        {
            this.context = context;
        }

        public void OnDelete(ObjectStateEntry entry, int? sourceId, Lazy<object> sourceObj, int? targetId, Lazy<object> targetObj)
        {
            var source = (Group)sourceObj.Value;
            var target = (Group)targetObj.Value;
            ApplyParents(source);
            ApplyChildren(target);
            // Only links whose two ids are known are recorded; the in-memory lists above are
            // refreshed either way.
            if (targetId != null && sourceId != null)
            {
                removeRelations.Add((sourceId.Value, targetId.Value));
                // Removals already recorded from the parent are copied onto this group. If P lost
                // its link to Q and now G loses its link to P, (G, Q) is added too. ToArray takes
                // the matches before the list is added to.
                foreach (var deletedAuxIds in removeRelations.Where(e => e.Item1 == targetId.Value).Select(e => e.Item2).ToArray())
                {
                    removeRelations.Add((sourceId.Value, deletedAuxIds));
                }
            }
        }

        public void OnSave(ObjectStateEntry entry, int? sourceId, Lazy<object> sourceObj, int? targetId, Lazy<object> targetObj)
        {
            // Only newly added links are handled here; other entry states change nothing.
            if (entry.State == EntityState.Added)
            {
                var source = (Group)sourceObj.Value;
                ApplyParents(source);
                if (targetId != null && sourceId != null)
                {
                    addRelations.Add((sourceId.Value, targetId.Value));
                }
            }
        }

        /// <summary>
        /// The moved groups and all groups below them now inherit other group entries, so their
        /// intermediates are built anew from the saved structure.
        /// </summary>
        public int OnAfterSaveChanges()
        {
            GroupStructureChangedProvider.OnGroupStructureChanged();

            // Only the child side of each pair is used, since only that group and its descendants
            // get different ancestors.
            var movedGroupIds = addRelations.Concat(removeRelations).Select(r => r.Item1).Distinct().ToArray();
            // Descendants are read from the database after the save, so they follow the saved
            // structure; the moved groups are appended so they are rebuilt too.
            var groupIds = context.Set<Group>()
                .Where(g => movedGroupIds.Contains(g.Id))
                .SelectMany(g => g.AllChildren.Select(c => c.Id))
                .ToArray()
                .Concat(movedGroupIds)
                .Distinct()
                .ToArray();
            // With nothing recorded, no intermediates are touched and zero rows are reported.
            if (groupIds.Length == 0)
            {
                return 0;
            }

            // Old rows for the affected groups are deleted before reinsertion; their count starts
            // the returned total.
            var affected = context.Set<AccessListIntermediate>()
                .Where(i => groupIds.Contains(i.ReflectedGroupId))
                .DeleteFromQuery(o => o.BatchSize = 1000000);

            var aclPersons = context.Set<AccessListPerson>();
            // Each access list group entry yields one row per person directly in its principal
            // group, reflected on that group. It also yields one row per person in each descendant
            // group, reflected on the descendant. In the join below, a group granting 0b0110 to a
            // person whose own entry denies 0b0010 gives 0b0100. With no own entry the mask ANDs
            // with itself and stays 0b0110, and the permission counts as Read; only Deny drops the
            // row.
            var groupQuery =
                context.Set<AccessListGroup>()
                    .SelectMany(g => g.Principal.Persons.Select(p => new
                    {
                        AccessListGroupId = g.Id,
                        g.AccessControlListId,
                        GroupId = g.PrincipalId,
                        PersonId = p.Id,
                        ReflectedGroupId = g.PrincipalId,
                        g.ExtendedPermissions,
                        g.CanWrite
                    }))
                    .Concat(context.Set<AccessListGroup>()
                        .SelectMany(g => g.Principal.AllChildren.SelectMany(c => c.Persons.Select(p => new
                        {
                            AccessListGroupId = g.Id,
                            g.AccessControlListId,
                            GroupId = g.PrincipalId,
                            PersonId = p.Id,
                            ReflectedGroupId = c.Id,
                            g.ExtendedPermissions,
                            g.CanWrite
                        }))))
                    .Where(e => groupIds.Contains(e.ReflectedGroupId));

            // A person's own entry on the list overrides the group, as in PersonGroupsRelationshipEventHandler.
            affected += groupQuery
                .SelectMany(g => aclPersons.Where(p => p.AccessControlListId == g.AccessControlListId && p.PrincipalId == g.PersonId).DefaultIfEmpty(), (g, p) => new
                {
                    g.AccessListGroupId,
                    g.AccessControlListId,
                    g.GroupId,
                    g.PersonId,
                    g.ReflectedGroupId,
                    ExtendedPermissions = g.ExtendedPermissions & (p != null ? ~p.DeniedExtendedPermissions : g.ExtendedPermissions),
                    g.CanWrite,
                    Permission = p != null ? p.Permission : PermissionAccess.Read
                })
                .Where(e => e.Permission != PermissionAccess.Deny)
                .InsertFromQuery(e => new AccessListIntermediate
                {
                    AccessListGroupId = e.AccessListGroupId,
                    AccessControlListId = e.AccessControlListId,
                    GroupId = e.GroupId,
                    PersonId = e.PersonId,
                    ReflectedGroupId = e.ReflectedGroupId,
                    ExtendedPermissions = e.ExtendedPermissions,
                    CanWrite = e.CanWrite,
                });

            // Sum of deleted and inserted intermediate rows.
            return affected;
        }

        /// <summary>
        /// Rebuilds the group's ancestor list, then that of every descendant reached through
        /// Children, because each descendant's ancestors include this group's. The hierarchy must
        /// be acyclic, or the recursion does not end.
        /// </summary>
        private static void ApplyParents(Group entity)
        {
            if (entity.AllParents == null)
            {
                entity.AllParents = new List<Group>();
            }
            entity.AllParents.Clear();
            foreach (var ancestor in GetParents(entity))
            {
                entity.AllParents.Add(ancestor);
            }

            foreach (var child in entity.Children ?? new Group[0])
            {
                ApplyParents(child);
            }
        }

        /// <summary>
        /// Lazily yields each parent, then the ancestors reached through all of the group's
        /// parents, by recursion up Parents.
        /// </summary>
        private static IEnumerable<Group> GetParents(Group entity)
        {
            if (entity.Parents == null)
            {
                yield break;
            }

            foreach (var parent in entity.Parents)
            {
                yield return parent;
                foreach (var ancestor in (entity.Parents ?? new Group[0]).SelectMany(GetParents))
                {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Mirrors ApplyParents: rebuilds the descendant list, then walks up through Parents, since
        /// each ancestor's descendants include this group's.
        /// </summary>
        private static void ApplyChildren(Group entity)
        {
            if (entity.AllChildren == null)
            {
                entity.AllChildren = new List<Group>();
            }
            entity.AllChildren.Clear();
            foreach (var descendant in GetChildren(entity))
            {
                entity.AllChildren.Add(descendant);
            }

            foreach (var parent in entity.Parents ?? new Group[0])
            {
                ApplyChildren(parent);
            }
        }

        /// <summary>
        /// Mirrors GetParents, recursing down Children instead of up Parents.
        /// </summary>
        private static IEnumerable<Group> GetChildren(Group entity)
        {
            if (entity.Children == null)
            {
                yield break;
            }

            foreach (var child in entity.Children)
            {
                yield return child;
                foreach (var decendant in (entity.Children ?? new Group[0]).SelectMany(GetChildren))
                {
                    yield return decendant;
                }
            }
        }
    }
}
