/*
 * Turns salary records into allocation bookings of type T. Each salary is split into an overhead
 * part, cost-carrier parts and project parts. These are grouped, scaled by their time-range factor
 * for minDate to maxDate, filtered against the excluded ids and bucketed by cost center. For each
 * cost center, the capacities drawn from it are summed per cost carrier and month, and each sum is
 * spread over the cost center's shares: negative bookings per cost type on the allocation's source
 * cost center, then positive bookings for the receiving shares. The method is an iterator, so
 * nothing runs until the result is enumerated.
 */
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Umlage;
using Utils.Dates;
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T> where T : Buchung, new()
    {
        public static IEnumerable<T> CalculateSalary(Gehaltsumlage umlage, IEnumerable<Salary> salaries, DateTime minDate, DateTime maxDate, byte? quartal, int[] ausgeschlosseneKostenträgerIds, int[] ausgeschlosseneProjektIds, IEnumerable<Kapazität> kapazitäten)
        {
            // Overhead entries are never filtered out. Only cost-carrier entries with an excluded
            // carrier id, and project entries without a carrier whose project id is excluded, are
            // dropped. Shares with equal keys and time range are summed first, then multiplied
            // once by GetFactor(minDate, maxDate).
            var anteiligeGehälter = salaries
                .SelectMany(t =>
                {
                    // The overhead part is what remains after subtracting all cost-carrier and
                    // project fractions, and it always uses the administrative cost type. For
                    // example, Anteil 1000 with carrier fractions 0.3 and project fractions 0.2
                    // gives 1000 × 0.5 = 500. If the fractions add up to more than 1, this part
                    // becomes negative.
                    var overhead = new
                    {
                        t.Beginn,
                        t.Ende,
                        Anteil = t.Anteil * (1 - t.KTrAnteil.Sum(k => k.Anteil) - t.ProjektAnteil.Sum(p => p.Anteil)),
                        KostenartId = umlage.AdministrativeKostenart.Id,
                        t.KostenstelleId,
                        KostenträgerId = (int?)null,
                        ProjektId = (int?)null,
                        t.Quartal
                    };

                    // Internal cost carriers get the administrative cost type and all others the
                    // productive one; in the example the 0.3 fraction yields 300.
                    var kostenträgerAnteile = t.KTrAnteil.Select(k => new
                    {
                        t.Beginn,
                        t.Ende,
                        Anteil = t.Anteil * k.Anteil,
                        KostenartId = k.IsInternal ? umlage.AdministrativeKostenart.Id : umlage.ProduktiveKostenart.Id,
                        t.KostenstelleId,
                        KostenträgerId = (int?)k.KostenträgerId,
                        ProjektId = (int?)null,
                        t.Quartal
                    });

                    // Project parts always use the administrative cost type and carry no cost
                    // carrier, which is how the exclusion filter tells them apart; in the example
                    // 1000 × 0.2 = 200.
                    var projektAnteile = t.ProjektAnteil.Select(p => new
                    {
                        t.Beginn,
                        t.Ende,
                        Anteil = t.Anteil * p.Anteil,
                        KostenartId = umlage.AdministrativeKostenart.Id,
                        t.KostenstelleId,
                        KostenträgerId = (int?)null,
                        ProjektId = (int?)p.ProjektId,
                        t.Quartal
                    });

                    return new[] { overhead }.Concat(kostenträgerAnteile).Concat(projektAnteile);
                })
                .GroupBy(t => new {
                    t.KostenstelleId,
                    t.KostenträgerId,
                    t.ProjektId,
                    t.KostenartId,
                    TimeRange = new TimeRange(t.Beginn, t.Ende, t.Quartal)
                })
                .Select(g => new {
                    Anteil = g.Sum(t => t.Anteil) * g.Key.TimeRange.GetFactor(minDate, maxDate),
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.KostenträgerId,
                    g.Key.ProjektId
                })
                .Where(e => !(e.KostenträgerId != null && ausgeschlosseneKostenträgerIds.Contains(e.KostenträgerId.Value) || e.KostenträgerId == null && e.ProjektId != null && ausgeschlosseneProjektIds.Contains(e.ProjektId.Value)))
                .GroupBy(t => t.KostenstelleId);

            // Kapazitäten
            foreach (var kostenstelleGroup in anteiligeGehälter)
            {
                var kostenstelle = kostenstelleGroup.Key;

                // Capacities with no period are kept together under a null period instead of being
                // assigned to a month.
                var kostenträgerAnteile = kapazitäten.Where(k => k.QuellKostenstelleId == kostenstelle).GroupBy(k => new { k.KostenträgerId, Periode = k.Periode?.FirstOfMonth() }).Select(g => new { g.Key.KostenträgerId, g.Key.Periode, Sum = g.Sum(k => k.Betrag) });

                // Every booking divides by this total, so each capacity group's bookings together
                // distribute its whole sum; in the example the total is 1000.
                var anteilTotal = kostenstelleGroup.Sum(k => k.Anteil);

                foreach (var kostenträgerGroup in kostenträgerAnteile)
                {
                    // Rounding state for this group's negative bookings, passed by ref to Round
                    // for every cost type; the positive bookings keep their own state in
                    // abberation.
                    var abberationMinus = decimal.Zero;
                    // When the capacity has no period, the bookings go on the last day of
                    // minDate's year and are flagged as covering the entire year.
                    var periode = kostenträgerGroup.Periode?.FirstOfMonth() ?? minDate.LastOfYear();

                    // With a capacity sum of 600, the administrative shares of 700 (500 + 200)
                    // give -420 and the productive 300 give -180.
                    var overhead = kostenstelleGroup
                        .GroupBy(t => t.KostenartId)
                        .Select(g =>
                        {
                            var betrag = new T
                            {
                                Betrag = Round(-g.Sum(t => t.Anteil) / anteilTotal * kostenträgerGroup.Sum, ref abberationMinus),
                                KostenartId = g.Key,
                                KostenträgerId = kostenträgerGroup.KostenträgerId,
                                KostenstelleId = umlage.Quelle.Id,
                                Periode = periode,
                                Text = $"Gehaltsumlage: {umlage.Name}",
                                Quelle = Quelle,
                            }.WithIsEntireYear(kostenträgerGroup.Periode == null);

                            return betrag;
                        });

                    var abberation = 0m;

                    // Without a cost carrier, each share is booked as it is, keeping its own
                    // carrier and project. With a carrier, shares are merged per cost type, cost
                    // center and project and rebooked onto the capacity's carrier. In the example
                    // that gives 300 administrative, 180 productive and 120 on the project,
                    // offsetting the -600.
                    var anteile = kostenträgerGroup.KostenträgerId == null
                        ? kostenstelleGroup.Select(t => new T
                        {
                            Betrag = Round(t.Anteil / anteilTotal * kostenträgerGroup.Sum, ref abberation),
                            KostenartId = t.KostenartId,
                            KostenstelleId = t.KostenstelleId,
                            KostenträgerId = t.KostenträgerId,
                            ProjektId = t.ProjektId,
                            Periode = periode,
                            Text = $"Gehaltsumlage: {umlage.Name} ({t.Anteil / anteilTotal:P2} von {umlage.Quelle})",
                            Quelle = Quelle,
                        }.WithIsEntireYear(kostenträgerGroup.Periode == null))
                        : kostenstelleGroup
                            .GroupBy(t => new { t.KostenartId, t.KostenstelleId, t.ProjektId })
                            .Select(g => new
                            {
                                Anteil = g.Sum(t => t.Anteil),
                                g.Key.KostenartId,
                                g.Key.KostenstelleId,
                                g.Key.ProjektId
                            })
                            .Select(t => new T
                            {
                                Betrag = Round(t.Anteil / anteilTotal * kostenträgerGroup.Sum, ref abberation),
                                KostenartId = t.KostenartId,
                                KostenstelleId = t.KostenstelleId,
                                KostenträgerId = kostenträgerGroup.KostenträgerId,
                                ProjektId = t.ProjektId,
                                Periode = periode,
                                Text = $"Gehaltsumlage: {umlage.Name} ({t.Anteil / anteilTotal:P2} von {umlage.Quelle})",
                                Quelle = Quelle,
                            }.WithIsEntireYear(kostenträgerGroup.Periode == null));

                    // Both sequences are lazy and are enumerated here, while the accumulators are
                    // still fresh for this capacity group.
                    foreach (var item in overhead.Concat(anteile))
                    {
                        yield return item;
                    }
                }
            }
        }
    }
}
