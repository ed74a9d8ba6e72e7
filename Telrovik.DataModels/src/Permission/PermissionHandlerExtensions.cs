namespace Telrovik.DataModels.Permission
{
    using Telrovik.DataModels.Base;
    using Telrovik.DataModels.Interfaces;
    using Telrovik.DataModels.Staff;
    using System.Linq;
    using System.Reflection;

    internal static class PermissionHandlerExtensions
    {
        /// <summary>
        /// Checks whether <see cref="Person"/> has write access to this <see cref="EntityBase"/>
        /// </summary>
        /// <typeparam name="T">The type that is to be <see cref="IWritable"/>-checked</typeparam>
        /// <param name="entity">The <see cref="EntityBase"/>, the permissions of which are checked</param>
        /// <param name="person">The <see cref="Person"/> of whom we want to check permissions</param>
        /// <returns>
        /// Returns <c>true</c> if <see cref="Person"/> has write access to this <see cref="EntityBase"/>;
        /// otherwise, <c>false</c> will be returned.
        /// </returns>
        public static bool IsWritable<T>(this T entity, Person person) where T : EntityBase
        {
            // This boolean is true if, at any point, we encounter an entity with write permissions. Otherwise, the entity is
            // assumed to have no write access.
            // DISCLAIMER: This is not sufficient for a proper write access check, since more than one permission type can
            // exist for the same entity. Therefore, further permission checks are necessary.
            var writePermissionsFound = false;

            if (entity is IResponsible responsibleEntity)
            {
                writePermissionsFound = true;
                // Either the responsible person or the deputy may write; the first matching
                // mechanism grants access and later checks are skipped.
                if (responsibleEntity.VerantwortlicherId == person.Id || responsibleEntity.StellvertreterId == person.Id)
                {
                    return true;
                }
            }

            if (entity is IAccessListControlled accessListControlledEntity)
            {
                writePermissionsFound = true;
                var accessList = accessListControlledEntity.AccessControlList;
                // A controlled entity without an access list grants nothing here, but it still
                // counts as controlled, so access can only come from another mechanism.
                if (accessList != null)
                {
                    // A person entry needs the Write flag, while a group grants access only
                    // through its membership entries with CanWrite for this person.
                    if (accessList.Persons.Any(x => x.PrincipalId == person.Id && x.Permission.HasFlag(PermissionAccess.Write))
                        || accessList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id && x.CanWrite)))
                    {
                        return true;
                    }
                }
            }

            var handlerAttribute = entity.GetType().GetCustomAttribute<PermissionHandlerAttribute>(); ;
            if (handlerAttribute != null)
            {
                writePermissionsFound = true;
                // A new handler instance is created on every check, so the handler type needs a
                // public parameterless constructor and must implement IEntityPermissionHandler, or
                // the cast throws.
                if (((IEntityPermissionHandler)System.Activator.CreateInstance(handlerAttribute.HandlerType))
                    .IsWritable(entity, person))
                {
                    return true;
                }
            }

            // Each mechanism that applies to the entity marks it as permission-controlled, so
            // reaching here with any of them present denies access; an entity with none of them is
            // writable by everyone.
            return !writePermissionsFound;
        }
    }
}
