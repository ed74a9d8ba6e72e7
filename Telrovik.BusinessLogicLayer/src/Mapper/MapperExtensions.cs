using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using DelegateDecompiler;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    public static class MapperExtensions
    {
        /// <summary>
        /// Maps every element by its runtime type, so derived entities get their own maps. The
        /// result is a list, so changes to the DTOs stay.
        /// </summary>
        public static IEnumerable<TDto> MapTo<TDto>(this IEnumerable source)
        {
            var mapper = MapperFactory.Instance.GetMapper();
            return source.Cast<object>()
                         .Select(e => e == null ? default : (TDto)mapper.Map(e, e.GetType(), typeof(TDto)))
                         .ToList();
        }

        /// <summary>
        /// A projection whose computed properties are expanded, so Entity Framework can translate
        /// them.
        /// </summary>
        public static IQueryable<TResult> MapperSelect<TSource, TResult>(this IQueryable<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            return source.Select(selector).Decompile();
        }
    }
}
