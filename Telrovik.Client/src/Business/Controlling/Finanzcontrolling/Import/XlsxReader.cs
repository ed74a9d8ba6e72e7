/*
 * Reads an .xlsx workbook as an Open Packaging package. It loads the workbook part and the
 * optional shared string table, then follows each sheet's relationship to its part. Each row
 * element becomes a Row whose cell positions match the spreadsheet columns, with gaps filled by
 * empty cells. Values are typed by the cell's "t" attribute, and untyped values are parsed as
 * invariant decimals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// Reads the cell values of the worksheets of an Excel workbook (.xlsx).
    /// </summary>
    internal static class XlsxReader
    {
        /// <summary>
        /// Both namespaces come from the SpreadsheetML standard. Elements and the relationship id
        /// attribute must be qualified with them, or no element is found.
        /// </summary>
        private static readonly XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// Numbers become decimals and texts strings; dates stay serial numbers as Excel stores them.
        /// </summary>
        public static IEnumerable<Worksheet> ReadWorksheets(string path)
        {
            using (var package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                var workbookPart = package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
                var sharedStringsUri = new Uri("/xl/sharedStrings.xml", UriKind.Relative);
                // Each shared string item may consist of several text runs, which are
                // concatenated. Without a shared string part, the table is empty.
                var sharedStrings = package.PartExists(sharedStringsUri)
                    ? Load(package.GetPart(sharedStringsUri)).Root.Elements(main + "si").Select(si => string.Concat(si.Descendants(main + "t").Select(t => t.Value))).ToArray()
                    : new string[0];

                var worksheets = new List<Worksheet>();
                // Sheets are returned in the workbook's order, with the name shown in Excel.
                foreach (var sheet in Load(workbookPart).Root.Descendants(main + "sheet"))
                {
                    var relationship = workbookPart.GetRelationship((string)sheet.Attribute(relationships + "id"));
                    // The relationship target is relative to the workbook part, so it is resolved
                    // against the workbook's URI to address the sheet part.
                    var sheetPart = package.GetPart(PackUriHelper.ResolvePartUri(workbookPart.Uri, relationship.TargetUri));
                    // Rows are read eagerly with ToArray, because the package is closed when the
                    // method returns.
                    var rows = Load(sheetPart).Root.Descendants(main + "row").Select(r => ReadRow(r, sharedStrings)).ToArray();
                    worksheets.Add(new Worksheet((string)sheet.Attribute("name"), rows));
                }
                return worksheets;
            }
        }

        private static XDocument Load(PackagePart part)
        {
            using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                return XDocument.Load(stream);
        }

        private static Row ReadRow(XElement row, string[] sharedStrings)
        {
            var cells = new List<Cell>();
            foreach (var cell in row.Elements(main + "c"))
            {
                // The reference (e.g. "C7") gives the column; empty cells are left out of the file.
                var column = GetColumnIndex((string)cell.Attribute("r"));
                // Padding keeps positions aligned with columns. If a row holds A1 and C1, after A
                // the count is 1, C has index 2, and one empty cell is added before it.
                while (column.HasValue && cells.Count < column.Value)
                    cells.Add(new Cell(null));
                cells.Add(new Cell(GetValue(cell, sharedStrings)));
            }
            return new Row(cells);
        }

        private static int? GetColumnIndex(string reference)
        {
            // Without a reference, the cell is simply appended after the previous one.
            if (string.IsNullOrEmpty(reference))
                return null;
            var index = 0;
            // Letters are read as a base-26 number with A as 1, so "C7" gives 3 and index 2.
            // "AB12" gives 1·26+2=28 and index 27.
            foreach (var c in reference.TakeWhile(char.IsLetter))
                index = index * 26 + char.ToUpperInvariant(c) - 'A' + 1;
            return index - 1;
        }

        private static object GetValue(XElement cell, string[] sharedStrings)
        {
            var value = (string)cell.Element(main + "v");
            // "s" is an index into the shared strings, "inlineStr" carries its own text runs, and
            // "b" is a boolean stored as 1 or 0. Formula texts ("str") and errors ("e") are kept
            // as text.
            switch ((string)cell.Attribute("t"))
            {
                case "s":
                    return value == null ? null : sharedStrings[int.Parse(value, CultureInfo.InvariantCulture)];
                case "inlineStr":
                    return string.Concat(cell.Descendants(main + "t").Select(t => t.Value));
                case "b":
                    return value == "1";
                case "str":
                case "e":
                    return value;
                default:
                    // Numbers are parsed invariantly with exponents allowed, so "1.5E3" becomes
                    // 1500. A cell without a value element is null.
                    return value == null ? null : decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }
    }
}
