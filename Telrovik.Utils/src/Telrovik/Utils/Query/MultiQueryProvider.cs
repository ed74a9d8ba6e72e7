/*
 * Implements IQueryProvider for a MultiQueryable: derived queries are created through the owner so
 * they share its source queries, enumeration splits the expression into one query per source by
 * swapping the multi query root, and scalar operators run in memory over the combined items. The
 * owner's Queries and protected CreateQuery are reached by reflection, so subclasses can supply
 * their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.Utils.Query
{
    /// <summary>
    /// Provider of a <see cref="MultiQueryable{T}"/>: builds derived multi queries and hands each
    /// expression on to the providers of the source queries.
    /// </summary>
    public class MultiQueryProvider : IQueryProvider
    {
        private static readonly MethodInfo createQueryMethod = typeof(MultiQueryProvider).GetMethods()
            .Single(m => m.Name == nameof(CreateQuery) && m.IsGenericMethodDefinition);

        private readonly object owner;

        internal MultiQueryProvider(object owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Read on each access, so queries replaced in the owner via ReplaceQueries are seen.
        /// </summary>
        private IQueryable[] Queries => (IQueryable[])owner.GetType().GetProperty("Queries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// The source queries, each with <paramref name="expression"/> applied in place of the
        /// multi query it starts from.
        /// </summary>
        public IEnumerable<IQueryable<TElement>> GetQueries<TElement>(Expression expression)
        {
            // Each source's provider gets a tree rooted at its own expression, e.g. multi.Where(p)
            // becomes source.Where(p).
            return Queries.Select(q => q.Provider.CreateQuery<TElement>(new RootReplacer(q.Expression).Visit(expression))).ToArray();
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            // A subclass override of the owner's CreateQuery decides the type of the derived
            // query.
            var method = owner.GetType().GetMethod("CreateQuery", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Expression), typeof(IQueryable[]) }, null)
                .MakeGenericMethod(typeof(TElement));
            return (IQueryable<TElement>)method.Invoke(owner, new object[] { expression, Queries });
        }

        public IQueryable CreateQuery(Expression expression)
        {
            // IQueryable<Order> gives Order; a non-sequence type is used as is.
            var elementType = expression.Type.GetCollectionType() ?? expression.Type;
            return (IQueryable)createQueryMethod.MakeGenericMethod(elementType).Invoke(this, new object[] { expression });
        }

        /// <summary>
        /// Scalar operators (Count, Any, First, ...) run in memory on the combined results.
        /// </summary>
        public TResult Execute<TResult>(Expression expression)
        {
            var call = (MethodCallExpression)expression;
            // Enumerating the derived multi query runs all sources and combines their results.
            var items = ((IEnumerable)CreateQuery(call.Arguments[0])).Cast<object>().ToList();
            var elementType = call.Arguments[0].Type.GetCollectionType();
            var typed = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast)).MakeGenericMethod(elementType).Invoke(null, new object[] { items });
            var local = Queryable.AsQueryable((IEnumerable)typed);
            // The call is rebuilt with the in-memory items as source and its other arguments kept,
            // e.g. Count(q, x => x.Done) over all sources.
            var localCall = Expression.Call(call.Method, new[] { Expression.Constant(local) }.Concat(call.Arguments.Skip(1)));
            return local.Provider.Execute<TResult>(localCall);
        }

        public object Execute(Expression expression) => Execute<object>(expression);

        private class RootReplacer : ExpressionVisitor
        {
            private readonly Expression source;

            public RootReplacer(Expression source)
            {
                this.source = source;
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                // Any constant holding a MultiQueryable counts as the root.
                return node.Value != null && node.Value.GetType().Implements(typeof(MultiQueryable<>)) ? source : node;
            }
        }
    }
}
