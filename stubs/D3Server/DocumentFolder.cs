// Stand-in for the d.3 server's archive: a folder of this machine. A document is its file
// <doc_id><extension> and its attributes <doc_id>.d3 beside it:
//   <Document><Attribute Name="doc_type_short">ERE</Attribute><Attribute Name="doc_field[1]">R-1</Attribute>
//             <Link Child="P000002" /></Document>
// Document ids are P and six digits, counted on from the highest in the folder. Other files
// <doc_id>.<ext> are the document's dependent files (R1, P1). A document is in the status its
// attribute doc_status names (Fr when it has none) and has one version, archive index 1; its types
// and their attributes are the doc_type_short and doc_field[n] its documents hold; its one user is
// the stand-in's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using weldavik.Common.D3.Remote;

namespace D3Server
{
    internal class DocumentFolder
    {
        private readonly string folder;
        private readonly string user;

        /// <summary>
        /// The stand-in's configuration variables: the files of archived versions are named with a
        /// three-digit archive index (&lt;doc_id&gt;.&lt;ext&gt;001).
        /// </summary>
        private static readonly Dictionary<string, string> ConfigVariables = new Dictionary<string, string> { ["SUFFIX_ABH_ARCHIV_DREIZIFFRIG"] = "1" };

        /// <summary>
        /// The fields of a document that weldavik.Common.D3.Domain's Document reads.
        /// </summary>
        private static readonly string[] DocumentFields = ("doc_id doc_type doc_type_short doc_number var_number doc_text_1 doc_text_2 doc_text_3 doc_text_4 "
            + "orig_filename doc_ext doc_status doc_editor owner timestamp_of_import last_alteration_number last_alteration_timestamp caption web_published "
            + "access_key_B access_key_P access_key_F access_key_A doc_permission codepage signature size_byte dependent_documents "
            + "alteration_number_released dependent_documents_in_public doc_ext_in_public").Split(' ')
            .Concat(Enumerable.Range(1, 88).Select(n => $"doc_field[{n}]")).ToArray();

        public DocumentFolder(string folder, string user)
        {
            this.folder = folder;
            this.user = user;
        }

