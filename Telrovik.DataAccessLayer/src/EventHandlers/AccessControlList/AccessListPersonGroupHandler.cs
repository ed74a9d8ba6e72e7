/*
 * Keeps the AccessListIntermediate table, which lists each person reached through a group entry of
 * an access control list, in step with changes to AccessListPerson and AccessListGroup rows.
 * OnSave and OnDelete only record which lists are affected, by foreign key id or, when that id is
 * 0, by the list entity itself. OnAfterSaveChanges turns the recorded entities into ids, deletes
 * the intermediate rows of those lists and rebuilds them with one set-based insert. The two
 * recorded sets are the state shared by both phases, so only entries recorded before
 * OnAfterSaveChanges runs are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Telrovik.DataModels;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataAccessLayer.EventHandlers.AccessControlList {
  [HandledEntity(typeof(AccessListPerson))]
  [HandledEntity(typeof(AccessListGroup))]
  internal class AccessListPersonGroupHandler : IEventHandler, IHandlesAfterSaveChanges {
    private readonly DbContext context;
    /// <summary>
    /// Hash sets, so a list touched by several entries is recorded and rebuilt once.
    /// </summary>
    private readonly ICollection<int> affectedAclIds = new HashSet<int>();
    private readonly ICollection<global::Telrovik.DataModels.Permission.AccessControlList> affectedAcls = new HashSet<global::Telrovik.DataModels.Permission.AccessControlList>();
    /// <summary>
    /// With this many ids or more, the id filter is dropped and the whole intermediate table is
    /// cleared and rebuilt.
    /// </summary>
    private const int whereThreshold = 50;

    public AccessListPersonGroupHandler(DbContext context) {
      this.context = context;
    }

    /// <summary>
    /// A deleted person entry matters only if it denied access or masked extended permissions: with
    /// no person entry the rebuild treats the person as Read with nothing masked, so a plain entry
    /// gives the same rows. A deleted group entry always affects its list.
    /// </summary>
    public void OnDelete(ObjectStateEntry entry) {
      AccessListPerson accessListPerson = entry.Entity as AccessListPerson;
      if(accessListPerson != null
      && (accessListPerson.Permission == PermissionAccess.Deny || accessListPerson.DeniedExtendedPermissions != ExtendedPermission.None)) {
        AddACL(accessListPerson);
        return;
      }
      AccessListGroup accessListGroup = entry.Entity as AccessListGroup;
      if(accessListGroup != null) {
        AddACL(accessListGroup);
      }
    }

    /// <summary>
    /// For a modified person entry only a switch into or out of Deny, or a change of denied
    /// extended permissions, matters, since Permission is otherwise used only by the Deny filter;
    /// Read to Write records nothing, Read to Deny records the list.
    /// </summary>
    public void OnSave(ObjectStateEntry entry) {
      AccessListPerson accessListPerson = entry.Entity as AccessListPerson;
      if(accessListPerson != null) {
        if(entry.State == EntityState.Modified) {
          PermissionAccess originalPermission      = (PermissionAccess) entry.OriginalValues["Permission"];
          ExtendedPermission originalExtPermission = (ExtendedPermission) entry.OriginalValues["DeniedExtendedPermissions"];
          if(originalPermission == PermissionAccess.Deny && accessListPerson.Permission != PermissionAccess.Deny
          || originalPermission != PermissionAccess.Deny && accessListPerson.Permission == PermissionAccess.Deny
          || originalExtPermission != accessListPerson.DeniedExtendedPermissions) {
            AddACL(accessListPerson);
          }
        } else if(entry.State == EntityState.Added
              && (accessListPerson.Permission == PermissionAccess.Deny || accessListPerson.DeniedExtendedPermissions != ExtendedPermission.None)) {
          AddACL(accessListPerson);
        }
        return;
      }
      AccessListGroup accessListGroup = entry.Entity as AccessListGroup;
      if(accessListGroup != null) {
        AddACL(accessListGroup);
      }
    }

    /// <summary>
    /// Prefers the foreign key; if it is 0 the list entity is held so its Id can be read after
    /// saving. With neither, nothing is recorded.
    /// </summary>
    private void AddACL(AccessListGroup entity) {
      if(entity.AccessControlListId != 0) {
        affectedAclIds.Add(entity.AccessControlListId);
        return;
      }
      if(entity.AccessControlList != null) {
        affectedAcls.Add(entity.AccessControlList);
      }
    }

    private void AddACL(AccessListPerson entity) {
      if(entity.AccessControlListId != 0) {
        affectedAclIds.Add(entity.AccessControlListId);
        return;
      }
      if(entity.AccessControlList != null) {
        affectedAcls.Add(entity.AccessControlList);
      }
    }

    public int OnAfterSaveChanges() {
      // Ids of held lists are read only now, so a value set during saving is used.
      foreach(global::Telrovik.DataModels.Permission.AccessControlList acl in affectedAcls) {
        affectedAclIds.Add(acl.Id);
      }

      int rowsAffected     = 0;
      IQueryable<AccessListIntermediate> clearQuery = context.Set<AccessListIntermediate>().AsQueryable();
      DbSet<AccessListPerson> aclPersons = context.Set<AccessListPerson>();

      //only filter when we have a few ids or the executed sql gets cluttered
      if(affectedAclIds.Count < whereThreshold) {
        // With 3 ids only those lists' rows are deleted; with 50 or more every row goes. An empty
        // set matches nothing, so nothing is deleted or inserted.
        clearQuery = clearQuery.Where(i => affectedAclIds.Contains (i.AccessControlListId));
      }

      // Deleting first keeps the rebuilt rows from duplicating old ones.
      rowsAffected += clearQuery.DeleteFromQuery(o => {
        o.BatchSize = 1000000;
      });

      IQueryable<AccessListGroup> groupsInAcl = context.Set<AccessListGroup>();
      IQueryable<AccessListGroup> inheritedGroupsInAcl = context.Set<AccessListGroup>();

      // The first branch adds persons directly in the group's principal, with ReflectedGroupId as
      // that group; the second adds persons of each group in AllChildren, with ReflectedGroupId as
      // that child. Both keep the group entry's id, flags and CanWrite.
      var personsInGroups =
          groupsInAcl.SelectMany(g => g.Principal.Persons.Select(p => new {
            AccessListGroupId = g.Id,
            g.AccessControlListId,
            GroupId = g.PrincipalId,
            PersonId = p.Id,
            ReflectedGroupId = g.PrincipalId,
            g.ExtendedPermissions,
            g.CanWrite
          }))
          .Concat(inheritedGroupsInAcl.SelectMany(
            g => g.Principal.AllChildren.SelectMany(c => c.Persons.Select(p => new {
              AccessListGroupId = g.Id,
              g.AccessControlListId,
              GroupId = g.PrincipalId,
              PersonId = p.Id,
              ReflectedGroupId = c.Id,
              g.ExtendedPermissions,
              g.CanWrite
            }))));

      // Uses the same condition as the delete, so exactly the cleared lists are refilled.
      if(affectedAclIds.Count < whereThreshold) {
        personsInGroups = personsInGroups.Where(e => affectedAclIds.Contains(e.AccessControlListId));
      }

      // Left join of each reached person with their own entry in the same list: a match removes
      // its denied flags from the group's, e.g. group A|B minus denied B gives A; a Deny match
      // drops the row; no match keeps the group's flags as Read.
      rowsAffected += personsInGroups
          .SelectMany(g => aclPersons
            .Where(p => p.AccessControlListId == g.AccessControlListId && p.PrincipalId == g.PersonId)
            .DefaultIfEmpty(),
            (g, p) => new {
              g.AccessListGroupId,
              g.AccessControlListId,
              g.GroupId,
              g.PersonId,
              g.ReflectedGroupId,
              ExtendedPermissions = p != null ? g.ExtendedPermissions & ~p.DeniedExtendedPermissions : g.ExtendedPermissions,
              g.CanWrite,
              Permission = p != null ? p.Permission : PermissionAccess.Read
            })
          .Where(e => e.Permission != PermissionAccess.Deny)
          .InsertFromQuery(e => new AccessListIntermediate() {
            AccessListGroupId = e.AccessListGroupId,
            AccessControlListId = e.AccessControlListId,
            GroupId = e.GroupId,
            PersonId = e.PersonId,
            ReflectedGroupId = e.ReflectedGroupId,
            ExtendedPermissions = e.ExtendedPermissions,
            CanWrite = e.CanWrite
          });
      // Deleted plus inserted rows.
      return rowsAffected;
    }
  }
}
