/*
 * Rewrites a LINQ query tree so that every Placeholder call becomes the body of a caller-supplied
 * decimal lambda, with the lambda's parameter replaced by the placeholder's argument.
 * WithSumExpression runs the Visitor over the query and rebuilds it through the same provider; the
 * Visitor also drops 'as' casts the operand already satisfies.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.Utils.Linq;

namespace Telrovik.BusinessLogicLayer.Buchungen.Overview {
    internal static class SumExpression {
        private static readonly MethodInfo placeholderMethod = typeof(SumExpression).GetMethod(nameof(Placeholder));

        /// <summary>
        /// Serves only as a marker inside expression trees; calling it throws.
        /// </summary>
        public static decimal Placeholder<T>(T source) {
            throw new NotImplementedException("Die Platzhaltermethode SumPlaceholder kann nicht direkt aufgerufen werden.");
        }

        public static IQueryable<T> WithSumExpression<T, TExpr>(this IQueryable<T> query, Expression<Func<TExpr, decimal>> expression) {
            var expr = new Visitor(expression).Visit(query.Expression);
            return query.Provider.CreateQuery<T>(expr);
        }

        private class Visitor : ExpressionVisitor {
            private readonly ParameterExpression sumExprParameter;
            private readonly Expression sumExprBody;

            public Visitor(LambdaExpression sumExpr) {
                this.sumExprParameter = sumExpr.Parameters.Single();
                // Redundant 'as' casts in the lambda body are stripped before the body is
                // substituted.
                this.sumExprBody = Visit(sumExpr.Body);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node) {
                // Matching by metadata token and module accepts each closed Placeholder<T>, which
                // plain MethodInfo equality with the open definition would reject.
                if(node.Method.MetadataToken == placeholderMethod.MetadataToken && node.Method.Module.Equals(placeholderMethod.Module)) {
                    return new ParameterReplacerVisitor(sumExprParameter, node.Arguments[0]).Visit(sumExprBody);
                } else {
                    return base.VisitMethodCall(node);
                }
            }

            protected override Expression VisitUnary(UnaryExpression node) {
                // For example, (derived as Base) becomes derived, because that cast cannot yield
                // null.
                if (node.NodeType == ExpressionType.TypeAs && node.Type.IsAssignableFrom(node.Operand.Type)) {
                    return node.Operand;
                } else {
                    return base.VisitUnary(node);
                }
            }
        }
    }
}
