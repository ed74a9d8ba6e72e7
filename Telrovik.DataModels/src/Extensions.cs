using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels
{
    /// <summary>
    /// Telrovik specific database extention methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Restrict this query to the object with the id provided.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="id">The id of the object.</param>
        public static IQueryable<T> WithId<T>(this IQueryable<T> query, int id) where T : Minimal
        {
            // The lambda stays an expression tree, so the filter runs in the database rather than
            // in memory.
            return query.Where(e => e.Id == id);
        }

        /// <summary>
        /// Restrict this query to the object with the id provided.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="id">The id of the object.</param>
        public static IQueryable<T> WithId<T>(this IQueryable<T> query, int? id) where T : Minimal
        {
            // With a null id the comparison matches no row, so the query returns an empty result
            // rather than failing.
            return query.Where(e => e.Id == id);
        }
    }
}
