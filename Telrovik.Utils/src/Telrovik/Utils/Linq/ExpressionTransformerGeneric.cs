using System;
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Rewrites a condition written against <typeparamref name="TFrom"/> (often an interface) into
    /// one on <typeparamref name="TTo"/>, whose members of the same names are used, so LINQ
    /// providers can translate it for the concrete type.
    /// </summary>
    public static class ExpressionTransformer<TFrom, TTo>
    {
        public static Expression<Func<TTo, bool>> Transform(Expression<Func<TFrom, bool>> expression)
        {
            return (Expression<Func<TTo, bool>>)new ReplaceTypeVisitor(typeof(TFrom), typeof(TTo)).Visit(expression);
        }
    }
}
