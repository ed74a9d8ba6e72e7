using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Access to the property or field of that name on the expression's value.
        /// </summary>
        public static MemberExpression Property(this Expression expression, string name)
        {
            return Expression.PropertyOrField(expression, name);
        }
    }
}
