/*
 * Groups repository work on one CoreContext taken from ContextFactory, and records every
 * repository it hands out in a list. Commit saves all pending changes once, optionally passing the
 * current person's Id so change data is written; a second Commit throws. Dispose without a Commit
 * detaches every changed entry, so those changes are dropped from the context.
 */
namespace Telrovik.Repository
{
    using DataAccessLayer;
    using DataModels.Base;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public class RepositoryTransaction : IDisposable
    {
        private readonly IList<PermissiveRepository> repositories = new List<PermissiveRepository>();
        /// <summary>
        /// When true, Commit calls the SaveChanges overload that takes the current person's Id.
        /// </summary>
        private readonly bool writeChangeData;
        /// <summary>
        /// Set only after SaveChanges returns, so a save that throws leaves the transaction
        /// uncommitted and Dispose still discards its changes.
        /// </summary>
        private bool commited = false;

        public RepositoryTransaction(bool writeChangeData = true)
        {
            this.Context = ContextFactory.GetContext();
            this.writeChangeData = writeChangeData;
        }

        /// <summary>
        /// Gibt den aktuellen Kontext zurück
        /// </summary>
        public CoreContext Context { get; }

        /// <summary>
        /// Gibt ein permissives Repository für alle EntityBase-Objekte zurück
        /// </summary>
        /// <returns></returns>
        public virtual PermissiveRepository<T> GetPermissiveRepository<T>() where T : Minimal
        {
            var repository = new PermissiveRepository<T>(this);
            repositories.Add(repository);
            return repository;
        }

        /// <summary>
        /// Gibt ein permissives Repository für alle EntityBase-Objekte zurück
        /// </summary>
        /// <returns></returns>
        public virtual DataRepository<T> GetDataRepository<T>() where T : EntityBase
        {
            var repository = new DataRepository<T>(this);
            repositories.Add(repository);
            return repository;
        }

        public virtual void Commit()
        {
            CheckIfDone();
            if (writeChangeData)
            {
                // A new DataRepository instance is created only to read CurrentPerson.Id for the
                // change data.
                this.Context.SaveChanges(new DataRepository().CurrentPerson.Id);
            }
            else
            {
                this.Context.SaveChanges();
            }
            commited = true;
        }

        /// <summary>
        /// Without a Commit the changes gathered in the shared context are discarded.
        /// </summary>
        public virtual void Dispose()
        {
            if (!commited)
            {
                // ToList takes the entries first, because changing State alters the tracker that
                // would otherwise still be enumerated. Detached entries are forgotten by the
                // context, and unchanged ones stay tracked.
                foreach (var entry in this.Context.ChangeTracker.Entries().Where(e => e.State != EntityState.Unchanged).ToList())
                {
                    entry.State = EntityState.Detached;
                }
            }
        }

        private void CheckIfDone()
        {
            if (commited)
            {
                throw new InvalidOperationException("Transaction has already been comitted.");
            }
        }

        /// <summary>
        /// This method is static, so it does not use any instance's Context; the caller owns the
        /// returned transaction and must dispose it.
        /// </summary>
        public static DbContextTransaction BeginTransaction()
            => ContextFactory.GetContext().Database.BeginTransaction();
    }
}
