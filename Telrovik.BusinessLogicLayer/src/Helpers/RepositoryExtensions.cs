/*
 * Lets callers of a PermissiveRepository over soft-deletable entities choose deleted-row handling
 * with a bool rather than a DeletedScope value: true passes DeletedScope.Include, and false, the
 * default, passes DeletedScope.Exclude. Each method forwards to one repository query method and
 * returns its IQueryable as is.
 */
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    static class RepositoryExtensions
    {
        public static IQueryable<TRepo> AllOptionalWithDeleted<TRepo>(this PermissiveRepository<TRepo> repository, bool showDeleted = false)
            where TRepo : EntityBase, INotDeletable
        {
            if (showDeleted)
                return repository.All(DeletedScope.Include);
            else
                return repository.All(DeletedScope.Exclude);
        }

        /// <summary>
        /// TSub must derive from TRepo; the bool picks the scope for AllOfType just as above.
        /// </summary>
        public static IQueryable<TSub> AllOfTypeOptionalWithDeleted<TSub, TRepo>(this PermissiveRepository<TRepo> repository, bool showDeleted = false)
            where TSub : TRepo
            where TRepo : EntityBase, INotDeletable
        {
            if (showDeleted)
                return repository.AllOfType<TSub>(DeletedScope.Include);
            else
                return repository.AllOfType<TSub>(DeletedScope.Exclude);
        }

        /// <summary>
        /// Same bool-to-scope choice, forwarded to AllNoTracking instead of All.
        /// </summary>
        public static IQueryable<TRepo> AllNoTrackingOptionalWithDeleted<TRepo>(this PermissiveRepository<TRepo> repository,
            bool showDeleted = false)
            where TRepo : EntityBase, INotDeletable
        {
            if (showDeleted)
                return repository.AllNoTracking(DeletedScope.Include);
            else
                return repository.AllNoTracking(DeletedScope.Exclude);
        }
    }
}
