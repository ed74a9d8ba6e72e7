/*
 * Rewrites a predicate over IBuchungCacheItem into a lambda over a concrete booking type T, so
 * cache filters can run against booking queries. The base visitor is given both types, and this
 * class only handles Planstandsdatum, which it maps to the date of the booking's Planstand.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;
using Telrovik.Utils.Linq;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class CacheItemToBuchungExpressionVisitor<T> : ReplaceTypeVisitor where T : Buchung
    {
        protected CacheItemToBuchungExpressionVisitor() : base(typeof(IBuchungCacheItem), typeof(T))
        {
        }

        /// <summary>
        /// Looked up once per T so that VisitMember can detect Planstandsdatum by comparing member
        /// identity.
        /// </summary>
        private static readonly PropertyInfo planstandsdatumProperty = typeof(IBuchungCacheItem).GetProperty(nameof(IBuchungCacheItem.Planstandsdatum));

        protected override Expression VisitMember(MemberExpression node, Expression newParameter)
        {
            if (node.Member == planstandsdatumProperty)
            {
                // Only Planungsbuchung types have a Planstand, so any other type is rejected here
                // with a clear message.
                if (!typeof(T).Implements<Planungsbuchung>())
                {
                    throw new NotSupportedException($"Das Planstandsdatum kann nicht für einen Ausdruck für {typeof(T).Name} herangezogen werden.");
                }

                var memberAccess = Expression.Property(newParameter, nameof(Planungsbuchung.Planstand));
                // Builds Planstand != null ? (DateTime?)Planstand.Datum : null, so a booking
                // without a Planstand gives a null date, and both branches have the same nullable
                // type.
                return Expression.Condition(Expression.NotEqual(memberAccess, Expression.Constant(null, typeof(Planstand))),
                        Expression.Convert(Expression.Property(memberAccess, nameof(Planstand.Datum)), typeof(DateTime?)),
                        Expression.Constant(null, typeof(DateTime?)));
            }

            return base.VisitMember(node, newParameter);
        }

        public static Expression<Func<T, TResult>> Transform<TResult>(Expression<Func<IBuchungCacheItem, bool>> expression)
        {
            // The input's result type is bool, so TResult has to be bool for this cast to succeed.
            return (Expression<Func<T, TResult>>)new CacheItemToBuchungExpressionVisitor<T>().Visit(expression);
        }
    }
}
