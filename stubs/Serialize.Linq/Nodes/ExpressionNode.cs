// Stand-in for Serialize.Linq's ExpressionNode: the serializable form of a LINQ expression, sent
// to the service as a filter.
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    [KnownType(typeof(LambdaExpressionNode))]
    [KnownType(typeof(ParameterExpressionNode))]
    [KnownType(typeof(ConstantExpressionNode))]
    [KnownType(typeof(MemberExpressionNode))]
    [KnownType(typeof(MethodCallExpressionNode))]
    [KnownType(typeof(UnaryExpressionNode))]
    [KnownType(typeof(BinaryExpressionNode))]
    [KnownType(typeof(ConditionalExpressionNode))]
    [KnownType(typeof(TypeBinaryExpressionNode))]
    [KnownType(typeof(NewExpressionNode))]
    [KnownType(typeof(NewArrayExpressionNode))]
    public abstract class ExpressionNode
    {
        protected ExpressionNode()
        {
        }

        protected ExpressionNode(Expression expression)
        {
            NodeType = expression.NodeType;
            Type = new TypeNode(expression.Type);
        }

        [DataMember]
        public ExpressionType NodeType { get; set; }

        [DataMember]
        public TypeNode Type { get; set; }

        public Expression ToExpression() => ToExpression(new ExpressionContext());

        public Expression<Func<TEntity, bool>> ToBooleanExpression<TEntity>() => (Expression<Func<TEntity, bool>>)ToExpression();

        public abstract Expression ToExpression(ExpressionContext context);
    }
}