        /// <summary>
        /// Runs an API function and gives its return code; 3 (invalid parameter) for a function it
        /// does not know.
        /// </summary>
        public int Execute(string function, Call call)
        {
            switch (function)
            {
                case "GetDocumentList":
                    return GetDocumentList(call);
                case "UpdateAttributes":
                    return UpdateAttributes(call);
                case "ImportDocument":
                    return ImportDocument(call);
                case "LinkDocuments":
                    return LinkDocuments(call);
                case "SearchDocument":
                    return SearchDocument(call);
                case "GetPhysicalFileInformation":
                    return GetPhysicalFileInformation(call);
                case "GetDocumentTypeTitleUser":
                    return GetDocumentTypeTitleUser(call);
                case "GetValueForConfigVariables":
                    return GetValueForConfigVariables(call);
                case "GetUser":
                    return GetUser(call);
                case "GetUserGroup":
                    call.Table = Table(call, new[] { "usergroup", "group_id" }); // the stand-in knows no groups
                    return 0;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// The documents whose attributes hold every AttributeName[n]/AttributeValue[n] pair; a value
        /// "dd.MM.yyyy-dd.MM.yyyy" is a range of dates. Result: the table of their doc_id, and number.
        /// </summary>
        private int GetDocumentList(Call call)
        {
            var criteria = call.ImportParameters.Keys.Where(k => k.StartsWith("AttributeName["))
                .Select(k => new { Name = call.ImportParameters[k], Value = call.ImportParameters.TryGetValue("AttributeValue" + k.Substring("AttributeName".Length), out var v) ? v : "" })
                .ToList();
            var hits = Directory.GetFiles(folder, "*.d3").OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => criteria.All(c => Matches(Attributes(XDocument.Load(f)).TryGetValue(c.Name, out var value) ? value : null, c.Value)))
                .Select(Path.GetFileNameWithoutExtension)
                .ToList();

            call.Table = new ApiTable();
            call.Table.AddField("doc_id", 20);
            foreach (var id in hits)
            {
                call.Table.AddRow();
                call.Table.SetField("doc_id", id);
            }
            call.SetExport("number", hits.Count.ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        private static bool Matches(string value, string wanted)
        {
            if (value == wanted)
                return true;
            var range = wanted.Split('-');
            return value != null && range.Length == 2 && TryGetDate(range[0], out var from) && TryGetDate(range[1], out var to)
                && TryGetDate(value, out var date) && from <= date.Date && date.Date <= to;
        }

        /// <summary>
        /// A date as d.3 shows it (dd.MM.yyyy) or as a client writes it in the invariant culture.
        /// </summary>
        private static bool TryGetDate(string text, out DateTime date)
        {
            return DateTime.TryParseExact(text.Trim(), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        /// <summary>
        /// Sets the attributes given (doc_field[n], doc_field_array_n[k], ...) on the document doc_id.
        /// </summary>
        private int UpdateAttributes(Call call)
        {
            if (!call.ImportParameters.TryGetValue("doc_id", out var id) || !File.Exists(AttributesFile(id)))
                return 110; // invalid document id

            var document = XDocument.Load(AttributesFile(id));
            SetAttributes(document, call);
            document.Save(AttributesFile(id));
            call.SetExport("number", "1");
            return 0;
        }

        /// <summary>
        /// Files the table part as a new document of the type doc_type_short with the attributes
        /// given; its name and extension are doc_filename and doc_extension. Result: its doc_id.
        /// </summary>
        private int ImportDocument(Call call)
        {
            if (call.Content == null || call.Content.Length == 0)
                return 24; // the data sent have length 0
            if (!call.ImportParameters.TryGetValue("doc_type_short", out var type) || type.Length == 0)
                return 681; // invalid document type

            var id = "P" + (Directory.GetFiles(folder, "P*.d3").Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(1), out var n) ? n : 0).DefaultIfEmpty().Max() + 1).ToString("D6");
            call.ImportParameters.TryGetValue("doc_extension", out var extension);
            File.WriteAllBytes(Path.Combine(folder, id + extension), call.Content);
            var document = new XDocument(new XElement("Document"));
            SetAttributes(document, call);
            document.Save(AttributesFile(id));
            call.SetExport("doc_id", id);
            return 0;
        }

        /// <summary>
        /// Links the child document doc_id_child to its father doc_id_father.
        /// </summary>
        private int LinkDocuments(Call call)
        {
            call.ImportParameters.TryGetValue("doc_id_father", out var father);
            call.ImportParameters.TryGetValue("doc_id_child", out var child);
            if (father == null || child == null || father == child || !File.Exists(AttributesFile(father)) || !File.Exists(AttributesFile(child)))
                return 70; // invalid pair
            var document = XDocument.Load(AttributesFile(father));
            document.Root.Add(new XElement("Link", new XAttribute("Child", child)));
            document.Save(AttributesFile(father));
            return 0;
        }

        /// <summary>
        /// The document doc_id with the fields of DocumentFields: its attributes, and its type, file,
        /// status, user and the access key of its status. Result: the table of it (none for an unknown
        /// id), and number.
        /// </summary>
        private int SearchDocument(Call call)
        {
            call.ImportParameters.TryGetValue("doc_id", out var id);
            var rows = id != null && File.Exists(AttributesFile(id)) ? new[] { DocumentRow(id) } : new Dictionary<string, string>[0];
            call.Table = Table(call, DocumentFields, rows);
            call.SetExport("number", rows.Length.ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        private Dictionary<string, string> DocumentRow(string id)
        {
            var row = Attributes(XDocument.Load(AttributesFile(id)));
            var file = MainFile(id, row);
            row.TryGetValue("doc_filename", out var name);
            row.TryGetValue("user", out var editor);
            row["doc_id"] = id;
            row["doc_type"] = LongName(row);
            row["doc_ext"] = Extension(row);
            row["orig_filename"] = name + Path.GetExtension(file);
            row["doc_status"] = row.TryGetValue("doc_status", out var status) && status.Length > 0 ? status : "Fr";
            row["doc_editor"] = row["owner"] = editor;
            row["access_key_" + char.ToUpperInvariant(row["doc_status"][0])] = Key(file);
            row["size_byte"] = new FileInfo(file).Length.ToString(CultureInfo.InvariantCulture);
            row["timestamp_of_import"] = File.GetLastWriteTime(file).ToString("dd.MM.yyyy - HH:mm:ss", CultureInfo.InvariantCulture);
            row["dependent_documents"] = string.Join(" ", DependentExtensions(id, file));
            return row;
        }

        /// <summary>
        /// The versions of doc_id: its one, archive index 1, with its file's extension, date and
        /// dependent files.
        /// </summary>
        private int GetPhysicalFileInformation(Call call)
        {
            if (!call.ImportParameters.TryGetValue("doc_id", out var id) || !File.Exists(AttributesFile(id)))
                return 110; // invalid document id
            var attributes = Attributes(XDocument.Load(AttributesFile(id)));
            var file = MainFile(id, attributes);
            call.Table = Table(call, new[] { "archive_index", "doc_ext", "archive_date", "dependent_documents" }, new Dictionary<string, string>
            {
                ["archive_index"] = "1",
                ["doc_ext"] = Extension(attributes),
                ["archive_date"] = File.GetLastWriteTime(file).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                ["dependent_documents"] = string.Join(" ", DependentExtensions(id, file)),
            });
            return 0;
        }

        /// <summary>
        /// The document types of the folder's documents, one row for each doc_field[n] their
        /// documents hold: a date field 50-59, a number 70-89, else text as long as its longest value.
        /// </summary>
        private int GetDocumentTypeTitleUser(Call call)
        {
            var rows = Directory.GetFiles(folder, "*.d3").Select(f => Attributes(XDocument.Load(f))).Where(a => a.ContainsKey("doc_type_short"))
                .GroupBy(a => a["doc_type_short"]).OrderBy(t => t.Key, StringComparer.Ordinal)
                .SelectMany(type => type.SelectMany(a => a.Keys).Distinct().Select(k => Regex.Match(k, @"^doc_field\[(\d+)\]$")).Where(m => m.Success)
                    .Select(m => int.Parse(m.Groups[1].Value)).OrderBy(n => n)
                    .Select(n => new Dictionary<string, string>
                    {
                        ["doc_type_short"] = type.Key,
                        ["doc_type_long"] = LongName(type.First()),
                        ["doc_type_type"] = "d",
                        ["doc_type_jukebox"] = "0",
                        ["title"] = "Feld " + n,
                        ["field_no"] = n.ToString(CultureInfo.InvariantCulture),
                        ["data_type"] = n >= 50 && n < 60 ? "D" : n >= 70 && n < 90 ? "N" : "C",
                        ["length"] = type.Max(a => a.TryGetValue($"doc_field[{n}]", out var value) ? value.Length : 0).ToString(CultureInfo.InvariantCulture),
                        ["modifiable"] = "1",
                    }));
            call.Table = Table(call, ("doc_type_short doc_type_long doc_type_type doc_type_jukebox title field_no data_type length modifiable predefined_values "
                + "repository_id flags_doc_type_attribute caption_delimiter caption_pos_1 caption_pos_2 caption_praefix caption_suffix").Split(' '), rows.ToArray());
            return 0;
        }

        /// <summary>
        /// The values of the variables that the table sent names (variable_name); empty for one the
        /// stand-in doesn't have.
        /// </summary>
        private int GetValueForConfigVariables(Call call)
        {
            var names = new ApiTable();
            names.Load(new MemoryStream(call.Content), call.Encoding);
            call.Table = Table(call, new[] { "variable_name", "variable_content" }, names.Select(r => new Dictionary<string, string>
            {
                ["variable_name"] = r["variable_name"],
                ["variable_content"] = ConfigVariables.TryGetValue(r["variable_name"], out var value) ? value : "",
            }).ToArray());
            return 0;
        }

        /// <summary>
        /// The stand-in's user, when user is none or that one.
        /// </summary>
        private int GetUser(Call call)
        {
            var rows = !call.ImportParameters.TryGetValue("user", out var name) || name == user
                ? new[] { new Dictionary<string, string> { ["username_dms"] = user, ["username_dms_long"] = user } }
                : new Dictionary<string, string>[0];
            call.Table = Table(call, ("username_dms username_dms_long plant department realname email phone checkout_flag checkout_text "
                + "opt_field_1 opt_field_2 opt_field_3 opt_field_4 opt_field_5 opt_field_6 opt_field_7 opt_field_8 opt_field_9 opt_field_10 superior substitution").Split(' '), rows);
            return 0;
        }

        /// <summary>
        /// The file that ApiConnector.Download names in the status (its logical directory) given, if
        /// key is its document's access key: &lt;doc_id&gt; or, being processed, &lt;editor&gt;\&lt;doc_id&gt;.&lt;ext&gt; for the
        /// document's file, &lt;doc_id&gt;.&lt;ext&gt; for a dependent one; archived, &lt;doc_id&gt;.1 and
        /// &lt;doc_id&gt;.&lt;ext&gt;001. Null when there is none.
        /// </summary>
        public byte[] ReadFile(string fileName, string status, string key)
        {
            var name = fileName.Substring(fileName.LastIndexOf('\\') + 1);
            var id = name.Split('.')[0];
            var extension = name.Substring(id.Length).TrimStart('.');
            if (status == "Archive")
                extension = extension == "1" ? "" : extension.Substring(0, Math.Max(0, extension.Length - 3));
            if (!File.Exists(AttributesFile(id)))
                return null;
            var attributes = Attributes(XDocument.Load(AttributesFile(id)));
            var file = extension.Length == 0 || extension == Extension(attributes) ? MainFile(id, attributes) : Path.Combine(folder, id + "." + extension);
            return File.Exists(file) && Key(MainFile(id, attributes)) == key ? File.ReadAllBytes(file) : null;
        }

        private string MainFile(string id, Dictionary<string, string> attributes) =>
            Path.Combine(folder, id + (attributes.TryGetValue("doc_extension", out var extension) ? extension : ""));

        private static string Extension(Dictionary<string, string> attributes) =>
            attributes.TryGetValue("doc_extension", out var extension) ? extension.TrimStart('.') : "";

        private static string LongName(Dictionary<string, string> attributes) =>
            attributes.TryGetValue("doc_type_long", out var name) ? name : attributes["doc_type_short"];

        private IEnumerable<string> DependentExtensions(string id, string mainFile) =>
            Directory.GetFiles(folder, id + ".*").Where(f => f != mainFile && Path.GetExtension(f) != ".d3").Select(f => Path.GetExtension(f).Substring(1)).OrderBy(e => e, StringComparer.Ordinal);

        /// <summary>
        /// The access key of a document: the CRC-32 of its file's content in eight hex digits.
        /// </summary>
        private static string Key(string file)
        {
            using (var stream = File.OpenRead(file))
                return new Ionic.Crc.CRC32().GetCrc32(stream).ToString("X8");
        }

        /// <summary>
        /// A result table of the fields given, each as wide as its name or longest value (in the
        /// call's encoding) and one more; a field a row doesn't have is empty.
        /// </summary>
        private static ApiTable Table(Call call, string[] fields, params Dictionary<string, string>[] rows)
        {
            string Value(Dictionary<string, string> row, string field) => row.TryGetValue(field, out var value) ? value ?? "" : "";
            var table = new ApiTable();
            foreach (var field in fields)
                table.AddField(field, rows.Select(r => call.Encoding.GetByteCount(Value(r, field))).Concat(new[] { field.Length }).Max() + 1);
            foreach (var row in rows)
            {
                table.AddRow();
                foreach (var field in fields)
                    table.SetField(field, Value(row, field));
            }
            return table;
        }

        private string AttributesFile(string id) => Path.Combine(folder, Path.GetFileName(id) + ".d3");

        private static Dictionary<string, string> Attributes(XDocument document) =>
            document.Root.Elements("Attribute").ToDictionary(a => (string)a.Attribute("Name"), a => a.Value);

        private static void SetAttributes(XDocument document, Call call)
        {
            foreach (var parameter in call.ImportParameters.Where(p => p.Key != "doc_id" && p.Key != "utf8"))
            {
                var attribute = document.Root.Elements("Attribute").FirstOrDefault(a => (string)a.Attribute("Name") == parameter.Key);
                if (attribute == null)
                    document.Root.Add(attribute = new XElement("Attribute", new XAttribute("Name", parameter.Key)));
                attribute.Value = parameter.Value;
            }
        }
    }
}
