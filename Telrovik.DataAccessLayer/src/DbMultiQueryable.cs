/*
 * Extends a queryable built from several source queries so that Entity Framework features reach
 * the parts that are DbQuery instances. Include and the AsDbQuery flag act on each source query,
 * and both CreateQuery overloads copy the flag so it survives later LINQ operators. On
 * enumeration, the source queries for the current expression are fetched, each passed through
 * AsDbQuery, and combined. A single query is returned directly. Several are split into EF and
 * non-EF groups, each group is concatenated, and the EF part comes first. NewChecker scans
 * expression trees for object construction to decide whether Include is skipped and whether EF
 * queries run one by one.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.Utils;
using Telrovik.Utils.Query;
// ReSharper disable PossibleMultipleEnumeration

namespace Telrovik.DataAccessLayer
{
    public class DbMultiQueryable<T> : MultiQueryable<T>
    {
        /// <summary>
        /// Set by AsDbQuery and copied into every query derived through CreateQuery.
        /// </summary>
        private bool asDbQuery;

        public DbMultiQueryable(params IQueryable<T>[] queries) : base(queries)
        {
        }

        protected DbMultiQueryable(Expression expression, params IQueryable[] queries) : base(expression, queries)
        {
        }

        public DbMultiQueryable<T> Include(string path)
        {
            ReplaceQueries(q => Include(q, path));
            return this;
        }

        private static IQueryable Include(IQueryable query, string path)
        {
            // Only an EF query gets the path; a query whose expression constructs any object
            // anywhere is returned unchanged.
            if (IsDbQuery(query) && !NewChecker.CheckForProjection(query.Expression))
            {
                return query.Include(path);
            }
            return query;
        }

        private class NewChecker : ExpressionVisitor
        {
            /// <summary>
            /// T is the outer class's element type: this flag is set when some new expression
            /// builds a type assignable to T, while isProjecting is set by any new expression at
            /// all.
            /// </summary>
            private bool constructsQueryType;
            private bool isProjecting;

            private NewChecker()
            {
            }

            public static bool CheckForProjectionToOriginalType(Expression expression)
            {
                return GetChecker(expression).constructsQueryType;
            }

            public static bool CheckForProjection(Expression expression)
            {
                return GetChecker(expression).isProjecting;
            }

            private static NewChecker GetChecker(Expression expression)
            {
                var newChecker = new NewChecker();
                newChecker.Visit(expression);
                return newChecker;
            }

            /// <summary>
            /// Nested lambdas are visited too, so Select(x =&gt; new { x.Id }) sets isProjecting
            /// but leaves constructsQueryType false unless the anonymous type is assignable to T.
            /// </summary>
            protected override Expression VisitNew(NewExpression node)
            {
                if (typeof(T).IsAssignableFrom(node.Type))
                {
                    constructsQueryType = true;
                }
                isProjecting = true;
                return base.VisitNew(node);
            }
        }

        public DbMultiQueryable<T> AsDbQuery()
        {
            asDbQuery = true;
            return this;
        }

        protected override IEnumerable<T> CombineQueries(params IQueryable<T>[] queries)
        {
            // A lone query skips grouping and the base Combine step and is returned as is, after
            // AsDbQuery if the flag is set.
            if (queries.Length == 1)
            {
                var query = queries[0];
                if (asDbQuery)
                {
                    query = query.AsDbQuery();
                }
                return query;
            }

            var originalExpressionType = OriginalExpressionType;
            // If any source query has the root element type and constructs a T, the EF queries are
            // enumerated separately instead of being merged with Queryable.Concat.
            var enumerateEachQuery = queries.Any(q => q.ElementType == originalExpressionType && NewChecker.CheckForProjectionToOriginalType(q.Expression));
            return MultiQueryable<T>.Combine(Combine(queries, enumerateEachQuery, asDbQuery), Expression);
        }

        private static IEnumerable<T> Combine(IEnumerable<IQueryable<T>> queries, bool enumerateEachQuery, bool asDbQuery)
        {
            // Keys are the IsDbQuery results, so the dictionary holds at most two groups, true for
            // EF queries and false for the rest.
            var dbQueries = queries.GroupBy(q => IsDbQuery(q)).ToDictionary(g => g.Key);

            IEnumerable<T> dbContextEnumerable = null;

            if (dbQueries.TryGetValue(true, out var dbQuery))
            {
                var toConcat = dbQuery.AsEnumerable();
                if (asDbQuery) toConcat = toConcat.Select(DbFunctionsVisitorExtensions.AsDbQuery);

                // Each group has at least one query, so Aggregate without a seed does not throw;
                // Enumerable.Concat runs each EF query on its own, while Queryable.Concat folds
                // them into one queryable.
                if (enumerateEachQuery)
                    dbContextEnumerable = toConcat.Select(e => e.AsEnumerable()).Aggregate(Enumerable.Concat);
                else
                    dbContextEnumerable = toConcat.Aggregate(Queryable.Concat);
            }

            if (dbQueries.TryGetValue(false, out var nonDbQuery))
            {
                var aggregate = nonDbQuery.Aggregate(Queryable.Concat);
                // Non-EF queries always follow the EF ones; with no EF group the result is just
                // their aggregate.
                dbContextEnumerable = dbContextEnumerable?.Concat(aggregate) ?? aggregate;
            }
            return dbContextEnumerable;
        }

        private static bool IsDbQuery(IQueryable query)
        {
            // Walks the whole base-type chain, so any type deriving from a closed DbQuery<>, such
            // as DbSet<T>, counts as an EF query.
            for (var t = query.GetType(); t != typeof(object); t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DbQuery<>))
                {
                    return true;
                }
            }
            return false;
        }

        public override IEnumerator<T> GetEnumerator()
        {
            var aggregate = queryProvider.GetQueries<T>(Expression).Select(e => e.AsDbQuery()).ToArray();
            return CombineQueries(aggregate).GetEnumerator();
        }

        private Type OriginalExpressionType
        {
            get
            {
                var expression = Expression;
                // Follows the first argument of each Queryable operator back towards the root,
                // e.g. Where(...).Select(...) over a source leads to that source's constant.
                while (expression is MethodCallExpression methodExp && methodExp.Method.ReflectedType == typeof(Queryable))
                {
                    expression = methodExp.Arguments[0];
                }

                if (expression is ConstantExpression ce)
                {
                    // The root must be a DbMultiQueryable or an EnumerableQuery; its first generic
                    // argument is the original element type, and any other root throws
                    // NotSupportedException.
                    if (ce.Value.GetType().ImplementsGenericType(typeof(DbMultiQueryable<>)) || ce.Value.GetType().ImplementsGenericType(typeof(EnumerableQuery<>)))
                    {
                        return ce.Value.GetType().GetGenericArguments()[0];
                    }
                }
                throw new System.NotSupportedException();
            }
        }

        protected override IQueryable<TElement> CreateQuery<TElement>(Expression expression, IQueryable[] queries)
        {
            var dbQueriable = new DbMultiQueryable<TElement>(expression, queries);
            // Without this copy, a query derived by a LINQ operator would lose the AsDbQuery
            // setting.
            dbQueriable.asDbQuery = asDbQuery;
            return dbQueriable;
        }

        protected override IQueryable<TElement> CreateQuery<TElement>(IQueryable<TElement>[] queries)
        {
            var dbQueriable = new DbMultiQueryable<TElement>(queries);
            dbQueriable.asDbQuery = asDbQuery;
            return dbQueriable;
        }
    }
}
