using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Utils.Query
{
    /// <summary>
    /// A query over several source queries: each LINQ operator is applied to every source, and the
    /// results are concatenated; trailing sorting, Take and Distinct are applied again to the whole.
    /// </summary>
    public class MultiQueryable<T> : IOrderedQueryable<T>
    {
        protected readonly MultiQueryProvider queryProvider;

        public MultiQueryable(params IQueryable<T>[] queries) : this(null, queries)
        {
        }

        protected MultiQueryable(Expression expression, params IQueryable[] queries)
        {
            Queries = queries;
            Expression = expression ?? Expression.Constant(this);
            queryProvider = new MultiQueryProvider(this);
        }

        internal IQueryable[] Queries { get; private set; }

        public Expression Expression { get; }

        public Type ElementType => typeof(T);

        public IQueryProvider Provider => queryProvider;

        /// <summary>
        /// Replaces each source query by the result of <paramref name="replace"/>.
        /// </summary>
        protected void ReplaceQueries(Func<IQueryable, IQueryable> replace)
        {
            Queries = Queries.Select(replace).ToArray();
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return CombineQueries(queryProvider.GetQueries<T>(Expression).ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Concatenates the results of the sources, each with the whole expression applied.
        /// </summary>
        protected virtual IEnumerable<T> CombineQueries(params IQueryable<T>[] queries)
        {
            return Combine(queries.SelectMany(q => q), Expression);
        }

        /// <summary>
        /// Applies the expression's trailing OrderBy/ThenBy, Take and Distinct again to the
        /// concatenated results, which each source only sorted or limited for itself.
        /// </summary>
        public static IEnumerable<T> Combine(IEnumerable<T> items, Expression expression)
        {
            var calls = new Stack<MethodCallExpression>();
            while (expression is MethodCallExpression call && call.Method.DeclaringType == typeof(Queryable) && IsRepeatable(call.Method.Name))
            {
                calls.Push(call);
                expression = call.Arguments[0];
            }
            if (calls.Count == 0)
            {
                return items;
            }

            var local = items.ToList().AsQueryable();
            Expression result = Expression.Constant(local);
            foreach (var call in calls)
            {
                result = Expression.Call(call.Method, new[] { result }.Concat(call.Arguments.Skip(1)));
            }
            return local.Provider.CreateQuery<T>(result);
        }

        private static bool IsRepeatable(string method)
        {
            switch (method)
            {
                case nameof(Queryable.OrderBy):
                case nameof(Queryable.OrderByDescending):
                case nameof(Queryable.ThenBy):
                case nameof(Queryable.ThenByDescending):
                case nameof(Queryable.Take):
                case nameof(Queryable.Distinct):
                    return true;
                default:
                    return false;
            }
        }

        protected internal virtual IQueryable<TElement> CreateQuery<TElement>(Expression expression, IQueryable[] queries)
        {
            return new MultiQueryable<TElement>(expression, queries);
        }

        protected internal virtual IQueryable<TElement> CreateQuery<TElement>(IQueryable<TElement>[] queries)
        {
            return new MultiQueryable<TElement>(queries);
        }
    }
}
