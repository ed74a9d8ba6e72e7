using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using Telrovik.Archives.Windream;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Xunit;

namespace Telrovik.Tests
{
    /// <summary>
    /// The Windream archive through ArchiveUtils.GetArchive, on the windream stand-in (stubs/Windream):
    /// the server is a folder holding .schema.xml, the documents and their attribute files (*.wm).
    /// </summary>
    public class WindreamArchiveTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own server folder, and
        /// Dispose removes it.
        /// </summary>
        private readonly string server = Path.Combine(Path.GetTempPath(), "telrovik-windream-" + Guid.NewGuid().ToString("N"));
        private readonly DocumentStore documentStore = new DocumentStore();

        public WindreamArchiveTests()
        {
            Directory.CreateDirectory(server);
            // Object type 4 is the invoice type that GetRechnungConfiguration must report.
            new XElement("Windream",
                Attribute("szBelegnummer", "String", 20),
                Attribute("dateBelegdatum", "Date"),
                Attribute("szKreditor", "String", 40),
                Attribute("decBetrag", "Currency"),
                ObjectType(3, "Beleg", "szBelegnummer", "dateBelegdatum"),
                ObjectType(4, "Eingangsrechnung", "szBelegnummer", "dateBelegdatum", "szKreditor", "decBetrag"))
                .Save(Path.Combine(server, ".schema.xml"));

            // Two receipts with the same number in different years, and three invoices.
            PutDocument(@"\Belege\2023\B-100.pdf", "Beleg", new DateTime(2023, 5, 2), "Beleg 2023", ("szBelegnummer", "B-100"), ("dateBelegdatum", "2023-05-02"));
            // Same number as the earlier year's receipt. Beleg has IncludeYear set, so the year of
            // the booking has to choose between the two.
            PutDocument(@"\Belege\2024\B-100.pdf", "Beleg", new DateTime(2024, 3, 4), "Beleg 2024", ("szBelegnummer", "B-100"), ("dateBelegdatum", "2024-03-04"));
            PutDocument(@"\Rechnungen\R-1.pdf", "Eingangsrechnung", new DateTime(2024, 1, 20, 8, 0, 0), "R-1", ("szBelegnummer", "R-1"), ("dateBelegdatum", "2024-01-18"), ("szKreditor", "Alpha GmbH"), ("decBetrag", "100.00"));
            // R-3 is written before R-2 but created after it, so the expected order R-2, R-3
            // follows the Created time, not the write order. Its negative amount must parse too.
            PutDocument(@"\Rechnungen\R-3.pdf", "Eingangsrechnung", new DateTime(2024, 3, 1, 9, 30, 0), "R-3", ("szBelegnummer", "R-3"), ("dateBelegdatum", "2024-02-27"), ("szKreditor", "Gamma KG"), ("decBetrag", "-12.50"));
            PutDocument(@"\Rechnungen\R-2.pdf", "Eingangsrechnung", new DateTime(2024, 2, 15, 10, 0, 0), "R-2", ("szBelegnummer", "R-2"), ("dateBelegdatum", "2024-02-14"), ("szKreditor", "Beta AG"), ("decBetrag", "2499.99"));
        }

        public void Dispose()
        {
            documentStore.Dispose();
            Directory.Delete(server, true);
        }

        private static XElement Attribute(string name, string type, int length = 0) =>
            new XElement("Attribute", new XAttribute("Name", name), new XAttribute("Type", type), new XAttribute("Length", length));

        private static XElement ObjectType(int id, string name, params string[] attributes) =>
            new XElement("ObjectType", new XAttribute("Id", id), new XAttribute("Name", name), attributes.Select(a => new XElement("Attribute", new XAttribute("Name", a))));

