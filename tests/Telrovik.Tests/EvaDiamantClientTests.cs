/*
 * Tests the EVA-Diamant client against a local HTTPS server built from an XML file of three
 * persons, checking the kreditors and accounts it returns or the error a wrong password brings.
 * The constructor writes the persons file, starts the server on an OS-chosen port, writes a
 * configuration file with EvaDiamantUrl pointing at that port, and creates an application domain
 * that reads this file. It also stores the certificate's raw bytes in the domain's data. Each test
 * goes through Call, which hands the password over through domain data, runs the static CallClient
 * inside the domain by DoCallBack, and reads back the string array it left. Dispose unloads the
 * domain, stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Telrovik.Finance.Common;
using Telrovik.Finance.EvaDiamant;
using Xunit;

namespace Telrovik.Tests
{
    /// <summary>
    /// EVA-Diamant's client, created as the program does (new EvaDiamantClient(configuration)), on the
    /// EVA-Diamant stand-in (stubs/EvaDiamantServer) that the test starts on a free port of this machine
    /// with localhost.pfx and made persons. The setting EvaDiamantUrl points the client at it: Mono reads
    /// a process's configuration once (its RefreshSection does nothing), so the client runs in an
    /// application domain of its own whose configuration file holds the setting.
    /// </summary>
    public class EvaDiamantClientTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, server and
        /// domain.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-eva-" + Guid.NewGuid().ToString("N"));
        private readonly EvaDiamantServer.Server server;
        private readonly AppDomain domain;

        public EvaDiamantClientTests()
        {
            Directory.CreateDirectory(folder);
            var persons = Path.Combine(folder, "persons.xml");
            new XElement("EvaDiamant",
                new XElement("Person", new XAttribute("Ident", 4711),
                    new XElement("FirmierungZeile", "Muster GmbH"), new XElement("FirmierungZeile", "Einkauf"),
                    new XElement("Strasse", "Hauptstraße"), new XElement("Hausnummer", "1"), new XElement("Postleitzahl", "10115"), new XElement("Ort", "Berlin"), new XElement("Land", "DE"),
                    new XElement("Konto", new XAttribute("IBAN", "DE02100100109307118603"), new XAttribute("BIC", "PBNKDEFFXXX"))),
                new XElement("Person", new XAttribute("Ident", 4712),
                    new XElement("Vorname", "Erika"), new XElement("Nachname", "Mustermann"),
                    new XElement("Strasse", "Heidestraße"), new XElement("Hausnummer", "17"), new XElement("Postleitzahl", "51147"), new XElement("Ort", "Köln")),
                new XElement("Person", new XAttribute("Ident", 4713), new XElement("FirmierungZeile", "Beispiel AG"), new XElement("Ort", "Bonn")))
                .Save(persons);
            // The certificate is opened with an empty password; its raw bytes become the only
            // certificate CallClient's validation callback accepts.
            var certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx"), "");
            // Port 0 lets the system pick a free port, which is read back through
            // server.EndPoint.Port for the URL below.
            server = new EvaDiamantServer.Server(persons, 0, certificate, "12345abc", "geheim");

            var configuration = Path.Combine(folder, "client.config");
            new XElement("configuration", new XElement("appSettings", new XElement("add",
                new XAttribute("key", "EvaDiamantUrl"), new XAttribute("value", $"https://127.0.0.1:{server.EndPoint.Port}/"))))
                .Save(configuration);
            // The shared ApplicationBase lets the new domain load the same assemblies, and
            // ConfigurationFile is what gives the client its EvaDiamantUrl.
            domain = AppDomain.CreateDomain("EvaDiamant", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configuration });
            domain.SetData("certificate", certificate.GetRawCertData());
        }

        public void Dispose()
        {
            AppDomain.Unload(domain);
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Values cross into and out of the domain only through SetData and GetData. CallClient
        /// sets "result" after a success and after an EvaDiamantException alike.
        /// </summary>
        private string[] Call(string password)
        {
            domain.SetData("password", password);
            domain.DoCallBack(CallClient);
            return (string[])domain.GetData("result");
        }

        /// <summary>
        /// In the client's domain: the kreditors 4711 and 4712, those found by the name "muster" and the
        /// accounts of 4711, as text; or the EvaDiamantException. The stand-in's certificate is accepted
        /// for this call only.
        /// </summary>
        private static void CallClient()
        {
            var domain = AppDomain.CurrentDomain;
            var certificate = (byte[])domain.GetData("certificate");
            // The callback accepts a certificate only if its raw bytes match the stored ones,
            // whatever chain errors are reported.
            ServicePointManager.ServerCertificateValidationCallback = (sender, c, chain, errors) => c.GetRawCertData().SequenceEqual(certificate);
            try
            {
                var client = new EvaDiamantClient(new EvaDiamantConfiguration { KNr = 12345, User = "abc", Password = (string)domain.GetData("password"), Mandant = "1" });
                domain.SetData("result", new[] { client.GetKreditor(4711), client.GetKreditor(4712) }
                    .Concat(client.FindKreditors(new[] { "muster" }, KreditorSearchField.Name))
                    .Select(k => $"{k.IdentNr}|{k.Name}|{k.Straße}|{k.PLZ}|{k.Ort}|{k.Land}")
                    .Concat(client.FindKontos(4711).Select(k => $"{k.Ident}|{k.IBAN}|{k.BIC}|{k.IsPreferred}")).ToArray());
            }
            catch (EvaDiamantException e)
            {
                domain.SetData("result", new[] { $"{e.Number}: {e.Message}" });
            }
            finally
            {
                // ServicePointManager is static, so the callback is cleared after every call
                // rather than left in place for the rest of the domain.
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        [Fact]
        public void KreditorsAndAccounts_AreThePersonsOfTheServer()
        {
            // In the expected lines, the search for "muster" returns only 4711, and 4713 does not
            // appear at all. 4712 has no Land element, so its line ends with an empty field.
            Assert.Equal(new[]
            {
                "4711|Muster GmbH Einkauf|Hauptstraße 1|10115|Berlin|DE",
                "4712|Erika Mustermann|Heidestraße 17|51147|Köln|",
                "4711|Muster GmbH Einkauf|Hauptstraße 1|10115|Berlin|DE",
                "4711|DE02100100109307118603|PBNKDEFFXXX|True",
            }, Call("geheim"));
        }

        [Fact]
        public void WrongPassword_EndsInTheServersError()
        {
            // The exception shows up as "Number: Message", here number 1 with the server's text.
            Assert.Equal(new[] { "1: Benutzername oder Kennwort ist falsch." }, Call("falsch"));
        }
    }
}
