/*
 * Substitutes one expression for one parameter everywhere in a tree; other parameters pass through
 * unchanged.
 */
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Replaces every occurrence of one parameter by another expression.
    /// </summary>
    public class ParameterReplacerVisitor : ExpressionVisitor
    {
        private readonly ParameterExpression parameter;
        private readonly Expression replacement;

        public ParameterReplacerVisitor(ParameterExpression parameter, Expression replacement)
        {
            this.parameter = parameter;
            this.replacement = replacement;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // Matching is by reference, so another ParameterExpression with the same name and type
            // is left as it is.
            return node == parameter ? replacement : base.VisitParameter(node);
        }
    }
}
