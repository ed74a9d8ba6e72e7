// Stand-in for the EVA-Diamant web services (no EVA-Diamant here): answers over HTTPS (TLS with the
// certificate given, one request a connection) the SOAP calls of Telrovik.Finance's EvaDiamantClient: createSession
// (SessionService2008b), getStammInfo (StammInfoService2011a), suchePersonen (StammInfoService2008b) and
// loescheRebBeleg (PelriroStammService2021a), from a data file of this machine:
//   <EvaDiamant>
//     <Person Ident="4711">
//       <FirmierungZeile>Muster GmbH</FirmierungZeile>    a company (one or more lines); a natural person
//                                                         has <Vorname> and <Nachname> instead
//       <Strasse>Hauptstraße</Strasse> <Hausnummer>1</Hausnummer> <Postleitzahl>10115</Postleitzahl>
//       <Ort>Berlin</Ort> <Land>DE</Land>
//       <Konto IBAN="DE02..." BIC="..." />                the first its account, the others its
//     </Person>                                           alternative bank connections
//     <Beleg Mandant="1" TechnischerSchluessel="REB-1" />  a voucher that loescheRebBeleg deletes
//   </EvaDiamant>
// Elements are matched by their local name: Mono's client sends header and body without the declared
// namespaces and the header's members under their field names (benutzernameField for Benutzername);
// an answer takes the namespace of its request (none from Mono, which reads it so).
// A refused login, an unknown session or an unknown call is a SOAP fault whose text has the form that
// EvaDiamantClient reads, "[0: <text>, number=<n>, objectIndex=0, isError=true]" (n: 1 login, 2 session, 3 other).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using StandIns.Https;

namespace EvaDiamantServer
{
    public class Server : HttpsServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string file;
        private readonly XDocument data;
        private readonly string user;
        private readonly string password;
        private readonly Dictionary<string, DateTime> sessions = new Dictionary<string, DateTime>();

        /// <summary>
        /// Serves the persons and vouchers of file on 127.0.0.1:port (0: a free port) to the login
        /// user (EVA-Diamant's user name: customer number and user) with password.
        /// </summary>
        public Server(string file, int port, X509Certificate2 certificate, string user, string password) : base(port, certificate)
        {
            this.file = file;
            data = XDocument.Load(file);
            this.user = user;
            this.password = password;
            Start();
        }

        protected override Response Answer(Request request) => Envelope(HttpStatusCode.OK, Answer(XElement.Parse(request.Text)));

