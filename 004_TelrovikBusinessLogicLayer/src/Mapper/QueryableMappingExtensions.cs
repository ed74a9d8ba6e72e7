using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DelegateDecompiler;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    /// <summary>
    /// Runs a query of entities and maps the results to DTOs with the shared configuration.
    /// </summary>
    public static class QueryableMappingExtensions
    {
        private static readonly MethodInfo includeReferences =
            typeof(ReferenceIncluderExtensions).GetMethod(nameof(ReferenceIncluderExtensions.IncludeReferences));

        /// <summary>
        /// Computed properties in the query are expanded first, and the references the DTO map
        /// reads are loaded with the entities.
        /// </summary>
        public static List<TDto> ToList<TDto>(this IQueryable source)
        {
            var query = source.Provider.CreateQuery(new DecompileExpressionVisitor().Visit(source.Expression));
            query = (IQueryable)includeReferences.MakeGenericMethod(query.ElementType, typeof(TDto)).Invoke(null, new object[] { query });

            var mapper = MapperFactory.Instance.GetMapper();
            var result = new List<TDto>();
            foreach (var entity in (IEnumerable)query)
                result.Add(entity == null ? default : (TDto)mapper.Map(entity, entity.GetType(), typeof(TDto)));
            return result;
        }
    }
}
