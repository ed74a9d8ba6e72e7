// Stand-in for Serialize.Linq's ExpressionExtensions: turns an expression into its node tree.
// Values read from closures (members of constants) are taken as constants.
using System;
using System.Linq.Expressions;
using Serialize.Linq.Nodes;

namespace Serialize.Linq.Extensions
{
    public static class ExpressionExtensions
    {
        public static ExpressionNode ToExpressionNode(this Expression expression)
        {
            switch (expression)
            {
                case LambdaExpression lambda: return new LambdaExpressionNode(lambda);
                case ParameterExpression parameter: return new ParameterExpressionNode(parameter);
                case ConstantExpression constant: return new ConstantExpressionNode(constant);
                case MemberExpression member when IsClosureValue(member):
                    return new ConstantExpressionNode(Expression.Constant(Expression.Lambda(member).Compile().DynamicInvoke(), member.Type));
                case MemberExpression member: return new MemberExpressionNode(member);
                case MethodCallExpression call: return new MethodCallExpressionNode(call);
                case UnaryExpression unary: return new UnaryExpressionNode(unary);
                case BinaryExpression binary: return new BinaryExpressionNode(binary);
                case ConditionalExpression conditional: return new ConditionalExpressionNode(conditional);
                case TypeBinaryExpression typeBinary: return new TypeBinaryExpressionNode(typeBinary);
                case NewExpression newExpression: return new NewExpressionNode(newExpression);
                case NewArrayExpression newArray: return new NewArrayExpressionNode(newArray);
                // Invocation, member-init and list-init expressions throw here, while the real
                // library has nodes for them.
                default: throw new NotSupportedException($"Expression type {expression.NodeType} is not supported.");
            }
        }

        private static bool IsClosureValue(MemberExpression member) =>
            member.Expression is ConstantExpression || member.Expression is MemberExpression inner && IsClosureValue(inner);
    }
}
