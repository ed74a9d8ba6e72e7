/*
 * Stands in for a bookkeeping backend: it writes invoices as plain-text files into the configured
 * folder and answers creditor, account and payment-setting lookups from fixed in-memory sample
 * data. WriteRechnung rejects invoices dated in the future before touching the disk and converts
 * amounts with an optional exchange rate. FindKreditors builds one predicate per search term and
 * selected field, then OR-combines them into a single expression tree that runs over the in-memory
 * list. The two sample lists are materialized once per instance and can be replaced through their
 * setters.
 */
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Business;
using Telrovik.Finance.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Finance.DummyClient
{
	[DisplayName("Dummy")]
	public class FiBuDummyClient : FiBuClient<FiBuDummyConfiguration>
	{
		/// <summary>
		/// ToArray runs the iterator once at construction, so every lookup sees the same Konto
		/// instances rather than new objects on each enumeration.
		/// </summary>
		public IEnumerable<Konto> AllKontos { get; set; } = GetAllKontos().ToArray(); // allow override for test cases

		public IEnumerable<Kreditor> AllKreditors { get; set; } = GetAllKreditors().ToArray(); // allow override for test cases

		public FiBuDummyClient(FiBuDummyConfiguration configuration)
			: base(configuration)
		{ }

		/// <summary>
		/// Writes one file per invoice, named after its Sequenznummer; File.CreateText overwrites
		/// an existing file of that name, so sending the same invoice again replaces its earlier
		/// output.
		/// </summary>
		public override void WriteRechnung(Rechnung rechnung, decimal? exchangeRate)
		{
			// Divides by the rate, so the rate is read as foreign units per euro: 110 with rate
			// 1.1 gives 100.00. A null amount becomes 0 when a rate is given, but stays null and
			// prints as empty when none is.
			decimal? BetragToEuro(decimal? betrag)
			{
				if (!exchangeRate.HasValue)
					return betrag;
				return Math.Round((betrag ?? 0) / exchangeRate.Value, 2, MidpointRounding.AwayFromZero);
			}

			// Checked before the folder or file is created, so a rejected invoice leaves nothing
			// on disk; the ArgumentException is wrapped so callers receive a PostFailedException.
			if (rechnung.Rechnungsdatum > DateTime.Now)
				throw new PostFailedException(new ArgumentException("Das Rechnungsdatum liegt in der Zukunft."));

			// Does nothing when the folder already exists and otherwise also creates any missing
			// parent folders.
			Directory.CreateDirectory(Configuration.FolderPath);
			using (StreamWriter outputFile = File.CreateText(Path.Combine(Configuration.FolderPath, rechnung.Sequenznummer + ".txt")))
			{
				outputFile.WriteLine($"AnFiBuÜbermittelt: {rechnung.AnFiBuÜbermittelt}");
				outputFile.WriteLine($"Sequenznummer: {rechnung.Sequenznummer}");
				outputFile.WriteLine($"Name: {rechnung.Name}");
				outputFile.WriteLine($"IdentNr: {rechnung.IdentNr}");
				outputFile.WriteLine($"Betrag: {BetragToEuro(rechnung.Betrag)}");
				outputFile.WriteLine($"Währung: {rechnung.Währung}");
				outputFile.WriteLine($"Rechnungsnummer: {rechnung.Rechnungsnummer}");
				outputFile.WriteLine($"Rechnungsdatum: {rechnung.Rechnungsdatum}");
				outputFile.WriteLine($"Buchungstext: {rechnung.Buchungstext}");
				outputFile.WriteLine($"Rechnungsverantwortlicher: {rechnung.VerantwortlicherId}");
				outputFile.WriteLine($"Notiz: {rechnung.Notiz}");
				outputFile.WriteLine($"IBAN: {rechnung.IBAN}");
				outputFile.WriteLine($"BIC: {rechnung.BIC}");
				outputFile.WriteLine($"ExternerZahlungsdienstleister: {rechnung.ExternerZahlungsdienstleister}");
				outputFile.WriteLine($"Zahlungsfrist: {rechnung.Zahlungsfrist}");
				outputFile.WriteLine($"Tags: {string.Join(", ", rechnung.Tags.Select(t => t.Name))}");
				outputFile.WriteLine($"Prüfung: {rechnung.PrüfungId}");
				outputFile.WriteLine($"RückstellungPerson: {rechnung.RückstellungPersonId}");
				outputFile.WriteLine($"RückstellungDatum: {rechnung.RückstellungDatum}");
				outputFile.WriteLine($"RückstellungFrist: {rechnung.RückstellungFrist}");
				outputFile.WriteLine($"RückstellungKommentar: {rechnung.RückstellungKommentar}");
				outputFile.WriteLine($"RejectedBy: {rechnung.RejectedById}");
				outputFile.WriteLine($"RejectedAt: {rechnung.RejectedAt}");
				outputFile.WriteLine($"RejectedComment: {rechnung.RejectedComment}");
				outputFile.WriteLine($"IsNetto: {rechnung.IsNetto}");

				// Each element writes its own header line, so an empty collection writes nothing
				// at all for that section.
				foreach (Skontogrenze skontogrenze in rechnung.Skontogrenzen)
				{
					outputFile.WriteLine($"Skontogrenze:");
					outputFile.WriteLine($"- Tage: {skontogrenze.Tage}");
					outputFile.WriteLine($"- SkontoProzent: {skontogrenze.SkontoProzent}");
				}

				foreach (Prüfung prüfung in rechnung.PastPrüfungen)
				{
					outputFile.WriteLine($"PastPrüfung:");
					outputFile.WriteLine($"- Id: {prüfung.Id}");
					outputFile.WriteLine($"- Name: {prüfung.Name}");
				}

				foreach (Aufteilung aufteilung in rechnung.Aufteilungen)
				{
					outputFile.WriteLine("Aufteilung:");
					outputFile.WriteLine($"- Buchungstext: {aufteilung.Buchungstext}");
					outputFile.WriteLine($"- Steuerschlüssel: {aufteilung.SteuerschlüsselId}");
					outputFile.WriteLine($"- Betrag: {BetragToEuro(aufteilung.Betrag)}");
					outputFile.WriteLine($"- Kostenart: {aufteilung.KostenartId}");
					outputFile.WriteLine($"- Kostenstelle: {aufteilung.KostenstelleId}");
					outputFile.WriteLine($"- Kostenträger: {aufteilung.KostenträgerId}");
					outputFile.WriteLine($"- Projekt: {aufteilung.ProjektId}");
					outputFile.WriteLine($"- Verantwortlicher: {aufteilung.VerantwortlicherId}");
					outputFile.WriteLine($"- Tags: {string.Join(", ", aufteilung.Tags.Select(t => t.Name))}");
					outputFile.WriteLine($"- Notiz: {aufteilung.Notiz}");
				}
			}
		}

		/// <summary>
		/// Returns the default, null for a class, when no Kreditor has this IdentNr.
		/// </summary>
		public override Kreditor GetKreditor(int identNr)
		{
			return AllKreditors.FirstOrDefault(k => k.IdentNr == identNr);
		}

		public override IEnumerable<Kreditor> FindKreditors(IEnumerable<string> searchTerms, KreditorSearchField searchFields)
		{
			IEnumerable<Kreditor> queryResult = AllKreditors;

			// Each term adds one predicate for each flag set in searchFields: with terms "bas" and
			// "wien" and only Ort set, two predicates result, and Kreditors 2 and 3 match.
			var filterExpressions = new List<Expression<Func<Kreditor, bool>>>();
			foreach (var searchTerm in searchTerms)
			{
				var searchTermToLower = searchTerm.ToLower();

				if (searchFields.HasFlag(KreditorSearchField.IdentNr))
					filterExpressions.Add(k => k.IdentNr.ToString().ToLower().Contains(searchTermToLower));

				if (searchFields.HasFlag(KreditorSearchField.Name))
					filterExpressions.Add(k => k.Name.ToLower().Contains(searchTermToLower));

				if (searchFields.HasFlag(KreditorSearchField.Straße))
					filterExpressions.Add(k => k.Straße.ToLower().Contains(searchTermToLower));

				if (searchFields.HasFlag(KreditorSearchField.PLZ))
					filterExpressions.Add(k => k.PLZ.ToLower().Contains(searchTermToLower));

				if (searchFields.HasFlag(KreditorSearchField.Ort))
					filterExpressions.Add(k => k.Ort.ToLower().Contains(searchTermToLower));

				if (searchFields.HasFlag(KreditorSearchField.Land))
					filterExpressions.Add(k => k.Land.ToLower().Contains(searchTermToLower));
			}

			// The predicates are OR-ed, so a Kreditor matches if any term appears in any chosen
			// field; with no terms or no flags the list is empty and every Kreditor is returned.
			// AsQueryable over the in-memory list compiles and runs the tree locally.
			return queryResult.AsQueryable().Where(OrFilterExpressions(filterExpressions));
		}

		public override IEnumerable<Konto> FindKontos(int identNr)
		{
			// Negative numbers throw, while an unknown non-negative number just yields an empty
			// sequence; 123456 yields two accounts.
			if (identNr < 0)
				throw new ArgumentOutOfRangeException("Identnummern dürfen nicht negativ sein.");

			return AllKontos.Where(k => k.Ident == identNr);
		}

		private static IEnumerable<Kreditor> GetAllKreditors()
		{
			yield return new Kreditor() { IdentNr = 100, Name = "Beispielkreditor 1", Straße = "Musterstraße 5", PLZ = "12345", Ort = "Musterstadt", Land = "Deutschland" };
			yield return new Kreditor() { IdentNr = 200, Name = "Beispielkreditor 2", Straße = "Beispielweg 18", PLZ = "4059", Ort = "Basel", Land = "Schweiz" };
			yield return new Kreditor() { IdentNr = 300, Name = "Beispielkreditor 3", Straße = "Hafenpromenade 3a", PLZ = "2333", Ort = "Wien", Land = "Österreich" };
			yield return new Kreditor() { IdentNr = 99, Name = "Nicht ermittelbar", Straße = @"Nicht-Ermittelbare-Str. 99", PLZ = "99999", Ort = "Im Nirgendwo", Land = "Irgendwo" };
		}

		private static IEnumerable<Konto> GetAllKontos()
		{
			yield return new Konto() { Ident = 100, BIC = "AARBDE5W600", IBAN = "DE81281798540591283450" };
			yield return new Konto() { Ident = 123456, BIC = "GENODEF1KEV", IBAN = "DE31556941144606307081" };
			yield return new Konto() { Ident = 123456, BIC = "RABODEFFDIR", IBAN = "DE88114628033589351551" };
			yield return new Konto() { Ident = 234567, BIC = "GABLDE71XXX", IBAN = "DE61097788383510125903" };
			yield return new Konto() { Ident = 234567, BIC = "NOLADE21HAL", IBAN = "DE72318813243950644576" };
			yield return new Konto() { Ident = 234567, BIC = "GABLDE71XXX", IBAN = "DE61097788383510125903" };
			yield return new Konto() { Ident = 234567, BIC = "NOLADE21SES", IBAN = "DE18092214891431331553", IsPreferred = true };
		}

		public override bool TryGetInternalPaymentSetting(int identNr, out bool value)
		{
			// The result depends only on divisibility: 8 gives true with value true, 6 gives true
			// with value false, 5 gives false with value false.
			value = (identNr % 4) == 0;
			return (identNr % 2) == 0;
		}

		/// <summary>
		/// Builds one lambda equal to e1 || e2 || … over the first expression's parameter; the
		/// later lambdas are invoked with that parameter instead of having their bodies merged,
		/// because each has its own parameter object.
		/// </summary>
		private static Expression<Func<T, bool>> OrFilterExpressions<T>(IEnumerable<Expression<Func<T, bool>>> filterExpressions)
		{
			Expression<Func<T, bool>> firstExpression = filterExpressions.FirstOrDefault();

			// No predicates means no filter, so the result accepts every element.
			if (firstExpression == null)
				return _ => true;

			Expression body = firstExpression.Body;
			var firstParameters = firstExpression.Parameters.ToArray();
			foreach (var filterExpression in filterExpressions.Skip(1))
			{
				var invocation = Expression.Invoke(filterExpression, firstParameters);
				body = Expression.OrElse(body, invocation);
			}

			return Expression.Lambda<Func<T, bool>>(body, firstParameters);
		}
	}
}
