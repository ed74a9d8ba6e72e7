/*
 * Runs the archive layer end to end against two test servers that keep their documents as files in
 * a temporary folder: D3Server.Server over its own protocol and D3OneServer.Server over HTTPS.
 * Each class seeds the same three documents by writing their files directly, and removes server
 * and folder in Dispose. Archives are always obtained by saving a configuration to Archive.config,
 * reading it back and passing it to ArchiveUtils.GetArchive. The tests then call GetData, SetData,
 * ImportRechnungslauf or GetRechnungen and check the result by reading back the files the server
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Telrovik.Archives.Common;
using Telrovik.Archives.D3;
using Telrovik.Archives.D3One;
using Telrovik.Archives.Store;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using weldavik.telroVikInterop;
using Xunit;

namespace Telrovik.Tests
{
    /// <summary>
    /// The d.3 archive through ArchiveUtils.GetArchive, over weldavik.Common.D3.Remote's ApiConnector, on the d.3 stand-in
    /// (stubs/D3Server) that the test starts on a free port of this machine: its archive is a folder
    /// holding each document's file and its attributes (&lt;doc_id&gt;.d3).
    /// </summary>
    public class D3ArchiveTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per instance; xUnit creates a new instance for each test, so tests never
        /// share documents or the next document id.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-d3-" + Guid.NewGuid().ToString("N"));
        private readonly D3Server.Server server;

        public D3ArchiveTests()
        {
            Directory.CreateDirectory(folder);
            // Port 0 lets the server take a free port, read back through server.EndPoint; the user
            // and password given here must match those in CreateConfiguration.
            server = new D3Server.Server(folder, 0, "telrovik", "geheim");

            // Two receipts with the same number in different years, and an invoice.
            PutDocument("P000001", ("doc_type_short", "BELG"), ("doc_field[1]", "B-100"), ("doc_field[50]", "02.05.2023"));
            PutDocument("P000002", ("doc_type_short", "BELG"), ("doc_field[1]", "B-100"), ("doc_field[50]", "04.03.2024"));
            PutDocument("P000003", ("doc_type_short", "ERE"), ("doc_field[1]", "R-7"), ("doc_field[50]", "15.03.2024"));
        }

        /// <summary>
        /// Stops the server before deleting the folder whose files it serves.
        /// </summary>
        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The document's file holds just its id, and its .d3 file is an XML Document element with
        /// one Attribute element per name and value, names such as doc_field[1] and doc_type_short
        /// that the archive reads and writes.
        /// </summary>
        private void PutDocument(string id, params (string Name, string Value)[] attributes)
        {
            File.WriteAllText(Path.Combine(folder, id + ".pdf"), id);
            new XElement("Document", attributes.Select(a => new XElement("Attribute", new XAttribute("Name", a.Name), a.Value)))
                .Save(Path.Combine(folder, id + ".d3"));
        }

        /// <summary>
        /// Reads a document's attributes back from its .d3 file into a name-to-value map, to check
        /// what the archive wrote.
        /// </summary>
        private Dictionary<string, string> Attributes(string id) =>
            XElement.Load(Path.Combine(folder, id + ".d3")).Elements("Attribute").ToDictionary(a => (string)a.Attribute("Name"), a => a.Value);

        /// <summary>
        /// Each SearchField maps to a field number that shows on the server as doc_field[n], so
        /// Belegnummer 1 and Belegdatum 50 match the seeded attributes; the multi-value Beträge 71
        /// shows as doc_field_array_71[i]. FixedValues supply doc_type_short, which
        /// ImportRechnungslauf writes as RLAU onto the new document.
        /// </summary>
        private D3ArchiveConfiguration CreateConfiguration() => new D3ArchiveConfiguration
        {
            Host = server.EndPoint.Address.ToString(),
            Port = server.EndPoint.Port,
            Archive = "T",
            User = "telrovik",
            Password = "geheim",
            CodePage = 65001,
            IncludeYear = true,
            DocumentTypes =
            {
                new BelegDocumentType
                {
                    // The prefixes are the first letters of the seeded Belegnummern B-100 and R-7.
                    Prefix = "B",
                    Fields = new Dictionary<SearchField, int> { [SearchField.Belegnummer] = 1, [SearchField.Belegdatum] = 50 },
                    FixedValues = new Dictionary<SearchField, string> { [SearchField.DokumentTypKurz] = "BELG" },
                },
                new RechnungDocumentType
                {
                    Prefix = "R",
                    Fields = new Dictionary<SearchField, int>
                    {
                        [SearchField.Belegnummer] = 1, [SearchField.KreditorName] = 2, [SearchField.Discriminator] = 3,
                        [SearchField.Belegdatum] = 50, [SearchField.Betrag] = 70, [SearchField.Beträge] = 71,
                    },
                    FixedValues = new Dictionary<SearchField, string> { [SearchField.DokumentTypKurz] = "ERE" },
                },
                new RechnungslaufDocumentType
                {
                    Fields = new Dictionary<SearchField, int> { [SearchField.Belegnummer] = 1 },
                    FixedValues = new Dictionary<SearchField, string> { [SearchField.DokumentTypKurz] = "RLAU" },
                },
            },
        };

        /// <summary>
        /// The configuration goes through Archive.config like the server reads it.
        /// </summary>
        private IArchive GetArchive(D3ArchiveConfiguration configuration)
        {
            var path = Path.Combine(folder, "Archive.config");
            ArchiveConfiguration.SaveConfiguration(path, configuration);
            return ArchiveUtils.GetArchive(ArchiveConfiguration.GetConfiguration(path), new DocumentStore());
        }

        /// <summary>
        /// Shared with D3OneArchiveTests. Betrag is negative, making it a credit note, and the
        /// Aufteilungen are out of id order with id 3 deleted, so SetData's ordering and its
        /// dropping of deleted ones show in its output.
        /// </summary>
        internal static Rechnung CreateRechnung(object archiveData) => new Rechnung
        {
            Sequenznummer = "R-7",
            Rechnungsdatum = new DateTime(2024, 3, 15),
            Name = "Müller GmbH",
            Betrag = -120.50m,
            ArchiveData = archiveData,
            Aufteilungen = new List<Aufteilung> { new Aufteilung { Id = 2, Betrag = -20.50m }, new Aufteilung { Id = 1, Betrag = -100m }, new Aufteilung { Id = 3, Betrag = 5m, IsDeleted = true } },
        };

        [Fact]
        public void GetData_FindsTheDocumentOfTheBookingInItsYear()
        {
            var archive = GetArchive(CreateConfiguration());
            Assert.IsType<D3Archive>(archive);

            // Both receipts carry B-100; with IncludeYear the Belegdatum in 2024 selects P000002
            // and not P000001 from 2023.
            var data = archive.GetData(new Istbuchung { Belegnummer = "B-100", Belegdatum = new DateTime(2024, 3, 4), Periode = new DateTime(2024, 3, 1) });

            Assert.Equal(new[] { "P000002" }, Assert.IsType<D3ArchiveData>(data).DocumentIds);
            // Without Belegdatum and with Periode in 2022 no receipt matches, and GetData throws
            // rather than returning empty data.
            Assert.Throws<ArchiveDocumentNotFoundException>(() => archive.GetData(new Istbuchung { Belegnummer = "B-100", Periode = new DateTime(2022, 1, 1) }));
        }

        /// <summary>
        /// Without archive data the invoice's document is found by its Sequenznummer; a credit note's
        /// amount goes unsigned beside the Discriminator, the Aufteilungen in the order of their ids.
        /// </summary>
        [Fact]
        public void SetData_WritesTheInvoiceToItsDocument()
        {
            var archive = GetArchive(CreateConfiguration());

            // With null ArchiveData the document is looked up by Sequenznummer R-7, which only
            // P000003 carries.
            archive.SetData(CreateRechnung(null));

            var attributes = Attributes("P000003");
            Assert.Equal("Müller GmbH", attributes["doc_field[2]"]);
            Assert.Equal("Gutschrift", attributes["doc_field[3]"]);
            // -120.50 is written unsigned as 120.50, with "Gutschrift" in field 3 marking the
            // credit note.
            Assert.Equal("120.50", attributes["doc_field[70]"]);
            // Aufteilungen are numbered from 1 in id order, so id 1's -100 comes before id 2's
            // -20.50, and the deleted id 3 gets no entry.
            Assert.Equal("-100", attributes["doc_field_array_71[1]"]);
            Assert.Equal("-20.50", attributes["doc_field_array_71[2]"]);
            Assert.False(attributes.ContainsKey("doc_field_array_71[3]"));
            // The type's fixed doc_type_short is still ERE after the write.
            Assert.Equal("ERE", attributes["doc_type_short"]);
        }

        [Fact]
        public void ImportRechnungslauf_FilesTheRunAndLinksItToTheInvoice()
        {
            var archive = GetArchive(CreateConfiguration());
            var path = Path.Combine(folder, "lauf.txt");
            File.WriteAllText(path, "Rechnungslauf R-7");

            // ArchiveData holds the invoice's document ids; P000003 is the document the run is
            // linked to.
            archive.ImportRechnungslauf(CreateRechnung(new[] { "P000003" }), path);

            // The server numbers the new document after the three seeded ones and keeps the
            // uploaded file's .txt extension.
            Assert.Equal("Rechnungslauf R-7", File.ReadAllText(Path.Combine(folder, "P000004.txt")));
            var attributes = Attributes("P000004");
            Assert.Equal("RLAU", attributes["doc_type_short"]);
            Assert.Equal("Rechnungslauf", attributes["doc_filename"]);
            // Field 1 of the run carries the invoice's Sequenznummer, and the parent's .d3 gets a
            // Link element whose Child is the new document.
            Assert.Equal("R-7", attributes["doc_field[1]"]);
            Assert.Equal("P000004", (string)XElement.Load(Path.Combine(folder, "P000003.d3")).Element("Link").Attribute("Child"));

            // A document the archive doesn't hold can't be linked: the d.3 server's code of LinkDocuments is reported.
            var exception = Assert.Throws<D3ArchiveException>(() => archive.ImportRechnungslauf(CreateRechnung(new[] { "P000099" }), path));
            Assert.StartsWith("Ungültiges Verknüpfungspaar", exception.Message);
        }

        /// <summary>
        /// The client's "Archivdokument öffnen" through weldavik.telroVikInterop's Interop on a document that D3Archive filed: the viewer
        /// stand-in gets the downloaded file in its temp folder and WB.DAT with the document's attributes.
        /// </summary>
        [Fact]
        public void ShowDocument_HandsTheViewerTheFiledDocument()
        {
            var path = Path.Combine(folder, "lauf.txt");
            File.WriteAllText(path, "Rechnungslauf R-7");
            // Files the run as P000004 first, so there is a document with a known file for the
            // viewer to open.
            GetArchive(CreateConfiguration()).ImportRechnungslauf(CreateRechnung(new[] { "P000003" }), path);
            // dview.App's GetTempPath gives the folder the viewer downloads into, from which the
            // path of the downloaded file is predicted.
            var viewerFile = Path.Combine(new dview.App().GetTempPath(), "P000004.txt");
            File.Delete(viewerFile); // the viewer's temp folder is this machine's: an earlier run may have left it

            // Interop connects with the same host, port, archive and credentials as the archive
            // configuration.
            var interop = new Interop(server.EndPoint.Address.ToString(), server.EndPoint.Port, "T", "telrovik", "geheim", "");
            interop.ShowDocument("P000004");
            var handle = interop.ShowDocument("P000004"); // opened again: the first opening's file is still in the viewer's temp folder

            // The handle exposes the viewer's temp folder, which must be the folder the file was
            // found in.
            Assert.Equal(viewerFile, Path.Combine(handle.dview.TempPath, "P000004.txt"));
            Assert.Equal("Rechnungslauf R-7", File.ReadAllText(viewerFile));
            // WB.DAT lies in a telroVikInterop folder under the temp path and is read as code page
            // 1252.
            var wbDat = File.ReadAllText(Path.Combine(Path.GetTempPath(), "telroVikInterop", "WB.DAT"), Encoding.GetEncoding(1252));
            Assert.Contains("\u0001Feld 1\u0001\u0002d3-Status", wbDat);
            Assert.Contains(viewerFile + "\u0001P000004\u0001RLAU\u0001Fr\u0001\u0001\u0001\u0001\u0001R-7\u0001F", wbDat);
            // Removes the file again, since the viewer's temp folder outlives the test folder.
            File.Delete(viewerFile);
        }
    }

    /// <summary>
    /// The d.3 one archive through ArchiveUtils.GetArchive, over HTTPS with HAL+JSON, on the d.3 one stand-in
    /// (stubs/D3OneServer) that the test starts on a free port of this machine with localhost.pfx; the archive
    /// skips the check of that certificate by its own setting SslSkipCertCheck.
    /// </summary>
    public class D3OneArchiveTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-d3one-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One store for the whole test: GetArchive hands it to the archive, GetData's token is
        /// resolved through it, and Dispose releases it.
        /// </summary>
        private readonly DocumentStore documentStore = new DocumentStore();
        private readonly D3OneServer.Server server;

        public D3OneArchiveTests()
        {
            Directory.CreateDirectory(folder);
            // Builds the propertyFields of a category: each field's id doubles as its display
            // name, with a data type and a maximum length of 40.
            JArray Fields(params (string Id, string DataType)[] fields) =>
                new JArray(fields.Select(f => new JObject { ["id"] = f.Id, ["displayName"] = f.Id, ["dataType"] = f.DataType, ["maxLength"] = 40 }));
            // The repository description the server reads: its id and apiKey must match what
            // GetArchive configures, and each category lists the property ids the configuration
            // maps its fields to.
            File.WriteAllText(Path.Combine(folder, ".repository.json"), new JObject
            {
                ["id"] = "R1",
                ["apiKey"] = "schluessel",
                ["source"] = "telrovik",
                ["objectDefinitions"] = new JArray(
                    new JObject { ["id"] = "BELG", ["propertyFields"] = Fields(("1", "STRING"), ("50", "DATE")) },
                    new JObject { ["id"] = "ERE", ["propertyFields"] = Fields(("1", "STRING"), ("2", "STRING"), ("3", "STRING"), ("50", "DATE"), ("70", "MONEY")) },
                    new JObject { ["id"] = "RLAU", ["propertyFields"] = Fields(("1", "STRING"), ("9", "STRING")) }),
            }.ToString());
            // Port 0 gives a free port; the certificate is loaded from localhost.pfx in the test
            // output folder.
            server = new D3OneServer.Server(folder, 0, new System.Security.Cryptography.X509Certificates.X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx"), ""));

            // Two receipts with the same number in different years, and an invoice.
            PutDocument("P000001", "BELG", "B-100.pdf", ("1", "B-100"), ("50", "2023-05-02"));
            PutDocument("P000002", "BELG", "B-100.pdf", ("1", "B-100"), ("50", "2024-03-04"));
            PutDocument("P000003", "ERE", "R-7.pdf", ("1", "R-7"), ("50", "2024-03-15"));
        }

        public void Dispose()
        {
            server.Dispose();
            documentStore.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each document is its file, holding just its id, and a JSON file with its category,
        /// original filename, a creation time and the property values keyed by property id; dates
        /// are written as yyyy-MM-dd.
        /// </summary>
        private void PutDocument(string id, string category, string fileName, params (string Id, string Value)[] properties)
        {
            File.WriteAllText(Path.Combine(folder, id + ".pdf"), id);
            File.WriteAllText(Path.Combine(folder, id + ".json"), new JObject
            {
                ["category"] = category,
                ["filename"] = fileName,
                ["created"] = "2024-04-01T08:00:00+02:00",
                ["properties"] = new JObject(properties.Select(p => new JProperty(p.Id, p.Value))),
            }.ToString());
        }

        /// <summary>
        /// Reads back a document's JSON to check what the archive wrote.
        /// </summary>
        private JObject Document(string id) => JObject.Parse(File.ReadAllText(Path.Combine(folder, id + ".json")));

        /// <summary>
        /// apiKey defaults to the repository's key; WrongApiKey_IsReportedAsConfigurationError
        /// passes another.
        /// </summary>
        private IArchive GetArchive(string apiKey = "schluessel")
        {
            var path = Path.Combine(folder, "Archive.config");
            // Host carries the port after a colon; each category's Fields map a Field to a
            // property id, and RLAU's ParentId property 9 is where ImportRechnungslauf stores the
            // invoice's document id.
            ArchiveConfiguration.SaveConfiguration(path, new D3OneArchiveConfiguration
            {
                Host = server.EndPoint.Address + ":" + server.EndPoint.Port,
                ApiKey = apiKey,
                Repository = "R1",
                SslSkipCertCheck = true,
                Categories = new List<Category>
                {
                    new BelegCategory { Id = "BELG", Prefix = "B", Fields = { [Field.Belegnummer] = "1", [Field.Belegdatum] = "50" } },
                    new RechnungCategory
                    {
                        Id = "ERE",
                        Prefix = "R",
                        Fields = { [Field.Belegnummer] = "1", [Field.KreditorName] = "2", [Field.Discriminator] = "3", [Field.Belegdatum] = "50", [Field.Betrag] = "70" },
                    },
                    new RechnungslaufCategory { Id = "RLAU", Fields = { [Field.Belegnummer] = "1", [Field.ParentId] = "9" } },
                },
            });
            return ArchiveUtils.GetArchive(ArchiveConfiguration.GetConfiguration(path), documentStore);
        }

        [Fact]
        public void GetData_FetchesTheDocumentOfTheBooking()
        {
            var archive = GetArchive();
            Assert.IsType<D3OneArchive>(archive);

            // Unlike D3Archive, the result carries the document's filename and a token for its
            // content in the DocumentStore rather than document ids.
            var data = Assert.IsType<DocumentArchiveData>(archive.GetData(new Istbuchung { Belegnummer = "B-100", Belegdatum = new DateTime(2024, 3, 4), Periode = new DateTime(2024, 3, 1) }));

            Assert.Equal("B-100.pdf", data.FileName);
            // The content is P000002, since PutDocument writes each id into its file; P000001 has
            // the same number in 2023.
            using (var reader = new StreamReader(documentStore.GetDocument(data.Token)))
                Assert.Equal("P000002", reader.ReadToEnd());
            // With Belegdatum and Periode in 2022 neither receipt matches.
            Assert.Throws<ArchiveDocumentNotFoundException>(() => archive.GetData(new Istbuchung { Belegnummer = "B-100", Belegdatum = new DateTime(2022, 1, 1), Periode = new DateTime(2022, 1, 1) }));
        }

        /// <summary>
        /// Without archive data the invoice's document is found by its Sequenznummer and Rechnungsdatum; a credit
        /// note's amount goes unsigned beside the Discriminator.
        /// </summary>
        [Fact]
        public void SetData_WritesTheInvoiceToItsDocument()
        {
            var archive = GetArchive();

            archive.SetData(D3ArchiveTests.CreateRechnung(null));

            var properties = Document("P000003")["properties"];
            Assert.Equal("Müller GmbH", (string)properties["2"]);
            Assert.Equal("Gutschrift", (string)properties["3"]);
            // -120.50 arrives unsigned as 120.50; the Aufteilungen have no property in this
            // configuration and are not checked.
            Assert.Equal("120.50", (string)properties["70"]);
        }

        [Fact]
        public void ImportRechnungslauf_UploadsTheRunAsDocumentOfTheInvoice()
        {
            var archive = GetArchive();
            var path = Path.Combine(folder, "lauf.txt");
            File.WriteAllText(path, "Rechnungslauf R-7");

            archive.ImportRechnungslauf(D3ArchiveTests.CreateRechnung(new[] { "P000003" }), path);

            // The server gives the next id, P000004, and keeps the uploaded file's .txt extension.
            Assert.Equal("Rechnungslauf R-7", File.ReadAllText(Path.Combine(folder, "P000004.txt")));
            var document = Document("P000004");
            Assert.Equal("RLAU", (string)document["category"]);
            Assert.Equal("R-7", (string)document["properties"]["1"]);
            // Instead of a link, the run records the invoice's document id P000003 in property 9,
            // the ParentId field.
            Assert.Equal("P000003", (string)document["properties"]["9"]);
        }

        [Fact]
        public void WrongApiKey_IsReportedAsConfigurationError()
        {
            // The refusal surfaces inside a TargetInvocationException, the wrapper .NET puts
            // around an exception thrown by a member invoked through reflection, so the message is
            // read from InnerException.
            var exception = Assert.Throws<System.Reflection.TargetInvocationException>(() => GetArchive("falsch"));

            Assert.Contains("Die Anmeldung am Archiv wurde verweigert.", exception.InnerException.Message);
        }

        /// <summary>
        /// The server's import of invoices: those created after the date, oldest first, not those before.
        /// </summary>
        [Fact]
        public void GetRechnungen_ReadsTheInvoicesCreatedSinceTheDate()
        {
            // Two more invoices with creation times out of id order: P000004 at 08:02 and P000005
            // at 08:01.
            foreach (var (id, created) in new[] { ("P000004", "2024-04-01T08:02:00+02:00"), ("P000005", "2024-04-01T08:01:00+02:00") })
            {
                PutDocument(id, "ERE", id + ".pdf", ("1", "R-" + id), ("2", "Müller GmbH"), ("3", "Rechnung"), ("50", "2024-03-15"), ("70", "10.00"));
                // PutDocument always writes created as 08:00, so the JSON is rewritten with the
                // intended time.
                var document = Document(id);
                document["created"] = created;
                File.WriteAllText(Path.Combine(folder, id + ".json"), document.ToString());
            }

            // P000003 was created at 08:00, the date itself.
            var rechnungen = GetArchive().GetRechnungen(DateTimeOffset.Parse("2024-04-01T08:00:00+02:00").LocalDateTime).ToList();

            // P000003 at exactly the cutoff is left out, and the two later ones come oldest first:
            // P000005 at 08:01, then P000004 at 08:02.
            Assert.Equal(new[] { "R-P000005", "R-P000004" }, rechnungen.Select(r => r.Rechnung.Sequenznummer));
            // ArchiveData is the document id, and Betrag is read from property 70's "10.00".
            Assert.Equal("P000005", rechnungen[0].Rechnung.ArchiveData);
            Assert.Equal(10.00m, rechnungen[0].Rechnung.Betrag);
        }
    }
}
