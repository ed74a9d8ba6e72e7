/*
 * Tracks which people had their group membership changed during a save, then rebuilds their rows
 * in the intermediate access table once the save has finished. OnSave and OnDelete only record the
 * person on the source side of each changed link. OnAfterSaveChanges deletes those people's
 * intermediate rows and inserts new ones. The new rows come from every group access list granted
 * to a group the person belongs to, directly or through a child group, adjusted by any access list
 * entry for the person.
 */
namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    using Telrovik.DataModels.Base;
    using Telrovik.DataModels.Permission;
    using Telrovik.DataModels.Staff;

    [HandledRelationship(typeof(Person), "Groups")]
    internal class PersonGroupsRelationshipEventHandler : IRelationshipEventHandler, IHandlesAfterSaveChanges
    {
        /// <summary>
        /// With 49 affected ids, both the delete and the insert are filtered to those people. With
        /// 50 or more, neither is filtered, so the whole table is deleted and rebuilt.
        /// </summary>
        private const int whereThreshold = 50;
        private readonly DbContext context;
        private readonly ICollection<int> affectedPersonIds = new HashSet<int>();
        /// <summary>
        /// Holds people whose id was null or zero when the link changed. Their Id is read only
        /// after the save, in OnAfterSaveChanges.
        /// </summary>
        private readonly ICollection<Person> affectedPeople = new HashSet<Person>();

        public PersonGroupsRelationshipEventHandler(DbContext context)
        {
            this.context = context;
        }

        public void OnDelete(ObjectStateEntry entry, int? sourceId, Lazy<object> sourceObj, int? targetId, Lazy<object> targetObj) => this.AddAffectedPerson(sourceId, sourceObj);

        public void OnSave(ObjectStateEntry entry, int? sourceId, Lazy<object> sourceObj, int? targetId, Lazy<object> targetObj) => this.AddAffectedPerson(sourceId, sourceObj);

        private void AddAffectedPerson(int? sourceId, Lazy<object> sourceObj)
        {
            // A null or zero id means the person cannot yet be matched by key, so the object
            // itself is kept instead.
            if (sourceId != null && sourceId.Value != 0)
            {
                this.affectedPersonIds.Add(sourceId.Value);
            }
            else
            {
                this.affectedPeople.Add((Person)sourceObj.Value);
            }
        }

        public int OnAfterSaveChanges()
        {
            // Converts the kept objects to ids so that both queries below can filter on a single
            // id collection.
            foreach (Person person in this.affectedPeople)
            {
                this.affectedPersonIds.Add(person.Id);
            }

            GroupStructureChangedProvider.OnGroupStructureChanged();

            var affected = 0;

            // remove old intermediate
            var accessIntermediateQuery = this.context.Set<AccessListIntermediate>().AsQueryable();

            var aclPersons = this.context.Set<AccessListPerson>();

            // Uses the same condition as the insert filter below, so the rows that are removed and
            // the rows that are rebuilt cover the same people.
            if (this.affectedPersonIds.Count < whereThreshold)
            {
                accessIntermediateQuery = accessIntermediateQuery.Where(i => this.affectedPersonIds.Contains(i.PersonId));
            }

            affected += accessIntermediateQuery.DeleteFromQuery(o => o.BatchSize = 1000000);

            // add group access
            var groupQuery =
                this.context
                    .Set<AccessListGroup>()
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
                    .Concat(this.context.Set<AccessListGroup>()
                        .SelectMany(g => g.Principal.AllChildren.SelectMany(c => c.Persons.Select(p => new
                        {
                            AccessListGroupId = g.Id,
                            g.AccessControlListId,
                            GroupId = g.PrincipalId,
                            PersonId = p.Id,
                            ReflectedGroupId = c.Id,
                            g.ExtendedPermissions,
                            g.CanWrite
                        }))));

            // Without this filter, rows are produced for every person in every granted group and
            // in all of that group's child groups.
            if (this.affectedPersonIds.Count < whereThreshold)
            {
                groupQuery = groupQuery.Where(e => this.affectedPersonIds.Contains(e.PersonId));
            }

            // Left-joins each row to the person's own entry in the same access list. For example,
            // a group grants bits 0111 and the person denies 0010, which leaves 0101. With no
            // entry, the value is ANDed with itself and stays unchanged. An entry with Deny
            // removes the row, while a missing entry counts as Read and keeps it.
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

                    // the idea is to allow personal access lists to overwrite groups permissions in the query above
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

            // Sum of the deleted rows and the inserted rows.
            return affected;
        }
    }
}
