/*
 * Builds allocation bookings that move the amounts booked on a source project onto target projects
 * in proportion to their shares. GetBuchungen checks the allocation against the booking type T,
 * then restricts the bookings to the source project and the basis period. It groups them by cost
 * type, cost center, cost unit and period, gets the target shares from
 * UmlageCalculator.GetTargets, and hands each group to SplitBuchung. SplitBuchung yields one share
 * per target plus one booking that relieves the source project. The basis type of T is worked out
 * once per closed generic type and read by every call.
 */
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    internal static partial class UmlageCalculator<T> where T : Buchung, new()
    {
        #region properties

        /// <summary>
        /// Set once per closed generic type from the class of T. If T matches none of the known
        /// booking classes, the exception from GetBasisType surfaces as a
        /// TypeInitializationException on first use.
        /// </summary>
        private static readonly BasisType basisType = GetBasisType();

        #endregion
        #region methods

        /// <summary>
        /// The optional basisType, basisYear and month-range parameters are passed only to
        /// GetTargets; the basisType parameter hides the static field inside this method. The
        /// grouped query runs for Any and Sum, and again when the returned sequence is enumerated.
        /// </summary>
        public static IEnumerable<T> GetBuchungen(ProjektProjektUmlage umlage, IQueryable<ProjektProjektUmlage> umlageSource,
            IQueryable<T> source, IQueryable<Kostenstellenkapazität> kapazitäten,
            int? month = null, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
        {
            if (umlage is null) { throw new ArgumentNullException(nameof(umlage)); }
            if (source is null) { throw new ArgumentNullException(nameof(source)); }
            if (kapazitäten is null) { throw new ArgumentNullException(nameof(kapazitäten)); }

            // These checks run before month.Value is read below, so the Ist branch never sees a
            // null month.
            CheckMonth(month, umlage);
            CheckUmlageBasisType(umlage);

            // filter buchungen
            source = source.Where(b => b.Projekt != null && b.Projekt.Id == umlage.Quelle.Id);

            // Ist allocations use only the given month. Other basis types take the whole basis
            // year.
            if (umlage.BasisType == BasisType.Ist)
                source = source.ForMonth(umlage.BasisYear, month.Value);
            else
                source = source.ForYear(umlage.BasisYear);

            // get relations between projects
            var targets = UmlageCalculator
                .GetTargets(umlage, umlageSource, kapazitäten, basisType, basisYear, monthFrom ?? month, monthUntil ?? month);

            // the total of all shares
            var anteilTotal = targets.Values.Sum();

            // fetch all buchungen by months, cost centers, cost units, cost types
            var entireBuchungen = source
                .GroupBy(b => new
                {
                    KostenartId = b.Kostenart.Id,
                    KostenstelleId = b.Kostenstelle.Id,
                    KostenträgerId = b.Kostenträger != null ? (int?)b.Kostenträger.Id : (int?)null,
                    Periode = ExpressionHelper.PeriodePlaceholder<T>(b)
                })
                .Select(g => new
                {
                    g.Key.KostenartId,
                    g.Key.KostenstelleId,
                    g.Key.KostenträgerId,
                    g.Key.Periode,
                    Betrag = g.Sum(b => b.Betrag)
                });

            // Decides the Periode grouping key. Ist bookings keep their period. For planning
            // bookings, entire-year bookings get a null key and so form their own group.
            // SplitBuchung later maps that null to an entire-year booking.
            entireBuchungen = (umlage.BasisType == BasisType.Ist) ?
                entireBuchungen.Replace((Expression<Func<Istbuchung, DateTime?>>)(_ => _.Periode)) :
                entireBuchungen.Replace((Expression<Func<Planungsbuchung, DateTime?>>)(_ => _.IsEntireYear ? null : (DateTime?)_.Periode));

            // return if nothing can be performed
            if (!entireBuchungen.Any() || entireBuchungen.Sum(_ => _.Betrag) == 0m || !targets.Any() || anteilTotal == 0m)
                return new T[0];

            // select each buchung of entireBuchungen, split it according to shares and reduce it to the targets
            return entireBuchungen.AsEnumerable().SelectMany(b => SplitBuchung(umlage, month, targets, anteilTotal,
                b.KostenartId, b.KostenstelleId, b.KostenträgerId, b.Periode, b.Betrag));
        }
        #endregion

        #region helpers
        /// <summary>
        /// Splits one booking of the source project over the target projects by their shares and
        /// relieves the source project by the whole amount.
        /// </summary>
        private static IEnumerable<T> SplitBuchung(ProjektProjektUmlage umlage, int? month, IDictionary<int, decimal> targets, decimal anteilTotal,
            int kostenartId, int kostenstelleId, int? kostenträgerId, DateTime? periode, decimal betrag)
        {
            // Running rounding remainder. It restarts for each grouped booking, so drift never
            // carries across groups.
            var abberation = 0M;
            // A null period means an entire-year group. Its date falls on the first of the given
            // month, or of January when month is null.
            var datum = periode ?? new DateTime(umlage.BasisYear, month ?? 1, 1);

            foreach (var target in targets)
            {
                yield return new T
                {
                    Betrag = Round(target.Value / anteilTotal * betrag, ref abberation),
                    KostenartId = kostenartId,
                    KostenstelleId = kostenstelleId,
                    KostenträgerId = kostenträgerId,
                    ProjektId = target.Key,
                    Periode = datum,
                    Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, target.Value / anteilTotal, umlage.Quelle),
                    Quelle = Quelle,
                }.WithIsEntireYear(periode == null);
            }

            // Relieves the source project by the full unrounded amount. The group therefore nets
            // to zero except for whatever remainder the rounding leaves over.
            yield return new T
            {
                Betrag = -betrag,
                KostenartId = kostenartId,
                KostenstelleId = kostenstelleId,
                KostenträgerId = kostenträgerId,
                ProjektId = umlage.Quelle.Id,
                Periode = datum,
                Text = "Umlage: " + umlage.Name,
                Quelle = Quelle,
            }.WithIsEntireYear(periode == null);
        }

        /// <summary>
        /// Adds the carried remainder before rounding and keeps the new difference. If
        /// AsRoundedCurrency rounds to cents, 100 split 1:2 gives 33.33, leaving 0.00333. Then
        /// 66.6667 plus 0.00333 rounds to 66.67, and the shares sum to 100.00.
        /// </summary>
        private static decimal Round(decimal value, ref decimal abberation)
        {
            decimal result = (value + abberation).AsRoundedCurrency();
            abberation += value - result;
            return result;
        }

        private static void CheckUmlageBasisType(Umlage umlage)
        {
            // For example, a Plan allocation applied with T as an Istbuchung type throws here.
            if (umlage.BasisType != basisType)
            {
                throw new InvalidOperationException(string.Format("Die Umlage für den Basistyp {0} kann nicht auf {1}-Buchungen angewendet werden.", umlage.BasisType, basisType));
            }
        }

        private static void CheckMonth(int? month, Umlage umlage)
        {
            if (umlage.BasisType != BasisType.Ist && month != null)
                throw new ArgumentException("Der Monat muss Null sein, wenn der Basistyp nicht 'Ist' ist.", nameof(month));

            if (umlage.BasisType == BasisType.Ist && month == null)
                throw new ArgumentNullException("Ein Monat muss angegeben werden, wenn der basistyp 'Ist' ist.");

            // A null month skips this check, because lifted comparisons with null are false.
            if (month < 1 || month > 12)
                throw new ArgumentOutOfRangeException(nameof(month), "Der Monat muss zwischen 1 und 12 liegen.");
        }

        private static BasisType GetBasisType()
        {
            // Checked in this order, and the first assignable class wins.
            if (typeof(Planbuchung).IsAssignableFrom(typeof(T)))
                return BasisType.Plan;
            else if (typeof(Forecastbuchung).IsAssignableFrom(typeof(T)))
                return BasisType.Forecast;
            else if (typeof(Istbuchung).IsAssignableFrom(typeof(T)))
                return BasisType.Ist;
            else
                throw new ArgumentOutOfRangeException();
        }
        #endregion
    }
}
