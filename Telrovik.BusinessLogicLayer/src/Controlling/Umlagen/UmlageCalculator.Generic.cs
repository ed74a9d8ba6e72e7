/*
 * Spreads the amounts booked on an allocation's source cost center over weighted target cost
 * units. The public overloads check their input, get a weight per target cost unit from
 * UmlageCalculator.GetTargets and pass everything to the private GetBuchungen. That method filters
 * the source bookings, sums them per cost unit and period, and writes each sum out as weighted
 * target bookings plus one counter-booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T>
        where T : Buchung, new()
    {
        /// <summary>
        /// Generiert die Buchungen einer einstufigen EKS-Umlage
        /// </summary>
        private static IEnumerable<T> GetBuchungen(KStKTrUmlage umlage, IQueryable<T> source, IDictionary<int, decimal> targets, int? month = null)
        {
            // For Ist-based allocations month.Value is read below, so month must be set in that
            // case.
            CheckMonth(month, umlage);

            source =
                umlage.BasisType == BasisType.Ist
                    ? source.ForMonth(umlage.BasisYear, month.Value)
                    : source.ForYear(umlage.BasisYear);

            // Keeps bookings with no cost unit or no remark; drops only those whose cost unit
            // remark starts with "[intern]".
            var buchungen = source.Where(b => b.Kostenstelle.Id == umlage.Quelle.Id && (b.Kostenträger == null || b.Kostenträger.Bemerkung == null || !b.Kostenträger.Bemerkung.StartsWith("[intern]"))); // Buchungen auf Umlage-Quelle

            // A null or empty cost-type list means bookings of every cost type are included.
            if (umlage.Kostenarten?.Any() == true)
            {
                var kostenartenIds = umlage.Kostenarten.Select(k => k.Id);
                buchungen = buchungen.Where(b => kostenartenIds.Contains(b.Kostenart.Id));
            }

            // PeriodePlaceholder is a marker that the Replace calls below swap for a real period
            // expression, depending on the booking type.
            var periodisierteBuchungen = buchungen
                .GroupBy(b => new
                {
                    b.KostenträgerId,
                    Periode = b.PeriodePlaceholder()
                })
                .Select(g => new
                {
                    g.Key.KostenträgerId,
                    g.Key.Periode,
                    Sum = g.Sum(b => b.Betrag)
                });

            // For plan-bookings make Periode null to prevent grouping ...
            if (umlage.BasisType == BasisType.Ist)
            {
                periodisierteBuchungen = periodisierteBuchungen.Replace((Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode));
            }
            else
            {
                // A plan booking flagged IsEntireYear gets a null period, so all such bookings of
                // one cost unit fall into a single group.
                periodisierteBuchungen = periodisierteBuchungen.Replace((Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? (DateTime?)null : e.Periode));
            }

            // This does not buffer results: Any, both Sum calls and the foreach below each
            // enumerate the query again.
            var periodisierteBuchungenList = periodisierteBuchungen.AsEnumerable();

            // Returning here also keeps the division by sumTargets below from ever dividing by
            // zero.
            if (!periodisierteBuchungenList.Any() || !targets.Any() || periodisierteBuchungenList.Sum(b => b.Sum) == decimal.Zero || targets.Sum(v => v.Value) == decimal.Zero)
            {
                return Array.Empty<T>();
            }

            var result = new List<T>();
            decimal sumTargets = targets.Sum(v => v.Value);

            foreach (var buchung in periodisierteBuchungenList)
            {
                // A null period (whole-year plan group) is booked on 1 January of the basis year
                // and flagged IsEntireYear.
                var period = buchung.Periode ?? new DateTime(umlage.BasisYear, 1, 1);
                var bookingSum = buchung.Sum; // sum of original-bookings, regarding to the source of umlage (kostenstelle)

                // Reset for each group and passed by reference to Round for every target share of
                // that group.
                decimal unterdeckung = default;

                // Book "target-bookings"
                foreach (var target in targets)
                {
                    // Example: targets {7: 1, 9: 3} and bookingSum 100 give shares of 25 and 75
                    // before rounding, with texts showing 25.00 % and 75.00 %.
                    result.Add(new T() // add "target-bookings"
                    {
                        Betrag = Round(target.Value / sumTargets * bookingSum, ref unterdeckung),
                        KostenartId = umlage.Umlagenkostenart.Id,
                        KostenstelleId = umlage.Quelle.Id,
                        KostenträgerId = target.Key,
                        Periode = period,
                        Text = $"Umlage: {umlage.Name} ({target.Value / sumTargets:P2} von {umlage.Quelle})",
                        Quelle = Quelle
                    }.WithIsEntireYear(buchung.Periode == null));
                }

                // Book the same "bookingSum" from umlage-kostenstelle against umlage-kostenträger (the same way as EXCEL-based umlage-calculation)
                result.Add(new T() // add "umlage-kostenträger-buchungen"
                {
                    Betrag = -bookingSum,
                    KostenartId = umlage.Umlagenkostenart.Id,
                    KostenstelleId = umlage.Quelle.Id,
                    KostenträgerId = buchung.KostenträgerId,
                    Periode = period,
                    Text = $"Umlage: {umlage.Name}",
                    Quelle = Quelle
                }.WithIsEntireYear(buchung.Periode == null));
            }

            // Each group adds one booking per target plus one booking of -bookingSum against the
            // original cost unit, so together they net to about zero.
            return result;
        }

        /// <summary>
        /// Generiert die Buchungen einer zweistufigen EKS-Umlage
        /// </summary>
        public static IEnumerable<T> GetBuchungen(KTrKTrUmlage umlage, IQueryable<T> source, int? month = null)
        {
            // The private overload does not check for null, so both public entry points check
            // here.
            if (umlage == null)
                throw new ArgumentNullException(nameof(umlage));

            CheckMonth(month, umlage);

            // Here the weights come from the allocation alone.
            var targets = UmlageCalculator.GetTargets(umlage);

            return GetBuchungen(umlage, source, targets, month);
        }

        public static IEnumerable<T> GetBuchungen(KTrKTrUmlage umlage, IQueryable<KTrKTrUmlage> umlageSource, IQueryable<T> source, IQueryable<Kostenstellenkapazität> kapazitäten, int? month = null, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage == null)
                throw new ArgumentNullException(nameof(umlage));

            CheckMonth(month, umlage);

            // If monthFrom or monthUntil is missing, month is used in its place, so the weights
            // cover the same single month as the bookings.
            var targets = UmlageCalculator.GetTargets(umlage, umlageSource, kapazitäten, basisType, basisYear, monthFrom ?? month, monthUntil ?? month);

            return GetBuchungen(umlage, source, targets, month);
        }
    }
}
