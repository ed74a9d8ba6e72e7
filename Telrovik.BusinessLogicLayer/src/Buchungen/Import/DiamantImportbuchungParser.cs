using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Reads the bookings exported by the finance system Diamant: an Excel workbook in the XML
    /// spreadsheet format (SpreadsheetML 2003) whose worksheets each name their columns in the
    /// first row. A column is named like the property of IstImportbuchungDto that it fills (a
    /// number, text or date); other columns are ignored.
    /// </summary>
    public class DiamantImportbuchungParser : IImportbuchungParser
    {
        private static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public string Source => "Diamant";

        public IEnumerable<string> FileExtensions => new[] { ".xml" };

        public IList<IstImportbuchungDto> Parse(Stream inputData)
        {
            var buchungen = new List<IstImportbuchungDto>();
            foreach (var worksheet in XDocument.Load(inputData).Root.Elements(ss + "Worksheet"))
            {
                var rows = worksheet.Descendants(ss + "Row").Select(ReadRow).ToArray();
                if (rows.Length == 0)
                    continue;
                var properties = rows[0].Select(name => typeof(IstImportbuchungDto).GetProperty(Convert.ToString(name, CultureInfo.InvariantCulture).Trim()))
                    .Select(p => p != null && typeof(IConvertible).IsAssignableFrom(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) ? p : null)
                    .ToArray();
                foreach (var row in rows.Skip(1).Where(r => r.Any(v => v != null)))
                {
                    var buchung = new IstImportbuchungDto();
                    for (var i = 0; i < row.Count && i < properties.Length; i++)
                    {
                        if (row[i] == null || properties[i] == null)
                            continue;
                        var type = Nullable.GetUnderlyingType(properties[i].PropertyType) ?? properties[i].PropertyType;
                        properties[i].SetValue(buchung, Convert.ChangeType(row[i], type, CultureInfo.InvariantCulture));
                    }
                    buchungen.Add(buchung);
                }
            }
            return buchungen;
        }

        /// <summary>
        /// The cell values of a row; ss:Index (1-based) skips empty cells. Numbers become decimals,
        /// dates DateTime values.
        /// </summary>
        private static List<object> ReadRow(XElement row)
        {
            var cells = new List<object>();
            foreach (var cell in row.Elements(ss + "Cell"))
            {
                var index = (int?)cell.Attribute(ss + "Index");
                while (index.HasValue && cells.Count < index.Value - 1)
                    cells.Add(null);
                var data = cell.Element(ss + "Data");
                switch ((string)data?.Attribute(ss + "Type"))
                {
                    case null:
                        cells.Add(null);
                        break;
                    case "Number":
                        cells.Add(decimal.Parse(data.Value, NumberStyles.Float, CultureInfo.InvariantCulture));
                        break;
                    case "DateTime":
                        cells.Add(DateTime.Parse(data.Value, CultureInfo.InvariantCulture));
                        break;
                    default:
                        cells.Add(data.Value);
                        break;
                }
            }
            return cells;
        }
    }
}
