/*
 * Builds a multi-key sort from SortDescriptions by chaining Queryable OrderBy/ThenBy calls onto
 * the source expression, so the query's provider receives an ordinary sort it can translate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Sorts by the properties (or dotted property paths) in the order given, the first being
        /// the primary key.
        /// </summary>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> source, params SortDescription[] sortDescriptions)
        {
            var expression = source.Expression;
            var first = true;
            foreach (var sortDescription in sortDescriptions)
            {
                var parameter = Expression.Parameter(typeof(T));
                var key = ExpressionUtils.PropertyPath(parameter, sortDescription.PropertyName);
                // E.g. [Name ascending, Date descending] gives OrderBy(Name) followed by
                // ThenByDescending(Date).
                var methodName = (first ? "OrderBy" : "ThenBy") + (sortDescription.Direction == ListSortDirection.Descending ? "Descending" : "");
                // Type arguments are element and key type; the key lambda is quoted, as Queryable
                // methods take expression trees.
                expression = Expression.Call(typeof(Queryable), methodName, new[] { typeof(T), key.Type }, expression, Expression.Quote(Expression.Lambda(key, parameter)));
                first = false;
            }
            // With no descriptions the expression is unchanged.
            return source.Provider.CreateQuery<T>(expression);
        }
    }
}
