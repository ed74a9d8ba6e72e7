/*
 * Computes balance-sheet totals per A-group and balance position from a queryable of bookings.
 * GetSums first groups bookings by a key that CreateGroupExpression builds as an expression tree,
 * and sums each group. That key holds the caller's A-group value plus the balance position data of
 * the booking's Kostenart. GetSums then regroups those sums, moving each to its alternative
 * position when the sign of the sum matches the position's Soll flag. Group-key lambdas are cached
 * per booking type and selector description in a static dictionary shared by all instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Telrovik.BusinessObjects.Controlling;
using static Telrovik.DataModels.Controlling.Bilanz.BilanzpositionBase;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils.Linq;

namespace Telrovik.BusinessLogicLayer.Buchungen.Overview {
   internal class BilanzOverview : DefaultOverview {
      /// <summary>
      /// Intermediate grouping key. Equality covers the base key plus every balance position field,
      /// so bookings share a first-step group only when all of these match.
      /// </summary>
      private class BilanzIntermediateKey : IntermediateKey {
         public int? BilanzpositionId { get; set; }
         public Bilanzgruppe BilanzpositionGruppe { get; set; }
         public bool BilanzpositionSoll { get; set; }
         public int? AlternativeBilanzpositionId { get; set; }
         public Bilanzgruppe? AlternativeBilanzpositionGruppe { get; set; }
         public override bool Equals(object obj) {
            return obj is BilanzIntermediateKey other
               && base.Equals(obj)
               && BilanzpositionId == other.BilanzpositionId
               && BilanzpositionGruppe == other.BilanzpositionGruppe
               && BilanzpositionSoll == other.BilanzpositionSoll
               && AlternativeBilanzpositionId == other.AlternativeBilanzpositionId
               && AlternativeBilanzpositionGruppe == other.AlternativeBilanzpositionGruppe;
         }
         /// <summary>
         /// Folds the base hash and the hash of each field compared in Equals, so keys that are
         /// equal under Equals also hash equally.
         /// </summary>
         public override int GetHashCode() {
            int hashCode = 62873346;
            hashCode = (hashCode * -1521134295) + base.GetHashCode();
            hashCode = (hashCode * -1521134295) + BilanzpositionId.GetHashCode();
            hashCode = (hashCode * -1521134295) + BilanzpositionGruppe.GetHashCode();
            hashCode = (hashCode * -1521134295) + BilanzpositionSoll.GetHashCode();
            hashCode = (hashCode * -1521134295) + AlternativeBilanzpositionId.GetHashCode();
            hashCode = (hashCode * -1521134295) + AlternativeBilanzpositionGruppe.GetHashCode();
            return hashCode;
         }
      }


      public BilanzOverview(int fromMonth, int untilMonth, Expression<Func<Buchung, int?>> aGroupSelector) : base(fromMonth, untilMonth, aGroupSelector) { }

      public override IEnumerable<ControllingColumnValue> GetSums<T>(IQueryable<T> buchungen) {
         var sumExpression = this.GetSumExpression<T>();

         // WithSumExpression swaps the placeholder inside the Select for sumExpression, so each
         // first-step group carries one summed value.
         var firstStep = buchungen
            .GroupBy(GetGroupExpression<T>(aGroupSelector))
            .Select(g => new { g.Key, Sum = g.Sum(b => SumExpression.Placeholder<T>(b)) })
            .WithSumExpression(sumExpression);

         // Picks the target position for each first-step sum. The alternative id is used only when
         // one exists, the sum is nonzero and (Sum > 0) equals BilanzpositionSoll. For example,
         // Sum -50 with Soll false goes to the alternative, while Sum 30 with Soll false, or Sum
         // 0, keeps BilanzpositionId. Sums that land on the same A-group and target are added
         // together.
         var bilanzSums = firstStep
            .GroupBy(e => new {
               AGroupId = e.Key.AGroupId,
               BGroupId = (e.Key.AlternativeBilanzpositionId.HasValue && e.Sum != 0 && e.Sum > 0 == e.Key.BilanzpositionSoll) ? e.Key.AlternativeBilanzpositionId.Value : e.Key.BilanzpositionId
            })
            .Select(g => new ControllingColumnValue {
               AGroupId = g.Key.AGroupId,
               BGroupId = (int?)g.Key.BGroupId,
               Value = g.Sum(e => e.Sum)
            })
            .ToList();

         // Runs on the grouped result after ToList, so rounding applies to the final
         // per-position totals.
         this.RoundValues<T>(bilanzSums);

         return bilanzSums;
      }

      private static readonly ConcurrentDictionary<(Type, string), LambdaExpression> groupExpressions = new ConcurrentDictionary<(Type, string), LambdaExpression>();

      /// <summary>
      /// Returns the cached key lambda for T and the selector's property description, so selectors
      /// with the same description reuse the first expression built for them.
      /// </summary>
      private static Expression<Func<T,BilanzIntermediateKey>> GetGroupExpression<T>(Expression<Func<Buchung, int?>> aGroupSelector) where T : Buchung {
         var desc = GetPropertyDescription(aGroupSelector.Body);
         return (Expression<Func<T, BilanzIntermediateKey>>)groupExpressions.GetOrAdd((typeof(T), desc), _ => CreateGroupExpression<T>(aGroupSelector));
      }

      private static LambdaExpression CreateGroupExpression<T>(Expression<Func<Buchung, int?>> aGroupSelector) where T:Buchung {
         var param = Expression.Parameter(typeof(T));
         // Rewrites the selector body so that its parameter becomes param, letting a Buchung-typed
         // selector run inside a lambda over T.
         Expression Selector(Expression<Func<Buchung, int?>> selector) => new ParameterReplacerVisitor(selector.Parameters.Single(), param).Visit(selector.Body);
         var aGroupExpression = Selector(aGroupSelector);
         // Binds every public property of the key type, inherited AGroupId and BGroupId included.
         // A property without a case below makes building the expression throw ArgumentException.
         var bindings = typeof(BilanzIntermediateKey).GetProperties()
            .Select(p => {
               var kostenart = Expression.Property(param, "Kostenart");
               var bilanzposition = Expression.Property(kostenart, "Bilanzposition");
               var abilanzposition = Expression.Property(kostenart, "AlternativeBilanzpositionId");
               switch (p.Name) {
                  case "AGroupId": return Expression.Bind(p, aGroupExpression);
                  // BGroupId stays null in the key; the target position is chosen later, in the
                  // second grouping of GetSums.
                  case "BGroupId": return Expression.Bind(p, Expression.Constant(null, typeof(int?)));
                  case "BilanzpositionId": return Expression.Bind(p, Expression.Property(kostenart, "BilanzpositionId"));
                  case "BilanzpositionGruppe": return Expression.Bind(p, Expression.Property(bilanzposition, "Gruppe"));
                  case "BilanzpositionSoll": return Expression.Bind(p, Expression.Property(bilanzposition, "Soll"));
                  case "AlternativeBilanzpositionId": return Expression.Bind(p, abilanzposition);
                  case "AlternativeBilanzpositionGruppe": {
                     // Reads AlternativeBilanzposition.Gruppe only when the alternative id is
                     // non-null and binds null otherwise. The Convert gives both branches the type
                     // Bilanzgruppe?, as Expression.Condition requires.
                     var hasValue = Expression.NotEqual(abilanzposition, Expression.Constant(null, typeof(int?)));
                     var abilanzpositionGruppe = Expression.Convert(Expression.Property(Expression.Property(kostenart, "AlternativeBilanzposition"), "Gruppe"), typeof(Bilanzgruppe?));
                     var constantNull = Expression.Constant(null, typeof(Bilanzgruppe?));
                     return Expression.Bind(p,Expression.Condition(hasValue,abilanzpositionGruppe,constantNull));
                  }
                  default: throw new ArgumentException("Unbekannte Eigenschaft: " + p.Name);
               }
            })
            .ToArray();
         // Builds the lambda param => new BilanzIntermediateKey { ... } from the bindings above;
         // GetGroupExpression casts it back to its typed form.
         var memberInitExpression = Expression.MemberInit(Expression.New(typeof(BilanzIntermediateKey)), bindings);
         return Expression.Lambda(memberInitExpression, param);
      }
   }
}
