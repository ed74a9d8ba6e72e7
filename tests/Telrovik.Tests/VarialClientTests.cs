/*
 * Tests the finance client's reads against a PostgreSQL database and its invoice postings against
 * a local import server. The database is rebuilt once from a schema script and filled with rows
 * for two companies. Because the build runs in a static field initializer, all tests share one
 * connection string and the same data. Reads are expected to keep to company 100 from the
 * configuration. The posting test writes a configuration file, runs the server on a free port, and
 * reads back the XML files the server stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Npgsql;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Finance.TransferObjects;
using Telrovik.Finance.Varial;
using Xunit;

namespace Telrovik.Tests
{
	/// <summary>
	/// Varial's reads on its tables in PostgreSQL (stubs/Oracle.ManagedDataAccess/Varial.sql, .ci/run starts the
	/// cluster) through the Oracle stand-in, with made data of two companies; its postings on the stand-in for its
	/// import web service (stubs/VarialImportServer).
	/// </summary>
	public class VarialClientTests
	{
		/// <summary>
		/// Holds only the server part of the connection string; the database name is appended
		/// separately, so the setup can first connect to the postgres maintenance database.
		/// </summary>
		private const string Server = "Host=127.0.0.1;Port=5432;Username=telrovik;Password=telrovik;";
		/// <summary>
		/// The static initializer runs CreateDatabase once, before the class is first used, so
		/// every test works on the same freshly built data.
		/// </summary>
		private static readonly string ConnectionString = CreateDatabase();

		private static string CreateDatabase()
		{
			using (var connection = new NpgsqlConnection(Server + "Database=postgres"))
			{
				connection.Open();
				// Dropping first removes a database left by an earlier run. Both the drop and the
				// create run from the maintenance database, because PostgreSQL cannot drop the
				// database a connection is using.
				new NpgsqlCommand("DROP DATABASE IF EXISTS telrovik_varial_test", connection).ExecuteNonQuery();
				new NpgsqlCommand("CREATE DATABASE telrovik_varial_test", connection).ExecuteNonQuery();
			}
			var connectionString = Server + "Database=telrovik_varial_test";
			using (var connection = new NpgsqlConnection(connectionString))
			{
				connection.Open();
				// The schema script is read from the test output directory and run as one command.
				new NpgsqlCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Varial.sql")), connection).ExecuteNonQuery();
				// Binds the arguments by position as @p0, @p1, …, sending null as DBNull.Value so
				// that it arrives as SQL NULL.
				void Insert(string sql, params object[] values)
				{
					var command = new NpgsqlCommand(sql, connection);
					for (var i = 0; i < values.Length; i++)
						command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
					command.ExecuteNonQuery();
				}
				// Company ids 1 and 2 carry the codes 100 and 200; the client is configured for
				// 100.
				Insert("INSERT INTO VARIAL.COMPANY_T VALUES (@p0, @p1), (@p2, @p3)", 1L, "100", 2L, "200");
				// Account 4711 in both companies; 4720 twice in company 100 (ambiguous).
				foreach (var (id, company, code) in new[] { (10L, 1L, "4711"), (11L, 2L, "4711"), (12L, 1L, "4720"), (13L, 1L, "4720") })
					Insert("INSERT INTO VARIAL.PERSONALACCOUNT_T VALUES (@p0, @p1, NULL, @p2, 'F', 1)", id, company, code);
				// Account 10 gets one bank row valid from a year ago with no end and one that
				// ended yesterday. Account 11, which belongs to company 200, gets one more row.
				var now = DateTime.Now;
				Insert("INSERT INTO VARIAL.PERSACCBANKADR_T VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 10L, "DE02120300000000202051", "BYLADEM1001", "T", now.AddYears(-1), null);
				Insert("INSERT INTO VARIAL.PERSACCBANKADR_T VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 10L, "DE88100900001234567892", "BEVODEBBXXX", "F", null, now.AddDays(-1));
				Insert("INSERT INTO VARIAL.PERSACCBANKADR_T VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", 11L, "DE75512108001245126199", "SOGEDEFFXXX", "T", null, null);
				// Supplier rows are keyed by company code and account code: 4711 exists in both
				// companies, and 4712 only in company 100.
				Insert("INSERT INTO BANK.CC_VENDORS VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", "100", "4711", "Muster GmbH", "Hauptstraße 1", "10115", "Berlin", "DE");
				Insert("INSERT INTO BANK.CC_VENDORS VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", "100", "4712", "Beispiel AG", "Ring 2", "80331", "München", "DE");
				Insert("INSERT INTO BANK.CC_VENDORS VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", "200", "4711", "Muster KG", "Weg 3", "20095", "Hamburg", "DE");
			}
			return connectionString;
		}

		/// <summary>
		/// Configured for company 100 with invalidated bank rows excluded; the read tests rely on
		/// both settings.
		/// </summary>
		private static VarialClient CreateClient() => new VarialClient(new VarialConfiguration
		{
			OracleConnectionString = ConnectionString,
			VarialNamespace = "VARIAL",
			BankNamespace = "BANK",
			CompanyId = "100",
			BankExcludeInvalidated = true,
			WebserviceURL = "http://localhost/VarialImport",
		});

		[Fact]
		public void Reads_KreditorsKontosAndPaymentSettingOfTheCompany()
		{
			var client = CreateClient();

			// The search term differs in case from the stored name and still matches exactly one
			// supplier. The supplier of company 200 that matches the same text is left out.
			var kreditor = Assert.Single(client.FindKreditors(new[] { "mUSTER" }, KreditorSearchField.Name));
			Assert.Equal((4711, "Muster GmbH", "Hauptstraße 1", "10115", "Berlin", "DE"), (kreditor.IdentNr, kreditor.Name, kreditor.Straße, kreditor.PLZ, kreditor.Ort, kreditor.Land));
			Assert.Equal("Beispiel AG", client.GetKreditor(4712).Name);
			// An account code with no supplier row gives null.
			Assert.Null(client.GetKreditor(4713));

			// The bank row that expired yesterday and the other company's account are left out.
			var konto = Assert.Single(client.FindKontos(4711));
			Assert.Equal((4711, "DE02120300000000202051", "BYLADEM1001", true), (konto.Ident, konto.IBAN, konto.BIC, konto.IsPreferred));

			Assert.True(client.TryGetInternalPaymentSetting(4711, out var value));
			Assert.True(value);
		}

		[Fact]
		public void TryGetInternalPaymentSetting_AmbiguousAccount_IsNotFound()
		{
			// Two top-level accounts 4720 in the company: the code is ambiguous.
			Assert.False(CreateClient().TryGetInternalPaymentSetting(4720, out _));
		}

		[Fact]
		public void WriteRechnung_InvoiceAndCreditNote_AreKeptByTheImportService()
		{
			// A unique folder per run, removed in the finally block.
			var folder = Path.Combine(Path.GetTempPath(), "telrovik-varial-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var port = ServerTests.GetFreePort();
			// bin\FiBu.config as README writes it, read as the server reads it (FiBuManager).
			var config = Path.Combine(folder, "FiBu.config");
			// The credentials and port must match those given to the server below. xsi:type makes
			// the deserializer build the configuration subclass that the client's cast needs.
			File.WriteAllText(config, "<FiBuConfiguration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"VarialConfiguration\">" +
				$"<OracleConnectionString>{ConnectionString}</OracleConnectionString><WebserviceURL>http://127.0.0.1:{port}/</WebserviceURL>" +
				"<WebserviceUser>telrovik</WebserviceUser><WebservicePassword>geheim</WebservicePassword><CompanyId>100</CompanyId>" +
				"<DocumentType>ER</DocumentType><GutschriftDocumentType>GS</GutschriftDocumentType><BankNamespace>BANK</BankNamespace><VarialNamespace>VARIAL</VarialNamespace></FiBuConfiguration>");
			// Each invoice has a single split carrying its full amount.
			Rechnung Rechnung(string nummer, decimal betrag) => new Rechnung
			{
				Sequenznummer = "2024-" + nummer, IdentNr = 4711, Name = "Muster GmbH", Betrag = betrag, Währung = "EUR", Rechnungsnummer = nummer,
				Rechnungsdatum = new DateTime(2024, 3, 15), Buchungstext = "Büromaterial",
				Aufteilungen = new List<Aufteilung> { new Aufteilung { Betrag = betrag, Kostenart = new Kostenart { Nummer = "4800" } } },
			};
			try
			{
				// The server is disposed before the files are read, so both postings have finished
				// when the assertions run.
				using (new VarialImportServer.Server(folder, port, "telrovik", "geheim"))
				{
					var client = new VarialClient((VarialConfiguration)FiBuConfiguration.GetConfiguration(config));
					client.WriteRechnung(Rechnung("RE-1", 119m), null);
					// A negative amount is posted as a credit note.
					client.WriteRechnung(Rechnung("GS-1", -23.8m), null);
				}

				var serializer = new XmlSerializer(typeof(SingleTransactionType));
				// The server stores the transactions as 1.xml and 2.xml in arrival order. The
				// Select is lazy, so each later enumeration reads the files again.
				var headers = new[] { "1.xml", "2.xml" }.Select(f =>
				{
					using (var reader = File.OpenText(Path.Combine(folder, f)))
						return ((SingleTransactionType)serializer.Deserialize(reader)).Invoice.Header;
				});
				// The credit note keeps its own document type and is stored with the positive
				// amount 23.8.
				Assert.Equal(new[] { ("RE-1", InvoiceHeaderTypeInvoiceType.TTE_INVOICE, "ER", 119m), ("GS-1", InvoiceHeaderTypeInvoiceType.TTE_CREDIT_NOTE, "GS", 23.8m) },
					headers.Select(h => (h.ReferenceNumber, h.InvoiceType, h.DocumentType, h.AmountForeignCurrency)));
				// The payee's town is the supplier's (4711 of company 100).
				Assert.All(headers, h => Assert.Equal("Berlin", h.CompanyData.Town));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
