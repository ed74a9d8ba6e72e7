// Stand-in for Serialize.Linq's ExpressionContext: hands out one ParameterExpression per name and
// type while a node tree is turned back into an expression.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Serialize.Linq
{
    public class ExpressionContext
    {
        private readonly IDictionary<(string, Type), ParameterExpression> parameters = new Dictionary<(string, Type), ParameterExpression>();

        public ParameterExpression GetParameter(string name, Type type)
        {
            if (!parameters.TryGetValue((name, type), out var parameter))
                parameters.Add((name, type), parameter = Expression.Parameter(type, name));
            return parameter;
        }
    }
}
