/*
 * Contract for a cache of bookings of type T, queried as parallel sequences. Callers filter it by
 * a preselector over cache items, with or without permission checks, or sum it per group. The
 * cache can also be frozen or invalidated.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal interface IBuchungCache<T> where T : Buchung
    {
        bool IsFrozen { get; }
        ParallelQuery<T> All(BaseObjectContainer objectContainer, Expression<Func<IBuchungCacheItem, bool>> preselector);
        ParallelQuery<T> AllWithoutPermissions(BaseObjectContainer objectContainer, Expression<Func<IBuchungCacheItem, bool>> preselector);
        /// <summary>
        /// Takes the items that match where and groups them by groupBy, then passes each group key
        /// and its decimal total to selector.
        /// </summary>
        ParallelQuery<TResult> Sum<TGroup, TResult>(
            Predicate<IBuchungCacheItem> @where,
            Func<IBuchungCacheItem, TGroup> groupBy,
            Func<TGroup, decimal, TResult> selector);
        void Freeze();
        void Invalidate();
    }
}
