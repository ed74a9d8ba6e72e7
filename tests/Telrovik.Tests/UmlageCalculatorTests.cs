/*
 * Checks how UmlageCalculator<T>.GetBuchungen turns an allocation and an in-memory query of
 * bookings into new bookings. Small static builders create master data and bookings with both
 * navigation properties and Ids set, and every Ist booking is dated March 2024. Most tests sum the
 * result grouped by Kostenstelle, Kostenträger or Kostenart. The recurring rule is that targets
 * receive shares of the source's amount by weight, while the source gets the same total negated.
 * Other tests pin down argument checks, excluded targets, the rounding remainder and cost objects
 * marked as internal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Controlling.Umlagen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	/// <summary>
	/// UmlageCalculator on bookings held in memory: how an allocation spreads the amounts of its
	/// source and relieves the source by the same amount.
	/// </summary>
	public class UmlageCalculatorTests
	{
		/// <summary>
		/// Period of every booking built by Ist; the month argument 3 passed to GetBuchungen
		/// matches it, and the first test expects every result to be dated on it.
		/// </summary>
		private static readonly DateTime März = new DateTime(2024, 3, 1);

		/// <summary>
		/// Kostenart given to the KSt-KSt, KSt-KTr, project and variable allocations; the first
		/// test expects every resulting booking to carry its Id.
		/// </summary>
		private static readonly Kostenart Umlagenkostenart = new Kostenart { Id = 900, Nummer = "900", Name = "Umlage" };

		private static Kostenstelle KSt(int id) => new Kostenstelle { Id = id, Nummer = id.ToString(), Name = "KSt " + id };

		/// <summary>
		/// Tests mark a cost object as internal with a Bemerkung beginning "[intern]". KSt-KSt
		/// results drop such cost objects, and KSt-KTr allocations do not spread them.
		/// </summary>
		private static Kostenträger KTr(int id, string bemerkung = null) => new Kostenträger { Id = id, Nummer = id.ToString(), Name = "KTr " + id, Bemerkung = bemerkung };

		private static Kostenart KA(int id) => new Kostenart { Id = id, Nummer = id.ToString(), Name = "KA " + id };

		/// <summary>
		/// Fills both the navigation properties and the foreign-key Ids, because the assertions
		/// filter on the Ids. A missing Kostenart defaults to KA(1), while a missing Kostenträger
		/// or project leaves its Id null.
		/// </summary>
		private static TBuchung Buchung<TBuchung>(Kostenstelle kostenstelle, decimal betrag, DateTime periode, Kostenart kostenart = null, Kostenträger kostenträger = null, Projekt projekt = null)
			where TBuchung : Buchung, new()
		{
			kostenart = kostenart ?? KA(1);
			return new TBuchung
			{
				Kostenstelle = kostenstelle,
				KostenstelleId = kostenstelle.Id,
				Kostenart = kostenart,
				KostenartId = kostenart.Id,
				Kostenträger = kostenträger,
				KostenträgerId = kostenträger?.Id,
				Projekt = projekt,
				ProjektId = projekt?.Id,
				Betrag = betrag,
				Periode = periode,
			};
		}

		/// <summary>
		/// Shortcut for Ist bookings in March 2024, the only period the Ist tests use.
		/// </summary>
		private static Istbuchung Ist(Kostenstelle kostenstelle, decimal betrag, Kostenart kostenart = null, Kostenträger kostenträger = null, Projekt projekt = null) =>
			Buchung<Istbuchung>(kostenstelle, betrag, März, kostenart, kostenträger, projekt);

		/// <summary>
		/// Each tuple is a target Kostenstelle Id and its weight, and a share is the weight over
		/// the sum of weights. For example, (2, 1m), (3, 3m) gives Kostenstelle 2 a quarter and
		/// Kostenstelle 3 three quarters.
		/// </summary>
		private static KStKStUmlage KStKStUmlage(Kostenstelle quelle, params (int Ziel, decimal Wert)[] schlüssel) => new KStKStUmlage
		{
			Name = "KSt-Umlage",
			BasisType = BasisType.Ist,
			BasisYear = 2024,
			Quelle = quelle,
			QuelleId = quelle.Id,
			Umlagenkostenart = Umlagenkostenart,
			Verteilungsschlüssel = new Kostenstellenschlüssel { Schlüsselwerte = schlüssel.Select(s => new Kostenstellenwert { ZielId = s.Ziel, Wert = s.Wert }).ToList() },
		};

		/// <summary>
		/// Kostenarten starts empty. The remainder test shows that a booking on KA(1) is still
		/// spread while the list is empty; the Kostenarten test adds one entry to restrict which
		/// bookings are spread.
		/// </summary>
		private static KStKTrUmlage KStKTrUmlage(Kostenstelle quelle, BasisType basisType, params (int Ziel, decimal Wert)[] schlüssel) => new KStKTrUmlage
		{
			Name = "KTr-Umlage",
			BasisType = basisType,
			BasisYear = 2024,
			Quelle = quelle,
			QuelleId = quelle.Id,
			Umlagenkostenart = Umlagenkostenart,
			Kostenarten = new List<Kostenart>(),
			Verteilungsschlüssel = new Kostenträgerschlüssel { Schlüsselwerte = schlüssel.Select(s => new Kostenträgerwert { ZielId = s.Ziel, Wert = s.Wert }).ToList() },
		};

		/// <summary>
		/// Yields 0 when nothing matches, so a sum alone cannot tell a missing booking from a zero
		/// one; that is why some tests add DoesNotContain.
		/// </summary>
		private static decimal Sum(IEnumerable<Buchung> buchungen, Func<Buchung, bool> predicate) => buchungen.Where(predicate).Sum(b => b.Betrag);

		[Fact]
		public void KStKSt_SpreadsSourceByKeyShares_AndRelievesSourceBySameAmount()
		{
			var quelle = KSt(1);
			var ktr = KTr(10);
			var umlage = KStKStUmlage(quelle, (2, 1m), (3, 3m));
			// Only the first two bookings are on the source; the 1000 already on Kostenstelle 2
			// must not appear in the result. Each source booking is split on its own and keeps its
			// Kostenträger: 400 gives 100 and 300, and 80 gives 20 and 60.
			var source = new[] { Ist(quelle, 400m, kostenträger: ktr), Ist(quelle, 80m), Ist(KSt(2), 1000m) }.AsQueryable();

			// The empty array excludes no target, and 3 is the month. An Ist allocation needs a
			// month, as the argument test shows.
			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, new int[0], 3).ToList();

			Assert.Equal(100m, Sum(result, b => b.KostenstelleId == 2 && b.KostenträgerId == 10));
			Assert.Equal(300m, Sum(result, b => b.KostenstelleId == 3 && b.KostenträgerId == 10));
			Assert.Equal(20m, Sum(result, b => b.KostenstelleId == 2 && b.KostenträgerId == null));
			Assert.Equal(60m, Sum(result, b => b.KostenstelleId == 3 && b.KostenträgerId == null));
			// The source is relieved per Kostenträger by exactly what was spread from it, so each
			// group of source bookings sums to zero across the result.
			Assert.Equal(-400m, Sum(result, b => b.KostenstelleId == 1 && b.KostenträgerId == 10));
			Assert.Equal(-80m, Sum(result, b => b.KostenstelleId == 1 && b.KostenträgerId == null));
			Assert.All(result, b => Assert.Equal(Umlagenkostenart.Id, b.KostenartId));
			// Quelle on each result is the text "Umlage", not the allocation's name "KSt-Umlage".
			Assert.All(result, b => Assert.Equal("Umlage", b.Quelle));
			Assert.All(result, b => Assert.Equal(März, b.Periode));
		}

		[Fact]
		public void KStKSt_ExcludedTargetsGetNothing_AndInternalCostObjectsLoseTheirCostObject()
		{
			var quelle = KSt(1);
			var umlage = KStKStUmlage(quelle, (2, 1m), (3, 1m), (4, 2m));
			// Target 4 carries half of the weight but is excluded at the call. The 60 is therefore
			// split over the remaining weights 1 and 1, giving 30 each rather than 15.
			var source = new[] { Ist(quelle, 60m, kostenträger: KTr(11, "[intern] Verwaltung")) }.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, new[] { 4 }, 3).ToList();

			Assert.DoesNotContain(result, b => b.KostenstelleId == 4);
			Assert.Equal(30m, Sum(result, b => b.KostenstelleId == 2));
			Assert.Equal(30m, Sum(result, b => b.KostenstelleId == 3));
			Assert.Equal(-60m, Sum(result, b => b.KostenstelleId == 1));
			// The source's Kostenträger is internal, so neither the target bookings nor the relief
			// on Kostenstelle 1 keep a Kostenträger.
			Assert.All(result, b => Assert.Null(b.KostenträgerId));
		}

		[Fact]
		public void KStKSt_NothingIsBooked_WhenSourceNetsToZeroOrKeyHasNoWeight()
		{
			var quelle = KSt(1);
			// The two bookings net to zero, so there is nothing to spread.
			var nettingSource = new[] { Ist(quelle, 50m), Ist(quelle, -50m) }.AsQueryable();
			var source = new[] { Ist(quelle, 50m) }.AsQueryable();

			// Three ways to an empty result: a source that nets to zero, a key whose only weight
			// is 0, and a key whose only target is excluded.
			Assert.Empty(UmlageCalculator<Istbuchung>.GetBuchungen(KStKStUmlage(quelle, (2, 1m)), nettingSource, new int[0], 3));
			Assert.Empty(UmlageCalculator<Istbuchung>.GetBuchungen(KStKStUmlage(quelle, (2, 0m)), source, new int[0], 3));
			Assert.Empty(UmlageCalculator<Istbuchung>.GetBuchungen(KStKStUmlage(quelle, (2, 1m)), source, new[] { 2 }, 3));
		}

		[Fact]
		public void Month_AndBasisType_MustFitTheAllocation()
		{
			var quelle = KSt(1);
			var source = new[] { Ist(quelle, 50m) }.AsQueryable();
			var istUmlage = KStKStUmlage(quelle, (2, 1m));
			var planUmlage = KStKStUmlage(quelle, (2, 1m));
			// Same key and source, but based on plan data.
			planUmlage.BasisType = BasisType.Plan;

			// In order: an Ist allocation without a month, a month of 13, a plan allocation given
			// a month, and a plan allocation run over Ist bookings. Each case throws a different
			// exception type.
			Assert.Throws<ArgumentNullException>(() => UmlageCalculator<Istbuchung>.GetBuchungen(istUmlage, source, new int[0]));
			Assert.Throws<ArgumentOutOfRangeException>(() => UmlageCalculator<Istbuchung>.GetBuchungen(istUmlage, source, new int[0], 13));
			Assert.Throws<ArgumentException>(() => UmlageCalculator<Planbuchung>.GetBuchungen(planUmlage, new Planbuchung[0].AsQueryable(), new int[0], 3));
			Assert.Throws<InvalidOperationException>(() => UmlageCalculator<Istbuchung>.GetBuchungen(planUmlage, source, new int[0]));
		}

		[Fact]
		public void KStKTr_CarriesRoundingRemainder_SoRoundedSharesAddUpToTheSum()
		{
			var quelle = KSt(1);
			// Three equal weights on 100 give 33.333… each, which sums to only 99.99 when rounded
			// to cents. The remainder is carried on, so one share becomes 33.34. This overload
			// takes no exclusion list.
			var umlage = KStKTrUmlage(quelle, BasisType.Ist, (20, 1m), (21, 1m), (22, 1m));
			var source = new[] { Ist(quelle, 100m, kostenträger: KTr(10)) }.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, 3).ToList();

			var targets = result.Where(b => b.KostenträgerId != 10).ToList();
			Assert.Equal(3, targets.Count);
			Assert.All(targets, b => Assert.Contains(b.Betrag, new[] { 33.33m, 33.34m }));
			Assert.Equal(100m, targets.Sum(b => b.Betrag));
			// The source's cost object 10 is relieved by the full 100.
			Assert.Equal(-100m, Sum(result, b => b.KostenträgerId == 10));
			// Moving amounts between cost objects keeps the Kostenstelle, so every booking, target
			// or relief, stays on Kostenstelle 1.
			Assert.All(result, b => Assert.Equal(quelle.Id, b.KostenstelleId));
		}

		[Fact]
		public void KStKTr_SpreadsOnlyListedKostenarten_AndLeavesInternalCostObjectsAlone()
		{
			var quelle = KSt(1);
			var material = KA(5);
			var umlage = KStKTrUmlage(quelle, BasisType.Ist, (20, 1m));
			// With material listed, only bookings on Kostenart 5 are spread; the 70 on Kostenart 6
			// stays where it is.
			umlage.Kostenarten.Add(material);
			// The third booking is on material but on an internal cost object, so it is neither
			// spread nor relieved. Kostenträger 20 therefore gets 40, not 65.
			var source = new[]
			{
				Ist(quelle, 40m, material),
				Ist(quelle, 70m, KA(6)),
				Ist(quelle, 25m, material, KTr(11, "[intern]")),
			}.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, 3).ToList();

			Assert.Equal(40m, Sum(result, b => b.KostenträgerId == 20));
			// The relief lands on the source bookings, which have no cost object.
			Assert.Equal(-40m, Sum(result, b => b.KostenträgerId == null));
			Assert.DoesNotContain(result, b => b.KostenträgerId == 11);
		}

		[Fact]
		public void Plan_WholeYearBookings_AreBookedOnFirstOfJanuaryAsWholeYear()
		{
			var quelle = KSt(1);
			var umlage = KStKTrUmlage(quelle, BasisType.Plan, (20, 1m));
			// Both plan bookings are dated July, and only the first is marked as covering the
			// whole year.
			var jahr = Buchung<Planbuchung>(quelle, 1200m, new DateTime(2024, 7, 1));
			jahr.IsEntireYear = true;
			var monat = Buchung<Planbuchung>(quelle, 30m, new DateTime(2024, 7, 1));

			// Plan allocations are called without a month.
			var result = UmlageCalculator<Planbuchung>.GetBuchungen(umlage, new[] { jahr, monat }.AsQueryable()).ToList();

			Assert.Equal(1200m, result.Where(b => b.KostenträgerId == 20 && b.IsEntireYear).Sum(b => b.Betrag));
			// Whole-year results are dated 1 January whatever period the source had, while the
			// monthly 30 stays in July. With the reliefs included, the whole result sums to 0.
			Assert.All(result.Where(b => b.IsEntireYear), b => Assert.Equal(new DateTime(2024, 1, 1), b.Periode));
			Assert.Equal(30m, result.Where(b => b.KostenträgerId == 20 && !b.IsEntireYear && b.Periode == new DateTime(2024, 7, 1)).Sum(b => b.Betrag));
			Assert.Equal(0m, result.Sum(b => b.Betrag));
		}

		[Fact]
		public void KTrKTr_MovesAmountsToTargetCostObjects_KeepingKostenartAndKostenstelle()
		{
			var kst = KSt(1);
			var quelle = KTr(10);
			var personal = KA(1);
			var material = KA(2);
			// No Umlagenkostenart is set, because a move between cost objects keeps each booking's
			// own Kostenart. Weights 3 and 1 send three quarters to cost object 20 and one quarter
			// to 30.
			var umlage = new KTrKTrUmlage
			{
				Name = "KTr-KTr",
				BasisType = BasisType.Ist,
				BasisYear = 2024,
				Quelle = quelle,
				QuelleId = quelle.Id,
				Verteilungsschlüssel = new Kostenträgerschlüssel { Schlüsselwerte = new List<Kostenträgerwert> { new Kostenträgerwert { ZielId = 20, Wert = 3m }, new Kostenträgerwert { ZielId = 30, Wert = 1m } } },
			};
			// Only bookings on cost object 10 are moved: 80 on personal gives 60 and 20, and 20 on
			// material gives 15 and 5. The 500 on cost object 40 is ignored.
			var source = new[] { Ist(kst, 80m, personal, quelle), Ist(kst, 20m, material, quelle), Ist(kst, 500m, personal, KTr(40)) }.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, 3).ToList();

			Assert.Equal(60m, Sum(result, b => b.KostenträgerId == 20 && b.KostenartId == 1));
			Assert.Equal(15m, Sum(result, b => b.KostenträgerId == 20 && b.KostenartId == 2));
			Assert.Equal(20m, Sum(result, b => b.KostenträgerId == 30 && b.KostenartId == 1));
			Assert.Equal(5m, Sum(result, b => b.KostenträgerId == 30 && b.KostenartId == 2));
			Assert.Equal(-100m, Sum(result, b => b.KostenträgerId == 10));
			Assert.DoesNotContain(result, b => b.KostenträgerId == 40);
			Assert.All(result, b => Assert.Equal(kst.Id, b.KostenstelleId));
		}

		[Fact]
		public void ProjektKSt_RelievesProjectPerKostenstelle_AndBooksTheTotalOnTheTarget()
		{
			var projekt = new Projekt { Id = 7, Nummer = "P7", Name = "Projekt" };
			var ziel = KSt(9);
			// A project allocation has a single Ziel Kostenstelle instead of a key.
			var umlage = new ProjektKStUmlage
			{
				Name = "Projekt-Umlage",
				BasisType = BasisType.Ist,
				BasisYear = 2024,
				Quelle = projekt,
				QuelleId = projekt.Id,
				Ziel = ziel,
				ZielId = ziel.Id,
				Umlagenkostenart = Umlagenkostenart,
			};
			// The project has bookings on two Kostenstellen; the 999 without the project is
			// ignored.
			var source = new[] { Ist(KSt(1), 50m, projekt: projekt), Ist(KSt(2), 70m, projekt: projekt), Ist(KSt(2), 999m) }.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, 3).ToList();

			// Each Kostenstelle is relieved by its own project amount, and the target receives the
			// total 50 + 70 = 120. Every result keeps the project.
			Assert.Equal(-50m, Sum(result, b => b.KostenstelleId == 1));
			Assert.Equal(-70m, Sum(result, b => b.KostenstelleId == 2));
			Assert.Equal(120m, Sum(result, b => b.KostenstelleId == 9));
			Assert.All(result, b => Assert.Equal(projekt.Id, b.ProjektId));
		}

		[Fact]
		public void VariableKStKSt_SpreadsByOtherKostenstellensConsumptionOfTheKostenarten()
		{
			var quelle = KSt(1);
			var strom = KA(7);
			// There is no key; the weights come from how much each other Kostenstelle booked on
			// the listed Kostenarten.
			var umlage = new VariableKStKStUmlage
			{
				Name = "Strom",
				BasisType = BasisType.Ist,
				BasisYear = 2024,
				Quelle = quelle,
				QuelleId = quelle.Id,
				Umlagenkostenart = Umlagenkostenart,
				Kostenarten = new List<Kostenart> { strom },
			};
			// The source's own 120 is on an unlisted Kostenart and is still spread and relieved in
			// full. Kostenstellen 2 and 3 used 10 and 30 of strom, so they get 120 × 1/4 = 30 and
			// 120 × 3/4 = 90. Kostenstelle 4 used only an unlisted Kostenart and Kostenstelle 5 is
			// excluded, so neither gets a share nor adds to the weights.
			var source = new[]
			{
				Ist(quelle, 120m, KA(5)),
				Ist(KSt(2), 10m, strom),
				Ist(KSt(3), 30m, strom),
				Ist(KSt(4), 50m, KA(8)),
				Ist(KSt(5), 40m, strom),
			}.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, new[] { 5 }, 3).ToList();

			Assert.Equal(30m, Sum(result, b => b.KostenstelleId == 2));
			Assert.Equal(90m, Sum(result, b => b.KostenstelleId == 3));
			Assert.Equal(-120m, Sum(result, b => b.KostenstelleId == 1));
			Assert.DoesNotContain(result, b => b.KostenstelleId == 4 || b.KostenstelleId == 5);
		}

		[Fact]
		public void Gehalt_SpreadsByCapacity_SkippingGroupsThatNetToZero_AndLeavingExcludedCostObjectsOut()
		{
			var quelle = KSt(1);
			var ausgeschlossen = KTr(20);
			// Builds a capacity of one full-time Ist block for 2024 on the given Kostenstelle,
			// distributed to the given cost object.
			Kostenstellenkapazität Kapazität(Kostenstelle kostenstelle, Kostenträger kostenträger)
			{
				var block = new Teilzeitblock { BasisType = BasisType.Ist, Beginn = new DateTime(2024, 1, 1), Teilzeit = 1m, Kategorie = new Personalkategorie { Verteilung = 1m }, Person = new Person() };
				// The block's person lists this block as its only period.
				block.Person.Zeiträume = new List<TeilzeitblockBase> { block };
				return new Kostenstellenkapazität
				{
					Kostenstelle = kostenstelle,
					KostenstelleId = kostenstelle.Id,
					Year = 2024,
					Anteil = new Fraction(1, 1),
					Teilzeitblock = block,
					Verteilungen = new List<Kapazitätsverteilung> { new Kapazitätsverteilung { Kostenträger = kostenträger, KostenträgerId = kostenträger.Id, Anteil = new Fraction(1, 2) } },
				};
			}
			// Cost object 20 is excluded from the allocation; the lists of excluded Kostenstellen
			// and projects are left empty.
			var umlage = new Gehaltsumlage
			{
				Name = "Gehalt",
				BasisType = BasisType.Ist,
				BasisYear = 2024,
				Quelle = quelle,
				QuelleId = quelle.Id,
				AdministrativeKostenart = KA(50),
				ProduktiveKostenart = KA(51),
				AusgeschlosseneKostenstellen = new List<Kostenstelle>(),
				AusgeschlosseneKostenträger = new List<Kostenträger> { ausgeschlossen },
				AusgeschlosseneProjekte = new List<Projekt>(),
			};
			// Kostenstelle 2's capacity goes only to the excluded cost object, and Kostenstelle
			// 3's goes to an internal one.
			var kapazitäten = new[] { Kapazität(KSt(2), ausgeschlossen), Kapazität(KSt(3), KTr(21, "[intern]")) }.AsQueryable();
			// Cost object 10 carries 100, cost object 11 nets to zero, and the 60 has no cost
			// object.
			var source = new[] { Ist(quelle, 100m, kostenträger: KTr(10)), Ist(quelle, 50m, kostenträger: KTr(11)), Ist(quelle, -50m, kostenträger: KTr(11)), Ist(quelle, 60m) }.AsQueryable();

			var result = UmlageCalculator<Istbuchung>.GetBuchungen(umlage, source, kapazitäten, 3).ToList();

			// With Kostenstelle 2 out, all of cost object 10's 100 goes to Kostenstelle 3 under
			// the same cost object, and is relieved on the source.
			Assert.Equal(100m, Sum(result, b => b.KostenstelleId == 3 && b.KostenträgerId == 10));
			Assert.Equal(-100m, Sum(result, b => b.KostenstelleId == 1 && b.KostenträgerId == 10));
			// The 60 without a cost object lands on Kostenstelle 3 under its capacity's cost
			// object 21, even though that one is internal. Cost object 11 nets to zero and yields
			// nothing.
			Assert.Equal(60m, Sum(result, b => b.KostenstelleId == 3 && b.KostenträgerId == 21));
			Assert.DoesNotContain(result, b => b.KostenstelleId == 2 || b.KostenträgerId == 11);
		}
	}
}
