/*
 * Keeps an in-memory set of aggregated booking lines, each line summing the Betrag and counting
 * the rows that share one period and the same cost type, cost centre, cost unit and project. The
 * set is built on first use from every repository row, including deleted ones, and is then kept
 * current by the repository's static save and delete events. Conditional updates and deletes drop
 * the whole set instead, so the next read rebuilds it. Reads either map each line back to a
 * synthetic T, filtered by the current person's permissions unless that check is skipped, or group
 * and sum the lines directly. All reads and changes to the set take the same lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Repository.Events;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal abstract class BuchungCache<T, TPermissionHandler> : IBuchungCache<T>
        where T : Buchung, new() where TPermissionHandler : IEntityPermissionHandler<T>, new()
    {
        #region Fields

        /// <summary>
        /// Source for the initial build; its permission-free listing is used when it is a
        /// DataRepository, so the cache holds every row and permissions are applied per read in
        /// All.
        /// </summary>
        protected readonly DataRepository<T> repository;

        /// <summary>
        /// When true, lines are split further by NBFinanz and by the sign of Betrag; when false
        /// those keys are fixed to NONE and true.
        /// </summary>
        protected readonly bool nbFinanz;

        /// <summary>
        /// Null means not built yet or invalidated; InitializeCache rebuilds it on the next read.
        /// </summary>
        protected HashSet<CacheLine> cache;

        /// <summary>
        /// Guards every read, rebuild and change of cache; Monitor locks are reentrant, so
        /// InitializeCache may lock again from inside Sum and GetCache.
        /// </summary>
        private readonly object synchronizationObject = new object();

        #endregion

        #region Constructors

        protected BuchungCache(DataRepository<T> repository, bool nbFinanz = false)
        {
            if (repository == null)
                throw new ArgumentNullException(nameof(repository));

            this.repository = repository;
            this.nbFinanz = nbFinanz;
        }

        #endregion

        #region Methods

        public ParallelQuery<T> All(BaseObjectContainer baseObjectContainer, Expression<Func<IBuchungCacheItem, bool>> preselector)
        {
            return All(false, baseObjectContainer, preselector);
        }

        public ParallelQuery<T> AllWithoutPermissions(BaseObjectContainer baseObjectContainer, Expression<Func<IBuchungCacheItem, bool>> preselector)
        {
            return All(true, baseObjectContainer, preselector);
        }

        /// <summary>
        /// The preselector runs on cache lines before they are turned into T, so it narrows the
        /// work; the permission predicate then runs on the built T objects. Admins, and calls with
        /// ignorePermissions, get no filter, and a null predicate from the handler also means no
        /// filter.
        /// </summary>
        private ParallelQuery<T> All(bool ignorePermissions, BaseObjectContainer baseObjectContainer, Expression<Func<IBuchungCacheItem, bool>> preselector)
        {
            InitializeCache();

            Person currentPerson = new DataRepository().CurrentPerson;
            var result = GetCache(baseObjectContainer, preselector?.Compile());

            if (!ignorePermissions && !currentPerson.IsAdmin)
            {
                var permissionPredicate = permissionHandler.GetRequiredPredicate(currentPerson)?.Compile();

                if (permissionPredicate != null)
                    result = result.Where(permissionPredicate);
            }

            return result;
        }

        /// <summary>
        /// Regroups the cache lines by groupBy and sums their Betrag per group. For example, lines
        /// for one Kostenart with Betrag 100 and -30 give selector(key, 70). Results are copied to
        /// an array inside the lock, so enumerating them later does not race with event-driven
        /// changes.
        /// </summary>
        public ParallelQuery<TResult> Sum<TGroup, TResult>(Predicate<IBuchungCacheItem> where, Func<IBuchungCacheItem, TGroup> groupBy, Func<TGroup, decimal, TResult> selector)
        {
            if (groupBy == null)
                throw new ArgumentNullException(nameof(groupBy));

            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            TResult[] result;

            lock (this.synchronizationObject)
            {
                this.InitializeCache();

                var query = cache.AsParallel();

                if (where != null)
                    query = query.Where(e => where(e));

                result = query.GroupBy(e => groupBy(e))
                              .Select(g => selector(g.Key, g.Sum(b => b.Betrag)))
                              .ToArray();
            }

            return result.AsParallel();
        }

        #region IsFrozen

        public bool IsFrozen { get; private set; }

        /// <summary>
        /// Stops event-driven updates while keeping the current lines, so later reads see a fixed
        /// snapshot until Invalidate is called.
        /// </summary>
        public void Freeze()
        {
            this.OnUnsubscribeCache();

            this.IsFrozen = true;
        }
        #endregion

        #region Invalidate

        /// <summary>
        /// Clears the lines and the frozen state together; the next read rebuilds from the
        /// repository and subscribes again.
        /// </summary>
        public void Invalidate()
        {
            lock (this.synchronizationObject)
            {
                this.OnUnsubscribeCache();

                this.cache = null;
                this.IsFrozen = false;
            }
        }

        #endregion

        #region On{Un}SubscribeCache

        /// <summary>
        /// The events are static, so while subscribed this instance stays reachable from them and
        /// reacts to saves of every repository of T.
        /// </summary>
        protected void OnSubscribeCache()
        {
            PermissiveRepository<T>.ConditionalDeleting += this.OnConditionalDeleting;
            PermissiveRepository<T>.Deleted += this.OnDeleted;
            PermissiveRepository<T>.ConditionalUpdating += this.OnConditionalUpdating;
            PermissiveRepository<T>.Saved += this.OnSaved;
        }

        protected void OnUnsubscribeCache()
        {
            PermissiveRepository<T>.ConditionalDeleting -= this.OnConditionalDeleting;
            PermissiveRepository<T>.Deleted -= this.OnDeleted;
            PermissiveRepository<T>.ConditionalUpdating -= this.OnConditionalUpdating;
            PermissiveRepository<T>.Saved -= this.OnSaved;
        }

        #endregion

        /// <summary>
        /// Adds each entity's aggregated line to the cache, or subtracts it when remove is true.
        /// Equality ignores Betrag and Count, so a matching line is found and changed in place
        /// without moving it in the set. Example: an existing line with Count 3 and Betrag 100,
        /// removing one entity of 40, ends with Count 2 and Betrag 60. A removal with no matching
        /// line is stored with negative Count and Betrag, and a line whose Count reaches 0 is
        /// dropped.
        /// </summary>
        protected void UpdateCache(IEnumerable<T> entities, bool remove)
        {
            var m = remove ? -1 : +1;

            // Frozen or not-yet-built caches are left untouched; a later build reads current data
            // anyway.
            lock (this.synchronizationObject)
                if (this.cache != null && !this.IsFrozen)
                {
                    foreach (var line in this.GetCacheLines(entities.AsQueryable()))
                    {
                        CacheLine existingLine;

                        if (!this.cache.TryGetValue(line, out existingLine))
                        {
                            existingLine = line;

                            existingLine.Betrag *= m;
                            existingLine.Count *= m;

                            if (!this.cache.Add(existingLine))
                                throw new InvalidOperationException("Der Buchung-Cache konnte nicht aktualisiert werden, da die Cache-Zeile bereits existiert.");
                        }
                        else
                        {
                            existingLine.Betrag += m*line.Betrag;
                            existingLine.Count += m*line.Count;
                        }

                        if (existingLine.Count == 0)
                            cache.Remove(existingLine);
                    }
                }
        }

        #region Event Handlers

        /// <summary>
        /// Conditional deletes drop the whole cache instead of adjusting single lines.
        /// </summary>
        private void OnConditionalDeleting(object sender, EntityConditionalDeletingEventArgs<T> e)
        {
            this.Invalidate();
        }

        private void OnDeleted(object sender, EntityDeletedEventArgs<T> e)
        {
            // Remove all deleted entities from the cache
            this.UpdateCache(e.Entities, true);
        }

        /// <summary>
        /// Conditional updates drop the whole cache instead of adjusting single lines.
        /// </summary>
        private void OnConditionalUpdating(object sender, EntityConditionalUpdatingEventArgs<T> e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// The old state is subtracted before the new one is added, so an edit that moves a booking
        /// to another period or key shifts its amount between lines. A null OldEntity is skipped,
        /// since there is nothing to subtract.
        /// </summary>
        private void OnSaved(object sender, EntitySavedEventArgs<T> e)
        {
            this.UpdateCache(e.Entities.Select(f => f.OldEntity).Where(f => f != null), true);

            this.UpdateCache(e.Entities.Select(f => f.NewEntity), false);
        }
        #endregion

        /// <summary>
        /// Double-checked: the outer test avoids locking once built, the inner one stops two
        /// threads from both building. Subscription happens only when not frozen.
        /// </summary>
        protected void InitializeCache()
        {
            if (this.cache == null)
                lock (this.synchronizationObject)
                    if (this.cache == null)
                    {
                        this.cache = new HashSet<CacheLine>(this.GetCacheLines(GetAll(this.repository)));

                        if (!this.IsFrozen)
                            this.OnSubscribeCache();
                    }
        }

        /// <summary>
        /// A static field in a generic type exists once per closed type, so all caches for the same
        /// T and handler share one instance.
        /// </summary>
        [SuppressMessage("ReSharper", "StaticMemberInGenericType")]
        private static readonly TPermissionHandler permissionHandler = new TPermissionHandler();

        protected static readonly PermissionCheckerLinqProvider linqProvider = new PermissionCheckerLinqProvider();

        /// <summary>
        /// Grouping runs through IQueryable, so for the initial build it may be translated by the
        /// repository's provider; for event updates it runs over the in-memory entity list.
        /// Planstandsdatum and IsEntireYear are not set here and keep their defaults unless an
        /// override fills them.
        /// </summary>
        protected virtual IQueryable<CacheLine> GetCacheLines(IQueryable<T> source)
        {
            var items = !this.nbFinanz ? source.GroupBy(b => new { b.Periode, b.KostenartId, b.KostenstelleId, b.KostenträgerId, b.ProjektId, NBFinanz = NBFinanz.NONE, Positive = true })
                                       : source.GroupBy(b => new { b.Periode, b.KostenartId, b.KostenstelleId, b.KostenträgerId, b.ProjektId, b.NBFinanz, Positive = b.Betrag >= 0 })
                                               .AsQueryable();

            return items.Select(g => new CacheLine { 
                Periode = g.Key.Periode, 
                KostenartId = g.Key.KostenartId, 
                KostenstelleId = g.Key.KostenstelleId, 
                KostenträgerId = g.Key.KostenträgerId, 
                ProjektId = g.Key.ProjektId,
                NBFinanz = g.Key.NBFinanz,
                Positive = g.Key.Positive,
                Betrag = g.Sum(b => b.Betrag), 
                Count = g.Count() 
            });
        }

        /// <summary>
        /// Materialises T objects inside the lock for the same reason as Sum.
        /// </summary>
        private ParallelQuery<T> GetCache(BaseObjectContainer baseObjectContainer, Func<CacheLine, bool> selector)
        {
            T[] result;

            lock (this.synchronizationObject)
            {
                this.InitializeCache();

                var query = this.cache.AsParallel();

                if (selector != null)
                    query = query.Where(selector);

                result = query.Select(b => this.GetBuchung(b, baseObjectContainer)).ToArray();
            }

            return result.AsParallel();
        }

        /// <summary>
        /// Builds a T carrying only the key fields and summed Betrag; Count is not carried over.
        /// Kostenart and Kostenstelle are looked up by id in the container, while a null
        /// KostenträgerId or ProjektId leaves the matching reference null.
        /// </summary>
        protected virtual T GetBuchung(CacheLine b, BaseObjectContainer baseObjectContainer)
        {
            return new T
            { 
                KostenartId = b.KostenartId, 
                Kostenart = baseObjectContainer.Kostenarts[b.KostenartId],

                KostenstelleId = b.KostenstelleId,
                Kostenstelle = baseObjectContainer.Kostenstelles[b.KostenstelleId],
                
                KostenträgerId = b.KostenträgerId, 
                Kostenträger = (b.KostenträgerId != null) ? baseObjectContainer.Kostenträgers[b.KostenträgerId.Value] : null, 
                
                ProjektId = b.ProjektId,
                Projekt = (b.ProjektId != null) ? baseObjectContainer.Projekts[b.ProjektId.Value] : null,
                
                Periode = b.Periode, 
                Betrag = b.Betrag, 
                NBFinanz = b.NBFinanz,
            };
        }

        /// <summary>
        /// Includes deleted rows via DeletedScope.Include and skips permission checks when the
        /// repository is a DataRepository.
        /// </summary>
        private static IQueryable<TEntity> GetAll<TEntity>(PermissiveRepository<TEntity> repository) 
            where TEntity : EntityBase
        {
            var dataRepository = repository as DataRepository<TEntity>;

            if (dataRepository == null)
                return repository.All(DeletedScope.Include);

            return dataRepository.AllWithoutPermissions(DeletedScope.Include);
        }

        #endregion

        #region Embedded Classes

        /// <summary>
        /// One aggregated line; its identity is the key fields only, so Betrag and Count can change
        /// while it sits in the HashSet.
        /// </summary>
        protected class CacheLine : IBuchungCacheItem, IHasPeriode
        {
            public int KostenartId { get; set; }
            public int KostenstelleId { get; set; }
            public int? KostenträgerId { get; set; }
            public int? ProjektId { get; set; }

            public NBFinanz NBFinanz { get; set; }
            public bool Positive { get; set; }
            
            public DateTime Periode { get; set; }
            public DateTime? Planstandsdatum { get; set; }
            public decimal Betrag { get; set; }
            public long Count { get; set; }
            public bool IsEntireYear { get; set; }

            /// <summary>
            /// Betrag and Count are left out so that lines from different sources with the same key
            /// match in UpdateCache.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as CacheLine;

                return other != null && this.KostenartId == other.KostenartId && this.KostenstelleId == other.KostenstelleId && this.KostenträgerId == other.KostenträgerId && this.ProjektId == other.ProjektId
                        && this.NBFinanz == other.NBFinanz && this.Positive == other.Positive
                        && this.Periode == other.Periode && this.Planstandsdatum == other.Planstandsdatum && this.IsEntireYear == other.IsEntireYear;
            }

            /// <summary>
            /// Uses the same fields as Equals, so equal lines always hash alike; unchecked lets the
            /// multiply-add wrap on overflow.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hash = -1749369014;
                    hash = hash * -1521134295 + this.KostenartId.GetHashCode();
                    hash = hash * -1521134295 + this.KostenstelleId.GetHashCode();
                    hash = hash * -1521134295 + this.KostenträgerId.GetHashCode();
                    hash = hash * -1521134295 + this.ProjektId.GetHashCode();
                    hash = hash * -1521134295 + this.NBFinanz.GetHashCode();
                    hash = hash * -1521134295 + this.Positive.GetHashCode();
                    hash = hash * -1521134295 + this.Periode.GetHashCode();
                    hash = hash * -1521134295 + this.Planstandsdatum.GetHashCode();
                    hash = hash * -1521134295 + this.IsEntireYear.GetHashCode();
                    return hash;
                }
            }

            public override string ToString()
            {
                return $"[{this.Periode}, {this.KostenartId}, {this.KostenstelleId}, {this.KostenträgerId}, {this.ProjektId}, {this.NBFinanz}, {this.Planstandsdatum}]";
            }
        }

        #endregion
    }
}
