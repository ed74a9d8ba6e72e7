using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataAccessLayer.Helpers;
using Z.EntityFramework.Plus;

namespace Telrovik.DataAccessLayer
{
    /// <summary>
    /// Set-based statements on the rows of a query, run in the database without loading entities.
    /// </summary>
    public static class QueryableExtensions
    {
        /// <summary>
        /// Deletes the rows the query selects; returns their number.
        /// </summary>
        public static int DeleteFromQuery<T>(this IQueryable<T> query, Action<BatchDelete> batchDeleteBuilder = null) where T : class
        {
            return query.Delete(batchDeleteBuilder);
        }

        /// <summary>
        /// Inserts one row per result of the query, built by the object initializer targetExpression;
        /// returns the number of rows inserted.
        /// </summary>
        public static int InsertFromQuery<TSource, TTarget>(this IQueryable<TSource> query, Expression<Func<TSource, TTarget>> targetExpression)
        {
            // The query's provider knows the DbContext it came from.
            var internalContext = query.Provider.GetType().GetProperty("InternalContext").GetValue(query.Provider);
            var context = (DbContext)internalContext.GetType().GetProperty("Owner").GetValue(internalContext);
            return context.Insert(query, targetExpression);
        }
    }
}
