/*
 * Gathers, while a save is processed, which access control lists and which people are touched by
 * changes to person and group ACL entries and to person-group and group-parent links. Entity saves
 * record the ACL id, or the ACL object itself while its id is still zero. Relationship saves
 * record the source person id or, when the affected people cannot be narrowed down, set
 * refreshAll. The sets live on the instance and grow across calls, so one instance collects a
 * whole save. Deletes of entries and links are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Core.Metadata.Edm;
using Telrovik.DataModels.Base;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace  Telrovik.DataAccessLayer.EventHandlers.AccessControlList
{
    [HandledEntity(typeof(AccessListPerson))]
    [HandledEntity(typeof(AccessListGroup))]
    [HandledRelationship(typeof(Person), "Groups")]
    [HandledRelationship(typeof(Group), "Parents")]
    internal partial class ZHistorization : IEventHandler, IRelationshipEventHandler, IHandlesAfterSaveChanges
    {
        private readonly DbContext context;
        private readonly int? currentUserId;
        /// <summary>
        /// These are hash sets, so an ACL or a person seen several times in one save is recorded
        /// once.
        /// </summary>
        private readonly ICollection<int> affectedAclIds = new HashSet<int>();
        private readonly ICollection<Telrovik.DataModels.Permission.AccessControlList> affectedAcls = new HashSet<Telrovik.DataModels.Permission.AccessControlList>();
        private readonly ICollection<int> affectedPersonIds = new HashSet<int>();

        /// <summary>
        /// Once set, nothing shown here clears it again.
        /// </summary>
        private bool refreshAll = false;

        const int whereThreshold = 50;

        public ZHistorization(DbContext context, Nullable<int> currentUserId)
        {
            this.context = context;
            this.currentUserId = currentUserId;
        }

        public void OnSave(ObjectStateEntry entry)
        {
            if(entry.Entity is AccessListPerson entity)
            {
                AddACL(entity);
            }
            else if(entry.Entity is AccessListGroup groupEnity)
            { 
                AddACL(groupEnity);
            }
        }
        

        public void OnDelete(ObjectStateEntry entry)
        {
        }

        private void AddACL(AccessListGroup entity)
        {
            // An id of 0 means the ACL has not been saved yet, so the navigation object is kept
            // instead. An entry with AccessControlListId 17 adds 17, one pointing at a new ACL
            // with id 0 adds that object, and one with id 0 and no navigation adds nothing.
            if (entity.AccessControlListId != default(int))
            {
                affectedAclIds.Add(entity.AccessControlListId);
            }
            else
            {
                if (entity.AccessControlList != null)
                {
                    affectedAcls.Add(entity.AccessControlList);
                }
            }
        }



        /// <summary>
        /// Follows the same rule as the group overload, for person entries.
        /// </summary>
        private void AddACL(AccessListPerson entity)
        {
            if (entity.AccessControlListId != default(int))
            {
                affectedAclIds.Add(entity.AccessControlListId);
            }
            else
            {
                if (entity.AccessControlList != null)
                {
                    affectedAcls.Add(entity.AccessControlList);
                }
            }
        }

        /// <summary>
        /// A change to a person's group membership marks just that person as affected. Any other
        /// relationship, such as a group's parents, or one without a saved source id, sets refreshAll,
        /// because the affected people cannot be narrowed down.
        /// </summary>
        public void OnSave(ObjectStateEntry entry, Nullable<int> sourceId, Lazy<object> sourceObj, Nullable<int> targetId, Lazy<object> getTargetObj)
        {
            var personEntityType = context.GetEntityType(typeof(Person));


            if (sourceId.HasValue && sourceId.Value != default(int))
            {
                // The test only checks whether either end of the association is the Person type;
                // it does not look at the relationship name.
                if( entry.EntitySet is AssociationSet associationSet && associationSet.AssociationSetEnds.Any(
                        e => e.EntitySet.ElementType.FullName == personEntityType.FullName))
                {
                    affectedPersonIds.Add(sourceId.Value);
                    return;
                }
            }

            refreshAll = true;
        }

        public void OnDelete(ObjectStateEntry entry, Nullable<int> sourceId, Lazy<object> sourceObj, Nullable<int> targetId, Lazy<object> getTargetObj)
        {
        }
    }
}
