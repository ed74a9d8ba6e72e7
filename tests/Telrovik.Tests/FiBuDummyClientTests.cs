/*
 * Checks that the dummy FiBu client writes an invoice into the configured folder as a text file
 * named after its Sequenznummer, with amounts converted by the rate it is given. Each test
 * instance gets its own temporary folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.DummyClient;
using Xunit;

namespace Telrovik.Tests
{
	public class FiBuDummyClientTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-fibu-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		[Fact]
		public void WriteRechnung_WritesInvoiceAsTextFileInFolder()
		{
			// A Betrag of 110 in USD and one Aufteilung of the same 110 let both the total and the
			// split line be checked after conversion.
			var rechnung = new Rechnung
			{
				Sequenznummer = "2024-0001",
				Name = "Beispielkreditor 1",
				IdentNr = 100,
				Betrag = 110m,
				Währung = "USD",
				Rechnungsnummer = "RE-4711",
				Rechnungsdatum = new DateTime(2024, 1, 15),
				Buchungstext = "Büromaterial",
				Tags = new HashSet<Tag> { new Tag { Name = "Büro" } },
				Skontogrenzen = new List<Skontogrenze>(),
				PastPrüfungen = new List<Prüfung>(),
				Aufteilungen = new List<Aufteilung> { new Aufteilung { Buchungstext = "Papier", Betrag = 110m, Tags = new HashSet<Tag>() } },
			};
			var client = new FiBuDummyClient(new FiBuDummyConfiguration { FolderPath = folder });

			client.WriteRechnung(rechnung, 1.1m);

			// Amounts are converted to euro with the rate: 110 USD at 1.1 give 100.
			var lines = File.ReadAllLines(Path.Combine(folder, "2024-0001.txt"));
			// Assert.Contains compares whole lines, so each field must stand alone on its own line
			// as "Key: value".
			Assert.Contains("Sequenznummer: 2024-0001", lines);
			Assert.Contains("Name: Beispielkreditor 1", lines);
			Assert.Contains("IdentNr: 100", lines);
			Assert.Contains("Betrag: 100", lines);
			Assert.Contains("Rechnungsnummer: RE-4711", lines);
			Assert.Contains("Tags: Büro", lines);
			Assert.Contains("Aufteilung:", lines);
			// Lines of an Aufteilung start with "- ", which tells its Betrag apart from the
			// invoice's own "Betrag: 100" line.
			Assert.Contains("- Buchungstext: Papier", lines);
			Assert.Contains("- Betrag: 100", lines);
		}
	}
}
