/*
 * Retypes an expression tree by a map of types: ReplaceType maps a type directly or through its
 * generic arguments, and each visit override applies it to its node kind. Parameters are swapped
 * once and reused, member accesses and instance calls on a retyped object are rebound by name, and
 * lambdas are rebuilt so their delegate type follows the new parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Rewrites an expression written against some types so it works on others: parameters of a
    /// replaced type get the new type, their members are looked up by name on it, and type tests,
    /// casts and generic method calls use the new type.
    /// </summary>
    public class ReplaceTypeVisitor : ExpressionVisitor
    {
        private readonly IDictionary<Type, Type> types;
        /// <summary>
        /// Each original parameter maps to one new ParameterExpression; trees bind parameters by
        /// identity, so a fresh one per occurrence would leave the body's references apart from the
        /// lambda's parameters.
        /// </summary>
        private readonly IDictionary<ParameterExpression, ParameterExpression> parameters = new Dictionary<ParameterExpression, ParameterExpression>();

        public ReplaceTypeVisitor(Type from, Type to) : this(new Dictionary<Type, Type> { [from] = to })
        {
        }

        public ReplaceTypeVisitor(IDictionary<Type, Type> types)
        {
            this.types = types;
        }

        protected Type ReplaceType(Type type)
        {
            if (types.TryGetValue(type, out var replacement))
                return replacement;
            if (type.IsGenericType)
            {
                // E.g. with IFoo mapped to Foo, Func<IFoo, bool> becomes Func<Foo, bool>;
                // recursion covers nested arguments, and a type with no changed argument is
                // returned as it was.
                var arguments = type.GetGenericArguments();
                var replaced = arguments.Select(ReplaceType).ToArray();
                if (!arguments.SequenceEqual(replaced))
                    return type.GetGenericTypeDefinition().MakeGenericType(replaced);
            }
            return type;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            var type = ReplaceType(node.Type);
            if (type == node.Type)
                return node;
            if (!parameters.TryGetValue(node, out var parameter))
                parameters.Add(node, parameter = Expression.Parameter(type, node.Name));
            return parameter;
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            var lambdaParameters = node.Parameters.Select(p => (ParameterExpression)VisitParameter(p)).ToArray();
            // The lambda is built without a delegate type, so it is inferred from the new
            // parameters and body; this is what lets the result be cast to Expression<Func<TTo,
            // bool>>.
            return Expression.Lambda(Visit(node.Body), node.Name, node.TailCall, lambdaParameters);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            var expression = Visit(node.Expression);
            // A retyped instance needs the member looked up again, as node.Update would keep the
            // old type's member; static members have no instance and take the other path.
            if (expression != null && expression.Type != node.Expression.Type)
                return VisitMember(node, expression);
            return node.Update(expression);
        }

        /// <summary>
        /// The member of the same name on the expression whose type was replaced.
        /// </summary>
        protected virtual Expression VisitMember(MemberExpression node, Expression newParameter)
        {
            // Expression.PropertyOrField throws when the new type has no member of that name.
            return Expression.PropertyOrField(newParameter, node.Member.Name);
        }

        protected override Expression VisitTypeBinary(TypeBinaryExpression node)
        {
            return Expression.TypeIs(Visit(node.Expression), ReplaceType(node.TypeOperand));
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            var type = ReplaceType(node.Type);
            if (type == node.Type || node.Method != null)
                return base.VisitUnary(node);
            return Expression.MakeUnary(node.NodeType, Visit(node.Operand), type);
        }

        protected override Expression VisitConstant(ConstantExpression node)
        {
            var type = ReplaceType(node.Type);
            // Only null constants are retyped; a non-null value keeps its own type.
            return type == node.Type || node.Value != null ? node : Expression.Constant(null, type);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var method = node.Method;
            if (method.IsGenericMethod)
                method = method.GetGenericMethodDefinition().MakeGenericMethod(method.GetGenericArguments().Select(ReplaceType).ToArray());
            var instance = Visit(node.Object);
            var arguments = Visit(node.Arguments);
            if (instance != null && instance.Type != node.Object.Type)
                method = instance.Type.GetMethod(method.Name, arguments.Select(a => a.Type).ToArray()) ?? method;
            return Expression.Call(instance, method, arguments);
        }
    }
}
