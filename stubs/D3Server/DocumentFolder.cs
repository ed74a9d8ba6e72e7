// Stand-in for the d.3 server's archive: a folder of this machine. A document is its file
// <doc_id><extension> and its attributes <doc_id>.d3 beside it:
//   <Document><Attribute Name="doc_type_short">ERE</Attribute><Attribute Name="doc_field[1]">R-1</Attribute>
//             <Link Child="P000002" /></Document>
// Document ids are P and six digits, counted on from the highest in the folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using weldavik.Common.D3.Remote;

namespace D3Server
{
    internal class DocumentFolder
    {
        private readonly string folder;

        public DocumentFolder(string folder)
        {
            this.folder = folder;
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
