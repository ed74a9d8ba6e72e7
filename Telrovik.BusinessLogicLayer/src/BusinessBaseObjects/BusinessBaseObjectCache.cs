/*
 * Keeps an in-memory map of business base objects as list DTOs, together with each object's chain
 * of sum ancestors, and answers lookups that return the requested objects plus all of their
 * ancestors. The map is built lazily on the first read, through AllWithoutPermissions and
 * DeletedScope.All, so it holds deleted records too. The GetAll methods use source.All only to
 * decide which ids to return, and then read from the map. The static save and delete events of the
 * repository (and, for Kostenträger, of Leistungsgruppe) only set a flag, so the next read
 * rebuilds everything. Dispose must be called to detach those static handlers.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.DataModels.Business;
using Telrovik.Repository;
using Telrovik.Repository.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    /// <summary>
    /// TSumDto values are the only ones that can appear as ancestors. TConcreteDto values are
    /// loaded alongside them, and both share TBaseDto so they can sit in one dictionary.
    /// </summary>
    internal class BusinessBaseObjectCache<TBaseEntity, TSumEntity, TConcreteEntity, TBaseDto, TSumDto, TConcreteDto> : IDisposable
        where TBaseEntity : BusinessBaseObject
        where TSumEntity : TBaseEntity, IBusinessBaseSumme
        where TConcreteEntity : TBaseEntity, IBusinessBaseBebuchbar
        where TBaseDto : BusinessObjects.Business.BusinessBaseObjectListDto
        where TSumDto : TBaseDto, BusinessObjects.Business.IBusinessBaseSummeDto
        where TConcreteDto : TBaseDto, BusinessObjects.Business.IBusinessBaseBebuchbarDto
    {
        private readonly DataRepository<TBaseEntity> source;
        /// <summary>
        /// Keyed by Id, and it includes deleted objects, which callers filter with IsDeleted where
        /// needed.
        /// </summary>
        protected IDictionary<int, TBaseDto> objects;
        /// <summary>
        /// Maps each cached id to its ancestors, nearest first, not including the object itself. A
        /// root object maps to an empty array.
        /// </summary>
        protected IDictionary<int, IEnumerable<TSumDto>> parents;

        private bool disposedValue;
        /// <summary>
        /// Starts as true so that the first read builds the cache.
        /// </summary>
        private bool invalidated = true;

        public BusinessBaseObjectCache(DataRepository<TBaseEntity> source)
        {
            // These are static events, so a save or delete through any repository instance
            // invalidates this cache. The subscription also keeps this instance reachable until
            // Dispose.
            PermissiveRepository<TBaseEntity>.ConditionalDeleting += OnConditionalDeleting;
            PermissiveRepository<TBaseEntity>.Deleted += OnDeleted;
            PermissiveRepository<TBaseEntity>.Saved += OnSaved;

            // Changes to Leistungsgruppe entities also invalidate a cache whose base type is
            // exactly KostenträgerBase.
            if (typeof(TBaseEntity) == typeof(KostenträgerBase))
            {
                PermissiveRepository<Leistungsgruppe>.Deleted += OnLeistungsgruppeDeleted;
                PermissiveRepository<Leistungsgruppe>.Saved += OnLeistungsgruppeSaved;
            }

            this.source = source;
        }

        public IEnumerable<TBaseDto> GetWithParents(params int[] ids)
        {
            BuildCacheIfInvalidated();

            // Example: with 5 → 3 → 1 and ids {5, 3}, this yields 5, 3, 1, 3, 1, and Distinct
            // reduces that to 5, 3, 1. An id missing from the cache throws KeyNotFoundException.
            return ids
                .SelectMany(id => new[] { objects[id] }.Concat(parents[id]))
                .Distinct();
        }

        public IEnumerable<TBaseDto> GetActiveWithParents(params int[] ids)
        {
            BuildCacheIfInvalidated();

            var results = new List<TBaseDto>();

            foreach (var id in ids)
            {
                // Unknown and deleted ids are skipped silently here, unlike in GetWithParents.
                if (objects.TryGetValue(id, out var entity) && !entity.IsDeleted)
                {
                    results.AddRange(
                        new[] { entity }
                            .Concat(parents[id].Where(p => !p.IsDeleted))
                    );
                }
            }

            // Siblings share their ancestors, so the same cached instances would otherwise repeat.
            return results.Distinct();
        }

        public IEnumerable<TBaseDto> GetAllIncluding(params int[] ids)
        {
            var query = this.source.All(DeletedScope.NotDeleted);
            // Union removes duplicates. Extra ids outside the non-deleted set, for example deleted
            // ones, can still be returned because the cache holds all records.
            ids = query.Select(e => e.Id).AsEnumerable().Union(ids).ToArray();

            return GetWithParents(ids);
        }

        public IEnumerable<TBaseDto> GetAllActiveIncluding(params int[] ids)
        {
            var query = this.source.All(DeletedScope.NotDeleted);
            ids = query.Select(e => e.Id).AsEnumerable().Union(ids).ToArray();

            return GetActiveWithParents(ids);
        }

        /// <summary>
        /// Both lookup methods call this first, so a rebuild happens only when a read follows an
        /// invalidation.
        /// </summary>
        protected void BuildCacheIfInvalidated()
        {
            if (invalidated)
            {
                BuildCache();
                invalidated = false;
            }
        }

        private void BuildCache()
        {
            // DeletedScope.All ensures that any id passed in, deleted or not, can be resolved.
            var balanceQuery = source.AllWithoutPermissions(DeletedScope.All).OfType<TSumEntity>();
            var concreteQuery = source.AllWithoutPermissions(DeletedScope.All).OfType<TConcreteEntity>();

            var balanceObjects = balanceQuery.ToList<TSumDto>().ToArray();
            var concreteObjects = concreteQuery.ToList<TConcreteDto>().ToArray();

            // Ids must be unique across sum and concrete objects, because ToDictionary throws on a
            // duplicate key.
            objects = balanceObjects.Cast<TBaseDto>().Concat<TBaseDto>(concreteObjects).ToDictionary(e => e.Id);

            // Only objects that have a parent get an entry, so the while loop below stops at the
            // first root.
            var parentIds = objects.Where(e => e.Value.ParentId.HasValue).ToDictionary(
                e => e.Value.Id,
                e => e.Value.ParentId
            );

            var parents = new Dictionary<int, IEnumerable<TSumDto>>();

            foreach (var entry in objects)
            {
                var id = entry.Value.Id;
                var currentParents = new List<TSumDto>();

                // Walks up one level at a time. For 5 → 3 → 1, id goes 5, 3, 1, and the loop stops
                // at 1 because 1 has no entry.
                while (parentIds.TryGetValue(id, out int? parentId))
                {
                    // A parent must be a sum object; any other DTO type makes this cast throw.
                    currentParents.Add((TSumDto)objects[parentId.Value]);
                    id = parentId.Value;
                }

                parents.Add(entry.Value.Id, currentParents.ToArray());
            }

            // The field is replaced only after the whole map is built.
            this.parents = parents;
        }

        private void Invalidate() => invalidated = true;

        private void OnConditionalDeleting(object sender, EntityConditionalDeletingEventArgs<TBaseEntity> args) => Invalidate();

        private void OnSaved(object sender, EntitySavedEventArgs<TBaseEntity> e) => Invalidate();

        private void OnDeleted(object sender, EntityDeletedEventArgs<TBaseEntity> e) => Invalidate();

        private void OnLeistungsgruppeDeleted(object sender, EntityDeletedEventArgs<Leistungsgruppe> e) => Invalidate();

        private void OnLeistungsgruppeSaved(object sender, EntitySavedEventArgs<Leistungsgruppe> e) => Invalidate();

        /// <summary>
        /// Only the disposing path detaches the handlers. There is no finalizer, so an undisposed
        /// cache stays subscribed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PermissiveRepository<TBaseEntity>.ConditionalDeleting -= OnConditionalDeleting;
                    PermissiveRepository<TBaseEntity>.Deleted -= OnDeleted;
                    PermissiveRepository<TBaseEntity>.Saved -= OnSaved;

                    if (typeof(TBaseEntity) == typeof(KostenträgerBase))
                    {
                        PermissiveRepository<Leistungsgruppe>.Deleted -= OnLeistungsgruppeDeleted;
                        PermissiveRepository<Leistungsgruppe>.Saved -= OnLeistungsgruppeSaved;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// Per-entity shortcuts that map a query to its list DTO type without spelling out both generic
    /// arguments.
    /// </summary>
    internal static class BusinessBaseObjectExtensions
    {
        public static IEnumerable<KostenartListDto> AsList(this IQueryable<Kostenart> query)
            => query.AsList<KostenartListDto, Kostenart>();

        public static IEnumerable<KostenstelleListDto> AsList(this IQueryable<Kostenstelle> query)
            => query.AsList<KostenstelleListDto, Kostenstelle>();

        public static IEnumerable<KostenträgerListDto> AsList(this IQueryable<Kostenträger> query)
            => query.AsList<KostenträgerListDto, Kostenträger>();

        public static IEnumerable<ProjektListDto> AsList(this IQueryable<Projekt> query)
            => query.AsList<ProjektListDto, Projekt>();

        public static IEnumerable<TDto> AsList<TDto, TEntity>(this IQueryable<TEntity> query)
            where TDto : BusinessObjects.Business.BusinessBaseObjectListDto
            where TEntity : BusinessBaseObject
        {
            // ToArray materialises the mapped list, so the result no longer depends on the query.
            return query.ToList<TDto>().ToArray();
        }
    }
}
