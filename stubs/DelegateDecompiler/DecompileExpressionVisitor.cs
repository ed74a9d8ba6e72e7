// Stand-in for DelegateDecompiler's DecompileExpressionVisitor: expands accesses to properties and
// calls of methods marked [Computed] into their decompiled bodies, again and again until none is left.
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DelegateDecompiler
{
    public class DecompileExpressionVisitor : ExpressionVisitor
    {
        protected override Expression VisitMember(MemberExpression node)
        {
            if (node.Member is PropertyInfo property && property.IsDefined(typeof(ComputedAttribute), true) && property.GetGetMethod(true) is MethodInfo getter)
                return Visit(Expand(getter, node.Expression, new Expression[0]));
            return base.VisitMember(node);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.IsDefined(typeof(ComputedAttribute), true))
                return Visit(Expand(node.Method, node.Object, node.Arguments.ToArray()));
            return base.VisitMethodCall(node);
        }

        private static Expression Expand(MethodInfo method, Expression instance, Expression[] arguments)
        {
            var lambda = MethodBodyDecompiler.Decompile(method);
            var values = instance == null ? arguments : new[] { instance }.Concat(arguments).ToArray();
            var body = lambda.Body;
            for (var i = 0; i < values.Length; i++)
                body = new ParameterReplacer(lambda.Parameters[i], values[i]).Visit(body);
            return body;
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression parameter;
            private readonly Expression replacement;

            public ParameterReplacer(ParameterExpression parameter, Expression replacement)
            {
                this.parameter = parameter;
                this.replacement = replacement;
            }

            protected override Expression VisitParameter(ParameterExpression node) =>
                node == parameter ? (node.Type.IsAssignableFrom(replacement.Type) ? replacement : Expression.Convert(replacement, node.Type)) : node;
        }
    }
}
