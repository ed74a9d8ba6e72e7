/*
 * Spreads the amounts booked on a salary allocation's source cost centre onto other cost centres,
 * internal cost units and projects, in proportion to staff capacity shares. Source bookings are
 * first limited to the source cost centre and the basis period. Capacities come from
 * UmlageCalculator.GetCurrentKapazitäten and are turned into weighted shares keyed by cost type,
 * cost centre, internal cost unit and project. Excluded cost centres, cost units and projects drop
 * out before the shares are totalled. Each group of source bookings, by cost unit and period,
 * yields credits per cost type on the source cost centre and debits on the share targets that
 * together match them.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T>
        where T : Buchung, new()
    {
        /// <summary>
        /// Builds new bookings of type T and returns them in a list without writing to source. With
        /// an actual basis, month must have a value (see the filter below). monthFrom and
        /// monthUntil only bound the capacities; they do not filter the source bookings.
        /// </summary>
        public static IEnumerable<T> GetBuchungen(Gehaltsumlage umlage, IQueryable<T> source, IQueryable<Kostenstellenkapazität> kapazitäten,
                                                  int? month = null, BasisType? basisType = null, Int16? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage is null) throw new ArgumentNullException(nameof(umlage));
            if (source is null) throw new ArgumentNullException(nameof(source));
            if (kapazitäten is null) throw new ArgumentNullException(nameof(kapazitäten));

            // basisType and basisYear are passed by ref, and later lines read basisType!.Value and
            // basisYear!.Value, so both are expected to hold values once this call returns.
            UmlageCalculator.CheckBasisParameters(ref basisType, ref basisYear, umlage);
            CheckMonth(month, umlage);
            CheckUmlageBasisType(umlage);

            // Only bookings on the allocation's own source cost centre are distributed.
            source = source.Where(b => b.Kostenstelle.Id == umlage.Quelle.Id);
            // Actual-basis allocations take the bookings of a single month, so month.Value throws
            // here when month is null; plan-basis allocations take the whole year. Both use
            // umlage.BasisYear, not the basisYear parameter.
            source = umlage.BasisType == BasisType.Ist ? source.ForMonth(umlage.BasisYear, month.Value) : source.ForYear(umlage.BasisYear);

            // The exclusion ids are gathered into arrays up front, so the queries below test
            // membership with Contains on plain values.
            int[] ausgeschlosseneKostenstelleIds = umlage.AusgeschlosseneKostenstellen.Select(k => k.Id).ToArray();
            int[] ausgeschlosseneKostenträgerIds = umlage.AusgeschlosseneKostenträger.Select(k => k.Id).ToArray();
            int[] ausgeschlosseneProjektIds = umlage.AusgeschlosseneProjekte.Select(p => p.Id).ToArray();

            // When only month is given, the capacity range shrinks to that month: month 3 gives
            // vonMonth 3 and bisMonth 3. With no month values at all, both ends stay null and are
            // passed on as null.
            if (month != null && monthFrom == null && monthUntil == null)
            {
                monthFrom = monthUntil = month;
            }

            // A given monthFrom or monthUntil wins over month for its own end only: monthFrom 2
            // with month 5 gives the range 2 to 5.
            int? vonMonth = monthFrom ?? month;
            int? bisMonth = monthUntil ?? month;

            DateTime minDate = new DateTime(basisYear!.Value, vonMonth ?? 1, 1);
            DateTime maxDate = new DateTime(basisYear.Value, bisMonth ?? 12, 1).AddMonths(1).AddDays(-1);

            // Excluded cost centres are filtered in the query, so their capacity never enters the
            // shares. Excluded cost units and projects are removed after the query.
            var kapazitätenQuery = UmlageCalculator.GetCurrentKapazitäten(kapazitäten, basisYear!.Value, basisType!.Value, vonMonth, bisMonth)
                                                   .Where(k => !ausgeschlosseneKostenstelleIds.Contains(k.KostenstelleId));
            // Capacity weight = Verteilung × Teilzeit × Anteil fraction, e.g. 1 × 0.5 × 1/2 =
            // 0.25. A cost unit counts as internal when its Bemerkung starts with "[intern]".
            // Distribution entries with a cost unit go only to KTrAnteil; entries without one but
            // with a project go to ProjektAnteil. Entries with neither are dropped. Ende is the
            // Beginn of the person's earliest later Zeitraum of the same basis type, or null when
            // none follows.
            var kapazitätenList = kapazitätenQuery.Select(k => new
                                                  {
                                                      KostenstelleId = k.Kostenstelle.Id,
                                                      Anteil = (k.Teilzeitblock!.Kategorie!.Verteilung! * k.Teilzeitblock.Teilzeit!) * (decimal)k.Anteil.Numerator / k.Anteil.Denominator,
                                                      KTrAnteil = k.Verteilungen.Where(v => v.KostenträgerId != null)
                                                                                .Select(v => new
                                                                                             {
                                                                                                 IsInternal = v.Kostenträger!.Bemerkung != null && v.Kostenträger.Bemerkung.StartsWith("[intern]"),
                                                                                                 KostenträgerId = v.Kostenträger.Id,
                                                                                                 Anteil = (decimal)v.Anteil.Numerator / v.Anteil.Denominator
                                                                                             }),
                                                      ProjektAnteil = k.Verteilungen.Where(v => v.Kostenträger == null && v.ProjektId != null)
                                                                                    .Select(v => new
                                                                                                 {
                                                                                                     ProjektId = v.Projekt!.Id,
                                                                                                     Anteil = (decimal)v.Anteil.Numerator / v.Anteil.Denominator
                                                                                                 }),
                                                      k.Teilzeitblock.Beginn,
                                                      Ende = k.Teilzeitblock.Person!.Zeiträume
                                                                                      .Where(e => e.BasisType == k.Teilzeitblock.BasisType
                                                                                                  && e.Beginn > k.Teilzeitblock.Beginn
                                                                                                  && !k.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == e.BasisType
                                                                                                                                               && z.Beginn < e.Beginn
                                                                                                                                               && z.Beginn > k.Teilzeitblock.Beginn))
                                                                                      .Select(e => (DateTime?)e.Beginn)
                                                                                      .FirstOrDefault(),
                                                      k.Quartal
                                                  });

            // AsEnumerable moves the rest into memory. Each distribution fraction is multiplied by
            // the capacity weight: with weight 0.25, a 40% internal entry gives 0.1 under the
            // administrative cost type and keeps its cost unit id. A 60% external entry gives 0.15
            // under the productive cost type without a cost unit. Project shares always use the
            // administrative cost type. Shares of zero or less are dropped. The first grouping
            // sums per time range, and the second merges the time ranges, leaving one summed share
            // per cost type, cost centre, cost unit and project.
            var anteile = kapazitätenList.AsEnumerable()
                                         .SelectMany(k => k.KTrAnteil.Where(v => !ausgeschlosseneKostenträgerIds.Contains(v.KostenträgerId)).Select(v => new
                                                                                  {
                                                                                      Anteil = v.Anteil * k.Anteil,
                                                                                      KostenartId = v.IsInternal ? umlage.AdministrativeKostenart.Id : umlage.ProduktiveKostenart.Id,
                                                                                      k.KostenstelleId,
                                                                                      KostenträgerId = v.IsInternal ? (int?)v.KostenträgerId : null,
                                                                                      ProjektId = (int?)null,
                                                                                      k.Beginn,
                                                                                      k.Ende,
                                                                                      k.Quartal
                                                                                  })
                                                                   .Concat(k.ProjektAnteil.Select(v => new
                                                                                                       {
                                                                                                           Anteil = v.Anteil * k.Anteil,
                                                                                                           KostenartId = umlage.AdministrativeKostenart.Id,
                                                                                                           k.KostenstelleId,
                                                                                                           KostenträgerId = (int?)null,
                                                                                                           ProjektId = (int?)v.ProjektId,
                                                                                                           k.Beginn,
                                                                                                           k.Ende,
                                                                                                           k.Quartal
                                                                                                       })))
                                         .Where(t => t.Anteil > decimal.Zero)
                                         .GroupBy(t => new
                                                       {
                                                           t.KostenartId,
                                                           t.KostenstelleId,
                                                           t.KostenträgerId,
                                                           t.ProjektId,
                                                           Zeitraum = new TimeRange { Beginn = t.Beginn, Ende = t.Ende, Quartal = t.Quartal }
                                                       })
                                         .Select(g => new
                                                      {
                                                          Anteil = g.Sum(t => t.Anteil),
                                                          g.Key.KostenartId,
                                                          g.Key.KostenstelleId,
                                                          g.Key.KostenträgerId,
                                                          g.Key.ProjektId
                                                      })
                                         .GroupBy(t => new { t.KostenartId, t.KostenstelleId, t.KostenträgerId, t.ProjektId })
                                         .Select(g => new
                                                      {
                                                          Anteil = g.Sum(t => t.Anteil),
                                                          g.Key.KostenartId,
                                                          g.Key.KostenstelleId,
                                                          g.Key.KostenträgerId,
                                                          g.Key.ProjektId
                                                      })
                                         .ToList();
            // External cost units no longer carry an id at this point. Excluded internal cost
            // units were already skipped in the SelectMany; this pass also removes shares pointing
            // at excluded projects, which nothing earlier filtered.
            anteile.RemoveAll(t => (t.KostenträgerId != null && ausgeschlosseneKostenträgerIds.Contains(t.KostenträgerId.Value))
                                   || (t.ProjektId != null && ausgeschlosseneProjektIds.Contains(t.ProjektId.Value)));

            List<T> ergebnis = new List<T>();
            // anteilTotal divides every amount below, so shares only count relative to each other:
            // 0.1 and 0.15 out of 0.25 become 40% and 60% of a group sum.
            decimal anteilTotal = anteile.Sum(t => t.Anteil);

            // Still a query on source: Betrag is summed per source cost unit (null included) and
            // per period.
            var kostenträgerGroups = source.GroupBy(b => new { b.KostenträgerId, Periode = ExpressionHelper.PeriodePlaceholder(b) })
                                           .Select(g => new
                                                        {
                                                            g.Key.KostenträgerId,
                                                            g.Key.Periode,
                                                            Sum = g.Sum(b => b.Betrag)
                                                        });

            // The period expression follows umlage.BasisType. For plan bookings, whole-year
            // bookings map to a null period, so they sum in a group apart from the monthly
            // bookings of the same cost unit.
            if (umlage.BasisType == BasisType.Ist)
            {
                kostenträgerGroups = ExpressionHelper.Replace(kostenträgerGroups, (Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode));
            }
            else
            {
                kostenträgerGroups = ExpressionHelper.Replace(kostenträgerGroups, (Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? null : (DateTime?)e.Periode));
            }

            // Enumerating runs the grouped query; each group is distributed on its own against the
            // same shares.
            foreach (var kostenträgerGroup in kostenträgerGroups)
            {
                // A null period comes from a whole-year plan group. It is dated on the first day
                // of month, or of January when month is null, in umlage.BasisYear.
                // WithIsEntireYear(true) marks the bookings below.
                DateTime periode = kostenträgerGroup.Periode ?? new DateTime(umlage.BasisYear, month ?? 1, 1);

                // Zero values here leave nothing to divide, so the group is skipped.
                if (kostenträgerGroup.Sum == decimal.Zero || anteilTotal == decimal.Zero)
                {
                    continue;
                }

                decimal abberationMinus = 0;

                // One booking on the source cost centre per cost type of the shares. Its amount is
                // that type's shares / anteilTotal × the group sum; together they equal the full
                // group sum.
                ergebnis.AddRange(from b in anteile.GroupBy(t => t.KostenartId)
                                  select new T
                                         {
                                             Quelle = Quelle,
                                             KostenartId = b.Key,
                                             Betrag = -b.Sum(t => t.Anteil) / anteilTotal * kostenträgerGroup.Sum,
                                             KostenstelleId = umlage.Quelle.Id,
                                             KostenträgerId = kostenträgerGroup.KostenträgerId,
                                             Periode = periode
                                         }.WithIsEntireYear(kostenträgerGroup.Periode == null));

                decimal abberation = 0;

                // Without a source cost unit, each share becomes its own debit keeping its
                // internal cost unit and project. With a group sum of 1000 and shares 0.1
                // (administrative) and 0.15 (productive), the debits are 400 and 600, matching
                // credits of -400 and -600 on the source.
                if (kostenträgerGroup.KostenträgerId is null)
                {
                    ergebnis.AddRange(from b in anteile
                                      select new T
                                             {
                                                 Quelle = Quelle,
                                                 KostenartId = b.KostenartId,
                                                 Betrag = b.Anteil / anteilTotal * kostenträgerGroup.Sum,
                                                 KostenstelleId = b.KostenstelleId,
                                                 KostenträgerId = b.KostenträgerId,
                                                 ProjektId = b.ProjektId,
                                                 Periode = periode
                                             }.WithIsEntireYear(kostenträgerGroup.Periode == null));
                }
                else
                {
                    // With a source cost unit, the share's own cost unit is dropped, and every
                    // debit carries the group's cost unit instead. Shares that differ only in
                    // their internal cost unit are summed into one booking; amounts still add up
                    // to the group sum.
                    ergebnis.AddRange(from b in (from b in anteile
                                                 group b by new { b.KostenartId, b.KostenstelleId, b.ProjektId } into g
                                                 select new
                                                        {
                                                            Anteil = g.Sum(t => t.Anteil),
                                                            g.Key.KostenartId,
                                                            g.Key.KostenstelleId,
                                                            g.Key.ProjektId
                                                        })
                                      select new T
                                             {
                                                 Quelle = Quelle,
                                                 KostenartId = b.KostenartId,
                                                 Betrag = b.Anteil / anteilTotal * kostenträgerGroup.Sum,
                                                 KostenstelleId = b.KostenstelleId,
                                                 KostenträgerId = kostenträgerGroup.KostenträgerId,
                                                 ProjektId = b.ProjektId,
                                                 Periode = periode
                                             }.WithIsEntireYear(kostenträgerGroup.Periode == null));
                }
            }

            // Credits and debits come back together, ordered by group. The list is empty when
            // every group had a zero sum, or when there were no shares.
            return ergebnis;
        }
    }
}
