// Stand-in for the d.3 one server: HTTPS (TLS with the certificate given, one request a
// connection) answering the calls of Telrovik.Archives's D3OneArchive in HAL+JSON: /dms, /identityprovider/login,
// the repositories, the source, the categories, searchresult, dmsobjectwithmapping (GET, PUT, POST),
// the main blob and chunkedupload. The repository is a folder of this machine:
//   .repository.json  {"id": "R1", "apiKey": "...", "source": "telrovik",
//                      "objectDefinitions": [{"id": "ERE", "displayName": "Eingangsrechnung",
//                        "propertyFields": [{"id": "1", "displayName": "Belegnummer", "dataType": "STRING", "maxLength": 20}]}]}
//   <id>.json         a document: {"category": "ERE", "filename": "R-1.pdf", "created": "...", "properties": {"1": "R-1"}}
//   <id><extension>   its file (the extension of its filename)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIns.Https;

namespace D3OneServer
{
    public class Server : HttpsServer
    {
        private readonly string folder;
        private readonly JObject repository;
        private readonly string prefix;
        private readonly HashSet<string> sessions = new HashSet<string>();

        public Server(string folder, int port, X509Certificate2 certificate) : base(port, certificate)
        {
            this.folder = folder;
            repository = Parse(File.ReadAllText(Path.Combine(folder, ".repository.json")));
            prefix = "/dms/r/" + repository.Value<string>("id");
            Directory.CreateDirectory(Path.Combine(folder, ".uploads"));
            Start();
        }

        protected override Response Fail(Exception e) => new Response(HttpStatusCode.InternalServerError, Encoding.UTF8.GetBytes(e.Message), "text/plain");