        protected override Response Fail(Exception e) => Envelope(HttpStatusCode.InternalServerError, new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:Server"),
            new XElement("faultstring", e is Fault ? e.Message : $"[0: {e.Message}, number=3, objectIndex=0, isError=true]")));

        private static Response Envelope(HttpStatusCode status, XElement answer) => new Response(status,
            Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap), new XElement(Soap + "Body", answer)).ToString(SaveOptions.DisableFormatting)),
            "text/xml; charset=utf-8");

        /// <summary>
        /// The answer to the request of the envelope's body, named by its first element.
        /// </summary>
        private XElement Answer(XElement envelope)
        {
            var header = envelope.Elements().FirstOrDefault(e => e.Name.LocalName == "Header");
            var request = envelope.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            var ns = request.Name.Namespace;
            if (request.Name.LocalName == "CreateSessionRequest")
            {
                if (Value(header, "Benutzername") != user || Value(header, "Kennwort") != password)
                    throw new Fault(1, "Benutzername oder Kennwort ist falsch.");
                var id = Guid.NewGuid().ToString("N");
                sessions[id] = DateTime.Now.AddHours(1);
                return new XElement(ns + "CreateSessionResponse", new XElement("Session",
                    new XElement("SitzungId", id), new XElement("Ablaufdatum", XmlConvert.ToString(sessions[id], XmlDateTimeSerializationMode.Local))));
            }

            if (!sessions.TryGetValue(Value(header, "SitzungId") ?? "", out var expiry) || expiry < DateTime.Now)
                throw new Fault(2, "Die Sitzung ist unbekannt oder abgelaufen.");
            var persons = data.Root.Elements("Person");
            switch (request.Name.LocalName)
            {
                case "GetStammInfoRequest":
                    var idents = request.Descendants().Where(e => e.Name.LocalName == "Ident").Select(e => e.Value).ToList();
                    return new XElement(ns + "GetStammInfoResponse", persons.Where(p => idents.Contains((string)p.Attribute("Ident")))
                        .Select(p => new XElement("Treffer", new XElement("Person", Person(p, p.Element("FirmierungZeile") == null ? "NatuerlichePerson" : "JuristischePerson")), Konto(p))));
                case "SuchePersonenRequest":
                    // The template's JuristischePerson: the companies whose name lines hold every line of
                    // the template and whose address holds its Ort, Postleitzahl and Strasse.
                    var template = request.Descendants().FirstOrDefault(e => e.Name.LocalName == "Anschrift");
                    var hits = persons.Where(p => p.Element("FirmierungZeile") != null
                        && Lines(template, "FirmierungZeile").All(l => Contains(string.Join(" ", p.Elements("FirmierungZeile").Select(f => f.Value)), l))
                        && new[] { "Ort", "Postleitzahl", "Strasse" }.All(f => Contains((string)p.Element(f), Value(template, f)))).ToList();
                    var more = hits.Count > int.Parse(Value(request, "MaxAnzahlErgebnisse") ?? "1000");
                    return new XElement(ns + "SuchePersonenResponse", new XElement("MetaInformation", new XElement("WeitereErgebnisseVorhanden", more ? "true" : "false")),
                        more ? null : hits.Select(p => new XElement("Ergebnis", new XElement("Person", Person(p, "JuristischePerson")))));
                case "LoescheRebBelegRequest":
                    var beleg = data.Root.Elements("Beleg").FirstOrDefault(b => (string)b.Attribute("TechnischerSchluessel") == Value(request, "TechnischerSchluessel")
                        && (string)b.Attribute("Mandant") == Value(request, "Mandantennummer"));
                    beleg?.Remove();
                    data.Save(file);
                    return new XElement(ns + "LoescheRebBelegResponse", new XElement("erfolg", beleg != null ? "true" : "false"));
                default:
                    throw new Fault(3, $"Der Aufruf {request.Name.LocalName} wird nicht angeboten.");
            }
        }

        private static XElement Person(XElement person, string kind) => new XElement(kind,
            new XElement("Ident", (string)person.Attribute("Ident")),
            new XElement("Anschrift",
                person.Elements("FirmierungZeile").Select(f => new XElement("FirmierungZeile", f.Value)),
                Copy(person, "Nachname"), Copy(person, "Vorname"),
                new XElement("Zustellanschrift",
                    Copy(person, "Hausnummer"),
                    person.Element("Land") == null ? null : new XElement("NationalitaetKennzeichen", new XElement("Schluessel", person.Element("Land").Value)),
                    Copy(person, "Ort"), Copy(person, "Postleitzahl"), Copy(person, "Strasse"))));

        /// <summary>
        /// The person's account with its alternative bank connections.
        /// </summary>
        private static XElement Konto(XElement person)
        {
            var konten = person.Elements("Konto").Select(k => new object[] { new XElement("BankBIC", (string)k.Attribute("BIC")), new XElement("BankKontonummerInternational", (string)k.Attribute("IBAN")) }).ToList();
            return konten.Count == 0 ? null : new XElement("Personenkonto", konten.Skip(1).Select(k => new XElement("AlternativeBankverbindungen", k)), konten[0]);
        }

        private static XElement Copy(XElement person, string name) => person.Element(name) == null ? null : new XElement(name, person.Element(name).Value);

        private static bool Contains(string value, string term) => term == null || (value ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0;

        private static IEnumerable<string> Lines(XElement element, string name) =>
            element?.Elements().Where(e => e.Name.LocalName == name).Select(e => e.Value) ?? Enumerable.Empty<string>();

        /// <summary>
        /// The first element below element named name or, as Mono's client names the header's members,
        /// name's field (benutzernameField for Benutzername).
        /// </summary>
        private static string Value(XElement element, string name) => element?.Descendants()
            .FirstOrDefault(e => e.Name.LocalName == name || e.Name.LocalName == char.ToLowerInvariant(name[0]) + name.Substring(1) + "Field")?.Value;

        private class Fault : Exception
        {
            public Fault(int number, string text) : base($"[0: {text}, number={number}, objectIndex=0, isError=true]")
            {
            }
        }
    }
}
