/*
 * Extension methods that hand an entity query and a target DTO type to one shared
 * ReferenceIncluder and return the query it gives back. The second method also passes a selector
 * for a collection inside the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using AutoMapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Base;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    internal static class ReferenceIncluderExtensions
    {
        /// <summary>
        /// Created once, when this class is first used, from the configuration of
        /// MapperFactory.Instance, and shared by both methods.
        /// </summary>
        private static readonly ReferenceIncluder referenceIncluder =
            new ReferenceIncluder(MapperFactory.Instance.Config);

        public static IQueryable<TEntity> IncludeReferences<TEntity, TDto>(this IQueryable<TEntity> source)
        {
            return referenceIncluder.IncludeReferences<TEntity, TDto>(source);
        }

        /// <summary>
        /// TCollection is the element type that collectionSelector reaches, and TCollectionDto is
        /// the DTO type for those elements.
        /// </summary>
        public static IQueryable<TEntity> IncludeCollectionReferences<TEntity, TCollection, TCollectionDto>(
            this IQueryable<TEntity> source,
            Expression<Func<TEntity, IEnumerable<TCollection>>> collectionSelector)
        {
            return referenceIncluder.IncludeReferences<TEntity, TCollection, TCollectionDto>(source,
                                                                                              collectionSelector);
        }
    }
}
