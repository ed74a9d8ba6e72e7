using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using Telrovik.Repository.Exceptions;

namespace Telrovik.Repository
{
    /// <summary>
    /// A repository that takes permission into account on every query
    /// </summary>
    public class DataRepository<T> : PermissiveRepository<T> where T: EntityBase
    {
        /// <summary>
        /// When set, overrides the provider's current person so queries can be filtered for another
        /// person.
        /// </summary>
        private readonly Person currentPerson;

        public DataRepository() { }

        public DataRepository(Person person)
        {
            currentPerson = person;
        }

        internal DataRepository(RepositoryTransaction transaction) : base(transaction)
        {
        }

        public override Person CurrentPerson => currentPerson ?? base.CurrentPerson;


        /// <summary>
        /// Every query from the base repository gets the permission filter after the deleted-scope
        /// filter.
        /// </summary>
        protected override IQueryable<TSub> QueryWrapper<TSub>(IQueryable<TSub> query, DeletedScope deletedScope)
        {
            return AddPermissionFilterToQuery(base.QueryWrapper(query, deletedScope));
        }

        public IQueryable<T> Where(Expression<Func<T, bool>> predicate, DeletedScope deletedScope = DeletedScope.Exclude)
        {
            return AddPermissionFilterToQuery(base.QueryWrapper(Source, deletedScope).Where(predicate));
        }

        public IQueryable<TSub> WhereOfType<TSub>(Expression<Func<TSub, bool>> predicate, DeletedScope deletedScope = DeletedScope.Exclude) where TSub: T
        {
            return AddPermissionFilterToQuery(base.QueryWrapper(Source.OfType<TSub>(), deletedScope).Where(predicate));
        }

        /// <summary>
        /// Applies only the deleted-scope filter; results are not limited by the current person's
        /// rights.
        /// </summary>
        public IQueryable<T> AllWithoutPermissions(DeletedScope deletedScope = DeletedScope.Exclude)
        {
            return base.QueryWrapper(Source, deletedScope);
        }


        protected IQueryable<TEntity> AddPermissionFilterToQuery<TEntity>(IQueryable<TEntity> queryable) where TEntity : T
        {
            return PermissionFilter<TEntity>.AddPermissionFilter(queryable, CurrentPerson);
        }


        /// <summary>
        /// Admins skip the check unless an entity's type has an always-checked handler; otherwise
        /// all non-writable entities are collected so the exception lists each of them.
        /// </summary>
        protected override void CheckWritePermissions(IEnumerable<T> entities)
        {
            if (CurrentPerson.IsAdmin && !entities.Any(e => DataRepository.IsAlwaysChecked(e.GetType())))
                return;

            var notWritable = entities.Where(e => !IsWritable(e)).ToList();

            if (notWritable.Any())
            {
                throw new EntityNotWritableException(notWritable);
            }
        }



        /// <summary>
        /// Determines, whether the entity is writable for the current user 
        /// </summary>
        public bool IsWritable(T entity)
        {
            // Delegates with this repository's person, so a person given in the constructor is
            // used instead of the logged-in user.
            return new DataRepository().IsWritable(entity, CurrentPerson);
        }

        /// <summary>
        /// Determines, whether all entities are writable for the current user 
        /// </summary>
        public bool IsWritable(IEnumerable<T> entities)
        {
            // Checks each entity through the single-entity overload, so CurrentPerson is used.
            return entities.All(e => IsWritable(e));
        }

        /// <summary>
        /// Determines, whether all entities are writable for the current user 
        /// </summary>
        public bool IsWritable(T entity, params T[] entities)
        {
            // Requires at least one entity, so the empty-argument case never reaches the check.
            return IsWritable(new [] {entity}.Concat(entities));
        }


        /// <summary>
        /// Get a function which tells wheter an entity is writable
        /// </summary>
        public Func<T, bool> GetIsWritableFunc()
        {
            return DataRepository.InternalGetIsWritableFunc<T>(CurrentPerson);
        }

        /// <summary>
        /// Checks, whether the current user can create objects of type T
        /// </summary>
        public bool CanCreate()
        {
            return DataRepository.InternalCanCreate(typeof(T), CurrentPerson);
        }
    }
}
