// Stand-in for AutoMapper.Collection: EqualityComparison and AddCollectionMappers on AutoMapper 10.1.1.
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using AutoMapper.Collection;

namespace AutoMapper.EquivalencyExpression
{
    public static class CollectionMappingExtensions
    {
        private static readonly ConcurrentDictionary<TypePair, Delegate> comparisons = new ConcurrentDictionary<TypePair, Delegate>();

        /// <summary>
        /// Items of a source collection that are equivalent to an item of the destination collection
        /// are mapped onto that item; the others are added, unmatched destination items are removed.
        /// </summary>
        public static IMappingExpression<TSource, TDestination> EqualityComparison<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> mappingExpression,
            Expression<Func<TSource, TDestination, bool>> equivalentExpression)
        {
            comparisons[new TypePair(typeof(TSource), typeof(TDestination))] = equivalentExpression.Compile();
            return mappingExpression;
        }

        public static void AddCollectionMappers(this IMapperConfigurationExpression cfg)
        {
            cfg.Mappers.Insert(0, new EquivalentCollectionMapper());
        }

        internal static Func<TSource, TDestination, bool> GetComparison<TSource, TDestination>()
        {
            return comparisons.TryGetValue(new TypePair(typeof(TSource), typeof(TDestination)), out var comparison)
                ? (Func<TSource, TDestination, bool>)comparison
                : null;
        }

        internal static bool HasComparison(Type sourceType, Type destinationType)
        {
            return comparisons.ContainsKey(new TypePair(sourceType, destinationType));
        }
    }
}
