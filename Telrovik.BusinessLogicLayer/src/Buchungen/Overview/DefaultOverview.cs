/*
 * Groups a queryable set of bookings by one or two caller-supplied integer keys and returns one
 * summed, currency-rounded value per key pair. GetSums rewrites each selector onto the query's own
 * element type and groups by an IntermediateKey built from them. It sums a per-booking amount
 * supplied by GetSumExpression, then rounds the materialised list in place. For planning bookings
 * that amount depends on the month range fixed in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils.Linq;

namespace Telrovik.BusinessLogicLayer.Buchungen.Overview {
   /// <summary>
   /// Group key of the first grouping step: the A and B group ids of a booking.
   /// </summary>
   internal class IntermediateKey {
      public int? AGroupId { get; set; }
      public int? BGroupId { get; set; }

      /// <summary>
      /// Value equality over both ids lets groups with the same pair collapse into one when
      /// grouping runs in memory; two null ids count as equal.
      /// </summary>
      public override bool Equals(object obj) {
         return obj is IntermediateKey other && AGroupId == other.AGroupId && BGroupId == other.BGroupId;
      }

      /// <summary>
      /// A null id hashes as zero, so (null, 5) and (0, 5) share a hash, but Equals still tells
      /// them apart.
      /// </summary>
      public override int GetHashCode() {
         int hashCode = -1051820395;
         hashCode = (hashCode * -1521134295) + AGroupId.GetHashCode();
         hashCode = (hashCode * -1521134295) + BGroupId.GetHashCode();
         return hashCode;
      }
   }

   /// <summary>
   /// Sums the bookings per A group and, if given, per B group over the months fromMonth to untilMonth.
   /// </summary>
   internal class DefaultOverview : IControllingOverview {
      protected readonly int fromMonth;
      protected readonly int untilMonth;
      protected readonly Expression<Func<Buchung, int?>> aGroupSelector;
      protected readonly Expression<Func<Buchung, int?>> bGroupSelector;

      /// <summary>
      /// bGroupSelector may be null; every row then gets BGroupId null, so the grouping is by A
      /// alone.
      /// </summary>
      public DefaultOverview(int fromMonth, int untilMonth, Expression<Func<Buchung, int?>> aGroupSelector, Expression<Func<Buchung, int?>> bGroupSelector = null) {
         this.fromMonth = fromMonth;
         this.untilMonth = untilMonth;
         this.aGroupSelector = aGroupSelector;
         this.bGroupSelector = bGroupSelector;
      }

      public virtual IEnumerable<ControllingColumnValue> GetSums<T>(IQueryable<T> buchungen) where T : Buchung, new() {
         // The selectors are written against Buchung, so their bodies are rebound onto this
         // parameter of type T; otherwise the lambda built below would use a parameter it does not
         // declare.
         var param = Expression.Parameter(typeof(T));
         Expression Selector(Expression<Func<Buchung, int?>> selector) => selector == null
            ? Expression.Constant(null, typeof(int?))
            : new ParameterReplacerVisitor(selector.Parameters.Single(), param).Visit(selector.Body);
         // Builds b => new IntermediateKey { AGroupId = ..., BGroupId = ... } from the rebound
         // bodies, so grouping stays an expression tree over T.
         var keyExpression = Expression.Lambda<Func<T, IntermediateKey>>(
            Expression.MemberInit(Expression.New(typeof(IntermediateKey)),
               Expression.Bind(typeof(IntermediateKey).GetProperty(nameof(IntermediateKey.AGroupId)), Selector(aGroupSelector)),
               Expression.Bind(typeof(IntermediateKey).GetProperty(nameof(IntermediateKey.BGroupId)), Selector(bGroupSelector))),
            param);

         // Value is written as a sum over a placeholder call; WithSumExpression is given the
         // per-booking amount from GetSumExpression, and ToList then runs the query.
         var sums = buchungen
            .GroupBy(keyExpression)
            .Select(g => new ControllingColumnValue {
               AGroupId = g.Key.AGroupId,
               BGroupId = g.Key.BGroupId,
               Value = g.Sum(b => SumExpression.Placeholder<T>(b))
            })
            .WithSumExpression(this.GetSumExpression<T>())
            .ToList();

         this.RoundValues<T>(sums);
         return sums;
      }

      /// <summary>
      /// The amount a booking adds to the months fromMonth to untilMonth: a planning booking for the
      /// entire year adds its share of those months, every other booking its full amount.
      /// </summary>
      protected Expression<Func<T, decimal>> GetSumExpression<T>() where T : Buchung {
         if (!typeof(Planungsbuchung).IsAssignableFrom(typeof(T))) {
            return b => b.Betrag;
         }

         // Example: fromMonth 4 and untilMonth 6 give 3 / 12 = 0.25, so an entire-year plan of
         // 1200 contributes 300. Equal months give 1/12.
         var share = (untilMonth - fromMonth + 1) / 12m;
         Expression<Func<Planungsbuchung, decimal>> planung = b => b.IsEntireYear ? b.Betrag * share : b.Betrag;
         // Rebinding the Planungsbuchung lambda onto a T parameter yields the Expression<Func<T,
         // decimal>> the caller needs.
         var param = Expression.Parameter(typeof(T));
         return Expression.Lambda<Func<T, decimal>>(new ParameterReplacerVisitor(planung.Parameters.Single(), param).Visit(planung.Body), param);
      }

      protected void RoundValues<T>(IEnumerable<ControllingColumnValue> values) {
         foreach (var value in values) {
            value.Value = value.Value.AsRoundedCurrency();
         }
      }

      /// <summary>
      /// Describes a selector body by its member path, e.g. "KostenartId" or "Kostenart.BilanzpositionId".
      /// </summary>
      protected static string GetPropertyDescription(Expression expression) {
         // Walks member accesses back to the lambda parameter. For b =>
         // b.Kostenart.BilanzpositionId the parameter yields an empty string, Kostenart is added
         // without a dot, and then ".BilanzpositionId" is appended.
         switch (expression) {
            case MemberExpression member:
               var owner = GetPropertyDescription(member.Expression);
               return owner.Length == 0 ? member.Member.Name : owner + "." + member.Member.Name;
            // Conversions such as a cast to int? are stepped through, so the converted member's
            // name is returned.
            case UnaryExpression unary:
               return GetPropertyDescription(unary.Operand);
            case ParameterExpression _:
               return string.Empty;
            // Any other node falls back to its own text; null gives an empty string.
            default:
               return expression?.ToString() ?? string.Empty;
         }
      }
   }
}
