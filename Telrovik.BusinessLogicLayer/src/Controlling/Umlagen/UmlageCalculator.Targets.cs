/*
 * Computes the target shares of an Umlage: a decimal weight for each target id, which may be a
 * cost center, a Kostenträger or a project. Umlagen with a Verteilungsschlüssel take its non-zero
 * key values directly. Umlagen without a key derive weights from Kostenstellenkapazität rows of a
 * basis year and type: GetCurrentKapazitäten filters them, they are projected into
 * IntermediateKapazitätResult rows, and the private aggregating GetTargets weights them by time
 * range. The variable cost-center-to-cost-center Umlage instead returns booking sums per cost
 * center and month. CheckBasisParameters must run before the capacity methods read basisType.Value
 * and basisYear.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static class UmlageCalculator
    {
        /// <summary>
        /// Distributions to a Kostenträger whose Bemerkung starts with this marker are left out of
        /// Kostenträger targets. The same distributions, and those with no Kostenträger, count
        /// toward project targets.
        /// </summary>
        public const string KTrInternIdentifier = "[intern]";

        /// <summary>
        /// Key-based variant only; Umlagen distributed by capacities must use the overload that
        /// takes kapazitäten.
        /// </summary>
        public static IDictionary<int, decimal> GetTargets(KStKTrUmlage umlage)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            if (umlage.Verteilungsschlüssel == null) throw new InvalidOperationException("Diese Methode kann nicht zur Berechnung von Kostenstelle-zu-Kostenträger-Umlagen verwendet werden, die nach Personalkapazitäten verteilt werden.");
            return GetTargets(umlage.Verteilungsschlüssel.Schlüsselwerte);
        }

        /// <summary>
        /// Unlike the KStKTr variant, a missing key or missing key values yields null rather than
        /// an exception. Excluded ids that are not in the dictionary are ignored by Remove.
        /// </summary>
        public static IDictionary<int, decimal> GetTargets(KStKStUmlage umlage, IEnumerable<int> excludedTargets)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            if (umlage.Verteilungsschlüssel?.Schlüsselwerte == null) return null;
            var targets = GetTargets(umlage.Verteilungsschlüssel.Schlüsselwerte);
            foreach (var excludedTarget in excludedTargets) targets.Remove(excludedTarget);
            return targets;
        }

        /// <summary>
        /// Weights come from booked amounts of the other cost centers rather than from a key,
        /// giving one row per cost center and month of the basis year.
        /// </summary>
        public static IEnumerable<(int KostenstelleId, DateTime Periode, decimal Betrag)> GetTargets<T>(VariableKStKStUmlage umlage, IQueryable<T> source, IEnumerable<int> excludedTargets) where T : Buchung, new()
        {
            IQueryable<T> targets;
            // When no Kostenarten are set, every booking in source counts.
            if (umlage.Kostenarten?.Any() == true)
            {
                var kostenartenIds = umlage.Kostenarten.Select(k => k.Id);
                targets = source.Where(b => kostenartenIds.Contains(b.Kostenart.Id));
            }
            else targets = source.Where(b => true);
            // Bookings on the source cost center are dropped, so it gets no share. The grouping
            // uses a period placeholder, and the following Replace call swaps it for an expression
            // chosen by the basis type.
            var overalls = targets
                .Where(b => b.Kostenstelle.Id != umlage.Quelle.Id)
                .GroupBy(b => new { b.Kostenstelle.Id, Periode = ExpressionHelper.PeriodePlaceholder(b) })
                .Select(g => new { KostenstelleId = g.Key.Id, g.Key.Periode, Betrag = g.Sum(b => b.Betrag) });
            if (umlage.BasisType == BasisType.Ist) overalls = ExpressionHelper.Replace(overalls, (Expression<Func<Istbuchung, DateTime?>>)(e => e.Periode));
            else overalls = ExpressionHelper.Replace(overalls, (Expression<Func<Planungsbuchung, DateTime?>>)(e => e.IsEntireYear ? null : (DateTime?)e.Periode));

            // Runs the query once; both branches below read the loaded rows.
            var loadedOveralls = overalls.ToArray();

            // Each row with a null period is split into twelve monthly rows of BasisYear, each
            // carrying a twelfth of the amount. Excluded targets are filtered only after this
            // spreading, and the regrouping merges spread rows with real monthly rows. Example: a
            // 1200 entire-year plan plus a 50 March booking for the same cost center gives 150 for
            // March and 100 for every other month.
            return loadedOveralls.Where(e => e.Periode != null).Concat(loadedOveralls.Where(e => e.Periode == null).SelectMany(e => Enumerable.Range(1, 12).Select(month => new { e.KostenstelleId, Periode = (DateTime?)new DateTime(umlage.BasisYear, month, 1), Betrag = e.Betrag / 12 })))
                .ToArray()
                .Where(e => !excludedTargets.Contains(e.KostenstelleId))
                .GroupBy(e => new { e.KostenstelleId, e.Periode.Value })
                .Select(e => (KostenstelleId: e.Key.KostenstelleId, Periode: e.Key.Value, Betrag: e.Sum(g => g.Betrag)));
        }

        /// <summary>
        /// Capacity-based variant; only capacities of the source cost center count.
        /// </summary>
        public static IDictionary<int, decimal> GetTargets(KStKTrUmlage umlage, IQueryable<Kostenstellenkapazität> kapazitäten, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            if (umlage.Verteilungsschlüssel != null) throw new InvalidOperationException("Diese Methode kann nicht zur Berechnung von Kostenstelle-zu-Kostenträger-Umlagen verwendet werden, die einen Verteilungsschlüssel verwenden.");

            // Fills the basis type and year from the Umlage when neither was passed.
            CheckBasisParameters(ref basisType, ref basisYear, umlage);

            var kapazität = GetCurrentKapazitäten(kapazitäten, basisYear.Value, basisType.Value, monthFrom, monthUntil).Where(k => k.Kostenstelle.Id == umlage.Quelle.Id);

            // Each distribution to a non-internal Kostenträger yields a share equal to category
            // Verteilung × Teilzeit × capacity fraction × distribution fraction, e.g. 1 × 0.5 ×
            // 1/2 × 1/4 = 0.0625. Ende is the start of the person's earliest Zeitraum of the same
            // basis type that begins after the block. It is null when no such Zeitraum exists.
            var targets = kapazität.SelectMany(k => k.Verteilungen.Where(v => v.Kostenträger != null && (v.Kostenträger.Bemerkung == null || !v.Kostenträger.Bemerkung.StartsWith(KTrInternIdentifier)) && v.Anteil.Numerator != 0)
                .Select(v => new IntermediateKapazitätResult
                {
                    ZielId = v.KostenträgerId.Value,
                    Anteil = k.Teilzeitblock.Kategorie.Verteilung * k.Teilzeitblock.Teilzeit 
                                * (decimal)k.Anteil.Numerator / k.Anteil.Denominator 
                                * v.Anteil.Numerator / v.Anteil.Denominator,
                    Beginn = k.Teilzeitblock.Beginn,
                    Ende = k.Teilzeitblock.Person.Zeiträume.Where(e => e.BasisType == k.Teilzeitblock.BasisType && e.Beginn > k.Teilzeitblock.Beginn && !k.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == e.BasisType && z.Beginn < e.Beginn && z.Beginn > k.Teilzeitblock.Beginn)).Select(e => (DateTime?)e.Beginn).FirstOrDefault(),
                    Quartal = k.Quartal
                }));

            return GetTargets(targets, basisYear.Value, monthFrom, monthUntil);
        }

        /// <summary>
        /// Zero key values are dropped. A ZielId that occurs twice makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        private static IDictionary<int, decimal> GetTargets<TTarget>(IEnumerable<Schlüsselwert<TTarget>> werte) where TTarget : BusinessBaseObject, IBusinessBaseBebuchbar
        {
            return werte.Where(v => v.Wert != decimal.Zero).Select(v => new { v.Wert, v.ZielId }).ToDictionary(v => v.ZielId, v => v.Wert);
        }

        public static IDictionary<int, decimal> GetTargets(KTrKTrUmlage umlage)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            if (umlage.Verteilungsschlüssel == null) throw new InvalidOperationException("Diese Method kann nicht zur Berechnung von Kostenträger-zu-Kostenträger-Umlagen verwendet werden, die nach Personalkapazitäten verteilt werden.");
            return GetTargets(umlage.Verteilungsschlüssel.Schlüsselwerte);
        }

        /// <summary>
        /// Unlike the KStKTr variant, capacities of every cost center count here. The basis
        /// parameters are checked before the key.
        /// </summary>
        public static IDictionary<int, decimal> GetTargets(KTrKTrUmlage umlage, IQueryable<KTrKTrUmlage> umlageSource, IQueryable<Kostenstellenkapazität> kapazitäten, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            CheckBasisParameters(ref basisType, ref basisYear, umlage);
            if (umlage.Verteilungsschlüssel != null) throw new InvalidOperationException("Diese Method kann nicht zur Berechnung von Kostenträger-zu-Kostenträger-Umlagen verwendet werden, die einen Verteilungsschlüssel verwenden.");

            // The Umlage's Kostenträger are read through umlageSource so that the filter below
            // stays inside the query.
            var kostenträger = umlageSource.Where(u => u.Id == umlage.Id).SelectMany(u => u.Kostenträger);
            // Decided from the in-memory Umlage. When it lists Kostenträger, only distributions to
            // those count; otherwise every Kostenträger except the source one counts.
            var hasKostenträger = umlage.Kostenträger?.Any() == true;

            var kapazität = GetCurrentKapazitäten(kapazitäten, basisYear.Value, basisType.Value, monthFrom, monthUntil);

            // Uses the same share formula and Ende rule as the KStKTr capacity variant.
            var targets = kapazität.SelectMany(k => k.Verteilungen.Where(v => v.Anteil.Numerator != 0 && v.Kostenträger != null && (hasKostenträger ? kostenträger.Any(t => t.Id == v.KostenträgerId.Value) : v.KostenträgerId.Value != umlage.QuelleId) && (v.Kostenträger.Bemerkung == null || !v.Kostenträger.Bemerkung.StartsWith(KTrInternIdentifier)))
                .Select(v => new IntermediateKapazitätResult
                {
                    ZielId = v.KostenträgerId.Value,
                    Anteil = k.Teilzeitblock.Kategorie.Verteilung * k.Teilzeitblock.Teilzeit 
                                * (decimal)k.Anteil.Numerator / k.Anteil.Denominator 
                                * v.Anteil.Numerator / v.Anteil.Denominator,
                    Beginn = k.Teilzeitblock.Beginn,
                    Ende = k.Teilzeitblock.Person.Zeiträume.Where(e => e.BasisType == k.Teilzeitblock.BasisType && e.Beginn > k.Teilzeitblock.Beginn && !k.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == e.BasisType && z.Beginn < e.Beginn && z.Beginn > k.Teilzeitblock.Beginn)).Select(e => (DateTime?)e.Beginn).FirstOrDefault(),
                    Quartal = k.Quartal
                }));

            return GetTargets(targets, basisYear.Value, monthFrom, monthUntil);
        }

        /// <summary>
        /// Keeps capacities of the year and basis type that have a positive Teilzeit and a non-zero
        /// share. The month window applies only when both monthFrom and monthUntil are given.
        /// </summary>
        internal static IQueryable<Kostenstellenkapazität> GetCurrentKapazitäten(IQueryable<Kostenstellenkapazität> source, int year, BasisType basisType, int? monthFrom, int? monthUntil)
        {
            if (source == null) throw new ArgumentNullException("source");
            var initial = source.Where(k => k.Teilzeitblock.Teilzeit > 0M && 
                                            ((short)k.Year == year && (int)k.Teilzeitblock.BasisType == (int)basisType && k.Anteil.Numerator != 0));
            if (!monthFrom.HasValue || !monthUntil.HasValue) return initial;
            var start = new DateTime(year, monthFrom.Value, 1);
            // end is the first day after monthUntil and is exclusive.
            var end = new DateTime(year, monthUntil.Value, 1).AddMonths(1);
            // (month + 2) / 3 maps a month to its quarter, so months 4 to 9 give quarters 2 to 3;
            // capacities without a quarter pass. A block must start before end, and it must either
            // start inside the window or still be running at start. Still running means no later
            // Zeitraum of the person with the same basis type begins after the block start and on
            // or before start.
            return initial.Where(k => (k.Quartal == null || k.Quartal >= ((monthFrom + 2) / 3) && k.Quartal <= ((monthUntil + 2) / 3))
                && k.Teilzeitblock.Beginn < end
                && (k.Teilzeitblock.Beginn >= start || !k.Teilzeitblock.Person.Zeiträume.Any(t => (int)t.BasisType == (int)k.Teilzeitblock.BasisType && t.Beginn <= start && t.Beginn > k.Teilzeitblock.Beginn)));
        }

        /// <summary>
        /// Targets are the projects of the Umlage. They are reached only through distributions with
        /// no Kostenträger or with an internal one.
        /// </summary>
        public static IDictionary<int, decimal> GetTargets(ProjektProjektUmlage umlage, IQueryable<ProjektProjektUmlage> umlageSource, IQueryable<Kostenstellenkapazität> kapazitäten, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage == null) throw new ArgumentNullException("umlage");
            CheckBasisParameters(ref basisType, ref basisYear, umlage);
            var projekte = umlageSource.Where(u => u.Id == umlage.Id).SelectMany(u => u.Projekte);

            var kapazität = GetCurrentKapazitäten(kapazitäten, basisYear.Value, basisType.Value, monthFrom, monthUntil);

            var targets = kapazität.SelectMany(k => k.Verteilungen.Where(v => (v.Kostenträger == null || (v.Kostenträger.Bemerkung != null && v.Kostenträger.Bemerkung.StartsWith(KTrInternIdentifier))) && v.Projekt != null && projekte.Any(p => p.Id == v.ProjektId) && v.Anteil.Numerator != 0)
                .Select(v => new IntermediateKapazitätResult
                {
                    ZielId = v.ProjektId.Value,
                    Anteil = k.Teilzeitblock.Kategorie.Verteilung * k.Teilzeitblock.Teilzeit 
                                * (decimal)k.Anteil.Numerator / k.Anteil.Denominator 
                                * v.Anteil.Numerator / v.Anteil.Denominator,
                    Beginn = k.Teilzeitblock.Beginn,
                    Ende = k.Teilzeitblock.Person.Zeiträume.Where(e => e.BasisType == k.Teilzeitblock.BasisType && e.Beginn > k.Teilzeitblock.Beginn && !k.Teilzeitblock.Person.Zeiträume.Any(z => z.BasisType == e.BasisType && z.Beginn < e.Beginn && z.Beginn > k.Teilzeitblock.Beginn)).Select(e => (DateTime?)e.Beginn).FirstOrDefault(),
                    Quartal = k.Quartal
                }));

            return GetTargets(targets, basisYear.Value, monthFrom, monthUntil);
        }

        /// <summary>
        /// Holds one weighted share per distribution together with the validity range used for time
        /// weighting.
        /// </summary>
        private class IntermediateKapazitätResult
        {
            public int ZielId {get;set;}
            public decimal Anteil {get;set;}
            public DateTime Beginn {get;set;}
            public DateTime? Ende {get;set;}
            public byte? Quartal {get;set;}
        }

        /// <summary>
        /// Sums the shares per target over the month window. A missing bound defaults to January or
        /// December, so monthFrom 4 alone covers April to December, even though
        /// GetCurrentKapazitäten applies no month filter in that case.
        /// </summary>
        private static IDictionary<int, decimal> GetTargets(IQueryable<IntermediateKapazitätResult> source, short year, int? monthFrom, int? monthUntil)
        {
            var minDate = new DateTime(year, monthFrom ?? 1, 1);
            // maxDate is the last day of monthUntil; month 2, for example, gives the first of
            // March minus one day.
            var maxDate = new DateTime(year, monthUntil ?? 12, 1).AddMonths(1).AddDays(-1);

            // Rows with the same target and time range are summed inside the query, so each
            // range's factor is computed once per target.
            var targets = source.GroupBy(e => new { ZielId = e.ZielId, TimeRange = new TimeRange { Beginn = e.Beginn, Ende = e.Ende, Quartal = (int?)e.Quartal } }).Select(e => new { ZielId = e.Key.ZielId, Anteil = e.Sum(v => v.Anteil), e.Key.TimeRange });
            // TimeRange.GetFactor runs in memory after AsEnumerable. Each summed share is
            // multiplied by its factor, and the products are added up per target.
            return targets
                .AsEnumerable()
                .Select(e => new { e.ZielId, Wert = e.Anteil * e.TimeRange.GetFactor(minDate, maxDate, 1M) })
                .GroupBy(e => e.ZielId)
                .ToDictionary(g => g.Key, g => g.Sum(e => e.Wert));
        }

        /// <summary>
        /// Basis type and year must be given together or both be null. When both are null they are
        /// taken from the Umlage, so callers can then read .Value on both.
        /// </summary>
        public static void CheckBasisParameters<TBaseObject>(ref BasisType? basisType, ref short? basisYear, Umlage<TBaseObject> umlage) where TBaseObject : BusinessBaseObject
        {
            if (basisType.HasValue != basisYear.HasValue) throw new ArgumentException("Basistyp und Jahr müssen beide einen/keinen Wert haben.");
            if (!basisType.HasValue)
            {
                basisType = umlage.BasisType;
                basisYear = umlage.BasisYear;
            }
        }
    }
}
