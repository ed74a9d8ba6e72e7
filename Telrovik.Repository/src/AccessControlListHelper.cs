using Telrovik.Utils;

namespace Telrovik.Repository
{
    using DataAccessLayer;
    using DataModels;
    using DataModels.Base;
    using DataModels.Permission;
    using DataModels.Staff;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Reflection;

    public static class AccessControlListHelper
    {
        /// <summary>
        /// Represents the generic method GetAccessControlList for compiling the LINQ expression without knowning the generic type.
        /// </summary>
        private static readonly MethodInfo getAccessControlListMethod = typeof(AccessControlListHelper)
            .GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
            .Single(m => m.Name == nameof(GetAccessControlList) && m.IsGenericMethod);

        /// <summary>
        /// Gets the access control list for an entity of a specified type.
        /// </summary>
        /// <param name="type">The entity type for which to retrieve the access control list.</param>
        /// <param name="id">The ID of the entity.</param>
        /// <returns>The entity's <see cref="AccessControlList"/>.</returns>
        public static AccessControlList GetAccessControlList(Type type, int id)
        {
            // Invokes the private generic overload with type as T; the type must derive from
            // EntityBase and implement IAccessListControlled or MakeGenericMethod throws.
            return (AccessControlList)getAccessControlListMethod
                .MakeGenericMethod(type)
                .Invoke(null, new object[] { id });
        }

        private static AccessControlList GetAccessControlList<T>(int id) where T : EntityBase, IAccessListControlled
        {
            // Single throws when no entity has the given id.
            return Context.Set<T>()
                .WithId(id)
                .Select(e => e.AccessControlList)
                .Include(e => e.Persons)
                .Include(e => e.Groups.Select(g => g.Intermediates))
                .Single();
        }

        /// <summary>
        /// Determines whether the current
        /// <see cref="Repository.PersonProvider.CurrentPerson"/> has permission to edit the given entity.
        /// Note: this method does not check whether the entity is editable in general, only whether an edit is allowed via the
        /// <see cref="AccessControlList"/>.
        /// </summary>
        /// <param name="type">The entity type for which to check write access.</param>
        /// <param name="id">The ID of the entity.</param>
        /// <param name="newACL">An optional different <see cref="AccessControlList"/> instance to inspect.</param>
        /// <returns><b>true</b> if the person is an administrator or has given permissions; otherwise <b>false</b>.</returns>
        public static bool CanEdit(Type type, int id, AccessControlList newACL = null)
        {
            if (!AssemblyUtils.Implements<EntityBase>(type))
            {
                throw new ArgumentException("Der angegebene Typ unterstützt keine Berechtigungen (leitet nicht von EntityBase ab).", "type");
            }

            // Administrators bypass the handler and repository checks entirely.
            if (PersonProvider.CurrentPerson.IsAdmin)
            {
                return true;
            }

            var entityBase = (EntityBase)Context.Set(type).Find(id);
            var attribute = type.GetCustomAttribute<PermissionHandlerAttribute>();
            if (attribute != null)
            {
                // The handler type is looked up by the generic interface name, so a handler that
                // does not implement IAccessControlListPermissionHandler<T> is ignored and the
                // default check applies.
                var iAclHandlerInterface = attribute.HandlerType.GetInterface("IAccessControlListPermissionHandler`1");
                if (iAclHandlerInterface != null)
                {
                    var editMethod = iAclHandlerInterface.GetMethod("CanEditACL");
                    var permissionHandler = Activator.CreateInstance(attribute.HandlerType);
                    // The handler may return null to abstain; only then does the check fall
                    // through to the generic writability test of the repository.
                    var result = (Nullable<bool>)editMethod.Invoke(permissionHandler, new object[] { entityBase, PersonProvider.CurrentPerson, newACL });

                    if (result != null)
                    {
                        return result.Value;
                    }
                }
            }

            return new DataRepository().IsWritable(entityBase, null);
        }

