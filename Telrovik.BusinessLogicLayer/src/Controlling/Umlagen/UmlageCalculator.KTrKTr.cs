/*
 * Spreads the amounts booked on one source cost carrier across target cost carriers in proportion
 * to their weights. GetBuchungen first narrows the source bookings to that carrier and its basis
 * period. It then sums them per cost type, cost centre and period. For each group it emits one
 * weighted share per target, plus one negating booking back on the source.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.DataModels.Business;
using LinqKit;
using Telrovik.DataModels;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T> where T : Buchung, new()
    {
        /// <param name="umlage">being calculated umlage</param>
        /// <param name="targets">key - Kostenstelle Id, value - innergemeindliche nutzungsfaechen</param>
        private static IEnumerable<T> GetBuchungen(KTrKTrUmlage umlage, IQueryable<T> source, IDictionary<int, decimal> targets, int? month = null)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // The basis type is validated before it decides between month and year filtering
            // below.
            CheckUmlageBasisType(umlage);

            source = source.Where(b => b.Kostenträger != null && b.Kostenträger.Id == umlage.Quelle.Id);

            // For an Ist basis, month must be given because month.Value is read; any other basis
            // takes the whole BasisYear.
            if (umlage.BasisType == BasisType.Ist)
            {
                source = source.ForMonth(umlage.BasisYear, month.Value);
            }
            else
            {
                source = source.ForYear(umlage.BasisYear);
            }

            // PeriodePlaceholder stands in for the period so that one grouping serves both booking
            // kinds; it is replaced by a real expression below.
            var query = source.GroupBy(b => new { KostenartId = b.Kostenart.Id, KostenstelleId = b.Kostenstelle.Id, Periode = b.PeriodePlaceholder() })
                              .Select(g => new {
                                  KostenartId = g.Key.KostenartId,
                                  KostenstelleId = g.Key.KostenstelleId,
                                  Periode = g.Key.Periode,
                                  Betrag = g.Sum(b => b.Betrag)
                              });

            if (umlage.BasisType == BasisType.Ist)
            {
                // Ist bookings are grouped by their actual period.
                query = query.Replace((Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode));
            }
            else
            {
                // Planning bookings marked for the entire year are grouped under a null period,
                // which later becomes 1 January of BasisYear with IsEntireYear set.
                query = query.Replace((Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? null : (DateTime?)e.Periode));
            }

            var buchungen = query.AsEnumerable();

            var total = targets.Sum(v => v.Value);

            // No bookings are produced when the grouped amounts sum to zero, or when the target
            // weights are absent or sum to zero, which also avoids dividing by a zero total.
            if (query.Sum(b => b.Betrag) == 0.0m || !targets.Any() ||
                total == 0.0m)
            {
                return Array.Empty<T>();
            }

            // Each group yields one booking per target, and the target's key becomes the
            // KostenträgerId. With weights 30 and 70 and a group sum of 200, the shares are 60 and
            // 140, and the concatenated reversal books -200 on the source carrier.
            return buchungen.SelectMany(b =>
                            {
                                // The rounding remainder is carried across the targets of one group only.
                                var abberation = 0M;
                                return targets.Select(v => new T
                                {
                                    Betrag = Round(v.Value / total * b.Betrag, ref abberation),
                                    KostenartId = b.KostenartId,
                                    KostenstelleId = b.KostenstelleId,
                                    KostenträgerId = v.Key,
                                    Periode = b.Periode ?? new DateTime(umlage.BasisYear, 1, 1),
                                    Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, v.Value / total, umlage.Quelle),
                                    Quelle = Quelle,
                                }.WithIsEntireYear(b.Periode == null));
                            })
                            .Concat(buchungen.Select(b => new T
                            {
                                Betrag = -b.Betrag,
                                KostenartId = b.KostenartId,
                                KostenstelleId = b.KostenstelleId,
                                KostenträgerId = umlage.Quelle.Id,
                                Periode = b.Periode ?? new DateTime(umlage.BasisYear, 1, 1),
                                Text = "Umlage: " + umlage.Name,
                                Quelle = Quelle,
                            }.WithIsEntireYear(b.Periode == null)));
        }
    }
}
