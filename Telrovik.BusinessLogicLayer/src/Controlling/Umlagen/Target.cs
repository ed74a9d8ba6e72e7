/*
 * Pairs a business object with a numeric value and converts a set of such pairs into shares of
 * their total. Chaining WithPercentage and then AsDictionary gives each object's share keyed by
 * its Id.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    public class Target<TTarget> where TTarget : BusinessBaseObject
    {
        public decimal Wert { get; set; }

        public TTarget Ziel { get; set; }
    }

    internal static class UmlageExtensions
    {
        public static IEnumerable<Target<TTarget>> WithPercentage<TTarget>(this IEnumerable<Target<TTarget>> source) where TTarget : BusinessBaseObject
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // For example, values 1 and 3 sum to 4 and yield shares 0.25 and 0.75.
            decimal sum = source.Sum(t => t.Wert);

            // A zero total yields no entries instead of dividing by zero.
            if (sum == decimal.Zero)
            {
                return Enumerable.Empty<Target<TTarget>>();
            }

            return source.Select(t => new Target<TTarget>
            {
                Wert = t.Wert / sum,
                Ziel = t.Ziel
            });
        }

        public static IDictionary<int, decimal> AsDictionary<TTarget>(this IEnumerable<Target<TTarget>> source) where TTarget : BusinessBaseObject
        {
            // Two entries with the same Ziel Id make ToDictionary throw.
            return source.ToDictionary(v => v.Ziel.Id, v => v.Wert);
        }
    }
}
