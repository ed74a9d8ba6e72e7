/*
 * Rewrites LINQ filters over Buchung so that an equality test on Kostenart, Kostenstelle,
 * Kostenträger or Projekt also matches rows whose element has an item with the compared Id in its
 * AllParents collection. The test can be on the navigation itself, its Id property or the
 * navigation's Id. VisitBinary finds such a test through the TryGetProperty pair and rebuilds the
 * matching AllParents access on the same source with GetAllParentsExpression. It then ORs the
 * original test with an Any built from GetIdEqualsExpression. Any other node goes to the base
 * visitor.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class AllParentsVisitor : ExpressionVisitor
    {
        /// <summary>
        /// The two-parameter Any (source, predicate) as an open generic definition, closed per
        /// element type in VisitBinary.
        /// </summary>
        private static readonly MethodInfo anyMethod = typeof(Enumerable).GetMethods().FirstOrDefault(m => m.Name == "Any" && m.GetParameters().Length == 2);

        protected override Expression VisitBinary(BinaryExpression node)
        {
            if (node.NodeType == ExpressionType.Equal && TryGetProperty(node, out var property, out var buchungExpression, out var isRight))
            {
                Expression allParentsExpression;
                // The value side: Left when the Buchung member was found on the right, otherwise
                // Right.
                var expression = isRight ? node.Left : node.Right;
                switch (property.Name)
                {
                    case nameof(Buchung.Kostenart):
                    case nameof(Buchung.KostenartId):
                        // Kostenart and Kostenstelle skip the value check used below, so their
                        // compared value is taken exactly as written.
                        allParentsExpression = GetAllParentsExpression<KostenartBase>(buchungExpression, b => b.Kostenart.AllParents);
                        break;
                    case nameof(Buchung.Kostenstelle):
                    case nameof(Buchung.KostenstelleId):
                        allParentsExpression = GetAllParentsExpression<KostenstelleBase>(buchungExpression, b => b.Kostenstelle.AllParents);
                        break;
                    case nameof(Buchung.Kostenträger):
                    case nameof(Buchung.KostenträgerId):
                        allParentsExpression = GetAllParentsExpression<KostenträgerBase>(buchungExpression, b => b.Kostenträger.AllParents);
                        // When the compared value is a null constant, the node falls back to
                        // normal visiting, so b.ProjektId == null gets no AllParents test.
                        if (TryGetRightExpression(expression, out var replaceExpression))
                        {
                            expression = replaceExpression;
                        }
                        else
                        {
                            return base.VisitBinary(node);
                        }
                        break;
                    case nameof(Buchung.Projekt):
                    case nameof(Buchung.ProjektId):
                        allParentsExpression = GetAllParentsExpression<ProjektBase>(buchungExpression, b => b.Projekt.AllParents);
                        if (TryGetRightExpression(expression, out replaceExpression))
                        {
                            expression = replaceExpression;
                        }
                        else
                        {
                            return base.VisitBinary(node);
                        }
                        break;
                    default:
                        return base.VisitBinary(node);
                }

                // Element type of AllParents, read from the IEnumerable<> interface its type
                // implements, used to close Any and to type the predicate parameter.
                var type = allParentsExpression.Type.GetInterface("IEnumerable`1").GenericTypeArguments[0];
                // An entity value is compared through its Id.
                if (typeof(Minimal).IsAssignableFrom(expression.Type))
                {
                    expression = Expression.Property(expression, nameof(Minimal.Id));
                }
                var anyExpression = Expression.Call(anyMethod.MakeGenericMethod(type), allParentsExpression, GetIdEqualsExpression(type, expression));
                // Example: b.KostenstelleId == 5 becomes b.KostenstelleId == 5 ||
                // b.Kostenstelle.AllParents.Any(p => p.Id == 5); the original node stays as the
                // left operand and its children are not visited further.
                return Expression.OrElse(node, anyExpression);
            }

            return base.VisitBinary(node);
        }

        /// <summary>
        /// Copies the member chain of the template lambda onto another source. The chain is
        /// collected outermost first, reversed, then rebuilt with Update, so the innermost access
        /// reads from the given expression instead of the lambda parameter. Example: template b
        /// =&gt; b.Kostenart.AllParents and source x give x.Kostenart.AllParents. A body that is
        /// not a member access yields null.
        /// </summary>
        private static Expression GetAllParentsExpression<T>(Expression expression, Expression<Func<Buchung, IEnumerable<T>>> allParentsExpression)
        {
            var allParentsBody = allParentsExpression.Body;

            List<MemberExpression> memberExpressions = new List<MemberExpression>();
            while (allParentsBody is MemberExpression memberExpression)
            {
                memberExpressions.Add(memberExpression);
                allParentsBody = memberExpression.Expression;
            }

            memberExpressions.Reverse();
            Expression result = null;
            foreach (var memberExpression in memberExpressions)
            {
                result = memberExpression.Update(result ?? expression);
            }

            return result;
        }

        /// <summary>
        /// Builds the predicate p =&gt; p.Id == right with p of the element type; when right is
        /// int?, Id is converted to int? so Expression.Equal gets operands of one type.
        /// </summary>
        private static Expression GetIdEqualsExpression(Type type, Expression right)
        {
            ParameterExpression parameter = Expression.Parameter(type);
            Expression id = Expression.Property(parameter, nameof(Minimal.Id));
            if (right.Type == typeof(int?))
            {
                id = Expression.Convert(id, typeof(int?));
            }
            return Expression.Lambda(Expression.Equal(id, right), parameter);
        }

        private static bool TryGetProperty(BinaryExpression node, out PropertyInfo buchungProperty, out Expression buchungExpression, out bool isRight)
        {
            // The left side is tried first, and isRight is true only when it fails; the right side
            // then decides the result, and its outputs overwrite the left side's.
            isRight = !TryGetProperty(node.Left, out buchungProperty, out buchungExpression);
            return !isRight || TryGetProperty(node.Right, out buchungProperty, out buchungExpression);
        }

        private static bool TryGetProperty(Expression node, out PropertyInfo buchungProperty, out Expression buchungExpression)
        {
            // Matches a property whose ReflectedType passes AssemblyUtils.Implements<Buchung> and
            // reports that property and its owner. It also matches Minimal.Id read from such a
            // property: b.Projekt.Id reports Projekt and b, so both forms are handled alike.
            if (node is MemberExpression memberExpression && memberExpression.Member is PropertyInfo property)
            {
                if (AssemblyUtils.Implements<Buchung>(property.ReflectedType))
                {
                    buchungProperty = property;
                    buchungExpression = memberExpression.Expression;
                    return true;
                }

                if (property.DeclaringType == typeof(Minimal) && property.Name == nameof(Minimal.Id))
                {
                    if (TryGetProperty(memberExpression.Expression, out var parentProperty, out var parentExpression))
                    {
                        buchungProperty = parentProperty;
                        buchungExpression = parentExpression;
                        return true;
                    }
                }
            }

            buchungProperty = null;
            buchungExpression = null;
            return false;
        }

        /// <summary>
        /// Aligns the compared value with the non-nullable Id type, stripping a Convert or retyping
        /// a constant; other nullable values stay nullable. It returns false only for a null constant.
        /// </summary>
        private static bool TryGetRightExpression(Expression expression, out Expression newExpression)
        {
            newExpression = expression;
            var nullableType = Nullable.GetUnderlyingType(expression.Type);
            if (expression is ConstantExpression constantExpressions)
            {
                if (constantExpressions.Value == null)
                {
                    return false;
                }

                if (nullableType != null)
                {
                    newExpression = Expression.Constant(constantExpressions.Value, nullableType);
                }
            }
            else if (expression is UnaryExpression unaryExpression && unaryExpression.NodeType == ExpressionType.Convert)
            {
                if (nullableType != null && unaryExpression.Operand.Type == nullableType)
                {
                    newExpression = unaryExpression.Operand;
                }
            }

            return true;
        }
    }
}
