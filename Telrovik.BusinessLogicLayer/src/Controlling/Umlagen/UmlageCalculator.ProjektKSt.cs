using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    /// <summary>
    /// Berechnung von aggregierten <see cref="Buchung"/>s in Basis zu <see cref="Umlage"/>n.
    /// </summary>
    internal static partial class UmlageCalculator<T> where T : Buchung, new()
    {
        public static IEnumerable<T> GetBuchungen(ProjektKStUmlage umlage, IQueryable<T> source, int? month = null)
        {
            if (umlage == null) throw new ArgumentNullException(nameof(umlage));
            if (source == null) throw new ArgumentNullException(nameof(source));
            CheckMonth(month, umlage);
            CheckUmlageBasisType(umlage);

            // Bookings without a project are excluded.
            source = source.Where(b => b.Projekt != null
                                       && b.Projekt.Id == umlage.Quelle.Id);
            if (umlage.BasisType == BasisType.Ist)
            {
                // month.Value depends on CheckMonth having validated month for monthly bases.
                source = source.ForMonth(umlage.BasisYear, month.Value); // monatlich für denselben Monat im Jahr
            } else
            {
                source = source.ForYear(umlage.BasisYear); // für das ganze Jahr
            }
            var groups = from b in source
                         group b by new { b.Kostenstelle.Id, Periode = b.PeriodePlaceholder() }; // nach Kostenstelle und Monat / Jahr gruppieren
            var aggregatedValues = from g in groups
                                   select new { KostenstelleId = g.Key.Id, g.Key.Periode, Betrag = g.Sum(b => b.Betrag) };
            if (umlage.BasisType == BasisType.Ist)
            {
                aggregatedValues = aggregatedValues.Replace((Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode)); // je nach typ von T das Feld Periode, bzw Jahr und Datum
            } else
            {
                // Whole-year planning bookings get a null period, so they aggregate into a single
                // group.
                aggregatedValues = aggregatedValues.Replace((Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? (DateTime?)null : e.Periode)); // je nach typ von T das Feld Periode, bzw Jahr und Datum
            }

            // Everything from here runs in memory on the aggregated rows.
            var results = aggregatedValues.AsEnumerable();

            // An empty array, never null, is returned when no bookings match or their amounts
            // cancel to zero, so no offsetting booking is created for a zero total.
            if (!results.Any() || results.Sum(b => b.Betrag) == decimal.Zero) { return new T[0]; }

            // One allocation booking per cost centre and period, plus one offsetting booking per
            // period carrying that period's total across all cost centres.
            return results.Select(e => CreateBuchung(umlage, e.KostenstelleId, e.Periode, e.Betrag))
                .Concat(results.GroupBy(e => e.Periode).Select(g => CreateGegenbuchung(umlage, g.Key, g.Sum(e => e.Betrag))));
        }

        /// <summary>
        /// Relieves the project on one cost centre by the amount booked there.
        /// </summary>
        private static T CreateBuchung(ProjektKStUmlage umlage, int kostenstelleId, DateTime? periode, decimal betrag)
        {
            return new T
            {
                Betrag = -betrag,
                KostenartId = umlage.Umlagenkostenart.Id,
                KostenstelleId = kostenstelleId,
                ProjektId = umlage.Quelle.Id,
                Periode = periode ?? new DateTime(umlage.BasisYear, 1, 1),
                Text = "Umlage: " + umlage.Name,
                Quelle = Quelle,
            }.WithIsEntireYear(periode == null);
        }

        /// <summary>
        /// Books the total of one period on the target cost centre of the allocation.
        /// </summary>
        private static T CreateGegenbuchung(ProjektKStUmlage umlage, DateTime? periode, decimal betrag)
        {
            return new T
            {
                Betrag = betrag,
                KostenartId = umlage.Umlagenkostenart.Id,
                KostenstelleId = umlage.Ziel.Id,
                ProjektId = umlage.Quelle.Id,
                Periode = periode ?? new DateTime(umlage.BasisYear, 1, 1),
                Text = string.Format("Umlage: {0} von {1}", umlage.Name, umlage.Quelle),
                Quelle = Quelle,
            }.WithIsEntireYear(periode == null);
        }
    }
}
