// Stand-in for AutoMapper.Extensions.ExpressionMapping: the visitor that maps members and types of an expression.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace AutoMapper.Extensions.ExpressionMapping
{
    internal class MappingVisitor : ExpressionVisitor
    {
        private readonly IConfigurationProvider configuration;
        private readonly Dictionary<ParameterExpression, ParameterExpression> parameters = new Dictionary<ParameterExpression, ParameterExpression>();
        private readonly Dictionary<Type, Type> typeMappings = new Dictionary<Type, Type>();

        public MappingVisitor(IConfigurationProvider configuration)
        {
            this.configuration = configuration;
        }

        public ParameterExpression AddParameter(ParameterExpression parameter, Type type)
        {
            if (parameter.Type == type)
                return parameter;
            AddTypeMapping(parameter.Type, type);
            var mapped = Expression.Parameter(type, parameter.Name);
            parameters[parameter] = mapped;
            return mapped;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return parameters.TryGetValue(node, out var mapped) ? mapped : node;
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            var lambdaParameters = node.Parameters.Select(p => AddParameter(p, MapType(p.Type))).ToList();
            var body = Visit(node.Body);
            if (body == node.Body && lambdaParameters.SequenceEqual(node.Parameters))
                return node;
            return Expression.Lambda(body, lambdaParameters);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            if (node.Expression == null)
                return node;
            var inner = Visit(node.Expression);
            if (inner.Type == node.Expression.Type)
                return node.Update(inner);

            var mapped = MapMember(inner, node.Expression.Type, node.Member);
            var memberType = node.Type;
            if (mapped.Type == memberType)
                return mapped;
            if (IsSimple(memberType) && IsSimple(mapped.Type))
                return Expression.Convert(mapped, memberType);
            AddTypeMapping(memberType, mapped.Type);
            return mapped;
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            var operand = Visit(node.Operand);
            if (operand == node.Operand)
                return node;
            if ((node.NodeType == ExpressionType.Convert || node.NodeType == ExpressionType.TypeAs) && !IsSimple(node.Type))
            {
                var type = MapType(node.Type);
                if (type == node.Type)
                    type = FindSourceType(node.Type, operand.Type) ?? type;
                if (type.IsAssignableFrom(operand.Type) && node.NodeType == ExpressionType.Convert)
                    return operand;
                return node.NodeType == ExpressionType.Convert ? Expression.Convert(operand, type) : Expression.TypeAs(operand, type);
            }
            if (node.NodeType == ExpressionType.Quote)
                return Expression.Quote(operand);
            return node.Update(operand);
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            var left = Visit(node.Left);
            var right = Visit(node.Right);
            var conversion = (LambdaExpression)Visit(node.Conversion);
            if (left == node.Left && right == node.Right && conversion == node.Conversion)
                return node;
            if (left.Type != right.Type)
            {
                if (IsNullConstant(right))
                    right = Expression.Constant(null, left.Type);
                else if (IsNullConstant(left))
                    left = Expression.Constant(null, right.Type);
            }
            var method = node.Method != null && node.Method.GetParameters().Select(p => p.ParameterType)
                .SequenceEqual(new[] { left.Type, right.Type }) ? node.Method : null;
            return Expression.MakeBinary(node.NodeType, left, right, node.IsLiftedToNull, method, conversion);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var instance = Visit(node.Object);
            var arguments = new List<Expression>();
            foreach (var argument in node.Arguments)
                arguments.Add(Visit(argument));
            if (instance == node.Object && arguments.SequenceEqual(node.Arguments))
                return node;

            var method = node.Method;
            if (method.IsGenericMethod)
                method = method.GetGenericMethodDefinition().MakeGenericMethod(method.GetGenericArguments().Select(MapType).ToArray());
            if (instance != null && instance.Type != node.Object.Type)
                method = instance.Type.GetMethod(method.Name, arguments.Select(a => a.Type).ToArray()) ?? method;
            return Expression.Call(instance, method, arguments);
        }

        private Expression MapMember(Expression source, Type destinationType, MemberInfo member)
        {
            var propertyMap = FindPropertyMap(source.Type, destinationType, member.Name);
            if (propertyMap?.CustomMapExpression != null)
            {
                var lambda = propertyMap.CustomMapExpression;
                return new ReplaceParameter(lambda.Parameters[0], Convert(source, lambda.Parameters[0].Type)).Visit(lambda.Body);
            }
            if (propertyMap != null && propertyMap.SourceMembers.Any())
            {
                return propertyMap.SourceMembers.Aggregate(source, (expression, sourceMember) =>
                    sourceMember is MethodInfo method
                        ? Expression.Call(Convert(expression, method.DeclaringType), method)
                        : Expression.MakeMemberAccess(Convert(expression, sourceMember.DeclaringType), sourceMember));
            }

            var sameName = source.Type.GetProperty(member.Name) ?? (MemberInfo)source.Type.GetField(member.Name);
            if (sameName != null)
                return Expression.MakeMemberAccess(source, sameName);
            throw new InvalidOperationException($"The member {destinationType.Name}.{member.Name} cannot be mapped onto {source.Type.Name}.");
        }

        private PropertyMap FindPropertyMap(Type sourceType, Type destinationType, string name)
        {
            for (var type = sourceType; type != null; type = type.BaseType)
            {
                var typeMap = configuration.ResolveTypeMap(type, destinationType);
                var propertyMap = typeMap?.PropertyMaps.FirstOrDefault(p => p.DestinationName == name && !p.Ignored);
                if (propertyMap != null)
                    return propertyMap;
            }
            return null;
        }

        private Type FindSourceType(Type destinationType, Type operandType)
        {
            return configuration.GetAllTypeMaps()
                .Where(t => t.DestinationType == destinationType && (t.SourceType.IsAssignableFrom(operandType) || operandType.IsAssignableFrom(t.SourceType)))
                .Select(t => t.SourceType)
                .FirstOrDefault();
        }

        private void AddTypeMapping(Type from, Type to)
        {
            if (from == to || IsSimple(from))
                return;
            typeMappings[from] = to;
            var fromElement = GetElementType(from);
            var toElement = GetElementType(to);
            if (fromElement != null && toElement != null && fromElement != toElement)
                AddTypeMapping(fromElement, toElement);
        }

        private Type MapType(Type type)
        {
            if (typeMappings.TryGetValue(type, out var mapped))
                return mapped;
            if (type.IsGenericType && !IsSimple(type))
            {
                var arguments = type.GetGenericArguments();
                var mappedArguments = arguments.Select(MapType).ToArray();
                if (!arguments.SequenceEqual(mappedArguments))
                    return type.GetGenericTypeDefinition().MakeGenericType(mappedArguments);
            }
            return type;
        }

        private static Expression Convert(Expression expression, Type type)
        {
            return type.IsAssignableFrom(expression.Type) ? expression : Expression.Convert(expression, type);
        }

        private static bool IsNullConstant(Expression expression)
        {
            return expression is ConstantExpression constant && constant.Value == null;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        private static Type GetElementType(Type type)
        {
            if (type == typeof(string))
                return null;
            if (type.IsArray)
                return type.GetElementType();
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        private class ReplaceParameter : ExpressionVisitor
        {
            private readonly ParameterExpression parameter;
            private readonly Expression replacement;

            public ReplaceParameter(ParameterExpression parameter, Expression replacement)
            {
                this.parameter = parameter;
                this.replacement = replacement;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == parameter ? replacement : node;
            }
        }
    }
}
