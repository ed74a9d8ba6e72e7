using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.Utils
{
    public static class ExpressionUtils
    {
        /// <summary>
        /// Access along the dotted property path, e.g. "Kostenstelle.Nummer", starting at <paramref name="expression"/>.
        /// </summary>
        public static Expression PropertyPath(Expression expression, string path)
        {
            return expression.Property(path.Split('.'));
        }

        /// <summary>
        /// Access to the properties or fields of those names, one after the other.
        /// </summary>
        public static Expression Property(this Expression expression, params string[] names)
        {
            return names.Aggregate(expression, Expression.PropertyOrField);
        }

        /// <summary>
        /// The method that the body of the lambda calls, e.g. decimal.Parse for () => decimal.Parse("", culture).
        /// </summary>
        public static MethodInfo GetMethod(this LambdaExpression expression)
        {
            return ((MethodCallExpression)expression.Body).Method;
        }
    }
}
