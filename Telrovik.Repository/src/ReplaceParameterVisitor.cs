/*
 * Rewrites an expression tree so that a lambda over one parameter is rebuilt over another.
 * Wherever the old parameter appears, the new parameter is inserted with a TypeAs cast back to the
 * searched type.
 */
using System;
using System.Linq.Expressions;

namespace Telrovik.Repository
{
	internal class ReplaceParameterVisitor : ExpressionVisitor
    {
        public ReplaceParameterVisitor(ParameterExpression search, ParameterExpression replace)
        {
            if (search == null)
                throw new ArgumentNullException(nameof(search));

            if (replace == null)
                throw new ArgumentNullException(nameof(replace));

            this.search = search;
            this.replace = replace;
        }

        private readonly ParameterExpression search;

        private readonly ParameterExpression replace;

        // Wenn der Knoten der gesuchte Parameter ist, wird er gegen den ausgewechselten ersetzt
        public override Expression Visit(Expression node)
        {
            // Reference equality, so only that exact parameter instance is replaced. The cast
            // keeps member accesses in the body typed against the original parameter type.
            if (node == search)
                return Expression.TypeAs(replace, search.Type);

            return base.Visit(node);
        }

        // wandelt Expression<Func<T, bool>> in Expression<Func<TNew, bool>> um
        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            Type expectedType = typeof(Func<,>).MakeGenericType(search.Type, typeof(bool));

            // Only lambdas of type Func<search type, bool> are rebuilt with the new parameter.
            // Other lambdas keep their own parameters, although their bodies are still visited.
            if (typeof(T) == expectedType)
				return Expression.Lambda(Visit(node.Body), replace);

            return base.VisitLambda(node);
        }
    }
}
