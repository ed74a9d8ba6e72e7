using System;
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Rewrites member accesses and instance calls on navigation paths so that a null on the way
    /// yields the default value instead of a NullReferenceException, as the database would do
    /// when the expression is run on objects in memory.
    /// </summary>
    public class NullPropagationVisitor : ExpressionVisitor
    {
        protected override Expression VisitMember(MemberExpression node)
        {
            var instance = Visit(node.Expression);
            return Guard(instance, node.Update(instance));
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var instance = Visit(node.Object);
            return Guard(instance, node.Update(instance, Visit(node.Arguments)));
        }

        private static Expression Guard(Expression instance, Expression access)
        {
            if (instance == null || instance is ParameterExpression || instance.Type.IsValueType && Nullable.GetUnderlyingType(instance.Type) == null)
                return access;

            return Expression.Condition(Expression.Equal(instance, Expression.Constant(null, instance.Type)), Expression.Default(access.Type), access);
        }
    }
}
