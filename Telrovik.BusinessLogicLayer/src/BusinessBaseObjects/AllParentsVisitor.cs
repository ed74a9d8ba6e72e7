/*
 * Rewrites equality tests on business-object ids in expression trees so that a match on an object
 * also covers the parents in its AllParents. VisitBinary finds == or != where one side is
 * BusinessBaseObject.Id on an object, or a property named like XId whose sibling property X is a
 * business object. GetAllParentsContains then builds an Enumerable.Any call over that object's
 * AllParents that tests each parent's Id against the other side. Comparisons that do not match go
 * to the base visitor, which keeps walking their operands.
 */
#region Imports

using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataModels.Business;
using Telrovik.Utils;

#endregion

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    internal class AllParentsVisitor : ExpressionVisitor
    {
        protected override Expression VisitBinary(BinaryExpression node)
        {
            // Other binary nodes, including && and ||, go to the base visitor, so comparisons
            // nested inside them are still reached.
            if (node.NodeType == ExpressionType.Equal || node.NodeType == ExpressionType.NotEqual)
            {
                Expression baseObjectExpr;
                // The left side is tried first, so when both sides are id members the right side
                // becomes the compared value. A rewritten node is returned without its operands
                // being visited again.
                if (TryGetMember(node.Left, out baseObjectExpr))
                {
                    return GetExpression(baseObjectExpr, node.Right);
                }

                if (TryGetMember(node.Right, out baseObjectExpr))
                {
                    return GetExpression(baseObjectExpr, node.Left);
                }
            }

            return base.VisitBinary(node);

            // Example: for k.Id == 5 on a Kostenstelle k, == yields k.Id == 5 ||
            // k.AllParents.Any(p => p.Id == 5), and != yields k.Id != 5 && !k.AllParents.Any(p =>
            // p.Id == 5).
            Expression GetExpression(Expression baseObjectExpr, Expression comparison)
            {
                if (comparison is ConstantExpression { Value: null })
                {
                    return node; // Do not change expressions against null. Would not work
                }

                // Nullable ids stay nullable; the generated parent predicate then lifts Id to int?,
                // so a null value matches no parent.
                if (comparison.Type == typeof(int?))
                {
                    // An int value converted to int? is unwrapped to its int operand, so the
                    // parent predicate compares plain ints and Id is not lifted.
                    if (comparison.NodeType == ExpressionType.Convert
                        && comparison is UnaryExpression { Operand.Type: var convertedType}
                        && convertedType == typeof(int))
                    {
                        comparison = ((UnaryExpression) comparison).Operand;
                    }
                }

                Expression newExpr = GetAllParentsContains(baseObjectExpr, comparison);
                if (node.NodeType == ExpressionType.NotEqual)
                {
                    newExpr = Expression.Not(newExpr);

                    return Expression.AndAlso(node, newExpr);
                }

                return Expression.OrElse(node, newExpr);
            }
        }

        private static readonly MemberInfo idMember = typeof(BusinessBaseObject).GetProperty(nameof(BusinessBaseObject.Id));

        private static bool TryGetMember(Expression node, out Expression baseObjectExpression)
        {
            if (node is MemberExpression memberExpression)
            {
                if (IsSameMember(memberExpression.Member, idMember) && memberExpression.Expression.Type.Implements<BusinessBaseObject>())
                {
                    baseObjectExpression = memberExpression.Expression;
                    return true;
                }
                if (TryGetPropertyForIdProperty(memberExpression.Member, memberExpression.Expression, out baseObjectExpression))
                {
                    return true;
                }
            }

            baseObjectExpression = null;
            return false;
        }

        private static MethodCallExpression GetAllParentsContains(Expression node, Expression comparison)
        {
            var allParentsProperty = Expression.Property(node, "AllParents");
            // The parent parameter is typed as the base type of the object expression, and Id is
            // read from that type.
            var kostenstelleType = node.Type.BaseType;
            var equalityComparisonParameterExpression = Expression.Parameter(kostenstelleType);
            Expression idExpression = Expression.Property(equalityComparisonParameterExpression, nameof(KostenstelleBase.Id));
            if (comparison.Type == typeof(int?))
            {
                idExpression = Expression.Convert(idExpression, typeof(int?));
            }
            var equalityComparison = Expression.Equal(
                idExpression,
                comparison);
            var equalityComparisonLambda = Expression.Lambda(equalityComparison, equalityComparisonParameterExpression);
            var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                                           .Single(mi => mi.Name == nameof(Enumerable.Any) && mi.GetParameters().Length == 2)
                                           .MakeGenericMethod(typeof(KostenstelleBase));
            
            // This lambda is only built, never compiled or run; it gives
            // AssemblyUtils.GetGenericMethod a typed Any call over AllParents, which is combined
            // with kostenstelleType to get the Any method called below.
            var typeDummyExpression = Expression.Lambda<Action>(
                Expression.Call(method,
                                Expression.Property(Expression.New(typeof(Kostenstelle)), typeof(IReadOnlyHierarchical<KostenstelleBase>).GetProperty(nameof(IReadOnlyHierarchical<KostenstelleBase>.AllParents))),
                                Expression.Lambda<Func<KostenstelleBase, bool>>(Expression.Constant(true), Expression.Parameter(typeof(KostenstelleBase), "_"))
                               )
                
            );
            var anyMethod = AssemblyUtils.GetGenericMethod(typeDummyExpression, kostenstelleType);
            return Expression.Call(
                null,
                anyMethod,
                allParentsProperty,
                equalityComparisonLambda);
        }


        private static bool TryGetPropertyForIdProperty(MemberInfo member, Expression baseExpression, out Expression expression)
        {
            // Example: a member KostenstelleId looks up a property Kostenstelle on the same
            // declaring type; if that property is a business object, the result is
            // baseExpression.Kostenstelle.
            if (member.Name.EndsWith("Id"))
            {
                var property = member.DeclaringType.GetProperty(member.Name.Substring(0, member.Name.Length - 2));
                if (property != null && property.PropertyType.Implements<BusinessBaseObject>())
                {
                    expression = Expression.Property(baseExpression, property);
                    return true;
                }
            }

            expression = null;
            return false;
        }

        private static bool IsSameMember(MemberInfo a, MemberInfo b)
        {
            // Declaring type plus metadata token identify the property whatever type it was
            // reached through, which reference equality of MemberInfo objects does not ensure.
            return a.DeclaringType == b.DeclaringType && a.MetadataToken == b.MetadataToken;
        }

        /// <summary>
        /// The visitor holds no per-call fields, so one shared instance serves every Visit call.
        /// </summary>
        private static readonly ExpressionVisitor instance = new AllParentsVisitor();

        public static Expression<T> Visit<T>(Expression<T> expression)
        {
            return (Expression<T>) instance.Visit(expression);
        }
    }
}
