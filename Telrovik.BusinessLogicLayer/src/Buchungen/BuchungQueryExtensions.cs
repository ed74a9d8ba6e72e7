/*
 * Restricts booking queries to one calendar year or month by filtering Periode to a half-open date
 * range, with both public methods building the bounds and passing them to one private filter.
 */
using System;
using System.Linq;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public static class BuchungQueryExtensions
    {
        public static IQueryable<T> ForYear<T>(this IQueryable<T> source, int year) where T : Buchung
        {
            var from = new DateTime(year, 1, 1);
            // The upper bound is the start of the next year and is excluded, so a Periode at any
            // time of day on the year's last day still matches.
            var until = new DateTime(year + 1, 1, 1);
            return source.ForTerm(from, until);
        }

        public static IQueryable<T> ForMonth<T>(this IQueryable<T> source, int year, int month) where T : Buchung
        {
            // A month outside 1 to 12 makes the constructor throw, and AddMonths turns December
            // into January of the following year.
            var from = new DateTime(year, month, 1);
            var until = from.AddMonths(1);
            return source.ForTerm(from, until);
        }

        private static IQueryable<T> ForTerm<T>(this IQueryable<T> source, DateTime from, DateTime until) where T : Buchung
        {
            return source.Where(b => b.Periode >= from && b.Periode < until);
        }
    }
}
