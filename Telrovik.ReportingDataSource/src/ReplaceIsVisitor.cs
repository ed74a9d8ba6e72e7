/*
 * Rewrites `x is T` tests in an expression tree. With a fixed type, each test becomes a constant
 * true or false; with a property name, it becomes a comparison of that string member of x with T's
 * full name.
 */
using System;
using System.Linq.Expressions;

namespace Telrovik.ReportingDataSource
{
    class ReplaceIsVisitor : ExpressionVisitor
    {
        private readonly string propertyName;
        private readonly Type fixedType;

        public ReplaceIsVisitor(string propertyName)
        {
            this.propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
        }

        public ReplaceIsVisitor(Type fixedType)
        {
            this.fixedType = fixedType ?? throw new ArgumentNullException(nameof(fixedType));
        }

        protected override Expression VisitTypeBinary(TypeBinaryExpression node)
        {
            if (node != null && node.NodeType == ExpressionType.TypeIs)
            {
                if (fixedType != null)
                {
                    // Exact type equality, not assignability: a test for a base class of fixedType
                    // becomes false.
                    return node.TypeOperand == fixedType ? Expression.Constant(true) : Expression.Constant(false);
                }
                else
                    return Expression.Equal(
                    Expression.PropertyOrField(node.Expression, propertyName),
                    Expression.Constant(node.TypeOperand.FullName));
            }
            else
            {
                return base.VisitTypeBinary(node);
            }
        }
    }
}
