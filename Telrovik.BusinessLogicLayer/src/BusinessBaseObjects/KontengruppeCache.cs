/*
 * Caches all Kontengruppe records, deleted or not, as list DTOs, and for each one keeps the group
 * itself followed by its chain of ancestors. The cache is built through the permissive repository
 * on the first read after an invalidation. GetWithParents flattens these chains for the requested
 * ids. Static save and delete events for Kontengruppe only set a flag. Dispose detaches those
 * handlers.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.DataModels.Business;
using Telrovik.Repository;
using Telrovik.Repository.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    internal class KontengruppeCache : IDisposable
    {
        private readonly PermissiveRepository<KostenartBase> source;
        /// <summary>
        /// Unlike BusinessBaseObjectCache, each chain starts with the group itself, then its
        /// parent, then further up to the root.
        /// </summary>
        private IDictionary<int, IEnumerable<KontengruppeListDto>> parents;

        private bool disposedValue;
        /// <summary>
        /// Starts as true so that the first read builds the cache.
        /// </summary>
        private bool invalidated = true;

        public KontengruppeCache(PermissiveRepository<KostenartBase> source)
        {
            PermissiveRepository<Kontengruppe>.ConditionalDeleting += OnConditionalDeleting;
            PermissiveRepository<Kontengruppe>.Deleted += OnDeleted;
            PermissiveRepository<Kontengruppe>.Saved += OnSaved;

            this.source = source;
        }

        public IEnumerable<KontengruppeListDto> GetWithParents(params int[] ids)
        {
            if (invalidated)
            {
                BuildCache();
                invalidated = false;
            }

            // Example: with 7 → 4 → 2 and ids {7, 4}, this yields 7, 4, 2, 4, 2, and Distinct
            // reduces that to 7, 4, 2. Unknown ids throw KeyNotFoundException.
            return ids.SelectMany(id => parents[id]).Distinct();
        }

        private void BuildCache()
        {
            var objects = source.AllOfType<Kontengruppe>(DeletedScope.All).ToList<KontengruppeListDto>()
                .ToDictionary(e => e.Id);

            // Only groups with a parent get an entry, so the walk below ends at a root.
            var parentIds = objects.Where(e => e.Value.ParentId.HasValue).ToDictionary(
                e => e.Value.Id,
                e => e.Value.ParentId
            );

            var parents = new Dictionary<int, IEnumerable<KontengruppeListDto>>();

            foreach (var entry in objects)
            {
                var id = entry.Value.Id;
                // Seeding the list with the group itself is what makes a root group return just
                // itself.
                var currentParents = new List<KontengruppeListDto>() { entry.Value };

                while (parentIds.TryGetValue(id, out int? parentId))
                {
                    // Each parent must itself be a Kontengruppe in the cache, or the indexer
                    // throws.
                    currentParents.Add(objects[parentId.Value]);
                    id = parentId.Value;
                }

                parents.Add(entry.Value.Id, currentParents.ToArray());
            }

            // The field is replaced only after every chain is built.
            this.parents = parents;
        }

        private void Invalidate() => invalidated = true;

        private void OnConditionalDeleting(object sender, EntityConditionalDeletingEventArgs<Kontengruppe> args) => Invalidate();

        private void OnSaved(object sender, EntitySavedEventArgs<Kontengruppe> e) => Invalidate();

        private void OnDeleted(object sender, EntityDeletedEventArgs<Kontengruppe> e) => Invalidate();

        /// <summary>
        /// Only the disposing path detaches the static handlers. There is no finalizer, so an
        /// undisposed cache stays subscribed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PermissiveRepository<Kontengruppe>.ConditionalDeleting -= OnConditionalDeleting;
                    PermissiveRepository<Kontengruppe>.Deleted -= OnDeleted;
                    PermissiveRepository<Kontengruppe>.Saved -= OnSaved;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
            
    }
}
