using System.Linq;

using AutoMapper.QueryableExtensions;
using DelegateDecompiler;

namespace Telrovik.BusinessLogicLayer.Mapper
{
    /// <summary>
    /// Projects a query of entities onto DTOs with the shared configuration. The result is still a
    /// query, so it can be joined or filtered further in the database.
    /// </summary>
    public static class QueryableMappingExtensions
    {
        /// <summary>
        /// Computed properties used by the maps are expanded, so Entity Framework can translate
        /// them.
        /// </summary>
        public static IQueryable<TDto> ToList<TDto>(this IQueryable source)
        {
            return source.ProjectTo<TDto>(MapperFactory.Instance.Config).Decompile();
        }
    }
}