        protected override Response Answer(Request request)
        {
            if (request.Method == "GET" && request.Path == "/dms")
                return Json(new JObject { ["_links"] = Links(("allrepos", "/dms/r")) });
            if (request.Method == "GET" && request.Path == "/identityprovider/login")
            {
                if (request.Authorization != repository.Value<string>("apiKey"))
                    return new Response(HttpStatusCode.Unauthorized);
                var session = Guid.NewGuid().ToString("N");
                sessions.Add(session);
                // The reply names an expiry an hour ahead, but no session is ever removed from the
                // set, so an id stays valid until this server stops; the d.3 identity provider
                // refuses a session once it has expired.
                return Json(new JObject { ["AuthSessionId"] = session, ["Expire"] = DateTime.Now.AddHours(1) });
            }
            if (!sessions.Contains(request.Authorization ?? ""))
                return new Response(HttpStatusCode.Unauthorized);

            var path = request.Path.StartsWith(prefix + "/") ? request.Path.Substring(prefix.Length) : null;
            var segments = path?.Trim('/').Split('/');
            var id = segments?.Length > 1 ? segments[1] : "";
            switch (request.Method + " " + (segments == null ? request.Path : segments[0]))
            {
                case "GET /dms/r":
                    return Json(new JObject
                    {
                        ["repositories"] = new JArray(new JObject
                        {
                            ["serverId"] = repository["id"],
                            ["_links"] = Links(("source", prefix + "/source"), ("allobjdefs", prefix + "/objdef"),
                                ("searchresult", prefix + "/sr/{?objectdefinitionids,properties}"),
                                ("dmsobjectwithmapping", prefix + "/o2m/{dmsobjectid}{?sourceid}"),
                                ("chunkedupload", prefix + "/blob/chunk/")),
                        }),
                    });
                case "GET source":
                    return Json(new JObject { ["id"] = repository["source"] });
                case "GET objdef":
                    return Json(new JObject { ["objectDefinitions"] = repository["objectDefinitions"] });
                case "GET sr":
                    return Search(request.Query);
                case "GET o2m":
                    return Document(id) == null ? new Response(HttpStatusCode.NotFound)
                        : Json(new JObject { ["id"] = id, ["_links"] = Links(("mainblobcontent", prefix + "/o2/" + id + "/v/current/b/main/c")) });
                case "GET o2":
                    return Document(id) == null ? new Response(HttpStatusCode.NotFound)
                        : new Response(HttpStatusCode.OK, File.ReadAllBytes(BlobFile(id, Document(id))), "application/octet-stream");
                case "PUT o2m":
                    return Update(id, Parse(request.Text));
                case "POST o2m":
                    return Create(Parse(request.Text));
                case "POST blob":
                    var upload = Guid.NewGuid().ToString("N");
                    File.WriteAllBytes(Path.Combine(folder, ".uploads", upload), request.Body);
                    return new Response(HttpStatusCode.Created) { Location = prefix + "/blob/chunk/" + upload };
                default:
                    return new Response(HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// The documents of the categories objectdefinitionids whose display properties hold the first
        /// value of each of properties ({"id": ["value"]}); a value "from|to" is a range of dates, "-" an
        /// open end. Sorted by the display property propertysort (as dates where both are), ascending
        /// when ascending is true.
        /// </summary>
        private Response Search(IDictionary<string, string> query)
        {
            var categories = query.TryGetValue("objectdefinitionids", out var ids) ? JArray.Parse(ids).Values<string>().ToList() : new List<string>();
            var properties = query.TryGetValue("properties", out var p) ? Parse(p) : new JObject();
            var items = new List<JObject>();
            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                var document = Parse(File.ReadAllText(file));
                var values = (JObject)document["properties"];
                if (categories.Count != 0 && !categories.Contains(document.Value<string>("category")))
                    continue;
                var id = Path.GetFileNameWithoutExtension(file);
                var displayProperties = new JArray(
                    Property("property_document_id", id),
                    Property("property_filename", document["filename"]),
                    Property("property_creation_date", document["created"]));
                foreach (var value in values.Properties())
                    displayProperties.Add(Property(value.Name, value.Value));
                var item = new JObject { ["id"] = id, ["displayProperties"] = displayProperties };
                if (properties.Properties().All(c => Matches(Value(item, c.Name), Text(c.Value.First))))
                    items.Add(item);
            }
            if (query.TryGetValue("propertysort", out var sort))
                items.Sort((a, b) => Compare(Value(a, sort), Value(b, sort)) * (query.TryGetValue("ascending", out var ascending) && ascending == "true" ? 1 : -1));
            return Json(new JObject { ["items"] = new JArray(items) });
        }

        private static string Value(JObject item, string id) => (string)item["displayProperties"].FirstOrDefault(e => (string)e["id"] == id)?["value"];

        private static bool Matches(string value, string wanted)
        {
            var range = wanted?.Split('|');
            return value == wanted || range?.Length == 2 && Date(value, out var date)
                && (range[0] == "-" || Date(range[0], out var from) && from <= date)
                && (range[1] == "-" || Date(range[1], out var to) && date <= to);
        }

        private static int Compare(string a, string b) => Date(a, out var x) && Date(b, out var y) ? x.CompareTo(y) : string.CompareOrdinal(a, b);

        private static bool Date(string text, out DateTimeOffset date) => DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

        private static JObject Property(string id, JToken value) => new JObject { ["id"] = id, ["value"] = Text(value) };

        /// <summary>
        /// Sets the properties of sourceProperties ([{"key": "id", "values": [value]}]) on the document.
        /// </summary>
        private Response Update(string id, JObject data)
        {
            var document = Document(id);
            if (document == null)
                return new Response(HttpStatusCode.NotFound);
            SetProperties(document, data);
            File.WriteAllText(Path.Combine(folder, id + ".json"), document.ToString());
            return new Response(HttpStatusCode.OK);
        }

        /// <summary>
        /// A new document of sourceCategory from the upload at contentLocationUri, named filename.
        /// </summary>
        private Response Create(JObject data)
        {
            var upload = Path.Combine(folder, ".uploads", Path.GetFileName(data.Value<string>("contentLocationUri") ?? ""));
            if (!File.Exists(upload))
                return new Response(HttpStatusCode.BadRequest, Encoding.UTF8.GetBytes("Der Inhalt unter contentLocationUri wurde nicht hochgeladen."), "text/plain");

            var id = "P" + (Directory.GetFiles(folder, "P*.json").Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(1), out var n) ? n : 0).DefaultIfEmpty().Max() + 1).ToString("D6");
            var document = new JObject
            {
                ["category"] = data["sourceCategory"],
                ["filename"] = data["filename"],
                ["created"] = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'sszzz"),
                ["properties"] = new JObject(),
            };
            SetProperties(document, data);
            File.Move(upload, BlobFile(id, document));
            File.WriteAllText(Path.Combine(folder, id + ".json"), document.ToString());
            return new Response(HttpStatusCode.Created) { Location = prefix + "/o2m/" + id };
        }

        private static void SetProperties(JObject document, JObject data)
        {
            foreach (var property in data["sourceProperties"]?["properties"] ?? new JArray())
                document["properties"][property.Value<string>("key")] = Text(property["values"]?.FirstOrDefault());
        }

        private JObject Document(string id)
        {
            var file = Path.Combine(folder, Path.GetFileName(id) + ".json");
            return File.Exists(file) ? Parse(File.ReadAllText(file)) : null;
        }

        private string BlobFile(string id, JObject document) => Path.Combine(folder, id + Path.GetExtension(document.Value<string>("filename") ?? ""));

        private static JObject Links(params (string Name, string Href)[] links) =>
            new JObject(links.Select(l => new JProperty(l.Name, new JObject { ["href"] = l.Href })));

        private static Response Json(JObject json) => new Response(HttpStatusCode.OK, Encoding.UTF8.GetBytes(json.ToString(Formatting.None)), "application/hal+json");

        /// <summary>
        /// JSON as written: numbers stay decimal and dates stay text.
        /// </summary>
        private static JObject Parse(string json) =>
            JObject.Load(new JsonTextReader(new StringReader(json)) { FloatParseHandling = FloatParseHandling.Decimal, DateParseHandling = DateParseHandling.None });

        private static string Text(JToken token) =>
            token == null || token.Type == JTokenType.Null ? null : Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
    }
}