        /// <summary>
        /// Gets an access control list by its ID.
        /// </summary>
        /// <param name="id"><b>Null</b> returns null, otherwise the ACL is retrieved by its given ID.</param>
        /// <returns>The access cotnrol list instance if found, otherwise null.</returns>
        public static AccessControlList Get(int? id)
        {
            return id == null
                ? null
                : Context.Set<AccessControlList>()
                    .Include(e => e.Persons)
                    .Include(e => e.Persons.Select(p => p.Principal))
                    .Include(e => e.Groups)
                    .SingleOrDefault(l => l.Id == id.Value);
        }

        /// <summary>
        /// Applies an include to a query of a generic type to retrieve the access control lists related to each entity.
        /// </summary>
        /// <typeparam name="T">The type of the entity that are included in the given query.</typeparam>
        /// <param name="query">The initial query of entites of the given type.</param>
        /// <returns>An updated query of the access control lists related to the entities in the initial query.</returns>
        public static IQueryable<T> IncludeAccessControlList<T>(IQueryable<T> query) where T : IAccessListControlled
        {
            return query.Include(e => e.AccessControlList.Persons).Include(e => e.AccessControlList.Persons.Select(p => p.Principal)).Include(e => e.AccessControlList.Groups);
        }

        /// <summary>
        /// Represents a helper class for attaching an <see cref="AccessControlList"/> to a newly created <see cref="EntityBase"/>.
        /// </summary>
        private class AccessControlListAssigner : IDisposable
        {
            private readonly AccessControlList acl;

            private IAccessListControlled entity;

            /// <summary>
            /// Initializes a new instance of the <see cref="AccessControlListAssigner"/> class.
            /// </summary>
            /// <param name="acl">The <see cref="AccessControlList"/>.</param>
            public AccessControlListAssigner(AccessControlList acl)
            {
                this.acl = acl;
            }

            /// <summary>
            /// Assigns the <see cref="AccessControlList"/> to the specified entity.
            /// </summary>
            /// <param name="type">The type of the entity to assign the <see cref="AccessControlList"/> to.</param>
            /// <param name="id">The entity id to assdign the <see cref="AccessControlList"/> to.</param>
            public void AssignTo(Type type, int id)
            {
                entity = (IAccessListControlled)Context.Set(type).Find(id);
                entity.AccessControlList = this.acl;
                Context.Entry(entity).State = EntityState.Modified;
            }

