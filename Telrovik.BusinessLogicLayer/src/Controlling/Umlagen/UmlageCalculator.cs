/*
 * Spreads the costs booked on a source cost center over target cost centers in proportion to their
 * weights, producing allocation bookings of type T. GetBuchungen keeps only bookings of the source
 * cost center, for one month on the actual basis or the whole basis year otherwise. It sums them
 * per cost unit, internal flag and period. It then emits a weighted share per target and a
 * negating counter-booking on the source.
 */
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Umlage;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    static partial class UmlageCalculator<T>
        where T : Buchung, new()
    {
        public const string Quelle = "Umlage";

        public static IEnumerable<T> GetBuchungen(KStKStUmlage umlage, IQueryable<T> source, IEnumerable<int> excludedTargets, int? month = null)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            if (source == null) throw new ArgumentNullException("source");

            CheckMonth(month, umlage);
            CheckUmlageBasisType(umlage);

            // Targets map cost-center id to weight; a null result becomes empty, which yields no
            // bookings at the emptiness check below.
            var targets = UmlageCalculator.GetTargets(umlage, excludedTargets) ?? new Dictionary<int, decimal>();
            var total = targets.Sum(v => v.Value);
            
            source = source
                .Where(b => b.Kostenstelle.Id == umlage.Quelle.Id);

            if (umlage.BasisType == BasisType.Ist)
            {
                // month.Value is read here, so a null month on the actual basis throws.
                source = source.ForMonth(umlage.BasisYear, month.Value);
            }
            else
            {
                source = source.ForYear(umlage.BasisYear);
            }

            var query = source
                .GroupBy(b => new
                {
                    KostenträgerId = b.Kostenträger != null ? b.Kostenträger.Id : (int?)null,
                    IsInternal = b.Kostenträger == null || b.Kostenträger.Bemerkung != null && b.Kostenträger.Bemerkung.StartsWith("[intern]"),
                    Periode = b.PeriodePlaceholder()
                })
                .Select(g => new
                {
                    KostenträgerId = g.Key.KostenträgerId,
                    IsInternal = g.Key.IsInternal,
                    Periode = g.Key.Periode,
                    Betrag = g.Sum(b => b.Betrag)
                });

            if (umlage.BasisType == BasisType.Ist)
            {
                query = query.Replace((Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode));
            }
            else
            {
                // On the plan basis, whole-year bookings get a null period, which later falls back
                // to January 1 of the basis year with IsEntireYear set.
                query = query.Replace((Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? (DateTime?)null : e.Periode));
            }

            // Any, Sum and both projections below each enumerate the query again.
            var buchungen = query.AsEnumerable();

            if (!buchungen.Any() || buchungen.Sum(b => b.Betrag) == decimal.Zero || !targets.Any() || total == decimal.Zero)
            {
                return Array.Empty<T>();
            }

            // Example: weights A=3, B=1 give total 4, so a group summing 100 yields 75 for A and
            // 25 for B. Targets with zero or negative weight get no booking but still count in
            // total.
            return buchungen.GroupBy(b => new { KostenträgerId = b.IsInternal ? null : b.KostenträgerId, b.Periode })
                .SelectMany(g => targets.Where(t => t.Value > decimal.Zero)
                    .Select(t => new T()
                    {
                        Quelle = Quelle,
                        Periode = g.Key.Periode ?? new DateTime(umlage.BasisYear, 1, 1),
                        KostenartId = umlage.Umlagenkostenart.Id,
                        KostenstelleId = t.Key,
                        KostenträgerId = g.Key.KostenträgerId,
                        Betrag = g.Sum(b => b.Betrag) * (t.Value / total)
                    }.WithIsEntireYear(g.Key.Periode == null)))
                .Concat(buchungen.Select(b => new T()
                {
                    Quelle = Quelle,
                    Periode = b.Periode ?? new DateTime(umlage.BasisYear, 1, 1),
                    KostenartId = umlage.Umlagenkostenart.Id,
                    KostenstelleId = umlage.Quelle.Id,
                    KostenträgerId = b.IsInternal ? null : b.KostenträgerId,
                    Betrag = -b.Betrag
                }.WithIsEntireYear(b.Periode == null)));
        }
    }
}
