/*
 * Caches every Kostenart, deleted or not, as a ControllingKostenartListDto keyed by id. It returns
 * the non-deleted Kostenart ids visible through the permissioned repository plus any extra
 * requested ids. The map is filled through the permissive repository on the first call after an
 * invalidation. Static save and delete events for Kostenart, and save and delete events for
 * Finanzposition, only raise IsInvalidated. Dispose detaches those static handlers.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.Repository;
using Telrovik.Repository.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    internal class ControllingKostenartCache : IDisposable
    {
        /// <summary>
        /// Used only to build the full map, across DeletedScope.All.
        /// </summary>
        private readonly PermissiveRepository<KostenartBase> source;
        /// <summary>
        /// Used only to decide which non-deleted ids a call returns.
        /// </summary>
        private readonly DataRepository<KostenartBase> permissionedSource;
        private bool disposedValue;

        /// <summary>
        /// Starts as true, so the first GetAllIncluding builds the map.
        /// </summary>
        internal bool IsInvalidated { get; private set; } = true;
        private IDictionary<int, ControllingKostenartListDto> objects;

        public ControllingKostenartCache(PermissiveRepository<KostenartBase> source, DataRepository<KostenartBase> permissionedSource)
        {
            PermissiveRepository<Kostenart>.ConditionalDeleting += OnConditionalDeleting;
            PermissiveRepository<Kostenart>.Deleted += OnDeleted;
            PermissiveRepository<Kostenart>.Saved += OnSaved;
            // Finanzposition changes also force a rebuild of the Kostenart DTOs.
            PermissiveRepository<Finanzposition>.Saved += OnFinanzpositionSaved;
            PermissiveRepository<Finanzposition>.Deleted += OnFinanzpositionDeleted;

            this.source = source;
            this.permissionedSource = permissionedSource;
        }

        public IEnumerable<ControllingKostenartListDto> GetAllIncluding(params int[] ids)
        {
            if (IsInvalidated)
            {
                BuildCache();
                IsInvalidated = false;
            }

            // Only the Kostenart subtype is returned, not the other KostenartBase types.
            var query = permissionedSource.AllOfType<Kostenart>(DeletedScope.NotDeleted).Select(k => k.Id);

            // Union keeps the repository ids first, then appends the extra ids not already
            // present, so no id appears twice.
            ids = query.AsEnumerable().Union(ids).ToArray();

            // This is a lazy lookup: an id absent from the map throws KeyNotFoundException only
            // when the result is enumerated. The lookup uses the map that exists at that moment.
            return ids.Select(id => objects[id]);
        }

        private void BuildCache()
        {
            // Includes deleted rows, so extra ids of deleted Kostenarten can still be resolved.
            objects = source.AllOfType<Kostenart>(DeletedScope.All)
                .ToList<ControllingKostenartListDto>().ToDictionary(e => e.Id);
        }

        private void Invalidate() => IsInvalidated = true;

        private void OnConditionalDeleting(object sender, EntityConditionalDeletingEventArgs<Kostenart> args) => Invalidate();

        private void OnSaved(object sender, EntitySavedEventArgs<Kostenart> e) => Invalidate();

        private void OnDeleted(object sender, EntityDeletedEventArgs<Kostenart> e) => Invalidate();

        private void OnFinanzpositionSaved(object sender, EntitySavedEventArgs<Finanzposition> e) => Invalidate();

        private void OnFinanzpositionDeleted(object sender, EntityDeletedEventArgs<Finanzposition> e) => Invalidate();

        /// <summary>
        /// Only the disposing path unsubscribes. Without Dispose the static events keep this cache
        /// alive and subscribed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PermissiveRepository<Kostenart>.ConditionalDeleting -= OnConditionalDeleting;
                    PermissiveRepository<Kostenart>.Deleted -= OnDeleted;
                    PermissiveRepository<Kostenart>.Saved -= OnSaved;
                    PermissiveRepository<Finanzposition>.Saved -= OnFinanzpositionSaved;
                    PermissiveRepository<Finanzposition>.Deleted -= OnFinanzpositionDeleted;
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
