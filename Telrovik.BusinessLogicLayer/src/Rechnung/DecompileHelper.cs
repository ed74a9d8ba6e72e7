using System.Linq;
using DelegateDecompiler;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal static class DecompileHelper
    {
        public static IQueryable<T> DecompileOnce<T>(this IQueryable<T> source)
        {
            var visitedExpression = new DecompileExpressionVisitor().Visit(source.Expression);
            return (IQueryable<T>)source.Provider.CreateQuery(visitedExpression);
        }
    }
}