        private void PutDocument(string path, string objectType, DateTime created, string content, params (string Name, string Value)[] values)
        {
            // Archive paths use backslashes with a leading one. That backslash is trimmed because
            // a rooted second part would make Path.Combine drop the server folder on Windows.
            var file = Path.Combine(server, path.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            new XElement("Object",
                new XAttribute("Type", objectType),
                new XAttribute("Created", created.ToString("s")),
                values.Select(v => new XElement("Value", new XAttribute("Name", v.Name), v.Value)))
                .Save(file + ".wm");
        }

        private WindreamArchiveConfiguration CreateConfiguration() => new WindreamArchiveConfiguration
        {
            ServerName = server,
            Identity = new WindreamArchiveConfiguration.UserIdentity { ServerName = server, Domain = "TELROVIK", User = "archiv", Password = "geheim" },
            DocumentTypes = new List<WindreamDocumentType>
            {
                new WindreamBelegDocumentType
                {
                    // Must match the object type name in the schema.
                    Name = "Beleg",
                    Prefix = "B",
                    IncludeYear = true,
                    Fields = { [WindreamSearchField.Belegnummer] = "szBelegnummer", [WindreamSearchField.Belegdatum] = "dateBelegdatum" }
                },
                new WindreamRechnungDocumentType
                {
                    Name = "Eingangsrechnung",
                    Prefix = "R",
                    Fields =
                    {
                        [WindreamSearchField.Belegnummer] = "szBelegnummer",
                        [WindreamSearchField.Belegdatum] = "dateBelegdatum",
                        [WindreamSearchField.KreditorName] = "szKreditor",
                        [WindreamSearchField.Betrag] = "decBetrag"
                    }
                }
            }
        };

        /// <summary>
        /// The configuration goes through Archive.config like the server reads it.
        /// </summary>
        private IArchive GetArchive()
        {
            // The configuration is written and read back before use, so its file round trip is
            // tested as well.
            var path = Path.Combine(server, ".Archive.config");
            ArchiveConfiguration.SaveConfiguration(path, CreateConfiguration());
            return ArchiveUtils.GetArchive(ArchiveConfiguration.GetConfiguration(path), documentStore);
        }

        [Fact]
        public void GetData_FindsTheArchivedDocumentOfTheBooking()
        {
            var archive = GetArchive();
            Assert.IsType<WindreamArchive>(archive);

            // Belegdatum and Periode both fall in the later year, so the later receipt is
            // expected.
            var data = archive.GetData(new Istbuchung { Belegnummer = "B-100", Belegdatum = new DateTime(2024, 3, 4), Periode = new DateTime(2024, 3, 1) });

            var document = Assert.IsType<DocumentArchiveData>(data);
            Assert.Equal("B-100.pdf", document.FileName);
            using (var reader = new StreamReader(documentStore.GetDocument(document.Token)))
                Assert.Equal("Beleg 2024", reader.ReadToEnd());
        }

        [Fact]
        public void GetData_WithoutArchivedDocument_Throws()
        {
            var archive = GetArchive();

            // No receipt B-100 exists in the Periode's year, and no Belegdatum is given.
            Assert.Throws<ArchiveDocumentNotFoundException>(() => archive.GetData(new Istbuchung { Belegnummer = "B-100", Periode = new DateTime(2022, 1, 1) }));
        }

        [Fact]
        public void GetRechnungen_ReadsTheInvoicesArchivedSinceTheDate()
        {
            var archive = GetArchive();

            // R-1 was created before the since date and is left out.
            var rechnungen = archive.GetRechnungen(new DateTime(2024, 2, 1)).ToList();

            Assert.Equal(new[] { "R-2", "R-3" }, rechnungen.Select(r => r.Rechnung.Sequenznummer));
            var r2 = rechnungen[0].Rechnung;
            Assert.Equal("Beta AG", r2.Name);
            Assert.Equal(2499.99m, r2.Betrag);
            // The schema has no currency field, so the currency is not read from the archive.
            Assert.Equal("EUR", r2.Währung);
            // Rechnungsdatum comes from the date attribute, CreatedAt from the Created time. They
            // differ by a day, so a mix-up would show.
            Assert.Equal(new DateTime(2024, 2, 14), r2.Rechnungsdatum);
            Assert.Equal(new DateTime(2024, 2, 15, 10, 0, 0), r2.CreatedAt);
            Assert.Equal(-12.50m, rechnungen[1].Rechnung.Betrag);
            Assert.False(rechnungen[0].HasPaymentData);

            // The archive data of an imported invoice leads back to its document.
            var document = Assert.IsType<DocumentArchiveData>(archive.Deserialize(r2.ArchiveData));
            Assert.Equal("R-2.pdf", document.FileName);
            using (var reader = new StreamReader(documentStore.GetDocument(document.Token)))
                Assert.Equal("R-2", reader.ReadToEnd());

            // The Windream agent gets the invoice object type and the field mapping from the server.
            var configuration = Assert.IsType<WindreamRechnungConfigurationData>(archive.GetRechnungConfiguration());
            Assert.Equal(4, configuration.RechnungDocumentTypeId);
            Assert.Equal("szKreditor", configuration.PropertyMapping["Name"]);
            // The keys follow the order of the Fields mapping in the configuration.
            Assert.Equal(new[] { "Sequenznummer", "Rechnungsdatum", "Name", "Betrag" }, configuration.PropertyMapping.Keys);
        }

    }
}
