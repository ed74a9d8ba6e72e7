/*
 * Simplifies expression trees by folding comparisons between two constants and removing boolean
 * constants from AndAlso and OrElse nodes. Reduce runs one shared visitor over a lambda. The
 * visitor works bottom-up, so each folded constant can let its parent fold too.
 */
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    /// <summary>
    /// https://stackoverflow.com/questions/15932344/logic-optimization-using-expression-trees
    /// </summary>
    internal sealed class ExpressionReducer : ExpressionVisitor
    {
        private ExpressionReducer()
        {
        }

        /// <summary>
        /// The visitor keeps no per-call state, so one instance serves every Reduce call.
        /// </summary>
        private static readonly ExpressionVisitor instance = new ExpressionReducer();

        protected override Expression VisitBinary(BinaryExpression node)
        {
            // Children are reduced first. In (1 = 1) AndAlso x, the inner Equal becomes the
            // constant true before the AndAlso is checked, and the AndAlso then reduces to x.
            var visited = base.VisitBinary(node);

            if (visited is BinaryExpression expression)
            {
                node = expression;

                //  This removes unnecessary SQL
                //	  AND (((1 = 1)))
                //  AND (((1 = 0)))

                if (node.Left is ConstantExpression left && node.Right is ConstantExpression right)
                {
                    // Uses object.Equals on the constant values, so two null constants count as
                    // equal, and the result is a bool constant.
                    if (node.NodeType == ExpressionType.Equal)
                        return Expression.Constant(object.Equals(left.Value, right.Value));

                    if (node.NodeType == ExpressionType.NotEqual)
                        return Expression.Constant(!object.Equals(left.Value, right.Value));
                }

                if (node.NodeType == ExpressionType.AndAlso || node.NodeType == ExpressionType.OrElse)
                {
                    // Remove: true AndAlso x, x AndAlso true
                    // Replace: false AndAlso x, x AndAlso false
                    if (node.Left is ConstantExpression leftConstant && leftConstant.Type == typeof(bool))
                    {
                        // true AndAlso x
                        if (node.NodeType == ExpressionType.AndAlso)
                            return ((bool?)leftConstant.Value) == true ? node.Right : Expression.Constant(false);

                        // true OrElse x
                        if (node.NodeType == ExpressionType.OrElse)
                            return ((bool?)leftConstant.Value) == true ? Expression.Constant(true) : node.Right;
                    }

                    if (node.Right is ConstantExpression rightConstant && rightConstant.Type == typeof(bool))
                    {
                        // x AndAlso true
                        if (node.NodeType == ExpressionType.AndAlso)
                            return ((bool?)rightConstant.Value) == true ? node.Left : Expression.Constant(false);

                        // x OrElse true
                        if (node.NodeType == ExpressionType.OrElse & ((bool?)rightConstant.Value) == true)
                            return ((bool?)rightConstant.Value) == true ? Expression.Constant(true) : node.Left;
                    }
                }
            }

            // This is returned when no rule matched, either the node rebuilt from its reduced
            // children or whatever the base visitor produced.
            return visited;
        }

        public static Expression<T> Reduce<T>(Expression<T> expression)
        {
            return (Expression<T>)instance.Visit(expression);
        }
    }
}
