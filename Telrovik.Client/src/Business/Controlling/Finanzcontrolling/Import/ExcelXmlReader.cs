/*
 * Reads SpreadsheetML files in three ways. GetSheets streams through the file to list worksheet
 * names with their row counts. ExportSheet loads the whole document and returns a copy cut down to
 * one worksheet. ReadWorksheets loads it into Worksheet and Row objects with typed cell values.
 * Each call opens the file at path again, so the file must still be there when any of them runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// Reads an Excel file in the XML spreadsheet format (SpreadsheetML 2003) as exported by the
    /// finance systems.
    /// </summary>
    internal class ExcelXmlReader
    {
        /// <summary>
        /// All lookups use this namespace, so elements with the same local name in another
        /// namespace are skipped.
        /// </summary>
        private static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        private readonly string path;

        public ExcelXmlReader(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The worksheets with their number of rows, read without loading the whole file.
        /// </summary>
        public IEnumerable<(string sheetName, int processedLines)> GetSheets()
        {
            var sheets = new List<(string, int)>();
            string name = null;
            var lines = 0;
            // DtdProcessing.Ignore lets files that contain a DOCTYPE be read; with the default
            // setting such a file would throw.
            using (var reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.NamespaceURI != ss.NamespaceName)
                        continue;
                    if (reader.LocalName == "Worksheet")
                    {
                        // A sheet is recorded only when the next Worksheet starts, once all its
                        // rows are counted; the last sheet is added after the loop.
                        if (name != null)
                            sheets.Add((name, lines));
                        name = reader.GetAttribute("Name", ss.NamespaceName);
                        lines = 0;
                    }
                    else if (reader.LocalName == "Row")
                    {
                        // Every ss:Row element counts, including rows that hold no cells.
                        lines++;
                    }
                }
            }
            if (name != null)
                sheets.Add((name, lines));
            return sheets;
        }

        /// <summary>
        /// The file with only the given worksheet, as a new stream positioned at its start.
        /// </summary>
        public Stream ExportSheet(string sheetName)
        {
            var document = XDocument.Load(path);
            // ToList takes a snapshot before removing, because removing elements during the lazy
            // enumeration would break it. If no worksheet has sheetName, all are removed; several
            // with that name are all kept.
            document.Root.Elements(ss + "Worksheet")
                .Where(w => (string)w.Attribute(ss + "Name") != sheetName)
                .ToList()
                .ForEach(w => w.Remove());
            var stream = new MemoryStream();
            document.Save(stream);
            // Rewinds so the caller reads from the start; the caller owns the stream and disposes
            // it.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// All worksheets with their cell values; numbers become decimals, dates DateTime values.
        /// </summary>
        public IEnumerable<Worksheet> ReadWorksheets()
        {
            var document = XDocument.Load(path);
            return document.Root.Elements(ss + "Worksheet").Select(w => new Worksheet(
                (string)w.Attribute(ss + "Name"),
                w.Descendants(ss + "Row").Select(ReadRow).ToArray())).ToArray();
        }

        private static Row ReadRow(XElement row)
        {
            var cells = new List<Cell>();
            foreach (var cell in row.Elements(ss + "Cell"))
            {
                // ss:Index is 1-based and skips empty cells.
                var index = (int?)cell.Attribute(ss + "Index");
                // Example: cells already holds one value and the next cell has ss:Index 4, so two
                // nulls are added and the value lands at 0-based position 3. A cell without Index
                // follows straight after the previous one.
                while (index.HasValue && cells.Count < index.Value - 1)
                    cells.Add(new Cell(null));
                // A cell without a Data element yields a null value.
                cells.Add(new Cell(GetValue(cell.Element(ss + "Data"))));
            }
            return new Row(cells);
        }

        private static object GetValue(XElement data)
        {
            if (data == null)
                return null;
            switch ((string)data.Attribute(ss + "Type"))
            {
                case "Number":
                    // The invariant culture with NumberStyles.Float reads dot decimals and
                    // exponents whatever the user's locale; malformed text throws FormatException.
                    return decimal.Parse(data.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "DateTime":
                    return System.DateTime.Parse(data.Value, CultureInfo.InvariantCulture);
                case "Boolean":
                    // Only the text "1" is true; any other text gives false.
                    return data.Value == "1";
                default:
                    // String and unknown types keep the raw text.
                    return data.Value;
            }
        }
    }
}
