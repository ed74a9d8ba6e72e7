using System.Data.Entity;
using System.Linq;
using AutoMapper;
using DelegateDecompiler;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Helpers
{
    static class DecompileHelper
    {
        public static IQueryable<T> DecompileOnce<T>(this IQueryable<T> source)
        {
            Expression decompiledExpression = new DecompileExpressionVisitor().Visit(source.Expression);
            // Uses the source's own provider so the result stays an Entity Framework query.
            return (IQueryable<T>)source.Provider.CreateQuery(decompiledExpression);
        }
    }
}