            /// <summary>
            /// Disposes the instance and reloads the assignment if something happened.
            /// </summary>
            public void Dispose()
            {
                if (entity != null)
                {
                    if (Context.Entry(entity).State == EntityState.Modified)
                    {
                        Context.Entry(entity).Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Saves this instance directly to the database and assigns it to an entity.
        /// If a new instance is given via the <paramref name="newAcl"/> parameter, it
        /// is first added to the existing <paramref name="acl"/>.
        /// </summary>
        /// <param name="acl">The existing ACL.</param>
        /// <param name="type">Entity type for the newly created entry.</param>
        /// <param name="entityId">Entity id for the newly created entry.</param>
        /// <param name="newAcl">An optional newly created ACL that should be merged into the existing ACL before storing.</param>
        public static void Save(this AccessControlList acl, Type type, int entityId, AccessControlList newAcl)
        {
            // An entity without a list gets a fresh one with Id 0, which takes the insert path
            // below.
            if (acl == null)
            {
                acl = new AccessControlList();
            }

            // Merges newAcl into acl and reports whether anything changed; nothing is written when
            // the edit made no difference. newAcl must not be null, because Update reads its
            // collections directly.
            var userHasEditedAcl = acl.Update(newAcl);

            if (userHasEditedAcl)
            {
                // Disposing the assigner reloads the entity if it is still Modified, so after a
                // failed save the entity's ACL reference is put back rather than left pointing at
                // an unsaved list.
                using (var assignment = new AccessControlListAssigner(acl))
                {
                    try
                    {
                        if (acl.Id == 0)
                        {
                            // New entities have to be assigned to an entity, after the assignment they
                            // would be automatically updated. Because no ACL existed before, no
                            // update will happen. We have to insert both instances at the same time.
                            assignment.AssignTo(type, entityId);
                            Context.Entry(acl).State = EntityState.Added;
                        }
                        else
                        {
                            Context.Entry(acl).State = EntityState.Modified;
                        }

                        Context.SaveChanges(PersonProvider.CurrentPerson.Id);
                    }
                    catch
                    {
                        // An Added entry has no database row to reload from, so only existing
                        // lists are restored to their stored values before the exception is
                        // rethrown.
                        var entry = Context.Entry(acl);
                        if (entry.State != EntityState.Added)
                        {
                            entry.Reload();
                        }

                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Modifies the target instance with the values of a source instance.
        /// </summary>
        /// <param name="acl">The target instance, to be modified.</param>
        /// <param name="newAcl">The source instance.</param>
        /// <returns><b>True</b> if the target was modified, otherwise <b>false</b>.</returns>
        private static bool Update(this AccessControlList acl, AccessControlList newAcl)
        {
            var modified = false;

            // Remove all that are extraneous
            var outdatedPersons = acl.Persons?.Where(p => newAcl.Persons?.All(q => q.PrincipalId != p.PrincipalId) != false).ToList() ?? new List<AccessListPerson>();

            foreach (var p in outdatedPersons)
            {
                acl.Persons.Remove(p);
            }

            modified |= outdatedPersons.Any();

            // Same rule as for persons: a null newAcl.Groups marks every stored group as outdated.
            var outdatedGroups = acl.Groups?.Where(g => newAcl.Groups?.All(h => h.PrincipalId != g.PrincipalId) != false).ToList() ?? new List<AccessListGroup>();

            foreach (var g in outdatedGroups)
            {
                acl.Groups.Remove(g);
                // Removing a group only from the collection would leave the row orphaned or break
                // its required relationship, so it is also removed from the set and deleted on
                // save; removed persons only leave the collection.
                Context.Set<AccessListGroup>().Remove(g);
            }

            modified |= outdatedGroups.Any();

            // Update and add missing ones
            modified |= acl.AddOrUpdatePersons(newAcl.Persons);
            modified |= acl.AddOrUpdateGroups(newAcl.Groups);

            return modified;
        }

        /// <summary>
        /// Reverts the ACL to its former state. Just the views are resetted, not the database.
        /// </summary>
        /// <param name="acl">The ACL to revert.</param>
        public static void Revert(this AccessControlList acl)
        {
            // Discards unsaved edits on the list by reloading its scalar values from the database;
            // entries added to or removed from its collections are not reloaded.
            Context.Entry(acl).Reload();
        }

        /// <summary>
        /// Gets the core context.
        /// </summary>
        private static CoreContext Context
        {
            get
            {
                // Every access goes through the factory, so all methods here share whatever
                // context it returns for the current scope.
                return ContextFactory.GetContext();
            }
        }

        public static void DeleteAllForPerson(Person person)
        {
            // Both deletes run directly against the database through the batch delete extension,
            // outside the context's change tracking and any pending SaveChanges.
            Context.DeleteWhere<AccessListPerson>(a => a.PrincipalId == person.Id);
            Context.DeleteWhere<AccessListIntermediate>(a => a.PersonId == person.Id);
        }

        /// <summary>
        /// Adds or updates all persons.
        /// </summary>
        /// <param name="acl">The ACL to modify.</param>
        /// <param name="persons">The persons to add or update.</param>
        /// <returns>True if something was modified, otherwise false.</returns>
        private static bool AddOrUpdatePersons(this AccessControlList acl, IEnumerable<AccessListPerson> persons)
        {
            var modified = false;

            foreach (var newItem in persons ?? new AccessListPerson[0])
            {
                // SingleOrDefault throws if the stored list holds the same principal twice.
                var oldItem = acl.Persons?.SingleOrDefault(p => p.PrincipalId == newItem.PrincipalId);

                if (oldItem != null)
                {
                    // HasNotChanged also compares PrincipalId, which is always equal here because
                    // the item was matched on it.
                    var changed = !oldItem.HasNotChanged(newItem);
                    if (changed)
                    {
                        oldItem.Permission = newItem.Permission;
                        oldItem.SetExtendedPermissions(newItem.ExtendedPermissions, newItem.DeniedExtendedPermissions);
                    }

                    modified |= changed;
                }
                else
                {
                    // Resetting the id makes Entity Framework treat the incoming entry as a new
                    // row instead of one already in the database.
                    newItem.Id = 0;
                    newItem.SetExtendedPermissions(newItem.ExtendedPermissions, newItem.DeniedExtendedPermissions);

                    if (acl.Persons == null)
                    {
                        acl.Persons = new List<AccessListPerson>();
                    }

                    acl.Persons.Add(newItem);
                    modified = true;
                }
            }

            return modified;
        }

        /// <summary>
        /// Adds or updates all groups.
        /// </summary>
        /// <param name="acl">The ACL to modify.</param>
        /// <param name="groups">The groups to add or update.</param>
        /// <returns>True if something was modified, otherwise false.</returns>
        private static bool AddOrUpdateGroups(this AccessControlList acl, IEnumerable<AccessListGroup> groups)
        {
            var modified = false;

            foreach (var newItem in groups ?? new AccessListGroup[0])
            {
                var oldItem = acl.Groups?.SingleOrDefault(p => p.PrincipalId == newItem.PrincipalId);
                if (oldItem != null)
                {
                    var changed = !oldItem.HasNotChanged(newItem);
                    if (changed)
                    {
                        oldItem.CanWrite = newItem.CanWrite;
                        oldItem.ExtendedPermissions = newItem.ExtendedPermissions;
                    }

                    modified |= changed;
                }
                else
                {
                    // The group is fetched from the context so the new entry points at a tracked
                    // Group; a PrincipalId of 0 means only the navigation property was filled, so
                    // its Id is used.
                    var principal = Context.Set<Group>().Find(newItem.PrincipalId == 0 ? newItem.Principal.Id : newItem.PrincipalId);
                    var entity = new AccessListGroup { AccessControlList = acl, Principal = principal, CanWrite = newItem.CanWrite, ExtendedPermissions = newItem.ExtendedPermissions };

                    if (acl.Groups == null)
                    {
                        acl.Groups = new List<AccessListGroup>();
                    }

                    acl.Groups.Add(entity);
                    modified = true;
                }
            }

            return modified;
        }

        /// <summary>
        /// Determines whether the attribute set of two different instances are different.
        /// </summary>
        /// <param name="a">The changed instance to check.</param>
        /// <param name="b">The existing instance to compare.</param>
        /// <returns><b>True</b> if nothing important changed, otherwise <b>false</b>.</returns>
        private static bool HasNotChanged(this AccessListPerson a, AccessListPerson b)
        {
            return a.Permission == b.Permission &&
                a.PrincipalId == b.PrincipalId &&
                a.ExtendedPermissions == b.ExtendedPermissions &&
                a.DeniedExtendedPermissions == b.DeniedExtendedPermissions;
        }

        /// <summary>
        /// Determines whether the attribute set of two different instances are different.
        /// </summary>
        /// <param name="a">The changed instance to check.</param>
        /// <param name="b">The existing instance to compare.</param>
        /// <returns><b>True</b> if nothing important changed, otherwise <b>false</b>.</returns>
        private static bool HasNotChanged(this AccessListGroup a, AccessListGroup b)
        {
            return a.CanWrite == b.CanWrite &&
                a.PrincipalId == b.PrincipalId &&
                a.ExtendedPermissions == b.ExtendedPermissions;
        }

        /// <summary>
        /// Sets the extended permissions per person.
        /// </summary>
        private static void SetExtendedPermissions(this AccessListPerson person, ExtendedPermission allowedPermissions, ExtendedPermission deniedPermissions)
        {
            person.ExtendedPermissions = allowedPermissions;
            person.DeniedExtendedPermissions = deniedPermissions;
        }
    }
}
