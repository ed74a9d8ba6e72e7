/*
 * Rewrites equality tests in expression trees where one side reads a static property holding a
 * special marker object, turning them into always-true, null or not-null checks. All other nodes
 * go to the base visitor.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.Utils;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class SpecialBaseObjectVisitor : ExpressionVisitor
    {
        protected override Expression VisitBinary(BinaryExpression node)
        {
            if (node.NodeType == ExpressionType.Equal)
            {
                return VisitEqual(node);
            }

            return base.VisitBinary(node);
        }

        private Expression VisitEqual(BinaryExpression node)
        {
            // The left side is checked first; if both sides are special, the left one decides and
            // the right becomes the compared operand.
            if (TryGetSpecialNodeType(node.Left, out var specialNodeType))
            {
                return ReplaceSpecialNode(specialNodeType, node, node.Right);
            }
            else if (TryGetSpecialNodeType(node.Right, out specialNodeType))
            {
                return ReplaceSpecialNode(specialNodeType, node, node.Left);
            }
            else
            {
                return node;
            }
        }

        /// <summary>
        /// Only static properties qualify; the getter runs now, during the visit, and the type of
        /// its current value decides.
        /// </summary>
        private static bool TryGetSpecialNodeType(Expression node, out Type type)
        {
            if (node is MemberExpression member && member.Expression == null)
            {
                if (member.Member is PropertyInfo propertyInfo)
                {
                    var propertyValue = propertyInfo.GetMethod.Invoke(null, new object[0]);
                    type = propertyValue.GetType();
                    return AssemblyUtils.Implements<ISpecialObject>(type);
                }
            }

            type = null;
            return false;
        }

        private static Expression ReplaceSpecialNode(Type specialNodeType, BinaryExpression originalNode, Expression otherSide)
        {
            // These are checked in this order, so a type implementing several markers takes the
            // first match.
            if (AssemblyUtils.Implements<IAnyObject>(specialNodeType))
            {
                return Expression.Constant(true);
            }
            else if (AssemblyUtils.Implements<IEmptyObject>(specialNodeType))
            {
                // A typed null constant keeps both operands of the comparison the same type.
                return Expression.Equal(otherSide, Expression.Constant(null, otherSide.Type));
            }
            else if (AssemblyUtils.Implements<INonEmptyObject>(specialNodeType))
            {
                return Expression.NotEqual(otherSide, Expression.Constant(null, otherSide.Type));
            }
            else
            {
                // A special type implementing none of the three markers leaves the comparison as
                // it was.
                return originalNode;
            }
        }
    }
}
