// Stand-in for AutoMapper.Extensions.ExpressionMapping: IMapper.MapExpression on AutoMapper 10.1.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace AutoMapper.Extensions.ExpressionMapping
{
    public static class MapperExtensions
    {
        /// <summary>
        /// Rewrites a lambda written against mapped (DTO) types into one over the types they are mapped
        /// from (entities): each member is replaced by the expression its type map reads it from.
        /// </summary>
        public static TDestDelegate MapExpression<TDestDelegate>(this IMapper mapper, LambdaExpression expression)
            where TDestDelegate : LambdaExpression
        {
            if (expression == null)
                return null;

            var delegateArguments = typeof(TDestDelegate).GetGenericArguments()[0].GetGenericArguments();
            var visitor = new MappingVisitor(mapper.ConfigurationProvider);
            var parameters = expression.Parameters
                .Select((p, i) => visitor.AddParameter(p, delegateArguments[i]))
                .ToList();
            var body = visitor.Visit(expression.Body);
            var returnType = delegateArguments.Last();
            if (body.Type != returnType)
                body = Expression.Convert(body, returnType);
            return (TDestDelegate)Expression.Lambda(typeof(TDestDelegate).GetGenericArguments()[0], body, parameters);
        }
    }
}
