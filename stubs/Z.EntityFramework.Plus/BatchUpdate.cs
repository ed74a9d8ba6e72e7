// Stand-in for Z.EntityFramework.Plus (EF6): batch update of the rows a LINQ to Entities query selects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Z.EntityFramework.Plus
{
    public static class BatchUpdateExtensions
    {
        /// <summary>
        /// Sets the members that updateFactory initialises on all rows the query selects, with one
        /// SQL statement per table, bypassing the change tracker. The values must not depend on
        /// the row. Returns the number of rows updated.
        /// </summary>
        public static int Update<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory) where T : class
        {
            if (!(updateFactory.Body is MemberInitExpression init))
                throw new ArgumentException("The update expression must initialise a new object.", nameof(updateFactory));

            var batch = new BatchQuery(query, typeof(T));
            var values = new List<KeyValuePair<string, object>>();
            foreach (var binding in init.Bindings.Cast<MemberAssignment>())
            {
                if (new ParameterFinder(updateFactory.Parameters[0]).Find(binding.Expression))
                    throw new NotSupportedException("Update values that depend on the row are not supported: " + binding.Member.Name);
                var value = Expression.Lambda(binding.Expression).Compile().DynamicInvoke();
                if (value != null && value.GetType().IsEnum)
                    value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                values.Add(new KeyValuePair<string, object>(binding.Member.Name, value));
            }

            var affected = 0;
            foreach (var table in batch.Tables)
            {
                var assignments = values.Where(v => table.Columns.ContainsKey(v.Key))
                    .Select(v => table.Columns[v.Key] + " = " + batch.AddParameter(v.Value)).ToArray();
                if (assignments.Length == 0)
                    continue;
                affected = Math.Max(affected, batch.Execute("UPDATE " + table.Name + " SET " + string.Join(", ", assignments) + " WHERE " + batch.MatchCondition(table)));
            }
            return affected;
        }

        private class ParameterFinder : ExpressionVisitor
        {
            private readonly ParameterExpression parameter;
            private bool found;

            public ParameterFinder(ParameterExpression parameter) => this.parameter = parameter;

            public bool Find(Expression expression)
            {
                Visit(expression);
                return found;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                found |= node == parameter;
                return node;
            }
        }
    }
}
