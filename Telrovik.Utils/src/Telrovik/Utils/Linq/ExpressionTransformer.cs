using System;
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Rewrites a lambda written against the type <paramref name="from"/> into one on the type
    /// <paramref name="to"/>, for types that are known only at run time.
    /// </summary>
    public static class ExpressionTransformer
    {
        public static LambdaExpression Transform(LambdaExpression expression, Type from, Type to)
        {
            return (LambdaExpression)new ReplaceTypeVisitor(from, to).Visit(expression);
        }
    }
}
