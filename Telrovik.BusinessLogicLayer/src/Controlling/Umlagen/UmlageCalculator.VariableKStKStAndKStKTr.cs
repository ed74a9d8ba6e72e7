/*
 * Turns postings booked on a source cost centre into allocation postings. The variable cost-centre
 * overload sums the source's amounts per cost object and month, shares each month among that
 * month's targets by weight, and books the negated amount back on the source. The cost-object
 * overloads validate, derive targets, and hand off to a shared overload.
 */
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.BusinessLogicLayer.Buchungen;
using DelegateDecompiler;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
	internal static partial class UmlageCalculator<T> where T : Buchung, new()
	{
		public static IEnumerable<T> GetBuchungen(VariableKStKStUmlage umlage, IQueryable<T> source, IEnumerable<int> excludedTargets, int? month = null)
		{
			// The cast forces a reference comparison, so an overloaded == on the allocation type
			// is not used.
			if((object)umlage == null)
				throw new ArgumentNullException(nameof(umlage));
			if(source == null)
				throw new ArgumentNullException(nameof(source));
			
			CheckMonth(month, umlage);
			CheckUmlageBasisType(umlage);

			// Actual bases are narrowed to the requested month, plan bases to the whole basis
			// year.
			if(umlage.BasisType == BasisType.Ist)
				source = source.ForMonth(umlage.BasisYear, month.Value);
			else
				source = source.ForYear(umlage.BasisYear);
			// Each target is a cost centre id, a period and a weight.
			var targets = UmlageCalculator.GetTargets(umlage, source, excludedTargets).ToArray();

			// Only postings of the source cost centre count, summed per cost object (null when
			// none) and period.
			var s = from b in (
					from b2 in source
					where b2.Kostenstelle.Id == umlage.Quelle.Id
					select b2
				)
				group b by new { KostenträgerId = b.Kostenträger != null ? b.Kostenträger.Id : (int?)null, Periode = b.PeriodePlaceholder() } into g
				select new
				{
					KostenträgerId = g.Key.KostenträgerId,
					Periode = g.Key.Periode,
					Betrag = g.Sum(b => b.Betrag)
				};
			// The period placeholder is swapped for a real expression; plan postings marked as
			// entire year get a null period.
			if(umlage.BasisType == BasisType.Ist)
				s = s.Replace((Expression<Func<Istbuchung,DateTime?>>)(e => e.Periode));
			else
				s = s.Replace((Expression<Func<Planungsbuchung,DateTime?>>)(e => e.IsEntireYear ? (DateTime?)null : e.Periode));
			var resultArray = s.ToArray();

			// Example: a whole-year 1200 becomes 100 per month; merged with an existing March row
			// of 50, March carries 150.
			var ebts = resultArray.Where(e => e.Periode == null).SelectMany(e => Enumerable.Range(1, 12).Select(m => new { e.KostenträgerId, Periode = (DateTime?)new DateTime(umlage.BasisYear, m, 1), Betrag = e.Betrag / 12 }));
			var ebvs = resultArray.Where(e => e.Periode != null);
			if(ebts.Any())
			{
				ebvs = from e in ebvs.Concat(ebts)
					   group e by new { e.KostenträgerId, e.Periode } into g
					   select new
					   {
						   KostenträgerId = g.Key.KostenträgerId,
						   Periode = g.Key.Periode,
						   Betrag = g.Sum(b => b.Betrag)
					   };
			}

			var total = targets.Sum(t => t.Item3);
			// Nothing is booked when there are no amounts or targets, or when amounts or weights
			// sum to zero.
			if(!ebvs.Any() ||
				!targets.Any() ||
				ebvs.Sum(b => b.Betrag) == 0M ||
				total == 0M)
			{
				return Enumerable.Empty<T>();
			}
			// One negative posting per month and cost object follows on the source cost centre.
			return ebvs.AsEnumerable().SelectMany(e =>
				{
					// Each month goes to the targets of that month by their share of the month.
					var abberation = 0M;
					// Example: weights 3 and 1 with a month amount of 100 give 75 and 25; a month
					// without targets yields no rows.
					var monatsTargets = targets.Where(t => t.Item2 == e.Periode).ToArray();
					var totalMonth = monatsTargets.Sum(t => t.Item3);
					// The rounding residue restarts at zero each month and is passed through Round
					// across that month's targets.
					return monatsTargets.Select(t => new T
					{
						Betrag = Round(t.Item3 / totalMonth * e.Betrag, ref abberation),
						KostenartId = umlage.Umlagenkostenart.Id,
						KostenstelleId = t.Item1,
						KostenträgerId = e.KostenträgerId,
						Periode = t.Item2,
						Text = string.Format("Umlage: {0} ({1:P2} von {2})", umlage.Name, t.Item3 / totalMonth, umlage.Quelle),
						Quelle = Quelle,
					});
				})
				.Concat(ebvs.Select(e => new T
				{
					Betrag = -e.Betrag,
					KostenartId = umlage.Umlagenkostenart.Id,
					KostenstelleId = umlage.Quelle.Id,
					KostenträgerId = e.KostenträgerId,
					Periode = e.Periode.Value,
					Text = "Umlage: " + umlage.Name,
					Quelle = Quelle,
				}));
		}

		public static IEnumerable<T> GetBuchungen(KStKTrUmlage umlage, IQueryable<T> source, int? month = null)
		{
			if(umlage == null)
				throw new ArgumentNullException(nameof(umlage));
			// Allocations distributed by staff capacity have no key and must use the capacity
			// overload.
			if(umlage.Verteilungsschlüssel == null)
				throw new InvalidOperationException("Diese Methode kann nicht zur Berechnung von Kostenstelle-zu-Kostenträger-Umlagen verwendet werden, die nach Personalkapazitäten verteilt werden.");
			CheckMonth(month, umlage);
			CheckUmlageBasisType(umlage);
			var targets = UmlageCalculator.GetTargets(umlage);
			return GetBuchungen(umlage, source, targets, month);
		}

		public static IEnumerable<T> GetBuchungen(KStKTrUmlage umlage, IQueryable<T> source, IQueryable<Kostenstellenkapazität> kapazitäten, int? month = null, BasisType? basisType = null, short? basisYear = null, int? monthFrom = null, int? monthUntil = null)
		{
			if(umlage == null)
				throw new ArgumentNullException(nameof(umlage));
			CheckUmlageBasisType(umlage);
			// A single month serves as both bounds when none are given, e.g. month 4 alone yields
			// months 4 to 4.
			var targets = UmlageCalculator.GetTargets(umlage, kapazitäten, basisType, basisYear, monthFrom ?? month, monthUntil ?? month);
			return GetBuchungen(umlage, source, targets, month);
		}
	}
}
